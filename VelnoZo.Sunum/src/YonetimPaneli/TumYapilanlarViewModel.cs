/*
 * View model for the admin screen that lists every recorded operation in a local date range and
 * flags the suspicious ones. YukleAsync reads the suspicion thresholds from settings and then
 * calls ListeleAsync. ListeleAsync fetches the whole range once through TumYapilanlarServisi and
 * keeps it in _tumu. Suz then filters that list in memory whenever the personnel, type, search
 * text or suspicious-only choice changes. EsikleriKaydetAsync saves edited thresholds under the
 * settings-management permission and lists again so the new values take effect.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Denetim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Denetim;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Tüm Yapılanlar ekranı — süpervizyon görünümü.
///
/// 1. Her işlemin zamanı/personeli/işlemi TumYapilanlarServisi üzerinden okunur.
/// 2. Şüpheli işaretleme SupheliIslemKurallari ile yapılır;
///    eşikler Denetim.* ayarlarından okunur ve yetki onayıyla kaydedilir.
/// </summary>
public sealed partial class TumYapilanlarViewModel : YonetimBolumu
{
    /// <summary>
    /// Sentinel entry in the personnel list; Suz turns it into a null personnel filter, which means
    /// no filter.
    /// </summary>
    public const string TumPersonel = "Tüm personel";

    [ObservableProperty] private DateTime _baslangic;
    [ObservableProperty] private DateTime _bitis;
    [ObservableProperty] private string _seciliPersonel = TumPersonel;
    [ObservableProperty] private SecimOgesi<YapilanTuru> _seciliTur;
    [ObservableProperty] private string _aramaMetni = string.Empty;
    [ObservableProperty] private bool _sadeceSupheli;
    [ObservableProperty] private YapilanSatiri? _seciliKayit;
    [ObservableProperty] private string _ozetMetni = string.Empty;
    [ObservableProperty] private int _supheliSayisi;

    /// <summary>
    /// Threshold values are kept as text for editing; they are only parsed into numbers in
    /// EsikleriKaydetAsync.
    /// </summary>
    [ObservableProperty] private string _esikIndirimYuzdesi = string.Empty;
    [ObservableProperty] private string _esikSikIndirim = string.Empty;
    [ObservableProperty] private string _esikYogunIptal = string.Empty;
    [ObservableProperty] private string _esikFiyatSapma = string.Empty;
    [ObservableProperty] private string _esikYuksekTutar = string.Empty;

    /// <summary>
    /// Starts with the defaults until YukleAsync reads the settings, and is passed to the service
    /// on every listing.
    /// </summary>
    private SupheEsikleri _esikler = SupheEsikleri.Varsayilan;
    /// <summary>
    /// Unfiltered result of the last listing; Suz always filters this list and never queries again.
    /// </summary>
    private IReadOnlyList<YapilanKaydi> _tumu = Array.Empty<YapilanKaydi>();
    /// <summary>
    /// Set when the service cut the result short; Suz then adds a warning to the summary.
    /// </summary>
    private bool _kesildi;
    /// <summary>
    /// Stays false until YukleAsync has run, so ListeleAsync does nothing before the thresholds are
    /// read.
    /// </summary>
    private bool _yuklendi;

    public TumYapilanlarViewModel(YonetimBaglami baglam) : base(baglam)
    {
        // Today in local time, taken from the injected clock; start and end are both set to it, so
        // the first range is a single day.
        var bugun = TimeZoneInfo.ConvertTime(baglam.Zaman.GetUtcNow(), TimeZoneInfo.Local).Date;
        _baslangic = bugun;
        _bitis = bugun;

        // The first entry carries a null value, which Suz passes on as no type filter.
        Turler.Add(new SecimOgesi<YapilanTuru>("Tüm işlemler", null));
        foreach (var t in Enum.GetValues<YapilanTuru>())
        {
            Turler.Add(new SecimOgesi<YapilanTuru>(YapilanAdlari.TurAdi(t), t));
        }
        _seciliTur = Turler[0];

        Personeller.Add(TumPersonel);
    }

    public override string Baslik => "Tüm Yapılanlar";

    public ObservableCollection<YapilanSatiri> Kayitlar { get; } = new();
    public ObservableCollection<string> Personeller { get; } = new();
    public ObservableCollection<SecimOgesi<YapilanTuru>> Turler { get; } = new();

    /// <summary>
    /// Each filter change only filters the cached list again; no database query runs.
    /// </summary>
    partial void OnSeciliPersonelChanged(string value) => Suz();

    partial void OnSeciliTurChanged(SecimOgesi<YapilanTuru> value) => Suz();

    partial void OnAramaMetniChanged(string value) => Suz();

    partial void OnSadeceSupheliChanged(bool value) => Suz();

    public override async Task YukleAsync()
    {
        await CalistirAsync(async () =>
        {
            // Each operation opens its own context from the factory and disposes it at the end.
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var ayarlar = await new AyarServisi(db).GetirAsync();
            _esikler = TumYapilanlarServisi.Esikler(ayarlar);
            EsikIndirimYuzdesi = _esikler.YuksekIndirimYuzdesi.ToString(System.Globalization.CultureInfo.InvariantCulture);
            EsikSikIndirim = _esikler.SikIndirimGunluk.ToString(System.Globalization.CultureInfo.InvariantCulture);
            EsikYogunIptal = _esikler.YogunIptalGunluk.ToString(System.Globalization.CultureInfo.InvariantCulture);
            EsikFiyatSapma = _esikler.FiyatSapmaKati.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The currency sign is removed, so the text box shows only the number.
            EsikYuksekTutar = Bicim.Para(_esikler.YuksekTutarKurus).Replace("₺", string.Empty).Trim();
        });
        // The result of CalistirAsync is not checked here, so listing goes ahead with whatever
        // thresholds _esikler holds.
        _yuklendi = true;
        await ListeleAsync();
    }

    [RelayCommand]
    public async Task ListeleAsync()
    {
        if (!_yuklendi)
        {
            return;
        }
        // Turns the chosen local dates into the bounds used by the query.
        var (bas, bit) = RaporServisi.YerelGunAraligi(Baslangic, Bitis);
        TumYapilanlarSonucu? sonuc = null;
        // On a failed call or a null result, the previous list and summary stay as they are.
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            // The query uses an empty filter, so the whole range comes back and filtering is left
            // to Suz.
            sonuc = await new TumYapilanlarServisi(db).GetirAsync(
                new(bas, bit, new YapilanSuzgeci(null, null, null, false)), _esikler, TimeZoneInfo.Local);
        }) || sonuc is null)
        {
            return;
        }

        _tumu = sonuc.Tumu;
        _kesildi = sonuc.Kesildi;

        // Names are only added, never removed, so names from earlier ranges stay selectable.
        foreach (var p in sonuc.Personeller.Where(p => !Personeller.Contains(p)))
        {
            Personeller.Add(p);
        }

        // The suspicious count covers the whole fetched range, not the filtered view.
        SupheliSayisi = sonuc.SupheliKayit;
        Suz();
    }

    /// <summary>İstemci tarafında süzer; yeniden sorgu yapmaz.</summary>
    public void Suz()
    {
        var suz = new YapilanSuzgeci(
            SeciliPersonel == TumPersonel ? null : SeciliPersonel,
            SeciliTur?.Deger,
            AramaMetni,
            SadeceSupheli);

        var sonuc = SupheliIslemKurallari.Suz(_tumu, suz);

        // The visible rows are rebuilt from scratch on each filter pass.
        Kayitlar.Clear();
        foreach (var k in sonuc)
        {
            Kayitlar.Add(new YapilanSatiri(k));
        }

        // Example: 12 rows shown out of 40 with 3 suspicious gives "12 / 40 kayıt gösteriliyor · 3
        // şüpheli / sıkıntılı".
        OzetMetni = $"{sonuc.Count} / {_tumu.Count} kayıt gösteriliyor · {SupheliSayisi} şüpheli / sıkıntılı"
            + (_kesildi ? " · aralık çok geniş, en yeni kayıtlar alındı" : string.Empty);
    }

    [RelayCommand]
    public Task AraAsync() => ListeleAsync();

    [RelayCommand]
    public async Task AyrintiAcAsync(YapilanSatiri? satir)
    {
        // When the command is given no row, it falls back to the selected row.
        satir ??= SeciliKayit;
        if (satir is null)
        {
            Bildir("Bir kayıt seçin.", MesajTuru.Uyari);
            return;
        }

        IslemAyrintisi? ayrinti = null;
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            ayrinti = await new TumYapilanlarServisi(db).AyrintiGetirAsync(satir.Kayit);
        }))
        {
            return;
        }

        // When no details are found, a fallback built from the row's own fields is shown instead.
        if (ayrinti is null)
        {
            // Ayrıntı bulunamadı — ham özeti göster.
            var yedek = new List<string> { $"{satir.ZamanMetni} · {satir.PersonelAdi}", satir.IslemAdi, satir.Ozet };
            if (satir.Ayrinti.Length > 0)
            {
                yedek.Add(satir.Ayrinti);
            }
            if (satir.SupheliMi)
            {
                yedek.Add($"Şüpheli: {satir.UyariAyrintisi}");
            }
            await Baglam.Diyalog.RaporGosterAsync(satir.IslemAdi, yedek);
            return;
        }

        var ekran = ayrinti.Satirlar.ToList();
        if (satir.SupheliMi)
        {
            // The suspicion warning is put at the top of the detail lines.
            ekran.Insert(0, $"Şüpheli: {satir.UyariAyrintisi}");
        }
        await Baglam.Diyalog.RaporGosterAsync(ayrinti.Baslik, ekran);
    }

    [RelayCommand]
    public async Task EsikleriKaydetAsync()
    {
        // All five values must parse, or nothing is saved; null text becomes null through ?. and
        // fails TryParse.
        var tutar = Bicim.TutarCoz(EsikYuksekTutar);
        if (!int.TryParse(EsikIndirimYuzdesi?.Trim(), out var yuzde)
            || !int.TryParse(EsikSikIndirim?.Trim(), out var sik)
            || !int.TryParse(EsikYogunIptal?.Trim(), out var iptal)
            || !int.TryParse(EsikFiyatSapma?.Trim(), out var kat)
            || tutar is null)
        {
            Bildir("Eşikler tam sayı olmalı (yüksek tutar: ör. 50.000,00). 0 yazmak kuralı kapatır.", MesajTuru.Uyari);
            return;
        }

        // Ayar değişikliği denetime yazılır.
        var degerler = new Dictionary<string, string>
        {
            ["Denetim.YuksekIndirimYuzdesi"] = yuzde.ToString(System.Globalization.CultureInfo.InvariantCulture),
            ["Denetim.SikIndirimGunluk"] = sik.ToString(System.Globalization.CultureInfo.InvariantCulture),
            ["Denetim.YogunIptalGunluk"] = iptal.ToString(System.Globalization.CultureInfo.InvariantCulture),
            ["Denetim.FiyatSapmaKati"] = kat.ToString(System.Globalization.CultureInfo.InvariantCulture),
            ["Denetim.YuksekTutar"] = tutar.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
        };
        // The current personnel is recorded as the requester; the approver id comes from
        // YetkiyleCalistirAsync.
        var personel = Baglam.PersonelId;

        if (!await CalistirAsync(async () =>
        {
            // The save runs only through the permission check for Yetki.AyarYonetimi, which
            // supplies the approving personnel's id to the callback.
            await YetkiyleCalistirAsync(async (onaylayan) =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                return await new AyarServisi(db).KaydetAsync(new AyarKaydetIstegi
                {
                    PersonelId = personel,
                    OnaylayanPersonelId = onaylayan,
                    KasaId = Baglam.KasaId,
                    Degerler = degerler,
                });
            }, Yetki.AyarYonetimi);
        }))
        {
            return;
        }

        // The local thresholds change only after a successful save; listing again recomputes the
        // suspicion flags with them.
        _esikler = new SupheEsikleri(yuzde, sik, iptal, kat, tutar.Value);
        await ListeleAsync();
        Bildir("Şüpheli işlem eşikleri kaydedildi (ayar değişikliği denetime yazıldı).", MesajTuru.Basari);
    }
}
