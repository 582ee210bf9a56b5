using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli
{
    /// <summary>
    /// KDV dışa aktarımında kullanılan ürün bilgisi.
    /// </summary>
    public sealed record KdvUrunBilgisi(string? Ad, string? Kategori, string? Barkod);

    /// <summary>
    /// Url may be null, so a source can be listed by title alone.
    /// </summary>
    public sealed record KdvKaynagiSatiri(string Baslik, string? Url)
    {
        /// <summary>
        /// Lists and combo boxes show only the title; the Url never appears through ToString().
        /// </summary>
        public override string ToString() => Baslik;
    }
}
