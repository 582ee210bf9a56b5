namespace VelnoZo.Ortak;

/// <summary>
/// İstemciye gömülü güvenilir lisans açık anahtarları ve bunlardan kurulan anahtar halkası.
/// </summary>
public static class LisansGuveni
{
    /// <summary>
    /// Kimliksiz (`kid` taşımayan) imzaların kabul edildiği son an.
    /// </summary>
    public static readonly DateTime KidsizGecisSonuUtc = new(2027, 6, 30, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Önceki açık anahtar.
    /// </summary>
    public const string EskiAcikAnahtarPem =
        "-----BEGIN PUBLIC KEY-----\n" +
        "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEMvjxGd+/T/99oH2Gg1KNEUoqf+ba\n" +
        "NEauG2kiG16ZN+oGVrPOHIgPBiSCj+NIfapRGoJ/VsEmmXrBWUZ/CmkWjA==\n" +
        "-----END PUBLIC KEY-----";

    /// <summary>
    /// Kimliksiz imzaların doğrulandığı açık anahtar.
    /// </summary>
    public const string AcikAnahtarPem =
        "-----BEGIN PUBLIC KEY-----\n" +
        "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEMvjxGd+/T/99oH2Gg1KNEUoqf+ba\n" +
        "NEauG2kiG16ZN+oGVrPOHIgPBiSCj+NIfapRGoJ/VsEmmXrBWUZ/CmkWjA==\n" +
        "-----END PUBLIC KEY-----";

    /// <summary>
    /// Both lists hold the same second key, which the ring stores once under one kid.
    /// </summary>
    public static readonly IReadOnlyList<string> GuvenilenAcikAnahtarlar =
    [
        "-----BEGIN PUBLIC KEY-----\n" +
        "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEcr3Vgb6n772vEplvm/ViRUuBRqmy\n" +
        "pzdoSv+cPV//oSBYgIm15K2PZGF+nzkP5mV+2YSLIPebJ+ptYCCB9cB5qg==\n" +
        "-----END PUBLIC KEY-----",
        "-----BEGIN PUBLIC KEY-----\n" +
        "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEMvjxGd+/T/99oH2Gg1KNEUoqf+ba\n" +
        "NEauG2kiG16ZN+oGVrPOHIgPBiSCj+NIfapRGoJ/VsEmmXrBWUZ/CmkWjA==\n" +
        "-----END PUBLIC KEY-----",
    ];

    /// <summary>
    /// Derlemeye gömülü olabilecek yerel test açık anahtarının kaynak adı.
    /// </summary>
    public const string YerelTestKaynakAdi = "VelnoZo.Ortak.YerelTestAcikAnahtar.pem";

    /// <summary>
    /// Gömülü yerel test açık anahtarı; kaynak yoksa ya da PEM değilse <c>null</c>.
    /// </summary>
    public static string? YerelTestAcikAnahtarPem { get; } = YerelTestAnahtariniOku();

    private static string? YerelTestAnahtariniOku()
    {
        using var kaynak = typeof(LisansGuveni).Assembly.GetManifestResourceStream(YerelTestKaynakAdi);
        if (kaynak is null)
        {
            return null;
        }

        // Content is accepted only if it looks like a public-key PEM; anything else leaves the
        // ring as it would be without the resource.
        var metin = new StreamReader(kaynak).ReadToEnd().Trim();
        return metin.Contains("BEGIN PUBLIC KEY", StringComparison.Ordinal) ? metin : null;
    }

    /// <summary>Güvenilen anahtarlar (varsa yerel test anahtarıyla birlikte) ve kimliksiz geçiş sınırıyla kurulan halka.</summary>
    public static AnahtarHalkasi Halka { get; } = new(
        YerelTestAcikAnahtarPem is null
            ? GuvenilenAcikAnahtarlar
            : [.. GuvenilenAcikAnahtarlar, YerelTestAcikAnahtarPem],
        AcikAnahtarPem,
        KidsizGecisSonuUtc);
}
