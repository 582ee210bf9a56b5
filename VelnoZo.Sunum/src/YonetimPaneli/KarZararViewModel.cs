using System.Collections.ObjectModel;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Servisler.Raporlar;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Kâr / zarar raporu dönem seçeneği (Günlük, Haftalık, Aylık…).</summary>
public sealed record KarZararDonemSecenegi(KarZararDonemi Donem, string Ad)
{
    public override string ToString() => Ad;
}

/// <summary>Tek bir kâr/zarar dönem satırı — grafik çubukları, renksiz önceden metinleştirilmiş tutar alanlarıyla (XAML'in
/// her kartta ayrı bir dizi dönüştürücü zincirine ihtiyacı olmasın diye).</summary>
public sealed record KarZararSatirGorunumu(KarZararSatiri Satir, double Olcek)
{
    public string Etiket => Satir.Etiket;
    public string NetSatisMetni => Bicim.Para(Satir.NetSatis);
    public string MaliyetMetni => Bicim.Para(Satir.SatilanMalMaliyeti);
    public string BrutKarMetni => Bicim.Para(Satir.BrutKar);
    public string GiderMetni => Bicim.Para(Satir.Giderler);
    public string NetKarMetni => Bicim.Para(Satir.NetKar);

    /// <summary>Net kâr negatifse (zarar) uyarı rengi — net kâr pozitifse normal vurgu.</summary>
    public bool Zarar => Satir.NetKar < 0;

    /// <summary>Çubuk yüksekliği — tüm satırlar aynı <paramref name="Olcek"/> ile ölçeklenir ki küçücük bir 3 TL'lik ciro
    /// dev bir 3 milyonluk ciroyla yan yana geldiğinde aynı skalada kalsın; sıfır olan bir tutar da görünür kalsın diye
    /// bir minimum yükseklik uygulanır.</summary>
    public double SatisYuksekligi => System.Math.Max(2d, System.Math.Abs(Satir.NetSatis) * Olcek);
    public double KarYuksekligi => System.Math.Max(2d, System.Math.Abs(Satir.NetKar) * Olcek);

    /// <summary>Ekran okuyucular için satır başına özet metin (otomasyon adı olarak kullanılır).</summary>
    public string AltMetin
        => $"{Satir.Etiket}: satış {NetSatisMetni} · net kâr {NetKarMetni}";
}

/// <summary>Nakit akışı raporu tablosunun tek satırı (kalem / giriş / çıkış / net).</summary>
public sealed record NakitAkisGorunumu(NakitAkisKalemi Kalem)
{
    public string Ad => Kalem.Kalem;

    /// <summary>Sıfır olan giriş/çıkış alanları boş gösterilir — "₺0,00" anlamlı bir bilgi değil.</summary>
    public string GirisMetni => Kalem.Giris != 0 ? Bicim.Para(Kalem.Giris) : string.Empty;
    public string CikisMetni => Kalem.Cikis != 0 ? Bicim.Para(Kalem.Cikis) : string.Empty;
    public string NetMetni => Bicim.Para(Kalem.Net);
}

public sealed partial class KarZararViewModel : YonetimBolumu
{
    private readonly TimeZoneInfo _tz;

    public IReadOnlyList<KarZararDonemSecenegi> Donemler { get; } = new KarZararDonemSecenegi[]
    {
        new(KarZararDonemi.Gunluk, "Günlük"),
        new(KarZararDonemi.Haftalik, "Haftalık"),
        new(KarZararDonemi.Aylik, "Aylık"),
    };

    public ObservableCollection<KarZararSatirGorunumu> Satirlar { get; } = new();
    public ObservableCollection<NakitAkisGorunumu> NakitAkisi { get; } = new();

    private KarZararRaporu? _rapor;
    public KarZararRaporu? Rapor => _rapor;

    [ObservableProperty] private DateTime _baslangicTarihi;
    [ObservableProperty] private DateTime _bitisTarihi;
    [ObservableProperty] private KarZararDonemSecenegi _secilenDonem;

    // Aralık ya da dönem değişince önceki hesap artık bu seçime ait değildir.
    partial void OnBaslangicTarihiChanged(DateTime value) => _rapor = null;
    partial void OnBitisTarihiChanged(DateTime value) => _rapor = null;
    partial void OnSecilenDonemChanged(KarZararDonemSecenegi value) => _rapor = null;

