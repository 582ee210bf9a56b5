/*
 * Applies records pulled from the cloud to the local POS database: products, customers and web
 * panel stock corrections. Each method changes entities on the PosDbContext it is given. The Local
 * lookups let several records be applied in one context before it is saved. Product and customer
 * updates are skipped when the local row is soft-deleted or carries a later update time than the
 * incoming one. Product apply also finds or creates the unit and VAT rows, reconciles barcodes and
 * options, and logs price changes; stock corrections are keyed on the panel-supplied Id, so a
 * repeated command is ignored.
 */
using System.Globalization;
using System.Text.Json;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

public sealed partial class SenkronMotoru
{
    private static readonly TimeSpan YazmaPayi = TimeSpan.FromSeconds(2);
    public static readonly TimeSpan WebKomutuHizliSure = TimeSpan.FromHours(2);
    public static readonly TimeSpan MasaDurumuYenilemeAraligi = TimeSpan.FromMinutes(5);
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    public static readonly TimeSpan MasaCagrisiGecerlilik = TimeSpan.FromMinutes(15);

    private sealed record VardiyaOzeti(long Satis, long Iade, int Fis);

    internal static async Task UrunUygulaAsync(PosDbContext db, UrunDto g, CancellationToken ct)
    {
        // IgnoreQueryFilters lets soft-deleted products be found so they can be skipped below. The
        // Include calls load the full barcode and option collections so they can be reconciled
        // against the incoming lists.
        var u = await db.Urunler.IgnoreQueryFilters().Include(x => x.Barkodlar).Include(x => x.Ozellikler)
                   .FirstOrDefaultAsync(x => x.Id == g.Id, ct);
        var guncellemeUtc = Utc(g.GuncellemeZamaniUtc);
        if (u != null && u.Silindi) return;                       // silinmiş kayıt atlanır
        // The comparison is strict, so an incoming record with an equal timestamp is still
        // applied.
        if (u != null && Utc(u.GuncellemeZamani) > guncellemeUtc) return;   // burada daha yeni — yerel kayıt korunur

        // The Local lookups find a unit or VAT row added earlier in the same context but not yet
        // saved, so two new products sharing it do not create duplicates. A new unit named
        // "Kilogram" gets KG and allows decimals, "Adet" gets AD and does not, and any other name
        // gets AD and allows decimals. A new VAT row is named from Oran / 100, so an Oran of 1000
        // becomes "%10".
        var birimAdi = BirimAdi(g.BirimKodu);
        // Önce ada göre mevcut birim aranır; yoksa tipe göre türetilmiş yeni birim eklenir.
        var birim = await db.Birimler.FirstOrDefaultAsync(b => b.Ad == birimAdi, ct)
                 ?? db.Birimler.Local.FirstOrDefault(b => b.Ad == birimAdi)
                 ?? db.Birimler.Add(new Birim { Ad = birimAdi,
                        KisaAd = birimAdi switch { "Kilogram" => "KG", "Litre" => "LT", _ => "AD" },
                        OndalikliMi = birimAdi != "Adet" }).Entity;
        // Aynı oranlı KDV satırı (aktif olan önce) kullanılır; yoksa yeni satır eklenir.
        var kdv = await db.KdvOranlari.Where(k => k.Oran == g.KdvOrani).OrderByDescending(k => k.Aktif).FirstOrDefaultAsync(ct)
                 ?? db.KdvOranlari.Local.FirstOrDefault(k => k.Oran == g.KdvOrani)
                 ?? db.KdvOranlari.Add(new KdvOrani { Ad = $"%{g.KdvOrani / 100m:0.##}", Oran = g.KdvOrani }).Entity;

        if (u == null)
        {
            // A new product gets its prices directly, with no price history, because there is no
            // old price to record.
            u = new Urun { Id = g.Id, SatisFiyati = g.SatisFiyati, AlisFiyati = g.AlisFiyati };
            db.Urunler.Add(u);
            // Açılış stoğu: bulutun bildirdiği mevcut stok bir stok hareketiyle birlikte yazılır.
            if (g.MevcutStok > 0)
            {
                // Only a positive incoming stock is written, together with its opening movement;
                // zero or negative leaves the stock unset and adds no movement.
                u.MevcutStok = g.MevcutStok;
                db.StokHareketleri.Add(new StokHareketi { Urun = u, Tur = StokHareketTuru.AcilisStogu,
                    Miktar = g.MevcutStok, Tarih = DateTime.UtcNow, KaynakBelgeTuru = KaynakBelgeTuru.Manuel,
                    Aciklama = "VelnoZo: açılış stoğu" });
            }
        }
        else
        {
            // History rows must be added before the prices are overwritten below, because
            // EskiFiyat reads the current local value.
            if (u.SatisFiyati != g.SatisFiyati)
                db.FiyatGecmisleri.Add(new FiyatGecmisi { UrunId = u.Id, Tur = FiyatTuru.Satis, EskiFiyat = u.SatisFiyati, YeniFiyat = g.SatisFiyati });
            if (u.AlisFiyati != g.AlisFiyati)
                db.FiyatGecmisleri.Add(new FiyatGecmisi { UrunId = u.Id, Tur = FiyatTuru.Alis, EskiFiyat = u.AlisFiyati, YeniFiyat = g.AlisFiyati });
            u.SatisFiyati = g.SatisFiyati;
            u.AlisFiyati = g.AlisFiyati;
        }
        u.Ad = g.Ad.Trim();
        // A blank short name is stored as null rather than as an empty string.
        u.KisaAd = string.IsNullOrWhiteSpace(g.KisaAd) ? null : g.KisaAd.Trim();
        u.Birim = birim;
        u.KdvOrani = kdv;
        u.KritikStok = g.KritikStok;
        u.Aktif = g.Aktif;
        // teraziliMi terazi kodundan türetilir.
        u.TeraziUrunKodu = string.IsNullOrWhiteSpace(g.TeraziUrunKodu) ? null : g.TeraziUrunKodu.Trim();
        u.TeraziliMi = u.TeraziUrunKodu != null;

        // Barkodlar: boş/yinelenen atılır; gelen barkod başka bir üründe kayıtlıysa oradaki kayıt silinmiş işaretlenir.
        var istenen = g.Barkodlar.Where(b => !string.IsNullOrWhiteSpace(b.Barkod)).DistinctBy(b => b.Barkod.Trim()).ToDictionary(b => b.Barkod.Trim(), b => b);
        // Only live barcodes are matched. A code that exists on this product only as a deleted row
        // is added again as a new row. A matched barcode is removed from the dictionary, so only
        // unmatched codes remain for insertion. A multiplier of zero or less falls back to
        // Olcekler.Miktar. Keys are trimmed codes, and when trimmed codes repeat, the first entry
        // wins.
        foreach (var b in u.Barkodlar.Where(x => !x.Silindi).ToList())
        {
            if (istenen.Remove(b.Barkod, out var gr)) { b.Carpan = gr.Carpan > 0 ? gr.Carpan : Olcekler.Miktar; b.OzelFiyat = gr.OzelFiyat; }
            else b.Silindi = true;
        }
        if (istenen.Count > 0)
        {
            var kodlar = istenen.Keys.ToList();
            // The same code on any other product is soft-deleted, which keeps each incoming code
            // live on this product only.
            foreach (var baskaBarkod in await db.UrunBarkodlari.Where(b => kodlar.Contains(b.Barkod) && b.UrunId != u.Id).ToListAsync(ct))
                baskaBarkod.Silindi = true;
            foreach (var (Kod, gr) in istenen)
                u.Barkodlar.Add(new UrunBarkodu { Barkod = Kod, Carpan = gr.Carpan > 0 ? gr.Carpan : Olcekler.Miktar, OzelFiyat = gr.OzelFiyat });
        }

        await KategoriBaglaAsync(db, u, g, ct);
        await UrunMenuAlanlariUygulaAsync(db, u, g, ct);
        OzellikleriUygula(u, g);
        // Hazırlanma bölümü: panel göndermişse yerele aktarılır; göndermemişse yereldeki atama korunur.
        if (g.HazirlanmaBolumu != null)
            u.HazirlanmaBolumu = VelnoZo.Servisler.Ayarlar.SiparisBolumleri.Normallestir(g.HazirlanmaBolumu);
    }

