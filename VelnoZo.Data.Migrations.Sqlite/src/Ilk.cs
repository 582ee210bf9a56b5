/*
 * Creates the whole SQLite schema in one migration. Up builds 27 tables with their primary and
 * foreign keys, then adds the indexes once all tables exist, and Down drops all 27 again. Each
 * foreign key points either at a table created earlier in Up or at its own table, and Down drops
 * dependents before the tables they reference. Every table has a Guid Id key stored as TEXT, plus
 * the columns GuncellemeZamani, OlusturmaZamani, Silindi and Surum. Most unique indexes are
 * partial and skip rows whose Silindi flag is set. Amounts and quantities are 64-bit INTEGER
 * columns, dates are TEXT and flags are INTEGER.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class Ilk : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Ayarlar has no foreign keys, so it can come first. The model gives Anahtar a limit
            // of 100 characters, but the emitted SQLite type is plain TEXT, which SQLite does not
            // length-check; this holds for every maxLength in this migration, so limits have to be
            // kept before rows are written. Deger has no maxLength at all. The shared columns
            // GuncellemeZamani, OlusturmaZamani, Silindi and Surum are NOT NULL with no default,
            // so any insert outside EF Core must supply each of them.
            migrationBuilder.CreateTable(
                name: "Ayarlar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    Anahtar = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Deger = table.Column<string>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The key is the Guid Id stored as TEXT, so SQLite compares keys as strings. A
                    // Guid written once in upper case and once in lower case would count as two
                    // different keys. Rows written outside EF Core must therefore use the same
                    // text form that the foreign-key columns hold. No default is given, so the
                    // caller supplies every Id.
                    table.PrimaryKey("PK_Ayarlar", x => x.Id);
                });

            // Birimler has no foreign keys of its own. Urunler.BirimId is a required reference
            // into it, so every product row needs an existing Birimler row. OndalikliMi is a plain
            // flag stored as 0 or 1, and nothing in the schema links it to the Miktar columns
            // elsewhere. Ad becomes unique among rows with Silindi false, while KisaAd gets no
            // index.
            migrationBuilder.CreateTable(
                name: "Birimler",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KisaAd = table.Column<string>(type: "TEXT", maxLength: 10, nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OndalikliMi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Birimler", x => x.Id);
                });

            // Six tables reference Kasalar: AktifSepetTaslaklari, BekleyenFisler,
            // DenetimKayitlari, StokHareketleri, Vardiyalar and Satislar. None of them cascades,
            // so a Kasalar row cannot be deleted while any of them points at it and foreign-key
            // enforcement is on. KasaKodu is unique among rows with Silindi false. LisansCihazId
            // is a nullable Guid with no foreign key, so the database never checks what it refers
            // to. SonFisSirasi is a required 64-bit integer with no default.
            migrationBuilder.CreateTable(
                name: "Kasalar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KasaKodu = table.Column<string>(type: "TEXT", maxLength: 10, nullable: false),
                    LisansCihazId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    SonFisSirasi = table.Column<long>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Kasalar", x => x.Id);
                });

            // Kategoriler forms a tree through UstKategoriId, a nullable Guid that points back
            // into this same table. A row with a null UstKategoriId has no parent, and the
            // constraint is not checked for it. SiraNo is a required int with no unique index, so
            // two rows under the same parent may share a value.
            migrationBuilder.CreateTable(
                name: "Kategoriler",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    UstKategoriId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Kategoriler", x => x.Id);
                    // This self-reference uses the default NoAction rule. Deleting a category that
                    // another row still names as its UstKategoriId fails, so its children have to
                    // be moved or removed first. The constraint only checks that the named parent
                    // Id exists.
                    table.ForeignKey(
                        name: "FK_Kategoriler_Kategoriler_UstKategoriId",
                        column: x => x.UstKategoriId,
                        principalTable: "Kategoriler",
                        principalColumn: "Id");
                });

            // Oran is a required int. Ad is not unique here; the only index on this table is on
            // GuncellemeZamani. Urunler.KdvOraniId is a required reference into this table.
            // AlisBelgeSatirlari and SatisSatirlari instead keep their own KdvOrani int with no
            // foreign key, so changing Oran here leaves lines already written unchanged.
            migrationBuilder.CreateTable(
                name: "KdvOranlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Oran = table.Column<int>(type: "INTEGER", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_KdvOranlari", x => x.Id);
                });

            // Bakiye and VeresiyeLimiti are required 64-bit integers with no default and no check
            // constraint, so the database accepts negative values for both. Telefon, VknTckn and
            // Adres are optional. Ad and Telefon get ordinary non-unique indexes, so two rows may
            // share a name or a phone number. BekleyenFisler, Satislar and CariHareketler
            // reference this table, all with the default NoAction rule.
            migrationBuilder.CreateTable(
                name: "Musteriler",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 150, nullable: false),
                    Adres = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    Bakiye = table.Column<long>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Telefon = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    VeresiyeLimiti = table.Column<long>(type: "INTEGER", nullable: false),
                    VknTckn = table.Column<string>(type: "TEXT", maxLength: 11, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Musteriler", x => x.Id);
                });

            // MaksIndirimOrani is a required int with no range check in the schema. Ad is unique
            // among rows with Silindi false. Roller is the parent of Personeller (NoAction) and of
            // RolYetkileri (Cascade). Together these two rules decide what deleting a role does,
            // as traced at the Personeller foreign key.
            migrationBuilder.CreateTable(
                name: "Roller",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    MaksIndirimOrani = table.Column<int>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Roller", x => x.Id);
                });

            // Ad is the only required descriptive column. Adres, Eposta, Telefon, VergiDairesi,
            // VergiNo and YetkiliKisi may all be null. Ad gets a non-unique index, so duplicate
            // names are accepted. AlisBelgeleri.TedarikciId is a required NoAction reference, so a
            // supplier with any AlisBelgeleri rows cannot be deleted.
            migrationBuilder.CreateTable(
                name: "Tedarikciler",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    Adres = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    Eposta = table.Column<string>(type: "TEXT", maxLength: 150, nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Telefon = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    VergiDairesi = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    VergiNo = table.Column<string>(type: "TEXT", maxLength: 11, nullable: true),
                    YetkiliKisi = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Tedarikciler", x => x.Id);
                });

            // Urunler has three foreign keys: BirimId and KdvOraniId are required, KategoriId is
            // optional. AlisFiyati, SatisFiyati, KritikStok and MevcutStok are required 64-bit
            // integers. MevcutStok is a stored column; this migration defines no trigger that
            // recomputes it from StokHareketleri. TeraziUrunKodu is optional and unique only while
            // it is set and Silindi is false. TeraziliMi is a separate flag that the database does
            // not tie to that code. HizliTusSirasi is an optional int with no unique index.
            migrationBuilder.CreateTable(
                name: "Urunler",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    BirimId = table.Column<Guid>(type: "TEXT", nullable: false),
                    KategoriId = table.Column<Guid>(type: "TEXT", nullable: true),
                    KdvOraniId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    AlisFiyati = table.Column<long>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    HizliTusSirasi = table.Column<int>(type: "INTEGER", nullable: true),
                    KisaAd = table.Column<string>(type: "TEXT", maxLength: 40, nullable: true),
                    KritikStok = table.Column<long>(type: "INTEGER", nullable: false),
                    MevcutStok = table.Column<long>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SatisFiyati = table.Column<long>(type: "INTEGER", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    TeraziUrunKodu = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    TeraziliMi = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Urunler", x => x.Id);
                    // This is a required reference with NoAction. A Birimler row used by any
                    // product cannot be deleted, even when that product has Silindi true, because
                    // foreign keys ignore that flag.
                    table.ForeignKey(
                        name: "FK_Urunler_Birimler_BirimId",
                        column: x => x.BirimId,
                        principalTable: "Birimler",
                        principalColumn: "Id");
                    // KategoriId may be null, so a product can exist without a category. When it
                    // is set, it must name an existing Kategoriler row.
                    table.ForeignKey(
                        name: "FK_Urunler_Kategoriler_KategoriId",
                        column: x => x.KategoriId,
                        principalTable: "Kategoriler",
                        principalColumn: "Id");
                    // A product stores only the KdvOranlari Id. Reading its rate through this key
                    // returns whatever Oran that row holds at the time of reading.
                    table.ForeignKey(
                        name: "FK_Urunler_KdvOranlari_KdvOraniId",
                        column: x => x.KdvOraniId,
                        principalTable: "KdvOranlari",
                        principalColumn: "Id");
                });

            // Twelve tables hold fourteen foreign keys into Personeller, with DenetimKayitlari and
            // Vardiyalar each holding two. None of them cascades. KullaniciKodu is unique only
            // among rows with Silindi false, so a code can be reused once the old row is flagged.
            // PinHash is required text of up to 256 characters in the model. SonGirisZamani stays
            // null until it is set.
            migrationBuilder.CreateTable(
                name: "Personeller",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    RolId = table.Column<Guid>(type: "TEXT", nullable: false),
                    AdSoyad = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KullaniciKodu = table.Column<string>(type: "TEXT", maxLength: 20, nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    PinHash = table.Column<string>(type: "TEXT", maxLength: 256, nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    SonGirisZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Personeller", x => x.Id);
                    // Trace of deleting a Roller row that has two RolYetkileri rows and one
                    // Personeller row. SQLite first cascades and removes the two RolYetkileri
                    // rows. This NoAction constraint then finds the Personeller row still pointing
                    // at the role, so the whole DELETE fails and the RolYetkileri rows stay. With
                    // no Personeller rows, the same delete succeeds and removes the permissions
                    // together with the role.
                    table.ForeignKey(
                        name: "FK_Personeller_Roller_RolId",
                        column: x => x.RolId,
                        principalTable: "Roller",
                        principalColumn: "Id");
                });

            // Each row pairs a role with one Yetki text value of up to 32 characters. The unique
            // index on (RolId, Yetki) among rows with Silindi false stops the same value being
            // granted twice to one role. Different roles may hold the same Yetki.
            migrationBuilder.CreateTable(
                name: "RolYetkileri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    RolId = table.Column<Guid>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Yetki = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RolYetkileri", x => x.Id);
                    // Cascade: these rows are removed together with their Roller row, but only
                    // when the Personeller reference to that role lets the delete go through.
                    table.ForeignKey(
                        name: "FK_RolYetkileri_Roller_RolId",
                        column: x => x.RolId,
                        principalTable: "Roller",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A product may own several barcodes. Barkod is unique across the whole table among
            // rows with Silindi false, not per product, so one barcode string resolves to one
            // product only. Carpan is a required 64-bit integer and OzelFiyat is optional; the
            // schema puts no range on either.
            migrationBuilder.CreateTable(
                name: "UrunBarkodlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Barkod = table.Column<string>(type: "TEXT", maxLength: 64, nullable: false),
                    Carpan = table.Column<long>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OzelFiyat = table.Column<long>(type: "INTEGER", nullable: true),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UrunBarkodlari", x => x.Id);
                    // Cascade: deleting an Urunler row removes its barcodes. FiyatGecmisleri,
                    // StokHareketleri, AlisBelgeSatirlari, SayimSatirlari and SatisSatirlari also
                    // reference Urunler, without cascade, so such a delete fails as a whole while
                    // any of those rows exist.
                    table.ForeignKey(
                        name: "FK_UrunBarkodlari_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // SepetJson is required TEXT with no maxLength, so only SQLite's own limits bound its
            // size. KasaId is required and PersonelId is optional. The partial unique index on
            // KasaId allows at most one row with Silindi false per register. A second live draft
            // for the same register is refused, so the existing row has to be updated or flagged
            // first.
            migrationBuilder.CreateTable(
                name: "AktifSepetTaslaklari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    KasaId = table.Column<Guid>(type: "TEXT", nullable: false),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SepetJson = table.Column<string>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AktifSepetTaslaklari", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AktifSepetTaslaklari_Kasalar_KasaId",
                        column: x => x.KasaId,
                        principalTable: "Kasalar",
                        principalColumn: "Id");
                    // PersonelId may be null. SQLite skips the foreign-key check for a null value,
                    // so a draft need not name a staff member.
                    table.ForeignKey(
                        name: "FK_AktifSepetTaslaklari_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                });

            // AraToplam, KdvToplam and GenelToplam are stored values. No constraint ties them to
            // each other or to the sum of the AlisBelgeSatirlari rows, so whatever writes a
            // document must keep them consistent. Durum is free text of up to 32 characters with
            // no check constraint. BelgeTarihi is kept apart from OlusturmaZamani and gets its own
            // index. OnayZamani stays null until it is set.
            migrationBuilder.CreateTable(
                name: "AlisBelgeleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                    TedarikciId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    AraToplam = table.Column<long>(type: "INTEGER", nullable: false),
                    BelgeNo = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    BelgeTarihi = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    GenelToplam = table.Column<long>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KdvToplam = table.Column<long>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OnayZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AlisBelgeleri", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AlisBelgeleri_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    // TedarikciId and PersonelId are both required and both use NoAction. Neither
                    // the supplier nor the staff member behind a document can be deleted while the
                    // document row exists, whatever its Silindi value.
                    table.ForeignKey(
                        name: "FK_AlisBelgeleri_Tedarikciler_TedarikciId",
                        column: x => x.TedarikciId,
                        principalTable: "Tedarikciler",
                        principalColumn: "Id");
                });

            // Unlike AktifSepetTaslaklari, nothing here makes KasaId unique, so one register may
            // hold any number of these rows. SepetJson is required and unbounded. ToplamTutar is a
            // required 64-bit integer that the database does not derive from the JSON. MusteriId
            // is optional; KasaId and PersonelId are required.
            migrationBuilder.CreateTable(
                name: "BekleyenFisler",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    KasaId = table.Column<Guid>(type: "TEXT", nullable: false),
                    MusteriId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SepetJson = table.Column<string>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    ToplamTutar = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BekleyenFisler", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BekleyenFisler_Kasalar_KasaId",
                        column: x => x.KasaId,
                        principalTable: "Kasalar",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BekleyenFisler_Musteriler_MusteriId",
                        column: x => x.MusteriId,
                        principalTable: "Musteriler",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BekleyenFisler_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                });

            // Every foreign key here is optional, so a row can be written without naming a
            // register or a staff member. VarlikId and VarlikTuru have no foreign key, so VarlikId
            // may name a row in any table, or none, and is never checked. EskiDeger and YeniDeger
            // are optional text capped at 2000 characters in the model only. Islem is the only
            // required descriptive column.
            migrationBuilder.CreateTable(
                name: "DenetimKayitlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    KasaId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OnaylayanPersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    EskiDeger = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Islem = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    VarlikId = table.Column<Guid>(type: "TEXT", nullable: true),
                    VarlikTuru = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true),
                    YeniDeger = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DenetimKayitlari", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DenetimKayitlari_Kasalar_KasaId",
                        column: x => x.KasaId,
                        principalTable: "Kasalar",
                        principalColumn: "Id");
                    // Two separate keys point at Personeller, so each needs its own constraint
                    // name. OnaylayanPersonelId and PersonelId may name the same staff row or
                    // different ones, and either may be null.
                    table.ForeignKey(
                        name: "FK_DenetimKayitlari_Personeller_OnaylayanPersonelId",
                        column: x => x.OnaylayanPersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DenetimKayitlari_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                });

            // Each row stores EskiFiyat and YeniFiyat as required 64-bit integers, plus a Tur text
            // of up to 32 characters. UrunId is required and uses NoAction, so a product with
            // price-history rows cannot be deleted. DegistirenPersonelId is optional. Lookups by
            // product go through the composite (UrunId, OlusturmaZamani) index, which leads with
            // UrunId, so there is no separate UrunId index.
            migrationBuilder.CreateTable(
                name: "FiyatGecmisleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    DegistirenPersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    EskiFiyat = table.Column<long>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    YeniFiyat = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FiyatGecmisleri", x => x.Id);
                    table.ForeignKey(
                        name: "FK_FiyatGecmisleri_Personeller_DegistirenPersonelId",
                        column: x => x.DegistirenPersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FiyatGecmisleri_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id");
                });

            // Miktar is a required 64-bit integer with no sign check, and BirimMaliyet is
            // optional. KaynakBelgeTuru and KaynakBelgeId together describe where a row came from,
            // but they carry no foreign key, so any Guid is accepted there. Tarih is separate from
            // OlusturmaZamani and is the second column of the (UrunId, Tarih) index. KasaId and
            // PersonelId are optional; UrunId is required.
            migrationBuilder.CreateTable(
                name: "StokHareketleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    KasaId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    BirimMaliyet = table.Column<long>(type: "INTEGER", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KaynakBelgeId = table.Column<Guid>(type: "TEXT", nullable: true),
                    KaynakBelgeTuru = table.Column<string>(type: "TEXT", maxLength: 32, nullable: true),
                    Miktar = table.Column<long>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tarih = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_StokHareketleri", x => x.Id);
                    table.ForeignKey(
                        name: "FK_StokHareketleri_Kasalar_KasaId",
                        column: x => x.KasaId,
                        principalTable: "Kasalar",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_StokHareketleri_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_StokHareketleri_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id");
                });

            // BaslangicZamani is required, while BitisZamani stays null until it is set. Durum is
            // free text of up to 32 characters. The counted lines live in SayimSatirlari and are
            // removed by cascade when a StokSayimlari row is deleted. PersonelId is required and
            // uses NoAction.
            migrationBuilder.CreateTable(
                name: "StokSayimlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    BaslangicZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    BitisZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_StokSayimlari", x => x.Id);
                    table.ForeignKey(
                        name: "FK_StokSayimlari_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                });

            // A shift belongs to one Kasalar row and holds two staff references: AcanPersonelId is
            // required and KapatanPersonelId is optional. AcilisNakdi and BeklenenNakit are
            // required 64-bit integers. SayilanNakit, Fark and KapanisZamani are nullable, and the
            // database computes none of them. Durum is plain text, but the last partial unique
            // index in Up matches it against the exact string 'Acik'.
            migrationBuilder.CreateTable(
                name: "Vardiyalar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    AcanPersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                    KapatanPersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    KasaId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    AcilisNakdi = table.Column<long>(type: "INTEGER", nullable: false),
                    AcilisZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    BeklenenNakit = table.Column<long>(type: "INTEGER", nullable: false),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Fark = table.Column<long>(type: "INTEGER", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KapanisZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SayilanNakit = table.Column<long>(type: "INTEGER", nullable: true),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Vardiyalar", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Vardiyalar_Kasalar_KasaId",
                        column: x => x.KasaId,
                        principalTable: "Kasalar",
                        principalColumn: "Id");
                    // AcanPersonelId and KapatanPersonelId are two NoAction keys to Personeller. A
                    // staff row that opened or closed any shift cannot be deleted.
                    table.ForeignKey(
                        name: "FK_Vardiyalar_Personeller_AcanPersonelId",
                        column: x => x.AcanPersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Vardiyalar_Personeller_KapatanPersonelId",
                        column: x => x.KapatanPersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                });

            // KdvOrani is a plain int copied onto the line, not a key into KdvOranlari, so later
            // changes there leave existing lines as they are. SiraNo has no unique index here,
            // unlike SatisSatirlari, so two lines of one document may share a number. SatirToplami
            // is stored, and the database does not check it against Miktar and BirimFiyat.
            migrationBuilder.CreateTable(
                name: "AlisBelgeSatirlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    AlisBelgesiId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    BirimFiyat = table.Column<long>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KdvOrani = table.Column<int>(type: "INTEGER", nullable: false),
                    Miktar = table.Column<long>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SatirToplami = table.Column<long>(type: "INTEGER", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AlisBelgeSatirlari", x => x.Id);
                    // Cascade: deleting an AlisBelgeleri row removes its lines. The UrunId key
                    // below uses NoAction, so deleting a product that appears on a line still
                    // fails.
                    table.ForeignKey(
                        name: "FK_AlisBelgeSatirlari_AlisBelgeleri_AlisBelgesiId",
                        column: x => x.AlisBelgesiId,
                        principalTable: "AlisBelgeleri",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_AlisBelgeSatirlari_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id");
                });

            // SistemMiktari and SayilanMiktar are both required 64-bit integers stored side by
            // side, with no stored difference column. The unique index on (StokSayimiId, UrunId)
            // among rows with Silindi false allows one live line per product in each count.
            migrationBuilder.CreateTable(
                name: "SayimSatirlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    StokSayimiId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SayilanMiktar = table.Column<long>(type: "INTEGER", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    SistemMiktari = table.Column<long>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SayimSatirlari", x => x.Id);
                    // Cascade: lines are removed with their StokSayimlari row. UrunId also gets an
                    // index of its own, because as the second column of the composite index it
                    // cannot serve lookups by product alone.
                    table.ForeignKey(
                        name: "FK_SayimSatirlari_StokSayimlari_StokSayimiId",
                        column: x => x.StokSayimiId,
                        principalTable: "StokSayimlari",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_SayimSatirlari_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id");
                });

            // Each row belongs to a required Vardiyalar row and a required staff row, and has a
            // Tur text and a required 64-bit Tutar. Nothing in the schema links Tutar to the
            // shift's BeklenenNakit. VardiyaId uses NoAction, so a shift with rows here cannot be
            // deleted.
            migrationBuilder.CreateTable(
                name: "KasaHareketleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                    VardiyaId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Tutar = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_KasaHareketleri", x => x.Id);
                    table.ForeignKey(
                        name: "FK_KasaHareketleri_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_KasaHareketleri_Vardiyalar_VardiyaId",
                        column: x => x.VardiyaId,
                        principalTable: "Vardiyalar",
                        principalColumn: "Id");
                });

            // Satislar depends on Kasalar, Personeller and Vardiyalar (all required), on
            // Musteriler (optional) and on itself through IadeKaynakSatisId. FisNo is unique
            // across the whole table with no Silindi filter, so a number stays taken even after
            // its row is flagged. AraToplam, IndirimToplam, KdvToplam and GenelToplam are stored
            // values that the database does not check against SatisSatirlari. Tarih and
            // KapanisZamani are separate from OlusturmaZamani, and KapanisZamani may be null.
            migrationBuilder.CreateTable(
                name: "Satislar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    IadeKaynakSatisId = table.Column<Guid>(type: "TEXT", nullable: true),
                    KasaId = table.Column<Guid>(type: "TEXT", nullable: false),
                    MusteriId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                    VardiyaId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    AraToplam = table.Column<long>(type: "INTEGER", nullable: false),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    FisNo = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    GenelToplam = table.Column<long>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IndirimToplam = table.Column<long>(type: "INTEGER", nullable: false),
                    KapanisZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    KdvToplam = table.Column<long>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tarih = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Satislar", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Satislar_Kasalar_KasaId",
                        column: x => x.KasaId,
                        principalTable: "Kasalar",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Satislar_Musteriler_MusteriId",
                        column: x => x.MusteriId,
                        principalTable: "Musteriler",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Satislar_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    // Self-reference: IadeKaynakSatisId is null for rows that name no other sale,
                    // and when set it must name an existing Satislar row. Because of NoAction, a
                    // sale that another row names here cannot be deleted.
                    table.ForeignKey(
                        name: "FK_Satislar_Satislar_IadeKaynakSatisId",
                        column: x => x.IadeKaynakSatisId,
                        principalTable: "Satislar",
                        principalColumn: "Id");
                    // VardiyaId is required, so a sale row can only be written once a Vardiyalar
                    // row exists for it to reference.
                    table.ForeignKey(
                        name: "FK_Satislar_Vardiyalar_VardiyaId",
                        column: x => x.VardiyaId,
                        principalTable: "Vardiyalar",
                        principalColumn: "Id");
                });

            // MusteriId is required; PersonelId and SatisId are optional. Tutar is a required
            // 64-bit integer and Tur is free text. Musteriler.Bakiye is a separate stored column,
            // and this schema defines nothing that updates it from these rows. Lookups by customer
            // use the (MusteriId, OlusturmaZamani) index, so there is no separate MusteriId index.
            migrationBuilder.CreateTable(
                name: "CariHareketler",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    MusteriId = table.Column<Guid>(type: "TEXT", nullable: false),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SatisId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Tutar = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CariHareketler", x => x.Id);
                    table.ForeignKey(
                        name: "FK_CariHareketler_Musteriler_MusteriId",
                        column: x => x.MusteriId,
                        principalTable: "Musteriler",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_CariHareketler_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    // SatisId uses NoAction, whereas Odemeler and SatisSatirlari cascade from
                    // Satislar. Deleting a sale that has a CariHareketler row fails as a whole, so
                    // its payments and lines stay in place.
                    table.ForeignKey(
                        name: "FK_CariHareketler_Satislar_SatisId",
                        column: x => x.SatisId,
                        principalTable: "Satislar",
                        principalColumn: "Id");
                });

            // A sale may have several payment rows. Tur and Tutar are required; AlinanNakit,
            // ParaUstu and ReferansNo are optional. The database does not relate ParaUstu to
            // AlinanNakit or to Tutar.
            migrationBuilder.CreateTable(
                name: "Odemeler",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    SatisId = table.Column<Guid>(type: "TEXT", nullable: false),
                    AlinanNakit = table.Column<long>(type: "INTEGER", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    ParaUstu = table.Column<long>(type: "INTEGER", nullable: true),
                    ReferansNo = table.Column<string>(type: "TEXT", maxLength: 64, nullable: true),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Tutar = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Odemeler", x => x.Id);
                    // Cascade: payments are removed with their Satislar row whenever the sale's
                    // other references allow that delete.
                    table.ForeignKey(
                        name: "FK_Odemeler_Satislar_SatisId",
                        column: x => x.SatisId,
                        principalTable: "Satislar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // UrunAdi, KdvOrani, KdvTutari, BirimFiyat, SatirIndirimi and SatirToplami are stored
            // on the line itself, so later edits to the product or to its KdvOranlari row leave
            // existing lines unchanged. OkutulanBarkod is plain text with no key into
            // UrunBarkodlari, so it keeps its value even if that barcode row changes or goes away.
            // IadeKaynakSatirId points back into this table.
            migrationBuilder.CreateTable(
                name: "SatisSatirlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    IadeKaynakSatirId = table.Column<Guid>(type: "TEXT", nullable: true),
                    SatisId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    BirimFiyat = table.Column<long>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KdvOrani = table.Column<int>(type: "INTEGER", nullable: false),
                    KdvTutari = table.Column<long>(type: "INTEGER", nullable: false),
                    Miktar = table.Column<long>(type: "INTEGER", nullable: false),
                    OkutulanBarkod = table.Column<string>(type: "TEXT", maxLength: 64, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SatirIndirimi = table.Column<long>(type: "INTEGER", nullable: false),
                    SatirToplami = table.Column<long>(type: "INTEGER", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    UrunAdi = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SatisSatirlari", x => x.Id);
                    // This self-reference uses NoAction, and it interacts with the cascade from
                    // Satislar. Example: lines of sale B name lines of sale A through
                    // IadeKaynakSatirId. Deleting sale A removes A's lines by cascade, then this
                    // constraint finds B's lines still pointing at them, and the whole delete
                    // fails.
                    table.ForeignKey(
                        name: "FK_SatisSatirlari_SatisSatirlari_IadeKaynakSatirId",
                        column: x => x.IadeKaynakSatirId,
                        principalTable: "SatisSatirlari",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_SatisSatirlari_Satislar_SatisId",
                        column: x => x.SatisId,
                        principalTable: "Satislar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_SatisSatirlari_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id");
                });

            // Index creation starts only after all 27 tables exist. Every table gets a
            // single-column GuncellemeZamani index like this one, so queries that filter or sort
            // on that column can use an index. The tables are new and empty here, so none of the
            // unique indexes below can fail on existing data.
            migrationBuilder.CreateIndex(
                name: "IX_AktifSepetTaslaklari_GuncellemeZamani",
                table: "AktifSepetTaslaklari",
                column: "GuncellemeZamani");

            // This partial unique index holds only rows where NOT "Silindi" is true, that is, rows
            // with Silindi stored as 0. Example: a draft for register K with Silindi 1 and another
            // for K with Silindi 0 can coexist. A third row for K with Silindi 0 fails with a
            // UNIQUE constraint error, and so does resetting the first row's Silindi to 0. SQLite
            // uses a partial index for a query only when that query's WHERE clause implies the
            // filter.
            migrationBuilder.CreateIndex(
                name: "IX_AktifSepetTaslaklari_KasaId",
                table: "AktifSepetTaslaklari",
                column: "KasaId",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_AktifSepetTaslaklari_PersonelId",
                table: "AktifSepetTaslaklari",
                column: "PersonelId");

            migrationBuilder.CreateIndex(
                name: "IX_AlisBelgeleri_BelgeTarihi",
                table: "AlisBelgeleri",
                column: "BelgeTarihi");

            migrationBuilder.CreateIndex(
                name: "IX_AlisBelgeleri_GuncellemeZamani",
                table: "AlisBelgeleri",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_AlisBelgeleri_PersonelId",
                table: "AlisBelgeleri",
                column: "PersonelId");

            // Uniqueness is per supplier. The same BelgeNo may appear under two different
            // TedarikciId values, but not twice under one while both rows have Silindi false.
            // TedarikciId leads this index, so it gets no index of its own. Being partial, this
            // index only helps queries whose conditions include the Silindi filter.
            migrationBuilder.CreateIndex(
                name: "IX_AlisBelgeleri_TedarikciId_BelgeNo",
                table: "AlisBelgeleri",
                columns: new[] { "TedarikciId", "BelgeNo" },
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_AlisBelgeSatirlari_AlisBelgesiId",
                table: "AlisBelgeSatirlari",
                column: "AlisBelgesiId");

            migrationBuilder.CreateIndex(
                name: "IX_AlisBelgeSatirlari_GuncellemeZamani",
                table: "AlisBelgeSatirlari",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_AlisBelgeSatirlari_UrunId",
                table: "AlisBelgeSatirlari",
                column: "UrunId");

            // Each Anahtar can appear on at most one row with Silindi false. A flagged row may
            // keep the same key beside a live one.
            migrationBuilder.CreateIndex(
                name: "IX_Ayarlar_Anahtar",
                table: "Ayarlar",
                column: "Anahtar",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_Ayarlar_GuncellemeZamani",
                table: "Ayarlar",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_BekleyenFisler_GuncellemeZamani",
                table: "BekleyenFisler",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_BekleyenFisler_KasaId",
                table: "BekleyenFisler",
                column: "KasaId");

            migrationBuilder.CreateIndex(
                name: "IX_BekleyenFisler_MusteriId",
                table: "BekleyenFisler",
                column: "MusteriId");

            migrationBuilder.CreateIndex(
                name: "IX_BekleyenFisler_PersonelId",
                table: "BekleyenFisler",
                column: "PersonelId");

            // Birimler.Ad is unique among rows with Silindi false. SQLite's default BINARY
            // collation compares the text byte for byte, so names that differ only in letter case
            // count as different.
            migrationBuilder.CreateIndex(
                name: "IX_Birimler_Ad",
                table: "Birimler",
                column: "Ad",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_Birimler_GuncellemeZamani",
                table: "Birimler",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_CariHareketler_GuncellemeZamani",
                table: "CariHareketler",
                column: "GuncellemeZamani");

            // The composite index on (MusteriId, OlusturmaZamani) serves reading one customer's
            // rows in creation order. Because MusteriId leads, it also serves the foreign key, so
            // this table has no plain MusteriId index.
            migrationBuilder.CreateIndex(
                name: "IX_CariHareketler_MusteriId_OlusturmaZamani",
                table: "CariHareketler",
                columns: new[] { "MusteriId", "OlusturmaZamani" });

            migrationBuilder.CreateIndex(
                name: "IX_CariHareketler_PersonelId",
                table: "CariHareketler",
                column: "PersonelId");

            migrationBuilder.CreateIndex(
                name: "IX_CariHareketler_SatisId",
                table: "CariHareketler",
                column: "SatisId");

            migrationBuilder.CreateIndex(
                name: "IX_DenetimKayitlari_GuncellemeZamani",
                table: "DenetimKayitlari",
                column: "GuncellemeZamani");

            // The (Islem, OlusturmaZamani) index serves lookups by Islem, optionally narrowed by
            // time. A query on OlusturmaZamani alone cannot use it because that is the second
            // column, so that column gets its own index below.
            migrationBuilder.CreateIndex(
                name: "IX_DenetimKayitlari_Islem_OlusturmaZamani",
                table: "DenetimKayitlari",
                columns: new[] { "Islem", "OlusturmaZamani" });

            migrationBuilder.CreateIndex(
                name: "IX_DenetimKayitlari_KasaId",
                table: "DenetimKayitlari",
                column: "KasaId");

            migrationBuilder.CreateIndex(
                name: "IX_DenetimKayitlari_OlusturmaZamani",
                table: "DenetimKayitlari",
                column: "OlusturmaZamani");

            migrationBuilder.CreateIndex(
                name: "IX_DenetimKayitlari_OnaylayanPersonelId",
                table: "DenetimKayitlari",
                column: "OnaylayanPersonelId");

            migrationBuilder.CreateIndex(
                name: "IX_DenetimKayitlari_PersonelId",
                table: "DenetimKayitlari",
                column: "PersonelId");

            migrationBuilder.CreateIndex(
                name: "IX_FiyatGecmisleri_DegistirenPersonelId",
                table: "FiyatGecmisleri",
                column: "DegistirenPersonelId");

            migrationBuilder.CreateIndex(
                name: "IX_FiyatGecmisleri_GuncellemeZamani",
                table: "FiyatGecmisleri",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_FiyatGecmisleri_UrunId_OlusturmaZamani",
                table: "FiyatGecmisleri",
                columns: new[] { "UrunId", "OlusturmaZamani" });

            migrationBuilder.CreateIndex(
                name: "IX_KasaHareketleri_GuncellemeZamani",
                table: "KasaHareketleri",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_KasaHareketleri_PersonelId",
                table: "KasaHareketleri",
                column: "PersonelId");

            migrationBuilder.CreateIndex(
                name: "IX_KasaHareketleri_VardiyaId",
                table: "KasaHareketleri",
                column: "VardiyaId");

            migrationBuilder.CreateIndex(
                name: "IX_Kasalar_GuncellemeZamani",
                table: "Kasalar",
                column: "GuncellemeZamani");

            // KasaKodu is unique among rows with Silindi false. A register code can be given to a
            // new row once the row holding it has Silindi set to true.
            migrationBuilder.CreateIndex(
                name: "IX_Kasalar_KasaKodu",
                table: "Kasalar",
                column: "KasaKodu",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_Kategoriler_GuncellemeZamani",
                table: "Kategoriler",
                column: "GuncellemeZamani");

            // This index lets the children of one category be found by UstKategoriId. It also lets
            // SQLite find child rows quickly when it checks the self-reference on a category
            // delete.
            migrationBuilder.CreateIndex(
                name: "IX_Kategoriler_UstKategoriId",
                table: "Kategoriler",
                column: "UstKategoriId");

            migrationBuilder.CreateIndex(
                name: "IX_KdvOranlari_GuncellemeZamani",
                table: "KdvOranlari",
                column: "GuncellemeZamani");

            // This is an ordinary non-unique index. Duplicate customer names are accepted, and
            // rows with Silindi true stay in the index.
            migrationBuilder.CreateIndex(
                name: "IX_Musteriler_Ad",
                table: "Musteriler",
                column: "Ad");

            migrationBuilder.CreateIndex(
                name: "IX_Musteriler_GuncellemeZamani",
                table: "Musteriler",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_Musteriler_Telefon",
                table: "Musteriler",
                column: "Telefon");

            migrationBuilder.CreateIndex(
                name: "IX_Odemeler_GuncellemeZamani",
                table: "Odemeler",
                column: "GuncellemeZamani");

            // This index serves finding a sale's payments and the cascade delete from Satislar.
            migrationBuilder.CreateIndex(
                name: "IX_Odemeler_SatisId",
                table: "Odemeler",
                column: "SatisId");

            migrationBuilder.CreateIndex(
                name: "IX_Personeller_GuncellemeZamani",
                table: "Personeller",
                column: "GuncellemeZamani");

            // KullaniciKodu is unique only among rows with Silindi false. Two live staff rows
            // cannot share a code, while a flagged row may keep it.
            migrationBuilder.CreateIndex(
                name: "IX_Personeller_KullaniciKodu",
                table: "Personeller",
                column: "KullaniciKodu",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_Personeller_RolId",
                table: "Personeller",
                column: "RolId");

            migrationBuilder.CreateIndex(
                name: "IX_Roller_Ad",
                table: "Roller",
                column: "Ad",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_Roller_GuncellemeZamani",
                table: "Roller",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_RolYetkileri_GuncellemeZamani",
                table: "RolYetkileri",
                column: "GuncellemeZamani");

            // RolId leads this partial unique index, so RolId has no separate index. Queries by
            // RolId alone that do not filter on Silindi cannot use it.
            migrationBuilder.CreateIndex(
                name: "IX_RolYetkileri_RolId_Yetki",
                table: "RolYetkileri",
                columns: new[] { "RolId", "Yetki" },
                unique: true,
                filter: "NOT \"Silindi\"");

            // The (Durum, Tarih) index serves queries for one Durum value over a Tarih range.
            // Tarih alone gets its own index further down, because it is the second column here.
            migrationBuilder.CreateIndex(
                name: "IX_Satislar_Durum_Tarih",
                table: "Satislar",
                columns: new[] { "Durum", "Tarih" });

            // This unique index has no filter, unlike most unique indexes in this migration. A row
            // with Silindi true still holds its FisNo: if a flagged row has FisNo 'A-1', a new row
            // with 'A-1' is refused.
            migrationBuilder.CreateIndex(
                name: "IX_Satislar_FisNo",
                table: "Satislar",
                column: "FisNo",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Satislar_GuncellemeZamani",
                table: "Satislar",
                column: "GuncellemeZamani");

            // This index on the self-referencing IadeKaynakSatisId lets rows that name a given
            // sale be found without a full scan. That includes the check SQLite makes when a sale
            // is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Satislar_IadeKaynakSatisId",
                table: "Satislar",
                column: "IadeKaynakSatisId");

            migrationBuilder.CreateIndex(
                name: "IX_Satislar_KasaId",
                table: "Satislar",
                column: "KasaId");

            migrationBuilder.CreateIndex(
                name: "IX_Satislar_MusteriId",
                table: "Satislar",
                column: "MusteriId");

            migrationBuilder.CreateIndex(
                name: "IX_Satislar_PersonelId",
                table: "Satislar",
                column: "PersonelId");

            migrationBuilder.CreateIndex(
                name: "IX_Satislar_Tarih",
                table: "Satislar",
                column: "Tarih");

            migrationBuilder.CreateIndex(
                name: "IX_Satislar_VardiyaId",
                table: "Satislar",
                column: "VardiyaId");

            migrationBuilder.CreateIndex(
                name: "IX_SatisSatirlari_GuncellemeZamani",
                table: "SatisSatirlari",
                column: "GuncellemeZamani");

            // This index lets SQLite find lines that name a given line through IadeKaynakSatirId,
            // including during the cascade from Satislar traced at that foreign key.
            migrationBuilder.CreateIndex(
                name: "IX_SatisSatirlari_IadeKaynakSatirId",
                table: "SatisSatirlari",
                column: "IadeKaynakSatirId");

            migrationBuilder.CreateIndex(
                name: "IX_SatisSatirlari_SatisId",
                table: "SatisSatirlari",
                column: "SatisId");

            // SiraNo is unique within one sale among rows with Silindi false. Sale S may have live
            // SiraNo 1 and 2, and a flagged SiraNo 2 may sit beside the live one. The plain
            // SatisId index above exists alongside this partial one, because a partial index only
            // serves queries that also filter on Silindi.
            migrationBuilder.CreateIndex(
                name: "IX_SatisSatirlari_SatisId_SiraNo",
                table: "SatisSatirlari",
                columns: new[] { "SatisId", "SiraNo" },
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_SatisSatirlari_UrunId",
                table: "SatisSatirlari",
                column: "UrunId");

            migrationBuilder.CreateIndex(
                name: "IX_SayimSatirlari_GuncellemeZamani",
                table: "SayimSatirlari",
                column: "GuncellemeZamani");

            // At most one live line per product in each count. Adding the same product again means
            // updating its existing line, or flagging that line first.
            migrationBuilder.CreateIndex(
                name: "IX_SayimSatirlari_StokSayimiId_UrunId",
                table: "SayimSatirlari",
                columns: new[] { "StokSayimiId", "UrunId" },
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_SayimSatirlari_UrunId",
                table: "SayimSatirlari",
                column: "UrunId");

            migrationBuilder.CreateIndex(
                name: "IX_StokHareketleri_GuncellemeZamani",
                table: "StokHareketleri",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_StokHareketleri_KasaId",
                table: "StokHareketleri",
                column: "KasaId");

            // The (KaynakBelgeTuru, KaynakBelgeId) index lets all stock rows for one source be
            // found. No foreign key stands behind these columns, so the rows stay when the row
            // they name is removed.
            migrationBuilder.CreateIndex(
                name: "IX_StokHareketleri_KaynakBelgeTuru_KaynakBelgeId",
                table: "StokHareketleri",
                columns: new[] { "KaynakBelgeTuru", "KaynakBelgeId" });

            migrationBuilder.CreateIndex(
                name: "IX_StokHareketleri_PersonelId",
                table: "StokHareketleri",
                column: "PersonelId");

            // The (UrunId, Tarih) index serves a product's stock rows in Tarih order. It also
            // stands in for an index on the UrunId foreign key.
            migrationBuilder.CreateIndex(
                name: "IX_StokHareketleri_UrunId_Tarih",
                table: "StokHareketleri",
                columns: new[] { "UrunId", "Tarih" });

            migrationBuilder.CreateIndex(
                name: "IX_StokSayimlari_GuncellemeZamani",
                table: "StokSayimlari",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_StokSayimlari_PersonelId",
                table: "StokSayimlari",
                column: "PersonelId");

            migrationBuilder.CreateIndex(
                name: "IX_Tedarikciler_Ad",
                table: "Tedarikciler",
                column: "Ad");

            migrationBuilder.CreateIndex(
                name: "IX_Tedarikciler_GuncellemeZamani",
                table: "Tedarikciler",
                column: "GuncellemeZamani");

            // Barkod is unique across all products among rows with Silindi false. Flagging the old
            // barcode row frees the string for use on another product.
            migrationBuilder.CreateIndex(
                name: "IX_UrunBarkodlari_Barkod",
                table: "UrunBarkodlari",
                column: "Barkod",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_UrunBarkodlari_GuncellemeZamani",
                table: "UrunBarkodlari",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_UrunBarkodlari_UrunId",
                table: "UrunBarkodlari",
                column: "UrunId");

            migrationBuilder.CreateIndex(
                name: "IX_Urunler_Ad",
                table: "Urunler",
                column: "Ad");

            migrationBuilder.CreateIndex(
                name: "IX_Urunler_BirimId",
                table: "Urunler",
                column: "BirimId");

            migrationBuilder.CreateIndex(
                name: "IX_Urunler_GuncellemeZamani",
                table: "Urunler",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_Urunler_KategoriId",
                table: "Urunler",
                column: "KategoriId");

            migrationBuilder.CreateIndex(
                name: "IX_Urunler_KdvOraniId",
                table: "Urunler",
                column: "KdvOraniId");

            // The filter adds "TeraziUrunKodu" IS NOT NULL, so products without a code are left
            // out of the index entirely. Among products that have a code and Silindi false, each
            // code appears once. Example: two products with a null code and one with code 'X' all
            // insert, but a second live product with 'X' fails.
            migrationBuilder.CreateIndex(
                name: "IX_Urunler_TeraziUrunKodu",
                table: "Urunler",
                column: "TeraziUrunKodu",
                unique: true,
                filter: "\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_Vardiyalar_AcanPersonelId",
                table: "Vardiyalar",
                column: "AcanPersonelId");

            migrationBuilder.CreateIndex(
                name: "IX_Vardiyalar_AcilisZamani",
                table: "Vardiyalar",
                column: "AcilisZamani");

            migrationBuilder.CreateIndex(
                name: "IX_Vardiyalar_GuncellemeZamani",
                table: "Vardiyalar",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_Vardiyalar_KapatanPersonelId",
                table: "Vardiyalar",
                column: "KapatanPersonelId");

            // The (KasaId, AcilisZamani) index lists a register's shifts in opening order. It also
            // covers the KasaId foreign key, so there is no plain KasaId index.
            migrationBuilder.CreateIndex(
                name: "IX_Vardiyalar_KasaId_AcilisZamani",
                table: "Vardiyalar",
                columns: new[] { "KasaId", "AcilisZamani" });

            // At most one row per KasaId may have Durum exactly 'Acik' and Silindi false. Trace:
            // register K has a shift with Durum 'Acik', so inserting a second 'Acik' shift for K
            // fails. Once the first row's Durum changes to any other text, a new 'Acik' row for K
            // is accepted. SQLite compares the text exactly, so a Durum of 'acik' falls outside
            // the filter. This rule only applies when Durum is written with exactly this spelling.
            migrationBuilder.CreateIndex(
                name: "IX_Vardiyalar_KasaId_TekAcikVardiya",
                table: "Vardiyalar",
                column: "KasaId",
                unique: true,
                filter: "\"Durum\" = 'Acik' AND NOT \"Silindi\"");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops all 27 tables and drops no indexes separately, since SQLite removes a
            // table's indexes together with the table. All stored data is lost. The first fourteen
            // drops are tables that no other table references, so each can go while foreign-key
            // enforcement is on.
            migrationBuilder.DropTable(
                name: "AktifSepetTaslaklari");

            migrationBuilder.DropTable(
                name: "AlisBelgeSatirlari");

            migrationBuilder.DropTable(
                name: "Ayarlar");

            migrationBuilder.DropTable(
                name: "BekleyenFisler");

            migrationBuilder.DropTable(
                name: "CariHareketler");

            migrationBuilder.DropTable(
                name: "DenetimKayitlari");

            migrationBuilder.DropTable(
                name: "FiyatGecmisleri");

            migrationBuilder.DropTable(
                name: "KasaHareketleri");

            migrationBuilder.DropTable(
                name: "Odemeler");

            migrationBuilder.DropTable(
                name: "RolYetkileri");

            migrationBuilder.DropTable(
                name: "SatisSatirlari");

            migrationBuilder.DropTable(
                name: "SayimSatirlari");

            migrationBuilder.DropTable(
                name: "StokHareketleri");

            migrationBuilder.DropTable(
                name: "UrunBarkodlari");

            // From here on, each table is dropped only after every table that holds a key into it.
            // AlisBelgeleri goes after AlisBelgeSatirlari, Satislar after CariHareketler, Odemeler
            // and SatisSatirlari, and StokSayimlari after SayimSatirlari. A DROP TABLE in SQLite
            // deletes the rows first, so moving a drop above a dependent that still holds rows can
            // make it fail while foreign keys are enforced.
            migrationBuilder.DropTable(
                name: "AlisBelgeleri");

            migrationBuilder.DropTable(
                name: "Satislar");

            migrationBuilder.DropTable(
                name: "StokSayimlari");

            // Urunler is dropped only after all six tables that reference it are gone:
            // UrunBarkodlari, FiyatGecmisleri, StokHareketleri, AlisBelgeSatirlari, SayimSatirlari
            // and SatisSatirlari.
            migrationBuilder.DropTable(
                name: "Urunler");

            migrationBuilder.DropTable(
                name: "Tedarikciler");

            migrationBuilder.DropTable(
                name: "Musteriler");

            // Vardiyalar follows the drops of KasaHareketleri and Satislar, the two tables with
            // keys into it.
            migrationBuilder.DropTable(
                name: "Vardiyalar");

            migrationBuilder.DropTable(
                name: "Birimler");

            migrationBuilder.DropTable(
                name: "Kategoriler");

            migrationBuilder.DropTable(
                name: "KdvOranlari");

            // Kasalar comes late because six tables referenced it, all of which are dropped by
            // this point.
            migrationBuilder.DropTable(
                name: "Kasalar");

            migrationBuilder.DropTable(
                name: "Personeller");

            // Roller is last. Both of its dependents, Personeller and RolYetkileri, have already
            // been dropped.
            migrationBuilder.DropTable(
                name: "Roller");
        }
    }
}
