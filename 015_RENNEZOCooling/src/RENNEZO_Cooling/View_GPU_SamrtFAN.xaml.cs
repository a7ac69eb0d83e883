/*
 * Draws two editable three-ball curves and a scrolling trace of live readings. The Set methods
 * turn input values into pixels with X = value × 12.92 and Y = 673 − value × 6.73, store the
 * results in the point arrays and call InvalidateVisual. OnRender then draws everything from those
 * arrays. Brushes and pens come from named resources, read in the constructor and again in
 * UpdateBallColor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// View_GPU_SamrtFAN.xaml 的互動邏輯
    /// </summary>
    public partial class View_GPU_SamrtFAN : UserControl
    {
        #region Define Color
        /// <summary>
        /// These hex brushes are only starting values. The constructor replaces each one with a
        /// resource lookup, and that lookup gives null when a key is missing.
        /// </summary>
        SolidColorBrush[] BallColor = { (SolidColorBrush)new BrushConverter().ConvertFrom("#D4283C"), (SolidColorBrush)new BrushConverter().ConvertFrom("#BC2336"), (SolidColorBrush)new BrushConverter().ConvertFrom("#EB2C43") };
        SolidColorBrush[] BallColor2 = { (SolidColorBrush)new BrushConverter().ConvertFrom("#77C9FF"), (SolidColorBrush)new BrushConverter().ConvertFrom("#0B9AFF"), (SolidColorBrush)new BrushConverter().ConvertFrom("#0748FF") };
        SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#39B249");
        /// <summary>
        /// Fill for each ball on the first curve; ball i is filled from index i − 1.
        /// </summary>
        SolidColorBrush[] BallInsideColor = { Brushes.White, Brushes.White, Brushes.White, Brushes.White };
        SolidColorBrush[] BallInsideColor2 = { Brushes.White, Brushes.White, Brushes.White, Brushes.White };
        Pen Pen_Line_Green;
        Pen Pen_Line_Green2;
        Pen Pen_Line_Green3;
        Pen Pen_Line_White;
        Pen Pen_Line_White2;
        #endregion
        #region Define Values
        /// <summary>
        /// Index 0 is a left anchor at X −10 and indices 1 to FAN_Level_Count are the balls. The
        /// next index is a right anchor at X 1325, and the last two entries hold the bottom corners
        /// at Y 680. With FAN_Level_Count at 3, each array has 7 entries.
        /// </summary>
        Point[] BallPoint;
        Point[] BallPoint2;
        Point StartBallPoint = new Point(0, 0);
        Point StartBallPoint2 = new Point(0, 0);
        /// <summary>
        /// Live trace buffer. Entries 0 to PointIndex − 1 are drawn, and when the buffer fills only
        /// the newer half is kept, which is why the temp array is half its size.
        /// </summary>
        Point[] RecordPoint = new Point[300];
        Point[] RecordPoint_Temp = new Point[150];
        int PointIndex = 1;
        int FAN_Level_Count = 3;
        #endregion

        public View_GPU_SamrtFAN()
        {
            InitializeComponent();


            BallColor[0] = this.TryFindResource("AC_SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("AC_SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("AC_SmartFan_Ball_3") as SolidColorBrush;
            BallColor2[0] = this.TryFindResource("AC_SmartFan_GPUBall_1") as SolidColorBrush;
            BallColor2[1] = this.TryFindResource("AC_SmartFan_GPUBall_2") as SolidColorBrush;
            BallColor2[2] = this.TryFindResource("AC_SmartFan_GPUBall_3") as SolidColorBrush;
            GreenColor = this.TryFindResource("AC_SmartFan_CurrentLine") as SolidColorBrush;

            BallPoint = new Point[FAN_Level_Count + 4];
            BallPoint2 = new Point[FAN_Level_Count + 4];

            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new Point(0, 0);
                BallPoint2[i] = new Point(0, 0);
            }

            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(1325, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 680);
            BallPoint[BallPoint.Length - 2] = new Point(1325, 680);

            BallPoint2[0] = new Point(-10, 0);
            BallPoint2[BallPoint2.Length - 3] = new Point(1325, 0);
            BallPoint2[BallPoint2.Length - 1] = new Point(-10, 680);
            BallPoint2[BallPoint2.Length - 2] = new Point(1325, 680);

            Pen_Line_Green = new Pen(GreenColor, 4.0);
            Pen_Line_Green2 = new Pen(GreenColor, 4.0);
            Pen_Line_Green3 = new Pen(BallColor[0], 4.0);
            Pen_Line_White = new Pen(BallColor2[0], 4.0);
            Pen_Line_White2 = new Pen(this.TryFindResource("AC_SmartFan_BallLine") as SolidColorBrush, 4.0);
        }


        #region Set FAN Data
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            // For example, SetX 50 and SetY 50 give X = 646 and Y = 673 − 336.5 = 336.5. SetY 0
            // puts the ball at Y 673 and SetY 100 puts it at Y 0, since WPF Y grows downward.
            BallPoint[iBall].X = SetX * 12.92;
            BallPoint[iBall].Y = 673 - (SetY * 6.73);
            // The anchor beside the first or last ball takes that ball's Y, so the segments out to
            // the edges stay horizontal.
            if (iBall == 1)
                BallPoint[0].Y = BallPoint[iBall].Y;
            else if (iBall == FAN_Level_Count)
                BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
            this.InvalidateVisual();
        }
        internal void SetSmartBall2(int iBall, double SetX, double SetY)
        {
            BallPoint2[iBall].X = SetX * 12.92;
            BallPoint2[iBall].Y = 673 - (SetY * 6.73);
            if (iBall == 1)
                BallPoint2[0].Y = BallPoint2[iBall].Y;
            else if (iBall == FAN_Level_Count)
                BallPoint2[iBall + 1].Y = BallPoint2[iBall].Y;
            this.InvalidateVisual();
        }
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty)
        {
            // Resets the trace to a single point. OnRender draws no trace until SetRealBallPoint
            // adds a second point.
            PointIndex = 1;
            RecordPoint[0] = new Point(CurTemp * 12.92, 673 - (CurFanDuty * 6.73));
            RecordPoint[1] = RecordPoint[0];
        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
        {

            // The newest reading is stored at its true X, and every older entry is then shifted
            // 12.92 pixels left, so the trace scrolls one step per call.
            RecordPoint[PointIndex] = new Point(CurTemp * 12.92, 673 - (CurFanDuty * 6.73));

            for (int i = 0; i < PointIndex; i++)
            {
                RecordPoint[i].X -= 12.92;
                RecordPoint[i].Y = RecordPoint[i].Y;
            }

            // For example, at PointIndex 299 the reading lands in slot 299. Entries 150 to 299 are
            // then moved to 0 to 149, the rest are cleared, and writing resumes at 150.
            if (PointIndex < 299)
                PointIndex++;
            else
            {
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                PointIndex = RecordPoint_Temp.Length;
            }
            this.InvalidateVisual();
        }

        internal void SetSmartBallColor(int Level, bool MouseIn)
        {
            // Only the entry equal to Level gets the hover fill, and only when MouseIn is true.
            // All other entries are reset to white, and a Level outside 0 to 3 leaves every entry
            // white.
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
            this.InvalidateVisual();
        }

        internal void SetSmartBallColor2(int Level, bool MouseIn)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Level.Equals(i))
                {
                    if (MouseIn)
                        BallInsideColor2[i] = (SolidColorBrush)new BrushConverter().ConvertFrom("#DADEE7");
                    else
                        BallInsideColor2[i] = Brushes.White;
                }
                else
                    BallInsideColor2[i] = Brushes.White;
            }
            this.InvalidateVisual();
        }
        #endregion

        #region OnRender
        protected override void OnRender(DrawingContext DC)
        {
            // Nothing is drawn before the control has loaded. Any exception while drawing is
            // discarded, which leaves the frame partly drawn.
            if (this.IsLoaded)
            {
                try
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // Segments 0→1 through 3→4 join the left anchor, the three balls and the
                        // right anchor; the bottom corner entries are not drawn here.
                        DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i + 1]);
                        DC.DrawLine(Pen_Line_White2, BallPoint2[i], BallPoint2[i + 1]);
                    }

                    // Balls are drawn from 3 down to 1 with radius 30, so lower-numbered balls
                    // paint over higher ones where they overlap.
                    for (int i = 3; i > 0; i--)
                    {
                        DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_White, BallPoint[i], 30, 30);
                        DC.DrawEllipse(BallInsideColor2[i - 1], Pen_Line_Green3, BallPoint2[i], 30, 30);
                    }

                    // Each segment joins two consecutive recorded points. The loop stops at
                    // PointIndex − 1, so the last line drawn ends at the newest reading.
                    for (int i = 0; i < PointIndex - 1; i++)
                    {
                        DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[i], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }
                }
                catch { }
            }
        }

        #endregion


        /// <summary>
        /// Re-reads every named brush and rebuilds the pens. Each pen keeps the brush object it was
        /// built with, so without this step it would not show a changed resource.
        /// </summary>
        internal void UpdateBallColor()
        {
            //Update Ball Color
            BallColor[0] = this.TryFindResource("AC_SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("AC_SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("AC_SmartFan_Ball_3") as SolidColorBrush;
            BallColor2[0] = this.TryFindResource("AC_SmartFan_GPUBall_1") as SolidColorBrush;
            BallColor2[1] = this.TryFindResource("AC_SmartFan_GPUBall_2") as SolidColorBrush;
            BallColor2[2] = this.TryFindResource("AC_SmartFan_GPUBall_3") as SolidColorBrush;
            GreenColor = this.TryFindResource("AC_SmartFan_CurrentLine") as SolidColorBrush;

            Pen_Line_Green = new Pen(GreenColor, 4.0);
            Pen_Line_Green2 = new Pen(GreenColor, 4.0);
            Pen_Line_Green3 = new Pen(BallColor[0], 4.0);
            Pen_Line_White = new Pen(BallColor2[0], 4.0);
            Pen_Line_White2 = new Pen(this.TryFindResource("AC_SmartFan_BallLine") as SolidColorBrush, 4.0);

            //Redraw
            this.InvalidateVisual();
        }
    }
}
