/*
 * Wraps shift-report records in read-only view records for the shifts tab, formatting dates
 * through YonetimBicim and money through the shared Bicim.Para. Null text fields become empty
 * strings, or a dash for a missing person in logs. Nothing is cached: every property is recomputed
 * from the wrapped record on each read.
 */
using System.Runtime.CompilerServices;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Vardiyalar;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Vardiyalar sekmesi için görünüm öğeleri.</summary>
public sealed record VardiyaSecenegi(VardiyaOzeti Ozet)
{
    public Guid VardiyaId => Ozet.VardiyaId;
    public bool AcikMi => Ozet.Durum == VardiyaDurumu.Acik;

    /// <summary>
    /// Open shifts show only the opening time and who opened them. Closed shifts show the time
    /// range and the closer, falling back to the opener. They add the difference only when it is
    /// present and non-zero, so a Fark of null or 0 adds nothing.
    /// </summary>
    public string Metin => AcikMi
        ? $"● Açık vardiya · {YonetimBicim.Tarih(Ozet.AcilisZamani)} · {Ozet.AcanPersonel}"
        : $"{YonetimBicim.Tarih(Ozet.AcilisZamani)} → {YonetimBicim.Tarih(Ozet.KapanisZamani)} · {Ozet.KapatanPersonel ?? Ozet.AcanPersonel}"
          + (Ozet.Fark is { } f && f != 0 ? $" · fark {VelnoZo.Sunum.Ortak.Bicim.Para(f)}" : "");

    public override string ToString() => Metin;
}

public sealed record FisKaydiGorunumu(VardiyaFisKaydi Kayit)
{
    public string Saat => YonetimBicim.Tarih(Kayit.Tarih);
    public string FisNo => Kayit.FisNo;
    /// <summary>
    /// Cancellation is checked before type, so a cancelled return reads "İptal", not "İade".
    /// </summary>
    public string TurMetni => Kayit.Durum == SatisDurumu.Iptal ? "İptal" :
        Kayit.Tur == SatisTuru.Iade ? "İade" : "Satış";
    public bool IadeMi => Kayit.Tur == SatisTuru.Iade;
    public string Personel => Kayit.Personel;
    public string Musteri => Kayit.Musteri ?? string.Empty;
    public string ToplamMetni => (IadeMi ? "-" : "") + VelnoZo.Sunum.Ortak.Bicim.Para(Kayit.GenelToplam);
    public string Odeme => Kayit.OdemeOzeti;
}

public sealed record KasaHareketGorunumu(VardiyaKasaHareketKaydi Kayit)
{
    public string Saat => YonetimBicim.Tarih(Kayit.Tarih);
    public bool GirisMi => Kayit.Tur == KasaHareketTuru.ParaGirisi;
    public string TurMetni => KasaDevriBicim.KasaHareketAdi(Kayit.Tur);
    /// <summary>
    /// Every type other than ParaGirisi is shown with a minus sign.
    /// </summary>
    public string TutarMetni => (GirisMi ? "+" : "-") + VelnoZo.Sunum.Ortak.Bicim.Para(Kayit.Tutar);
    public string Personel => Kayit.Personel;
    public string Aciklama => Kayit.Aciklama ?? string.Empty;
}

public sealed record LogGorunumu(VardiyaLogKaydi Kayit)
{
    public string Saat => YonetimBicim.Tarih(Kayit.Tarih);
    public string Islem => KasaDevriBicim.DenetimAdi(Kayit.Islem);
    public string Personel => Kayit.Personel ?? "—";
    public string Onaylayan => Kayit.Onaylayan ?? string.Empty;
    public string Aciklama => Kayit.Aciklama ?? string.Empty;
    /// <summary>
    /// The arrow appears when either side is set, and a null side prints as empty, e.g. null and
    /// "5" give " → 5".
    /// </summary>
    public string Degisim => Kayit.EskiDeger is null && Kayit.YeniDeger is null ? string.Empty : $"{Kayit.EskiDeger} → {Kayit.YeniDeger}";

    /// <summary>
    /// Joins the formatted fields with spaces, so empty fields leave doubled spaces.
    /// </summary>
    public string AramaMetni => $"{Islem} {Personel} {Onaylayan} {Aciklama} {Degisim}";
}

public sealed record PersonelSecenegi(Guid Id, string AdSoyad, string Kod)
{
    public override string ToString() => AdSoyad + " (" + Kod + ")";
}
