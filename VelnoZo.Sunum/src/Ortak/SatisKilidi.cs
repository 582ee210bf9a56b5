namespace VelnoZo.Sunum.Ortak;

/// <summary>
/// Lisans reddedildiğinde kasayı salt okunur moda alır (satış engellenir, raporlar açık kalır)
/// ve geçerli lisansın bitişi yaklaşınca yenileme uyarısını tutar.
/// </summary>
public sealed class SatisKilidi
{
    /// <summary>Bitişe bu kadar gün ya da daha az kalınca yenileme uyarısı verilir.</summary>
    public const int UyariGunu = 14;

    public bool SaltOkunur { get; private set; }

    /// <summary>Salt okunur modun nedeni.</summary>
    public string? Mesaj { get; private set; }

    /// <summary>Lisansın bitişi yaklaşıyorsa gösterilecek uyarı; yoksa null.</summary>
    public string? YenilemeUyarisi { get; private set; }

    /// <summary>Satış engelliyse kullanıcıya gösterilecek metin; satış serbestse null.</summary>
    public string? SatisEngeli => SaltOkunur ? Mesaj : null;

    public void SaltOkunurYap(string? neden)
    {
        SaltOkunur = true;
        Mesaj = "Lisans geçerli değil; kasa salt okunur modda açıldı. Satış yapılamaz, geçmiş kayıtlar ve raporlar görüntülenebilir."
            + (string.IsNullOrWhiteSpace(neden) ? string.Empty : $" ({neden})");
    }

    public void BitisiAyarla(DateTime? bitisUtc, DateTime simdiUtc)
    {
        YenilemeUyarisi = null;
        if (bitisUtc is not { } bitis) return;
        var kalan = (int)Math.Ceiling((bitis - simdiUtc).TotalDays);
        if (kalan <= UyariGunu)
            YenilemeUyarisi = kalan <= 0
                ? "Lisans süreniz doldu; lütfen lisansınızı yenileyin."
                : $"Lisans sürenizin bitmesine {kalan} gün kaldı ({bitis.ToLocalTime():dd.MM.yyyy}); lütfen yenileyin.";
    }
}
