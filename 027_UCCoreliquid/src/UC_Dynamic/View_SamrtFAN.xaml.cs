/*
 * Draws a fan curve graph: a filled polygon through four balls, the balls themselves, and a trail
 * of live samples with a speed label. Callers move balls with SetSmartBall, reset the trail with
 * SetRealBallStartPoint and append samples with SetRealBallPoint. Each call stores points and
 * calls InvalidateVisual, and OnRender paints from the stored arrays. Values map to pixels as X =
 * value × 6 and Y = 315 − value × 3.15, so values 0 to 100 on Y span pixels 315 down to 0. Colors
 * come from resources, read in the constructor and read again in UpdateBallColor.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// View_SamrtFAN.xaml 的互動邏輯
    /// </summary>
    public partial class View_SamrtFAN : UserControl
    {
        /// <summary>
        /// Starting brushes, replaced by resource lookups in the constructor.
        /// </summary>
        SolidColorBrush[] BallColor = { (SolidColorBrush)(new BrushConverter().ConvertFrom("#D4283C")) , (SolidColorBrush)(new BrushConverter().ConvertFrom("#BC2336")) , (SolidColorBrush)(new BrushConverter().ConvertFrom("#D4283C")) , (SolidColorBrush)(new BrushConverter().ConvertFrom("#EB2C43")) };
        /// <summary>
        /// Fills for balls 1 to 4, held at entries 0 to 3; SetSmartBallColor swaps one entry for
        /// the hover fill.
        /// </summary>
        SolidColorBrush[] BallInsideColor = { Brushes.White , Brushes.White , Brushes.White , Brushes.White };
        SolidColorBrush GreenColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#34A343"));

        Pen Pen_Line_Green;
        Pen Pen_Line_Green2;
        Pen Pen_Line_Green3;
        Pen Pen_Line_White;

        Point StartBallPoint = new Point(0, 0);

        /// <summary>
        /// Polygon outline: entry 0 is on the left edge, 1 to 4 are the balls, 5 is top right, 6
        /// bottom right and 7 bottom left.
        /// </summary>
        Point[] BallPoint;
        /// <summary>
        /// Trail of live samples; entries 0 to PointIndex − 1 are valid. RecordPoint_Temp holds the
        /// newer half while the trail is compacted.
        /// </summary>
        Point[] RecordPoint = new Point[300];
        Point[] RecordPoint_Temp = new Point[150];

        /// <summary>
        /// Next slot to write; OnRender draws PointIndex − 1 segments.
        /// </summary>
        int PointIndex = 1;

        public View_SamrtFAN()
        {
            InitializeComponent();

            BallColor[0] = this.TryFindResource("Coreliquid_SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("Coreliquid_SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("Coreliquid_SmartFan_Ball_3") as SolidColorBrush;
            BallColor[3] = this.TryFindResource("Coreliquid_SmartFan_Ball_4") as SolidColorBrush;
            GreenColor = this.TryFindResource("Coreliquid_SmartFan_CurrentLine") as SolidColorBrush;


            BallPoint = new Point[8];
            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new Point(0, 0);
            }
            BallPoint[0] = new Point(-10, 000);
            BallPoint[BallPoint.Length - 3] = new Point(625, 000);// 右上
            BallPoint[BallPoint.Length - 1] = new Point(-10, 320);//左下
            BallPoint[BallPoint.Length - 2] = new Point(625, 320);//右下


            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            SolidColorBrush BallLineColor = this.TryFindResource("Coreliquid_SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(BallLineColor, 4);
        }

        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            // Example: SetX 50 and SetY 40 give the point (300, 189).
            BallPoint[iBall].X = SetX * 6;
            BallPoint[iBall].Y = 315 - SetY * 3.15;

            // Ball 1 drags the left edge point to its height and ball 4 drags the top right point,
            // so the polygon runs flat from each edge to the outer balls.
            if (iBall == 1)
            {
                BallPoint[0].Y = BallPoint[iBall].Y;
            }
            else if (iBall == 4)
            {
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
            }

            this.InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            // Entries 0 and 1 hold the same point and PointIndex is 1, so no segment is drawn
            // until the first SetRealBallPoint.
            PointIndex = 1;
            RecordPoint[0] = new Point(CurTemp * 6, 315 - CurFanDuty * 3.15);
            RecordPoint[1] = RecordPoint[0];


            // The label sits 95 left of the point, clamped: a value below 0 becomes −20 and one
            // above 410 becomes 425. It sits 52 above the point unless that is under 36, in which
            // case it sits 26 below: Y 189 gives 137, and Y 60 gives 86.
            double iMargingL = RecordPoint[0].X - 95;
            iMargingL = iMargingL < 0 ? -20 : iMargingL > 410 ? 425 : iMargingL;

            double iMargingT = RecordPoint[0].Y - 16 - 10 - 26;
            iMargingT = iMargingT < 36 ? RecordPoint[0].Y + 16 + 10 : iMargingT;

            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(iMargingL, iMargingT, 0, 0);
        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            // The newest sample goes at PointIndex. Every older sample takes the height of the
            // next one and sits 6 left of it, so the trail scrolls left by 6 per call and only the
            // newest X comes from the temperature.
            RecordPoint[PointIndex] = new Point(CurTemp * 6, 315 - CurFanDuty * 3.15);
            for (int i = 0; i < PointIndex; i++)
            {
                RecordPoint[i].X = RecordPoint[i + 1].X - 6;
                RecordPoint[i].Y = RecordPoint[i + 1].Y;
            }

            // When the newest sample lands in slot 299, entries 150 to 299 move to 0 to 149, the
            // rest is cleared and PointIndex becomes 150; the next sample goes in slot 150.
            if (PointIndex<299)
            {
                PointIndex++;
            }
            else
            {
                //把舊的進行移位
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                //清除舊資料
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                //把移位過的資料塞回去
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                PointIndex = RecordPoint_Temp.Length;
            }
            // Label placement works as in SetRealBallStartPoint, here for the newest sample.
            double iMargingL = RecordPoint[PointIndex-1].X - 95;
            iMargingL = iMargingL < 0 ? -20 : iMargingL > 410 ? 425 : iMargingL;

            double iMargingT = RecordPoint[PointIndex - 1].Y - 16 - 10 - 26;
            iMargingT = iMargingT < 36 ? RecordPoint[PointIndex - 1].Y + 16 + 10 : iMargingT;



            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(iMargingL, iMargingT, 0, 0);
            this.InvalidateVisual();
        }

        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            // Level 0 to 3 picks ball 1 to 4 and every other ball is reset to white; a Level
            // outside 0 to 3 leaves all balls white.
            for (int i = 0; i < 4; i++)
            {
                if (Level.Equals(i))
                {
                    if (MouseIn)
                    {
                        BallInsideColor[i] = (SolidColorBrush)(new BrushConverter().ConvertFrom("#DADEE7"));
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

        protected override void OnRender(DrawingContext DC)
        {
            // Nothing is drawn before the control is loaded, and any exception during drawing is
            // swallowed.
            if (this.IsLoaded)
            {
                try
                {
                    StreamGeometry boderGeometry = new StreamGeometry();
                    boderGeometry.FillRule = FillRule.Nonzero;

                    using (StreamGeometryContext sgc = boderGeometry.Open())
                    {
                        sgc.BeginFigure(BallPoint[0], true, true);
                        // The figure is closed and filled, so the outline runs from bottom left
                        // back to the left edge point.
                        sgc.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }
                    LinearGradientBrush LinearGradientBrush = this.TryFindResource("Coreliquid_rect_SmartFan_Background") as LinearGradientBrush;
                    DC.DrawGeometry(LinearGradientBrush, Pen_Line_White, boderGeometry);

                    // Balls are drawn from 4 down to 1, so where they overlap, ball 1 is on top.
                    for (int i = 4; i > 0; i--)
                    {
                        DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Green3, BallPoint[i], 16, 16);
                    }

                    // Each sample gets a zero-radius ellipse and a line to the next one; the loop
                    // stops one short so that i + 1 stays valid.
                    for (int i = 0; i < PointIndex-1; i++)
                    {
                        DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[i], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Re-reads the constructor's resource keys and rebuilds the pens, which otherwise keep the
        /// brushes found earlier, then redraws.
        /// </summary>
        internal void UpdateBallColor()
        {
            BallColor[0] = this.TryFindResource("Coreliquid_SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("Coreliquid_SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("Coreliquid_SmartFan_Ball_3") as SolidColorBrush;
            BallColor[3] = this.TryFindResource("Coreliquid_SmartFan_Ball_4") as SolidColorBrush;
            GreenColor = this.TryFindResource("Coreliquid_SmartFan_CurrentLine") as SolidColorBrush;

            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            SolidColorBrush BallLineColor = this.TryFindResource("Coreliquid_SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(BallLineColor, 4);
            this.InvalidateVisual();
        }
    }
}
