namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Satışın yapıldığı kanal.
/// </summary>
public enum SatisKanali
{
    /// <summary>
    /// Channel codes are stored with sales, so do not renumber them.
    /// </summary>
    Tezgah = 1,
    Masa = 2,
    GelAl = 3,
    Paket = 4
}
