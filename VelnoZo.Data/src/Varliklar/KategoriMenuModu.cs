namespace VelnoZo.Data.Varliklar;

/// <summary>Kategori menüsünde hangi ürünlerin gösterileceği.</summary>
public enum KategoriMenuModu
{
    /// <summary>
    /// Numbering starts at 1, so zero is not a valid menu mode.
    /// </summary>
    TumUrunler = 1,
    SecilenUrunler = 2
}
