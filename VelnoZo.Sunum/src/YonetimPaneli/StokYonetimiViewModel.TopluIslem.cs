/*
 * Applies one bulk stock action (increase, decrease or set) to the selected rows. Every row is
 * first turned into a correction request, and one invalid amount cancels the whole batch. Set
 * requests whose target already equals current stock are dropped. Each remaining request then runs
 * under a stock-management permission check, in its own database context, stopping at the first
 * one that gets no result. The list is reloaded and a summary names how many were done.
 */
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Stok;
using VelnoZo.Sunum.Ortak;
using ClosedXML.Excel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// YÖNETİM > STOK: seçili ürünün stoğunu elle düzeltme (azalt/artır/ayarla,
/// her değişiklik bir StokHareket kaydı ve denetim kaydıyla).
/// </summary>
public sealed partial class StokYonetimiViewModel : YonetimBolumu
{
    private async Task TopluUygulaAsync(TopluStokIslemi islem)
    {
        var satirlar = IslemSatirlari();
        // An empty selection only warns and stops before any request is built.
        if (satirlar.Count == 0) { Bildir("Önce listeden ürün seçin (kutucuk ya da satır).", MesajTuru.Uyari); return; }

        // Önce tüm satırları doğrula; geçersiz miktar olursa HİÇBİRİ işlenmez.
        var istekler = new List<(StokGuncelleSatiri Satir, StokDuzeltmeIstegi Istek)>();
        foreach (var s in satirlar)
        {
            // For a set action, zero typed as "0", "0,0", "0,00" or "0,000" is taken as 0 directly
            // instead of going through Bicim.MiktarCoz.
            var miktarIsSifirAyarla = islem == TopluStokIslemi.Ayarla
                && ((TopluMiktarMetni ?? string.Empty).Trim() is "0" or "0,0" or "0,00" or "0,000");
            var miktar = miktarIsSifirAyarla ? 0L : Bicim.MiktarCoz(TopluMiktarMetni, s.Urun.OndalikliMi);
            // A failed parse on any row returns before anything is written, and the warning names
            // that row.
            if (miktar is null)
            {
                Bildir(s.Urun.OndalikliMi
                    ? $"Miktar geçersiz ({s.Ad}: ör. 2,5)."
                    : $"Miktar geçersiz ({s.Ad} adetle tutulur: tam sayı girin).", MesajTuru.Uyari);
                return;
            }
            var guncel = s.Urun;
            // A same-value set stops here only when one row is selected. With several rows it is
            // still added and later removed.
            if (islem == TopluStokIslemi.Ayarla && miktar == guncel.MevcutStok)
            {
                if (satirlar.Count == 1)
                {
                    Bildir($"{s.Ad} stoğu zaten {s.MevcutMetni}.", MesajTuru.Uyari);
                    return;
                }
            }
            istekler.Add((s, new StokDuzeltmeIstegi
            {
                IstekId = UuidV7.Yeni(),
                UrunId = s.UrunId,
                PersonelId = Baglam.PersonelId,
                Tur = StokHareketTuru.Duzeltme,
                Miktar = islem == TopluStokIslemi.Azalt ? -miktar.Value : miktar.Value,
                HedefStok = islem == TopluStokIslemi.Ayarla ? miktar.Value : null,
                Aciklama = string.IsNullOrWhiteSpace(TopluGerekce) ? VarsayilanGerekce : TopluGerekce.Trim()
            }));
        }
        if (islem == TopluStokIslemi.Ayarla)
            istekler.RemoveAll(x => x.Istek.HedefStok == x.Satir.Urun.MevcutStok);
        if (istekler.Count == 0) { Bildir("Seçili ürünlerin stoğu zaten bu değerde.", MesajTuru.Uyari); return; }

        var islenen = new List<string>();
        var basarili = await CalistirAsync(async () =>
        {
            foreach (var (satir, istek) in istekler)
            {
                var sonuc = await YetkiyleCalistirAsync(async onaylayan =>
                {
                    await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
                    // The request is rebuilt so it carries the approving staff id from the
                    // permission callback, keeping the IstekId made during validation.
                    return await new StokServisi(baglam, Baglam.Zaman).StokDuzeltAsync(new StokDuzeltmeIstegi
                    {
                        IstekId = istek.IstekId, UrunId = istek.UrunId, PersonelId = istek.PersonelId,
                        OnaylayanPersonelId = onaylayan, Tur = istek.Tur, Miktar = istek.Miktar,
                        HedefStok = istek.HedefStok, Aciklama = istek.Aciklama
                    });
                }, Yetki.StokYonetimi);
                // Throwing ends the loop, so the remaining rows are skipped.
                if (sonuc is null) throw new InvalidOperationException(Mesaj); // onay yoksa diğerleri atlanır
                islenen.Add(satir.Ad);
            }
        });
        // If no row was written, the method returns without reloading or clearing the amount.
        if (islenen.Count == 0) return;
        var hataMesaji = basarili ? null : Mesaj;
        TopluMiktarMetni = string.Empty;
        await YukleAsync();
        var islemAdi = islem switch { TopluStokIslemi.Artir => "stok artırıldı", TopluStokIslemi.Azalt => "stok azaltıldı", _ => "stok ayarlandı" };
        // One row gives "Name: stok artırıldı.", while four give "4 üründe stok artırıldı.".
        var ozet = islenen.Count == 1 ? $"{islenen[0]}: {islemAdi}." : $"{islenen.Count} üründe {islemAdi}.";
        Bildir(hataMesaji is null
            ? $"{ozet} Her işlem stok hareketlerine ve denetim kaydına yazıldı."
            : $"{ozet} Kalan ürünler işlenemedi: {hataMesaji}", hataMesaji is null ? MesajTuru.Basari : MesajTuru.Hata);
    }
}
