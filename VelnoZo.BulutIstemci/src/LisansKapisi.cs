using VelnoZo.Ortak;
using VelnoZo.Ortak.Sozlesmeler;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Bulut lisans kapısı. Sunucunun imzaladığı <see cref="LisansMuhuru"/> yerelde saklanır ve
/// açık anahtarla imza/cihaz/süre kontrolünden geçirilir. Gerekirse buluttan yenilenir,
/// geçersizse POS açılmaz.
/// </summary>
public sealed class LisansKapisi
{
    /// <summary>
    /// Lisans yok ya da aktif değil.
    /// </summary>
    public const string LisansAktifDegilMesaji = "Lisansınız aktif değil. Web sitemizden paket satın alıp aktivasyon kodunuzu giriniz.";

    /// <summary>
    /// Mühür uzun süredir bulutla doğrulanamadı (çevrimdışı süre doldu).
    /// </summary>
    public const string CevrimdisiSureDolduMesaji =
        "Lisansınız 7 günden uzun süredir doğrulanamadı. İnternet bağlantısını kontrol edip tekrar giriş yapın.";

    private readonly IBulutApi _api;
    private readonly BulutAyarDeposu _depo;
    private readonly IHwidSaglayici _hwid;
    private readonly TimeProvider _zaman;
    private readonly AnahtarHalkasi _anahtarlar;
    private readonly string _uygulamaSurumu;
    private readonly Func<IReadOnlyList<DonanimBilgisiDto>?>? _donanim;
    private readonly KasaKoduAtamasi? _kasaKodu;

    public LisansKapisi(IBulutApi api, BulutAyarDeposu depo, IHwidSaglayici hwid, TimeProvider zaman,
        string? acikAnahtarPem = null, string? uygulamaSurumu = null,
        Func<IReadOnlyList<DonanimBilgisiDto>?>? donanim = null, AnahtarHalkasi? anahtarlar = null,
        KasaKoduAtamasi? kasaKodu = null)
    {
        _donanim = donanim;
        _kasaKodu = kasaKodu;
        _api = api;
        _depo = depo;
        _hwid = hwid;
        _zaman = zaman;
        // An explicit key ring wins, then a single PEM key, then the built-in ring.
        _anahtarlar = anahtarlar ?? (acikAnahtarPem is null ? LisansGuveni.Halka : AnahtarHalkasi.Tek(acikAnahtarPem));
        _uygulamaSurumu = uygulamaSurumu ?? Surum.Metin(typeof(LisansKapisi).Assembly.GetName().Version);
    }

