using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Adisyondaki bir kalemin detayı.
/// </summary>
public sealed record AdisyonKalemiDetayi(
    Guid KalemId,
    Guid UrunId,
    string UrunAdi,
    string BirimKisaAd,
    bool OndalikliMi,
    long Miktar,
    long BirimFiyat,
    int KdvOrani,
    long Indirim,
    bool Ikram,
    long Tutar,
    long OdenenMiktar,
    DateTime EklenmeZamani,
    string EkleyenPersonel,
    string Not)
{
    /// <summary>İkram yapıldıysa sebebi.</summary>
    public string? IkramSebebi { get; init; }

    /// <summary>Bu satıra uygulanan kampanya indirimi.</summary>
    public long KampanyaIndirimi { get; init; }

    /// <summary>Uygulanan kampanyanın adı.</summary>
    public string? KampanyaAdi { get; init; }

    /// <summary>Bu satırdan kalan (ödenmemiş) miktar.</summary>
    public long KalanMiktar => Miktar - OdenenMiktar;

    /// <summary>Bu satırın tamamı ödenmiş mi?</summary>
    public bool TamamiOdendi => OdenenMiktar >= Miktar;

    /// <summary>Bu satırdaki ürünün seçilmiş özellikleri (ör. "25 Mt", "Orta").</summary>
    public IReadOnlyList<SecilenOzellik> Ozellikler { get; init; } = [];

    /// <summary>
    /// Course this line belongs to; null when the line carries no course. It is a plain init-only
    /// value, so nothing here checks it against a fixed list of courses.
    /// </summary>
    public string? Kurs { get; init; }

    /// <summary>
    /// True while the line is waiting for the kitchen. It defaults to false when not set, and
    /// nothing in this record ties it to Miktar, OdenenMiktar or TamamiOdendi.
    /// </summary>
    public bool MarsBekliyor { get; init; }
}
