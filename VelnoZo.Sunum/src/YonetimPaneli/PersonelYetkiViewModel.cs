/*
 * View model for the admin panel section that manages staff and roles on two tabs. Each operation
 * opens its own database context, calls PersonelYonetimServisi or KimlikDogrulamaServisi inside
 * CalistirAsync, and reloads both lists afterwards. Picking a row in a list fills the matching
 * form, and the "new" commands clear it. Saves send a request id that is renewed only after a
 * successful save or a fresh form, together with the loaded version when the record already
 * exists. A role's maximum discount is kept as an integer in hundredths of a percent.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Personel ve rol yönetimi. Personelle giriş kodu + PIN ile yapılır.</summary>
public sealed partial class PersonelYetkiViewModel : YonetimBolumu
{
    public const string SonrakiGiristeNotu = "Yetki ve rol değişiklikleri ilgili personelin bir SONRAKİ girişinde geçerli olur.";

    /// <summary>
    /// True only while RolFormunuDoldur sets the checkboxes, so YetkiDegisti does not raise a count
    /// change for every box; a single notification is raised once filling ends.
    /// </summary>
    private bool _formDolduruluyor;
    /// <summary>
    /// Unfiltered staff list from the last reload; Personeller is rebuilt from it whenever the
    /// search text changes.
    /// </summary>
    private List<PersonelKarti> _tumPersonel = new();
    /// <summary>
    /// The same id is sent again if a save fails and is retried, and it changes only after a
    /// successful save or YeniPersonel.
    /// </summary>
    private Guid _personelIstekId = UuidV7.Yeni();
    private Guid _rolIstekId = UuidV7.Yeni();

    public ObservableCollection<PersonelSatiri> Personeller { get; } = new();
    public ObservableCollection<RolSatiri> Roller { get; } = new();
    public ObservableCollection<YetkiGrubu> YetkiGruplari { get; } = new();
    internal List<YetkiSecimi> TumYetkiler { get; } = new();

    public PersonelYetkiViewModel(YonetimBaglami baglam) : base(baglam)
    {
        // Each YetkiSecimi instance is placed in both its group and the flat TumYetkiler list, so
        // a box ticked in the grouped UI also counts toward the selected total and is included in
        // the save request.
        foreach (var grup in YetkiKatalogu.Tumu.GroupBy(b => b.Grup))
        {
            var yetkiler = grup.Select(b => new YetkiSecimi(b)).ToList();
            YetkiGruplari.Add(new YetkiGrubu(grup.Key, yetkiler));
            TumYetkiler.AddRange(yetkiler);
        }
    }

    public override string Baslik => "Personel & Yetkiler";
    public string Not => SonrakiGiristeNotu;

    // Sekme 1 — personel
    [ObservableProperty] private int _seciliSekme;
    [ObservableProperty] private string _personelArama = string.Empty;
    [ObservableProperty] private PersonelSatiri? _seciliPersonel;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(PersonelKartBasligi))]
    private bool _personelYeniMi = true;

    [ObservableProperty] private Guid? _personelId;
    [ObservableProperty] private long _personelSurum;
    [ObservableProperty] private string _personelAd = string.Empty;
    [ObservableProperty] private string _personelKod = string.Empty;
    [ObservableProperty] private RolSatiri? _personelRol;
    [ObservableProperty] private bool _personelAktif = true;
    [ObservableProperty] private string _yeniPin = string.Empty;
    [ObservableProperty] private string _yeniPinTekrar = string.Empty;

    // Sekme 2 — roller
    [ObservableProperty] private RolSatiri? _seciliRol;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(RolKartBasligi))]
    private bool _rolYeniMi = true;

    [ObservableProperty] private Guid? _rolId;
    [ObservableProperty] private long _rolSurum;
    [ObservableProperty] private string _rolAd = string.Empty;
    [ObservableProperty] private string _rolAciklama = string.Empty;
    [ObservableProperty] private string _rolIndirimMetni = "0";

    public string PersonelKartBasligi => PersonelYeniMi ? "Yeni personel" : "Personel kartı";
    public string RolKartBasligi => RolYeniMi ? "Yeni rol" : "Rol ve yetkileri";
    /// <summary>
    /// Computed on every read, so code that changes Secili must raise this property's change event
    /// itself.
    /// </summary>
    public int SeciliYetkiSayisi => TumYetkiler.Count(y => y.Secili);

    public override async Task YukleAsync() => await CalistirAsync(async () =>
    {
        await ListeleriYenileAsync();
        // After a reload the open forms are filled again from fresh rows, so the version sent on
        // the next save matches the database; if the record is gone, the form is left as it was.
        if (!PersonelYeniMi && PersonelId is { } pid && _tumPersonel.FirstOrDefault(x => x.PersonelId == pid) is { } p)
            PersonelFormunuDoldur(p);
        if (!RolYeniMi && RolId is { } rid && Roller.FirstOrDefault(x => x.RolId == rid) is { } r)
            RolFormunuDoldur(r);
        // A new staff form defaults to the first non-manager role, then to any role, and stays
        // null when no roles exist.
        if (PersonelYeniMi && PersonelRol is null)
            PersonelRol = Roller.FirstOrDefault(x => !x.YoneticiMi) ?? Roller.FirstOrDefault();
    });

    private async Task ListeleriYenileAsync()
    {
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        var servis = new PersonelYonetimServisi(db);
        var roller = await servis.RolleriListeleAsync();
        var personel = await servis.PersonelleriListeleAsync();
        _tumPersonel = personel.ToList();
        // Roller is filled with new RolSatiri objects, so the chosen PersonelRol is pointed back
        // to the matching new instance by id; it becomes null if that role no longer exists.
        Roller.Clear();
        foreach (var r in roller) Roller.Add(new RolSatiri(r));
        PersonelListesiniSuz();
        if (PersonelRol is { } secili)
            PersonelRol = Roller.FirstOrDefault(r => r.RolId == secili.RolId);
    }

    partial void OnPersonelAramaChanged(string value) => PersonelListesiniSuz();
    partial void OnSeciliPersonelChanged(PersonelSatiri? value)
    {
        if (value is not null) PersonelFormunuDoldur(value.Kart);
    }

    private void PersonelListesiniSuz()
    {
        Personeller.Clear();
        // A person is kept only when every word of the search appears somewhere in their name,
        // login code and role name combined.
        foreach (var p in _tumPersonel.Where(p => TurkceArama.TumKelimelerIcinde(
                     $"{p.AdSoyad} {p.KullaniciKodu} {p.RolAdi}", PersonelArama)))
            Personeller.Add(new PersonelSatiri(p));
    }

    private void PersonelFormunuDoldur(PersonelKarti k)
    {
        PersonelYeniMi = false;
        PersonelId = k.PersonelId;
        PersonelSurum = k.Surum;
        PersonelAd = k.AdSoyad;
        PersonelKod = k.KullaniciKodu;
        PersonelRol = Roller.FirstOrDefault(r => r.RolId == k.RolId);
        PersonelAktif = k.Aktif;
        // PIN fields are cleared because a PIN is sent only for new staff; existing staff change
        // it through PinSifirlaAsync.
        YeniPin = YeniPinTekrar = string.Empty;
    }

    [RelayCommand]
    public void YeniPersonel()
    {
        // Cleared first; OnSeciliPersonelChanged ignores null, so the form is not refilled from
        // the old row.
        SeciliPersonel = null;
        PersonelYeniMi = true;
        PersonelId = null;
        PersonelSurum = 0;
        PersonelAd = PersonelKod = string.Empty;
        PersonelRol = Roller.FirstOrDefault(r => !r.YoneticiMi) ?? Roller.FirstOrDefault();
        PersonelAktif = true;
        YeniPin = YeniPinTekrar = string.Empty;
        _personelIstekId = UuidV7.Yeni();
        Bildir("Yeni personelin bilgilerini ve ilk PIN'ini girin.", MesajTuru.Bilgi);
    }

    [RelayCommand]
    public async Task<bool> PersonelKaydetAsync()
    {
        if (PersonelRol is null) { Bildir("Personel için bir rol seçin.", MesajTuru.Uyari); return false; }
        // PIN checks apply only to new staff; an existing person's PIN is not part of this save.
        if (PersonelYeniMi && !PinlerUyumluMu()) return false;

        PersonelKarti? kart = null;
        // Fails when CalistirAsync reports an error or the service returns no card.
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new PersonelYonetimServisi(db);
            kart = await servis.PersonelKaydetAsync(new PersonelKaydetIstegi
            {
                IstekId = _personelIstekId,
                PersonelId = PersonelYeniMi ? null : PersonelId,
                BeklenenSurum = PersonelYeniMi ? null : PersonelSurum,
                AdSoyad = PersonelAd,
                KullaniciKodu = PersonelKod,
                RolId = PersonelRol.RolId,
                Aktif = PersonelAktif,
                Pin = PersonelYeniMi ? YeniPin : null,
                YapanPersonelId = Baglam.PersonelId,
                KasaId = Baglam.KasaId,
            });
            // The reload runs inside the same CalistirAsync call, so a reload error also makes the
            // save return false.
            await ListeleriYenileAsync();
        }) || kart is null)
            return false;

        // Captured before PersonelFormunuDoldur sets PersonelYeniMi to false, so the message can
        // still say whether a person was added or updated.
        var yeniydi = PersonelYeniMi;
        _personelIstekId = UuidV7.Yeni();
        // This may be null when the search filter hides the saved person; the form is still filled
        // from the returned card on the next line.
        SeciliPersonel = Personeller.FirstOrDefault(p => p.PersonelId == kart.PersonelId);
        PersonelFormunuDoldur(kart);
        Bildir(yeniydi
            ? $"{kart.AdSoyad} ({kart.KullaniciKodu}) eklendi. Kod ve PIN ile giriş yapabilir."
            : $"{kart.AdSoyad} kaydedildi. {SonrakiGiristeNotu}", MesajTuru.Basari);
        return true;
    }

    [RelayCommand]
    public async Task<bool> PinSifirlaAsync()
    {
        // A PIN reset needs an existing staff member, not a blank new form.
        if (PersonelYeniMi || PersonelId is not { } id)
        {
            Bildir("PIN sıfırlamak için listeden bir personel seçin.", MesajTuru.Uyari);
            return false;
        }

        if (!PinlerUyumluMu()) return false;
        if (!await Baglam.Diyalog.OnaylaAsync("PIN Sıfırla", $"{PersonelAd} ({PersonelKod}) personelinin PIN'i değiştirilsin mi?"))
            return false;

        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new KimlikDogrulamaServisi(db, Baglam.Kilit);
            // The acting user's id from Baglam is passed first and the target person's id second.
            await servis.PinSifirlaAsync(Baglam.PersonelId, id, YeniPin,
                Baglam.KasaId);
            await ListeleriYenileAsync();
        }))
            return false;

        // PIN fields are cleared only on success, so the user can correct them after a failure.
        YeniPin = YeniPinTekrar = string.Empty;
        Bildir($"{PersonelAd} personelinin PIN'i değiştirildi ve varsa giriş kilidi kaldırıldı.", MesajTuru.Basari);
        return true;
    }

    private bool PinlerUyumluMu()
    {
        // The warning text gives the rule as 4 to 8 characters, digits only.
        if (!PinOzetleyici.PinGecerliMi(YeniPin))
        {
            Bildir("PIN 4-8 haneli olmalı ve yalnızca rakamlardan oluşmalıdır.", MesajTuru.Uyari);
            return false;
        }
        // An ordinal comparison requires the two entries to match character for character.
        if (!string.Equals(YeniPin, YeniPinTekrar, StringComparison.Ordinal))
        {
            Bildir("PIN ve PIN tekrarı aynı değil.", MesajTuru.Uyari);
            return false;
        }
        return true;
    }

    partial void OnSeciliRolChanged(RolSatiri? value)
    {
        if (value is not null) RolFormunuDoldur(value);
    }

    private void RolFormunuDoldur(RolSatiri r)
    {
        _formDolduruluyor = true;
        RolYeniMi = false;
        RolId = r.RolId;
        RolSurum = r.Ozet.Surum;
        RolAd = r.Ad;
        RolAciklama = r.Aciklama;
        // The stored rate is in hundredths of a percent, for example 1250 becomes 12.5 and is
        // shown with at most two decimals in the Bicim.Tr format.
        RolIndirimMetni = (r.Ozet.MaksIndirimOrani / 100.0).ToString("0.##", Bicim.Tr);
        var mevcut = r.Ozet.Yetkiler.ToHashSet();
        foreach (var y in TumYetkiler)
            y.Secili = mevcut.Contains(y.Yetki);
        _formDolduruluyor = false;
        // One count notification is raised here, since YetkiDegisti stays silent while the flag is
        // set.
        OnPropertyChanged(nameof(SeciliYetkiSayisi));
    }

    [RelayCommand]
    public void YeniRol()
    {
        SeciliRol = null;
        RolYeniMi = true;
        RolId = null;
        RolSurum = 0;
        RolAd = RolAciklama = string.Empty;
        RolIndirimMetni = "0";
        // Every box is unticked so that a new role starts with no permissions.
        foreach (var y in TumYetkiler) y.Secili = false;
        OnPropertyChanged(nameof(SeciliYetkiSayisi));
        _rolIstekId = UuidV7.Yeni();
        Bildir("Rolün adını girin ve vereceğiniz yetkileri işaretleyin.", MesajTuru.Bilgi);
    }

    [RelayCommand]
    public void TumunuSec() => HepsiniAyarla(true);

    [RelayCommand]
    public void Temizle() => HepsiniAyarla(false);

    private void HepsiniAyarla(bool secili)
    {
        foreach (var y in TumYetkiler) y.Secili = secili;
        OnPropertyChanged(nameof(SeciliYetkiSayisi));
    }

    [RelayCommand]
    public void YetkiDegisti()
    {
        // Toggles made by the user update the count; toggles made by form filling are skipped.
        if (!_formDolduruluyor) OnPropertyChanged(nameof(SeciliYetkiSayisi));
    }

    [RelayCommand]
    public async Task<bool> RolKaydetAsync()
    {
        // The discount is parsed before anything else, so bad input never reaches the database.
        var oran = OranCoz(RolIndirimMetni);
        if (oran is null)
        {
            Bildir("Azami indirim % 0 ile 100 arasında bir sayı olmalıdır (ör. 5 ya da 12,5).", MesajTuru.Uyari);
            return false;
        }

        RolOzeti? rol = null;
        var a = Baglam.Oturum.Aktif;
        // Checks, against the staff list from before the save, whether the signed-in user holds
        // the role being edited, so the success message can ask them to sign in again; this is
        // always false for a new role.
        var kendiRolum = !RolYeniMi && a is not null
            && _tumPersonel.Any(p => p.PersonelId == a.PersonelId && p.RolId == RolId);

        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new PersonelYonetimServisi(db);
            rol = await servis.RolKaydetAsync(new RolKaydetIstegi
            {
                IstekId = _rolIstekId,
                RolId = RolYeniMi ? null : RolId,
                BeklenenSurum = RolYeniMi ? null : RolSurum,
                Ad = RolAd,
                Aciklama = RolAciklama,
                MaksIndirimOrani = oran.Value,
                Yetkiler = TumYetkiler.Where(y => y.Secili).Select(y => y.Yetki).ToList(),
                YapanPersonelId = Baglam.PersonelId,
                KasaId = Baglam.KasaId,
            });
            await ListeleriYenileAsync();
        }) || rol is null)
            return false;

        _rolIstekId = UuidV7.Yeni();
        SeciliRol = Roller.FirstOrDefault(r => r.RolId == rol.RolId);
        // The role form is refilled from the reloaded row so its version and permissions match
        // what was stored.
        if (SeciliRol is not null) RolFormunuDoldur(SeciliRol);
        Bildir($"'{rol.Ad}' rolü kaydedildi ({rol.Yetkiler.Count} yetki). {SonrakiGiristeNotu}"
             + (kendiRolum ? " Kendi rolünüzü değiştirdiniz: yeni yetkileriniz için çıkış yapıp yeniden girin." : ""),
            MesajTuru.Basari);
        return true;
    }

    [RelayCommand]
    public async Task<bool> RolSilAsync()
    {
        if (RolYeniMi || RolId is not { } id)
        {
            Bildir("Silmek için listeden bir rol seçin.", MesajTuru.Uyari);
            return false;
        }
        if (!await Baglam.Diyalog.OnaylaAsync("Rol Sil", $"'{RolAd}' rolü silinsin mi?")) return false;

        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new PersonelYonetimServisi(db);
            await servis.RolSilAsync(id, Baglam.PersonelId, Baglam.KasaId);
            await ListeleriYenileAsync();
        }))
            return false;

        // The name is kept because YeniRol clears RolAd before the message is built.
        var eski = RolAd;
        YeniRol();
        Bildir($"'{eski}' rolü silindi.", MesajTuru.Basari);
        return true;
    }

    /// <summary>Yüzde metnini 0..10000 indirim oranına çevirir; geçersizse null.</summary>
    internal static int? OranCoz(string metin)
    {
        // Only a leading percent sign is removed and a comma becomes a decimal point, for example
        // " %12,5 " becomes "12.5". A trailing "%" is not removed, so that text fails to parse.
        var temiz = (metin ?? string.Empty).Trim().TrimStart('%').Replace(',', '.');
        // Empty or whitespace-only input means a 0 rate rather than an error.
        if (temiz.Length == 0) return 0;
        if (!decimal.TryParse(temiz, NumberStyles.Number, CultureInfo.InvariantCulture, out var yuzde)) return null;
        // Values outside 0 to 100 are rejected, for example "150" returns null.
        if (yuzde < 0 || yuzde > 100) return null;
        // The percent is scaled by 100 and midpoints round away from zero, for example 12.345
        // becomes 1234.5 and then 1235.
        return (int)Math.Round(yuzde * 100, MidpointRounding.AwayFromZero);
    }
}
