/*
 * Holds the settings tree, with every section and value given a default on construction so none is
 * null unless set so.
 */
using VelnoZo.Sunum.Ortak;
using VelnoZo.BulutIstemci;

namespace VelnoZo.WPF.Kurulum;

/// <summary>
/// appsettings.json karşılığı.
/// </summary>
public sealed class UygulamaAyarlari
{
    public VeritabaniAyarlari Veritabani { get; set; } = new();
    public OturumAyarlari Oturum { get; set; } = new();
    public FisAyarlari Fis { get; set; } = new();
    public DonanimAyarlari Donanim { get; set; } = new();
    public BulutIstemciAyarlari Bulut { get; set; } = new();
}

public sealed class VeritabaniAyarlari
{
    /// <summary>
    /// Compared case-insensitively against "PostgreSql" elsewhere in this code; any other value is
    /// treated as SQLite.
    /// </summary>
    public string Saglayici { get; set; } = "Sqlite";
    /// <summary>
    /// Contains an environment variable, so it is expanded before use as a path.
    /// </summary>
    public string SqliteDosyaYolu { get; set; } = @"%ProgramData%\VelnoZo\pos.db";
    public string? PostgreSqlBaglantisi { get; set; }
    public bool IlkVerileriYukle { get; set; } = true;
    public bool OrnekUrunleriYukle { get; set; } = true;
}

public sealed class OturumAyarlari
{
    public string KasaKodu { get; set; } = "K1";
    public string PersonelKodu { get; set; } = string.Empty;
}

public sealed class DonanimAyarlari
{
    public VelnoZo.Donanim.YaziciSecenekleri Yazici { get; set; } = new();
    public VelnoZo.Donanim.BarkodOkuyucuSecenekleri BarkodOkuyucu { get; set; } = new();
}
