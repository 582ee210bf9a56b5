using VelnoZo.Donanim;

namespace VelnoZo.Sunum.Ortak;

/// <summary>
/// Fişin işletme başlığı, üst/alt bilgi satırları ve seçenekleri. Tabanı appsettings.json'ın
/// "Fis" bölümüdür; ayar ekranındaki değerler <c>AyarYayini.FisAyarlariniUygula</c> ile üstüne yazılır.
/// </summary>
public sealed class FisAyarlari
{
    public string IsletmeAdi { get; set; } = string.Empty;
    public List<string> UstBilgiSatirlari { get; set; } = [];
    public List<string> AltBilgiSatirlari { get; set; } = [];
    public bool KasiyerGoster { get; set; } = true;
    public bool KdvDokumuGoster { get; set; } = true;
    public FisKoduTuru KodTuru { get; set; } = FisKoduTuru.Yok;
}
