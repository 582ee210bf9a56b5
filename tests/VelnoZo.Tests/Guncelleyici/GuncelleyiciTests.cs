/*
 * Checks the updater that copies a source folder over an install folder. A normal run replaces and
 * adds files but keeps the database file. A copy that fails partway rolls the install folder back.
 * The program's entry point refuses incomplete arguments with exit code 2. Each test gets its own
 * temporary root holding a source and a target folder; the target is seeded with an old program
 * file and a database file, and the root is deleted afterwards.
 */
using System.Reflection;
using VelnoZo.Guncelleyici;
using Xunit;

namespace VelnoZo.Tests.Guncelleyici;

public sealed class GuncelleyiciTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with a fresh root and fresh
    /// seed files.
    /// </summary>
    private readonly string _kok = Directory.CreateTempSubdirectory("velnozo-gunc-").FullName;
    private string Kaynak => Path.Combine(_kok, "kaynak");
    private string Hedef => Path.Combine(_kok, "hedef");

    public GuncelleyiciTests()
    {
        Directory.CreateDirectory(Kaynak);
        Directory.CreateDirectory(Hedef);
        File.WriteAllText(Path.Combine(Hedef, "VelnoZo.dll"), "eski");
        File.WriteAllText(Path.Combine(Hedef, "pos.db"), "veri");
    }

    public void Dispose() => Directory.Delete(_kok, recursive: true);

    [Fact]
    public void Uygula_dosyalari_degistirir_ve_ekler_veritabanina_dokunmaz()
    {
        File.WriteAllText(Path.Combine(Kaynak, "VelnoZo.dll"), "yeni");
        Directory.CreateDirectory(Path.Combine(Kaynak, "tr"));
        File.WriteAllText(Path.Combine(Kaynak, "tr", "kaynak.dll"), "ek");
        File.WriteAllText(Path.Combine(Kaynak, "pos.db"), "bos");

        var sonuc = GuncellemeUygulayici.Uygula(Kaynak, Hedef);

        Assert.True(sonuc.Basarili);
        // Two files change: the replaced program file and the file added in the new subfolder. The
        // source's pos.db is neither copied nor counted.
        Assert.Equal(2, sonuc.DegisenDosya);
        Assert.Equal("yeni", File.ReadAllText(Path.Combine(Hedef, "VelnoZo.dll")));
        Assert.Equal("ek", File.ReadAllText(Path.Combine(Hedef, "tr", "kaynak.dll")));
        Assert.Equal("veri", File.ReadAllText(Path.Combine(Hedef, "pos.db")));
    }

    [Fact]
    public void Kopya_yarida_kalirsa_kurulum_klasoru_eski_haline_doner()
    {
        File.WriteAllText(Path.Combine(Kaynak, "VelnoZo.dll"), "yeni");
        File.WriteAllText(Path.Combine(Kaynak, "yeni.dll"), "ek");
        // A folder in the install folder where the update brings a file: that copy fails.
        File.WriteAllText(Path.Combine(Kaynak, "engel"), "x");
        Directory.CreateDirectory(Path.Combine(Hedef, "engel"));

        var sonuc = GuncellemeUygulayici.Uygula(Kaynak, Hedef);

        Assert.False(sonuc.Basarili);
        // Zero changed files and the old content of VelnoZo.dll show that whatever was copied
        // before the failing file is undone, not left half-applied.
        Assert.Equal(0, sonuc.DegisenDosya);
        Assert.Equal("eski", File.ReadAllText(Path.Combine(Hedef, "VelnoZo.dll")));
        Assert.False(File.Exists(Path.Combine(Hedef, "yeni.dll")));
        Assert.True(Directory.Exists(Path.Combine(Hedef, "engel")));
    }

    [Fact]
    public void Eksik_arguman_cikis_kodu_2_ve_hicbir_sey_degismez()
    {
        File.WriteAllText(Path.Combine(Kaynak, "VelnoZo.dll"), "yeni");
        var main = typeof(GuncellemeUygulayici).Assembly.EntryPoint!;

        // The entry point receives the argument array as its single parameter. "--hedef" has no
        // value after it, so the run ends with exit code 2 and the install folder stays as it was.
        int kod = (int)main.Invoke(null, [new[] { "--kaynak", Kaynak, "--hedef" }])!;

        Assert.Equal(2, kod);
        Assert.Equal("eski", File.ReadAllText(Path.Combine(Hedef, "VelnoZo.dll")));
    }
}
