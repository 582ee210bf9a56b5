/*
 * Handles receipt printing around the sale screen. It keeps an on/off switch for automatic
 * printing, stored under the settings key "Satis.FisAnahtari". It also prints a non-fiscal slip of
 * the current cart and previews the last receipt. The switch is read through a context the caller
 * supplies and written through a fresh context from the factory. A missing settings row is created
 * on first save. Preview needs a delegate from the host and SonFisiBulAsync, which falls back to
 * the database when no last sale id is held in memory.
 */
using VelnoZo.Data;
using VelnoZo.Sunum.Ortak;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel
{
    public string FisYazdirMetni => FisYazdirAcik ? "Fiş yazdırma: açık" : "Fiş yazdırma: kapalı";

    private async Task FisAnahtariniYukleAsync(PosDbContext db)
    {
        // Read with AsNoTracking because nothing is changed; this method does not dispose db, so
        // the caller keeps ownership.
        var deger = await db.Ayarlar.AsNoTracking()
            .Where(a => a.Anahtar == "Satis.FisAnahtari")
            .Select(a => a.Deger)
            .FirstOrDefaultAsync();
        // Kayıt yoksa ya da değer "false" değilse açık kabul edilir.
        FisYazdirAcik = deger is null || !string.Equals(deger, "false", StringComparison.OrdinalIgnoreCase);
        // Set only after the value is assigned, so a failing query leaves the flag unset.
        _fisAnahtariYuklendi = true;
    }

    private async Task FisAnahtariniKaydetAsync(bool acik)
    {
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // This query is tracked, unlike the load, so changing kayit.Deger is picked up by
            // SaveChangesAsync.
            var kayit = await db.Ayarlar.FirstOrDefaultAsync(a => a.Anahtar == "Satis.FisAnahtari");
            // The loader treats anything other than "false" (ignoring case) as on, so "true" reads
            // back as on.
            var deger = acik ? "true" : "false";
            if (kayit is null)
            {
                db.Ayarlar.Add(new Ayar
                {
                    Anahtar = "Satis.FisAnahtari",
                    Deger = deger,
                    Aciklama = "Satış ekranı fiş anahtarı (otomatik)",
                });
            }
            else kayit.Deger = deger;

            await db.SaveChangesAsync();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Failures other than cancellation only warn; this method never touches FisYazdirAcik,
            // so nothing is rolled back.
            Bildir($"Fiş anahtarı kaydedilemedi: {ex.Message}", MesajTuru.Uyari);
        }
    }

    [RelayCommand]
    private void FisYazdirDegistir()
    {
        FisYazdirAcik = !FisYazdirAcik;
        Bildir(
            FisYazdirAcik
                ? "Fiş yazdırma açık: satış sonunda fiş basılır."
                : "Fiş yazdırma kapalı: satış sonunda fiş basılmaz (F8 ile istenirse basılır).",
            MesajTuru.Bilgi);
    }

    /// <summary>Mali değeri olmayan satır dökümü.</summary>
    [RelayCommand]
    private async Task BilgiFisiYazdirAsync()
    {
        // An empty cart stops before any printer call.
        if (Satirlar.Count == 0)
        {
            Bildir("Sepet boş.", MesajTuru.Uyari);
            return;
        }

        try
        {
            // İşletme adı fiş ayarlarından gelir; sabit yazılmaz.
            var isletmeAdi = _fisAyarlari.IsletmeAdi;
            var satirlar = BilgiFisi.Satirlar(
                isletmeAdi,
                Satirlar,
                AraToplam,
                IndirimToplam,
                GenelToplam,
                TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(), TimeZoneInfo.Local).DateTime);
            await _yazici.RaporYazdirAsync("BİLGİ FİŞİ", satirlar);
            Bildir("Bilgi fişi yazdırıldı (mali değeri yoktur).", MesajTuru.Basari);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Bilgi fişi yazdırılamadı: {ex.Message}", MesajTuru.Hata);
        }
    }

    /// <summary>Önizleme başlatıcısı View/host tarafından verilir; ViewModel pencere/gezinme tipine bağlanmaz.</summary>
    public Func<Guid, Task>? FisOnizlemeAc { get; set; }

    /// <summary>Son fişin önizlemesini açar.</summary>
    [RelayCommand]
    public async Task FisOnizleAsync()
    {
        if (FisOnizlemeAc is null)
        {
            Bildir("Fiş önizleme bu kurulumda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }

        try
        {
            // SonFisiBulAsync runs first, so the pattern on _sonSatisId sees the id it may have
            // just filled in.
            if (!await SonFisiBulAsync() || _sonSatisId is not { } satisId)
            {
                Bildir("Önizlenecek fiş yok.", MesajTuru.Uyari);
                return;
            }

            await FisOnizlemeAc(satisId);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Fiş önizlemesi açılamadı: {ex.Message}", MesajTuru.Hata);
        }
    }

    /// <summary>Bellekte son satış yoksa kasanın son satışını ve fiş numarasını veritabanından bulur.</summary>
    private async Task<bool> SonFisiBulAsync()
    {
        // When a sale id is already in memory the lookup is skipped, and SonFis and SonFisNo are
        // left as they are.
        if (_sonSatisId is not null) return true;
        await using var db = await _fabrika.CreateDbContextAsync();
        var satisId = await SonFisBulucu.SonSatisIdAsync(db, _oturum.KasaId);
        if (satisId is not { } id) return false;

        _sonSatisId = id;
        // SonFis is cleared because only the receipt number is reloaded here.
        SonFis = null;
        SonFisNo = await db.Satislar.AsNoTracking()
            .Where(s => s.Id == id)
            .Select(s => s.FisNo)
            .FirstAsync();
        return true;
    }
}
