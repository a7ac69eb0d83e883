/*
 * A WPF control that draws a fan curve and a scrolling trace of the live fan duty. The control
 * balls are stored in BallPoint and joined into a filled polygon, with the four level balls drawn
 * on top. SetSmartBall maps a level to pixels at 12.92 px per X unit and 6.73 px per Y unit,
 * measured up from y = 673. SetRealBallStartPoint and SetRealBallPoint add samples at x = 1292 and
 * shift older samples left one step each time. OnRender draws everything, and UpdateBallColor
 * reloads the brushes from resources.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace UC_User_Scenario
{
    /// <summary>
    /// View_SamrtFAN.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN : System.Windows.Controls.UserControl
    {
        private Pen Pen_Line_Green = null;
        private Pen Pen_Line_Green2 = null;
        private Pen Pen_Line_Green3 = null;
        private Pen Pen_Line_White = null;
        /// <summary>
        /// These literal colours are replaced by resource lookups in the constructor and in
        /// UpdateBallColor.
        /// </summary>
        private System.Windows.Media.SolidColorBrush[] BallColor = { (SolidColorBrush)new BrushConverter().ConvertFrom("#D4283C"), (SolidColorBrush)new BrushConverter().ConvertFrom("#BC2336"), (SolidColorBrush)new BrushConverter().ConvertFrom("#D4283C"), (SolidColorBrush)new BrushConverter().ConvertFrom("#EB2C43") };
        private System.Windows.Media.SolidColorBrush[] BallInsideColor = { Brushes.White, Brushes.White, Brushes.White, Brushes.White};
        private System.Windows.Media.SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");

        Point StartBallPoint = new System.Windows.Point(0, 0);
        Point[] BallPoint;
        /// <summary>
        /// The trace holds up to 300 samples; RecordPoint_Temp is half that size and is used when
        /// the trace rolls over.
        /// </summary>
        private Point[] RecordPoint = new Point[300];
        private Point[] RecordPoint_Temp = new Point[150];
        private int PointIndex = 1;

        public View_SamrtFAN()
        {
            InitializeComponent();
            BallColor[0] = TryFindResource("SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallColor[1] = TryFindResource("SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[2] = TryFindResource("SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            BallColor[3] = TryFindResource("SmartFan_Ball_4") as System.Windows.Media.SolidColorBrush;
            GreenColor = TryFindResource("SmartFan_CurrentLine") as System.Windows.Media.SolidColorBrush;

            // With more than 10 levels the constructor returns here, so BallPoint and the pens
            // stay null.
            if (DataCenter.SM_CC_Engine.SmartFAN_Level_Count > 10)
                return;
            // Layout: [0] is the left anchor, [1..N] are the level balls, [N+1] is the right
            // anchor, and [N+2] and [N+3] are the bottom-right and bottom-left corners. For N = 4
            // the length is 8, with [5] = (1325,0), [6] = (1325,680) and [7] = (-10,680).
            BallPoint = new Point[DataCenter.SM_CC_Engine.SmartFAN_Level_Count+4];

            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new System.Windows.Point(0, 0);
            }
            BallPoint[0] = new System.Windows.Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new System.Windows.Point(1325, 0);
            BallPoint[BallPoint.Length - 1] = new System.Windows.Point(-10, 680);
            BallPoint[BallPoint.Length - 2] = new System.Windows.Point(1325, 680);

            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            var brush = TryFindResource("SmartFan_BallLine") as System.Windows.Media.SolidColorBrush;
            Pen_Line_White = new Pen(brush, 4);
        }
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            // Example: SetX = 50 and SetY = 40 give X = 646 and Y = 673 − 269.2 = 403.8.
            BallPoint[iBall].X = SetX * 12.92;
            BallPoint[iBall].Y = 673 - SetY * 6.73;

            // The first and last level balls copy their Y to the edge anchors, so the curve runs
            // flat out to both sides.
            if (iBall == 1)
                BallPoint[0].Y = BallPoint[iBall].Y;
            else if (iBall == DataCenter.SM_CC_Engine.SmartFAN_Level_Count)
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;

            InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty)
        {
            PointIndex = 1;
            // A duty of 100 maps to y = 0 and a duty of 0 to y = 673; samples always enter at the
            // right edge.
            RecordPoint[0] = new System.Windows.Point(1292, 673 - CurFanDuty * 6.73);
            // The start point is duplicated so the first segment already has two ends.
            RecordPoint[1] = RecordPoint[0];
        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
        {
            // The new sample is written at PointIndex, then every older sample moves left by one
            // 12.92 px step.
            RecordPoint[PointIndex] = new System.Windows.Point(1292, 673 - CurFanDuty * 6.73);
            for (int i = 0; i < PointIndex; i++)
            {
                RecordPoint[i].X = (RecordPoint[i].X - 12.92);
                RecordPoint[i].Y = RecordPoint[i].Y;
            }
            if (PointIndex < 299)
            {
                PointIndex++;
            }
            else
            {
                // When slot 299 is filled, the newest 150 samples (indices 150–299) are moved to
                // the front and PointIndex becomes 150. The next sample then goes into slot 150.
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                PointIndex = RecordPoint_Temp.Length;
            }
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext DC)
        {
            if (this.IsLoaded)
            {
                try
                {
                    StreamGeometry myStreamGeometry = new StreamGeometry();
                    myStreamGeometry.FillRule = FillRule.Nonzero;

                    using (StreamGeometryContext ctx = myStreamGeometry.Open())
                    {
                        // The closed, filled figure runs from the left anchor through the balls
                        // and right anchor, then down to the bottom corners. The close back to [0]
                        // forms the left edge.
                        ctx.BeginFigure(BallPoint[0], true /* is filled */, true /* is closed */);
                        ctx.PolyLineTo(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(BallPoint, 1)), true /* is stroked */, false /* is smooth join */);
                    }

                    var rect_Sacle_Background = TryFindResource("rect_SmartFan_Background") as System.Windows.Media.LinearGradientBrush;
                    DC.DrawGeometry(rect_Sacle_Background, Pen_Line_White, myStreamGeometry);

                    // Balls 4 to 1 are drawn last with radius 30, in reverse order so that ball 1
                    // ends up on top.
                    DC.DrawEllipse(BallInsideColor[3], Pen_Line_Green3, BallPoint[4], 30, 30);
                    DC.DrawEllipse(BallInsideColor[2], Pen_Line_Green3, BallPoint[3], 30, 30);
                    DC.DrawEllipse(BallInsideColor[1], Pen_Line_Green3, BallPoint[2], 30, 30);
                    DC.DrawEllipse(BallInsideColor[0], Pen_Line_Green3, BallPoint[1], 30, 30);

                    // Consecutive samples are joined with segments up to the last filled slot.
                    for (int i = 0; i < PointIndex - 1; i++)
                    {
                        DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[i], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }
                }
                catch (Exception ex)
                {
                    // Drawing errors are logged and the frame is left partly drawn, not rethrown.
                    DataCenter.Print("OnRender : " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Only the ball whose index equals Level gets the hover tint while MouseIn is true. Every
        /// other ball is reset to white, and a Level outside 0–3 resets all four.
        /// </summary>
        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Level.Equals(i))
                {
                    if (MouseIn)
                        BallInsideColor[i] = (SolidColorBrush)new BrushConverter().ConvertFrom("#DADEE7");
                    else
                        BallInsideColor[i] = Brushes.White;
                }
                else
                    BallInsideColor[i] = Brushes.White;
            }
            InvalidateVisual();
        }
        internal void UpdateBallColor()
        {
            BallColor[0] = TryFindResource("SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallColor[1] = TryFindResource("SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[2] = TryFindResource("SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            BallColor[3] = TryFindResource("SmartFan_Ball_4") as System.Windows.Media.SolidColorBrush;
            GreenColor = TryFindResource("SmartFan_CurrentLine") as System.Windows.Media.SolidColorBrush;

            // The pens are rebuilt because each pen keeps the brush it was created with, so new
            // resource brushes only take effect through new pens.
            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            var brush = TryFindResource("SmartFan_BallLine") as System.Windows.Media.SolidColorBrush;
            Pen_Line_White = new Pen(brush, 4);

            InvalidateVisual();
        }
    }
}
