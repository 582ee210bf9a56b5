using System;

namespace VelnoZo.Servisler.Kampanyalar;

/// <summary>Damga kartı tanımı.</summary>
public sealed record DamgaKartiTanimi(
    Guid Id,
    string Ad,
    Guid? UrunId,
    Guid? KategoriId,
    int GerekenDamga,
    bool Aktif);

/// <summary>Müşterinin bir damga kartındaki bakiyesi.</summary>
public sealed record MusteriDamgasi(DamgaKartiTanimi Kart, int Bakiye)
{
    /// <summary>
    /// The flag is set once the balance reaches or exceeds the required stamps, so with 10 needed a
    /// balance of 10 or 12 both show a free item.
    /// </summary>
    public bool BedavaHakkiVar => Bakiye >= Kart.GerekenDamga;

    /// <summary>
    /// The display reads as "Ad: 7/10", and the free-item suffix is added only when the flag above
    /// is true.
    /// </summary>
    public string Metin =>
        $"{Kart.Ad}: {Bakiye}/{Kart.GerekenDamga}" + (BedavaHakkiVar ? " · 1 bedava hakkı" : string.Empty);
}

/// <summary>Damga hesabı için ürün satırı özeti.</summary>
public sealed record DamgaSatiri(Guid UrunId, Guid? KategoriId, long Miktar, long BirimFiyat);
