using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.OnKasa;

/// <summary>Seçim kutusu satırı: kimlik (kategorisiz için null) ve görünen ad.</summary>
public sealed record SecenekSatiri(Guid? Id, string Ad)
{
    public override string ToString() => Ad;
}

/// <summary>Form alanlarından değer okuma.</summary>
public static class SecenekOkuyucu
{
    /// <summary>TL metnini kuruşa çevirir; yalnız sıfırdan büyük tutar kabul edilir.</summary>
    public static bool TamPozitif(string? metin, out long kurus)
    {
        kurus = Bicim.TutarCoz(metin) ?? 0;
        return kurus > 0;
    }
}
