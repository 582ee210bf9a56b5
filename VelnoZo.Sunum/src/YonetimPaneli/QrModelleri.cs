using System;
using VelnoZo.Servisler.KatalogVeCari;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// QR tema seçicide tek kayıt; Kod tema kodunu, Ad listede gösterilen adı tutar.
/// </summary>
public sealed record QrTemaSecenegi(string Kod, string Ad)
{
    /// <summary>
    /// Overrides the record's generated member listing so a control that renders items through
    /// ToString shows only the display name, never the code.
    /// </summary>
    public override string ToString() => Ad;
}

/// <summary>
/// QR menüsü kategori satırının görünümü.
/// </summary>
/// <param name="Satir">Görüntülenen kategori kaydı.</param>
public sealed record QrKategoriGorunumu(QrKategoriSatiri Satir)
{
    /// <summary>Kategori kimliği; veri tarafındaki KategoriId değerini gösterir.</summary>
    public Guid Id => Satir.KategoriId;

    /// <summary>Menüde kullanıcıya gösterilecek kategori başlığı.</summary>
    public string Baslik => string.IsNullOrWhiteSpace(Satir.Ikon)
        ? Satir.Ad
        : $"{Satir.Ikon} {Satir.Ad}";

    /// <summary>Listede gösterilen görünürlük ve ürün sayısı durum metni.</summary>
    public string DurumMetni => Satir.QrMenudeGoster
        ? $"Menüde · {Satir.UrunSayisi} ürün"
        : "Menüde gizli";

    /// <summary>Açık menüde görünür kategori için true.</summary>
    public bool Gorunur => Satir.QrMenudeGoster;

    /// <summary>
    /// Uses the plain name without the icon, unlike Baslik. A hidden category reads as name plus
    /// "Menüde gizli" with no product count.
    /// </summary>
    public override string ToString() => $"{Satir.Ad} · {DurumMetni}";
}
