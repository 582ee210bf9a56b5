// STAND-IN: a small stand-in for the VelnoZo cloud server, which can't be had here. It answers the
// routes of 001 HttpBulutApi and the SignalR hub of SignalRKasaBildirimBaglantisi, keeps everything
// in memory, signs nothing and always refuses licences. Start:
//   dotnet run --project stubs/BulutSunucu -- --urls http://127.0.0.1:5080 [--Paketler <folder of VelnoZo-<version>.zip>]
// and point the till at it with Bulut:Adres=http://127.0.0.1:5080/.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using VelnoZo.Ortak;
using VelnoZo.Ortak.AnlikBildirim;
using VelnoZo.Ortak.Fisler;
using VelnoZo.Ortak.Sozlesmeler;
using Microsoft.AspNetCore.SignalR;
using VelnoZo.BulutSunucu;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSignalR();
builder.Services.AddSingleton<Depo>();
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase);
var app = builder.Build();
var paketler = app.Configuration["Paketler"];
var json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

// A device call carries both identity headers; the stand-in can't check a seal, so any pair passes.
static bool Cihaz(HttpRequest r) =>
    !string.IsNullOrWhiteSpace(r.Headers[ApiRotalari.CihazAnahtariBasligi]) && !string.IsNullOrWhiteSpace(r.Headers[ApiRotalari.HwidBasligi]);
static IResult Red() => Results.Json(new ApiHata("CihazYok", "Cihaz kimliği yok."), statusCode: 403);

// Licence routes always refuse, with the body LisansKapisi reads (a refusal code, no seal).
var ret = new JsonObject { ["basarili"] = false, ["muhur"] = null, ["hataKodu"] = Depo.LisansRedKodu, ["hata"] = Depo.LisansRedMesaji };
app.MapPost(ApiRotalari.LisansDogrula, () => Results.Json(ret));
app.MapPost(ApiRotalari.LisansKontrol, () => Results.Json(ret));

app.MapPost(ApiRotalari.SenkronGonder, (HttpRequest r, JsonObject govde, Depo d) => Cihaz(r) ? Results.Json(d.Gonder(govde)) : Red());
app.MapGet(ApiRotalari.SenkronCek, (HttpRequest r, long sonra, Depo d) => Cihaz(r) ? Results.Json(d.Cek(sonra)) : Red());

app.MapPost(ApiRotalari.BulutYedek, async (HttpRequest r, string neden, Depo d) =>
{
    if (!Cihaz(r)) return Red();
    using var ms = new MemoryStream();
    await r.Body.CopyToAsync(ms);
    var dto = new BulutYedekDto(Guid.NewGuid(), r.Headers[ApiRotalari.HwidBasligi].ToString(), DateTime.UtcNow, neden,
        ms.Length, Convert.ToHexString(SHA256.HashData(ms.ToArray())));
    lock (d) d.Yedekler.Add(dto);
    return Results.Json(dto);
});

// The update check offers the newest VelnoZo-<version>.zip in the package folder; nothing is signed.
app.MapGet(ApiRotalari.GuncellemeKontrol, (string surum) =>
{
    var mevcut = Version.TryParse(surum, out var m) ? m : new Version(0, 0);
    var aday = (paketler is null || !Directory.Exists(paketler) ? [] : Directory.GetFiles(paketler, "VelnoZo-*.zip"))
        .Select(f => (Dosya: f, Surum: Version.TryParse(Path.GetFileNameWithoutExtension(f)["VelnoZo-".Length..], out var v) ? v : null))
        .Where(x => x.Surum is not null && x.Surum > mevcut).OrderByDescending(x => x.Surum).FirstOrDefault();
    if (aday.Dosya is null) return Results.Json(new GuncellemeKontrolYaniti(false, surum, null));
    var bayt = File.ReadAllBytes(aday.Dosya);
    return Results.Json(new GuncellemeKontrolYaniti(true, surum, new GuncellemePaketiDto(aday.Surum!.ToString(),
        File.GetLastWriteTimeUtc(aday.Dosya), "Stand-in paketi", "paketler/" + Path.GetFileName(aday.Dosya),
        Convert.ToHexString(SHA256.HashData(bayt)), bayt.Length, false)));
});
app.MapGet("/paketler/{ad}", (string ad) =>
    paketler is not null && File.Exists(Path.Combine(paketler, Path.GetFileName(ad)))
        ? Results.File(Path.Combine(paketler, Path.GetFileName(ad)), "application/zip") : Results.NotFound());

app.MapGet(ApiRotalari.Duyurular, (HttpRequest r) => Cihaz(r) ? Results.Json(Array.Empty<DuyuruDto>()) : Red());
app.MapPost(ApiRotalari.DuyuruOkundu, (Guid id) => Results.NoContent());
app.MapGet(ApiRotalari.GirisPaneli, (HttpRequest r) => Cihaz(r) ? Results.Json(new GirisPaneliDto([], [], 0, DateTime.UtcNow)) : Red());
app.MapGet(ApiRotalari.Faturalar, (HttpRequest r) => Cihaz(r) ? Results.Json(Array.Empty<FaturaDto>()) : Red());

