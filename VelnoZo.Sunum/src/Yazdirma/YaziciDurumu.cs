using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Yazdirma;

/// <summary>
/// Ana ekrandaki küçük yazıcı rozeti. Kuyruktaki bekleyen ve başarısız fiş
/// sayısını gösterir.
/// </summary>
public sealed partial class YaziciDurumu : ObservableObject
{
    /// <summary>
    /// Changing either count also raises change notices for Sorunlu and Metin, which derive from
    /// them.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Sorunlu), nameof(Metin))]
    private int bekleyen;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Sorunlu), nameof(Metin))]
    private int basarisiz;

    [ObservableProperty]
    private string? sonHata;

    public bool Sorunlu => Bekleyen + Basarisiz > 0;

    /// <summary>
    /// With both counts above zero both are shown together; when both are zero the badge reads
    /// ready.
    /// </summary>
    public string Metin => Sorunlu
        ? Basarisiz > 0 && Bekleyen > 0
            ? $"{Basarisiz} basılamadı · {Bekleyen} tekrar denenecek"
            : Basarisiz > 0 ? $"{Basarisiz} fiş basılamadı" : $"{Bekleyen} fiş tekrar denenecek"
        : "Yazıcı hazır";

    /// <summary>Rozetin ait olduğu ekranda işlemlerin listesini açan işlem.</summary>
    public Func<Task>? ListeyiAc { get; set; }

    [RelayCommand]
    private Task Ac() => ListeyiAc?.Invoke() ?? Task.CompletedTask;
}
