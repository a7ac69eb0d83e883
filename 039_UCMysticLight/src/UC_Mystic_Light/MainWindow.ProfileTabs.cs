/*
 * Handles the main window's top tab strip, the theme refresh, cleanup when the control is
 * unloaded, and a set of shared pop-up messages. The device-profile and game-sync handlers first
 * decide whether the current part blocks leaving the page by setting
 * DataCenter.bModified_PerKey_Profile. When that flag and DataCenter.bModified_PerKey are both
 * true, the new tab is unchecked, the leave-page pop-up is shown, and the current profile's button
 * is checked again. Otherwise the handler loads the chosen profile or switches which of the six
 * main canvases is visible. The bInited field is shared by these handlers: while it is false every
 * Checked handler returns at once, which is how the code re-checks buttons without starting
 * another pass.
 */
#region Using Directives

using System;
using System.Linq;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.IO.MemoryMappedFiles;
using System.IO.Compression;
using System.Security;
using System.Diagnostics.Eventing.Reader;
using System.Security.Principal;
using System.Windows.Threading;
using System.Windows.Media.Animation;

using Newtonsoft.Json;
using Microsoft.Win32;

using CommonAPI;

#endregion

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Switches the window to brush-based backgrounds: the image source is cleared and the
        /// rectangles and masks are sized and filled from resource keys. TryFindResource returns
        /// null for a missing key and the "as" cast keeps it null, so a missing brush or style
        /// leaves that element empty instead of throwing.
        /// </summary>
        public void UpdateUI_SystemLightAndDark()
        {
            // With the image source cleared, the solid rectangles laid out below form the visible
            // background.
            bg.Source = null;
            bg_lv1.Margin = new Thickness(90, 357, 0, 0);
            bg_lv1.Width = 2624;
            bg_lv1.Height = 1176;
            bg_lv1.Fill = TryFindResource("ML_Option_Main_Background") as SolidColorBrush;

            bg_lv2.Margin = new Thickness(94, 567, 0, 0);
            bg_lv2.Width = 2616;
            bg_lv2.Fill = TryFindResource("ML_Main_NewButton_Background_default") as SolidColorBrush;

            // The AI-engine and dynamic-light masks get the same margin, width and brush key, so
            // they cover the same area.
            Canvas_AIengine_Mask.Margin = new Thickness(90, 742, 0, 0);
            Canvas_AIengine_Mask.Width = 2624;
            Canvas_AIengine_Mask.Background = TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

            Canvas_DynamicLight_Mask.Margin = new Thickness(90, 742, 0, 0);
            Canvas_DynamicLight_Mask.Width = 2624;
            Canvas_DynamicLight_Mask.Background = TryFindResource("ML_Style_Color_AIEngine_Mask_Background") as SolidColorBrush;

            // The three profile tabs share one style, and the other main tabs each get their own,
            // looked up again from the currently merged resources.
            RadioButton_MainDevicesProfile1.Style = TryFindResource("Style_RadioButton_MainTab") as Style;
            RadioButton_MainDevicesProfile2.Style = TryFindResource("Style_RadioButton_MainTab") as Style;
            RadioButton_MainDevicesProfile3.Style = TryFindResource("Style_RadioButton_MainTab") as Style;

            RadioButton_MainAmbientMode.Style = TryFindResource("Style_MainRadioButtonAmbientMode") as Style;
            RadioButton_MainGameSync.Style = TryFindResource("Style_RadioButtonGameMode") as Style;
            RadioButton_MainAmbientLink.Style = TryFindResource("Style_RadioButtonAmbientLink") as Style;
            RadioButton_MainMysticLightSetting.Style = TryFindResource("Style_RadioButtonMainMysticLightSetting") as Style;
            RadioButton_MainVoicemod.Style = TryFindResource("Style_RadioButtonMainVoicemod") as Style;

            // The settings panel may not exist yet, so its background is switched only when it
            // does: the plain background is shown and the image is hidden, the same choice made
            // for this window above.
            if (MainData.Panel_Settings != null)
            {
                MainData.Panel_Settings.bg.Visibility = Visibility.Visible;
                MainData.Panel_Settings.bgImage.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Runs when the control leaves the tree. It writes an empty string to the "UC loaded"
        /// registry value, stops the two background check threads and the animation, releases the
        /// OLED3 panel, then stops the three registry watchers.
        /// </summary>
        private void UserControl_Unloaded_1(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("main unloaded");
            MainData.SetRegKey("LED", "UC loaded", "", RegistryValueKind.String);

            StopRazerCheckThread();
            StopSignalRGBCheckThread();

            SetAnimationOff();

            if (MainData.Panel_OLED3 != null)
            {
                // The empty catch means a failure in FreeResource cannot keep the watchers below
                // from being stopped. In that case the panel reference is left set, because the
                // null assignment is skipped.
                try
                {
                    MainData.Panel_OLED3.FreeResource();
                    MainData.Panel_OLED3 = null;
                }
                catch { }
            }
            // Each watcher is identified only by the name string passed here, so a string that
            // differs from the one it was registered with stops nothing.
            StopWatcher("RegEvent_LEDWatcher_EventArrived");
            StopWatcher("RegEvent_HueInfoWatcher_EventArrived");
            StopWatcher("RegEvent_NanoInfoWatcher_EventArrived");
        }
        /// <summary>
        /// Lazily creates one shared Style1 message control in MainData and reuses it for every
        /// call. Only indices 1 to 4 set the text. Any other index keeps whatever text the control
        /// showed last, and the pop-up is still displayed.
        /// </summary>
        public void Show_Message_Style_1(int message_index)
        {
            if (MainData.mb_message_style1 == null)
            {
                MainData.mb_message_style1 = new UC_MB_Message_Style1();
            }

            switch (message_index)
            {
                case 1:
                    // Only the first part's first chipset decides which scan-error wording is
                    // used; an empty list gets the default wording.
                    if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
                    {
                        MainData.mb_message_style1.tb_Message_Style1.Text = TryFindResource("ML_StringLabelScanErrorMessage1_MB800") as string;
                    }
                    else
                    {
                        MainData.mb_message_style1.tb_Message_Style1.Text = TryFindResource("ML_StringLabelScanErrorMessage1") as string;
                    }
                    break;
                case 2:
                    MainData.mb_message_style1.tb_Message_Style1.Text = TryFindResource("StringSettingSWKeepRazerWarning") as string;
                    break;
                case 3:
                    MainData.mb_message_style1.tb_Message_Style1.Text = TryFindResource("ML_StringLabelNormalUserAccountMessage") as string;
                    break;
                case 4:
                    MainData.mb_message_style1.tb_Message_Style1.Text = TryFindResource("MLOLED3StringConfirmNetwork") as string;
                    break;
            }

            // A WPF element can have only one parent. Clearing the canvas first lets the same
            // shared control be added again on each call without an "already a child" error.
            Canvas_Message_Style1.Children.Clear();
            Canvas_Message_Style1.Children.Add(MainData.mb_message_style1);
            grid_Message_Style1.Visibility = Visibility.Visible;
            // After the message grid is visible, the main UI is asked to show its pop-up mask. The
            // Style3 variant below does not send this command.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }
        /// <summary>
        /// Works like Show_Message_Style_1 with a separate shared control, but it has no
        /// MB800-specific wording, handles only indices 1 to 3, and sends no mask command.
        /// </summary>
        public void Show_Message_Style_3(int message_index)
        {
            if (MainData.mb_message_style3 == null)
            {
                MainData.mb_message_style3 = new UC_MB_Message_Style3();
            }

            switch (message_index)
            {
                case 1:
                    MainData.mb_message_style3.tb_Message_Style1.Text = TryFindResource("ML_StringLabelScanErrorMessage1") as string;
                    break;
                case 2:
                    MainData.mb_message_style3.tb_Message_Style1.Text = TryFindResource("StringSettingSWKeepRazerWarning") as string;
                    break;
                case 3:
                    MainData.mb_message_style3.tb_Message_Style1.Text = TryFindResource("ML_StringLabelNormalUserAccountMessage") as string;
                    break;
            }

            Canvas_Message_Style3.Children.Clear();
            Canvas_Message_Style3.Children.Add(MainData.mb_message_style3);
            grid_Message_Style3.Visibility = Visibility.Visible;
        }
        
        /// <summary>
        /// Reuses one program-lock control across calls, places it in its canvas, shows the grid
        /// and asks the main UI for the mask.
        /// </summary>
        public void Show_Message_ProgramLock()
        {
            if (MainData.message_ProgramLock == null)
            {
                MainData.message_ProgramLock = new UC_Message_ProgramLock();
            }

            Canvas_Message_OtherProcess.Children.Clear();
            Canvas_Message_OtherProcess.Children.Add(MainData.message_ProgramLock);
            Grid_Message_OtherProcess.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }
        /// <summary>
        /// Only hides the grid. No hide-mask command is sent here, so whatever shows the lock
        /// message is not fully undone by this call.
        /// </summary>
        public void Hide_Message_ProgramLock()
        {
            Grid_Message_OtherProcess.Visibility = Visibility.Hidden;
        }
        public void SetAnimationState(bool bStart)
        {
            if (bStart)
            {
                SetAnimationOn();
            }
            else
            {
                SetAnimationOff();
            }
        }
        /// <summary>
        /// Handles a device-profile tab being checked. First it works out whether the current part
        /// blocks switching: by device ID, by first chipset, by ItemType, or by the "Director"
        /// style being selected. If switching is blocked, the change is rolled back. Otherwise it
        /// may show the mouse power-saving pop-up, refresh the monitor status for one device ID,
        /// load the profile parsed from the sender's name, and show CanvasMain.
        /// </summary>
        private void RadioButton_MainDevices_Checked(object sender, RoutedEventArgs e)
        {
            // Besides the start-up guard, this early return is what stops the re-check further
            // down from running the whole handler again.
            if (!bInited)
                return;

            // The bounds check guards every index into List_PartItem. With an empty list or a
            // CurrentPartIndex of -1, none of the per-part rules apply.
            if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
            {
                switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                {
                    case "VID_1462&PID_1565":                   // MB700
                    case "VID_1462&PID_1601":                   // MB800
                    case "VID_0DB0&PID_1602":                   // MB800
                    case "VID_0DB0&PID_1604":                   // MB800
                    case "VID_0DB0&PID_1606":                   // MB800
                    case "VID_0DB0&PID_1608":                   // MB800
                    case "VID_0DB0&PID_2633":                   // MB890
                    case "VID_1462&PID_1603":                   // MB890
                    case "VID_0DB0&PID_1607":                   // GM310&R3
                    case "VID_0DB0&PID_1801":                   // GM310&R5 PRO
                    case "VID_0DB0&PID_2654":                   // Prime B860.H870
                    case "VID_0DB0&PID_1605":                   // NHP-1770
                        // In this first group the part blocks switching only when
                        // Check_AIEngine_Status returns false. The second group below sets the
                        // flag without any condition.
                        if (Check_AIEngine_Status() == false)
                        {
                            DataCenter.bModified_PerKey_Profile = true;
                        }
                        break;
                    case "VID_0DB0&PID_0D51":                   // EnkiP
                    case "VID_0DB0&PID_0D5B":                   // EnkiMaxB
                    case "VID_0DB0&PID_40C1":                   // GM500
                    case "VID_0DB0&PID_4C42":                   // B850M & B850I
                    case "VID_0DB0&PID_EA38":                   // B650 & B650I
                    case "VID_0DB0&PID_DDD1":                   // MB890
                    case "VID_0DB0&PID_87CF":                   // SCYTHING ARGB
                    case "VID_0DB0&PID_BB4B":                   // Infinity Edge GM800IE
                    case "VID_0DB0&PID_1F1E":                   // GM900
                    case "VID_0DB0&PID_B231":                   // Z590
                    case "VID_0DB0&PID_1620":                   // GM710
                    case "VID_0DB0&PID_32C0":                   // B460 HD3
                    case "VID_0DB0&PID_8E9A":                   // B560 & B660
                    case "VID_0DB0&PID_361A":                   // H510
                    case "VID_0DB0&PID_1FC6":                   // GM300
                    case "VID_0DB0&PID_8BA3":                   // Z590
                    case "VID_0DB0&PID_E77E":                   // B250
                    case "VID_0DB0&PID_1188":                   // GM600&R2
                        DataCenter.bModified_PerKey_Profile = true;
                        break;
                    default:
                        break;
                }

                // These chipset and ItemType checks run whatever the device-ID switch decided. In
                // this handler they, like every step before the profile load, only ever set the
                // flag to true.
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.ITE10 || MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ItemType == "T16"
                    || MainData.List_PartItem[CurrentPartIndex].ItemType == "T17" )
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }
            try
            {
                // The selected style is compared by its display text with the localized
                // "StringLabelDirector" resource, so the match follows the current language. A
                // SelectedIndex of -1 makes Items[-1] throw, and the empty catch treats that as no
                // match.
                if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count &&
                    ComboBox_Style.Items[ComboBox_Style.SelectedIndex] != null &&
                    ComboBox_Style.Items[ComboBox_Style.SelectedIndex].ToString() ==
                    MainData.main_entry.TryFindResource("StringLabelDirector") as string)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }
            catch (Exception)
            {
            }

            // Switching is refused only when both DataCenter flags are true. With just one of them
            // set, the handler goes on to load the new profile.
            if (DataCenter.bModified_PerKey_Profile == true && DataCenter.bModified_PerKey == true)
            {
                (sender as RadioButton).IsChecked = false;
                // In this blocked path the requested profile number is read from the button's Uid.
                // The normal path below parses it from the button's name instead.
                PerKey_Profile_Chosen = Convert.ToInt32((sender as RadioButton).Uid);

                ShowPopWindow_LeavePage(true);

                // Finds the button whose Uid equals CurrentProfileIndex and checks it again.
                // bInited is false during that assignment, so the Checked event it raises returns
                // at the top guard.
                foreach (RadioButton child in StackPanel_ProfileLine.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(child.Uid) == CurrentProfileIndex)
                    {
                        bInited = false;
                        child.IsChecked = true;
                        bInited = true;
                        break;
                    }
                }
                return;
            }

            // The power-saving pop-up opens only when its grid is Collapsed. The game-sync handler
            // hides it with Hidden, so after that this check no longer reopens it.
            if (bMouseHotkey_F22_PopWindows == true && grid_Message_Style2.Visibility == Visibility.Collapsed)
            {
                if (cb_MysticLight_OnOff.IsChecked==true)
                {
                    // CurrentPartTag is matched by substring, against two literal IDs and the
                    // DeviceID constants of two device classes.
                    if (CurrentPartTag.Contains("VID_0DB0&PID_0D3B") || 
                        CurrentPartTag.Contains("VID_0DB0&PID_0D5B") || 
                        CurrentPartTag.Contains(Class_VERSA300Elite.DeviceID)|| 
                        CurrentPartTag.Contains(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID))
                    {
                        grid_Message_Style2.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        MainData.LogMessage.WriteErrLog("-RadioButton_MainDevices_Checked Mouse PowerSaving PopWindows Open");
                    }
                }
            }

            // For parts with this device ID, registry values are keyed by the part's position
            // among such parts. For example, if the first one sits at list position 2 and the
            // current part's Index is 3, the suffix is 1, giving "MAG_HighVersion1".
            if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
            {
                if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_3FA4")
                {
                    int firstIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                    if (firstIndex > -1)
                    {
                        String ModelIndex = "";
                        String HighVersion = "";
                        ModelIndex = MainData.GetRegKey("LED", "MAG_ModelIndex" + (MainData.List_PartItem[CurrentPartIndex].Index - firstIndex).ToString());
                        HighVersion = MainData.GetRegKey("LED", "MAG_HighVersion" + (MainData.List_PartItem[CurrentPartIndex].Index - firstIndex).ToString());

                        // For the listed HighVersion strings, or when the part has LEDEffect off,
                        // bMonitorStatus is set to true without calling UpdateMonitorStatus.
                        if (HighVersion == "14" || HighVersion == "02" || HighVersion == "45" || MainData.List_PartItem[CurrentPartIndex].LEDEffect == false)
                        {
                            bMonitorStatus = true;
                        }
                        else
                        {
                            bMonitorStatus = UpdateMonitorStatus();
                        }
                    }
                }
            }
            try
            {
                // "RadioButton_MainDevicesProfile" is 30 characters long. For
                // RadioButton_MainDevicesProfile2, Substring(30) leaves "2", so
                // CurrentProfileIndex becomes 2. A name that fails to parse makes the catch skip
                // loading, but CanvasMain is still shown below.
                int iCurrentProfileIndex = Convert.ToInt32((sender as RadioButton).Name.Substring(30));
                CurrentProfileIndex = iCurrentProfileIndex;

                // bLoadProfilebyTxt is set before LoadProfile_Device runs. The blocking flag is
                // cleared only after the load, so the next tab change works it out again from
                // scratch.
                bLoadProfilebyTxt = true;
                LoadProfile_Device();
                DataCenter.bModified_PerKey_Profile = false;

                SwitchToCurrentPartPage(CurrentProfileIndex);
            }
            catch
            {
            }

            // Every tab handler sets all six canvases, so exactly one of them is visible after any
            // successful switch.
            CanvasMain.Visibility = Visibility.Visible;
            CanvasAmbi.Visibility = Visibility.Hidden;
            CanvasMainGameSync.Visibility = Visibility.Hidden;
			CanvasMainAmbientLink.Visibility = Visibility.Hidden;
			CanvasMainMysticLightSettings.Visibility = Visibility.Hidden;
			CanvasMainVoiceMod.Visibility = Visibility.Hidden;
		}
        /// <summary>
        /// Opens the inline rename editor over the first tab. The editor is placed at x = 110, and
        /// the other tabs are offset by multiples of profile 1's width.
        /// </summary>
        private void RadioButton_MainDevicesProfile1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            canProfile.Margin = new Thickness(110, 273, 0, 0);
            ProfileEditorMask.Visibility = Visibility.Visible;

            Panel.SetZIndex(canProfile, 999);
            // iEditProfileIndex records which profile is being renamed. A value of 0 means no
            // editor is open, and the mask handler ignores clicks while it is 0.
            iEditProfileIndex = 1;
            // The box is cleared first so that it opens empty if the template label cannot be
            // found.
            Text_ProfileEdit.Text = "";

            // Template.FindName returns null when the template has no "_Label" part or has not
            // been applied yet, so the current label text is copied only when it is found.
            if ((TextBlock)RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) != null)
            {
                Text_ProfileEdit.Text = ((TextBlock)RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1)).Text.ToString();
            }

            border_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Visibility = Visibility.Visible;
            // Focus is moved into the box so the user can type the new name at once.
            Text_ProfileEdit.Focus();
        }
        private void RadioButton_MainDevicesProfile2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The editor is shifted right by one tab width, taken from profile 1's button. For
            // example, with a width of 200 it sits at x = 310.
            canProfile.Margin = new Thickness(110 + RadioButton_MainDevicesProfile1.Width, 273, 0, 0);
            ProfileEditorMask.Visibility = Visibility.Visible;

            Panel.SetZIndex(canProfile, 999);
            iEditProfileIndex = 2;
            Text_ProfileEdit.Text = "";

            if ((TextBlock)RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2) != null)
            {
                Text_ProfileEdit.Text = ((TextBlock)RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2)).Text.ToString();
            }

            border_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Focus();
        }
        private void RadioButton_MainDevicesProfile3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Profile 3 is offset by two tab widths: with a width of 200, x = 110 + 400 = 510.
            canProfile.Margin = new Thickness(110 + RadioButton_MainDevicesProfile1.Width * 2, 273, 0, 0);
            ProfileEditorMask.Visibility = Visibility.Visible;

            Panel.SetZIndex(canProfile, 999);
            iEditProfileIndex = 3;
            Text_ProfileEdit.Text = "";

            if ((TextBlock)RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3) != null)
            {
                Text_ProfileEdit.Text = ((TextBlock)RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3)).Text.ToString();
            }

            border_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Focus();
        }
        /// <summary>
        /// Clicking the mask commits the rename. It hides the editor, saves the name to
        /// ProfileInfo.cfg and copies it into the tab's label. iEditProfileIndex is then reset to
        /// 0, so further clicks do nothing until the next double-click.
        /// </summary>
        private void ProfileEditorMask_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!bInited)
                return;

            if (iEditProfileIndex > 0)
            {
                ProfileEditorMask.Visibility = Visibility.Hidden;

                Panel.SetZIndex(canProfile, 0);
                Profile_Caret.Visibility = Visibility.Hidden;
                border_ProfileEdit.Visibility = Visibility.Hidden;
                Text_ProfileEdit.Visibility = Visibility.Hidden;

                // Names are saved in section "Profile_N" under the key "ProfileName", where N is
                // the profile being edited.
                Class_INI ProfileINI = new Class_INI("ProfileInfo.cfg");

                // The name is stored under the edited profile, iEditProfileIndex. An empty entry
                // is saved empty, while the label shows the localized default name.
                ProfileINI.IniWriteValue("Profile_" + iEditProfileIndex, "ProfileName", Text_ProfileEdit.Text);
                if (Text_ProfileEdit.Text == "")
                {
                    Text_ProfileEdit.Text = TryFindResource("StringLabelProfile" + iEditProfileIndex) as string;
                }

                // By this point the text box holds either the typed name or the localized default,
                // so the label never ends up blank even though an empty name was saved.
                switch (iEditProfileIndex)
                {
                    case 1:
                        if ((TextBlock)RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1) != null)
                        {
                            ((TextBlock)RadioButton_MainDevicesProfile1.Template.FindName("_Label", RadioButton_MainDevicesProfile1)).Text = Text_ProfileEdit.Text;
                        }
                        break;
                    case 2:
                        if ((TextBlock)RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2) != null)
                        {
                            ((TextBlock)RadioButton_MainDevicesProfile2.Template.FindName("_Label", RadioButton_MainDevicesProfile2)).Text = Text_ProfileEdit.Text;
                        }
                        break;
                    case 3:
                        if ((TextBlock)RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3) != null)
                        {
                            ((TextBlock)RadioButton_MainDevicesProfile3.Template.FindName("_Label", RadioButton_MainDevicesProfile3)).Text = Text_ProfileEdit.Text;
                        }
                        break;
                }
                iEditProfileIndex = 0;
            }
        }
        /// <summary>
        /// Ambient mode has no leave-page guard and only swaps the visible canvas. Switching to it
        /// never rolls back a tab change.
        /// </summary>
        private void RadioButton_MainAmbientMode_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInited)
                return;

            CanvasMain.Visibility = Visibility.Hidden;
            CanvasAmbi.Visibility = Visibility.Visible;
            CanvasMainGameSync.Visibility = Visibility.Hidden;
			CanvasMainAmbientLink.Visibility = Visibility.Hidden;
			CanvasMainMysticLightSettings.Visibility = Visibility.Hidden;
			CanvasMainVoiceMod.Visibility = Visibility.Hidden;
		}
        /// <summary>
        /// Works like the device-profile handler's guard, with three differences. Its device list
        /// is applied without the AI-engine condition, leaves out VID_0DB0&amp;PID_1188 and adds
        /// VID_1462&amp;PID_3FA4. It also clears the blocking flag itself when switching is
        /// allowed, and it shows the game-sync canvas instead of loading a profile.
        /// </summary>
        private void RadioButton_MainGameSync_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInited)
                return;

            // Leaving for game sync closes the power-saving pop-up and its mask. It uses Hidden
            // rather than Collapsed, which affects when the device handler will reopen it.
            if (grid_Message_Style2.Visibility == Visibility.Visible)
            {
                grid_Message_Style2.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                MainData.LogMessage.WriteErrLog("-RadioButton_MainGameSync_Checked GM31W PopWindows close");
            }

            if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
            {
                switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                {
                    case "VID_1462&PID_1565":                   // MB700
                    case "VID_1462&PID_1601":                   // MB800
                    case "VID_0DB0&PID_1602":                   // MB800
                    case "VID_0DB0&PID_1604":                   // MB800
                    case "VID_0DB0&PID_1606":                   // MB800
                    case "VID_0DB0&PID_1608":                   // MB800
                    case "VID_0DB0&PID_2633":                   // MB890
                    case "VID_1462&PID_1603":                   // MB890
                    case "VID_0DB0&PID_1607":                   // GM310&R3
                    case "VID_0DB0&PID_1801":                   // GM310&R5 PRO
                    case "VID_0DB0&PID_2654":                   // Prime B860.H870
                    case "VID_0DB0&PID_1605":                   // NHP-1770
                    case "VID_0DB0&PID_0D51":                   // EnkiP
                    case "VID_0DB0&PID_0D5B":                   // EnkiMaxB
                    case "VID_0DB0&PID_40C1":                   // GM500
                    case "VID_0DB0&PID_4C42":                   // B850M & B850I
                    case "VID_0DB0&PID_EA38":                   // B650 & B650I
                    case "VID_0DB0&PID_DDD1":                   // MB890
                    case "VID_0DB0&PID_87CF":                   // MB790 ARGB
                    case "VID_0DB0&PID_BB4B":                   // Infinity Edge GM800IE
                    case "VID_0DB0&PID_1F1E":                   // GM900
                    case "VID_0DB0&PID_B231":                   // Z590
                    case "VID_0DB0&PID_1620":                   // GM710
                    case "VID_0DB0&PID_32C0":                   // B460 HD3
                    case "VID_0DB0&PID_8E9A":                   // B560 & B660
                    case "VID_0DB0&PID_361A":                   // H510
                    case "VID_0DB0&PID_1FC6":                   // GM300
                    case "VID_0DB0&PID_8BA3":                   // Z590
                    case "VID_0DB0&PID_E77E":                   // B250
                    case "VID_1462&PID_3FA4":
                        DataCenter.bModified_PerKey_Profile = true;
                        break;
                    default:
                        break;
                }

                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.ITE10 || MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ItemType == "T16"
                    || MainData.List_PartItem[CurrentPartIndex].ItemType == "T17" )
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }
            try
            {
                // As in the device handler, the style is matched by its localized display text,
                // and an invalid selection is swallowed as no match.
                if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count &&
                    ComboBox_Style.Items[ComboBox_Style.SelectedIndex] != null &&
                    ComboBox_Style.Items[ComboBox_Style.SelectedIndex].ToString() ==
                    MainData.main_entry.TryFindResource("StringLabelDirector") as string)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }
            catch (Exception)
            {
            }

            // When switching is refused, the game-sync tab is unchecked and the current profile's
            // button is checked again, using the same bInited suppression as the device handler.
            if (DataCenter.bModified_PerKey_Profile == true && DataCenter.bModified_PerKey == true)
            {
                (sender as RadioButton).IsChecked = false;
                PerKey_Profile_Chosen = Convert.ToInt32((sender as RadioButton).Uid);

                ShowPopWindow_LeavePage(true);

                foreach (RadioButton child in StackPanel_ProfileLine.Children.OfType<RadioButton>())
                {
                    if (Convert.ToInt32(child.Uid) == CurrentProfileIndex)
                    {
                        bInited = false;
                        child.IsChecked = true;
                        bInited = true;
                        break;
                    }
                }

                return;
            }
            else
            {
                // The flag is cleared here before the canvas switch, so a later tab change does
                // not inherit a block from this one.
                DataCenter.bModified_PerKey_Profile = false;
            }

            // Shows only the game-sync canvas, leaving the previously loaded device profile
            // unchanged.
            CanvasMain.Visibility = Visibility.Hidden;
            CanvasAmbi.Visibility = Visibility.Hidden;
            CanvasMainGameSync.Visibility = Visibility.Visible;
			CanvasMainAmbientLink.Visibility = Visibility.Hidden;
			CanvasMainMysticLightSettings.Visibility = Visibility.Hidden;
			CanvasMainVoiceMod.Visibility = Visibility.Hidden;
		}
    }
}