    /// <summary>
    /// Reconciles options by Id. The flags and list are left unchanged when the cloud sent no
    /// option list at all.
    /// </summary>
    private static void OzellikleriUygula(Urun u, UrunDto g)
    {
        if (g.Ozellikler == null) return;   // özellik listesi gelmediyse yerel özelliklere dokunulmaz

        u.OzellikAktifMi = g.OzellikAktifMi;
        // Özellik kapalıysa zorunluluk da yok.
        u.OzellikZorunluMu = g.OzellikAktifMi && g.OzellikZorunluMu;

        // Entries with an empty Id or a blank name are dropped; for duplicate Ids the first one is
        // kept.
        var gelen = g.Ozellikler.Where(o => o.Id != Guid.Empty && !string.IsNullOrWhiteSpace(o.Ad)).DistinctBy(o => o.Id).ToDictionary(o => o.Id);
        // Deleted options are included here too, so an option the cloud sends again is revived
        // rather than duplicated.
        foreach (var ozellik in u.Ozellikler.ToList())
        {
            if (gelen.Remove(ozellik.Id, out var d))
            {
                ozellik.Silindi = false;   // bulut artık aktif tutuyor: silinme işaretini kaldır
                ozellik.GrupAdi = (d.GrupAdi ?? string.Empty).Trim();
                ozellik.Ad = d.Ad.Trim();
                // A negative extra price is stored as 0.
                ozellik.EkFiyat = Math.Max(0, d.EkFiyat);
                ozellik.SiraNo = d.SiraNo;
                ozellik.Aktif = d.Aktif;
                // Gönderilmeyen (null) alanlar yereldeki değeri ezmez.
                if (d.PorsiyonKatsayisi.HasValue)
                    ozellik.PorsiyonKatsayisi = Math.Clamp(d.PorsiyonKatsayisi.Value, 0, 10000);
                if (d.Malzemesiz.HasValue)
                    ozellik.Malzemesiz = d.Malzemesiz.Value;
            }
            else if (!ozellik.Silindi)
                ozellik.Silindi = true;   // buluttan düştü: silinmiş işaretlenir
        }
        // Options left in the dictionary are new. A missing portion factor becomes 0, and the
        // factor is clamped to 0–10000, so 25000 is stored as 10000.
        foreach (var yeni in gelen.Values)
            u.Ozellikler.Add(new UrunOzelligi
            {
                Id = yeni.Id,
                GrupAdi = (yeni.GrupAdi ?? string.Empty).Trim(),
                Ad = yeni.Ad.Trim(),
                EkFiyat = Math.Max(0, yeni.EkFiyat),
                SiraNo = yeni.SiraNo,
                Aktif = yeni.Aktif,
                PorsiyonKatsayisi = Math.Clamp(yeni.PorsiyonKatsayisi ?? 0, 0, 10000),
                Malzemesiz = yeni.Malzemesiz ?? false,
            });
    }

