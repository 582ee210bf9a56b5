using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Servisler.Stok;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Katalog ve tedarikçi kabul tarafının <b>yazan</b> servisi: ürün tanımlama, barkod ekleme ve
/// kaldırma, fiyat güncelleme, mal kabul ve ürün kartı düzenleme.
///
/// <para><b>Para ve miktar.</b> Satır parası <c>Hesaplama.SatirBrutu(miktar, birim fiyat)</c>
/// ile hesaplanır; KDV satırın <b>brüt</b>ünden <c>Hesaplama.Oransal</c> ile ayrılır. Miktar
/// 1000 ölçeğiyle tutulur ve bir birim ondalık kabul etmiyorsa (ör. <i>adet</i>) tam sayı
/// olmayan miktar kabul edilmez — hem ürün tanımlamada hem <see cref="MalKabulAsync"/> içinde.</para>
///
/// <para><b>Barkod paket oranı.</b> Bir ürünün farklı barkodları farklı <c>Carpan</c>'la aynı
/// ürüne düşer — <c>8690000000019</c> ×1 = bir ürün, <c>8690000000026</c> ×6 = 6 ürün (paket).
/// Çarpan birim miktarıyla aynı ölçekte (×1000) tutulur. Paket fiyatı ya null ya da sıfırdan
/// büyüktür; kesirsiz birimde çarpan da tam sayı olmalıdır.</para>
///
/// <para><b>Ortalama maliyet.</b> Mal kabul, ürünün <c>OrtalamaMaliyet</c>'ini KDV dahil kabul
/// fiyatıyla ağırlıklı ortalama olarak günceller; alış fiyatları yalnız açıkça istenirse değişir.</para>
/// </summary>
public sealed class UrunServisi
{
  /// <summary>Oranlarda %100'e karşılık gelen değer (10.000).</summary>
  private const int YuzdeYuz = 10_000;

  private readonly PosDbContext _db;
  private readonly TimeProvider _zaman;

  public UrunServisi(PosDbContext db, TimeProvider? zaman = null)
  {
    _db = db ?? throw new ArgumentNullException(nameof(db));
    _zaman = zaman ?? TimeProvider.System;
  }

  // ===================== Ürün tanımlama =====================

  /// <summary>
  /// Yeni bir ürün ve barkodlarıyla açılış stoğunu <b>atomik</b> kaydeder.
  /// </summary>
  /// <remarks>
  /// Barkod taşıyan bir ürünün barkodsuz kalması istenmez; bu yüzden her şey aynı
  /// transaction'da olur.
  /// </remarks>
  /// <exception cref="KatalogIslemException">
  /// Boş ad, negatif stok/fiyat, bulunamayan ya da pasif KDV oranı,
  /// geçersiz ya da çakışan terazi kodu, biriminde kesirsiz olmayan açılış stoğu, aynı
  /// istekteki ya da veritabanındaki mevcut bir barkod.
  /// </exception>
  public Task<UrunTanimlamaSonucu> UrunTanimlaAsync(UrunTanimlaIstegi istek, CancellationToken ct = default)
  {
    ArgumentNullException.ThrowIfNull(istek);

    if (istek.IstekId == Guid.Empty)
      throw Hata(KatalogHataKodu.GecersizIstek, "İstek kimliği boş olamaz.");

    // Kontroller veritabanına gitmeden önce yapılır.
    if (string.IsNullOrWhiteSpace(istek.Ad) || istek.Ad.Trim().Length > 200)
      throw Hata(KatalogHataKodu.GecersizIstek, "Ürün adı boş olamaz ve 200 karakteri aşamaz.");
    if (istek.KisaAd is { Length: > 40 })
      throw Hata(KatalogHataKodu.GecersizIstek, "Kısa ad 40 karakteri aşamaz.");
    if (istek.SatisFiyati < 0 || istek.AlisFiyati < 0)
      throw Hata(KatalogHataKodu.FiyatGecersiz, "Fiyat negatif olamaz.");
    if (istek.KritikStok < 0 || istek.AcilisStogu < 0)
      throw Hata(KatalogHataKodu.MiktarGecersiz, "Kritik stok ve açılış stoğu negatif olamaz.");

    var barkodlar = istek.Barkodlar ?? [];
    // Trimmed values are compared so " X" and "X" count as duplicates; nulls also collapse
    // together and fail here. Barcodes already in the database are checked later.
    if (barkodlar.Select(b => b?.Barkod?.Trim()).Distinct().Count() != barkodlar.Count)
      throw Hata(KatalogHataKodu.BarkodZatenKayitli, "Aynı barkod istekte birden fazla kez yer alıyor.");

    // The first delegate looks for an earlier result under the same request id; when it returns
    // null the second delegate performs the write.
    return AtomikIslem.CalistirAsync(_db, async token =>
    {
      // İstek kimliği tekrarı: aynı kimlikle kaydedilmiş bir ürün varsa önceki sonuç dönülür.
      var varolan = await _db.Urunler.AsNoTracking().IgnoreQueryFilters()
        .Where(u => u.Id == istek.IstekId)
        .Select(u => (Guid?)u.Id)
        .FirstOrDefaultAsync(token);
      // The product id is the request id, so a repeated create finds its own earlier row;
      // IgnoreQueryFilters makes filtered-out rows count too.
      return varolan is { } id ? new UrunTanimlamaSonucu(id, ZatenKayitliydi: true) : null;
    }, token => UrunYazAsync(istek, barkodlar, token), ct);
  }

