/*
 * Adds two nullable columns to CariHareketler, the text TahsilatTuru and the Guid VardiyaId, and
 * ties VardiyaId to Vardiyalar through an index and a foreign key, all for the SQLite database
 * behind PosDbContext. EF Core's migrator calls Up to apply the change and Down to take it back.
 * Down runs Up's four steps in reverse, so that nothing still refers to VardiyaId when that column
 * is dropped. BuildTargetModel does not touch the database. It states the whole entity model as it
 * stands once this migration is applied, and EF Core reads that model when it needs the state this
 * migration leaves, such as when diffing for the next migration.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <summary>
    /// DbContext binds this migration to PosDbContext, so only that context's migrator picks it up.
    /// The Migration id is written to the migrations history table once Up succeeds. The ids also
    /// sort the migrations of the assembly into the order they run, so this migration runs after
    /// every migration whose id sorts before it.
    /// </summary>
    [DbContext(typeof(PosDbContext))]
    [Migration("20261114010640_CariTahsilatVardiyaBilgisi")]
    public class CariTahsilatVardiyaBilgisi : Migration
    {
        /// <summary>
        /// Both new columns are nullable, so rows already in CariHareketler need no default value
        /// and read NULL for both after the upgrade. No existing row is linked to a Vardiyalar row
        /// until something writes its VardiyaId. The index must exist before the foreign key is
        /// added, and both must follow the column they are built on.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Cari hareketler üzerindeki tanıma göre tahsilatın ödeme tipi ve
            // hangi vardiyaya kayda geçirmiş olduğu bilgisini taşır.
            migrationBuilder.AddColumn<string>(
                name: "TahsilatTuru",
                table: "CariHareketler",
                type: "TEXT",
                maxLength: 32,
                nullable: true);

            // The Guid goes into a TEXT column because the SQLite provider stores Guid values as
            // text. This matches the TEXT type of Vardiyalar.Id, which the foreign key below
            // compares it against. Nullable true means a CariHareketler row may stay unlinked, and
            // the constraint never checks a NULL value.
            migrationBuilder.AddColumn<Guid>(
                name: "VardiyaId",
                table: "CariHareketler",
                type: "TEXT",
                nullable: true);

            // The index speeds up finding all CariHareketler rows for one VardiyaId. It also
            // serves the check the database runs when a Vardiyalar row is deleted or its key
            // changes, so that check needs no scan of the whole table. Its name must match the one
            // Down drops and the one implied by the model below. If they differ, the downgrade
            // fails, or the next migration sees a change.
            migrationBuilder.CreateIndex(
                name: "IX_CariHareketler_VardiyaId",
                table: "CariHareketler",
                column: "VardiyaId");

            // SQLite has no ALTER TABLE statement that adds a constraint to an existing table. The
            // SQLite provider therefore carries out this step by rebuilding CariHareketler with
            // the constraint and copying its rows across. No onDelete is passed, so the database
            // takes no action of its own on delete. While foreign keys are enforced, deleting a
            // Vardiyalar row that CariHareketler rows still point at fails.
            migrationBuilder.AddForeignKey(
                name: "FK_CariHareketler_Vardiyalar_VardiyaId",
                table: "CariHareketler",
                column: "VardiyaId",
                principalTable: "Vardiyalar",
                principalColumn: "Id");
        }

        /// <summary>
        /// Restores CariHareketler to its shape before Up. Any TahsilatTuru or VardiyaId values
        /// written since the upgrade are lost with their columns. Running Up again brings both
        /// columns back empty, with every row unlinked.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint is removed first because it is defined on VardiyaId, and the column
            // cannot go while the constraint still names it. On SQLite this step is also carried
            // out by rebuilding the table.
            migrationBuilder.DropForeignKey(
                name: "FK_CariHareketler_Vardiyalar_VardiyaId",
                table: "CariHareketler");

            // The index is dropped before its column for the same reason. The name must be exactly
            // the one Up used in CreateIndex, or this step fails and the migration stops partway.
            migrationBuilder.DropIndex(
                name: "IX_CariHareketler_VardiyaId",
                table: "CariHareketler");

            // TahsilatTuru has no index or constraint on it, so its place among these steps does
            // not matter.
            migrationBuilder.DropColumn(
                name: "TahsilatTuru",
                table: "CariHareketler");

            // VardiyaId goes last, once neither the foreign key nor the index refers to it.
            migrationBuilder.DropColumn(
                name: "VardiyaId",
                table: "CariHareketler");
        }

        /// <summary>
        /// Entities are named by strings rather than CLR types, so this model stays readable even
        /// if a class is later renamed or removed. Each entity is declared once with its
        /// properties, keys and indexes. Further blocks for the same names then add relationships
        /// and collection navigations. Only relationships marked Cascade delete dependent rows
        /// together with their principal.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The ProductVersion annotation is metadata about the EF Core release the model was
            // recorded with. It produces no schema.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.34");

            // Guid and DateTime properties are kept as TEXT, and bool, int and long go to INTEGER,
            // with bool stored as 0 or 1. Every entity in this model repeats the same pattern: a
            // Guid Id key, a Silindi flag, a Surum concurrency token, OlusturmaZamani and
            // GuncellemeZamani timestamps, and an index on GuncellemeZamani.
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

                    // IsRequired turns into NOT NULL. No maximum length is declared here. SQLite
                    // does not enforce declared lengths on TEXT columns, so elsewhere HasMaxLength
                    // informs EF and the column definition but does not make the database reject
                    // longer values.
                    b.Property<string>("SepetJson")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    // As a concurrency token, the Surum value EF loaded is added to the WHERE
                    // clause of each UPDATE and DELETE it issues for the row. If another writer
                    // has changed it in the meantime, no row matches and SaveChanges throws
                    // DbUpdateConcurrencyException instead of overwriting. For example, two
                    // contexts load Surum 4. The first save stores 5. The second update still
                    // filters on 4, matches nothing, and fails.
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    // Every entity has this index. It lets range and ordering queries on
                    // GuncellemeZamani avoid a full table scan.
                    b.HasIndex("GuncellemeZamani");

                    // The filter limits uniqueness to rows whose Silindi is false. Among live rows
                    // each KasaId appears at most once, while any number of rows with Silindi set
                    // may share it. For example, once the row for a KasaId is flagged Silindi, a
                    // new live row with that KasaId can be inserted. A second live row with the
                    // same KasaId is rejected by the unique constraint.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("PersonelId");

                    b.ToTable("AktifSepetTaslaklari");
                });

            // BirimFiyat, Miktar and SatirToplami are three separately stored longs. The schema
            // does not derive SatirToplami from the other two, so whatever value is written is
            // what is kept.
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

                    // No unique index covers AlisBelgesiId together with SiraNo here, so the
                    // database accepts repeated SiraNo values within one AlisBelgesi.
                    b.Property<int>("SiraNo")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("UrunId")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    // This index backs the required, cascading foreign key to AlisBelgesi.
                    // Deleting an AlisBelgesi looks up its lines through it.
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

                    // Durum is stored as text of up to 32 characters. The model places no check on
                    // which strings are allowed, so any value the application writes is accepted.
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

                    // BelgeNo only has to be unique per TedarikciId among live rows. Two different
                    // TedarikciId values may carry the same BelgeNo, and a row flagged Silindi
                    // frees its number for reuse. The index begins with TedarikciId, so it also
                    // covers the foreign key to Tedarikci, and EF declares no separate TedarikciId
                    // index for that reason.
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

                    // Deger is required but has no length limit, so any non-null text fits. An
                    // empty string is still accepted, because NOT NULL only rejects NULL.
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

                    // Each Anahtar is unique among live rows, so a lookup by Anahtar that skips
                    // rows flagged Silindi returns at most one row.
                    b.HasIndex("Anahtar")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Ayarlar");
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

                    // The nullable MusteriId makes the relationship to Musteri optional. A row
                    // with NULL here is never checked against Musteriler.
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

                    // The Ad uniqueness is exact text comparison under SQLite's default collation,
                    // so values differing only in letter case count as different.
                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Birimler");
                });

            // This entity carries the two properties Up adds, TahsilatTuru and VardiyaId. Their
            // types, nullability, length and the VardiyaId index here must agree with the
            // operations in Up. A mismatch would make the next migration try to change the schema
            // again.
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

                    // TahsilatTuru is optional while Tur beside it is required. This matches the
                    // nullable column of at most 32 characters that Up creates.
                    b.Property<string>("TahsilatTuru")
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<long>("Tutar")
                        .HasColumnType("INTEGER");

                    // Guid? makes VardiyaId nullable, matching the column added in Up and the
                    // optional relationship declared further down.
                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("SatisId");

                    b.HasIndex("VardiyaId");

                    // This index leads with MusteriId, so it serves both the foreign key to
                    // Musteri and reading one Musteri's rows in order of OlusturmaZamani or within
                    // a range of it. No separate MusteriId index is declared.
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

                    // VarlikId and VarlikTuru have no relationship or index. The database does not
                    // check that VarlikId names an existing row in any table, and rows whose
                    // target is gone remain.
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

                    // Queries filtering on Islem and then on or by OlusturmaZamani use this index.
                    // Queries on OlusturmaZamani alone use the separate single-column index above.
                    b.HasIndex("Islem", "OlusturmaZamani");

                    b.ToTable("DenetimKayitlari");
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

                    // This composite index covers the UrunId foreign key and the per-Urun time
                    // ordering, so no separate UrunId index is declared.
                    b.HasIndex("UrunId", "OlusturmaZamani");

                    b.ToTable("FiyatGecmisleri");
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

                    // LisansCihazId has no relationship or index, so its value is not checked
                    // against any table.
                    b.Property<Guid?>("LisansCihazId")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    // SonFisSirasi is a plain long with no constraint. Any counting or
                    // incrementing of it is left to the code that writes Kasa rows.
                    b.Property<long>("SonFisSirasi")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // KasaKodu is unique among live rows only. A Kasa flagged Silindi releases its
                    // code.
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

                    // Here VardiyaId is a non-nullable Guid and its relationship is required, so
                    // every KasaHareketi must reference an existing Vardiyalar row. This differs
                    // from the optional VardiyaId on CariHareket.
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

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SiraNo")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    // UstKategoriId points back into Kategoriler. A NULL value marks a category
                    // with no parent. Nothing in the schema prevents a chain of parents from
                    // looping back to itself.
                    b.Property<Guid?>("UstKategoriId")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UstKategoriId");

                    b.ToTable("Kategoriler");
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

                    // Oran is a plain int with no range check. The schema accepts zero, negative
                    // or very large values.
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

                    b.Property<long>("VeresiyeLimiti")
                        .HasColumnType("INTEGER");

                    b.Property<string>("VknTckn")
                        .HasMaxLength(11)
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    // Ad and Telefon are indexed without uniqueness, so several Musteri rows may
                    // share a name or phone number. These indexes only speed up lookups.
                    b.HasIndex("Ad");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("Telefon");

                    b.ToTable("Musteriler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    // AlinanNakit and ParaUstu are long? and may be NULL. The schema ties neither
                    // of them to Tutar.
                    b.Property<long?>("AlinanNakit")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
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

                    // KullaniciKodu is unique among live rows. Once a Personel row is flagged
                    // Silindi, its code can be given to another row.
                    b.HasIndex("KullaniciKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("RolId");

                    b.ToTable("Personeller");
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

                    // MaksIndirimOrani is an int with no range constraint in the schema.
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

                    // Within one RolId each Yetki value appears at most once among live rows.
                    // Adding the same Yetki twice to a role is rejected, unless the earlier row is
                    // flagged Silindi.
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

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<string>("FisNo")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<long>("GenelToplam")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<Guid?>("IadeKaynakSatisId")
                        .HasColumnType("TEXT");

                    b.Property<int?>("IadeSirasi")
                        .HasColumnType("INTEGER");

                    b.Property<long>("IndirimToplam")
                        .HasColumnType("INTEGER");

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

                    // VardiyaId is required here, so a Satis cannot be stored without an existing
                    // Vardiyalar row.
                    b.Property<Guid>("VardiyaId")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    // Unlike most unique indexes in this model, this one has no Silindi filter. A
                    // FisNo stays taken even after its row is flagged Silindi.
                    b.HasIndex("FisNo")
                        .IsUnique();

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Tarih");

                    b.HasIndex("VardiyaId");

                    // The index leads with Durum and then Tarih. It serves queries that fix a
                    // Durum and range or order over Tarih. It does not help queries on Tarih
                    // alone, which use the separate Tarih index.
                    b.HasIndex("Durum", "Tarih");

                    // This index is unique and has no filter. For one source sale each IadeSirasi
                    // value may appear only once. Rows with a NULL IadeKaynakSatisId never
                    // collide, because SQLite treats NULLs as distinct in unique indexes. For
                    // example, many sales with a NULL source coexist, but two rows with the same
                    // source Id and IadeSirasi 1 are rejected.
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

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    // IadeKaynakSatirId refers back to another SatisSatiri row. The optional
                    // self-relationship is declared further down.
                    b.Property<Guid?>("IadeKaynakSatirId")
                        .HasColumnType("TEXT");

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

                    // UrunAdi is stored on each line as its own required text. Changing the Urun
                    // row later does not alter lines already written.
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

                    // Within one SatisId each SiraNo is unique among live rows. This index comes
                    // in addition to the plain SatisId index above.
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

                    // SayilanMiktar and SistemMiktari are stored side by side. Any difference
                    // between them is not kept as a column and has to be computed when read.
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

                    // Among live rows a StokSayimi holds at most one line per UrunId. The index
                    // also covers the StokSayimiId foreign key, so no separate index is declared
                    // for it.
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

                    // BirimMaliyet is nullable, so a stock movement may carry no unit cost.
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

                    // KaynakBelgeId has no foreign key, so the pair is not checked against any
                    // table. This index serves lookups by KaynakBelgeTuru alone, or by
                    // KaynakBelgeTuru and KaynakBelgeId together.
                    b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

                    // This index covers the UrunId foreign key and reading one Urun's movements by
                    // Tarih.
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

                    // BitisZamani is nullable, so a StokSayimi can exist without an end time.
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

                    // VergiNo is limited to 11 characters but is not unique, so two Tedarikci rows
                    // may carry the same value.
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<bool>("Aktif")
                        .HasColumnType("INTEGER");

                    b.Property<long>("AlisFiyati")
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("BirimId")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<int?>("HizliTusSirasi")
                        .HasColumnType("INTEGER");

                    b.Property<Guid?>("KategoriId")
                        .HasColumnType("TEXT");

                    b.Property<Guid>("KdvOraniId")
                        .HasColumnType("TEXT");

                    b.Property<string>("KisaAd")
                        .HasMaxLength(40)
                        .HasColumnType("TEXT");

                    b.Property<long>("KritikStok")
                        .HasColumnType("INTEGER");

                    b.Property<long>("MevcutStok")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    b.Property<long>("SatisFiyati")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.Property<string>("TeraziUrunKodu")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<bool>("TeraziliMi")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("Ad");

                    b.HasIndex("BirimId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KategoriId");

                    b.HasIndex("KdvOraniId");

                    // Products with a NULL TeraziUrunKodu, or with Silindi set, are left out of
                    // this index entirely. Any number of them may exist, while each code is held
                    // by at most one live product.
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

                    // Barkod is unique across all live rows, not per Urun. The same barcode cannot
                    // point at two live products at once.
                    b.HasIndex("Barkod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UrunId");

                    b.ToTable("UrunBarkodlari");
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

                    // SayilanNakit and Fark are nullable while BeklenenNakit is not. The schema
                    // allows those two to be NULL and does not compute Fark from the other
                    // columns.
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

                    // For each KasaId, at most one row may have Durum exactly 'Acik' with Silindi
                    // false. Inserting a second such row, or updating one into that state, fails
                    // with a unique constraint error. Rows in any other Durum are unrestricted.
                    // The explicit database name replaces the one EF would derive, and it must
                    // match the name used in the migration that created this index.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    // This index serves listing one KasaId's rows by AcilisZamani. The filtered
                    // unique index above cannot serve that query, because it covers only rows that
                    // pass its filter.
                    b.HasIndex("KasaId", "AcilisZamani");

                    b.ToTable("Vardiyalar");
                });

            // Here the relationship blocks begin. HasOne names the principal type and this side's
            // navigation. WithMany names the collection on the principal, or is left empty when
            // the principal has none. HasForeignKey names the key column declared earlier.
            // IsRequired matches a non-nullable key, while an optional key may be NULL.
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
                    // Cascade deletes an AlisBelgesi's lines together with it. Setting Silindi is
                    // an update rather than a delete, so flagging an AlisBelgesi leaves its lines
                    // untouched.
                    b.HasOne("VelnoZo.Data.Varliklar.AlisBelgesi", "AlisBelgesi")
                        .WithMany("Satirlar")
                        .HasForeignKey("AlisBelgesiId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // No delete behavior is set here. Unlike the cascading AlisBelgesi link above,
                    // deleting an Urun does not remove the lines that refer to it.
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

                    // This is the relationship behind the foreign key Up adds. It is optional, and
                    // WithMany is empty, so Vardiya has no CariHareketler collection. These rows
                    // are reached from a Vardiya only by querying on VardiyaId.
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

                    // Two separate relationships point at Personel through different key columns.
                    // The distinct navigation names OnaylayanPersonel and Personel are what keep
                    // EF from merging them into one.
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

                    b.HasOne("VelnoZo.Data.Varliklar.Vardiya", "Vardiya")
                        .WithMany("KasaHareketleri")
                        .HasForeignKey("VardiyaId")
                        .IsRequired();

                    b.Navigation("Personel");

                    b.Navigation("Vardiya");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
                {
                    // This is a self-relationship within Kategoriler. Deleting a parent category
                    // does not cascade to its children.
                    b.HasOne("VelnoZo.Data.Varliklar.Kategori", "UstKategori")
                        .WithMany("AltKategoriler")
                        .HasForeignKey("UstKategoriId");

                    b.Navigation("UstKategori");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Odeme", b =>
                {
                    // Deleting a Satis cascades to its Odeme rows.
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.RolYetkisi", b =>
                {
                    // Deleting a Rol cascades to its RolYetkisi rows. The Personel link to Rol
                    // further up has no cascade.
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Yetkiler")
                        .HasForeignKey("RolId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Satis", b =>
                {
                    // IadeKaynakSatis and Iadeler are the two ends of one optional
                    // self-relationship on Satis. The unique index on IadeKaynakSatisId and
                    // IadeSirasi orders the rows that share a source.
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

                    // Deleting a Satis cascades to its lines, as it does to its Odeme rows. The
                    // lines' IadeKaynakSatir links are not cascaded.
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
                    // Deleting a StokSayimi cascades to its SayimSatiri rows.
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

                    // This link is required, but it has no cascade, unlike the Barkodlar link
                    // below. Deleting an Urun does not remove its StokHareketi rows.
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

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
                {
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
                    // Deleting an Urun deletes its UrunBarkodu rows. Among the links to Urun, only
                    // this one cascades.
                    b.HasOne("VelnoZo.Data.Varliklar.Urun", "Urun")
                        .WithMany("Barkodlar")
                        .HasForeignKey("UrunId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Urun");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Vardiya", b =>
                {
                    // AcanPersonel is required and KapatanPersonel is optional, which matches the
                    // Guid and Guid? key columns declared for Vardiya.
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .IsRequired();

                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "KapatanPersonel")
                        .WithMany()
                        .HasForeignKey("KapatanPersonelId");

                    // The Vardiyalar collection on Kasa is the other end of this required link. No
                    // cascade is set, so deleting a Kasa does not remove its Vardiyalar rows.
                    b.HasOne("VelnoZo.Data.Varliklar.Kasa", "Kasa")
                        .WithMany("Vardiyalar")
                        .HasForeignKey("KasaId")
                        .IsRequired();

                    b.Navigation("AcanPersonel");

                    b.Navigation("KapatanPersonel");

                    b.Navigation("Kasa");
                });

            // These final blocks only name the collection navigations on principal types,
            // completing the two-sided relationships declared above. They add no columns, indexes
            // or constraints.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    b.Navigation("Satirlar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kasa", b =>
                {
                    b.Navigation("Vardiyalar");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Kategori", b =>
                {
                    b.Navigation("AltKategoriler");

                    b.Navigation("Urunler");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.Musteri", b =>
                {
                    b.Navigation("CariHareketler");

                    b.Navigation("Satislar");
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
