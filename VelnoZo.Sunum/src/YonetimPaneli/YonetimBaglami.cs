/*
 * Holds the services and callbacks shared by every admin panel section. The constructor requires
 * the database context factory, session, dialog service, manager approval, receipt printer and
 * receipt settings. Platform, cloud, file, permission and dialog hooks are set through init
 * properties and may stay null, so sections must check them before use. Sections get the current
 * user through Kullanici, which throws when no session is active. KasaId, by contrast, is read
 * directly from the session.
 */
using VelnoZo.Data;
using VelnoZo.Ortak;
using VelnoZo.Sunum.Ortak;
using VelnoZo.BulutIstemci;
using VelnoZo.Donanim;
using VelnoZo.Servisler.EBelge;
using VelnoZo.Servisler.Finans;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Servisler.Platform;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Platform;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Yönetim panelinin ihtiyaç duyduğu bağlamsal durum. Modeller buradan besleme
/// ister.
/// </summary>
public sealed class YonetimBaglami
{
    /// <summary>
    /// Without an init value these default to a settings object built from two nulls, an empty list
    /// of platform sources, and a DPAPI protector scoped to the current Windows user.
    /// </summary>
    public AyarYayini Ayarlar { get; init; } = new AyarYayini(null, null);

    public IReadOnlyList<IPlatformSiparisKaynagi> PlatformKaynaklari { get; init; } = Array.Empty<IPlatformSiparisKaynagi>();

    public IGizliVeriKoruyucu GizliKoruyucu { get; init; } = new DpapiGizliVeriKoruyucu(DpapiKapsami.Kullanici);

    public string WebAdresi { get; init; } = "https://kasa-yazilimi.example";

    /// <summary>
    /// Each of the six required dependencies throws ArgumentNullException when null. The clock,
    /// lock tracker and image picker are optional.
    /// </summary>
    public YonetimBaglami(
        IDbContextFactory<PosDbContext> fabrika,
        IOturumServisi oturum,
        IDiyalogServisi diyalog,
        IYoneticiOnayiSaglayici onay,
        IFisYazici yazici,
        FisAyarlari fisAyarlari,
        TimeProvider? zaman = null,
        GirisKilitTakibi? kilit = null,
        IGorselSecici? gorselSecici = null)
    {
        Fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        Oturum = oturum ?? throw new ArgumentNullException(nameof(oturum));
        Diyalog = diyalog ?? throw new ArgumentNullException(nameof(diyalog));
        Onay = onay ?? throw new ArgumentNullException(nameof(onay));
        Yazici = yazici ?? throw new ArgumentNullException(nameof(yazici));
        FisAyarlari = fisAyarlari ?? throw new ArgumentNullException(nameof(fisAyarlari));
        // Zaman must be assigned before Kilit, because a new lock tracker is built from it.
        // Reversing the two lines would hand the tracker a null clock.
        Zaman = zaman ?? TimeProvider.System;
        // Kilit kullanıcı başına tutulduğundan bağlam ömründe yaşamalı.
        Kilit = kilit ?? new GirisKilitTakibi(Zaman);
        // Stays null when not supplied, so callers must check it before opening an image picker.
        GorselSecici = gorselSecici;
    }

    public GirisKilitTakibi Kilit { get; }

    /// <summary>Ürün görseli seçici. Testlerde null.</summary>
    public IGorselSecici? GorselSecici { get; }

    public IDbContextFactory<PosDbContext> Fabrika { get; }
    public IOturumServisi Oturum { get; }
    public IDiyalogServisi Diyalog { get; }
    public IYoneticiOnayiSaglayici Onay { get; }
    public IFisYazici Yazici { get; }
    public FisAyarlari FisAyarlari { get; }
    public TimeProvider Zaman { get; }

    /// <summary>Sistem hizmetleri. Testlerde null.</summary>
    public ISistemHizmetleri? Sistem { get; init; }

    /// <summary>Dosya seç/kaydet diyaloğu. Testlerde null.</summary>
    public IDosyaDiyalogu? Dosya { get; init; }

    /// <summary>Bulut destek hizmeti. Testlerde null.</summary>
    public IKasaDestek? Destek { get; init; }

    /// <summary>Bulut KDV asistanı. Testlerde null.</summary>
    public IKdvAsistani? KdvAsistani { get; init; }

    /// <summary>
    /// Throws InvalidOperationException when Oturum.Aktif is null, for example after sign-out.
    /// PersonelId passes the same exception on to its callers.
    /// </summary>
    public AktifKullanici Kullanici
        => Oturum.Aktif ?? throw new InvalidOperationException("Oturum kapalı; yeniden giriş yapın.");

    public Guid PersonelId => Kullanici.PersonelId;
    /// <summary>
    /// Unlike PersonelId, this does not go through Kullanici, so it does not check that a user is
    /// signed in.
    /// </summary>
    public Guid KasaId => Oturum.KasaId;

    /// <summary>Destek penceresini açar.</summary>
    public Action<string?>? DestekAc { get; init; }

    /// <summary>Rol modülü izinleri.</summary>
    public IModulYetkisi? Moduller { get; init; }

    /// <summary>Kupür sayımı diyaloğunu açar.</summary>
    public Func<KupurSayimViewModel, Task>? KupurSayimiGoster { get; init; }

    /// <summary>Platform ürün aktarımında önizleme diyalogunu açar.</summary>
    public Func<UrunAktarimOnizlemeViewModel, Task>? AktarimOnizlemeGoster { get; init; }

    /// <summary>Kur kaynağı.</summary>
    public IKurKaynagi? KurKaynagi { get; init; }

    /// <summary>e-Fatura / e-Arşiv entegratörü.</summary>
    public IEBelgeEntegratoru? EBelgeEntegratoru { get; init; }

    /// <summary>Platform siparişlerini yöneten otomasyon.</summary>
    public PlatformOtomasyonu? Platformlar { get; init; }

    /// <summary>Platform bulut kanalı.</summary>
    public IPlatformBulutKanali? PlatformKanali { get; init; }

    /// <summary>Bölüm yazdırıcısı.</summary>
    public BolumYazdirici? Bolumler { get; init; }
}
