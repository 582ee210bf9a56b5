using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Vardiyalar;

/// <summary>
/// Positional members must all be passed to the constructor, while the two dump lists below are
/// init-only and can be left out.
/// </summary>
public sealed record ZRaporu(
    Guid VardiyaId,
    string? KasaKodu,
    string? KasaAdi,
    string? AcanPersonel,
    string? KapatanPersonel,
    DateTime AcilisZamani,
    DateTime? KapanisZamani,
    bool Kapali,
    ZSatisOzeti Satislar,
    ZIadeOzeti Iadeler,
    long NetCiro,
    IReadOnlyList<ZOdemeSatiri> OdemeDagilimi,
    IReadOnlyList<ZKdvSatiri> KdvOzeti,
    IReadOnlyList<ZKasaHareketSatiri> KasaHareketleri,
    IReadOnlyList<ZTahsilatSatiri> CariTahsilatlar,
    ZNakitOzeti Nakit)
{
    // Kanal ve küpür dökümleri; isteğe bağlı, varsayılanı boş liste.
    public IReadOnlyList<VelnoZo.Servisler.Raporlar.KanalDagilimSatiri> KanalDagilimi { get; init; } = [];
    /// <summary>
    /// Because of the empty defaults, a report built without an object initializer still has
    /// non-null, empty lists here.
    /// </summary>
    public IReadOnlyList<KupurSayimi> SayimDokumu { get; init; } = [];
}

public sealed record ZSatisOzeti(int FisSayisi, long Brut, long Indirim, long Toplam, int IptalFisSayisi);

public sealed record ZIadeOzeti(int FisSayisi, long Toplam);

/// <summary>
/// Net is stored as passed in; this record does not work it out from Satis and Iade.
/// </summary>
public sealed record ZOdemeSatiri(OdemeTuru Tur, long Satis, long Iade, long Net);
