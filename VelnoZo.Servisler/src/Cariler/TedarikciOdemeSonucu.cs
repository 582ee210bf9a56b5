/*
 * Holds a payment outcome: movement and party ids, type, amount, new balance, optional
 * VardiyaId/KasaHareketiId, and the ZatenKayitliydi flag.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Cariler;

public sealed record TedarikciOdemeSonucu(
    Guid HareketId,
    Guid TedarikciId,
    OdemeTuru Tur,
    long Tutar,
    long YeniBakiye,
    Guid? VardiyaId,
    Guid? KasaHareketiId,
    bool ZatenKayitliydi);
