/*
 * Manages several device-facing tasks for the keyboard settings control, all through the shared
 * DataCenter._MainWindow.Device_Keyboard_Strike700 object that holds key buffers, battery state
 * and settings. It resets every key-assignment panel to an unassigned state, reloads the panel for
 * the current key mode, and handles snap-key and function-key picks. A background loop reads the
 * battery only while no mode or busy flag is set. The factory reset resets the device, rewrites
 * each profile file from a default template, resends the macros and reads settings back before
 * refreshing the UI. First-run setup builds the three-slot profile list and can start calibration
 * and a game-profile choice.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Newtonsoft.Json;
using RawInput_dll;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using DragEventArgs = System.Windows.DragEventArgs;
using Grid = System.Windows.Controls.Grid;
using MessageBox = System.Windows.MessageBox;
using Orientation = System.Windows.Controls.Orientation;
using RadioButton = System.Windows.Controls.RadioButton;
using Slider = System.Windows.Controls.Slider;
using Timer = System.Timers.Timer;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_Keyboard_STRIKE700.xaml
    /// </summary>
    public partial class UC_Keyboard_STRIKE700 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Zeroes the device-side key buffers and returns every key-mode panel to its unassigned
        /// look. ComboKey is cleared over its whole length, but the mode-specific arrays are
        /// cleared over exactly four bytes, so each non-null array must hold at least four or
        /// Array.Clear throws. Each control is null-checked, except the two press-depth labels.
        /// </summary>
        private void ClearAllVirtualKeyboardsUI()
        {
            var k = DataCenter._MainWindow.Device_Keyboard_Strike700;

            if (k.ComboKey != null) Array.Clear(k.ComboKey, 0, k.ComboKey.Length);

            if (k.ComboKey_DKS1 != null) Array.Clear(k.ComboKey_DKS1, 0, 4);
            if (k.ComboKey_DKS2 != null) Array.Clear(k.ComboKey_DKS2, 0, 4);
            if (k.ComboKey_DKS3 != null) Array.Clear(k.ComboKey_DKS3, 0, 4);
            if (k.ComboKey_DKS4 != null) Array.Clear(k.ComboKey_DKS4, 0, 4);

            if (k.ComboKey_MT1 != null) Array.Clear(k.ComboKey_MT1, 0, 4);
            if (k.ComboKey_MT2 != null) Array.Clear(k.ComboKey_MT2, 0, 4);

            if (k.ComboKey_TGL != null) Array.Clear(k.ComboKey_TGL, 0, 4);

            if (k.ComboKey_Func != null) Array.Clear(k.ComboKey_Func, 0, 4);

            if (k.bar != null) Array.Clear(k.bar, 0, 4);

            // Press depth (high and low bytes) and press time go back to zero along with the
            // buffers.
            k.PressDeep_H = 0;
            k.PressDeep_L = 0;
            k.PressTime = 0;

            // Unchecks the key toggles in both the basic and extended lists, then puts each slot
            // label back to the localized Assign string.
            ClearItemsControlToggles(DKSKeys_Basic_ItemsControl);
            ClearItemsControlToggles(DKSKeys_Extended_ItemsControl);
            if (Text_DKS_1 != null) Text_DKS_1.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            if (Text_DKS_2 != null) Text_DKS_2.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            if (Text_DKS_3 != null) Text_DKS_3.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            if (Text_DKS_4 != null) Text_DKS_4.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");

            // The surrounding RadioButton is unchecked only when the TextBlock is its direct
            // parent. Any other layout leaves the slot's checked state unchanged.
            if (Text_DKS_1 != null && Text_DKS_1.Parent is RadioButton rb1) rb1.IsChecked = false;
            if (Text_DKS_2 != null && Text_DKS_2.Parent is RadioButton rb2) rb2.IsChecked = false;
            if (Text_DKS_3 != null && Text_DKS_3.Parent is RadioButton rb3) rb3.IsChecked = false;
            if (Text_DKS_4 != null && Text_DKS_4.Parent is RadioButton rb4) rb4.IsChecked = false;

            if (Slider1 != null) Slider1.Value = 0;
            if (Slider2 != null) Slider2.Value = 0;
            if (Slider3 != null) Slider3.Value = 0;
            if (Slider4 != null) Slider4.Value = 0;

            // The press labels get the fixed text 0.7mm. This text is not computed from the slider
            // values set just above.
            DKS_Slider_press_1.Content = $"{0.7}mm";
            DKS_Slider_press_2.Content = $"{0.7}mm";

            ClearItemsControlToggles(MTKeys_Basic_ItemsControl);
            ClearItemsControlToggles(MTKeys_Extended_ItemsControl);
            if (Text_Press != null) Text_Press.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            if (Text_Click != null) Text_Click.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            if (Text_Press != null) { Text_Press.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign"); if (Text_Press.Parent is RadioButton m1) m1.IsChecked = false; }
            if (Text_Click != null) { Text_Click.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign"); if (Text_Click.Parent is RadioButton m2) m2.IsChecked = false; }

            ClearItemsControlToggles(TGLKeys_Basic_ItemsControl);
            ClearItemsControlToggles(TGLKeys_Extended_ItemsControl);
            if (Text_TGL != null) Text_TGL.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            if (RB_TGL_Assign != null) RB_TGL_Assign.IsChecked = false;
            if (RB_TGL_Mode_LongPress != null) RB_TGL_Mode_LongPress.IsChecked = false;
            if (RB_TGL_Mode_RapidFire != null) RB_TGL_Mode_RapidFire.IsChecked = false;

            // SelectedIndex -1 leaves no macro profile selected.
            if (List_MacroDataProfile != null) List_MacroDataProfile.SelectedIndex = -1;

            ClearItemsControlToggles(SnapKeys_Basic_ItemsControl);
            ClearItemsControlToggles(SnapKeys_Extended_ItemsControl);
            // Btn_Key2 shows the partner key chosen for snap mode, so it reverts to the Assign
            // text.
            if (Btn_Key2 != null) Btn_Key2.Content = (string)FindResource("T_String_STRIKE700_Mapping_Assign");

            ClearItemsControlToggles(ComboKeys_Basic_ItemsControl);
            ClearItemsControlToggles(ComboKeys_Extended_ItemsControl);

            ClearItemsControlToggles(FunctionKeys_Normal_ItemsControl);
            ClearItemsControlToggles(FunctionKeys_Mouse_ItemsControl);
        }

        /// <summary>
        /// Unchecks the ToggleButton that is the first visual child of each item's generated
        /// ContentPresenter. Items with no generated container yet, such as ones not yet rendered,
        /// return null and are skipped. Templates whose root is not a ToggleButton are skipped as
        /// well.
        /// </summary>
        private void ClearItemsControlToggles(System.Windows.Controls.ItemsControl itemsControl)
        {
            if (itemsControl == null) return;
            foreach (var item in itemsControl.Items)
            {
                var presenter = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ContentPresenter;
                if (presenter != null)
                {
                    var toggle = VisualTreeHelper.GetChild(presenter, 0) as System.Windows.Controls.Primitives.ToggleButton;
                    if (toggle != null) toggle.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Sends the mode name to the matching Load…DataToUI method. Matching is exact and
        /// case-sensitive, and an unknown or null status does nothing.
        /// </summary>
        private void LoadCurrentKeyDataToUI(string status)
        {
            switch (status)
            {
                case "ComboKey":
                    LoadComboDataToUI();
                    break;
                case "Macro":
                    LoadMacroDataToUI();
                    break;
                case "FunctionKey":
                    LoadFunctionDataToUI();
                    break;
                case "SnapKey":
                    LoadSnapDataToUI();
                    break;
                case "DKS":
                    LoadDKSDataToUI();
                    break;
                case "MT":
                    LoadMTDataToUI();
                    break;
                case "TGL":
                    LoadTGLDataToUI();
                    break;
            }
        }

        /// <summary>
        /// Sets SnapKeyLocation from the clicked toggle's hex Tag. For example, Tag "2A" stores
        /// 0x2A. A key cannot snap with itself: if the result equals MappingLocation, the click is
        /// undone and the previous partner is restored.
        /// </summary>
        private void RadioButton_Snap_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as System.Windows.Controls.Primitives.ToggleButton;
            // Saved first so the earlier partner can be restored if the new choice is rejected.
            byte oldSnapKey = DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation;

            if (btn != null && btn.Tag != null)
            {
                string tagString = btn.Tag.ToString();
                DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation = Convert.ToByte(tagString, 16);
            }

            if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation)
            {
                btn.IsChecked = false;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation = oldSnapKey;

                // 0xFF means no partner is set, as the enable check below also shows, so no toggle
                // is re-checked for it.
                if (oldSnapKey != 0xFF)
                {
                    // Searches only inside Group_Snap_Settings, so the restored toggle must sit
                    // under that panel.
                    var oldToggle = FindToggleButtonByTag(Group_Snap_Settings, oldSnapKey);
                    if (oldToggle != null)
                    {
                        oldToggle.IsChecked = true;
                    }
                }
            }
            else
            {
                // An accepted pick copies the key's caption to Btn_Key2. Applying the mapping is
                // allowed only while a real partner (not 0xFF) is set.
                Btn_Key2.Content = btn.Content;
                SetKeyMapping.IsEnabled = DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation != 0xFF;
            }
        }

        /// <summary>
        /// Depth-first, pre-order search of the visual tree for the first ToggleButton whose Tag
        /// parses as hex to the target. For example, Tag "0x1F" becomes "1F", which is 31. A Tag
        /// that fails to parse is swallowed by the catch, and the search still goes into that
        /// child's descendants.
        /// </summary>
        private System.Windows.Controls.Primitives.ToggleButton FindToggleButtonByTag(System.Windows.DependencyObject parent, byte targetTagValue)
        {
            if (parent == null) return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var toggle = child as System.Windows.Controls.Primitives.ToggleButton;

                if (toggle != null && toggle.Tag != null)
                {
                    try
                    {
                        string tagStr = toggle.Tag.ToString().Replace("0x", "").Trim();
                        byte tagVal = Convert.ToByte(tagStr, 16);
                        if (tagVal == targetTagValue)
                        {
                            return toggle;
                        }
                    }
                    catch { }
                }

                var found = FindToggleButtonByTag(child, targetTagValue);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Copies the four bytes decoded from the button's Tag into ComboKey_Func. The array is
        /// created only when null; an existing one is overwritten in place. Any function pick
        /// enables SetKeyMapping.
        /// </summary>
        private void RadioButton_Function_Click(object sender, RoutedEventArgs e)
        {
            var rb = sender as RadioButton;
            byte[] newTags = CovertFunctionTag(rb.Tag.ToString());

            if (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func == null)
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func = new byte[4];

            for (int i = 0; i < 4; i++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func[i] = newTags[i];
            }
            SetKeyMapping.IsEnabled = true;
        }

        /// <summary>
        /// Turns a comma-separated hex list into exactly four bytes. Missing entries stay 0,
        /// entries after the fourth are ignored, and an unparsable entry becomes 0. For example,
        /// "0x10, 0xZZ, 3" gives [0x10, 0x00, 0x03, 0x00]. A null or empty string gives four zeros.
        /// </summary>
        private byte[] CovertFunctionTag(string tagString)
        {
            byte[] result = new byte[4];

            if (string.IsNullOrEmpty(tagString))
            {
                return result;
            }
            string[] hexParts = tagString.Split(',');
            for (int i = 0; i < hexParts.Length && i < 4; i++)
            {
                string hex = hexParts[i].Trim();
                // The 0x prefix is removed without regard to case before parsing in base 16.
                if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    hex = hex.Substring(2);
                }
                try
                {
                    result[i] = Convert.ToByte(hex, 16);
                }
                catch
                {
                    result[i] = 0x00;
                }
            }
            return result;
        }

        /// <summary>
        /// Endless polling loop. It waits 20 seconds, then every 50 seconds reads the battery if
        /// IsSafeToPollBattery allows. The 50-second sleep also runs after a skipped cycle, so a
        /// blocked read waits a full interval. An error from a single read is logged and the loop
        /// goes on; only an exception outside that inner try ends polling.
        /// </summary>
        private void STRIKE700_UC_BatteryPolling(object obj)
        {
            try
            {
                Thread.Sleep(20000);
                DataCenter._MainWindow.ProgramLogMessagePrint("20秒以過，開始電量輪循");
                int? lastLoggedBattery = null;

                while (true)
                {
                    if (IsSafeToPollBattery)
                    {
                        try
                        {
                            DataCenter._MainWindow.Device_Keyboard_Strike700.GetBattery();
                            int battery = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentBattery;

                            // A log line is written only on the first reading or when the level
                            // changes, so steady levels do not flood the log.
                            if (lastLoggedBattery == null || lastLoggedBattery != battery)
                            {
                                string oldBatteryStr = lastLoggedBattery.HasValue ? $"{lastLoggedBattery.Value}%" : "N/A";
                                DataCenter._MainWindow.ProgramLogMessagePrint($"電量變動: {oldBatteryStr} -> {battery}%");
                                lastLoggedBattery = battery;
                            }

                            // Controls are updated through the control's Dispatcher, not from this
                            // loop's own thread. Battery_icon also sets control properties, so it
                            // runs inside the same call.
                            this.Dispatcher.Invoke(() =>
                            {
                                TextBox_Battery.Text = $"{battery}%";
                                Battery_icon();
                            });
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow.ProgramLogMessagePrint($"[電池讀取錯誤] {ex.Message}");
                        }
                    }
                    Thread.Sleep(50000);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ProgramLogMessagePrint($"[電池輪詢錯誤] {ex.Message}");
            }
        }

        /// <summary>
        /// True only when every key-mode, UI-update, test, calibration, sync, setting and init flag
        /// is false. Battery reads are skipped while any of them is set.
        /// </summary>
        bool IsSafeToPollBattery =>
            !_isComboKeyMode &&
            !_isMacroMode &&
            !_isFunctionMode &&
            !_isDKSMode &&
            !_isMTMode &&
            !_isTGLMode &&
            !_isSnapMode &&
            !_isUpdatingUI &&
            !_isTestMode &&
            !_isCalibrating &&
            !_isSyncing &&
            !_isSettingMode &&
            !_is_init;

        /// <summary>
        /// Shows the charging icon while charging. Otherwise it picks a level image by thresholds:
        /// 81–100 uses the 100 image, 61–80 uses 80, 41–60 uses 60, 21–40 uses 40, 1–20 uses 20,
        /// and 0 uses the 0 image. For example, 75 fails the &gt;80 test, passes &gt;60 and gets
        /// the 80 image. A negative value matches no branch and keeps the previous image.
        /// </summary>
        private void Battery_icon()
        {
            #region 電池圖示
            int battery = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentBattery;

            if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_Charge)
            {
                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
            }
            else
            {
                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                UI_Button_Battery_Icon.Visibility = Visibility.Visible;

                // Platform 12 uses a different image folder with the same thresholds.
                if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    if (battery == 0)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_0.png"));
                    }
                    else if (battery > 80)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_100.png"));
                    }
                    else if (battery > 60)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_80.png"));
                    }
                    else if (battery > 40)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_60.png"));
                    }
                    else if (battery > 20)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_40.png"));
                    }
                    else if (battery >= 1)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_20.png"));
                    }
                }
                else
                {
                    if (battery == 0)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                    }
                    else if (battery > 80)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                    }
                    else if (battery > 60)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                    }
                    else if (battery > 40)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                    }
                    else if (battery > 20)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                    }
                    else if (battery >= 1)
                    {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new System.Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Only shows the confirmation overlay; the reset itself runs in the Yes handler.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            ResetPopupOverlay.Visibility = Visibility.Visible;
        }

        private void Button_Reset_PopupCancel_Click(object sender, RoutedEventArgs e)
        {
            ResetPopupOverlay.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Factory reset. Any active test mode is stopped and its keyboard hook removed. The device
        /// and profile files are reset on a worker task, and settings are read back from the device
        /// before the controls are updated. The test mode is restarted at the end if it was on.
        /// </summary>
        private async void Button_Reset_PopupYes_Click(object sender, RoutedEventArgs e)
        {
            if (_isTestMode == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetTestModeStop();

                // The handle is zeroed after unhooking so a zero check elsewhere sees no hook and
                // it is not released twice.
                if (HookHandle.m_KbdHookHandle != 0)
                {
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                    HookHandle.m_KbdHookHandle = 0;
                }
            }
            // This short pause blocks the UI thread, since it runs before the first await.
            Thread.Sleep(20);

            ResetPopupOverlay.Visibility = Visibility.Collapsed;

            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // Device I/O, file writes and macro syncing run off the UI thread. The loading popup
            // shown just before stays up until the UI refresh after the await.
            await Task.Run(() =>
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.Reset(IsDongle);

                string defaultProfilePath = System.IO.Path.Combine(ProfileFolder, "Default_Profile.json");
                string defaultJson = "{}";

                // If Default_Profile.json is missing or holds only "{}", the loop below writes
                // nothing and existing profile files are left as they were.
                if (File.Exists(defaultProfilePath))
                {
                    defaultJson = File.ReadAllText(defaultProfilePath);
                }

                for (int i = 0; i < ProfileList.Count; i++)
                {
                    string targetPath = GetProfileJsonPath(i);

                    if (!string.IsNullOrEmpty(defaultJson) && defaultJson != "{}")
                    {
                        try
                        {
                            KeyboardProfile data = JsonConvert.DeserializeObject<KeyboardProfile>(defaultJson);

                            if (data != null)
                            {
                                // Each slot gets the template with its own index as ProfileID and
                                // a single-space name. The same single space is put into
                                // ProfileList after the await.
                                data.ProfileID = i;
                                data.ProfileName = " ";

                                string saveJson = JsonConvert.SerializeObject(data, Formatting.Indented);
                                File.WriteAllText(targetPath, saveJson);
                            }

                            // Success or failure is logged once per profile slot. A parse or write
                            // failure skips only that slot.
                            DataCenter._MainWindow.ProgramLogMessagePrint($"Reset to Factory Successful");
                        }
                        catch
                        {
                            DataCenter._MainWindow.ErrorLogMessagePrint($"Reset to Factory Fail");
                        }
                    }
                }

                // Each macro is resent to firmware with a 100 ms gap between them.
                foreach (var macro in _macroList)
                {
                    SyncSingleMacroToFirmware(macro.FileID);
                    Thread.Sleep(100);
                }

                // These reads refresh PollingRate, the LED off-time bytes and AATriggerMode, which
                // the UI code after the await depends on. They must stay after Reset.
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetPollingRate();
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetLEDSleepMode();
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAATriggerMode();

                _isFirstP_0 = false;
                _isFirstP_1 = false;
                _isFirstP_2 = false;
            });
            // From here the code runs back on the UI thread. The blank names are shown and the
            // first profile is selected.
            InitAllKeysBackground();
            for (int i = 0; i < ProfileList.Count; i++)
            {
                ProfileList[i].Name = " ";
            }
            Profile_Combobox.Items.Refresh();
            Profile_Combobox.SelectedIndex = 0;

            // The polling-rate value is used directly as the combo box index, so the item order
            // must match the device values.
            PollingRate_Combobox.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate;

            // The LED off time in minutes is computed from its two stored bytes before being
            // shown.
            DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime = ConvertByteToMinutes(
                DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_1,
                DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_2);
            LEDOFFTime.Text = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime.ToString();

            // While set, IsSafeToPollBattery is false, so the battery loop stays idle while these
            // controls are set from code.
            _isUpdatingUI = true;
            CheckBox_AATrigger.IsChecked = DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode == 1 ? true : false;

            RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);

            // RTStab values 0–4 each check their radio button. Any other value falls back to
            // button 0.
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab)
            {
                case 0:
                    RaddioButton_RT_0.IsChecked = true;
                    break;
                case 1:
                    RaddioButton_RT_1.IsChecked = true;
                    break;
                case 2:
                    RaddioButton_RT_2.IsChecked = true;
                    break;
                case 3:
                    RaddioButton_RT_3.IsChecked = true;
                    break;
                case 4:
                    RaddioButton_RT_4.IsChecked = true;
                    break;
                default:
                    RaddioButton_RT_0.IsChecked = true;
                    break;
            }
            _isUpdatingUI = false;

            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

            // The flag is cleared before the test handler is called with null arguments, so that
            // handler starts from the not-in-test state.
            if (_isTestMode == true)
            {
                _isTestMode = false;
                RaddioButton_Click_Test(null, null);
            }
        }

        /// <summary>
        /// Fills the three profile slots. A missing profile file is created from
        /// Default_Profile.json with its slot index and a blank name, and this marks the user as
        /// new. Each slot's name is then read from its file; it stays a single space if the file is
        /// missing, unreadable or has an empty name. GetComputerUID runs before any profile path is
        /// built.
        /// </summary>
        private async Task InitProfileComboBox()
        {
            this.ProfileList.Clear();
            GetComputerUID();
            bool isNewUser = false;

            for (int i = 0; i < 3; i++)
            {
                string name = " ";
                string targetPath = GetProfileJsonPath(i);
                string presetPath = System.IO.Path.Combine(ProfileFolder, "Default_Profile.json");

                if (!File.Exists(targetPath) && File.Exists(presetPath))
                {
                    try
                    {
                        var presetData = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(presetPath));
                        if (presetData != null)
                        {
                            presetData.ProfileID = i;
                            presetData.ProfileName = " ";
                            string json = JsonConvert.SerializeObject(presetData, Formatting.Indented);
                            File.WriteAllText(targetPath, json);
                        }
                        // Set after any missing slot is processed without an exception, even if
                        // the preset parsed to null and no file was written.
                        isNewUser = true;
                        DataCenter._MainWindow.ProgramLogMessagePrint($"沒有第{i + 1}個Profile，建立成功");
                    }
                    catch
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint($"沒有第{i + 1}個Profile，建立失敗");

                    }
                }

                if (File.Exists(targetPath))
                {
                    try
                    {
                        var data = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(targetPath));
                        if (data != null && !string.IsNullOrEmpty(data.ProfileName))
                        {
                            name = data.ProfileName;
                        }
                    }
                    catch { }
                }
                this.ProfileList.Add(new ProfileDisplayItem { Index = i, Name = name });
            }
            this.Profile_Combobox.ItemsSource = this.ProfileList;

            DataCenter._MainWindow.Device_Keyboard_Strike700.GetProfile();
            // The device's current profile is selected. An index outside 0–2 falls back to 0.
            int activeIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;

            if (activeIndex >= 0 && activeIndex < 3)
            {
                this.Profile_Combobox.SelectedIndex = activeIndex;
            }
            else
            {
                this.Profile_Combobox.SelectedIndex = 0;
            }
            // For a new user the device is reset and the first-profile flags cleared. Calibration
            // runs only when the device is not on a dongle, and it is awaited before the
            // first-setup overlay appears.
            if (isNewUser == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.Reset(IsDongle);
                _isFirstP_0 = _isFirstP_1 = _isFirstP_2 = false;

                if (CalibrationFullDisplay != null && !DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle)
                {
                    CalibrationFullDisplay.Visibility = Visibility.Visible;
                    await StartFirstTimeCalibrationAsync();
                }

                FirstTimeProfileSetupDisplay.Visibility = Visibility.Visible;
                isNewUser = false;
            }
        }

        /// <summary>
        /// Calibration sequence: minimum calibration is switched on for two seconds, then off, then
        /// maximum calibration is switched on. After that the calibration start handler is called
        /// directly. Task.Delay keeps the UI responsive during the wait.
        /// </summary>
        private async Task StartFirstTimeCalibrationAsync()
        {
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            if (CalibrationFirstLoadingOverlay != null)
                CalibrationFirstLoadingOverlay.Visibility = Visibility.Visible;

            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(1);

            await Task.Delay(2000);

            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(0);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMaxCalibration(1);

            if (CalibrationFirstLoadingOverlay != null)
                CalibrationFirstLoadingOverlay.Visibility = Visibility.Collapsed;
            if (CalibrationFullDisplay != null)
                CalibrationFullDisplay.Visibility = Visibility.Visible;

            Btn_CalibStart_Click(null, null);
        }

        private void UI_ScanImage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var img = sender as Image;
            if (img == null) return;
            // NewValue is the new IsVisible value, so the rotation runs only while the image is on
            // screen.
            if ((bool)e.NewValue) // 當 IsVisible 變為 true
            {
                // 定義動畫：從 0度 轉到 360度
                DoubleAnimation rotateAnimation = new DoubleAnimation
                {
                    From = 0,
                    To = 360,
                    Duration = new Duration(TimeSpan.FromSeconds(3)),
                    RepeatBehavior = RepeatBehavior.Forever // 無限循環
                };

                // 設定旋轉中心點
                img.RenderTransformOrigin = new Point(0.5, 0.5);

                // 建立 Transform 並套用
                RotateTransform rotateTransform = new RotateTransform();
                // A new RotateTransform replaces any earlier one each time the image becomes
                // visible, so the animation always starts again from 0.
                img.RenderTransform = rotateTransform;

                // 開始動畫
                rotateTransform.BeginAnimation(RotateTransform.AngleProperty, rotateAnimation);
                img.IsEnabled = true;
            }
            else // 當 IsVisible 變為 false
            {
                // 清除動畫，避免耗能
                if (img.RenderTransform is RotateTransform rt)
                {
                    // Passing null to BeginAnimation removes the running animation from the angle
                    // property.
                    rt.BeginAnimation(RotateTransform.AngleProperty, null);
                }
                img.IsEnabled = false;
            }
        }

        /// <summary>
        /// Hides the first-setup overlay and brings back the keyboard picture and the rename panel
        /// it covered.
        /// </summary>
        private void CloseFirstSetupOverlay()
        {
            FirstTimeProfileSetupDisplay.Visibility = Visibility.Collapsed;
            if (Keyboard_figure != null)
                Keyboard_figure.Visibility = Visibility.Visible;
            if (StackPanel_Rename != null)
                StackPanel_Rename.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Chooses the FPS preset for profile 0. The current index is recorded, the overlay closed,
        /// and ApplyGameProfile called with the pending mode, which is then cleared.
        /// </summary>
        private void Btn_FirstSetup_FPS_Click(object sender, RoutedEventArgs e)
        {
            Profile_Combobox.SelectedIndex = 0;
            this._currentProfileIndex = Profile_Combobox.SelectedIndex;
            CloseFirstSetupOverlay();
            _pendingGameMode = "FPS";
            if (!System.String.IsNullOrEmpty(this._pendingGameMode))
            {
                this.ApplyGameProfile(this._pendingGameMode);
                this._pendingGameMode = "";
            }

        }

        /// <summary>
        /// Same steps as the FPS handler, but applies the Rhythm preset to profile 0.
        /// </summary>
        private void Btn_FirstSetup_Rhythm_Click(object sender, RoutedEventArgs e)
        {
            Profile_Combobox.SelectedIndex = 0;
            this._currentProfileIndex = Profile_Combobox.SelectedIndex;
            CloseFirstSetupOverlay();
            _pendingGameMode = "Rhythm";
            if (!System.String.IsNullOrEmpty(this._pendingGameMode))
            {
                this.ApplyGameProfile(this._pendingGameMode);
                this._pendingGameMode = "";
            }
        }
    }
}
