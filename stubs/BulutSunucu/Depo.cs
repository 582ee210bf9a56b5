// STAND-IN: the in-memory store of the stand-in cloud server (see Program.cs). Nothing is persisted.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.SignalR;
using VelnoZo.Ortak;
using VelnoZo.Ortak.AnlikBildirim;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutSunucu;

public sealed class Depo
{
    /// <summary>The stand-in serves one business; every till joins its group.</summary>
    public static readonly Guid IsletmeId = new("00000000-0000-0000-0000-0000000000b1");
    public const int LisansRedKodu = 99;
    public const string LisansRedMesaji = "Stand-in sunucu lisans vermez.";
    private const int Sayfa = 100;

    public List<JsonObject> Gonderilenler { get; } = [];
    public List<BulutYedekDto> Yedekler { get; } = [];
    public Dictionary<string, VelnoZo.Ortak.Fisler.FisPaylasimIstegi> Paylasimlar { get; } = [];
    public Dictionary<Guid, DestekTalebiDto> Talepler { get; } = [];
    private readonly List<JsonObject> _akis = [];
    private readonly HashSet<string> _fisler = [];
    private readonly Dictionary<string, string> _kabuller = [];
    private JsonNode? _qrMenu;

    /// <summary>A stable device id derived from the device key.</summary>
    public static Guid CihazId(string anahtar) => new(MD5.HashData(Encoding.UTF8.GetBytes(anahtar)));

    public JsonObject Gonder(JsonObject govde)
    {
        lock (this)
        {
            Gonderilenler.Add((JsonObject)govde.DeepClone());
            int Say(string ad) => govde[ad] is JsonArray a ? a.Count : 0;
            var yeniFis = govde["fisler"] is JsonArray f ? f.Count(x => _fisler.Add(x?["id"]?.ToString() ?? "")) : 0;
            if (govde["qrMenu"] is JsonObject qr)
            {
                var kopya = (JsonObject)qr.DeepClone();
                kopya["isletmeId"] = IsletmeId;
                if (string.IsNullOrEmpty(kopya["menuSlug"]?.ToString())) kopya["menuSlug"] = "menu-" + IsletmeId.ToString("N")[..8];
                _qrMenu = kopya;
            }
            return new JsonObject
            {
                ["yeniFis"] = yeniFis, ["guncellenenKart"] = Say("urunler") + Say("musteriler"),
                ["yeniHareket"] = Say("stokHareketleri") + Say("cariHareketleri"),
                ["sunucuZamaniUtc"] = DateTime.UtcNow, ["qrMenu"] = _qrMenu?.DeepClone(),
            };
        }
    }

    public JsonObject Cek(long sonra)
    {
        lock (this)
        {
            var kalan = _akis.Where(x => (long)x["sira"]! > sonra).ToList();
            var sayfa = kalan.Take(Sayfa).Select(x => (JsonNode)x.DeepClone()).ToArray();
            return new JsonObject
            {
                ["degisiklikler"] = new JsonArray(sayfa),
                ["sonSira"] = sayfa.Length > 0 ? (long)sayfa[^1]["sira"]! : sonra,
                ["dahaVar"] = kalan.Count > Sayfa,
            };
        }
    }

    /// <summary>Queues a change (a KatalogDegisikligiDto in JSON) and gives it the next sequence.</summary>
    public long Kuyrukla(JsonObject degisiklik)
    {
        lock (this)
        {
            var sira = _akis.Count + 1L;
            degisiklik["sira"] = sira;
            degisiklik["kaynak"] ??= "Panel";
            degisiklik["zamanUtc"] ??= DateTime.UtcNow;
            degisiklik["tur"] ??= 0;
            _akis.Add(degisiklik);
            return sira;
        }
    }

    public DestekTalebiDto TalepAc(DestekTalebiIstegi i)
    {
        lock (this)
        {
            // The client's request id makes a resent ticket land once.
            if (Talepler.TryGetValue(i.IstekId, out var var)) return var;
            var simdi = DateTime.UtcNow;
            var t = new DestekTalebiDto(new DestekTalebiOzetiDto(i.IstekId, "D-" + (Talepler.Count + 1), i.Konu, i.Oncelik,
                    DestekDurumu.Acik, "Kasa", simdi, simdi, false, 1),
                i.EkranDetayi ?? "", i.UygulamaSurumu ?? "", i.CihazAdi ?? "",
                [new DestekMesajiDto(Guid.NewGuid(), false, i.GonderenAdi ?? "Kasa", i.Mesaj, simdi)]);
            Talepler[i.IstekId] = t;
            return t;
        }
    }

    public DestekTalebiDto? Yanitla(Guid id, DestekYanitIstegi i)
    {
        lock (this)
        {
            if (!Talepler.TryGetValue(id, out var t)) return null;
            var mesajlar = t.Mesajlar.Append(new DestekMesajiDto(Guid.NewGuid(), false, i.GonderenAdi ?? "Kasa", i.Mesaj, DateTime.UtcNow)).ToList();
            return Talepler[id] = t with { Mesajlar = mesajlar, Ozet = t.Ozet with { MesajSayisi = mesajlar.Count, SonGuncellemeUtc = DateTime.UtcNow } };
        }
    }

    /// <summary>The first till to ask wins the order; later ones are told who won.</summary>
    public JsonObject Kabul(JsonObject i)
    {
        lock (this)
        {
            var id = i["siparisId"]?.ToString() ?? "";
            var kasa = i["kasaAdi"]?.ToString() ?? "";
            var kazanan = _kabuller.TryAdd(id, kasa) ? kasa : _kabuller[id];
            return new JsonObject { ["kazandi"] = kazanan == kasa, ["kabulEdenKasa"] = kazanan, ["asama"] = 1, ["mesaj"] = null };
        }
    }
}

/// <summary>STAND-IN hub: a till with both identity headers joins the business group and gets "YeniIs".</summary>
public sealed class KasaBildirimHub : Hub
{
    public override async Task OnConnectedAsync()
    {
        var r = Context.GetHttpContext()?.Request;
        if (r is null || string.IsNullOrWhiteSpace(r.Headers[ApiRotalari.CihazAnahtariBasligi]))
        {
            Context.Abort();
            return;
        }
        await Groups.AddToGroupAsync(Context.ConnectionId, KasaBildirimKanali.Grup(Depo.IsletmeId));
        await base.OnConnectedAsync();
    }
}
