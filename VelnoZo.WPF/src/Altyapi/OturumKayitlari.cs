using VelnoZo.BulutIstemci;
using VelnoZo.Sunum.Bulut;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Oturum;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.HizliSatis;
using VelnoZo.Servisler.Oturum;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using VelnoZo.WPF.Pencereler.Bulut;
using VelnoZo.WPF.Pencereler.Oturum;
using VelnoZo.WPF.Kurulum;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Oturum yaşam döngüsünün (oturum servisi, pencere gezinmesi, kimlik doğrulama, ekran kilidi)
/// ve oturum ekranlarının (Giriş, Ekran seçimi) servis, ViewModel ve pencere kayıtları.
/// Platforma özel parçalar (gezinme, diyaloglar) WPF somutlarıdır.
/// </summary>
internal static class OturumKayitlari
{
    public static IServiceCollection OturumEkle(
        this IServiceCollection services, UygulamaAyarlari ayarlar)
    {
        // Oturum yaşam döngüsü: IOturumServisi <- OturumServisi;
        // IGezinmeServisi <- WPF'teki pencere gezinmesi (WpfGezinmeServisi).
        services.AddSingleton<IOturumServisi, OturumServisi>();
        services.AddSingleton<IGezinmeServisi, WpfGezinmeServisi>();
        // Giriş denemesi takibinin zaman kaynağı. Zaten kayıtlıysa yeniden eklenmez.
        services.TryAddSingleton(TimeProvider.System);
        // The lockout tracker takes its time from the container's TimeProvider, so tests can
        // register a fake clock before this call.
        services.AddSingleton(sp => new GirisKilitTakibi(sp.GetRequiredService<TimeProvider>()));
        services.AddSingleton<IKimlikDogrulama, KimlikDogrulama>();
        // Ekran kilidi.
        services.AddSingleton(sp =>
            new EkranKilidi(sp, sp.GetService<TimeProvider>()));
        // Yönetici PIN diyaloğu - altyapı servisi (pencere), ViewModel'ler IPinGirisDiyalogu üzerinden.
        services.AddSingleton<IPinGirisDiyalogu, WpfPinGirisDiyalogu>();
        // Yönetici onayı: kullanıcı kodu ve PIN diyaloğu ile (KullaniciKoduIleYoneticiOnayi).
        services.Replace(ServiceDescriptor.Singleton<IYoneticiOnayiSaglayici>(sp =>
            new KullaniciKoduIleYoneticiOnayi(
                sp.GetRequiredService<IKimlikDogrulama>(),
                sp.GetRequiredService<IPinGirisDiyalogu>())));

        // Read once at registration time; changing the preselected staff code later has no effect
        // until the container is rebuilt.
        var onSeciliKod = ayarlar.Oturum.PersonelKodu;

        EkranKayitlari.EkranKaydet(services, Ekran.Giris, sp =>
        {
            // Kasa destek servisi varsa giriş ekranında bilgi paneli ve destek talebi açılır.
            var kasaDestek = sp.GetService<IKasaDestek>();
            return new GirisPenceresi(new GirisViewModel(
                sp.GetRequiredService<IKimlikDogrulama>(),
                sp.GetRequiredService<IOturumServisi>(),
                sp.GetRequiredService<IGezinmeServisi>(),
                onSeciliKod, sp.GetRequiredService<IPinGirisDiyalogu>()),
                kasaDestek is null ? null : new GirisBilgiPaneliViewModel(kasaDestek),
                kasaDestek is null ? null : () =>
                {
                    // Henüz oturum yok - destek talebi giriş ekranından açılıyor.
                    DestekPenceresi.Goster(sp, "Giriş ekranı (oturum açılmadan önce)", null);
                });
        });

        // The screen settings feed is optional here; the screen selection view model receives null
        // when it is not registered.
        EkranKayitlari.EkranKaydet(services, Ekran.EkranSecimi, sp =>
            new EkranSecimiPenceresi(new EkranSecimiViewModel(
                sp.GetRequiredService<IOturumServisi>(),
                sp.GetRequiredService<IGezinmeServisi>(),
                sp.GetService<AyarYayini>())));

        return services;
    }
}
