using VelnoZo.Data;
using VelnoZo.Servisler.Stok;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.Ortak;

/// <summary>Oturum açılınca bir kez gösterilen kritik stok uyarısının metni.</summary>
public static class KritikStokUyarisi
{
    /// <summary>En fazla bu kadar ürün adıyla listelenir; gerisi sayı olarak yazılır.</summary>
    public const int AzamiSatir = 10;

    /// <summary>Eşiği tanımlı (KritikStok &gt; 0) ve eşiğin altındaki ürünler; yoksa null.</summary>
    public static async Task<string?> MetinAsync(IDbContextFactory<PosDbContext> fabrika, CancellationToken ct = default)
    {
        await using var db = await fabrika.CreateDbContextAsync(ct);
        var kritik = (await new StokServisi(db).KritikStoklariGetirAsync(ct)).Where(k => k.KritikStok > 0).ToList();
        if (kritik.Count == 0) return null;
        var satirlar = kritik.Take(AzamiSatir).Select(k =>
            $"• {k.UrunAdi}: {Bicim.Miktar(k.MevcutStok, k.OndalikliMi)} {k.BirimKisaAd} (kritik {Bicim.Miktar(k.KritikStok, k.OndalikliMi)})");
        var metin = $"{kritik.Count} ürün kritik stok seviyesinde:{Environment.NewLine}" + string.Join(Environment.NewLine, satirlar);
        return kritik.Count > AzamiSatir ? metin + $"{Environment.NewLine}… ve {kritik.Count - AzamiSatir} ürün daha." : metin;
    }
}
