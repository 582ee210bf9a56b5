/*
 * Values start at 1, so a default of zero matches no named member.
 */
namespace VelnoZo.BulutIstemci;

public enum GarsonBildirimTuru { Siparis = 1, Odeme = 2, GarsonCagrisi = 3, HesapIstegi = 4, PlatformSiparisi = 5 }
