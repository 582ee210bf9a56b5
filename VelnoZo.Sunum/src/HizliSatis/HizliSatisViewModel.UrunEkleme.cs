/*
 * Adds a product to the quick-sale basket from a favorite tile, asking for a quantity when one is
 * needed. FavoriUrunuEkleAsync holds the shared _kilit semaphore while it loads the product with
 * its unit, VAT rate and barcodes through a fresh no-tracking context. It weighs decimal-unit
 * products through _tartim when no quantity was given. It then passes a BarkodCozumu to
 * CozumuSepeteEkleAsync, resolved from the oldest plain barcode or built from the product row.
 * MiktarSorAsync decides whether a quantity dialog is shown. FavoriKutucugu derives a tile's price
 * text and initials.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Terazi;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    /// <summary>Seri satış kapalıysa, çarpan verilmemişse ve terazi barkodu değilse
    /// kullanıcıdan miktar istenir; vazgeçilirse ürün eklenmez.</summary>
    private async Task<(bool, decimal?)> MiktarSorAsync(BarkodCozumu cozum, decimal? carpan)
    {
        // No dialog is shown in these cases, and the caller's multiplier comes back unchanged,
        // possibly null; a missing dialog service also skips the prompt.
        if (SeriSatisAcik || carpan.HasValue
            || cozum.Tur is BarkodTuru.TeraziAgirlik or BarkodTuru.TeraziFiyat
            || _onKasaDiyaloglari == null)
            return (true, carpan);

        var miktarGirisi = new MiktarGirisViewModel(cozum.UrunAdi, cozum.OndalikliMi, cozum.BirimKisaAd, "1");
        await _onKasaDiyaloglari.MiktarIsteAsync(miktarGirisi);
        // A null Sonuc means the dialog was cancelled, so false tells the caller not to add the
        // item.
        if (miktarGirisi.Sonuc is not decimal miktar)
        {
            Bildir($"'{cozum.UrunAdi}' eklenmedi (miktar girilmedi).", MesajTuru.Bilgi);
            return (false, null);
        }
        return (true, miktar);
    }

    /// <summary>Favori kutucuğundan ürün ekler: tartılı ürün önce tartılır, miktar yoksa
    /// ürünün ilk sade barkodu çözülür; barkod yoksa ürün bilgisinden çözüm kurulur.</summary>
    private async Task FavoriUrunuEkleAsync(Guid urunId, long? miktar, decimal? carpan)
    {
        if (!VardiyaAcik) { Bildir(VardiyaYokMesaji, MesajTuru.Hata); return; }
        // Additions are serialized on _kilit; the finally block releases it on every early return
        // as well.
        await _kilit.WaitAsync();
        try
        {
            await using PosDbContext db = await _fabrika.CreateDbContextAsync();
            var urun = await db.Urunler.AsNoTracking()
                .Include(u => u.Birim)
                .Include(u => u.KdvOrani)
                .Include(u => u.Barkodlar)
                .FirstOrDefaultAsync(u => u.Id == urunId);
            if (urun == null)
            {
                Bildir("Ürün bulunamadı (silinmiş olabilir).", MesajTuru.Hata);
                return;
            }

            // Only decimal-unit products without a quantity are weighed; a null weight ends the
            // call without a message.
            if (!miktar.HasValue && urun.Birim.OndalikliMi && _tartim != null)
            {
                long? tartilan = await _tartim.TartAsync(TartimIstegi.Olustur(urun.Ad, urun.SatisFiyati, urun.Birim.KisaAd));
                if (!tartilan.HasValue) return;
                miktar = tartilan.Value;
            }

            // With a quantity, the barcode path is skipped because it forwards only carpan and
            // would drop miktar; otherwise the oldest barcode whose Carpan equals Olcekler.Miktar
            // and that has no special price is chosen.
            var barkod = miktar.HasValue
                ? null
                : urun.Barkodlar
                    .Where(b => b.Carpan == Olcekler.Miktar && !b.OzelFiyat.HasValue)
                    .OrderBy(b => b.OlusturmaZamani)
                    .FirstOrDefault();
            BarkodCozumu? cozum = barkod != null
                ? await new BarkodSorguServisi(db).CozAsync(barkod.Barkod)
                : null;
            if (cozum != null)
            {
                await CozumuSepeteEkleAsync(cozum, carpan);
                return;
            }

            // Stock at or below zero gives Yok and at or below KritikStok gives Kritik, so stock 3
            // with critical 5 is Kritik.
            long adet = miktar.GetValueOrDefault(Olcekler.Miktar);
            StokDurumu stokDurumu = urun.MevcutStok <= 0L ? StokDurumu.Yok
                : urun.MevcutStok <= urun.KritikStok ? StokDurumu.Kritik
                : StokDurumu.Yeterli;
            // The fallback solution has an empty barcode, prefers the short name and marks stock
            // as sufficient when MevcutStok >= adet.
            await CozumuSepeteEkleAsync(new BarkodCozumu(
                urun.Id,
                string.IsNullOrWhiteSpace(urun.KisaAd) ? urun.Ad : urun.KisaAd,
                urun.TeraziliMi ? BarkodTuru.TeraziAgirlik : BarkodTuru.Normal,
                string.Empty,
                adet,
                urun.SatisFiyati,
                Hesaplama.SatirBrutu(adet, urun.SatisFiyati),
                Olcekler.Miktar,
                null,
                urun.KdvOrani.Oran,
                urun.Birim.KisaAd,
                urun.Birim.OndalikliMi,
                urun.Aktif,
                urun.MevcutStok,
                urun.KritikStok,
                stokDurumu,
                urun.MevcutStok >= adet,
                urun.OzellikAktifMi,
                null), carpan);
        }
        catch (Exception ex)
        {
            // Any failure during loading, weighing or adding is only reported to the user.
            Bildir("Ürün eklenemedi: " + ex.Message, MesajTuru.Hata);
        }
        finally
        {
            _kilit.Release();
        }
    }
}

/// <summary>Favori ürün kutucuğu — resim yoksa etiketin baş harfleri gösterilir.</summary>

public sealed record FavoriKutucugu(Guid UrunId, string Etiket, long SatisFiyati,
    string BirimKisaAd, bool TeraziliMi, byte[]? Resim, string? KategoriRengi = null)
{
    /// <summary>
    /// Scale products show the price per unit, for example "price / kg".
    /// </summary>
    public string FiyatMetni => TeraziliMi ? $"{Bicim.Para(SatisFiyati)} / {BirimKisaAd}" : Bicim.Para(SatisFiyati);
    public bool ResimVar => Resim is { Length: > 0 };
    /// <summary>
    /// Two or more words give the first letters of the first two words ("elma suyu" gives "ES").
    /// Otherwise the first two characters are used, or the whole label if it is shorter.
    /// </summary>
    public string BasHarfler => Etiket.Split(' ', StringSplitOptions.RemoveEmptyEntries) is { Length: >= 2 } k
        ? string.Concat(k.Take(2).Select(k => k[0])).ToUpper(VelnoZo.Sunum.Ortak.TurkceArama.Turkce)
        : Etiket.Length >= 2 ? Etiket[..2].ToUpper(VelnoZo.Sunum.Ortak.TurkceArama.Turkce) : Etiket.ToUpper(VelnoZo.Sunum.Ortak.TurkceArama.Turkce);
}
