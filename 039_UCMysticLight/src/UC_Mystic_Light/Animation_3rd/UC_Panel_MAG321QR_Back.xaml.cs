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

namespace UC_Mystic_Light.Animation_3rd
{
	public partial class UC_Panel_MAG321QR_Back : UserControl {
		private Style StyleResource;

		private Storyboard[] Array_Storyboard = new Storyboard[1];

		private int SleepTime = 10;

		public UC_Panel_MAG321QR_Back()
		{
			InitializeComponent();
		}

		public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
		{
			for (int i = 0; i < Array_Storyboard.Length; i++)
			{
				if (Array_Storyboard[i] != null)
				{
					Array_Storyboard[i].Stop();
				}
			}
			byte A = byte.MaxValue;
			if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
			{
				A = 0;
			}
			Rainbow_x1.Visibility = Visibility.Hidden;
			Meteor_x1.Visibility = Visibility.Hidden;
			Stack_x1.Visibility = Visibility.Hidden;
			Planetary_x1.Visibility = Visibility.Hidden;
			DoubleMeteor_x1.Visibility = Visibility.Hidden;
			Energy_x1.Visibility = Visibility.Hidden;
			Blink_x1.Visibility = Visibility.Hidden;
			Clock_x1.Visibility = Visibility.Hidden;
			ColorPulse_x1.Visibility = Visibility.Hidden;
			ColorShift_x1.Visibility = Visibility.Hidden;
			ColorWave_x1.Visibility = Visibility.Hidden;
			Marquee_x1.Visibility = Visibility.Hidden;
			RainbowWave_x1.Visibility = Visibility.Hidden;
			Visor_x1.Visibility = Visibility.Hidden;
			path_for_Velnefen.Visibility = Visibility.Visible;
			path_for_Velnefen.Tag = "Stop";
			Thread.Sleep(SleepTime);
			string text = "Animation";
			if (!(MainDevice == "VID_1462&PID_3FA4"))
			{
				return;
			}
			switch (style)
			{
			case EnumStyle.Wave:
			case EnumStyle.JCORSAIR_Rainbow:
				break;
			case EnumStyle.Off:
			case EnumStyle.NoAnimation:
			case EnumStyle.Breathing:
			case EnumStyle.Flashing:
			case EnumStyle.Doubleflashing:
				StyleResource = TryFindResource(text + "_" + style.ToString()) as Style;
				path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				if (StyleResource != null)
				{
					path_for_Velnefen.Style = StyleResource;
					path_for_Velnefen.Tag = "Start";
				}
				break;
			case EnumStyle.MusicPOP:
			case EnumStyle.MusicRAP:
			case EnumStyle.MusicPlay:
				StyleResource = TryFindResource(text + "_MusicPOP") as Style;
				if (StyleResource != null)
				{
					path_for_Velnefen.Style = StyleResource;
					path_for_Velnefen.Tag = "Start";
				}
				break;
			case EnumStyle.MusicJAZZ:
			case EnumStyle.MusicMovie:
				StyleResource = TryFindResource(text + "_Music") as Style;
				path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				if (StyleResource != null)
				{
					path_for_Velnefen.Style = StyleResource;
					path_for_Velnefen.Tag = "Start";
				}
				break;
			case EnumStyle.Rainbow:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Rainbow_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Default:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Rainbow_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Meteor:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Meteor_x1.Visibility = Visibility.Visible;
				Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Stack:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Stack_x1.Visibility = Visibility.Visible;
				Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_Marquee:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Marquee_x1.Visibility = Visibility.Visible;
				Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Lightning:
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString() + "_0") as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Energy:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Energy_x1.Visibility = Visibility.Visible;
				Energy_x1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Planetary:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Planetary_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.DoubleMeteor:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				DoubleMeteor_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_Blink:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Blink_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_Clock:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Clock_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_ColorPulse:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				ColorPulse_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_ColorShift:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				ColorShift_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_ColorWave:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				ColorWave_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_RainbowWave:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				RainbowWave_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_Visor:
				path_for_Velnefen.Visibility = Visibility.Hidden;
				Visor_x1.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			}
		}

	}
}
