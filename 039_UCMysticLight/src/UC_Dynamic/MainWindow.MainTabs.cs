/*
 * Drives the main tab area of the lighting control. On load it marks the control as loaded in the
 * registry and shows a firmware reminder or an ambient-device button depending on registry values.
 * A background task fills the three profile button labels from ProfileInfo.cfg. When the
 * verify-support flag is false, it polls the component for a JSON part list and copies it into
 * MainData.List_PartItem before calling Initial; it then starts three registry watchers and, once
 * bInited is true, relabels the style combo box and restarts the sync thread and animation, all of
 * which the unload handler reverses. Double-clicking a profile opens an inline rename editor that
 * is committed by a mask click, and the profile and tab handlers (all but ambient mode) revert the
 * selection and show a leave prompt while DataCenter.bModified_PerKey and bModified_PerKey_Profile
 * are both set.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Dynamic.Models;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Runs on every load, and the order matters: the registry mark and overlay visibility come
        /// first, label filling is handed to a background task, the part list is refetched before
        /// Initial so Initial sees the new data, and watchers start only after that.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // The unload handler sets this value back to an empty string, so it reads "1" only
            // while the control is loaded.
            MainData.SetRegKey("LED", "UC loaded", "1", RegistryValueKind.String);

            //mb_fw_reminder
            if (MainData.GetRegKey("LED", "MCU FW Check Error").ToUpperInvariant() == "FAIL")
            {
                // The reminder control is created once and kept in MainData, so later loads reuse
                // the same instance; clearing the canvas first stops it being added twice, which
                // WPF rejects because an element can have only one parent.
                if (MainData.mb_fw_reminder == null) MainData.mb_fw_reminder = new UC_MB_FW_Reminder();
                Canvas_Reminder.Children.Clear();

                Canvas_Reminder.Children.Add(MainData.mb_fw_reminder);
                grid_reminder.Visibility = Visibility.Visible;
            }

            // The ambient device button shows when either of the two Ambi_...Infos registry values
            // holds something other than an empty string or an empty JSON object; e.g. "{}" for
            // one and "" for the other collapses it.
            if ((MainData.GetRegKey("LED", "Ambi_HueInfos") != "" && MainData.GetRegKey("LED", "Ambi_HueInfos") != "{}") || (MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "" && MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "{}"))
            {
                Style_Button_ABLdevice.Visibility = Visibility.Visible;
            }
            else
            {
                Style_Button_ABLdevice.Visibility = Visibility.Collapsed;
            }

            // Label filling runs off the UI thread so Loaded isn't held up waiting for the
            // template; every control access is marshalled back through the Dispatcher.
            Task.Factory.StartNew(() =>
            {
                // The label TextBlock lives inside the control template, which is applied first,
                // as the button may not be laid out yet, and this background task polls every 50 ms until
                // FindName returns it; it never times out if the template never supplies "_Label".
                while ((bool)Application.Current.Dispatcher.Invoke((Func<bool>)(() => { RadioButton_MainDevicesProfile1.ApplyTemplate(); return RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) as TextBlock == null; })))
                {
                    Thread.Sleep(50);
                }

                // BeginInvoke queues the label work without waiting, so the background task ends
                // as soon as it is posted.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        // Each button's label is read from section Profile_N, key ProfileName,
                        // with "Profile N" passed as the default, e.g. index 2 passes "Profile 2".
                        Class_INI ProfileInfoINI = new Class_INI("ProfileInfo.cfg");

                        // The switch maps indexes 1 to 3 onto the three fixed radio buttons; a
                        // fourth profile would need a case here and in the double-click and rename
                        // handlers.
                        for (int index = 1; index <= 3; index++)
                        {
                            switch (index)
                            {
                                case 1:
                                    (RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) as TextBlock).Text =
                                       ProfileInfoINI.IniReadValue("Profile_" + index.ToString(), "ProfileName", "Profile " + index.ToString());
                                    break;
                                case 2:
                                    (RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2) as TextBlock).Text =
                                       ProfileInfoINI.IniReadValue("Profile_" + index.ToString(), "ProfileName", "Profile " + index.ToString());
                                    break;
                                case 3:
                                    (RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3) as TextBlock).Text =
                                       ProfileInfoINI.IniReadValue("Profile_" + index.ToString(), "ProfileName", "Profile " + index.ToString());
                                    break;
                            }
                        }

                        // A non-numeric stored index makes Convert throw and falls back to 1; a
                        // number such as 5 is kept but matches no case below, so no button gets
                        // checked.
                        try { CurrentProfileIndex = Convert.ToInt32(ProfileInfoINI.IniReadValue("CurrentProfileIndex", "Index", "1")); }
                        catch { CurrentProfileIndex = 1; }

                        // Checking a button raises RadioButton_MainDevices_Checked, which loads
                        // that profile when bInited is true, so this is done only after parts have
                        // been enumerated.
                        if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0)
                        {
                            switch (CurrentProfileIndex)
                            {
                                case 1: RadioButton_MainDevicesProfile1.IsChecked = true; break;
                                case 2: RadioButton_MainDevicesProfile2.IsChecked = true; break;
                                case 3: RadioButton_MainDevicesProfile3.IsChecked = true; break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure here, such as a label not found, is only written to the
                        // console, and the labels keep their earlier text.
                        Console.WriteLine(ex.Message);
                    }
                }));
            });

            // When the flag comes back false, the part list is rebuilt from the component before
            // Initial runs.
            bool isSupport = false;
            MainData.GetVerify_Support_Flag(ref isSupport);
            if (isSupport == false)
            {
                // The same two-byte request is sent on each attempt; the reply is read as UTF-8
                // JSON.
                byte[] cmd = new byte[2] { 0x01, 0x01 };
                byte[] packet;
                int retry = 0;
                // The shared struct list is created on first use and emptied, so if every attempt
                // fails it ends up empty rather than holding parts from an earlier load.
                if (DataCenter.List_Struct_PartItem == null)
                {
                    DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();
                }
                DataCenter.List_Struct_PartItem.Clear();
                // Up to 60 attempts one second apart, run on the UI thread inside Loaded, so the
                // handler doesn't return until a reply longer than two bytes arrives or about a
                // minute passes; a reply of two bytes or fewer counts as no data.
                while (retry < 60)
                {
                    packet = C_Client.SendData(DataCenter.ComponentID, cmd);
                    if (packet.Length > 2)
                    {
                        // The UTF-8 reply is deserialised into a new list that replaces the one
                        // cleared above.
                        DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(Encoding.UTF8.GetString(packet));
                        break;
                    }
                    retry++;
                    Thread.Sleep(1000);
                }
                if (MainData.List_PartItem == null)
                {
                    MainData.List_PartItem = new List<PartItem>();
                }
                // The existing list is cleared rather than replaced, so any holder of the same
                // list reference sees the new contents.
                MainData.List_PartItem.Clear();

                for (int i = 0; i < DataCenter.List_Struct_PartItem.Count; i++)
                {
                    // Each struct is copied into a PartItem: integer flags become bools where only
                    // 1 means true (LEDEffect 1 gives true, 0 or 2 give false), arrays become
                    // Lists and RGB values are narrowed to bytes.
                    PartItem Item = new PartItem();
                    Item.Index = DataCenter.List_Struct_PartItem[i].Index;
                    Item.ItemType = DataCenter.List_Struct_PartItem[i].ItemType;
                    Item.LEDEffect = DataCenter.List_Struct_PartItem[i].LEDEffect == 1 ? true : false;
                    Item.MainDevice = DataCenter.List_Struct_PartItem[i].MainDevice;
                    Item.Chipest = DataCenter.List_Struct_PartItem[i].Chipest.ToList();
                    Item.ShowName = DataCenter.List_Struct_PartItem[i].ShowName;
                    Item.DeviceName = DataCenter.List_Struct_PartItem[i].DeviceName.ToList();
                    Item.StyleIsEnabled = DataCenter.List_Struct_PartItem[i].StyleIsEnabled == 1 ? true : false;
                    Item.Style = DataCenter.List_Struct_PartItem[i].Style.ToList();
                    Item.StyleID = DataCenter.List_Struct_PartItem[i].StyleID.ToList();
                    Item.StyleText = DataCenter.List_Struct_PartItem[i].StyleText.ToList();
                    Item.StyleSelectIndex = DataCenter.List_Struct_PartItem[i].StyleSelectIndex;
                    // ExtendParameter1 may be absent from the reply; when it is null the
                    // PartItem's own value is left as it is.
                    if (DataCenter.List_Struct_PartItem[i].ExtendParameter1 != null)
                        Item.ExtendParameter1 = DataCenter.List_Struct_PartItem[i].ExtendParameter1.ToList();
                    // Only the first three elements are read, so the source arrays need at least
                    // three, and Convert.ToByte throws for any value that doesn't fit in a byte.
                    Item.DefaultRGBValue = new byte[3];
                    Item.DefaultRGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[0]);
                    Item.DefaultRGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[1]);
                    Item.DefaultRGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[2]);
                    Item.RGBValue = new byte[3];
                    Item.RGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[0]);
                    Item.RGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[1]);
                    Item.RGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[2]);
                    Item.RGBMode = DataCenter.List_Struct_PartItem[i].RGBMode == 1 ? true : false;
                    Item.Speed = DataCenter.List_Struct_PartItem[i].Speed;
                    Item.Brightness = DataCenter.List_Struct_PartItem[i].Brightness;
                    Item.Filter_Device = DataCenter.List_Struct_PartItem[i].Filter_Device;
                    Item.Filter_Style = DataCenter.List_Struct_PartItem[i].Filter_Style.ToList();

                    MainData.List_PartItem.Add(Item);
                }

                // The button name and style string caches are emptied so Initial starts from empty
                // caches for the new part list.
                StackButtonNameArray.Clear();
                StringStyleArray.Clear();
                Initial();

                // Forces a synchronous measure and arrange pass before the watchers start.
                this.UpdateLayout();
            }

            // Watchers start on every load; the unload handler stops them by name, using strings
            // that match these three handler names.
            StartWatcher(RegEvent_LEDWatcher_EventArrived);
            StartWatcher(RegEvent_HueInfoWatcher_EventArrived);
            StartWatcher(RegEvent_NanoInfoWatcher_EventArrived);

            // This block runs only when bInited is true, relabelling the style combo box,
            // re-selecting the current part and restarting the sync thread and animation.
            if (bInited)
            {
                if (bAllSyncSwitchChecked)
                {
                    // In all-sync mode, combo item i is replaced by the localized string for
                    // listAllSyncStyles[i], so that list needs at least as many entries as the
                    // combo has items.
                    for (int i = 0; i < ComboBox_Style.Items.Count; i++)
                    {
                        ComboBox_Style.Foreground = this.TryFindResource("Cb_forground_default") as SolidColorBrush;

                        string styleName = listAllSyncStyles[i];
                        // Resource keys are "StringStyle" + style name, e.g. a style named "Flash"
                        // looks up "StringStyleFlash"; TryFindResource yields null for a missing
                        // key, and that null goes into the combo.
                        string str = (string)MainData.main_entry.TryFindResource("StringStyle" + styleName);

                        ComboBox_Style.Items[i] = str;
                    }

                    ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;
                }
                else
                {
                    try
                    {
                        // Finds the stack button whose Tag matches CurrentPartTag and replays its
                        // click with null event args, so stack_button_Click has to cope with a
                        // null argument; any exception, such as a null Tag, is swallowed.
                        for (int i = 0; i < StackButtonArray.Length; i++)
                        {
                            if (StackButtonArray[i] != null && StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
                            {
                                stack_button_Click(StackButtonArray[i].stack_button, null);
                                this.UpdateLayout();
                                break;
                            }
                        }
                    }
                    catch { }

                    try
                    {
                        for (int i = 0; i < ComboBox_Style.Items.Count; i++)
                        {
                            ComboBox_Style.Foreground = this.TryFindResource("Cb_forground_default") as SolidColorBrush;

                            // Without a valid selected part there is nothing to label, so the loop
                            // stops and the remaining items keep their old text.
                            if (CurrentPartIndex < 0 || CurrentPartIndex >= MainData.List_PartItem.Count)
                                break;

                            string str_Style = "";
                            string str = "";
                            // Indexes within the part's Style list get a style name; indexes past
                            // it may get the director label or an empty string.
                            if (i < MainData.List_PartItem[CurrentPartIndex].Style.Count)
                            {
                                // For this one device, item i's text comes from the enum member
                                // whose byte value equals i, with the enum chosen by firmware
                                // version; e.g. i = 3 takes the member valued 3, whatever the
                                // part's Style list holds.
                                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565")
                                {
                                    // Called once per style item, so Class_PerKey.FW_Version is
                                    // refreshed each time before it is compared with 6.
                                    Multimedia.Device_PerKey.Get_FWVer();
                                    if (Class_PerKey.FW_Version >= 6)
                                    {
                                        foreach (Class_PerKey.Enum_ComboBox_LED_Style_V6 temp in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style_V6)))
                                        {
                                            if ((byte)temp == i)
                                            {
                                                str_Style = temp.ToString();
                                                str = (string)MainData.main_entry.TryFindResource("StringStyle" + str_Style);
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (Class_PerKey.Enum_ComboBox_LED_Style temp in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style)))
                                        {
                                            if ((byte)temp == i)
                                            {
                                                str_Style = temp.ToString();
                                                str = (string)MainData.main_entry.TryFindResource("StringStyle" + str_Style);
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For every other device, the part's own Style entry names the
                                    // resource directly.
                                    str_Style = MainData.List_PartItem[CurrentPartIndex].Style[i].ToString();
                                    str = (string)MainData.main_entry.TryFindResource("StringStyle" + str_Style);
                                }
                            }
                            else
                            {
                                // && binds tighter than ||, so this reads as (first index past
                                // Style and CheckIsI600()) or SupportMixEffect; with
                                // SupportMixEffect true, every item past the list gets the
                                // director label, and otherwise str stays "".
                                if (i == MainData.List_PartItem[CurrentPartIndex].Style.Count && CheckIsI600() == true || MainData.SupportMixEffect == true)
                                {
                                    str = (string)MainData.main_entry.TryFindResource("StringLabelDirector");
                                }
                            }

                            // Items are replaced in place by index, so the item count never
                            // changes here and only existing items are relabelled.
                            ComboBox_Style.Items[i] = str;
                        }

                        // Restores the selection to CurrentStyleIndex after the items have been
                        // rewritten.
                        ComboBox_Style.SelectedIndex = CurrentStyleIndex;
                    }
                    catch { }
                }

                LanguageRefresh();

                // Stop and start run in order on one worker task, so a new sync thread is started
                // only after the stop call returns; the UI thread doesn't wait for either.
                Task.Factory.StartNew(() =>
                {
                    StopAllSyncThread();
                    StartAllSyncThread();
                });

                SetAnimationOn();

                this.UpdateLayout();
            }
            // Writes an "F" marker with the time of day to the console when loading finishes.
            Console.WriteLine("F" + DateTime.Now.TimeOfDay);
        }

        /// <summary>
        /// Undoes the load: clears the registry mark, stops the sync thread on a worker task, turns
        /// animation off and stops the three watchers.
        /// </summary>
        private void UserControl_Unloaded_1(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("main unloaded");
            MainData.SetRegKey("LED", "UC loaded", "", RegistryValueKind.String);

            Task.Factory.StartNew(() =>
            {
                StopAllSyncThread();
            });

            SetAnimationOff();

            // These strings match the names of the handlers passed to StartWatcher on load, so
            // renaming a handler means changing its string here too.
            StopWatcher("RegEvent_LEDWatcher_EventArrived");
            StopWatcher("RegEvent_HueInfoWatcher_EventArrived");
            StopWatcher("RegEvent_NanoInfoWatcher_EventArrived");
        }

        /// <summary>
        /// Only message_index 1 sets the text; any other value shows whatever text the shared
        /// control last held.
        /// </summary>
        private void Show_Message_Style_1(int message_index)
        {
            if (MainData.mb_message_style1 == null) MainData.mb_message_style1 = new UC_MB_Message_Style1();
            if (message_index == 1)
            {
                MainData.mb_message_style1.tb_Message_Style1.Text = this.TryFindResource("ML_StringLabelScanErrorMessage1") as string;
            }
            Canvas_Message_Style1.Children.Clear();

            Canvas_Message_Style1.Children.Add(MainData.mb_message_style1);
            grid_Message_Style1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same pattern as the message overlay: one shared instance in MainData, with the canvas
        /// cleared before adding so the control never gets a second parent.
        /// </summary>
        private void Show_Login_Style1()
        {
            //login
            if (MainData.login_Style1 == null) MainData.login_Style1 = new UC_Login_Style1();
            Canvas_Login_Style1.Children.Clear();

            Canvas_Login_Style1.Children.Add(MainData.login_Style1);
            grid_Login_Style1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// True restarts the sync thread (stop, then start, on one worker task) and turns animation
        /// on; false only stops the thread and turns animation off.
        /// </summary>
        public void SetAnimationState(bool bStart)
        {
            if (bStart == true)
            {
                Task.Factory.StartNew(() =>
                {
                    StopAllSyncThread();
                    StartAllSyncThread();
                });

                SetAnimationOn();
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    StopAllSyncThread();
                });

                SetAnimationOff();
            }
        }

        /// <summary>
        /// Shared by the three profile buttons.
        /// </summary>
        private void RadioButton_MainDevices_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited == false)
                return;

            // If the current part has one of these four device IDs, the per-key profile flag is
            // set, so the check below blocks the switch whenever DataCenter.bModified_PerKey is
            // also set.
            if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
            {
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B")
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }

            // On the blocking path, the clicked button is unchecked, its Uid (which must be
            // numeric) is kept as the chosen profile for the prompt, and the button for
            // CurrentProfileIndex is re-checked; bInited is false around that IsChecked so the
            // re-entrant Checked event returns at once instead of loading the old profile again.
            if (DataCenter.bModified_PerKey_Profile == true && DataCenter.bModified_PerKey == true)//for switch profile
            {
                (sender as System.Windows.Controls.RadioButton).IsChecked = false;
                PerKey_Profile_Chosen = Convert.ToInt32((sender as RadioButton).Uid);
                Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;

                foreach (var button in (StackPanel_ProfileLine.Children.OfType<System.Windows.Controls.RadioButton>()))
                {
                    if (Convert.ToInt32(button.Uid) == CurrentProfileIndex)
                    {
                        bInited = false;
                        button.IsChecked = true;
                        bInited = true;
                        break;
                    }
                }
                return;
            }

            // While the F22 hotkey flag is set and lighting is on, choosing a profile when
            // CurrentPartTag holds one of these two IDs opens the second message overlay and logs
            // it; the other tab handlers close it again.
            if (bMouseHotkey_F22_PopWindows == true && grid_Message_Style2.Visibility == Visibility.Collapsed)
            {
                if (cb_MysticLight_OnOff.IsChecked == true)
                {
                    if (CurrentPartTag.Contains("VID_0DB0&PID_0D3B") || CurrentPartTag.Contains("VID_0DB0&PID_0D5B"))
                    {
                        grid_Message_Style2.Visibility = Visibility.Visible;
                        MainData.LogMessage.WriteErrLog("-RadioButton_MainDevices_Checked Mouse PowerSaving PopWindows Open");
                    }
                }
            }

            try
            {
                // The profile number is the button name's suffix, e.g.
                // RadioButton_MainDevicesProfile2 gives 2; any other name makes Substring or
                // Convert throw, and the catch skips the load, leaving CurrentProfileIndex
                // unchanged.
                int i = Convert.ToInt32((sender as RadioButton).Name.Substring("RadioButton_MainDevicesProfile".Length));
                CurrentProfileIndex = i;

                // bModified_PerKey_Profile is cleared only after LoadProfile_Device returns
                // without throwing.
                bLoadProfilebyTxt = true;

                LoadProfile_Device();

                DataCenter.bModified_PerKey_Profile = false;
            }
            catch { }

            // The five canvases work as tabs: this handler shows the main canvas and hides the
            // other four.
            CanvasMain.Visibility = Visibility.Visible;
            CanvasAmbi.Visibility = Visibility.Hidden;
            CanvasMainGameSync.Visibility = Visibility.Hidden;
            CanvasMainAmbientLink.Visibility = Visibility.Hidden;
            CanvasMainMysticLightSettings.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Opens the inline rename editor over profile 1: the editor canvas is moved under this
        /// button, raised above its siblings, filled with the current label and focused;
        /// iEditProfileIndex records which profile a later mask click will save.
        /// </summary>
        private void RadioButton_MainDevicesProfile1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            canProfile.Margin = new Thickness(110, 273, 0, 0);
            ProfileEditorMask.Visibility = Visibility.Visible;
            Panel.SetZIndex(canProfile, 999);
            iEditProfileIndex = 1;

            Text_ProfileEdit.Text = "";
            // The label may be missing if the template hasn't been applied, and then the editor
            // starts empty.
            if (RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) as TextBlock != null)
            {
                Text_ProfileEdit.Text = (RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) as TextBlock).Text.ToString();
            }

            border_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Focus();
        }

        /// <summary>
        /// Same as the profile 1 handler; the three handlers differ only in the left margin (110,
        /// 547, 984, steps of 437) and the index stored.
        /// </summary>
        private void RadioButton_MainDevicesProfile2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            canProfile.Margin = new Thickness(547, 273, 0, 0);
            ProfileEditorMask.Visibility = Visibility.Visible;
            Panel.SetZIndex(canProfile, 999);
            iEditProfileIndex = 2;

            Text_ProfileEdit.Text = "";
            if (RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2) as TextBlock != null)
            {
                Text_ProfileEdit.Text = (RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2) as TextBlock).Text.ToString();
            }

            border_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Focus();
        }

        private void RadioButton_MainDevicesProfile3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            canProfile.Margin = new Thickness(984, 273, 0, 0);
            ProfileEditorMask.Visibility = Visibility.Visible;
            Panel.SetZIndex(canProfile, 999);
            iEditProfileIndex = 3;

            Text_ProfileEdit.Text = "";
            if (RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3) as TextBlock != null)
            {
                Text_ProfileEdit.Text = (RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3) as TextBlock).Text.ToString();
            }

            border_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Focus();
        }

        /// <summary>
        /// A mask click commits the rename: it hides the editor, writes the text to ProfileInfo.cfg
        /// under Profile_N and updates that button's label; when iEditProfileIndex is 0 no edit is
        /// open and the click does nothing.
        /// </summary>
        private void ProfileEditorMask_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (bInited == false)
                return;

            if (iEditProfileIndex > 0)
            {
                ProfileEditorMask.Visibility = Visibility.Collapsed;
                Panel.SetZIndex(canProfile, 0);
                Profile_Caret.Visibility = Visibility.Collapsed;

                border_ProfileEdit.Visibility = Visibility.Collapsed;
                Text_ProfileEdit.Visibility = Visibility.Collapsed;

                // An empty name becomes "Profile_N", e.g. "Profile_2", which differs from the
                // "Profile 2" default passed when labels are read on load.
                if (Text_ProfileEdit.Text == "")
                {
                    Text_ProfileEdit.Text = "Profile_" + iEditProfileIndex.ToString();
                }

                Class_INI ProfileInfoINI = new Class_INI("ProfileInfo.cfg");
                ProfileInfoINI.IniWriteValue("Profile_" + iEditProfileIndex.ToString(), "ProfileName", Text_ProfileEdit.Text);

                switch (iEditProfileIndex)
                {
                    case 1:
                        {
                            if (RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) as TextBlock != null)
                            {
                                (RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) as TextBlock).Text = Text_ProfileEdit.Text;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2) as TextBlock != null)
                            {
                                (RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2) as TextBlock).Text = Text_ProfileEdit.Text;
                            }
                            break;
                        }
                    case 3:
                        {
                            if (RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3) as TextBlock != null)
                            {
                                (RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3) as TextBlock).Text = Text_ProfileEdit.Text;
                            }
                            break;
                        }

                }

                // Resetting to 0 ends the edit session, so later mask clicks are ignored.
                iEditProfileIndex = 0;
            }
        }

        /// <summary>
        /// Ambient mode switches canvases directly, without the per-key check and without closing
        /// the second message overlay as the other tab handlers do.
        /// </summary>
        private void RadioButton_MainAmbientMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited == false)
                return;

            CanvasMain.Visibility = Visibility.Hidden;
            CanvasAmbi.Visibility = Visibility.Visible;
            CanvasMainGameSync.Visibility = Visibility.Hidden;
            CanvasMainAmbientLink.Visibility = Visibility.Hidden;
            CanvasMainMysticLightSettings.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Same per-key guard as the profile handler, except that here this tab button's Uid is
        /// stored as PerKey_Profile_Chosen, and on the normal path the flag is cleared before the
        /// game sync canvas is shown.
        /// </summary>
        private void RadioButton_MainGameSync_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited == false)
                return;

            // The second message overlay is closed whenever this tab is chosen, and the closing is
            // logged.
            if (grid_Message_Style2.Visibility == Visibility.Visible)
            {
                grid_Message_Style2.Visibility = Visibility.Collapsed;
                MainData.LogMessage.WriteErrLog("-RadioButton_MainGameSync_Checked GM31W PopWindows close");
            }

            if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
            {
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B")
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }

            if (DataCenter.bModified_PerKey_Profile == true && DataCenter.bModified_PerKey == true)//for switch profile
            {
                (sender as System.Windows.Controls.RadioButton).IsChecked = false;
                PerKey_Profile_Chosen = Convert.ToInt32((sender as RadioButton).Uid);
                Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;

                foreach (var button in (StackPanel_ProfileLine.Children.OfType<System.Windows.Controls.RadioButton>()))
                {
                    if (Convert.ToInt32(button.Uid) == CurrentProfileIndex)
                    {
                        bInited = false;
                        button.IsChecked = true;
                        bInited = true;
                        break;
                    }
                }
                return;
            }

            DataCenter.bModified_PerKey_Profile = false;

            CanvasMain.Visibility = Visibility.Hidden;
            CanvasAmbi.Visibility = Visibility.Hidden;
            CanvasMainGameSync.Visibility = Visibility.Visible;
            CanvasMainAmbientLink.Visibility = Visibility.Hidden;
            CanvasMainMysticLightSettings.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Matches the game sync handler except for which canvas becomes visible.
        /// </summary>
        private void RadioButton_MainAmbientLink_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited == false)
                return;

            if (grid_Message_Style2.Visibility == Visibility.Visible)
            {
                grid_Message_Style2.Visibility = Visibility.Collapsed;
                MainData.LogMessage.WriteErrLog("-RadioButton_MainAmbientLink_Checked GM31W PopWindows close");
            }

            if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
            {
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B")
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }

            if (DataCenter.bModified_PerKey_Profile == true && DataCenter.bModified_PerKey == true)//for switch profile
            {
                (sender as System.Windows.Controls.RadioButton).IsChecked = false;
                PerKey_Profile_Chosen = Convert.ToInt32((sender as RadioButton).Uid);
                Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;

                foreach (var button in (StackPanel_ProfileLine.Children.OfType<System.Windows.Controls.RadioButton>()))
                {
                    if (Convert.ToInt32(button.Uid) == CurrentProfileIndex)
                    {
                        bInited = false;
                        button.IsChecked = true;
                        bInited = true;
                        break;
                    }
                }
                return;
            }

            DataCenter.bModified_PerKey_Profile = false;

            CanvasMain.Visibility = Visibility.Hidden;
            CanvasAmbi.Visibility = Visibility.Hidden;
            CanvasMainGameSync.Visibility = Visibility.Hidden;
            CanvasMainAmbientLink.Visibility = Visibility.Visible;
            CanvasMainMysticLightSettings.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Same guard as the other tab handlers; after showing the settings canvas it calls
        /// Panel_Settings.initial, so that panel is initialised each time this tab is chosen.
        /// </summary>
        private void RadioButton_MainMysticLightSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited == false)
                return;

            if (grid_Message_Style2.Visibility == Visibility.Visible)
            {
                grid_Message_Style2.Visibility = Visibility.Collapsed;
                MainData.LogMessage.WriteErrLog("-RadioButton_MainMysticLightSetting_Checked GM31W PopWindows close");
            }

            if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
            {
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51" ||
                    MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B")
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }

            if (DataCenter.bModified_PerKey_Profile == true && DataCenter.bModified_PerKey == true)//for switch profile
            {
                (sender as System.Windows.Controls.RadioButton).IsChecked = false;
                PerKey_Profile_Chosen = Convert.ToInt32((sender as RadioButton).Uid);
                Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;

                foreach (var button in (StackPanel_ProfileLine.Children.OfType<System.Windows.Controls.RadioButton>()))
                {
                    if (Convert.ToInt32(button.Uid) == CurrentProfileIndex)
                    {
                        bInited = false;
                        button.IsChecked = true;
                        bInited = true;
                        break;
                    }
                }
                return;
            }

            DataCenter.bModified_PerKey_Profile = false;

            CanvasMain.Visibility = Visibility.Hidden;
            CanvasAmbi.Visibility = Visibility.Hidden;
            CanvasMainGameSync.Visibility = Visibility.Hidden;
            CanvasMainAmbientLink.Visibility = Visibility.Hidden;
            CanvasMainMysticLightSettings.Visibility = Visibility.Visible;

            MainData.Panel_Settings.initial();
        }

        /// <summary>
        /// Stops the sync thread on the calling thread, unlike the unload path, which stops it on a
        /// worker task; it also clears CurrentPartTag and hides the main and ambient canvases.
        /// </summary>
        public void Button_Close_Click()
        {
            CurrentPartTag = "";

            CanvasMain.Visibility = Visibility.Hidden;
            CanvasAmbi.Visibility = Visibility.Hidden;

            StopAllSyncThread();
        }
    }
}
