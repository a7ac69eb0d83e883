// Stand-in for LiveCharts.Wpf's Axis, Separator and AxisSection: an axis with its separator step and its
// marked sections, which its chart draws (see Chart.OnRender).
using System.Windows;

namespace LiveCharts.Wpf
{
    public class Axis : FrameworkElement
    {
        public Separator Separator { get; set; } = new Separator();
        public SectionsCollection Sections { get; set; } = new SectionsCollection();
    }

    public class Separator : FrameworkElement
    {
        public double Step { get; set; } = double.NaN;
    }

    public class AxisSection : FrameworkElement
    {
        public double Value { get; set; }
    }
}
