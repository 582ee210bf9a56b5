namespace VelnoZo.Data.Varliklar;

public enum PuanHareketTuru
{
    /// <summary>
    /// Values are stored by member name with point movements, so keep existing names.
    /// </summary>
    Kazanim = 1,
    Harcama = 2,
    IadeDuzeltmesi = 3
}
