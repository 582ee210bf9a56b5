/*
 * Configures the point-of-sale database model and enforces shared rules on every save. On model
 * creation, the context loads the entity configurations from its own assembly. It then gives every
 * BaseEntity-derived type an application-assigned key, a Surum concurrency token, an index on
 * GuncellemeZamani and a filter that hides rows with Silindi set. DateTime columns are stored as
 * UTC and enums as strings. Both SaveChanges overrides first call DegisiklikleriHazirla, which
 * stamps times and versions, blocks edits to append-only records and closed sales, and turns
 * deletes into Silindi updates.
 */
using System.Linq.Expressions;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace VelnoZo.Data;

/// <summary>
/// VelnoZo POS'un ana EF Core bağlamı.
/// </summary>
public class PosDbContext : DbContext
{
    /// <summary>
    /// The only clock used for the timestamps written by DegisiklikleriHazirla, so a fixed
    /// TimeProvider makes save times predictable.
    /// </summary>
    private readonly TimeProvider _zaman;

    public PosDbContext(DbContextOptions<PosDbContext> options, TimeProvider? zaman = null)
        : base(options)
    {
        // With no TimeProvider given, the real system clock is used.
        _zaman = zaman ?? TimeProvider.System;
    }

    // Kataloğu
    public DbSet<Kategori> Kategoriler => Set<Kategori>();
    public DbSet<Marka> Markalar => Set<Marka>();

    // E-Fatura
    public DbSet<EFatura> EFaturalar => Set<EFatura>();
    public DbSet<EFaturaKalemi> EFaturaKalemleri => Set<EFaturaKalemi>();

    // Sabitler
    public DbSet<OzelOdemeTuru> OzelOdemeTurleri => Set<OzelOdemeTuru>();
    public DbSet<DovizKuru> DovizKurlari => Set<DovizKuru>();
    public DbSet<BankaHesabi> BankaHesaplari => Set<BankaHesabi>();
    public DbSet<IsletmeGideri> IsletmeGiderleri => Set<IsletmeGideri>();

    // Katalog
    public DbSet<Birim> Birimler => Set<Birim>();
    public DbSet<KdvOrani> KdvOranlari => Set<KdvOrani>();
    public DbSet<Urun> Urunler => Set<Urun>();
    public DbSet<UrunBarkodu> UrunBarkodlari => Set<UrunBarkodu>();
    public DbSet<FiyatGecmisi> FiyatGecmisleri => Set<FiyatGecmisi>();
    public DbSet<UrunGorseli> UrunGorselleri => Set<UrunGorseli>();
    public DbSet<UrunOzelligi> UrunOzellikleri => Set<UrunOzelligi>();

    public DbSet<OzellikSablonu> OzellikSablonlari => Set<OzellikSablonu>();
    public DbSet<KategoriMenuUrunu> KategoriMenuUrunleri => Set<KategoriMenuUrunu>();
    public DbSet<FavoriSekmesi> FavoriSekmeleri => Set<FavoriSekmesi>();
    public DbSet<FavoriDosemesi> FavoriDosemeleri => Set<FavoriDosemesi>();
    public DbSet<Kampanya> Kampanyalar => Set<Kampanya>();
    public DbSet<UrunRecetesi> UrunReceteleri => Set<UrunRecetesi>();

    // Satış
    public DbSet<Satis> Satislar => Set<Satis>();
    public DbSet<SatisSatiri> SatisSatirlari => Set<SatisSatiri>();
    public DbSet<Odeme> Odemeler => Set<Odeme>();
    public DbSet<BekleyenFis> BekleyenFisler => Set<BekleyenFis>();
    public DbSet<AktifSepetTaslagi> AktifSepetTaslaklari => Set<AktifSepetTaslagi>();

    // Stok
    public DbSet<StokHareketi> StokHareketleri => Set<StokHareketi>();
    public DbSet<Tedarikci> Tedarikciler => Set<Tedarikci>();
    public DbSet<AlisBelgesi> AlisBelgeleri => Set<AlisBelgesi>();
    public DbSet<AlisBelgeSatiri> AlisBelgeSatirlari => Set<AlisBelgeSatiri>();
    public DbSet<StokSayimi> StokSayimlari => Set<StokSayimi>();
    public DbSet<SayimSatiri> SayimSatirlari => Set<SayimSatiri>();
    public DbSet<TedarikciHareketi> TedarikciHareketleri => Set<TedarikciHareketi>();

