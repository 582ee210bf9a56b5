/*
 * Maintains the table registry and its area list. MasaKaydetAsync validates the request, checks
 * the settings-management permission or an approver, rejects a duplicate number or an unknown
 * area, then creates or updates a table. MasaSilAsync flags a table as deleted unless it has an
 * open ticket. AlanlariGetirAsync lists areas with how many tables point to each. Both write
 * methods clear the change tracker before and after their work, save an audit row together with
 * the change, and report failures as MasaIslemException codes through Hata.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

public sealed partial class MasaSatisServisi
{
    #region Masa kayıt / sil (registry CRUD)
    /// <summary>
    /// Bir masayı ekler veya günceller (<see cref="MasaKaydetIstegi.MasaId"/> doluysa günceller).
    /// <b>Güncellemede</b> açık adisyonu olan masa pasife alınamaz. Denetim günlüğüne yazılır.
    /// </summary>
    public async Task<MasaOzeti> MasaKaydetAsync(MasaKaydetIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // The range is inclusive, so 0 and 10000 are rejected before any database access.
        if (istek.No is < 1 or > 9999)
            throw Hata(MasaHataKodu.GecersizIstek, "Masa numarası 1–9999 arasında olmalıdır.");
        string ad = (istek.Ad ?? string.Empty).Trim();
        if (ad.Length > 60) throw Hata(MasaHataKodu.GecersizIstek, "Masa adı en fazla 60 karakter olabilir.");
        string? bolum = Bos(istek.Bolum);
        if (bolum is not null && bolum.Length > 60)
            throw Hata(MasaHataKodu.GecersizIstek, "Bölüm adı en fazla 60 karakter olabilir.");

        // Detaches entities left by earlier calls on the same context, so the reads below come
        // fresh and the save includes only this method's changes.
        _db.ChangeTracker.Clear();
        (Personel personel, Guid? onaylayanId) = await PersonelYetkileri.DogrulaAsync(
            _db, istek.PersonelId, istek.OnaylayanPersonelId, Yetki.AyarYonetimi,
            "Masa tanımlamak için ayar yönetimi yetkisi gerekir. Yönetici onayı gerekli.",
            (yetki, mesaj) => new MasaIslemException(yetki ? MasaHataKodu.OnayGecersiz : MasaHataKodu.YetkiYok, mesaj,
                yetki ? Yetki.AyarYonetimi : null), ct);

        // On update, the table's own id is excluded; on insert MasaId is null, so any table with
        // this number counts as a conflict.
        if (await _db.Masalar.AnyAsync(m => m.No == istek.No && m.Id != istek.MasaId, ct))
            throw Hata(MasaHataKodu.MasaNoKullaniliyor, $"{istek.No} numaralı masa zaten tanımlı.");
        string? alanAdi = null;
        // The area name is only used in the audit text and the result; an unknown id fails before
        // anything is changed.
        if (istek.AlanId is { } alanId)
            alanAdi = await _db.MasaAlanlari.AsNoTracking().Where(a => a.Id == alanId).Select(a => a.Ad)
                .FirstOrDefaultAsync(ct)
                ?? throw Hata(MasaHataKodu.AlanBulunamadi, "Seçilen kat / alan bulunamadı.");

        // Stays null for a new table, which also selects the "Masa eklendi" description.
        string? eski = null;    // denetim günlüğünde "önce" tarafı
        Masa masa;
        if (istek.MasaId is { } id)
        {
            masa = await _db.Masalar.FirstOrDefaultAsync(m => m.Id == id, ct)
                   ?? throw Hata(MasaHataKodu.MasaBulunamadi, "Masa bulunamadı.");
            // Only an active-to-inactive change is checked; keeping a table active or re-saving an
            // inactive one skips the open-ticket query.
            if (!istek.Aktif && masa.Aktif && await _db.Adisyonlar.AnyAsync(
                    a => a.MasaId == id && a.Durum == AdisyonDurumu.Acik, ct))
                throw Hata(MasaHataKodu.MasaDolu,
                    $"{MasaAdi(masa)} dolu (açık adisyon var); önce hesabı kapatın.");
            eski = $"{masa.No} · {masa.Ad} · {masa.Bolum} · {(masa.Aktif ? "aktif" : "pasif")}";
        }
        else
        {
            masa = new Masa();
            _db.Masalar.Add(masa);
        }

        masa.No = istek.No;
        // Example: number 12 with a blank name is stored as "Masa 12".
        masa.Ad = ad.Length == 0 ? $"Masa {istek.No}" : ad;
        masa.Bolum = bolum;
        masa.AlanId = istek.AlanId;
        masa.Aktif = istek.Aktif;

        // Saved in the same SaveChangesAsync as the table, so both rows are written or neither is.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.AyarDegisikligi,
            PersonelId = personel.Id,
            OnaylayanPersonelId = onaylayanId,
            VarlikTuru = "Masa",
            VarlikId = masa.Id,
            EskiDeger = eski,
            YeniDeger = $"{masa.No} · {masa.Ad} · {masa.Bolum} · {(masa.Aktif ? "aktif" : "pasif")}" +
                        (alanAdi is null ? "" : " · " + alanAdi),
            Aciklama = eski is null ? "Masa eklendi: " + masa.Ad : "Masa güncellendi: " + masa.Ad
        });
        try { await _db.SaveChangesAsync(ct); }
        catch (DbUpdateException)
        {
            // No benzersiz indeksine takıldı — başkası aynı numarayı araya aldı.
            _db.ChangeTracker.Clear();
            // The tracker was cleared just before this, so the rejected table and audit entries do
            // not stay pending for a later save on this context.
            throw Hata(MasaHataKodu.MasaNoKullaniliyor, $"{istek.No} numaralı masa zaten tanımlı.");
        }

        _db.ChangeTracker.Clear();
        // Open totals are fixed at 0 and ticket fields at null because this path never loads
        // tickets.
        return new MasaOzeti(masa.Id, masa.No, masa.Ad, masa.Bolum, masa.Aktif, null,
            AcikToplam: 0, AcikKalan: 0, null, istek.AlanId, alanAdi);
    }

    /// <summary>
    /// Bir masayı siler (yumuşak silme). Açık adisyonu olan masa silinemez; önce hesabın kapatılması
    /// gerekir. Denetim günlüğüne yazılır.
    /// </summary>
    public async Task MasaSilAsync(Guid masaId, Guid personelId,
        Guid? onaylayanPersonelId = null, CancellationToken ct = default)
    {
        _db.ChangeTracker.Clear();
        (Personel personel, Guid? onaylayanId) = await PersonelYetkileri.DogrulaAsync(
            _db, personelId, onaylayanPersonelId, Yetki.AyarYonetimi,
            "Masa silmek için ayar yönetimi yetkisi gerekir. Yönetici onayı gerekli.",
            (yetki, mesaj) => new MasaIslemException(yetki ? MasaHataKodu.OnayGecersiz : MasaHataKodu.YetkiYok, mesaj,
                yetki ? Yetki.AyarYonetimi : null), ct);

        Masa masa = await _db.Masalar.FirstOrDefaultAsync(m => m.Id == masaId, ct)
                    ?? throw Hata(MasaHataKodu.MasaBulunamadi, "Masa bulunamadı.");
        // Unlike the update path, any open ticket blocks deletion whatever the table's Aktif
        // value.
        if (await _db.Adisyonlar.AnyAsync(a => a.MasaId == masaId && a.Durum == AdisyonDurumu.Acik, ct))
            throw Hata(MasaHataKodu.MasaDolu,
                $"{MasaAdi(masa)} dolu (açık adisyon var); önce hesabı kapatın.");

        // Soft delete: the row remains and only the flag changes.
        masa.Silindi = true;
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.AyarDegisikligi,
            PersonelId = personel.Id,
            OnaylayanPersonelId = onaylayanId,
            VarlikTuru = "Masa",
            VarlikId = masa.Id,
            EskiDeger = $"{masa.No} · {masa.Ad}",
            Aciklama = "Masa silindi: " + MasaAdi(masa)
        });
        await _db.SaveChangesAsync(ct);
        _db.ChangeTracker.Clear();
    }
    #endregion

    #region Registry — kat/alan
    /// <summary>
    /// Her kat (alan) ile, o kata atanmış masa sayısını döndürür. <paramref name="pasiflerDahil"/>
    /// <c>false</c> ise yalnız aktif katlar listelenir. Sıralama önce sıra numarasına, sonra ada göredir.
    /// </summary>
    public async Task<IReadOnlyList<MasaAlaniOzeti>> AlanlariGetirAsync(bool pasiflerDahil = true, CancellationToken ct = default)
    {
        List<MasaAlani> alanlar = await _db.MasaAlanlari.AsNoTracking()
            .Where(a => pasiflerDahil || a.Aktif)
            .ToListAsync(ct);
        // Only the area ids of tables are loaded; counting happens in memory.
        List<Guid> atananAlanlar = await _db.Masalar.AsNoTracking()
            .Where(m => m.AlanId != null)
            .Select(m => m.AlanId!.Value)
            .ToListAsync(ct);
        // Example: ids [A, A, B] give {A: 2, B: 1}; an area with no tables gets 0 from
        // GetValueOrDefault below.
        Dictionary<Guid, int> sayilar = atananAlanlar.GroupBy(x => x).ToDictionary(g => g.Key, g => g.Count());

        // Sorting runs in memory, with names compared case-insensitively under the current
        // culture.
        return alanlar
            .OrderBy(a => a.SiraNo)
            .ThenBy(a => a.Ad, StringComparer.CurrentCultureIgnoreCase)
            .Select(a => new MasaAlaniOzeti(a.Id, a.Ad, a.SiraNo, a.Aktif, sayilar.GetValueOrDefault(a.Id)))
            .ToList();
    }
    #endregion
}
