/*
 * Drives the button-remapping and sensor panels of a mouse settings control. It pulls button, DPI,
 * polling-rate and LED-sleep data through Device_Mouse_GM31_GM31W into the current profile's
 * MouseData entry, fills the combo boxes, labels and slider from it, and turns user picks into one
 * byte code per button. Button edits land only in ButtonData_Temp. They reach ButtonData and the
 * device when Apply runs ApplyButton on a worker thread, which first has CheckButtonL confirm on
 * the UI thread that some button still holds code 176. Device traffic is bracketed by a DPI-sync
 * LED command carrying a per-type code string and a closing one with an empty string.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UserControl = System.Windows.Controls.UserControl;

namespace UC_Gaming_Gear
{
	public partial class UC_GM31_GM31W_New : UserControl
	{
		/// <summary>
		/// On leaving the button-settings area, un-highlights the tracked radio button unless it is
		/// the checked one, then points radioButton, path and Line back at
		/// RadioButton_ButtonSetting1 and its entries in the two lookup dictionaries.
		/// </summary>
		private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
		{
			if (this.radioButton.IsChecked == false)
			{
				// Alpha 0 makes both fill and stroke fully transparent, hiding the hover shape,
				// while the line goes back to a fixed grey.
				this.path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, byte.MaxValue, byte.MaxValue, byte.MaxValue));
				this.path.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, byte.MaxValue, byte.MaxValue, byte.MaxValue));
				this.Line.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
			}
			// The tracking fields are reset even when the tracked button was checked, so the next
			// hover starts from the first button's entries.
			this.radioButton = this.RadioButton_ButtonSetting1;
			this.path = this.Dict_RadioToPath[this.radioButton];
			this.Line = this.Dict_RadioToLine[this.radioButton];
		}

		/// <summary>
		/// Reads every setting the panels show from the device into the current profile's MouseData
		/// entry; UILoadDataFromProfile is what then pushes those values into the controls.
		/// </summary>
		public void LoadDataFromDevice()
		{
			// Each mouse type sends the sync command with its own code string; any other type
			// sends nothing here, yet the closing empty-string sync at the end still runs.
			switch (DataCenter._MainWindow.MouseType)
			{
			case MainWindow.EnumMouseType.GM31:
				DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D31");
				break;
			case MainWindow.EnumMouseType.GM31W_Mouse:
				DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3B");
				break;
			case MainWindow.EnumMouseType.GM31W_Dongle:
				DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
				break;
			}
			// Gives the device 200 ms after the sync command before the first read.
			Thread.Sleep(200);
			DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetSensor();
			// Seeds the editable DPI table from the values just read, so slider edits in
			// ModifyDpiIndex_temp start from device data.
			DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData;
			// The chained assignment sets DPILevel_temp and DPILevel both to DPILevel_cur.
			DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel = (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur);
			DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetButtonData();
			// The macro list is built only when MacroData is empty, so later loads keep the list
			// already held.
			if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData.Count == 0)
			{
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroDataToList();
			}
			DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetLEDSleepMode();
			// For the dongle type the polling rate is read, then written back with the profile's
			// value between a dongle disconnect and reconnect, with remote control flagged off and
			// then enabled first; other types only read it.
			if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
			{
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetPollingRate(false);
				Thread.Sleep(10);
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDongleDisConnect();
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Remotecontrol = false;
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, true);
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDongleConnect();
			}
			else
			{
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetPollingRate(false);
			}
			// The empty code string closes the sync opened at the top of the method.
			DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
		}

		/// <summary>
		/// Fills the controls from the current profile after LoadDataFromDevice or a profile
		/// switch; button labels come first, then polling rate, lift, LED sleep, angle snap and the
		/// DPI stage and values.
		/// </summary>
		public void UILoadDataFromProfile()
		{
			this.UIButtonStringChange();
			// The polling-rate value is treated as a power of two and its base-2 log is the list
			// index, e.g. 8 gives index 3 and 1 gives index 0. The byte cast drops any fraction.
			this.ComboBox_PollingRateSwitch.SelectedIndex = (int)(byte)Math.Log((double)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].PollingRate, 2.0);
			// Lift values 2 and 4 both select the first lift entry; every other value selects the
			// second.
			if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift == 4 || DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Lift == 2)
			{
				this.ComboBox_LiftSwitch.SelectedIndex = 0;
			}
			else
			{
				this.ComboBox_LiftSwitch.SelectedIndex = 1;
			}
			// bSelf is true only while the check box is being set from profile data and is cleared
			// right after.
			this.bSelf = true;
			if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode == 1)
			{
				this.CheckBox_LEDSleepMode.IsChecked = new bool?(true);
			}
			else
			{
				this.CheckBox_LEDSleepMode.IsChecked = new bool?(false);
			}
			this.bSelf = false;
			// Angle snap is on only when the stored value is exactly 1.
			this.CheckBox_AngleSnap.IsChecked = new bool?(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].AngleSnap == 1);
			// The stage UI follows DPILevel_cur, the level read from the device, not the temp
			// level.
			this.SetDPIStageUI((byte)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur);
			this.UILoadDataFromProfile_DPI();
			// The dongle type sets the LED-sleep box a second time from the same field, again
			// wrapped in bSelf.
			if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
			{
				this.bSelf = true;
				if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode == 1)
				{
					this.CheckBox_LEDSleepMode.IsChecked = new bool?(true);
				}
				else
				{
					this.CheckBox_LEDSleepMode.IsChecked = new bool?(false);
				}
				this.bSelf = false;
			}
		}

		/// <summary>
		/// Decodes one button's stored byte into the action-type selector and the matching
		/// sub-list. The value ranges do not overlap, so the test order does not change the result.
		/// A byte in none of them, such as 100, leaves both selections as they were.
		/// </summary>
		private void UILoadDataFromProfile_Button(int ButtonNumber)
		{
			// The modulo lets the caller pass either a 0-based index or a 176-based button number,
			// e.g. 178 and 2 both read slot 2.
			byte b = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[ButtonNumber % 176];
			bool flag = b >= 176 && b <= 181;
			bool flag2 = b >= 240 && b <= 246;
			bool flag3 = b >= 232 && b <= 233;
			bool flag4 = b >= 234 && b <= 235;
			bool flag5 = b >= 0 && b <= 29;
			bool flag6 = b == byte.MaxValue;
			if (flag)
			{
				this.ComboBox_ActionsSelector.SelectedIndex = 1;
				// Codes 176 to 181 map to mouse-button entries 0 to 5, e.g. 178 gives entry 2.
				this.ComboBox_MouseButton.SelectedIndex = (int)(b % 176);
				return;
			}
			if (flag2)
			{
				this.ComboBox_ActionsSelector.SelectedIndex = 2;
				this.ComboBox_Multimedia.SelectedIndex = (int)(b % 240);
				return;
			}
			if (flag3)
			{
				this.ComboBox_ActionsSelector.SelectedIndex = 1;
				// Codes 232 and 233 sit after the first five mouse-button entries, so 233 gives
				// entry 6; ButtonFunction_Buttons applies the reverse mapping.
				this.ComboBox_MouseButton.SelectedIndex = 5 + (int)(b % 232);
				return;
			}
			if (flag4)
			{
				this.ComboBox_ActionsSelector.SelectedIndex = 3;
				this.ComboBox_DPIButton.SelectedIndex = (int)(b % 234);
				return;
			}
			if (flag5)
			{
				this.ComboBox_ActionsSelector.SelectedIndex = 4;
				// Codes 0 to 29 are macro indices and select that macro entry directly.
				this.ComboBox_MacroSwitch.SelectedIndex = (int)b;
				return;
			}
			if (flag6)
			{
				this.ComboBox_ActionsSelector.SelectedIndex = 5;
			}
		}

		/// <summary>
		/// Shows the five stored DPI values as labels and the current temp level's value on the
		/// slider; bFeedback is raised for the duration of the update.
		/// </summary>
		private void UILoadDataFromProfile_DPI()
		{
			try
			{
				this.bFeedback = true;
				// Stored DPI bytes are zero-based steps of 100, so 15 is shown as (15 + 1) × 100 =
				// 1600.
				this.Textblock_DPI_1_ALL.Text = Convert.ToInt32((double)((int)(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData[0] + 1) * 100)).ToString();
				this.Textblock_DPI_2_ALL.Text = Convert.ToInt32((double)((int)(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData[1] + 1) * 100)).ToString();
				this.Textblock_DPI_3_ALL.Text = Convert.ToInt32((double)((int)(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData[2] + 1) * 100)).ToString();
				this.Textblock_DPI_4_ALL.Text = Convert.ToInt32((double)((int)(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData[3] + 1) * 100)).ToString();
				this.Textblock_DPI_5_ALL.Text = Convert.ToInt32((double)((int)(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData[4] + 1) * 100)).ToString();
				// The slider reads DPIData_temp at DPILevel_temp, so it reflects unapplied edits,
				// and it uses the same +1 offset as the labels, e.g. 15 becomes 16.
				byte b = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp];
				this.Slider_DPI_All_NEW.Value = (double)((int)(b + 1));
				this.bFeedback = false;
			}
			catch (Exception ex)
			{
				// Any failure, such as an index outside the DPI arrays, is only written to the
				// log, leaving controls partly filled.
				DataCenter._MainWindow.WriteLog(string.Concat(new string[]
				{
					"\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_DPI\n\tInnerException : ",
					ex.InnerException?.ToString(),
					"\n\tSource : ",
					ex.Source,
					"\n\tMessage : ",
					ex.Message,
					"\n"
				}));
			}
		}

		/// <summary>
		/// Switches the sub-list shown for the action type and writes the code the visible sub-list
		/// currently implies into the selected button's temp slot.
		/// </summary>
		private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.ComboBox_ActionsSelector.SelectedIndex == 0)
			{
				// Index 0 restores the default, and the method then goes on to hide every
				// sub-panel, since the switch has no case for 0.
				this.ButtonFunction_DefaultTemp();
			}
			// All sub-panels are hidden first, so at most one is visible after the switch.
			this.Canvas_MouseButtons.Visibility = Visibility.Hidden;
			this.Canvas_Multimedia.Visibility = Visibility.Hidden;
			this.Canvas_DPIButton.Visibility = Visibility.Hidden;
			this.Canvas_Macro.Visibility = Visibility.Hidden;
			this.CheckBox_RenameMacro.Visibility = Visibility.Hidden;
			switch (this.ComboBox_ActionsSelector.SelectedIndex)
			{
			case 1:
				this.Canvas_MouseButtons.Visibility = Visibility.Visible;
				this.ButtonFunction_Buttons();
				return;
			case 2:
				this.Canvas_Multimedia.Visibility = Visibility.Visible;
				this.ButtonFunction_Multimedia();
				return;
			case 3:
				this.Canvas_DPIButton.Visibility = Visibility.Visible;
				this.ButtonFunction_DPIButton();
				return;
			case 4:
				this.Canvas_Macro.Visibility = Visibility.Visible;
				this.CheckBox_RenameMacro.Visibility = Visibility.Visible;
				this.ButtonFunction_Macro();
				return;
			case 5:
				// Action type 5 stores 255, which the label and decode code treat as disabled.
				this.ModifyButtonData_New(byte.MaxValue);
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// The default code for a button is its own ButtonNumber, e.g. button number 177 gets 177
		/// in its temp slot.
		/// </summary>
		public void ButtonFunction_DefaultTemp()
		{
			byte buttonNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber;
			this.ModifyButtonData_New(buttonNumber);
		}

		/// <summary>
		/// Maps the mouse-button list index to its code: entries 0 to 4 give 176 to 180, and
		/// entries from 5 on give 232 upward, e.g. entry 6 gives 233.
		/// </summary>
		private void ButtonFunction_Buttons()
		{
			byte b = 0;
			if (this.ComboBox_MouseButton.SelectedIndex < 5)
			{
				b = (byte)(176 + this.ComboBox_MouseButton.SelectedIndex);
			}
			else if (this.ComboBox_MouseButton.SelectedIndex >= 5)
			{
				b = (byte)(232 + (this.ComboBox_MouseButton.SelectedIndex - 5));
			}
			this.ModifyButtonData_New(b);
		}

		private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.ButtonFunction_Buttons();
		}

		/// <summary>
		/// Multimedia entries map to codes from 240 upward, e.g. entry 3 gives 243.
		/// </summary>
		private void ButtonFunction_Multimedia()
		{
			this.ModifyButtonData_New((byte)(240 + this.ComboBox_Multimedia.SelectedIndex));
		}

		private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// During firstload, list changes made while filling the controls do not overwrite the
			// temp data.
			if (!this.firstload)
			{
				this.ButtonFunction_Multimedia();
			}
		}

		/// <summary>
		/// DPI-button entries map to 234 and 235.
		/// </summary>
		private void ButtonFunction_DPIButton()
		{
			this.ModifyButtonData_New((byte)(234 + this.ComboBox_DPIButton.SelectedIndex));
		}

		private void ComboBox_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!this.firstload)
			{
				this.ButtonFunction_DPIButton();
			}
		}

		/// <summary>
		/// Assigns the chosen macro index to the selected button only when none of the five temp
		/// slots already holds that index, so one macro is never on two buttons. Choosing the macro
		/// a button already has leaves everything unchanged.
		/// </summary>
		private void ButtonFunction_Macro()
		{
			bool flag = false;
			byte b = (byte)this.ComboBox_MacroSwitch.SelectedIndex;
			for (int i = 0; i < 5; i++)
			{
				if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[i] == b)
				{
					flag = true;
				}
			}
			if (!flag)
			{
				this.ModifyButtonData_New(b);
			}
		}

		private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// While bReset is set, macro list changes are not written to the temp data.
			if (!this.bReset)
			{
				this.ButtonFunction_Macro();
			}
		}

		/// <summary>
		/// All edits go through here into ButtonData_Temp only; the modulo maps a 176-based
		/// ButtonNumber onto slots 0 to 4.
		/// </summary>
		private void ModifyButtonData_New(byte Data)
		{
			DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[(int)(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber % 176)] = Data;
		}

		/// <summary>
		/// Gatekeeper for Apply. Outside firstload it passes only if some temp slot still holds
		/// 176, and then copies all five temp slots into ButtonData. Otherwise it shows a message,
		/// points the selectors at mouse-button entry 0, and copies ButtonData back over the temp
		/// slots, discarding the pending edits.
		/// </summary>
		private bool CheckButtonL()
		{
			if (!this.firstload)
			{
				if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp.Contains((byte)176))
				{
					for (int i = 0; i < 5; i++)
					{
						DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[i];
					}
					return true;
				}
				// The selector changes below can write into the temp slots through their handlers,
				// which is why the restore loop has to run after them.
				this.radioButton_Checked.IsChecked = new bool?(true);
				DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_NeedbuttonL") as string);
				DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
				this.ComboBox_ActionsSelector.SelectedIndex = 1;
				this.ComboBox_MouseButton.SelectedIndex = 0;
				for (int j = 0; j < 5; j++)
				{
					DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[j] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[j];
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sets the label of one button's radio from its stored code. Codes without a fixed string
		/// and other than 255 are used as an index into the macro names, e.g. code 3 shows
		/// MacroName[3].
		/// </summary>
		private void ButtonSetting_ChangeButtonString(int ButtonNumber)
		{
			byte b = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[ButtonNumber];
			string text;
			switch (b)
			{
			case 176:
				text = (this.TryFindResource("T_String_ButtonL") as string);
				break;
			case 177:
				text = (this.TryFindResource("T_String_ButtonR") as string);
				break;
			case 178:
				text = (this.TryFindResource("T_String_ButtonM") as string);
				break;
			case 179:
				text = (this.TryFindResource("T_String_Backward") as string);
				break;
			case 180:
				text = (this.TryFindResource("T_String_Forward") as string);
				break;
			default:
				switch (b)
				{
				case 232:
					text = (this.TryFindResource("T_String_ScrollUp") as string);
					break;
				case 233:
					text = (this.TryFindResource("T_String_ScrollDown") as string);
					break;
				case 234:
					text = (this.TryFindResource("T_String_CycleDPIlevelPlus") as string);
					break;
				case 235:
					text = (this.TryFindResource("T_String_CycleDPIlevelMinus") as string);
					break;
				default:
					switch (b)
					{
					case 240:
						text = (this.TryFindResource("T_String_PlayPause") as string);
						break;
					case 241:
						text = (this.TryFindResource("T_String_Stop") as string);
						break;
					case 242:
						text = (this.TryFindResource("T_String_PreTrack") as string);
						break;
					case 243:
						text = (this.TryFindResource("T_String_NextTrack") as string);
						break;
					case 244:
						text = (this.TryFindResource("T_String_Mute") as string);
						break;
					case 245:
						text = (this.TryFindResource("T_String_VolumeDown") as string);
						break;
					case 246:
						text = (this.TryFindResource("T_String_VolumeUp") as string);
						break;
					default:
						if (b != 255)
						{
							text = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[ButtonNumber]];
						}
						else
						{
							text = (this.TryFindResource("T_String_Disable") as string);
						}
						break;
					}
					break;
				}
				break;
			}
			// The radio is found by position in Dict_RadioToPath, so the dictionary's enumeration
			// order must match button numbers 0 to 4.
			this.Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = text;
		}

		private void UIButtonStringChange()
		{
			for (int i = 0; i < 5; i++)
			{
				this.ButtonSetting_ChangeButtonString(i);
			}
		}

		/// <summary>
		/// Shows the busy overlay and locks the panel before the running check, so a second click
		/// during a run just leaves the overlay up until that run ends.
		/// </summary>
		private void Button_Apply_Click(object sender, RoutedEventArgs e)
		{
			this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
			this.Canvas_PopContent.IsEnabled = false;
			if (this.Thread_Button != null)
			{
				return;
			}
			// The device writes run off the UI thread. Thread_Button stays set until the run's UI
			// callback clears it, which blocks overlapping applies.
			this.Thread_Button = new Thread(new ThreadStart(this.ApplyButton));
			this.Thread_Button.Start();
		}

		/// <summary>
		/// Worker body of Apply. It opens the sync, validates on the UI thread, then writes each
		/// button's code or macro to the device, saves, re-reads the button data, closes the sync
		/// and restores the UI. The restore also runs when validation fails.
		/// </summary>
		private void ApplyButton()
		{
			switch (DataCenter._MainWindow.MouseType)
			{
			case MainWindow.EnumMouseType.GM31:
				DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D31");
				break;
			case MainWindow.EnumMouseType.GM31W_Mouse:
				DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3B");
				break;
			case MainWindow.EnumMouseType.GM31W_Dongle:
				DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
				break;
			}
			Thread.Sleep(200);
			bool checkL = false;
			// CheckButtonL touches controls, so it runs synchronously on the UI thread and its
			// result is carried back through the captured local.
			base.Dispatcher.Invoke(delegate()
			{
				checkL = this.CheckButtonL();
			});
			if (checkL)
			{
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
				for (int i = 0; i < 5; i++)
				{
					DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_Temp[i];
					bool flag = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] >= 176 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] <= 181;
					bool flag2 = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] >= 240 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] <= 246;
					bool flag3 = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] >= 232 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] <= 233;
					bool flag4 = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] >= 234 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] <= 235;
					bool flag5 = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] >= 0 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] <= 29;
					bool flag6 = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i] == byte.MaxValue;
					// A macro recorded for this button is disabled and its record cleared before
					// any new assignment, so switching a macro button to a plain action releases
					// the old macro.
					if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[i] != byte.MaxValue)
					{
						DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonRealCode[i]);
						DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[i] = byte.MaxValue;
					}
					// Plain actions and the disable code 255 go through SetButton. Macro indices 0
					// to 29 go through SetMacroIndex and are recorded in ButtonData_CurrentMacro
					// for the next apply.
					if (flag | flag3 | flag4 | flag6 | flag2)
					{
						DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetButton(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i]);
					}
					else if (flag5)
					{
						DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i]);
						DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].ButtonData[i];
					}
				}
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Save();
				int num = 0;
				// After Save, polls the feature reply every 10 ms and gives up after 20 tries,
				// about 200 ms, then re-reads the button data either way.
				while (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetFeatureData[0] != 80 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetFeatureData[1] != 85)
				{
					Thread.Sleep(10);
					int num2 = num + 1;
					num = num2;
					if (num2 >= 20)
					{
						break;
					}
				}
				DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetButtonData();
				Thread.Sleep(10);
			}
			Thread.Sleep(100);
			DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
			// UI restore is queued asynchronously. Join waits for this worker to finish before
			// Thread_Button is cleared, which is what allows the next Apply.
			this.Dispatcher.InvokeAsync(delegate()
			{
				this.UIButtonStringChange();
				this.Canvas_PopContent.IsEnabled = true;
				this.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
				this.Thread_Button.Join();
				this.Thread_Button = null;
				this.UILoadDataFromProfile_Button((int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber);
			});
		}

		private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		/// <summary>
		/// Lets the wheel step through the list without opening it: wheel up selects the previous
		/// entry and wheel down the next, stopping at both ends. Marking the event handled keeps
		/// the default wheel handling from running as well.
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

		private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
		{
		}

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
		/// Syncs the DPI text box, slider and labels, then stores the slider value into the temp
		/// DPI table at the temp level.
		/// </summary>
		private void ModifyDpiIndex_temp()
		{
			// An empty or non-numeric box is refilled from the slider, in DPI units (slider × 100).
			if (!int.TryParse(this.DPI_All_SliderValue.Text, out _))
			{
				this.DPI_All_SliderValue.Text = (this.Slider_DPI_All_NEW.Value * 100.0).ToString();
			}
			else
			{
				// The typed value is divided by 100 before the comparison, e.g. "3200" becomes 32,
				// which is then compared with DPI_Max.
				if (Convert.ToInt32(this.DPI_All_SliderValue.Text) / 100 > this.DPI_Max)
				{
					this.Slider_DPI_All_NEW.Value = (double)this.DPI_Max;
				}
				if (Convert.ToInt32(this.DPI_All_SliderValue.Text) < this.DPI_min)
				{
					this.Slider_DPI_All_NEW.Value = (double)this.DPI_min;
				}
			}
			// Every DPI stage whose radio is checked gets the box text as its label.
			if (this.RadioButton_DPI_1.IsChecked == true)
			{
				this.Textblock_DPI_1_ALL.Text = this.DPI_All_SliderValue.Text;
			}
			if (this.RadioButton_DPI_2.IsChecked == true)
			{
				this.Textblock_DPI_2_ALL.Text = this.DPI_All_SliderValue.Text;
			}
			if (this.RadioButton_DPI_3.IsChecked == true)
			{
				this.Textblock_DPI_3_ALL.Text = this.DPI_All_SliderValue.Text;
			}
			if (this.RadioButton_DPI_4.IsChecked == true)
			{
				this.Textblock_DPI_4_ALL.Text = this.DPI_All_SliderValue.Text;
			}
			if (this.RadioButton_DPI_5.IsChecked == true)
			{
				this.Textblock_DPI_5_ALL.Text = this.DPI_All_SliderValue.Text;
			}
			// Stored minus one, the inverse of the +1 used when loading, e.g. slider 16 is stored
			// as 15 and shown later as 1600.
			DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp] = (byte)(this.Slider_DPI_All_NEW.Value - 1.0);
		}

		/// <summary>
		/// Shows the busy overlay, clears ReadFeedbackData and locks the panel, then starts
		/// ApplySensor on a new thread. A previous sensor thread still alive is aborted first
		/// instead of blocking the click.
		/// </summary>
		private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
		{
			this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
			this.ReadFeedbackData = false;
			this.Canvas_PopContent.IsEnabled = false;
			if (this.Thread_Sensor == null)
			{
				this.Thread_Sensor = new Thread(new ThreadStart(this.ApplySensor));
				this.Thread_Sensor.Start();
				return;
			}
			if (this.Thread_Sensor.IsAlive)
			{
				this.Thread_Sensor.Abort();
			}
			this.Thread_Sensor = new Thread(new ThreadStart(this.ApplySensor));
			this.Thread_Sensor.Start();
		}
	}
}
