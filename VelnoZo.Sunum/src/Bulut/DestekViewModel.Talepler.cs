/*
 * Drives a support-ticket screen in which data flows from the IKasaDestek service into bindable
 * state. YukleAsync first checks that the device is registered, then flushes the offline queue and
 * rebuilds the ticket list. Selecting a ticket starts a detail load that fills the message list
 * and header. Sending a ticket or a reply sets Mesgul to disable both commands, then refreshes the
 * list and restores the selection. The row records wrap DTOs and expose only display strings, and
 * Bildir is the one place that sets the status line and its severity.
 */
using System.Collections.ObjectModel;
using System.Net.Http;
using VelnoZo.BulutIstemci;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Bulut;

/// <summary>Öncelik seçim kutusundaki bir seçenek.</summary>
public sealed record OncelikSecenegi(DestekOnceligi Deger, string Ad)
{
    /// <summary>
    /// Returning Ad makes a combo box that has no item template show the priority's display name
    /// instead of the record's default text.
    /// </summary>
    public override string ToString() => Ad;
}

/// <summary>Destek talebi liste satırı — görüntü alanlarıyla.</summary>
public sealed record DestekTalebiSatiri(DestekTalebiOzetiDto Ozet)
{
    public Guid Id => Ozet.Id;
    public string NoMetni => "#" + Ozet.No;
    public string Konu => Ozet.Konu;
    public string OncelikMetni => DestekKurallari.OncelikAdi(Ozet.Oncelik);
    public string DurumMetni => DestekKurallari.DurumAdi(Ozet.Durum);
    public bool YeniYanit => Ozet.YeniYanit;
    /// <summary>
    /// Only the Kapandi status counts as closed; every other state, including resolved-like ones,
    /// stays open.
    /// </summary>
    public bool Kapali => Ozet.Durum == DestekDurumu.Kapandi;
    /// <summary>
    /// SpecifyKind forces the value to be read as UTC whatever Kind it arrived with, so ToLocalTime
    /// always shifts it into the machine's zone before it is formatted as day.month.year
    /// hours:minutes.
    /// </summary>
    public string ZamanMetni
        => DateTime.SpecifyKind(Ozet.SonGuncellemeUtc, DateTimeKind.Utc)
            .ToLocalTime().ToString("dd.MM.yyyy HH:mm", Ortak.Bicim.Tr);

    /// <summary>
    /// This yields text such as "#42 Printer · Open", where the number, subject and status come
    /// from the properties above.
    /// </summary>
    public override string ToString() => $"{NoMetni} {Konu} · {DurumMetni}";
}

/// <summary>Konuşma gövdesindeki baloncuk — kurucu ayrımıyla.</summary>
public sealed record DestekMesajiSatiri(DestekMesajiDto Mesaj)
{
    public bool KurucuMu => Mesaj.KurucuMu;
    public string Yazan => Mesaj.YazanAdi;
    public string Metin => Mesaj.Mesaj;
    public string ZamanMetni
        => DateTime.SpecifyKind(Mesaj.ZamanUtc, DateTimeKind.Utc)
            .ToLocalTime().ToString("dd.MM.yyyy HH:mm", Ortak.Bicim.Tr);
}

/// <summary>
/// Yönetici Masası "Destek / Geri Bildirim" ekranının sunum mantığı: talep oluşturma
/// (öncelik seçimli) ve durum/yanıt takibi (bekleyen/yanıtlandı/çözüldü).
/// </summary>
public sealed partial class DestekViewModel : ObservableObject
{
    private readonly IKasaDestek _destek;
    /// <summary>
    /// Null when no sender name was given or it was only whitespace, so requests never carry an
    /// empty name.
    /// </summary>
    private readonly string? _gonderen;

    [ObservableProperty] private string _konu = string.Empty;
    /// <summary>
    /// Non-nullable; the constructor sets it to the second priority option, so GonderAsync can read
    /// SeciliOncelik.Deger without a null check.
    /// </summary>
    [ObservableProperty] private OncelikSecenegi _seciliOncelik;
    [ObservableProperty] private string _mesaj = string.Empty;
    [ObservableProperty] private string? _ekranDetayi;
    [ObservableProperty] private string _iletisim = string.Empty;

    /// <summary>
    /// Each change also runs OnSeciliTalepChanged, which starts loading that ticket's messages.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(TalepSecili))]
    private DestekTalebiSatiri? _seciliTalep;

