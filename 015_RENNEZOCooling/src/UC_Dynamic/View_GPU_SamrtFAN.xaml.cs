using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
	public class View_GPU_SamrtFAN : UserControl, IComponentConnector
	{
		private Pen Pen_Line_Green;

		private Pen Pen_Line_Green2;

		private Pen Pen_Line_Green3;

		private Pen Pen_Line_White;

		private Pen Pen_Line_White2;

		private SolidColorBrush[] BallColor = new SolidColorBrush[3]
		{
			(SolidColorBrush)new BrushConverter().ConvertFrom("#D4283C"),
			(SolidColorBrush)new BrushConverter().ConvertFrom("#BC2336"),
			(SolidColorBrush)new BrushConverter().ConvertFrom("#EB2C43")
		};

		private SolidColorBrush[] BallColor2 = new SolidColorBrush[3]
		{
			(SolidColorBrush)new BrushConverter().ConvertFrom("#77C9FF"),
			(SolidColorBrush)new BrushConverter().ConvertFrom("#0B9AFF"),
			(SolidColorBrush)new BrushConverter().ConvertFrom("#0748FF")
		};

		private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#39B249");

		private SolidColorBrush[] BallInsideColor = new SolidColorBrush[4]
		{
			Brushes.White,
			Brushes.White,
			Brushes.White,
			Brushes.White
		};

		private SolidColorBrush[] BallInsideColor2 = new SolidColorBrush[4]
		{
			Brushes.White,
			Brushes.White,
			Brushes.White,
			Brushes.White
		};

		private Point[] BallPoint;

		private Point[] BallPoint2;

		private Point StartBallPoint = new Point(0.0, 0.0);

		private Point StartBallPoint2 = new Point(0.0, 0.0);

		private Point[] RecordPoint = new Point[300];

		private Point[] RecordPoint_Temp = new Point[150];

		private int PointIndex = 1;

		private int FAN_Level_Count = 3;

		private bool _contentLoaded;

		public View_GPU_SamrtFAN()
		{
			InitializeComponent();
			BallColor[0] = (TryFindResource("AC_SmartFan_Ball_1") as SolidColorBrush);
			BallColor[1] = (TryFindResource("AC_SmartFan_Ball_2") as SolidColorBrush);
			BallColor[2] = (TryFindResource("AC_SmartFan_Ball_3") as SolidColorBrush);
			BallColor2[0] = (TryFindResource("AC_SmartFan_GPUBall_1") as SolidColorBrush);
			BallColor2[1] = (TryFindResource("AC_SmartFan_GPUBall_2") as SolidColorBrush);
			BallColor2[2] = (TryFindResource("AC_SmartFan_GPUBall_3") as SolidColorBrush);
			GreenColor = (TryFindResource("AC_SmartFan_CurrentLine") as SolidColorBrush);
			BallPoint = new Point[FAN_Level_Count + 4];
			BallPoint2 = new Point[FAN_Level_Count + 4];
			for (int i = 0; i < BallPoint.Length; i++)
			{
				BallPoint[i] = new Point(0.0, 0.0);
				BallPoint2[i] = new Point(0.0, 0.0);
			}
			BallPoint[0] = new Point(-10.0, 0.0);
			BallPoint[BallPoint.Length - 3] = new Point(1325.0, 0.0);
			BallPoint[BallPoint.Length - 1] = new Point(-10.0, 680.0);
			BallPoint[BallPoint.Length - 2] = new Point(1325.0, 680.0);
			BallPoint2[0] = new Point(-10.0, 0.0);
			BallPoint2[BallPoint2.Length - 3] = new Point(1325.0, 0.0);
			BallPoint2[BallPoint2.Length - 1] = new Point(-10.0, 680.0);
			BallPoint2[BallPoint2.Length - 2] = new Point(1325.0, 680.0);
			Pen_Line_Green = new Pen(GreenColor, 4.0);
			Pen_Line_Green2 = new Pen(GreenColor, 4.0);
			Pen_Line_Green3 = new Pen(BallColor[0], 4.0);
			SolidColorBrush brush = BallColor2[0];
			Pen_Line_White = new Pen(brush, 4.0);
			SolidColorBrush brush2 = TryFindResource("AC_SmartFan_BallLine") as SolidColorBrush;
			Pen_Line_White2 = new Pen(brush2, 4.0);
		}

		internal void SetSmartBall(int iBall, double SetX, double SetY)
		{
			BallPoint[iBall].X = SetX * 12.92;
			BallPoint[iBall].Y = 673.0 - SetY * 6.73;
			if (iBall == 1)
			{
				BallPoint[0].Y = BallPoint[iBall].Y;
			}
			else if (iBall == FAN_Level_Count)
			{
				BallPoint[iBall + 1].Y = BallPoint[iBall].Y;
			}
			InvalidateVisual();
		}

		internal void SetSmartBall2(int iBall, double SetX, double SetY)
		{
			BallPoint2[iBall].X = SetX * 12.92;
			BallPoint2[iBall].Y = 673.0 - SetY * 6.73;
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
			RecordPoint[0] = new Point((double)CurTemp * 12.92, 673.0 - (double)CurFanDuty * 6.73);
			RecordPoint[1] = RecordPoint[0];
		}

		internal void SetRealBallPoint(int CurTemp, int CurFanDuty)
		{
			RecordPoint[PointIndex] = new Point((double)CurTemp * 12.92, 673.0 - (double)CurFanDuty * 6.73);
			int num = 0;
			while (true)
			{
				if (num >= PointIndex)
				{
					if (PointIndex < 299)
					{
						PointIndex++;
					}
					else
					{
						Array.Copy(RecordPoint, RecordPoint_Temp.Length, RecordPoint_Temp, 0, RecordPoint_Temp.Length);
						Array.Clear(RecordPoint, 0, RecordPoint.Length);
						Array.Copy(RecordPoint_Temp, RecordPoint, RecordPoint_Temp.Length);
						PointIndex = RecordPoint_Temp.Length;
					}
					InvalidateVisual();
					return;
				}
				RecordPoint[num].X -= 12.92;
				RecordPoint[num].Y = RecordPoint[num].Y;
				num++;
			}
		}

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

		internal void SetSmartBallColor2(int Level, bool MouseIn)
		{
			for (int i = 0; i < 4; i++)
			{
				if (Level.Equals(i))
				{
					if (MouseIn)
					{
						BallInsideColor2[i] = (SolidColorBrush)new BrushConverter().ConvertFrom("#DADEE7");
					}
					else
					{
						BallInsideColor2[i] = Brushes.White;
					}
				}
				else
				{
					BallInsideColor2[i] = Brushes.White;
				}
			}
			InvalidateVisual();
		}

		protected override void OnRender(DrawingContext DC)
		{
			if (!base.IsLoaded)
			{
				return;
			}
			try
			{
				for (int i = 0; i < 4; i++)
				{
					DC.DrawLine(Pen_Line_White, BallPoint[i], BallPoint[i + 1]);
					DC.DrawLine(Pen_Line_White2, BallPoint2[i], BallPoint2[i + 1]);
				}
				for (int num2 = 3; num2 > 0; num2--)
				{
					DC.DrawEllipse(BallInsideColor[num2 - 1], Pen_Line_White, BallPoint[num2], 30.0, 30.0);
					DC.DrawEllipse(BallInsideColor2[num2 - 1], Pen_Line_Green3, BallPoint2[num2], 30.0, 30.0);
				}
				for (int j = 0; j < PointIndex - 1; j++)
				{
					DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[j], 0.0, 0.0);
					DC.DrawLine(Pen_Line_Green, RecordPoint[j], RecordPoint[j + 1]);
				}
			}
			catch
			{
			}
		}

		internal void UpdateBallColor()
		{
			BallColor[0] = (TryFindResource("AC_SmartFan_Ball_1") as SolidColorBrush);
			BallColor[1] = (TryFindResource("AC_SmartFan_Ball_2") as SolidColorBrush);
			BallColor[2] = (TryFindResource("AC_SmartFan_Ball_3") as SolidColorBrush);
			BallColor2[0] = (TryFindResource("AC_SmartFan_GPUBall_1") as SolidColorBrush);
			BallColor2[1] = (TryFindResource("AC_SmartFan_GPUBall_2") as SolidColorBrush);
			BallColor2[2] = (TryFindResource("AC_SmartFan_GPUBall_3") as SolidColorBrush);
			GreenColor = (TryFindResource("AC_SmartFan_CurrentLine") as SolidColorBrush);
			Pen_Line_Green = new Pen(GreenColor, 4.0);
			Pen_Line_Green2 = new Pen(GreenColor, 4.0);
			Pen_Line_Green3 = new Pen(BallColor[0], 4.0);
			SolidColorBrush brush = BallColor2[0];
			Pen_Line_White = new Pen(brush, 4.0);
			SolidColorBrush brush2 = TryFindResource("AC_SmartFan_BallLine") as SolidColorBrush;
			Pen_Line_White2 = new Pen(brush2, 4.0);
			InvalidateVisual();
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			Uri resourceLocator = new Uri("/RENNEZO Cooling;component/view_gpu_samrtfan.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			_contentLoaded = true;
		}
	}
}
