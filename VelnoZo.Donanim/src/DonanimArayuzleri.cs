namespace VelnoZo.Donanim;

/// <summary>Hazır baytları yazıcıya ileten kanal (Windows kuyruğu, ağ, seri port).</summary>
public interface IYaziciBaglantisi
{
    Task GonderAsync(byte[] veri, CancellationToken ct = default);
}

/// <summary>Barkod üreten bir donanım kanalı.</summary>
public interface IBarkodKaynagi : IDisposable
{
    event EventHandler<BarkodOkunduEventArgs>? BarkodOkundu;
    void Baslat();
    void Durdur();
}

/// <summary>Pencerenin tuş kancasından ham karakter ve zamanı alan klavye emülasyonu okuyucusu.</summary>
public interface IKlavyeBarkodDinleyici : IBarkodKaynagi
{
    /// <summary>Karakteri işler; true dönerse tuş barkodun parçasıdır ve pencereye iletilmemelidir.</summary>
    bool KarakterIsle(char karakter, long zamanMs);

    /// <summary>Enter tuşunu işler; true dönerse bir barkod yayımlandı.</summary>
    bool EnterIsle(long zamanMs);

    void Sifirla();
}

/// <summary>Kartlı ödeme cihazı. Tutar kuruş.</summary>
public interface IPosCihazi
{
    string Ad { get; }
    Task<PosSonucu> OdemeAlAsync(long tutar, CancellationToken ct = default);
}

/// <summary>Seri port soyutlaması (testte sahte port verilebilsin diye).</summary>
internal interface ISeriPort : IDisposable
{
    event Action<string>? VeriAlindi;
    bool AcikMi { get; }
    void Ac();
    void Kapat();
    void Yaz(byte[] veri);
}
