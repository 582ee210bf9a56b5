/*
 * Adds a tapped favourite tile to the cart, and opens the favourites editor. A tap checks that a
 * shift is open, reads an optional "N*" multiplier from the barcode entry, then branches. Weighed
 * items take their quantity from a connected scale or from a typed kilogram value. Other items are
 * added with the multiplier. Every path that succeeds ends in FavoriUrunuEkleAsync. Editing needs
 * the product-management permission or a manager approval.
 */
using VelnoZo.Sunum.FavoriEkrani;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Terazi;
using VelnoZo.Data.Varliklar;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel
{
    [RelayCommand(AllowConcurrentExecutions = true)]
    public async Task FavoriEkleAsync(FavoriKutucugu favori)
    {
        // The counter is read before the await, so EklemeSonrasiMenu receives the value from
        // before this tap's add.
        var sayac = _eklemeSayaci;
        await FavoriyiSepeteEkleAsync(favori);
        EklemeSonrasiMenu(sayac);
    }

    private async Task FavoriyiSepeteEkleAsync(FavoriKutucugu favori)
    {
        if (favori is null) return;
        if (!VardiyaAcik)
        {
            Bildir(VardiyaYokMesaji, MesajTuru.Hata);
            return;
        }

        // Barkod alanına "3*" yazıp kutucuğa basınca çarpanlı ekle.
        decimal? carpan = null;
        var ham = (BarkodGirdisi ?? string.Empty).Trim();
        // Multiplier parsing runs only when the entry ends with an asterisk; other text stays in
        // the field untouched.
        if (ham.EndsWith('*'))
        {
            carpan = Bicim.CarpanCoz(ham[..^1]);
            if (carpan is null)
            {
                Bildir($"'{ham[..^1]}' geçerli bir çarpan değil.", MesajTuru.Hata);
                return;
            }

            // The field is cleared only after a valid multiplier, so an invalid entry stays
            // visible for correction.
            BarkodGirdisi = string.Empty;
        }

        if (favori.TeraziliMi)
        {
            // Çarpan tartılı üründe geçersiz; miktar kg olarak girilir.
            if (carpan is not null)
            {
                Bildir("Tartılı ürünlerde çarpan kullanılamaz; miktarı kilogram olarak girin.", MesajTuru.Hata);
                return;
            }

            if (_tartim is not null)
            {
                // Bağlı terazi: ağırlık otomatik okunur — kullanıcı miktar yazmaz.
                var istek = TartimIstegi.Olustur(favori.Etiket, favori.SatisFiyati, favori.BirimKisaAd);
                var tartilan = await _tartim.TartAsync(istek);
                if (tartilan is not { } olcum) return; // iptal
                await FavoriUrunuEkleAsync(favori.UrunId, olcum, null);
                return;
            }

            var miktar = await _diyalog.MetinIsteAsync(
                "Tartılı Ürün",
                $"{favori.Etiket} ({favori.FiyatMetni})\nMiktar (kg):");
            if (miktar is null) return; // iptal
            // On success the parsed value goes in the quantity slot and the multiplier slot stays
            // null.
            if (Bicim.MiktarCoz(miktar, true) is not { } binde)
            {
                Bildir("Geçerli bir miktar girin (ör. 0,750 ya da 1,25).", MesajTuru.Hata);
                return;
            }

            await FavoriUrunuEkleAsync(favori.UrunId, binde, null);
            return;
        }

        // Non-weighed items pass a null quantity and the multiplier, which is null when no "N*"
        // was typed.
        await FavoriUrunuEkleAsync(favori.UrunId, null, carpan);
    }

    /// <summary>Favorileri düzenle — düzenleyici diyaloğunu açar.</summary>
    [RelayCommand]
    public async Task FavorileriDuzenleAsync()
    {
        if (_onKasaDiyaloglari is null)
        {
            Bildir("Favori düzenleme bu kurulumda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }

        Guid? yonetici = null;
        // The comparison is against true, so a missing session service or no active session falls
        // through to approval.
        if (_oturumServisi?.Aktif?.YetkisiVar(Yetki.UrunYonetimi) != true)
        {
            yonetici = await _onay.OnayIsteAsync(
                "Favorileri düzenlemek için ürün yönetimi yetkisi gerekir.",
                Yetki.UrunYonetimi);
            if (yonetici is null)
            {
                Bildir("Favoriler düzenlenmedi: yönetici onayı alınamadı.", MesajTuru.Uyari);
                return;
            }
        }

        try
        {
            // yonetici is null when the current user already holds the permission; otherwise it
            // holds the approving manager's id.
            var vm = new FavoriEkraniDuzenleyiciViewModel(
                _fabrika, _oturum.PersonelId, yonetici, _gorselSecici,
                null,
                (baslik, soru) => _diyalog.OnaylaAsync(baslik, soru));
            await vm.YukleAsync();
            await _onKasaDiyaloglari.FavorileriDuzenleAsync(vm);
            // Favourites are reloaded only when the editor reports a save.
            if (vm.Kaydedildi)
            {
                await FavorileriYukleAsync();
                Bildir(
                    $"Favoriler güncellendi ({MenuSekmeleri.Count} sekme, {Favoriler.Count} ürün).",
                    MesajTuru.Basari);
            }
        }
        catch (Exception ex)
        {
            Bildir($"Favoriler düzenlenemedi: {ex.Message}", MesajTuru.Hata);
        }
    }
}
