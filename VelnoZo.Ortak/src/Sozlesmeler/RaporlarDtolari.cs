namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Ödeme kanalı kırılımı.</summary>
public sealed record GunSonuKanalDto(string Kanal, int Adet, long Tutar);

/// <summary>Günlük özet rapor View Model'i (istemci-bağımsız).</summary>
public sealed record GunSonuOzetiDto(
    string Gun,
    string KasaKodu,
    DateTime HesaplamaUtc,
    int SatisAdedi,
    long Ciro,
    int IadeAdedi,
    long IadeTutari,
    IReadOnlyList<GunSonuKanalDto> Kanallar,
    int FisIptali,
    int SatirSilme,
    int IkramAdedi,
    long IkramTutari,
    int KapananVardiya,
    long NakitFarki,
    int KritikStok,
    int SupheliIslem)
{
    /// <summary>Net ciro (brüt ciro − iade).</summary>
    public long NetCiro => Ciro - IadeTutari;
}
