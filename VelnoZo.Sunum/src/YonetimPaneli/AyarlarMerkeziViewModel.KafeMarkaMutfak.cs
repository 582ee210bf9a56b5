/*
 * Handles four groups of settings: cafe menu category saving and reordering, a live preview of
 * cafe card sizes, brand listing and saving, and kitchen display and per-section output modes.
 * Cafe and brand commands open a new database context inside CalistirAsync, call a service, and on
 * success refresh the shown list and report through Bildir. Preview and KDS properties are
 * computed from raw Taslak text each time they are read, so they only refresh when a change
 * notification is raised. Section output rows are rebuilt from Taslak values and write edits back
 * to Taslak through a callback, and _bolumCiktiYaziliyor stops that write from rebuilding the
 * rows.
 */
using VelnoZo.Data;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.HizliSatis;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class AyarlarMerkeziViewModel : YonetimBolumu
{
    /// <summary>
    /// Saves the selected category's visibility, color and icon. It returns false after a warning
    /// when nothing is selected, and also returns false when CalistirAsync fails or no list came
    /// back.
    /// </summary>
    [RelayCommand] public async Task<bool> KafeKategoriKaydetAsync()
    {
        var k = SeciliKafeKategori; if (k is null) { Bildir("Önce listeden bir kategori seçin.", MesajTuru.Uyari); return false; }
        Guid personel = Baglam.PersonelId; IReadOnlyList<KafeKategoriOzeti>? liste = null;
        // The service returns the re-read list after saving. False is returned if the save fails.
        if (!await CalistirAsync(async () => { await using var db = await Baglam.Fabrika.CreateDbContextAsync(); liste = await new KafeServisi(db, Baglam.Zaman).KategoriKaydetAsync(k.Id, KafeKategoriGoster, KafeKategoriRenk, KafeKategoriIkon, personel); })
            || liste is null) return false;
        KafeKategorileriGoster(liste);
        Bildir($"'{k.Ad}' kafe menüsü kaydedildi.", MesajTuru.Basari);
        return true;
    }

    [RelayCommand] private Task KafeKategoriYukari() => KafeKategoriTasiAsync(-1);
    [RelayCommand] private Task KafeKategoriAsagi() => KafeKategoriTasiAsync(1);

    /// <summary>
    /// Unlike saving, a missing selection returns false with no message, and a successful move
    /// shows no success message.
    /// </summary>
    public async Task<bool> KafeKategoriTasiAsync(int yon)
    {
        var k = SeciliKafeKategori; if (k is null) return false;
        Guid personel = Baglam.PersonelId; IReadOnlyList<KafeKategoriOzeti>? liste = null;
        // yon is -1 to move up and 1 to move down. The service returns the re-read list, so the
        // shown order matches what was stored.
        if (!await CalistirAsync(async () => { await using var db = await Baglam.Fabrika.CreateDbContextAsync(); liste = await new KafeServisi(db, Baglam.Zaman).KategoriTasiAsync(k.Id, yon, personel); })
            || liste is null) return false;
        KafeKategorileriGoster(liste);
        return true;
    }

    // Ayarlarda girilen ham metin: tam sayı değilse varsayılan
    private long TaslakSayi(string anahtar, long varsayilan) => long.TryParse(Taslak.Metin(anahtar), out long d) ? d : varsayilan;
    /// <summary>
    /// A non-numeric draft falls back to 16, and the result is held to 12..24, so "30" gives 24.
    /// </summary>
    public double OnizlemeYazi => Math.Clamp(TaslakSayi("Kafe.YaziBoyutu", 16), 12, 24);
    /// <summary>
    /// The percentage is held to 0..70 and then turned into a fraction, so "45" gives 0.45 and "90"
    /// gives 0.7.
    /// </summary>
    private double OnizlemeOran => Math.Clamp(TaslakSayi("Kafe.ResimOrani", 45), 0, 70) / 100d;
    public double OnizlemeKartYuksekligi => HizliSatisViewModel.KafeKartOlcusu(OnizlemeYazi, OnizlemeOran);
    /// <summary>
    /// For example, a card height of 200 with a ratio of 0.45 gives 90.
    /// </summary>
    public double OnizlemeResimYuksekligi => Math.Round(OnizlemeKartYuksekligi * OnizlemeOran);
    /// <summary>
    /// A ratio of 0, from a draft of "0" or any negative value, hides the preview image.
    /// </summary>
    public bool OnizlemeResimGoster => OnizlemeOran > 0;
    // Kart genişliği sütun sayısından (3..7, varsayılan 5)
    public double OnizlemeKartGenisligi { get { int s = int.TryParse(Taslak.Metin("Kafe.Sutun"), out int t) ? Math.Clamp(t, 3, 7) : 5;
        // The 1100 width is split across the columns, so 4 columns give 275 and 7 give 157.14,
        // rounded to 157.
        return Math.Round(1100d / s); } }
    public double OnizlemeKategoriYuksekligi => Math.Clamp(TaslakSayi("Kafe.KategoriYuksekligi", 64), 50, 110);
    public bool OnizlemeFiyatRozet => Taslak.Metin("Kafe.FiyatStili") == "Rozet";
    public bool OnizlemeFiyatAlt => Taslak.Metin("Kafe.FiyatStili") == "Alt";
    /// <summary>
    /// An empty entered color falls back to the selected category's color, and then to a fixed
    /// default.
    /// </summary>
    public string OnizlemeRengi => string.IsNullOrWhiteSpace(KafeKategoriRenk) ? SeciliKafeKategori?.Renk ?? "#8E24AA" : KafeKategoriRenk;

    /// <summary>
    /// The preview values are not stored, so the bound controls re-read them only when these names
    /// are raised.
    /// </summary>
    private void KafeOnizlemesiniGuncelle()
    {
        foreach (string ad in new[] { nameof(OnizlemeYazi), nameof(OnizlemeKartYuksekligi), nameof(OnizlemeResimYuksekligi), nameof(OnizlemeResimGoster),
            nameof(OnizlemeKartGenisligi), nameof(OnizlemeKategoriYuksekligi), nameof(OnizlemeFiyatRozet), nameof(OnizlemeFiyatAlt) })
            OnPropertyChanged(ad);
    }

    // --- Şube → Markalar ---
    private async Task MarkalariYenileAsync(PosDbContext db)
    {
        // The selection is restored by id after reloading. If that brand is no longer listed, the
        // selection becomes null.
        Guid? secili = SeciliMarka?.Id;
        Markalar.Clear();
        foreach (MarkaOzeti m in await new UrunKartiServisi(db).MarkalariListeleAsync(true)) Markalar.Add(m);
        SeciliMarka = Markalar.FirstOrDefault(m => m.Id == secili);
    }

    [RelayCommand]
    private void YeniMarka()
    {
        // With no selection, the next MarkaKaydetAsync passes a null id to MarkaYazAsync.
        SeciliMarka = null;
        MarkaAdi = string.Empty;
        MarkaAktif = true;
    }

    [RelayCommand]
    public async Task<bool> MarkaKaydetAsync()
    {
        // The id and name are captured before awaiting, so later edits to the form do not change
        // what is written.
        Guid? id = SeciliMarka?.Id;
        string ad = MarkaAdi;
        bool ok = await CalistirAsync(Kaydet);
        if (ok) Bildir($"'{ad.Trim()}' markası kaydedildi.", MesajTuru.Basari);
        return ok;
        Task Kaydet() => MarkaYazAsync(id, ad);
    }

    public bool KdsAcik => Taslak.Metin("Mutfak.EkranAcik") == "true";

    public string KdsOzeti
    {
        get
        {
            if (!KdsAcik) return "Kapalı: siparişler yalnızca mutfak (hazırlık) yazıcısına basılır.";
            // The first option is skipped, and the rest are picked by mode: "Yazici" gives index
            // 0, "Ekran" gives 1 and anything else gives 2. Too few options yield null.
            string? tumu = BolumModSecenekleri.Skip(1).Select(s => s.Ad).ElementAtOrDefault(Taslak.Metin("Mutfak.EkranModu") switch { "Yazici" => 0, "Ekran" => 1, _ => 2 });
            // Each non-empty row mode must match some option's Deger, otherwise First throws.
            List<string> bd = BolumCiktilari.Where(b => b.Mod != "").Select(b => $"{b.Bolum}: {BolumModSecenekleri.First(s => s.Deger == b.Mod).Ad}").ToList();
            return $"Açık · tüm bölümler: {tumu}" + (bd.Count > 0 ? " · " + string.Join(" · ", bd) : string.Empty);
        }
    }

    private void BolumCiktilariniKur()
    {
        if (_bolumCiktiYaziliyor) return;    // BolumCiktisiDegisti'nin kendi yazdığı değer satırları yeniden kurmaz
        IReadOnlyDictionary<string, string> esleme = SiparisBolumleri.YaziciEslemesi(Taslak.Metin("Siparis.BolumCiktiModu"));
        List<string> bolumler = [.. SiparisBolumleri.Listele(Taslak.Metin("Siparis.Bolumler"))];
        foreach (string b in esleme.Keys.Where(k => !bolumler.Contains(k, SiparisBolumleri.Karsilastirici))) bolumler.Add(b);     // kayıtlı ama listede olmayan bir atama da satır olarak gösterilir
        BolumCiktilari.Clear();
        // Sections with no mapping get an empty mode, and each row calls BolumCiktisiDegisti when
        // it changes.
        foreach (string b in bolumler) BolumCiktilari.Add(new BolumCiktiSatiri(b, esleme.TryGetValue(b, out string? m) ? Normallestir(m) : "", BolumCiktisiDegisti));
        OnPropertyChanged(nameof(KdsOzeti));
    }
    /// <summary>
    /// The trimmed text "Ekran" stays "Ekran", both "İkisi" and "Ikisi" become "İkisi", and any
    /// other value becomes "Yazıcı".
    /// </summary>
    private static string Normallestir(string m) => SiparisBolumleri.Karsilastirici.Equals(m.Trim(), "Ekran") ? "Ekran" : SiparisBolumleri.Karsilastirici.Equals(m.Trim(), "İkisi") || SiparisBolumleri.Karsilastirici.Equals(m.Trim(), "Ikisi") ? "İkisi" : "Yazıcı";

    private void BolumCiktisiDegisti()
    {
        _bolumCiktiYaziliyor = true;
        // Rows with an empty mode are left out, so two set rows serialize as "A=Ekran; B=Yazıcı".
        // The finally block clears the flag even if the Taslak setter throws.
        try { Taslak["Siparis.BolumCiktiModu"] = string.Join("; ", BolumCiktilari.Where(b => b.Mod != "").Select(b => b.Bolum + "=" + b.Mod)); }
        finally { _bolumCiktiYaziliyor = false; }
        OnPropertyChanged(nameof(KdsOzeti));
    }
    /// <summary>
    /// An empty key is treated as a change to everything. Turning the kitchen screen on also forces
    /// Siparis.BolumYonlendirme to "true".
    /// </summary>
    private void KdsTaslakDegisti(string anahtar) { if (anahtar.Length is 0 || anahtar == "Siparis.Bolumler" || anahtar == "Siparis.BolumCiktiModu") BolumCiktilariniKur(); if (anahtar == "Mutfak.EkranAcik" && KdsAcik && Taslak.Metin("Siparis.BolumYonlendirme") != "true") Taslak["Siparis.BolumYonlendirme"] = "true"; if (anahtar.Length is 0 || anahtar == "Mutfak.EkranAcik" || anahtar == "Mutfak.EkranModu") { OnPropertyChanged(nameof(KdsAcik)); OnPropertyChanged(nameof(KdsOzeti)); } }
}
