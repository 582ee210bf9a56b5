using System.IO.Ports;

namespace VelnoZo.Donanim;

/// <summary>Barkod okuyucu ayarları ("Donanim:BarkodOkuyucu").</summary>
public sealed class BarkodOkuyucuSecenekleri
{
    public BarkodKaynakTuru Tur { get; set; } = BarkodKaynakTuru.KlavyeEmulasyonu;

    // Seri port okuyucu
    public string PortAdi { get; set; } = string.Empty;
    public int BaudRate { get; set; } = 9600;
    public Parity Parity { get; set; } = Parity.None;
    public int VeriBitleri { get; set; } = 8;
    public StopBits StopBitleri { get; set; } = StopBits.One;
    public SeriSonlandirici SeriSonlandirici { get; set; } = SeriSonlandirici.CRveyaLF;

    // Klavye emülasyonu
    public KlavyeSonlandirici KlavyeSonlandirici { get; set; } = KlavyeSonlandirici.Enter;

    /// <summary>İki tuş arası bu süreyi (ms) aşarsa insan yazısı sayılır; sıfırdan büyük olmalı.</summary>
    public int MaksimumTusAraligiMs { get; set; } = 30;

    /// <summary>Bundan kısa okumalar barkod sayılmaz; en az 2.</summary>
    public int MinimumBarkodUzunlugu { get; set; } = 4;
}
