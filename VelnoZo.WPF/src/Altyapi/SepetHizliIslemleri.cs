/*
 * Turns a horizontal drag across a basket row in a DataGrid, or a press of that row's menu button,
 * into a context menu of row actions wired to the view model's commands. Basladi records the row
 * under the pointer and the start point on mouse down. Bitti measures the drag on mouse up and
 * opens the menu only when it counts as a swipe. Both handlers share _satir and _baslangic, so
 * Basladi must run first for each gesture. MenuAc selects the row, builds items that run commands
 * with that row as parameter, and keeps MenuAcik true while the menu is open.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VelnoZo.Sunum.HizliSatis;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// HızlıSatis sepet satırı için dokunmatik/fareyle kısayol menüsü: satır yatay çekilince veya "≡"
/// düğmesine basınca sil / özellik / İkram Yap / ürün ayarları çıkar.
/// </summary>
internal sealed class SepetHizliIslemleri
{
    /// <summary>
    /// Swipe thresholds in the units GetPosition returns; sign is ignored, so either direction
    /// counts: a move of (-75, 20) is a swipe, (75, 45) is not.
    /// </summary>
    public const double EnAzYatay = 60;
    public const double EnFazlaDikey = 40;

    private readonly HizliSatisViewModel _vm;
    /// <summary>
    /// Null when the press was not on a basket row, which makes Bitti return at once.
    /// </summary>
    private Point? _baslangic;
    private SepetSatiriViewModel? _satir;

    public SepetHizliIslemleri(HizliSatisViewModel vm)
    {
        _vm = vm;
    }

    public static bool KaydirmaMi(Vector fark)
    {
        return Math.Abs(fark.X) >= EnAzYatay && Math.Abs(fark.Y) <= EnFazlaDikey;
    }

    public void Basladi(object sender, MouseButtonEventArgs e)
    {
        _satir = SatirBul(e.OriginalSource as DependencyObject);
        // Start point is kept only when a basket row was found, so presses elsewhere never start a
        // gesture.
        _baslangic = _satir is null ? null : e.GetPosition((IInputElement)sender);
    }

    public void Bitti(object sender, MouseButtonEventArgs e)
    {
        if (_baslangic is not { } baslangic || _satir is not { } satir) return;
        var fark = e.GetPosition((IInputElement)sender) - baslangic;
        // Cleared before the check so a later release without a new press does nothing.
        _baslangic = null;
        if (!KaydirmaMi(fark)) return;
        // Marking the release handled keeps other mouse-up handlers from also acting on a swipe.
        e.Handled = true;
        // Anchors on the row's visible menu button when there is one, which gives the custom
        // placement; otherwise on the sender at the mouse point.
        MenuAc(SatirDugmesiBul(e.OriginalSource as DependencyObject) ?? (UIElement)sender, satir);
    }

    /// <summary>Satırdaki "≡" düğmesiyle menüyü açar.</summary>
    public void DugmeyleAc(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: SepetSatiriViewModel satir } fe) MenuAc(fe, satir);
    }

    /// <summary>Menü açıkken true.</summary>
    public bool MenuAcik { get; private set; }

    public void MenuAc(UIElement hedef, SepetSatiriViewModel satir)
    {
        // The row is selected first so the commands and the view act on the same row.
        _vm.SeciliSatir = satir;
        var menu = new ContextMenu { PlacementTarget = hedef };
        menu.FontSize = 20;
        if (hedef is Button)
        {
            menu.Placement = PlacementMode.Custom;
            menu.CustomPopupPlacementCallback = (popup, hedefBoyut, _) => Yerlesimler(popup, hedefBoyut);
        }
        else menu.Placement = PlacementMode.MousePoint;

        var sil = Oge("Sil", "\uE74D", _vm.SatirSilCommand, satir);
        sil.SetResourceReference(Control.ForegroundProperty, "HataFircasi");
        menu.Items.Add(sil);
        // The property item appears only for rows that allow it, and its label depends on whether
        // the row already has a property.
        if (satir.OzellikSecilebilir) menu.Items.Add(Oge(satir.OzellikVar ? "Özellik Ekle / Değiştir" : "Özellik Ekle", "\uE9E9", _vm.OzellikDuzenleCommand, satir));
        menu.Items.Add(Oge(satir.Ikram ? "İkramı geri al" : "İkram Yap (0 TL)", satir.Ikram ? "\uE7A7" : "\uE73E", _vm.SatirIkramCommand, satir));
        menu.Items.Add(new Separator());
        menu.Items.Add(Oge("Ürün Ayarlarına Git", "\uE713", _vm.UrunAyarlarinaGitCommand, satir));
        menu.Closed += (_, _) =>
        {
            MenuAcik = false;
            (Window.GetWindow(hedef) as MainWindow)?.OdagiGeriVer();
        };
        MenuAcik = true;
        menu.IsOpen = true;
    }

    private static MenuItem Oge(string baslik, string glif, System.Windows.Input.ICommand komut, SepetSatiriViewModel satir)
    {
        var simge = new TextBlock { Text = glif, FontSize = 18, VerticalAlignment = VerticalAlignment.Center };
        simge.SetResourceReference(TextBlock.FontFamilyProperty, "SimgeYaziTipi");
        var item = new MenuItem { Header = baslik, Icon = simge, Padding = new Thickness(12, 10, 12, 10), MinWidth = 280 };
        // CanExecute is checked with the same row, so a disabled command makes the click do
        // nothing.
        item.Click += (_, _) => { if (komut.CanExecute(satir)) komut.Execute(satir); };
        return item;
    }

    /// <summary>
    /// Candidate offsets from the target's top-left, tried in order: below right-aligned, above
    /// right-aligned, below left-aligned, above left-aligned; for a 40x40 button and a 280x200 menu
    /// the first is (-240, 40).
    /// </summary>
    public static CustomPopupPlacement[] Yerlesimler(Size popup, Size hedef) =>
    [
        new(new Point(hedef.Width - popup.Width, hedef.Height), PopupPrimaryAxis.Horizontal),
        new(new Point(hedef.Width - popup.Width, -popup.Height), PopupPrimaryAxis.Horizontal),
        new(new Point(0, hedef.Height), PopupPrimaryAxis.Horizontal),
        new(new Point(0, -popup.Height), PopupPrimaryAxis.Horizontal)
    ];

    private static Button? SatirDugmesiBul(DependencyObject? d)
    {
        // Visual and Visual3D nodes go up the visual tree, other elements up the logical tree,
        // until a DataGridRow or the root.
        while (d is not null and not DataGridRow)
            d = d is Visual or System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
        return d is not DataGridRow satir ? null : Altlar(satir)
            .OfType<Button>()
            .FirstOrDefault(b => AutomationProperties.GetAutomationId(b) == "SatirIslemleriDugmesi" && b.IsVisible);
    }

    /// <summary>
    /// Recursive depth-first enumeration of every visual descendant, each parent before its
    /// children.
    /// </summary>
    private static IEnumerable<DependencyObject> Altlar(DependencyObject kok)
    {
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(kok); i++)
        {
            var c = VisualTreeHelper.GetChild(kok, i);
            yield return c;
            foreach (var ic in Altlar(c)) yield return ic;
        }
    }

    private static SepetSatiriViewModel? SatirBul(DependencyObject? d)
    {
        while (d is not null and not DataGridRow)
            d = d is Visual or System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
        return (d as DataGridRow)?.Item as SepetSatiriViewModel;
    }
}
