using System.Collections.Generic;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.EBelge;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Sifirlama;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Tek bir satışın fiş özeti (belge tarzı listede bir satır), ekranlar için hazır biçimlendirilmiş hâli.</summary>
public sealed record SatisFisiGorunumu(SatisFisiOzeti Ozet)
{
    public System.Guid SatisId => Ozet.SatisId;

    public string FisNo => Ozet.FisNo;

    /// <summary>
    /// The stored time is forced to UTC before conversion, whatever its Kind says, so ToLocalTime
    /// always shifts it from UTC.
    /// </summary>
    public string TarihMetni => System.DateTime.SpecifyKind(Ozet.Tarih, System.DateTimeKind.Utc).ToLocalTime()
        .ToString("dd.MM.yyyy HH:mm:ss", Bicim.Tr);

    public bool IadeMi => Ozet.Tur == Data.Varliklar.SatisTuru.Iade;

    public string TurMetni => IadeMi ? "İade" : "Satış";

    public string SatanMetni => Ozet.PersonelAdi;

    public string GarsonMetni => Ozet.GarsonAdi ?? "—";

    public string ToplamMetni => Bicim.Para(Ozet.GenelToplam);

    public string NakitMetni => Ozet.Nakit == 0 ? "—" : Bicim.Para(Ozet.Nakit);

    public string KartMetni => Ozet.Kart == 0 ? "—" : Bicim.Para(Ozet.Kart);

    public string DigerMetni => Ozet.Diger == 0 ? "—" : Bicim.Para(Ozet.Diger);

    /// <summary>
    /// This shows "—" whenever there is no cash part, even if a received-cash amount is stored.
    /// </summary>
    public string AlinanMetni => Ozet.Nakit == 0 ? "—" : Bicim.Para(Ozet.AlinanNakit);

    public string ParaUstuMetni => Ozet.ParaUstu == 0 ? "—" : Bicim.Para(Ozet.ParaUstu);

    /// <summary>
    /// The minus sign is added here in front of the formatted discount total.
    /// </summary>
    public string IndirimMetni => Ozet.IndirimToplam == 0 ? "—" : "-" + Bicim.Para(Ozet.IndirimToplam);

    /// <summary>Tek ödeme türüyse onun adı ("Nakit", "Kart"...), birden fazlaysa "Parçalı (Nakit + Kart)" biçiminde, hiç yoksa "—".</summary>
    public string OdemeMetni
    {
        get
        {
            var turler = new List<string>();
            if (Ozet.Nakit > 0) turler.Add("Nakit");
            if (Ozet.Kart > 0) turler.Add("Kart");
            if (Ozet.Diger > 0) turler.Add("Diğer");
            // Only positive amounts are counted, in the fixed order Nakit, Kart, Diğer. For
            // example, Nakit 50 and Kart 30 give "Parçalı (Nakit + Kart)", and a receipt with no
            // positive amount gives "—".
            return turler.Count switch
            {
                0 => "—",
                1 => turler[0],
                _ => "Parçalı (" + string.Join(" + ", turler) + ")",
            };
        }
    }

    /// <summary>"12 kalem" — yalnız kalem sayısı.</summary>
    public string KalemMetni => $"{Ozet.KalemSayisi} kalem";

    /// <summary>Satışın kesilen belgesi ("e-Arşiv · İletildi" gibi), hiç belge kesilmemişse "—".</summary>
    public string EBelgeMetni =>
        Ozet.BelgeTuru == EBelgeTuru.Yok ? "—" : EBelgeServisi.TurAdi(Ozet.BelgeTuru) + " · " + EBelgeServisi.DurumAdi(Ozet.GibDurumu);

    /// <summary>Belgenin gönderiminde hata olduysa true.</summary>
    public bool EBelgeHatali => Ozet.GibDurumu == GibDurumu.Hata;
}

/// <summary>Bir satış fişinin içindeki tek bir kalem, ekranda basılan hâli (SatisFisiKalemi'nin üstüne yalnız metin biçimlendirmesi).</summary>
public sealed record SatisFisiKalemGorunumu(SatisFisiKalemi Kalem)
{
    public int SiraNo => Kalem.SiraNo;

    public string UrunAdi => Kalem.UrunAdi;

    /// <summary>"+ Soğansız, Ekstra sos" — hiç özelliği yoksa boş dize.</summary>
    public string OzellikMetni => Kalem.Ozellikler.Count == 0 ? string.Empty : "+ " + string.Join(", ", Kalem.Ozellikler);

    public bool OzellikVar => Kalem.Ozellikler.Count > 0;

    public string MiktarMetni => Bicim.Miktar(Kalem.Miktar, Kalem.OndalikliMi) + " " + Kalem.BirimKisaAd;

    public string BirimFiyatMetni => Bicim.Para(Kalem.BirimFiyat);

    /// <summary>
    /// As on the receipt summary, the minus sign is added in front of the formatted amount.
    /// </summary>
    public string IndirimMetni => Kalem.Indirim == 0 ? "—" : "-" + Bicim.Para(Kalem.Indirim);

    public string TutarMetni => Bicim.Para(Kalem.Tutar);

    public string GuncelStokMetni => Bicim.Miktar(Kalem.GuncelStok, Kalem.OndalikliMi) + " " + Kalem.BirimKisaAd;

    /// <summary>
    /// Stock below zero marks the row. Exactly zero does not.
    /// </summary>
    public bool StokEksiMi => Kalem.GuncelStok < 0;
}

/// <summary>Bir satış fişinin içindeki tek bir ödeme, ekranda basılan hâli.</summary>
public sealed record SatisFisiOdemeGorunumu(SatisFisiOdemesi Odeme)
{
    /// <summary>
    /// Any other payment type shows its own custom name, or "Diğer" when it has none.
    /// </summary>
    public string TurMetni => Odeme.Tur switch
    {
        OdemeTuru.Nakit => "Nakit",
        OdemeTuru.Kart => "Kart",
        OdemeTuru.Veresiye => "Veresiye",
        OdemeTuru.YemekKarti => "Yemek kartı",
        OdemeTuru.Havale => "Havale",
        _ => Odeme.OzelAd ?? "Diğer",
    };

    public string TutarMetni => Bicim.Para(Odeme.Tutar);

    /// <summary>
    /// Only a missing value gives "—"; a received amount of zero is still printed as money.
    /// </summary>
    public string AlinanMetni => Odeme.AlinanNakit is { } alinan ? Bicim.Para(alinan) : "—";

    /// <summary>
    /// A missing change amount, or one that is zero or less, shows "—".
    /// </summary>
    public string ParaUstuMetni => Odeme.ParaUstu is { } ustu && ustu > 0 ? Bicim.Para(ustu) : "—";
}

/// <summary>Sistemi sıfırlamak için kullanıcının seçebileceği bir seçenek.</summary>
public sealed record SifirlamaSecenegi(SifirlamaKapsami Kapsam)
{
    public string Ad => SifirlamaServisi.Ad(Kapsam);
    public string Uyari => SifirlamaServisi.Uyari(Kapsam);

    /// <summary>
    /// Controls that display the object through ToString show the option's name.
    /// </summary>
    public override string ToString() => Ad;
}
