using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Raporlar sayfası için toplu özet.</summary>
public sealed record IsletmeOzetiDto(
    DateTime BaslangicUtc,
    DateTime BitisUtc,
    long NetCiro,
    long SatisToplami,
    long IadeToplami,
    int FisSayisi,
    IReadOnlyDictionary<string, long> OdemeDagilimi,
    int KritikStokSayisi,
    DateTime? SonSenkronUtc);

/// <summary>Bir müşteri işletmesinin kurucu paneli özeti.</summary>
public sealed record MusteriIsletmeDto(
    Guid IsletmeId,
    string IsletmeAdi,
    string SahipAdi,
    string Eposta,
    DateTime KayitTarihiUtc,
    LisansDto Lisans,
    long ToplamOdemeKurus,
    DateTime? SonCevrimiciUtc,
    IsletmeSektoru? Sektor = null);

/// <summary>Kurucu paneli ana özeti.</summary>
public sealed record KurucuOzetiDto(
    int IsletmeSayisi,
    int AktifLisansSayisi,
    int CihazSayisi,
    long ToplamGelirKurus,
    IReadOnlyList<MusteriIsletmeDto> Isletmeler);
