// Stand-in for LiveCharts.Wpf's CartesianChart: a control holding its series and axes, drawn in
// OnRender. The plot area is the whole control; the X and Y ranges span the points of the visible
// series. It draws the X axes' separators (a line at each multiple of a set Step) and sections (a
// line at each Value), the Y axes' likewise, then each visible series: its area down to the bottom
// in its Fill, when it has one, and its line. Its series are its logical children, so they take the
// chart's DataContext for their Values bindings; a change of their values, fill or visibility
// redraws it, and steps and sections are read when it draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using LiveCharts.Defaults;

namespace LiveCharts.Wpf
{
    public abstract class Chart : Control
    {
        private static readonly Brush DefaultStroke = Brushes.SteelBlue;
        private static readonly Pen SeparatorPen = Frozen(new Pen(Brushes.LightGray, 1));
        private static readonly Pen SectionPen = Frozen(new Pen(Brushes.Gray, 1) { DashStyle = DashStyles.Dash });

        private static Pen Frozen(Pen pen)
        {
            pen.Freeze();
            return pen;
        }

        protected Chart()
        {
            Series.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (Series series in e.NewItems)
                        AddLogicalChild(series);
                }
                InvalidateVisual();
            };
        }

        public SeriesCollection Series { get; } = new SeriesCollection();
        public AxesCollection AxisX { get; } = new AxesCollection();
        public AxesCollection AxisY { get; } = new AxesCollection();

        protected override IEnumerator LogicalChildren => Series.GetEnumerator();

        private IEnumerable<ObservablePoint[]> VisiblePoints()
        {
            return Series.Where(s => s.Visibility == Visibility.Visible && s.Values != null)
                         .Select(s => s.Values.OfType<ObservablePoint>().ToArray());
        }

        /// <summary>
        /// The ranges the plot area spans: those of the visible series' points (a range of one value
        /// is widened by 1); false when there is no point or no area.
        /// </summary>
        internal bool TryGetRange(out double minX, out double maxX, out double minY, out double maxY)
        {
            ObservablePoint[] points = VisiblePoints().SelectMany(p => p).ToArray();
            minX = maxX = minY = maxY = 0;
            if (points.Length == 0 || ActualWidth <= 0 || ActualHeight <= 0)
                return false;
            minX = points.Min(p => p.X);
            maxX = points.Max(p => p.X);
            minY = points.Min(p => p.Y);
            maxY = points.Max(p => p.Y);
            if (maxX == minX)
                maxX = minX + 1;
            if (maxY == minY)
                maxY = minY + 1;
            return true;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            Rect area = new Rect(0, 0, ActualWidth, ActualHeight);
            // A transparent ground makes the whole plot area take the mouse.
            dc.DrawRectangle(Brushes.Transparent, null, area);
            double minX, maxX, minY, maxY;
            if (!TryGetRange(out minX, out maxX, out minY, out maxY))
                return;
            Func<double, double> toX = x => area.Width * (x - minX) / (maxX - minX);
            Func<double, double> toY = y => area.Height * (maxY - y) / (maxY - minY);

            dc.PushClip(new RectangleGeometry(area));
            foreach (Axis axis in AxisX)
                DrawAxis(dc, axis, minX, maxX, v => new Point(toX(v), 0), v => new Point(toX(v), area.Height));
            foreach (Axis axis in AxisY)
                DrawAxis(dc, axis, minY, maxY, v => new Point(0, toY(v)), v => new Point(area.Width, toY(v)));

            foreach (Series series in Series.Where(s => s.Visibility == Visibility.Visible && s.Values != null))
            {
                Point[] line = series.Values.OfType<ObservablePoint>().Select(p => new Point(toX(p.X), toY(p.Y))).ToArray();
                if (line.Length == 0)
                    continue;
                if (series.Fill != null)
                {
                    Point[] outline = new[] { new Point(line[0].X, area.Height) }.Concat(line).Concat(new[] { new Point(line[line.Length - 1].X, area.Height) }).ToArray();
                    dc.DrawGeometry(series.Fill, null, Figure(outline, true));
                }
                SolidColorBrush fill = series.Fill as SolidColorBrush;
                Pen pen = new Pen(fill != null ? new SolidColorBrush(fill.Color) : DefaultStroke, 1.5);
                dc.DrawGeometry(null, pen, Figure(line, false));
            }
            dc.Pop();
        }

        private static void DrawAxis(DrawingContext dc, Axis axis, double min, double max, Func<double, Point> from, Func<double, Point> to)
        {
            double step = axis.Separator?.Step ?? double.NaN;
            if (step > 0)
            {
                for (double v = Math.Ceiling(min / step) * step; v <= max; v += step)
                    dc.DrawLine(SeparatorPen, from(v), to(v));
            }
            foreach (AxisSection section in axis.Sections)
                dc.DrawLine(SectionPen, from(section.Value), to(section.Value));
        }

        private static StreamGeometry Figure(Point[] points, bool closed)
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(points[0], closed, closed);
                context.PolyLineTo(points.Skip(1).ToList(), true, false);
            }
            geometry.Freeze();
            return geometry;
        }
    }

    [ContentProperty(nameof(Series))]
    public class CartesianChart : Chart
    {
    }
}
