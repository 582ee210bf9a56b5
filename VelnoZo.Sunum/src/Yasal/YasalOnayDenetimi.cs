/*
 * Tracks acceptance of the terms of use and privacy notice as a combined version string and
 * acceptance time in the settings table. GerekliMiAsync compares the stored version with the
 * current one, and KaydetAsync writes both rows through Yaz before a single save.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Yasal;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.Yasal;

public static class YasalOnayDenetimi
{
    public const string SurumAnahtari = "Yasal.SozlesmeSurumu";
    public const string ZamanAnahtari = "Yasal.OnayZamani";
    private static YasalBelge Kosullar => YasalMetinler.Getir("kullanim-kosullari");
    private static YasalBelge Aydinlatma => YasalMetinler.Getir("kvkk-aydinlatma");
    /// <summary>
    /// Joining both versions means a change to either document makes the stored value stale and
    /// requires acceptance again.
    /// </summary>
    public static string GuncelSurum => $"{Kosullar.Surum}+{Aydinlatma.Surum}";
    public static string Metin(YasalKimlik? kimlik = null)
    {
        var k = kimlik ?? YasalKimlik.Varsayilan;
        return Kosullar.DuzMetin(k)
           + Environment.NewLine
           + Aydinlatma.DuzMetin(k);
    }

    /// <summary>
    /// A missing setting row reads as null, which never equals the current version, so acceptance
    /// is required.
    /// </summary>
    public static async Task<bool> GerekliMiAsync(PosDbContext db, CancellationToken ct = default)
        => await db.Ayarlar.AsNoTracking()
            .Where(a => a.Anahtar == SurumAnahtari)
            .Select(a => a.Deger)
            .FirstOrDefaultAsync(ct) != GuncelSurum;

    public static async Task KaydetAsync(PosDbContext db, DateTimeOffset zaman, CancellationToken ct = default)
    {
        await Yaz(db, SurumAnahtari, GuncelSurum, "Kabul edilen Kullanıcı Sözleşmesi + KVKK Aydınlatma Metni sürümü", ct);
        // The round-trip format keeps the offset, so the stored time parses back exactly.
        await Yaz(db, ZamanAnahtari, zaman.ToString("O"), "Yasal metin onay zamanı", ct);
        await db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Updates an existing row or adds a new one; it only changes tracked entities and leaves
    /// saving to the caller.
    /// </summary>
    private static async Task Yaz(PosDbContext db, string anahtar, string deger, string aciklama, CancellationToken ct)
    {
        var a = await db.Ayarlar.FirstOrDefaultAsync(a => a.Anahtar == anahtar, ct);
        if (a is null)
        {
            db.Ayarlar.Add(new Ayar { Anahtar = anahtar, Deger = deger, Aciklama = aciklama });
        }
        else
        {
            a.Deger = deger;
        }
    }
}
