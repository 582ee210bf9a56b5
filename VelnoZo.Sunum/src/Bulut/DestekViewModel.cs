/*
 * Backs the support page: it lists the user's support tickets, shows the conversation of the
 * selected one, and sends new tickets or replies with a limited number of attached files.
 * Selecting a ticket through Secili or SeciliYap loads its messages. TalepleriYenileAsync rebuilds
 * the list and reloads the selected conversation, and both send commands call it after success.
 * Attachments stay as file paths in Ekler until a send, when EkleriOlustur reads them into one
 * event record passed to the client together with the text.
 */
using System.Collections.ObjectModel;
using System.IO;
using VelnoZo.BulutIstemci;
using VelnoZo.Donanim;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;

namespace VelnoZo.Sunum.Bulut;

/// <summary>Öncelik seçim kutusundaki bir seçenek.</summary>
public sealed record OncelikSecenegi(DestekOnceligi Deger, string Ad)
{
    /// <summary>
    /// A list control that shows the record directly displays the readable name instead of the
    /// record's default text.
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
    public bool Kapali => Ozet.Durum == DestekDurumu.Kapali;
    /// <summary>
    /// SpecifyKind marks the server time as UTC, so ToLocalTime converts it even when it was
    /// deserialized with another kind.
    /// </summary>
    public string ZamanMetni
        => DateTime.SpecifyKind(Ozet.SonGuncellemeUtc, DateTimeKind.Utc)
            .ToLocalTime().ToString("dd.MM.yyyy HH:mm", Ortak.Bicim.Tr);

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
/// Destek sayfası modeli: yeni talep ve önceki mesajlaşmalar.
/// </summary>
public sealed partial class DestekViewModel : ObservableObject
{
    /// <summary>Eklerin toplam boyut üst sınırı.</summary>
    private const int EkSinirBayt = 25 * 1024 * 1024;

    private readonly DestekAktivasyonIstemcisi _istemci;
    private readonly LisansKiraYapilandirmasi _kullanici;
    private readonly AppConfig _magaza;
    /// <summary>
    /// Incremented at the start of every message load. A response whose number no longer matches
    /// belongs to an older selection and is dropped.
    /// </summary>
    private int _mesajYuklemeSirasi;

    public OncelikSecenegi[] OncelikSecenekleriListesi { get; }

