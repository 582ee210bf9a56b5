namespace VelnoZo.Servisler.Platform;

/// <summary>Platform bağlantılarının gizli alanlarını şifreler ve çözer.</summary>
public interface IGizliVeriKoruyucu
{
    string Koru(string duzMetin);

    /// <exception cref="GizliVeriCozulemediException">Şifreli metin çözülemediğinde.</exception>
    string Coz(string sifreli);
}

/// <summary>DPAPI anahtarının kapsamı: Windows kullanıcı hesabı ya da yerel makine.</summary>
public enum DpapiKapsami
{
    Kullanici,
    Makine
}
