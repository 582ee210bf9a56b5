using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Vardiyalar;

/// <summary>
/// Vardiya icindeki tek bir fisin ozet kaydi; ozet ve Excel ayni kaynaktan okur.
/// </summary>
/// <param name="Tur">Satis tipi.</param>
public sealed record VardiyaFisKaydi(
    Guid SatisId,
    string FisNo,
    SatisTuru Tur,
    SatisDurumu Durum,
    DateTime Tarih,
    string? Personel,
    string? Musteri,
    long GenelToplam,
    string OdemeOzeti);

/// <summary>
/// Vardiya sirasindaki tek bir kasa hareketi.
/// </summary>
/// <param name="Tur">Kasa hareket turu.</param>
/// <param name="Tutar">Kurus cinsinden tutar.</param>
public sealed record VardiyaKasaHareketKaydi(
    DateTime Tarih,
    KasaHareketTuru Tur,
    long Tutar,
    string? Personel,
    string Aciklama);

/// <summary>Tam denetim hatti; kasa hareketine indirgenmis olanla satir satir eslesmez.</summary>
public sealed record VardiyaLogKaydi(
    DateTime Tarih,
    DenetimIslemi Islem,
    string? Personel,
    string? Onaylayan,
    string VarlikTuru,
    string? EskiDeger,
    string? YeniDeger,
    string? Aciklama);
