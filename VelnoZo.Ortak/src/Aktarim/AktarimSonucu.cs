/*
 * Holds the results of an import preview. Each raw input row becomes a preview row with a status,
 * a matched product id and name, a list of changed fields and an error. The preview counts rows by
 * status and also carries file-level errors. AktarimUrunu holds a product's identity, barcodes,
 * prices, stock and category name.
 */
using System.Collections.Generic;
using System.Linq;

namespace VelnoZo.Ortak.Aktarim
{
    public sealed record AktarimOnizlemesi(
        IReadOnlyList<AktarimOnizlemeSatiri> Satirlar,
        IReadOnlyList<string> DosyaHatalari)
    {
        /// <summary>
        /// Each count runs a new pass over Satirlar every time it is read; the results are not
        /// cached.
        /// </summary>
        public int Yeni => Satirlar.Count(s => s.Durum == AktarimDurumu.Yeni);
        public int Guncellenecek => Satirlar.Count(s => s.Durum == AktarimDurumu.Guncellenecek);
        public int Degisiksiz => Satirlar.Count(s => s.Durum == AktarimDurumu.Degisiksiz);
        public int Hatali => Satirlar.Count(s => s.Durum == AktarimDurumu.Hatali);
    }

    /// <summary>Önizlemedeki tek satırın bütün bakış açıları: kaynak veri,
    /// durum, var olan ürün ve fark edilen alanlar.</summary>
    public sealed record AktarimOnizlemeSatiri(
        AktarimGirdisi Girdi,
        AktarimDurumu Durum,
        System.Guid? UrunId,
        string? MevcutAd,
        IReadOnlyList<string> Degisiklikler,
        string? Hata)
    {
        /// <summary>
        /// Any status other than the three named cases falls to "Hatalı".
        /// </summary>
        public string DurumAdi => Durum switch
        {
            AktarimDurumu.Yeni => "Yeni",
            AktarimDurumu.Guncellenecek => "Güncellenecek",
            AktarimDurumu.Degisiksiz => "Değişiksiz",
            _ => "Hatalı",
        };

        /// <summary>
        /// An error message takes precedence. Otherwise the changes are joined with " · ", so
        /// ["a","b"] gives "a · b". An empty list shows "—".
        /// </summary>
        public string Aciklama => Hata
            ?? (Degisiklikler.Count > 0 ? string.Join(" · ", Degisiklikler) : "—");
    }

    public sealed record AktarimUrunu(
        System.Guid Id,
        string Ad,
        IReadOnlyList<string> Barkodlar,
        string? Sku,
        long SatisFiyati,
        long AlisFiyati,
        long MevcutStok,
        long KritikStok,
        string KategoriAdi);
}
