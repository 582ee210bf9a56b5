/*
 * Describes, as EF Core metadata, the PostgreSQL schema that exists once the SadakatPuani
 * migration has run, so EF can compare it with later models and know which tables, columns,
 * indexes and foreign keys are already there. BuildTargetModel makes three passes over the same
 * ModelBuilder: first each entity's columns, primary key, indexes and table name, then each
 * foreign-key relationship with its delete behavior and navigation names, and last the collection
 * navigations on the principal side. Entities are named by string rather than by CLR type, so this
 * description does not change if the classes change later. Every table has a uuid Id, creation and
 * update timestamps, a Silindi flag that many unique indexes filter on, and a Surum concurrency
 * token.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional
#nullable disable

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using VelnoZo.Data;

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class SadakatPuani : Migration
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // ProductVersion records the EF Core version that wrote this model.
            // MaxIdentifierLength 63 matches PostgreSQL's identifier limit, so EF shortens any
            // table, index or constraint name it builds that would be longer than 63 characters,
            // rather than letting the server cut it off silently and possibly make two names
            // collide.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.34")
                .HasAnnotation("Relational:MaxIdentifierLength", 63);

            // Npgsql's identity-by-default strategy only affects integer key columns that EF
            // generates values for. Every key in this model is a uuid Id with no value generation
            // declared, so no identity column comes from this call here; it only matters if a
            // numeric generated key is added later.
            NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

            // First pass for Adisyonlar. Each row points at one Masa and at the Personel in
            // AcanPersonelId, keeps its own running totals as integers, and the filtered index
            // further down allows at most one open, non-deleted row per MasaId.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    // No value generation is declared for Id, so EF does not create it: the code
                    // that adds a row must assign the Guid before SaveChanges, and inserting a
                    // second row with an Id already in the table fails on the primary key.
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // Required uuid; the relationship pass below ties it to Personel with
                    // Restrict, and the index further down serves that join and the foreign-key
                    // check.
                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("uuid");

                    // Without IsRequired the column is nullable. PostgreSQL rejects, rather than
                    // truncates, a string longer than 500 characters, so an over-long value makes
                    // SaveChanges fail with a database error instead of being shortened.
                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // Npgsql maps DateTime to timestamp with time zone; with its default settings
                    // it only accepts DateTime values of kind Utc for such columns and returns
                    // them as Utc, so local times must be converted before they are saved.
                    b.Property<DateTime>("AcilisZamani")
                        .HasColumnType("timestamp with time zone");

                    // Required and stored as text of up to 32 characters. The filtered unique
                    // index below compares this column with the literal 'Acik', so the
                    // one-open-row rule only holds for rows whose stored Durum is spelled exactly
                    // that way; any other spelling is outside the index.
                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // Set by the writing code on each change; nothing in the schema updates it
                    // automatically, and the index on it relies on it being kept current.
                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Required text; PostgreSQL does not restrict which values appear here beyond
                    // the 32-character limit.
                    b.Property<string>("Kanal")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // Nullable, unlike AcilisZamani, so a row can exist with an opening time and
                    // no closing time; the database does not check that KapanisZamani comes after
                    // AcilisZamani.
                    b.Property<DateTime?>("KapanisZamani")
                        .HasColumnType("timestamp with time zone");

                    // Nullable and not part of any relationship in this model, so the database
                    // does not check that the value matches a Personel row.
                    b.Property<Guid?>("KapatanPersonelId")
                        .HasColumnType("uuid");

                    // Required; every row belongs to exactly one Masa, enforced by the Restrict
                    // relationship in the second pass.
                    b.Property<Guid>("MasaId")
                        .HasColumnType("uuid");

                    b.Property<string>("MusteriAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    // Only 30 characters and nullable; no index covers it, so searching by this
                    // column scans the table.
                    b.Property<string>("MusteriTelefon")
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");

                    // Money-like amounts here are bigint, so only whole numbers are stored and any
                    // fraction must be scaled by the code that writes them. The database does not
                    // check that OdenenToplam stays at or below Toplam, or that either is
                    // non-negative.
                    b.Property<long>("OdenenToplam")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Nullable uuid with no relationship and no index in this model, so the
                    // database accepts any value here without checking it against Satislar.
                    b.Property<Guid?>("SatisId")
                        .HasColumnType("uuid");

                    // Rows are soft-deleted by setting this flag; the row stays in the table, so
                    // foreign keys and cascades still see it, and only the filtered indexes treat
                    // it as gone.
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // Nullable int; no unique index covers it, so two rows can carry the same
                    // SiparisNo.
                    b.Property<int?>("SiparisNo")
                        .HasColumnType("integer");

                    // As a concurrency token, the original Surum is added to the WHERE clause of
                    // each UPDATE and DELETE EF sends; if another writer has changed Surum first,
                    // no row matches and SaveChanges throws DbUpdateConcurrencyException. Nothing
                    // here generates a new value, so the writing code must change Surum itself,
                    // for example from 4 to 5, or concurrent edits go unnoticed.
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    // Stored as a plain number; the database does not compute it from the
                    // AdisyonKalemleri rows, so keeping it in step with them is up to the writing
                    // code.
                    b.Property<long>("Toplam")
                        .HasColumnType("bigint");

                    // Single-column primary key on the uuid Id, the same shape as every other
                    // table in this model.
                    b.HasKey("Id");

                    // PostgreSQL does not index foreign-key columns by itself; this index speeds
                    // joins to Personel and the lookup the server makes when a Personel row is
                    // deleted and it must look for referencing rows.
                    b.HasIndex("AcanPersonelId");

                    // Each entity in this model indexes GuncellemeZamani, so a query such as WHERE
                    // "GuncellemeZamani" > t can read only the rows changed after t through an
                    // index range scan instead of a full scan.
                    b.HasIndex("GuncellemeZamani");

                    // Partial unique index: only rows with Durum = 'Acik' and Silindi false are in
                    // it. Example: with one open row for table M, inserting a second open row for
                    // M fails with a unique violation, while closed or soft-deleted rows for M,
                    // any number of them, are allowed because they fall outside the filter.
                    b.HasIndex("MasaId")
                        .IsUnique()
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    // Composite index with Durum first: it serves WHERE Durum = x and WHERE Durum
                    // = x AND AcilisZamani in a range, but a filter on AcilisZamani alone cannot
                    // use it as a leading key.
                    b.HasIndex("Durum", "AcilisZamani");

                    // Table names are plural forms set explicitly, so renaming the entity class
                    // would not rename the table.
                    b.ToTable("Adisyonlar");
                });

            // Line rows of an Adisyon. Each references its Adisyon, the adding Personel and an
            // Urun, and also stores UrunAdi and its own price, discount and VAT fields, so the row
            // keeps these values even if the Urun row is changed later.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonKalemi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");

                    // Whole-number bigint; the database places no sign or range check on prices or
                    // discounts.
                    b.Property<long>("BirimFiyat")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("EklenmeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("EkleyenPersonelId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Ikram and IkramSebebi are independent columns: nothing in the schema
                    // requires a reason when the flag is true, or clears the reason when it is
                    // false.
                    b.Property<bool>("Ikram")
                        .HasColumnType("boolean");

                    b.Property<string>("IkramSebebi")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    // Indirim and KampanyaIndirimi are stored side by side as separate amounts;
                    // the database does not combine them into Tutar.
                    b.Property<long>("Indirim")
                        .HasColumnType("bigint");

                    b.Property<string>("IptalSebebi")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    // KampanyaAdi is a copy of a name stored in the row, while KampanyaId below
                    // has no relationship, so neither is checked against Kampanyalar.
                    b.Property<string>("KampanyaAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<Guid?>("KampanyaId")
                        .HasColumnType("uuid");

                    b.Property<long>("KampanyaIndirimi")
                        .HasColumnType("bigint");

                    // Stored as an int in this row, with no relationship to the KdvOranlari table,
                    // so a later change to a KdvOrani row leaves existing lines unchanged.
                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    // Quantities are bigint too, so any fractional quantity must be scaled by the
                    // writing code; the database allows zero and negative values.
                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    // Kept separately from Miktar; the database does not check that OdenenMiktar
                    // stays within Miktar.
                    b.Property<long>("OdenenMiktar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Declared as character varying(4000), not json or jsonb, so PostgreSQL stores
                    // whatever string it is given without checking that it is valid JSON, and
                    // rejects anything longer than 4000 characters.
                    b.Property<string>("OzelliklerJson")
                        .HasMaxLength(4000)
                        .HasColumnType("character varying(4000)");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    // Stored, not computed: the database does not derive Tutar from BirimFiyat,
                    // Miktar and the discount columns, so the writing code must keep them
                    // consistent.
                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    // Required copy of the product name, capped at 200 characters; an empty string
                    // still satisfies NOT NULL.
                    b.Property<string>("UrunAdi")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // Serves loading all lines of one Adisyon and the cascade delete that removes
                    // them when the Adisyon row is deleted.
                    b.HasIndex("AdisyonId");

                    b.HasIndex("EkleyenPersonelId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("AdisyonKalemleri");
                });

            // Payments recorded against an Adisyon. Each row references its Adisyon, which deletes
            // it by cascade, and a Personel, which cannot be deleted while such rows exist.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");

                    // Nullable bigint: a payment row may carry no AlinanNakit value at all, which
                    // is distinct from zero.
                    b.Property<long?>("AlinanNakit")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // KasaId and VardiyaId have no relationships in this model, so the database
                    // does not check them against Kasalar or Vardiyalar, and KasaId has no index.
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

                    // Required text up to 32 characters; the set of allowed values is not
                    // constrained in the schema.
                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    // A plain flag; no other column in this table depends on it at the database
                    // level.
                    b.Property<bool>("UrunBazli")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    // Zaman is a separate timestamp from OlusturmaZamani and has its own index
                    // below, so time-range queries on payments should filter on Zaman to use it.
                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("AdisyonId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Zaman");

                    b.ToTable("AdisyonOdemeleri");
                });

            // Draft rows keyed by KasaId: the filtered unique index allows at most one non-deleted
            // row per Kasa, and SepetJson keeps the whole draft as one text value.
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

                    // Nullable, so a draft can exist without a Personel; the optional relationship
                    // below lets EF set it to null on tracked rows when that Personel is deleted.
                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");

                    // text has no length limit, unlike the varchar columns elsewhere; IsRequired
                    // makes it NOT NULL, though an empty string is still accepted.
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

                    // Partial unique index on KasaId over non-deleted rows. Example: Kasa K
                    // already has a live draft; inserting another live draft for K fails, but
                    // after the first is soft-deleted a new one for K can be inserted.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    // Index on the nullable PersonelId; rows with null are still indexed but match
                    // no Personel join.
                    b.HasIndex("PersonelId");

                    b.ToTable("AktifSepetTaslaklari");
                });

            // Lines of an AlisBelgesi, deleted by cascade with their header row and tied to one
            // Urun each.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AlisBelgesiId")
                        .HasColumnType("uuid");

                    // Whole-number bigint price; SatirToplami below is stored separately and not
                    // computed from BirimFiyat and Miktar by the database.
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

                    // Stored line total; the header's AraToplam, KdvToplam and GenelToplam are not
                    // summed from these rows by the database.
                    b.Property<long>("SatirToplami")
                        .HasColumnType("bigint");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // Unlike SatisSatirlari, no unique index covers (AlisBelgesiId, SiraNo), so
                    // two lines of one document can share a SiraNo.
                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // Serves loading lines by document and the cascade that removes them when an
                    // AlisBelgesi row is deleted.
                    b.HasIndex("AlisBelgesiId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("AlisBelgeSatirlari");
                });

            // Header rows for AlisBelgeSatirlari, each tied to a Personel and a Tedarikci and
            // unique per Tedarikci and BelgeNo among non-deleted rows.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // AraToplam, KdvToplam and GenelToplam are three stored bigints; the database
                    // does not check that GenelToplam equals AraToplam plus KdvToplam.
                    b.Property<long>("AraToplam")
                        .HasColumnType("bigint");

                    // Required, at most 50 characters, and unique only together with TedarikciId.
                    b.Property<string>("BelgeNo")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("character varying(50)");

                    b.Property<DateTime>("BelgeTarihi")
                        .HasColumnType("timestamp with time zone");

                    // Required status text up to 32 characters; no index in this table filters on
                    // it.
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

                    // Nullable, so a row can exist with no OnayZamani; the database does not tie
                    // it to Durum.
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

                    // Index on BelgeTarihi for date-range queries over documents.
                    b.HasIndex("BelgeTarihi");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    // Partial unique index on the pair. Example: BelgeNo "A-1" may appear once for
                    // Tedarikci T1 and once for T2, but a second live "A-1" for T1 fails; once the
                    // first is soft-deleted, "A-1" can be used again for T1.
                    b.HasIndex("TedarikciId", "BelgeNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("AlisBelgeleri");
                });

            // Key-value rows: Anahtar is unique among non-deleted rows and Deger holds the value
            // as unlimited text.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Ayar", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    // Required, up to 100 characters; comparison in the unique index is
                    // case-sensitive, so "X" and "x" count as different keys.
                    b.Property<string>("Anahtar")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    // text with no length limit and NOT NULL; an empty string still passes.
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

                    // Partial unique index: at most one live row per Anahtar, while soft-deleted
                    // rows with the same Anahtar can pile up.
                    b.HasIndex("Anahtar")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Ayarlar");
                });

            // Rows with an opening balance and descriptive text; apart from the key, no unique
            // index exists here, so two rows can share Ad, Banka and Iban.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.BankaHesabi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // Stored whole-number bigint; the database does not keep any running balance
                    // from it.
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

                    // Nullable and capped at 34 characters; no format check or index applies.
                    b.Property<string>("Iban")
                        .HasMaxLength(34)
                        .HasColumnType("character varying(34)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Required and exactly capped at 3 characters; shorter strings are accepted
                    // too, since varchar does not pad or enforce a minimum.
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

            // Rows each tied to a Kasa and a Personel, optionally a Musteri, holding SepetJson and
            // a stored total; unlike AktifSepetTaslaklari, KasaId is not unique here, so one Kasa
            // can hold many rows.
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

                    // Required unlimited text, the same column shape as in AktifSepetTaslaklari.
                    b.Property<string>("SepetJson")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    // Stored total; the database does not compute it from SepetJson.
                    b.Property<long>("ToplamTutar")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Non-unique index on KasaId, so listing all rows for one Kasa can use it.
                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.ToTable("BekleyenFisler");
                });

            // Rows with a name, a short name and a flag; Ad is unique among live rows, KisaAd is
            // not.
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

                    // Required, at most 10 characters, with no unique index, so two live rows can
                    // share KisaAd.
                    b.Property<string>("KisaAd")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("character varying(10)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // A plain flag; nothing in this schema links it to how quantities are stored
                    // in other tables.
                    b.Property<bool>("OndalikliMi")
                        .HasColumnType("boolean");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    // Partial unique index: a second live row with the same Ad fails, while
                    // soft-deleted rows do not block reusing the name.
                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Birimler");
                });

            // Entries tied to one Musteri, with optional links to a Personel, a Satis and a
            // Vardiya, each with a signed bigint amount and a type.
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

                    // Nullable, unlike Tur below, so an entry may have a type without a
                    // TahsilatTuru.
                    b.Property<string>("TahsilatTuru")
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // Signed bigint: the database accepts positive, zero and negative values, and
                    // does not add these amounts into Musteri.Bakiye.
                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    // Nullable link to Vardiya; entries with null are valid and simply fall
                    // outside that relationship.
                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("SatisId");

                    b.HasIndex("VardiyaId");

                    // Composite index with MusteriId first, so listing one Musteri's entries by
                    // OlusturmaZamani, or within a time range, uses it; a query by time alone does
                    // not lead with this index.
                    b.HasIndex("MusteriId", "OlusturmaZamani");

                    b.ToTable("CariHareketler");
                });

            // Log rows whose references to Kasa and two Personel roles are all optional, with
            // EskiDeger and YeniDeger capped at 2000 characters each.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // Capped at 2000 characters; PostgreSQL rejects longer values, so a writer
                    // storing larger content must shorten it first or the whole SaveChanges fails.
                    b.Property<string>("EskiDeger")
                        .HasMaxLength(2000)
                        .HasColumnType("character varying(2000)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Required text up to 32 characters; it leads the composite index further
                    // down.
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

                    // VarlikId and VarlikTuru form an untyped reference: no relationship is
                    // declared, so the database does not check that VarlikId exists in any table.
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

                    // A standalone OlusturmaZamani index serves time-range queries over all rows,
                    // while the composite (Islem, OlusturmaZamani) index serves queries for one
                    // Islem by time.
                    b.HasIndex("OlusturmaZamani");

                    b.HasIndex("OnaylayanPersonelId");

                    b.HasIndex("PersonelId");

                    // Composite with Islem first; rows for one Islem ordered by OlusturmaZamani
                    // can be read from it directly.
                    b.HasIndex("Islem", "OlusturmaZamani");

                    b.ToTable("DenetimKayitlari");
                });

            // Rate rows, at most one live row per Kod thanks to the partial unique index, with the
            // rate itself kept as a bigint.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DovizKuru", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // A plain flag stored next to Kaynak; nothing in the schema stops other code
                    // from overwriting Kur when it is set.
                    b.Property<bool>("ElleSabit")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kaynak")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    // Required, capped at 3 characters; uniqueness holds only among non-deleted
                    // rows.
                    b.Property<string>("Kod")
                        .IsRequired()
                        .HasMaxLength(3)
                        .HasColumnType("character varying(3)");

                    // Integer bigint: any fractional rate must be scaled by the writing code, and
                    // the scale is not recorded in the schema.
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

                    // Partial unique index: updating a Kod means changing the live row or
                    // soft-deleting it first, since inserting a second live row with that Kod
                    // fails.
                    b.HasIndex("Kod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("DovizKurlari");
                });

            // Invoice header rows unique by Ettn among live rows; AlisBelgesiId is a nullable uuid
            // with no relationship, so the database does not check it.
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

                    // Required, up to 64 characters, and the key of the partial unique index
                    // below.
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

                    // Required and capped at 11 characters; the database does not check its
                    // content or length beyond that cap.
                    b.Property<string>("GondericiVkn")
                        .IsRequired()
                        .HasMaxLength(11)
                        .HasColumnType("character varying(11)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Nullable timestamp, set independently of Durum as far as the schema is
                    // concerned.
                    b.Property<DateTime?>("IslemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kaynak")
                        .IsRequired()
                        .HasMaxLength(16)
                        .HasColumnType("character varying(16)");

                    b.Property<long>("KdvToplam")
                        .HasColumnType("bigint");

                    // Stored bigint; the database does not derive it from the lines or from
                    // KdvToplam.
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

                    // Partial unique index: a second live row with the same Ettn fails, which
                    // makes inserting the same invoice twice a database error rather than a silent
                    // duplicate.
                    b.HasIndex("Ettn")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("EFaturalar");
                });

            // Lines of an EFatura, deleted by cascade with it; UrunId is nullable and has no
            // relationship, so a line need not, and cannot be checked to, match an Urun.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFaturaKalemi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // Nullable barcode copy with no link to UrunBarkodlari.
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

                    // No unique index covers SiraNo here, so duplicate line numbers within one
                    // invoice are accepted.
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

                    // Nullable and unindexed, with no relationship in this model.
                    b.Property<Guid?>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // Serves loading lines by invoice and the cascade delete from EFaturalar.
                    b.HasIndex("EFaturaId");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("EFaturaKalemleri");
                });

            // History rows for Urun, each with old and new bigint prices, a type, and an optional
            // Personel.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.FiyatGecmisi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("DegistirenPersonelId")
                        .HasColumnType("uuid");

                    // EskiFiyat and YeniFiyat are both stored; the database does not check that
                    // EskiFiyat equals the previous row's YeniFiyat.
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

                    // Composite with UrunId first: one product's rows in OlusturmaZamani order
                    // come straight from this index.
                    b.HasIndex("UrunId", "OlusturmaZamani");

                    b.ToTable("FiyatGecmisleri");
                });

            // Rows with a required description, category text, date and amount, optionally tied to
            // a BankaHesabi; PersonelId is required but has no relationship, so it is not checked
            // against Personeller.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // Unlike most Aciklama columns in this model, this one is required, so
                    // inserting a row without it fails.
                    b.Property<string>("Aciklama")
                        .IsRequired()
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // Nullable; the Restrict relationship below keeps a referenced BankaHesabi
                    // from being deleted.
                    b.Property<Guid?>("BankaHesabiId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Free text up to 60 characters rather than a reference to another table.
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

                    // Index on Tarih for date-range reports; OlusturmaZamani has no index here.
                    b.HasIndex("Tarih");

                    b.ToTable("IsletmeGiderleri");
                });

            // Rows describing rules with a type, value, counts, optional date and time windows,
            // and optional KategoriId and UrunId; neither id has a relationship, so the database
            // does not check them.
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

                    // AlAdet, EsikAdet and OdeAdet are plain ints with no range checks; their use
                    // is up to the reading code.
                    b.Property<int>("AlAdet")
                        .HasColumnType("integer");

                    // Nullable ints; the database does not check that either lies in any range or
                    // that BaslangicDakika is below BitisDakika.
                    b.Property<int?>("BaslangicDakika")
                        .HasColumnType("integer");

                    b.Property<int?>("BitisDakika")
                        .HasColumnType("integer");

                    // Whole-number bigint; its meaning depends on Tur, which the schema does not
                    // enforce.
                    b.Property<long>("Deger")
                        .HasColumnType("bigint");

                    b.Property<int>("EsikAdet")
                        .HasColumnType("integer");

                    // Nullable bounds; a null leaves that side of the window open as far as the
                    // schema is concerned.
                    b.Property<DateTime?>("GecerlilikBaslangic")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("GecerlilikBitis")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // A plain int with no check on its value.
                    b.Property<int>("Gunler")
                        .HasColumnType("integer");

                    b.Property<Guid?>("KategoriId")
                        .HasColumnType("uuid");

                    b.Property<int>("OdeAdet")
                        .HasColumnType("integer");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Plain int; no index orders rows by it, so sorting by Oncelik happens in the
                    // query.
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

                    // Index on the Aktif flag, which lets queries for one value of the flag use
                    // the index.
                    b.HasIndex("Aktif");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Kampanyalar");
                });

            // Rows with a code, a name and a running counter; KasaKodu is unique among live rows,
            // and LisansCihazId has no relationship.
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

                    // Required, up to 10 characters, and the key of the partial unique index
                    // below.
                    b.Property<string>("KasaKodu")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("character varying(10)");

                    // Nullable uuid not linked to any table in this model.
                    b.Property<Guid?>("LisansCihazId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // Plain bigint; only Surum is a concurrency token, so a read-increment-write
                    // of this counter by two writers is caught only if both also change Surum, in
                    // which case the second save fails instead of reusing the same number.
                    b.Property<long>("SonFisSirasi")
                        .HasColumnType("bigint");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Partial unique index: a second live row with the same KasaKodu fails; a
                    // soft-deleted row frees the code.
                    b.HasIndex("KasaKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Kasalar");
                });

            // Cash entries, each tied to a required Vardiya and Personel, with a type and a signed
            // bigint amount.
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

                    // Signed bigint; the database does not sum these into any Vardiya column.
                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    // Required uuid: every entry belongs to one Vardiya, and the relationship
                    // below has no delete behavior written, so that Vardiya cannot be deleted
                    // while entries exist.
                    b.Property<Guid>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    b.ToTable("KasaHareketleri");
                });

            // Category rows forming a tree through UstKategoriId, with separate display flags and
            // order numbers; no unique index applies to Ad.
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

                    // Short nullable strings: Ikon up to 8 characters and Renk up to 9, with no
                    // format check.
                    b.Property<string>("Ikon")
                        .HasMaxLength(8)
                        .HasColumnType("character varying(8)");

                    b.Property<bool>("KafeModundaGoster")
                        .HasColumnType("boolean");

                    // KafeSiraNo, QrSiraNo and SiraNo are three separate ints with no unique
                    // index, so ties are possible within each.
                    b.Property<int>("KafeSiraNo")
                        .HasColumnType("integer");

                    // Required text up to 32 characters; nothing in the schema limits its values.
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

                    // Nullable: a row with null has no parent. The database does not stop a chain
                    // of UstKategoriId values from forming a cycle.
                    b.Property<Guid?>("UstKategoriId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Serves loading child categories of a parent and the check made when a parent
                    // row is deleted.
                    b.HasIndex("UstKategoriId");

                    b.ToTable("Kategoriler");
                });

            // Rows linking a Kategori to an Urun with a SiraNo, unique per pair among live rows
            // and removed by cascade when either side's row is deleted.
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

                    // Order number within a Kategori; no index includes it, so sorting by it
                    // happens in the query.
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

                    // Partial unique index on the pair. Example: linking Urun U to Kategori K
                    // twice while both links are live fails; U may appear under K1 and K2 at once,
                    // and K may list many products.
                    b.HasIndex("KategoriId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("KategoriMenuUrunleri");
                });

            // Rows with a name, an int Oran and an Aktif flag; no unique index, so two rows can
            // hold the same Oran or Ad.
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

                    // Stored as int; any fractional rate must be scaled by the writing code.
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

            // Rows with a name and an Aktif flag; Ad is unique among live rows.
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

                    // Partial unique index: a soft-deleted row does not block creating a new live
                    // row with the same Ad.
                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Markalar");
                });

            // Table rows numbered by No, unique among live rows, optionally placed in a MasaAlani;
            // Bolum is separate free text and not tied to AlanId.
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

                    // Nullable: the SetNull relationship below clears it in the database when the
                    // referenced MasaAlani row is deleted.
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

                    // A plain flag; it does not exempt a row from the unique No index.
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

                    // Partial unique index on No. Example: with a live row No = 5, inserting
                    // another live No = 5 fails; after the first is soft-deleted, 5 can be reused.
                    b.HasIndex("No")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Masalar");
                });

            // Area rows with a unique name among live rows and a SiraNo; deleting an area row sets
            // AlanId to null on its Masa rows.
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

                    // Plain int with no unique index, so two areas can share a SiraNo.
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

                    b.ToTable("MasaAlanlari");
                });

            // Customer rows with stored balances and limits; Ad and Telefon have non-unique
            // indexes, and VknTckn has none.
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

                    // Stored bigint; the database does not derive it from CariHareketler, so
                    // keeping it in step with those entries is up to the writing code.
                    b.Property<long>("Bakiye")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Notlar")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Stored bigint; like Bakiye, it is not summed from PuanHareketleri by the
                    // database.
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

                    // Stored bigint; the database does not compare Bakiye with VeresiyeLimiti.
                    b.Property<long>("VeresiyeLimiti")
                        .HasColumnType("bigint");

                    // Nullable, up to 11 characters, with no index or unique rule, so duplicates
                    // are accepted.
                    b.Property<string>("VknTckn")
                        .HasMaxLength(11)
                        .HasColumnType("character varying(11)");

                    b.HasKey("Id");

                    b.HasIndex("Ad");

                    b.HasIndex("GuncellemeZamani");

                    // Non-unique index: two customers can share a Telefon, and a lookup by Telefon
                    // can return several rows.
                    b.HasIndex("Telefon");

                    b.ToTable("Musteriler");
                });

            // Payment rows of a Satis, deleted by cascade with it; OzelOdemeTuruId has no
            // relationship, so it is not checked against OzelOdemeTurleri.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // AlinanNakit and ParaUstu are nullable and stored independently; the database
                    // does not compute one from the other or from Tutar.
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

                    // Nullable, up to 64 characters, with no index or unique rule.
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

                    // Serves loading payments by Satis and the cascade delete from Satislar.
                    b.HasIndex("SatisId");

                    b.ToTable("Odemeler");
                });

            // Rows with a name, a flag and a SiraNo; Ad is unique among live rows.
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

                    // Partial unique index on Ad over non-deleted rows.
                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("OzelOdemeTurleri");
                });

            // Template rows whose UrunOzellikleri children are removed by cascade when a template
            // row is deleted; Ad is unique among live rows.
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

                    b.ToTable("OzellikSablonlari");
                });

            // Staff rows, each with a required Rol; KullaniciKodu is unique among live rows.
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

                    // Required, up to 20 characters, and the key of the partial unique index
                    // below.
                    b.Property<string>("KullaniciKodu")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("character varying(20)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Required and capped at 256 characters; the database stores the string as
                    // given.
                    b.Property<string>("PinHash")
                        .IsRequired()
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)");

                    b.Property<Guid>("RolId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // Nullable: a row that has never had SonGirisZamani set keeps null.
                    b.Property<DateTime?>("SonGirisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Partial unique index: a soft-deleted row frees its KullaniciKodu for a new
                    // live row.
                    b.HasIndex("KullaniciKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    // Serves the Rol join and the check made when a Rol row is deleted.
                    b.HasIndex("RolId");

                    b.ToTable("Personeller");
                });

            // Point entries for a Musteri, each with a signed bigint Puan and its own Zaman;
            // SatisId and PersonelId have no relationships, so they are not checked.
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

                    // Signed bigint, so entries can add or remove points; the database does not
                    // keep Musteri.Puan equal to their sum.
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

                    // Separate timestamp from OlusturmaZamani; the composite index below uses
                    // Zaman, not OlusturmaZamani.
                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("SatisId");

                    // Composite with MusteriId first: one customer's entries by Zaman come from
                    // this index.
                    b.HasIndex("MusteriId", "Zaman");

                    b.ToTable("PuanHareketleri");
                });

            // Role rows with a unique name among live rows; staff and permission rows point at
            // them.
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

                    // Plain int with no range check in the schema.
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

                    b.ToTable("Roller");
                });

            // Permission rows of a Rol, removed by cascade when the Rol row is deleted, unique per
            // (RolId, Yetki) among live rows.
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

                    // Required text up to 32 characters; the set of values is not constrained
                    // here.
                    b.Property<string>("Yetki")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Partial unique index. Example: granting the same Yetki to role R twice while
                    // both rows are live fails; after soft-deleting one, the grant can be added
                    // again.
                    b.HasIndex("RolId", "Yetki")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("RolYetkileri");
                });

            // Sale rows with stored totals, tied to a Kasa, Personel and Vardiya, optionally a
            // Musteri, and optionally to an earlier Satis through IadeKaynakSatisId.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // AraToplam, IndirimToplam, KdvToplam and GenelToplam are stored bigints; the
                    // database does not compute any of them from SatisSatirlari or from each
                    // other.
                    b.Property<long>("AraToplam")
                        .HasColumnType("bigint");

                    // Nullable int with no index or unique rule.
                    b.Property<int?>("CagriNo")
                        .HasColumnType("integer");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // Required, up to 32 characters, and unique across all rows, including
                    // soft-deleted ones.
                    b.Property<string>("FisNo")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("GenelToplam")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Nullable self-reference; rows with null do not point at any earlier Satis.
                    b.Property<Guid?>("IadeKaynakSatisId")
                        .HasColumnType("uuid");

                    // Nullable int; together with IadeKaynakSatisId it forms the unique index
                    // below.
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

                    // Tarih is separate from OlusturmaZamani and has its own index plus the
                    // composite (Durum, Tarih) index.
                    b.Property<DateTime>("Tarih")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // Unfiltered unique index: a soft-deleted row still holds its FisNo, so
                    // reusing that number for a new row fails.
                    b.HasIndex("FisNo")
                        .IsUnique();

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Tarih");

                    b.HasIndex("VardiyaId");

                    // Composite with Durum first: serves WHERE Durum = x with a Tarih range, but
                    // not Tarih alone.
                    b.HasIndex("Durum", "Tarih");

                    // Unfiltered unique pair. PostgreSQL treats NULLs as distinct in unique
                    // indexes by default, so the many rows with null IadeKaynakSatisId never
                    // collide. Example: two rows with IadeKaynakSatisId S and IadeSirasi 1 fail,
                    // while S with 1 and S with 2 are accepted, even if one of them is
                    // soft-deleted.
                    b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                        .IsUnique();

                    b.ToTable("Satislar");
                });

            // Line rows of a Satis, deleted by cascade with it, each tied to an Urun and
            // optionally to an earlier line through IadeKaynakSatirId.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<long>("BirimFiyat")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Nullable self-reference to another SatisSatiri; the database does not check
                    // that the earlier line belongs to the Satis named in IadeKaynakSatisId.
                    b.Property<Guid?>("IadeKaynakSatirId")
                        .HasColumnType("uuid");

                    b.Property<string>("KampanyaAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<long>("KampanyaIndirimi")
                        .HasColumnType("bigint");

                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    // Stored bigint next to KdvOrani; the database does not compute it.
                    b.Property<long>("KdvTutari")
                        .HasColumnType("bigint");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    // Nullable copy of the scanned code with no relationship to UrunBarkodlari.
                    b.Property<string>("OkutulanBarkod")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Same varchar(4000) shape as in AdisyonKalemleri; the content is not
                    // validated as JSON.
                    b.Property<string>("OzelliklerJson")
                        .HasMaxLength(4000)
                        .HasColumnType("character varying(4000)");

                    // SatirIndirimi and KampanyaIndirimi are stored separately; SatirToplami is
                    // not derived from them by the database.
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

                    // This single-column index and the composite (SatisId, SiraNo) index below
                    // both start with SatisId.
                    b.HasIndex("SatisId");

                    b.HasIndex("UrunId");

                    // Partial unique index. Example: in Satis S, two live lines with SiraNo 3
                    // fail; a soft-deleted line with SiraNo 3 does not block a new live one.
                    b.HasIndex("SatisId", "SiraNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SatisSatirlari");
                });

            // Count lines of a StokSayimi, one live row per Urun within a count, deleted by
            // cascade with the count.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SayimSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // SayilanMiktar and SistemMiktari are both stored; the difference between them
                    // is not kept as a column.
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

                    // Partial unique index. Example: counting Urun U twice in count C while both
                    // lines are live fails; the same U may appear in other counts.
                    b.HasIndex("StokSayimiId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SayimSatirlari");
                });

            // Stock movement rows for an Urun with a signed quantity, an optional unit cost, and
            // an optional source reference by type and id.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // Nullable: a movement may carry no BirimMaliyet at all, which is distinct
                    // from zero.
                    b.Property<long?>("BirimMaliyet")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("KasaId")
                        .HasColumnType("uuid");

                    // KaynakBelgeTuru and KaynakBelgeId have no relationship, so the database does
                    // not check that the id exists in any table.
                    b.Property<Guid?>("KaynakBelgeId")
                        .HasColumnType("uuid");

                    b.Property<string>("KaynakBelgeTuru")
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // Signed bigint; the database does not add these values into Urun.MevcutStok.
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

                    // Tarih is separate from OlusturmaZamani and is the time column used by the
                    // (UrunId, Tarih) index.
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

                    // Composite with KaynakBelgeTuru first: finds all movements for one source
                    // type and id.
                    b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

                    // Composite with UrunId first: one product's movements in Tarih order come
                    // from this index.
                    b.HasIndex("UrunId", "Tarih");

                    b.ToTable("StokHareketleri");
                });

            // Count header rows with a status and optional end time; lines are removed by cascade
            // when a header row is deleted.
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

                    // Nullable; the database does not tie it to Durum or check it against
                    // BaslangicZamani.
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

            // Supplier rows; Ad has a non-unique index, and VergiNo has none, so duplicates of
            // either are accepted.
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

                    // Nullable, at most 11 characters, with no unique rule.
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

            // Supplier account entries with a signed amount, tied to one Tedarikci and optionally
            // to an AlisBelgesi, KasaHareketi, Personel and Vardiya.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.TedarikciHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // Nullable; the partial unique index below allows at most one live row per
                    // non-null AlisBelgesiId.
                    b.Property<Guid?>("AlisBelgesiId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("KasaHareketiId")
                        .HasColumnType("uuid");

                    // Nullable text; no check ties it to Tur.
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

                    // Signed bigint; not summed into any Tedarikci column.
                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // Partial unique index that also leaves out nulls. Example: two live rows both
                    // pointing at AlisBelgesi D fail, while any number of rows with null
                    // AlisBelgesiId are accepted and are not stored in this index.
                    b.HasIndex("AlisBelgesiId")
                        .IsUnique()
                        .HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaHareketiId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    // Composite with TedarikciId first: one supplier's entries in OlusturmaZamani
                    // order come from this index.
                    b.HasIndex("TedarikciId", "OlusturmaZamani");

                    b.ToTable("TedarikciHareketleri");
                });

            // Product rows with prices, stock figures, display flags and codes, tied to a Birim
            // and a KdvOrani and optionally to a Marka and two Kategori rows.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    // AgirlikGram, Desi and PaketMiktari are whole-number bigints with no range
                    // check.
                    b.Property<long>("AgirlikGram")
                        .HasColumnType("bigint");

                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");

                    b.Property<string>("AlerjenEtiketleri")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    // AlisFiyati and SatisFiyati are stored bigints; price changes are not written
                    // to FiyatGecmisleri by the database.
                    b.Property<long>("AlisFiyati")
                        .HasColumnType("bigint");

                    b.Property<Guid>("BirimId")
                        .HasColumnType("uuid");

                    b.Property<long>("Desi")
                        .HasColumnType("bigint");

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

                    b.Property<string>("KafeKartRengi")
                        .HasMaxLength(9)
                        .HasColumnType("character varying(9)");

                    // Second, separate reference to Kategori; Kategori.Urunler only covers
                    // KategoriId, not this column.
                    b.Property<Guid?>("KafeKategoriId")
                        .HasColumnType("uuid");

                    b.Property<bool>("KafeModundaGoster")
                        .HasColumnType("boolean");

                    b.Property<int?>("KafeSiraNo")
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

                    // Stored bigint with no link to MevcutStok; any comparison between the two
                    // happens in the reading code.
                    b.Property<long>("KritikStok")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("MarkaId")
                        .HasColumnType("uuid");

                    // Stored bigint; the database does not compute it from StokHareketleri, so the
                    // writing code must keep the two in step.
                    b.Property<long>("MevcutStok")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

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

                    b.Property<long>("SatisFiyati")
                        .HasColumnType("bigint");

                    b.Property<bool>("SatisaKapali")
                        .HasColumnType("boolean");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // Nullable and capped at 64 characters; uniqueness applies only to live rows
                    // with a value.
                    b.Property<string>("Sku")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    // Nullable, up to 10 characters, with its own filtered unique index below.
                    b.Property<string>("TeraziUrunKodu")
                        .HasMaxLength(10)
                        .HasColumnType("character varying(10)");

                    b.Property<bool>("TeraziliMi")
                        .HasColumnType("boolean");

                    b.Property<bool>("TukendiMi")
                        .HasColumnType("boolean");

                    // A plain flag; the database does not adjust SatisFiyati by it.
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

                    // Partial unique index over live rows with a non-null Sku. Example: many rows
                    // may have null Sku; two live rows with Sku "A1" fail.
                    b.HasIndex("Sku")
                        .IsUnique()
                        .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

                    // Same rule for TeraziUrunKodu: nulls are left out, and each non-null code may
                    // belong to at most one live row.
                    b.HasIndex("TeraziUrunKodu")
                        .IsUnique()
                        .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

                    b.ToTable("Urunler");
                });

            // Barcode rows of an Urun, removed by cascade when the Urun row is deleted; Barkod is
            // unique across all live rows, not only per product.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunBarkodu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Barkod")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");

                    // Plain bigint with no check; a value of zero or below is accepted.
                    b.Property<long>("Carpan")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Nullable: no value here is distinct from a price of zero.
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

                    // Partial unique index: the same Barkod cannot be live on two products at
                    // once, or twice on one product.
                    b.HasIndex("Barkod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("UrunBarkodlari");
                });

            // Image rows holding the bytes in the table, at most one live row per UrunId.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Required text up to 32 characters describing the content; the database does
                    // not compare it with Veri.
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

                    // bytea stores the whole image in the row, so loading this entity reads all of
                    // its bytes; IsRequired makes it NOT NULL, though an empty array still passes.
                    b.Property<byte[]>("Veri")
                        .IsRequired()
                        .HasColumnType("bytea");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Partial unique index: a product can have one live image; adding another
                    // requires soft-deleting the first.
                    b.HasIndex("UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunGorselleri");
                });

            // Option rows that can belong to an OzellikSablonu, an Urun, both or neither, since
            // both ids are nullable; either parent's deletion removes them by cascade.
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

                    // Whole-number bigint with no sign check.
                    b.Property<long>("EkFiyat")
                        .HasColumnType("bigint");

                    // Required group name up to 60 characters; rows are not unique by group or
                    // name.
                    b.Property<string>("GrupAdi")
                        .IsRequired()
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Nullable; nothing in this schema requires SablonId or UrunId to be set.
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

                    // Non-unique composites with SiraNo second: rows of one template or one
                    // product in SiraNo order come from these, and duplicate SiraNo values are
                    // allowed.
                    b.HasIndex("SablonId", "SiraNo");

                    b.HasIndex("UrunId", "SiraNo");

                    b.ToTable("UrunOzellikleri");
                });

            // Shift rows of a Kasa with opening, expected and counted cash; at most one open,
            // non-deleted row per Kasa.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // AcilisNakdi and BeklenenNakit are required bigints; the database does not
                    // compute BeklenenNakit from KasaHareketleri or Satislar.
                    b.Property<long>("AcilisNakdi")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("AcilisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("BeklenenNakit")
                        .HasColumnType("bigint");

                    // Required text; the filtered index below compares it with 'Acik', so the
                    // stored spelling must match for the one-open-row rule to apply.
                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // Nullable and stored, not computed from SayilanNakit and BeklenenNakit by the
                    // database.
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

                    // Nullable: a row without a counted amount keeps null, distinct from zero.
                    b.Property<long?>("SayilanNakit")
                        .HasColumnType("bigint");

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

                    // Partial unique index with a fixed database name instead of the name EF would
                    // derive. Example: with an open row for Kasa K, opening a second one fails;
                    // once the first has another Durum or is soft-deleted, a new open row for K is
                    // accepted.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    // Non-unique composite with KasaId first: one Kasa's rows in AcilisZamani
                    // order come from this index.
                    b.HasIndex("KasaId", "AcilisZamani");

                    b.ToTable("Vardiyalar");
                });

            // Second pass: the same entity names are configured again, now with relationships. EF
            // merges these calls into the entities above, and because AcanPersonelId and MasaId
            // already exist as uuid properties, the foreign keys bind to them instead of adding
            // shadow columns.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    // WithMany() without a name means Personel has no collection of these rows.
                    // Restrict makes the database refuse to delete a Personel while any Adisyon
                    // references it.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // Restrict: a Masa with any Adisyon, soft-deleted ones included since they
                    // remain in the table, cannot be deleted in the database.
                    b.HasOne("VelnoZo.Data.Varliklar.Masa", "Masa")
                        .WithMany("Adisyonlar")
                        .HasForeignKey("MasaId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // Navigation calls record which properties hold the related entities; they add
                    // no columns.
                    b.Navigation("AcanPersonel");

                    b.Navigation("Masa");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonKalemi", b =>
                {
                    // Cascade: deleting an Adisyon row in the database deletes its lines. Setting
                    // Silindi is an UPDATE, not a delete, so a soft delete does not cascade.
                    b.HasOne("VelnoZo.Data.Varliklar.Adisyon", "Adisyon")
                        .WithMany("Kalemler")
                        .HasForeignKey("AdisyonId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Restrict keeps a Personel from being deleted while lines reference it as
                    // their adder.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "EkleyenPersonel")
                        .WithMany()
                        .HasForeignKey("EkleyenPersonelId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // Restrict: an Urun referenced by any AdisyonKalemi cannot be deleted.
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
                    // Cascade: payments go with their Adisyon row on a hard delete only.
                    b.HasOne("VelnoZo.Data.Varliklar.Adisyon", "Adisyon")
                        .WithMany("Odemeler")
                        .HasForeignKey("AdisyonId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Restrict keeps the paying Personel from being deleted while payments
                    // reference it.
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
                    // No delete behavior is written here, unlike the Cascade and Restrict
                    // relationships nearby, so EF uses ClientSetNull, which the database sees as
                    // NO ACTION: deleting a Kasa that still has draft rows fails.
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany()
                        .HasForeignKey("KasaId")
                        .IsRequired();

                    // Optional relationship with the same default: EF sets PersonelId to null on
                    // tracked drafts when their Personel is deleted, while the database rejects
                    // the delete if untracked referencing rows remain.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                        .WithMany()
                        .HasForeignKey("PersonelId");

                    b.Navigation("Kasa");

                    b.Navigation("Personel");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b =>
                {
                    // Cascade: lines are removed with their AlisBelgesi row.
                    b.HasOne("VelnoZo.Data.Varliklar.AlisBelgesi", "AlisBelgesi")
                        .WithMany("Satirlar")
                        .HasForeignKey("AlisBelgesiId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // No delete behavior written, so an Urun used by any document line cannot be
                    // deleted in the database.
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

                    // Inverse collection AlisBelgeleri on Tedarikci; with no delete behavior
                    // written, a Tedarikci with documents cannot be deleted.
                    b.HasOne("VelnoZo.Data.Varliklar.Tedarikci", "Tedarikci")
                        .WithMany("AlisBelgeleri")
                        .HasForeignKey("TedarikciId")
                        .IsRequired();

                    b.Navigation("Personel");

                    b.Navigation("Tedarikci");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.BekleyenFis", b =>
                {
                    // Kasa and Personel are required and Musteri is optional; none of the three
                    // cascades, so deleting any referenced row fails while these rows exist.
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
                    // Required with inverse CariHareketler; a Musteri with entries cannot be
                    // deleted in the database.
                    b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                        .WithMany("CariHareketler")
                        .HasForeignKey("MusteriId")
                        .IsRequired();

                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                        .WithMany()
                        .HasForeignKey("PersonelId");

                    // Optional link without an inverse collection on Satis; deleting a referenced
                    // Satis fails unless EF has nulled the tracked references first.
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
                    // All three links are optional; the two Personel relationships are kept apart
                    // by their foreign-key names, OnaylayanPersonelId and PersonelId.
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFaturaKalemi", b =>
                {
                    // Cascade: lines go with their EFatura row.
                    b.HasOne("VelnoZo.Data.Varliklar.EFatura", "EFatura")
                        .WithMany("Kalemler")
                        .HasForeignKey("EFaturaId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("EFatura");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.FiyatGecmisi", b =>
                {
                    // Optional link to the changing Personel with no inverse collection.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "DegistirenPersonel")
                        .WithMany()
                        .HasForeignKey("DegistirenPersonelId");

                    // Required with inverse FiyatGecmisi on Urun; history rows block deleting
                    // their Urun.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("FiyatGecmisi")
                        .HasForeignKey("UrunId")
                        .IsRequired();

                    b.Navigation("DegistirenPersonel");

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
                {
                    // Restrict on an optional key: the database refuses to delete a BankaHesabi
                    // still referenced, and EF does not null BankaHesabiId for it.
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

                    // Required with inverse KasaHareketleri on Vardiya.
                    b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                        .WithMany("KasaHareketleri")
                        .HasForeignKey("VardiyaId")
                        .IsRequired();

                    b.Navigation("Personel");

                    b.Navigation("Vardiya");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
                {
                    // Self-reference: UstKategori points up, AltKategoriler collects children.
                    // With no delete behavior written, a Kategori that still has children cannot
                    // be deleted.
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori")
                        .WithMany("AltKategoriler")
                        .HasForeignKey("UstKategoriId");

                    b.Navigation("UstKategori");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KategoriMenuUrunu", b =>
                {
                    // Cascade on both sides: deleting either the Kategori or the Urun row removes
                    // the link rows.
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
                    // SetNull: deleting a MasaAlani row sets AlanId to null on its Masa rows in
                    // the database instead of failing or deleting them.
                    b.HasOne("VelnoZo.Data.Varliklar.MasaAlani", "Alan")
                        .WithMany("Masalar")
                        .HasForeignKey("AlanId")
                        .OnDelete(DeleteBehavior.SetNull);

                    b.Navigation("Alan");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
                    // Cascade: payments are removed with their Satis row.
                    b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis")
                        .WithMany("Odemeler")
                        .HasForeignKey("SatisId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Satis");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b =>
                {
                    // Required with inverse Personeller; a Rol that still has staff rows cannot be
                    // deleted.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Personeller")
                        .HasForeignKey("RolId")
                        .IsRequired();

                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.PuanHareketi", b =>
                {
                    // Restrict: a Musteri with point entries cannot be deleted.
                    b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                        .WithMany()
                        .HasForeignKey("MusteriId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Musteri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
                {
                    // Cascade: permission rows go with their Rol row, while Personel rows block
                    // that delete through the relationship above.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Yetkiler")
                        .HasForeignKey("RolId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    // Self-reference from a Satis to the one it refers back to, with inverse
                    // Iadeler; no delete behavior is written, so a referenced Satis cannot be
                    // deleted.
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

                    // Required with inverse Satislar on Vardiya; a Vardiya with sales cannot be
                    // deleted.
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
                    // Line-level self-reference with inverse IadeSatirlari, independent of the
                    // Satis-level one above.
                    b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir")
                        .WithMany("IadeSatirlari")
                        .HasForeignKey("IadeKaynakSatirId");

                    // Cascade: lines go with their Satis row, and the IadeKaynakSatir link still
                    // blocks deleting a line another line points at.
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
                    // Cascade: count lines go with their StokSayimi row.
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

                    // Required with inverse StokHareketleri; an Urun with movements cannot be
                    // deleted.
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
                    // Declared as one-to-many, though the filtered unique index above allows at
                    // most one live row per non-null AlisBelgesiId.
                    b.HasOne("VelnoZo.Data.Varliklar.AlisBelgesi", "AlisBelgesi")
                        .WithMany()
                        .HasForeignKey("AlisBelgesiId");

                    // Optional link to a KasaHareketi with no inverse collection.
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
                    // Required Birim and KdvOrani with no delete behavior written, so neither can
                    // be deleted while products use it.
                    b.HasOne("VelnoZo.Data.Varliklar.Birim", "Birim")
                        .WithMany()
                        .HasForeignKey("BirimId")
                        .IsRequired();

                    // KafeKategori has no inverse, so Kategori.Urunler does not include products
                    // linked only through this column.
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "KafeKategori")
                        .WithMany()
                        .HasForeignKey("KafeKategoriId");

                    // Inverse Urunler on Kategori covers only KategoriId.
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "Kategori")
                        .WithMany("Urunler")
                        .HasForeignKey("KategoriId");

                    b.HasOne("VelnoZo.Data.Varliklar.KdvOrani", "KdvOrani")
                        .WithMany()
                        .HasForeignKey("KdvOraniId")
                        .IsRequired();

                    // Restrict on an optional key: a Marka in use cannot be deleted.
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
                    // Cascade: barcodes go with their Urun row.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("Barkodlar")
                        .HasForeignKey("UrunId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
                {
                    // No delete behavior written, so an image row blocks deleting its Urun, unlike
                    // the cascading barcodes above.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany()
                        .HasForeignKey("UrunId")
                        .IsRequired();

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzelligi", b =>
                {
                    // Cascade on an optional key: deleting a template row deletes its option rows,
                    // even those that also point at an Urun.
                    b.HasOne("VelnoZo.Data.Varliklar.OzellikSablonu", "Sablon")
                        .WithMany("Ozellikler")
                        .HasForeignKey("SablonId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Same cascade from Urun, with inverse Ozellikler.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("Ozellikler")
                        .HasForeignKey("UrunId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.Navigation("Sablon");

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
                {
                    // Two relationships to Personel distinguished by AcanPersonelId and
                    // KapatanPersonelId; only the first is required.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .IsRequired();

                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "KapatanPersonel")
                        .WithMany()
                        .HasForeignKey("KapatanPersonelId");

                    // Required with inverse Vardiyalar on Kasa; a Kasa with shifts cannot be
                    // deleted.
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany("Vardiyalar")
                        .HasForeignKey("KasaId")
                        .IsRequired();

                    b.Navigation("AcanPersonel");

                    b.Navigation("KapatanPersonel");

                    b.Navigation("Kasa");
                });

            // Third pass: collection navigations on the principal side, named to match the
            // WithMany arguments above; they add no columns or constraints.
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

            // Kategori holds three collections: children, menu links and products reached through
            // KategoriId.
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

            // Satis holds rows pointing back at it, its payments, and its lines.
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

            // Urun collections cover barcodes, price history, options and stock movements; image
            // rows and other references have no collection here.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
                {
                    b.Navigation("Barkodlar");

                    b.Navigation("FiyatGecmisi");

                    b.Navigation("Ozellikler");

                    b.Navigation("StokHareketleri");
                });

            // Vardiya collects its cash entries and sales.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
                {
                    b.Navigation("KasaHareketleri");

                    b.Navigation("Satislar");
                });
#pragma warning restore 612, 618
        }
    }
}
