/*
 * Draws a fan-curve chart: a filled polygon whose top edge runs through four balls, plus a trail
 * of live readings with an RPM label that follows the newest one. Callers place balls with
 * SetSmartBall, then start a trail with SetRealBallStartPoint and extend it with repeated
 * SetRealBallPoint calls. Each change requests a redraw, and OnRender rebuilds the picture from
 * the shared BallPoint and RecordPoint arrays. The pens are created in UserControl_Loaded and
 * rebuilt by UpdateBallColor, which is why OnRender draws nothing until the control is loaded.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;


namespace UC_Coreliquid
{
    /// <summary>
    /// View_SamrtFAN.xaml 的互動邏輯
    /// </summary>

    public partial class View_SamrtFAN : UserControl
    {
        /// <summary>
        /// Default outline brushes, replaced by theme resources on load and in UpdateBallColor;
        /// entry 0 colours the ball outline pen.
        /// </summary>
        private SolidColorBrush[] BallColor = { (SolidColorBrush)new BrushConverter().ConvertFrom("#D4283C"),
                                                (SolidColorBrush)new BrushConverter().ConvertFrom("#BC2336"),
                                                (SolidColorBrush)new BrushConverter().ConvertFrom("#D4283C"),
                                                (SolidColorBrush)new BrushConverter().ConvertFrom("#EB2C43")
                                                };
        /// <summary>
        /// Inner fill per ball: entry i fills ball i+1, and SetSmartBallColor switches one of them
        /// to a hover grey.
        /// </summary>
        private SolidColorBrush[] BallInsideColor = { Brushes.White, Brushes.White, Brushes.White, Brushes.White };
        private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");
        private Pen Pen_Line_Green, Pen_Line_Green2, Pen_Line_Green3, Pen_Line_White;
        /// <summary>
        /// Polygon corners in drawing order: 0 is the left foot, 1 to 4 are the balls, 5 is the
        /// right foot, and 6 and 7 are the bottom corners, so the closed figure covers the area
        /// under the curve.
        /// </summary>
        private Point[] BallPoint;
        private Point StartBallPoint = new Point(0,0);
        /// <summary>
        /// Trail in pixels; entries 0 to PointIndex-1 are drawn, with the newest reading last.
        /// </summary>
        private Point[] RecordPoint = new Point[300];
        /// <summary>
        /// Half the trail length; it holds the newest 150 points while RecordPoint is compacted.
        /// </summary>
        private Point[] RecordPoint_Temp =new Point[150];
        /// <summary>
        /// Slot for the next reading; entry PointIndex-1 is always the newest.
        /// </summary>
        private int PointIndex = 1;
        public View_SamrtFAN()
        {
            InitializeComponent();

            BallPoint = new Point[8];
            for (int j = 0; j < BallPoint.Length; j++) { BallPoint[j] = new Point(0, 0); }
            BallPoint[0]=new Point(-10,0);//連線頭
            BallPoint[BallPoint.Length - 3] = new Point(625, 0);//連線尾
            BallPoint[BallPoint.Length - 1] = new Point(-10, 320);
            BallPoint[BallPoint.Length - 2] = new Point(625, 320);//連線尾
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BallColor[0] = TryFindResource("Coreliquid_SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = TryFindResource("Coreliquid_SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = TryFindResource("Coreliquid_SmartFan_Ball_3") as SolidColorBrush;
            BallColor[3] = TryFindResource("Coreliquid_SmartFan_Ball_4") as SolidColorBrush;
            GreenColor = TryFindResource("Coreliquid_SmartFan_CurrentLine") as SolidColorBrush;
            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);            
            var colinecolor = TryFindResource("Coreliquid_SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(colinecolor, 4);
        }
        /// <summary>
        /// Maps chart units to pixels as X = SetX*6 and Y = 315 - SetY*3.15, so SetY 0 lands at 315
        /// and SetY 100 at the top; for example (40, 60) becomes (240, 126). Balls 1 and 4 also
        /// carry the left and right feet to their height, which keeps the edge level out to the
        /// sides.
        /// </summary>
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {

            BallPoint[iBall].X = SetX * 6;
            BallPoint[iBall].Y = 315 - SetY * 3.15;
            if (iBall == 1) BallPoint[0].Y = BallPoint[iBall].Y; //連線首腳
            else if (iBall == 4) BallPoint[iBall + 1].Y = BallPoint[iBall].Y;//連線尾腳
            this.InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            // Restarts the trail; entry 1 is seeded as well and is overwritten by the next
            // SetRealBallPoint.
            PointIndex = 1;
            RecordPoint[0] = new Point(CurTemp * 6, 315 - CurFanDuty * 3.15);
            RecordPoint[1] = RecordPoint[0];
            // The label goes 95 px left of the point, pinned to -20 or 425 near the edges, and 52
            // px above it unless that falls under 36, in which case it goes 26 px below. For
            // example, point (300, 31.5) gives x 205 and y -20.5, which is under 36, so y becomes
            // 57.5.
            var x = RecordPoint[0].X - 95;
            x = x < 0 ? -20 : x > 410 ? 425 : x;
            var y = RecordPoint[0].Y - 16 - 10 - 26;
            y = y < 36 ? RecordPoint[0].Y + 16 + 10 : y;
            FanSpeed.Text = $"{CurSpeed} RPM";
            Canvas_FanSpeed.Margin = new Thickness(x, y, 0, 0);
            Canvas_FanSpeed.Visibility = Visibility.Visible;
        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            // Writes the reading at PointIndex, then each earlier entry takes its successor's old
            // Y and old X minus 6. For example, from [P0, P0] with P1 written at index 1, entry 0
            // becomes (P1.X-6, P1.Y).
            RecordPoint[PointIndex] = new Point(CurTemp * 6, 315 - CurFanDuty * 3.15);
            for (int i = 0; i < PointIndex; i++) { RecordPoint[i].X = RecordPoint[i + 1].X - 6; RecordPoint[i].Y = RecordPoint[i + 1].Y; }
            // When the write lands on index 299, entries 150 to 299 move down to 0 to 149 and
            // writing resumes at 150, so the index stays inside the 300 slots.
            if (PointIndex < 299) PointIndex++; //check point counter
            else
            {
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                PointIndex = RecordPoint_Temp.Length;
            }

            // In both branches entry PointIndex-1 holds the newest reading, and the label follows
            // it using the same placement rules as the start point.
            var x = RecordPoint[PointIndex - 1].X - 95;
            x = x < 0 ? -20 : x > 410 ? 425 : x;
            var y = RecordPoint[PointIndex - 1].Y - 16 - 10 - 26;
            y = y < 36 ? RecordPoint[PointIndex - 1].Y + 16 + 10 : y;
            FanSpeed.Text = $"{CurSpeed} RPM";
            Canvas_FanSpeed.Margin = new Thickness(x, y, 0, 0);
            if (Canvas_FanSpeed.Visibility == Visibility.Collapsed)
                Canvas_FanSpeed.Visibility = Visibility.Visible;
            this.InvalidateVisual();
        }
        /// <summary>
        /// Level 0 to 3 picks the ball that turns grey while MouseIn is true; every other ball goes
        /// white, and any other Level makes all four white.
        /// </summary>
        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Level.Equals(i))
                {
                    if (MouseIn)
                    {
                        BallInsideColor[i] = (SolidColorBrush)new BrushConverter().ConvertFrom("#DADEE7");
                    }
                    else { BallInsideColor[i] = Brushes.White; }
                }

                else { BallInsideColor[i] = Brushes.White; }
            }
            this.InvalidateVisual();
        }
        /// <summary>
        /// Draws only once loaded, because the pens come from UserControl_Loaded. It paints the
        /// polygon, then balls 4 down to 1 so that ball 1 ends up on top, then the trail; an
        /// exception ends the pass without reaching the caller.
        /// </summary>
        protected override void OnRender(DrawingContext DC)
        {
            if (this.IsLoaded)
            {
                try
                {
                    //  繪製封閉區域
                    StreamGeometry streamGeometry = new StreamGeometry();
                    streamGeometry.FillRule = FillRule.Nonzero;
                    using (StreamGeometryContext ctx = streamGeometry.Open())
                    {
                        ctx.BeginFigure(BallPoint[0], true, true);
                        ctx.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }
                    var backcolor = TryFindResource("Coreliquid_rect_SmartFan_Background") as LinearGradientBrush;
                    DC.DrawGeometry(backcolor, Pen_Line_White, streamGeometry);
                    //書出4顆球
                    for (int i = 4; i > 0; i--) { DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Green3, BallPoint[i], 16, 16); }
                    //書出穩定的走勢圖
                    for (int i = 0; i < PointIndex - 1; i++)
                    {
                        // A zero-radius ellipse stroked with a 4 px pen leaves a dot at each
                        // point, and the loop stops one entry short because the last entry is only
                        // the end of a segment.
                        DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[i], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Re-reads the theme brushes and rebuilds the pens the same way as on load, then redraws
        /// so a resource change shows at once.
        /// </summary>
        internal void UpdateBallColor()
        {
            BallColor[0] = TryFindResource("Coreliquid_SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = TryFindResource("Coreliquid_SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = TryFindResource("Coreliquid_SmartFan_Ball_3") as SolidColorBrush;
            BallColor[3] = TryFindResource("Coreliquid_SmartFan_Ball_4") as SolidColorBrush;
            GreenColor = TryFindResource("Coreliquid_SmartFan_CurrentLine") as SolidColorBrush;
            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            var colinecolor = TryFindResource("Coreliquid_SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(colinecolor, 4);
            this.InvalidateVisual();
        }

    }
}
