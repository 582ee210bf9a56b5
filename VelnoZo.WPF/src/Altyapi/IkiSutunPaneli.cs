/*
 * Lays out the first two children side by side, as a stretching left column and a right column of
 * fixed or natural width, and switches to a vertical stack when the left column would be narrower
 * than SolEnAz. MeasureOverride computes the right column width once into _sag, and
 * ArrangeOverride reuses it, so arrange depends on a measure pass having run first. In both
 * layouts, any third and later children go below at full width, separated by Aralik. YanYana
 * records which layout the last arrange chose.
 */
using System.Windows;
using System.Windows.Controls;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Sol genişleyen bir alan ile sabit genişlikte bir sağ panel yan yana dizilir.
/// Sol alan en az <see cref="SolEnAz"/> genişliğe sığmazsa çocuklar alt alta dizilir.
/// </summary>
public class IkiSutunPaneli : Panel
{
    /// <summary>
    /// The default right column width is 340, and AffectsMeasure re-runs measure on any change,
    /// which also recomputes _sag.
    /// </summary>
    public static readonly DependencyProperty SagGenislikProperty =
        DependencyProperty.Register(nameof(SagGenislik), typeof(double), typeof(IkiSutunPaneli),
            new FrameworkPropertyMetadata(340d, FrameworkPropertyMetadataOptions.AffectsMeasure));

    /// <summary>
    /// Sets the gap between the two columns and also between stacked rows; the default is 20.
    /// </summary>
    public static readonly DependencyProperty AralikProperty =
        DependencyProperty.Register(nameof(Aralik), typeof(double), typeof(IkiSutunPaneli),
            new FrameworkPropertyMetadata(20d, FrameworkPropertyMetadataOptions.AffectsMeasure));

    /// <summary>
    /// Sets the minimum left width needed to stay side by side, with a default of 440. For example,
    /// at a width of 800 with SagGenislik 340 and Aralik 20, the left column gets 800 - 340 - 20 =
    /// 440, which meets the minimum, so the columns sit side by side; at 799 the panel stacks
    /// instead.
    /// </summary>
    public static readonly DependencyProperty SolEnAzProperty =
        DependencyProperty.Register(nameof(SolEnAz), typeof(double), typeof(IkiSutunPaneli),
            new FrameworkPropertyMetadata(440d, FrameworkPropertyMetadataOptions.AffectsMeasure));

    /// <summary>NaN ise sağ panelin genişliği ikinci çocuğun doğal boyundan alınır.</summary>
    public double SagGenislik
    {
        get => (double)GetValue(SagGenislikProperty);
        set => SetValue(SagGenislikProperty, value);
    }

    public double Aralik
    {
        get => (double)GetValue(AralikProperty);
        set => SetValue(AralikProperty, value);
    }

    public double SolEnAz
    {
        get => (double)GetValue(SolEnAzProperty);
        set => SetValue(SolEnAzProperty, value);
    }

    /// <summary>Son dizilimde sağ panelin yanına oturduğu bilgisi.</summary>
    public bool YanYana { get; private set; }

    /// <summary>
    /// Holds the right column width cached by MeasureOverride and read later by YanYanaSigar and
    /// ArrangeOverride.
    /// </summary>
    private double _sag;

    /// <summary>
    /// Returns SagGenislik when it is set; otherwise it measures the second child with unbounded
    /// space and uses its desired width, or returns 0 when there is no second child.
    /// </summary>
    private double SagSutun()
    {
        if (!double.IsNaN(SagGenislik)) return SagGenislik;
        if (InternalChildren.Count < 2) return 0;
        InternalChildren[1].Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        return InternalChildren[1].DesiredSize.Width;
    }

    /// <summary>
    /// An unbounded width always fits; otherwise the width left after the right column and the gap
    /// must reach SolEnAz. This relies on _sag already being set.
    /// </summary>
    private bool YanYanaSigar(double genislik)
        => double.IsInfinity(genislik) || genislik - _sag - Aralik >= SolEnAz;

