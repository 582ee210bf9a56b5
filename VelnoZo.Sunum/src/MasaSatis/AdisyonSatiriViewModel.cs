using VelnoZo.Data.Ortak;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;

using CommunityToolkit.Mvvm.ComponentModel;


namespace VelnoZo.Sunum.MasaSatis;

/// <summary>
/// Adisyonun bir satırı — ekranın, repository'ninkinden bağımsız temsili.
/// Her satır yeni, kayıtlı-dokunulmamış ya da kayıtlı-
/// değiştirilmiş durumdadır; "Kaydet" yalnızca üçüncüyü (<see cref="DegistiMi"/>)
/// <see cref="AdisyonKalemiEylemi.Duzenle"/> olarak imzalar — kayıtlı satıra
/// "dokunma" yasağı korunur.
/// </summary>
public sealed partial class AdisyonSatiriViewModel : ObservableObject
{
    /// <summary>Yeni bir satır — henüz kayıtlı değil, dolayısıyla personel boş.</summary>
    private AdisyonSatiriViewModel(
        Guid kalemId, Guid urunId, string urunAdi, string birimKisaAd,
        bool ondalikliMi, long birimFiyat)
    {
        // Identity and price fields are read-only after construction; only Miktar, Ikram, Indirim,
        // Not, Kurs and IkramSebebi change on screen.
        KalemId = kalemId;
        UrunId = urunId;
        UrunAdi = urunAdi;
        BirimKisaAd = birimKisaAd;
        OndalikliMi = ondalikliMi;
        BirimFiyat = birimFiyat;
    }

    /// <summary>Ürün ekranından eklenen, *adisyonda*ki (henüz kaydedilmemiş) satır.
    /// <paramref name="kampanya"/> → o miktarda uygulanacak kampanya (motorun
    /// önizlemesi; <c>null</c> → kampanyasız).</summary>
    public static AdisyonSatiriViewModel Yeni(
        Guid urunId, string urunAdi, string birimKisaAd,
        bool ondalikliMi, long birimFiyat, long miktar, DateTime eklenmeUtc,
        IReadOnlyList<SepetOzelligi>? ozellikler = null,
        Func<long, long, KampanyaSonucu?>? kampanya = null)
    {
        // A null options list becomes empty so that the Sum below and OzellikVar never meet null.
        ozellikler ??= [];
        return new(UuidV7.Yeni(), urunId, urunAdi, birimKisaAd, ondalikliMi,
            // özelliklerin ek fiyatları birim fiyata toplanır
            birimFiyat + ozellikler.Sum(o => o.EkFiyat))
        { EklenmeZamani = eklenmeUtc, Ozellikler = ozellikler, KampanyaOnizleme = kampanya, Miktar = miktar };
    }

    /// <summary>Veritabanındaki bir satır — dokunulmamış "Kaydet" onu yeniden
    /// imzalamaz; yalnızca dokunulan alanları <see cref="AdisyonKalemiEylemi.Duzenle"/>
    /// olarak gönderir.</summary>
    public static AdisyonSatiriViewModel Kayitli(AdisyonKalemiDetayi k)
    {
        // İkram zaten 0/0 — kayıtlı değerleri de öyle (DegistiMi'nin yanlış pozitif
        // vermemesi için).
        long indirim = k.Ikram ? 0 : k.Indirim;
        // The constructor takes the stored BirimFiyat as is, while Yeni adds the option surcharges
        // itself; the stored price is assumed to already include them.
        var satir = new AdisyonSatiriViewModel(
            k.KalemId, k.UrunId, k.UrunAdi, k.BirimKisaAd, k.OndalikliMi, k.BirimFiyat)
        {
            OdenenMiktar = k.OdenenMiktar,
            KayitliMi = true,
            KayitliMiktar = k.Miktar,
            KayitliIkram = k.Ikram,
            KayitliIndirim = indirim,
            KayitliNot = k.Not,
            EklenmeZamani = k.EklenmeZamani,
            EkleyenPersonel = k.EkleyenPersonel,
            Ozellikler = k.Ozellikler
                .Select(o => new SepetOzelligi(o.Id ?? Guid.Empty, o.GrupAdi, o.Ad, o.EkFiyat))
                .ToList(),
            KayitliKampanya = k.Ikram ? 0 : k.KampanyaIndirimi,
            KayitliKampanyaAdi = k.KampanyaAdi,
            MarsBekliyor = k.MarsBekliyor,
            KayitliKurs = k.Kurs,
        };
        // IkramSebebi and Kurs are observable properties; like the others below, they are set after
        // the initializer.
        satir.IkramSebebi = k.IkramSebebi;
        satir.Kurs = k.Kurs;
        // Kampanya kayıtlı indirimin içinde — İndirim alanı yalnızca elle girilen
        // kısmı göstersin diye kampanya düşülmüş değerle kuruluyor.
        indirim = k.Ikram ? 0 : k.Indirim - k.KampanyaIndirimi;
        // KayitliIndirim is overwritten with the campaign-free value so that DegistiMi compares
        // Indirim against the same manual-only figure; for example 500 stored with a 300 campaign
        // gives 200 on both sides, so an untouched line is not flagged as changed.
        satir.KayitliIndirim = indirim;
        // The observable properties are set last, after every Kayitli* baseline is in place, so
        // each change notification already sees a DegistiMi that is false.
        satir.Miktar = k.Miktar;
        satir.Ikram = k.Ikram;
        satir.Indirim = indirim;
        satir.Not = k.Not;
        return satir;
    }