    /// <summary>Donanım listesi; okunamazsa null.</summary>
    private IReadOnlyList<DonanimBilgisiDto>? DonanimListesi()
    {
        try
        {
            // A failing hardware probe must not block licence renewal, so its exception becomes
            // null.
            return _donanim?.Invoke();
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Bulut lisansı reddetti ve yerel mühür silindi. Kabuk POS geçişini geri almalı.
    /// </summary>
    public event EventHandler<string>? LisansGeriAlindi;

    /// <summary>
    /// Kasanın donanım kimliği.
    /// </summary>
    public string Hwid => _hwid.Hwid;

    /// <summary>Lisans mühürlerini doğrulayan anahtar halkası.</summary>
    internal AnahtarHalkasi Anahtarlar => _anahtarlar;

    /// <summary>
    /// Kapının kullandığı anlık UTC zaman.
    /// </summary>
    internal DateTime SimdiUtc => Simdi;

    /// <summary>
    /// Son geçerli mühürdeki etkin modüller; henüz geçerli mühür görülmediyse null.
    /// </summary>
    public IReadOnlyList<string>? EtkinModuller { get; private set; }

    /// <summary>
    /// Son geçerli mühürdeki kapalı modüller; henüz geçerli mühür görülmediyse null.
    /// </summary>
    public IReadOnlyList<string>? KapaliModuller { get; private set; }

    private LisansKapiSonucu AcikSonuc(LisansMuhurIcerigi icerik)
    {
        // The module lists are refreshed only by a valid seal, so a later closed result keeps the
        // last known lists.
        EtkinModuller = icerik.Moduller;
        KapaliModuller = icerik.KapaliModuller;
        return LisansKapiSonucu.Acik(icerik);
    }

    private DateTime Simdi => _zaman.GetUtcNow().UtcDateTime;

    /// <summary>
    /// Açılış ve &quot;Bulut Bağlantısı&quot; penceresi için saf yerel durum: ağ çağrısı yok; mühür yoksa
    /// sonuç kapalıdır.
    /// </summary>
    public async Task<LisansKapiSonucu> YerelDurumAsync(CancellationToken ct = default)
    {
        LisansMuhuru? muhur = LisansMuhurleri.Coz(await _depo.OkuAsync("Bulut.LisansMuhuru", ct));
        if (muhur is null)
        {
            return LisansKapiSonucu.Kapali(LisansAktifDegilMesaji);
        }

        MuhurDogrulamaSonucu dogrulama = LisansMuhurleri.Dogrula(muhur, _anahtarlar, _hwid.Hwid, Simdi);
        switch (dogrulama.Sorun)
        {
            case MuhurSorunu.Yok:
                // Icerik is non-null whenever there is no problem, so the null-forgiving operator
                // relies on that.
                return AcikSonuc(dogrulama.Icerik!);
            case MuhurSorunu.CevrimdisiSureDoldu:
                return LisansKapiSonucu.Kapali(CevrimdisiSureDolduMesaji);
            default:
                return LisansKapiSonucu.Kapali(LisansAktifDegilMesaji);
        }
    }

    /// <summary>
    /// Açılış akışı: mühür yoksa kapalı. Geçerli ya da süresi dolmuş mühür buluttan yenilenir.
    /// Başka bir sorunu olan mühür silinir.
    /// </summary>
    public async Task<LisansKapiSonucu> AcilisDenetimiAsync(CancellationToken ct = default)
    {
        LisansMuhuru? muhur = LisansMuhurleri.Coz(await _depo.OkuAsync("Bulut.LisansMuhuru", ct));
        if (muhur is null)
        {
            return LisansKapiSonucu.Kapali(LisansAktifDegilMesaji);
        }

        MuhurSorunu sorun = LisansMuhurleri.Dogrula(muhur, _anahtarlar, _hwid.Hwid, Simdi).Sorun;

        // Yalnız geçerli ya da süresi dolmuş mühürle buluttan yenileme istenir.
        if (sorun is MuhurSorunu.Yok or MuhurSorunu.SuresiDoldu or MuhurSorunu.CevrimdisiSureDoldu)
        {
            LisansYenilemeSonucu sonuc = await YenileAsync(ct);
            if (sonuc.Durum == LisansYenilemeDurumu.Reddedildi)
            {
                // Only an explicit rejection closes the till here. When offline, the result is
                // taken from the local seal, so a still-valid seal opens the till without a
                // network connection.
                return LisansKapiSonucu.Kapali(sonuc.Mesaj ?? LisansAktifDegilMesaji);
            }

            return await YerelDurumAsync(ct);
        }

        // A seal failing for any other reason, such as a signature or device mismatch, can never
        // become valid, so it is deleted.
        await _depo.YazAsync("Bulut.LisansMuhuru", null, ct);
        return LisansKapiSonucu.Kapali(LisansAktifDegilMesaji);
    }

    /// <summary>E-posta/şifre/aktivasyon kodu ile sunucuyu doğrular; geçerliyse mühürü yerele yazar.</summary>
    public async Task<LisansKapiSonucu> AktiflestirAsync(string eposta, string parola, string? aktivasyonKodu, CancellationToken ct = default)
    {
        // The password is not trimmed and must be non-empty. The e-mail must contain more than
        // whitespace.
        if (string.IsNullOrWhiteSpace(eposta) || string.IsNullOrEmpty(parola))
        {
            return LisansKapiSonucu.Kapali("E-posta ve parola zorunludur.");
        }

        LisansDogrulamaYaniti yanit;
        try
        {
            yanit = await _api.DogrulaAsync(
                new LisansDogrulamaIstegi(
                    eposta.Trim(), parola, string.IsNullOrWhiteSpace(aktivasyonKodu) ? null : aktivasyonKodu.Trim(),
                    _hwid.Hwid, Environment.MachineName, _uygulamaSurumu,
                    await BildirilecekKasaKoduAsync(ct)),
                ct);
        }
        catch (BulutErisimHatasi hata)
        {
            return LisansKapiSonucu.Kapali(hata.Message);
        }

        if (!yanit.Basarili || yanit.Muhur is null)
        {
            // For the "no licence" code the fixed purchase message is shown instead of the server
            // text.
            return LisansKapiSonucu.Kapali(yanit.HataKodu == LisansHataKodu.LisansYok
                ? LisansAktifDegilMesaji
                : yanit.Hata ?? LisansAktifDegilMesaji);
        }

        LisansKapiSonucu sonuc = await MuhruKaydetAsync(yanit.Muhur, ct);
        if (sonuc.Gecerli)
        {
            // The till code is applied only after the seal is stored and verified locally, so a
            // rejected seal never renames the till.
            await KasaKodunuUygulaAsync(yanit.KasaKodu, ct);
        }

        return sonuc;
    }

    /// <summary>
    /// Lisans bildirimlerinde gidecek kasa kodu; kasa kodu ataması yoksa null.
    /// </summary>
    private async Task<string?> BildirilecekKasaKoduAsync(CancellationToken ct)
        => _kasaKodu is null ? null : await _kasaKodu.BildirilecekKodAsync(ct);

    /// <summary>
    /// Buluttan gelen kasa kodu atamasını uygular. Veritabanı yazma hatası lisansı düşürmez.
    /// </summary>
    private async Task KasaKodunuUygulaAsync(string? kod, CancellationToken ct)
    {
        if (_kasaKodu is null || kod is null)
        {
            return;
        }

        try
        {
            // Only database update conflicts are swallowed; other exceptions still reach the
            // caller.
            await _kasaKodu.UygulaAsync(kod, ct);
        }
        catch (DbUpdateException)
        {
            // Yazı çakıştı: atama bir dahaki kontrolde denenir.
        }
    }

    /// <summary>
    /// Mevcut mühürle buluttan lisans kontrolü ister ve taze mühürü yerele yazar. Bulut
    /// reddederse mühür silinir.
    /// </summary>
    public async Task<LisansYenilemeSonucu> YenileAsync(CancellationToken ct = default)
    {
        LisansMuhurIcerigi? mevcut = await MuhurIcerigiAsync(ct);
        if (mevcut is null)
        {
            return new LisansYenilemeSonucu(LisansYenilemeDurumu.MuhurYok);
        }

        LisansDogrulamaYaniti yanit;
        try
        {
            // The device key comes from the current seal even if it has expired, since renewal is
            // how an expired seal is replaced.
            yanit = await _api.KontrolAsync(
                new LisansKontrolIstegi(mevcut.CihazAnahtari, _hwid.Hwid, _uygulamaSurumu, DonanimListesi(),
                    await BildirilecekKasaKoduAsync(ct)),
                ct);
        }
        catch (BulutErisimHatasi hata)
        {
            return new LisansYenilemeSonucu(LisansYenilemeDurumu.Cevrimdisi, hata.Message);
        }

        if (yanit.Basarili && yanit.Muhur is not null)
        {
            LisansKapiSonucu kayit = await MuhruKaydetAsync(yanit.Muhur, ct);
            if (kayit.Gecerli)
            {
                await KasaKodunuUygulaAsync(yanit.KasaKodu, ct);
            }

            // A seal the cloud sends that fails local verification is reported as a rejection, but
            // the stored seal is left untouched.
            return kayit.Gecerli
                ? new LisansYenilemeSonucu(LisansYenilemeDurumu.Yenilendi)
                : new LisansYenilemeSonucu(LisansYenilemeDurumu.Reddedildi, kayit.Mesaj);
        }

        // A failure with no error code is treated like being offline, so the stored seal is kept
        // and may still open the till.
        if (yanit.HataKodu is null)
        {
            return new LisansYenilemeSonucu(LisansYenilemeDurumu.Cevrimdisi, yanit.Hata);
        }

        // A failure with an error code is a definite rejection. The seal is deleted before the
        // event is raised, so handlers already see the closed state.
        await _depo.YazAsync("Bulut.LisansMuhuru", null, ct);
        string mesaj = yanit.Hata ?? LisansAktifDegilMesaji;
        LisansGeriAlindi?.Invoke(this, mesaj);
        return new LisansYenilemeSonucu(LisansYenilemeDurumu.Reddedildi, mesaj);
    }

    /// <summary>
    /// Mevcut mühürdeki cihaz anahtarı ve kasanın HWID'i; kullanılabilir mühür yoksa null.
    /// </summary>
    public async Task<(string CihazAnahtari, string Hwid)?> CihazKimligiAsync(CancellationToken ct = default)
    {
        LisansMuhurIcerigi? mevcut = await MuhurIcerigiAsync(ct);
        // The HWID is the current machine's. A mismatched seal has already been filtered out
        // above, so the two agree.
        return mevcut is null ? null : (mevcut.CihazAnahtari, _hwid.Hwid);
    }

    private async Task<LisansMuhurIcerigi?> MuhurIcerigiAsync(CancellationToken ct)
    {
        MuhurDogrulamaSonucu dogrulama = LisansMuhurleri.Dogrula(
            LisansMuhurleri.Coz(await _depo.OkuAsync("Bulut.LisansMuhuru", ct)), _anahtarlar, _hwid.Hwid, Simdi);
        MuhurSorunu sorun = dogrulama.Sorun;

        // Yalnız geçerli ya da süresi dolmuş mühürün içeriği kullanılır.
        return sorun is MuhurSorunu.Yok or MuhurSorunu.SuresiDoldu or MuhurSorunu.CevrimdisiSureDoldu
            ? dogrulama.Icerik : null;
    }

    private async Task<LisansKapiSonucu> MuhruKaydetAsync(LisansMuhuru muhur, CancellationToken ct)
    {
        // The server's seal is checked against the local keys, the HWID and the clock before it is
        // stored, so a seal that fails here is never written.
        MuhurDogrulamaSonucu dogrulama = LisansMuhurleri.Dogrula(muhur, _anahtarlar, _hwid.Hwid, Simdi);
        if (!dogrulama.Gecerli)
        {
            return LisansKapiSonucu.Kapali($"Sunucudan gelen lisans doğrulanamadı ({dogrulama.Sorun}). Destek ile iletişime geçin.");
        }

        await _depo.YazAsync("Bulut.LisansMuhuru", LisansMuhurleri.Serilestir(muhur), ct);
        return AcikSonuc(dogrulama.Icerik!);
    }

    /// <summary>
    /// Geliştirici atlaması bu derlemede her zaman kapalıdır.
    /// </summary>
    public static bool GelistiriciAtlamasiEtkin(BulutIstemciAyarlari ayar)
        => false;
}
