using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    public partial class MutfakEkrani : Migration
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // This records the tooling version that produced the snapshot. It is metadata only and
            // does not reach the database schema.
            modelBuilder.HasAnnotation("ProductVersion", "10.0.15");

            // Every entity below repeats the same base columns: a Guid key stored as TEXT,
            // creation and update times, the Silindi soft-delete flag and the Surum concurrency
            // token. Queries and filtered indexes rely on each of these columns existing.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<Guid>("AcanPersonelId")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                // DateTime values are stored as TEXT in SQLite. Range filters and ordering on the
                // indexed time columns are therefore string comparisons, which follow chronology
                // only while every value is written in the same format and kind.
                b.Property<DateTime>("AcilisZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("HazirZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("HazirlikDurumu")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("HesapIstendiZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Kanal")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("KapanisZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KapatanPersonelId")
                    .HasColumnType("TEXT");

                b.Property<Guid>("MasaId")
                    .HasColumnType("TEXT");

                b.Property<string>("MusteriAdi")
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<string>("MusteriTakmaAdi")
                    .HasMaxLength(60)
                    .HasColumnType("TEXT");

                b.Property<string>("MusteriTelefon")
                    .HasMaxLength(30)
                    .HasColumnType("TEXT");

                // Money amounts across the model are whole integers in INTEGER columns, never
                // floating point, so sums and comparisons carry no rounding drift.
                b.Property<long>("OdenenToplam")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("SatisId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int?>("SiparisNo")
                    .HasColumnType("INTEGER");

                // As a concurrency token, Surum goes into the WHERE clause of every UPDATE and
                // DELETE. If another writer changed the row first, no row matches and the save
                // fails with a concurrency exception. Nothing here marks the value as generated,
                // so the writing code must change it on every update or the check never fires.
                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("TeslimZamani")
                    .HasColumnType("TEXT");

                b.Property<long>("Toplam")
                    .HasColumnType("INTEGER");

                // Guid keys are TEXT in SQLite, and their equality and ordering is string
                // comparison of the stored form.
                b.HasKey("Id");

                b.HasIndex("AcanPersonelId");

                // Most tables index GuncellemeZamani so queries that filter or order by last
                // update time can avoid a full scan.
                b.HasIndex("GuncellemeZamani");

                // At most one row per table may be open and not deleted at a time. Closed or
                // soft-deleted rows fall outside the filter and never collide. The filter is raw
                // SQL, so 'Acik' must match the stored Durum text exactly. Renaming that status
                // value without rewriting this filter would silently drop the guarantee.
                b.HasIndex("MasaId")
                    .IsUnique()
                    .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                // Status comes first, so a lookup by status with an opening-time range or ordering
                // can use this one index.
                b.HasIndex("Durum", "AcilisZamani");

                b.ToTable("Adisyonlar");
            });

            // Each line belongs to an Adisyon, and deleting the parent row cascades to its lines
            // (see the relationship further down). A soft delete via Silindi leaves the row in
            // place, so no cascade happens then.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonKalemi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<Guid>("AdisyonId")
                    .HasColumnType("TEXT");

                b.Property<long>("BirimFiyat")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("EklenmeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("EkleyenPersonelId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Ikram")
                    .HasColumnType("INTEGER");

                b.Property<string>("IkramSebebi")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<long>("Indirim")
                    .HasColumnType("INTEGER");

                b.Property<string>("IptalSebebi")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<string>("KampanyaAdi")
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KampanyaId")
                    .HasColumnType("TEXT");

                b.Property<long>("KampanyaIndirimi")
                    .HasColumnType("INTEGER");

                b.Property<int>("KdvOrani")
                    .HasColumnType("INTEGER");

                b.Property<long>("Miktar")
                    .HasColumnType("INTEGER");

                b.Property<string>("Not")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                // OdenenMiktar sits next to Miktar on the same line, so partial payment of a line
                // is tracked per line.
                b.Property<long>("OdenenMiktar")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                // OzelliklerJson is free JSON text capped at 4000 characters. The database does
                // not check its shape.
                b.Property<string>("OzelliklerJson")
                    .HasMaxLength(4000)
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<long>("Tutar")
                    .HasColumnType("INTEGER");

                b.Property<string>("UrunAdi")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AdisyonId");

                b.HasIndex("EkleyenPersonelId");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("UrunId");

                b.ToTable("AdisyonKalemleri");
            });

            // UrunBazli and AdisyonId together tie each payment to its Adisyon. Payments cascade
            // away when the Adisyon row is physically deleted.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<Guid>("AdisyonId")
                    .HasColumnType("TEXT");

                b.Property<long?>("AlinanNakit")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("KasaId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("Tutar")
                    .HasColumnType("INTEGER");

                b.Property<bool>("UrunBazli")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("VardiyaId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("Zaman")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AdisyonId");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("PersonelId");

                b.HasIndex("Zaman");

                b.ToTable("AdisyonOdemeleri");
            });

            // The filtered unique index on KasaId allows one live draft per register. A
            // soft-deleted draft frees the slot for a new one.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AktifSepetTaslagi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("KasaId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("PersonelId")
                    .HasColumnType("TEXT");

                // SepetJson is required and has no length cap, so a draft of any size fits. An
                // empty JSON string still satisfies the constraint.
                b.Property<string>("SepetJson")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KasaId")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("PersonelId");

                b.ToTable("AktifSepetTaslaklari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<Guid>("AlisBelgesiId")
                    .HasColumnType("TEXT");

                b.Property<long>("BirimFiyat")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<int>("KdvOrani")
                    .HasColumnType("INTEGER");

                b.Property<long>("Miktar")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<long>("SatirToplami")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AlisBelgesiId");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("UrunId");

                b.ToTable("AlisBelgeSatirlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<long>("AraToplam")
                    .HasColumnType("INTEGER");

                b.Property<string>("BelgeNo")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("BelgeTarihi")
                    .HasColumnType("TEXT");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("GenelToplam")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<long>("KdvToplam")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("OnayZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("TedarikciId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("BelgeTarihi");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("PersonelId");

                // A supplier cannot have two live documents with the same BelgeNo. The same number
                // under a different supplier, or a soft-deleted duplicate, is allowed.
                b.HasIndex("TedarikciId", "BelgeNo")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("AlisBelgeleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Ayar", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<string>("Anahtar")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<string>("Deger")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                // Setting keys are unique among live rows. After a soft delete the key can be
                // reused.
                b.HasIndex("Anahtar")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("Ayarlar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.BankaHesabi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<long>("AcilisBakiyesi")
                    .HasColumnType("INTEGER");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<string>("Banka")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                // Iban is capped at 34 characters.
                b.Property<string>("Iban")
                    .HasMaxLength(34)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                // ParaBirimi is capped at three characters, which fits three-letter currency
                // codes.
                b.Property<string>("ParaBirimi")
                    .IsRequired()
                    .HasMaxLength(3)
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("BankaHesaplari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.BekleyenFis", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("KasaId")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("MusteriId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<string>("SepetJson")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<long>("ToplamTutar")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KasaId");

                b.HasIndex("MusteriId");

                b.HasIndex("PersonelId");

                b.ToTable("BekleyenFisler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Birim", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("KisaAd")
                    .IsRequired()
                    .HasMaxLength(10)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("OndalikliMi")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                // The unit name is unique only among live rows.
                b.HasIndex("Ad")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("Birimler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.CariHareket", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("MusteriId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("SatisId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("TahsilatTuru")
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("Tutar")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("VardiyaId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("PersonelId");

                b.HasIndex("SatisId");

                b.HasIndex("VardiyaId");

                // Composite (MusteriId, OlusturmaZamani) serves one customer's movements in time
                // order without a sort.
                b.HasIndex("MusteriId", "OlusturmaZamani");

                b.ToTable("CariHareketler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<string>("EskiDeger")
                    .HasMaxLength(2000)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Islem")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KasaId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("OnaylayanPersonelId")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("VarlikId")
                    .HasColumnType("TEXT");

                b.Property<string>("VarlikTuru")
                    .HasMaxLength(50)
                    .HasColumnType("TEXT");

                b.Property<string>("YeniDeger")
                    .HasMaxLength(2000)
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KasaId");

                b.HasIndex("OlusturmaZamani");

                b.HasIndex("OnaylayanPersonelId");

                b.HasIndex("PersonelId");

                // (Islem, OlusturmaZamani) lets audit queries filtered by operation type read in
                // time order.
                b.HasIndex("Islem", "OlusturmaZamani");

                b.ToTable("DenetimKayitlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.DovizKuru", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<bool>("ElleSabit")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Kaynak")
                    .IsRequired()
                    .HasMaxLength(40)
                    .HasColumnType("TEXT");

                b.Property<string>("Kod")
                    .IsRequired()
                    .HasMaxLength(3)
                    .HasColumnType("TEXT");

                b.Property<long>("Kur")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("KurZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // Only one live rate row per currency code may exist. Updating a rate means
                // changing that row, or soft-deleting it before adding another.
                b.HasIndex("Kod")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("DovizKurlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EBelgeKuyrugu", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("BelgeTuru")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<int>("Deneme")
                    .HasColumnType("INTEGER");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<string>("Entegrator")
                    .HasMaxLength(60)
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("GonderimZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("SatisId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("SonDenemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("SonHata")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Yanit")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // This unique index has no filter, so a sale can have only one queue row ever.
                // Even a soft-deleted row keeps blocking a second entry for the same sale.
                b.HasIndex("SatisId")
                    .IsUnique();

                // (Durum, OlusturmaZamani) supports picking pending queue rows oldest first.
                b.HasIndex("Durum", "OlusturmaZamani");

                b.ToTable("EBelgeKuyrugu");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFatura", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("AlisBelgesiId")
                    .HasColumnType("TEXT");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<string>("Ettn")
                    .IsRequired()
                    .HasMaxLength(64)
                    .HasColumnType("TEXT");

                b.Property<string>("FaturaNo")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("FaturaTarihi")
                    .HasColumnType("TEXT");

                b.Property<string>("GondericiUnvan")
                    .IsRequired()
                    .HasMaxLength(250)
                    .HasColumnType("TEXT");

                // GondericiVkn is capped at 11 characters.
                b.Property<string>("GondericiVkn")
                    .IsRequired()
                    .HasMaxLength(11)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("IslemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Kaynak")
                    .IsRequired()
                    .HasMaxLength(16)
                    .HasColumnType("TEXT");

                b.Property<long>("KdvToplam")
                    .HasColumnType("INTEGER");

                b.Property<long>("OdenecekTutar")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                // The ETTN value is unique among live invoices. Importing the same ETTN again
                // fails unless the earlier row is soft deleted.
                b.HasIndex("Ettn")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("EFaturalar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFaturaKalemi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Barkod")
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("BirimFiyat")
                    .HasColumnType("INTEGER");

                b.Property<Guid>("EFaturaId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<int>("KdvOrani")
                    .HasColumnType("INTEGER");

                b.Property<long>("Miktar")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("SaticiKodu")
                    .HasMaxLength(64)
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<long>("Tutar")
                    .HasColumnType("INTEGER");

                b.Property<string>("UrunAdi")
                    .IsRequired()
                    .HasMaxLength(250)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("EFaturaId");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("EFaturaKalemleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.FiyatGecmisi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("DegistirenPersonelId")
                    .HasColumnType("TEXT");

                b.Property<long>("EskiFiyat")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.Property<long>("YeniFiyat")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("DegistirenPersonelId");

                b.HasIndex("GuncellemeZamani");

                // Price history for one product reads in time order from this composite index.
                b.HasIndex("UrunId", "OlusturmaZamani");

                b.ToTable("FiyatGecmisleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .IsRequired()
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("BankaHesabiId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Kategori")
                    .IsRequired()
                    .HasMaxLength(60)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("Tarih")
                    .HasColumnType("TEXT");

                b.Property<long>("Tutar")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("BankaHesabiId");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("Tarih");

                b.ToTable("IsletmeGiderleri");
            });

            // The nullable time-window and date-range columns let a campaign leave any bound open
            // by storing null.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kampanya", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<int>("AlAdet")
                    .HasColumnType("INTEGER");

                b.Property<int?>("BaslangicDakika")
                    .HasColumnType("INTEGER");

                b.Property<int?>("BitisDakika")
                    .HasColumnType("INTEGER");

                b.Property<long>("Deger")
                    .HasColumnType("INTEGER");

                b.Property<int>("EsikAdet")
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("GecerlilikBaslangic")
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("GecerlilikBitis")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<int>("Gunler")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("KategoriId")
                    .HasColumnType("TEXT");

                b.Property<int>("OdeAdet")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<int>("Oncelik")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("Aktif");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("Kampanyalar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kasa", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("KasaKodu")
                    .IsRequired()
                    .HasMaxLength(10)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("LisansCihazId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                // SonFisSirasi is stored per register as a plain counter column. Two writers
                // bumping it at once are caught by the Surum token on this row.
                b.Property<long>("SonFisSirasi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // KasaKodu is unique among live registers.
                b.HasIndex("KasaKodu")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("Kasalar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KasaHareketi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("Tutar")
                    .HasColumnType("INTEGER");

                b.Property<Guid>("VardiyaId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("PersonelId");

                b.HasIndex("VardiyaId");

                b.ToTable("KasaHareketleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("HizliSatistaGoster")
                    .HasColumnType("INTEGER");

                b.Property<string>("Ikon")
                    .HasMaxLength(8)
                    .HasColumnType("TEXT");

                b.Property<bool>("KafeModundaGoster")
                    .HasColumnType("INTEGER");

                b.Property<int>("KafeSiraNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("MenuModu")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("QrMenudeGoster")
                    .HasColumnType("INTEGER");

                b.Property<int>("QrSiraNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("Renk")
                    .HasMaxLength(9)
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("UstKategoriId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("UstKategoriId");

                b.ToTable("Kategoriler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KategoriMenuUrunu", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("KategoriId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("UrunId");

                // A product appears at most once per menu category among live rows.
                b.HasIndex("KategoriId", "UrunId")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("KategoriMenuUrunleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KdvOrani", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<int>("Oran")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("KdvOranlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Marka", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("Ad")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("Markalar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Masa", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(60)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("AlanId")
                    .HasColumnType("TEXT");

                b.Property<string>("Bolum")
                    .HasMaxLength(60)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<int>("No")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Sanal")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AlanId");

                b.HasIndex("GuncellemeZamani");

                // Table numbers are unique among live tables. A soft-deleted table's number can be
                // reused.
                b.HasIndex("No")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("Masalar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MasaAlani", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(60)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                // Area names are unique among live areas.
                b.HasIndex("Ad")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("MasaAlanlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Musteri", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(150)
                    .HasColumnType("TEXT");

                b.Property<string>("Adres")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<long>("Bakiye")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Notlar")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<long>("Puan")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Telefon")
                    .HasMaxLength(20)
                    .HasColumnType("TEXT");

                b.Property<long>("VeresiyeLimiti")
                    .HasColumnType("INTEGER");

                b.Property<string>("VknTckn")
                    .HasMaxLength(11)
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("Ad");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("Telefon");

                b.ToTable("Musteriler");
            });

            // Kitchen ticket header. AdisyonId is only a nullable column with an index: no
            // relationship is declared for it, so the database enforces no foreign key. A ticket
            // can outlive or lack its Adisyon.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.MutfakFisi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("AdisyonId")
                    .HasColumnType("TEXT");

                // Baslik is required text. An empty string passes the database but null does not.
                b.Property<string>("Baslik")
                    .IsRequired()
                    .HasMaxLength(120)
                    .HasColumnType("TEXT");

                b.Property<string>("Bolum")
                    .HasMaxLength(40)
                    .HasColumnType("TEXT");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                // GelisZamani is separate from OlusturmaZamani. The kitchen ordering index below
                // is built on GelisZamani.
                b.Property<DateTime>("GelisZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("HazirZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Kanal")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KasaId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("PersonelAdi")
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<string>("SiparisNotu")
                    .HasMaxLength(300)
                    .HasColumnType("TEXT");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AdisyonId");

                b.HasIndex("GuncellemeZamani");

                // Status first and arrival time second, so the display can fetch tickets in one
                // status ordered by arrival straight from the index.
                b.HasIndex("Durum", "GelisZamani");

                b.ToTable("MutfakFisleri");
            });

            // A kitchen ticket line. It carries its own copy of UrunAdi and has no product key, so
            // later renames of the product do not change tickets already issued.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.MutfakFisiKalemi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                // Hazir and HazirZamani on each line allow lines to be marked ready one by one,
                // separately from the ticket's own HazirZamani.
                b.Property<bool>("Hazir")
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("HazirZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Kurs")
                    .HasMaxLength(40)
                    .HasColumnType("TEXT");

                // Miktar is a whole integer even for decimal units. OndalikliMi tells the reader
                // how to present it.
                b.Property<long>("Miktar")
                    .HasColumnType("INTEGER");

                b.Property<Guid>("MutfakFisiId")
                    .HasColumnType("TEXT");

                b.Property<string>("Not")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("OndalikliMi")
                    .HasColumnType("INTEGER");

                // Ozellikler here is plain text capped at 1000 characters, not the 4000-character
                // JSON used on Adisyon lines.
                b.Property<string>("Ozellikler")
                    .HasMaxLength(1000)
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("UrunAdi")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // The index on MutfakFisiId serves loading a ticket's lines and the cascade delete
                // from the ticket.
                b.HasIndex("MutfakFisiId");

                b.ToTable("MutfakFisiKalemleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<long?>("AlinanNakit")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("OzelOdemeTuruId")
                    .HasColumnType("TEXT");

                b.Property<long?>("ParaUstu")
                    .HasColumnType("INTEGER");

                b.Property<string>("ReferansNo")
                    .HasMaxLength(64)
                    .HasColumnType("TEXT");

                b.Property<Guid>("SatisId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("Tutar")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("SatisId");

                b.ToTable("Odemeler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.OzelOdemeTuru", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                // Custom payment type names are unique among live rows.
                b.HasIndex("Ad")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("OzelOdemeTurleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.OzellikSablonu", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("Ad")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("OzellikSablonlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("AdSoyad")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("KullaniciKodu")
                    .IsRequired()
                    .HasMaxLength(20)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("PinDegistirilmeli")
                    .HasColumnType("INTEGER");

                // Only a hash of the PIN is stored, capped at 256 characters.
                b.Property<string>("PinHash")
                    .IsRequired()
                    .HasMaxLength(256)
                    .HasColumnType("TEXT");

                b.Property<Guid>("RolId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("SonGirisZamani")
                    .HasColumnType("TEXT");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // Login codes are unique only among live staff, so a soft-deleted person's code
                // can be handed out again.
                b.HasIndex("KullaniciKodu")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("RolId");

                b.ToTable("Personeller");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.PlatformSiparisi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("AdisyonId")
                    .HasColumnType("TEXT");

                b.Property<string>("Adres")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<string>("DisSiparisNo")
                    .IsRequired()
                    .HasMaxLength(80)
                    .HasColumnType("TEXT");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GelisZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                // KalemlerJson is required and unbounded JSON. Its content is not checked here.
                b.Property<string>("KalemlerJson")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("KararZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("MusteriAdi")
                    .HasMaxLength(120)
                    .HasColumnType("TEXT");

                b.Property<string>("Not")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Platform")
                    .IsRequired()
                    .HasMaxLength(60)
                    .HasColumnType("TEXT");

                b.Property<string>("RedSebebi")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<long>("Toplam")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("Durum", "GelisZamani");

                // This index is unfiltered: the same external order number from the same platform
                // can never be stored twice, even after a soft delete. Re-importing an order fails
                // at the database.
                b.HasIndex("Platform", "DisSiparisNo")
                    .IsUnique();

                b.ToTable("PlatformSiparisleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.PuanHareketi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("MusteriId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<long>("Puan")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("SatisId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("Zaman")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("SatisId");

                // (MusteriId, Zaman) serves a customer's points history in time order.
                b.HasIndex("MusteriId", "Zaman");

                b.ToTable("PuanHareketleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rezervasyon", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<int>("KisiSayisi")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("MasaId")
                    .HasColumnType("TEXT");

                b.Property<string>("MusteriAdi")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<string>("Not")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Telefon")
                    .HasMaxLength(30)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("Zaman")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("MasaId");

                // (Durum, Zaman) supports listing reservations of a status by time.
                b.HasIndex("Durum", "Zaman");

                b.ToTable("Rezervasyonlar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rol", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<int>("MaksIndirimOrani")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("Ad")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("Roller");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("RolId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Yetki")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // A role holds each permission at most once among live rows.
                b.HasIndex("RolId", "Yetki")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("RolYetkileri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<long>("AraToplam")
                    .HasColumnType("INTEGER");

                b.Property<string>("BelgeTuru")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<int?>("CagriNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("Ettn")
                    .HasColumnType("TEXT");

                b.Property<string>("FisNo")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("GenelToplam")
                    .HasColumnType("INTEGER");

                b.Property<string>("GibDurumu")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("IadeKaynakSatisId")
                    .HasColumnType("TEXT");

                b.Property<int?>("IadeSirasi")
                    .HasColumnType("INTEGER");

                b.Property<long>("IndirimToplam")
                    .HasColumnType("INTEGER");

                b.Property<string>("Kanal")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("KapanisZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("KasaId")
                    .HasColumnType("TEXT");

                b.Property<long>("KdvToplam")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("MusteriId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("Tarih")
                    .HasColumnType("TEXT");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<Guid>("VardiyaId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                // FisNo is unique with no filter, so a soft-deleted sale still reserves its
                // receipt number.
                b.HasIndex("FisNo")
                    .IsUnique();

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KasaId");

                b.HasIndex("MusteriId");

                b.HasIndex("PersonelId");

                b.HasIndex("Tarih");

                b.HasIndex("VardiyaId");

                b.HasIndex("Durum", "Tarih");

                // Each return of a source sale needs its own IadeSirasi. SQLite treats nulls as
                // distinct in unique indexes, so ordinary sales with both columns null never
                // collide with each other.
                b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                    .IsUnique();

                b.ToTable("Satislar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<long>("BirimFiyat")
                    .HasColumnType("INTEGER");

                // BirimMaliyet is stored on the sale line itself, so later cost changes on the
                // product do not alter what the line recorded.
                b.Property<long>("BirimMaliyet")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("IadeKaynakSatirId")
                    .HasColumnType("TEXT");

                b.Property<string>("KampanyaAdi")
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<long>("KampanyaIndirimi")
                    .HasColumnType("INTEGER");

                b.Property<int>("KdvOrani")
                    .HasColumnType("INTEGER");

                b.Property<long>("KdvTutari")
                    .HasColumnType("INTEGER");

                b.Property<long>("Miktar")
                    .HasColumnType("INTEGER");

                b.Property<string>("OkutulanBarkod")
                    .HasMaxLength(64)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("OzelliklerJson")
                    .HasMaxLength(4000)
                    .HasColumnType("TEXT");

                b.Property<long>("SatirIndirimi")
                    .HasColumnType("INTEGER");

                b.Property<long>("SatirToplami")
                    .HasColumnType("INTEGER");

                b.Property<Guid>("SatisId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("UrunAdi")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("IadeKaynakSatirId");

                b.HasIndex("SatisId");

                b.HasIndex("UrunId");

                // Line sequence numbers are unique within a sale among live lines. A soft-deleted
                // line frees its number.
                b.HasIndex("SatisId", "SiraNo")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("SatisSatirlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SayimSatiri", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<long>("SayilanMiktar")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("SistemMiktari")
                    .HasColumnType("INTEGER");

                b.Property<Guid>("StokSayimiId")
                    .HasColumnType("TEXT");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("UrunId");

                // A stock count holds each product at most once among live lines.
                b.HasIndex("StokSayimiId", "UrunId")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("SayimSatirlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<long?>("BirimMaliyet")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KasaId")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KaynakBelgeId")
                    .HasColumnType("TEXT");

                b.Property<string>("KaynakBelgeTuru")
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("Miktar")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("Tarih")
                    .HasColumnType("TEXT");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KasaId");

                b.HasIndex("PersonelId");

                // (KaynakBelgeTuru, KaynakBelgeId) finds the stock movements produced by one
                // source document. It works only when both columns are filled consistently.
                b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

                // (UrunId, Tarih) reads one product's stock movements in date order.
                b.HasIndex("UrunId", "Tarih");

                b.ToTable("StokHareketleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokSayimi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("BaslangicZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("BitisZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("PersonelId");

                b.ToTable("StokSayimlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Tedarikci", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<string>("Adres")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<string>("Eposta")
                    .HasMaxLength(150)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Telefon")
                    .HasMaxLength(20)
                    .HasColumnType("TEXT");

                b.Property<string>("VergiDairesi")
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<string>("VergiNo")
                    .HasMaxLength(11)
                    .HasColumnType("TEXT");

                b.Property<string>("YetkiliKisi")
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("Ad");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("Tedarikciler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.TedarikciHareketi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("AlisBelgesiId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KasaHareketiId")
                    .HasColumnType("TEXT");

                b.Property<string>("OdemeTuru")
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("PersonelId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("TedarikciId")
                    .HasColumnType("TEXT");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("Tutar")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("VardiyaId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                // A purchase document links to at most one live supplier movement. The filter
                // skips rows with a null document, so any number of unlinked movements may exist.
                b.HasIndex("AlisBelgesiId")
                    .IsUnique()
                    .HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KasaHareketiId");

                b.HasIndex("PersonelId");

                b.HasIndex("VardiyaId");

                // (TedarikciId, OlusturmaZamani) reads a supplier's ledger in time order.
                b.HasIndex("TedarikciId", "OlusturmaZamani");

                b.ToTable("TedarikciHareketleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<long>("AgirlikGram")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<int>("AlerjenBayraklari")
                    .HasColumnType("INTEGER");

                b.Property<string>("AlerjenEtiketleri")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                b.Property<long>("AlisFiyati")
                    .HasColumnType("INTEGER");

                b.Property<Guid>("BirimId")
                    .HasColumnType("TEXT");

                b.Property<long>("Desi")
                    .HasColumnType("INTEGER");

                b.Property<int>("DiyetBayraklari")
                    .HasColumnType("INTEGER");

                b.Property<string>("GrupKodu")
                    .HasMaxLength(64)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("HazirlanmaBolumu")
                    .HasMaxLength(40)
                    .HasColumnType("TEXT");

                b.Property<string>("HizliTusEtiketi")
                    .HasMaxLength(30)
                    .HasColumnType("TEXT");

                b.Property<int?>("HizliTusSirasi")
                    .HasColumnType("INTEGER");

                b.Property<string>("Icindekiler")
                    .HasMaxLength(1000)
                    .HasColumnType("TEXT");

                b.Property<string>("KafeKartRengi")
                    .HasMaxLength(9)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KafeKategoriId")
                    .HasColumnType("TEXT");

                b.Property<bool>("KafeModundaGoster")
                    .HasColumnType("INTEGER");

                b.Property<int?>("KafeSiraNo")
                    .HasColumnType("INTEGER");

                b.Property<int?>("Kalori")
                    .HasColumnType("INTEGER");

                b.Property<string>("KargoSirketi")
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KategoriId")
                    .HasColumnType("TEXT");

                b.Property<Guid>("KdvOraniId")
                    .HasColumnType("TEXT");

                b.Property<string>("KisaAd")
                    .HasMaxLength(40)
                    .HasColumnType("TEXT");

                b.Property<long>("KritikStok")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("MarkaId")
                    .HasColumnType("TEXT");

                b.Property<long>("MevcutStok")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<long>("OrtalamaMaliyet")
                    .HasColumnType("INTEGER");

                b.Property<bool>("OzellikAktifMi")
                    .HasColumnType("INTEGER");

                b.Property<bool>("OzellikZorunluMu")
                    .HasColumnType("INTEGER");

                b.Property<string>("PaketBirimi")
                    .HasMaxLength(30)
                    .HasColumnType("TEXT");

                b.Property<long>("PaketMiktari")
                    .HasColumnType("INTEGER");

                b.Property<string>("QrAciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<bool>("QrMenudeGoster")
                    .HasColumnType("INTEGER");

                b.Property<string>("ReceteStokModu")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<long>("SatisFiyati")
                    .HasColumnType("INTEGER");

                b.Property<bool>("SatisaKapali")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<string>("Sku")
                    .HasMaxLength(64)
                    .HasColumnType("TEXT");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("TeraziUrunKodu")
                    .HasMaxLength(10)
                    .HasColumnType("TEXT");

                b.Property<bool>("TeraziliMi")
                    .HasColumnType("INTEGER");

                b.Property<bool>("TukendiMi")
                    .HasColumnType("INTEGER");

                b.Property<bool>("VergiHaricFiyat")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("Ad");

                b.HasIndex("BirimId");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KafeKategoriId");

                b.HasIndex("KategoriId");

                b.HasIndex("KdvOraniId");

                b.HasIndex("MarkaId");

                // SKU is unique only where it is set and the product is live, so many products may
                // leave it null.
                b.HasIndex("Sku")
                    .IsUnique()
                    .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

                // The scale product code follows the same rule: unique only when present and live.
                b.HasIndex("TeraziUrunKodu")
                    .IsUnique()
                    .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

                b.ToTable("Urunler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunBarkodu", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Barkod")
                    .IsRequired()
                    .HasMaxLength(64)
                    .HasColumnType("TEXT");

                // Carpan is an integer multiplier per barcode, so one product can be sold through
                // several pack barcodes.
                b.Property<long>("Carpan")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<long?>("OzelFiyat")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                // A barcode maps to one live product row. A soft-deleted barcode can be
                // reassigned.
                b.HasIndex("Barkod")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("UrunId");

                b.ToTable("UrunBarkodlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("IcerikTuru")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                // The image bytes live inline in the row as a BLOB. Loading the entity pulls the
                // whole image.
                b.Property<byte[]>("Veri")
                    .IsRequired()
                    .HasColumnType("BLOB");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // Each product has at most one live image.
                b.HasIndex("UrunId")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("UrunGorselleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzelligi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<string>("Ad")
                    .IsRequired()
                    .HasMaxLength(80)
                    .HasColumnType("TEXT");

                b.Property<bool>("Aktif")
                    .HasColumnType("INTEGER");

                b.Property<long>("EkFiyat")
                    .HasColumnType("INTEGER");

                b.Property<string>("GrupAdi")
                    .IsRequired()
                    .HasMaxLength(60)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Malzemesiz")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<int>("PorsiyonKatsayisi")
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("SablonId")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid?>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // The two composite indexes order options by SiraNo under either a template or a
                // product. Both foreign keys are optional, so an option can belong to either one.
                b.HasIndex("SablonId", "SiraNo");

                b.HasIndex("UrunId", "SiraNo");

                b.ToTable("UrunOzellikleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzellikGrubu", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<int>("EnAz")
                    .HasColumnType("INTEGER");

                b.Property<int>("EnCok")
                    .HasColumnType("INTEGER");

                b.Property<string>("GrupAdi")
                    .IsRequired()
                    .HasMaxLength(60)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // A product cannot have two live option groups with the same name.
                b.HasIndex("UrunId", "GrupAdi")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("UrunOzellikGruplari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunRecetesi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid>("MalzemeUrunId")
                    .HasColumnType("TEXT");

                b.Property<long>("Miktar")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<int>("SiraNo")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("UrunId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("MalzemeUrunId");

                // An ingredient appears once per recipe among live rows. Nothing here stops a
                // product from listing itself as its own ingredient.
                b.HasIndex("UrunId", "MalzemeUrunId")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("UrunReceteleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<Guid>("AcanPersonelId")
                    .HasColumnType("TEXT");

                b.Property<string>("Aciklama")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<long>("AcilisNakdi")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("AcilisZamani")
                    .HasColumnType("TEXT");

                b.Property<long>("BeklenenNakit")
                    .HasColumnType("INTEGER");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                // Fark and SayilanNakit are null until the shift is counted. Code must not treat
                // null as zero.
                b.Property<long?>("Fark")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("KapanisZamani")
                    .HasColumnType("TEXT");

                b.Property<Guid?>("KapatanPersonelId")
                    .HasColumnType("TEXT");

                b.Property<Guid>("KasaId")
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<long?>("SayilanNakit")
                    .HasColumnType("INTEGER");

                b.Property<string>("SayimDokumu")
                    .HasMaxLength(400)
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AcanPersonelId");

                b.HasIndex("AcilisZamani");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KapatanPersonelId");

                // The explicitly named index allows one open, non-deleted shift per register.
                // 'Acik' must match the stored Durum text, just as in the Adisyon filter.
                b.HasIndex("KasaId")
                    .IsUnique()
                    .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                    .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                // (KasaId, AcilisZamani) lists a register's shifts in opening order.
                b.HasIndex("KasaId", "AcilisZamani");

                b.ToTable("Vardiyalar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.YazdirmaIsi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("TEXT");

                b.Property<DateTime?>("BasilmaZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Baslik")
                    .IsRequired()
                    .HasMaxLength(120)
                    .HasColumnType("TEXT");

                b.Property<int>("Deneme")
                    .HasColumnType("INTEGER");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("GuncellemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("Hedef")
                    .HasMaxLength(40)
                    .HasColumnType("TEXT");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("TEXT");

                b.Property<bool>("Silindi")
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("SonDenemeZamani")
                    .HasColumnType("TEXT");

                b.Property<string>("SonHata")
                    .HasMaxLength(500)
                    .HasColumnType("TEXT");

                b.Property<long>("Surum")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.Property<string>("Tur")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("TEXT");

                b.Property<bool>("YedekKullanildi")
                    .HasColumnType("INTEGER");

                // Yuk is required and unbounded. The whole print payload is stored in the row.
                b.Property<string>("Yuk")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                // (Durum, OlusturmaZamani) lets a print worker take pending jobs oldest first.
                b.HasIndex("Durum", "OlusturmaZamani");

                b.ToTable("YazdirmaIsleri");
            });

            // The relationships start here. Delete behaviours only apply to physical deletes, not
            // to the Silindi flag.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
            {
                // With Restrict, a staff row that opened any Adisyon cannot be physically deleted.
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                    .WithMany()
                    .HasForeignKey("AcanPersonelId")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                // With Restrict, a table with any Adisyon rows, even closed ones, cannot be
                // physically deleted.
                b.HasOne("VelnoZo.Data.Varliklar.Masa", "Masa")
                    .WithMany("Adisyonlar")
                    .HasForeignKey("MasaId")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                b.Navigation("AcanPersonel");

                b.Navigation("Masa");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonKalemi", b =>
            {
                // Physically deleting an Adisyon removes its lines with it.
                b.HasOne("VelnoZo.Data.Varliklar.Adisyon", "Adisyon")
                    .WithMany("Kalemler")
                    .HasForeignKey("AdisyonId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "EkleyenPersonel")
                    .WithMany()
                    .HasForeignKey("EkleyenPersonelId")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany()
                    .HasForeignKey("UrunId")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                b.Navigation("Adisyon");

                b.Navigation("EkleyenPersonel");

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
            {
                // Physically deleting an Adisyon removes its payments too.
                b.HasOne("VelnoZo.Data.Varliklar.Adisyon", "Adisyon")
                    .WithMany("Odemeler")
                    .HasForeignKey("AdisyonId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                b.Navigation("Adisyon");

                b.Navigation("Personel");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AktifSepetTaslagi", b =>
            {
                // The register is required. The staff link below is optional, matching the
                // nullable PersonelId.
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                    .WithMany()
                    .HasForeignKey("KasaId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId");

                b.Navigation("Kasa");

                b.Navigation("Personel");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b =>
            {
                // Physically deleting a purchase document removes its lines.
                b.HasOne("VelnoZo.Data.Varliklar.AlisBelgesi", "AlisBelgesi")
                    .WithMany("Satirlar")
                    .HasForeignKey("AlisBelgesiId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany()
                    .HasForeignKey("UrunId")
                    .IsRequired();

                b.Navigation("AlisBelgesi");

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Tedarikci", "Tedarikci")
                    .WithMany("AlisBelgeleri")
                    .HasForeignKey("TedarikciId")
                    .IsRequired();

                b.Navigation("Personel");

                b.Navigation("Tedarikci");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.BekleyenFis", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                    .WithMany()
                    .HasForeignKey("KasaId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                    .WithMany()
                    .HasForeignKey("MusteriId");

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId")
                    .IsRequired();

                b.Navigation("Kasa");

                b.Navigation("Musteri");

                b.Navigation("Personel");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.CariHareket", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                    .WithMany("CariHareketler")
                    .HasForeignKey("MusteriId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId");

                b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis")
                    .WithMany()
                    .HasForeignKey("SatisId");

                b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                    .WithMany()
                    .HasForeignKey("VardiyaId");

                b.Navigation("Musteri");

                b.Navigation("Personel");

                b.Navigation("Satis");

                b.Navigation("Vardiya");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                    .WithMany()
                    .HasForeignKey("KasaId");

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "OnaylayanPersonel")
                    .WithMany()
                    .HasForeignKey("OnaylayanPersonelId");

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId");

                b.Navigation("Kasa");

                b.Navigation("OnaylayanPersonel");

                b.Navigation("Personel");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EBelgeKuyrugu", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis")
                    .WithMany()
                    .HasForeignKey("SatisId")
                    .IsRequired();

                b.Navigation("Satis");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFaturaKalemi", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.EFatura", "EFatura")
                    .WithMany("Kalemler")
                    .HasForeignKey("EFaturaId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("EFatura");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.FiyatGecmisi", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "DegistirenPersonel")
                    .WithMany()
                    .HasForeignKey("DegistirenPersonelId");

                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany("FiyatGecmisi")
                    .HasForeignKey("UrunId")
                    .IsRequired();

                b.Navigation("DegistirenPersonel");

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.BankaHesabi", "BankaHesabi")
                    .WithMany()
                    .HasForeignKey("BankaHesabiId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.Navigation("BankaHesabi");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KasaHareketi", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                    .WithMany("KasaHareketleri")
                    .HasForeignKey("VardiyaId")
                    .IsRequired();

                b.Navigation("Personel");

                b.Navigation("Vardiya");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
            {
                // The link points back to Kategori itself, so categories form a tree. Nothing in
                // the model prevents a cycle.
                b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori")
                    .WithMany("AltKategoriler")
                    .HasForeignKey("UstKategoriId");

                b.Navigation("UstKategori");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KategoriMenuUrunu", b =>
            {
                // Both sides cascade: removing either the category or the product removes the menu
                // placement.
                b.HasOne("VelnoZo.Data.Varliklar.Kategori", "Kategori")
                    .WithMany("MenuUrunleri")
                    .HasForeignKey("KategoriId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany()
                    .HasForeignKey("UrunId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Kategori");

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Masa", b =>
            {
                // Deleting an area sets AlanId to null on its tables instead of removing them.
                b.HasOne("VelnoZo.Data.Varliklar.MasaAlani", "Alan")
                    .WithMany("Masalar")
                    .HasForeignKey("AlanId")
                    .OnDelete(DeleteBehavior.SetNull);

                b.Navigation("Alan");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MutfakFisiKalemi", b =>
            {
                // Deleting a kitchen ticket removes its lines.
                b.HasOne("VelnoZo.Data.Varliklar.MutfakFisi", "MutfakFisi")
                    .WithMany("Kalemler")
                    .HasForeignKey("MutfakFisiId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("MutfakFisi");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
            {
                // Physically deleting a sale removes its payments.
                b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis")
                    .WithMany("Odemeler")
                    .HasForeignKey("SatisId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Satis");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                    .WithMany("Personeller")
                    .HasForeignKey("RolId")
                    .IsRequired();

                b.Navigation("Rol");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.PuanHareketi", b =>
            {
                // With Restrict, a customer with points history cannot be physically deleted.
                b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                    .WithMany()
                    .HasForeignKey("MusteriId")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                b.Navigation("Musteri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rezervasyon", b =>
            {
                // Deleting a table clears MasaId on its reservations instead of removing them.
                b.HasOne("VelnoZo.Data.Varliklar.Masa", "Masa")
                    .WithMany()
                    .HasForeignKey("MasaId")
                    .OnDelete(DeleteBehavior.SetNull);

                b.Navigation("Masa");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                    .WithMany("Yetkiler")
                    .HasForeignKey("RolId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Rol");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
            {
                // The self link connects a return to its source sale. It is optional because
                // ordinary sales have none.
                b.HasOne("VelnoZo.Data.Varliklar.Satis", "IadeKaynakSatis")
                    .WithMany("Iadeler")
                    .HasForeignKey("IadeKaynakSatisId");

                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                    .WithMany()
                    .HasForeignKey("KasaId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                    .WithMany("Satislar")
                    .HasForeignKey("MusteriId");

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                    .WithMany("Satislar")
                    .HasForeignKey("VardiyaId")
                    .IsRequired();

                b.Navigation("IadeKaynakSatis");

                b.Navigation("Kasa");

                b.Navigation("Musteri");

                b.Navigation("Personel");

                b.Navigation("Vardiya");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
            {
                // A return line points back to the line it reverses, also through a self link.
                b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir")
                    .WithMany("IadeSatirlari")
                    .HasForeignKey("IadeKaynakSatirId");

                // Physically deleting a sale removes its lines.
                b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis")
                    .WithMany("Satirlar")
                    .HasForeignKey("SatisId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany()
                    .HasForeignKey("UrunId")
                    .IsRequired();

                b.Navigation("IadeKaynakSatir");

                b.Navigation("Satis");

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SayimSatiri", b =>
            {
                // Physically deleting a stock count removes its lines.
                b.HasOne("VelnoZo.Data.Varliklar.StokSayimi", "StokSayimi")
                    .WithMany("Satirlar")
                    .HasForeignKey("StokSayimiId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany()
                    .HasForeignKey("UrunId")
                    .IsRequired();

                b.Navigation("StokSayimi");

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                    .WithMany()
                    .HasForeignKey("KasaId");

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId");

                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany("StokHareketleri")
                    .HasForeignKey("UrunId")
                    .IsRequired();

                b.Navigation("Kasa");

                b.Navigation("Personel");

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokSayimi", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId")
                    .IsRequired();

                b.Navigation("Personel");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.TedarikciHareketi", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.AlisBelgesi", "AlisBelgesi")
                    .WithMany()
                    .HasForeignKey("AlisBelgesiId");

                b.HasOne("VelnoZo.Data.Varliklar.KasaHareketi", "KasaHareketi")
                    .WithMany()
                    .HasForeignKey("KasaHareketiId");

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                    .WithMany()
                    .HasForeignKey("PersonelId");

                b.HasOne("VelnoZo.Data.Varliklar.Tedarikci", "Tedarikci")
                    .WithMany()
                    .HasForeignKey("TedarikciId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                    .WithMany()
                    .HasForeignKey("VardiyaId");

                b.Navigation("AlisBelgesi");

                b.Navigation("KasaHareketi");

                b.Navigation("Personel");

                b.Navigation("Tedarikci");

                b.Navigation("Vardiya");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Birim", "Birim")
                    .WithMany()
                    .HasForeignKey("BirimId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Kategori", "KafeKategori")
                    .WithMany()
                    .HasForeignKey("KafeKategoriId");

                b.HasOne("VelnoZo.Data.Varliklar.Kategori", "Kategori")
                    .WithMany("Urunler")
                    .HasForeignKey("KategoriId");

                b.HasOne("VelnoZo.Data.Varliklar.KdvOrani", "KdvOrani")
                    .WithMany()
                    .HasForeignKey("KdvOraniId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Marka", "Marka")
                    .WithMany()
                    .HasForeignKey("MarkaId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.Navigation("Birim");

                b.Navigation("KafeKategori");

                b.Navigation("Kategori");

                b.Navigation("KdvOrani");

                b.Navigation("Marka");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunBarkodu", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany("Barkodlar")
                    .HasForeignKey("UrunId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany()
                    .HasForeignKey("UrunId")
                    .IsRequired();

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzelligi", b =>
            {
                // Options cascade from both a template and a product, so deleting either owner
                // removes the options it holds.
                b.HasOne("VelnoZo.Data.Varliklar.OzellikSablonu", "Sablon")
                    .WithMany("Ozellikler")
                    .HasForeignKey("SablonId")
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany("Ozellikler")
                    .HasForeignKey("UrunId")
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("Sablon");

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzellikGrubu", b =>
            {
                // Physically deleting a product removes its option groups.
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany()
                    .HasForeignKey("UrunId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunRecetesi", b =>
            {
                // Both ends of a recipe row point at Urun: one for the finished product and one
                // for the ingredient.
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "MalzemeUrun")
                    .WithMany()
                    .HasForeignKey("MalzemeUrunId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                    .WithMany()
                    .HasForeignKey("UrunId")
                    .IsRequired();

                b.Navigation("MalzemeUrun");

                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
            {
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                    .WithMany()
                    .HasForeignKey("AcanPersonelId")
                    .IsRequired();

                b.HasOne("VelnoZo.Data.Varliklar.Personel", "KapatanPersonel")
                    .WithMany()
                    .HasForeignKey("KapatanPersonelId");

                // A shift must belong to a register. The register exposes the reverse collection
                // Vardiyalar.
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                    .WithMany("Vardiyalar")
                    .HasForeignKey("KasaId")
                    .IsRequired();

                b.Navigation("AcanPersonel");

                b.Navigation("KapatanPersonel");

                b.Navigation("Kasa");
            });

            // These blocks only declare the collection side of relationships set up above. They
            // add no columns or constraints.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
            {
                b.Navigation("Kalemler");

                b.Navigation("Odemeler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
            {
                b.Navigation("Satirlar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFatura", b =>
            {
                b.Navigation("Kalemler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kasa", b =>
            {
                b.Navigation("Vardiyalar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
            {
                b.Navigation("AltKategoriler");

                b.Navigation("MenuUrunleri");

                b.Navigation("Urunler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Masa", b =>
            {
                b.Navigation("Adisyonlar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MasaAlani", b =>
            {
                b.Navigation("Masalar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Musteri", b =>
            {
                b.Navigation("CariHareketler");

                b.Navigation("Satislar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MutfakFisi", b =>
            {
                b.Navigation("Kalemler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.OzellikSablonu", b =>
            {
                b.Navigation("Ozellikler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rol", b =>
            {
                b.Navigation("Personeller");

                b.Navigation("Yetkiler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
            {
                b.Navigation("Iadeler");

                b.Navigation("Odemeler");

                b.Navigation("Satirlar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
            {
                b.Navigation("IadeSatirlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokSayimi", b =>
            {
                b.Navigation("Satirlar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Tedarikci", b =>
            {
                b.Navigation("AlisBelgeleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
            {
                b.Navigation("Barkodlar");

                b.Navigation("FiyatGecmisi");

                b.Navigation("Ozellikler");

                b.Navigation("StokHareketleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
            {
                b.Navigation("KasaHareketleri");

                b.Navigation("Satislar");
            });
#pragma warning restore 612, 618
        }
    }
}
