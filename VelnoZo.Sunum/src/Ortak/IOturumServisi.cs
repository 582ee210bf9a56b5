/*
 * Session contract exposing KasaId, a nullable active user and an OturumDegisti event, with calls
 * for kasa assignment, login, logout and KasaOturumu.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.Ortak
{
    public interface IOturumServisi
    {
        Guid KasaId { get; }
        AktifKullanici? Aktif { get; }
        event EventHandler? OturumDegisti;
        void KasaAta(Guid kasaId);

        void GirisYap(AktifKullanici kullanici);

        void CikisYap();

        KasaOturumu KasaOturumu();
    }
}
