/*
 * A WPF user control for a display panel's settings page. The constructor seeds a default
 * wallpaper list when its file is absent, fills in missing registry defaults and starts a watcher
 * that keeps the silent-storm checkboxes in line with the registry. The load handler reads
 * auto-start, icon size, saved profiles and brightness into the controls and replays the last
 * selected mode through Button_Mode_Click. Commands go out through C_Client as shared byte arrays
 * held in DataCenter. Each array keeps its first two bytes as a header and carries its payload
 * after them.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using CS_CommonAPI;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Shapes;
using UC_Gaming_Gear;
using System.Windows.Controls.Primitives;
using static UC_Gaming_Gear.MainWindow;
namespace UC_Gaming_Gear
{
    public partial class UC_AIHMI : UserControl
    {
        /// <summary>
        /// Wallpaper list built by the constructor; it is filled only when the wallpaper profile
        /// file is missing.
        /// </summary>
        WallpaperProfile wp_Profile = new WallpaperProfile();
        /// <summary>
        /// Profile read in UserControl_Loaded and passed to Add_EZ_Mode_Module; stays a fresh
        /// instance when no profile file content is read.
        /// </summary>
        ProfileViewModel user_Profile = new ProfileViewModel();
        /// <summary>
        /// Reset to true on every unload.
        /// </summary>
        bool b_Saved = true;
        bool b_RecordAdvMode = true;
        string str_LastSelectItem = string.Empty;
        /// <summary>
        /// Hardware-monitor sub-control; it can be null, so each use here checks it first.
        /// </summary>
        UC_HMI_MainFunc_HWMonitor func_HW;
        List<string> DeleteTheme = new List<string>();
        UC_HMI_WallpaperBtn TempDelete_Wallpaper;
        string strTempFirstGifPath = string.Empty;
        int i_Current_ColorPanel;
        CustomDragSource _customDragSource;
        bool is_Duplicate;
        bool b_RecordEZMode;
        List<int> delayDatas;
        bool isLoading;
        #region - Constructor -
        public UC_AIHMI()
        {
            this.InitializeComponent();
            // When no wallpaper file exists, four bundled videos become the defaults, none
            // selected and none marked as user uploads.
            if (!File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\WallpaperProfile.txt"))
            {
                wp_Profile.WP_Profile = new List<WallpaperBackground>();
                wp_Profile.WP_Profile.Add(new WallpaperBackground() { SourcePath = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg.mp4", IsSelected = 0, IsUserUpload = 0, IsVideo = 1 });
                wp_Profile.WP_Profile.Add(new WallpaperBackground() { SourcePath = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg_futuristic.mp4", IsSelected = 0, IsUserUpload = 0, IsVideo = 1 });
                wp_Profile.WP_Profile.Add(new WallpaperBackground() { SourcePath = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg_light.mp4", IsSelected = 0, IsUserUpload = 0, IsVideo = 1 });
                wp_Profile.WP_Profile.Add(new WallpaperBackground() { SourcePath = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg_color.mp4", IsSelected = 0, IsUserUpload = 0, IsVideo = 1 });
                // Serialization or send failures are swallowed, so the control still builds;
                // wp_Profile keeps the defaults in memory either way.
                try
                {
                    string result = EX_JSON.JSONSerializer(wp_Profile);
                    byte[] arrTemp = Encoding.UTF8.GetBytes(result);
                    // Array.Resize keeps the existing two header bytes and sizes the tail to the
                    // payload: a 100-byte JSON string gives a 102-byte command with the payload at
                    // indexes 2 to 101.
                    Array.Resize(ref DataCenter.CMD_Set_WallpaperProfile, 2 + arrTemp.Length);
                    Array.Copy(arrTemp, 0, DataCenter.CMD_Set_WallpaperProfile, 2, arrTemp.Length);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Set_WallpaperProfile);
                }
                catch
                { }
            }
            // Output_Path is written only when it is missing or empty, so a path the user has set
            // is left alone.
            if (string.IsNullOrEmpty(C_Registry.GetKeyValue("Component\\Gaming Gear\\MEG_VisionX", "Output_Path")))
            {
                Set_Reg_String("Output_Path", DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\");
            }
            // These checks test for the key's existence, not its value, so a stored 0 is never
            // overwritten with the default 1.
            if (!C_Registry.IsKeyNameExist(@"Component\Gaming Gear\MEG_VisionX", @"Wallpaper_Dynamic"))
            {
                Set_Reg_int(@"Wallpaper_Dynamic", "1");
            }
            if (!C_Registry.IsKeyNameExist(@"Component\Gaming Gear\MEG_VisionX", @"SoundEffect"))
            {
                Set_Reg_int(@"SoundEffect", "1");
            }
            // A cast rather than "as", so a resource of another type throws here and aborts
            // construction.
            _customDragSource = (CustomDragSource)this.Resources["CustomDragHandler"];
            // The animation default is 0, which the watcher and load handler show as a checked
            // box.
            if (!C_Registry.IsKeyNameExist(@"Component\Gaming Gear\MEG_VisionX", @"SilentStormAnimation"))
            {
                Set_Reg_int(@"SilentStormAnimation", "0");
            }
            //*******Start Watcher
            C_WatcherHandler.StartWatcher(SilentStormAnimation_EventWatcher, "");
        }

        /// <summary>
        /// The mapping is inverted: a registry value above 0 unchecks both checkboxes, and 0 or
        /// below checks them. The value is read on the event thread, but the checkbox updates are
        /// queued onto the dispatcher because WPF controls may only be changed on the UI thread.
        /// </summary>
        private void SilentStormAnimation_EventWatcher(object sender, System.Management.EventArrivedEventArgs e)
        {
            int i_Cur_Animation = C_Registry.GetKeyIntValue(@"Component\Gaming Gear\MEG_VisionX", @"SilentStormAnimation");
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (i_Cur_Animation > 0)
                {
                    if (func_HW != null)
                    {
                        func_HW.CheckBox_Silentstorm.IsChecked = false;
                    }
                    CheckBox_EZ_Silentstorm.IsChecked = false;
                }
                else
                {
                    if (func_HW != null)
                    {
                        func_HW.CheckBox_Silentstorm.IsChecked = true;
                    }
                    CheckBox_EZ_Silentstorm.IsChecked = true;
                }
            }));
        }

        #endregion
        #region - Event -
        /// <summary>
        /// Closing empties the main window's canvas, hides its pop-up grid and sets the device type
        /// to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                DataCenter._MainWindow.DeviceType = EnumDeviceType.Error;
            }
            catch (Exception ex)
            {
                // The log line holds the source file name of the current frame, the method name
                // and the full exception text.
                DataCenter._MainWindow.WriteLog(string.Format("{0} {1} {2}", System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()), MethodBase.GetCurrentMethod().Name, "Error : " + ex.ToString()));
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (C_Registry.GetKeyIntValue(@"Component\Gaming Gear\MEG_VisionX", "AutoStart") > 0)
                {
                    CB_AutoStart.IsChecked = true;
                }
                else
                {
                    CB_AutoStart.IsChecked = false;
                }
                // Icon size is used directly as the combo-box index; negatives are raised to 0,
                // but values above the item count are not capped.
                int i_curSelect = C_Registry.GetKeyIntValue(@"Component\Gaming Gear\MEG_VisionX", "FloatingIcon_Size");
                if (i_curSelect < 0)
                {
                    i_curSelect = 0;
                }
                ComboBox_ActionsSelector.SelectedIndex = i_curSelect;
                //user profile
                List<string> filenames = Directory.GetFiles(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\").ToList();
                // The four built-in profiles are dropped by exact string match, which works only
                // while the built path matches the one GetFiles returns character for character.
                filenames.Remove(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + "Gaming.txt");
                filenames.Remove(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + "Working.txt");
                filenames.Remove(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + "Meeting.txt");
                filenames.Remove(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + "Entertainment.txt");
                // Only the first five remaining files, in GetFiles order, get a custom button; a
                // sixth file and later ones are ignored.
                for (int i = 0; i < filenames.Count(); i++)
                {
                    string str_name = filenames[i].Split('\\').LastOrDefault();
                    if (!string.IsNullOrEmpty(str_name))
                    {
                        switch (i)
                        {
                            case 0:
                                // Replace strips every ".txt" in the name, not only the extension.
                                Button_Mode_Customize_1.Content = str_name.Replace(".txt", "");
                                Button_Mode_Customize_1.Visibility = Visibility.Visible;
                                break;
                            case 1:
                                Button_Mode_Customize_2.Content = str_name.Replace(".txt", "");
                                Button_Mode_Customize_2.Visibility = Visibility.Visible;
                                break;
                            case 2:
                                Button_Mode_Customize_3.Content = str_name.Replace(".txt", "");
                                Button_Mode_Customize_3.Visibility = Visibility.Visible;
                                break;
                            case 3:
                                Button_Mode_Customize_4.Content = str_name.Replace(".txt", "");
                                Button_Mode_Customize_4.Visibility = Visibility.Visible;
                                break;
                            case 4:
                                Button_Mode_Customize_5.Content = str_name.Replace(".txt", "");
                                Button_Mode_Customize_5.Visibility = Visibility.Visible;
                                break;
                        }
                    }
                }

                string str_lastSelect = C_Registry.GetKeyValue(@"Component\Gaming Gear\MEG_VisionX", "UC_LastSelectProfile");
                // With no saved selection, the Gaming profile is used.
                if (string.IsNullOrEmpty(str_lastSelect)) str_lastSelect = "Gaming";
                if (File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + str_lastSelect + ".txt"))
                {
                    string strTXTTemp = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + str_lastSelect + ".txt");
                    // An empty file leaves user_Profile unchanged, so the previous or default
                    // profile is kept.
                    if (strTXTTemp != "")
                    {
                        user_Profile = EX_JSON.JSONDeSerializer<ProfileViewModel>(strTXTTemp);
                    }
                }
                else
                {
                    // A saved selection whose file is gone falls back to Gaming.txt, and the name
                    // is reset so the Gaming button is chosen below.
                    str_lastSelect = "Gaming";
                    string strTXTTemp = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + "Gaming.txt");
                    if (strTXTTemp != "")
                    {
                        user_Profile = EX_JSON.JSONDeSerializer<ProfileViewModel>(strTXTTemp);
                    }
                }
                // Built-in names become the localized button captions so they can be matched
                // against button content. Custom names stay as file names, matching the captions
                // set above. A missing resource yields null and no button matches.
                switch (str_lastSelect)
                {
                    case "Gaming":
                        str_lastSelect = this.TryFindResource("T_String_AI_HMI_Gaming") as string;
                        break;
                    case "Working":
                        str_lastSelect = this.TryFindResource("T_String_AI_HMI_Work") as string;
                        break;
                    case "Meeting":
                        str_lastSelect = this.TryFindResource("T_String_AI_HMI_Meeting") as string;
                        break;
                    case "Entertainment":
                        str_lastSelect = this.TryFindResource("T_String_AI_HMI_Entertaiment") as string;
                        break;
                }
                // Every button whose caption equals the selection is clicked through
                // Button_Mode_Click with null event args.
                for (int i = 0; i < StackPanel_Button_Mode.Children.Count; i++)
                {
                    if (StackPanel_Button_Mode.Children[i] is Button)
                    {
                        Button b = StackPanel_Button_Mode.Children[i] as Button;
                        if (b.Content != null && b.Content.ToString().Equals(str_lastSelect))
                        {
                            Button_Mode_Click(b, null);
                        }
                    }
                }
                // A stored brightness of 0 or less leaves the slider at its current value.
                int i_BrightnessValue = C_Registry.GetKeyIntValue(@"CC_Engine", "HMIBrightness");
                if (i_BrightnessValue > 0)
                {
                    Slider_Brightness._slider.Value = i_BrightnessValue;
                }
                // The EZ-mode module is built from whichever profile was loaded above.
                Add_EZ_Mode_Module(user_Profile);
                // The same inverted mapping as the watcher: a value above 0 means unchecked.
                if (C_Registry.GetKeyIntValue(@"Component\Gaming Gear\MEG_VisionX", @"SilentStormAnimation") > 0)
                {
                    CheckBox_EZ_Silentstorm.IsChecked = false;
                    if (func_HW != null)
                    {
                        func_HW.CheckBox_Silentstorm.IsChecked = false;
                    }
                }
                else
                {
                    CheckBox_EZ_Silentstorm.IsChecked = true;
                    if (func_HW != null)
                    {
                        func_HW.CheckBox_Silentstorm.IsChecked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(string.Format("{0} {1} {2}", System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()), MethodBase.GetCurrentMethod().Name, "Error : " + ex.ToString()));
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the list on unload means it has to be refilled the next time the control
            // loads.
            ListBoxItems.Items.Clear();
            b_Saved = true;
        }

        private void Button_Launch_AIHMI_Click(object sender, RoutedEventArgs e)
        {
            // An empty payload makes the resize cut the command back to its two header bytes,
            // dropping any payload from an earlier send.
            byte[] arrTemp = Encoding.UTF8.GetBytes("");
            Array.Resize(ref DataCenter.CMD_Launch_Exe, 2 + arrTemp.Length);
            Array.Copy(arrTemp, 0, DataCenter.CMD_Launch_Exe, 2, arrTemp.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Launch_Exe);
        }

        /// <summary>
        /// Each click toggles the slider panel and reloads the stored brightness, so reopening it
        /// discards unsent slider moves when a value above 0 is stored.
        /// </summary>
        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {
            if (Grid_Slider_Brightness.Visibility == Visibility.Visible)
            {
                Grid_Slider_Brightness.Visibility = Visibility.Collapsed;
            }
            else
            {
                Grid_Slider_Brightness.Visibility = Visibility.Visible;
            }
            int i_BrightnessValue = C_Registry.GetKeyIntValue(@"CC_Engine", "HMIBrightness");
            if (i_BrightnessValue > 0)
            {
                Slider_Brightness._slider.Value = i_BrightnessValue;
            }
        }

        private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
        {
            // The command is fixed at 9 bytes and the brightness goes in the last byte, at index
            // 8. Convert.ToByte rounds the slider value, so 73.6 becomes 74, and throws for values
            // outside 0 to 255.
            Array.Resize(ref DataCenter.CMD_Set_Brightness, 9);
            DataCenter.CMD_Set_Brightness[DataCenter.CMD_Set_Brightness.Length - 1] = Convert.ToByte(Slider_Brightness._slider.Value);
            // This command is sent to id 9999 rather than to DataCenter.ComponentID.
            C_Client.SendData(9999, DataCenter.CMD_Set_Brightness);
            Grid_Slider_Brightness.Visibility = Visibility.Collapsed;
            // After sending, the SendForExe registry value is set to "SetBrightness".
            Set_Reg_String("SendForExe", "SetBrightness");
        }

        /// <summary>
        /// Cancel only hides the panel; nothing is sent and the registry is not touched.
        /// </summary>
        private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_Slider_Brightness.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
