/*
 * Drives a dashboard: for a chosen local date range it loads a sales summary, a store score,
 * critical stock items and payment and channel breakdowns, and exposes them as formatted text for
 * binding. The constructor and BugunAsync set both dates to today in the configured time zone.
 * YukleAsync and BugunAsync both go through YenileAsync, which runs inside CalistirAsync, opens
 * one database context, queries the services and replaces the three collections. Assigning Ozet or
 * Puan raises change notifications for every text property derived from them.
 */
using System.Collections.ObjectModel;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Stok;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Ödeme türüne göre satış, iade ve net dağılımı.</summary>
public sealed record OdemeDagilimGorunumu(string TurAdi, long Satis, long Iade, long Net, double Oran)
{
    public string SatisMetni => Bicim.Para(Satis);
    public string IadeMetni => Bicim.Para(Iade);
    public string NetMetni => Bicim.Para(Net);
    /// <summary>
    /// Shows at most one decimal, so 25.0 gives "%25" and 33.33 gives "%33" followed by the
    /// separator of Bicim.Tr and 3.
    /// </summary>
    public string OranMetni => "%" + Oran.ToString("0.#", Bicim.Tr);
}

/// <summary>Satış kanalına göre fiş sayısı, satış, iade ve net dağılımı.</summary>
public sealed record KanalDagilimGorunumu(
    string Ad,
    int FisSayisi,
    long Satis,
    long Iade,
    long Net,
    double Oran)
{
    public string SatisMetni => Bicim.Para(Satis);
    public string IadeMetni => Bicim.Para(Iade);
    public string NetMetni => Bicim.Para(Net);
    public string OranMetni => "%" + Oran.ToString("0.#", Bicim.Tr);
}

public sealed partial class GostergePaneliViewModel : YonetimBolumu
{
    /// <summary>
    /// Used both to pick today's date and to turn the selected calendar days into query bounds, so
    /// the default range and the queried range agree.
    /// </summary>
    private readonly TimeZoneInfo _saatDilimi;

    [ObservableProperty]
    private DateTime _baslangicTarihi;

    [ObservableProperty]
    private DateTime _bitisTarihi;

    public ObservableCollection<OdemeDagilimGorunumu> OdemeDagilimi { get; } = new();
    public ObservableCollection<KritikStokGorunumu> KritikStoklar { get; } = new();
    public ObservableCollection<KanalDagilimGorunumu> KanalDagilimi { get; } = new();

    public GostergePaneliViewModel(YonetimBaglami baglam, TimeZoneInfo? saatDilimi = null)
        : base(baglam)
    {
        _saatDilimi = saatDilimi ?? TimeZoneInfo.Local;
        // The UTC instant is converted before taking .Date, so "today" is the calendar day in this
        // zone and not the UTC day.
        var bugun = TimeZoneInfo.ConvertTime(baglam.Zaman.GetUtcNow(), _saatDilimi).Date;
        _baslangicTarihi = bugun;
        _bitisTarihi = bugun;
    }

    public override string Baslik => "Gösterge Paneli";

