/*
 * Completes quick-sale checkouts and runs the sales screen's follow-up commands: receipt reprint,
 * cash drawer, cancel or return, product search, X report, shift opening, other payment types and
 * layout switching. A checkout goes through TamamlaAsync. It guards against re-entry, checks the
 * cart, the sale block and the shift, builds a request from the cart with Istek and saves it
 * through SatisServisi on a fresh DbContext. If the service demands authorization, it asks for
 * approval and saves once more with the approver. After a successful sale the cart is cleared and
 * the sale id is kept, so FisBasAsync can build the receipt once, cache it in SonFis and print it.
 * Every outcome is shown through Bildir, and HataBildirAsync also raises an error dialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Finans;
using VelnoZo.Servisler.Iadeler;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Servisler.Vardiyalar;
using VelnoZo.Sunum.Iadeler;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using VelnoZo.Sunum.Raporlar;
using VelnoZo.Sunum.UrunArama;

namespace VelnoZo.Sunum.HizliSatis
{
    /// <summary>
    /// Hızlı satış ekranının görünüm modeli. Barkod okutulur, ürün sepete<br/>
    /// eklenir; ödeme alınınca satış servisi satışı anında kayda geçirir.<br/>
    /// Fiş basılamazsa satış kaydı yaşar; fiş yeniden basılabilir.
    /// </summary>
    public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// The callback receives GenelToplam and returns the payment lines; if it returns null, the
        /// checkout stops without a message. The method returns true only when the sale was
        /// recorded. Passing musteri marks a credit sale, and the customer's name then appears in
        /// the result message.
        /// </summary>
        private async Task<bool> TamamlaAsync(
            Func<long, IReadOnlyList<OdemeGirdisi>> odemeOlustur,
            (Guid Id, string Ad)? musteri = null)
        {
            // The flag turns away a second call, such as a repeated key press, immediately instead
            // of queuing it on the semaphore. This return is outside the try, so the finally block
            // does not clear a flag owned by the running call.
            if (_odemeSuruyor)
            {
                return false;
            }

            _odemeSuruyor = true;
            Mesgul = true;
            // The semaphore is awaited before the try, so the finally block releases it only after
            // it has really been acquired.
            await _kilit.WaitAsync();
            try
            {
                if (Satirlar.Count == 0)
                {
                    Bildir("Sepet boş.", MesajTuru.Uyari);
                    return false;
                }

                // A non-null block text from SatisKilidi stops the sale and is shown as an error
                // dialog.
                var engel = SatisKilidi?.SatisEngeli;
                if (engel != null)
                {
                    await HataBildirAsync(engel);
                    return false;
                }

                if (!VardiyaAcik)
                {
                    await HataBildirAsync(VardiyaYokMesaji);
                    return false;
                }

                // DigerTamamlaAsync, for example, turns a total of 15000 into one payment line of
                // 15000.
                var odemeler = odemeOlustur(GenelToplam);
                if (odemeler is null)
                {
                    return false;
                }

                var musteriId = musteri?.Id;
                SatisSonucu sonuc;
                try
                {
                    // The first attempt is made without an approver. Any SatisIslemException other
                    // than YetkiGerekli goes straight to the outer catch.
                    sonuc = await SatisiKaydetAsync(Istek(odemeler, null, musteriId));
                }
                catch (SatisIslemException ex) when (ex.Kod == SatisHataKodu.YetkiGerekli)
                {
                    // The required permission is chosen here. A credit sale by staff who lack
                    // FiyatDegistirme asks for FiyatDegistirme; every other case asks for
                    // FisIptali. A cash sale never performs the permission lookup.
                    var yetki = musteriId != null && !await PersonelinYetkisiVarMiAsync(Yetki.FiyatDegistirme)
                        ? Yetki.FiyatDegistirme
                        : Yetki.FisIptali;
                    // Returns the approving staff member's id, or null when approval is refused or
                    // cancelled. On null, the service's own message is shown and the sale is not
                    // saved.
                    var onaylayan = await _onay.OnayIsteAsync(ex.Message, yetki);
                    if (onaylayan is null)
                    {
                        await HataBildirAsync(ex.Message);
                        return false;
                    }

                    // The request is rebuilt with the approver's id. If this second save throws
                    // again, the exception reaches the outer catch and is reported there.
                    sonuc = await SatisiKaydetAsync(Istek(odemeler, onaylayan, musteriId));
                }

                // Whether cash was used is read from the payment list and passed on to
                // SatisSonrasiAsync.
                var nakitOdemesi = odemeler.Any(o => o.Tur == OdemeTuru.Nakit);
                // The cart is cleared first, and then the new sale's details replace the old ones.
                // SonFis is set to null so that FisBasAsync builds this sale's receipt instead of
                // reprinting the cached receipt of the previous sale.
                SepetiSifirla();
                _sonSatisId = sonuc.SatisId;
                SonFis = null;
                SonFisNo = sonuc.FisNo;
                SonParaUstu = sonuc.ParaUstu;
                // Example: a sale with change and no warnings gives "Satış tamamlandı: <FisNo> ·
                // <total> · Para üstü: <change>". Service warnings are joined with spaces and
                // appended at the end.
                var mesaj = (musteri is null ? "Satış tamamlandı" : $"Veresiye satış ({musteri.Value.Ad}) tamamlandı")
                    + $": {sonuc.FisNo} · {Bicim.Para(sonuc.GenelToplam)}"
                    + (sonuc.ParaUstu > 0 ? $" · Para üstü: {Bicim.Para(sonuc.ParaUstu)}" : "")
                    + (sonuc.Uyarilar.Count > 0 ? " · " + string.Join(" ", sonuc.Uyarilar) : "");
                // Any warning from the service turns the success message into a warning.
                Bildir(mesaj, sonuc.Uyarilar.Count > 0 ? MesajTuru.Uyari : MesajTuru.Basari);
                await SatisSonrasiAsync(mesaj, nakitOdemesi);
                await KafeSatisSonrasiAsync(sonuc);
                return true;
            }
            catch (SatisIslemException ex)
            {
                // The shift fields are cleared, so the next checkout stops at the VardiyaAcik
                // check until a shift is opened again.
                if (ex.Kod == SatisHataKodu.VardiyaYok)
                {
                    // Vardiya dışarıdan kapatılmış; ekran bu gerçekle uzlaştırılır.
                    VardiyaAcik = false;
                    AcikVardiyaId = null;
                    VardiyaAcilisZamani = null;
                }

                if (ex.Kod == SatisHataKodu.KampanyaSepettenDustu)
                {
                    // Kampanyalar yenilenip yeni toplam gösterilir.
                    await KampanyalariYenileAsync(zorla: true);
                    // The current local time comes from the injected time provider: its UTC time
                    // is converted into the provider's local zone.
                    var simdi = TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(), _zaman.LocalTimeZone).DateTime;
                    foreach (var satir in Satirlar)
                    {
                        satir.EklenmeYerel = simdi;
                    }

                    // Totals are recalculated after the campaign refresh and the new timestamps,
                    // so the amount in the error message is the cart's new total.
                    ToplamlariHesapla();
                    await HataBildirAsync($"{ex.Message} Kampanyalar güncellendi; yeni toplam {Bicim.Para(GenelToplam)}. Kontrol edip tekrar tamamlayın.");
                    return false;
                }

                await HataBildirAsync(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                await HataBildirAsync("Satış tamamlanamadı: " + ex.Message + "\nTekrar deneyebilirsiniz; aynı sepet ikinci kez kaydedilmez.");
                return false;
            }
            finally
            {
                // Runs on every return inside the try, including the early ones, so the semaphore,
                // the re-entry flag and the busy indicator are always reset.
                _kilit.Release();
                _odemeSuruyor = false;
                Mesgul = false;
            }
        }

        /// <summary>
        /// Oturumdaki personelin yetkisini denetler: aktif kullanıcı aynı<br/>
        /// personelse ondan, değilse veritabanından okunur.
        /// </summary>
        private async Task<bool> PersonelinYetkisiVarMiAsync(Yetki yetki)
        {
            // When the session's active user is the same staff member, the permission is read from
            // memory. Otherwise the database is queried.
            var aktif = _oturumServisi?.Aktif;
            if (aktif is not null && aktif.PersonelId == _oturum.PersonelId)
            {
                return aktif.YetkisiVar(yetki);
            }

            await using var db = await _fabrika.CreateDbContextAsync();
            // The query returns true only if the staff member's role holds the permission. It
            // returns false when no staff row matches the id.
            return await db.Personeller.AsNoTracking()
                .Where(p => p.Id == _oturum.PersonelId)
                .AnyAsync(p => p.Rol.Yetkiler.Any(y => y.Yetki == yetki));
        }

        /// <summary>
        /// An explicitly given customer id takes precedence over the screen's selected customer.
        /// Coupon and stamp discounts are sent as 0 whenever no coupon or stamp card is attached,
        /// even if the discount properties still hold a value.
        /// </summary>
        private SatisTamamlaIstegi Istek(IReadOnlyList<OdemeGirdisi> odemeler, Guid? onaylayan,
            Guid? musteriId = null) => new()
            {
                IstekId = IstekId,
                KasaId = _oturum.KasaId,
                PersonelId = _oturum.PersonelId,
                OnaylayanPersonelId = onaylayan,
                MusteriId = musteriId ?? SatisMusterisi?.MusteriId,
                FisIndirimi = FisIndirimi,
                PuanKullanimi = PuanKullanimi,
                KuponKodu = _kupon?.Kod,
                KuponIndirimi = _kupon is null ? 0 : KuponIndirimi,
                DamgaKartiId = _damgaKarti?.Id,
                DamgaIndirimi = _damgaKarti is null ? 0 : DamgaIndirimi,
                Satirlar = Satirlar.Select(s => new SepetSatiri
                {
                    UrunId = s.UrunId,
                    Miktar = s.Miktar,
                    OkutulanBarkod = s.Barkod,
                    OzellikIdleri = s.Ozellikler.Select(o => o.Id).ToList(),
                    BirimFiyat = null,
                    SatirIndirimi = s.Ikram ? s.Brut : 0,
                    KampanyaId = s.Ikram ? null : s.KampanyaId,
                    KampanyaIndirimi = s.Ikram || s.KampanyaId is null ? 0 : s.KampanyaIndirimi,
                }).ToList(),
                Odemeler = odemeler,
                CagriNoUret = CagriNoIstenir,
            };

        /// <summary>
        /// Each save uses its own context, which is disposed when the save finishes, whether it
        /// succeeds or throws.
        /// </summary>
        private async Task<SatisSonucu> SatisiKaydetAsync(SatisTamamlaIstegi istek)
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var servis = new SatisServisi(db, _zaman);
            return await servis.SatisiTamamlaAsync(istek);
        }

        /// <summary>
        /// Son satışın fişini yeniden basar; bellekte son satış yoksa önce aranır.
        /// </summary>
        [RelayCommand]
        public async Task FisiYenidenYazdirAsync()
        {
            // When no sale id is held in memory, SonFisiBulAsync is given a chance to find one.
            // The warning is shown only if that search also fails.
            if (_sonSatisId is null && !await SonFisiBulAsync())
            {
                Bildir("Yeniden basılacak fiş yok.", MesajTuru.Uyari);
                return;
            }

            // FisBasAsync reports its own failures, so only success is reported here.
            if (await FisBasAsync(null))
            {
                Bildir($"{SonFisNo} fişi yeniden basıldı.", MesajTuru.Basari);
            }
        }

        /// <summary>
        /// Son satışın fişini oluşturup basar. Basılamazsa satış kaydı korunur<br/>
        /// ve fişin F8 ile yeniden basılabileceği bildirilir.
        /// </summary>
        private async Task<bool> FisBasAsync(string? oncekiMesaj)
        {
            // Without a sale id, false is returned with no message.
            if (_sonSatisId is not { } satisId)
            {
                return false;
            }

            try
            {
                // The receipt is built at most once per sale. Reprints reuse the cached SonFis
                // until TamamlaAsync clears it for the next sale.
                if (SonFis is null)
                {
                    await using var db = await _fabrika.CreateDbContextAsync();
                    SonFis = await _fisOlusturucu.OlusturAsync(db, satisId);
                }

                await _yazici.YazdirAsync(SonFis);
                // FisBasilamadi records the outcome of the last print attempt: it is cleared on
                // success and set on failure.
                FisBasilamadi = false;
                return true;
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                FisBasilamadi = true;
                // A given earlier message is kept above the print error, separated by a line
                // break.
                var prefix = oncekiMesaj is null ? string.Empty : oncekiMesaj + "\n";
                await HataBildirAsync(prefix + "Satış kaydedildi, fiş basılamadı: " + ex.Message + "\nF8 ile fişi yeniden basabilirsiniz.");
                return false;
            }
        }

        /// <summary>
        /// Çekmeceyi açar. Açılamazsa mevcut mesaja eklenir; hata mesajı hata<br/>
        /// olarak kalır, değilse uyarı olur.
        /// </summary>
        private async Task CekmeceAcAsync()
        {
            try
            {
                // If opening fails, the error is appended to the current message instead of
                // replacing it. A current error keeps the Hata type; any other type becomes Uyari.
                await _yazici.CekmeceAcAsync();
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                // Satış korunur; uyarı olduğu gibi kalsın veya bildirilsin.
                Bildir(
                    $"{Mesaj} · Çekmece açılamadı: {ex.Message}",
                    MesajTuru == MesajTuru.Hata ? MesajTuru.Hata : MesajTuru.Uyari);
            }
        }

        /// <summary>
        /// Sepet doluyken iptal: onaylanınca sepet silinir; sepet boşken bu tuş<br/>
        /// iade ekranını açar.
        /// </summary>
        [RelayCommand]
        private async Task IptalVeyaIadeAsync()
        {
            try
            {
                // With a non-empty cart, the command only asks for confirmation to cancel.
                // Declining leaves the cart as it is, and the return screen is not opened.
                if (Satirlar.Count > 0)
                {
                    if (await _diyalog.OnaylaAsync("İşlem İptali", $"Sepetteki {Satirlar.Count} satır ({Bicim.Para(GenelToplam)}) silinsin mi?"))
                    {
                        SepetiSifirla();
                        Bildir("İşlem iptal edildi.", MesajTuru.Bilgi);
                    }

                    return;
                }

                // A new return view model is created every time the screen opens. SonIade stays
                // null when no return was completed, and then nothing is reported.
                var iade = new IadeViewModel(_fabrika, _oturum, _yazici, _diyalog, _onay, _fisAyarlari, _zaman);
                await _diyalog.IadeEkraniGosterAsync(iade);
                var sonuc = iade.SonIade;
                if (sonuc is not null)
                {
                    Bildir($"İade tamamlandı: {sonuc.FisNo} · {Bicim.Para(sonuc.IadeToplami)}", MesajTuru.Basari);
                }
            }
            catch (Exception ex)
            {
                Bildir("İşlem yapılamadı: " + ex.Message, MesajTuru.Hata);
            }
        }

        /// <summary>
        /// Ürün arama ekranını açar; giriş kutusundaki metin (en az iki karakter,<br/>
        /// '*' içermeyen) doğrudan aranır.
        /// </summary>
        [RelayCommand]
        private async Task UrunAraAsync()
        {
            try
            {
                var arama = new UrunAramaViewModel(_fabrika, 50);
                var aranan = (BarkodGirdisi ?? string.Empty).Trim();
                // Entry text is searched only if it has at least two characters and contains no
                // '*'. For example, "el" is searched, but a text containing '*' only opens the
                // screen. The entry box is cleared only when its text has been used.
                if (aranan.Length >= 2 && !aranan.Contains('*'))
                {
                    arama.AramaMetni = aranan;
                    BarkodGirdisi = string.Empty;
                    await arama.AraAsync();
                }

                await _diyalog.UrunAramaGosterAsync(arama);
                var secilen = arama.SecilenUrun;
                if (secilen is not null)
                {
                    // The chosen product is added through the same path as a favorite, with null
                    // for both extra arguments.
                    await FavoriUrunuEkleAsync(secilen.UrunId, null, null);
                }
            }
            catch (Exception ex)
            {
                Bildir("Arama yapılamadı: " + ex.Message, MesajTuru.Hata);
            }
        }

        /// <summary>
        /// X raporu: vardiyayı kapatmadan o ana kadar olanı Z raporuyla aynı<br/>
        /// hesapla ekranda gösterir.
        /// </summary>
        [RelayCommand]
        private async Task XRaporuAsync()
        {
            try
            {
                // Vardiya durumu ve anahtarlar rapordan önce tazelenir.
                await using var db = await _fabrika.CreateDbContextAsync();
                // The shift state, the receipt key and the serial-sale key are all reloaded on
                // this one context before the open-shift check reads AcikVardiyaId.
                await VardiyaDurumunuOkuAsync(db);
                await FisAnahtariniYukleAsync(db);
                await SeriSatisAnahtariniYukleAsync(db);
                if (AcikVardiyaId is not { } vardiyaId)
                {
                    Bildir("Bu kasada açık vardiya yok; X raporu alınamaz.", MesajTuru.Uyari);
                    return;
                }

                var servis = new VardiyaServisi(db, _zaman);
                // The report is kept in SonRapor and then shown as text built by
                // RaporMetniOlusturucu.
                SonRapor = await servis.ZRaporuGetirAsync(vardiyaId);
                await _diyalog.RaporGosterAsync("X Raporu (Ara Rapor)", RaporMetniOlusturucu.Olustur(SonRapor));
            }
            catch (VardiyaIslemException ex)
            {
                await HataBildirAsync(ex.Message);
            }
            catch (Exception ex)
            {
                await HataBildirAsync("X raporu alınamadı: " + ex.Message);
            }
        }

        /// <summary>
        /// "Vardiya Aç" metin diyaloğu üzerinden açılış nakdini alıp vardiyayı açar.
        /// </summary>
        [RelayCommand]
        private async Task VardiyaAcAsync()
        {
            if (VardiyaAcik)
            {
                Bildir("Bu kasada vardiya zaten açık.", MesajTuru.Bilgi);
                return;
            }

            // The dialog starts with "0"; a null answer means the user cancelled.
            var girdi = await _diyalog.MetinIsteAsync("Vardiya Aç", "Çekmecedeki açılış nakdi (₺):", "0");
            if (girdi is null)
            {
                return;
            }

            // An amount that cannot be parsed stops the command with an error. Nothing is sent to
            // the service.
            if (Bicim.TutarCoz(girdi) is not { } acilis)
            {
                Bildir("Geçerli bir tutar girin.", MesajTuru.Hata);
                return;
            }

            await VardiyayiAcAsync(acilis);
        }

        /// <summary>
        /// Vardiya açar ve ekranı bu gerçekle yeniler. Açılamazsa false döner.<br/>
        /// İstek kimliği başarısız denemede korunur, başarılı açılışta sıfırlanır.
        /// </summary>
        public async Task<bool> VardiyayiAcAsync(long acilisNakdi)
        {
            // An id left over from a failed attempt is reused. A new id is created only when none
            // is held.
            _vardiyaAcIstekId ??= UuidV7.Yeni();
            try
            {
                await using var db = await _fabrika.CreateDbContextAsync();
                var servis = new VardiyaServisi(db, _zaman);
                var sonuc = await servis.VardiyaAcAsync(new VardiyaAcIstegi
                {
                    IstekId = _vardiyaAcIstekId.Value,
                    KasaId = _oturum.KasaId,
                    PersonelId = _oturum.PersonelId,
                    AcilisNakdi = acilisNakdi,
                });
                _vardiyaAcIstekId = null; // istek kabul edildi
                AcikVardiyaId = sonuc.VardiyaId;
                // The opening time shown on screen comes from the local clock, not from the
                // service result.
                VardiyaAcilisZamani = _zaman.GetLocalNow().DateTime;
                VardiyaAcik = true;
                Bildir($"Vardiya açıldı (açılış nakdi {Bicim.Para(sonuc.AcilisNakdi)}). Satışa hazır.", MesajTuru.Basari);
                return true;
            }
            catch (VardiyaIslemException ex)
            {
                // On a request conflict, the id is dropped, so the next attempt gets a new one.
                // The screen's shift state is then re-read from the database on a separate
                // context.
                if (ex.Kod == VardiyaHataKodu.IstekCakismasi)
                {
                    // İstek kimliği bırakılır ve ekran veritabanındaki durumla uzlaştırılır.
                    _vardiyaAcIstekId = null;
                    await using var dbUzlas = await _fabrika.CreateDbContextAsync();
                    await VardiyaDurumunuOkuAsync(dbUzlas);
                }

                await HataBildirAsync(ex.Message);
                return false; // diyalog açık kalır; tekrar denenebilir
            }
            catch (Exception ex)
            {
                await HataBildirAsync("Vardiya açılamadı: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Only sets the message and its type; no dialog is shown.
        /// </summary>
        private void Bildir(string mesaj, MesajTuru tur)
        {
            Mesaj = mesaj;
            MesajTuru = tur;
        }

        /// <summary>
        /// The error is first placed on screen. If the dialog itself fails, that failure is
        /// swallowed and the on-screen message remains.
        /// </summary>
        private async Task HataBildirAsync(string mesaj)
        {
            Bildir(mesaj, MesajTuru.Hata);
            try
            {
                await _diyalog.HataGosterAsync("İşlem yapılamadı", mesaj);
            }
            catch
            {
                // Mesaj ekranda kalır.
            }
        }

        /// <summary>
        /// Calling this more than once does nothing after the first call. The barcode handler is
        /// always detached, the source is stopped only if it was started, and the semaphore is
        /// disposed last.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (_barkodKaynagi is not null)
            {
                _barkodKaynagi.BarkodOkundu -= BarkodKaynagi_BarkodOkundu;
                if (_kaynakBaslatildi)
                {
                    try
                    {
                        _barkodKaynagi.Durdur();
                    }
                    catch
                    {
                        // Ekran kapanıyor; barkod kaynağı zaten durmuş olabilir.
                    }
                }
            }

            _kilit.Dispose();
        }

        // ---------- Diğer ödeme şekilleri ----------

        [RelayCommand]
        private async Task DigerOdemeAsync()
        {
            // An empty cart is rejected before the database is read.
            if (Satirlar.Count == 0)
            {
                Bildir("Sepet boş.", MesajTuru.Uyari);
                return;
            }

            IReadOnlyList<OdemeTuruOzeti> turler;
            try
            {
                await using (var db = await _fabrika.CreateDbContextAsync())
                {
                    // The context is disposed before any dialog opens, so it is not held while the
                    // user chooses.
                    turler = await new FinansServisi(db).OdemeTurleriAsync();
                }
            }
            catch (Exception ex)
            {
                Bildir("Ödeme şekilleri okunamadı: " + ex.Message, MesajTuru.Hata);
                return;
            }

            if (turler.Count == 0)
            {
                Bildir("Tanımlı özel ödeme şekli yok. Yönetim → Finans → Ödeme Türleri'nden ekleyin.", MesajTuru.Uyari);
                return;
            }

            // With exactly one payment type, it is used without asking.
            var tur = turler.Count == 1 ? turler[0] : await OdemeTuruSecAsync(turler);
            if (tur is null)
            {
                return; // iptal
            }

            await DigerTamamlaAsync(tur.Id, tur.Ad);
        }

        /// <summary>
        /// Birden çok ödeme şekli için numaralı metin diyaloğu; iptalde null.
        /// </summary>
        private async Task<OdemeTuruOzeti?> OdemeTuruSecAsync(IReadOnlyList<OdemeTuruOzeti> turler)
        {
            // Example: two types give the lines "1) <first>" and "2) <second>".
            var liste = string.Join("\n", turler.Select((t, i) => $"{i + 1}) {t.Ad}"));
            var cevap = await _diyalog.MetinIsteAsync(
                "Diğer ödeme",
                $"Toplam {GenelToplamMetni}\n{liste}\nÖdeme şeklinin numarası:",
                "1");
            if (cevap is null)
            {
                return null;
            }

            // A number from 1 up to the list count selects by position. Any other answer is
            // matched against the type names, ignoring case under the current culture.
            if (int.TryParse(cevap.Trim(), out var no) && no >= 1 && no <= turler.Count)
            {
                return turler[no - 1];
            }

            var ad = turler.FirstOrDefault(t => string.Equals(t.Ad, cevap.Trim(), StringComparison.CurrentCultureIgnoreCase));
            // When nothing matches, a warning is shown and null is returned. DigerOdemeAsync
            // treats that null as a cancel.
            if (ad is null)
            {
                Bildir("Geçerli bir numara girin.", MesajTuru.Uyari);
            }

            return ad;
        }

        /// <summary>
        /// The whole total is paid with the one chosen type, and the type's name is stored as
        /// ReferansNo.
        /// </summary>
        public Task<bool> DigerTamamlaAsync(Guid ozelOdemeTuruId, string ad)
            => TamamlaAsync(toplam => new[]
                {
                    new OdemeGirdisi
                    {
                        Tur = OdemeTuru.Diger,
                        Tutar = toplam,
                        OzelOdemeTuruId = ozelOdemeTuruId,
                        ReferansNo = ad,
                    },
                });

        // ---------- Ekran düzeni ----------

        public string DuzenDegistirMetni => DuzenSepetSolda ? "Sepet sağda" : "Sepet solda";

        /// <summary>
        /// Ekran düzenini değiştirir ve ayar olarak (denetim kaydıyla) kaydeder.<br/>
        /// Kaydedilemezse değişiklik yalnızca bu oturumda kalır.
        /// </summary>
        [RelayCommand]
        public async Task DuzenDegistirAsync()
        {
            // The layout changes in memory before saving, so the screen switches at once and keeps
            // the new layout even if saving fails. From the solid-cart layout it switches to
            // "YanYana"; from any other layout it switches to "SepetSolda".
            var onceki = Duzen;
            var yeni = DuzenSepetSolda ? "YanYana" : "SepetSolda";
            Duzen = yeni;
            try
            {
                await using (var db = await _fabrika.CreateDbContextAsync())
                {
                    var mevcut = await db.Ayarlar.FirstOrDefaultAsync(a => a.Anahtar == "HizliSatis.Duzen");
                    // The audit entry records the stored value as the old value. When no setting
                    // row exists yet, the in-memory previous layout is used instead.
                    var eski = mevcut?.Deger ?? onceki;
                    if (mevcut is null)
                    {
                        db.Ayarlar.Add(new Ayar { Anahtar = "HizliSatis.Duzen", Deger = yeni, Aciklama = "Hızlı satış ekran düzeni" });
                    }
                    else
                    {
                        mevcut.Deger = yeni;
                    }

                    db.DenetimKayitlari.Add(new DenetimKaydi
                    {
                        Islem = DenetimIslemi.AyarDegisikligi,
                        PersonelId = _oturum.PersonelId,
                        KasaId = _oturum.KasaId,
                        VarlikTuru = "Ayar",
                        EskiDeger = eski,
                        YeniDeger = yeni,
                        Aciklama = "Hızlı satış ekran düzeni (HizliSatis.Duzen) — satış ekranındaki düğmeyle",
                    });
                    // The setting and its audit entry are written together in one save.
                    await db.SaveChangesAsync();
                }

                // Yeni değer ayar yayınıyla diğer dinleyicilere de duyurulur.
                var yayin = _ayarYayini;
                if (yayin is not null)
                {
                    // The current settings are copied with an ordinal key comparer, only the
                    // layout key is overwritten, and the result is published as a new set of
                    // values.
                    var sozluk = new Dictionary<string, string>(yayin.Guncel.Sozluk, StringComparer.Ordinal)
                    {
                        ["HizliSatis.Duzen"] = yeni,
                    };
                    yayin.Yayinla(new AyarDegerleri(sozluk));
                }

                Bildir(yeni == "SepetSolda"
                    ? "Düzen: favoriler sağda, sepet solda, toplam altta."
                    : "Düzen: sepet sağda.", MesajTuru.Bilgi);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                Bildir("Düzen bu oturum için değişti ama kaydedilemedi: " + ex.Message, MesajTuru.Uyari);
            }
        }

        /// <summary>
        /// Loading favorites is delegated entirely to MenuYukleAsync.
        /// </summary>
        public Task FavorileriYukleAsync() => MenuYukleAsync();
    }
}
