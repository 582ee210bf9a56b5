/*
 * Loads one sale by id, including sales outside the context's query filters, and turns it into
 * print-engine records: either a full receipt (FisVerisi) with rows, feature add-ons, a per-rate
 * KDV breakdown and payments, or a non-fiscal preparation slip (HazirlikFisi) with only names,
 * quantities and feature names. Both builders read without change tracking, drop rows marked
 * deleted through filtered includes, order rows by SiraNo and throw InvalidOperationException when
 * the id matches nothing. The injected FisAyarlari supplies the shop name, header and footer lines
 * and code type, and decides whether the cashier and the KDV breakdown appear.
 */
using VelnoZo.Donanim;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Sunum.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.Fisler;

/// <summary>
/// Veritabanındaki bir satışı, satıcı bilgileriyle birlikte fiş basım motorunun anladığı
/// <see cref="FisVerisi"/> nesnesine çevirir. UI katmanı motor tiplerini bilmesin diye bu
/// çevirim sunum katmanında yapılır; böylece engine hiçbir iş kuralı taşımaz.
/// </summary>
public sealed class FisVerisiOlusturucu
{
    private readonly FisAyarlari _ayarlar;

    public FisVerisiOlusturucu(FisAyarlari ayarlar)
    {
        // A null settings object is rejected here, so the builder methods read the settings
        // without further checks.
        _ayarlar = ayarlar ?? throw new ArgumentNullException(nameof(ayarlar));
    }

