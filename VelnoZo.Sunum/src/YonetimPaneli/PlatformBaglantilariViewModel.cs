/*
 * A settings section for online order platform connections that lists each stored connection as an
 * editable card and lets the user save, connection-test or send a test order for a card. Every
 * database-backed step opens its own short-lived context from the factory and builds a new
 * connection service for it. After a successful save or test, the card is reloaded from what the
 * service returns, so its fields show the stored state.
 */
using System.Threading.Tasks;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Platform;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Online sipariş platformu bağlantı ayarları.
/// </summary>
public sealed partial class PlatformBaglantilariViewModel : YonetimBolumu
{
    public PlatformBaglantilariViewModel(YonetimBaglami baglam) : base(baglam) { }

    public override string Baslik => "Online Sipariş Platformları";

    public string Uyari =>
        "Platformların sipariş API'leri yalnız sözleşmeli entegratörlere partner dokümanıyla açılır. "
        + "Uç noktalar Entegrasyon dokümanı ile doğrulanmalı; canlıya geçmeden test modunda deneyin.";

    /// <summary>
    /// Holds one card per connection summary. The collection is refilled on each load rather than
    /// merged, so cards taken before a reload are no longer in it.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<PlatformKartGorunumu> Kartlar { get; } = [];

    public override async Task YukleAsync()
    {
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        var servis = new VelnoZo.Servisler.Platform.PlatformBaglantiServisi(db, Baglam.GizliKoruyucu, Baglam.Zaman);
        var ozetler = await servis.ListeleAsync();
        // The list is cleared only after the query has finished, so a failing query leaves the old
        // cards in place.
        Kartlar.Clear();
        foreach (var ozet in ozetler)
        {
            Kartlar.Add(new PlatformKartGorunumu(ozet));
        }
    }

    [RelayCommand]
    public async Task KaydetAsync(PlatformKartGorunumu? kart)
    {
        if (kart is null)
        {
            return;
        }
        // The preparation time is typed as text and parsed with the Bicim.Tr format, allowing a
        // leading sign. Non-numeric input stops the save before any authorization prompt or
        // database work.
        if (!int.TryParse(kart.HazirlikDakika, System.Globalization.NumberStyles.Integer,
                Bicim.Tr, out var dk))
        {
            Bildir("Hazırlık süresi sayı olmalı.", MesajTuru.Uyari);
            return;
        }
        VelnoZo.Servisler.Platform.PlatformBaglantiOzeti? ozet = null;
        // Checks, before saving, whether any secret field still holds a masked placeholder rather
        // than a newly typed value. This flag decides which message is shown after the save.
        var maskeliVardi = kart.Alanlar.Any(a => a.Gizli && VelnoZo.Ortak.Platform.GizliMaske.MaskeMi(a.Deger));
        // The service result is captured in a local variable because CalistirAsync only reports
        // whether the action succeeded.
        var kaydedildi = await CalistirAsync(async () =>
        {
            // The save runs only after an authorization check for Yetki.AyarYonetimi.
            // The approving person is passed along with the staff id so both are recorded.
            ozet = await YetkiyleCalistirAsync(
                async onaylayan =>
                {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    var servis = new VelnoZo.Servisler.Platform.PlatformBaglantiServisi(
                        db, Baglam.GizliKoruyucu, Baglam.Zaman);
                    // The fields are sent as an ordinal, case-sensitive dictionary. ToDictionary
                    // throws if two fields share a key.
                    return await servis.KaydetAsync(
                        new VelnoZo.Servisler.Platform.PlatformBaglantiGirdisi
                        {
                            Platform = kart.Platform,
                            Aktif = kart.Aktif,
                            TestModu = kart.TestModu,
                            OtomatikKabul = kart.OtomatikKabul,
                            HazirlikDakika = dk,
                            TabanAdres = kart.TabanAdres,
                            Alanlar = kart.Alanlar.ToDictionary(
                                a => a.Anahtar, a => a.Deger, StringComparer.Ordinal),
                        },
                        Baglam.PersonelId, onaylayan);
                },
                Yetki.AyarYonetimi);
        });
        // A failed run or a denied authorization leaves the card as the user edited it, with no
        // reload and no message.
        if (!kaydedildi || ozet is null)
        {
            return;
        }
        kart.Yukle(ozet);
        // Adapters are refreshed only when platform automation is available here, so they pick up
        // the saved settings.
        var platformlar = Baglam.Platformlar;
        if (platformlar is not null)
        {
            await platformlar.AdaptorleriYenileAsync();
        }
        // If the card had masked secrets but the saved summary returns none, the stored secrets
        // were dropped, and the user is asked to enter them again.
        if (maskeliVardi && ozet.GizliMaskeler.Count == 0)
        {
            Bildir(
                $"{kart.Ad} kaydedildi. Taban adres değiştiği için gizli alanlar silindi; "
                + "yeni adres için yeniden girin.",
                MesajTuru.Uyari);
            return;
        }
        Bildir(
            $"{kart.Ad} kaydedildi. Gizli alanlar şifreli saklandı; bulut bağlantısı varsa bir sonraki "
            + "eşitlemede buluta gider.",
            MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task BaglantiTestAsync(PlatformKartGorunumu? kart)
    {
        if (kart is null)
        {
            return;
        }
        // Unlike the test order command, this command tells the user when platform automation is
        // missing.
        var platformlar = Baglam.Platformlar;
        if (platformlar is null)
        {
            Bildir("Platform otomasyonu bu ekranda yok.", MesajTuru.Uyari);
            return;
        }
        var (basarili, mesaj) = await platformlar.BaglantiTestAsync(kart.Platform);
        await using (var db = await Baglam.Fabrika.CreateDbContextAsync())
        {
            var servis = new VelnoZo.Servisler.Platform.PlatformBaglantiServisi(
                db, Baglam.GizliKoruyucu, Baglam.Zaman);
            // After the test, the card is reloaded from the database before the result message is
            // shown.
            kart.Yukle(await servis.GetirAsync(kart.Platform));
        }
        Bildir(mesaj, basarili ? MesajTuru.Basari : MesajTuru.Uyari);
    }

    [RelayCommand]
    public async Task TestSiparisiAsync(PlatformKartGorunumu? kart)
    {
        if (kart is null)
        {
            return;
        }
        var platformlar = Baglam.Platformlar;
        if (platformlar is null)
        {
            return;
        }
        // These checks use the card's current toggle values, not what is stored.
        if (!kart.Aktif || !kart.TestModu)
        {
            Bildir(
                "Test siparişi için kartı Aktif + Test modu olarak kaydedin.",
                MesajTuru.Uyari);
            return;
        }
        VelnoZo.Servisler.Platform.PlatformSiparisGirdisi? siparis = null;
        var basarili = await CalistirAsync(async () =>
        {
            siparis = await platformlar.TestSiparisiAsync(kart.Platform);
        });
        if (!basarili)
        {
            return;
        }
        // The order is labelled by its short code when there is one, otherwise by the external
        // order number.
        Bildir(
            $"{kart.Ad} test siparişi üretildi (#{siparis!.KisaKod ?? siparis.DisSiparisNo}, "
            + $"{Bicim.Para(siparis.Toplam)}): Platform Siparişleri'nde görünür.",
            MesajTuru.Basari);
    }
}
