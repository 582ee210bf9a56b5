/*
 * Checks whether a staff member may perform an action: it loads active staff untracked, together
 * with their role's permissions, and accepts either the staff member's own permission or that of
 * an active approver who holds it.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Ortak;

/// <summary>
/// Personelin rolü üzerinden yetki denetimi; yetkisi olmayan personel için
/// yetkili bir onaylayan kabul edilir.
/// </summary>
internal static class PersonelYetkileri
{
    /// <summary>
    /// Returns null for an unknown or inactive id, and DogrulaAsync turns that into an error.
    /// </summary>
    public static Task<Personel?> GetirAsync(PosDbContext db, Guid id, CancellationToken ct) =>
        db.Personeller
            .AsNoTracking()
            .Include(p => p.Rol)
            .ThenInclude(r => r.Yetkiler)
            .FirstOrDefaultAsync(p => p.Id == id && p.Aktif, ct);

    public static bool YetkisiVar(Personel p, Yetki yetki) =>
        p.Rol.Yetkiler.Any(y => y.Yetki == yetki);

    public static async Task<(Personel, Guid?)> DogrulaAsync(
        PosDbContext db,
        Guid personelId,
        Guid? onaylayanPersonelId,
        Yetki? gerekenYetki,
        string yetkiYokMesaji,
        Func<bool, string, Exception> hata,
        CancellationToken ct)
    {
        Personel personel = await GetirAsync(db, personelId, ct)
            ?? throw hata(false, "Personel bulunamadı veya pasif.");

        // If no permission is required, or the staff member holds it, the result carries no
        // approver id.
        if (gerekenYetki is not Yetki yetki || YetkisiVar(personel, yetki))
            return (personel, null);

        if (onaylayanPersonelId is Guid onaylayanId)
        {
            Personel onaylayan = await GetirAsync(db, onaylayanId, ct)
                ?? throw hata(false, "Onaylayan personel bulunamadı veya pasif.");
            if (YetkisiVar(onaylayan, yetki))
                return (personel, onaylayan.Id);
        }

        // Reached when there is no approver or the approver lacks the permission. Only this path
        // passes true to hata; the not-found errors pass false.
        throw hata(true, yetkiYokMesaji);
    }
}
