/*
 * Draws the wide fan-curve chart: a filled polygon through four control balls, plus a scrolling
 * trail of live samples with an RPM label. SetSmartBall places the balls, and
 * SetRealBallStartPoint resets the trail that SetRealBallPoint extends. Both write shared point
 * arrays that OnRender paints. Horizontal input scales by 14.27 across a 1452 px edge, and
 * vertical input maps to 315 − v × 3.15.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Cube_Fan
{
    public partial class View_SamrtFAN_Big : UserControl
    {
        /// <summary>
        /// Ring colours from theme resources; among them, only entry 0 is used for a pen, the ball
        /// ring pen.
        /// </summary>
        private SolidColorBrush[] BallColor = new SolidColorBrush[4]
        {
            (SolidColorBrush)new BrushConverter().ConvertFrom((object)"#6680FF"),
            (SolidColorBrush)new BrushConverter().ConvertFrom((object)"#6680FF"),
            (SolidColorBrush)new BrushConverter().ConvertFrom((object)"#6680FF"),
            (SolidColorBrush)new BrushConverter().ConvertFrom((object)"#6680FF")
        };
        /// <summary>
        /// Fill for BallPoint slot i + 1; SetSmartBallColor swaps one entry for a hover shade.
        /// </summary>
        private SolidColorBrush[] BallInsideColor = new SolidColorBrush[4]
        {
            Brushes.White,
            Brushes.White,
            Brushes.White,
            Brushes.White
        };
        private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom((object)"#34A343");
        private Pen Pen_Line_Green;
        private Pen Pen_Line_Green2;
        private Pen Pen_Line_Green3;
        private Pen Pen_Line_White;
        private Point StartBallPoint = new Point(0.0, 0.0);
        /// <summary>
        /// Slot 0 is the left edge, 1–4 are the balls, 5 is the right edge, and 6 and 7 are the
        /// bottom corners; OnRender joins them as one closed shape.
        /// </summary>
        private Point[] BallPoint;
        /// <summary>
        /// Live-sample trail in pixels; entries below PointIndex are drawn, oldest first.
        /// </summary>
        private Point[] RecordPoint = new Point[300];
        private Point[] RecordPoint_Temp = new Point[150];
        /// <summary>
        /// Where the next sample goes; after each append, the newest one sits just below it.
        /// </summary>
        private int PointIndex = 1;

        public View_SamrtFAN_Big()
        {
            this.InitializeComponent();
            this.BallColor[0] = this.TryFindResource((object)"CF_SmartFan_Ball_1") as SolidColorBrush;
            this.BallColor[1] = this.TryFindResource((object)"CF_SmartFan_Ball_2") as SolidColorBrush;
            this.BallColor[2] = this.TryFindResource((object)"CF_SmartFan_Ball_3") as SolidColorBrush;
            this.BallColor[3] = this.TryFindResource((object)"CF_SmartFan_Ball_4") as SolidColorBrush;
            this.GreenColor = this.TryFindResource((object)"CF_SmartFan_CurrentLine") as SolidColorBrush;
            this.BallPoint = new Point[8];
            for (int index = 0; index < this.BallPoint.Length; ++index)
                this.BallPoint[index] = new Point(0.0, 0.0);
            // The corners bracket the plot at x −10 and 1452. SetSmartBall later replaces the y of
            // the top two with the heights of balls 1 and 4.
            this.BallPoint[0] = new Point(-10.0, 0.0);
            this.BallPoint[this.BallPoint.Length - 3] = new Point(1452.0, 0.0);
            this.BallPoint[this.BallPoint.Length - 1] = new Point(-10.0, 320.0);
            this.BallPoint[this.BallPoint.Length - 2] = new Point(1452.0, 320.0);
            this.Pen_Line_Green = new Pen((Brush)this.GreenColor, 4.0);
            this.Pen_Line_Green2 = new Pen((Brush)this.GreenColor, 4.0);
            this.Pen_Line_Green3 = new Pen((Brush)this.BallColor[0], 4.0);
            SolidColorBrush penColor = this.TryFindResource((object)"CF_SmartFan_BallLine") as SolidColorBrush;
            this.Pen_Line_White = new Pen((Brush)penColor, 4.0);
        }

        /// <summary>
        /// Places ball iBall. For example, SetX 50 and SetY 40 give (713.5, 189). Balls 1 and 4
        /// also lift the left and right edges to their height, keeping the fill level out to the
        /// sides.
        /// </summary>
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            this.BallPoint[iBall].X = SetX * 14.27;
            this.BallPoint[iBall].Y = 315.0 - SetY * 3.15;
            if (iBall == 1)
                this.BallPoint[0].Y = this.BallPoint[iBall].Y;
            else if (iBall == 4)
                this.BallPoint[iBall + 1].Y = this.BallPoint[iBall].Y;
            this.InvalidateVisual();
        }

        /// <summary>
        /// Begins a fresh trail: PointIndex is 1 and slots 0 and 1 share the point, so the first
        /// SetRealBallPoint has a segment start.
        /// </summary>
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            this.PointIndex = 1;
            this.RecordPoint[0] = new Point((double)CurTemp * 14.27, 315.0 - (double)CurFanDuty * 3.15);
            this.RecordPoint[1] = this.RecordPoint[0];
            double num1 = this.RecordPoint[0].X - 95.0;
            // Left edge is x − 95, replaced by −20 when negative or 1225 when past 1210. For
            // example, x 713.5 gives 618.5.
            double num2 = num1 < 0.0 ? -20.0 : (num1 > 1210.0 ? 1225.0 : num1);
            double num3 = this.RecordPoint[0].Y - 16.0 - 10.0 - 26.0;
            // The label goes 52 px above the point unless that falls below 36, in which case it
            // goes 26 px beneath. For example, y 0 gives −52, so 26 is used.
            double num4 = num3 < 36.0 ? this.RecordPoint[0].Y + 16.0 + 10.0 : num3;
            this.FanSpeed.Text = CurSpeed.ToString() + " RPM";
            this.Canvas_FanSpeed.Margin = new Thickness(num2, num4, 0.0, 0.0);
            this.Canvas_FanSpeed.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stores the sample at PointIndex, then each older entry copies the next entry's y and
        /// takes its old x minus 14.27. The whole history slides one slot toward 0 per call.
        /// </summary>
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            this.RecordPoint[this.PointIndex] = new Point((double)CurTemp * 14.27, 315.0 - (double)CurFanDuty * 3.15);
            for (int index = 0; index < this.PointIndex; ++index)
            {
                this.RecordPoint[index].X = this.RecordPoint[index + 1].X - 14.27;
                this.RecordPoint[index].Y = this.RecordPoint[index + 1].Y;
            }
            // When full at 299, the newer half (150–299) is moved down to 0–149 and PointIndex is
            // set to 150. This keeps the newest sample at PointIndex − 1.
            if (this.PointIndex < 299)
                ++this.PointIndex;
            else
            {
                Array.Copy((Array)this.RecordPoint, this.RecordPoint_Temp.Length, (Array)this.RecordPoint_Temp, 0, this.RecordPoint_Temp.Length);
                Array.Clear((Array)this.RecordPoint, 0, this.RecordPoint.Length);
                Array.Copy((Array)this.RecordPoint_Temp, (Array)this.RecordPoint, this.RecordPoint_Temp.Length);
                this.PointIndex = this.RecordPoint_Temp.Length;
            }
            // The label tracks the newest sample, using the same placement as
            // SetRealBallStartPoint.
            double num1 = this.RecordPoint[this.PointIndex - 1].X - 95.0;
            double num2 = num1 < 0.0 ? -20.0 : (num1 > 1210.0 ? 1225.0 : num1);
            double num3 = this.RecordPoint[this.PointIndex - 1].Y - 16.0 - 10.0 - 26.0;
            double num4 = num3 < 36.0 ? this.RecordPoint[this.PointIndex - 1].Y + 16.0 + 10.0 : num3;
            this.FanSpeed.Text = CurSpeed.ToString() + " RPM";
            this.Canvas_FanSpeed.Margin = new Thickness(num2, num4, 0.0, 0.0);
            if (this.Canvas_FanSpeed.Visibility == Visibility.Collapsed)
                this.Canvas_FanSpeed.Visibility = Visibility.Visible;
            this.InvalidateVisual();
        }

        /// <summary>
        /// Level counts from 0 for ball slot 1. The matched ball turns #DADEE7 while MouseIn is
        /// true, every other ball resets to white, and an out-of-range Level whitens all four.
        /// </summary>
        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            for (int index = 0; index < 4; ++index)
            {
                if (Level.Equals(index))
                    this.BallInsideColor[index] = !MouseIn ? Brushes.White : (SolidColorBrush)new BrushConverter().ConvertFrom((object)"#DADEE7");
                else
                    this.BallInsideColor[index] = Brushes.White;
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// Layers the filled outline, then the balls, then the trail. Exceptions are swallowed,
        /// which can leave a frame partly painted.
        /// </summary>
        protected override void OnRender(DrawingContext DC)
        {
            if (!this.IsLoaded)
                return;
            try
            {
                StreamGeometry streamGeometry = new StreamGeometry();
                streamGeometry.FillRule = FillRule.Nonzero;
                using (StreamGeometryContext geometryContext = streamGeometry.Open())
                {
                    geometryContext.BeginFigure(this.BallPoint[0], true, true);
                    geometryContext.PolyLineTo((System.Collections.Generic.IList<Point>)((IEnumerable<Point>)this.BallPoint).Skip<Point>(1).ToArray<Point>(), true, false);
                }
                LinearGradientBrush branchOpacityMask = this.TryFindResource((object)"CF_rect_SmartFan_Background_bull") as LinearGradientBrush;
                DC.DrawGeometry((Brush)branchOpacityMask, this.Pen_Line_White, (Geometry)streamGeometry);
                // Reverse order at radius 16 puts lower-numbered balls above higher ones where
                // they overlap.
                for (int index = 4; index > 0; --index)
                    DC.DrawEllipse((Brush)this.BallInsideColor[index - 1], this.Pen_Line_Green3, this.BallPoint[index], 16.0, 16.0);
                // Draws PointIndex − 1 segments, so none appear right after SetRealBallStartPoint.
                for (int index = 0; index < this.PointIndex - 1; ++index)
                {
                    DC.DrawEllipse((Brush)this.GreenColor, this.Pen_Line_Green, this.RecordPoint[index], 0.0, 0.0);
                    DC.DrawLine(this.Pen_Line_Green, this.RecordPoint[index], this.RecordPoint[index + 1]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fetches the theme brushes again and rebuilds each pen, because each pen keeps the brush
        /// it was built with; then redraws.
        /// </summary>
        internal void UpdateBallColor()
        {
            this.BallColor[0] = this.TryFindResource((object)"CF_SmartFan_Ball_1") as SolidColorBrush;
            this.BallColor[1] = this.TryFindResource((object)"CF_SmartFan_Ball_2") as SolidColorBrush;
            this.BallColor[2] = this.TryFindResource((object)"CF_SmartFan_Ball_3") as SolidColorBrush;
            this.BallColor[3] = this.TryFindResource((object)"CF_SmartFan_Ball_4") as SolidColorBrush;
            this.GreenColor = this.TryFindResource((object)"CF_SmartFan_CurrentLine") as SolidColorBrush;
            this.Pen_Line_Green = new Pen((Brush)this.GreenColor, 4.0);
            this.Pen_Line_Green2 = new Pen((Brush)this.GreenColor, 4.0);
            this.Pen_Line_Green3 = new Pen((Brush)this.BallColor[0], 4.0);
            SolidColorBrush penColor = this.TryFindResource((object)"CF_SmartFan_BallLine") as SolidColorBrush;
            this.Pen_Line_White = new Pen((Brush)penColor, 4.0);
            this.InvalidateVisual();
        }
    }
}