    // Müşteri & Sadakat
    public DbSet<Musteri> Musteriler => Set<Musteri>();
    public DbSet<CariHareket> CariHareketler => Set<CariHareket>();
    public DbSet<PuanHareketi> PuanHareketleri => Set<PuanHareketi>();

    // Kimlik ve Güvenlik
    public DbSet<Rol> Roller => Set<Rol>();
    public DbSet<RolYetkisi> RolYetkileri => Set<RolYetkisi>();
    public DbSet<Personel> Personeller => Set<Personel>();

    // Nakit & Operasyon
    public DbSet<Kasa> Kasalar => Set<Kasa>();
    public DbSet<Vardiya> Vardiyalar => Set<Vardiya>();
    public DbSet<KasaHareketi> KasaHareketleri => Set<KasaHareketi>();
    public DbSet<DenetimKaydi> DenetimKayitlari => Set<DenetimKaydi>();
    public DbSet<Ayar> Ayarlar => Set<Ayar>();
    public DbSet<YazdirmaIsi> YazdirmaIsleri => Set<YazdirmaIsi>();
    public DbSet<EBelgeKuyrugu> EBelgeKuyrugu => Set<EBelgeKuyrugu>();
    public DbSet<PlatformSiparisi> PlatformSiparisleri => Set<PlatformSiparisi>();

    // Platform Siparişleri
    public DbSet<PlatformBaglantisi> PlatformBaglantilari => Set<PlatformBaglantisi>();
    public DbSet<PlatformUrunEslemesi> PlatformUrunEslemeleri => Set<PlatformUrunEslemesi>();

    // Restoran Masa & Adisyon Yönetimi
    public DbSet<Masa> Masalar => Set<Masa>();
    public DbSet<MasaAlani> MasaAlanlari => Set<MasaAlani>();
    public DbSet<Adisyon> Adisyonlar => Set<Adisyon>();
    public DbSet<AdisyonKalemi> AdisyonKalemleri => Set<AdisyonKalemi>();
    public DbSet<AdisyonOdemesi> AdisyonOdemeleri => Set<AdisyonOdemesi>();
    public DbSet<Rezervasyon> Rezervasyonlar => Set<Rezervasyon>();

    // Ürün Özellikleri & Nitelikleri Yapılandırmaları
    public DbSet<UrunOzellikGrubu> UrunOzellikGruplari => Set<UrunOzellikGrubu>();
    public DbSet<OzellikSablonAtamasi> OzellikSablonAtamalari => Set<OzellikSablonAtamasi>();
    public DbSet<OzellikSablonKurali> OzellikSablonKurallari => Set<OzellikSablonKurali>();

    // Restoran, Kurye ve Online Sipariş Yönetimi
    public DbSet<MutfakFisi> MutfakFisleri => Set<MutfakFisi>();
    public DbSet<MutfakFisiKalemi> MutfakFisiKalemleri => Set<MutfakFisiKalemi>();
    public DbSet<Kurye> Kuryeler => Set<Kurye>();
    public DbSet<MusteriAdresi> MusteriAdresleri => Set<MusteriAdresi>();

    // Gelişmiş Kampanya Yönetimi
    public DbSet<Kupon> Kuponlar => Set<Kupon>();
    public DbSet<KuponKullanimi> KuponKullanimlari => Set<KuponKullanimi>();
    public DbSet<DamgaKarti> DamgaKartlari => Set<DamgaKarti>();
    public DbSet<DamgaHareketi> DamgaHareketleri => Set<DamgaHareketi>();

    protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
    {
        // With this convention removed, required relationships no longer get cascade delete from
        // the convention, so any cascade must be configured explicitly in the entity
        // configurations.
        configurationBuilder.Conventions
            .Remove(typeof(Microsoft.EntityFrameworkCore.Metadata.Conventions.CascadeDeleteConvention));
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        // Derlemedeki tüm varlık yapılandırmaları uygulanır.
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(PosDbContext).Assembly);

