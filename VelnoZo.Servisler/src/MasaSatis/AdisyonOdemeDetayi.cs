using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Adisyona yapılmış bir ödeme.
/// </summary>
public sealed record AdisyonOdemeDetayi(
    Guid OdemeId,
    OdemeTuru Tur,
    long Tutar,
    long? AlinanNakit,
    bool UrunBazli,
    DateTime Zaman,
    string? PersonelAdi,
    string? Aciklama);
