/*
 * Builds one audit feed of everything done in a time window from three sources, read one after
 * another: audit log records, completed sale and refund receipts, and table tickets (opening and
 * closing). Each source is read newest first with no tracking and capped at AzamiKayit. The rows
 * become YapilanKaydi entries, which SupheliIslemKurallari flags before the filter is applied. The
 * result holds the filtered view, the totals, the suspicious count, the staff names and a capped
 * flag. Separate methods build a text detail for a single row, going from its sale, its ticket, or
 * a ticket item up to that item's ticket.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using VelnoZo.Ortak.Denetim;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.MasaSatis;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Denetim;

/// <summary>Sayfanın üç kaynağını tek akışa getirir — sırayla, AsNoTracking ile.</summary>
public sealed class TumYapilanlarServisi
{
    /// <summary>
    /// One context serves every query in this class; GetirAsync clears its change tracker before
    /// reading.
    /// </summary>
    private readonly PosDbContext _db;
    public TumYapilanlarServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    /// <summary>
    /// Maps five settings values to suspicion thresholds. The first four are cast to int; the
    /// fifth, the high-amount limit, is passed as returned.
    /// </summary>
    public static SupheEsikleri Esikler(VelnoZo.Servisler.Ayarlar.AyarDegerleri a) =>
        new(
            (int)a.Sayi("Denetim.YuksekIndirimYuzdesi"),
            (int)a.Sayi("Denetim.SikIndirimGunluk"),
            (int)a.Sayi("Denetim.YogunIptalGunluk"),
            (int)a.Sayi("Denetim.FiyatSapmaKati"),
            a.Sayi("Denetim.YuksekTutar"));

    public async Task<TumYapilanlarSonucu> GetirAsync(
        TumYapilanlarSorgusu sorgu, SupheEsikleri? esikler = null,
        TimeZoneInfo? saatDilimi = null, CancellationToken ct = default)
    {
        // The window is half-open on every source: a time equal to BitisUtc is excluded, and one
        // equal to BaslangicUtc is included.
        ArgumentNullException.ThrowIfNull(sorgu);
        var (bas, bit) = (sorgu.BaslangicUtc, sorgu.BitisUtc);
        var azami = sorgu.AzamiKayit;       // hepsi-bir-arada sayfalama: her kaynak en çok bu kadar,
                                            // yani akış en çok 3×azami — sınırsız belleğe karşı sigorta
        _db.ChangeTracker.Clear();      // kaynaklar arasında kimlik-haritası temizliği

        bool sinirli = false;            // herhangi kaynak üst sınıra değdi mi (rapordaki "en çok")

        // Newest-first ordering before Take means that when a window holds more than azami
        // records, the oldest ones are dropped.
        var denetim = await DtoListesiAsync(_db, _db.DenetimKayitlari.AsNoTracking()
            .Where(d => d.OlusturmaZamani >= bas && d.OlusturmaZamani < bit)
            .OrderByDescending(d => d.OlusturmaZamani).Take(azami), ct);
        // A count exactly equal to azami sets the flag even when the window held exactly that
        // many, so the flag means "may be truncated".
        sinirli |= denetim.Count == azami;
        var tumu = denetim.Select(YapilanDonusturucu.Denetimden).ToList();

        // Only completed receipts are read. Lines load in separate SQL queries through
        // AsSplitQuery. The discount passed on excludes campaign line discounts: IndirimToplam 500
        // with 300 of campaign discount gives 200.
        var fisler = await _db.Satislar.AsNoTracking()
            .Where(s => s.Durum == SatisDurumu.Tamamlandi && s.Tarih >= bas && s.Tarih < bit)
            .OrderByDescending(s => s.Tarih).Take(azami)
            .Select(s => new
            {
                s.Id, s.Tur, s.Tarih, s.FisNo, Personel = s.Personel.AdSoyad, Kasa = s.Kasa.Ad,
                s.AraToplam, s.GenelToplam, IndirimToplam = s.IndirimToplam - s.Satirlar.Sum(x => x.KampanyaIndirimi),
                Satirlar = s.Satirlar.Select(x => new { x.BirimFiyat, x.OzelliklerJson, Liste = x.Urun.SatisFiyati }).ToList()
            }).AsSplitQuery().ToListAsync(ct);
        sinirli |= fisler.Count == azami;
        foreach (var s in fisler)
        {
            // Lines with option JSON are skipped, and lines with no deviation factor are dropped.
            // Max over an empty nullable sequence gives null, so a receipt with no qualifying line
            // carries no factor.
            var kat = s.Satirlar.Where(x => x.OzelliklerJson == null)
                .Select(x => SupheliIslemKurallari.SapmaKati(x.BirimFiyat, x.Liste)).Where(x => x.HasValue).Max();
            // Refund sales map to FisTuru.Iade; every other sale type is treated as a sale
            // receipt.
            tumu.Add(YapilanDonusturucu.Fisten(s.Id, s.Tur == SatisTuru.Iade ? FisTuru.Iade : FisTuru.Satis,
                Utc(s.Tarih), s.Personel, s.FisNo, s.Kasa, s.AraToplam, s.IndirimToplam, s.GenelToplam,
                s.Satirlar.Count, kat));
        }

        // Adisyon akışı: açılış ve kapanış; fiş gibi azamiyle sayfalanır.
        var adisyonlar = await _db.Adisyonlar.AsNoTracking()
            .Where(a => (a.AcilisZamani >= bas && a.AcilisZamani < bit)
                     || (a.KapanisZamani >= bas && a.KapanisZamani < bit))
            .OrderByDescending(a => a.AcilisZamani).Take(azami)
            .Select(a => new
            {
                a.Id, a.Durum, a.AcilisZamani, a.KapanisZamani, a.SatisId, a.Toplam, a.KapatanPersonelId,
                MasaNo = a.Masa.No, MasaAd = a.Masa.Ad, Sanal = a.Masa.Sanal, a.Kanal, a.SiparisNo, a.MusteriAdi,
                Acan = a.AcanPersonel.AdSoyad, KalemSayisi = a.Kalemler.Count(k => !k.Silindi)
            }).ToListAsync(ct);
        // Tickets are ordered by opening time. A ticket opened before the window but closed inside
        // it ranks as older and is among the first dropped by Take.
        sinirli |= adisyonlar.Count == azami;

        // Kapatan adı: kapatanı bilinmeyen adisyonda açanı gösterilir; tek ek sorgu.
        var kapatanIdleri = adisyonlar.Where(a => a.KapatanPersonelId != null)
            .Select(a => a.KapatanPersonelId!.Value).Distinct().ToList();
        // Query filters are ignored so that staff hidden by global filters still resolve to a
        // name. Contains becomes an IN list, and an empty id list yields an empty dictionary.
        var kapatanAdlari = await _db.Personeller.IgnoreQueryFilters().AsNoTracking()
            .Where(p => kapatanIdleri.Contains(p.Id)).ToDictionaryAsync(p => p.Id, p => p.AdSoyad, ct);

        // Each ticket yields zero, one or two entries, depending on which of its opening and
        // closing times fall inside the window.
        foreach (var ad in adisyonlar)
        {
            // Virtual tables take the order heading. Real tables use their name, or "Masa {No}"
            // when the name is blank.
            var masaEtiketi = ad.Sanal ? MasaSatisServisi.SiparisBasligi(ad.Kanal, ad.SiparisNo, ad.MusteriAdi)
                : string.IsNullOrWhiteSpace(ad.MasaAd) ? $"Masa {ad.MasaNo}" : ad.MasaAd;
            // The query also admitted tickets that only closed inside the window, so the opening
            // time is checked again here.
            if (ad.AcilisZamani >= bas && ad.AcilisZamani < bit)
                tumu.Add(new YapilanKaydi
                {
                    Id = ad.Id, ZamanUtc = Utc(ad.AcilisZamani), Kaynak = YapilanKaynagi.Adisyon,
                    Tur = YapilanTuru.MasaAcildi, PersonelAdi = ad.Acan,
                    Ozet = masaEtiketi + " açıldı",
                    VarlikTuru = "Adisyon", VarlikId = ad.Id, AdisyonId = ad.Id
                });
            // Only tickets with status Kapandi get a close entry. If the closer is unknown or has
            // no name entry, the opener's name is shown.
            if (ad.Durum == AdisyonDurumu.Kapandi && ad.KapanisZamani is { } kap && kap >= bas && kap < bit)
                tumu.Add(new YapilanKaydi
                {
                    Id = ad.Id, ZamanUtc = Utc(kap), Kaynak = YapilanKaynagi.Adisyon,
                    Tur = YapilanTuru.MasaKapandi,
                    PersonelAdi = ad.KapatanPersonelId is { } kp && kapatanAdlari.TryGetValue(kp, out var kn) ? kn : ad.Acan,
                    Ozet = ad.SatisId != null ? masaEtiketi + " kapandı · hesap fişe döndü"
                         : masaEtiketi + " satışsız kapandı (" + ad.KalemSayisi + " kalem)",
                    Tutar = ad.Toplam, SatissizKapandi = ad.SatisId == null,
                    VarlikTuru = "Adisyon", VarlikId = ad.Id, AdisyonId = ad.Id, SatisId = ad.SatisId
                });
        }

        // İşaretle → toplam/şüpheli sayıları tüm akıştan, görüntüyü süzgeçten ver
        SupheliIslemKurallari.Isaretle(tumu, esikler, saatDilimi);
        // The "—" placeholder is left out. Names are de-duplicated case-insensitively under the
        // current culture, then sorted case-insensitively under Turkish culture rules.
        var personelAdlari = tumu.Select(k => k.PersonelAdi).Where(p => p != "—")
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .OrderBy(p => p, StringComparer.Create(new System.Globalization.CultureInfo("tr-TR"), true)).ToList();
        // Totals and the suspicious count come from the whole flagged list. Only the first
        // argument is reduced by the filter, and Tumu keeps the full list.
        return new TumYapilanlarSonucu(SupheliIslemKurallari.Suz(tumu, sorgu.Suzgec), tumu.Count,
            tumu.Count(k => k.SupheliMi), personelAdlari, sinirli) { Tumu = tumu };
    }

    /// <summary>Denetim kayıtlarını personel ve kasa adlarıyla <see cref="DenetimKaydiDto"/> listesine çevirir.</summary>
    public static async Task<List<DenetimKaydiDto>> DtoListesiAsync(PosDbContext db,
        IQueryable<DenetimKaydi> sorgu, CancellationToken ct = default)
    {
        // Runs the caller's query with its ordering and limit, projecting only the fields needed
        // here.
        var kayitlar = await sorgu.Select(d => new
        {
            d.Id, d.OlusturmaZamani, d.Islem, d.PersonelId, d.OnaylayanPersonelId,
            d.KasaId, d.VarlikTuru, d.VarlikId, d.EskiDeger, d.YeniDeger, d.Aciklama
        }).ToListAsync(ct);
        // An empty result skips both name lookups.
        if (kayitlar.Count == 0) return new List<DenetimKaydiDto>();

        // Both the acting and the approving staff ids are collected, so one query resolves all
        // names.
        var personelIdleri = kayitlar
            .SelectMany(d => new[] { d.PersonelId, d.OnaylayanPersonelId })
            .Where(x => x != null).Select(x => x!.Value).Distinct().ToList();
        var adlar = await db.Personeller.IgnoreQueryFilters().AsNoTracking()
            .Where(p => personelIdleri.Contains(p.Id)).ToDictionaryAsync(p => p.Id, p => p.AdSoyad, ct);

        // Register names are resolved the same way, ignoring query filters, in one query.
        var kasaIdleri = kayitlar.Where(d => d.KasaId != null).Select(d => d.KasaId!.Value).Distinct().ToList();
        var kasalar = await db.Kasalar.IgnoreQueryFilters().AsNoTracking()
            .Where(k => kasaIdleri.Contains(k.Id)).ToDictionaryAsync(k => k.Id, k => k.Ad, ct);

        // AdBul returns null for a missing id or an id with no name, so the DTO's name fields may
        // be null.
        return kayitlar.Select(d => new DenetimKaydiDto(d.Id, Utc(d.OlusturmaZamani), d.Islem.ToString(),
            AdBul(adlar, d.PersonelId), AdBul(adlar, d.OnaylayanPersonelId), AdBul(kasalar, d.KasaId),
            d.VarlikTuru, d.VarlikId, d.EskiDeger, d.YeniDeger, d.Aciklama)).ToList();
    }

    /// <summary>Denetim raporundaki satırın ayrıntısı (fiş ya da adisyon).
    /// Nesne artık yoksa null → çağıran "bulunamadı".</summary>
    public async Task<IslemAyrintisi?> AyrintiGetirAsync(YapilanKaydi kayit, CancellationToken ct = default)
    {
        // Resolution order is sale first, then ticket, then ticket item.
        ArgumentNullException.ThrowIfNull(kayit);

        // If the sale id is set but the sale is not found, the method falls through to the ticket
        // id.
        if (kayit.SatisId is { } sid && await FisAyrintisiAsync(sid, ct) is { } fis) return fis;
        // When AdisyonId is set, its result is returned even if it is null; the item lookup is not
        // tried.
        if (kayit.AdisyonId is { } aid) return await AdisyonAyrintisiAsync(aid, ct);

        // Kalem düzeyindeki kayıtlar: kalemden üst adisyona çıkılır.
        if (kayit.VarlikTuru == "AdisyonKalemi" && kayit.VarlikId is { } kalemId &&
            await _db.Set<AdisyonKalemi>().AsNoTracking().IgnoreQueryFilters()
                .Where(k => k.Id == kalemId).Select(k => (Guid?)k.AdisyonId).FirstOrDefaultAsync(ct) is { } akid)
            return await AdisyonAyrintisiAsync(akid, ct);
        // Nothing resolved, so the caller shows "not found".
        return null;
    }

    private async Task<IslemAyrintisi?> FisAyrintisiAsync(Guid satisId, CancellationToken ct)
    {
        // Query filters are ignored so that filtered-out sales, and their staff and register,
        // still open in detail.
        var satis = await _db.Satislar.AsNoTracking().IgnoreQueryFilters().Include(x => x.Satirlar)
            .Include(x => x.Odemeler).Include(x => x.Personel).Include(x => x.Kasa)
            .FirstOrDefaultAsync(x => x.Id == satisId, ct);
        if (satis == null) return null;

        var govde = new List<string>();
        // The first line shows the receipt kind, number, register and staff name.
        govde.Add($"{(satis.Tur == SatisTuru.Iade ? "İade" : "Satış")} fişi {satis.FisNo} · {satis.Kasa.Ad} · {satis.Personel.AdSoyad}");
        govde.Add($"Tarih: {Yerel(satis.Tarih):dd.MM.yyyy HH:mm} · Durum: {satis.Durum}");
        govde.Add(new string('─', 40));
        // Quantities are stored in thousandths: a Miktar of 1500 prints as "1.5", and 1000 prints
        // as "1".
        foreach (var x in satis.Satirlar.OrderBy(x => x.SiraNo))
            govde.Add($"{x.UrunAdi}  {x.Miktar / 1000m:0.###} × {Para(x.BirimFiyat)} = {Para(x.SatirToplami)}"
                + (x.SatirIndirimi > 0 ? "  (indirim " + Para(x.SatirIndirimi) + ")" : ""));
        govde.Add(new string('─', 40));
        govde.Add($"Ara toplam: {Para(satis.AraToplam)} · İndirim: {Para(satis.IndirimToplam)} · Genel toplam: {Para(satis.GenelToplam)}");
        // Each payment gets its own line, in the order the collection holds them.
        foreach (var o in satis.Odemeler) govde.Add($"Ödeme: {o.Tur} {Para(o.Tutar)}");
        return new IslemAyrintisi($"Fiş {satis.FisNo}", govde);
    }

    private async Task<IslemAyrintisi?> AdisyonAyrintisiAsync(Guid adisyonId, CancellationToken ct)
    {
        // The ticket header is loaded with its table, opener and payments, ignoring query filters.
        var ad = await _db.Adisyonlar.AsNoTracking().IgnoreQueryFilters().Include(x => x.Masa)
            .Include(x => x.AcanPersonel).Include(x => x.Odemeler)
            .FirstOrDefaultAsync(x => x.Id == adisyonId, ct);
        if (ad == null) return null;

        // Items are loaded separately, including deleted ones, and ordered by the time they were
        // added.
        var kalemler = await _db.Set<AdisyonKalemi>().AsNoTracking().IgnoreQueryFilters()
            .Where(k => k.AdisyonId == adisyonId).OrderBy(k => k.EklenmeZamani).ToListAsync(ct);

        // The table label uses the same rule as the feed entries, so the titles match the report.
        var baslik = ad.Masa.Sanal ? MasaSatis.MasaSatisServisi.SiparisBasligi(ad.Kanal, ad.SiparisNo, ad.MusteriAdi)
            : string.IsNullOrWhiteSpace(ad.Masa.Ad) ? $"Masa {ad.Masa.No}" : ad.Masa.Ad;
        var govde = new List<string>();
        govde.Add($"{baslik} · açan {ad.AcanPersonel.AdSoyad} · {Yerel(ad.AcilisZamani):dd.MM.yyyy HH:mm}");
        // Any status other than Acik, Kapandi or Birlestirildi is shown as "İptal". "FİŞE DÖNMEDİ"
        // is added for non-open tickets that have no sale.
        govde.Add($"Durum: {(ad.Durum == AdisyonDurumu.Acik ? "Açık" : ad.Durum == AdisyonDurumu.Kapandi ? "Kapandı" : ad.Durum == AdisyonDurumu.Birlestirildi ? "Taşındı / birleştirildi" : "İptal")}" +
              (ad.KapanisZamani is { } kz ? $" · {Yerel(kz):dd.MM.yyyy HH:mm}" : "") +
              (ad.SatisId == null && ad.Durum != AdisyonDurumu.Acik ? " · FİŞE DÖNMEDİ" : ""));
        govde.Add(new string('─', 40));
        // Deleted items stay in the listing, marked with a prefix, so removals remain visible.
        foreach (var k in kalemler)
            govde.Add($"{(k.Silindi ? "[SİLİNDİ] " : "")}{k.UrunAdi}  {k.Miktar / 1000m:0.###} × {Para(k.BirimFiyat)} = {Para(k.Tutar)}"
                + (k.Ikram ? "  (ikram" + (k.IkramSebebi != null ? ": " + k.IkramSebebi : "") + ")" : k.Indirim > 0 ? "  (indirim " + Para(k.Indirim) + ")" : "")
                + (k.IptalSebebi != null ? "  [iptal sebebi: " + k.IptalSebebi + "]" : ""));
        govde.Add(new string('─', 40));
        // Shows the ticket total next to the amount paid, and the payment lines follow.
        govde.Add("Toplam: " + Para(ad.Toplam) + " · Ödenen: " + Para(ad.OdenenToplam));
        foreach (var o in ad.Odemeler) govde.Add($"Ödeme: {o.Tur} {Para(o.Tutar)}");
        return new IslemAyrintisi("Adisyon · " + baslik, govde);
    }

    /// <summary>
    /// Only relabels the Kind, without shifting the clock value. A Local or Unspecified value keeps
    /// its digits and is read as UTC.
    /// </summary>
    private static DateTime Utc(DateTime t) => t.Kind == DateTimeKind.Utc ? t : DateTime.SpecifyKind(t, DateTimeKind.Utc);
    /// <summary>
    /// Converts to the server's local time zone, not to the saatDilimi passed to GetirAsync.
    /// </summary>
    private static DateTime Yerel(DateTime utc) => TimeZoneInfo.ConvertTimeFromUtc(Utc(utc), TimeZoneInfo.Local);
    /// <summary>
    /// Amounts are long kuruş values, formatted by ParaBicimi.Tl.
    /// </summary>
    private static string Para(long kurus) => ParaBicimi.Tl(kurus);
    /// <summary>
    /// Returns null both for a null id and for an id missing from the dictionary.
    /// </summary>
    internal static string? AdBul(Dictionary<Guid, string> s, Guid? id) => id != null && s.TryGetValue(id.Value, out var v) ? v : null;
}
