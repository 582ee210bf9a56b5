/*
 * Defines immutable records for campaign line items, campaign rules and per-campaign discount
 * results; rules are built from stored Kampanya entities through Kopya, which copies each field
 * directly.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Kampanyalar;

public sealed record KampanyaSatiri(Guid UrunId, Guid? KategoriId, long Miktar, long BirimFiyat, bool OndalikliMi = false);

public sealed record KampanyaKurali(
    Guid Id, string Ad, KampanyaTuru Tur, int Gunler,
    int? BaslangicDakika, int? BitisDakika,
    DateOnly? GecerlilikBaslangic, DateOnly? GecerlilikBitis,
    Guid? UrunId, Guid? KategoriId,
    long Deger, int AlAdet = 0, int OdeAdet = 0, int EsikAdet = 0, int Oncelik = 0, bool Aktif = true)
{
    /// <summary>
    /// Fields are copied in order; the validity dates keep only their calendar day, so any time
    /// part is dropped and a null date stays null.
    /// </summary>
    public static KampanyaKurali Kopya(Kampanya k) => new(
        k.Id, k.Ad, k.Tur, k.Gunler, k.BaslangicDakika, k.BitisDakika,
        k.GecerlilikBaslangic is { } gb ? DateOnly.FromDateTime(gb) : null,
        k.GecerlilikBitis is { } gs ? DateOnly.FromDateTime(gs) : null,
        k.UrunId, k.KategoriId, k.Deger, k.AlAdet, k.OdeAdet, k.EsikAdet, k.Oncelik, k.Aktif);
}

public sealed record KampanyaSonucu(Guid KampanyaId, string? Ad, long Indirim);
