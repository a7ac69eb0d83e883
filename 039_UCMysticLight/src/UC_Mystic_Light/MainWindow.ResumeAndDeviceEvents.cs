/*
 * Handles background notifications for the lighting UI. A resume routine shows a pop-up message,
 * then polls one of four wireless devices until it answers again. Three management-event handlers
 * cover game mode, device changes and knob-controller input. The device-change handler fetches the
 * part list from a client component with retries, rebuilds MainData.List_PartItem and the button
 * strip, and reports a device summary to the main UI. Changes to WPF controls are posted through a
 * Dispatcher, while sleeps, polling and retries block whichever thread runs them.
 */
using CS_CommonAPI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Runtime;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace UC_Mystic_Light;

public partial class MainWindow : UserControl, IComponentConnector
{
	/// <summary>
	/// Blocks with Thread.Sleep while polling, so it must run on a worker thread; on the UI thread
	/// it would stall the dispatcher that has to show and hide the message. The pop-up is queued
	/// first. The matching device branch then writes its SetLED registry value as False while
	/// waiting and True once the device answers.
	/// </summary>
	public void S3S4ResumeFromSuspendThread()
	{
		// Reuses the shared pop-up control in MainData, creating it only on first use, and makes
		// it the only child of the message canvas before the mask is shown.
		base.Dispatcher.BeginInvoke((Action)delegate
		{
			if (MainData.Mouse_PowerSave_Message == null)
			{
				MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
			}
			MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = TryFindResource("ML_StringLabelF22ErrorMessage") as string;
			Canvas_Message_Style2.Children.Clear();
			Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
			grid_Message_Style2.Visibility = Visibility.Visible;
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
		});
		// Only the first device ID found in CurrentPartTag picks a branch; if none match, the
		// message stays visible and no polling happens.
		if (CurrentPartTag.Contains("VID_0DB0&PID_0D3B"))
		{
			MainData.LogMessage.WriteErrLog("-ResumeFromSuspend GM31W PopWindows Open");
			MainData.SetRegKey("LED", "GM31WSetLED", "False", Microsoft.Win32.RegistryValueKind.String);
			// Loops while bMouseHotkey_F22_PopWindows is true, calling Init once a second; this
			// branch never clears the flag itself, so it leaves only when the flag reads false
			// after a pass.
			while (bMouseHotkey_F22_PopWindows)
			{
				Thread.Sleep(1000);
				Multimedia.Device_GM31W.Init();
				if (!bMouseHotkey_F22_PopWindows)
				{
					// Hides the message only if it is still visible, so a second close does not
					// send another hide-mask command.
					base.Dispatcher.BeginInvoke((Action)delegate
					{
						if (grid_Message_Style2.Visibility == Visibility.Visible)
						{
							grid_Message_Style2.Visibility = Visibility.Collapsed;
							DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
						}
					});
					bMouseHotkey_F22_PopWindows = false;
					MainData.LogMessage.WriteErrLog("-GM31W PopWindows close");
					MainData.SetRegKey("LED", "GM31WSetLED", "True", Microsoft.Win32.RegistryValueKind.String);
					break;
				}
			}
			// Re-arms the flag for the next resume, whether or not the loop ran at all.
			bMouseHotkey_F22_PopWindows = true;
		}
		else if (CurrentPartTag.Contains("VID_0DB0&PID_0D5B"))
		{
			MainData.LogMessage.WriteErrLog("-ResumeFromSuspend GM51W PopWindows Open");
			MainData.SetRegKey("LED", "GM51WSetLED", "False", Microsoft.Win32.RegistryValueKind.String);
			while (bMouseHotkey_F22_PopWindows)
			{
				Thread.Sleep(1000);
				// A MAC number of zero counts as the device not answering yet; any other value
				// ends the wait. There is no retry limit, so with no answer this polls once a
				// second indefinitely.
				if (Multimedia.Device_GM51W.GetMACNumber() == 0)
				{
					bMouseHotkey_F22_PopWindows = true;
				}
				else
				{
					bMouseHotkey_F22_PopWindows = false;
				}
				if (!bMouseHotkey_F22_PopWindows)
				{
					base.Dispatcher.BeginInvoke((Action)delegate
					{
						if (grid_Message_Style2.Visibility == Visibility.Visible)
						{
							grid_Message_Style2.Visibility = Visibility.Collapsed;
							DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
						}
					});
					bMouseHotkey_F22_PopWindows = false;
					MainData.LogMessage.WriteErrLog("-GM51W PopWindows close");
					MainData.SetRegKey("LED", "GM51WSetLED", "True", Microsoft.Win32.RegistryValueKind.String);
					break;
				}
			}
			bMouseHotkey_F22_PopWindows = true;
		}
		else if (CurrentPartTag.Contains(Class_VERSA300Elite.DeviceID))
		{
			MainData.LogMessage.WriteErrLog("-ResumeFromSuspend VERSA300Elite PopWindows Open");
			MainData.SetRegKey("LED", "VERSA300EliteSetLED", "False", Microsoft.Win32.RegistryValueKind.String);
			while (bMouseHotkey_F22_PopWindows)
			{
				Thread.Sleep(1000);
				// Same poll-and-close sequence as the previous branch, differing only in the
				// device object, log text and registry value name.
				if (Multimedia.Device_VERSA300Elite.GetMACNumber() == 0)
				{
					bMouseHotkey_F22_PopWindows = true;
				}
				else
				{
					bMouseHotkey_F22_PopWindows = false;
				}
				if (!bMouseHotkey_F22_PopWindows)
				{
					base.Dispatcher.BeginInvoke((Action)delegate
					{
						if (grid_Message_Style2.Visibility == Visibility.Visible)
						{
							grid_Message_Style2.Visibility = Visibility.Collapsed;
							DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
						}
					});
					bMouseHotkey_F22_PopWindows = false;
					MainData.LogMessage.WriteErrLog("-VERSA300Elite PopWindows close");
					MainData.SetRegKey("LED", "VERSA300EliteSetLED", "True", Microsoft.Win32.RegistryValueKind.String);
					break;
				}
			}
			bMouseHotkey_F22_PopWindows = true;
		}
		else if (CurrentPartTag.Contains(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID))
		{
			MainData.LogMessage.WriteErrLog("-ResumeFromSuspend VERSA_WIRELESS_MLG_EDITION PopWindows Open");
			MainData.SetRegKey("LED", "VERSA_WIRELESS_MLG_EDITIONSetLED", "False", Microsoft.Win32.RegistryValueKind.String);
			while (bMouseHotkey_F22_PopWindows)
			{
				Thread.Sleep(1000);
				// Same poll-and-close sequence again, with its own device object, log text and
				// registry value name.
				if (Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.GetMACNumber() == 0)
				{
					bMouseHotkey_F22_PopWindows = true;
				}
				else
				{
					bMouseHotkey_F22_PopWindows = false;
				}
				if (!bMouseHotkey_F22_PopWindows)
				{
					base.Dispatcher.BeginInvoke((Action)delegate
					{
						if (grid_Message_Style2.Visibility == Visibility.Visible)
						{
							grid_Message_Style2.Visibility = Visibility.Collapsed;
							DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
						}
					});
					bMouseHotkey_F22_PopWindows = false;
					MainData.LogMessage.WriteErrLog("-VERSA_WIRELESS_MLG_EDITION PopWindows close");
					MainData.SetRegKey("LED", "VERSA_WIRELESS_MLG_EDITIONSetLED", "True", Microsoft.Win32.RegistryValueKind.String);
					break;
				}
			}
			bMouseHotkey_F22_PopWindows = true;
		}
	}

