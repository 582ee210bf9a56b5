/*
 * Drives the admin screen that wipes operational data for a chosen scope. The reset command runs
 * its guards in order: not busy, authorised user, credentials entered, acknowledgement ticked,
 * system services present. It then asks for confirmation in a dialog and passes the request to the
 * reset service, along with a fresh database context, the shared lock and a backup adapter over
 * the system services. The outcome is shown through Mesaj and MesajTuru.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Sifirlama;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Operasyonel verilerin sıfırlanması. Akış: yetki ve giriş denetimi → onay →
/// otomatik yedek (sistem hizmetleri) → kilitli sıfırlama işlemi
/// (<see cref="SifirlamaServisi"/>).
/// </summary>
public sealed partial class SifirlamaViewModel : ObservableObject
{
    private readonly YonetimBaglami _baglam;

    public ObservableCollection<SifirlamaSecenegi> Secenekler { get; } = new();

    [ObservableProperty] private SifirlamaSecenegi _seciliSecenek;
    [ObservableProperty] private string _kullaniciKodu = string.Empty;
    // PIN her işlemden sonra temizlenir.
    [ObservableProperty] private string _pin = string.Empty;
    [ObservableProperty] private bool _anladim;
    [ObservableProperty] private bool _mesgul;
    [ObservableProperty] private string _mesaj = string.Empty;
    [ObservableProperty] private MesajTuru _mesajTuru;

    public SifirlamaViewModel(YonetimBaglami baglam)
    {
        _baglam = baglam ?? throw new ArgumentNullException(nameof(baglam));
        foreach (var k in Enum.GetValues<SifirlamaKapsami>())
            Secenekler.Add(new SifirlamaSecenegi(k));
        _seciliSecenek = Secenekler[0];
    }

    /// <summary>Yalnız <see cref="Yetki.AyarYonetimi"/> ve <see cref="Yetki.PersonelYonetimi"/>
    /// yetkilerinin ikisine de sahip kullanıcı.</summary>
    public static bool Yetkili(AktifKullanici? k) =>
        k is not null && k.YetkisiVar(Yetki.AyarYonetimi) && k.YetkisiVar(Yetki.PersonelYonetimi);

    [RelayCommand]
    public async Task SifirlaAsync()
    {
        if (Mesgul) return;
        if (!Yetkili(_baglam.Oturum.Aktif))
        {
            Mesajla("Sıfırlama yalnızca yönetici hesabıyla yapılabilir.", MesajTuru.Hata);
            return;
        }
        if (string.IsNullOrWhiteSpace(KullaniciKodu) || string.IsNullOrEmpty(Pin))
        {
            Mesajla("Kullanıcı kodunuzu ve PIN'inizi yeniden girin.", MesajTuru.Uyari);
            return;
        }
        if (!Anladim)
        {
            Mesajla("Silinecekleri okuyup \"Anladım\" kutusunu işaretleyin.", MesajTuru.Uyari);
            return;
        }

        var sistem = _baglam.Sistem;
        // The backup adapter needs system services. Without them the reset is refused rather than
        // run with no backup.
        if (sistem is null)
        {
            Mesajla("Bu kurulumda otomatik yedek alınamıyor; sıfırlama yapılmadı.", MesajTuru.Hata);
            return;
        }

        var secenek = SeciliSecenek;
        if (!await _baglam.Diyalog.OnaylaAsync(
                secenek.Ad,
                $"{secenek.Uyari}\n\nÖnce veritabanının otomatik yedeği alınacak. Bu işlem geri alınamaz (yalnızca yedekten dönülebilir). Devam edilsin mi?"))
            return;

        Mesgul = true;
        try
        {
            // A new context is made for each reset and disposed asynchronously when the try block
            // exits, on both success and failure.
            await using var db = await _baglam.Fabrika.CreateDbContextAsync();
            var servis = new SifirlamaServisi(db, _baglam.Kilit, new SistemYedekleyici(sistem));
            var sonuc = await servis.SifirlaAsync(new SifirlamaIstegi(
                secenek.Kapsam, KullaniciKodu, Pin, _baglam.PersonelId, _baglam.KasaId));
            Mesajla($"{secenek.Ad}: {sonuc.ToplamSilinen} kayıt silindi. Yedek: {sonuc.YedekYolu}", MesajTuru.Basari);
            // The acknowledgement is cleared only on success, so another reset needs the box
            // ticked again.
            Anladim = false;
        }
        catch (SifirlamaIslemException e)
        {
            // Only this exception type becomes an error message. Any other exception still runs
            // the finally block and then propagates to the command.
            Mesajla(e.Message, MesajTuru.Hata);
        }
        finally
        {
            // Runs only for attempts that got past confirmation. The earlier guard returns neither
            // clear the PIN nor raise Tamamlandi.
            Pin = string.Empty;
            Mesgul = false;
            Tamamlandi?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Sıfırlama işlemi bittiğinde (başarı veya hata) tetiklenir.</summary>
    public event EventHandler? Tamamlandi;

    private void Mesajla(string m, MesajTuru t) { Mesaj = m; MesajTuru = t; }

    /// <summary>Yerel yedeği <see cref="ISistemHizmetleri"/>'nin otomatik yedeğiyle alır.</summary>
    private sealed class SistemYedekleyici : IYerelYedekleyici
    {
        private readonly ISistemHizmetleri _sistem;
        /// <summary>
        /// Adapts the system services to the backup interface, passing the label and cancellation
        /// token straight through.
        /// </summary>
        public SistemYedekleyici(ISistemHizmetleri sistem) => _sistem = sistem;
        public Task<string> YedekAlAsync(string etiket, CancellationToken ct = default)
            => _sistem.OtomatikYedekAlAsync(etiket, ct);
    }
}
