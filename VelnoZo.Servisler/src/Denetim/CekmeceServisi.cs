using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;

namespace VelnoZo.Servisler.Denetim;

/// <summary>Çekmece işlemi reddedildiğinde fırlatılır; <see cref="YetkiYok"/>
/// yetki eksikliğinden kaynaklandığını belirtir.</summary>
public sealed class CekmeceIslemException : Exception
{
    public CekmeceIslemException(string mesaj, bool yetkiYok) : base(mesaj) => YetkiYok = yetkiYok;
    public bool YetkiYok { get; }
}

/// <summary>Çekmecenin satış dışında açılmasını denetim kaydı olarak tutar.</summary>
public sealed class CekmeceServisi
{
    private PosDbContext _db;
    /// <summary>Satışsız çekmece açma denetim kayıtlarının varlık türü
    /// (bkz. <see cref="CekmeceServisi.SatissizAcmaKaydetAsync(Guid,Guid?,Guid?,string?,CancellationToken)"/>).</summary>
    public const string SatissizVarlikTuru = "CekmeceSatissiz";

    public CekmeceServisi(PosDbContext db)
    {
        this._db = db;
    }

    /// <summary>Çekmece satışsız açıldı — iz Denetim'de kalır; yetkisiz
    /// personelden yönetici onayı istenir.</summary>
    public async Task SatissizAcmaKaydetAsync(
        Guid personelId, Guid? onaylayanId, Guid? kasaId,
        string? sebep, CancellationToken ct = default)
    {
        // The check is made against Yetki.AyarYonetimi; when it fails, the error comes back as
        // a CekmeceIslemException whose YetkiYok flag is set from the first argument of the
        // factory.
        var (kasiyer, onaylayan) = await PersonelYetkileri.DogrulaAsync(
            this._db, personelId, onaylayanId,
            Yetki.AyarYonetimi, "Çekmece açma yetkiniz yok. Yönetici onayı gerekli.",
            (yetki, mesaj) => new CekmeceIslemException(mesaj, yetki), ct);
        // Whitespace-only reasons are stored as no reason; otherwise the trimmed text is cut to at
        // most 200 characters, e.g. 250 characters become 200.
        var aciklama = string.IsNullOrWhiteSpace(sebep) ? null : sebep.Trim().Substring(0, Math.Min(200, sebep.Trim().Length));
        this._db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.CekmeceAcma,
            PersonelId = kasiyer.Id,
            OnaylayanPersonelId = onaylayan,
            KasaId = kasaId,
            VarlikTuru = CekmeceServisi.SatissizVarlikTuru,
            Aciklama = "Çekmece açıldı (satışsız)" + (aciklama is null ? string.Empty : " — " + aciklama)
        });
        // Nothing is written if the permission check throws, so an opening that is refused leaves
        // no audit record.
        await this._db.SaveChangesAsync(ct);
    }
}
