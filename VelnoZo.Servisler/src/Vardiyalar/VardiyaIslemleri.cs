/*
 * Defines the request and result shapes for opening a till shift, recording a cash movement and
 * closing a shift. It also defines the exception and error codes a caller receives when one of
 * these operations is refused. Money amounts are whole kuruş held in long. Denomination counts can
 * be written to a compact text form and read back: Yaz sorts the nonzero counts by value and joins
 * them as "valuexcount" pairs, and Oku parses that form while dropping malformed pairs.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Vardiyalar;

/// <summary>
/// Beklenen iş hatası; Kod ile birlikte çağırana iletilir.
/// </summary>
public sealed class VardiyaIslemException : Exception
{
    public VardiyaIslemException(VardiyaHataKodu kod, string mesaj) : base(mesaj)
    {
        Kod = kod;
    }

    public VardiyaHataKodu Kod { get; }
}

public sealed class VardiyaAcIstegi
{
    public Guid IstekId { get; init; }
    public Guid KasaId { get; init; }

    /// <summary>Vardiyayı açan personel.</summary>
    public Guid PersonelId { get; init; }

    /// <summary>Gün başı kasadaki nakit. 0 olabilir.</summary>
    public long AcilisNakdi { get; init; }
    public string? Aciklama { get; init; }
};

public sealed record VardiyaAcmaSonucu(
    Guid VardiyaId,
    Guid KasaId,
    long AcilisNakdi,
    DateTime AcilisZamani,
    bool ZatenKayitliydi);

public sealed class KasaHareketiIstegi
{
    public Guid IstekId { get; init; }
    public Guid KasaId { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
    public KasaHareketTuru Tur { get; init; }
    public long Tutar { get; init; }
    public string? Aciklama { get; init; }
};

public sealed record KasaHareketiSonucu(
    Guid HareketId,
    Guid VardiyaId,
    KasaHareketTuru Tur,
    long Tutar,
    long BeklenenNakit,
    bool ZatenKayitliydi);

public sealed class VardiyaKapatIstegi
{
    public Guid VardiyaId { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
    public long SayilanNakit { get; init; }

    /// <summary>
    /// Küpür bazında sayım; verilmeyebilir.
    /// </summary>
    public IReadOnlyList<KupurSayimi>? Kupurler { get; init; }
    public string? Aciklama { get; init; }
};

public sealed record KupurSayimi(long Deger, int Adet)
{
    /// <summary>
    /// Value in kuruş times count; for example, 500 x 3 gives 1500.
    /// </summary>
    public long Toplam => Deger * Adet;
}

/// <summary>
/// Küpür değerleri kuruş cinsindendir.
/// </summary>
public static class Kupurler
{
    /// <summary>
    /// Values are listed from largest to smallest.
    /// </summary>
    public static readonly long[] Degerler = [20000, 10000, 5000, 2000, 1000, 500, 100, 50, 25, 10, 5];

    /// <summary>
    /// Values of 100 kuruş or more are shown in lira using integer division, so 5000 gives "50 ₺"
    /// and 25 gives "25 kr".
    /// </summary>
    public static string Ad(long deger) =>
        deger >= 100 ? $"{deger / 100} ₺" : $"{deger} kr";

    /// <summary>
    /// Returns null for a missing list, an empty list or all-zero counts; for example,
    /// [(100,2),(500,1)] becomes "500x1;100x2".
    /// </summary>
    public static string? Yaz(IReadOnlyList<KupurSayimi>? kupurler) =>
        kupurler is null || kupurler.All(k => k.Adet == 0)
            ? null
            : string.Join(";",
                kupurler.Where(k => k.Adet > 0)
                        .OrderByDescending(k => k.Deger)
                        .Select(k => $"{k.Deger}x{k.Adet}"));

    /// <summary>
    /// Pieces that do not split into exactly two numeric parts are skipped, so "500x1;abc;100x2"
    /// yields two entries.
    /// </summary>
    public static IReadOnlyList<KupurSayimi> Oku(string? metin) =>
        string.IsNullOrWhiteSpace(metin)
            ? []
            : metin.Split(';', StringSplitOptions.RemoveEmptyEntries)
                   .Select(p => p.Split('x'))
                   .Where(p => p.Length == 2
                            && long.TryParse(p[0], out _)
                            && int.TryParse(p[1], out _))
                   .Select(p => new KupurSayimi(long.Parse(p[0]), int.Parse(p[1])))
                   .ToList();
}

public sealed record VardiyaKapatmaSonucu(ZRaporu Rapor, bool ZatenKapaliydi);

public enum VardiyaHataKodu
{
    GecersizIstek,
    IstekCakismasi,
    TutarGecersiz,
    KasaBulunamadi,
    KasaPasif,
    AcikVardiyaVar,
    VardiyaAcikDegil,
    VardiyaBulunamadi,
    VardiyaKapali,
    AcikFisVar,
    KasadaYeterliNakitYok,
    PersonelUygun,
    YetkiYok,
}
