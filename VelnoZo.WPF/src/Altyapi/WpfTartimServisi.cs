/*
 * Opens the weighing window modally and, after it closes, returns the view model's Sonuc. A scale
 * is created from the current settings only when the request asks for one.
 */
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Terazi;
using VelnoZo.WPF.Pencereler;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Sipariş teraziyle tartma.</summary>
internal sealed class WpfTartimServisi : ITartimServisi
{
    private readonly AyarYayini _ayarlar;
    private readonly IArayuzDagitici _dagitici;
    public WpfTartimServisi(AyarYayini ayarlar, IArayuzDagitici dagitici) { this._ayarlar = ayarlar; this._dagitici = dagitici; }
    public Task<long?> TartAsync(TartimIstegi istek)
    {
        // TeraziOlustur reads AyarYayini.Guncel on each call, so a settings change applies from
        // the next weighing.
        ITerazi? terazi = istek.TeraziyleTartilir ? TeraziOlustur(_ayarlar.Guncel) : null;
        TartimViewModel vm = new(istek, terazi, _dagitici);
        new TartimPenceresi(vm) { Owner = MasaSatisKayitlari.Sahip() }.ShowDialog();
        return Task.FromResult(vm.Sonuc);
    }

    /// <summary>
    /// Only the "COM" connection setting yields a serial scale, with fixed 8 data bits, no parity
    /// and one stop bit; any other value returns null. A blank command becomes null, and any other
    /// command is trimmed.
    /// </summary>
    internal static ITerazi? TeraziOlustur(AyarDegerleri d)
        => d.Metin("Terazi.Baglanti") != "COM"
            ? null
            : new SeriPortTerazi(new TeraziSecenekleri
            {
                Tur = TeraziTuru.Seri,
                PortAdi = d.Metin("Terazi.ComPort"),
                BaudRate = (int)d.Sayi("Terazi.BaudHizi"),
                Parity = System.IO.Ports.Parity.None,
                VeriBitleri = 8,
                StopBitleri = System.IO.Ports.StopBits.One,
                Komut = d.Metin("Terazi.Komut") is { } k && !string.IsNullOrWhiteSpace(k) ? k.Trim() : null,
            });
}
