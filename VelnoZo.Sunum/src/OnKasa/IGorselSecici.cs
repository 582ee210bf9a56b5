/*
 * Asynchronous contract that yields image bytes as a nullable byte array.
 */
namespace VelnoZo.Sunum.OnKasa
{
    public interface IGorselSecici
    {
        Task<byte[]?> ResimSecAsync();
    }
}
