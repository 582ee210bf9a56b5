namespace VelnoZo.WPF.Kurulum;

/// <summary>Kapanışta kapatılacak hizmetlerin raporu: zamanında biten, süreyi aşan ve hata veren adlar.</summary>
public sealed record KapanisRaporu(
    IReadOnlyList<string> Tamamlanan,
    IReadOnlyList<string> SuresiAsan,
    IReadOnlyList<string> Hatali);

/// <summary>
/// Kayıtlı hizmetleri kapanışta ortak bir süre sınırı içinde, birlikte kapatır.
/// </summary>
public sealed class KapanisKoordinatoru
{
    private readonly List<(string Ad, Func<CancellationToken, Task> Kapat)> _kayitlar = [];
    private readonly Lock _kilit = new();

    public void Kaydet(string ad, Func<CancellationToken, Task> kapat)
    {
        lock (_kilit) _kayitlar.Add((ad, kapat));
    }

    /// <summary>
    /// Tüm kayıtları aynı anda başlatır ve en çok <paramref name="sure"/> bekler; süre dolunca
    /// iptal belirteci tetiklenir ve bitmeyenler raporda süreyi aşan olarak döner.
    /// </summary>
    public KapanisRaporu Kapat(TimeSpan sure)
    {
        (string Ad, Func<CancellationToken, Task> Kapat)[] kayitlar;
        lock (_kilit) { kayitlar = [.. _kayitlar]; _kayitlar.Clear(); }

        using var iptal = new CancellationTokenSource(sure);
        // Thread-pool tasks, so a service awaiting the UI thread cannot deadlock this wait.
        var gorevler = kayitlar.Select(k => Task.Run(() => k.Kapat(iptal.Token))).ToArray();
        try { Task.WaitAll(gorevler, sure); }
        catch (AggregateException) { }

        List<string> tamam = [], asan = [], hatali = [];
        for (int i = 0; i < kayitlar.Length; i++)
        {
            var g = gorevler[i];
            (g.IsCompletedSuccessfully ? tamam : g.IsCompleted && !g.IsCanceled ? hatali : asan).Add(kayitlar[i].Ad);
        }
        return new KapanisRaporu(tamam, asan, hatali);
    }
}
