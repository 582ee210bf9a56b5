using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Bir adisyonun seçili kalemlerini başka bir masaya/açık adisyona taşıma girdisi.
/// </summary>
public sealed class KalemTasimaIstegi
{
    /// <summary>
    /// Optimistic check: BeklenenSurum is the version of this source bill as read, so a bill
    /// changed by another cashier in the meantime can be detected.
    /// </summary>
    public Guid KaynakAdisyonId { get; init; }

    /// <summary>Kaynak adisyonun okunduğundaki satır sürümü (çok kasiyerli kullanımda koruma).</summary>
    public long? BeklenenSurum { get; init; }

    /// <summary>
    /// If the target table has no open bill, a new one is opened under YeniAdisyonId. Keeping that
    /// id across retries lets a repeat be recognised instead of opening a second bill.
    /// </summary>
    public Guid HedefMasaId { get; init; }

    /// <summary>
    /// Hedef masa boşsa bu kodla yeni adisyon açılarak taşınır. İstemci tekrar denemelerinde <b>aynı</b> kod gönderilmeli.
    /// </summary>
    public Guid YeniAdisyonId { get; init; }

    public Guid KasaId { get; init; }
    public Guid PersonelId { get; init; }

    /// <summary>
    /// Defaults to an empty list rather than null. Each entry pairs an item id with the quantity to
    /// move.
    /// </summary>
    public IReadOnlyList<KalemOdemesi> Kalemler { get; init; } = [];
}

/// <summary>Adisyon iptal girdisi.</summary>
public sealed class AdisyonIptalIstegi
{
    public Guid AdisyonId { get; init; }

    /// <summary>Okunan satır sürümü (çok kasiyerli kullanımda koruma).</summary>
    public long? BeklenenSurum { get; init; }
    public string? Sebep { get; init; }

    /// <summary>İptal hareketinin kaydedileceği kasa.</summary>
    public Guid KasaId { get; init; }

    public Guid PersonelId { get; init; }

    /// <summary>Farklı bir personel adına yapılan iptalde onaylayan personel.</summary>
    public Guid? OnaylayanPersonelId { get; init; }
}
