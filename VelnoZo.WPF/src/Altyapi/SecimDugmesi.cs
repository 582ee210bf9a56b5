using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace VelnoZo.WPF.Altyapi;

/// <summary>RadioButton'un otomasyonlu eşdeğeri: UIA'da SelectionItem olarak görünür;
/// Select() gerçek tıklamayla aynı yolu izler, fare tıklaması davranışı değişmez.</summary>
public class SecimDugmesi : RadioButton
{
    /// <summary>
    /// Replaces the default peer so UI Automation sees the SelectionItem pattern.
    /// </summary>
    protected override AutomationPeer OnCreateAutomationPeer() => new SecimDugmesiPeer(this);

    /// <summary>
    /// Throwing instead of silently ignoring lets automation detect a disabled button.
    /// </summary>
    internal void OtomasyonlaSec()
    {
        // Etkin değilken sessizce yok sayılmaz; çağıran ElementNotEnabledException alır.
        if (!IsEnabled)
            throw new ElementNotEnabledException();
        // Fare tıklamasıyla aynı yol: seçim + Click olayı.
        OnClick();
    }

    private sealed class SecimDugmesiPeer : RadioButtonAutomationPeer, ISelectionItemProvider
    {
        private readonly SecimDugmesi _sahip;

        public SecimDugmesiPeer(SecimDugmesi sahip) : base(sahip) { _sahip = sahip; }

        /// <summary>
        /// Only SelectionItem is answered by this peer; every other pattern comes from the
        /// RadioButton peer.
        /// </summary>
        public override object? GetPattern(PatternInterface patternInterface)
            => patternInterface == PatternInterface.SelectionItem ? this : base.GetPattern(patternInterface);

        void ISelectionItemProvider.Select() => _sahip.OtomasyonlaSec();
        /// <summary>
        /// Single selection: adding succeeds only if already checked, as a no-op.
        /// </summary>
        void ISelectionItemProvider.AddToSelection()
        {
            if (_sahip.IsChecked != true) throw new InvalidOperationException();
        }
        /// <summary>
        /// A radio button cannot be deselected directly; removal is only accepted when it is
        /// already unchecked.
        /// </summary>
        void ISelectionItemProvider.RemoveFromSelection()
        {
            if (_sahip.IsChecked == true) throw new InvalidOperationException();
        }
        bool ISelectionItemProvider.IsSelected => _sahip.IsChecked == true;
        /// <summary>
        /// No container provider is exposed, so clients cannot navigate to the group.
        /// </summary>
        IRawElementProviderSimple? ISelectionItemProvider.SelectionContainer => null;
    }
}
