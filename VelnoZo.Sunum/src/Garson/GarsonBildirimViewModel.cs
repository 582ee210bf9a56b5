/*
 * Turns a cloud waiter notification, or a plain title and subtitle via Basit, into the read-only
 * state of a toast. Olustur picks the title, message kind, item rows, note and footer from the
 * notification kind: QR waiter call, QR bill request, payment, online platform order, or waiter
 * order by default. Instances come only from the two static factories, because the constructor is
 * private. The view closes the toast through KapatIstendi, and the optional MasayaGit delegate
 * adds a go-to-table action that first closes the toast and then runs the delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using VelnoZo.BulutIstemci;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.Garson;

/// <summary>
/// Buluttan gelen bir garson bildiriminin (<see cref="GarsonBildirimi"/>) tost görünümü için model.
/// </summary>
public sealed partial class GarsonBildirimViewModel : ObservableObject
{
    /// <summary>
    /// Backing field for MasayaGit; whether it is null also decides MasayaGidilebilir.
    /// </summary>
    private System.Func<Task>? _masayaGit;

    /// <summary>
    /// Private, so every instance is built by Basit or Olustur with its values fixed after
    /// construction.
    /// </summary>
    private GarsonBildirimViewModel(string baslik, string altBaslik, MesajTuru tur,
        IReadOnlyList<GarsonBildirimSatiri> satirlar, string? not, string? altBilgi)
    {
        Baslik = baslik;
        AltBaslik = altBaslik;
        Tur = tur;
        Satirlar = satirlar;
        Not = not;
        AltBilgi = altBilgi;
    }

    public string Baslik { get; }
    public string AltBaslik { get; }
    public MesajTuru Tur { get; }
    public IReadOnlyList<GarsonBildirimSatiri> Satirlar { get; }
    public string? Not { get; }
    /// <summary>
    /// True for a non-empty note, so the view can hide the note area when there is none.
    /// </summary>
    public bool NotVar => !string.IsNullOrEmpty(Not);
    public string? AltBilgi { get; }
    public bool AltBilgiVar => !string.IsNullOrEmpty(AltBilgi);

    /// <summary>
    /// Raised by the close command and also by MasayaGitAsync just before it navigates.
    /// </summary>
    public event EventHandler? KapatIstendi;

    [RelayCommand]
    private void Kapat() => KapatIstendi?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Bildirimin masasına gitmek için atanır; atanmadıysa "Masayı Aç" butonu gözükmez.
    /// </summary>
    public System.Func<Task>? MasayaGit
    {
        get => _masayaGit;
        set
        {
            _masayaGit = value;
            // MasayaGidilebilir is derived from the field and has no setter of its own, so the
            // setter has to announce its change for bindings to update the button.
            OnPropertyChanged(nameof(MasayaGidilebilir));
        }
    }
    public bool MasayaGidilebilir => _masayaGit != null;

    [RelayCommand]
    private async Task MasayaGitAsync()
    {
        // Reads the delegate once, so the null check and the call use the same value even if
        // MasayaGit is reassigned.
        var git = _masayaGit;
        if (git == null) return;
        // The toast is closed before the awaited navigation starts, not after it finishes.
        Kapat();
        await git();
    }

    /// <summary>
    /// Bulut bildirimi olmadan, verilen başlık ve alt başlıkla aynı tostu oluşturur.
    /// </summary>
    public static GarsonBildirimViewModel Basit(string baslik, string altBaslik, MesajTuru tur,
        string? altBilgi = null, IReadOnlyList<GarsonBildirimSatiri>? satirlar = null)
        => new(baslik, altBaslik, tur, satirlar ?? [], null, altBilgi);

    /// <summary>
    /// Each of the first three checks returns early, so only kinds other than the QR kinds, Odeme
    /// and PlatformSiparisi fall through to the waiter-order toast.
    /// </summary>
    public static GarsonBildirimViewModel Olustur(GarsonBildirimi b, bool bolumleriGoster,
        IReadOnlyList<string>? yazdirmaHatalari = null)
    {
        ArgumentNullException.ThrowIfNull(b);

        // Treats ZamanUtc as UTC whatever its Kind, so ToLocalTime always shifts it; for example,
        // 09:30 UTC on a UTC+3 machine shows as "12:30".
        var zamanUtc = DateTime.SpecifyKind(b.ZamanUtc, DateTimeKind.Utc);
        var zaman = zamanUtc.ToLocalTime().ToString("HH:mm", Bicim.Tr);
        // Blank parts are dropped; with no section the subtitle is just the waiter and the time,
        // such as "Garson X · 12:30".
        var altBaslik = string.Join(" · ", new[] { "Garson " + b.GarsonAdi, b.MasaBolumu, zaman }
            .Where(s => !string.IsNullOrWhiteSpace(s)));
        // Print errors count only when the list is non-null and has at least one entry; then they
        // are joined with spaces into the footer strip.
        var fisYazdirilamadi = yazdirmaHatalari is { Count: > 0 };
        var uyariSeridi = fisYazdirilamadi ? string.Join(" ", yazdirmaHatalari!) : null;

        if (b.Tur is GarsonBildirimTuru.GarsonCagrisi or GarsonBildirimTuru.HesapIstegi)
        {
            // Müşteri QR menüden garson ya da hesap istiyor; kalem satırı yok.
            var qrAltBaslik = string.Join(" · ", new[] { "QR menüden", b.MasaBolumu, zaman }
                .Where(s => !string.IsNullOrWhiteSpace(s)));
            // Only the two QR kinds reach this point, so any kind other than HesapIstegi is a
            // waiter call.
            return b.Tur != GarsonBildirimTuru.HesapIstegi
                ? new GarsonBildirimViewModel(
                    b.MasaAdi + ": garson çağırıyor", qrAltBaslik, MesajTuru.Uyari, [],
                    null, "Müşteri masaya garson çağırdı.")
                : new GarsonBildirimViewModel(
                    b.MasaAdi + ": hesap istiyor", qrAltBaslik, MesajTuru.Bilgi, [],
                    null, "Müşteri hesabı istedi.");
        }

        if (b.Tur == GarsonBildirimTuru.Odeme)
        {
            // A missing amount is formatted as zero.
            var odenenTutar = Bicim.Para(b.Tutar ?? 0);
            // Only "Kart", in any letter case, shows as card; any other value, null included,
            // shows as "Nakit".
            var odemeTuru = string.Equals(b.OdemeTuru, "Kart", StringComparison.OrdinalIgnoreCase) ? "Kart" : "Nakit";

            if (!b.Basarili)
            {
                return new GarsonBildirimViewModel(
                    b.MasaAdi + ": garson ödemesi işlenemedi", altBaslik, MesajTuru.Hata, [],
                    null, $"{odenenTutar} {odemeTuru} · {b.Mesaj}");
            }

            return new GarsonBildirimViewModel(
                b.MasaAdi + ": garson ödeme aldı", altBaslik, MesajTuru.Basari, [],
                null, odenenTutar + " " + odemeTuru
                      + (b.AdisyonKapandi ? " · hesap kapandı, masa boşaldı" : string.Empty)
                      + (b.Mesaj == null ? string.Empty : " · " + b.Mesaj));
        }

        if (b.Tur == GarsonBildirimTuru.PlatformSiparisi)
        {
            // Online platformdan gelen yeni sipariş; kabul Yönetim ekranından yapılır.
            var siparisAltBilgi = string.Join(" · ", new[]
            {
                "Online sipariş", zaman, b.Tutar is { } tutar ? Bicim.Para(tutar) : null,
            }.Where(s => !string.IsNullOrWhiteSpace(s)));
            // Platform rows always get an empty section, unlike waiter-order rows, which take the
            // item's section only when sections are shown.
            var kalemSatirlari = b.Kalemler.Select(k => new GarsonBildirimSatiri(
                Bicim.Miktar(k.Miktar, k.OndalikliMi) + " ×", k.UrunAdi,
                k.Ozellikler.Count == 0 ? null : string.Join(", ", k.Ozellikler),
                string.IsNullOrWhiteSpace(k.Not) ? null : k.Not.Trim(), string.Empty)).ToList();
            return new GarsonBildirimViewModel(
                "Yeni platform siparişi · " + b.MasaAdi, siparisAltBilgi, MesajTuru.Uyari, kalemSatirlari,
                string.IsNullOrWhiteSpace(b.Not) ? null : b.Not.Trim(),
                "Yönetim → Platform Siparişleri'nden kabul edin.");
        }

        // Varsayılan: garson siparişi. Bölümler gösterilecekse kalemler bölüme göre
        // sıralanır, bölümü olmayanlar sona kalır.
        var satirlar = (bolumleriGoster
                ? b.Kalemler.OrderBy(k => k.Bolum is null).ThenBy(k => k.Bolum, StringComparer.Create(Bicim.Tr, true))
                : b.Kalemler.AsEnumerable())
            .Select(k => new GarsonBildirimSatiri(
                Bicim.Miktar(k.Miktar, k.OndalikliMi) + " ×", k.UrunAdi,
                k.Ozellikler.Count == 0 ? null : string.Join(", ", k.Ozellikler),
                string.IsNullOrWhiteSpace(k.Not) ? null : k.Not.Trim(),
                Bolum: bolumleriGoster ? k.Bolum : null)).ToList();
        // Sorting on Bolum is null puts items that have a section first (false sorts before true),
        // ordered case-insensitively in Turkish culture; any print error raises the toast from
        // Bilgi to Uyari.
        return new GarsonBildirimViewModel(
            "Yeni garson siparişi · " + b.MasaAdi, altBaslik, fisYazdirilamadi ? MesajTuru.Uyari : MesajTuru.Bilgi, satirlar,
            string.IsNullOrWhiteSpace(b.Not) ? null : b.Not.Trim(), uyariSeridi);
    }
}
