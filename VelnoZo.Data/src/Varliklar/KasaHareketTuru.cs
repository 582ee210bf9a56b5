namespace VelnoZo.Data.Varliklar;

/// <summary>Kasa hareketi türü (manuel).</summary>
public enum KasaHareketTuru
{
    /// <summary>
    /// Values are stored by member name (PosDbContext), so keep existing names unchanged.
    /// </summary>
    ParaGirisi = 1,
    Masraf = 2,
    BankayaYatirma = 3,
    Avans = 4,
    DigerCikis = 5,
    TedarikciOdemesi = 6
}
