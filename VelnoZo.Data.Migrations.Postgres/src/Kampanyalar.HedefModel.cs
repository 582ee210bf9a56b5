/*
 * Describes, for Entity Framework Core with the Npgsql PostgreSQL provider, the whole database
 * model as it stands once this migration has run: each entity's columns and PostgreSQL types,
 * keys, indexes and table names, then the relationships between entities, then the collection
 * navigations on the principal side. EF exposes this as the migration's target model, the model
 * the schema should match after the migration. Entities are named by full type-name strings, so
 * this model does not depend on how the entity classes compile now. Every entity follows one
 * pattern: a uuid key, creation and update timestamps, a Silindi flag that most unique indexes
 * filter out, and a Surum concurrency token.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    public partial class Kampanyalar : Migration
    {
        /// <summary>
        /// Builds the model in three passes over the same builder: first every entity's scalar
        /// properties, key, indexes and table; then each entity's relationships and reference
        /// navigations; finally the collection navigations on the principal side. The relationship
        /// passes name entities that the first pass has already declared, so the passes must stay
        /// in this order. Calling Entity with a name a second time reopens the same entity rather
        /// than creating a new one. That is why Adisyon, Urun and others appear in more than one
        /// block.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The identifier limit of 63 is PostgreSQL's limit on the length of a table, column,
            // index or constraint name. EF shortens any key, index or constraint name it derives
            // that would be longer, so the names in the database can differ from the full names EF
            // would otherwise build.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.34")
                .HasAnnotation("Relational:MaxIdentifierLength", 63);

            // Identity-by-default applies only to integer key columns that are set to generate
            // values. Every key in this model is a uuid, so the setting changes no column here. It
            // would take effect only if an integer key with generation were added.
            NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

            // Each entity block lists properties in alphabetical order, not in class order. Column
            // order in the table is therefore not implied by this listing. Adisyon's own rules are
            // its filtered unique index on MasaId and its state-plus-time index.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    // The uuid key has no database default in this model, so each row must arrive
                    // with its Id already set by whoever inserts it.
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // Npgsql maps DateTime to "timestamp with time zone". Under the provider's
                    // default handling, only DateTime values of kind Utc can be written to these
                    // columns, and values read back come out as Utc. A Local or Unspecified value
                    // makes the write fail rather than being converted. The same applies to every
                    // timestamp column in this model.
                    b.Property<DateTime>("AcilisZamani")
                        .HasColumnType("timestamp with time zone");

                    // Durum is free text of at most 32 characters. The filtered unique index below
                    // compares it with the literal 'Acik' exactly and case-sensitively. A row
                    // whose state is written as 'acik' or 'Açık' falls outside that index, so the
                    // one-open-per-table rule would no longer hold for it.
                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Kanal")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // KapanisZamani and KapatanPersonelId are nullable, unlike AcilisZamani and
                    // AcanPersonelId. Only the opening side is needed when the row is created, and
                    // the closing pair is filled later.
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

                    // Amounts such as OdenenToplam and Toplam are stored as 64-bit integers, not
                    // numeric. The database keeps no decimal places for them, and the code that
                    // reads and writes them decides what one unit stands for. Nothing here keeps
                    // OdenenToplam at or below Toplam.
                    b.Property<long>("OdenenToplam")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // SatisId is a plain nullable uuid. The relationship pass adds no foreign key
                    // for it, so the database does not check that the referenced row exists.
                    b.Property<Guid?>("SatisId")
                        .HasColumnType("uuid");

                    // Silindi marks a row as deleted while the row stays in the table. Setting it
                    // is an ordinary UPDATE, so none of the cascade or restrict rules in the
                    // relationship pass fire when a row is flagged. Children of a flagged parent
                    // stay unflagged unless code flags them too.
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // SiparisNo is a nullable integer with no index or uniqueness. Two rows may
                    // share a value, or both leave it empty.
                    b.Property<int?>("SiparisNo")
                        .HasColumnType("integer");

                    // As a concurrency token, Surum's original value is added to the WHERE clause
                    // of every UPDATE and DELETE that EF sends for this row. For example, a row
                    // loaded with Surum 5 is updated WHERE Id = @id AND Surum = 5. If another
                    // writer has already stored Surum 6, no row matches and SaveChanges throws
                    // DbUpdateConcurrencyException. A conflict is detected only if writers change
                    // Surum when they change the row.
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<long>("Toplam")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("AcanPersonelId");

                    // An index on GuncellemeZamani appears on every entity in this model. It
                    // supports range queries such as "rows changed after time T" without a full
                    // table scan. The index only helps if GuncellemeZamani is set on every change,
                    // because the database does not set it.
                    b.HasIndex("GuncellemeZamani");

                    // The unique index covers only rows whose Durum is 'Acik' and that are not
                    // flagged deleted. So each MasaId can have at most one open, live row, but any
                    // number of closed or deleted ones. For example, with one open row for a
                    // table, inserting a second open row for it fails with a unique violation.
                    // Changing the first row's Durum away from 'Acik' removes it from the index
                    // and allows a new one.
                    b.HasIndex("MasaId")
                        .IsUnique()
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    // In a composite index the column order matters. This one serves filters on
                    // Durum alone, or on Durum together with a range or ordering on AcilisZamani.
                    // It does not serve a filter on AcilisZamani by itself.
                    b.HasIndex("Durum", "AcilisZamani");

                    // The table name is plural and differs from the entity name. Raw SQL and the
                    // filter strings must use the table and column names exactly as written here,
                    // in double quotes, because PostgreSQL folds unquoted names to lower case.
                    b.ToTable("Adisyonlar");
                });

            // Line rows belong to an Adisyon through AdisyonId. They repeat the product name, unit
            // price and tax rate as their own columns, so they keep the values they were created
            // with even if the Urun row changes later.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonKalemi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");

                    // BirimFiyat, Indirim, KampanyaIndirimi, Tutar and OdenenMiktar are separate
                    // bigint columns. The database stores each value as given and does not derive
                    // Tutar from the others, so the code that writes a line must keep them
                    // consistent.
                    b.Property<long>("BirimFiyat")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("EklenmeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid>("EkleyenPersonelId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Ikram is a flag and IkramSebebi an optional text of up to 200 characters. No
                    // check ties them together, so a reason can be stored while the flag is false,
                    // or the flag can be set with no reason.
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

                    // KampanyaId has no relationship in this model, so no foreign key guards it
                    // and no index covers it. KampanyaAdi keeps the campaign's name on the line
                    // itself, so the text survives even if the Kampanya row changes or is flagged
                    // deleted.
                    b.Property<string>("KampanyaAdi")
                        .HasMaxLength(100)
                        .HasColumnType("character varying(100)");

                    b.Property<Guid?>("KampanyaId")
                        .HasColumnType("uuid");

                    b.Property<long>("KampanyaIndirimi")
                        .HasColumnType("bigint");

                    // KdvOrani here is a bare integer copied onto the line, not a reference to the
                    // KdvOrani entity. The line keeps its rate even if that table changes.
                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    // Miktar and OdenenMiktar are bigint like the money columns. Any fractional
                    // quantity must be scaled to a whole number by the code before it is stored.
                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<long>("OdenenMiktar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // OzelliklerJson is capped at 4000 characters as character varying. PostgreSQL
                    // rejects a longer value with an error rather than cutting it, so a long
                    // option list makes the INSERT or UPDATE fail.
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

                    // UrunAdi is required and at most 200 characters. Writing null fails on the
                    // NOT NULL constraint, and an empty string is accepted.
                    b.Property<string>("UrunAdi")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // These single-column indexes back the foreign keys declared in the
                    // relationship pass. PostgreSQL does not index foreign key columns by itself,
                    // so without them, loading a parent's lines or checking a Restrict delete
                    // would scan the table.
                    b.HasIndex("AdisyonId");

                    b.HasIndex("EkleyenPersonelId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("AdisyonKalemleri");
                });

            // Payment rows hang off an Adisyon through AdisyonId and are removed with it when the
            // Adisyon row is truly deleted, because the relationship pass makes that link Cascade.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");

                    // AlinanNakit is nullable, so a payment can carry no received-cash figure at
                    // all. Zero is a stored value and is not the same as null here.
                    b.Property<long?>("AlinanNakit")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // KasaId and VardiyaId are plain uuid columns. The relationship pass declares
                    // no foreign key for them on this entity, so the database accepts any value,
                    // including ids that match no row.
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

                    // UrunBazli is a plain boolean with no index. Queries that filter on it read
                    // every candidate row.
                    b.Property<bool>("UrunBazli")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    // Zaman is a separate timestamp with its own index, distinct from
                    // OlusturmaZamani. Reports that filter payments by Zaman use that index, while
                    // filters on OlusturmaZamani have none on this table.
                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("AdisyonId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Zaman");

                    b.ToTable("AdisyonOdemeleri");
                });

            // At most one live draft can exist per KasaId, because the unique index filters out
            // only rows flagged deleted. Saving a second live draft for the same register fails.
            // The existing one must be updated, or flagged deleted first.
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

                    // PersonelId is optional, so a draft can exist with no staff member attached.
                    // The relationship pass matches this with an optional foreign key.
                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");

                    // SepetJson is required text with no length limit. The database stores it
                    // without checking that it is valid JSON.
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

            // Purchase document lines link to AlisBelgesi with Cascade and to Urun as a required
            // reference. Unlike SatisSatiri, no unique index covers the parent and SiraNo, so the
            // database does not stop two lines of one document from sharing a SiraNo.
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

                    // SatirToplami is stored, not computed. Nothing in the schema ties it to
                    // Miktar times BirimFiyat or to KdvOrani.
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

            // Purchase documents are unique per supplier and document number among live rows. For
            // example, supplier T with BelgeNo "A-100" can appear only once unless the earlier row
            // is flagged deleted. Another supplier may reuse "A-100", because the index covers
            // TedarikciId and BelgeNo together.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // AraToplam, KdvToplam and GenelToplam are stored totals. The database does
                    // not check them against the lines, so the code that saves a document must
                    // recompute them whenever the lines change.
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

                    // OnayZamani is nullable and stays null until something sets it. No constraint
                    // ties it to Durum.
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

            // Settings are key and value pairs. Anahtar is unique among live rows and limited to
            // 100 characters, while Deger is unlimited required text, so any structured value is
            // stored and read back as a string.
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

                    // Because the filter excludes deleted rows, a flagged-deleted setting keeps
                    // its key in the table without blocking a new live row with the same key.
                    // Clearing Silindi on the old row while the new one is live would then fail
                    // with a unique violation.
                    b.HasIndex("Anahtar")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Ayarlar");
                });

            // Bank accounts carry an opening balance as bigint and a required three-character code
            // column. Unlike most named entities here, Ad has no unique index, so two accounts may
            // share a name.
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

                    // Iban is optional and limited to 34 characters. Nothing in the schema checks
                    // its format.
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

            // Held receipts store the basket as unlimited text, together with a stored total. They
            // point to a required Kasa and Personel and an optional Musteri. Unlike
            // AktifSepetTaslagi, any number of live rows may exist per KasaId, because this KasaId
            // index is not unique.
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

                    // ToplamTutar is kept beside SepetJson. The database does not recompute it
                    // from the JSON, so the two can disagree if only one is updated.
                    b.Property<long>("ToplamTutar")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.ToTable("BekleyenFisler");
                });

            // Units have a name that is unique among live rows, a short form of up to ten
            // characters, and a flag OndalikliMi. Quantity columns elsewhere are all bigint, so
            // the flag only affects code that reads it.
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

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Birimler");
                });

            // Account movement rows belong to a required Musteri. They optionally reference a
            // sale, a staff member and a shift. Tur is required and TahsilatTuru optional, both as
            // text of up to 32 characters.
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

                    // Tutar is a single bigint, with no separate debit and credit columns. Whether
                    // a row raises or lowers a balance can only follow from Tur or the sign of
                    // Tutar, as the writing code decides. Musteri.Bakiye is not updated by the
                    // database.
                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("SatisId");

                    b.HasIndex("VardiyaId");

                    // The composite index serves the common pattern of one customer's movements in
                    // time order. An example is WHERE MusteriId = @m ORDER BY OlusturmaZamani,
                    // which reads the index in order without a sort.
                    b.HasIndex("MusteriId", "OlusturmaZamani");

                    b.ToTable("CariHareketler");
                });

            // Audit rows record an operation name, optional old and new values of up to 2000
            // characters each, and an optional reference to a row by VarlikId and VarlikTuru.
            // Kasa, PersonelId and OnaylayanPersonelId are all optional links.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // EskiDeger and YeniDeger are character varying(2000). A longer value makes
                    // the insert fail rather than being truncated, so callers that log large
                    // values must shorten them first.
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

                    // VarlikId has no relationship and no index. It can hold the id of a row from
                    // any table, and the database does not check that such a row exists.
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

                    // Audit queries by operation over a time range use this index. Queries by time
                    // alone use the separate OlusturmaZamani index.
                    b.HasIndex("Islem", "OlusturmaZamani");

                    b.ToTable("DenetimKayitlari");
                });

            // Exchange rate rows are unique per three-character Kod among live rows. So refreshing
            // a rate means updating the existing row, or flagging it deleted before inserting a
            // new one. Kur is a bigint, so any fractional rate must be scaled before it is stored.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DovizKuru", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // ElleSabit is a plain flag stored with each rate. Kaynak is required text of
                    // up to 40 characters, and KurZamani records when the rate applies, separately
                    // from the row's own timestamps.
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

            // E-invoice headers are unique by Ettn among live rows. Importing the same Ettn twice
            // fails unless the first row is flagged deleted. AlisBelgesiId is optional and has no
            // foreign key or index on this entity.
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

                    // GondericiVkn is required and at most 11 characters. The schema does not
                    // check that it holds only digits or any fixed length.
                    b.Property<string>("GondericiVkn")
                        .IsRequired()
                        .HasMaxLength(11)
                        .HasColumnType("character varying(11)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime?>("IslemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // Kaynak and Durum are required short texts. IslemeZamani is nullable and is
                    // set separately, with no constraint tying it to Durum.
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

                    b.HasIndex("Ettn")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("EFaturalar");
                });

            // E-invoice lines cascade with their EFatura through EFaturaId. UrunId is optional and
            // has no foreign key or index, so a line can exist before it is matched to a product,
            // or point at an id that matches none.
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

                    // Tutar, BirimFiyat and Miktar are independent bigints here too. Barkod and
                    // SaticiKodu are optional texts with no index, so looking a line up by them
                    // scans the table.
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

            // Price history rows reference a required Urun and an optional Personel. They hold the
            // old and new price as bigints and a required Tur. The composite index returns one
            // product's changes in order of creation.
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

            // Operating expenses reference an optional bank account through a Restrict
            // relationship and a PersonelId that has no foreign key on this entity. Tarih is
            // indexed on its own, separately from the row's creation time.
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

            // Campaign rows hold their settings as plain columns: AlAdet, OdeAdet, EsikAdet,
            // Gunler and Oncelik are integers, and Deger is a bigint. BaslangicDakika, BitisDakika
            // and both validity dates are nullable, so null leaves that bound open. UrunId and
            // KategoriId are optional uuids with no foreign key and no index.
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

                    // The index on the Aktif boolean helps only when few rows share the value
                    // being searched for. It does not change which campaigns apply.
                    b.HasIndex("Aktif");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Kampanyalar");
                });

            // Registers have a KasaKodu unique among live rows and a SonFisSirasi counter stored
            // as bigint. Only the Surum token guards the counter against concurrent updates. For
            // example, if two terminals both read SonFisSirasi 41 with Surum 7 and both try to
            // store 42, the second UPDATE matches no row, provided each writer also changes Surum.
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

                    // LisansCihazId is an optional uuid with no relationship or index.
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

            // Cash movements require a Personel and a Vardiya. Through Vardiya.KasaHareketleri,
            // each movement is reachable from its shift. Tutar is a bigint and Tur a required text
            // of up to 32 characters.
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

            // Categories form a tree through the optional UstKategoriId. Null marks a root. The
            // database does not stop cycles such as a category being its own ancestor.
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

                    // The display flags and order numbers are independent columns. None of the
                    // SiraNo, KafeSiraNo or QrSiraNo values is unique, so two categories can share
                    // a position, and their relative order then depends on whatever else the query
                    // sorts by.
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

                    // Renk allows up to 9 characters and Ikon up to 8. The schema does not check
                    // their content.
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

            // This entity links a Kategori to an Urun. The pair is unique among live rows, so the
            // same product appears at most once in a category's menu. Both links cascade, so truly
            // deleting either the category or the product removes the link rows.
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

            // Tax rate rows store Oran as an integer. Line entities copy that integer into their
            // own KdvOrani columns instead of linking here, while Urun links by KdvOraniId.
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

            // Brands have a name unique among live rows. Urun references them through an optional
            // Restrict relationship, so a brand still in use by products cannot be truly deleted.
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

                    b.ToTable("Markalar");
                });

            // Tables are unique by their integer No among live rows. Each may belong to a
            // MasaAlani through the optional AlanId, which becomes null when that area is truly
            // deleted. Sanal is a plain flag with no index.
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

            // Areas are unique by name among live rows and ordered by a non-unique SiraNo. Through
            // Masalar they list their tables.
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

                    b.ToTable("MasaAlanlari");
                });

            // Customers store a running Bakiye and a VeresiyeLimiti as bigints. The database
            // neither updates Bakiye from CariHareket rows nor checks it against the limit. Ad and
            // Telefon are indexed without uniqueness, so duplicate names or phone numbers are
            // allowed.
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

                    b.Property<long>("VeresiyeLimiti")
                        .HasColumnType("bigint");

                    // VknTckn is an optional text of at most 11 characters with no index or
                    // uniqueness.
                    b.Property<string>("VknTckn")
                        .HasMaxLength(11)
                        .HasColumnType("character varying(11)");

                    b.HasKey("Id");

                    b.HasIndex("Ad");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Telefon");

                    b.ToTable("Musteriler");
                });

            // Sale payments cascade with their Satis. AlinanNakit and ParaUstu are nullable
            // bigints. OzelOdemeTuruId is an optional uuid with no foreign key. ReferansNo is
            // optional text with no index.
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

            // Custom payment types are unique by name among live rows and ordered by SiraNo.
            // Payment rows reference them only by an unchecked OzelOdemeTuruId.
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

                    b.ToTable("OzelOdemeTurleri");
                });

            // Option templates are unique by name among live rows. Through Ozellikler they own
            // UrunOzelligi rows, which cascade when a template is truly deleted.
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

            // Staff rows require a KullaniciKodu unique among live rows and a PinHash of up to 256
            // characters, and each belongs to a required Rol. SonGirisZamani stays null until it
            // is first set.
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

            // Roles are unique by name among live rows. MaksIndirimOrani is a plain integer with
            // no range check in the schema.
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

                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Roller");
                });

            // Permission rows pair a role with a Yetki text. The pair is unique among live rows,
            // so granting the same permission twice to a role fails. Truly deleting a role
            // cascades to its rows.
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

            // Sales reference a required Kasa, Personel and Vardiya and an optional Musteri. A
            // return refers back to its source sale through IadeKaynakSatisId. The stored totals
            // AraToplam, IndirimToplam, KdvToplam and GenelToplam are not derived by the database.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long>("AraToplam")
                        .HasColumnType("bigint");

                    b.Property<int?>("CagriNo")
                        .HasColumnType("integer");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // FisNo is required and at most 32 characters. Its unique index below has no
                    // Silindi filter, so a receipt number stays taken even after its sale is
                    // flagged deleted.
                    b.Property<string>("FisNo")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("GenelToplam")
                        .HasColumnType("bigint");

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

                    // This index is unique across all rows, deleted or not. For example, if sale
                    // "K1-000042" is flagged deleted, inserting another sale with FisNo
                    // "K1-000042" still fails.
                    b.HasIndex("FisNo")
                        .IsUnique();

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Tarih");

                    b.HasIndex("VardiyaId");

                    b.HasIndex("Durum", "Tarih");

                    // PostgreSQL treats nulls in a unique index as distinct by default. So
                    // ordinary sales, whose IadeKaynakSatisId and IadeSirasi are null, never
                    // collide. For returns of one source sale, each IadeSirasi may appear once: a
                    // second return numbered 1 against the same sale fails. No Silindi filter
                    // applies here either.
                    b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                        .IsUnique();

                    b.ToTable("Satislar");
                });

            // Sale lines cascade with their Satis and reference a required Urun. Like the Adisyon
            // lines, they copy the product name, the tax rate as an integer and the campaign name.
            // A returned line can point back to its original through IadeKaynakSatirId.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<long>("BirimFiyat")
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

                    // SatirIndirimi, KampanyaIndirimi, KdvTutari and SatirToplami are stored
                    // separately. The database does not compute SatirToplami from Miktar,
                    // BirimFiyat and the discounts, so the writing code must keep them consistent.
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

            // Count lines belong to a StokSayimi, cascading with it, and reference a required
            // Urun. Each product appears at most once among a count's live lines. SistemMiktari
            // and SayilanMiktar are stored side by side, and no difference column is kept.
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

            // Stock movements reference a required Urun and an optional Kasa and Personel. Miktar
            // is a signed bigint, and the database does not update Urun.MevcutStok from these
            // rows. BirimMaliyet is nullable.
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

                    // KaynakBelgeTuru and KaynakBelgeId have no foreign key. The pair can point at
                    // a row of any document table, and this index finds all movements created by
                    // one document, for example WHERE KaynakBelgeTuru = @t AND KaynakBelgeId =
                    // @id.
                    b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

                    // This index serves one product's movements in date order, as when stock is
                    // rebuilt or a product's history is listed.
                    b.HasIndex("UrunId", "Tarih");

                    b.ToTable("StokHareketleri");
                });

            // Count headers require a Personel and carry a required Durum. BitisZamani stays null
            // until set. Their lines are reached through Satirlar.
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

            // Suppliers have an indexed but non-unique Ad. Their contact and tax columns are
            // optional texts with length caps only. Through AlisBelgeleri they list their purchase
            // documents.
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

            // Supplier movements require a Tedarikci. They can optionally reference a purchase
            // document, a cash movement, a staff member and a shift, all without cascade.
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

                    // Only rows that have an AlisBelgesiId and are not flagged deleted enter this
                    // unique index. So a purchase document can be linked to at most one live
                    // supplier movement, while any number of movements can have no document.
                    b.HasIndex("AlisBelgesiId")
                        .IsUnique()
                        .HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaHareketiId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    // This index returns one supplier's movements in order of creation.
                    b.HasIndex("TedarikciId", "OlusturmaZamani");

                    b.ToTable("TedarikciHareketleri");
                });

            // Products carry their own stock level, critical level, sale and purchase prices as
            // bigints. Many display and weighing options are plain columns. They require a Birim
            // and a KdvOrani, and optionally reference two categories and a brand.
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

                    b.Property<string>("AlerjenEtiketleri")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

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

                    b.Property<long>("KritikStok")
                        .HasColumnType("bigint");

                    b.Property<Guid?>("MarkaId")
                        .HasColumnType("uuid");

                    // MevcutStok is a stored column that the database does not derive from
                    // StokHareketi. Together with the Surum token, it is the only guard against
                    // lost updates when two writers adjust the same product.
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

                    // Only live rows with a non-null Sku enter this unique index. So any number of
                    // products may have no SKU, while two live products with the same SKU fail.
                    b.HasIndex("Sku")
                        .IsUnique()
                        .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

                    // The same rule holds for TeraziUrunKodu. Each live product's scale code is
                    // unique when present, and products without one are outside the index.
                    b.HasIndex("TeraziUrunKodu")
                        .IsUnique()
                        .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

                    b.ToTable("Urunler");
                });

            // Barcodes are unique among live rows across all products. So a barcode can belong to
            // only one live product at a time. Carpan is a required bigint, and OzelFiyat is
            // nullable.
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

                    b.HasIndex("Barkod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("UrunBarkodlari");
                });

            // Images store the raw bytes in a required bytea column together with a content-type
            // text. The unique filtered index allows one live image per product, although the
            // relationship itself is declared one-to-many.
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

            // Product options belong either to a product or to a template, since both UrunId and
            // SablonId are optional, and each cascades when its parent is truly deleted. The two
            // composite indexes list one parent's options in SiraNo order. Neither index is
            // unique.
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

            // Shifts belong to a required Kasa and record the opening cash, the expected cash, and
            // the nullable counted cash and difference as bigints. The database does not compute
            // Fark from SayilanNakit and BeklenenNakit.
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

                    // This index is given an explicit name, so the database keeps that name
                    // instead of one EF would derive. It allows at most one live shift with Durum
                    // exactly 'Acik' per register. Opening a second shift fails until the first is
                    // moved to another state or flagged deleted.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    // This index lists one register's shifts in opening order. The single-column
                    // AcilisZamani index serves queries that span all registers.
                    b.HasIndex("KasaId", "AcilisZamani");

                    b.ToTable("Vardiyalar");
                });

            // The relationship pass starts here. Each HasOne names the principal entity and the
            // reference navigation on this side, and WithMany names the inverse collection when
            // one exists. An empty WithMany means the principal has no collection pointing back.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    // Restrict means the database refuses to delete a Personel row while any
                    // Adisyon still references it as the opener. EF also throws if such a delete
                    // is attempted with dependents loaded.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // This relationship is inverse to Masa.Adisyonlar. Together with the filtered
                    // unique index on MasaId, it lets a table hold many past Adisyon rows but at
                    // most one open live one.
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
                    // Cascade means a real DELETE of an Adisyon removes its lines at the database
                    // level, and EF deletes tracked lines along with it. Setting Silindi on the
                    // Adisyon does not trigger this.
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

                    // Lines keep a Restrict link to Urun, so a product that appears on any line
                    // cannot be truly deleted. Flagging it with Silindi remains possible.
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
                    // Payments cascade with their Adisyon in the same way as its lines, while
                    // their PersonelId link is Restrict. So truly deleting an Adisyon removes its
                    // payments but not the staff row.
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
                    // This link is required but sets no delete behaviour, unlike the Cascade and
                    // Restrict links above. EF's default for the relationship applies.
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany()
                        .HasForeignKey("KasaId")
                        .IsRequired();

                    // Only the foreign key is given here, with no IsRequired. This matches the
                    // nullable PersonelId column, so a draft may have no staff member.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                        .WithMany()
                        .HasForeignKey("PersonelId");

                    b.Navigation("Kasa");

                    b.Navigation("Personel");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b =>
                {
                    // Purchase lines cascade with their document, while their product link is
                    // required with no delete behaviour set. Truly deleting a document removes its
                    // lines but does not touch the products.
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

                    // This relationship is inverse to Tedarikci.AlisBelgeleri. Together with the
                    // unique (TedarikciId, BelgeNo) index, it keeps a supplier's live document
                    // numbers distinct.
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

                    // Musteri is optional on held receipts because MusteriId is nullable. A
                    // receipt can be held before a customer is chosen.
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
                    // This relationship is inverse to Musteri.CariHareketler. The other three
                    // links on this entity are optional and have no inverse collection.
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
                    // All three references here are optional, matching nullable columns. An audit
                    // row can therefore exist with no register, no acting staff member and no
                    // approver.
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany()
                        .HasForeignKey("KasaId");

                    // Two separate relationships point at Personel. They are told apart by their
                    // navigation names, OnaylayanPersonel and Personel, and by their foreign key
                    // columns.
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
                    // E-invoice lines cascade with their header through EFatura.Kalemler.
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

                    // This relationship is inverse to Urun.FiyatGecmisi. The history rows need
                    // their product, and the changing staff member is optional.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("FiyatGecmisi")
                        .HasForeignKey("UrunId")
                        .IsRequired();

                    b.Navigation("DegistirenPersonel");

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
                {
                    // BankaHesabiId is optional, yet the link is Restrict. An expense may have no
                    // account, but an account that any expense references cannot be truly deleted.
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

                    // A cash movement requires its shift. It is inverse to
                    // Vardiya.KasaHareketleri.
                    b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                        .WithMany("KasaHareketleri")
                        .HasForeignKey("VardiyaId")
                        .IsRequired();

                    b.Navigation("Personel");

                    b.Navigation("Vardiya");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
                {
                    // The self-reference gives each category an optional parent and a collection
                    // of children, AltKategoriler. No delete behaviour is set here.
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori")
                        .WithMany("AltKategoriler")
                        .HasForeignKey("UstKategoriId");

                    b.Navigation("UstKategori");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KategoriMenuUrunu", b =>
                {
                    // Both sides of the menu link cascade. Truly deleting either a category or a
                    // product removes the link rows, and the other side is left untouched.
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
                    // SetNull means truly deleting a MasaAlani clears AlanId on its tables instead
                    // of deleting them or refusing. The tables then belong to no area.
                    b.HasOne("VelnoZo.Data.Varliklar.MasaAlani", "Alan")
                        .WithMany("Masalar")
                        .HasForeignKey("AlanId")
                        .OnDelete(DeleteBehavior.SetNull);

                    b.Navigation("Alan");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
                    // Payments cascade with their sale through Satis.Odemeler.
                    b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis")
                        .WithMany("Odemeler")
                        .HasForeignKey("SatisId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Satis");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b =>
                {
                    // Each staff member requires a role. This is inverse to Rol.Personeller. No
                    // delete behaviour is set, unlike the Cascade link from RolYetkisi.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Personeller")
                        .HasForeignKey("RolId")
                        .IsRequired();

                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
                {
                    // Permission rows cascade with their role. Truly deleting a role removes its
                    // permissions, while its staff keep their reference under the relationship
                    // above.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Yetkiler")
                        .HasForeignKey("RolId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    // The sale self-reference links a return to its source through
                    // IadeKaynakSatisId. The source sale reaches its returns through Iadeler.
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
                    // The line-level self-reference mirrors the sale-level one. A return line
                    // points at the line it returns, and that line lists its returns in
                    // IadeSatirlari.
                    b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir")
                        .WithMany("IadeSatirlari")
                        .HasForeignKey("IadeKaynakSatirId");

                    // Sale lines cascade with their sale through Satis.Satirlar.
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
                    // Count lines cascade with their StokSayimi, while their product link is
                    // required with no delete behaviour set.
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

                    // Stock movements require their product and are inverse to
                    // Urun.StokHareketleri. Kasa and Personel stay optional.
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
                    // The AlisBelgesi link has no inverse collection. The filtered unique index on
                    // AlisBelgesiId, not the relationship, limits each document to one live
                    // movement.
                    b.HasOne("VelnoZo.Data.Varliklar.AlisBelgesi", "AlisBelgesi")
                        .WithMany()
                        .HasForeignKey("AlisBelgesiId");

                    // KasaHareketiId is optional. Its index supports finding the supplier movement
                    // tied to one cash movement, and the index is not unique.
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

                    // Products reference Kategori twice. KafeKategori has no inverse collection,
                    // while Kategori is inverse to Kategori.Urunler, so only the second
                    // relationship fills that collection.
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

                    // The brand link is optional and Restrict, so a brand used by any product
                    // cannot be truly deleted.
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
                    // Barcodes cascade with their product through Urun.Barkodlar.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("Barkodlar")
                        .HasForeignKey("UrunId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
                {
                    // Declared as one-to-many with no inverse collection, the image relationship
                    // itself allows many images per product. Only the filtered unique index on
                    // UrunId narrows this to one live image.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany()
                        .HasForeignKey("UrunId")
                        .IsRequired();

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzelligi", b =>
                {
                    // Options cascade with whichever parent they belong to. An option with both
                    // SablonId and UrunId set would be removed by a real delete of either.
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
                {
                    // Shifts reference Personel twice, for the opener and the optional closer.
                    // Each relationship has its own navigation name and foreign key column.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .IsRequired();

                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "KapatanPersonel")
                        .WithMany()
                        .HasForeignKey("KapatanPersonelId");

                    // This relationship is inverse to Kasa.Vardiyalar. Together with the named
                    // filtered unique index, it lets a register list all its shifts while holding
                    // at most one open live one.
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany("Vardiyalar")
                        .HasForeignKey("KasaId")
                        .IsRequired();

                    b.Navigation("AcanPersonel");

                    b.Navigation("KapatanPersonel");

                    b.Navigation("Kasa");
                });

            // The last pass names the collection navigations on principal entities. Each name here
            // must match a WithMany argument above, or EF would treat the collection as a separate
            // relationship.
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
                    // Satis has three collections. Iadeler comes from its self-reference, while
                    // Odemeler and Satirlar come from the Odeme and SatisSatiri relationships.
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

            // Urun exposes only four collections, although other entities also reference Urun.
            // Those relationships were declared with an empty WithMany, so they have no collection
            // here.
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
