/*
 * Drives the Masalar tab of the admin panel: it lists tables and floors or areas, and lets staff
 * create, edit and delete them or add a numbered range of tables in one step. YukleAsync reloads
 * everything through a fresh context and MasaSatisServisi, then puts the selections back by id.
 * Every write command goes through MasaYetkiyleAsync, so a service demand for permission becomes
 * an approval prompt and a retry, and then it calls YukleAsync. Selecting a row fills the matching
 * form through the OnSeciliMasaChanged and OnSeciliAlanChanged hooks.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Yönetim paneli Masalar sekmesi.
/// </summary>
public sealed partial class MasalarViewModel : YonetimBolumu
{
    /// <summary>
    /// Rows for every table, inactive ones included, rebuilt on each reload.
    /// </summary>
    public ObservableCollection<MasaSatiri> Masalar { get; } = [];
    /// <summary>
    /// All areas, inactive ones included, because YukleAsync requests them with pasiflerDahil.
    /// </summary>
    public ObservableCollection<MasaAlaniOzeti> Alanlar { get; } = [];
    /// <summary>
    /// Picker options for the table form: an "Alansız" entry with a null id first, then active
    /// areas, plus the form's current area even when it is inactive.
    /// </summary>
    public ObservableCollection<AlanSecenegi> AlanSecenekleri { get; } = [];

    /// <summary>
    /// Starts as null!; the first YukleAsync or YeniMasa assigns a real option before the form uses
    /// it.
    /// </summary>
    [ObservableProperty]
    private AlanSecenegi _formAlan = null!;
    [ObservableProperty]
    private MasaAlaniOzeti? _seciliAlan;
    [ObservableProperty]
    private string _alanFormAd = string.Empty;
    [ObservableProperty]
    private string _alanFormSiraMetni = string.Empty;
    [ObservableProperty]
    private string _topluAlanMetni = string.Empty;

    [ObservableProperty]
    private MasaSatiri? _seciliMasa;

    [ObservableProperty]
    private string _formNoMetni = string.Empty;
    [ObservableProperty]
    private string _formAd = string.Empty;
    [ObservableProperty]
    private string _formBolum = string.Empty;
    [ObservableProperty]
    private bool _formAktif = true;

    /// <summary>
    /// Start and end of the range as raw text; AralikEkleAsync parses and checks them.
    /// </summary>
    [ObservableProperty]
    private string _aralikBaslangic = string.Empty;
    [ObservableProperty]
    private string _aralikBitis = string.Empty;

    [ObservableProperty]
    private string _ozetMetni = string.Empty;

    /// <summary>
    /// Null means the form creates a new table; otherwise it is the id sent as MasaId on save, and
    /// it also switches KartBasligi.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(KartBasligi))]
    private Guid? _duzenlenenId;

    public MasalarViewModel(YonetimBaglami baglam) : base(baglam) { }

    public override string Baslik => "Masalar";
    public string KartBasligi => DuzenlenenId is null ? "Yeni masa" : "Masa düzenle";

    public override async Task YukleAsync()
    {
        IReadOnlyList<MasaOzeti> liste = [];
        IReadOnlyList<MasaAlaniOzeti> alanlar = [];
        // When CalistirAsync reports failure (false), the method returns before touching any
        // collection, so the list on screen stays as it was.
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new MasaSatisServisi(db, Baglam.Zaman);
            liste = await servis.MasalariGetirAsync(pasiflerDahil: true);
            alanlar = await servis.AlanlariGetirAsync(pasiflerDahil: true);
        }))
        {
            return;
        }

        // Seçim ve filtre kaybolmasın diye eskisini hafızada tut.
        var seciliAlanId = SeciliAlan?.AlanId;
        var formAlanId = FormAlan?.AlanId;

        Alanlar.Clear();
        foreach (var alan in alanlar)
        {
            Alanlar.Add(alan);
        }

        AlanSecenekleri.Clear();
        // The null-id "Alansız" option is always at index 0, which the fallbacks below and in
        // YeniMasa depend on.
        AlanSecenekleri.Add(new AlanSecenegi(null, "Alansız"));
        // Inactive areas are left out of the picker unless the form already points to one, so
        // reloading while editing such a table keeps its area.
        foreach (var alan in alanlar.Where(a => a.Aktif || a.AlanId == formAlanId))
        {
            AlanSecenekleri.Add(new AlanSecenegi(alan.AlanId, alan.Ad));
        }

        // If the earlier area no longer exists, the form falls back to "Alansız".
        FormAlan = AlanSecenekleri.FirstOrDefault(a => a.AlanId == formAlanId)
                   ?? AlanSecenekleri[0];
        SeciliAlan = seciliAlanId is null
            ? null
            : Alanlar.FirstOrDefault(a => a.AlanId == seciliAlanId);

        // The rows are rebuilt as new MasaSatiri objects, so the selection is found again by
        // MasaId.
        var seciliId = SeciliMasa?.MasaId;
        Masalar.Clear();
        foreach (var masa in liste)
        {
            Masalar.Add(new MasaSatiri(masa));
        }

        // For example, 12 tables with 3 occupied and 1 inactive give "12 masa · 3 dolu · 1 pasif".
        OzetMetni = $"{liste.Count} masa · {liste.Count(m => m.Dolu)} dolu · {liste.Count(m => !m.Aktif)} pasif";

        SeciliMasa = seciliId is null
            ? null
            : Masalar.FirstOrDefault(m => m.MasaId == seciliId);

        // On the first load, and after save or delete clear FormNoMetni, this prepares a blank
        // new-table form unless a reselected row has filled it again.
        if (DuzenlenenId is null && FormNoMetni.Length == 0)
        {
            YeniMasa();
        }
    }

    [RelayCommand]
    public void YeniMasa()
    {
        SeciliMasa = null;
        DuzenlenenId = null;
        // Suggests the next free number above the highest one: with tables up to 14 it suggests
        // "15", and with no tables "1".
        FormNoMetni = ((Masalar.Count == 0 ? 0 : Masalar.Max(m => m.No)) + 1)
            .ToString(Bicim.Tr);
        FormAd = string.Empty;
        FormBolum = string.Empty;
        FormAktif = true;
        // A new table defaults to the area selected in the area list, otherwise to "Alansız".
        FormAlan = AlanSecenekleri.FirstOrDefault(a =>
                       SeciliAlan is not null && a.AlanId == SeciliAlan.AlanId)
                   ?? AlanSecenekleri.FirstOrDefault()!;
    }

    [RelayCommand]
    public async Task KaydetAsync()
    {
        // Rejects text that is not a number, as well as "0" and negative numbers, before any
        // database work.
        if (!int.TryParse(FormNoMetni.Trim(), out var no) || no <= 0)
        {
            Bildir("Masa numarası geçersiz.", MesajTuru.Uyari);
            return;
        }

        // The id is captured here, so the request uses the value from when the command started.
        var id = DuzenlenenId;
        MasaOzeti? sonuc = null;
        if (!await CalistirAsync(async () =>
                sonuc = await MasaYetkiyleAsync<MasaOzeti>(async onaylayan =>
                {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    var servis = new MasaSatisServisi(db, Baglam.Zaman);
                    return await servis.MasaKaydetAsync(new MasaKaydetIstegi
                    {
                        MasaId = id,
                        No = no,
                        Ad = FormAd,
                        Bolum = FormBolum,
                        AlanId = FormAlan?.AlanId,
                        Aktif = FormAktif,
                        PersonelId = Baglam.PersonelId,
                        OnaylayanPersonelId = onaylayan
                    });
                })) || sonuc is null)
        {
            return;
        }

        // Clearing these lets YukleAsync offer a fresh form unless the saved row is still
        // selected.
        DuzenlenenId = null;
        FormNoMetni = string.Empty;
        await YukleAsync();
        Bildir(sonuc.Ad + " kaydedildi.", MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task SilAsync()
    {
        var masa = SeciliMasa;
        if (masa is null)
        {
            Bildir("Silinecek masayı seçin.", MesajTuru.Uyari);
            return;
        }

        if (!await Baglam.Diyalog.OnaylaAsync(
                "Masa sil",
                masa.Ad + " silinsin mi? Geçmiş adisyonlar korunur."))
        {
            return;
        }

        // MasaYetkiyleAsync needs a reference type, so delete returns a placeholder object; null
        // means approval was refused.
        object? silindi = null;
        if (!await CalistirAsync(async () =>
            silindi = await MasaYetkiyleAsync<object>(async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                var servis = new MasaSatisServisi(db, Baglam.Zaman);
                await servis.MasaSilAsync(masa.MasaId, Baglam.PersonelId, onaylayan);
                return new object();
            })) || silindi is null)
        {
            return;
        }

        // The selection is cleared before reloading, so YukleAsync cannot reselect the deleted
        // row.
        SeciliMasa = null;
        DuzenlenenId = null;
        FormNoMetni = string.Empty;
        await YukleAsync();
        Bildir(masa.Ad + " silindi.", MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task AralikEkleAsync()
    {
        // Allows at most 200 numbers: 1–200 passes (difference 199) and 1–201 is rejected.
        if (!int.TryParse(AralikBaslangic.Trim(), out var baslangic)
            || !int.TryParse(AralikBitis.Trim(), out var bitis)
            || baslangic <= 0 || bitis < baslangic || bitis - baslangic > 199)
        {
            Bildir("Geçerli bir aralık girin (ör. 11 – 20, en fazla 200 masa).",
                MesajTuru.Uyari);
            return;
        }

        // Built from the loaded rows, including inactive ones, so existing numbers are skipped:
        // for 11–20 with 12 and 15 already present, 8 tables are added.
        var mevcut = Masalar.Select(m => m.No).ToHashSet();
        var eklenecek = Enumerable.Range(baslangic, bitis - baslangic + 1)
            .Where(no => !mevcut.Contains(no))
            .ToList();
        if (eklenecek.Count == 0)
        {
            Bildir("Bu aralıktaki masalar zaten tanımlı.", MesajTuru.Basari);
            return;
        }

        var alanAdi = (TopluAlanMetni ?? string.Empty).Trim();
        // AdEsit compares without case under Bicim.Tr, so "ALANSIZ" or an empty field both mean no
        // area.
        var tumMasaliAlan = alanAdi.Length == 0 || AdEsit(alanAdi, "Alansız");
        var hedefAlan = tumMasaliAlan
            ? null
            : Alanlar.FirstOrDefault(a => AdEsit(a.Ad, alanAdi));
        var yeniAlan = !tumMasaliAlan && hedefAlan is null;

        // Every table in the range takes the Bolum currently in the single-table form; a blank
        // value is sent as null.
        var bolum = string.IsNullOrWhiteSpace(FormBolum) ? null : FormBolum;
        var eklenen = 0;
        object? sonuc = null;
        // The result is kept rather than returned early, so the reload below runs even when the
        // batch fails.
        var tamam = await CalistirAsync(async () =>
        {
            sonuc = await MasaYetkiyleAsync<object>(async onaylayan =>
            {
                // The approval retry runs this lambda again; hedefAlan and mevcut keep what the
                // first run already created, so the area and the tables already added are not
                // created twice.
                if (yeniAlan && hedefAlan is null)
                {
                    await using var adb = await Baglam.Fabrika.CreateDbContextAsync();
                    var aServis = new MasaSatisServisi(adb, Baglam.Zaman);
                    hedefAlan = await aServis.AlanKaydetAsync(new MasaAlaniKaydetIstegi
                    {
                        Ad = alanAdi,
                        Aktif = true,
                        PersonelId = Baglam.PersonelId,
                        OnaylayanPersonelId = onaylayan
                    });
                }

                foreach (var no in eklenecek)
                {
                    if (mevcut.Contains(no))
                    {
                        continue;
                    }

                    // Each table uses its own context and service call.
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    var servis = new MasaSatisServisi(db, Baglam.Zaman);
                    await servis.MasaKaydetAsync(new MasaKaydetIstegi
                    {
                        No = no,
                        Bolum = bolum,
                        AlanId = hedefAlan?.AlanId,
                        Aktif = true,
                        PersonelId = Baglam.PersonelId,
                        OnaylayanPersonelId = onaylayan
                    });
                    mevcut.Add(no);
                    eklenen++;
                }

                return new object();
            });
        });

        // Yarım kalsa da eklenen bölümü göster.
        await YukleAsync();

        if (!tamam || sonuc is null)
        {
            return;
        }

        // For example, "8 masa eklendi: Bahçe (yeni kat / alan)." when the area was created here.
        var alanYazisi = hedefAlan is null ? "alansız" : hedefAlan.Ad + (yeniAlan ? " (yeni kat / alan)" : string.Empty);
        Bildir($"{eklenen} masa eklendi: {alanYazisi}.", MesajTuru.Basari);
    }

    private static bool AdEsit(string a, string b) =>
        string.Compare(a.Trim(), b.Trim(), Bicim.Tr, CompareOptions.IgnoreCase) == 0;

    [RelayCommand]
    public void YeniAlan()
    {
        SeciliAlan = null;
        AlanFormAd = string.Empty;
        AlanFormSiraMetni = string.Empty;
    }

    [RelayCommand]
    public async Task AlanKaydetAsync()
    {
        if (string.IsNullOrWhiteSpace(AlanFormAd))
        {
            Bildir("Kat / alan adını yazın (ör. Üst Kat, Bahçe).", MesajTuru.Uyari);
            return;
        }

        // An empty order field sends 0; text that does not parse, or a value below 1, is refused.
        var sira = 0;
        if (!string.IsNullOrWhiteSpace(AlanFormSiraMetni)
            && (!int.TryParse(AlanFormSiraMetni.Trim(), out sira) || sira < 1))
        {
            Bildir("Sıra 1 ya da daha büyük bir tam sayı olmalı.", MesajTuru.Uyari);
            return;
        }

        // With no area selected the save creates a new area; otherwise it updates the selected
        // one.
        var id = SeciliAlan?.AlanId;
        MasaAlaniOzeti? sonuc = null;
        if (!await CalistirAsync(async () =>
                sonuc = await MasaYetkiyleAsync<MasaAlaniOzeti>(async onaylayan =>
                {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    var servis = new MasaSatisServisi(db, Baglam.Zaman);
                    return await servis.AlanKaydetAsync(new MasaAlaniKaydetIstegi
                    {
                        AlanId = id,
                        Ad = AlanFormAd,
                        SiraNo = sira,
                        Aktif = true,
                        PersonelId = Baglam.PersonelId,
                        OnaylayanPersonelId = onaylayan
                    });
                })) || sonuc is null)
        {
            return;
        }

        await YukleAsync();
        // Reselecting by id triggers OnSeciliAlanChanged, which refills the area form and the
        // range area name with the saved values.
        SeciliAlan = Alanlar.FirstOrDefault(a => a.AlanId == sonuc.AlanId);
        Bildir($"Kat / alan kaydedildi: {sonuc.Ad}. Masaları bu alana bağlamak için masa formunda seçin.", MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task AlanSilAsync()
    {
        var alan = SeciliAlan;
        if (alan is null)
        {
            Bildir("Silinecek kat / alanı seçin.", MesajTuru.Uyari);
            return;
        }

        if (!await Baglam.Diyalog.OnaylaAsync(
                "Kat / alan sil",
                $"{alan.Ad} silinsin mi? {alan.MasaSayisi} masa silinmez, alansız kalır."))
        {
            return;
        }

        object? silindi = null;
        if (!await CalistirAsync(async () =>
            silindi = await MasaYetkiyleAsync<object>(async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                var servis = new MasaSatisServisi(db, Baglam.Zaman);
                await servis.AlanSilAsync(alan.AlanId, Baglam.PersonelId, onaylayan);
                return new object();
            })) || silindi is null)
        {
            return;
        }

        // Cleared before reloading, so YukleAsync does not try to reselect the deleted area.
        SeciliAlan = null;
        AlanFormAd = string.Empty;
        AlanFormSiraMetni = string.Empty;
        await YukleAsync();
        Bildir(alan.Ad + " silindi; masaları alansız kaldı.", MesajTuru.Basari);
    }

    /// <summary>
    /// Runs the action once with no approver; only when the service throws MasaIslemException with
    /// YetkiGerekli does it ask for a manager's approval (falling back to Yetki.AyarYonetimi) and
    /// run the same action again with that approver's id. Any other exception propagates to the
    /// caller.
    /// </summary>
    private async Task<T> MasaYetkiyleAsync<T>(Func<Guid?, Task<T>> islem) where T : class
    {
        try
        {
            return await islem(null);
        }
        catch (MasaIslemException x) when (x.Kod == MasaHataKodu.YetkiGerekli)
        {
            var onaylayan = await Baglam.Onay.OnayIsteAsync(
                x.Message,
                x.GerekenYetki ?? Yetki.AyarYonetimi);
            if (onaylayan is null)
            {
                Bildir("İşlem yapılmadı: yönetici onayı alınamadı.", MesajTuru.Uyari);
                // Returns null when approval is refused, so callers must treat a null result as
                // "not done"; every caller checks its result for null for this reason.
                return null!;
            }

            // A second YetkiGerekli from this retry is not caught here, because the catch covers
            // only the first call.
            return await islem(onaylayan);
        }
    }

    /// <summary>
    /// Copies the chosen area into the area form and the range area name; clearing the selection
    /// leaves the fields alone, and YeniAlan clears them itself.
    /// </summary>
    partial void OnSeciliAlanChanged(MasaAlaniOzeti? value)
    {
        if (value is null)
        {
            return;
        }

        TopluAlanMetni = value.Ad;
        AlanFormAd = value.Ad;
        AlanFormSiraMetni = value.SiraNo.ToString(Bicim.Tr);
    }

    /// <summary>
    /// Clearing the selection leaves the form as it is; YeniMasa, save and delete reset it
    /// themselves.
    /// </summary>
    partial void OnSeciliMasaChanged(MasaSatiri? value)
    {
        if (value is null)
        {
            return;
        }

        DuzenlenenId = value.MasaId;
        FormNoMetni = value.No.ToString(Bicim.Tr);
        FormAd = value.Ad;
        FormBolum = value.Masa.Bolum ?? string.Empty;
        // A table can belong to an inactive area that YukleAsync left out of the picker; that area
        // is taken from Alanlar and added as an option so the form can show it.
        var secenek = AlanSecenekleri.FirstOrDefault(a => a.AlanId == value.Masa.AlanId);
        var pasifAlan = secenek is null && value.Masa.AlanId is not null
            ? Alanlar.FirstOrDefault(a => a.AlanId == value.Masa.AlanId)
            : null;
        if (pasifAlan is not null)
        {
            secenek = new AlanSecenegi(pasifAlan.AlanId, pasifAlan.Ad);
            AlanSecenekleri.Add(secenek);
        }

        // When the table has no area, or its area is missing from Alanlar, the form falls back to
        // the first option, "Alansız".
        FormAlan = secenek
                   ?? AlanSecenekleri.FirstOrDefault()!;
        FormAktif = value.Masa.Aktif;
    }
}
