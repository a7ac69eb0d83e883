/*
 * Drives an on-screen preview of a keyboard lighting effect inside a WPF UserControl.
 * SetStyleEffect stops whatever storyboard is running and hides every animation layer. It then
 * uses the requested style, the rainbow flag and Multimedia.GK50LP_Direction to do one of two
 * things: give LED_Key a static Style, or show the needed layers, paint named shapes with the
 * given colour, and begin a storyboard looked up from resources by a composed key. The started
 * storyboard is kept in Array_Storyboard so the next call can stop it first. The bCustSel flag is
 * shared across calls: every non-Customize style clears it, so only the first Customize call after
 * another style rebuilds the customize layout and reads the device.
 */
#region Using

using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;


#endregion


namespace UC_Mystic_Light.Animation_3rd
{
	/// Animation_ GK50LP.xaml 的互動邏輯
	public partial class UC_Panel_GK50LP : UserControl
	{
		/// <summary>
		/// One slot, and every branch writes index 0. It starts as null so the stop loop at the top
		/// of SetStyleEffect skips it on the first call. The storyboard stays here after it is
		/// stopped until a later branch overwrites it.
		/// </summary>
		Storyboard[] Array_Storyboard = new Storyboard[1] { null };

		/// <summary>
		/// Milliseconds passed to Thread.Sleep in SetStyleEffect, which blocks the calling thread
		/// for this long on every call.
		/// </summary>
		int SleepTime = 10;

		public UC_Panel_GK50LP()
		{
			// Loads the XAML, which creates the named elements (LED_Key, Animation1 to Animation5,
			// the shapes and layouts) that SetStyleEffect reads and writes; none of them exist
			// before this call.
			this.InitializeComponent();
		}

