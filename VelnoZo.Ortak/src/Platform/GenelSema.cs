namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Genel eşleyicinin kullandığı alan adı şeması: her alan için sırayla denenecek JSON yolları.
/// </summary>
internal sealed record GenelSema(
    string[] Id, string[] Kod, string[] Zaman, string[] Musteri, string[] Telefon, string[] Adres,
    string[] Tarif, string[] Not, string[] Odeme, string[] Teslimat, string[] Ara, string[] Indirim,
    string[] TeslimatUcreti, string[] Toplam, string[] Komisyon,
    string[] Kalemler, string[] KalemId, string[] KalemAd, string[] KalemAdet, string[] KalemFiyat, string[] KalemNot,
    string[] Secenekler, string[] SecenekGrup, string[] SecenekAd, string[] SecenekFiyat)
{
    // Migros: her alanın olası adları sırayla denenir.
    public static GenelSema Migros { get; } = new(
        Id: ["orderId", "id"], Kod: ["orderNumber"], Zaman: ["createdAt", "orderDate"],
        Musteri: ["customer.name", "customer.fullName"], Telefon: ["customer.phone"],
        Adres: ["deliveryAddress.fullAddress", "address.text"], Tarif: ["deliveryAddress.description", "address.note"],
        Not: ["note", "customerNote"], Odeme: ["paymentType"], Teslimat: ["deliveryProvider"],
        Ara: ["subTotal"], Indirim: ["discount"], TeslimatUcreti: ["deliveryFee"],
        Toplam: ["total", "totalAmount"], Komisyon: ["commission"],
        Kalemler: ["items", "products"], KalemId: ["productId", "id"], KalemAd: ["name"],
        KalemAdet: ["quantity"], KalemFiyat: ["unitPrice", "price"], KalemNot: ["note"],
        Secenekler: ["options"], SecenekGrup: ["group"], SecenekAd: ["name"], SecenekFiyat: ["price"]);

    // TiklaGelsin: PascalCase adlar önce, camelCase adlar yedek olarak denenir.
    public static GenelSema TiklaGelsin { get; } = new(
        Id: ["OrderId", "orderId", "id"], Kod: ["OrderCode", "orderCode"], Zaman: ["OrderDate", "orderDate"],
        Musteri: ["CustomerName", "customerName"], Telefon: ["CustomerPhone", "customerPhone"],
        Adres: ["Address", "address"], Tarif: ["AddressDescription", "addressDescription"],
        Not: ["OrderNote", "orderNote"], Odeme: ["PaymentType", "paymentType"],
        Teslimat: ["DeliveryType", "deliveryType"],
        Ara: ["SubTotal", "subTotal"], Indirim: ["Discount", "discount"],
        TeslimatUcreti: ["DeliveryFee", "deliveryFee"], Toplam: ["TotalAmount", "totalAmount"],
        Komisyon: ["Commission", "commission"],
        Kalemler: ["Products", "products"], KalemId: ["ProductId", "productId"], KalemAd: ["ProductName", "productName"],
        KalemAdet: ["Quantity", "quantity"], KalemFiyat: ["Price", "price"], KalemNot: ["Note", "note"],
        Secenekler: ["Options", "options"], SecenekGrup: ["OptionGroup", "optionGroup"],
        SecenekAd: ["OptionName", "optionName"], SecenekFiyat: ["OptionPrice", "optionPrice"]);

    // Yemeksepeti/Fuudy: snake_case adlar.
    public static GenelSema Fuudy { get; } = new(
        Id: ["id", "order_id"], Kod: ["code", "order_code"], Zaman: ["created_at"],
        Musteri: ["customer.name"], Telefon: ["customer.phone"],
        Adres: ["address.full"], Tarif: ["address.directions"],
        Not: ["note"], Odeme: ["payment_method"], Teslimat: ["delivery_by"],
        Ara: ["subtotal"], Indirim: ["discount"], TeslimatUcreti: ["delivery_fee"],
        Toplam: ["total"], Komisyon: ["commission"],
        Kalemler: ["items"], KalemId: ["product_id", "id"], KalemAd: ["name"],
        KalemAdet: ["quantity"], KalemFiyat: ["unit_price", "price"], KalemNot: ["note"],
        Secenekler: ["modifiers"], SecenekGrup: ["group"], SecenekAd: ["name"], SecenekFiyat: ["price"]);
}
