namespace VelnoZo.Ortak;

/// <summary>
/// Her pakette aynı modül kimlikleri kullanılır.
/// </summary>
public static class Moduller
{
    /// <summary>
    /// Each constant equals its own name, so the stored module id and the identifier never drift
    /// apart when renamed.
    /// </summary>
    public const string BarkodSatis = nameof(BarkodSatis);
    public const string MasaSatis = nameof(MasaSatis);
    public const string KafeModu = nameof(KafeModu);
    public const string QrMenu = nameof(QrMenu);
    public const string EFatura = nameof(EFatura);
    public const string Garson = nameof(Garson);
    public const string Stok = nameof(Stok);
    public const string Raporlar = nameof(Raporlar);
    public const string Finans = nameof(Finans);
    public const string KdvSorgu = nameof(KdvSorgu);
    /// <summary>
    /// Ids are compared ordinally and case-sensitively in Coz and AcikMi, so "stok" does not match
    /// Stok.
    /// </summary>
    public const string OnlineSiparis = nameof(OnlineSiparis);

    /// <summary>Paketten bağımsız olarak var olan her modül.</summary>
    public static readonly IReadOnlyList<string> Hepsi =
    [
        BarkodSatis, MasaSatis, KafeModu, QrMenu, EFatura, Garson, Stok, Raporlar, Finans, KdvSorgu, OnlineSiparis,
    ];

    /// <summary>Kapalı listesinde anılmadıkça <b>açık</b> sayılan modüller.</summary>
    public static readonly IReadOnlyList<string> VarsayilanAcik = [Garson, Stok, Raporlar, Finans];

    /// <summary>Etkin listesinden verilemeyen modüller; <see cref="Coz"/> bunları atar.</summary>
    public static readonly IReadOnlyList<string> YalnizKurucu = [KdvSorgu, OnlineSiparis];

    /// <summary>Görünen ad.</summary>
    public static string Ad(string kod) => kod switch
    {
        BarkodSatis => "Barkod Satış",
        MasaSatis => "Masa Satış",
        KafeModu => "Kafe Modu",
        QrMenu => "QR Menü",
        EFatura => "E-Fatura",
        Garson => "Garson Ekranı",
        Stok => Stok,
        Raporlar => Raporlar,
        Finans => "Finans & Cari",
        KdvSorgu => "KDV Sorgulama",
        OnlineSiparis => "Online Sipariş Platformları",
        _ => kod, // bilinmeyen kod olduğu gibi geçsin
    };

    /// <summary>Virgülle ayrılmış <c>Etkin</c> listesini çözer. Boş/null → boş liste.
    /// <see cref="Hepsi"/> dışındaki maddeler ve tekrarlar atılır.</summary>
    public static IReadOnlyList<string> Coz(string? metin) => (metin ?? string.Empty)
        .Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
        .Where(m => Hepsi.Contains(m) && !YalnizKurucu.Contains(m)) // yalnız kurucu modülleri dışarıdan verilemez
        .Distinct().ToList();

    /// <summary>Varsayılan açık modüller kapalı listesinde yoksa, diğerleri etkin listesi yoksa ya da listede
    /// anılıyorsa açıktır.</summary>
    public static bool AcikMi(string modul, IReadOnlyList<string>? etkin, IReadOnlyList<string>? kapali) => VarsayilanAcik.Contains(modul)
        ? kapali == null || !kapali.Contains(modul)
        : etkin == null || etkin.Contains(modul);
}
