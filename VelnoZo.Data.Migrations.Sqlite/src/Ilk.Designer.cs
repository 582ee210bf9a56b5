#nullable disable
using System;
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Sqlite.Migrations {
    public partial class Ilk : Migration {
        /// <summary>
        /// This is the model the schema must match once this migration has run. EF Core compares it
        /// with the current model to generate the next migration. Editing it by hand changes what
        /// that later migration creates or drops, without touching the database.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder) {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "8.0.34");

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AktifSepetTaslagi", b => {
                // Guids are stored as TEXT, so keys compare as strings. Values written with a
                // different letter case or format than the provider uses will not match in joins
                // or lookups.
                b.Property<Guid>("Id").HasColumnType("TEXT");
                // DateTime columns are TEXT. Index order and range filters on them are string
                // comparisons, which match chronological order only while every value is written
                // in one format and one kind (all UTC or all local).
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<Guid>("KasaId").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<Guid?>("PersonelId").HasColumnType("TEXT");
                // The cart is kept as a single JSON text. Its lines are not rows, so no foreign
                // key or index checks the products inside it.
                b.Property<string>("SepetJson").HasColumnType("TEXT").IsRequired();
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                // Surum is a concurrency token. Updates and deletes include the loaded value in
                // their WHERE clause, and if no row matches, EF Core raises a concurrency
                // exception. It is a plain long and not a database-generated row version, so the
                // application must change it on every save. Otherwise two writers holding the same
                // value both succeed.
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                // There is at most one live draft per till. A soft-deleted draft drops out of the
                // index, so a new draft for the same KasaId can be inserted only after the old one
                // has Silindi set. Inserting before that update fails on the unique index.
                b.HasIndex("KasaId").IsUnique().HasFilter("NOT \"Silindi\"");
                b.HasIndex("PersonelId");
                b.ToTable("AktifSepetTaslaklari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<Guid>("AlisBelgesiId").HasColumnType("TEXT");
                // Amounts are whole INTEGER numbers with no decimal type. All price, total and tax
                // arithmetic stays in integers, and rounding happens wherever those values are
                // computed.
                b.Property<long>("BirimFiyat").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                // The tax rate is copied onto the line as an integer, separate from the KdvOrani
                // table. Later changes to a rate leave existing document lines as they were.
                b.Property<int>("KdvOrani").HasColumnType("INTEGER");
                b.Property<long>("Miktar").HasColumnType("INTEGER");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<long>("SatirToplami").HasColumnType("INTEGER");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<int>("SiraNo").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<Guid>("UrunId").HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("AlisBelgesiId");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("UrunId");
                b.ToTable("AlisBelgeSatirlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(500).HasColumnType("TEXT");
                b.Property<long>("AraToplam").HasColumnType("INTEGER");
                b.Property<string>("BelgeNo").IsRequired().HasMaxLength(50).HasColumnType("TEXT");
                b.Property<DateTime>("BelgeTarihi").HasColumnType("TEXT");
                b.Property<string>("Durum").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<long>("GenelToplam").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<long>("KdvToplam").HasColumnType("INTEGER");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<DateTime?>("OnayZamani").HasColumnType("TEXT");
                b.Property<Guid>("PersonelId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<Guid>("TedarikciId").HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("BelgeTarihi");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("PersonelId");
                // Document numbers must be unique per supplier, not globally. Two suppliers may
                // both issue the same BelgeNo. A soft-deleted document frees its number for that
                // supplier. This composite index also serves lookups by TedarikciId alone, which
                // is why there is no separate index on that column.
                b.HasIndex("TedarikciId", "BelgeNo").IsUnique().HasFilter("NOT \"Silindi\"");
                b.ToTable("AlisBelgeleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Ayar", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(200).HasColumnType("TEXT");
                b.Property<string>("Anahtar").IsRequired().HasMaxLength(100).HasColumnType("TEXT");
                b.Property<string>("Deger").IsRequired().HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.HasKey("Id");
                // A setting key may exist only once among live rows. Soft-deleting a key and
                // inserting it again is allowed.
                b.HasIndex("Anahtar").IsUnique().HasFilter("NOT \"Silindi\"");
                b.HasIndex("GuncellemeZamani");
                b.ToTable("Ayarlar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.BekleyenFis", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(200).HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<Guid>("KasaId").HasColumnType("TEXT");
                b.Property<Guid?>("MusteriId").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<Guid>("PersonelId").HasColumnType("TEXT");
                b.Property<string>("SepetJson").IsRequired().HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<long>("ToplamTutar").HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("KasaId");
                b.HasIndex("MusteriId");
                b.HasIndex("PersonelId");
                b.ToTable("BekleyenFisler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Birim", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Ad").IsRequired().HasMaxLength(50).HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<string>("KisaAd").IsRequired().HasMaxLength(10).HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                // A flag on the unit. Quantities elsewhere are still stored as INTEGER, so
                // fractional amounts must already be scaled to whole numbers before saving.
                b.Property<bool>("OndalikliMi").HasColumnType("INTEGER");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.HasKey("Id");
                // Unit names are unique among live rows only, and a short name may repeat.
                b.HasIndex("Ad").IsUnique().HasFilter("NOT \"Silindi\"");
                b.HasIndex("GuncellemeZamani");
                b.ToTable("Birimler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.CariHareket", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(500).HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<Guid>("MusteriId").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<Guid?>("PersonelId").HasColumnType("TEXT");
                b.Property<Guid?>("SatisId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<string>("Tur").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                // A signed INTEGER. How each Tur affects the customer's balance depends on the
                // code that writes these rows, not on the schema.
                b.Property<long>("Tutar").HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("PersonelId");
                b.HasIndex("SatisId");
                // The leading MusteriId column also covers filtering by customer alone, so there
                // is no single-column index for it. Rows of one customer can be read in creation
                // order straight from this index.
                b.HasIndex("MusteriId", "OlusturmaZamani");
                b.ToTable("CariHareketler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(500).HasColumnType("TEXT");
                // Old and new values are capped at 2000 characters. Longer snapshots must be
                // shortened before saving or the write can fail.
                b.Property<string>("EskiDeger").HasMaxLength(2000).HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<string>("Islem").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<Guid?>("KasaId").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                // Two separate optional foreign keys point to Personel, one for who acted and one
                // for who approved. Both may be null, for example for actions with no signed-in
                // staff.
                b.Property<Guid?>("OnaylayanPersonelId").HasColumnType("TEXT");
                b.Property<Guid?>("PersonelId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<Guid?>("VarlikId").HasColumnType("TEXT");
                b.Property<string>("VarlikTuru").HasMaxLength(50).HasColumnType("TEXT");
                b.Property<string>("YeniDeger").HasMaxLength(2000).HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("KasaId");
                b.HasIndex("OlusturmaZamani");
                b.HasIndex("OnaylayanPersonelId");
                b.HasIndex("PersonelId");
                // Islem leads, so this index serves filtering by action type in a time range.
                // Time-only queries use the separate OlusturmaZamani index.
                b.HasIndex("Islem", "OlusturmaZamani");
                b.ToTable("DenetimKayitlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.FiyatGecmisi", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<Guid?>("DegistirenPersonelId").HasColumnType("TEXT");
                b.Property<long>("EskiFiyat").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<string>("Tur").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<Guid>("UrunId").HasColumnType("TEXT");
                b.Property<long>("YeniFiyat").HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("DegistirenPersonelId");
                b.HasIndex("GuncellemeZamani");
                // Price history of one product, in creation order. UrunId leads, so there is no
                // separate UrunId index.
                b.HasIndex("UrunId", "OlusturmaZamani");
                b.ToTable("FiyatGecmisleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kasa", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Ad").IsRequired().HasMaxLength(50).HasColumnType("TEXT");
                b.Property<bool>("Aktif").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<string>("KasaKodu").IsRequired().HasMaxLength(10).HasColumnType("TEXT");
                b.Property<Guid?>("LisansCihazId").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                // The per-till receipt counter lives on the Kasa row. Concurrent increments are
                // detected only through that row's Surum token.
                b.Property<long>("SonFisSirasi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                // A till code is unique among live tills only. A soft-deleted till's code can be
                // given to a new one.
                b.HasIndex("KasaKodu").IsUnique().HasFilter("NOT \"Silindi\"");
                b.ToTable("Kasalar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KasaHareketi", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(500).HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<Guid>("PersonelId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<string>("Tur").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<long>("Tutar").HasColumnType("INTEGER");
                b.Property<Guid>("VardiyaId").HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("PersonelId");
                b.HasIndex("VardiyaId");
                b.ToTable("KasaHareketleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Ad").IsRequired().HasMaxLength(100).HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<int>("SiraNo").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                // A null parent marks a top-level category. Nothing in the schema stops cycles,
                // because the self-reference is only a nullable foreign key.
                b.Property<Guid?>("UstKategoriId").HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("UstKategoriId");
                b.ToTable("Kategoriler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KdvOrani", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Ad").IsRequired().HasMaxLength(50).HasColumnType("TEXT");
                b.Property<bool>("Aktif").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                // The rate is an integer. Any fractional rate must be scaled before it is stored
                // here.
                b.Property<int>("Oran").HasColumnType("INTEGER");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.ToTable("KdvOranlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Musteri", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Ad").IsRequired().HasMaxLength(150).HasColumnType("TEXT");
                b.Property<string>("Adres").HasMaxLength(500).HasColumnType("TEXT");
                b.Property<bool>("Aktif").HasColumnType("INTEGER");
                // The balance is stored on the customer row apart from the CariHareket rows. The
                // two stay consistent only if every movement also updates this column under the
                // same Surum check.
                b.Property<long>("Bakiye").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<string>("Telefon").HasMaxLength(20).HasColumnType("TEXT");
                b.Property<long>("VeresiyeLimiti").HasColumnType("INTEGER");
                b.Property<string>("VknTckn").HasMaxLength(11).HasColumnType("TEXT");
                b.HasKey("Id");
                // Customer names and phone numbers are indexed for search but not unique, so
                // duplicates are allowed.
                b.HasIndex("Ad");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("Telefon");
                b.ToTable("Musteriler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                // Nullable because only some payment types involve cash handed over and change
                // given back.
                b.Property<long?>("AlinanNakit").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<long?>("ParaUstu").HasColumnType("INTEGER");
                b.Property<string>("ReferansNo").HasMaxLength(64).HasColumnType("TEXT");
                b.Property<Guid>("SatisId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<string>("Tur").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<long>("Tutar").HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("SatisId");
                b.ToTable("Odemeler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("AdSoyad").IsRequired().HasMaxLength(100).HasColumnType("TEXT");
                b.Property<bool>("Aktif").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<string>("KullaniciKodu").IsRequired().HasMaxLength(20).HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                // Only a hash of the PIN is stored, up to 256 characters, and it is required for
                // every staff row.
                b.Property<string>("PinHash").IsRequired().HasMaxLength(256).HasColumnType("TEXT");
                b.Property<Guid>("RolId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<DateTime?>("SonGirisZamani").HasColumnType("TEXT");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                // Login codes are unique among live staff. A soft-deleted staff member's code can
                // be reused.
                b.HasIndex("KullaniciKodu").IsUnique().HasFilter("NOT \"Silindi\"");
                b.HasIndex("RolId");
                b.ToTable("Personeller");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rol", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(200).HasColumnType("TEXT");
                b.Property<string>("Ad").IsRequired().HasMaxLength(50).HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                // An integer ceiling on discount per role. The schema does not check it against
                // any sale; enforcing it is left to the code.
                b.Property<int>("MaksIndirimOrani").HasColumnType("INTEGER");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("Ad").IsUnique().HasFilter("NOT \"Silindi\"");
                b.HasIndex("GuncellemeZamani");
                b.ToTable("Roller");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<Guid>("RolId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<string>("Yetki").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                // Each permission appears once per role among live rows. The leading RolId also
                // serves lookups by role alone.
                b.HasIndex("RolId", "Yetki").IsUnique().HasFilter("NOT \"Silindi\"");
                b.ToTable("RolYetkileri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(500).HasColumnType("TEXT");
                b.Property<long>("AraToplam").HasColumnType("INTEGER");
                b.Property<string>("Durum").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<string>("FisNo").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<long>("GenelToplam").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                // Set on returns to point at the sale being returned. The self-reference means a
                // return row lives in the same table as the sale it refers to.
                b.Property<Guid?>("IadeKaynakSatisId").HasColumnType("TEXT");
                b.Property<long>("IndirimToplam").HasColumnType("INTEGER");
                b.Property<DateTime?>("KapanisZamani").HasColumnType("TEXT");
                b.Property<Guid>("KasaId").HasColumnType("TEXT");
                b.Property<long>("KdvToplam").HasColumnType("INTEGER");
                b.Property<Guid?>("MusteriId").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<Guid>("PersonelId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<DateTime>("Tarih").HasColumnType("TEXT");
                b.Property<string>("Tur").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<Guid>("VardiyaId").HasColumnType("TEXT");
                b.HasKey("Id");
                // This is the only unique index in the model with no soft-delete filter. A receipt
                // number stays taken after its sale is marked Silindi, so numbers are never
                // reused. Any scheme that deletes and re-inserts a sale under the same FisNo needs
                // a hard delete first.
                b.HasIndex("FisNo").IsUnique();
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("IadeKaynakSatisId");
                b.HasIndex("KasaId");
                b.HasIndex("MusteriId");
                b.HasIndex("PersonelId");
                b.HasIndex("Tarih");
                b.HasIndex("VardiyaId");
                // Durum leads, so listing sales of one state over a date range reads a contiguous
                // slice of the index.
                b.HasIndex("Durum", "Tarih");
                b.ToTable("Satislar");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<long>("BirimFiyat").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                // This points at the original sale line being returned. One original line may have
                // several return lines through IadeSatirlari.
                b.Property<Guid?>("IadeKaynakSatirId").HasColumnType("TEXT");
                b.Property<int>("KdvOrani").HasColumnType("INTEGER");
                b.Property<long>("KdvTutari").HasColumnType("INTEGER");
                b.Property<long>("Miktar").HasColumnType("INTEGER");
                // The barcode actually scanned is stored as given, which may differ from the
                // product's current barcodes.
                b.Property<string>("OkutulanBarkod").HasMaxLength(64).HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<long>("SatirIndirimi").HasColumnType("INTEGER");
                b.Property<long>("SatirToplami").HasColumnType("INTEGER");
                b.Property<Guid>("SatisId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<int>("SiraNo").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                // The product name is copied onto the line, so receipts keep the name they were
                // sold under after the product is renamed.
                b.Property<string>("UrunAdi").IsRequired().HasMaxLength(200).HasColumnType("TEXT");
                b.Property<Guid>("UrunId").HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("IadeKaynakSatirId");
                b.HasIndex("SatisId");
                b.HasIndex("UrunId");
                // Line numbers are unique within a sale among live lines. Soft-deleting a line
                // frees its SiraNo.
                b.HasIndex("SatisId", "SiraNo").IsUnique().HasFilter("NOT \"Silindi\"");
                b.ToTable("SatisSatirlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SayimSatiri", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<long>("SayilanMiktar").HasColumnType("INTEGER");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                // Both the system quantity at the time of the count and the counted quantity are
                // stored, so the difference stays computable after stock moves on.
                b.Property<long>("SistemMiktari").HasColumnType("INTEGER");
                b.Property<Guid>("StokSayimiId").HasColumnType("TEXT");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<Guid>("UrunId").HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("UrunId");
                // A product may appear once per count among live lines. This index also covers
                // lookups by StokSayimiId alone.
                b.HasIndex("StokSayimiId", "UrunId").IsUnique().HasFilter("NOT \"Silindi\"");
                b.ToTable("SayimSatirlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(500).HasColumnType("TEXT");
                b.Property<long?>("BirimMaliyet").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<Guid?>("KasaId").HasColumnType("TEXT");
                b.Property<Guid?>("KaynakBelgeId").HasColumnType("TEXT");
                b.Property<string>("KaynakBelgeTuru").HasMaxLength(32).HasColumnType("TEXT");
                // A signed INTEGER. Whether a row adds or removes stock depends on how Tur is
                // handled by the writing code.
                b.Property<long>("Miktar").HasColumnType("INTEGER");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<Guid?>("PersonelId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<DateTime>("Tarih").HasColumnType("TEXT");
                b.Property<string>("Tur").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<Guid>("UrunId").HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("KasaId");
                b.HasIndex("PersonelId");
                // The source document is referenced by type text and id, not by a foreign key. A
                // matching row in the source table is not guaranteed, and the type text must match
                // exactly to be found.
                b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");
                // Stock movements of one product in date order. UrunId leads, so there is no
                // separate UrunId index.
                b.HasIndex("UrunId", "Tarih");
                b.ToTable("StokHareketleri");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokSayimi", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(500).HasColumnType("TEXT");
                b.Property<string>("Ad").IsRequired().HasMaxLength(100).HasColumnType("TEXT");
                b.Property<DateTime>("BaslangicZamani").HasColumnType("TEXT");
                b.Property<DateTime?>("BitisZamani").HasColumnType("TEXT");
                b.Property<string>("Durum").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<Guid>("PersonelId").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("PersonelId");
                b.ToTable("StokSayimlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Tedarikci", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Ad").IsRequired().HasMaxLength(200).HasColumnType("TEXT");
                b.Property<string>("Adres").HasMaxLength(500).HasColumnType("TEXT");
                b.Property<bool>("Aktif").HasColumnType("INTEGER");
                b.Property<string>("Eposta").HasMaxLength(150).HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<string>("Telefon").HasMaxLength(20).HasColumnType("TEXT");
                b.Property<string>("VergiDairesi").HasMaxLength(100).HasColumnType("TEXT");
                b.Property<string>("VergiNo").HasMaxLength(11).HasColumnType("TEXT");
                b.Property<string>("YetkiliKisi").HasMaxLength(100).HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("Ad");
                b.HasIndex("GuncellemeZamani");
                b.ToTable("Tedarikciler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Ad").IsRequired().HasMaxLength(200).HasColumnType("TEXT");
                b.Property<bool>("Aktif").HasColumnType("INTEGER");
                b.Property<long>("AlisFiyati").HasColumnType("INTEGER");
                b.Property<Guid>("BirimId").HasColumnType("TEXT");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<int?>("HizliTusSirasi").HasColumnType("INTEGER");
                b.Property<Guid?>("KategoriId").HasColumnType("TEXT");
                b.Property<Guid>("KdvOraniId").HasColumnType("TEXT");
                b.Property<string>("KisaAd").HasMaxLength(40).HasColumnType("TEXT");
                b.Property<long>("KritikStok").HasColumnType("INTEGER");
                // The current stock is kept on the product apart from StokHareketi rows. Both have
                // to be updated together to stay in step.
                b.Property<long>("MevcutStok").HasColumnType("INTEGER");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<long>("SatisFiyati").HasColumnType("INTEGER");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<string>("TeraziUrunKodu").HasMaxLength(10).HasColumnType("TEXT");
                b.Property<bool>("TeraziliMi").HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("Ad");
                b.HasIndex("BirimId");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("KategoriId");
                b.HasIndex("KdvOraniId");
                // The IS NOT NULL part keeps the many products without a scale code out of the
                // index. Only non-null codes on live products must be distinct. SQLite already
                // treats NULLs as distinct in unique indexes, so removing that part keeps the same
                // rule with a larger index.
                b.HasIndex("TeraziUrunKodu").IsUnique().HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");
                b.ToTable("Urunler");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunBarkodu", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<string>("Barkod").IsRequired().HasMaxLength(64).HasColumnType("TEXT");
                // An INTEGER multiplier applied per barcode. With Carpan 12, one scan of that
                // barcode stands for 12 base units of the product.
                b.Property<long>("Carpan").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                // Null means the barcode has no price of its own.
                b.Property<long?>("OzelFiyat").HasColumnType("INTEGER");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.Property<Guid>("UrunId").HasColumnType("TEXT");
                b.HasKey("Id");
                // A barcode maps to at most one live product. It can be assigned to another
                // product only after the old row is soft-deleted.
                b.HasIndex("Barkod").IsUnique().HasFilter("NOT \"Silindi\"");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("UrunId");
                b.ToTable("UrunBarkodlari");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b => {
                b.Property<Guid>("Id").HasColumnType("TEXT");
                b.Property<Guid>("AcanPersonelId").HasColumnType("TEXT");
                b.Property<string>("Aciklama").HasMaxLength(500).HasColumnType("TEXT");
                b.Property<long>("AcilisNakdi").HasColumnType("INTEGER");
                b.Property<DateTime>("AcilisZamani").HasColumnType("TEXT");
                b.Property<long>("BeklenenNakit").HasColumnType("INTEGER");
                b.Property<string>("Durum").IsRequired().HasMaxLength(32).HasColumnType("TEXT");
                // Nullable together with SayilanNakit, KapanisZamani and KapatanPersonelId. Only
                // BeklenenNakit and AcilisNakdi are always present.
                b.Property<long?>("Fark").HasColumnType("INTEGER");
                b.Property<DateTime>("GuncellemeZamani").HasColumnType("TEXT");
                b.Property<DateTime?>("KapanisZamani").HasColumnType("TEXT");
                b.Property<Guid?>("KapatanPersonelId").HasColumnType("TEXT");
                b.Property<Guid>("KasaId").HasColumnType("TEXT");
                b.Property<DateTime>("OlusturmaZamani").HasColumnType("TEXT");
                b.Property<long?>("SayilanNakit").HasColumnType("INTEGER");
                b.Property<bool>("Silindi").HasColumnType("INTEGER");
                b.Property<long>("Surum").IsConcurrencyToken().HasColumnType("INTEGER");
                b.HasKey("Id");
                b.HasIndex("AcanPersonelId");
                b.HasIndex("AcilisZamani");
                b.HasIndex("GuncellemeZamani");
                b.HasIndex("KapatanPersonelId");
                // At most one row per KasaId may have Durum equal to 'Acik' while not
                // soft-deleted, so a till can hold only one open shift at a time. Opening a second
                // one fails at the database, even if two terminals race past an application check.
                // The literal 'Acik' must match the exact text stored in Durum. Renaming that
                // state, or storing it in another form, silently disables the rule without any
                // error. Closed or soft-deleted shifts are outside the filter, so a till may keep
                // any number of them.
                b.HasIndex("KasaId").IsUnique().HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya").HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");
                // Shifts of one till by opening time. This composite index is kept separate from
                // the filtered unique index, which covers only open shifts.
                b.HasIndex("KasaId", "AcilisZamani");
                b.ToTable("Vardiyalar");
            });

            // The relationship section follows. Only the relations marked OnDelete(Cascade) remove
            // children when a parent row is physically deleted. Setting Silindi is an update, so
            // it never cascades, and children of a soft-deleted parent stay live.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AktifSepetTaslagi", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa").WithMany().HasForeignKey("KasaId").IsRequired();
                // The staff link on a draft is optional, so a draft can exist for a till with no
                // staff attached.
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel").WithMany().HasForeignKey("PersonelId");
                b.Navigation("Kasa");
                b.Navigation("Personel");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b => {
                // Deleting a purchase document row removes its lines with it.
                b.HasOne("VelnoZo.Data.Varliklar.AlisBelgesi", "AlisBelgesi").WithMany("Satirlar").HasForeignKey("AlisBelgesiId").OnDelete(DeleteBehavior.Cascade).IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun").WithMany().HasForeignKey("UrunId").IsRequired();
                b.Navigation("AlisBelgesi");
                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel").WithMany().HasForeignKey("PersonelId").IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Tedarikci", "Tedarikci").WithMany("AlisBelgeleri").HasForeignKey("TedarikciId").IsRequired();
                b.Navigation("Personel");
                b.Navigation("Tedarikci");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.BekleyenFis", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa").WithMany().HasForeignKey("KasaId").IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri").WithMany().HasForeignKey("MusteriId");
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel").WithMany().HasForeignKey("PersonelId").IsRequired();
                b.Navigation("Kasa");
                b.Navigation("Musteri");
                b.Navigation("Personel");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.CariHareket", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri").WithMany("CariHareketler").HasForeignKey("MusteriId").IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel").WithMany().HasForeignKey("PersonelId");
                b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis").WithMany().HasForeignKey("SatisId");
                b.Navigation("Musteri");
                b.Navigation("Personel");
                b.Navigation("Satis");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa").WithMany().HasForeignKey("KasaId");
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "OnaylayanPersonel").WithMany().HasForeignKey("OnaylayanPersonelId");
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel").WithMany().HasForeignKey("PersonelId");
                b.Navigation("Kasa");
                b.Navigation("OnaylayanPersonel");
                b.Navigation("Personel");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.FiyatGecmisi", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "DegistirenPersonel").WithMany().HasForeignKey("DegistirenPersonelId");
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun").WithMany("FiyatGecmisi").HasForeignKey("UrunId").IsRequired();
                b.Navigation("DegistirenPersonel");
                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KasaHareketi", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel").WithMany().HasForeignKey("PersonelId").IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya").WithMany("KasaHareketleri").HasForeignKey("VardiyaId").IsRequired();
                b.Navigation("Personel");
                b.Navigation("Vardiya");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori").WithMany("AltKategoriler").HasForeignKey("UstKategoriId");
                b.Navigation("UstKategori");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b => {
                // Deleting a sale row removes its payments. Returns pointing to it through
                // IadeKaynakSatisId are not in that cascade.
                b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis").WithMany("Odemeler").HasForeignKey("SatisId").OnDelete(DeleteBehavior.Cascade).IsRequired();
                b.Navigation("Satis");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol").WithMany("Personeller").HasForeignKey("RolId").IsRequired();
                b.Navigation("Rol");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol").WithMany("Yetkiler").HasForeignKey("RolId").OnDelete(DeleteBehavior.Cascade).IsRequired();
                b.Navigation("Rol");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b => {
                // This self-reference lets one sale have many returns through Iadeler.
                b.HasOne("VelnoZo.Data.Varliklar.Satis", "IadeKaynakSatis").WithMany("Iadeler").HasForeignKey("IadeKaynakSatisId");
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa").WithMany().HasForeignKey("KasaId").IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri").WithMany("Satislar").HasForeignKey("MusteriId");
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel").WithMany().HasForeignKey("PersonelId").IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya").WithMany("Satislar").HasForeignKey("VardiyaId").IsRequired();
                b.Navigation("IadeKaynakSatis");
                b.Navigation("Kasa");
                b.Navigation("Musteri");
                b.Navigation("Personel");
                b.Navigation("Vardiya");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b => {
                // A return line points to its source line in the same table. Deleting a sale
                // cascades to its own lines, while a return line in another sale may still
                // reference one of them.
                b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir").WithMany("IadeSatirlari").HasForeignKey("IadeKaynakSatirId");
                b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis").WithMany("Satirlar").HasForeignKey("SatisId").OnDelete(DeleteBehavior.Cascade).IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun").WithMany().HasForeignKey("UrunId").IsRequired();
                b.Navigation("IadeKaynakSatir");
                b.Navigation("Satis");
                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SayimSatiri", b => {
                // Deleting a count row removes its lines.
                b.HasOne("VelnoZo.Data.Varliklar.StokSayimi", "StokSayimi").WithMany("Satirlar").HasForeignKey("StokSayimiId").OnDelete(DeleteBehavior.Cascade).IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun").WithMany().HasForeignKey("UrunId").IsRequired();
                b.Navigation("StokSayimi");
                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa").WithMany().HasForeignKey("KasaId");
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel").WithMany().HasForeignKey("PersonelId");
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun").WithMany("StokHareketleri").HasForeignKey("UrunId").IsRequired();
                b.Navigation("Kasa");
                b.Navigation("Personel");
                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokSayimi", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel").WithMany().HasForeignKey("PersonelId").IsRequired();
                b.Navigation("Personel");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b => {
                b.HasOne("VelnoZo.Data.Varliklar.Birim", "Birim").WithMany().HasForeignKey("BirimId").IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Kategori", "Kategori").WithMany("Urunler").HasForeignKey("KategoriId");
                b.HasOne("VelnoZo.Data.Varliklar.KdvOrani", "KdvOrani").WithMany().HasForeignKey("KdvOraniId").IsRequired();
                b.Navigation("Birim");
                b.Navigation("Kategori");
                b.Navigation("KdvOrani");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunBarkodu", b => {
                // Deleting a product row removes its barcodes. Sale, purchase and count lines that
                // reference the product have no cascade configured here.
                b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun").WithMany("Barkodlar").HasForeignKey("UrunId").OnDelete(DeleteBehavior.Cascade).IsRequired();
                b.Navigation("Urun");
            });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b => {
                // A shift has two separate links to Personel, for the one who opened it (required)
                // and the one who closed it (optional).
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel").WithMany().HasForeignKey("AcanPersonelId").IsRequired();
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "KapatanPersonel").WithMany().HasForeignKey("KapatanPersonelId");
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa").WithMany("Vardiyalar").HasForeignKey("KasaId").IsRequired();
                b.Navigation("AcanPersonel");
                b.Navigation("KapatanPersonel");
                b.Navigation("Kasa");
            });

            // These blocks declare the collection side of relations already configured above, so
            // each navigation pair is known from both ends.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b => { b.Navigation("Satirlar"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kasa", b => { b.Navigation("Vardiyalar"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b => { b.Navigation("AltKategoriler"); b.Navigation("Urunler"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Musteri", b => { b.Navigation("CariHareketler"); b.Navigation("Satislar"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rol", b => { b.Navigation("Personeller"); b.Navigation("Yetkiler"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b => { b.Navigation("Iadeler"); b.Navigation("Odemeler"); b.Navigation("Satirlar"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b => { b.Navigation("IadeSatirlari"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokSayimi", b => { b.Navigation("Satirlar"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Tedarikci", b => { b.Navigation("AlisBelgeleri"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b => { b.Navigation("Barkodlar"); b.Navigation("FiyatGecmisi"); b.Navigation("StokHareketleri"); });
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b => { b.Navigation("KasaHareketleri"); b.Navigation("Satislar"); });
#pragma warning restore 612, 618
        }
    }
}