app.MapGet(ApiRotalari.DestekTalepleri, (HttpRequest r, Depo d) => Cihaz(r) ? Results.Json(d.Talepler.Values.Select(t => t.Ozet).ToList()) : Red());
app.MapGet(ApiRotalari.DestekTalebi, (HttpRequest r, Guid id, Depo d) =>
    !Cihaz(r) ? Red() : d.Talepler.TryGetValue(id, out var t) ? Results.Json(t) : Results.Json(new ApiHata(null, "Talep yok."), statusCode: 404));
app.MapPost(ApiRotalari.DestekTalepleri, (HttpRequest r, DestekTalebiIstegi i, Depo d) => Cihaz(r) ? Results.Json(d.TalepAc(i)) : Red());
app.MapPost(ApiRotalari.DestekYanit, (HttpRequest r, Guid id, DestekYanitIstegi i, Depo d) =>
    !Cihaz(r) ? Red() : d.Yanitla(id, i) is { } t ? Results.Json(t) : Results.Json(new ApiHata(null, "Talep yok."), statusCode: 404));

app.MapPost(FisPaylasimi.ApiRotasi, (HttpRequest r, FisPaylasimIstegi i, Depo d) =>
{
    if (!Cihaz(r)) return Red();
    var belirtec = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    lock (d) d.Paylasimlar[belirtec] = i;
    return Results.Json(new FisPaylasimYaniti(belirtec, DateTime.UtcNow.AddDays(FisPaylasimi.GecerlilikGunu)));
});

app.MapPost(ApiRotalari.KdvAsistani, (HttpRequest r, KdvSorusuIstegi i) => Cihaz(r)
    ? Results.Json(new KdvAsistaniYaniti(new KdvOnerisiDto(20, "Düşük", "Stand-in yanıtı: genel oran.", "Stand-in", [], i.Tarih), null))
    : Red());

// Platform channel: the stand-in has no platforms; it echoes and lets the first till win an order.
app.MapGet(ApiRotalari.PlatformKasaAyarlari, (HttpRequest r) => !Cihaz(r) ? Red() : Results.Json(new JsonObject
{
    ["kendiCihazId"] = Depo.CihazId(r.Headers[ApiRotalari.CihazAnahtariBasligi].ToString()),
    ["baglantilar"] = new JsonArray(), ["yonlendirme"] = null, ["terminaller"] = new JsonArray()
}));
app.MapPost(ApiRotalari.PlatformKasaSiparis, (HttpRequest r, JsonObject i) => !Cihaz(r) ? Red()
    : Results.Json(new JsonObject { ["siparisId"] = Guid.NewGuid(), ["yeni"] = true }));
app.MapPost(ApiRotalari.PlatformKasaKabul, (HttpRequest r, JsonObject i, Depo d) => !Cihaz(r) ? Red() : Results.Json(d.Kabul(i)));
app.MapPost(ApiRotalari.PlatformKasaDurum, (HttpRequest r, JsonObject i) => !Cihaz(r) ? Red()
    : Results.Json(new JsonObject { ["kazandi"] = true, ["kabulEdenKasa"] = null, ["asama"] = i["asama"]?.DeepClone(), ["mesaj"] = null }));
app.MapPut(ApiRotalari.PlatformKasaYonlendirme, (HttpRequest r, JsonObject i) => Cihaz(r) ? Results.Json(i) : Red());
app.MapPut(ApiRotalari.PlatformKasaBaglanti, (HttpRequest r, JsonObject i) => Cihaz(r) ? Results.Json(i) : Red());
app.MapGet(ApiRotalari.PlatformKasaGizli, (HttpRequest r, string platform) => Cihaz(r)
    ? Results.Json(new ApiHata(null, "Stand-in sunucuda platform bağlantısı yok."), statusCode: 404) : Red());

app.MapHub<KasaBildirimHub>(ApiRotalari.KasaBildirimHub);

// Stand-in controls for tests and tries: queue a change for the tills, read what they sent.
app.MapPost("/stub/akis", async (JsonObject degisiklik, Depo d, IHubContext<KasaBildirimHub> hub) =>
{
    var sira = d.Kuyrukla(degisiklik);
    await hub.Clients.Group(KasaBildirimKanali.Grup(Depo.IsletmeId))
        .SendAsync(KasaBildirimKanali.YeniIsYontemi, new KasaBildirimi("Degisiklik", Guid.NewGuid(), sira));
    return Results.Json(new { sira });
});
app.MapGet("/stub/gonderilenler", (Depo d) => { lock (d) return Results.Json(d.Gonderilenler); });
app.MapGet("/stub/yedekler", (Depo d) => { lock (d) return Results.Json(d.Yedekler); });
app.MapGet("/stub/paylasimlar", (Depo d) => { lock (d) return Results.Json(d.Paylasimlar.Select(p => new { belirtec = p.Key, p.Value.SatisId }).ToList()); });

app.Run();
