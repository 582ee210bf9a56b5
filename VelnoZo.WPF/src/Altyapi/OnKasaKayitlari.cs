using VelnoZo.BulutIstemci;
using VelnoZo.Sunum.HizliSatis;
using VelnoZo.Sunum.Garson;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Yazdirma;
using VelnoZo.WPF.Pencereler.OnKasa;
using VelnoZo.WPF.Kurulum;
using Microsoft.Extensions.DependencyInjection;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Ön kasa hesap ekranı ve WPF altyapısının servis kayıtları
/// (WpfOnKasaDiyaloglari, WpfGorselSecici, hesap ekranı ve kafe modu pencere üreticileri).
/// </summary>
internal static class OnKasaKayitlari
{
    public static IServiceCollection OnKasaEkle(
        this IServiceCollection services, UygulamaAyarlari ayarlar)
    {
        // Both registrations are singletons, so every screen shares one dialog and image picker
        // instance.
        services.AddSingleton<IOnKasaDiyaloglari, WpfOnKasaDiyaloglari>();
        services.AddSingleton<IGorselSecici, WpfGorselSecici>();

        EkranKayitlari.EkranKaydet(services, Ekran.HizliSatis, sp =>
        {
            // Hesap ekranı: kabuk oturum açmadan pencere üretmez (WpfGezinmeServisi), dolayısıyla
            // burada oturum tamamdır ve `KasaOturumu()` güvenlidir.
            var oturum = sp.GetRequiredService<IOturumServisi>().KasaOturumu();
            var vm = ActivatorUtilities.CreateInstance<HizliSatisViewModel>(sp, oturum);
            var ayarYayini = sp.GetService<AyarYayini>();
            vm.AyarlariBagla(ayarYayini, sp.GetService<ISesCalici>());
            vm.SatisKilidi = sp.GetService<SatisKilidi>();
            vm.YaziciDurumu = sp.GetService<YaziciDurumu>();
            vm.FisOnizlemeAc = FisOnizlemeAcici.Olustur(sp);
            var pencere = new MainWindow(
                vm, sp.GetRequiredService<VelnoZo.Donanim.IKlavyeBarkodDinleyici>());
            // Hesap ekranı: boşta ve satır yokken tuş/fare kabuk kilidinede düşülür.
            sp.GetRequiredService<EkranKilidi>().Bagla(
                pencere, Ekran.HizliSatis,
                () => vm.Satirlar.Count == 0);
            // Bağlı garsonlardan gelen sipariş bildirimlerini üst saat çubuğundaki zil üzerinde biriktir.
            pencere.BildirimZili.Bagla(sp.GetService<BildirimMerkezi>());
            MusteriEkraniniBagla(pencere, vm, ayarYayini);
            // Kiosk full screen applies only when the setting is explicitly true; a missing feed
            // or a false value keeps the normal window.
            if (ayarYayini?.Guncel.Mantik("Acilis.KioskTamEkran") == true)
            {
                pencere.WindowStyle = System.Windows.WindowStyle.None;
                pencere.ResizeMode = System.Windows.ResizeMode.NoResize;
                pencere.WindowState = System.Windows.WindowState.Maximized;
            }
            // Setting sources are released and the view model disposed only when the window
            // closes, so one view model lives exactly as long as its window.
            pencere.Closed += (_, _) =>
            {
                vm.AyarlariBagla(null, null);
                vm.Dispose();
            };
            FavoriYenilemesiniBagla(sp, pencere, vm);
            // Fire-and-forget start: the window is returned right away and loading continues in
            // the background, so the screen shows before the data arrives.
            _ = vm.BaslatAsync();
            return pencere;
        });

        // Kafe modu: standart hesap ekranıyla aynı HizliSatisViewModel'i kullanarak ayrı
        // tam ekran pencere (KafeModuPenceresi).
        EkranKayitlari.EkranKaydet(services, Ekran.KafeModu, sp =>
        {
            var oturum = sp.GetRequiredService<IOturumServisi>().KasaOturumu();
            var vm = ActivatorUtilities.CreateInstance<HizliSatisViewModel>(sp, oturum);
            var ayarYayini = sp.GetService<AyarYayini>();
            vm.AyarlariBagla(ayarYayini, sp.GetService<ISesCalici>());
            vm.SatisKilidi = sp.GetService<SatisKilidi>();
            vm.YaziciDurumu = sp.GetService<YaziciDurumu>();
            vm.FisOnizlemeAc = FisOnizlemeAcici.Olustur(sp);
            var pencere = new Pencereler.KafeModuPenceresi(
                vm, sp.GetRequiredService<VelnoZo.Donanim.IKlavyeBarkodDinleyici>());
            sp.GetRequiredService<EkranKilidi>().Bagla(
                pencere, Ekran.KafeModu,
                () => vm.Satirlar.Count == 0);
            pencere.BildirimZili.Bagla(sp.GetService<BildirimMerkezi>());
            MusteriEkraniniBagla(pencere, vm, ayarYayini);
            pencere.Closed += (_, _) =>
            {
                vm.AyarlariBagla(null, null);
                vm.Dispose();
            };
            FavoriYenilemesiniBagla(sp, pencere, vm);

            async Task BaslatAsync()
            {
                await vm.BaslatAsync();
                await vm.KafeModunuBaslatAsync();
            }

            // Café mode only starts once the regular start has finished, because both awaits run
            // in order inside this local function.
            _ = BaslatAsync();
            return pencere;
        });
        return services;
    }

    /// <summary>Senkron sonrası yeniden kurulan favori ekranını,
    /// ekran açıkken de tazeler (FavoriEkraniGuncellendi olayı).</summary>
    private static void FavoriYenilemesiniBagla(
        IServiceProvider sp, System.Windows.Window pencere, HizliSatisViewModel vm)
    {
        var motor = sp.GetService<SenkronMotoru>();
        // Without a sync engine the favourites are loaded only once, at start.
        if (motor is null) return;
        EventHandler yenile = (_, _) =>
            pencere.Dispatcher.InvokeAsync(() => vm.FavorileriYukleAsync());
        motor.FavoriEkraniGuncellendi += yenile;
        // Unsubscribing on close stops the sync engine from keeping the closed window and its view
        // model alive.
        pencere.Closed += (_, _) => motor.FavoriEkraniGuncellendi -= yenile;
    }

    /// <summary>
    /// Müşteri ekranı (2. ekran): ayarlarda müşteri ekranı açıksa ve açılabiliyorsa,
    /// hız satışı ekranı açılınca müşteri penceresi açılır; hız
    /// satışı kapanınca da kapatılır. Yalnızca bilgilendirici — ürün/onay/hesap akışına karışmaz.
    /// </summary>
    private static void MusteriEkraniniBagla(
        System.Windows.Window satis, HizliSatisViewModel vm, AyarYayini? ayarlar)
    {
        // With no settings feed there is no customer display at all.
        if (ayarlar is null) return;
        var ayar = MusteriEkraniAyarlari.Oku(ayarlar.Guncel);
        if (!Pencereler.MusteriEkraniPenceresi.Acilabilir(ayar)) return;

        Pencereler.MusteriEkraniPenceresi? musteri = null;
        // The customer window is created on Loaded rather than here, so it opens only after the
        // sales window is shown.
        satis.Loaded += (_, _) =>
        {
            musteri = new Pencereler.MusteriEkraniPenceresi(vm, ayar);
            musteri.Show();
            // Hız satışını ön plana al.
            satis.Activate();
        };
        // The null check covers a sales window that closes before Loaded has ever fired.
        satis.Closed += (_, _) => musteri?.Close();
    }
}
