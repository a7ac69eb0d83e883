/*
 * Draws a fan curve and a live duty trace on a fixed 1430 by 315 pixel field, where temperature 0
 * to 100 maps to X at 14.3 pixels per degree and duty 0 to 100 maps to Y from 315 up to 0 at 3.15
 * pixels per percent. SetSmartBall places the curve's points and SetRealBallStartPoint /
 * SetRealBallPoint feed samples into a scrolling history; both only update point arrays and then
 * call InvalidateVisual, and OnRender draws everything from those arrays. Mouse handlers on the
 * ball grids turn a grid's Margin back into duty and temperature and show the tip on the main
 * window.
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
    /// View_SamrtFAN_Silent.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN_Silent : UserControl
    {

        //--FAN info--=

        private UC_CaseMainWindow ThisMainWindow;

        /// <summary>
        /// Only entries 0 to 2 are replaced by theme brushes in the constructor; entry 3 keeps this
        /// initial color.
        /// </summary>
        SolidColorBrush[] BallColor = new SolidColorBrush[] {
            (SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5")),
            (SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5")),
            (SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5")),
            (SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFrom("#7e57c5")) };
        /// <summary>
        /// Every entry from 0 to 2 is replaced by the SmartFan_Ball_1 brush in the constructor.
        /// </summary>
        SolidColorBrush[] BallInsideColor = new SolidColorBrush[] {
            Brushes.Blue,
            Brushes.Blue,
            Brushes.Blue,
            Brushes.Blue};
        SolidColorBrush GreenColor = (SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFrom("#34A343"));
        SolidColorBrush TransparentColor = (SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFrom("#0034A343"));

        Pen Pen_Line_Green;
        Pen Pen_Line_Green2;
        Pen Pen_Line_Static;
        Pen Pen_Line_White;
        Pen Pen_Line_White_T;

        Point StartBallPoint = new Point(0, 0);
        /// <summary>
        /// Seven polygon points: 0 is the left edge, 1 to 3 are the balls, 4 and 5 are the top and
        /// bottom right corners, and 6 is the bottom left corner.
        /// </summary>
        Point[] BallPoint;
        /// <summary>
        /// Trace history: up to 100 visible points plus slot 100, which receives each new sample
        /// once the history is full.
        /// </summary>
        Point[] RecordPoint = new Point[101];
        /// <summary>
        /// Number of filled trace slots; OnRender draws PointIndex-1 segments.
        /// </summary>
        int PointIndex = 1;
        bool bFirt;

        public View_SamrtFAN_Silent(UC_CaseMainWindow _MainWindow)
        {
            InitializeComponent();
            ThisMainWindow = _MainWindow;
            // The pens below are read before this view joins the page, when only its own and
            // Application.Current's dictionaries reach it: the page lends its theme file until
            // they are made.
            this.Resources.MergedDictionaries.Add(_MainWindow.resImageDictionary);
 

            // TryFindResource returns null for a missing key, so each brush depends on the merged
            // theme dictionary.
            BallColor[0] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("SmartFan_Ball_3") as SolidColorBrush;

            BallInsideColor[0] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallInsideColor[1] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallInsideColor[2] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;

            GreenColor = this.TryFindResource("SmartFan_CurrentLine") as SolidColorBrush;
            BallPoint = new Point[7];
            for (int i = 0; i < BallPoint.Length; i++)
            { BallPoint[i] = new Point(0, 0); }
            // Points 0 and 4 sit at X -10 and 1430 with their Y set by balls 1 and 3, so the curve
            // runs flat beyond the outer balls.
            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(1430, 0);
            // Y 320 is below the 315 baseline, so the closed polygon fills the whole area under
            // the curve.
            BallPoint[BallPoint.Length - 1] = new Point(-10, 320);
            BallPoint[BallPoint.Length - 2] = new Point(1430, 320);

            Pen_Line_Green = new Pen(GreenColor, 2);
            Pen_Line_Green2 = new Pen(GreenColor, 2);
            Pen_Line_Static = new Pen(BallColor[0], 0);
            SolidColorBrush WhiteColor = this.TryFindResource("SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(WhiteColor, 4);
            SolidColorBrush WhiteColorT = this.TryFindResource("SmartFan_BallLine_T") as SolidColorBrush;
            Pen_Line_White_T = new Pen(WhiteColorT, 4);
            // The pens already hold their brushes, so the borrowed dictionary can be removed
            // again.
            this.Resources.MergedDictionaries.Remove(_MainWindow.resImageDictionary);
            RecordPoint[0] = new Point(1430, 0);
            bFirt = true;

        }

        #region "BallControl"
        /// <summary>
        /// SetX and SetY are on a 0 to 100 scale: X 40 and Y 60 give X 572 and Y 315 minus 189,
        /// which is 126.
        /// </summary>
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            BallPoint[iBall].X = (SetX / 10) * 143;
            BallPoint[iBall].Y = 315 - ((SetY / 10) * 31.5d);
            // Moving ball 1 drags point 0 to the same height, and moving ball 3 drags point 4, so
            // the flat ends follow the outer balls.
            if (iBall == 1)
            { BallPoint[0].Y = BallPoint[iBall].Y;}
            else if (iBall == 3)
            { BallPoint[iBall + 1].Y = BallPoint[iBall].Y; }
            this.InvalidateVisual();
        }
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            // Resets the history to one zero-length segment at the current reading.
            PointIndex = 1;
            // A stopped fan is drawn at duty 0, that is Y 315, whatever duty was reported.
            if (CurSpeed == 0)
            { CurFanDuty = 0; }
            // Example: 57 gives X 815.1. Duty scales at 3.15 px per percent.
            RecordPoint[0] = new Point((CurTemp / 10.0) * 143, 315 - ((CurFanDuty) * 3.15d));
            RecordPoint[1] = RecordPoint[0];


            // The RPM label sits 195 px left of the point, kept between -20 and 1430.
            double setX = RecordPoint[0].X - 195;
            setX = (setX < 0) ? -20 : (setX > 1430) ? 1430 : setX;
            // The label goes 46.5 px above the point (10.5 radius, 10 gap and 26 label height); if
            // that is above 36, it moves 20.5 px below: Y 50 gives 3.5, so the label is placed at
            // 70.5.
            double setY = (RecordPoint[0].Y - (10.5 + 10)) - 26;
            setY = ((setY < 36)) ? RecordPoint[0].Y + 10.5 + 10 : setY;


            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(setX, setY, 0, 0);
        }
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            if (CurSpeed == 0)
            { CurFanDuty = 0; }
            // Each new sample enters at the right edge, X 1430; it is written before the shift, so
            // the shift loop below leaves it in place.
            RecordPoint[PointIndex] = new Point(1430, 315 - ((CurFanDuty) * 3.15d));
            // Until 100 points are filled, older points slide 14.3 px left and the count grows, so
            // the trace grows leftward from the right edge.
            if (PointIndex < 100)
            {
                for (int rIdx = 0; rIdx < PointIndex; rIdx++)
                {
                    //向左位移一格
                    RecordPoint[rIdx].X = RecordPoint[rIdx].X - 14.3d;
                    RecordPoint[rIdx].Y = RecordPoint[rIdx].Y;
                }
                PointIndex++;

            }
            else
            {
                // When full, each slot takes its right neighbour's old Y one step left; slot 0 is
                // pinned to X 0 and slot 99 to X 1430, so slot 99 holds the newest sample, and
                // PointIndex stays at 100.
                for (int rIdx = 0; rIdx < PointIndex; rIdx++)
                {
                    Point pNext = RecordPoint[rIdx + 1];
                    if (rIdx == 0)
                    {
                        RecordPoint[rIdx].X = 0;
                    }
                    else if (rIdx == 99)
                    {
                        RecordPoint[rIdx].X = 1430;
                    }
                    else
                    {
                        RecordPoint[rIdx].X = pNext.X - 14.3d;
                    }
                    RecordPoint[rIdx].Y = pNext.Y;
                }
            }

            // PointIndex-1 is the newest visible sample in both branches, and the label follows it
            // using the same above-or-below rule as at start.
            double setX = RecordPoint[PointIndex - 1].X - 195;
            double setY = (RecordPoint[PointIndex - 1].Y - (10.5 + 10)) - 26;
            setY = ((setY < 36)) ? RecordPoint[PointIndex - 1].Y + 10.5 + 10 : setY;

            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(setX, setY, 0, 0);

            this.InvalidateVisual();
        }

        /// <summary>
        /// Drawing happens only after the control has loaded, and any exception while drawing is
        /// swallowed, so a missing brush results in a blank field instead of a crash.
        /// </summary>
        protected override void OnRender(DrawingContext DC)
        {
            if (this.IsLoaded)
            {
                try
                {
                    StreamGeometry streamGeometry = new StreamGeometry();
                    streamGeometry.FillRule = FillRule.Nonzero;
                    using (StreamGeometryContext streamGeometryContext = streamGeometry.Open())
                    {
                        // The figure is closed and filled, so the segment from point 6 back to
                        // point 0 closes off the bottom left edge.
                        streamGeometryContext.BeginFigure(BallPoint[0], true, true);
                        streamGeometryContext.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }
                    LinearGradientBrush linearGradientBrush = this.TryFindResource("rect_SmartFan_Background") as LinearGradientBrush;
                    DC.DrawGeometry(linearGradientBrush, Pen_Line_White_T, streamGeometry);
                    //BallPoint
               
                    for (int i = 0; i < 6; i++)
                    {
                        // Segment 4 to 5, the right edge, uses the translucent pen; every other
                        // edge from 0 to 5 uses the solid white pen.
                        if (i == 4)
                        { DC.DrawLine(Pen_Line_White_T, BallPoint[i], BallPoint[i + 1]); }
                        else if (i == 6)
                        { DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i - 1]); }
                        else
                        { DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i + 1]); }
                    }         
                    // Only balls 1 to 3 get circles of radius 10.5, the same radius used by the
                    // label and tip offsets.
                    for (int i = 3; i > 0; i--)
                    {
                        //inside
                        DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Static, new Point(BallPoint[i].X, BallPoint[i].Y), 10.5, 10.5);
   
                    }
                    // Draws the history as a polyline from the oldest to the newest sample.
                    for (int i = 0; i < PointIndex-1; i++)
                    {
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }
                }
                catch {}
            }
        }
        #endregion
        #region "Fan_Ball"


        private void Gr_ball_MouseLeave(object sender, MouseEventArgs e)
        {
            // Ball grid names need at least three parts separated by underscores, and the third
            // must parse as an integer, or Convert.ToInt32 throws.
            string[] arrName = (sender as Grid).Name.Split(new char[] { '_' });
            if (arrName.Length >= 3)
            {
                int ball = Convert.ToInt32(arrName[2]);
                ThisMainWindow.Grid_Tip.Visibility = Visibility.Hidden;
                this.InvalidateVisual();
            }

        }

        private void Gr_ball_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Grid MoveGrid = (sender) as Grid;
            // The tip is computed from the ball grid's Margin, not from the pointer position.
            Thickness mousePos = MoveGrid.Margin;

            string[] arrName = (sender as Grid).Name.Split(new char[] { '_' });
            if (arrName.Length >= 3)
            {
                int ball = Convert.ToInt32(arrName[2]);
                {
                    Show_FAN_Tip(mousePos);
                }
                this.InvalidateVisual();
            }

        }

        private void Show_FAN_Tip(Thickness _thickness)
        {
            // Margin plus the 10.5 radius gives the ball centre: Top 115.5 gives 126, and 100
            // minus 126 / 3.15 is 60 percent.
            double FanDuty = 100 - ((_thickness.Top + 10.5) / 3.15);

            // Left 561.5 gives a centre of 572, which is 40 °C; Fahrenheit is computed from the
            // unrounded value, so 40 gives 104 °F.
            double temp = (_thickness.Left + 10.5) / 14.3;
            string Tip = string.Format("{0}% {1}°C/{2}°F", Math.Round(FanDuty, 0, MidpointRounding.AwayFromZero), Math.Round(temp, 0, MidpointRounding.AwayFromZero), Math.Round(temp * 9 / 5 + 32), 0, MidpointRounding.AwayFromZero);
            ThisMainWindow.Label_FAN_Tip.Text = Tip;
            double offsetX = 0;
            double offsetY = 0;
            double OffsetToBottom = 0;
            double OffsetToRight = 0;
            //左-圖上-標題列-
            // 員設定ball距離  + base 所有空間到邊
            double Left = 0;
            double Top = 0;
            // Fixed offsets of 727 and 923 px move the ball's local position into the main
            // window's coordinates, where Grid_Tip is placed.
            Left = _thickness.Left + 45 + 611 + 71;
            Top = _thickness.Top + 20 + 846+57;
            ThisMainWindow.Grid_Tip.Margin = new Thickness(Left, Top, OffsetToRight, OffsetToBottom);
            ThisMainWindow.Grid_Tip.Visibility = Visibility.Visible;
        }
        #endregion

        #region //RGB 發光色塊
        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Level.Equals(i))
                {
                }
            }
            this.InvalidateVisual();
        }
        #endregion
    }
}
