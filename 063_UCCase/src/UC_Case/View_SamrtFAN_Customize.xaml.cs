/*
 * Draws and edits a fan curve on a WPF control. Three draggable points, given as temperature and
 * duty percentages, sit between fixed corners to form a filled polygon, and a scrolling trace of
 * live fan duty is drawn over it. Callers place the points with SetSmartBall and feed samples with
 * SetRealBallStartPoint and then SetRealBallPoint; OnRender paints everything from the BallPoint
 * and RecordPoint arrays and, while bCreatGrid is set, adds three transparent 32-pixel grids to
 * cv_Main as hit targets. Pressing a grid starts a drag that keeps the vertex between its
 * neighbours, and hovering shows a percent/°C/°F tip on the main window. Releasing or leaving the
 * canvas turns the last margin back into percentages and stores them in the main window's level
 * tables, then clears cv_Main so the next render adds the hit grids again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Case
{
    /// <summary>
    /// View_SamrtFAN_Customize.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN_Customize : UserControl
    {

        /// <summary>
        /// Owning window; supplies the theme dictionary, the tip grid and label, the reset buttons
        /// and the _Struct_Coreliquid level tables this view writes into.
        /// </summary>
        private UC_CaseMainWindow ThisMainWindow;

        /// <summary>
        /// Placeholders only: the constructor overwrites all four from theme keys, and a key the
        /// theme lacks leaves that entry null. Only entry 0 is used, as the colour of the ball
        /// outline pen.
        /// </summary>
        private readonly System.Windows.Media.SolidColorBrush[] BallColor =
new System.Windows.Media.SolidColorBrush[4] {
            (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5"),
            (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5"),
            (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5"),
            (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5")
};

        /// <summary>
        /// Fill of each ball, indexed by ball number minus one; hover sets #DADEE7 and leaving
        /// restores white. OnRender reads entries 0 to 2 only.
        /// </summary>
        private System.Windows.Media.SolidColorBrush[] BallInsideColor =
new System.Windows.Media.SolidColorBrush[4] { Brushes.White, Brushes.White, Brushes.White, Brushes.White };

        /// <summary>
        /// Replaced by the SmartFan_CurrentLine theme brush in the constructor; it colours the
        /// live-duty trace pens.
        /// </summary>
        private System.Windows.Media.SolidColorBrush GreenColor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#34A343");

        /// <summary>
        /// Alpha is 00, so ellipses filled with this brush and drawn without a pen add nothing
        /// visible.
        /// </summary>
        private System.Windows.Media.SolidColorBrush TransparentColor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#0034A343");
        private System.Windows.Point StartBallPoint = new Point(0, 0);
        /// <summary>
        /// Live-duty samples in canvas pixels, newest at the right. There are 101 slots because,
        /// once full, the shift loop reads index PointIndex, which is 100.
        /// </summary>
        private System.Windows.Point[] RecordPoint = new System.Windows.Point[101];

        private System.Windows.Media.Pen Pen_Line_Green;
        private System.Windows.Media.Pen Pen_Line_Green2;
        private System.Windows.Media.Pen Pen_Line_Static;
        private System.Windows.Media.Pen Pen_Line_White;
        private System.Windows.Media.Pen Pen_Line_White_T;
        /// <summary>
        /// Seven polygon vertices: 0 is the left edge level with ball 1, 1 to 3 are the draggable
        /// balls, 4 is the right edge at x 418 level with ball 3, and 5 and 6 are the bottom
        /// corners at y 405.
        /// </summary>
        private System.Windows.Point[] BallPoint;

        /// <summary>
        /// Next RecordPoint slot to write; PointIndex-1 trace segments are drawn. It grows from 1
        /// and stops at 100.
        /// </summary>
        private int PointIndex = 1;

        /// <summary>
        /// True from a press on a ball grid until release, leave, or the pointer leaving the 450 by
        /// 400 area; only then does Cv_Main_MouseMove move a vertex.
        /// </summary>
        private bool bMouseDown;

        /// <summary>
        /// Transparent hit targets for balls 1 to 3, created once and re-added to cv_Main after
        /// each clear.
        /// </summary>
        private System.Windows.Controls.Grid _gr_Ball_1;
        private System.Windows.Controls.Grid _gr_Ball_2;
        private System.Windows.Controls.Grid _gr_Ball_3;

        public bool bReset;

        /// <summary>
        /// Grid pressed for the current drag; its Tag picks the vertex. While it is non-null, hover
        /// highlighting is skipped, and release or leave commits its position.
        /// </summary>
        private System.Windows.Controls.Grid _gr_ball = null;

        /// <summary>
        /// When true, the next OnRender adds the three hit grids to cv_Main; the ball 1 branch
        /// clears it and each release sets it again.
        /// </summary>
        public bool bCreatGrid = true;
        public View_SamrtFAN_Customize(UC_CaseMainWindow _MainWindow)
        {
            InitializeComponent();
            // Kept so the mouse handlers can reach the main window's controls and data.
            this.ThisMainWindow = _MainWindow;
            // The pens below are read before this view joins the page, when only its own and
            // Application.Current's dictionaries reach it: the page lends its theme file until
            // they are made.
            this.Resources.MergedDictionaries.Add(_MainWindow.resImageDictionary);

            // TryFindResource returns null for a missing key, so each of these becomes null rather
            // than keeping the initializer brush.
            this.BallColor[0] = this.TryFindResource("SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            this.BallColor[1] = this.TryFindResource("SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            this.BallColor[2] = this.TryFindResource("SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            this.BallColor[3] = this.TryFindResource("SmartFan_Ball_4") as System.Windows.Media.SolidColorBrush;
            this.GreenColor = this.TryFindResource("SmartFan_CurrentLine") as System.Windows.Media.SolidColorBrush;

            // Every vertex starts at the origin; balls 1 to 3 stay there until SetSmartBall or a
            // drag moves them.
            this.BallPoint = new Point[7];
            for (int index = 0; index < this.BallPoint.Length; index++)
            {
                BallPoint[index] = new Point(0, 0);
            }

            // Fixed vertices: indices 4, 6 and 5 by the Length arithmetic. x -10 and y 405 lie
            // just outside the plotting area, so the filled polygon reaches past its left and
            // bottom edges.
            BallPoint[0] = new Point(-10, 0);
            BallPoint[this.BallPoint.Length - 3] = new Point(418, 0);
            BallPoint[this.BallPoint.Length - 1] = new Point(-10, 405);
            BallPoint[this.BallPoint.Length - 2] = new Point(418, 405);

            // The pens take their brushes now, while the lent dictionary is merged; removing it
            // later leaves them unchanged.
            this.Pen_Line_Green = new System.Windows.Media.Pen(GreenColor, 2);
            this.Pen_Line_Green2 = new System.Windows.Media.Pen(GreenColor, 2);
            this.Pen_Line_Static = new System.Windows.Media.Pen(BallColor[0], 4);

            var color = this.TryFindResource("SmartFan_BallLine") as System.Windows.Media.SolidColorBrush;
            this.Pen_Line_White = new System.Windows.Media.Pen(color, 4);

            var color_T = this.TryFindResource("SmartFan_BallLine_T") as System.Windows.Media.SolidColorBrush;
            this.Pen_Line_White_T = new System.Windows.Media.Pen(color_T, 4);
            this.Resources.MergedDictionaries.Remove(_MainWindow.resImageDictionary);

            // Only this slot is set; the trace is not drawn until SetRealBallStartPoint resets the
            // buffer.
            this.RecordPoint[0] = new Point(0, 400);

            // The grids and their handlers live for the whole view; cv_Main.Children.Clear only
            // detaches them, so they can be added again without new handlers.
            this._gr_Ball_1 = new Grid();
            this._gr_Ball_2 = new Grid();
            this._gr_Ball_3 = new Grid();

            this._gr_Ball_1.MouseMove += new System.Windows.Input.MouseEventHandler(this.Gr_ball_MouseMove);
            this._gr_Ball_1.MouseLeave += new System.Windows.Input.MouseEventHandler(this.Gr_ball_MouseLeave);
            this._gr_Ball_1.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Gr_ball_MouseLeftButtonDown);

            this._gr_Ball_2.MouseMove += new System.Windows.Input.MouseEventHandler(this.Gr_ball_MouseMove);
            this._gr_Ball_2.MouseLeave += new System.Windows.Input.MouseEventHandler(this.Gr_ball_MouseLeave);
            this._gr_Ball_2.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Gr_ball_MouseLeftButtonDown);

            this._gr_Ball_3.MouseMove += new System.Windows.Input.MouseEventHandler(this.Gr_ball_MouseMove);
            this._gr_Ball_3.MouseLeave += new System.Windows.Input.MouseEventHandler(this.Gr_ball_MouseLeave);
            this._gr_Ball_3.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Gr_ball_MouseLeftButtonDown);
        }
        //---這是第幾個點---X座標---Y座標
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            // Maps percentages to canvas pixels: x spans 0 to 418 for 0 to 100, and y runs from
            // 370 at 0% up to 55 at 100%. Example: SetX 50, SetY 40 gives (209, 244).
            BallPoint[iBall].X = SetX * 4.18;
            BallPoint[iBall].Y = 370.00 - ( SetY * 3.15);

            // Keeps the flat segments level: vertex 0 follows ball 1's height and vertex 4 follows
            // ball 3's, so the curve runs horizontally out to both edges.
            if (iBall == 1)
            {
                BallPoint[0].Y = BallPoint[iBall].Y;
            }
            else if (iBall == 3)
            {
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
            }

            // Puts the 32-pixel hit grid's top-left 16 pixels up and left of the centre; (209,
            // 244) gives margin 193, 228.
            Thickness _Thickness = new Thickness();
            _Thickness.Left = BallPoint[iBall].X - 16;
            _Thickness.Top = BallPoint[iBall].Y - 16;

            switch (iBall)
            {
                case 1:
                    _gr_Ball_1.Margin = _Thickness;
                    break;
                case 2:
                    _gr_Ball_2.Margin = _Thickness;
                    break;
                case 3:
                    _gr_Ball_3.Margin = _Thickness;
                    break;
            }
            
            // Only repaints; the level tables are not touched here.
            this.InvalidateVisual();
        }
        //---現在溫度---現在風扇轉速---現在RPM---
        internal void SetRealBallStartPoint(int CurTemp , int CurFanDuty , int CurSpeed)
        {
            // Starts a new trace: PointIndex 1 means no segments are drawn yet.
            System.Array.Clear(this.RecordPoint, 0, 101);
            this.PointIndex = 1;

            // A stopped fan is plotted at 0% whatever duty was reported.
            if (CurSpeed == 0)
            {
                CurFanDuty = 0;
            }

            // Both the first two slots hold the starting sample at the right edge, so the first
            // SetRealBallPoint already has a segment to draw.
            this.RecordPoint[0] = new Point(418, 370.00 - (CurFanDuty * 3.15));
            this.RecordPoint[1] = this.RecordPoint[0];

            // Label goes 223 pixels from the left and 46.5 pixels above the sample; if that would
            // end above y 36 it goes 20.5 below instead. Example: duty 100 gives y 55, 55 - 46.5 =
            // 8.5 < 36, so y becomes 75.5.
            double x = this.RecordPoint[0].X - 195;
            double y = this.RecordPoint[0].Y - ( 10.5 + 10 + 26);
            if (y < 36)
            {
                y = this.RecordPoint[0].Y + (10.5 + 10);
            }
            this.FanSpeed.Text = CurSpeed.ToString() + " RPM";

            this.Canvas_FanSpeed.Margin = new Thickness(x, y, 0, 0);
        }
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            if (CurSpeed == 0)
            {
                CurFanDuty = 0;
            }

            // Each new sample enters at x 418, at the same duty-to-y mapping as SetSmartBall.
            this.RecordPoint[this.PointIndex] = new Point(418, 370.00 - (CurFanDuty * 3.15));
            // Growing phase: earlier samples slide 4.18 pixels left and the buffer grows. After
            // the first call from the start state, slot 0 is at 413.82 and slot 1 at 418.
            if (this.PointIndex < 100)
            {
                for (int index = 0; index < this.PointIndex; index++)
                {
                    this.RecordPoint[index].X = this.RecordPoint[index].X - 4.18;
                    this.RecordPoint[index].Y = this.RecordPoint[index].Y;
                }

                this.PointIndex++;
            }
            else
            {
                // Full phase: every slot takes its right neighbour's point moved 4.18 left,
                // dropping the oldest. The new sample in slot 100 reappears in slot 99 at 413.82,
                // which is the last point drawn.
                for (int index = 0; index < this.PointIndex; index++)
                {
                    Point _point = this.RecordPoint[index + 1];

                    this.RecordPoint[index].X = _point.X - 4.18;
                    this.RecordPoint[index].Y = _point.Y;
                }
            }

            // Label follows the newest drawn sample, with the same layout as the start method but
            // 16-pixel spacing: 52 above, or 26 below if that would go above y 36.
            double x = this.RecordPoint[this.PointIndex-1].X - 195;
            double y = this.RecordPoint[this.PointIndex-1].Y - (16 + 10 + 26);
            if (y < 36)
            {
                y = this.RecordPoint[this.PointIndex - 1].Y + (16 + 10);
            }
            this.FanSpeed.Text = CurSpeed.ToString() + " RPM";

            this.Canvas_FanSpeed.Margin = new Thickness(x, y, 0, 0);
            this.InvalidateVisual();
        }
        //input index , MouseIn = 滑鼠有放在上面
        internal void SetSmartBallColor(int Level,Boolean MouseIn)
        {
            // Level is a zero-based ball index; only that ball gets the hover shade, and only when
            // MouseIn is true. Every other ball goes back to white, so a Level outside 0 to 3
            // clears all of them.
            for (int i = 0; i < 4; i++)
            {
                if (Level.Equals(i))
                {
                    if (MouseIn)
                    {
                        this.BallInsideColor[i] = (SolidColorBrush)new BrushConverter().ConvertFrom("#DADEE7");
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
        /// Paints the filled curve, the live trace, the edges, the balls and the current-sample
        /// marker. On the first render of each cycle it also adds the hit grids to cv_Main.
        /// </summary>
        protected override void OnRender(System.Windows.Media.DrawingContext DC)
        {
            // Nothing is drawn before Loaded, and any exception while drawing is swallowed, so a
            // failing paint leaves the control blank instead of crashing.
            if (this.IsLoaded)
            {
                try
                {
                    // Closed, filled figure through all seven vertices: the area under the curve
                    // down to the off-canvas bottom corners.
                    System.Windows.Media.StreamGeometry streamGeometry = new System.Windows.Media.StreamGeometry();
                    streamGeometry.FillRule = System.Windows.Media.FillRule.Nonzero;

                    using (System.Windows.Media.StreamGeometryContext context = streamGeometry.Open())
                    {
                        context.BeginFigure(BallPoint[0], true, true);
                        context.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }

                    // Looked up on every render from the resources in reach of this control; a
                    // null brush just leaves the polygon unfilled.
                    System.Windows.Media.LinearGradientBrush newClipGeometry = (this.TryFindResource("rect_SmartFan_Background") as System.Windows.Media.LinearGradientBrush);

                    DC.DrawGeometry(newClipGeometry, Pen_Line_White_T, streamGeometry);

                    // Joins consecutive trace samples; a zero-radius ellipse adds no fill.
                    for (int iIndex = 0; iIndex < PointIndex - 1; iIndex++)
                    {
                        DC.DrawEllipse(TransparentColor, Pen_Line_Green, RecordPoint[iIndex], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[iIndex], RecordPoint[iIndex + 1]);
                    }
                    // Outlines edges 0-1 through 5-6. Edge 4-5, the right-hand vertical side, uses
                    // the alternate pen.
                    for (int linecount = 0; linecount < 6; linecount++)
                    {
                        if (linecount == 4)
                        {
                            DC.DrawLine(Pen_Line_White_T, BallPoint[linecount], BallPoint[linecount + 1]);
                        }
                        else if (linecount == 6)
                        {
                            DC.DrawLine(Pen_Line_White, BallPoint[linecount], BallPoint[linecount - 1]);
                        }
                        else
                        {
                            DC.DrawLine(Pen_Line_White, BallPoint[linecount], BallPoint[linecount + 1]);
                        }
                    }
                    // Runs from ball 3 down to 1 so grids 3 and 2 are added before the ball 1
                    // branch clears bCreatGrid; the reverse order would add only grid 1.
                    for (int iBall = 3; iBall > 0; iBall--)
                    {
                        DC.DrawEllipse(BallInsideColor[iBall-1], Pen_Line_Static, BallPoint[iBall], 16, 16);
                        if (bCreatGrid)
                        {
                                if (iBall == 1)
                                {
                                    // Z index above 9999 keeps the hit grid over the other
                                    // children of cv_Main.
                                    Panel.SetZIndex(_gr_Ball_1, 9999 + iBall);
                                    _gr_Ball_1.Name = "gr_ball_" + iBall.ToString();
                                    _gr_Ball_1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    _gr_Ball_1.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                    _gr_Ball_1.Width = 32;
                                    _gr_Ball_1.Height = 32;
                                    _gr_Ball_1.Background = Brushes.Transparent;
                                    _gr_Ball_1.Tag = iBall;

                                    Thickness _Thickness = new Thickness();
                                    _Thickness.Left = BallPoint[iBall].X - 16;
                                    _Thickness.Top = BallPoint[iBall].Y - 16;
                                    _gr_Ball_1.Margin = _Thickness;

                                    this.cv_Main.Children.Add(_gr_Ball_1);

                                    this.bCreatGrid = false;
                                }
                                else if(iBall == 2)
                                {
                                    Panel.SetZIndex(_gr_Ball_2, 9999 + iBall);
                                    _gr_Ball_2.Name = "gr_ball_" + iBall.ToString();
                                    _gr_Ball_2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    _gr_Ball_2.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                    _gr_Ball_2.Width = 32;
                                    _gr_Ball_2.Height = 32;
                                    _gr_Ball_2.Background = Brushes.Transparent;
                                    _gr_Ball_2.Tag = iBall;

                                    Thickness _Thickness = new Thickness();
                                    _Thickness.Left = BallPoint[iBall].X - 16;
                                    _Thickness.Top = BallPoint[iBall].Y - 16;
                                    _gr_Ball_2.Margin = _Thickness;

                                    this.cv_Main.Children.Add(_gr_Ball_2);
                                }
                                else if(iBall == 3)
                                {
                                    Panel.SetZIndex(_gr_Ball_3, 9999 + iBall);
                                    _gr_Ball_3.Name = "gr_ball_" + iBall.ToString();
                                    _gr_Ball_3.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    _gr_Ball_3.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                    _gr_Ball_3.Width = 32;
                                    _gr_Ball_3.Height = 32;
                                    _gr_Ball_3.Background = Brushes.Transparent;
                                    _gr_Ball_3.Tag = iBall;

                                    Thickness _Thickness = new Thickness();
                                    _Thickness.Left = BallPoint[iBall].X - 16;
                                    _Thickness.Top = BallPoint[iBall].Y - 16;
                                    _gr_Ball_3.Margin = _Thickness;

                                    this.cv_Main.Children.Add(_gr_Ball_3);
                                }
                        }
                    }

                    // Marker over the newest sample. PointIndex 1 has no trace, so a fixed point
                    // at (418, 350) is used; from 99 on it uses slot PointIndex rather than
                    // PointIndex-1.
                    if (PointIndex - 1 == 0)
                    {
                        Point Pe = new Point(418, 350);
                        DC.DrawEllipse(TransparentColor, null, Pe, 10.5, 10.5);
                    }else if(PointIndex< 99)
                    {
                        DC.DrawEllipse(TransparentColor, null, RecordPoint[PointIndex - 1], 10.5, 10.5);
                    }
                    else
                    {
                        DC.DrawEllipse(TransparentColor, null, RecordPoint[PointIndex], 10.5, 10.5);
                    }

                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Drag handler: while a ball is held it moves that vertex to the pointer and clamps it,
        /// keeping temperature and duty from falling left to right. Without a drag it only
        /// repaints.
        /// </summary>
        private void Cv_Main_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.bMouseDown == true)
            {
                var _gr = sender as Grid;
                // The shared curve index is taken from the sender's Tag.
                MainData.main_window.tempCureve = Convert.ToInt32(_gr.Tag);

                var _thickness = _gr_ball.Margin;
                int iIndex = Convert.ToInt32(_gr_ball.Tag);

                this.ThisMainWindow.Grid_Tip.Visibility = Visibility.Hidden;

                // Measured against this control, the same space as BallPoint.
                Point _Point = Mouse.GetPosition(this);

                var _Ball = this.BallPoint[iIndex - 1];
                var _Ball2 = this.BallPoint[iIndex + 1];

                // Takes the raw pointer first; the checks below pull it back from the original
                // pointer values, not from values already clamped.
                this.BallPoint[iIndex] = _Point;

                // Ball 1: no further left than x 17, no lower than y 350, and not right of or
                // above ball 2.
                if (iIndex == 1)
                {//--第一個B點--
                    if (_Point.X < 17)
                    {
                        this.BallPoint[iIndex].X = 17;
                    }
                    if (_Point.Y > 350)
                    {
                        this.BallPoint[iIndex].Y = 350;
                    }
                    if (_Point.X > this.BallPoint[iIndex + 1].X)
                    {
                        this.BallPoint[iIndex].X = this.BallPoint[iIndex + 1].X;
                    }
                    if (_Point.Y < this.BallPoint[iIndex + 1].Y)
                    {
                        this.BallPoint[iIndex].Y = this.BallPoint[iIndex + 1].Y;
                    }
                }
                else if (iIndex == 3)
                {//--D點--
                    // Ball 3: no further right than x 418, no higher than y 54, and not left of or
                    // below ball 2.
                    if (_Point.X > 418)
                    {
                        this.BallPoint[iIndex].X = 418;
                    }
                    if (_Point.Y < 54)
                    {
                        this.BallPoint[iIndex].Y = 54;
                    }
                    if (_Point.X < this.BallPoint[iIndex - 1].X)
                    {
                        this.BallPoint[iIndex].X = this.BallPoint[iIndex - 1].X;
                    }
                    if (_Point.Y > this.BallPoint[iIndex - 1].Y)
                    {
                        this.BallPoint[iIndex].Y = this.BallPoint[iIndex - 1].Y;
                    }
                }
                else if(_Point.X > this.BallPoint[iIndex + 1].X || _Point.Y < this.BallPoint[iIndex + 1].Y || 
                    _Point.X < this.BallPoint[iIndex - 1].X || _Point.Y > this.BallPoint[iIndex - 1].Y)
                {
                    /*
                     c點往D點拉
                     c點不能超過B的X和Y
                     
                     B點不能超過A的X和Y
                    */
                    if (_Point.X > this.BallPoint[iIndex + 1].X)
                    {
                        // Ball 2 stays between its neighbours on both axes; the lower-left checks
                        // run last, so ball 1 wins if they conflict.
                        this.BallPoint[iIndex].X = this.BallPoint[iIndex + 1].X;
                    }
                    if (_Point.Y < this.BallPoint[iIndex + 1].Y)
                    {
                        this.BallPoint[iIndex].Y = this.BallPoint[iIndex + 1].Y;
                    }
                    if (_Point.X < this.BallPoint[iIndex - 1].X)
                    {
                        this.BallPoint[iIndex].X = this.BallPoint[iIndex - 1].X;
                    }
                    if (_Point.Y > this.BallPoint[iIndex - 1].Y)
                    {
                        this.BallPoint[iIndex].Y = this.BallPoint[iIndex - 1].Y;
                    }
                }

                // Leaving the 450 by 400 area ends the drag but keeps _gr_ball, so release or
                // leave still commits the position.
                if (_Point.X<0 || _Point.Y<0 || _Point.X > 450 || _Point.Y > 400)
                {
                    this.bMouseDown = false;
                }

                // Same levelling rule as SetSmartBall, so the flat edge segments follow the ball
                // while dragging.
                if (iIndex == 1)
                {
                    BallPoint[0].Y = BallPoint[iIndex].Y;
                }
                else if (iIndex == 3)
                {
                    BallPoint[iIndex + 1].Y = BallPoint[iIndex].Y;
                }

                // Only the new margin is recorded; the hit grid is not moved. Calculate_Margin
                // reads tempThickness on release.
                Thickness _Thickness = new Thickness();
                _Thickness.Left = this.BallPoint[iIndex].X - 16;
                _Thickness.Top = this.BallPoint[iIndex].Y - 16;

                MainData.main_window.tempThickness = _Thickness;

                // Reveals the reset button of the curve named by cv_Main.Tag; other values show
                // none.
                switch (Convert.ToInt32(cv_Main.Tag))
                {
                    case 0:
                        this.ThisMainWindow.bt_Reset1.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        this.ThisMainWindow.bt_Reset2.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        this.ThisMainWindow.bt_Reset3.Visibility = Visibility.Visible;
                        break;
                    case 3:
                        this.ThisMainWindow.bt_Reset4.Visibility = Visibility.Visible;
                        break;
                }
            }
            // Repaints on every move so the dragged vertex and polygon follow the pointer.
            this.InvalidateVisual();
        }

        /// <summary>
        /// Commits a drag: tempThickness holds the last margin computed during the move. Then it
        /// detaches the hit grids and sets bCreatGrid so the next render re-adds them at the new
        /// ball positions.
        /// </summary>
        private void Cv_Main_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            if (_gr_ball != null)
            {
                // Ball number and curve index are published to the main window before the tables
                // are written.
                MainData.main_window.tempBall = Convert.ToInt32(_gr_ball.Tag);
                MainData.main_window.tempCureve = Convert.ToInt32(cv_Main.Tag);

                Thickness _Thickness = _gr_ball.Margin;

                Calculate_Margin(MainData.main_window.tempThickness);
            }

            this.bMouseDown = false;

            this._gr_ball = null;

            this.cv_Main.Children.Clear();
            this.bCreatGrid = true;
        }

        /// <summary>
        /// Starts a drag of the pressed ball and seeds tempThickness with its current margin, so a
        /// press without movement commits the same position.
        /// </summary>
        private void Gr_ball_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            bMouseDown = true;

            _gr_ball = sender as Grid;
            MainData.main_window.tempThickness = _gr_ball.Margin;
        }
        private void Gr_ball_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            bMouseDown = false;
        
            this.cv_Main.Children.Clear();
        }

        /// <summary>
        /// Leaving the canvas while a ball is held commits like a release, so a drag cannot stay
        /// open after the pointer leaves.
        /// </summary>
        private void Cv_Main_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_gr_ball != null)
            {
                MainData.main_window.tempBall = Convert.ToInt32(_gr_ball.Tag);
                this.BallInsideColor[MainData.main_window.tempBall - 1] = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");

                this.ThisMainWindow.Grid_Tip.Visibility = Visibility.Hidden;

                MainData.main_window.tempCureve = Convert.ToInt32(cv_Main.Tag);

                Thickness _Thickness = _gr_ball.Margin;

                Calculate_Margin(MainData.main_window.tempThickness);

                this.bMouseDown = false;

                this._gr_ball = null;

                this.cv_Main.Children.Clear();
                this.bCreatGrid = true;
            }
        }

        /// <summary>
        /// Ends the hover look only when no button is held; during a drag the pointer often slips
        /// off the small grid.
        /// </summary>
        private void Gr_ball_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (bMouseDown != true)
            {
                var _gr = sender as Grid;
                int iIndex = Convert.ToInt32(_gr.Tag);

                this.BallInsideColor[iIndex - 1] = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");

                this.ThisMainWindow.Grid_Tip.Visibility = Visibility.Hidden;
                this.InvalidateVisual();
            }

        }

        /// <summary>
        /// Hover feedback is given only when no ball is held: shade the ball and show its value
        /// tip.
        /// </summary>
        private void Gr_ball_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_gr_ball == null)
            {
                var _gr = sender as Grid;
                int iIndex = Convert.ToInt32(_gr.Tag);

                var _thickness = _gr.Margin;

                this.BallInsideColor[iIndex - 1] = (SolidColorBrush)new BrushConverter().ConvertFrom("#DADEE7");

                this.Show_FAN_Tip(_thickness);
            }       
        }

        /// <summary>
        /// Shows the hovered ball's value as duty %, °C and °F beside the ball in main-window
        /// coordinates.
        /// </summary>
        private void Show_FAN_Tip(Thickness _thickness)
        {
            var iIndex = Convert.ToInt32(cv_Main.Tag);

            Console.WriteLine(cv_Main.Tag);

            int iMargin = 0;

            // Horizontal offset for the curve index in cv_Main.Tag, in steps of 611; any other
            // index leaves 0.
            switch (iIndex)
            {
                case 0:
                    iMargin = 275;
                    break;
                case 1:
                    iMargin = 886;
                    break;
                case 2:
                    iMargin = 1497;
                    break;
                case 3:
                    iMargin = 2108;
                    break;
            }

            // Inverts the pixel mapping: Top-16 is centre y minus 32, so this gives about duty +
            // 0.16 and X is Left+16 over 4.18. Example: margin 193, 228 gives 50 °C and 40.16 →
            // 40%.
            double _Y = 107.46 - ((_thickness.Top - 16) / 3.15);
            double _X = (_thickness.Left + 16) / 4.18;

            if (_Y > 100)
            {
                _Y = 100;
            }
            if (_X > 100)
            {
                _X = 100;
            }

            // Fahrenheit comes from the unrounded Celsius; 50 °C shows as 122 °F.
            string _tip = string.Format("{0}% {1}°C/{2}°F", Math.Round(_Y, 0, MidpointRounding.AwayFromZero), Math.Round(_X, 0, MidpointRounding.AwayFromZero), Math.Round((_X * 9 / 5) + 32, 0, MidpointRounding.AwayFromZero));

            this.ThisMainWindow.Label_FAN_Tip.Text = _tip;

            double Base_Top = 0, Base_Left = 0, Left = 0, Top = 0;

            // Fixed offsets move the tip from this canvas's space into the main window's grid.
            Base_Left = _thickness.Left + 45 + iMargin;
            Base_Top = _thickness.Top + 20/*遊覽區的Top*/ + 846 + 56;

            this.ThisMainWindow.Grid_Tip.Margin = new Thickness(Base_Left, Base_Top, Left, Top);
            this.ThisMainWindow.Grid_Tip.Visibility = Visibility.Visible;
            Console.WriteLine(Base_Left.ToString());
        }



        /// <summary>
        /// Turns a ball margin into rounded temperature and duty and stores them for ball
        /// _gr_ball.Tag on curve cv_Main.Tag. _gr_ball must be non-null; both callers check.
        /// </summary>
        private void Calculate_Margin(Thickness _thickness)
        {
            var iIndex = Convert.ToInt32(cv_Main.Tag);

            Console.WriteLine(cv_Main.Tag);

            switch (iIndex)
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

                // The same inversion with different constants: 117 - centre y / 3.15, about duty -
                // 0.46. Margin top 228 gives 39.54, which rounds to 40, as the tip shows.
                double _Y = 100 - ((_thickness.Top + 16) / 3.15) + 17;
            double _X = (_thickness.Left + 16) / 4.18;

            if (_Y > 100)
            {
                _Y = 100;
            }
            if (_X > 100)
            {
                _X = 100;
            }

            var iResultY = Math.Round(_Y, 0, MidpointRounding.AwayFromZero);
            var iResultX = Math.Round(_X, 0, MidpointRounding.AwayFromZero);
            // Level arrays use zero-based ball slots, ball 1 in slot 0.
            int index = Convert.ToInt32(this._gr_ball.Tag) - 1;

            // Convert.ToByte throws for values outside 0 to 255; the 100 caps above and the drag
            // clamps keep values within that range.
            ThisMainWindow._Struct_Coreliquid[0][iIndex].Level_T[index] = Convert.ToByte(iResultX);
            ThisMainWindow._Struct_Coreliquid[0][iIndex].Level_D[index] = Convert.ToByte(iResultY);
        }
    }
}
