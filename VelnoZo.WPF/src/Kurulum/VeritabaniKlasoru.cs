using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Data.Sqlite;

namespace VelnoZo.WPF.Kurulum;

/// <summary>
/// SQLite veritabanı klasörünün salt okunur hatalarını tanır ve kullanıcıya çözüm mesajı üretir.
/// </summary>
internal static class VeritabaniKlasoru
{
    public static bool SaltOkunurHatasiMi(Exception ex)
    {
        // EF Core sarmalar; gerçek tür iç istisnalarda olabilir. Tüm zincirde tara.
        for (Exception? e = ex; e != null; e = e.InnerException)
            if (e is SqliteException { SqliteErrorCode: SQLitePCL.raw.SQLITE_READONLY }) return true;
        return false;
    }

    /// <summary>
    /// The icacls command grants the built-in Users group modify rights, inherited by files and
    /// subfolders and applied recursively to the given folder.
    /// </summary>
    public static string SaltOkunurMesaji(string klasor) =>
        "Veritabanı dosyalarına yazılamıyor (salt okunur).\n\n" +
        "Neden: VelnoZo daha önce \"Yönetici olarak çalıştır\" ile açılmış; veritabanının yardımcı dosyaları (pos.db-wal, " +
        "pos.db-shm) yönetici hesabına ait kalmış.\n\n" +
        "Çözüm (bir kez): VelnoZo'u bir kez \"Yönetici olarak çalıştır\" ile açın — program klasör iznini kendisi düzeltir. " +
        "Ya da yönetici PowerShell'de şu komutu çalıştırın:\n\n" +
        $"icacls \"{klasor}\" /grant *S-1-5-32-545:(OI)(CI)M /T\n\n" +
        "Verileriniz silinmez.";

    /// <summary>
    /// Klasörü oluşturur; Windows'ta yetki yetiyorsa Users grubuna devralınan değiştirme izni
    /// verir, sonra klasöre yazılabildiğini bir deneme dosyasıyla sınar. Yazılamıyorsa salt okunur
    /// hatası (SQLite kodu 8) atılır, böylece açılış aynı çözüm mesajını gösterir.
    /// </summary>
    public static void Hazirla(string klasor)
    {
        var bilgi = Directory.CreateDirectory(klasor);
        if (OperatingSystem.IsWindows())
        {
            try
            {
                var acl = bilgi.GetAccessControl();
                acl.AddAccessRule(new FileSystemAccessRule(Kullanicilar, FileSystemRights.Modify,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                bilgi.SetAccessControl(acl);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException or InvalidOperationException or PrivilegeNotHeldException)
            {
                // Yönetici değilken izin değiştirilemez; mevcut izinlerle devam edilir.
            }
        }
        var deneme = Path.Combine(klasor, $".yazma-denemesi-{Environment.ProcessId}");
        try
        {
            File.WriteAllBytes(deneme, []);
            File.Delete(deneme);
        }
        catch (Exception ex) when (ex is UnauthorizedAccessException or IOException)
        {
            throw new SqliteException(SaltOkunurMesaji(klasor), SQLitePCL.raw.SQLITE_READONLY);
        }
    }

    private static readonly SecurityIdentifier Kullanicilar = new(WellKnownSidType.BuiltinUsersSid, null);
}
