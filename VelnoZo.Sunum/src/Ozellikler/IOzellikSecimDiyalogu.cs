/*
 * Async contract that shows a dialog for a given OzellikSecimViewModel.
 */
namespace VelnoZo.Sunum.Ozellikler
{
    public interface IOzellikSecimDiyalogu
    {
        Task GosterAsync(OzellikSecimViewModel vm);
    }
}
