/*
 * Row types for the management screens, plus the view model that edits notification routing held
 * in the cloud. YukleAsync fetches the settings through the cloud channel and fills three
 * collections: one TerminalSatiri per terminal, with a KaynakSecimi cell per source; one
 * SahipSecimi per platform code; and the owner options, where Guid.Empty means no owner. The grid
 * edits those rows in place. Matris reads the collections back into a routing DTO, so it only
 * reflects a grid that YukleAsync has filled. KaydetAsync sends that DTO and then reloads.
 */
using System.Collections.ObjectModel;
using VelnoZo.BulutIstemci;
using VelnoZo.Ortak.Platform;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Ekran seçimindeki bir kafe kategorisi satırı.</summary>
public sealed record KafeKategoriSatiri(KafeKategoriOzeti Ozet)
{
    public Guid Id => Ozet.KategoriId;
    public string Ad => Ozet.Ad;
    public string Renk => Ozet.Renk;
    public string Baslik => string.IsNullOrWhiteSpace(Ozet.Ikon) ? Ozet.Ad : Ozet.Ikon + " " + Ozet.Ad;
    public string DurumMetni => Ozet.KafeModundaGoster ? $"Kafede görünür · {Ozet.UrunSayisi} ürün" : "Kafede gizli";
    public override string ToString() => Ad + " · " + DurumMetni;
}

/// <summary>Bölüm modu satırı: bölüm × mod.</summary>
public sealed partial class BolumCiktiSatiri : ObservableObject
{
    private readonly Action _degisti;

    [ObservableProperty]
    private string _mod;

    public BolumCiktiSatiri(string bolum, string mod, Action degisti)
    {
        _degisti = degisti;
        Bolum = bolum;
        // Assigning the field rather than the generated property keeps the initial mode from
        // firing OnModChanged, so the callback runs only on later edits.
        _mod = mod;
    }

    public string Bolum { get; }

    partial void OnModChanged(string value) => _degisti();
}

/// <summary>Matristeki tek terminal-kaynak hücresi.</summary>
public sealed partial class KaynakSecimi(string kaynak, bool secili) : ObservableObject
{
    public string Kaynak { get; } = kaynak;
    public string Ad => BildirimKaynaklari.Ad(Kaynak);

    [ObservableProperty]
    private bool _secili = secili;

    public override string ToString() => Ad;
}

/// <summary>Matrisin bir satırı: tanımlı bir terminal, hücreleri ve kabul kutusu.</summary>
public sealed partial class TerminalSatiri : ObservableObject
{
    public TerminalSatiri(TerminalDto t, IEnumerable<KaynakSecimi> kaynaklar, bool kabulEdebilir, bool buKasa)
    {
        CihazId = t.CihazId;
        // A terminal with code "K1" and name "Ön" becomes "K1 · Ön", and "K1 · Ön (bu kasa)" when
        // it is the device running this screen.
        Ad = (string.IsNullOrWhiteSpace(t.KasaKodu) ? t.Ad : t.KasaKodu + " · " + t.Ad) + (buKasa ? " (bu kasa)" : string.Empty);
        SonGorulme = "Son görülme: " + YonetimBicim.Tarih(t.SonGorulmeUtc);
        Kaynaklar = new ObservableCollection<KaynakSecimi>(kaynaklar);
        _kabulEdebilir = kabulEdebilir;
    }

    public Guid CihazId { get; }
    public string Ad { get; }
    public string SonGorulme { get; }
    public ObservableCollection<KaynakSecimi> Kaynaklar { get; }

    [ObservableProperty]
    private bool _kabulEdebilir;

    public override string ToString() => Ad;
}

/// <summary>Sipariş sahibi seçim kutusunun bir satırı. <see cref="Guid.Empty"/> "sahipsiz" demektir.</summary>
public sealed record TerminalSecenegi(Guid CihazId, string Ad)
{
    public override string ToString() => Ad;
}

/// <summary>Bir platformun sipariş sahibi seçimi.</summary>
public sealed partial class SahipSecimi(string platform, Guid sahip) : ObservableObject
{
    public string Platform { get; } = platform;
    public string Ad => PlatformKatalogu.Ad(Platform);

    [ObservableProperty]
    private Guid _seciliCihazId = sahip;

    public override string ToString() => Ad;
}

