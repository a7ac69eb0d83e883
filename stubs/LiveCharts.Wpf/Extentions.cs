// Stand-in for LiveCharts.Wpf.Extentions.ConvertToChartValues: maps a point on the chart control to chart
// values, on the plot area and ranges the chart draws with (the whole control; the ranges of the visible
// series' points, top of the control = largest Y).
using System.Windows;

namespace LiveCharts.Wpf
{
    public static class Extentions
    {
        public static Point ConvertToChartValues(this Chart chart, Point screenPoint, int axisX = 0, int axisY = 0)
        {
            double minX, maxX, minY, maxY;
            if (!chart.TryGetRange(out minX, out maxX, out minY, out maxY))
                return new Point(0, 0);
            return new Point(
                minX + (maxX - minX) * screenPoint.X / chart.ActualWidth,
                maxY - (maxY - minY) * screenPoint.Y / chart.ActualHeight);
        }
    }
}
