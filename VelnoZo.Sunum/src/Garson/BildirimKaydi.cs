/*
 * Holds one notification entry; title, subtitle, type, table number and UTC time are fixed at
 * construction, so the read flag is the only changing, change-notifying state.
 */
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.Garson;

/// <summary>
/// Bildirim merkezinde saklanan tek bir bildirim.
/// </summary>
public sealed partial class BildirimKaydi : ObservableObject
{
    [ObservableProperty]
    private bool _okundu;

    public BildirimKaydi(string baslik, string altBaslik, MesajTuru tur, int masaNo, DateTime zamanUtc)
    {
        Baslik = baslik;
        AltBaslik = altBaslik;
        Tur = tur;
        MasaNo = masaNo;
        ZamanUtc = zamanUtc;
    }

    public string Baslik { get; }

    public string AltBaslik { get; }

    public MesajTuru Tur { get; }

    public int MasaNo { get; }

    public DateTime ZamanUtc { get; }

    /// <summary>
    /// Zero or a negative number means the entry has no table, so it cannot navigate to one.
    /// </summary>
    public bool MasayaGidilebilir => MasaNo > 0;

    /// <summary>
    /// Marks the stored value as UTC before converting, so any Kind is shown as local hours and
    /// minutes.
    /// </summary>
    public string SaatMetni
        => DateTime.SpecifyKind(ZamanUtc, DateTimeKind.Utc).ToLocalTime().ToString("HH:mm", Bicim.Tr);

    public override string ToString()
        => Baslik + ", " + AltBaslik + (Okundu ? string.Empty : ", okunmadı");
}
