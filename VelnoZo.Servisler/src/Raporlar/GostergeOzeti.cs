using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Gösterge paneli özeti.
/// </summary>
/// <param name="Baslangic">Periyot başlangıcı.</param>
/// <param name="Bitis">Periyot bitişi.</param>
/// <param name="SatisToplami">Faturalaşmış fişlerin (iade hariç) toplamı.</param>
/// <param name="IadeToplami">İade fişlerinin toplamı.</param>
/// <param name="NetCiro">Net ciro.</param>
/// <param name="IndirimToplami">Periyottaki indirim toplamı.</param>
/// <param name="SatisFisSayisi">Faturalanmış (iade hariç) fiş adedi.</param>
/// <param name="IadeFisSayisi">İade fişi adedi.</param>
/// <param name="IptalFisSayisi">İptal edilmiş fiş adedi (durum <see cref="SatisDurumu.Iptal"/>).</param>
/// <param name="OrtalamaSepet">Ortalama sepet tutarı.</param>
/// <param name="OdemeDagilimi">Ödeme türüne göre dağılım.</param>
/// <param name="KritikStokSayisi">Kritik stok seviyesindeki kayıt sayısı.</param>
/// <param name="AcikVardiyaSayisi">Hâlâ kapanmamış vardiya adedi.</param>
public sealed record GostergeOzeti(
    DateTime Baslangic,
    DateTime Bitis,
    long SatisToplami,
    long IadeToplami,
    long NetCiro,
    long IndirimToplami,
    int SatisFisSayisi,
    int IadeFisSayisi,
    int IptalFisSayisi,
    long OrtalamaSepet,
    IReadOnlyList<OdemeDagilimSatiri> OdemeDagilimi,
    int KritikStokSayisi,
    int AcikVardiyaSayisi)
{
    /// <summary>Kanal bazlı dağılım. Varsayılan olarak boştur.</summary>
    public IReadOnlyList<KanalDagilimSatiri> KanalDagilimi { get; init; } = Array.Empty<KanalDagilimSatiri>();
}
