namespace VelnoZo.Sunum.Oturum;

/// <summary>
/// Otomatik bekleme kilidi sayacı: belirlenen süre boyunca hiç girdi olmazsa kilitlenmesi gerektiğini bildirir.
/// Her kullanım girişi sayacı sıfırlar.
/// </summary>
public sealed class BostaKilitSayaci
{
    private readonly TimeProvider _zaman;
    private DateTimeOffset _son;

    public BostaKilitSayaci(TimeProvider? zaman = null)
    {
        _zaman = zaman ?? TimeProvider.System;
        // Starts counting from construction so a freshly created counter does not report idle
        // immediately.
        _son = _zaman.GetUtcNow();
    }

    /// <summary>Dakika; 0 kapalı.</summary>
    public int Dakika { get; set; }

    public void GirdiOldu() => _son = _zaman.GetUtcNow();

    /// <summary>
    /// Locks once the idle time reaches the limit, not after it; with Dakika 5 and last input at
    /// 10:00 it returns true from 10:05:00. Zero or negative minutes never lock.
    /// </summary>
    public bool KilitlenmeliMi() => Dakika > 0 && _zaman.GetUtcNow() - _son >= TimeSpan.FromMinutes(Dakika);
}
