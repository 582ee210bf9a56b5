/*
 * Wraps one ticket summary for binding and builds its item rows once, when the card is created.
 * The view model calls SureyiGuncelle periodically to recompute the elapsed text, the local
 * arrival time and the time status that drives Uyari and Gecikme.
 */
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Data.Varliklar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace VelnoZo.Sunum.Mutfak;

/// <summary>Mutfakta ekranda duran bir fiş.</summary>
public sealed partial class MutfakFisiKarti : ObservableObject
{
    public MutfakFisiKarti(MutfakFisiOzeti ozet)
    {
        Ozet = ozet;
        Kalemler = new ObservableCollection<MutfakKalemSatiri>(
            ozet.Kalemler.Select(k => new MutfakKalemSatiri(k)));
    }

    public MutfakFisiOzeti Ozet { get; }

    public Guid FisId => Ozet.FisId;

    public string Baslik => Ozet.Baslik;

    /// <summary>
    /// Joins whichever of section, staff name and channel are non-blank, so for example section
    /// "Bar", no staff name and a Paket order give "Bar · Paket".
    /// </summary>
    public string AltBaslik => string.Join(" · ",
        new[] { Ozet.Bolum, Ozet.PersonelAdi, KanalAdi }.Where(s => !string.IsNullOrWhiteSpace(s)));

    /// <summary>
    /// Any other channel gives null, which the subtitle filter then drops.
    /// </summary>
    private string? KanalAdi => Ozet.Kanal switch
    {
        SatisKanali.GelAl => "Gel-Al",
        SatisKanali.Paket => "Paket",
        _ => null,
    };

    public string? SiparisNotu => Ozet.SiparisNotu;

    public bool NotVar => !string.IsNullOrWhiteSpace(Ozet.SiparisNotu);

    public ObservableCollection<MutfakKalemSatiri> Kalemler { get; }

    /// <summary>
    /// Uyari and Gecikme are derived from this field, so they are re-notified whenever it changes.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(Uyari), nameof(Gecikme))]
    private MutfakSureDurumu _sureDurumu;

    [ObservableProperty]
    private string _gecenMetni = string.Empty;

    [ObservableProperty]
    private string _saatMetni = string.Empty;

    public bool Uyari => SureDurumu == MutfakSureDurumu.Uyari;

    public bool Gecikme => SureDurumu == MutfakSureDurumu.Gecikme;

    public void SureyiGuncelle(
        DateTime simdiUtc, TimeZoneInfo dilim, int uyari, int gecikme)
    {
        // If the arrival time lies ahead of now, the elapsed time is clamped to zero and shows as
        // 00:00.
        var gecen = simdiUtc - Ozet.GelisZamani;
        if (gecen < TimeSpan.Zero)
        {
            gecen = TimeSpan.Zero;
        }
        // For example, 1 h 5 min 9 s shows as "1:05:09" and 4 min 7 s as "04:07", and hours are
        // not wrapped, so 25 h gives "25:00:00".
        GecenMetni = gecen.TotalHours >= 1
            ? $"{(int)gecen.TotalHours}:{gecen.Minutes:00}:{gecen.Seconds:00}"
            : $"{gecen.Minutes:00}:{gecen.Seconds:00}";
        // SpecifyKind marks the stored value as UTC without shifting it, so ConvertTimeFromUtc
        // accepts it regardless of its original Kind.
        SaatMetni = TimeZoneInfo.ConvertTimeFromUtc(
                DateTime.SpecifyKind(Ozet.GelisZamani, DateTimeKind.Utc), dilim)
            .ToString("HH:mm", Bicim.Tr);
        // The status is computed from the clamped elapsed time using the minute thresholds passed
        // in.
        SureDurumu = MutfakEkraniServisi.SureDurumu(gecen, uyari, gecikme);
    }
}