  private async Task<UrunTanimlamaSonucu> UrunYazAsync(
    UrunTanimlaIstegi istek, IReadOnlyList<BarkodGirdisi> barkodlar, CancellationToken ct)
  {
    var (personel, onaylayanId) = await PersonelDogrulaAsync(
      istek.PersonelId, istek.OnaylayanPersonelId, Yetki.UrunYonetimi, ct);

    var birim = await _db.Birimler.AsNoTracking()
      .FirstOrDefaultAsync(b => b.Id == istek.BirimId, ct)
      ?? throw Hata(KatalogHataKodu.BirimBulunamadi, "Birim bulunamadı.");

    var kdv = await _db.KdvOranlari.AsNoTracking()
      .FirstOrDefaultAsync(k => k.Id == istek.KdvOraniId, ct);
    if (kdv is not { Aktif: true })
      throw Hata(KatalogHataKodu.KdvOraniGecersiz, "KDV oranı bulunamadı ya da artık kullanılmıyor.");

    // Kategorisiz satış akışı normal: ürünün kategorisi olmayabilir; null geçer.
    if (istek.KategoriId is {} katId && !await _db.Kategoriler.AnyAsync(k => k.Id == katId, ct))
      throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");

    var simdi = _zaman.GetUtcNow().UtcDateTime;

    // 1000 is one whole unit on the quantity scale; for example 1500 of a unit without decimals is
    // refused.
    if (!birim.OndalikliMi && istek.AcilisStogu % 1000 != 0)
      throw Hata(KatalogHataKodu.MiktarGecersiz,
        $"'{birim.Ad}' biriminde açılış stoğu tam sayı olmalıdır.");

    var plu = (string?)null;
    if (istek.TeraziliMi)
    {
      plu = istek.TeraziUrunKodu?.Trim();
      // The scale code must be exactly five ASCII digits after trimming; null or any other length
      // fails.
      if (plu is not { Length: 5 } || !plu.All(char.IsAsciiDigit))
        throw Hata(KatalogHataKodu.TeraziKoduGecersiz,
          "Terazili ürünün 5 haneli terazi ürün kodu (PLU) olmalıdır.");
      if (!birim.OndalikliMi)
        throw Hata(KatalogHataKodu.TeraziKoduGecersiz,
          "Terazili ürün ondalıklı bir birimde (kg, lt) olmalıdır.");
      // Çakışma terminalde değil, burada önlenir.
      if (await _db.Urunler.AnyAsync(u => u.TeraziUrunKodu == plu, ct))
        throw Hata(KatalogHataKodu.TeraziKoduZatenKayitli,
          $"'{plu}' terazi kodu başka bir ürüne ait.");
    }
    else if (!string.IsNullOrWhiteSpace(istek.TeraziUrunKodu))
      throw Hata(KatalogHataKodu.TeraziKoduGecersiz,
        "Terazi ürün kodu yalnızca terazili ürüne verilebilir.");

    // Barkodlar önce toplanır, sonra tek SELECT'le denetlenir — kayıt barkod başına
    // N+1 sorguya düşmez.
    var temizBarkodlar = new List<UrunBarkodu>();
    // Each entry is validated and trimmed against the product's unit before any database check, so
    // a malformed barcode fails before the lookup query.
    foreach (var girdi in barkodlar)
      temizBarkodlar.Add(BarkodOlustur(girdi, birim));
    // One query covers all barcodes; duplicates inside the request were already rejected earlier.
    await BarkodlarBostaMiAsync(temizBarkodlar.Select(b => b.Barkod).ToList(), ct);

    var urun = new Urun
    {
      Id = istek.IstekId,
      Ad = istek.Ad.Trim(),
      KisaAd = string.IsNullOrWhiteSpace(istek.KisaAd) ? null : istek.KisaAd.Trim(),
      KategoriId = istek.KategoriId,
      BirimId = birim.Id,
      KdvOraniId = kdv.Id,
      SatisFiyati = istek.SatisFiyati,
      AlisFiyati = istek.AlisFiyati,
      KritikStok = istek.KritikStok,
      TeraziliMi = istek.TeraziliMi,
      TeraziUrunKodu = plu,
      HizliTusSirasi = istek.HizliTusSirasi,
      QrMenudeGoster = istek.QrMenudeGoster,
      MevcutStok = istek.AcilisStogu,
    };
    foreach (var barkod in temizBarkodlar) urun.Barkodlar.Add(barkod);

    _db.Urunler.Add(urun);
    // Hızlı tuş sırası verilen ürün favori ekranına da eklenir.
    if (istek.HizliTusSirasi.HasValue)
    {
      await FavoriEkraniServisi.UrunFavoriDurumunuEsitleAsync(
        _db, urun.Id, true, ct);
    }
    // Kategoriye bağlı özellik grupları yeni ürüne aynı transaction içinde uygulanır.
    await OzellikServisi.KategoriGruplariniUygulaAsync(
      _db, urun, birim.OndalikliMi, personel.Id, istek.OnaylayanPersonelId, ct);

    // Only a positive opening stock produces a movement row; zero leaves the product with no stock
    // history.
    if (istek.AcilisStogu > 0)
    {
      _db.StokHareketleri.Add(new StokHareketi
      {
        UrunId = urun.Id,
        Tur = StokHareketTuru.AcilisStogu,
        Miktar = istek.AcilisStogu,
        // Bu alan, ürünün maliyet izi olsun diye alış fiyatıyla dolar.
        BirimMaliyet = istek.AlisFiyati,
        KaynakBelgeTuru = KaynakBelgeTuru.Manuel,
        KaynakBelgeId = urun.Id,
        PersonelId = personel.Id,
        Tarih = simdi,
        Aciklama = "Ürün tanımlanırken açılış stoğu",
      });
    }

    await _db.SaveChangesAsync(ct);
    return new UrunTanimlamaSonucu(urun.Id, ZatenKayitliydi: false);
  }

  // ===================== Barkod ekleme =====================

  /// <summary>
  /// Var olan bir ürüne tek barkod ekler. Farklı ambalaj için ürünü başka bir kartla
  /// ayrıştırmamak içindir.
  /// </summary>
  /// <exception cref="KatalogIslemException">Boş barkod, aynı barkodun başka bir ürüne ait olması ya da ürünün bulunamaması durumunda fırlatır.</exception>
  public Task<BarkodEklemeSonucu> BarkodEkleAsync(BarkodEkleIstegi istek, CancellationToken ct = default)
  {
    ArgumentNullException.ThrowIfNull(istek);
    ArgumentNullException.ThrowIfNull(istek.Barkod);

    if (istek.IstekId == Guid.Empty || istek.UrunId == Guid.Empty)
      throw Hata(KatalogHataKodu.GecersizIstek, "İstek kimliği ve ürün belirtilmelidir.");

    return AtomikIslem.CalistirAsync(_db, async token =>
    {
      var tekrar = await _db.UrunBarkodlari.AsNoTracking().IgnoreQueryFilters()
        .FirstOrDefaultAsync(x => x.Id == istek.IstekId, token);
      return tekrar is null ? null : new BarkodEklemeSonucu(tekrar.Id, tekrar.UrunId, true);
    }, token => BarkodYazAsync(istek, token), ct);
  }

