/*
 * Read-only summary of a staff member, used for display.
 */
namespace VelnoZo.Servisler.Oturum;

public sealed record PersonelOzeti(
    Guid Id,
    string KullaniciKodu,
    string AdSoyad,
    string RolAdi) {
    /// <summary>
    /// Formats as name, code in parentheses, a middle dot, then role name.
    /// </summary>
    public override string ToString() => $"{AdSoyad} ({KullaniciKodu}) · {RolAdi}";
}
