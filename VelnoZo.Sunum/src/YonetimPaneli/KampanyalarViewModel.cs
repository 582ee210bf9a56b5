/*
 * Drives the back-office campaign screen. YukleAsync reads the rule summaries and builds the scope
 * options through a fresh database context. Selecting a summary copies its rule into the
 * text-based form fields. KaydetAsync turns those fields back into a KampanyaKurali through
 * FormKurali, checks it with KampanyaMotoru.TanimHatasi, saves it under the UrunYonetimi
 * permission and reloads. DuzenlenenId is the shared state that tells an edit from a new rule.
 * SilAsync deletes the edited rule after confirmation, then resets the form and reloads.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Arka ofis → Kampanyalar: saatlik (happy hour), tarihli, ürün/kategori kurallı otomatik kampanyalar.</summary>
public sealed partial class KampanyalarViewModel : YonetimBolumu
{
    public override string Baslik => "Kampanyalar";
    public ObservableCollection<KampanyaOzeti> Kampanyalar { get; } = new();
    /// <summary>
    /// Setting a summary fills the form through OnSeciliKampanyaChanged; setting null leaves the
    /// form untouched.
    /// </summary>
    [ObservableProperty] private KampanyaOzeti? _seciliKampanya;

    /// <summary>
    /// Rebuilt on every load, and it may also hold an extra option carried over from an earlier
    /// selection.
    /// </summary>
    public ObservableCollection<KampanyaKapsamSecenegi> Kapsamlar { get; } = new();
    /// <summary>
    /// Each day carries one bit from 1 (Pzt) to 64 (Paz), and the selected bits are summed into the
    /// rule's day mask.
    /// </summary>
    public ObservableCollection<GunSecimi> Gunler { get; } = new();
    public IReadOnlyList<KampanyaTuruSecenegi> Turler { get; } = new[]
    {
        new KampanyaTuruSecenegi(KampanyaTuru.YuzdeIndirim, "Yüzde indirim (happy hour)", "İndirim yüzdesi (%)"),
        new KampanyaTuruSecenegi(KampanyaTuru.SabitFiyat, "Sabit fiyat", "Kampanya fiyatı (₺)"),
        new KampanyaTuruSecenegi(KampanyaTuru.XAlYOde, "X al Y öde", "—"),
        new KampanyaTuruSecenegi(KampanyaTuru.AdetUstuYuzde, "X adet ve üzeri % indirim", "İndirim yüzdesi (%)"),
    };

    [ObservableProperty, NotifyPropertyChangedFor(nameof(KartBasligi))] private Guid? _duzenlenenId;      // null → yeni
    [ObservableProperty] private string _formAd = string.Empty;
    /// <summary>
    /// The visibility flags derived from the type also decide which fields FormKurali reads.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(DegerGorunur), nameof(XAlYOdeGorunur), nameof(EsikGorunur), nameof(DegerEtiketi))]
    private KampanyaTuruSecenegi _formTur = null!;
    /// <summary>
    /// Parsed as Turkish-culture decimal text and stored in hundredths, so "12,5" becomes 1250.
    /// </summary>
    [ObservableProperty] private string _formDeger = string.Empty;   // % veya ₺
    [ObservableProperty] private string _formAlAdet = "2";
    [ObservableProperty] private string _formOdeAdet = "1";
    [ObservableProperty] private string _formEsikAdet = "3";
    [ObservableProperty] private string _formBaslangicSaat = string.Empty;  // 17:00 (opsiyonel)
    [ObservableProperty] private string _formBitisSaat = string.Empty;      // 19:00 (opsiyonel)
    [ObservableProperty] private DateTime? _formBaslangicTarihi;           // opsiyonel
    [ObservableProperty] private DateTime? _formBitisTarihi;               // opsiyonel
    [ObservableProperty] private KampanyaKapsamSecenegi _formKapsam = null!;
    [ObservableProperty] private string _formOncelik = "0";
    [ObservableProperty] private bool _formAktif = true;

    public string KartBasligi => DuzenlenenId is null ? "Yeni kampanya" : "Kampanya düzenle";
    /// <summary>
    /// Fields of a hidden kind are sent as 0 by FormKurali, so switching type discards their values
    /// on save.
    /// </summary>
    public bool DegerGorunur => FormTur.Tur != KampanyaTuru.XAlYOde;
    public bool XAlYOdeGorunur => FormTur.Tur == KampanyaTuru.XAlYOde;
    public bool EsikGorunur => FormTur.Tur == KampanyaTuru.AdetUstuYuzde;
    public string DegerEtiketi => FormTur.DegerEtiketi;

    public KampanyalarViewModel(YonetimBaglami baglam) : base(baglam)
    {
        foreach (var (ad, bit) in new[] { ("Pzt", 1), ("Sal", 2), ("Çar", 4), ("Per", 8), ("Cum", 16), ("Cmt", 32), ("Paz", 64) })
            Gunler.Add(new GunSecimi(ad, bit));
        // Must run before any binding reads the derived flags, because they dereference FormTur,
        // which starts as a null placeholder.
        FormTur = Turler[0];
    }

    public override async Task YukleAsync()
    {
        // Results are gathered in locals and published only after CalistirAsync reports success,
        // so a failed load leaves the current lists intact.
        IReadOnlyList<KampanyaOzeti> liste = Array.Empty<KampanyaOzeti>();
        var kapsamlar = new List<KampanyaKapsamSecenegi>();
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            liste = await new KampanyaServisi(db).ListeleAsync();
            // The first option has both ids null and means all products; several fallbacks pick it
            // with FirstOrDefault.
            kapsamlar.Add(new("Tüm ürünler", null, null));
            var kat = await db.Kategoriler.AsNoTracking().OrderBy(k => k.Ad)
                .Select(k => new { k.Id, k.Ad }).ToListAsync();
            kapsamlar.AddRange(kat.Select(k => new KampanyaKapsamSecenegi("Kategori: " + k.Ad, null, k.Id)));
            var urunler = await db.Urunler.AsNoTracking().Where(u => u.Aktif).OrderBy(u => u.Ad)
                .Select(u => new { u.Id, u.Ad }).Take(5000).ToListAsync();
            kapsamlar.AddRange(urunler.Select(u => new KampanyaKapsamSecenegi("Ürün: " + u.Ad, u.Id, null)));
        })) return;

        // Captured before the collections are replaced, so the same selection can be looked up
        // again afterwards.
        var seciliId = SeciliKampanya?.Id;
        var kapsam = FormKapsam;
        Kapsamlar.Clear(); foreach (var k in kapsamlar) Kapsamlar.Add(k);
        // The previous scope is matched by its UrunId/KategoriId pair rather than by reference,
        // because the option objects are all newly created. A product or category scope missing
        // from the new options (an inactive product, say) is added back, so a save does not widen
        // it; otherwise it falls back to the first option, "Tüm ürünler".
        var eslesen = Kapsamlar.FirstOrDefault(k => kapsam is not null && k.UrunId == kapsam.UrunId && k.KategoriId == kapsam.KategoriId);
        if (eslesen is null && kapsam is { UrunId: not null } or { KategoriId: not null })
            Kapsamlar.Add(eslesen = kapsam);
        FormKapsam = eslesen ?? Kapsamlar.FirstOrDefault()!;

        Kampanyalar.Clear();
        foreach (var k in liste) Kampanyalar.Add(k);
        // The previous selection is found again by Id among the new summaries; if nothing matches,
        // the selection becomes null.
        SeciliKampanya = seciliId is { } id ? Kampanyalar.FirstOrDefault(k => k.Id == id) : null;
        // The hint is shown only when the list is empty and no rule is being edited.
        if (Kampanyalar.Count == 0 && DuzenlenenId is null)
            Bildir("Henüz kampanya yok. Örn. hafta içi 17:00–19:00 %20 happy hour ya da \"2 al 1 öde\" ekleyin.",
                MesajTuru.Bilgi);
    }

    partial void OnSeciliKampanyaChanged(KampanyaOzeti? value)
    {
        // A null value comes from YeniKampanya or from a reload that finds no match, and the form
        // keeps its current contents.
        if (value is null) return;
        var k = value.Kural;
        DuzenlenenId = k.Id;
        FormAd = k.Ad;
        FormTur = Turler.First(t => t.Tur == k.Tur);
        // Deger is stored in hundredths, so 2000 is shown as "20".
        FormDeger = k.Tur == KampanyaTuru.SabitFiyat
            ? (k.Deger / 100m).ToString("0.##", Bicim.Tr)
            : (k.Deger / 100m).ToString("0.##", Bicim.Tr);
        FormAlAdet = k.AlAdet.ToString(Bicim.Tr);
        FormOdeAdet = k.OdeAdet.ToString(Bicim.Tr);
        FormEsikAdet = k.EsikAdet.ToString(Bicim.Tr);
        // Minutes are shown through KampanyaMotoru.Saat, and an empty string goes back to SaatCoz
        // as null.
        FormBaslangicSaat = k.BaslangicDakika is { } b ? KampanyaMotoru.Saat(b) : string.Empty;
        FormBitisSaat = k.BitisDakika is { } c ? KampanyaMotoru.Saat(c) : string.Empty;
        FormBaslangicTarihi = k.GecerlilikBaslangic?.ToDateTime(TimeOnly.MinValue);
        FormBitisTarihi = k.GecerlilikBitis?.ToDateTime(TimeOnly.MinValue);
        // Matches on the id pair; a scope missing from the options is added under the summary's
        // KapsamAdi.
        var kapsam = Kapsamlar.FirstOrDefault(x => x.UrunId == k.UrunId && x.KategoriId == k.KategoriId);
        if (kapsam is null && (k.UrunId is not null || k.KategoriId is not null))
        {
            kapsam = new KampanyaKapsamSecenegi(value.KapsamAdi!, k.UrunId, k.KategoriId);
            Kapsamlar.Add(kapsam);
        }
        FormKapsam = kapsam ?? Kapsamlar.FirstOrDefault()!;
        FormOncelik = k.Oncelik.ToString(Bicim.Tr);
        FormAktif = k.Aktif;
        // A mask of 0 means every day and is shown with no boxes ticked; a mask of 5 (1|4) ticks
        // Pzt and Çar.
        foreach (var g in Gunler)
            g.Secili = k.Gunler != 0 && (k.Gunler & g.Bit) != 0;
    }

    [RelayCommand]
    public void YeniKampanya()
    {
        // Clearing the selection first makes the change handler return early, so it does not
        // refill the fields reset below.
        SeciliKampanya = null;
        DuzenlenenId = null;
        FormAd = string.Empty;
        FormTur = Turler[0];
        FormDeger = string.Empty;
        FormAlAdet = "2"; FormOdeAdet = "1"; FormEsikAdet = "3";
        FormBaslangicSaat = FormBitisSaat = string.Empty;
        FormBaslangicTarihi = FormBitisTarihi = null;
        FormKapsam = Kapsamlar.FirstOrDefault()!;
        FormOncelik = "0";
        FormAktif = true;
        foreach (var g in Gunler) g.Secili = false;
        Bildir("Yeni kampanya: bilgileri girip Kaydet'e basın. Gün seçmezseniz her gün, saat girmezseniz tüm gün geçerlidir.",
               MesajTuru.Bilgi);
    }

    /// <summary>"17:00" → dakika; boşsa null; biçim yanlışsa -1.</summary>
    internal static int? SaatCoz(string metin)
    {
        // Accepts null, and surrounding spaces are ignored.
        var s = (metin ?? string.Empty).Trim();
        if (s.Length == 0) return null;
        // Accepts a colon or a dot, with or without a leading zero, so "9.30" gives 570; "25:00"
        // or "17:00:00" gives -1.
        return TimeOnly.TryParseExact(s, new[] { "H:mm", "HH:mm", "H.mm", "HH.mm" },
                   CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)
            ? t.Hour * 60 + t.Minute
            : -1;
    }

    internal KampanyaKurali? FormKurali()
    {
        // Integers are parsed with Turkish culture, and unparsable text becomes 0; no range check
        // happens here.
        int Sayi(string s) => int.TryParse(s.Trim(), NumberStyles.Integer, Bicim.Tr, out var v) ? v : 0;

        var bas = SaatCoz(FormBaslangicSaat);
        var bit = SaatCoz(FormBitisSaat);
        // -1 is SaatCoz's marker for bad input, while null means the time was left empty.
        if (bas == -1 || bit == -1)
        {
            Bildir("Saat SS:dd biçiminde olmalıdır (ör. 17:00).", MesajTuru.Uyari); return null;
        }
        // Bitiş 00:00 ve başlangıç sonraki bir saatse kampanya gün sonuna (1440. dakika) kadar sürer.
        if (bit == 0 && bas is > 0) bit = 1440;

        // Stays 0 for X al Y öde, whose value field is hidden.
        var deger = 0L;
        if (DegerGorunur)
        {
            // The % and ₺ signs are stripped first, so "%20" or "20 ₺" still parses; zero or
            // negative values are rejected.
            if (!decimal.TryParse(FormDeger.Replace("%", string.Empty).Replace("₺", string.Empty).Trim(),
                                  NumberStyles.Number, Bicim.Tr, out var d) || d <= 0)
            {
                Bildir(DegerEtiketi + " geçersiz.", MesajTuru.Uyari); return null;
            }
            // Converted to hundredths with half rounded away from zero: 12,345 gives 1234.5, which
            // becomes 1235.
            deger = (long)Math.Round(d * 100m, MidpointRounding.AwayFromZero);
        }

        // Sum of the selected day bits; no selection gives 0, which the rule treats as every day.
        var gunler = Gunler.Where(g => g.Secili).Sum(g => g.Bit);

        // A new rule is sent with Guid.Empty as its id, and the optional dates lose their time
        // part.
        return new KampanyaKurali(
            DuzenlenenId ?? Guid.Empty, FormAd.Trim(), FormTur.Tur, gunler, bas, bit,
            FormBaslangicTarihi is { } bT ? DateOnly.FromDateTime(bT) : null,
            FormBitisTarihi is { } bB ? DateOnly.FromDateTime(bB) : null,
            FormKapsam?.UrunId, FormKapsam?.KategoriId,
            deger, XAlYOdeGorunur ? Sayi(FormAlAdet) : 0, XAlYOdeGorunur ? Sayi(FormOdeAdet) : 0,
            EsikGorunur ? Sayi(FormEsikAdet) : 0, Sayi(FormOncelik), FormAktif);
    }

    [RelayCommand]
    public async Task KaydetAsync()
    {
        var kural = FormKurali();
        if (kural is null) return;
        // TanimHatasi returns a message describing the problem, or null when the rule is
        // acceptable.
        var sorun = KampanyaMotoru.TanimHatasi(kural);
        if (sorun is not null) { Bildir(sorun, MesajTuru.Uyari); return; }

        KampanyaKurali? sonuc = null;
        if (!await CalistirAsync(async () =>
        {
            sonuc = await YetkiyleCalistirAsync<KampanyaKurali>(async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                return await new KampanyaServisi(db).KaydetAsync(kural, Baglam.PersonelId, onaylayan);
            }, Yetki.UrunYonetimi);
        })) return;
        // A null result ends the save without a message.
        if (sonuc is null) return;

        // Setting DuzenlenenId before the reload suppresses the empty-list hint and keeps the card
        // in edit mode.
        DuzenlenenId = sonuc.Id;
        await YukleAsync();
        // Reselects the saved rule by id, which fills the form from the stored version.
        SeciliKampanya = Kampanyalar.FirstOrDefault(k => k.Id == sonuc.Id);
        Bildir($"Kampanya kaydedildi: {sonuc.Ad} — {KampanyaMotoru.Ozet(sonuc)}.", MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task SilAsync()
    {
        // The pattern also captures the id used inside the delete lambda.
        if (DuzenlenenId is not { } id) { Bildir("Silinecek kampanyayı seçin.", MesajTuru.Uyari); return; }
        if (!await Baglam.Diyalog.OnaylaAsync("Kampanya sil", $"'{FormAd}' kampanyası silinsin mi? Geçmiş satışlar etkilenmez.")) return;

        var silindi = false;
        if (!await CalistirAsync(async () =>
        {
            // The object returned is only a marker: a non-null result means the delete ran.
            silindi = await YetkiyleCalistirAsync<object>(async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                await new KampanyaServisi(db).SilAsync(id, Baglam.PersonelId, onaylayan);
                return new object();
            }, Yetki.UrunYonetimi) is not null;
        })) return;
        if (!silindi) return;

        // Reset runs before the reload, so the deleted rule is not looked for again as the
        // selection.
        YeniKampanya();
        await YukleAsync();
        Bildir("Kampanya silindi.", MesajTuru.Basari);
    }
}