    public ObservableCollection<DestekTalebiSatiri> Liste { get; } = [];
    public ObservableCollection<DestekMesajiSatiri> Mesajlar { get; } = [];
    public ObservableCollection<string> Ekler { get; } = [];

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SeciliKonusmaVar))]
    [NotifyCanExecuteChangedFor(nameof(YanitlaCommand))]
    public partial DestekTalebiSatiri? Secili { get; set; }

    public bool SeciliKonusmaVar => Secili is not null;

    [ObservableProperty] public partial DestekOnceligi Oncelik { get; set; } = DestekOnceligi.Normal;
    [ObservableProperty] public partial string Konu { get; set; } = string.Empty;
    [ObservableProperty] public partial string Aciklama { get; set; } = string.Empty;
    [ObservableProperty] public partial string? Yanit { get; set; }

    /// <summary>Konuşma sonunda en alta kaydırılır (Pencere aboneliği).</summary>
    public event Action? MesajlarDegisti;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(YollaCommand))]
    [NotifyCanExecuteChangedFor(nameof(YanitlaCommand))]
    [NotifyCanExecuteChangedFor(nameof(EkSecCommand))]
    [NotifyCanExecuteChangedFor(nameof(EkKaldirCommand))]
    public partial bool Mesgul { get; set; }
    [ObservableProperty] public partial string? HataMesaji { get; set; }
    [ObservableProperty] public partial string? BasariMesaji { get; set; }

    public DestekViewModel(DestekAktivasyonIstemcisi istemci, LisansKiraYapilandirmasi kullanici, AppConfig magaza)
    {
        _istemci = istemci;
        _kullanici = kullanici;
        _magaza = magaza;
        OncelikSecenekleriListesi =
        [
            new(DestekOnceligi.Normal, DestekKurallari.OncelikAdi(DestekOnceligi.Normal)),
            new(DestekOnceligi.Yuksek, DestekKurallari.OncelikAdi(DestekOnceligi.Yuksek)),
            new(DestekOnceligi.Acil, DestekKurallari.OncelikAdi(DestekOnceligi.Acil)),
        ];
    }

    /// <summary>
    /// Changing the selection starts the message load without awaiting it. Clearing the selection
    /// leaves the old messages in place.
    /// </summary>
    partial void OnSeciliChanged(DestekTalebiSatiri? value)
    {
        if (value is not null)
        {
            _ = MesajlariYenileAsync(value.Id);
        }
    }

    /// <summary>
    /// Talebi seçip konuşmasını açar. Öğe listede henüz yoksa sessizce geçer.
    /// </summary>
    public void SeciliYap(Guid talepId)
    {
        var satir = Liste.FirstOrDefault(x => x.Id == talepId);
        // The reference check avoids re-assigning the row already selected, which would trigger
        // another load.
        if (satir is not null && !ReferenceEquals(Secili, satir))
        {
            Secili = satir;
        }
    }

    public async Task TalepleriYenileAsync()
    {
        HataMesaji = null;
        var talepler = await _istemci.DestekTalepleriAsync();
        // The list is rebuilt with new row objects. Secili keeps the old row object, so only its
        // Id is used below to reload the conversation. Exceptions are not caught here; callers
        // handle them.
        Liste.Clear();
        foreach (var talep in talepler)
        {
            Liste.Add(new DestekTalebiSatiri(talep));
        }
        if (Secili is not null)
        {
            await MesajlariYenileAsync(Secili.Id);
        }
    }

    [RelayCommand]
    private void EkSec()
    {
        var kutu = new OpenFileDialog
        {
            Title = "Ekran görüntüsü veya dosya ekle (en çok 3)",
            Multiselect = true,
            Filter = "Görsel ve belgeler|*.png;*.jpg;*.jpeg;*.webp;*.gif;*.bmp;*.log;*.txt|Tüm dosyalar|*.*",
        };
        if (kutu.ShowDialog() != true)
        {
            return;
        }
        // If the limit were 3 and one file were attached, kalan would be 2. Picking four files
        // adds the first two, and the message reports that only 2 were taken. Math.Max keeps a
        // non-positive remainder from showing as negative.
        var kalan = DestekKurallari.EkSiniri - Ekler.Count;
        foreach (var yol in kutu.FileNames.Take(kalan))
        {
            Ekler.Add(yol);
        }
        HataMesaji = kutu.FileNames.Length <= kalan ? null
            : $"En fazla {DestekKurallari.EkSiniri} ek — seçimden yalnız ilk {Math.Max(kalan, 0)} alındı.";
    }

    [RelayCommand]
    private void EkKaldir(string? yol)
    {
        if (yol is not null)
        {
            Ekler.Remove(yol);
        }
    }

    /// <summary>Ek dosyalar tek kerelik olay kaydına yollanır.</summary>
    private bool EkleriOlustur(out NitelikDestegiKaydiIstek? iskelet, out string? hata)
    {
        // Returns false with a message when any file cannot be read or the running total passes
        // the size limit. On success, iskelet stays null when Ekler is empty, so a send then
        // carries no attachment record.
        iskelet = null;
        hata = null;
        var olaylar = new List<ExternalLogPackageDto>();
        long toplam = 0;
        foreach (var yol in Ekler)
        {
            byte[] bayt;
            try
            {
                bayt = File.ReadAllBytes(yol);
            }
            catch
            {
                hata = $"Ek okunamadı: {Path.GetFileName(yol)}";
                return false;
            }
            toplam += bayt.LongLength;
            // The total is checked after each file, so a send fails as soon as the combined size
            // exceeds 26,214,400 bytes (25 MB), not only when a single file does.
            if (toplam > EkSinirBayt)
            {
                hata = $"Ekler çok büyük (en çok {EkSinirBayt / (1024 * 1024)} MB).";
                return false;
            }
            var uzanti = Path.GetExtension(yol).TrimStart('.').ToLowerInvariant();
            // Extensions in GorselUzantilari become "image" and ".log" becomes "system_log";
            // everything else is "file". The extension is lower-cased first, so ".PNG" matches
            // like ".png".
            var tip = DestekKurallari.GorselUzantilari.Contains(uzanti) ? "image"
                : uzanti == "log" ? "system_log"
                : "file";
            olaylar.Add(new ExternalLogPackageDto
            {
                LogType = tip,
                Title = Path.GetFileNameWithoutExtension(yol),
                SourceName = Path.GetFileName(yol),
                ContentBase64 = Convert.ToBase64String(bayt),
                ContentType = SicakGozlemZarfi.IcerikTipiCoz(yol),
                CollectedAtUtc = File.GetLastWriteTimeUtc(yol),
            });
        }
        if (olaylar.Count > 0)
        {
            // All attachments go into one record. The title falls back to a fixed text when the
            // subject is blank, and FailureHash is derived from the joined list of paths.
            iskelet = new NitelikDestegiKaydiIstek
            {
                EventType = "support_attachment",
                Severity = "info",
                Title = (Konu.Trim() is { Length: > 0 } k ? k : "Destek talebi") + " — ekler",
                Summary = $"{_magaza.StoreName}: {olaylar.Count} ek",
                DetailsJson = "{}",
                OccurredAtUtc = DateTime.UtcNow,
                FailureHash = SicakGozlemZarfi.Sha256(nameof(DestekViewModel), "attachments", string.Join("|", Ekler)),
                LogPackages = olaylar,
            };
        }
        return true;
    }

    [RelayCommand(CanExecute = nameof(OlusturulabilirMi))]
    private async Task YollaAsync()
    {
        HataMesaji = null;
        var konu = Konu.Trim();
        if (konu.Length == 0)
        {
            HataMesaji = "Konuyu yazın.";
            return;
        }
        // Attachments are read before Mesgul is set, so a read or size error returns with the
        // command still enabled and nothing sent.
        if (!EkleriOlustur(out var iskelet, out var hata))
        {
            HataMesaji = hata;
            return;
        }
        Mesgul = true;
        try
        {
            // The form is cleared only after the server accepts the ticket. After the refresh, the
            // new ticket is selected, or the first row if its Id is not in the list.
            var talep = await _istemci.DestekTalebiOlusturAsync(konu, Aciklama, Oncelik, _kullanici.Ad, iskelet);
            Konu = string.Empty;
            Aciklama = string.Empty;
            Ekler.Clear();
            BasariMesaji = $"Talebiniz #{talep.No} oluşturuldu — yanıtı {DestekKurallari.DurumAdi(DestekDurumu.Acik)}'da göreceksiniz.";
            await TalepleriYenileAsync();
            var satir = Liste.FirstOrDefault(x => x.Id == talep.Id);
            Secili = satir ?? Liste.FirstOrDefault();
        }
        catch (Exception ex) when (DestekIzinHatasi.Taninan(ex) is null)
        {
            // Only exceptions for which DestekIzinHatasi.Taninan returns null are shown here.
            // Recognized ones propagate to the caller after finally clears Mesgul.
            HataMesaji = ex.Message;
        }
        finally
        {
            Mesgul = false;
        }
    }

    [RelayCommand(CanExecute = nameof(YanitlanabilirMi))]
    private async Task YanitlaAsync()
    {
        // The selection is captured first, so the reply goes to the conversation chosen when the
        // command started, even if Secili changes during the await.
        var konusma = Secili;
        HataMesaji = null;
        if (konusma is null) return;
        var metin = (Yanit ?? string.Empty).Trim();
        if (metin.Length == 0)
        {
            HataMesaji = "Yanıt metni yazın.";
            return;
        }
        if (!EkleriOlustur(out var iskelet, out var hata))
        {
            HataMesaji = hata;
            return;
        }
        Mesgul = true;
        try
        {
            // The reply text and attachments are cleared only after the send succeeds. The refresh
            // reloads the current conversation, which shows the new message.
            await _istemci.DestekMesajiEkleAsync(konusma.Id, metin, _kullanici.Ad, iskelet);
            Yanit = null;
            Ekler.Clear();
            await TalepleriYenileAsync();
        }
        catch (Exception ex) when (DestekIzinHatasi.Taninan(ex) is null)
        {
            HataMesaji = ex.Message;
        }
        finally
        {
            Mesgul = false;
        }
    }

    [RelayCommand]
    private async Task YenileAsync()
    {
        HataMesaji = null;
        BasariMesaji = null;
        try
        {
            // Unlike the send commands, refreshing does not set Mesgul, so the send commands stay
            // enabled while it runs.
            await TalepleriYenileAsync();
        }
        catch (Exception ex) when (DestekIzinHatasi.Taninan(ex) is null)
        {
            HataMesaji = ex.Message;
        }
    }

    private async Task MesajlariYenileAsync(Guid talepId)
    {
        var sira = ++_mesajYuklemeSirasi;
        // The old conversation is cleared before the await, so the panel shows empty while the new
        // one loads, and also stays empty if the call fails.
        Mesajlar.Clear();
        try
        {
            var (_, mesajlar) = await _istemci.DestekTalebiAsync(talepId);
            // A newer load started during the await, so these messages are discarded and neither
            // the scroll event nor the read signal fires.
            if (sira != _mesajYuklemeSirasi)
            {
                return;
            }
            foreach (var mesaj in mesajlar)
            {
                Mesajlar.Add(new DestekMesajiSatiri(mesaj));
            }
            MesajlarDegisti?.Invoke();
            // Okundu kaydı.
            _ = DestekOkunduSinyaliGonderici.GonderAsync();
        }
        catch (Exception ex) when (DestekIzinHatasi.Taninan(ex) is null)
        {
            HataMesaji = ex.Message;
        }
    }

    private bool OlusturulabilirMi() => !Mesgul;
    /// <summary>
    /// Sending a new ticket needs only an idle page, while a reply also needs a selected
    /// conversation.
    /// </summary>
    private bool YanitlanabilirMi() => !Mesgul && Secili is not null;
}
