using System.Runtime.Versioning;
using System.Security.Cryptography;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Bulut istemcisi yapılandırması. <see cref="Adres"/> varsayılan olarak bulut sunucusunu gösterir.
/// </summary>
public sealed class BulutIstemciAyarlari
{
    /// <summary>Bulut sunucusunun adresi.</summary>
    public string Adres { get; set; } = "https://api.pos-sunucu.example/";

    /// <summary>Geliştirici ortamında lisans denetimini atlamak için.</summary>
    public bool GelistiriciLisansAtlamasi { get; set; }

    /// <summary>Paketler sayfasının adresi.</summary>
    public string WebSitesi { get; set; } = "https://pos-sunucu.example/paketler";

    /// <summary>
    /// Units are in the names: seconds for the sync intervals, minutes for the license check; 60
    /// and 240 mean one minute and four hours.
    /// </summary>
    public int SenkronAraligiSaniye { get; set; } = 60;
    /// <summary>
    /// Waiter devices sync on a shorter 10-second cycle than the 60-second general interval.
    /// </summary>
    public int GarsonSenkronAraligiSaniye { get; set; } = 10;
    public bool AnlikBildirim { get; set; } = true;
    public int LisansKontrolAraligiDakika { get; set; } = 240;
    public bool GuncellemeDenetimi { get; set; } = true;
}
