namespace VelnoZo.Data.Varliklar;

public enum KampanyaTuru
{
    /// <summary>
    /// Values are persisted as integers. Adding types must not renumber these.
    /// </summary>
    YuzdeIndirim = 1,
    SabitFiyat = 2,
    XAlYOde = 3,
    AdetUstuYuzde = 4
}
