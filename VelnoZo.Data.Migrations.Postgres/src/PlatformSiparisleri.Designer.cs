using System;
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120150138_PlatformSiparisleri")]
    partial class PlatformSiparisleri
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.34")
                .HasAnnotation("Relational:MaxIdentifierLength", 63);

            NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<DateTime>("AcilisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("HazirZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("HazirlikDurumu")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<string>("Kanal")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime?>("KapanisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("KapatanPersonelId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("MasaId")
                        .HasColumnType("uuid");

                    b.Property<string>("MusteriAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<string>("MusteriTelefon")
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");

                    b.Property<long>("OdenenToplam")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("SatisId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int?>("SiparisNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<DateTime?>("TeslimZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("Toplam")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("AcanPersonelId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("MasaId")
                        .IsUnique()
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    b.HasIndex("Durum", "AcilisZamani");

                    b.ToTable("Adisyonlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonKalemi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");

                    b.Property<long>("BirimFiyat")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("EklenmeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("EkleyenPersonelId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Ikram")
                        .HasColumnType("boolean");

                    b.Property<string>("IkramSebebi")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<long>("Indirim")
                        .HasColumnType("bigint");

                    b.Property<string>("IptalSebebi")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<string>("KampanyaAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<Guid?>("KampanyaId")
                        .HasColumnType("uuid");

                    b.Property<long>("KampanyaIndirimi")
                        .HasColumnType("bigint");

                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<long>("OdenenMiktar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("OzelliklerJson")
                        .HasMaxLength(4000)
                        .HasColumnType("character varying(4000)");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.Property<string>("UrunAdi")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("AdisyonId");

                    b.HasIndex("EkleyenPersonelId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("AdisyonKalemleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");

                    b.Property<long?>("AlinanNakit")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("KasaId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.Property<bool>("UrunBazli")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("AdisyonId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Zaman");

                    b.ToTable("AdisyonOdemeleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AktifSepetTaslagi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("KasaId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<string>("SepetJson")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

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
                        .HasColumnType("uuid");

                    b.Property<Guid>("AlisBelgesiId")
                        .HasColumnType("uuid");

                    b.Property<long>("BirimFiyat")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("SatirToplami")
                        .HasColumnType("bigint");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("AlisBelgesiId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("AlisBelgeSatirlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long>("AraToplam")
                        .HasColumnType("bigint");

                    b.Property<string>("BelgeNo")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)");

                    b.Property<DateTime>("BelgeTarihi")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("GenelToplam")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("KdvToplam")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("OnayZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("TedarikciId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("BelgeTarihi");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("TedarikciId", "BelgeNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("AlisBelgeleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Ayar", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<string>("Anahtar")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<string>("Deger")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Anahtar")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Ayarlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.BankaHesabi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<long>("AcilisBakiyesi")
                        .HasColumnType("bigint");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<string>("Banka")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Iban")
                        .HasMaxLength(34)
                        .HasColumnType("character varying(34)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("ParaBirimi")
                        .IsRequired()
                        .HasMaxLength(3)
                        .HasColumnType("character varying(3)");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("BankaHesaplari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.BekleyenFis", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("KasaId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("MusteriId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<string>("SepetJson")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<long>("ToplamTutar")
                        .HasColumnType("bigint");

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
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("KisaAd")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("character varying(10)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("OndalikliMi")
                        .HasColumnType("boolean");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Birimler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.CariHareket", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("MusteriId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("SatisId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("TahsilatTuru")
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("SatisId");

                    b.HasIndex("VardiyaId");

                    b.HasIndex("MusteriId", "OlusturmaZamani");

                    b.ToTable("CariHareketler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<string>("EskiDeger")
                        .HasMaxLength(2000)
                        .HasColumnType("character varying(2000)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Islem")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid?>("KasaId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("OnaylayanPersonelId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid?>("VarlikId")
                        .HasColumnType("uuid");

                    b.Property<string>("VarlikTuru")
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)");

                    b.Property<string>("YeniDeger")
                        .HasMaxLength(2000)
                        .HasColumnType("character varying(2000)");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("OlusturmaZamani");

                    b.HasIndex("OnaylayanPersonelId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Islem", "OlusturmaZamani");

                    b.ToTable("DenetimKayitlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.DovizKuru", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<bool>("ElleSabit")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kaynak")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    b.Property<string>("Kod")
                        .IsRequired()
                        .HasMaxLength(3)
                        .HasColumnType("character varying(3)");

                    b.Property<long>("Kur")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("KurZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Kod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("DovizKurlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EBelgeKuyrugu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("BelgeTuru")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<int>("Deneme")
                        .HasColumnType("integer");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<string>("Entegrator")
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<DateTime?>("GonderimZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("SatisId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("SonDenemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("SonHata")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Yanit")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("SatisId")
                        .IsUnique();

                    b.HasIndex("Durum", "OlusturmaZamani");

                    b.ToTable("EBelgeKuyrugu");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFatura", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("AlisBelgesiId")
                        .HasColumnType("uuid");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<string>("Ettn")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    b.Property<string>("FaturaNo")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("FaturaTarihi")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("GondericiUnvan")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("character varying(250)");

                    b.Property<string>("GondericiVkn")
                        .IsRequired()
                        .HasMaxLength(11)
                        .HasColumnType("character varying(11)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("IslemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kaynak")
                        .IsRequired()
                        .HasMaxLength(16)
                        .HasColumnType("character varying(16)");

                    b.Property<long>("KdvToplam")
                        .HasColumnType("bigint");

                    b.Property<long>("OdenecekTutar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Ettn")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("EFaturalar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFaturaKalemi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Barkod")
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("BirimFiyat")
                        .HasColumnType("bigint");

                    b.Property<Guid>("EFaturaId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("SaticiKodu")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.Property<string>("UrunAdi")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("character varying(250)");

                    b.Property<Guid?>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("EFaturaId");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("EFaturaKalemleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.FiyatGecmisi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("DegistirenPersonelId")
                        .HasColumnType("uuid");

                    b.Property<long>("EskiFiyat")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.Property<long>("YeniFiyat")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("DegistirenPersonelId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId", "OlusturmaZamani");

                    b.ToTable("FiyatGecmisleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .IsRequired()
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<Guid?>("BankaHesabiId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kategori")
                        .IsRequired()
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<DateTime>("Tarih")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("BankaHesabiId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Tarih");

                    b.ToTable("IsletmeGiderleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kampanya", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<int>("AlAdet")
                        .HasColumnType("integer");

                    b.Property<int?>("BaslangicDakika")
                        .HasColumnType("integer");

                    b.Property<int?>("BitisDakika")
                        .HasColumnType("integer");

                    b.Property<long>("Deger")
                        .HasColumnType("bigint");

                    b.Property<int>("EsikAdet")
                        .HasColumnType("integer");

                    b.Property<DateTime?>("GecerlilikBaslangic")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("GecerlilikBitis")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<int>("Gunler")
                        .HasColumnType("integer");

                    b.Property<Guid?>("KategoriId")
                        .HasColumnType("uuid");

                    b.Property<int>("OdeAdet")
                        .HasColumnType("integer");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<int>("Oncelik")
                        .HasColumnType("integer");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid?>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("Aktif");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Kampanyalar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kasa", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("KasaKodu")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("character varying(10)");

                    b.Property<Guid?>("LisansCihazId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("SonFisSirasi")
                        .HasColumnType("bigint");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Kasalar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KasaHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.Property<Guid>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    b.ToTable("KasaHareketleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("HizliSatistaGoster")
                        .HasColumnType("boolean");

                    b.Property<string>("Ikon")
                        .HasMaxLength(8)
                        .HasColumnType("character varying(8)");

                    b.Property<bool>("KafeModundaGoster")
                        .HasColumnType("boolean");

                    b.Property<int>("KafeSiraNo")
                        .HasColumnType("integer");

                    b.Property<string>("MenuModu")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("QrMenudeGoster")
                        .HasColumnType("boolean");

                    b.Property<int>("QrSiraNo")
                        .HasColumnType("integer");

                    b.Property<string>("Renk")
                        .HasMaxLength(9)
                        .HasColumnType("character varying(9)");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid?>("UstKategoriId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UstKategoriId");

                    b.ToTable("Kategoriler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KategoriMenuUrunu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("KategoriId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.HasIndex("KategoriId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("KategoriMenuUrunleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KdvOrani", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<int>("Oran")
                        .HasColumnType("integer");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("KdvOranlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Marka", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Markalar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Masa", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("AlanId")
                        .HasColumnType("uuid");

                    b.Property<string>("Bolum")
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<int>("No")
                        .HasColumnType("integer");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Sanal")
                        .HasColumnType("boolean");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("AlanId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("No")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Masalar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MasaAlani", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("MasaAlanlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Musteri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(150)
                        .HasColumnType("character varying(150)");

                    b.Property<string>("Adres")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<long>("Bakiye")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Notlar")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("Puan")
                        .HasColumnType("bigint");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Telefon")
                        .HasMaxLength(20)
                        .HasColumnType("character varying(20)");

                    b.Property<long>("VeresiyeLimiti")
                        .HasColumnType("bigint");

                    b.Property<string>("VknTckn")
                        .HasMaxLength(11)
                        .HasColumnType("character varying(11)");

                    b.HasKey("Id");

                    b.HasIndex("Ad");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Telefon");

                    b.ToTable("Musteriler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<long?>("AlinanNakit")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("OzelOdemeTuruId")
                        .HasColumnType("uuid");

                    b.Property<long?>("ParaUstu")
                        .HasColumnType("bigint");

                    b.Property<string>("ReferansNo")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    b.Property<Guid>("SatisId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("SatisId");

                    b.ToTable("Odemeler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.OzelOdemeTuru", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("OzelOdemeTurleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.OzellikSablonu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("OzellikSablonlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("AdSoyad")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("KullaniciKodu")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("character varying(20)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("PinHash")
                        .IsRequired()
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)");

                    b.Property<Guid>("RolId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("SonGirisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KullaniciKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("RolId");

                    b.ToTable("Personeller");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.PlatformSiparisi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("AdisyonId")
                        .HasColumnType("uuid");

                    b.Property<string>("Adres")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<string>("DisSiparisNo")
                        .IsRequired()
                        .HasMaxLength(80)
                        .HasColumnType("character varying(80)");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("GelisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("KalemlerJson")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<DateTime?>("KararZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("MusteriAdi")
                        .HasMaxLength(120)
                        .HasColumnType("character varying(120)");

                    b.Property<string>("Not")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Platform")
                        .IsRequired()
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<string>("RedSebebi")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<long>("Toplam")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Durum", "GelisZamani");

                    b.HasIndex("Platform", "DisSiparisNo")
                        .IsUnique();

                    b.ToTable("PlatformSiparisleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.PuanHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("MusteriId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<long>("Puan")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("SatisId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("SatisId");

                    b.HasIndex("MusteriId", "Zaman");

                    b.ToTable("PuanHareketleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rol", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<int>("MaksIndirimOrani")
                        .HasColumnType("integer");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Roller");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("RolId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Yetki")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("RolId", "Yetki")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("RolYetkileri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long>("AraToplam")
                        .HasColumnType("bigint");

                    b.Property<string>("BelgeTuru")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<int?>("CagriNo")
                        .HasColumnType("integer");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid?>("Ettn")
                        .HasColumnType("uuid");

                    b.Property<string>("FisNo")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("GenelToplam")
                        .HasColumnType("bigint");

                    b.Property<string>("GibDurumu")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("IadeKaynakSatisId")
                        .HasColumnType("uuid");

                    b.Property<int?>("IadeSirasi")
                        .HasColumnType("integer");

                    b.Property<long>("IndirimToplam")
                        .HasColumnType("bigint");

                    b.Property<string>("Kanal")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime?>("KapanisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("KasaId")
                        .HasColumnType("uuid");

                    b.Property<long>("KdvToplam")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("MusteriId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<DateTime>("Tarih")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("FisNo")
                        .IsUnique();

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Tarih");

                    b.HasIndex("VardiyaId");

                    b.HasIndex("Durum", "Tarih");

                    b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                        .IsUnique();

                    b.ToTable("Satislar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<long>("BirimFiyat")
                        .HasColumnType("bigint");

                    b.Property<long>("BirimMaliyet")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("IadeKaynakSatirId")
                        .HasColumnType("uuid");

                    b.Property<string>("KampanyaAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<long>("KampanyaIndirimi")
                        .HasColumnType("bigint");

                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    b.Property<long>("KdvTutari")
                        .HasColumnType("bigint");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<string>("OkutulanBarkod")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("OzelliklerJson")
                        .HasMaxLength(4000)
                        .HasColumnType("character varying(4000)");

                    b.Property<long>("SatirIndirimi")
                        .HasColumnType("bigint");

                    b.Property<long>("SatirToplami")
                        .HasColumnType("bigint");

                    b.Property<Guid>("SatisId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("UrunAdi")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("IadeKaynakSatirId");

                    b.HasIndex("SatisId");

                    b.HasIndex("UrunId");

                    b.HasIndex("SatisId", "SiraNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SatisSatirlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SayimSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("SayilanMiktar")
                        .HasColumnType("bigint");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("SistemMiktari")
                        .HasColumnType("bigint");

                    b.Property<Guid>("StokSayimiId")
                        .HasColumnType("uuid");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.HasIndex("StokSayimiId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SayimSatirlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long?>("BirimMaliyet")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("KasaId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("KaynakBelgeId")
                        .HasColumnType("uuid");

                    b.Property<string>("KaynakBelgeTuru")
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<DateTime>("Tarih")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

                    b.HasIndex("UrunId", "Tarih");

                    b.ToTable("StokHareketleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokSayimi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<DateTime>("BaslangicZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("BitisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.ToTable("StokSayimlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Tedarikci", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<string>("Adres")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<string>("Eposta")
                        .HasMaxLength(150)
                        .HasColumnType("character varying(150)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Telefon")
                        .HasMaxLength(20)
                        .HasColumnType("character varying(20)");

                    b.Property<string>("VergiDairesi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<string>("VergiNo")
                        .HasMaxLength(11)
                        .HasColumnType("character varying(11)");

                    b.Property<string>("YetkiliKisi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.HasKey("Id");

                    b.HasIndex("Ad");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Tedarikciler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.TedarikciHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<Guid?>("AlisBelgesiId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("KasaHareketiId")
                        .HasColumnType("uuid");

                    b.Property<string>("OdemeTuru")
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("TedarikciId")
                        .HasColumnType("uuid");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("AlisBelgesiId")
                        .IsUnique()
                        .HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaHareketiId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    b.HasIndex("TedarikciId", "OlusturmaZamani");

                    b.ToTable("TedarikciHareketleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<long>("AgirlikGram")
                        .HasColumnType("bigint");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<int>("AlerjenBayraklari")
                        .HasColumnType("integer");

                    b.Property<string>("AlerjenEtiketleri")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<long>("AlisFiyati")
                        .HasColumnType("bigint");

                    b.Property<Guid>("BirimId")
                        .HasColumnType("uuid");

                    b.Property<long>("Desi")
                        .HasColumnType("bigint");

                    b.Property<int>("DiyetBayraklari")
                        .HasColumnType("integer");

                    b.Property<string>("GrupKodu")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("HazirlanmaBolumu")
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    b.Property<string>("HizliTusEtiketi")
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");

                    b.Property<int?>("HizliTusSirasi")
                        .HasColumnType("integer");

                    b.Property<string>("Icindekiler")
                        .HasMaxLength(1000)
                        .HasColumnType("character varying(1000)");

                    b.Property<string>("KafeKartRengi")
                        .HasMaxLength(9)
                        .HasColumnType("character varying(9)");

                    b.Property<Guid?>("KafeKategoriId")
                        .HasColumnType("uuid");

                    b.Property<bool>("KafeModundaGoster")
                        .HasColumnType("boolean");

                    b.Property<int?>("KafeSiraNo")
                        .HasColumnType("integer");

                    b.Property<int?>("Kalori")
                        .HasColumnType("integer");

                    b.Property<string>("KargoSirketi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<Guid?>("KategoriId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("KdvOraniId")
                        .HasColumnType("uuid");

                    b.Property<string>("KisaAd")
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    b.Property<long>("KritikStok")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("MarkaId")
                        .HasColumnType("uuid");

                    b.Property<long>("MevcutStok")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("OrtalamaMaliyet")
                        .HasColumnType("bigint");

                    b.Property<bool>("OzellikAktifMi")
                        .HasColumnType("boolean");

                    b.Property<bool>("OzellikZorunluMu")
                        .HasColumnType("boolean");

                    b.Property<string>("PaketBirimi")
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");

                    b.Property<long>("PaketMiktari")
                        .HasColumnType("bigint");

                    b.Property<string>("QrAciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<bool>("QrMenudeGoster")
                        .HasColumnType("boolean");

                    b.Property<string>("ReceteStokModu")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("SatisFiyati")
                        .HasColumnType("bigint");

                    b.Property<bool>("SatisaKapali")
                        .HasColumnType("boolean");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<string>("Sku")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("TeraziUrunKodu")
                        .HasMaxLength(10)
                        .HasColumnType("character varying(10)");

                    b.Property<bool>("TeraziliMi")
                        .HasColumnType("boolean");

                    b.Property<bool>("TukendiMi")
                        .HasColumnType("boolean");

                    b.Property<bool>("VergiHaricFiyat")
                        .HasColumnType("boolean");

                    b.HasKey("Id");

                    b.HasIndex("Ad");

                    b.HasIndex("BirimId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KafeKategoriId");

                    b.HasIndex("KategoriId");

                    b.HasIndex("KdvOraniId");

                    b.HasIndex("MarkaId");

                    b.HasIndex("Sku")
                        .IsUnique()
                        .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

                    b.HasIndex("TeraziUrunKodu")
                        .IsUnique()
                        .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

                    b.ToTable("Urunler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunBarkodu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Barkod")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    b.Property<long>("Carpan")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long?>("OzelFiyat")
                        .HasColumnType("bigint");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.HasIndex("Barkod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunBarkodlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("IcerikTuru")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.Property<byte[]>("Veri")
                        .IsRequired()
                        .HasColumnType("bytea");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunGorselleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzelligi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(80)
                        .HasColumnType("character varying(80)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<long>("EkFiyat")
                        .HasColumnType("bigint");

                    b.Property<string>("GrupAdi")
                        .IsRequired()
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("SablonId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid?>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("SablonId", "SiraNo");

                    b.HasIndex("UrunId", "SiraNo");

                    b.ToTable("UrunOzellikleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunRecetesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("MalzemeUrunId")
                        .HasColumnType("uuid");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("MalzemeUrunId");

                    b.HasIndex("UrunId", "MalzemeUrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunReceteleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long>("AcilisNakdi")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("AcilisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("BeklenenNakit")
                        .HasColumnType("bigint");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long?>("Fark")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("KapanisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("KapatanPersonelId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("KasaId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long?>("SayilanNakit")
                        .HasColumnType("bigint");

                    b.Property<string>("SayimDokumu")
                        .HasMaxLength(400)
                        .HasColumnType("character varying(400)");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("AcanPersonelId");

                    b.HasIndex("AcilisZamani");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KapatanPersonelId");

                    b.HasIndex("KasaId", "AcilisZamani");

                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    b.ToTable("Vardiyalar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.YazdirmaIsi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime?>("BasilmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Baslik")
                        .IsRequired()
                        .HasMaxLength(120)
                        .HasColumnType("character varying(120)");

                    b.Property<int>("Deneme")
                        .HasColumnType("integer");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Hedef")
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("SonDenemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("SonHata")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<bool>("YedekKullanildi")
                        .HasColumnType("boolean");

                    b.Property<string>("Yuk")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Durum", "OlusturmaZamani");

                    b.ToTable("YazdirmaIsleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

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
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori")
                        .WithMany("AltKategoriler")
                        .HasForeignKey("UstKategoriId");

                    b.Navigation("UstKategori");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KategoriMenuUrunu", b =>
                {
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
                    b.HasOne("VelnoZo.Data.Varliklar.MasaAlani", "Alan")
                        .WithMany("Masalar")
                        .HasForeignKey("AlanId")
                        .OnDelete(DeleteBehavior.SetNull);

                    b.Navigation("Alan");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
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
                    b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                        .WithMany()
                        .HasForeignKey("MusteriId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Musteri");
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
                    b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir")
                        .WithMany("IadeSatirlari")
                        .HasForeignKey("IadeKaynakSatirId");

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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunRecetesi", b =>
                {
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

                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany("Vardiyalar")
                        .HasForeignKey("KasaId")
                        .IsRequired();

                    b.Navigation("AcanPersonel");

                    b.Navigation("KapatanPersonel");

                    b.Navigation("Kasa");
                });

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
