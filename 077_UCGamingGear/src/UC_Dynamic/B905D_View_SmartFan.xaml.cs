/*
 * Draws a fan-curve panel made of two layers: a filled polygon whose upper edge runs through four
 * balls, and a trace of live samples that ends in a round marker. Callers pass model values
 * (SetX/SetY, CurTemp/CurFanDuty). These are turned into pixels as X = value × 13.8 and Y = 725 −
 * value × 7.2, and stored in BallPoint and RecordPoint. InvalidateVisual then makes OnRender
 * redraw both layers from those arrays. SetRealBallStartPoint resets the trace history that
 * SetRealBallPoint appends to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using System.Windows.Threading;



namespace UC_Dynamic
{
    /// <summary>
    /// B905D_View_SmartFan.xaml 的互動邏輯
    /// </summary>
    public partial class B905D_View_SmartFan : UserControl
    {
        private SolidColorBrush[] BallColor = { (SolidColorBrush)new BrushConverter().ConvertFrom("#FE5858"), 
                                                (SolidColorBrush)new BrushConverter().ConvertFrom("#FE0000"), 
                                                (SolidColorBrush)new BrushConverter().ConvertFrom("#A40001"), 
                                                (SolidColorBrush)new BrushConverter().ConvertFrom("#690000"),};

        private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#39B249");

        private Pen Pen_Line_Green = null;
        private Pen Pen_Line_White = null;
        private Pen Pen_Line_Black = null;
        private Point[] BallPoint = null;
        private Point StartBallPoint = new Point(0, 0);
        private Point[] RecordPoint = new Point[100];
        private int PointIndex = 1;
        private int SmartFAN_Level_Count = 4;
        private bool bSyncMode = false;

        #region Initialize
        public B905D_View_SmartFan()
        {
            InitializeComponent();
            // Theme resources replace the hard-coded colours set in the field initialisers;
            // TryFindResource yields null for a key it cannot find, and that null is stored as is.
            BallColor[0] = this.TryFindResource("B905D_SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("B905D_SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("B905D_SmartFan_Ball_3") as SolidColorBrush;
            BallColor[3] = this.TryFindResource("B905D_SmartFan_Ball_4") as SolidColorBrush;
            GreenColor   = this.TryFindResource("B905D_SmartFan_CurrentLine") as SolidColorBrush;

            // Eight polygon corners (SmartFAN_Level_Count + 4). Index 0 is the left edge, 1–4 are
            // the balls, 5 is the right edge at X 1440, 6 is bottom-right and 7 is bottom-left at
            // Y 730. OnRender walks them in this order and closes the figure.
            BallPoint = new Point[SmartFAN_Level_Count + 4];

            for (int i = 0; i < BallPoint.Length; i++)
                BallPoint[i] = new Point(0, 0);

            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(1440, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 730);
            BallPoint[BallPoint.Length - 2] = new Point(1440, 730);

             Pen_Line_Green  = new Pen(GreenColor, 5);

            SolidColorBrush iTryFindBrush = this.TryFindResource("B905D_SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(iTryFindBrush, 4);
            Pen_Line_Black  = new Pen( new SolidColorBrush( (Color)ColorConverter.ConvertFromString("#232323")) , 7);
        }
        #endregion

        #region SetSmartBall(設定球座標位置)
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            /*
             *目前設計會顯示四圈
             * 1. 0~45度   41~55度 56~70度 71~90度
             *                                             
             */

                //1.將大小座標轉為畫面座標
                BallPoint[iBall].X = SetX * 13.8;
                // Example: SetX 50, SetY 50 gives X 690, Y 365. Y is measured down from 725, so a
                // larger SetY raises the ball.
                BallPoint[iBall].Y = 725 - (SetY * 7.2);

                //記錄起始線
                if (iBall == 1)
                {
                    // Ball 1 copies its Y to the left edge point and ball 4 copies its Y to the
                    // right edge point, so the fill runs flat out to both sides at those heights.
                    BallPoint[0].Y = BallPoint[iBall].Y;
                }
                else if (iBall == SmartFAN_Level_Count)
                {
                    BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
                }
                InvalidateVisual();
        }
        //設定紅球起始座標
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty)
        {
            // Putting the same point in slots 0 and 1 with PointIndex 1 means OnRender draws no
            // line, only the marker at slot 0.
            PointIndex = 1;
            RecordPoint[0] = new Point(CurTemp * 13.8, 725 - (CurFanDuty * 7.2));
            RecordPoint[1] = RecordPoint[0];
        }

        //設定紅球座標位置
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
        {
            // When both values are negative, sync mode is set and OnRender hides the trace and
            // marker; the negative point is still stored.
            if (CurTemp < 0 && CurFanDuty < 0)
                bSyncMode = true;
            else
                bSyncMode = false;

            RecordPoint[PointIndex] = new Point(CurTemp * 13.8, 725 - (CurFanDuty * 7.2));
            // The loop runs from oldest to newest, so each slot reads its successor's value from
            // before this call. It takes that Y, and that X minus 13.8. Example: with slots 0 and
            // 1 holding P0 and PointIndex 1, a sample P1 leaves slot 1 at P1 and slot 0 at (P1.X −
            // 13.8, P1.Y).
            for (int i = 0; i < PointIndex; i++)
            {
                RecordPoint[i].X = RecordPoint[i + 1].X - 13.8;
                RecordPoint[i].Y = RecordPoint[i + 1].Y;
            }
                
            // The cap keeps writes inside the 100-slot array. After it is reached, every new
            // sample overwrites slot 99 while earlier slots keep shifting.
            if (PointIndex < 99)
                PointIndex++;

            InvalidateVisual();
        }
        #endregion

        protected override void OnRender(DrawingContext DC)
        {
            if (this.IsLoaded)
            {
                if (!bSyncMode)
                {
                    // The trace is drawn before the fill and the balls, so those paint over it
                    // where they overlap; slot PointIndex − 1 is the newest sample.
                    for (int i = 0; i < PointIndex - 1; i++)
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);

                    DC.DrawEllipse(Brushes.Black, Pen_Line_Green, RecordPoint[PointIndex - 1], 33, 33);
                    DC.DrawEllipse(Brushes.White, null, RecordPoint[PointIndex - 1], 25, 25);
                }


                StreamGeometry geometry;
                LinearGradientBrush brush;

                geometry = new StreamGeometry();
                geometry.FillRule = FillRule.Nonzero;
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    ctx.BeginFigure(BallPoint[0], true, true);
                    ctx.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                }

                brush = this.TryFindResource("B905D_rect_SmartFan_Background") as LinearGradientBrush;
                DC.DrawGeometry(brush, Pen_Line_White, geometry);

                // Balls are drawn from 4 down to 1, so ball 1 ends up on top where balls overlap.
                for (int Circle = 4; Circle > 0; Circle--)
                    DC.DrawEllipse(BallColor[Circle - 1], Pen_Line_Black, BallPoint[Circle], 33, 33);
            }
        }
    }
}