    /// <summary>
    /// Uses the same skip rules as products: soft-deleted locally, or locally newer, means no
    /// change. An equal timestamp is applied.
    /// </summary>
    internal static async Task MusteriUygulaAsync(PosDbContext db, MusteriDto g, CancellationToken ct)
    {
        var x = await db.Musteriler.IgnoreQueryFilters().FirstOrDefaultAsync(x => x.Id == g.Id, ct);
        if (x != null && x.Silindi) return;
        if (x != null && Utc(x.GuncellemeZamani) > Utc(g.GuncellemeZamaniUtc)) return;
        if (x == null) db.Musteriler.Add(x = new Musteri { Id = g.Id });
        x.Ad = g.Ad.Trim(); x.Telefon = g.Telefon; x.VknTckn = g.VknTckn; x.Adres = g.Adres;
        // A negative credit limit is stored as 0.
        x.VeresiyeLimiti = Math.Max(0, g.VeresiyeLimiti); x.Aktif = g.Aktif;
    }

    /// <summary>
    /// Panelden gelen stok düzeltme: ürün için panelin ürettiği Id ile bir stok hareketi eklenir ve MevcutStok
    /// aynı miktarla değiştirilir; ayrıca bir denetim kaydı yazılır. Aynı Id ile tekrar gelen komut yok sayılır.
    /// </summary>
    internal static async Task<bool> StokDuzeltmeUygulaAsync(PosDbContext db, StokDuzeltmeDto g, CancellationToken ct)
    {
        // Returns true only when a movement and an audit row were added. An empty Id, a repeated
        // Id, an unknown product or a zero change all return false and leave the context
        // untouched.
        if (g.Id == Guid.Empty) return false;
        // Both the database, including filtered rows, and unsaved Local entries are checked, so
        // the same command applied twice before a save is still caught.
        if (await db.StokHareketleri.IgnoreQueryFilters().AnyAsync(h => h.Id == g.Id, ct) ||
            db.StokHareketleri.Local.Any(h => h.Id == g.Id))
            return false;

        // This query keeps the query filters, so a product hidden by them counts as missing.
        var urun = await db.Urunler.FirstOrDefaultAsync(x => x.Id == g.UrunId, ct);
        if (urun == null) return false;

        // HedefStok (mutlak) gönderildiyse mevcut stoğa göre farka çevrilir; yoksa Miktar fark olarak kullanılır.
        var mevcut = urun.MevcutStok;
        // With current stock 12: HedefStok 5 gives −7; HedefStok −3 is raised to 0 and gives −12;
        // with no HedefStok, Miktar 4 gives +4.
        var delta = g.HedefStok.HasValue ? Math.Max(0, g.HedefStok.Value) - mevcut : g.Miktar;
        if (delta == 0) return false;

        var kullanici = string.IsNullOrWhiteSpace(g.Kullanici) ? "web" : g.Kullanici.Trim();
        var aciklama = string.IsNullOrWhiteSpace(g.Aciklama) ? "Stok güncelleme" : g.Aciklama.Trim();
        var neden = $"Web paneli ({kullanici}): {aciklama}";
        if (neden.Length > DenetimSayfasi) neden = neden[..DenetimSayfasi];   // girdiden türeyen alan sınırsız kalmasın

        // The movement Id and its KaynakBelgeId are both the command Id, which is what the
        // duplicate check above looks up.
        urun.MevcutStok = mevcut + delta;
        db.StokHareketleri.Add(new StokHareketi
        {
            Id = g.Id,
            UrunId = urun.Id,
            Tur = StokHareketTuru.Duzeltme,
            Miktar = delta,
            BirimMaliyet = urun.AlisFiyati,
            KaynakBelgeTuru = KaynakBelgeTuru.Manuel,
            KaynakBelgeId = g.Id,
            Tarih = DateTime.UtcNow,
            Aciklama = neden,
        });
        // Old and new stock are written with the invariant culture, so the stored text does not
        // depend on the machine's regional settings.
        db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            VarlikTuru = nameof(StokHareketi),
            VarlikId = g.Id,
            EskiDeger = mevcut.ToString(CultureInfo.InvariantCulture),
            YeniDeger = urun.MevcutStok.ToString(CultureInfo.InvariantCulture),
            Aciklama = $"Stok düzeltme (web, {kullanici}): {urun.Ad} · {aciklama}",
        });
        return true;
    }
}
