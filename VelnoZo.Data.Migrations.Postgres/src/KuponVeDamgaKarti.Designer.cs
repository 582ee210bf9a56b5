using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class KuponVeDamgaKarti : Migration
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // The 63-character limit matches PostgreSQL's identifier length; names for tables,
            // columns and indexes that run longer are shortened so they fit.
            modelBuilder
                .HasAnnotation("ProductVersion", "10.0.15")
                .HasAnnotation("Relational:MaxIdentifierLength", 63);

            // Identity-by-default only applies to integer key columns. Every key in this model is
            // a uuid, so no column here becomes an identity.
            NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

            // An open bill (adisyon) for a table, together with its channel, delivery and payment
            // state. The items and payments below hang off it.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("uuid");

                    // Text limits are enforced by PostgreSQL itself. A longer value is rejected on
                    // save instead of being cut short, so the entity's own length checks must stay
                    // at or below these numbers.
                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // Npgsql maps timestamp with time zone to DateTime values of Kind Utc. Writing
                    // a Local or Unspecified value throws, so every time field on every entity
                    // must be set in UTC.
                    b.Property<DateTime>("AcilisZamani")
                        .HasColumnType("timestamp with time zone");

                    // State values are stored as text, not as numbers. Renaming a state value
                    // breaks existing rows and any index filter that compares against the literal
                    // text.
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

                    b.Property<DateTime?>("HesapIstendiZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kanal")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime?>("KapanisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("KapatanPersonelId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("KuryeId")
                        .HasColumnType("uuid");

                    b.Property<DateTime?>("KuryeyeVerilmeZamani")
                        .HasColumnType("timestamp with time zone");

                    // The table link is required, so every bill must point at a Masa row,
                    // whichever channel it comes from.
                    b.Property<Guid>("MasaId")
                        .HasColumnType("uuid");

                    b.Property<string>("MusteriAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<Guid?>("MusteriId")
                        .HasColumnType("uuid");

                    b.Property<string>("MusteriTakmaAdi")
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<string>("MusteriTelefon")
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");

                    // Amounts are whole-number bigints and no column here stores a fraction. The
                    // scale of an amount is fixed by the code that writes it, and every amount
                    // column must use the same scale for sums to be correct.
                    b.Property<long>("OdenenToplam")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("PaketDurumu")
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid?>("SatisId")
                        .HasColumnType("uuid");

                    // Rows are soft-deleted through this flag. Most unique indexes below ignore
                    // rows where it is set, which lets a deleted row's key value be reused.
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<int?>("SiparisNo")
                        .HasColumnType("integer");

                    // This is the optimistic concurrency token. Each update includes the old value
                    // in its WHERE clause, and if another writer changed it first, zero rows match
                    // and EF Core throws DbUpdateConcurrencyException. The value only protects the
                    // row if every update changes it.
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<DateTime?>("TeslimZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("TeslimatAdresi")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long>("Toplam")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    // Single-column indexes on foreign keys keep lookups from the parent side, and
                    // delete checks against the parent, from scanning this table.
                    b.HasIndex("AcanPersonelId");

                    // Each table carries an index on its update time, so rows changed after a
                    // given moment can be fetched without a full scan.
                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KuryeId");

                    // A table can have at most one open, undeleted bill at a time. Closed or
                    // deleted bills don't count, so the same table can build up any number of them
                    // in its history. The text 'Acik' must match the stored Durum value exactly,
                    // because PostgreSQL compares strings case-sensitively.
                    b.HasIndex("MasaId")
                        .IsUnique()
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    b.HasIndex("MusteriId");

                    // Durum comes first in this index, so it serves queries that filter on state
                    // and then sort or range by opening time. It does not help a query on opening
                    // time alone.
                    b.HasIndex("Durum", "AcilisZamani");

                    // Passing a null schema puts the table in the connection's default schema.
                    b.ToTable("Adisyonlar", (string)null);
                });

            // An item on a bill. Unit price, VAT rate, discounts and product name are copied onto
            // the item itself.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonKalemi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");

                    // The price is kept on the item, so later changes to the product's price don't
                    // alter items already on a bill.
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

                    // The campaign discount is stored separately from Indirim, so the two kinds of
                    // discount can be reported and reversed on their own.
                    b.Property<long>("KampanyaIndirimi")
                        .HasColumnType("bigint");

                    // This holds the rate as a plain integer, not a reference to a KdvOrani row,
                    // so changing or deleting a rate does not rewrite past items.
                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    b.Property<string>("Kurs")
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    // Together with MarsZamani, this holds whether the item is waiting to be sent
                    // on and when that happened.
                    b.Property<bool>("MarsBekliyor")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("MarsZamani")
                        .HasColumnType("timestamp with time zone");

                    // Quantity is a bigint even though units can be fractional (see
                    // Birim.OndalikliMi). Fractional quantities must therefore be scaled to whole
                    // numbers by the writing code.
                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    // Paid quantity is tracked apart from Miktar, so a bill can be settled item by
                    // item. Nothing in the schema stops it from exceeding Miktar.
                    b.Property<long>("OdenenMiktar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // The chosen options are kept as JSON text of at most 4000 characters. The
                    // database does not parse or validate this text.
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

                    // The product name is copied so the item still reads correctly after the
                    // product is renamed or deleted.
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

                    b.ToTable("AdisyonKalemleri", (string)null);
                });

            // A payment made against a bill, before or apart from the final sale record.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");

                    // Nullable, because only some payment kinds take in cash. Null means nothing
                    // was recorded, which is not the same as zero.
                    b.Property<long?>("AlinanNakit")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // This is a plain uuid with no relationship declared. The database does not
                    // check that the till exists.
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

                    // Marks payments made against specific items, not against the bill total.
                    b.Property<bool>("UrunBazli")
                        .HasColumnType("boolean");

                    // Nullable with no relationship declared, so a payment can be saved outside
                    // any shift and the value is never checked.
                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("AdisyonId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Zaman");

                    b.ToTable("AdisyonOdemeleri", (string)null);
                });

            // The cart in progress at a till, saved as JSON so it survives a restart.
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

                    // The cart is unbounded text with no length limit and no structure checked by
                    // the database.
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

                    // A till can have at most one undeleted draft cart. Saving a second one fails
                    // unless the first is soft-deleted or updated in place.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("PersonelId");

                    b.ToTable("AktifSepetTaslaklari", (string)null);
                });

            // One line of a purchase document from a supplier.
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

                    // The line total is stored, not computed, so it has to be kept in step with
                    // Miktar and BirimFiyat by the writing code.
                    b.Property<long>("SatirToplami")
                        .HasColumnType("bigint");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // No unique index covers line order within a document, so duplicate numbers
                    // are possible.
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

                    b.ToTable("AlisBelgeSatirlari", (string)null);
                });

            // The header of a purchase document from a supplier. Its totals are stored next to the
            // lines, not derived from them.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // AraToplam, KdvToplam and GenelToplam are independent columns. The database
                    // does not enforce that the subtotal plus VAT equals the grand total.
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

                    // The document number is unique per supplier among undeleted rows. Two
                    // suppliers may use the same number, and a deleted document frees its number.
                    b.HasIndex("TedarikciId", "BelgeNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("AlisBelgeleri", (string)null);
                });

            // A key/value setting.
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

                    // The value is unbounded text, and its format depends on the key.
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

                    // Only one undeleted setting may exist per key. Keys are compared
                    // case-sensitively.
                    b.HasIndex("Anahtar")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Ayarlar", (string)null);
                });

            // A bank account, used by business expenses.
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

                    // 34 characters fits the longest IBAN format. The column is nullable for
                    // accounts without one.
                    b.Property<string>("Iban")
                        .HasMaxLength(34)
                        .HasColumnType("character varying(34)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Three characters, which fits ISO 4217 currency codes.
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

                    b.ToTable("BankaHesaplari", (string)null);
                });

            // A receipt parked at a till, to be picked up again later.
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

                    // The total is stored next to the cart JSON. Nothing ties the two together, so
                    // they can drift apart.
                    b.Property<long>("ToplamTutar")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.ToTable("BekleyenFisler", (string)null);
                });

            // A unit of measure.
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

                    // When set, quantities in this unit may be fractional. Since every quantity
                    // column is a bigint, the fraction has to be scaled by the code.
                    b.Property<bool>("OndalikliMi")
                        .HasColumnType("boolean");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    // Unit names are unique among undeleted rows, compared case-sensitively.
                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Birimler", (string)null);
                });

            // A movement on a customer's running account.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.CariHareket", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // The customer is required here, unlike on most other movement tables.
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

                    // The sign convention for Tutar is not fixed by the schema. Tur has to be read
                    // together with the amount.
                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("SatisId");

                    b.HasIndex("VardiyaId");

                    // This composite index serves "movements of one customer in time order", which
                    // is the usual statement query.
                    b.HasIndex("MusteriId", "OlusturmaZamani");

                    b.ToTable("CariHareketler", (string)null);
                });

            // A stamp added to or taken from a customer's stamp card.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DamgaHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // The count is an integer with no check on its sign or range.
                    b.Property<int>("Adet")
                        .HasColumnType("integer");

                    b.Property<Guid>("DamgaKartiId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // MusteriId and SatisId have no relationships declared. The database won't
                    // reject a customer or sale id that does not exist.
                    b.Property<Guid>("MusteriId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("SatisId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("DamgaKartiId");

                    b.HasIndex("GuncellemeZamani");

                    // Customer first, then card. This serves per-customer card lookups, while the
                    // DamgaKartiId index above covers per-card queries.
                    b.HasIndex("MusteriId", "DamgaKartiId");

                    b.ToTable("DamgaHareketleri", (string)null);
                });

            // A stamp card definition: how many stamps earn a reward, optionally limited to a
            // product or a category.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DamgaKarti", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    // The stamp count needed for a reward. No check rules out zero or negative
                    // values.
                    b.Property<int>("GerekenDamga")
                        .HasColumnType("integer");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // KategoriId and UrunId are plain columns with no relationships declared. A
                    // deleted category or product leaves the card pointing at nothing.
                    b.Property<Guid?>("KategoriId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid?>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("DamgaKartlari", (string)null);
                });

            // An audit record of an operation, with old and new values as text.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // Old and new values are capped at 2000 characters each. A longer value is
                    // rejected, not truncated.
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

                    // VarlikTuru and VarlikId name the affected row without a foreign key, so one
                    // table can reference records of any type.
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

                    // Serves "all records of one kind in time order". The OlusturmaZamani index
                    // above covers time-only queries.
                    b.HasIndex("Islem", "OlusturmaZamani");

                    b.ToTable("DenetimKayitlari", (string)null);
                });

            // An exchange rate per currency code.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DovizKuru", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // When set, the rate is fixed by hand. The flag lets automatic updates know to
                    // leave the row alone.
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

                    // The rate is a bigint, so it carries a fixed-point scale set by the writing
                    // code.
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

                    // At most one undeleted rate per currency code. A new rate for the same code
                    // must update the row or soft-delete the old one first.
                    b.HasIndex("Kod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("DovizKurlari", (string)null);
                });

            // The e-document send queue, holding one entry per sale.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.EBelgeKuyrugu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("BelgeTuru")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // The retry counter. Together with SonDenemeZamani and SonHata it records the
                    // outcome of the latest attempt.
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

                    // This unique index has no soft-delete filter. Even a deleted queue entry
                    // blocks a second entry for the same sale.
                    b.HasIndex("SatisId")
                        .IsUnique();

                    // Serves "pending items, oldest first" scans by state and creation time.
                    b.HasIndex("Durum", "OlusturmaZamani");

                    b.ToTable("EBelgeKuyrugu", (string)null);
                });

            // An incoming e-invoice, optionally linked to a purchase document.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFatura", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // This is a plain uuid with no relationship declared, so the purchase document
                    // it names is not checked.
                    b.Property<Guid?>("AlisBelgesiId")
                        .HasColumnType("uuid");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // The invoice's ETTN is stored as text here. On Satis, Ettn is a uuid column
                    // instead.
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

                    // Eleven characters is enough for both a 10-digit tax number and an 11-digit
                    // identity number.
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

                    // The same ETTN can't appear twice among undeleted invoices, so importing the
                    // same invoice again fails until the earlier row is soft-deleted.
                    b.HasIndex("Ettn")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("EFaturalar", (string)null);
                });

            // A line of an incoming e-invoice.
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

                    // Nullable, because an invoice line may not yet be matched to a product. No
                    // relationship is declared, so the value is not checked.
                    b.Property<Guid?>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("EFaturaId");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("EFaturaKalemleri", (string)null);
                });

            // A record of a price change for a product.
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

                    // Tur tells which price changed. EskiFiyat and YeniFiyat hold the before and
                    // after values.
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

                    // Serves a product's price history in time order.
                    b.HasIndex("UrunId", "OlusturmaZamani");

                    b.ToTable("FiyatGecmisleri", (string)null);
                });

            // A business expense, optionally paid from a bank account.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // Unlike most descriptions here, this one is required.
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

                    b.ToTable("IsletmeGiderleri", (string)null);
                });

            // A campaign definition, with its time windows, weekdays and buy/pay counts.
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

                    // AlAdet and OdeAdet hold the buy and pay counts for offers such as buying 3
                    // and paying for 2. EsikAdet and Deger hold the threshold and amount for other
                    // kinds, and Tur decides which of these apply.
                    b.Property<int>("AlAdet")
                        .HasColumnType("integer");

                    // A daily window in minutes after midnight, so 0 to 1439 covers a full day.
                    // Both ends are nullable for campaigns that run all day. The schema does not
                    // check the range.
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

                    // The weekdays are packed into one integer. The meaning of each bit is set by
                    // the code, not the schema.
                    b.Property<int>("Gunler")
                        .HasColumnType("integer");

                    b.Property<Guid?>("KategoriId")
                        .HasColumnType("uuid");

                    b.Property<int>("OdeAdet")
                        .HasColumnType("integer");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Orders campaigns when more than one applies. No uniqueness is enforced, so
                    // ties are possible.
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

                    // Indexes the active flag so the live campaigns can be picked out quickly.
                    b.HasIndex("Aktif");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Kampanyalar", (string)null);
                });

            // A till (cash register).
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

                    // The last receipt sequence used at this till. Surum guards concurrent
                    // increments, so two writers that read the same value can't both save.
                    b.Property<long>("SonFisSirasi")
                        .HasColumnType("bigint");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Till codes are unique among undeleted tills.
                    b.HasIndex("KasaKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Kasalar", (string)null);
                });

            // A cash movement in or out of a shift's drawer.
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

                    // Every cash movement must belong to a shift, unlike sales-side payments where
                    // the shift is optional.
                    b.Property<Guid>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    b.ToTable("KasaHareketleri", (string)null);
                });

            // A product category, which may sit under a parent category.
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

                    // Eight characters fits a short icon code or a few emoji code points.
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

                    // Nine characters fits a hex color such as #RRGGBBAA.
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

                    // A null parent marks a top-level category. The schema does not prevent
                    // cycles.
                    b.Property<Guid?>("UstKategoriId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UstKategoriId");

                    b.ToTable("Kategoriler", (string)null);
                });

            // Places a product on a category's menu, in a set order.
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

                    // A product appears at most once on a category's menu among undeleted rows.
                    b.HasIndex("KategoriId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("KategoriMenuUrunleri", (string)null);
                });

            // A VAT rate that products refer to.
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

                    // The rate is stored as an integer, so a fractional rate must be scaled by the
                    // code.
                    b.Property<int>("Oran")
                        .HasColumnType("integer");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("KdvOranlari", (string)null);
                });

            // A discount coupon with its limits and validity window.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kupon", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    // The minimum cart amount and the discount cap share the integer amount scale
                    // used elsewhere. What zero means for them is decided by the code.
                    b.Property<long>("AsgariSepet")
                        .HasColumnType("bigint");

                    b.Property<long>("AzamiIndirim")
                        .HasColumnType("bigint");

                    b.Property<long>("Deger")
                        .HasColumnType("bigint");

                    b.Property<DateTime?>("GecerlilikBaslangic")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("GecerlilikBitis")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kod")
                        .IsRequired()
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");

                    // KullanimSiniri caps total uses. Only the code enforces it, counting rows in
                    // KuponKullanimlari, so two sales at once can go past the limit.
                    b.Property<int>("KullanimSiniri")
                        .HasColumnType("integer");

                    // When set, each customer may use the coupon once. This is enforced in code,
                    // with the (KuponId, MusteriId) index on usages serving the check. That index
                    // is not unique, and a null customer escapes the check.
                    b.Property<bool>("MusteriBasinaTek")
                        .HasColumnType("boolean");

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

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Coupon codes are unique among undeleted coupons. PostgreSQL compares them
                    // case-sensitively, so "ABC" and "abc" can both exist.
                    b.HasIndex("Kod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Kuponlar", (string)null);
                });

            // Records one use of a coupon on a sale.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.KuponKullanimi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("Indirim")
                        .HasColumnType("bigint");

                    b.Property<Guid>("KuponId")
                        .HasColumnType("uuid");

                    // Nullable for anonymous sales. No relationship is declared for MusteriId or
                    // SatisId, so neither is checked against its table.
                    b.Property<Guid?>("MusteriId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("SatisId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("SatisId");

                    b.HasIndex("KuponId", "MusteriId");

                    b.ToTable("KuponKullanimlari", (string)null);
                });

            // A courier for delivery orders.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kurye", b =>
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

                    b.Property<string>("Telefon")
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Kuryeler", (string)null);
                });

            // A product brand.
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

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Markalar", (string)null);
                });

            // A restaurant table.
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

                    // Marks a virtual table, i.e. a Masa row that does not stand for a physical
                    // table.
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

                    // Table numbers are unique among undeleted tables across all areas, not per
                    // area.
                    b.HasIndex("No")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Masalar", (string)null);
                });

            // A seating area that groups tables.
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

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("MasaAlanlari", (string)null);
                });

            // A customer, with account balance, credit limit and loyalty points.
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

                    // The running balance is stored on the customer row. It has to be kept in step
                    // with CariHareketler by the code, and Surum guards concurrent changes.
                    b.Property<long>("Bakiye")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Notlar")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // The points balance. It must match the sum of PuanHareketleri, and nothing in
                    // the schema enforces that.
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

                    // The credit limit is in the same integer amount scale as Bakiye. The schema
                    // does not enforce it.
                    b.Property<long>("VeresiyeLimiti")
                        .HasColumnType("bigint");

                    b.Property<string>("VknTckn")
                        .HasMaxLength(11)
                        .HasColumnType("character varying(11)");

                    b.HasKey("Id");

                    b.HasIndex("Ad");

                    b.HasIndex("GuncellemeZamani");

                    // Phone is indexed but not unique, so two customers can share a number.
                    b.HasIndex("Telefon");

                    b.ToTable("Musteriler", (string)null);
                });

            // A saved delivery address for a customer.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.MusteriAdresi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Adres")
                        .IsRequired()
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<string>("Baslik")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("MusteriId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // Nullable until the address is first used. It can be used to list the most
                    // recent addresses first.
                    b.Property<DateTime?>("SonKullanim")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Tarif")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("MusteriId");

                    b.ToTable("MusteriAdresleri", (string)null);
                });

            // A kitchen ticket, with or without a link to a bill.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.MutfakFisi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // Nullable with no relationship declared, so tickets for orders without a bill
                    // can exist, and the link is never checked.
                    b.Property<Guid?>("AdisyonId")
                        .HasColumnType("uuid");

                    b.Property<string>("Baslik")
                        .IsRequired()
                        .HasMaxLength(120)
                        .HasColumnType("character varying(120)");

                    b.Property<string>("Bolum")
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("GelisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("HazirZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kanal")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid?>("KasaId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("PersonelAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<string>("SiparisNotu")
                        .HasMaxLength(300)
                        .HasColumnType("character varying(300)");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("AdisyonId");

                    b.HasIndex("GuncellemeZamani");

                    // Serves the kitchen queue: tickets in one state, ordered by arrival time.
                    b.HasIndex("Durum", "GelisZamani");

                    b.ToTable("MutfakFisleri", (string)null);
                });

            // One item on a kitchen ticket.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.MutfakFisiKalemi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Hazir")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("HazirZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kurs")
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<Guid>("MutfakFisiId")
                        .HasColumnType("uuid");

                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // The fractional-unit flag is copied onto the ticket item so the kitchen can
                    // show quantities correctly without loading the product.
                    b.Property<bool>("OndalikliMi")
                        .HasColumnType("boolean");

                    b.Property<string>("Ozellikler")
                        .HasMaxLength(1000)
                        .HasColumnType("character varying(1000)");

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

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("MutfakFisiId");

                    b.ToTable("MutfakFisiKalemleri", (string)null);
                });

            // A payment on a finished sale.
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

                    // Points at a custom payment type. No relationship is declared, so a deleted
                    // type leaves this id unresolved.
                    b.Property<Guid?>("OzelOdemeTuruId")
                        .HasColumnType("uuid");

                    // Change given is stored, not computed from AlinanNakit minus Tutar, so the
                    // two must be kept consistent by the writer.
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

                    b.ToTable("Odemeler", (string)null);
                });

            // A custom payment type set up by the business.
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

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("OzelOdemeTurleri", (string)null);
                });

            // A reusable options template that products can share.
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

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("OzellikSablonlari", (string)null);
                });

            // A staff member who logs in with a PIN.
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

                    b.Property<bool>("PinDegistirilmeli")
                        .HasColumnType("boolean");

                    // Only a hash of the PIN is kept. 256 characters leaves room for a hash
                    // together with its salt and parameters.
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

                    // User codes are unique among undeleted staff, so a deleted user's code can be
                    // given to someone else.
                    b.HasIndex("KullaniciKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("RolId");

                    b.ToTable("Personeller", (string)null);
                });

            // An order received from an outside ordering platform.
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

                    // The order lines are kept as raw JSON text, exactly as received, until the
                    // order is accepted.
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

                    // This unique index has no soft-delete filter. The same external order from
                    // the same platform can never be stored twice, even after deletion, so
                    // repeated deliveries of an order fail on insert.
                    b.HasIndex("Platform", "DisSiparisNo")
                        .IsUnique();

                    b.ToTable("PlatformSiparisleri", (string)null);
                });

            // A loyalty points movement for a customer.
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

                    // Signed point change. Tur explains the reason for it.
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

                    // Serves a customer's points history in time order.
                    b.HasIndex("MusteriId", "Zaman");

                    b.ToTable("PuanHareketleri", (string)null);
                });

            // A table reservation.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rezervasyon", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<int>("KisiSayisi")
                        .HasColumnType("integer");

                    // Nullable, so a reservation can be taken before a table is assigned. The
                    // SetNull delete rule below also clears it when the table is removed.
                    b.Property<Guid?>("MasaId")
                        .HasColumnType("uuid");

                    b.Property<string>("MusteriAdi")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<string>("Telefon")
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");

                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("MasaId");

                    b.HasIndex("Durum", "Zaman");

                    b.ToTable("Rezervasyonlar", (string)null);
                });

            // A staff role.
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

                    // The maximum discount percentage this role may give, stored as an integer.
                    // The limit is enforced by the code.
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

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Roller", (string)null);
                });

            // Grants one permission to a role.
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

                    // A role can hold each permission once among undeleted rows.
                    b.HasIndex("RolId", "Yetki")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("RolYetkileri", (string)null);
                });

            // A finished sale or return receipt.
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

                    // Nullable until an e-document id is assigned. It is stored as uuid here,
                    // while EFatura stores its Ettn as text.
                    b.Property<Guid?>("Ettn")
                        .HasColumnType("uuid");

                    // The receipt number is globally unique with no soft-delete filter, so a
                    // deleted sale keeps its number forever.
                    b.Property<string>("FisNo")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("GenelToplam")
                        .HasColumnType("bigint");

                    // The tax authority reporting state is required. A new sale must be given an
                    // initial value and can't be left null.
                    b.Property<string>("GibDurumu")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Points back to the sale this one returns. Null for ordinary sales.
                    b.Property<Guid?>("IadeKaynakSatisId")
                        .HasColumnType("uuid");

                    // The order of this return among the returns of one source sale, such as 1, 2,
                    // 3.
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

                    // Each source sale has at most one return per sequence number. PostgreSQL
                    // treats NULLs as distinct, so ordinary sales with null values never collide
                    // here.
                    b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                        .IsUnique();

                    b.ToTable("Satislar", (string)null);
                });

            // A line of a sale, with its price, cost, VAT and discounts.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<long>("BirimFiyat")
                        .HasColumnType("bigint");

                    // The unit cost at the time of sale is kept, so profit figures don't change
                    // when the average cost moves later.
                    b.Property<long>("BirimMaliyet")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // On a return line, this points to the original line being returned. Several
                    // return lines can point to one original.
                    b.Property<Guid?>("IadeKaynakSatirId")
                        .HasColumnType("uuid");

                    b.Property<string>("KampanyaAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<long>("KampanyaIndirimi")
                        .HasColumnType("bigint");

                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    // VAT is stored per line, not recomputed from KdvOrani, so totals match the
                    // printed receipt.
                    b.Property<long>("KdvTutari")
                        .HasColumnType("bigint");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    // The barcode as scanned, kept even when it differs from the product's main
                    // barcode.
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

                    // Line numbers are unique within a sale among undeleted lines.
                    b.HasIndex("SatisId", "SiraNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SatisSatirlari", (string)null);
                });

            // One product's line in a stock count.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SayimSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Counted and system quantities are both kept. The difference is the
                    // adjustment, for example system 10 against counted 8 gives minus 2.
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

                    // A product appears at most once per count among undeleted lines.
                    b.HasIndex("StokSayimiId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SayimSatirlari", (string)null);
                });

            // A stock movement for a product.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // Nullable, because only some movement kinds carry a cost.
                    b.Property<long?>("BirimMaliyet")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("KasaId")
                        .HasColumnType("uuid");

                    // KaynakBelgeTuru and KaynakBelgeId name the source document without a foreign
                    // key, so one column pair can point at any kind of document.
                    b.Property<Guid?>("KaynakBelgeId")
                        .HasColumnType("uuid");

                    b.Property<string>("KaynakBelgeTuru")
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // The quantity is signed by convention of Tur, and it shares the integer
                    // quantity scale used elsewhere.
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

                    // The document type comes first, so this index finds all movements of one
                    // source document.
                    b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

                    // Serves a product's stock history in date order.
                    b.HasIndex("UrunId", "Tarih");

                    b.ToTable("StokHareketleri", (string)null);
                });

            // A stock count session.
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

                    b.ToTable("StokSayimlari", (string)null);
                });

            // A supplier.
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

                    b.ToTable("Tedarikciler", (string)null);
                });

            // A movement on a supplier's account: a purchase or a payment.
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

                    // Links to the cash movement when the supplier was paid from the drawer.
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

                    // A purchase document can back at most one undeleted supplier movement, which
                    // stops the same document from being booked twice. Movements with no document
                    // are not limited.
                    b.HasIndex("AlisBelgesiId")
                        .IsUnique()
                        .HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaHareketiId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    // Serves a supplier's account statement in time order.
                    b.HasIndex("TedarikciId", "OlusturmaZamani");

                    b.ToTable("TedarikciHareketleri", (string)null);
                });

            // A product, together with its stock, pricing, menu display and scale settings.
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

                    // Allergen and diet flags are bitmasks packed into integers. Their bit
                    // meanings live in the code.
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

                    // Nine characters fits a hex color such as #RRGGBBAA.
                    b.Property<string>("KafeKartRengi")
                        .HasMaxLength(9)
                        .HasColumnType("character varying(9)");

                    // A second category used only for the café layout, separate from the main
                    // KategoriId.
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

                    b.Property<string>("Kurs")
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    b.Property<Guid?>("MarkaId")
                        .HasColumnType("uuid");

                    // The stock on hand is stored on the row. It has to agree with the sum of
                    // StokHareketleri, and Surum guards concurrent updates.
                    b.Property<long>("MevcutStok")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // A running average cost in the integer amount scale. It is updated by the
                    // code as stock comes in.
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

                    // Sets how recipe ingredients affect stock when this product sells. It is a
                    // required text value.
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

                    // When set, the sale price is taken as excluding VAT instead of including it.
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

                    // SKUs are unique only when set and not deleted, so many products can have no
                    // SKU at all.
                    b.HasIndex("Sku")
                        .IsUnique()
                        .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

                    // Scale product codes follow the same rule: unique when present, ignored when
                    // null or deleted.
                    b.HasIndex("TeraziUrunKodu")
                        .IsUnique()
                        .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

                    b.ToTable("Urunler", (string)null);
                });

            // An extra barcode for a product, optionally with its own multiplier and price.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunBarkodu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Barkod")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    // The quantity one scan of this barcode stands for, such as a multipack.
                    b.Property<long>("Carpan")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Nullable. When null, the product's own price applies to this barcode.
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

                    // A barcode maps to one product among undeleted rows. Scanning it can't be
                    // ambiguous.
                    b.HasIndex("Barkod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("UrunBarkodlari", (string)null);
                });

            // The stored image of a product.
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

                    // The image bytes are kept inline in the row.
                    b.Property<byte[]>("Veri")
                        .IsRequired()
                        .HasColumnType("bytea");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // A product has at most one undeleted image.
                    b.HasIndex("UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunGorselleri", (string)null);
                });

            // One selectable option, belonging either to a template or to a product.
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

                    b.Property<bool>("Malzemesiz")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // A portion multiplier applied when the option is chosen, stored as an
                    // integer.
                    b.Property<int>("PorsiyonKatsayisi")
                        .HasColumnType("integer");

                    // SablonId and UrunId are both nullable. Nothing in the schema requires
                    // exactly one of them to be set.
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

                    b.ToTable("UrunOzellikleri", (string)null);
                });

            // Selection rules for a named option group on a product.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzellikGrubu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // EnAz and EnCok bound how many options may be picked from the group. The
                    // schema does not check that EnAz is at most EnCok.
                    b.Property<int>("EnAz")
                        .HasColumnType("integer");

                    b.Property<int>("EnCok")
                        .HasColumnType("integer");

                    b.Property<string>("GrupAdi")
                        .IsRequired()
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // A product has one undeleted rule row per group name.
                    b.HasIndex("UrunId", "GrupAdi")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunOzellikGruplari", (string)null);
                });

            // One ingredient of a product's recipe.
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

                    // An ingredient appears once per product among undeleted rows. Nothing
                    // prevents a product from listing itself.
                    b.HasIndex("UrunId", "MalzemeUrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunReceteleri", (string)null);
                });

            // A cash shift on a till, from opening to closing with the counted cash.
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

                    // BeklenenNakit is the expected cash. Fark is filled on close, for example
                    // counted 950 against expected 1000 gives minus 50, and it stays null while
                    // the shift is open.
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

                    // A breakdown of the count as text, capped at 400 characters.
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

                    // Serves a till's shifts in opening order. It can't take the place of the
                    // filtered unique index that follows.
                    b.HasIndex("KasaId", "AcilisZamani");

                    // A till can have at most one open, undeleted shift. This index names itself
                    // explicitly because it shares its column with the composite index above. The
                    // 'Acik' literal must match the stored state exactly.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    b.ToTable("Vardiyalar", (string)null);
                });

            // A print job in the print queue.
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

                    // Marks jobs that went out through the backup printer instead of the main
                    // target.
                    b.Property<bool>("YedekKullanildi")
                        .HasColumnType("boolean");

                    // The print payload, unbounded and required.
                    b.Property<string>("Yuk")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Serves queue scans by state in creation order.
                    b.HasIndex("Durum", "OlusturmaZamani");

                    b.ToTable("YazdirmaIsleri", (string)null);
                });

            // Relationships are declared in a second pass, after every entity and its columns
            // exist.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    // Restrict blocks deleting a staff member, courier or table while any bill
                    // still refers to it. Soft-deleting them is unaffected.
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
                    // Deleting a bill row physically also deletes its items. Setting the Silindi
                    // flag does not cascade.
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
                    // Deleting a bill row physically also deletes its payments.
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.DamgaHareketi", b =>
                {
                    // Restrict keeps a stamp card from being physically deleted while any movement
                    // refers to it.
                    b.HasOne("VelnoZo.Data.Varliklar.DamgaKarti", "DamgaKarti")
                        .WithMany()
                        .HasForeignKey("DamgaKartiId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("DamgaKarti");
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
                    // A self-reference that builds the category tree. Deleting a parent that still
                    // has children is not cascaded here.
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori")
                        .WithMany("AltKategoriler")
                        .HasForeignKey("UstKategoriId");

                    b.Navigation("UstKategori");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KategoriMenuUrunu", b =>
                {
                    // Deleting either the category or the product removes its menu placements.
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KuponKullanimi", b =>
                {
                    // Restrict keeps a coupon with recorded uses from being physically deleted.
                    b.HasOne("VelnoZo.Data.Varliklar.Kupon", "Kupon")
                        .WithMany()
                        .HasForeignKey("KuponId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Kupon");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Masa", b =>
                {
                    // Deleting an area sets the area of its tables to null, and the tables remain.
                    b.HasOne("VelnoZo.Data.Varliklar.MasaAlani", "Alan")
                        .WithMany("Masalar")
                        .HasForeignKey("AlanId")
                        .OnDelete(DeleteBehavior.SetNull);

                    b.Navigation("Alan");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.MusteriAdresi", b =>
                {
                    // Deleting a customer row physically removes their saved addresses.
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
                    // Restrict keeps a customer with points history from being physically deleted.
                    b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                        .WithMany()
                        .HasForeignKey("MusteriId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Musteri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rezervasyon", b =>
                {
                    // Deleting a table sets the table on its reservations to null, and the
                    // reservations remain.
                    b.HasOne("VelnoZo.Data.Varliklar.Masa", "Masa")
                        .WithMany()
                        .HasForeignKey("MasaId")
                        .OnDelete(DeleteBehavior.SetNull);

                    b.Navigation("Masa");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
                {
                    // Deleting a role removes its permissions. Staff still on the role are not
                    // cascaded.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Yetkiler")
                        .HasForeignKey("RolId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    // A self-reference from a return to its source sale, also readable from the
                    // source side as Iadeler.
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
                    // A self-reference from a return line to the original line.
                    b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir")
                        .WithMany("IadeSatirlari")
                        .HasForeignKey("IadeKaynakSatirId");

                    // Deleting a sale row physically also removes its lines.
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
                    // Deleting a template or a product removes its options. Both links are
                    // optional, so an option with neither is allowed.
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
                    // Deleting a product removes its option group rules.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany()
                        .HasForeignKey("UrunId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunRecetesi", b =>
                {
                    // Two separate links to Urun: MalzemeUrun is the ingredient and Urun is the
                    // dish.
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

            // The collection sides of the relationships declared above.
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
