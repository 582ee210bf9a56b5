/*
 * Read-only row records that turn finance summaries into display strings for the rates,
 * bank-account and expense lists and for a density chart. Each property is recomputed from the
 * wrapped summary on every read.
 */
using VelnoZo.Servisler.Finans;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Döviz kurları listesindeki bir satır.</summary>
public sealed record DovizSatiri(DovizOzeti Kur)
{
    public string Kod => Kur.Kod;
    /// <summary>
    /// The rate is stored scaled by 10000. For example, 345678 becomes 34.5678, shown with four
    /// decimals using Bicim.Tr. A zero or negative rate shows a dash.
    /// </summary>
    public string KurMetni => Kur.Kur <= 0 ? "—" : (Kur.Kur / 10000m).ToString("N4", Bicim.Tr) + " ₺";
    public string KaynakMetni => Kur.ElleSabit ? "Elle sabit" : Kur.Kaynak;
    /// <summary>
    /// DateTime.MinValue marks a rate that has never been fetched.
    /// </summary>
    public string ZamanMetni => Kur.KurZamani == DateTime.MinValue ? "henüz alınmadı" : YonetimBicim.Tarih(Kur.KurZamani);
    public bool ElleSabit => Kur.ElleSabit;
}

/// <summary>Banka hesapları listesindeki bir satır.</summary>
public sealed record BankaSatiri(BankaHesabiOzeti Hesap)
{
    public string Ad => Hesap.Ad;
    public string Banka => Hesap.Banka;
    /// <summary>
    /// Splits the IBAN into groups of four, and the last group may be shorter. For example, 26
    /// characters give (26+3)/4 = 7 groups, the last with 2 characters.
    /// </summary>
    public string IbanMetni => Hesap.Iban is null ? "—" : string.Join(' ', Enumerable.Range(0, (Hesap.Iban.Length + 3) / 4)
        .Select(k => Hesap.Iban.Substring(k * 4, Math.Min(4, Hesap.Iban.Length - k * 4))));
    /// <summary>
    /// The currency code is appended only for non-TRY accounts.
    /// </summary>
    public string BakiyeMetni => Bicim.Para(Hesap.Bakiye) + (Hesap.ParaBirimi == "TRY" ? "" : $" ({Hesap.ParaBirimi})");
    public string DurumMetni => Hesap.Aktif ? "Aktif" : "Pasif";
}

/// <summary>Gider defterindeki bir satır.</summary>
public sealed record GiderSatiri(GiderOzeti Gider)
{
    /// <summary>
    /// Keeps the first ten characters of the formatted date, so a shorter string would throw.
    /// </summary>
    public string TarihMetni => YonetimBicim.Tarih(Gider.Tarih)[..10];
    public string Kategori => Gider.Kategori;
    public string Aciklama => Gider.Aciklama;
    public string TutarMetni => Bicim.Para(Gider.Tutar);
    /// <summary>
    /// A null account name means the expense was paid from cash.
    /// </summary>
    public string HesapMetni => Gider.BankaHesabiAdi ?? "Kasa / nakit";
}

/// <summary>
/// Yoğunluk grafiğinde bir çubuk: fiş sayısı, ciro ve çubuk yüksekliğini
/// belirleyen oran (<see cref="Oran"/>); en yoğun dilim ayrıca işaretlenir.
/// </summary>
public sealed record YogunlukCubugu(string Etiket, int FisSayisi, long Ciro, double Oran, bool EnYogun)
{
    public string AltMetin => FisSayisi == 0 ? "—" : $"{FisSayisi} fiş · {Bicim.Para(Ciro)}";
    /// <summary>
    /// Scales Oran to a 160-unit height with a floor of 2, so 0.5 gives 80 and 0 gives 2.
    /// </summary>
    public double Yukseklik => Math.Max(2, Oran * 160);
}
