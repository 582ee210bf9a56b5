using System;
using VelnoZo.Ortak.Fisler;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// API'ye gönderilen POST komutlarının yanıtı. <c>Toplam</c> ve <c>ParaUstu</c> her komut ile doldurulmaz.
/// </summary>
public sealed record WebKomutSonucuDto(
    Guid Id,
    bool Basarili,
    string Mesaj,
    DateTime ZamanUtc)
{
    /// <summary>Olusan satis.</summary>
    public Guid? SatisId { get; init; }

    /// <summary>Satis fis no.</summary>
    public string? FisNo { get; init; }

    /// <summary>Odenen toplam.</summary>
    public long? Toplam { get; init; }

    /// <summary>Para ustu.</summary>
    public long? ParaUstu { get; init; }

    /// <summary>
    /// Adisyon kapandiysa true; acik kaldiysa false.
    /// </summary>
    public bool AdisyonKapandi { get; init; }

    /// <summary>
    /// Adisyon kapandiginda sunucunun ayni yanıtta oluşturduğu fiş.
    /// </summary>
    public PaylasilanFisDto? Fis { get; init; }
}
