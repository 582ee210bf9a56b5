using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace VelnoZo.Servisler.Ortak;

/// <summary>
/// Servisin tekrar deneme (transaction) deseni. Arama-sonra-ekle akışlarında
/// iki eşzamanlı istek yinelenen kayıt yaratmasın diye: kayıt hatasında
/// ChangeTracker dökülür, önce biten işlem aranır, bulunamazsa bütün
/// transaction yeniden çalışır.
/// </summary>
internal static class AtomikIslem
{
    /// <summary>
    /// Counts whole attempts, including the first; after the third failure the exception reaches
    /// the caller.
    /// </summary>
    public const int AzamiDeneme = 3;

    public static async Task<T> CalistirAsync<T>(
        PosDbContext db,
        Func<CancellationToken, Task<T?>> mevcutSonucuGetir,
        Func<CancellationToken, Task<T>> isle,
        CancellationToken ct)
        where T : class
    {
        // Ends only by returning a result or by rethrowing once the attempt count reaches
        // AzamiDeneme.
        for (int deneme = 1; ; deneme++)
        {
            try
            {
                // The execution strategy may re-run TekDenemeAsync itself, so that body clears
                // tracking and checks for an existing result on every run.
                IExecutionStrategy strateji = db.Database.CreateExecutionStrategy();
                return await strateji.ExecuteAsync(() => TekDenemeAsync(db, mevcutSonucuGetir, isle, ct));
            }
            catch (DbUpdateConcurrencyException)
                when (deneme < AzamiDeneme)
            {
                // Çakışmada bütün deneme baştan çalışır.
            }
            catch (DbUpdateException)
            {
                // Kayıt başka bir istekte tamamlanmış olabilir: izlemeyi döküp
                // mevcut sonucu arıyoruz.
                ((DbContext)db).ChangeTracker.Clear();
                // A save failure after a parallel request finished is treated as success if the
                // lookup now finds that request's record, so no duplicate is written.
                T? yenidenSonuc = await mevcutSonucuGetir(ct);
                if (yenidenSonuc is not null) return yenidenSonuc;
                // On attempts one and two the loop retries even when no existing result is found;
                // on the third the original exception is rethrown.
                if (deneme >= AzamiDeneme) throw;
            }
        }
    }

    /// <summary>
    /// Tek bir atomik denemenin gövdesi. Stratejili çağıranda her denemede
    /// yeniden çalışır; başta izleme temizlenir.
    /// </summary>
    private static async Task<T> TekDenemeAsync<T>(
        PosDbContext db,
        Func<CancellationToken, Task<T?>> mevcutSonucuGetir,
        Func<CancellationToken, Task<T>> isle,
        CancellationToken ct)
        where T : class
    {
        ((DbContext)db).ChangeTracker.Clear();

        // İşlem daha önce tamamlanmışsa onun sonucu döner.
        T? mevcutSonuc = await mevcutSonucuGetir(ct);
        // A record written by an earlier run is returned without opening a transaction.
        if (mevcutSonuc is not null)
        {
            return mevcutSonuc;
        }

        bool tamamlandi = false;
        // The transaction is disposed on every exit; if it was not committed, disposing it rolls
        // it back.
        await using var tx = await db.Database.BeginTransactionAsync(ct);
        try
        {
            T sonuc = await isle(ct);
            await tx.CommitAsync(ct);
            // Set only after the commit succeeds, so the finally block clears tracking when isle
            // or the commit throws.
            tamamlandi = true;
            return sonuc;
        }
        finally
        {
            // Başarısız her çıkışta izleme temizlenir; kalıcı durum yalnız veritabanındadır.
            if (!tamamlandi)
                ((DbContext)db).ChangeTracker.Clear();
        }
    }
}
