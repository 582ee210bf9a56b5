/*
 * Code-behind that only loads its markup through InitializeComponent, with no handlers of its own.
 */
using System.Windows;
using System.Windows.Controls;
using VelnoZo.Sunum.YonetimPaneli;

namespace VelnoZo.WPF.YonetimPaneli;

public partial class PlatformBaglantilariGorunumu : UserControl
{
    public PlatformBaglantilariGorunumu()
    {
        InitializeComponent();
    }

}
