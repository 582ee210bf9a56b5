using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Data;

/// <summary>
/// İlk kurulumda girilen örnek veri: KDV oranları, birimler, roller ve yetkiler, personeller (PIN),
/// kasa, ayarlar; ayrıca örnek kategoriler ve ürünler/stok (istenirse).
/// <para>
/// KDV 4 seviyelidir. Terazili ürünler kendi PLU kodunu taşır. Kısayol (HizliTusSirasi) örnek ürünlere elle atanır.
/// </para></summary>
public static class BaslangicVerileri
{
    /// <summary>İlk kurulum verilerinin yüklendiğini gösteren ayar satırı anahtarı.</summary>
    public const string KurulumIsareti = "Sistem.IlkKurulumTamamlandi";
    /// <summary>Şube Yönetimi ayarı: kod.</summary>
    public const string SubeKoduAnahtari = "Sube.Kodu";
    /// <summary>Şube Yönetimi ayarı: ad.</summary>
    public const string SubeAdiAnahtari = "Sube.Adi";

    /// <summary>Örnek kasiyerin kullanıcı kodu.</summary>
    public const string KasiyerKodu = "101";
    /// <summary>Örnek yöneticinin kullanıcı kodu.</summary>
    public const string YoneticiKodu = "900";
    /// <summary>PIN'i henüz atanmamış personelin PIN özeti alanında duran yer tutucu.</summary>
    public const string PinYerTutucu = "PIN-TANIMSIZ";
    /// <summary>Örnek kasiyerin varsayılan PIN'i.</summary>
    public const string KasiyerVarsayilanPin = "1234";
    /// <summary>Örnek yöneticinin varsayılan PIN'i.</summary>
    public const string YoneticiVarsayilanPin = "9000";
    /// <summary>"Varsayılan PIN kullanan personel işaretlendi" ayar işareti.</summary>
    private const string VarsayilanPinIsaretiGocu = "Kurulum.PinDegistirilmeliGocu";

    /// <summary>
    /// PIN'i hâlâ <see cref="PinYerTutucu"/> olan örnek personele varsayılan PIN'ini atar ve PIN'ini değiştirmesi
    /// gerektiğini işaretler. Güncellenen personel sayısını döndürür.
    /// </summary>
    public static async Task<int> VarsayilanPinleriAtaAsync(PosDbContext db, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(db);

        var varsayilanlar = new Dictionary<string, string>
        {
            [KasiyerKodu] = KasiyerVarsayilanPin,
            [YoneticiKodu] = YoneticiVarsayilanPin
        };

        // The keys are copied to a list so that Contains can be translated into an SQL IN clause.
        var kodlar = varsayilanlar.Keys.ToList();
        var personeller = await db.Personeller
            .Where(p => kodlar.Contains(p.KullaniciKodu) && p.PinHash == PinYerTutucu)
            .ToListAsync(ct);

        // When no staff are still on the placeholder, the method returns before SaveChanges and
        // nothing is written.
        if (personeller.Count == 0) return 0;

        foreach (var u in personeller)
        {
            // The dictionary lookup cannot miss, because the query only returns staff whose code
            // is one of its keys.
            u.PinHash = PinOzetleyici.Ozetle(varsayilanlar[u.KullaniciKodu]);
            u.PinDegistirilmeli = true;
        }

        await db.SaveChangesAsync(ct);
        return personeller.Count;
    }

