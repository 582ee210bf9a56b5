/*
 * Backs a cash count dialog: the constructor builds one KupurSatiri per value in
 * Kupurler.Degerler, and each row turns its typed count into a line total. Any row change
 * re-raises ToplamMetni, whose sum is recomputed from all rows on each read. Onayla and Vazgec
 * both raise KapatmaIstendi, so a listener must read Sonuc to tell a confirmed count (a list) from
 * a cancel (null).
 */
using System.Collections.ObjectModel;
using System.Windows;
using VelnoZo.Servisler.Vardiyalar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Sayılan TL banknotu/madeni paranın bir satırı.</summary>
public sealed partial class KupurSatiri : ObservableObject
{
    public KupurSatiri(long deger) => Deger = deger;

    public long Deger { get; }

    public string Ad => Kupurler.Ad(Deger);

    [ObservableProperty, NotifyPropertyChangedFor(nameof(Adet), nameof(Toplam), nameof(ToplamMetni))]
    private string _adetMetni = string.Empty;

    /// <summary>
    /// Whitespace is trimmed, and empty, non-numeric, out-of-range, zero or negative text all count
    /// as 0, so " 3 " gives 3 and "-2" gives 0.
    /// </summary>
    public int Adet => int.TryParse(AdetMetni.Trim(), out var a) && a > 0 ? a : 0;

    public long Toplam => Deger * Adet;

    public string ToplamMetni => Bicim.Para(Toplam);
}

/// <summary>Nakit sayımı: banknotları sayıp toplamı sayıma gönderir. Sonuç
/// null ise vazgeçilmiştir.</summary>
public sealed partial class KupurSayimViewModel : ObservableObject
{
    public KupurSayimViewModel(string baslik)
    {
        Baslik = baslik;
        foreach (var deger in Kupurler.Degerler)
        {
            var satir = new KupurSatiri(deger);
            satir.PropertyChanged += (_, _) => OnPropertyChanged(nameof(ToplamMetni));
            Satirlar.Add(satir);
        }
    }

    public string Baslik { get; }
    public ObservableCollection<KupurSatiri> Satirlar { get; } = [];

    public long Toplam => Satirlar.Sum(s => s.Toplam);
    public string ToplamMetni => Bicim.Para(Toplam);

    /// <summary>Onaylanınca sayılan kupürler; vazgeçilirse null.</summary>
    public IReadOnlyList<KupurSayimi>? Sonuc { get; private set; }

    public event EventHandler? KapatmaIstendi;

    [RelayCommand]
    public void Onayla()
    {
        // Rows with a count of 0 are dropped, so if nothing was counted Sonuc is an empty list,
        // which is still distinct from the null set on cancel.
        Sonuc = Satirlar.Where(s => s.Adet > 0)
            .Select(s => new KupurSayimi(s.Deger, s.Adet)).ToList();
        KapatmaIstendi?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    public void Vazgec()
    {
        Sonuc = null;
        KapatmaIstendi?.Invoke(this, EventArgs.Empty);
    }
}
