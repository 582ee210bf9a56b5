/*
 * Prepares the quick-sale screen and restores parked receipts into it, both through the view
 * model's shared basket and status properties. BaslatAsync reads the till and staff labels, shift
 * state and stored switches through one database context, then loads favourites and campaigns. It
 * then chooses how to handle the shift and finally starts the barcode source once.
 * BekleyenFisGeriAlAsync swaps a parked basket into an empty screen.
 */
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Any load failure is reported as an error, but the barcode source is still started after the
    /// catch.
    /// </summary>
    public async Task BaslatAsync()
    {
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // A till id with no matching row shows a placeholder label instead of null.
            KasaAdi = await db.Kasalar.AsNoTracking()
                          .Where(k => k.Id == _oturum.KasaId)
                          .Select(k => k.Ad + " (" + k.KasaKodu + ")").FirstOrDefaultAsync()
                      ?? "Tanımsız kasa";
            var p = await db.Personeller.AsNoTracking()
                .Where(x => x.Id == _oturum.PersonelId)
                .Select(x => new { x.AdSoyad, RolAdi = x.Rol.Ad })
                .FirstOrDefaultAsync();
            PersonelAdi = p?.AdSoyad ?? "Tanımsız personel";
            // Kasa oturumundan kullanıcı/rol adı gelmediyse varsayılanı personelden al.
            if (string.IsNullOrEmpty(KullaniciAdi)) KullaniciAdi = PersonelAdi;
            // Only empty values are filled, so names already set by the till session win over the
            // staff record.
            if (string.IsNullOrEmpty(RolAdi)) RolAdi = p?.RolAdi ?? string.Empty;
            // These three helpers share the context opened above, so they must finish before it is
            // disposed.
            await VardiyaDurumunuOkuAsync(db);
            await FisAnahtariniYukleAsync(db);
            await SeriSatisAnahtariniYukleAsync(db);
            await FavorileriYukleAsync();
            await KampanyalariYenileAsync(true);

            // With no open shift, a setting or an active admin session opens one automatically
            // with zero opening cash; otherwise the user is warned and may be prompted.
            if (VardiyaAcik)
                Bildir("Hazır. Barkod okutun ya da yazıp Enter'a basın.", MesajTuru.Bilgi);
            else if (Ayar.Mantik("Acilis.OtomatikVardiya") ||
                     (_oturumServisi?.Aktif?.YoneticiMi ?? false))
            {
                if (await VardiyayiAcAsync(0))
                    Bildir("Vardiya otomatik açıldı (açılış nakdi 0,00 ₺). Satışa hazır.", MesajTuru.Basari);
            }
            else
            {
                Bildir(VardiyaYokMesaji, MesajTuru.Uyari);
                if (_vardiyaZorunluSor)
                    await VardiyaAcAsync();
            }

            GunSonuHatirlatmasiniDenetle();
        }
        catch (Exception ex)
        {
            Bildir("Başlangıç bilgileri okunamadı: " + ex.Message, MesajTuru.Hata);
        }

        // The flag is set only after a successful start, so repeated calls never restart the
        // source, and a failed start is retried on the next call.
        if (_barkodKaynagi is not null && !_kaynakBaslatildi)
        {
            try
            {
                _barkodKaynagi.Baslat();
                _kaynakBaslatildi = true;
            }
            catch (Exception ex)
            {
                Bildir("Barkod okuyucu başlatılamadı: " + ex.Message, MesajTuru.Uyari);
            }
        }
    }

    public async Task<bool> BekleyenFisGeriAlAsync(Guid id)
    {
        // Restoring is refused while the basket has lines, so unsaved lines are never overwritten.
        if (Satirlar.Count > 0)
        {
            Bildir("Önce mevcut sepeti tamamlayın ya da bekletin.", MesajTuru.Uyari);
            return false;
        }
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var servis = new BekleyenFisServisi(db, _zaman);
            var kayit = await servis.GeriAlAsync(id);
            // A missing record and an unreadable basket payload both lead to the same not-found
            // message.
            var veri = kayit is null ? null : ParkOku(kayit.SepetJson);
            if (veri is null)
            {
                Bildir("Bekleyen fiş bulunamadı (başka kasada açılmış olabilir).", MesajTuru.Uyari);
                return false;
            }
            SepetiSifirla();
            foreach (var s in veri.Value.Satirlar) Satirlar.Add(s);
            FisIndirimi = veri.Value.FisIndirimi;
            SeciliSatir = Satirlar.LastOrDefault();
            // kayit is non-null here, because veri is only non-null when kayit exists.
            if (kayit!.MusteriId is { } mid) await MusteriAtaAsync(mid);
            ToplamlariHesapla();
            Bildir($"'{kayit.Aciklama}' geri çağrıldı ({Satirlar.Count} satır). " +
                   "Fiyatlar satışta yeniden doğrulanır.", MesajTuru.Basari);
            return true;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir("Bekleyen fiş açılamadı: " + ex.Message, MesajTuru.Hata);
            return false;
        }
    }
}
