/*
 * Backs the help section of the admin panel. The first load and every change to the search text
 * run a synchronous search of the help centre for the business audience. Each search refills the
 * bound result list, sets a summary line and picks a selected article. The selected article drives
 * the numbered step text and the selection flag. The support command sends the support opener in
 * the shared context a label that includes the selected article's title when there is one.
 */
using System.Collections.ObjectModel;
using VelnoZo.Ortak.Yardim;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Ortak;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Yönetim panelindeki Yardım bölümü. Arama:
/// YardimMerkezi.Ara(metin, YardimKitlesi.Isletme).
/// </summary>
public sealed partial class YardimViewModel : YonetimBolumu
{
    public ObservableCollection<YardimMakalesi> Sonuclar { get; } = [];

    [ObservableProperty]
    private string _aramaMetni = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(AdimMetni), nameof(MakaleSecili))]
    private YardimMakalesi? _seciliMakale;

    [ObservableProperty]
    private string _sonucMetni = string.Empty;

    public YardimViewModel(YonetimBaglami baglam) : base(baglam) { }

    public override string Baslik => "Yardım";

    public bool MakaleSecili => SeciliMakale is not null;

    /// <summary>Destek penceresinin açılıp açılamayacağı.</summary>
    public bool DestekAcilabilir => Baglam.DestekAc is not null;

    /// <summary>Yönetimden destek penceresini açar.</summary>
    [RelayCommand]
    private void DestekTalebi()
        => Baglam.DestekAc?.Invoke($"Yönetim → Yardım{(SeciliMakale is null ? string.Empty : $" ({SeciliMakale.Baslik})")}");

    /// <summary>
    /// Steps are numbered from 1 and separated by a blank line, so steps "A" and "B" give "1. A",
    /// an empty line, then "2. B".
    /// </summary>
    public string AdimMetni => SeciliMakale is null
        ? string.Empty
        : string.Join(Environment.NewLine + Environment.NewLine,
            SeciliMakale.Adimlar.Select((a, i) => $"{i + 1}. {a}"));

    /// <summary>
    /// Loading is only the first search with the current text, so the returned task is already
    /// complete.
    /// </summary>
    public override Task YukleAsync()
    {
        Ara();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Generated change hook: each new value of AramaMetni reruns the search straight away.
    /// </summary>
    partial void OnAramaMetniChanged(string value) => Ara();

    private void Ara()
    {
        // Önceki seçili makaleyi koduyla hatırla; filtreleme sonrası
        // gelen örnek önceki referansla aynı olmayabilir.
        string? onceki = SeciliMakale?.Kod;
        Sonuclar.Clear();
        foreach (YardimMakalesi m in YardimMerkezi.Ara(AramaMetni, YardimKitlesi.Isletme))
            Sonuclar.Add(m);

        // A blank search shows the total topic count. Otherwise it shows a no-result hint or the
        // hit count.
        SonucMetni = string.IsNullOrWhiteSpace(AramaMetni)
            ? $"{Sonuclar.Count} konu"
            : Sonuclar.Count == 0
                ? "Sonuç yok. Farklı bir kelime deneyin (ör. iade, yazıcı, döviz)."
                : $"{Sonuclar.Count} sonuç";
        // Keeps the article with the same code if it is still listed, otherwise takes the first
        // result. With no results the selection becomes null, which empties AdimMetni and makes
        // MakaleSecili false.
        SeciliMakale = Sonuclar.FirstOrDefault(m => m.Kod == onceki) ?? Sonuclar.FirstOrDefault();
    }
}