    [ObservableProperty] private string _talepBasligi = string.Empty;
    [ObservableProperty] private string _yanitMetni = string.Empty;
    /// <summary>
    /// Toggling Mesgul re-queries CanExecute on both send commands, so neither can start while a
    /// request is in flight.
    /// </summary>
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(GonderCommand), nameof(YanitlaCommand))] private bool _mesgul;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(DurumVar))] private string _durum = string.Empty;
    [ObservableProperty] private MesajTuru _mesajTuru;
    [ObservableProperty] private string _listeDurumu = string.Empty;
    [ObservableProperty] private int _bekleyen;
    /// <summary>
    /// Starts true so the form is usable until YukleAsync reports that the device is not
    /// registered.
    /// </summary>
    [ObservableProperty] private bool _cihazTanimli = true;

    public DestekViewModel(IKasaDestek destek, string? ekranDetayi, string? gonderenAdi = null,
        string? uygulamaSurumu = null, string? cihazAdi = null)
    {
        _destek = destek ?? throw new ArgumentNullException(nameof(destek));
        _gonderen = string.IsNullOrWhiteSpace(gonderenAdi) ? null : gonderenAdi.Trim();
        UygulamaSurumu = uygulamaSurumu;
        CihazAdi = cihazAdi;
        // Ekran detayı formun bir alanına yazılır; çok uzun olursa metni kırpılır.
        var detay = (ekranDetayi ?? string.Empty).Trim();
        // The backing field is written directly, so no change notification fires during
        // construction; text longer than EkranDetayiEnUzun keeps only its first EkranDetayiEnUzun
        // characters.
        _ekranDetayi = detay.Length > DestekKurallari.EkranDetayiEnUzun ? detay[..DestekKurallari.EkranDetayiEnUzun] : detay;
        // Oncelikler is initialised before the constructor body runs, so it is filled here; index
        // 1 requires DestekOnceligi to have at least two members.
        _seciliOncelik = Oncelikler[1];
    }

    /// <summary>
    /// One option per enum member, in the order Enum.GetValues returns them, which is sorted by
    /// underlying value.
    /// </summary>
    public IReadOnlyList<OncelikSecenegi> Oncelikler { get; } = Enum.GetValues<DestekOnceligi>()
        .Select(o => new OncelikSecenegi(o, DestekKurallari.OncelikAdi(o))).ToList();

    public ObservableCollection<DestekTalebiSatiri> Talepler { get; } = [];
    public ObservableCollection<DestekMesajiSatiri> Mesajlar { get; } = [];

    /// <summary>Destek talebiyle gönderilen uygulama sürümü.</summary>
    public string? UygulamaSurumu { get; }

    /// <summary>Destek talebiyle gönderilen cihaz adı.</summary>
    public string? CihazAdi { get; }

    public bool DurumVar => !string.IsNullOrEmpty(Durum);
    public bool TalepSecili => SeciliTalep is not null;

    /// <summary>Henüz okunmamış (yeni yanıtlı) talep sayısı.</summary>
    public int YeniYanitSayisi => Talepler.Count(t => t.YeniYanit);

    /// <summary>
    /// The load is started without being awaited; overlapping loads from fast re-selection are
    /// resolved by the ReferenceEquals checks in TalepYukleAsync.
    /// </summary>
    partial void OnSeciliTalepChanged(DestekTalebiSatiri? value) => _ = TalepYukleAsync(value);

    [RelayCommand]
    public async Task YukleAsync()
    {
        // On an unregistered device, neither the queue nor the list is touched.
        CihazTanimli = await _destek.CihazTanimliMiAsync();
        if (!CihazTanimli)
        {
            Bildir("Bu bilgisayar henüz etkinleştirilmemiş; destek talebini web panelinden (Destek) açabilirsiniz.", MesajTuru.Uyari);
            return;
        }
        // Bekleyen talep/yanıt kuyruğu önce gönderilir: çevrimdışıyken oluşanlar bağlantı gelince iletilir.
        try { await _destek.KuyruguGonderAsync(); }
        catch (Exception ex) when (ex is not OperationCanceledException) { /* sonraki yenilemede tekrarlanır */ }
        await ListeyiYenileAsync();
    }

    private async Task ListeyiYenileAsync()
    {
        try
        {
            var sonuc = await _destek.TalepleriGetirAsync();
            // The id is kept because the list is rebuilt from new row instances, so the old
            // reference cannot be found again.
            var secili = SeciliTalep?.Id;
            Talepler.Clear();
            foreach (var t in sonuc.Veri)
            {
                Talepler.Add(new DestekTalebiSatiri(t));
            }
            OnPropertyChanged(nameof(YeniYanitSayisi));
            // The status line is built after this. For example, an online result with 3 tickets, 1
            // queued item and 2 unread replies reads "3 talep · 1 gönderilmeyi bekliyor · 2 yeni
            // yanıt".
            Bekleyen = await _destek.BekleyenSayisiAsync();
            // Çevrimdışıysa eldeki (varsa son alınan) bilgiyle çalışıldığı açıkça belli edilir.
            ListeDurumu = (sonuc.Cevrimdisi
                ? $"Çevrimdışı — {(sonuc.ZamanUtc is { } s ? $"son bilgi {YerelZaman(s)}" : "kayıtlı bilgi yok")}"
                : $"{Talepler.Count} talep")
                + (Bekleyen > 0 ? $" · {Bekleyen} gönderilmeyi bekliyor" : string.Empty)
                + (YeniYanitSayisi > 0 ? $" · {YeniYanitSayisi} yeni yanıt" : string.Empty);
            // Seçili talep listede yeniden oluşturulmuşsa seçimi/detayı korunur.
            if (secili is { } id && Talepler.FirstOrDefault(t => t.Id == id) is { } tekrar)
            {
                // Assigning the rebuilt row goes through the generated setter, which reloads the
                // detail when the value differs from the current one.
                SeciliTalep = tekrar;
            }
        }
        catch (Exception ex) when (ex is BulutIstekHatasi or BulutLisansReddi)
        {
            // Only these two cloud errors are shown in the list status; any other exception
            // propagates to the caller.
            ListeDurumu = ex.Message;
        }
    }

    /// <summary>
    /// Only the busy flag is checked; empty subject or message text is not rejected here.
    /// </summary>
    private bool GonderilebilirMi() => !Mesgul;

    [RelayCommand(CanExecute = nameof(GonderilebilirMi))]
    public async Task GonderAsync()
    {
        Mesgul = true;
        try
        {
            // A new Guid is made for each send attempt. A blank contact field is sent as null, and
            // a filled one is sent trimmed.
            var istek = new DestekTalebiIstegi(
                Guid.NewGuid(), Konu, SeciliOncelik.Deger, Mesaj, EkranDetayi, UygulamaSurumu, CihazAdi,
                _gonderen, string.IsNullOrWhiteSpace(Iletisim) ? null : Iletisim.Trim());
            var sonuc = await _destek.TalepGonderAsync(istek);
            // A result with Gonderildi false is shown as a warning rather than an error, and the
            // form is still cleared.
            Bildir(sonuc.Mesaj, sonuc.Gonderildi ? MesajTuru.Bilgi : MesajTuru.Uyari);
            // Only subject and message are cleared; priority, contact and screen detail stay for
            // the next ticket.
            Konu = string.Empty;
            Mesaj = string.Empty;
            await ListeyiYenileAsync();
            // The new ticket is selected only if the service returned it and it appears in the
            // refreshed list.
            if (sonuc.Talep is { } t && Talepler.FirstOrDefault(x => x.Id == t.Ozet.Id) is { } satir)
            {
                SeciliTalep = satir;
            }
        }
        catch (Exception ex) when (ex is BulutIstekHatasi or BulutLisansReddi)
        {
            Bildir(ex.Message, MesajTuru.Hata);
        }
        finally
        {
            // The finally block re-enables both commands even when an exception not caught above
            // escapes.
            Mesgul = false;
        }
    }

    [RelayCommand(CanExecute = nameof(GonderilebilirMi))]
    public async Task YanitlaAsync()
    {
        // Without a selected ticket, the reply command does nothing and Mesgul is left unchanged.
        if (SeciliTalep is not { } satir)
        {
            return;
        }
        Mesgul = true;
        try
        {
            var sonuc = await _destek.YanitGonderAsync(satir.Id, new DestekYanitIstegi(YanitMetni, _gonderen));
            Bildir(sonuc.Mesaj, sonuc.Gonderildi ? MesajTuru.Bilgi : MesajTuru.Uyari);
            YanitMetni = string.Empty;
            // The returned thread is shown at once, before the list refresh, which may then
            // reselect the row and reload it.
            if (sonuc.Talep is { } guncel)
            {
                MesajlariGoster(guncel);
            }
            await ListeyiYenileAsync();
        }
        catch (Exception ex) when (ex is BulutIstekHatasi or BulutLisansReddi)
        {
            Bildir(ex.Message, MesajTuru.Hata);
        }
        finally
        {
            Mesgul = false;
        }
    }

    private async Task TalepYukleAsync(DestekTalebiSatiri? satir)
    {
        if (satir is null)
        {
            Mesajlar.Clear();
            TalepBasligi = string.Empty;
            return;
        }
        try
        {
            var talep = await _destek.TalepGetirAsync(satir.Id);
            // If the selection changed while awaiting, this response belongs to an older row and
            // is dropped.
            if (!ReferenceEquals(SeciliTalep, satir))
            {
                return; // Bu arada başka talep seçildi; bayat cevabı yok say.
            }
            MesajlariGoster(talep);
            if (satir.YeniYanit)
            {
                // Açılan talebin okunmamış yanıt işareti kalksın — salt görsel.
                var i = Talepler.IndexOf(satir);
                if (i >= 0)
                {
                    // The row is replaced with a copy whose YeniYanit is false; the service is not
                    // told that the reply was read.
                    Talepler[i] = new DestekTalebiSatiri(satir.Ozet with { YeniYanit = false });
                }
                OnPropertyChanged(nameof(YeniYanitSayisi));
            }
        }
        catch (Exception ex) when (ex is BulutErisimHatasi or BulutIstekHatasi or BulutLisansReddi)
        {
            if (!ReferenceEquals(SeciliTalep, satir))
            {
                return; // Önceki seçimin hatası yeni seçilen talebin detayını silmesin.
            }
            // Mesaj geçmişi alınamadı; yalnızca talep başlığı gösterilir.
            Mesajlar.Clear();
            // The header omits the status here because it comes from the list row, not from
            // fetched details.
            TalepBasligi = $"{satir.NoMetni} · {satir.Konu}";
            // A connectivity error gets a fixed offline text; the other errors show their own
            // message.
            Bildir(ex is BulutErisimHatasi ? "Çevrimdışı: mesajlar bağlantı gelince görüntülenebilir." : ex.Message, MesajTuru.Uyari);
        }
    }

    /// <summary>
    /// The messages are cleared and rebuilt in service order, and the header shows number, subject
    /// and the status name.
    /// </summary>
    private void MesajlariGoster(DestekTalebiDto d)
    {
        Mesajlar.Clear();
        foreach (var m in d.Mesajlar)
        {
            Mesajlar.Add(new DestekMesajiSatiri(m));
        }
        TalepBasligi = $"#{d.Ozet.No} · {d.Ozet.Konu} · {DestekKurallari.DurumAdi(d.Ozet.Durum)}";
    }

    /// <summary>
    /// Setting Durum also raises DurumVar, which shows or hides the status banner.
    /// </summary>
    private void Bildir(string mesaj, MesajTuru tur)
    {
        Durum = mesaj;
        MesajTuru = tur;
    }

    /// <summary>
    /// This uses the same UTC-to-local conversion and format as the row records, so the list status
    /// and the rows show times alike.
    /// </summary>
    private static string YerelZaman(DateTime utc)
    {
        var v = DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
        return v.ToString("dd.MM.yyyy HH:mm", Bicim.Tr);
    }

    /// <summary>
    /// Destek talebine konacak ekran detayı metni: hangi ekrandayken, uygulama sürümü, cihaz adı
    /// ve işletim sistemi (boş olanlar atlanır).
    /// </summary>
    public static string EkranDetayiOlustur(string ekran, string? surum, string? cihaz, string? isletimSistemi = null)
        => string.Join(" · ", new[] { "Ekran: " + ekran,
            string.IsNullOrWhiteSpace(surum) ? null : "Sürüm: " + surum,
            string.IsNullOrWhiteSpace(cihaz) ? null : "Cihaz: " + cihaz,
            string.IsNullOrWhiteSpace(isletimSistemi) ? null : isletimSistemi }.Where(x => x is not null));
}
