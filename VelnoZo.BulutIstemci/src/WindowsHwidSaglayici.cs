/*
 * Provides a stable, hashed device id and a small key-value store for the cloud client's state.
 * WindowsHwidSaglayici tries the Windows registry, then a generated id kept in a file under the
 * common application data folder, then the machine name, and hashes the chosen value together with
 * the machine name. BulutAyarDeposu opens a new database context for each call, so every read or
 * write stands on its own and no context is shared between calls.
 */
using System.Security.Cryptography;
using System.Text;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Windows'taki kalıcı cihaz kimliği. Birincil kaynak Windows makine kimliğidir
/// (<c>HKLM\SOFTWARE\Microsoft\Cryptography\MachineGuid</c>). Okunamazsa ortak veri kökünde tutulan
/// üretilmiş kimliğe, o da olmazsa makine adına düşülür. Sonuç, makine adıyla birlikte SHA-256 özetinin
/// ilk 32 hex karakteridir: ham makine kimliği sunucuya gönderilmez.
/// </summary>
public sealed class WindowsHwidSaglayici : IHwidSaglayici
{
    /// <summary>
    /// Lazy uses its default thread-safe mode, so Hesapla runs at most once for each instance even
    /// when Hwid is read from several threads at once.
    /// </summary>
    private readonly Lazy<string> _hwid = new(Hesapla);

    public string Hwid => _hwid.Value;

    /// <summary>
    /// SHA-256 gives 32 bytes, which become 64 uppercase hex characters, and the first 32
    /// characters are kept. The fixed prefix is added before hashing.
    /// </summary>
    internal static string Ozetle(string hamKimlik) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("VelnoZo|HWID|" + hamKimlik))).Substring(0, 32);

    private static string Hesapla()
    {
        string? kimlik = null;
        // The 64-bit registry view is forced so that a 32-bit process reads the same key and is
        // not redirected.
        if (OperatingSystem.IsWindows())
        {
            try
            {
                using RegistryKey? anahtar = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                    .OpenSubKey(@"SOFTWARE\Microsoft\Cryptography");
                // The as cast gives null when the value is missing or not a string, which sends
                // control to the fallback below.
                kimlik = anahtar?.GetValue("MachineGuid") as string;
            }
            catch (Exception) { kimlik = null; }
        }
        if (string.IsNullOrWhiteSpace(kimlik))
        {
            string dosya = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "VelnoZo", "cihaz.id");
            try
            {
                // An existing file is reused after trimming whitespace. A missing or blank file
                // gets a new GUID in N format (32 hex digits, no hyphens), which is saved so later
                // runs return the same id.
                if (File.Exists(dosya)) kimlik = File.ReadAllText(dosya).Trim();
                if (string.IsNullOrWhiteSpace(kimlik))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(dosya)!);
                    kimlik = Guid.NewGuid().ToString("N");
                    File.WriteAllText(dosya, kimlik);
                }
            }
            catch (IOException) { kimlik = Environment.MachineName; }
            catch (UnauthorizedAccessException) { kimlik = Environment.MachineName; }
        }
        // The uppercased machine name is always appended, so a raw id of abc on a machine named
        // pos1 is hashed as abc|POS1, and renaming the machine changes the result.
        return Ozetle(kimlik + "|" + Environment.MachineName.ToUpperInvariant());
    }
}

/// <summary>
/// Bulut istemcisinin durumunu (lisans mührü, çekim imleci, gönderim filigranı) yerel ayarlar tablosunda
/// anahtar-değer olarak saklar. <c>null</c> değer yazmak kaydı siler.
/// </summary>
public sealed class BulutAyarDeposu
{
    public const string LisansMuhuruAnahtari = "Bulut.LisansMuhuru";
    public const string CekImleciAnahtari = "Bulut.CekImleci";
    public const string GonderFiligraniAnahtari = "Bulut.GonderFiligrani";

    private readonly IDbContextFactory<PosDbContext> _fabrika;
    public BulutAyarDeposu(IDbContextFactory<PosDbContext> fabrika) => _fabrika = fabrika;

    public async Task<string?> OkuAsync(string anahtar, CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        // Returns null when no row has this key. The query is not tracked because the value is
        // only read.
        return await db.Ayarlar.AsNoTracking().Where(a => a.Anahtar == anahtar)
            .Select(a => a.Deger).FirstOrDefaultAsync(ct);
    }

    public async Task YazAsync(string anahtar, string? deger, CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var ayar = await db.Ayarlar.FirstOrDefaultAsync(x => x.Anahtar == anahtar, ct);
        // A null value deletes the row, or does nothing if there is no row. Otherwise a missing
        // row is inserted with a fixed description, and an existing row only has its value
        // changed.
        if (deger == null)
        {
            if (ayar != null) db.Ayarlar.Remove(ayar);
        }
        else if (ayar == null)
        {
            db.Ayarlar.Add(new Ayar { Anahtar = anahtar, Deger = deger, Aciklama = "VelnoZo (otomatik)" });
        }
        else
            ayar.Deger = deger;
        await db.SaveChangesAsync(ct);
    }
}
