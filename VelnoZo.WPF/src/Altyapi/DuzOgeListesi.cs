using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace VelnoZo.WPF.Altyapi;

// Seçim davranışı olmayan öğe listesi; otomasyon ağacına genel FrameworkElement peer'ıyla katılır.
public class DuzOgeListesi : ItemsControl
{
    /// <summary>
    /// A plain peer avoids the item-level automation peers of ItemsControl.
    /// </summary>
    protected override AutomationPeer OnCreateAutomationPeer() => new FrameworkElementAutomationPeer(this);
}
