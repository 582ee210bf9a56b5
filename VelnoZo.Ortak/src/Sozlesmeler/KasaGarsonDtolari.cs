namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Garson "Öde" sonucu; başarısızlık halinde <c>Basarili=false</c>.</summary>
public sealed record GarsonOdemeSonucuDto(Guid Id, bool Basarili, string Mesaj, DateTime ZamanUtc)
{
    /// <summary>
    /// Defaults to false, so a failed payment never reports the check as closed unless the producer
    /// sets it explicitly.
    /// </summary>
    public bool AdisyonKapandi { get; init; }
}

/// <summary>Garson "Masa Durumu" — anlık istemci görünümü.</summary>
public sealed record MasaDurumuDto(DateTime ZamanUtc, IReadOnlyList<MasaAnlikDto> Masalar)
{
    /// <summary>
    /// Not in the constructor, so it stays null unless set in an initializer; consumers must handle
    /// null.
    /// </summary>
    public IReadOnlyList<string> Alanlar { get; init; }
}

/// <summary>Garson "Sipariş Durumu" — mutfağın sipariş numaralarıyla durumu.</summary>
public sealed record SiparisDurumuDto(
    DateTime ZamanUtc,
    IReadOnlyList<int> Hazirlaniyor,
    IReadOnlyList<int> Hazir);
