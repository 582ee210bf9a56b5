using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    public partial class PersonelPinDegistirilmeli : Migration
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // This annotation records the tooling that wrote the snapshot and does not affect the
            // schema.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.34");

            // Table order. Every entity below repeats the same bookkeeping columns: Id,
            // OlusturmaZamani, GuncellemeZamani, Silindi and Surum.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    // Guid keys are stored as TEXT in SQLite, so comparisons and index order work
                    // on the text form, not the 16-byte value.
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<Guid>("AcanPersonelId")
                        .HasColumnType("TEXT");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    // DateTime is stored as TEXT. Range queries and the indexes on time columns
                    // depend on every writer using the same text format.
                    b.Property<DateTime>("AcilisZamani")
                        .HasColumnType("TEXT");

                    // Durum is stored as text rather than a number, so the unique index filter on
                    // MasaId compares against the literal 'Acik'.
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

                    b.Property<string>("Kanal")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("KapanisZamani")
                        .HasColumnType("TEXT");

                    b.Property<Guid?>("KapatanPersonelId")
                        .HasColumnType("TEXT");

                    b.Property<Guid>("MasaId")
                        .HasColumnType("TEXT");

                    b.Property<string>("MusteriAdi")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("MusteriTelefon")
                        .HasMaxLength(30)
                        .HasColumnType("TEXT");

                    // Amounts are whole integers (INTEGER). Any fractional currency has to be
                    // scaled before storing, and totals are summed without rounding.
                    b.Property<long>("OdenenToplam")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    b.Property<Guid?>("SatisId")
                        .HasColumnType("TEXT");

                    // Silindi marks a soft delete. Most unique indexes below exclude rows where it
                    // is set, so a deleted row frees its key for reuse.
                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("SiparisNo")
                        .HasColumnType("INTEGER");

                    // Surum is an optimistic concurrency token. An update whose Surum no longer
                    // matches the stored row affects no rows and is reported as a concurrency
                    // conflict. Code that updates the row must also change Surum, or two writers
                    // will not collide.
                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("TeslimZamani")
                        .HasColumnType("TEXT");

                    b.Property<long>("Toplam")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    // Index for lookups by the staff member who opened the order. The relationship
                    // is Restrict, so such staff rows cannot be hard-deleted while orders point at
                    // them.
                    b.HasIndex("AcanPersonelId");

                    // Every table has an index on GuncellemeZamani, which makes "rows changed
                    // since time T" scans cheap.
                    b.HasIndex("GuncellemeZamani");

                    // At most one open, non-deleted order per table. For example, a table with one
                    // 'Acik' order can still have any number of closed or deleted ones, but
                    // inserting a second 'Acik' order for the same MasaId fails.
                    b.HasIndex("MasaId")
                        .IsUnique()
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    // Composite index: it serves queries that filter on Durum and then sort or
                    // range over AcilisZamani. A query on AcilisZamani alone cannot use it.
                    b.HasIndex("Durum", "AcilisZamani");

                    // Passing null as the schema keeps the table in SQLite's default schema.
                    b.ToTable("Adisyonlar", (string)null);
                });

            // Line items of an order. They are removed together with their order through the
            // cascade configured in the relationships section.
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

                    // Ikram flags a complimentary line. IkramSebebi holds its reason, but nothing
                    // in the schema forces a reason when the flag is set.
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

                    // The campaign discount is kept separately from Indirim, so the two can be
                    // reported apart. KampanyaAdi is a copied name, so it survives later renames
                    // or deletion of the campaign.
                    b.Property<long>("KampanyaIndirimi")
                        .HasColumnType("INTEGER");

                    // The VAT rate is copied onto the line as a plain int, so later changes to the
                    // rate table do not alter past lines.
                    b.Property<int>("KdvOrani")
                        .HasColumnType("INTEGER");

                    // Miktar and OdenenMiktar are integers. Partial payment of a line is tracked
                    // by comparing the two.
                    b.Property<long>("Miktar")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Not")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<long>("OdenenMiktar")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // Chosen options are stored as JSON text up to 4000 characters. The schema
                    // does not parse or validate it.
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

                    // The product name is copied onto the line, so the order still shows it if the
                    // product is renamed.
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

                    b.ToTable("AdisyonKalemleri", (string)null);
                });

            // Payments taken against an order. They cascade with the order, and their staff
            // reference is Restrict.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AdisyonOdemesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<Guid>("AdisyonId")
                        .HasColumnType("TEXT");

                    // Nullable. Only set when cash was handed over, so code must not treat null as
                    // zero received.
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

                    // UrunBazli distinguishes a payment made against specific lines from one made
                    // against the order total.
                    b.Property<bool>("UrunBazli")
                        .HasColumnType("INTEGER");

                    // No foreign key is declared for VardiyaId or KasaId on this table, so the
                    // database accepts values that match no shift or till.
                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("Zaman")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("AdisyonId");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Zaman");

                    b.ToTable("AdisyonOdemeleri", (string)null);
                });

            // The basket currently being built on a till, saved as JSON so it can be restored.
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

                    // Required and unbounded. The whole basket is replaced as one text value.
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

                    // One live draft per till. A soft-deleted draft no longer blocks a new one for
                    // the same till.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("PersonelId");

                    b.ToTable("AktifSepetTaslaklari", (string)null);
                });

            // Lines of a purchase document. They cascade with their document.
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

                    // SatirToplami is stored rather than computed, so it must be kept in step with
                    // Miktar, BirimFiyat and KdvOrani by the code that writes it.
                    b.Property<long>("SatirToplami")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    // SiraNo orders the lines, but unlike sale lines no unique index guards it
                    // here.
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

                    b.ToTable("AlisBelgeSatirlari", (string)null);
                });

            // Purchase document from a supplier.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.AlisBelgesi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    // AraToplam, KdvToplam and GenelToplam are stored totals. The database does
                    // not check that they add up.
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

                    // Null until the document is approved.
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

                    // A supplier cannot have two live documents with the same number. Different
                    // suppliers may reuse a number, and a soft-deleted document frees its number.
                    b.HasIndex("TedarikciId", "BelgeNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("AlisBelgeleri", (string)null);
                });

            // Key-value settings. The value is free text, so its parsing is up to the reader.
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

                    // One live row per key. Writing a setting should update the existing live row,
                    // because inserting a duplicate fails.
                    b.HasIndex("Anahtar")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Ayarlar", (string)null);
                });

            // Bank account used as the source of business expenses.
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

                    // 34 characters matches the longest IBAN length. Shorter IBANs fit without
                    // padding.
                    b.Property<string>("Iban")
                        .HasMaxLength(34)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // Three characters, enough for a currency code such as TRY.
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

                    b.ToTable("BankaHesaplari", (string)null);
                });

            // A parked receipt: a basket put aside to be recalled later, with its total stored
            // alongside the JSON.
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

                    // Optional customer. The relationship has no cascade configured, and the
                    // receipt keeps its own copy of the basket.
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

                    // The stored total must be recomputed whenever SepetJson changes, since the
                    // database does not derive it.
                    b.Property<long>("ToplamTutar")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.ToTable("BekleyenFisler", (string)null);
                });

            // Unit of measure.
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

                    // OndalikliMi marks units that allow fractions. Quantities are still stored as
                    // integers elsewhere, so fractional units rely on a scaling agreed by the
                    // application.
                    b.Property<bool>("OndalikliMi")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    // Unit names are unique among live rows only.
                    b.HasIndex("Ad")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Birimler", (string)null);
                });

            // Customer account movement, such as a charge from a sale or a collection.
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

                    // Only meaningful for collections. Nullable for other movement types.
                    b.Property<string>("TahsilatTuru")
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<string>("Tur")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    // Tutar is a plain integer. The sign convention versus Tur is left to the
                    // application.
                    b.Property<long>("Tutar")
                        .HasColumnType("INTEGER");

                    b.Property<Guid?>("VardiyaId")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("SatisId");

                    b.HasIndex("VardiyaId");

                    // Serves a customer statement: filter by MusteriId, then read in
                    // OlusturmaZamani order.
                    b.HasIndex("MusteriId", "OlusturmaZamani");

                    b.ToTable("CariHareketler", (string)null);
                });

            // Audit log entry. Every reference in it is optional, so entries can be written
            // outside a till or a login.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DenetimKaydi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    // Old and new values are capped at 2000 characters each. Writers must truncate
                    // longer values or the application-side length check rejects them.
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

                    // A second staff reference for an approver, separate from the staff member who
                    // performed the action.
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

                    // Serves listing audit entries of one action type over a time range.
                    b.HasIndex("Islem", "OlusturmaZamani");

                    b.ToTable("DenetimKayitlari", (string)null);
                });

            // Exchange rate per currency code.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.DovizKuru", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    // ElleSabit marks a rate fixed by hand, which an automatic update should leave
                    // alone.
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

                    // The rate is an integer, so it is stored scaled. Readers and writers must use
                    // the same scale.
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

                    // One live rate per currency code. Updating a rate means changing the existing
                    // row.
                    b.HasIndex("Kod")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("DovizKurlari", (string)null);
                });

            // Queue of electronic documents to send, with retry bookkeeping in Deneme,
            // SonDenemeZamani and SonHata.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.EBelgeKuyrugu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<string>("BelgeTuru")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    // Deneme counts attempts. The schema sets no ceiling on it.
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

                    // Unique with no Silindi filter: a sale can have only one queue row ever, even
                    // after that row is soft-deleted. Re-sending must reuse the existing row.
                    b.HasIndex("SatisId")
                        .IsUnique();

                    // Serves a worker picking entries by state in creation order.
                    b.HasIndex("Durum", "OlusturmaZamani");

                    b.ToTable("EBelgeKuyrugu", (string)null);
                });

            // Incoming e-invoice.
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

                    // Ettn is the invoice's universal identifier, kept as text up to 64
                    // characters.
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

                    // Up to 11 characters, which holds both a 10-digit tax number and an 11-digit
                    // identity number.
                    b.Property<string>("GondericiVkn")
                        .IsRequired()
                        .HasMaxLength(11)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("IslemeZamani")
                        .HasColumnType("TEXT");

                    // Kaynak records where the invoice came from, up to 16 characters.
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

                    b.HasIndex("GuncellemeZamani");

                    // The same Ettn cannot be imported twice while live. A soft-deleted copy does
                    // not block a re-import.
                    b.HasIndex("Ettn")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("EFaturalar", (string)null);
                });

            // Lines of an e-invoice. They cascade with it.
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

                    // Optional product link, because an incoming line may not match any local
                    // product.
                    b.Property<Guid?>("UrunId")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("EFaturaId");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("EFaturaKalemleri", (string)null);
                });

            // Price change history for a product.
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

                    // Tur says which price changed, so EskiFiyat and YeniFiyat must be read
                    // together with it.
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

                    // Serves a product's price timeline in chronological order.
                    b.HasIndex("UrunId", "OlusturmaZamani");

                    b.ToTable("FiyatGecmisleri", (string)null);
                });

            // Business expense, optionally paid from a bank account.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.IsletmeGideri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<string>("Aciklama")
                        .IsRequired()
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    // Optional. The relationship is Restrict, so a bank account that expenses
                    // point at cannot be hard-deleted.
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

                    // PersonelId has no foreign key declared on this table.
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

                    b.ToTable("IsletmeGiderleri", (string)null);
                });

            // Discount campaign with optional date, day and time-of-day limits.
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

                    // AlAdet and OdeAdet describe a buy-N-pay-M offer. For example, AlAdet 3 with
                    // OdeAdet 2 charges two of every three items. Other campaign types leave them
                    // unused.
                    b.Property<int>("AlAdet")
                        .HasColumnType("INTEGER");

                    // Time-of-day window in minutes after midnight. For example, 690 means 11:30.
                    // Null means no start or end limit.
                    b.Property<int?>("BaslangicDakika")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("BitisDakika")
                        .HasColumnType("INTEGER");

                    // Deger's meaning depends on Tur, such as an amount or a percentage.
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

                    // Gunler is an int. It reads as a set of weekday flags, but the bit layout is
                    // defined outside the schema.
                    b.Property<int>("Gunler")
                        .HasColumnType("INTEGER");

                    // Optional scope: a category, a product, or neither for all items. There are
                    // no foreign keys, so a deleted category or product leaves a dangling id.
                    b.Property<Guid?>("KategoriId")
                        .HasColumnType("TEXT");

                    b.Property<int>("OdeAdet")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // Oncelik decides between overlapping campaigns. Its direction is set by the
                    // applying code.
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

                    // Index on Aktif, for loading only the campaigns that are switched on.
                    b.HasIndex("Aktif");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Kampanyalar", (string)null);
                });

            // Till.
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

                    // LisansCihazId has no foreign key here.
                    b.Property<Guid?>("LisansCihazId")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    // SonFisSirasi is the last receipt sequence used on this till. It is not a
                    // concurrency token, so two writers incrementing it at once can both read the
                    // same value unless the update also changes Surum.
                    b.Property<long>("SonFisSirasi")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Till codes are unique among live tills.
                    b.HasIndex("KasaKodu")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("Kasalar", (string)null);
                });

            // Cash movement within a shift, such as cash in or cash out.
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

                    // Required. A cash movement cannot exist outside a shift.
                    b.Property<Guid>("VardiyaId")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    b.ToTable("KasaHareketleri", (string)null);
                });

            // Product category. Categories can nest through UstKategoriId.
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

                    // Ikon is at most 8 characters, enough for a short symbol or emoji sequence.
                    b.Property<string>("Ikon")
                        .HasMaxLength(8)
                        .HasColumnType("TEXT");

                    b.Property<bool>("KafeModundaGoster")
                        .HasColumnType("INTEGER");

                    // KafeSiraNo, QrSiraNo and SiraNo order the category separately in each menu.
                    b.Property<int>("KafeSiraNo")
                        .HasColumnType("INTEGER");

                    // MenuModu is required and chooses how the category's menu is built. With a
                    // hand-built list, that list lives in KategoriMenuUrunleri.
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

                    // Nine characters fits a hex colour with alpha, such as "#RRGGBBAA".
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

                    // A null UstKategoriId means a top-level category. Nothing in the schema
                    // prevents a cycle.
                    b.Property<Guid?>("UstKategoriId")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("UstKategoriId");

                    b.ToTable("Kategoriler", (string)null);
                });

            // Hand-picked product list for a category menu, ordered by SiraNo.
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

                    // A product appears at most once in a category's live menu list.
                    b.HasIndex("KategoriId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("KategoriMenuUrunleri", (string)null);
                });

            // VAT rate. Oran is an integer percentage.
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

                    // Lines copy the rate number, so editing Oran here does not change recorded
                    // sales.
                    b.Property<int>("Oran")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Surum")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("KdvOranlari", (string)null);
                });

            // Brand. Names are unique among live rows.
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

                    b.ToTable("Markalar", (string)null);
                });

            // Dining table.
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

                    // Optional area. If the area is hard-deleted, the database sets this to null
                    // instead of blocking or removing the table.
                    b.Property<Guid?>("AlanId")
                        .HasColumnType("TEXT");

                    b.Property<string>("Bolum")
                        .HasMaxLength(60)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    // Table numbers are unique among live tables. A soft-deleted table's number
                    // can be reused.
                    b.Property<int>("No")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // Sanal marks a virtual table, one that does not stand for a physical seat.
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

                    b.ToTable("Masalar", (string)null);
                });

            // Seating area that groups tables.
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

                    b.ToTable("MasaAlanlari", (string)null);
                });

            // Customer.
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

                    // Bakiye is a stored running balance. It must be kept in step with
                    // CariHareketler by the code that posts movements, since nothing recomputes
                    // it.
                    b.Property<long>("Bakiye")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<string>("Notlar")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // Loyalty points stored as a running total beside the PuanHareketleri history.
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

                    // Credit limit, compared by the application against Bakiye.
                    b.Property<long>("VeresiyeLimiti")
                        .HasColumnType("INTEGER");

                    b.Property<string>("VknTckn")
                        .HasMaxLength(11)
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("Ad");

                    b.HasIndex("GuncellemeZamani");

                    // Telefon is indexed but not unique, so several customers may share a number.
                    b.HasIndex("Telefon");

                    b.ToTable("Musteriler", (string)null);
                });

            // Payment against a sale. It cascades with the sale.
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

                    // Set only for a custom payment type. OzelOdemeTuruId has no foreign key, so a
                    // deleted type leaves the id unresolved.
                    b.Property<Guid?>("OzelOdemeTuruId")
                        .HasColumnType("TEXT");

                    // ParaUstu is change given. It is nullable like AlinanNakit, so non-cash
                    // payments leave both null.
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

                    b.ToTable("Odemeler", (string)null);
                });

            // User-defined payment type, unique by name among live rows.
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

                    b.ToTable("OzelOdemeTurleri", (string)null);
                });

            // Option template that products can share.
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

                    b.ToTable("OzellikSablonlari", (string)null);
                });

            // Staff member.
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

                    // Login code. Unique only among live staff, so a soft-deleted account's code
                    // can be given to someone new.
                    b.Property<string>("KullaniciKodu")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // Flag that forces a PIN change. It is a plain INTEGER boolean, and the login
                    // code decides when to set and clear it.
                    b.Property<bool>("PinDegistirilmeli")
                        .HasColumnType("INTEGER");

                    // Only a hash of the PIN is stored. 256 characters leaves room for an encoded
                    // hash with its parameters.
                    b.Property<string>("PinHash")
                        .IsRequired()
                        .HasMaxLength(256)
                        .HasColumnType("TEXT");

                    b.Property<Guid>("RolId")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Silindi")
                        .HasColumnType("INTEGER");

                    // Null until the first login.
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

                    b.ToTable("Personeller", (string)null);
                });

            // Order received from a delivery platform.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.PlatformSiparisi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    // Optional link to the table order created when the platform order is
                    // accepted. There is no foreign key.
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

                    // The platform's items are kept as raw JSON, separate from the order's own
                    // lines.
                    b.Property<string>("KalemlerJson")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    // KararZamani records when the order was accepted or rejected. RedSebebi holds
                    // the reason for a rejection.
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

                    // Unique with no Silindi filter: the same platform order number is never
                    // stored twice, even if the first copy was soft-deleted. This keeps repeated
                    // deliveries of one order from creating duplicates.
                    b.HasIndex("Platform", "DisSiparisNo")
                        .IsUnique();

                    b.ToTable("PlatformSiparisleri", (string)null);
                });

            // Loyalty point movement for a customer.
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

                    // Puan is signed by convention: earning and spending share the column, and Tur
                    // tells them apart.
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

                    // Zaman is the business time of the movement, separate from the row's
                    // OlusturmaZamani. The customer timeline index uses it.
                    b.Property<DateTime>("Zaman")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("SatisId");

                    b.HasIndex("MusteriId", "Zaman");

                    b.ToTable("PuanHareketleri", (string)null);
                });

            // Role.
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

                    // Highest discount percentage the role may give, as an int.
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

                    b.ToTable("Roller", (string)null);
                });

            // A single permission granted to a role. It cascades with the role.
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

                    // A role holds each permission at most once among live rows. Granting again
                    // means restoring or keeping the existing row.
                    b.HasIndex("RolId", "Yetki")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("RolYetkileri", (string)null);
                });

            // Sale or return receipt.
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

                    // CagriNo is an optional number for calling a customer when the order is
                    // ready.
                    b.Property<int?>("CagriNo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    // Nullable. Only set when an electronic document is issued for the sale.
                    b.Property<Guid?>("Ettn")
                        .HasColumnType("TEXT");

                    b.Property<string>("FisNo")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<long>("GenelToplam")
                        .HasColumnType("INTEGER");

                    // GibDurumu tracks the sale's state with the revenue administration,
                    // separately from Durum.
                    b.Property<string>("GibDurumu")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    // Set only on returns. It points at the sale being returned.
                    b.Property<Guid?>("IadeKaynakSatisId")
                        .HasColumnType("TEXT");

                    // IadeSirasi numbers successive returns of the same sale.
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

                    // Unique with no Silindi filter: a receipt number is never reused, even by a
                    // soft-deleted sale.
                    b.HasIndex("FisNo")
                        .IsUnique();

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaId");

                    b.HasIndex("MusteriId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("Tarih");

                    b.HasIndex("VardiyaId");

                    // Serves listing sales of a given state over a date range.
                    b.HasIndex("Durum", "Tarih");

                    // Each return number occurs once per source sale. SQLite treats NULLs as
                    // distinct in unique indexes, so ordinary sales with both columns null do not
                    // collide.
                    b.HasIndex("IadeKaynakSatisId", "IadeSirasi")
                        .IsUnique();

                    b.ToTable("Satislar", (string)null);
                });

            // Line of a sale.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SatisSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<long>("BirimFiyat")
                        .HasColumnType("INTEGER");

                    // BirimMaliyet records cost at sale time, so profit reports do not depend on
                    // later cost changes.
                    b.Property<long>("BirimMaliyet")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    // On a return line, this points at the original sale line being returned.
                    b.Property<Guid?>("IadeKaynakSatirId")
                        .HasColumnType("TEXT");

                    b.Property<string>("KampanyaAdi")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<long>("KampanyaIndirimi")
                        .HasColumnType("INTEGER");

                    b.Property<int>("KdvOrani")
                        .HasColumnType("INTEGER");

                    // KdvTutari is stored, not derived, so it must match the line's net amount and
                    // KdvOrani as computed by the writer.
                    b.Property<long>("KdvTutari")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Miktar")
                        .HasColumnType("INTEGER");

                    // The barcode actually scanned, kept because a product can have several
                    // barcodes with different multipliers.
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

                    // Line numbers are unique within a sale among live lines.
                    b.HasIndex("SatisId", "SiraNo")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SatisSatirlari", (string)null);
                });

            // Line of a stock count.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.SayimSatiri", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // SayilanMiktar is what was counted and SistemMiktari what the system expected
                    // at that point. For example, 8 counted against 10 expected gives a difference
                    // of -2.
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

                    // One live count line per product per count.
                    b.HasIndex("StokSayimiId", "UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("SayimSatirlari", (string)null);
                });

            // Stock movement for a product.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.StokHareketi", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<string>("Aciklama")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    // Nullable, since not every movement carries a cost.
                    b.Property<long?>("BirimMaliyet")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<Guid?>("KasaId")
                        .HasColumnType("TEXT");

                    // KaynakBelgeTuru and KaynakBelgeId point at the document that caused the
                    // movement. No foreign key is declared, because the type decides which table
                    // the id belongs to.
                    b.Property<Guid?>("KaynakBelgeId")
                        .HasColumnType("TEXT");

                    b.Property<string>("KaynakBelgeTuru")
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    // Miktar is signed. Tur and the sign together say whether stock went in or
                    // out.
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

                    // Type first: this finds all movements for one source document, or all of one
                    // document type.
                    b.HasIndex("KaynakBelgeTuru", "KaynakBelgeId");

                    // Serves a product's stock ledger in date order.
                    b.HasIndex("UrunId", "Tarih");

                    b.ToTable("StokHareketleri", (string)null);
                });

            // Stock count session.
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

                    // Null while the count is still open.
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

                    b.ToTable("StokSayimlari", (string)null);
                });

            // Supplier.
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

                    // Up to 11 characters, the same as the tax number on incoming e-invoices.
                    b.Property<string>("VergiNo")
                        .HasMaxLength(11)
                        .HasColumnType("TEXT");

                    b.Property<string>("YetkiliKisi")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    // Supplier names are indexed for search but are not unique.
                    b.HasIndex("Ad");

                    b.HasIndex("GuncellemeZamani");

                    b.ToTable("Tedarikciler", (string)null);
                });

            // Supplier account movement, such as a purchase or a payment.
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

                    // Set when a cash movement paid this supplier entry.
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

                    b.HasIndex("GuncellemeZamani");

                    b.HasIndex("KasaHareketiId");

                    b.HasIndex("PersonelId");

                    b.HasIndex("VardiyaId");

                    b.HasIndex("TedarikciId", "OlusturmaZamani");

                    // A purchase document posts to the supplier account at most once among live
                    // rows. Rows without a document are excluded, so any number of them can exist.
                    b.HasIndex("AlisBelgesiId")
                        .IsUnique()
                        .HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

                    b.ToTable("TedarikciHareketleri", (string)null);
                });

            // Product.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Urun", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<string>("Ad")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    // AgirlikGram and Desi are integers. Desi is the volumetric weight figure used
                    // for shipping.
                    b.Property<long>("AgirlikGram")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Aktif")
                        .HasColumnType("INTEGER");

                    // Allergen and diet flags are int bitmasks, with bit meanings defined in code.
                    // AlerjenEtiketleri holds display text beside them.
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

                    // GrupKodu is an optional grouping code with no foreign key.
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

                    // A separate category for the café screen, which may differ from KategoriId.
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

                    b.Property<Guid?>("MarkaId")
                        .HasColumnType("TEXT");

                    // MevcutStok is a stored running quantity. It must be updated together with
                    // StokHareketleri, since nothing recomputes it.
                    b.Property<long>("MevcutStok")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // OrtalamaMaliyet is a stored average cost. The writer recomputes it on each
                    // purchase.
                    b.Property<long>("OrtalamaMaliyet")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("OzellikAktifMi")
                        .HasColumnType("INTEGER");

                    // OzellikZorunluMu means an option must be chosen before the product can be
                    // sold. It only matters when OzellikAktifMi is set.
                    b.Property<bool>("OzellikZorunluMu")
                        .HasColumnType("INTEGER");

                    b.Property<string>("PaketBirimi")
                        .HasMaxLength(30)
                        .HasColumnType("TEXT");

                    // PaketMiktari is how many base units one pack holds, named by PaketBirimi.
                    b.Property<long>("PaketMiktari")
                        .HasColumnType("INTEGER");

                    b.Property<string>("QrAciklama")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<bool>("QrMenudeGoster")
                        .HasColumnType("INTEGER");

                    // Required. It decides how sales of a product that has a recipe affect
                    // ingredient stock.
                    b.Property<string>("ReceteStokModu")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    b.Property<long>("SatisFiyati")
                        .HasColumnType("INTEGER");

                    // SatisaKapali blocks selling, and TukendiMi marks the product as sold out.
                    // They are separate flags and can be set independently.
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

                    // Short code used on scale labels. It only matters when TeraziliMi is set.
                    b.Property<string>("TeraziUrunKodu")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<bool>("TeraziliMi")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("TukendiMi")
                        .HasColumnType("INTEGER");

                    // When set, SatisFiyati excludes VAT and tax is added on top. Otherwise the
                    // price already includes it.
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

                    // SKU is optional, but a non-null SKU is unique among live products. Many
                    // products may leave it null.
                    b.HasIndex("Sku")
                        .IsUnique()
                        .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

                    // Same rule for the scale code: optional, but unique when present on a live
                    // product.
                    b.HasIndex("TeraziUrunKodu")
                        .IsUnique()
                        .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

                    b.ToTable("Urunler", (string)null);
                });

            // Barcode of a product. One product can have many.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunBarkodu", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    // A barcode is unique among live rows, so a scan resolves to at most one
                    // product.
                    b.Property<string>("Barkod")
                        .IsRequired()
                        .HasMaxLength(64)
                        .HasColumnType("TEXT");

                    // Carpan is how many units one scan counts for. For example, a case barcode
                    // with Carpan 12 adds 12 units.
                    b.Property<long>("Carpan")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // When set, this price overrides the product's price for scans of this
                    // barcode.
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

                    b.ToTable("UrunBarkodlari", (string)null);
                });

            // Product image stored as a BLOB in the database itself.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.UrunGorseli", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    // IcerikTuru is the media type of Veri, needed to display it.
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

                    // One live image per product. Replacing an image means updating or
                    // soft-deleting the old row first.
                    b.HasIndex("UrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunGorselleri", (string)null);
                });

            // Option that belongs either to a product directly or to a shared template.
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

                    // Extra charge added to the price when this option is chosen.
                    b.Property<long>("EkFiyat")
                        .HasColumnType("INTEGER");

                    b.Property<string>("GrupAdi")
                        .IsRequired()
                        .HasMaxLength(60)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("GuncellemeZamani")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("OlusturmaZamani")
                        .HasColumnType("TEXT");

                    // SablonId and UrunId are both nullable. The schema does not check that
                    // exactly one is set.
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

                    // Both indexes list options of their owner in SiraNo order. Neither is unique,
                    // so equal SiraNo values are allowed.
                    b.HasIndex("SablonId", "SiraNo");

                    b.HasIndex("UrunId", "SiraNo");

                    b.ToTable("UrunOzellikleri", (string)null);
                });

            // Recipe line: how much of an ingredient product one unit of a product uses.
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

                    // An ingredient appears once per product recipe among live rows. A product can
                    // be its own ingredient as far as the schema goes.
                    b.HasIndex("UrunId", "MalzemeUrunId")
                        .IsUnique()
                        .HasFilter("NOT \"Silindi\"");

                    b.ToTable("UrunReceteleri", (string)null);
                });

            // Cash register shift.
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

                    // BeklenenNakit is the cash the system expects at close. Fark is counted minus
                    // expected. For example, 9500 counted against 10000 expected gives Fark -500.
                    b.Property<long>("BeklenenNakit")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Durum")
                        .IsRequired()
                        .HasMaxLength(32)
                        .HasColumnType("TEXT");

                    // Fark and SayilanNakit stay null until the shift is closed and counted.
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

                    // SayimDokumu holds the counted cash breakdown as text up to 400 characters.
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

                    // Serves a till's shift history in opening order.
                    b.HasIndex("KasaId", "AcilisZamani");

                    // At most one open, non-deleted shift per till. It has an explicit name
                    // because KasaId already has the non-unique composite index above.
                    b.HasIndex("KasaId")
                        .IsUnique()
                        .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya")
                        .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");

                    b.ToTable("Vardiyalar", (string)null);
                });

            // Print job queue with retry bookkeeping.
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

                    // YedekKullanildi records that the job went to a backup printer.
                    b.Property<bool>("YedekKullanildi")
                        .HasColumnType("INTEGER");

                    // Required payload text. Its format depends on Tur.
                    b.Property<string>("Yuk")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("GuncellemeZamani");

                    // Serves a print worker taking pending jobs in creation order.
                    b.HasIndex("Durum", "OlusturmaZamani");

                    b.ToTable("YazdirmaIsleri", (string)null);
                });

            // Relationships. Restrict on these staff and table links means a hard delete of a
            // staff member or table that orders point at fails at the database.
            modelBuilder.Entity("VelnoZo.Data.Varliklar.Adisyon", b =>
                {
                    b.HasOne("VelnoZo.Data.Varliklar.Personel", "AcanPersonel")
                        .WithMany()
                        .HasForeignKey("AcanPersonelId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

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
                    // Cascade: hard-deleting an order removes its lines. A soft delete through
                    // Silindi does not cascade, so it is up to the application.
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
                    // No delete behaviour is given, so whatever EF Core applies by default for
                    // this relationship holds.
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

                    // Optional customer on a parked receipt.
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
                    // Restrict on an optional key: a bank account that expenses point at cannot be
                    // hard-deleted, and the expense link is not nulled.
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
                    // Self-reference that makes categories a tree. It is optional, so roots have
                    // no parent.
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

                    // Cascade from the product side too: hard-deleting a product removes its
                    // category menu entries.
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
                    // SetNull: hard-deleting an area keeps its tables and clears their area.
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
                    b.HasOne("VelnoZo.Data.Varliklar.Rol", "Rol")
                        .WithMany("Personeller")
                        .HasForeignKey("RolId")
                        .IsRequired();

                    b.Navigation("Rol");
                });

            modelBuilder.Entity("VelnoZo.Data.Varliklar.PuanHareketi", b =>
                {
                    // Restrict: a customer with point history cannot be hard-deleted.
                    b.HasOne("VelnoZo.Data.Varliklar.Musteri", "Musteri")
                        .WithMany()
                        .HasForeignKey("MusteriId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Musteri");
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
                    // A sale points at the sale it returns, and Iadeler lists the returns made
                    // against a sale.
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
                    // The same pattern at line level: a return line points at its source line.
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
                    // Options cascade from both owners. Hard-deleting either a template or a
                    // product removes the options that point at it.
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
                    // Two references to the same Urun table, one for the finished product and one
                    // for the ingredient.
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
                    // A shift references the staff member who opened it and, optionally, the one
                    // who closed it.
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

            // Collection navigations, matching the WithMany names given in the relationships
            // above.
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
}
