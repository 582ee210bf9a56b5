/*
 * Defines coupon definition rows for lists and the result of a resolved coupon; amounts are long
 * minor units that the summary divides by 100.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Kampanyalar;

/// <summary>Bir kupon tanım satırı (liste için).</summary>
public sealed record KuponTanimi(
    Guid Id, string? Kod, string? Aciklama, KuponTuru Tur, long Deger,
    long AzamiIndirim, long AsgariSepet, DateTime? GecerlilikBaslangic, DateTime? GecerlilikBitis,
    int KullanimSiniri, bool MusteriBasinaTek, bool Aktif)
{
    /// <summary>
    /// Set through an initializer rather than the constructor, so it stays 0 unless given.
    /// </summary>
    public int Kullanilan { get; init; }

    /// <summary>Çekmece/listede gösterilen özet, “%10 · en az 50,00 ₺ · 12/200”.</summary>
    public string Ozet
    {
        get
        {
            // Both Deger forms are scaled by 100: a percent coupon with Deger 1000 prints %10, and
            // a fixed one with 5000 prints 50 to two decimals. A zero KullanimSiniri falls back to
            // the plain usage count.
            var parca = (Tur == KuponTuru.Yuzde ? $"%{Deger / 100m:0.##}" : $"{Deger / 100m:N2} ₺")
                      + (AsgariSepet > 0 ? $" · en az {AsgariSepet / 100m:N2} ₺" : "")
                      + (KullanimSiniri > 0 ? $" · {Kullanilan}/{KullanimSiniri}" : $" · {Kullanilan} kullanım")
                      + (MusteriBasinaTek ? " · müşteri başına 1" : "");
            return parca;
        }
    }
}

/// <summary>Sepetteki başarılı bir kupon çözümü sonucu.</summary>
public sealed record KuponSonucu(Guid KuponId, string? Kod, long Indirim, KuponTanimi? Tanim);
