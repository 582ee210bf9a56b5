namespace VelnoZo.BulutIstemci;

/// <summary>
/// Garsondan kasaya iletilen bildirim.
/// </summary>
/// <param name="Tur">Bildirim türü.</param>
/// <param name="GarsonAdi">Notu atan garson adı.</param>
/// <param name="MasaNo">Masa numarası.</param>
/// <param name="MasaAdi">Masa adı.</param>
/// <param name="MasaBolumu">Masa bölüm adı; boş geçilebilir.</param>
/// <param name="Not">Kasaya tek satır özet.</param>
/// <param name="Kalemler">Kalem bazlı detaylı liste.</param>
/// <param name="ZamanUtc">Bildirimin üretildiği an (UTC).</param>
public sealed record GarsonBildirimi(
    GarsonBildirimTuru Tur,
    string GarsonAdi,
    int MasaNo,
    string? MasaAdi,
    string? MasaBolumu,
    string? Not,
    IReadOnlyList<GarsonBildirimKalemi> Kalemler,
    DateTime ZamanUtc)
{
    /// <summary>Toplam tutar; yoksa null.</summary>
    public long? Tutar { get; init; }

    /// <summary>Ödeme türü adı; yoksa null.</summary>
    public string? OdemeTuru { get; init; }

    /// <summary>İşlemin başarılı olup olmadığı; varsayılan true.</summary>
    public bool Basarili { get; init; } = true;

    /// <summary>Sonuç mesajı.</summary>
    public string? Mesaj { get; init; }

    /// <summary>Adisyonun kapanıp kapanmadığı.</summary>
    public bool AdisyonKapandi { get; init; }

    /// <summary>Bildirimin kaynaklandığı kaydın kimliği.</summary>
    public Guid? KaynakId { get; init; }

    /// <summary>Bildirimin kaynağı.</summary>
    public string? Kaynak { get; init; }
}

/// <summary>Bir garson bildiriminin kalemi: ne + kaç adet + varsa seçilen özellikler + varsa kalem notu.</summary>
/// <param name="UrunId">Ürün kimliği.</param>
/// <param name="UrunAdi">Ürün adı.</param>
/// <param name="Miktar">Miktar.</param>
/// <param name="OndalikliMi">Ürünün ondalıklı miktarla satılıp satılmadığı.</param>
public sealed record GarsonBildirimKalemi(Guid UrunId, string UrunAdi, long Miktar, bool OndalikliMi,
    IReadOnlyList<string>? Ozellikler, string? Not, string? Bolum);
