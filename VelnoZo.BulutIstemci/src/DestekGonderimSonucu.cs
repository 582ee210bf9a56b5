namespace VelnoZo.BulutIstemci;

using VelnoZo.Ortak.Sozlesmeler;

/// <summary>Destek talebi gönderimi sonucu.</summary>
public sealed record DestekGonderimSonucu(
    /// <summary>Talep sunucuya ulaştıysa true.</summary>
    bool Gonderildi,

    /// <summary>Talep yereldeki kuyruğa kaldıysa true.</summary>
    bool Kuyrukta,

    /// <summary>Desteğe kaydedilen talep.</summary>
    DestekTalebiDto Talep,

    /// <summary>Kullanıcıya gösterilebilecek açıklama.</summary>
    string Mesaj);
