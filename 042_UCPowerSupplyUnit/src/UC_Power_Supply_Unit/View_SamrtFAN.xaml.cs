/*
 * Draws a fan-curve chart as a WPF control: an 11-point outline (BallPoint) filled with a gradient
 * brush, seven ball markers on it, and a green history trail of up to 100 samples (RecordPoint).
 * Inputs map onto a 594-pixel-high area where Y grows downward, with X = value × 14.1 and trail Y
 * = 594 − duty × 5.94, so duty 100 lands at Y 0. SetSmartBall moves a marker and SetRealBallPoint
 * extends the trail, and both request a redraw. SetRealBallStartPoint resets the trail, and
 * UpdateBallColor swaps brushes and pens for the next OnRender.
 */
using CS_CommonAPI;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// View_SamrtFAN.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// BallColor[0] supplies the brush for Pen_Line_Green3 in the constructor; UpdateBallColor
        /// refills all four from PSU_Ball_1.
        /// </summary>
        private SolidColorBrush[] BallColor = new SolidColorBrush[4] { 
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5"),
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5"),
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5"),
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5") 
        };

        /// <summary>
        /// One fill per drawn ball: OnRender paints BallPoint[i] with BallInsideColor[i − 1] for i
        /// from 1 to 7.
        /// </summary>
        private SolidColorBrush[] BallInsideColor = new SolidColorBrush[7] {
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5"),
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5"),
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5"),
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5"),
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5"),
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5"),
            (SolidColorBrush) new BrushConverter().ConvertFrom("#7e57c5")
        };

        /// <summary>
        /// The literal is overwritten in the constructor by the PSU_CurrentLine lookup, which
        /// yields null if the key isn't found.
        /// </summary>
        private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");

        /// <summary>
        /// Pen_Line_Green draws the history trail. Pen_Line_White draws the curve segments, and
        /// Pen_Line_White_T outlines the filled shape and the segment from point 8 to 9.
        /// </summary>
        private Pen Pen_Line_Green;
        private Pen Pen_Line_Green2;
        private Pen Pen_Line_Green3;
        private Pen Pen_Line_White;
        private Pen Pen_Line_White_T;

        /// <summary>
        /// Eleven outline points: 0 and 10 sit at X −10 on the top and bottom edges, 9 is the
        /// bottom-right corner (1025, 594), 8 starts at the top-right (1025, 0), and 1 to 7 are the
        /// movable balls.
        /// </summary>
        private Point[] BallPoint;

        private Point StartBallPoint = new Point(0.0, 0.0);
        /// <summary>
        /// History slots. PointIndex stops at 99, so the highest slot written or read is 99, inside
        /// the 100-element array.
        /// </summary>
        private Point[] RecordPoint = new Point[100];
        private int PointIndex = 1;


        /// <summary>
        /// A new LinearGradientBrush has no gradient stops and paints transparent, so the fill
        /// shows nothing until UpdateBallColor assigns rect_PSU_Background.
        /// </summary>
        LinearGradientBrush brush = new LinearGradientBrush();

        public View_SamrtFAN()
        {
            this.InitializeComponent();

            // In Avalon, some style might be loss after massive CSS.
            // I don't know what issue, so I add hard code here to prevent this issue.
            if(BallColor[0] == null)
            {
                Log.RecordLogWriter("** [Debug] Set ball color error.", true);
                BallColor[0] = (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5");
                BallColor[1] = (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5");
                BallColor[2] = (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5");
                BallColor[3] = (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5");
            }

            // Looked up before the pens below are built, so Pen_Line_Green and Pen_Line_Green2
            // take whatever this returns, null included.
            GreenColor = TryFindResource("PSU_CurrentLine") as SolidColorBrush;
            // All eleven points start at the origin, and then the four fixed corners are set; with
            // Length 11, Length − 3, − 2 and − 1 are indexes 8, 9 and 10.
            BallPoint = new Point[11];
            for (int index = 0; index < BallPoint.Length; ++index)
                BallPoint[index] = new Point(0.0, 0.0);
            BallPoint[0] = new Point(-10.0, 0.0);
            BallPoint[BallPoint.Length - 3] = new Point(1025.0, 0.0);
            BallPoint[BallPoint.Length - 1] = new Point(-10.0, 594.0);
            BallPoint[BallPoint.Length - 2] = new Point(1025.0, 594.0);

            // UpdateBallColor never rebuilds these three pens, so they keep the brushes found here
            // even after a theme change.
            this.Pen_Line_Green = new Pen((System.Windows.Media.Brush)this.GreenColor, 4.0);
            this.Pen_Line_Green2 = new Pen((System.Windows.Media.Brush)this.GreenColor, 4.0);
            this.Pen_Line_Green3 = new Pen((System.Windows.Media.Brush)this.BallColor[0], 4.0);
            SolidColorBrush brush1 = TryFindResource("PSU_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(brush1, 2.0);
            SolidColorBrush brush_T = TryFindResource("PSU_BallLine_T") as SolidColorBrush;
            Pen_Line_White_T = new Pen(brush_T, 2.0);
        }

        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            // Worked numbers: SetX 40 gives X 564, and SetY 25 gives Y 594 − 25 / 5 × 59.4 = 297.
            // iBall is not range-checked: a value outside 0–10 throws, and 0 or 8–10 would move
            // fixed outline corners.
            this.BallPoint[iBall].X = SetX * 14.1;
            this.BallPoint[iBall].Y = 594.0 - SetY / 5.0 * 59.4;

            // Ball 7 is copied into point 8, which replaces the (1025, 0) corner, so the outline
            // runs from ball 7 to the bottom-right corner at (1025, 594).
            if(iBall == 7)
            {
                this.BallPoint[iBall+1].Y = this.BallPoint[iBall].Y;
                this.BallPoint[iBall+1].X = this.BallPoint[iBall].X;
            }
            InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty)
        {
            // Resets the trail: slots 0 and 1 hold the same point, and with PointIndex 1 OnRender
            // draws no history until SetRealBallPoint runs. For example, temp 40 and duty 50 give
            // (564, 297). No redraw is requested here.
            this.PointIndex = 1;
            this.RecordPoint[0] = new Point((double)CurTemp * 14.1, 594.0 - (double)CurFanDuty * 5.94);
            this.RecordPoint[1] = this.RecordPoint[0];
        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
        {
            // Writes the new sample into slot PointIndex, then walks the earlier slots upward.
            // Each slot takes the Y of the slot after it and that slot's X minus 14.1, and it
            // reads the next slot before that slot is rewritten. Right after a start, sample (564,
            // 297) gives slot 1 = (564, 297) and slot 0 = (549.9, 297), and PointIndex becomes 2.
            this.RecordPoint[this.PointIndex] = new Point((double)CurTemp * 14.1, 594.0 - (double)CurFanDuty * 5.94);;

            for (int index = 0; index < this.PointIndex; ++index)
            {
                this.RecordPoint[index].X = this.RecordPoint[index + 1].X - 14.1;
                this.RecordPoint[index].Y = this.RecordPoint[index + 1].Y;
            }
            // Once PointIndex reaches 99 it stays there, so every later call overwrites slot 99,
            // and the loop keeps reading up to slot 99.
            if (this.PointIndex < 99)
                ++this.PointIndex;
            InvalidateVisual();
        }

        protected override void OnRender(System.Windows.Media.DrawingContext DC)
        {
            // Nothing is drawn before the control is loaded, so points set earlier appear on the
            // first render after Loaded.
            if (!IsLoaded)
                return;

            // Any exception while drawing is caught, and the rest of the frame is skipped.
            try
            {
                // Builds a closed, filled figure through all eleven points in index order, filled
                // with brush and outlined with Pen_Line_White_T. Its closing edge from point 10
                // back to 0 gets no other stroke.
                StreamGeometry sg = new StreamGeometry();
                sg.FillRule = FillRule.Nonzero;
                using (StreamGeometryContext sgc = sg.Open())
                {
                    sgc.BeginFigure(BallPoint[0], true, true);
                    sgc.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                }
                DC.DrawGeometry(brush, Pen_Line_White_T, sg);
                // Draws a segment from each of points 0–9 to the next with Pen_Line_White, except
                // the segment from 8 to 9, which uses Pen_Line_White_T.
                for (int index = 0; index < 10; ++index)
                {
                    if (index == 8)
                        DC.DrawLine(Pen_Line_White_T, BallPoint[index], BallPoint[index + 1]);
                    else if (index == 10)
                        DC.DrawLine(Pen_Line_White, BallPoint[index], BallPoint[index - index]);
                    else
                        DC.DrawLine(Pen_Line_White, BallPoint[index], BallPoint[index + 1]);
                }
                // Balls are painted from 7 down to 1, so where two overlap the lower-numbered ball
                // sits on top. Each is a circle of radius 7 with no outline.
                for (int index = 7; index > 0; --index)
                    DC.DrawEllipse(this.BallInsideColor[index - 1], (System.Windows.Media.Pen)null, this.BallPoint[index], 7.0, 7.0);

                // Joins slots 0 through PointIndex − 1 with Pen_Line_Green; with PointIndex 1 the
                // loop doesn't run.
                for (int index = 0; index < this.PointIndex - 1; ++index)
                {
                    DC.DrawEllipse(this.GreenColor, this.Pen_Line_Green, this.RecordPoint[index], 0.0, 0.0);
                    DC.DrawLine(this.Pen_Line_Green, this.RecordPoint[index], this.RecordPoint[index + 1]);
                }
            }
            catch 
            {
                // pass
            }
        }

        /// <summary>
        /// Re-reads every ball fill from the single key PSU_Ball_1, and re-reads the trail colour,
        /// both white pens and the fill brush from the current resources. It doesn't request a
        /// redraw, so the new look appears on the next OnRender.
        /// </summary>
        internal void UpdateBallColor()
        {
            BallColor[0] = TryFindResource("PSU_Ball_1") as SolidColorBrush;
            BallColor[1] = TryFindResource("PSU_Ball_1") as SolidColorBrush;
            BallColor[2] = TryFindResource("PSU_Ball_1") as SolidColorBrush;
            BallColor[3] = TryFindResource("PSU_Ball_1") as SolidColorBrush;

            BallInsideColor[0] = TryFindResource("PSU_Ball_1") as SolidColorBrush;
            BallInsideColor[1] = TryFindResource("PSU_Ball_1") as SolidColorBrush;
            BallInsideColor[2] = TryFindResource("PSU_Ball_1") as SolidColorBrush;
            BallInsideColor[3] = TryFindResource("PSU_Ball_1") as SolidColorBrush;
            BallInsideColor[4] = TryFindResource("PSU_Ball_1") as SolidColorBrush;
            BallInsideColor[5] = TryFindResource("PSU_Ball_1") as SolidColorBrush;
            BallInsideColor[6] = TryFindResource("PSU_Ball_1") as SolidColorBrush;

            GreenColor = TryFindResource("PSU_CurrentLine") as SolidColorBrush;
            SolidColorBrush brush1 = TryFindResource("PSU_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(brush1, 2.0);
            SolidColorBrush brush_T = TryFindResource("PSU_BallLine_T") as SolidColorBrush;
            Pen_Line_White_T = new Pen(brush_T, 2.0);
            brush = TryFindResource("rect_PSU_Background") as LinearGradientBrush;
        }
    }
}
