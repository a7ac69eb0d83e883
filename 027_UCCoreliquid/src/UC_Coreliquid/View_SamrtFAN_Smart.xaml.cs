/*
 * Draws a fan chart on a WPF user control from seven set points. SetSmartBall scales each 0–100
 * point to pixels, and the points are joined with four fixed anchors into a closed,
 * gradient-filled polygon. Beside that curve, RecordPoint holds a trail of live readings:
 * SetRealBallStartPoint resets it, SetRealBallPoint shifts in each new reading, and both place the
 * speed label beside the newest point. Theme brushes and pens come from the Loaded handler and
 * UpdateBallColor. Every setter calls InvalidateVisual, so OnRender rebuilds the picture from the
 * shared arrays.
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
    /// View_SamrtFAN_Smart.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN_Smart : UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// These pens stay null until UserControl_Loaded or UpdateBallColor builds them from theme
        /// resources.
        /// </summary>
        Pen Pen_Line_Green;
        Pen Pen_Line_Green2;
        Pen Pen_Line_Green3;
        Pen Pen_Line_White;
        /// <summary>
        /// Seven entries, one per set-point ball; the resource lookups replace these values, and
        /// entry 0 becomes the ball outline pen's color.
        /// </summary>
        private SolidColorBrush[] BallColor = { //20201125 add Smart Fan color    
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#D4283C"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#BC2336"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#D4283C"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#D4283C"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#BC2336"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#D4283C"),
                        (SolidColorBrush) new BrushConverter().ConvertFrom("#EB2C43")};

        /// <summary>
        /// Interior fill per ball, indexed one below the ball's BallPoint index, so entry 0 fills
        /// ball 1.
        /// </summary>
        private SolidColorBrush[] BallInsideColor = { Brushes.White,
                                                      Brushes.White,
                                                      Brushes.White,
                                                      Brushes.White,
                                                      Brushes.White,
                                                      Brushes.White,   //20201125 add  Smart Fan Ball color
                                                      Brushes.White};  //20201125 add  Smart Fan Ball color

        private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");
        private Point StartBallPoint = new Point(0, 0);
        /// <summary>
        /// Eleven vertices in pixels: 0 is the left anchor, 1 to 7 are balls, 8 is the right
        /// anchor, and 9 and 10 are the bottom corners.
        /// </summary>
        private Point[] BallPoint; //球球座標
        /// <summary>
        /// Trail of readings; only slots 0 to PointIndex-1 are drawn.
        /// </summary>
        Point[] RecordPoint = new Point[300];
        Point[] RecordPoint_Temp = new Point[150];
        /// <summary>
        /// Starts at 1 because SetRealBallStartPoint fills slots 0 and 1 with the same point.
        /// </summary>
        int PointIndex = 1;
        public View_SamrtFAN_Smart()
        {
            InitializeComponent();
            BallPoint = new Point[11];
            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new Point(0, 0);
            }//將每個球球座標先設置為0,0

            // Anchors at X -10 and X 625 lie outside the 0–600 plot range, so the fill spans the
            // full width.
            BallPoint[0] = new Point(-10, 0);
            // Bottom corners at Y 320 sit below the 315 baseline, and the polygon closes through
            // 8, 9, 10 and back to 0.
            BallPoint[BallPoint.Length - 3] = new Point(625, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 320);
            BallPoint[BallPoint.Length - 2] = new Point(625, 320);

        }
        /// <summary>
        /// Fills the seven ball colors from four theme resources in a repeating order, then builds
        /// the pens.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //20201022 Modify Smart Fan color
            BallColor[0] = TryFindResource("Coreliquid_SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallColor[1] = TryFindResource("Coreliquid_SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[2] = TryFindResource("Coreliquid_SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            BallColor[3] = TryFindResource("Coreliquid_SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallColor[4] = TryFindResource("Coreliquid_SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[5] = TryFindResource("Coreliquid_SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            BallColor[6] = TryFindResource("Coreliquid_SmartFan_Ball_4") as System.Windows.Media.SolidColorBrush;
            GreenColor = TryFindResource("Coreliquid_SmartFan_CurrentLine") as System.Windows.Media.SolidColorBrush;
            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            System.Windows.Media.SolidColorBrush CustomColor = TryFindResource("Coreliquid_SmartFan_BallLine") as System.Windows.Media.SolidColorBrush;
            Pen_Line_White = new Pen(CustomColor, 4);
        }
        internal void SetSmartBall(int iBall, double SetX, double SetY)//畫球球
        {
            // Scaling example: SetSmartBall(7, 100, 100) gives (600, 0), and (2, 20, 60) gives
            // (120, 126).
            BallPoint[iBall].X = SetX * 6;
            BallPoint[iBall].Y = 315 - SetY * 3.15;
            // Ball 1 drags the left anchor's Y along with it and ball 7 drags the right anchor at
            // index 8, so the curve stays level out to both edges.
            if (iBall == 1)
                BallPoint[0].Y = BallPoint[iBall].Y;
            else if (iBall == 7) //將X100Y100的球的後一顆點的Y座標設成和X100Y100相同
            { BallPoint[iBall + 1].Y = BallPoint[iBall].Y; }
            this.InvalidateVisual();
        }
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)//一開始設置球球位置
        {
            // Resets the trail so the next SetRealBallPoint writes slot 1.
            PointIndex = 1;
            RecordPoint[0] = new Point(CurTemp * 6, (315-(CurFanDuty*3.15)));
            RecordPoint[1] = RecordPoint[0];
            double CanvasX;
            double CanvasY;
            // Horizontal clamp: a point at X 30 gives -65 and snaps to -20, and X 540 gives 445,
            // which is over 410 and snaps to 425. Vertically, the label goes 52 px above the
            // point, or 26 px below it when the raised position falls under 36.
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
            // Uses the same scaling as the balls: temp times 6, and 315 minus duty times 3.15.
            RecordPoint[PointIndex] = new Point(CurTemp*6, (315-(CurFanDuty*3.15)));

            //將陣列往前挪動一個Index
            for (int i = 0; i < PointIndex; i++)
            {
                // Ascending order reads slot i+1 before it is rewritten, so the whole trail shifts
                // one slot toward 0 while each copied X drops by 6.
                RecordPoint[i].X = RecordPoint[i + 1].X - 6;
                RecordPoint[i].Y = RecordPoint[i + 1].Y;
            }
            // Below 299 the count grows by one, so the unshifted new reading at the old PointIndex
            // becomes the last drawn slot.
            if (PointIndex < 299)
            {
                PointIndex = PointIndex + 1;
            }
            else
            {
                // At 299, the newer 150 slots (150 to 299) are copied to the front and the rest is
                // cleared.
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                // With PointIndex at 150, the newest reading sits at 149 and the next write lands
                // in slot 150.
                PointIndex = RecordPoint_Temp.Length;
            }

            double CanvasX;
            double CanvasY;
            // Anchors the label to the newest drawn slot, PointIndex-1.
            CanvasX = RecordPoint[PointIndex - 1].X - 95;
            CanvasX = CanvasX < 0 ? CanvasX = -20 : CanvasX > 410 ? CanvasX = 425 : CanvasX;
            CanvasY = RecordPoint[PointIndex - 1].Y - 16 - 10 - 26;
            CanvasY = CanvasY < 36 ? RecordPoint[PointIndex - 1].Y + 16 + 10 : CanvasY;
            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(CanvasX, CanvasY, 0, 0);
            // The label is made visible only when it is Collapsed.
            if (Canvas_FanSpeed.Visibility == Visibility.Collapsed)
            {
                Canvas_FanSpeed.Visibility = Visibility.Visible;
            }
            this.InvalidateVisual();
        }
        /// <summary>
        /// The loop covers all seven interior entries, so only the entry at Level can end up
        /// highlighted; a Level from 7 upward or below 0 clears every highlight.
        /// </summary>
        internal void SetSmartBallColor(int Level, bool MouseIn)//球球 MouseOn變色
        {
            for (int i = 0; i < 7; i++)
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
        /// <summary>
        /// Runs on every render pass with no IsLoaded check, while the pens it uses are assigned in
        /// UserControl_Loaded.
        /// </summary>
        protected override void OnRender(DrawingContext DC)//畫圖
        {
            try
            {
                StreamGeometry Chart_Curve = new StreamGeometry();
                Chart_Curve.FillRule = FillRule.Nonzero;
                using (StreamGeometryContext ctx = Chart_Curve.Open())
                {
                    // The figure starts at the left anchor and passes through balls 1 to 7, the
                    // right anchor and both bottom corners; closing it fills the area beneath the
                    // curve.
                    ctx.BeginFigure(BallPoint[0], true /* is filled */, true /* is closed */);
                    ctx.PolyLineTo(BallPoint.Skip(1).ToArray(), true /* is stroked */, false);
                }
                var fanGradient = TryFindResource("Coreliquid_rect_SmartFan_Background") as LinearGradientBrush; //新增渐层
                DC.DrawGeometry(fanGradient, Pen_Line_White, Chart_Curve);
                // Balls go from 7 down to 1, so ball 1 ends on top where circles overlap; each has
                // a 16 px radius and is outlined by Pen_Line_Green3.
                for (int i = 7; i > 0; i--)
                {
                    DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Green3, BallPoint[i], 16, 16);
                }
                // Each pass draws one segment between neighboring trail slots; the trail needs two
                // slots in use before any line appears.
                for (int i = 0; i < PointIndex - 1; i++)
                {
                    DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[i], 0, 0);
                    DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                }

            }
            catch
            {

            }
        }
        /// <summary>
        /// Repeats the Loaded-time resource lookups and pen construction, then invalidates so
        /// OnRender draws with the new colors.
        /// </summary>
        internal void UpdateBallColor()
        {
            BallColor[0] = TryFindResource("Coreliquid_SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallColor[1] = TryFindResource("Coreliquid_SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[2] = TryFindResource("Coreliquid_SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            BallColor[3] = TryFindResource("Coreliquid_SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallColor[4] = TryFindResource("Coreliquid_SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[5] = TryFindResource("Coreliquid_SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            BallColor[6] = TryFindResource("Coreliquid_SmartFan_Ball_4") as System.Windows.Media.SolidColorBrush;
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
