/*
 * Record for a banknote button whose label is Tutar divided by Olcekler.Para, Turkish-formatted,
 * with a lira sign.
 */
using System.Globalization;
using VelnoZo.Data.Ortak;

namespace VelnoZo.Sunum.HizliSatis;

public sealed record BanknotDugmesi(long Tutar)
{
   public string Metin => (Tutar / Olcekler.Para).ToString("N0", new CultureInfo("tr-TR")) + " ₺";
}
