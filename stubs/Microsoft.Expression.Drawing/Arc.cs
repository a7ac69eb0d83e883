// Stand-in for the Blend SDK's Microsoft.Expression.Shapes.Arc: a ring segment from StartAngle to
// EndAngle (degrees, clockwise from 12 o'clock) inside the shape's box, ArcThickness thick (pixels,
// or a fraction of the radius with UnitType.Percent).
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Expression.Media;

namespace Microsoft.Expression.Shapes
{
    public class Arc : Shape
    {
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register(
            nameof(StartAngle), typeof(double), typeof(Arc), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register(
            nameof(EndAngle), typeof(double), typeof(Arc), new FrameworkPropertyMetadata(90.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ArcThicknessProperty = DependencyProperty.Register(
            nameof(ArcThickness), typeof(double), typeof(Arc), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ArcThicknessUnitProperty = DependencyProperty.Register(
            nameof(ArcThicknessUnit), typeof(UnitType), typeof(Arc), new FrameworkPropertyMetadata(UnitType.Pixel, FrameworkPropertyMetadataOptions.AffectsRender));

        public double StartAngle
        {
            get => (double)GetValue(StartAngleProperty);
            set => SetValue(StartAngleProperty, value);
        }

        public double EndAngle
        {
            get => (double)GetValue(EndAngleProperty);
            set => SetValue(EndAngleProperty, value);
        }

        public double ArcThickness
        {
            get => (double)GetValue(ArcThicknessProperty);
            set => SetValue(ArcThicknessProperty, value);
        }

        public UnitType ArcThicknessUnit
        {
            get => (UnitType)GetValue(ArcThicknessUnitProperty);
            set => SetValue(ArcThicknessUnitProperty, value);
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double width = double.IsNaN(Width) ? ActualWidth : Width;
                double height = double.IsNaN(Height) ? ActualHeight : Height;
                double rx = width / 2, ry = height / 2;
                if (rx <= 0 || ry <= 0)
                {
                    return Geometry.Empty;
                }

                double thickness = ArcThicknessUnit == UnitType.Percent ? ArcThickness * Math.Min(rx, ry) : ArcThickness;
                double irx = Math.Max(rx - thickness, 0), iry = Math.Max(ry - thickness, 0);
                double sweep = Math.Min(Math.Abs(EndAngle - StartAngle), 359.999);
                double start = Math.Min(StartAngle, EndAngle);
                Point center = new Point(rx, ry);

                Point OnEllipse(double a, double erx, double ery)
                {
                    double r = a * Math.PI / 180;
                    return new Point(center.X + erx * Math.Sin(r), center.Y - ery * Math.Cos(r));
                }

                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    bool large = sweep > 180;
                    ctx.BeginFigure(OnEllipse(start, rx, ry), true, true);
                    ctx.ArcTo(OnEllipse(start + sweep, rx, ry), new Size(rx, ry), 0, large, SweepDirection.Clockwise, true, false);
                    ctx.LineTo(OnEllipse(start + sweep, irx, iry), true, false);
                    ctx.ArcTo(OnEllipse(start, irx, iry), new Size(irx, iry), 0, large, SweepDirection.Counterclockwise, true, false);
                }
                geometry.Freeze();
                return geometry;
            }
        }
    }
}
