/*
 * Provides recording implementations of the presentation-layer interfaces, plus SunumOrtami, which
 * builds the seeded SQLite database and the sessions the presentation tests share. Each
 * implementation answers from a queue or property the test sets beforehand, and appends what it
 * was asked to a list the test asserts on. Answers taken from a queue become null once the queue
 * is empty.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Sunum.Iadeler;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Oturum;
using VelnoZo.Sunum.UrunArama;
using VelnoZo.Servisler.Oturum;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Tests.Sunum;

/// <summary>Kayıt tutan sahte pencereler (007'nin WPF uygulamalarının yerine).</summary>
internal sealed class SahteDiyalog : IDiyalogServisi
{
    /// <summary>
    /// Answers to MetinIsteAsync in FIFO order. When the queue is empty the prompt returns null.
    /// </summary>
    public Queue<string?> Metinler { get; } = new();
    public bool OnayCevabi { get; set; } = true;
    /// <summary>
    /// Kayit gets the titles of info, confirm, text and report windows. Hatalar gets the messages
    /// of error windows, not their titles.
    /// </summary>
    public List<string> Kayit { get; } = [];
    public List<string> Hatalar { get; } = [];

    public Task BilgiGosterAsync(string baslik, string mesaj) { Kayit.Add(baslik); return Task.CompletedTask; }
    public Task HataGosterAsync(string baslik, string mesaj) { Hatalar.Add(mesaj); return Task.CompletedTask; }
    /// <summary>
    /// OnayCevabi is true by default, so every confirmation is accepted unless a test sets it to
    /// false.
    /// </summary>
    public Task<bool> OnaylaAsync(string baslik, string soru) { Kayit.Add(baslik); return Task.FromResult(OnayCevabi); }
    public Task<string?> MetinIsteAsync(string baslik, string etiket, string? varsayilan = null)
    { Kayit.Add(baslik); return Task.FromResult(Metinler.Count > 0 ? Metinler.Dequeue() : null); }
    public Task<string?> SecimIsteAsync(string baslik, string etiket, IReadOnlyList<string> secenekler, bool serbestMetin = true)
        => Task.FromResult(secenekler.FirstOrDefault());
    public Task UrunAramaGosterAsync(UrunAramaViewModel vm) => Task.CompletedTask;
    public Func<IadeViewModel, Task>? Iade { get; set; }
    /// <summary>
    /// If no Iade handler is set, the return screen completes at once.
    /// </summary>
    public Task IadeEkraniGosterAsync(IadeViewModel vm) => Iade?.Invoke(vm) ?? Task.CompletedTask;
    public Task RaporGosterAsync(string baslik, IReadOnlyList<string> satirlar) { Kayit.Add(baslik); return Task.CompletedTask; }
}

internal sealed class SahteGezinme : IGezinmeServisi
{
    public List<Ekran> Gidilen { get; } = [];
    /// <summary>
    /// Counts logout requests. Only this class changes the count.
    /// </summary>
    public int Cikis { get; private set; }
    public Task GitAsync(Ekran ekran) { Gidilen.Add(ekran); return Task.CompletedTask; }
    public Task CikisYapAsync() { Cikis++; return Task.CompletedTask; }
}

/// <summary>Sıradaki PIN girişlerini döndürür; sıra bitince iptal (null).</summary>
internal sealed class SahtePinDiyalogu : IPinGirisDiyalogu
{
    public Queue<PinGirisi> Girisler { get; } = new();
    public List<string?> Hatalar { get; } = [];
    public Task<PinGirisi?> PinIsteAsync(string baslik, string aciklama, string? hata = null)
    {
        // Records the error text shown with each prompt, including null when none was passed. This
        // lets a test see which attempt was shown an error.
        Hatalar.Add(hata);
        return Task.FromResult(Girisler.Count > 0 ? Girisler.Dequeue() : null);
    }
}

internal sealed class SahteYazici : IFisYazici
{
    public List<FisVerisi> Fisler { get; } = [];
    public List<HazirlikFisi> Hazirliklar { get; } = [];
    /// <summary>
    /// Counts cash-drawer openings.
    /// </summary>
    public int Cekmece { get; private set; }
    /// <summary>Doluyken yazıcı kapalı gibi hata verir.</summary>
    public string? Hata { get; set; }
    public Task YazdirAsync(FisVerisi fis, CancellationToken ct = default)
    {
        // With Hata set, printing throws before anything is recorded, so Fisler holds only
        // receipts that printed. Preparation slips and the drawer ignore Hata.
        if (Hata is not null) throw new FisYazdirmaException(Hata);
        Fisler.Add(fis);
        return Task.CompletedTask;
    }
    public Task CekmeceAcAsync(CancellationToken ct = default) { Cekmece++; return Task.CompletedTask; }
    public Task HazirlikFisiYazdirAsync(HazirlikFisi fis, CancellationToken ct = default) { Hazirliklar.Add(fis); return Task.CompletedTask; }
}

/// <summary>Onayı <see cref="Onaylayan"/> yöneticiyle verir (null: onay yok).</summary>
internal sealed class SahteOnay(Guid? onaylayan = null) : IYoneticiOnayiSaglayici
{
    /// <summary>
    /// Can be changed during a test. A null value means every approval request is refused, and each
    /// requested permission is still recorded in Istenen.
    /// </summary>
    public Guid? Onaylayan { get; set; } = onaylayan;
    public List<Yetki> Istenen { get; } = [];
    public Task<Guid?> OnayIsteAsync(string neden, Yetki gerekenYetki, CancellationToken ct = default)
    { Istenen.Add(gerekenYetki); return Task.FromResult(Onaylayan); }
}

internal sealed class HemenDagitici : IArayuzDagitici
{
    /// <summary>
    /// Runs the work at once and blocks the caller until it finishes, so the UI work is done when
    /// Calistir returns.
    /// </summary>
    public void Calistir(Func<Task> islem) => islem().GetAwaiter().GetResult();
}

/// <summary>Program gibi: ilk kurulum verileri ve varsayılan PIN'ler (101/1234 kasiyer, 900/9000 yönetici).</summary>
internal static class SunumOrtami
{
    /// <summary>
    /// Seed data is loaded before the default PINs are assigned, so each test starts from the same
    /// first-run state with 101/1234 and 900/9000.
    /// </summary>
    public static async Task<TestVeritabani> KurAsync()
    {
        var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        await BaslangicVerileri.YukleAsync(db);
        await BaslangicVerileri.VarsayilanPinleriAtaAsync(db);
        return tv;
    }

    /// <summary>Kasası atanmış, henüz kimsenin girmediği oturum.</summary>
    public static async Task<OturumServisi> OturumAsync(TestVeritabani tv)
    {
        await using var db = tv.Ac();
        var oturum = new OturumServisi();
        // Assigns the first register id the query returns. No user is logged in yet.
        oturum.KasaAta(await db.Kasalar.Select(k => k.Id).FirstAsync());
        return oturum;
    }

    /// <summary>Kasası atanmış, <paramref name="kod"/> ile giriş yapılmış oturum (GirisViewModel'in sonu gibi).</summary>
    public static async Task<OturumServisi> GirisAsync(TestVeritabani tv, string kod, string pin)
    {
        var oturum = await OturumAsync(tv);
        var kimlik = new KimlikDogrulama(tv.Fabrika, new GirisKilitTakibi(TimeProvider.System), oturum);
        // Uses the null-forgiving operator, so this helper assumes the code and PIN succeed.
        oturum.GirisYap(GirisBilgisiDonusumu.AktifKullaniciya((await kimlik.GirisAsync(kod, pin)).Kullanici!));
        return oturum;
    }

    public static async Task<Guid> PersonelIdAsync(TestVeritabani tv, string kod)
    {
        await using var db = tv.Ac();
        // SingleAsync throws if no staff member has the code or if more than one has it.
        return await db.Personeller.Where(p => p.KullaniciKodu == kod).Select(p => p.Id).SingleAsync();
    }
}
