/*
 * Drives a staff-plus-PIN login screen: a staff list loaded from the identity service, a user code
 * that can be typed or picked from that list, and a PIN built digit by digit behind a mask. Typing
 * a code and picking a person keep each other in sync, guarded by a flag so a code match does not
 * wipe the PIN. Login sends the trimmed code and PIN to the identity service. If the account still
 * uses the setup default PIN, it must be changed through the optional dialog before the session
 * opens and the app moves to the screen-selection view.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data.Ortak;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Oturum;

/// <summary>
/// Personel + PIN giriş ekranının durumu. PIN tuş takımı maskeli gösterilir.
/// </summary>
public sealed partial class GirisViewModel : ObservableObject
{
    public const char MaskeKarakteri = '●';
    public const string PinDegistirBasligi = "PIN'inizi Değiştirin";

    private readonly IKimlikDogrulama _kimlik;
    private readonly IOturumServisi _oturum;
    private readonly IGezinmeServisi _gezinme;
    private readonly string? _varsayilanKod;
    private readonly IPinGirisDiyalogu? _pinDiyalogu;
    /// <summary>
    /// True only while KodlaEslestir assigns SeciliPersonel, so OnSeciliPersonelChanged keeps the
    /// typed PIN and error instead of clearing them.
    /// </summary>
    private bool _koddanEslesiyor;

    public GirisViewModel(IKimlikDogrulama kimlik, IOturumServisi oturum,
                          IGezinmeServisi gezinme, string? varsayilanKod = null,
                          IPinGirisDiyalogu? pinDiyalogu = null)
    {
        _kimlik = kimlik;
        _oturum = oturum;
        _gezinme = gezinme;
        // Blank or whitespace defaults become null, so YukleAsync never fills the code with an
        // empty value.
        _varsayilanKod = string.IsNullOrWhiteSpace(varsayilanKod) ? null : varsayilanKod.Trim();
        _pinDiyalogu = pinDiyalogu;
    }

    public ObservableCollection<PersonelOzeti> Personeller { get; } = [];

    [ObservableProperty]
    private bool _listeYukleniyor;

    [ObservableProperty]
    private PersonelOzeti? _seciliPersonel;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(GirisCommand))]
    private string _kullaniciKodu = string.Empty;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HataVar))]
    private string? _hata;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(GirisCommand))]
    private bool _mesgul;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(GirisCommand))]
    private string _pinMaskesi = string.Empty;

    /// <summary>
    /// The digits live only in this plain field, so MaskeyiGuncelle must raise the dependent
    /// notifications by hand.
    /// </summary>
    private string _pin = string.Empty;

    partial void OnSeciliPersonelChanged(PersonelOzeti? value)
    {
        // Ordinal comparison avoids a redundant write; when one happens, it re-enters
        // KodlaEslestir, which finds the same person by reference and stops there.
        if (value is not null && !string.Equals(KullaniciKodu, value.KullaniciKodu, StringComparison.Ordinal))
            KullaniciKodu = value.KullaniciKodu;
        // A pick from the list clears the PIN and error, but a match produced by typing the code
        // leaves them as they are.
        if (!_koddanEslesiyor)
        {
            PinTemizle();
            Hata = null;
        }
        OnPropertyChanged(nameof(SeciliPersonelMetni));
    }

    partial void OnKullaniciKoduChanged(string value) => KodlaEslestir();

    private async Task<bool> VarsayilanPiniDegistirAsync(GirisBilgisi k, string mevcutPin)
    {
        if (_pinDiyalogu is null)
        {
            Hata = "Varsayılan PIN'le giriş yapılamaz. " + "Yöneticinizden PIN'inizi sıfırlamasını isteyin.";
            return false;
        }

        string? sonHata = null;
        while (true)
        {
            // Any previous mismatch or service error is shown inside the next prompt instead of on
            // the screen.
            string? yeni = await _pinDiyalogu.YeniPinIsteAsync(
                PinDegistirBasligi,
                $"{k.AdSoyad}, kurulumdaki varsayılan PIN'le giriş yaptınız. " +
                "Devam etmek için kendinize yeni bir PIN belirleyin.",
                k.KullaniciKodu,
                hata: sonHata);
            // Cancelling either prompt leaves the loop and ends at the generic refusal below.
            if (yeni is null) break;

            string? onay = await _pinDiyalogu.YeniPinIsteAsync(
                PinDegistirBasligi, "Yeni PIN'i doğrulamak için tekrar girin.",
                k.KullaniciKodu, hata: null);
            if (onay is null) break;
            if (!string.Equals(yeni, onay, StringComparison.Ordinal))
            {
                sonHata = "İki PIN aynı değil. Yeniden deneyin.";
                continue;
            }

            try
            {
                await _kimlik.PinDegistirAsync(k.PersonelId, mevcutPin, yeni);
                return true;
            }
            catch (KimlikIslemException ex) when (ex.Kod == KimlikHataKodu.VarsayilanPinKisitli)
            {   // Kısıt aşılırsa diyaloğu döndürmek sonsuz döngü olur.
                Hata = ex.Message;
                return false;
            }
            catch (KimlikIslemException ex)
            {
                // Other identity errors repeat the prompt with the message, for example when the
                // new PIN is rejected.
                sonHata = ex.Message;
            }
        }

        Hata = "Varsayılan PIN değiştirilmeden giriş yapılamaz.";
        return false;
    }

    public bool HataVar => !string.IsNullOrEmpty(Hata);
    public int PinUzunlugu => _pin.Length;

    public string SeciliPersonelMetni => SeciliPersonel is { } p
        ? $"{p.AdSoyad} ({p.RolAdi})"
        : (string.IsNullOrWhiteSpace(KullaniciKodu)
            ? "Personel seçin veya kullanıcı kodunu yazın"
            : $"Kullanıcı kodu: {KullaniciKodu.Trim()}");

    private void KodlaEslestir()
    {
        // Matching trims and ignores case, so typing " ab12 " selects a person whose code is
        // "AB12"; with no match the selection becomes null and the typed code stays.
        var eslesen = Personeller.FirstOrDefault(p =>
            string.Equals(p.KullaniciKodu, KullaniciKodu?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (!ReferenceEquals(eslesen, SeciliPersonel))
        {
            _koddanEslesiyor = true;
            try { SeciliPersonel = eslesen; }
            finally { _koddanEslesiyor = false; }
        }
        OnPropertyChanged(nameof(SeciliPersonelMetni));
    }

    [RelayCommand]
    public async Task YukleAsync()
    {
        try
        {
            ListeYukleniyor = true;
            var liste = await _kimlik.AktifPersonelleriListeleAsync();
            Personeller.Clear();
            foreach (var p in liste) Personeller.Add(p);

            // The default code is applied only when the field is empty; otherwise the list is
            // re-matched because its objects are new and the old selection reference no longer
            // appears in it.
            if (_varsayilanKod is not null && string.IsNullOrEmpty(KullaniciKodu))
                KullaniciKodu = _varsayilanKod;
            else
                KodlaEslestir();
        }
        catch (Exception ex) { Hata = "Personel listesi yüklenemedi: " + ex.Message; }
        finally { ListeYukleniyor = false; }
    }

    [RelayCommand]
    private void PersonelSec(PersonelOzeti? personel)
    {
        if (personel is not null) SeciliPersonel = personel;
    }

    [RelayCommand]
    public void Rakam(string rakam)
    {
        // Only a single ASCII digit is accepted, and nothing is accepted while a login is running.
        if (Mesgul || string.IsNullOrEmpty(rakam) || rakam.Length != 1 || !char.IsAsciiDigit(rakam[0]))
            return;
        if (_pin.Length >= PinOzetleyici.EnUzunPin) return;
        _pin += rakam;
        Hata = null;
        MaskeyiGuncelle();
    }

    [RelayCommand]
    public void GeriSil()
    {
        if (_pin.Length == 0) return;
        _pin = _pin[..^1];
        MaskeyiGuncelle();
    }

    [RelayCommand]
    public void Temizle()
    {
        PinTemizle();
        Hata = null;
    }

    /// <summary>
    /// Only checks that some PIN exists; the minimum length is enforced inside GirisAsync so the
    /// user gets an error message.
    /// </summary>
    private bool GirisYapilabilir() => !Mesgul
        && !string.IsNullOrWhiteSpace(KullaniciKodu)
        && _pin.Length > 0;

    [RelayCommand(CanExecute = nameof(GirisYapilabilir))]
    public async Task GirisAsync()
    {
        // Repeated here because the method is public and can be called without going through the
        // command's CanExecute check.
        if (Mesgul) return;
        if (string.IsNullOrWhiteSpace(KullaniciKodu))
        {
            Hata = "Personel seçin veya kullanıcı kodunu yazın.";
            return;
        }
        if (_pin.Length < PinOzetleyici.EnKisaPin)
        {
            Hata = "PIN en az 4 haneli olmalıdır.";
            return;
        }

        // The PIN is copied and then cleared before any await, so after a failed login the user
        // has to enter it again.
        var pin = _pin;
        PinTemizle(); // PIN bellekte/maskede sabit tutulmaz
        Mesgul = true;
        try
        {
            var sonuc = await _kimlik.GirisAsync(KullaniciKodu.Trim(), pin);
            if (!sonuc.Basarili)
            {
                Hata = sonuc.Hata ?? "Giriş yapılamadı.";
                return;
            }
            Hata = null;

            // Kurulumdaki varsayılan PIN'le giriş: devam etmek, PIN'i değiştirmeye bağlı.
            if (sonuc.Kullanici.PinDegistirilmeli && !await VarsayilanPiniDegistirAsync(sonuc.Kullanici, pin))
                return;

            _oturum.GirisYap(GirisBilgisiDonusumu.AktifKullaniciya(sonuc.Kullanici));
            await _gezinme.GitAsync(Ekran.EkranSecimi);
        }
        catch (Exception ex) { Hata = "Giriş sırasında hata: " + ex.Message; }
        finally { Mesgul = false; }
    }

    private void PinTemizle()
    {
        _pin = string.Empty;
        MaskeyiGuncelle();
    }

    private void MaskeyiGuncelle()
    {
        // For example, three digits give "●●●". PinUzunlugu and the command state are raised here
        // because _pin is not an observable property.
        PinMaskesi = new string(MaskeKarakteri, _pin.Length);
        OnPropertyChanged(nameof(PinUzunlugu));
        GirisCommand.NotifyCanExecuteChanged();
    }
}
