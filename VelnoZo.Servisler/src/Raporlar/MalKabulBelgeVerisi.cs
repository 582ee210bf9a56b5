using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>Mal kabul belgesi belge formu satiri.</summary>
public sealed record MalKabulBelgeSatiri(
    int SiraNo,
    string UrunAdi,
    string Barkod,
    long Miktar,
    string BirimKisaAd,
    bool OndalikliMi,
    long BirimFiyat,
    int KdvOrani,
    long SatirToplami,
    long KdvTutari)
{
    /// <summary>
    /// Net line total plus its tax; with no rounding here, SatirToplami 10000 and KdvTutari 2000
    /// give 12000, in the same long units as the fields.
    /// </summary>
    public long KdvDahil => SatirToplami + KdvTutari;
}

/// <summary>Kdv orani bazli ara toplam satiri (belge Kdv dokumu).</summary>
public sealed record MalKabulKdvSatiri(int KdvOrani, long Matrah, long Kdv);

/// <summary>Mal kabul belgesi belge formu icin servis katmanindan donen veri.</summary>
public sealed record MalKabulBelgeDetayi(
    Guid BelgeId,
    string BelgeNo,
    DateTime BelgeTarihi,
    DateTime? OnayZamani,
    BelgeDurumu Durum,
    string TedarikciAdi,
    string? TedarikciVergiDairesi,
    string? TedarikciVergiNo,
    string? TedarikciTelefon,
    string? TedarikciAdres,
    string? PersonelAdi,
    long AraToplam,
    long KdvToplam,
    long GenelToplam,
    string? Aciklama,
    IReadOnlyList<MalKabulBelgeSatiri> Satirlar)
{
    /// <summary>Kdv oranina gore guruplanmis ara toplam dokum, oranlar artan sirada.</summary>
    public IReadOnlyList<MalKabulKdvSatiri> KdvDokumu =>
        Satirlar.GroupBy(s => s.KdvOrani)
            .OrderBy(g => g.Key)
            .Select(g => new MalKabulKdvSatiri(
                g.Key,
                g.Sum(s => s.SatirToplami),
                g.Sum(s => s.KdvTutari)))
            .ToList();

    /// <summary>Tedarikci vergi dairesi · VKN/TCKN gibi birlesik satir; bos
    /// alanlar atlanir, ayirac Unicode '·'.</summary>
    public string VergiBilgisi => string.Join(" · ", new[]
    {
        string.IsNullOrWhiteSpace(TedarikciVergiDairesi) ? null : "V.D.: " + TedarikciVergiDairesi,
        string.IsNullOrWhiteSpace(TedarikciVergiNo)
            ? null
            : (TedarikciVergiNo.Length == 11 ? "TCKN" : "VKN") + ": " + TedarikciVergiNo
    }.Where(x => x is not null));
}
