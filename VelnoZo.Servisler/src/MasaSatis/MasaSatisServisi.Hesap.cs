/*
 * Closes a bill (adisyon) and turns it into a single sale receipt. It reads the bill without
 * tracking and returns early if it is already closed. Otherwise it can apply a coupon or
 * stamp-card discount and take the remaining payment, then checks that payments exactly match the
 * total. Items and payments grouped by type go to SatisServisi, and the bill is then reloaded as
 * tracked and marked closed. The change tracker is cleared between stages so each read reflects
 * the database rather than entities tracked earlier on the shared context.
 */
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

public sealed partial class MasaSatisServisi
{
    // =====================================================================
    // Hesap kapatma (adisyon → satış) — tek fiş stratejisi
    // =====================================================================

    /// <summary>
    /// Adisyonu kapatır. Kupon / damga verilmişse indirim hesaplanır ve kalan tutar
    /// için son ödeme alınır. Ödemeler türe göre gruplanarak <b>tek bir satış fişine</b>
    /// aktarılır. Adisyonun tamamı ikramsa satış fişi oluşturulmaz, denetim kaydı yazılır.
    /// </summary>
    public async Task<HesapKapatSonucu> HesapKapatAsync(HesapKapatIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        // Clearing first keeps entities tracked by earlier calls on this shared context from
        // affecting the read.
        _db.ChangeTracker.Clear();
        var adisyon = await _db.Adisyonlar.AsNoTracking()
            .Include(a => a.Kalemler)
            .Include(a => a.Odemeler)
            .Include(a => a.Masa)
            .FirstOrDefaultAsync(a => a.Id == istek.AdisyonId, ct)
            ?? throw Hata(MasaHataKodu.AdisyonBulunamadi, "Adisyon bulunamadı.");

        // Zaten kapanmış: tekrar satış düşülmez (idempotent).
        if (adisyon.Durum == AdisyonDurumu.Kapandi)
        {
            // On an already closed bill, only the linked sale's receipt number is looked up. No
            // new sale is written, so repeating the call is harmless.
            var eski = adisyon.SatisId is { } sid
                ? await _db.Satislar.AsNoTracking().Where(s => s.Id == sid)
                    .Select(s => s.FisNo).FirstOrDefaultAsync(ct)
                : null;
            // The fourth argument is true only on this early return; the normal path passes false.
            return new HesapKapatSonucu(adisyon.SatisId, eski, adisyon.Toplam, true, Array.Empty<string>());
        }
        // Any status other than open or closed is rejected with the cancelled-bill error.
        if (adisyon.Durum != AdisyonDurumu.Acik)
            throw Hata(MasaHataKodu.AdisyonKapali, "Bu adisyon iptal edilmiş.");

        MasaFisIndirimi? fis = null;
        // A discount is computed only when a non-blank coupon code or a stamp card id is given;
        // otherwise fis stays null and every discount below becomes zero.
        if (!string.IsNullOrWhiteSpace(istek.KuponKodu) || istek.DamgaKartiId is not null)
        {
            // A separate copy of the bill with only its items is loaded for the discount
            // calculation.
            var indirimAdisyonu = await _db.Adisyonlar.AsNoTracking()
                .Include(a => a.Kalemler)
                .FirstAsync(a => a.Id == adisyon.Id, ct);
            fis = await FisIndirimiHesaplaAsync(indirimAdisyonu, istek.KuponKodu, istek.DamgaKartiId, istek.MusteriId, ct);
            // As the message states, a negative remainder means payments already taken exceed the
            // discounted total, so the discount is refused rather than overpaid.
            if (fis.Kalan < 0)
                throw Hata(MasaHataKodu.OdemeGecersiz,
                    $"Alınan ödemeler kupon / damga sonrası tutarı ({fis.YeniToplam / 100m:N2} ₺) aşıyor; indirim uygulanamaz.");
            if (fis.Kalan > 0)
            {
                // A positive remainder must be settled here, so a payment type is required.
                if (istek.SonOdemeTuru is not { } sonOdemeTuru)
                    throw Hata(MasaHataKodu.KalanVar,
                        $"Kupon / damga sonrası kalan {fis.Kalan / 100m:N2} ₺ için ödeme türü seçin.");
                // An empty SonOdemeIstekId is replaced with a fresh UUIDv7 request id.
                await OdemeAlAsync(new AdisyonOdemeIstegi
                {
                    IstekId = istek.SonOdemeIstekId == Guid.Empty ? UuidV7.Yeni() : istek.SonOdemeIstekId,
                    AdisyonId = adisyon.Id,
                    KasaId = istek.KasaId,
                    PersonelId = istek.PersonelId,
                    Tur = sonOdemeTuru,
                    Tutar = fis.Kalan,
                    AlinanNakit = istek.SonOdemeAlinanNakit,
                    Aciklama = istek.SonOdemeAciklama ?? "Kupon / damga sonrası kalan",
                }, ct);

                // The bill is reloaded so Odemeler and OdenenToplam include the payment just
                // recorded.
                _db.ChangeTracker.Clear();
                adisyon = await _db.Adisyonlar.AsNoTracking()
                    .Include(a => a.Kalemler)
                    .Include(a => a.Odemeler)
                    .Include(a => a.Masa)
                    .FirstAsync(a => a.Id == istek.AdisyonId, ct);
            }
        }

        // With Toplam 12000 and a 2000 discount the expected total is 10000. OdenenToplam must
        // equal it exactly, since any shortfall or excess blocks closing.
        var beklenenToplam = adisyon.Toplam - (fis?.ToplamIndirim ?? 0);
        if (beklenenToplam != adisyon.OdenenToplam)
            throw Hata(MasaHataKodu.KalanVar, $"Kalan bakiye var ({(beklenenToplam - adisyon.OdenenToplam) / 100m:N2} ₺). Hesap kapatılamaz.");

        // Deleted items are dropped, and ordering by added time and then Id gives a stable line
        // order.
        var satirlar = adisyon.Kalemler
            .Where(k => !k.Silindi)
            .OrderBy(k => k.EklenmeZamani).ThenBy(k => k.Id)
            .ToList();
        if (satirlar.Count == 0)
            throw Hata(MasaHataKodu.GecersizIstek, "Adisyonda ürün yok.");

        // Tek fiş: adisyondaki tüm ödemeler tek satış belgesinde toplanır.
        // Adisyon tamamen ikramsa (kalem var, toplam 0) satış açılmaz.
        SatisSonucu? fisSonucu = null;
        // A bill with items but a zero total is fully complimentary, so no sale is opened and
        // fisSonucu stays null.
        if (adisyon.Toplam > 0)
        {
            // The sale service shares this context and clock.
            var satisServisi = new Satislar.SatisServisi(_db, _zaman);
            // Virtual tables get an order title plus phone as the description. The customer id is
            // passed only when a discount applied. For complimentary lines the whole Indirim goes
            // to SatirIndirimi; otherwise the campaign part is split out, e.g. Indirim 500 with
            // KampanyaIndirimi 200 gives SatirIndirimi 300.
            fisSonucu = await satisServisi.SatisiTamamlaAsync(new SatisTamamlaIstegi
            {
                IstekId = adisyon.Id, // aynı adisyondan tek fiş
                KasaId = istek.KasaId,
                PersonelId = istek.PersonelId,
                OnaylayanPersonelId = istek.OnaylayanPersonelId,
                Aciklama = !adisyon.Masa.Sanal
                    ? MasaAdi(adisyon.Masa) + " adisyonu"
                    : SiparisBasligi(adisyon.Kanal, adisyon.SiparisNo, adisyon.MusteriAdi)
                      + (adisyon.MusteriTelefon is { } tel ? $" · {tel}" : string.Empty),
                Kanal = adisyon.Kanal,
                MusteriId = fis is not null ? istek.MusteriId : null,
                KuponKodu = fis?.KuponKodu,
                KuponIndirimi = fis?.KuponIndirimi ?? 0,
                DamgaKartiId = fis?.DamgaKartiId,
                DamgaIndirimi = fis?.DamgaIndirimi ?? 0,
                Satirlar = satirlar.Select(k => new SepetSatiri
                {
                    UrunId = k.UrunId,
                    Miktar = k.Miktar,
                    BirimFiyat = k.BirimFiyat,
                    SatirIndirimi = k.Indirim - (k.Ikram ? 0 : k.KampanyaIndirimi),
                    KampanyaIndirimi = k.Ikram ? 0 : k.KampanyaIndirimi,
                    OnayliKampanyaAdi = !k.Ikram && k.KampanyaIndirimi > 0
                        ? k.KampanyaAdi ?? "Kampanya"
                        : null,
                    OzellikKopyasi = SatirOzellikleri.Oku(k.OzelliklerJson),
                }).ToList(),
                // Ödemeler türe göre gruplanıp toplanır.
                Odemeler = adisyon.Odemeler
                    .GroupBy(o => o.Tur)
                    .OrderBy(g => g.Key)
                    .Select(g => new OdemeGirdisi
                    {
                        Tur = g.Key,
                        Tutar = g.Sum(o => o.Tutar),
                    })
                    .ToList(),
            }, ct);
        }

        _db.ChangeTracker.Clear();
        // This load is tracked so the status change below is saved.
        var kapanacak = await _db.Adisyonlar.FirstAsync(a => a.Id == adisyon.Id, ct);
        // If the bill is no longer open by now, nothing is changed, saved or audited.
        if (kapanacak.Durum == AdisyonDurumu.Acik)
        {
            kapanacak.Durum = AdisyonDurumu.Kapandi;
            kapanacak.KapanisZamani = Simdi;
            kapanacak.KapatanPersonelId = istek.PersonelId;
            kapanacak.SatisId = fisSonucu?.SatisId;
            // With no sale, an audit record notes that the whole bill was complimentary.
            if (fisSonucu is null)
                _db.DenetimKayitlari.Add(new DenetimKaydi
                {
                    Islem = DenetimIslemi.Indirim,
                    PersonelId = istek.PersonelId,
                    OnaylayanPersonelId = istek.OnaylayanPersonelId,
                    VarlikTuru = "Adisyon",
                    VarlikId = adisyon.Id,
                    KasaId = istek.KasaId,
                    Aciklama = Etiket(adisyon.Masa, adisyon) + ": adisyonun tamamı ikram — satış fişi oluşturulmadı",
                });
            await _db.SaveChangesAsync(ct);
        }

        // Nothing is left tracked. The total is 0 and the warnings are empty when no sale was
        // created.
        _db.ChangeTracker.Clear();
        return new HesapKapatSonucu(fisSonucu?.SatisId, fisSonucu?.FisNo, fisSonucu?.GenelToplam ?? 0, false,
            fisSonucu?.Uyarilar ?? Array.Empty<string>());
    }
}
