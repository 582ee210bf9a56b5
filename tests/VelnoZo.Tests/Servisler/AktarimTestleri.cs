/*
 * Tests three ways products and stock enter the system. An Excel export is read back with one
 * broken row added and imported into an empty database. A semicolon CSV is previewed without
 * writing and then applied. A UBL e-invoice is imported, its lines are matched to products and
 * posted to stock, and a second import of the same document is refused. Veri.KuruluAsync provides
 * a database with installed sample data, and the expected counts and values depend on it.
 */
using System.Text;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Aktarim;
using VelnoZo.Servisler.KatalogVeCari;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public class AktarimTestleri
{
    [Fact]
    public async Task ExcelDisaAktarilirVeBosVeritabaninaGeriAlinir()
    {
        await using var kaynak = await Veri.KuruluAsync();
        byte[] excel;
        await using (var db = kaynak.Ac())
            excel = UrunAktarimServisi.ExcelOlustur(await new UrunAktarimServisi(db).SatirlariGetirAsync());

        // One more row with an unreadable price is added to the exported sheet.
        using (var kitap = new XLWorkbook(new MemoryStream(excel)))
        {
            var sayfa = kitap.Worksheet(1);
            // LastRowUsed is the export's last data row, so the new row goes directly after it.
            var son = sayfa.LastRowUsed()!.RowNumber() + 1;
            sayfa.Cell(son, 1).Value = "Bozuk Fiyat";
            sayfa.Cell(son, 6).Value = "Adet";
            sayfa.Cell(son, 7).Value = 20;
            // The text in column 8 is the unreadable price. ExcelOku rejects only this row, with a
            // message that names the product.
            sayfa.Cell(son, 8).Value = "on lira";
            using var ms = new MemoryStream();
            kitap.SaveAs(ms);
            excel = ms.ToArray();
        }
        var (satirlar, sorunlar) = UrunAktarimServisi.ExcelOku(new MemoryStream(excel));
        // The six exported rows survive; the broken row appears only in sorunlar.
        Assert.Equal(6, satirlar.Count);
        Assert.Contains("Bozuk Fiyat", Assert.Single(sorunlar));

        await using var hedef = await TestVeritabani.SqliteAsync();
        await using var db2 = hedef.Ac();
        // ornekUrunler: false leaves sample products out, so all six rows are inserted as new
        // products instead of being matched to existing ones.
        await BaslangicVerileri.YukleAsync(db2, ornekUrunler: false);
        var sonuc = await new UrunAktarimServisi(db2).IceAktarAsync(satirlar, await Veri.YoneticiAsync(db2));

        Assert.Equal(6, sonuc.BasariliSayisi);
        Assert.Empty(sonuc.Sorunlar);
        var domates = await db2.Urunler.AsNoTracking().Include(u => u.Kategori).SingleAsync(u => u.Ad == "Domates");
        // A price of 40,00 and a stock of 25 are stored as 4000 and 25000.
        Assert.Equal((4000L, 25000L, "Manav"), (domates.SatisFiyati, domates.MevcutStok, domates.Kategori!.Ad));
    }

    [Fact]
    public async Task AkilliCsvOnizlenirSonraUygulanir()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        // The header names the columns, fields are split by ';' and decimals use a comma. The rows
        // are: existing Süt with a new price, a new Ayran with every field, a row with no name,
        // and Ekmek at its current price.
        var csv = string.Join("\r\n",
            "Ürün Adı;Barkod;SKU;Kategori;Birim;KDV %;Satış Fiyatı;Alış Fiyatı;Stok;Kritik Stok",
            $"Süt 1 L;{Veri.Ean13("869000000001")};;;;;35,00;;;",
            "Ayran;8691234500011;AYR;İçecek;Adet;10;15,50;8,25;100;10",
            ";8691234500028;;;Adet;10;5;;;",
            $"Ekmek 250 g;{Veri.Ean13("869000000003")};;;;;10,00;;;");
        var (girdiler, hatalar) = AkilliUrunAktarimi.Oku(new MemoryStream(Encoding.UTF8.GetBytes(csv)), csv: true);
        Assert.Empty(hatalar);
        var aktarim = new AkilliUrunAktarimi(db);

        // OnizleAsync compares each row with the database and gives it a status without saving
        // anything.
        var onizleme = await aktarim.OnizleAsync(girdiler);

        Assert.Equal([AktarimDurumu.Guncellenecek, AktarimDurumu.Yeni, AktarimDurumu.Hatali, AktarimDurumu.Degisiksiz],
            onizleme.Satirlar.Select(s => s.Durum));
        Assert.Equal("Ürün adı boş.", onizleme.Satirlar[2].Hata);
        // Price is the only field that differs for Süt, shown as old → new.
        Assert.Equal("Satış fiyatı: 32,50 → 35,00", Assert.Single(onizleme.Satirlar[0].Degisiklikler));
        // The preview wrote nothing: Ayran does not exist yet.
        Assert.Equal(0, await db.Urunler.CountAsync(u => u.Ad == "Ayran"));

        var sonuc = await aktarim.UygulaAsync(onizleme, await Veri.YoneticiAsync(db));

        // Only the new row and the row to update are written; the error row and the unchanged row
        // count as neither.
        Assert.Equal((1, 1), (sonuc.Eklenen, sonuc.Guncellenen));
        Assert.Equal(3500L, (await db.Urunler.AsNoTracking().SingleAsync(u => u.Ad == "Süt 1 L")).SatisFiyati);
        var ayran = await db.Urunler.AsNoTracking().Include(u => u.Kategori).Include(u => u.KdvOrani).SingleAsync(u => u.Ad == "Ayran");
        // 15,50 → 1550, stock 100 → 100000, and KDV 10 → Oran 1000.
        Assert.Equal((1550L, 100000L, "İçecek", 1000), (ayran.SatisFiyati, ayran.MevcutStok, ayran.Kategori!.Ad, ayran.KdvOrani.Oran));
    }

    [Fact]
    public async Task EFaturaXmlIceAktarilipStogaIslenir()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var servis = new EFaturaServisi(db);
        // Ubl is a local function so the identical XML can be built a second time for the
        // duplicate import at the end.
        string Ubl() => $"""
            <Invoice xmlns="urn:oasis:names:specification:ubl:schema:xsd:Invoice-2"
                     xmlns:cac="urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2"
                     xmlns:cbc="urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2">
              <cbc:ID>ABC2026000000042</cbc:ID>
              <cbc:UUID>6f1c2d3e-0000-4000-8000-000000000042</cbc:UUID>
              <cbc:IssueDate>2026-03-02</cbc:IssueDate>
              <cac:AccountingSupplierParty><cac:Party>
                <cac:PartyIdentification><cbc:ID schemeID="VKN">1234567890</cbc:ID></cac:PartyIdentification>
                <cac:PartyName><cbc:Name>Anadolu Gıda A.Ş.</cbc:Name></cac:PartyName>
              </cac:Party></cac:AccountingSupplierParty>
              <cac:TaxTotal><cbc:TaxAmount currencyID="TRY">4.52</cbc:TaxAmount></cac:TaxTotal>
              <cac:LegalMonetaryTotal><cbc:PayableAmount currencyID="TRY">456.52</cbc:PayableAmount></cac:LegalMonetaryTotal>
              <cac:InvoiceLine>
                <cbc:InvoicedQuantity unitCode="C62">12</cbc:InvoicedQuantity>
                <cbc:LineExtensionAmount currencyID="TRY">312.00</cbc:LineExtensionAmount>
                <cac:TaxTotal><cac:TaxSubtotal><cac:TaxCategory><cbc:Percent>1</cbc:Percent></cac:TaxCategory></cac:TaxSubtotal></cac:TaxTotal>
                <cac:Item><cbc:Name>SÜT 1LT</cbc:Name><cac:StandardItemIdentification><cbc:ID>{Veri.Ean13("869000000001")}</cbc:ID></cac:StandardItemIdentification></cac:Item>
                <cac:Price><cbc:PriceAmount currencyID="TRY">26.00</cbc:PriceAmount></cac:Price>
              </cac:InvoiceLine>
              <cac:InvoiceLine>
                <cbc:InvoicedQuantity unitCode="C62">20</cbc:InvoicedQuantity>
                <cbc:LineExtensionAmount currencyID="TRY">140.00</cbc:LineExtensionAmount>
                <cac:TaxTotal><cac:TaxSubtotal><cac:TaxCategory><cbc:Percent>1</cbc:Percent></cac:TaxCategory></cac:TaxSubtotal></cac:TaxTotal>
                <cac:Item><cbc:Name>Ekmek 250 g</cbc:Name></cac:Item>
                <cac:Price><cbc:PriceAmount currencyID="TRY">7.00</cbc:PriceAmount></cac:Price>
              </cac:InvoiceLine>
            </Invoice>
            """;

        var faturaId = await servis.IceAktarAsync(new MemoryStream(Encoding.UTF8.GetBytes(Ubl())));
        // The first line carries a barcode in StandardItemIdentification and the second only a
        // name, yet both lines get a product id.
        Assert.All(await servis.KalemlerAsync(faturaId), k => Assert.NotNull(k.UrunId));
        var kabul = await servis.StogaIsleAsync(faturaId, await Veri.YoneticiAsync(db));

        // Both invoice lines are posted to stock.
        Assert.Equal(2, kabul.SatirSayisi);
        var stoklar = await db.Urunler.AsNoTracking().Where(u => u.Ad == "Süt 1 L" || u.Ad == "Ekmek 250 g")
            .OrderBy(u => u.Ad).Select(u => u.MevcutStok).ToListAsync();
        // Ordering by name puts "Ekmek 250 g" first, so 80000 is its stock after posting and
        // 132000 is that of "Süt 1 L".
        Assert.Equal([80000L, 132000L], stoklar);
        // The supplier is stored with the party's VKN as VergiNo and the party name as Ad.
        Assert.Equal("Anadolu Gıda A.Ş.", (await db.Tedarikciler.AsNoTracking().SingleAsync(t => t.VergiNo == "1234567890")).Ad);
        // Importing the same document again throws KatalogIslemException with code
        // BelgeZatenKayitli.
        var hata = await Assert.ThrowsAsync<KatalogIslemException>(() => servis.IceAktarAsync(new MemoryStream(Encoding.UTF8.GetBytes(Ubl()))));
        Assert.Equal(KatalogHataKodu.BelgeZatenKayitli, hata.Kod);
    }
}
