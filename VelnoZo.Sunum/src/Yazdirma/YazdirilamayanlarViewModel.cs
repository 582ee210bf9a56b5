/*
 * Lists receipts from a print queue and lets the user retry or cancel them one at a time or all at
 * once, with YazdirmaKuyrugu doing the actual work. YukleAsync refills Isler from the queue and
 * refreshes the printer status. Each action writes its outcome to Mesaj and HataMi, then reloads
 * through YenileAsync. Changing TumGecmis also triggers a reload.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.Yazdirma;

/// <summary>
/// Yazdırılamayanlar (fiş kuyruğu) görünümü: basılamayan fişleri listeler,
/// seçilen fişi tekrar yazdırır ya da iptal eder; istenirse tüm geçmişi gösterir.
/// </summary>
public sealed partial class YazdirilamayanlarViewModel : ObservableObject
{
    private readonly YazdirmaKuyrugu _kuyruk;

    public ObservableCollection<YazdirmaIsiOzeti> Isler { get; } = new();

    [ObservableProperty] private YazdirmaIsiOzeti _seciliIs;
    [ObservableProperty] private string _mesaj = string.Empty;
    [ObservableProperty] private bool _hataMi;
    [ObservableProperty] private bool _tumGecmis;

    public YazdirilamayanlarViewModel(YazdirmaKuyrugu kuyruk)
    {
        _kuyruk = kuyruk ?? throw new ArgumentNullException(nameof(kuyruk));
    }

    public YaziciDurumu Durum => _kuyruk.Durum;

    [RelayCommand]
    public async Task YukleAsync()
    {
        IReadOnlyList<YazdirmaIsiOzeti> liste =
            await _kuyruk.ListeleAsync(!TumGecmis, 200);
        // The list is cleared and rebuilt rather than merged, so rows the queue no longer returns
        // disappear.
        Isler.Clear();
        foreach (YazdirmaIsiOzeti is_ in liste)
        {
            Isler.Add(is_);
        }
        await _kuyruk.DurumuYenileAsync();
        // The "nothing to print" notice appears only in the default view; when the history is on
        // and empty, the current message stays.
        if (Isler.Count == 0 && !TumGecmis)
        {
            Bildir("Basılamayan fiş yok. Yazıcılar sorunsuz çalışıyor.",
                hata: false);
        }
    }

    [RelayCommand]
    public async Task TekrarYazdirAsync(YazdirmaIsiOzeti is_)
    {
        // An explicit command argument takes precedence; SeciliIs is used only when the argument
        // is null.
        YazdirmaIsiOzeti hedef = is_ ?? SeciliIs;
        if (hedef == null)
        {
            Bildir("Listeden bir fiş seçin.", hata: true);
            return;
        }
        // A null return means the receipt printed; any other string is the error text shown to the
        // user.
        string hata = await _kuyruk.TekrarYazdirAsync(hedef.Id);
        Bildir(hata == null
            ? hedef.Baslik + " basıldı."
            : hedef.Baslik + " yine basılamadı: " + hata, hata != null);
        await YenileAsync();
    }

    [RelayCommand]
    public async Task TumunuTekrarYazdirAsync()
    {
        // ToList fixes the set and its count before any retry runs. Only Bekliyor and Basarisiz
        // rows are retried.
        var sorunlu = Isler
            .Where(i => i.Durum is YazdirmaDurumu.Bekliyor or YazdirmaDurumu.Basarisiz)
            .ToList();
        if (sorunlu.Count == 0)
        {
            Bildir("Tekrar yazdırılacak fiş yok.", hata: false);
            return;
        }
        // Retries run one after another. For example, 3 successes out of 5 show "3 / 5" with
        // HataMi true, because 3 < 5.
        int basilan = 0;
        foreach (YazdirmaIsiOzeti is_ in sorunlu)
        {
            if (await _kuyruk.TekrarYazdirAsync(is_.Id) == null)
            {
                basilan++;
            }
        }
        Bildir($"{basilan} / {sorunlu.Count} fiş basıldı.",
            hata: basilan < sorunlu.Count);
        await YenileAsync();
    }

    [RelayCommand]
    public async Task IptalEtAsync(YazdirmaIsiOzeti is_)
    {
        YazdirmaIsiOzeti hedef = is_ ?? SeciliIs;
        if (hedef == null)
        {
            Bildir("Listeden bir fiş seçin.", hata: true);
            return;
        }
        await _kuyruk.IptalEtAsync(hedef.Id);
        Bildir(hedef.Baslik + " listeden kaldırıldı (basılmayacak).",
            hata: false);
        await YenileAsync();
    }

    private async Task YenileAsync()
    {
        // YukleAsync may overwrite the message with its empty-list notice, so the action's message
        // and flag are saved first and restored afterwards.
        string mesaj = Mesaj;
        bool hata = HataMi;
        await YukleAsync();
        Bildir(mesaj, hata);
    }

    private void Bildir(string m, bool hata)
    {
        Mesaj = m;
        HataMi = hata;
    }

    /// <summary>
    /// The reload is started and its task discarded, so a failure in it is not observed here.
    /// </summary>
    partial void OnTumGecmisChanged(bool value) => _ = YukleAsync();
}
