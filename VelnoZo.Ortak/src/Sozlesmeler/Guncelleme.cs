namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Yönetimin yayımlayabildiği bir sürüm paketi (istemcilerin kabul ettiği şema).</summary>
public sealed record GuncellemePaketiDto(
    string Surum,
    DateTime YayinTarihiUtc,
    string Notlar,
    string IndirmeAdresi,
    string Sha256,
    long BoyutBayt,
    bool Zorunlu,
    string? Imza = null);

/// <summary>İstemci "güncelleme var mı?" sorgusunun yanıtı; GuncellemeVar false ise istemci sessizce geçer.
/// GeriAlma true ise istemci paketi mevcut sürümden DÜŞÜK olsa bile kurar (geri alma). Normal
/// güncelleme yalnız DAHA YÜKSEK sürüm görürse uygulanır.</summary>
public sealed record GuncellemeKontrolYaniti(bool GuncellemeVar, string MevcutSurum, GuncellemePaketiDto? Paket, bool GeriAlma = false);

/// <summary>Yönetim özet satırı: yayın kaydı + bu sürümün hâlâ kullanılan kasa sayısı.</summary>
public sealed record SurumYayinDto(GuncellemePaketiDto Paket, bool Aktif, int KullananKasa);

/// <summary>Yönetim "Sürüm Bilgileri" tablosunun bir satırı: hangi işletme, hangi masaüstü, hangi sürüm,
/// hangi sabit sürüm, ne zaman.</summary>
public sealed record SurumKullanimiDto(
    Guid IsletmeId,
    string IsletmeAdi,
    string CihazAdi,
    string Surum,
    DateTime SonGorulmeUtc,
    string SabitSurum);
