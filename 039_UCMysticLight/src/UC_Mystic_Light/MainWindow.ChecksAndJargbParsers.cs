/*
 * Handles the LED settings view's input limits, platform and device-name checks, watcher callbacks
 * and the parsing of comma-separated LED records into MainData. The registry watcher handlers read
 * keys through MainData.GetRegKey and either reload data or queue UI changes on the dispatcher,
 * because only that thread may touch the controls. The hotkey path runs from the LED watcher into
 * Hotkey_UICheckReFlash, which re-selects the current part by replaying a click on its stack
 * button. The JARGB v2 parsers fill MainData.Led_Settings or Led_Settings_MB800 for one port
 * index, and the record layout depends on whether the first chipset of the current part is
 * NUC126_MB800. The style helpers translate between numeric style codes and style names in both
 * directions.
 */
namespace UC_Mystic_Light;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;
using System.Management;
using System.Timers;
using System.Linq;
using System.Resources;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using static CS_CommonAPI.CommonAPI;
using CS_CommonAPI;

/// <summary>
/// MainWindow.xaml 的互動邏輯
/// </summary>
public partial class MainWindow : UserControl
{
    #region ---Method---
    // MB times TextBox
	private void tbxCycleNumber_TextChanged(object sender, TextChangedEventArgs e)
	{
		// Clamps the cycle count in place: 1 to 180 when the first part item's first chipset is
		// NUC126_MB800, otherwise 1 to 200. Writing Text here raises TextChanged again, but the
		// clamped value then parses inside the range, so the second pass changes nothing and the
		// recursion stops.
		if (int.TryParse((sender as TextBox).Text, out var result))
		{
			// The chipset check looks at List_PartItem[0], not at the device selected in the combo
			// box.
			if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
			{
                if (result > 180)
                {
                    result = 180;
                    (sender as TextBox).Text = "180";
                }
                if (result < 1)
                {
                    result = 1;
                    (sender as TextBox).Text = "1";
                }
            }
            else
			{
				// Example: typing 250 outside the NUC126_MB800 case sets result and Text to 200,
				// and the second pass sees 200 and leaves it.
				if (result > 200)
				{
					result = 200;
					(sender as TextBox).Text = "200";
				}
				if (result < 1)
				{
					result = 1;
					(sender as TextBox).Text = "1";
				}

				// A743 TIME=116
				if (CurrentPartTag.Contains("Style_Button_MB"))
				{
					// The selected combo index is used directly as an index into List_PartItem, so
					// the Count check below guards against reading past the end.
					int iComboBox_Device_SelectedIndex = ComboBox_Device.SelectedIndex;

					if (MainData.List_PartItem != null && MainData.List_PartItem.Count > iComboBox_Device_SelectedIndex)
					{
						// A part whose ShowName contains "JAF" is capped further at 116. Only Text
						// is rewritten here, and the re-raised event then parses 116.
						if (MainData.List_PartItem[iComboBox_Device_SelectedIndex].ShowName.Contains("JAF") && result > 116)
						{
							(sender as TextBox).Text = "116";
						}
					}
				}
			}
        }
        else if (!string.IsNullOrWhiteSpace((sender as TextBox).Text))
        {
            // Text that is not blank and not an integer is replaced with a default: 30 for
            // NUC126_MB800, 100 otherwise. Blank text is left alone so the user can clear the box
            // while typing.
            if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
            {
                (sender as TextBox).Text = "30";
            }
            else
            {
                (sender as TextBox).Text = "100";
            }
        }
    }
    /// <summary>
    /// Blank text is allowed while typing but not once focus leaves, so an empty box becomes "1".
    /// Both caret visuals are hidden on every focus loss, whichever of the two boxes raised the
    /// event.
    /// </summary>
    private void tbxCycleNumber_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
        {
            (sender as TextBox).Text = "1";
        }

