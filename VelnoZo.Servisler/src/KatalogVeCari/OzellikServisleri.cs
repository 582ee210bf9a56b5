namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>Menüdeki yalın bir özellik satırı (malzeme, ekstra, ölçü, opsiyon...).</summary>
public sealed record OzellikSatiri(Guid? Id, string GrupAdi, string Ad, long EkFiyat, bool Aktif = true)
{
    public bool Malzemesiz { get; init; }

    /// <summary>Ürün+özellik porsiyon katsayısı.</summary>
    public int PorsiyonKatsayisi { get; init; }
}

/// <summary>Bir gruptaki özellik kuralı — "malzemelerden en az X, en çok Y seçilsin".</summary>
public sealed record OzellikGrubuKurali(string GrupAdi, int EnAz, int EnCok)
{
    /// <summary>
    /// A group counts as required exactly when its minimum is above zero; the maximum plays no
    /// part, so EnAz 0 with EnCok 3 is optional.
    /// </summary>
    public bool Zorunlu => EnAz > 0;
}

/// <summary>Ürüne işlenmiş özellik kartı.</summary>
public sealed record OzellikKarti(Guid Id, string GrupAdi, string Ad, long EkFiyat, int SiraNo, bool Aktif)
{
    public bool Malzemesiz { get; init; }

    /// <summary>
    /// Passed with EkFiyat, Malzemesiz and the base price to OzellikKurallari.EtkinEkFiyat; the
    /// surcharge actually charged can differ from EkFiyat.
    /// </summary>
    public int PorsiyonKatsayisi { get; init; }

    /// <summary>Bu satırın gerçek ek tutarı — bkz. <see cref="OzellikKurallari.EtkinEkFiyat"/>.</summary>
    public long EtkinEkFiyat(long tabanFiyat)
        => OzellikKurallari.EtkinEkFiyat(EkFiyat, PorsiyonKatsayisi, Malzemesiz, tabanFiyat);
}

/// <summary>Bir ürünün mevcut özellik menüsü.</summary>
public sealed record UrunOzellikleri(Guid UrunId, string UrunAdi, long SatisFiyati, bool AktifMi, bool ZorunluMu,
    IReadOnlyList<OzellikKarti> Ozellikler)
{
    /// <summary>Grup kuralları; verilmezse boş.</summary>
    public IReadOnlyList<OzellikGrubuKurali> Gruplar { get; init; } = [];
}

/// <summary>Hazır ürün-özellik şablonu.</summary>
public sealed record OzellikSablonKarti(Guid Id, string Ad, IReadOnlyList<OzellikKarti> Ozellikler)
{
    /// <summary>
    /// Returns only the name so a list or combo box bound to templates shows the template name
    /// rather than the record's full text.
    /// </summary>
    public override string ToString() => Ad;

    /// <summary>Şablonun grup kuralları (EnAz/EnCok) da taşınır.</summary>
    public IReadOnlyList<OzellikGrubuKurali> Gruplar { get; init; } = [];
}
