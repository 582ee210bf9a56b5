namespace VelnoZo.Sunum.HizliSatis;

/// <summary>Hızlı satış ekranındaki ürün menüsü sekmesi.</summary>
public sealed partial class MenuSekmesi(Guid sekmeId, string baslik, string renk, IReadOnlyList<FavoriKutucugu> kutucuklar)
    : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
{
    /// <summary>
    /// The title and colour may repeat, so this id is what tells tabs apart.
    /// </summary>
    public Guid SekmeId { get; } = sekmeId;

    /// <summary>Sekmede görünen ad.</summary>
    public string Baslik { get; } = baslik;

    /// <summary>Sekmenin rengi.</summary>
    public string Renk { get; } = renk;

    /// <summary>Bu sekmenin altındaki kutucuklar.</summary>
    public IReadOnlyList<FavoriKutucugu> Kutucuklar { get; } = kutucuklar;

    /// <summary>Üst şeritte seçili olan sekme.</summary>
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty] private bool _secili;
}
