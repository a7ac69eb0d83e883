/*
 * Draws a fan-curve chart. A filled polygon runs through three draggable balls plus fixed corner
 * points, and a green line of live fan-duty samples scrolls leftward along the chart. X maps
 * temperature at 14.3 px per degree (0–100 across 1430 px), and Y maps duty at 3.15 px per
 * percent, with 0% at y 315. Callers position balls with SetSmartBall, seed the live line with
 * SetRealBallStartPoint, then append samples with SetRealBallPoint. Each call updates BallPoint or
 * RecordPoint and invalidates the control so OnRender redraws. Hovering a ball grid shows a
 * tooltip on the owner window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// View_SamrtFAN_Silent.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN_Silent : UserControl
    {
        /// <summary>
        /// Owner window whose Grid_Tip and Label_FAN_Tip show the hover tooltip.
        /// </summary>
        private UC_CaseMainWindow ThisMainWindow;
        /// <summary>
        /// Default brushes; the constructor replaces the first three with theme resources, and
        /// BallColor[0] becomes the brush of the zero-width ball outline pen.
        /// </summary>
        private SolidColorBrush[] BallColor = new SolidColorBrush[] { (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5"), (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5"), (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5"), (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5") };
        /// <summary>
        /// Fill brushes for balls 1–3, indexed by ball number minus one in OnRender.
        /// </summary>
        private SolidColorBrush[] BallInsideColor = new SolidColorBrush[] { Brushes.Blue, Brushes.Blue, Brushes.Blue, Brushes.Blue };
        private SolidColorBrush GreenColor = (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#34A343");
        private SolidColorBrush TransparentColor = (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#0034A343");
        private System.Windows.Media.Pen Pen_Line_Green;
        private System.Windows.Media.Pen Pen_Line_Green2;
        private System.Windows.Media.Pen Pen_Line_Static;
        private System.Windows.Media.Pen Pen_Line_White;
        private System.Windows.Media.Pen Pen_Line_White_T;
        /// <summary>
        /// Polygon vertices: 0 is the left edge at ball 1's height, 1–3 are the balls, 4 is the
        /// right edge at ball 3's height, and 5 and 6 are the bottom-right and bottom-left corners.
        /// </summary>
        private System.Windows.Point[] BallPoint;
        private bool bFirt;
        private System.Windows.Point StartBallPoint = new Point(0, 0);
        /// <summary>
        /// History of live samples; slots 0 to PointIndex-1 are drawn, and the 101st slot holds the
        /// incoming sample while the others shift.
        /// </summary>
        private Point[] RecordPoint = new Point[101];
        private int PointIndex = 1;
        public View_SamrtFAN_Silent(UC_CaseMainWindow _MainWindow)
        {
            InitializeComponent();

            ThisMainWindow = _MainWindow;

            BallColor[0] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = TryFindResource("SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = TryFindResource("SmartFan_Ball_3") as SolidColorBrush;


            BallInsideColor[0] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallInsideColor[1] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallInsideColor[2] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;


            GreenColor = TryFindResource("SmartFan_CurrentLine") as SolidColorBrush;

            BallPoint = new Point[7];

            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new System.Windows.Point(0, 0);
            }


            BallPoint[0] = new System.Windows.Point(-10, 0);
            // Indices counted from the end tie points 4–6 to the array length of 7.
            BallPoint[BallPoint.Length - 3] = new System.Windows.Point(1430, 0);
            BallPoint[BallPoint.Length - 1] = new System.Windows.Point(-10, 320);
            BallPoint[BallPoint.Length - 2] =new System.Windows.Point(1430, 320);

            Pen_Line_Green = new System.Windows.Media.Pen(GreenColor, 2);
            Pen_Line_Green2 = new System.Windows.Media.Pen(GreenColor, 2);
            Pen_Line_Static = new System.Windows.Media.Pen(BallColor[0], 0);
            var LineColor = TryFindResource("SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new System.Windows.Media.Pen(LineColor, 4);
            var LineColor2 = TryFindResource("SmartFan_BallLine_T") as SolidColorBrush;
            Pen_Line_White_T = new System.Windows.Media.Pen(LineColor2, 4);
            RecordPoint[0] = new System.Windows.Point(1430, 0);
            bFirt = true;

          
        }

        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            // 1430 / 10 is integer division, giving 143, so SetX 50 gives 5 × 143 = 715 px, the
            // same scale as 14.3 px per unit.
            BallPoint[iBall].X = (SetX / 10) * (1430 / 10);
            // SetY 100 gives 315 − 315 = 0 (top), and SetY 0 gives 315.
            BallPoint[iBall].Y = (320 - 5) - ((SetY / 10) * 31.5);

            // The polygon's edge points follow the outer balls vertically so the fill stays level
            // out to the chart edges.
            if (iBall ==1)
            {
                BallPoint[0].Y = BallPoint[iBall].Y;
            }
            else if (iBall==3)
            {
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
            }


            this.InvalidateVisual();
        }


        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty,int CurSpeed)
        {
            // Restarts the history; the seed point is copied into slots 0 and 1, so the first line
            // drawn has zero length.
            PointIndex = 1;

            // A stopped fan is drawn at 0% whatever duty is reported.
            if (CurSpeed==0)
            {
                CurFanDuty = 0;
            }

            // CurTemp 47 gives X 4.7 * 143 = 672.1.
            RecordPoint[0] =new System.Windows.Point( CurTemp/10.0 *143 ,315- (CurFanDuty* 3.15));
            RecordPoint[1] = RecordPoint[0];
            // The RPM label sits 195 px left of the point, kept within −20 to 1430.
            double x = RecordPoint[0].X - 195;
            x = x < 0 ? -20 : x > (1430- 0) ? (1430-0): x;
            double y = RecordPoint[0].Y - 10.5 - 10-26;
            // The label goes 46.5 px above the point, or below it when that would put it under y
            // 36; a point at y 40 gives −6.5, so the label moves to 60.5.
            y = y < 36 ? RecordPoint[0].Y + 10.5 + 10 : y;

            this.FanSpeed.Text = CurSpeed+" RPM"  ;

            Canvas_FanSpeed.Margin=new System.Windows.Thickness(x, y, 0, 0);
        }
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            if (CurSpeed == 0)
            {
                CurFanDuty = 0;
            }


            // Each new sample enters at the right edge, X 1430.
            RecordPoint[PointIndex] = new System.Windows.Point(1430, 315 - (CurFanDuty * 3.15));

            // While filling, every older point moves 14.3 px left. For example, a seed at X 672.1
            // moves to 657.8 on the first sample, and PointIndex grows to 2.
            if (PointIndex < 100)
            {
                for (int i = 0; i < PointIndex; i++)
                {
                    RecordPoint[i].X = RecordPoint[i].X - 14.3;
                    RecordPoint[i].Y = RecordPoint[i].Y;
                }
                PointIndex++;
            }
            else
            {
                // Once 100 points are in use, each slot takes the Y of the next one, so the oldest
                // sample drops out. Slot 99 is pinned to X 1430 and slot 0 to X 0.
                for (int i = 0; i < PointIndex; i++)
                {

                    Point M_Point = RecordPoint[i + 1];
                    if (i == 0)
                    {
                        RecordPoint[i].X = 0;
                    }
                    else if (i == 99)
                    {
                        RecordPoint[i].X = 1430;
                    }
                    else
                    {
                        RecordPoint[i].X = M_Point.X - (14.3);
                    }

                    RecordPoint[i].Y = M_Point.Y;
                }
            }

            // Unlike the start method, this label position is not clamped horizontally.
            double x = RecordPoint[PointIndex - 1].X - 195;
            double y = RecordPoint[PointIndex - 1].Y - 10.5 - 10-26;
            y = y < 36 ? RecordPoint[PointIndex - 1].Y + 10.5+10 : y;


            this.FanSpeed.Text = CurSpeed + " RPM";
            Canvas_FanSpeed.Margin = new System.Windows.Thickness(x, y, 0, 0);

            this.InvalidateVisual();


        }
        protected override void OnRender(DrawingContext DC)
        {
            // Rendering waits until the control is loaded, and any exception is swallowed, leaving
            // that frame partly drawn.
            if (this.IsLoaded)
            {
                try
                {


                    StreamGeometry streamGeometry = new StreamGeometry();
                    streamGeometry.FillRule = FillRule.Nonzero;
                    using (StreamGeometryContext context = streamGeometry.Open())
                    {
                        // The figure is filled and closed, so the fill covers the area under the
                        // curve back to the bottom-left corner.
                        context.BeginFigure(BallPoint[0], true, true);
                        context.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);

                    }

                    var rectBrush = TryFindResource("rect_SmartFan_Background") as LinearGradientBrush;
                    DC.DrawGeometry(rectBrush, Pen_Line_White_T, streamGeometry);

                    // Draws the outline edges 0–1 through 5–6; the right-hand edge 4–5 uses the
                    // translucent pen.
                    for (int i = 0; i < 6; i++)
                    {

                        if (i == 4)
                        {
                            DC.DrawLine(Pen_Line_White_T, BallPoint[i], BallPoint[i + 1]);
                        }
                        else if (i == 6)
                        {
                            DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i - 1]);
                        }
                        else
                        {
                            DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i + 1]);
                        }

                    }
                    // Balls are drawn from 3 down to 1, so ball 1 ends up on top where they
                    // overlap; the 10.5 radius matches the offsets used for labels and tooltips.
                    for (int i = 3; i > 0; i--)
                    {

                        DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Static, BallPoint[i], 10.5, 10.5);

                    }

                    // Joins consecutive recorded samples into the green live line.
                    for (int i = 0; i < PointIndex - 1; i++)
                    {
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }
                }
                catch
                {

                }
            }
        }
        private void Gr_ball_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Ball grids must be named with at least three '_'-separated parts; Convert.ToInt32
            // throws when the third part is not a number.
            var name = (sender as Grid).Name.Split('_');
            if (name.Length >= 3)
            {
                int Level = Convert.ToInt32(name[2]);
                ThisMainWindow.Grid_Tip.Visibility = Visibility.Collapsed ;
                this.InvalidateVisual();
            }
        }

        private void Gr_ball_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var UI = sender as Grid;
            var _thickness = UI.Margin;
           
            var name = UI.Name.Split('_');
            if (name.Length >= 3)
            {
                int Level = Convert.ToInt32(name[2]);

                Show_FAN_Tip(_thickness);
                this.InvalidateVisual();
            }
        }


        private void Show_FAN_Tip(System.Windows.Thickness _thickness)
        {
            // Inverts the chart scales from the ball grid's top-left margin plus the 10.5 radius.
            // Top 147 gives 100 − 157.5 / 3.15 = 50%, and Left 704.5 gives 715 / 14.3 = 50 °C,
            // shown as 122 °F.
            double Fan_SpeedPercent = 100 - ((_thickness.Top+ 10.5) / (3.15));
            double Tribute = (_thickness.Left + 10.5) / (14.3);

            double DegreeValue_F = Tribute;
            double DegreeValue_C = Tribute;

            string Tip_Str = string.Format("{0}% {1}°C/{2}°F", Math.Round(Fan_SpeedPercent, 0, MidpointRounding.AwayFromZero), Math.Round(DegreeValue_C, 0, MidpointRounding.AwayFromZero), Math.Round(((DegreeValue_F * 9 / 5) + 32)), 0, MidpointRounding.AwayFromZero);
            ThisMainWindow.Label_FAN_Tip.Text = Tip_Str;


            double X = 0;
            double Y = 0;
            double Right = 0;
            double Bottom = 0;

            

            // The tooltip is placed in the owner window's coordinates by adding fixed offsets to
            // the ball's margin.
            X = _thickness.Left + 45 + 611 + 71;
            Y = _thickness.Top+20 +846 + 57;

            ThisMainWindow.Grid_Tip.Margin = new System.Windows.Thickness(X, Y, Right, Bottom);
            ThisMainWindow.Grid_Tip.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// Only requests a redraw; ball colours come from the brushes set in the constructor.
        /// </summary>
        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            this.InvalidateVisual();
        }


    }
}
