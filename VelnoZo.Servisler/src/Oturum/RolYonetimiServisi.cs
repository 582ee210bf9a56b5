using System.Collections.Generic;
using System.Linq;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Oturum;

/// <summary>
/// Rol silmenin sonucu: silinen rolün kimliği ve adı.
/// </summary>
public sealed record RolSilmeSonucu(Guid RolId, string Ad);

/// <summary>
/// Bir yetkinin adı, açıklaması ve hangi grupta gösterileceği.
/// </summary>
public sealed record YetkiBilgisi(
    Yetki Yetki,
    string Ad,
    string Aciklama,
    string Grup);

/// <summary>
/// Yetkilerin adları, açıklamaları ve gruplaması tek bir listeden okunur.
/// Hangi kodların var olduğu <see cref="Yetki"/> enum'unda durur.
/// </summary>
public static class YetkiKatalogu
{
    /// <summary>Satış ve sepet üzerindeki yetkiler.</summary>
    public const string SatisGrubu = "Satış";

    /// <summary>Kasa ve vardiya.</summary>
    public const string KasaGrubu = "Kasa ve Vardiya";

    /// <summary>Ürün ve stok.</summary>
    public const string UrunStokGrubu = "Ürün ve Stok";

    /// <summary>Rapor, personel, ayar gibi yönetim yetkileri.</summary>
    public const string YonetimGrubu = "Yönetim";

    /// <summary>
    /// Bilinen yetki listesi.
    /// </summary>
    public static IReadOnlyList<YetkiBilgisi> Tumu { get; } =
    [
        new(Yetki.Indirim, "İndirim", "Satırda ve fişte indirim yapma (rolün azami indirim oranına kadar).", SatisGrubu),
        new(Yetki.FiyatDegistirme, "Fiyat değiştirme", "Satışta fiyatı elle değiştirme ve ürün satış/alış fiyatını güncelleme.", SatisGrubu),
        new(Yetki.SatirSilme, "Satır silme", "Sepetten ürün satırı silme.", SatisGrubu),
        new(Yetki.FisIptali, "Fiş iptali", "Tamamlanmamış fişi tümüyle iptal etme.", SatisGrubu),
        new(Yetki.Iade, "İade", "Tamamlanmış satıştan tam ya da kısmi iade alma.", SatisGrubu),
        new(Yetki.VeresiyeSatis, "Veresiye satış", "Müşteri hesabına (veresiye) satış; müşteri kartı ve limit yönetimi.", SatisGrubu),
        new(Yetki.CekmeceAcma, "Çekmece açma", "Satış olmadan para çekmecesini açma.", KasaGrubu),
        new(Yetki.KasaHareketi, "Kasa hareketi", "Masraf, avans, kasaya para ekleme, bankaya yatırma, tedarikçi ödemesi.", KasaGrubu),
        new(Yetki.VardiyaKapatma, "Vardiya kapatma", "Kör sayımla vardiyayı kapatma ve Z raporu alma.", KasaGrubu),
        new(Yetki.UrunYonetimi, "Ürün yönetimi", "Ürün ve barkod tanımlama, düzenleme, kaldırma.", UrunStokGrubu),
        new(Yetki.HizliUrunEkleme, "Hızlı ürün ekleme", "Kasada tanımsız barkodu hemen yeni ürün olarak ekleme.", UrunStokGrubu),
        new(Yetki.StokYonetimi, "Stok yönetimi", "Mal kabul, stok düzeltme / fire, tedarikçi kartları.", UrunStokGrubu),
        new(Yetki.RaporGorme, "Rapor görme", "Gösterge paneli, X/Z raporları, fiş geçmişi ve cari raporlar.", YonetimGrubu),
        new(Yetki.PersonelYonetimi, "Personel ve yetki yönetimi", "Personel ekleme/düzenleme, PIN sıfırlama, rol ve yetki tanımlama.", YonetimGrubu),
        new(Yetki.AyarYonetimi, "Ayar yönetimi", "Uygulama, yazıcı ve donanım ayarlarını değiştirme.", YonetimGrubu),
        new(Yetki.FinansYonetimi, "Finans yönetimi", "Ödeme türleri, döviz kurları ve banka hesapları (Yönetim → Finans). Gider girişi Kasa hareketi yetkisiyle yapılır.", YonetimGrubu),
    ];

    /// <summary>
    /// ToDictionary throws on a duplicate key, so each Yetki may appear only once in Tumu or the
    /// class fails to initialise on first use.
    /// </summary>
    private static readonly Dictionary<Yetki, YetkiBilgisi> Sozluk = Tumu.ToDictionary(y => y.Yetki);

    /// <summary>Bir yetkinin adı/açıklaması/grubu; listede olmayan bir yetki için sade bir yedek.</summary>
    public static YetkiBilgisi Bilgi(Yetki yetki) =>
        Sozluk.TryGetValue(yetki, out YetkiBilgisi? bilgi)
            ? bilgi
            : new YetkiBilgisi(yetki, yetki.ToString(), string.Empty, YonetimGrubu);

    /// <summary>Sadece adı.</summary>
    public static string Ad(Yetki yetki) => Bilgi(yetki).Ad;

    /// <summary>Bir yetki kümesinin virgülle ayrılmış adları ("(yetki yok)" hiç yoksa).</summary>
    public static string Liste(IEnumerable<Yetki> yetkiler)
    {
        // Duplicates in the input collapse here, so a permission given twice is still listed once.
        HashSet<Yetki> kume = yetkiler.ToHashSet();
        // Names follow the order of Tumu, not the input order; a permission missing from Tumu is
        // left out of the text even though Bilgi would give a fallback for it.
        List<string> adlar = Tumu.Where(b => kume.Contains(b.Yetki))
            .Select(b => b.Ad).ToList();
        // An empty or wholly unknown set gives "(yetki yok)" rather than an empty string.
        return adlar.Count == 0 ? "(yetki yok)" : string.Join(", ", adlar);
    }
}
