/*
 * Draws and edits a fan curve in a WPF control: a filled polygon through three draggable balls,
 * plus a scrolling line of live fan-duty samples. Ball and anchor positions live in BallPoint, and
 * live samples in RecordPoint. The setter methods change them and call InvalidateVisual, and
 * OnRender repaints from both arrays. On a render where bCreatGrid is set, OnRender also adds
 * transparent 32x32 Grids over the balls as hit targets. Mouse handlers drag a ball and limit its
 * position. On release or leave they convert it back to temperature and duty and write it into the
 * owner window's curve data, then clear the Grids so the next render rebuilds them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// View_SamrtFAN_Customize.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN_Customize : UserControl
    {
        /// <summary>
        /// Owner window; it supplies the tip label, the reset buttons and the _Struct_Coreliquid
        /// table that finished drags are written into.
        /// </summary>
        UC_CaseMainWindow ThisMainWindow;

        /// <summary>
        /// Outline brushes for the balls; the constructor replaces these literals with theme
        /// resources, and only index 0 feeds a pen.
        /// </summary>
        SolidColorBrush[] BallColor = new SolidColorBrush[] { (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"), (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"), (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"),
                                                              (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5") };

        /// <summary>
        /// Fill of each ball, indexed by ball number minus one; hover handlers swap in a grey tint
        /// and restore white.
        /// </summary>
        SolidColorBrush[] BallInsideColor = new SolidColorBrush[] { Brushes.White, Brushes.White, Brushes.White, Brushes.White };

        /// <summary>
        /// Replaced in the constructor by the SmartFan_CurrentLine resource before Pen_Line_Green
        /// is built from it.
        /// </summary>
        SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");
        /// <summary>
        /// Alpha is zero, so shapes filled with this brush draw no visible fill.
        /// </summary>
        SolidColorBrush TransparentColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#0034A343");

        private Pen Pen_Line_Green;
        private Pen Pen_Line_Green2;
        private Pen Pen_Line_Static;
        private Pen Pen_Line_White;
        private Pen Pen_Line_White_T;
        Point StartBallPoint = new Point(0, 0);
        /// <summary>
        /// Seven points forming the closed curve polygon: 0 is the left anchor, 1 to 3 are the
        /// draggable balls, 4 the right anchor, and 5 and 6 the bottom corners.
        /// </summary>
        Point[] BallPoint;
        /// <summary>
        /// History of live samples: up to 100 shifting points plus one spare slot used while the
        /// window slides.
        /// </summary>
        Point[] RecordPoint = new Point[101];
        /// <summary>
        /// Next free slot in RecordPoint; points 0 to PointIndex-1 form the drawn history line.
        /// </summary>
        int PointIndex = 1;
        //判斷滑鼠按下,准備移動中
        private bool bMouseDown = false;

        /// <summary>
        /// Reused hit-target Grids for balls 1 to 3; _gr_ball holds the one being dragged, or null
        /// when no drag is in progress.
        /// </summary>
        private Grid _gr_Ball_1;
        private Grid _gr_Ball_2;
        private Grid _gr_Ball_3;
        private Grid _gr_ball;

        public bool bReset;
        /// <summary>
        /// While true, the next OnRender positions the three Grids and adds them to cv_Main; mouse
        /// up and leave set it back to true after clearing the children.
        /// </summary>
        public bool bCreatGrid = true;

        /// <summary>
        /// Loads theme brushes, lays out the fixed polygon corners, builds the pens and wires the
        /// hit Grids once; the same Grid objects are re-added after every Children.Clear.
        /// </summary>
        public View_SamrtFAN_Customize(UC_CaseMainWindow _MainWindow)
        {
            InitializeComponent();

            ThisMainWindow = _MainWindow;
            // A missing resource leaves a null entry, because 'as' yields null instead of
            // throwing.
            BallColor[0] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("SmartFan_Ball_3") as SolidColorBrush;
            BallColor[3] = this.TryFindResource("SmartFan_Ball_4") as SolidColorBrush;
            GreenColor = this.TryFindResource("SmartFan_CurrentLine") as SolidColorBrush;


            BallPoint = new Point[7];
            for (int iBall = 0; iBall < BallPoint.Length; ++iBall) {
                BallPoint[iBall] = new Point(0, 0);
            }
            // Anchors sit outside the plot: x -10 on the left and 418 on the right, with y 405
            // below the bottom. Their heights are later tied to balls 1 and 3.
            BallPoint[0] = new Point(-10, 0);       //StartPoint - 1
            BallPoint[BallPoint.Length - 3] = new Point((450 - 32), 0);   //EndPoint + 1
            BallPoint[BallPoint.Length - 1] = new Point(-10, 405);
            BallPoint[BallPoint.Length - 2] = new Point((450 - 32), 405);

            // The pens must be built after the resource lookups, because each pen captures the
            // brush it is given at construction.
            Pen_Line_Green = new Pen(GreenColor, 2);
            Pen_Line_Green2 = new Pen(GreenColor, 2);
            Pen_Line_Static = new Pen(BallColor[0], 4);
            SolidColorBrush Ball_BallLineColor = this.TryFindResource("SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(Ball_BallLineColor, 4);
            SolidColorBrush Ball_BallLine_TColor = this.TryFindResource("SmartFan_BallLine_T") as SolidColorBrush;
            Pen_Line_White_T = new Pen(Ball_BallLine_TColor, 4);

            // Placeholder start of the history; SetRealBallStartPoint overwrites it.
            RecordPoint[0] = new Point(0, 400);

            #region 創角按鈕

            _gr_Ball_1 = new Grid();
            _gr_Ball_2 = new Grid();
            _gr_Ball_3 = new Grid();

            // All three Grids share the same handlers and tell themselves apart by Tag, which
            // OnRender sets to the ball number.
            _gr_Ball_1.MouseMove += new MouseEventHandler(Gr_ball_MouseMove);
            _gr_Ball_1.MouseLeave += new MouseEventHandler(Gr_ball_MouseLeave);
            _gr_Ball_1.MouseLeftButtonDown += new MouseButtonEventHandler(Gr_ball_MouseLeftButtonDown);

            _gr_Ball_2.MouseMove += new MouseEventHandler(Gr_ball_MouseMove);
            _gr_Ball_2.MouseLeave += new MouseEventHandler(Gr_ball_MouseLeave);
            _gr_Ball_2.MouseLeftButtonDown += new MouseButtonEventHandler(Gr_ball_MouseLeftButtonDown);

            _gr_Ball_3.MouseMove += new MouseEventHandler(Gr_ball_MouseMove);
            _gr_Ball_3.MouseLeave += new MouseEventHandler(Gr_ball_MouseLeave);
            _gr_Ball_3.MouseLeftButtonDown += new MouseButtonEventHandler(Gr_ball_MouseLeftButtonDown);

            #endregion 創角按鈕
        }

        /// <summary>
        /// Converts a curve value (x and y on a 0 to 100 scale) into control pixels for ball iBall.
        /// For example, (2, 50, 60) gives X = 209 and Y = 370 - 189 = 181, so the hit Grid margin
        /// is (193, 165).
        /// </summary>
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            BallPoint[iBall].X = SetX * 4.18;
            BallPoint[iBall].Y = 370 - (SetY * 3.15);

            // The end anchors copy the height of their neighbour ball, so the filled area stays
            // flat beyond balls 1 and 3; BallPoint.Length - 4 is ball 3.
            if (iBall == 1)
            {
                BallPoint[0].Y = BallPoint[iBall].Y;
            }
            else if (iBall == BallPoint.Length - 4)
            {
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
            }

            // Subtracting 16, half the 32-pixel Grid, centres the hit target on the ball.
            Thickness thickness = new Thickness();
            thickness.Left = BallPoint[iBall].X - 16;
            thickness.Top = BallPoint[iBall].Y - 16;

            switch (iBall)
            {
                case 1:
                    _gr_Ball_1.Margin = thickness;
                    break;
                case 2:
                    _gr_Ball_2.Margin = thickness;
                    break;
                case 3:
                    _gr_Ball_3.Margin = thickness;
                    break;
            }

            this.InvalidateVisual();
        }

        /// <summary>
        /// Restarts the live history with two copies of the current duty at the right edge (x 418),
        /// then places the RPM label beside it.
        /// </summary>
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            Array.Clear(RecordPoint, 0, 101);
            PointIndex = 1;

            // A stopped fan is plotted at duty 0 whatever duty was reported.
            if (CurSpeed == 0)
                CurFanDuty = 0;

            RecordPoint[0] = new Point(418, 370 - (CurFanDuty * 3.15));
            RecordPoint[1] = RecordPoint[0];

            // The label sits 195 px left of the point and about 46.5 px above it. If that would
            // put it above y 36, it goes 20.5 px below instead. For example, duty 100 gives Y 55,
            // so YY = 8.5 and the label moves to 75.5.
            double XX = (RecordPoint[0].X - 195);
            double YY = (RecordPoint[0].Y - 10.5) - 10 - 26;
            YY = YY < 36 ? (RecordPoint[0].Y + 10.5 + 10) : YY;
            FanSpeed.Text = CurSpeed + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(XX, YY, 0, 0);
        }

        /// <summary>
        /// Appends one live sample at the right edge and scrolls the older ones 4.18 px left, so
        /// 100 samples span the 418 px plot width.
        /// </summary>
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            if (CurSpeed == 0)
                CurFanDuty = 0;

            // The newest sample is always written at x 418 in slot PointIndex before the shift.
            RecordPoint[PointIndex] = new Point(418, 370 - (CurFanDuty * 3.15));

            // While filling, every older point moves left one step and the count grows. Once
            // PointIndex reaches 100 it stays there.
            if (PointIndex < 100)
            {
                for (int ID = 0; ID < PointIndex; ++ID)
                {
                    RecordPoint[ID].X = RecordPoint[ID].X - 4.18;
                    RecordPoint[ID].Y = RecordPoint[ID].Y;
                }
                ++PointIndex;
            }
            else
            {
                // Full window: each slot takes its successor shifted left, dropping the oldest
                // sample. Slot 100 keeps the raw newest point at 418, and slot 99 gets a copy of
                // it at 413.82.
                for (int ID = 0; ID < PointIndex; ++ID)
                {
                    Point NextPoint = RecordPoint[ID + 1];
                    RecordPoint[ID].X = NextPoint.X - 4.18;
                    RecordPoint[ID].Y = NextPoint.Y;
                }
            }

            // Same label placement rule as SetRealBallStartPoint, but offset by 16 instead of 10.5
            // around the latest drawn point.
            double XX = (RecordPoint[PointIndex - 1].X - 195);
            double YY = (RecordPoint[PointIndex - 1].Y - 16) - 10 - 26;
            YY = YY < 36 ? (RecordPoint[PointIndex - 1].Y + 16 + 10) : YY;
            FanSpeed.Text = CurSpeed + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(XX, YY, 0, 0);

            this.InvalidateVisual();
        }

        /// <summary>
        /// Tints ball Level (0 to 3) grey when MouseIn is true and resets every other ball to
        /// white, so at most one ball is highlighted.
        /// </summary>
        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            for (int iLevel = 0; iLevel < 4; ++iLevel)
            {
                if (Level.Equals(iLevel))
                {
                    if (MouseIn)
                    {
                        BallInsideColor[iLevel] = (SolidColorBrush)new BrushConverter().ConvertFrom("#DADEE7");
                    }
                    else
                    {
                        BallInsideColor[iLevel] = Brushes.White;
                    }
                }
                else
                {
                    BallInsideColor[iLevel] = Brushes.White;
                }
            }

            this.InvalidateVisual();
        }

        /// <summary>
        /// Paints the curve fill and outline, the live history, the balls, and a marker at the
        /// latest sample. On a render with bCreatGrid set, it also adds the hit Grids.
        /// </summary>
        protected override void OnRender(DrawingContext DC)
        {
            // Before loading, the theme brushes and cv_Main may not be ready, so nothing is drawn.
            if (!this.IsLoaded)
                return;
            try
            {
                // The figure is closed and filled, so the path 0→1→…→6 returns to the left anchor
                // and shades the area under the curve.
                StreamGeometry BackgroundStream = new StreamGeometry();
                BackgroundStream.FillRule = FillRule.Nonzero;
                using (StreamGeometryContext CreatStream = BackgroundStream.Open())
                {
                    CreatStream.BeginFigure(BallPoint[0], true, true);
                    Point[] PstPoint = BallPoint.Skip(1).ToArray();

                    CreatStream.PolyLineTo(PstPoint, true, false);
                }

                var GmetryDrawing = TryFindResource("rect_SmartFan_Background") as LinearGradientBrush;
                // The background gradient is looked up on every render; if it is absent, the
                // geometry is drawn with only its outline.
                DC.DrawGeometry(GmetryDrawing, Pen_Line_White_T, BackgroundStream);

                // Connects consecutive history samples; with PointIndex 1 (no samples yet) the
                // loop does nothing.
                for (int iPoint = 0; iPoint < PointIndex - 1; ++iPoint)
                {
                    DC.DrawEllipse(TransparentColor, Pen_Line_Green, RecordPoint[iPoint], 0, 0);
                    DC.DrawLine(Pen_Line_Green, RecordPoint[iPoint], RecordPoint[iPoint + 1]);
                }

                // Strokes each polygon edge. The right edge (4→5) uses the translucent pen and the
                // rest use the solid line pen.
                for (int iLine = 0; iLine < BallPoint.Length - 1; ++iLine)
                {
                    if (iLine == BallPoint.Length - 3)
                    {
                        DC.DrawLine(Pen_Line_White_T, BallPoint[iLine], BallPoint[iLine + 1]);
                    }
                    else if (iLine == BallPoint.Length - 1)
                    {
                        DC.DrawLine(Pen_Line_White, BallPoint[iLine], BallPoint[iLine - 1]);
                    }
                    else
                    {
                        DC.DrawLine(Pen_Line_White, BallPoint[iLine], BallPoint[iLine + 1]);
                    }
                }
                // Balls are drawn from 3 down to 1. The Grid branch for ball 1 clears bCreatGrid,
                // and it runs last, so all three Grids are added in the same pass.
                for (int iBall = BallPoint.Length - 4; iBall > 0; --iBall)
                {
                    DC.DrawEllipse(BallInsideColor[iBall - 1], Pen_Line_Static, BallPoint[iBall], 16, 16);
                    // Adding a Grid that is already in cv_Main.Children would throw, so this flag
                    // limits the adds to one pass per Children.Clear.
                    if (bCreatGrid)
                    {
                        if (iBall == 1)
                        {
                            // The high z-index keeps the hit Grids above other cv_Main content so
                            // they receive the mouse.
                            Grid.SetZIndex(_gr_Ball_1, 9999 + iBall);
                            _gr_Ball_1.Name = $"gr_ball_{iBall}";
                            _gr_Ball_1.HorizontalAlignment = HorizontalAlignment.Left;
                            _gr_Ball_1.VerticalAlignment = VerticalAlignment.Top;
                            _gr_Ball_1.Width = 32;
                            _gr_Ball_1.Height = 32;
                            _gr_Ball_1.Background = Brushes.Transparent;
                            _gr_Ball_1.Tag = iBall;
                            Thickness margin = new Thickness();
                            margin.Left = BallPoint[iBall].X - 16;
                            margin.Top = BallPoint[iBall].Y - 16;
                            _gr_Ball_1.Margin = margin;
                            cv_Main.Children.Add(_gr_Ball_1);
                            bCreatGrid = false;
                        }
                        else if (iBall == 2)
                        {
                            Grid.SetZIndex(_gr_Ball_2, 9999 + iBall);
                            _gr_Ball_2.Name = $"gr_ball_{iBall}";
                            _gr_Ball_2.HorizontalAlignment = HorizontalAlignment.Left;
                            _gr_Ball_2.VerticalAlignment = VerticalAlignment.Top;
                            _gr_Ball_2.Width = 32;
                            _gr_Ball_2.Height = 32;
                            _gr_Ball_2.Background = System.Windows.Media.Brushes.Transparent;
                            _gr_Ball_2.Tag = iBall;
                            Thickness margin = new Thickness();
                            margin.Left = BallPoint[iBall].X - 16;
                            margin.Top = BallPoint[iBall].Y - 16;
                            _gr_Ball_2.Margin = margin;
                            cv_Main.Children.Add(_gr_Ball_2);
                        }
                        else if (iBall == 3)
                        {
                            Grid.SetZIndex(_gr_Ball_3, 9999 + iBall);
                            _gr_Ball_3.Name = $"gr_ball_{iBall}";
                            _gr_Ball_3.HorizontalAlignment = HorizontalAlignment.Left;
                            _gr_Ball_3.VerticalAlignment = VerticalAlignment.Top;
                            _gr_Ball_3.Width = 32;
                            _gr_Ball_3.Height = 32;
                            _gr_Ball_3.Background = System.Windows.Media.Brushes.Transparent;
                            _gr_Ball_3.Tag = iBall;
                            Thickness margin = new Thickness();
                            margin.Left = BallPoint[iBall].X - 16;
                            margin.Top = BallPoint[iBall].Y - 16;
                            _gr_Ball_3.Margin = margin;
                            cv_Main.Children.Add(_gr_Ball_3);
                        }
                    }
                }

                // Marks the latest sample with a circle of radius 10.5. With no samples a fixed
                // point (418, 350) is used, and once PointIndex reaches 99 the marker uses slot
                // PointIndex.
                if (PointIndex - 1 == 0)
                {
                    Point XXX = new Point(418, 350);
                    DC.DrawEllipse(TransparentColor, null, XXX, 10.5, 10.5);
                }
                else if (PointIndex < 99)
                {
                    DC.DrawEllipse(TransparentColor, null, RecordPoint[PointIndex - 1], 10.5, 10.5);
                }
                else
                {
                    DC.DrawEllipse(TransparentColor, null, RecordPoint[PointIndex], 10.5, 10.5);
                }
            }
            catch (Exception EX)
            {

            }

        }

        /// <summary>
        /// While a ball is held, moves it to the pointer and limits it so the curve never falls as
        /// x grows. It also keeps the anchors level, stores the new margin for the later commit and
        /// shows this curve's reset button.
        /// </summary>
        private void Cv_Main_MouseMove(object sender, MouseEventArgs e)
        {
            if (bMouseDown)
            {
                Grid gr = sender as Grid;

                // tempCureve takes the sender's Tag here, and is overwritten with cv_Main.Tag when
                // the drag is committed.
                MainData.main_window.tempCureve = Convert.ToInt32(gr.Tag);

                int movidBall = Convert.ToInt32(_gr_ball.Tag);

                ThisMainWindow.Grid_Tip.Visibility = Visibility.Hidden;

                //Change Point Position
                Point point = e.GetPosition(this);

                // Both coordinates are taken first, then clamped below; the pointer position is in
                // this control's coordinates.
                BallPoint[movidBall] = point;

                #region Mouse_Restric
                // Ball 1 stays right of x 17, above y 350, left of ball 2 and no higher than ball
                // 2 (smaller Y is higher on screen).
                if (movidBall == 1)
                {
                    if (point.X < 17)
                    {
                        BallPoint[movidBall].X = 17;
                    }

                    if (point.Y > 350)
                    {
                        BallPoint[movidBall].Y = 350;
                    }

                    if (point.X > BallPoint[movidBall + 1].X)
                    {
                        BallPoint[movidBall].X = BallPoint[movidBall + 1].X;
                    }

                    if (point.Y < BallPoint[movidBall + 1].Y)
                    {
                        BallPoint[movidBall].Y = BallPoint[movidBall + 1].Y;
                    }
                }
                else if (movidBall == 3)
                {
                    // Ball 3 stays left of x 418, below y 54, right of ball 2 and no lower than
                    // it.
                    if (point.X > 418)
                    {
                        BallPoint[movidBall].X = 418;
                    }
                    if (point.Y < 54)
                    {
                        BallPoint[movidBall].Y = 54;
                    }

                    if (point.X < BallPoint[movidBall - 1].X)
                    {
                        BallPoint[movidBall].X = BallPoint[movidBall - 1].X;
                    }
                    if (point.Y > BallPoint[movidBall - 1].Y)
                    {
                        BallPoint[movidBall].Y = BallPoint[movidBall - 1].Y;
                    }
                }
                else if (point.X > BallPoint[movidBall + 1].X || point.Y < BallPoint[movidBall + 1].Y || point.X < BallPoint[movidBall - 1].X || point.Y > BallPoint[movidBall - 1].Y)
                {
                    // Ball 2 is clamped between its neighbours on both axes.
                    if (point.X > BallPoint[movidBall + 1].X)
                    {
                        BallPoint[movidBall].X = BallPoint[movidBall + 1].X;
                    }

                    if (point.Y < BallPoint[movidBall + 1].Y)
                    {
                        BallPoint[movidBall].Y = BallPoint[movidBall + 1].Y;
                    }

                    if (point.X < BallPoint[movidBall - 1].X)
                    {
                        BallPoint[movidBall].X = BallPoint[movidBall - 1].X;
                    }

                    if (point.Y > BallPoint[movidBall - 1].Y)
                    {
                        BallPoint[movidBall].Y = BallPoint[movidBall - 1].Y;
                    }
                }
                #endregion Mouse_Restric

                // Leaving the 450x400 area ends the drag, but the clamped position from this move
                // is still kept.
                if (point.X < 0 || point.Y < 0 || point.X > 450 || point.Y > 400)
                {
                    bMouseDown = false;
                }

                // Keeps the end anchors level with balls 1 and 3, as SetSmartBall does.
                if (movidBall == 1)
                {
                    BallPoint[0].Y = BallPoint[movidBall].Y;
                }
                else if (movidBall == 3)
                {
                    BallPoint[movidBall + 1].Y = BallPoint[movidBall].Y;
                }

                // Only the stored margin changes here. The Grid itself is not moved until it is
                // re-added after release.
                Thickness thickness2 = new Thickness();
                thickness2.Left = BallPoint[movidBall].X - (32 / 2);
                thickness2.Top = BallPoint[movidBall].Y - (32 / 2);
                MainData.main_window.tempThickness = thickness2;
                // cv_Main.Tag selects which of the four curves this control shows; other values
                // reveal no reset button.
                switch (Convert.ToInt32(cv_Main.Tag))
                {
                    case 0:
                        ThisMainWindow.bt_Reset1.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        ThisMainWindow.bt_Reset2.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        ThisMainWindow.bt_Reset3.Visibility = Visibility.Visible;
                        break;
                    case 3:
                        ThisMainWindow.bt_Reset4.Visibility = Visibility.Visible;
                        break;
                }

            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// Commits a drag: writes the held ball's final position into the curve data, then removes
        /// the hit Grids so the next render rebuilds them at the new ball positions.
        /// </summary>
        private void Cv_Main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_gr_ball != null)
            {
                MainData.main_window.tempBall = Convert.ToInt32(_gr_ball.Tag);
                MainData.main_window.tempCureve = Convert.ToInt32(cv_Main.Tag);
                // This must run before _gr_ball is cleared, because Calculate_Margin reads
                // _gr_ball.Tag to pick the ball.
                Calculate_Margin(MainData.main_window.tempThickness);
            }
            bMouseDown = false;
            _gr_ball = null;
            cv_Main.Children.Clear();
            bCreatGrid = true;
        }

        /// <summary>
        /// Starts a drag on the pressed Grid. It seeds tempThickness with the Grid's current
        /// margin, so a click without movement commits the unchanged position.
        /// </summary>
        private void Gr_ball_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bMouseDown = true;
            _gr_ball = sender as Grid;
            MainData.main_window.tempThickness = _gr_ball.Margin;
        }

        private void Gr_ball_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bMouseDown = false;
            cv_Main.Children.Clear();
        }

        /// <summary>
        /// Leaving the canvas mid-drag commits the ball just like a button release, and also clears
        /// its hover tint and the tip.
        /// </summary>
        private void Cv_Main_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_gr_ball != null)
            {
                MainData.main_window.tempBall = Convert.ToInt32(_gr_ball.Tag);

                BallInsideColor[MainData.main_window.tempBall - 1] = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");

                ThisMainWindow.Grid_Tip.Visibility = Visibility.Hidden;

                MainData.main_window.tempCureve = Convert.ToInt32(cv_Main.Tag);
                Calculate_Margin(MainData.main_window.tempThickness);
                bMouseDown = false;
                _gr_ball = null;
                cv_Main.Children.Clear();
                bCreatGrid = true;
            }
        }

        /// <summary>
        /// Clears a ball's hover tint and hides the tip, except while dragging, when the tint and
        /// tip are left as they are.
        /// </summary>
        private void Gr_ball_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bMouseDown)
            {
                return;
            }

            Grid gr = sender as Grid;
            int iBall = Convert.ToInt32(gr.Tag);

            BallInsideColor[iBall - 1] = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");

            ThisMainWindow.Grid_Tip.Visibility = Visibility.Hidden;
            this.InvalidateVisual();
        }

        /// <summary>
        /// Hover feedback runs only when no ball is held: it tints the ball and shows its value
        /// tip.
        /// </summary>
        private void Gr_ball_MouseMove(object sender, MouseEventArgs e)
        {
            if (_gr_ball == null)
            {
                
                Grid gr = sender as Grid;
                int iBall = Convert.ToInt32(gr.Tag);

                Thickness thickness = gr.Margin;

                BallInsideColor[iBall - 1] = (SolidColorBrush)new BrushConverter().ConvertFrom("#DADEE7");

                Show_FAN_Tip(thickness);
            }
        }

        /// <summary>
        /// Turns a hit Grid's margin back into duty and temperature for the tip text, then places
        /// the tip in the owner window.
        /// </summary>
        private void Show_FAN_Tip(Thickness _thickness)
        {

            int CB1 = Convert.ToInt32(cv_Main.Tag);
            Console.WriteLine($"{cv_Main.Tag}");

            int Ms = 0;
            // Each curve panel shifts the tip 611 px further right: 275, 886, 1497 and 2108 for
            // tags 0 to 3, and 0 for any other tag.
            switch (CB1)
            {
                case 0:
                    Ms =  275;
                    break;
                case 1:
                    Ms = 886;
                    break;
                case 2:
                    Ms = 1497;
                    break;
                case 3:
                    Ms = 2108;
                    break;
            }

            // Worked example: a ball at (209, 181) has margin (193, 165). PY = 107.46 - 149/3.15 ≈
            // 60.16, shown as 60%, and PX = 209/4.18 = 50. Only the upper bound of 100 is clamped.
            double Mouse_PY = 107.46 - ((_thickness.Top - 16) / 3.15);

            double Mouse_PX = (_thickness.Left + 16) / 4.18;
           
            if (Mouse_PY > 100)
            {
                Mouse_PY = 100;
            }
            if (Mouse_PX > 100)
            {
                Mouse_PX = 100;
            }
            string str1 = "";
            double dDC = Math.Round(Mouse_PY, 0, MidpointRounding.AwayFromZero);
            double nTemp = Math.Round(Mouse_PX, 0, MidpointRounding.AwayFromZero);
            // Fahrenheit comes from the unrounded Celsius value: 50 °C gives 50 × 9/5 + 32 = 122
            // °F.
            double nF = Math.Round((Mouse_PX * 9.0 / 5.0) + 32, 0, MidpointRounding.AwayFromZero);

            str1 = string.Format("{0}% {1}°C/{2}°F", dDC, nTemp, nF);
            ThisMainWindow.Label_FAN_Tip.Text = str1;

            double nX = 0, nY = 0, nRight = 0, nButtom = 0;


            // The tip is offset from the ball margin by the panel shift plus 45 px across and 922
            // px down (20 + 846 + 56) inside the owner window.
            nX = (_thickness.Left) + 45 + Ms;
            nY = (_thickness.Top) + 20 + 846 + 56;
            ThisMainWindow.Grid_Tip.Margin = new Thickness(nX, nY, nRight, nButtom);
            ThisMainWindow.Grid_Tip.Visibility = Visibility.Visible;

            Console.WriteLine($"{nX}");
        }

        /// <summary>
        /// Converts the stored margin back to temperature and duty (0 to 100) and stores them as
        /// bytes in the selected curve's level tables, at the held ball's slot.
        /// </summary>
        private void Calculate_Margin(Thickness _thickness)
        {
            int CB1 = Convert.ToInt32(cv_Main.Tag);
            Console.WriteLine($"{cv_Main.Tag}");
            // For margin top 165, this gives 117 - 181/3.15 ≈ 59.54, rounded to 60. Ball 1's drag
            // limits (Y ≤ 350, X ≥ 17) keep the lowest results near 5.9 and 4.1.
            double Mouse_PY = 100 - (_thickness.Top + 16) / 3.15 + 17;
            double Mouse_PX = (_thickness.Left + 16) / 4.18;
                       
            if (Mouse_PY > 100)
            {
                Mouse_PY = 100;
            }
            if (Mouse_PX > 100)
            {
                Mouse_PX = 100;
            }
            double dDC = Math.Round(Mouse_PY, 0, MidpointRounding.AwayFromZero);
            double nTemp = Math.Round(Mouse_PX, 0, MidpointRounding.AwayFromZero);
            #region BallIndex
            // The Tag holds ball 1 to 3, so iBall is the 0-based table slot. Convert.ToByte rounds
            // and throws if a value falls outside 0 to 255.
            int iBall = Convert.ToInt32(_gr_ball.Tag) - 1;
            ThisMainWindow._Struct_Coreliquid[0][CB1].Level_T[iBall] = Convert.ToByte(nTemp);
            ThisMainWindow._Struct_Coreliquid[0][CB1].Level_D[iBall] = Convert.ToByte(dDC);
            #endregion
        }
    }
}
