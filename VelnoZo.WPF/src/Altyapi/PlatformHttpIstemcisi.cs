namespace VelnoZo.WPF.Altyapi;

/// <summary>Platform API çağrılarının paylaştığı HttpClient'ı üretir.</summary>
internal static class PlatformHttpIstemcisi
{
    /// <summary>
    /// The client lives for the whole run, so pooled connections are renewed every few minutes to
    /// pick up DNS changes of the platform hosts.
    /// </summary>
    public static HttpClient Olustur(TimeSpan zamanAsimi) =>
        new(new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.FromMinutes(5) }) { Timeout = zamanAsimi };
}
