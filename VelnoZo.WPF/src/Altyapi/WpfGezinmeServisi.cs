using System.Windows;

using VelnoZo.Sunum.Ortak;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Ekranlar arası pencere gezinmesi: istenen ekranın kayıtlı penceresini (EkranKayitlari) açar,
/// öncekini kapatır ve öndeki ekranı bildirir.
/// </summary>
internal sealed class WpfGezinmeServisi(IServiceProvider sp, IOturumServisi oturum)
    : IGezinmeServisi, IAktifEkranBilgisi
{
    private Window? _acik;

    public Ekran? AktifEkran { get; private set; }

    public Task GitAsync(Ekran ekran) =>
        Application.Current.Dispatcher.InvokeAsync(() => Git(ekran)).Task;

    public Task CikisYapAsync()
    {
        oturum.CikisYap();
        return GitAsync(Ekran.Giris);
    }

    private void Git(Ekran ekran)
    {
        // Every screen but the login needs a signed-in user; without one the login opens instead.
        if (ekran != Ekran.Giris && oturum.Aktif is null)
            ekran = Ekran.Giris;
        var yeni = EkranKayitlari.Olustur(sp, ekran)
            ?? throw new InvalidOperationException($"'{ekran}' ekranı için pencere kayıtlı değil.");
        var onceki = _acik;
        _acik = yeni;
        AktifEkran = ekran;
        Application.Current.MainWindow = yeni;
        // The process ends only by an explicit Shutdown, so closing the screen itself (not a
        // switch to another screen) ends the program.
        yeni.Closed += (_, _) =>
        {
            if (ReferenceEquals(_acik, yeni))
                Application.Current.Shutdown();
        };
        yeni.Show();
        onceki?.Close();
    }
}
