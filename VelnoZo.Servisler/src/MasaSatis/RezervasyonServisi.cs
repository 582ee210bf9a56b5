/*
 * Saves restaurant reservations through an EF Core context and reads them back as flattened
 * summaries. KaydetAsync validates and trims the input, loads an existing reservation or adds a
 * new one, saves, and then re-reads the record through GetirAsync. Only DurumAyarlaAsync changes a
 * reservation's status. YaklasanlarAsync selects waiting reservations in a time window built from
 * the injected clock. Both read paths use the Ozet projection.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>Rezervasyon girişi, masaya atama ve yaklaşan rezervasyonların listelenmesi.</summary>
/// <remarks>Rezervasyon tarih/saat + kişi + müşteri üzerinden çalışır; masa isteğe bağlıdır.</remarks>
public sealed class RezervasyonServisi
{
	private readonly PosDbContext _db;
	/// <summary>
	/// The clock is injected so that tests can fix "now". Without one, the system clock is used.
	/// </summary>
	private readonly TimeProvider _zaman;

	public RezervasyonServisi(PosDbContext db, TimeProvider? zaman = null)
	{
		_db = db;
		_zaman = zaman ?? TimeProvider.System;
	}

	/// <summary>Rezervasyonu ekler ya da günceller.</summary>
	public async Task<RezervasyonOzeti> KaydetAsync(RezervasyonKaydetIstegi istek, CancellationToken ct = default)
	{
		ArgumentNullException.ThrowIfNull(istek);
		var ad = (istek.MusteriAdi ?? string.Empty).Trim();
		if (ad.Length == 0) throw new MasaIslemException(MasaHataKodu.GecersizIstek, "Rezervasyon için müşteri adı girin.");
		// Names longer than 100 characters are cut to 100, not rejected.
		if (ad.Length > 100) ad = ad[..100];
		if (istek.KisiSayisi is < 1 or > 500)
			throw new MasaIslemException(MasaHataKodu.GecersizIstek, "Kişi sayısı 1 ile 500 arasında olmalıdır.");
		// A default DateTime, which is midnight of year 1, is treated as a missing time.
		if (istek.ZamanUtc == default)
			throw new MasaIslemException(MasaHataKodu.GecersizIstek, "Rezervasyon saatini girin.");

		if (istek.MasaId is { } mid)
			if (!await _db.Masalar.AnyAsync(m => m.Id == mid && m.Aktif && !m.Sanal, ct))
				throw new MasaIslemException(MasaHataKodu.MasaBulunamadi, "Rezervasyon masası bulunamadı.");

		Rezervasyon r;
		if (istek.RezervasyonId is { } id)
		{
			// An unknown id throws instead of falling back to creating a new record.
			r = await _db.Rezervasyonlar.FirstOrDefaultAsync(x => x.Id == id, ct)
				?? throw new MasaIslemException(MasaHataKodu.RezervasyonBulunamadi, "Rezervasyon bulunamadı.");
		}
		else
		{
			r = new Rezervasyon();
			_db.Rezervasyonlar.Add(r);
		}

		r.MusteriAdi = ad;
		r.Telefon = Kisa(istek.Telefon, 30);
		r.Not = Kisa(istek.Not, 200);
		r.KisiSayisi = istek.KisiSayisi;
		// SpecifyKind only relabels the value as UTC without converting it, so callers must
		// already pass UTC.
		r.Zaman = DateTime.SpecifyKind(istek.ZamanUtc, DateTimeKind.Utc);
		r.MasaId = istek.MasaId;
		// Durum burada değiştirilmez — geldi/iptal ayrı aksiyon.
		await _db.SaveChangesAsync(ct);
		// The result is re-read through the same projection that the listings use.
		return await GetirAsync(r.Id, ct);
	}

	/// <summary>Rezervasyonun durumunu ayarlar (geldi / iptal).</summary>
	public async Task DurumAyarlaAsync(Guid rezervasyonId, RezervasyonDurumu durum, CancellationToken ct = default)
	{
		var r = await _db.Rezervasyonlar.FirstOrDefaultAsync(x => x.Id == rezervasyonId, ct)
			?? throw new MasaIslemException(MasaHataKodu.RezervasyonBulunamadi, "Rezervasyon bulunamadı.");
		r.Durum = durum;
		await _db.SaveChangesAsync(ct);
	}

	/// <summary>Masa planı uyarısı için yaklaşan (henüz gelmemiş) rezervasyonlar.</summary>
	/// <param name="saat">Şimdiden itibaren kaç saat ilerisine bakılsın.</param>
	public async Task<IReadOnlyList<RezervasyonOzeti>> YaklasanlarAsync(int saat = 24, CancellationToken ct = default)
	{
		var simdi = _zaman.GetUtcNow().UtcDateTime;
		// The window runs from now minus the tolerance to now plus saat hours. For example, at
		// 12:00 with saat=24, the upper bound is 12:00 the next day.
		var alt = simdi - MasaPlani.GecikmeToleransi; // kaçırılmış ama henüz "geldi" işaretlenmemiş de kalsın
		var ust = simdi.AddHours(saat);
		return await Ozet(_db.Rezervasyonlar.AsNoTracking()
				.Where(r => r.Durum == RezervasyonDurumu.Bekliyor && r.Zaman >= alt && r.Zaman <= ust)
				.OrderBy(r => r.Zaman))
			.ToListAsync(ct);
	}

	public Task<RezervasyonOzeti?> GetirAsync(Guid id, CancellationToken ct = default)
		=> Ozet(_db.Rezervasyonlar.AsNoTracking().Where(r => r.Id == id)).FirstOrDefaultAsync(ct);

	private static IQueryable<RezervasyonOzeti> Ozet(IQueryable<Rezervasyon> q)
		=> q.Select(r => new RezervasyonOzeti(
			r.Id, r.MasaId,
			r.Masa != null ? (int?)r.Masa.No : null,
			r.Masa != null ? r.Masa.Ad : null,
			r.MusteriAdi, r.Telefon, r.Zaman, r.KisiSayisi, r.Not, r.Durum));

	private static string? Kisa(string? s, int azami)
	{
		var t = s?.Trim();
		// For example, "  abcd " with azami 3 gives "abc", and a string of only whitespace gives
		// null.
		return string.IsNullOrEmpty(t) ? null : t.Length <= azami ? t : t[..azami];
	}
}
