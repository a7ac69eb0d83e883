/*
 * Draws a fan chart on a WPF user control. A caller places five set points through SetSmartBall in
 * 0–100 units, and they are scaled to pixels and joined with fixed anchor points into a closed,
 * gradient-filled polygon. A separate trail of live readings is kept in RecordPoint and drawn as a
 * line. SetRealBallStartPoint resets that trail and SetRealBallPoint appends to it; both move the
 * speed label next to the newest reading. Brushes and pens are read from theme resources in the
 * Loaded handler and again in UpdateBallColor, and each setter calls InvalidateVisual so OnRender
 * redraws from the shared arrays.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;

namespace UC_Coreliquid
{
    /// <summary>
    /// View_SamrtFAN_Silent.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN_Silent : UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// These pens are null until UserControl_Loaded or UpdateBallColor builds them from theme
        /// resources.
        /// </summary>
        Pen Pen_Line_Green;
        Pen Pen_Line_Green2;
        Pen Pen_Line_Green3;
        Pen Pen_Line_White;
        /// <summary>
        /// One entry per set-point ball; the resource lookups on load replace these values, and
        /// entry 0 supplies the ball outline pen.
        /// </summary>
        private SolidColorBrush[] BallColor = { //20201125 add Silent Fan color 
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#BC2336"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#D4283C"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#BC2336"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#D4283C"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#EB2C43")};

        /// <summary>
        /// Interior fill for each ball, indexed one below that ball's BallPoint index;
        /// SetSmartBallColor swaps a single entry for a highlight brush.
        /// </summary>
        private SolidColorBrush[] BallInsideColor = { Brushes.White,
                                                      Brushes.White,
                                                      Brushes.White,
                                                      Brushes.White,
                                                      Brushes.White};

        private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");
        private Point StartBallPoint = new Point(0, 0);
        /// <summary>
        /// Polygon vertices in pixels: index 0 and the last three are fixed anchors, and indices 1
        /// to 5 are the set-point balls.
        /// </summary>
        private Point[] BallPoint; //球球座標
        /// <summary>
        /// Live trail of readings; slots 0 to PointIndex-1 are drawn, and the compaction in
        /// SetRealBallPoint keeps PointIndex at or below 299.
        /// </summary>
        Point[] RecordPoint = new Point[300];
        /// <summary>
        /// Scratch buffer that holds the newer half of RecordPoint while the full array is
        /// compacted.
        /// </summary>
        Point[] RecordPoint_Temp = new Point[150];
        /// <summary>
        /// Number of trail slots in use; it starts at 1, so the first SetRealBallPoint call writes
        /// slot 1.
        /// </summary>
        int PointIndex = 1;
        public View_SamrtFAN_Silent()
        {
            InitializeComponent();
            BallPoint = new Point[9]; //20201125 modify Silent Fan Ball number = 9
            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new Point(0, 0);
            }//將每個球球座標先設置為0,0

            // The left anchor sits at X -10, just outside the 0–600 plot range, so the fill
            // reaches the left edge; SetSmartBall replaces its Y with ball 1's height.
            BallPoint[0] = new Point(-10, 0);
            // Index 6 is the top-right anchor at X 625, and its Y follows ball 5. Indices 7 and 8
            // are bottom corners at Y 320, below the 315 baseline, and the polygon runs 6, 7, 8
            // and back to 0 to close under the curve.
            BallPoint[BallPoint.Length - 3] = new Point(625, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 320);
            BallPoint[BallPoint.Length - 2] = new Point(625, 320);

        }
        /// <summary>
        /// Loads the theme brushes and builds the pens; OnRender draws nothing until IsLoaded is
        /// true, so these are in place before the first real drawing.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //20201022 Modify Silent Fan color
            BallColor[0] = TryFindResource("Coreliquid_SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[1] = TryFindResource("Coreliquid_SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallColor[2] = TryFindResource("Coreliquid_SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[3] = TryFindResource("Coreliquid_SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            BallColor[4] = TryFindResource("Coreliquid_SmartFan_Ball_4") as System.Windows.Media.SolidColorBrush;
            GreenColor = TryFindResource("Coreliquid_SmartFan_CurrentLine") as System.Windows.Media.SolidColorBrush;
            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            System.Windows.Media.SolidColorBrush CustomColor = TryFindResource("Coreliquid_SmartFan_BallLine") as System.Windows.Media.SolidColorBrush;
            Pen_Line_White = new Pen(CustomColor, 4);
        }
        internal void SetSmartBall(int iBall, double SetX, double SetY)//畫球球
        {
            // Scales 0–100 units to pixels: X is multiplied by 6, and Y is inverted so 0 maps to
            // 315 and 100 maps to 0. For example, SetSmartBall(3, 50, 40) puts ball 3 at (300,
            // 189).
            BallPoint[iBall].X = SetX * 6;
            BallPoint[iBall].Y = 315 - SetY * 3.15;
            // Keeps the side anchors level with the end balls: ball 1 sets the left anchor's Y,
            // and ball 5 (Length - 4) sets the right anchor at index 6, so the curve runs flat out
            // to both edges.
            if (iBall == 1)
                BallPoint[0].Y = BallPoint[iBall].Y;
            else if (iBall == BallPoint.Length - 4) //將X100Y100的球的後一顆點的Y座標設成和X100Y100相同
            { BallPoint[iBall + 1].Y = BallPoint[iBall].Y; }
            this.InvalidateVisual();
        }
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)//一開始設置球球位置
        {
            // Restarts the trail with the same point in slots 0 and 1, using the same scaling as
            // the balls.
            PointIndex = 1;
            RecordPoint[0] = new Point(CurTemp * 6, (315-(CurFanDuty*3.15)));
            RecordPoint[1] = RecordPoint[0];
            double CanvasX;
            double CanvasY;
            // The label sits 95 px left of the point, clamped to -20 when below 0 and to 425 when
            // above 410. It goes 52 px above the point unless that lands under 36, in which case
            // it goes 26 px below. Temp 40 and duty 50 give point (240, 157.5) and label (145,
            // 105.5); duty 90 gives Y 31.5, so the label moves down to 57.5.
            CanvasX = RecordPoint[0].X - 95;
            CanvasX = CanvasX < 0 ? CanvasX = -20 : CanvasX > 410 ? CanvasX = 425 : CanvasX;
            CanvasY = RecordPoint[0].Y - 16 - 10 - 26;
            CanvasY = CanvasY < 36 ? RecordPoint[0].Y + 16 + 10 : CanvasY;
            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(CanvasX, CanvasY, 0, 0);
            Canvas_FanSpeed.Visibility = Visibility.Visible;

        }
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed) //讀取Hub裡面的UpDateData來畫實際運轉時的球球連線
        {
            // The new reading goes into the current end slot before the shift.
            RecordPoint[PointIndex] = new Point(CurTemp*6, (315-(CurFanDuty*3.15)));

            //將陣列往前挪動一個Index
            for (int i = 0; i < PointIndex; i++)
            {
                // Ascending order lets each slot read slot i+1 before that slot is overwritten, so
                // every entry moves one slot toward 0 and 6 px left. Example: after a start at P0
                // and one call with P1, slot 0 holds (P1.X - 6, P1.Y) and slot 1 holds P1.
                RecordPoint[i].X = RecordPoint[i + 1].X - 6;
                RecordPoint[i].Y = RecordPoint[i + 1].Y;
            }
            // Incrementing makes the unshifted new reading at the old PointIndex the last drawn
            // slot.
            if (PointIndex < 299)
            {
                PointIndex = PointIndex + 1;
            }
            else
            {
                // When PointIndex is 299, slots 150 to 299 are copied to slots 0 to 149 and
                // everything else is cleared. PointIndex then becomes 150, so the newest reading
                // stays last and the next write, at slot 150, is in bounds.
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                PointIndex = RecordPoint_Temp.Length;
            }

            double CanvasX;
            double CanvasY;
            // Places the label beside the newest drawn point, using the same clamping as
            // SetRealBallStartPoint.
            CanvasX = RecordPoint[PointIndex - 1].X - 95;
            CanvasX = CanvasX < 0 ? CanvasX = -20 : CanvasX > 410 ? CanvasX = 425 : CanvasX;
            CanvasY = RecordPoint[PointIndex - 1].Y - 16 - 10 - 26;
            CanvasY = CanvasY < 36 ? RecordPoint[PointIndex - 1].Y + 16 + 10 : CanvasY;
            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(CanvasX, CanvasY, 0, 0);
            // Visibility is changed here only from Collapsed.
            if (Canvas_FanSpeed.Visibility == Visibility.Collapsed)
            {
                Canvas_FanSpeed.Visibility = Visibility.Visible;
            }
            this.InvalidateVisual();
        }
        /// <summary>
        /// Level is a 0-based BallInsideColor index, which is ball Level+1 on screen. That entry
        /// gets the highlight brush when MouseIn is true and white otherwise, and all other entries
        /// are reset to white. A Level outside 0 to 4 leaves all five white.
        /// </summary>
        internal void SetSmartBallColor(int Level, bool MouseIn)//球球 MouseOn變色
        {
            for (int i = 0; i < 5; i++)
            {
                if (Level.Equals(i))
                {
                    if (MouseIn)
                    {
                        BallInsideColor[i] = (SolidColorBrush)new BrushConverter().ConvertFrom("#DADEE7");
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
        protected override void OnRender(DrawingContext DC)//畫圖
        {
            // Drawing waits for the Loaded handler, which assigns the pens and brushes used below.
            if (this.IsLoaded)
            {
                try
                {
                    StreamGeometry Chart_Curve = new StreamGeometry();
                    Chart_Curve.FillRule = FillRule.Nonzero;
                    using (StreamGeometryContext ctx = Chart_Curve.Open())
                    {
                        // Opens a closed, filled figure at the left anchor that runs through balls
                        // 1 to 5, the right anchor and both bottom corners; closing it back to
                        // index 0 fills the area under the curve.
                        ctx.BeginFigure(BallPoint[0], true /* is filled */, true /* is closed */);
                        ctx.PolyLineTo(BallPoint.Skip(1).ToArray(), true /* is stroked */, false);
                    }
                    var fanGradient = TryFindResource("Coreliquid_rect_SmartFan_Background") as LinearGradientBrush;  //新增渐层
                    DC.DrawGeometry(fanGradient, Pen_Line_White, Chart_Curve);
                    // Balls are drawn from 5 down to 1, so lower-numbered balls paint over higher
                    // ones where they overlap; each has radius 16 and fill BallInsideColor[i-1].
                    for (int i = 5; i > 0; i--) 
                    {
                        DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Green3, BallPoint[i], 16, 16);
                    }
                    // Joins consecutive trail slots up to PointIndex-1; with PointIndex at 1, no
                    // segment is drawn.
                    for (int i = 0; i < PointIndex - 1; i++)
                    {
                        DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[i], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }

                }
                catch
                {

                }
            } //if (this.IsLoaded)
        }
        /// <summary>
        /// Rereads the same resources as UserControl_Loaded, rebuilds the pens, and then requests a
        /// redraw so the new colors appear.
        /// </summary>
        internal void UpdateBallColor()
        {
            BallColor[0] = TryFindResource("Coreliquid_SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[1] = TryFindResource("Coreliquid_SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallColor[2] = TryFindResource("Coreliquid_SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[3] = TryFindResource("Coreliquid_SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            BallColor[4] = TryFindResource("Coreliquid_SmartFan_Ball_4") as System.Windows.Media.SolidColorBrush;
            GreenColor = TryFindResource("Coreliquid_SmartFan_CurrentLine") as System.Windows.Media.SolidColorBrush;
            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            System.Windows.Media.SolidColorBrush CustomColor = TryFindResource("Coreliquid_SmartFan_BallLine") as System.Windows.Media.SolidColorBrush;
            Pen_Line_White = new Pen(CustomColor, 4);
            this.InvalidateVisual();
        }
    }
}
