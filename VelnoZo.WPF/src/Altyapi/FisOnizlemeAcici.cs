/*
 * Turns a sale id into a modal receipt preview: the returned delegate builds a preview view model
 * from registered services, loads it, and opens the preview window only when loading succeeds.
 */
using System.Windows;
using VelnoZo.BulutIstemci;
using VelnoZo.Data;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Fisler;
using VelnoZo.WPF.Sunum;
using VelnoZo.Sunum.Ortak;
using VelnoZo.WPF.Pencereler.Fisler;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Satış fişinin önizleme penceresini açar; ViewModel pencereyi bilmez.</summary>
internal static class FisOnizlemeAcici
{
    /// <summary>Verilen satışın fiş önizlemesini açan delegeyi oluşturur.</summary>
    public static Func<Guid, Task> Olustur(IServiceProvider sp) => async satisId =>
    {
        // Required services throw if unregistered, while those resolved with GetService may arrive
        // as null.
        var vm = new FisOnizlemeViewModel(
            sp.GetRequiredService<IDbContextFactory<PosDbContext>>(), satisId,
            sp.GetRequiredService<FisAyarlari>(),
            sp.GetService<IFisYazici>(), new WpfDosyaDiyalogu(), sp.GetService<IFisPaylasici>(),
            sp.GetService<ISistemHizmetleri>(), sp.GetService<TimeProvider>());
        // A failed load ends the call without opening any window.
        if (!await vm.YukleAsync()) return;

        // Sahip: etkin pencere, yoksa ana pencere; yalnızca yüklenmişse atanır.
        var sahip = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
                    ?? Application.Current?.MainWindow;
        // ShowDialog blocks until the preview closes, so the delegate's task completes only then.
        new FisOnizlemePenceresi(vm) { Owner = sahip?.IsLoaded == true ? sahip : null }.ShowDialog();
    };
}