		/// <summary>
		/// In_ColorValue is read as red, green and blue at indices 0, 1 and 2 before any branch is
		/// chosen, so a null array or one shorter than three elements throws on every style,
		/// including Overlap, Whirlpool and Customize, which never use the colour. bRainbowMode
		/// switches the affected styles to resource keys containing "R" and skips painting shapes.
		/// </summary>
		public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
		{
			// Stopping first keeps the previous effect from running on top of the layers shown for
			// the new one. Only the one storyboard held here is stopped; a Style applied to
			// LED_Key is not touched by this loop.
			for (int i = 0; i < Array_Storyboard.Length; i++)
			{
				if (Array_Storyboard[i] != null)
				{
					Array_Storyboard[i].Stop();
				}
			}

			byte Alpha = 255;
			
			// Pure black becomes fully transparent. For example {0,0,0} gives ARGB #00000000,
			// while {0,0,1} keeps alpha 255 and stays a visible, near-black colour.
			if(In_ColorValue[0] == 0 && In_ColorValue[1] == 0 &&  In_ColorValue[2] == 0)
			{
				Alpha = 0;
			}

			// All five layers are hidden so each branch only has to show the ones it uses; layers
			// left from the previous effect would otherwise stay on screen.
			Animation1.Visibility = Visibility.Hidden;
			Animation2.Visibility = Visibility.Hidden;
			Animation3.Visibility = Visibility.Hidden;
			Animation4.Visibility = Visibility.Hidden;
			Animation5.Visibility = Visibility.Hidden;

			LED_Key.Visibility = Visibility.Visible;
			// Tag is "Stop" here and changes to "Start" only when a Style resource is found and
			// applied. A missing style, a storyboard branch or an unknown style therefore leaves
			// it at "Stop".
			LED_Key.Tag = "Stop";

			Thread.Sleep(SleepTime);

			// Resource keys are built from this prefix. A Style is looked up as "Animation_" plus
			// the style name, for example "Animation_Off". A storyboard is looked up as
			// "Animations_" plus the style name, an optional "R" and an optional direction digit,
			// for example Wave at direction 2 gives "Animations_Wave2", or "Animations_WaveR2" in
			// rainbow mode.
			string StyleName = "Animation";

			switch (style)
			{
				// Off and NoAnimation share one path: a solid fill on LED_Key plus a Style. The
				// fill is set before the null check, so the colour still shows when the Style is
				// missing.
				case EnumStyle.Off:
				case EnumStyle.NoAnimation:
					// Clearing the flag makes the next Customize call rebuild its layout and read
					// the device again; every style except Customize does this.
					bCustSel = false;

					StyleResource = TryFindResource(StyleName + "_" + style.ToString()) as Style;
					LED_Key.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

					if (StyleResource == null)
					{
						return;
					}

					LED_Key.Style = StyleResource;
					LED_Key.Tag = "Start";

					break;
				// Without rainbow, Breath behaves like the static styles, setting a fill and a
				// Style on LED_Key. With rainbow, it hides LED_Key and starts the single
				// storyboard "Animations_BreathR" on layers 1 and 2.
				case EnumStyle.Breath:
					bCustSel = false;

					if (!bRainbowMode)
					{
						StyleResource = TryFindResource(StyleName + "_" + style.ToString()) as Style;
						LED_Key.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

						if (StyleResource == null)
						{
							return;
						}

						LED_Key.Style = StyleResource;
						LED_Key.Tag = "Start";
					}
					else
					{
						Animation1.Visibility = Visibility.Visible;
						Animation2.Visibility = Visibility.Visible;
						LED_Key.Visibility = Visibility.Hidden;

						Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "R") as Storyboard;

						if (Array_Storyboard[0] == null)
						{
							return;
						}

						Array_Storyboard[0].Begin();
					}
					break;
				// Radar is the only style here that uses layers 3 and 4 instead of 1 and 2. Those
				// layers are shown before any lookup, so they stay visible even when the
				// storyboard is missing.
				case EnumStyle.Radar:
					bCustSel = false;

					Animation3.Visibility = Visibility.Visible;
					Animation4.Visibility = Visibility.Visible;
					LED_Key.Visibility = Visibility.Hidden;

					if (!bRainbowMode)
					{
						// Directions 0 to 4 each paint different shapes and use the storyboard
						// with the matching digit. Any other value matches no case: nothing is
						// painted and nothing starts, and Array_Storyboard[0] keeps the storyboard
						// that was just stopped.
						switch (Multimedia.GK50LP_Direction)
						{
							case 0:
								Radar_single_0.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "0") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
							case 1:
								Radar_single_1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "1") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
							case 2:
								Radar_single_2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "2") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
							case 3:
								// Direction 3 paints a whole group of shapes rather than one, so
								// every element this storyboard animates takes the same colour and
								// alpha.
								c21.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c22.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c23.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							
								c24.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c25.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c26.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								
								c27.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c28.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c29.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								
								c30.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c1_3.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c2_3.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								
								c3_2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c4_2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c5_2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								
								c6_2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c7_2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c8_2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								
								c9_2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "3") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
							case 4:
								// Direction 4 uses its own separate group of shapes, painted the
								// same way before "Animations_Radar4" starts.
								c31.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c32.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c33.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								c34.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c35.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c36.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								c37.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c38.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c39.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								c40.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c1_4.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c2_4.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								c3_4.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c4_3.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c5_3.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								c6_3.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c7_3.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								c8_3.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								c9_3.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "4") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
						}
					}
					else
					{
						// In rainbow mode no shape is painted and the direction digit is appended
						// without a range check. Any direction value forms a key, for example
						// "Animations_RadarR7", and a key with no matching resource simply
						// returns.
						Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "R" + Multimedia.GK50LP_Direction.ToString()) as Storyboard;

						if (Array_Storyboard[0] == null)
						{
							return;
						}

						Array_Storyboard[0].Begin();
					}
					break;
				// Overlap ignores the colour, the direction and the rainbow flag, and always looks
				// up the one key "Animations_Overlap".
				case EnumStyle.Overlap:
					bCustSel = false;

					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					LED_Key.Visibility = Visibility.Hidden;

					Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;

					if (Array_Storyboard[0] == null)
					{
						return;
					}

					Array_Storyboard[0].Begin();
			
					break;
				case EnumStyle.Wave:
					bCustSel = false;

					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					LED_Key.Visibility = Visibility.Hidden;

					if (!bRainbowMode)
					{
						// Directions 0 to 3 each paint one shape and start the storyboard with the
						// matching digit. Other values start nothing.
						switch (Multimedia.GK50LP_Direction)
						{
							case 0:
								Wave_right.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "0") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();
								break;
							case 1:
								Wave_left.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "1") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();
								break;
							case 2:
								Wave_down.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "2") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();
								break;
							case 3:
								Wave_up.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "3") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();
								break;
						}
					}
					else
					{
						Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "R" + Multimedia.GK50LP_Direction.ToString()) as Storyboard;

						if (Array_Storyboard[0] == null)
						{
							return;
						}

						Array_Storyboard[0].Begin();
					}

					break;
				// Whirlpool ignores the colour and the rainbow flag; only the direction picks the
				// key, for example direction 1 gives "Animations_Whirlpool1".
				case EnumStyle.Whirlpool:
					bCustSel = false;

					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					LED_Key.Visibility = Visibility.Hidden;

					Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + Multimedia.GK50LP_Direction.ToString()) as Storyboard;

					if (Array_Storyboard[0] == null)
					{
						return;
					}

					Array_Storyboard[0].Begin();
					
					break;
				case EnumStyle.Horizon:
					bCustSel = false;

					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					LED_Key.Visibility = Visibility.Hidden;

					if (!bRainbowMode)
					{
						// Without rainbow only directions 0 and 1 are handled, each painting three
						// paths. Any other direction shows layers 1 and 2 but starts no
						// storyboard.
						switch (Multimedia.GK50LP_Direction)
						{
							case 0:
								Path7.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								Path9.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								Path12.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "0") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
							case 1:
								Path1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								Path2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								Path3.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "1") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
						}
					}
					else
					{
						Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "R" + Multimedia.GK50LP_Direction.ToString()) as Storyboard;

						if (Array_Storyboard[0] == null)
						{
							return;
						}

						Array_Storyboard[0].Begin();
					}

					break;
				case EnumStyle.Ripple:
					bCustSel = false;

					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					LED_Key.Visibility = Visibility.Hidden;

					if (!bRainbowMode)
					{
						// Same pattern as Horizon: directions 0 and 1 each paint a set of three
						// shapes, and other values start nothing.
						switch (Multimedia.GK50LP_Direction)
						{
							case 0:
								Ripple_m.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								Ripple_s.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								Ripple_i.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "0") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
							case 1:
								Ripple_m1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								Ripple_s1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								Ripple_i1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "1") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
						}
					}
					else
					{
						Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "R" + Multimedia.GK50LP_Direction.ToString()) as Storyboard;
						if (Array_Storyboard[0] == null)
						{
							return;
						}

						Array_Storyboard[0].Begin();
					}
					break;
				case EnumStyle.Reactive:
					bCustSel = false;

					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					LED_Key.Visibility = Visibility.Hidden;

					if (!bRainbowMode)
					{
						// Direction 0 paints m2, s2 and i2, and direction 1 paints m, s and i. The
						// shape set and the storyboard digit always match.
						switch (Multimedia.GK50LP_Direction)
						{
							case 0:
								m2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								s2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								i2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "0") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
							case 1:
								m.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								s.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
								i.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

								Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "1") as Storyboard;

								if (Array_Storyboard[0] == null)
								{
									return;
								}

								Array_Storyboard[0].Begin();

								break;
						}
					}
					else
					{
						Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "R" + Multimedia.GK50LP_Direction.ToString()) as Storyboard;
						if (Array_Storyboard[0] == null)
						{
							return;
						}

						Array_Storyboard[0].Begin();
					}

					break;
				// bCustSel is not cleared here, so repeated Customize calls only show layer 5. The
				// language layout and the device read run once until another style resets the
				// flag.
				case EnumStyle.Customize:
					Animation5.Visibility = Visibility.Visible;
					LED_Key.Visibility = Visibility.Hidden;

					if (!bCustSel)
					{
						bCustSel = true;

						// All three layouts are collapsed first, then only the one matching
						// Class_GK50LP.Language is shown. US and KR share the US layout; any other
						// language leaves all three collapsed.
						LayoutRoot_US.Visibility = Visibility.Collapsed;
						LayoutRoot_EU.Visibility = Visibility.Collapsed;
						LayoutRoot_JP.Visibility = Visibility.Collapsed;

						//取得当下Language的语言
						if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US || Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR)
						{
							LayoutRoot_US.Visibility = Visibility.Visible;
						}
						else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU)
						{
							LayoutRoot_EU.Visibility = Visibility.Visible;
						}
						else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP)
						{
							LayoutRoot_JP.Visibility = Visibility.Visible;
						}


						// The device is opened, read and closed in that order, and the read is
						// skipped while main_window.bRdbProfileLoadFlag is set.
						if (!MainData.main_window.bRdbProfileLoadFlag)
						{
							Multimedia.Device_GK50LP.Init();
							Multimedia.Device_GK50LP.GetCustomize();
							Multimedia.Device_GK50LP.CloseDevice();
						}

						// Runs after the optional device read on every first Customize call,
						// whether or not the read happened.
						Set_GK50LP_Customize_UI();
					}

					break;
				// An unlisted style leaves every animation layer hidden, and LED_Key visible with
				// Tag "Stop" and its previous fill.
				default:
					break;

			}
		}
	}
}
