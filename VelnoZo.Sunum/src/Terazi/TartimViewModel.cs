/*
 * Drives the weighing window: the quantity comes either from scale readings or from parsed manual
 * text, and GecerliMiktar picks between them based on ElleGiris. Scale readings flow from the
 * AgirlikOkundu event, through the dispatcher when one is given, into Uygula, which updates the
 * observable fields the weight, amount and confirm state depend on. Callers create the model, call
 * Baslat to subscribe and start the scale, and Dispose to unsubscribe and stop it. Onayla or
 * Vazgec stores Sonuc and then raises KapatIstendi.
 */
using VelnoZo.Donanim;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Terazi;

/// <summary>
/// Tartım penceresinin görünüm modeli: ağırlığı teraziden okur ya da elle girilen miktarı çözer,
/// tutarı gösterir ve onaylanan miktarı <see cref="Sonuc"/>'ta döndürür.
/// </summary>
public sealed partial class TartimViewModel : ObservableObject, IDisposable
{
	private readonly ITerazi? _terazi;
	private readonly IArayuzDagitici? _dagitici;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(AgirlikMetni), nameof(TutarMetni), nameof(OnaylanabilirMi))]
	private long _okunanMiktar;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(OnaylanabilirMi), nameof(KararliMetni))]
	private bool _kararli;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(AgirlikMetni), nameof(TutarMetni), nameof(OnaylanabilirMi))]
	private bool _elleGiris;

	[ObservableProperty]
	private string _teraziDurumu;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(AgirlikMetni), nameof(TutarMetni), nameof(OnaylanabilirMi))]
	private string _elleMiktarMetni = string.Empty;

	[ObservableProperty]
	private string _mesaj = string.Empty;

    /// <summary>Tartılacak ürünün bilgisi.</summary>
    public TartimIstegi Istek { get; }

	/// <summary>terazi null olabilir (veya TeraziyleTartilir false): bu durumda miktar elle girilir.</summary>
	public TartimViewModel(TartimIstegi istek, ITerazi? terazi, IArayuzDagitici? dagitici = null)
    {
		ArgumentNullException.ThrowIfNull(istek);
		this.Istek = istek;
		// The scale is dropped for products not weighed by scale, so TeraziVar is false and
		// TeraziyeDon cannot leave manual entry.
		_terazi = istek.TeraziyleTartilir ? terazi : null;
		_dagitici = dagitici;
		ElleGiris = _terazi is null;
		// The message tests the request first and then the original terazi argument, because
		// _terazi is already null for non-weight products.
		TeraziDurumu = !istek.TeraziyleTartilir
			? istek.BirimKisaAd + " ürünü: miktarı girin."
			: terazi is null
				? "Terazi tanımlı değil (Ayarlar → Yazıcı, Fiş & Donanım → Terazi). Miktarı elle girin."
				: "Ürünü teraziye koyun…";
    }

    public event EventHandler? KapatIstendi;

    public string Baslik => "Tartım — " + Istek.UrunAdi;

    public string FiyatMetni => Bicim.Para(Istek.BirimFiyat) + " / " + Istek.BirimKisaAd;
    public bool TeraziVar => _terazi is not null;

    /// <summary>Onayla'da onaylanan miktar; Vazgeç'te null.</summary>
    public long? Sonuc { get; private set; }
    public long? GecerliMiktar => ElleGiris ? ElleMiktarCoz(ElleMiktarMetni) : OkunanMiktar;
    public string AgirlikMetni => GecerliMiktar is { } m ? Bicim.Miktar(m, true) + " " + Istek.BirimKisaAd : "—";

	/// <summary>Satır = miktar × fiyat; miktar yoksa ya da pozitif değilse sıfır.</summary>
    public string TutarMetni => GecerliMiktar is { } m && m > 0
        ? Bicim.Para(Hesaplama.SatirBrutu(m, Istek.BirimFiyat))
        : Bicim.Para(0);
    public string KararliMetni => Kararli ? "Sabit" : "Tartılıyor…";
    /// <summary>
    /// Manual entry only needs a positive quantity; a scale reading must also be stable.
    /// </summary>
    public bool OnaylanabilirMi => GecerliMiktar is > 0 && (ElleGiris || Kararli);

    /// <summary>Elle girilen miktar metnini çözer ("0,75", "250g", "0,25kg", "1,2 kg" gibi).
    /// "g" sonekli ya da ondalık ayırıcısız ve büyük değerler 1000'e bölünür.</summary>
    public static long? ElleMiktarCoz(string? metin)
    {
		string normalize = (metin ?? string.Empty).Trim().ToLowerInvariant().Replace(" ", "");
		if (normalize.Length == 0)
        {
			return null;
        }
		// Only a bare "g" suffix counts as grams; "kg" is excluded here, and both suffixes are
		// stripped below.
		bool gramIsaret = normalize.EndsWith('g') && !normalize.EndsWith("kg");
		normalize = normalize.TrimEnd('g', 'k', 'l', 't');
		long? cozum = Bicim.MiktarCoz(normalize, true);
		if (cozum is null)
        {
			return null;
        }
		long cozulen = cozum.Value;
		// The parsed value is divided by 1000 when grams were marked or when a separator-free
		// value is at least 50000; for example a parsed 75000 becomes 75.
		if (gramIsaret || (!normalize.Contains(',', StringComparison.Ordinal) && !normalize.Contains('.', StringComparison.Ordinal) && cozulen >= 50_000))
        {
			// Integer division drops small values: a parsed 500 gives 0, which is reported as
			// unparseable (null) rather than zero.
			return cozulen / 1000 == 0 ? null : cozulen / 1000;
        }
		return cozulen;
    }

    /// <summary>Teraziye abone olup okumayı başlatır; terazi hatasında elle girişe geçer.</summary>
    public void Baslat()
    {
		if (_terazi is null)
        {
			return;
        }
        try
        {
			// Subscribing before starting means readings raised during start are not missed;
			// SonDeger then covers a value already present.
			_terazi.AgirlikOkundu += Terazi_AgirlikOkundu;
			_terazi.Baslat();
			TartimDegeri? son = _terazi.SonDeger;
			if (son is not null)
            {
				Uygula(son);
            }
        }
		catch (TeraziException ex)
        {
			// The handler is removed on failure so later events cannot overwrite the manual-entry
			// state set next.
			_terazi.AgirlikOkundu -= Terazi_AgirlikOkundu;
			TeraziDurumu = ex.Message + " Miktarı elle girin.";
			ElleGiris = true;
        }
    }

	private void Terazi_AgirlikOkundu(object? sender, TartimDegeri d)
    {
		if (_dagitici is null)
        {
			Uygula(d);
			return;
        }
		// With a dispatcher, the update is handed to Calistir; without one, it is applied on
		// whichever thread raised the event.
		_dagitici.Calistir(() =>
		{
			Uygula(d);
			return Task.CompletedTask;
		});
    }
    internal void Uygula(TartimDegeri d)
    {
		OkunanMiktar = d.Miktar;
		// A zero or negative weight is never stable, so it can never be confirmed even if the
		// scale flags it stable.
		Kararli = d.Kararli && d.Miktar > 0;
		TeraziDurumu = d.Miktar < 0
			? "Negatif ağırlık: darayı kontrol edin."
			: d.Miktar == 0
				? "Ürünü teraziye koyun…"
				: (Kararli ? "Ağırlık sabit." : "Tartılıyor…");
    }

	[RelayCommand]
	public void ElleGir()
    {
		ElleGiris = true;
		// The last positive reading is copied in only when the box is empty, so text the user
		// already typed is kept.
		if (string.IsNullOrEmpty(ElleMiktarMetni) && OkunanMiktar > 0)
        {
			ElleMiktarMetni = Bicim.Miktar(OkunanMiktar, true);
        }
    }

	[RelayCommand]
	public void TeraziyeDon()
    {
		if (_terazi is not null)
		{
			ElleGiris = false;
		}
    }

	[RelayCommand]
	public void Onayla()
    {
		if (!OnaylanabilirMi)
        {
			Mesaj = ElleGiris
				? "Geçerli bir miktar girin (ör. 0,750 ya da 250 g)."
				: "Ağırlık sabitlenmedi; ürünü teraziye koyup bekleyin.";
			return;
        }
		// Sonuc is set before KapatIstendi fires so the close handler can read it.
		Sonuc = GecerliMiktar;
		KapatIstendi?.Invoke(this, EventArgs.Empty);
	}

	[RelayCommand]
	public void Vazgec()
    {
		Sonuc = null;
		KapatIstendi?.Invoke(this, EventArgs.Empty);
    }

	/// <summary>Terazi aboneliğini bırakır ve teraziyi durdurur; terazi yoksa bir şey yapmaz.</summary>
	public void Dispose()
    {
		if (_terazi is null)
        {
            return;
        }
		_terazi.AgirlikOkundu -= Terazi_AgirlikOkundu;
		_terazi.Durdur();
    }
}
