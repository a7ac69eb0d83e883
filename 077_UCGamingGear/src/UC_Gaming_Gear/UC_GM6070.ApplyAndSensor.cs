/*
 * Handles the apply and sensor actions of the GM60/GM70 mouse settings panel: assigning a macro or
 * disabling a button, and setting DPI, lift distance, polling rate and angle snapping. Both Apply
 * handlers disable Canvas_PopContent, start Thread_Reset, sleep 100 ms on it, then post the real
 * work back to the UI dispatcher, which re-enables the canvas when it finishes. All state is
 * shared through DataCenter._MainWindow.Device_Mouse_GM6070. ProfileData_Temp holds a six-byte
 * record per button starting at offset 60, MacroData and MacroData2 hold macro bytes, and the DPI,
 * PollingRate and LiftDistance fields feed Set_Sensor_Data. Sensor apply also reports each choice
 * to SendActionToSDK as a text action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Gaming_Gear;

public partial class UC_GM6070 : UserControl
{
	/// <summary>
	/// Runs only when Profile is neither -1 nor 255. It pads MacroData with 0xFF past the macro's
	/// end and copies 2048 bytes from offset 4 into MacroData2. It sends that buffer to the device
	/// with writeMacro, then points the current button's record at the written slot. The slot and
	/// ButtonMacroList use the parameter, but the record uses the device's ButtonNumber field; the
	/// caller shown passes that same field.
	/// </summary>
	private void ButtonFunction_Macro(byte ButtonNumber)
	{
		if (DataCenter._MainWindow.Device_Mouse_GM6070.Profile != -1 && DataCenter._MainWindow.Device_Mouse_GM6070.Profile != 255)
		{
			// Stores the selected stitch index plus one, so the first combo entry is macro 1.
			DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] = Convert.ToByte(ComboBox_MacroStitch.SelectedIndex + 1);
			// Padding starts at 52 plus the 16-bit little-endian length in MacroData[7] (low) and
			// MacroData[8] (high). For example, 10 and 1 give 52 + 10 + 256 = 318, so bytes
			// 318..2051 become 0xFF. MacroData must hold at least 2052 bytes.
			for (int i = 52 + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[7] + (int)DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[8] * 256; i < 2052; i++)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i] = byte.MaxValue;
			}
			// The string and MacroData2 are rebuilt from scratch on every call, so stale bytes
			// from an earlier, longer macro cannot survive.
			DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData = "";
			Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2, 0, DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2.Length);
			for (int j = 0; j < 2048; j++)
			{
				// MacroData2 takes MacroData bytes 4..2051, while the string below records bytes
				// 0..2047 as comma-terminated decimals, for example "12,0,255,".
				DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2[j] = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[j + 4];
				DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData = DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[j] + ",";
			}
			// Slot is 8 * Profile + button, so profile 2, button 3 gives slot 19. Convert.ToByte
			// throws OverflowException if the result exceeds 255.
			Class_Mouse_GM6070.writeMacro(Convert.ToByte(8 * DataCenter._MainWindow.Device_Mouse_GM6070.Profile + ButtonNumber), DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2, 69, null);
			// Record for button n occupies ProfileData_Temp[60 + 6n .. 65 + 6n], so button 3 uses
			// bytes 78..83. A macro record is 20, the slot number, 1, then three zeros.
			DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = 20;
			DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] = Convert.ToByte(8 * DataCenter._MainWindow.Device_Mouse_GM6070.Profile + DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);
			DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 2] = 1;
			DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 3] = 0;
			DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 4] = 0;
			DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 5] = 0;
		}
	}

	/// <summary>
	/// Overwrites the current button's six-byte record with 255 followed by five zeros. It changes
	/// only ProfileData_Temp and sends nothing to the device itself.
	/// </summary>
	private void ButtonFunction_Disable()
	{
		DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] = byte.MaxValue;
		DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] = 0;
		DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 2] = 0;
		DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 3] = 0;
		DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 4] = 0;
		DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 5] = 0;
	}

	/// <summary>
	/// Proceeds only when CheckButtonL returns true. Disabling the canvas blocks further edits
	/// until the dispatched work re-enables it. Thread_Reset is replaced on every click.
	/// </summary>
	private void Button_Apply_Click(object sender, RoutedEventArgs e)
	{
		if (CheckButtonL())
		{
			Canvas_PopContent.IsEnabled = false;
			Thread_Reset = new Thread(Button_Illumination);
			Thread_Reset.Priority = ThreadPriority.AboveNormal;
			Thread_Reset.Start();
		}
	}

	/// <summary>
	/// Runs on Thread_Reset. Controls and device state are touched only inside the BeginInvoke
	/// delegate, because WPF controls belong to the UI thread. Action index 6 takes the macro path;
	/// every other action goes through Set_Button_Data. Both paths end by refreshing the button
	/// captions and re-enabling the canvas.
	/// </summary>
	private void Button_Illumination()
	{
		Thread.Sleep(100);
		base.Dispatcher.BeginInvoke(new Action(delegate
		{
			if (ComboBox_ActionsSelector.SelectedIndex == 6)
			{
				// The file name is GearPath, the mouse type as a folder, then type + "_" +
				// MacroName. MacroName is the stitch combo index as text, set in
				// ComboBox_MacroStitch_SelectionChanged. If the file is missing, MacroData keeps
				// its current bytes.
				if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName))
				{
					using (StreamReader streamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName))
					{
						// Only the first line is read, as comma-separated decimal bytes. The last
						// split element is skipped because the line ends with a comma, the same
						// shape ButtonFunction_Macro builds. Convert.ToByte throws on text that is
						// not a number from 0 to 255.
						string[] array2 = streamReader.ReadLine().Split(',');
						for (int i = 0; i < array2.Length - 1; i++)
						{
							DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i] = Convert.ToByte(array2[i]);
						}
						streamReader.Close();
					}
				}
				// Clears the hook's recorded strings before ShowMacro redraws.
				// Button_MacroApply_Click is then called directly with null sender and event
				// arguments.
				HookHandle.Mouse_myStringLists.Clear();
				ShowMacro();
				Button_MacroApply_Click(null, null);
			}
			else
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.Set_Button_Data();
			}
			UIButtonStringChange();
			Canvas_PopContent.IsEnabled = true;
		}));
	}

	/// <summary>
	/// Stores the combo index as DPILevel and sends it with setCurrentDPI before reloading.
	/// LoadDataFromDevice and UILoadDataFromProfile_DPI therefore read back the newly selected
	/// level.
	/// </summary>
	private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel = Convert.ToByte(ComboBox_DPISwitch.SelectedIndex);
		Class_Mouse_GM6070.setCurrentDPI(DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel, true);
		LoadDataFromDevice();
		UILoadDataFromProfile_DPI();
	}

	/// <summary>
	/// Maps index 0/1/2 to 0/4/9. Sensor_Illumination recomputes LiftDistance from the same combo
	/// with the order reversed (0→9, 2→0) before Set_Sensor_Data, so the value set here is replaced
	/// on apply.
	/// </summary>
	private void ComboBox_LiftDistanceSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (ComboBox_LiftDistanceSwitch.SelectedIndex == 0)
		{
			DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 0;
		}
		else if (ComboBox_LiftDistanceSwitch.SelectedIndex == 1)
		{
			DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 4;
		}
		else if (ComboBox_LiftDistanceSwitch.SelectedIndex == 2)
		{
			DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 9;
		}
	}

	/// <summary>
	/// Indices 0..3 map to 8, 4, 2, 1, which is 1000 divided by the 125/250/500/1000 labels used in
	/// the SDK messages (1000 / 125 = 8). Indices 4..6 use model-specific codes, and index 7 gives
	/// 0. A mouse type outside the listed cases leaves PollingRate unchanged.
	/// </summary>
	private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (ComboBox_PollingRateSwitch.SelectedIndex == 0)
		{
			DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 8;
		}
		else if (ComboBox_PollingRateSwitch.SelectedIndex == 1)
		{
			DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 4;
		}
		else if (ComboBox_PollingRateSwitch.SelectedIndex == 2)
		{
			DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 2;
		}
		else if (ComboBox_PollingRateSwitch.SelectedIndex == 3)
		{
			DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 1;
		}
		else
		{
			if (ComboBox_PollingRateSwitch.SelectedIndex == 4)
			{
				switch (DataCenter._MainWindow.MouseType)
				{
				case MainWindow.EnumMouseType.GM60:
				case MainWindow.EnumMouseType.GM70_ND:
				case MainWindow.EnumMouseType.GM70_NDWL:
				case MainWindow.EnumMouseType.GM70_TIWL:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 160;
					break;
				case MainWindow.EnumMouseType.GM70_TI:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 192;
					break;
				}
				return;
			}
			if (ComboBox_PollingRateSwitch.SelectedIndex == 5)
			{
				switch (DataCenter._MainWindow.MouseType)
				{
				case MainWindow.EnumMouseType.GM60:
				case MainWindow.EnumMouseType.GM70_ND:
				case MainWindow.EnumMouseType.GM70_NDWL:
				case MainWindow.EnumMouseType.GM70_TIWL:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 128;
					break;
				case MainWindow.EnumMouseType.GM70_TI:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 64;
					break;
				}
				return;
			}
			if (ComboBox_PollingRateSwitch.SelectedIndex == 6)
			{
				switch (DataCenter._MainWindow.MouseType)
				{
				case MainWindow.EnumMouseType.GM60:
				case MainWindow.EnumMouseType.GM70_ND:
				case MainWindow.EnumMouseType.GM70_NDWL:
				case MainWindow.EnumMouseType.GM70_TIWL:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 16;
					break;
				case MainWindow.EnumMouseType.GM70_TI:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 32;
					break;
				}
				return;
			}
			if (ComboBox_PollingRateSwitch.SelectedIndex == 7)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 0;
			}
		}
	}

	/// <summary>
	/// Stores IsChecked as text ("True" here) in IndependentDPI[Profile, DPILevel] when the array
	/// exists. It then shows the separate X/Y sliders in place of the combined one.
	/// </summary>
	private void CheckBox_IndependentDPI_Checked(object sender, RoutedEventArgs e)
	{
		if (DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI != null)
		{
			DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[DataCenter._MainWindow.Device_Mouse_GM6070.Profile, DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel] = CheckBox_IndependentDPI.IsChecked.ToString();
		}
		DPIAll.Visibility = Visibility.Collapsed;
		DPIXY.Visibility = Visibility.Visible;
	}

	/// <summary>
	/// Same as the Checked handler, but it stores "False" and switches back to the single combined
	/// DPI slider.
	/// </summary>
	private void CheckBox_IndependentDPI_Unchecked(object sender, RoutedEventArgs e)
	{
		if (DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI != null)
		{
			DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[DataCenter._MainWindow.Device_Mouse_GM6070.Profile, DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel] = CheckBox_IndependentDPI.IsChecked.ToString();
		}
		DPIAll.Visibility = Visibility.Visible;
		DPIXY.Visibility = Visibility.Collapsed;
	}

	/// <summary>
	/// Same background-then-dispatcher pattern as Button_Apply_Click, but with no CheckButtonL
	/// gate.
	/// </summary>
	private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
	{
		Canvas_PopContent.IsEnabled = false;
		Thread_Reset = new Thread(Sensor_Illumination);
		Thread_Reset.Priority = ThreadPriority.AboveNormal;
		Thread_Reset.Start();
	}

	/// <summary>
	/// Order inside the dispatched work: normalise the DPI text boxes and copy them into
	/// DPI_X/DPI_Y, map lift distance, angle snapping and polling rate, then send the DPI action.
	/// Next it saves the independent flag for GM70 models, applies the 100 minimum and calls
	/// Set_Sensor_Data. Finally it sends the polling, lift and angle actions. Convert.ToInt32
	/// throws on any non-numeric DPI text.
	/// </summary>
	private void Sensor_Illumination()
	{
		Thread.Sleep(100);
		base.Dispatcher.BeginInvoke(new Action(delegate
		{
			switch (DataCenter._MainWindow.MouseType)
			{
			case MainWindow.EnumMouseType.GM60:
				// The two checks write 108 or 1 to the slider, but the next assignment sets the
				// slider again from the text. Text 1250 gives (1250 - 50) / 100 = 12, and the text
				// is then rewritten from the slider as "1200".
				if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > 108)
				{
					Slider_DPI_All._slider.Value = 108.0;
				}
				if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 < 1)
				{
					Slider_DPI_All._slider.Value = 1.0;
				}
				Slider_DPI_All._slider.Value = (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100) / 100;
				Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100.0).ToString();
				// For GM60 both axes always take the combined value.
				DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
				DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
				break;
			case MainWindow.EnumMouseType.GM70_ND:
			case MainWindow.EnumMouseType.GM70_NDWL:
			case MainWindow.EnumMouseType.GM70_TI:
			case MainWindow.EnumMouseType.GM70_TIWL:
				// GM70 models repeat the same round-down to whole hundreds on the All, X and Y
				// boxes, using 240 in place of 108 in the checks.
				if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > 240)
				{
					Slider_DPI_All._slider.Value = 240.0;
				}
				if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 < 1)
				{
					Slider_DPI_All._slider.Value = 1.0;
				}
				Slider_DPI_All._slider.Value = (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100) / 100;
				Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100.0).ToString();
				if (Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) / 100 > 240)
				{
					Slider_DPI_X._slider.Value = 240.0;
				}
				if (Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) / 100 < 1)
				{
					Slider_DPI_X._slider.Value = 1.0;
				}
				Slider_DPI_X._slider.Value = (Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) % 100) / 100;
				Slider_DPI_X.TextBox_DPI.Text = (Slider_DPI_X._slider.Value * 100.0).ToString();
				if (Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) / 100 > 240)
				{
					Slider_DPI_Y._slider.Value = 240.0;
				}
				if (Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) / 100 < 1)
				{
					Slider_DPI_Y._slider.Value = 1.0;
				}
				Slider_DPI_Y._slider.Value = (Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) % 100) / 100;
				Slider_DPI_Y.TextBox_DPI.Text = (Slider_DPI_Y._slider.Value * 100.0).ToString();
				// With the box checked, the axes take the X and Y boxes; otherwise both take the
				// All box.
				if (CheckBox_IndependentDPI.IsChecked.GetValueOrDefault())
				{
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text);
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text);
				}
				else
				{
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
				}
				break;
			}
			// Lift mapping used for the device: index 0 → 9, 1 → 4, 2 → 0.
			if (ComboBox_LiftDistanceSwitch.SelectedIndex == 0)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 9;
			}
			else if (ComboBox_LiftDistanceSwitch.SelectedIndex == 1)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 4;
			}
			else if (ComboBox_LiftDistanceSwitch.SelectedIndex == 2)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 0;
			}
			// Convert.ToByte rounds the slider's double to the nearest integer and throws above
			// 255.
			DataCenter._MainWindow.Device_Mouse_GM6070.AngleSnapping = Convert.ToByte(Slider_AngleSnapping._slider.Value);
			// Same polling mapping as the selection handler, except indices 4..6 only cover
			// GM70_ND, GM70_NDWL and GM70_TI. For GM60 and GM70_TIWL, PollingRate keeps its
			// previous value for those indices.
			if (ComboBox_PollingRateSwitch.SelectedIndex == 0)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 8;
			}
			else if (ComboBox_PollingRateSwitch.SelectedIndex == 1)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 4;
			}
			else if (ComboBox_PollingRateSwitch.SelectedIndex == 2)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 2;
			}
			else if (ComboBox_PollingRateSwitch.SelectedIndex == 3)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 1;
			}
			else if (ComboBox_PollingRateSwitch.SelectedIndex == 4)
			{
				switch (DataCenter._MainWindow.MouseType)
				{
				case MainWindow.EnumMouseType.GM70_ND:
				case MainWindow.EnumMouseType.GM70_NDWL:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 160;
					break;
				case MainWindow.EnumMouseType.GM70_TI:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 192;
					break;
				}
			}
			else if (ComboBox_PollingRateSwitch.SelectedIndex == 5)
			{
				switch (DataCenter._MainWindow.MouseType)
				{
				case MainWindow.EnumMouseType.GM70_ND:
				case MainWindow.EnumMouseType.GM70_NDWL:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 128;
					break;
				case MainWindow.EnumMouseType.GM70_TI:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 64;
					break;
				}
			}
			else if (ComboBox_PollingRateSwitch.SelectedIndex == 6)
			{
				switch (DataCenter._MainWindow.MouseType)
				{
				case MainWindow.EnumMouseType.GM70_ND:
				case MainWindow.EnumMouseType.GM70_NDWL:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 16;
					break;
				case MainWindow.EnumMouseType.GM70_TI:
					DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 32;
					break;
				}
			}
			else if (ComboBox_PollingRateSwitch.SelectedIndex == 7)
			{
				DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 0;
			}
			// Model family tag inserted into every SDK action string below, for example
			// "Mouse_PollingRate_GM70_1000".
			string text = "";
			switch (DataCenter._MainWindow.MouseType)
			{
			case MainWindow.EnumMouseType.GM60:
				text = "GM60";
				break;
			case MainWindow.EnumMouseType.GM70_ND:
			case MainWindow.EnumMouseType.GM70_NDWL:
			case MainWindow.EnumMouseType.GM70_TI:
			case MainWindow.EnumMouseType.GM70_TIWL:
				text = "GM70";
				break;
			}
			// In independent mode GM60 still uses the All box, but the message always reports the
			// X and Y box texts, for example "Mouse_DPI_GM70_1600_800". The message is sent before
			// the 100 minimum below is applied.
			if (CheckBox_IndependentDPI.IsChecked.GetValueOrDefault())
			{
				switch (DataCenter._MainWindow.MouseType)
				{
				case MainWindow.EnumMouseType.GM60:
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
					break;
				case MainWindow.EnumMouseType.GM70_ND:
				case MainWindow.EnumMouseType.GM70_NDWL:
				case MainWindow.EnumMouseType.GM70_TI:
				case MainWindow.EnumMouseType.GM70_TIWL:
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text);
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text);
					break;
				}
				DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_" + text + "_" + Slider_DPI_X.TextBox_DPI.Text + "_" + Slider_DPI_Y.TextBox_DPI.Text);
			}
			else
			{
				switch (DataCenter._MainWindow.MouseType)
				{
				case MainWindow.EnumMouseType.GM60:
				case MainWindow.EnumMouseType.GM70_ND:
				case MainWindow.EnumMouseType.GM70_NDWL:
				case MainWindow.EnumMouseType.GM70_TI:
				case MainWindow.EnumMouseType.GM70_TIWL:
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
					break;
				}
				DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_" + text + "_" + Slider_DPI_All.TextBox_DPI.Text);
			}
			switch (DataCenter._MainWindow.MouseType)
			{
			// GM60 forces the text and both axes to 100 when the box is below 100, then calls
			// Set_Sensor_Data with true.
			case MainWindow.EnumMouseType.GM60:
				if (Convert.ToInt64(Slider_DPI_All.TextBox_DPI.Text) < 100)
				{
					Slider_DPI_All.TextBox_DPI.Text = "100";
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = 100;
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = 100;
				}
				DataCenter._MainWindow.Device_Mouse_GM6070.Set_Sensor_Data(true);
				break;
			case MainWindow.EnumMouseType.GM70_ND:
			case MainWindow.EnumMouseType.GM70_NDWL:
			case MainWindow.EnumMouseType.GM70_TI:
			case MainWindow.EnumMouseType.GM70_TIWL:
				// DirectoryDetect runs before the FileStream is opened. The file
				// "<type>_Independent_<Profile>_<DPILevel>" receives "True" or "False", one file
				// per profile and DPI level.
				DirectoryDetect();
				using (FileStream stream = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel.ToString(), FileMode.OpenOrCreate))
				{
					using StreamWriter streamWriter = new StreamWriter(stream);
					streamWriter.WriteLine(CheckBox_IndependentDPI.IsChecked.Value);
				}
				// Each box below 100 is raised to 100. The All check runs last, so an All value
				// below 100 sets both axes to 100 even when independent DPI is on.
				if (Convert.ToInt64(Slider_DPI_X.TextBox_DPI.Text) < 100)
				{
					Slider_DPI_X.TextBox_DPI.Text = "100";
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = 100;
				}
				if (Convert.ToInt64(Slider_DPI_Y.TextBox_DPI.Text) < 100)
				{
					Slider_DPI_Y.TextBox_DPI.Text = "100";
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = 100;
				}
				if (Convert.ToInt64(Slider_DPI_All.TextBox_DPI.Text) < 100)
				{
					Slider_DPI_All.TextBox_DPI.Text = "100";
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = 100;
					DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = 100;
				}
				DataCenter._MainWindow.Device_Mouse_GM6070.Set_Sensor_Data(false);
				break;
			}
			// Indices 0..7 are reported as 125, 250, 500, 1000, 1500, 2000, 2500 and 3000 for both
			// model families.
			switch (ComboBox_PollingRateSwitch.SelectedIndex)
			{
			case 0:
				DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_125");
				break;
			case 1:
				DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_250");
				break;
			case 2:
				DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_500");
				break;
			case 3:
				DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_1000");
				break;
			case 4:
				DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_1500");
				break;
			case 5:
				DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_2000");
				break;
			case 6:
				DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_2500");
				break;
			case 7:
				DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_3000");
				break;
			}
			switch (ComboBox_LiftDistanceSwitch.SelectedIndex)
			{
			case 0:
				DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_" + text + "_Low");
				break;
			case 1:
				DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_" + text + "_Medium");
				break;
			case 2:
				DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_" + text + "_High");
				break;
			}
			// The slider's double is appended in default formatting, for example
			// "Mouse_AngleSnapping_GM70_1".
			DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_" + text + "_" + Slider_AngleSnapping._slider.Value);
			Canvas_PopContent.IsEnabled = true;
		}));
	}

	/// <summary>
	/// An empty box becomes "100" on any key release. Only Enter with text that parses as an
	/// integer applies the value; anything else leaves the sliders untouched.
	/// </summary>
	private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
	{
		if ((sender as TextBox).Text == "")
		{
			(sender as TextBox).Text = "100";
		}
		if (e.Key == Key.Return && int.TryParse((sender as TextBox).Text, out var result))
		{
			(sender as TextBox).Text = result.ToString();
			// Caps by model: 10800 for GM60 and 18000 for GM70 models.
			switch (DataCenter._MainWindow.MouseType)
			{
			case MainWindow.EnumMouseType.GM60:
				if (result > 10800)
				{
					result = 10800;
					(sender as TextBox).Text = "10800";
				}
				break;
			case MainWindow.EnumMouseType.GM70_ND:
			case MainWindow.EnumMouseType.GM70_NDWL:
			case MainWindow.EnumMouseType.GM70_TI:
			case MainWindow.EnumMouseType.GM70_TIWL:
				if (result > 18000)
				{
					result = 18000;
					(sender as TextBox).Text = "18000";
				}
				break;
			}
			// Rounds down to a whole hundred, then enforces at least 100. For example, 12345 gives
			// 12300, and 99 gives 0, which is then raised to 100.
			result -= result % 100;
			if (result < 100)
			{
				result = 100;
				(sender as TextBox).Text = "100";
			}
			// Editing the All box pushes the value to X, Y and All together. Editing X or Y
			// updates only that axis. Slider values are the DPI divided by 100.
			if (Slider_DPI_All.TextBox_DPI.IsFocused)
			{
				Slider_DPI_X._slider.Value = result / 100;
				Slider_DPI_Y._slider.Value = result / 100;
				Slider_DPI_All._slider.Value = result / 100;
				Slider_DPI_X.TextBox_DPI.Text = result.ToString();
				Slider_DPI_Y.TextBox_DPI.Text = result.ToString();
				Slider_DPI_All.TextBox_DPI.Text = result.ToString();
			}
			else if (Slider_DPI_X.TextBox_DPI.IsFocused)
			{
				Slider_DPI_X._slider.Value = result / 100;
				Slider_DPI_X.TextBox_DPI.Text = result.ToString();
			}
			else if (Slider_DPI_Y.TextBox_DPI.IsFocused)
			{
				Slider_DPI_Y._slider.Value = result / 100;
				Slider_DPI_Y.TextBox_DPI.Text = result.ToString();
			}
		}
	}

	/// <summary>
	/// Records the new index as MacroName, which names the macro file Button_Illumination loads.
	/// While bSelf is true, the selection only updates MacroName and writes nothing to the device.
	/// </summary>
	private void ComboBox_MacroStitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		DataCenter._MainWindow.Device_Mouse_GM6070.MacroName = ComboBox_MacroStitch.SelectedIndex.ToString();
		if (!bSelf)
		{
			ButtonFunction_Macro(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);
		}
	}
}