    /// <summary>
    /// Hâlâ varsayılan PIN'ini kullanan örnek personeli bulur, "PIN'ini değiştirmeli" olarak işaretler ve
    /// <see cref="VarsayilanPinIsaretiGocu"/> ayarını ekler; işaret varsa bir şey yapmaz. Kayıt sırasında
    /// <see cref="DbUpdateException"/> olursa değişiklikler bırakılır ve 0 döner.
    /// </summary>
    public static async Task<int> VarsayilanPinleriIsaretleAsync(PosDbContext db, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(db);

        // İşaret daha önce eklendiyse yeniden yoklamaya gerek yok.
        if (await db.Ayarlar.IgnoreQueryFilters().AnyAsync(a => a.Anahtar == VarsayilanPinIsaretiGocu, ct))
            return 0;

        var varsayilanlar = new Dictionary<string, string>
        {
            [KasiyerKodu] = KasiyerVarsayilanPin,
            [YoneticiKodu] = YoneticiVarsayilanPin
        };

        var kodlar = varsayilanlar.Keys.ToList();
        var adaylar = await db.Personeller
            .Where(p => kodlar.Contains(p.KullaniciKodu) && !p.PinDegistirilmeli)
            .ToListAsync(ct);

        var sayi = 0;
        // Only staff whose stored hash still verifies against their default PIN are flagged. Staff
        // already flagged were excluded by the query, so the count covers new flags only.
        foreach (var p in adaylar.Where(p => PinOzetleyici.Dogrula(varsayilanlar[p.KullaniciKodu], p.PinHash)))
        {
            p.PinDegistirilmeli = true;
            sayi++;
        }

        db.Ayarlar.Add(new Ayar
        {
            Anahtar = VarsayilanPinIsaretiGocu,
            Deger = DateTime.UtcNow.ToString("O"),
            Aciklama = "Varsayılan PIN kullanan personel işaretlendi (otomatik)"
        });

        // On a failed save, the tracker is cleared so the pending PIN flags and the marker are not
        // written by a later SaveChanges on the same context. No marker is stored, so the whole
        // check runs again on the next call.
        try { await db.SaveChangesAsync(ct); }
        catch (DbUpdateException) { db.ChangeTracker.Clear(); return 0; }
        return sayi;
    }

    /// <summary>Masa Satış denenebilsin diye eklenecek örnek masa sayısı.</summary>
    public const int VarsayilanMasaSayisi = 10;
    /// <summary>"Varsayılan masalar oluşturuldu" ayar işareti.</summary>
    public const string VarsayilanMasalarIsareti = "Masa.VarsayilanlarEklendi";

    /// <summary>
    /// <see cref="VarsayilanMasalarIsareti"/> işareti yoksa ve hiç masa (silinmişler dahil) yoksa
    /// <see cref="VarsayilanMasaSayisi"/> kadar örnek masa ekler; her durumda işareti koyar, böylece bu yalnızca bir kez
    /// yapılır. Eklenen masa sayısını döndürür; kayıt hatasında 0 döner.
    /// </summary>
    public static async Task<int> VarsayilanMasalariEkleAsync(PosDbContext db, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(db);

        // IgnoreQueryFilters makes a soft-deleted marker row still count, so the step is never
        // repeated.
        if (await db.Ayarlar.IgnoreQueryFilters().AnyAsync(a => a.Anahtar == VarsayilanMasalarIsareti, ct))
            return 0;

        var masaVar = await db.Masalar.IgnoreQueryFilters().AnyAsync(ct);
        // If any table exists, even a soft-deleted one, no sample tables are added. The marker is
        // still written, so a later run never adds them after all tables are removed.
        var eklenecek = masaVar ? 0 : VarsayilanMasaSayisi;
        for (var i = 1; i <= eklenecek; i++)
        {
            db.Masalar.Add(new Masa { No = i, Ad = $"Masa {i}" });
        }

        db.Ayarlar.Add(new Ayar
        {
            Anahtar = VarsayilanMasalarIsareti,
            Deger = DateTime.UtcNow.ToString("O"),
            Aciklama = "Masa Satış: varsayılan masalar eklendi (otomatik)"
        });

        // A failed save leaves neither tables nor marker behind, so the next call tries again.
        try { await db.SaveChangesAsync(ct); }
        catch (DbUpdateException) { db.ChangeTracker.Clear(); return 0; }
        return eklenecek;
    }

    /// <summary>"Finans yönetimi yetkisi rollere aktarıldı" işareti.</summary>
    private const string FinansYetkiGocuIsareti = "Kurulum.YetkiGocu.FinansYonetimi";

