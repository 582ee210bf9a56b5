/*
 * Cancels an open table ticket and supplies the shared helpers that the table-sales service's
 * operations run through. AdisyonIptalAsync checks the reason first. It then runs its work inside
 * IslemAsync, which clears the change tracker, opens a transaction under the database execution
 * strategy and commits after the work returns. Inside, the work checks permission, loads the open
 * ticket with a version check, soft-deletes its active items, closes the ticket as cancelled and
 * stages an audit record before saving. Any DbUpdateException is turned into the
 * changed-at-another-till error.
 */
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Servisler.Ortak;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Hızlı Satış'ın masa ayağı: masa üzerinden adisyon açma,
/// <see cref="SiparisKaydetIstegi"/> modeliyle sipariş kaydetme, <see cref="HesapKapatIstegi"/> ile hesap alma ve
/// adisyon hareketlerini yöneten servis.
/// </summary>
public sealed partial class MasaSatisServisi
{
    /// <summary>
    /// Masa iptali: iptal yetkisi olan personel yapar ya da yönetici onaylar.
    /// Ödeme alınmış adisyon iptal edilemez.
    /// </summary>
    public Task<Guid> AdisyonIptalAsync(AdisyonIptalIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // The reason is checked before any database work, so a missing reason fails without
        // opening a transaction.
        var sebep = Kirp(istek.Sebep, 200) ?? throw Hata(MasaHataKodu.SebepGerekli, "Masa iptali için sebep seçin.");

        return IslemAsync<Guid>(async () =>
        {
            // The exception factory maps a true flag to YonetimOnayGerekli carrying
            // Yetki.FisIptali, and a false flag to YetkiGerekli.
            var (personel, onaylayanId) = await PersonelYetkileri.DogrulaAsync(_db, istek.PersonelId, istek.OnaylayanPersonelId,
                Yetki.FisIptali,
                "Masayı iptal etmek için fiş iptali yetkisi gerekir. Yönetici onayı gerekli.",
                (yetki, mesaj) => new MasaIslemException(yetki ? MasaHataKodu.YonetimOnayGerekli : MasaHataKodu.YetkiGerekli, mesaj,
                    yetki ? Yetki.FisIptali : null), ct);

            var adisyon = await AcikAdisyonAsync(istek.AdisyonId, istek.BeklenenSurum, ct);
            // Even one kuruş already paid blocks the cancellation.
            if (adisyon.OdenenToplam > 0)
                throw Hata(MasaHataKodu.OdenmisKalem, "Adisyonda ödeme alınmış; iptal edilemez. Kalan tutarı alıp hesabı kapatın.");
            var etiket = Etiket(adisyon.Masa, adisyon);

            // ToList fixes the set being cancelled, so the count written to the audit matches.
            // Items deleted earlier keep their own reason.
            var aktifKalemler = adisyon.Kalemler.Where(k => !k.Silindi).ToList();
            foreach (var k in aktifKalemler)
            {
                k.Silindi = true;
                k.IptalSebebi = sebep;
            }
            adisyon.Durum = AdisyonDurumu.Iptal;
            adisyon.KapanisZamani = Simdi;
            adisyon.KapatanPersonelId = personel.Id;
            adisyon.Aciklama = Kirp($"İptal: {sebep}", 500);

            // The old value is the formatted ticket total and the new value is "0".
            DenetimEkle(DenetimIslemi.FisIptali, adisyon.Id, personel.Id, onaylayanId, istek.KasaId,
                Para(adisyon.Toplam), "0", $"{etiket}: masa iptal edildi ({aktifKalemler.Count} kalem, {Para(adisyon.Toplam)}) — sebep: {sebep}");

            // This save runs inside the open transaction. The commit happens in IslemAsync only
            // after this lambda returns.
            await _db.SaveChangesAsync(ct);
            return adisyon.Id;
        }, ct);
    }

