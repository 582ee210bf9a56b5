using System.Globalization;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.OnKasa;

/// <summary>
/// Satırın miktar girişi (adet: tam sayı; kg: virgüllü, en çok 3 hane) — sayı paneli ve klavye.
/// </summary>
public sealed partial class MiktarGirisViewModel : ObservableObject
{
    public MiktarGirisViewModel(string urunAdi, bool ondalikli, string birim = "AD", string baslangic = "1")
    {
        UrunAdi = urunAdi;
        Ondalikli = ondalikli;
        Birim = birim;
        _metin = baslangic;
    }

    public string UrunAdi { get; }
    public bool Ondalikli { get; }
    public string Birim { get; }

    [ObservableProperty, NotifyPropertyChangedFor(nameof(Gecerli)), NotifyCanExecuteChangedFor(nameof(TamamCommand))]
    private string _metin = "1";

    /// <summary>Onaylanan miktar (Tamam'dan sonra dolu); null — vazgeçildi.</summary>
    public decimal? Sonuc { get; private set; }

    /// <summary>Metin geçerli bir miktar mı (Tamam düğmesi buna bağlıdır).</summary>
    public bool Gecerli => Coz(Metin) is not null;

    [ObservableProperty] private string? _hata;

    /// <summary>Pencere bunu dinler (Tamam/Vazgeç) ve kapatır.</summary>
    public event EventHandler? KapatIstendi;

    private bool _ilkTus = true;

    /// <summary>Bir tuş basıldı — ilk tuş başlangıç metninin üstüne yazar.</summary>
    [RelayCommand]
    public void TusBas(string? tus)
    {
        if (string.IsNullOrEmpty(tus)) return;
        if (tus == ",")
        {
            // A comma is allowed only for decimal units, and only once; on the first key it
            // replaces the text, so an existing comma there does not block it.
            if (!Ondalikli || (!_ilkTus && Metin.Contains(','))) return;
        }
        else if (!tus.All(char.IsDigit)) return;
        // The first key replaces the initial text, and a leading comma becomes "0,". After that,
        // input stops growing at 9 characters.
        Metin = _ilkTus ? (tus == "," ? "0," : tus) : Metin.Length >= 9 ? Metin : Metin + tus;
        _ilkTus = false; Hata = null;
    }

    /// <summary>
    /// Editing ends first-key mode, so the next key appends rather than replaces.
    /// </summary>
    [RelayCommand] public void Sil() { _ilkTus = false; Metin = Metin.Length > 0 ? Metin[..^1] : string.Empty; }
    [RelayCommand] public void Temizle() { _ilkTus = false; Metin = string.Empty; }

    /// <summary>Pencere metni klavyeyle elden düzenlerse ilk-tuş modu kapanır.</summary>
    public void ElleDuzenlendi() => _ilkTus = false;

    [RelayCommand(CanExecute = nameof(Gecerli))]
    public void Tamam()
    {
        var sonuc = Coz(Metin);
        // Invalid text keeps the dialog open and shows a message; Sonuc stays unset.
        if (sonuc is not decimal deger)
        {
            Hata = Ondalikli ? "Geçerli bir miktar girin (ör. 1,5)." : "Tam sayı bir adet girin.";
            return;
        }
        Sonuc = deger;
        KapatIstendi?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    public void Vazgec()
    {
        // A null result tells the caller the entry was cancelled.
        Sonuc = null;
        KapatIstendi?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Pozitif, en çok 3 hane; adette tam sayı.</summary>
    private decimal? Coz(string metin)
    {
        // Parsed with the shared Turkish format, so "1,5" is 1.5 and the comma is the decimal
        // separator.
        if (!decimal.TryParse((metin ?? string.Empty).Trim(), NumberStyles.Number, Bicim.Tr, out var deger)) return null;
        // Accepted range is above 0 up to and including 100,000.
        if (deger <= 0 || deger > 100_000) return null;
        if (!Ondalikli && deger != decimal.Truncate(deger)) return null;
        // More than three decimals is rejected, not rounded: "1,2345" fails, "1,234" passes.
        if (decimal.Round(deger, 3) != deger) return null;
        return deger;
    }
}
