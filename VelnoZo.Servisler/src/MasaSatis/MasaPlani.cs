using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>Bir masanın (anlık açık hesap verisiyle birlikte) liste satırı.</summary>
public sealed record MasaOzeti(
    Guid MasaId,
    int No,
    string Ad,
    string Bolum,
    bool Aktif,
    Guid? AcikAdisyonId,
    long AcikToplam,
    long AcikKalan,
    DateTime? AcilisZamani,
    Guid? AlanId = null,
    string? AlanAdi = null)
{
    /// <summary>
    /// A table counts as occupied exactly when it has an open bill.
    /// </summary>
    public bool Dolu => AcikAdisyonId is not null;

    /// <summary>Hesabın istendiği zaman; hesap istenmediyse boş.</summary>
    public DateTime? HesapIstendiZamani { get; init; }

    public string? MusteriTakmaAdi { get; init; }

    /// <summary>Boş masanın üzerinde rezervasyon varsa onu haber veren, o masaya ait rezervasyon.</summary>
    public RezervasyonOzeti? Rezervasyon { get; init; }
}

/// <summary>Bir rezervasyon kaydının liste satırı.</summary>
public sealed record RezervasyonOzeti(
    Guid RezervasyonId,
    Guid? MasaId,
    int? MasaNo,
    string? MasaAdi,
    string MusteriAdi,
    string? Telefon,
    DateTime Zaman,
    int KisiSayisi,
    string? Not,
    RezervasyonDurumu Durum);

public sealed class RezervasyonKaydetIstegi
{
    public Guid? RezervasyonId { get; init; }

    public Guid? MasaId { get; init; }

    public string MusteriAdi { get; init; } = string.Empty;

    public string? Telefon { get; init; }

    public DateTime ZamanUtc { get; init; }

    public int KisiSayisi { get; init; } = 2;

    public string? Not { get; init; }

    public Guid PersonelId { get; init; }
}

/// <summary>
/// Plan haritasında bir masanın nasıl çizileceğini bulan saf kurallar. Anlık durum yine
/// tek yerden gelir (<see cref="MasaSatis.MasaOzeti"/>); burası onu haritanın dilindeki
/// hâle çevirir.
/// </summary>
public static class MasaPlani
{
    /// <summary>
    /// Rezervasyon saatinden bu kadar sonra da masa rezerveli sayılır.
    /// </summary>
    public static readonly TimeSpan GecikmeToleransi = TimeSpan.FromMinutes(30);

    /// <summary>
    /// onSure is how long before the reservation time the table starts showing as reserved.
    /// </summary>
    public static MasaPlanDurumu Durum(MasaOzeti m, DateTime simdiUtc, TimeSpan onSure)
    {
        // An open bill always wins; a bill request time turns occupied into bill requested.
        if (m.Dolu)
            return m.HesapIstendiZamani is null ? MasaPlanDurumu.Dolu : MasaPlanDurumu.HesapIstendi;

        // Only a waiting reservation marks a free table, and only inside its time window; an
        // occupied table ignores reservations.
        if (m.Rezervasyon is { Durum: RezervasyonDurumu.Bekliyor } r && RezerveliMi(r.Zaman, simdiUtc, onSure))
            return MasaPlanDurumu.Rezerveli;

        return MasaPlanDurumu.Bos;
    }

    /// <summary>Şimdi, rezervasyondan önceki ön süre ile gecikme toleransı arasındaysa masa rezerveli sayılır.</summary>
    public static bool RezerveliMi(DateTime rezervasyonUtc, DateTime simdiUtc, TimeSpan onSure) =>
        simdiUtc >= rezervasyonUtc - onSure && simdiUtc <= rezervasyonUtc + GecikmeToleransi;

    /// <summary>Masadaki süreyi görüntüler ("12 dk", "1 sa 30 dk").</summary>
    public static string SureMetni(DateTime? acilisUtc, DateTime simdiUtc)
    {
        if (acilisUtc is null) return string.Empty;
        var sure = simdiUtc - acilisUtc.Value;
        // A clock earlier than the opening time shows "0 dk" instead of a negative duration.
        if (sure < TimeSpan.Zero) sure = TimeSpan.Zero;

        // Seconds are truncated, so 59.9 minutes shows "59 dk"; 90 minutes gives "1 sa 30 dk" and
        // 65 gives "1 sa 05 dk".
        var dk = (int)sure.TotalMinutes;
        return dk >= 60 ? $"{dk / 60} sa {dk % 60:00} dk" : $"{dk} dk";
    }
}

public enum MasaPlanDurumu
{
    Bos,
    Dolu,
    HesapIstendi,
    Rezerveli,
}
