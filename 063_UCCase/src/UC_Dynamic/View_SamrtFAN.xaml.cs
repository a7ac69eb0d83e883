/*
 * Draws a fan curve chart on a 1430 by 315 pixel area. The x axis is temperature at 14.3 pixels
 * per degree, from 0 to 100. The y axis is fan duty at 3.15 pixels per percent, inverted so that
 * 100% sits at the top. SetSmartBall moves curve points, while SetRealBallStartPoint and
 * SetRealBallPoint feed a scrolling history of live duty samples and place the RPM label. OnRender
 * fills the polygon under the curve, strokes its edges, draws the balls and then the green history
 * line. Hovering a ball grid shows a tip in the main window with the duty and temperature that its
 * margin stands for.
 */
using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// View_SamrtFAN.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN : UserControl
    {
        #region 參數宣告
        private UC_CaseMainWindow ThisMainWindow;

        /// <summary>
        /// Four slots. The constructor overwrites indices 0 to 2 from resources, and index 3 keeps
        /// this color.
        /// </summary>
        private SolidColorBrush[] BallColor = new SolidColorBrush[] { (SolidColorBrush)(new BrushConverter().ConvertFrom("#7e57c5")),
                                   (SolidColorBrush)(new BrushConverter().ConvertFrom("#7e57c5")),
                                   (SolidColorBrush)(new BrushConverter().ConvertFrom("#7e57c5")),
                                   (SolidColorBrush)(new BrushConverter().ConvertFrom("#7e57c5"))};

        /// <summary>
        /// Fill colors for the balls. OnRender uses entries 0 to 2 for balls 1 to 3, so entry 3 is
        /// never drawn.
        /// </summary>
        private SolidColorBrush[] BallInsideColor = new SolidColorBrush[] { Brushes.Blue, Brushes.Blue, Brushes.Blue, Brushes.Blue };
        private SolidColorBrush GreenColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#34A343"));
        private SolidColorBrush TransparentColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#0034A343"));

        private Pen Pen_Line_Green;
        private Pen Pen_Line_Green2;
        private Pen Pen_Line_Static;
        private Pen Pen_Line_White;
        private Pen Pen_Line_White_T;
        /// <summary>
        /// Seven vertices of the filled curve polygon. Vertex 0 is a left anchor just off the
        /// chart, 1 to 3 are the balls and 4 is a right anchor at x 1430. Vertices 5 and 6 are the
        /// bottom-right and bottom-left corners at y 320, which close the area under the curve.
        /// </summary>
        private System.Windows.Point[] BallPoint;
        private Point StartBallPoint = new Point(0, 0);

        /// <summary>
        /// Live history with 101 slots: up to 100 drawn samples, plus one slot that
        /// SetRealBallPoint writes before shifting once the buffer is full.
        /// </summary>
        private Point[] RecordPoint = new Point[101];
        /// <summary>
        /// Slot for the next sample. OnRender draws PointIndex - 1 segments, so a value of 1 draws
        /// no history.
        /// </summary>
        private int PointIndex = 1;
        private bool bFirt = false;
        private bool bDecrease = false;

        #endregion


        #region UI事件
        public View_SamrtFAN(UC_CaseMainWindow _MainWindow)
        {
            InitializeComponent();
            ThisMainWindow = _MainWindow;

            // TryFindResource returns null when a key is missing, so a missing resource leaves a
            // null brush in that slot.
            BallColor[0] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("SmartFan_Ball_3") as SolidColorBrush;

            // All three inner fills use the SmartFan_Ball_1 resource.
            BallInsideColor[0] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallInsideColor[1] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallInsideColor[2] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;


            GreenColor = this.TryFindResource("SmartFan_CurrentLine") as SolidColorBrush;

            BallPoint = new Point[7];
            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new Point(0, 0);
            }
            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(1430, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 320);
            BallPoint[BallPoint.Length - 2] = new Point(1430, 320);

            Pen_Line_Green = new Pen(GreenColor, 2.0);
            Pen_Line_Green2 = new Pen(GreenColor, 2.0);
            // Zero thickness, so the ball outlines draw no visible stroke.
            Pen_Line_Static = new Pen(BallColor[0], 0.0);

            SolidColorBrush sb_Ball_Line = this.TryFindResource("SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(sb_Ball_Line, 4.0);
            SolidColorBrush sb_Ball_Line_T = this.TryFindResource("SmartFan_BallLine_T") as SolidColorBrush;
            Pen_Line_White_T = new Pen(sb_Ball_Line_T, 4.0);

            RecordPoint[0] = new Point(1425, 0);
            bFirt = true;

        }
        #endregion

        #region Function

        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            // Maps values from 0 to 100 to pixels. For example, SetX 50 gives x 715 and SetY 40
            // gives y 315 - 126 = 189.
            BallPoint[iBall].X = (SetX / 10.0) * 143;
            BallPoint[iBall].Y = 315 - ((SetY / 10.0) * 31.5);

            // Ball 1 carries the left anchor to its height and ball 3 carries the right anchor at
            // index 4, so the curve runs flat out to both chart edges.
            if (iBall == 1)
            {
                BallPoint[0].Y = BallPoint[iBall].Y;

            }
            else if (iBall == 3)
            {
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
            }

            this.InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            PointIndex = 1;

            // A stopped fan is plotted at 0% duty, whatever duty was reported.
            if (CurSpeed == 0) { CurFanDuty = 0; }

            // The first two slots both start at the current temperature and duty. For example,
            // temp 50 and duty 40 give (715, 189), so the history line begins at a single point.
            RecordPoint[0] = new Point((CurTemp / 10.0) * 143, 315 - ((double)CurFanDuty * 3.15));
            RecordPoint[1] = RecordPoint[0];

            // The RPM label sits 95 pixels left of the point. It is set to -20 when that position
            // falls left of the chart and clamped to 1430 past its right edge.
            double dLeft = RecordPoint[0].X - 95;
            dLeft = dLeft < 0 ? -20 : dLeft > 1430 ? 1430 : dLeft;

            // Places the label above the point by the 10.5 ball radius plus a further 36 pixels.
            // When that top would be under 36, the label goes 20.5 pixels below the point instead.
            double dTop = RecordPoint[0].Y - 10.5 - 10 - 26;
            dTop = dTop < 36 ? RecordPoint[0].Y + 10.5 + 10 : dTop;

            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(dLeft, dTop, 0, 0);

        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            if (CurSpeed == 0) { CurFanDuty = 0; }

            // New samples always enter at the right edge; only their duty sets y, and the
            // temperature is not used.
            RecordPoint[PointIndex] = new Point(1430, 315 - ((double)CurFanDuty * 3.15));

            // While the buffer is filling, every older sample moves left by 14.3 pixels, one
            // hundredth of the width, so 100 samples span the chart. PointIndex reaches 100 after
            // 99 calls.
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
                // Once full, each slot takes the y of the next slot and sits 14.3 pixels left of
                // it, with slot 0 pinned to x 0 and slot 99 to x 1430. Slot 100 holds the new
                // sample and feeds slot 99, and PointIndex stays at 100.
                for (int i = 0; i < PointIndex; i++)
                {
                    Point temp = RecordPoint[i + 1];
                    if (i == 0)
                        RecordPoint[i].X = 0; 
                    else if (i == 99)
                        RecordPoint[i].X = 1430;
                    else
                        RecordPoint[i].X = temp.X - 14.3;

                    RecordPoint[i].Y = temp.Y;
                }
            }

            // The label follows the newest drawn sample, 195 pixels to its left, using the same
            // above-or-below rule as SetRealBallStartPoint.
            double dLeft = RecordPoint[PointIndex - 1].X - 195;
            double dTop = RecordPoint[PointIndex - 1].Y - 10.5 - 10 - 26;
            dTop = dTop < 36 ? RecordPoint[PointIndex - 1].Y + 10.5 + 10 : dTop;

            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(dLeft, dTop, 0, 0);

            this.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext DC)
        {
            // Draws nothing before the control is loaded. Any exception thrown while drawing is
            // caught and ends the pass silently.
            if (IsLoaded)
            {
                try
                {
                    StreamGeometry streamGeometry;

                    streamGeometry = new StreamGeometry();
                    streamGeometry.FillRule = FillRule.Nonzero;
                    using (StreamGeometryContext ctx = streamGeometry.Open())
                    {
                        // A closed, filled figure through all seven vertices, so the fill covers
                        // the area between the curve and the bottom edge.
                        ctx.BeginFigure(BallPoint[0], true, true);
                        ctx.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }

                    LinearGradientBrush rect_SmartFan_Background = this.TryFindResource("rect_SmartFan_Background") as LinearGradientBrush;
                    DC.DrawGeometry(rect_SmartFan_Background, Pen_Line_White_T, streamGeometry);

                    // Strokes the segment from i to i+1 for i from 0 to 5. The right edge, from
                    // vertex 4 down to 5, uses the _T pen; the rest use the ball-line pen.
                    for (int i = 0; i < (BallPoint.Length - 1); i++)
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

                    // Runs from ball 3 down to ball 1, so ball 1 is drawn last and sits on top
                    // where balls overlap.
                    for (int i = (BallInsideColor.Length - 1); i > 0; i--)
                    {
                        DC.DrawEllipse((SolidColorBrush)BallInsideColor[i - 1], Pen_Line_Static, BallPoint[i], 10.5, 10.5);
                    }

                    // The green line joins consecutive history samples.
                    for (int i = 0; i < (PointIndex - 1); i++)
                    {
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }
                }
                catch { }
            }
        }

        private void Gr_ball_MouseLeave(object sender, MouseEventArgs e)
        {
            // The grid name must split on '_' into at least three parts, and the third part must
            // be an integer or Convert.ToInt32 throws.
            string[] sName = (sender as Grid).Name.Split(new Char[] { '_' });
            if (sName.Length >= 3)
            {
                int iBall_Num = Convert.ToInt32(sName[2]);
                ThisMainWindow.Grid_Tip.Visibility = Visibility.Hidden;

                this.InvalidateVisual();
            }

        }

        private void Gr_ball_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Grid Gr_ball = sender as Grid;
            Thickness ballThickness = Gr_ball.Margin;

            string[] sName = Gr_ball.Name.Split(new Char[] { '_' });
            if (sName.Length >= 3)
            {
                int iBall_Num = Convert.ToInt32(sName[2]);

                Show_FAN_Tip(ballThickness);
                this.InvalidateVisual();
            }
        }

        private void Show_FAN_Tip(Thickness _thickness)
        {
            // Inverts the chart scale from the grid's top-left margin, adding the 10.5 radius to
            // reach the ball center. For example, Top 178.5 gives 100 - 189/3.15 = 40%, and Left
            // 704.5 gives 715/14.3 = 50°C, shown with 122°F.
            double iJCT_T = (100 - ((_thickness.Top + 10.5) / 3.15));
            double iIN_T = ((_thickness.Left + 10.5) / 14.3);

            string sMessage = $@"{Math.Round(iJCT_T, 0, MidpointRounding.AwayFromZero)}% {Math.Round(iIN_T, 0, MidpointRounding.AwayFromZero)}°C/{Math.Round((iIN_T * 9 / 5) + 32)}°F";

            ThisMainWindow.Label_FAN_Tip.Text = sMessage;

            double Left = 0;
            double Top = 0;
            double Right = 0;
            double Bottom = 0;

            // Fixed offsets move the margin from chart coordinates into the main window's tip
            // coordinates.
            Left = _thickness.Left + 45 + 611 + 71;
            Top = _thickness.Top + 20 + 846 + 57;

            ThisMainWindow.Grid_Tip.Margin = new Thickness(Left, Top, Right, Bottom);
            ThisMainWindow.Grid_Tip.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Only requests a redraw; Level and MouseIn change nothing here.
        /// </summary>
        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            this.InvalidateVisual();
        }
        #endregion

    }
}
