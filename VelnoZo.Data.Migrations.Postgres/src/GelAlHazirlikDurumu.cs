/*
 * Extends the PostgreSQL schema of PosDbContext so that each Adisyonlar row carries a required
 * HazirlikDurumu text and two nullable timestamps, HazirZamani and TeslimZamani. Up adds the three
 * columns and gives every existing row 'Hazirlaniyor' through the column default. It then
 * overwrites that value with 'TeslimEdildi' on every row whose Durum is not 'Acik'. Down drops the
 * same three columns. BuildTargetModel describes the whole entity model as it stands once Up has
 * run; EF Core diffs against that description, not the live database, when it computes the next
 * migration. The MigrationBuilder calls only queue operations, and EF Core runs them in the order
 * they were added.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations;

/// <inheritdoc />
[DbContext(typeof(PosDbContext))]
[Migration("20261120110410_GelAlHazirlikDurumu")]
public class GelAlHazirlikDurumu : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // HazirZamani is nullable and has no default, so PostgreSQL adds it as NULL on every
        // existing row. Nothing in Up fills it later; the UPDATE below touches only
        // HazirlikDurumu.
        migrationBuilder.AddColumn<DateTime>(
            name: "HazirZamani",
            table: "Adisyonlar",
            type: "timestamp with time zone",
            nullable: true);

        // The column is NOT NULL, so existing rows need a value at the moment it is created;
        // defaultValue gives each of them 'Hazirlaniyor'. PostgreSQL keeps this as the column
        // DEFAULT, so it also applies to later inserts that leave the column out. The 32-character
        // limit matches the HasMaxLength(32) recorded for HazirlikDurumu in BuildTargetModel.
        migrationBuilder.AddColumn<string>(
            name: "HazirlikDurumu",
            table: "Adisyonlar",
            type: "character varying(32)",
            maxLength: 32,
            nullable: false,
            defaultValue: "Hazirlaniyor");

        // This must run after the AddColumn above, because the column has to exist before it can
        // be set. It splits the rows that all received the default: a row with Durum 'Acik' keeps
        // 'Hazirlaniyor', and a row with any other Durum becomes 'TeslimEdildi'. Durum is required
        // in the model, so no row slips past both cases through a NULL comparison. Rows moved to
        // 'TeslimEdildi' still have NULL in HazirZamani and TeslimZamani.
        migrationBuilder.Sql(
            "UPDATE \"Adisyonlar\" SET \"HazirlikDurumu\" = 'TeslimEdildi' WHERE \"Durum\" <> 'Acik';");

        // TeslimZamani does not take part in the backfill, so it can be added after the UPDATE.
        // Like HazirZamani, it starts as NULL on every existing row.
        migrationBuilder.AddColumn<DateTime>(
            name: "TeslimZamani",
            table: "Adisyonlar",
            type: "timestamp with time zone",
            nullable: true);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the columns discards their data. Running Up again rebuilds HazirlikDurumu from
        // Durum alone, so any statuses and timestamps written between the two runs are lost for
        // good.
        migrationBuilder.DropColumn(
            name: "HazirZamani",
            table: "Adisyonlar");

        // Dropping HazirlikDurumu also removes the 'Hazirlaniyor' DEFAULT that Up attached, so
        // nothing of the backfill survives a rollback.
        migrationBuilder.DropColumn(
            name: "HazirlikDurumu",
            table: "Adisyonlar");

        // None of the three drops depends on another, so their order here need not mirror Up.
        migrationBuilder.DropColumn(
            name: "TeslimZamani",
            table: "Adisyonlar");
    }

    /// <inheritdoc />
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
#pragma warning disable 612, 618
        // MaxIdentifierLength 63 matches PostgreSQL's limit on identifier length; EF Core shortens
        // generated index and constraint names that would run past it. ProductVersion records
        // which EF Core version the model was built with and has no effect on the schema.
        modelBuilder.HasAnnotation("ProductVersion", "8.0.34")
            .HasAnnotation("Relational:MaxIdentifierLength", 63);

        // Sets the Npgsql convention that value-generated integer key columns use GENERATED BY
        // DEFAULT AS IDENTITY. Each Id key declared below is a uuid, so the convention shapes no
        // key in this model.
        NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

        // Adisyon maps to Adisyonlar, the table that Up alters. Its HazirZamani, HazirlikDurumu
        // and TeslimZamani entries must keep matching the columns Up creates; otherwise the next
        // diff would try to change those columns again. Properties appear alphabetically after Id,
        // and that order has no effect on the table.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
        {
            // No value generation is recorded for Id, so the Guid comes from the entity when the
            // row is inserted; the database supplies no default for it.
            b.Property<Guid>("Id")
                .HasColumnType("uuid");

            // AcanPersonelId is a required link to Personel. The Restrict relationship configured
            // further down means that any Personel row an Adisyon points to cannot be deleted.
            b.Property<Guid>("AcanPersonelId")
                .HasColumnType("uuid");

            // Without IsRequired this string column is nullable. HasMaxLength(500) becomes
            // character varying(500), and PostgreSQL rejects a longer value on insert or update
            // instead of truncating it.
            b.Property<string>("Aciklama")
                .HasMaxLength(500)
                .HasColumnType("character varying(500)");

            b.Property<DateTime>("AcilisZamani")
                .HasColumnType("timestamp with time zone");

            // Durum is stored as text. The UPDATE in Up and the partial unique index on MasaId
            // both compare it with the literal 'Acik', so renaming that value in code without
            // rewriting stored rows changes what both of them match.
            b.Property<string>("Durum")
                .IsRequired()
                .HasMaxLength(32)
                .HasColumnType("character varying(32)");

            b.Property<DateTime>("GuncellemeZamani")
                .HasColumnType("timestamp with time zone");

            // DateTime? here matches the nullable column that Up adds; a non-nullable property
            // would make the next diff try to add NOT NULL.
            b.Property<DateTime?>("HazirZamani")
                .HasColumnType("timestamp with time zone");

            // IsRequired with length 32 mirrors the NOT NULL character varying(32) column from Up.
            // No default value is recorded, so EF Core writes whatever the entity holds on insert;
            // the database DEFAULT applies only to inserts that omit the column.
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

            // Amounts such as OdenenToplam and Toplam are long mapped to bigint, so they hold
            // whole numbers only. Any fractional unit must be scaled before storage, and sums stay
            // exact integer arithmetic in SQL.
            b.Property<long>("OdenenToplam")
                .HasColumnType("bigint");

            b.Property<DateTime>("OlusturmaZamani")
                .HasColumnType("timestamp with time zone");

            b.Property<Guid?>("SatisId")
                .HasColumnType("uuid");

            // Every entity in this model has Silindi, and every partial unique index below
            // includes NOT "Silindi". A row with Silindi true stays in the table, so foreign keys,
            // cascades and unfiltered indexes still see it.
            b.Property<bool>("Silindi")
                .HasColumnType("boolean");

            b.Property<int?>("SiparisNo")
                .HasColumnType("integer");

            // Surum is a concurrency token. EF Core adds its original value to the WHERE clause of
            // each UPDATE and DELETE it sends for the row, and throws DbUpdateConcurrencyException
            // when no row matches. It is not store-generated, so the new value must be set on the
            // entity. An update that leaves Surum unchanged lets a later writer holding the same
            // original value still match.
            b.Property<long>("Surum")
                .IsConcurrencyToken()
                .HasColumnType("bigint");

            // TeslimZamani, like HazirZamani, is nullable in both the model and the column; Up
            // gives it no value on existing rows.
            b.Property<DateTime?>("TeslimZamani")
                .HasColumnType("timestamp with time zone");

            b.Property<long>("Toplam")
                .HasColumnType("bigint");

            // Each entity's primary key is its single uuid Id column; no composite keys appear in
            // this model.
            b.HasKey("Id");

            // Indexes on foreign key columns such as AcanPersonelId speed up joins and the
            // referential checks PostgreSQL runs when a referenced Personel row is deleted or its
            // key is changed.
            b.HasIndex("AcanPersonelId");

            // Every entity here indexes GuncellemeZamani, which lets queries filter or sort rows
            // by that timestamp without scanning the whole table.
            b.HasIndex("GuncellemeZamani");

            // Only rows with Durum 'Acik' and Silindi false enter this unique index, so a Masa can
            // have at most one open, non-deleted Adisyon. Any number of other rows may share the
            // MasaId. Inserting a second 'Acik' row for a Masa that already has one fails with a
            // unique violation; changing the first row's Durum frees the slot. The filter is raw
            // SQL with quoted names, so renaming Durum or Silindi means editing it as well.
            b.HasIndex("MasaId")
                .IsUnique()
                .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

            // Durum leads this composite index, so it serves queries that filter on Durum,
            // optionally ranged or ordered by AcilisZamani, but not queries on AcilisZamani alone.
            b.HasIndex("Durum", "AcilisZamani");

            b.ToTable("Adisyonlar");
        });

        // Each AdisyonKalemi row belongs to one Adisyon through AdisyonId, with Cascade configured
        // below. UrunAdi, BirimFiyat and KdvOrani live on the row itself, so later edits to the
        // referenced Urun row do not change them at the database level.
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

            // KdvOrani here is a plain integer column; unlike Urun.KdvOraniId, it has no
            // relationship to the KdvOrani entity and is not checked against it.
            b.Property<int>("KdvOrani")
                .HasColumnType("integer");

            b.Property<long>("Miktar")
                .HasColumnType("bigint");

            // The property named Not maps to a column called "Not". EF Core quotes identifiers in
            // the SQL it generates, so the name causes no clash there, but hand-written SQL must
            // quote it as well.
            b.Property<string>("Not")
                .HasMaxLength(200)
                .HasColumnType("character varying(200)");

            b.Property<long>("OdenenMiktar")
                .HasColumnType("bigint");

            b.Property<DateTime>("OlusturmaZamani")
                .HasColumnType("timestamp with time zone");

            // OzelliklerJson is character varying(4000), not json or jsonb, so PostgreSQL neither
            // validates nor indexes its content and rejects any text longer than 4000 characters.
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

            // AdisyonId has its own index because no composite index here starts with it; it
            // serves loading an Adisyon's Kalemler and the cascade delete.
            b.HasIndex("AdisyonId");

            b.HasIndex("EkleyenPersonelId");

            b.HasIndex("GuncellemeZamani");

            b.HasIndex("UrunId");

            b.ToTable("AdisyonKalemleri");
        });

        // Each AdisyonOdemesi row needs an Adisyon (Cascade) and a Personel (Restrict). KasaId and
        // VardiyaId have no relationship in this model, so the database does not check their
        // values against Kasalar or Vardiyalar.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
        {
            b.Property<Guid>("Id")
                .HasColumnType("uuid");

            b.Property<string>("Aciklama")
                .HasMaxLength(500)
                .HasColumnType("character varying(500)");

            b.Property<Guid>("AdisyonId")
                .HasColumnType("uuid");

            // AlinanNakit is long?, so NULL stays distinct from zero; code that sums it must
            // decide how NULL rows count.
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

            // Zaman is indexed alone, apart from OlusturmaZamani, so queries by the payment's own
            // time value do not need a scan.
            b.HasIndex("Zaman");

            b.ToTable("AdisyonOdemeleri");
        });

        // AktifSepetTaslagi keeps SepetJson as required, unbounded text. KasaId carries a partial
        // unique index limited to non-deleted rows, so each Kasa holds at most one live draft. A
        // new draft for the same Kasa is possible only after the existing row is updated in place
        // or marked Silindi.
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

            // PersonelId is Guid? and its relationship below has no IsRequired, so a draft may
            // exist without any Personel.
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

            // For example, rows (KasaId K, Silindi true) and (KasaId K, Silindi false) can
            // coexist, but a second row with KasaId K and Silindi false is rejected.
            b.HasIndex("KasaId")
                .IsUnique()
                .HasFilter("NOT \"Silindi\"");

            b.HasIndex("PersonelId");

            b.ToTable("AktifSepetTaslaklari");
        });

        // AlisBelgeSatiri rows hang off an AlisBelgesi with Cascade. Unlike SatisSatiri, SiraNo
        // has no unique index here, so duplicate line numbers within one document are not blocked
        // by the database.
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

            // SatirToplami is stored rather than computed by the database, so it is the
            // application's job to keep it consistent with Miktar and BirimFiyat.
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

        // AlisBelgesi needs a Tedarikci and a Personel, neither with a delete behavior set, and
        // keeps its totals (AraToplam, KdvToplam, GenelToplam) as stored bigint values. OnayZamani
        // is nullable, so a document can exist before that time is known.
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

            // Uniqueness is per Tedarikci and ignores deleted rows. (T1, 'A-1') and (T2, 'A-1')
            // can both exist, and so can a deleted and a live (T1, 'A-1'), but two live (T1,
            // 'A-1') rows cannot. BelgeNo comparison is exact, so 'a-1' and 'A-1' count as
            // different.
            b.HasIndex("TedarikciId", "BelgeNo")
                .IsUnique()
                .HasFilter("NOT \"Silindi\"");

            b.ToTable("AlisBelgeleri");
        });

        // Ayar stores key/value pairs. Deger is required text with no length limit, while Anahtar
        // is limited to 100 characters and unique among non-deleted rows.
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

            // A lookup by Anahtar that also filters NOT Silindi finds at most one row. Without
            // that filter, deleted rows with the same Anahtar can also match.
            b.HasIndex("Anahtar")
                .IsUnique()
                .HasFilter("NOT \"Silindi\"");

            b.ToTable("Ayarlar");
        });

        // BankaHesabi has no unique index besides its key, so two live accounts may share Ad or
        // Iban. Iban is nullable; Ad, Banka and ParaBirimi are required.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.BankaHesabi", b =>
        {
            b.Property<Guid>("Id")
                .HasColumnType("uuid");

            // AcilisBakiyesi is a stored bigint. Nothing in this model derives a current balance
            // from it, so any balance has to be computed in queries or in code.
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

        // BekleyenFis indexes KasaId without uniqueness, unlike AktifSepetTaslagi, so a Kasa can
        // hold any number of these rows. MusteriId is optional and PersonelId is required.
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

            // ToplamTutar sits next to the SepetJson text, and the database does not tie the two
            // together; code that edits one is responsible for the other.
            b.Property<long>("ToplamTutar")
                .HasColumnType("bigint");

            b.HasKey("Id");

            b.HasIndex("GuncellemeZamani");

            b.HasIndex("KasaId");

            b.HasIndex("MusteriId");

            b.HasIndex("PersonelId");

            b.ToTable("BekleyenFisler");
        });

        // Birim is unique on Ad among non-deleted rows; KisaAd is required but may repeat.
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

            // OndalikliMi is only a flag. Quantities elsewhere, such as Miktar, are bigint, so any
            // fractional quantity has to be stored in a scaled integer form.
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

        // CariHareket requires a Musteri; its Personel, Satis and Vardiya links are optional. Tur
        // is required text, while TahsilatTuru may be NULL.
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

            // MusteriId leads this composite index, so it also serves plain MusteriId lookups.
            // That is why no separate single-column MusteriId index is declared here, while
            // PersonelId, SatisId and VardiyaId get their own.
            b.HasIndex("MusteriId", "OlusturmaZamani");

            b.ToTable("CariHareketler");
        });

        // DenetimKaydi rows have optional Kasa, Personel and OnaylayanPersonel links. VarlikTuru
        // and VarlikId name a row of any type, but with no relationship defined, so the database
        // does not check that the row exists.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b =>
        {
            b.Property<Guid>("Id")
                .HasColumnType("uuid");

            b.Property<string>("Aciklama")
                .HasMaxLength(500)
                .HasColumnType("character varying(500)");

            // EskiDeger and YeniDeger are capped at 2000 characters, so a value longer than that
            // must be shortened before saving or the insert fails.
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

            // Islem leads, so this index serves queries filtered by Islem over a time range. The
            // separate OlusturmaZamani index covers time-only queries.
            b.HasIndex("Islem", "OlusturmaZamani");

            b.ToTable("DenetimKayitlari");
        });

        // DovizKuru keeps one live row per Kod through a partial unique index. Kur is a bigint, so
        // any fractional rate must be stored in a scaled integer form, and KurZamani is separate
        // from the row's own OlusturmaZamani.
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

        // EFatura is unique on Ettn among non-deleted rows. AlisBelgesiId is nullable and has no
        // relationship here, so the database does not check it against AlisBelgeleri.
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

            // GondericiVkn is required and capped at 11 characters; a longer value is rejected by
            // the column.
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

            // Two live rows with the same Ettn are rejected. A deleted one does not block a new
            // live row with that Ettn.
            b.HasIndex("Ettn")
                .IsUnique()
                .HasFilter("NOT \"Silindi\"");

            b.HasIndex("GuncellemeZamani");

            b.ToTable("EFaturalar");
        });

        // EFaturaKalemi rows are removed together with their EFatura by Cascade. UrunId is
        // optional and has no relationship, so a line can exist without matching any Urun.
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

        // FiyatGecmisi records EskiFiyat and YeniFiyat per Urun, with an optional
        // DegistirenPersonel. Urun's FiyatGecmisi collection is the inverse side declared below.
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

            // UrunId leads this composite index, so it covers both the Urun foreign key lookups
            // and per-Urun history ordered by OlusturmaZamani.
            b.HasIndex("UrunId", "OlusturmaZamani");

            b.ToTable("FiyatGecmisleri");
        });

        // IsletmeGideri differs from most entities here in that Aciklama is required.
        // BankaHesabiId is optional, with Restrict configured below, so a BankaHesabi referenced
        // by any of these rows cannot be deleted.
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

        // Kampanya indexes only Aktif and GuncellemeZamani. KategoriId and UrunId have no
        // relationship and no index, so the database does not check them, and queries by those ids
        // scan the table.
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

            // BaslangicDakika and BitisDakika are nullable integers with no range check in the
            // schema, so the stored values are unconstrained by the database.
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

        // Kasa is unique on KasaKodu among non-deleted rows. LisansCihazId is an optional uuid
        // with no relationship.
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

            // No sequence or identity is attached to SonFisSirasi. Its value changes only through
            // ordinary row updates, which the Surum token guards like any other column.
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

        // KasaHareketi requires both a Vardiya and a Personel, so every row belongs to exactly one
        // Vardiya; Vardiya's KasaHareketleri collection is the inverse side.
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

        // Kategori refers to itself through UstKategoriId; a NULL there marks a top-level row.
        // Nothing in the schema prevents a cycle of parents, so code that walks up the chain needs
        // its own stop condition.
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

            // Renk is capped at 9 characters and Ikon at 8; longer values are rejected by the
            // columns.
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

        // KategoriMenuUrunu links a Kategori and an Urun, and both links Cascade, so deleting
        // either row removes the link rows. The pair is unique among non-deleted rows.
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

            // UrunId gets its own index because it is the second column of the unique index below,
            // and a composite index does not serve lookups on its second column alone.
            b.HasIndex("UrunId");

            b.HasIndex("KategoriId", "UrunId")
                .IsUnique()
                .HasFilter("NOT \"Silindi\"");

            b.ToTable("KategoriMenuUrunleri");
        });

        // KdvOrani holds Oran as an integer with no unique index, so two live rows may carry the
        // same Oran or Ad.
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

        // Marka is unique on Ad among non-deleted rows. Urun.MarkaId refers to it with Restrict,
        // so a Marka in use cannot be deleted.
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

        // Masa is unique on No among non-deleted rows. AlanId is optional, and the SetNull
        // relationship below clears it when its MasaAlani is deleted.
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

            // Table numbers can be reused only after the earlier Masa is marked Silindi. Two live
            // rows with No 5 are rejected.
            b.HasIndex("No")
                .IsUnique()
                .HasFilter("NOT \"Silindi\"");

            b.ToTable("Masalar");
        });

        // MasaAlani is unique on Ad among non-deleted rows; its Masalar collection is the inverse
        // of Masa.Alan.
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

        // Musteri indexes Ad and Telefon without uniqueness, so duplicates are allowed and lookups
        // by either return any number of rows.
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

            // Bakiye, Puan and VeresiyeLimiti are stored bigint values with no check constraint,
            // so the schema allows negative numbers in each.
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

        // Each Odeme row belongs to one Satis and is removed with it by Cascade. OzelOdemeTuruId
        // is optional and not linked to OzelOdemeTuru by any relationship.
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

            // AlinanNakit and ParaUstu are both nullable, so NULL means no value was stored rather
            // than zero.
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

        // OzelOdemeTuru is unique on Ad among non-deleted rows and carries SiraNo for ordering,
        // which has no unique index.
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

        // OzellikSablonu is unique on Ad among non-deleted rows. Deleting one cascades to the
        // UrunOzelligi rows that point to it.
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

        // Personel requires a Rol. KullaniciKodu is unique among non-deleted rows, so a code can
        // be reused only after the earlier holder is marked Silindi.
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

            // PinHash is required and capped at 256 characters, so the stored form must fit that
            // length.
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

        // PuanHareketi requires a Musteri with Restrict, so a Musteri with point rows cannot be
        // deleted. SatisId and PersonelId are plain optional columns here, with no relationship.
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

            // MusteriId leads, so the index covers both the foreign key and per-Musteri history
            // ordered by Zaman; no separate MusteriId index is needed.
            b.HasIndex("MusteriId", "Zaman");

            b.ToTable("PuanHareketleri");
        });

        // Rol is unique on Ad among non-deleted rows. It owns Yetkiler by Cascade and is
        // referenced by Personeller without cascade.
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

        // RolYetkisi stores one Yetki text per row. The unique pair (RolId, Yetki) among
        // non-deleted rows stops the same permission from being granted twice to one Rol.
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

        // Satis requires a Kasa, a Vardiya and a Personel; its Musteri is optional.
        // IadeKaynakSatisId points back to another Satis, so a row with that column set refers to
        // the sale it came from.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
        {
            b.Property<Guid>("Id")
                .HasColumnType("uuid");

            b.Property<string>("Aciklama")
                .HasMaxLength(500)
                .HasColumnType("character varying(500)");

            b.Property<long>("AraToplam")
                .HasColumnType("bigint");

            // CagriNo is an optional integer with no index or uniqueness, so numbers may repeat
            // across rows.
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

            // FisNo is unique with no filter, so even a row marked Silindi keeps its FisNo
            // reserved; a replacement sale needs a new number.
            b.HasIndex("FisNo")
                .IsUnique();

            b.HasIndex("GuncellemeZamani");

            b.HasIndex("KasaId");

            b.HasIndex("MusteriId");

            b.HasIndex("PersonelId");

            b.HasIndex("Tarih");

            b.HasIndex("VardiyaId");

            b.HasIndex("Durum", "Tarih");

            // No filter applies, but PostgreSQL treats NULLs as distinct, so ordinary sales with
            // NULL IadeKaynakSatisId never collide. Two returns of one source sale must use
            // different IadeSirasi values. For example, (S, 1) and (S, 2) are allowed, and a
            // second (S, 1) is rejected even if the first is deleted.
            b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                .IsUnique();

            b.ToTable("Satislar");
        });

        // SatisSatiri rows belong to a Satis by Cascade. IadeKaynakSatirId links a row to another
        // SatisSatiri, and its IadeSatirlari collection lists the rows that point back to it.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
        {
            b.Property<Guid>("Id")
                .HasColumnType("uuid");

            b.Property<long>("BirimFiyat")
                .HasColumnType("bigint");

            // BirimMaliyet is stored on each row, so the value saved with the row stays fixed when
            // Urun.OrtalamaMaliyet changes later.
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

        // SayimSatiri holds SistemMiktari and SayilanMiktar side by side per Urun. The unique pair
        // (StokSayimiId, UrunId) among non-deleted rows allows one count row per Urun in each
        // count.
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

        // StokHareketi requires an Urun; its Kasa and Personel links are optional. BirimMaliyet is
        // nullable, so a row can carry no cost at all.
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

            // KaynakBelgeTuru and KaynakBelgeId together name a source row of any type. No
            // relationship backs them, so this index only speeds up lookup of the movements for
            // one source and does not check that the source exists.
            b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

            // UrunId leads, so this index covers the required Urun foreign key as well as per-Urun
            // history ranged by Tarih.
            b.HasIndex("UrunId", "Tarih");

            b.ToTable("StokHareketleri");
        });

        // StokSayimi requires a Personel. BitisZamani stays NULL until it is set, and its
        // SayimSatiri rows are removed with it by Cascade.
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

        // Tedarikci indexes Ad without uniqueness. VergiNo is optional and not unique, so two live
        // rows may share it.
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

        // TedarikciHareketi requires a Tedarikci. Links to AlisBelgesi, KasaHareketi, Personel and
        // Vardiya are optional, none with a delete behavior set.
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

            b.HasIndex("GuncellemeZamani");

            b.HasIndex("KasaHareketiId");

            b.HasIndex("PersonelId");

            b.HasIndex("VardiyaId");

            // TedarikciId leads, so one index covers the foreign key and per-Tedarikci history
            // ordered by OlusturmaZamani.
            b.HasIndex("TedarikciId", "OlusturmaZamani");

            // At most one live row may point to a given AlisBelgesi. Rows with NULL AlisBelgesiId
            // are left out by the filter, so any number of them may exist.
            b.HasIndex("AlisBelgesiId")
                .IsUnique()
                .HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

            b.ToTable("TedarikciHareketleri");
        });

        // Urun is the widest entity. It requires a Birim and a KdvOrani, and may point to two
        // different Kategori rows, one through KategoriId and one through KafeKategoriId.
        // MevcutStok, KritikStok and OrtalamaMaliyet are stored bigint values that the schema does
        // not derive from StokHareketleri.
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

            // AlerjenBayraklari and DiyetBayraklari are plain integers; the schema adds no check
            // on which values are allowed.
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

            // ReceteStokModu is required text with no default in the model, so every insert has to
            // supply it.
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

            // Sku is unique only among live rows with a value. Any number of products may have
            // NULL Sku, and a deleted product's Sku can be reused.
            b.HasIndex("Sku")
                .IsUnique()
                .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

            // TeraziUrunKodu follows the same rule as Sku: unique when set on a non-deleted row,
            // free when NULL or deleted.
            b.HasIndex("TeraziUrunKodu")
                .IsUnique()
                .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

            b.ToTable("Urunler");
        });

        // UrunBarkodu rows belong to an Urun by Cascade. Barkod is unique among non-deleted rows
        // across all products, so a barcode resolves to at most one live Urun.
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

            // OzelFiyat is nullable, so NULL marks that no separate price is stored for this
            // barcode; Carpan is required.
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

        // UrunGorseli stores image bytes as bytea in Veri, and IcerikTuru is required. The partial
        // unique index on UrunId allows at most one live image per Urun.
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

        // UrunOzelligi may belong to an OzellikSablonu, an Urun, both or neither, since both
        // foreign keys are nullable. Each of the two relationships Cascades on delete.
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

            // The composite indexes on (SablonId, SiraNo) and (UrunId, SiraNo) are not unique, so
            // equal SiraNo values under one owner are allowed; they only speed up ordered listing.
            b.HasIndex("SablonId", "SiraNo");

            b.HasIndex("UrunId", "SiraNo");

            b.ToTable("UrunOzellikleri");
        });

        // UrunRecetesi links an Urun to an ingredient Urun through MalzemeUrunId; both ends point
        // to the Urun table. The unique pair among live rows allows each ingredient once per
        // recipe, but the schema does not stop an Urun from listing itself.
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

        // Vardiya requires a Kasa and an AcanPersonel, and KapatanPersonel stays NULL until it is
        // set. SayilanNakit and Fark are nullable, while BeklenenNakit is required.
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

            // The partial unique index allows at most one 'Acik', non-deleted Vardiya per Kasa. It
            // carries an explicit database name because a second index on KasaId exists below, and
            // the name keeps the two apart. The filter's quoted column names and the 'Acik'
            // literal must change together with any rename.
            b.HasIndex("KasaId")
                .IsUnique()
                .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

            // This non-unique composite index covers all Vardiya rows of a Kasa ordered by
            // AcilisZamani, open or closed.
            b.HasIndex("KasaId", "AcilisZamani");

            b.ToTable("Vardiyalar");
        });

        // YazdirmaIsi keeps a required Yuk text body and a retry count in Deneme. SonHata is
        // capped at 500 characters, so longer error texts must be shortened before saving.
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

            // Durum leads, so the index serves picking rows by Durum in OlusturmaZamani order.
            b.HasIndex("Durum", "OlusturmaZamani");

            b.ToTable("YazdirmaIsleri");
        });

        // Relationships are declared in a second pass, after every entity's properties exist, so
        // each HasOne can name its target as a string. Both Adisyon links are Restrict: a Personel
        // or Masa row referenced by any Adisyon row cannot be deleted, whether that Adisyon is
        // marked Silindi or not.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
        {
            b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                .WithMany()
                .HasForeignKey("AcanPersonelId")
                .OnDelete(DeleteBehavior.Restrict)
                .IsRequired();

            // WithMany("Adisyonlar") pairs this reference with the collection declared on Masa at
            // the end; a mismatch in either name would make EF Core see two separate
            // relationships.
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
            // Cascade means a physical delete of an Adisyon row also removes its AdisyonKalemleri
            // rows, both in PostgreSQL and for dependents EF Core is tracking. Setting Silindi is
            // an ordinary update and cascades nothing.
            b.HasOne("VelnoZo.Data.Varliklar.Adisyon", "Adisyon")
                .WithMany("Kalemler")
                .HasForeignKey("AdisyonId")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            // EkleyenPersonel and Urun use Restrict, so a Personel or Urun referenced by any Kalem
            // cannot be deleted.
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
            // Deleting an Adisyon removes its AdisyonOdemeleri by Cascade, while the Personel link
            // stays Restrict.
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
            // No OnDelete is set, so this relationship keeps EF Core's default for its kind rather
            // than the explicit Cascade or Restrict used on other links.
            b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                .WithMany()
                .HasForeignKey("KasaId")
                .IsRequired();

            // Without IsRequired the relationship is optional, which matches the nullable
            // PersonelId property.
            b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                .WithMany()
                .HasForeignKey("PersonelId");

            b.Navigation("Kasa");

            b.Navigation("Personel");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b =>
        {
            // AlisBelgeSatiri rows are removed by Cascade when their AlisBelgesi row is deleted.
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

            // WithMany("AlisBelgeleri") pairs with Tedarikci's collection navigation declared at
            // the end.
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

            // MusteriId is optional here, so a BekleyenFis row may exist with no Musteri at all.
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
            // The Musteri link is required and exposes CariHareketler on Musteri; Personel, Satis
            // and Vardiya stay optional.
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

            // DenetimKaydi points twice at Personel, through OnaylayanPersonel and Personel. The
            // distinct navigation names keep the two foreign keys separate.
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
            // EFaturaKalemi rows are deleted together with their EFatura by Cascade.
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

            // The required Urun link exposes FiyatGecmisi as a collection on Urun, declared at the
            // end.
            b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                .WithMany("FiyatGecmisi")
                .HasForeignKey("UrunId")
                .IsRequired();

            b.Navigation("DegistirenPersonel");

            b.Navigation("Urun");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
        {
            // Restrict on an optional link: the BankaHesabiId value may be NULL, but a referenced
            // BankaHesabi cannot be deleted while expenses point to it.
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

            // KasaHareketi requires its Vardiya, and the WithMany name pairs with Vardiya's
            // KasaHareketleri collection.
            b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                .WithMany("KasaHareketleri")
                .HasForeignKey("VardiyaId")
                .IsRequired();

            b.Navigation("Personel");

            b.Navigation("Vardiya");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
        {
            // A self-reference: UstKategori and AltKategoriler are the two sides of the same
            // foreign key on Kategori, and the link is optional for top-level rows.
            b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori")
                .WithMany("AltKategoriler")
                .HasForeignKey("UstKategoriId");

            b.Navigation("UstKategori");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.KategoriMenuUrunu", b =>
        {
            // Both links Cascade, so a KategoriMenuUrunu row disappears when either its Kategori
            // or its Urun row is deleted.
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
            // SetNull clears AlanId on each Masa when its MasaAlani is deleted, so tables survive
            // with no area instead of blocking the delete.
            b.HasOne("VelnoZo.Data.Varliklar.MasaAlani", "Alan")
                .WithMany("Masalar")
                .HasForeignKey("AlanId")
                .OnDelete(DeleteBehavior.SetNull);

            b.Navigation("Alan");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
        {
            // Odeme rows are removed by Cascade when their Satis row is deleted.
            b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis")
                .WithMany("Odemeler")
                .HasForeignKey("SatisId")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            b.Navigation("Satis");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b =>
        {
            // Each Personel requires a Rol, and the collection side is Rol.Personeller.
            b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                .WithMany("Personeller")
                .HasForeignKey("RolId")
                .IsRequired();

            b.Navigation("Rol");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.PuanHareketi", b =>
        {
            // Restrict blocks deleting a Musteri that has any PuanHareketi row, deleted-flagged or
            // not.
            b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                .WithMany()
                .HasForeignKey("MusteriId")
                .OnDelete(DeleteBehavior.Restrict)
                .IsRequired();

            b.Navigation("Musteri");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
        {
            // RolYetkisi rows go with their Rol by Cascade.
            b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                .WithMany("Yetkiler")
                .HasForeignKey("RolId")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            b.Navigation("Rol");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
        {
            // Satis refers to itself through IadeKaynakSatis. The Iadeler collection on the source
            // sale lists every Satis pointing back to it, and the link is optional for ordinary
            // sales.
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

            // WithMany("Satislar") on Vardiya and on Musteri are separate collections of the same
            // Satis rows, one per foreign key.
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
            // The IadeKaynakSatir self-reference mirrors Satis.IadeKaynakSatis at line level and
            // is optional.
            b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir")
                .WithMany("IadeSatirlari")
                .HasForeignKey("IadeKaynakSatirId");

            // SatisSatiri rows are removed by Cascade with their Satis.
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
            // SayimSatiri rows are removed by Cascade with their StokSayimi, while the Urun link
            // has no delete behavior set.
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

            // WithMany("StokHareketleri") pairs with Urun's collection declared at the end.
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
            // The AlisBelgesi link is optional and has no inverse collection; the partial unique
            // index on AlisBelgesiId keeps it to one live row per document.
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

            // KafeKategori and Kategori both target Kategori. Only Kategori has an inverse
            // collection (Urunler), so KafeKategori is one-directional.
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

            // Restrict on the optional Marka link means a Marka used by any Urun cannot be
            // deleted.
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
            // UrunBarkodlari rows go with their Urun by Cascade, and Barkodlar is the collection
            // side.
            b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                .WithMany("Barkodlar")
                .HasForeignKey("UrunId")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            b.Navigation("Urun");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
        {
            // UrunGorseli requires an Urun and has no delete behavior set; there is no inverse
            // collection on Urun.
            b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                .WithMany()
                .HasForeignKey("UrunId")
                .IsRequired();

            b.Navigation("Urun");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunOzelligi", b =>
        {
            // Cascade from OzellikSablonu removes its UrunOzelligi rows even though SablonId is
            // nullable.
            b.HasOne("VelnoZo.Data.Varliklar.OzellikSablonu", "Sablon")
                .WithMany("Ozellikler")
                .HasForeignKey("SablonId")
                .OnDelete(DeleteBehavior.Cascade);

            // The Urun side also Cascades, so deleting either owner removes the row.
            b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                .WithMany("Ozellikler")
                .HasForeignKey("UrunId")
                .OnDelete(DeleteBehavior.Cascade);

            b.Navigation("Sablon");

            b.Navigation("Urun");
        });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunRecetesi", b =>
        {
            // Two required links target Urun, through MalzemeUrun and Urun, and neither has an
            // inverse collection on Urun.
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
            // AcanPersonel is required and KapatanPersonel optional, both targeting Personel
            // through different foreign keys.
            b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                .WithMany()
                .HasForeignKey("AcanPersonelId")
                .IsRequired();

            b.HasOne("VelnoZo.Data.Varliklar.Personel", "KapatanPersonel")
                .WithMany()
                .HasForeignKey("KapatanPersonelId");

            // WithMany("Vardiyalar") pairs with Kasa's collection declared below.
            b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                .WithMany("Vardiyalar")
                .HasForeignKey("KasaId")
                .IsRequired();

            b.Navigation("AcanPersonel");

            b.Navigation("KapatanPersonel");

            b.Navigation("Kasa");
        });

        // Entity is called again for types configured above, and EF Core merges these calls into
        // the same entity type. These closing blocks only register the collection navigations that
        // the relationships above name in WithMany.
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

        // Kategori exposes three collections: AltKategoriler from the self-reference, MenuUrunleri
        // and Urunler.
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

        // Iadeler, Odemeler and Satirlar on Satis are each the inverse of a relationship declared
        // earlier.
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

        // Urun's collections cover only Barkodlar, FiyatGecmisi, Ozellikler and StokHareketleri;
        // the other links to Urun configured above have no inverse collection.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
        {
            b.Navigation("Barkodlar");

            b.Navigation("FiyatGecmisi");

            b.Navigation("Ozellikler");

            b.Navigation("StokHareketleri");
        });

        // The last block adds Vardiya's KasaHareketleri and Satislar collections, which completes
        // the model that the next migration will diff against.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
        {
            b.Navigation("KasaHareketleri");

            b.Navigation("Satislar");
        });
#pragma warning restore 612, 618
    }
}
