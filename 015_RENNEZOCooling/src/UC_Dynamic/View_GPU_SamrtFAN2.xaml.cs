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
	public class View_GPU_SamrtFAN2 : UserControl, IComponentConnector
	{
		private Pen Pen_Line_Green;

		private SolidColorBrush GreenColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#34A343");

		private Point StartBallPoint = new Point(0.0, 0.0);

		private Point[] RecordPoint = new Point[300];

		private Point[] RecordPoint_Temp = new Point[150];

		private int PointIndex = 1;

		private bool _contentLoaded;

		public View_GPU_SamrtFAN2()
		{
			InitializeComponent();
			GreenColor = (TryFindResource("AC_SmartFan_CurrentLine") as SolidColorBrush);
			Pen_Line_Green = new Pen(GreenColor, 2.0);
			TryFindResource("AC_SmartFan_BallLine");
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
					break;
				}
				RecordPoint[num].X = RecordPoint[num].X - 12.92;
				RecordPoint[num].Y = RecordPoint[num].Y;
				num++;
			}
		}

		protected override void OnRender(DrawingContext DC)
		{
			if (!base.IsLoaded)
			{
				return;
			}
			try
			{
				for (int i = 0; i < PointIndex - 1; i++)
				{
					DC.DrawEllipse(GreenColor, Pen_Line_Green, RecordPoint[i], 0.0, 0.0);
					DC.DrawLine(Pen_Line_Green, RecordPoint[i], RecordPoint[i + 1]);
				}
			}
			catch
			{
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			Uri resourceLocator = new Uri("/RENNEZO Cooling;component/view_gpu_samrtfan2.xaml", UriKind.Relative);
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
