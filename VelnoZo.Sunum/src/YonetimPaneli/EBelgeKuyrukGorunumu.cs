using System;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.EBelge;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Sifirlama;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// e-Belge gönderim kuyruğundaki tek bir satırın ekrana basılan hâli.
/// </summary>
/// <param name="Satir">Sunucudan gelen, hiçbir şey eklenmemiş ham kuyruk satırı.</param>
public sealed record EBelgeKuyrukGorunumu(EBelgeKuyrukSatiri Satir)
{
    /// <summary>Adisyonun fiş numarası.</summary>
    public string FisNo => Satir.FisNo;

    /// <summary>Belge türünün adı — EBelgeServisi.TurAdi ile.</summary>
    public string TurMetni => EBelgeServisi.TurAdi(Satir.BelgeTuru);

    /// <summary>"Reddedildi (3. deneme)" gibi; deneme sayısı 0 ise durumun arkasına hiçbir şey eklenmiyor.</summary>
    public string DurumMetni => EBelgeServisi.DurumAdi(Satir.Durum) + (Satir.Deneme > 0 ? $" ({Satir.Deneme}. deneme)" : string.Empty);

    /// <summary>Son denemeden kalan hata — hiç tutulmadıysa boş.</summary>
    public string HataMetni => Satir.SonHata ?? string.Empty;

    /// <summary>Kuyruğun oluştuğu saat, yerel saatle — "21.06 11:14" gibi.</summary>
    public string TarihMetni =>
        DateTime.SpecifyKind(Satir.OlusturmaZamani, DateTimeKind.Utc).ToLocalTime().ToString("dd.MM HH:mm", Bicim.Tr);

    /// <summary>Belgenin genel toplamı, para biçiminde.</summary>
    public string TutarMetni => Bicim.Para(Satir.GenelToplam);
}
