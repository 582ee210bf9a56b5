using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.HizliSatis;

/// <summary>Kafe menü sekmesi — tek bir ürün menüsü ve o menünün içindeki kartlar.</summary>
public sealed partial class KafeMenuSekmesi(KafeMenusu menu) : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
{
    /// <summary>Sekmenin gösterdiği menü.</summary>
    public KafeMenusu Menu { get; } = menu;

    /// <summary>Ekranda görünen sekme başlığı.</summary>
    public string Baslik => string.IsNullOrWhiteSpace(Menu.Ikon) ? Menu.Ad : $"{Menu.Ikon} {Menu.Ad}";

    /// <summary>Sekmenin rengi, menünün renginden gelir.</summary>
    public string Renk => Menu.Renk;

    /// <summary>
    /// Read on each access, so it always reflects the menu's current list.
    /// </summary>
    public int UrunSayisi => Menu.Urunler.Count;

    /// <summary>Üst şerit sekmeleri arasındaki seçili durum.</summary>
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty] private bool _secili;
}

/// <summary>Masaüstündeki kafe satış kartı.</summary>
public sealed record KafeKarti(KafeUrunu Urun)
{
    /// <summary>Kartı öteki kart kaynaklarıyla aynı kutucuk biçimine çevirir.</summary>
    internal FavoriKutucugu Kutucuk() => new(Urun.UrunId, Urun.Etiket, Urun.SatisFiyati,
        Urun.BirimKisaAd, Urun.TeraziliMi, Urun.Resim, Urun.Renk);

    public Guid UrunId => Urun.UrunId;

    public string Etiket => Urun.Etiket;

    public string Renk => Urun.Renk;

    /// <summary>Ürüne özel resim; boşsa kart rengi kullanılır.</summary>
    public byte[] Resim => Urun.Resim;

    /// <summary>
    /// Null and zero-length images both count as no image, so the card falls back to its colour.
    /// </summary>
    public bool ResimVar => Urun.Resim is { Length: > 0 };

    public bool OzellikVar => Urun.OzellikVar;

    /// <summary>
    /// Weighed products show the price per unit, e.g. "Fiyat / kg"; others show the bare price.
    /// </summary>
    public string FiyatMetni => Urun.TeraziliMi
        ? $"{Bicim.Para(Urun.SatisFiyati)} / {Urun.BirimKisaAd}"
        : Bicim.Para(Urun.SatisFiyati);

    /// <summary>Resim yoksa kart üzerinde ürünü tanıtan kısa işaret: ilk iki kelimenin baş harfleri ya da adın ilk iki harfi.</summary>
    public string BasHarfler
    {
        get
        {
            // Splitting with RemoveEmptyEntries keeps double or leading spaces from producing
            // empty words, which would fail on x[0].
            var kelimeler = Etiket.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // With "Türk kahvesi" this gives "Tk"; with "çay" it gives "ça"; an empty or
            // one-letter label is returned as it stands.
            var harfler = kelimeler.Length >= 2
                ? string.Concat(kelimeler.Take(2).Select(x => x[0]))
                : Etiket.Length >= 2 ? Etiket[..2] : Etiket;
            // Upper-casing uses the Turkish culture, so the letters follow its casing rules;
            // "Tk" becomes "TK".
            return harfler.ToUpper(TurkceArama.Turkce);
        }
    }
}
