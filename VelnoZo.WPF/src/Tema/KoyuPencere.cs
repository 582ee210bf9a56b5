using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace VelnoZo.WPF.Tema;

/// <summary>Pencerenin başlık çubuğunu etkin temaya uydurur (koyu temada koyu başlık çubuğu).</summary>
internal static class KoyuPencere
{
    private const int DwmwaKoyuMod = 20;

    [DllImport("dwmapi.dll")]
    private static extern int DwmSetWindowAttribute(nint hwnd, int ozellik, ref int deger, int boyut);

    public static void Uygula(Window pencere)
    {
        var hwnd = new WindowInteropHelper(pencere).Handle;
        // A window that has no handle yet is not shown, so there is no title bar to change.
        if (hwnd == 0) return;
        var koyu = Application.Current?.Resources.MergedDictionaries.Any(s =>
            s.Source?.OriginalString.Contains("DarkTheme.xaml", StringComparison.Ordinal) == true) == true ? 1 : 0;
        // Windows versions without the attribute return an error code, and the title bar stays as it is.
        DwmSetWindowAttribute(hwnd, DwmwaKoyuMod, ref koyu, sizeof(int));
    }
}
