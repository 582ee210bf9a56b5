#pragma warning disable CA1861, IDE1006

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations;

public partial class PersonelPinDegistirilmeli : Migration
{
    /// <inheritdoc />
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
#pragma warning disable 612, 618
        // This snapshot is what the tooling compares the entity classes against when it generates
        // the next migration. Any hand edit here makes that comparison produce wrong or empty
        // Up/Down steps. The ProductVersion annotation only records the tooling that wrote the
        // file. The identifier limit of 63 is PostgreSQL's maximum name length. Generated index
        // and key names longer than that are truncated to fit, so two long names can end up
        // identical.
        modelBuilder
            .HasAnnotation("ProductVersion", "8.0.34")
            .HasAnnotation("Relational:MaxIdentifierLength", 63);

        // Identity-by-default applies only to integer keys the database generates. Every key shown
        // here is a uuid, so this setting fills none of them. Ids must be assigned by the
        // application or by EF's client-side Guid generation before insert.
        NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

        // Order bill for a table or channel. Durum, Kanal and HazirlikDurumu are stored as strings
        // of at most 32 characters, so renaming an enum member changes the values written to the
        // database. Rows that already hold the old text then no longer match the filter below or
        // the code that reads them.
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

                // OdenenToplam and Toplam are bigint, as are all money amounts in this model. They
                // hold whole numbers in a fixed minor unit, and no floating-point value is stored.
                // The bill is fully paid when OdenenToplam reaches Toplam; that comparison lives
                // in code, and no database constraint enforces it.
                b.Property<long>("OdenenToplam")
                    .HasColumnType("bigint");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("timestamp with time zone");

                b.Property<Guid?>("SatisId")
                    .HasColumnType("uuid");

                b.Property<bool>("Silindi")
                    .HasColumnType("boolean");

                // The order number is nullable, so bills without one are valid. No unique index
                // covers this column, so any uniqueness has to come from the code that assigns it.
                b.Property<int?>("SiparisNo")
                    .HasColumnType("integer");

                // Surum is a concurrency token, and every entity in this model has one. EF puts
                // the value it loaded into the WHERE clause of every UPDATE and DELETE. If another
                // writer changed the row first, zero rows match and SaveChanges throws
                // DbUpdateConcurrencyException. The caller must reload and retry, or report the
                // conflict. Code that writes the row must also change Surum, otherwise later
                // writers will never see a conflict.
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

                // A partial unique index allows at most one bill per table that is both open
                // (Durum = 'Acik') and not soft-deleted. A second insert for the same MasaId while
                // one is open fails with a unique violation, while any number of closed or deleted
                // bills may exist for that table. The literal 'Acik' must match the exact string
                // the code stores for the open state, or the rule stops applying. Column names are
                // quoted because PostgreSQL folds unquoted names to lower case, and these columns
                // were created in mixed case.
                b.HasIndex("MasaId")
                    .IsUnique()
                    .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                // The composite index serves queries that filter on status first and then range
                // over opening time, for example open bills ordered by age. A query that filters
                // only on AcilisZamani cannot use this index efficiently.
                b.HasIndex("Durum", "AcilisZamani");