    public Guid KalemId { get; }
    public Guid UrunId { get; }
    public string UrunAdi { get; }
    public string BirimKisaAd { get; }
    public bool OndalikliMi { get; }
    public long BirimFiyat { get; }

    /// <summary>Bu satırdan şu ana kadar ödenmiş miktar.</summary>
    public long OdenenMiktar { get; private init; }

    /// <summary>Satır marş bekliyor — hazırlığa henüz gönderilmemiş taslak.</summary>
    public bool MarsBekliyor { get; private init; }

    /// <summary>Kayıtlı satırın kuru; yeni satırlarda null.</summary>
    public string? KayitliKurs { get; private init; }

    /// <summary>Kur girilmiş ya da satır marş bekliyor.</summary>
    public bool KursVar => !string.IsNullOrEmpty(Kurs) || MarsBekliyor;

    /// <summary>"Marş bekliyor · Rak" biçiminde satır etiketi.</summary>
    public string KursMetni => (MarsBekliyor ? "Marş bekliyor · " : "") + (Kurs ?? "");

    /// <summary>Kur yalnızca yeni satırda ya da marş bekleyen satırda
    /// değiştirilebilir.</summary>
    public bool KursDegistirilebilir => !KayitliMi || MarsBekliyor;

    /// <summary>Adisyonda zaten kayıtlı mı — düzenleme ve İptal/İade imzalarının
    /// kaynağı.</summary>
    public bool KayitliMi { get; private init; }
    /// <summary>
    /// These Kayitli* values are the baseline DegistiMi compares against; on a new line they stay
    /// at their defaults and are never read, because DegistiMi requires KayitliMi.
    /// </summary>
    public long KayitliMiktar { get; private init; }
    public bool KayitliIkram { get; private init; }
    public long KayitliIndirim { get; private set; }
    public long KayitliKampanya { get; private init; }
    public string? KayitliKampanyaAdi { get; private init; }

    /// <summary>Kampanya önizlemesi — miktar ve birim fiyattan uygulanacak kampanyayı
    /// verir. <c>null</c> → kampanya uygulanmaz.</summary>
    private Func<long, long, KampanyaSonucu?>? KampanyaOnizleme { get; init; }

    /// <summary>Verilen miktarda uygulanacak kampanyanın kimliği; kampanya yoksa
    /// <c>null</c>.</summary>
    internal Guid? KampanyaKimligi(long miktar) => KampanyaOnizleme?.Invoke(miktar, BirimFiyat)?.KampanyaId;

    /// <summary>Yalnızca yeni (henüz kaydedilmemiş) satırda önizlenen kampanya;
    /// kayıtlı satırda <c>null</c>.</summary>
    private KampanyaSonucu? YeniKampanya => KayitliMi ? null : KampanyaOnizleme?.Invoke(Miktar, BirimFiyat);

