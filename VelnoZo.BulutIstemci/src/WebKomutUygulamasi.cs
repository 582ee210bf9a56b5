/*
 * Pairs a WebKomutSonucuDto result with a GarsonBildirimi that may be null.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

internal sealed record WebKomutUygulamasi(
    WebKomutSonucuDto Sonuc, GarsonBildirimi? Bildirim);
