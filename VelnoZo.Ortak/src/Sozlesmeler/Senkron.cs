/*
 * Defines the change entry and the reply page for pulled changes. Each entry holds a sequence
 * number, kind, source, timestamp and optional payloads. A reply bundles the entries, the last
 * sequence value and a flag for whether more remain.
 */
using VelnoZo.Ortak.Platform;

namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record KatalogDegisikligiDto(
    long Sira, KatalogDegisiklikTuru Tur, UrunDto? Urun, MusteriDto? Musteri, string Kaynak, DateTime ZamanUtc)
{
    /// <summary>
    /// These payloads are init-only and outside the constructor, so they stay null unless set in an
    /// object initializer.
    /// </summary>
    public StokDuzeltmeDto? Stok { get; init; }
    public QrMenuAyarDto? QrMenu { get; init; }
    public GarsonSiparisiDto? GarsonSiparisi { get; init; }
    public MasaCagrisiDto? MasaCagrisi { get; init; }
    public GarsonOdemesiDto? GarsonOdemesi { get; init; }
    public KasaSifirlamaKomutuDto? KasaSifirlama { get; init; }
    public WebKomutuDto? WebKomutu { get; init; }
    public PlatformAkisDto? Platform { get; init; }
    public FavoriEkraniDto? FavoriEkrani { get; init; }
}

public sealed record SenkronCekYaniti(IReadOnlyList<KatalogDegisikligiDto> Degisiklikler, long SonSira, bool DahaVar);
