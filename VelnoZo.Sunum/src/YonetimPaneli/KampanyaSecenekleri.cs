using VelnoZo.Data.Varliklar;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Kampanya türü seçeneği: tür, görünen ad ve değer kutusunun etiketi.</summary>
public sealed record KampanyaTuruSecenegi(KampanyaTuru Tur, string Ad, string DegerEtiketi)
{
    public override string ToString() => Ad;
}

/// <summary>Kampanya/damga kapsamı: ikisi de null ise tüm ürünler.</summary>
public sealed record KampanyaKapsamSecenegi(string Ad, Guid? UrunId, Guid? KategoriId)
{
    public override string ToString() => Ad;
}

/// <summary>Kampanyanın geçerli olduğu bir gün (Pazartesi=1 … Pazar=64).</summary>
public sealed partial class GunSecimi(string ad, int bit) : ObservableObject
{
    public string Ad { get; } = ad;
    public int Bit { get; } = bit;
    [ObservableProperty] private bool _secili;
}

/// <summary>Özellik atama panelindeki kategori ve aktif ürün sayısı.</summary>
public sealed record AtamaKategorisi(Guid Id, string Ad, int UrunSayisi)
{
    public override string ToString() => $"{Ad} ({UrunSayisi} ürün)";
}
