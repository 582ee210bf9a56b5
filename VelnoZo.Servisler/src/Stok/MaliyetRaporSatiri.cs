/*
 * Carries one product's cost-report row, deriving profit and margin from sale price and cost.
 */
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Stok;

public sealed record MaliyetRaporSatiri(
    Guid UrunId, string UrunAdi, string KategoriAdi,
    long SatisFiyati, long Maliyet,
    MaliyetKaynagi Kaynak, int MalzemeSayisi,
    IReadOnlyList<string> MaliyetsizMalzemeler)
{
    public long Kar => SatisFiyati - Maliyet;
    /// <summary>
    /// Margin in hundredths of a percent: price 1000 and cost 750 give 2500; a zero or negative
    /// price yields 0.
    /// </summary>
    public int MarjYuzde => SatisFiyati > 0 ? (int)Math.Round((decimal)Kar * 10000m / SatisFiyati, MidpointRounding.AwayFromZero) : 0;
}

public enum MaliyetKaynagi
{
    Yok,
    Recete,
    Elle,
    Fatura,
}
