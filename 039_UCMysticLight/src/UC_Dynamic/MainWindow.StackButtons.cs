/*
 * Manages a fixed-length row of device buttons and reacts to clicks on them. Three parallel
 * collections stay index-aligned: StackButtonArray holds the controls, StackButtonNameArray their
 * tag strings and StringStyleArray their style names, and an empty name marks a free slot.
 * InitialFunctionStackBtnArray and ModifyButtonArray build, add or remove controls while keeping
 * used slots packed at the front, and ChangeZone puts the non-empty controls into SYNCZone.
 * ABLdevice_Stack_button_Click switches the view to the ABL device panel and syncs its mode list
 * from a local SDK query. stack_button_Click guards against pending edits and all-sync, runs
 * per-device setup chosen by the button's tag, loads the profile, updates sync state and may queue
 * an Apply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        //
        #region Private Function

        public void InitialFunctionStackBtnArray(int index)
        {
            // Holds the part of the name after its first "|"; the control name below is the style
            // plus the field that follows it.
            string s_Name = "";

            // The loop is bounded by the control array's length, so the name and style collections
            // must be at least that long for the indexing to succeed.
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (StackButtonNameArray[i] != "")
                {
                    // For a name "X|3|1" this gives "3|1" and the control is named style + "3". A
                    // name with fewer than two "|" makes the Substring at the end of the block
                    // throw.
                    s_Name = StackButtonNameArray[i].Substring(StackButtonNameArray[i].IndexOf("|") + 1);

                    // Only named slots get a fresh control; each new control gets its own Click
                    // and preview handlers subscribed.
                    StackButtonArray[i] = new UserControl_SyncBTN(StringStyleArray[i], StackButtonNameArray[i]);
                    StackButtonArray[i].Width = 144;
                    StackButtonArray[i].stack_button.Click += new RoutedEventHandler(stack_button_Click);
                    StackButtonArray[i].stack_button.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(stack_button_PreviewMouseLeftButtonDown);
                    StackButtonArray[i].Name = StringStyleArray[i] + s_Name.Substring(0, s_Name.IndexOf("|"));
                }
                // Slots after index keep any control built above, but their name becomes "", so
                // the add and remove logic treats them as free.
                if (i > index)
                {
                    if (i >= StackButtonNameArray.Count)
                    {
                        StackButtonNameArray.Add("");
                    }
                    else
                    {
                        StackButtonNameArray[i] = "";
                    }                    
                }
            }
        }
        
        /// <summary>
        /// EditType 0 adds and 1 removes; any other value changes nothing.
        /// </summary>
        public void ModifyButtonArray(int EditType, string btnName, string btnStyle)
        {
            // Add button on Zone
            switch (EditType)
            {
                case 0:    // Add
                    string s_Name = "";

                    // The new button takes the first slot whose name is "". If every slot is used,
                    // nothing is added and no error is raised.
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonNameArray[i] == "")
                        {
                            StackButtonNameArray[i] = btnName;
                            StringStyleArray[i] = btnStyle;
                            // Set style
                            s_Name = StackButtonNameArray[i].Substring(StackButtonNameArray[i].IndexOf("|") + 1);

                            StackButtonArray[i] = new UserControl_SyncBTN(StringStyleArray[i], StackButtonNameArray[i]);
                            StackButtonArray[i].Width = 144;
                            StackButtonArray[i].stack_button.Click += new RoutedEventHandler(stack_button_Click);
                            StackButtonArray[i].stack_button.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(stack_button_PreviewMouseLeftButtonDown);
                            StackButtonArray[i].Name = StringStyleArray[i] + s_Name.Substring(0, s_Name.IndexOf("|"));
                            break;
                        }
                    }
                    break;
                case 1:     // Remove
                    // Only the first slot whose name equals btnName exactly is removed; the outer
                    // break stops the search after it.
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        #region Remove Function
                        if (StackButtonNameArray[i] == btnName)
                        {
                            // Shifts each following used slot one place left, from the removed
                            // index to the end, so used slots stay contiguous.
                            for (int j = i; j < StackButtonArray.Length; j++)
                            {
                                if (j < StackButtonArray.Length - 1)
                                {
                                    if (StackButtonNameArray[j + 1] != "")
                                    {
                                        // Reads iCount of the control being overwritten; an
                                        // exception, such as from a null slot, falls back to 1.
                                        int count = 1;     // button count default set 1
                                        try
                                        { count = StackButtonArray[j].iCount; }
                                        catch (Exception) { count = 1; }
                                        // Modify String of Button Array
                                        StackButtonNameArray[j] = StackButtonNameArray[j + 1];
                                        StringStyleArray[j] = StringStyleArray[j + 1];
                                        // Modify Button Style of Button Array
                                        StackButtonArray[j] = StackButtonArray[j + 1];
                                        // The moved control's tag is updated with the count read
                                        // from the slot it replaces, and the name is then rebuilt
                                        // from the control's own fields as "device|start|count".
                                        StackButtonArray[j].ModifyTag(count);
                                        StackButtonNameArray[j] = StackButtonArray[j].sMainDevice + "|" + StackButtonArray[j].iStartIndex.ToString() + "|" + StackButtonArray[j].iCount.ToString();
                                    }

                                    else if (StackButtonNameArray[j + 1] == "")
                                    {
                                        #region Exchange null
                                        // Exchange String to ""
                                        StackButtonNameArray[j] = "";
                                        StringStyleArray[j] = "";

                                        // Remove BTN From Array
                                        List<UserControl_SyncBTN> tempList01 = new List<UserControl_SyncBTN>(StackButtonArray);
                                        tempList01.RemoveAt(j);
                                        tempList01.Add(null);
                                        StackButtonArray = tempList01.ToArray();
                                        #endregion
                                        break;
                                    }
                                }
                                else if (j == StackButtonArray.Length - 1)
                                {
                                    #region Exchange null
                                    // Exchange String to ""
                                    StackButtonNameArray[j] = "";
                                    StringStyleArray[j] = "";

                                    // Remove BTN From Array
                                    List<UserControl_SyncBTN> tempList01 = new List<UserControl_SyncBTN>(StackButtonArray);
                                    tempList01.RemoveAt(j);
                                    tempList01.Add(null);
                                    StackButtonArray = tempList01.ToArray();
                                    #endregion
                                    break;
                                }
                            }
                            break;
                        }
                        #endregion
                    }
                    break;
            }                       
        }
        /// <summary>
        /// Rebuilds SYNCZone from NewButtonArray in slot order, skipping null slots and controls
        /// with an empty ButtonStyle. NewButtonArray must be at least as long as StackButtonArray.
        /// </summary>
        public void ChangeZone(int iShow, UserControl_SyncBTN[] NewButtonArray)
        {
            SYNCZone.Children.Clear();

            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (NewButtonArray[i] != null && NewButtonArray[i].ButtonStyle != "")
                {
                    // Every shown button gets the same 144 wide, 135 high, bottom-aligned size,
                    // matching the width set when the controls are built.
                    NewButtonArray[i].Height = 135;
                    NewButtonArray[i].Width = 144;
                    NewButtonArray[i].VerticalAlignment = VerticalAlignment.Bottom;
                    SYNCZone.Children.Add(NewButtonArray[i]);
                }
            }

            #region Reset SyncCheck Value
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (NewButtonArray[i] != null && NewButtonArray[i].ButtonStyle != "")
                {
                    // With iShow of 0 or 1 the per-button sync check boxes are hidden; 2 or more
                    // shows them. AllSync follows the same rule below.
                    NewButtonArray[i].SyncCheck.Visibility = iShow <= 1 ? Visibility.Hidden : Visibility.Visible;
                }
            }
            AllSync.Visibility = iShow <= 1 ? Visibility.Hidden : Visibility.Visible;
            #endregion
        }
        #endregion        
        //
        #region Event of Mouse
        private void stack_button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion
        //
        #region Event of ABLdevice_Stack_button_Click
        private void ABLdevice_Stack_button_Click(object sender, RoutedEventArgs e)
        {
            #region 12062019 Update Effect Mode of ABL devices
            // Clears the pending-Apply flag and stops any running effect animation before
            // switching panels.
            bApplyClick = false;
            if (tempList.Count > 0)
            {
                SetAnimationOff();
            }

            // Every stack button is unchecked and its sync check disabled, so only the ABL button
            // ends up selected.
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (StackButtonArray[i] == null)
                {
                    continue;
                }
                else
                {
                    StackButtonArray[i].stack_button.IsChecked = false;
                    StackButtonArray[i].SyncCheck.IsEnabled = false;
                }
            }
            
            Style_Button_ABLdevice.stack_button.IsChecked = true;
            Style_Button_ABLdevice.SyncCheck.IsEnabled = false;
            // Brightness Value
            MainData.ambi_window.Panel_AmbiMode.Slider_Brightness.SetFeedBackValue(MainData.ambi_window.iCurrentAmbiBright);

            // An empty result, such as when the request fails or times out, skips mode syncing and
            // leaves the mode list as it is.
            string sResult = "";
            sResult = WebClient.WebRequestGet("http://localhost:1462/sdk/command", 500);

            if (sResult != "")
            {
                CommandSDK rec_json = MainData.ambi_window.JavaScriptDeserialize<CommandSDK>(sResult);

                // Checks the mode entry whose Name matches the mode reported by the SDK and
                // applies that entry's effect style.
                for (int j = 0; j < MainData.ambi_window.Panel_AmbiMode.list_ambi_mode.Count; j++)
                {
                    if (MainData.ambi_window.Panel_AmbiMode.list_ambi_mode[j].Name == rec_json.smode_select)
                    {
                        MainData.ambi_window.Panel_AmbiMode.list_ambi_mode[j].IsChecked = true;

                        MainData.ambi_window.Panel_AmbiMode.SetStyleEffect(MainData.ambi_window.Panel_AmbiMode.list_ambi_mode[j].Name);
                    }
                }
            }

            // While the mode switch is off the panel is reset and every mode entry is disabled and
            // drawn at half opacity.
            if (MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked == false)
            {
                MainData.ambi_window.Panel_AmbiMode.ResetState();
                for (int j = 0; j < MainData.ambi_window.Panel_AmbiMode.list_ambi_mode.Count; j++)
                {
                    MainData.ambi_window.Panel_AmbiMode.list_ambi_mode[j].IsEnabled = false;
                    MainData.ambi_window.Panel_AmbiMode.list_ambi_mode[j].Opacity = 0.5;
                }
            }
            Main_ABL_Devices.Visibility = Visibility.Visible;
            Main_ML_Devices.Visibility = Visibility.Hidden;
            #endregion
        }
        #endregion
        //
        #region Button on zone
        private void stack_button_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton Btn = sender as ToggleButton;
            // Unsaved per-key edits block the switch: the click is undone, the current button
            // stays checked, the clicked one is stored in ChosenTbtn and the leave-page popup is
            // shown.
            if (DataCenter.bModified_PerKey == true)
            {
                Btn.IsChecked = false;
                CurrentTbtn.IsChecked = true;
                DataCenter.bModified_PerKey_Tbtn = true;
                ChosenTbtn = Btn;
                Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;
                return;
            }
            // The second "|" field of the tag is the device ID; a tag without it makes
            // Split(...)[1] throw. With all-sync on and several part items, two specific device
            // IDs ask for confirmation instead of switching.
            if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && MainData.List_PartItem.Count > 1)
            {
                if (Btn.Tag.ToString().Split('|')[1] == "VID_1462&PID_1565" || Btn.Tag.ToString().Split('|')[1] == "VID_1462&PID_1601")
                {
                    Btn.IsChecked = false;
                    ChosenTbtn = Btn;
                    Border_PopWindow_CheckifLeaveAllSync.Visibility = Visibility.Visible;
                    return;
                }
            }
            // With a single part item, all-sync is left directly: a loading overlay and its
            // storyboard start, the registry flag is set to "0", the UI thread sleeps 200 ms, and
            // bleaveallsync queues an Apply at the end of this handler.
            if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1"&& MainData.List_PartItem.Count==1)
            {
                if (Btn.Tag.ToString().Split('|')[1] == "VID_1462&PID_1565" || Btn.Tag.ToString().Split('|')[1] == "VID_1462&PID_1601")
                {
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                    MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);
                    Thread.Sleep(200);
                    bleaveallsync = true;
                }
            }
            bApplyClick = false;
            // IsStackBtn stays true from here until after SetSyncState, so code called in between
            // can tell it runs from a button click.
            IsStackBtn = true;
            #region 12062019 Update Effect Mode/State and LED copy Effect
            if (tempList.Count > 0)
            {
                SetAnimationOff();
            }
            #endregion

            #region Unity 3D control button
            CurrentTbtn = Btn;
            string s_Tag = Btn.Tag.ToString();
            string[] sArray = s_Tag.Split('|');
            // Check Message Style2
            if (grid_Message_Style2.Visibility == Visibility.Visible)
                grid_Message_Style2.Visibility = Visibility.Hidden;

            if (sArray != null)
            {
                // Device-specific handling only runs for tags of exactly four fields: style,
                // device ID, then two more fields; the third is used later as a part-item index.
                if (sArray.Count().Equals(4))
                {
                    #region Message style
                    // Message style 1
                    if (sArray[0].Equals("Style_Button_Router") && sArray[1].Equals("GRAXE66"))
                    {
                        // The login popup is shown unless the registry value GRAXE66_Login is
                        // exactly "True".
                        if (!MainData.GetRegKey("LED", "GRAXE66_Login").Equals("True"))
                        {
                            Show_Login_Style1();
                        }
                    }
                    #endregion
                    #region HID communications
                    // GM31W support
                    else if (sArray[0].Equals("Style_Button_Mouse") && sArray[1].Equals("VID_0DB0&PID_0D3B"))
                    {
                        Multimedia.Device_GM31W.Init();
                        
                        // The version is only queried while the registry value is "False"; a major
                        // version of "1" stores "True" so later clicks skip the query. Any other
                        // stored value skips both the query and the version condition of the
                        // popup.
                        string luc = MainData.GetRegKey("LED", "GM31W_GetVer");
                        if (luc == "False")
                        {
                            Multimedia.Device_GM31W.GetVersion();

                            string[] iMdVer = Class_GM31W.Version.Split('.');
                            if (iMdVer[0] == "1")
                            {
                                MainData.SetRegKey("LED", "GM31W_GetVer", "True", Microsoft.Win32.RegistryValueKind.String);
                                luc = "True";
                            }
                        }
                        // The popup shows when the hotkey flag is set or the version is still
                        // unconfirmed; otherwise the message is hidden and GM31WSetLED is set to
                        // "True".
                        if (bMouseHotkey_F22_PopWindows || luc == "False")
                        {
                            #region Hot key F22 for Mouse close Powerave mode and popwindows
                            // One shared message control is created on first use and moved into
                            // the canvas each time it is shown.
                            if (MainData.Mouse_PowerSave_Message == null)
                            {
                                MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                            }

                            MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = this.TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                            Canvas_Message_Style2.Children.Clear();
                            Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                            grid_Message_Style2.Visibility = Visibility.Visible;
                            #endregion
                            MainData.LogMessage.WriteErrLog("-stack_button_Click GM31W PopWindows Open");
                        }
                        else
                        {
                            if (grid_Message_Style2.Visibility == Visibility.Visible)
                                grid_Message_Style2.Visibility = Visibility.Hidden;
                            MainData.SetRegKey("LED", "GM31WSetLED", "True", Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                    // GM51 support
                    else if (sArray[0].Equals("Style_Button_Mouse") && sArray[1].Equals("VID_0DB0&PID_0D51"))
                    {
                        // bHotkey suppresses exactly one profile-style reset: a click that follows
                        // a hotkey only clears the flag.
                        if (bHotkey)
                        {
                            bHotkey = false;
                        }
                        else
                        {
                            Multimedia.Device_GM51.ReSetProfileStyle();
                        }
                    }
                    // GM51W support
                    else if (sArray[0].Equals("Style_Button_Mouse") && sArray[1].Equals("VID_0DB0&PID_0D5B"))
                    {
                        Multimedia.Device_GM51W.Init();
                        // Determine if Bluetooth setups
                        if (Multimedia.Device_GM51W.GetMACNumber() == 0)
                        {
                            bMouseHotkey_F22_PopWindows = true;
                        }
                        else
                        {
                            bMouseHotkey_F22_PopWindows = false;
                        }

                        // Same version check and registry flag handling as the other mouse branch,
                        // using GM51W keys.
                        string luc = MainData.GetRegKey("LED", "GM51W_GetVer");
                        if (luc == "False")
                        {
                            Multimedia.Device_GM51W.GetVersion();

                            string[] iMdVer = Class_GM51W.Version.Split('.');
                            if (iMdVer[0] == "1")
                            {
                                MainData.SetRegKey("LED", "GM51W_GetVer", "True", Microsoft.Win32.RegistryValueKind.String);
                                luc = "True";
                            }
                        }

                        if (bMouseHotkey_F22_PopWindows || luc == "False")
                        {
                            #region Hot key F22 for Mouse close Powerave mode and popwindows
                            if (MainData.Mouse_PowerSave_Message == null)
                            {
                                MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                            }

                            MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = this.TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                            Canvas_Message_Style2.Children.Clear();
                            Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                            grid_Message_Style2.Visibility = Visibility.Visible;
                            #endregion
                            MainData.LogMessage.WriteErrLog("-stack_button_Click GM51W PopWindows Open");
                        }
                        else
                        {
                            if (grid_Message_Style2.Visibility == Visibility.Visible)
                                grid_Message_Style2.Visibility = Visibility.Hidden;
                            MainData.SetRegKey("LED", "GM51WSetLED", "True", Microsoft.Win32.RegistryValueKind.String);
                        }

                        // As in the GM51 branch, a pending hotkey flag is consumed instead of
                        // resetting the profile style.
                        if (bHotkey)
                        {
                            bHotkey = false;
                        }
                        else
                        {
                            Multimedia.Device_GM51W.ReSetProfileStyle();
                        }
                    }

                    #endregion
                }
            }
            #endregion
            //
            #region  Check profile_index.cfg file exist
            bool bcfg = true;            
            // Looks for Profile_<index>.cfg in MainData.DirPath; for CurrentProfileIndex 2 this is
            // "Profile_2.cfg".
            if (!File.Exists(MainData.DirPath + "Profile_" + CurrentProfileIndex.ToString() + ".cfg"))
            {
                bcfg = false;
            }
            #endregion
            #region
            // bLoadProfilebyTxt acts as a one-shot skip: when it is set and the cfg file exists,
            // the load is skipped once and the flag cleared. Otherwise the profile is loaded from
            // the tag fields unless the popup flag is set.
            if (bLoadProfilebyTxt.Equals(false) || bcfg.Equals(false))
            {
                if (!bMouseHotkey_F22_PopWindows)
                {
                    Multimedia.LoadProfile(sArray, false);
                }
            }
            else
            {
                bLoadProfilebyTxt = false;
            }
            #endregion

            #region Set Sync State
            SetSyncState(Btn);
            #endregion
            IsStackBtn = false;
            //12062019 SDK Support
            int iBtnCount = 0;
            try
            {
                // The third tag field is an index into List_PartItem. A parse failure, an
                // out-of-range index or a tag with fewer than three fields throws and is swallowed
                // by the empty catch.
                iBtnCount = Convert.ToInt32(sArray[2]);

                // Only items whose type contains T06, T07 or T08 and whose show name contains one
                // of three words get their device profile loaded by MainDevice.
                if (MainData.List_PartItem[iBtnCount].ItemType.Contains("T06") || MainData.List_PartItem[iBtnCount].ItemType.Contains("T07") || MainData.List_PartItem[iBtnCount].ItemType.Contains("T08"))
                {
                    if (MainData.List_PartItem[iBtnCount].ShowName.Contains("VIGOR") || MainData.List_PartItem[iBtnCount].ShowName.Contains("CLUTCH") || MainData.List_PartItem[iBtnCount].ShowName.Contains("IMMERSE"))
                    {
                        LoadProfile_DeviceByMainDevice(MainData.List_PartItem[iBtnCount].MainDevice);
                    }
                }
            }
            catch { }
            if (bleaveallsync == true)
            {
                try
                {
                    // BeginInvoke queues the Apply click to run after this handler returns,
                    // passing Button_Apply as sender and null event args.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => Button_Apply_Click(this.Button_Apply, null)));
                }
                catch
                {

                }
            }
        }
        #endregion
    }
}
