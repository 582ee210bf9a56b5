/*
 * Turns one cost-report row into display strings for the management panel. Amounts go through
 * Bicim.Para, and whenever the row's cost source is Yok, every cost-derived column shows a dash
 * instead of a number.
 */
using VelnoZo.Servisler.Stok;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Maliyet raporu satırının ekran görünümü.</summary>
public sealed record MaliyetRaporGorunumu(MaliyetRaporSatiri Satir)
{
    public string UrunAdi => Satir.UrunAdi;
    public string KategoriAdi => Satir.KategoriAdi ?? "—";

    public string SatisMetni => Bicim.Para(Satir.SatisFiyati);

    public string MaliyetMetni => Satir.Kaynak == MaliyetKaynagi.Yok ? "—" : Bicim.Para(Satir.Maliyet);
    public string KarMetni => Satir.Kaynak == MaliyetKaynagi.Yok ? "—" : Bicim.Para(Satir.Kar);

    /// <summary>
    /// MarjYuzde holds hundredths of a percent, so 3250 prints as %32.5 and 3000 as %30. A zero or
    /// negative sale price also gives a dash.
    /// </summary>
    public string MarjMetni => Satir.Kaynak == MaliyetKaynagi.Yok || Satir.SatisFiyati <= 0
        ? "—"
        : $"%{Satir.MarjYuzde / 100m:0.#}";

    public string KaynakMetni => Satir.Kaynak switch
    {
        MaliyetKaynagi.Recete => $"Reçete ({Satir.MalzemeSayisi} malzeme)",
        MaliyetKaynagi.Elle => "Ortalama maliyet",
        MaliyetKaynagi.Fatura => "Son alış fiyatı",
        _ => "Maliyet yok"
    };

    /// <summary>
    /// Missing-cost ingredients take priority over the loss warning, so a row that has both only
    /// lists the ingredients.
    /// </summary>
    public string UyariMetni => Satir.MaliyetsizMalzemeler.Count > 0
        ? "Maliyetsiz: " + string.Join(", ", Satir.MaliyetsizMalzemeler)
        : Satir.Kaynak != MaliyetKaynagi.Yok && Satir.Kar < 0 ? "Zararına satış" : string.Empty;

    public bool Dusuk => Satir.Kaynak != MaliyetKaynagi.Yok
                         && Satir.MarjYuzde < ReceteMaliyetViewModel.DusukMarjEsigi;
}
