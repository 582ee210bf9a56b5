/*
 * Edits the favourites layout of the sales screen: saved tabs and their tiles, plus product and
 * category lists, are loaded through short-lived database contexts into observable collections.
 * The user filters products on the left, adds them as tiles to the selected tab, and then reorders
 * or moves tabs and tiles and sets colours, labels and custom images. An unsaved-changes flag is
 * raised by the commands and by property handlers wired when tabs and tiles enter the collections;
 * the load suppresses those handlers while it runs. Saving sends the whole layout in one request
 * and retries once with manager approval when the service asks for it.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.FavoriEkrani;

/// <summary>
/// Mağaza Ayarları'ndaki “Favori Ekranı” sekmesi — satış ekranındaki favori sekmelerini ve
/// döşemelerini düzenleyen ViewModel. Kayıtlı düzen <see cref="YukleAsync"/> ile yüklenir,
/// <see cref="KaydetAsync"/> ile <see cref="FavoriEkraniServisi"/> üzerinden bütünüyle yazılır.
/// Yeni eklenen ürünlerin katalogdaki resimleri arkaplanda iner.
/// </summary>
public sealed partial class FavoriEkraniDuzenleyiciViewModel : ObservableObject
{
    /// <summary>Soldaki listede en çok bu kadar ürün gösterilir; daha fazlası için arama ya da
    /// kategoriyle daraltılır.</summary>
    private const int AzamiListe = 400;

    /// <summary>
    /// Each load, image fetch and save attempt creates and disposes its own context from this
    /// factory, so no context outlives a single operation.
    /// </summary>
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly Guid _personelId;
    /// <summary>
    /// Not readonly: once an approval is obtained during a save, the approver id is kept here so
    /// later saves from the same editor reuse it.
    /// </summary>
    private Guid? _onaylayanId;
    private readonly IGorselSecici? _gorselSecici;
    /// <summary>
    /// Receives the service's approval message and returns the approver's id, or null when no
    /// approval was given.
    /// </summary>
    private readonly Func<string, Task<Guid?>>? _onayIste;
    /// <summary>
    /// Takes a title and a question and returns the answer; when it is null, deleting a non-empty
    /// tab and discarding changes go ahead without asking.
    /// </summary>
    private readonly Func<string, string, Task<bool>>? _onayla;

    /// <summary>
    /// Yükleme sırasında sekme/döşeme alanlarının değişmesi “değişti” sayılmasın diye.
    /// </summary>
    private bool _yukleniyor;

    /// <summary>
    /// Full product list; Urunler only shows the filtered part of it. Selection and "already in
    /// tab" flags live on these objects, so they survive refiltering, and the selected count is
    /// taken over this whole list.
    /// </summary>
    private List<SecimUrunu> _tumUrunler = [];

    public ObservableCollection<DuzenSekmesi> Sekmeler { get; } = [];
    public ObservableCollection<SecimUrunu> Urunler { get; } = [];
    public ObservableCollection<KategoriSuzgeci> Kategoriler { get; } = [];

    /// <summary>
    /// Sekme rengi paleti — sabit. Renk seçmemek de olur (boş renk seçilince sekmenin rengi kalkar).
    /// </summary>
    public IReadOnlyList<string> RenkPaleti { get; } =
    [
        "#E53935", "#D81B60", "#8E24AA", "#5E35B1", "#3949AB", "#1D70D8",
        "#039BE5", "#00ACC1", "#00897B", "#43A047", "#7CB342", "#C0CA33",
        "#FDD835", "#FFB300", "#FB8C00", "#6D4C41",
    ];

    /// <summary>
    /// Changing the selected tab also resets the selected tile and re-marks products through
    /// OnSeciliSekmeChanged.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SekmeVar), nameof(HedefSekmeler), nameof(SeciliSekmeBasligi), nameof(SeciliSekmeBos))]
    private DuzenSekmesi? _seciliSekme;

    /// <summary>Parametresiz çağrılan döşeme komutları bu döşemeye uygulanır.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DosemeSecili))]
    private DuzenDosemesi? _seciliDoseme;

    /// <summary>
    /// AramaMetni and KategoriSuzgeci rerun Ara through the partial change hooks at the end of the
    /// class.
    /// </summary>
    [ObservableProperty] private string _aramaMetni = string.Empty;
    [ObservableProperty] private KategoriSuzgeci? _kategoriSuzgeci;
    [ObservableProperty] private string _mesaj = string.Empty;
    [ObservableProperty] private bool _hataVar;
    /// <summary>
    /// Mesgul blocks a second save while one is running.
    /// </summary>
    [ObservableProperty] private bool _mesgul;
    /// <summary>
    /// Unsaved-changes flag; cleared after every load and after a successful save.
    /// </summary>
    [ObservableProperty] private bool _degisti;

    [ObservableProperty] private int _seciliUrunSayisi;

    public FavoriEkraniDuzenleyiciViewModel(IDbContextFactory<PosDbContext> fabrika, Guid personelId, Guid? onaylayanId,
        IGorselSecici? gorselSecici, Func<string, Task<Guid?>>? onayIste = null, Func<string, string, Task<bool>>? onayla = null)
    {
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _personelId = personelId;
        _onaylayanId = onaylayanId;
        _gorselSecici = gorselSecici;
        _onayIste = onayIste;
        _onayla = onayla;

        // Subscribed before any tab exists, so every tab added later, by loading or by SekmeEkle,
        // gets its change handlers wired.
        Sekmeler.CollectionChanged += SekmelerDegisti;
    }

    public bool SekmeVar => SeciliSekme is not null;
    /// <summary>
    /// Evaluates to false when no tab is selected, because null compared with 0 is false.
    /// </summary>
    public bool SeciliSekmeBos => SeciliSekme?.Dosemeler.Count == 0;
    public bool DosemeSecili => SeciliDoseme is not null;
    public bool ResimSecilebilir => _gorselSecici is not null;
    public int AzamiEtiketUzunlugu => FavoriEkraniServisi.AzamiEtiket;
    public int AzamiSekmeAdiUzunlugu => FavoriEkraniServisi.AzamiSekmeAdi;

    public string SeciliSekmeBasligi => SeciliSekme is { } s ? $"{s.Ad} · {s.Dosemeler.Count} ürün" : "Sekme seçin ya da ekleyin";

    public string SecimMetni => SeciliUrunSayisi == 0 ? "Ürün seçin (çoklu seçim)" : $"{SeciliUrunSayisi} ürün seçili";

    /// <summary>
    /// Builds a new list on each read; it is re-announced whenever the tab collection or the
    /// selected tab changes.
    /// </summary>
    public IReadOnlyList<DuzenSekmesi> HedefSekmeler => Sekmeler.Where(s => s != SeciliSekme).ToList();

    /// <summary>
    /// Set to true after a successful save and not reset anywhere in this class, not even by a
    /// later reload.
    /// </summary>
    public bool Kaydedildi { get; private set; }

    /// <summary>Son eklemeyle başlayan arkaplan resim yüklemesi.</summary>
    public Task OnizlemeTamamlandi { get; private set; } = Task.CompletedTask;

    /// <summary>
    /// Raised after a successful save and by Vazgec.
    /// </summary>
    public event EventHandler? KapatmaIstendi;

    /// <summary>Kayıtlı düzeni, ürün ve kategori listelerini yükler. <see cref="KaydetAsync"/>
    /// bütün düzeni bunun üzerine yeniden yazar.</summary>
    public async Task YukleAsync()
    {
        // Raised first so that property changes made while building the layout do not mark it as
        // edited.
        _yukleniyor = true;
        try
        {
            // One context serves all three reads and is disposed when the try block ends.
            await using PosDbContext db = await _fabrika.CreateDbContextAsync();
            FavoriEkraniServisi servis = new(db);

            IReadOnlyList<FavoriDuzenSekmesi> duzen = await servis.DuzenGetirAsync();
            IReadOnlyList<FavoriUrunSecenegi> urunler = await servis.UrunleriGetirAsync();
            IReadOnlyList<FavoriKategoriSecenegi> kategoriler = await servis.KategorileriGetirAsync();

            // Clear raises a Reset event with no new items, so SekmelerDegisti has nothing to wire
            // for it.
            Sekmeler.Clear();
            foreach (FavoriDuzenSekmesi s in duzen)
            {
                // Tiles are filled in before the tab is appended to Sekmeler, so SekmelerDegisti
                // sees them and wires each tile's PropertyChanged when the tab arrives.
                DuzenSekmesi sekme = new(s.SekmeId, s.Ad, s.Renk);
                foreach (FavoriDuzenDosemesi d in s.Dosemeler)
                {
                    sekme.Dosemeler.Add(new DuzenDosemesi(
                        d.DosemeId, d.UrunId, d.UrunAdi, d.KategoriAdi, d.SatisFiyati, d.VarsayilanEtiket,
                        d.UrunAktif, d.Etiket, d.OzelResim, d.UrunResmi, d.KategoriRengi));
                }
                Sekmeler.Add(sekme);
            }

            // Fresh SecimUrunu objects replace the old ones, which drops any earlier product
            // selection; each new object reports Secili changes to UrunSecimiDegisti.
            _tumUrunler = urunler.Select(u => new SecimUrunu(u)).ToList();
            foreach (SecimUrunu urun in _tumUrunler)
            {
                urun.PropertyChanged += UrunSecimiDegisti;
            }

            Kategoriler.Clear();
            // This first entry has a null id, which Ara treats as "no category filter".
            Kategoriler.Add(new KategoriSuzgeci(null, "Tüm kategoriler"));
            foreach (FavoriKategoriSecenegi k in kategoriler)
            {
                Kategoriler.Add(new KategoriSuzgeci(k.KategoriId, $"{k.Ad} ({k.UrunSayisi})"));
            }
            // Ara is called again directly below, after the first tab is selected, so the list and
            // its marks are rebuilt even if these setters report no change.
            KategoriSuzgeci = Kategoriler[0];

            SeciliSekme = Sekmeler.FirstOrDefault();
            Ara();
            // A freshly loaded layout, including one reloaded by GeriAlAsync, starts out
            // unchanged.
            Degisti = false;

            Bildir(Sekmeler.Count == 0
                    ? "Henüz sekme yok. “Sekme Ekle” ile başlayın, sonra soldan ürün seçip ekleyin."
                    : $"{Sekmeler.Count} sekme, {Sekmeler.Sum(s => s.Dosemeler.Count)} döşeme. Sürükle-bırak ya da ◀ ▶ düğmeleriyle sıralayın.",
                false);
        }
        finally
        {
            // Runs in finally so a failed load does not leave change tracking switched off; the
            // exception itself still reaches the caller.
            _yukleniyor = false;
        }
    }

    /// <summary>Soldaki listeyi aramaya ve kategoriye göre süzer.</summary>
    public void Ara()
    {
        // A null category id means every category passes.
        Guid? kategori = KategoriSuzgeci?.KategoriId;
        string metin = (AramaMetni ?? string.Empty).Trim();

        // Empty text matches everything. Otherwise a product passes when all words appear in its
        // name or short name, or its barcode starts with the text (ordinal, case-sensitive). Take
        // keeps the first AzamiListe matches, so with 1000 matches only the first 400 are listed.
        List<SecimUrunu> sonuc = _tumUrunler
            .Where(u => kategori is null || u.KategoriId == kategori)
            .Where(u => metin.Length == 0 || TurkceArama.TumKelimelerIcinde(u.Ad, metin)
                || TurkceArama.TumKelimelerIcinde(u.KisaAd, metin)
                || u.Barkod is not null && u.Barkod.StartsWith(metin, StringComparison.Ordinal))
            .Take(AzamiListe)
            .ToList();

        // The shared collection is rebuilt item by item rather than replaced, so bindings to
        // Urunler stay attached.
        Urunler.Clear();
        foreach (SecimUrunu u in sonuc)
        {
            Urunler.Add(u);
        }

        // Marks are refreshed after every filter so products already in the selected tab stay
        // flagged.
        SekmedeIsaretle();
    }

    /// <summary>
    /// Soldaki listede hangilerinin seçili sekmede olduğu — zaten içindeki tekrar eklenmesin.
    /// Aramayla gizlenenler dahil bütün ürünler işaretlenir.
    /// </summary>
    private void SekmedeIsaretle()
    {
        // With no tab selected the set is empty, so every product ends up unmarked.
        HashSet<Guid> sekmedeki = SeciliSekme?.Dosemeler.Select(d => d.UrunId).ToHashSet() ?? new HashSet<Guid>();
        foreach (SecimUrunu urun in _tumUrunler)
        {
            urun.Sekmede = sekmedeki.Contains(urun.UrunId);
        }
    }

    private void UrunSecimiDegisti(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only Secili changes trigger a recount. The count covers hidden products too, so
        // SecimMetni includes selections filtered out of view.
        if (e.PropertyName == nameof(SecimUrunu.Secili))
        {
            SeciliUrunSayisi = _tumUrunler.Count(u => u.Secili);
        }
    }

    [RelayCommand]
    public void TumunuSec()
    {
        // Selects only the visible products that are not yet in the selected tab.
        foreach (SecimUrunu u in Urunler.Where(u => !u.Sekmede))
        {
            u.Secili = true;
        }
    }

    [RelayCommand]
    public void SecimiTemizle()
    {
        // Clears selections on all products, including those hidden by the current filter.
        foreach (SecimUrunu u in _tumUrunler.Where(u => u.Secili))
        {
            u.Secili = false;
        }
    }

    /// <summary>Seçili ürünleri seçili sekmenin sonuna ekler ve seçimi temizler.</summary>
    [RelayCommand]
    public void SecilenleriEkle()
    {
        // Hidden products that are still selected are included here as well.
        List<SecimUrunu> secili = _tumUrunler.Where(u => u.Secili).ToList();
        if (secili.Count == 0)
        {
            Bildir("Önce listeden ürün seçin (birden fazla seçebilirsiniz).", true);
            return;
        }

        // The selection is cleared whatever Ekle returns, even -1 when no tab is selected.
        int eklenen = Ekle(secili);
        SecimiTemizle();

        // Example: 5 products selected, 2 of them already in the tab, so Ekle returns 3 and the
        // message reports 3 added and 2 already present. SeciliSekme is non-null here, because a
        // non-negative result means a tab existed.
        if (eklenen >= 0)
        {
            Bildir(eklenen == secili.Count
                    ? $"{eklenen} ürün “{SeciliSekme!.Ad}” sekmesine eklendi."
                    : $"{eklenen} ürün eklendi; {secili.Count - eklenen} tanesi sekmede zaten vardı.",
                false);
        }
    }

    [RelayCommand]
    public void UrunEkle(SecimUrunu? urun)
    {
        if (urun is null)
        {
            return;
        }

        // Ekle returns 1 only when the product was not already in the tab; 0 passes silently, and
        // -1 was already reported.
        if (Ekle([urun]) == 1)
        {
            Bildir($"“{urun.Ad}” eklendi.", false);
        }
    }

    /// <summary>
    /// Seçili sekmenin sonuna ekler; sekmede zaten olan ürünü atlar. Dönen değer eklenen adedi;
    /// sekme yoksa -1.
    /// </summary>
    private int Ekle(IReadOnlyList<SecimUrunu> urunler)
    {
        if (SeciliSekme is null)
        {
            Bildir("Önce bir sekme seçin ya da “Sekme Ekle” ile oluşturun.", true);
            return -1;
        }

        // Each newly added id goes into this set too, so a product listed twice in the input gets
        // only one tile.
        HashSet<Guid> varolan = SeciliSekme.Dosemeler.Select(d => d.UrunId).ToHashSet();
        List<DuzenDosemesi> eklenenler = [];
        int eklenen = 0;

        foreach (SecimUrunu urun in urunler.Where(u => !varolan.Contains(u.UrunId)))
        {
            // The limit is checked before each addition, and the loop stops at the first product
            // that would exceed it.
            if (SeciliSekme.Dosemeler.Count >= FavoriEkraniServisi.AzamiDoseme)
            {
                Bildir("Bir sekmeye en fazla 500 ürün eklenebilir.", true);
                break;
            }

            // A new tile has no tile id, maps the "Kategorisiz" text back to a null category,
            // counts as active, and borrows an image already loaded for the same product
            // elsewhere.
            DuzenDosemesi doseme = new(
                null, urun.UrunId, urun.Ad,
                urun.KategoriMetni == "Kategorisiz" ? null : urun.KategoriMetni,
                urun.SatisFiyati, urun.VarsayilanEtiket, true,
                null, null, UrunResmiOnbellegi(urun.UrunId), null);
            SeciliSekme.Dosemeler.Add(doseme);
            eklenenler.Add(doseme);
            varolan.Add(urun.UrunId);
            eklenen++;
        }

        if (eklenen > 0)
        {
            Degisti = true;
            // Only tiles that have no borrowed image are fetched. OnizlemeTamamlandi is replaced
            // on every addition, so it tracks the latest batch only.
            OnizlemeTamamlandi = UrunResimleriniYukleAsync(eklenenler.Where(d => d.UrunResmi is null).ToList());
        }

        SekmedeIsaretle();
        // The header shows the tile count, so it is re-announced after the additions.
        OnPropertyChanged(nameof(SeciliSekmeBasligi));
        return eklenen;
    }

    /// <summary>
    /// Yeni eklenen döşemelere ürünlerin katalogdaki resmini doldurur.
    /// </summary>
    private async Task UrunResimleriniYukleAsync(IReadOnlyList<DuzenDosemesi> dosemeler)
    {
        // An empty batch returns before any context is created.
        if (dosemeler.Count == 0)
        {
            return;
        }

        try
        {
            // Distinct ids keep the query list short when a product appears more than once.
            List<Guid> idler = dosemeler.Select(d => d.UrunId).Distinct().ToList();
            await using PosDbContext db = await _fabrika.CreateDbContextAsync();
            // AsNoTracking: the rows are only read, and their bytes are copied onto the tiles.
            Dictionary<Guid, byte[]> resimler = await db.UrunGorselleri.AsNoTracking()
                .Where(g => idler.Contains(g.UrunId))
                .ToDictionaryAsync(g => g.UrunId, g => g.Veri);

            foreach (DuzenDosemesi doseme in dosemeler)
            {
                // Products with no stored image keep a null image.
                if (resimler.TryGetValue(doseme.UrunId, out byte[]? resim))
                {
                    doseme.UrunResmi = resim;
                }
            }
        }
        catch (Exception hata) when (hata is not OperationCanceledException)
        {
            // Resim inmezse döşeme varsayılan görünümde kalır — eklenen ürün yine çalışıyor.
        }
    }

    /// <summary>
    /// Aynı ürünün başka bir döşemede zaten yüklü resmi varsa onu verir.
    /// </summary>
    private byte[]? UrunResmiOnbellegi(Guid urunId) =>
        Sekmeler.SelectMany(s => s.Dosemeler).FirstOrDefault(d => d.UrunId == urunId && d.UrunResmi is not null)?.UrunResmi;

    [RelayCommand]
    public void SekmeEkle()
    {
        if (Sekmeler.Count >= FavoriEkraniServisi.AzamiSekme)
        {
            Bildir("En fazla 60 sekme tanımlanabilir.", true);
            return;
        }

        string ad = "Yeni Sekme";
        // Compared with TurkceArama.Siralayici: if "Yeni Sekme" and "Yeni Sekme 2" both exist, the
        // new tab is named "Yeni Sekme 3".
        for (int sira = 2; Sekmeler.Any(s => TurkceArama.Siralayici.Compare(s.Ad, ad) == 0); sira++)
        {
            ad = $"Yeni Sekme {sira}";
        }

        // A null tab id, like a null tile id, marks something that was not loaded from storage.
        DuzenSekmesi sekme = new(null, ad, null);
        Sekmeler.Add(sekme);
        // Selecting the new tab makes it the target of the next addition.
        SeciliSekme = sekme;
        Degisti = true;
        Bildir($"“{ad}” eklendi. Adını sağdaki “Sekme adı” kutusundan değiştirin.", false);
    }

    [RelayCommand]
    public void SekmeSec(DuzenSekmesi? sekme)
    {
        if (sekme is not null)
        {
            SeciliSekme = sekme;
        }
    }

    [RelayCommand]
    public async Task SekmeSilAsync(DuzenSekmesi? sekme)
    {
        if (sekme is null)
        {
            sekme = SeciliSekme;
        }

        if (sekme is null)
        {
            return;
        }

        // Confirmation is asked only when the tab has tiles and a callback exists; empty tabs are
        // removed straight away.
        if (sekme.Dosemeler.Count > 0 && _onayla is not null
                && !await _onayla("Sekmeyi Sil", $"“{sekme.Ad}” sekmesi ve içindeki {sekme.Dosemeler.Count} ürün döşemesi silinsin mi? (Ürünler silinmez.)"))
        {
            return;
        }

        // The index is taken before removal so a neighbour can be selected. Example: removing B
        // from A,B,C selects C; removing C selects B after clamping 2 down to 1.
        int sira = Sekmeler.IndexOf(sekme);
        Sekmeler.Remove(sekme);
        Degisti = true;

        if (SeciliSekme == sekme || SeciliSekme is null)
        {
            SeciliSekme = Sekmeler.Count == 0 ? null : Sekmeler[Math.Clamp(sira, 0, Sekmeler.Count - 1)];
        }

        Bildir($"“{sekme.Ad}” sekmesi kaldırıldı (kaydedince kalıcı olur).", false);
    }

    [RelayCommand]
    public void SekmeSola(DuzenSekmesi? sekme) => SekmeKaydir(sekme ?? SeciliSekme, -1);

    [RelayCommand]
    public void SekmeSaga(DuzenSekmesi? sekme) => SekmeKaydir(sekme ?? SeciliSekme, +1);

    /// <summary>
    /// Moving past either end becomes a no-op, because SekmeTasi clamps the target back to the
    /// current position.
    /// </summary>
    private void SekmeKaydir(DuzenSekmesi? sekme, int yon)
    {
        if (sekme is null)
        {
            return;
        }

        SekmeTasi(sekme, Sekmeler.IndexOf(sekme) + yon);
    }

    /// <summary>Sürükle-bırakın bıraktığı yer. Hedef konum listenin sınırlarına kırpılır.</summary>
    public void SekmeTasi(DuzenSekmesi kaynak, int hedefKonum)
    {
        // A tab that is not in the collection is ignored.
        int sira = Sekmeler.IndexOf(kaynak);
        if (sira < 0)
        {
            return;
        }

        // Example: with 3 tabs, a target of 5 becomes 2 and a target of -1 becomes 0.
        int hedef = Math.Clamp(hedefKonum, 0, Sekmeler.Count - 1);
        if (sira == hedef)
        {
            return;
        }

        Sekmeler.Move(sira, hedef);
        Degisti = true;
    }

    [RelayCommand]
    public void RenkSec(string? renk)
    {
        if (SeciliSekme is not null)
        {
            // A blank or whitespace colour clears the tab colour. The change is counted through
            // AlanDegisti on Renk.
            SeciliSekme.Renk = string.IsNullOrWhiteSpace(renk) ? null : renk;
        }
    }

    [RelayCommand]
    public void DosemeSec(DuzenDosemesi? doseme)
    {
        if (doseme is not null)
        {
            SeciliDoseme = doseme;
        }
    }

    [RelayCommand]
    public void DosemeKaldir(DuzenDosemesi? doseme)
    {
        // The owning tab is looked up, since a tile passed as a parameter need not belong to the
        // selected tab.
        doseme ??= SeciliDoseme;
        if (doseme is null || SekmesiniBul(doseme) is not { } sekme)
        {
            return;
        }

        int sira = sekme.Dosemeler.IndexOf(doseme);
        sekme.Dosemeler.Remove(doseme);
        Degisti = true;

        if (SeciliDoseme == doseme)
        {
            // Selects the tile that took the removed one's place, or the new last tile, in the
            // same way as SekmeSilAsync.
            SeciliDoseme = sekme.Dosemeler.Count == 0 ? null : sekme.Dosemeler[Math.Clamp(sira, 0, sekme.Dosemeler.Count - 1)];
        }

        // The removed product becomes addable again in the left-hand list.
        SekmedeIsaretle();
        OnPropertyChanged(nameof(SeciliSekmeBasligi));
    }

    [RelayCommand]
    public void DosemeOne(DuzenDosemesi? doseme) => DosemeKaydir(doseme ?? SeciliDoseme, -1);

    [RelayCommand]
    public void DosemeSonra(DuzenDosemesi? doseme) => DosemeKaydir(doseme ?? SeciliDoseme, +1);

    [RelayCommand]
    public void DosemeBasa(DuzenDosemesi? doseme)
    {
        doseme ??= SeciliDoseme;
        if (doseme is not null)
        {
            DosemeTasi(doseme, 0);
        }
    }

    [RelayCommand]
    public void DosemeSona(DuzenDosemesi? doseme)
    {
        doseme ??= SeciliDoseme;
        if (doseme is not null)
        {
            // int.MaxValue is clamped to the last index in DosemeTasi.
            DosemeTasi(doseme, int.MaxValue);
        }
    }

    private void DosemeKaydir(DuzenDosemesi? doseme, int yon)
    {
        if (doseme is null || SekmesiniBul(doseme) is not { } sekme)
        {
            return;
        }

        // Steps of -1 and +1 at the ends are clamped to the current index and change nothing.
        DosemeTasi(doseme, sekme.Dosemeler.IndexOf(doseme) + yon);
    }

    public void DosemeTasi(DuzenDosemesi kaynak, int hedefKonum)
    {
        // A tile that belongs to no tab is ignored.
        if (SekmesiniBul(kaynak) is not { } sekme)
        {
            return;
        }

        int sira = sekme.Dosemeler.IndexOf(kaynak);
        int hedef = Math.Clamp(hedefKonum, 0, sekme.Dosemeler.Count - 1);
        if (sira == hedef)
        {
            return;
        }

        sekme.Dosemeler.Move(sira, hedef);
        // The moved tile becomes the selected one, so repeated arrow commands keep moving it.
        SeciliDoseme = kaynak;
        Degisti = true;
    }

    /// <summary>
    /// Seçili döşemeyi öteki sekmenin sonuna taşır. Aynı ürün hedef sekmede zaten varsa taşınmaz.
    /// </summary>
    [RelayCommand]
    public void DosemeyiSekmeyeTasi(DuzenSekmesi? hedef) => DosemeyiSekmeyeTasi(SeciliDoseme, hedef);

    public void DosemeyiSekmeyeTasi(DuzenDosemesi? doseme, DuzenSekmesi? hedef)
    {
        // Moving a tile to its own tab does nothing.
        if (doseme is null || hedef is null || SekmesiniBul(doseme) is not { } kaynak || kaynak == hedef)
        {
            return;
        }

        if (hedef.Dosemeler.Any(d => d.UrunId == doseme.UrunId))
        {
            Bildir($"“{doseme.GorunenEtiket}” “{hedef.Ad}” sekmesinde zaten var.", true);
            return;
        }

        if (hedef.Dosemeler.Count >= FavoriEkraniServisi.AzamiDoseme)
        {
            Bildir("Bir sekmeye en fazla 500 ürün eklenebilir.", true);
            return;
        }

        kaynak.Dosemeler.Remove(doseme);
        hedef.Dosemeler.Add(doseme);
        Degisti = true;
        // Selection goes to the first tile left in the source tab, not to the moved tile.
        SeciliDoseme = kaynak.Dosemeler.FirstOrDefault();
        SekmedeIsaretle();
        OnPropertyChanged(nameof(SeciliSekmeBasligi));
        Bildir($"“{doseme.GorunenEtiket}” “{hedef.Ad}” sekmesine taşındı.", false);
    }

    [RelayCommand]
    public async Task ResimSecAsync(DuzenDosemesi? doseme)
    {
        doseme ??= SeciliDoseme;
        if (doseme is null || _gorselSecici is null)
        {
            return;
        }

        byte[]? resim;
        try
        {
            // Errors from the picker are shown as a message instead of being thrown.
            resim = await _gorselSecici.ResimSecAsync();
        }
        catch (Exception hata)
        {
            Bildir($"Resim okunamadı: {hata.Message}", true);
            return;
        }

        // A null result means nothing was chosen.
        if (resim is null)
        {
            return;
        }

        // 524288 bytes is the 512 KB limit named in the message.
        if (resim.Length > 524288)
        {
            Bildir("Resim en çok 512 KB olabilir.", true);
            return;
        }

        // FavoriServisi.IcerikTuruBul returns null for content it does not recognise, and such
        // content is rejected.
        if (FavoriServisi.IcerikTuruBul(resim) is null)
        {
            Bildir("Yalnızca PNG ya da JPEG resim kullanılabilir.", true);
            return;
        }

        doseme.OzelResim = resim;
        // Ayarla tells the save to send these bytes; KaydetAsync sends image bytes only for this
        // operation.
        doseme.ResimIslemi = DosemeResimIslemi.Ayarla;
        Degisti = true;
        Bildir($"“{doseme.GorunenEtiket}” döşemesine özel resim verildi.", false);
    }

    [RelayCommand]
    public void OzelResmiKaldir(DuzenDosemesi? doseme)
    {
        doseme ??= SeciliDoseme;
        if (doseme is null || !doseme.OzelResimVar)
        {
            return;
        }

        doseme.OzelResim = null;
        // Kaldir tells the save to remove the stored custom image; this is reached only when the
        // tile had one.
        doseme.ResimIslemi = DosemeResimIslemi.Kaldir;
        Degisti = true;
    }

    /// <summary>
    /// Linear search across all tabs; returns null when the tile is in no tab.
    /// </summary>
    private DuzenSekmesi? SekmesiniBul(DuzenDosemesi d) => Sekmeler.FirstOrDefault(s => s.Dosemeler.Contains(d));

    private void SekmelerDegisti(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // New tabs get a handler for their own fields, for later tile additions, and for the tiles
        // they already hold.
        foreach (DuzenSekmesi yeni in e.NewItems ?? Array.Empty<DuzenSekmesi>())
        {
            yeni.PropertyChanged += AlanDegisti;
            yeni.Dosemeler.CollectionChanged += DosemelerDegisti;
            foreach (DuzenDosemesi d in yeni.Dosemeler)
            {
                d.PropertyChanged += AlanDegisti;
            }
        }

        // Raised for every collection change, including moves and removals, because target tabs
        // depend on the whole list.
        OnPropertyChanged(nameof(HedefSekmeler));
    }

    private void DosemelerDegisti(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Tiles added after their tab was wired, whether by Ekle or by moving between tabs, are
        // hooked here.
        foreach (DuzenDosemesi yeni in e.NewItems ?? Array.Empty<DuzenDosemesi>())
        {
            yeni.PropertyChanged += AlanDegisti;
        }

        // Emptiness and header are re-announced only when the changed collection belongs to the
        // selected tab.
        if (sender == SeciliSekme?.Dosemeler)
        {
            OnPropertyChanged(nameof(SeciliSekmeBos));
            OnPropertyChanged(nameof(SeciliSekmeBasligi));
        }
    }

    private void AlanDegisti(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Changes made during YukleAsync do not count as edits.
        if (_yukleniyor)
        {
            return;
        }

        // Only names, colours and labels count as edits; Secili and image fields go through here
        // without setting the flag.
        if (e.PropertyName is nameof(DuzenSekmesi.Ad) or nameof(DuzenSekmesi.Renk) or nameof(DuzenDosemesi.Etiket))
        {
            Degisti = true;
        }

        if (e.PropertyName == nameof(DuzenSekmesi.Ad))
        {
            OnPropertyChanged(nameof(SeciliSekmeBasligi));
        }
    }

    public async Task<bool> KaydetAsync()
    {
        // Returns false at once while an earlier save is still running.
        if (Mesgul)
        {
            return false;
        }

        // The request is a snapshot of the current layout. A null tab name becomes empty, and
        // image bytes are included only when the tile's operation is Ayarla.
        FavoriEkraniKaydetIstegi istek = new()
        {
            PersonelId = _personelId,
            Sekmeler = Sekmeler.Select(s => new FavoriSekmesiGirdisi(s.Ad ?? string.Empty)
            {
                SekmeId = s.SekmeId,
                Renk = s.Renk,
                Dosemeler = s.Dosemeler.Select(d => new FavoriDosemesiGirdisi(d.UrunId)
                {
                    DosemeId = d.DosemeId,
                    Etiket = d.Etiket,
                    ResimIslemi = d.ResimIslemi,
                    Resim = d.ResimIslemi == DosemeResimIslemi.Ayarla ? d.OzelResim : null
                }).ToList()
            }).ToList()
        };

        Mesgul = true;
        try
        {
            FavoriEkraniKaydetSonucu sonuc;
            try
            {
                // The first attempt uses the stored approver, which may be null.
                sonuc = await YazAsync(istek, _onaylayanId);
            }
            catch (KatalogIslemException ex) when (ex.Kod == KatalogHataKodu.OnayGerekli && _onayIste is not null)
            {
                // Yönetici onayı gerekiyorsa onay alınıp kayıt bir kez daha denenir.
                Guid? onay = await _onayIste(ex.Message);
                // No approval means the save is abandoned with a message.
                if (onay is null)
                {
                    Bildir("Kaydedilmedi: yönetici onayı alınamadı.", true);
                    return false;
                }

                // Stored for later saves, so approval is not asked for again.
                _onaylayanId = onay;
                // Only one retry: a second failure goes to the outer catches.
                sonuc = await YazAsync(istek, onay);
            }

            Kaydedildi = true;
            Degisti = false;
            Bildir($"Kaydedildi: {sonuc.SekmeSayisi} sekme, {sonuc.DosemeSayisi} döşeme. Satış ekranı hemen güncellenir.", false);
            // The editor asks to be closed only after a successful save.
            KapatmaIstendi?.Invoke(this, EventArgs.Empty);
            return true;
        }
        catch (KatalogIslemException ex)
        {
            // Catalog errors are shown verbatim, including an approval demand when no approval
            // callback was supplied.
            Bildir(ex.Message, true);
            return false;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Other errors are shown with a prefix; cancellation is not caught and propagates.
            Bildir($"Kaydedilemedi: {ex.Message}", true);
            return false;
        }
        finally
        {
            // Runs in finally so a failed save frees the editor for another attempt.
            Mesgul = false;
        }
    }

    private async Task<FavoriEkraniKaydetSonucu> YazAsync(FavoriEkraniKaydetIstegi istek, Guid? onaylayan)
    {
        // A fresh context for each attempt, so the retry does not reuse the context of the failed
        // attempt.
        await using PosDbContext db = await _fabrika.CreateDbContextAsync();
        return await new FavoriEkraniServisi(db).KaydetAsync(new FavoriEkraniKaydetIstegi
        {
            PersonelId = istek.PersonelId,
            OnaylayanPersonelId = onaylayan,
            Sekmeler = istek.Sekmeler
        });
    }

    [RelayCommand]
    public Task KaydetKomutuAsync() => KaydetAsync();

    [RelayCommand]
    public async Task GeriAlAsync()
    {
        // Confirmation is asked only when there are unsaved changes and a callback exists;
        // reloading then discards every edit.
        if (Degisti && _onayla is not null && !await _onayla("Değişiklikleri Geri Al", "Kaydedilmemiş değişiklikler atılsın mı?"))
        {
            return;
        }

        await YukleAsync();
    }

    /// <summary>
    /// Closes without checking for unsaved changes.
    /// </summary>
    [RelayCommand]
    public void Vazgec() => KapatmaIstendi?.Invoke(this, EventArgs.Empty);

    private void Bildir(string mesaj, bool hata)
    {
        // Every status message replaces the previous one, and the error flag decides how it is
        // shown.
        Mesaj = mesaj;
        HataVar = hata;
    }

    partial void OnSeciliSekmeChanged(DuzenSekmesi? value)
    {
        foreach (DuzenSekmesi sekme in Sekmeler)
        {
            // Keeps exactly one tab flagged as selected, or none when value is null.
            sekme.Secili = sekme == value;
        }

        // Selects the first tile of the new tab, or none when the tab is empty or absent, and
        // re-marks which products are in it.
        SeciliDoseme = value?.Dosemeler.FirstOrDefault();
        SekmedeIsaretle();
    }

    partial void OnSeciliDosemeChanged(DuzenDosemesi? value)
    {
        foreach (DuzenSekmesi sekme in Sekmeler)
        {
            // Walks all tabs, so a tile selected in another tab loses its flag too.
            foreach (DuzenDosemesi doseme in sekme.Dosemeler)
            {
                doseme.Secili = doseme == value;
            }
        }
    }

    /// <summary>
    /// The filter reruns on every change of the search text.
    /// </summary>
    partial void OnAramaMetniChanged(string value) => Ara();

    partial void OnKategoriSuzgeciChanged(KategoriSuzgeci? value) => Ara();

    /// <summary>
    /// SecimMetni is computed from the count, so it is re-announced whenever the count changes.
    /// </summary>
    partial void OnSeciliUrunSayisiChanged(int value) => OnPropertyChanged(nameof(SecimMetni));
}