  private async Task<BarkodEklemeSonucu> BarkodYazAsync(BarkodEkleIstegi istek, CancellationToken ct)
  {
    var (personel, onaylayanId) = await PersonelDogrulaAsync(
      istek.PersonelId, istek.OnaylayanPersonelId, Yetki.UrunYonetimi, ct);

    var urun = await _db.Urunler.AsNoTracking().Include(u => u.Birim)
      .FirstOrDefaultAsync(u => u.Id == istek.UrunId, ct)
      ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

    var barkod = BarkodOlustur(istek.Barkod, urun.Birim);
    // The barcode row takes the request id as its key, which is how a repeated add finds the
    // earlier result.
    barkod.Id = istek.IstekId;
    barkod.UrunId = urun.Id;

    await BarkodlarBostaMiAsync([barkod.Barkod], ct);

    _db.UrunBarkodlari.Add(barkod);
    // Paket fiyatı tanımlamak denetim izi ister: kim hangi pakete ne zaman fiyat verdi belli olmalı.
    if (barkod.OzelFiyat is { } ozelFiyat)
    {
      _db.DenetimKayitlari.Add(new DenetimKaydi
      {
        Islem = DenetimIslemi.FiyatDegisikligi,
        PersonelId = personel.Id,
        OnaylayanPersonelId = onaylayanId,
        VarlikTuru = nameof(UrunBarkodu),
        VarlikId = barkod.Id,
        YeniDeger = ozelFiyat.ToString(),
        Aciklama = $"Paket fiyatı tanımlandı: {urun.Ad} · {barkod.Barkod} ({barkod.Carpan / 1000.0:0.###} birim)",
      });
    }

    await _db.SaveChangesAsync(ct);
    return new BarkodEklemeSonucu(barkod.Id, urun.Id, false);
  }

  // ===================== Fiyat güncelleme =====================

  /// <summary>
  /// Alış ya da satış fiyatını <b>geçmişiyle birlikte</b> günceller.
  /// </summary>
  /// <remarks>
  /// Yetki <see cref="PersonelYetkileri"/> üzerinden denetlenir. Fiyatı değiştiren bir
  /// denetim kaydı da yazılır: kim değiştirdi, eski ve yeni fiyat hangisi.
  /// Aktiflik bilerek burada DEĞİL: etkinlik/pasiflik ayrı ve açık bir iştir.
  /// </remarks>
  /// <exception cref="KatalogIslemException">Geçersiz fiyat türü, negatif fiyat, aynı fiyat veya ürünün bulunamaması durumunda fırlatır.</exception>
  public Task<FiyatGuncellemeSonucu> FiyatGuncelleAsync(FiyatGuncelleIstegi istek, CancellationToken ct = default)
  {
    ArgumentNullException.ThrowIfNull(istek);

    if (istek.IstekId == Guid.Empty || istek.UrunId == Guid.Empty)
      throw Hata(KatalogHataKodu.GecersizIstek, "İstek kimliği ve ürün belirtilmelidir.");
    if (!Enum.IsDefined(typeof(FiyatTuru), istek.Tur))
      throw Hata(KatalogHataKodu.GecersizIstek, "Geçersiz fiyat türü.");
    // A buy price may be zero, but a sell price must be above zero.
    if (istek.YeniFiyat < 0 || (istek.Tur is FiyatTuru.Satis && istek.YeniFiyat == 0))
      throw Hata(KatalogHataKodu.FiyatGecersiz, "Satış fiyatı sıfırdan büyük, alış fiyatı negatif olmayan bir değer olmalıdır.");

    return AtomikIslem.CalistirAsync(_db, async token =>
    {
      var tekrar = await _db.FiyatGecmisleri.AsNoTracking().IgnoreQueryFilters()
        .FirstOrDefaultAsync(x => x.Id == istek.IstekId, token);
      if (tekrar is null) return null;
      // A reused request id with a different product, type or price is rejected instead of being
      // reported as already done.
      if (tekrar.UrunId != istek.UrunId || tekrar.Tur != istek.Tur || tekrar.YeniFiyat != istek.YeniFiyat)
        throw Hata(KatalogHataKodu.GecersizIstek, "Bu istek kimliği farklı bir fiyat değişikliğinde kullanılmış.");
      return new FiyatGuncellemeSonucu(tekrar.Id, tekrar.UrunId, tekrar.Tur, tekrar.EskiFiyat, tekrar.YeniFiyat, true);
    }, token => FiyatYazAsync(istek, token), ct);
  }

  private async Task<FiyatGuncellemeSonucu> FiyatYazAsync(FiyatGuncelleIstegi istek, CancellationToken ct)
  {
    var (personel, onaylayanId) = await PersonelDogrulaAsync(
      istek.PersonelId, istek.OnaylayanPersonelId, Yetki.FiyatDegistirme, ct);

    var urun = await _db.Urunler.FirstOrDefaultAsync(u => u.Id == istek.UrunId, ct)
      ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

    var eski = istek.Tur == FiyatTuru.Satis ? urun.SatisFiyati : urun.AlisFiyati;
    // Setting the same price is refused, so history never holds a change with equal old and new
    // values.
    if (eski == istek.YeniFiyat)
      throw Hata(KatalogHataKodu.FiyatAyni, "Yeni fiyat mevcut fiyatla aynı.");

    if (istek.Tur == FiyatTuru.Satis) urun.SatisFiyati = istek.YeniFiyat;
    else urun.AlisFiyati = istek.YeniFiyat;

    var gecmis = new FiyatGecmisi
    {
      Id = istek.IstekId,
      UrunId = urun.Id,
      Tur = istek.Tur,
      EskiFiyat = eski,
      YeniFiyat = istek.YeniFiyat,
      DegistirenPersonelId = personel.Id,
    };
    _db.FiyatGecmisleri.Add(gecmis);

    _db.DenetimKayitlari.Add(new DenetimKaydi
    {
      Islem = DenetimIslemi.FiyatDegisikligi,
      PersonelId = personel.Id,
      OnaylayanPersonelId = onaylayanId,
      VarlikTuru = nameof(Urun),
      VarlikId = urun.Id,
      EskiDeger = eski.ToString(),
      YeniDeger = istek.YeniFiyat.ToString(),
      Aciklama = $"{(istek.Tur == FiyatTuru.Satis ? "Satış" : "Alış")} fiyatı: {urun.Ad}"
        + (string.IsNullOrWhiteSpace(istek.Aciklama) ? "" : $" · {istek.Aciklama}"),
    });

    await _db.SaveChangesAsync(ct);
    return new FiyatGuncellemeSonucu(gecmis.Id, urun.Id, istek.Tur, eski, istek.YeniFiyat, false);
  }

