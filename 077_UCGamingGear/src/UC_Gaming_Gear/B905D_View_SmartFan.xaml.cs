/*
 * Draws a fan-curve control: a filled polygon through four level points plus fixed edge points,
 * and optionally a trail of real temperature/duty samples ending in a ball. SetSmartBall places
 * level points, SetRealBallStartPoint seeds the trail and SetRealBallPoint appends samples; each
 * setter invalidates the visual, and OnRender redraws from the stored arrays. Values map to pixels
 * as x = value × 13.8 and y = 725 − value × 7.2, so 100 on either axis lands at x 1380 or y 5.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    public partial class B905D_View_SmartFan : UserControl
    {
        Pen Pen_Line_Green;
        Pen Pen_Line_White;
        Pen Pen_Line_Black;
        /// <summary>
        /// The constructor overwrites these with theme resources; TryFindResource returns null for
        /// a missing key, which leaves that slot null.
        /// </summary>
        SolidColorBrush[] BallColor = new SolidColorBrush[] {
            (SolidColorBrush)new BrushConverter().ConvertFrom("#FE5858"),
            (SolidColorBrush)new BrushConverter().ConvertFrom("#FE0000"),
            (SolidColorBrush)new BrushConverter().ConvertFrom("#A40001"),
            (SolidColorBrush)new BrushConverter().ConvertFrom("#690000") };
        SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#39B249");
        System.Windows.Point StartBallPoint = new System.Windows.Point(0, 0);

        /// <summary>
        /// Trail of real samples, at most 100; only indices below PointIndex are drawn.
        /// </summary>
        System.Windows.Point[] RecordPoint = new System.Windows.Point[100];
        System.Windows.Point[] BallPoint;
        /// <summary>
        /// Starts at 1 so that OnRender's PointIndex - 1 is a valid index before any sample
        /// arrives.
        /// </summary>
        int PointIndex = 1;
        int SmartFAN_Level_Count = 4;
        bool bSyncMode;
        public B905D_View_SmartFan()
        {
            InitializeComponent();
            BallColor[0] = this.TryFindResource("B905D_SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("B905D_SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("B905D_SmartFan_Ball_3") as SolidColorBrush;
            BallColor[3] = this.TryFindResource("B905D_SmartFan_Ball_4") as SolidColorBrush;
            GreenColor = this.TryFindResource("B905D_SmartFan_CurrentLine") as SolidColorBrush;

            // With four levels the array holds 8 points: 0 is the left edge, 1 to 4 are the
            // levels, and 5, 6 and 7 are the top-right, bottom-right and bottom-left corners, at x
            // -10 or 1440 and y 0 or 730.
            BallPoint = new System.Windows.Point[SmartFAN_Level_Count + 4];
            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new System.Windows.Point(0, 0);
            }
            BallPoint[0] = new System.Windows.Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new System.Windows.Point(1440, 0);
            BallPoint[BallPoint.Length - 1] = new System.Windows.Point(-10, 730);
            BallPoint[BallPoint.Length - 2] = new System.Windows.Point(1440, 730);

            #region Pen
            Pen_Line_Green = new Pen(GreenColor, 5);

            var b = this.TryFindResource("B905D_SmartFan_BallLine") as SolidColorBrush;

            Pen_Line_White = new Pen(b, 4);
            Pen_Line_Black = new Pen(new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#232323")), 7);
            #endregion
        }

        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            // Example: SetX 50 and SetY 40 give x 690 and y 725 − 288 = 437.
            BallPoint[iBall].X = SetX * 13.8;
            BallPoint[iBall].Y = 725 - (SetY * 7.2);

            // Levels 1 and 4 also move the height of the neighbouring edge point, so the fill
            // stays level out to the left and right sides.
            if (iBall == 1)
            {
                BallPoint[0].Y = BallPoint[iBall].Y;
            }
            else if (iBall == SmartFAN_Level_Count)
            {
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
            }

            this.InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty)
        {
            // With PointIndex 1, OnRender draws no segments and only the ball at slot 0, until the
            // next sample is written to slot 1.
            PointIndex = 1;
            RecordPoint[0] = new System.Windows.Point(CurTemp * 13.8, 725 - (CurFanDuty * 7.2));
            RecordPoint[1] = RecordPoint[0];
        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
        {
            // Both values negative switches to sync mode, which hides the trail and ball in
            // OnRender; the negative sample is still stored.
            if (CurTemp < 0 && CurFanDuty < 0)
            {
                bSyncMode = true;
            }
            else
            {
                bSyncMode = false;
            }

            RecordPoint[PointIndex] = new System.Windows.Point(CurTemp * 13.8, 725 - (CurFanDuty * 7.2));
            // Each earlier point is rebuilt from its successor, with the same y and x one 13.8 px
            // step to the left. The ascending loop reads slot i+1 before overwriting it, so y
            // values shift one slot toward the start and the trail ends at the new sample.
            for (int i = 0; i < PointIndex; i++)
            {
                RecordPoint[i].X = RecordPoint[i + 1].X - 13.8;
                RecordPoint[i].Y = RecordPoint[i + 1].Y;
            }
            // Once PointIndex reaches 99 it stops growing; each new sample overwrites slot 99, and
            // the oldest y drops out of slot 0.
            if (PointIndex < 99)
            {
                PointIndex++;
            }
            this.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext DC)
        {
            // Nothing is drawn before the control is loaded.
            if (this.IsLoaded)
            {
                // In sync mode only the curve polygon and the level balls are drawn.
                if (!bSyncMode)
                {
                    /* draw CurveLine */
                    for (int i = 0; i < PointIndex - 1; i++)
                    {
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }

                    /* draw ballwhite */
                    DC.DrawEllipse(Brushes.Black, Pen_Line_Green, RecordPoint[PointIndex - 1], 33, 33);
                    // This white disc, radius 25, is drawn over the black, green-rimmed disc of
                    // radius 33 to mark the newest sample.
                    DC.DrawEllipse(Brushes.White, null, RecordPoint[PointIndex - 1], 25, 25);
                }
                var streamGeometry = new StreamGeometry();
                // Open a StreamGeometryContext that can be used to describe this StreamGeometry 
                // object's contents. 
                streamGeometry.FillRule = FillRule.Nonzero;
                using (StreamGeometryContext stream_geometry_context = streamGeometry.Open())
                {
                    // The figure starts at the left edge, visits the levels, then the top-right,
                    // bottom-right and bottom-left corners in array order, and closes back to the
                    // start.
                    stream_geometry_context.BeginFigure(BallPoint[0], isFilled: true, isClosed: true);

                    // Provide the vertices for the StreamGeometry object.
                    stream_geometry_context.PolyLineTo(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(BallPoint, 1)), isStroked: true, isSmoothJoin: false);
                }
                // The brush is looked up on every render; a missing resource gives a null brush,
                // and the polygon is drawn as an outline only.
                var bgBrush = this.TryFindResource("B905D_rect_SmartFan_Background") as LinearGradientBrush;
                DC.DrawGeometry(bgBrush, Pen_Line_White, streamGeometry);

                // Balls are drawn from level 4 down to level 1, so where they overlap, the
                // lower-numbered levels end up on top.
                for (int i = SmartFAN_Level_Count; i > 0; i--)
                {
                    DC.DrawEllipse(BallColor[i - 1], Pen_Line_Black, BallPoint[i], 33, 33);
                }
            }
        }
    }
}
