/*
 * Three immutable display records wrap shift, receipt and receipt-line summaries and turn their
 * values into ready-to-show text and flags, recomputed from the wrapped summary on every property
 * read. Money goes through Bicim.Para and dates through YonetimBicim.Tarih, while missing optional
 * values become an em dash or an empty string.
 */
using System;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Bir <see cref="VardiyaOzeti"/>'nin gösterime hazır görünümü.</summary>
public sealed record VardiyaGorunumu(VardiyaOzeti Ozet)
{
    public Guid VardiyaId => Ozet.VardiyaId;
    public bool AcikMi => Ozet.Durum == VardiyaDurumu.Acik;
    public string KasaMetni => $"{Ozet.KasaKodu} · {Ozet.KasaAdi}";
    public string DurumMetni => AcikMi ? "Açık" : "Kapalı";
    public string AcilisMetni => YonetimBicim.Tarih(Ozet.AcilisZamani);
    public string KapanisMetni => YonetimBicim.Tarih(Ozet.KapanisZamani);
    public string AcanPersonel => Ozet.AcanPersonel;
    public string KapatanPersonel => Ozet.KapatanPersonel ?? "—";
    public string AcilisNakdiMetni => Bicim.Para(Ozet.AcilisNakdi);
    /// <summary>
    /// The expected cash is hidden as "—" while the shift is open, even though the summary holds a
    /// value.
    /// </summary>
    public string BeklenenMetni => AcikMi ? "—" : Bicim.Para(Ozet.BeklenenNakit);
    public string SayilanMetni => Ozet.SayilanNakit is { } s ? Bicim.Para(s) : "—";
    /// <summary>
    /// The sign is picked apart from the amount, which is formatted as an absolute value: Fark −25
    /// gives "−" plus Para(25), and zero gets no sign. The minus is the typographic minus sign, not
    /// a hyphen.
    /// </summary>
    public string FarkMetni => Ozet.Fark is { } f ? (f > 0 ? "+" : f < 0 ? "−" : "") + Bicim.Para(Math.Abs(f)) : "—";
    /// <summary>
    /// A zero or null difference sets neither AcikVar nor FazlaVar.
    /// </summary>
    public bool AcikVar => Ozet.Fark is { } f && f < 0;
    public bool FazlaVar => Ozet.Fark is { } f && f > 0;
}

/// <summary>Bir <see cref="FisOzeti"/>'nin gösterime hazır görünümü.</summary>
public sealed record FisGorunumu(FisOzeti Ozet)
{
    public Guid SatisId => Ozet.SatisId;
    public string FisNo => Ozet.FisNo;
    public string TarihMetni => YonetimBicim.Tarih(Ozet.Tarih);
    /// <summary>
    /// Every type other than Iade is shown as a sale.
    /// </summary>
    public string TurMetni => Ozet.Tur == SatisTuru.Iade ? "İade" : "Satış";
    public bool IadeMi => Ozet.Tur == SatisTuru.Iade;
    /// <summary>
    /// Every status other than Tamamlandi or Iptal falls through to "Açık".
    /// </summary>
    public string DurumMetni => Ozet.Durum switch { SatisDurumu.Tamamlandi => "Tamamlandı", SatisDurumu.Iptal => "İptal", _ => "Açık" };
    public bool IptalMi => Ozet.Durum == SatisDurumu.Iptal;
    public string KasaKodu => Ozet.KasaKodu;
    public string Personel => Ozet.Personel;
    public string Musteri => Ozet.Musteri ?? string.Empty;
    public string ToplamMetni => Bicim.Para(Ozet.GenelToplam);
}

/// <summary>
/// Fişin bir satırının (ürün + miktar + tutar) ekranda gösterilen temsili. Tutarlar
/// <see cref="Bicim"/> üzerinden metne çevrilir; miktar 1000'in katı değilse ondalıklı,
/// katıysa kısa gösterilir.
/// </summary>
public sealed record FisDetaySatiriGorunumu(FisDetaySatiri Satir)
{
    public int SiraNo => Satir.SiraNo;
    public string UrunAdi => Satir.UrunAdi;
    /// <summary>
    /// For example, 1500 is shown with decimals, while 2000 is not.
    /// </summary>
    public string MiktarMetni => Bicim.Miktar(Satir.Miktar, ondalikli: Satir.Miktar % 1000 != 0);
    public string BirimFiyatMetni => Bicim.Para(Satir.BirimFiyat);
    /// <summary>
    /// A zero discount gives an empty cell rather than a formatted zero.
    /// </summary>
    public string IndirimMetni => Satir.SatirIndirimi == 0 ? "" : Bicim.Para(Satir.SatirIndirimi);
    public string TutarMetni => Bicim.Para(Satir.SatirToplami);
}
