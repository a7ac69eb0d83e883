/*
 * Drives the back-panel preview for one lighting area. SetStyleEffect maps a style index to a
 * resource name in ItemStylesName and applies it to the six paths Path1–Path6. Names that start
 * with "Animations" are played as a Storyboard kept in Array_Storyboard; any other name is looked
 * up as a Style and assigned to each path. Each call that passes the area check first stops the
 * previously started storyboard. It then tags the paths "Stop", pauses SleepTime milliseconds,
 * recolors them and starts the new effect.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading;
using System.Windows.Threading;


namespace UC_Mystic_Light.Animation_VGA
{
	public partial class UC_Panel_1080Ti_TRIO_Back : UserControl
	{
		Style StyleResource;
		/// <summary>
		/// Holds the single storyboard started by the last block-style call, so the next call can
		/// stop it before starting another.
		/// </summary>
		Storyboard[] Array_Storyboard = new Storyboard[1];
		List<Rectangle> listRest = new List<Rectangle>();
		List<RadioButton> listRadio = new List<RadioButton>();

		/// <summary>
		/// Milliseconds the UI thread sleeps between tagging the paths "Stop" and applying the new
		/// fill and style.
		/// </summary>
		int SleepTime = 10;
		/// <summary>
		/// Indexed directly by In_StyleIndex, so the index must be 0 to 14. Each name is also the
		/// resource key, and its prefix ("Animations" or "Animation_") selects the storyboard
		/// branch or the style branch.
		/// </summary>
		string[] ItemStylesName = new string[15] {   "Animation_Off",
															  "Animations_Rainbow",
															  "Animations_RainDrop",
															  "Animations_Magic",
															  "Animations_Dance",
															  "Animations_Extending",
															  "Animations_Laminating",
															  "Animations_Rhythm",
															  "Animations_Wriggling",
															  "Animation_Lasting",
															  "Animation_Breathing",
															  "Animation_Heartbeat",
															  "Animation_Doubleflashing",
															  "Animations_Jumping",
															  "Animations_Rainbow"  };

		#region 實作

		public UC_Panel_1080Ti_TRIO_Back()
		{
			InitializeComponent();
		} // end constructor


		/// <summary>
		/// Only area 0 belongs to this panel: the call continues when In_AllArea is true or In_Area
		/// is 0. The first three bytes of In_ColorValue are read as red, green and blue.
		/// </summary>
		public void SetStyleEffect (bool In_AllArea , int In_Area , int In_StyleIndex , byte[] In_ColorValue , bool bRainbowMode=false)
		{
			if (!In_AllArea)
				if (In_Area != 0)
					return;

			for (int i = 0 ; i < Array_Storyboard.Length ; i++)
				if (Array_Storyboard[i] != null)
					Array_Storyboard[i].Stop();

			byte ByteAlpha = 255;


			// Pure black (0,0,0) is drawn fully transparent rather than as opaque black.
			if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
				ByteAlpha = 0;


			// Example: "Animations_Dance" has the prefix at index 0 and takes this branch.
			// "Animation_Breathing" gives -1 and goes to the Style branch below.
			if (ItemStylesName[In_StyleIndex].IndexOf ("Animations") == 0)
			{//首碼ANIMATIONS的 類型是 區塊系統

				Path1.Tag = "Stop";
				Path2.Tag = "Stop";
				Path3.Tag = "Stop";
				Path4.Tag = "Stop";
				Path5.Tag = "Stop";
				Path6.Tag = "Stop";

				System.Threading.Thread.Sleep (SleepTime);

				// Rainbow, RainDrop and Magic leave the current fills untouched unless
				// bRainbowMode is set. Every other block animation, and any of the three in
				// rainbow mode, gets the solid color on all six paths.
				if (!(ItemStylesName[In_StyleIndex].Equals ("Animations_Rainbow") || ItemStylesName[In_StyleIndex].Equals ("Animations_RainDrop") || ItemStylesName[In_StyleIndex].Equals ("Animations_Magic"))  | bRainbowMode)
				{
					Path1.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path2.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path3.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path4.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path5.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path6.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
				}

				if (bRainbowMode)
				{
					// In rainbow mode these five animations load a separate resource with the
					// suffix "_rainbow", for example "Animations_Dance_rainbow". All others use
					// the plain name.
					if (ItemStylesName[In_StyleIndex].Equals ("Animations_Rhythm") || ItemStylesName[In_StyleIndex].Equals ("Animations_Dance") || ItemStylesName[In_StyleIndex].Equals ("Animations_Extending") || ItemStylesName[In_StyleIndex].Equals ("Animations_Laminating")  || ItemStylesName[In_StyleIndex].Equals ("Animations_Wriggling")  )
						Array_Storyboard[0] = TryFindResource (ItemStylesName[In_StyleIndex] + "_rainbow") as System.Windows.Media.Animation.Storyboard;
					else
						Array_Storyboard[0] = TryFindResource (ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
				}
				else
					Array_Storyboard[0] = TryFindResource (ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;


				// TryFindResource gives null for a missing key; in that case nothing is started.
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin ();
				}
			}
			else
			{
				// Non-block names are looked up as a Style. If none is found, the paths still get
				// the new color but keep their current Style and stay tagged "Stop".
				StyleResource = TryFindResource (ItemStylesName[In_StyleIndex]) as System.Windows.Style;

				if (In_AllArea || In_Area == 0)
				{
					Path1.Tag = "Stop";
					Path2.Tag = "Stop";
					Path3.Tag = "Stop";
					Path4.Tag = "Stop";
					Path5.Tag = "Stop";
					Path6.Tag = "Stop";

					System.Threading.Thread.Sleep (SleepTime);

					Path1.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path2.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path3.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path4.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path5.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));
					Path6.Fill = new SolidColorBrush (Color.FromArgb (ByteAlpha , In_ColorValue[0] , In_ColorValue[1] , In_ColorValue[2]));

					if (StyleResource != null)
					{
						Path1.Style = StyleResource;
						Path2.Style = StyleResource;
						Path3.Style = StyleResource;
						Path4.Style = StyleResource;
						Path5.Style = StyleResource;
						Path6.Style = StyleResource;

						Path1.Tag = "Start";
						Path2.Tag = "Start";
						Path3.Tag = "Start";
						Path4.Tag = "Start";
						Path5.Tag = "Start";
						Path6.Tag = "Start";
					}
				}
			}
		} // end SetStyleEffect

		#endregion
	} // end UC_Panel_1080Ti_TRIO_Back
} // end namespace
