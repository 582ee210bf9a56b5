namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Satışın yapıldığı kanal.
/// </summary>
public enum SatisKanali
{
    /// <summary>
    /// Channels are stored by member name with sales, so do not rename them.
    /// </summary>
    Tezgah = 1,
    Masa = 2,
    GelAl = 3,
    Paket = 4
}
