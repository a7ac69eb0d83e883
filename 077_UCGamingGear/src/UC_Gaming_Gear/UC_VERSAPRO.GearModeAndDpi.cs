/*
 * Handles the gear-mode toggle buttons, the five DPI-level radio buttons with their hover styling,
 * the DPI text box linked to Slider_DPI_All_NEW, and the power-settings apply action. Gear-mode
 * and DPI handlers write into the MouseData entry picked by the current Profile of
 * DataCenter._MainWindow.Device_Mouse_VERSAPROW, so each change lands in whichever profile is
 * active at that moment. A DPI change is sent to the device from a Task. Power settings are
 * applied on a separate Thread that reads UI state through the Dispatcher and hides a loading
 * overlay when it finishes. The text box and the slider stay in step at 100 text units per slider
 * unit.
 */
using HidSharp;
using HidSharp.Reports;
using HidSharp.Reports.Encodings;
using HidSharp.Utility;
using Microsoft.Win32;
using System;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using UC_Gaming_Gear.Properties;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSAPRO : UserControl
    {
		/// <summary>
		/// Hovering a gear-mode button gives its underline the focus colour. The matching
		/// MouseLeave handler puts the normal colour back only while the button is unchecked, so
		/// the selected mode keeps its highlight after the pointer leaves.
		/// </summary>
		private void UI_GearMode_Mode1_Button_MouseEnter(object sender, MouseEventArgs e)
		{
			UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
		}

		private void UI_GearMode_Mode1_Button_MouseLeave(object sender, MouseEventArgs e)
		{
			if (UI_GearMode_Mode1_Button.IsChecked == false)
			{
				UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			}
		}

		private void UI_GearMode_Mode2_Button_MouseEnter(object sender, MouseEventArgs e)
		{
			UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
		}

		private void UI_GearMode_Mode2_Button_MouseLeave(object sender, MouseEventArgs e)
		{
			if (UI_GearMode_Mode2_Button.IsChecked == false)
			{
				UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			}
		}

		private void UI_GearMode_Mode3_Button_MouseEnter(object sender, MouseEventArgs e)
		{
			UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
		}

		private void UI_GearMode_Mode3_Button_MouseLeave(object sender, MouseEventArgs e)
		{
			if (UI_GearMode_Mode3_Button.IsChecked == false)
			{
				UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			}
		}

		/// <summary>
		/// Selecting gear mode 1 drives the slider, clears the other two modes, applies the focus
		/// styling and records the mode in the active profile.
		/// </summary>
		private void UI_GearMode_Mode1_Button_Checked(object sender, RoutedEventArgs e)
		{
			// The slider runs opposite to the mode number: mode 1 sets it to 3, mode 2 to 2 and
			// mode 3 to 1.
			Slider_GearMode.Value = 3.0;
			// Disabling the checked button stops a second click from unchecking it. A mode
			// therefore leaves the selected state only when another mode's Checked handler clears
			// it.
			UI_GearMode_Mode1_Button.IsEnabled = false;
			// Setting IsChecked to false on a checked sibling raises its Unchecked handler, which
			// re-enables that button and restores its normal styling.
			UI_GearMode_Mode2_Button.IsChecked = false;
			UI_GearMode_Mode3_Button.IsChecked = false;
			GearMode_Image_GearMode1.Visibility = Visibility.Visible;
			UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
			UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
			UI_GearI_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
			GearMode_Text_GearMode1.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode1");
			// Only GearMode_Temp changes here. Nothing in these handlers sends the gear mode to
			// the device.
			DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode_Temp = 1;
		}

		private void UI_GearMode_Mode2_Button_Checked(object sender, RoutedEventArgs e)
		{
			Slider_GearMode.Value = 2.0;
			UI_GearMode_Mode2_Button.IsEnabled = false;
			UI_GearMode_Mode1_Button.IsChecked = false;
			UI_GearMode_Mode3_Button.IsChecked = false;
			GearMode_Image_GearMode2.Visibility = Visibility.Visible;
			UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
			UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
			UI_GearII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
			GearMode_Text_GearMode2.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode2");
			DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode_Temp = 2;
		}

		private void UI_GearMode_Mode3_Button_Checked(object sender, RoutedEventArgs e)
		{
			Slider_GearMode.Value = 1.0;
			UI_GearMode_Mode3_Button.IsEnabled = false;
			UI_GearMode_Mode2_Button.IsChecked = false;
			UI_GearMode_Mode1_Button.IsChecked = false;
			GearMode_Image_GearMode3.Visibility = Visibility.Visible;
			UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
			UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
			UI_GearIII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
			GearMode_Text_GearMode3.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode3");
			DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode_Temp = 3;
		}

		/// <summary>
		/// Reverses the Checked styling: re-enables the button, hides its image and returns the
		/// line, button, instructions and text to their regular brushes.
		/// </summary>
		private void UI_GearMode_Mode1_Button_Unchecked(object sender, RoutedEventArgs e)
		{
			UI_GearMode_Mode1_Button.IsEnabled = true;
			GearMode_Image_GearMode1.Visibility = Visibility.Collapsed;
			UI_GearMode_Mode1_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			UI_GearI_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			GearMode_Text_GearMode1.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");
		}

		private void UI_GearMode_Mode2_Button_Unchecked(object sender, RoutedEventArgs e)
		{
			UI_GearMode_Mode2_Button.IsEnabled = true;
			GearMode_Image_GearMode2.Visibility = Visibility.Collapsed;
			UI_GearMode_Mode2_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			UI_GearII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			GearMode_Text_GearMode2.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");
		}

		private void UI_GearMode_Mode3_Button_Unchecked(object sender, RoutedEventArgs e)
		{
			UI_GearMode_Mode3_Button.IsEnabled = true;
			GearMode_Image_GearMode3.Visibility = Visibility.Collapsed;
			UI_GearMode_Mode3_Line.Background = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			UI_GearIII_instructions.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
			GearMode_Text_GearMode3.Foreground = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_Text_Regular");
		}
		/// <summary>
		/// Shows the main window's loading overlay and disables Canvas_PopContent before work
		/// starts. ApplyPower re-enables both when it ends.
		/// </summary>
		private void POWER_Apply_Click(object sender, RoutedEventArgs e)
		{
			DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
			Canvas_PopContent.IsEnabled = false;
			if (Thread_Power == null)
			{
				Thread_Power = new Thread(ApplyPower);
				Thread_Power.Start();
				return;
			}
			// A previous apply still running is aborted before a new thread starts. Its catch
			// block skips the UI restore on ThreadAbortException, so the new thread alone hides
			// the overlay.
			if (Thread_Power.IsAlive)
			{
				Thread_Power.Abort();
			}
			Thread_Power = new Thread(ApplyPower);
			Thread_Power.Start();
		}

		/// <summary>
		/// Runs on the worker thread started by POWER_Apply_Click. UI objects and MainWindow state
		/// are read only inside Dispatcher.Invoke; the device calls run on the worker thread
		/// itself.
		/// </summary>
		private void ApplyPower()
		{
			try
			{
				bool typecheck = false;
				Dispatcher.Invoke(delegate
				{
					// The LED sleep-mode step applies only when MouseType is
					// VERSAPRO_WIRELESS_Dongle. Other types skip straight to the low-battery OSD
					// save.
					typecheck = DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle;
				});
				if (typecheck)
				{
					bool LEDSleepModeCheck = false;
					Dispatcher.Invoke(delegate
					{
						// IsChecked is a nullable bool. If it is null, neither branch runs and
						// LEDSleepModeCheck stays false, so the profile gets 0.
						if (CheckBox_LEDSleepMode.IsChecked == true)
						{
							LEDSleepModeCheck = true;
						}
						else if (CheckBox_LEDSleepMode.IsChecked == false)
						{
							LEDSleepModeCheck = false;
						}
					});
					if (LEDSleepModeCheck)
					{
						DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].LEDSleepMode = 1;
					}
					else if (!LEDSleepModeCheck)
					{
						DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].LEDSleepMode = 0;
					}
					DataCenter._MainWindow.ProgramLogMessagePrint("Set LED SleepMode");
					// The value just stored in the active profile is sent to the device, and Save
					// runs afterwards so the device call uses the updated setting.
					DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetLEDSleepMode(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].LEDSleepMode);
					DataCenter._MainWindow.ProgramLogMessagePrint("LED SleepMode Finish");
					DataCenter._MainWindow.ProgramLogMessagePrint("Save current settings");
					DataCenter._MainWindow.Device_Mouse_VERSAPROW.Save();
				}
				// SaveLowBatteryOSD runs for every mouse type, whether or not the LED step ran.
				DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
				SaveLowBatteryOSD();
				DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
				// The overlay stays up for one more second after the work ends, then the UI is
				// restored on the dispatcher thread.
				Thread.Sleep(1000);
				Dispatcher.Invoke(delegate
				{
					DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
					Canvas_PopContent.IsEnabled = true;
				});
			}
			catch (Exception ex)
			{
				// On failure the overlay is hidden and Canvas_PopContent re-enabled, unless a newer
				// apply aborted this one.
				if (!(ex is ThreadAbortException))
				{
					Dispatcher.Invoke(delegate
					{
						DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
						Canvas_PopContent.IsEnabled = true;
					});
				}
				DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyPower\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
			}
		}

		/// <summary>
		/// Applies a zero-based DPI level, 0 to 4, from the radio buttons to the active profile and
		/// the device, then refreshes the DPI UI and requests a device sync.
		/// </summary>
		private void ChangeProfile(int index)
		{
			// Returns with no change while bFeedback or firstload is set, so the radio buttons can
			// be checked from code without the device being written again.
			if (bFeedback || firstload)
			{
				return;
			}
			DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
			DataCenter._MainWindow.ProgramLogMessagePrint("DPI Level Change : " + index);
			// The index is cast to byte. Values 0 to 4 from the radio buttons fit without loss.
			DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_temp = (byte)index;
			DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_cur = (byte)index;
			// The device sequence runs in this order inside one Task: enable remote control, set
			// the level, save, disable remote control. The task is not awaited, so the lines below
			// run at once, possibly before the device write completes.
			Task.Run(delegate
			{
				DataCenter._MainWindow.Device_Mouse_VERSAPROW.EnableRemoteControl();
				DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetDPILevel();
				DataCenter._MainWindow.Device_Mouse_VERSAPROW.Save();
				DataCenter._MainWindow.Device_Mouse_VERSAPROW.DisableRemoteControl();
			});
			// UILoadDataFromProfile_DPI runs before DPILevel is copied from DPILevel_temp, so it
			// sees the old DPILevel together with the new _temp and _cur values.
			UILoadDataFromProfile_DPI();
			DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_temp;
			// Only the two wireless types request a device sync. Each passes its own identifier
			// string, and any other type skips the sync.
			MainWindow.EnumMouseType mouseType = DataCenter._MainWindow.MouseType;
			if (mouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse)
			{
				DataCenter._MainWindow.SetDeviceSync("B231");
			}
			else if (mouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
			{
				DataCenter._MainWindow.SetDeviceSync("1FC6");
			}
			DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
		}

		/// <summary>
		/// Each DPI button has a background panel, with separator lines between neighbours:
		/// DPI_Line_12 sits between buttons 1 and 2, and so on. A line is hidden while either
		/// neighbour is highlighted. Checking button n calls ChangeProfile(n - 1), so button 1
		/// selects level 0.
		/// </summary>
		private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
		{
			DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_12.Visibility = Visibility.Hidden;
			ChangeProfile(0);
		}

		/// <summary>
		/// On uncheck, a separator comes back only if the button on its other side is not checked.
		/// Example: unchecking button 1 while button 2 is checked leaves DPI_Line_12 hidden.
		/// </summary>
		private void RadioButton_DPI_1_Unchecked(object sender, RoutedEventArgs e)
		{
			DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			if (RadioButton_DPI_2.IsChecked == false)
			{
				DPI_Line_12.Visibility = Visibility.Visible;
			}
		}

		private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
		{
			DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_12.Visibility = Visibility.Hidden;
			DPI_Line_23.Visibility = Visibility.Hidden;
			ChangeProfile(1);
		}

		private void RadioButton_DPI_2_Unchecked(object sender, RoutedEventArgs e)
		{
			DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			if (RadioButton_DPI_1.IsChecked == false)
			{
				DPI_Line_12.Visibility = Visibility.Visible;
			}
			if (RadioButton_DPI_3.IsChecked == false)
			{
				DPI_Line_23.Visibility = Visibility.Visible;
			}
		}

		private void RadioButton_DPI_3_Checked(object sender, RoutedEventArgs e)
		{
			DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_23.Visibility = Visibility.Hidden;
			DPI_Line_34.Visibility = Visibility.Hidden;
			ChangeProfile(2);
		}

		private void RadioButton_DPI_3_Unchecked(object sender, RoutedEventArgs e)
		{
			DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			if (RadioButton_DPI_2.IsChecked == false)
			{
				DPI_Line_23.Visibility = Visibility.Visible;
			}
			if (RadioButton_DPI_4.IsChecked == false)
			{
				DPI_Line_34.Visibility = Visibility.Visible;
			}
		}

		private void RadioButton_DPI_4_Checked(object sender, RoutedEventArgs e)
		{
			DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_34.Visibility = Visibility.Hidden;
			DPI_Line_45.Visibility = Visibility.Hidden;
			ChangeProfile(3);
		}

		private void RadioButton_DPI_4_Unchecked(object sender, RoutedEventArgs e)
		{
			DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			if (RadioButton_DPI_3.IsChecked == false)
			{
				DPI_Line_34.Visibility = Visibility.Visible;
			}
			if (RadioButton_DPI_5.IsChecked == false)
			{
				DPI_Line_45.Visibility = Visibility.Visible;
			}
		}

		private void RadioButton_DPI_5_Checked(object sender, RoutedEventArgs e)
		{
			DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_45.Visibility = Visibility.Hidden;
			ChangeProfile(4);
		}

		private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
		{
			DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
			if (RadioButton_DPI_4.IsChecked == false)
			{
				DPI_Line_45.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Hover applies the same pressed background and hides the adjacent separators, whether or
		/// not the button is checked.
		/// </summary>
		private void RadioButton_DPI_5_MouseEnter(object sender, MouseEventArgs e)
		{
			DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_45.Visibility = Visibility.Hidden;
		}

		private void RadioButton_DPI_4_MouseEnter(object sender, MouseEventArgs e)
		{
			DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_45.Visibility = Visibility.Hidden;
			DPI_Line_34.Visibility = Visibility.Hidden;
		}

		private void RadioButton_DPI_3_MouseEnter(object sender, MouseEventArgs e)
		{
			DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_34.Visibility = Visibility.Hidden;
			DPI_Line_23.Visibility = Visibility.Hidden;
		}

		private void RadioButton_DPI_2_MouseEnter(object sender, MouseEventArgs e)
		{
			DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_23.Visibility = Visibility.Hidden;
			DPI_Line_12.Visibility = Visibility.Hidden;
		}

		private void RadioButton_DPI_1_MouseEnter(object sender, MouseEventArgs e)
		{
			DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
			DPI_Line_12.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Leaving a checked button changes nothing. For an unchecked one the background resets,
		/// and a separator returns only if the neighbour is neither checked nor under the pointer.
		/// This keeps the line hidden when the pointer moves straight onto the next button.
		/// </summary>
		private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
		{
			if (RadioButton_DPI_1.IsChecked == false)
			{
				DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
				if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
				{
					DPI_Line_12.Visibility = Visibility.Visible;
				}
			}
		}

		private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
		{
			if (RadioButton_DPI_2.IsChecked == false)
			{
				DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
				if (RadioButton_DPI_1.IsChecked == false && !RadioButton_DPI_1.IsMouseOver)
				{
					DPI_Line_12.Visibility = Visibility.Visible;
				}
				if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
				{
					DPI_Line_23.Visibility = Visibility.Visible;
				}
			}
		}

		private void RadioButton_DPI_3_MouseLeave(object sender, MouseEventArgs e)
		{
			if (RadioButton_DPI_3.IsChecked == false)
			{
				DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
				if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
				{
					DPI_Line_23.Visibility = Visibility.Visible;
				}
				if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
				{
					DPI_Line_34.Visibility = Visibility.Visible;
				}
			}
		}

		private void RadioButton_DPI_4_MouseLeave(object sender, MouseEventArgs e)
		{
			if (RadioButton_DPI_4.IsChecked == false)
			{
				DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
				if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
				{
					DPI_Line_34.Visibility = Visibility.Visible;
				}
				if (RadioButton_DPI_5.IsChecked == false && !RadioButton_DPI_5.IsMouseOver)
				{
					DPI_Line_45.Visibility = Visibility.Visible;
				}
			}
		}

		private void RadioButton_DPI_5_MouseLeave(object sender, MouseEventArgs e)
		{
			if (RadioButton_DPI_5.IsChecked == false)
			{
				DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
				if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
				{
					DPI_Line_45.Visibility = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Shows the slider value times 100 in the text box. Example: 12 becomes "1200".
		/// </summary>
		private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// The null check lets this handler run before the DPI_All_SliderValue field has been
			// assigned.
			if (DPI_All_SliderValue != null)
			{
				DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100.0).ToString();
			}
		}

		private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
		{
		}

		/// <summary>
		/// Enter commits the typed value to the slider. Marking the key handled keeps the TextBox
		/// from processing Return itself.
		/// </summary>
		private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				e.Handled = true;
				// Empty text, or text that is not a number in Int32 range (long or pasted input),
				// takes the current slider value.
				if (!int.TryParse(DPI_All_SliderValue.Text, out _))
				{
					DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100.0).ToString();
				}
				else
				{
					// Clamps typed values to 100..26000, the range the slider maps to at 1..260
					// after dividing by 100.
					if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
					{
						DPI_All_SliderValue.Text = "26000";
					}
					if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
					{
						DPI_All_SliderValue.Text = "100";
					}
				}
				// Integer division drops the last two digits. Example: "1250" gives 12, the slider
				// moves to 12 and its ValueChanged handler rewrites the text as "1200".
				Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
			}
		}

		/// <summary>
		/// Rejects any text composition that contains a non-digit character, so keyboard input
		/// cannot add signs, spaces or decimal points.
		/// </summary>
		private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex("[^0-9]+");
			e.Handled = regex.IsMatch(e.Text);
		}

		/// <summary>
		/// Places the Caret_DPI element at the text box's caret index, using coordinates from the
		/// box's own character layout.
		/// </summary>
		private void MoveCustomCaret_DPI()
		{
			Point location = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;
			// GetRectFromCharacterIndex can return Rect.Empty, whose location is positive
			// infinity, when the text layout is not ready. The caret then keeps its previous
			// position on that axis.
			if (!double.IsInfinity(location.X))
			{
				Canvas.SetLeft(Caret_DPI, location.X);
			}
			if (!double.IsInfinity(location.Y))
			{
				Canvas.SetTop(Caret_DPI, location.Y);
			}
		}

		private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
		{
			MoveCustomCaret_DPI();
		}

		/// <summary>
		/// The custom caret becomes visible on focus. Its position is then updated through
		/// SelectionChanged as the caret moves.
		/// </summary>
		private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
		{
			Caret_DPI.Visibility = Visibility.Visible;
		}
	}
}
