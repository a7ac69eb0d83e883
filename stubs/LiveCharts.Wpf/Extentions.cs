// Stand-in for LiveCharts.Wpf.Extentions.ConvertToChartValues: maps a point on the chart control to chart
// values. With no rendered margins the plot area is the whole control and each axis spans the range of
// the series' points (top of the control = largest Y).
using System.Linq;
using System.Windows;
using LiveCharts.Defaults;

namespace LiveCharts.Wpf
{
    public static class Extentions
    {
        public static Point ConvertToChartValues(this Chart chart, Point screenPoint, int axisX = 0, int axisY = 0)
        {
            ObservablePoint[] points = chart.Series.Where(s => s.Values != null).SelectMany(s => s.Values.OfType<ObservablePoint>()).ToArray();
            if (points.Length == 0 || chart.ActualWidth <= 0 || chart.ActualHeight <= 0)
                return new Point(0, 0);
            double minX = points.Min(p => p.X), maxX = points.Max(p => p.X);
            double minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
            return new Point(
                minX + (maxX - minX) * screenPoint.X / chart.ActualWidth,
                maxY - (maxY - minY) * screenPoint.Y / chart.ActualHeight);
        }
    }
}
