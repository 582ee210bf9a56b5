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
            if (e is SqliteException { SqliteErrorCode: 8 }) return true;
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

    private static readonly SecurityIdentifier Kullanicilar = new(WellKnownSidType.BuiltinUsersSid, null);
}
