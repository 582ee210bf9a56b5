/*
 * Pulls change pages from the cloud, starting at a persisted cursor, and applies them until the
 * server reports no more pages. For each page, product, customer, stock, QR menu and
 * favourite-screen changes run first, inside one database transaction. Register resets come next.
 * Then waiter orders, waiter payments, table calls, web commands and platform flows run, each with
 * its own context and a queued result or notification. The cursor is then saved, and on the final
 * page the pending resets are applied and the count of processed changes is returned.
 */
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Platform;
using VelnoZo.Ortak.Platform;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Ortak.WebPos;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

public sealed partial class SenkronMotoru
{
    public async Task<int> CekVeUygulaAsync(string cihazAnahtari, string hwid, CancellationToken ct = default)
    {
        var imlecMetni = await _depo.OkuAsync("Bulut.CekImleci", ct);
        // If the stored cursor is missing or unparseable, TryParse leaves it at 0, so pulling
        // starts from the beginning.
        long.TryParse(imlecMetni, out var imlec);
        var uygulanan = 0;
        while (true)
        {
            var yanit = await _api.CekAsync(imlec, cihazAnahtari, hwid, ct);
            // Commands are picked out here but only handled after the data transaction and the
            // reset step, in Sira order.
            var platformKomutlari = yanit.Degisiklikler
                .Where(d => d.GarsonSiparisi is not null || d.GarsonOdemesi is not null || d.MasaCagrisi is not null || d.WebKomutu is not null || d.Platform is not null)
                .OrderBy(d => d.Sira).ToList();
            if (yanit.Degisiklikler.Count > 0)
            {
                // SaveChanges runs after each change, but nothing is committed until the whole
                // page succeeds. An exception disposes the transaction uncommitted, and the cursor
                // is not advanced.
                await using var db = await _fabrika.CreateDbContextAsync(ct);
                await using var tx = await db.Database.BeginTransactionAsync(ct);
                (string Anahtar, DateTime Deger)? favoriYazim = null;
                var favoriGuncellendi = false;
                foreach (var d in yanit.Degisiklikler.OrderBy(d => d.Sira))
                {
                    if (d.Urun is not null) await UrunUygulaAsync(db, d.Urun, ct);
                    if (d.Musteri is not null) await MusteriUygulaAsync(db, d.Musteri, ct);
                    if (d.Stok is not null) await StokDuzeltmeUygulaAsync(db, d.Stok, ct);
                    if (d.QrMenu is not null) await _qrDepo.BuluttanAlAsync(d.QrMenu, false, ct);
                    if (d.FavoriEkrani is not null)
                    {
                        // The favourite-screen state is read once per page, on the first such
                        // change. Each application then replaces it, so later changes in the same
                        // page compare against the updated key and time.
                        favoriYazim ??= await FavoriEkraniDurumuAsync(ct);
                        var uygulama = await FavoriEkraniAlAsync(db, d.FavoriEkrani, favoriYazim.Value, d.Kaynak, ct);
                        if (uygulama is { } sonucFavori)
                        {
                            favoriGuncellendi |= sonucFavori.Item3;
                            favoriYazim = (sonucFavori.Item1, sonucFavori.Item2);
                        }
                    }
                    await db.SaveChangesAsync(ct);
                    uygulanan++;
                }
                await tx.CommitAsync(ct);
                // The favourite state is written only after commit, and only when it has a
                // non-null key.
                if (favoriYazim is { Anahtar: var anahtar } && anahtar is not null) await FavoriEkraniDurumuYazAsync(anahtar, favoriYazim.Value.Deger, ct);
                if (favoriGuncellendi)
                {
                    // Handler exceptions are swallowed so that a subscriber cannot abort the pull
                    // after data is already committed.
                    try { FavoriEkraniGuncellendi?.Invoke(this, EventArgs.Empty); }
                    catch (Exception) { }
                }
            }
            var kasaSifirlamalari = yanit.Degisiklikler
                .Where(d => d.KasaSifirlama is not null)
                .Select(d => d.KasaSifirlama!)
                .ToList();
            if (kasaSifirlamalari.Count > 0)
            {
                // Only the resets returned here are queued. Pending resets are applied only when
                // the last page has been reached.
                var tamamlananlar = await ImzaliSifirlamalarAsync(kasaSifirlamalari, ct);
                if (tamamlananlar.Count > 0) await SifirlamalariBekletAsync(tamamlananlar, ct);
            }
            // Each change is handled by the first non-null command in this if/else order; any
            // other commands on it are ignored.
            foreach (var degisiklik in platformKomutlari)
            {
                if (degisiklik.GarsonSiparisi is { } siparis)
                {
                    await using var dbG = await _fabrika.CreateDbContextAsync(ct);
                    var sonuc = await GarsonIsleAsync(siparis, dbG, _zaman, ct);
                    Yayinla(sonuc is null ? null : sonuc with { KaynakId = siparis.Id, Kaynak = "MasaGarson" });
                    var idler = siparis.Kalemler.Select(x => x.KalemId).ToList();
                    // A null result counts as success if any of the order's line ids already
                    // exist, filtered rows included. An order whose lines were written earlier
                    // therefore still reports success.
                    var basarili = sonuc is null
                        ? await dbG.AdisyonKalemleri.IgnoreQueryFilters().AnyAsync(x => idler.Contains(x.Id), ct)
                        : true;
                    await WebSonucuBekletAsync(new WebKomutSonucuDto(siparis.Id, basarili, basarili ? null : $"Masa {siparis.MasaNo} kasada bulunamadı ya da ürünler kasada satışta değil.", _zaman.GetUtcNow().UtcDateTime), ct);
                }
                else if (degisiklik.GarsonOdemesi is { } odeme)
                {
                    await using var dbG = await _fabrika.CreateDbContextAsync(ct);
                    var (sonuc, bildirim) = await GarsonOdemesiUygulaAsync(dbG, odeme, _zaman, ct);
                    if (sonuc is not null) await OdemeSonucuBekletAsync(sonuc, ct);
                    Yayinla(bildirim is null ? null : bildirim with { KaynakId = odeme.Id, Kaynak = "MasaGarson" });
                }
                else if (degisiklik.MasaCagrisi is { } cagri)
                {
                    await using var dbG = await _fabrika.CreateDbContextAsync(ct);
                    var bildirim = await CagriCozAsync(cagri, _zaman, dbG, ct);
                    Yayinla(bildirim is null ? null : bildirim with { KaynakId = cagri.Id, Kaynak = "QrCagri" });
                }
                else if (degisiklik.WebKomutu is { } webKomut)
                {
                    // The last-web-command time is recorded before verification, so rejected
                    // commands also update it.
                    await _depo.YazAsync(SonWebKomutuAnahtari, _zaman.GetUtcNow().UtcDateTime.ToString("O", CultureInfo.InvariantCulture), ct);
                    // Without a local business id, Guid.Empty is passed. A failed check queues a
                    // failure result and skips the command.
                    if (!WebKomutImzasi.Dogrula((await _kapi.YerelDurumAsync(ct)).Icerik?.IsletmeId ?? Guid.Empty, webKomut, _kapi.Anahtarlar, _kapi.SimdiUtc))
                    {
                        await WebSonucuBekletAsync(new WebKomutSonucuDto(webKomut.Id, false, "Komut imzası doğrulanamadı; uygulanmadı.", _zaman.GetUtcNow().UtcDateTime), ct);
                        continue;
                    }
                    await using var db = await _fabrika.CreateDbContextAsync(ct);
                    var uygulama = await WebKomutUygulayici.UygulaAsync(db, webKomut, _zaman, WebFisBasligi?.Invoke(), ct);
                    await WebSonucuBekletAsync(uygulama.Sonuc, ct);
                    Yayinla(uygulama.Bildirim is null ? null : uygulama.Bildirim with { KaynakId = webKomut.Id, Kaynak = "WebPos" });
                }
                else if (degisiklik.Platform is { } platform)
                {
                    // Platform errors of this type are swallowed, so later commands still run and
                    // the cursor still advances.
                    try { await PlatformAkisiUygulaAsync(degisiklik.Tur, platform, cihazAnahtari, hwid, ct); }
                    catch (PlatformIslemException) { }
                }
            }
            // The cursor moves to the page's SonSira and is persisted only when it changed, after
            // every change in the page has been processed.
            var sonuGorulen = yanit.SonSira;
            if (sonuGorulen != imlec)
            {
                imlec = sonuGorulen;
                await _depo.YazAsync("Bulut.CekImleci", imlec.ToString(CultureInfo.InvariantCulture), ct);
            }
            // Any other value of DahaVar pulls the next page from the advanced cursor.
            if (!yanit.DahaVar)
            {
                await BekleyenSifirlamalariUygulaAsync(ct);
                return uygulanan;
            }
        }
    }
}
