using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Yazdirma;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>Bölüm siparişini veritabanındaki mutfak ekranı kayıtlarına yazar; adisyon biliniyorsa satış kanalını ondan alır.</summary>
public sealed class VeritabaniMutfakKaydedici : IMutfakEkraniKaydedici
{
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly Func<Guid?>? _kasaId;
    private readonly TimeProvider? _zaman;

    public VeritabaniMutfakKaydedici(IDbContextFactory<PosDbContext> fabrika, Func<Guid?>? kasaId = null, TimeProvider? zaman = null)
    {
        _fabrika = fabrika;
        _kasaId = kasaId;
        _zaman = zaman;
    }

    /// <summary>Mutfak ekranına yeni fiş düştüğünde tetiklenir.</summary>
    public static event EventHandler? FisEklendi;

    public async Task KaydetAsync(BolumSiparisi grup, string baslik, string? personelAdi, Guid? adisyonId, string? siparisNotu, CancellationToken ct = default)
    {
        // Each call opens its own context from the factory and disposes it on return, so no
        // tracked state is shared between sections or calls.
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var kanal = SatisKanali.Tezgah;
        // Without an adisyon id the channel stays Tezgah; a missing row yields the enum default,
        // which the next check maps back to Tezgah.
        if (adisyonId is Guid aid)
            kanal = await db.Adisyonlar.Where(a => a.Id == aid).Select(a => a.Kanal).FirstOrDefaultAsync(ct);
        // Adisyon bulunamadıysa varsayılan kanal.
        if (kanal == default) kanal = SatisKanali.Tezgah;
        // The till id is read when the slip is written, so a changed value applies to the next
        // slip without rebuilding this object.
        await new MutfakEkraniServisi(db, _zaman).FisOlusturAsync(grup, baslik, personelAdi, adisyonId, kanal, siparisNotu, _kasaId?.Invoke(), ct);
        // The event is static, so subscribers hear about slips from every instance; it fires only
        // after FisOlusturAsync completes without throwing.
        FisEklendi?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>Bölüme (mutfak/bar/kafe) eklenen siparişi yazdırır: tanımlı bölüm için kendi yazıcısı, başlıkta hangi bölüm olduğu yazarak.</summary>
public sealed class BolumYazdirici
{
    private readonly IBolumYaziciSaglayici _saglayici;
    private readonly Func<AyarDegerleri> _ayar;
    private readonly YazdirmaKuyrugu? _kuyruk;
    // Mutfak çıktı hedefi: bölüm fişi yerel yazıcı yerine (ya da yanında) mutfak ekranına
    // düşürülebilir. Kaydedici yoksa yalnız yerel yazıcı kullanılır.
    private readonly IMutfakEkraniKaydedici? _ekran;

    public BolumYazdirici(IBolumYaziciSaglayici saglayici, Func<AyarDegerleri> ayarlar, YazdirmaKuyrugu? kuyruk = null, IMutfakEkraniKaydedici? ekran = null)
    {
        _saglayici = saglayici ?? throw new ArgumentNullException(nameof(saglayici));
        _ayar = ayarlar ?? throw new ArgumentNullException(nameof(ayarlar));
        // Hazırlık fişleri ödeme fişleriyle aynı kuyruk ardışıklığına girer; yoksa doğrudan.
        _kuyruk = kuyruk;
        _ekran = ekran;
    }

    /// <summary>Bölüm yönlendirme ayar anahtarıyla (<c>Siparis.BolumYonlendirme</c>) devreye girer.</summary>
    public bool Acik => _ayar().Mantik("Siparis.BolumYonlendirme");

    /// <summary>Ürünlerin girilebileceği bölüm adları (Ayarlar ekranındaki <c>Siparis.Bolumler</c>).</summary>
    public IReadOnlyList<string> TanimliBolumler => SiparisBolumleri.Listele(_ayar().Metin("Siparis.Bolumler"));

    /// <summary>
    /// Bölüm bölüm hazırlık fişi (buyruk üretmeden). <paramref name="genelBaslik"/>: bölüm adı kimsede
    /// yoksa (ör. "BAR" toplu çıktı); her fişin kendi bölüm adı olandan bölüm başlığı kullanılır.
    /// </summary>
    public static IReadOnlyList<(string Bolum, HazirlikFisi Fis)> FisleriOlustur(
        IReadOnlyList<BolumSiparisi> gruplar, string baslikNo, string genelBaslik, DateTime zamanUtc,
        string? siparisNotu = null)
        => gruplar.Select(g =>
        {
            // Each item's options come first, then its trimmed note with a "Not: " prefix; blank
            // notes add no line.
            var satirlar = g.Kalemler.Select(k =>
            {
                var notlar = k.Ozellikler.ToList();
                if (!string.IsNullOrWhiteSpace(k.Not)) notlar.Add("Not: " + k.Not.Trim());
                return new HazirlikSatiri(k.UrunAdi, Bicim.Miktar(k.Miktar, k.OndalikliMi), notlar);
            }).ToList();
            // Sipariş notu ayrı bilgi satırı değil; hazırlık listesine "SİPARİŞ NOTU" başlığı
            // altında eklenir.
            if (!string.IsNullOrWhiteSpace(siparisNotu))
                satirlar.Add(new HazirlikSatiri("SİPARİŞ NOTU", string.Empty, new[] { siparisNotu.Trim() }));
            // Fiş başlığı bölüm adı (ör. "KAFE"); yoksa genel başlık ya da "HAZIRLIK".
            var baslik = (g.Bolum ?? (string.IsNullOrWhiteSpace(genelBaslik) ? "HAZIRLIK" : genelBaslik)).ToUpper(Bicim.Tr);
            // The grouped section name is returned as is (possibly null) so the caller can pick
            // that section's printer, while the uppercased title goes only on the slip.
            return (g.Bolum, new HazirlikFisi(baslik, baslikNo, null, zamanUtc, satirlar));
        }).ToList();

    /// <param name="kalemler">Az önce adisyona eklenen, bölümü olanlar; masa siparişi de, paket/gel-al de (ikisi de <see cref="YonlendirilecekKalem"/> üretir).</param>
    /// <param name="baslikNo">Fişin üstüne yazılacak etiket (ör. "#M-4", "KG-5"/"#K-5").</param>
    /// <param name="zamanUtc">Siparişin alındığı an — fişle <b>ödeme fişi aynı zamanı</b> taşır (kafe akışı);
    /// çağıran kaydı yazarken tek bir <c>DateTime.UtcNow</c> geçirir.</param>
    /// <param name="adisyonId">Mutfak ekranı kaydı için adisyon — satış kanalı buradan okunur; null ise varsayılan kanal kullanılır.</param>
    /// <returns>Basılamayan fişlerin açıklamaları (boşsa tümü tamam) — UI tarafı bilgi/uyarı olarak gösterir.</returns>
    public async Task<IReadOnlyList<string>> YazdirAsync(
        IReadOnlyList<YonlendirilecekKalem> kalemler, string baslikNo, DateTime zamanUtc,
        string? siparisNotu = null, CancellationToken ct = default, Guid? adisyonId = null, string? personelAdi = null, string? ekranBasligi = null)
    {
        // Returning an empty list means success to the caller, so a disabled setting or no items
        // reads as "nothing failed".
        if (!Acik || kalemler.Count == 0) return Array.Empty<string>();
        // Slips are built in group order, so index i in fisler matches gruplar[i] below;
        // reordering either breaks the screen record's pairing.
        var gruplar = SiparisYonlendirici.Grupla(kalemler, TanimliBolumler);
        // Bölüm adı yoksa eski davranışla "HAZIRLIK" başığı (her grup yerel bölüm atlaması yüzünden ad taşıyorsa o adı alır).
        var fisler = FisleriOlustur(gruplar, baslikNo, _ayar().Metin("Kafe.HazirlikBasligi"), zamanUtc, siparisNotu);
        var hatalar = new List<string>();
        // Settings are read once for the whole loop so every section in one order sees the same
        // output modes.
        var ayar = _ayar();
        for (var i = 0; i < fisler.Count; i++)
        {
            var (bolum, fis) = fisler[i];
            // Çıktı modu bölüm ayarından gelir: mutfak ekranına kayıt, yerel fiş ya da ikisi birden.
            // Mutfak ekranı kaydedicisi yoksa yalnız yerel fiş basılır.
            var mod = _ekran == null ? BolumCiktiModu.Yazici : MutfakEkraniServisi.ModGetir(ayar, bolum);
            if (mod.HasFlag(BolumCiktiModu.Ekran))
            {
                try
                {
                    // The screen header can differ from the printed label; when none is given the
                    // slip label is used.
                    await _ekran!.KaydetAsync(gruplar[i], ekranBasligi ?? baslikNo, personelAdi, adisyonId, siparisNotu, ct);
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    // Screen failures are collected, not thrown, so remaining sections still
                    // print; cancellation is the one exception that propagates.
                    hatalar.Add(fis.Baslik + " mutfak ekranına gönderilemedi: " + ex.Message);
                }
            }
            if (mod.HasFlag(BolumCiktiModu.Yazici))
            {
                try
                {
                    // With a queue, preparation slips follow the same ordering as other queued
                    // prints; without one the section's printer is called directly.
                    if (_kuyruk is not null) await _kuyruk.HazirlikBasAsync(bolum, fis, ct);
                    else await _saglayici.YaziciGetir(bolum).HazirlikFisiYazdirAsync(fis, ct);
                }
                catch (Exception ex) when (ex is FisYazdirmaException or System.IO.IOException or InvalidOperationException or TimeoutException)
                {
                    // Only printer, I/O, state and timeout errors become messages; any other
                    // exception escapes and stops the remaining sections.
                    hatalar.Add(fis.Baslik + " fişi basılamadı: " + ex.Message);
                }
            }
        }
        return hatalar;
    }
}
