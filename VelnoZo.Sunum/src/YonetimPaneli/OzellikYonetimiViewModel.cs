/*
 * Drives the admin screen for product options and option groups (templates). It loads product
 * summaries, groups and assignment categories from OzellikServisi, opening a new DbContext for
 * each operation. It filters the product list by search text, category and an active-only toggle,
 * and hands the chosen product or group to the shared editor Duzenleyici. Three selection states
 * exist: a product, a saved group, or an unsaved new group. UrunSecAsync, SablonSecAsync and
 * YeniSablonAsync reset each other's state, and computed flags built from these states gate the
 * commands. Every write runs through CalistirAsync and YetkiyleCalistirAsync with
 * Yetki.UrunYonetimi and then refreshes the lists.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Yönetim Paneli › ürün özellikleri: ürün seçimi, seçenek düzenleme,
/// kaydetme ve "şu ürünlere kopyala". POS ekranıyla aynı
/// <see cref="OzellikDuzenleyiciViewModel"/> denetimi kullanılır.
/// </summary>
public sealed partial class OzellikYonetimiViewModel : YonetimBolumu
{
    /// <summary>
    /// Category picked in the assignment panel. KategoriyeUygulaCommand is re-checked on change
    /// because it needs a non-null value here.
    /// </summary>
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(KategoriyeUygulaCommand))] private AtamaKategorisi? _atamaKategorisi;
    /// <summary>
    /// Sent as SablonUygulaIstegi.KategoriyeBagla when applying to a category. A result with
    /// BaglananKategoriSayisi above zero adds the note that new products will also receive the
    /// group.
    /// </summary>
    [ObservableProperty] private bool _kategoriyeBagla;
    public ObservableCollection<AtamaKategorisi> AtamaKategorileri { get; } = new();
    /// <summary>
    /// AtamaOzeti, AtananUrunler and BagliKategoriler are filled by AtamalariYenileAsync and
    /// emptied whenever the group selection becomes null.
    /// </summary>
    [ObservableProperty] private string _atamaOzeti = string.Empty;
    public ObservableCollection<AtanmisUrun> AtananUrunler { get; } = new();
    public ObservableCollection<BagliKategori> BagliKategoriler { get; } = new();

    /// <summary>
    /// When true, Filtrele keeps only products whose AktifMi is set.
    /// </summary>
    [ObservableProperty] private bool _yalnizOzellikliler;

    /// <summary>
    /// Sentinel first entry of Kategoriler meaning no category filter. KategoriUyar accepts every
    /// product when it is selected.
    /// </summary>
    public const string TumKategoriler = "Tüm kategoriler";
    /// <summary>
    /// Label for products with a blank category name. It is used both when building Kategoriler and
    /// when matching in KategoriUyar, so both must use the same text.
    /// </summary>
    private const string Kategorisiz = "Kategorisiz";

    /// <summary>
    /// Changing the product row refreshes the title and mode flags and re-checks the copy and
    /// save-as-template commands.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DuzenlenenBaslik), nameof(UrunDuzenleniyor), nameof(SablonDuzenleniyor), nameof(SecimVar))]
    [NotifyCanExecuteChangedFor(nameof(KopyalaCommand), nameof(SablonOlarakKaydetCommand))]
    private OzellikUrunSatiri? _seciliUrun;

    /// <summary>
    /// Changing the group refreshes the same flags; OnSeciliSablonChanged handles the
    /// assignment-panel commands.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DuzenlenenBaslik), nameof(UrunDuzenleniyor), nameof(SablonDuzenleniyor), nameof(SecimVar))]
    [NotifyCanExecuteChangedFor(nameof(SablonSilCommand))]
    private OzellikSablonKarti? _seciliSablon;

    /// <summary>
    /// True while an unsaved new group is being edited. It outranks both selections in
    /// DuzenlenenBaslik and SablonDuzenleniyor.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DuzenlenenBaslik), nameof(SablonDuzenleniyor), nameof(SecimVar))]
    private bool _yeniSablon;
    /// <summary>
    /// The panel needs a stored group Id, so a new, unsaved group hides it even though it counts as
    /// group editing.
    /// </summary>
    public bool AtamaPaneliGorunur => SeciliSablon is not null && !YeniSablon;

    public OzellikYonetimiViewModel(YonetimBaglami baglam) : base(baglam) { }

    public override string Baslik => "Ürün Özellikleri";

    /// <summary>
    /// Visible rows, rebuilt entirely by Filtrele from _tumUrunler on every filter change.
    /// </summary>
    public ObservableCollection<OzellikUrunSatiri> Urunler { get; } = new();

    /// <summary>Soldaki liste ürünlerini bir kategoriye indirger.</summary>
    public ObservableCollection<string> Kategoriler { get; } = new() { TumKategoriler };

    [ObservableProperty] private string _seciliKategori = TumKategoriler;
    /// <summary>
    /// One editor instance serves both products and groups. Its Degisti flag is the unsaved-work
    /// signal checked before switching, assigning and copying.
    /// </summary>
    public OzellikDuzenleyiciViewModel Duzenleyici { get; } = new();
    public ObservableCollection<OzellikSablonKarti> Sablonlar { get; } = new();

    [ObservableProperty] private string _aramaMetni = string.Empty;
    [ObservableProperty] private string _suzgecMetni = string.Empty;
    [ObservableProperty] private string _sablonAdi = string.Empty;
    [ObservableProperty] private string _ozetMetni = string.Empty;

    /// <summary>
    /// Marked target ids are kept outside the rows. Marks therefore survive Filtrele replacing the
    /// rows, and products hidden by the filter remain targets.
    /// </summary>
    private readonly HashSet<Guid> _hedefler = new();
    /// <summary>
    /// Unfiltered products from the last load. Filtrele, KategorileriYenile and KopyalaAsync read
    /// from it.
    /// </summary>
    private List<OzellikliUrunOzeti> _tumUrunler = new();

    /// <summary>
    /// Product mode requires no group selected and no new group. If both a product and a group are
    /// set, group mode wins.
    /// </summary>
    public bool UrunDuzenleniyor => SeciliUrun is not null && SeciliSablon is null && !YeniSablon;
    public bool SablonDuzenleniyor => SeciliSablon is not null || YeniSablon;
    public bool SecimVar => UrunDuzenleniyor || SablonDuzenleniyor;

    /// <summary>
    /// Title precedence: new group, then saved group, then product, then the prompt text.
    /// </summary>
    public string DuzenlenenBaslik => YeniSablon ? "Yeni özellik grubu"
        : SeciliSablon is { } s ? $"Özellik grubu: {s.Ad}"
        : SeciliUrun is { } u ? $"{u.Ad} · {u.FiyatMetni}" : "Soldan bir ürün ya da özellik grubu seçin";

    /// <summary>Kopyalama hedefi olarak işaretli ürün sayısı.</summary>
    public int HedefSayisi => _hedefler.Count;

    /// <summary>
    /// Search, category and active-only changes each rebuild the list immediately.
    /// </summary>
    partial void OnAramaMetniChanged(string value) => Filtrele();
    partial void OnSeciliKategoriChanged(string value) => Filtrele();
    partial void OnYalnizOzelliklilerChanged(bool value) => Filtrele();

    /// <summary>
    /// The attribute only re-checks SablonSilCommand, so the three assignment commands that depend
    /// on AtamaPaneliGorunur are re-checked here. Clearing to null empties the panel so the
    /// previous group's data does not linger.
    /// </summary>
    partial void OnSeciliSablonChanged(OzellikSablonKarti? value)
    {
        OnPropertyChanged(nameof(AtamaPaneliGorunur));
        KategoriyeUygulaCommand.NotifyCanExecuteChanged();
        IsaretlilereUygulaCommand.NotifyCanExecuteChanged();
        TumUrunlereUygulaCommand.NotifyCanExecuteChanged();
        if (value is null)
        {
            AtananUrunler.Clear();
            BagliKategoriler.Clear();
            AtamaOzeti = string.Empty;
        }
    }

    partial void OnYeniSablonChanged(bool value) => OnPropertyChanged(nameof(AtamaPaneliGorunur));

    /// <summary>
    /// The selected product id is captured first because the rows are replaced. Afterwards the row
    /// is reselected through UrunSecAsync, which reads the product from the database again and
    /// reloads the editor. That call asks for confirmation if Duzenleyici.Degisti is set.
    /// </summary>
    public override async Task YukleAsync()
    {
        var secili = SeciliUrun?.UrunId;
        await CalistirAsync(async () =>
        {
            // Each operation creates its own context from the factory and disposes it when the
            // lambda ends.
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new OzellikServisi(db);
            // _tumUrunler is materialised as a list because the filters enumerate it several
            // times.
            _tumUrunler = (await servis.UrunleriListeleAsync()).ToList();
            var sablonlar = await servis.SablonlariListeleAsync();
            Sablonlar.Clear();
            foreach (var k in sablonlar) Sablonlar.Add(k);
            // The editor receives the same group list that fills Sablonlar.
            Duzenleyici.SablonlariAyarla(sablonlar);
            // Assignment categories are read in the same context before it is disposed.
            await AtamaKategorileriniYukleAsync(db);
        });
        // Setting SeciliKategori inside KategorileriYenile only triggers Filtrele if the value
        // changes, so Filtrele is also called explicitly.
        KategorileriYenile();
        Filtrele();
        if (secili is { } id)
        {
            var satir = Urunler.FirstOrDefault(u => u.UrunId == id);
            if (satir is not null) await UrunSecAsync(satir);
        }
    }

    /// <summary>
    /// Collects distinct trimmed names with a case-insensitive comparer for the Turkish culture,
    /// sorted with the same comparer. For example, "Tatlı" and "tatlı " collapse into one entry,
    /// and Distinct keeps the first spelling seen.
    /// </summary>
    private void KategorileriYenile()
    {
        var onceki = SeciliKategori;
        var karsilastirici = StringComparer.Create(Bicim.Tr, ignoreCase: true);
        var adlar = _tumUrunler
            .Where(u => !string.IsNullOrWhiteSpace(u.KategoriAdi))
            .Select(u => u.KategoriAdi.Trim())
            .Distinct(karsilastirici)
            .OrderBy(a => a, karsilastirici)
            .ToList();
        // Kategorisiz is added after the sorted names, so it is always last, and only when some
        // product has a blank category.
        if (_tumUrunler.Any(u => string.IsNullOrWhiteSpace(u.KategoriAdi))) adlar.Add(Kategorisiz);
        Kategoriler.Clear();
        Kategoriler.Add(TumKategoriler);
        foreach (var ad in adlar) Kategoriler.Add(ad);
        // Keeps the previous choice if it still exists, otherwise falls back to the sentinel.
        SeciliKategori = Kategoriler.Contains(onceki) ? onceki : TumKategoriler;
    }

    /// <summary>
    /// Blank product categories compare as Kategorisiz. This match uses the current culture rather
    /// than the Bicim.Tr comparer used when building the list.
    /// </summary>
    private bool KategoriUyar(OzellikliUrunOzeti u)
    {
        if (string.IsNullOrEmpty(SeciliKategori) || SeciliKategori == TumKategoriler) return true;
        var ad = string.IsNullOrWhiteSpace(u.KategoriAdi) ? Kategorisiz : u.KategoriAdi.Trim();
        return string.Equals(ad, SeciliKategori, StringComparison.CurrentCultureIgnoreCase);
    }

    public void Filtrele()
    {
        // AramaMetni is guarded against null and trimmed, so a blank search matches every product.
        var metin = (AramaMetni ?? string.Empty).Trim();
        Urunler.Clear();
        // A product stays only if every search word occurs in its name plus category, its category
        // matches, and it is active when the toggle is on.
        foreach (var urun in _tumUrunler.Where(u =>
                     (metin.Length == 0 || TurkceArama.TumKelimelerIcinde(u.Ad + " " + u.KategoriAdi, metin))
                     && KategoriUyar(u)
                     && (!YalnizOzellikliler || u.AktifMi)))
        {
            // Hedef is set in the initializer before the handler is attached, so restoring a mark
            // does not run the handler.
            var satir = new OzellikUrunSatiri(urun) { Hedef = _hedefler.Contains(urun.UrunId) };
            // The handler closes over this row and keeps _hedefler in step with its checkbox. It
            // then refreshes the count and the two commands that depend on targets.
            satir.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName != nameof(OzellikUrunSatiri.Hedef)) return;
                if (satir.Hedef) _hedefler.Add(satir.UrunId);
                else _hedefler.Remove(satir.UrunId);
                OnPropertyChanged(nameof(HedefSayisi));
                KopyalaCommand.NotifyCanExecuteChanged();
                IsaretlilereUygulaCommand.NotifyCanExecuteChanged();
            };
            Urunler.Add(satir);
        }
        // Totals come from the full list, not the filtered one. For example, 40 products, 12
        // active and 3 groups give "40 ürün · 12 üründe özellik açık · 3 özellik grubu".
        int ozellikli = _tumUrunler.Count(u => u.AktifMi);
        OzetMetni = $"{_tumUrunler.Count} ürün · {ozellikli} üründe özellik açık · {Sablonlar.Count} özellik grubu";
        // Empty when nothing is hidden. For example, showing 15 of 40 gives "15 / 40 ürün
        // gösteriliyor".
        SuzgecMetni = Urunler.Count == _tumUrunler.Count
            ? string.Empty
            : $"{Urunler.Count} / {_tumUrunler.Count} ürün gösteriliyor";
        // Raised here because building rows does not pass through the row handlers.
        OnPropertyChanged(nameof(HedefSayisi));
    }

    /// <summary>Atama paneli için kategorileri aktif ürün sayılarıyla yükler.</summary>
    private async Task AtamaKategorileriniYukleAsync(VelnoZo.Data.PosDbContext db)
    {
        // The previous choice is restored by Id after the list is replaced. If that category no
        // longer exists, the choice becomes null.
        var secili = AtamaKategorisi?.Id;
        // The per-category active-product count is a subquery inside the projection, translated by
        // EF Core. Sorting happens in memory with the Turkish comparer.
        var kategoriler = await db.Kategoriler.AsNoTracking()
            .Select(k => new AtamaKategorisi(
                k.Id,
                k.Ad,
                db.Urunler.Count(u => u.KategoriId == k.Id && u.Aktif)))
            .ToListAsync();
        AtamaKategorileri.Clear();
        foreach (var kategori in kategoriler
                     .OrderBy(k => k.Ad, StringComparer.Create(Bicim.Tr, ignoreCase: true)))
        {
            AtamaKategorileri.Add(kategori);
        }
        AtamaKategorisi = AtamaKategorileri.FirstOrDefault(k => k.Id == secili);
    }

    /// <summary>
    /// Does nothing without a saved group. The lists are cleared before the result is checked, so a
    /// failed load leaves them empty rather than showing the previous group's data.
    /// </summary>
    public async Task AtamalariYenileAsync()
    {
        if (SeciliSablon is not { } s) return;
        SablonAtamaOzeti? ozet = null;
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            ozet = await new OzellikServisi(db).SablonAtamalariAsync(s.Id);
        });
        AtananUrunler.Clear();
        BagliKategoriler.Clear();
        if (ozet is null) return;
        foreach (var u in ozet.Urunler) AtananUrunler.Add(u);
        foreach (var k in ozet.Kategoriler) BagliKategoriler.Add(k);
        // For example, 4 products and categories Tatlı and İçecek give "4 ürüne atanmış ·
        // kategoriye bağlı: Tatlı, İçecek".
        AtamaOzeti = ozet is { Urunler.Count: 0, Kategoriler.Count: 0 }
            ? "Bu grup henüz hiçbir ürüne atanmadı."
            : $"{ozet.Urunler.Count} ürüne atanmış"
              + (ozet.Kategoriler.Count == 0 ? string.Empty : " · kategoriye bağlı: "
                  + string.Join(", ", ozet.Kategoriler.Select(k => k.Ad)));
    }

    /// <summary>
    /// All three predicates require AtamaPaneliGorunur, i.e. a saved group that is not a new one.
    /// </summary>
    private bool KategoriyeUygulanabilir() => AtamaPaneliGorunur && AtamaKategorisi is not null;
    private bool IsaretlilereUygulanabilir() => AtamaPaneliGorunur && HedefSayisi > 0;
    private bool TumuneUygulanabilir() => AtamaPaneliGorunur;

    /// <summary>
    /// The `!` operators rely on CanExecute having ensured AtamaKategorisi is not null.
    /// </summary>
    [RelayCommand(CanExecute = nameof(KategoriyeUygulanabilir))]
    public Task KategoriyeUygulaAsync() => AtaAsync(
        new SablonUygulaIstegi
        {
            KategoriIdleri = new[] { AtamaKategorisi!.Id },
            KategoriyeBagla = KategoriyeBagla
        },
        $"'{AtamaKategorisi!.Ad}' kategorisi");

    /// <summary>
    /// The target set is copied with ToList into the request, and the marks are cleared only when
    /// AtaAsync reports success.
    /// </summary>
    [RelayCommand(CanExecute = nameof(IsaretlilereUygulanabilir))]
    public async Task IsaretlilereUygulaAsync()
    {
        if (await AtaAsync(new SablonUygulaIstegi { UrunIdleri = _hedefler.ToList() }, $"{_hedefler.Count} işaretli ürün"))
            HedefleriTemizle();
    }

    /// <summary>
    /// Needs explicit confirmation because the request only carries the TumUrunler flag, with no id
    /// list.
    /// </summary>
    [RelayCommand(CanExecute = nameof(TumuneUygulanabilir))]
    public async Task TumUrunlereUygulaAsync()
    {
        if (SeciliSablon is not { } s) return;
        if (!await Baglam.Diyalog.OnaylaAsync("Tüm ürünlere uygula",
                $"'{s.Ad}' grubu adet ile satılan TÜM aktif ürünlere eklenecek (kg / lt ürünleri atlanır). "
                + "Sonradan tek tek ürünlerden kaldırabilirsiniz. Devam edilsin mi?")) return;
        await AtaAsync(new SablonUygulaIstegi { TumUrunler = true }, "tüm ürünler");
    }

    /// <summary>
    /// Shared path for the three apply commands. It returns false when no group is selected, when
    /// the editor has unsaved changes (assignment uses the stored group), when the call fails, or
    /// when the result is null.
    /// </summary>
    private async Task<bool> AtaAsync(SablonUygulaIstegi hedef, string hedefAdi)
    {
        if (SeciliSablon is not { } s) { Bildir("Önce soldan bir özellik grubu seçin.", MesajTuru.Uyari); return false; }
        if (Duzenleyici.Degisti)
        {
            Bildir("Önce grubun değişikliklerini kaydedin; atama kayıtlı grubu kullanır.", MesajTuru.Uyari);
            return false;
        }
        // The staff id is read before the lambda runs.
        Guid personel = Baglam.PersonelId;
        OzellikAtamaSonucu? sonuc = null;
        // YetkiyleCalistirAsync supplies the approving staff id. The `with` expression copies the
        // caller's target request and adds the group and staff ids.
        if (!await CalistirAsync(async () => sonuc = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            return await new OzellikServisi(db).SablonUygulaAsync(hedef with
            {
                SablonId = s.Id, PersonelId = personel, OnaylayanPersonelId = onaylayan
            });
        }, Yetki.UrunYonetimi))) return false;
        if (sonuc is null) return false;
        // Products are reloaded before assignments so counts and panels match the new state.
        await YukleAsync();
        await AtamalariYenileAsync();
        var ileti = $"'{s.Ad}' grubu {hedefAdi} için {sonuc.UygulananSayisi} ürüne uygulandı";
        if (sonuc.BaglananKategoriSayisi > 0) ileti += "; kategoriye bağlandı (yeni ürünler de alacak)";
        // At most five skipped names are listed, with "…" if more exist. For example, 8 skipped
        // shows five names and then the ellipsis.
        if (sonuc.Atlananlar.Count > 0)
            ileti += ". Kg / lt ürünleri atlandı: " + string.Join(", ", sonuc.Atlananlar.Take(5))
                     + (sonuc.Atlananlar.Count > 5 ? "…" : string.Empty);
        Bildir(ileti + ".", MesajTuru.Basari);
        return true;
    }

    [RelayCommand]
    public async Task UrundenKaldirAsync(AtanmisUrun urun)
    {
        // Confirms first, then removes the group's options from one product and refreshes both the
        // product list and the assignments.
        if (urun is null || SeciliSablon is not { } s) return;
        if (!await Baglam.Diyalog.OnaylaAsync("Gruptan çıkar",
                $"'{s.Ad}' grubunun seçenekleri '{urun.Ad}' ürününden kaldırılsın mı?")) return;
        Guid personel = Baglam.PersonelId;
        object? tamam = null;
        // The lambda returns a placeholder object so that a non-null `tamam` shows the removal
        // completed.
        if (!await CalistirAsync(async () => tamam = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            await new OzellikServisi(db).SablonKaldirAsync(s.Id, urun.UrunId, personel, onaylayan);
            return new object();
        }, Yetki.UrunYonetimi)) || tamam is null) return;
        await YukleAsync();
        await AtamalariYenileAsync();
        Bildir($"'{s.Ad}' grubu '{urun.Ad}' ürününden kaldırıldı.", MesajTuru.Basari);
    }

    /// <summary>Atama panelindeki kategori satırından bağı kaldırır; yeni ürünler bu grubu artık otomatik almaz.</summary>
    [RelayCommand]
    public async Task KategoriBaginiKaldirAsync(BagliKategori kategori)
    {
        // Runs without a confirmation dialog and refreshes only the assignment lists afterwards.
        if (kategori is null || SeciliSablon is not { } s) return;
        Guid personel = Baglam.PersonelId;
        object? tamam = null;
        if (!await CalistirAsync(async () => tamam = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            await new OzellikServisi(db).KategoriBaginiKaldirAsync(s.Id, kategori.KategoriId, personel, onaylayan);
            return new object();
        }, Yetki.UrunYonetimi)) || tamam is null) return;
        await AtamalariYenileAsync();
        Bildir($"'{kategori.Ad}' kategorisinin bağı kaldırıldı; yeni ürünler bu grubu artık otomatik almaz.", MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task UrunSecAsync(OzellikUrunSatiri? satir)
    {
        // Unsaved edits must be confirmed as discarded before switching. If the product read
        // yields null, the current selection stays as it was.
        if (satir is null) return;
        if (!await DegisiklikleriBirakAsync()) return;
        UrunOzellikleri? u = null;
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            u = await new OzellikServisi(db).UrunGetirAsync(satir.UrunId);
        });
        if (u is null) return;
        // The group state is cleared before SeciliUrun is set so UrunDuzenleniyor becomes true
        // with the new row.
        YeniSablon = false;
        SeciliSablon = null;
        SeciliUrun = satir;
        Duzenleyici.Yukle(u);
    }

    [RelayCommand]
    public async Task SablonSecAsync(OzellikSablonKarti? sablon)
    {
        // The editor is loaded from the card already in memory; only the assignments are read from
        // the database.
        if (sablon is null) return;
        if (!await DegisiklikleriBirakAsync()) return;
        YeniSablon = false;
        SeciliUrun = null;
        SeciliSablon = sablon;
        SablonAdi = sablon.Ad;
        Duzenleyici.SablonYukle(sablon);
        await AtamalariYenileAsync();
    }

    [RelayCommand]
    public async Task YeniSablonAsync()
    {
        // SeciliUrun is left set, but YeniSablon makes SablonDuzenleniyor win over product mode.
        if (!await DegisiklikleriBirakAsync()) return;
        SeciliSablon = null;
        YeniSablon = true;
        SablonAdi = string.Empty;
        Duzenleyici.Yukle(null);
        Duzenleyici.AktifMi = true;
        // Degisti is reset last so the blank form does not count as unsaved work.
        Duzenleyici.Degisti = false;
    }

    /// <summary>
    /// Returns true when nothing is unsaved or when the user agrees to discard the changes.
    /// </summary>
    private async Task<bool> DegisiklikleriBirakAsync()
    {
        if (!Duzenleyici.Degisti) return true;
        return await Baglam.Diyalog.OnaylaAsync(
            "Kaydedilmemiş değişiklik",
            "Özelliklerde kaydedilmemiş değişiklik var. Kaydetmeden devam edilsin mi?");
    }

    [RelayCommand]
    public async Task KaydetAsync()
    {
        // Oku returns null for invalid input and leaves the reason in Duzenleyici.Hata.
        var liste = Duzenleyici.Oku();
        if (liste is null) { Bildir(Duzenleyici.Hata, MesajTuru.Uyari); return; }
        Guid personel = Baglam.PersonelId;

        if (SablonDuzenleniyor)
        {
            if (string.IsNullOrWhiteSpace(SablonAdi))
            { Bildir("Grup adını yazın (ör. Pişme Derecesi, Ekstra Sos).", MesajTuru.Uyari); return; }
            var gruplar = Duzenleyici.OkuGruplar();
            if (gruplar is null) { Bildir(Duzenleyici.Hata, MesajTuru.Uyari); return; }
            // A null SeciliSablon means a new group. A fresh UuidV7 request id is created for each
            // save.
            Guid? sablonId = SeciliSablon?.Id;
            Guid istekId = UuidV7.Yeni();
            OzellikSablonKarti? kayit = null;
            if (!await CalistirAsync(async () => kayit = await YetkiyleCalistirAsync(async onaylayan =>
                {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    return await new OzellikServisi(db).SablonKaydetAsync(new SablonKaydetIstegi
                    {
                        IstekId = istekId,
                        SablonId = sablonId,
                        Ad = SablonAdi,
                        Ozellikler = liste,
                        Gruplar = gruplar,
                        PersonelId = personel,
                        OnaylayanPersonelId = onaylayan
                    });
                }, Yetki.UrunYonetimi)) || kayit is null) return;
            // Degisti is cleared before YukleAsync and SablonSecAsync so DegisiklikleriBirakAsync
            // does not prompt. The saved card is then reselected by Id from the reloaded list.
            Duzenleyici.Degisti = false;
            YeniSablon = false;
            await YukleAsync();
            SeciliUrun = null;
            await SablonSecAsync(Sablonlar.FirstOrDefault(s => s.Id == kayit.Id));
            Bildir($"'{kayit.Ad}' şablonu kaydedildi ({kayit.Ozellikler.Count} özellik).", MesajTuru.Basari);
            return;
        }

        // Product branch; a row must be selected.
        if (SeciliUrun is not { } urun) { Bildir("Soldan bir ürün seçin.", MesajTuru.Uyari); return; }
        var urunGruplari = Duzenleyici.OkuGruplar();
        if (urunGruplari is null) { Bildir(Duzenleyici.Hata, MesajTuru.Uyari); return; }
        UrunOzellikleri? sonuc = null;
        if (!await CalistirAsync(async () => sonuc = await YetkiyleCalistirAsync(async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                return await new OzellikServisi(db).UrunKaydetAsync(new UrunOzellikKaydetIstegi
                {
                    UrunId = urun.UrunId,
                    AktifMi = Duzenleyici.AktifMi,
                    ZorunluMu = Duzenleyici.ZorunluMu,
                    Ozellikler = liste,
                    Gruplar = urunGruplari,
                    PersonelId = personel,
                    OnaylayanPersonelId = onaylayan
                });
            }, Yetki.UrunYonetimi)) || sonuc is null) return;
        // The editor shows the stored result. YukleAsync then reselects the row through
        // UrunSecAsync, which reads the product again.
        Duzenleyici.Yukle(sonuc);
        await YukleAsync();
        Bildir($"'{urun.Ad}' özellikleri kaydedildi · {Duzenleyici.OzetMetni}", MesajTuru.Basari);
    }

    /// <summary>
    /// Needs at least one marked target other than the source. If only the source itself is marked,
    /// copying stays disabled.
    /// </summary>
    private bool KopyalanabilirMi() => UrunDuzenleniyor && _hedefler.Any(h => h != SeciliUrun!.UrunId);

    [RelayCommand(CanExecute = nameof(KopyalanabilirMi))]
    public async Task KopyalaAsync()
    {
        var kaynak = SeciliUrun;
        if (kaynak is null) return;
        // Copying takes the source's stored options, so unsaved edits block it.
        if (Duzenleyici.Degisti)
        {
            Bildir("Önce kaynak ürünün değişikliklerini kaydedin; kopyalama kayıtlı özellikleri alır.", MesajTuru.Uyari);
            return;
        }
        // Targets come from the full list, so marked products hidden by the filter are included
        // and the source is excluded.
        var hedefler = _tumUrunler.Where(u => _hedefler.Contains(u.UrunId) && u.UrunId != kaynak.UrunId)
            .Select(u => new OzellikUrunSatiri(u))
            .ToList();
        if (!await Baglam.Diyalog.OnaylaAsync("Özellikleri kopyala",
                $"'{kaynak.Ad}' ürününün özellikleri şu ürünlere eklenecek:\n"
                + string.Join(", ", hedefler.Select(h => h.Ad)) + "\n\nAynı ada sahip özellikler atlanır. Devam edilsin mi?")) return;
        Guid personel = Baglam.PersonelId;
        var idler = hedefler.Select(h => h.UrunId).ToList();
        object? sonuc = null;
        if (!await CalistirAsync(async () => sonuc = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            // The result is boxed and later printed through interpolation as the number of
            // products copied to.
            return (object)await new OzellikServisi(db).UrunlereKopyalaAsync(kaynak.UrunId, idler, personel, onaylayan);
        }, Yetki.UrunYonetimi)) || sonuc is null) return;
        // Marks are cleared before the reload so rebuilt rows start unchecked.
        HedefleriTemizle();
        await YukleAsync();
        Bildir($"'{kaynak.Ad}' özellikleri {sonuc} ürüne kopyalandı.", MesajTuru.Basari);
    }

    [RelayCommand] public void TumHedefleriSec()
    {
        // Marks only visible rows, skipping the selected product. Each assignment updates
        // _hedefler through the row handler.
        foreach (var u in Urunler) u.Hedef = SeciliUrun is null || u.UrunId != SeciliUrun.UrunId;
    }

    [RelayCommand] public void HedefleriTemizle()
    {
        // The set is also cleared directly because marked products hidden by the filter have no
        // row whose handler would remove them.
        foreach (var u in Urunler) u.Hedef = false;
        _hedefler.Clear();
        OnPropertyChanged(nameof(HedefSayisi));
        KopyalaCommand.NotifyCanExecuteChanged();
        IsaretlilereUygulaCommand.NotifyCanExecuteChanged();
    }

    private bool UrunSeciliMi() => UrunDuzenleniyor;

    [RelayCommand(CanExecute = nameof(UrunSeciliMi))]
    public async Task SablonOlarakKaydetAsync()
    {
        // Builds a new group from the editor's current options, including unsaved edits, with the
        // product name offered as the default name.
        var liste = Duzenleyici.Oku();
        if (liste is null) { Bildir(Duzenleyici.Hata, MesajTuru.Uyari); return; }
        if (liste.Count == 0) { Bildir("Şablona kaydedilecek özellik yok.", MesajTuru.Uyari); return; }
        var ad = await Baglam.Diyalog.MetinIsteAsync("Şablon olarak kaydet",
            "Şablon adı (ör. Kahve Şurupları):", SeciliUrun?.Ad);
        if (string.IsNullOrWhiteSpace(ad)) return;
        Guid personel = Baglam.PersonelId;
        Guid istekId = UuidV7.Yeni();
        OzellikSablonKarti? kayit = null;
        if (!await CalistirAsync(async () => kayit = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            return await new OzellikServisi(db).SablonKaydetAsync(new SablonKaydetIstegi
            {
                IstekId = istekId,
                Ad = ad,
                Ozellikler = liste.Select(s => s with { Id = null }).ToList(),
                PersonelId = personel,
                OnaylayanPersonelId = onaylayan
            });
        }, Yetki.UrunYonetimi)) || kayit is null) return;
        // Şablon oluşturma seçili ürün formunu değiştirmemeli — kullanıcı kaydedilmemiş
        // değişiklikleriyle çalışmaya devam edebilmeli.
        bool degisti = Duzenleyici.Degisti;
        var seciliSatir = SeciliUrun;
        SeciliUrun = null;
        await YukleAsync();
        // The selection is cleared before `YukleAsync` so it does not reopen the product and reload
        // the editor. The same product row is selected again afterwards, and the flag captured
        // before the reload is put back.
        SeciliUrun = Urunler.FirstOrDefault(u => u.UrunId == seciliSatir?.UrunId) ?? seciliSatir;
        Duzenleyici.Degisti = degisti;
        Bildir($"'{kayit.Ad}' şablonu oluşturuldu; diğer ürünlere tek tıkla eklenebilir.", MesajTuru.Basari);
    }

    private bool SablonSeciliMi() => SeciliSablon is not null;

    [RelayCommand(CanExecute = nameof(SablonSeciliMi))]
    public async Task SablonSilAsync()
    {
        // Deleting needs confirmation. The returned list is only used as the success signal here.
        if (SeciliSablon is not { } s) return;
        if (!await Baglam.Diyalog.OnaylaAsync("Şablonu sil",
                $"'{s.Ad}' şablonu silinsin mi? (Ürünlere eklenmiş özellikler etkilenmez.)")) return;
        Guid personel = Baglam.PersonelId;
        IReadOnlyList<OzellikSablonKarti>? kalan = null;
        if (!await CalistirAsync(async () => kalan = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            return await new OzellikServisi(db).SablonSilAsync(s.Id, personel, onaylayan);
        }, Yetki.UrunYonetimi)) || kalan is null) return;
        // Degisti is cleared before the selection and editor are reset, and YukleAsync then
        // reloads the group list without the deleted one.
        Duzenleyici.Degisti = false;
        SeciliSablon = null;
        Duzenleyici.Yukle(null);
        await YukleAsync();
        Bildir($"'{s.Ad}' şablonu silindi.", MesajTuru.Basari);
    }
}
