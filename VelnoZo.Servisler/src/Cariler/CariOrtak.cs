/*
 * Validates and trims free-text fields, names and VKN/TCKN values, and builds a statement whose
 * rows carry a running balance. Invalid input raises a CariIslemException coded BilgiGecersiz. Ad
 * and VknTckn both pass through Metin, so blank input is turned into null before any further
 * check.
 */
using System.Text.Json;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Cariler;

internal static class CariOrtak
{
    public static CariIslemException Hata(CariHataKodu kod, string mesaj) => new(kod, mesaj);

    /// <summary>
    /// Blank or whitespace-only input returns null instead of failing. The length limit is checked
    /// after trimming, so "  abc  " with azami 3 passes as "abc".
    /// </summary>
    public static string? Metin(string? deger, int azami, string alanAdi)
    {
        if (string.IsNullOrWhiteSpace(deger)) return null;
        var temiz = deger.Trim();
        if (temiz.Length > azami) throw Hata(CariHataKodu.BilgiGecersiz, $"{alanAdi} en fazla {azami} karakter olabilir.");
        return temiz;
    }

    public static string Ad(string? ad, int azami)
    {
        if (string.IsNullOrWhiteSpace(ad)) throw Hata(CariHataKodu.BilgiGecersiz, "Ad boş olamaz.");
        // The null-forgiving operator holds because blank input was already rejected on the line
        // above.
        return Metin(ad, azami, "Ad")!;
    }

    public static string? VknTckn(string? deger)
    {
        var temiz = Metin(deger, 11, "VKN / TCKN");
        if (temiz is null) return null;
        // Metin has already capped the length at 11. Only strings of 10 or 11 ASCII digits pass,
        // so "12345" and "1234567890A" both fail.
        if (temiz.Length is not (10 or 11) || !temiz.All(char.IsAsciiDigit))
            throw Hata(CariHataKodu.BilgiGecersiz, "VKN 10, TCKN 11 haneli olmalı ve yalnızca rakam içermelidir.");
        return temiz;
    }

    public static CariEkstre EkstreOlustur(
        Guid hesapId, string hesapAdi, DateTime? baslangic, DateTime? bitis, long acilis,
        IEnumerable<(Guid Id, DateTime Tarih, string Islem, string Aciklama, long Borc, long Alacak)> hareketler)
    {
        var bakiye = acilis;
        long borc = 0, alacak = 0;
        List<CariEkstreSatiri> satirlar = [];
        // Ordering by Id after Tarih keeps movements on the same date in a fixed order, so every
        // row's running balance comes out the same each time.
        foreach (var hareket in hareketler.OrderBy(h => h.Tarih).ThenBy(h => h.Id))
        {
            // Borc raises the balance and Alacak lowers it. For example, opening 100, Borc 50 and
            // Alacak 30 gives 120. Checked arithmetic throws OverflowException instead of
            // wrapping.
            bakiye = checked(bakiye + hareket.Borc - hareket.Alacak);
            borc = checked(borc + hareket.Borc);
            alacak = checked(alacak + hareket.Alacak);
            satirlar.Add(new CariEkstreSatiri(
                hareket.Id, hareket.Tarih, hareket.Islem, hareket.Aciklama,
                hareket.Borc, hareket.Alacak, bakiye));
        }
        // The closing balance equals the last row's Bakiye, or the opening balance when there are
        // no movements.
        return new CariEkstre(hesapId, hesapAdi, baslangic, bitis, acilis, satirlar, borc, alacak, bakiye);
    }
}

public sealed record CariEkstreSatiri(
    Guid HareketId, DateTime Tarih, string Islem, string? Aciklama,
    long Borc, long Alacak, long Bakiye);

public sealed record CariEkstre(
    Guid HesapId, string HesapAdi, DateTime? Baslangic, DateTime? Bitis, long AcilisBakiyesi,
    IReadOnlyList<CariEkstreSatiri> Satirlar, long ToplamBorc, long ToplamAlacak, long KapanisBakiyesi);
