using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Stok panelindeki hızlı miktar düğmesi: bir adet ve kullanıcıya görünen etiketi.</summary>
public sealed record HizliMiktarDugmesi(long Adet)
{
    /// <summary>
    /// Düğme üzerinde gösterilen eklenen miktar etiketi («+50», «+600»).
    /// </summary>
    public string Etiket => "+" + Adet.ToString("N0", Bicim.Tr);

    /// <summary>Ekran okuyucu duyurusu.</summary>
    public string ErisimAdi => "Eklenecek miktara " + Adet.ToString("N0", Bicim.Tr) + " ekle";

    /// <summary>
    /// Controls that show items without a template display the label through this.
    /// </summary>
    public override string ToString() => Etiket;
}
