/*
 * Wraps platform order summaries, product and option mapping rows, reconciliation rows, channel
 * report rows and selectable register products into display objects for the admin panel. Money,
 * quantities and times are formatted through Bicim with its Turkish culture. The order record
 * derives its status text, its action flags and a plain-text preview 32 columns wide, built from
 * three helpers: centering, left-right alignment and hard wrapping. The mapping classes are
 * observable, so their selection properties notify bound views, while every other property reads
 * straight from the wrapped row on each access.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Platform;
using VelnoZo.Servisler.Platform;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Bir gelen platform siparişinin ekrandaki biçimi.
/// </summary>
public sealed record PlatformSiparisGorunumu(PlatformSiparisOzeti Siparis)
{
    /// <summary>
    /// Width in characters of every preview line; Ortala, IkiUc and Sar all pad or cut against this
    /// value.
    /// </summary>
    public const int OnizlemeSutun = 32;

    public override string ToString() => $"{Baslik} · {DurumMetni}";

    /// <summary>
    /// The short code is preferred, and the external order number is used only when KisaKod is
    /// null.
    /// </summary>
    public string Baslik => $"{PlatformKatalogu.Ad(Siparis.Platform)} #{Siparis.KisaKod ?? Siparis.DisSiparisNo}";

    /// <summary>
    /// SpecifyKind relabels the stored time as UTC without shifting it, and ToLocalTime then
    /// converts it, so a stored 09:30 shows as 12:30 on a UTC+3 machine.
    /// </summary>
    public string ZamanMetni => DateTime.SpecifyKind(Siparis.GelisZamani, DateTimeKind.Utc).ToLocalTime().ToString("HH:mm", Bicim.Tr);

    public string MusteriMetni =>
        string.Join(" · ", new[] { Siparis.MusteriAdi, Siparis.Telefon, Siparis.Adres }
            .Where(s => !string.IsNullOrWhiteSpace(s)));

    public string KalemMetni =>
        string.Join(", ", Siparis.Kalemler.Select(k => $"{Bicim.Miktar(k.Miktar, k.Miktar % 1000 != 0)} × {k.Ad}"));

    public string ToplamMetni => Bicim.Para(Siparis.Toplam);

    public string OdemeMetni => $"{PlatformAsamalari.OdemeAdi(Siparis.OdemeTuru)} · {PlatformAsamalari.TeslimatAdi(Siparis.Teslimat)}";

    /// <summary>
    /// A claim by another register overrides the status, so such an order is never counted as new.
    /// </summary>
    public bool YeniMi => Siparis.Durum == PlatformSiparisDurumu.Yeni && !Siparis.BaskaKasada;

    /// <summary>
    /// Only orders owned by this register that are accepted, in preparation, ready or with the
    /// courier qualify; Yeni, Red and Iptal are excluded.
    /// </summary>
    public bool IslenebilirMi => !Siparis.BaskaKasada
        && Siparis.Durum is PlatformSiparisDurumu.Kabul or PlatformSiparisDurumu.Hazirlaniyor
            or PlatformSiparisDurumu.Hazir or PlatformSiparisDurumu.Kuryede;

    /// <summary>Katalog eşlemesi olmayan ürün var mı?</summary>
    public bool EslesmeyenVar => Siparis.EslesmeyenKalemler.Count > 0;

    public string EslesmeyenMetni => EslesmeyenVar
        ? $"Eşlenmeyen ürün: {string.Join(", ", Siparis.EslesmeyenKalemler)}"
        : string.Empty;

    public string DurumMetni
    {
        get
        {
            // This check comes first, so a claim by another register hides the status, any
            // rejection reason and any notification error.
            if (Siparis.BaskaKasada)
            {
                return $"Başka kasa kabul etti ({Siparis.KabulEdenKasa ?? "?"})";
            }

            // Any status other than the four named here falls through to the stage name taken from
            // Siparis.Asama.
            var ana = Siparis.Durum switch
            {
                PlatformSiparisDurumu.Yeni => "YENİ — karar bekliyor",
                PlatformSiparisDurumu.Kabul => "Onaylandı (Paket)",
                PlatformSiparisDurumu.Red => "Reddedildi" + (Siparis.RedSebebi is { } s ? $": {s}" : string.Empty),
                PlatformSiparisDurumu.Iptal => "İptal" + (Siparis.RedSebebi is { } c ? $": {c}" : string.Empty),
                _ => PlatformAsamalari.Ad(Siparis.Asama)
            };

            // A non-null notification error appends the retry notice to whichever text was chosen
            // above.
            return ana + (Siparis.BildirimHatasi is null ? string.Empty : " · platforma bildirilemedi (yeniden denenecek)");
        }
    }

    /// <summary>
    /// Siparişin düz metin, sütun hizalı önizlemesi.
    /// </summary>
    public IReadOnlyList<string> OnizlemeSatirlari
    {
        get
        {
            var ayraç = new string('-', OnizlemeSutun);
            var satirlar = new List<string>
            {
                Ortala(PlatformKatalogu.Ad(Siparis.Platform).ToUpper(Bicim.Tr)),
                Ortala($"Sipariş #{Siparis.KisaKod ?? Siparis.DisSiparisNo}"),
                Ortala(DateTime.SpecifyKind(Siparis.GelisZamani, DateTimeKind.Utc).ToLocalTime().ToString("dd.MM.yyyy HH:mm", Bicim.Tr)),
                ayraç
            };

            // Each customer field is added only when it is not blank, trimmed, and wrapped to the
            // preview width.
            if (!string.IsNullOrWhiteSpace(Siparis.MusteriAdi))
            {
                satirlar.AddRange(Sar($"Müşteri: {Siparis.MusteriAdi.Trim()}"));
            }

            if (!string.IsNullOrWhiteSpace(Siparis.Telefon))
            {
                satirlar.AddRange(Sar($"Tel: {Siparis.Telefon.Trim()}"));
            }

            if (!string.IsNullOrWhiteSpace(Siparis.Adres))
            {
                satirlar.AddRange(Sar($"Adres: {Siparis.Adres.Trim()}"));
            }

            if (!string.IsNullOrWhiteSpace(Siparis.AdresTarifi))
            {
                satirlar.AddRange(Sar($"Tarif: {Siparis.AdresTarifi.Trim()}"));
            }

            satirlar.AddRange(Sar(OdemeMetni));
            satirlar.Add(ayraç);

            foreach (var k in Siparis.Kalemler)
            {
                satirlar.AddRange(Sar(k.Ad));
                // The subtotal is quantity times unit price divided by 1000, rounded half away
                // from zero; for example 1500 × 2999 / 1000 = 4498.5, which becomes 4499.
                var araToplam = (long)Math.Round((decimal)k.Miktar * k.BirimFiyat / 1000m, MidpointRounding.AwayFromZero);
                satirlar.Add(IkiUc($"  {Bicim.Miktar(k.Miktar, k.Miktar % 1000 != 0)} x {Bicim.Para(k.BirimFiyat)}", Bicim.Para(araToplam)));
                foreach (var s in k.Secenekler)
                {
                    // The extra price of an option is printed only when it is positive.
                    satirlar.AddRange(Sar($"  + {s.Ad}" + (s.EkFiyat > 0 ? $" ({Bicim.Para(s.EkFiyat)})" : string.Empty)));
                }

                if (!string.IsNullOrWhiteSpace(k.Not))
                {
                    satirlar.AddRange(Sar($"  Not: {k.Not.Trim()}"));
                }
            }

            satirlar.Add(ayraç);

            // Discount and delivery lines appear only when positive, while the TOPLAM line is
            // always added.
            if (Siparis.Indirim > 0)
            {
                satirlar.Add(IkiUc("İndirim", $"-{Bicim.Para(Siparis.Indirim)}"));
            }

            if (Siparis.TeslimatUcreti > 0)
            {
                satirlar.Add(IkiUc("Teslimat", Bicim.Para(Siparis.TeslimatUcreti)));
            }

            satirlar.Add(IkiUc("TOPLAM", Bicim.Para(Siparis.Toplam)));

            if (!string.IsNullOrWhiteSpace(Siparis.Not))
            {
                satirlar.Add(ayraç);
                satirlar.AddRange(Sar($"Not: {Siparis.Not.Trim()}"));
            }

            satirlar.Add(ayraç);
            // The status text is wrapped first, and each piece is then centered on its own line.
            satirlar.AddRange(Sar(DurumMetni).Select(Ortala));

            return satirlar;
        }
    }

    /// <summary>
    /// Pads only on the left with half the free space, rounded down, so a 10-character string gets
    /// 11 spaces; strings at or over the width come back unchanged.
    /// </summary>
    private static string Ortala(string s)
        => s.Length >= OnizlemeSutun ? s : new string(' ', (OnizlemeSutun - s.Length) / 2) + s;

    private static string IkiUc(string sol, string sag)
    {
        // With a 6-character label and a 10-character amount, 16 spaces go between them; when the
        // two parts leave no room, one space joins them and the line runs past 32 characters.
        var bosluk = OnizlemeSutun - sol.Length - sag.Length;
        return bosluk >= 1 ? sol + new string(' ', bosluk) + sag : $"{sol} {sag}";
    }

    private static IEnumerable<string> Sar(string metin)
    {
        // Kelime sınırına bakılmadan sabit genişlikte böler.
        for (var i = 0; i < metin.Length; i += OnizlemeSutun)
        {
            // A 70-character text yields pieces of 32, 32 and 6 characters, and an empty text
            // yields no lines at all.
            yield return metin.Substring(i, Math.Min(OnizlemeSutun, metin.Length - i));
        }
    }
}

/// <summary>
/// Bir platform ürünü statüsünün (eşlendi mi, hangi iç ürüne) ve seçeneklerinin eşleme ekranındaki hali.
/// </summary>
public sealed partial class UrunEslemeGorunumu(PlatformUrunEslemeSatiri satir) : ObservableObject
{
    public PlatformUrunEslemeSatiri Satir { get; } = satir;

    public string PlatformAdi => Satir.PlatformAdi;

    public string DisUrunAdi => Satir.DisUrunAdi;

    public string DisUrunKodu => Satir.DisUrunKodu;

    public string DurumMetni => Satir.Eslesti
        ? "Eşlendi: " + Satir.UrunAdi
        : "EŞLENMEDİ";

    public int Siparis => Satir.Siparis;

    /// <summary>
    /// Options are wrapped once from the constructor row, so later changes to this collection do
    /// not reach Satir.
    /// </summary>
    public ObservableCollection<SecenekEslemeGorunumu> Secenekler { get; } =
        new(satir.Secenekler.Select(s => new SecenekEslemeGorunumu(s)));

    public ObservableCollection<EslemeOzelligi> Ozellikler { get; } = [];

    [ObservableProperty]
    public partial Guid? SeciliUrunId { get; set; } = satir.UrunId;

    public override string ToString() => $"{PlatformAdi} · {DisUrunAdi} · {DurumMetni}";
}

/// <summary>Bir platform seçeneğinin eşleme satırındaki hali: hangi özelliğe bağlı.</summary>
public sealed partial class SecenekEslemeGorunumu(PlatformSecenekEslemeSatiri s) : ObservableObject
{
    public string Anahtar => s.Anahtar;

    public string Metin => $"{s.Grup}: {s.Ad}";

    [ObservableProperty]
    public partial Guid? OzellikId { get; set; } = s.OzellikId;

    public override string ToString() => Metin;
}

/// <summary>Bir platformun mutabakat satırının ekrandaki hali.</summary>
public sealed record MutabakatGorunumu(PlatformMutabakatSatiri S)
{
    public string Ad => S.Ad;

    public int Gelen => S.Gelen;

    public int Kabul => S.Kabul;

    public int Teslim => S.Teslim;

    public int RedIptal => S.RedIptal;

    public string PlatformToplami => Bicim.Para(S.PlatformToplami);

    public string KasaToplami => Bicim.Para(S.KasaToplami);

    /// <summary>
    /// The amounts appear in a fixed order: online, cash at the door, then card at the door.
    /// </summary>
    public string Odemeler => $"{Bicim.Para(S.Online)} / {Bicim.Para(S.KapidaNakit)} / {Bicim.Para(S.KapidaKart)}";

    /// <summary>
    /// A commission of zero shows a dash instead of a formatted zero amount.
    /// </summary>
    public string Komisyon => S.Komisyon == 0 ? "—" : Bicim.Para(S.Komisyon);

    public string Net => Bicim.Para(S.Net);

    public override string ToString() => $"{Ad}: {PlatformToplami}";
}

/// <summary>Bir satış kanalının rapor satırının ekrandaki hali.</summary>
public sealed record KanalGorunumu(KanalRaporSatiri S)
{
    public string Kanal => S.Kanal;

    public int FisSayisi => S.FisSayisi;

    public string Ciro => Bicim.Para(S.Ciro);

    public override string ToString() => $"{Kanal}: {Ciro}";
}

/// <summary>Eşleme için seçilebilecek bir kasa ürünü.</summary>
public sealed record KasaUrunSecenegi(Guid Id, string Ad)
{
    /// <summary>
    /// Returns only the product name when the object is shown as a string.
    /// </summary>
    public override string ToString() => Ad;
}
