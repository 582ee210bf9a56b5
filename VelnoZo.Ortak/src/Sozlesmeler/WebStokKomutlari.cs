/*
 * Names three stock command type strings, tests membership among them and maps each to a label;
 * the records are immutable, with positional required data plus optional init-only properties.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public static class WebStokKomutlari
{
    public const string TedarikciEkle = "TedarikciEkle";
    public const string MalKabul = "MalKabul";
    public const string HizliMiktarlar = "StokHizliMiktarlar";

    public static readonly IReadOnlyList<string> Hepsi =
        [TedarikciEkle, MalKabul, HizliMiktarlar];

    /// <summary>
    /// Null yields false; otherwise an exact, case-sensitive match against Hepsi is required.
    /// </summary>
    public static bool StokKomutuMu(string? tur) =>
        tur is not null && Hepsi.Contains(tur);

    public static string Ad(string tur) => tur switch
    {
        TedarikciEkle => "Yeni tedarikçi",
        MalKabul => "Mal kabul",
        HizliMiktarlar => "Hızlı adet tuşları",
        _ => WebKomutTurleri.Ad(tur),
    };
}

public sealed record WebTedarikciKomutuDto(string Ad)
{
    public string? Telefon { get; init; }
    public string? VergiNo { get; init; }
}

public sealed record WebMalKabulSatiriDto(
    Guid UrunId, long Miktar, long BirimFiyat, int? KdvOrani);

public sealed record WebMalKabulKomutuDto(
    Guid TedarikciId,
    string BelgeNo,
    DateTime BelgeTarihiUtc,
    IReadOnlyList<WebMalKabulSatiriDto> Satirlar)
{
    public string? Aciklama { get; init; }
    /// <summary>
    /// Defaults to true when an initializer leaves it unset.
    /// </summary>
    public bool AlisFiyatlariniGuncelle { get; init; } = true;
}

public sealed record WebHizliMiktarKomutuDto(IReadOnlyList<long> Miktarlar);
