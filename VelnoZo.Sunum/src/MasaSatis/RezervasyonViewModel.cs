using VelnoZo.Data;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>
/// Rezervasyon kaydının viewmodel’ı — view’da alan yok, kod-behind yok:
/// Kaydet saati/kişiyi/masayı <i>burada</i> ayrıştırır ve hatada
/// <see cref="Hata"/> üzerinden gösterir.
/// <para>Veriye her erişim işlem-başı fabrikayla açılıp kapatılır.</para>
/// </summary>
public sealed partial class RezervasyonViewModel : ObservableObject
{
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly Guid _personelId;
    private readonly TimeProvider _zaman;

    /// <summary>Kayıt başarıyla yapıldıysa true (dialog bunu okur).</summary>
    public bool Kaydedildi { get; private set; }

    /// <summary>Dialogun kapatılması istendiğinde (kayıt sonrası veya
    /// Vazgeç) ateşlenir; pencere bunu dinler (viewmodel pencereyi bilmez).</summary>
    public event EventHandler? KapatIstendi;

    [ObservableProperty] private string _musteriAdi = string.Empty;
    [ObservableProperty] private string _telefon = string.Empty;
    [ObservableProperty] private DateTime _tarih;
    /// <summary>"HH:mm" olarak yazılır; Kaydet'te ayrıştırılır.</summary>
    [ObservableProperty] private string _saat;
    [ObservableProperty] private string _kisiSayisi = "2";
    /// <summary>Boş bırakılırsa masasız (genel) rezervasyon.</summary>
    [ObservableProperty] private string _masaNo = string.Empty;
    [ObservableProperty] private string _not = string.Empty;
    [ObservableProperty] private string? _hata;

    /// <param name="zaman">null → sistem saati.</param>
    public RezervasyonViewModel(IDbContextFactory<PosDbContext> fabrika,
        Guid personelId, TimeProvider? zaman = null)
    {
        _fabrika = fabrika;
        _personelId = personelId;
        _zaman = zaman ?? TimeProvider.System;
        // Şimdiki saatten 1 sa sonra, tam saate aşağı yuvarlanmış öneri.
        var baz = TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(),
            _zaman.LocalTimeZone).DateTime.AddHours(1); // yerel saat
        _tarih = baz.Date;
        // The suggested time keeps only the hour, so 18:40 plus one hour gives 19:00, not 19:40.
        // Crossing midnight moves the suggested date to the next day.
        _saat = $"{baz.Hour:00}:00";
    }

    [RelayCommand]
    public async Task KaydetAsync()
    {
        Hata = null;
        // Accepts "19:30" or "9:30" with two-digit minutes; anything else, including an empty
        // entry, stops the save before the database is opened.
        if (!TimeSpan.TryParseExact((Saat ?? string.Empty).Trim(),
                ["hh\\:mm", "h\\:mm"], Bicim.Tr, out var saat))
        {
            Hata = "Saat geçersiz (ör. 19:30)."; return;
        }
        // Only an integer check is made here; zero or negative counts pass through to the booking
        // service.
        if (!int.TryParse(KisiSayisi, out var kisi))
        {
            Hata = "Kişi sayısı geçersiz."; return;
        }

        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();

            // Masa seçimi: rakam → masa numarası; boş → masasız genel rezervasyon
            Guid? masaId = null;
            if (!string.IsNullOrWhiteSpace(MasaNo))
            {
                // A non-numeric entry and a table number the service cannot find give the same
                // message.
                if (!int.TryParse(MasaNo.Trim(), out var masaNo)
                    || await new MasaSatisServisi(db, _zaman)
                           .MasaBulAsync(masaNo) is not { } masa)
                {
                    Hata = "Masa bulunamadı."; return;
                }
                masaId = masa.MasaId;
            }

            // The picked date and time are treated as wall-clock time in the provider's local
            // zone, so a test clock can fix both the instant and the zone.
            var zaman = DateTime.SpecifyKind(Tarih.Date + saat, DateTimeKind.Unspecified); // yerel duvar saati
            await new RezervasyonServisi(db, _zaman).KaydetAsync(new RezervasyonKaydetIstegi
            {
                MusteriAdi = MusteriAdi, Telefon = Telefon,
                // Yerel olarak seçilen saat, VT'ye UTC anı olarak yazılır.
                ZamanUtc = TimeZoneInfo.ConvertTimeToUtc(zaman, _zaman.LocalTimeZone),
                KisiSayisi = kisi, MasaId = masaId, Not = Not,
                PersonelId = _personelId,
            });
            // Set before the close request so the dialog can read it while handling that event.
            Kaydedildi = true;
            KapatIstendi?.Invoke(this, EventArgs.Empty);
        }
        catch (MasaIslemException ex)
        {
            Hata = ex.Message; // kural mesajı
        }
    }

    [RelayCommand]
    public void Vazgec()
        => KapatIstendi?.Invoke(this, EventArgs.Empty);
}
