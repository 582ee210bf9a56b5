/*
 * Finds and picks a customer for the till. Each search opens a fresh context, loads every active
 * customer, and filters the rows in memory with Turkish-aware matching over name and phone. The
 * matches are then sorted with the Turkish collator, capped, and copied into Sonuclar, with the
 * first row preselected and a status message set. Sec commits the highlighted row to
 * SecilenMusteri and raises KapatmaIstendi so the window can close. MusteriSatiri derives the
 * remaining credit limit that the picker shows.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.OnKasa;

/// <summary>Müşteri arama sonucu — seçim ve eşik gösterimi için.</summary>
public sealed record MusteriSatiri(Guid MusteriId, string Ad, string Telefon, long Bakiye, long VeresiyeLimiti)
{
    /// <summary>Negatif kalan limit 0 sayılır.</summary>
    public long KalanLimit => Math.Max(0, VeresiyeLimiti - Bakiye);

    public string BakiyeMetni => Bicim.Para(Bakiye);
    public string LimitMetni => Bicim.Para(VeresiyeLimiti);
    public string KalanLimitMetni => Bicim.Para(KalanLimit);
    /// <summary>
    /// With a limit of 500 and a balance of 600, KalanLimit is Math.Max(0, -100) = 0, so this is
    /// true.
    /// </summary>
    public bool LimitDolu => KalanLimit == 0;   // bakiye ≥ limit
}

/// <summary>
/// Müşteri seçimi — adın ya da telefonun parçaları; Türkçe eşleşme bellekte yapılır. Boş metin
/// aktif müşterileri ada göre sıralı getirir.
/// </summary>
public sealed partial class MusteriSecimViewModel : ObservableObject
{
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    /// <summary>
    /// Caps the number of listed rows and also sets the count at which the message asks the user to
    /// narrow the search.
    /// </summary>
    private readonly int _azamiSonuc;

    public MusteriSecimViewModel(IDbContextFactory<PosDbContext> fabrika, long odenecekTutar = 0, int azamiSonuc = 100)
    {
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        OdenecekTutar = odenecekTutar;
        _azamiSonuc = azamiSonuc;
    }

    public ObservableCollection<MusteriSatiri> Sonuclar { get; } = new();

    [ObservableProperty] private string _aramaMetni = string.Empty;

    /// <summary>Ödenecek tutar.</summary>
    public long OdenecekTutar { get; }
    public string OdenecekTutarMetni => Bicim.Para(OdenecekTutar);
    [ObservableProperty] private MusteriSatiri? _seciliSonuc;
    [ObservableProperty] private MusteriSatiri? _secilenMusteri;
    [ObservableProperty] private string _mesaj = "Müşteri adı ya da telefonunu yazıp Enter'a basın.";

    public event EventHandler? KapatmaIstendi;

    [RelayCommand]
    public async Task AraAsync()
    {
        var metin = (AramaMetni ?? string.Empty).Trim();
        try
        {
            // Each search uses its own short-lived context, which is disposed when the method
            // ends.
            await using var db = await _fabrika.CreateDbContextAsync();
            // Only the Aktif filter runs in the database, because the Turkish matching below
            // cannot be translated to SQL and runs in memory.
            var hepsi = await db.Musteriler.AsNoTracking()
                .Where(m => m.Aktif)
                .Select(m => new MusteriSatiri(m.Id, m.Ad, m.Telefon, m.Bakiye, m.VeresiyeLimiti))
                .ToListAsync();
            // Name and phone are joined with a space, so the search text can match parts of either
            // one.
            var sonuc = hepsi
                .Where(m => TurkceArama.TumKelimelerIcinde(m.Ad + " " + m.Telefon, metin))
                .OrderBy(m => m.Ad, TurkceArama.Siralayici)
                .Take(_azamiSonuc)
                .ToList();

            Sonuclar.Clear();
            foreach (var m in sonuc) Sonuclar.Add(m);
            // Preselecting the first row lets Enter right after a search pick it.
            SeciliSonuc = Sonuclar.FirstOrDefault();
            var sayi = Sonuclar.Count;
            // A count equal to the cap means more matches may exist: with a cap of 100 and 100
            // rows, the narrow-search message is shown.
            Mesaj = sayi switch
            {
                0 when metin.Length == 0 => "Kayıtlı aktif müşteri yok.",
                0 => $"'{metin}' ile eşleşen müşteri yok.",
                _ when sayi >= _azamiSonuc => $"İlk {sayi} müşteri gösteriliyor; aramayı daraltın.",
                _ => $"{sayi} müşteri. ↑/↓ ile seçip Enter'a basın.",
            };
        }
        catch (Exception ex)
        {
            // An exception thrown before Sonuclar is cleared leaves the previous results on
            // screen.
            Mesaj = "Müşteriler okunamadı: " + ex.Message;
        }
    }

    [RelayCommand]
    public void Sec()
    {
        // If nothing is highlighted, the first result is used.
        var satir = SeciliSonuc ?? Sonuclar.FirstOrDefault();
        if (satir is null) { Mesaj = "Seçilecek müşteri yok."; return; }
        // SecilenMusteri is set only here, so it stays null unless a row was committed.
        SecilenMusteri = satir;
        KapatmaIstendi?.Invoke(this, EventArgs.Empty);
    }
}
