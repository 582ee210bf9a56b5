namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Listeleme ekranı için e-Fatura özeti.
/// </summary>
public sealed record EFaturaOzeti(
    Guid Id,
    string Ettn,
    string FaturaNo,
    DateTime FaturaTarihi,
    string GondericiUnvan,
    string GondericiVkn,
    long OdenecekTutar,
    Data.Varliklar.EFaturaDurumu Durum,
    int KalemSayisi,
    int EslesenKalem);
