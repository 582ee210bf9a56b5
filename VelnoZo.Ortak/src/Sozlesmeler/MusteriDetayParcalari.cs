namespace VelnoZo.Ortak.Sozlesmeler;

// Parts of MusteriDetayDto (portal only); no code reads a member of them.

public sealed record IsletmeBilgileriDto;

public sealed record GirisKaydiDto;

public sealed record DonanimKaydiDto;

public sealed record SiparisOzetiDto;
