/*
 * Lists the parked carts of one till and lets the user pick one in a dialog-style view. YukleAsync
 * reads the summaries through the held-receipt service on a fresh context. It converts each UTC
 * time to the time provider's local zone, preselects the first row and sets a count message. Sec
 * stores the selected row in Secilen and Vazgec clears it; both raise KapatmaIstendi, so the view
 * closes and Secilen is read afterwards.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.OnKasa;

/// <summary>Bekletilen fişin liste satırı.</summary>
public sealed record BekleyenFisSatiri(BekleyenFisOzeti Ozet, DateTime YerelZaman)
{
    /// <summary>
    /// A blank or whitespace description is shown as "(etiketsiz)".
    /// </summary>
    public string Baslik => string.IsNullOrWhiteSpace(Ozet.Aciklama) ? "(etiketsiz)" : Ozet.Aciklama;
    public string TutarMetni => Bicim.Para(Ozet.ToplamTutar);
    public string ZamanMetni => YerelZaman.ToString("dd.MM HH:mm", Bicim.Tr);
    public string PersonelAdi => Ozet.PersonelAdi;
}

/// <summary>Bu kasada bekletilen sepetler; seçilen fiş <see cref="Secilen"/> ile döner.</summary>
public sealed partial class BekleyenFislerViewModel : ObservableObject
{
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly Guid _kasaId;
    private readonly TimeProvider _zaman;

    public BekleyenFislerViewModel(IDbContextFactory<PosDbContext> fabrika, Guid kasaId, TimeProvider? zaman = null)
    {
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _kasaId = kasaId;
        _zaman = zaman ?? TimeProvider.System;
    }

    public ObservableCollection<BekleyenFisSatiri> Fisler { get; } = [];

    /// <summary>
    /// Each selection change re-evaluates SecCommand, which stays disabled while nothing is
    /// selected.
    /// </summary>
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(SecCommand))]
    private BekleyenFisSatiri? _seciliFis;

    [ObservableProperty]
    private string _mesaj = string.Empty;

    /// <summary>Onaylanan fiş; pencere kapanınca okunur, vazgeçilirse null.</summary>
    public BekleyenFisSatiri? Secilen { get; private set; }

    /// <summary>Görünüm bu olayla pencereyi kapatır.</summary>
    public event EventHandler? KapatmaIstendi;

    public async Task YukleAsync()
    {
        await using var db = await _fabrika.CreateDbContextAsync();
        var liste = await new BekleyenFisServisi(db, _zaman).ListeleAsync(_kasaId);
        // The list is cleared before refilling, so calling YukleAsync again does not duplicate
        // rows.
        Fisler.Clear();
        foreach (var f in liste)
            Fisler.Add(new BekleyenFisSatiri(f, TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(f.ZamanUtc, DateTimeKind.Utc), _zaman.LocalTimeZone)));
        // An empty list leaves SeciliFis null, which disables SecCommand.
        SeciliFis = Fisler.FirstOrDefault();
        Mesaj = Fisler.Count == 0 ? "Bekleyen fiş yok." : $"{Fisler.Count} bekleyen fiş.";
    }

    private bool SecilebilirMi() => SeciliFis is not null;

    [RelayCommand(CanExecute = nameof(SecilebilirMi))]
    private void Sec()
    {
        Secilen = SeciliFis;
        KapatmaIstendi?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    private void Vazgec()
    {
        Secilen = null;
        KapatmaIstendi?.Invoke(this, EventArgs.Empty);
    }
}
