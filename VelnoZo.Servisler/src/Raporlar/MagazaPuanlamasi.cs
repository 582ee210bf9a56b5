using System.Collections.Generic;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>Bir puan kalemi (puanı, azamisi, açıklaması).</summary>
public sealed record PuanKalemi(string Ad, int Puan, int Azami, string Aciklama, string Oneri);

/// <summary>Mağaza puanı sonucu: 0–100 toplam ve dağılım.</summary>
public sealed record MagazaPuani(int Toplam, IReadOnlyList<PuanKalemi> Kalemler)
{
    /// <summary>
    /// Bands are checked from the top, so 85 and above is "Mükemmel", 70–84 "İyi", 50–69
    /// "Gelişmeli", and below 50 "Dikkat gerekiyor".
    /// </summary>
    public string Seviye => Toplam >= 85 ? "Mükemmel" : Toplam >= 70 ? "İyi" : Toplam >= 50 ? "Gelişmeli" : "Dikkat gerekiyor";
}
