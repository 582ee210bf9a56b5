namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// SE-05 (Şablon Kaydet): sık kullanılan istek ayarını bir adla yeniden
/// kullanılabilir şablon olarak arşivler veya <see cref="SablonId"/> verilirse
/// mevcut şablonun (ad/içerik) üzerine yazar.
/// </summary>
public sealed record SablonKaydetIstegi
{
    public required Guid IstekId { get; init; }
    /// <summary>
    /// Null archives a new template. A value overwrites that existing template's name and content.
    /// </summary>
    public Guid? SablonId { get; init; }
    /// <summary>
    /// Defaults to empty when no name is sent. The lists below also default to empty.
    /// </summary>
    public string Ad { get; init; } = string.Empty;
    public IReadOnlyList<OzellikSatiri> Ozellikler { get; init; } = [];
    public IReadOnlyList<OzellikGrubuKurali> Gruplar { get; init; } = [];
    public required Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}
