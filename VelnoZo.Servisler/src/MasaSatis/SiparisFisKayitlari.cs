using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>Mutfak / bar ekranındaki sipariş-fiş kaleminin sade görünümü.</summary>
public sealed record MutfakKalemiOzeti(
	Guid KalemId,
	string UrunAdi,
	long Miktar,
	bool OndalikliMi,
	string? Ozellikler,
	string? Not,
	string? Kurs,
	bool Hazir);

/// <summary>Mutfak / bar sipariş fişi özeti.</summary>
public sealed record MutfakFisiOzeti(
	Guid FisId,
	string Bolum,
	string? Baslik,
	string? PersonelAdi,
	SatisKanali Kanal,
    string? SiparisNotu,
    DateTime GelisZamani,
    MutfakFisiDurumu Durum,
	IReadOnlyList<MutfakKalemiOzeti> Kalemler,
	Guid? AdisyonId);
