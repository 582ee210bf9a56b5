/*
 * Backs a customer and supplier accounts screen: it loads both lists into in-memory caches and
 * filters them by search text. Picking a row fills an editable card from the cached summary and
 * then fetches that account's statement from the database (and, for customers, loyalty data).
 * Saves, collections and payments go through the services with a request id kept per operation,
 * and each success refreshes the caches before reopening the card. The open methods read only the
 * caches, so ListeleriYenileAsync must run before a newly created record can be opened. The
 * _yukleniyor flag is shared by the list rebuilds and the selection handlers.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
namespace VelnoZo.Sunum.YonetimPaneli;
public sealed partial class CariHesaplarViewModel : YonetimBolumu
{
    /// <summary>
    /// True while the visible lists are rebuilt or a selection is cleared in code, so
    /// OnSeciliMusteriChanged and OnSeciliTedarikciChanged do not start opening a card during those
    /// steps.
    /// </summary>
    private bool _yukleniyor;
    /// <summary>
    /// Filled once in the constructor and shared by both TahsilatTuru and OdemeYontemi, so both
    /// pickers offer the same three options.
    /// </summary>
    public ObservableCollection<OdemeTuruSecenegi> OdemeTurleri { get; } = new();
    // ---------- Müşteriler ----------
    [ObservableProperty]
    private int _seciliSekme;
    /// <summary>
    /// Chooses between the create and update requests in MusteriKaydetAsync and also drives
    /// MusteriKartBasligi.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(MusteriKartBasligi))]
    private bool _musteriYeniMi = true;

    [ObservableProperty]
    private string _musteriArama = string.Empty;
    /// <summary>
    /// Unfiltered customer cache replaced by ListeleriYenileAsync; MusteriAcAsync looks customers
    /// up only here, so an id missing from it gives the "not found" warning.
    /// </summary>
    private List<MusteriOzeti> _tumMusteriler = new();

    public ObservableCollection<MusteriGorunumu> Musteriler { get; } = new();

    [ObservableProperty]
    private MusteriGorunumu? _seciliMusteri;

    /// <summary>
    /// Null while a new, unsaved customer is being edited; NotKaydetAsync and TahsilatAlAsync
    /// refuse to run without it.
    /// </summary>
    [ObservableProperty]
    private Guid? _musteriId;

    /// <summary>
    /// Version taken from the cached summary and sent as BeklenenSurum when an existing customer is
    /// updated.
    /// </summary>
    [ObservableProperty]
    private long _musteriSurum;

    [ObservableProperty]
    private string _musteriAd = string.Empty;

    [ObservableProperty]
    private string _musteriTelefon = string.Empty;

    [ObservableProperty]
    private string _musteriVkn = string.Empty;

    [ObservableProperty]
    private string _musteriAdres = string.Empty;

    /// <summary>
    /// Limit as text in whole units: MusteriAcAsync divides the stored value by 100, so a stored
    /// 150000 is shown as 1500 with two decimals.
    /// </summary>
    [ObservableProperty]
    private string _musteriLimitMetni = "0";

    [ObservableProperty]
    private bool _musteriAktif = true;

    [ObservableProperty]
    private string _musteriBakiyeMetni = string.Empty;
    /// <summary>
    /// Rebuilt on each MusteriAcAsync call from the statement rows the service returns.
    /// </summary>
    public ObservableCollection<EkstreGorunumu> MusteriEkstresi { get; } = new();
    public ObservableCollection<PuanGecmisiGorunumu> PuanGecmisi { get; } = new();

    [ObservableProperty]
    private string _musteriPuanMetni = string.Empty;

    [ObservableProperty]
    private string _musteriNotlar = string.Empty;

    /// <summary>
    /// Parsed by Bicim.TutarCoz in TahsilatAlAsync and cleared only after a successful collection.
    /// </summary>
    [ObservableProperty]
    private string _tahsilatTutariMetni = string.Empty;

    /// <summary>
    /// Set in the constructor to the first option, so it is never null when TahsilatAlAsync reads
    /// its Tur.
    /// </summary>
    [ObservableProperty]
    private OdemeTuruSecenegi _tahsilatTuru;
    /// <summary>
    /// Request ids are captured into locals just before a service call and renewed only at set
    /// points, so a retry after a failed call sends the same id again.
    /// </summary>
    private Guid _musteriKaydetIstekId = UuidV7.Yeni();
    private Guid _tedarikciKaydetIstekId = UuidV7.Yeni();
    private Guid _tahsilatIstekId = UuidV7.Yeni();
    private Guid _odemeIstekId = UuidV7.Yeni();

    // ---------- Tedarikçiler ----------

    [ObservableProperty]
    private string _tedarikciArama = string.Empty;
    /// <summary>
    /// Supplier cache with the same role as _tumMusteriler; TedarikciAcAsync reads only from it.
    /// </summary>
    private List<TedarikciOzeti> _tumTedarikciler = new();
    public ObservableCollection<TedarikciGorunumu> Tedarikciler { get; } = new();
    [ObservableProperty] private TedarikciGorunumu? _seciliTedarikci;
    [ObservableProperty] private Guid? _tedarikciId;
    /// <summary>
    /// Sent as BeklenenSurum when an existing supplier is updated.
    /// </summary>
    [ObservableProperty] private long _tedarikciSurum;
    [ObservableProperty] private string _tedarikciAd = string.Empty;
    /// <summary>
    /// Picks the create or update request in TedarikciKaydetAsync and drives TedarikciKartBasligi.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(TedarikciKartBasligi))]
    private bool _tedarikciYeniMi = true;

    [ObservableProperty] private string _tedarikciYetkili = string.Empty;

    [ObservableProperty] private string _tedarikciTelefon = string.Empty;
    [ObservableProperty] private string _tedarikciEposta = string.Empty;
    [ObservableProperty] private string _tedarikciVergiDairesi = string.Empty;
    [ObservableProperty] private string _tedarikciVergiNo = string.Empty;

    [ObservableProperty] private string _tedarikciAdres = string.Empty;
    [ObservableProperty] private bool _tedarikciAktif = true;
    /// <summary>
    /// Text built in TedarikciAcAsync from the sign of the balance.
    /// </summary>
    [ObservableProperty] private string _tedarikciBakiyeMetni = string.Empty;
    [ObservableProperty] private string _odemeTutariMetni = string.Empty;
    /// <summary>
    /// Its Tur also decides whether OdemeYapAsync sends a cash register id.
    /// </summary>
    [ObservableProperty] private OdemeTuruSecenegi _odemeYontemi;
    [ObservableProperty] private string _odemeAciklama = string.Empty;
    public ObservableCollection<EkstreGorunumu> TedarikciEkstresi { get; } = new();

    /// <summary>
    /// Builds the payment options in the order Nakit, Kart, Havale and points both pickers at the
    /// first one.
    /// </summary>
    public CariHesaplarViewModel(YonetimBaglami baglam)
        : base(baglam)
    {
        foreach (var odeme in new[] { OdemeTuru.Nakit, OdemeTuru.Kart, OdemeTuru.Havale })
            OdemeTurleri.Add(new OdemeTuruSecenegi(YonetimBicim.OdemeTuruAdi(odeme), odeme));

        // Writes the backing fields directly, so no change notification is raised during
        // construction; index 0 is the Nakit option.
        _tahsilatTuru = OdemeTurleri[0];
        _odemeYontemi = OdemeTurleri[0];
    }

    public override string Baslik => "Cari Hesaplar";

    public string MusteriKartBasligi => MusteriYeniMi ? "Yeni müşteri" : "Müşteri kartı";

    public string TedarikciKartBasligi => TedarikciYeniMi ? "Yeni tedarikçi" : "Tedarikçi kartı";

    /// <summary>
    /// Refreshes both caches first and then reopens any customer or supplier card that was open, so
    /// its fields show the reloaded data; a new, unsaved card (null id) is left untouched.
    /// </summary>
    public override async Task YukleAsync()
    {
        await ListeleriYenileAsync();
        if (MusteriId is { } musteriId)
            await MusteriAcAsync(musteriId);
        if (TedarikciId is { } tedarikciId)
            await TedarikciAcAsync(tedarikciId);
    }

    /// <summary>
    /// Runs both list queries on a single database context inside CalistirAsync.
    /// </summary>
    private async Task ListeleriYenileAsync()
    {
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var musteriler = await new MusteriServisi(db).MusterileriListeleAsync(true);
            // Replaces the cache reference; if the call fails, the previous caches stay in place.
            _tumMusteriler = musteriler.ToList();
            var tedarikciler = await new TedarikciServisi(db).TedarikcileriListeleAsync(true);
            _tumTedarikciler = tedarikciler.ToList();
        });
        // Runs outside CalistirAsync, so the visible lists are rebuilt from the caches whether or
        // not the reload succeeded.
        MusterileriFiltrele();
        TedarikcileriFiltrele();
    }

    /// <summary>
    /// Rebuilds Musteriler from the cache: name, phone and tax number are joined with spaces and
    /// passed with the search text to TurkceArama.TumKelimelerIcinde, and matches are sorted by
    /// name with TurkceArama.Siralayici.
    /// </summary>
    public void MusterileriFiltrele()
    {
        // A null search text is treated as empty before matching.
        var metin = MusteriArama ?? string.Empty;
        _yukleniyor = true;
        try
        {
            Musteriler.Clear();
            foreach (var m in _tumMusteriler
                         .Where(m => TurkceArama.TumKelimelerIcinde(
                             $"{m.Ad} {m.Telefon} {m.VknTckn}", metin))
                         .OrderBy(m => m.Ad, TurkceArama.Siralayici))
                Musteriler.Add(new MusteriGorunumu(m));
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    /// <summary>
    /// Same as MusterileriFiltrele for suppliers, with the contact person also included in the
    /// searched text.
    /// </summary>
    public void TedarikcileriFiltrele()
    {
        var metin = TedarikciArama ?? string.Empty;
        _yukleniyor = true;
        try
        {
            Tedarikciler.Clear();
            foreach (var t in _tumTedarikciler
                         .Where(t => TurkceArama.TumKelimelerIcinde(
                             $"{t.Ad} {t.YetkiliKisi} {t.Telefon} {t.VergiNo}", metin))
                         .OrderBy(t => t.Ad, TurkceArama.Siralayici))
                Tedarikciler.Add(new TedarikciGorunumu(t));
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    /// <summary>
    /// Fills the customer card from the cached summary, then loads the statement and loyalty data
    /// from the database; an id not found in the cache stops with a warning and changes nothing.
    /// </summary>
    public async Task MusteriAcAsync(Guid musteriId)
    {
        var ozet = _tumMusteriler.FirstOrDefault(x => x.MusteriId == musteriId);
        if (ozet is null)
        {
            Bildir("Müşteri bulunamadı.", MesajTuru.Uyari);
            return;
        }

        // The collection id changes only when a different customer is opened, so reopening the
        // same customer after a failed collection keeps its id for the retry.
        if (MusteriId != ozet.MusteriId)
            _tahsilatIstekId = UuidV7.Yeni();
        MusteriYeniMi = false;
        MusteriId = ozet.MusteriId;
        MusteriSurum = ozet.Surum;
        MusteriAd = ozet.Ad;
        MusteriTelefon = ozet.Telefon ?? string.Empty;
        MusteriVkn = ozet.VknTckn ?? string.Empty;
        MusteriAdres = ozet.Adres ?? string.Empty;
        // Converts the stored limit to two-decimal text with Bicim.Tr.
        MusteriLimitMetni = (ozet.VeresiyeLimiti / 100m).ToString("0.00", Bicim.Tr);
        MusteriAktif = ozet.Aktif;
        MusteriBakiyeMetni = "Bakiye: " + Bicim.Para(ozet.Bakiye)
            + " · Kalan limit: " + Bicim.Para(ozet.KalanLimit);
        // The save id is renewed on every open, even when the same customer is reopened.
        _musteriKaydetIstekId = UuidV7.Yeni();

        // Stays null if CalistirAsync fails; the statement list is then cleared and left empty.
        CariEkstre? ekstre = null;
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            ekstre = await new MusteriServisi(db).EkstreGetirAsync(musteriId);
        });

        MusteriEkstresi.Clear();
        if (ekstre is not null)
        {
            foreach (var satir in ekstre.Satirlar)
                MusteriEkstresi.Add(new EkstreGorunumu(satir));
        }

        // Loyalty data is loaded last and runs even when the statement could not be loaded.
        await SadakatYukleAsync(musteriId);
    }

    /// <summary>
    /// Fetches loyalty info and up to 200 points-history rows on one context; if the call fails,
    /// the defaults leave the points text, notes and history empty.
    /// </summary>
    private async Task SadakatYukleAsync(Guid musteriId)
    {
        MusteriSatisBilgisi? bilgi = null;
        IReadOnlyList<PuanHareketSatiri> gecmis = Array.Empty<PuanHareketSatiri>();
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new SadakatServisi(db);
            bilgi = await servis.MusteriBilgisiAsync(musteriId);
            gecmis = await servis.PuanGecmisiAsync(musteriId, 200);
        });
        // The points text is empty when no info came back, not a zero value.
        MusteriPuanMetni = bilgi is null ? string.Empty : "Sadakat puanı: " + Bicim.Para(bilgi.Puan);
        MusteriNotlar = bilgi?.Notlar ?? string.Empty;
        PuanGecmisi.Clear();
        foreach (var satir in gecmis)
            PuanGecmisi.Add(new PuanGecmisiGorunumu(satir));
    }

    /// <summary>
    /// Saves the notes text for the opened customer under the current staff id; the success message
    /// appears only when CalistirAsync reports success.
    /// </summary>
    [RelayCommand]
    public async Task NotKaydetAsync()
    {
        if (MusteriId is not { } id)
        {
            Bildir("Önce bir müşteri seçin.", MesajTuru.Uyari);
            return;
        }
        if (await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            await new SadakatServisi(db).NotKaydetAsync(id, MusteriNotlar, Baglam.PersonelId);
        }))
        {
            Bildir("Müşteri notu kaydedildi.", MesajTuru.Basari);
        }
    }

    /// <summary>
    /// Resets the customer card to a blank new record and starts a fresh save id.
    /// </summary>
    [RelayCommand]
    public void YeniMusteri()
    {
        MusteriYeniMi = true;
        MusteriId = null;
        MusteriSurum = 0;
        MusteriAd = MusteriTelefon = MusteriVkn = MusteriAdres = string.Empty;
        // The default limit comes from the "Veresiye.VarsayilanLimit" setting; it is formatted
        // with Bicim.Para and " ₺" is stripped, so the field holds only the number.
        MusteriLimitMetni = Bicim.Para(Baglam.Ayarlar.Guncel.Sayi("Veresiye.VarsayilanLimit"))
            .Replace(" ₺", string.Empty);
        MusteriAktif = true;
        MusteriBakiyeMetni = string.Empty;
        MusteriEkstresi.Clear();
        PuanGecmisi.Clear();
        MusteriPuanMetni = MusteriNotlar = string.Empty;
        // Clearing the selection is wrapped in the flag, so OnSeciliMusteriChanged does not reopen
        // a card.
        _yukleniyor = true;
        try
        {
            SeciliMusteri = null;
        }
        finally
        {
            _yukleniyor = false;
        }
        _musteriKaydetIstekId = UuidV7.Yeni();
    }

    /// <summary>
    /// Checks the name and limit, then creates or updates the customer under the VeresiyeSatis
    /// permission; on success it reloads the caches and reopens the saved record.
    /// </summary>
    [RelayCommand]
    public async Task MusteriKaydetAsync()
    {
        if (string.IsNullOrWhiteSpace(MusteriAd))
        {
            Bildir("Müşteri adı boş olamaz.", MesajTuru.Uyari);
            return;
        }

        // A blank limit is taken as 0; any other text that Bicim.TutarCoz cannot parse returns
        // null and is rejected below.
        var limit = string.IsNullOrWhiteSpace(MusteriLimitMetni)
            ? 0L
            : Bicim.TutarCoz(MusteriLimitMetni);
        if (limit is null)
        {
            Bildir("Veresiye limiti geçersiz (0 = veresiye kapalı).", MesajTuru.Uyari);
            return;
        }

        var personel = Baglam.PersonelId;
        // The id is read into a local before the async call, so the request uses the id that was
        // current when the save began.
        var istekId = _musteriKaydetIstekId;
        CariKayitSonucu? sonuc = null;
        // YetkiyleCalistirAsync supplies the approving staff id to the lambda; an exit here on
        // failure or a null result leaves the save id unchanged.
        if (!await CalistirAsync(async () => sonuc = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new MusteriServisi(db);
            // A new customer is created without Aktif or a version; an update sends both and
            // relies on MusteriId being set whenever MusteriYeniMi is false.
            return MusteriYeniMi
                ? await servis.MusteriOlusturAsync(new MusteriOlusturIstegi
                {
                    IstekId = istekId, PersonelId = personel, OnaylayanPersonelId = onaylayan,
                    Ad = MusteriAd, Telefon = MusteriTelefon, VknTckn = MusteriVkn,
                    Adres = MusteriAdres, VeresiyeLimiti = limit.Value,
                })
                : await servis.MusteriGuncelleAsync(new MusteriGuncelleIstegi
                {
                    IstekId = istekId,
                    MusteriId = MusteriId!.Value, BeklenenSurum = MusteriSurum,
                    PersonelId = personel, OnaylayanPersonelId = onaylayan,
                    Ad = MusteriAd, Telefon = MusteriTelefon, VknTckn = MusteriVkn,
                    Adres = MusteriAdres, VeresiyeLimiti = limit.Value, Aktif = MusteriAktif,
                });
        }, Yetki.VeresiyeSatis)) || sonuc is null)
        {
            return;
        }

        // The caches must be refreshed first, because MusteriAcAsync would not find a newly
        // created customer in the old cache.
        await ListeleriYenileAsync();
        await MusteriAcAsync(sonuc.Id);
        // MusteriAd here is the name reloaded from the refreshed summary.
        Bildir("'" + MusteriAd + "' kaydedildi.", MesajTuru.Basari);
    }

    /// <summary>
    /// Records a collection from the opened customer into the current cash register.
    /// </summary>
    [RelayCommand]
    public async Task TahsilatAlAsync()
    {
        if (MusteriId is not { } musteriId)
        {
            Bildir("Önce bir müşteri seçin.", MesajTuru.Uyari);
            return;
        }
        var tutar = Bicim.TutarCoz(TahsilatTutariMetni);
        // Both an unparsable amount (null) and zero are rejected.
        if (tutar is null or 0)
        {
            Bildir("Tahsilat tutarı geçersiz.", MesajTuru.Uyari);
            return;
        }

        var personel = Baglam.PersonelId;
        var istekId = _tahsilatIstekId;
        // The payment type is read once, before the async call.
        var tur = TahsilatTuru.Tur;
        CariTahsilatSonucu? sonuc = null;
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            sonuc = await new CariTahsilatServisi(db).TahsilEtAsync(new CariTahsilatIstegi
            {
                IstekId = istekId, MusteriId = musteriId, PersonelId = personel, KasaId = Baglam.KasaId,
                Tur = tur, Tutar = tutar.Value,
            });
        }) || sonuc is null)
        {
            return;
        }

        // Renewed after a confirmed collection or when another card is opened; on failure the old
        // id is kept so a resend carries the same request id.
        _tahsilatIstekId = UuidV7.Yeni();
        // The amount field is cleared only after success, so a failed attempt keeps the typed
        // amount for a resend.
        TahsilatTutariMetni = string.Empty;
        await ListeleriYenileAsync();
        await MusteriAcAsync(musteriId);
        // The message uses the amount and new balance returned by the service, not the typed text.
        Bildir($"{Bicim.Para(sonuc.Tutar)} tahsil edildi. Kalan borç: {Bicim.Para(sonuc.YeniBakiye)}.",
            MesajTuru.Basari);
    }

    /// <summary>
    /// Same flow as MusteriAcAsync for suppliers, without loyalty data.
    /// </summary>
    public async Task TedarikciAcAsync(Guid tedarikciId)
    {
        var ozet = _tumTedarikciler.FirstOrDefault(x => x.TedarikciId == tedarikciId);
        if (ozet is null)
        {
            Bildir("Tedarikçi bulunamadı.", MesajTuru.Uyari);
            return;
        }

        // The payment id changes only when a different supplier is opened.
        if (TedarikciId != ozet.TedarikciId)
            _odemeIstekId = UuidV7.Yeni();
        TedarikciYeniMi = false;
        TedarikciId = ozet.TedarikciId;
        TedarikciSurum = ozet.Surum;
        TedarikciAd = ozet.Ad;
        TedarikciYetkili = ozet.YetkiliKisi ?? string.Empty;
        TedarikciTelefon = ozet.Telefon ?? string.Empty;
        TedarikciEposta = ozet.Eposta ?? string.Empty;
        TedarikciVergiDairesi = ozet.VergiDairesi ?? string.Empty;
        TedarikciVergiNo = ozet.VergiNo ?? string.Empty;
        TedarikciAdres = ozet.Adres ?? string.Empty;
        TedarikciAktif = ozet.Aktif;
        // Zero or a positive balance is shown as what we owe; a negative one is shown negated as
        // an advance, so -2500 is displayed as an advance of 2500.
        TedarikciBakiyeMetni = ozet.Bakiye >= 0
            ? "Borcumuz: " + Bicim.Para(ozet.Bakiye)
            : "Avans (alacağımız): " + Bicim.Para(-ozet.Bakiye);
        // The supplier save id is renewed on every open.
        _tedarikciKaydetIstekId = UuidV7.Yeni();

        // On failure this stays null and the supplier statement is left empty.
        CariEkstre? ekstre = null;
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            ekstre = await new TedarikciServisi(db).EkstreGetirAsync(tedarikciId);
        });

        TedarikciEkstresi.Clear();
        if (ekstre is not null)
        {
            foreach (var satir in ekstre.Satirlar)
                TedarikciEkstresi.Add(new EkstreGorunumu(satir));
        }
    }

    /// <summary>
    /// Clears the supplier card for a new record; like YeniMusteri, it clears the selection under
    /// the flag and starts a fresh save id.
    /// </summary>
    [RelayCommand]
    public void YeniTedarikci()
    {
        TedarikciYeniMi = true;
        TedarikciId = null;
        TedarikciSurum = 0;
        TedarikciAd = TedarikciYetkili = TedarikciTelefon = TedarikciEposta
            = TedarikciVergiDairesi = TedarikciVergiNo = TedarikciAdres = string.Empty;
        TedarikciAktif = true;
        TedarikciBakiyeMetni = string.Empty;
        TedarikciEkstresi.Clear();
        _yukleniyor = true;
        try
        {
            SeciliTedarikci = null;
        }
        finally
        {
            _yukleniyor = false;
        }
        _tedarikciKaydetIstekId = UuidV7.Yeni();
    }

    /// <summary>
    /// Creates or updates a supplier under the StokYonetimi permission; it follows the same
    /// validation, retry and refresh order as MusteriKaydetAsync, but has no limit field.
    /// </summary>
    [RelayCommand]
    public async Task TedarikciKaydetAsync()
    {
        if (string.IsNullOrWhiteSpace(TedarikciAd))
        {
            Bildir("Tedarikçi adı boş olamaz.", MesajTuru.Uyari);
            return;
        }

        var personel = Baglam.PersonelId;
        var istekId = _tedarikciKaydetIstekId;
        CariKayitSonucu? sonuc = null;
        if (!await CalistirAsync(async () => sonuc = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new TedarikciServisi(db);
            return TedarikciYeniMi
                ? await servis.TedarikciOlusturAsync(new TedarikciOlusturIstegi
                {
                    IstekId = istekId, PersonelId = personel, OnaylayanPersonelId = onaylayan,
                    Ad = TedarikciAd, YetkiliKisi = TedarikciYetkili,
                    Telefon = TedarikciTelefon, Eposta = TedarikciEposta,
                    VergiDairesi = TedarikciVergiDairesi, VergiNo = TedarikciVergiNo,
                    Adres = TedarikciAdres,
                })
                : await servis.TedarikciGuncelleAsync(new TedarikciGuncelleIstegi
                {
                    IstekId = istekId,
                    TedarikciId = TedarikciId!.Value, BeklenenSurum = TedarikciSurum,
                    PersonelId = personel, OnaylayanPersonelId = onaylayan,
                    Ad = TedarikciAd, YetkiliKisi = TedarikciYetkili,
                    Telefon = TedarikciTelefon, Eposta = TedarikciEposta,
                    VergiDairesi = TedarikciVergiDairesi, VergiNo = TedarikciVergiNo,
                    Adres = TedarikciAdres, Aktif = TedarikciAktif,
                });
        }, Yetki.StokYonetimi)) || sonuc is null)
        {
            return;
        }

        // The refresh is needed before TedarikciAcAsync, which reads only the cache.
        await ListeleriYenileAsync();
        await TedarikciAcAsync(sonuc.Id);
        Bildir("'" + TedarikciAd + "' kaydedildi.", MesajTuru.Basari);
    }

    /// <summary>
    /// Pays the opened supplier after a confirmation dialog, under the FinansYonetimi permission.
    /// </summary>
    [RelayCommand]
    public async Task OdemeYapAsync()
    {
        if (TedarikciId is not { } tedarikciId)
        {
            Bildir("Önce bir tedarikçi seçin.", MesajTuru.Uyari);
            return;
        }

        var tutar = Bicim.TutarCoz(OdemeTutariMetni);
        if (tutar is null or 0)
        {
            Bildir("Ödeme tutarı geçersiz.", MesajTuru.Uyari);
            return;
        }

        var tur = OdemeYontemi.Tur;
        // If the user declines, nothing is sent and the payment id and fields stay as they are.
        if (!await Baglam.Diyalog.OnaylaAsync("Tedarikçi Ödemesi",
                $"{TedarikciAd} için {Bicim.Para(tutar.Value)} {YonetimBicim.OdemeTuruAdi(tur).ToLower(Bicim.Tr)} ödeme yapılsın mı?"))
        {
            return;
        }

        var personel = Baglam.PersonelId;
        var istekId = _odemeIstekId;
        // A blank description is sent as null.
        var aciklama = string.IsNullOrWhiteSpace(OdemeAciklama) ? null : OdemeAciklama;
        TedarikciOdemeSonucu? sonuc = null;
        if (!await CalistirAsync(async () => sonuc = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            // A cash register id is sent only for Nakit; Kart and Havale payments carry null.
            return await new TedarikciServisi(db).OdemeYapAsync(new TedarikciOdemeIstegi
            {
                IstekId = istekId, TedarikciId = tedarikciId, PersonelId = personel,
                OnaylayanPersonelId = onaylayan,
                Tur = tur, Tutar = tutar.Value,
                KasaId = tur == OdemeTuru.Nakit ? Baglam.KasaId : null,
                Aciklama = aciklama,
            });
        }, Yetki.FinansYonetimi)) || sonuc is null)
        {
            return;
        }

        // Renewed after a confirmed payment or when another card is opened, like the collection id;
        // a failed attempt keeps its id for the retry.
        _odemeIstekId = UuidV7.Yeni();
        // Amount and description are cleared only after a successful payment.
        OdemeTutariMetni = string.Empty;
        OdemeAciklama = string.Empty;
        await ListeleriYenileAsync();
        await TedarikciAcAsync(tedarikciId);
        Bildir($"{Bicim.Para(sonuc.Tutar)} ödendi. Kalan borç: {Bicim.Para(sonuc.YeniBakiye)}.",
            MesajTuru.Basari);
    }
    /// <summary>
    /// Each change to the search text refilters the customer list from the cache immediately.
    /// </summary>
    partial void OnMusteriAramaChanged(string value) => MusterileriFiltrele();
    /// <summary>
    /// A user selection opens the card in the background (fire-and-forget); a null value or a
    /// rebuild in progress is ignored.
    /// </summary>
    partial void OnSeciliMusteriChanged(MusteriGorunumu? value)
    {
        if (value is not null && !_yukleniyor)
            _ = MusteriAcAsync(value.MusteriId);
    }

    /// <summary>
    /// Each change to the supplier search text refilters from the cache.
    /// </summary>
    partial void OnTedarikciAramaChanged(string value) => TedarikcileriFiltrele();
    /// <summary>
    /// Opens the selected supplier with the same guard as the customer handler.
    /// </summary>
    partial void OnSeciliTedarikciChanged(TedarikciGorunumu? value)
    {
        if (value is not null && !_yukleniyor)
            _ = TedarikciAcAsync(value.TedarikciId);
    }
}
