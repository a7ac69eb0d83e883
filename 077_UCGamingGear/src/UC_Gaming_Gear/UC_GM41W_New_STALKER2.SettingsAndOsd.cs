/*
 * Handles the settings pages of a user control for a device object reached through
 * DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2. Its handlers write flags and DPI values to
 * that object, filter typed text in numeric boxes, step combo boxes with the mouse wheel, and show
 * or hide the low-battery OSD and power panels. Work that talks to the device either blocks the
 * calling thread with sleeps or runs on a worker thread and goes back to the UI through
 * Dispatcher.Invoke. Shared fields carry state between handlers: bSelf, bFeedback, firstload,
 * Profilechange and bPressShift each turn off part of a handler's work while they are set.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
	public partial class UC_GM41W_New_STALKER2 : UserControl, IComponentConnector
	{
		/// <summary>
		/// Resets the device, then reads its button, sensor and LED profiles back, sleeping 700 ms
		/// in total between calls and blocking the calling thread. On the UI thread it then selects
		/// the first page, clears the stored profile and macro names, fills the shown names with
		/// localized defaults, saves the names, rebinds the two combo boxes, resets low-battery OSD
		/// slots 1 to 3 and hides the loading overlay.
		/// </summary>
		private void Reset_Click()
		{
			DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Reset();
			Thread.Sleep(100);
			DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GetProfile_Button();
			Thread.Sleep(300);
			DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GetProfile_Sensor();
			Thread.Sleep(300);
			DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GetProfile_LED();
			// Dispatcher.Invoke runs the delegate synchronously on the UI thread, so every control
			// access below is allowed even when this method runs on a worker thread.
			base.Dispatcher.Invoke(delegate
			{
				// ElementAt(0) takes the first pair in the dictionary's enumeration order and
				// throws if the dictionary is empty; the radio button, its path and its line are
				// kept in step as the checked set.
				radioButton = (radioButton_Checked = Dict_RadioToPath.ElementAt(0).Key);
				path = (path_Checked = Dict_RadioToPath[radioButton]);
				Line = (Line_Check = Dict_RadioToLine[radioButton]);
				radioButton.IsChecked = true;
				RadioButton_Buttons.IsChecked = true;
				Canvas_PopContent.IsEnabled = true;
				// Stored names are set to empty while the shown names get defaults. With k = 0 the
				// shown name is the T_String_Profile_ resource followed by " 1"; if that resource
				// is missing, "as string" gives null and the name becomes " 1".
				for (int j = 0; j < DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.ProfileName.Length; j++)
				{
					DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.ProfileName[j] = "";
				}
				for (int k = 0; k < DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName.Length; k++)
				{
					DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName[k] = TryFindResource("T_String_Profile_") as string + " " + (k + 1);
				}
				for (int l = 0; l < DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.MacroName.Length; l++)
				{
					DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData.MacroName[l] = "";
				}
				for (int m = 0; m < DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName.Length; m++)
				{
					DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName[m] = TryFindResource("T_String_Macro_") as string + " " + (m + 1);
				}
				// Only the cleared stored names are saved; the shown defaults are rebuilt from
				// resources and are not saved.
				NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData);
				// This call is already on the UI thread, so the nested invoke runs at once, before
				// the lines after it.
				base.Dispatcher.Invoke(delegate
				{
					// Setting ItemsSource to null first makes the combo box reread the array;
					// assigning the same array reference again would not refresh it. Going from -1
					// to 0 makes sure a selection change is raised even when index 0 was already
					// selected.
					ProfileModule.ComboBox_Profile.ItemsSource = null;
					ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.ProfileName;
					ProfileModule.ComboBox_Profile.SelectedIndex = -1;
					ProfileModule.ComboBox_Profile.SelectedIndex = 0;
					MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
					MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName;
					MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
				});
				radioButton = (radioButton_Checked = Dict_RadioToPath.ElementAt(0).Key);
				path = (path_Checked = Dict_RadioToPath[radioButton]);
				Line = (Line_Check = Dict_RadioToLine[radioButton]);
				radioButton.IsChecked = true;
				ResetLowBatteryOSD(1);
				ResetLowBatteryOSD(2);
				ResetLowBatteryOSD(3);
				DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
			});
		}

		/// <summary>
		/// Moves the selection one item per wheel notch and wraps around: wheel up from the first
		/// item goes to the last, and wheel down from the last goes to the first. With 4 items,
		/// index 0 and Delta &gt; 0 gives index 3. A zero Delta changes nothing.
		/// </summary>
		private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			ComboBox cmb = sender as ComboBox;
			int idx = cmb.SelectedIndex;
			int num = cmb.Items.Count - 1;
			if (e.Delta > 0)
			{
				if (idx > 0)
				{
					cmb.SelectedIndex--;
				}
				else
				{
					cmb.SelectedIndex = num;
				}
			}
			else if (e.Delta < 0)
			{
				if (idx < num)
				{
					cmb.SelectedIndex++;
				}
				else
				{
					cmb.SelectedIndex = 0;
				}
			}
			// Marking the event handled keeps the wheel from also scrolling the parent or opening
			// default combo box behaviour.
			e.Handled = true;
		}

		/// <summary>
		/// Only blocks the UI thread for 200 ms on each selection change.
		/// </summary>
		private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			Thread.Sleep(200);
		}

		/// <summary>
		/// Scrolls sss by the opposite of the wheel delta. For example, an offset of 300 and a
		/// Delta of 120 (one notch up) gives 180. The cast works because this handler is only
		/// attached to MouseWheelEvent.
		/// </summary>
		private void MyMouseWheelH(object sender, RoutedEventArgs e)
		{
			double fDelta = ((MouseWheelEventArgs)(object)e).Delta;
			double verticalOffset = sss.VerticalOffset;
			sss.ScrollToVerticalOffset(verticalOffset - fDelta);
		}

		private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
		{
			// handledEventsToo = true makes the handler run even after the inner list has already
			// marked the wheel event handled, so the outer scroller still moves.
			sss.AddHandler(UIElement.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
		}

		private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// Allows only digit-row digits, numpad digits (typed directly or through the IME), Back,
		/// Delete, Left and Right. Every key is blocked while either Shift is held, and so is the
		/// Shift key itself. bPressShift is cleared in TextBox_PreviewKeyUp.
		/// </summary>
		private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
			{
				bPressShift = true;
			}
			if (bPressShift || ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9) && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Rejects composed text that contains any non-digit, such as IME or Alt-code input that
		/// skips the key filter. "5" passes; "a" and "5a" are blocked.
		/// </summary>
		private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex("[^0-9]+");
			e.Handled = regex.IsMatch(e.Text);
		}

		/// <summary>
		/// Blocks clipboard paste, copy and cut so clipboard text cannot get around the digit
		/// filters.
		/// </summary>
		private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Stops the right-button release from reaching the text box.
		/// </summary>
		private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
			{
				bPressShift = false;
			}
		}

		/// <summary>
		/// On Enter, passes the raw text unchanged to the device's send method and then clears the
		/// box.
		/// </summary>
		private void testBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.send(testBox.Text);
				testBox.Text = "";
			}
		}

		private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
		{
			Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
		}

		private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
		{
			Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
		}

		/// <summary>
		/// Only stores the flag on the device object. Unlike the LED sleep mode box, unchecking
		/// shows no popup.
		/// </summary>
		private void CheckBox_MotionSync_Unchecked(object sender, RoutedEventArgs e)
		{
			DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bMotionSync = 0;
		}

		private void CheckBox_MotionSync_Checked(object sender, RoutedEventArgs e)
		{
			DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bMotionSync = 1;
			// The confirmation popup is skipped while bSelf is true.
			if (!bSelf)
			{
				DataCenter._MainWindow._content.Text = TryFindResource("T_String_ActiveMotionSync") as string;
				DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// The flag stored here is also set again from the checkbox state by ApplyPower before
		/// SetLEDSleepMode is called.
		/// </summary>
		private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
		{
			DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bLEDSleepMode = 0;
			if (!bSelf)
			{
				DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
				DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
			}
		}

		private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
		{
			DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bLEDSleepMode = 1;
			if (!bSelf)
			{
				DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
				DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Maximum is raised before Value is set, because a Value above the old Maximum would be
		/// capped. The slider works in hundreds, so the label shows Value × 100; a Value of 200
		/// reads as 20000.
		/// </summary>
		private void CheckBox_DPI20000_Checked(object sender, RoutedEventArgs e)
		{
			DPI_Max = DPI_200;
			Slider_DPI_All_NEW.Maximum = DPI_200;
			Slider_DPI_All_NEW.Value = DPI_200;
			DPI_MAX_Text.Text = 20000.ToString();
			Slider_DPI_All_NEW.IsEnabled = false;
			DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100.0).ToString();
		}

		/// <summary>
		/// Maximum is lowered before the slider is re-enabled and set from DpiIndex_temp at the
		/// current DpiLevel_temp. This brings back the level's own value in place of the value
		/// pinned while the box was checked.
		/// </summary>
		private void CheckBox_DPI20000_Unchecked(object sender, RoutedEventArgs e)
		{
			DPI_Max = DPI_190;
			Slider_DPI_All_NEW.Maximum = DPI_190;
			Slider_DPI_All_NEW.IsEnabled = true;
			DPI_MAX_Text.Text = 19000.ToString();
			Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex_temp[(int)DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel_temp];
			DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100.0).ToString();
		}

		/// <summary>
		/// The null checks let this run when Checked fires before these named elements are
		/// assigned, as can happen while the XAML is still loading.
		/// </summary>
		private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
		{
			if (Textblock_OSDOpacitySetting != null)
			{
				Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
			}
			if (Button_OSDOpacitySetting != null)
			{
				Button_OSDOpacitySetting.Visibility = Visibility.Visible;
			}
			if (Textblock_OSDAlertSetting != null)
			{
				Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
			}
			if (Button_OSDAlertSetting != null)
			{
				Button_OSDAlertSetting.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Also closes the opacity popup and the alert message, so neither stays open while their
		/// buttons are hidden.
		/// </summary>
		private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
		{
			if (Textblock_OSDOpacitySetting != null)
			{
				Textblock_OSDOpacitySetting.Visibility = Visibility.Collapsed;
			}
			if (Button_OSDOpacitySetting != null)
			{
				Button_OSDOpacitySetting.Visibility = Visibility.Collapsed;
			}
			if (Textblock_OSDAlertSetting != null)
			{
				Textblock_OSDAlertSetting.Visibility = Visibility.Collapsed;
			}
			if (Button_OSDAlertSetting != null)
			{
				Button_OSDAlertSetting.Visibility = Visibility.Collapsed;
			}
			if (OSDOpacity_Popup != null)
			{
				OSDOpacity_Popup.Visibility = Visibility.Collapsed;
			}
			if (OSD_Alert_Message != null)
			{
				OSD_Alert_Message.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Allows Back, Left, Right, numpad digits, and digit-row digits unless Shift is the only
		/// modifier held, since Shift turns those keys into symbols. Every other key, including
		/// Delete, is blocked.
		/// </summary>
		private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
			{
				e.Handled = false;
			}
			else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
			{
				e.Handled = false;
			}
			else if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
			{
				if (textBox.Text.Contains(".") && e.Key == Key.OemPeriod)
				{
					e.Handled = true;
				}
				else
				{
					e.Handled = false;
				}
			}
			else
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// The button's Tag holds the toggle state as a string: "1" means the alert message is
		/// hidden and "2" means it is shown. Any Tag other than "1" is treated as shown, so the
		/// click hides the message.
		/// </summary>
		private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
		{
			if (Button_OSDAlertSetting.Tag.Equals("1"))
			{
				OSD_Alert_Message.Visibility = Visibility.Visible;
				Button_OSDAlertSetting.Tag = "2";
			}
			else
			{
				OSD_Alert_Message.Visibility = Visibility.Collapsed;
				Button_OSDAlertSetting.Tag = "1";
			}
		}

		/// <summary>
		/// Uses the same Tag scheme as the alert button: "1" opens the opacity popup and sets "2";
		/// any other value closes it and sets "1".
		/// </summary>
		private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
		{
			if (Button_OSDOpacitySetting.Tag.Equals("1"))
			{
				OSDOpacity_Popup.Visibility = Visibility.Visible;
				Button_OSDOpacitySetting.Tag = "2";
			}
			else
			{
				OSDOpacity_Popup.Visibility = Visibility.Collapsed;
				Button_OSDOpacitySetting.Tag = "1";
			}
		}

		/// <summary>
		/// Encodes the WPF image as BMP into memory and decodes it with GDI+. It then copies that
		/// bitmap into a second one, because a GDI+ bitmap decoded from a stream needs the stream
		/// to stay open, and this stream is disposed when the using block ends.
		/// </summary>
		private System.Drawing.Bitmap BitmapImagetoBitmap(BitmapImage bitmapImage)
		{
			using (MemoryStream outStream = new MemoryStream())
			{
				BitmapEncoder enc = new BmpBitmapEncoder();
				enc.Frames.Add(BitmapFrame.Create(bitmapImage));
				enc.Save(outStream);
				return new System.Drawing.Bitmap(new System.Drawing.Bitmap(outStream));
			}
		}

		/// <summary>
		/// Values below 20 are raised to 20, which re-enters this handler with 20 before the rest
		/// runs. A preview is shown only when _osd exists and _ListDevice is empty.
		/// </summary>
		private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (Slider_OSD_Opacity.Value < 20.0)
			{
				Slider_OSD_Opacity.Value = 20.0;
			}
			if (_osd != null && _ListDevice.Count == 0)
			{
				_Color = System.Drawing.Color.Red;
				image = image_M_OSD;
				// Maps the percentage steps to an alpha byte of percent × 2.55: 20 gives 51 and
				// 100 gives 255. Any value other than these five leaves Transparent unchanged.
				if (Slider_OSD_Opacity.Value == 20.0)
				{
					Transparent = 51;
				}
				else if (Slider_OSD_Opacity.Value == 40.0)
				{
					Transparent = 102;
				}
				else if (Slider_OSD_Opacity.Value == 60.0)
				{
					Transparent = 153;
				}
				else if (Slider_OSD_Opacity.Value == 80.0)
				{
					Transparent = 204;
				}
				else if (Slider_OSD_Opacity.Value == 100.0)
				{
					Transparent = 255;
				}
				// Profilechange skips the preview for one call and is cleared at the end of every
				// call, whether or not a preview was shown.
				if (!Profilechange)
				{
					_osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);
				}
			}
			Profilechange = false;
		}

		/// <summary>
		/// Like ComboBox_PreviewMouseWheel but stops at the ends without wrapping. With 3 items at
		/// index 2, wheel down leaves the index at 2.
		/// </summary>
		private void ComboBox_PollingRateSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;
			int selectedIndex = comboBox.SelectedIndex;
			int num = comboBox.Items.Count - 1;
			if (e.Delta > 0)
			{
				if (selectedIndex > 0)
				{
					comboBox.SelectedIndex--;
				}
			}
			else if (e.Delta < 0 && selectedIndex < num)
			{
				comboBox.SelectedIndex++;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Same clamped, non-wrapping wheel stepping as the polling-rate combo box.
		/// </summary>
		private void ComboBox_LiftSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;
			int selectedIndex = comboBox.SelectedIndex;
			int num = comboBox.Items.Count - 1;
			if (e.Delta > 0)
			{
				if (selectedIndex > 0)
				{
					comboBox.SelectedIndex--;
				}
			}
			else if (e.Delta < 0 && selectedIndex < num)
			{
				comboBox.SelectedIndex++;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Checks the typed value when focus leaves. Empty text restores the last accepted
		/// Showtime_30. Digits too large for a short, such as "99999", become 60. Anything else is
		/// clamped to 5..60: "3" gives 5, "75" gives 60 and "12" stays 12. Showtime_30 always ends
		/// up matching the text shown.
		/// </summary>
		private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
		{
			Caret_30.Visibility = Visibility.Collapsed;
			if (string.IsNullOrEmpty(Timebox_30.Text))
			{
				Timebox_30.Text = Showtime_30.ToString();
				return;
			}
			// The TryParse check is only used when every character is a digit, so that overlong
			// digit strings never reach Convert.ToInt16, which would throw on overflow.
			if (!short.TryParse(Timebox_30.Text, out short _) && Timebox_30.Text.All(char.IsDigit))
			{
				Timebox_30.Text = 60.ToString();
				Showtime_30 = 60;
				return;
			}
			if (Convert.ToInt16(Timebox_30.Text) < 5)
			{
				Timebox_30.Text = 5.ToString();
				Showtime_30 = 5;
			}
			else if (Convert.ToInt16(Timebox_30.Text) > 60)
			{
				Timebox_30.Text = 60.ToString();
				Showtime_30 = 60;
			}
			else
			{
				Showtime_30 = Convert.ToInt16(Timebox_30.Text);
			}
		}

		/// <summary>
		/// Caret_30 is a separate caret element that is visible only while the box has focus.
		/// </summary>
		private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
		{
			Caret_30.Visibility = Visibility.Visible;
		}

		private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
		{
			MoveCustomCaret_30();
		}

		/// <summary>
		/// Places Caret_30 at the rectangle of the character at the caret index. The infinity
		/// checks skip an axis when that rectangle has no location, as with Rect.Empty, whose
		/// coordinates are infinite.
		/// </summary>
		private void MoveCustomCaret_30()
		{
			Point location = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;
			if (!double.IsInfinity(location.X))
			{
				Canvas.SetLeft(Caret_30, location.X);
			}
			if (!double.IsInfinity(location.Y))
			{
				Canvas.SetTop(Caret_30, location.Y);
			}
		}

		/// <summary>
		/// Same check and 5..60 clamp as Timebox_30_LostFocus, applied to Timebox_20 and
		/// Showtime_20.
		/// </summary>
		private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
		{
			Caret_20.Visibility = Visibility.Collapsed;
			if (string.IsNullOrEmpty(Timebox_20.Text))
			{
				Timebox_20.Text = Showtime_20.ToString();
				return;
			}
			if (!short.TryParse(Timebox_20.Text, out short _) && Timebox_20.Text.All(char.IsDigit))
			{
				Timebox_20.Text = 60.ToString();
				Showtime_20 = 60;
				return;
			}
			if (Convert.ToInt16(Timebox_20.Text) < 5)
			{
				Timebox_20.Text = 5.ToString();
				Showtime_20 = 5;
			}
			else if (Convert.ToInt16(Timebox_20.Text) > 60)
			{
				Timebox_20.Text = 60.ToString();
				Showtime_20 = 60;
			}
			else
			{
				Showtime_20 = Convert.ToInt16(Timebox_20.Text);
			}
		}

		private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
		{
			Caret_20.Visibility = Visibility.Visible;
		}

		private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
		{
			MoveCustomCaret_20();
		}

		/// <summary>
		/// Same positioning as MoveCustomCaret_30, applied to Caret_20.
		/// </summary>
		private void MoveCustomCaret_20()
		{
			Point location = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;
			if (!double.IsInfinity(location.X))
			{
				Canvas.SetLeft(Caret_20, location.X);
			}
			if (!double.IsInfinity(location.Y))
			{
				Canvas.SetTop(Caret_20, location.Y);
			}
		}

		/// <summary>
		/// Same check and 5..60 clamp as Timebox_30_LostFocus, applied to Timebox_10 and
		/// Showtime_10.
		/// </summary>
		private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
		{
			Caret_10.Visibility = Visibility.Collapsed;
			if (string.IsNullOrEmpty(Timebox_10.Text))
			{
				Timebox_10.Text = Showtime_10.ToString();
				return;
			}
			if (!short.TryParse(Timebox_10.Text, out short _) && Timebox_10.Text.All(char.IsDigit))
			{
				Timebox_10.Text = 60.ToString();
				Showtime_10 = 60;
				return;
			}
			if (Convert.ToInt16(Timebox_10.Text) < 5)
			{
				Timebox_10.Text = 5.ToString();
				Showtime_10 = 5;
			}
			else if (Convert.ToInt16(Timebox_10.Text) > 60)
			{
				Timebox_10.Text = 60.ToString();
				Showtime_10 = 60;
			}
			else
			{
				Showtime_10 = Convert.ToInt16(Timebox_10.Text);
			}
		}

		private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
		{
			Caret_10.Visibility = Visibility.Visible;
		}

		private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
		{
			MoveCustomCaret_10();
		}

		/// <summary>
		/// Same positioning as MoveCustomCaret_30, applied to Caret_10.
		/// </summary>
		private void MoveCustomCaret_10()
		{
			Point location = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;
			if (!double.IsInfinity(location.X))
			{
				Canvas.SetLeft(Caret_10, location.X);
			}
			if (!double.IsInfinity(location.Y))
			{
				Canvas.SetTop(Caret_10, location.Y);
			}
		}

		/// <summary>
		/// Shows only the power panel and hides the button, sensor and macro parts; the duplicate
		/// collapse lines have no further effect.
		/// </summary>
		private void RadioButton_Power_Checked(object sender, RoutedEventArgs e)
		{
			Canvas_Button.Visibility = Visibility.Collapsed;
			Canvas_Sensor.Visibility = Visibility.Collapsed;
			Canvas_POWER.Visibility = Visibility.Visible;
			MacroModule.Visibility = Visibility.Collapsed;
			CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
			Canvas_Button.Visibility = Visibility.Collapsed;
			Canvas_MacroSetting.Visibility = Visibility.Collapsed;
			Macro_Apply.Visibility = Visibility.Collapsed;
			Canvas_Sensor.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Shows the loading overlay and disables the content, then runs ApplyPower on a new
		/// thread. A previous run that is still alive is aborted first, so only the latest apply
		/// finishes and restores the UI.
		/// </summary>
		private void POWER_Apply_Click(object sender, RoutedEventArgs e)
		{
			DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
			Canvas_PopContent.IsEnabled = false;
			if (Thread_Power == null)
			{
				Thread_Power = new Thread(ApplyPower);
				Thread_Power.Start();
			}
			else
			{
				if (Thread_Power.IsAlive)
				{
					Thread_Power.Abort();
				}
				Thread_Power = new Thread(ApplyPower);
				Thread_Power.Start();
			}
			// Visibility on the right is this control's own Visibility property, so each popup is
			// closed and its Tag reset to "1" when its visibility equals the control's.
			if (OSD_Alert_Message != null && OSD_Alert_Message.Visibility == Visibility)
			{
				OSD_Alert_Message.Visibility = Visibility.Collapsed;
				Button_OSDAlertSetting.Tag = "1";
			}
			if (OSDOpacity_Popup != null && OSDOpacity_Popup.Visibility == Visibility)
			{
				OSDOpacity_Popup.Visibility = Visibility.Collapsed;
				Button_OSDOpacitySetting.Tag = "1";
			}
		}

		/// <summary>
		/// Runs on the worker thread started by POWER_Apply_Click. It reads the checkbox through
		/// the dispatcher because WPF controls can only be read on the UI thread. It then sends the
		/// LED sleep flag, saves the low-battery OSD settings, waits one second and re-enables the
		/// UI.
		/// </summary>
		private void ApplyPower()
		{
			try
			{
				bool typecheck = false;
				base.Dispatcher.Invoke(delegate
				{
					typecheck = DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM41Wireless;
				});
				bool LEDSleepModeCheck = false;
				base.Dispatcher.Invoke(delegate
				{
					// A null IsChecked matches neither branch, so LEDSleepModeCheck stays false
					// and sleep mode is sent as off.
					bool? isChecked = CheckBox_LEDSleepMode.IsChecked;
					if (isChecked == true)
					{
						LEDSleepModeCheck = true;
					}
					else
					{
						isChecked = CheckBox_LEDSleepMode.IsChecked;
						if (isChecked == false)
						{
							LEDSleepModeCheck = false;
						}
					}
				});
				if (LEDSleepModeCheck)
				{
					DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bLEDSleepMode = 1;
				}
				else if (!LEDSleepModeCheck)
				{
					DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bLEDSleepMode = 0;
				}
				DataCenter._MainWindow.ProgramLogMessagePrint("Set LED SleepMode");
				DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetLEDSleepMode();
				DataCenter._MainWindow.ProgramLogMessagePrint("LED SleepMode Finish");
				DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
				SaveLowBatteryOSD();
				DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
				Thread.Sleep(1000);
				base.Dispatcher.Invoke(delegate
				{
					DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
					Canvas_PopContent.IsEnabled = true;
				});
			}
			catch (Exception ex)
			{
				// An aborted run skips restoring the UI because the thread that replaced it will
				// do that. Every exception, including an abort, is still logged.
				if (!(ex is ThreadAbortException))
				{
					base.Dispatcher.Invoke(delegate
					{
						DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
						Canvas_PopContent.IsEnabled = true;
					});
				}
				DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyPower\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
			}
		}

		/// <summary>
		/// Fills the five DPI labels from DpiIndex × 100, so a stored 16 reads "1600", and moves
		/// the slider to the entry for the current DpiLevel. bFeedback is held true meanwhile so
		/// handlers that check it, such as ChangeProfile, send nothing to the device.
		/// </summary>
		private void UILoadDataFromProfile_DPI()
		{
			try
			{
				bFeedback = true;
				Textblock_DPI_1_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[0] * 100).ToString();
				Textblock_DPI_2_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[1] * 100).ToString();
				Textblock_DPI_3_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[2] * 100).ToString();
				Textblock_DPI_4_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[3] * 100).ToString();
				Textblock_DPI_5_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[4] * 100).ToString();
				byte Index_PCclient = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[(int)DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel];
				Slider_DPI_All_NEW.Value = Index_PCclient;
				bFeedback = false;
			}
			catch (Exception ex)
			{
				DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_DPI\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
			}
		}

		/// <summary>
		/// Despite its name, this sends a DPI level: the index goes through DpiLevel_temp and
		/// SetDpi, and is then copied into DpiLevel. DpiLevel therefore changes only if SetDpi
		/// returns without throwing. Nothing is sent while bFeedback or firstload is set.
		/// </summary>
		private void ChangeProfile(int index)
		{
			if (!bFeedback && !firstload)
			{
				DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
				DataCenter._MainWindow.ProgramLogMessagePrint("DPI Level Change : " + index);
				DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel_temp = (byte)index;
				DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SetDpi();
				DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel_temp;
				DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
			}
		}

		/// <summary>
		/// Highlights level 1, hides the separator next to it and selects DPI level index 0.
		/// </summary>
		private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
		{
			DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_12.Visibility = Visibility.Hidden;
			ChangeProfile(0);
		}

		/// <summary>
		/// Shows the separator between levels 1 and 2 again only when level 2 is not the newly
		/// checked one, because a checked neighbour keeps it hidden.
		/// </summary>
		private void RadioButton_DPI_1_Unchecked(object sender, RoutedEventArgs e)
		{
			DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			bool? isChecked = RadioButton_DPI_2.IsChecked;
			if (isChecked == false)
			{
				DPI_Line_12.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Hides both separators next to level 2 and selects DPI level index 1.
		/// </summary>
		private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
		{
			DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_12.Visibility = Visibility.Hidden;
			DPI_Line_23.Visibility = Visibility.Hidden;
			ChangeProfile(1);
		}
	}
}
