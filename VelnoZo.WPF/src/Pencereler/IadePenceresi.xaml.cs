using System.Windows;
using VelnoZo.Sunum.Iadeler;

namespace VelnoZo.WPF.Pencereler;

/// <summary>Satış fişini bulup satırlarını kısmen ya da tamamen iade eden pencere.</summary>
public partial class IadePenceresi : Window
{
    public IadePenceresi(IadeViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
    }
}
