namespace VelnoZo.Ortak.Belgeler;

/// <summary>Kılavuzun yazıldığı kitle.</summary>
public enum KilavuzKitlesi
{
    Isletme,
    Kurucu,
}
