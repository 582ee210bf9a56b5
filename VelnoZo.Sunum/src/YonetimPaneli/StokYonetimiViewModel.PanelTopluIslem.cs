/*
 * Applies one add or subtract amount from a stock panel to several products as separate stock
 * corrections, then reloads and re-selects the panel's product. Every amount is checked before
 * anything is written, so one invalid amount cancels the whole batch. The writes run in order
 * inside CalistirAsync. If one fails partway, the earlier ones stay saved, and the message names
 * them along with the error read from Mesaj.
 */
namespace VelnoZo.Sunum.YonetimPaneli;

using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Stok;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

/// <summary>Stok yönetimi bölümü.</summary>
public sealed partial class StokYonetimiViewModel : YonetimBolumu
{
    private async Task PanelTopluIsleAsync(StokPaneli panel, StokPaneliIslemi islem, IReadOnlyList<UrunOzeti> hedefler)
    {
        // A blank or whitespace-only reason falls back to PanelVarsayilanGerekce; otherwise it is
        // trimmed.
        string gerekce = string.IsNullOrWhiteSpace(panel.Gerekce) ? PanelVarsayilanGerekce : panel.Gerekce.Trim();
        List<(UrunOzeti Urun, StokDuzeltmeIstegi Istek)> istekler = [];
        foreach (UrunOzeti urun in hedefler)
        {
            // Parsed separately for each product because the result depends on that product's
            // OndalikliMi, so the same text can be valid for one target and invalid for another.
            long? deger = Ortak.Bicim.MiktarCoz(panel.EklenecekMiktarMetni, urun.OndalikliMi);
            // Returning here, before CalistirAsync, means no request in the batch is written.
            if (deger is null or 0)
            {
                Bildir(urun.OndalikliMi ? $"Eklenecek miktar geçersiz ({urun.Ad}: ör. 2,5)." : $"Eklenecek miktar geçersiz ({urun.Ad} adetle tutulur: tam sayı girin).", MesajTuru.Uyari);
                return;
            }

            istekler.Add((urun, new()
            {
                IstekId = UuidV7.Yeni(), UrunId = urun.UrunId, PersonelId = Baglam.PersonelId,
                Tur = StokHareketTuru.Duzeltme,
                // Yön miktarın işaretiyle taşınır: düşürmede miktar eksi gider, eklemede artı gelir
                Miktar = islem == StokPaneliIslemi.Cikar ? -deger.Value : deger.Value,
                Aciklama = gerekce,
            }));
        }

        List<string> islenen = [];
        bool tamam = await CalistirAsync(async () =>
        {
            foreach ((UrunOzeti urun, StokDuzeltmeIstegi istek) in istekler)
            {
                // A fresh context and service per request makes each correction its own separate
                // save.
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                await new StokServisi(db, Baglam.Zaman).StokDuzeltAsync(istek);
                // Added only after the call returns, so the list holds just the completed
                // products.
                islenen.Add(urun.Ad);
            }
        });

        // Nothing was written, so the panel inputs are kept and no reload happens.
        if (islenen.Count == 0) return;
        string? hata = tamam ? null : Mesaj;
        // Captured before the reload so the product can be matched again against the refreshed
        // lists.
        Guid? seciliId = panel.Urun?.UrunId;
        panel.Gerekce = string.Empty;
        panel.EklenecekMiktarMetni = string.Empty;
        await YukleAsync();
        if (seciliId is Guid tanitici) { PanelleriTazele(tanitici); }
        string eylem = islem == StokPaneliIslemi.Cikar ? "stoktan düşüldü" : "stoğa eklendi";
        Bildir(hata is null
            ? $"{islenen.Count} işaretli üründe miktar {eylem}: {string.Join(", ", islenen)}. Her ürün ayrı stok hareketi ve denetim kaydı olarak yazıldı."
            : $"{islenen.Count} üründe miktar {eylem}; kalanlar işlenemedi: {hata}", hata is null ? MesajTuru.Basari : MesajTuru.Hata);
    }

    /// <summary>Yeniden yüklemeden sonra seçili stok satırını, seçili adayı ve panellerdeki ürünü güncel kayıtla eşler.</summary>
    private void PanelleriTazele(Guid urunId)
    {
        // If neither list has the id, guncel is null and any panel showing that product is
        // cleared.
        UrunOzeti? guncel = _guncelleUrunleri.FirstOrDefault(u => u.UrunId == urunId) ?? _tumUrunler.FirstOrDefault(u => u.UrunId == urunId);
        if (StokListesi.FirstOrDefault(s => s.UrunId == urunId) is { } satir) { SeciliStokSatiri = satir; }
        if (UrunAdaylari.FirstOrDefault(u => u.UrunId == urunId) is { } aday) { SeciliAday = aday; }
        if (GuncellePaneli.Urun?.UrunId == urunId) { GuncellePaneli.Urun = guncel; }
        if (KabulPaneli.Urun?.UrunId == urunId) { KabulPaneli.Urun = guncel; }
    }
}
