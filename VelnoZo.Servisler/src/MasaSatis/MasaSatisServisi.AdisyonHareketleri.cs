/*
 * Runs the operations on an open tab (adisyon) at table sales: sending pending items to the
 * kitchen by course, setting or clearing the bill-request time, setting a customer nickname,
 * moving a tab to an empty table, merging two open tabs, and moving chosen items to another
 * table's tab. The flag and nickname updates write with ExecuteUpdateAsync and throw when no open
 * tab matched. The three moves run inside IslemAsync, change tracked entities, add an audit entry
 * with DenetimEkle, save, and return a tab id. The kitchen send saves, clears the change tracker,
 * then builds its result from the loaded items and a fresh tab read.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;

namespace VelnoZo.Servisler.MasaSatis;

public sealed partial class MasaSatisServisi
{
    /// <summary>Mutfak marşı: bekleyen kalemleri eklenme sırasıyla gönderir, 'verildi' işaretler ve
    /// yönlendirilecek kalem listesini döner.
    /// <paramref name="kurs"/> verilirse yalnız o kurs (yoksa ilk kurs) gider.</summary>
    public async Task<MarsSonucu> MarsVerAsync(
        Guid adisyonId,
        string? kurs,
        Guid personelId,
        Guid? kasaId = null,
        CancellationToken ct = default)
    {
        // Masa is included because MasaAdi(adisyon.Masa) feeds the audit text below; a missing or
        // non-open tab throws.
        Adisyon adisyon = await _db.Adisyonlar.Include(a => a.Masa)
                .FirstOrDefaultAsync(a => a.Id == adisyonId && a.Durum == AdisyonDurumu.Acik, ct)
            ?? throw Hata(MasaHataKodu.AdisyonBulunamadi, "Açık adisyon bulunamadı.");

        // With no course given, the first entry is used, so this helper's ordering decides which
        // course goes by default.
        IReadOnlyList<string> bekleyenKurslar = await BekleyenKurslarAsync(adisyonId, ct);
        if (bekleyenKurslar.Count == 0)
        {
            throw Hata(MasaHataKodu.GecersizIstek, "Marşı bekleyen kurs yok.");
        }

        // The trimmed name must match a pending course under MarsKurallari.Karsilastirici; an
        // unmatched name throws rather than sending nothing.
        string hedef = kurs is null
            ? bekleyenKurslar[0]
            : bekleyenKurslar.FirstOrDefault(k => MarsKurallari.Karsilastirici.Equals(k, kurs.Trim()))
                ?? throw Hata(MasaHataKodu.GecersizIstek, $"'{kurs}' kursunda bekleyen kalem yok.");

        // Loads every pending item that has a course; the course filter runs in memory below with
        // the same comparer used to pick the target. Urun.Birim is loaded for the decimal flag in
        // the result.
        var bekleyenKalemler = await _db.AdisyonKalemleri.Include(k => k.Urun!.Birim)
            .Where(k => k.AdisyonId == adisyonId && k.MarsBekliyor && k.Kurs != null)
            .ToListAsync(ct);
        // One timestamp is captured so every item in this send gets the same MarsZamani.
        DateTime marsZamani = Simdi;
        // Ordering by EklenmeZamani keeps the routed list in the order items were added.
        List<AdisyonKalemi> gidecek = bekleyenKalemler
            .Where(k => MarsKurallari.Karsilastirici.Equals(k.Kurs, hedef))
            .OrderBy(k => k.EklenmeZamani)
            .ToList();
        foreach (AdisyonKalemi k in gidecek)
        {
            k.MarsBekliyor = false;
            k.MarsZamani = marsZamani;
        }

        // The audit text names the table, the course and the item count, cut to 500 characters.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.MarsVerildi,
            PersonelId = personelId,
            KasaId = kasaId,
            VarlikTuru = nameof(Adisyon),
            VarlikId = adisyonId,
            Aciklama = Kirp($"{MasaAdi(adisyon.Masa)}: marş verildi — {hedef} ({gidecek.Count} kalem)", 500),
        });

        await _db.SaveChangesAsync(ct);
        // After the save the tracker is emptied, so later reads in this context start with no
        // tracked instances; the gidecek objects stay in memory with Urun already loaded for the
        // projection.
        _db.ChangeTracker.Clear();

        // A missing Urun or Birim counts as not decimal; item features are read from
        // OzelliklerJson and only their names are kept.
        var gidenler = gidecek.Select(k => new YonlendirilecekKalem(
            k.UrunId, k.UrunAdi, k.Miktar, k.Urun?.Birim?.OndalikliMi == true,
            SatirOzellikleri.Oku(k.OzelliklerJson).Select(o => o.Ad).ToList(), k.Not)
        {
            Kurs = k.Kurs,
            KalemId = k.Id
        }).ToList();
        // The result pairs the sent course and its items with a freshly read tab.
        return new MarsSonucu(hedef, gidenler, await AdisyonGetirAsync(adisyonId, ct));
    }


    public async Task HesapIstendiAyarlaAsync(Guid adisyonId, bool istendi, CancellationToken ct = default)
    {
        // True stamps the current time and false writes null, clearing the request.
        DateTime? deger = istendi ? Simdi : null;
        // Writes straight to the database without loading the tab; zero affected rows means the
        // tab is missing or not open.
        int etkilenen = await _db.Adisyonlar.Where(a => a.Id == adisyonId && a.Durum == AdisyonDurumu.Acik)
            .ExecuteUpdateAsync(x => x.SetProperty(a => a.HesapIstendiZamani, deger), ct);
        if (etkilenen == 0)
        {
            throw Hata(MasaHataKodu.AdisyonBulunamadi, "Açık adisyon bulunamadı.");
        }
    }


    /// <summary>Masa numarasındaki açık adisyona hesap istendi işareti koyar (zaten işaretliyse dokunmaz);
    /// bir adisyon güncellendiyse true döner.</summary>
    public async Task<bool> HesapIstendiIsaretleAsync(int masaNo, CancellationToken ct = default)
    {
        // Time is taken once before the query so the stored value does not depend on when the
        // update runs.
        DateTime simdi = Simdi;
        // Tabs on virtual (Sanal) tables and tabs already flagged are skipped, so an existing
        // request time is kept and false is returned instead of throwing.
        return await _db.Adisyonlar
            .Where(a => a.Masa.No == masaNo && !a.Masa.Sanal && a.Durum == AdisyonDurumu.Acik
                        && a.HesapIstendiZamani == null)
            .ExecuteUpdateAsync(x => x.SetProperty(a => a.HesapIstendiZamani, simdi), ct) > 0;
    }


    public async Task TakmaAdAyarlaAsync(Guid adisyonId, string? takmaAd, CancellationToken ct = default)
    {
        // The nickname is cut to 60 characters with Kirp before the direct update.
        string ad = Kirp(takmaAd, 60);
        int etkilenen = await _db.Adisyonlar.Where(a => a.Id == adisyonId && a.Durum == AdisyonDurumu.Acik)
            .ExecuteUpdateAsync(x => x.SetProperty(a => a.MusteriTakmaAdi, ad), ct);
        if (etkilenen == 0)
        {
            throw Hata(MasaHataKodu.AdisyonBulunamadi, "Açık adisyon bulunamadı.");
        }
    }


    /// <summary>Masa taşıma: açık adisyon boş bir masaya geçer; dolu hedef reddedilir.</summary>
    public Task<AdisyonDetayi> MasaTasiAsync(MasaTasimaIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        return IslemAsync(async () =>
        {
            Personel personel = await PersonelAsync(istek.PersonelId, ct);
            // The request's BeklenenSurum is passed to the helper along with the tab id.
            Adisyon kaynak = await AcikAdisyonAsync(istek.AdisyonId, istek.BeklenenSurum, ct);
            Masa hedefMasa = await HedefMasaAsync(istek.HedefMasaId, ct);
            if (hedefMasa.Id == kaynak.MasaId)
            {
                throw Hata(MasaHataKodu.GecersizIstek, "Adisyon zaten bu masada.");
            }
            if (await MasaDoluMuAsync(hedefMasa.Id, ct))
            {
                throw Hata(MasaHataKodu.HedefMasaDolu,
                    MasaAdi(hedefMasa) + " dolu. Dolu masaya taşımak için 'Birleştir'i kullanın.");
            }
            // The source label is taken before MasaId changes, so the audit shows the old table.
            string kaynakEtiket = Etiket(kaynak.Masa, kaynak);
            kaynak.MasaId = hedefMasa.Id;
            // A tab from another channel becomes a table sale once it sits at a table.
            if (kaynak.Kanal != SatisKanali.Masa)
            {
                kaynak.Kanal = SatisKanali.Masa;
            }
            DenetimEkle(DenetimIslemi.MasaTransferi, kaynak.Id, personel.Id, null, istek.KasaId,
                kaynakEtiket, MasaAdi(hedefMasa), $"{kaynakEtiket} → {MasaAdi(hedefMasa)} taşındı ({Para(kaynak.Toplam)})");
            await _db.SaveChangesAsync(ct);
            return kaynak.Id;
        }, ct);
    }


    /// <summary>Birleştir: iki açık adisyon tek adisyonda toplanır. Ödeme alınmış olan (yoksa hedef) korunur,
    /// diğerinin kalemleri ona taşınır ve diğeri kapatılır; korunan adisyon hedef masaya geçer.
    /// İki adisyonda da ödeme alınmışsa birleştirilmez.</summary>
    public Task<AdisyonDetayi> AdisyonBirlestirAsync(AdisyonBirlestirmeIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // Checked before IslemAsync, so a self-merge never loads anything.
        if (istek.KaynakAdisyonId == istek.HedefAdisyonId)
        {
            throw Hata(MasaHataKodu.GecersizIstek, "Aynı adisyon kendisiyle birleştirilemez.");
        }
        return IslemAsync(async () =>
        {
            Personel personel = await PersonelAsync(istek.PersonelId, ct);
            Adisyon kaynak = await AcikAdisyonAsync(istek.KaynakAdisyonId, null, ct);
            Adisyon hedef = await AcikAdisyonAsync(istek.HedefAdisyonId, null, ct);
            // Only one side may carry payments; the paid tab must be the one kept.
            if (kaynak.OdenenToplam > 0 && hedef.OdenenToplam > 0)
            {
                throw Hata(MasaHataKodu.OdenmisKalem,
                    "İki adisyonda da ödeme alınmış; birleştirilemez. Birini önce kapatın.");
            }
            // The target table and both labels are read before any field changes, so the audit
            // text reflects the state before the merge.
            Guid hedefMasaId = hedef.MasaId;
            string hedefEtiket = Etiket(hedef.Masa, hedef);
            string kaynakEtiket = Etiket(kaynak.Masa, kaynak);
            // Example: source paid 50, target paid 0, so the source is kept and the target closes;
            // when neither is paid the target is kept and the source closes.
            Adisyon korunan = kaynak.OdenenToplam <= 0 ? hedef : kaynak;
            Adisyon kapanan = kaynak.OdenenToplam <= 0 ? kaynak : hedef;

            // ToList takes a snapshot before reassignment; soft-deleted items stay with the closed
            // tab.
            foreach (AdisyonKalemi kalem in kapanan.Kalemler.Where(k => !k.Silindi).ToList())
            {
                kalem.AdisyonId = korunan.Id;
                kalem.Adisyon = korunan;
            }
            // The closed tab's whole total moves to the kept tab and the closed one drops to zero.
            korunan.Toplam += kapanan.Toplam;
            kapanan.Toplam = 0;
            kapanan.Durum = AdisyonDurumu.Birlestirildi;
            kapanan.KapanisZamani = Simdi;
            kapanan.KapatanPersonelId = personel.Id;
            kapanan.Aciklama = Kirp($"{kaynakEtiket} → {hedefEtiket} ile birleştirildi", 500);
            // The closing tab is saved as merged before the kept tab is moved onto its table.
            await _db.SaveChangesAsync(ct);

            // Only when the paid source is kept does it have to move; it then also takes the
            // target tab's channel.
            if (korunan.MasaId != hedefMasaId)
            {
                korunan.MasaId = hedefMasaId;
                if (korunan.Kanal != hedef.Kanal)
                {
                    korunan.Kanal = hedef.Kanal;
                }
            }
            DenetimEkle(DenetimIslemi.MasaBirlestirme, korunan.Id, personel.Id, null, istek.KasaId,
                kaynakEtiket, hedefEtiket, $"{kaynakEtiket} → {hedefEtiket} birleştirildi ({Para(korunan.Toplam)})");
            await _db.SaveChangesAsync(ct);
            return korunan.Id;
        }, ct);
    }


    /// <summary>Seçilen kalemleri (tamamen ya da kısmen) başka masanın açık adisyonuna taşır; hedefte açık adisyon
    /// yoksa verilen kimlikle yenisi açılır. Ödenmiş kısım taşınmaz; kaynakta ürün kalmazsa kaynak kapatılır.</summary>
    public Task<AdisyonDetayi> KalemTasiAsync(KalemTasimaIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // An empty selection is rejected before IslemAsync runs.
        if (istek.Kalemler.Count == 0)
        {
            throw Hata(MasaHataKodu.GecersizIstek, "Taşınacak ürün seçin.");
        }
        return IslemAsync(async () =>
        {
            Personel personel = await PersonelAsync(istek.PersonelId, ct);
            Adisyon kaynak = await AcikAdisyonAsync(istek.KaynakAdisyonId, istek.BeklenenSurum, ct);
            Masa hedefMasa = await HedefMasaAsync(istek.HedefMasaId, ct);
            if (hedefMasa.Id == kaynak.MasaId)
            {
                throw Hata(MasaHataKodu.GecersizIstek, "Ürünler zaten bu masada.");
            }

            Adisyon? hedef = await _db.Adisyonlar.Include(a => a.Kalemler)
                .FirstOrDefaultAsync(a => a.MasaId == hedefMasa.Id && a.Durum == AdisyonDurumu.Acik, ct);
            if (hedef is null)
            {
                // A new tab id must be non-empty and unused by any row, including rows hidden by
                // query filters.
                bool kimlikGecersiz = istek.YeniAdisyonId == Guid.Empty
                    || await _db.Adisyonlar.IgnoreQueryFilters().AnyAsync(a => a.Id == istek.YeniAdisyonId, ct);
                if (kimlikGecersiz)
                {
                    throw Hata(MasaHataKodu.GecersizIstek, "Hedef masa için yeni adisyon kimliği geçersiz.");
                }
                hedef = new Adisyon
                {
                    Id = istek.YeniAdisyonId,
                    MasaId = hedefMasa.Id,
                    Durum = AdisyonDurumu.Acik,
                    AcilisZamani = Simdi,
                    AcanPersonelId = personel.Id,
                    Kanal = SatisKanali.Masa,
                };
                _db.Adisyonlar.Add(hedef);
            }

            string kaynakEtiket = Etiket(kaynak.Masa, kaynak);
            string hedefAdi = MasaAdi(hedefMasa);
            var tasinanlar = new List<string>();
            // Entries for the same item are summed; picks of 1 and 2 for one item become a single
            // move of 3.
            var secimler = istek.Kalemler
                .GroupBy(x => x.KalemId)
                .Select(g => new KalemOdemesi(g.Key, g.Sum(x => x.Miktar)));
            foreach (KalemOdemesi secim in secimler)
            {
                AdisyonKalemi kalem = kaynak.Kalemler.FirstOrDefault(x => x.Id == secim.KalemId && !x.Silindi)
                    ?? throw Hata(MasaHataKodu.GecersizIstek, "Seçilen ürün bu adisyonda yok.");
                // Only the unpaid part can move: quantity 5 with 2 paid allows at most 3.
                long tasinabilir = kalem.Miktar - kalem.OdenenMiktar;
                if (secim.Miktar <= 0 || secim.Miktar > tasinabilir)
                {
                    throw Hata(MasaHataKodu.MiktarGecersiz,
                        $"'{kalem.UrunAdi}' için en fazla {MiktarMetni(tasinabilir)} taşınabilir (ödenmiş kısım taşınamaz).");
                }
                // A partly paid item with a discount is refused unless it is complimentary.
                if (kalem.OdenenMiktar > 0 && kalem.Indirim > 0 && !kalem.Ikram)
                {
                    throw Hata(MasaHataKodu.OdenmisKalem, $"'{kalem.UrunAdi}' indirimli ve kısmen ödenmiş; taşınamaz.");
                }

                // Moving the full quantity reassigns the item itself and shifts its Tutar between
                // the two totals; the checks above mean it has no paid part.
                if (secim.Miktar == kalem.Miktar)
                {
                    kalem.AdisyonId = hedef.Id;
                    kalem.Adisyon = hedef;
                    kaynak.Toplam -= kalem.Tutar;
                    hedef.Toplam += kalem.Tutar;
                }
                else
                {
                    // For a complimentary item the moved part's discount equals its gross, so both
                    // halves stay free; otherwise the discount is split in proportion to quantity.
                    long tasinanIndirim = kalem.Ikram
                        ? Hesaplama.SatirBrutu(secim.Miktar, kalem.BirimFiyat)
                        : Hesaplama.Oransal(kalem.Indirim, secim.Miktar, kalem.Miktar);
                    long kalanMiktar = kalem.Miktar - secim.Miktar;
                    long kalanBrut = Hesaplama.SatirBrutu(kalanMiktar, kalem.BirimFiyat);
                    // The source keeps the original discount minus the moved share, so the two
                    // halves add up exactly; if Oransal(100, 1, 3) gives 33, the source keeps 67.
                    long kalanIndirim = kalem.Ikram ? kalanBrut : kalem.Indirim - tasinanIndirim;
                    long tasinanBrut = Hesaplama.SatirBrutu(secim.Miktar, kalem.BirimFiyat);
                    // The campaign discount is split the same way, with the source keeping the
                    // remainder; complimentary items move none.
                    long tasinanKampanya = kalem.Ikram
                        ? 0
                        : Hesaplama.Oransal(kalem.KampanyaIndirimi, secim.Miktar, kalem.Miktar);
                    if (!kalem.Ikram)
                    {
                        kalem.KampanyaIndirimi -= tasinanKampanya;
                    }
                    long eskiTutar = kalem.Tutar;
                    kalem.Miktar = kalanMiktar;
                    kalem.Indirim = kalanIndirim;
                    // The source item's Tutar is rebuilt from its remaining gross and discount.
                    kalem.Tutar = kalanBrut - kalanIndirim;

                    // The split part gets a new id but keeps EklenmeZamani and the product, price,
                    // VAT and campaign data of the original.
                    var yeniKalem = new AdisyonKalemi
                    {
                        Id = UuidV7.Yeni(),
                        AdisyonId = hedef.Id,
                        UrunId = kalem.UrunId,
                        UrunAdi = kalem.UrunAdi,
                        Miktar = secim.Miktar,
                        BirimFiyat = kalem.BirimFiyat,
                        OzelliklerJson = kalem.OzelliklerJson,
                        KdvOrani = kalem.KdvOrani,
                        Indirim = tasinanIndirim,
                        Ikram = kalem.Ikram,
                        IkramSebebi = kalem.IkramSebebi,
                        Tutar = tasinanBrut - tasinanIndirim,
                        EklenmeZamani = kalem.EklenmeZamani,
                        EkleyenPersonelId = kalem.EkleyenPersonelId,
                        Not = kalem.Not,
                        KampanyaId = kalem.KampanyaId,
                        KampanyaAdi = kalem.KampanyaAdi,
                        KampanyaIndirimi = tasinanKampanya,
                    };
                    _db.AdisyonKalemleri.Add(yeniKalem);
                    // The source total changes by the difference in the item's Tutar before and
                    // after the split.
                    kaynak.Toplam += kalem.Tutar - eskiTutar;
                    hedef.Toplam += yeniKalem.Tutar;
                }
                tasinanlar.Add(MiktarMetni(secim.Miktar) + "× " + kalem.UrunAdi);
            }

            // Runs after all moves, so a move that pulls the source below what was already paid
            // rejects the whole request.
            if (kaynak.Toplam < kaynak.OdenenToplam)
            {
                throw Hata(MasaHataKodu.OdenmisKalem,
                    "Taşımadan sonra kaynak adisyonun toplamı alınan ödemelerin altına iner; önce ödemeyi ayarlayın.");
            }
            // The source closes only when every item is deleted or now points to another tab and
            // nothing was paid on it.
            if (kaynak.Kalemler.All(k => k.Silindi || k.AdisyonId != kaynak.Id) && kaynak.OdenenToplam == 0)
            {
                kaynak.Durum = AdisyonDurumu.Birlestirildi;
                kaynak.KapanisZamani = Simdi;
                kaynak.KapatanPersonelId = personel.Id;
                kaynak.Aciklama = Kirp($"Tüm ürünler {hedefAdi} masasına taşındı", 500);
            }
            else if (_db.Entry(kaynak).State == EntityState.Unchanged)
            {
                // Forces the source row into the update even when its total ended numerically
                // unchanged, for example with zero-priced items.
                _db.Entry(kaynak).Property(x => x.Toplam).IsModified = true;
            }

            // The moved-item summary is cut to 300 characters before it goes into the audit text.
            string ozet = Kirp(string.Join(", ", tasinanlar), 300);
            DenetimEkle(DenetimIslemi.KalemTasima, hedef.Id, personel.Id, null, istek.KasaId,
                kaynakEtiket, hedefAdi, $"{kaynakEtiket} → {hedefAdi}: {ozet}");
            if (kaynak.Durum == AdisyonDurumu.Birlestirildi)
            {
                await _db.SaveChangesAsync(ct);
            }
            await _db.SaveChangesAsync(ct);
            // Returns the target tab's id, so the result describes the destination.
            return hedef.Id;
        }, ct);
    }
}
