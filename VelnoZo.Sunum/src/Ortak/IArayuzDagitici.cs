/*
 * Single-method contract that accepts an asynchronous operation as a Func<Task>.
 */
namespace VelnoZo.Sunum.Ortak
{
    public interface IArayuzDagitici
    {
        void Calistir(Func<Task> islem);
    }
}
