namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Bir modülün isletmeye gore demo/acik durumu.</summary>
public sealed record ModulDurumuDto(
    string Kod,
    string Ad,
    bool PaketteVar,                // modül lisans paketinde var mı
    string Ayar,
    DateTime? DemoBitisUtc,         // Ayar=Demo ise demo sonu
    bool Etkin);                    // şu an açık mı