    [ObservableProperty] private string _netSatisMetni = Bicim.Para(0);
    [ObservableProperty] private string _maliyetMetni = Bicim.Para(0);
    [ObservableProperty] private string _brutKarMetni = Bicim.Para(0);
    [ObservableProperty] private string _giderMetni = Bicim.Para(0);
    [ObservableProperty] private string _netKarMetni = Bicim.Para(0);
    [ObservableProperty] private string _nakitNetMetni = Bicim.Para(0);
    [ObservableProperty] private string _notMetni = string.Empty;

    public KarZararViewModel(YonetimBaglami baglam, TimeZoneInfo? saatDilimi = null) : base(baglam)
    {
        _tz = saatDilimi ?? TimeZoneInfo.Local;
        var bugun = TimeZoneInfo.ConvertTime(baglam.Zaman.GetUtcNow(), _tz).Date;
        // Varsayılan aralık: bu ayın başından bugüne — "ne kadar kazanıldı" sorusu için anlamlı, geniş bir pencere.
        _baslangicTarihi = new DateTime(bugun.Year, bugun.Month, 1);
        _bitisTarihi = bugun;
        _secilenDonem = Donemler[0];
    }

    public override string Baslik => "Kâr / Zarar";

    public override Task YukleAsync() => HesaplaAsync();

    [RelayCommand]
    public async Task HesaplaAsync()
    {
        var (basUtc, bitUtc) = RaporServisi.YerelGunAraligi(BaslangicTarihi, BitisTarihi, _tz);

        KarZararRaporu? rapor = null;
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            rapor = await new KarZararServisi(db).HesaplaAsync(basUtc, bitUtc, SecilenDonem.Donem, _tz);
        }) || rapor is null) return;

        _rapor = rapor;

        // Çubukların kendi kendine ölçeklenme aralığı — tüm dönemler aynı skalada çizilsin diye tek bir ölçek paylaşılır.
        var maxMutlak = rapor.Donemler.Select(d => System.Math.Max(System.Math.Abs(d.NetSatis), System.Math.Abs(d.NetKar))).DefaultIfEmpty(0).Max();
        const double maxYukseklik = 160d; // XAML'deki çubuk gruplarının sahip olduğu piksel alanı
        var olcek = maxMutlak > 0 ? maxYukseklik / maxMutlak : 0;

        Satirlar.Clear();
        foreach (var d in rapor.Donemler) Satirlar.Add(new KarZararSatirGorunumu(d, olcek));

        NakitAkisi.Clear();
        foreach (var k in rapor.NakitAkisi) NakitAkisi.Add(new NakitAkisGorunumu(k));

        NetSatisMetni = Bicim.Para(rapor.Toplam.NetSatis);
        MaliyetMetni = Bicim.Para(rapor.Toplam.SatilanMalMaliyeti);
        BrutKarMetni = Bicim.Para(rapor.Toplam.BrutKar);
        GiderMetni = Bicim.Para(rapor.Toplam.Giderler);
        NetKarMetni = Bicim.Para(rapor.Toplam.NetKar);
        NakitNetMetni = Bicim.Para(rapor.NakitAkisNet);
        NotMetni = "Maliyet satış anındaki maliyetten (reçeteli üründe malzemelerden, diğerlerinde ağırlıklı ortalama maliyetten ya da son alış fiyatından) hesaplanır."
            + (rapor.MaliyetsizUrunSayisi > 0
                ? $" {rapor.MaliyetsizUrunSayisi} satılan ürünün alış fiyatı yok (maliyeti 0 sayıldı)."
                : string.Empty);

        Bildir($"{SecilenDonem.Ad} kâr / zarar: net kâr {NetKarMetni}.", rapor.Toplam.NetKar < 0 ? MesajTuru.Uyari : MesajTuru.Bilgi);
    }

    [RelayCommand]
    public async Task ExcelAktarAsync()
    {
        if (_rapor is null) await HesaplaAsync();
        if (_rapor is null) return; // Hesapla, bir önceki çağrının kendi kendine zaten bildirdiği bir hatayla sonlanmış olabilir

        if (Baglam.Dosya is null)
        {
            Bildir("Dosya kaydetme bu ortamda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }

        var adi = $"kar-zarar-{BaslangicTarihi:yyyyMMdd}-{BitisTarihi:yyyyMMdd}.xlsx";
        var akis = KarZararServisi.ExcelUret(_rapor, _tz);
        var kaydedilen = await Baglam.Dosya.KaydetAsync(adi, "Excel dosyası (*.xlsx)|*.xlsx", akis);
        if (kaydedilen is not null)
            Bildir("Excel kaydedildi: " + kaydedilen, MesajTuru.Basari);
        // null → kullanıcı kaydetme ekranını vazgeçip kapattı: tasarım gereği sessiz, başarı/uyarı ezilmesin.
    }
}
