/*
 * View model for a payment window that fills a sale total with one or more payment parts: cash,
 * card, custom types, and credit tied to a customer. The keypad edits the amount text, which turns
 * into the amount for the next part. When that text is empty, the next part defaults to the full
 * remaining amount. Amounts are long minor units, and every derived total is recomputed from
 * Parcalar and Toplam on each read. Changes to Parcalar raise notifications through Yenile, while
 * Toplam and TutarMetni notify through attributes. Tamamla merges the parts into Sonuc and raises
 * KapatIstendi; Vazgec raises the same event with Sonuc left null.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data.Varliklar;
using VelnoZo.Data.Ortak;
using VelnoZo.Servisler.Finans;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.HizliSatis;

/// <summary>Ödeme penceresi: karışık ödeme + tuş takımı + kalan mantığı.</summary>
public sealed partial class OdemePaneliViewModel : ObservableObject
{
    /// <summary>
    /// Every add, remove or clear on this collection runs Yenile through the handler attached in
    /// the constructor.
    /// </summary>
    public ObservableCollection<OdemeParcasi> Parcalar { get; } = [];
    public IReadOnlyList<OdemeTuruOzeti> OzelTurler { get; }
    public bool OzelTurVar => OzelTurler.Count > 0;
    public bool NakitAcik { get; }
    public bool KartAcik { get; }
    public bool VeresiyeAcik { get; }
    /// <summary>
    /// True only when a discount callback was supplied.
    /// </summary>
    public bool IndirimVar => _indirimUygula is not null;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(MusteriMetni))]
    private (Guid Id, string Ad)? _musteri;
    /// <summary>
    /// The positional pattern matches only a non-null tuple and takes its name part.
    /// </summary>
    public string MusteriMetni => Musteri is var (_, ad) ? "Müşteri: " + ad : string.Empty;
    [ObservableProperty, NotifyPropertyChangedFor(
        nameof(ToplamMetni), nameof(Kalan), nameof(KalanMetni), nameof(TamamlanabilirMi), nameof(GirilenTutar),
        nameof(ParaUstu), nameof(ParaUstuMetni), nameof(ParaUstuVar), nameof(EklenecekMetni))]
    private long _toplam;
    public string ToplamMetni => Bicim.Para(Toplam);
    public long Odenen => Parcalar.Sum(p => p.Tutar);
    public string OdenenMetni => Bicim.Para(Odenen);
    /// <summary>
    /// Clamped so it never goes below zero.
    /// </summary>
    public long Kalan => Math.Max(0, Toplam - Odenen);
    public string KalanMetni => Bicim.Para(Kalan);
    public bool TamamlanabilirMi => Kalan == 0 && Parcalar.Count > 0;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(GirilenTutar), nameof(ParaUstu), nameof(ParaUstuMetni), nameof(ParaUstuVar), nameof(EklenecekMetni))]
    private string _tutarMetni = string.Empty;
    [ObservableProperty] private string _mesaj = string.Empty;
    /// <summary>
    /// Empty text means "pay the whole remaining amount", so with Kalan 5000 an empty entry gives
    /// 5000. Text that does not parse, or parses to zero or less, gives -1, which callers treat as
    /// invalid.
    /// </summary>
    public long GirilenTutar => string.IsNullOrWhiteSpace(TutarMetni) ? Kalan : Bicim.TutarCoz(TutarMetni) is { } t && t > 0 ? t : -1;
    public string EklenecekMetni => GirilenTutar >= 0 ? "Eklenecek: " + Bicim.Para(Math.Min(GirilenTutar, Kalan)) : "Geçersiz tutar";
    /// <summary>
    /// Change due on the current entry: with Kalan 8250 and 10000 typed, this is 1750.
    /// </summary>
    public long ParaUstu => GirilenTutar > Kalan ? GirilenTutar - Kalan : 0;
    public bool ParaUstuVar => ParaUstu > 0 || SonParaUstu > 0;
    /// <summary>
    /// Shows the pending change for the typed amount if there is any, otherwise the change already
    /// recorded on the cash parts.
    /// </summary>
    public string ParaUstuMetni => Bicim.Para(ParaUstu > 0 ? ParaUstu : SonParaUstu);
    /// <summary>
    /// Counts only parts whose received cash exceeds the applied amount; AlinanNakit is non-null
    /// there because the comparison with null is false.
    /// </summary>
    public long SonParaUstu => Parcalar.Where(p => p.AlinanNakit > p.Tutar).Sum(p => p.AlinanNakit!.Value - p.Tutar);
    /// <summary>
    /// Null until Tamamla runs, and set back to null by Vazgec.
    /// </summary>
    public IReadOnlyList<OdemeGirdisi>? Sonuc { get; private set; }
    public event EventHandler? KapatIstendi;
    [ObservableProperty] private MesajTuru _mesajTuru;
    [ObservableProperty] private string _bolmeMetni = string.Empty;
    /// <summary>
    /// _bolunenKisi is the number of people in the split and _kalanKisi is how many still have to
    /// pay; zero in both means no split is active.
    /// </summary>
    private int _kalanKisi, _bolunenKisi;
    private readonly Func<Task<(Guid Id, string Ad)?>>? _musteriSec;
    private readonly Func<Task<long?>>? _indirimUygula;

    public OdemePaneliViewModel(long toplam, IReadOnlyList<OdemeTuruOzeti>? ozelTurler = null,
        bool nakitAcik = true, bool kartAcik = true, bool veresiyeAcik = true,
        Func<Task<(Guid Id, string Ad)?>>? musteriSec = null,
        Func<Task<long?>>? indirimUygula = null, (Guid Id, string Ad)? musteri = null)
    {
        if (toplam <= 0) throw new ArgumentOutOfRangeException(nameof(toplam), "Ödenecek tutar sıfırdan büyük olmalı.");
        _toplam = toplam;
        OzelTurler = ozelTurler ?? [];
        NakitAcik = nakitAcik;
        KartAcik = kartAcik;
        _musteriSec = musteriSec;
        // Credit needs a way to pick a customer, so it stays off without the picker callback.
        VeresiyeAcik = veresiyeAcik && musteriSec is not null;
        _indirimUygula = indirimUygula;
        Musteri = musteri;
        // Parcalar carries no attribute-based notifications, so this handler is what keeps the
        // bound totals current.
        Parcalar.CollectionChanged += (_, _) => Yenile();
    }

    private void Bildir(string mesaj, MesajTuru tur = MesajTuru.Bilgi) { Mesaj = mesaj; MesajTuru = tur; }

    /// <summary>
    /// Raises the Parcalar-dependent properties and re-evaluates Tamamla's CanExecute, which is
    /// bound to TamamlanabilirMi.
    /// </summary>
    private void Yenile()
    {
        OnPropertyChanged(nameof(Odenen));
        OnPropertyChanged(nameof(OdenenMetni));
        OnPropertyChanged(nameof(Kalan));
        OnPropertyChanged(nameof(KalanMetni));
        OnPropertyChanged(nameof(TamamlanabilirMi));
        OnPropertyChanged(nameof(GirilenTutar));
        OnPropertyChanged(nameof(EklenecekMetni));
        OnPropertyChanged(nameof(ParaUstu));
        OnPropertyChanged(nameof(ParaUstuMetni));
        OnPropertyChanged(nameof(ParaUstuVar));
        OnPropertyChanged(nameof(SonParaUstu));
        TamamlaCommand.NotifyCanExecuteChanged();
    }

    /// <summary>Tuş takımına basıldı ('0'-'9' veya tek ',').</summary>
    [RelayCommand]
    public void TusBas(string tus)
    {
        if (string.IsNullOrEmpty(tus)) return;
        // Only one decimal comma is allowed.
        if (tus == "," && TutarMetni.Contains(',')) return;
        int v = TutarMetni.IndexOf(',');
        // Blocks a third decimal digit: "12,50" has the comma at index 2 and length 5, and 5-2 = 3
        // > 2, so further input is rejected.
        if (v >= 0 && TutarMetni.Length - v > 2) return;
        if (TutarMetni.Length >= 10) return;
        // A leading comma is written as "0,".
        TutarMetni = TutarMetni.Length == 0 && tus == "," ? "0," : TutarMetni + tus;
    }

    [RelayCommand] public void Sil() { if (TutarMetni.Length > 0) TutarMetni = TutarMetni[..^1]; }
    [RelayCommand] public void Temizle() => TutarMetni = string.Empty;

    /// <summary>Mevcut tutara hızlı tutar ekler.</summary>
    [RelayCommand]
    public void TutarEkle(string tutar)
    {
        if (Bicim.TutarCoz(tutar) is not { } ekle || ekle <= 0) return;
        // If the current entry is blank or does not parse, the quick amount starts from zero.
        long mevcut = !string.IsNullOrWhiteSpace(TutarMetni) && Bicim.TutarCoz(TutarMetni) is { } m ? m : 0;
        TutarMetni = YaziyaCevir(mevcut + ekle);
    }

    private static string YaziyaCevir(long kurus) =>
        ((decimal)kurus / Olcekler.Para).ToString("0.##", Bicim.Tr);

    /// <summary>Kalanı (kuruş, yukarı yuvarlanmış) N eşit paya böler; her seferinde sıradaki payı tutar olarak yazar.</summary>
    [RelayCommand]
    public void Bol(string kisi)
    {
        // Accepts 2 to 100 people, and only while something is still owed.
        if (!int.TryParse(kisi, out int n) || n < 2 || n > 100 || Kalan <= 0) return;
        _bolunenKisi = _kalanKisi = n;
        SiradakiPayiYaz();
        Bildir($"Hesap {n} kişiye bölündü. Her kişinin ödemesini sırayla alın.");
    }

    [RelayCommand]
    public void BolKisiSayisi()
    {
        // The person count is typed on the keypad and read from TutarMetni.
        if (!int.TryParse(TutarMetni.Trim(), out int n) || n < 2 || n > 100)
        {
            Bildir("Kişi sayısını tuş takımıyla yazıp (2–100) ÷ N'ye basın.", MesajTuru.Uyari);
            return;
        }
        Bol(n.ToString(Bicim.Tr));
    }

    private void SiradakiPayiYaz()
    {
        if (_kalanKisi <= 0 || Kalan <= 0) { BolmeyiBitir(); return; }
        // Ceiling division, and the last person pays exactly what remains. For example, Kalan
        // 10000 over 3 people gives 3334, then 6666 over 2 gives 3333, and the last person pays
        // 3333.
        long pay = _kalanKisi == 1 ? Kalan : (Kalan + _kalanKisi - 1) / _kalanKisi;
        TutarMetni = YaziyaCevir(pay);
        // The 1-based index of the person whose turn it is.
        BolmeMetni = $"Kişi {_bolunenKisi - _kalanKisi + 1} / {_bolunenKisi} · {Bicim.Para(pay)}";
    }

    private void BolmeyiBitir() { _kalanKisi = _bolunenKisi = 0; BolmeMetni = string.Empty; }

    [RelayCommand]
    public void NakitEkle() => ParcaEkle(OdemeTuru.Nakit, "Nakit");

    [RelayCommand]
    public void KartEkle() => ParcaEkle(OdemeTuru.Kart, "Kart");

    [RelayCommand]
    public void OzelEkle(OdemeTuruOzeti? tur)
    {
        if (tur is null) return;
        ParcaEkle(OdemeTuru.Diger, tur.Ad, tur.Id);
    }

    [RelayCommand]
    public async Task VeresiyeEkleAsync()
    {
        if (!VeresiyeAcik || _musteriSec is null) return;
        // A customer is asked for only once; later credit parts reuse the same customer.
        if (Musteri is null)
        {
            var secilen = await _musteriSec();
            if (secilen is null) { Bildir("Veresiye için müşteri seçilmedi.", MesajTuru.Uyari); return; }
            Musteri = secilen;
        }
        ParcaEkle(OdemeTuru.Veresiye, "Veresiye");
    }

    private void ParcaEkle(OdemeTuru tur, string ad, Guid? ozelId = null)
    {
        if (Kalan <= 0) { Bildir("Kalan yok: satışı tamamlayın.", MesajTuru.Uyari); return; }
        long girilen = GirilenTutar;
        if (girilen <= 0) { Bildir("Geçerli bir tutar yazın (ör. 150 ya da 82,50).", MesajTuru.Hata); return; }
        long? nakit = null;
        long uygulanan = girilen;
        // Only cash may exceed the remaining amount. The part is capped at Kalan and the full cash
        // received is stored. Typing 10000 against Kalan 8250 records 8250 with 10000 received,
        // which is 1750 in change.
        if (girilen > Kalan)
        {
            if (tur != OdemeTuru.Nakit)
            { Bildir(ad + " tutarı kalandan (" + KalanMetni + ") büyük olamaz. Para üstü yalnızca nakitte verilir.", MesajTuru.Hata); return; }
            nakit = girilen;
            uygulanan = Kalan;
        }
        Parcalar.Add(new OdemeParcasi(tur, uygulanan, ad, ozelId, nakit));
        // Clearing the entry first matters, because SiradakiPayiYaz then overwrites it with the
        // next share. When nothing remains, that call ends the split instead.
        TutarMetni = string.Empty;
        if (_kalanKisi > 0) { _kalanKisi--; SiradakiPayiYaz(); }
        string mesaj = Kalan == 0
            ? (SonParaUstu > 0 ? "Ödeme tamam. Para üstü: " + Bicim.Para(SonParaUstu) : "Ödeme tamam. Satışı tamamlayın.")
            : $"{ad} {Bicim.Para(uygulanan)} eklendi. Kalan {KalanMetni}.";
        Bildir(mesaj, Kalan == 0 ? MesajTuru.Basari : MesajTuru.Bilgi);
    }

    [RelayCommand]
    public void ParcaKaldir(OdemeParcasi? parca)
    {
        // Remove returns false for a part not in the list, and that case does nothing.
        if (parca is null || !Parcalar.Remove(parca)) return;
        if (parca.Tur == OdemeTuru.Veresiye)
        {
            // The customer is cleared only after the last credit part is gone.
            if (!Parcalar.Any(p => p.Tur == OdemeTuru.Veresiye)) Musteri = null;
        }
        // Any active split is cancelled, since its shares no longer match the remaining amount.
        BolmeyiBitir();
        Bildir($"{parca.Ad} {parca.TutarMetni} kaldırıldı. Kalan {KalanMetni}.");
    }

    /// <summary>İndirim sonrası yeni toplamı alır ve uygular.</summary>
    [RelayCommand]
    public async Task IndirimAsync()
    {
        if (_indirimUygula is null) return;
        // A null result or an unchanged total leaves everything as it was.
        if (await _indirimUygula() is not { } yeniToplam || yeniToplam == Toplam) return;
        if (yeniToplam <= 0) { Bildir("İndirim sonrası tutar sıfır olamaz.", MesajTuru.Hata); return; }
        Toplam = yeniToplam;
        // If the parts already added exceed the lower total, all of them and the customer are
        // dropped.
        if (Odenen > Toplam)
        {
            Parcalar.Clear();
            Musteri = null;
            Bildir("Yeni toplam " + ToplamMetni + ". Eklenen ödemeler toplamı aştığı için temizlendi.", MesajTuru.Uyari);
        }
        else Bildir("İndirim uygulandı. Yeni toplam " + ToplamMetni + ".", MesajTuru.Basari);
        BolmeyiBitir();
        // The Toplam notifications do not include OdenenMetni or SonParaUstu, and they do not
        // cover CanExecute, so Yenile refreshes those too.
        Yenile();
    }

    [RelayCommand(CanExecute = nameof(TamamlanabilirMi))]
    public void Tamamla()
    {
        // Repeats the CanExecute condition for direct calls.
        if (!TamamlanabilirMi) return;
        // Parts with the same type and custom type id are merged, and the name of the first part
        // wins. The received cash adds AlinanNakit, or Tutar where no change was given. For
        // example, cash 3000 plus cash 5250 paid with 6000 gives tutar 8250 and nakit 9000.
        Sonuc = Parcalar
            .GroupBy(p => new { p.Tur, p.OzelOdemeTuruId })
            .Select(g =>
            {
                OdemeTuru tur = g.Key.Tur;
                long tutar = g.Sum(p => p.Tutar);
                string ad = g.First().Ad;
                Guid? ozelId = g.Key.OzelOdemeTuruId;
                long? nakit = tur == OdemeTuru.Nakit && g.Any(p => p.AlinanNakit is not null)
                    ? g.Sum(p => p.AlinanNakit ?? p.Tutar)
                    : null;
                return new OdemeParcasi(tur, tutar, ad, ozelId, nakit).Girdi();
            })
            .ToList();
        KapatIstendi?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    public void Vazgec()
    {
        Sonuc = null;
        KapatIstendi?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The total of the card parts only, as applied amounts.
    /// </summary>
    public long KartToplami => Parcalar.Where(p => p.Tur == OdemeTuru.Kart).Sum(p => p.Tutar);
}
