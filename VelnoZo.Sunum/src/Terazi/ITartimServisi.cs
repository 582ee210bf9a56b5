/*
 * Async weighing driven by a TartimIstegi, which yields a nullable long.
 */
namespace VelnoZo.Sunum.Terazi
{
    public interface ITartimServisi
    {
        Task<long?> TartAsync(TartimIstegi istek);
    }
}
