
/*
 * Immutable records summarize payment types, currency rates, bank accounts, expenses and
 * per-category expense totals, with amounts kept as long integers.
 */
namespace VelnoZo.Servisler.Finans;

public sealed record OdemeTuruOzeti(Guid Id, string Ad, bool Aktif, int SiraNo, int KullanimSayisi);
public sealed record DovizOzeti(string Kod, long Kur, bool ElleSabit, string Kaynak, DateTime KurZamani);
public sealed record BankaHesabiOzeti(
    Guid Id,
    string Ad,
    string Banka,
    string Iban,
    string ParaBirimi,
    long AcilisBakiyesi,
    long GiderToplami,
    bool Aktif)
{
    /// <summary>
    /// Computed on each read rather than stored, e.g. opening 50000 minus expenses 12000 gives
    /// 38000, and it goes negative when expenses exceed the opening balance.
    /// </summary>
    public long Bakiye => AcilisBakiyesi - GiderToplami;
}
public sealed record GiderOzeti(
    Guid Id,
    DateTime Tarih,
    string Kategori,
    string Aciklama,
    long Tutar,
    Guid? BankaHesabiId,
    string BankaHesabiAdi);
public sealed record GiderKategoriToplami(string Kategori, long Tutar, int Adet);
