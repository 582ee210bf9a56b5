/*
 * Wraps service-side summaries of tables, takeaway orders and reservations in records that turn
 * them into display text for the POS screen. Every property is computed on each read, so the text
 * follows the current state of the wrapped summary. Stored times are treated as UTC and converted
 * either to the machine's local zone or to a supplied zone. MasaDugmesi asks MasaPlani for the
 * table's status, using an injectable clock.
 */
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;
using System;
using System.Linq;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>
/// POS ekranındaki sekme ve düğmelerin aldığı saf modeller.
/// </summary>
public sealed record KategoriSekmesi(Guid? KategoriId, string Ad, string Renk, bool Favoriler = false)
{
    public override string ToString() => Ad;
}

public sealed record MasaAlaniSekmesi(
    Guid? AlanId, string Ad, int MasaSayisi, int DoluSayisi, bool Tumu = false)
{
    /// <summary>
    /// For example, Ad "Bahçe" with 3 of 10 tables occupied gives "Bahçe (3/10)", and with none
    /// occupied gives "Bahçe (10)".
    /// </summary>
    public string Etiket => DoluSayisi > 0
        ? $"{Ad} ({DoluSayisi}/{MasaSayisi})"
        : $"{Ad} ({MasaSayisi})";

    public override string ToString() => Ad;
}

public sealed record MasaDugmesi(
    MasaOzeti Masa, DateTime SimdiUtc = default, TimeSpan? RezervasyonOnSure = null)
{
    /// <summary>
    /// A default SimdiUtc means the live clock is used. Passing a fixed time makes Durum and
    /// AltMetin repeatable.
    /// </summary>
    private DateTime Simdi => SimdiUtc == default ? DateTime.UtcNow : SimdiUtc;

    public int No => Masa.No;
    public string Ad => Masa.Ad;
    public string AlanAdi => Masa.AlanAdi;
    public bool Dolu => Masa.Dolu;
    /// <summary>
    /// When no reservation lead time is given, two hours is passed to MasaPlani.Durum.
    /// </summary>
    public MasaPlanDurumu Durum => MasaPlani.Durum(Masa, Simdi, RezervasyonOnSure ?? TimeSpan.FromHours(2));
    public bool HesapIstendi => Durum == MasaPlanDurumu.HesapIstendi;
    public bool Rezerveli => Durum == MasaPlanDurumu.Rezerveli;

    /// <summary>
    /// Any status not listed here, including Bos, falls back to "Boş".
    /// </summary>
    public string DurumMetni => Durum switch
    {
        MasaPlanDurumu.HesapIstendi => "Hesap · " + Bicim.Para(Masa.AcikKalan),
        MasaPlanDurumu.Dolu => Bicim.Para(Masa.AcikKalan),
        MasaPlanDurumu.Rezerveli => "Rezerveli",
        _ => "Boş"
    };

    public string AltMetin
    {
        get
        {
            // Blank parts are dropped before joining, so a missing nickname leaves only the
            // elapsed time, with no stray separator.
            if (Masa.Dolu)
            {
                return string.Join(" · ",
                    new[] { MasaPlani.SureMetni(Masa.AcilisZamani, Simdi), Masa.MusteriTakmaAdi }
                        .Where(x => !string.IsNullOrWhiteSpace(x)));
            }

            // This needs both the Rezerveli status and an attached reservation. Zaman is marked as
            // UTC whatever its stored Kind.
            if (Rezerveli && Masa.Rezervasyon is { } r)
            {
                var yerel = TimeZoneInfo.ConvertTimeFromUtc(
                    DateTime.SpecifyKind(r.Zaman, DateTimeKind.Utc), TimeZoneInfo.Local);
                return $"{yerel:HH:mm} · {r.MusteriAdi} ({r.KisiSayisi})";
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Reading this builds AltMetin again.
    /// </summary>
    public bool AltMetinVar => AltMetin.Length > 0;
}

/// <summary>Gel-al durum şeridindeki bir sipariş özeti.</summary>
public sealed record GelAlDurumSatiri(GelAlDurumu Siparis)
{
    public string Baslik => Siparis.Baslik;
    public bool HazirMi => Siparis.Durum == VelnoZo.Data.Varliklar.SiparisHazirlikDurumu.Hazir;
    public string DurumMetni => (HazirMi ? "Hazır" : "Hazırlanıyor") + (Siparis.Odendi ? " · ödendi" : " · ödeme bekliyor");
    public string SaatMetni => DateTime.SpecifyKind(Siparis.AcilisZamani, DateTimeKind.Utc)
        .ToLocalTime().ToString("HH:mm", Bicim.Tr);
}

/// <summary>Açık bir gel-al/paket siparişinin kısa özeti.</summary>
public sealed record PaketSiparisDugmesi(PaketSiparisOzeti Siparis)
{
    public string Baslik => Siparis.Baslik;
    /// <summary>
    /// A null phone number leaves only the opening time.
    /// </summary>
    public string Ayrinti => (Siparis.MusteriTelefon is { } tel ? tel + " · " : string.Empty)
        + DateTime.SpecifyKind(Siparis.AcilisZamani, DateTimeKind.Utc).ToLocalTime().ToString("HH:mm");
    public string KalanMetni => Bicim.Para(Siparis.Kalan);
    public bool PaketMi => Siparis.Kanal == VelnoZo.Data.Varliklar.SatisKanali.Paket;
}

/// <summary>Rezervasyon listesindeki bir satır.</summary>
public sealed record RezervasyonSatiri(RezervasyonOzeti Ozet, TimeZoneInfo SaatDilimi)
{
    public string MusteriAdi => Ozet.MusteriAdi;
    /// <summary>
    /// Converts to the supplied SaatDilimi, not the machine's local zone.
    /// </summary>
    public string SaatMetni => TimeZoneInfo.ConvertTimeFromUtc(
            DateTime.SpecifyKind(Ozet.Zaman, DateTimeKind.Utc), SaatDilimi)
        .ToString("dd.MM HH:mm", Bicim.Tr);
    public string Ayrinti => $"{Ozet.KisiSayisi} kişi" + (Ozet.MasaNo is { } v ? $" · Masa {v}" : string.Empty)
        + (string.IsNullOrWhiteSpace(Ozet.Telefon) ? string.Empty : " · " + Ozet.Telefon);
}
