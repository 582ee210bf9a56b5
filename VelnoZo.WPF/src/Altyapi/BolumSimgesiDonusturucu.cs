/*
 * Maps a section title to a glyph string through a fixed table, both for WPF bindings and for
 * direct callers of Bul. Lookup is exact: the ordinal key comparison means a title that differs in
 * case, accent or spacing finds nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Bölüm başlığını standart simge haritasıyla eşlemek için bir defa oluşturulur.</summary>
public sealed class BolumSimgesiDonusturucu : IValueConverter
{
    /// <summary>
    /// Several titles share one value. For example, "Gösterge Paneli" and "Dükkan &amp; İşletme"
    /// get the same string. Because the indexer initializer assigns, a repeated key would silently
    /// replace the earlier entry rather than throw.
    /// </summary>
    private static readonly Dictionary<string, string> Simgeler = new(StringComparer.Ordinal)
    {
        ["Gösterge Paneli"] = "\uE80F",
        ["Satış Özeti"] = "\uE9D2",
        ["Kâr / Zarar"] = "\uEAFC",
        ["Reçete & Maliyet"] = "\uE8EF",
        ["Ürün & Barkod"] = "\uED14",
        ["Ürün Özellikleri"] = "\uE9E9",
        ["Favori Ekranı"] = "\uECA5",
        ["Kampanyalar"] = "\uE8EC",
        ["Kuponlar ve Damga"] = "\uE8C7",
        ["KDV Sorgula"] = "\uE721",
        ["QR Menü"] = "\uE8EA",
        ["Stok & Mal Kabul"] = "\uE7B8",
        ["E-Fatura"] = "\uE8A5",
        ["Vardiya & Raporlar"] = "\uE9F9",
        ["Cari Hesaplar"] = "\uE8D4",
        ["Kasa Devri"] = "\uE8AB",
        ["Masalar"] = "\uE8A9",
        ["Finans"] = "\uE825",
        ["Personel & Yetkiler"] = "\uE716",
        ["Tüm Yapılanlar"] = "\uE81C",
        ["Ayarlar"] = "\uE713",
        ["Platform Siparişleri"] = "\uE719",
        ["Yardım"] = "\uE897",
        ["Genel & Görünüm"] = "\uE7F4",
        ["Dükkan & İşletme"] = "\uE80F",
        ["Yazıcı, Fiş & Donanım"] = "\uE749",
        ["Hızlı Satış & Favoriler"] = "\uE734",
        ["Kategoriler & Ürün"] = "\uECA5",
        ["Cari, Veresiye & Ödeme"] = "\uE8C7",
        ["Personel & Yetkilendirme"] = "\uE716",
        ["Hesap, Lisans & Sistem"] = "\uE713",
        ["Kafe Modu Ayarları"] = "\uEC32",
        ["Sıfırlama"] = "\uE7BA"
    };

    /// <summary>
    /// Returns null both for a null title and for any title missing from the table, so callers
    /// cannot tell the two cases apart.
    /// </summary>
    public static string? Bul(string? baslik) =>
        baslik is not null && Simgeler.TryGetValue(baslik, out var simge) ? simge : null;

    /// <summary>
    /// A non-string value becomes null through the as cast and so also yields null.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => Bul(value as string)!;

    /// <summary>
    /// Binding.DoNothing leaves the source untouched, so the converter works in one direction only.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => Binding.DoNothing;
}
