namespace VelnoZo.Servisler.Platform;

/// <summary>Gizli alanları (anahtar, parola) saklamadan önce şifreler, okurken çözer.</summary>
public interface IGizliVeriKoruyucu
{
    string Koru(string duzMetin);
    string Coz(string sifreli);
}
