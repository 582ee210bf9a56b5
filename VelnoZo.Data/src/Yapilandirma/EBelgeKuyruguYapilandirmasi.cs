/*
 * Configures how EF Core stores the e-document queue. Each row links to one sale, and the error,
 * response and integrator text columns get length caps.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

//  -- e-Belge Entegrator Kuyruğu ----------------------------------------

internal sealed class EBelgeKuyruguYapilandirmasi : IEntityTypeConfiguration<EBelgeKuyrugu>
{
    public void Configure(EntityTypeBuilder<EBelgeKuyrugu> b)
    {
        b.HasOne<Satis>(x => x.Satis).WithMany().HasForeignKey(x => x.SatisId);
        // 1 satışa en fazla 1 kuyruk kaydı: aynı satış için çift belge kesilmesini engeller.
        b.HasIndex(x => x.SatisId).IsUnique();
        // This composite index suits queries that filter queue rows by status and then filter or
        // sort them by creation time.
        b.HasIndex(x => new { x.Durum, x.OlusturmaZamani });
        b.Property(x => x.SonHata).HasMaxLength(500);
        b.Property(x => x.Yanit).HasMaxLength(500);
        b.Property(x => x.Entegrator).HasMaxLength(60);
    }
}
