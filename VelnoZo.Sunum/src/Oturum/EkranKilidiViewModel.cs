/*
 * Drives a lock screen. KilitleAsync records the lock for the user who was active when this object
 * was built and fills the staff list. The keypad commands build a PIN that is shown only as mask
 * characters, and AcAsync checks it through the identity service. The locker is captured once in
 * the constructor, so later session changes do not move the lock to someone else. When someone
 * other than the locker unlocks, the host can refuse through KullaniciDegisebilir; on success the
 * session switches to that person. Success sets Acildi and raises KilitAcildi, while Mesgul blocks
 * digit entry and the unlock command during a check.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data.Ortak;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Oturum;

/// <summary>
/// Ekran kilidi: kilitleyen kişi kendi PIN'iyle açar; başka bir personel açarsa oturum ona geçer.
/// Kilitleme kimlik servisine kaydedilir, kilit ekranında işletme adı gösterilir.
/// </summary>
public sealed partial class EkranKilidiViewModel : ObservableObject
{

    public const char MaskeKarakteri = '●';

    private readonly IKimlikDogrulama _kimlik;
    private readonly IOturumServisi _oturum;
    private readonly TimeProvider _zaman;
    /// <summary>
    /// Null when nobody was signed in at construction; every unlock then counts as a user change,
    /// and Guid.Empty is sent as the locker id.
    /// </summary>
    private readonly AktifKullanici? _kilitleyen;

    [ObservableProperty]
    private VelnoZo.Servisler.Oturum.PersonelOzeti? _seciliPersonel;

    [ObservableProperty]
    private string _kullaniciKodu;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HataVar))]
    private string? _hata;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AcCommand))]
    private bool _mesgul;

    public string KullaniciDegisimEngeli { get; set; } = "Açık satış var: kilidi önce satışı başlatan kişi açmalı (satışı tamamlayıp ya da beklemeye alıp sonra kullanıcı değiştirin).";
    /// <summary>
    /// Farklı kullanıcıyla açmadan önce sorulur; false dönerse (ör. açık satış varken) izin verilmez.
    /// </summary>
    public Func<bool>? KullaniciDegisebilir { get; set; }

    /// <summary>Kilit ekranındaki personel listesi.</summary>
    public ObservableCollection<VelnoZo.Servisler.Oturum.PersonelOzeti> Personeller { get; } = [];
    /// <summary>
    /// Holds one mask character per digit; Acilabilir reads its length, so Maske must run after
    /// every change to _pin or the unlock command's state goes stale.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AcCommand))]
    private string _pinMaskesi = string.Empty;

    /// <summary>Girilen PIN; ekranda yalnız maskesi görünür.</summary>
    private string _pin = string.Empty;

    public EkranKilidiViewModel(IKimlikDogrulama kimlik, IOturumServisi oturum, string isletmeAdi, TimeProvider? zaman = null)
    {
        _kimlik = kimlik ?? throw new ArgumentNullException(nameof(kimlik));
        _oturum = oturum ?? throw new ArgumentNullException(nameof(oturum));
        _zaman = zaman ?? TimeProvider.System;

        // Kilitleyen, kilit anındaki aktif kullanıcıdır; KilitleyenMetni bunu gösterir.
        _kilitleyen = oturum.Aktif;

        // A blank name falls back to "VelnoZo", and "  Cafe " is shown as "Cafe".
        IsletmeAdi = string.IsNullOrWhiteSpace(isletmeAdi) ? "VelnoZo" : isletmeAdi.Trim();
        // Defaults to the locker's code, so the locker only needs to type a PIN.
        _kullaniciKodu = _kilitleyen?.KullaniciKodu ?? string.Empty;
        SaatiGuncelle();
    }

    /// <summary>Listeden personel seçilince kullanıcı kodu ona geçer; girilen PIN ve hata temizlenir.</summary>
    partial void OnSeciliPersonelChanged(VelnoZo.Servisler.Oturum.PersonelOzeti? value)
    {
        // A null selection keeps whatever code was typed, but the PIN and error are still cleared.
        if (value is not null)
        {
            KullaniciKodu = value.KullaniciKodu;
        }

        PinTemizle();
        Hata = null;
    }

    /// <summary>Kilit ekranında gösterilen işletme adı.</summary>
    public string IsletmeAdi { get; }

    public string KilitleyenMetni => _kilitleyen is not null ? $"Ekran kilitli · {_kilitleyen.AdSoyad}" : "Ekran kilitli";

    [ObservableProperty]
    private string _saatMetni = string.Empty;

    [ObservableProperty]
    private string _tarihMetni = string.Empty;

    public bool HataVar => !string.IsNullOrEmpty(Hata);

    public bool Acildi { get; private set; }
    public bool KullaniciDegisti { get; private set; }

    /// <summary>
    /// Kilit başarıyla açıldığında tetiklenir.
    /// </summary>
    public event EventHandler? KilitAcildi;

    /// <summary>Saati ve tarihi şimdiki yerel zamana göre yeniler.</summary>
    public void SaatiGuncelle()
    {
        DateTimeOffset simdi = _zaman.GetLocalNow();
        SaatMetni = simdi.ToString("HH:mm", Bicim.Tr);
        TarihMetni = simdi.ToString("d MMMM yyyy, dddd", Bicim.Tr);
    }

    /// <summary>Kilitlemeyi kaydeder ve kilit ekranı için aktif personel listesini yükler.</summary>
    public async Task KilitleAsync(int? otomatikDakika = null)
    {
        // Without a locker nothing is recorded, but the staff list below is still loaded.
        if (_kilitleyen is not null)
        {
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the collection updates
                // that follow run there.
                await _kimlik.EkranKilitlendiAsync(_kilitleyen.PersonelId, otomatikDakika).ConfigureAwait(true);
            }
            catch (Exception)
            {
                // Kayıt hatası kilidi engellemez.
            }
        }

        // Kilit ekranı personel listesi/PIN — kullanıcı değişimi aynı pencerede.
        try
        {
            IReadOnlyList<VelnoZo.Servisler.Oturum.PersonelOzeti> personeller =
                await _kimlik.AktifPersonelleriListeleAsync().ConfigureAwait(true);
            Personeller.Clear();
            foreach (VelnoZo.Servisler.Oturum.PersonelOzeti p in personeller)
            {
                Personeller.Add(p);
            }

            // This runs OnSeciliPersonelChanged, which sets the code and clears the PIN; if the
            // locker is not in the list, the selection becomes null and the typed code stays.
            SeciliPersonel = Personeller.FirstOrDefault(p => p.Id == _kilitleyen?.PersonelId);
        }
        catch (Exception)
        {
            // Liste yüklenemezse elle kullanıcı kodu/PIN girişi kalır.
        }
    }

    [RelayCommand]
    public void Rakam(string? rakam)
    {
        // Only a single ASCII digit is accepted, so "12" or a non-ASCII digit is ignored.
        if (Mesgul || string.IsNullOrEmpty(rakam) || rakam.Length != 1 || !char.IsAsciiDigit(rakam[0]))
        {
            return;
        }

        // Extra digits past PinOzetleyici.EnUzunPin are dropped without an error.
        if (_pin.Length >= PinOzetleyici.EnUzunPin)
        {
            return;
        }

        _pin += rakam;
        Hata = null;
        Maske();
    }

    [RelayCommand]
    public void GeriSil()
    {
        if (_pin.Length == 0)
        {
            return;
        }

        _pin = _pin[..^1];
        Maske();
    }

    [RelayCommand]
    public void Temizle()
    {
        PinTemizle();
        Hata = null;
    }

    private bool Acilabilir() => !Mesgul && PinMaskesi.Length > 0;

    [RelayCommand(CanExecute = nameof(Acilabilir))]
    public async Task AcAsync()
    {
        // Repeats the CanExecute check because the method is public and can be called directly.
        if (Mesgul)
        {
            return;
        }

        string kullaniciKodu = (KullaniciKodu ?? string.Empty).Trim();
        if (kullaniciKodu.Length == 0)
        {
            Hata = "Personel seçin veya kullanıcı kodunu yazın.";
            return;
        }

        // The typed digits are kept here, so the user can continue typing instead of starting
        // over.
        if (_pin.Length < PinOzetleyici.EnKisaPin)
        {
            Hata = "PIN en az 4 haneli olmalıdır.";
            return;
        }

        string pin = _pin;

        // The field is wiped before any check, so a refused or failed attempt always needs
        // retyping; the local copy is what gets sent.
        PinTemizle();

        // The case-insensitive match means "ali" and "ALI" both count as the locker. The veto is
        // asked only when a locker exists, and a null delegate allows the change.
        if (_kilitleyen is null || !string.Equals(kullaniciKodu, _kilitleyen.KullaniciKodu, StringComparison.OrdinalIgnoreCase))
        {
            // Kilitleyenden farklı kullanıcıyla açmadan önce kullanıcı değişimine izin olup olmadığı sorulur.
            if (_kilitleyen is not null && KullaniciDegisebilir?.Invoke() == false)
            {
                Hata = KullaniciDegisimEngeli;
                return;
            }
        }

        // Disables AcCommand through NotifyCanExecuteChangedFor; the finally block resets it even
        // when the service throws.
        Mesgul = true;
        try
        {
            VelnoZo.Servisler.Oturum.GirisSonucu sonuc = await _kimlik.EkranKilidiAcAsync(
                kullaniciKodu, pin, _kilitleyen?.PersonelId ?? Guid.Empty).ConfigureAwait(true);

            if (!sonuc.Basarili)
            {
                Hata = sonuc.Hata ?? "Kilit açılamadı.";
                return;
            }

            // Açan kişi kilitleyen değilse aktif oturum onun kimliğine geçer.
            VelnoZo.Servisler.Oturum.GirisBilgisi kullanici = sonuc.Kullanici;
            // Compares the authenticated PersonelId rather than the typed code, so the session
            // changes only when a different person actually signed in.
            if (_kilitleyen is null || kullanici.PersonelId != _kilitleyen.PersonelId)
            {
                _oturum.GirisYap(GirisBilgisiDonusumu.AktifKullaniciya(kullanici));
                KullaniciDegisti = true;
            }

            Hata = null;
            Acildi = true;
            // Raised after Acildi and KullaniciDegisti are set, so handlers can read them.
            KilitAcildi?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception ex)
        {
            // Service exceptions are shown to the user with their message instead of leaving the
            // command.
            Hata = "Kilit açılırken hata: " + ex.Message;
        }
        finally
        {
            Mesgul = false;
        }
    }

    private void PinTemizle()
    {
        _pin = string.Empty;
        Maske();
    }

    /// <summary>
    /// Three digits give "●●●".
    /// </summary>
    private void Maske() => PinMaskesi = new string(MaskeKarakteri, _pin.Length);
}
