namespace VelnoZo.BulutIstemci;

using System.Net.Http.Json;
using System.Threading.Channels;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.MasaSatis;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

public sealed partial class SenkronMotoru
{
    /// <summary>
    /// QR masa çağrısı (Tur="Garson"/"Hesap") yerel DB'den masa adına çevrilip `GarsonBildirimi`
    /// olarak döner; Hesap turu "hesap istendi" bayrağını da işler. Geçersiz/eski çağrı null döner.
    /// </summary>
    internal async Task<GarsonBildirimi?> CagriCozAsync(
        MasaCagrisiDto c,
        TimeProvider zaman,
        PosDbContext db,
        CancellationToken ct)
    {
        if (!MasaCagriTurleri.Gecerli(c.Tur)) return null;
        // A call older than MasaCagrisiGecerlilik is dropped. A timestamp in the future gives a
        // negative age, so it still passes.
        if (zaman.GetUtcNow().UtcDateTime - Utc(c.ZamanUtc) > MasaCagrisiGecerlilik) return null;   // eski çağrı

        // Masa yerel masa no'suyla aranır; eşleşmezse gelen ad ya da "Masa X" kullanılır.
        var masa = await db.Masalar.AsNoTracking()
            .Where(m => m.No == c.MasaNo && m.Aktif && !m.Sanal)
            .Select(m => new { m.No, m.Ad, m.Bolum })
            .FirstOrDefaultAsync(ct);
        // The local table name wins, then the caller's name if it is not blank, else a generated
        // one: table 7 with a blank name becomes "Masa 7". Inactive or virtual tables are not
        // matched, so they fall back here and never get the bill flag.
        var masaAdi = masa?.Ad ?? (string.IsNullOrWhiteSpace(c.MasaAdi) ? $"Masa {c.MasaNo}" : c.MasaAdi);

        // "Hesap" çağrısı: masa bulunduysa hesap istendi olarak işaretlenir.
        if (c.Tur == "Hesap" && masa is not null)
            await new MasaSatisServisi(db, zaman).HesapIstendiIsaretleAsync(c.MasaNo, ct);

        // A bill call for an unmatched table is still announced. The notification carries the
        // call's own time, not the processing time.
        return new GarsonBildirimi(
            c.Tur == "Hesap" ? GarsonBildirimTuru.HesapIstegi : GarsonBildirimTuru.GarsonCagrisi,
            "QR menü",
            c.MasaNo,
            masaAdi,
            masa?.Bolum,
            null,
            Array.Empty<GarsonBildirimKalemi>(),
            Utc(c.ZamanUtc));
    }
}