                b.ToTable("Adisyonlar");
            });

        // Bill line item. Tutar, Indirim, KampanyaIndirimi, BirimFiyat and Miktar are separate
        // bigint columns, so the line total is stored and is not computed by the database. Code
        // that changes price, quantity or discount must also rewrite Tutar.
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

                // Miktar is an integer type, so fractional quantities (weighed goods, for example)
                // can only be stored as a scaled whole number. Every reader and writer must agree
                // on that scale.
                b.Property<long>("Miktar")
                    .HasColumnType("bigint");

                b.Property<string>("Not")
                    .HasMaxLength(200)
                    .HasColumnType("character varying(200)");

                // OdenenMiktar tracks how much of the line has been paid separately from the whole
                // bill, which lets a bill be split by item. It is a count in the same scale as
                // Miktar.
                b.Property<long>("OdenenMiktar")
                    .HasColumnType("bigint");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("timestamp with time zone");

                // The selected options are kept as a JSON snapshot of at most 4000 characters
                // instead of references to UrunOzelligi rows. Later edits to options therefore do
                // not alter past lines. A longer serialized value is rejected by the database.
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

                // UrunAdi is copied onto the line so that the printed name stays fixed even if the
                // product is renamed later. It is required, so an empty product name still has to
                // be written as a non-null value.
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

        // A payment taken against a bill. Its KasaId and VardiyaId are plain columns with no
        // relationship configured below, so the database does not check that the register or shift
        // exists.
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

                // UrunBazli marks a payment made against specific items rather than an amount of
                // the bill. The shown model holds no link from this payment to the lines it
                // covered.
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

        // Working cart saved per register. The partial unique index allows at most one live draft
        // per KasaId. Saving a second draft for a register must update the existing row or
        // soft-delete it first. A plain insert fails with a unique violation.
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

                // SepetJson is unbounded text and is required. An empty cart still has to be
                // stored as some non-null serialized value.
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

                // Soft-deleted drafts fall outside the filter, so any number of them may remain
                // for the same register without blocking a new one.
                b.HasIndex("KasaId")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("PersonelId");

                b.ToTable("AktifSepetTaslaklari");
            });

        // Line of a purchase document. SatirToplami is stored next to BirimFiyat, Miktar and
        // KdvOrani. Whatever formula the code uses to compute it, the stored value must be
        // rewritten whenever any of those inputs change.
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

                // SiraNo orders the lines within a document. Unlike SatisSatiri, no unique index
                // covers (AlisBelgesiId, SiraNo), so duplicate positions are accepted.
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

        // Purchase document from a supplier. AraToplam, KdvToplam and GenelToplam are stored
        // totals, and the database does not check them against the lines.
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

                // A supplier cannot have two live documents with the same BelgeNo. The same number
                // is allowed for different suppliers and once a document is soft-deleted. The
                // comparison is case-sensitive, so numbers differing only in letter case count as
                // distinct.
                b.HasIndex("TedarikciId", "BelgeNo")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("AlisBelgeleri");
            });

        // Key–value settings. Deger is unbounded text, so any typed value must be serialized by
        // the caller.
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

                // Only one live row per key. Soft-deleting a setting frees its key for a new row,
                // and the old row stays for history.
                b.HasIndex("Anahtar")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("Ayarlar");
            });

        // Bank account. Iban allows up to 34 characters and ParaBirimi exactly fits a three-letter
        // code, but neither format is checked here.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.BankaHesabi", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("uuid");

                // The opening balance is a fixed bigint. Any current balance has to be derived
                // from it plus the movements that reference this account.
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

        // Receipt put on hold at a register. Unlike AktifSepetTaslagi, no unique index limits how
        // many can exist per KasaId, so several parked receipts per register are allowed.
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

                // ToplamTutar is stored next to the JSON cart. It must be updated together with
                // SepetJson, because the database cannot check one against the other.
                b.Property<long>("ToplamTutar")
                    .HasColumnType("bigint");

                b.HasKey("Id");

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KasaId");

                b.HasIndex("MusteriId");

                b.HasIndex("PersonelId");

                b.ToTable("BekleyenFisler");
            });

        // Unit of measure. OndalikliMi marks units that accept fractional quantities. Quantities
        // are bigint throughout, so such units rely on a scale that the code applies.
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

                // Unit names are unique among live rows, which lets a deleted unit's name be
                // reused.
                b.HasIndex("Ad")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("Birimler");
            });

        // Customer account movement. Tutar is a signed or unsigned bigint depending on how Tur is
        // interpreted in code. The database does not enforce a sign.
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

                // (MusteriId, OlusturmaZamani) supports listing one customer's statement in time
                // order. It also covers lookups by MusteriId alone, so no separate single-column
                // index is needed for that.
                b.HasIndex("MusteriId", "OlusturmaZamani");

                b.ToTable("CariHareketler");
            });

        // Audit entry. PersonelId, OnaylayanPersonelId and KasaId are all optional, so entries
        // made by the system, without an approver, or outside a register are allowed. EskiDeger
        // and YeniDeger are capped at 2000 characters, and a longer value fails on insert unless
        // the caller truncates it.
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

                // VarlikTuru and VarlikId together name the audited row. They form a loose
                // reference with no foreign key, so deleting the target leaves the entry in place.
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

                // (Islem, OlusturmaZamani) serves filtering by action type within a time range.
                // The separate OlusturmaZamani index serves pure time-range scans.
                b.HasIndex("Islem", "OlusturmaZamani");

                b.ToTable("DenetimKayitlari");
            });

        // Exchange rate per currency code. Kur is a bigint, so the rate is stored scaled to a
        // whole number, and every reader must apply the same scale.
        modelBuilder.Entity("VelnoZo.Data.Varliklar.DovizKuru", b =>
            {
                b.Property<Guid>("Id")
                    .HasColumnType("uuid");

                // ElleSabit marks a rate entered by hand. Whatever updates rates automatically
                // must check it, because nothing in the database stops an overwrite.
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

                // Only one live rate per currency code. Updating a rate means changing the
                // existing row, or soft-deleting it before adding a new one.
                b.HasIndex("Kod")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("DovizKurlari");
            });

        // E-document send queue. Deneme counts attempts and SonDenemeZamani and SonHata record the
        // last one. The retry limit and back-off live in the code that processes the queue.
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

                // This unique index has no Silindi filter. A sale can have at most one queue row
                // ever, soft-deleted rows included. Re-queuing a sale must reuse that row rather
                // than insert a new one.
                b.HasIndex("SatisId")
                    .IsUnique();

                // (Durum, OlusturmaZamani) lets the worker fetch pending items oldest first
                // without scanning the whole table.
                b.HasIndex("Durum", "OlusturmaZamani");

                b.ToTable("EBelgeKuyrugu");
            });

        // Incoming e-invoice. AlisBelgesiId links it to the purchase document it was turned into.
        // That link is a plain column with no relationship configured below.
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

                // GondericiVkn allows up to 11 characters, enough for both tax-number and
                // national-ID lengths. Its content is not validated here.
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

                // ETTN is unique among live invoices, so importing the same invoice twice fails
                // with a unique violation. After a soft delete it can be imported again.
                b.HasIndex("Ettn")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("EFaturalar");
            });

        // Line of an incoming e-invoice. UrunId is optional because lines may not yet be matched
        // to a product. Barkod and SaticiKodu are kept for that matching.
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

        // Price change history for a product. EskiFiyat and YeniFiyat are bigint snapshots. Tur
        // tells which price changed, since Urun has both a sale and a purchase price.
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

                // (UrunId, OlusturmaZamani) returns one product's history in time order.
                b.HasIndex("UrunId", "OlusturmaZamani");

                b.ToTable("FiyatGecmisleri");
            });

        // Operating expense. BankaHesabiId is optional, so an expense may be recorded without an
        // account, for example when paid in cash.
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

        // Campaign rule. Which of AlAdet, OdeAdet, EsikAdet and Deger apply depends on Tur, and
        // the code evaluating campaigns decides that. The database accepts any combination.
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

                // BaslangicDakika and BitisDakika are nullable integers. Null leaves the
                // time-of-day window open. Their meaning as minutes within a day is decided by the
                // evaluating code.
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

                // Gunler is a single integer, so the selected weekdays must be packed into it by
                // the code that reads and writes it.
                b.Property<int>("Gunler")
                    .HasColumnType("integer");

                b.Property<Guid?>("KategoriId")
                    .HasColumnType("uuid");

                b.Property<int>("OdeAdet")
                    .HasColumnType("integer");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("timestamp with time zone");

                // When several campaigns match, Oncelik decides the order. The database does not
                // make priorities unique, so ties must be resolved in code.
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

                // UrunId and KategoriId are both optional plain columns with no relationship
                // configured below. A campaign may target a product, a category or neither, and
                // the targets are not checked for existence.
                b.Property<Guid?>("UrunId")
                    .HasColumnType("uuid");

                b.HasKey("Id");

                b.HasIndex("Aktif");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("Kampanyalar");
            });

        // Register. SonFisSirasi holds the last receipt sequence number used on this register. Two
        // concurrent sales on the same register have to be serialized, and the Surum concurrency
        // token on this row is what makes a second increment of the same value fail instead of
        // producing a duplicate.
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

                // Register codes are unique among live registers. Receipt numbers built from the
                // code stay distinct only as long as this holds.
                b.HasIndex("KasaKodu")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("Kasalar");
            });

        // Cash movement within a shift. VardiyaId is required, so cash cannot be moved outside a
        // shift.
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

        // Product category, which may nest through UstKategoriId. The database does not prevent
        // cycles (a category that is its own ancestor), so code that walks the tree must guard
        // against looping forever.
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

                // Ikon is limited to 8 characters and Renk to 9. Renk fits a '#' followed by eight
                // hex digits, for example '#RRGGBBAA'.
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

        // Extra product placement on a category's menu, separate from Urun.KategoriId. This lets
        // one product appear under several categories.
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

                // A product can appear at most once in the same category among live rows.
                b.HasIndex("KategoriId", "UrunId")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("KategoriMenuUrunleri");
            });

        // VAT rate. Oran is an integer, so any fractional rate would need a scale agreed by the
        // code. Products point here, while sale and bill lines copy the rate as a value, so
        // changing a rate leaves past lines unchanged.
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

        // Brand. Names are unique among live rows.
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

        // Table. Sanal marks a virtual table, so bills that are not tied to a physical table still
        // satisfy the required MasaId on Adisyon.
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

                // Table numbers are unique among live tables. Soft-deleting a table frees its
                // number.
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

                b.HasIndex("Ad")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.HasIndex("GuncellemeZamani");

                b.ToTable("MasaAlanlari");
            });

        // Customer. Bakiye and Puan are stored totals. They must be kept in step with the
        // CariHareket and PuanHareketi rows, because nothing in the database recomputes them.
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

                // VeresiyeLimiti is a plain bigint. Checking Bakiye against this limit before
                // selling on account happens in code.
                b.Property<long>("VeresiyeLimiti")
                    .HasColumnType("bigint");

                b.Property<string>("VknTckn")
                    .HasMaxLength(11)
                    .HasColumnType("character varying(11)");

                b.HasKey("Id");

                b.HasIndex("Ad");

                b.HasIndex("GuncellemeZamani");

                // Telefon is indexed but not unique, so two customers may share a number and a
                // lookup can return several rows.
                b.HasIndex("Telefon");

                b.ToTable("Musteriler");
            });

        // Payment of a sale. ParaUstu and AlinanNakit are nullable, because only cash payments
        // have change. OzelOdemeTuruId is a plain column with no relationship configured below.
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

        // User-defined payment type. Names are unique among live rows.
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

        // Option template. It groups UrunOzelligi rows that several products can share.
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

        // Staff member. Only the PIN hash is stored, in up to 256 characters, which is enough for
        // a hash string that carries its own algorithm and salt.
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

                // KullaniciKodu is unique among live staff only. A soft-deleted user's code can be
                // given to someone new, and records that reference the old Id still point to the
                // old person.
                b.Property<string>("KullaniciKodu")
                    .IsRequired()
                    .HasMaxLength(20)
                    .HasColumnType("character varying(20)");

                b.Property<DateTime>("OlusturmaZamani")
                    .HasColumnType("timestamp with time zone");

                // PinDegistirilmeli is non-nullable, so every row always holds true or false.
                // Forcing the PIN change after sign-in is the job of the code that reads this
                // flag. The database only stores it.
                b.Property<bool>("PinDegistirilmeli")
                    .HasColumnType("boolean");

                b.Property<string>("PinHash")
                    .IsRequired()
                    .HasMaxLength(256)
                    .HasColumnType("character varying(256)");

                b.Property<Guid>("RolId")
                    .HasColumnType("uuid");

                b.Property<bool>("Silindi")
                    .HasColumnType("boolean");

                // SonGirisZamani is null until the first sign-in.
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

        // Order received from an external delivery platform. KalemlerJson keeps the platform's
        // item list as received. AdisyonId is filled once the order is turned into a bill, and it
        // is a plain column with no relationship configured below.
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

                // (Platform, DisSiparisNo) is unique with no Silindi filter. The same external
                // order can never be stored twice, even after a soft delete, so a repeated
                // delivery from the platform must be handled by catching the unique violation or
                // by looking the order up first.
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

        // Role. MaksIndirimOrani caps the discount staff in this role may give. It is an integer,
        // and the check is done in code.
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

        // Permission granted to a role, stored as a string of up to 32 characters. Renaming a
        // permission constant strands rows that hold the old text.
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

                // A role can hold each permission only once among live rows. Granting an already
                // held permission must be skipped, or it fails with a unique violation.
                b.HasIndex("RolId", "Yetki")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("RolYetkileri");
            });

        // Sale or receipt. The totals (AraToplam, IndirimToplam, KdvToplam, GenelToplam) are
        // stored and are not checked against the lines or the payments.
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

                // CagriNo is the optional call number shown to customers. It is not unique here.
                b.Property<int?>("CagriNo")
                    .HasColumnType("integer");

                b.Property<string>("Durum")
                    .IsRequired()
                    .HasMaxLength(32)
                    .HasColumnType("character varying(32)");

                // Ettn is a nullable uuid, set only for sales that have an e-document. Note that
                // EFatura stores its own ETTN as a string instead.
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

                // For a return, IadeKaynakSatisId points to the original sale and IadeSirasi
                // numbers the returns made against it.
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

                // FisNo is unique across all sales, soft-deleted ones included. A receipt number
                // is never reused, even after its sale is deleted.
                b.HasIndex("FisNo")
                    .IsUnique();

                b.HasIndex("GuncellemeZamani");

                b.HasIndex("KasaId");

                b.HasIndex("MusteriId");

                b.HasIndex("PersonelId");

                b.HasIndex("Tarih");

                b.HasIndex("VardiyaId");

                // (Durum, Tarih) serves date-range reports that filter on status.
                b.HasIndex("Durum", "Tarih");

                // (IadeKaynakSatisId, IadeSirasi) is unique, so the first and second returns of
                // one sale must carry different numbers, for example 1 and 2. Normal sales have
                // null in both columns, and PostgreSQL treats nulls as distinct in unique indexes,
                // so those rows never collide. Two concurrent returns of the same sale that pick
                // the same next number: the second one fails.
                b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                    .IsUnique();

                b.ToTable("Satislar");
            });

        // Sale line. BirimMaliyet copies the cost at the time of sale so that profit reports stay
        // stable. KdvTutari and SatirToplami are stored results that must be written together with
        // their inputs.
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

                // IadeKaynakSatirId links a return line to the sold line it reverses. Quantities
                // returned per original line are summed in code. The database does not cap them at
                // the sold quantity.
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

                // OkutulanBarkod records which barcode was scanned. A product can have several,
                // and they may carry different multipliers or prices.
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

                // Line numbers are unique within a sale among live lines. Code that inserts a line
                // must choose the next free SiraNo.
                b.HasIndex("SatisId", "SiraNo")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("SatisSatirlari");
            });

        // Stock count line. SistemMiktari snapshots the expected stock when the line is created,
        // so the difference stays fixed even if stock moves during the count. For example, a
        // system quantity of 10 and a counted quantity of 8 give a difference of -2.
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

                // A product appears at most once per live count, so counting it again must update
                // the existing line.
                b.HasIndex("StokSayimiId", "UrunId")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("SayimSatirlari");
            });

        // Stock movement. Miktar is a bigint and the direction depends on Tur as interpreted in
        // code. Urun.MevcutStok is a stored total that must move in step with these rows.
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

                // KaynakBelgeTuru and KaynakBelgeId form a loose reference to the document that
                // caused the movement, with no foreign key. The composite index finds every
                // movement created by one document, for example to reverse them.
                b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

                // (UrunId, Tarih) returns one product's movements in date order.
                b.HasIndex("UrunId", "Tarih");

                b.ToTable("StokHareketleri");
            });

        // Stock count session. BitisZamani is null while the count is still open.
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

        // Supplier. Ad is indexed for search but not unique.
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

        // Supplier account movement. It may point to a purchase document, to a cash movement, or
        // to neither.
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

                // One live movement per purchase document. The filter also skips rows where
                // AlisBelgesiId is null, so payments without a document are unrestricted.
                // Approving a document twice must not create a second movement, or it fails with a
                // unique violation.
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

        // Product. MevcutStok and OrtalamaMaliyet are stored values. Stock and purchase flows
        // update them, and the database never recomputes them.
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

                // AlerjenBayraklari and DiyetBayraklari each pack several flags into one integer.
                // The meaning of each bit is defined where the flags are read and written.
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

                // A null HizliTusSirasi keeps the product off the quick-key panel. No unique index
                // covers it, so duplicate positions are accepted.
                b.Property<int?>("HizliTusSirasi")
                    .HasColumnType("integer");

                b.Property<string>("Icindekiler")
                    .HasMaxLength(1000)
                    .HasColumnType("character varying(1000)");

                b.Property<string>("KafeKartRengi")
                    .HasMaxLength(9)
                    .HasColumnType("character varying(9)");

                // KafeKategoriId lets the product appear under a different category in cafe mode
                // than under KategoriId.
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

                // ReceteStokModu decides whether selling the product deducts its own stock or its
                // recipe ingredients (UrunRecetesi). It is stored as a string.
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

                // VergiHaricFiyat marks SatisFiyati as excluding tax. Every total computation must
                // check this flag before adding or extracting VAT.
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

                // SKU is unique only among live products that have one. Any number of products may
                // leave it null.
                b.HasIndex("Sku")
                    .IsUnique()
                    .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

                // The scale product code follows the same rule as SKU. Scale barcodes are resolved
                // through this code, so two live products with the same code would make the lookup
                // ambiguous, and the index rules that out.
                b.HasIndex("TeraziUrunKodu")
                    .IsUnique()
                    .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

                b.ToTable("Urunler");
            });

        // Extra barcode for a product. Carpan multiplies the quantity a single scan adds, for
        // example a case barcode with Carpan 12 adds 12 units. OzelFiyat, when set, overrides the
        // product price for this barcode.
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

                // A barcode is unique among live rows across all products, so a scan resolves to a
                // single product.
                b.HasIndex("Barkod")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("UrunBarkodlari");
            });

        // Product image stored inline as bytea. The partial unique index allows one live image per
        // product, so replacing an image must soft-delete or update the existing row first.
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

        // Option value such as a size or an extra. It belongs either to a template (SablonId) or
        // directly to a product (UrunId). Both keys are nullable and the database does not require
        // one of them to be set.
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

                // These indexes order options within their owner. They are not unique, so equal
                // SiraNo values are possible.
                b.HasIndex("SablonId", "SiraNo");

                b.HasIndex("UrunId", "SiraNo");

                b.ToTable("UrunOzellikleri");
            });

        // Recipe entry: making one UrunId consumes Miktar of MalzemeUrunId. Both point to Urun.
        // Nothing stops a product from listing itself or forming a cycle, so stock deduction code
        // must guard against that.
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

                // An ingredient appears at most once per product among live rows, so quantities
                // must be combined into one line.
                b.HasIndex("UrunId", "MalzemeUrunId")
                    .IsUnique()
                    .HasFilter("NOT \"Silindi\"");

                b.ToTable("UrunReceteleri");
            });

        // Cash register shift. BeklenenNakit is the expected cash and SayilanNakit the counted
        // cash. Fark stays null until closing, when it is set. For example, an expected 1000 and a
        // counted 950 give a Fark of -50 if computed as counted minus expected.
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

                // SayimDokumu stores the cash count breakdown in up to 400 characters. Its format
                // is defined by the code that writes it.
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

                // At most one open, non-deleted shift per register. Opening a second shift fails
                // with a unique violation until the first is closed or soft-deleted. The index
                // name is set explicitly, so renaming it requires a migration that renames it in
                // the database. As with Adisyon, the 'Acik' literal must match the stored status
                // text.
                b.HasIndex("KasaId")
                    .IsUnique()
                    .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                    .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                b.ToTable("Vardiyalar");
            });

        // Print job. Yuk holds the full payload as unbounded text. Deneme and SonDenemeZamani
        // drive retries, and YedekKullanildi records that a fallback target was used.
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

                // (Durum, OlusturmaZamani) lets the print worker take pending jobs oldest first.
                b.HasIndex("Durum", "OlusturmaZamani");

                b.ToTable("YazdirmaIsleri");
            });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
            {
                // Restrict keeps a staff member from being deleted while bills reference them.
                // Staff are removed by setting Silindi, so no hard delete is needed.
                b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                    .WithMany()
                    .HasForeignKey("AcanPersonelId")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                // Restrict also protects tables that have bill history. A table with any bill,
                // open or closed, cannot be hard-deleted.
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
                // Cascade removes a bill's lines when the bill row is hard-deleted. A soft delete
                // through Silindi does not cascade, so lines must be flagged separately.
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

                // Restrict keeps a product from being hard-deleted once it appears on any bill
                // line.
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
                // Payments are also removed together with their bill on a hard delete.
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
                // Required relationships with no OnDelete, like this one, fall back to EF's
                // default of Cascade. Hard-deleting a register deletes its draft carts, sales and
                // shifts, because those relationships also use the default. Soft deletion avoids
                // that.
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                    .WithMany()
                    .HasForeignKey("KasaId")
                    .IsRequired();

                // Optional relationships with no OnDelete use EF's default of ClientSetNull. EF
                // clears the key on tracked drafts. In the database, a delete that still has rows
                // referencing it is rejected.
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

                // Required with the default Cascade, so hard-deleting a product would also delete
                // its purchase lines, sale lines, stock movements and count lines. In contrast,
                // bill lines use Restrict.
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
                // Required with the default Cascade, so hard-deleting a customer removes their
                // account movements. PuanHareketi uses Restrict instead and blocks that delete
                // while point movements exist.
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
                // Each queue row belongs to one sale. Together with the unique index on SatisId,
                // this makes the relationship one-to-one in practice even though it is mapped as
                // many-to-one.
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
                // Self-reference. A category with child categories cannot be hard-deleted at the
                // database level until the children are moved or deleted.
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

                // Both sides cascade, so a menu placement row disappears when either its category
                // or its product is hard-deleted. PostgreSQL allows these two cascade paths into
                // the same table.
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
                // SetNull lets a table area be deleted while its tables are kept. The tables lose
                // their area and keep all their bills.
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
                // Required with the default Cascade, so hard-deleting a role would delete its
                // staff. Bills and payments those staff are tied to use Restrict and block that
                // delete.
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
                // Permissions go with their role on a hard delete.
                b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                    .WithMany("Yetkiler")
                    .HasForeignKey("RolId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Rol");
            });

        modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
            {
                // Self-reference for returns. The original sale exposes them through Iadeler.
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
                // Self-reference at line level. The original line exposes its returns through
                // IadeSatirlari.
                b.HasOne("VelnoZo.Data.Varliklar.SatisSatiri", "IadeKaynakSatir")
                    .WithMany("IadeSatirlari")
                    .HasForeignKey("IadeKaynakSatirId");

                // Sale lines and payments cascade from the sale on a hard delete.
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
                // All five relationships of this movement are optional, so the only reference it
                // always has is to its supplier.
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

                // Restrict keeps a brand from being hard-deleted while any product points to it.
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
                // Options cascade from both their template and their product. Deleting either one
                // removes the options it owns.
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
                // Two required relationships to Urun, both using the default Cascade.
                // Hard-deleting a product removes the recipe rows where it is the product and the
                // rows where it is the ingredient.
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

                // A register exposes its shifts through Vardiyalar. The AcanPersonel and
                // KapatanPersonel relationships above point to different staff columns.
                b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                    .WithMany("Vardiyalar")
                    .HasForeignKey("KasaId")
                    .IsRequired();

                b.Navigation("AcanPersonel");

                b.Navigation("KapatanPersonel");

                b.Navigation("Kasa");
            });

        // These blocks declare the collection side of each relationship configured above. The
        // names must match collection properties on the entity classes, otherwise the model no
        // longer matches this snapshot.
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
