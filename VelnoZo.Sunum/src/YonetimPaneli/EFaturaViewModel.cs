/*
 * View model for the e-invoice admin section. It loads product options and invoice summaries,
 * opening a fresh database context for each operation, and reloads the line items whenever the
 * selected invoice changes. The user can import an XML file, save a line's product match, or post
 * the selected invoice to stock. Each database step runs inside CalistirAsync, and its boolean
 * result decides whether the follow-up steps run. Posting saves any changed matches, asks for
 * confirmation, then runs the stock entry under the StokYonetimi permission and reloads
 * everything.
 */
using System.Collections.ObjectModel;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// E-Fatura içe alma: UBL XML yüklenir, kalemler önerilen
/// ürünlerle eşlenir, tek adımda stok girişi yapılır.
/// </summary>
public sealed partial class EFaturaViewModel : YonetimBolumu {

    public ObservableCollection<EFaturaOzeti> Faturalar { get; } = [];
    public ObservableCollection<EFaturaKalemSatiri> Kalemler { get; } = [];
    public ObservableCollection<KatalogSecenegi> UrunSecenekleri { get; } = [];

    [ObservableProperty, NotifyPropertyChangedFor(nameof(FaturaSecili), nameof(StogaIslenebilir))]
    private EFaturaOzeti? _seciliFatura;

    public EFaturaViewModel(YonetimBaglami baglam) : base(baglam) { }

    public override string Baslik => "E-Fatura";
    public bool FaturaSecili => SeciliFatura is not null;
    /// <summary>
    /// Stock posting is offered only while the selected invoice's status is IceAktarildi.
    /// </summary>
    public bool StogaIslenebilir => SeciliFatura?.Durum == EFaturaDurumu.IceAktarildi;

    /// <summary>
    /// The returned task is discarded, so any assignment to SeciliFatura, including the one in
    /// ListeAsync, starts a line reload that is not awaited.
    /// </summary>
    partial void OnSeciliFaturaChanged(EFaturaOzeti? value) => _ = KalemleriYukleAsync();

    public override async Task YukleAsync() {
        await CalistirAsync(async () => {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            UrunSecenekleri.Clear();
            // Products are listed in name order, and each option is built with 0 and false as its
            // last two arguments.
            foreach (var u in await db.Urunler.AsNoTracking().OrderBy(u => u.Ad)
                .Select(u => new KatalogSecenegi(u.Id, u.Ad, 0, false)).ToListAsync()) {
                UrunSecenekleri.Add(u);
            }
            await ListeAsync(db);
        });
        // This call sits outside the CalistirAsync block because KalemleriYukleAsync wraps its own
        // work.
        await KalemleriYukleAsync();
    }

    private async Task ListeAsync(Data.PosDbContext db) {
        // The selected id is saved before Clear so the same invoice can be selected again after
        // the refresh. If it is gone, the first invoice is selected, or null if the list is empty.
        var secili = SeciliFatura?.Id;
        Faturalar.Clear();
        foreach (var f in await new EFaturaServisi(db, Baglam.Zaman).ListeleAsync())
            Faturalar.Add(f);
        SeciliFatura = Faturalar.FirstOrDefault(f => f.Id == secili) ?? Faturalar.FirstOrDefault();
    }

    public async Task KalemleriYukleAsync() {
        Kalemler.Clear();
        if (SeciliFatura is not { } f) return;
        await CalistirAsync(async () => {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            foreach (var k in await new EFaturaServisi(db, Baglam.Zaman).KalemlerAsync(f.Id))
                Kalemler.Add(new EFaturaKalemSatiri(k) {
                    EslesenUrun = UrunSecenekleri.FirstOrDefault(u => u.Id == k.UrunId)
                });
        });
    }

    [RelayCommand]
    public async Task XmlIceAktarAsync() {
        if (Baglam.Dosya is null) return;
        var yol = await Baglam.Dosya.AcAsync("E-fatura (UBL XML) (*.xml)|*.xml");
        if (yol is null) return;
        await XmlDosyasindanAsync(yol);
    }

    public async Task XmlDosyasindanAsync(string yol) {
        // The lambda fills in id. If the import fails, CalistirAsync returns false and the method
        // returns before id is used.
        Guid? id = default;
        if (!await CalistirAsync(async () => {
            await using var akis = File.OpenRead(yol);
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            id = await new EFaturaServisi(db, Baglam.Zaman).IceAktarAsync(akis, "XML");
            await ListeAsync(db);
        })) return;
        // If id is not in the refreshed list, the selection becomes null and the counts in the
        // message are empty.
        SeciliFatura = Faturalar.FirstOrDefault(f => f.Id == id);
        await KalemleriYukleAsync();
        Bildir($"E-fatura içe aktarıldı ({SeciliFatura?.EslesenKalem}/{SeciliFatura?.KalemSayisi} kalem otomatik eşleşti).",
            MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task EslemeKaydetAsync(EFaturaKalemSatiri? satir) {
        if (satir is null) return;
        if (await CalistirAsync(async () => {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            await new EFaturaServisi(db, Baglam.Zaman)
                .EslemeAyarlaAsync(satir.Ozet.Id, satir.EslesenUrun?.Id);
            await ListeAsync(db);
        })) {
            Bildir($"'{satir.Ozet.UrunAdi}' → {satir.EslesenUrun?.Ad ?? "eşlemesiz"}", MesajTuru.Basari);
        }
    }

    /// <summary>Eşlemeleri kaydedip tek işlemde stoğa alır, fatura mal-kabul'e döner.</summary>
    [RelayCommand]
    public async Task StogaIsleAsync() {
        if (SeciliFatura is not { } f) return;
        // Only lines whose chosen product differs from the stored UrunId are saved. For example,
        // an unmatched line given a product yields (lineId, productId), and a cleared match yields
        // (lineId, null).
        var degisen = Kalemler
            .Where(k => k.EslesenUrun?.Id != k.Ozet.UrunId)
            .Select(k => (k.Ozet.Id, k.EslesenUrun?.Id)).ToList();
        if (degisen.Count > 0) {
            if (!await CalistirAsync(async () => {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                var servis = new EFaturaServisi(db, Baglam.Zaman);
                foreach (var (id, urunId) in degisen)
                    await servis.EslemeAyarlaAsync(id, urunId);
            })) return;
        }
        if (!await Baglam.Diyalog.OnaylaAsync("Stoğa işle",
            $"{f.FaturaNo} faturası ({f.GondericiUnvan}) mal kabul olarak stoğa girilsin mi?")) return;
        var personel = Baglam.PersonelId;
        MalKabulSonucu? sonuc = null;
        // The callback passes its onaylayan argument to the service. A false from CalistirAsync or
        // a null sonuc both stop before the reload.
        if (!await CalistirAsync(async () => sonuc = await YetkiyleCalistirAsync(
                async onaylayan => {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    return await new EFaturaServisi(db, Baglam.Zaman).StogaIsleAsync(f.Id, personel, onaylayan);
                }, Yetki.StokYonetimi)) || sonuc is null)
            return;
        // The reload refreshes statuses and StogaIslenebilir. The message still uses f, the
        // summary captured before the reload.
        await YukleAsync();
        Bildir($"{f.FaturaNo} stoğa işlendi: {sonuc.SatirSayisi} kalem, {Bicim.Para(sonuc.GenelToplam)}.", MesajTuru.Basari);
    }
}
