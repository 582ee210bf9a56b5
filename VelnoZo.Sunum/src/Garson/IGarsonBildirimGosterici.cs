namespace VelnoZo.Sunum.Garson;

/// <summary>Garson bildirimini ekranda (köşe bildirimi) gösterir (007 WpfGarsonBildirimGosterici).</summary>
public interface IGarsonBildirimGosterici
{
    void Goster(GarsonBildirimViewModel bildirim, int sureSaniye);
}
