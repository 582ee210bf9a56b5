using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Reçetenin tek bir satırı: mamul ürüne bağlı, bir malzemeden ölçek birimiyle (gram, adet...) ne kadar tüketildiği.
/// </summary>
public class UrunRecetesi : BaseEntity
{
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;

    /// <summary>
    /// The ingredient is itself an Urun, so a product can appear as both a finished good and an
    /// ingredient.
    /// </summary>
    public Guid MalzemeUrunId { get; set; }
    public Urun MalzemeUrun { get; set; } = null!;

    /// <summary>Tüketim, malzemenin ölçek birimiyle ifade edilir.</summary>
    public long Miktar { get; set; }

    /// <summary>
    /// Orders the recipe lines of one product. It defaults to zero, so lines left unnumbered share
    /// one position.
    /// </summary>
    public int SiraNo { get; set; } = 0;
}