  // ===================== Mal kabul =====================

  /// <summary>
  /// Alış faturasını <b>atomik</b> işler: belge + kalemler + stok artışı + alış fiyatı
  /// + tedarikçi borcu tek transaction.
  /// </summary>
  /// <remarks>
  /// <b>Formüllü KDV:</b> her satırın KDV'si <c>SatirBrutu × oran / 10.000</c> ile
  /// ayrı hesaplanır. Ortalama maliyet <see cref="Maliyet.AgirlikliOrtalama"/> ile hesaplanır.
  /// Tedarikçi aynı belge no ile iki kez girilemez; bu, aynı faturanın ikinci kez
  /// borçlandırılmasının önüne geçer.
  /// </remarks>
  /// <exception cref="KatalogIslemException">Tedarikçi ya da ürünün bulunamaması, miktar/fiyat/oran sınırı ya da belgenin zaten kaydedilmiş olması durumunda fırlatır.</exception>
  public Task<MalKabulSonucu> MalKabulAsync(MalKabulIstegi istek, CancellationToken ct = default)
  {
    ArgumentNullException.ThrowIfNull(istek);

    if (istek.IstekId == Guid.Empty || istek.TedarikciId == Guid.Empty)
      throw Hata(KatalogHataKodu.GecersizIstek, "İstek kimliği ve tedarikçi belirtilmelidir.");
    if (string.IsNullOrWhiteSpace(istek.BelgeNo) || istek.BelgeNo.Trim().Length > 50)
      throw Hata(KatalogHataKodu.GecersizIstek, "Belge numarası boş olamaz ve 50 karakteri aşamaz.");
    if (istek.Satirlar is null || istek.Satirlar.Count == 0)
      throw Hata(KatalogHataKodu.GecersizIstek, "Belgede satır yok.");

    foreach (var satir in istek.Satirlar)
    {
      if (satir is null || satir.UrunId == Guid.Empty)
        throw Hata(KatalogHataKodu.GecersizIstek, "Ürünü belirsiz bir satır var.");
      if (satir.Miktar <= 0)
        throw Hata(KatalogHataKodu.MiktarGecersiz, "Miktar sıfırdan büyük olmalıdır.");
      if (satir.BirimFiyat < 0)
        throw Hata(KatalogHataKodu.FiyatGecersiz, "Alış fiyatı negatif olamaz.");
      // Rates use the 10,000 scale for 100%, so 0 to 10,000 means 0% to 100%; null falls back to
      // the product's rate.
      if (satir.KdvOrani is { } oran && (oran < 0 || oran > YuzdeYuz))
        throw Hata(KatalogHataKodu.KdvOraniGecersiz,
          "KDV oranı %0 ile %100 arasında olmalıdır.");
    }

    return AtomikIslem.CalistirAsync(_db, async token =>
    {
      // İstek kimliği tekrarı: aynı kimlikle aynı belge yeniden gönderilirse "belge zaten
      // var" hatası yerine önceki sonuç dönülür.
      var tekrar = await _db.AlisBelgeleri.AsNoTracking().IgnoreQueryFilters()
        .Where(x => x.Id == istek.IstekId)
        .Select(x => new { x.Id, x.TedarikciId, x.BelgeNo, Adet = x.Satirlar.Count, x.AraToplam, x.KdvToplam, x.GenelToplam })
        .FirstOrDefaultAsync(token);
      if (tekrar is null) return null;
      // The same request id arriving with a different supplier or document number is rejected
      // rather than answered with the earlier result, so a reused id cannot hide a different
      // delivery. The trimmed number is compared because only the trimmed one is stored.
      if (tekrar.TedarikciId != istek.TedarikciId || tekrar.BelgeNo != istek.BelgeNo.Trim())
        throw Hata(KatalogHataKodu.GecersizIstek, "Bu istek kimliği farklı bir belgede kullanılmış.");
      return new MalKabulSonucu(tekrar.Id, tekrar.Adet, tekrar.AraToplam, tekrar.KdvToplam, tekrar.GenelToplam, true);
    }, token => MalKabulYazAsync(istek, token), ct);
  }

