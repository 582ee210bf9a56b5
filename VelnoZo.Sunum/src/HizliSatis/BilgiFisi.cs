/*
 * Builds the text lines of a non-fiscal information slip from a cart: a header with the business
 * name and local time, a block for each item, then totals and a closing notice.
 */
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.HizliSatis;

public static class BilgiFisi
{
   public const string Baslik = "BİLGİ FİŞİ";

   public static IReadOnlyList<string> Satirlar(string isletmeAdi, IEnumerable<SepetSatiriViewModel> sepet, long araToplam, long indirimToplam, long genelToplam, DateTime yerelZaman)
   {
      List<string> s = [isletmeAdi, yerelZaman.ToString("dd.MM.yyyy HH:mm", Bicim.Tr), new string('-', 32)];
      foreach (SepetSatiriViewModel item in sepet)
      {
         s.Add(item.UrunAdi);
         s.AddRange(item.OzellikSatirlari.Select(o => "  " + o));
         // Items marked Ikram print İKRAM instead of their amount.
         s.Add($"  {item.MiktarMetni} x {item.BirimFiyatMetni} = {(item.Ikram ? "İKRAM" : Bicim.Para(item.Tutar))}");
      }

      s.Add(new string('-', 32));
      // The subtotal and discount lines print only when the discount is positive; otherwise only
      // the total appears.
      if (indirimToplam > 0) { s.Add("Ara toplam: " + Bicim.Para(araToplam)); s.Add("İndirim: -" + Bicim.Para(indirimToplam)); }
      s.Add("TOPLAM: " + Bicim.Para(genelToplam));
      s.Add(string.Empty);
      s.Add("*** MALİ DEĞERİ YOKTUR ***");
      s.Add("Ödeme sonrası fişiniz verilecektir.");
      return s;
   }
}
