/*
 * Declares types nested in MainWindow_X: an enum naming the LCD display pages, and a struct that
 * pairs a fan speed with a byte duty.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CommonAPI;
using UC_Coreliquid;

namespace UC_Coreliquid
{
	public partial class MainWindow_X : UserControl, global::System.Windows.Markup.IComponentConnector
	{
		private enum LCDPage
		{
			HW_Monitor,
			GifImg,
			Banner,
			Clock,
			Weather
		}

		public struct FanMonitor
		{
			public int Speed;
			public byte Duty;
		}
	}
}
