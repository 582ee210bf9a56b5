/*
 * Builds the discount summary texts for the sale screen and the commands that edit or clear
 * discounts. The properties combine receipt discount, points, coupon, stamp card, campaign lines
 * and complimentary lines into text for the customer. IndirimiSil resets only the receipt discount
 * and the complimentary flags, then recalculates totals.
 */
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel
{
    public bool IndirimVar => IndirimToplam > 0;

    /// <summary>
    /// Sums only lines with an active campaign; this picks the campaign wording below.
    /// </summary>
    public long KampanyaKazanci => Satirlar.Where(s => s.KampanyaVar).Sum(s => s.KampanyaIndirimi);

    /// <summary>
    /// Empty when IndirimToplam is zero; otherwise the full IndirimToplam is shown, even if
    /// campaigns make up only part of it.
    /// </summary>
    public string MusteriKazanciMetni =>
        IndirimToplam > 0
            ? (KampanyaKazanci > 0
                    ? "Kampanyalarla kazancınız: "
                    : "İndiriminiz: ") + Bicim.Para(IndirimToplam)
            : string.Empty;

    public string IndirimAciklamasi
    {
        get
        {
            var parcalar = new List<string>();
            if (FisIndirimi > 0) parcalar.Add($"Fiş indirimi {Bicim.Para(FisIndirimi)}");
            if (PuanKullanimi > 0) parcalar.Add($"Puan {Bicim.Para(PuanKullanimi)}");
            // Coupon and stamp entries need a positive amount and a loaded object, because their
            // text uses its code or name.
            if (KuponIndirimi > 0 && _kupon is not null) parcalar.Add($"Kupon {_kupon.Kod} {Bicim.Para(KuponIndirimi)}");
            if (DamgaIndirimi > 0 && _damgaKarti is not null) parcalar.Add($"{_damgaKarti.Ad}: 1 bedava");
            var kampanyaSayisi = Satirlar.Count(s => s.KampanyaVar && s.KampanyaIndirimi > 0);
            if (kampanyaSayisi > 0) parcalar.Add($"{kampanyaSayisi} kampanya");
            var ikramSayisi = Satirlar.Count(s => s.Ikram);
            if (ikramSayisi > 0) parcalar.Add($"{ikramSayisi} ikram");

            // With no parts the text invites a first tap; otherwise the parts are joined with " ·
            // " and end with the edit hint.
            return parcalar.Count == 0
                ? "Dokunun: indirim uygula"
                : string.Join(" · ", parcalar) + " · dokunun: düzenle";
        }
    }

    [RelayCommand]
    private Task IndirimDuzenleAsync() => IndirimGirAsync();

    /// <summary>
    /// Because this reads IndirimVar, the command is disabled while IndirimToplam is zero.
    /// </summary>
    private bool IndirimSilinebilirMi() => IndirimVar;

    /// <summary>Fiş indirimini ve tüm satırlardaki ikramı kaldırır; sepetteki ürünler kalır.</summary>
    [RelayCommand(CanExecute = nameof(IndirimSilinebilirMi))]
    private void IndirimiSil()
    {
        var fis = FisIndirimi;
        var ikramlar = Satirlar.Where(s => s.Ikram).ToList();
        // Points, coupon, stamp and campaign discounts are not removed here, so a discount that
        // comes only from them returns silently.
        if (fis == 0 && ikramlar.Count == 0) return;

        FisIndirimi = 0;
        foreach (var satir in ikramlar) satir.Ikram = false;
        // Totals are recalculated once, after both resets.
        ToplamlariHesapla();

        var silinenler = new List<string>();
        if (fis > 0) silinenler.Add($"fiş indirimi ({Bicim.Para(fis)})");
        if (ikramlar.Count > 0) silinenler.Add($"{ikramlar.Count} ikram");
        Bildir(
            $"İndirim silindi: {string.Join(" ve ", silinenler)} kaldırıldı.",
            MesajTuru.Bilgi);
    }
}