    private async Task<T> IslemAsync<T>(Func<Task<T>> islem, CancellationToken ct)
    {
        // Clearing here keeps entities tracked by earlier calls on the same context out of this
        // operation.
        _db.ChangeTracker.Clear();
        try
        {
            // The execution strategy may rerun the whole lambda on a transient failure. The clear
            // inside it makes each attempt start with an empty tracker and repeat every check.
            return await _db.Database.CreateExecutionStrategy().ExecuteAsync(async () =>
            {
                _db.ChangeTracker.Clear();
                await using var tx = await _db.Database.BeginTransactionAsync(ct);
                var sonuc = await islem();
                await tx.CommitAsync(ct);
                // Clearing after commit leaves no tracked entities behind for the next call.
                _db.ChangeTracker.Clear();
                return sonuc;
            });
        }
        catch (DbUpdateException)
        {
            _db.ChangeTracker.Clear();
            // EF Core reports concurrency conflicts as a subclass of DbUpdateException, so they
            // are caught here too.
            throw Hata(MasaHataKodu.BaskaKasadaDegisti, BaskaKasaMesaji);
        }
    }

    private async Task<AdisyonDetayi> IslemAsync(Func<Task<Guid>> islem, CancellationToken ct)
    {
        // The detail is read after the transaction has committed, so it reflects the saved state.
        var adisyonId = await IslemAsync<Guid>(islem, ct);
        return await AdisyonGetirAsync(adisyonId, ct);
    }

    private async Task<Personel> PersonelAsync(Guid id, CancellationToken ct)
    {
        return await PersonelYetkileri.GetirAsync(_db, id, ct)
            ?? throw Hata(MasaHataKodu.PersonelBulunamadi, "Personel bulunamadı veya pasif.");
    }

    private async Task<Adisyon> AcikAdisyonAsync(Guid id, long? beklenenSurum, CancellationToken ct)
    {
        var adisyon = await _db.Adisyonlar
            .Include(x => x.Kalemler)
            .Include(x => x.Masa)
            .FirstOrDefaultAsync(x => x.Id == id, ct)
            ?? throw Hata(MasaHataKodu.AdisyonBulunamadi, "Adisyon bulunamadı.");
        if (adisyon.Durum != AdisyonDurumu.Acik)
            throw Hata(MasaHataKodu.AdisyonKapali, "Bu adisyon artık açık değil. Masayı yeniden açın.");
        // A null expected version skips the check. Otherwise any mismatch with the stored Surum is
        // treated as a change made at another till.
        if (beklenenSurum is { } surum && surum != adisyon.Surum)
            throw Hata(MasaHataKodu.BaskaKasadaDegisti, BaskaKasaMesaji);
        return adisyon;
    }

    private async Task<Masa> HedefMasaAsync(Guid id, CancellationToken ct)
    {
        var masa = await _db.Masalar.FirstOrDefaultAsync(x => x.Id == id, ct)
            ?? throw Hata(MasaHataKodu.MasaBulunamadi, "Hedef masa bulunamadı.");
        // Inactive and virtual tables are rejected with the same error code as a missing table.
        if (!masa.Aktif || masa.Sanal)
            throw Hata(MasaHataKodu.MasaBulunamadi, MasaAdi(masa) + " kullanılamaz (pasif ya da gel-al / paket).");
        return masa;
    }

    private Task<bool> MasaDoluMuAsync(Guid masaId, CancellationToken ct)
    {
        // A table counts as occupied while any ticket on it is still open.
        return _db.Adisyonlar.AnyAsync(a => a.MasaId == masaId && a.Durum == AdisyonDurumu.Acik, ct);
    }

    private void DenetimEkle(DenetimIslemi islem, Guid adisyonId, Guid personelId, Guid? onaylayanId, Guid kasaId,
        string eski, string yeni, string aciklama)
    {
        var kayit = new DenetimKaydi
        {
            Islem = islem,
            VarlikTuru = "Adisyon",
            VarlikId = adisyonId,
            PersonelId = personelId,
            OnaylayanPersonelId = onaylayanId,
            KasaId = kasaId == Guid.Empty ? null : kasaId,
            EskiDeger = eski,
            YeniDeger = yeni,
            Aciklama = Kirp(aciklama, 500)
        };
        // The record is only staged here; it is written by the caller's SaveChangesAsync.
        _db.DenetimKayitlari.Add(kayit);
    }

    private static string Para(long kurus) => ParaBicimi.Tl(kurus);
}
