/*
 * Checks that license seals, signed web commands and platform webhook signatures are refused when
 * the signature, encoding, business id, body or timestamp is wrong, and that a webhook signed with
 * a freshly generated secret verifies.
 */
using System.Text;
using System.Text.Json;
using VelnoZo.Ortak;
using VelnoZo.Ortak.Platform;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Ortak.WebPos;
using Xunit;

namespace VelnoZo.Tests.Ortak;

// No key pair is made here: seals and web commands are checked against the product's own key ring,
// so only refusals can be tested.
public sealed class ImzaTests
{
    private static readonly DateTime Simdi = new(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// The key id comes from the ring itself, so verification gets past key lookup and reaches the
    /// signature check.
    /// </summary>
    private static readonly string GuvenilenKid = LisansGuveni.Halka.Anahtarlar.First().Kid;

    private static LisansMuhuru SahteMuhur(string hwid)
    {
        var icerik = new LisansMuhurIcerigi(Guid.NewGuid(), Guid.NewGuid(), "Kafe", "AKT-1", "PRO", hwid, "cihaz",
            Simdi.AddYears(1), Simdi, Simdi.AddDays(7));
        // The payload is the seal body's JSON in base64, paired with a 64-byte signature that was
        // not made over it, so the signature check is the only one that can fail.
        return new LisansMuhuru(Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(icerik, LisansMuhurleri.Json)),
            Convert.ToBase64String(new byte[64]), GuvenilenKid);
    }

    [Fact]
    public void Imzasi_tutmayan_muhur_reddedilir()
    {
        var sonuc = LisansMuhurleri.Dogrula(SahteMuhur("HWID-1"), LisansGuveni.Halka, "HWID-1", Simdi);

        Assert.Equal(MuhurSorunu.ImzaGecersiz, sonuc.Sorun);
        Assert.False(sonuc.Gecerli);
        // A refused seal exposes no content.
        Assert.Null(sonuc.Icerik);
    }

    [Fact]
    public void Bozuk_ya_da_bos_muhur_reddedilir()
    {
        Assert.Equal(MuhurSorunu.Bozuk,
            LisansMuhurleri.Dogrula(new LisansMuhuru("%%%", "%%%", GuvenilenKid), LisansGuveni.Halka, "H", Simdi).Sorun);
        Assert.Null(LisansMuhurleri.Coz("{bozuk"));
    }

    [Fact]
    public void Imzasi_tutmayan_web_komutu_reddedilir()
    {
        var isletme = Guid.NewGuid();
        var komut = new WebKomutuDto(Guid.NewGuid(), WebKomutTurleri.HizliSatis, "ali", "Garson", Simdi, "{}")
        {
            Imza = Convert.ToBase64String(new byte[64]), Kid = GuvenilenKid,
        };

        Assert.False(WebKomutImzasi.Dogrula(isletme, komut, LisansGuveni.Halka, Simdi));
        // with copies the command and changes only Imza. Text that is not base64 is reported as
        // false rather than thrown.
        Assert.False(WebKomutImzasi.Dogrula(isletme, komut with { Imza = "not base64!" }, LisansGuveni.Halka, Simdi));
        // An empty business id is refused for the same command.
        Assert.False(WebKomutImzasi.Dogrula(Guid.Empty, komut, LisansGuveni.Halka, Simdi));
    }

    [Fact]
    public void Webhook_imzasi_dogrulanir_degisen_govde_ve_eski_zaman_reddedilir()
    {
        var sir = PlatformWebhookImzasi.AnahtarUret();
        var zaman = new DateTimeOffset(Simdi);
        // The header is computed over the secret, the time and the exact body text. Each check
        // below changes one of these.
        var baslik = PlatformWebhookImzasi.Imzala(sir, zaman, "{\"id\":1}");

        Assert.Equal(ImzaSonucu.Gecerli, PlatformWebhookImzasi.Dogrula(baslik, sir, Encoding.UTF8.GetBytes("{\"id\":1}"), zaman));
        Assert.Equal(ImzaSonucu.Hatali, PlatformWebhookImzasi.Dogrula(baslik, sir, Encoding.UTF8.GetBytes("{\"id\":2}"), zaman));
        Assert.Equal(ImzaSonucu.ZamanAsimi,
            PlatformWebhookImzasi.Dogrula(baslik, sir, Encoding.UTF8.GetBytes("{\"id\":1}"), zaman.AddMinutes(6)));
        // A header without the expected layout is reported as Bicimsiz.
        Assert.Equal(ImzaSonucu.Bicimsiz, PlatformWebhookImzasi.Dogrula("v1=abc", sir, [], zaman));
    }
}