    /// <summary>Kampanyanın bu satırda düştüğü tutar — indirim satırı ve özdökümün
    /// canlı görüntüsü.</summary>
    public long KampanyaIndirimi =>
        !Ikram && Indirim <= 0
            ? (!KayitliMi
                ? YeniKampanya?.Indirim ?? 0
                // Kayıt sonrası: kayıtlı kampanya tutarı. Miktar sonradan
                // değiştirilirse kayıtlı miktara oranlanır.
                : KayitliKampanya != 0 && KayitliMiktar != 0
                    ? (Miktar != KayitliMiktar
                        ? Hesaplama.Oransal(KayitliKampanya, Miktar, KayitliMiktar)
                        : KayitliKampanya)
                    : 0)
            : 0;

    /// <summary>Kampanyanın adı — yeni satırda önizlemeden, kayıtlı satırda kayıttan.</summary>
    public string? KampanyaAdi => KayitliMi ? KayitliKampanyaAdi : YeniKampanya?.Ad;

    /// <summary>Kayıt sonrası not/saat (yeni satırlarda boş / şimdi).</summary>
    public string? KayitliNot { get; private init; }
    /// <summary>
    /// Stored as UTC; SaatMetni forces the Utc kind before converting, so a value of Unspecified
    /// kind is still read as UTC.
    /// </summary>
    public DateTime EklenmeZamani { get; private init; }

    /// <summary>Satışta seçilmiş ürün özellikleri — eklenme anındaki hali; kayıtlı
    /// satırlarda kayıttan okunur.</summary>
    public IReadOnlyList<SepetOzelligi> Ozellikler { get; private init; } = [];

    /// <summary>Ekleyen personel — satırın kendi özelliği.</summary>
    public string EkleyenPersonel { get; private init; } = string.Empty;

    /// <summary>
    /// OzellikVar, OzellikSatirlari and OzellikAnahtari raise no change notifications, since
    /// Ozellikler is fixed once the object is built.
    /// </summary>
    public bool OzellikVar => Ozellikler.Count > 0;

    /// <summary>Her özellik için "+ etiket" satırı.</summary>
    public IReadOnlyList<string> OzellikSatirlari =>
        Ozellikler.Select(o => "+ " + o.Etiket).ToList();

    /// <summary>Özellik kimliklerinin sıralı, virgülle ayrılmış birleşimi.</summary>
    public string OzellikAnahtari =>
        string.Join(",", Ozellikler.Select(o => o.Id).OrderBy(i => i));

    /// <summary>Satırın ham bedeli: miktar × birim (özellik ek fiyatları dahil).</summary>
    public long Brut => Hesaplama.SatirBrutu(Miktar, BirimFiyat);

    /// <summary>Düşülen indirim tutarı — İkram'da ham bedelin tamamı; değilse elle
    /// girilen indirim, yoksa kampanya indirimi; ham bedeli aşamaz.</summary>
    public long NetIndirim => Ikram ? Brut : Math.Min(Indirim > 0 ? Indirim : KampanyaIndirimi, Brut);

    /// <summary>Satır tutarı: ham bedel − net indirim.</summary>
    public long Tutar => Brut - NetIndirim;

    /// <summary>Henüz ödenmemiş miktar.</summary>
    public long KalanMiktar => Miktar - OdenenMiktar;
    /// <summary>
    /// TamamiOdendi uses &gt;= so that a quantity reduced below the paid amount still counts as
    /// fully paid; a new line is never paid.
    /// </summary>
    public bool OdenmisVar => OdenenMiktar > 0;
    public bool TamamiOdendi => KayitliMi && OdenenMiktar >= Miktar;

    /// <summary>Kayıtlı bir satır *değiştirildi mi* — "Kaydet" yalnızca bunu
    /// <see cref="AdisyonKalemiEylemi.Duzenle"/> olarak gönderir, dokunulmadıysa
    /// yeniden imzalamaz.</summary>
    public bool DegistiMi => KayitliMi &&
        (Miktar != KayitliMiktar
         || Ikram != KayitliIkram
         || (!Ikram && Indirim != KayitliIndirim)
         || Not != KayitliNot
         // Marş bekleyen satırda kur değişikliği de sayılır.
         || (MarsBekliyor && Kurs != KayitliKurs));

    /// <summary>
    /// Decimal units show the unit abbreviation; whole-count units show the bare number.
    /// </summary>
    public string MiktarMetni => OndalikliMi ? Bicim.Miktar(Miktar, true) + " " + BirimKisaAd : Bicim.Miktar(Miktar, false);
    public string BirimFiyatMetni => Bicim.Para(BirimFiyat);
    public string TutarMetni => Ikram ? "İKRAM" : Bicim.Para(Tutar);
    public override string ToString() => $"{UrunAdi} × {MiktarMetni} · {TutarMetni}";

