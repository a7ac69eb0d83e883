/*
 * Draws a fan curve: a filled polygon through the level balls, circles for the first four balls,
 * and a scrolling trace of fan duty samples. The internal setters store positions in BallPoint and
 * RecordPoint and call InvalidateVisual. They scale X by 12.92 and Y upward from 673 by 6.73, so
 * 100 maps to x 1292 and y 0. OnRender draws from those arrays. Brushes and pens come from
 * resources, read in the constructor and again by UpdateBallColor.
 */
using CommonAPI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for View_SamrtFAN.xaml
    /// </summary>
    public partial class View_SamrtFAN : UserControl
    {
        /// <summary>
        /// These literal brushes are only defaults; the constructor replaces them with resource
        /// brushes.
        /// </summary>
        private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");
        private SolidColorBrush[] BallColor = { (SolidColorBrush)new BrushConverter().ConvertFrom("#D4283C"), (SolidColorBrush)new BrushConverter().ConvertFrom("#BC2336"),
                                                (SolidColorBrush)new BrushConverter().ConvertFrom("#D4283C"), (SolidColorBrush)new BrushConverter().ConvertFrom("#EB2C43") };
        private SolidColorBrush[] BallInsideColor = { Brushes.White, Brushes.White, Brushes.White, Brushes.White };

        private Pen Pen_Line_Green, Pen_Line_Green2, Pen_Line_Green3, Pen_Line_White; //ball bricket
        /// <summary>
        /// BallPoint holds SmartFAN_Level_Count + 4 polygon vertices: index 0 at the left edge,
        /// 1..Count for the level balls, Count+1 at the right edge, then the bottom-right and
        /// bottom-left corners that close the shape.
        /// </summary>
        private Point[] BallPoint;
        private Point StartBallPoint = new Point(0, 0);
        /// <summary>
        /// Trace samples: PointIndex is the slot the next sample goes to, and slots 0..PointIndex−1
        /// are drawn as connected segments. RecordPoint_Temp is only a buffer used when compacting.
        /// </summary>
        private Point[] RecordPoint = new Point[300];
        private Point[] RecordPoint_Temp = new Point[150];
        private int PointIndex = 1;

        public View_SamrtFAN()
        {
            this.InitializeComponent();
            BallColor[0] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("SmartFan_Ball_3") as SolidColorBrush;
            BallColor[3] = this.TryFindResource("SmartFan_Ball_4") as SolidColorBrush;
            this.GreenColor = this.TryFindResource("SmartFan_CurrentLine") as SolidColorBrush;

            // With more than 10 levels, construction stops here and BallPoint and the pens stay
            // null. OnRender's catch then logs the resulting exception instead of drawing.
            if (DataCenter.SM_CC_Engine.SmartFAN_Level_Count > 10)
            { return; }

            BallPoint = new Point[DataCenter.SM_CC_Engine.SmartFAN_Level_Count + 4];
            for (int BallID = 0; BallID < BallPoint.Length; BallID++)
            {
                BallPoint[BallID] = new Point(0, 0);
            }
            // The edge points at x −10 and 1325 lie just outside the 0..1292 ball range, so the
            // fill reaches both sides; their Y is set by SetSmartBall.
            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(1325, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 680);
            BallPoint[BallPoint.Length - 2] = new Point(1325, 680);

            Pen_Line_Green = new Pen(this.GreenColor, 4);
            Pen_Line_Green2 = new Pen(this.GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            SolidColorBrush Bricketbrush = this.TryFindResource("SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(Bricketbrush, 4);
        }

        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            // Example: SetX 50 and SetY 40 give (646, 403.8). Ball 1 also sets the left edge
            // point's Y, and the last ball sets the right edge point's Y, so the fill runs flat
            // out to both sides.
            BallPoint[iBall].X = SetX * 12.92;
            BallPoint[iBall].Y = 673 - SetY * 6.73;

            if (iBall == 1)
            {
                BallPoint[0].Y = BallPoint[iBall].Y;
            }
            else if (iBall == DataCenter.SM_CC_Engine.SmartFAN_Level_Count)
            {
                BallPoint[(iBall + 1)].Y = BallPoint[iBall].Y;
            }

            InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty)
        {
            // Restarts the trace with one point at the right edge, stored twice so the first new
            // sample has a segment to join.
            PointIndex = 1;
            RecordPoint[0] = new Point(1292, 673 - CurFanDuty * 6.73);
            RecordPoint[1] = RecordPoint[0];
        }

        /// <summary>
        /// Each new sample goes at the right edge (x 1292) and every earlier one moves left by
        /// 12.92, so the trace scrolls. Example: after a restart, the first call writes slot 1 at x
        /// 1292, shifts slot 0 to 1279.08 and makes PointIndex 2.
        /// </summary>
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
        {
            RecordPoint[PointIndex] = new Point(1292, 673 - CurFanDuty * 6.73);
            for (int Ptindex = 0; Ptindex < PointIndex; Ptindex++)
            {
                RecordPoint[Ptindex].X = RecordPoint[Ptindex].X - 12.92;
                RecordPoint[Ptindex].Y = RecordPoint[Ptindex].Y;
            }

            // Once slot 299 is written, the newest 150 samples move to slots 0..149 and PointIndex
            // becomes 150, where the next sample is written.
            if (PointIndex < 299)
            {
                PointIndex++;
            }
            else
            {//copy point 151~300 to 1~150, then clear point 151~300
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                PointIndex = RecordPoint_Temp.Length;
            }
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext DC)
        {
            // Nothing is drawn before the control is loaded, and any exception during drawing is
            // logged through DataCenter._CC_Data.Print instead of propagating.
            if (true == this.IsLoaded)
            {
                try
                {
                    StreamGeometry streamGeometry = new StreamGeometry();
                    streamGeometry.FillRule = FillRule.Nonzero;
                    using (StreamGeometryContext geometryContext = streamGeometry.Open())
                    {
                        // The figure is filled and closed, so the polygon runs through every
                        // BallPoint entry and back to the start.
                        geometryContext.BeginFigure(BallPoint[0], true /* is filled */, true /* is closed */);
                        geometryContext.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }

                    LinearGradientBrush brush = this.TryFindResource("rect_SmartFan_Background") as LinearGradientBrush;
                    DC.DrawGeometry(brush, Pen_Line_White, streamGeometry);

                    // Only balls 1 to 4 get circles, drawn from 4 down to 1 so lower-numbered
                    // balls sit on top where they overlap.
                    for (int BallID = 4; BallID > 0; BallID--)
                    {
                        DC.DrawEllipse(BallInsideColor[BallID - 1], Pen_Line_Green3, BallPoint[BallID], 30, 30);
                    }

                    // The last segment runs from slot PointIndex−2 to PointIndex−1, so the newest
                    // written sample is included.
                    for (int Ptindex = 0; Ptindex < (PointIndex - 1); Ptindex++)
                    {
                        DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[Ptindex], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[Ptindex], RecordPoint[Ptindex + 1]);
                    }
                }
                catch (Exception erroutput)
                {
                    DataCenter._CC_Data.Print("OnRender : " + erroutput.Message);
                }
            }
        }
        /// <summary>
        /// While MouseIn is true, only the ball whose zero-based Level matches gets the hover fill.
        /// All others go back to white, as do all four when Level is outside 0..3.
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
            InvalidateVisual();
        }

        /// <summary>
        /// Re-reads the same resource keys and rebuilds the pens, so later renders use the current
        /// resource brushes.
        /// </summary>
        internal void UpdateBallColor()
        {
            BallColor[0] = this.TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
            BallColor[1] = this.TryFindResource("SmartFan_Ball_2") as SolidColorBrush;
            BallColor[2] = this.TryFindResource("SmartFan_Ball_3") as SolidColorBrush;
            BallColor[3] = this.TryFindResource("SmartFan_Ball_4") as SolidColorBrush;
            this.GreenColor = this.TryFindResource("SmartFan_CurrentLine") as SolidColorBrush;

            Pen_Line_Green = new Pen(this.GreenColor, 4);
            Pen_Line_Green2 = new Pen(this.GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            SolidColorBrush Bricketbrush = this.TryFindResource("SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White = new Pen(Bricketbrush, 4);
            InvalidateVisual();
        }
    }
}
