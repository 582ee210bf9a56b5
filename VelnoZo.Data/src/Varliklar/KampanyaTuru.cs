namespace VelnoZo.Data.Varliklar;

public enum KampanyaTuru
{
    /// <summary>
    /// Values are stored by member name (PosDbContext). Adding types must not rename these.
    /// </summary>
    YuzdeIndirim = 1,
    SabitFiyat = 2,
    XAlYOde = 3,
    AdetUstuYuzde = 4
}
