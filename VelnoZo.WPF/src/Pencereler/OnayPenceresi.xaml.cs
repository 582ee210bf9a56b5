using System.Windows;

namespace VelnoZo.WPF.Pencereler;

/// <summary>Evet/Hayır sorusu; evet için DialogResult true.</summary>
public partial class OnayPenceresi : Window
{
    /// <param name="tehlikeli">Geri alınamayan işlemde Evet düğmesi hata rengiyle gösterilir.</param>
    public OnayPenceresi(string baslik, string soru, bool tehlikeli = false)
    {
        InitializeComponent();
        Title = baslik;
        BaslikMetni.Text = baslik;
        SoruMetni.Text = soru;
        if (tehlikeli)
            EvetDugmesi.SetResourceReference(BackgroundProperty, "HataFircasi");
    }

    private void Evet_Click(object sender, RoutedEventArgs e) => DialogResult = true;

    private void Hayir_Click(object sender, RoutedEventArgs e) => DialogResult = false;
}
