using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
	public partial class UC_Panel_2080Ti_SEA : UserControl {
		private Storyboard[] Array_Storyboard = new Storyboard[1];

		private int SleepTime = 10;

		private Style StyleResource;

		private string[] ItemStylesName = new string[17]
		{
			"Animation_Off", "Animations_Rainbow", "Animations_Magic", "Animations_Patrolling", "Animations_Streaming", "Animations_Lightning", "Animations_Marquee", "Animations_Meteor", "Animations_Stack", "Animations_Pendulum",
			"Animations_Jumping", "Animations_FadeIn", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animations_Rainbow"
		};

		public UC_Panel_2080Ti_SEA()
		{
			InitializeComponent();
		}

		public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
		{
			if (In_AllArea || In_Area == 0)
			{
				Storyboard[] array_Storyboard = Array_Storyboard;
				foreach (Storyboard storyboard in array_Storyboard)
				{
					if (storyboard != null)
					{
						storyboard.Stop();
					}
				}
				byte b = byte.MaxValue;
				if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
				{
					b = 0;
				}
				Patrolling.Visibility = Visibility.Hidden;
				Streaming.Visibility = Visibility.Hidden;
				Magic.Visibility = Visibility.Hidden;
				Rainbow.Visibility = Visibility.Hidden;
				Pendulum.Visibility = Visibility.Hidden;
				Pendulum_R.Visibility = Visibility.Hidden;
				Jumping.Visibility = Visibility.Hidden;
				Jumping_R.Visibility = Visibility.Hidden;
				Stack.Visibility = Visibility.Hidden;
				Stack_R.Visibility = Visibility.Hidden;
				FadeIn.Visibility = Visibility.Hidden;
				Lighting.Visibility = Visibility.Hidden;
				Meteor.Visibility = Visibility.Hidden;
				Meteor_R.Visibility = Visibility.Hidden;
				Marquee.Visibility = Visibility.Hidden;
				Marquee_R.Visibility = Visibility.Hidden;
				_12path.Visibility = Visibility.Visible;
				if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
				{
					Path_1.Tag = "Stop";
					path23.Tag = "Stop";
					Path_2.Tag = "Stop";
					path22.Tag = "Stop";
					Path_3.Tag = "Stop";
					path21.Tag = "Stop";
					Path_4.Tag = "Stop";
					path20.Tag = "Stop";
					Path_5.Tag = "Stop";
					path19.Tag = "Stop";
					Path_6.Tag = "Stop";
					path18.Tag = "Stop";
					Path_7.Tag = "Stop";
					path17.Tag = "Stop";
					Path_8.Tag = "Stop";
					path16.Tag = "Stop";
					Path_9.Tag = "Stop";
					path15.Tag = "Stop";
					Path_10.Tag = "Stop";
					path14.Tag = "Stop";
					Path_11.Tag = "Stop";
					path13.Tag = "Stop";
					Path_12.Tag = "Stop";
					path12.Tag = "Stop";
					Thread.Sleep(SleepTime);
					switch (ItemStylesName[In_StyleIndex])
					{
					case "Animations_Rainbow":
						Rainbow.Visibility = Visibility.Visible;
						break;
					case "Animations_Magic":
						Magic.Visibility = Visibility.Visible;
						break;
					case "Animations_Patrolling":
						Patrolling.Visibility = Visibility.Visible;
						Path_24.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path_24_Copy.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path4.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path5.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path6.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path7.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path8.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path9.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path10.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						path11.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						break;
					case "Animations_Streaming":
						Streaming.Visibility = Visibility.Visible;
						break;
					case "Animations_Lightning":
						Lighting.Visibility = Visibility.Visible;
						break;
					case "Animations_Marquee":
						if (bRainbowMode)
						{
							Marquee_R.Visibility = Visibility.Visible;
						}
						else
						{
							Marquee.Visibility = Visibility.Visible;
							LED_1_21.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle20.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top25.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						}
						break;
					case "Animations_Meteor":
						if (bRainbowMode)
						{
							Meteor_R.Visibility = Visibility.Visible;
						}
						else
						{
							Meteor.Visibility = Visibility.Visible;
							LED_1_3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top8.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						}
						break;
					case "Animations_Stack":
						if (bRainbowMode)
						{
							Stack_R.Visibility = Visibility.Visible;
						}
						else
						{
							Stack.Visibility = Visibility.Visible;
							LED_1_11.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle11.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top16.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							LED_1_13.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle12.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top17.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							LED_1_14.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle13.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top18.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							LED_1_15.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle14.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top19.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							LED_1_16.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle15.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top20.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							LED_1_17.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle16.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top21.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						}
						break;
					case "Animations_Pendulum":
						if (bRainbowMode)
						{
							Pendulum_R.Visibility = Visibility.Visible;
						}
						else
						{
							Pendulum.Visibility = Visibility.Visible;
							LED_1_19.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle18.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top23.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						}
						break;
					case "Animations_Jumping":
						if (bRainbowMode)
						{
							Jumping_R.Visibility = Visibility.Visible;
						}
						else
						{
							Jumping.Visibility = Visibility.Visible;
							LED_1_24.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle23.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top28.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							LED_1_25.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							___Path_middle24.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							top29.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						}
						break;
					case "Animations_FadeIn":
						FadeIn.Visibility = Visibility.Visible;
						LED_1_29.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						___Path_middle28.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						top33.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						LED_1_31.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						___Path_middle30.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						top35.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						break;
					}
					_12path.Visibility = Visibility.Hidden;
					if (bRainbowMode && (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") || ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") || ItemStylesName[In_StyleIndex].Equals("Animations_Stack") || ItemStylesName[In_StyleIndex].Equals("Animations_Pendulum") || ItemStylesName[In_StyleIndex].Equals("Animations_Jumping")))
					{
						Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
					}
					else
					{
						Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
					}
					if (Array_Storyboard[0] != null)
					{
						Array_Storyboard[0].Begin();
					}
				}
				else
				{
					StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
					if (In_AllArea || In_Area == 0)
					{
						switch (ItemStylesName[In_StyleIndex])
						{
						case "Animation_Breathing":
						case "Animation_Doubleflashing":
							Path_1.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[11][0], MainData.main_window.Array_MultiColorValue[11][1], MainData.main_window.Array_MultiColorValue[11][2]));
							path23.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[11][0], MainData.main_window.Array_MultiColorValue[11][1], MainData.main_window.Array_MultiColorValue[11][2]));
							Path_2.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[10][0], MainData.main_window.Array_MultiColorValue[10][1], MainData.main_window.Array_MultiColorValue[10][2]));
							path22.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[10][0], MainData.main_window.Array_MultiColorValue[10][1], MainData.main_window.Array_MultiColorValue[10][2]));
							Path_3.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[9][0], MainData.main_window.Array_MultiColorValue[9][1], MainData.main_window.Array_MultiColorValue[9][2]));
							path21.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[9][0], MainData.main_window.Array_MultiColorValue[9][1], MainData.main_window.Array_MultiColorValue[9][2]));
							Path_4.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[8][0], MainData.main_window.Array_MultiColorValue[8][1], MainData.main_window.Array_MultiColorValue[8][2]));
							path20.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[8][0], MainData.main_window.Array_MultiColorValue[8][1], MainData.main_window.Array_MultiColorValue[8][2]));
							Path_5.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[7][0], MainData.main_window.Array_MultiColorValue[7][1], MainData.main_window.Array_MultiColorValue[7][2]));
							path19.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[7][0], MainData.main_window.Array_MultiColorValue[7][1], MainData.main_window.Array_MultiColorValue[7][2]));
							Path_6.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[6][0], MainData.main_window.Array_MultiColorValue[6][1], MainData.main_window.Array_MultiColorValue[6][2]));
							path18.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[6][0], MainData.main_window.Array_MultiColorValue[6][1], MainData.main_window.Array_MultiColorValue[6][2]));
							Path_7.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[5][0], MainData.main_window.Array_MultiColorValue[5][1], MainData.main_window.Array_MultiColorValue[5][2]));
							path17.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[5][0], MainData.main_window.Array_MultiColorValue[5][1], MainData.main_window.Array_MultiColorValue[5][2]));
							Path_8.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[4][0], MainData.main_window.Array_MultiColorValue[4][1], MainData.main_window.Array_MultiColorValue[4][2]));
							path16.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[4][0], MainData.main_window.Array_MultiColorValue[4][1], MainData.main_window.Array_MultiColorValue[4][2]));
							Path_9.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[3][0], MainData.main_window.Array_MultiColorValue[3][1], MainData.main_window.Array_MultiColorValue[3][2]));
							path15.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[3][0], MainData.main_window.Array_MultiColorValue[3][1], MainData.main_window.Array_MultiColorValue[3][2]));
							Path_10.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
							path14.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
							Path_11.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
							path13.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
							Path_12.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
							path12.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
							break;
						default:
							Path_1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path23.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path22.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path21.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_4.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path20.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_5.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path19.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_6.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path18.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_7.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path17.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_8.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path16.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_9.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path15.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_10.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path14.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_11.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path13.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							Path_12.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							path12.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						}
					}
					if (StyleResource != null)
					{
						Path_1.Tag = "Stop";
						path23.Tag = "Stop";
						Path_2.Tag = "Stop";
						path22.Tag = "Stop";
						Path_3.Tag = "Stop";
						path21.Tag = "Stop";
						Path_4.Tag = "Stop";
						path20.Tag = "Stop";
						Path_5.Tag = "Stop";
						path19.Tag = "Stop";
						Path_6.Tag = "Stop";
						path18.Tag = "Stop";
						Path_7.Tag = "Stop";
						path17.Tag = "Stop";
						Path_8.Tag = "Stop";
						path16.Tag = "Stop";
						Path_9.Tag = "Stop";
						path15.Tag = "Stop";
						Path_10.Tag = "Stop";
						path14.Tag = "Stop";
						Path_11.Tag = "Stop";
						path13.Tag = "Stop";
						Path_12.Tag = "Stop";
						path12.Tag = "Stop";
						Thread.Sleep(SleepTime);
						Path_1.Style = StyleResource;
						path23.Style = StyleResource;
						Path_2.Style = StyleResource;
						path22.Style = StyleResource;
						Path_3.Style = StyleResource;
						path21.Style = StyleResource;
						Path_4.Style = StyleResource;
						path20.Style = StyleResource;
						Path_5.Style = StyleResource;
						path19.Style = StyleResource;
						Path_6.Style = StyleResource;
						path18.Style = StyleResource;
						Path_7.Style = StyleResource;
						path17.Style = StyleResource;
						Path_8.Style = StyleResource;
						path16.Style = StyleResource;
						Path_9.Style = StyleResource;
						path15.Style = StyleResource;
						Path_10.Style = StyleResource;
						path14.Style = StyleResource;
						Path_11.Style = StyleResource;
						path13.Style = StyleResource;
						Path_12.Style = StyleResource;
						path12.Style = StyleResource;
						Path_1.Tag = "Start";
						path23.Tag = "Start";
						Path_2.Tag = "Start";
						path22.Tag = "Start";
						Path_3.Tag = "Start";
						path21.Tag = "Start";
						Path_4.Tag = "Start";
						path20.Tag = "Start";
						Path_5.Tag = "Start";
						path19.Tag = "Start";
						Path_6.Tag = "Start";
						path18.Tag = "Start";
						Path_7.Tag = "Start";
						path17.Tag = "Start";
						Path_8.Tag = "Start";
						path16.Tag = "Start";
						Path_9.Tag = "Start";
						path15.Tag = "Start";
						Path_10.Tag = "Start";
						path14.Tag = "Start";
						Path_11.Tag = "Start";
						path13.Tag = "Start";
						Path_12.Tag = "Start";
						path12.Tag = "Start";
					}
				}
			}
		}

	}
}
