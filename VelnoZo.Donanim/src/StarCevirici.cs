namespace VelnoZo.Donanim;

/// <summary>
/// ESC/POS akışını Star yazıcılarının native diline çevirir: hizalama, karakter tablosu, yazı stili,
/// satır besleme, kesme, çekmece, barkod (<c>GS k</c>) ve QR (<c>GS ( k</c>) komutları Star
/// eşdeğerlerine dönüştürülür; tanınmayan komutlar atlanır.
/// </summary>
public static class StarCevirici
{
    private const byte ESC = 0x1B, GS = 0x1D, RS = 0x1E;

    /// <summary>
    /// Walks the stream byte by byte. Each known command is replaced by its counterpart and then
    /// skipped by its fixed length. Any other ESC or GS pair is dropped along with its first two
    /// bytes, and all other bytes are copied unchanged.
    /// </summary>
    public static byte[] Cevir(byte[] escpos)
    {
        ArgumentNullException.ThrowIfNull(escpos);
        var cikti = new List<byte>(escpos.Length + 64);
        var i = 0;
        // Reading past the end returns 0, so a command cut short at the end of the buffer still
        // produces output instead of throwing.
        byte Al(int ofs) => i + ofs < escpos.Length ? escpos[i + ofs] : (byte)0;

        while (i < escpos.Length)
        {
            var b = escpos[i];
            if (b == ESC)
            {
                var t = Al(1);
                switch (t)
                {
                    case 0x40: // init
                        cikti.AddRange(new byte[] { 0x1B, 0x40 });
                        i += 2;
                        continue;
                    case 0x74: // karakter tablosu
                        cikti.AddRange(new byte[] { 0x1B, 0x1D, 0x74, Al(2) });
                        i += 3;
                        continue;
                    case 0x61: // hizalama
                        cikti.AddRange(new byte[] { 0x1B, 0x1D, 0x61, Al(2) });
                        i += 3;
                        continue;
                    case 0x21: // yazı stili (kalın/ters/yükseklik): ESC 'E' / 'F' / 'hh'
                        // The style byte is split into separate commands: bit 8 sets bold, bit 16
                        // sets double height and bit 32 sets double width. For example, 0x18 turns
                        // on bold and double height and turns off double width.
                        var stil = Al(2);
                        cikti.AddRange(new byte[] { 0x1B, (byte)((stil & 8) != 0 ? 0x45 : 0x46) });
                        cikti.AddRange(new byte[] { 0x1B, 0x68, (byte)((stil & 16) != 0 ? 1 : 0) });
                        cikti.AddRange(new byte[] { 0x1B, 0x57, (byte)((stil & 32) != 0 ? 1 : 0) });
                        i += 3;
                        continue;
                    case 0x64: // satır besleme (n satır) — Star ESC a n
                        cikti.AddRange(new byte[] { 0x1B, 0x61, Al(2) });
                        i += 3;
                        continue;
                    case 0x70: // çekmece aç
                        // Pin 1 maps to 0x1A and every other value maps to 0x07. The incoming
                        // command is 5 bytes long (ESC p m t1 t2), and its pulse times are
                        // discarded.
                        cikti.Add(Al(2) == 1 ? (byte)0x1A : (byte)0x07);
                        i += 5;
                        continue;
                    default:
                        i += 2;
                        continue;
                }
            }

            if (b == GS)
            {
                var tt = Al(1);
                if (tt == 0x56) // kes: GS V m [n] -> Star ESC d 3
                {
                    cikti.AddRange(new byte[] { 0x1B, 0x64, 0x03 });
                    // GS V with m of 0x41 or 0x42 carries an extra feed byte, so those forms are 4
                    // bytes long and the others are 3.
                    var m = Al(2); i += (m == 0x41 || m == 0x42) ? 4 : 3;
                    continue;
                }
                if (tt is 0x48 or 0x68 or 0x77) { i += 3; continue; } // HRI / barkod yüksekliği / modül
                if (tt == 0x6B) // barkod: GS k m n d...
                {
                    // The length n is a single byte, so barcode data longer than 255 bytes cannot
                    // be represented.
                    var n = Al(3);
                    var veri = escpos.Skip(i + 4).Take(n).ToArray();
                    // Data that starts with 0x7B is taken to have a two-byte code-set prefix, and
                    // that prefix is removed before the data is sent.
                    if (veri.Length >= 2 && veri[0] == 0x7B) veri = veri[2..];
                    // Star barkod komutu: ESC b n1 n2 n3 n4 veri RS
                    cikti.AddRange(new byte[] { 0x1B, 0x62, 0x36, 0x32, 0x32, 0x50 });
                    cikti.AddRange(veri);
                    cikti.Add(RS);  // RS sonlandırıcı
                    i = i + 4 + n;
                    continue;
                }
                if (tt == 0x28 && Al(2) == 0x6B) // QR: GS ( k pL pH cn fn ...
                {
                    // The length is little-endian and counts from cn onward, so the whole command
                    // spans 5 + length bytes. For example, pL=0x0B and pH=0 gives a length of 11,
                    // which means 16 bytes are consumed.
                    var uzunluk = Al(3) + Al(4) * 256;
                    var fn = Al(6);
                    var parametre = Al(7);
                    switch (fn)
                    {
                        case 0x41: // model
                            cikti.AddRange(new byte[] { 0x1B, 0x1D, 0x79, 0x53, 0x30, 0x02 });
                            break;
                        case 0x43: // hücre boyutu
                            cikti.AddRange(new byte[] { 0x1B, 0x1D, 0x79, 0x53, 0x32, parametre });
                            break;
                        case 0x45: // hata düzeltme seviyesi
                            // The level arrives as an ASCII digit from '0' to '3', which maps to 0
                            // to 3; any value outside that range is clamped.
                            cikti.AddRange(new byte[] { 0x1B, 0x1D, 0x79, 0x53, 0x31, (byte)Math.Clamp(parametre - 48, 0, 3) });
                            break;
                        case 0x50: // veriyi sakla
                            // The length includes cn, fn and m, so subtracting 3 leaves the number
                            // of data bytes, which start at offset 8.
                            var veriUzunlugu = uzunluk - 3;
                            cikti.AddRange(new byte[] { 0x1B, 0x1D, 0x79, 0x44, 0x31, 0x00, (byte)(veriUzunlugu % 256), (byte)(veriUzunlugu / 256) });
                            cikti.AddRange(escpos.Skip(i + 8).Take(veriUzunlugu));
                            break;
                        case 0x51: // yazdır
                            cikti.AddRange(new byte[] { 0x1B, 0x1D, 0x79, 0x50 });
                            break;
                    }
                    i = i + 5 + uzunluk;
                    continue;
                }
                i += 2;
                continue;
            }

            // normal veri baytı
            cikti.Add(b);
            i++;
        }
        return [.. cikti];
    }
}