  private async Task<MalKabulSonucu> MalKabulYazAsync(MalKabulIstegi istek, CancellationToken ct)
  {
    var belgeNo = istek.BelgeNo.Trim();
    var (personel, onaylayanId) = await PersonelDogrulaAsync(
      istek.PersonelId, istek.OnaylayanPersonelId, Yetki.StokYonetimi, ct);
    var simdi = _zaman.GetUtcNow().UtcDateTime;

    var tedarikci = await _db.Tedarikciler.AsNoTracking()
      .FirstOrDefaultAsync(t => t.Id == istek.TedarikciId, ct);
    if (tedarikci is not { Aktif: true })
      throw Hata(KatalogHataKodu.TedarikciBulunamadi, "Tedarikçi bulunamadı veya pasif.");

    // A supplier's document number may be booked only once; this is what stops the same invoice
    // from being owed twice under a new request id.
    if (await _db.AlisBelgeleri.AnyAsync(
          b => b.TedarikciId == tedarikci.Id && b.BelgeNo == belgeNo, ct))
      throw Hata(KatalogHataKodu.BelgeZatenKayitli,
        $"'{tedarikci.Ad}' tedarikçisinin '{belgeNo}' numaralı belgesi zaten girilmiş.");

    // Ürünler toplu okunur; bulunmayan bir ürün sessizce atlanmaz, belge yarım kabul edilmez.
    var urunIdleri = istek.Satirlar.Select(s => s.UrunId).Distinct().ToList();
    var urunler = await _db.Urunler.Where(u => urunIdleri.Contains(u.Id))
      .Include(u => u.Birim).Include(u => u.KdvOrani)
      .ToDictionaryAsync(u => u.Id, ct);

    var belge = new AlisBelgesi
    {
      Id = istek.IstekId,
      TedarikciId = tedarikci.Id,
      BelgeNo = belgeNo,
      BelgeTarihi = istek.BelgeTarihi == default ? simdi : istek.BelgeTarihi,
      Durum = BelgeDurumu.Onaylandi,
      PersonelId = personel.Id,
      OnayZamani = simdi,
      Aciklama = istek.Aciklama,
    };

    var kabulFiyatlari = new Dictionary<Guid, long>();
    var eklenenStok = new Dictionary<Guid, long>();
    var araToplam = 0L;
    var kdvToplam = 0L;
    var siraNo = 0;
    foreach (var satir in istek.Satirlar)
    {
      // Products were fetched in one query; a line whose product is missing fails the whole
      // document, so no partial delivery is stored.
      if (!urunler.TryGetValue(satir.UrunId, out var urun))
        throw Hata(KatalogHataKodu.UrunBulunamadi, "Belgedeki bir ürün bulunamadı.");
      // Quantities use a scale of 1000, so 2500 means 2.5; in a unit without decimals only
      // multiples of 1000 pass.
      if (!urun.Birim.OndalikliMi && satir.Miktar % 1000 != 0)
        throw Hata(KatalogHataKodu.MiktarGecersiz,
          $"'{urun.Ad}' yalnızca tam sayı miktarla girilebilir.");

      // A rate given on the line overrides the product's own VAT rate for this document only.
      var oran = satir.KdvOrani ?? urun.KdvOrani.Oran;
      var brut = Hesaplama.SatirBrutu(satir.Miktar, satir.BirimFiyat);
      var kdv = Hesaplama.Oransal(brut, oran, YuzdeYuz);

      belge.Satirlar.Add(new AlisBelgeSatiri
      {
        SiraNo = ++siraNo,
        UrunId = urun.Id,
        Miktar = satir.Miktar,
        BirimFiyat = satir.BirimFiyat,
        KdvOrani = oran,
        SatirToplami = brut,
      });

      // checked makes an overflowing document total throw instead of wrapping into a wrong debt;
      // the same holds for the VAT and grand totals.
      araToplam = checked(araToplam + brut);
      kdvToplam = checked(kdvToplam + kdv);

      _db.StokHareketleri.Add(new StokHareketi
      {
        UrunId = urun.Id,
        Tur = StokHareketTuru.Alis,
        Miktar = satir.Miktar,
        BirimMaliyet = satir.BirimFiyat,
        KaynakBelgeTuru = KaynakBelgeTuru.AlisBelgesi,
        KaynakBelgeId = belge.Id,
        PersonelId = personel.Id,
        Tarih = simdi,
        Aciklama = $"{tedarikci.Ad} · {belgeNo}",
      });

      // Kabul maliyeti KDV dahil birim fiyattır; ortalama, aynı belgede bu ürüne daha önce
      // eklenen miktar da stoğa sayılarak ağırlıklı güncellenir.
      var kabulFiyati = checked(satir.BirimFiyat + Hesaplama.Oransal(satir.BirimFiyat, oran, YuzdeYuz));
      // When a product appears on several lines, the last line's acceptance price wins; that is
      // the value written to AlisFiyati if updating is requested.
      kabulFiyatlari[urun.Id] = kabulFiyati;
      // The running stock for the average includes quantity already added for this product earlier
      // in the same document, because MevcutStok is only raised after the save. Example: stock 10
      // at cost 100, then two lines of 10 at 130 each: the first gives 115 over 20, the second
      // averages against 20, not 10.
      var oncekiStok = urun.MevcutStok + eklenenStok.GetValueOrDefault(urun.Id);
      urun.OrtalamaMaliyet = Maliyet.AgirlikliOrtalama(
        oncekiStok, Maliyet.BirimMaliyet(urun.OrtalamaMaliyet, urun.AlisFiyati), satir.Miktar, kabulFiyati);
      eklenenStok[urun.Id] = eklenenStok.GetValueOrDefault(urun.Id) + satir.Miktar;
    }

    belge.AraToplam = araToplam;
    belge.KdvToplam = kdvToplam;
    belge.GenelToplam = checked(araToplam + kdvToplam);
    _db.AlisBelgeleri.Add(belge);

    // A document whose grand total is zero, for example all lines at price 0, creates no supplier
    // movement, so no zero-amount debt entry is booked.
    if (belge.GenelToplam > 0)
      _db.TedarikciHareketleri.Add(new TedarikciHareketi
      {
        TedarikciId = tedarikci.Id,
        Tur = TedarikciHareketTuru.Borc,
        Tutar = belge.GenelToplam,
        AlisBelgesiId = belge.Id,
        PersonelId = personel.Id,
        Aciklama = $"Mal kabul · {belgeNo}",
      });

    // Alış fiyatları yalnız açıkça istenirse kabul fiyatına çekilir.
    if (istek.AlisFiyatlariniGuncelle)
      foreach (var (urunId, yeni) in kabulFiyatlari)
      {
        var urun = urunler[urunId];
        // No history row is written when the price would not change, so repeated deliveries at the
        // same price leave no empty entries.
        if (urun.AlisFiyati == yeni) continue;
        _db.FiyatGecmisleri.Add(new FiyatGecmisi
        {
          UrunId = urun.Id,
          Tur = FiyatTuru.Alis,
          EskiFiyat = urun.AlisFiyati,
          YeniFiyat = yeni,
          DegistirenPersonelId = personel.Id,
        });
        urun.AlisFiyati = yeni;
      }

    _db.DenetimKayitlari.Add(new DenetimKaydi
    {
      Islem = DenetimIslemi.MalKabul,
      PersonelId = personel.Id,
      OnaylayanPersonelId = onaylayanId,
      VarlikTuru = nameof(AlisBelgesi),
      VarlikId = belge.Id,
      YeniDeger = belge.GenelToplam.ToString(System.Globalization.CultureInfo.InvariantCulture),
      Aciklama = $"Mal kabul: {tedarikci.Ad} · {belgeNo} · {belge.Satirlar.Count} kalem",
    });

    // A second audit entry is written only when an approver was given, so the approval itself
    // stays traceable apart from the delivery record.
    if (onaylayanId is not null)
      _db.DenetimKayitlari.Add(new DenetimKaydi
      {
        Islem = DenetimIslemi.YoneticiOnayi,
        PersonelId = personel.Id,
        OnaylayanPersonelId = onaylayanId,
        VarlikTuru = nameof(AlisBelgesi),
        VarlikId = belge.Id,
        YeniDeger = belge.GenelToplam.ToString(),
        Aciklama = $"Mal kabul onayı: {tedarikci.Ad} · {belgeNo}",
      });

    await _db.SaveChangesAsync(ct);

    // Stok ürün başına toplanır ve kayıttan sonra her ürün için tek UPDATE ile artırılır.
    foreach (var grup in istek.Satirlar.GroupBy(s => s.UrunId))
    {
      var miktar = grup.Sum(s => s.Miktar);
      // Runs only after SaveChangesAsync, as a direct UPDATE per product, so the increment is
      // computed in the database from the current value rather than from the copy loaded earlier.
      // Quantities of repeated lines are summed first, so a product listed twice gets one update
      // with the total. Surum is bumped too, so an open card edit made against the old version is
      // rejected.
      var guncellenen = await _db.Urunler
        .Where(u => u.Id == grup.Key)
        .ExecuteUpdateAsync(s => s
          .SetProperty(u => u.MevcutStok, u => u.MevcutStok + miktar)
          .SetProperty(u => u.Surum, u => u.Surum + 1)
          .SetProperty(u => u.GuncellemeZamani, simdi), ct);
      // Zero rows means the product disappeared between the read and the update; throwing here is
      // what keeps a half-applied delivery from being returned as success.
      if (guncellenen != 1)
        throw Hata(KatalogHataKodu.UrunBulunamadi, "Stok güncellenirken bir ürün bulunamadı.");
    }

    return new MalKabulSonucu(belge.Id, belge.Satirlar.Count, belge.AraToplam, belge.KdvToplam, belge.GenelToplam, false);
  }

