/*
 * Manages money-related data through one EF Core context: custom payment types, default and refund
 * payment methods stored as key/value settings, exchange rates, bank accounts, business expenses
 * and a busy-hours sales report. Most methods that make changes follow the same order: validate
 * the input, check the caller's permission through YetkiAsync, change tracked entities, queue an
 * audit row with Denetle, then call SaveChangesAsync once so the change and its audit row are
 * saved together. Errors are raised as FinansIslemException instances built by Hata with a
 * FinansHataKodu. Exchange rates are whole numbers scaled by 10000, and the automatic refresh
 * skips a manually pinned rate until SabitiKaldirAsync clears the pin.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;

namespace VelnoZo.Servisler.Finans;

/// <summary>
/// Para işlemleri: özel ödeme türleri, varsayılan/iade ödeme şekilleri, döviz
/// kurları (elle sabitlenen kur otomatik çekimle ezilmez), banka hesapları,
/// işletme giderleri ve yoğun saat raporu.
/// </summary>
public sealed class FinansServisi
{
	/// <summary>
	/// Shared context: every method stages its changes here, and nothing is persisted until that
	/// method calls SaveChangesAsync.
	/// </summary>
	private PosDbContext _db;
	/// <summary>
	/// These constants are the stored setting values for the fixed payment methods; a custom
	/// payment type is stored by its Guid in string form instead.
	/// </summary>
	public const string VarsayilanNakit = "Nakit";
	public const string VarsayilanKart = "Kart";
	public const string IadeAyniSekil = "AyniSekil";
	/// <summary>
	/// Clock used for rate timestamps; the constructor falls back to the system clock when none is
	/// supplied, so a caller can inject a fixed time.
	/// </summary>
	private readonly TimeProvider _zaman;

	public FinansServisi(PosDbContext db, TimeProvider? zaman = null)
	{
		_db = db;
		_zaman = zaman ?? TimeProvider.System;
	}

	/// <summary>
	/// Only builds the exception; each call site throws it itself with "throw Hata(...)".
	/// </summary>
	private static FinansIslemException Hata(FinansHataKodu kod, string mesaj) => new(kod, mesaj);
	
	/// <summary>
	/// Wraps PersonelYetkileri.DogrulaAsync with this service's message and error mapping: the
	/// callback gives YetkiYok when its flag is true and GecersizIstek otherwise. Callers keep only
	/// the returned approver id for the audit row.
	/// </summary>
	private Task<(Personel Personel, Guid? OnaylayanId)> YetkiAsync(
		Guid personelId, Guid? onaylayan, Yetki yetki, CancellationToken ct) =>
		PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayan, yetki, "Bu finans işlemi için yetkiniz yok. Yönetici onayı gerekli.",
			(yetkiMi, mesaj) => Hata(yetkiMi ? FinansHataKodu.YetkiYok : FinansHataKodu.GecersizIstek, mesaj), ct);

	/// <summary>
	/// Only adds the audit entry to the context; it is written by the caller's later
	/// SaveChangesAsync in the same batch as the change it describes.
	/// </summary>
	private void Denetle(Guid personelId, Guid? onaylayan, string varlikTuru, Guid? varlikId, string? eski, string? yeni, string aciklama) =>
		_db.DenetimKayitlari.Add(new DenetimKaydi
		{
			Islem = DenetimIslemi.AyarDegisikligi, PersonelId = personelId, OnaylayanPersonelId = onaylayan,
			VarlikTuru = varlikTuru, VarlikId = varlikId, EskiDeger = eski, YeniDeger = yeni, Aciklama = aciklama
		});

	/// <summary>
	/// Treats null as empty and checks length after trimming, so "  Havale  " returns "Havale". An
	/// empty result throws, and with enFazla 40 a 41-character name throws.
	/// </summary>
	private static string Ad(string ad, int enFazla, string alan)
	{
		ad = (ad ?? string.Empty).Trim();
		if (ad.Length == 0) throw Hata(FinansHataKodu.GecersizIstek, alan + " boş olamaz.");
		if (ad.Length > enFazla) throw Hata(FinansHataKodu.GecersizIstek, $"{alan} en fazla {enFazla} karakter olabilir.");
		return ad;
	}

	// ════════════════════════ Özel ödeme türleri ════════════════════════

	public async Task<IReadOnlyList<OdemeTuruOzeti>> OdemeTurleriAsync(bool pasiflerDahil = true, CancellationToken ct = default)
	{
		// When pasiflerDahil is true the filter passes every row; when false, only active types
		// are returned.
		var turler = await _db.OzelOdemeTurleri.AsNoTracking()
			.Where(t => pasiflerDahil || t.Aktif)
			.OrderBy(t => t.SiraNo).ThenBy(t => t.Ad)
			.ToListAsync(ct);
		// Kullanım sayıları tek sorguda.
		var kullanim = await _db.Odemeler.AsNoTracking()
			.Where(o => o.OzelOdemeTuruId != null)
			.GroupBy(o => o.OzelOdemeTuruId!.Value)
			.Select(g => new { g.Key, Adet = g.Count() })
			.ToDictionaryAsync(x => x.Key, x => x.Adet, ct);
		// GetValueOrDefault yields 0 for a type that no payment references yet.
		return turler.Select(t => new OdemeTuruOzeti(t.Id, t.Ad, t.Aktif, t.SiraNo, kullanim.GetValueOrDefault(t.Id))).ToList();
	}

	public async Task<OdemeTuruOzeti> OdemeTuruKaydetAsync(
		Guid? id, string ad, bool aktif, int siraNo, Guid personelId, Guid? onaylayan = null, CancellationToken ct = default)
	{
		var temiz = Ad(ad, 40, "Ödeme türü adı");
		var (_, onaylayanId) = await YetkiAsync(personelId, onaylayan, Yetki.AyarYonetimi, ct);
		// The lower-cased name is compared with the fixed method names so a custom type cannot
		// take the name of a fixed method.
		string[] sabitAdlar = ["nakit", "kart", "veresiye"];
		if (sabitAdlar.Contains(temiz.ToLower(Bicimler.Tr)))
			throw Hata(FinansHataKodu.AdZatenVar, $"'{temiz}' sabit bir ödeme türüdür; farklı bir ad verin.");
		// Excluding the record's own id lets an existing type be saved under its current name; for
		// a new type id is null, so every row is checked.
		if (await _db.OzelOdemeTurleri.AnyAsync(
				t => t.Id != id && t.Ad.ToLower() == temiz.ToLower(), ct))
			throw Hata(FinansHataKodu.AdZatenVar, $"'{temiz}' adlı bir ödeme türü zaten var.");

		string? eski = null;
		OzelOdemeTuru t;
		if (id is { } mevcut)
		{
			t = await _db.OzelOdemeTurleri.FirstOrDefaultAsync(x => x.Id == mevcut, ct)
				?? throw Hata(FinansHataKodu.KayitBulunamadi, "Ödeme türü bulunamadı.");
			// Snapshot of the old state taken before the fields are overwritten, used as the
			// audit's old value.
			eski = $"{t.Ad} ({(t.Aktif ? "aktif" : "pasif")})";
		}
		else
		{
			t = new OzelOdemeTuru();
			_db.OzelOdemeTurleri.Add(t);
		}
		t.Ad = temiz;
		t.Aktif = aktif;
		t.SiraNo = siraNo;
		Denetle(personelId, onaylayanId, nameof(OzelOdemeTuru), t.Id,
			eski, $"{t.Ad} ({(t.Aktif ? "aktif" : "pasif")})", "Özel ödeme türü kaydedildi.");
		await _db.SaveChangesAsync(ct);
		// Reloads through OdemeTurleriAsync so the returned summary carries the same usage count
		// the list shows.
		return (await OdemeTurleriAsync(pasiflerDahil: true, ct)).First(x => x.Id == t.Id);
	}

	/// <summary>
	/// Kullanılmayan ödeme türü kaydı silinir; kullanılmış olanın kaydı tutulur,
	/// yalnızca pasifleştirilir (geçmiş satış şekilleri düzeltilmez). Dönüş:
	/// gerçekten silindi mi (false → pasifleştirildi)?
	/// </summary>
	public async Task<bool> OdemeTuruSilAsync(Guid id, Guid personelId, Guid? onaylayan = null, CancellationToken ct = default)
	{
		var (_, onaylayanId) = await YetkiAsync(personelId, onaylayan, Yetki.AyarYonetimi, ct);
		var t = await _db.OzelOdemeTurleri.FirstOrDefaultAsync(x => x.Id == id, ct)
			?? throw Hata(FinansHataKodu.KayitBulunamadi, "Ödeme türü bulunamadı.");
		// A type referenced by any payment is only deactivated, so existing payments keep pointing
		// at a row that still exists.
		var kullanildi = await _db.Odemeler.AnyAsync(o => o.OzelOdemeTuruId == id, ct);
		if (kullanildi) t.Aktif = false;
		else _db.OzelOdemeTurleri.Remove(t);
		Denetle(personelId, onaylayanId, nameof(OzelOdemeTuru), id,
			t.Ad, kullanildi ? "pasif" : "silindi",
			kullanildi ? "Kullanılmış özel ödeme türü pasifleştirildi." : "Özel ödeme türü silindi.");
		await _db.SaveChangesAsync(ct);
		return !kullanildi;
	}

	// ════════════════════════ Ödeme şekilleri (varsayılan + iade) ════════════════════════

	public async Task<(string VarsayilanSekil, string IadeSekli)> OdemeSekilleriAsync(CancellationToken ct = default)
	{
		// A missing key falls back to Nakit for the default and AyniSekil for refunds.
		var degerler = await _db.Ayarlar.AsNoTracking()
			.Where(x => x.Anahtar == "Odeme.Varsayilan" || x.Anahtar == "Odeme.IadeSekli")
			.ToDictionaryAsync(x => x.Anahtar, x => x.Deger, ct);
		return (
			degerler.GetValueOrDefault("Odeme.Varsayilan") ?? VarsayilanNakit,
			degerler.GetValueOrDefault("Odeme.IadeSekli") ?? IadeAyniSekil);
	}

	public async Task OdemeSekilleriKaydetAsync(string varsayilan, string iade, Guid personelId, Guid? onaylayan = null, CancellationToken ct = default)
	{
		// The default must be Nakit, Kart or the Guid of an active custom type; an unparsable
		// string or an inactive or unknown id throws.
		if (varsayilan != VarsayilanNakit && varsayilan != VarsayilanKart)
		{
			if (!Guid.TryParse(varsayilan, out var gecerliId)
				|| !await _db.OzelOdemeTurleri.AnyAsync(t => t.Id == gecerliId && t.Aktif, ct))
				throw Hata(FinansHataKodu.GecersizIstek, "Varsayılan ödeme şekli geçersiz.");
		}
		// Refunds allow only AyniSekil, Nakit or Kart; custom types are not accepted here.
		if (iade != IadeAyniSekil && iade != VarsayilanNakit && iade != VarsayilanKart)
			throw Hata(FinansHataKodu.GecersizIstek, "İade ödeme şekli geçersiz.");
		// Both values are validated before the permission check, so bad input throws GecersizIstek
		// even for a caller without permission.
		var (_, onaylayanId) = await YetkiAsync(personelId, onaylayan, Yetki.AyarYonetimi, ct);
		// Both settings are only staged; the single save below writes them and the audit row
		// together.
		await AyarYazAsync("Odeme.Varsayilan", varsayilan, "Varsayılan ödeme şekli", ct);
		await AyarYazAsync("Odeme.IadeSekli", iade, "İade ödeme şekli", ct);
		Denetle(personelId, onaylayanId, nameof(Ayar), null, null,
			$"varsayılan={varsayilan}; iade={iade}", "Ödeme şekilleri değişti.");
		await _db.SaveChangesAsync(ct);
	}

	/// <summary>
	/// Insert-or-update of one setting row without saving; the description is set only when the row
	/// is created.
	/// </summary>
	private async Task AyarYazAsync(string anahtar, string deger, string aciklama, CancellationToken ct)
	{
		var ayar = await _db.Ayarlar.FirstOrDefaultAsync(x => x.Anahtar == anahtar, ct);
		if (ayar is null) _db.Ayarlar.Add(new Ayar { Anahtar = anahtar, Deger = deger, Aciklama = aciklama });
		else ayar.Deger = deger;
	}

	// ════════════════════════ Döviz kurları ════════════════════════

	/// <summary>Desteklenen döviz kodları.</summary>
	public static readonly string[] Dovizler = ["USD", "EUR", "GBP"];

	/// <summary>
	/// Returns exactly one entry per code in Dovizler, in that order; a code with no row gets rate
	/// 0, source "—" and DateTime.MinValue.
	/// </summary>
	public async Task<IReadOnlyList<DovizOzeti>> KurlarAsync(CancellationToken ct = default)
	{
		var kayitlar = await _db.DovizKurlari.AsNoTracking().ToListAsync(ct);
		return Dovizler.Select(k =>
		{
			var r = kayitlar.FirstOrDefault(x => x.Kod == k);
			return r is null ? new DovizOzeti(k, 0, false, "—", DateTime.MinValue)
				: new DovizOzeti(r.Kod, r.Kur, r.ElleSabit, r.Kaynak, r.KurZamani);
		}).ToList();
	}

	/// <summary>
	/// Any stored value other than "false", and also a missing row, means automatic updates are on.
	/// </summary>
	public async Task<bool> OtomatikGuncellemeAcikAsync(CancellationToken ct = default) =>
		await _db.Ayarlar.AsNoTracking().Where(a => a.Anahtar == "Doviz.Otomatik").Select(a => a.Deger).FirstOrDefaultAsync(ct) != "false";

	public async Task OtomatikGuncellemeAyarlaAsync(bool acik, Guid personelId, Guid? onaylayan = null, CancellationToken ct = default)
	{
		var (_, onaylayanId) = await YetkiAsync(personelId, onaylayan, Yetki.AyarYonetimi, ct);
		await AyarYazAsync("Doviz.Otomatik", acik ? "true" : "false", "Döviz kurlarını otomatik güncelle", ct);
		Denetle(personelId, onaylayanId, nameof(DovizKuru), null, null, acik ? "otomatik açık" : "otomatik kapalı", "Döviz otomatik güncelleme ayarı.");
		await _db.SaveChangesAsync(ct);
	}

	/// <summary>
	/// Kaynaktan kurları çeker, elle sabitlenmemiş olanları yazar. Kaynağa
	/// erişilemezse hata verir; dönüş: yazılan kur sayısı.
	/// </summary>
	public async Task<int> KurlariGuncelleAsync(IKurKaynagi kaynak, CancellationToken ct = default)
	{
		IReadOnlyDictionary<string, long> kurlar;
		// Only network, cancellation, XML and IO errors are turned into KurAlinamadi; other
		// exceptions propagate unchanged.
		try { kurlar = await kaynak.GetirAsync(ct); }
		catch (Exception e) when (e is System.Net.Http.HttpRequestException or TaskCanceledException or System.Xml.XmlException or IOException)
		{ throw Hata(FinansHataKodu.KurAlinamadi, "Kurlar alınamadı (" + kaynak.Ad + "): " + e.Message); }
		// One timestamp is shared by every rate written in this run.
		var simdi = _zaman.GetUtcNow().UtcDateTime;
		var sayi = 0;
		foreach (var (kod, kur) in kurlar)
		{
			// Codes outside Dovizler and non-positive rates are skipped and not counted.
			if (Array.IndexOf(Dovizler, kod) < 0 || kur <= 0) continue;
			var kayit = await _db.DovizKurlari.FirstOrDefaultAsync(x => x.Kod == kod, ct);
			// A missing row is created, and the new row is counted in the result.
			if (kayit is null) { kayit = new DovizKuru { Kod = kod }; _db.DovizKurlari.Add(kayit); }
			else if (kayit.ElleSabit) continue; // elle sabitlenen kur otomatik çekimle ezilmez
			kayit.Kur = kur; kayit.Kaynak = kaynak.Ad; kayit.KurZamani = simdi;
			sayi++;
		}
		// One save for all rates; this method writes no audit row and does no permission check.
		await _db.SaveChangesAsync(ct);
		return sayi;
	}

	public async Task KurSabitleAsync(string kod, long kur, Guid personelId, Guid? onaylayan = null, CancellationToken ct = default)
	{
		// Normalizes input, so " usd" becomes "USD" before the lookup.
		kod = (kod ?? string.Empty).Trim().ToUpperInvariant();
		if (Array.IndexOf(Dovizler, kod) < 0) throw Hata(FinansHataKodu.GecersizIstek, "Yalnızca USD, EUR ve GBP desteklenir.");
		// Accepts only 1 through 100,000,000 in the scaled form.
		if (kur <= 0 || kur > 100_000_000) throw Hata(FinansHataKodu.GecersizIstek, "Kur sıfırdan büyük olmalıdır.");
		var (_, onaylayanId) = await YetkiAsync(personelId, onaylayan, Yetki.AyarYonetimi, ct);
		var kayit = await _db.DovizKurlari.FirstOrDefaultAsync(x => x.Kod == kod, ct);
		if (kayit is null) { kayit = new DovizKuru { Kod = kod }; _db.DovizKurlari.Add(kayit); }
		// The stored rate is scaled by 10000, so 345678 formats as 34.5678 and 340000 as 34; a
		// zero rate (new row) gives a null old value.
		var eski = kayit.Kur == 0 ? null : (kayit.Kur / 10000m).ToString("0.####", Bicimler.Tr);
		kayit.Kur = kur;
		// This flag makes KurlariGuncelleAsync skip this code from now on.
		kayit.ElleSabit = true;
		kayit.Kaynak = "Elle";
		kayit.KurZamani = _zaman.GetUtcNow().UtcDateTime;
		Denetle(personelId, onaylayanId, nameof(DovizKuru), kayit.Id, eski,
			(kur / 10000m).ToString("0.####", Bicimler.Tr), kod + " kuru elle sabitlendi.");
		await _db.SaveChangesAsync(ct);
	}

	/// <summary>
	/// Only clears the pin; the stored rate stays until the next KurlariGuncelleAsync run
	/// overwrites it.
	/// </summary>
	public async Task SabitiKaldirAsync(string kod, Guid personelId, Guid? onaylayan = null, CancellationToken ct = default)
	{
		var (_, onaylayanId) = await YetkiAsync(personelId, onaylayan, Yetki.AyarYonetimi, ct);
		var kayit = await _db.DovizKurlari.FirstOrDefaultAsync(x => x.Kod == kod, ct)
			?? throw Hata(FinansHataKodu.KayitBulunamadi, "Kur bulunamadı.");
		kayit.ElleSabit = false;
		Denetle(personelId, onaylayanId, nameof(DovizKuru), kayit.Id, "elle sabit", "otomatik",
			kod + " kuru otomatik güncellemeye bırakıldı.");
		await _db.SaveChangesAsync(ct);
	}

	/// <summary>TL kuruştan döviz karşılığı (kuruş); kur geçersizse null.</summary>
	public static long? DovizKarsiligi(long tlKurus, long kur) =>
		kur > 0 ? (long)Math.Round(tlKurus * 10000.0m / kur, MidpointRounding.AwayFromZero) : null;

	// ════════════════════════ Banka hesapları ════════════════════════

	public async Task<IReadOnlyList<BankaHesabiOzeti>> BankaHesaplariAsync(CancellationToken ct = default)
	{
		var hesaplar = await _db.BankaHesaplari.AsNoTracking().OrderBy(h => h.Ad).ToListAsync(ct);
		// Sums expense amounts per linked account in one grouped query; accounts with no expenses
		// get 0 from GetValueOrDefault.
		var giderler = await _db.IsletmeGiderleri.AsNoTracking().Where(g => g.BankaHesabiId != null)
			.GroupBy(g => g.BankaHesabiId!.Value).Select(g => new { g.Key, Toplam = g.Sum(x => x.Tutar) })
			.ToDictionaryAsync(x => x.Key, x => x.Toplam, ct);
		return hesaplar.Select(h => new BankaHesabiOzeti(h.Id, h.Ad, h.Banka, h.Iban, h.ParaBirimi,
			h.AcilisBakiyesi, giderler.GetValueOrDefault(h.Id), h.Aktif)).ToList();
	}

	public async Task<Guid> BankaHesabiKaydetAsync(
		Guid? id, string ad, string banka, string? iban, string paraBirimi, long acilisBakiyesi, bool aktif,
		Guid personelId, Guid? onaylayan = null, CancellationToken ct = default)
	{
		var temizAd = Ad(ad, 80, "Hesap adı");
		var temizBanka = Ad(banka, 80, "Banka");
		var temizIban = IbanDogrula(iban);
		// An empty or blank currency defaults to TRY; otherwise it is upper-cased, so "eur "
		// becomes "EUR".
		paraBirimi = string.IsNullOrWhiteSpace(paraBirimi) ? "TRY" : paraBirimi.Trim().ToUpperInvariant();
		if (paraBirimi is not ("TRY" or "USD" or "EUR" or "GBP")) throw Hata(FinansHataKodu.GecersizIstek, "Para birimi TRY, USD, EUR ya da GBP olmalıdır.");
		// All input is validated above before the permission check.
		var (_, onaylayanId) = await YetkiAsync(personelId, onaylayan, Yetki.AyarYonetimi, ct);
		BankaHesabi hesap;
		if (id is { } mevcut)
		{
			hesap = await _db.BankaHesaplari.FirstOrDefaultAsync(x => x.Id == mevcut, ct)
				?? throw Hata(FinansHataKodu.KayitBulunamadi, "Banka hesabı bulunamadı.");
		}
		else
		{
			hesap = new BankaHesabi();
			_db.BankaHesaplari.Add(hesap);
		}
		// Built before the fields are overwritten so the audit shows the previous values; it is
		// null for a new account.
		var eski = id is null ? null : $"{hesap.Ad} / {hesap.Banka} / açılış {hesap.AcilisBakiyesi}";
		hesap.Ad = temizAd;
		hesap.Banka = temizBanka;
		hesap.Iban = temizIban;
		hesap.ParaBirimi = paraBirimi;
		hesap.AcilisBakiyesi = acilisBakiyesi;
		hesap.Aktif = aktif;
		Denetle(personelId, onaylayanId, nameof(BankaHesabi), hesap.Id, eski,
			$"{hesap.Ad} / {hesap.Banka} / açılış {hesap.AcilisBakiyesi}", "Banka hesabı kaydedildi.");
		await _db.SaveChangesAsync(ct);
		return hesap.Id;
	}

	/// <summary>
	/// TR IBAN biçimi (26 karakter) ve sağlaması (mod 97); boş/null geçerli (opsiyonel).
	/// </summary>
	public static string? IbanDogrula(string? iban)
	{
		// IBAN is optional: null or blank returns null instead of throwing.
		if (string.IsNullOrWhiteSpace(iban)) return null;
		// Whitespace anywhere is removed, so a spaced, grouped IBAN is accepted, and the result is
		// upper-cased.
		var temiz = new string(iban.Where(c => !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
		if (temiz.Length != 26 || !temiz.StartsWith("TR", StringComparison.Ordinal) || !temiz[2..].All(char.IsDigit))
			throw Hata(FinansHataKodu.GecersizIstek, "IBAN 'TR' ile başlayan 26 karakter olmalıdır.");
		// The first four characters are moved to the end, with the country letters already
		// replaced by the digits given in the comment, giving a 26-digit string.
		var tasinmis = temiz[4..] + "2927" + temiz[2..4]; // TR = 2927 (R=27, T=29)
		var mod = 0;
		// Computes the remainder one digit at a time, so the 26-digit number never has to fit in
		// an int; a valid IBAN leaves remainder 1.
		foreach (var ch in tasinmis) mod = (mod * 10 + (ch - '0')) % 97;
		if (mod != 1) throw Hata(FinansHataKodu.GecersizIstek, "IBAN sağlaması hatalı; numarayı kontrol edin.");
		return temiz;
	}

	// ════════════════════════ İşletme giderleri ════════════════════════

	public async Task<Guid> GiderEkleAsync(
		DateTime tarihUtc, string kategori, string? aciklama, long tutar,
		Guid? bankaHesabiId, Guid personelId, Guid? onaylayan = null, CancellationToken ct = default)
	{
		var kat = Ad(kategori, 40, "Kategori");
		if (tutar <= 0) throw Hata(FinansHataKodu.GecersizIstek, "Gider tutarı sıfırdan büyük olmalıdır.");
		// Expenses require FinansYonetimi, unlike the settings methods, which require
		// AyarYonetimi.
		var (_, onaylayanId) = await YetkiAsync(personelId, onaylayan, Yetki.FinansYonetimi, ct);
		// A null account is allowed; a given id must exist, but whether it is active is not
		// checked.
		if (bankaHesabiId is { } hid && !await _db.BankaHesaplari.AnyAsync(h => h.Id == hid, ct))
			throw Hata(FinansHataKodu.KayitBulunamadi, "Banka hesabı bulunamadı.");
		// SpecifyKind only relabels the value as UTC without converting it, so the caller must
		// already pass UTC.
		var gider = new IsletmeGideri
		{
			Tarih = DateTime.SpecifyKind(tarihUtc, DateTimeKind.Utc), Kategori = kat,
			Aciklama = (aciklama ?? string.Empty).Trim(), Tutar = tutar,
			BankaHesabiId = bankaHesabiId, PersonelId = personelId
		};
		_db.IsletmeGiderleri.Add(gider);
		Denetle(personelId, onaylayanId, nameof(IsletmeGideri), gider.Id, null,
			$"{kat} {tutar}", "İşletme gideri eklendi.");
		await _db.SaveChangesAsync(ct);
		return gider.Id;
	}

	public async Task GiderSilAsync(Guid id, Guid personelId, Guid? onaylayan = null, CancellationToken ct = default)
	{
		var (_, onaylayanId) = await YetkiAsync(personelId, onaylayan, Yetki.FinansYonetimi, ct);
		var gider = await _db.IsletmeGiderleri.FirstOrDefaultAsync(x => x.Id == id, ct)
			?? throw Hata(FinansHataKodu.KayitBulunamadi, "Gider bulunamadı.");
		_db.IsletmeGiderleri.Remove(gider);
		Denetle(personelId, onaylayanId, nameof(IsletmeGideri), id, $"{gider.Kategori} {gider.Tutar}", null, "İşletme gideri silindi.");
		await _db.SaveChangesAsync(ct);
	}

	/// <summary>
	/// The range includes the start and excludes the end; sorting, newest first, is done in memory
	/// after the query.
	/// </summary>
	public async Task<IReadOnlyList<GiderOzeti>> GiderlerAsync(DateTime basUtc, DateTime bitUtc, CancellationToken ct = default)
	{
		var liste = await _db.IsletmeGiderleri.AsNoTracking()
			.Where(g => g.Tarih >= basUtc && g.Tarih < bitUtc)
			.Select(g => new GiderOzeti(g.Id, g.Tarih, g.Kategori, g.Aciklama, g.Tutar, g.BankaHesabiId, g.BankaHesabi != null ? g.BankaHesabi.Ad : null))
			.ToListAsync(ct);
		return liste.OrderByDescending(g => g.Tarih).ToList();
	}

	/// <summary>
	/// Works on an already loaded list, for example GiderlerAsync output, giving the total and
	/// count per category, largest total first.
	/// </summary>
	public static IReadOnlyList<GiderKategoriToplami> KategoriToplamlari(IEnumerable<GiderOzeti> giderler) =>
		giderler.GroupBy(g => g.Kategori).Select(g => new GiderKategoriToplami(g.Key, g.Sum(x => x.Tutar), g.Count())).OrderByDescending(x => x.Tutar).ToList();

	/// <summary>Sabit gider kategorileri.</summary>
	public static readonly string[] GiderKategorileri = ["Kira", "Elektrik", "Su", "Doğalgaz", "İnternet / Telefon", "Maaş", "Vergi / SGK", "Bakım / Onarım", "Malzeme", "Diğer"];

	// ════════════════════════ Raporlar ════════════════════════

	/// <summary>Gün adları (0 = Pazartesi).</summary>
	public static readonly string[] GunAdlari = ["Pazartesi", "Salı", "Çarşamba", "Perşembe", "Cuma", "Cumartesi", "Pazar"];

	/// <summary>
	/// Tamamlanmış satışlardan yoğun saat matrisi (gün 0–6 × saat 0–23).
	/// <paramref name="basUtc"/> dahil, <paramref name="bitUtc"/> hariç, ikisi de UTC.
	/// <paramref name="saatDilimi"/> null ise yerel saat dilimi kullanılır.
	/// </summary>
	public async Task<YogunSaatRaporu> YogunSaatlerAsync(DateTime basUtc, DateTime bitUtc, TimeZoneInfo? saatDilimi = null, CancellationToken ct = default)
	{
		// Without a zone the server's local zone decides which hour and day each sale falls into.
		var tz = saatDilimi ?? TimeZoneInfo.Local;
		// Only completed sales of type Satis count; the date range includes the start and excludes
		// the end in UTC.
		var satislar = await _db.Satislar.AsNoTracking()
			.Where(s => s.Tur == SatisTuru.Satis && s.Durum == SatisDurumu.Tamamlandi
				&& s.Tarih >= basUtc && s.Tarih < bitUtc)
			.Select(s => new { s.Tarih, s.GenelToplam })
			.ToListAsync(ct);
		// 7×24 hücre matrisi.
		var matris = new (int Adet, long Ciro)[7, 24];
		// Each sale adds one to the count and its GenelToplam to the revenue of its local day and
		// hour cell.
		foreach (var s in satislar)
		{
			// UTC → seçilen dilimde yerel saat/gün.
			var yerel = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(s.Tarih, DateTimeKind.Utc), tz);
			// DayOfWeek counts Sunday as 0; adding 6 mod 7 makes Monday 0 and Sunday 6, matching
			// GunAdlari: Monday (1+6)%7=0, Sunday (0+6)%7=6.
			var gun = ((int)yerel.DayOfWeek + 6) % 7;
			matris[gun, yerel.Hour].Adet++;
			matris[gun, yerel.Hour].Ciro += s.GenelToplam;
		}
		// All 168 cells are emitted, including empty ones, in day-major order.
		List<YogunSaatHucresi> hucreler = [];
		for (var gun = 0; gun < 7; gun++)
			for (var saat = 0; saat < 24; saat++)
				hucreler.Add(new YogunSaatHucresi(gun, saat, matris[gun, saat].Adet, matris[gun, saat].Ciro));
		// Hour totals add each hour's cells across all seven days; the day totals below add each
		// day's 24 cells.
		var saatToplam = Enumerable.Range(0, 24).Select(saat => (Saat: saat, FisSayisi: hucreler.Where(h => h.Saat == saat).Sum(h => h.FisSayisi), Ciro: hucreler.Where(h => h.Saat == saat).Sum(h => h.Ciro))).ToList();
		var gunToplam = Enumerable.Range(0, 7).Select(gun => (Gun: gun, FisSayisi: hucreler.Where(h => h.Gun == gun).Sum(h => h.FisSayisi), Ciro: hucreler.Where(h => h.Gun == gun).Sum(h => h.Ciro))).ToList();
		return new YogunSaatRaporu(hucreler, saatToplam, gunToplam);
	}
}
