/*
 * Reconciles a comma-separated device list, read from the "SSimulationData" registry value under
 * "LED", slot by slot with the window's device buttons and the shared part list
 * MainData.List_PartItem. Each entry is matched to the button slot with the same index. A free
 * slot takes the entry at its position: the device ID picks a button style, the matching part
 * items are appended, a button is added, and a status message goes to "MainUI" through
 * DataCenter.Transfer_ToUI. A filled slot whose device no longer matches is removed from the part
 * list, the buttons and the selection. That removal happens at once, or, when the device is found
 * only through a button tag, its UI work is queued on the dispatcher. After each removal pass the
 * hotkey flag is recomputed and the same slot is checked again; the status string is also written
 * back to the registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using CS_CommonAPI;
using static UC_Mystic_Light.MainData;
using C_Registry = CS_CommonAPI.C_Registry;
using Enum_Platform = CS_CommonAPI.Enum_Platform;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Every call re-reads the full list and compares it with whatever buttons exist at that
        /// moment. Many branches return from the whole method rather than just skipping the current
        /// slot, so any later slots wait for the next call.
        /// </summary>
        private void RegEvent_SSimulationData()
        {
            // Covers the registry read, every list and UI change and each message send; the only
            // handler is the catch at the end of the method.
            try
            {
                // The value is a comma-separated list whose entries start with a device ID
                // followed by '|' and further fields. It may begin with a bare "1" entry that is
                // not a device.
                string deviceListValue = MainData.GetRegKey("LED", "SSimulationData");

                // Logged on every call through the error-log writer, whatever the content,
                // including an empty value.
                MainData.LogMessage.WriteErrLog("SSimulationData: " + deviceListValue);

                // Only a value with some non-blank text is reconciled. An empty or all-blank value
                // goes straight to the check on whether the LED registry key still exists.
                if (!String.IsNullOrEmpty(deviceListValue) && !String.IsNullOrWhiteSpace(deviceListValue) == true)
                {
                    // Example: "1,VID_A|x,VID_B|y" splits into ["1","VID_A|x","VID_B|y"]. Once the
                    // leading entry is dropped, index 0 holds "VID_A|x", so entry i lines up with
                    // button slot i.
                    var newDevices = deviceListValue.Split(',').ToList();

                    // Remove the first data in the data.
                    if (deviceListValue.IndexOf("1", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        // The first data is quantity info, need to remove it.
                        if (newDevices[0].Equals("1"))
                        {
                            // Both tests must pass: the string must start with "1" and the whole
                            // first entry must be exactly "1". A list starting "12,..." or
                            // "1A|..." keeps its first entry.
                            newDevices.RemoveAt(0);
                        }
                    }

                    // Counts how often a slot has been rechecked during this call. It is shared by
                    // all slots and is not reset when the loop moves to the next one.
                    int j = 0;

                    // Walks every button slot, empty ones included. The index i is used for
                    // StackButtonArray, StackButtonNameArray and newDevices alike, so all three
                    // must stay aligned by position.
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        // A slot counts as free when its button is null or its stored name is
                        // empty or blank. On a free slot with no entry at position i the loop
                        // ends, so extra free slots past the list are never visited.
                        if (StackButtonArray[i] == null || String.IsNullOrEmpty(StackButtonNameArray[i]) || String.IsNullOrWhiteSpace(StackButtonNameArray[i]) == true)
                        {
                            // New data is larger than the orginal data, Add new data. (Add)
                            if (i >= newDevices.Count)
                                break;

                            // The device ID is the text before the first '|'. An entry with no '|'
                            // is used whole.
                            string newDeviceID = newDevices[i].Split('|')[0];

                            // Meeting this ID on the add path ends the whole call, so no later
                            // slot is handled in this pass.
                            if (newDeviceID == "VID_1462&PID_3FA4")
                                return;

                            // Receives the index from the support check below and is later passed
                            // to GetPartItemByID. Some switch cases replace it with another
                            // device's index.
                            int deviceIndex = -1;

                            // Mode 0 returns -1 for an unsupported ID. In that case the slot is
                            // passed over with nothing added and no recheck, since the recheck
                            // step sits only on the other branch.
                            if ((deviceIndex = MainData.VerifySupportDevice(0, newDeviceID)) > -1)
                            {
                                // Called before the part list changes on the add path; on the
                                // remove path it runs after the removal instead.
                                CheckSupportAmbientLink();

                                // Stays empty for any ID not listed below and for some special
                                // cases. An empty style still adds the part items, but no button
                                // is created and IconCount is left unchanged.
                                string style = "";

                                // Maps the device ID to a button style name. Matching is exact and
                                // case-sensitive, so an ID whose letters differ in case from the
                                // literals here gets no style.
                                switch (newDeviceID)
                                {
                                    // Every ID in this group gets Style_Button_KeyBoard.
                                    case "VID_2516&PID_003B":
                                    case "VID_28DA&PID_1101":
                                    case "VID_1532&PID_0221":
                                    case "VID_0D22&PID_0B70":
                                    case "VID_0D22&PID_0B80":
                                    case "VID_0DB0&PID_0B41":
                                    case "VID_0DB0&PID_0B40":
                                    case "VID_0DB0&PID_0B50":
                                    case "VID_0DB0&PID_0B60":
                                    case "VID_0DB0&PID_0B30":
                                    case "VID_1B1C&PID_1BKB":
                                    case "VID_0DB0&PID_0B5A":
                                    case "VID_0DB0&PID_0B4A":
                                    case "VID_0DB0&PID_3C16":
                                    case "VID_0DB0&PID_0B5B":
                                    case "VID_0DB0&PID_0B5C":
                                    case "VID_0DB0&PID_0B5D":
                                    case "VID_0DB0&PID_0B7A":
                                    case "VID_0DB0&PID_CBB6":
                                        {
                                            style = "Style_Button_KeyBoard";
                                            break;
                                        }
                                    // These IDs get the same keyboard style as the group above;
                                    // the separate block does not change the result.
                                    case "VID_0DB0&PID_B231":
                                    case "VID_0DB0&PID_1620":
                                    case "VID_0DB0&PID_32C0":
                                    case "VID_0DB0&PID_8E9A":
                                        {
                                            style = "Style_Button_KeyBoard";
                                            break;
                                        }
                                    // Mouse-style IDs. The two small blocks after this one assign
                                    // the same Style_Button_Mouse.
                                    case "VID_0D22&PID_0D60":
                                    case "VID_0D22&PID_0D7A":
                                    case "VID_0D22&PID_0D70":
                                    case "VID_0D22&PID_0D7B":
                                    case "VID_0D22&PID_0D7C":
                                    case "VID_28DA&PID_3101":
                                    case "VID_1532&PID_0060":
                                    case "VID_0DB0&PID_0D20":
                                    case "VID_1B1C&PID_1BMS":
                                    case "VID_0DB0&PID_0D08":
                                    case "VID_0DB0&PID_CD07":
                                    case "VID_0DB0&PID_0D2E":
                                    case "VID_0DB0&PID_0D50":
                                    case "VID_0DB0&PID_0D11":
                                    case "VID_0DB0&PID_0D30":
                                    case "VID_0DB0&PID_0D31":
                                    case "VID_0DB0&PID_0D51":
                                    case "VID_0DB0&PID_0D3B":
                                    case "VID_0DB0&PID_0D5B":
                                    case "VID_0DB0&PID_87CF":
                                    case "VID_0DB0&PID_BB4B":
                                    case "VID_0DB0&PID_0D41":
                                    case "VID_0DB0&PID_0D4B":
                                    case "VID_04D9&PID_A31C":
                                        {
                                            style = "Style_Button_Mouse";
                                            break;
                                        }
                                    case "VID_0DB0&PID_361A":
                                    case "VID_0DB0&PID_1FC6":
                                        {
                                            style = "Style_Button_Mouse";
                                            break;
                                        }
                                    case "VID_0DB0&PID_8BA3":
                                    case "VID_0DB0&PID_E77E":
                                        {
                                            style = "Style_Button_Mouse";
                                            break;
                                        }
                                    // These three IDs share Style_Button_Liberator. The remove
                                    // path handles the same three together and resets
                                    // Liberator_AllSync for them.
                                    case "VID_0DB0&PID_40C1":
                                    case "VID_0DB0&PID_4C42":
                                    case "VID_0DB0&PID_EA38":
                                        {
                                            style = "Style_Button_Liberator";
                                            break;
                                        }
                                    // A single ID maps to Style_Button_Gamepad. On removal it
                                    // always clears bModified_PerKey, with no all-sync test.
                                    case "VID_0DB0&PID_DDD1":
                                        {
                                            style = "Style_Button_Gamepad";
                                            break;
                                        }
                                    // IDs for Style_Button_Earphone; the stand style below is a
                                    // separate single-ID case.
                                    case "VID_0DB0&PID_0750":
                                    case "VID_0D22&PID_2871":
                                    case "VID_1532&PID_0510":
                                    case "VID_1B1C&PID_1BHS":
                                        {
                                            style = "Style_Button_Earphone";
                                            break;
                                        }
                                    case "VID_1B1C&PID_1BST":
                                        {
                                            style = "Style_Button_EarphoneStand";
                                            break;
                                        }
                                    // IDs for Style_Button_Fan. The two fan devices handled
                                    // further down choose their style from a model query instead.
                                    case "VID_2516&PID_0053":
                                    case "VID_2516&PID_0051":
                                    case "VID_1FC9&PID_000B":
                                    case "VID_0DB0&PID_48D1":
                                    case "VID_0DB0&PID_0537":
                                        {
                                            style = "Style_Button_Fan";
                                            break;
                                        }
                                    // IDs for Style_Button_Mousemat.
                                    case "VID_1B1C&PID_1BMM":
                                    case "VID_1038&PID_1507":
                                    case "VID_1532&PID_0C00":
                                    case "VID_0CF2&PID_7750":
                                        {
                                            style = "Style_Button_Mousemat";
                                            break;
                                        }
                                    // IDs for Style_Button_Monitor.
                                    case "VID_1038&PID_1126":
                                    case "VID_1038&PID_1128":
                                    case "VID_1038&PID_1136":
                                    case "VID_1462&PID_3FA4":
                                        {
                                            style = "Style_Button_Monitor";
                                            break;
                                        }
                                    // This device gets a style only if it reports as connected, is
                                    // not already in the part list, and initialises and returns an
                                    // accepted model index. Every other outcome calls mode 1 of
                                    // the support check and returns from the whole method.
                                    case "VID_0DB0&PID_B130":
                                        {
                                            if (MSI_7ZW0Led.IsDeviceConnect(0xb130))
                                            {
                                                // i2 and j2 look for an existing part whose
                                                // MainDevice is this ID or "VID_0DB0&PID_B13X".
                                                // Finding either means the device is already listed,
                                                // so nothing new is added.
                                                int i2 = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_B130");
                                                int j2 = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_B13X");

                                                if (i2 > -1 || j2 > -1)
                                                {
                                                    MainData.VerifySupportDevice(1, newDeviceID);
                                                    return;
                                                }

                                                // A new device object is created just for this
                                                // check. PID is set before Init, and Init receives
                                                // the same value.
                                                MSI_7ZW0Led fan = new MSI_7ZW0Led();
                                                fan.PID = 0xb130;

                                                if(fan.Init(fan.PID))
                                                {
                                                    // The model index is read here. The branches below
                                                    // compare the results of further calls with 48, 49
                                                    // and 50.
                                                    fan.GetCurrentModelIndex();

                                                    // For 48 or 49 the device keeps the index from mode
                                                    // 0 and gets the cooling-fan style.
                                                    if (fan.GetCurrentModelIndex() == 48 || fan.GetCurrentModelIndex() == 49)
                                                    {
                                                        style = "Style_Button_Fan_Cooling";
                                                        break;
                                                    }
                                                    else if (fan.GetCurrentModelIndex() == 50)
                                                    {
                                                        // For 50 the ID goes to mode 1, and deviceIndex
                                                        // becomes the mode 0 index of "VID_0DB0&PID_B13X".
                                                        // The part item added below is therefore the B13X
                                                        // one, while the button name still uses newDeviceID.
                                                        MainData.VerifySupportDevice(1, newDeviceID);
                                                        deviceIndex = MainData.VerifySupportDevice(0, "VID_0DB0&PID_B13X");
                                                        style = "Style_Button_Fan_Cooling";
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // Any other model index adds nothing and ends the
                                                        // call.
                                                        MainData.VerifySupportDevice(1, newDeviceID);
                                                        return;
                                                    }
                                                }
                                                else
                                                {
                                                    // A failed Init ends the call the same way.
                                                    MainData.VerifySupportDevice(1, newDeviceID);
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                // A device not reported as connected ends the call
                                                // the same way, before any device object is created.
                                                MainData.VerifySupportDevice(1, newDeviceID);
                                                return;
                                            }
                                        }
                                    // Same pattern as the case above, but the duplicate check
                                    // looks at this ID only.
                                    case "VID_0DB0&PID_EAC8":
                                        {
                                            if (MSI_EAC8Led.IsDeviceConnect(0xeac8))
                                            {
                                                int i2 = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_EAC8");

                                                if (i2 > -1)
                                                {
                                                    MainData.VerifySupportDevice(1, newDeviceID);
                                                    return;
                                                }

                                                MSI_EAC8Led fan = new MSI_EAC8Led();
                                                fan.PID = 0xeac8;

                                                if (fan.Init(fan.PID))
                                                {
                                                    fan.GetCurrentModelIndex();

                                                    if (fan.GetCurrentModelIndex() == 48 || fan.GetCurrentModelIndex() == 49)
                                                    {
                                                        // 48 or 49 gives Style_Button_SPB.
                                                        style = "Style_Button_SPB";
                                                        break;
                                                    }
                                                    else if (fan.GetCurrentModelIndex() == 50)
                                                    {
                                                        // For 50 the switch is left with the style still
                                                        // empty. The part item is added below, but no button
                                                        // is created for it and IconCount does not change.
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // Any other model index adds nothing and ends the
                                                        // call.
                                                        MainData.VerifySupportDevice(1, newDeviceID);
                                                        return;
                                                    }
                                                }
                                                else
                                                {
                                                    MainData.VerifySupportDevice(1, newDeviceID);
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                MainData.VerifySupportDevice(1, newDeviceID);
                                                return;
                                            }
                                        }
                                    // Single-ID case for Style_Button_HUB.
                                    case "VID_1462&PID_905D":
                                        {
                                            style = "Style_Button_HUB";
                                            break;
                                        }
                                    // These IDs and the two single cases after them all end with
                                    // Style_Button_USBDevice.
                                    case "VID_1058&PID_2664":
                                    case "VID_1058&PID_266F":
                                    case "VID_0BDA&PID_9201":
                                        {
                                            style = "Style_Button_USBDevice";
                                            break;
                                        }
                                    case "VID_18A5&PID_0449":
                                        {
                                            // Blocks the thread running this handler for four
                                            // seconds before the style is set. Nothing else in
                                            // this call runs during that time, including the
                                            // remaining slots.
                                            System.Threading.Thread.Sleep(4000); // Fix icon is empty in UI.
                                            style = "Style_Button_USBDevice";
                                            break;
                                        }
                                    case "VID_152D&PID_0583":
                                        {
                                            style = "Style_Button_USBDevice";
                                            break;
                                        }
                                    // This ID also has clean-up on the remove path, where the
                                    // login grid is hidden and login_Router is cleared.
                                    case "GRAXE66":
                                        {
                                            style = "Style_Button_Router";
                                            break;
                                        }
                                    // IDs written as GUIDs come through the same list and are
                                    // compared as plain text, like the others.
                                    case "2FDB11F0-F1B9-47FE-A96F-1620D200F834":
                                        {
                                            style = "Style_Button_PCIE";
                                            break;
                                        }
                                    case "08AB2783-9741-4F2E-88A0-7250094B84F0":
                                        {
                                            style = "Style_Button_USBDevice";
                                            break;
                                        }
                                    // On removal this ID clears bModified_PerKey only when the
                                    // normal-device grid is visible. On the add path it also
                                    // blocks showing the main canvas while it is the current tag.
                                    case "VID_0DB0&PID_1F1E":
                                        {
                                            style = "Style_Button_BlocksFan";
                                            break;
                                        }
                                    // Single-ID case for Style_Button_PSU.
                                    case "VID_0DB0&PID_C9EB":
                                        {
                                            style = "Style_Button_PSU";
                                            break;
                                        }
                                    // Single-ID case for Style_Button_MouseDock.
                                    case "VID_0DB0&PID_1188":
                                        {
                                            style = "Style_Button_MouseDock";
                                            break;
                                        }
                                    // Single-ID case for Style_Button_ZZJ_MNT.
                                    case "VID_413D&PID_2107":
                                        {
                                            style = "Style_Button_ZZJ_MNT";
                                            break;
                                        }
                                }

                                // The device need turn off the mouse and hotkey after settings.
                                if (bMouseHotkey_Device == true)
                                {
                                    // The flag read here is updated only on the keep-or-remove
                                    // branch of the loop, so it reflects the last time that branch
                                    // ran. UnHook always runs before SetHook.
                                    MainData.class_F24.UnHook(); // Unhook F24 before add new device.
                                    MainData.class_F24.SetHook(); // Hook F24.
                                }

                                // change all lists
                                ChangeAllLists();

                                // add new device to the list box
                                if (newDeviceID.Equals("VID_0DB0&PID_0B41"))
                                {
                                    // The data struct of each aRGB Gen2 device contains 2 Part data (Top & Bottom)
                                    PartItem partItem = MainData.GetPartItemByID(deviceIndex);

                                    // Mode 0 may return either half of the pair, but Top is always
                                    // added before Bottom, using the neighbouring ID. Example: if
                                    // index 7 names "Bottom", parts 6 and then 7 are added.
                                    if (partItem.ShowName.Contains("Top"))
                                    {
                                        MainData.List_PartItem.Add(partItem);
                                        MainData.List_PartItem.Add(MainData.GetPartItemByID(deviceIndex + 1));
                                    }
                                    else
                                    {
                                        MainData.List_PartItem.Add(MainData.GetPartItemByID(deviceIndex - 1));
                                        MainData.List_PartItem.Add(partItem);
                                    }
                                }
                                else
                                {
                                    // Every other supported device appends exactly one part item
                                    // at the end of the list.
                                    MainData.List_PartItem.Add(MainData.GetPartItemByID(deviceIndex));
                                }

                                // Applies a saved preference to the part item just added. It is
                                // the last entry because both IDs here add a single item.
                                switch (newDeviceID)
                                {
                                    case "VID_0DB0&PID_0D08":
                                        {
                                            // Save Button style
                                            string registrationstyle = MainData.GetRegKey("LED", "GM08_SaveStyle");

                                            // Only the exact text "Off" resets the style selection
                                            // to 0. Any other or missing value keeps what
                                            // GetPartItemByID returned.
                                            if (!String.IsNullOrEmpty(registrationstyle) && registrationstyle == "Off")
                                            {
                                                // Preset Standard.
                                                MainData.List_PartItem[MainData.List_PartItem.Count - 1].StyleSelectIndex = 0;
                                            }

                                            break;
                                        }
                                    case "VID_0DB0&PID_CD07":
                                        {
                                            // Save Button style
                                            string registrationstyle = MainData.GetRegKey("LED", "DM07_SaveStyle");

                                            // Same rule, read from the DM07_SaveStyle value.
                                            if (!String.IsNullOrEmpty(registrationstyle) && registrationstyle == "Off")
                                            {
                                                // Preset Static.
                                                MainData.List_PartItem[MainData.List_PartItem.Count - 1].StyleSelectIndex = 0;
                                            }

                                            break;
                                        }
                                }

                                // No button is made for an empty style, so IconCount and the
                                // layout stay as they were.
                                if (style != "")
                                {
                                    // Add new device to the Button array.
                                    if (newDeviceID.Equals("VID_0DB0&PID_0B41"))
                                    {
                                        // The middle field is the list index of the first added
                                        // part. Example: with 3 parts before and two added, Count
                                        // is 5 and the name becomes "VID_0DB0&PID_0B41|3|2"; the
                                        // last field matches the two parts added.
                                        ModifyButtonArray(0, newDeviceID + "|" + (MainData.List_PartItem.Count - 2).ToString() + "|2", style);
                                    }
                                    else
                                    {
                                        // Example: with 3 parts before and one added, Count is 4
                                        // and the name becomes "<id>|3|1".
                                        ModifyButtonArray(0, newDeviceID + "|" + (MainData.List_PartItem.Count - 1).ToString() + "|1", style);
                                    }

                                    // IconCount counts the buttons laid out by ChangeZone. It must
                                    // rise and fall with every button added or removed, or the
                                    // layout count drifts.
                                    IconCount = IconCount + 1;

                                    ChangeZone(IconCount, StackButtonArray);
                                }

                                // Set the display
                                if (MainData.List_PartItem.Count > 0)
                                {
                                    // Once any part exists, the three profile buttons come back
                                    // and ambient mode is hidden. This reverses the notebook case
                                    // on the remove path.
                                    RadioButton_MainDevicesProfile1.Visibility = Visibility.Visible;
                                    RadioButton_MainDevicesProfile2.Visibility = Visibility.Visible;
                                    RadioButton_MainDevicesProfile3.Visibility = Visibility.Visible;

                                    RadioButton_MainAmbientMode.Visibility = Visibility.Collapsed;

                                    // If ambient mode was selected, the selection moves to the
                                    // first profile, because the ambient button has just been
                                    // hidden.
                                    if (RadioButton_MainAmbientMode.IsChecked == true)
                                    {
                                        // Reset to device profile.
                                        RadioButton_MainDevicesProfile1.IsChecked = true;
                                    }
                                    else if (RadioButton_MainDevicesProfile1.IsChecked == true || RadioButton_MainDevicesProfile2.IsChecked == true || RadioButton_MainDevicesProfile3.IsChecked == true)
                                    {
                                        // Check if come from ABL page.
                                        if (Main_ABL_Devices.Visibility != Visibility.Visible && !CurrentPartTag.Contains("VID_0DB0&PID_1F1E"))
                                        {
                                            CanvasMain.Visibility = Visibility.Visible;
                                            Main_ML_Devices.Visibility = Visibility.Visible;
                                        }
                                    }

                                    // A Count of 1 means this is the first part. Its button is
                                    // clicked through the handler a user click uses, so a device
                                    // page appears; slot 0 is expected to hold a button.
                                    if (MainData.List_PartItem.Count == 1)
                                    {
                                        // come from a new device connect but no click any device
                                        stack_button_Click(StackButtonArray[0].stack_button, null);
                                    }
                                }

                                #region The event saves the main applications "DataCenter.str_device" status.
                                // The status string has the form "ML_1;<label>;AB_0" or
                                // "ML_1;<label>;AB_1". A missing resource gives null from
                                // ?.ToString(), which concatenates as an empty label.
                                DataCenter.str_device = "ML_1;" + this.TryFindResource("StringLabelMysticLight")?.ToString();

                                // The AB suffix follows CheckAmbientLinkList: false gives AB_0,
                                // true gives AB_1.
                                if(MainData.CheckAmbientLinkList() == false)
                                {
                                    DataCenter.str_device += ";AB_0";
                                }
                                else
                                {
                                    DataCenter.str_device += ";AB_1";
                                }

                                // The "as string" cast gives a null entry when the resource is
                                // missing or is not a string.
                                DataCenter.DisplayName = new string[1] { this.TryFindResource("StringLabelMysticLight") as string }; // Sent the setting to the main app to set the display.

                                // The message is a fixed 8-byte header followed by the UTF-8 bytes
                                // of the status string. Array.Resize keeps the header and
                                // zero-fills the new tail, which Array.Copy then overwrites.
                                // Example: "ML_1;X;AB_0" is 11 bytes, so the message is 19 bytes.
                                byte[] message = new byte[] { 3, 0, 0, 1, 255, 255, 255, 1 };
                                byte[] deviceBytes = Encoding.UTF8.GetBytes(DataCenter.str_device);
                                Array.Resize(ref message, 8 + deviceBytes.Length);
                                Array.Copy(deviceBytes, 0, message, 8, deviceBytes.Length);
                                // Sent with "MainUI" as the target name. The array is built fresh
                                // for each send.
                                DataCenter.Transfer_ToUI.Invoke("MainUI", message);

                                // The same string is stored under Show_ML_AB, so the registry
                                // holds the status last sent.
                                MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                                #endregion
                            }
                        }
                        else
                        {
                            // The device of this button is still connected.
                            if (i < newDevices.Count)
                            {
                                // The stored name is split on '|', and its first field, the device
                                // ID, is searched for inside the new entry at the same position.
                                var buttonData = StackButtonNameArray[i].Split('|').ToList();

                                // A substring match is enough, so the slot is kept whenever the ID
                                // text appears anywhere in entry i. On a match, continue skips the
                                // hotkey check and the recheck below. A slot past the end of the
                                // list always goes on to removal.
                                if (newDevices[i].Contains(buttonData[0]))
                                    continue;
                            }

                            // Old data is larger than the new data, Delete the old data.
                            string oldDeviceID = StackButtonNameArray[i].Split('|')[0];

                            // Two IDs get handling before removal: one stops the whole call with
                            // the list intact, the other clears router login state and carries on.
                            switch (oldDeviceID)
                            {
                                case "VID_1462&PID_3FA4":
                                    {
                                        // Do not remove any device from device list if it's FuZhiJi motherboard.
                                        DataCenter.bModified_PerKey = false;
                                        // Clears the flag and returns from the whole method, so
                                        // later slots are not examined in this call.
                                        return;
                                    }
                                case "GRAXE66":
                                    {
                                        // Hides the login grid on the main window and drops the
                                        // router login object before the button is removed.
                                        MainData.main_window.Grid_Login_Style1.Visibility = Visibility.Collapsed;
                                        MainData.login_Router = null;
                                        break;
                                    }
                            }

                            // Holds the removed index for ChangeAllLists. It is declared inside
                            // the loop, so each queued action below gets its own list.
                            List<int> indexs = new List<int>();

                            // Set only when the UI work is queued on the dispatcher. In that case
                            // it stops the same slot from being rechecked.
                            bool removalQueued = false;

                            int deviceIndex = -1;

                            // The result of mode 1 is used as a position in List_PartItem. A
                            // result of -1 sends the removal through the button-tag search in the
                            // else branch.
                            if ((deviceIndex = MainData.VerifySupportDevice(1, oldDeviceID)) > -1)
                            {
                                // An index past the end of the list ends the whole call without
                                // removing anything.
                                if (deviceIndex >= MainData.List_PartItem.Count)
                                    return;

                                // Verify device Plug or Unplug
                                switch (oldDeviceID)
                                {
                                    case "VID_0DB0&PID_0D51":
                                    case "VID_0DB0&PID_0D5B":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }

                                            // With "0" written here, the GM51_AllSync check
                                            // further down will not move the selection past slot 1
                                            // for this device.
                                            MainData.SetRegKey("LED", "GM51_AllSync", "0", RegistryValueKind.String);
                                            break;
                                        }
                                    case "VID_0DB0&PID_87CF":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }

                                            // Writing "0" turns off the VERSA300Elite_AllSync step
                                            // in the selection code below.
                                            MainData.SetRegKey("LED", "VERSA300Elite_AllSync", "0", RegistryValueKind.String);
                                            break;
                                        }
                                    case "VID_0DB0&PID_BB4B":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }

                                            // Writing "0" turns off the
                                            // VERSA_WIRELESS_MLG_EDITION_AllSync step in the
                                            // selection code below.
                                            MainData.SetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION_AllSync", "0", RegistryValueKind.String);
                                            break;
                                        }
                                    case "VID_0DB0&PID_40C1":
                                    case "VID_0DB0&PID_4C42":
                                    case "VID_0DB0&PID_EA38":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }

                                            // Writing "0" turns off the Liberator_AllSync step in
                                            // the selection code below.
                                            MainData.SetRegKey("LED", "Liberator_AllSync", "0", RegistryValueKind.String);
                                            break;
                                        }
                                    case "VID_1462&PID_3FA4":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }

                                            // Writing "0" turns off the Monitor_AllSync step
                                            // below.
                                            MainData.SetRegKey("LED", "Monitor_AllSync", "0", RegistryValueKind.String);
                                            break;
                                        }
                                    case "VID_0DB0&PID_1F1E":
                                        {
                                            // For this ID the flag is cleared only when the
                                            // normal-device grid is visible, whatever the all-sync
                                            // state.
                                            if (grid_NormalDevice.Visibility.Equals(Visibility.Visible) == true)
                                            {
                                                // Some devices' plugin or unplug need to restart.
                                                DataCenter.bModified_PerKey = false;
                                            }
                                            
                                            break;
                                        }
                                    case "VID_0DB0&PID_DDD1":
                                        {
                                            // Cleared every time this device is removed.
                                            DataCenter.bModified_PerKey = false;
                                            break;
                                        }
                                    // The cases from here on clear the flag under the usual test
                                    // but write no registry value.
                                    case "VID_0DB0&PID_C9EB":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }
                                            break;
                                        }
                                    case "VID_0DB0&PID_B231":
                                    case "VID_0DB0&PID_1620":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }
                                            break;
                                        }
                                    case "VID_0DB0&PID_32C0":
                                    case "VID_0DB0&PID_8E9A":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }
                                            break;
                                        }
                                    case "VID_0DB0&PID_361A":
                                    case "VID_0DB0&PID_1FC6":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }
                                            break;
                                        }
                                    case "VID_0DB0&PID_8BA3":
                                    case "VID_0DB0&PID_E77E":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }
                                            break;
                                        }
                                    case "VID_0DB0&PID_1188":
                                        {
                                            // Some devices' plugin or unplug need to restart.
                                            if (AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                            {
                                                DataCenter.bModified_PerKey = false;
                                            }

                                            break;
                                        }
                                    // Any other ID goes straight to removal, with no flag or
                                    // registry change.
                                    default: { break; }
                                }

                                #region Verify illegal usb device and remove it.
                                // For the two-part device, both parts are removed only when the
                                // part at deviceIndex is the Top one. Calling RemoveAt twice at
                                // the same index works because Bottom slides into that position
                                // once Top is gone.
                                if (oldDeviceID == "VID_0DB0&PID_0B41")
                                {
                                    if (MainData.List_PartItem[deviceIndex].ShowName.Contains("Top"))
                                    {
                                        // Find the aRGB Gen2 device, need to check two parts.
                                        MainData.VerifySupportDevice(1, oldDeviceID);

                                        // The data struct of each aRGB Gen2 device contains 2 Part data (Top & Bottom)
                                        // Remove top.
                                        MainData.List_PartItem.RemoveAt(deviceIndex);

                                        // Remove Bottom.
                                        MainData.List_PartItem.RemoveAt(deviceIndex);
                                    }
                                }
                                else
                                {
                                    // Remove mismatch device from the device list.
                                    MainData.List_PartItem.RemoveAt(deviceIndex);
                                }

                                // Reset device list index.
                                for (int m = 0; m < MainData.List_PartItem.Count; m++)
                                {
                                    // Renumbers so that each item's Index equals its position.
                                    // Example: five items, index 2 removed; the former items 3 and
                                    // 4 get Index 2 and 3.
                                    MainData.List_PartItem[m].Index = m;
                                }

                                // Reset the abl list
                                CheckSupportAmbientLink();

                                // The list is cleared and refilled with the single removed index
                                // before it is passed on.
                                indexs.Clear();
                                indexs.Add(deviceIndex);

                                // Reset aRGB Play Mode and aRGB ColorPriority.
                                // Delete a device update all page and element
                                ChangeAllLists(indexs, -1);

                                // ChangeAllLists(int) is called once per removed part, twice for
                                // the two-part device. The index is the same both times, because
                                // the list has already shifted.
                                if (oldDeviceID == "VID_0DB0&PID_0B41")
                                {
                                    // Top
                                    ChangeAllLists(deviceIndex);

                                    // Bottom
                                    ChangeAllLists(deviceIndex);
                                }
                                else
                                {
                                    ChangeAllLists(deviceIndex);
                                }

                                // Every stored name containing the old ID, compared
                                // case-insensitively, is passed to ModifyButtonArray in mode 1, so
                                // more than one button can match.
                                for (int j2 = 0; j2 < StackButtonNameArray.Count; j2++)
                                {
                                    // Reset old button array index.
                                    if (StackButtonNameArray[j2].IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) >= 0)
                                    {
                                        ModifyButtonArray(1, StackButtonNameArray[j2], "");
                                    }
                                }
                                #endregion

                                // One button fewer in the count, then the layout is redone.
                                IconCount = IconCount - 1;

                                ChangeZone(IconCount, StackButtonArray);

                                // Resert UI Page.
                                if (CurrentPartIndex > deviceIndex)
                                {
                                    // Example: current index 5 and a single part removed at 2
                                    // gives 4; for the two-part device it gives 3. Indexes at or
                                    // below deviceIndex are left unchanged.
                                    if (oldDeviceID == "VID_0DB0&PID_0B41")
                                    {
                                        CurrentPartIndex = CurrentPartIndex - 2;
                                    }
                                    else
                                    {
                                        CurrentPartIndex = CurrentPartIndex - 1;
                                    }
                                }

                                // The selection is rebuilt when the removed device was the one
                                // shown with all-sync off, or when the all-sync box is checked but
                                // hidden on the current page.
                                if ((AllSync.IsChecked == false && CurrentPartTag.IndexOf(oldDeviceID, StringComparison.InvariantCultureIgnoreCase) > -1) ||
                                    (AllSync.IsChecked == true && AllSync.Visibility == Visibility.Hidden)) // Current device is old device or no All sync checkbox on the current UI.
                                {
                                    // Current device is not exist.
                                    // Need device switch to ML device page. and reload value.

                                    if (StackButtonArray[0] != null)
                                    {
                                        // Errors while choosing the new button, such as an index
                                        // past the end of the array, are logged here and do not
                                        // stop the loop.
                                        try
                                        {
                                            // Starts from the first button and moves forward past
                                            // parts that are synced with another, in the order of
                                            // the checks below.
                                            CurrentPartIndex = 0;

                                            #region Change Display After Unplug Device.
                                            // With PerKey_AllSync set to "1" and more than one
                                            // part, a first part whose MainDevice is in this list,
                                            // or equals Class_26Zone.DeviceID, is passed over by
                                            // moving to index 1.
                                            if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") // MB Single LED as the highest priority after plugging the USB in, follow by GM51 and VERSA300 Elite device, and then follow the sequence of lighting devices.
                                            {
                                                if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1602" ||
                                                    MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1604" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1606" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1608" ||
                                                    MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_2633" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1603" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1607" ||
                                                    MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1801" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_2654" || MainData.List_PartItem[0].MainDevice == Class_26Zone.DeviceID)
                                                {
                                                    CurrentPartIndex++;
                                                }
                                            }

                                            // The next checks look only at the part at index 1 and
                                            // need more than two parts. Each one that matches adds
                                            // one, so the steps add up: the PerKey step gives 1,
                                            // and a GM51 match then gives 2.
                                            if (MainData.List_PartItem.Count > 2 && MainData.GetRegKey("LED", "GM51_AllSync") == "1")
                                            {
                                                if (MainData.List_PartItem[1].MainDevice == "VID_0DB0&PID_0D51" || MainData.List_PartItem[1].MainDevice == "VID_0DB0&PID_0D5B")
                                                {
                                                    CurrentPartIndex++;
                                                }
                                            }

                                            if (MainData.List_PartItem.Count > 2 && MainData.GetRegKey("LED", "VERSA300Elite_AllSync") == "1" && MainData.List_PartItem[1].MainDevice == Class_VERSA300Elite.DeviceID)
                                            {
                                                CurrentPartIndex++;
                                            }

                                            if (MainData.List_PartItem.Count > 2 && MainData.GetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION_AllSync") == "1" && MainData.List_PartItem[1].MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID)
                                            {
                                                CurrentPartIndex++;
                                            }

                                            if (MainData.List_PartItem.Count > 2 && MainData.GetRegKey("LED", "Liberator_AllSync") == "1")
                                            {
                                                if (MainData.List_PartItem[1].MainDevice == "VID_0DB0&PID_40C1" || MainData.List_PartItem[1].MainDevice == "VID_0DB0&PID_4C42")
                                                {
                                                    CurrentPartIndex++;
                                                }
                                            }

                                            if (MainData.List_PartItem.Count > 2 && MainData.GetRegKey("LED", "Monitor_AllSync") == "1" && MainData.List_PartItem[1].MainDevice == "VID_1462&PID_3FA4")
                                            {
                                                CurrentPartIndex++;
                                            }
                                            #endregion

                                            // Clicks the chosen button through the normal click
                                            // handler, so the page for that part is loaded.
                                            stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                                        }
                                        catch (Exception ex)
                                        {
                                            MainData.LogMessage.WriteErrLog("Check if current page disappear unknown error : " + ex.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // With no button in slot 0, the page is closed instead.
                                        Button_Close_Click();
                                    }
                                }

                                #region The event saves the main applications "DataCenter.str_device" status.
                                // Example results: "ML_0;<label>;AB_0" when no parts remain and
                                // there is no ambient link, or "ML_1;<ambient label>;AB_1" in the
                                // notebook case below, where the string is rebuilt.
                                DataCenter.str_device = "ML_";
                                DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";

                                // Read once and used both for the branch choice and for the AB
                                // suffix.
                                bool bAmbientLink = MainData.CheckAmbientLinkList();

                                // Only on a notebook platform with ambient link devices and no
                                // parts left does the view switch to ambient mode. Otherwise the
                                // label from StringLabelMysticLight is used and the ambient light
                                // option is turned off.
                                if (bAmbientLink && DataCenter.PlatformInfo.PlatformType == Enum_Platform.Notebook && MainData.List_PartItem.Count <= 0)
                                {
                                    // No lighting device left, switch to ambient mode.
                                    RadioButton_MainDevicesProfile1.Visibility = Visibility.Collapsed;
                                    RadioButton_MainDevicesProfile2.Visibility = Visibility.Collapsed;
                                    RadioButton_MainDevicesProfile3.Visibility = Visibility.Collapsed;

                                    RadioButton_MainAmbientMode.Visibility = Visibility.Visible;

                                    // Ambient mode becomes selected only if one of the profile
                                    // buttons that were just hidden was selected.
                                    if (RadioButton_MainDevicesProfile1.IsChecked == true || RadioButton_MainDevicesProfile2.IsChecked == true || RadioButton_MainDevicesProfile3.IsChecked == true)
                                    {
                                        RadioButton_MainAmbientMode.IsChecked = true;
                                    }

                                    // Shows the ambient-link and game-sync controls that go with
                                    // ambient mode.
                                    Img_AmbientLinkTag.Visibility = Visibility.Visible;
                                    Img_GameSync.Visibility = Visibility.Visible;
                                    GameSyncCheck.Visibility = Visibility.Visible;
                                    RadioButton_MainGameSync.Visibility = Visibility.Visible;
                                    RadioButton_MainAmbientLink.Visibility = Visibility.Visible;

                                    // Replaces the whole string, so the "ML_0" built above becomes
                                    // "ML_1" with the ambient label.
                                    DataCenter.str_device = "ML_1;" + this.TryFindResource("StringLabelAmbientLink")?.ToString();
                                    DataCenter.DisplayName = new string[1] { this.TryFindResource("StringLabelAmbientLink") as string };
                                }
                                else
                                {
                                    DataCenter.str_device += ";" + this.TryFindResource("StringLabelMysticLight")?.ToString();
                                    DataCenter.DisplayName = new string[1] { this.TryFindResource("StringLabelMysticLight") as string };

                                    // Outside the notebook case, the ambient light option is
                                    // unchecked and closed, and the element named test is
                                    // collapsed.
                                    AmbientLight.IsChecked = false;
                                    AmbientLight_Close();
                                    test.Visibility = Visibility.Collapsed;
                                }

                                // Appended after either branch, so the notebook string also ends
                                // with ";AB_1".
                                DataCenter.str_device += bAmbientLink ? ";AB_1" : ";AB_0";

                                // Same header-plus-UTF-8 message as on the add path, sent after
                                // every direct removal.
                                byte[] message = new byte[] { 3, 0, 0, 1, 255, 255, 255, 1 };
                                byte[] deviceBytes = Encoding.UTF8.GetBytes(DataCenter.str_device);
                                Array.Resize(ref message, 8 + deviceBytes.Length);
                                Array.Copy(deviceBytes, 0, message, 8, deviceBytes.Length);
                                DataCenter.Transfer_ToUI.Invoke("MainUI", message);

                                // Keeps the registry copy in step with the message just sent.
                                MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                                #endregion
                            }
                            else
                            {
                                // Find the device index from the button tag.
                                bool buttonFound = false;

                                // Used when mode 1 finds no index. The position is read from the
                                // first button whose Tag contains the old ID, using IndexOf with
                                // no comparison type.
                                if (StackButtonArray != null)
                                {
                                    for (int id = 0; id < StackButtonArray.Length; id++)
                                    {
                                        // Stops at the first match. Each non-null button's Tag is
                                        // expected to be non-null here.
                                        if (StackButtonArray[id] != null && StackButtonArray[id].stack_button.Tag.ToString().IndexOf(oldDeviceID) > -1)
                                        {
                                            buttonFound = true;

                                            string[] tagData = StackButtonArray[id].stack_button.Tag.ToString().Split('|');
                                            // The third '|' field of the Tag is taken as the part
                                            // index. A missing or non-numeric field throws, and
                                            // the outer catch logs it.
                                            deviceIndex = Convert.ToInt32(tagData[2]);
                                            break;
                                        }
                                    }
                                }

                                // Nothing is removed unless a button was found and its index lies
                                // inside the part list.
                                if (buttonFound && deviceIndex > -1 && deviceIndex < MainData.List_PartItem.Count)
                                {
                                    if (oldDeviceID.Equals("VID_0DB0&PID_0B41"))
                                    {
                                        if (MainData.List_PartItem[deviceIndex].ShowName.Contains("Top"))
                                        {
                                            MainData.VerifySupportDevice(1, oldDeviceID);

                                            // Remove top.
                                            MainData.List_PartItem.RemoveAt(deviceIndex);

                                            // Remove Bottom.
                                            MainData.List_PartItem.RemoveAt(deviceIndex);
                                        }
                                    }
                                    else
                                    {
                                        // Single-part devices lose one item at the found index.
                                        MainData.List_PartItem.RemoveAt(deviceIndex);
                                    }

                                    // Reset device list index.
                                    for (int m = 0; m < MainData.List_PartItem.Count; m++)
                                    {
                                        MainData.List_PartItem[m].Index = m;
                                    }

                                    // iUSB_Flag is set together with removalQueued. The part list
                                    // has already shrunk, but buttons, IconCount and selection
                                    // change only when the dispatcher runs the action.
                                    iUSB_Flag = 1;
                                    removalQueued = true;

                                    // BeginInvoke returns at once, so the loop moves on before
                                    // this action runs. The lambda captures this pass's
                                    // oldDeviceID, deviceIndex and indexs, which later passes do
                                    // not overwrite.
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        indexs.Clear();
                                        indexs.Add(deviceIndex);

                                        // Same update order as the direct removal path: the index
                                        // list first, then one ChangeAllLists(int) call per
                                        // removed part.
                                        ChangeAllLists(indexs, -1);

                                        if (oldDeviceID == "VID_0DB0&PID_0B41")
                                        {
                                            // Top
                                            ChangeAllLists(deviceIndex);

                                            // Bottom
                                            ChangeAllLists(deviceIndex);
                                        }
                                        else
                                        {
                                            ChangeAllLists(deviceIndex);
                                        }

                                        if (oldDeviceID.Equals("VID_0DB0&PID_0B41"))
                                        {
                                            // The name for removal is rebuilt from the ID, the
                                            // found index and the part count, in the same
                                            // "id|index|count" form the add path uses.
                                            ModifyButtonArray(1, oldDeviceID + "|" + deviceIndex.ToString() + "|2", "");
                                        }
                                        else
                                        {
                                            ModifyButtonArray(1, oldDeviceID + "|" + deviceIndex.ToString() + "|1", "");
                                        }

                                        // Keeps IconCount in step with the removed button, as on
                                        // the direct path.
                                        IconCount = IconCount - 1;

                                        ChangeZone(IconCount, StackButtonArray);

                                        // Same shift as the direct path: 1 for a single part, 2
                                        // for the two-part device, only when the selection lay
                                        // after the removed index.
                                        if (CurrentPartIndex > deviceIndex)
                                        {
                                            if (oldDeviceID == "VID_0DB0&PID_0B41")
                                            {
                                                CurrentPartIndex = CurrentPartIndex - 2;
                                            }
                                            else
                                            {
                                                CurrentPartIndex = CurrentPartIndex - 1;
                                            }
                                        }

                                        // The selection changes only when the shown part belonged
                                        // to the removed device. This test is case-sensitive,
                                        // unlike the direct path's.
                                        if (CurrentPartTag.IndexOf(oldDeviceID) > -1)
                                        {
                                            if (AllSync.IsChecked == false)
                                            {
                                                if (StackButtonArray[0] != null)
                                                {
                                                    // If the first button still carries the old ID, the
                                                    // page is closed and the action returns. Otherwise
                                                    // selection restarts at 0 and passes over a synced
                                                    // first part, as on the direct path, but without the
                                                    // index-1 checks.
                                                    if (StackButtonArray[0].stack_button.Tag.ToString().IndexOf(oldDeviceID) < 0)
                                                    {
                                                        CurrentPartIndex = 0;

                                                        if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                                        {
                                                            if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1602" ||
                                                                MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1604" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1606" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1608" ||
                                                                MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_2633" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1603" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1607" ||
                                                                MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1801" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_2654" || MainData.List_PartItem[0].MainDevice == Class_26Zone.DeviceID)
                                                            {
                                                                CurrentPartIndex++;
                                                            }
                                                        }

                                                        try
                                                        {
                                                            // Any exception from this click is swallowed without
                                                            // being logged.
                                                            stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Button_Close_Click();
                                                        return;
                                                    }
                                                }
                                                else
                                                {
                                                    // With no button in slot 0, the page is closed.
                                                    Button_Close_Click();
                                                }
                                            }
                                        }
                                    }));
                                }
                            }

                            #region Verify the device that is supported by the mouse and hotkey.
                            // Recomputed from the whole raw registry string, not from the buttons.
                            // Any of these IDs anywhere in the value sets the flag that the add
                            // path reads before rehooking.
                            if (deviceListValue.Contains("VID_0DB0&PID_0D51") || deviceListValue.Contains("VID_0DB0&PID_0D5B") || deviceListValue.Contains(Class_VERSA300Elite.DeviceID) || deviceListValue.Contains(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID) || 
                                deviceListValue.Contains("VID_0DB0&PID_0D31") || deviceListValue.Contains("VID_0DB0&PID_0D3B"))
                            {
                                bMouseHotkey_Device = true;
                            }
                            else
                            {
                                bMouseHotkey_Device = false;
                            }
                            #endregion

                            // After a removal the same slot i is checked again, because the
                            // buttons after it have shifted down one place. A queued removal
                            // shifts no button yet, so its slot is not checked again. j caps this at 20
                            // extra passes per call, so the loop always ends even if a slot never
                            // matches. For example, with three buttons and two unplugged devices,
                            // slot 1 is checked up to three times (j goes 0→1→2) before moving on.
                            if (j < 20 && !removalQueued)
                            {
                                // Set i value to not jump the loop when data mismatch.
                                i--;

                                j++;
                            }
                        }
                    }
                }
                else if (C_Registry.IsKeyExist(@"Component\Mystic Light\LED") == false)
                {
                    // This causes the update window to pop up when the MOD Mystic Light folder is deleted while the program is running.
                    StopWatcher("RegEvent_SSimulationData");
                }
            }
            catch (Exception ex) 
            {
                // Logs the full exception text and returns normally. Changes already made to the
                // part list, buttons and registry stay in place.
                MainData.LogMessage.WriteErrLog("RegEvent_SSimulationData_EventArrived unknown error : " + ex.ToString());
            }
        }
    }
}
