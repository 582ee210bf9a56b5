/*
 * Keeps the sale-screen basket: it adds resolved barcodes as rows, changes row quantities, applies
 * a receipt discount, recalculates totals and closes the sale as cash, card, split or credit.
 * Every change to rows or discounts ends in ToplamlariHesapla, which runs row campaigns, caps
 * point usage, refreshes coupon and stamp discounts and then spreads all of them over the rows.
 * Quantities are scaled long values and money is in kuruş; Bicim turns typed text into these and
 * back. The closing commands each build a payment list inside a callback that TamamlaAsync calls
 * with the current total, so a null list aborts the close. SepetiSifirla clears the basket,
 * discounts, customer and undo state, and sets a new IstekId for the next sale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Terazi;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.HizliSatis;

/// <summary>Satış ekranının durumu ve kuralları: barkodla ürün ekleme, miktar değiştirme,
/// indirim ve nakit/kart/parçalı/veresiye ödeme.</summary>
public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
        /// <summary>
        /// Adds a resolved barcode to the basket. Checks run in a fixed order (inactive, no price,
        /// multiplier, zero quantity, sale lock), and each failure reports an error and returns
        /// before anything changes. Only after these pass can the attribute dialog open, so a
        /// rejected product never prompts the user.
        /// </summary>
        private async System.Threading.Tasks.Task CozumuSepeteEkleAsync(VelnoZo.Servisler.KatalogVeCari.BarkodCozumu c, decimal? carpan)
        {
            if (!c.Aktif)
            {
                Bildir("\'" + c.UrunAdi + "\' satışa kapalı (pasif).", MesajTuru.Hata);
                return;
            }
            if (c.BirimFiyat <= 0)
            {
                Bildir("\'" + c.UrunAdi + "\' için fiyat tanımlı değil.", MesajTuru.Hata);
                return;
            }

            // Weight and price-embedded scale barcodes carry their own quantity, so they skip the
            // multiplier, attribute selection and merging below.
            BarkodTuru tur = c.Tur;
            bool terazi = tur is BarkodTuru.TeraziAgirlik or BarkodTuru.TeraziFiyat;
            long miktar = c.Miktar;

            // Üste girilen çarpan/adet: tartılı üründe gramaj barkodda — çarpan olmaz
            if (carpan is { } m)
            {
                if (terazi)
                {
                    Bildir("Tartılı ürünlerde çarpan kullanılamaz; gramaj barkodun içindedir.", MesajTuru.Hata);
                    return;
                }

                // The multiplier scales the barcode's quantity. If c.Miktar equals Olcekler.Miktar
                // (one whole unit), a multiplier of 3 gives three units and passes, while 1.5
                // gives a value that is not a multiple of Olcekler.Miktar and is rejected for a
                // product with OndalikliMi false.
                decimal toplamMiktar = m * c.Miktar;
                if (toplamMiktar != decimal.Truncate(toplamMiktar)
                    || (!c.OndalikliMi && (long)toplamMiktar % Olcekler.Miktar != 0))
                {
                    Bildir("\'" + c.UrunAdi + "\' yalnızca tam sayı miktarla satılabilir.", MesajTuru.Hata);
                    return;
                }

                miktar = (long)toplamMiktar;
            }

            // A barcode can resolve to zero quantity, and a multiplier of zero or less also ends
            // up here.
            if (miktar <= 0)
            {
                Bildir("\'" + c.UrunAdi + "\' için miktar sıfır olamaz.", MesajTuru.Hata);
                return;
            }

            // A non-null SatisEngeli blocks every addition; with no SatisKilidi there is no block.
            var engel = SatisKilidi?.SatisEngeli;
            if (engel is not null)
            {
                Bildir(engel, MesajTuru.Hata);
                return;
            }

            IReadOnlyList<SepetOzelligi> ozellikler = Array.Empty<SepetOzelligi>();
            // The picker opens only when the product has attributes, is not weighed and a picker
            // is configured. When OzellikSecimiGetirAsync returns null, the row is added with no
            // attributes.
            if (c.OzellikAktifMi && !terazi && _ozellikSecici != null)
            {
                var urunOzellikleri = await OzellikSecimiGetirAsync(c.UrunId);
                if (urunOzellikleri != null)
                {
                    var secimVm = new VelnoZo.Sunum.Ozellikler.OzellikSecimViewModel(
                        urunOzellikleri, c.BirimFiyat,
                        null, false, HizliOzellikEkleyici(c.UrunId));
                    await _ozellikSecici!.GosterAsync(secimVm);
                    if (secimVm.Sonuc == null)
                    {
                        // Kullanıcı iptal etti; satıra ekleme.
                        Bildir("\'" + c.UrunAdi + "\' eklenmedi (özellik seçimi iptal edildi).", MesajTuru.Bilgi);
                        return;
                    }
                    ozellikler = secimVm.Sonuc;
                }
            }
            // Sorted attribute ids form the merge key, so the same set chosen in any order
            // matches. For example, ids 7 and 3 both give "3,7".
            var anahtar = string.Join(",", ozellikler.Select(o => o.Id).OrderBy(i => i));
            // The local wall-clock time is taken once. It is used for the campaign comparison and
            // stored on a new row as EklenmeYerel, so both see the same instant.
            var simdiYerel = TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(), _zaman.LocalTimeZone).DateTime;

            // An existing row is reused only when merging is enabled, the product is not weighed,
            // the row matches on product, price, multiplier, pack price and attribute key, and its
            // campaign state would not change. Otherwise a new row is created.
            var mevcut = terazi || !AyniUrunuBirlestir
                ? null
                : Satirlar.FirstOrDefault(s =>
                    SatirBirlesebilirMi(s, c.UrunId, c.BirimFiyat, c.Carpan, c.PaketFiyati, anahtar, false) &&
                    KampanyaDurumuAyniMi(s, miktar, simdiYerel));

            if (mevcut is not null)
            {
                // checked makes an overflowing sum throw instead of wrapping to a negative
                // quantity.
                mevcut.Miktar = checked(mevcut.Miktar + miktar);
            }
            else
            {
                mevcut = SepetSatiriViewModel.Olustur(c, miktar, ozellikler);
                mevcut.EklenmeYerel = simdiYerel;
                Satirlar.Add(mevcut);
            }

            SeciliSatir = mevcut;
            ToplamlariHesapla();

            _eklemeSayaci++;

            // Stock is compared against the total over all rows of this product, because the same
            // product can sit in several unmerged rows (different attributes or price). The sale
            // still goes ahead; only the row is flagged.
            var urunMiktari = Satirlar.Where(s => s.UrunId == c.UrunId).Sum(s => s.Miktar);
            if (!c.StokYeterli || urunMiktari > c.MevcutStok)
            {
                mevcut.StokUyarisi = true;
                Bildir(
                    $"\'{c.UrunAdi}\' için stok yetersiz (mevcut: {Bicim.Miktar(c.MevcutStok, c.OndalikliMi)} {c.BirimKisaAd}). " +
                    "Satış yapılabilir; stok eksiye düşer.",
                    MesajTuru.Uyari);
            }
            else
            {
                Bildir($"{mevcut.UrunAdi} · {mevcut.MiktarMetni} · {mevcut.TutarMetni}", MesajTuru.Bilgi);
            }

            _ses?.Cal(SesTuru.BarkodOkundu);
        }

        /// <summary>Seçili satırın miktarını değiştirmeyi dener; başarılıysa toplamları yeniden hesaplar.
        /// F6 da aynı doğrulamayı kullandığı için yanlış gramajı sessizce sepete yazmaz.</summary>
        public bool SeciliSatirMiktariniAyarla(string metin)
        {
            var satir = SeciliSatir;
            if (satir is null) { Bildir("Önce bir satır seçin.", MesajTuru.Uyari); return false; }

            // sıfır her zaman satırı silmek demek
            if (decimal.TryParse((metin ?? string.Empty).Trim(), NumberStyles.Number, Bicim.Tr, out var sifirYazildi)
                && sifirYazildi == 0)
            {
                SeciliSatiriSil();
                return true;
            }

            var miktar = Bicim.MiktarCoz(metin, satir.OndalikliMi);
            if (miktar is null)
            {
                Bildir(satir.OndalikliMi
                    ? "Geçerli bir miktar girin (ör. 1,250)."
                    : $"'{satir.UrunAdi}' yalnızca tam sayı miktarla satılabilir.",
                    MesajTuru.Hata);
                return false;
            }

            satir.Miktar = miktar.Value;
            // The stock flag is recomputed over every row of the same product, so it can also
            // clear once the quantity drops back within stock.
            satir.StokUyarisi = Satirlar.Where(x => x.UrunId == satir.UrunId).Sum(x => x.Miktar) > satir.MevcutStok;
            ToplamlariHesapla();
            Bildir($"{satir.UrunAdi} · {satir.MiktarMetni} · {satir.TutarMetni}", MesajTuru.Bilgi);
            return true;
        }

        /// <summary>F6: seçili satırın miktarını değiştirir. Tartılı ürünlerde terazi ayarlıysa
        /// miktar teraziden alınır.</summary>
        [RelayCommand]
        private async System.Threading.Tasks.Task MiktarDegistirAsync()
        {
            SepetSatiriViewModel? satir = SeciliSatir;
            if (satir is null)
            {
                Bildir("Önce bir satır seçin.", MesajTuru.Uyari);
                return;
            }

            var ust = (BarkodGirdisi ?? string.Empty).Trim();
            // Text in the barcode box that parses as a quantity for this row is used directly and
            // cleared, so it is not read again as a barcode.
            if (ust.Length > 0)
            {
                long? yazildi = Bicim.MiktarCoz(ust, satir.OndalikliMi);
                if (yazildi is not null)
                {
                    BarkodGirdisi = string.Empty;
                    SeciliSatirMiktariniAyarla(ust);
                    return;
                }
            }

            // Tartılı ürün + ayarlı terazi: miktar ancak teraziden alınır, elle girilemez.
            if (satir.OndalikliMi && _tartim is not null)
            {
                long? kg = await _tartim.TartAsync(TartimIstegi.Olustur(satir.UrunAdi, satir.BirimFiyat, satir.BirimKisaAd));
                // A null weight leaves the row unchanged. The reading is formatted back to text so
                // it goes through the same validation as typed input.
                if (kg is long tartilan) SeciliSatirMiktariniAyarla(Bicim.Miktar(tartilan, true));
                return;
            }

            string? yeni = await _diyalog.MetinIsteAsync("Miktar Değiştir",
                $"{satir.UrunAdi}\nYeni {(satir.OndalikliMi ? "miktar (kg, ör. 1,250)" : "adet")}:",
                Bicim.Miktar(satir.Miktar, satir.OndalikliMi));
            // A null result means the dialog was cancelled, and the row stays as it is.
            if (yeni is not null) SeciliSatirMiktariniAyarla(yeni);
        }

        /// <summary>+ tuşu: seçili satırı çarpan kadar artırır; tartılı üründe gramaj F6 ile değişir.</summary>
        [RelayCommand]
        private void MiktarArtir()
        {
            SepetSatiriViewModel? satir = SeciliSatir;
            if (satir is null) return;
            if (satir.TeraziliMi) { Bildir("Tartılı ürünün gramajı F6 ile değiştirilir.", MesajTuru.Uyari); return; }

            // The new value is formatted and re-parsed, so the increase gets the same unit-type
            // validation and stock refresh as a typed quantity.
            SeciliSatirMiktariniAyarla(Bicim.Miktar(satir.Miktar + satir.Carpan, satir.OndalikliMi));
        }

        /// <summary>- tuşu: seçili satırı çarpan kadar azaltır; sıfıra düşen satır sepetten çıkarılır.</summary>
        [RelayCommand]
        private void MiktarAzalt()
        {
            SepetSatiriViewModel? satir = SeciliSatir;
            if (satir is null) return;
            if (satir.TeraziliMi) { Bildir("Tartılı ürünün gramajı F6 ile değiştirilir.", MesajTuru.Uyari); return; }

            // A step that would reach zero or below removes the row. For example, quantity 1 with
            // multiplier 1 deletes the row instead of setting zero.
            if (satir.Miktar - satir.Carpan <= 0) SeciliSatiriSil();
            else SeciliSatirMiktariniAyarla(Bicim.Miktar(satir.Miktar - satir.Carpan, satir.OndalikliMi));
        }

        /// <summary>Seçili satırı sepetten çıkarır ve Geri Al için saklar.</summary>
        [RelayCommand]
        private void SeciliSatiriSil()
        {
            SepetSatiriViewModel? satir = SeciliSatir;
            if (satir is null) return;

            // The index is read before removal. It picks the neighbour to select and is handed to
            // the undo store so Geri Al can put the row back in place.
            var index = Satirlar.IndexOf(satir);
            Satirlar.Remove(satir);

            // sepet sonuna zıplamak yerine aynı konumdaki komşu seçilir
            SeciliSatir = Satirlar.Count == 0 ? null : Satirlar[Math.Min(index, Satirlar.Count - 1)];

            ToplamlariHesapla();
            GeriAlinabilirSilindi(satir, index);
            Bildir($"\'{satir.UrunAdi}\' sepetten çıkarıldı (Geri Al ile geri gelir).", MesajTuru.Bilgi);
        }

        /// <summary>↑: seçimi bir yukarı taşır; seçim yoksa sonuncuyu seçer.</summary>
        [RelayCommand]
        private void OncekiSatir()
        {
            if (Satirlar.Count == 0) return;
            // With no selection, the index starts one past the end, so the step up lands on the
            // last row. At the top row, Math.Max keeps the selection at index 0.
            var index = SeciliSatir is null ? Satirlar.Count : Satirlar.IndexOf(SeciliSatir);
            SeciliSatir = Satirlar[Math.Max(0, index - 1)];
        }

        /// <summary>↓: seçimi bir aşağı taşır; seçim yoksa ilkini seçer.</summary>
        [RelayCommand]
        private void SonrakiSatir()
        {
            if (Satirlar.Count == 0) return;
            // With no selection, the index starts at -1, so the step down lands on row 0. At the
            // bottom, Math.Min keeps the last row selected.
            var index = SeciliSatir is null ? -1 : Satirlar.IndexOf(SeciliSatir);
            SeciliSatir = Satirlar[Math.Min(Satirlar.Count - 1, index + 1)];
        }

        /// <summary>
        /// Clears the barcode box and resets the status line to ready, or to the no-shift warning
        /// when no shift is open.
        /// </summary>
        [RelayCommand]
        private void GirdiyiTemizle()
        {
            BarkodGirdisi = string.Empty;
            Bildir(VardiyaAcik ? "Hazır." : VardiyaYokMesaji,
                VardiyaAcik ? MesajTuru.Bilgi : MesajTuru.Uyari);
        }

        /// <summary>F12: fiş üstü indirimi. Eksi ya da fiş tutarına ulaşan değer reddedilir.</summary>
        public bool FisIndirimiUygula(long kurus)
        {
            // A negative amount is rejected without a message. Zero is accepted and removes the
            // discount.
            if (kurus < 0) return false;
            if (Satirlar.Count == 0)
            {
                Bildir("Sepet boş.", MesajTuru.Uyari);
                return false;
            }

            // The check here uses gross row totals. ToplamlariHesapla later compares the discount
            // against gross minus row discounts and drops it if it reaches that smaller amount.
            if (kurus >= Satirlar.Sum(s => s.Brut))
            {
                Bildir("Fiş indirimi, fiş tutarından küçük olmalıdır.", MesajTuru.Hata);
                return false;
            }

            FisIndirimi = kurus;
            ToplamlariHesapla();
            Bildir(kurus == 0 ? "Fiş indirimi kaldırıldı." : "Fiş indirimi: " + Bicim.Para(kurus), MesajTuru.Bilgi);
            return true;
        }

        /// <summary>
        /// Asks for the receipt discount in lira. The current discount is pre-filled, so 1250 kuruş
        /// shows as "12,50". A cancelled dialog changes nothing, and text that does not parse is
        /// reported as an error.
        /// </summary>
        [RelayCommand]
        private async Task IndirimGirAsync()
        {
            if (Satirlar.Count == 0)
            {
                Bildir("Sepet boş.", MesajTuru.Uyari);
                return;
            }

            var onceki = FisIndirimi == 0 ? null : (FisIndirimi / 100M).ToString("0.00", Bicim.Tr);
            var metin = await _diyalog.MetinIsteAsync("Fiş İndirimi",
                "Fiş tutarı: " + Bicim.Para(AraToplam) + "\nİndirim tutarı (₺, 0 = kaldır):", onceki);
            if (metin is null) return;

            var kurus = Bicim.TutarCoz(metin);
            if (kurus is not null) FisIndirimiUygula(kurus.Value);
            else Bildir("Geçerli bir tutar girin.", MesajTuru.Hata);
        }

        /// <summary>Sepet toplamlarını yeniden hesaplar; fiş, puan, kupon ve damga indirimleri
        /// satırlara dağıtılır.</summary>
    private void ToplamlariHesapla()
        {
            if (FisIndirimi > 0 && FisIndirimi >= Satirlar.Sum(s => s.Brut - s.SatirIndirimi))
            {
                FisIndirimi = 0;
                Bildir("Fiş indirimi sepet tutarını aştığı için kaldırıldı.", MesajTuru.Uyari);
            }

            foreach (var satir in Satirlar) KampanyaUygula(satir);
            var brutKalan = Satirlar.Sum(s => s.Brut - s.SatirIndirimi);

            // puan, fiş indirimiyle birlikte sepeti sıfırlayamaz; en az bir kuruş ödenecek kalır
            if (PuanKullanimi > 0 && FisIndirimi + PuanKullanimi >= brutKalan)
                PuanKullanimi = Math.Max(0, brutKalan - FisIndirimi - 1);

            KuponVeDamgaGuncelle(brutKalan);

            // The input list is built in the same order as Satirlar, so hesap.Satirlar[i] below
            // belongs to Satirlar[i]. Sequence numbers are renumbered from 1 on each pass, which
            // closes gaps left by deletions.
            var hesap = SepetHesabi.Hesapla(
                Satirlar.Select(s => new SepetHesapGirdisi(s.Brut, s.KdvOrani, s.SatirIndirimi)).ToList(),
                FisIndirimi + PuanKullanimi + KuponIndirimi + DamgaIndirimi);

            for (var i = 0; i < Satirlar.Count; i++)
            {
                Satirlar[i].SiraNo = i + 1;
                Satirlar[i].Indirim = hesap.Satirlar[i].Indirim;
                Satirlar[i].Tutar = hesap.Satirlar[i].Net;
                Satirlar[i].Kdv = hesap.Satirlar[i].Kdv;
            }

            AraToplam = hesap.AraToplam;
            IndirimToplam = hesap.IndirimToplam;
            KdvToplam = hesap.KdvToplam;
            GenelToplam = hesap.GenelToplam;
            UrunAdedi = Satirlar.Count;

            // her hesaptan sonra etiket + müşteri taze kalır.
            OnPropertyChanged(nameof(IndirimAciklamasi));
            OnPropertyChanged(nameof(MusteriKazanciMetni));
        }

        /// <summary>Sepeti ve kampanya/indirim durumunu sıfırlar.</summary>
        private void SepetiSifirla()
        {
            // Campaigns are reloaded for the next sale; this call is not awaited.
            KampanyalariYenileAsync(false);
            SatisMusterisi = null;
            PuanKullanimi = 0;
            _sonSilinen = default;
            _kupon = null;
            _damgaKarti = null;
            KuponIndirimi = DamgaIndirimi = 0;
            GeriAlGorunur = false;
            Satirlar.Clear();
            AlinanNakit = 0;
            SeciliSatir = null;
            FisIndirimi = 0;
            // Sonraki F10'a tamamlanmış işlemin kimliği yapışmasın — sıfırlanmazsa aynı anahtar
            // yeni bir satışta tekrar kullanılır ve idempotency eski satışı geri döndürür.
            IstekId = UuidV7.Yeni();
            // Running on the now empty basket publishes zero totals and a zero item count to the
            // screen.
            ToplamlariHesapla();
        }

        /// <summary>
        /// Pays in cash. A pre-entered AlinanNakit is used when set; otherwise the cashier is
        /// asked, and a blank answer means the exact total. Cancelling the dialog or entering a
        /// zero or unreadable amount stops here.
        /// </summary>
        [RelayCommand]
        private async Task NakitKapatAsync()
        {
            if (Satirlar.Count == 0)
            {
                Bildir("Sepet boş.", MesajTuru.Uyari);
                return;
            }
            if (!OdemeTuruKullanilabilir(OdemeTuru.Nakit, "Nakit")) return;

            long toplam = GenelToplam;

            long alinan;
            if (AlinanNakit > 0)
            {
                alinan = AlinanNakit;
            }
            else
            {
                var cevap = await _diyalog.MetinIsteAsync(
                    "Nakit Ödeme",
                    $"Ödenecek: {Bicim.Para(toplam)}\nAlınan nakit (boş bırakın = tam tutar):", null);
                if (cevap is null) return;
                if (string.IsNullOrWhiteSpace(cevap))
                {
                    await NakitTamamlaAsync(null);
                    return;
                }
                var okunan = Bicim.TutarCoz(cevap);
                if (okunan is null || okunan.Value <= 0)
                {
                    Bildir("Geçerli bir tutar girin (ör. 200 ya da 150,50).", MesajTuru.Hata);
                    return;
                }

                alinan = okunan.Value;
            }

            // Less cash than the total turns into a split payment, which needs card payment to be
            // enabled, the cashier's confirmation and POS approval of the remainder. For example,
            // with a total of 25000 and 20000 received, the POS is asked for 5000.
            if (alinan < toplam)
            {
                if (!Ayar.OdemeTuruAcik(OdemeTuru.Kart))
                {
                    Bildir($"Alınan nakit ({Bicim.Para(alinan)}) ödenecek tutardan az; kart ödemesi kapalı olduğu için kalan alınamaz.",
                        MesajTuru.Uyari);
                    return;
                }
                if (!await _diyalog.OnaylaAsync("Parçalı Ödeme",
                    $"Alınan nakit ({Bicim.Para(alinan)}) ödenecek tutardan az.\nKalan {Bicim.Para(toplam - alinan)} kredi kartıyla alınsın mı?"))
                {
                    return;
                }
                if (!await PosIleOnaylaAsync(toplam - alinan)) return;
                // The split is recorded with the received amount as the cash part and no
                // AlinanNakit, so no change is recorded.
                await ParcaliTamamlaAsync(alinan, null);
                return;
            }
            await NakitTamamlaAsync(alinan);
        }

        [RelayCommand]
        private async Task KartKapatAsync()
        {
            if (!OdemeTuruKullanilabilir(OdemeTuru.Kart, "Kart")) return;
            // The POS is asked for the full total only when the basket has rows.
            if ((Satirlar.Count > 0) && !await PosIleOnaylaAsync(GenelToplam)) return;
            await KartTamamlaAsync();
        }

        /// <summary>F10 nakit: alınan tutar verilirse (üstü para verilir) ödeme ona göre kaydedilir.</summary>
        public Task<bool> NakitTamamlaAsync(long? alinanNakit)
        {
            // TamamlaAsync passes the current total to the callback. Returning null instead of a
            // list stops the close. When alinanNakit is null, the exact total is recorded as cash.
            return TamamlaAsync(toplam =>
            {
                if (alinanNakit is long alinan && alinan < toplam)
                {
                    Bildir($"Alınan nakit ({Bicim.Para(alinan)}) ödenecek tutardan ({Bicim.Para(toplam)}) az.",
                        MesajTuru.Hata);
                    return null;
                }
                return new List<OdemeGirdisi>
                {
                    new() { Tur = OdemeTuru.Nakit, Tutar = toplam, AlinanNakit = alinanNakit },
                };
            }, null);
        }

        /// <summary>Tüm sepet kredi kartıyla ödenir.</summary>
        public Task<bool> KartTamamlaAsync()
        {
            // The whole total goes on a single card payment with no customer.
            return TamamlaAsync(toplam =>
                new List<OdemeGirdisi> { new() { Tur = OdemeTuru.Kart, Tutar = toplam } }, null);
        }

        /// <summary>F10 veresiye: önce müşteri seçtirilir, sonra tüm sepet onun borcuna yazılır.</summary>
        [RelayCommand]
        private async Task VeresiyeSatisAsync()
        {
            // Before writing to a customer's balance, this requires a non-empty basket, an enabled
            // credit payment type and a customer dialog service. It then needs a chosen customer
            // and a confirmed due-date warning; leaving either step ends with an informational
            // message. Any exception from these steps is shown as an error instead of being passed
            // on.
            if (Satirlar.Count == 0)
            {
                Bildir("Sepet boş.", MesajTuru.Uyari);
                return;
            }
            if (!OdemeTuruKullanilabilir(OdemeTuru.Veresiye, "Veresiye")) return;
            if (_onKasaDiyaloglari is null)
            {
                Bildir("Veresiye müşteri seçimi bu kurulumda kullanılamıyor.", MesajTuru.Hata);
                return;
            }

            try
            {
                var secim = new MusteriSecimViewModel(_fabrika, GenelToplam, 100);
                await secim.AraAsync();
                await _onKasaDiyaloglari.MusteriSecAsync(secim);
                var musteri = secim.SecilenMusteri;
                if (musteri is null)
                {
                    Bildir("Veresiye satıştan vazgeçildi.", MesajTuru.Bilgi);
                    return;
                }
                if (!await VadeUyarisiOnaylandiAsync(musteri.MusteriId, musteri.Ad))
                {
                    Bildir("Veresiye satıştan vazgeçildi (vade uyarısı).", MesajTuru.Bilgi);
                    return;
                }
                await VeresiyeTamamlaAsync(musteri.MusteriId, musteri.Ad);
            }
            catch (Exception ex)
            {
                Bildir("Veresiye satış yapılamadı: " + ex.Message, MesajTuru.Hata);
            }
        }

        /// <summary>Tüm sepet seçilen müşterinin veresiye borcuna yazılır.</summary>
        public Task<bool> VeresiyeTamamlaAsync(Guid musteriId, string musteriAdi)
        {
            // The tuple of id and name is the customer argument that the cash and card closes
            // leave null.
            return TamamlaAsync(toplam =>
                new List<OdemeGirdisi> { new() { Tur = OdemeTuru.Veresiye, Tutar = toplam } },
                (musteriId, musteriAdi));
        }

        /// <summary>
        /// Opens the admin panel only after the navigation check, and only for an active session
        /// that has the panel permission. A navigation failure is shown as an error.
        /// </summary>
        [RelayCommand]
        private async Task YonetimPaneliAcAsync()
        {
            if (!GezinmeyeHazirMi()) return;
            var aktif = _oturumServisi?.Aktif;
            if (aktif is null || !aktif.YonetimPaneliGorebilir)
            {
                Bildir("Yönetim paneline giriş yetkiniz yok. Bir yöneticinin giriş yapması gerekir (Ctrl+L).", MesajTuru.Hata);
                return;
            }

            try
            {
                await _gezinme!.GitAsync(Ekran.YonetimPaneli);
            }
            catch (Exception ex)
            {
                Bildir("Yönetim paneli açılamadı: " + ex.Message, MesajTuru.Hata);
            }
        }

        /// <summary>
        /// Logs out under the same navigation check. A failure from the logout call is shown
        /// instead of being passed on.
        /// </summary>
        [RelayCommand]
        private async Task CikisYapAsync()
        {
            if (!GezinmeyeHazirMi()) return;

            try
            {
                await _gezinme!.CikisYapAsync();
            }
            catch (Exception ex)
            {
                Bildir("Çıkış yapılamadı: " + ex.Message, MesajTuru.Hata);
            }
        }

        /// <summary>Sepet doluyken ya da ödeme sürerken ekrandan ayrılmaya izin vermez.</summary>
        private bool GezinmeyeHazirMi()
        {
            // Leaving is refused while the basket has rows or a payment is running. Passing this
            // check also guarantees _gezinme is set, which the callers rely on when they use the
            // null-forgiving operator.
            if (Satirlar.Count > 0 || _odemeSuruyor)
            {
                Bildir(SepetDoluGezinmeMesaji, MesajTuru.Uyari);
                return false;
            }
            if (_gezinme is null)
            {
                Bildir("Ekran geçişi bu kurulumda kullanılamıyor.", MesajTuru.Hata);
                return false;
            }
            return true;
        }

        /// <summary>Parçalı ödeme: nakit tutarı alınır; kalanı kredi kartı karşılar.</summary>
        public Task<bool> ParcaliTamamlaAsync(long nakitTutar, long? alinanNakit)
        {
            // The cash part is checked against the total that TamamlaAsync passes in. It must be
            // above zero and below the total. For example, a total of 10000 with 4000 in cash
            // records 4000 as cash and 6000 as card.
            return TamamlaAsync(toplam =>
            {
                if (nakitTutar <= 0 || nakitTutar >= toplam)
                {
                    Bildir("Parçalı ödemede nakit tutarı sıfırdan büyük ve toplamdan küçük olmalıdır.", MesajTuru.Hata);
                    return null;
                }
                return new List<OdemeGirdisi>
                {
                    new() { Tur = OdemeTuru.Nakit, Tutar = nakitTutar, AlinanNakit = alinanNakit },
                    new() { Tur = OdemeTuru.Kart, Tutar = toplam - nakitTutar },
                };
            }, null);
        }
}
