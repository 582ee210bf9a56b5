/*
 * View-model for asking an AI assistant for a VAT rate and showing the answer. SorAsync reads the
 * current product through the supplied delegate, checks the name and date, sends one request and
 * stores the returned suggestion along with its http/https sources. Every display string is
 * computed from Oneri, and the generated change notifications refresh them whenever Oneri is set
 * or cleared. UygulaAsync passes the stored suggestion to the caller's apply delegate and shows
 * the result it returns. The static helpers match a percentage to a catalog option whose Oran is
 * the percentage times 100, so 20 matches 2000.
 */
using System.Collections.ObjectModel;
using VelnoZo.BulutIstemci;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Servisler.KatalogVeCari;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Yapay zekâ KDV asistanı: kullanıcı ürün adını (+kategori, barkod) ve tarihi yazar; kasa buluta
/// sorar ve önerilen KDV oranını, kısa gerekçeyi ve kaynakları gösterir.
/// <para>
/// Öneri <b>bağlayıcı değildir</b>: "Uygula" yalnızca verilen uygulama işlevini çağırır; kaydetmeden
/// önce kullanıcı kontrol eder. Bulut bağlantısı yoksa soru sorulamaz.
/// </para>
/// </summary>
public sealed partial class KdvAsistaniViewModel : ObservableObject
{
    /// <summary>
    /// Exposed to the view through Not, so the warning text is defined in one place.
    /// </summary>
    public const string UyariNotu = "Yapay zekâ önerisidir; kaydetmeden önce kontrol edin.";

    /// <summary>Bulut bağlantısı yok: asistan kullanılamaz.</summary>
    public const string KullanilamiyorMesaji = "KDV asistanı bu kasada kullanılamıyor (VelnoZo bağlantısı yok).";

    /// <summary>
    /// A null assistant makes Kullanilabilir false, and SorAsync then stops with
    /// KullanilamiyorMesaji without calling anything.
    /// </summary>
    private readonly IKdvAsistani? _asistan;
    private readonly Func<KdvUrunBilgisi> _urun;
    /// <summary>
    /// When this is null, the Uygula button is hidden and UygulaCommand can never execute.
    /// </summary>
    private readonly Func<KdvOnerisiDto, Task<(bool Basarili, string Mesaj)>>? _uygula;
    /// <summary>
    /// When this is null, KaynakAc does nothing and KaynakAcilabilir reports false.
    /// </summary>
    private readonly Action<string>? _adresAc;
    private readonly string _sorMetni;

    public KdvAsistaniViewModel(
        IKdvAsistani? asistan, TimeProvider zaman, Func<KdvUrunBilgisi> urun,
        Func<KdvOnerisiDto, Task<(bool Basarili, string Mesaj)>>? uygula = null,
        Action<string>? adresAc = null, string sorMetni = "KDV'yi yapay zekâya sor", string uygulaMetni = "Uygula")
    {
        ArgumentNullException.ThrowIfNull(zaman);
        _asistan = asistan;
        _urun = urun ?? throw new ArgumentNullException(nameof(urun));
        _uygula = uygula;
        _adresAc = adresAc;
        _sorMetni = sorMetni;
        UygulaMetni = uygulaMetni;
        _tarih = zaman.GetLocalNow().Date;   // kasa yerel gününden başlar; kullanıcı değiştirebilir
    }

    public bool Kullanilabilir => _asistan is not null;

