using VelnoZo.Sunum.Ozellikler;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    /// <summary>Sepetten bir satır silindikten sonra geri alınabileceği varsayılan süre.</summary>
    public static readonly TimeSpan GeriAlSuresi = TimeSpan.FromSeconds(6);

    #region Sepet park — durum kaydet / geri getir

    internal sealed partial record ParkSatiri(
        Guid UrunId,
        string UrunAdi,
        string? Barkod,
        long Miktar,
        long ListeFiyati,
        long Carpan,
        long? PaketFiyati,
        int KdvOrani,
        string BirimKisaAd,
        bool OndalikliMi,
        bool TeraziliMi,
        long MevcutStok,
        bool OzellikSecilebilir,
        IReadOnlyList<SepetOzelligi> Ozellikler,
        bool Ikram,
        Guid? KategoriId,
        DateTime EklenmeYerel);

    #endregion
}