    /// <summary>
    /// Each property derived from Ozet must be listed here, or bound text will not refresh when a
    /// new summary arrives.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(
        nameof(NetCiroMetni), nameof(SatisToplamiMetni), nameof(IadeToplamiMetni),
        nameof(IndirimMetni), nameof(FisSayisiMetni), nameof(OrtalamaSepetMetni),
        nameof(KritikStokMetni), nameof(KritikStokVar), nameof(AcikVardiyaMetni))]
    private GostergeOzeti? _ozet;

    [ObservableProperty, NotifyPropertyChangedFor(
        nameof(PuanMetni), nameof(PuanKalemleri), nameof(PuanOrani))]
    private MagazaPuani? _puan;

    public string PuanMetni =>
        Puan is null ? "—" : $"{Puan.Toplam} / 100 · {Puan.Seviye}";
    /// <summary>
    /// Maps the 0–100 total to a 0–1 fraction, so 73 gives 0.73; with no score it is 0.
    /// </summary>
    public double PuanOrani => (Puan?.Toplam ?? 0) / 100.0;
    public IReadOnlyList<PuanKalemi> PuanKalemleri => Puan?.Kalemler ?? Array.Empty<PuanKalemi>();

    public string NetCiroMetni => Bicim.Para(Ozet?.NetCiro ?? 0);
    public string SatisToplamiMetni => Bicim.Para(Ozet?.SatisToplami ?? 0);
    public string IadeToplamiMetni => Bicim.Para(Ozet?.IadeToplami ?? 0);
    public string IndirimMetni => Bicim.Para(Ozet?.IndirimToplami ?? 0);
    public string FisSayisiMetni => Ozet is null
        ? "0" : $"{Ozet.SatisFisSayisi} satış · {Ozet.IadeFisSayisi} iade";
    public string OrtalamaSepetMetni => Bicim.Para(Ozet?.OrtalamaSepet ?? 0);
    public string KritikStokMetni => (Ozet?.KritikStokSayisi ?? 0).ToString(Bicim.Tr);
    public bool KritikStokVar => (Ozet?.KritikStokSayisi ?? 0) > 0;
    public string AcikVardiyaMetni => (Ozet?.AcikVardiyaSayisi ?? 0).ToString(Bicim.Tr);

    public override Task YukleAsync() => YenileAsync();

    [RelayCommand]
    public async Task YenileAsync()
    {
        await CalistirAsync(async () =>
        {
            // Tarihi seçilen takvim günü olarak yorumla — sınırlar görünüm
            // modelinin zaman diliminde çizilir.
            var (bas, bit) = RaporServisi.YerelGunAraligi(
                BaslangicTarihi, BitisTarihi, _saatDilimi);
            // This single context is shared by every service in this refresh and is disposed when
            // the lambda ends.
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var rapor = new RaporServisi(db);
            var ozet = await rapor.GostergeOzetiGetirAsync(bas, bit);
            var puan = await new MagazaPuaniServisi(db, Baglam.Zaman).HesaplaAsync();
            // Puan is assigned as soon as it is computed, so it stays updated even if a later
            // query in this refresh throws.
            Puan = puan;

            var kritik = await new StokServisi(db, Baglam.Zaman).KritikStoklariGetirAsync();
            KritikStoklar.Clear();
            // Only the first eight items are shown, in the order the service returns them.
            foreach (var ks in kritik.Take(8))
                KritikStoklar.Add(new KritikStokGorunumu(ks, null));

            Ozet = ozet;
            OdemeDagilimi.Clear();
            // Negative nets count as zero in both the total and each share, so positive rows add
            // up to 100. For nets 300, 100 and -50 the total is 400 and the shares are 75, 25 and
            // 0. A total of zero or less gives every row 0 and avoids dividing by zero.
            var toplamNet = ozet.OdemeDagilimi.Sum(x => Math.Max(0, x.Net));
            foreach (var satir in ozet.OdemeDagilimi)
            {
                var oran = toplamNet <= 0 ? 0 : Math.Max(0, satir.Net) * 100.0 / toplamNet;
                OdemeDagilimi.Add(new OdemeDagilimGorunumu(
                    YonetimBicim.OdemeTuruAdi(satir.Tur), satir.Satis, satir.Iade, satir.Net, oran));
            }

            KanalDagilimi.Clear();
            // Channel shares follow the same clamping rule as payment shares.
            var toplamKanalNet = ozet.KanalDagilimi.Sum(x => Math.Max(0, x.Net));
            foreach (var kanal in ozet.KanalDagilimi)
            {
                var oran = toplamKanalNet <= 0 ? 0 : Math.Max(0, kanal.Net) * 100.0 / toplamKanalNet;
                KanalDagilimi.Add(new KanalDagilimGorunumu(
                    kanal.Ad, kanal.FisSayisi, kanal.Satis, kanal.Iade, kanal.Net, oran));
            }
            // A single-day range shows one date, and a longer range shows start and end.
            var aralik = BaslangicTarihi.Date == BitisTarihi.Date
                ? BaslangicTarihi.ToString("dd.MM.yyyy", Bicim.Tr)
                : $"{BaslangicTarihi:dd.MM.yyyy} – {BitisTarihi:dd.MM.yyyy}";
            Bildir($"{aralik}: net ciro {Bicim.Para(ozet.NetCiro)}.", MesajTuru.Bilgi);
        });
    }

    [RelayCommand]
    public Task BugunAsync()
    {
        // Setting the dates does not reload anything by itself, so the refresh is called
        // explicitly afterwards.
        var bugun = TimeZoneInfo.ConvertTime(Baglam.Zaman.GetUtcNow(), _saatDilimi).Date;
        BaslangicTarihi = bugun;
        BitisTarihi = bugun;
        return YenileAsync();
    }
}
