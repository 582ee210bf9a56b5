namespace VelnoZo.Data.Varliklar;

public enum PuanHareketTuru
{
    /// <summary>
    /// Values are persisted with point movements, so keep existing numbers.
    /// </summary>
    Kazanim = 1,
    Harcama = 2,
    IadeDuzeltmesi = 3
}
