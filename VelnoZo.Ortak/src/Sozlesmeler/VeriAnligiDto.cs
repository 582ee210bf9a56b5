using System;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Bir yedek anlık bilgisi.</summary>
public sealed record VeriAnligiDto(
    Guid Id,
    DateTime ZamanUtc,
    string Neden,
    long BoyutBayt,
    string Ozet,
    DateTime? GeriYuklemeUtc);
