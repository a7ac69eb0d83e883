/*
 * Draws the same kind of fan-curve chart as View_SamrtFAN on a 450-pixel-high area: an 11-point
 * filled outline, seven ball markers and a history trail of up to 100 samples. Trail points map to
 * X = temp × 14.1 and Y = 450 − duty × 4.5, so duty 100 lands at Y 0. Balls use Y = 450 − SetY × 9
 * and sit 3 pixels left of the same X. SetSmartBall and SetRealBallPoint request a redraw,
 * SetRealBallStartPoint resets the trail, and UpdateBallColor swaps brushes and pens for the next
 * OnRender.
 */
using CS_CommonAPI;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// View_SamrtFAN_PCIE5.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN_PCIE5 : System.Windows.Controls.UserControl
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
        /// OnRender fills BallPoint[i] with BallInsideColor[i − 1] for i from 1 to 7.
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
        /// Replaced in the constructor by the PSU_CurrentLine lookup, which yields null when the
        /// key is absent.
        /// </summary>
        private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");

        /// <summary>
        /// Pen_Line_Green strokes the trail. Pen_Line_White strokes the curve segments, and
        /// Pen_Line_White_T outlines the filled shape and the segment from point 8 to 9.
        /// </summary>
        private Pen Pen_Line_Green;
        private Pen Pen_Line_Green2;
        private Pen Pen_Line_Green3;
        private Pen Pen_Line_White;
        private Pen Pen_Line_White_T;

        /// <summary>
        /// Points 1–7 are the movable balls. Point 8 starts at the top-right (1025, 0), 9 is the
        /// bottom-right (1025, 450), and 0 and 10 sit at X −10 on the top and bottom edges.
        /// </summary>
        private Point[] BallPoint;

        private Point StartBallPoint = new Point(0.0, 0.0);
        /// <summary>
        /// PointIndex is capped at 99, so reads and writes stay within slots 0–99 of this array.
        /// </summary>
        private Point[] RecordPoint = new Point[100];
        private int PointIndex = 1;


        /// <summary>
        /// Has no gradient stops, so the fill stays transparent until UpdateBallColor assigns
        /// rect_PSU_Background.
        /// </summary>
        LinearGradientBrush brush = new LinearGradientBrush();

        public View_SamrtFAN_PCIE5()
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

            // Looked up before the green pens are built, so they take this brush, or null if the
            // key is missing.
            GreenColor = TryFindResource("PSU_CurrentLine") as SolidColorBrush;
            // Every point starts at the origin, and then the four fixed corners are placed; with
            // Length 11 those are indexes 8, 9 and 10 plus index 0.
            BallPoint = new Point[11];
            for (int index = 0; index < BallPoint.Length; ++index)
                BallPoint[index] = new Point(0.0, 0.0);
            BallPoint[0] = new Point(-10.0, 0.0);
            BallPoint[BallPoint.Length - 3] = new Point(1025.0, 0.0);
            BallPoint[BallPoint.Length - 1] = new Point(-10.0, 450.0);
            BallPoint[BallPoint.Length - 2] = new Point(1025.0, 450.0);

            // These three pens are not rebuilt by UpdateBallColor and keep the brushes found here.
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
            // Worked numbers: SetX 40 gives X 40 × 14.1 − 3 = 561, and SetY 25 gives Y 450 − 25 /
            // 5 × 45 = 225. There is no range check: an iBall outside 0–10 throws, and 0 or 8–10
            // would shift a fixed corner.
            this.BallPoint[iBall].X = SetX * 14.1-3;
            this.BallPoint[iBall].Y = 450.0 - SetY / 5.0 * 45;

            // Copying ball 7 into point 8 replaces the top-right corner, so the outline runs from
            // ball 7 to the bottom-right corner at (1025, 450).
            if(iBall == 7)
            {
                this.BallPoint[iBall+1].Y = this.BallPoint[iBall].Y;
                this.BallPoint[iBall+1].X = this.BallPoint[iBall].X;
            }
            InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty)
        {
            // Resets the trail so that slots 0 and 1 share one point and nothing is drawn until
            // the next sample; temp 40 and duty 50 give (564, 225). No redraw is requested here.
            this.PointIndex = 1;
            this.RecordPoint[0] = new Point((double)CurTemp * 14.1, 450.0 - (double)CurFanDuty * 4.5);
            this.RecordPoint[1] = this.RecordPoint[0];
        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
        {
            // Stores the new sample at PointIndex, then rewrites each earlier slot in ascending
            // order with the next slot's Y and that slot's X minus 14.1, reading the next slot
            // before it changes. After a start, sample (564, 225) leaves slot 1 = (564, 225), slot
            // 0 = (549.9, 225) and PointIndex 2.
            this.RecordPoint[this.PointIndex] = new Point((double)CurTemp * 14.1, 450.0 - (double)CurFanDuty * 4.5);;

            for (int index = 0; index < this.PointIndex; ++index)
            {
                this.RecordPoint[index].X = this.RecordPoint[index + 1].X - 14.1;
                this.RecordPoint[index].Y = this.RecordPoint[index + 1].Y;
            }
            // At 99 the index stops growing, so later calls keep overwriting slot 99.
            if (this.PointIndex < 99)
                ++this.PointIndex;
            InvalidateVisual();
        }

        protected override void OnRender(System.Windows.Media.DrawingContext DC)
        {
            // Skips drawing until Loaded, so values set earlier show on the first render after
            // loading.
            if (!IsLoaded)
                return;

            // An exception during drawing is caught, and the rest of that frame is skipped.
            try
            {
                // A closed, filled figure through the eleven points in index order; the edge from
                // point 10 back to 0 is stroked only by this outline with Pen_Line_White_T.
                StreamGeometry sg = new StreamGeometry();
                sg.FillRule = FillRule.Nonzero;
                using (StreamGeometryContext sgc = sg.Open())
                {
                    sgc.BeginFigure(BallPoint[0], true, true);
                    sgc.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                }
                DC.DrawGeometry(brush, Pen_Line_White_T, sg);
                // For each of points 0–9 a segment goes to the next point with Pen_Line_White,
                // except from 8 to 9, which uses Pen_Line_White_T.
                for (int index = 0; index < 10; ++index)
                {
                    if (index == 8)
                        DC.DrawLine(Pen_Line_White_T, BallPoint[index], BallPoint[index + 1]);
                    else if (index == 10)
                        DC.DrawLine(Pen_Line_White, BallPoint[index], BallPoint[index - index]);
                    else
                        DC.DrawLine(Pen_Line_White, BallPoint[index], BallPoint[index + 1]);
                }
                // Drawn from ball 7 down to ball 1, so overlapping lower-numbered balls cover
                // higher ones; each is a radius-7 circle with no pen.
                for (int index = 7; index > 0; --index)
                    DC.DrawEllipse(this.BallInsideColor[index - 1], (System.Windows.Media.Pen)null, this.BallPoint[index], 7.0, 7.0);

                // Connects slots 0 to PointIndex − 1 with Pen_Line_Green; right after a reset
                // PointIndex is 1 and nothing is drawn.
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
        /// Takes every ball fill from the single key PSU_Ball_1 and reloads the trail colour, both
        /// white pens and the fill brush. It requests no redraw, so the change shows on the next
        /// OnRender.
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
