namespace VelnoZo.Sunum.Ortak;

/// <summary>Bir ekranın çalıştığı kasa ve oturumdaki personel.</summary>
public sealed record KasaOturumu(Guid KasaId, Guid PersonelId);

/// <summary>Şu an önde olan ekran; bilinmiyorsa null.</summary>
public interface IAktifEkranBilgisi
{
    Ekran? AktifEkran { get; }
}
