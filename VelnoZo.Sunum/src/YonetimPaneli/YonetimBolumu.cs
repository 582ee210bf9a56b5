/*
 * Base class for admin panel sections. It holds the shared context, the observable message,
 * selection, busy and group-title state that the panel binds to, and helpers that run operations
 * and turn failures into messages. CalistirAsync uses Mesgul to refuse overlapping runs and shows
 * errors in the message panel. YetkiyleCalistirAsync tries an operation without a manager and, on
 * a permission failure, asks Baglam.Onay for approval and retries once with the approving
 * manager's id. YonetimBicim supplies Turkish-format display text for dates, signed quantities,
 * payment types and stock movement types.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Servisler.EBelge;
using VelnoZo.Servisler.Finans;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.BulutIstemci;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Iadeler;
using VelnoZo.Servisler.Vardiyalar;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Platform;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Servisler.Stok;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Yönetim paneli modelleri için ortak taban: yükleme/bildirim altyapısı.
/// Her model buradan türer.
/// </summary>
public abstract partial class YonetimBolumu : ObservableObject
{
    [ObservableProperty]
    private string _mesaj = string.Empty;

    [ObservableProperty]
    private bool _secili;

    /// <summary>
    /// True while CalistirAsync is running an operation. A call made during that time returns false
    /// without running.
    /// </summary>
    [ObservableProperty]
    private bool _mesgul;

    [ObservableProperty]
    private MesajTuru _mesajTuru;

    [ObservableProperty]
    private string? _grupBasligi;

    protected YonetimBolumu(YonetimBaglami baglam)
    {
        // Every section needs the context, so a null one fails here and not at first use.
        Baglam = baglam ?? throw new ArgumentNullException(nameof(baglam));
    }

    protected YonetimBaglami Baglam { get; }

    /// <summary>Sol panelde bölüm adı.</summary>
    public abstract string Baslik { get; }

    /// <summary>Sol panelde grup adı.</summary>
    public string? Grup { get; set; }

    /// <summary>Bölümün verilerini yükler.</summary>
    public abstract Task YukleAsync();

    /// <summary>Mesaj panelinde gösterilecek bildirim.</summary>
    protected void Bildir(string mesaj, MesajTuru tur = MesajTuru.Bilgi)
    {
        // The text and type are set separately, so each raises its own change notification.
        Mesaj = mesaj;
        MesajTuru = tur;
    }

    /// <summary>Z raporu notunu bildirir; tür verilmezse mevcut tür korunur.</summary>
    internal void ZRaporuBildir(string mesaj, MesajTuru? tur = null)
        => Bildir(mesaj, tur ?? MesajTuru);

    /// <summary>
    /// İşlemi çalıştırır; iş kuralı hatalarını ve beklenmeyen hataları
    /// mesaj panelindeki hata türüne çevirir. İptaller yakalanmaz.
    /// </summary>
    protected async Task<bool> CalistirAsync(Func<Task> islem)
    {
        // A call that arrives while another is running is dropped, not queued. The caller sees
        // false, the same as for a failure.
        if (Mesgul)
        {
            return false;
        }

        Mesgul = true;
        try
        {
            await islem();
            return true;
        }
        catch (Exception ex) when (IsKuraliHatasi(ex))
        {
            // Business-rule exceptions show their own message unchanged. This filter must come
            // first, because the next one would also catch them and add a prefix.
            Bildir(ex.Message, MesajTuru.Hata);
            return false;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // OperationCanceledException matches neither filter and reaches the caller, while
            // finally still clears Mesgul.
            Bildir("İşlem yapılamadı: " + ex.Message, MesajTuru.Hata);
            return false;
        }
        finally
        {
            Mesgul = false;
        }
    }

    /// <summary>
    /// Runs islem with a null manager id first. It does not touch Mesgul. If the manager refuses,
    /// it shows a warning and returns null. An exception from the retry, including a second
    /// permission failure, goes to the caller.
    /// </summary>
    protected async Task<T?> YetkiyleCalistirAsync<T>(
        Func<Guid?, Task<T>> islem,
        Yetki gerekenYetki)
        where T : class
    {
        try
        {
            return await islem(null);
        }
        catch (Exception ex) when (YetkiHatasiMi(ex))
        {
            // The exception's message becomes the approval prompt, together with the required
            // permission.
            Guid? yoneticiId = await Baglam.Onay.OnayIsteAsync(ex.Message, gerekenYetki);
            if (yoneticiId is null)
            {
                Bildir("İşlem yapılmadı: yönetici onayı alınamadı.", MesajTuru.Uyari);
                return null;
            }

            return await islem(yoneticiId);
        }
    }

    /// <summary>
    /// Catalogue errors count as permission failures for three codes, while the other types check a
    /// single code or flag. Return, sale, receipt printing, identity and settings exceptions, and
    /// any other type, give false.
    /// </summary>
    internal static bool YetkiHatasiMi(Exception ex) => ex switch
    {
        KatalogIslemException kat => kat.Kod is KatalogHataKodu.YetkiYok or KatalogHataKodu.YoneticiOnayiGerekli or KatalogHataKodu.OnayGerekli,
        CariIslemException cari => cari.Kod == CariHataKodu.YetkiYok,
        StokIslemException stok => stok.Kod == StokHataKodu.YetkiYok,
        VardiyaIslemException vardiya => vardiya.Kod == VardiyaHataKodu.YetkiYok,
        PersonelIslemException personel => personel.Kod == PersonelHataKodu.YetkiYok,
        MasaIslemException masa => masa.Kod == MasaHataKodu.YetkiYok,
        FinansIslemException finans => finans.Kod == FinansHataKodu.YetkiYok,
        ReceteIslemException recete => recete.YetkiYok,
        PlatformIslemException platform => platform.YetkiYok,
        _ => false,
    };

    /// <summary>
    /// These types are shown with their own message by CalistirAsync. Any other exception gets the
    /// "İşlem yapılamadı" prefix.
    /// </summary>
    internal static bool IsKuraliHatasi(Exception ex)
        => ex is KatalogIslemException
            or CariIslemException
            or StokIslemException
            or VardiyaIslemException
            or IadeIslemException
            or SatisIslemException
            or FisYazdirmaException
            or PersonelIslemException
            or KimlikIslemException
            or AyarIslemException
            or MasaIslemException
            or FinansIslemException
            or ReceteIslemException
            or PlatformIslemException;
}

/// <summary>TR biçimleri (ondalık virgül, arayüzde TR format).</summary>
public static class YonetimBicim
{
    /// <summary>UTC kaydı yerel saatte gösterir.</summary>
    public static string Tarih(DateTime utc)
    {
        // SpecifyKind marks the value as UTC without changing its ticks, so a value read back with
        // an unspecified kind still converts. For example, 10:00 UTC shows as 13:00 on a UTC+3
        // machine.
        var u = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
        return u.ToLocalTime().ToString("dd.MM.yyyy HH:mm", Bicim.Tr);
    }

    /// <summary>
    /// A missing date is shown as a dash.
    /// </summary>
    public static string Tarih(DateTime? utc)
        => utc.HasValue ? Tarih(utc.Value) : "—";

    /// <summary>"-" öneki dahil işaretli miktar çözümleme.</summary>
    public static long? IsaretliMiktarCoz(string? metin, bool ondalikli)
    {
        // Null becomes empty, then one leading sign is removed. For "-5", Bicim.MiktarCoz receives
        // "5" and its result is negated. For "--5" it receives "-5". A failed parse gives null
        // whatever the sign.
        string temiz = (metin ?? string.Empty).Trim();
        bool eksi = temiz.StartsWith('-');
        if (eksi || temiz.StartsWith('+'))
        {
            temiz = temiz[1..];
        }

        long? deger = Bicim.MiktarCoz(temiz, ondalikli);
        return deger is null ? null : eksi ? -deger.Value : deger.Value;
    }

    /// <summary>
    /// Enum values not listed fall back to their enum name.
    /// </summary>
    public static string OdemeTuruAdi(OdemeTuru tur) => tur switch
    {
        OdemeTuru.Nakit => "Nakit",
        OdemeTuru.Kart => "Kart",
        OdemeTuru.Veresiye => "Veresiye",
        OdemeTuru.YemekKarti => "Yemek kartı",
        OdemeTuru.Havale => "Havale / EFT",
        _ => tur.ToString(),
    };

    /// <summary>
    /// As with payment types, unlisted movement types show their enum name.
    /// </summary>
    public static string StokHareketTuruAdi(StokHareketTuru tur) => tur switch
    {
        StokHareketTuru.Satis => "Satış",
        StokHareketTuru.SatisIade => "Satış iadesi",
        StokHareketTuru.Alis => "Alış (mal kabul)",
        StokHareketTuru.AlisIade => "Alış iadesi",
        StokHareketTuru.Sayim => "Sayım",
        StokHareketTuru.Fire => "Fire",
        StokHareketTuru.Duzeltme => "Düzeltme",
        StokHareketTuru.Transfer => "Transfer",
        StokHareketTuru.AcilisStogu => "Açılış stoğu",
        _ => tur.ToString(),
    };

}
