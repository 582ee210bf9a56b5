/*
 * Shows each table-sales dialog modally with ShowDialog, owned by the window from
 * MasaSatisKayitlari.Sahip, and returns a completed Task once the dialog closes. Results come back
 * through the view model that was passed in.
 */
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.WPF.Pencereler.MasaSatis;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Masa satış pencereleri için gerçek diyaloglar (WPF sızdırmaz).</summary>
internal sealed class WpfMasaSatisDiyaloglari : IMasaSatisDiyaloglari
{
    public Task OdemePenceresiGosterAsync(MasaOdemeViewModel vm)
    {
        new MasaOdemePenceresi(vm) { Owner = MasaSatisKayitlari.Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    public Task RezervasyonPenceresiGosterAsync(RezervasyonViewModel vm)
    {
        new RezervasyonPenceresi(vm) { Owner = MasaSatisKayitlari.Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    public Task PaketServisPenceresiGosterAsync(PaketServisViewModel vm)
    {
        new PaketServisPenceresi(vm) { Owner = MasaSatisKayitlari.Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }
}
