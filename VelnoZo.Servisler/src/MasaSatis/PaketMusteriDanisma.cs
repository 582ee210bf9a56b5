/*
 * Immutable records that carry data between services and callers: a customer found by phone with
 * saved addresses and recent orders, items to reorder, order-board rows and per-courier
 * reconciliation totals. Only the three computed properties hold logic.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Data.Ortak;

namespace VelnoZo.Servisler.MasaSatis;

public sealed record MusteriAdresiOzeti(Guid AdresId, string Baslik, string Adres, string? Tarif)
{
    /// <summary>
    /// A null, empty or whitespace Tarif leaves just Adres; otherwise Adres "A" with Tarif "B"
    /// gives "A (B)".
    /// </summary>
    public string Metin => string.IsNullOrWhiteSpace(Tarif) ? Adres : $"{Adres} ({Tarif})";
}

public sealed record GecmisPaketSiparisi(Guid AdisyonId, DateTime Zaman, long Toplam, string Ozet, string? Adres);

public sealed record PaketMusteriBilgisi(
    Guid? MusteriId,
    string Telefon,
    string? Ad,
    string? Notlar,
    IReadOnlyList<MusteriAdresiOzeti> Adresler,
    IReadOnlyList<GecmisPaketSiparisi> SonSiparisler)
{
    /// <summary>
    /// False whenever MusteriId is null, even if a phone number is present.
    /// </summary>
    public bool KayitliMi => MusteriId.HasValue;
}

public sealed record TekrarKalemi(
    Guid UrunId,
    string UrunAdi,
    long Miktar,
    IReadOnlyList<SecilenOzellik> Ozellikler,
    string? Not);

/// <summary>Paket panosundaki bir sipariş satırı.</summary>
public sealed record PaketPanoSatiri(
    Guid AdisyonId, int SiparisNo, string? MusteriAdi, string? Telefon, string? Adres,
    PaketDurumu Durum, Guid? KuryeId, string? KuryeAdi, long Toplam, long Kalan,
    DateTime AcilisZamani, AdisyonDurumu AdisyonDurumu);

/// <summary>Kurye başına mutabakat: beklenen tutar, türe göre tahsilat ve fark.</summary>
public sealed record KuryeMutabakatSatiri(
    Guid KuryeId, string KuryeAdi, int SiparisSayisi, long Beklenen, long Nakit, long Kart, long Diger, long Fark)
{
    /// <summary>
    /// Sum of the three collected amounts, e.g. 100 + 50 + 0 = 150; Fark is stored separately and
    /// not computed from this.
    /// </summary>
    public long Tahsil => Nakit + Kart + Diger;
}
