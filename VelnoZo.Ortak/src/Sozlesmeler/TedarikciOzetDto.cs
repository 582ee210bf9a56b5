namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Tedarikçi seçici kayıt satırı.</summary>
public sealed record TedarikciOzetDto(Guid Id, string Ad);
