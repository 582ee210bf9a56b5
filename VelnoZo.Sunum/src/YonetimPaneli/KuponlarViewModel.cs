/*
 * Backs an admin screen for editing coupons and stamp cards. YukleAsync fills three bound lists
 * from one fresh database context: coupons, stamp cards including inactive ones, and scope choices
 * for the cards. Selecting a coupon or card copies its values into the text and flag fields the
 * form edits, and the New commands reset those fields. Each save command parses the fields, builds
 * a definition record, and saves it through its service under the AyarYonetimi permission. It then
 * reloads every list and reports the result.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Kupon tanımları ve damga kartlarını yönetir.</summary>
public sealed partial class KuponlarViewModel : YonetimBolumu
{
    public ObservableCollection<KuponTanimi> Kuponlar { get; } = new();
    public ObservableCollection<DamgaKartiTanimi> DamgaKartlari { get; } = new();
    /// <summary>
    /// After a load, entry 0 is the all-products choice with both ids null, and every other entry
    /// sets exactly one of product id or category id.
    /// </summary>
    public ObservableCollection<KampanyaKapsamSecenegi> Kapsamlar { get; } = new();

    [ObservableProperty] private KuponTanimi? _seciliKupon;
    [ObservableProperty] private string _kuponKodu = string.Empty;
    [ObservableProperty] private string _kuponAciklama = string.Empty;
    [ObservableProperty] private bool _kuponYuzde = true;
    [ObservableProperty] private string _kuponDeger = string.Empty;
    [ObservableProperty] private string _kuponAzami = string.Empty;
    [ObservableProperty] private string _kuponAsgariSepet = string.Empty;
    [ObservableProperty] private DateTime? _kuponBaslangic;
    [ObservableProperty] private DateTime? _kuponBitis;
    [ObservableProperty] private string _kuponSinir = "0";
    [ObservableProperty] private bool _kuponMusteriBasinaTek;
    [ObservableProperty] private bool _kuponAktif = true;

    [ObservableProperty] private DamgaKartiTanimi? _seciliDamga;
    [ObservableProperty] private string _damgaAdi = string.Empty;
    [ObservableProperty] private KampanyaKapsamSecenegi? _damgaKapsam;
    [ObservableProperty] private string _damgaGereken = "10";
    [ObservableProperty] private bool _damgaAktif = true;

    public KuponlarViewModel(YonetimBaglami baglam) : base(baglam)
    {
    }

    public override string Baslik => "Kuponlar ve Damga";

    public override async Task YukleAsync()
    {
        await CalistirAsync(async () =>
        {
            // One context serves the whole load and is disposed when the lambda ends.
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();

            Kuponlar.Clear();
            foreach (var k in await new KuponServisi(db).ListeleAsync())
            {
                Kuponlar.Add(k);
            }

            DamgaKartlari.Clear();
            foreach (var d in await new DamgaServisi(db).KartlarAsync(pasiflerDahil: true))
            {
                DamgaKartlari.Add(d);
            }

            Kapsamlar.Clear();
            // This entry goes in first so that index 0 and FirstOrDefault serve as the fallback
            // scope.
            Kapsamlar.Add(new KampanyaKapsamSecenegi("Tüm ürünler", null, null));
            foreach (var kategori in await db.Kategoriler.AsNoTracking().OrderBy(k => k.Ad)
                         .Select(k => new { k.Id, k.Ad }).ToListAsync())
            {
                Kapsamlar.Add(new KampanyaKapsamSecenegi("Kategori: " + kategori.Ad, null,
                    kategori.Id));
            }

            // Product choices are limited to the first 500 active products by name; a product that
            // a stamp card is saved for is added after them when it is outside that set, so
            // selecting the card again keeps its scope.
            foreach (var urun in await db.Urunler.AsNoTracking().Where(u => u.Aktif).OrderBy(u => u.Ad)
                         .Select(u => new { u.Id, u.Ad }).Take(500).ToListAsync())
            {
                Kapsamlar.Add(new KampanyaKapsamSecenegi("Ürün: " + urun.Ad, urun.Id, null));
            }
            // Collects product ids of stamp cards that have no matching choice yet. This query has
            // no Aktif filter, so inactive products are found too.
            var eksik = DamgaKartlari.Where(d => d.UrunId is { } id && !Kapsamlar.Any(k => k.UrunId == id))
                .Select(d => d.UrunId!.Value).ToList();
            foreach (var urun in await db.Urunler.AsNoTracking().Where(u => eksik.Contains(u.Id))
                         .Select(u => new { u.Id, u.Ad }).ToListAsync())
            {
                Kapsamlar.Add(new KampanyaKapsamSecenegi("Ürün: " + urun.Ad, urun.Id, null));
            }

            // Only fills an empty selection, so a scope chosen before the reload is not replaced.
            DamgaKapsam ??= Kapsamlar[0];
        });
    }

    [RelayCommand]
    public void YeniKupon()
    {
        SeciliKupon = null;
        KuponKodu = KuponAciklama = KuponDeger = KuponAzami = KuponAsgariSepet = string.Empty;
        KuponSinir = "0";
        KuponYuzde = true;
        KuponMusteriBasinaTek = false;
        KuponAktif = true;
        KuponBaslangic = KuponBitis = null;
    }

    /// <summary>
    /// Blank text counts as 0. Otherwise the result of Bicim.TutarCoz is returned, and a null
    /// result is treated as invalid input by the save check below.
    /// </summary>
    private static long? Kurus(string metin)
        => string.IsNullOrWhiteSpace(metin) ? 0 : Bicim.TutarCoz(metin);

    [RelayCommand]
    public async Task KuponKaydetAsync()
    {
        // Every amount field and the usage limit must parse; one failure shows a single warning
        // and nothing is saved.
        if (Kurus(KuponDeger) is not { } deger || Kurus(KuponAzami) is not { } azami
            || Kurus(KuponAsgariSepet) is not { } asgari
            || !int.TryParse(KuponSinir, out var sinir))
        {
            Bildir("Sayısal alanlar geçersiz (ör. 10 ya da 25,50).", MesajTuru.Uyari);
            return;
        }

        // Id is Guid.Empty when no coupon is selected. The picked dates count as local days: the
        // start becomes that day's midnight and the end becomes its last tick (for example
        // 23:59:59.9999999), both converted to UTC.
        var tanim = new KuponTanimi(
            SeciliKupon?.Id ?? Guid.Empty, KuponKodu, KuponAciklama,
            KuponYuzde ? KuponTuru.Yuzde : KuponTuru.Tutar, deger, azami, asgari,
            KuponBaslangic?.Date.ToUniversalTime(), KuponBitis?.Date.AddDays(1).AddTicks(-1).ToUniversalTime(),
            sinir, KuponMusteriBasinaTek, KuponAktif);

        KuponTanimi? sonuc = null;
        // The saved record comes back through the captured variable. The method stops if
        // CalistirAsync reports failure or the permission-wrapped call yields null.
        if (!await CalistirAsync(async () =>
            {
                sonuc = await YetkiyleCalistirAsync(async onaylayan =>
                {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    return await new KuponServisi(db).KaydetAsync(
                        tanim, Baglam.PersonelId, onaylayan);
                }, Yetki.AyarYonetimi);
            }) || sonuc is null)
        {
            return;
        }

        // Reloading refreshes the lists before the success message, which uses the returned
        // record.
        await YukleAsync();
        Bildir($"Kupon kaydedildi: {sonuc.Kod} ({sonuc.Ozet}).", MesajTuru.Basari);
    }

    [RelayCommand]
    public void YeniDamga()
    {
        SeciliDamga = null;
        DamgaAdi = string.Empty;
        DamgaGereken = "10";
        DamgaAktif = true;
        DamgaKapsam = Kapsamlar.FirstOrDefault();
    }

    partial void OnSeciliKuponChanged(KuponTanimi? value)
    {
        // A null selection, as set by YeniKupon, leaves the fields alone because that command
        // resets them itself.
        if (value is null)
        {
            return;
        }

        KuponKodu = value.Kod;
        KuponAciklama = value.Aciklama ?? string.Empty;
        KuponYuzde = value.Tur == KuponTuru.Yuzde;
        // Stored amounts are in hundredths: 2550 becomes 25.5, shown with up to two decimals.
        KuponDeger = (value.Deger / 100m).ToString("0.##", Bicim.Tr);
        // Zero shows as empty text, which Kurus turns back into 0 on save.
        KuponAzami = value.AzamiIndirim == 0 ? string.Empty : (value.AzamiIndirim / 100m).ToString("0.##", Bicim.Tr);
        KuponAsgariSepet = value.AsgariSepet == 0 ? string.Empty : (value.AsgariSepet / 100m).ToString("0.##", Bicim.Tr);
        // Converts the stored UTC bounds back to local dates. An end saved as the last tick of a
        // day therefore shows as that same day.
        KuponBaslangic = value.GecerlilikBaslangic?.ToLocalTime().Date;
        KuponBitis = value.GecerlilikBitis?.ToLocalTime().Date;
        KuponSinir = value.KullanimSiniri.ToString(Bicim.Tr);
        KuponMusteriBasinaTek = value.MusteriBasinaTek;
        KuponAktif = value.Aktif;
    }

    partial void OnSeciliDamgaChanged(DamgaKartiTanimi? value)
    {
        if (value is null)
        {
            return;
        }

        DamgaAdi = value.Ad;
        DamgaGereken = value.GerekenDamga.ToString(Bicim.Tr);
        DamgaAktif = value.Aktif;
        // A card matches a choice only when both product and category ids are equal. A card with
        // no matching entry falls back to the first choice, all products.
        DamgaKapsam = Kapsamlar.FirstOrDefault(k => k.UrunId == value.UrunId && k.KategoriId == value.KategoriId)
                      ?? Kapsamlar.FirstOrDefault();
    }

    [RelayCommand]
    public async Task DamgaKaydetAsync()
    {
        // Only checks that the text is an integer; any further range rule is left to the service.
        if (!int.TryParse(DamgaGereken, out var gereken))
        {
            Bildir("Gereken damga sayı olmalıdır.", MesajTuru.Uyari);
            return;
        }

        // With no scope selected, both ids are null, which is the same as the all-products choice.
        var tanim = new DamgaKartiTanimi(SeciliDamga?.Id ?? Guid.Empty, DamgaAdi,
            DamgaKapsam?.UrunId, DamgaKapsam?.KategoriId, gereken, DamgaAktif);
        DamgaKartiTanimi? sonuc = null;
        if (!await CalistirAsync(async () =>
            {
                sonuc = await YetkiyleCalistirAsync(async onaylayan =>
                {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    return await new DamgaServisi(db).KaydetAsync(tanim, Baglam.PersonelId, onaylayan);
                }, Yetki.AyarYonetimi);
            }) || sonuc is null)
        {
            return;
        }

        // Same order as coupon saving: reload first, then report the saved name and count.
        await YukleAsync();
        Bildir($"Damga kartı kaydedildi: {sonuc.Ad} ({sonuc.GerekenDamga} damga = 1 bedava).", MesajTuru.Basari);
    }
}