  // ===================== Ürün / barkod güncelleme ve sorgu =====================

  /// <summary>
  /// Ürün kartı bilgisini (ad, kısa ad, kategori, KDV oranı, kritik stok, aktiflik, hızlı tuş,
  /// barkodlar) <b>atomik</b> günceller.
  /// <para><b>Satış fiyatı düzenlenmez</b> — o alanın kendi akışı
  /// <see cref="FiyatGuncelleAsync"/>'tir; böylece kart formu fiyata arka kapı açmaz.</para>
  /// <para><b>Eşzamanlı düzenleme:</b> istekteki <see cref="UrunGuncelleIstegi.BeklenenSurum"/>
  /// veritabanındakinden farklıysa işlem reddedilir; başkasının düzenlemesi sessizce ezilmez.
  /// Aynı istek kimliğiyle gelen tekrar, kayıt zaten yapılmışsa yeniden yazılmaz.
  /// <see cref="UrunGuncelleIstegi.Barkodlari"/> null ise barkodlara dokunulmaz.</para>
  /// </summary>
  /// <exception cref="KatalogIslemException">Ürün bulunamadı, yetki hatası, geçersiz alan, sürüm uyuşmazlığı veya barkod çakışması varsa fırlatır.</exception>
  public Task<UrunGuncellemeSonucu> UrunGuncelleAsync(UrunGuncelleIstegi istek, CancellationToken ct = default)
  {
    ArgumentNullException.ThrowIfNull(istek);

    if (istek.IstekId == Guid.Empty || istek.UrunId == Guid.Empty)
      throw Hata(KatalogHataKodu.GecersizIstek, "İstek kimliği ve ürün belirtilmelidir.");
    if (string.IsNullOrWhiteSpace(istek.Ad) || istek.Ad.Trim().Length > 200)
      throw Hata(KatalogHataKodu.GecersizIstek, "Ürün adı boş olamaz ve 200 karakteri aşamaz.");
    if (istek.KisaAd is { Length: > 40 })
      throw Hata(KatalogHataKodu.GecersizIstek, "Kısa ad 40 karakteri aşamaz.");
    if (istek.KritikStok < 0)
      throw Hata(KatalogHataKodu.MiktarGecersiz, "Kritik stok negatif olamaz.");
    if (istek.HizliTusSirasi is < 1)
      throw Hata(KatalogHataKodu.GecersizIstek, "Hızlı tuş sırası 1 ya da daha büyük olmalıdır.");

    return AtomikIslem.CalistirAsync(_db, async token =>
    {
      var tekrar = await _db.DenetimKayitlari.AsNoTracking().IgnoreQueryFilters()
        .FirstOrDefaultAsync(x => x.Id == istek.IstekId, token);
      if (tekrar is null) return null;
      // Card edits are recognised by the audit row that uses the request id as its key; an id
      // already used for another operation or product is rejected.
      if (tekrar.Islem != DenetimIslemi.UrunGuncelleme || tekrar.VarlikId != istek.UrunId)
        throw Hata(KatalogHataKodu.GecersizIstek, "Bu istek kimliği farklı bir işlemde kullanılmış.");
      // A repeat reports the product's current version, which may be newer than the one this
      // request produced.
      var surum = await _db.Urunler.AsNoTracking().IgnoreQueryFilters()
        .Where(u => u.Id == istek.UrunId).Select(u => u.Surum).FirstAsync(token);
      return new UrunGuncellemeSonucu(istek.UrunId, surum, true);
    }, token => UrunGuncelleYazAsync(istek, token), ct);
  }

  private async Task<UrunGuncellemeSonucu> UrunGuncelleYazAsync(UrunGuncelleIstegi istek, CancellationToken ct)
  {
    var (personel, onaylayanId) = await PersonelDogrulaAsync(
      istek.PersonelId, istek.OnaylayanPersonelId, Yetki.UrunYonetimi, ct);

    var urun = await _db.Urunler.Include(u => u.Birim).Include(u => u.Barkodlar)
      .FirstOrDefaultAsync(u => u.Id == istek.UrunId, ct)
      ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

    // İyimser kilit — iki eşzamanlı düzenleme birbirinin üstüne sessizce yazmaz.
    if (istek.BeklenenSurum != urun.Surum)
      throw Hata(KatalogHataKodu.SurumUyusmazligi,
        "Ürün kartı başkası tarafından değiştirilmiş. Sayfayı yenileyip tekrar deneyin.");

    // Taken before any field is changed, so the audit row keeps the old values.
    var eskiOzet = KartOzeti(urun);

    var kdv = await _db.KdvOranlari.AsNoTracking()
      .FirstOrDefaultAsync(k => k.Id == istek.KdvOraniId, ct);
    if (kdv is not { Aktif: true })
      throw Hata(KatalogHataKodu.KdvOraniGecersiz, "KDV oranı bulunamadı ya da artık kullanılmıyor.");

    // Kategorisiz satış akışı normal: ürünün kategorisi olmayabilir; null geçer.
    if (istek.KategoriId is {} katId && !await _db.Kategoriler.AnyAsync(k => k.Id == katId, ct))
      throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");

    urun.Ad = istek.Ad.Trim();
    urun.KisaAd = string.IsNullOrWhiteSpace(istek.KisaAd) ? null : istek.KisaAd.Trim();
    urun.KategoriId = istek.KategoriId;
    urun.KdvOraniId = kdv.Id;
    urun.KritikStok = istek.KritikStok;
    urun.Aktif = istek.Aktif;
    urun.HizliTusSirasi = istek.HizliTusSirasi;
    // Runs on every edit with the new state, so clearing the quick key removes the product from
    // the favourites screen as well as adding it.
    await FavoriEkraniServisi.UrunFavoriDurumunuEsitleAsync(
      _db, urun.Id, urun.HizliTusSirasi.HasValue, ct);

    if (istek.Barkodlari is { } yeniBarkodlar)
    {
      var temizler = yeniBarkodlar.Select(b => BarkodOlustur(b, urun.Birim)).ToList();
      // Barcodes the product already owns are skipped in the availability check, so keeping an
      // existing barcode does not conflict with itself.
      var mevcutlar = urun.Barkodlar.Select(b => b.Barkod).ToHashSet();
      await BarkodlarBostaMiAsync(
        temizler.Select(b => b.Barkod).Where(b => !mevcutlar.Contains(b)).Distinct().ToList(), ct);
      // The whole barcode list is replaced by the given one; barcodes left out are dropped. A null
      // list skips this block and leaves barcodes alone.
      urun.Barkodlar.Clear();
      foreach (var barkod in temizler) urun.Barkodlar.Add(barkod);
    }

    _db.DenetimKayitlari.Add(new DenetimKaydi
    {
      Id = istek.IstekId,
      Islem = DenetimIslemi.UrunGuncelleme,
      PersonelId = personel.Id,
      OnaylayanPersonelId = onaylayanId,
      VarlikTuru = nameof(Urun),
      VarlikId = urun.Id,
      EskiDeger = eskiOzet,
      Aciklama = Kirp($"Ürün düzenlendi: {urun.Ad}"),
    });

    await _db.SaveChangesAsync(ct);
    return new UrunGuncellemeSonucu(urun.Id, urun.Surum, false);
  }

