using System.Net.Sockets;

namespace VelnoZo.Donanim;

/// <summary>
/// Ağ yazıcısına ham TCP ile (genellikle 9100 portu) baskı: her gönderimde bağlanır, baytları
/// yazar ve bağlantıyı kapatır.
/// </summary>
public sealed class AgYaziciBaglantisi : IYaziciBaglantisi
{
    private readonly string _adres;
    private readonly int _port;
    private readonly TimeSpan _zamanAsimi;

    /// <param name="zamanAsimi">Bağlanma ve yazma için azami süre; null ise 5 saniye.</param>
    public AgYaziciBaglantisi(string adres, int port = 9100, TimeSpan? zamanAsimi = null)
    {
        if (string.IsNullOrWhiteSpace(adres))
            throw new ArgumentException("Ağ yazıcısının adresi boş olamaz.", nameof(adres));
        ArgumentOutOfRangeException.ThrowIfLessThan(port, 1);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(port, 65535);
        _adres = adres.Trim();
        _port = port;
        _zamanAsimi = zamanAsimi ?? TimeSpan.FromSeconds(5);
    }

    public async Task GonderAsync(byte[] veri, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(veri);
        // The time limit is a linked token, so an unreachable printer ends in an error instead of
        // waiting for the operating system's own connect timeout.
        using var sure = CancellationTokenSource.CreateLinkedTokenSource(ct);
        sure.CancelAfter(_zamanAsimi);
        using var istemci = new TcpClient();
        try
        {
            await istemci.ConnectAsync(_adres, _port, sure.Token).ConfigureAwait(false);
            var akis = istemci.GetStream();
            await akis.WriteAsync(veri, sure.Token).ConfigureAwait(false);
            await akis.FlushAsync(sure.Token).ConfigureAwait(false);
            istemci.Client.Shutdown(SocketShutdown.Send);
        }
        catch (OperationCanceledException) when (!ct.IsCancellationRequested)
        {
            throw new FisYazdirmaException(
                $"Ağ yazıcısı {_adres}:{_port} {_zamanAsimi.TotalSeconds:0} saniyede yanıt vermedi. Yazıcının açık ve ağa bağlı olduğunu kontrol edin.");
        }
        catch (Exception ex) when (ex is SocketException or IOException)
        {
            throw new FisYazdirmaException(
                $"Ağ yazıcısına ({_adres}:{_port}) bağlanılamadı. Adresi ve yazıcının açık olduğunu kontrol edin. Ayrıntı: {ex.Message}", ex);
        }
    }
}
