// Stand-in for LiveCharts.Wpf's Series and LineSeries: a series holds its values and fill, and its
// chart draws them (see Chart.OnRender). A change of its values, their list, its fill or its
// visibility redraws the chart.
using System.Collections.Specialized;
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

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ValuesProperty)
            {
                if (e.OldValue is INotifyCollectionChanged oldValues)
                    oldValues.CollectionChanged -= Values_CollectionChanged;
                if (e.NewValue is INotifyCollectionChanged newValues)
                    newValues.CollectionChanged += Values_CollectionChanged;
            }
            if (e.Property == ValuesProperty || e.Property == FillProperty || e.Property == VisibilityProperty)
                (Parent as UIElement)?.InvalidateVisual();
        }

        private void Values_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            (Parent as UIElement)?.InvalidateVisual();
        }
    }

    public class LineSeries : Series
    {
    }
}