    public string SorDugmesiMetni => Soruluyor ? "Soruluyor…" : _sorMetni;
    public string UygulaMetni { get; }
    public string Not => UyariNotu;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SorCommand))]
    private DateTime? _tarih;

    /// <summary>
    /// While true, the button shows "Soruluyor…" and both commands are disabled, so a second
    /// request or an apply cannot start mid-request.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SorDugmesiMetni))]
    [NotifyCanExecuteChangedFor(nameof(SorCommand), nameof(UygulaCommand))]
    private bool _soruluyor;

    /// <summary>
    /// Setting or clearing this raises change notifications for every derived display property and
    /// re-evaluates whether Uygula can run.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OneriVar), nameof(OranMetni), nameof(GuvenMetni),
        nameof(Aciklama), nameof(Dayanak), nameof(OneriTarihiMetni), nameof(UygulaGorunur))]
    [NotifyCanExecuteChangedFor(nameof(UygulaCommand))]
    private KdvOnerisiDto? _oneri;

    public bool OneriVar => Oneri is not null;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HataVar))]
    private string _hataMesaji = string.Empty;
    public bool HataVar => HataMesaji.Length > 0;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(UygulamaMesajiVar))]
    private string _uygulamaMesaji = string.Empty;
    public bool UygulamaMesajiVar => UygulamaMesaji.Length > 0;

    [ObservableProperty]
    private bool _uygulamaBasarili;

    public bool UygulaGorunur => _uygula is not null && Oneri is not null;

    public bool KaynakAcilabilir => _adresAc is not null;

    /// <summary>
    /// With OranYuzde 20 this gives "%20"; with no suggestion it gives an empty string.
    /// </summary>
    public string OranMetni => Oneri is { } a ? $"%{a.OranYuzde}" : string.Empty;
    /// <summary>
    /// Only "yuksek" and "orta" are recognised; any other non-null value, including an empty
    /// string, is shown as low confidence.
    /// </summary>
    public string GuvenMetni => Oneri?.Guven switch { "yuksek" => "Güven: yüksek", "orta" => "Güven: orta", null => string.Empty, _ => "Güven: düşük" };
    public string Aciklama => Oneri?.Aciklama ?? string.Empty;
    public string Dayanak => Oneri?.Dayanak is { Length: > 0 } d ? "Dayanak: " + d : string.Empty;
    public string OneriTarihiMetni => Oneri is { } a ? a.Tarih.ToString("dd.MM.yyyy", Bicim.Tr) + " tarihi için" : string.Empty;

    public ObservableCollection<KdvKaynagiSatiri> Kaynaklar { get; } = [];

    /// <summary>Her yeni soruda eski öneri + kaynaklar + mesajlar silinir.</summary>
    public void Temizle()
    {
        Oneri = null;
        Kaynaklar.Clear();
        HataMesaji = string.Empty;
        UygulamaMesaji = string.Empty;
    }

    [RelayCommand(CanExecute = nameof(SorulabilirMi))]
    public async Task SorAsync()
    {
        // Clearing first means a validation failure or a failed request never leaves the previous
        // answer on screen.
        Temizle();
        if (_asistan is null)
        {
            HataMesaji = KullanilamiyorMesaji;
            return;
        }

        // The product is read at the moment of asking, so the request uses whatever the form holds
        // now.
        var urun = _urun();
        if (string.IsNullOrWhiteSpace(urun.Ad))
        {
            HataMesaji = "Önce ürün adını yazın.";
            return;
        }
        // The time part of the chosen date is dropped when it is converted to DateOnly below.
        if (Tarih is not { } tarih)
        {
            HataMesaji = "Tarih seçin.";
            return;
        }

        // Reset in finally, so the commands are re-enabled even when the request throws.
        Soruluyor = true;
        try
        {
            var yanit = await _asistan.SorAsync(
                new KdvSorusuIstegi(urun.Ad.Trim(), Bos(urun.Kategori), Bos(urun.Barkod), DateOnly.FromDateTime(tarih)));
            if (yanit.Oneri is { } oneri)
            {
                Oneri = oneri;
                // Yalnızca güvenli (https/http) adresler listeye alınır.
                foreach (var k in oneri.Kaynaklar.Where(k => GuvenliAdresMi(k.Url)))
                    Kaynaklar.Add(new KdvKaynagiSatiri(string.IsNullOrWhiteSpace(k.Baslik) ? k.Url : k.Baslik, k.Url));
            }
            else
                HataMesaji = string.IsNullOrWhiteSpace(yanit.Hata)
                    ? "Yapay zekâdan yanıt alınamadı; yeniden deneyin."
                    : yanit.Hata;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            HataMesaji = "Yapay zekâya sorulamadı: " + ex.Message;
        }
        finally
        {
            Soruluyor = false;
        }
    }

    // Uygula, SorCommand gibi Temizle()'yi çağırmaz: önceki öneri ve mesajlar ekranda kalır.
    /// <summary>Bir soru sürerken yeni soru sorulmaz.</summary>
    private bool SorulabilirMi() => !Soruluyor;
    private bool UygulanabilirMi() => !Soruluyor && Oneri is not null && _uygula is not null;

    [RelayCommand(CanExecute = nameof(UygulanabilirMi))]
    public async Task UygulaAsync()
    {
        // Checked again because the command can be invoked directly, not only through CanExecute.
        if (Oneri is not { } oneri || _uygula is null) return;
        // The flag and message come straight from the delegate's result.
        var (basarili, mesaj) = await _uygula(oneri);
        UygulamaBasarili = basarili;
        UygulamaMesaji = mesaj;
    }

    [RelayCommand]
    public void KaynakAc(KdvKaynagiSatiri? kaynak)
    {
        // The scheme is checked again because the row passed in need not come from the filtered
        // Kaynaklar list.
        if (kaynak is not null && GuvenliAdresMi(kaynak.Url))
            _adresAc?.Invoke(kaynak.Url);
    }

    /// <summary>Açılabilecek tek türler: <c>https</c> ve <c>http</c>.</summary>
    public static bool GuvenliAdresMi(string adres) =>
        Uri.TryCreate(adres, UriKind.Absolute, out var uri)
        && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp);

    /// <summary>Önerilen yüzdeyi KDV kataloğundaki seçenekle eşleştirir.</summary>
    public static KatalogSecenegi? SecenekBul(IEnumerable<KatalogSecenegi> secenekler, int oranYuzde) =>
        secenekler.FirstOrDefault(s => s.Oran == oranYuzde * 100);

    /// <summary>Kasada tanımlı olmayan oran için uyarı metni.</summary>
    public static string TanimsizOranMesaji(int oranYuzde) =>
        $"%{oranYuzde} KDV oranı bu kasada tanımlı değil (eski tarihlerin %8 / %18 oranları kasada yoktur); uygulanmadı. KDV'yi listeden elle seçin.";

    /// <summary>
    /// Turns null or whitespace into null and trims everything else, so "  Gıda " becomes "Gıda".
    /// </summary>
    private static string? Bos(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

}