    /// <summary>
    /// <see cref="Yetki.AyarYonetimi"/> yetkisi olup <see cref="Yetki.FinansYonetimi"/> yetkisi olmayan rollere
    /// finans yönetimi yetkisini ekler ve <see cref="FinansYetkiGocuIsareti"/> ayarını koyar; işaret varsa bir şey yapmaz.
    /// Güncellenen rol sayısını döndürür; kayıt hatasında 0 döner.
    /// </summary>
    public static async Task<int> YetkiGocleriniUygulaAsync(PosDbContext db, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(db);

        if (await db.Ayarlar.IgnoreQueryFilters().AnyAsync(a => a.Anahtar == FinansYetkiGocuIsareti, ct))
            return 0;

        // Only role ids are loaded; the new permission rows are added directly to RolYetkileri. A
        // role that already has FinansYonetimi is skipped, so no duplicate pair is created.
        var roller = await db.Roller
            .Where(r => r.Yetkiler.Any(y => y.Yetki == Yetki.AyarYonetimi)
                        && !r.Yetkiler.Any(y => y.Yetki == Yetki.FinansYonetimi))
            .Select(r => r.Id)
            .ToListAsync(ct);

        foreach (var id in roller)
        {
            db.RolYetkileri.Add(new RolYetkisi { RolId = id, Yetki = Yetki.FinansYonetimi });
        }

        db.Ayarlar.Add(new Ayar
        {
            Anahtar = FinansYetkiGocuIsareti,
            Deger = DateTime.UtcNow.ToString("O"),
            Aciklama = "Finans yönetimi yetkisi rollere aktarıldı (otomatik)"
        });

        // On failure, nothing from this step is saved and the marker stays absent, so the step
        // runs again later.
        try { await db.SaveChangesAsync(ct); }
        catch (DbUpdateException) { db.ChangeTracker.Clear(); return 0; }
        return roller.Count;
    }

    /// <summary>
    /// Veritabanı henüz kurulmadıysa (<see cref="KurulumIsareti"/> yoksa ve hiç kasa yoksa) ilk kurulum verilerini
    /// tek bir transaction içinde yükler. Veri yüklendiyse true, zaten kuruluysa false döner.
    /// </summary>
    public static async Task<bool> YukleAsync(PosDbContext db, string kasaKodu = "K1", bool ornekUrunler = true,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(db);
        // A null, empty or blank till code falls back to "K1". Any other code is trimmed and
        // upper-cased, so " k2 " is stored as "K2".
        kasaKodu = string.IsNullOrWhiteSpace(kasaKodu) ? "K1" : kasaKodu.Trim().ToUpperInvariant();

        // This quick check avoids opening a transaction on every start once the install is done.
        if (await KurulmusMuAsync(db, ct)) return false;

        try
        {
            // The execution strategy may rerun this whole delegate after a transient failure. Each
            // attempt therefore opens its own transaction and clears the change tracker first.
            // Otherwise, entities added by a failed attempt would be inserted a second time.
            return await db.Database.CreateExecutionStrategy().ExecuteAsync(async () =>
            {
                db.ChangeTracker.Clear();
                await using var tx = await db.Database.BeginTransactionAsync(ct);
                // This check repeats inside the transaction because another process may have
                // finished the install between the first check and this point.
                if (await KurulmusMuAsync(db, ct)) return false;
                // İşaret olmasa da kasa varsa veritabanı daha önce doldurulmuştur; üzerine yazılmaz.
                if (await db.Kasalar.IgnoreQueryFilters().AnyAsync(ct)) return false;

                Ekle(db, kasaKodu, ornekUrunler);
                await db.SaveChangesAsync(ct);
                await tx.CommitAsync(ct);
                return true;
            });
        }
        catch (DbUpdateException)
        {
            // Kurulumu eşzamanlı başka bir işlem tamamladıysa bu hata yok sayılır.
            db.ChangeTracker.Clear();
            // A concurrent install that committed the marker also causes a DbUpdateException here,
            // and that case reports "already installed". Any other failure is rethrown.
            if (await KurulmusMuAsync(db, ct)) return false;
            throw;
        }
    }

