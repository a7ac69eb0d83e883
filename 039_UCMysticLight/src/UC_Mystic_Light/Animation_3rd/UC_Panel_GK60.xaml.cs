/*
 * Switches a WPF panel between lighting styles. SetStyleEffect first stops the stored storyboard,
 * hides both animation elements, sets Path's Tag to "Stop" and pauses briefly. It then either
 * gives Path a style found by name or shows the animation elements and begins a storyboard found
 * by name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading;
using static UC_Mystic_Light.MainWindow;


namespace UC_Mystic_Light.Animation_3rd
{
	/// <summary>
	/// UC_Panel_GK60.xaml 的互動邏輯
	/// </summary>
	public partial class UC_Panel_GK60 : System.Windows.Controls.UserControl
	{
		private Style StyleResource;
		/// <summary>
		/// One slot holds the storyboard begun by the default branch, so the next call can stop it.
		/// </summary>
		private Storyboard[] Array_Storyboard = new Storyboard[1];
		private int SleepTime = 10;
		public UC_Panel_GK60()
		{
			this.InitializeComponent();

		}


		public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
		{
			for (int i = 0; i < this.Array_Storyboard.Length; i++)
			{
				if (this.Array_Storyboard[i] != null) { this.Array_Storyboard[i].Stop(); }
			}

			Byte color_Alpha = 0xff;
			// Only the alpha comes from the input, which needs at least three bytes: all-zero
			// input gives a transparent fill, any other gives opaque red.
			if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0)) { color_Alpha = 0x0; }

			this.Animation1.Visibility = Visibility.Hidden;
			this.Animation2.Visibility = Visibility.Hidden;
			this.Path.Tag = "Stop";
			Thread.Sleep(this.SleepTime);

			String StyleName = "Animation";
			switch (style)
			{
				case EnumStyle.Off:
				case EnumStyle.NoAnimation:
				case EnumStyle.Breathing:

					// For example, Breathing looks up "Animation_Breathing"; Tag becomes "Start"
					// only if that style exists.
					this.StyleResource = this.TryFindResource(StyleName + "_" + style.ToString()) as Style;

					this.Path.Fill = new SolidColorBrush(Color.FromArgb(color_Alpha, (byte)0xff, (byte)0x00, (byte)0x00));
					if (this.StyleResource != null)
					{
						this.Path.Style = this.StyleResource;
						this.Path.Tag = "Start";
					}
					break;

				case EnumStyle.Default:
					// Default reuses the NoAnimation style.
					this.StyleResource = this.TryFindResource(StyleName + "_NoAnimation") as Style;

					this.Path.Fill = new SolidColorBrush(Color.FromArgb(color_Alpha, (byte)0xff, (byte)0x00, (byte)0x00));
					if (this.StyleResource != null)
					{
						this.Path.Style = this.StyleResource;
						this.Path.Tag = "Start";
					}
					break;

				default:
					this.Animation1.Visibility = Visibility.Visible;
					this.Animation2.Visibility = Visibility.Visible;
					// Storyboard names use the plural prefix, e.g. "Animations_" plus the style
					// name; if none is found, nothing begins.
					this.Array_Storyboard[0] = this.TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
					if (this.Array_Storyboard[0] != null) { this.Array_Storyboard[0].Begin(); }
					break;
			}

			return;
		}

	}
}