        // DateTime değerleri UTC'ye çevrilerek yazılır; okunan değerler Utc olarak işaretlenir.
        var dateTimeDonusturucu = new Microsoft.EntityFrameworkCore.Storage.ValueConversion.ValueConverter<DateTime, DateTime>(
            v => v.Kind == DateTimeKind.Utc ? v : v.ToUniversalTime(),
            v => DateTime.SpecifyKind(v, DateTimeKind.Utc));

        // The entity types are copied into a list first, so calling modelBuilder.Entity inside the
        // loop does not touch the collection being iterated.
        foreach (var varlikTipi in modelBuilder.Model.GetEntityTypes().ToList())
        {
            var tip = varlikTipi.ClrType;

            // --- BaseEntity'den türeyen varlıkların ortak kuralları ---
            if (typeof(BaseEntity).IsAssignableFrom(tip))
            {
                // Id birincil anahtardır ve uygulama tarafından üretilir.
                var entity = modelBuilder.Entity(tip);
                entity.HasKey(nameof(BaseEntity.Id));
                // EF never generates Id, so callers must set it before adding an entity; whatever
                // value Id holds is inserted as is.
                entity.Property(nameof(BaseEntity.Id)).ValueGeneratedNever();

                // İyimser eşzamanlılık: güncellemede Surum'un orijinal değeri karşılaştırılır;
                // çatışmada DbUpdateConcurrencyException.
                entity.Property(nameof(BaseEntity.Surum)).IsConcurrencyToken();

                entity.HasIndex(nameof(BaseEntity.GuncellemeZamani));

                // Silinmiş satırlar için genel sorgu filtresi.
                var parametre = Expression.Parameter(tip, "e");
                // The lambda e => !e.Silindi is built from expression trees because the entity
                // type is only known as a runtime Type. Every query then skips soft-deleted rows
                // unless query filters are ignored.
                var filtre = Expression.Lambda(
                    Expression.Not(Expression.Property(parametre, nameof(BaseEntity.Silindi))),
                    parametre);
                entity.HasQueryFilter(filtre);
            }

            // --- Tüm varlıklarda DateTime ve enum alanları ---
            foreach (var ozellik in varlikTipi.GetProperties())
            {
                // Nullable wrappers are unwrapped so that DateTime? columns and nullable enums get
                // the same treatment as the non-nullable ones.
                var ozellikTipi = Nullable.GetUnderlyingType(ozellik.ClrType) ?? ozellik.ClrType;
                if (ozellikTipi == typeof(DateTime))
                {
                    // Utc values are written unchanged. Local and Unspecified values go through
                    // ToUniversalTime, which treats Unspecified as local time: a 14:00 value at
                    // UTC+3 is stored as 11:00. Values read back are only tagged Utc and are not
                    // shifted.
                    ozellik.SetValueConverter(dateTimeDonusturucu);
                }
                else if (ozellikTipi.IsEnum)
                {
                    // Enum'lar en fazla 32 karakterlik metin olarak saklanır.
                    ozellik.SetProviderClrType(typeof(string));
                    // With string as the provider type, EF stores each enum by its member name,
                    // and the column length is capped at 32.
                    ozellik.SetMaxLength(32);
                }
            }
        }
    }

    public override int SaveChanges(bool acceptAllChangesOnSuccess)
    {
        DegisiklikleriHazirla();
        // The parameterless SaveChanges overloads route here in EF Core, so every synchronous save
        // passes through DegisiklikleriHazirla.
        return base.SaveChanges(acceptAllChangesOnSuccess);
    }

    public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
    {
        DegisiklikleriHazirla();
        // Same preparation as the synchronous path; the rules must run before the base call builds
        // its commands.
        return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
    }

    /// <summary>
    /// Kaydetmeden önce zaman damgalarını ve sürümleri günceller, değişmezlik kurallarını
    /// denetler ve silmeleri Silindi işaretine çevirir.
    /// </summary>
    private void DegisiklikleriHazirla()
    {
        // Changes are detected explicitly so that property edits on tracked entities already show
        // as Modified or Deleted before the states are inspected below.
        ChangeTracker.DetectChanges();

        // A single timestamp is taken for the whole save, so every entry changed together gets the
        // same GuncellemeZamani.
        var simdi = _zaman.GetUtcNow().UtcDateTime;

        // The entries are copied to a list because entry states are changed inside the loop.
        foreach (var giris in ChangeTracker.Entries<BaseEntity>().ToList())
        {
            switch (giris.State)
            {
                case EntityState.Added:
                    giris.Entity.OlusturmaZamani = simdi;
                    giris.Entity.GuncellemeZamani = simdi;
                    // New rows always start at version 1, whatever the caller set.
                    giris.Entity.Surum = 1;
                    break;
                case EntityState.Modified:
                    DegismezlikKontrolEt(giris, silme: false);
                    ZamanVeSurumGuncelle(giris, simdi);
                    break;
                case EntityState.Deleted:
                    // Satır silinmez; Silindi = true olarak işaretlenir.
                    DegismezlikKontrolEt(giris, silme: true);
                    // Setting the state to Modified marks all properties as modified, so the
                    // delete becomes a full-row update with Silindi true.
                    giris.State = EntityState.Modified;
                    giris.Property(x => x.Silindi).CurrentValue = true;
                    ZamanVeSurumGuncelle(giris, simdi);
                    break;
            }
        }
    }

    private static void ZamanVeSurumGuncelle(EntityEntry<BaseEntity> giris, DateTime simdi)
    {
        giris.Property(x => x.GuncellemeZamani).CurrentValue = simdi;
        var surum = giris.Property(x => x.Surum);
        // The version is derived from the original value, not the current one, so caller edits to
        // Surum are ignored. Example: an entity loaded at Surum 4 saves with 5, and the update
        // matches only while the row still holds 4; if another save already wrote 5, a
        // DbUpdateConcurrencyException is thrown.
        surum.CurrentValue = surum.OriginalValue + 1;
        var olusturmaZamani = giris.Property(x => x.OlusturmaZamani);
        olusturmaZamani.CurrentValue = olusturmaZamani.OriginalValue;
        // The creation time is restored and excluded from the update, so it stays fixed after
        // insert even when the whole row is marked modified.
        olusturmaZamani.IsModified = false;
    }

    /// <summary>
    /// Yalnızca eklenebilen kayıtların ve açık olmayan satışların değiştirilmesini ya da
    /// silinmesini engeller; satışta yalnızca e-Belge alanlarının değişmesine izin verilir.
    /// </summary>
    private static void DegismezlikKontrolEt(EntityEntry<BaseEntity> giris, bool silme)
    {
        // Used only to name the entity type in the error messages.
        var clrTipAdi = giris.Metadata.ClrType.Name;

        // Records implementing IDegismezKayit reject every update and delete, including soft
        // deletes; corrections must be added as counter-entries.
        if (giris.Entity is IDegismezKayit)
        {
            throw new DegismezKayitIhlaliException(
                $"{clrTipAdi} kayıtları yalnızca eklenebilir; {(silme ? "silinemez" : "değiştirilemez")}." +
                " Düzeltme için ters (karşı) kayıt ekleyin.");
        }

        // Only Satis gets the sale-specific rules below; all other types pass freely.
        if (giris.Entity is not Satis)
        {
            return;
        }

        if (silme)
        {
            throw new DegismezKayitIhlaliException(
                "Satış kayıtları silinemez. Açık fişi İptal durumuna alın; tamamlanmış satış için iade oluşturun.");
        }

        // Changes limited to Ettn and GibDurumu are allowed in any sale status. An entry with no
        // modified properties also passes, because All over an empty sequence is true.
        string[] eBelgeAlanlari = ["Ettn", "GibDurumu"];
        if (!silme)
        {
            var yalnizEBelgeDegisti = giris.Properties
                .Where(p => p.IsModified)
                .All(p => eBelgeAlanlari.Contains(p.Metadata.Name));
            if (yalnizEBelgeDegisti)
            {
                return;
            }
        }

        // The original Durum is checked, not the current one. So an open sale may change status in
        // this save, for example Acik to Iptal, but once that is stored, later edits throw. A null
        // original value also fails the Acik comparison and throws.
        var orijinalDurum = giris.Property(nameof(Satis.Durum)).OriginalValue as SatisDurumu?;
        if (orijinalDurum != SatisDurumu.Acik)
        {
            throw new DegismezKayitIhlaliException(
                $"Durumu '{orijinalDurum}' olan satış değiştirilemez. Düzeltme için iade oluşturun.");
        }
    }
}
