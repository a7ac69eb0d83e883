using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Dynamic
{
	public class UC_GifImage : UserControl, IComponentConnector
	{
		internal Rectangle bg;

		internal Path path;

		internal Path path1;

		internal Path fan_blur;

		internal Path fan;

		internal Path wind3;

		internal Path wind2;

		internal Path wind1;

		internal Path case_cool_part2;

		internal Path case_cool;

		internal Path wind3_s_part2;

		internal Path wind2_s_part2;

		internal Path wind1_s_part2;

		internal Path board_blue;

		internal Image CPU_cold;

		internal Image GPU_cold;

		internal Path wind1_s;

		internal Path wind3_s;

		internal Path wind2_s;

		internal Image CPU_hot;

		internal Image GPU_hot;

		private bool _contentLoaded;

		public UC_GifImage()
		{
			InitializeComponent();
		}

		public void StartStoryboard()
		{
			switch (DataCenter.AI_Cooling.FanMode)
			{
			case 0:
			{
				Storyboard animation2 = TryFindResource("performance") as Storyboard;
				BeginStoryboard(animation2);
				break;
			}
			case 1:
			{
				Storyboard animation = TryFindResource("silent") as Storyboard;
				BeginStoryboard(animation);
				break;
			}
			}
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
			Uri resourceLocator = new Uri("/RENNEZO Cooling;component/uc_gifimage.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				bg = (Rectangle)target;
				break;
			case 2:
				path = (Path)target;
				break;
			case 3:
				path1 = (Path)target;
				break;
			case 4:
				fan_blur = (Path)target;
				break;
			case 5:
				fan = (Path)target;
				break;
			case 6:
				wind3 = (Path)target;
				break;
			case 7:
				wind2 = (Path)target;
				break;
			case 8:
				wind1 = (Path)target;
				break;
			case 9:
				case_cool_part2 = (Path)target;
				break;
			case 10:
				case_cool = (Path)target;
				break;
			case 11:
				wind3_s_part2 = (Path)target;
				break;
			case 12:
				wind2_s_part2 = (Path)target;
				break;
			case 13:
				wind1_s_part2 = (Path)target;
				break;
			case 14:
				board_blue = (Path)target;
				break;
			case 15:
				CPU_cold = (Image)target;
				break;
			case 16:
				GPU_cold = (Image)target;
				break;
			case 17:
				wind1_s = (Path)target;
				break;
			case 18:
				wind3_s = (Path)target;
				break;
			case 19:
				wind2_s = (Path)target;
				break;
			case 20:
				CPU_hot = (Image)target;
				break;
			case 21:
				GPU_hot = (Image)target;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
