/*
 * Handles the Checked events of the per-key Basic speed and wave-length radio buttons. Each
 * handler reads the chosen value from the button's Uid (one branch reads Tag instead) and stores
 * it where the current device's lighting code expects it. Several branches send a preview to the
 * device and lock the UI, but only when the button has keyboard focus. The speed handler first
 * resolves the device's profile key and finds its style entry in profileFunction.profile, then
 * dispatches on the device ID held in CurrentPartTag. After that switch, checks on chip type and
 * ItemType can apply the same value to other panels.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using static UC_Mystic_Light.Multimedia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Threading;
using System.IO;
using UC_Mystic_Light.Animation_MB;
using UC_Mystic_Light.Animation_VGA;
using UC_Mystic_Light.Animation_3rd;
using System.Diagnostics;
using Windows.UI.Notifications;
using System.Security.Cryptography;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Stored speed scales differ by branch: some keep the Uid as is, many store Uid + 1, and
        /// the first ID group maps it to its own values. A Uid of "0" can therefore be saved as 0,
        /// 1 or 8, depending on the device. Every Convert.ToInt32 on a Uid or Tag throws if the
        /// value isn't numeric.
        /// </summary>
        private void RadioButton_PerKey_Basic_LightSpeed_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton Temp_RadioButton = sender as RadioButton;
            // Both stay -1 until the lookups below find the device and its style. Every later
            // write into the saved profile is skipped while Index_ProfileData is still -1.
            int Index_ProfileData = -1;
            int Index_DeviceData = -1;
            string result = "";

            // Profile zero is never edited here, and this guard also keeps the CurrentProfileIndex
            // - 1 indexing below from reaching -1.
            if (CurrentProfileIndex == 0) return;

            // Profile entries are keyed by this ID. Most devices use the raw MainDevice string,
            // and the cases below append a suffix to it.
            string MainDevice_ID = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;

            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case "VID_0DB0&PID_40C1":
                case "VID_0DB0&PID_4C42":
                case "VID_0DB0&PID_EA38":

                    // The suffix is Device_Num - 1, so with Device_Num 2 the key becomes the ID
                    // followed by "_1".
                    MainDevice_ID = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + "_" + (Multimedia.Device_Liberator.Device_Num - 1);

                    break;

                case "VID_1462&PID_3FA4":
                    string ModelIndex = "";
                    // The model index is read from a registry value numbered by this part's
                    // distance from the first part with the same ID. With the first match at 3 and
                    // the current part at 5, the value read is MAG_ModelIndex2.
                    int Index_Monitor = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                    if (Index_Monitor > -1)
                        ModelIndex = MainData.GetRegKey("LED", "MAG_ModelIndex" + (MainData.main_window.CurrentPartIndex - Index_Monitor).ToString());

                    // This default is used when the registry value is empty. A non-numeric value
                    // makes Convert.ToInt32 throw.
                    int device_Model = 53;
                    if (ModelIndex != "")
                        device_Model = Convert.ToInt32(ModelIndex);

                    MainDevice_ID = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + "_" + device_Model.ToString();
                    break;
            }

            // A profile without DeviceData leaves the device unfound, so no profile write happens
            // later.
            if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
                Index_DeviceData = -1;
            else
                Index_DeviceData = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_ID));

            // Looks for the style entry whose StyleIndex equals CurrentStyleIndex within the
            // device found above.
            if (!Index_DeviceData.Equals(-1))
                Index_ProfileData = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[Index_DeviceData].StyleData.FindIndex(x => x.StyleIndex.Equals(CurrentStyleIndex));

            // Dispatches on the second '|' field of CurrentPartTag, not on the MainDevice used
            // above. Each case covers device families whose panels store speed in their own way.
            switch (CurrentPartTag.Split('|')[1])
            {
                case "VID_1462&PID_1565":

                    // This part's position in List_PartItem is used directly as the DeviceData
                    // index of the per-key profile. The speed goes into the style chosen by that
                    // device's StyleSelectIndex.
                    int _CurrentPart_DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_1565");

                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[_CurrentPart_DeviceIndex].StyleData[Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[_CurrentPart_DeviceIndex].StyleSelectIndex].Speed = Convert.ToInt32((sender as RadioButton).Uid);

                    // Focus separates storing from sending: the value is always kept, but the lock
                    // and the device write happen only for the focused button.
                    if ((sender as RadioButton).IsFocused)
                    {
                        PerKey_UI_Lock();

                        Panel_PerKey.PerKey_SetEffect();
                    }

                    break;
                case "VID_1462&PID_1601":
                case "VID_0DB0&PID_1602":
                    // This branch ignores the sender's Uid. It finds the checked effect button in
                    // the 4-zone panel, then the checked speed button, and saves that button's Tag
                    // into the field for that effect. The breaks stop at the first checked button
                    // of each group, and an effect not named in the switch saves nothing.
                    foreach (RadioButton Temp in Panel_4Zone.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                    {
                        if (Temp.IsChecked.GetValueOrDefault())
                        {
                            foreach (RadioButton item in WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                            {
                                if (item.IsChecked.GetValueOrDefault())
                                {
                                    switch (Temp.Name)
                                    {
                                        case "RadioButton_PerKey_Basic_Breath":
                                            PerKey_Basic_LightSpeed_CurrentIndex_Breath = Convert.ToInt32(item.Tag);
                                            break;
                                        case "RadioButton_PerKey_Basic_ColorCycle":
                                            PerKey_Basic_LightSpeed_CurrentIndex_ColorCycle = Convert.ToInt32(item.Tag);
                                            break;
                                        case "RadioButton_PerKey_Basic_Wave":
                                            PerKey_Basic_LightSpeed_CurrentIndex_Wave = Convert.ToInt32(item.Tag);
                                            break;
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    if ((sender as RadioButton).IsFocused)
                    {
                        Panel_4Zone.PerKey_SetEffect();
                        PerKey_UI_Lock();
                    }
                    break;
                case "VID_0DB0&PID_1604":
                case "VID_0DB0&PID_1606":
                case "VID_0DB0&PID_1608":
                case "VID_0DB0&PID_2633":
                    // These panels read the device name and speed from shared DataCenter state, so
                    // both are set before Set_Device_Light runs.
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid);
                    if (Temp_RadioButton.IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_4Zone_V2.Set_Device_Light();
                    }
                    break;
                case "VID_1462&PID_1603":
                case "VID_0DB0&PID_1607":
                    int _CurrentPart_DeviceIndex_24Zone = MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_24Zone.DeviceID);
                    // Follows the per-key branch, but the row is found by Class_24Zone.DeviceID
                    // rather than the tag's ID, and the profile list is indexed by profile
                    // directly.
                    Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[_CurrentPart_DeviceIndex_24Zone].StyleData[Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[_CurrentPart_DeviceIndex_24Zone].StyleSelectIndex].Speed = Convert.ToInt32((sender as RadioButton).Uid);

                    if ((sender as RadioButton).IsFocused)
                    {
                        PerKey_UI_Lock();

                        Panel_24Zone.Device_SetEffect();
                    }


                    break;
                case "VID_0DB0&PID_1801":
                case "VID_0DB0&PID_2654":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid);
                    if (Temp_RadioButton.IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_25Zone.Set_Device_Light();
                    }

                    break;
                case "VID_0DB0&PID_1605":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid);
                    if (Temp_RadioButton.IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_26Zone.Set_Device_Light();
                    }

                    break;
                case "VID_0DB0&PID_B231":
                case "VID_0DB0&PID_1620":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    // From here on the stored speed is Uid + 1, so Uid "0" is saved as 1 and "2"
                    // as 3.
                    DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid) + 1;
                    if ((sender as RadioButton).IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_STRIKE_PRO_WIRELESS.Set_Device_Light();
                    }
                    break;
                case "VID_0DB0&PID_32C0":
                case "VID_0DB0&PID_8E9A":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;

                    // Selection index 1 routes the speed to the separate CurrentStyle_Side
                    // setting; any other selection edits the main DataCenter style. Both cases
                    // share one preview call.
                    if (ComboBox_Device.SelectedIndex == 1)
                    {
                        Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.Speed = Convert.ToInt32(Temp_RadioButton.Uid) + 1;
                    }
                    else
                    {
                        DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid) + 1;
                    }
                    if ((sender as RadioButton).IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                    }
                    break;
                case "VID_0DB0&PID_361A":
                case "VID_0DB0&PID_1FC6":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid) + 1;
                    if (Temp_RadioButton.IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_Mouse_VERSA_PRO_WIRELESS.Set_Device_Light();
                    }
                    break;
                case "VID_0DB0&PID_8BA3":
                case "VID_0DB0&PID_E77E":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid) + 1;
                    if (Temp_RadioButton.IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_VERSA_300_WIRELESS_8K.Set_Device_Light();
                    }
                    break;
                case "VID_0DB0&PID_40C1":
                case "VID_0DB0&PID_4C42":
                case "VID_0DB0&PID_EA38":
                    // Uid 0, 1 and 2 become 8, 6 and 4, and any other Uid keeps the default 4.
                    // Nothing is stored or sent unless the button is focused.
                    int _speed = 4;
                    switch (Convert.ToInt32((sender as RadioButton).Uid))
                    {
                        case 0://high
                            _speed = 8;
                            break;
                        case 1://mid
                            _speed = 6;
                            break;
                        case 2://low
                            _speed = 4;
                            break;
                    }
                    if ((sender as RadioButton).IsFocused)
                    {
                        // The same mapped value goes to the saved profile, when its style entry
                        // exists, and to the live ledSetting that gets serialized.
                        if (!Index_ProfileData.Equals(-1))
                            profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[Index_DeviceData].StyleData[Index_ProfileData].Speed = _speed;
                        Device_Liberator.ledSetting.speed = _speed;
                        result = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Device_Liberator.ledSetting);
                        // Clears the command, waits 10 ms, writes the JSON data and only then sets
                        // the preview command. This way ML_CMD changes to the command only after
                        // ML_DATA already holds the new settings.
                        MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                        Thread.Sleep(10);
                        MainData.SetRegKey("LED", "ML_DATA", result, RegistryValueKind.String);
                        MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                        PerKey_UI_Lock();
                    }
                    break;
                case "VID_1462&PID_3FA4":
                    if ((sender as RadioButton).IsFocused)
                    {
                        if (!Index_ProfileData.Equals(-1))
                            profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[Index_DeviceData].StyleData[Index_ProfileData].Speed = Convert.ToInt32((sender as RadioButton).Uid) + 1;

                        // No mapping here: the live setting gets Uid + 1, then the same registry
                        // sequence runs with this device's own preview command.
                        Device_Monitor.ledSetting.speed = Convert.ToInt32((sender as RadioButton).Uid) + 1;
                        result = EX_JSON.JSONSerializer<Class_Monitor.LedSettingData>(Device_Monitor.ledSetting);
                        MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                        Thread.Sleep(10);
                        MainData.SetRegKey("LED", "ML_DATA", result, RegistryValueKind.String);
                        MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_1462&PID_3FA4", RegistryValueKind.String);
                        PerKey_UI_Lock();
                    }
                    break;
                case "VID_0DB0&PID_DDD1":
                    if ((sender as RadioButton).IsFocused)
                    {
                        // Stores the raw Uid, without the + 1 offset, in both the profile and the
                        // live setting, then lets the gamepad panel send it.
                        if (!Index_ProfileData.Equals(-1))
                            profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[Index_DeviceData].StyleData[Index_ProfileData].Speed = Convert.ToInt32((sender as RadioButton).Uid);

                        Device_Gamepad.ledSetting.speed = Convert.ToInt32((sender as RadioButton).Uid);
                        Panel_Gamepad.SetLedEffects();
                        PerKey_UI_Lock();
                    }
                    break;
            }
            // Runs after the switch for every device and picks the part by the third '|' field of
            // CurrentPartTag. It also requires the first part's ItemType to contain M01. The speed
            // is stored even without focus.
            if (MainData.List_PartItem[Convert.ToInt32(CurrentPartTag.Split('|')[2])].Chipest[0] == EnumChipest.NUC126_MB800 && MainData.List_PartItem[0].ItemType.Contains("M01"))//NUC
            {
                DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid) + 1;
                if (Temp_RadioButton.IsFocused)
                {
                    // With the Gen2 basic mode checked and its grid visible, the Gen2 basic and
                    // info data are refreshed before the device is updated.
                    if (JargbV2_Basic_RadioButton.IsChecked.Equals(true) && JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
                    {
                        UpdateGen2Basic();
                        UpdateGen2Info();
                        DataCenter.ML_LockUI();
                        Panel_MB_800.Set_Device_Light();
                    }
                    else
                    {
                        // Otherwise the selection for this part is applied through
                        // UpdateMBSelectAll, keyed by MainDevice, an underscore and ShowName.
                        string _Select_Combo_MB_license_string = MainData.List_PartItem[CurrentPartIndex].MainDevice + "_" + MainData.List_PartItem[CurrentPartIndex].ShowName.ToString();
                        MainData.main_window.profileFunction.UpdateMBSelectAll(_Select_Combo_MB_license_string);
                        DataCenter.ML_LockUI();
                        Panel_MB_800.Set_Device_Light();
                    }
                }
            }
            else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
            {
                // Both named-system branches match by ShowName at CurrentPart_DeviceIndex and,
                // unlike the M01 branch, store the speed only when the button is focused.
                if (Temp_RadioButton.IsFocused)
                {
                    DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid) + 1;
                    DataCenter.ML_LockUI();
                    Panel_B921.Set_Device_Light();
                }
            }
            else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
            {
                if (Temp_RadioButton.IsFocused)
                {
                    DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid) + 1;
                    DataCenter.ML_LockUI();
                    Panel_B944.Set_Device_Light();
                }
            }

            // This check and the ones below don't exclude the switch cases above, so one part can
            // be handled by a case and by one of these blocks. The value reaches the saved
            // profile, CurrentSpeed and the panel's gSpeed, all as Uid + 1.
            if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10 && (sender as RadioButton).IsFocused)
            {
                if (!Index_ProfileData.Equals(-1))
                    profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[Index_DeviceData].StyleData[Index_ProfileData].Speed = Convert.ToInt32((sender as RadioButton).Uid) + 1;

                PerKey_UI_Lock();

                CurrentSpeed = Convert.ToInt32((sender as RadioButton).Uid) + 1;

                Panel_NV5000.gSpeed = Convert.ToInt32((sender as RadioButton).Uid) + 1;
                if (Temp_RadioButton.IsFocused)
                    Panel_NV5000.PreviewSetting();
            }
            // Runs the same sequence for ItemType T16, except that the preview call has no second
            // focus check.
            if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16" && (sender as RadioButton).IsFocused)
            {
                if (!Index_ProfileData.Equals(-1))
                    profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[Index_DeviceData].StyleData[Index_ProfileData].Speed = Convert.ToInt32((sender as RadioButton).Uid) + 1;

                PerKey_UI_Lock();

                CurrentSpeed = Convert.ToInt32((sender as RadioButton).Uid) + 1;

                Panel_PSU.gSpeed = Convert.ToInt32((sender as RadioButton).Uid) + 1;
                Panel_PSU.PreviewSetting();
            }
            // For T17 the speed is stored regardless of focus, and the preview is sent only when
            // focused, as in the DataCenter branches.
            if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T17")
            {
                DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                DataCenter.CurrentStyleSetting.Speed = Convert.ToInt32(Temp_RadioButton.Uid) + 1;
                if (Temp_RadioButton.IsFocused)
                {
                    DataCenter.ML_LockUI();
                    Panel_MouseDock.Set_Device_Light();
                }
            }
        }

        /// <summary>
        /// Wave length is stored as the raw Uid with no offset, and only for T17 parts and the four
        /// ID pairs below. Any exception is logged instead of being rethrown.
        /// </summary>
        private void RadioButton_PerKey_Basic_WaveLength_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton Temp_RadioButton = sender as RadioButton;

            try
            {
                if (CurrentProfileIndex <= 0)
                    return;

                // Set before branching, so the shared device name changes even for parts that
                // match no case.
                DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;

                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T17")
                {
                    DataCenter.CurrentStyleSetting.WaveLength = Convert.ToInt32(Temp_RadioButton.Uid);
                    if (Temp_RadioButton.IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_MouseDock.Set_Device_Light();
                    }
                }
                else
                {
                    // Dispatches on MainDevice here, not on CurrentPartTag as the speed handler
                    // does.
                    switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                    {
                        case "VID_0DB0&PID_B231":
                        case "VID_0DB0&PID_1620":
                            DataCenter.CurrentStyleSetting.WaveLength = Convert.ToInt32(Temp_RadioButton.Uid);
                            if ((sender as RadioButton).IsFocused)
                            {
                                DataCenter.ML_LockUI();
                                Panel_STRIKE_PRO_WIRELESS.Set_Device_Light();
                            }
                            break;
                        case "VID_0DB0&PID_32C0":
                        case "VID_0DB0&PID_8E9A":
                            DataCenter.CurrentStyleSetting.WaveLength = Convert.ToInt32(Temp_RadioButton.Uid);
                            if ((sender as RadioButton).IsFocused)
                            {
                                DataCenter.ML_LockUI();
                                Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                            }
                            break;
                        case "VID_0DB0&PID_1FC6":
                        case "VID_0DB0&PID_361A":
                            DataCenter.CurrentStyleSetting.WaveLength = Convert.ToInt32(Temp_RadioButton.Uid);
                            if (Temp_RadioButton.IsFocused)
                            {
                                DataCenter.ML_LockUI();
                                Panel_Mouse_VERSA_PRO_WIRELESS.Set_Device_Light();
                            }
                            break;
                        case "VID_0DB0&PID_8BA3":
                        case "VID_0DB0&PID_E77E":
                            DataCenter.CurrentStyleSetting.WaveLength = Convert.ToInt32(Temp_RadioButton.Uid);
                            if (Temp_RadioButton.IsFocused)
                            {
                                DataCenter.ML_LockUI();
                                Panel_VERSA_300_WIRELESS_8K.Set_Device_Light();
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the source file name taken from the current stack frame, the method name
                // and the full exception text.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
    }
}
