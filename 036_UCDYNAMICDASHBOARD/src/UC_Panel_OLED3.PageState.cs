/*
 * Defines the OLED panel's page kinds, plus static fields shared by every instance for the open
 * image-video control and a video path.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace UC_DYNAMIC_DASHBOARD
{
	public partial class UC_Panel_OLED3 : UserControl, IComponentConnector
	{
		private enum LCDPage
		{
			HW_Monitor,
			GifImg,
			Banner,
			Clock,
			Music
		}

		public static UserControl_ImageVideoV _CurrentOpenImage = null;

		private static string CurVideoFilePath = "";
	}
}