	/// <summary>
	/// Management event callback, so it runs off the UI thread. The event is ignored unless the
	/// named service process is running; if the process lookup throws, the event is still handled.
	/// </summary>
	internal void GameModeSettingEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
	{
		try
		{
			if (Process.GetProcessesByName("LightKeeperService").Length == 0)
			{
				return;
			}
		}
		catch
		{
		}
        Application.Current.Dispatcher.BeginInvoke((Action)delegate
        {
            try
            {
                // Creates the ambient window and its game-mode panel on demand so GameModeChanged
                // has a target, and reloads game data before the panel is told; any exception here
                // is swallowed.
                if (MainData.ambi_window == null)
                {
                    MainData.ambi_window = new AmbiWindow();
                }
                MainData.GetGameData_GameMode();
                if (MainData.ambi_window.Panel_GameMode == null)
                {
                    MainData.ambi_window.Panel_GameMode = new UC_Mystic_Light.UC_TabPages.UC_Panel_GameMode();
                }
                MainData.ambi_window.Panel_GameMode.GameModeChanged();
            }
            catch
            {
            }
        });
	}

	/// <summary>
	/// Acts only when the registry value MAG_DeviceChanged is exactly True, and clears it first so
	/// the same change is not handled twice.
	/// </summary>
	internal void MAGDeviceChangedEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
	{
		try
		{
			string changed = MainData.GetRegKey("LED", "MAG_DeviceChanged");
			if (string.IsNullOrEmpty(changed) || !(changed == "True"))
			{
				return;
			}
			MainData.SetRegKey("LED", "MAG_DeviceChanged", "", Microsoft.Win32.RegistryValueKind.String);
			Thread.Sleep(20);
			Application.Current.Dispatcher.BeginInvoke((Action)delegate
			{
				// Requests the part list from the client component up to 90 times, once a second.
				// A reply of two bytes or fewer counts as no data. On success the UTF-8 JSON is
				// parsed into List_Struct_PartItem. If every try fails, the list stays cleared and
				// the parts list below ends up empty.
				byte[] request2 = new byte[2] { 1, 1 };
				int j = 0;
				if (DataCenter.List_Struct_PartItem == null)
				{
					DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();
				}
				DataCenter.List_Struct_PartItem.Clear();
				for (; j < 90; j++)
				{
					byte[] array = C_Client.SendData(DataCenter.ComponentID, request2);
					if (array.Length > 2)
					{
						DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(Encoding.UTF8.GetString(array));
						PluginClass.StructPartItemToPartItem();
						break;
					}
					Thread.Sleep(1000);
				}
				// j is the number of empty replies before success, or 90 when none succeeded.
				MainData.LogMessage.WriteErrLog("-MAGDeviceChanged GetDataCount:" + j);
				if (MainData.List_PartItem == null)
				{
					MainData.List_PartItem = new List<PartItem>();
				}
				// Keeps the previous part count before clearing; the list_All scan below removes
				// that value, and the same group later receives the new count.
				int count = MainData.List_PartItem.Count;
				MainData.List_PartItem.Clear();
				// Copies each received struct into a PartItem. The 0/1 integer flags become bools,
				// arrays become lists, and the RGB components are converted to bytes.
				// ExtendParameter1 is copied only when present.
				for (int i = 0; i < DataCenter.List_Struct_PartItem.Count; i++)
				{
					PartItem partItem = new PartItem();
					partItem.Index = DataCenter.List_Struct_PartItem[i].Index;
					partItem.ItemType = DataCenter.List_Struct_PartItem[i].ItemType;
					partItem.LEDEffect = DataCenter.List_Struct_PartItem[i].LEDEffect == 1;
					partItem.MainDevice = DataCenter.List_Struct_PartItem[i].MainDevice;
					partItem.Chipest = DataCenter.List_Struct_PartItem[i].Chipest.ToList();
					partItem.ShowName = DataCenter.List_Struct_PartItem[i].ShowName;
					partItem.DeviceName = DataCenter.List_Struct_PartItem[i].DeviceName.ToList();
					partItem.StyleIsEnabled = DataCenter.List_Struct_PartItem[i].StyleIsEnabled == 1;
					partItem.Style = DataCenter.List_Struct_PartItem[i].Style.ToList();
					partItem.StyleID = DataCenter.List_Struct_PartItem[i].StyleID.ToList();
					partItem.StyleText = DataCenter.List_Struct_PartItem[i].StyleText.ToList();
					partItem.StyleSelectIndex = DataCenter.List_Struct_PartItem[i].StyleSelectIndex;
					if (DataCenter.List_Struct_PartItem[i].ExtendParameter1 != null)
					{
						partItem.ExtendParameter1 = DataCenter.List_Struct_PartItem[i].ExtendParameter1.ToList();
					}
					partItem.DefaultRGBValue = new byte[3];
					partItem.DefaultRGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[0]);
					partItem.DefaultRGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[1]);
					partItem.DefaultRGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[2]);
					partItem.RGBValue = new byte[3];
					partItem.RGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[0]);
					partItem.RGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[1]);
					partItem.RGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[2]);
					partItem.RGBMode = DataCenter.List_Struct_PartItem[i].RGBMode == 1;
					partItem.Speed = DataCenter.List_Struct_PartItem[i].Speed;
					partItem.Brightness = DataCenter.List_Struct_PartItem[i].Brightness;
					partItem.Filter_Device = DataCenter.List_Struct_PartItem[i].Filter_Device;
					partItem.Filter_Style = DataCenter.List_Struct_PartItem[i].Filter_Style.ToList();
					MainData.List_PartItem.Add(partItem);
				}
				List<int> list = new List<int>();
				int num = -1;
				list.Clear();
				int num2 = -1;
				// Finds the first group in list_All that holds the old count and removes that one
				// entry, recording the group in num2. The outer scan stops early only when that
				// group index is above zero.
				for (int k = 0; k < list_All.Count; k++)
				{
					for (int l = 0; l < list_All[k].Count; l++)
					{
						if (count == list_All[k][l])
						{
							list_All[k].RemoveAt(l);
							num2 = k;
							break;
						}
					}
					if (num2 > 0)
					{
						break;
					}
				}
				list.Clear();
				// Collects the part index of every existing button whose tag contains
				// VID_1462&PID_3FA4.
				for (int m = 0; m < StackButtonArray.Length; m++)
				{
					if (StackButtonArray[m] != null && StackButtonArray[m].stack_button.Tag.ToString().IndexOf("VID_1462&PID_3FA4") > -1)
					{
						// Button tags have the form "style|device|index|n", so field 2 is the
						// part index. For example, "Style_Button_Monitor|VID_1462&PID_3FA4|2|1" gives 2.
						num = Convert.ToInt32(StackButtonArray[m].stack_button.Tag.ToString().Split('|')[2]);
						list.Add(num);
					}
				}
				// ChangeAllLists with -1 is applied to the whole set first. Buttons are then
				// removed from the last collected index down, so each removal cannot shift indexes
				// still waiting. CurrentPartIndex drops by one for each removed part below it.
				// Example: indexes [1,3] and current 4: removing 3 gives 3, then removing 1 gives
				// 2.
				if (list.Count > 0)
				{
					ChangeAllLists(list, -1);
				}
				for (int num3 = list.Count - 1; num3 >= 0; num3--)
				{
					ChangeAllLists(list[num3]);
					ModifyButtonArray(1, "VID_1462&PID_3FA4|" + list[num3] + "|1");
					IconCount--;
					ChangeZone(IconCount, StackButtonArray);
					if (CurrentPartIndex > list[num3])
					{
						CurrentPartIndex--;
					}
				}
				// Keeps the first temp entry's Index in step with the adjusted CurrentPartIndex;
				// an exception here is ignored.
				if (CurrentPartIndex > -1 && tempList[0] != null)
				{
					try
					{
						tempList[0].Index = CurrentPartIndex;
					}
					catch
					{
					}
				}
				// Adds a Style_Button_Monitor button for every part from the first
				// VID_1462&PID_3FA4 match onward whose MainDevice equals that ID, saving data and
				// re-zoning after each one.
				num = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_1462&PID_3FA4");
				if (num > -1)
				{
					MainData.LogMessage.WriteErrLog("-ADD VID_1462&PID_3FA4 ");
					for (int n = num; n < MainData.List_PartItem.Count; n++)
					{
						if (!(MainData.List_PartItem[n].MainDevice == "VID_1462&PID_3FA4"))
						{
							continue;
						}
						string type = "Style_Button_Monitor";
						ModifyButtonArray(0, "VID_1462&PID_3FA4|" + n + "|1", type);
						IconCount++;
						// MAG_AllSync is comma-separated. Containing Create,AllSync ticks the sync
						// box of every 3FA4 button and turns off the part's own LED effect. A
						// third field is parsed as an integer and passed with the first match
						// index: "Create,AllSync,2" gives Monitor_3FA4_Change(num, 2).
						string regKey = MainData.GetRegKey("LED", "MAG_AllSync");
						if (regKey.Contains("Create,AllSync"))
						{
							for (int num4 = 0; num4 < StackButtonArray.Length; num4++)
							{
								if (StackButtonArray[num4] != null && StackButtonNameArray[num4].Contains("VID_1462&PID_3FA4"))
								{
									StackButtonArray[num4].SyncCheck.IsChecked = true;
								}
							}
							MainData.List_PartItem[n].LEDEffect = false;
						}
						string[] array = regKey.Split(',');
						if (array.Length > 2)
						{
							Monitor_3FA4_Change(num, Convert.ToInt32(array[2]));
						}
						MainData.SaveData();
						ChangeZone(IconCount, StackButtonArray);
					}
				}
				else
				{
					MainData.LogMessage.WriteErrLog("-No VID_1462&PID_3FA4 ");
				}
				// Puts the new part count into the group the old count was removed from, but only
				// when that group index is above zero.
				if (num2 > 0)
				{
					list_All[num2].Add(MainData.List_PartItem.Count);
				}
				// With parts present, the three device profile buttons are shown and ambient mode
				// is hidden, and a checked ambient mode moves to profile 1. With no parts the
				// panel is closed.
				if (MainData.List_PartItem.Count > 0)
				{
					RadioButton_MainDevicesProfile1.Visibility = Visibility.Visible;
					RadioButton_MainDevicesProfile2.Visibility = Visibility.Visible;
					RadioButton_MainDevicesProfile3.Visibility = Visibility.Visible;
					RadioButton_MainAmbientMode.Visibility = Visibility.Collapsed;
					if (RadioButton_MainAmbientMode.IsChecked.GetValueOrDefault())
					{
						RadioButton_MainDevicesProfile1.IsChecked = true;
					}
					else if (RadioButton_MainDevicesProfile1.IsChecked.GetValueOrDefault() || RadioButton_MainDevicesProfile2.IsChecked.GetValueOrDefault() || RadioButton_MainDevicesProfile3.IsChecked.GetValueOrDefault())
					{
						CanvasMain.Visibility = Visibility.Visible;
						Main_ML_Devices.Visibility = Visibility.Visible;
					}
					// Opens the first button's page when the first part is the 3FA4 device.
					if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_3FA4")
					{
						stack_button_Click(StackButtonArray[0].stack_button, null);
					}
				}
				else
				{
					Button_Close_Click();
				}
				// Rebuilds AllSyncChan as the tags of all sync-checked buttons, including the
				// separate ABL device button, each followed by a comma.
				string text = "";
				for (int num5 = 0; num5 < StackButtonArray.Length; num5++)
				{
					if (StackButtonArray[num5] != null && StackButtonArray[num5].SyncCheck.IsChecked.GetValueOrDefault())
					{
						text = text + StackButtonArray[num5].stack_button.Tag.ToString() + ",";
					}
				}
				if (Style_Button_ABLdevice.SyncCheck.IsChecked.GetValueOrDefault())
				{
					text = text + Style_Button_ABLdevice.stack_button.Tag.ToString() + ",";
				}
				MainData.SetRegKey("LED", "AllSyncChan", text, Microsoft.Win32.RegistryValueKind.String);
				MainData.SaveData(false);
				// The && chain binds before ||. A page is reselected when the user was on a 3FA4
				// page outside all-sync that SSimulationData does not list, or when all-sync is
				// checked but hidden.
				if (!AllSync.IsChecked.Value && CurrentPartTag.IndexOf("VID_1462&PID_3FA4", StringComparison.InvariantCultureIgnoreCase) > -1 && !MainData.GetRegKey("LED", "SSimulationData").Contains("VID_1462&PID_3FA4") || (AllSync.IsChecked.Value && AllSync.Visibility == Visibility.Hidden))
				{
					if (StackButtonArray[0] != null)
					{
						try
						{
							CurrentPartIndex = 0;
							// With per-key all-sync on and more than one part, a first part with
							// one of the listed device IDs makes the second button open instead of
							// the first.
							if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1602" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1604" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1606" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1608" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_2633" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1603" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1607" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1801" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_2654" || MainData.List_PartItem[0].MainDevice == Class_26Zone.DeviceID))
							{
								CurrentPartIndex++;
							}
							// A failing click, such as an index past the array, is logged rather
							// than thrown.
							stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
						}
						catch (Exception value)
						{
							MainData.LogMessage.WriteErrLog("Check if current page disappear unknown error : " + value);
						}
					}
					else
					{
						Button_Close_Click();
					}
				}
				else if (StackButtonArray[0] != null)
				{
					try
					{
						// If the current page was a 3FA4 page, every Style_Button_Monitor button
						// is clicked in order, so the last one ends up selected.
						if (CurrentPartTag.Contains("VID_1462&PID_3FA4"))
						{
							for (int num6 = 0; num6 < StackButtonArray.Length; num6++)
							{
								if (StackButtonArray[num6].ButtonStyle == "Style_Button_Monitor")
								{
									stack_button_Click(StackButtonArray[num6].stack_button, null);
								}
							}
						}
					}
					catch (Exception value2)
					{
						MainData.LogMessage.WriteErrLog("Check if current page disappear unknown error : " + value2);
					}
				}
				else
				{
					Button_Close_Click();
				}
				// Builds the status string: ML_1 or ML_0 by part presence, then a semicolon and a
				// label, then ;AB_1 or ;AB_0. Example: two parts and no ambient link list give
				// "ML_1;<Mystic Light label>;AB_0".
				DataCenter.str_device = "ML_";
				DataCenter.str_device += ((MainData.List_PartItem.Count > 0) ? "1" : "0");
				// Only on Intel platforms with no parts can an ambient link list switch the UI to
				// ambient mode. That shows the ambient and game-sync controls and replaces the
				// string with ML_1 and the ambient label.
				if (MainData.List_PartItem.Count <= 0 && DataCenter.PlatformInfo.PlatformType == Enum_Platform.intel)
				{
					if (MainData.CheckAmbientLinkList())
					{
						RadioButton_MainDevicesProfile1.Visibility = Visibility.Collapsed;
						RadioButton_MainDevicesProfile2.Visibility = Visibility.Collapsed;
						RadioButton_MainDevicesProfile3.Visibility = Visibility.Collapsed;
						RadioButton_MainAmbientMode.Visibility = Visibility.Visible;
						if (RadioButton_MainDevicesProfile1.IsChecked.GetValueOrDefault() || RadioButton_MainDevicesProfile2.IsChecked.GetValueOrDefault() || RadioButton_MainDevicesProfile3.IsChecked.GetValueOrDefault())
						{
							RadioButton_MainAmbientMode.IsChecked = true;
						}
						Img_AmbientLinkTag.Visibility = Visibility.Visible;
						Img_GameSync.Visibility = Visibility.Visible;
						GameSyncCheck.Visibility = Visibility.Visible;
						RadioButton_MainGameSync.Visibility = Visibility.Visible;
						RadioButton_MainAmbientLink.Visibility = Visibility.Visible;
						DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelAmbientLink");
						DataCenter.DisplayName = new string[1] { TryFindResource("StringLabelAmbientLink") as string };
					}
					else
					{
						DataCenter.str_device = DataCenter.str_device + ";" + TryFindResource("StringLabelMysticLight");
						DataCenter.DisplayName = new string[1] { TryFindResource("StringLabelMysticLight") as string };
						AmbientLight.IsChecked = false;
						AmbientLight_Close();
						test.Visibility = Visibility.Collapsed;
					}
				}
				else
				{
					DataCenter.str_device = DataCenter.str_device + ";" + TryFindResource("StringLabelMysticLight");
					DataCenter.DisplayName = new string[1] { TryFindResource("StringLabelMysticLight") as string };
					AmbientLight.IsChecked = false;
					AmbientLight_Close();
					test.Visibility = Visibility.Collapsed;
				}
				DataCenter.str_device += (MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0");
				// The message to the main UI is this fixed eight-byte header followed by the UTF-8
				// bytes of str_device; the same string is saved as Show_ML_AB.
				byte[] array2 = new byte[8] { 3, 0, 0, 1, byte.MaxValue, byte.MaxValue, byte.MaxValue, 1 };
				byte[] bytes = Encoding.UTF8.GetBytes(DataCenter.str_device);
				Array.Resize(ref array2, 8 + bytes.Length);
				Array.Copy(bytes, 0, array2, 8, bytes.Length);
				DataCenter.Transfer_ToUI("MainUI", array2);
				MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, Microsoft.Win32.RegistryValueKind.String);
			});
		}
		catch (Exception ex)
		{
			MainData.LogMessage.WriteErrLog("-MAGDeviceChanged EX:" + ex);
		}
	}

	/// <summary>
	/// Reacts to knob-controller values under an external registry key and does nothing unless
	/// Apply is 1. After handling, Apply is set to 2. Any exception, including a failed registry
	/// read, skips that write.
	/// </summary>
	internal void Ti5_OLEDBTNEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
	{
		try
		{
			if (MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "Apply") != 1)
			{
				return;
			}
			switch (MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "IsAllSync"))
			{
			// All-sync mode: the requested style index must lie within list_All. The group holding
			// part 0 replaces the target group's contents and is then emptied, unless it already
			// is the target. Example: [[],[0,2],[]] with target 2 becomes [[],[],[0,2]].
			case 1:
			{
				int num2 = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "LedStyle_AllSync");
				if (num2 > -1 && num2 < list_All.Count)
				{
					bool flag = false;
					foreach (List<int> item in list_All)
					{
						for (int j = 0; j < item.Count; j++)
						{
							if (item[j] == 0)
							{
								if (!ReferenceEquals(item, list_All[num2]))
								{
									list_All[num2].Clear();
									foreach (int item2 in item)
									{
										list_All[num2].Add(item2);
									}
									item.Clear();
								}
								flag = true;
								break;
							}
						}
						if (flag)
						{
							break;
						}
					}
					// The profile and the registry index are written on this thread; only the
					// combo box update is posted to the UI.
					SaveProfile("ML3.cfg");
					CurrentAllSyncStyleIndex = num2;
					MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString(), Microsoft.Win32.RegistryValueKind.String);
					Application.Current.Dispatcher.BeginInvoke((Action)delegate
					{
						ComboBox_Style.SelectedIndex = num2;
					});
				}
				break;
			}
			// Single-part mode for part 0: the style index must lie within its Style list. With
			// LEDEffect off, the sync box is unticked on the UI thread while this thread spins in
			// 5 ms steps, so the profile is saved only after ChangeAllLists has run.
			case 2:
			{
				int num = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "LedStyle_Ti5");
				if (num <= -1 || num >= MainData.List_PartItem[0].Style.Count)
				{
					break;
				}
				if (!MainData.List_PartItem[0].LEDEffect)
				{
					bool bWait = true;
					Application.Current.Dispatcher.BeginInvoke((Action)delegate
					{
						try
						{
							SetAnimation();
						}
						catch
						{
						}
						List<int> list = new List<int>();
						StackButtonArray[0].SyncCheck.IsChecked = false;
						list.Add(0);
						ChangeAllLists(list, -1);
						bWait = false;
					});
					while (bWait)
					{
						Thread.Sleep(5);
					}
					SaveProfile("ML3.cfg");
					MainData.List_PartItem[0].LEDEffect = true;
				}
				// The combo box follows the knob only when the current page tag contains one of
				// two names. The RGB text boxes are refreshed with IsTextChangeEvent set true for
				// the duration.
				Application.Current.Dispatcher.BeginInvoke((Action)delegate
				{
					if (CurrentPartTag.IndexOf("Aegis Ti5") > -1 || CurrentPartTag.IndexOf("Trident X2") > -1)
					{
						ComboBox_Style.SelectedIndex = num;
					}
					if (ColorPalette.Image_ColorPalette.IsEnabled)
					{
						IsTextChangeEvent = true;
						ColorPalette.Text_ColorR.Text = MainData.List_PartItem[0].RGBValue[0].ToString();
						ColorPalette.Text_ColorG.Text = MainData.List_PartItem[0].RGBValue[1].ToString();
						ColorPalette.Text_ColorB.Text = MainData.List_PartItem[0].RGBValue[2].ToString();
						IsTextChangeEvent = false;
					}
				});
				// Stores the new style index on part 0 and sets ML_UI_Apply before
				// SetSubSyncStatus is called with 3 for part 0's device and index.
				MainData.List_PartItem[0].StyleSelectIndex = num;
				MainData.SetRegKey("LED", "ML_UI_Apply", "True", Microsoft.Win32.RegistryValueKind.String);
				MainData.SetSubSyncStatus(MainData.List_PartItem[0].MainDevice, 3, MainData.List_PartItem[0].Index);
				break;
			}
			}
			MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "Apply", 2, Microsoft.Win32.RegistryValueKind.DWord);
		}
		catch
		{
		}
	}
}
