using System.IO;
using System.IO.Compression;
using VelnoZo.BulutIstemci;
using VelnoZo.WPF.Kurulum;
using Microsoft.Data.Sqlite;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Bulut yedeği için yerel veritabanından çalışan (online) yedek üretir: SQLite yerleşik backup API'siyle sıcak kopya →
/// gzip'li bayt. Dosya kopyalamaktan farklı olarak açık işlemi/WAL'ı kesmez, kullanım sırasında güvenle çalışır.
/// PostgreSQL'de <c>null</c> döner.
/// </summary>
internal sealed class SqliteYedekUretici : IVeritabaniYedekUretici
{
    private readonly UygulamaAyarlari _ayarlar;

    public SqliteYedekUretici(UygulamaAyarlari ayarlar) => _ayarlar = ayarlar;

    public async Task<byte[]?> UretAsync(CancellationToken ct = default)
    {
        // PostgreSQL is not backed up here; null means there is no backup.
        if (string.Equals(_ayarlar.Veritabani.Saglayici, "PostgreSql", StringComparison.OrdinalIgnoreCase)) return null;

        var kaynak = Path.GetFullPath(Environment.ExpandEnvironmentVariables(_ayarlar.Veritabani.SqliteDosyaYolu));
        if (!File.Exists(kaynak)) return null;

        // A unique temporary name keeps concurrent runs from writing over each other's copy.
        var gecici = Path.Combine(Path.GetTempPath(), $"velnozo-bulut-yedek-{Guid.NewGuid():N}.db");
        try
        {
            return await Task.Run(() =>
            {
                // Sıcak yedek: hedef bizim geçicimiz (tek bağlantı); kaynak salt-okunur.
                using (var kaynakBaglantisi = new SqliteConnection($"Data Source={kaynak};Mode=ReadOnly"))
                using (var hedef = new SqliteConnection($"Data Source={gecici};Pooling=False"))
                {
                    kaynakBaglantisi.Open();
                    hedef.Open();
                    kaynakBaglantisi.BackupDatabase(hedef);
                }

                using var ms = new MemoryStream();
                // The gzip stream has to be disposed before ToArray, or the final compressed block
                // will be missing.
                using (var gz = new GZipStream(ms, CompressionLevel.Optimal, leaveOpen: true))
                using (var dosya = File.OpenRead(gecici))
                    dosya.CopyTo(gz);
                return ms.ToArray();
            }, ct);
        }
        finally
        {
            // A failed delete only leaves a stray file in the temp folder; it must not hide the
            // backup result or the original exception.
            try { File.Delete(gecici); } catch (IOException) { }
        }
    }
}
