namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Ölçüt-değer satırı.</summary>
public sealed record KpiSatiri(string Etiket, string Deger);
