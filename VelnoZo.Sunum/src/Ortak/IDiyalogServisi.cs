using VelnoZo.Sunum.Iadeler;
using VelnoZo.Sunum.UrunArama;

namespace VelnoZo.Sunum.Ortak;

/// <summary>Ekranların açtığı mesaj, onay, metin ve seçim pencereleri (007 WpfDiyalogServisi).</summary>
public interface IDiyalogServisi
{
    Task BilgiGosterAsync(string baslik, string mesaj);
    Task HataGosterAsync(string baslik, string mesaj);
    /// <summary>Evet için true; kapatma ya da hayır false.</summary>
    Task<bool> OnaylaAsync(string baslik, string soru);
    /// <summary>İptalde null.</summary>
    Task<string?> MetinIsteAsync(string baslik, string etiket, string? varsayilan = null);
    /// <summary>İptalde null.</summary>
    Task<string?> SecimIsteAsync(string baslik, string etiket, IReadOnlyList<string> secenekler, bool serbestMetin = true);
    Task UrunAramaGosterAsync(UrunAramaViewModel vm);
    Task IadeEkraniGosterAsync(IadeViewModel vm);
    Task RaporGosterAsync(string baslik, IReadOnlyList<string> satirlar);
}
