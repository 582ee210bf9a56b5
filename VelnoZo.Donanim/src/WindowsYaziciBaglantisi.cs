/*
 * Sends a byte array as it is to a named Windows print queue through the winspool API. GonderAsync
 * checks its arguments and cancellation, then runs the blocking Yazdir on the thread pool. Yazdir
 * opens the printer, starts a RAW document and page, and writes in a loop. Nested finally blocks
 * then close the page, document and printer in reverse order. Failures become FisYazdirmaException
 * carrying the Windows error code.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace VelnoZo.Donanim;

/// <summary>
/// Windows yazıcı kuyruğu üzerinden RAW yazdırma. Varsayılan yol: yazıcı RAW/generic modda,
/// fiş ESC/POS olarak.
/// </summary>
public sealed class WindowsYaziciBaglantisi : IYaziciBaglantisi
{
    private readonly string _yaziciAdi;

    /// <param name="yaziciAdi">Windows'taki tam yazıcı adı (örn. "EPSON TM-T20III").</param>
    public WindowsYaziciBaglantisi(string yaziciAdi)
    {
        // Blank or whitespace-only names are rejected here rather than failing later at
        // OpenPrinter.
        if (string.IsNullOrWhiteSpace(yaziciAdi))
            throw new ArgumentException("Windows yazıcı adı boş olamaz.", nameof(yaziciAdi));
        _yaziciAdi = yaziciAdi;
    }

    public Task GonderAsync(byte[] veri, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(veri);
        // Cancellation is honored only before the job starts; once Yazdir runs, the token no
        // longer stops it.
        ct.ThrowIfCancellationRequested();
        return Task.Run(() =>
        {
            // This is checked inside the task, so on other systems the error arrives as a faulted
            // task rather than a synchronous throw.
            if (!OperatingSystem.IsWindows())
                throw new FisYazdirmaException("Windows yazıcısı yalnızca Windows'ta kullanılabilir.");
            Yazdir(veri);
        }, ct);
    }

    [SupportedOSPlatform("windows")]
    private void Yazdir(byte[] veri)
    {
        if (!Winspool.OpenPrinter(_yaziciAdi, out var handle, IntPtr.Zero))
            throw Hata($"\"{_yaziciAdi}\" yazıcısı bulunamadı ya da açılamadı. Yazıcı adını kontrol edin.");

        try
        {
            // The RAW data type makes the spooler pass the bytes through as they are; pOutputFile
            // stays null.
            var docInfo = new Winspool.DOC_INFO_1 { pDocName = "VelnoZo Fiş", pDataType = "RAW" };
            if (Winspool.StartDocPrinter(handle, 1, docInfo) == 0)
                throw Hata($"\"{_yaziciAdi}\" yazıcısında yazdırma işi başlatılamadı.");
            try
            {
                if (!Winspool.StartPagePrinter(handle))
                    throw Hata($"\"{_yaziciAdi}\" yazıcısında sayfa başlatılamadı.");

                var kalan = veri.Length;
                var ofset = 0;
                // The data is copied to unmanaged memory once, so each write can start at buf plus
                // the current offset.
                var buf = Marshal.AllocHGlobal(veri.Length);
                try
                {
                    Marshal.Copy(veri, 0, buf, veri.Length);
                    while (kalan > 0)
                    {
                        // WritePrinter may accept fewer bytes than asked. With 500 bytes and 300
                        // written, the next call sends 200 from offset 300. A zero count is
                        // treated as failure so the loop cannot spin forever.
                        if (!Winspool.WritePrinter(handle, buf + ofset, kalan, out var yazilan) || yazilan <= 0)
                            throw Hata($"\"{_yaziciAdi}\" yazıcısına veri gönderilemedi.");
                        ofset += yazilan;
                        kalan -= yazilan;
                    }
                }
                finally
                {
                    // Runs whether writing succeeded or threw, so the unmanaged buffer is always
                    // released and the page closed before the document.
                    Marshal.FreeHGlobal(buf);
                    Winspool.EndPagePrinter(handle);
                }
            }
            finally
            {
                Winspool.EndDocPrinter(handle);
            }
        }
        finally
        {
            Winspool.ClosePrinter(handle);
        }
    }

    private static FisYazdirmaException Hata(string mesaj)
    {
        // Reads the error stored by the last failing winspool call, which the imports record
        // through SetLastError = true.
        var kod = Marshal.GetLastWin32Error();
        return new FisYazdirmaException($"{mesaj} (Windows hata kodu {kod})", new Win32Exception(kod));
    }

    private static class Winspool
    {
        /// <summary>
        /// CharSet.Unicode binds the wide-character entry point, so the printer name is passed as
        /// UTF-16.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", SetLastError = true)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int StartDocPrinter(IntPtr hPrinter, int level, [In] DOC_INFO_1 pDocInfo);

        [DllImport("winspool.drv", SetLastError = true)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// The sequential Unicode layout mirrors the native DOC_INFO_1, with its three wide-string
        /// pointers in this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public sealed class DOC_INFO_1
        {
            [MarshalAs(UnmanagedType.LPWStr)] public string? pDocName;
            [MarshalAs(UnmanagedType.LPWStr)] public string? pOutputFile;
            [MarshalAs(UnmanagedType.LPWStr)] public string? pDataType;
        }
    }
}