    private static Task<bool> KurulmusMuAsync(PosDbContext db, CancellationToken ct) =>
        db.Ayarlar.IgnoreQueryFilters().AnyAsync(a => a.Anahtar == KurulumIsareti, ct);

    private static void Ekle(PosDbContext db, string kasaKodu, bool ornekUrunler)
    {
        var simdi = DateTime.UtcNow;

        // --- KDV oranları (baz puan: %18 = 1800) ---
        var kdv0 = new KdvOrani { Ad = "%0", Oran = 0 };
        // The rate is in basis points: 100 = 1%, 1000 = 10%, 2000 = 20%.
        var kdv1 = new KdvOrani { Ad = "%1", Oran = 100 };
        var kdv10 = new KdvOrani { Ad = "%10", Oran = 1000 };
        var kdv20 = new KdvOrani { Ad = "%20", Oran = 2000 };

        // --- Birimler ---
        var adet = new Birim { Ad = "Adet", KisaAd = "AD", OndalikliMi = false };
        var kilogram = new Birim { Ad = "Kilogram", KisaAd = "KG", OndalikliMi = true };
        var litre = new Birim { Ad = "Litre", KisaAd = "LT", OndalikliMi = true };

        db.AddRange(kdv0, kdv1, kdv10, kdv20, adet, kilogram, litre);

        // --- Roller ---
        var kasiyerRol = new Rol { Ad = "Kasiyer", MaksIndirimOrani = 500, Aciklama = "Satış ve %5'e kadar indirim" };
        foreach (var yetki in new[] { Yetki.Indirim, Yetki.CekmeceAcma }) kasiyerRol.Yetkiler.Add(new RolYetkisi { Yetki = yetki });

        // MaksIndirimOrani uses the same basis points, so 10000 allows a 100% discount while the
        // cashier's 500 allows 5%.
        var yoneticiRol = new Rol { Ad = "Yönetici", MaksIndirimOrani = 10000, Aciklama = "Tüm yetkiler" };
        // Every Yetki value is granted, so permissions added later reach the manager only on new
        // installs. Existing databases need a step like YetkiGocleriniUygulaAsync.
        foreach (var yetki in Enum.GetValues<Yetki>()) yoneticiRol.Yetkiler.Add(new RolYetkisi { Yetki = yetki });

        // --- Personeller ---
        var kasiyer = new Personel
        { AdSoyad = "Örnek Kasiyer", KullaniciKodu = KasiyerKodu, PinHash = PinOzetleyici.Ozetle(KasiyerVarsayilanPin), PinDegistirilmeli = true, Rol = kasiyerRol };
        var yonetici = new Personel
        { AdSoyad = "Örnek Yönetici", KullaniciKodu = YoneticiKodu, PinHash = PinOzetleyici.Ozetle(YoneticiVarsayilanPin), PinDegistirilmeli = true, Rol = yoneticiRol };

        db.AddRange(kasiyerRol, yoneticiRol, kasiyer, yonetici);

        // --- Kasa ---
        db.Kasalar.Add(new Kasa { Ad = "Kasa 1", KasaKodu = kasaKodu });

        // --- Sistem ayarları ---
        db.Ayarlar.AddRange(
            new Ayar { Anahtar = SubeKoduAnahtari, Deger = "S01", Aciklama = "Varsayılan şube kodu" },
            new Ayar { Anahtar = SubeAdiAnahtari, Deger = "Merkez Şube", Aciklama = "Varsayılan şube adı" },
            new Ayar { Anahtar = "Stok.NegatifStokIzni", Deger = "true", Aciklama = "Stok eksiye düşse de satışa izin ver (uyarı + denetim)" },
            new Ayar { Anahtar = "Terazi.AgirlikOnEkleri", Deger = "27,28,29", Aciklama = "Ağırlıklı terazi barkodu ön ekleri" },
            new Ayar { Anahtar = KurulumIsareti, Deger = simdi.ToString("O"), Aciklama = "İlk kurulum verileri yüklendi" });

        // Without sample products, no categories, products, stock movements, customer or supplier
        // are added.
        if (!ornekUrunler) return;

        var genel = new Kategori { Ad = "Genel", SiraNo = 1 };
        var manav = new Kategori { Ad = "Manav", SiraNo = 2 };
        db.AddRange(genel, manav);

        var sut = Urun("Süt 1 L", genel, adet, kdv1, 3250, 2600, 120000, 24000, null, 1);
        sut.Barkodlar.Add(new UrunBarkodu { Barkod = Ean13("869000000001") });
        // Carpan 12000 for a 12-pack fits quantities stored in thousandths; the stock of 120000
        // likewise reads as 120 units.
        sut.Barkodlar.Add(new UrunBarkodu { Barkod = Ean13("869000000002"), Carpan = 12000, OzelFiyat = 35000 }); // 12'li koli

        Urun("Ekmek 250 g", genel, adet, kdv1, 1000, 700, 60000, 10000, null, 2)
            .Barkodlar.Add(new UrunBarkodu { Barkod = Ean13("869000000003") });

        var su = Urun("Su 0,5 L", genel, adet, kdv20, 500, 250, 240000, 48000, null, 3);
        su.Barkodlar.Add(new UrunBarkodu { Barkod = Ean13("869000000004") });
        su.Barkodlar.Add(new UrunBarkodu { Barkod = Ean13("869000000005"), Carpan = 24000, OzelFiyat = 10000 }); // 24'lü koli

        Urun("Çikolata 80 g", genel, adet, kdv20, 2500, 1600, 8000, 10000, null, null)
            .Barkodlar.Add(new UrunBarkodu { Barkod = Ean13("869000000006") });

        // Terazili ürünler — PLU kodlarıyla.
        Urun("Domates", manav, kilogram, kdv1, 4000, 2500, 25000, 5000, "00123", null);
        Urun("Muz", manav, kilogram, kdv1, 6500, 4500, 15000, 3000, "00124", null);

        db.Musteriler.Add(new Musteri { Ad = "Örnek Veresiye Müşterisi", Telefon = "05000000000", VeresiyeLimiti = 100000 });
        db.Tedarikciler.Add(new Tedarikci { Ad = "Örnek Toptancı" });

        Urun Urun(string ad, Kategori kat, Birim birim, KdvOrani kdv, long satis, long alis,
            long stok, long kritik, string? plu = null, int? hizliTus = null)
        {
            var u = new Urun
            {
                Ad = ad, Kategori = kat, Birim = birim, KdvOrani = kdv, SatisFiyati = satis, AlisFiyati = alis, MevcutStok = stok,
                KritikStok = kritik, TeraziliMi = plu != null, TeraziUrunKodu = plu, HizliTusSirasi = hizliTus
            };
            db.Urunler.Add(u);
            // A product with zero stock gets no opening stock movement.
            if (stok > 0) db.StokHareketleri.Add(new StokHareketi
            {
                Urun = u, Tur = StokHareketTuru.AcilisStogu, Miktar = stok, BirimMaliyet = alis, KaynakBelgeTuru = KaynakBelgeTuru.Manuel,
                KaynakBelgeId = u.Id, PersonelId = yonetici.Id, Tarih = simdi, Aciklama = "İlk kurulum örnek stok"
            });
            return u;
        }
    }

    // ===================== Barkod yardımcıları =====================
    private static string Ean13(string govde)
    {
        // Anything other than exactly 12 ASCII digits throws; a 13-digit code with its check digit
        // already attached is rejected.
        if (govde.Length != 12 || !govde.All(char.IsAsciiDigit)) throw new ArgumentException("EAN-13 gövdesi 12 rakam olmalıdır.", nameof(govde));

        var toplam = 0;
        for (var i = 0; i < 12; i++) toplam += (govde[i] - '0') * (i % 2 == 0 ? 1 : 3);
        // The digits alternate weights 1 and 3. For "869000000001" the sum is 8+18+9+3 = 38, so
        // the check digit is (10-8)%10 = 2, giving "8690000000012". The outer %10 turns a sum that
        // is already a multiple of ten into a check digit of 0 instead of 10.
        return govde + ((10 - toplam % 10) % 10);
    }
}