    public async Task<FisVerisi> OlusturAsync(PosDbContext db, Guid satisId, CancellationToken ct = default)
    {
        // AsSplitQuery makes EF Core load the row and payment collections in separate SQL queries
        // instead of one joined result that would repeat the sale once per row and payment
        // combination.
        var satis = await db.Satislar.AsNoTracking()
            .IgnoreQueryFilters() // sorgu filtreleri dışında kalan satış da basılabilsin
            .Include(s => s.Satirlar.Where(x => !x.Silindi))
                .ThenInclude(x => x.Urun).ThenInclude(u => u.Birim)
            .Include(s => s.Odemeler.Where(o => !o.Silindi))
            .Include(s => s.Kasa)
            .Include(s => s.Personel)
            .Include(s => s.Musteri)
            .Include(s => s.IadeKaynakSatis)
            .AsSplitQuery()
            .FirstOrDefaultAsync(s => s.Id == satisId, ct)
            ?? throw new InvalidOperationException("Fişi basılacak satış bulunamadı.");

        var satirlar = satis.Satirlar
            .OrderBy(s => s.SiraNo)
            .Select(s => new FisSatiri(
                s.UrunAdi,
                s.Miktar,
                s.Urun.Birim.KisaAd,
                s.Urun.Birim.OndalikliMi,
                s.BirimFiyat,
                s.SatirIndirimi,
                s.SatirToplami,
                s.KdvOrani)
            {
                // OzelliklerJson satırın anlık fotoğrafı; fiş seçilen özellikleri BİLGİ olarak ekler.
                Ozellikler = SatirOzellikleri.Oku(s.OzelliklerJson)
                    .Select(o => new FisOzelligi(o.Ad, o.EkFiyat))
                    .ToList(),
            })
            .ToList();

        // KDV dökümü oran bazında gruplanır. Satırlar zaten KDV dahil fiyat verdiği için
        // KDV'siz = toplam − kdv.
        var kdv = satis.Satirlar
            .GroupBy(s => s.KdvOrani)
            .OrderBy(g => g.Key)
            .Select(g =>
            {
                // Example: two 20% rows with totals 120 and 60 and tax 20 and 10 give one line
                // (20, 150, 30); rates are listed in ascending order, and deleted rows were
                // already excluded by the filtered include.
                var toplam = g.Sum(s => s.SatirToplami);
                var vergi = g.Sum(s => s.KdvTutari);
                return new FisKdvSatiri(g.Key, toplam - vergi, vergi);
            })
            .ToList();

        // Payments are ordered by the numeric enum value of their type, and each type gets its
        // printed label from OdemeTuruAdi.
        var odemeler = satis.Odemeler
            .OrderBy(o => o.Tur)
            .Select(o => new FisOdemesi(OdemeTuruAdi(o.Tur), o.Tutar))
            .ToList();

        // Change given is summed over all payments, with a missing value counted as zero; the
        // cashier's name is only read when KasiyerGoster is on, whereas Kasa is always
        // dereferenced.
        return new FisVerisi(
            IsletmeAdi: _ayarlar.IsletmeAdi,
            UstBilgiSatirlari: _ayarlar.UstBilgiSatirlari.ToList(),
            KasaKodu: satis.Kasa.KasaKodu,
            FisNo: satis.FisNo,
            // Satış tarihi UTC olarak işaretlenir.
            Tarih: DateTime.SpecifyKind(satis.Tarih, DateTimeKind.Utc),
            Kasiyer: _ayarlar.KasiyerGoster ? satis.Personel.AdSoyad : string.Empty,
            IadeMi: satis.Tur == SatisTuru.Iade,
            KaynakFisNo: satis.IadeKaynakSatis?.FisNo,
            MusteriAdi: satis.Musteri?.Ad,
            Satirlar: satirlar,
            AraToplam: satis.AraToplam,
            IndirimToplam: satis.IndirimToplam,
            GenelToplam: satis.GenelToplam,
            Kdvler: _ayarlar.KdvDokumuGoster ? kdv : [],
            Odemeler: odemeler,
            ParaUstu: satis.Odemeler.Sum(o => o.ParaUstu ?? 0),
            AltBilgiSatirlari: _ayarlar.AltBilgiSatirlari.ToList())
        {
            KodTuru = _ayarlar.KodTuru,
            CagriNo = satis.CagriNo,
        };
    }
    /// <summary>
    /// NON-FİSCAL hazırlık fişi: yalnız ürünler, adetler ve seçilmiş
    /// özellikler — fiyat/KDV/ödeme YOK.
    /// </summary>
    public async Task<HazirlikFisi> HazirlikOlusturAsync(PosDbContext db, Guid satisId, string baslik = "HAZIRLIK", CancellationToken ct = default)
    {
        // Only the rows and their products' units are loaded here, since the slip shows no prices,
        // payments, cashier or customer.
        var satis = await db.Satislar.AsNoTracking()
            .IgnoreQueryFilters()
            .Include(s => s.Satirlar.Where(x => !x.Silindi))
                .ThenInclude(x => x.Urun).ThenInclude(u => u.Birim)
            .FirstOrDefaultAsync(s => s.Id == satisId, ct)
            ?? throw new InvalidOperationException("Hazırlık fişi basılacak satış bulunamadı.");

        // Quantities in decimal units are formatted with decimals and followed by the unit's short
        // name, while other units show the plain count without a unit; feature add-on prices are
        // dropped and only feature names are kept.
        var satirlar = satis.Satirlar
            .OrderBy(s => s.SiraNo)
            .Select(s => new HazirlikSatiri(
                s.UrunAdi,
                s.Urun.Birim.OndalikliMi ? Bicim.Miktar(s.Miktar, true) + " " + s.Urun.Birim.KisaAd : Bicim.Miktar(s.Miktar, false),
                SatirOzellikleri.Oku(s.OzelliklerJson).Select(o => o.Ad).ToList()))
            .ToList();

        return new HazirlikFisi(baslik, satis.FisNo, satis.CagriNo, DateTime.SpecifyKind(satis.Tarih, DateTimeKind.Utc), satirlar);
    }
    /// <summary>
    /// Known payment types get fixed Turkish labels, and any other value prints its enum name
    /// uppercased with the Bicim.Tr culture.
    /// </summary>
    public static string OdemeTuruAdi(OdemeTuru tur) => tur switch
    {
        OdemeTuru.Nakit => "NAKİT",
        OdemeTuru.Kart => "KREDİ KARTI",
        OdemeTuru.Veresiye => "VERESİYE",
        OdemeTuru.YemekKarti => "YEMEK KARTI",
        OdemeTuru.Havale => "HAVALE/EFT",
        _ => tur.ToString().ToUpper(Bicim.Tr),
    };
}
