namespace VelnoZo.Ortak.Aktarim
{
    /// <summary>Önizlemedeki bir satırın aktarımda ne olacağı.</summary>
    public enum AktarimDurumu
    {
        Yeni,
        Guncellenecek,
        Degisiksiz,
        Hatali,
    }
}
