/*
 * Adds one optional text column, HazirlanmaBolumu, to the Urunler table in PostgreSQL and records
 * the full EF Core model as it stands once that column exists. Up creates the column as character
 * varying(40) allowing NULL, and Down drops it again. BuildTargetModel rebuilds every entity,
 * index and relationship of PosDbContext by name, including the Urun property that matches what Up
 * creates. The DbContext attribute binds this migration to PosDbContext, and the Migration
 * attribute's id places it in the ordered list of migrations. Up and the target model must agree
 * on type, length and nullability, or the next model comparison will report a change that no
 * migration ever applied.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120010340_SiparisHazirlanmaBolumu")]
    public class SiparisHazirlanmaBolumu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Adds the column with nullable: true and no default value, so every existing Urunler
            // row reads NULL afterwards and no stored value has to be written or rewritten.
            // Because the type is character varying(40), PostgreSQL rejects any later insert or
            // update whose HazirlanmaBolumu text is longer than 40 characters. The 40 here and the
            // HasMaxLength(40) on the Urun property in BuildTargetModel must stay equal; changing
            // one alone leaves the table and the model out of step.
            migrationBuilder.AddColumn<string>(
                name: "HazirlanmaBolumu",
                table: "Urunler",
                type: "character varying(40)",
                maxLength: 40,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up by dropping the column outright, so any HazirlanmaBolumu text saved
            // since Up ran is lost. Applying Up again recreates the column with every row NULL and
            // does not bring the old values back. No index or relationship in the target model
            // uses this column, so the drop needs no other step first.
            migrationBuilder.DropColumn(
                name: "HazirlanmaBolumu",
                table: "Urunler");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.34")
                .HasAnnotation("Relational:MaxIdentifierLength", 63);

            // Sets the Npgsql convention that integer key columns generated on add become
            // PostgreSQL identity columns of the BY DEFAULT kind, which accept an explicitly
            // supplied value as well as a generated one.
            NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

            // Entities are named by their full type name as a string, so this description is a
            // fixed picture of the schema at this step that does not depend on the current entity
            // classes. Each block lists columns first, then the key and indexes, then the table
            // name; relationships come in a later block with the same name, and EF Core merges
            // both into one entity type.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    // Every entity in this model has a single uuid column named Id as its key. No
                    // HasDefaultValueSql appears on it, so in this model the database gives the
                    // key no default value of its own.
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // AcanPersonelId is a non-nullable uuid, so every Adisyon row must name a
                    // Personel; the relationship block further down turns this into a required
                    // foreign key to Personeller.
                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("uuid");

                    // Without IsRequired a string column is nullable, so Aciklama may be NULL;
                    // when set, the character varying(500) type caps it at 500 characters and
                    // PostgreSQL rejects longer text.
                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // PostgreSQL stores timestamp with time zone as an absolute instant, held
                    // internally in UTC, and does not keep the offset that was sent with the
                    // value. Every DateTime column in this model uses this type, so values compare
                    // as instants regardless of the zone they came from.
                    b.Property<DateTime>("AcilisZamani")
                        .HasColumnType("timestamp with time zone");

                    // Durum is stored as text of at most 32 characters, not as a number, and
                    // IsRequired makes it NOT NULL. The partial unique index on MasaId below
                    // compares this column with the literal 'Acik', so that rule only covers rows
                    // whose Durum holds exactly that text.
                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    // GuncellemeZamani and OlusturmaZamani are NOT NULL timestamps on every
                    // entity, and this model gives them no database default, so each insert has to
                    // carry both values.
                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // KapanisZamani and KapatanPersonelId are nullable, so an Adisyon row can
                    // exist with both NULL; the other timestamps of the row are always set.
                    b.Property<DateTime?>("KapanisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<Guid?>("KapatanPersonelId")
                        .HasColumnType("uuid");

                    // MasaId is required and indexed through the partial unique index below rather
                    // than through a plain index; that unique index also serves lookups of the
                    // 'Acik' row for one Masa.
                    b.Property<Guid>("MasaId")
                        .HasColumnType("uuid");

                    // OdenenToplam and Toplam are bigint columns, so they hold whole numbers only,
                    // with a range of roughly plus or minus 9.2 quintillion; the schema does not
                    // relate OdenenToplam to Toplam.
                    b.Property<long>("OdenenToplam")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // SatisId is a nullable uuid with no relationship declared for it, so the
                    // database does not check that a non-NULL value matches any existing row.
                    b.Property<Guid?>("SatisId")
                        .HasColumnType("uuid");

                    // Silindi is a plain boolean present on every entity. Most unique indexes in
                    // this model leave out rows where it is true, so setting Silindi frees a value
                    // for reuse by another row without deleting anything.
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // IsConcurrencyToken makes EF Core add the Surum value it originally read to
                    // the WHERE clause of each UPDATE and DELETE it sends for this row. If Surum
                    // changed in the meantime, the statement matches zero rows and SaveChanges
                    // throws DbUpdateConcurrencyException instead of overwriting. Example: two
                    // contexts load Surum 5; the first saves and its update sets Surum to 6; the
                    // second still filters on 5, matches nothing, and fails. Every entity in this
                    // model carries the same token.
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<long>("Toplam")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    // A single-column index on AcanPersonelId lets PostgreSQL find the rows that
                    // refer to one Personel without scanning the table; PostgreSQL does not create
                    // indexes on foreign key columns by itself.
                    b.HasIndex("AcanPersonelId");

                    // Every entity in this model indexes GuncellemeZamani, which supports range
                    // conditions and ordering on that timestamp, such as selecting all rows
                    // changed after a given instant.
                    b.HasIndex("GuncellemeZamani");

                    // Partial unique index: only rows whose Durum is exactly 'Acik' and whose
                    // Silindi is false are indexed, so at most one such Adisyon can exist per
                    // MasaId. Example: a Masa may have any number of rows in other states, but
                    // inserting a second 'Acik' row for it fails with a unique violation until the
                    // first changes Durum or gets Silindi true. Column names are double-quoted in
                    // the filter because they were created with mixed case, and PostgreSQL folds
                    // unquoted names to lower case.
                    b.HasIndex("MasaId")
                        .IsUnique()
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    // Composite index on Durum then AcilisZamani: it serves queries that fix Durum
                    // and filter or sort on AcilisZamani. Since Durum leads, it does not help a
                    // query on AcilisZamani alone.
                    b.HasIndex("Durum", "AcilisZamani");

                    // Maps the entity to the Adisyonlar table; every table name in this model is
                    // set explicitly and is the name that raw SQL, such as the index filters, has
                    // to use.
                    b.ToTable("Adisyonlar");
                });

            // AdisyonKalemi stores UrunAdi, BirimFiyat and KdvOrani in its own columns beside
            // UrunId, so these values stay as written when the referenced Urun row changes later.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonKalemi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // AdisyonId is required; together with the cascade relationship further down
                    // it binds each row to exactly one Adisyon.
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

                    // Ikram is a plain boolean; the schema sets no rule linking it to Tutar or
                    // Indirim.
                    b.Property<bool>("Ikram")
                        .HasColumnType("boolean");

                    b.Property<long>("Indirim")
                        .HasColumnType("bigint");

                    // KdvOrani here is an integer column holding the number itself; AdisyonKalemi
                    // has no foreign key to the KdvOrani table defined further down.
                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    // OdenenMiktar is a separate bigint beside Miktar, and the schema itself sets
                    // no bound that relates the two.
                    b.Property<long>("OdenenMiktar")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // OzelliklerJson is character varying(4000), not a json or jsonb column, so
                    // PostgreSQL enforces only the 4000-character limit and does not check that
                    // the text is valid JSON.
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

                    // UrunAdi is required and capped at 200 characters, so each row carries a
                    // non-NULL name of its own even though UrunId is stored too.
                    b.Property<string>("UrunAdi")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // Indexing AdisyonId lets the rows of one Adisyon be read, and lets a
                    // cascading delete from Adisyonlar find them, without scanning
                    // AdisyonKalemleri.
                    b.HasIndex("AdisyonId");

                    b.HasIndex("EkleyenPersonelId");

                    b.HasIndex("GuncellemeZamani");

                    // UrunId is indexed so that the Restrict check on deleting an Urun, and any
                    // lookup of rows by Urun, can use an index.
                    b.HasIndex("UrunId");

                    b.ToTable("AdisyonKalemleri");
                });

            // AdisyonOdemesi holds payment rows for an Adisyon, each with its own Tur, Tutar and
            // Zaman, and cascades with its Adisyon as set in the relationship block below.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");

                    // AlinanNakit is a nullable bigint, so a row can store NULL, which is a
                    // separate state from storing 0.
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

                    // Tur is required text of at most 32 characters; there is no index on it, so
                    // filtering by Tur alone scans the rows of the table or of an index chosen for
                    // another column.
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

                    // Zaman is a timestamp distinct from OlusturmaZamani and GuncellemeZamani, and
                    // it gets its own index below for queries by that instant.
                    b.Property<DateTime>("Zaman")
                        .HasColumnType("timestamp with time zone");

                    b.HasKey("Id");

                    b.HasIndex("AdisyonId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    // The Zaman index supports range queries such as all AdisyonOdemesi rows
                    // between two instants.
                    b.HasIndex("Zaman");

                    b.ToTable("AdisyonOdemeleri");
                });

            // AktifSepetTaslagi keeps one serialized SepetJson per Kasa among live rows, enforced
            // by the partial unique index on KasaId below.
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

                    // PersonelId is a nullable uuid, so a row may exist with no Personel attached.
                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");

                    // SepetJson is unbounded text and NOT NULL; PostgreSQL stores it as plain text
                    // and does not parse it.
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

                    // At most one row with Silindi false may exist per KasaId. Saving a second
                    // live row for the same Kasa fails with a unique violation, so replacing the
                    // content means updating the existing row, or setting Silindi on it before
                    // inserting a new one.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("PersonelId");

                    b.ToTable("AktifSepetTaslaklari");
                });

            // AlisBelgeSatiri rows belong to one AlisBelgesi and point at one Urun; they cascade
            // with their AlisBelgesi as set in the relationship block below.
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

                    // SatirToplami is stored, not derived: the database does not compute it from
                    // Miktar and BirimFiyat, so it keeps whatever value was written even if those
                    // columns change.
                    b.Property<long>("SatirToplami")
                        .HasColumnType("bigint");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // SiraNo is an ordinary integer here; unlike SatisSatiri, no index makes it
                    // unique within its AlisBelgesi, so two lines of one AlisBelgesi may share a
                    // number.
                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // AlisBelgesiId is indexed so the lines of one AlisBelgesi can be read, and
                    // cascaded on delete, without a table scan.
                    b.HasIndex("AlisBelgesiId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("AlisBelgeSatirlari");
                });

            // AlisBelgesi stores AraToplam, KdvToplam and GenelToplam as separate bigint columns;
            // the schema does not recompute them from the lines.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long>("AraToplam")
                        .HasColumnType("bigint");

                    // BelgeNo is required text of at most 50 characters; its uniqueness is scoped
                    // per Tedarikci by the index below.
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

                    // OnayZamani is nullable, so it may stay NULL while OlusturmaZamani and
                    // GuncellemeZamani are always set.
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

                    // BelgeTarihi has its own index for range queries and ordering by that date,
                    // separate from the creation timestamp.
                    b.HasIndex("BelgeTarihi");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    // BelgeNo is unique only within one Tedarikci and only among rows with Silindi
                    // false. Example: two Tedarikci rows may each own a live AlisBelgesi numbered
                    // A-1, but one Tedarikci cannot hold two live rows numbered A-1; once one of
                    // them has Silindi true, A-1 can be used again for that Tedarikci.
                    b.HasIndex("TedarikciId", "BelgeNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("AlisBelgeleri");
                });

            // Ayar is a key and value store: each live row pairs an Anahtar of at most 100
            // characters with a text Deger.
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

                    // Deger is unbounded text and NOT NULL, so every Ayar row stores a string
                    // value, whatever type the reading code turns it into.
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

                    // Among rows with Silindi false each Anahtar appears once, so reading a
                    // setting by Anahtar returns at most one live row; inserting a second live row
                    // with the same Anahtar fails.
                    b.HasIndex("Anahtar")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Ayarlar");
                });

            // BankaHesabi has no unique index apart from its key, so two rows may share Ad, Banka
            // and Iban.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.BankaHesabi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // AcilisBakiyesi is a stored bigint; the schema keeps no running balance
                    // column for this entity beside it.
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

                    // ParaBirimi is required and limited to 3 characters by character varying(3).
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

            // BekleyenFis stores a serialized SepetJson with a ToplamTutar beside it; the two are
            // independent columns, so the database does not check that the total matches the
            // content.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.BekleyenFis", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // KasaId here has only a plain non-unique index, so one Kasa can hold any
                    // number of BekleyenFis rows at the same time, unlike AktifSepetTaslagi.
                    b.Property<Guid>("KasaId")
                        .HasColumnType("uuid");

                    // MusteriId is nullable, so a row may have no Musteri; the relationship block
                    // below makes it an optional foreign key.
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

            // Birim rows are small lookup records with a required Ad and KisaAd; OndalikliMi is a
            // plain boolean column.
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

                    // Ad is unique among live Birim rows; KisaAd has no such index, so two live
                    // rows may share a KisaAd.
                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Birimler");
                });

            // CariHareket rows belong to one Musteri and may also refer to a Satis, a Personel and
            // a Vardiya, each of those optional.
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

                    // TahsilatTuru is nullable while Tur is required, so every row has a Tur but
                    // only some carry a TahsilatTuru.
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

                    // Composite index on MusteriId then OlusturmaZamani: it serves reading one
                    // Musteri's rows in creation order or between two instants, and because
                    // MusteriId leads it also covers lookups by MusteriId alone.
                    b.HasIndex("MusteriId", "OlusturmaZamani");

                    b.ToTable("CariHareketler");
                });

            // DenetimKaydi rows record an Islem with optional EskiDeger and YeniDeger text, each
            // capped at 2000 characters.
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

                    // VarlikId and VarlikTuru have no relationship declared, so the database does
                    // not check that VarlikId matches a row in any table; both may be NULL.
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

                    // OlusturmaZamani has its own index here in addition to the composite one
                    // below, so queries by time alone do not depend on an Islem value.
                    b.HasIndex("OlusturmaZamani");

                    b.HasIndex("OnaylayanPersonelId");

                    b.HasIndex("PersonelId");

                    // Islem then OlusturmaZamani serves queries that fix one Islem and range or
                    // sort by time; Islem leading means it does not serve time-only queries.
                    b.HasIndex("Islem", "OlusturmaZamani");

                    b.ToTable("DenetimKayitlari");
                });

            // DovizKuru holds one current Kur per Kod among live rows, with Kaynak, KurZamani and
            // ElleSabit stored beside it.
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

                    // Kur is a bigint, so the stored rate is a whole number; the column itself
                    // holds no fractional digits.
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

                    // Kod is unique among live rows, so a newer KurZamani for the same Kod cannot
                    // be inserted as a second live row; the existing row is updated or first
                    // marked Silindi.
                    b.HasIndex("Kod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("DovizKurlari");
                });

            // EFatura rows carry header values such as FaturaNo, GondericiVkn, KdvToplam and
            // OdenecekTutar, with their lines in EFaturaKalemi.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFatura", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // AlisBelgesiId is a nullable uuid with no relationship declared, so the
                    // database does not check that a set value matches an AlisBelgesi row.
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

                    // IslemeZamani is nullable, so a row may stay with no value there while the
                    // other timestamps are always set.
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

                    // Ettn is unique among live rows, so a second live insert with the same Ettn
                    // fails with a unique violation; after the first gets Silindi true the same
                    // Ettn can be stored again.
                    b.HasIndex("Ettn")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("EFaturalar");
                });

            // EFaturaKalemi lines belong to one EFatura and cascade with it, as set in the
            // relationship block below.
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

                    // UrunId is nullable and has no relationship declared, so a line may exist
                    // with no Urun, and a non-NULL value is not checked against Urunler.
                    b.Property<Guid?>("UrunId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // EFaturaId is indexed so the lines of one EFatura can be read and cascaded on
                    // delete without a table scan.
                    b.HasIndex("EFaturaId");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("EFaturaKalemleri");
                });

            // FiyatGecmisi stores EskiFiyat and YeniFiyat for an Urun together with a required
            // Tur, so each row keeps both values of one change.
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

                    // UrunId then OlusturmaZamani serves listing the price rows of one Urun in
                    // time order; since UrunId leads, the same index also covers lookups by UrunId
                    // alone.
                    b.HasIndex("UrunId", "OlusturmaZamani");

                    b.ToTable("FiyatGecmisleri");
                });

            // IsletmeGideri rows record a required Aciklama, Kategori, Tarih and Tutar, with an
            // optional BankaHesabi.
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

                    // Kategori here is free text of at most 60 characters, not a link to the
                    // Kategori table.
                    b.Property<string>("Kategori")
                        .IsRequired()
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // PersonelId is required but has no relationship declared, so the database
                    // does not check it against Personeller.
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

                    // Tarih is indexed for date range queries; it is separate from
                    // OlusturmaZamani, so the two may differ.
                    b.HasIndex("Tarih");

                    b.ToTable("IsletmeGiderleri");
                });

            // Kasa rows carry a required KasaKodu unique among live rows, an Aktif flag and a
            // SonFisSirasi counter.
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

                    // SonFisSirasi is stored on the Kasa row itself as a bigint; no database
                    // sequence stands behind it in this model.
                    b.Property<long>("SonFisSirasi")
                        .HasColumnType("bigint");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // KasaKodu is unique among live Kasa rows; a code can be reused only after the
                    // row holding it has Silindi true.
                    b.HasIndex("KasaKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Kasalar");
                });

            // KasaHareketi rows belong to one Vardiya through a required VardiyaId and record a
            // Tur and a Tutar.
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

                    // VardiyaId is indexed so the rows of one Vardiya can be read without a table
                    // scan.
                    b.HasIndex("VardiyaId");

                    b.ToTable("KasaHareketleri");
                });

            // Kategori rows form a tree through the nullable UstKategoriId, set up in the
            // relationship block below.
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

                    // Kategori carries three separate ordering integers, SiraNo, KafeSiraNo and
                    // QrSiraNo, with matching visibility flags; none is unique, so ties are
                    // possible and any tie-break is up to the query.
                    b.Property<int>("KafeSiraNo")
                        .HasColumnType("integer");

                    // MenuModu is required text of at most 32 characters, so every Kategori row
                    // stores a value for it.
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

                    // UstKategoriId is indexed so the children of one Kategori can be listed
                    // without a table scan.
                    b.HasIndex("UstKategoriId");

                    b.ToTable("Kategoriler");
                });

            // KategoriMenuUrunu joins a Kategori to an Urun with its own SiraNo; both foreign keys
            // cascade, as set below.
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

                    // UrunId gets its own index because the composite index below leads with
                    // KategoriId and cannot serve a lookup by UrunId alone, such as a cascade from
                    // a deleted Urun.
                    b.HasIndex("UrunId");

                    // Each Urun may appear once per Kategori among live rows; adding the same pair
                    // twice fails, while one Urun can still appear under many Kategori rows.
                    b.HasIndex("KategoriId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("KategoriMenuUrunleri");
                });

            // KdvOrani rows hold an Oran integer with Ad and Aktif; no index here makes Ad or Oran
            // unique.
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

            // Marka rows hold an Ad that is unique among live rows, plus an Aktif flag.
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

            // Masa rows carry a required Ad, an optional Bolum and an integer No.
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

                    b.Property<string>("Bolum")
                        .HasMaxLength(60)
                        .HasColumnType("character varying(60)");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<int>("No")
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

                    // No is unique among live Masa rows, so two live rows cannot share a number,
                    // while a number can be reused after its holder gets Silindi true.
                    b.HasIndex("No")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Masalar");
                });

            // Musteri rows store Bakiye and VeresiyeLimiti as bigint columns; the schema does not
            // relate Bakiye to the CariHareket rows.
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

                    b.Property<string>("VknTckn")
                        .HasMaxLength(11)
                        .HasColumnType("character varying(11)");

                    b.HasKey("Id");

                    // Ad and Telefon have plain non-unique indexes, so duplicate names and phone
                    // numbers are allowed and lookups by either column can use an index.
                    b.HasIndex("Ad");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Telefon");

                    b.ToTable("Musteriler");
                });

            // Odeme rows belong to one Satis and cascade with it, as set in the relationship block
            // below.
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

                    // OzelOdemeTuruId is nullable and has no relationship declared, so a set value
                    // is not checked against OzelOdemeTurleri.
                    b.Property<Guid?>("OzelOdemeTuruId")
                        .HasColumnType("uuid");

                    // ParaUstu and AlinanNakit are nullable bigint columns, so NULL and 0 are
                    // distinct stored states.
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

                    // SatisId is indexed so the payments of one Satis can be read and cascaded on
                    // delete without a table scan.
                    b.HasIndex("SatisId");

                    b.ToTable("Odemeler");
                });

            // OzelOdemeTuru rows hold an Ad unique among live rows, a SiraNo for ordering and an
            // Aktif flag.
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

            // OzellikSablonu rows hold an Ad unique among live rows; their UrunOzelligi rows are
            // attached through SablonId.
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

            // Personel rows belong to one Rol through a required RolId and have a KullaniciKodu
            // unique among live rows.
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

                    // PinHash is required and at most 256 characters; the schema stores whatever
                    // string is written and checks nothing about its format.
                    b.Property<string>("PinHash")
                        .IsRequired()
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)");

                    b.Property<Guid>("RolId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");

                    // SonGirisZamani is nullable, so a Personel row can exist with no value there.
                    b.Property<DateTime?>("SonGirisZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // KullaniciKodu is unique among live rows; a code frees up for another
                    // Personel only when its current holder has Silindi true.
                    b.HasIndex("KullaniciKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("RolId");

                    b.ToTable("Personeller");
                });

            // Rol rows hold an Ad unique among live rows and an integer MaksIndirimOrani; their
            // RolYetkisi rows cascade with them.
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

            // RolYetkisi rows pair a Rol with one Yetki string.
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

                    // Each Yetki may appear once per Rol among live rows; granting the same Yetki
                    // twice to one Rol fails with a unique violation, while different Rol rows may
                    // share it.
                    b.HasIndex("RolId", "Yetki")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("RolYetkileri");
                });

            // Satis rows are tied to a Kasa, a Personel and a Vardiya through required keys, with
            // an optional Musteri and an optional source Satis.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    b.Property<long>("AraToplam")
                        .HasColumnType("bigint");

                    // CagriNo is a nullable integer with no index, so it is not unique and may be
                    // NULL.
                    b.Property<int?>("CagriNo")
                        .HasColumnType("integer");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<string>("FisNo")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<long>("GenelToplam")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // IadeKaynakSatisId is a nullable self-reference to another Satis row, and
                    // IadeSirasi numbers rows that share one source through the unique index
                    // below.
                    b.Property<Guid?>("IadeKaynakSatisId")
                        .HasColumnType("uuid");

                    b.Property<int?>("IadeSirasi")
                        .HasColumnType("integer");

                    b.Property<long>("IndirimToplam")
                        .HasColumnType("bigint");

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

                    // Tarih is stored separately from OlusturmaZamani and KapanisZamani, and it is
                    // the timestamp that the Tarih and Durum, Tarih indexes cover.
                    b.Property<DateTime>("Tarih")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");

                    b.Property<Guid>("VardiyaId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // Unlike most unique indexes in this model, FisNo has no filter, so uniqueness
                    // also covers rows with Silindi true: while a Satis row exists, its FisNo
                    // cannot be stored on any other Satis row.
                    b.HasIndex("FisNo")
                        .IsUnique();

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Tarih");

                    b.HasIndex("VardiyaId");

                    // Durum then Tarih serves queries that fix Durum and range or sort by Tarih;
                    // Tarih alone is served by its own index above.
                    b.HasIndex("Durum", "Tarih");

                    // Unique over the pair, with no filter. PostgreSQL treats NULLs as distinct in
                    // unique indexes by default, so rows whose IadeKaynakSatisId or IadeSirasi is
                    // NULL never conflict. Example: any number of Satis rows with both NULL are
                    // accepted; for one source Satis S, rows (S, 1) and (S, 2) are accepted, but a
                    // second (S, 1) is rejected even if the earlier one has Silindi true.
                    b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                        .IsUnique();

                    b.ToTable("Satislar");
                });

            // SatisSatiri rows belong to one Satis and store their own UrunAdi, prices and tax
            // values beside UrunId.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<long>("BirimFiyat")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    // IadeKaynakSatirId is a nullable self-reference to another SatisSatiri row;
                    // the relationship block below gathers such rows in IadeSatirlari.
                    b.Property<Guid?>("IadeKaynakSatirId")
                        .HasColumnType("uuid");

                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");

                    // KdvTutari and SatirToplami are stored values; the database does not derive
                    // them from Miktar, BirimFiyat, KdvOrani or SatirIndirimi.
                    b.Property<long>("KdvTutari")
                        .HasColumnType("bigint");

                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");

                    // OkutulanBarkod is optional text of at most 64 characters stored on the line
                    // itself, with no link to UrunBarkodlari.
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

                    // SiraNo is unique within one Satis among live rows. Example: a Satis with
                    // live rows numbered 1, 2 and 3 rejects another live row numbered 2; once row
                    // 2 has Silindi true, a new row 2 can be added.
                    b.HasIndex("SatisId", "SiraNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SatisSatirlari");
                });

            // SayimSatiri rows belong to one StokSayimi and hold a SistemMiktari and a
            // SayilanMiktar for one Urun.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SayimSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");

                    // Both SayilanMiktar and SistemMiktari are stored and no difference column
                    // exists; for 10 and 8 the difference of 2 is not kept in the table.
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

                    // Each Urun may appear once per StokSayimi among live rows, so counting the
                    // same Urun twice in one StokSayimi means updating the existing row.
                    b.HasIndex("StokSayimiId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SayimSatirlari");
                });

            // StokHareketi rows record a Tur and Miktar for one Urun, with an optional
            // BirimMaliyet and optional links to Kasa and Personel.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");

                    // BirimMaliyet is a nullable bigint, so a row may carry no value there, which
                    // is distinct from 0.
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

                    // KaynakBelgeTuru and KaynakBelgeId together name a source row without any
                    // declared relationship; this index finds all rows for one source, and since
                    // KaynakBelgeTuru leads it also serves lookups by type alone.
                    b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

                    // UrunId then Tarih serves reading one Urun's rows over a Tarih range in
                    // order; since UrunId leads it also covers lookups by UrunId alone.
                    b.HasIndex("UrunId", "Tarih");

                    b.ToTable("StokHareketleri");
                });

            // StokSayimi rows carry a required Ad and Durum, a BaslangicZamani that is always set
            // and a nullable BitisZamani.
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

            // Tedarikci rows hold a required Ad with optional contact and tax fields; Ad has a
            // plain non-unique index, so duplicate names are allowed.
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

            // TedarikciHareketi rows belong to one Tedarikci and may refer to an AlisBelgesi, a
            // KasaHareketi, a Personel and a Vardiya, each optional.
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

                    // At most one live TedarikciHareketi may point at a given AlisBelgesi. The IS
                    // NOT NULL part keeps rows without an AlisBelgesiId out of the index, so any
                    // number of those are allowed. Example: three live rows with NULL
                    // AlisBelgesiId coexist, while two live rows both pointing at the same
                    // AlisBelgesi do not.
                    b.HasIndex("AlisBelgesiId")
                        .IsUnique()
                        .HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaHareketiId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    // TedarikciId then OlusturmaZamani serves listing one Tedarikci's rows in time
                    // order and also covers lookups by TedarikciId alone.
                    b.HasIndex("TedarikciId", "OlusturmaZamani");

                    b.ToTable("TedarikciHareketleri");
                });

            // Urun carries price, stock and display columns, with required links to Birim and
            // KdvOrani and optional links to Kategori, KafeKategori and Marka.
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

                    // AlisFiyati and SatisFiyati are bigint, so prices are stored as whole numbers
                    // with no fractional digits in the column.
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

                    // The property that Up adds: an optional string of at most 40 characters in
                    // character varying(40). Its length and nullability here match the AddColumn
                    // call exactly, and it has no index and no relationship.
                    b.Property<string>("HazirlanmaBolumu")
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");

                    b.Property<string>("HizliTusEtiketi")
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");

                    // HizliTusSirasi and KafeSiraNo are nullable integers, so an Urun may have no
                    // position in those orderings at all; neither is unique.
                    b.Property<int?>("HizliTusSirasi")
                        .HasColumnType("integer");

                    b.Property<string>("KafeKartRengi")
                        .HasMaxLength(9)
                        .HasColumnType("character varying(9)");

                    // KafeKategoriId and KategoriId are two separate nullable links to the
                    // Kategori table; each gets its own index below.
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

                    // MevcutStok and KritikStok are stored bigint columns on the Urun row itself.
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

                    // Sku is unique among live rows that have one. The IS NOT NULL part keeps rows
                    // without a Sku out of the index, so any number of Urun rows may leave Sku
                    // NULL, and a Sku freed by Silindi can go to another Urun.
                    b.HasIndex("Sku")
                        .IsUnique()
                        .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

                    // Same rule as Sku for TeraziUrunKodu: unique among live rows that have a
                    // value, while NULLs are left out of the index and never conflict.
                    b.HasIndex("TeraziUrunKodu")
                        .IsUnique()
                        .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

                    b.ToTable("Urunler");
                });

            // UrunBarkodu rows attach extra Barkod values to an Urun, each with a Carpan and an
            // optional OzelFiyat, and cascade with the Urun.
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

                    // OzelFiyat is a nullable bigint, so a row can store no price at all, which is
                    // distinct from a price of 0.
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

                    // Barkod is unique across all live UrunBarkodu rows, not just per Urun, so one
                    // code leads to at most one live row and thus one UrunId; storing a code that
                    // another live row holds fails.
                    b.HasIndex("Barkod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("UrunBarkodlari");
                });

            // UrunGorseli stores an image for an Urun as raw bytes, with its IcerikTuru text
            // beside them.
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

                    // Veri holds the bytes inline in a required bytea column, so loading full
                    // UrunGorselleri rows reads all of that data each time.
                    b.Property<byte[]>("Veri")
                        .IsRequired()
                        .HasColumnType("bytea");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // At most one live UrunGorseli per Urun: the relationship below is
                    // one-to-many, but this partial unique index rejects a second live row for the
                    // same Urun.
                    b.HasIndex("UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunGorselleri");
                });

            // UrunOzelligi rows carry a GrupAdi, Ad, EkFiyat and SiraNo and can be attached
            // through SablonId, UrunId, or both, since both keys are nullable.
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

                    // SablonId then SiraNo and UrunId then SiraNo serve listing the rows of one
                    // Sablon or one Urun in SiraNo order; neither index is unique, so SiraNo may
                    // repeat.
                    b.HasIndex("SablonId", "SiraNo");

                    b.HasIndex("UrunId", "SiraNo");

                    b.ToTable("UrunOzellikleri");
                });

            // Vardiya rows belong to one Kasa and record opening and closing data, including
            // AcilisNakdi, BeklenenNakit and the nullable SayilanNakit and Fark.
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

                    // Fark and SayilanNakit are nullable and may stay NULL, while BeklenenNakit is
                    // always present; the schema does not compute Fark. For BeklenenNakit 1000 and
                    // SayilanNakit 950 the difference would be -50, but Fark holds only what is
                    // written.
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

                    // Same one-open-row rule as the MasaId index on Adisyon: at most one Vardiya
                    // per KasaId with Durum 'Acik' and Silindi false. The index has the explicit
                    // name IX_Vardiyalar_KasaId_TekAcikVardiya instead of the default built from
                    // table and column, so any migration that drops or alters it must use that
                    // exact name.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    // KasaId then AcilisZamani serves listing one Kasa's Vardiya rows by opening
                    // time, independently of the partial unique index above.
                    b.HasIndex("KasaId", "AcilisZamani");

                    b.ToTable("Vardiyalar");
                });

            // Relationship blocks: each entity name appears again to add foreign keys and
            // reference navigations; EF Core merges this configuration into the entity type built
            // from the same name above.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    // WithMany() without a name means Personel has no collection for this
                    // relationship. Restrict means deleting a Personel row fails while any Adisyon
                    // refers to it through AcanPersonelId, instead of removing or changing those
                    // rows.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // The inverse collection is Masa.Adisyonlar; Restrict means a Masa cannot be
                    // deleted while any Adisyon row still points at it.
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
                    // Cascade ties AdisyonKalemi rows to their Adisyon: a real DELETE of an
                    // Adisyon also removes its Kalemler. Setting Silindi on the Adisyon is an
                    // UPDATE, so its Kalemler rows stay untouched.
                    b.HasOne("VelnoZo.Data.Varliklar.Adisyon", "Adisyon")
                        .WithMany("Kalemler")
                        .HasForeignKey("AdisyonId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Restrict on both EkleyenPersonel and Urun below: a Personel or Urun row
                    // cannot be deleted while an AdisyonKalemi still points at it.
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
                    // AdisyonOdemesi rows cascade with their Adisyon on a real delete and appear
                    // in Adisyon.Odemeler.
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
                    // Required link from the draft to its Kasa, with no inverse collection on
                    // Kasa.
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany()
                        .HasForeignKey("KasaId")
                        .IsRequired();

                    // Optional link: there is no IsRequired and the key is Guid?, so a draft may
                    // have no Personel.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                        .WithMany()
                        .HasForeignKey("PersonelId");

                    b.Navigation("Kasa");

                    b.Navigation("Personel");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b =>
                {
                    // Lines cascade with their AlisBelgesi on a real delete and appear in
                    // AlisBelgesi.Satirlar.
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

                    // AlisBelgesi rows appear in Tedarikci.AlisBelgeleri through the required
                    // TedarikciId.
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

                    // Optional link to Musteri: MusteriId may be NULL, and Musteri has no
                    // collection for it.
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
                    // Required link to Musteri, gathered in Musteri.CariHareketler; the Personel,
                    // Satis and Vardiya links below are all optional.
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

                    // Two separate relationships lead from DenetimKaydi to Personel, told apart by
                    // their navigation and key names; both use WithMany() with no inverse, so
                    // Personel needs no collection for either.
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
                    // EFaturaKalemi rows cascade with their EFatura on a real delete and appear in
                    // EFatura.Kalemler.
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

                    // Required link to Urun, gathered in Urun.FiyatGecmisi; DegistirenPersonel
                    // above is optional.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("FiyatGecmisi")
                        .HasForeignKey("UrunId")
                        .IsRequired();

                    b.Navigation("DegistirenPersonel");

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
                {
                    // Optional and Restrict: an IsletmeGideri may have no BankaHesabi, but a
                    // BankaHesabi that IsletmeGideri rows refer to cannot be deleted while they
                    // do.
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

                    // Required link to Vardiya, gathered in Vardiya.KasaHareketleri.
                    b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                        .WithMany("KasaHareketleri")
                        .HasForeignKey("VardiyaId")
                        .IsRequired();

                    b.Navigation("Personel");

                    b.Navigation("Vardiya");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
                {
                    // Self-reference: UstKategoriId points at another Kategori row, whose
                    // AltKategoriler collection gathers it; the key is optional, so a Kategori
                    // with NULL UstKategoriId has no parent row.
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori")
                        .WithMany("AltKategoriler")
                        .HasForeignKey("UstKategoriId");

                    b.Navigation("UstKategori");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KategoriMenuUrunu", b =>
                {
                    // Both ends cascade: deleting either the Kategori or the Urun removes the
                    // KategoriMenuUrunu rows that join them.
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
                    // Odeme rows cascade with their Satis on a real delete and appear in
                    // Satis.Odemeler.
                    b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis")
                        .WithMany("Odemeler")
                        .HasForeignKey("SatisId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Satis");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b =>
                {
                    // Required link to Rol, gathered in Rol.Personeller.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Personeller")
                        .HasForeignKey("RolId")
                        .IsRequired();

                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
                {
                    // RolYetkisi rows cascade with their Rol on a real delete and appear in
                    // Rol.Yetkiler.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Yetkiler")
                        .HasForeignKey("RolId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    // Optional self-reference: IadeKaynakSatisId points at another Satis row,
                    // whose Iadeler collection gathers the rows that name it.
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

                    // Required link to Vardiya, gathered in Vardiya.Satislar; Kasa and Personel
                    // above are required too, Musteri is optional.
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
                    // Optional self-reference between lines: IadeKaynakSatirId points at another
                    // SatisSatiri, whose IadeSatirlari collection gathers them.
                    b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir")
                        .WithMany("IadeSatirlari")
                        .HasForeignKey("IadeKaynakSatirId");

                    // SatisSatiri rows cascade with their Satis on a real delete and appear in
                    // Satis.Satirlar.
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
                    // SayimSatiri rows cascade with their StokSayimi on a real delete and appear
                    // in StokSayimi.Satirlar.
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

                    // Required link to Urun, gathered in Urun.StokHareketleri; Kasa and Personel
                    // above are optional.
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
                    // Optional link to AlisBelgesi with no inverse collection; the partial unique
                    // index on AlisBelgesiId limits each AlisBelgesi to one live
                    // TedarikciHareketi.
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

                    // Urun has two relationships to Kategori: KafeKategori has no inverse, while
                    // Kategori is gathered by Kategori.Urunler, so that collection lists only rows
                    // linked through KategoriId.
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

                    // Optional and Restrict: an Urun may have no Marka, and a Marka cannot be
                    // deleted while Urun rows refer to it.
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
                    // UrunBarkodu rows cascade with their Urun on a real delete and appear in
                    // Urun.Barkodlar.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("Barkodlar")
                        .HasForeignKey("UrunId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
                {
                    // Required link to Urun with no inverse collection; the partial unique index
                    // on UrunId above keeps it to one live image per Urun.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany()
                        .HasForeignKey("UrunId")
                        .IsRequired();

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzelligi", b =>
                {
                    // Both keys are optional and both cascade: deleting an OzellikSablonu removes
                    // the rows attached through SablonId, and deleting an Urun removes those
                    // attached through UrunId.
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
                    // AcanPersonel is required and KapatanPersonel optional, both without inverse
                    // collections; Kasa below is required and gathered in Kasa.Vardiyalar.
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

            // Closing blocks name the collection navigations on the principal side, such as
            // Adisyon.Kalemler and Adisyon.Odemeler, whose foreign keys were defined from the
            // dependent side above; each name must match a WithMany name used there.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    b.Navigation("Kalemler");

                    b.Navigation("Odemeler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    // AlisBelgesi.Satirlar is the collection filled through
                    // AlisBelgeSatiri.AlisBelgesiId.
                    b.Navigation("Satirlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.EFatura", b =>
                {
                    b.Navigation("Kalemler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kasa", b =>
                {
                    // Kasa has only Vardiyalar as a collection; its other dependents were declared
                    // with WithMany() and no name.
                    b.Navigation("Vardiyalar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
                {
                    // Kategori has three collections: AltKategoriler from the self-reference,
                    // MenuUrunleri from KategoriMenuUrunu and Urunler from Urun.KategoriId.
                    b.Navigation("AltKategoriler");

                    b.Navigation("MenuUrunleri");

                    b.Navigation("Urunler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Masa", b =>
                {
                    b.Navigation("Adisyonlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Musteri", b =>
                {
                    // Musteri collects CariHareketler and Satislar; BekleyenFis rows link to
                    // Musteri without a collection.
                    b.Navigation("CariHareketler");

                    b.Navigation("Satislar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.OzellikSablonu", b =>
                {
                    b.Navigation("Ozellikler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rol", b =>
                {
                    // Rol collects its Personeller and its Yetkiler rows.
                    b.Navigation("Personeller");

                    b.Navigation("Yetkiler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    // Satis collects Iadeler from its self-reference, plus Odemeler and Satirlar.
                    b.Navigation("Iadeler");

                    b.Navigation("Odemeler");

                    b.Navigation("Satirlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
                {
                    // SatisSatiri.IadeSatirlari gathers lines whose IadeKaynakSatirId names this
                    // line.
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
                    // Urun collects Barkodlar, FiyatGecmisi, Ozellikler and StokHareketleri; its
                    // other dependents use WithMany() with no name.
                    b.Navigation("Barkodlar");

                    b.Navigation("FiyatGecmisi");

                    b.Navigation("Ozellikler");

                    b.Navigation("StokHareketleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
                {
                    // Vardiya collects KasaHareketleri and Satislar through their required
                    // VardiyaId keys.
                    b.Navigation("KasaHareketleri");

                    b.Navigation("Satislar");
                });
#pragma warning restore 612, 618
        }
    }
}
