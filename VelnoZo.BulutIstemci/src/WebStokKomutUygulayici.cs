/*
 * Runs one stock command queued from the web portal: the type string picks a branch, that branch
 * reads its JSON payload into a typed object and hands it to a catalog, settings or supplier
 * service. It returns a result DTO plus a short title describing the command. Rejections, service
 * errors and unreadable JSON become a failed result rather than an exception, while any other
 * exception propagates to the caller.
 */
using System.Globalization;
using System.Text.Json;
using VelnoZo.Data;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutIstemci;

/// <summary>Web portaldan sıraya alınan stok komutlarını işler; servislerle aynı kural.</summary>
internal static class WebStokKomutUygulayici
{
    /// <summary>
    /// Web defaults give camelCase property names and case-insensitive matching when reading
    /// payloads.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public static async Task<(WebKomutSonucuDto Sonuc, string? Baslik)> UygulaAsync(
        PosDbContext db, WebKomutuDto k, Guid? kasaId, Guid personelId, Guid onaylayanId,
        TimeProvider zaman, CancellationToken ct)
    {
        // Taken once, so every result carries the time the command started, not when the service
        // finished.
        var suan = zaman.GetUtcNow().UtcDateTime;
        // An empty approver id is sent to the services as no approver at all.
        Guid? onay = onaylayanId == Guid.Empty ? null : onaylayanId;
        // Generic title from the command type; each branch replaces it after a successful read, so
        // a payload that fails to parse keeps this one.
        string? baslik = WebStokKomutlari.Ad(k.Tur);
        try
        {
            switch (k.Tur)
            {
                case "MalKabul":
                {
                    var m = Oku<WebMalKabulKomutuDto>(k);
                    baslik = $"Mal kabul {m.BelgeNo} · {m.Satirlar.Count} kalem";
                    var servis = new UrunServisi(db, zaman);
                    // The description is "Web (user)" plus ": note" when a trimmed note exists,
                    // cut to its first 500 characters.
                    var sonuc = await servis.MalKabulAsync(new MalKabulIstegi
                    {
                        IstekId = k.Id, TedarikciId = m.TedarikciId, BelgeNo = m.BelgeNo,
                        BelgeTarihi = DateTime.SpecifyKind(m.BelgeTarihiUtc, DateTimeKind.Utc),
                        PersonelId = personelId, OnaylayanPersonelId = onay,
                        AlisFiyatlariniGuncelle = m.AlisFiyatlariniGuncelle,
                        Aciklama = ("Web (" + k.Kullanici + ")" + (string.IsNullOrWhiteSpace(m.Aciklama) ? "" : ": " + m.Aciklama.Trim())).Length <= 500
                            ? "Web (" + k.Kullanici + ")" + (string.IsNullOrWhiteSpace(m.Aciklama) ? "" : ": " + m.Aciklama.Trim())
                            : ("Web (" + k.Kullanici + ")" + (string.IsNullOrWhiteSpace(m.Aciklama) ? "" : ": " + m.Aciklama.Trim()))[..500],
                        Satirlar = m.Satirlar.Select(s => new MalKabulSatiri
                        {
                            UrunId = s.UrunId, Miktar = s.Miktar, BirimFiyat = s.BirimFiyat, KdvOrani = s.KdvOrani,
                        }).ToList(),
                    }, ct);
                    // Passing the command id as the request id lets a replayed command come back
                    // as already recorded; it still counts as success.
                    return (new(k.Id, true, (sonuc.ZatenKayitliydi
                        ? "Mal kabul daha önce kaydedilmiş."
                        : $"Mal kabul kaydedildi: {sonuc.SatirSayisi} kalem stoğa girdi."), suan)
                    { Toplam = sonuc.GenelToplam }, baslik);
                }
                case "StokHizliMiktarlar":
                {
                    var m = Oku<WebHizliMiktarKomutuDto>(k);
                    // An invalid list is thrown as a rejection, caught below and returned as a
                    // failed result with this text.
                    if (!StokHizliMiktarKurali.Gecerli(m.Miktarlar))
                        throw new WebStokReddi("Hızlı adet tuşları geçersiz (1–6 değer, 1–100.000).");
                    // The stored setting and the title use the rule's text form; the user message
                    // builds its own, e.g. 5 and 10 become "+5 · +10".
                    var metin = StokHizliMiktarKurali.Metin(m.Miktarlar);
                    baslik = "Hızlı adet tuşları: " + metin;
                    await new AyarServisi(db).KaydetAsync(new AyarKaydetIstegi
                    {
                        PersonelId = personelId,
                        OnaylayanPersonelId = onay,
                        KasaId = kasaId,
                        Degerler = new Dictionary<string, string> { ["Stok.HizliMiktarlar"] = metin },
                    }, ct);
                    return (new(k.Id, true,
                        "Hızlı adet tuşları kaydedildi: " + string.Join(" · ",
                            m.Miktarlar.Select(x => "+" + x.ToString(CultureInfo.InvariantCulture))), suan),
                        baslik);
                }
                case "TedarikciEkle":
                {
                    var m = Oku<WebTedarikciKomutuDto>(k);
                    baslik = "Yeni tedarikçi: " + m.Ad;
                    var sonuc = await new TedarikciServisi(db).TedarikciOlusturAsync(new TedarikciOlusturIstegi
                    {
                        IstekId = k.Id,
                        PersonelId = personelId,
                        OnaylayanPersonelId = onay,
                        Ad = m.Ad,
                        Telefon = Bos(m.Telefon),
                        VergiNo = Bos(m.VergiNo),
                    }, ct);
                    // A supplier that already exists is reported as success, not as an error.
                    return (new(k.Id, true, sonuc.ZatenKayitliydi ? "Tedarikçi zaten kayıtlı." : "Tedarikçi eklendi: " + m.Ad, suan), baslik);
                }
                default:
                    // Unknown types are rejected, not ignored, so the portal gets a failed result.
                    throw new WebStokReddi("Bu kasa sürümü bu web işlemini tanımıyor; kasa programını güncelleyin.");
            }
        }
        catch (Exception ex) when (ex is WebStokReddi or KatalogIslemException or CariIslemException or AyarIslemException or JsonException)
        {
            // JSON errors get a fixed message instead of the parser's text; the other listed types
            // pass their own message through.
            return (new(k.Id, false, ex is JsonException ? "Komut içeriği okunamadı." : ex.Message, suan), baslik);
        }
    }

    /// <summary>
    /// A payload of literal null deserializes to null and is turned into a rejection here.
    /// </summary>
    private static T Oku<T>(WebKomutuDto k) where T : class =>
        JsonSerializer.Deserialize<T>(k.Veri, Json)
        ?? throw new WebStokReddi("Komut içeriği okunamadı.");

    /// <summary>
    /// Blank optional fields become null; others are trimmed, e.g. "  123 " becomes "123".
    /// </summary>
    private static string? Bos(string? degeri) =>
        string.IsNullOrWhiteSpace(degeri) ? null : degeri.Trim();

    /// <summary>
    /// Private, so only this class's own rejections match the catch filter by this type.
    /// </summary>
    private sealed class WebStokReddi(string mesaj) : Exception(mesaj);
}
