using System.Collections.Generic;
using System.Globalization;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Masa ve alan (bolum) tanimi istegi; <c>Islem</c> yapilacak islemi belirtir.
/// </summary>
public sealed record WebMasaTanimiDto(string Islem)
{
    /// <summary>TopluEkle: baslangic masa no</summary>
    public int? Baslangic { get; init; }

    /// <summary>TopluEkle: bitis masa no</summary>
    public int? Bitis { get; init; }

    /// <summary>MasaKaydet/MasaSil: masa no</summary>
    public int? MasaNo { get; init; }

    public string? Ad { get; init; }

    public string? Bolum { get; init; }

    /// <summary>AlanKaydet: yeni ad / AlanSil: silinecek ad</summary>
    public string? Alan { get; init; }

    /// <summary>AlanKaydet: duzenlenen mevcut alan adi</summary>
    public string? EskiAlan { get; init; }
}

/// <summary>
/// Operation names accepted in WebMasaTanimiDto.Islem, plus the name rules shared by table and area
/// definitions.
/// </summary>
public static class MasaTanimIslemleri
{
    /// <summary>
    /// nameof makes each value equal to its own identifier, so the string sent in Islem must match
    /// these spellings exactly.
    /// </summary>
    public const string TopluEkle = nameof(TopluEkle);
    public const string MasaKaydet = nameof(MasaKaydet);
    public const string MasaSil = nameof(MasaSil);
    public const string AlanKaydet = nameof(AlanKaydet);
    public const string AlanSil = nameof(AlanSil);

    /// <summary>"Alansız" sabit kaydi</summary>
    public const string Alansiz = "Alansız";

    /// <summary>Toplu eklemede azami masa sayisi.</summary>
    public const int AzamiToplu = 200;

    public static readonly IReadOnlyList<string> Hepsi =
        [TopluEkle, MasaKaydet, MasaSil, AlanKaydet, AlanSil];

    /// <summary>
    /// Unknown operations fall through and show the raw value, and a null shows "?", so the display
    /// text never fails.
    /// </summary>
    public static string Ad(string islem) => islem switch
    {
        TopluEkle => "Toplu masa ekleme",
        MasaKaydet => "Masa kaydı",
        MasaSil => "Masa silme",
        AlanKaydet => "Kat / alan kaydı",
        AlanSil => "Kat / alan silme",
        _ => islem ?? "?",
    };

    /// <summary>Bos veya <see cref="Alansiz" /> esdegeri alan.</summary>
    public static bool AlansizMi(string? alan) =>
        string.IsNullOrWhiteSpace(alan) ||
        string.Compare(alan.Trim(), Alansiz, CultureInfo.GetCultureInfo("tr-TR"), CompareOptions.IgnoreCase) == 0;

    /// <summary>Kat / alan adi karsilastirmasi: Turkce kurala uygun, buyuk-kucuk duyarsiz</summary>
    public static bool AdEsit(string? a, string? b) =>
        string.Compare((a ?? string.Empty).Trim(), (b ?? string.Empty).Trim(),
            CultureInfo.GetCultureInfo("tr-TR"), CompareOptions.IgnoreCase) == 0;
}
