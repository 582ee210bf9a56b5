#pragma warning disable SA1649, SA1403, SA1402, SA1204

namespace VelnoZo.Sunum.YonetimPaneli;

using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.KatalogVeCari;
using CommunityToolkit.Mvvm.ComponentModel;

/// <summary>Puan geçmişi tablosunun satırı; hareket türü çevrilir, işaret belli edilir.</summary>
public sealed record PuanGecmisiGorunumu(VelnoZo.Servisler.Cariler.PuanHareketSatiri Satir)
{
    public string TarihMetni => YonetimBicim.Tarih(this.Satir.Zaman);

    public string TurMetni => VelnoZo.Servisler.Cariler.SadakatServisi.TurAdi(this.Satir.Tur);

    /// <summary>
    /// Only positive amounts get "+"; zero and negatives get the "−" sign, and the magnitude comes
    /// from Math.Abs.
    /// </summary>
    public string PuanMetni => (this.Satir.Puan > 0 ? "+" : "−") + VelnoZo.Sunum.Ortak.Bicim.Para(
        Math.Abs(this.Satir.Puan));

    public string BakiyeMetni => VelnoZo.Sunum.Ortak.Bicim.Para(this.Satir.BakiyeSonrasi);

    public string Aciklama => this.Satir.Aciklama ?? string.Empty;
}

/// <summary>E-fatura kalem tablosunun bir satırı; seçmeli eşleşme kutusu taşır.</summary>
public sealed partial class EFaturaKalemSatiri(
    VelnoZo.Servisler.KatalogVeCari.EFaturaKalemOzeti o) : ObservableObject
{
    /// <summary>
    /// Null means no catalogue product has been picked for this line yet.
    /// </summary>
    [ObservableProperty]
    private VelnoZo.Servisler.KatalogVeCari.KatalogSecenegi? _eslesenUrun;

    public VelnoZo.Servisler.KatalogVeCari.EFaturaKalemOzeti Ozet { get; } = o;

    /// <summary>
    /// The flag is true only when Miktar is not a multiple of 1000, e.g. 2500 gives true and 3000
    /// gives false.
    /// </summary>
    public string MiktarMetni => VelnoZo.Sunum.Ortak.Bicim.Miktar(this.Ozet.Miktar,
        this.Ozet.Miktar % 1000 != 0);

    public string BirimFiyatMetni => VelnoZo.Sunum.Ortak.Bicim.Para(this.Ozet.BirimFiyat);

    public string TutarMetni => VelnoZo.Sunum.Ortak.Bicim.Para(this.Ozet.Tutar);

    /// <summary>
    /// Dividing by 100m keeps the division from truncating, so 1850 shows as "%18.5" (culture
    /// separator) and 2000 as "%20".
    /// </summary>
    public string KdvMetni => $"%{this.Ozet.KdvOrani / 100m:0.##}";
}