		//Jargb v2     
		JargbV2_CycleNumber_Caret.Visibility = Visibility.Hidden;
		CycleNumber_Caret.Visibility = Visibility.Hidden;
    }
    public void CheckSupportAmbientLink()
    {
        // The work is queued on the UI dispatcher because it sets AmbientLight.IsChecked. The
        // blocking web request inside it runs on that thread as well.
        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            bool Show_AmbientLink = false;
            // The support list check comes first. The local endpoint is queried, with a 500
            // timeout, only when that check passes, because && skips the call otherwise.
            Show_AmbientLink = MainData.CheckAmbientLinkList();
            string url = "http://localhost:1462/sdk/version";
            // A reply without the text "version" counts as no support.
            if (Show_AmbientLink && WebClient.WebRequestGet(url, 500).IndexOf("version") < 0)
            {
                Show_AmbientLink = false;
            }

            // The method can only clear the checkbox. It never sets it to true.
            if (Show_AmbientLink == false)
            {
                AmbientLight.IsChecked = false;
            }
        }));
    }
    /// <summary>
    /// With action 1 the method detects which resource label appears in DataCenter.str_device and
    /// returns 1 or 2; if neither label appears it returns the type passed in, 0 by default. With
    /// action 2 it rewrites the device name for the given type, sends it to the UI and returns the
    /// type unchanged.
    /// </summary>
    public int CheckDisplayName(int type = 0, int action = 1)
    {
        //Get device name
        if (action == 1)
        {
            // TryFindResource returns null when the resource key is missing, and
            // string.IndexOf(null) throws ArgumentNullException, so both label resources must
            // exist.
            if (DataCenter.str_device.IndexOf(this.TryFindResource("StringLabelMysticLight") as string) > -1)
            {
                type = 1;
            }
            else if (DataCenter.str_device.IndexOf(this.TryFindResource("StringLabelAmbientLink") as string) > -1)
            {
                type = 2;
            }
        }// Change device name
        else if (action == 2)
        {
            // The fixed 8-byte header is copied unchanged, and the encoded device string is
            // appended after it.
            byte[] nameChangeCommand = new byte[] { 3, 0, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x01 };//response name change command

            // str_device is expected to hold at least three ';'-separated fields. Only the middle
            // field is replaced, and test[0] and test[2] are reused as they are.
            string[] test = DataCenter.str_device.Split(';');

            switch (type)
            {
                case 1:
                    DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string };
                    // Example: "X;old;Y" becomes "X;" + the MysticLight label + ";Y". Any fields
                    // after the third are dropped.
                    DataCenter.str_device = test[0] + ";" + this.TryFindResource("StringLabelMysticLight")?.ToString() + ";" + test[2];
                    break;
                case 2:
                    DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelAmbientLink") as string };
                    DataCenter.str_device = test[0] + ";" + this.TryFindResource("StringLabelAmbientLink")?.ToString() + ";" + test[2];
                    break;
            }

            // A type other than 1 or 2 leaves str_device as it was, but the command is still built
            // and sent with the current string.
            var bytes2 = Encoding.UTF8.GetBytes(DataCenter.str_device);
            // The array grows from 8 to 8 + the UTF-8 byte count. A 5-byte string such as "a;b;c"
            // gives a 13-byte command with the text at offsets 8 to 12.
            Array.Resize(ref nameChangeCommand, 8 + bytes2.Length);
            Array.Copy(bytes2, 0, nameChangeCommand, 8, bytes2.Length);
            DataCenter.Transfer_ToUI("MainUI", nameChangeCommand);
        }

        return type;
    }
    //feature func
    public bool CheckIsI600()
    {
        bool bResult = false;
        // This is a plain substring test on PlatformInfo.MKT, true if any of three model strings
        // occurs anywhere in it.
        if (DataCenter.PlatformInfo.MKT.IndexOf("Z690") > -1
            || DataCenter.PlatformInfo.MKT.IndexOf("B660") > -1
            || DataCenter.PlatformInfo.MKT.IndexOf("H610") > -1)
        {
            bResult = true;
        }

        return bResult;
    }
    public bool CheckIsI700()
    {
        bool bResult = false;
        // Same substring test as CheckIsI600, with two model strings.
        if (DataCenter.PlatformInfo.MKT.IndexOf("Z790") > -1
            || DataCenter.PlatformInfo.MKT.IndexOf("B760") > -1)
        {
            bResult = true;
        }
        return bResult;
    }
    #endregion
    /// <summary>
    /// Called when the LED registry watcher fires. ManagementEventWatcher raises this on a
    /// background thread, so any UI work it starts must go through the dispatcher.
    /// </summary>
    internal void RegEvent_LEDWatcher_EventArrived(object sender, EventArrivedEventArgs e)
    {

        // No saved SettingData means there is nothing to reload, so the event is ignored.
        if (MainData.GetRegKey("LED", "SettingData") == "") return;

        if (bSyncApplyDataRun == true) return;//同步專用

        // While an apply started from this UI is in progress, the events it causes are swallowed.
        // The flag is cleared only once ML_UI_Apply reads "False", so every event until then is
        // dropped.
        if (bApplyClick == true)
        {
            if (MainData.GetRegKey("LED", "ML_UI_Apply") == "False")
            {
                bApplyClick = false;
            }
            return;
        }
        // LoadData runs before SaveProfile_Device so the profile is saved from the freshly
        // reloaded data.
        MainData.LoadData();

        SaveProfile_Device();

        // With a mouse hotkey device, the UI refreshes only when the bHotkey key was set. The key
        // is reset to "False" so that one hotkey causes exactly one refresh.
        if (bMouseHotkey_Device == true)
        {
            if (MainData.GetRegKey("LED", "bHotkey") == "True")
            {
                MainData.SetRegKey("LED", "bHotkey", "False");
                iUSB_Flag = 0;
            }
            else
            {
                return;
            }
        }
        // A nonzero iUSB_Flag suppresses one refresh and is then cleared, so the next qualifying
        // event refreshes again.
        if (iUSB_Flag == 0)
        {
            Hotkey_UICheckReFlash();
        }
        else
        {
            iUSB_Flag = 0;
        }
    }

    internal void RegEvent_HueInfoWatcher_EventArrived(object sender, EventArrivedEventArgs e)
    {
        // The ambient device button shows when either the Ambi_HueInfos key or the
        // Ambi_NanoleafInfos key holds something other than "" or "{}". Both keys are checked, so
        // the result does not depend on which watcher fired.
        if ((MainData.GetRegKey("LED", "Ambi_HueInfos") != "" && MainData.GetRegKey("LED", "Ambi_HueInfos") != "{}") || (MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "" && MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "{}"))
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Style_Button_ABLdevice.Visibility = Visibility.Visible;
                // ChangeZone runs after the visibility change so the zone layout is rebuilt with
                // the button shown or collapsed.
                ChangeZone(IconCount, StackButtonArray);

                return;
            }));
        }
        else
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Style_Button_ABLdevice.Visibility = Visibility.Collapsed;
                ChangeZone(IconCount, StackButtonArray);

                return;
            }));
        }

        return;
    }
    internal void RegEvent_NanoInfoWatcher_EventArrived(object sender, EventArrivedEventArgs e)
    {
        // Same body as RegEvent_HueInfoWatcher_EventArrived, so either watcher gives the same
        // visibility for the same registry state.
        if ((MainData.GetRegKey("LED", "Ambi_HueInfos") != "" && MainData.GetRegKey("LED", "Ambi_HueInfos") != "{}") || (MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "" && MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "{}"))
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Style_Button_ABLdevice.Visibility = Visibility.Visible;
                ChangeZone(IconCount, StackButtonArray);

                return;
            }));
        }
        else
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Style_Button_ABLdevice.Visibility = Visibility.Collapsed;
                ChangeZone(IconCount, StackButtonArray);

                return;
            }));
        }

        return;
    }
    private void Hotkey_UICheckReFlash()
    {
        // The refresh applies only when the current part tag contains one of these ID substrings
        // or one of the two DeviceID values. Other devices are left as they are.
        if (CurrentPartTag.IndexOf("0D20") > -1 ||
            CurrentPartTag.IndexOf("0D50") > -1 ||
            CurrentPartTag.IndexOf("0D11") > -1 ||
            CurrentPartTag.IndexOf("0D30") > -1 ||
            CurrentPartTag.IndexOf("0D31") > -1 ||
            CurrentPartTag.IndexOf("0D3B") > -1 ||
            CurrentPartTag.IndexOf("0D41") > -1 ||
            CurrentPartTag.IndexOf("0D51") > -1 ||
            CurrentPartTag.IndexOf("0D5B") > -1 ||
            CurrentPartTag.IndexOf("0D60") > -1 ||
            CurrentPartTag.IndexOf("0D70") > -1 ||
            CurrentPartTag.IndexOf("0D7A") > -1 ||
            CurrentPartTag.IndexOf("0D7B") > -1 ||
            CurrentPartTag.IndexOf("0D7C") > -1 ||
            CurrentPartTag.IndexOf(Class_VERSA300Elite.DeviceID) > -1 ||
            CurrentPartTag.IndexOf(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID) > -1)
        {

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Nothing happens while AllSync is checked. Per-device re-selection only makes
                // sense when devices are not synced.
                if (AllSync.IsChecked == false) // 之前改為no ll需要加這段
                {
                    SetAnimationOn();

                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonArray[i] != null)
                        {
                            if (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
                            {
                                // Stack button tags are '|'-separated with at least three fields.
                                // Field 1 must occur in the SSimulationData key, and field 2 is
                                // parsed as an index into List_PartItem.
                                string[] tagFields = StackButtonArray[i].stack_button.Tag.ToString().Split('|');

                                if (MainData.GetRegKey("LED", "SSimulationData").IndexOf(tagFields[1]) >= 0 &&
                                    Convert.ToInt32(tagFields[2]) < MainData.List_PartItem.Count)
                                {
                                    // Sync is unchecked and bHotkey is raised before the simulated
                                    // click, so stack_button_Click sees a hotkey-driven selection.
                                    // It is passed a null event argument.
                                    StackButtonArray[i].SyncCheck.IsChecked = false;
                                    bHotkey = true;
                                    stack_button_Click(StackButtonArray[i].stack_button, null);
                                }
                            }
                        }
                    }
                }
            }));
        }

    }
    /// <summary>
    /// Reads the WMI event's EventType property as text and parses it into PowerEvent, ignoring
    /// case. The using block disposes NewEvent after the read.
    /// </summary>
    public PowerEvent GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
    {
        PowerEvent PE_Result = PowerEvent.Unknow;

        using (ManagementBaseObject e = In_EventArrivedEventArgs.NewEvent)
        {
            // If parsing fails, TryParse writes default(PowerEvent), the value 0, into PE_Result,
            // so the earlier assignment does not survive. A numeric string parses even when no
            // enum member has that value.
            Enum.TryParse<PowerEvent>(Convert.ToString(e["EventType"]), true, out PE_Result);
        }

        return PE_Result;
    }
    /// <summary>
    /// Appends records to the list for jargb_v2_index; it does not clear the list first. An empty
    /// string adds nothing.
    /// </summary>
    private void ParserJargbV2InfoToLed_Settings(int jargb_v2_index, string jargb_info)
    {
        if (!jargb_info.Equals(string.Empty))
        {
            try
            {
                string[] jargb_info_ary = jargb_info.Split(',');
                // Layout is chosen by the current part's first chipset: 21 fields per record for
                // NUC126_MB800, 13 otherwise.
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    // Integer division drops a trailing partial record. For example, 45 fields
                    // give 2 records of 21, and the last 3 fields are ignored.
                    for (int i = 0; i < jargb_info_ary.Length / 21; i++)
                    {
                        LED_Setting_MB800 LED_Setting_MB800_temp = new LED_Setting_MB800();
                        // The ID field is hexadecimal. The other numeric fields are decimal and
                        // must fit a byte, or Convert.ToByte throws.
                        LED_Setting_MB800_temp.Fixed_ID = uint.Parse(jargb_info_ary[i * 21], NumberStyles.HexNumber);
                        LED_Setting_MB800_temp.Style = Convert.ToByte(jargb_info_ary[i * 21 + 1]);
                        LED_Setting_MB800_temp.Color_R1 = Convert.ToByte(jargb_info_ary[i * 21 + 2]);
                        LED_Setting_MB800_temp.Color_G1 = Convert.ToByte(jargb_info_ary[i * 21 + 3]);
                        LED_Setting_MB800_temp.Color_B1 = Convert.ToByte(jargb_info_ary[i * 21 + 4]);
                        LED_Setting_MB800_temp.Color_R2 = Convert.ToByte(jargb_info_ary[i * 21 + 5]);
                        LED_Setting_MB800_temp.Color_G2 = Convert.ToByte(jargb_info_ary[i * 21 + 6]);
                        LED_Setting_MB800_temp.Color_B2 = Convert.ToByte(jargb_info_ary[i * 21 + 7]);
                        LED_Setting_MB800_temp.Color_R3 = Convert.ToByte(jargb_info_ary[i * 21 + 8]);
                        LED_Setting_MB800_temp.Color_G3 = Convert.ToByte(jargb_info_ary[i * 21 + 9]);
                        LED_Setting_MB800_temp.Color_B3 = Convert.ToByte(jargb_info_ary[i * 21 + 10]);
                        LED_Setting_MB800_temp.Color_R4 = Convert.ToByte(jargb_info_ary[i * 21 + 11]);
                        LED_Setting_MB800_temp.Color_G4 = Convert.ToByte(jargb_info_ary[i * 21 + 12]);
                        LED_Setting_MB800_temp.Color_B4 = Convert.ToByte(jargb_info_ary[i * 21 + 13]);
                        LED_Setting_MB800_temp.ColorCount = Convert.ToByte(jargb_info_ary[i * 21 + 14]);
                        // SelectAll is true for any value except "false" in any case, so "0" or ""
                        // also give true.
                        LED_Setting_MB800_temp.SelectAll = !jargb_info_ary[i * 21 + 15].Equals("false", StringComparison.OrdinalIgnoreCase);
                        LED_Setting_MB800_temp.Direction = Convert.ToByte(jargb_info_ary[i * 21 + 16]);
                        LED_Setting_MB800_temp.ColorSelection = Convert.ToByte(jargb_info_ary[i * 21 + 17]);
                        LED_Setting_MB800_temp.Speed = Convert.ToByte(jargb_info_ary[i * 21 + 18]);
                        LED_Setting_MB800_temp.Brightness = Convert.ToByte(jargb_info_ary[i * 21 + 19]);
                        LED_Setting_MB800_temp.LED_Num = Convert.ToByte(jargb_info_ary[i * 21 + 20]);
                        MainData.Led_Settings_MB800[jargb_v2_index].Add(LED_Setting_MB800_temp);
                    }
                }
                else
                {
                    // Example: 26 fields give 2 records, with fields 0 to 12 and 13 to 25. In this
                    // layout Speed and Brightness sit at offsets 5 and 6, between the two colours.
                    for (int i = 0; i < jargb_info_ary.Length / 13; i++)
                    {
                        LED_Setting LED_Setting_temp = new LED_Setting();
                        LED_Setting_temp.Fixed_ID = uint.Parse(jargb_info_ary[i * 13], NumberStyles.HexNumber);
                        LED_Setting_temp.Style = Convert.ToByte(jargb_info_ary[i * 13 + 1]);
                        LED_Setting_temp.Color_R1 = Convert.ToByte(jargb_info_ary[i * 13 + 2]);
                        LED_Setting_temp.Color_G1 = Convert.ToByte(jargb_info_ary[i * 13 + 3]);
                        LED_Setting_temp.Color_B1 = Convert.ToByte(jargb_info_ary[i * 13 + 4]);
                        LED_Setting_temp.Speed = Convert.ToByte(jargb_info_ary[i * 13 + 5]);
                        LED_Setting_temp.Brightness = Convert.ToByte(jargb_info_ary[i * 13 + 6]);
                        LED_Setting_temp.Color_R2 = Convert.ToByte(jargb_info_ary[i * 13 + 7]);
                        LED_Setting_temp.Color_G2 = Convert.ToByte(jargb_info_ary[i * 13 + 8]);
                        LED_Setting_temp.Color_B2 = Convert.ToByte(jargb_info_ary[i * 13 + 9]);
                        LED_Setting_temp.Option_1 = Convert.ToByte(jargb_info_ary[i * 13 + 10]);
                        LED_Setting_temp.Option_2 = Convert.ToByte(jargb_info_ary[i * 13 + 11]);
                        LED_Setting_temp.LED_Num = Convert.ToByte(jargb_info_ary[i * 13 + 12]);
                        MainData.Led_Settings[jargb_v2_index].Add(LED_Setting_temp);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }
    }
    /// <summary>
    /// Same parsing as ParserJargbV2InfoToLed_Settings, field for field, and it also appends to the
    /// same MainData lists.
    /// </summary>
    private void ParserJargbV2InfoToLed_Scan(int jargb_v2_index, string jargb_info)
    {
        if (!jargb_info.Equals(string.Empty))
        {
            try
            {
                string[] jargb_info_ary = jargb_info.Split(',');
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    for (int i = 0; i < jargb_info_ary.Length / 21; i++)
                    {
                        LED_Setting_MB800 LED_Setting_MB800_temp = new LED_Setting_MB800();
                        LED_Setting_MB800_temp.Fixed_ID = uint.Parse(jargb_info_ary[i * 21], NumberStyles.HexNumber);
                        LED_Setting_MB800_temp.Style = Convert.ToByte(jargb_info_ary[i * 21 + 1]);
                        LED_Setting_MB800_temp.Color_R1 = Convert.ToByte(jargb_info_ary[i * 21 + 2]);
                        LED_Setting_MB800_temp.Color_G1 = Convert.ToByte(jargb_info_ary[i * 21 + 3]);
                        LED_Setting_MB800_temp.Color_B1 = Convert.ToByte(jargb_info_ary[i * 21 + 4]);
                        LED_Setting_MB800_temp.Color_R2 = Convert.ToByte(jargb_info_ary[i * 21 + 5]);
                        LED_Setting_MB800_temp.Color_G2 = Convert.ToByte(jargb_info_ary[i * 21 + 6]);
                        LED_Setting_MB800_temp.Color_B2 = Convert.ToByte(jargb_info_ary[i * 21 + 7]);
                        LED_Setting_MB800_temp.Color_R3 = Convert.ToByte(jargb_info_ary[i * 21 + 8]);
                        LED_Setting_MB800_temp.Color_G3 = Convert.ToByte(jargb_info_ary[i * 21 + 9]);
                        LED_Setting_MB800_temp.Color_B3 = Convert.ToByte(jargb_info_ary[i * 21 + 10]);
                        LED_Setting_MB800_temp.Color_R4 = Convert.ToByte(jargb_info_ary[i * 21 + 11]);
                        LED_Setting_MB800_temp.Color_G4 = Convert.ToByte(jargb_info_ary[i * 21 + 12]);
                        LED_Setting_MB800_temp.Color_B4 = Convert.ToByte(jargb_info_ary[i * 21 + 13]);
                        LED_Setting_MB800_temp.ColorCount = Convert.ToByte(jargb_info_ary[i * 21 + 14]);
                        LED_Setting_MB800_temp.SelectAll = !jargb_info_ary[i * 21 + 15].Equals("false", StringComparison.OrdinalIgnoreCase);
                        LED_Setting_MB800_temp.Direction = Convert.ToByte(jargb_info_ary[i * 21 + 16]);
                        LED_Setting_MB800_temp.ColorSelection = Convert.ToByte(jargb_info_ary[i * 21 + 17]);
                        LED_Setting_MB800_temp.Speed = Convert.ToByte(jargb_info_ary[i * 21 + 18]);
                        LED_Setting_MB800_temp.Brightness = Convert.ToByte(jargb_info_ary[i * 21 + 19]);
                        LED_Setting_MB800_temp.LED_Num = Convert.ToByte(jargb_info_ary[i * 21 + 20]);
                        MainData.Led_Settings_MB800[jargb_v2_index].Add(LED_Setting_MB800_temp);
                    }
                }
                else
                {
                    for (int i = 0; i < jargb_info_ary.Length / 13; i++)
                    {
                        LED_Setting LED_Setting_temp = new LED_Setting();
                        LED_Setting_temp.Fixed_ID = uint.Parse(jargb_info_ary[i * 13], NumberStyles.HexNumber);
                        LED_Setting_temp.Style = Convert.ToByte(jargb_info_ary[i * 13 + 1]);
                        LED_Setting_temp.Color_R1 = Convert.ToByte(jargb_info_ary[i * 13 + 2]);
                        LED_Setting_temp.Color_G1 = Convert.ToByte(jargb_info_ary[i * 13 + 3]);
                        LED_Setting_temp.Color_B1 = Convert.ToByte(jargb_info_ary[i * 13 + 4]);
                        LED_Setting_temp.Speed = Convert.ToByte(jargb_info_ary[i * 13 + 5]);
                        LED_Setting_temp.Brightness = Convert.ToByte(jargb_info_ary[i * 13 + 6]);
                        LED_Setting_temp.Color_R2 = Convert.ToByte(jargb_info_ary[i * 13 + 7]);
                        LED_Setting_temp.Color_G2 = Convert.ToByte(jargb_info_ary[i * 13 + 8]);
                        LED_Setting_temp.Color_B2 = Convert.ToByte(jargb_info_ary[i * 13 + 9]);
                        LED_Setting_temp.Option_1 = Convert.ToByte(jargb_info_ary[i * 13 + 10]);
                        LED_Setting_temp.Option_2 = Convert.ToByte(jargb_info_ary[i * 13 + 11]);
                        LED_Setting_temp.LED_Num = Convert.ToByte(jargb_info_ary[i * 13 + 12]);
                        MainData.Led_Settings[jargb_v2_index].Add(LED_Setting_temp);
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }
    }

    /// <summary>
    /// Element 0 is the brightness. After it comes a token stream in which a style name sets the
    /// current style and colour, and each later numeric token is an LED index that takes that style
    /// and colour. Example: "5,Breathing,255,0,0,3,4" sets brightness 5, then LEDs 3 and 4 to
    /// Breathing with red 255,0,0.
    /// </summary>
    public void ParserJargbV2AdvancedInfo(int jargb_v2_index, string jargb_advanced_info)
    {
        string[] jargb_advanced_info_ary = jargb_advanced_info.Split(',');
        string tag = "";
        byte R = 0x00;
        byte G = 0x00;
        byte B = 0x00;
        byte I = 0;
        for (int i = 0; i < jargb_advanced_info_ary.Count(); i++)
        {
            if (i == 0)
            {
                int temp_result = 0;
                // A brightness that is not an integer falls back to 5. Element 0 still goes
                // through the checks below, but while tag is empty it changes nothing.
                MainData.iArrayJargbV2_Brightness[jargb_v2_index] = (int.TryParse(jargb_advanced_info_ary[0], out temp_result)) ? temp_result : 5;
            }
            if (jargb_advanced_info_ary[i].Equals("Breathing"))
            {
                tag = "Breathing";
                // Breathing, Flashing, NoAnimation and Marquee read their colour from the next
                // three fields. The i += 3 plus the loop's i++ then moves on to the first LED
                // index.
                R = Convert.ToByte(jargb_advanced_info_ary[i + 1]);
                G = Convert.ToByte(jargb_advanced_info_ary[i + 2]);
                B = Convert.ToByte(jargb_advanced_info_ary[i + 3]);
                i += 3;
            }
            else if (jargb_advanced_info_ary[i].Equals("Flashing"))
            {
                tag = "Flashing";
                R = Convert.ToByte(jargb_advanced_info_ary[i + 1]);
                G = Convert.ToByte(jargb_advanced_info_ary[i + 2]);
                B = Convert.ToByte(jargb_advanced_info_ary[i + 3]);
                i += 3;
            }
            else if (jargb_advanced_info_ary[i].Equals("Lapped"))
            {
                tag = "Lapped";
                // Lapped, Sequence and ColorShift set a fixed red, and Off sets black. They still
                // skip the next three fields, so the string must hold three placeholder values
                // after these names.
                R = 0xff;
                G = 0x00;
                B = 0x00;
                i += 3;
            }
            else if (jargb_advanced_info_ary[i].Equals("Sequence"))
            {
                tag = "Sequence";
                R = 0xff;
                G = 0x00;
                B = 0x00;
                i += 3;
            }
            else if (jargb_advanced_info_ary[i].Equals("Off"))
            {
                tag = "Off";
                R = 0x00;
                G = 0x00;
                B = 0x00;
                i += 3;
            }
            else if (jargb_advanced_info_ary[i].Equals("NoAnimation"))
            {
                tag = "NoAnimation";
                R = Convert.ToByte(jargb_advanced_info_ary[i + 1]);
                G = Convert.ToByte(jargb_advanced_info_ary[i + 2]);
                B = Convert.ToByte(jargb_advanced_info_ary[i + 3]);
                i += 3;
            }
            else if (jargb_advanced_info_ary[i].Equals("ColorShift"))
            {
                tag = "ColorShift";
                R = 0xff;
                G = 0x00;
                B = 0x00;
                i += 3;
            }
            else if (jargb_advanced_info_ary[i].Equals("Marquee"))
            {
                tag = "Marquee";
                R = Convert.ToByte(jargb_advanced_info_ary[i + 1]);
                G = Convert.ToByte(jargb_advanced_info_ary[i + 2]);
                B = Convert.ToByte(jargb_advanced_info_ary[i + 3]);
                i += 3;
            }
            else if (tag.Equals("Breathing") || tag.Equals("Flashing") || tag.Equals("Lapped") || tag.Equals("Sequence") || tag.Equals("Off") || tag.Equals("NoAnimation") || tag.Equals("ColorShift") || tag.Equals("Marquee"))
            {
                // The token must be an integer within the second dimension of Custom_Led_Setting,
                // or Convert or the array access throws. The raw token is stored as the entry's
                // tag.
                MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(jargb_advanced_info_ary[i])].tag = jargb_advanced_info_ary[i];
                MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(jargb_advanced_info_ary[i])].style = tag;
                MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(jargb_advanced_info_ary[i])].fill_r = R;
                MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(jargb_advanced_info_ary[i])].fill_g = G;
                MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(jargb_advanced_info_ary[i])].fill_b = B;
                // The path is recoloured only when one has been created; otherwise only the stored
                // fill values change.
                if (MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(jargb_advanced_info_ary[i])].path != null)
                {
                    MainData.Custom_Led_Setting[jargb_v2_index, Convert.ToInt32(jargb_advanced_info_ary[i])].path.Fill = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                }
            }
        }
    }
    /// <summary>
    /// Sets the advanced brightness slider from Brightness[1] of the part behind the selected combo
    /// entry. It acts only when tempList has more than one entry and the selection is below its
    /// count.
    /// </summary>
    public void UpdateJARGB_V2_AdvanceInfo(int jargb_v2_index)
    {
        int selectedIndex = 0;
        if (tempList.Count > 1)
        {
            if (ComboBox_Device.SelectedIndex < tempList.Count)
            {
                selectedIndex = ComboBox_Device.SelectedIndex;
                // tempList entries map combo positions to List_PartItem indexes through their
                // Index value.
                if (MainData.List_PartItem[tempList[selectedIndex].Index].Brightness[1] > 0)
                {
                    Slider_JARGB_V2_OneDevice_Brightness_Advanced.SetFeedBackValue(MainData.List_PartItem[tempList[selectedIndex].Index].Brightness[1]);
                }
                else
                {
                    // A stored brightness of 0 or less is shown as 1, so the slider never shows
                    // zero.
                    Slider_JARGB_V2_OneDevice_Brightness_Advanced.SetFeedBackValue(1);
                }
            }
        }
    }
    /// <summary>
    /// Maps a numeric style code to a style name. Codes not listed, such as 4 or 6, become
    /// "Rainbow", which MSIStyletoJargbStyle maps back to 26, so those codes do not survive a round
    /// trip.
    /// </summary>
    private string JargbStyleToMSIStyle(int jargbStyle)
    {
        string msiStyle = string.Empty;
        switch (jargbStyle)
        {
            case 0: msiStyle = "Off"; break;
            case 1: msiStyle = "NoAnimation"; break;
            case 2: msiStyle = "Breathing"; break;
            case 3: msiStyle = "Flashing"; break;
            case 5: msiStyle = "Lightning"; break;
            case 7: msiStyle = "Meteor"; break;
            case 15: msiStyle = "ColorRing"; break;
            case 16: msiStyle = "Planetary"; break;
            case 17: msiStyle = "DoubleMeteor"; break;
            case 18: msiStyle = "Energy"; break;
            case 20: msiStyle = "JCORSAIR_Clock"; break;
            case 21: msiStyle = "JCORSAIR_ColorPulse"; break;
            case 22: msiStyle = "JCORSAIR_ColorShift"; break;
            case 23: msiStyle = "JCORSAIR_ColorWave"; break;
            case 26: msiStyle = "Rainbow"; break;
            case 27: msiStyle = "JCORSAIR_Visor"; break;
            case 30: msiStyle = "RainbowDoubleflashing"; break;
            case 36: msiStyle = "Stack"; break;
            case 128: msiStyle = "MonsterHunter"; break;
            default: msiStyle = "Rainbow"; break;
        }
        return msiStyle;
    }
    /// <summary>
    /// Maps codes 0 to 8 to style names for NUC126_MB800 parts. Any other code becomes "Wave",
    /// which maps back to 1.
    /// </summary>
    private string JargbStyleToMSIStyleMB800(int jargbStyle)
    {
        string msiStyle = string.Empty;
        switch (jargbStyle)
        {
            case 0: msiStyle = "Off"; break;
            case 1: msiStyle = "Wave"; break;
            case 2: msiStyle = "Steady"; break;
            case 3: msiStyle = "Flame"; break;
            case 4: msiStyle = "Breath"; break;
            case 5: msiStyle = "ColorRing"; break;
            case 6: msiStyle = "Lightning"; break;
            case 7: msiStyle = "MusicRecreation"; break;
            case 8: msiStyle = "Meteor"; break;
            default: msiStyle = "Wave"; break;
        }
        return msiStyle;
    }
    /// <summary>
    /// Inverse of JargbStyleToMSIStyle for every listed name, for example "ColorRing" to 15 and
    /// back. Unknown names give 26, the Rainbow code.
    /// </summary>
    private byte MSIStyletoJargbStyle(string msiStyle)
    {
        byte jargbStyle = 0;
        switch (msiStyle)
        {
            case "Off": jargbStyle = 0; break;
            case "NoAnimation": jargbStyle = 1; break;
            case "Breathing": jargbStyle = 2; break;
            case "Flashing": jargbStyle = 3; break;
            case "Lightning": jargbStyle = 5; break;
            case "Meteor": jargbStyle = 7; break;
            case "ColorRing": jargbStyle = 15; break;
            case "Planetary": jargbStyle = 16; break;
            case "DoubleMeteor": jargbStyle = 17; break;
            case "Energy": jargbStyle = 18; break;
            case "JCORSAIR_Clock": jargbStyle = 20; break;
            case "JCORSAIR_ColorPulse": jargbStyle = 21; break;
            case "JCORSAIR_ColorShift": jargbStyle = 22; break;
            case "JCORSAIR_ColorWave": jargbStyle = 23; break;
            case "Rainbow": jargbStyle = 26; break;
            case "JCORSAIR_Visor": jargbStyle = 27; break;
            case "RainbowDoubleflashing": jargbStyle = 30; break;
            case "Stack": jargbStyle = 36; break;
            case "MonsterHunter": jargbStyle = 128; break;
            default: jargbStyle = 26; break;
        }
        return jargbStyle;
    }
    /// <summary>
    /// Inverse of JargbStyleToMSIStyleMB800. Names match exactly and case-sensitively, and unknown
    /// names give 1, the Wave code.
    /// </summary>
    public byte MSIStyletoJargbStyleMB800(string msiStyle)
    {
        byte jargbStyle = 0;
        switch (msiStyle)
        {
            case "Off": jargbStyle = 0; break;
            case "Wave": jargbStyle = 1; break;
            case "Steady": jargbStyle = 2; break;
            case "Flame": jargbStyle = 3; break;
            case "Breath": jargbStyle = 4; break;
            case "ColorRing": jargbStyle = 5; break;
            case "Lightning": jargbStyle = 6; break;
            case "MusicRecreation": jargbStyle = 7; break;
            case "Meteor": jargbStyle = 8; break;
            default: jargbStyle = 1; break;
        }
        return jargbStyle;
    }
    /// <summary>
    /// Reads the JSON for one port from a registry value named with the index, for example
    /// "MB_JARGB_V2_UI_2" for index 2, and replaces JARGB_V2_Data with the deserialized list.
    /// </summary>
    private void LoadJARGB_V2_UIData(int jargb_v2_index)
    {
        string uiInfo = MainData.GetRegKey("LED", "MB_JARGB_V2_UI_" + jargb_v2_index);
        // An empty or missing value leaves JARGB_V2_Data as it was, so data from an earlier call
        // remains.
        if (!string.IsNullOrEmpty(uiInfo))
        {
            try
            {
				JARGB_V2_Data = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<JARGB_V2_UIData>>(uiInfo);

			}
            catch (Exception ex)
            {
                // A deserialization error is logged with the key name, and JARGB_V2_Data keeps its
                // previous contents.
                MainData.LogMessage.WriteErrLog("Get MB_JARGB_V2_UI_" + jargb_v2_index + " error: " + ex.ToString());
            }
        }
    }
}
