namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Sipariş kaydetme sonucu: güncel adisyon ile eklenen, değişen ve silinen kalem sayıları.
/// </summary>
public sealed record SiparisKaydetSonucu(AdisyonDetayi Adisyon, int Eklenen, int Degisen, int Silinen);
