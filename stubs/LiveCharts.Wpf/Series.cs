// Stand-in for LiveCharts.Wpf's Series and LineSeries: a series holds its values and fill; the stand-in
// draws nothing (the real library renders the line and area).
using System.Windows;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    public abstract class Series : FrameworkElement
    {
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(
            nameof(Values), typeof(IChartValues), typeof(Series));

        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            nameof(Fill), typeof(Brush), typeof(Series));

        public IChartValues Values
        {
            get { return (IChartValues)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }
    }

    public class LineSeries : Series
    {
    }
}