  /// <summary>
  /// Denetim kaydı için ürün kartının <b>kimlik dışındaki</b> alanlarının özeti. Satış fiyatı
  /// bilerek YOK: o alan bu yoldan değişmez.
  /// </summary>
  private static string KartOzeti(Urun u) =>
    $"Ad={u.Ad}; KisaAd={u.KisaAd}; Kategori={u.KategoriId}; Kdv={u.KdvOraniId}; " +
    $"Kritik={u.KritikStok}; Aktif={u.Aktif}; HizliTus={u.HizliTusSirasi}";

  /// <summary>Denetim açıklaması alan üst sınırına (2.000) sığdırılır.</summary>
  private static string Kirp(string s) => s.Length > 2000 ? s[..2000] : s;

  // ===================== Barkod kaldırma =====================

  /// <summary>
  /// Bir ürünün barkodunu kaldırır; kaldırma, eski barkod değeriyle denetim kaydına yazılır.
  /// <para><b>Kimlik üzerinden:</b> İstek kimliği aynı kaldırmanın iki kez işlenmesine karşı korur.</para>
  /// </summary>
  /// <exception cref="KatalogIslemException">Barkod bulunamadı, geçersiz istek veya yetki hatası varsa fırlatır.</exception>
  public Task<BarkodKaldirmaSonucu> BarkodKaldirAsync(BarkodKaldirIstegi istek, CancellationToken ct = default)
  {
    ArgumentNullException.ThrowIfNull(istek);

    if (istek.IstekId == Guid.Empty || istek.BarkodId == Guid.Empty)
      throw Hata(KatalogHataKodu.GecersizIstek, "İstek kimliği ve barkod belirtilmelidir.");

    return AtomikIslem.CalistirAsync(_db, async token =>
    {
      // Removals are recognised through the audit row keyed by the request id; a reused id tied to
      // another operation or barcode is rejected.
      var tekrar = await _db.DenetimKayitlari.AsNoTracking().IgnoreQueryFilters()
        .FirstOrDefaultAsync(x => x.Id == istek.IstekId, token);
      if (tekrar is null) return null;
      if (tekrar.Islem != DenetimIslemi.BarkodSilme || tekrar.VarlikId != istek.BarkodId)
        throw Hata(KatalogHataKodu.GecersizIstek, "Bu istek kimliği farklı bir işlemde kullanılmış.");
      // IgnoreQueryFilters lets a repeat still find the product of a barcode that was already
      // removed.
      var urunId = await _db.UrunBarkodlari.AsNoTracking().IgnoreQueryFilters()
        .Where(b => b.Id == istek.BarkodId).Select(b => b.UrunId).FirstAsync(token);
      return new BarkodKaldirmaSonucu(istek.BarkodId, urunId, true);
    }, token => BarkodKaldirYazAsync(istek, token), ct);
  }

  private async Task<BarkodKaldirmaSonucu> BarkodKaldirYazAsync(BarkodKaldirIstegi istek, CancellationToken ct)
  {
    var (personel, onaylayanId) = await PersonelDogrulaAsync(
      istek.PersonelId, istek.OnaylayanPersonelId, Yetki.UrunYonetimi, ct);

    var barkod = await _db.UrunBarkodlari.Include(b => b.Urun)
      .FirstOrDefaultAsync(b => b.Id == istek.BarkodId, ct)
      ?? throw Hata(KatalogHataKodu.BarkodBulunamadi, "Barkod bulunamadı ya da zaten kaldırılmış.");

    _db.UrunBarkodlari.Remove(barkod);
    _db.DenetimKayitlari.Add(new DenetimKaydi
    {
      Id = istek.IstekId,
      Islem = DenetimIslemi.BarkodSilme,
      PersonelId = personel.Id,
      OnaylayanPersonelId = onaylayanId,
      VarlikTuru = nameof(UrunBarkodu),
      VarlikId = barkod.Id,
      EskiDeger = barkod.Barkod,
      Aciklama = $"Barkod kaldırıldı: {barkod.Urun.Ad} · {barkod.Barkod}",
    });

    await _db.SaveChangesAsync(ct);
    return new BarkodKaldirmaSonucu(barkod.Id, barkod.UrunId, false);
  }

  // ===================== Listeleme ve sorgular =====================

