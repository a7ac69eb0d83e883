/*
 * Draws an editable fan curve and a live fan-duty trace on a pixel plot where X = temperature
 * percent × 4.18 (0–418) and Y = 370 − duty percent × 3.15 (370 down to 55). The curve is a
 * seven-point closed polygon in BallPoint whose three inner points are draggable balls. Each ball
 * has a transparent 32-pixel Grid hit area; OnRender attaches these grids to cv_Main, and a
 * release or canvas leave removes them, so they are re-attached after every drag. Dragging moves
 * BallPoint and stores a pending margin in the fan settings object, and the commit converts that
 * margin back into temperature and duty bytes in its curve table. SetRealBallStartPoint must run
 * before SetRealBallPoint, which appends samples to RecordPoint and scrolls them left while the
 * RPM label follows the newest sample.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
namespace UC_Case
{
    /// <summary>
    /// SmartFAN_Customize.xaml 的互動邏輯
    /// </summary>
    public partial class SmartFAN_Customize : UserControl
    {
        /// <summary>
        /// Owning wizard; its _UC_FanSetting receives the tip, reset-button and curve-table updates
        /// made here.
        /// </summary>
        private UC_CoolingWizard ThisMainWindow;
        /// <summary>
        /// Outline colours, replaced from theme resources in the constructor; only index 0 is read,
        /// as the border pen shared by every ball.
        /// </summary>
        private SolidColorBrush[] BallColor = new SolidColorBrush[4] {
            new BrushConverter().ConvertFrom("#7e57c5") as SolidColorBrush,new BrushConverter().ConvertFrom("#7e57c5") as SolidColorBrush,new BrushConverter().ConvertFrom("#7e57c5") as SolidColorBrush, new BrushConverter().ConvertFrom("#7e57c5") as SolidColorBrush };
        /// <summary>
        /// Fill of each ball, indexed by ball number minus one; hovering a ball turns its fill
        /// light grey and leaving it restores white.
        /// </summary>
        private SolidColorBrush[] BallInsideColor = new SolidColorBrush[4] {
            Brushes.White,Brushes.White,Brushes.White, Brushes.White };
        /// <summary>
        /// Colour of the live duty trace, replaced by the SmartFan_CurrentLine resource in the
        /// constructor.
        /// </summary>
        private SolidColorBrush GreenColor = new BrushConverter().ConvertFrom("#34A343") as SolidColorBrush;
        /// <summary>
        /// Its alpha is 00, so this fill is fully transparent; it is used for the trace joints and
        /// the end marker.
        /// </summary>
        private SolidColorBrush TransparentColor = new BrushConverter().ConvertFrom("#0034A343") as SolidColorBrush;
        Pen Pen_Line_Green;
        Pen Pen_Line_Green2;
        Pen Pen_Line_Static;
        Pen Pen_Line_White;
        Pen Pen_Line_White_T;
        /// <summary>
        /// Curve polygon in plot pixels: 0 is the left anchor at X −10 sharing ball 1's height, 1–3
        /// are the draggable balls, 4 is the right anchor at X 420 sharing ball 3's height, and 5
        /// and 6 are the bottom-right and bottom-left corners at Y 405 that close the filled area.
        /// </summary>
        private Point[] BallPoint;
        Point StartBallPoint = new Point(0, 0);
        /// <summary>
        /// Live-duty history of up to 101 points; the newest sits at the right edge X 418 and each
        /// older point is 4.18 pixels further left.
        /// </summary>
        Point[] RecordPoint = new Point[101];

        /// <summary>
        /// Slot for the next sample, so PointIndex − 1 is the newest drawn point; it grows to 100
        /// and then stays there while the history scrolls.
        /// </summary>
        int PointIndex = 1;

        /// <summary>
        /// True from a press on a ball grid until the release, canvas leave or move outside the
        /// area that ends the drag.
        /// </summary>
        bool bMouseDown;

        /// <summary>
        /// Hit areas for balls 1–3, centred on their points through Margin = centre − 16; each Tag
        /// holds the ball number.
        /// </summary>
        Grid _gr_Ball_1;
        Grid _gr_Ball_2;
        Grid _gr_Ball_3;
        /// <summary>
        /// When true, the next OnRender attaches all three grids to cv_Main; it turns false once
        /// ball 1's grid, the last one in that loop, is attached.
        /// </summary>
        public bool bCreatGrid = true;

        public bool bReset;

        public SmartFAN_Customize(UC_CoolingWizard _MainWindow_CW)
        {
            this.InitializeComponent();
            ThisMainWindow = _MainWindow_CW;
            // The pens below are read before this view joins the fan settings, when only its own and
            // Application.Current's dictionaries reach it: the page lends its theme file until
            // they are made.
            this.Resources.MergedDictionaries.Add(_MainWindow_CW.resImageDictionary);
            BallColor[0] = (this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush);
            BallColor[1] = (this.TryFindResource("SmartFan_Ball_2") as SolidColorBrush);
            BallColor[2] = (this.TryFindResource("SmartFan_Ball_3") as SolidColorBrush);
            BallColor[3] = (this.TryFindResource("SmartFan_Ball_4") as SolidColorBrush);
            GreenColor = this.TryFindResource("SmartFan_CurrentLine") as SolidColorBrush;
            // The balls start at the origin until SetSmartBall positions them.
            BallPoint = new Point[7];
            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new Point(0, 0);
            }
            // Anchors and bottom corners sit outside the 0–418 plot span, so the fill covers the
            // full width of the plot.
            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(420, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 405);
            BallPoint[BallPoint.Length - 2] = new Point(420, 405);

            Pen_Line_Green = new Pen(GreenColor, 2);
            Pen_Line_Green2 = new Pen(GreenColor, 2);
            // One pen outlines all three balls.
            Pen_Line_Static = new Pen(BallColor[0], 4);
            SolidColorBrush _White = this.TryFindResource("SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(_White, 4);
            SolidColorBrush _White_T = this.TryFindResource("SmartFan_BallLine_T") as SolidColorBrush;
            Pen_Line_White_T = new Pen(_White_T, 4);
            this.Resources.MergedDictionaries.Remove(_MainWindow_CW.resImageDictionary);

            // The trace starts at the bottom-right corner, duty 0, until SetRealBallStartPoint
            // runs.
            RecordPoint[0] = new Point(418, 370);

            // The grids are created once and reused, because OnRender only styles and attaches
            // them; each handler is therefore hooked once, here.
            _gr_Ball_1 = new Grid();
            _gr_Ball_2 = new Grid();
            _gr_Ball_3 = new Grid();
            _gr_Ball_1.MouseMove += Gr_ball_MouseMove;
            _gr_Ball_1.MouseLeave += Gr_ball_MouseLeave;
            _gr_Ball_1.MouseLeftButtonDown += Gr_ball_MouseLeftButtonDown;

            _gr_Ball_2.MouseMove += Gr_ball_MouseMove;
            _gr_Ball_2.MouseLeave += Gr_ball_MouseLeave;
            _gr_Ball_2.MouseLeftButtonDown += Gr_ball_MouseLeftButtonDown;

            _gr_Ball_3.MouseMove += Gr_ball_MouseMove;
            _gr_Ball_3.MouseLeave += Gr_ball_MouseLeave;
            _gr_Ball_3.MouseLeftButtonDown += Gr_ball_MouseLeftButtonDown;
        }
        /// <summary>
        /// Places point iBall from a temperature SetX and a duty SetY, both in percent:
        /// SetSmartBall(2, 50, 40) gives centre (209, 244) and grid margin (193, 228). Balls 1 and
        /// 3 also set the matching anchor's height, so the flat ends of the curve follow them.
        /// </summary>
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            BallPoint[iBall].X = SetX * 4.18;
            BallPoint[iBall].Y = 370 - SetY * 3.15;

            if (iBall == 1)
            {
                BallPoint[0].Y = BallPoint[iBall].Y;
                BallPoint[0].X = -10;
            }
            else if (iBall == 3)
            {
                // Index 4 is the right anchor: for iBall 4 the values computed above are
                // overwritten with X 420 and ball 3's height.
                BallPoint[0 + 4].Y = BallPoint[3].Y;
                BallPoint[0 + 4].X = 420;
            }
            else if (iBall == 4) 
            {
                BallPoint[0 + 4].Y = BallPoint[3].Y;
                BallPoint[0 + 4].X = 420;
            }

            Thickness _thickness = new Thickness
            {
                Left = BallPoint[iBall].X - 16,
                Top = BallPoint[iBall].Y - 16
            };
            // Only balls 1–3 have grids; the anchors change only the drawing.
            switch (iBall)
            {
                case 1: _gr_Ball_1.Margin = _thickness; break;
                case 2: _gr_Ball_2.Margin = _thickness; break;
                case 3: _gr_Ball_3.Margin = _thickness; break;
            }
            // Requests a new OnRender, so the polygon is redrawn from BallPoint.
            this.InvalidateVisual();
        }

        /// <summary>
        /// Restarts the trace with two equal points at the right edge. Call it before
        /// SetRealBallPoint, which relies on the PointIndex and point 0 set here. CurTemp is not
        /// read.
        /// </summary>
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            Array.Clear(RecordPoint, 0, 101);
            PointIndex = 1;
            // A stopped fan is plotted at duty 0, whatever duty was reported.
            if (CurSpeed == 0)
            {
                CurFanDuty = 0;
            }
            RecordPoint[0] = new Point(418, 370 - CurFanDuty * 3.15);

            RecordPoint[1] = RecordPoint[0];

            // The label goes 46.5 pixels above the point unless that is above Y 36, in which case
            // it goes 20.5 below. Duty 50 gives Y 212.5 and a label top of 166. Duty 100 gives Y
            // 55; 8.5 is too high, so the top is 75.5.
            double _Y = RecordPoint[0].Y - 10.5 - 10 - 26;
            _Y = (_Y < (41 - 5)) ? RecordPoint[0].Y + 10.5 + 10 : _Y;
            // The label's left edge is fixed at 418 − 195 = 223.
            double _X = RecordPoint[0].X - 195;

            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(_X, _Y, 0, 0);
        }

        /// <summary>
        /// Appends one duty sample at the right edge and scrolls the older samples 4.18 pixels
        /// left, so 100 samples span the 418-pixel plot; CurTemp is not read.
        /// </summary>
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            if (CurSpeed == 0)
            {
                CurFanDuty = 0;
            }
            // Written at PointIndex before the shift, so during the growing phase the loop below
            // moves only the older points.
            RecordPoint[PointIndex] = new Point(418, 370 - CurFanDuty * 3.15);
            if (PointIndex < 100)
            {
                // Growing phase: with PointIndex 1, the new point sits at 418, point 0 moves to
                // 413.82 and PointIndex becomes 2.
                for (int i = 0; i < PointIndex; i++)
                {
                    RecordPoint[i].X = RecordPoint[i].X - 4.18;
                    RecordPoint[i].Y = RecordPoint[i].Y;
                }
                PointIndex++;
            }
            else
            {
                // Full phase (PointIndex 100): each slot takes its right neighbour moved 4.18
                // left, which drops point 0; slot 99 becomes the new sample at 413.82, while slot
                // 100 keeps it at 418.
                for (int i = 0; i < PointIndex; i++)
                {
                    Point _point = RecordPoint[i + 1];
                    RecordPoint[i].X = _point.X - 4.18;
                    RecordPoint[i].Y = _point.Y;
                }
            }
            // Same placement rule as the start label, but with 16 in place of 10.5: the label goes
            // 52 above, or 26 below when that would be above Y 36.
            double _Y = RecordPoint[PointIndex - 1].Y - 16 - 10 - 26;
            _Y = (_Y < (41 - 5)) ? RecordPoint[PointIndex - 1].Y + 16 + 10 : _Y;
            double _X = RecordPoint[PointIndex - 1].X - 195;

            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(_X, _Y, 0, 0);
            this.InvalidateVisual();
        }

        /// <summary>
        /// Lightens the fill of ball index Level (0-based) when MouseIn is true and resets every
        /// other ball to white; a Level outside 0–3, or MouseIn false, leaves all balls white.
        /// </summary>
        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Level.Equals(i))
                {
                    if (MouseIn)
                    {
                        BallInsideColor[i] = new BrushConverter().ConvertFrom("#DADEE7") as SolidColorBrush;
                    }
                    else
                    {
                        BallInsideColor[i] = Brushes.White;
                    }
                }
                else
                {
                    BallInsideColor[i] = Brushes.White;
                }
            }
            this.InvalidateVisual();
        }
        /// <summary>
        /// Draws, in order, the filled curve polygon, the live trace, the curve outline, the balls
        /// and the trace's end marker. Nothing is drawn until the control is loaded, and any
        /// exception thrown while drawing is caught and ends that pass.
        /// </summary>
        protected override void OnRender(DrawingContext DC)
        {
            if (this.IsLoaded)
            {
                try
                {
                    #region 繪製線條
                    StreamGeometry streamGeometry = new StreamGeometry();
                    streamGeometry.FillRule = FillRule.Nonzero;
                    using (StreamGeometryContext geometryContext = streamGeometry.Open())
                    {
                        // A closed figure from the left anchor through the balls, the right anchor
                        // and both bottom corners, filled with the rect_SmartFan_Background
                        // gradient.
                        geometryContext.BeginFigure(BallPoint[0], true, true);
                        geometryContext.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }
                    LinearGradientBrush lg = this.TryFindResource("rect_SmartFan_Background") as LinearGradientBrush;
                    DC.DrawGeometry(lg, Pen_Line_White_T, streamGeometry);
                    #endregion
                    // Joins history points 0 through PointIndex − 1; the zero-radius ellipses mark
                    // joints with the pen only.
                    for (int i = 0; i < PointIndex-1; i++)
                    {
                        DC.DrawEllipse(TransparentColor, Pen_Line_Green, RecordPoint[i],0,0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }

                    // Outline: segments 0–1 through 3–4 trace the curve, 4–5 down the right side
                    // uses Pen_Line_White_T, and 5–6 along the bottom is drawn by both the i 5 and
                    // i 6 passes.
                    for (int i = 0; i < 7; i++)
                    {
                        if (i == 4)
                        {
                            DC.DrawLine(Pen_Line_White_T, BallPoint[i], BallPoint[i + 1]);
                        }
                        else
                        {
                            if (i == 6)
                            {
                                DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i - 1]);
                            }
                            else
                            {
                                DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i + 1]);
                            }
                        }
                    }

                    // Balls are drawn from 3 down to 1, so ball 1 ends on top where they overlap;
                    // radius 16 matches the 32-pixel grids.
                    for (int i = 3; i > 0; i--)
                    {
                        DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Static, BallPoint[i], 16, 16);
                        // All three grids are attached in one pass, and the flag clears only at i
                        // 1, the last step. A later render therefore adds them again only after a
                        // drag ends and cv_Main is cleared.
                        if (bCreatGrid)
                        {
                            if (i == 1)
                            {
                                // A Z-index above 9999 keeps the hit areas above the other
                                // children of cv_Main.
                                Panel.SetZIndex(_gr_Ball_1, (9999 + i));
                                _gr_Ball_1.Name = "gr_ball_" + i.ToString();
                                _gr_Ball_1.HorizontalAlignment = HorizontalAlignment.Left;
                                _gr_Ball_1.VerticalAlignment = VerticalAlignment.Top;
                                _gr_Ball_1.Width = 32;
                                _gr_Ball_1.Height = 32;
                                _gr_Ball_1.Background = Brushes.Transparent;
                                _gr_Ball_1.Tag = i;
                                // The margin comes from BallPoint, so re-attaching after a drag
                                // lines the grid up with the dropped position.
                                Thickness _thickness = new Thickness
                                {
                                    Left = BallPoint[i].X - 16,
                                    Top = BallPoint[i].Y - 16
                                };
                                _gr_Ball_1.Margin = _thickness;
                                cv_Main.Children.Add(_gr_Ball_1);
                                bCreatGrid = false;
                            }
                            else if (i == 2)
                            {
                                Panel.SetZIndex(_gr_Ball_2, (9999 + i));
                                _gr_Ball_2.Name = "gr_ball_" + i.ToString();
                                _gr_Ball_2.HorizontalAlignment = HorizontalAlignment.Left;
                                _gr_Ball_2.VerticalAlignment = VerticalAlignment.Top;
                                _gr_Ball_2.Width = 32;
                                _gr_Ball_2.Height = 32;
                                _gr_Ball_2.Background = Brushes.Transparent;
                                _gr_Ball_2.Tag = i;
                                Thickness _thickness = new Thickness
                                {
                                    Left = BallPoint[i].X - 16,
                                    Top = BallPoint[i].Y - 16
                                };
                                _gr_Ball_2.Margin = _thickness;
                                cv_Main.Children.Add(_gr_Ball_2);
                            }
                            else if (i == 3)
                            {
                                Panel.SetZIndex(_gr_Ball_3, (9999 + i));
                                _gr_Ball_3.Name = "gr_ball_" + i.ToString();
                                _gr_Ball_3.HorizontalAlignment = HorizontalAlignment.Left;
                                _gr_Ball_3.VerticalAlignment = VerticalAlignment.Top;
                                _gr_Ball_3.Width = 32;
                                _gr_Ball_3.Height = 32;
                                _gr_Ball_3.Background = Brushes.Transparent;
                                _gr_Ball_3.Tag = i;
                                Thickness _thickness = new Thickness
                                {
                                    Left = BallPoint[i].X - 16,
                                    Top = BallPoint[i].Y - 16
                                };
                                _gr_Ball_3.Margin = _thickness;
                                cv_Main.Children.Add(_gr_Ball_3);
                            }
                        }
                    }
                    // PointIndex 1 means only the start points exist, and the marker then sits at
                    // the fixed point (418, 350).
                    if ((PointIndex - 1) == 0)
                    {
                        Point StartPoint = new Point(418, 350);
                        DC.DrawEllipse(TransparentColor, null, StartPoint, 10.5, 10.5);
                    }
                    else
                    {
                        // Below 99 the marker sits on the newest sample, slot PointIndex − 1;
                        // otherwise slot PointIndex is used.
                        if (PointIndex < 99)
                        {
                            DC.DrawEllipse(TransparentColor, null, RecordPoint[PointIndex - 1], 10.5, 10.5);
                        }
                        else
                        {
                            DC.DrawEllipse(TransparentColor, null, RecordPoint[PointIndex], 10.5, 10.5);
                        }
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// While dragging, moves the pressed ball to the mouse, clamped so temperature and duty
        /// never decrease from ball 1 to ball 3. It then syncs the anchors, stores the new grid
        /// margin in tempThickness for the commit, and shows the reset button of the current curve.
        /// </summary>
        private void Cv_Main_MouseMove(object sender, MouseEventArgs e)
        {
            if (bMouseDown)
            {
                Grid _gr_this = sender as Grid;
                MainData.main_window_CW._UC_FanSetting.tempCureve = Convert.ToInt32(_gr_this.Tag);
                Thickness _thickness_cureve = _gr_ball.Margin;
                int i = Convert.ToInt32(_gr_ball.Tag);
                ThisMainWindow._UC_FanSetting.Grid_Tip.Visibility = Visibility.Hidden;
                // The position is relative to this control, the same pixel space as BallPoint.
                Point P = Mouse.GetPosition(this);
                // Neighbours are read before BallPoint[i] is overwritten; for ball 1 the previous
                // point is the left anchor, and for ball 3 the next point is the right anchor.
                Point _pre = BallPoint[i - 1];
                Point _next = BallPoint[i + 1];
                BallPoint[i] = P;

                // Ball 1 needs X of at least 17 and Y of no more than 350, then is kept left of
                // and below ball 2; the neighbour checks come last, so they win when the limits
                // conflict.
                if (i == 1)
                {
                    if (P.X < 17)
                    {
                        BallPoint[i].X = 17;
                    }
                    if (P.Y > 350)
                    {
                        BallPoint[i].Y = 350;
                    }

                    if (P.X > _next.X)
                    {
                        BallPoint[i].X = _next.X;
                    }
                    if (P.Y < _next.Y)
                    {
                        BallPoint[i].Y = _next.Y;
                    }
                }
                else if (i == 3)
                {
                    // Ball 3 needs X of at most 418 and Y of at least 54 (duty about 100), then is
                    // kept right of and above ball 2.
                    if (P.X > 418)
                    {
                        BallPoint[i].X = 418;
                    }
                    if (P.Y < 54)
                    {
                        BallPoint[i].Y = 54;
                    }


                    if (P.X < _pre.X)
                    {
                        BallPoint[i].X = _pre.X;
                    }
                    if (P.Y > _pre.Y)
                    {
                        BallPoint[i].Y = _pre.Y;
                    }
                }
                else
                {

                    // Ball 2 is kept inside the box between balls 1 and 3: dragging it to X 300
                    // while ball 3 is at X 260 pins its X to 260.
                    if (P.X > _next.X || P.Y < _next.Y || P.X < _pre.X || P.Y > _pre.Y)
                    {
                        if (P.X > _next.X)
                        {
                            BallPoint[i].X = _next.X;
                        }
                        if (P.Y < _next.Y)
                        {
                            BallPoint[i].Y = _next.Y;
                        }

                        if (P.X < _pre.X)
                        {
                            BallPoint[i].X = _pre.X;
                        }
                        if (P.Y > _pre.Y)
                        {
                            BallPoint[i].Y = _pre.Y;
                        }
                    }
                }

                // Leaving a 450×400 region ends the drag; the ball keeps its clamped position.
                if (P.X < 0 || P.Y < 0 || P.X > 450 || P.Y > 400)
                {
                    bMouseDown = false;
                }

                // Keeps the flat ends level with the outer balls.
                if (i == 1)
                {
                    BallPoint[0].Y = BallPoint[i].Y;
                }
                else if (i == 3)
                {
                    BallPoint[(i + 1)].Y = BallPoint[i].Y;
                }
                // The grid itself is not moved during the drag. This margin (centre − 16) is kept
                // for Calculate_Margin, and OnRender re-places the grid after the release.
                Thickness _thickness = new Thickness();
                _thickness.Left = BallPoint[i].X - 16;
                _thickness.Top = BallPoint[i].Y - 16;
                MainData.main_window_CW._UC_FanSetting.tempThickness = _thickness;
                // cv_Main.Tag selects which of four curves, 0–3, this view edits.
                switch (Convert.ToInt32(cv_Main.Tag))
                {
                    case 0: ThisMainWindow._UC_FanSetting.bt_Reset0.Visibility = Visibility.Visible; break;
                    case 1: ThisMainWindow._UC_FanSetting.bt_Reset1.Visibility = Visibility.Visible; break;
                    case 2: ThisMainWindow._UC_FanSetting.bt_Reset2.Visibility = Visibility.Visible; break;
                    case 3: ThisMainWindow._UC_FanSetting.bt_Reset3.Visibility = Visibility.Visible; break;
                }
            }
            // Runs on every move, whether or not a drag is in progress.
            this.InvalidateVisual();
        }
        /// <summary>
        /// Ends a drag: records the ball and the curve, converts the pending margin into table
        /// values and marks the settings unsaved. It then detaches the grids, so the next render
        /// re-attaches them at the new ball positions.
        /// </summary>
        private void Cv_Main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_gr_ball != null)
            {
                MainData.main_window_CW._UC_FanSetting.tempBall = Convert.ToInt32(_gr_ball.Tag);
                MainData.main_window_CW._UC_FanSetting.tempCureve = Convert.ToInt32(cv_Main.Tag);
                Thickness _thickness_cureve = _gr_ball.Margin;
                // tempThickness still holds the press-time margin if the mouse never moved.
                Calculate_Margin(MainData.main_window_CW._UC_FanSetting.tempThickness);
                MainData.main_window_CW._UC_FanSetting.bSave = false;
            }
            bMouseDown = false;
            _gr_ball = null;
            cv_Main.Children.Clear();
            bCreatGrid = true;
        }
        /// <summary>
        /// Grid pressed for the current drag; it is null when idle, which is what lets the hover
        /// handlers act.
        /// </summary>
        Grid _gr_ball = null;

        /// <summary>
        /// Starts a drag and seeds tempThickness with the ball's current margin.
        /// </summary>
        private void Gr_ball_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bMouseDown = true;
            _gr_ball = sender as Grid;
            MainData.main_window_CW._UC_FanSetting.tempThickness = _gr_ball.Margin;
        }

        /// <summary>
        /// Stops dragging and detaches the grids, without committing values or setting bCreatGrid.
        /// </summary>
        private void Gr_ball_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bMouseDown = false;
            cv_Main.Children.Clear();
        }

        /// <summary>
        /// Leaving the canvas mid-drag commits the same way a release does: it resets the ball's
        /// fill, hides the tip, stores the values and re-arms grid creation. With no drag in
        /// progress it does nothing.
        /// </summary>
        private void Cv_Main_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_gr_ball != null)
            {
                MainData.main_window_CW._UC_FanSetting.tempBall = Convert.ToInt32(_gr_ball.Tag);
                BallInsideColor[MainData.main_window_CW._UC_FanSetting.tempBall - 1] = new BrushConverter().ConvertFrom("#FFFFFF") as SolidColorBrush;
                ThisMainWindow._UC_FanSetting.Grid_Tip.Visibility = Visibility.Hidden;

                MainData.main_window_CW._UC_FanSetting.tempCureve = Convert.ToInt32(cv_Main.Tag);
                Thickness _thickness_cureve = _gr_ball.Margin;
                Calculate_Margin(MainData.main_window_CW._UC_FanSetting.tempThickness);
                bMouseDown = false;
                _gr_ball = null;
                cv_Main.Children.Clear();
                bCreatGrid = true;
            }
        }

        /// <summary>
        /// A hover exit clears the highlight and hides the tip, but is ignored during a drag.
        /// </summary>
        private void Gr_ball_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!bMouseDown)
            {
                int i = Convert.ToInt32((sender as Grid).Tag);
                BallInsideColor[i - 1] = new BrushConverter().ConvertFrom("#FFFFFF") as SolidColorBrush;
                ThisMainWindow._UC_FanSetting.Grid_Tip.Visibility = Visibility.Hidden;
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Hovering over a ball while no drag is in progress lightens its fill and shows its value
        /// tip.
        /// </summary>
        private void Gr_ball_MouseMove(object sender, MouseEventArgs e)
        {
            if (_gr_ball == null)
            {
                Grid _gr = sender as Grid;
                int i = Convert.ToInt32(_gr.Tag);
                Thickness _thickness = _gr.Margin;
                BallInsideColor[i - 1] = new BrushConverter().ConvertFrom("#DADEE7") as SolidColorBrush;
                Show_FAN_Tip(_thickness);
            }
        }

        /// <summary>
        /// Converts a ball grid margin back to duty and temperature and shows them in the settings
        /// page's tip, placed beside the ball with a horizontal offset picked by cv_Main.Tag.
        /// </summary>
        private void Show_FAN_Tip(Thickness _thickness)
        {
            int _tag = Convert.ToInt32(cv_Main.Tag);
            Console.WriteLine(cv_Main.Tag);
            int _add = 0;
            // The offsets for curves 0–3 are 275, 886, 1497 and 2108, each 611 apart after the
            // first; any other Tag leaves the offset at 0.
            switch (_tag)
            {
                case 0:
                    _add = 0 + 365 - 90;
                    break;
                case 1:
                    _add = 886;
                    break;
                case 2:
                    _add = 1497;
                    break;
                case 3:
                    _add = 2108;
                    break;
            }

            // The centre Y is Top + 16: a margin top of 228 gives 107.46 − 212 / 3.15 ≈ 40.16,
            // shown as 40%.
            double _Top = (107.46 - (_thickness.Top-16) / 3.15);
            // The centre X divided by 4.18 is the temperature: a margin left of 193 gives 209 /
            // 4.18 = 50°C, which is 122°F.
            double _Left = (_thickness.Left +16) / 4.18;
            // Only the upper bound of 100 is clamped.
            if (_Top > 100)
            {
                _Top = 100;

            }
            if (_Left > 100)
            {
                _Left = 100;
            }
            string _Str = string.Format("{0}% {1}°C/{2}°F", Math.Round(_Top, 0, MidpointRounding.AwayFromZero),
                Math.Round(_Left, 0, MidpointRounding.AwayFromZero), 
                Math.Round(_Left * 9 / 5d + 32), 0, MidpointRounding.AwayFromZero);

            ThisMainWindow._UC_FanSetting.Label_FAN_Tip.Text = _Str;

            double _MarLeft = 0;
            double _MarTop = 0;
            double _rt = 0;
            double _rb = 0;
            // The tip sits 45 pixels right of the ball plus the curve offset, and 309 below its
            // margin top; a result of 2400 or more uses +2000 in place of the offset.
            _MarLeft = _thickness.Left + 45 + _add;
            _MarTop = _thickness.Top + 20 + 233 + 56;
            if (_MarLeft >= 2400)
            {
                _MarLeft = _thickness.Left+45 + 2000;
            }
            ThisMainWindow._UC_FanSetting.Grid_Tip.Margin = new Thickness(_MarLeft, _MarTop, _rt, _rb);
            ThisMainWindow._UC_FanSetting.Grid_Tip.Visibility = Visibility.Visible;
            Console.WriteLine(_MarLeft.ToString());
        }
        /// <summary>
        /// Turns a ball margin into the stored temperature and duty levels for the ball in _gr_ball
        /// on the curve in cv_Main.Tag; both callers check that _gr_ball is set.
        /// </summary>
        private void Calculate_Margin(Thickness _thickness)
        {
            int _Cureve = Convert.ToInt32(cv_Main.Tag);
            Console.WriteLine(cv_Main.Tag);
            switch (_Cureve)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:

                    break;
            }

            // A margin top of 228 gives 100 − 244 / 3.15 + 17 ≈ 39.54, rounded to 40; a margin
            // left of 193 gives 50.
            double _Top = (100 - ((_thickness.Top + 16) / 3.15)) + 17;
            double _Left = (((_thickness.Left + 16) / 4.18));
            // Only the upper bound of 100 is clamped; Convert.ToByte throws OverflowException for
            // a value below 0.
            if (_Top > 100)
            {
                _Top = 100;

            }
            if (_Left > 100)
            {
                _Left = 100;
            }

            double _resultTop=Math.Round(_Top, 0, MidpointRounding.AwayFromZero);
            double _resultLeft = Math.Round(_Left, 0, MidpointRounding.AwayFromZero);
            // Balls 1–3 map to slots 0–2 of Level_T (from the temperature) and Level_D (from the
            // duty) in row 0 of the curve table.
            int i = Convert.ToInt32(_gr_ball.Tag) - 1;
            ThisMainWindow._UC_FanSetting._Struct_Coreliquid[0][_Cureve].Level_T[i] = Convert.ToByte(_resultLeft);
            ThisMainWindow._UC_FanSetting._Struct_Coreliquid[0][_Cureve].Level_D[i] = Convert.ToByte(_resultTop);
        }

    }
}
