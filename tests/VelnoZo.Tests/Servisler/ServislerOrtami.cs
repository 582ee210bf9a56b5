/*
 * Builds the shared starting state for service tests from the program's seed data, optionally with
 * one open shift, and returns the ids that the tests put into requests. KurAsync must run once on
 * a new database before any service call. UrunAsync gives untracked product snapshots, which tests
 * compare with later reads.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Tests.Servisler;

/// <summary>Programın ilk kurulum verileri (kasa K1, kasiyer 101, yönetici 900, örnek ürünler) üstünde test ortamı.</summary>
internal sealed record ServislerOrtami(Guid KasaId, Guid KasiyerId, Guid YoneticiId)
{
    /// <summary>
    /// The seed data must contain exactly one register and one person for each of the cashier and
    /// manager codes, because SingleAsync throws otherwise.
    /// </summary>
    public static async Task<ServislerOrtami> KurAsync(PosDbContext db, bool vardiyaAc = true)
    {
        await BaslangicVerileri.YukleAsync(db);
        var kasa = await db.Kasalar.SingleAsync();
        var kasiyer = await db.Personeller.SingleAsync(p => p.KullaniciKodu == BaslangicVerileri.KasiyerKodu);
        var yonetici = await db.Personeller.SingleAsync(p => p.KullaniciKodu == BaslangicVerileri.YoneticiKodu);
        if (vardiyaAc)
        {
            // The shift opens with 10000 in the drawer, and BeklenenNakit starts at the same
            // value. Sale and cash-movement tests add their cash on top of this.
            db.Vardiyalar.Add(new Vardiya
            {
                KasaId = kasa.Id, AcanPersonelId = kasiyer.Id, AcilisZamani = DateTime.UtcNow,
                AcilisNakdi = 10000, BeklenenNakit = 10000, Durum = VardiyaDurumu.Acik,
            });
            await db.SaveChangesAsync();
        }
        // The change tracker is cleared so that services working on this context load fresh rows
        // instead of reusing the entities added here.
        db.ChangeTracker.Clear();
        return new ServislerOrtami(kasa.Id, kasiyer.Id, yonetici.Id);
    }

    /// <summary>
    /// The lookup is untracked, so the result is a snapshot. A later call returns the current
    /// stock, and the stock assertions rely on this. The name has to match exactly one product.
    /// </summary>
    public static Task<Urun> UrunAsync(PosDbContext db, string ad) =>
        db.Urunler.AsNoTracking().SingleAsync(u => u.Ad == ad);
}
