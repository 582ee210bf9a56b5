namespace VelnoZo.Data.Varliklar;

/// <summary>Ürünün hangi fiyat alanının okunacağını seçer.</summary>
public enum FiyatTuru
{
    /// <summary>
    /// Numbering starts at 1, so the default zero matches neither price field.
    /// </summary>
    Satis = 1,
    Alis = 2
}
