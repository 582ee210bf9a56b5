namespace VelnoZo.Donanim;

/// <summary>
/// Fiş baskı şablonunun seçenekleri: kağıt genişliği, sütun sayısı, kod sayfası,
/// kesim, son besleme, saat dilimi ve para çekmecesi pini.
/// </summary>
public sealed record FisSablonSecenekleri
{
    /// <summary>Kağıt genişliği; fiş satırlarının sütun sayısı buna göre seçilir (varsayılan 80 mm).</summary>
    public KagitGenisligi KagitGenisligi { get; init; } = KagitGenisligi.Mm80;

    /// <summary>Satır başına özel karakter sayısı; null ise kağıt genişliğinin
    /// varsayılanı (58 mm=32, diğerleri=48) kullanılır (bkz. <see cref="EtkinSutunSayisi"/>).</summary>
    public int? SutunSayisi { get; init; }

    /// <summary>Yazıcıya ESC t <c>n</c> ile seçtirilen kod sayfası numarası (0..255).</summary>
    public byte KodSayfasiNo { get; init; } = 16;

    /// <summary>Taslağın sonuna kesim komutu eklenir mi?</summary>
    public bool KesimYap { get; init; } = true;

    /// <summary>Kesimden önce beslenecek satır sayısı (varsayılan 4).</summary>
    public byte SonBeslemeSatiri { get; init; } = 4;

    /// <summary>Tarih/saat alanlarının gösteriminde kullanılan saat dilimi (varsayılan null).</summary>
    public System.TimeZoneInfo? SaatDilimi { get; init; }

    /// <summary>Para çekmecesi pin numarası (varsayılan <c>0</c>).</summary>
    public byte CekmecePini { get; init; } = 0;

    /// <summary>Etkin satır genişliği: <see cref="SutunSayisi"/> verilmişse o, yoksa 58 mm için 32, diğerleri için 48.</summary>
    public int EtkinSutunSayisi =>
        SutunSayisi ?? (KagitGenisligi == KagitGenisligi.Mm58 ? 32 : 48);
}
