using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130133915_PaketServisKurye")]
    public partial class PaketServisKurye : Migration
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "10.0.15");

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("TEXT");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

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

                    b.Property<Guid?>("KuryeId")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("KuryeyeVerilmeZamani")
                        .HasColumnType("TEXT");

                    b.Property<Guid>("MasaId")
                        .HasColumnType("TEXT");

                    b.Property<string>("MusteriAdi")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<Guid?>("MusteriId")
                        .HasColumnType("TEXT");

                    b.Property<string>("MusteriTakmaAdi")
                        .HasMaxLength(60)
                        .HasColumnType("TEXT");

                    b.Property<string>("MusteriTelefon")
                        .HasMaxLength(30)
                        .HasColumnType("TEXT");

                    b.Property<long>("OdenenToplam")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    b.Property<string>("PaketDurumu")
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<Guid?>("SatisId")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("SiparisNo")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("TeslimZamani")
                        .HasColumnType("TEXT");

                    b.Property<string>("TeslimatAdresi")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<long>("Toplam")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("AcanPersonelId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KuryeId");

                    b.HasIndex("MasaId")
                        .IsUnique()
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    b.HasIndex("MusteriId");

                    b.HasIndex("Durum", "AcilisZamani");

                    b.ToTable("Adisyonlar");
                });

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

                    b.Property<string>("Kurs")
                        .HasMaxLength(40)
                        .HasColumnType("TEXT");

                    b.Property<bool>("MarsBekliyor")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("MarsZamani")
                        .HasColumnType("TEXT");

                    b.Property<long>("Miktar")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<long>("OdenenMiktar")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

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

                    b.Property<string>("Iban")
                        .HasMaxLength(34)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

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

                    b.HasIndex("SatisId")
                        .IsUnique();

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

                    b.Property<long>("SonFisSirasi")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kurye", b =>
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

                    b.Property<string>("Telefon")
                        .HasMaxLength(30)
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Kuryeler");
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MusteriAdresi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<string>("Adres")
                        .IsRequired()
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<string>("Baslik")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<Guid>("MusteriId")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("SonKullanim")
                        .HasColumnType("TEXT");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Tarif")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("MusteriId");

                    b.ToTable("MusteriAdresleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MutfakFisi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<Guid?>("AdisyonId")
                        .HasColumnType("TEXT");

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

                    b.HasIndex("Durum", "GelisZamani");

                    b.ToTable("MutfakFisleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MutfakFisiKalemi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Hazir")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("HazirZamani")
                        .HasColumnType("TEXT");

                    b.Property<string>("Kurs")
                        .HasMaxLength(40)
                        .HasColumnType("TEXT");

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
                        .HasColumnType("TEXT");

                    b.Property<long>("BirimFiyat")
                        .HasColumnType("INTEGER");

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

                    b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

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

                    b.Property<string>("Kurs")
                        .HasMaxLength(40)
                        .HasColumnType("TEXT");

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
                        .HasColumnType("TEXT");

                    b.Property<string>("Barkod")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("TEXT");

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

                    b.Property<byte[]>("Veri")
                        .IsRequired()
                        .HasColumnType("BLOB");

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

                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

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

                    b.Property<string>("Yuk")
                        .IsRequired()
                        .HasColumnType("TEXT");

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

                    b.HasOne("VelnoZo.Data.Varliklar.Kurye", "Kurye")
                        .WithMany()
                        .HasForeignKey("KuryeId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("VelnoZo.Data.Varliklar.Masa", "Masa")
                        .WithMany("Adisyonlar")
                        .HasForeignKey("MasaId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("AcanPersonel");

                    b.Navigation("Kurye");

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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MusteriAdresi", b =>
                {
                    b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                        .WithMany()
                        .HasForeignKey("MusteriId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Musteri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MutfakFisiKalemi", b =>
                {
                    b.HasOne("VelnoZo.Data.Varliklar.MutfakFisi", "MutfakFisi")
                        .WithMany("Kalemler")
                        .HasForeignKey("MutfakFisiId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("MutfakFisi");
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rezervasyon", b =>
                {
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzellikGrubu", b =>
                {
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany()
                        .HasForeignKey("UrunId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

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
