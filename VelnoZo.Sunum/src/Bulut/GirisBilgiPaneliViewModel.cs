/*
 * Fills the login info panel from IKasaDestek.GirisPaneliAsync. On each load the two collections
 * are cleared and refilled, and the empty flags, the badge count and the status text all come from
 * the same result. An offline result reports the date of the stored data in the status. Any
 * failure other than cancellation only sets a generic status message.
 */
using System.Collections.ObjectModel;
using VelnoZo.BulutIstemci;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Bulut;

/// <summary>Giriş ekranındaki bilgi paneli: buluttan gelen (önbellekli okuma) güncelleme notları,
/// kurucu mesajları ve yeni destek yanıtları.</summary>
public sealed partial class GirisBilgiPaneliViewModel : ObservableObject
{
    private readonly IKasaDestek _destek;

    public GirisBilgiPaneliViewModel(IKasaDestek destek)
    {
        _destek = destek;
        GuncellemeNotlari = new ObservableCollection<NotSatiri>();
        KurucuMesajlari = new ObservableCollection<NotSatiri>();
    }

    public ObservableCollection<NotSatiri> GuncellemeNotlari { get; }
    public ObservableCollection<NotSatiri> KurucuMesajlari { get; }

    /// <summary>
    /// Changing Durum also raises DurumVar, so the status area's visibility follows the text.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DurumVar))]
    private string _durum = string.Empty;

    /// <summary>
    /// The badge properties are computed, so they refresh only through this notification when the
    /// count changes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DestekRozetiVar), nameof(DestekRozetMetni))]
    private int _destekYeniYanit;

    [ObservableProperty]
    private bool _notYok = true;

    [ObservableProperty]
    private bool _mesajYok = true;

    public bool DurumVar => !string.IsNullOrEmpty(Durum);
    public bool DestekRozetiVar => DestekYeniYanit > 0;
    public string DestekRozetMetni => DestekYeniYanit > 0 ? $"{DestekYeniYanit} yeni yanıt" : string.Empty;

    [RelayCommand]
    public async Task YukleAsync()
    {
        try
        {
            var sonuc = await _destek.GirisPaneliAsync();
            GuncellemeNotlari.Clear();
            foreach (var n in sonuc.Veri.GuncellemeNotlari)
            {
                GuncellemeNotlari.Add(new NotSatiri(
                    $"VelnoZo {n.Surum} · {Tarih(n.YayinUtc)}{(n.Zorunlu ? " · zorunlu" : "")}",
                    string.IsNullOrWhiteSpace(n.Notlar) ? "Yenilik notu girilmedi." : n.Notlar));
            }
            KurucuMesajlari.Clear();
            foreach (var m in sonuc.Veri.KurucuMesajlari)
            {
                KurucuMesajlari.Add(new NotSatiri($"{m.Baslik} · {Tarih(m.OlusturmaUtc)}", m.Mesaj));
            }
            // The flags are set after refilling, so they describe the rows just loaded.
            NotYok = GuncellemeNotlari.Count == 0;
            MesajYok = KurucuMesajlari.Count == 0;
            DestekYeniYanit = sonuc.Veri.DestekYeniYanit;
            // Offline with a ZamanUtc value shows that date. Offline without one says nothing is
            // stored yet. Online clears the status.
            Durum = sonuc.Cevrimdisi
                ? (sonuc.ZamanUtc is { } z ? "Çevrimdışı — " + Tarih(z) + " tarihli kayıtlı bilgi" : "Çevrimdışı — henüz kayıtlı bilgi yok")
                : string.Empty;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Durum = "Bilgiler alınamadı.";
        }
    }

    private static string Tarih(DateTime utc)
    {
        // Forces the Kind to Utc so that ToLocalTime always converts, even when the value arrived
        // marked Local or Unspecified.
        var yerel = DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
        return yerel.ToString("dd.MM.yyyy", Sunum.Ortak.Bicim.Tr);
    }

    public sealed record NotSatiri(string Baslik, string Metin);
}
