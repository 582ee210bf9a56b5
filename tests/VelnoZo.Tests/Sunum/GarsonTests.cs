/*
 * Tests how an incoming waiter order passes through GarsonBildirimServisi. It is shown once
 * through the notifier, logged in BildirimMerkezi as unread, and a repeat with the same KaynakId
 * is ignored. Its MasayaGit action switches to the table-sales screen and leaves the table number
 * for the center to hand over.
 */
using VelnoZo.BulutIstemci;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Garson;
using VelnoZo.Sunum.Ortak;
using Xunit;

namespace VelnoZo.Tests.Sunum;

/// <summary>Eşitleme motorundan gelen garson siparişi: bildirim gösterilir, merkeze yazılır, masaya gidilir.</summary>
public class GarsonTests
{
    /// <summary>
    /// This fake always reports the same active screen.
    /// </summary>
    private sealed class SahteEkran(Ekran ekran) : IAktifEkranBilgisi { public Ekran? AktifEkran => ekran; }

    /// <summary>
    /// This fake notifier only records the notifications passed to it. The display duration is
    /// ignored.
    /// </summary>
    private sealed class SahteGosterici : IGarsonBildirimGosterici
    {
        public List<GarsonBildirimViewModel> Gosterilen { get; } = [];
        public void Goster(GarsonBildirimViewModel bildirim, int sureSaniye) => Gosterilen.Add(bildirim);
    }

    [Fact]
    public async Task Garson_siparisi_gosterilir_ve_bildirimden_masa_acilir()
    {
        // Settings are built with no values and no receipt settings, and the service reads them
        // through a getter each time.
        var ayar = new AyarYayini(null, null);
        var ekran = new SahteEkran(Ekran.YonetimPaneli);
        var gezinme = new SahteGezinme();
        var merkez = new BildirimMerkezi(gezinme, ekran);
        var gosterici = new SahteGosterici();
        var servis = new GarsonBildirimServisi(() => ayar.Guncel, ekran, gosterici, new HemenDagitici(), merkez: merkez);

        // KaynakId identifies the source, and the repeat call below reuses the same object, so it
        // carries the same KaynakId.
        var bildirim = new GarsonBildirimi(GarsonBildirimTuru.Siparis, "Ali", 5, "Masa 5", null, "Acele",
            [new GarsonBildirimKalemi(Guid.NewGuid(), "Çay", 2000, false, [], null, null)], DateTime.UtcNow) { KaynakId = Guid.NewGuid() };
        await servis.IsleAsync(bildirim);
        await servis.IsleAsync(bildirim); // aynı kaynak ikinci kez gelirse yok sayılır

        // Only one notification is shown and only one entry is logged, even though IsleAsync ran
        // twice.
        var gosterilen = Assert.Single(gosterici.Gosterilen);
        Assert.Single(merkez.Kayitlar);
        Assert.True(merkez.OkunmamisVar);
        Assert.NotNull(gosterilen.MasayaGit);
        // The action navigates to the table-sales screen once.
        await gosterilen.MasayaGit!();
        Assert.Equal([Ekran.MasaSatis], gezinme.Gidilen);
        // The center hands over table 5 as the pending table. By the end no unread notification
        // remains.
        Assert.Equal(5, merkez.BekleyenMasayiAl());
        Assert.False(merkez.OkunmamisVar);
    }
}
