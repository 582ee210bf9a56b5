/*
 * Turns a shift report model into a list of text lines, one string per line, laid out for a
 * 42-column screen or receipt. Olustur walks the report top to bottom: header and times, sales
 * totals, payment, channel and VAT breakdowns, cash movements and collections, then a cash section
 * ending with the count difference. Lines are appended in a fixed order. Cizgi, Ortala and Satir
 * shape separators, centered titles and label/value pairs. Channel, cash movement, collection and
 * denomination sections are skipped when their lists are empty, while the payment and VAT headings
 * always appear.
 */
using VelnoZo.Servisler.Vardiyalar;
using VelnoZo.Sunum.Fisler;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.Raporlar;

/// <summary>
/// Z/X raporunu <b>aynı satır modeli</b>nden 42 sütunluk fiş/ekran metnine indirger
/// (Z raporu modalı + termal fiş + yazdır tek kaynak).
/// </summary>
public static class RaporMetniOlusturucu
{
    /// <summary>
    /// Single width used by all three helpers; longer content is neither cut nor wrapped.
    /// </summary>
    private const int Genislik = 42;

    public static IReadOnlyList<string> Olustur(ZRaporu r)
    {
        var s = new List<string>
        {
            Ortala(r.Kapali ? "Z RAPORU" : "X RAPORU (ARA RAPOR)"),
            Ortala($"{r.KasaKodu} · {r.KasaAdi}"),
            Cizgi(),
            Satir("Açılış", r.AcilisZamani.ToLocalTime().ToString("dd.MM.yyyy HH:mm", Bicim.Tr)),
            Satir("Açan", r.AcanPersonel),
        };
        if (r.KapanisZamani is { } kz)
        {
            // The closing time is marked as UTC with SpecifyKind before conversion to local time,
            // while the opening time is converted as it stands.
            s.Add(Satir("Kapanış", DateTime.SpecifyKind(kz, DateTimeKind.Utc).ToLocalTime().ToString("dd.MM.yyyy HH:mm", Bicim.Tr)));
        }
        if (r.KapatanPersonel != null)
        {
            s.Add(Satir("Kapatan", r.KapatanPersonel));
        }
        s.Add(Cizgi());
        s.Add(Satir($"Satış ({r.Satislar.FisSayisi} fiş) brüt", Bicim.Para(r.Satislar.Brut)));
        s.Add(Satir("İndirim", Bicim.Para(r.Satislar.Indirim)));
        s.Add(Satir("Satış toplamı", Bicim.Para(r.Satislar.Toplam)));
        s.Add(Satir($"İade ({r.Iadeler.FisSayisi} fiş)", Bicim.Para(r.Iadeler.Toplam)));
        // The cancelled-receipt line appears only when at least one receipt was cancelled.
        if (r.Satislar.IptalFisSayisi > 0)
        {
            s.Add(Satir("İptal fiş sayısı",
                r.Satislar.IptalFisSayisi.ToString(Bicim.Tr)));
        }
        s.Add(Satir("NET CİRO", Bicim.Para(r.NetCiro)));
        s.Add(Cizgi());
        s.Add("ÖDEME DAĞILIMI");
        foreach (var o in r.OdemeDagilimi)
        {
            s.Add(Satir("  " + FisVerisiOlusturucu.OdemeTuruAdi(o.Tur), Bicim.Para(o.Net)));
        }
        if (r.KanalDagilimi.Count > 0)
        {
            s.Add(Cizgi());
            s.Add("KANAL DAĞILIMI");
            foreach (var k in r.KanalDagilimi)
            {
                s.Add(Satir($"  {k.Ad} ({k.FisSayisi} fiş)", Bicim.Para(k.Net)));
            }
        }
        s.Add(Cizgi());
        s.Add("KDV DAĞILIMI");
        foreach (var k in r.KdvOzeti)
        {
            // The stored rate is divided by 100 and printed with at most two decimals, e.g. 1800
            // becomes %18. The matrah and VAT amounts share one value column, separated by " / ".
            s.Add(Satir($"  %{k.Oran / 100m:0.##} matrah / KDV",
                Bicim.Para(k.Matrah) + " / " + Bicim.Para(k.Kdv)));
        }
        if (r.KasaHareketleri.Count > 0)
        {
            s.Add(Cizgi());
            s.Add("KASA HAREKETLERİ");
            foreach (var h in r.KasaHareketleri)
            {
                s.Add(Satir($"  {h.Tur} ({h.Adet})", Bicim.Para(h.Toplam)));
            }
        }
        if (r.CariTahsilatlar.Count > 0)
        {
            s.Add(Cizgi());
            s.Add("CARİ TAHSİLATLAR");
            foreach (var c in r.CariTahsilatlar)
            {
                s.Add(Satir($"  {FisVerisiOlusturucu.OdemeTuruAdi(c.Tur)} ({c.Adet})",
                    Bicim.Para(c.Toplam)));
            }
        }
        s.Add(Cizgi());
        s.Add("NAKİT");
        s.Add(Satir("  Açılış nakdi", Bicim.Para(r.Nakit.AcilisNakdi)));
        s.Add(Satir("  Nakit satış", Bicim.Para(r.Nakit.NakitSatis)));
        s.Add(Satir("  Nakit iade", Bicim.Para(r.Nakit.NakitIade)));
        s.Add(Satir("  Kasa girişleri", Bicim.Para(r.Nakit.KasaGirisleri)));
        s.Add(Satir("  Kasa çıkışları", Bicim.Para(r.Nakit.KasaCikislari)));
        s.Add(Satir("  Nakit tahsilat", Bicim.Para(r.Nakit.NakitTahsilat)));
        s.Add(Satir("  Beklenen nakit", Bicim.Para(r.Nakit.BeklenenNakit)));
        // When the stored expected cash disagrees with the figure recomputed from records, a
        // warning line is added that shows the recomputed amount. It is appended as-is, without
        // Satir alignment.
        if (!r.Nakit.Tutarli)
        {
            s.Add("  ! Kayıtlardan hesaplanan: " + Bicim.Para(r.Nakit.HesaplananBeklenen) + " (TUTARSIZ)");
        }
        if (r.Nakit.SayilanNakit is { } sn)
        {
            s.Add(Satir("  Sayılan nakit", Bicim.Para(sn)));
        }
        if (r.SayimDokumu.Count > 0)
        {
            s.Add("  SAYIM DÖKÜMÜ (KÜPÜR)");
            foreach (var c in r.SayimDokumu)
            {
                s.Add(Satir($"    {Kupurler.Ad(c.Deger)} × {c.Adet}", Bicim.Para(c.Toplam)));
            }
        }
        if (r.Nakit.Fark is { } fark)
        {
            // The sign picks the label (negative means shortage, positive means surplus, zero
            // gives "Fark"), and the absolute value is printed, so -12.50 shows as a shortage of
            // 12.50.
            s.Add(Satir(fark < 0 ? "  Kasa açığı" : fark > 0 ? "  Kasa fazlası" : "  Fark",
                Bicim.Para(Math.Abs(fark))));
        }
        return s;
    }

    private static string Cizgi() => new('-', Genislik);

    private static string Ortala(string metin) =>
        metin.Length < Genislik ? metin.PadLeft((Genislik + metin.Length) / 2) : metin;

    private static string Satir(string sol, string sag)
    {
        // Fills the gap so the value ends at column 42, e.g. a 7-char label and 10-char value get
        // 25 spaces. If they do not fit, one space is forced and the line runs past the width.
        var bosluk = Genislik - sol.Length - sag.Length;
        return bosluk < 1 ? sol + " " + sag : sol + new string(' ', bosluk) + sag;
    }
}
