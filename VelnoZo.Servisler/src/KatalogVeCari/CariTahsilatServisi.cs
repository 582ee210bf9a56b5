/*
 * Records a payment against a customer's open balance so that it is applied exactly once.
 * TahsilEtAsync runs the checks that need no database access. It then hands
 * AtomikIslem.CalistirAsync two callbacks: MevcutAsync, which looks for an earlier movement with
 * the same request id, and YazAsync, which writes a new one. Because IstekId becomes the
 * movement's Id, a repeated request is answered from the stored row and flagged ZatenKayitliydi.
 * YazAsync lowers the customer's balance and, for cash only, raises the open shift's expected
 * cash.
 */
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Cari tahsilatı: nakit, kart ya da havale ile alınan parayı müşterinin cari
/// hesabına işler.
///
/// Tek hareket iki şeyi birlikte yapar: (1) borcu düşürür, (2) alınan paranın
/// nakdindeyse kasaya aktarır. Aralarında da ayrıca bir satış yapılmaz — aksi halde
/// aynı para iki kez sayılırdı.
/// </summary>
public sealed class CariTahsilatServisi
{
    /// <summary>
    /// TahsilEtAsync rejects any other OdemeTuru with OdemeTuruGecersiz before any database access.
    /// </summary>
    private static readonly OdemeTuru[] IzinliTurler =
        { OdemeTuru.Nakit, OdemeTuru.Kart, OdemeTuru.Havale };

    private readonly PosDbContext _db;

    public CariTahsilatServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    /// <exception cref="CariIslemException">İstek, bakiye ya da iş kuralı reddederse.</exception>
    public Task<CariTahsilatSonucu> TahsilEtAsync(CariTahsilatIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        if (istek.IstekId == Guid.Empty || istek.MusteriId == Guid.Empty)
            throw Hata(CariHataKodu.GecersizIstek, "İstek kimliği ve müşteri belirtilmelidir.");

        if (!IzinliTurler.Contains(istek.Tur))
            throw Hata(CariHataKodu.OdemeTuruGecersiz, "Tahsilat yalnızca nakit, kart ya da havale ile alınabilir.");

        if (istek.Tutar <= 0)
            throw Hata(CariHataKodu.GecersizIstek, "Tahsilat tutarı sıfırdan büyük olmalıdır.");

        // Card and transfer may omit KasaId. If one is supplied anyway, YazAsync still requires an
        // active register with an open shift and links the movement to that shift.
        if (istek.Tur == OdemeTuru.Nakit && istek.KasaId is null)
            throw Hata(CariHataKodu.KasaBulunamadi, "Nakit tahsilat için kasa seçilmelidir.");

        return AtomikIslem.CalistirAsync(_db,
            mevcutSonucuGetir: c => MevcutAsync(istek, c),
            isle: c => YazAsync(istek, c),
            ct);
    }

