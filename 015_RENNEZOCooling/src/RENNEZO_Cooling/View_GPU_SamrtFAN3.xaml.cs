/*
 * Draws two editable fan curves and a live reading trace on one canvas. Each curve is a closed,
 * gradient-filled polygon whose three middle vertices are movable balls, set through SetSmartBall
 * or SetSmartBall2, while the outer vertices pin the shape to the plot's left, right and bottom
 * edges. SetSmartBallColor picks which ball gets the hover fill, and SetRealBallPoint extends a
 * scrolling trace. Every setter ends with InvalidateVisual, so OnRender repaints fills, edges,
 * balls and trace in that order.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// View_GPU_SamrtFAN3.xaml 的互動邏輯
    /// </summary>
    public partial class View_GPU_SamrtFAN3 : UserControl
    {
        /// <summary>
        /// The constructor and UpdateBallColor overwrite every entry with a theme resource, which
        /// is null if the key is missing or the resource is not a SolidColorBrush.
        /// </summary>
        SolidColorBrush[] BallColor = new SolidColorBrush[]
        {
            (SolidColorBrush)(new BrushConverter().ConvertFrom("#D4283C")),//red
            (SolidColorBrush)(new BrushConverter().ConvertFrom("#BC2336")),
            (SolidColorBrush)(new BrushConverter().ConvertFrom("#EB2C43")),
        };

        SolidColorBrush[] BallColor2 = new SolidColorBrush[]
       {
            (SolidColorBrush)(new BrushConverter().ConvertFrom("#77C9FF")),//blue
            (SolidColorBrush)(new BrushConverter().ConvertFrom("#0B9AFF")),
            (SolidColorBrush)(new BrushConverter().ConvertFrom("#0748FF")),
       };
        SolidColorBrush GreenColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#39B249"));
        Pen Pen_Line_Green;
        Pen Pen_Line_Green2;
        Pen Pen_Line_Green3;
        Pen Pen_Line_White;
        Pen Pen_Line_White2;

        /// <summary>
        /// Inner fill of each ball. OnRender fills ball n with entry n-1, and SetSmartBallColor
        /// sets at most one entry to the hover colour.
        /// </summary>
        SolidColorBrush[] BallInsideColor = new SolidColorBrush[] 
        {
            Brushes.White,
            Brushes.White,
            Brushes.White,
            Brushes.White      
        };

        SolidColorBrush[] BallInsideColor2 = new SolidColorBrush[]
       {
            Brushes.White,
            Brushes.White,
            Brushes.White,
            Brushes.White
       }; 

        Point[] BallPoint, BallPoint2;
        Point StartBallPoint = new Point(0, 0);
        Point StartBallPoint2 = new Point(0, 0);

        /// <summary>
        /// The trace holds 300 slots and keeps the newest 150 when it fills; PointIndex is the next
        /// slot to write.
        /// </summary>
        Point[] RecordPoint = new Point[300];
        Point[] RecordPoint_Temp = new Point[150];
        int PointIndex = 1;
        /// <summary>
        /// Number of movable balls per curve. The vertex arrays are sized from it, but OnRender's
        /// edge loop and the four-entry fill arrays assume a count of 3.
        /// </summary>
        int FAN_Level_Count = 3;

        public View_GPU_SamrtFAN3()
        {
            InitializeComponent();

            BallColor[0] = (TryFindResource("AC_SmartFan_Ball_1") as SolidColorBrush);
            BallColor[1] = (TryFindResource("AC_SmartFan_Ball_2") as SolidColorBrush);
            BallColor[2] = (TryFindResource("AC_SmartFan_Ball_3") as SolidColorBrush);

            BallColor2[0] = (TryFindResource("AC_SmartFan_GPUBall_1") as SolidColorBrush);
            BallColor2[1] = (TryFindResource("AC_SmartFan_GPUBall_2") as SolidColorBrush);
            BallColor2[2] = (TryFindResource("AC_SmartFan_GPUBall_3") as SolidColorBrush);

            GreenColor = (TryFindResource("AC_SmartFan_CurrentLine") as SolidColorBrush);

            // Seven vertices per curve: 0 is the left edge, 1–3 are the balls, 4 is the right
            // edge, 5 is the bottom right and 6 is the bottom left. Walked in that order, they
            // enclose the area under the curve.
            BallPoint = new Point[FAN_Level_Count + 4];
            BallPoint2 = new Point[FAN_Level_Count + 4];

            for (int Index = 0; Index < BallPoint.Length; Index++)
            {
                BallPoint[Index] = new Point(0, 0);
                BallPoint2[Index] = new Point(0, 0);
            }

            // The edge vertices sit just outside the 0–1093 plotting width and below the 569
            // baseline, so the fill reaches past the plot borders. Their top y values are later
            // copied from the end balls.
            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(1100, 0);

            BallPoint[BallPoint.Length - 1] = new Point(-10, 575);
            BallPoint[BallPoint.Length - 2] = new Point(1100, 575);

            BallPoint2[0] = new Point(-10, 0);
            BallPoint2[BallPoint2.Length - 3] = new Point(1100, 0);

            BallPoint2[BallPoint2.Length - 1] = new Point(-10, 575);
            BallPoint2[BallPoint2.Length - 2] = new Point(1100, 575);

            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            // Pens are built from the brushes loaded above, so the brushes must be fetched first.
            // Pen_Line_Green3 takes the first ball colour and Pen_Line_White the first GPU ball
            // colour.
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            var Ball_Color = BallColor2[0];
            Pen_Line_White = new Pen(Ball_Color, 4);
            var Ball_Color2 = TryFindResource("AC_SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White2 = new Pen(Ball_Color2, 4);
        }

        internal void SetSmartBall(int iBall,double SetX,double SetY)
        {
            // x scales by 10.93 and y rises from 569 by 5.69 per unit, so inputs of 0–100 span the
            // plot. For example, SetX 60 and SetY 50 give (655.8, 284.5).
            BallPoint[iBall].X = SetX * 10.93;
            BallPoint[iBall].Y = 569 - (SetY * 5.69);

            // Ball 1 lifts the left-edge vertex to its own height, and the last ball does the same
            // for the right-edge vertex, so the curve runs flat out to both borders.
            if (iBall == 1)
            {
                BallPoint[0].Y = BallPoint[iBall].Y;
            }
            else if (iBall == FAN_Level_Count)
            {
                BallPoint[iBall+1].Y = BallPoint[iBall].Y;
            }
            InvalidateVisual();
        }

        internal void SetSmartBall2(int iBall, double SetX, double SetY)
        {
            // Applies the same mapping and edge levelling as SetSmartBall to the second curve.
            BallPoint2[iBall].X = SetX * 10.93;
            BallPoint2[iBall].Y = 569 - (SetY * 5.69);

            if (iBall == 1)
            {
                BallPoint2[0].Y = BallPoint2[iBall].Y;
            }
            else if (iBall == FAN_Level_Count)
            {
                BallPoint2[iBall + 1].Y = BallPoint2[iBall].Y;
            }
            InvalidateVisual();
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty)
        {
            PointIndex = 1;
            // The start point sits on the y=569 baseline at the x of the given temperature.
            RecordPoint[0] = new Point(CurTemp * 10.93, 569);
            RecordPoint[1] = RecordPoint[0];
        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
        {
            // An untouched buffer still holds (0,0) in slot 0, so the first reading seeds the
            // trace at x=1093 on the baseline, the plot's right end.
            if(RecordPoint[0] == new Point(0,0))
            {
            SetRealBallStartPoint(100, 0);
            }
            // Uses the same scale as the balls; only the older points are shifted left afterwards.
            // For a first call with temp 60 and duty 40, slot 0 becomes (1082.07, 569), slot 1
            // becomes (655.8, 341.4), and PointIndex becomes 2.
            RecordPoint[PointIndex] = new Point(CurTemp * 10.93, 569 - (CurFanDuty * 5.69));

            for (int Temp = 0; Temp < PointIndex; Temp++)
            {
                RecordPoint[Temp].X = (RecordPoint[Temp].X - 10.93);
                RecordPoint[Temp].Y = (RecordPoint[Temp].Y);
            }

            if (PointIndex < (RecordPoint.Length - 1))
            {
                PointIndex++;
            }else
            {
                // Once slot 299 is written, the newest 150 points move to slots 0–149 and writing
                // resumes at 150.
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                PointIndex = RecordPoint_Temp.Length;
            }
            InvalidateVisual();
        }

        internal void SetSmartBallColor(int Level,bool MouseIn)
        {
            // Only the entry equal to Level can take the hover fill, and every other entry reverts
            // to white. A Level outside 0–3 turns them all white.
            for (int Index = 0; Index < 4; Index++)
            {
                if (Level.Equals(Index))
                {
                    if (MouseIn)
                    {
                        BallInsideColor[Index] = (SolidColorBrush)(new BrushConverter().ConvertFrom("#DADEE7"));
                    }
                    else
                    {
                        BallInsideColor[Index] = Brushes.White;
                    }
                }
                else
                {
                    BallInsideColor[Index] = Brushes.White;
                }
            }
            InvalidateVisual();
        }

        internal void SetSmartBallColor2(int Level, bool MouseIn)
        {
            // Mirrors SetSmartBallColor for the second curve's balls.
            for (int Index = 0; Index <4; Index++)
            {
                if (Level.Equals(Index))
                {
                    if (MouseIn)
                    {
                        BallInsideColor2[Index] =(SolidColorBrush)(new BrushConverter().ConvertFrom("#DADEE7"));
                    }
                    else
                    {
                        BallInsideColor2[Index] = Brushes.White;
                    }
                }
                else
                {
                    BallInsideColor2[Index] = Brushes.White;
                }
            }
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext DC)
        {
            if (IsLoaded)
            {
                try
                {             
                    // Each curve becomes one closed, filled figure through all seven vertices,
                    // filled from its own gradient resource.
                    StreamGeometry BallLine = new StreamGeometry() { FillRule = FillRule.Nonzero };
                    using (StreamGeometryContext StreamContext = BallLine.Open())
                    {
                        StreamContext.BeginFigure(BallPoint[0], true, true);
                        StreamContext.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
                    }
                    var BallColor = TryFindResource("AC_rect_SmartFan_Background_red") as LinearGradientBrush;
                    DC.DrawGeometry(BallColor, Pen_Line_White, BallLine);

                    StreamGeometry BallLine2 = new StreamGeometry() { FillRule = FillRule.Nonzero };
                    using (StreamGeometryContext StreamContext2 = BallLine2.Open())
                    {
                        StreamContext2.BeginFigure(BallPoint2[0], true, true);
                        StreamContext2.PolyLineTo(BallPoint2.Skip(1).ToArray(), true, false);
                    }
                    var BallColor2 = TryFindResource("AC_rect_SmartFan_Background_bull") as LinearGradientBrush;
                    DC.DrawGeometry(BallColor2, Pen_Line_White2, BallLine2);

                    // Restrokes the top edge, vertices 0 to 4, over the fills.
                    for (int Index = 0; Index < 4; Index++)
                    {
                        DC.DrawLine(Pen_Line_White, BallPoint[Index], BallPoint[Index + 1]);
                        DC.DrawLine(Pen_Line_White2, BallPoint2[Index], BallPoint2[Index + 1]);
                    }

                    // Balls are drawn from last to first with radius 21, so where two overlap the
                    // lower-numbered ball ends up on top.
                    for (int Index = FAN_Level_Count; Index > 0; Index--)
                    {
                        DC.DrawEllipse(BallInsideColor[Index - 1], Pen_Line_White, BallPoint[Index], 21, 21);
                        DC.DrawEllipse(BallInsideColor2[Index - 1], Pen_Line_Green3, BallPoint2[Index], 21, 21);
                    }

                    // The trace is drawn last so it stays visible over curves and balls.
                    for (int Index = 0; (Index < PointIndex - 1); Index++)
                    {
                        DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[Index], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[Index], RecordPoint[Index + 1]);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Repeats the constructor's brush and pen setup. A pen keeps the brush it was built with,
        /// so new pens are needed for a changed theme resource to show.
        /// </summary>
        internal void UpdateBallColor()
        {
            BallColor[0] = (TryFindResource("AC_SmartFan_Ball_1") as SolidColorBrush);
            BallColor[1] = (TryFindResource("AC_SmartFan_Ball_2") as SolidColorBrush);
            BallColor[2] = (TryFindResource("AC_SmartFan_Ball_3") as SolidColorBrush);

            BallColor2[0] = (TryFindResource("AC_SmartFan_GPUBall_1") as SolidColorBrush);
            BallColor2[1] = (TryFindResource("AC_SmartFan_GPUBall_2") as SolidColorBrush);
            BallColor2[2] = (TryFindResource("AC_SmartFan_GPUBall_3") as SolidColorBrush);

            GreenColor = (TryFindResource("AC_SmartFan_CurrentLine") as SolidColorBrush);

            Pen_Line_Green = new Pen(GreenColor, 4);
            Pen_Line_Green2 = new Pen(GreenColor, 4);
            Pen_Line_Green3 = new Pen(BallColor[0], 4);
            var Ball_Color = BallColor2[0];
            Pen_Line_White = new Pen(Ball_Color, 4);
            var Ball_Color2 = TryFindResource("AC_SmartFan_BallLine") as SolidColorBrush;
            Pen_Line_White2 = new Pen(Ball_Color2, 4);

            InvalidateVisual();
        }
    }
}
