/*
 * Draws a fan curve chart by hand in OnRender. A closed, filled polygon runs through eight
 * vertices, four of which are drawn as balls that SetSmartBall places. A trail of live readings is
 * recorded by SetRealBallStartPoint and SetRealBallPoint, and an RPM label follows the newest
 * reading. Each setter turns input units into pixels at 4.18 px per X unit, with Y = 315 − 3.15 ×
 * value so that larger values sit higher, and then requests a repaint. SetRealBallStartPoint
 * resets the trail and is meant to run before the stream of SetRealBallPoint calls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Cube_Fan
{
    /// <summary>
    /// View_SamrtFAN_Silent.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN_Silent : UserControl
    {
        Pen Pen_Line_Green, Pen_Line_Green2, Pen_Line_Green3, Pen_Line_White;
        /// <summary>
        /// All entries are transparent, so Pen_Line_Green3, built from the first one, gives the
        /// balls no visible outline.
        /// </summary>
        SolidColorBrush[] BallColor = new SolidColorBrush[] { Brushes.Transparent, Brushes.Transparent, Brushes.Transparent, Brushes.Transparent };
        /// <summary>
        /// Placeholder fills that the constructor replaces with themed resources.
        /// </summary>
        SolidColorBrush[] BallInsideColor = new SolidColorBrush[] { (SolidColorBrush)new BrushConverter().ConvertFrom("#6680FF"), (SolidColorBrush)new BrushConverter().ConvertFrom("#6680FF"), (SolidColorBrush)new BrushConverter().ConvertFrom("#6680FF"), (SolidColorBrush)new BrushConverter().ConvertFrom("#6680FF") };
        SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");
        Point StartBallPoint = new Point(0.00, 0.00);
        /// <summary>
        /// RecordPoint holds the live trail; RecordPoint_Temp, half its length, keeps the newer
        /// half when the trail fills.
        /// </summary>
        Point[] BallPoint, RecordPoint = new Point[300], RecordPoint_Temp = new Point[150];
        /// <summary>
        /// Next trail slot to write; slots 0 to PointIndex−1 are the ones drawn.
        /// </summary>
        int PointIndex = 1;

        public View_SamrtFAN_Silent()
        {
            InitializeComponent();
            BallInsideColor[0] = this.TryFindResource("CF_SmartFan_Ball_1") as SolidColorBrush;
            BallInsideColor[1] = this.TryFindResource("CF_SmartFan_Ball_2") as SolidColorBrush;
            BallInsideColor[2] = this.TryFindResource("CF_SmartFan_Ball_3") as SolidColorBrush;
            BallInsideColor[3] = this.TryFindResource("CF_SmartFan_Ball_4") as SolidColorBrush;
            GreenColor = this.TryFindResource("CF_SmartFan_CurrentLine") as SolidColorBrush;
            BallPoint = new Point[8];
            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new Point(0.00, 0.00);
            }

            // Fixed outer vertices sit just outside the chart: slot 0 at top left, slot 5 at top
            // right, 6 at bottom right, 7 at bottom left. Slots 0 and 5 later take the heights of
            // balls 1 and 4, which closes the polygon under the curve.
            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(443, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 320);
            BallPoint[BallPoint.Length - 2] = new Point(443, 320);

            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);

            var Pen_Line_White_Color = this.TryFindResource("CF_SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(Pen_Line_White_Color, 4);
			}

        /// <summary>
        /// SetX 50 and SetY 40 give X 209 and Y 315 − 126 = 189. Balls 1 and 4 also move the left
        /// and right edge vertices to their own height.
        /// </summary>
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            BallPoint[iBall].X = SetX * 4.18;
            BallPoint[iBall].Y = 315.00 - (SetY * 3.15);
            if (iBall == 1)
                BallPoint[0].Y = BallPoint[iBall].Y;
            else if (iBall == 4)
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;

            InvalidateVisual();
        }

        /// <summary>
        /// Both the first and second slots hold the same point and PointIndex is 1, so OnRender
        /// draws no trail segment until a reading arrives. The label sits 95 px left of the point,
        /// snapping to −20 or 225 at the edges, and 46.5 px above it. If that would fall below 36
        /// it flips to 20.5 px under the point. For example, temp 20 and duty 90 give a point at
        /// (83.6, 31.5), which puts the label at (−20, 52).
        /// </summary>
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            PointIndex = 1;
            double _X = 0, _Y = 0;
            RecordPoint[0] = new Point(CurTemp * 4.18, 315.00 - (CurFanDuty * 3.15));
            RecordPoint[1] = RecordPoint[0];
            _X = RecordPoint[0].X - 95.00;
            _X = _X < 0 ? -20 : (_X > 210) ? 225 : _X;
            _Y = RecordPoint[0].Y - 10.5 - 10.00 - 26;
            _Y = _Y < 36 ? RecordPoint[0].Y + 10.5 + 10.00 : _Y;
            FanSpeed.Text = CurSpeed + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(_X, _Y, 0, 0);
            Canvas_FanSpeed.Visibility = Visibility.Visible;
        }
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            double _X = 0, _Y = 0;
            // The new reading goes into slot PointIndex. Each earlier slot then takes its
            // successor's Y and its successor's X minus 4.18, so the values move one slot toward
            // index 0 and the trail steps left.
            RecordPoint[PointIndex] = new Point(CurTemp * 4.18, 315.00 - (CurFanDuty * 3.15));
            for (int i = 0; i < PointIndex; i++)
            {
                RecordPoint[i].X = RecordPoint[i + 1].X - 4.18;
                RecordPoint[i].Y = RecordPoint[i + 1].Y;
            }
            if (PointIndex < 299)
            {
                PointIndex++;
            }
            else
            {
                // When the trail is full, the upper 150 slots, which include the newest reading,
                // move to the front. The rest is cleared and writing resumes at slot 150.
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                PointIndex = RecordPoint_Temp.Length;
            }

            // After the increment, slot PointIndex−1 is the newest reading, and the label is
            // placed against it using the same offsets as at the start.
            _X = RecordPoint[PointIndex - 1].X - 95.00;
            _X = _X < 0 ? -20 : (_X > 210) ? 225 : _X;
            _Y = RecordPoint[PointIndex - 1].Y - 10.5 - 10.00 - 26;
            _Y = _Y < 36 ? RecordPoint[PointIndex - 1].Y + 10.5 + 10.00 : _Y;
            FanSpeed.Text = CurSpeed + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(_X, _Y, 0, 0);
            if (Canvas_FanSpeed.Visibility == Visibility.Collapsed)
                Canvas_FanSpeed.Visibility = Visibility.Visible;
            InvalidateVisual();
        }

        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext DC)
        {
            // Nothing is drawn before the control is loaded, and any exception during drawing is
            // swallowed so the paint pass is silently skipped.
            if (this.IsLoaded)
            {
                try
                {
                    StreamGeometry StreamGeo;
                    StreamGeo = new StreamGeometry();
                    StreamGeo.FillRule = FillRule.Nonzero;
                    using (StreamGeometryContext SGC = StreamGeo.Open())
                    {
                        // A closed, filled figure starts at vertex 0 and runs through the other
                        // seven vertices.
                        SGC.BeginFigure(BallPoint[0], true, true);
                        SGC.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }
                    var Rectangle = this.TryFindResource("CF_rect_SmartFan_Background_bull") as LinearGradientBrush;
                    DC.DrawGeometry(Rectangle, Pen_Line_White, StreamGeo);

                    // Balls are painted from 4 down to 1, so ball 1 ends up on top where they
                    // overlap. The 10.5 radius matches the offset used when placing the label.
                    for (int i = 4; i > 0; i--)
                    {
                        DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Green3, BallPoint[i], 10.5, 10.5);
                    }

                    // One segment joins each pair of neighbouring trail slots among the drawn
                    // range.
                    for (int j = 0; j < PointIndex - 1; j++)
                    {
                        DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[j], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[j], RecordPoint[j + 1]);
                    }
                }
                catch
                {
                }
            }
        }

        internal void UpdateBallColor()
        {
            InvalidateVisual();
        }
    }
}
