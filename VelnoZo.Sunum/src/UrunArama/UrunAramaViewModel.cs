using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.UrunArama;

/// <summary>
/// Ürün arama modal'ının kontrolcüsü. Metin kutusunda yazıp Enter'a basıldığında
/// aktif ürünler DB'den bulunur: ürün adı/kısa adı Türkçe-uyumlu yerel arama ölçütüyle,
/// barkod öneki ve terazi ürün koduyla. Barkodu aranan metne tam eşit olan ürünler
/// önce gelir. Sonuçlar (stokla birlikte) listelenir; seçim <see cref="SecilenUrun"/>'u
/// doldurup kapatır.
/// </summary>
public sealed partial class UrunAramaViewModel : ObservableObject
{
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly int _azamiSonuc;

    /// <summary>
    /// Highlighted row in the list; SecilenUrun is set only on confirmation.
    /// </summary>
    [ObservableProperty] private UrunAramaSatiri? _seciliSonuc;
    [ObservableProperty] private UrunAramaSatiri? _secilenUrun;

    /// <summary>Ürün seçildiğinde tetiklenir; view code-behind'i pencereyi kapatır.</summary>
    public event EventHandler? KapatmaIstendi;

    /// <summary>Son aramanın sonuçları, en fazla sonuç limiti kadar.</summary>
    public ObservableCollection<UrunAramaSatiri> Sonuclar { get; } = [];

    [ObservableProperty] private string _aramaMetni = string.Empty;
    [ObservableProperty] private string _mesaj = "Ürün adı ya da barkodun başını yazıp Enter'a basın.";

    public UrunAramaViewModel(
        IDbContextFactory<PosDbContext> fabrika, int azamiSonuc = 50)
    {
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _azamiSonuc = azamiSonuc;
    }

    [RelayCommand]
    public async Task AraAsync()
    {
        // Baş ve sondaki boşluk ile LIKE joker karakterleri atılır.
        var metin = (AramaMetni ?? string.Empty).Trim().Replace("%", "").Replace("_", "");
        // Stripping % and _ can shorten the text, so the length check runs after cleanup; "a%"
        // becomes "a" and is rejected.
        if (metin.Length < 2)
        {
            Mesaj = "En az 2 karakter girin.";
            return;
        }

        try
        {
            // A fresh context per search keeps searches from sharing tracked state; it is disposed
            // when the try block ends.
            await using var db = await _fabrika.CreateDbContextAsync();
            // Barkodu aranan metne tam eşit olan aktif ürünler.
            var tamIdler = await db.UrunBarkodlari.AsNoTracking()
                .Where(b => b.Barkod == metin && b.Urun.Aktif)
                .Select(b => b.UrunId)
                .ToListAsync();
            // Barkodu aranan metinle başlayan ya da terazi kodu eşit olan aktif ürünler.
            var kodIdler = await db.Urunler.AsNoTracking()
                .Where(u => u.Aktif
                            && (u.Barkodlar.Any(b => b.Barkod.StartsWith(metin))
                                || u.TeraziUrunKodu == metin))
                .Select(u => u.Id)
                .ToListAsync();
            // Ürün adı/kısa adı Türkçe-uyumlu yerel arama ölçütüyle bellekte süzülür.
            var adaylar = await db.Urunler.AsNoTracking().Where(u => u.Aktif)
                .Select(u => new { u.Id, u.Ad, u.KisaAd, u.SatisFiyati })
                .ToListAsync();
            var kodKumesi = kodIdler.ToHashSet();
            var tamKumesi = tamIdler.ToHashSet();
            // Code and prefix hits always qualify; name hits need every word matched.
            // Exact-barcode products sort first, then by Turkish-aware name order, capped at
            // _azamiSonuc.
            var seciliIdler = adaylar
                .Where(u => kodKumesi.Contains(u.Id)
                            || TurkceArama.TumKelimelerIcinde(u.Ad + " " + u.KisaAd, metin))
                .OrderBy(u => tamKumesi.Contains(u.Id) ? 0 : 1).ThenBy(u => u.Ad, TurkceArama.Siralayici)
                .Take(_azamiSonuc).Select(u => u.Id).ToList();
            // Re-query only the chosen ids, then restore the in-memory order by position in
            // seciliIdler, because Contains does not keep that order. Shown barcode is the oldest
            // with Carpan 1000 and no special price; null if none.
            var urunler = (await db.Urunler.AsNoTracking()
                .Where(u => seciliIdler.Contains(u.Id))
                .Select(u => new UrunAramaSatiri(
                    u.Id, u.Ad,
                    u.Barkodlar
                        .Where(b => b.Carpan == Olcekler.Miktar
                                    && b.OzelFiyat == null)
                        .OrderBy(b => b.OlusturmaZamani)
                        .Select(b => b.Barkod)
                        .FirstOrDefault(),
                    u.SatisFiyati, u.MevcutStok, u.Birim.KisaAd, u.Birim.OndalikliMi))
                .ToListAsync())
                .OrderBy(s => seciliIdler.IndexOf(s.UrunId)).ToList();
            Sonuclar.Clear();
            foreach (var urun in urunler)
                Sonuclar.Add(urun);
            SeciliSonuc = Sonuclar.FirstOrDefault();

            var sayi = Sonuclar.Count;
            // Reaching the cap, e.g. 50 of 50, is reported as possibly truncated even when exactly
            // 50 matched.
            Mesaj = sayi == 0
                ? $"'{metin}' ile eşleşen ürün yok."
                : sayi >= _azamiSonuc
                ? $"İlk {sayi} sonuç gösteriliyor; aramayı daraltın."
                : $"{sayi} ürün bulundu. ↑/↓ ile seçip Enter'a basın.";
        }
        catch (Exception ex)
        {
            // Any failure leaves the previous results in place and only shows the message.
            Mesaj = "Arama yapılamadı: " + ex.Message;
        }
    }

    /// <summary>
    /// Seçili (yoksa ilk) ürünü döndürüp kapatır.
    /// </summary>
    [RelayCommand]
    public void Sec()
    {
        // Enter with nothing highlighted picks the first result.
        var urun = SeciliSonuc ?? Sonuclar.FirstOrDefault();
        if (urun is null)
        {
            Mesaj = "Seçilecek ürün yok.";
            return;
        }
        SecilenUrun = urun;
        KapatmaIstendi?.Invoke(this, EventArgs.Empty);
    }
}
