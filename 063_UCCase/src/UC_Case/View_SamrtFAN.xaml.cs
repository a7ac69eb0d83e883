/*
 * Draws a fan curve editor and a live speed trace on a WPF canvas. SetSmartBall places the three
 * curve balls, mapping temperature 0–100 to x 0–1430 and duty 0–100 to y 315–0. OnRender fills the
 * polygon under the balls, strokes its edges, draws the balls and then the trace.
 * SetRealBallStartPoint resets the trace, and SetRealBallPoint adds samples at the right edge
 * while shifting older ones left; both move the RPM label next to the newest point. Mouse handlers
 * on the ball grids turn a grid's margin back into duty and temperature for a tip shown in the
 * owning window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Case {
    /// <summary>
    /// View_SamrtFAN.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN : UserControl {
        /// <summary>
        /// Owning window: it lends its theme dictionary during construction and holds the tip grid
        /// and tip label that the mouse handlers update.
        /// </summary>
        private UC_CaseMainWindow ThisMainWindow;

        /// <summary>
        /// Ball outline brushes. The constructor replaces the first three from theme resources, so
        /// only index 3 keeps this default; index 0 also colours the zero-width static pen.
        /// </summary>
        private SolidColorBrush[] BallColor = new SolidColorBrush[] { (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"),
                                                                       (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"),
                                                                       (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"),
                                                                       (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5") };

        /// <summary>
        /// Fill brushes for balls 1–3, stored at indices 0–2; OnRender reads only those three.
        /// </summary>
        private SolidColorBrush[] BallInsideColor = new SolidColorBrush[] { Brushes.Blue,
                                                                             Brushes.Blue,
                                                                             Brushes.Blue,
                                                                             Brushes.Blue };
        private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");
        private SolidColorBrush TransparentColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#0034A343");

        private Pen Pen_Line_Green;
        private Pen Pen_Line_Green2;
        private Pen Pen_Line_Static;
        private Pen Pen_Line_White;
        private Pen Pen_Line_White_T;
        /// <summary>
        /// Seven vertices of the filled curve polygon: 0 is the left edge, 1–3 are the balls, 4 is
        /// the right edge at ball 3's height, 5 is bottom right and 6 is bottom left.
        /// </summary>
        private Point[] BallPoint;
        private Point StartBallPoint = new Point(0, 0);
        /// <summary>
        /// Trace points. Indices 0 to PointIndex-1 are drawn, at most 100 of them; slot 100 only
        /// stages the incoming sample once the buffer is full.
        /// </summary>
        private Point[] RecordPoint = new Point[101];
        /// <summary>
        /// Number of trace points in use. OnRender draws PointIndex-1 segments, so a value of 1
        /// draws nothing.
        /// </summary>
        private int PointIndex = 1;
        private bool bFirt;
        private bool bDecrease;

        public View_SamrtFAN(UC_CaseMainWindow _MainWindow) {
            InitializeComponent();
            ThisMainWindow = _MainWindow;
            // The pens below are read before this view joins the page, when only its own and
            // Application.Current's dictionaries reach it: the page lends its theme file until
            // they are made.
            Resources.MergedDictionaries.Add(_MainWindow.resImageDictionary);

            // TryFindResource combined with 'as' gives null when a key is missing or is not a
            // SolidColorBrush.
            BallColor[0] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = TryFindResource("SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = TryFindResource("SmartFan_Ball_3") as SolidColorBrush;

            BallInsideColor[0] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallInsideColor[1] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallInsideColor[2] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;

            GreenColor = TryFindResource("SmartFan_CurrentLine") as SolidColorBrush;

            BallPoint = new Point[7];
            for (int i = 0; i < BallPoint.Length; i++) {
                BallPoint[i] = new Point(0, 0);
            }
            // The edge vertices sit just outside the 0–1430 plot width and at y 320, below the
            // zero-duty line at 315.
            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(1430, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 320);
            BallPoint[BallPoint.Length - 2] = new Point(1430, 320);


            Pen_Line_Green = new Pen(GreenColor, 2);
            Pen_Line_Green2 = new Pen(GreenColor, 2);
            Pen_Line_Static = new Pen(BallColor[0], 0);
            SolidColorBrush _Color = TryFindResource("SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(_Color, 4);
            SolidColorBrush _ColorT = TryFindResource("SmartFan_BallLine_T") as SolidColorBrush;
            Pen_Line_White_T = new Pen(_ColorT, 4);
            Resources.MergedDictionaries.Remove(_MainWindow.resImageDictionary);
            //setStartPoint
            RecordPoint[0] = new Point(1425, 0);
            bFirt = true;
        }

        internal void SetSmartBall(int iBall, double SetX, double SetY) {

            // Example: SetX 50 and SetY 40 give the point (715, 189).
            BallPoint[iBall].X = (SetX / 10) * 143;
            BallPoint[iBall].Y = 315 - ((SetY / 10) * 31.5);
            // Ball 1 pulls the left edge vertex to its height and ball 3 pulls the right edge
            // vertex, so the curve stays flat beyond the outer balls.
            if (iBall == 1) {
                BallPoint[0].Y = BallPoint[iBall].Y; ;
            } else if (iBall == 3) {
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
            }
            InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed) {
            PointIndex = 1;
            // A stopped fan is drawn at zero duty, whatever duty was reported.
            if (CurSpeed == 0)
                CurFanDuty = 0;

            // Both start slots hold the same point, so the first added sample draws from here.
            // Example: CurTemp 40 and CurFanDuty 50 give (572, 157.5).
            RecordPoint[0] = new Point((CurTemp / 10.0) * 143, 315 - (CurFanDuty * 3.15));
            RecordPoint[1] = RecordPoint[0];
            // The RPM label sits 95 left of the point and is clamped to the range -20 to 1430; for
            // the example, x is 477.
            double _x = RecordPoint[0].X - 20 - 75;
            _x = _x < 0 ? -20 : _x > 1430 ? 1430 : _x;
            // The label sits 46.5 above the point, or 20.5 below it when it would otherwise rise
            // above y 36; the example gives 111.
            double _y = RecordPoint[0].Y - (21.0) / 2 - 10 - 26;
            _y = _y < (36) ? RecordPoint[0].Y + (21.0) / 2 + 10 : _y;

            FanSpeed.Text = CurSpeed.ToString() + " RPM";

            Canvas_FanSpeed.Margin = new Thickness(_x, _y, 0, 0);

        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed) {
            if (CurSpeed == 0)
                CurFanDuty = 0;

            // New samples always enter at the right edge, x 1430.
            RecordPoint[this.PointIndex] = new Point(1430, 315 - (CurFanDuty * 3.15));

            // While the buffer is filling, every earlier point moves left by one step of 14.3 and
            // the count grows.
            if (this.PointIndex < 100) {
                for (int i = 0; i < this.PointIndex; i++) {
                    this.RecordPoint[i].X = this.RecordPoint[i].X - 14.3;
                    this.RecordPoint[i].Y = this.RecordPoint[i].Y;
                }

                this.PointIndex++;
            } else {
                // Once 100 points are held, each slot takes the next slot's y, which drops the
                // oldest sample. The x values are rebuilt from each neighbour, with the ends
                // pinned at 0 and 1430, and PointIndex stays at 100.
                for (int i = 0; i < this.PointIndex; i++) {
                    Point StagePoint = this.RecordPoint[i + 1];
                    if (i == 0) {
                        this.RecordPoint[i].X = 0;
                    } else if (i == 99) {
                        this.RecordPoint[i].X = 1430;
                    } else {
                        this.RecordPoint[i].X = StagePoint.X - 14.3;
                    }

                    this.RecordPoint[i].Y = StagePoint.Y;
                }
            }

            // The label follows the newest point, 195 to its left, without the clamp used at
            // start; the vertical rule matches SetRealBallStartPoint.
            double _x = this.RecordPoint[this.PointIndex - 1].X - 20 - 175;
            double _y = this.RecordPoint[this.PointIndex - 1].Y - (21.0) / 2 - 10 - 26;
            _y = _y < (36) ? RecordPoint[this.PointIndex - 1].Y + (21.0) / 2 + 10 : _y;
            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(_x, _y, 0, 0);
            InvalidateVisual();

        }

        protected override void OnRender(DrawingContext DC) {
            // Rendering is skipped until the control has loaded.
            if (this.IsLoaded) {
                try {
                    StreamGeometry geometry = new StreamGeometry();
                    geometry.FillRule = FillRule.Nonzero;

                    using (StreamGeometryContext context1 = geometry.Open()) {
                        // A filled, closed figure runs through all seven vertices in order.
                        context1.BeginFigure(BallPoint[0], true, true);
                        context1.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }

                    Brush BackgroundBrush = TryFindResource("rect_SmartFan_Background") as LinearGradientBrush;
                    // If the background resource is missing or is not a LinearGradientBrush, the
                    // brush is null and the polygon is outlined but not filled.
                    DC.DrawGeometry(BackgroundBrush, Pen_Line_White_T, geometry);

                    //將球連接的線畫出來
                    for (int i = 0; i < 6; i++) {
                        // Segment 4–5, the right vertical edge, uses the translucent pen; the
                        // curve segments 0–4 and the bottom segment 5–6 use the solid pen.
                        if (i == 4) {
                            DC.DrawLine(Pen_Line_White_T, BallPoint[i], BallPoint[i + 1]);
                        } else if (i == 6) {
                            DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i - 1]);
                        } else {
                            DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i + 1]);
                        }

                    }

                    //將球的內部塗滿
                    for (int i = 3; i > 0; i--) {
                        // Balls are drawn from 3 down to 1 with radius 10.5, each filled with the
                        // BallInsideColor entry one index lower.
                        DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Static, BallPoint[i], 10.5, 10.5);
                    }

                    //畫出目前轉速的紀錄線
                    for (int i = 0; i < PointIndex - 1; i++) {
                        // The trace is drawn last, over the curve and the balls.
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }
                } catch (System.Exception) {

                }

            }
        }

        private void Gr_ball_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            Grid target = sender as Grid;
            // Grid names are split on '_' and need a numeric third part; otherwise Convert.ToInt32
            // throws FormatException.
            string[] name = target.Name.Split('_');
            if (name.Length >= 3) {
                int index = Convert.ToInt32(name[2]);
                ThisMainWindow.Grid_Tip.Visibility = Visibility.Collapsed;
                InvalidateVisual();
            }
        }

        private void Gr_ball_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
            Grid target = sender as Grid;
            // The ball grid's margin stands for its position; Show_FAN_Tip adds the radius 10.5 to
            // reach the centre.
            Thickness _thickness = target.Margin;
            string[] name = target.Name.Split('_');
            if (name.Length >= 3) {
                int index = Convert.ToInt32(name[2]);
                //設定工具提示的位置
                Show_FAN_Tip(_thickness);
                InvalidateVisual();
            }
        }
        private void Show_FAN_Tip(Thickness _thickness) {
            // This reverses SetSmartBall's mapping. Example: margin (704.5, 178.5) gives centre
            // (715, 189), which is duty 40 and temperature 50, shown as "40% 50°C/122°F".
            double DutyValue = 100 - ((_thickness.Top + 10.5) / 3.15);
            double Temp = ((_thickness.Left + 10.5) / 14.3);

            // Midpoints round away from zero, so a duty of 40.5 shows as 41.
            string Tip_Str = string.Format("{0}% {1}°C/{2}°F", Math.Round(DutyValue, 0, MidpointRounding.AwayFromZero),
                                                                
                                                              Math.Round(Temp, 0, MidpointRounding.AwayFromZero),
                                                              Math.Round(Temp * 9 / 5 + 32, 0, MidpointRounding.AwayFromZero));
            ThisMainWindow.Label_FAN_Tip.Text = Tip_Str;

            double TipLeft = 0;
            double TipTop = 0;
            double TipBottom = 0;
            double TipRight = 0;

            // The tip is placed in the owning window at fixed offsets from the ball margin, 727
            // across and 923 down; the right and bottom margins stay 0.
            TipLeft = _thickness.Left + 45 + 611 + (713 - 642);
            TipTop = _thickness.Top + 20 + 846 + 57;
            ThisMainWindow.Grid_Tip.Margin = new Thickness(TipLeft, TipTop, TipBottom, TipRight);
            ThisMainWindow.Grid_Tip.Visibility = Visibility.Visible;
        }

        internal void SetSmartBallColor(int Level, bool MouseIn) {
            for (int i = 0; i < 4; i++) {
                if (Level.Equals(i)) {
                }
            }

            // Requests OnRender so the balls redraw with their current brushes.
            this.InvalidateVisual();
        }

    }
}
