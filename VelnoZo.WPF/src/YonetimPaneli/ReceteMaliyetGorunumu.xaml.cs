/*
 * Code-behind that only loads its markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

public partial class ReceteMaliyetGorunumu : UserControl
{
    public ReceteMaliyetGorunumu()
    {
        InitializeComponent();
    }
}
