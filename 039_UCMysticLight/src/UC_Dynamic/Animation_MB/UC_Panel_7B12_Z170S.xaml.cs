/*
 * Drives a lighting preview panel. Five radio buttons report hover and selection by writing an
 * index into MainData and then calling a callback supplied by the caller. The Set*Style methods
 * read those same MainData indices back to update the highlight rectangles and the checked button.
 * SetStyleEffect turns a style index into a resource name and then either starts storyboards or
 * applies a static Style and colour to three area paths. The Animations flag and the three
 * storyboard slots persist between calls, so a later call can stop what an earlier one started and
 * reset the paths.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Dynamic.Animation_MB
{
	public partial class UC_Panel_7B17_2_Z390 : UserControl
	{
		/// <summary>
		/// Set when a storyboard or music style has been started. While true, the next Lighting or
		/// static-style call stops every slot, resets Path1 to Path3 to an opaque red fill with the
		/// Animation_NoAnimation style, and then clears the flag.
		/// </summary>
		private bool Animations;

		/// <summary>
		/// Style looked up for the latest name that does not start with "Animations". It is null
		/// when no such resource exists, and then only the fill changes.
		/// </summary>
		private Style StyleResource;

		/// <summary>
		/// Each callback is invoked with no argument after its MainData index has been written, so
		/// it must be assigned before the buttons are hovered or checked.
		/// </summary>
		private Func<object> mouse_enter_Callback;

		private Func<object> mouse_leave_Callback;

		private Func<object> checked_Callback;

		/// <summary>
		/// Holds slots 0 to 2, one per area. SetStyleEffect replaces a slot when it starts a
		/// storyboard, and every reset loop stops each non-null slot.
		/// </summary>
		private Storyboard[] Array_Storyboard = new Storyboard[3];

		/// <summary>
		/// Kept in the same order as listRadio, so index i pairs button i with highlight rectangle
		/// i.
		/// </summary>
		private List<Rectangle> listRest = new List<Rectangle>();

		private List<RadioButton> listRadio = new List<RadioButton>();

		/// <summary>
		/// Milliseconds that SetStyleEffect pauses the calling thread before paths are recoloured
		/// or restyled.
		/// </summary>
		private int SleepTime = 10;

		public Func<object> MouseEnterCallback
		{
			get
			{
				return mouse_enter_Callback;
			}
			set
			{
				mouse_enter_Callback = value;
			}
		}

		public Func<object> MouseLeaveCallback
		{
			get
			{
				return mouse_leave_Callback;
			}
			set
			{
				mouse_leave_Callback = value;
			}
		}

		public Func<object> CheckedCallback
		{
			get
			{
				return checked_Callback;
			}
			set
			{
				checked_Callback = value;
			}
		}

		/// <summary>
		/// Indexed by the style index passed to SetStyleEffect. Names starting with "Animations"
		/// are looked up as Storyboards and the others as Styles. Several indices share a name: 11,
		/// 12 and 14 are Animation_MusicPOP, 13 and 15 are Animation_Music, and 1 and 29 are
		/// Animations_ColorRing.
		/// </summary>
		private string[] ItemStylesName = new string[30]
		{
			"Animation_Off", "Animations_ColorRing", "Animations_Meteor", "Animations_Stack",
			"Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation",
			"Animations_Lighting", "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP",
			"Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music",
			"Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy", "Animations_JCORSAIR_Blink",
			"Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift",
			"Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_RainbowWave",
			"Animations_JCORSAIR_Visor", "Animations_RainbowFlashing", "Animations_RainbowDoubleflashing",
			"Animations_ColorRing"
		};

		public UC_Panel_7B17_2_Z390()
		{
			InitializeComponent();
			listRest.Add(Rect1);
			listRest.Add(Rect2);
			listRest.Add(Rect3);
			listRest.Add(Rect4);
			listRest.Add(Rect5);
			listRadio.Add(MysticLight);
			listRadio.Add(JRGB1);
			listRadio.Add(JRGB2);
			listRadio.Add(JRAINBOW);
			listRadio.Add(JCORSAIR);
			// Each button's Tag holds its list position as a string, which the mouse handlers
			// parse back into a MainData index from 0 to 4.
			int num = listRadio.Count;
			for (int i = 0; i < num; i++)
			{
				listRadio[i].Tag = i.ToString();
				listRadio[i].MouseEnter += UC_Panel_7B17_2_Z390_MouseEnter;
				listRadio[i].MouseLeave += UC_Panel_7B17_2_Z390_MouseLeave;
				listRadio[i].Checked += UC_Panel_7B17_2_Z390_Checked;
			}
		}

		/// <summary>
		/// Turns the checked button's Name into MainData.iCheckedCallBackIndex, from 0 to 4 in list
		/// order, before raising CheckedCallback.
		/// </summary>
		private void UC_Panel_7B17_2_Z390_Checked(object sender, RoutedEventArgs e)
		{
			switch ((sender as RadioButton).Name)
			{
			case "MysticLight":
				MainData.iCheckedCallBackIndex = 0;
				CheckedCallback();
				break;
			case "JRGB1":
				MainData.iCheckedCallBackIndex = 1;
				CheckedCallback();
				break;
			case "JRGB2":
				MainData.iCheckedCallBackIndex = 2;
				CheckedCallback();
				break;
			case "JRAINBOW":
				MainData.iCheckedCallBackIndex = 3;
				CheckedCallback();
				break;
			case "JCORSAIR":
				// JCORSAIR reports a selection unless the stored index is 5 to 7, which
				// SetCheckedStyle also shows on this button, so that index is left unchanged and
				// the callback is not raised.
				if (MainData.iCheckedCallBackIndex <= 4 || MainData.iCheckedCallBackIndex > 7)
				{
					MainData.iCheckedCallBackIndex = 4;
					CheckedCallback();
				}
				break;
			// A name outside the five cases sets index 4 without raising the callback.
			default:
				MainData.iCheckedCallBackIndex = 4;
				break;
			}
		}

		/// <summary>
		/// Tag was set in the constructor, so the index written here is the button's list position.
		/// </summary>
		private void UC_Panel_7B17_2_Z390_MouseLeave(object sender, MouseEventArgs e)
		{
			MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
			MouseLeaveCallback();
		}

		private void UC_Panel_7B17_2_Z390_MouseEnter(object sender, MouseEventArgs e)
		{
			MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
			MouseEnterCallback();
		}

		/// <summary>
		/// Indices 0 to 3 dim their own rectangle to opacity 0.2, and indices 4 to 7 all share
		/// rectangle 4 (index 6 highlights Rect5). Indices above 7 are ignored.
		/// </summary>
		public void SetMouseEnterStyle()
		{
			if (MainData.iEnterCallBackIndex <= 7)
			{
				if (MainData.iEnterCallBackIndex < 4)
				{
					listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
				}
				else
				{
					listRest[4].Opacity = 0.2;
				}
			}
		}

		/// <summary>
		/// Lowers the hover highlight to 0.1 when the matching button is checked and hides it
		/// otherwise, mapping indices to rectangles as SetMouseEnterStyle does.
		/// </summary>
		public void SetMouseLeaveStyle()
		{
			if (MainData.iLeaveCallBackIndex <= 7)
			{
				if (MainData.iLeaveCallBackIndex < 4)
				{
					if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
					{
						listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
					}
					else
					{
						listRest[MainData.iLeaveCallBackIndex].Opacity = 0.0;
					}
				}
				else if (listRadio[4].IsChecked.Value)
				{
					listRest[4].Opacity = 0.1;
				}
				else
				{
					listRest[4].Opacity = 0.0;
				}
			}
		}

		/// <summary>
		/// Checks the button for the stored index, with 4 to 7 mapped onto JCORSAIR, and hides all
		/// highlights; an index above 7 unchecks everything instead. When a button changes to
		/// checked, WPF raises its Checked event, so the handler above runs again.
		/// </summary>
		public void SetCheckedStyle()
		{
			if (MainData.iCheckedCallBackIndex <= 7)
			{
				if (MainData.iCheckedCallBackIndex < 4)
				{
					listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
				}
				else
				{
					listRadio[4].IsChecked = true;
				}
				foreach (Rectangle rest in listRest)
				{
					rest.Opacity = 0.0;
				}
			}
			else
			{
				ClearAllRect();
			}
		}

		/// <summary>
		/// Hides every highlight rectangle and unchecks all five buttons, leaving no selection
		/// shown.
		/// </summary>
		public void ClearAllRect()
		{
			foreach (Rectangle rest in listRest)
			{
				rest.Opacity = 0.0;
			}
			foreach (RadioButton item in listRadio)
			{
				item.IsChecked = false;
			}
		}

		public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
		{
			// Style 14 on area 6 is remapped to index 29. Apart from index 29, areas above 2
			// return here, so the code below indexes slots and paths with areas 0 to 2.
			if (In_Area == 6 && In_StyleIndex == 14)
			{
				In_StyleIndex = 29;
			}
			if (In_Area > 2 && In_StyleIndex != 29)
			{
				return;
			}
			// Pure black becomes fully transparent: {0,0,0} gives alpha 0, while {255,0,0} gives
			// opaque red.
			byte alpha = byte.MaxValue;
			if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
			{
				alpha = 0;
			}
			// Hidden for every style and shown again only by the generic storyboard branch below.
			Animation.Visibility = Visibility.Hidden;
			// IndexOf returning 0 means the name starts with "Animations". Every other name falls
			// through to the static Style code after this block.
			if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
			{
				Thread.Sleep(SleepTime);
				// Of these names, only Meteor, Stack, Energy and Marquee take the caller's colour.
				// They recolour their own shapes rather than the area paths, and the generic
				// branch then starts their storyboard.
				if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
				{
					switch (ItemStylesName[In_StyleIndex])
					{
					case "Animations_Meteor":
						Path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						break;
					case "Animations_Stack":
						Path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						break;
					case "Animations_Energy":
						Energy1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						break;
					case "Animations_JCORSAIR_Marquee":
						Path20.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path21.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						Path22.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						break;
					}
				}
				// Lighting runs per area, loading storyboards whose names end in _0 to _2 into the
				// matching slots.
				if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
				{
					// Clears an earlier storyboard or music style first, so the paths start from
					// the static red, no-animation state.
					if (Animations)
					{
						for (int i = 0; i < Array_Storyboard.Length; i++)
						{
							if (Array_Storyboard[i] != null)
							{
								Array_Storyboard[i].Stop();
							}
						}
						Path1.Tag = "Stop";
						Path2.Tag = "Stop";
						Path3.Tag = "Stop";
						Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
						Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
						Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
						Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
						Path1.Tag = "Start";
						Path2.Tag = "Start";
						Path3.Tag = "Start";
						Animations = false;
					}
					// With all areas selected, every slot is replaced and started, and a missing
					// resource leaves its slot null.
					if (In_AllArea)
					{
						for (int j = 0; j < Array_Storyboard.Length; j++)
						{
							Array_Storyboard[j] = (TryFindResource(ItemStylesName[In_StyleIndex] + "_" + j) as Storyboard);
							if (Array_Storyboard[j] != null)
							{
								Array_Storyboard[j].Begin();
							}
						}
						return;
					}
					// Area numbers rotate onto paths: 0 marks Path3, 1 marks Path1 and 2 marks
					// Path2, the same mapping the static branch uses further down.
					switch (In_Area)
					{
					case 0:
						Path3.Tag = "Stop";
						break;
					case 1:
						Path1.Tag = "Stop";
						break;
					case 2:
						Path2.Tag = "Stop";
						break;
					}
					// Only the requested slot is replaced; for area 1 the key looked up is
					// Animations_Lighting_1.
					Array_Storyboard[In_Area] = (TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard);
					if (Array_Storyboard[In_Area] != null)
					{
						Array_Storyboard[In_Area].Begin();
					}
				}
				else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
				{
					for (int k = 0; k < Array_Storyboard.Length; k++)
					{
						Array_Storyboard[k] = (TryFindResource("Animations_Rainbow_" + k) as Storyboard);
						if (Array_Storyboard[k] != null)
						{
							Array_Storyboard[k].Begin();
						}
					}
				}
				else
				{
					// The storyboards still in the slots are stopped before slot 0 is replaced.
					for (int n = 0; n < Array_Storyboard.Length; n++)
					{
						if (Array_Storyboard[n] != null)
						{
							Array_Storyboard[n].Stop();
						}
					}
					// Setting the flag makes a later Lighting or static-style call reset the paths
					// before applying its own effect.
					Animations = true;
					Animation.Visibility = Visibility.Visible;
					// Generic storyboard styles use the bare name as the key and only slot 0;
					// index 2, for example, looks up Animations_Meteor.
					Array_Storyboard[0] = (TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard);
					if (Array_Storyboard[0] != null)
					{
						Array_Storyboard[0].Begin();
					}
				}
				return;
			}
			// Looked up before the reset below; the reset assigns Animation_NoAnimation directly
			// and leaves this field unchanged.
			StyleResource = (TryFindResource(ItemStylesName[In_StyleIndex]) as Style);
			if (Animations)
			{
				for (int l = 0; l < Array_Storyboard.Length; l++)
				{
					if (Array_Storyboard[l] != null)
					{
						Array_Storyboard[l].Stop();
					}
				}
				Path1.Tag = "Stop";
				Path2.Tag = "Stop";
				Path3.Tag = "Stop";
				Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
				Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
				Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
				Path1.Tag = "Start";
				Path2.Tag = "Start";
				Path3.Tag = "Start";
				Animations = false;
			}
			// Music styles always apply to all three paths and set the flag, so the next style
			// change stops and resets them.
			if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
			{
				Animations = true;
				In_AllArea = true;
			}
			// Stops every slot and tags each path Stop, pauses SleepTime, recolours all three
			// paths, and tags them Start only after a found style has been applied.
			if (In_AllArea)
			{
				for (int m = 0; m < Array_Storyboard.Length; m++)
				{
					if (Array_Storyboard[m] != null)
					{
						Array_Storyboard[m].Stop();
					}
				}
				Path1.Tag = "Stop";
				Path2.Tag = "Stop";
				Path3.Tag = "Stop";
				Thread.Sleep(SleepTime);
				Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
				if (StyleResource != null)
				{
					Path1.Style = StyleResource;
					Path2.Style = StyleResource;
					Path3.Style = StyleResource;
					Path1.Tag = "Start";
					Path2.Tag = "Start";
					Path3.Tag = "Start";
				}
			}
			else
			{
				// A negative area applies nothing. Otherwise only the storyboard in that area's
				// slot is stopped, and the other slots keep running.
				if (In_Area <= -1)
				{
					return;
				}
				if (Array_Storyboard[In_Area] != null)
				{
					Array_Storyboard[In_Area].Stop();
				}
				// For example, area 1 with style 4 and colour {255,0,0} gives Path1 an opaque red
				// fill and the Animation_Breathing style.
				switch (In_Area)
				{
				case 0:
					Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					if (StyleResource != null)
					{
						Path3.Tag = "Stop";
						Thread.Sleep(SleepTime);
						Path3.Style = StyleResource;
						Path3.Tag = "Start";
					}
					break;
				case 1:
					Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					if (StyleResource != null)
					{
						Path1.Tag = "Stop";
						Thread.Sleep(SleepTime);
						Path1.Style = StyleResource;
						Path1.Tag = "Start";
					}
					break;
				case 2:
					Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					if (StyleResource != null)
					{
						Path2.Tag = "Stop";
						Thread.Sleep(SleepTime);
						Path2.Style = StyleResource;
						Path2.Tag = "Start";
					}
					break;
				}
			}
		}
	}
}
