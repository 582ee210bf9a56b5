namespace VelnoZo.Ortak.Aktarim
{
    /// <summary>Bir dosyadan okunmuş ham ürün satırı. Her alan boş olabilir ki
    /// doğrulama hataları da önizlemede gösterilebilsin.</summary>
    public sealed record AktarimGirdisi(
        int SatirNo,
        string? Ad,
        string? Barkod,
        string? Sku,
        string? Kategori,
        string? Birim,
        int? KdvYuzdeYuz,
        long? SatisFiyati,
        long? AlisFiyati,
        long? Stok,
        long? KritikStok);
}
