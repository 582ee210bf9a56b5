namespace VelnoZo.Servisler.Platform;

/// <summary>DPAPI anahtarının kapsamı: Windows kullanıcı hesabı ya da yerel makine.</summary>
public enum DpapiKapsami
{
    Kullanici,
    Makine
}
