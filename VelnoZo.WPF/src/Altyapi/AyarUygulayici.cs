/*
 * Applies live settings to the running WPF application: theme dictionary, a row-height resource, a
 * window scale factor and printer options. Baslat hooks every window's Loaded event and the
 * settings publisher, then applies the current values once. Later changes are marshalled onto the
 * UI dispatcher before Uygula runs. Cached theme and scale values let repeated calls with
 * unchanged settings skip swapping dictionaries and walking windows.
 */
using System.Windows;
using System.Windows.Media;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.WPF.Tema;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Tema, ölçek, satır yüksekliği ve yazıcı ayarlarını anında uygular; renkler kaynak sözlüğüyle, ölçek LayoutTransform ile.</summary>
internal sealed class AyarUygulayici
{
    private readonly AyarYayini _yayin;
    private readonly DegistirilebilirFisYazici _yazici;
    /// <summary>
    /// Null until the first apply, so the first Uygula call always loads a theme dictionary.
    /// </summary>
    private bool? _koyu;
    /// <summary>
    /// Starts at 1.0, so a first scale of 1 touches no window here; new windows still get the
    /// identity transform through the Loaded hook.
    /// </summary>
    private double _olcek = 1.0;

    public AyarUygulayici(AyarYayini yayin, DegistirilebilirFisYazici yazici)
    {
        _yayin = yayin;
        _yazici = yazici;
    }

    public void Baslat()
    {
        // Yeni açılan her pencereye geçerli ölçek uygulanır.
        EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent,
            new RoutedEventHandler((s, _) => { if (s is Window w) OlcekUygula(w); }));
        // Resources and windows may only be touched on the UI thread, and the change event may be
        // raised elsewhere.
        _yayin.Degisti += (_, d) => Application.Current?.Dispatcher.Invoke(() => Uygula(d));
        Uygula(_yayin.Guncel);
    }

    public void Uygula(AyarDegerleri d)
    {
        // Nothing is applied, and no cached state changes, when there is no Application instance.
        if (Application.Current is not { } uyg) return;
        if (_koyu != d.KoyuTema)
        {
            _koyu = d.KoyuTema;
            var kaynaklar = uyg.Resources.MergedDictionaries;
            var yeni = new ResourceDictionary { Source = new Uri(d.KoyuTema ? "Tema/DarkTheme.xaml" : "Tema/LightTheme.xaml", UriKind.Relative) };
            // The current theme dictionary is found by source path and replaced at the same index,
            // keeping merge order. If none matches, the new one goes first, so later dictionaries
            // override its keys.
            var eski = kaynaklar.FirstOrDefault(s => s.Source?.OriginalString.Contains("Theme.xaml", StringComparison.Ordinal) == true
                || s.Source?.OriginalString.Contains("Renkler.xaml", StringComparison.Ordinal) == true);
            if (eski != null) kaynaklar[kaynaklar.IndexOf(eski)] = yeni; else kaynaklar.Insert(0, yeni);
            foreach (Window w in uyg.Windows) KoyuPencere.Uygula(w);
        }
        uyg.Resources["SatirYuksekligi"] = d.SatirYuksekligi;
        // The 0.001 tolerance keeps tiny floating-point differences from reapplying transforms to
        // every window.
        if (Math.Abs(_olcek - d.OlcekCarpani) > 0.001)
        {
            _olcek = d.OlcekCarpani;
            foreach (Window w in uyg.Windows) OlcekUygula(w);
        }
        // Printer options are forwarded on every change; the printer wrapper rebuilds itself only
        // when the mapped options differ.
        _yazici?.Uygula(d);
    }

    private void OlcekUygula(Window w)
    {
        // Ölçek pencere içeriğine LayoutTransform ile uygulanır; ölçek 1 iken dönüşüm kaldırılır.
        if (w.Content is FrameworkElement fe)
            fe.LayoutTransform = Math.Abs(_olcek - 1.0) < 0.001 ? Transform.Identity : new ScaleTransform(_olcek, _olcek);
    }
}
