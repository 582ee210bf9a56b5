/*
 * Wraps service-layer stock rows and product summaries for the admin screens, turning quantities,
 * money, dates and rates into display text through Bicim, YonetimBicim and MalKabulBelgesiCiktisi.
 * Every text property is computed again on each read from the wrapped data, and nothing is stored.
 * Only the two ObservableObject classes hold mutable state: one selection flag each, which raises
 * change notifications.
 */
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Servisler.Stok;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Mal kabulde listelenen bir satırın ekrandaki hali — miktar, birim fiyat ve tutar metinleriyle.</summary>
public sealed record MalKabulSatiriGorunumu(Guid UrunId, string UrunAdi, string BirimKisaAd, bool OndalikliMi, long Miktar, long BirimFiyat)
{
    /// <summary>
    /// Recomputed on every read from Miktar and BirimFiyat through Hesaplama.SatirBrutu, so
    /// TutarMetni always follows the current pair.
    /// </summary>
    public long Tutar => Hesaplama.SatirBrutu(Miktar, BirimFiyat);

    /// <summary>
    /// The quantity is formatted with the product's decimal flag, and the unit short name follows
    /// after one space.
    /// </summary>
    public string MiktarMetni => Bicim.Miktar(Miktar, OndalikliMi) + " " + BirimKisaAd;

    public string BirimFiyatMetni => Bicim.Para(BirimFiyat);

    public string TutarMetni => Bicim.Para(Tutar);
}

/// <summary>Mal kabul seçimine düşecek aday — ürünün kendisine <c>Isaretli</c> bilgisini üzerine bindiriyoruz.</summary>
public sealed partial class MalKabulAdayi : ObservableObject
{
    /// <summary>
    /// Urun is set only here and has no setter, so a candidate stays bound to one product and
    /// Isaretli is its only changeable state.
    /// </summary>
    public MalKabulAdayi(UrunOzeti urun) => Urun = urun;

    public UrunOzeti Urun { get; }

    public Guid UrunId => Urun.UrunId;

    public string Ad => Urun.Ad;

    public string StokMetni => Bicim.Miktar(Urun.MevcutStok, Urun.OndalikliMi) + " " + Urun.BirimKisaAd;

    /// <summary>
    /// The toolkit source generator implements this partial property so that a change raises
    /// PropertyChanged, which lets a bound check box update it.
    /// </summary>
    [ObservableProperty]
    public partial bool Isaretli { get; set; }

    /// <summary>
    /// Joins the name and the stock text with a middle dot, for controls that show the object's
    /// string form.
    /// </summary>
    public override string ToString() => Ad + " · " + StokMetni;
}

/// <summary>Bir stok hareketinin tarih, tür ve miktar haliyle ekranda gözükecek satırı.</summary>
public sealed record StokHareketGorunumu(StokHareketSatiri Satir)
{
    public string TarihMetni => YonetimBicim.Tarih(Satir.Tarih);

    public string UrunAdi => Satir.UrunAdi;

    public string TurMetni => YonetimBicim.StokHareketTuruAdi(Satir.Tur);

    /// <summary>
    /// Only a positive quantity gets a "+" prefix, and zero gets none. A negative value gets no
    /// prefix here, so any minus sign comes from Bicim.Miktar.
    /// </summary>
    public string MiktarMetni => (Satir.Miktar > 0 ? "+" : "") + Bicim.Miktar(Satir.Miktar, Satir.OndalikliMi) + " " + Satir.BirimKisaAd;

    /// <summary>Giriş/çıkış tonunu ayırmak için küçük bir kolaylık — değeri işaretinden çıkar, ayrı bir alan tutma gereği yok.</summary>
    public bool CikisMi => Satir.Miktar < 0;

    /// <summary>
    /// A null staff name shows as a dash.
    /// </summary>
    public string PersonelAdi => Satir.PersonelAdi ?? "—";

    public string Aciklama => Satir.Aciklama ?? string.Empty;

    public bool MalKabulMu => Satir.MalKabulMu;
}

/// <summary>Kritik stok listesindeki bir satırın ekrandaki hali.</summary>
public sealed record KritikStokGorunumu(KritikStokSatiri Satir, UrunOzeti Urun = null)
{
    public Guid UrunId => Satir.UrunId;

    /// <summary>
    /// The null-conditional lets a row built without a product fall back to "Kategorisiz", just as
    /// a blank category name does.
    /// </summary>
    public string KategoriMetni => string.IsNullOrWhiteSpace(Urun?.KategoriAdi) ? "Kategorisiz" : Urun.KategoriAdi;

