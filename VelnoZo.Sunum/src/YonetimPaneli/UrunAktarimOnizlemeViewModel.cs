/*
 * Presents a finished product-import preview in a dialog and records whether the user accepted it.
 * The constructor stores the preview and builds the title from the file name, and the other
 * properties derive the summary, warnings and flags from that preview. Both commands set Onaylandi
 * and then raise KapatIstendi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelnoZo.Ortak.Aktarim;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Ürün içe aktarımının ön izleme penceresi ViewModel'i. Pencere yalnızca
/// sonucu gösterir: satırlar kaç yeni/güncel/değişiksiz/hatalı, dosya
/// genelinde kaç uyarı var.
/// </summary>
public sealed partial class UrunAktarimOnizlemeViewModel : ObservableObject
{
    public UrunAktarimOnizlemeViewModel(AktarimOnizlemesi onizleme, string dosyaAdi)
    {
        Onizleme = onizleme;
        Baslik = $"İçe aktarım önizlemesi · {dosyaAdi}";
    }

    /// <summary>İçe aktarım onaylandı mı? (pencere kapanınca okunur)</summary>
    public bool Onaylandi { get; private set; }

    public AktarimOnizlemesi Onizleme { get; }
    public IReadOnlyList<AktarimOnizlemeSatiri> Satirlar => Onizleme.Satirlar;
    public event EventHandler? KapatIstendi;

    public string Baslik { get; }
    /// <summary>
    /// The unchanged count comes from scanning the rows by status. For example, 3 new, 1 update, 2
    /// unchanged, 0 failed and no file errors gives "3 yeni · 1 güncellenecek · 2 değişiksiz · 0
    /// hatalı".
    /// </summary>
    public string Ozet =>
        $"{Onizleme.Yeni} yeni · {Onizleme.Guncellenecek} güncellenecek · " +
        $"{Onizleme.Satirlar.Count(s => s.Durum == AktarimDurumu.Degisiksiz)} değişiksiz · " +
        $"{Onizleme.Hatali} hatalı" +
        (Onizleme.DosyaHatalari.Count > 0 ? $" · {Onizleme.DosyaHatalari.Count} dosya uyarısı" : string.Empty);
    public string DosyaUyarilari => string.Join(Environment.NewLine, Onizleme.DosyaHatalari);
    public bool DosyaUyarisiVar => Onizleme.DosyaHatalari.Count > 0;
    /// <summary>
    /// This gates Uygula, so a preview with only unchanged or failed rows cannot be applied.
    /// </summary>
    public bool UygulanabilirMi => Onizleme.Yeni + Onizleme.Guncellenecek > 0;

    [RelayCommand(CanExecute = nameof(UygulanabilirMi))]
    public void Uygula()
    {
        Onaylandi = true;
        // Onaylandi is set before the event, so close handlers read the final value.
        KapatIstendi?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    public void Vazgec()
    {
        Onaylandi = false;
        KapatIstendi?.Invoke(this, EventArgs.Empty);
    }
}
