namespace VelnoZo.Donanim;

/// <summary>Fiş yazıcısına nasıl ulaşıldığı; ayardaki "Yazici.Tur" değeri bu adlarla okunur.</summary>
public enum YaziciBaglantiTuru { Yok, Windows, Ag, SeriPort }

/// <summary>Yazıcının komut dili: ESC/POS, Star ya da etiket dilleri TSPL / ZPL.</summary>
public enum YaziciDili { EscPos, Star, Tspl, Zpl }

/// <summary>Fiş kâğıdının genişliği.</summary>
public enum KagitGenisligi { Mm58, Mm80 }

/// <summary>Fişin altına basılacak kod (fiş numarasını taşır).</summary>
public enum FisKoduTuru { Yok, Barkod, Qr }

/// <summary>Barkodun geldiği donanım kanalı.</summary>
public enum BarkodKaynakTuru { KlavyeEmulasyonu, SeriPort }

/// <summary>Klavye emülasyonlu okuyucunun barkod sonuna eklediği tuş(lar).</summary>
[Flags]
public enum KlavyeSonlandirici { Enter = 1, Tab = 2 }

/// <summary>Seri port okuyucusunun satır sonu: yalnız CR, yalnız LF ya da ikisinden biri.</summary>
public enum SeriSonlandirici { CRveyaLF, CR, LF }
