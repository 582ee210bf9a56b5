using VelnoZo.Donanim;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>
/// Fiş bölümünden → o bölümün aktif yazıcı sürücüsü (iki ayrı yazıcı).
/// </summary>
public interface IBolumYaziciSaglayici
{
    /// <summary>O bölüme atanmış, aktif yapılandırılmış yazıcı; yoksa
    /// <c>null</c>.</summary>
    IFisYazici? YaziciGetir(string? bolum);

    /// <summary>Bölümün ana yazıcısı arızalıysa geçilen yedek yazıcı; varsayılan
    /// olarak yedek yoktur (<c>null</c>).</summary>
    public virtual IFisYazici? YedekYaziciGetir(string? bolum) => null;
}

/// <summary>Tek-yazıcı adaptörü — aynı <see cref="IFisYazici"/> örneği her bölüm
/// için verilir (tek yazıcı = iki çağrı aynı örneği görür).</summary>
public sealed class TekYaziciBolumSaglayici : IBolumYaziciSaglayici
{
    /// <summary>
    /// May be null; every section then gets null, which means no printer is assigned.
    /// </summary>
    private readonly IFisYazici? _yazici;

    /// <summary>
    /// The caller owns the printer instance; this adapter only hands out the same reference.
    /// </summary>
    public TekYaziciBolumSaglayici(IFisYazici? yazici) => _yazici = yazici;

    /// <summary>
    /// The section name is ignored. The default YedekYaziciGetir is not overridden, so there is
    /// never a fallback printer either.
    /// </summary>
    public IFisYazici? YaziciGetir(string? bolum) => _yazici;
}
