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
	public partial class UC_Panel_MAG32_Back : UserControl {
		private Style StyleResource;

		private Storyboard[] Array_Storyboard = new Storyboard[1];

		private int SleepTime = 10;

		public UC_Panel_MAG32_Back()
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
			Animation.Visibility = Visibility.Hidden;
			BasicStyle.Tag = "Stop";
			Thread.Sleep(SleepTime);
			string text = "Animation";
			if (!(MainDevice == "VID_1462&PID_3FA4"))
			{
				return;
			}
			switch (style)
			{
			case EnumStyle.Off:
			case EnumStyle.NoAnimation:
			case EnumStyle.Breathing:
			case EnumStyle.Flashing:
			case EnumStyle.Doubleflashing:
				StyleResource = TryFindResource(text + "_" + style.ToString()) as Style;
				BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				if (StyleResource != null)
				{
					BasicStyle.Style = StyleResource;
					BasicStyle.Tag = "Start";
				}
				break;
			case EnumStyle.MusicPOP:
			case EnumStyle.MusicRAP:
			case EnumStyle.MusicPlay:
				StyleResource = TryFindResource(text + "_MusicPOP") as Style;
				if (StyleResource != null)
				{
					BasicStyle.Style = StyleResource;
					BasicStyle.Tag = "Start";
				}
				break;
			case EnumStyle.MusicJAZZ:
			case EnumStyle.MusicMovie:
				StyleResource = TryFindResource(text + "_Music") as Style;
				BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				if (StyleResource != null)
				{
					BasicStyle.Style = StyleResource;
					BasicStyle.Tag = "Start";
				}
				break;
			case EnumStyle.Default:
			case EnumStyle.Rainbow:
				Animation.Visibility = Visibility.Visible;
				Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Meteor:
				Animation.Visibility = Visibility.Visible;
				Meteor.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Stack:
				Animation.Visibility = Visibility.Visible;
				Stack.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_Marquee:
				Animation.Visibility = Visibility.Visible;
				Marquee.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Lightning:
				BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(A, byte.MaxValue, 0, 0));
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString() + "_0") as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Energy:
				Animation.Visibility = Visibility.Visible;
				Energy.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Array_Storyboard[0] = TryFindResource(text + "s_" + style.ToString()) as Storyboard;
				if (Array_Storyboard[0] != null)
				{
					Array_Storyboard[0].Begin();
				}
				break;
			default:
				Animation.Visibility = Visibility.Visible;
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