  public async Task<IReadOnlyList<UrunOzeti>> UrunleriListeleAsync(
    bool pasiflerDahil = true, CancellationToken ct = default)
  {
    // Cleared so entities tracked by earlier writes on this context are not carried into the read.
    _db.ChangeTracker.Clear();

    return await _db.Urunler.AsNoTracking()
      .Where(u => pasiflerDahil || u.Aktif)
      .Select(u => new UrunOzeti(
        u.Id, u.Ad, u.KisaAd,
        u.Kategori != null ? u.Kategori!.Ad : null,
        u.Birim.KisaAd, u.Birim.OndalikliMi, u.KdvOrani.Oran,
        u.SatisFiyati, u.AlisFiyati, u.MevcutStok, u.KritikStok, u.Aktif,
        u.Barkodlar.Select(b => b.Barkod).ToList(), u.Sku))
      .ToListAsync(ct);
  }

  /// <summary>
  /// Ürün kartını düzenlemek için bir ürünün alanlarını ve barkodlarını döndürür.
  /// <see cref="UrunGuncelleIstegi.BeklenenSurum"/> bu sonucun <see cref="UrunDetayi.Surum"/>'u ile
  /// gönderilmelidir.
  /// </summary>
  public async Task<UrunDetayi?> UrunDetayiGetirAsync(Guid urunId, CancellationToken ct = default)
  {
    _db.ChangeTracker.Clear();

    var u = await _db.Urunler.AsNoTracking().Include(x => x.Birim).Include(x => x.Barkodlar)
      .FirstOrDefaultAsync(x => x.Id == urunId, ct);
    if (u is null) return null;

    return new UrunDetayi(
      u.Id, u.Surum, u.Ad, u.KisaAd, u.KategoriId, u.BirimId, u.Birim.Ad,
      u.Birim.OndalikliMi, u.KdvOraniId, u.SatisFiyati, u.AlisFiyati,
      u.MevcutStok, u.KritikStok, u.TeraziliMi, u.TeraziUrunKodu, u.Aktif, u.HizliTusSirasi,
      u.Barkodlar.OrderBy(b => b.OlusturmaZamani).ThenBy(b => b.Id)
        .Select(b => new BarkodDetayi(b.Id, b.Barkod, b.Carpan, b.OzelFiyat)).ToList());
  }

  /// <summary>
  /// Katalog ekranının birim, aktif KDV oranı ve kategori seçeneklerini döndürür.
  /// </summary>
  public async Task<KatalogSecenekleri> KatalogSecenekleriGetirAsync(CancellationToken ct = default)
  {
    var birimler = await _db.Birimler.AsNoTracking()
      .Select(b => new KatalogSecenegi(b.Id, b.Ad, 0, b.OndalikliMi)).ToListAsync(ct);
    var kdvler = await _db.KdvOranlari.AsNoTracking().Where(k => k.Aktif).OrderBy(k => k.Oran)
      .Select(k => new KatalogSecenegi(k.Id, k.Ad, k.Oran, false)).ToListAsync(ct);
    var kategoriler = await _db.Kategoriler.AsNoTracking().OrderBy(k => k.SiraNo)
      .Select(k => new KatalogSecenegi(k.Id, k.Ad, 0, false)).ToListAsync(ct);

    return new KatalogSecenekleri(birimler, kdvler, kategoriler);
  }

  // ===================== Çekirdek =====================

  private static UrunBarkodu BarkodOlustur(BarkodGirdisi? g, Birim birim)
  {
    var barkod = g?.Barkod?.Trim();
    // Checked after trimming: empty, longer than 64 characters, or containing inner whitespace is
    // refused.
    if (string.IsNullOrEmpty(barkod) || barkod.Length > 64 || barkod.Any(char.IsWhiteSpace))
      throw Hata(KatalogHataKodu.BarkodGecersiz,
        "Barkod boş olamaz, boşluk içeremez ve 64 karakteri aşamaz.");
    // Multipliers use the 1000 scale: 1000 means one unit, 6000 a pack of six.
    if (g!.Carpan <= 0)
      throw Hata(KatalogHataKodu.MiktarGecersiz,
        $"'{barkod}' barkodunun çarpanı sıfırdan büyük olmalıdır.");
    // Paket çarpanı ürünün birimiyle aynı ölçekte tutulur; kesirsiz birimde
    // 2,5'lik bir oran anlaşılmaz.
    if (!birim.OndalikliMi && g.Carpan % 1000 != 0)
      throw Hata(KatalogHataKodu.MiktarGecersiz,
        $"'{barkod}': '{birim.Ad}' biriminde barkod çarpanı tam sayı olmalıdır.");
    // A pack price is either absent or above zero; zero is not a valid value.
    if (g.OzelFiyat is { } ozelFiyat && ozelFiyat <= 0)
      throw Hata(KatalogHataKodu.FiyatGecersiz,
        $"'{barkod}' barkodunun paket fiyatı sıfırdan büyük olmalıdır.");
    return new UrunBarkodu { Barkod = barkod, Carpan = g.Carpan, OzelFiyat = g.OzelFiyat };
  }

  private async Task BarkodlarBostaMiAsync(
    IReadOnlyList<string> barkodlar, CancellationToken ct)
  {
    if (barkodlar.Count == 0) return;

    // Only the first clash is reported, even when several barcodes are taken.
    var cakisan = await _db.UrunBarkodlari.AsNoTracking()
      .Where(b => barkodlar.Contains(b.Barkod))
      .Select(b => (string?)b.Barkod)
      .FirstOrDefaultAsync(ct);
    if (cakisan is not null)
      throw Hata(KatalogHataKodu.BarkodZatenKayitli, $"'{cakisan}' barkodu başka bir ürüne tanımlı.");
  }

  private async Task<(Personel Personel, Guid? OnaylayanId)> PersonelDogrulaAsync(
    Guid personelId, Guid? onaylayanId, Yetki yetki, CancellationToken ct)
  {
    // The message depends on the required permission; the callback maps a permission failure to
    // approval needed and anything else to staff not found.
    return await PersonelYetkileri.DogrulaAsync(
      _db, personelId, onaylayanId, yetki,
      yetki switch
      {
        Yetki.FiyatDegistirme => "Fiyat değiştirme yetkiniz yok. Yönetici onayı gerekli.",
        Yetki.StokYonetimi => "Stok yönetimi yetkiniz yok. Yönetici onayı gerekli.",
        _ => "Ürün yönetimi yetkiniz yok. Yönetici onayı gerekli.",
      },
      (yetkiHatasi, mesaj) => Hata(
        yetkiHatasi
          ? KatalogHataKodu.YoneticiOnayiGerekli
          : KatalogHataKodu.PersonelBulunamadi,
        mesaj),
      ct);
  }

  private static KatalogIslemException Hata(KatalogHataKodu kod, string mesaj) => new(kod, mesaj);
}
