/*
 * Chooses the printer for an order section from the Siparis.BolumYazicilari and
 * Siparis.YedekYazicilar settings, reread on each call, and falls back to the main printer.
 * Printers created for mapped targets are cached by their resolved options under a lock and are
 * disposed together with this provider.
 */
using System;
using System.Collections.Generic;

using VelnoZo.Donanim;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.MasaSatis;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Bölüm yazıcı eşlemesini (ayardaki BolumYazicilari) çalışma anındaki yazıcılara çevirir; aynı yazıcı ayarına iki nesne açılmaz.
/// </summary>
internal sealed class WpfBolumYaziciSaglayici : IBolumYaziciSaglayici, IDisposable
{
    private readonly IFisYazici _anaYazici;
    private readonly AyarYayini _ayarlar;
    private readonly YaziciSecenekleri _taban;
    private readonly object _kilit = new();
    private readonly Dictionary<YaziciSecenekleri, IFisYazici> _onbellek = [];

    public WpfBolumYaziciSaglayici(IFisYazici anaYazici, AyarYayini ayarlar, YaziciSecenekleri taban)
    {
        _anaYazici = anaYazici;
        _ayarlar = ayarlar;
        _taban = taban;
    }

    public IFisYazici YaziciGetir(string? bolum)
    {
        // A null or unmapped section gets the main printer, which this class never disposes.
        if (bolum is null)
            return _anaYazici;
        if (!Servisler.Ayarlar.SiparisBolumleri.YaziciEslemesi(_ayarlar.Guncel.Metin("Siparis.BolumYazicilari"))
            .TryGetValue(bolum, out var hedef))
            return _anaYazici;
        return HedeftenYazici(hedef);
    }

    public IFisYazici? YedekYaziciGetir(string? bolum)
    {
        var eslemeler = Servisler.Ayarlar.SiparisBolumleri.YaziciEslemesi(_ayarlar.Guncel.Metin("Siparis.YedekYazicilar"));
        // A null section looks up the "Ana" key, and a missing entry means no backup printer.
        var anahtar = bolum ?? "Ana";
        return eslemeler.TryGetValue(anahtar, out var hedef) ? HedeftenYazici(hedef) : null;
    }

    private IFisYazici HedeftenYazici(string hedef)
    {
        var guncel = _ayarlar.Guncel;
        // The target is resolved against the base options combined with the current settings. Two
        // targets that resolve to equal options therefore share one cached printer.
        var ayar = YaziciHedefi.Coz(hedef, DonanimAyarEslemesi.Yazici(_taban, guncel));
        lock (_kilit)
        {
            if (!_onbellek.TryGetValue(ayar, out var yazici))
                _onbellek[ayar] = yazici = DonanimFabrikasi.FisYaziciOlustur(ayar);
            return yazici;
        }
    }

    public void Dispose()
    {
        lock (_kilit)
        {
            foreach (var yazici in _onbellek.Values)
                (yazici as IDisposable)?.Dispose();
            _onbellek.Clear();
        }
    }
}
