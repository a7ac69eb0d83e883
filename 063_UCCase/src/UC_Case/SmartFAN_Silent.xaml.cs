/*
 * Draws a fan-curve chart: a closed, gradient-filled polygon through three balls and fixed edge
 * points, plus a green trace of measured fan duty that scrolls left as samples arrive. Temperature
 * maps to X at 14.3 pixels per degree (0–100 across 1430) and duty to Y as 315 minus 3.15 per
 * percent. SetSmartBall moves the curve balls, SetRealBallStartPoint clears and restarts the
 * trace, and SetRealBallPoint appends samples; the last two also place the RPM label. OnRender
 * repaints from the shared point arrays whenever an update calls InvalidateVisual. Mouse handlers
 * over the ball grids turn a grid margin back into duty and temperature for a tooltip on the main
 * window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace UC_Case
{
	public partial class SmartFAN_Silent : UserControl
	{
		private UC_CaseMainWindow ThisMainWindow;
		private Pen Pen_Line_Green;
		private Pen Pen_Line_Green2;
		private Pen Pen_Line_Static;
		private Pen Pen_Line_White;
		private Pen Pen_Line_White_T;
		private SolidColorBrush[] BallColor = new SolidColorBrush[] { (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"), (SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"),
			(SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5"),(SolidColorBrush)new BrushConverter().ConvertFrom("#7e57c5") };
		private SolidColorBrush[] BallInsideColor = new SolidColorBrush[] { Brushes.Blue , Brushes.Blue , Brushes.Blue , Brushes.Blue };
		private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");
		private SolidColorBrush TransparentColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#0034A343");
		/// <summary>
		/// Seven outline points: 1 to 3 are the balls, 0 and 4 are the left and right edges that
		/// copy the Y of balls 1 and 3, and 5 and 6 are the bottom corners; OnRender closes the
		/// figure from 6 back to 0.
		/// </summary>
		private Point[] BallPoint;
		private Point StartBallPoint = new Point(0, 0);
		/// <summary>
		/// Trace samples, 14.3 pixels apart; 101 slots so the full-buffer shift can read index i+1
		/// up to 100.
		/// </summary>
		private Point[] RecordPoint = new Point[101];
		/// <summary>
		/// Slot for the next sample; the drawn trace runs from RecordPoint[0] to
		/// RecordPoint[PointIndex-1].
		/// </summary>
		private int PointIndex = 1;
		private bool bFirt;

		public SmartFAN_Silent()
		{
			this.InitializeComponent();
			// The pens below are read before this view joins the fan settings, when only its own and
			// Application.Current's dictionaries reach it: the wizard page lends its theme file until
			// they are made.
			Resources.MergedDictionaries.Add(MainData.main_window_CW.resImageDictionary);
			// Only three colors are replaced, so BallColor[3] keeps its default, and all three
			// inside colors use the first ball resource.
			BallColor[0] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
			BallColor[1] = TryFindResource("SmartFan_Ball_2") as SolidColorBrush;
			BallColor[2] = TryFindResource("SmartFan_Ball_3") as SolidColorBrush;
			BallInsideColor[0] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
			BallInsideColor[1] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
			BallInsideColor[2] = TryFindResource("SmartFan_Ball_1") as SolidColorBrush;
			GreenColor = TryFindResource("SmartFan_CurrentLine") as SolidColorBrush;
			BallPoint = new Point[7];
			for (int i = 0; i < BallPoint.Length; i++)
			{
				BallPoint[i] = new Point(0, 0);
			}
			BallPoint[0] = new Point(-10, 0);
			BallPoint[BallPoint.Length - 3] = new Point(1430, 0);
			BallPoint[BallPoint.Length - 1] = new Point(-10, 320);
			BallPoint[BallPoint.Length - 2] = new Point(1430, 320);
			Pen_Line_Green = new Pen(GreenColor, 2);
			Pen_Line_Green2 = new Pen(GreenColor, 2);
			Pen_Line_Static = new Pen(BallColor[0], 0);

			SolidColorBrush tmpbrush = TryFindResource("SmartFan_BallLine") as SolidColorBrush;
			Pen_Line_White = new Pen(tmpbrush, 4);
			SolidColorBrush tmpbrush2 = TryFindResource("SmartFan_BallLine_T") as SolidColorBrush;
			Pen_Line_White_T = new Pen(tmpbrush2, 4);
			Resources.MergedDictionaries.Remove(MainData.main_window_CW.resImageDictionary);



			//起始點
			RecordPoint[0] = new Point(1430 - 5, 320 - 5);
			bFirt = true;
		}

		/// <summary>
		/// 設定當前球的位置
		/// </summary>
		internal void SetSmartBall(int iBall, double SetX, double SetY)
		{
			// SetX 50 and SetY 50 give X 5*143 = 715 and Y 315 - 5*31.5 = 157.5.
			BallPoint[iBall].X = (SetX / 10) * 143;
			BallPoint[iBall].Y = 320 - 5 - ((SetY / 10) * 31.5);

			// Keeps the flat left and right edges level with the first and last ball.
			if (iBall == 1)
			{
				BallPoint[0].Y = BallPoint[iBall].Y;
			}
			else if (iBall == 3)
				BallPoint[iBall + 1].Y = BallPoint[iBall].Y;


			this.InvalidateVisual();
		}

		internal void SetRealBallStartPoint(int CurTemp, int CurFanDuty, int CurSpeed)
		{
			// 切換頁面既有歷史資料需即時清空
			PointIndex = 1;
			// RPM=0 時要跟著 Duty=0
			if (CurSpeed == 0) CurFanDuty = 0;
			// CurTemp 57 gives X 5.7*143 = 815.1.
			RecordPoint[0] = new Point(CurTemp / 10.0 * 143, 320 - 5 - (CurFanDuty * 3.15));
			RecordPoint[1] = RecordPoint[0];

			// The label sits 95 pixels left of the point, clamped to -20..1430, and 46.5 above it
			// unless that would be above 36, in which case it moves 20.5 below.
			double selft = (RecordPoint[0].X) - 95;
			selft = selft < 0 ? -20 : selft > 1430 ? 1430 : selft;


			double selfTop = (RecordPoint[0].Y) - 10.5 - 10 - 26;
			selfTop = selfTop < 36 ? (RecordPoint[0].Y) + 10.5 + 10 : selfTop;

			FanSpeed.Text = CurSpeed.ToString() + " RPM";
			this.Canvas_FanSpeed.Margin = new System.Windows.Thickness(selft, selfTop, 0, 0);

		}
		/// <summary>
		/// 轉速Ball的位置
		/// </summary>
		/// <param name="CurTemp">當前溫度 單位有調整</param>
		/// <param name="CurFanDuty">FanDuty</param>
		/// <param name="CurSpeed">實際轉速</param>
		internal void SetRealBallPoint(int CurTemp, int CurFanDuty, int CurSpeed)
		{
			// RPM=0 時要跟著 Duty=0
			if (CurSpeed == 0) CurFanDuty = 0;
			// 溫度會自己跑到上面
			RecordPoint[PointIndex] = new Point(1430, 320 - 5 - (CurFanDuty * 3.15));

			// Until 100 samples, every older point shifts left one step and the new one stays at
			// 1430, so each older sample is 14.3 further left than the next.
			if (PointIndex < 100)
			{
				for (int i = 0; i < PointIndex; i++)
				{
					RecordPoint[i].X = (RecordPoint[i].X) - 14.3;
					RecordPoint[i].Y = (RecordPoint[i].Y);
				}

				PointIndex++;
			}
			else
			{
				// Once full, PointIndex stays 100 and each sample moves down one slot, dropping
				// the oldest; slot 0 is pinned to X 0 and slot 99 to 1430, and the raw value left
				// in slot 100 is not drawn.
				for (int i = 0; i < PointIndex; i++)
				{
					Point Tmp = RecordPoint[i + 1];

					if (i == 0)
						RecordPoint[i].X = 0;
					else if (i == 99)
						RecordPoint[i].X = 1430;
					else
						RecordPoint[i].X = Tmp.X - 14.3;

					RecordPoint[i].Y = Tmp.Y;
				}
			}


			// The label follows the newest drawn point, 195 pixels to its left, with the same
			// above/below rule as the start point but no horizontal clamp.
			double selft = (RecordPoint[PointIndex - 1].X) - 195;
			double selfTop = (RecordPoint[PointIndex - 1].Y) - 10.5 - 10 - 26;
			selfTop = selfTop < 36 ? (RecordPoint[PointIndex - 1].Y) + 10.5 + 10 : selfTop;

			FanSpeed.Text = CurSpeed.ToString() + " RPM";
			this.Canvas_FanSpeed.Margin = new System.Windows.Thickness(selft, selfTop, 0, 0);

			this.InvalidateVisual();
		}

		protected override void OnRender(DrawingContext DC)
		{
			if (this.IsLoaded)
			{

				try
				{
					StreamGeometry BallLine = new StreamGeometry();
					BallLine.FillRule = FillRule.Nonzero;
					using (StreamGeometryContext ctx = BallLine.Open())
					{
						// Closed, filled figure through all seven points, stroked with the
						// translucent pen.
						ctx.BeginFigure(BallPoint[0], true, true);
						ctx.PolyLineTo(BallPoint.Skip(1).ToArray(), true, false);
					}
					LinearGradientBrush AareaLine = TryFindResource("rect_SmartFan_Background") as LinearGradientBrush;
					DC.DrawGeometry(AareaLine, Pen_Line_White_T, BallLine);




					// Segment 4 to 5, the right vertical edge, is drawn translucent; the others
					// use the solid ball-line pen.
					for (int i = 0; i < 6; i++)
					{
						if (i == 4)
							DC.DrawLine(Pen_Line_White_T, BallPoint[i], BallPoint[i + 1]);
						else
							DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i + 1]);
					}





					//球
					for (int i = 3; i > 0; i--)
						DC.DrawEllipse(BallInsideColor[i - 1], Pen_Line_Static, BallPoint[i], 10.5, 10.5);



					//線
					for (int i = 0; i < PointIndex - 1; i++)
						DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
				}
				catch { }
			}
		}

		private void Gr_ball_MouseLeave(object sender, MouseEventArgs e)
		{
			string[] GridName = (sender as Grid).Name.Split('_');
			// Only grids named with at least three underscore-separated parts hide the tip.
			if (GridName.Length >= 3)
			{
				int i = Convert.ToInt32(GridName[2]);
				ThisMainWindow.Grid_Tip.Visibility = Visibility.Collapsed;
				this.InvalidateVisual();
			}
		}

		private void Gr_ball_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			Grid CG = sender as Grid;
			Thickness mar = CG.Margin;
			string[] GridName = CG.Name.Split('_');
			if (GridName.Length >= 3)
			{
				int index = Convert.ToInt32(GridName[2]);
				Show_FAN_Tip(mar);
				this.InvalidateVisual();
			}
		}

		private void Show_FAN_Tip(Thickness _thickness)
		{
			double Number1;
			double Number2;
			// The margin is the ball's top-left, so 10.5 is added to reach its centre: Top 147
			// gives 100 - 157.5/3.15 = 50%, and Left 704.5 gives 715/14.3 = 50°C, shown as 122°F.
			Number1 = 100 - ((_thickness.Top + 10.5) / 3.15);
			Number2 = (_thickness.Left + 10.5) / 14.3;
			string show = string.Format("{0}% {1}°C/{2}°F", 
				Math.Round(Number1, 0, MidpointRounding.AwayFromZero), 
				Math.Round(Number2, 0, MidpointRounding.AwayFromZero),
				Math.Round((Number2 * 9 / 5) + 32, 0, MidpointRounding.AwayFromZero));
			ThisMainWindow.Label_FAN_Tip.Text = show;
			double Left = 0;
			double Top = 0;
			// Fixed offsets move the tip from this chart's coordinates into main-window
			// coordinates.
			Left = _thickness.Left + 45 + 611 + 71;
			Top = _thickness.Top + 20 + 846 + 57;
			ThisMainWindow.Grid_Tip.Margin = new Thickness(Left, Top, 0, 0);
			ThisMainWindow.Grid_Tip.Visibility = Visibility.Visible;
		}

		internal void SetSmartBallColor(int Level, bool MouseIn)
		{
			this.InvalidateVisual();
		}
	}
}
