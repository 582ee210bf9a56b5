namespace VelnoZo.Sunum.Oturum;

/// <summary>PIN diyaloğundan dönen kullanıcı kodu ve PIN.</summary>
public sealed record PinGirisi(string KullaniciKodu, string Pin);

/// <summary>
/// Platformun PIN girişi diyaloğu.
/// </summary>
public interface IPinGirisDiyalogu
{
    /// <summary>
    /// Başlık ve açıklamayla PIN ister; iptalde null döner.
    /// </summary>
    Task<PinGirisi?> PinIsteAsync(string baslik, string aciklama,
        string? hata = null);

    /// <summary>
    /// Yeni bir PIN ister ve yalnız PIN'i döndürür; iptalde null döner.
    /// </summary>
    public async Task<string?> YeniPinIsteAsync(string baslik, string aciklama,
        string kullaniciKodu, string? hata = null)
        => (await PinIsteAsync(baslik, aciklama, hata))?.Pin;
}
