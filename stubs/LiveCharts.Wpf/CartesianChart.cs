// Stand-in for LiveCharts.Wpf's CartesianChart: a control holding its series and axes. The real one renders
// them; this one renders nothing, and the plot area is the whole control. Its series are its logical
// children, so they take the chart's DataContext for their Values bindings.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Markup;

namespace LiveCharts.Wpf
{
    public abstract class Chart : Control
    {
        protected Chart()
        {
            Series.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (Series series in e.NewItems)
                        AddLogicalChild(series);
                }
            };
        }

        public SeriesCollection Series { get; } = new SeriesCollection();
        public AxesCollection AxisX { get; } = new AxesCollection();
        public AxesCollection AxisY { get; } = new AxesCollection();

        protected override IEnumerator LogicalChildren => Series.GetEnumerator();
    }

    [ContentProperty(nameof(Series))]
    public class CartesianChart : Chart
    {
    }
}
