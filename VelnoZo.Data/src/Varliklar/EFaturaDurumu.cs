namespace VelnoZo.Data.Varliklar;

/// <summary>UBL faturanın durumu (İrsaliye ad çakışması nedeniyle farklı).</summary>
public enum EFaturaDurumu
{
    /// <summary>
    /// Values are stored as member names (PosDbContext), so a member must never be renamed.
    /// </summary>
    Bekliyor = 1,
    StogaIslendi = 2,
    Reddedildi = 3,
    Karsilasildi = 4,
    KismiFark = 5,
    IadeEdildi = 6,
    /// <summary>XML'den içe aktarıldı; eşlemesi düzenlenebilir, stoğa işlenmeyi bekler.</summary>
    IceAktarildi = 7
}
