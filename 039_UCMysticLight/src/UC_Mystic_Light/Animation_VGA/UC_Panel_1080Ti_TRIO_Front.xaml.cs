/*
 * Drives the front-panel preview for areas 1 and 2, which map to Path1 and Path2. SetStyleEffect
 * looks up a Style by name from ItemStylesName, fills the targeted paths with opaque red (255,0,0)
 * and applies the style. Around that step it sets each path's Tag to "Stop", pauses SleepTime
 * milliseconds, and then sets the Tag to "Start".
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
	public partial class UC_Panel_1080Ti_TRIO_Front : UserControl
	{
		Style StyleResource;

		List<Rectangle> listRest = new List<Rectangle>();
		List<RadioButton> listRadio = new List<RadioButton>();

		int SleepTime = 10;
		string[] ItemStylesName = new string[7] {   "Animation_Off",
															 "Animation_NoAnimation",
															 "Animation_Breathing",
															 "Animation_Flashing",
															 "Animation_Doubleflashing",
															 "Animation_Random",
															 "Animation_NoAnimation" };

		#region 實作

		public UC_Panel_1080Ti_TRIO_Front()
		{
			InitializeComponent();
		} // end constructor


		public void SetStyleEffect (bool In_AllArea , int In_Area , int In_StyleIndex , byte[] In_ColorValue)
		{
			// Area 0 and negative areas are ignored unless the call targets all areas.
			if (In_Area < 1 && !In_AllArea)
				return;

			// An out-of-range index skips the lookup, so StyleResource keeps the style from the
			// previous call.
			if (In_StyleIndex > -1 && In_StyleIndex < ItemStylesName.Length)
			{
				StyleResource = TryFindResource (ItemStylesName[In_StyleIndex]) as System.Windows.Style;
			}

			if (In_AllArea)
			{
				Path1.Tag = "Stop";
				Path2.Tag = "Stop";

				System.Threading.Thread.Sleep (SleepTime);

				Path1.Fill = new SolidColorBrush (Color.FromArgb (255 , 255 , 0 , 0));
				Path2.Fill = new SolidColorBrush (Color.FromArgb (255 , 255 , 0 , 0));

				if (StyleResource != null)
				{
					Path1.Style = StyleResource;
					Path2.Style = StyleResource;

					Path1.Tag = "Start";
					Path2.Tag = "Start";
				}
			}
			else
			{
				// For a single area, only 1 and 2 are handled; any other area changes nothing.
				// Here the fill is set even when no style was found, but the Tag changes and the
				// sleep happen only when a style exists.
				switch (In_Area)
				{
					case 1:
						Path1.Fill = new SolidColorBrush (Color.FromArgb (255 , 255 , 0 , 0));

						if (StyleResource != null)
						{
							Path1.Tag = "Stop";

							System.Threading.Thread.Sleep (SleepTime);

							Path1.Style = StyleResource;

							Path1.Tag = "Start";
						}

						break;
					case 2:
						Path2.Fill = new SolidColorBrush (Color.FromArgb (255 , 255 , 0 , 0));

						if (StyleResource != null)
						{
							Path2.Tag = "Stop";

							System.Threading.Thread.Sleep (SleepTime);

							Path2.Style = StyleResource;

							Path2.Tag = "Start";
						}

						break;
				}
			}
		} // end SetStyleEffect

		
		#endregion
	} // end UC_Panel_1080Ti_TRIO_Front
} // end namespace
