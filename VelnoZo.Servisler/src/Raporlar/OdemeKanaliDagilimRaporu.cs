/*
 * Row records for payment breakdowns: sales, refunds and net amounts per payment type, and per
 * sales channel with a count.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Raporlar;

public sealed record OdemeDagilimSatiri(OdemeTuru Tur, long Satis, long Iade, long Net);

public sealed record KanalDagilimSatiri(SatisKanali Kanal, int FisSayisi, long Satis, long Iade, long Net)
{
    public string Ad => KanalAdlari.Ad(Kanal);
}
