/*
 * Shows a static monitor picture with coloured overlay shapes and plays the matching XAML
 * animation for a chosen lighting style. The constructor loads the background bitmap once. Each
 * SetStyleEffect call then stops the running storyboard, hides every overlay and shows
 * path_for_Andy again. It then picks a Style or Storyboard resource by a key built from the style
 * name, for one exact device string. The single storyboard slot carries the running animation from
 * one call to the next, so it can be stopped before the next one starts.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd;

public partial class UC_Panel_MAG401QR_Back : UserControl, IComponentConnector
{
	/// <summary>
	/// Holds the Style last looked up for path_for_Andy. It is overwritten on each matching call
	/// and only read right after the lookup.
	/// </summary>
	private Style StyleResource;

	/// <summary>
	/// One slot only, so at most one storyboard runs at a time. Each storyboard case stores its
	/// lookup here, even a null one, and the next call stops whatever is stored.
	/// </summary>
	private Storyboard[] Array_Storyboard = new Storyboard[1];

	/// <summary>
	/// Milliseconds SetStyleEffect blocks its calling thread after resetting the visuals.
	/// </summary>
	private int SleepTime = 10;
	
	public UC_Panel_MAG401QR_Back()
    {
		InitializeComponent();
		try
		{
			// With OnLoad caching the file is read in full at EndInit and the decoded image stays
			// in memory. Any failure, such as a missing file, is swallowed, so bg keeps whatever
			// source the XAML gave it.
			BitmapImage bitmapImage = new BitmapImage();
			bitmapImage.BeginInit();
			bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
			bitmapImage.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Monitor", "MAG401QR.png"));
			bitmapImage.EndInit();
			bg.Source = bitmapImage;
		}
		catch
		{
		}
	}

	public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
	{
		// Stops the previous animation first; skipping this would leave an old storyboard running
		// alongside the new one.
		for (int i = 0; i < this.Array_Storyboard.Length; i++)
		{
			if (this.Array_Storyboard[i] != null)
			{
				this.Array_Storyboard[i].Stop();
			}
		}
		// Alpha for every brush built below: an all-zero colour becomes fully transparent,
		// anything else opaque. For example {0,0,0} gives ARGB(0,0,0,0), while {255,0,0} gives
		// ARGB(255,255,0,0). In_ColorValue must be non-null with at least three entries, since
		// this check always reads indexes 0 to 2.
		byte value = byte.MaxValue;
		if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
		{
			value = 0;
		}
		// Resets to a known state: all overlays hidden and the base path visible with Tag "Stop".
		// Cases that animate an overlay hide the path again.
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
		path_for_Andy.Visibility = Visibility.Visible;
		path_for_Andy.Tag = "Stop";
		Thread.Sleep(this.SleepTime);
		string text = "Animation";
		// Any other MainDevice value gets only the reset above.
		if (MainDevice == "VID_1462&PID_3FA4")
		{
			switch (style)
			{
			// These styles fall through with no further change, leaving the reset state.
			case EnumStyle.Wave:
			case EnumStyle.JCORSAIR_Rainbow:
				break;
			case EnumStyle.Off:
			case EnumStyle.NoAnimation:
			case EnumStyle.Breathing:
			case EnumStyle.Flashing:
			case EnumStyle.Doubleflashing:
				// The key comes from the enum name, for example "Animation_Breathing". The Fill is
				// set locally before the Style, so a Fill setter in the Style cannot override it.
				// If the resource is missing, the path shows the plain colour and Tag stays
				// "Stop".
				this.StyleResource = base.TryFindResource(text + "_" + style) as Style;
				path_for_Andy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				if (this.StyleResource != null)
				{
					path_for_Andy.Style = this.StyleResource;
					path_for_Andy.Tag = "Start";
				}
				break;
			case EnumStyle.MusicPOP:
			case EnumStyle.MusicRAP:
			case EnumStyle.MusicPlay:
				// All three music styles share one resource and leave Fill as it was from an
				// earlier call.
				this.StyleResource = base.TryFindResource(text + "_MusicPOP") as Style;
				if (this.StyleResource != null)
				{
					path_for_Andy.Style = this.StyleResource;
					path_for_Andy.Tag = "Start";
				}
				break;
			case EnumStyle.MusicJAZZ:
			case EnumStyle.MusicMovie:
				// Unlike the case above, these two styles share the "Animation_Music" resource and
				// do get the chosen colour.
				this.StyleResource = base.TryFindResource(text + "_Music") as Style;
				path_for_Andy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				if (this.StyleResource != null)
				{
					path_for_Andy.Style = this.StyleResource;
					path_for_Andy.Tag = "Start";
				}
				break;
			case EnumStyle.Default:
			case EnumStyle.Rainbow:
				path_for_Andy.Visibility = Visibility.Hidden;
				Rainbow_x1.Visibility = Visibility.Visible;
				// Uses a fixed key rather than one built from the style name.
				this.Array_Storyboard[0] = base.TryFindResource("Animations_ColorRing") as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Meteor:
				path_for_Andy.Visibility = Visibility.Hidden;
				Meteor_x1.Visibility = Visibility.Visible;
				Meteor_x1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				// Overlay cases use the "Animations_" prefix (note the plural), for example
				// "Animations_Meteor".
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Stack:
				path_for_Andy.Visibility = Visibility.Hidden;
				Stack_x1.Visibility = Visibility.Visible;
				Stack_x1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_Marquee:
				path_for_Andy.Visibility = Visibility.Hidden;
				Marquee_x1.Visibility = Visibility.Visible;
				Marquee_x1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Lightning:
				// Only this storyboard key carries a "_0" suffix. Nothing is hidden or shown here,
				// so it plays over the still-visible path_for_Andy.
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style + "_0") as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Energy:
				path_for_Andy.Visibility = Visibility.Hidden;
				Energy_x1.Visibility = Visibility.Visible;
				// The colour goes to the inner Energy_x1_Andy element, not to the Energy_x1
				// container that is made visible.
				Energy_x1_Andy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.Planetary:
				// From here to the end no colour is applied; the overlay keeps the look set in
				// XAML and only its storyboard is started.
				path_for_Andy.Visibility = Visibility.Hidden;
				Planetary_x1.Visibility = Visibility.Visible;
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.DoubleMeteor:
				path_for_Andy.Visibility = Visibility.Hidden;
				DoubleMeteor_x1.Visibility = Visibility.Visible;
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_Blink:
				path_for_Andy.Visibility = Visibility.Hidden;
				Blink_x1.Visibility = Visibility.Visible;
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_Clock:
				path_for_Andy.Visibility = Visibility.Hidden;
				Clock_x1.Visibility = Visibility.Visible;
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_ColorPulse:
				path_for_Andy.Visibility = Visibility.Hidden;
				ColorPulse_x1.Visibility = Visibility.Visible;
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_ColorShift:
				path_for_Andy.Visibility = Visibility.Hidden;
				ColorShift_x1.Visibility = Visibility.Visible;
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_ColorWave:
				path_for_Andy.Visibility = Visibility.Hidden;
				ColorWave_x1.Visibility = Visibility.Visible;
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_RainbowWave:
				path_for_Andy.Visibility = Visibility.Hidden;
				RainbowWave_x1.Visibility = Visibility.Visible;
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			case EnumStyle.JCORSAIR_Visor:
				path_for_Andy.Visibility = Visibility.Hidden;
				Visor_x1.Visibility = Visibility.Visible;
				this.Array_Storyboard[0] = base.TryFindResource(text + "s_" + style) as Storyboard;
				if (this.Array_Storyboard[0] != null)
				{
					this.Array_Storyboard[0].Begin();
				}
				break;
			}
		}
	}
}
