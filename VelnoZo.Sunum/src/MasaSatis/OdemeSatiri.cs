using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>Ödeme (ve post-ödeme iptal/iade) geçmişi kalemi: zaman + kim + tutar + tür (+ detay).</summary>
public sealed record OdemeSatiri(AdisyonOdemeDetayi Odeme)
{
    /// <summary>"Nakit", "Kart", "İkram", "İade (Nakit)" — "ürün bazlı" eki dahil.</summary>
    public string TurMetni => MasaOdemeViewModel.TurAdi(Odeme.Tur) + (Odeme.UrunBazli ? " · ürün bazlı" : "");
    public string TutarMetni => Bicim.Para(Odeme.Tutar);
    /// <summary>
    /// The stored time is treated as UTC even if its kind is unset, then shown in local "HH:mm", so
    /// a payment at 21:30 UTC reads 00:30 in UTC+3.
    /// </summary>
    public string ZamanMetni => DateTime.SpecifyKind(Odeme.Zaman, DateTimeKind.Utc).ToLocalTime().ToString("HH:mm", Bicim.Tr);
    public string Ayrinti => ZamanMetni + " · " + Odeme.PersonelAdi + (string.IsNullOrEmpty(Odeme.Aciklama) ? "" : " · " + Odeme.Aciklama);
}
