using System;
using System.Collections.Generic;
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>Bir şablona bağlı ürün ve kategori listesi.</summary>
public sealed record SablonAtamaOzeti(
    Guid SablonId,
    IReadOnlyList<AtanmisUrun> Urunler,
    IReadOnlyList<BagliKategori> Kategoriler);
