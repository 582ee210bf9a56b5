/*
 * Partial change hooks copy the newly selected category, cafe category or brand into the editable
 * fields, and announce dependent properties when the license or activation-code flag changes. A
 * null selection clears text fields to empty and sets the flags to true.
 */
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ayarlar;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Globalization;

namespace VelnoZo.Sunum.YonetimPaneli
{
    public sealed partial class AyarlarMerkeziViewModel : YonetimBolumu
    {
        private static readonly CultureInfo Tr = new("tr-TR");

        partial void OnSeciliKategoriChanged(KategoriSatiri? value)
        {
            KategoriAd = value?.Ad ?? string.Empty;
            KategoriRenk = value?.Renk ?? string.Empty;
            // The icon is read from the row's card, unlike name and colour.
            KategoriIkon = value?.Kart.Ikon ?? string.Empty;
        }

        partial void OnLisansChanged(LisansKarti value) => LisansOzelikleriniBildir();
        /// <summary>
        /// AktivasyonKoduMetni depends on this flag, so its bindings are notified to refresh.
        /// </summary>
        partial void OnAktivasyonKoduAcikChanged(bool value) => OnPropertyChanged(nameof(AktivasyonKoduMetni));
        partial void OnSeciliKafeKategoriChanged(KafeKategoriSatiri? value)
        {
            KafeKategoriGoster = value?.Ozet.KafeModundaGoster ?? true;
            KafeKategoriRenk = value?.Renk ?? string.Empty;
            KafeKategoriIkon = value?.Ozet.Ikon ?? string.Empty;
        }

        partial void OnSeciliMarkaChanged(MarkaOzeti? value)
        {
            MarkaAdi = value?.Ad ?? string.Empty;
            MarkaAktif = value?.Aktif ?? true;
        }
    }
}