    protected override Size MeasureOverride(Size kisit)
    {
        _sag = SagSutun();

        if (YanYanaSigar(kisit.Width) && InternalChildren.Count >= 2)
        {
            // When the width is unbounded, the left child is measured unbounded too, and the
            // reported total width becomes its desired width plus the gap plus the right column.
            double solGenislik = double.IsInfinity(kisit.Width)
                ? double.PositiveInfinity : kisit.Width - _sag - Aralik;
            UIElement sol = InternalChildren[0];
            UIElement sag = InternalChildren[1];

            sol.Measure(new Size(solGenislik, kisit.Height));
            sag.Measure(new Size(_sag, kisit.Height));
            // The row height is the taller of the two columns, and arrange uses the same maximum
            // so both columns share one row height.
            double yukseklik = Math.Max(sol.DesiredSize.Height, sag.DesiredSize.Height);

            // Üçüncü ve sonraki çocuklar iki sütunun altına, tam genişlikte dizilir.
            for (int i = 2; i < InternalChildren.Count; i++)
            {
                InternalChildren[i].Measure(new Size(kisit.Width, double.PositiveInfinity));
                yukseklik += Aralik + InternalChildren[i].DesiredSize.Height;
            }

            double toplamGenislik = double.IsInfinity(kisit.Width)
                ? sol.DesiredSize.Width + Aralik + _sag : kisit.Width;
            return new Size(toplamGenislik, yukseklik);
        }

        // Tek sütun: çocukların birbiri ardına dizildiği yığın.
        double yuk = 0, en = 0;
        bool ilk = true;
        foreach (UIElement ocuk in InternalChildren)
        {
            ocuk.Measure(new Size(kisit.Width, double.PositiveInfinity));
            // Children with zero desired height add neither height nor a gap, so hidden children
            // do not leave doubled gaps.
            if (ocuk.DesiredSize.Height <= 0) continue;
            yuk += (ilk ? 0 : Aralik) + ocuk.DesiredSize.Height;
            en = Math.Max(en, ocuk.DesiredSize.Width);
            ilk = false;
        }
        // Under a finite constraint the panel claims the full width; when unbounded, it reports
        // the widest child.
        return new Size(double.IsInfinity(kisit.Width) ? en : kisit.Width, yuk);
    }

    protected override Size ArrangeOverride(Size son)
    {
        // The layout is decided again against the final arrange width, using the _sag stored by
        // the last measure.
        YanYana = YanYanaSigar(son.Width) && InternalChildren.Count >= 2;

        if (YanYana)
        {
            double solGenislik = son.Width - _sag - Aralik;
            UIElement sol = InternalChildren[0];
            UIElement sag = InternalChildren[1];

            double yukseklik = Math.Max(sol.DesiredSize.Height, sag.DesiredSize.Height);
            // The left child gets what remains after the right column and the gap, clamped at
            // zero, and the right child is pinned to the right edge.
            sol.Arrange(new Rect(0, 0, Math.Max(0, solGenislik), yukseklik));
            sag.Arrange(new Rect(son.Width - _sag, 0, _sag, yukseklik));

            // Üçüncü ve sonraki çocuklar yan yana düzenin altına, tam genişlikte yerleşir.
            double y = yukseklik;
            for (int i = 2; i < InternalChildren.Count; i++)
            {
                y += Aralik;
                InternalChildren[i].Arrange(
                    new Rect(0, y, son.Width, InternalChildren[i].DesiredSize.Height));
                y += InternalChildren[i].DesiredSize.Height;
            }
            return son;
        }

        double konum = 0;
        bool ilk = true;
        foreach (UIElement ocuk in InternalChildren)
        {
            if (ocuk.DesiredSize.Height <= 0)
            {
                // Zero-height children are still arranged, with no height, so they get a layout
                // pass without taking space or a gap.
                ocuk.Arrange(new Rect(0, konum, son.Width, 0));
                continue;
            }
            if (!ilk) konum += Aralik;
            ocuk.Arrange(new Rect(0, konum, son.Width, ocuk.DesiredSize.Height));
            konum += ocuk.DesiredSize.Height;
            ilk = false;
        }
        return son;
    }
}
