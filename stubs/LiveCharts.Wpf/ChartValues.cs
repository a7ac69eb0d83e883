// Stand-in for LiveCharts' ChartValues<T> and IChartValues: the observable list of points a series plots.
using System.Collections;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    public interface IChartValues : IList
    {
    }

    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
    }
}
