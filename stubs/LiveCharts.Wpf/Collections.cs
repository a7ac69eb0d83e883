// Stand-in for LiveCharts' SeriesCollection, AxesCollection and SectionsCollection: the lists a chart's
// XAML fills with its series, axes and axis sections.
using System.Collections.ObjectModel;
using LiveCharts.Wpf;

namespace LiveCharts
{
    public class SeriesCollection : ObservableCollection<Series>
    {
    }
}

namespace LiveCharts.Wpf
{
    public class AxesCollection : ObservableCollection<Axis>
    {
    }

    public class SectionsCollection : ObservableCollection<AxisSection>
    {
    }
}
