/*
 * Drives the power, on-screen-display and DPI parts of a mouse settings panel. It shows and hides
 * the OSD option controls, filters and clamps typed numbers, moves custom carets inside three time
 * boxes, and previews OSD opacity through _osd. Power settings go out on a worker thread held in
 * Thread_Power. That thread reads the LED sleep checkbox through the Dispatcher, writes it to
 * DataCenter._MainWindow.Device_Mouse_GM41W, saves the low battery OSD setting, and then unlocks
 * the UI that POWER_Apply_Click locked. DPI level buttons send a level through ChangeProfile,
 * which stays silent while bFeedback or firstload is set; UILoadDataFromProfile_DPI sets bFeedback
 * while it fills the controls from the device's DpiIndex bytes, which are kept in hundreds of DPI.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GongSolutions.Wpf.DragDrop;
using Newtonsoft.Json;
using static UC_Gaming_Gear.MainWindow;

#nullable disable

namespace UC_Gaming_Gear;

public partial class UC_GM41W_New : UserControl
{
	/// <summary>
	/// Hides both OSD setting buttons, their labels and both popups. The null checks matter because
	/// a checkbox's Unchecked can be raised while InitializeComponent is still building the tree,
	/// before later named elements have been assigned.
	/// </summary>
	private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
	{
		if (Textblock_OSDOpacitySetting != null)
		{
			Textblock_OSDOpacitySetting.Visibility = Visibility.Hidden;
		}
		if (Button_OSDOpacitySetting != null)
		{
			Button_OSDOpacitySetting.Visibility = Visibility.Hidden;
		}
		if (Textblock_OSDAlertSetting != null)
		{
			Textblock_OSDAlertSetting.Visibility = Visibility.Hidden;
		}
		if (Button_OSDAlertSetting != null)
		{
			Button_OSDAlertSetting.Visibility = Visibility.Hidden;
		}
		if (OSDOpacity_Popup != null)
		{
			OSDOpacity_Popup.Visibility = Visibility.Hidden;
		}
		if (OSD_Alert_Message != null)
		{
			OSD_Alert_Message.Visibility = Visibility.Hidden;
		}
	}

	/// <summary>
	/// Lets through Backspace, Left, Right and digits from the number pad or the top row. Every
	/// other key, including Delete, Tab and the period, is marked handled, so the TextBox never
	/// sees it.
	/// </summary>
	private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		TextBox textBox = sender as TextBox;
		if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
		{
			e.Handled = false;
			return;
		}
		if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
		{
			e.Handled = false;
			return;
		}
		// Top-row digits are refused when Shift alone is held, because they then type symbols. A
		// digit with Shift plus another modifier does not equal ModifierKeys.Shift and still
		// passes.
		if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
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
	/// Zeroes every element of ButtonData_Buffer and sets the device object's MacroIndex_temp back
	/// to 0.
	/// </summary>
	private void ClearButtonDataBuffer()
	{
		Array.Clear(ButtonData_Buffer, 0, ButtonData_Buffer.Length);
		DataCenter._MainWindow.Device_Mouse_GM41W.MacroIndex_temp = 0;
	}

	/// <summary>
	/// Tag holds the popup state as a string: "1" means the alert message is hidden and "2" means
	/// it is shown. Any tag other than "1" hides the message and resets the tag to "1".
	/// POWER_Apply_Click also writes "1" when it closes the message, so the next click opens it.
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
			OSD_Alert_Message.Visibility = Visibility.Hidden;
			Button_OSDAlertSetting.Tag = "1";
		}
	}

	/// <summary>
	/// Uses the same two-state Tag scheme as the alert button, toggling OSDOpacity_Popup instead.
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
			OSDOpacity_Popup.Visibility = Visibility.Hidden;
			Button_OSDOpacitySetting.Tag = "1";
		}
	}

	/// <summary>
	/// Converts a WPF BitmapImage into a GDI+ Bitmap by encoding it as BMP into a memory stream and
	/// reading that stream back.
	/// </summary>
	private Bitmap BitmapImagetoBitmap(BitmapImage bitmapImage)
	{
		using MemoryStream stream = new MemoryStream();
		new BmpBitmapEncoder
		{
			Frames = { BitmapFrame.Create(bitmapImage) }
		}.Save(stream);
		// A Bitmap built on a stream needs the stream for its whole life. The outer copy is made
		// before the using block disposes the stream, so the returned Bitmap does not depend on
		// it.
		return new Bitmap(new Bitmap(stream));
	}

	/// <summary>
	/// Setting Value to 20 here raises this handler again with 20 before the outer call carries on.
	/// The slider percent maps to an alpha byte of percent × 2.55, only at steps of 20: 20→51,
	/// 40→102, 60→153, 80→204 and 100→255. Any other value keeps the previous Transparent.
	/// </summary>
	private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
	{
		if (Slider_OSD_Opacity.Value < 20.0)
		{
			Slider_OSD_Opacity.Value = 20.0;
		}
		// A preview is shown only when an _osd exists and _ListDevice is empty. The preview uses a
		// red colour and image_M_OSD.
		if (_osd != null && _ListDevice.Count == 0)
		{
			_Color = System.Drawing.Color.Red;
			image = image_M_OSD;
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
			// Profilechange suppresses exactly one preview, because it is cleared at the end of
			// every call. A caller that sets it before a programmatic Value change hides only that
			// one OSD pop, while the opacity is still computed.
			if (!Profilechange)
			{
				_osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);
			}
		}
		Profilechange = false;
	}

	/// <summary>
	/// Wheel up (positive Delta) moves the selection one item toward the top, and wheel down moves
	/// it one item toward the bottom. The ends stop it: with 4 items at index 3, wheel down leaves
	/// 3. With no selection (-1), wheel down selects item 0 and wheel up does nothing. Marking the
	/// event handled stops the default wheel handling, so each notch moves one step.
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
	/// Uses the same bounded one-step wheel stepping as the polling rate list.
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

	private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
	{
		Caret_30.Visibility = Visibility.Hidden;
		// Empty text is restored from the stored Showtime_30; other values are clamped to 5..60.
		// Digit strings beyond the Int16 range are clamped to 60.
		if (string.IsNullOrEmpty(Timebox_30.Text))
		{
			// The box shows the last accepted value again, and Showtime_30 is left as it was.
			Timebox_30.Text = Showtime_30.ToString();
		}
		else if (!short.TryParse(Timebox_30.Text, out short _) && Timebox_30.Text.All(char.IsDigit))
		{
			Timebox_30.Text = "60";
			Showtime_30 = 60;
		}
		else if (Convert.ToInt16(Timebox_30.Text) < 5)
		{
			Timebox_30.Text = "5";
			Showtime_30 = 5;
		}
		else if (Convert.ToInt16(Timebox_30.Text) > 60)
		{
			Timebox_30.Text = "60";
			Showtime_30 = 60;
		}
		else
		{
			// Inside 5..60 the typed text stays as entered. For example, "007" stays in the box
			// while Showtime_30 becomes 7.
			Showtime_30 = Convert.ToInt16(Timebox_30.Text);
		}
	}

	/// <summary>
	/// The custom caret is visible only while the box has focus; LostFocus hides it again.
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
	/// Places Caret_30 on its Canvas at the top-left corner of the character cell at the TextBox's
	/// caret index.
	/// </summary>
	private void MoveCustomCaret_30()
	{
		TextBox timebox = Timebox_30;
		System.Windows.Point location = timebox.GetRectFromCharacterIndex(timebox.CaretIndex).Location;
		// GetRectFromCharacterIndex can return Rect.Empty, whose coordinates are infinite, for
		// example before layout has run. Infinite axes are skipped, so the caret keeps its last
		// position on that axis.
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
	/// Timebox_20 follows the same rules with Showtime_20. For example, "70000" overflows a short
	/// and becomes 60, "3" becomes 5, "45" stays and sets Showtime_20 to 45, and an empty box shows
	/// Showtime_20 again.
	/// </summary>
	private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
	{
		Caret_20.Visibility = Visibility.Hidden;
		if (string.IsNullOrEmpty(Timebox_20.Text))
		{
			Timebox_20.Text = Showtime_20.ToString();
		}
		else if (!short.TryParse(Timebox_20.Text, out short _) && Timebox_20.Text.All(char.IsDigit))
		{
			Timebox_20.Text = "60";
			Showtime_20 = 60;
		}
		else if (Convert.ToInt16(Timebox_20.Text) < 5)
		{
			Timebox_20.Text = "5";
			Showtime_20 = 5;
		}
		else if (Convert.ToInt16(Timebox_20.Text) > 60)
		{
			Timebox_20.Text = "60";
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
	/// Uses the same infinite-coordinate guard as MoveCustomCaret_30, for Caret_20.
	/// </summary>
	private void MoveCustomCaret_20()
	{
		TextBox timebox = Timebox_20;
		System.Windows.Point location = timebox.GetRectFromCharacterIndex(timebox.CaretIndex).Location;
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
	/// Timebox_10 clamps to 5..60 the same way, with Showtime_10 as the stored value and the
	/// fallback for an empty box.
	/// </summary>
	private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
	{
		Caret_10.Visibility = Visibility.Hidden;
		if (string.IsNullOrEmpty(Timebox_10.Text))
		{
			Timebox_10.Text = Showtime_10.ToString();
		}
		else if (!short.TryParse(Timebox_10.Text, out short _) && Timebox_10.Text.All(char.IsDigit))
		{
			Timebox_10.Text = "60";
			Showtime_10 = 60;
		}
		else if (Convert.ToInt16(Timebox_10.Text) < 5)
		{
			Timebox_10.Text = "5";
			Showtime_10 = 5;
		}
		else if (Convert.ToInt16(Timebox_10.Text) > 60)
		{
			Timebox_10.Text = "60";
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
	/// Uses the same infinite-coordinate guard as MoveCustomCaret_30, for Caret_10.
	/// </summary>
	private void MoveCustomCaret_10()
	{
		TextBox timebox = Timebox_10;
		System.Windows.Point location = timebox.GetRectFromCharacterIndex(timebox.CaretIndex).Location;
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
	/// Shows only the power canvas and hides the button, sensor and macro panels, including the
	/// macro record checkbox and the macro apply button.
	/// </summary>
	private void RadioButton_Power_Checked(object sender, RoutedEventArgs e)
	{
		Canvas_Button.Visibility = Visibility.Hidden;
		Canvas_Sensor.Visibility = Visibility.Hidden;
		Canvas_POWER.Visibility = Visibility.Visible;
		MacroModule.Visibility = Visibility.Hidden;
		CheckBox_MacroRecord.Visibility = Visibility.Hidden;
		Canvas_Button.Visibility = Visibility.Hidden;
		Canvas_MacroSetting.Visibility = Visibility.Hidden;
		Macro_Apply.Visibility = Visibility.Hidden;
		Canvas_Sensor.Visibility = Visibility.Hidden;
	}

	/// <summary>
	/// Shows the main window's loading popup and disables Canvas_PopContent. ApplyPower undoes both
	/// through the Dispatcher when it finishes, or when it fails for any reason other than an
	/// abort.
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
			// An earlier apply that is still running is aborted, so only one thread writes power
			// settings at a time. Its catch sees the ThreadAbortException and leaves unlocking the
			// UI to the new thread.
			if (Thread_Power.IsAlive)
			{
				Thread_Power.Abort();
			}
			Thread_Power = new Thread(ApplyPower);
			Thread_Power.Start();
		}
		// Comparing with the control's own Visibility closes a popup only when both are Visible,
		// that is, when the popup is open while this control is shown. The Tag goes back to "1" so
		// the next button click opens it again.
		if (OSD_Alert_Message != null && OSD_Alert_Message.Visibility == base.Visibility)
		{
			OSD_Alert_Message.Visibility = Visibility.Hidden;
			Button_OSDAlertSetting.Tag = "1";
		}
		if (OSDOpacity_Popup != null && OSDOpacity_Popup.Visibility == base.Visibility)
		{
			OSDOpacity_Popup.Visibility = Visibility.Hidden;
			Button_OSDOpacitySetting.Tag = "1";
		}
	}

	/// <summary>
	/// Runs on Thread_Power. Every read of a WPF control goes through Dispatcher.Invoke, because
	/// those objects belong to the UI thread, while the device calls run directly on this thread.
	/// </summary>
	private void ApplyPower()
	{
		try
		{
			bool typecheck = false;
			this.Dispatcher.Invoke((Action)delegate
			{
				typecheck = DataCenter._MainWindow.MouseType == EnumMouseType.GM41Wireless;
			});
			bool LEDSleepModeCheck = false;
			this.Dispatcher.Invoke((Action)delegate
			{
				// An indeterminate (null) checkbox leaves LEDSleepModeCheck false, so it is sent
				// as 0.
				bool? isChecked = CheckBox_LEDSleepMode.IsChecked;
				if (isChecked.GetValueOrDefault())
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
				DataCenter._MainWindow.Device_Mouse_GM41W.bLEDSleepMode = 1;
			}
			else if (!LEDSleepModeCheck)
			{
				DataCenter._MainWindow.Device_Mouse_GM41W.bLEDSleepMode = 0;
			}
			// The LED sleep mode is written first, and then SaveLowBatteryOSD runs. A throw in
			// either one skips the rest and goes to the catch.
			DataCenter._MainWindow.ProgramLogMessagePrint("Set LED SleepMode");
			DataCenter._MainWindow.Device_Mouse_GM41W.SetLEDSleepMode();
			DataCenter._MainWindow.ProgramLogMessagePrint("LED SleepMode Finish");
			DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
			SaveLowBatteryOSD();
			DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
			// The one-second pause keeps the loading popup up after the writes before the UI is
			// unlocked.
			Thread.Sleep(1000);
			this.Dispatcher.Invoke((Action)delegate
			{
				DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
				Canvas_PopContent.IsEnabled = true;
			});
		}
		catch (Exception ex)
		{
			// On failure the loading popup is hidden and Canvas_PopContent re-enabled, unless a
			// newer apply aborted this one.
			if (!(ex is ThreadAbortException))
			{
				this.Dispatcher.Invoke((Action)delegate
				{
					DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
					Canvas_PopContent.IsEnabled = true;
				});
			}
			// The error is logged in every failure case, aborts included.
			DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyPower\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
		}
	}

	/// <summary>
	/// Each DpiIndex byte is a DPI value in hundreds, so a stored 16 is shown as "1600". The slider
	/// takes the raw byte of the active level DpiLevel, and its ValueChanged handler turns that
	/// into the text box value. bFeedback is held true while the controls are filled, so
	/// ChangeProfile ignores anything raised meanwhile.
	/// </summary>
	private void UILoadDataFromProfile_DPI()
	{
		try
		{
			bFeedback = true;
			Textblock_DPI_1_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[0] * 100).ToString();
			Textblock_DPI_2_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[1] * 100).ToString();
			Textblock_DPI_3_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[2] * 100).ToString();
			Textblock_DPI_4_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[3] * 100).ToString();
			Textblock_DPI_5_ALL.Text = (DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[4] * 100).ToString();
			byte value = DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel];
			Slider_DPI_All_NEW.Value = value;
			bFeedback = false;
		}
		catch (Exception ex)
		{
			DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_DPI\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
		}
	}

	/// <summary>
	/// index is the zero-based level, 0..4, passed by the five radio buttons. DpiLevel_temp carries
	/// the requested level into SetDpi, and DpiLevel is updated only after SetDpi returns, so a
	/// write that throws leaves the stored level unchanged.
	/// </summary>
	private void ChangeProfile(int index)
	{
		if (!bFeedback && !firstload)
		{
			DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
			DataCenter._MainWindow.ProgramLogMessagePrint("DPI Level Change : " + index);
			DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel_temp = (byte)index;
			DataCenter._MainWindow.Device_Mouse_GM41W.SetDpi();
			DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel = DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel_temp;
			DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
		}
	}

	/// <summary>
	/// Checking a level paints its background with the pressed brush and collapses the connector
	/// lines to its neighbours; DPI_Line_12 lies between levels 1 and 2, and so on. Only checking
	/// sends the level to the device.
	/// </summary>
	private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
	{
		DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_12.Visibility = Visibility.Collapsed;
		ChangeProfile(0);
	}

	/// <summary>
	/// Unchecking restores the normal brush and shows a connector line again only if the button at
	/// its other end is unchecked. As a result, a line stays hidden beside whichever level is
	/// selected.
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
	/// Middle levels touch two lines, while levels 1 and 5 touch one each.
	/// </summary>
	private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
	{
		DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_12.Visibility = Visibility.Collapsed;
		DPI_Line_23.Visibility = Visibility.Collapsed;
		ChangeProfile(1);
	}

	private void RadioButton_DPI_2_Unchecked(object sender, RoutedEventArgs e)
	{
		DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
		bool? isChecked = RadioButton_DPI_1.IsChecked;
		if (isChecked == false)
		{
			DPI_Line_12.Visibility = Visibility.Visible;
		}
		isChecked = RadioButton_DPI_3.IsChecked;
		if (isChecked == false)
		{
			DPI_Line_23.Visibility = Visibility.Visible;
		}
	}

	private void RadioButton_DPI_3_Checked(object sender, RoutedEventArgs e)
	{
		DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_23.Visibility = Visibility.Collapsed;
		DPI_Line_34.Visibility = Visibility.Collapsed;
		ChangeProfile(2);
	}

	private void RadioButton_DPI_3_Unchecked(object sender, RoutedEventArgs e)
	{
		DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
		bool? isChecked = RadioButton_DPI_2.IsChecked;
		if (isChecked == false)
		{
			DPI_Line_23.Visibility = Visibility.Visible;
		}
		isChecked = RadioButton_DPI_4.IsChecked;
		if (isChecked == false)
		{
			DPI_Line_34.Visibility = Visibility.Visible;
		}
	}

	private void RadioButton_DPI_4_Checked(object sender, RoutedEventArgs e)
	{
		DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_34.Visibility = Visibility.Collapsed;
		DPI_Line_45.Visibility = Visibility.Collapsed;
		ChangeProfile(3);
	}

	private void RadioButton_DPI_4_Unchecked(object sender, RoutedEventArgs e)
	{
		DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
		bool? isChecked = RadioButton_DPI_3.IsChecked;
		if (isChecked == false)
		{
			DPI_Line_34.Visibility = Visibility.Visible;
		}
		isChecked = RadioButton_DPI_5.IsChecked;
		if (isChecked == false)
		{
			DPI_Line_45.Visibility = Visibility.Visible;
		}
	}

	private void RadioButton_DPI_5_Checked(object sender, RoutedEventArgs e)
	{
		DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_45.Visibility = Visibility.Collapsed;
		ChangeProfile(4);
	}

	private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
	{
		DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
		bool? isChecked = RadioButton_DPI_4.IsChecked;
		if (isChecked == false)
		{
			DPI_Line_45.Visibility = Visibility.Visible;
		}
	}

	/// <summary>
	/// Hovering gives the same look as checking but sends nothing to the device.
	/// </summary>
	private void RadioButton_DPI_5_MouseEnter(object sender, MouseEventArgs e)
	{
		DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_45.Visibility = Visibility.Collapsed;
	}

	private void RadioButton_DPI_4_MouseEnter(object sender, MouseEventArgs e)
	{
		DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_45.Visibility = Visibility.Collapsed;
		DPI_Line_34.Visibility = Visibility.Collapsed;
	}

	private void RadioButton_DPI_3_MouseEnter(object sender, MouseEventArgs e)
	{
		DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_34.Visibility = Visibility.Collapsed;
		DPI_Line_23.Visibility = Visibility.Collapsed;
	}

	private void RadioButton_DPI_2_MouseEnter(object sender, MouseEventArgs e)
	{
		DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_23.Visibility = Visibility.Collapsed;
		DPI_Line_12.Visibility = Visibility.Collapsed;
	}

	private void RadioButton_DPI_1_MouseEnter(object sender, MouseEventArgs e)
	{
		DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
		DPI_Line_12.Visibility = Visibility.Collapsed;
	}

	/// <summary>
	/// Leaving restores a button only while it is unchecked. A line reappears only when the
	/// neighbour at its other end is neither checked nor under the mouse, so moving straight to the
	/// next button keeps their shared line hidden.
	/// </summary>
	private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
	{
		bool? isChecked = RadioButton_DPI_1.IsChecked;
		if (isChecked == false)
		{
			DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			isChecked = RadioButton_DPI_2.IsChecked;
			if (isChecked == false && !RadioButton_DPI_2.IsMouseOver)
			{
				DPI_Line_12.Visibility = Visibility.Visible;
			}
		}
	}

	private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
	{
		bool? isChecked = RadioButton_DPI_2.IsChecked;
		if (isChecked == false)
		{
			DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			isChecked = RadioButton_DPI_1.IsChecked;
			if (isChecked == false && !RadioButton_DPI_1.IsMouseOver)
			{
				DPI_Line_12.Visibility = Visibility.Visible;
			}
			isChecked = RadioButton_DPI_3.IsChecked;
			if (isChecked == false && !RadioButton_DPI_3.IsMouseOver)
			{
				DPI_Line_23.Visibility = Visibility.Visible;
			}
		}
	}

	private void RadioButton_DPI_3_MouseLeave(object sender, MouseEventArgs e)
	{
		bool? isChecked = RadioButton_DPI_3.IsChecked;
		if (isChecked == false)
		{
			DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			isChecked = RadioButton_DPI_2.IsChecked;
			if (isChecked == false && !RadioButton_DPI_2.IsMouseOver)
			{
				DPI_Line_23.Visibility = Visibility.Visible;
			}
			isChecked = RadioButton_DPI_4.IsChecked;
			if (isChecked == false && !RadioButton_DPI_4.IsMouseOver)
			{
				DPI_Line_34.Visibility = Visibility.Visible;
			}
		}
	}

	private void RadioButton_DPI_4_MouseLeave(object sender, MouseEventArgs e)
	{
		bool? isChecked = RadioButton_DPI_4.IsChecked;
		if (isChecked == false)
		{
			DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			isChecked = RadioButton_DPI_3.IsChecked;
			if (isChecked == false && !RadioButton_DPI_3.IsMouseOver)
			{
				DPI_Line_34.Visibility = Visibility.Visible;
			}
			isChecked = RadioButton_DPI_5.IsChecked;
			if (isChecked == false && !RadioButton_DPI_5.IsMouseOver)
			{
				DPI_Line_45.Visibility = Visibility.Visible;
			}
		}
	}

	private void RadioButton_DPI_5_MouseLeave(object sender, MouseEventArgs e)
	{
		bool? isChecked = RadioButton_DPI_5.IsChecked;
		if (isChecked == false)
		{
			DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			isChecked = RadioButton_DPI_4.IsChecked;
			if (isChecked == false && !RadioButton_DPI_4.IsMouseOver)
			{
				DPI_Line_45.Visibility = Visibility.Visible;
			}
		}
	}

	/// <summary>
	/// ValueChanged can fire while the XAML is still loading, before DPI_All_SliderValue is
	/// assigned, which is why the null test is there. The slider works in hundreds, so a value of
	/// 16 shows as "1600".
	/// </summary>
	private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
	{
		if (DPI_All_SliderValue != null)
		{
			DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100.0).ToString();
		}
	}

	private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
	{
	}

	/// <summary>
	/// Only Enter commits the text, and an empty box is refilled from the slider.
	/// </summary>
	private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Return)
		{
			e.Handled = true;
			if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
			{
				DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100.0).ToString();
			}
			else
			{
				// A digit string too large for an int is clamped to 19000 like any value above it;
				// other text, which only a paste can bring past PreviewTextInput, takes the slider
				// value.
				if (!int.TryParse(DPI_All_SliderValue.Text, out int dpi) || dpi > 19000)
				{
					DPI_All_SliderValue.Text = DPI_All_SliderValue.Text.All(char.IsDigit) ? "19000" : (Slider_DPI_All_NEW.Value * 100.0).ToString();
				}
				// Values under 100 become 100. For example, "50" becomes "100" with slider 1, and
				// "0000" also becomes "100".
				if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
				{
					DPI_All_SliderValue.Text = "100";
				}
			}
			// Integer division drops the last two digits, so "12345" sets the slider to 123. The
			// text then reads "12300" only if that changes the slider value, because ValueChanged
			// does not fire otherwise.
			Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
		}
	}

	/// <summary>
	/// Rejects any text input that contains a non-digit, so typed characters are limited to 0–9.
	/// </summary>
	private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
	{
		e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
	}
}
