/*
 * Drives the touch-screen café layout of the sale screen and several shared cart commands.
 * KafeModunuBaslatAsync turns the mode on, applies layout settings clamped to fixed ranges and
 * loads the menu. Tabs and product cards are rebuilt on every selection. Card taps reuse the
 * favourite-add path. The +, − and delete buttons on each line select that line, then run the
 * existing selected-line commands. After a sale, the café hook stores the call number, may print a
 * preparation slip and may return to the first tab. Mode changes are refused while the cart holds
 * items, and campaign rules are cached for two minutes.
 */
using VelnoZo.Sunum.Ortak;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Donanim;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel
{
    public bool KafeModu { get; private set; }
    public string KafeBaslik => SeciliKafeMenusu?.Baslik ?? "Menü";
    /// <summary>
    /// Empty when there is no call number.
    /// </summary>
    public string SonCagriMetni => SonCagriNo is { } no ? EscPosFisSablonu.CagriMetni(no) : string.Empty;

    public async Task KafeModunuBaslatAsync()
    {
        KafeModu = true;
        // KafeModu has a plain private setter, so its change is raised by hand before the settings
        // and menu load.
        OnPropertyChanged(nameof(KafeModu));
        KafeAyarlariniUygula();
        await KafeMenusunuYukleAsync();
    }

    /// <summary>Kafe ekran tasarımı ayarlarını güvenli aralıklara bağlar.</summary>
    private void KafeAyarlariniUygula()
    {
        var ayar = Ayar;
        KafeKategoriSolda = ayar.Metin("Kafe.KategoriKonumu") == "Sol";
        KafeKategoriYuksekligi = Math.Clamp(ayar.Sayi("Kafe.KategoriYuksekligi"), 50, 110);
        // Missing or unparsable values fall back to 5 columns; parsed values are clamped to 3–7.
        KafeSutun = int.TryParse(ayar.Metin("Kafe.Sutun"), out var sutun)
            ? Math.Clamp(sutun, 3, 7)
            : 5;
        KafeYaziBoyutu = Math.Clamp(ayar.Sayi("Kafe.YaziBoyutu"), 12, 24);
        // A percentage from 0 to 70 becomes a fraction, e.g. 40 gives 0.4.
        var resimOrani = Math.Clamp(ayar.Sayi("Kafe.ResimOrani"), 0, 70) / 100.0;
        // Example: font 16 and ratio 0.4 give (41.6+36)/0.6 ≈ 129.3, rounded to 129; the image
        // height is then round(51.6) = 52.
        KafeKartYuksekligi = KafeKartOlcusu(KafeYaziBoyutu, resimOrani);
        KafeResimYuksekligi = Math.Round(KafeKartYuksekligi * resimOrani);
        KafeResimGoster = resimOrani > 0; // %0 = yalnız yazı/fiyat
        // Any other price style value leaves both flags false.
        KafeFiyatRozet = ayar.Metin("Kafe.FiyatStili") == "Rozet";
        KafeFiyatAlt = ayar.Metin("Kafe.FiyatStili") == "Alt";
    }

    /// <summary>Kart boyu: (yazı × 2,6 + 36) ÷ (1 − resim oranı) yuvarlanmış sayı; payda en az 0,3 alınır.</summary>
    public static double KafeKartOlcusu(double yazi, double resimOrani)
        => Math.Round((yazi * 2.6 + 36) / Math.Max(0.3, 1.0 - resimOrani));

    public async Task KafeMenusunuYukleAsync()
    {
        // The selected category is remembered so the same tab can be picked again after the
        // reload.
        var secili = SeciliKafeMenusu?.Menu.KategoriId;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // Any unknown or missing ordering value falls back to alphabetical.
            var siralama = Ayar.Metin("Kafe.UrunSiralama") switch
            {
                "OzelSira" => KafeSiralama.OzelSira,
                "EnCokSatan" => KafeSiralama.EnCokSatan,
                _ => KafeSiralama.Alfabetik
            };
            _kafeMenusu = await new KafeServisi(db, _zaman).MenuGetirAsync(siralama, true);
        }
        catch (Exception ex)
        {
            // On failure the menu becomes empty, so the tabs and cards are cleared rather than
            // left stale.
            _kafeMenusu = [];
            Bildir($"Kafe menüsü okunamadı: {ex.Message}", MesajTuru.Uyari);
        }

        KafeMenuleri.Clear();
        foreach (var menu in _kafeMenusu) KafeMenuleri.Add(new KafeMenuSekmesi(menu));
        // Picks the remembered category again if it still exists, else the first tab; with no tabs
        // the selection is null and KafeBos becomes true.
        KafeMenuSec(KafeMenuleri.FirstOrDefault(m => m.Menu.KategoriId == secili && secili is not null)
            ?? KafeMenuleri.FirstOrDefault());
    }

    [RelayCommand]
    public void KafeMenuSec(KafeMenuSekmesi? sekme)
    {
        SeciliKafeMenusu = sekme;
        // Reference equality marks only the tab that was passed; a null argument unmarks all of
        // them.
        foreach (var kayit in KafeMenuleri) kayit.Secili = ReferenceEquals(kayit, sekme);
        KafeKartlari.Clear();
        foreach (var urun in sekme?.Menu.Urunler ?? [])
        {
            KafeKartlari.Add(new KafeKarti(urun));
        }
        KafeBos = KafeKartlari.Count == 0;
    }

    /// <summary>
    /// A null card does nothing; otherwise the card becomes a favourite tile and goes through the
    /// same multiplier and scale handling.
    /// </summary>
    [RelayCommand(AllowConcurrentExecutions = true)]
    public Task KafeUrunEkleAsync(KafeKarti? kart)
        => kart is null ? Task.CompletedTask : FavoriEkleAsync(kart.Kutucuk());

    [RelayCommand]
    public void SatirArtir(SepetSatiriViewModel satir)
    {
        if (satir is null) return;
        SeciliSatir = satir;
        // The line is selected first because the shared commands act on SeciliSatir.
        MiktarArtirCommand.Execute(null);
    }

    [RelayCommand]
    public void SatirAzalt(SepetSatiriViewModel satir)
    {
        if (satir is null) return;
        SeciliSatir = satir;
        // Example: Miktar 2 with Carpan 2 gives 0, so the line is deleted; Miktar 3 with Carpan 1
        // is decreased instead.
        if (satir.TeraziliMi || satir.Miktar - satir.Carpan <= 0)
        {
            // Tartılı üründe ya da son adette '-' satırı siler.
            SeciliSatiriSilCommand.Execute(null);
            return;
        }
        MiktarAzaltCommand.Execute(null);
    }

    [RelayCommand]
    public void SatirSil(SepetSatiriViewModel satir)
    {
        if (satir is null) return;
        SeciliSatir = satir;
        SeciliSatiriSilCommand.Execute(null);
    }

    [RelayCommand]
    public async Task ParcaliOdeAsync()
    {
        if (Satirlar.Count == 0)
        {
            Bildir("Sepet boş.", MesajTuru.Uyari);
            return;
        }
        var metin = await _diyalog.MetinIsteAsync(
            "Parçalı Ödeme",
            $"Toplam {GenelToplamMetni}\nNakit alınacak tutar (kalanı kartla alınır):");
        if (metin is null) return;
        // Both bounds are exclusive: the cash must be above zero and below the total, so the card
        // always covers a remainder.
        if (Bicim.TutarCoz(metin) is not { } nakit || nakit <= 0 || nakit >= GenelToplam)
        {
            Bildir($"Nakit tutar 0 ile {GenelToplamMetni} arasında olmalı.", MesajTuru.Uyari);
            return;
        }
        await ParcaliTamamlaAsync(nakit, null);
    }

    /// <summary>
    /// A call number is requested only in café mode with the Kafe.CagriNo setting on.
    /// </summary>
    private bool CagriNoIstenir => KafeModu && Ayar.Mantik("Kafe.CagriNo");

    private async Task KafeSatisSonrasiAsync(SatisSonucu sonuc)
    {
        if (!KafeModu) return;

        SonCagriNo = sonuc.CagriNo;
        // The current Mesaj and MesajTuru are reused, so the call number is put in front of the
        // existing sale message.
        if (sonuc.CagriNo is int no) Bildir($"Sipariş {EscPosFisSablonu.CagriMetni(no)} · {Mesaj}", MesajTuru);
        if (Ayar.Mantik("Kafe.HazirlikFisi"))
        {
            try
            {
                await using var db = await _fabrika.CreateDbContextAsync();
                var baslik = Ayar.Metin("Kafe.HazirlikBasligi");
                var hazirlik = await _fisOlusturucu.HazirlikOlusturAsync(
                    db, sonuc.SatisId, string.IsNullOrWhiteSpace(baslik) ? "HAZIRLIK" : baslik);
                await _yazici.HazirlikFisiYazdirAsync(hazirlik);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                // A preparation slip that fails only adds a warning to the message; the sale
                // result stays as it is.
                Bildir($"{Mesaj} · Hazırlık fişi basılamadı: {ex.Message}", MesajTuru.Uyari);
            }
        }

        if (Ayar.Mantik("Kafe.SatisSonrasiIlkKategori"))
            KafeMenuSec(KafeMenuleri.FirstOrDefault());
    }

    [RelayCommand]
    public async Task ModDegistirAsync()
    {
        if (_gezinme is null)
        {
            Bildir("Ekran geçişi bu kurulumda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }
        if (Satirlar.Count > 0)
        {
            Bildir("Sepette ürün var. Mod değiştirmeden önce satışı tamamlayın ya da sepeti boşaltın.", MesajTuru.Uyari);
            return;
        }
        await _gezinme.GitAsync(KafeModu ? Ekran.HizliSatis : Ekran.KafeModu);
    }

    [RelayCommand]
    public async Task ModaGecAsync(string mod)
    {
        // Any unknown mode string maps to the quick-sale screen.
        var hedef = mod switch
        {
            "Kafe" => Ekran.KafeModu,
            "Masa" => Ekran.MasaSatis,
            _ => Ekran.HizliSatis
        };
        // Zaten açık olan moda geçilmez.
        if (hedef == (KafeModu ? Ekran.KafeModu : Ekran.HizliSatis)) return;
        // If the target is the current screen, the method has already returned silently before
        // these checks.
        if (_gezinme is null)
        {
            Bildir("Ekran geçişi bu kurulumda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }
        if (Satirlar.Count > 0)
        {
            Bildir("Sepette ürün var. Mod değiştirmeden önce satışı tamamlayın ya da sepeti boşaltın.", MesajTuru.Uyari);
            return;
        }
        await _gezinme.GitAsync(hedef);
    }

    public string ModDegistirMetni
        => KafeModu ? "Market / Barkod Modu" : "Kafe / Dokunmatik Modu";

    /// <summary>Aktif kampanya kurallarını belleğe alır; her satışta veritabanı sorgulamamak için kısa süreli önbelleklenir.</summary>
    public async Task KampanyalariYenileAsync(bool zorla = false)
    {
        var simdi = _zaman.GetUtcNow().UtcDateTime;
        // The cache is reused while it is less than two minutes old unless zorla is set; e.g.
        // loaded at t, a call at t+90 s returns early, and one at t+120 s reloads.
        if (!zorla && simdi - _kampanyaYuklemeUtc < TimeSpan.FromMinutes(2)) return;

        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            _kampanyalar = await KampanyaServisi.AktifKurallarAsync(db);
            // The timestamp is updated only on success, so a failed read keeps the previous rules
            // and is retried on the next call.
            _kampanyaYuklemeUtc = simdi;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Kampanyalar okunamazsa indirim olmadan çalışmaya devam ediyoruz.
        }
    }
}