    private async Task<CariTahsilatSonucu> YazAsync(CariTahsilatIstegi istek, CancellationToken ct)
    {
        var personel = await PersonelYetkileri.GetirAsync(_db, istek.PersonelId, ct)
            ?? throw Hata(CariHataKodu.PersonelBulunamadi, "Personel bulunamadı veya pasif.");

        var musteri = await _db.Musteriler.FirstOrDefaultAsync(m => m.Id == istek.MusteriId, ct)
            ?? throw Hata(CariHataKodu.MusteriBulunamadi, "Müşteri bulunamadı.");

        // Bakiyeden büyük ödenemez: fazla para fiilen iade demek, o ise başka
        // bir süreçtir. İzin verilince müşterinin bakiyesi eksiye düşer ve cari ile
        // kasa kalıcı biçimde bozulur.
        if (musteri.Bakiye <= 0)
            throw Hata(CariHataKodu.BorcYok, $"'{musteri.Ad}' müşterisinin borcu yok.");

        // Amounts are minor units, so the message divides by 100. For example, Tutar 15000 against
        // Bakiye 12000 is rejected as 150.00 ₺ exceeding 120.00 ₺.
        if (istek.Tutar > musteri.Bakiye)
            throw Hata(CariHataKodu.TahsilatBorcuAsiyor,
                $"Tahsilat ({(decimal)istek.Tutar / 100:N2} ₺) müşterinin borcunu ({(decimal)musteri.Bakiye / 100:N2} ₺) aşamaz.");

        Vardiya? vardiya = null;
        if (istek.KasaId is { } kasaId)
        {
            // The register is only read for its Id and name, so it is not tracked.
            var kasa = await _db.Kasalar.AsNoTracking().FirstOrDefaultAsync(k => k.Id == kasaId && k.Aktif, ct)
                ?? throw Hata(CariHataKodu.KasaBulunamadi, "Kasa bulunamadı veya pasif.");

            // Nakdin bağlı olacağı vardiya — kasanın şu anki açık zimmeti.
            vardiya = await _db.Vardiyalar
                .FirstOrDefaultAsync(v => v.KasaId == kasa.Id && v.Durum == VardiyaDurumu.Acik, ct)
                ?? throw Hata(CariHataKodu.VardiyaAcikDegil, $"'{kasa.Ad}' kasasında açık vardiya yok.");
        }

        // IstekId is reused as the primary key, which is what lets MevcutAsync find this row on a
        // retry.
        var hareket = new CariHareket
        {
            Id = istek.IstekId,
            MusteriId = musteri.Id,
            Tur = CariHareketTuru.Tahsilat,
            Tutar = istek.Tutar,
            VardiyaId = vardiya?.Id,
            TahsilatTuru = istek.Tur,
            PersonelId = personel.Id,
            Aciklama = string.IsNullOrWhiteSpace(istek.Aciklama) ? $"{istek.Tur} tahsilat" : istek.Aciklama
        };
        _db.CariHareketler.Add(hareket);

        // Tahsilat borcu en fazla sıfıra indirir — fazlası iade sayılır, ayrı iş kuralı.
        musteri.Bakiye = checked(musteri.Bakiye - istek.Tutar);

        // vardiya cannot be null here: cash requires KasaId, and the KasaId branch throws when no
        // open shift exists.
        if (istek.Tur == OdemeTuru.Nakit)
            vardiya!.BeklenenNakit = checked(vardiya.BeklenenNakit + istek.Tutar);

        // A single save writes the movement, the balance and the shift's expected cash together.
        await _db.SaveChangesAsync(ct);

        return new CariTahsilatSonucu(hareket.Id, musteri.Id, istek.Tur, istek.Tutar, musteri.Bakiye,
            vardiya?.Id, ZatenKayitliydi: false);
    }

    private async Task<CariTahsilatSonucu?> MevcutAsync(CariTahsilatIstegi istek, CancellationToken ct)
    {
        // IgnoreQueryFilters lets rows hidden by global filters still claim the request id. Bakiye
        // is the customer's current balance, not the balance right after the original payment.
        var onceki = await _db.CariHareketler.AsNoTracking().IgnoreQueryFilters()
            .Where(x => x.Id == istek.IstekId)
            .Select(x => new { x.Id, x.MusteriId, x.Tur, x.TahsilatTuru, x.Tutar, x.VardiyaId, x.Musteri.Bakiye })
            .FirstOrDefaultAsync(ct);

        if (onceki is null)
            return null;

        // A reused id with different customer, type or amount is an error. Aciklama, KasaId and
        // PersonelId are not compared.
        if (onceki.MusteriId != istek.MusteriId || onceki.Tur != CariHareketTuru.Tahsilat ||
            onceki.TahsilatTuru != istek.Tur || onceki.Tutar != istek.Tutar)
        {
            throw Hata(CariHataKodu.GecersizIstek, "Bu istek kimliği farklı bir cari harekette kullanılmış.");
        }

        return new CariTahsilatSonucu(onceki.Id, onceki.MusteriId, istek.Tur, onceki.Tutar, onceki.Bakiye,
            onceki.VardiyaId, ZatenKayitliydi: true);
    }

    /// <summary>
    /// Returns the exception without throwing it, so callers can use it after throw or ??.
    /// </summary>
    private static CariIslemException Hata(CariHataKodu kod, string mesaj) => new(kod, mesaj);
}
