namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Satış ve alış fiyatından kâr tutarını ve yüzde yüz cinsinden (basis point) kâr oranını hesaplar.
/// </summary>
/// <param name="KarTutari">Satış − alış; negatif = zarar.</param>
/// <param name="KarOraniYuzdeYuz"><c>((satış−alış)*10000/alış)</c> yuvarlanmış değer
/// (<c>alış=0</c> iken 0); negatif olabilir.</param>
/// <param name="Zarar">Satış&lt;alış.</param>
/// <param name="KuralAltinda">Alış&gt;0 VE kâr&gt;=0 VE <see cref="KarOraniYuzdeYuz"/> &lt;
/// asgariKarOraniYuzdeYuz.</param>
public sealed record KarAnalizi(long KarTutari, int KarOraniYuzdeYuz, bool Zarar, bool KuralAltinda)
{
    public static KarAnalizi Hesapla(long satisFiyati, long alisFiyati, int asgariKarOraniYuzdeYuz = 0)
    {
        var karTutari = satisFiyati - alisFiyati;
        // Decimal keeps karTutari*10000 from overflowing long. For example, 1250 over 1000 gives
        // 2500, and 1 over 20000 gives 0.5, which rounds to 1. A ratio outside int range makes the
        // cast throw OverflowException.
        var karOrani = alisFiyati > 0
            ? (int)Math.Round((decimal)karTutari * 10000m / alisFiyati, MidpointRounding.AwayFromZero)
            : 0;
        // A loss, or a zero purchase price, never sets KuralAltinda, so the two flags never both
        // hold.
        return new KarAnalizi(
            karTutari,
            karOrani,
            Zarar: karTutari < 0,
            KuralAltinda: alisFiyati > 0 && karTutari >= 0 && karOrani < asgariKarOraniYuzdeYuz);
    }
}
