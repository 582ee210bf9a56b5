using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.Iadeler;

/// <summary>
/// Bir iade belgesinin içindeki ürün satırı. Satılan miktar ve önceki iadeler, kaynak fiş satırından
/// gelen kilitli alanlardır.
/// </summary>
public sealed partial class IadeSatiriViewModel : ObservableObject
{
    /// <summary>
    /// Every value is stored as given and never validated. Callers must keep OncekiIadeMiktari
    /// within SatilanMiktar, or KalanMiktar goes negative.
    /// </summary>
    public IadeSatiriViewModel(
        Guid kaynakSatirId,
        int siraNo,
        string urunAdi,
        long satilanMiktar,
        long oncekiIadeMiktari,
        string birimKisaAd,
        bool ondalikliMi,
        long birimFiyat,
        long satirToplami)
    {
        KaynakSatirId = kaynakSatirId;
        SiraNo = siraNo;
        UrunAdi = urunAdi;
        SatilanMiktar = satilanMiktar;
        OncekiIadeMiktari = oncekiIadeMiktari;
        BirimKisaAd = birimKisaAd;
        OndalikliMi = ondalikliMi;
        BirimFiyat = birimFiyat;
        SatirToplami = satirToplami;
    }

    /// <summary>Sunucudaki iade belgesi satırına eşleştirmek için iade edilen fiş satırının kimliği.</summary>
    public Guid KaynakSatirId { get; }

    public int SiraNo { get; }
    public string UrunAdi { get; }
    /// <summary>
    /// SatilanMiktar, OncekiIadeMiktari and KalanMiktar are whole longs. OndalikliMi only tells
    /// Bicim.Miktar how to show them.
    /// </summary>
    public long SatilanMiktar { get; }

    /// <summary>Bu fiş için daha önce reddedilmemiş iadelerde bu ürünün toplam iade miktarı.</summary>
    public long OncekiIadeMiktari { get; }

    /// <summary>Satış fişine göre hâlâ iade edilebilir miktar.</summary>
    public long KalanMiktar => SatilanMiktar - OncekiIadeMiktari;

    public string BirimKisaAd { get; }
    public bool OndalikliMi { get; }
    public long BirimFiyat { get; }
    /// <summary>
    /// SatirToplami is taken as given, not computed from BirimFiyat and the quantity, so the two
    /// can differ.
    /// </summary>
    public long SatirToplami { get; }

    /// <summary>Satırdaki iade miktarı, satış biriminden.</summary>
    [ObservableProperty]
    private string _iadeMiktariMetni = string.Empty;

    public string SatilanMetni => Bicim.Miktar(SatilanMiktar, OndalikliMi) + " " + BirimKisaAd;
    /// <summary>
    /// KalanMiktar is computed on each read. For example, 5 sold and 2 returned shows 3 followed by
    /// the unit.
    /// </summary>
    public string KalanMetni => Bicim.Miktar(KalanMiktar, OndalikliMi) + " " + BirimKisaAd;
    public string SatirToplamiMetni => Bicim.Para(SatirToplami);

    public override string ToString() =>
        $"{UrunAdi} · satılan {SatilanMetni} · iade edilebilir {KalanMetni}";
}
