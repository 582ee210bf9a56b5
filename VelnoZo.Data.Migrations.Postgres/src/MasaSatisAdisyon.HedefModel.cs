/*
 * Describes, in PostgreSQL terms, the tables, columns, keys, indexes and relationships the
 * database has once this migration is applied; EF Core reads it through the migration's
 * TargetModel. BuildTargetModel fills one ModelBuilder in three passes: first each entity's
 * columns, key and indexes, then the foreign keys between entities, then the collection
 * navigations on the principal side that pair with the WithMany names given in the second pass.
 * Entities are named by string, so this model does not need the entity classes to compile. Every
 * entity carries the same bookkeeping columns: a Guid Id, creation and update timestamps, a
 * Silindi flag and a Surum concurrency token.
 */
namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    using System;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

    /// <inheritdoc />
    public partial class MasaSatisAdisyon : Migration
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // ProductVersion records which EF Core release built this model.
            // Relational:MaxIdentifierLength 63 matches PostgreSQL's identifier limit, so EF
            // shortens any table, index or constraint name it derives that would run longer. Every
            // name written below fits within 63 characters and is kept as written.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.34")
                .HasAnnotation("Relational:MaxIdentifierLength", 63);

            // Sets identity-by-default as the model-wide strategy for generated integer key
            // columns. Every key in this model is a uuid and no Id below declares value
            // generation, so none of these tables gets an identity column from this call.
            NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

            // Adisyon rows, stored in Adisyonlar, tie a Masa to the Personel who opened them and
            // carry opening and closing data, a Durum text and two bigint totals. Their lines and
            // payments live in separate tables that point back through AdisyonId, as set up in the
            // relationship pass further down.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    // The model declares no value generation for Id, so the database supplies no
                    // default and every insert has to carry its own Guid. The same holds for every
                    // Id in this model.
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");
                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("uuid");
                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");
                    // Every DateTime property in this model maps to timestamp with time zone. With
                    // Npgsql, writing a DateTime whose Kind is not Utc to such a column throws
                    // unless Npgsql's legacy timestamp switch is on, so values need to be UTC when
                    // saved.
                    b.Property<DateTime>("AcilisZamani")
                        .HasColumnType("timestamp with time zone");
                    // Durum is required text of at most 32 characters. The filtered unique index
                    // below compares it with the literal 'Acik', so an open bill must store
                    // exactly that spelling for the one-open-bill-per-table rule to apply; any
                    // other case or spelling falls outside the filter and is not limited.
                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");
                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");
                    // KapanisZamani and KapatanPersonelId are both nullable, so the database
                    // accepts rows with no closing time or closer; nothing in the model ties them
                    // to the value of Durum.
                    b.Property<DateTime?>("KapanisZamani")
                        .HasColumnType("timestamp with time zone");
                    b.Property<Guid?>("KapatanPersonelId")
                        .HasColumnType("uuid");
                    b.Property<Guid>("MasaId")
                        .HasColumnType("uuid");
                    // Amounts are bigint, not numeric: Toplam and OdenenToplam hold whole numbers,
                    // so any scale behind them is fixed by the code that reads and writes them,
                    // and the database does no rounding.
                    b.Property<long>("OdenenToplam")
                        .HasColumnType("bigint");
                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");
                    // SatisId is a nullable uuid with no relationship configured in the second
                    // pass, so the database does not check that it points at an existing Satislar
                    // row.
                    b.Property<Guid?>("SatisId")
                        .HasColumnType("uuid");
                    // Silindi marks a row as deleted while it stays in the table. The filtered
                    // unique indexes in this model include NOT "Silindi" in their filters, so a
                    // row marked deleted no longer blocks a live row with the same value.
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");
                    // IsConcurrencyToken makes EF put the Surum value it loaded into the WHERE
                    // clause of each UPDATE and DELETE it issues; if another writer changed Surum
                    // first, no row matches and SaveChanges throws DbUpdateConcurrencyException.
                    // The column has no value generation, so conflicts are only detected when the
                    // application changes Surum on each save. Every entity here has the same
                    // token.
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");
                    b.Property<long>("Toplam")
                        .HasColumnType("bigint");
                    b.HasKey("Id");
                    // PostgreSQL does not index foreign key columns by itself, so plain indexes
                    // like this one keep joins on the key, and the Restrict check run when a
                    // Personel row is deleted, from scanning the whole table.
                    b.HasIndex("AcanPersonelId");
                    // Every entity in this model has an index on GuncellemeZamani, which serves
                    // queries that filter or order rows by their last update time.
                    b.HasIndex("GuncellemeZamani");
                    // Partial unique index: among rows whose Durum is 'Acik' and whose Silindi is
                    // false, each MasaId may appear once. Example: table M has one open bill;
                    // inserting a second open, non-deleted bill for M fails with a unique
                    // violation, while closed or deleted bills for M fall outside the filter, so
                    // any number of them can exist. Column names are double-quoted in the filter
                    // because PostgreSQL folds unquoted identifiers to lower case and these
                    // columns are mixed-case.
                    b.HasIndex("MasaId").IsUnique().HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");
                    // Composite index ordered Durum, then AcilisZamani: it serves filters on Durum
                    // alone, or on Durum together with a range or ordering on AcilisZamani, but
                    // not lookups on AcilisZamani alone.
                    b.HasIndex("Durum", "AcilisZamani");
                    b.ToTable("Adisyonlar");
                });

            // Lines of an Adisyon. UrunAdi, BirimFiyat and KdvOrani are columns on the line
            // itself, so the values saved with a line stay as saved even if the linked Urun row
            // changes later.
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
                    b.Property<long>("Indirim")
                        .HasColumnType("bigint");
                    // This KdvOrani is a plain integer column on the line, not a foreign key; it
                    // is separate from the KdvOrani entity that Urun references through
                    // KdvOraniId.
                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");
                    // Miktar and OdenenMiktar are bigint, so quantities are whole numbers at the
                    // storage level; any fractional unit has to be expressed through a scale
                    // applied by the code that uses them.
                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");
                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");
                    b.Property<long>("OdenenMiktar")
                        .HasColumnType("bigint");
                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");
                    b.Property<long>("Tutar")
                        .HasColumnType("bigint");
                    // UrunAdi is required and capped at 200 characters, the same length as
                    // Urun.Ad, so a product name that fits the product table also fits here.
                    b.Property<string>("UrunAdi")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");
                    b.Property<Guid>("UrunId")
                        .HasColumnType("uuid");
                    b.HasKey("Id");
                    // AdisyonId is indexed for loading a bill's lines; the cascade delete from
                    // Adisyon also uses this index to find the lines to remove.
                    b.HasIndex("AdisyonId");
                    b.HasIndex("EkleyenPersonelId");
                    b.HasIndex("GuncellemeZamani");
                    b.HasIndex("UrunId");
                    b.ToTable("AdisyonKalemleri");
                });

            // Payments made against an Adisyon, stored in AdisyonOdemeleri. AdisyonId and
            // PersonelId get foreign keys in the second pass, while KasaId and VardiyaId are plain
            // uuid columns with no relationship declared, so the database does not check them.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");
                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");
                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("uuid");
                    // AlinanNakit is nullable while Tutar is required, so a payment row can record
                    // an amount with no cash-received value.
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
                    // Zaman is indexed separately from OlusturmaZamani, which serves queries that
                    // select payments by their own time.
                    b.HasIndex("Zaman");
                    b.ToTable("AdisyonOdemeleri");
                });

            // A basket draft kept per Kasa as serialized text in SepetJson, stored in
            // AktifSepetTaslaklari.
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
                    // PersonelId is nullable and its relationship below is optional, so a draft
                    // can exist with no staff member attached.
                    b.Property<Guid?>("PersonelId")
                        .HasColumnType("uuid");
                    // SepetJson is required, unbounded text; the database stores it as given and
                    // does not read or validate its contents.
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
                    // At most one live draft per Kasa: a second non-deleted row with the same
                    // KasaId fails with a unique violation. Code saving a draft therefore has to
                    // update the existing row, or mark it Silindi first, before inserting another.
                    b.HasIndex("KasaId").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.HasIndex("PersonelId");
                    b.ToTable("AktifSepetTaslaklari");
                });

            // Lines of a purchase document, stored in AlisBelgeSatirlari and tied to AlisBelgesi
            // by AlisBelgesiId.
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
                    // SatirToplami is a stored bigint; the database does not derive it from Miktar
                    // and BirimFiyat, so it holds whatever value is written.
                    b.Property<long>("SatirToplami")
                        .HasColumnType("bigint");
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");
                    // SiraNo has no unique index here, unlike SatisSatirlari, so two lines of the
                    // same document may carry the same number.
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

            // Purchase document headers from a Tedarikci, stored in AlisBelgeleri, with their
            // lines held in AlisBelgeSatirlari.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");
                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");
                    // AraToplam, KdvToplam and GenelToplam are stored bigints; the database
                    // neither computes them from the lines nor checks them against the lines.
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
                    // OnayZamani is nullable, so a document can be saved without an approval time;
                    // nothing here ties it to Durum.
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
                    // A document number is unique per supplier among live rows. Example: suppliers
                    // A and B may both have BelgeNo X; A cannot have two live documents numbered
                    // X, but can reuse X once the earlier one is marked Silindi.
                    b.HasIndex("TedarikciId", "BelgeNo").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.ToTable("AlisBelgeleri");
                });

            // Key-value settings stored in Ayarlar.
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
                    // Deger is required, unbounded text, so any value type has to be stored as a
                    // string and converted by the code that reads it.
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
                    // Anahtar is unique among live rows; a key freed by marking its row Silindi
                    // can be inserted again as a new row.
                    b.HasIndex("Anahtar").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.HasIndex("GuncellemeZamani");
                    b.ToTable("Ayarlar");
                });

            // Stored receipts with their basket as JSON text plus a ToplamTutar, tied to a Kasa, a
            // Personel and optionally a Musteri.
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
                    // KasaId has only a plain index here, unlike the unique one on
                    // AktifSepetTaslaklari, so a Kasa can hold any number of these rows at once.
                    b.HasIndex("KasaId");
                    b.HasIndex("MusteriId");
                    b.HasIndex("PersonelId");
                    b.ToTable("BekleyenFisler");
                });

            // Units, stored in Birimler, referenced by Urun through the required BirimId.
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
                    // Ad is unique among live rows; two live units cannot share a name, while a
                    // name whose row is marked Silindi can be reused.
                    b.HasIndex("Ad").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.HasIndex("GuncellemeZamani");
                    b.ToTable("Birimler");
                });

            // Account movements of a Musteri, stored in CariHareketler, optionally linked to a
            // Satis, a Personel and a Vardiya.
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
                    // TahsilatTuru is nullable while Tur is required, so every movement has a type
                    // but only some carry a collection type.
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
                    // Composite index ordered MusteriId, then OlusturmaZamani: it serves listing
                    // one customer's movements in time order without a separate sort.
                    b.HasIndex("MusteriId", "OlusturmaZamani");
                    b.ToTable("CariHareketler");
                });

            // Audit records stored in DenetimKayitlari, each with an Islem text and optional links
            // to a Kasa, the acting Personel and an approving Personel.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");
                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");
                    // EskiDeger and YeniDeger are capped at 2000 characters. PostgreSQL rejects a
                    // longer value with an error instead of cutting it, so code writing them has
                    // to shorten them first.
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
                    // VarlikId and VarlikTuru form a pair with no foreign key, so a record can
                    // refer to a row of any table; the database checks neither value.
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
                    // Composite index ordered Islem, then OlusturmaZamani, serving queries for one
                    // kind of operation within a time range. OlusturmaZamani also has its own
                    // index for time-only queries.
                    b.HasIndex("Islem", "OlusturmaZamani");
                    b.ToTable("DenetimKayitlari");
                });

            // Price change history of an Urun, stored in FiyatGecmisleri, with old and new prices
            // and an optional Personel who made the change.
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
                    // Composite index ordered UrunId, then OlusturmaZamani, which serves reading
                    // one product's price history in time order.
                    b.HasIndex("UrunId", "OlusturmaZamani");
                    b.ToTable("FiyatGecmisleri");
                });

            // Registers stored in Kasalar, each with a code, an active flag and a running
            // SonFisSirasi value.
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
                    // LisansCihazId is a nullable uuid with no relationship declared, so the
                    // database does not check what it points to.
                    b.Property<Guid?>("LisansCihazId")
                        .HasColumnType("uuid");
                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");
                    // SonFisSirasi is an ordinary bigint on the Kasa row. Concurrent updates to it
                    // are caught only through that row's Surum token, so two writers that both
                    // load and increment it without changing Surum can overwrite each other.
                    b.Property<long>("SonFisSirasi")
                        .HasColumnType("bigint");
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");
                    b.HasKey("Id");
                    b.HasIndex("GuncellemeZamani");
                    // KasaKodu is unique among live registers; a code whose row is marked Silindi
                    // can be given to a new register.
                    b.HasIndex("KasaKodu").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.ToTable("Kasalar");
                });

            // Cash movements within a Vardiya, stored in KasaHareketleri; VardiyaId and PersonelId
            // are both required.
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

            // Categories stored in Kategoriler, forming a tree through the nullable UstKategoriId.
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
                    b.Property<string>("Ikon")
                        .HasMaxLength(8)
                        .HasColumnType("character varying(8)");
                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");
                    b.Property<string>("Renk")
                        .HasMaxLength(9)
                        .HasColumnType("character varying(9)");
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");
                    // SiraNo has no unique index, so several categories can share an ordering
                    // number.
                    b.Property<int>("SiraNo")
                        .HasColumnType("integer");
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");
                    // UstKategoriId is nullable; rows that leave it null have no parent category.
                    b.Property<Guid?>("UstKategoriId")
                        .HasColumnType("uuid");
                    b.HasKey("Id");
                    b.HasIndex("GuncellemeZamani");
                    b.HasIndex("UstKategoriId");
                    b.ToTable("Kategoriler");
                });

            // Tax rates stored in KdvOranlari, referenced by Urun through KdvOraniId.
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
                    // Unlike Birim and Rol, Ad has no unique index here, so two rates may share a
                    // name.
                    b.HasKey("Id");
                    b.HasIndex("GuncellemeZamani");
                    b.ToTable("KdvOranlari");
                });

            // Tables stored in Masalar, each with a display name, a numeric No and an optional
            // Bolum.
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
                    // No is unique among live tables; a number can be reused once the row holding
                    // it is marked Silindi.
                    b.HasIndex("No").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.ToTable("Masalar");
                });

            // Customers stored in Musteriler, with a Bakiye and a VeresiyeLimiti kept as bigints.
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
                    // Bakiye is a stored column; nothing in the model derives it from the
                    // customer's CariHareketler rows, so keeping them in step is left to the code
                    // that writes both.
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
                    // Ad and Telefon get plain, non-unique indexes, so lookups by name or phone
                    // are indexed but duplicates are allowed.
                    b.HasIndex("Ad");
                    b.HasIndex("GuncellemeZamani");
                    b.HasIndex("Telefon");
                    b.ToTable("Musteriler");
                });

            // Payments of a Satis, stored in Odemeler and deleted with their sale through the
            // cascade set in the second pass.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");
                    // AlinanNakit and ParaUstu are nullable while Tutar is required, so a payment
                    // row may record an amount with neither cash received nor change.
                    b.Property<long?>("AlinanNakit")
                        .HasColumnType("bigint");
                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");
                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");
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

            // Staff stored in Personeller, each tied to one Rol by the required RolId.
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
                    // PinHash is required text of up to 256 characters; any hash format used for
                    // it has to fit that length.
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
                    // KullaniciKodu is unique among live staff; a code whose row is marked Silindi
                    // can be given to a new staff member.
                    b.HasIndex("KullaniciKodu").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.HasIndex("RolId");
                    b.ToTable("Personeller");
                });

            // Roles stored in Roller, each with a MaksIndirimOrani integer and a set of RolYetkisi
            // rows.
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
                    // Ad is unique among live roles.
                    b.HasIndex("Ad").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.HasIndex("GuncellemeZamani");
                    b.ToTable("Roller");
                });

            // Permission entries of a Rol, stored in RolYetkileri, one row per Yetki text.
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
                    // A role can hold each Yetki value once among live rows. Example: role R
                    // already has live Yetki P; inserting another live (R, P) row fails, while
                    // marking the first row Silindi lets a new (R, P) row in.
                    b.HasIndex("RolId", "Yetki").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.ToTable("RolYetkileri");
                });

            // Sale headers stored in Satislar, tied to a Kasa, a Vardiya and a Personel,
            // optionally to a Musteri, and optionally to an earlier sale through
            // IadeKaynakSatisId.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");
                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");
                    // AraToplam, IndirimToplam, KdvToplam and GenelToplam are stored bigints; the
                    // database does not derive them from the sale's lines or check them against
                    // those lines.
                    b.Property<long>("AraToplam")
                        .HasColumnType("bigint");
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
                    // Tarih is its own column beside OlusturmaZamani and has the indexes for date
                    // queries, so code filtering sales by date uses Tarih.
                    b.Property<DateTime>("Tarih")
                        .HasColumnType("timestamp with time zone");
                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("character varying(32)");
                    b.Property<Guid>("VardiyaId")
                        .HasColumnType("uuid");
                    b.HasKey("Id");
                    // FisNo is unique with no Silindi filter, unlike the soft-delete aware unique
                    // indexes elsewhere, so a receipt number stays taken even after its row is
                    // marked Silindi.
                    b.HasIndex("FisNo")
                        .IsUnique();
                    b.HasIndex("GuncellemeZamani");
                    b.HasIndex("KasaId");
                    b.HasIndex("MusteriId");
                    b.HasIndex("PersonelId");
                    b.HasIndex("Tarih");
                    b.HasIndex("VardiyaId");
                    // Composite index ordered Durum, then Tarih, serving queries for sales in one
                    // state within a date range.
                    b.HasIndex("Durum", "Tarih");
                    // Each return of a given source sale needs its own IadeSirasi: a second row
                    // with the same IadeKaynakSatisId and IadeSirasi fails. PostgreSQL treats
                    // nulls as distinct in unique indexes by default, so ordinary sales, whose
                    // IadeKaynakSatisId is null, never collide here.
                    b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                        .IsUnique();
                    b.ToTable("Satislar");
                });

            // Sale lines stored in SatisSatirlari, each keeping its own name, price, tax and
            // totals, and optionally pointing at the line it returns through IadeKaynakSatirId.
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
                    b.Property<int>("KdvOrani")
                        .HasColumnType("integer");
                    // KdvTutari, SatirIndirimi and SatirToplami are stored bigints; the database
                    // does not compute them from Miktar, BirimFiyat and KdvOrani.
                    b.Property<long>("KdvTutari")
                        .HasColumnType("bigint");
                    b.Property<long>("Miktar")
                        .HasColumnType("bigint");
                    // OkutulanBarkod allows 64 characters, the same limit as UrunBarkodu.Barkod,
                    // so any barcode that fits the barcode table fits here.
                    b.Property<string>("OkutulanBarkod")
                        .HasMaxLength(64)
                        .HasColumnType("character varying(64)");
                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");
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
                    b.HasIndex("SatisId", "SiraNo").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.ToTable("SatisSatirlari");
                });

            // Lines of a stock count, stored in SayimSatirlari, each holding a counted amount
            // beside a system amount for one Urun.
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
                    // SistemMiktari is stored on the line, so it keeps the value written with the
                    // line even if Urun.MevcutStok changes afterwards.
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
                    // Each product appears once per count among live lines; counting the same
                    // product twice in one StokSayimi fails unless the earlier line is marked
                    // Silindi.
                    b.HasIndex("StokSayimiId", "UrunId").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.ToTable("SayimSatirlari");
                });

            // Stock movements of an Urun, stored in StokHareketleri, with optional Kasa, Personel
            // and source-document details.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");
                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("character varying(500)");
                    // BirimMaliyet is nullable, so movements may be recorded without a unit cost.
                    b.Property<long?>("BirimMaliyet")
                        .HasColumnType("bigint");
                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");
                    b.Property<Guid?>("KasaId")
                        .HasColumnType("uuid");
                    // KaynakBelgeId and KaynakBelgeTuru form a type-plus-id pair with no foreign
                    // key, so a movement can refer to a document in any table; the database checks
                    // neither value.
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
                    // Composite index ordered KaynakBelgeTuru, then KaynakBelgeId, serving lookups
                    // of all movements created from one source document.
                    b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");
                    // Composite index ordered UrunId, then Tarih, serving one product's movement
                    // history in date order.
                    b.HasIndex("UrunId", "Tarih");
                    b.ToTable("StokHareketleri");
                });

            // Stock counts stored in StokSayimlari, with a start time, an optional end time, a
            // Durum text and their lines in SayimSatirlari.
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
                    // BitisZamani is nullable, so a count can exist without an end time; nothing
                    // here ties it to Durum.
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

            // Suppliers stored in Tedarikciler, with contact and tax details as optional text.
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
                    // Ad has a plain, non-unique index, so supplier names are indexed for lookup
                    // but may repeat.
                    b.HasIndex("Ad");
                    b.HasIndex("GuncellemeZamani");
                    b.ToTable("Tedarikciler");
                });

            // Supplier account movements stored in TedarikciHareketleri, optionally tied to a
            // purchase document, a cash movement, a Personel and a Vardiya.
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
                    // At most one live supplier movement per purchase document. Movements with no
                    // document (null AlisBelgesiId) and rows marked Silindi fall outside the
                    // filter, so any number of those can exist.
                    b.HasIndex("AlisBelgesiId")
                        .IsUnique()
                        .HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");
                    b.HasIndex("GuncellemeZamani");
                    b.HasIndex("KasaHareketiId");
                    b.HasIndex("PersonelId");
                    b.HasIndex("VardiyaId");
                    // Composite index ordered TedarikciId, then OlusturmaZamani, serving one
                    // supplier's movements in time order.
                    b.HasIndex("TedarikciId", "OlusturmaZamani");
                    b.ToTable("TedarikciHareketleri");
                });

            // Products stored in Urunler, with prices, stock figures, quick-key settings and
            // optional scale data, tied to a Birim, a KdvOrani and optionally a Kategori.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");
                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("character varying(200)");
                    b.Property<bool>("Aktif")
                        .HasColumnType("boolean");
                    // AlisFiyati and SatisFiyati are bigints like every other amount in this
                    // model.
                    b.Property<long>("AlisFiyati")
                        .HasColumnType("bigint");
                    b.Property<Guid>("BirimId")
                        .HasColumnType("uuid");
                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("timestamp with time zone");
                    b.Property<string>("HizliTusEtiketi")
                        .HasMaxLength(30)
                        .HasColumnType("character varying(30)");
                    // HizliTusSirasi is nullable and has no unique index, so several products may
                    // share a position or have none.
                    b.Property<int?>("HizliTusSirasi")
                        .HasColumnType("integer");
                    b.Property<Guid?>("KategoriId")
                        .HasColumnType("uuid");
                    b.Property<Guid>("KdvOraniId")
                        .HasColumnType("uuid");
                    b.Property<string>("KisaAd")
                        .HasMaxLength(40)
                        .HasColumnType("character varying(40)");
                    // KritikStok and MevcutStok are stored bigints; nothing in the model derives
                    // MevcutStok from StokHareketleri, so it holds whatever value is last written.
                    b.Property<long>("KritikStok")
                        .HasColumnType("bigint");
                    b.Property<long>("MevcutStok")
                        .HasColumnType("bigint");
                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("timestamp with time zone");
                    b.Property<long>("SatisFiyati")
                        .HasColumnType("bigint");
                    b.Property<bool>("Silindi")
                        .HasColumnType("boolean");
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("bigint");
                    b.Property<string>("TeraziUrunKodu")
                        .HasMaxLength(10)
                        .HasColumnType("character varying(10)");
                    b.Property<bool>("TeraziliMi")
                        .HasColumnType("boolean");
                    b.HasKey("Id");
                    b.HasIndex("Ad");
                    b.HasIndex("BirimId");
                    b.HasIndex("GuncellemeZamani");
                    b.HasIndex("KategoriId");
                    b.HasIndex("KdvOraniId");
                    // Scale product codes are unique among live products that have one. Products
                    // with a null code and rows marked Silindi fall outside the filter. Example:
                    // two live products cannot both carry code C, but a product can take C once
                    // the earlier holder is marked Silindi.
                    b.HasIndex("TeraziUrunKodu")
                        .IsUnique()
                        .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");
                    b.ToTable("Urunler");
                });

            // Barcodes of an Urun, stored in UrunBarkodlari, each with a Carpan and an optional
            // OzelFiyat.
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
                    // OzelFiyat is nullable, so a barcode row may carry no price of its own.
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
                    // A barcode maps to at most one live UrunBarkodu row, while one Urun can have
                    // many barcodes through the UrunId link.
                    b.HasIndex("Barkod").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.HasIndex("GuncellemeZamani");
                    b.HasIndex("UrunId");
                    b.ToTable("UrunBarkodlari");
                });

            // Product images stored in UrunGorselleri.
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
                    // Veri holds the image bytes in the row itself as bytea, so loading a
                    // UrunGorseli entity reads the whole image from the database.
                    b.Property<byte[]>("Veri")
                        .IsRequired()
                        .HasColumnType("bytea");
                    b.HasKey("Id");
                    b.HasIndex("GuncellemeZamani");
                    // One live image per product: a second non-deleted row for the same UrunId
                    // fails, so replacing an image means updating the row or marking the old one
                    // Silindi first.
                    b.HasIndex("UrunId").IsUnique().HasFilter("NOT \"Silindi\"");
                    b.ToTable("UrunGorselleri");
                });

            // Register shifts stored in Vardiyalar, with opening cash, expected and counted cash,
            // a Fark value and opening and closing staff.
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
                    // Fark and SayilanNakit are nullable while BeklenenNakit is not; the database
                    // does not compute Fark from the other two.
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
                    // Composite index ordered KasaId, then AcilisZamani, serving a register's
                    // shifts in opening order.
                    b.HasIndex("KasaId", "AcilisZamani");
                    // At most one shift per Kasa can have Durum 'Acik' while not marked Silindi;
                    // opening another fails until the first shift's Durum changes or the row is
                    // marked Silindi. The explicit name appears in the unique-violation error, so
                    // code matching on it depends on this exact string.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"")
                        .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya");
                    b.ToTable("Vardiyalar");
                });

            // Second pass: foreign keys. Restrict means PostgreSQL refuses to delete a Personel or
            // Masa row while any Adisyon still references it; deletes of Adisyon rows themselves
            // are not affected.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();
                    // WithMany("Adisyonlar") names the collection on Masa, which the third pass
                    // declares; the two names must match.
                    b.HasOne("VelnoZo.Data.Varliklar.Masa", "Masa")
                        .WithMany("Adisyonlar")
                        .HasForeignKey("MasaId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();
                    // Navigation registers the reference properties on this side of each
                    // relationship so the model knows about them.
                    b.Navigation("AcanPersonel");
                    b.Navigation("Masa");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonKalemi", b =>
                {
                    // Cascade: deleting an Adisyon row deletes its AdisyonKalemleri rows through
                    // ON DELETE CASCADE, and EF deletes tracked lines the same way. Marking an
                    // Adisyon Silindi is an update, not a delete, so it does not cascade and the
                    // lines keep their own Silindi value.
                    b.HasOne("VelnoZo.Data.Varliklar.Adisyon", "Adisyon")
                        .WithMany("Kalemler")
                        .HasForeignKey("AdisyonId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                    // Restrict keeps a Personel or Urun row from being deleted while any bill line
                    // still points at it.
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
                    // Same cascade as for lines: deleting an Adisyon row also deletes its
                    // AdisyonOdemeleri rows.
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
                    // No OnDelete is given for this required link, unlike the explicit Restrict
                    // and Cascade above, so EF's default delete behavior for it applies.
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany()
                        .HasForeignKey("KasaId")
                        .IsRequired();
                    // No IsRequired, matching the nullable PersonelId column; a draft with null
                    // PersonelId has no Personel.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                        .WithMany()
                        .HasForeignKey("PersonelId");
                    b.Navigation("Kasa");
                    b.Navigation("Personel");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgeSatiri", b =>
                {
                    // Deleting an AlisBelgesi row deletes its lines through the cascade.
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
                    // WithMany("AlisBelgeleri") pairs with the collection that the third pass
                    // declares on Tedarikci.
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
                    // Optional link: MusteriId may be null, and such rows have no Musteri.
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
                    // Required link to the customer, paired with the CariHareketler collection on
                    // Musteri; Satis and Vardiya below are optional because their columns are
                    // nullable.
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
                    // Two relationships to Personel on one entity; the navigation names and FK
                    // columns keep them apart, and neither has an inverse collection on Personel.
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.FiyatGecmisi", b =>
                {
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "DegistirenPersonel")
                        .WithMany()
                        .HasForeignKey("DegistirenPersonelId");
                    // Required link to the product, paired with the FiyatGecmisi collection on
                    // Urun.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("FiyatGecmisi")
                        .HasForeignKey("UrunId")
                        .IsRequired();
                    b.Navigation("DegistirenPersonel");
                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.KasaHareketi", b =>
                {
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                        .WithMany()
                        .HasForeignKey("PersonelId")
                        .IsRequired();
                    // Required link, paired with the KasaHareketleri collection on Vardiya; a cash
                    // movement cannot be saved without an existing shift.
                    b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                        .WithMany("KasaHareketleri")
                        .HasForeignKey("VardiyaId")
                        .IsRequired();
                    b.Navigation("Personel");
                    b.Navigation("Vardiya");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
                {
                    // Self-reference: a Kategori points at its parent through UstKategoriId and
                    // shows up in that parent's AltKategoriler. Example: B with UstKategoriId set
                    // to A appears in A.AltKategoriler.
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori")
                        .WithMany("AltKategoriler")
                        .HasForeignKey("UstKategoriId");
                    b.Navigation("UstKategori");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
                    // Deleting a Satis row deletes its Odemeler rows through the cascade.
                    b.HasOne("VelnoZo.Data.Varliklar.Satis", "Satis")
                        .WithMany("Odemeler")
                        .HasForeignKey("SatisId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                    b.Navigation("Satis");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Personel", b =>
                {
                    // Required link to the role, paired with the Personeller collection on Rol.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Personeller")
                        .HasForeignKey("RolId")
                        .IsRequired();
                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
                {
                    // Deleting a Rol row deletes its RolYetkileri rows through the cascade.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Yetkiler")
                        .HasForeignKey("RolId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    // Self-reference: a return sale points at its source through IadeKaynakSatisId
                    // and is listed in the source's Iadeler. With the unique index on
                    // IadeKaynakSatisId and IadeSirasi, each return of one source carries a
                    // distinct sequence number.
                    b.HasOne("VelnoZo.Data.Varliklar.Satis", "IadeKaynakSatis")
                        .WithMany("Iadeler")
                        .HasForeignKey("IadeKaynakSatisId");
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany()
                        .HasForeignKey("KasaId")
                        .IsRequired();
                    // Optional customer link paired with Satislar on Musteri; sales with a null
                    // MusteriId have no customer.
                    b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                        .WithMany("Satislar")
                        .HasForeignKey("MusteriId");
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                        .WithMany()
                        .HasForeignKey("PersonelId")
                        .IsRequired();
                    // Required shift link paired with Satislar on Vardiya; a sale cannot be saved
                    // without an existing shift.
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
                    // Self-reference at line level: a returned line points at the line it comes
                    // from and is listed in that line's IadeSatirlari.
                    b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir")
                        .WithMany("IadeSatirlari")
                        .HasForeignKey("IadeKaynakSatirId");
                    // Deleting a Satis row deletes its SatisSatirlari rows through the cascade.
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
                    // Deleting a StokSayimi row deletes its SayimSatirlari rows through the
                    // cascade.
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
                    // Required product link paired with StokHareketleri on Urun; Kasa and Personel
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
                    // Required link to the Personel who owns the count.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                        .WithMany()
                        .HasForeignKey("PersonelId")
                        .IsRequired();
                    b.Navigation("Personel");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.TedarikciHareketi", b =>
                {
                    // WithMany() with no name: AlisBelgesi has no collection of supplier
                    // movements, and the filtered unique index allows at most one live movement
                    // per document.
                    b.HasOne("VelnoZo.Data.Varliklar.AlisBelgesi", "AlisBelgesi")
                        .WithMany()
                        .HasForeignKey("AlisBelgesiId");
                    b.HasOne("VelnoZo.Data.Varliklar.KasaHareketi", "KasaHareketi")
                        .WithMany()
                        .HasForeignKey("KasaHareketiId");
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "Personel")
                        .WithMany()
                        .HasForeignKey("PersonelId");
                    // The only required link of TedarikciHareketi; the other four are optional
                    // because their columns are nullable.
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
                    // Birim and KdvOrani are required for every product, while Kategori is
                    // optional and paired with Urunler on Kategori.
                    b.HasOne("VelnoZo.Data.Varliklar.Birim", "Birim")
                        .WithMany()
                        .HasForeignKey("BirimId")
                        .IsRequired();
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "Kategori")
                        .WithMany("Urunler")
                        .HasForeignKey("KategoriId");
                    b.HasOne("VelnoZo.Data.Varliklar.KdvOrani", "KdvOrani")
                        .WithMany()
                        .HasForeignKey("KdvOraniId")
                        .IsRequired();
                    b.Navigation("Birim");
                    b.Navigation("Kategori");
                    b.Navigation("KdvOrani");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunBarkodu", b =>
                {
                    // Deleting an Urun row deletes its UrunBarkodlari rows through the cascade.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("Barkodlar")
                        .HasForeignKey("UrunId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
                {
                    // Required link with no inverse collection on Urun and no cascade given,
                    // unlike barcodes.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany()
                        .HasForeignKey("UrunId")
                        .IsRequired();
                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
                {
                    // Two links to Personel: the opener is required, the closer optional, matching
                    // the nullability of AcanPersonelId and KapatanPersonelId.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .IsRequired();
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "KapatanPersonel")
                        .WithMany()
                        .HasForeignKey("KapatanPersonelId");
                    // Required register link paired with Vardiyalar on Kasa.
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany("Vardiyalar")
                        .HasForeignKey("KasaId")
                        .IsRequired();
                    b.Navigation("AcanPersonel");
                    b.Navigation("KapatanPersonel");
                    b.Navigation("Kasa");
                });

            // Third pass: collection navigations on principal entities. Each name here matches a
            // WithMany string from the second pass, which is how the two sides of a relationship
            // are paired.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    b.Navigation("Kalemler");
                    b.Navigation("Odemeler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    // Pairs with WithMany("Satirlar") on AlisBelgeSatiri.
                    b.Navigation("Satirlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kasa", b =>
                {
                    // Pairs with WithMany("Vardiyalar") on Vardiya.
                    b.Navigation("Vardiyalar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
                {
                    // AltKategoriler comes from the self-reference on Kategori, Urunler from
                    // Urun.KategoriId.
                    b.Navigation("AltKategoriler");
                    b.Navigation("Urunler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Masa", b =>
                {
                    // Pairs with WithMany("Adisyonlar") on Adisyon.
                    b.Navigation("Adisyonlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Musteri", b =>
                {
                    // CariHareketler pairs with CariHareket.MusteriId and Satislar with
                    // Satis.MusteriId.
                    b.Navigation("CariHareketler");
                    b.Navigation("Satislar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Rol", b =>
                {
                    // Personeller pairs with Personel.RolId and Yetkiler with RolYetkisi.RolId.
                    b.Navigation("Personeller");
                    b.Navigation("Yetkiler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    // Iadeler comes from the self-reference on Satis; Odemeler and Satirlar are
                    // the two cascaded children.
                    b.Navigation("Iadeler");
                    b.Navigation("Odemeler");
                    b.Navigation("Satirlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
                {
                    // Pairs with the IadeKaynakSatir self-reference on SatisSatiri.
                    b.Navigation("IadeSatirlari");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokSayimi", b =>
                {
                    // Pairs with WithMany("Satirlar") on SayimSatiri.
                    b.Navigation("Satirlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Tedarikci", b =>
                {
                    // Pairs with WithMany("AlisBelgeleri") on AlisBelgesi; TedarikciHareketi has
                    // no collection on Tedarikci.
                    b.Navigation("AlisBelgeleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
                {
                    // Barkodlar, FiyatGecmisi and StokHareketleri are the only collections on
                    // Urun; bill lines, sale lines, count lines and images reach Urun without an
                    // inverse collection.
                    b.Navigation("Barkodlar");
                    b.Navigation("FiyatGecmisi");
                    b.Navigation("StokHareketleri");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
                {
                    // KasaHareketleri pairs with KasaHareketi.VardiyaId and Satislar with
                    // Satis.VardiyaId.
                    b.Navigation("KasaHareketleri");
                    b.Navigation("Satislar");
                });
#pragma warning restore 612, 618
        }
    }
}