    /// <summary>
    /// Shows a dash when there is no product or it has no barcodes. Otherwise it shows only the
    /// first barcode.
    /// </summary>
    public string BarkodMetni => Urun?.Barkodlar.FirstOrDefault() ?? "—";

    public string UrunAdi => Satir.UrunAdi;

    public string MevcutMetni => Bicim.Miktar(Satir.MevcutStok, Satir.OndalikliMi) + " " + Satir.BirimKisaAd;

    public string KritikMetni => Bicim.Miktar(Satir.KritikStok, Satir.OndalikliMi) + " " + Satir.BirimKisaAd;

    public string EksikMetni => Bicim.Miktar(Satir.Eksik, Satir.OndalikliMi) + " " + Satir.BirimKisaAd;

    public string OneriMetni => Bicim.Miktar(Satir.OnerilenSiparis, Satir.OndalikliMi) + " " + Satir.BirimKisaAd;

    /// <summary>
    /// The decimal flag is fixed to true here, so the average is formatted as fractional even for
    /// whole-unit products.
    /// </summary>
    public string GunlukSatisMetni => Bicim.Miktar(Satir.GunlukOrtalamaSatis, true) + " " + Satir.BirimKisaAd + "/gün";

    /// <summary>
    /// Zero stock counts as sold out, and negative stock does too.
    /// </summary>
    public bool TukendiMi => Satir.MevcutStok <= 0;
}

/// <summary>Seçicide görünen, adı ve değeri olan öğe.</summary>
public sealed record SecimOgesi<T>(string Ad, T? Deger) where T : struct
{
    public override string ToString() => Ad;
}

/// <summary>Stok güncelleme sayfasındaki bir satırın ekrandaki hali.</summary>
public sealed partial class StokGuncelleSatiri : ObservableObject
{
    public StokGuncelleSatiri(UrunOzeti urun) => Urun = urun;

    public UrunOzeti Urun { get; }

    public Guid UrunId => Urun.UrunId;

    public string Ad => Urun.Ad;

    public string KategoriGrubu => string.IsNullOrWhiteSpace(Urun.KategoriAdi) ? "Kategorisiz" : Urun.KategoriAdi;

    public string BarkodMetni => Urun.Barkodlar.FirstOrDefault() ?? "—";

    public string MevcutMetni => Bicim.Miktar(Urun.MevcutStok, Urun.OndalikliMi) + " " + Urun.BirimKisaAd;

    /// <summary>
    /// A critical level of zero or below means none is set, so a dash is shown.
    /// </summary>
    public string KritikMetni => Urun.KritikStok <= 0 ? "—" : Bicim.Miktar(Urun.KritikStok, Urun.OndalikliMi) + " " + Urun.BirimKisaAd;

    /// <summary>
    /// For example, with critical 5 and stock 5 this is true. With critical 0 and stock -2 it is
    /// false, even though TukendiMi is true.
    /// </summary>
    public bool KritikMi => Urun.KritikStok > 0 && Urun.MevcutStok <= Urun.KritikStok;

    public bool TukendiMi => Urun.MevcutStok <= 0;

    [ObservableProperty]
    public partial bool Secili { get; set; }
}

/// <summary>Mal kabul belgesindeki bir satırın ekrandaki hali — miktar, fiyat, KDV ve tutar metinleriyle.</summary>
public sealed record MalKabulBelgeSatirGorunumu(MalKabulBelgeSatiri Satir)
{
    public int SiraNo => Satir.SiraNo;

    public string UrunAdi => Satir.UrunAdi;

    public string BarkodMetni => Satir.Barkod ?? "—";

    public string MiktarMetni => Bicim.Miktar(Satir.Miktar, Satir.OndalikliMi) + " " + Satir.BirimKisaAd;

    public string BirimFiyatMetni => Bicim.Para(Satir.BirimFiyat);

    /// <summary>
    /// The rate is formatted by the same helper that MalKabulBelgesiCiktisi uses, so this column
    /// matches that output.
    /// </summary>
    public string KdvMetni => MalKabulBelgesiCiktisi.Oran(Satir.KdvOrani);

    public string TutarMetni => Bicim.Para(Satir.SatirToplami);

    public string KdvTutarMetni => Bicim.Para(Satir.KdvTutari);
}
