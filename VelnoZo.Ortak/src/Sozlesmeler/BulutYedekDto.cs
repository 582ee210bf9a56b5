namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Bulut üzerinde tek bir sunucu yedeğinin metadatası — istemciye indirmeden
/// önce "hangi yedekler var?" listelerken.
/// </summary>
public sealed record BulutYedekDto(
    Guid Id,
    string CihazAdi,
    DateTime ZamanUtc,
    string Neden,
    long BoyutBayt,
    string? Sha256);
