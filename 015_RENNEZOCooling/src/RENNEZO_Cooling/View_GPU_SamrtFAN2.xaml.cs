/*
 * Draws a scrolling trace of temperature and fan-duty readings as a green line.
 * SetRealBallStartPoint resets the trace, and SetRealBallPoint appends the newest reading, slides
 * older points one step left and requests a redraw. OnRender then joins consecutive recorded
 * points, using PointIndex as the next slot to write.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// View_GPU_SamrtFAN2.xaml 的互動邏輯
    /// </summary>
    public partial class View_GPU_SamrtFAN2 : UserControl
    {
        SolidColorBrush GreenColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#34A343"));
        Pen Pen_Line_Green;

        Point StartBallPoint = new Point(0, 0);
        Point[] RecordPoint = new Point[300];
        Point[] RecordPoint_Temp = new Point[150];
        int PointIndex = 1;

        public View_GPU_SamrtFAN2()
        {
            InitializeComponent();

            GreenColor = (TryFindResource("AC_SmartFan_CurrentLine") as SolidColorBrush);
            Pen_Line_Green = new Pen(GreenColor, 2);
            var Ball_Color = TryFindResource("AC_SmartFan_BallLine") as SolidColorBrush;
        }

        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty)
        {
            PointIndex = 1;
            // Temperature maps to x at 12.92 per unit, and duty maps to y downward from 673 at
            // 6.73 per unit, so 0% duty sits at y=673 and 100% at y=0. For example, temp 50 and
            // duty 40 give (646, 403.8).
            RecordPoint[0] = new Point(CurTemp * 12.92, 673 - (CurFanDuty * 6.73));
            RecordPoint[1] = RecordPoint[0];
        }

        internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
        {
            RecordPoint[PointIndex] = new Point(CurTemp * 12.92, 673 - (CurFanDuty * 6.73));

            for (int Temp = 0; Temp < PointIndex; Temp++)
            {
                RecordPoint[Temp].X = (RecordPoint[Temp].X - 12.92);
                RecordPoint[Temp].Y = (RecordPoint[Temp].Y);
            }

            if (PointIndex < (RecordPoint.Length - 1))
            {
                PointIndex++;
            }
            else
            {
                // Once the write reaches slot 299, the newest 150 points (slots 150–299) move to
                // slots 0–149, the rest is cleared, and writing resumes at 150.
                Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
                Array.Clear(RecordPoint, 0, RecordPoint.Length);
                Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
                PointIndex = RecordPoint_Temp.Length;
            }
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext DC)
        {
            if (IsLoaded)
            {
                try
                {
                    // Draws segments from slot 0 up to slot PointIndex-1. Right after a reset
                    // PointIndex is 1, so nothing is drawn.
                    for (int Index = 0; (Index < PointIndex - 1); Index++)
                    {
                        DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[Index], 0, 0);
                        DC.DrawLine(Pen_Line_Green, RecordPoint[Index], RecordPoint[Index + 1]);
                    }
                }
                catch { }
            }
        }
    }
}
