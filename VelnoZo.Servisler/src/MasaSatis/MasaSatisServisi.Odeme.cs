using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Ortak;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

public sealed partial class MasaSatisServisi
{
    #region Ödeme — KASA'DA, açık bir vardiya üstünden
    /// <summary>
    /// Aynı ödeme kimliğiyle kayıt yoksa <c>null</c>; varsa ama başka adisyona aitse hata atar,
    /// aksi halde mevcut kaydın sonucunu döner.
    /// </summary>
    private async Task<AdisyonOdemeSonucu?> MevcutOdemeAsync(AdisyonOdemeIstegi istek, CancellationToken ct)
    {
        // The request id doubles as the payment's primary key, so a resent request finds the row
        // it created the first time and is answered from it instead of charging again.
        AdisyonOdemesi? onceki = await _db.AdisyonOdemeleri.AsNoTracking().FirstOrDefaultAsync(x => x.Id == istek.IstekId, ct);
        if (onceki is null) return null;

        if (onceki.AdisyonId != istek.AdisyonId)
            throw Hata(MasaHataKodu.GecersizIstek, "Bu ödeme kimliği başka bir adisyonda kullanılmış.");

        AdisyonDetayi hesap = await AdisyonGetirAsync(onceki.AdisyonId, ct);
        // Change is rebuilt from the stored row; with no cash recorded it is zero, e.g. Tutar 5000
        // and AlinanNakit null gives 0.
        return new AdisyonOdemeSonucu(hesap, onceki.Tutar, (onceki.AlinanNakit ?? onceki.Tutar) - onceki.Tutar, ZatenKayitliydi: true);
    }

