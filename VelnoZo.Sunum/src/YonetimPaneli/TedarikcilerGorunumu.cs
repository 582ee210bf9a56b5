/*
 * Wraps supplier summaries and statement rows as display rows whose properties are computed on
 * each read: null text becomes an empty string, amounts go through Bicim.Para, and dates go
 * through YonetimBicim.Tarih.
 */
using VelnoZo.Servisler.Cariler;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Tedarikçiler tablosundaki bir satırın görünüm hali.</summary>
public sealed record TedarikciGorunumu(TedarikciOzeti Ozet)
{
    public Guid TedarikciId => Ozet.TedarikciId;
    public string Ad => Ozet.Ad;
    public string Telefon => Ozet.Telefon ?? string.Empty;
    public string YetkiliKisi => Ozet.YetkiliKisi ?? string.Empty;
    public string BakiyeMetni => Bicim.Para(Ozet.Bakiye);

    /// <summary>Borcumuz var mı?</summary>
    public bool BorcVar => Ozet.Bakiye > 0;

    public string DurumMetni => Ozet.Aktif ? "Aktif" : "Pasif";
}

/// <summary>Cari ekstresindeki bir satırın görünüm hali.</summary>
public sealed record EkstreGorunumu(CariEkstreSatiri Satir)
{
    public string TarihMetni => YonetimBicim.Tarih(Satir.Tarih);
    public string Islem => Satir.Islem;
    public string Aciklama => Satir.Aciklama ?? string.Empty;
    /// <summary>
    /// A zero debit yields an empty cell rather than formatted zero, so a row with Borc 0 and
    /// Alacak 150 shows only the credit column.
    /// </summary>
    public string BorcMetni => Satir.Borc == 0 ? "" : Bicim.Para(Satir.Borc);
    public string AlacakMetni => Satir.Alacak == 0 ? "" : Bicim.Para(Satir.Alacak);
    public string BakiyeMetni => Bicim.Para(Satir.Bakiye);
}