/// <summary>
/// Bildirim yönlendirme matrisi (terminal × kaynak süzgeci + sipariş sahibi). Bulutta saklanır.
/// </summary>
public sealed partial class BildirimYonlendirmeViewModel(YonetimBaglami baglam, IPlatformBulutKanali kanal) : YonetimBolumu(baglam)
{
    public ObservableCollection<TerminalSatiri> Terminaller { get; } = [];
    public ObservableCollection<SahipSecimi> Sahipler { get; } = [];
    public ObservableCollection<TerminalSecenegi> SahipSecenekleri { get; } = [];
    /// <summary>
    /// Headers follow the order of BildirimKaynaklari.Tumu, the same order used to build each row's
    /// cells, so the columns line up with the cells.
    /// </summary>
    public IReadOnlyList<string> KaynakBasliklari { get; } = BildirimKaynaklari.Tumu.Select(BildirimKaynaklari.Ad).ToList();

    [ObservableProperty]
    private bool _bulutVar;

    public override string Baslik => "Bildirim Yönlendirme";

    public override async Task YukleAsync()
    {
        // Clearing first keeps a reload, such as the one after saving, from appending duplicate
        // rows.
        Terminaller.Clear();
        Sahipler.Clear();
        SahipSecenekleri.Clear();

        // With no channel, or no settings returned, BulutVar stays false and the collections stay
        // empty. KaydetAsync then sends nothing.
        var ayarlar = kanal is null ? null : await kanal.AyarlarAsync();
        BulutVar = ayarlar is not null;
        if (ayarlar is null)
        {
            Bildir("Bildirim yönlendirme bulutta saklanır: bu kasa VelnoZo'a bağlı değil ya da şu an ulaşılamıyor. Tek kasada tüm bildirimler bu kasada gösterilir.", MesajTuru.Uyari);
            return;
        }

        var yonlendirme = ayarlar.Yonlendirme;
        // The Guid.Empty option goes in first. A platform with no stored owner then selects it,
        // not a real terminal.
        SahipSecenekleri.Add(new TerminalSecenegi(Guid.Empty, "— (sahipsiz: herhangi bir kasa)"));

        foreach (var t in ayarlar.Terminaller)
        {
            var satir = yonlendirme.Terminaller.FirstOrDefault(x => x.CihazId == t.CihazId);
            Terminaller.Add(new TerminalSatiri(
                t,
                BildirimKaynaklari.Tumu.Select(k => new KaynakSecimi(k, satir is null || satir.Kaynaklar.Contains(k))),
                satir?.KabulEdebilir ?? true,
                buKasa: t.CihazId == ayarlar.KendiCihazId));
            SahipSecenekleri.Add(new TerminalSecenegi(t.CihazId, string.IsNullOrWhiteSpace(t.KasaKodu) ? t.Ad : t.KasaKodu + " · " + t.Ad));
        }

        foreach (var platform in PlatformKodlari.Tumu)
            Sahipler.Add(new SahipSecimi(platform, BildirimYonlendirmeKurallari.SiparisSahibi(yonlendirme, platform) ?? Guid.Empty));

        Bildir(yonlendirme.Tanimli
            ? "Son değişiklik: " + YonetimBicim.Tarih(yonlendirme.GuncellemeUtc)
            : "Henüz yönlendirme tanımlanmadı: tüm terminaller her bildirimi alır.", MesajTuru.Bilgi);
    }

    /// <summary>Ekrandaki matristen oluşturulan yönlendirme.</summary>
    public BildirimYonlendirmeDto Matris() => new(
        Terminaller.Select(t => new TerminalYonlendirmeDto(
            t.CihazId,
            t.Ad,
            t.Kaynaklar.Where(k => k.Secili).Select(k => k.Kaynak).ToList(),
            Sahipler.Where(s => s.SeciliCihazId == t.CihazId).Select(s => s.Platform).ToList()) { KabulEdebilir = t.KabulEdebilir })
            .ToList(),
        DateTime.UtcNow);

    /// <summary>Ekrandaki matrisi bulutta saklar ve bulutun sakladığı hâli yeniden gösterir.</summary>
    [RelayCommand]
    public async Task KaydetAsync()
    {
        // Saving needs cloud settings to have loaded. If CalistirAsync returns false, the screen
        // is not reloaded and the user's edits stay on it.
        if (!BulutVar || !await CalistirAsync(() => kanal.YonlendirmeKaydetAsync(Matris())))
            return;
        // Reloading swaps the edited rows for the copy the cloud now holds.
        await YukleAsync();
    }
}