    /// <summary>İkram sebebi, elle indirim ya da kampanya etiketi.</summary>
    public string IndirimMetni =>
        Ikram
            ? (IkramSebebi is { } sebep ? "İkram: " + sebep : "")
            : Indirim > 0
                ? "−" + Bicim.Para(NetIndirim)
                : KampanyaIndirimi > 0
                    ? "Kampanya: " + KampanyaAdi + " −" + Bicim.Para(NetIndirim)
                    : "";

    /// <summary>Eklenme saati, yerel saatle.</summary>
    public string SaatMetni =>
        DateTime.SpecifyKind(EklenmeZamani, DateTimeKind.Utc).ToLocalTime().ToString("HH:mm", Bicim.Tr);

    /// <summary>Satırın durumu: yeni, ödendi, kısmen ödendi ya da değişti.</summary>
    public string DurumMetni =>
        !KayitliMi
            ? "Yeni"
            : TamamiOdendi
                ? "Ödendi"
                : OdenenMiktar > 0
                    ? Bicim.Miktar(OdenenMiktar, OndalikliMi) + " ödendi"
                    : DegistiMi ? "Değişti" : "";

    /// <summary>
    /// Every derived property must be listed in NotifyPropertyChangedFor, or the bound view keeps
    /// showing the old text after an edit.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(KursMetni), nameof(KursVar), nameof(DegistiMi))]
    public partial string? Kurs { get; set; }

    /// <summary>
    /// Miktar also drives KampanyaIndirimi and KalanMiktar, but neither is in this list, so their
    /// bindings do not refresh when the quantity changes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Tutar), nameof(TutarMetni), nameof(MiktarMetni),
        nameof(DegistiMi), nameof(DurumMetni), nameof(Brut), nameof(IndirimMetni))]
    public partial long Miktar { get; set; }

    /// <summary>
    /// While Ikram is true, Indirim is left as it is but ignored by NetIndirim, DegistiMi and
    /// Girdi, so turning Ikram off restores the earlier manual discount.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Tutar), nameof(TutarMetni), nameof(DegistiMi), nameof(DurumMetni), nameof(IndirimMetni))]
    public partial bool Ikram { get; set; }

    /// <summary>
    /// A positive manual discount fully replaces the campaign discount instead of adding to it,
    /// because KampanyaIndirimi returns 0 whenever Indirim &gt; 0.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Tutar), nameof(TutarMetni), nameof(DegistiMi), nameof(IndirimMetni))]
    public partial long Indirim { get; set; }

    /// <summary>
    /// Not is compared raw in DegistiMi, but Girdi sends it trimmed, or null if it is blank.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DegistiMi))]
    public partial string? Not { get; set; }

    /// <summary>
    /// IkramSebebi is not part of DegistiMi, so changing only the reason on a saved line does not
    /// mark it as changed.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IndirimMetni))]
    public partial string? IkramSebebi { get; set; }

    /// <summary>Çoklu seçim — toplu iptal/iade hedefi.</summary>
    [ObservableProperty]
    public partial bool Secili { get; set; }

    /// <summary>Yeni satırda kaydedilecek özellikler (<see cref="AdisyonKalemiEylemi.Ekle"/>);
    /// kayıtlı satırda boş gider — tarif ödenmiş tarihçe üzerinden değiştirilmez.</summary>
    public KalemGirdisi Girdi() => new()
    {
        KalemId = KalemId,
        UrunId = UrunId,
        Miktar = Miktar,
        BirimFiyat = KayitliMi ? null : BirimFiyat,
        Ikram = Ikram,
        Indirim = Ikram ? 0 : Indirim,   // ödenmiş satırda yoksayılır (fiyatlandırıcı)
        Not = string.IsNullOrWhiteSpace(Not) ? null : Not.Trim(),
        OzellikIdleri = KayitliMi
            ? []
            : Ozellikler.Select(o => o.Id).ToList(),
        IkramSebebi = Ikram ? IkramSebebi : null,
        Kurs = KursDegistirilebilir ? Kurs : null,
    };
}
