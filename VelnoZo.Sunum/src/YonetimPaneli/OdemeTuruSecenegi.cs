using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Açılış satırının ödeme türü seçeneği.</summary>
public sealed record OdemeTuruSecenegi(string Ad, OdemeTuru Tur)
{
    /// <summary>
    /// Returns only the name, so text-based displays of the choice show its name.
    /// </summary>
    public override string ToString() => Ad;
}
