// Stand-in for LiveCharts.Defaults.ObservablePoint: one point of a series, in chart values.
namespace LiveCharts.Defaults
{
    public class ObservablePoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
