/*
 * Row view models for editing options. One holds a group's minimum and maximum limits as editable
 * text. The other holds one option's fields. Both convert stored integers to text formatted with
 * Bicim.Tr when they are constructed.
 */
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.Ozellikler;

public sealed partial class OzellikGrubuDuzenSatiri : ObservableObject {
  public string GrupAdi { get; }

  /// <summary>
  /// Limits are stored as formatted strings, so any numeric use must parse them back.
  /// </summary>
  [ObservableProperty] private string _enAzMetni;
  [ObservableProperty] private string _enCokMetni;

  public OzellikGrubuDuzenSatiri(string grupAdi, int enAz, int enCok) {
    GrupAdi = grupAdi;
    _enAzMetni = enAz.ToString(Bicim.Tr);
    _enCokMetni = enCok.ToString(Bicim.Tr);
  }
}

public sealed partial class OzellikDuzenSatiri : ObservableObject {
  public Guid? Id { get; }

  [ObservableProperty] private string _grupAdi;
  [ObservableProperty] private string _ad;
  [ObservableProperty] private string _ekFiyatMetni;
  [ObservableProperty] private bool _aktif;
  [ObservableProperty] private bool _malzemesiz;
  /// <summary>Porsiyon katsayısı (sayı/1000); 0 veya altı boş gösterilir, ör. 3500 = "3,5".</summary>
  [ObservableProperty] private string _porsiyonMetni;

  public OzellikDuzenSatiri(Guid? id, string grupAdi, string ad, long ekFiyat, bool aktif,
    bool malzemesiz = false, int porsiyonKatsayisi = 0) {
    Id = id;
    _malzemesiz = malzemesiz;
    _porsiyonMetni = porsiyonKatsayisi <= 0 ? string.Empty : (porsiyonKatsayisi / 1000m).ToString("0.###", Bicim.Tr);
    _grupAdi = grupAdi;
    _ad = ad;
    // Prices are stored in hundredths, so 1250 becomes "12,50"; zero is shown as plain "0" rather
    // than "0,00".
    _ekFiyatMetni = ekFiyat == 0 ? "0" : (ekFiyat / 100m).ToString("0.00", Bicim.Tr);
    _aktif = aktif;
  }
}
