/*
 * Draws a fan curve and a live fan trace on a 1430 by 315 pixel area, where X is 14.3 pixels per
 * degree and Y runs from 315 at duty 0 to 0 at duty 100. SetSmartBall moves the three control
 * balls and the polygon edges tied to them, while SetRealBallStartPoint and SetRealBallPoint fill
 * a scrolling history of duty samples and move a speed label. OnRender repaints from the shared
 * BallPoint, RecordPoint and PointIndex state whenever these calls invalidate the control.
 * Hovering a ball grid shows a duty and temperature tooltip on the main window, computed from that
 * grid's margin.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Case
{
    /// <summary>
    /// SmartFAN.xaml 的互動邏輯
    /// </summary>
    public partial class SmartFAN : UserControl
    {
        private UC_CaseMainWindow ThisMainWindow;

        #region Def
        /// <summary>
        /// Four brushes of one color; the constructor replaces the first three from theme
        /// resources, and index 3 keeps this value.
        /// </summary>
        SolidColorBrush[] BallColor = new[] { (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"),
                                                       (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"),
                                                       (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"),
                                                       (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5")};

        /// <summary>
        /// Fill brushes for the control balls, read by OnRender as BallInsideColor[i - 1] for ball
        /// i; the constructor sets entries 0 to 2 all from SmartFan_Ball_1.
        /// </summary>
        SolidColorBrush[] BallInsideColor = new[] { Brushes.Blue, Brushes.Blue, Brushes.Blue, Brushes.Blue };

        System.Windows.Media.SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");
        System.Windows.Media.SolidColorBrush TransparentColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#0034A343");
        System.Windows.Media.Pen Pen_Line_Green;
        System.Windows.Media.Pen Pen_Line_Green2;
        System.Windows.Media.Pen Pen_Line_Static;
        System.Windows.Media.Pen Pen_Line_White;
        System.Windows.Media.Pen Pen_Line_White_T;







        /// <summary>
        /// Closed outline of the curve area: 0 is the left edge at ball 1's height, 1 to 3 are the
        /// control balls, 4 is the right edge at ball 3's height, and 5 and 6 are the bottom right
        /// and bottom left corners.
        /// </summary>
        System.Windows.Point[] BallPoint;
        Point StartBallPoint = new Point(0, 0);

        /// <summary>
        /// Live trace samples in pixels; 101 slots let the full-history shift in SetRealBallPoint
        /// read index i + 1 up to 100.
        /// </summary>
        Point[] RecordPoint = new Point[101];
        /// <summary>
        /// Number of trace points in use; OnRender joins RecordPoint[0] through
        /// RecordPoint[PointIndex - 1], so at 1 nothing is drawn.
        /// </summary>
        int PointIndex = 1;





        #endregion Def


        #region SmartFAN
        public SmartFAN()
        {
            InitializeComponent();
            // The pens below are read before this view joins the fan settings, when only its own and
            // Application.Current's dictionaries reach it: the wizard page lends its theme file until
            // they are made.
            Resources.MergedDictionaries.Add(MainData.main_window_CW.resImageDictionary);

            BallColor[0] = TryFindResource("SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallColor[1] = TryFindResource("SmartFan_Ball_2") as System.Windows.Media.SolidColorBrush;
            BallColor[2] = TryFindResource("SmartFan_Ball_3") as System.Windows.Media.SolidColorBrush;
            BallInsideColor[0] = TryFindResource("SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallInsideColor[1] = TryFindResource("SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;
            BallInsideColor[2] = TryFindResource("SmartFan_Ball_1") as System.Windows.Media.SolidColorBrush;


            GreenColor = TryFindResource("SmartFan_CurrentLine") as System.Windows.Media.SolidColorBrush;

            BallPoint = new Point[7];
            for (int i = 0; i < BallPoint.Length; i++)
            {
                BallPoint[i] = new Point(0, 0);
            }

            // The left points sit at X -10 and the bottom ones at Y 320, just outside the plotted
            // range; point 4 gets its height from ball 3 in SetSmartBall.
            BallPoint[0] = new Point(-10, 0);
            BallPoint[BallPoint.Length - 3] = new Point(1430, 0);
            BallPoint[BallPoint.Length - 1] = new Point(-10, 320);
            BallPoint[BallPoint.Length - 2] = new Point(1430, 320);




            //初始化畫曲線要用的筆工具
            Pen_Line_Green = new System.Windows.Media.Pen(GreenColor, 2);
            Pen_Line_Green2 = new System.Windows.Media.Pen(GreenColor, 2);
            Pen_Line_Static = new System.Windows.Media.Pen(BallColor[0], 0);

            System.Windows.Media.SolidColorBrush _SolidColorBrush = TryFindResource("SmartFan_BallLine") as System.Windows.Media.SolidColorBrush;
            Pen_Line_White = new System.Windows.Media.Pen(_SolidColorBrush, 4);
            System.Windows.Media.SolidColorBrush _SolidColorBrush_T = TryFindResource("SmartFan_BallLine_T") as System.Windows.Media.SolidColorBrush;

            Pen_Line_White_T = new System.Windows.Media.Pen(_SolidColorBrush_T, 4);
            // Lookups made after this removal, such as rect_SmartFan_Background in OnRender,
            // depend on whichever dictionaries reach the control at that time.
            Resources.MergedDictionaries.Remove(MainData.main_window_CW.resImageDictionary);

            // A single sample near the bottom right; with PointIndex at 1 it is not drawn until
            // samples arrive.
            RecordPoint[0] = new Point(1425, 315);
            bFirt = true;
        }
        #endregion

        #region 自己弄的動畫實作
        /// <summary>
        /// Maps values on a 0 to 100 scale to pixels: SetX 50 and SetY 60 give X 715 and Y 315 -
        /// 189 = 126. Balls 1 and 3 also pass their height to edge points 0 and 4, keeping the
        /// fill's sides level with the end balls.
        /// </summary>
        internal void SetSmartBall(int iBall, double SetX, double SetY)
        {
            BallPoint[iBall].X = ((SetX / 10) * 143);
            BallPoint[iBall].Y = 315 - ((SetY / 10) * 31.5);
            if (iBall == 1)
            { BallPoint[0].Y = BallPoint[iBall].Y; }
            else if (iBall == 3)
            { BallPoint[iBall + 1].Y = BallPoint[iBall].Y; }

            this.InvalidateVisual();
        }

        /// <summary>
        /// Restarts the trace from one point at the current temperature and duty; it only moves the
        /// label and requests no redraw itself.
        /// </summary>
        internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            PointIndex = 1;

            // A stopped fan is plotted at duty 0, on the bottom line Y 315.
            if (CurSpeed == 0)
            { CurFanDuty = 0; }

            // 47 degrees give X 4.7 * 143 = 672.1. A duty of 40 gives Y 315 - 126 = 189.
            RecordPoint[0] = new Point(((CurTemp / 10.0) * 143), 315 - (CurFanDuty * 3.15));
            RecordPoint[1] = RecordPoint[0];

            // The label sits 95 pixels left of the point, set to -20 below 0 and capped at 1430.
            // It goes 46.5 above the point, or 20.5 below it when its top would fall under 36: Y
            // 50 gives 3.5, so Top becomes 70.5.
            double Left = RecordPoint[0].X - 95;
            Left = Left < 0 ? -20 : ((Left >= 1430)?(1430):(Left));
            double Top = RecordPoint[0].Y - (10.5 + 10 ) - 26;
            Top = Top < 36 ? (RecordPoint[0].Y + ( 10.5 + 10 )) : Top;
            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(Left, Top, 0, 0);

        }
        /// <summary>
        /// Appends a duty sample at X 1430. Until 100 points are in use, every older point moves
        /// 14.3 pixels left and PointIndex grows, so the first call after a restart shifts point 0
        /// left by 14.3 and one segment is drawn.
        /// </summary>
        internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
        {
            if(CurSpeed == 0)
            { CurFanDuty = 0; }

            RecordPoint[PointIndex] = new Point(1430, 315 - (CurFanDuty * 3.15));
            if (PointIndex < 100)
            {
                for (int i = 0; i < PointIndex; i++)
                {
                    RecordPoint[i].X = RecordPoint[i].X - 14.3;
                    RecordPoint[i].Y = RecordPoint[i].Y;
                }
                PointIndex = PointIndex + 1;
            }
            else
            {
                // With the history full, each of points 0 to 99 takes the next point's height,
                // which drops the oldest sample; X is pinned to 0 for the first, 1430 for the
                // last, and the next point's X minus 14.3 between.
                for (int i = 0; i < PointIndex; i++)
                {
                    Point _Point = RecordPoint[i + 1];

                    if (i == 0)
                    {
                        RecordPoint[i].X = 0;
                    }
                    else if(i == 99)
                    {
                        RecordPoint[i].X = 1430;
                    }
                    else
                    {
                        RecordPoint[i].X = _Point.X - 14.3;
                    }

                    
                    RecordPoint[i].Y = _Point.Y;
                }
            }

            // The label follows the newest drawn point, with no clamp on Left and the same
            // above-or-below rule for Top as the start call.
            double Left = RecordPoint[PointIndex - 1].X - 195;
            double Top = RecordPoint[PointIndex - 1].Y - ( 10.5 + 10) - 26;
            Top = Top < 36 ? (RecordPoint[PointIndex - 1].Y + (10.5 + 10)) : Top;
            FanSpeed.Text = CurSpeed.ToString() + " RPM";
            Canvas_FanSpeed.Margin = new Thickness(Left, Top, 0, 0);
            this.InvalidateVisual();

        }
        bool bFirt;
        bool bDecrease;
        #endregion

        #region OnRender
        /// <summary>
        /// Paints nothing until the control is loaded. Drawing order is the filled outline, its
        /// edges, the balls on top, then the trace; any exception in drawing is caught, and the
        /// frame stays as drawn so far.
        /// </summary>
        protected override void OnRender(DrawingContext DC)
        {
            if (this.IsLoaded)
            {
                try
                {
                    StreamGeometry _StreamGeometry = new StreamGeometry();
                    _StreamGeometry.FillRule = FillRule.Nonzero;

                    using (StreamGeometryContext ctx = _StreamGeometry.Open())
                    {
                        ctx.BeginFigure(BallPoint[0], true /* is filled */, true /* is closed */);
                        ctx.PolyLineTo(BallPoint.Skip(1).ToArray(), true /* is stroked */, false /* is smooth join */);
                    }

                    System.Windows.Media.LinearGradientBrush _LinearGradientBrush = TryFindResource("rect_SmartFan_Background") as System.Windows.Media.LinearGradientBrush;

                    DC.DrawGeometry(_LinearGradientBrush, Pen_Line_White_T, _StreamGeometry);

                    // Segments 0 to 1 through 5 to 6 are stroked, with the right edge, 4 to 5,
                    // using Pen_Line_White_T; the closing left side, 6 to 0, gets only the
                    // geometry's own stroke.
                    for (int i = 0; i < 6; i++)
                    {
                        if (i == 4)
                        {
                            DC.DrawLine(Pen_Line_White_T, BallPoint[i], BallPoint[i + 1]);
                        }
                        else
                        {
                            DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i + 1]);
                        }
                        
                    }
                    //畫外圓塑形的三個圓點

                    for (int i = BallPoint.Length - 4; i > 0; i--)
                    {
                        // Runs i from 3 down to 1 with radius 10.5, the same half-size
                        // Show_FAN_Tip adds to a grid margin to find a ball's center.
                        DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Static, BallPoint[i], (10 + 0.2) + 0.3, (10 + 0.2) + 0.3);
                    }

                    // With PointIndex at 100 this joins points 0 to 99 and never draws
                    // RecordPoint[100].
                    for (int i = 0; i < PointIndex - 1; i++)
                    {
                        DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
                    }


                }
                catch
                { }

            }

        }

        #endregion

        #region SmartFAN Tip
        private void Gr_ball_MouseLeave(object sender, MouseEventArgs e)
        {
            // The grid's name must split on '_' into at least three parts; the third goes through
            // Convert.ToInt32, which throws on a non-number, before the tooltip is hidden.
            Grid gd_sender = (sender as Grid);
            string[] sender_name = gd_sender.Name.Split(new Char[] { '_' });
            if (sender_name.Length >= 3)
            {
                int Level = Convert.ToInt32(sender_name[2]);
                ThisMainWindow.Grid_Tip.Visibility = Visibility.Hidden;
                this.InvalidateVisual();
            }
        }

        private void Gr_ball_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Grid gd_sender = (sender as Grid);
            Thickness tk = gd_sender.Margin;

            string[] sender_name = gd_sender.Name.Split(new Char[] { '_' });
            if (sender_name.Length >= 3)
            {
                int Level = Convert.ToInt32(sender_name[2]);
                Show_FAN_Tip(tk);
                this.InvalidateVisual();
            }
        }

        private void Show_FAN_Tip(Thickness _thickness)
        {
            // Reverses the pixel mapping from the ball's center: margin Left 704.5 and Top 178.5
            // give center 715 and 189, so 50°C, 122°F and 100 - 60 = 40%.
            double dDuty = 100 - (_thickness.Top + 10.5) / 3.15;//10.5中心點
            double dTemp = (_thickness.Left + 10.5) / 14.3;// 中心點
            string Tip = string.Format("{0}% {1}°C/{2}°F", Math.Round(dDuty, 0, MidpointRounding.AwayFromZero), Math.Round(dTemp, 0, MidpointRounding.AwayFromZero), Math.Round(((dTemp * 9 / 5) + 32),0,MidpointRounding.AwayFromZero));
            ThisMainWindow.Label_FAN_Tip.Text = Tip;

            double Left = 0;
            double Top = 0;
            double Right = 0;
            double Bottom = 0;

            // The tooltip is placed on the main window at fixed offsets of 727 right and 923 down
            // from the ball's margin.
            Left = _thickness.Left + 45 + 611 + 71;
            Top = _thickness.Top + 20 + 436 + 410 + 57;

            ThisMainWindow.Grid_Tip.Margin = new Thickness(Left, Top, Right, Bottom);
            ThisMainWindow.Grid_Tip.Visibility = Visibility.Visible;

        }
        #endregion SmartFAN Tip

        internal void SetSmartBallColor(int Level,bool MouseIn)
        {
            for(int i = 0;i < 4; i++)
            {
                if(Level.Equals(i))
                {
                }
            }
            // Repaints so OnRender fills the balls from BallInsideColor as it currently stands.
            this.InvalidateVisual();
        }

    }
}
