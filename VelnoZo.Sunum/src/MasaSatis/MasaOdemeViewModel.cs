/*
 * Drives the table payment window. It loads an adisyon into observable item rows and a payment
 * history, then works out the amount to take from either the selected item quantities or the typed
 * amount. The payment goes to MasaSatisServisi through a short-lived DbContext, and the window
 * reloads from the adisyon the service returns. When that adisyon's remaining amount reaches zero,
 * the bill is closed, with one retry under manager approval if the service demands a permission.
 * Mesgul stops payments from overlapping, and KapatIstendi tells the view to close.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>
/// Masa ödeme penceresi: tutar ya da ürün bazlı (kalem seçerek) kısmi ödeme; kalan sıfırlanınca
/// hesap kapanır ve <see cref="KapanisSonucu"/> dolar.
/// </summary>
public sealed partial class MasaOdemeViewModel : ObservableObject
{
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly IOturumServisi _oturum;
    private readonly IYoneticiOnayiSaglayici _onay;
    private readonly TimeProvider _zaman;
    /// <summary>
    /// Renewed only after OdemeAlAsync returns. A payment that throws leaves it unchanged, so the
    /// next attempt sends the same IstekId.
    /// </summary>
    private Guid _istekId = UuidV7.Yeni();

    public MasaOdemeViewModel(IDbContextFactory<PosDbContext> fabrika, IOturumServisi oturum,
        IYoneticiOnayiSaglayici onay, AdisyonDetayi adisyon, TimeProvider? zaman = null)
    {
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _oturum = oturum ?? throw new ArgumentNullException(nameof(oturum));
        _onay = onay ?? throw new ArgumentNullException(nameof(onay));
        _zaman = zaman ?? TimeProvider.System;
        // Yukle runs last, after every dependency field is set, because it fills Adisyon, Kalemler
        // and Odemeler.
        Yukle(adisyon ?? throw new ArgumentNullException(nameof(adisyon)));
    }

    /// <summary>
    /// The three money texts read from Adisyon, so replacing it raises their change notices.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(KalanMetni), nameof(ToplamMetni), nameof(OdenenMetni))]
    private AdisyonDetayi _adisyon = null!;

    /// <summary>Ürün bazlı ödeme: seçilen kalemlerin tutarı alınır.</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(OdenecekTutar), nameof(OdenecekMetni))]
    private bool _urunBazli;

    /// <summary>Tutar bazlı ödemede alınacak tutar (boş = kalanın tamamı).</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(OdenecekTutar), nameof(OdenecekMetni))]
    private string _tutarMetni = string.Empty;

    /// <summary>Nakitte müşteriden alınan (boş = ödenecek tutar kadar).</summary>
    [ObservableProperty]
    private string _alinanNakitMetni = string.Empty;

    [ObservableProperty] private string _mesaj = string.Empty;
    [ObservableProperty] private MesajTuru _mesajTuru = MesajTuru.Bilgi;
    [ObservableProperty] private bool _mesgul;

    public ObservableCollection<OdemeKalemiViewModel> Kalemler { get; } = [];
    public ObservableCollection<OdemeSatiri> Odemeler { get; } = [];

    /// <summary>Hesap bu pencerede kapandıysa sonucu; açık kaldıysa null.</summary>
    public HesapKapatSonucu? KapanisSonucu { get; private set; }

    /// <summary>Görünüm bu olayla pencereyi kapatır.</summary>
    public event EventHandler? KapatIstendi;

    public string ToplamMetni => Bicim.Para(Adisyon.Toplam);
    public string OdenenMetni => Bicim.Para(Adisyon.OdenenToplam);
    public string KalanMetni => Bicim.Para(Adisyon.Kalan);

    /// <summary>Bu ödemede alınacak tutar; geçersiz girişte -1.</summary>
    public long OdenecekTutar => UrunBazli
        ? Kalemler.Sum(k => k.SecilenTutar)
        : string.IsNullOrWhiteSpace(TutarMetni) ? Adisyon.Kalan : Bicim.TutarCoz(TutarMetni) is { } t && t > 0 ? t : -1;

    /// <summary>
    /// A negative OdenecekTutar is the invalid-input marker and shows as a dash. For example,
    /// typing "0" or unparseable text gives -1 and "—".
    /// </summary>
    public string OdenecekMetni => OdenecekTutar < 0 ? "—" : Bicim.Para(OdenecekTutar);

    /// <summary>
    /// Values without a case fall back to the enum name. OdemeSatiri also uses this for its history
    /// labels.
    /// </summary>
    public static string TurAdi(OdemeTuru tur) => tur switch
    {
        OdemeTuru.Nakit => "Nakit",
        OdemeTuru.Kart => "Kart",
        OdemeTuru.Veresiye => "Veresiye",
        OdemeTuru.YemekKarti => "Yemek kartı",
        OdemeTuru.Havale => "Havale",
        OdemeTuru.Diger => "Diğer",
        _ => tur.ToString(),
    };

    private void Yukle(AdisyonDetayi adisyon)
    {
        // Unhooking the old rows before clearing keeps discarded rows from raising amount notices
        // on this view model.
        foreach (var k in Kalemler) k.PropertyChanged -= KalemDegisti;
        Adisyon = adisyon;
        Kalemler.Clear();
        // Complimentary (Ikram) items get no row, so they can never be selected or counted in
        // item-based payment.
        foreach (var k in adisyon.Kalemler.Where(k => !k.Ikram))
        {
            var satir = new OdemeKalemiViewModel(k);
            satir.PropertyChanged += KalemDegisti;
            Kalemler.Add(satir);
        }
        Odemeler.Clear();
        foreach (var o in adisyon.Odemeler) Odemeler.Add(new OdemeSatiri(o));
        // Resetting the inputs means a finished payment does not pre-fill the next one; an empty
        // TutarMetni again means the whole remaining amount.
        TutarMetni = string.Empty;
        AlinanNakitMetni = string.Empty;
        // The rows were rebuilt without going through a property setter, so the derived amount
        // needs an explicit notice here.
        OnPropertyChanged(nameof(OdenecekTutar));
        OnPropertyChanged(nameof(OdenecekMetni));
    }

    private void KalemDegisti(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Secili and the amount texts also raise notices when SecilenMiktar changes; only this one
        // is acted on, to avoid raising the notices several times.
        if (e.PropertyName == nameof(OdemeKalemiViewModel.SecilenMiktar))
        {
            OnPropertyChanged(nameof(OdenecekTutar));
            OnPropertyChanged(nameof(OdenecekMetni));
        }
    }

    [RelayCommand] private Task NakitOdeAsync() => OdeAsync(OdemeTuru.Nakit);
    [RelayCommand] private Task KartOdeAsync() => OdeAsync(OdemeTuru.Kart);

    /// <summary>Ödemeyi adisyona işler; kalan sıfırlanınca hesabı kapatır.</summary>
    public async Task<bool> OdeAsync(OdemeTuru tur)
    {
        // Blocks a second payment while one is still awaiting the service.
        if (Mesgul) return false;
        var tutar = OdenecekTutar;
        // This rejects three cases: -1 from invalid text, a zero total in item mode, and an amount
        // above Kalan. For example, with Kalan 5000 a typed 6000 is refused.
        if (tutar <= 0 || tutar > Adisyon.Kalan)
        {
            Bildir(UrunBazli ? "Ödenecek ürünleri seçin." : $"Geçerli bir tutar girin (kalan {KalanMetni}).", MesajTuru.Uyari);
            return false;
        }
        long? alinan = null;
        // Received cash is checked only for cash payments with a typed value; otherwise alinan
        // stays null. For example, tutar 4500 with 4000 typed is refused.
        if (tur == OdemeTuru.Nakit && !string.IsNullOrWhiteSpace(AlinanNakitMetni))
        {
            if (Bicim.TutarCoz(AlinanNakitMetni) is not { } a || a < tutar)
            {
                Bildir("Alınan nakit ödenecek tutardan az olamaz.", MesajTuru.Uyari);
                return false;
            }
            alinan = a;
        }
        var aktif = _oturum.Aktif;
        if (aktif is null) { Bildir("Oturum yok.", MesajTuru.Hata); return false; }

        Mesgul = true;
        try
        {
            AdisyonOdemeSonucu sonuc;
            // The context is disposed before Yukle, which uses only the adisyon returned in sonuc.
            await using (var db = await _fabrika.CreateDbContextAsync())
            {
                // In item mode only rows with a positive selection are sent, and Tutar is the sum
                // of their SecilenTutar values.
                sonuc = await new MasaSatisServisi(db, _zaman).OdemeAlAsync(new AdisyonOdemeIstegi
                {
                    IstekId = _istekId,
                    AdisyonId = Adisyon.AdisyonId,
                    KasaId = _oturum.KasaId,
                    PersonelId = aktif.PersonelId,
                    Tur = tur,
                    Tutar = tutar,
                    AlinanNakit = alinan,
                    Kalemler = UrunBazli
                        ? Kalemler.Where(k => k.SecilenMiktar > 0).Select(k => new KalemOdemesi(k.KalemId, k.SecilenMiktar)).ToList()
                        : [],
                });
            }
            _istekId = UuidV7.Yeni();
            Yukle(sonuc.Adisyon);
            Bildir($"{TurAdi(tur)} {Bicim.Para(sonuc.OdenenTutar)} alındı"
                + (sonuc.ParaUstu > 0 ? $" · Para üstü {Bicim.Para(sonuc.ParaUstu)}" : string.Empty)
                + $" · Kalan {KalanMetni}.", MesajTuru.Basari);
        }
        catch (MasaIslemException ex)
        {
            // Only MasaIslemException is turned into a message. Other exceptions propagate, with
            // Mesgul still reset by the finally block.
            Bildir(ex.Message, MesajTuru.Hata);
            return false;
        }
        finally
        {
            Mesgul = false;
        }
        // This runs after the finally block, so Mesgul is already false. The close result is
        // ignored, so OdeAsync returns true even if closing fails.
        if (Adisyon.Kalan == 0)
            await HesabiKapatAsync();
        return true;
    }

    /// <summary>Kalanı sıfır olan hesabı kapatır (satış ve fiş oluşur) ve pencereyi kapatır.</summary>
    [RelayCommand]
    public async Task<bool> HesabiKapatAsync()
    {
        var aktif = _oturum.Aktif;
        if (aktif is null) { Bildir("Oturum yok.", MesajTuru.Hata); return false; }
        Guid? onaylayan = null;
        // The first attempt has no approver. If the service asks for a permission, approval is
        // requested and the loop runs once more. A second failure reaches the general catch
        // because onaylayan is then set, so the service is called at most twice.
        while (true)
        {
            try
            {
                await using var db = await _fabrika.CreateDbContextAsync();
                KapanisSonucu = await new MasaSatisServisi(db, _zaman).HesapKapatAsync(new HesapKapatIstegi
                {
                    AdisyonId = Adisyon.AdisyonId,
                    KasaId = _oturum.KasaId,
                    PersonelId = aktif.PersonelId,
                    OnaylayanPersonelId = onaylayan,
                });
                // KapanisSonucu is set before the event fires, so the view can read it while
                // closing.
                KapatIstendi?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch (MasaIslemException ex) when (ex.GerekenYetki is { } yetki && onaylayan is null)
            {
                // A null approver means approval was refused or cancelled, and closing is
                // abandoned.
                onaylayan = await _onay.OnayIsteAsync(ex.Message, yetki);
                if (onaylayan is null) { Bildir(ex.Message, MesajTuru.Hata); return false; }
            }
            catch (MasaIslemException ex)
            {
                Bildir(ex.Message, MesajTuru.Hata);
                return false;
            }
        }
    }

    /// <summary>
    /// Closes the window without closing the bill. KapanisSonucu stays whatever it already was,
    /// null unless an earlier close succeeded.
    /// </summary>
    [RelayCommand]
    private void Kapat() => KapatIstendi?.Invoke(this, EventArgs.Empty);

    private void Bildir(string mesaj, MesajTuru tur)
    {
        Mesaj = mesaj;
        MesajTuru = tur;
    }
}
