/*
 * Turns secret text into a prefixed Base64 string and back using Windows DPAPI through P/Invoke.
 * Koru encodes the text as UTF-8, protects it in Isle with flags built from the scope chosen at
 * construction, and prepends a five-character scope tag. Coz checks the tag, strips the first five
 * characters, decodes the Base64 and unprotects it in Isle. Format and Win32 failures become
 * GizliVeriCozulemediException. Both directions pass the same fixed entropy bytes, so text
 * protected here opens only when the same entropy is supplied.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace VelnoZo.Servisler.Platform;

/// <summary>
/// Gizli alanları Windows DPAPI ile şifreler ve çözer.
/// Kapsam kullanıcı hesabı (varsayılan) ya da yerel makine olabilir; kapsam şifreli metnin önekine yazılır.
/// </summary>
public sealed class DpapiGizliVeriKoruyucu : IGizliVeriKoruyucu
{
    /// <summary>CryptProtectData/CryptUnprotectData için veri bloğu (DATA_BLOB).</summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct VeriBlogu { public int Boyut; public IntPtr Veri; }

    [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern bool CryptProtectData(ref VeriBlogu giris, string aciklama,
        ref VeriBlogu entropi, IntPtr ayrilmis, IntPtr istem, int bayrak, ref VeriBlogu cikis);

    [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern bool CryptUnprotectData(ref VeriBlogu giris, IntPtr aciklama,
        ref VeriBlogu entropi, IntPtr ayrilmis, IntPtr istem, int bayrak, ref VeriBlogu cikis);

    [DllImport("kernel32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern IntPtr LocalFree(IntPtr bellek);

    private const int UiYasak = 0x01;               // istem penceresi yok (hizmet/konsol için)
    private const int YerelMakineBayragi = 0x04;    // anahtar makinede, kullanıcı bağımsız

    /// <summary>Entropi sabit — farklı bir uygulama aynı kapsamdaki sırrımızı doğrudan çözemesin diye.</summary>
    private static readonly byte[] Entropi = Encoding.UTF8.GetBytes("VelnoZo.PlatformGizli.v1");

    private DpapiKapsami _kapsam;

    public DpapiGizliVeriKoruyucu(DpapiKapsami kapsam = DpapiKapsami.Kullanici) => _kapsam = kapsam;

    public string Koru(string duzMetin)
    {
        ArgumentNullException.ThrowIfNull(duzMetin);
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("DPAPI yalnız Windows'ta çalışır.");

        // The user scope gives flags 0x01, and the machine scope gives 0x01 | 0x04 = 0x05.
        var bayrak = UiYasak | (_kapsam == DpapiKapsami.Makine ? YerelMakineBayragi : 0);
        var cikis = Isle(Encoding.UTF8.GetBytes(duzMetin), koru: true, bayrak);
        // Öneke saklama kapsamı da girdi: kapsam ileride değişse eski kayıtlar ayırt edilebilsin.
        return (_kapsam == DpapiKapsami.Makine ? "DP1m:" : "DP1u:") + Convert.ToBase64String(cikis);
    }

    public string Coz(string sifreli)
    {
        // Any string of six or more characters that starts with DP1 passes this check. The two
        // characters after DP1 are not inspected here, and the length check leaves at least one
        // character after the five-character prefix.
        if (string.IsNullOrEmpty(sifreli) || sifreli.Length < 6 || !sifreli.StartsWith("DP1", StringComparison.Ordinal))
            throw new GizliVeriCozulemediException("Gizli alan biçimi tanınmadı.");
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("DPAPI yalnız Windows'ta çalışır.");

        byte[] ham;
        string yuk;
        try
        {
            yuk = sifreli;
            ham = Convert.FromBase64String(yuk.Substring(5)); // "DP1m:" / "DP1u:"
        }
        catch (FormatException) { throw new GizliVeriCozulemediException("Gizli alan bozuk."); }

        try
        {
            // Çözmede makine bayrağı yok — ciphertext'in kendi kapsamı geçerli olan.
            return Encoding.UTF8.GetString(Isle(ham, koru: false, bayrak: UiYasak));
        }
        catch (Win32Exception)
        {
            // Isle raises Win32Exception when CryptUnprotectData returns false, for example for a
            // blob made under another user or machine. The caller then gets a message asking for
            // the details again instead of the Win32 error.
            throw new GizliVeriCozulemediException(
                "Gizli alanlar bu bilgisayarda / kullanıcıda açılamadı. Bağlantı bilgilerini yeniden girin.");
        }
    }

    /// <summary>
    /// Pins the input and entropy arrays so the native call can read them by address, calls the
    /// protect or unprotect function, and copies the natively allocated output into a new managed
    /// array. The finally block releases that output with LocalFree whether or not the copy
    /// succeeded.
    /// </summary>
    private static byte[] Isle(byte[] giris, bool koru, int bayrak)
    {
        var g = new VeriBlogu(); var e = new VeriBlogu(); var c = new VeriBlogu();
        var gb = GCHandle.Alloc(giris, GCHandleType.Pinned);
        var eb = GCHandle.Alloc(Entropi, GCHandleType.Pinned);
        try
        {
            g.Boyut = giris.Length; g.Veri = gb.AddrOfPinnedObject();
            e.Boyut = Entropi.Length; e.Veri = eb.AddrOfPinnedObject();

            var ok = koru
                ? CryptProtectData(ref g, null, ref e, IntPtr.Zero, IntPtr.Zero, bayrak, ref c)
                : CryptUnprotectData(ref g, IntPtr.Zero, ref e, IntPtr.Zero, IntPtr.Zero, bayrak, ref c);
            // The error code is read straight after the call, which works because the imports set
            // SetLastError = true.
            if (!ok) throw new Win32Exception(Marshal.GetLastPInvokeError());

            var cikis = new byte[c.Boyut];
            Marshal.Copy(c.Veri, cikis, 0, c.Boyut);
            return cikis;
        }
        finally
        {
            gb.Free(); eb.Free();
            // The output pointer is still zero when the native call set nothing, so nothing is
            // freed in that case.
            if (c.Veri != IntPtr.Zero)
            {
                // Çözülen düz metin yerel bellekte kalmasın (en iyi çaba; yönetilen kopya değil bu bellek).
                if (!koru) Marshal.Copy(new byte[c.Boyut], 0, c.Veri, c.Boyut);
                LocalFree(c.Veri);
            }
        }
    }
}
