/*
 * Code-behind whose only work is loading the markup through InitializeComponent; it adds no event
 * handlers or state.
 */
using System.Windows;
using System.Windows.Controls;
using VelnoZo.Sunum.YonetimPaneli;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// Aggregator sipariş sekmesi.
/// </summary>
public partial class PlatformSiparisleriGorunumu : UserControl
{
    public PlatformSiparisleriGorunumu()
    {
        InitializeComponent();
    }
}
