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
	public class UC_Panel_2080Ti_SEA : UserControl, IComponentConnector
	{
		private Storyboard[] Array_Storyboard = new Storyboard[1];

		private int SleepTime = 10;

		private Style StyleResource;

		private string[] ItemStylesName = new string[17]
		{
			"Animation_Off", "Animations_Rainbow", "Animations_Magic", "Animations_Patrolling", "Animations_Streaming", "Animations_Lightning", "Animations_Marquee", "Animations_Meteor", "Animations_Stack", "Animations_Pendulum",
			"Animations_Jumping", "Animations_FadeIn", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animations_Rainbow"
		};

		internal Grid LayoutRoot;

		internal Canvas Streaming;

		internal Path LED_1_12;

		internal Path ___Path_middle;

		internal Canvas top;

		internal Path top1;

		internal Path top2;

		internal Path top3;

		internal Path top4;

		internal Path top5;

		internal Canvas Patrolling;

		internal Path Path_24;

		internal Path Path_24_Copy;

		internal Path path;

		internal Path path1;

		internal Path path2;

		internal Path path3;

		internal Path path4;

		internal Path path5;

		internal Path path6;

		internal Path path7;

		internal Path path8;

		internal Path path9;

		internal Path path10;

		internal Path path11;

		internal Canvas Magic;

		internal Path LED_1_1;

		internal Path ___Path_middle1;

		internal Path top7;

		internal Path Path_14;

		internal Canvas Rainbow;

		internal Path LED_1_2;

		internal Path ___Path_middle2;

		internal Path top6;

		internal Canvas Meteor;

		internal Path LED_1_3;

		internal Path ___Path_middle3;

		internal Path top8;

		internal Canvas Meteor_R;

		internal Canvas ___C_1;

		internal Path LED_1_4;

		internal Path ___Path_middle4;

		internal Path top9;

		internal Canvas ___C_2;

		internal Path LED_1_5;

		internal Path ___Path_middle5;

		internal Path top10;

		internal Canvas ___C_3;

		internal Path LED_1_6;

		internal Path ___Path_middle6;

		internal Path top11;

		internal Canvas ___C_4;

		internal Path LED_1_7;

		internal Path ___Path_middle7;

		internal Path top12;

		internal Canvas ___C_5;

		internal Path LED_1_8;

		internal Path ___Path_middle8;

		internal Path top13;

		internal Canvas ___C_6;

		internal Path LED_1_9;

		internal Path ___Path_middle9;

		internal Path top14;

		internal Canvas ___C_7;

		internal Path LED_1_10;

		internal Path ___Path_middle10;

		internal Path top15;

		internal Canvas Stack;

		internal Canvas C1;

		internal Path LED_1_11;

		internal Path ___Path_middle11;

		internal Path top16;

		internal Canvas C2;

		internal Path LED_1_13;

		internal Path ___Path_middle12;

		internal Path top17;

		internal Canvas C3;

		internal Path LED_1_14;

		internal Path ___Path_middle13;

		internal Path top18;

		internal Canvas C4;

		internal Path LED_1_15;

		internal Path ___Path_middle14;

		internal Path top19;

		internal Canvas C5;

		internal Path LED_1_16;

		internal Path ___Path_middle15;

		internal Path top20;

		internal Canvas C6;

		internal Path LED_1_17;

		internal Path ___Path_middle16;

		internal Path top21;

		internal Canvas Stack_R;

		internal Canvas first;

		internal Path LED_1_18;

		internal Path ___Path_middle17;

		internal Path top22;

		internal Canvas second;

		internal Path LED_1_30;

		internal Path ___Path_middle29;

		internal Path top34;

		internal Canvas Pendulum;

		internal Path LED_1_19;

		internal Path ___Path_middle18;

		internal Path top23;

		internal Canvas Pendulum_R;

		internal Path LED_1_20;

		internal Path ___Path_middle19;

		internal Path top24;

		internal Canvas Marquee;

		internal Path LED_1_21;

		internal Path ___Path_middle20;

		internal Path top25;

		internal Canvas Marquee_R;

		internal Canvas M_first;

		internal Path LED_1_22;

		internal Path ___Path_middle21;

		internal Path top26;

		internal Canvas M_second;

		internal Path LED_1_23;

		internal Path ___Path_middle22;

		internal Path top27;

		internal Canvas Jumping;

		internal Canvas Jumping1;

		internal Path LED_1_24;

		internal Path ___Path_middle23;

		internal Path top28;

		internal Canvas Jumping2;

		internal Path LED_1_25;

		internal Path ___Path_middle24;

		internal Path top29;

		internal Canvas Jumping_R;

		internal Canvas Jumping3;

		internal Path LED_1_26;

		internal Path ___Path_middle25;

		internal Path top30;

		internal Canvas Jumping_white1;

		internal Canvas Jumping5;

		internal Path LED_1_28;

		internal Path ___Path_middle27;

		internal Path top32;

		internal Canvas Jumping4;

		internal Path LED_1_27;

		internal Path ___Path_middle26;

		internal Path top31;

		internal Canvas FadeIn;

		internal Canvas FadeIn_1;

		internal Path LED_1_29;

		internal Path ___Path_middle28;

		internal Path top33;

		internal Canvas FadeIn_2;

		internal Path LED_1_31;

		internal Path ___Path_middle30;

		internal Path top35;

		internal Canvas Lighting;

		internal Path LED_1_32;

		internal Path ___Path_middle31;

		internal Path top36;

		internal Canvas lightings;

		internal Path LED_1_33;

		internal Path ___Path_middle32;

		internal Path top37;

		internal Canvas _12path;

		internal Path Path_1;

		internal Path Path_2;

		internal Path Path_3;

		internal Path Path_4;

		internal Path Path_5;

		internal Path Path_6;

		internal Path Path_7;

		internal Path Path_8;

		internal Path Path_9;

		internal Path Path_10;

		internal Path Path_11;

		internal Path Path_12;

		internal Path path12;

		internal Path path13;

		internal Path path14;

		internal Path path15;

		internal Path path16;

		internal Path path17;

		internal Path path18;

		internal Path path19;

		internal Path path20;

		internal Path path21;

		internal Path path22;

		internal Path path23;

		private bool _contentLoaded;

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

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				Uri resourceLocator = new Uri("/UC_Mystic Light;component/animation_vga/uc_panel_2080ti_sea.xaml", UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				LayoutRoot = (Grid)target;
				break;
			case 2:
				Streaming = (Canvas)target;
				break;
			case 3:
				LED_1_12 = (Path)target;
				break;
			case 4:
				___Path_middle = (Path)target;
				break;
			case 5:
				top = (Canvas)target;
				break;
			case 6:
				top1 = (Path)target;
				break;
			case 7:
				top2 = (Path)target;
				break;
			case 8:
				top3 = (Path)target;
				break;
			case 9:
				top4 = (Path)target;
				break;
			case 10:
				top5 = (Path)target;
				break;
			case 11:
				Patrolling = (Canvas)target;
				break;
			case 12:
				Path_24 = (Path)target;
				break;
			case 13:
				Path_24_Copy = (Path)target;
				break;
			case 14:
				path = (Path)target;
				break;
			case 15:
				path1 = (Path)target;
				break;
			case 16:
				path2 = (Path)target;
				break;
			case 17:
				path3 = (Path)target;
				break;
			case 18:
				path4 = (Path)target;
				break;
			case 19:
				path5 = (Path)target;
				break;
			case 20:
				path6 = (Path)target;
				break;
			case 21:
				path7 = (Path)target;
				break;
			case 22:
				path8 = (Path)target;
				break;
			case 23:
				path9 = (Path)target;
				break;
			case 24:
				path10 = (Path)target;
				break;
			case 25:
				path11 = (Path)target;
				break;
			case 26:
				Magic = (Canvas)target;
				break;
			case 27:
				LED_1_1 = (Path)target;
				break;
			case 28:
				___Path_middle1 = (Path)target;
				break;
			case 29:
				top7 = (Path)target;
				break;
			case 30:
				Path_14 = (Path)target;
				break;
			case 31:
				Rainbow = (Canvas)target;
				break;
			case 32:
				LED_1_2 = (Path)target;
				break;
			case 33:
				___Path_middle2 = (Path)target;
				break;
			case 34:
				top6 = (Path)target;
				break;
			case 35:
				Meteor = (Canvas)target;
				break;
			case 36:
				LED_1_3 = (Path)target;
				break;
			case 37:
				___Path_middle3 = (Path)target;
				break;
			case 38:
				top8 = (Path)target;
				break;
			case 39:
				Meteor_R = (Canvas)target;
				break;
			case 40:
				___C_1 = (Canvas)target;
				break;
			case 41:
				LED_1_4 = (Path)target;
				break;
			case 42:
				___Path_middle4 = (Path)target;
				break;
			case 43:
				top9 = (Path)target;
				break;
			case 44:
				___C_2 = (Canvas)target;
				break;
			case 45:
				LED_1_5 = (Path)target;
				break;
			case 46:
				___Path_middle5 = (Path)target;
				break;
			case 47:
				top10 = (Path)target;
				break;
			case 48:
				___C_3 = (Canvas)target;
				break;
			case 49:
				LED_1_6 = (Path)target;
				break;
			case 50:
				___Path_middle6 = (Path)target;
				break;
			case 51:
				top11 = (Path)target;
				break;
			case 52:
				___C_4 = (Canvas)target;
				break;
			case 53:
				LED_1_7 = (Path)target;
				break;
			case 54:
				___Path_middle7 = (Path)target;
				break;
			case 55:
				top12 = (Path)target;
				break;
			case 56:
				___C_5 = (Canvas)target;
				break;
			case 57:
				LED_1_8 = (Path)target;
				break;
			case 58:
				___Path_middle8 = (Path)target;
				break;
			case 59:
				top13 = (Path)target;
				break;
			case 60:
				___C_6 = (Canvas)target;
				break;
			case 61:
				LED_1_9 = (Path)target;
				break;
			case 62:
				___Path_middle9 = (Path)target;
				break;
			case 63:
				top14 = (Path)target;
				break;
			case 64:
				___C_7 = (Canvas)target;
				break;
			case 65:
				LED_1_10 = (Path)target;
				break;
			case 66:
				___Path_middle10 = (Path)target;
				break;
			case 67:
				top15 = (Path)target;
				break;
			case 68:
				Stack = (Canvas)target;
				break;
			case 69:
				C1 = (Canvas)target;
				break;
			case 70:
				LED_1_11 = (Path)target;
				break;
			case 71:
				___Path_middle11 = (Path)target;
				break;
			case 72:
				top16 = (Path)target;
				break;
			case 73:
				C2 = (Canvas)target;
				break;
			case 74:
				LED_1_13 = (Path)target;
				break;
			case 75:
				___Path_middle12 = (Path)target;
				break;
			case 76:
				top17 = (Path)target;
				break;
			case 77:
				C3 = (Canvas)target;
				break;
			case 78:
				LED_1_14 = (Path)target;
				break;
			case 79:
				___Path_middle13 = (Path)target;
				break;
			case 80:
				top18 = (Path)target;
				break;
			case 81:
				C4 = (Canvas)target;
				break;
			case 82:
				LED_1_15 = (Path)target;
				break;
			case 83:
				___Path_middle14 = (Path)target;
				break;
			case 84:
				top19 = (Path)target;
				break;
			case 85:
				C5 = (Canvas)target;
				break;
			case 86:
				LED_1_16 = (Path)target;
				break;
			case 87:
				___Path_middle15 = (Path)target;
				break;
			case 88:
				top20 = (Path)target;
				break;
			case 89:
				C6 = (Canvas)target;
				break;
			case 90:
				LED_1_17 = (Path)target;
				break;
			case 91:
				___Path_middle16 = (Path)target;
				break;
			case 92:
				top21 = (Path)target;
				break;
			case 93:
				Stack_R = (Canvas)target;
				break;
			case 94:
				first = (Canvas)target;
				break;
			case 95:
				LED_1_18 = (Path)target;
				break;
			case 96:
				___Path_middle17 = (Path)target;
				break;
			case 97:
				top22 = (Path)target;
				break;
			case 98:
				second = (Canvas)target;
				break;
			case 99:
				LED_1_30 = (Path)target;
				break;
			case 100:
				___Path_middle29 = (Path)target;
				break;
			case 101:
				top34 = (Path)target;
				break;
			case 102:
				Pendulum = (Canvas)target;
				break;
			case 103:
				LED_1_19 = (Path)target;
				break;
			case 104:
				___Path_middle18 = (Path)target;
				break;
			case 105:
				top23 = (Path)target;
				break;
			case 106:
				Pendulum_R = (Canvas)target;
				break;
			case 107:
				LED_1_20 = (Path)target;
				break;
			case 108:
				___Path_middle19 = (Path)target;
				break;
			case 109:
				top24 = (Path)target;
				break;
			case 110:
				Marquee = (Canvas)target;
				break;
			case 111:
				LED_1_21 = (Path)target;
				break;
			case 112:
				___Path_middle20 = (Path)target;
				break;
			case 113:
				top25 = (Path)target;
				break;
			case 114:
				Marquee_R = (Canvas)target;
				break;
			case 115:
				M_first = (Canvas)target;
				break;
			case 116:
				LED_1_22 = (Path)target;
				break;
			case 117:
				___Path_middle21 = (Path)target;
				break;
			case 118:
				top26 = (Path)target;
				break;
			case 119:
				M_second = (Canvas)target;
				break;
			case 120:
				LED_1_23 = (Path)target;
				break;
			case 121:
				___Path_middle22 = (Path)target;
				break;
			case 122:
				top27 = (Path)target;
				break;
			case 123:
				Jumping = (Canvas)target;
				break;
			case 124:
				Jumping1 = (Canvas)target;
				break;
			case 125:
				LED_1_24 = (Path)target;
				break;
			case 126:
				___Path_middle23 = (Path)target;
				break;
			case 127:
				top28 = (Path)target;
				break;
			case 128:
				Jumping2 = (Canvas)target;
				break;
			case 129:
				LED_1_25 = (Path)target;
				break;
			case 130:
				___Path_middle24 = (Path)target;
				break;
			case 131:
				top29 = (Path)target;
				break;
			case 132:
				Jumping_R = (Canvas)target;
				break;
			case 133:
				Jumping3 = (Canvas)target;
				break;
			case 134:
				LED_1_26 = (Path)target;
				break;
			case 135:
				___Path_middle25 = (Path)target;
				break;
			case 136:
				top30 = (Path)target;
				break;
			case 137:
				Jumping_white1 = (Canvas)target;
				break;
			case 138:
				Jumping5 = (Canvas)target;
				break;
			case 139:
				LED_1_28 = (Path)target;
				break;
			case 140:
				___Path_middle27 = (Path)target;
				break;
			case 141:
				top32 = (Path)target;
				break;
			case 142:
				Jumping4 = (Canvas)target;
				break;
			case 143:
				LED_1_27 = (Path)target;
				break;
			case 144:
				___Path_middle26 = (Path)target;
				break;
			case 145:
				top31 = (Path)target;
				break;
			case 146:
				FadeIn = (Canvas)target;
				break;
			case 147:
				FadeIn_1 = (Canvas)target;
				break;
			case 148:
				LED_1_29 = (Path)target;
				break;
			case 149:
				___Path_middle28 = (Path)target;
				break;
			case 150:
				top33 = (Path)target;
				break;
			case 151:
				FadeIn_2 = (Canvas)target;
				break;
			case 152:
				LED_1_31 = (Path)target;
				break;
			case 153:
				___Path_middle30 = (Path)target;
				break;
			case 154:
				top35 = (Path)target;
				break;
			case 155:
				Lighting = (Canvas)target;
				break;
			case 156:
				LED_1_32 = (Path)target;
				break;
			case 157:
				___Path_middle31 = (Path)target;
				break;
			case 158:
				top36 = (Path)target;
				break;
			case 159:
				lightings = (Canvas)target;
				break;
			case 160:
				LED_1_33 = (Path)target;
				break;
			case 161:
				___Path_middle32 = (Path)target;
				break;
			case 162:
				top37 = (Path)target;
				break;
			case 163:
				_12path = (Canvas)target;
				break;
			case 164:
				Path_1 = (Path)target;
				break;
			case 165:
				Path_2 = (Path)target;
				break;
			case 166:
				Path_3 = (Path)target;
				break;
			case 167:
				Path_4 = (Path)target;
				break;
			case 168:
				Path_5 = (Path)target;
				break;
			case 169:
				Path_6 = (Path)target;
				break;
			case 170:
				Path_7 = (Path)target;
				break;
			case 171:
				Path_8 = (Path)target;
				break;
			case 172:
				Path_9 = (Path)target;
				break;
			case 173:
				Path_10 = (Path)target;
				break;
			case 174:
				Path_11 = (Path)target;
				break;
			case 175:
				Path_12 = (Path)target;
				break;
			case 176:
				path12 = (Path)target;
				break;
			case 177:
				path13 = (Path)target;
				break;
			case 178:
				path14 = (Path)target;
				break;
			case 179:
				path15 = (Path)target;
				break;
			case 180:
				path16 = (Path)target;
				break;
			case 181:
				path17 = (Path)target;
				break;
			case 182:
				path18 = (Path)target;
				break;
			case 183:
				path19 = (Path)target;
				break;
			case 184:
				path20 = (Path)target;
				break;
			case 185:
				path21 = (Path)target;
				break;
			case 186:
				path22 = (Path)target;
				break;
			case 187:
				path23 = (Path)target;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
