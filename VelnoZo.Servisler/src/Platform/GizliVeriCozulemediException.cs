namespace VelnoZo.Servisler.Platform;

/// <summary>Gizli alan tanınmadığında, bozuk olduğunda ya da bu bilgisayarda / kullanıcıda açılamadığında atılır.</summary>
public sealed class GizliVeriCozulemediException : Exception
{
    /// <summary>
    /// Callers show this message to the user, so it should say what to do next, such as re-entering
    /// the connection details.
    /// </summary>
    public GizliVeriCozulemediException(string mesaj) : base(mesaj)
    {
    }
}