    /// <summary>
    /// Bir adisyondan (hesabın bir kısmı/tamamı) ödeme alır.
    ///  • <see cref="AdisyonOdemeIstegi.Kalemler"/> doluysa <b>ürün bazlı</b>: seçilen kalemlerin
    ///    kalan miktarı işaretlenir, tutar oransal hesaplanır; aksi halde <b>tutar bazlı</b>.
    ///  • Ödeme, KASA'da açık bir vardiya üstüne kaydedilir.
    ///  • Kapatılmış adisyona ödeme alınamaz.
    /// </summary>
    private async Task<AdisyonOdemeSonucu> OdemeIsleAsync(AdisyonOdemeIstegi istek, CancellationToken ct)
    {
        Adisyon adisyon = await _db.Adisyonlar
            .Include(a => a.Kalemler).Include(a => a.Masa)
            .FirstOrDefaultAsync(a => a.Id == istek.AdisyonId, ct)
            ?? throw Hata(MasaHataKodu.AdisyonBulunamadi, "Adisyon bulunamadı.");

        if (adisyon.Durum != AdisyonDurumu.Acik)
            throw Hata(MasaHataKodu.AdisyonKapali, "Bu adisyon kapatılmış.");

        Personel personel = await PersonelYetkileri.GetirAsync(_db, istek.PersonelId, ct)
            ?? throw Hata(MasaHataKodu.PersonelBulunamadi, "Personel bulunamadı veya pasif.");

        Vardiya vardiya = await _db.Vardiyalar.AsNoTracking()
            .FirstOrDefaultAsync(v => v.KasaId == istek.KasaId && v.Durum == VardiyaDurumu.Acik, ct)
            ?? throw Hata(MasaHataKodu.VardiyaAcikDegil, "Bu kasada açık vardiya yok. Ödeme almak için önce vardiya açın.");

        // A payment type switched off in settings is refused even while a shift is open.
        if (!(await new AyarServisi(_db, null).GetirAsync(ct)).OdemeTuruAcik(istek.Tur))
            throw Hata(MasaHataKodu.OdemeTuruGecersiz, $"{istek.Tur} ödeme türü ayarlardan kapatılmış.");

        // Amounts are in kuruş; the remaining balance is what the payments so far have not yet
        // covered.
        long kalan = adisyon.Toplam - adisyon.OdenenToplam;
        string? ozet = null;
        long tutar;

        if (istek.Kalemler is { Count: > 0 })
        {
            // ---- Ürün bazlı ----
            tutar = 0;
            List<string> parcalar = [];
            // Aynı kalem birden çok kez gönderilmişse miktarları toplanarak tek seferde işlenir.
            IEnumerable<KalemOdemesi> toplanmis = istek.Kalemler.GroupBy(x => x.KalemId)
                .Select(g => new KalemOdemesi(g.Key, g.Sum(x => x.Miktar)));
            foreach (KalemOdemesi op in toplanmis)
            {
                AdisyonKalemi kalem = adisyon.Kalemler.FirstOrDefault(x => x.Id == op.KalemId && !x.Silindi)
                    ?? throw Hata(MasaHataKodu.GecersizIstek, "Seçilen kalem bu adisyonda yok.");
                long kalanMiktar = kalem.Miktar - kalem.OdenenMiktar;
                if (op.Miktar <= 0 || op.Miktar > kalanMiktar)
                    throw Hata(MasaHataKodu.MiktarGecersiz,
                        $"'{kalem.UrunAdi}' için en fazla {MiktarMetni(kalanMiktar)} ödenebilir.");

                // Oransal tutar: (toplam × ödenen fark) / miktar — kuruş kayıpları yuvarlatmada toparlanır.
                long parca = Hesaplama.Oransal(kalem.Tutar, kalem.OdenenMiktar + op.Miktar, kalem.Miktar)
                             - Hesaplama.Oransal(kalem.Tutar, kalem.OdenenMiktar, kalem.Miktar);
                // This mutates a tracked item, so the paid quantity is saved together with the
                // payment row in one SaveChanges.
                kalem.OdenenMiktar += op.Miktar;
                tutar += parca;
                parcalar.Add($"{MiktarMetni(op.Miktar)}× {kalem.UrunAdi}");
            }

            if (tutar <= 0)
                throw Hata(MasaHataKodu.OdemeGecersiz, "Seçilen ürünlerin tutarı sıfır (ikram). Ödenecek ürün seçin.");
            // Earlier amount-based payments lower the remaining balance but mark no items, so item
            // prices can exceed what is still owed.
            if (tutar > kalan)
                throw Hata(MasaHataKodu.OdemeGecersiz, "Seçilen ürünlerin tutarı kalan bakiyeyi aşıyor (önceden tutar bazlı ödeme alınmış). Tutar bazlı ödeme alın.");
            ozet = "Ürün bazlı: " + string.Join(", ", parcalar);
            if (ozet.Length > 500) ozet = ozet[..500];
        }
        else
        {
            // ---- Tutar bazlı ----
            tutar = istek.Tutar;
            if (tutar <= 0) throw Hata(MasaHataKodu.OdemeGecersiz, "Ödeme tutarı sıfırdan büyük olmalıdır.");
            if (tutar > kalan)
                throw Hata(MasaHataKodu.OdemeGecersiz, $"Ödeme tutarı kalan bakiyeyi ({(decimal)kalan / 100:N2} ₺) aşamaz.");
            string? aciklama = Bos(istek.Aciklama);
            ozet = aciklama is { Length: > 500 } ? aciklama[..500] : aciklama;
        }

        // Cash is only checked when given; leaving it null is allowed and yields zero change in the
        // result.
        if (istek.AlinanNakit is { } alinan && alinan < tutar)
            throw Hata(MasaHataKodu.OdemeGecersiz, "Alınan nakit, ödenen tutardan az olamaz.");

        _db.AdisyonOdemeleri.Add(new AdisyonOdemesi
        {
            Id = istek.IstekId,
            AdisyonId = adisyon.Id,
            Tur = istek.Tur,
            Tutar = tutar,
            AlinanNakit = istek.AlinanNakit,
            UrunBazli = (istek.Kalemler is { Count: > 0 }),
            Zaman = Simdi,
            PersonelId = personel.Id,
            KasaId = istek.KasaId,
            VardiyaId = vardiya.Id,
            Aciklama = ozet
        });
        adisyon.OdenenToplam += tutar;

        await _db.SaveChangesAsync(ct);

        // Clearing the tracker makes the returned bill detail come fresh from the database rather
        // than from tracked entities.
        _db.ChangeTracker.Clear();
        AdisyonDetayi hesap = await AdisyonGetirAsync(adisyon.Id, ct);
        return new AdisyonOdemeSonucu(hesap, tutar, (istek.AlinanNakit ?? tutar) - tutar, ZatenKayitliydi: false);
    }
    #endregion
}
