/*
 * Wraps the standard save and open file dialogs: saving writes the given bytes to the chosen path
 * and returns it, opening returns the path of an existing file, and cancelling either returns null
 * without touching disk.
 */
using System.IO;
using VelnoZo.Sunum.Ortak;
using Microsoft.Win32;

namespace VelnoZo.WPF.Sunum;

internal sealed class WpfDosyaDiyalogu : IDosyaDiyalogu
{
    public async Task<string?> KaydetAsync(string varsayilanAd, string filtre, byte[] icerik)
    {
        var dlg = new SaveFileDialog { FileName = varsayilanAd, Filter = filtre, OverwritePrompt = true };
        if (dlg.ShowDialog() != true) return null;

        await File.WriteAllBytesAsync(dlg.FileName, icerik);
        return dlg.FileName;
    }

    public Task<string?> AcAsync(string filtre)
    {
        var dlg = new OpenFileDialog { Filter = filtre, CheckFileExists = true };
        return Task.FromResult(dlg.ShowDialog() == true ? dlg.FileName : null);
    }
}
