/*
 * Turns a list of text lines and an optional QR payload into a UTF-8 command stream for a label
 * printer, in either TSPL or ZPL. Both builders stack the lines top to bottom at a fixed step and
 * place the QR code below the last line.
 */
using System.Globalization;
using System.Text;

namespace VelnoZo.Donanim;

/// <summary>
/// Etiket/mini yazıcı için dil üretici: TSPL (TSC/Xprinter) veya ZPL (Zebra). Kâğıt 58 mm
/// (2 inç) veya 80 mm — <c>genislikMm</c>'e göre ayarlanır. Yükseklik içeriğe göre tahmin edilir.
/// </summary>
public static class EtiketSablonu
{
    public static byte[] Tspl(IReadOnlyList<string> satirlar, string? qr = null, int genislikMm = 58)
    {
        // Height estimate: 3 lines without QR give 3*28+40=124, then 124/8+4=19, which is raised
        // to the 30 mm minimum. With a QR the total is 344, so the height is 344/8+4=47 mm.
        var toplamNokta = satirlar.Count * 28 + (qr == null ? 0 : 220) + 40;
        var yukseklik = Math.Max(30, toplamNokta / 8 + 4);
        var sb = new StringBuilder();
        sb.Append(CultureInfo.InvariantCulture,
            $"SIZE {genislikMm} mm,{yukseklik} mm\r\nGAP 2 mm,0 mm\r\nCODEPAGE UTF-8\r\nDIRECTION 1\r\nCLS\r\n");
        var y = 16;
        foreach (var s in satirlar)
        {
            // A double quote would end the TSPL string, so each one becomes an apostrophe.
            sb.Append(CultureInfo.InvariantCulture, $"TEXT 16,{y},\"2\",0,1,1,\"{s.Replace("\"", "'")}\"\r\n");
            y += 28;
        }
        if (qr != null)
            sb.Append(CultureInfo.InvariantCulture, $"QRCODE 16,{y + 8},M,6,A,0,\"{qr.Replace("\"", "%22")}\"\r\n");
        sb.Append("PRINT 1,1\r\n");
        return Encoding.UTF8.GetBytes(sb.ToString());
    }

    public static byte[] Zpl(IReadOnlyList<string> satirlar, string? qr = null, int genislikMm = 58)
    {
        var sb = new StringBuilder();
        // ^CI28 selects UTF-8 input in ZPL, which matches the encoding used below. The print width
        // is the millimetre value times 8, so 58 gives 464.
        sb.Append(CultureInfo.InvariantCulture, $"^XA^CI28^PW{genislikMm * 8}\n");
        var y = 20;
        foreach (var s in satirlar)
        {
            // ^ and ~ start ZPL commands, so they are replaced with spaces in the text.
            sb.Append(CultureInfo.InvariantCulture, $"^FO16,{y}^A0N,24,22^FD{s.Replace("^", " ").Replace("~", " ")}^FS\n");
            y += 30;
        }
        if (qr != null)
            sb.Append(CultureInfo.InvariantCulture, $"^FO16,{y + 8}^BQN,2,6^FDMA,{qr.Replace("^", "")}^FS\n");
        // The label length follows the final y, with 240 extra when a QR is printed and 20
        // otherwise.
        sb.Append(CultureInfo.InvariantCulture, $"^LL{y + (qr == null ? 20 : 240)}\n^XZ");
        return Encoding.UTF8.GetBytes(sb.ToString());
    }
}
