/*
 * Tears down named background watchers and handles the user releasing the mouse on the speed,
 * brightness and fade-out sliders. StopWatcher matches a method name against a fixed set of
 * substrings and stops, disposes and clears the one watcher field that name selects. Each slider
 * handler finds the selected part in MainData.List_PartItem at
 * MainData.main_window.CurrentPartIndex and, for some devices, stores the new value in the current
 * profile's style entry. It then pushes the value to the device: through a Multimedia device
 * object, through a DataCenter-driven panel, or by writing JSON and a command into registry
 * values. All three handlers stop early when CurrentProfileIndex is 0, and any exception is
 * written to the error log instead of leaving the event handler.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Management;
using Microsoft.Win32;
using CS_CommonAPI;
using static UC_Mystic_Light.DataCenter;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        #region ~ 動態控制 ~
        /// <summary>
        /// Releases at most one watcher per call, chosen by which known substring appears inside
        /// MethodName. A caller can pass a full method name, such as one that contains
        /// "RegEvent_HueInfoWatcher", and the matching field is cleared. A null MethodName throws
        /// NullReferenceException at the first IndexOf, because there is no guard.
        /// </summary>
        public void StopWatcher(string MethodName)
        {
            // Each test requires both a substring match and a non-null field. If the name matches
            // but the field is already null, the chain moves on to later tests instead of
            // stopping, so the first branch where both hold is the one that runs.
            if (MethodName.IndexOf("RegEvent_CorsairSDKWatcher") > -1 && RegEvent_Corsair_SDK_Watcher != null)
            {
                // Stop comes before Dispose so the watcher is halted before its resources are
                // released.
                RegEvent_Corsair_SDK_Watcher.Stop();
                RegEvent_Corsair_SDK_Watcher.Dispose();
                // Setting the field to null makes a second call with the same name fail the null
                // check and do nothing, so repeated calls are harmless.
                RegEvent_Corsair_SDK_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_MultiDeviceWatcher") > -1 && RegEvent_MultiDevice_Watcher != null)
            {
                RegEvent_MultiDevice_Watcher.Stop();
                RegEvent_MultiDevice_Watcher.Dispose();
                RegEvent_MultiDevice_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_LED_PreSync_Watcher") > -1 && RegEvent_LED_PreSync_Watcher != null)
            {
                RegEvent_LED_PreSync_Watcher.Stop();
                RegEvent_LED_PreSync_Watcher.Dispose();
                RegEvent_LED_PreSync_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_GM31WDisplay") > -1 && RegEvent_GM31WDisplay != null)
            {
                RegEvent_GM31WDisplay.Stop();
                RegEvent_GM31WDisplay.Dispose();
                RegEvent_GM31WDisplay = null;
            }
            else if (MethodName.IndexOf("RegEvent_GM51WDisplay") > -1 && RegEvent_GM51WDisplay != null)
            {
                RegEvent_GM51WDisplay.Stop();
                RegEvent_GM51WDisplay.Dispose();
                RegEvent_GM51WDisplay = null;
            }
            else if (MethodName.IndexOf("RegEvent_VERSA300EliteDisplay") > -1 && RegEvent_VERSA300EliteDisplay != null)
            {
                RegEvent_VERSA300EliteDisplay.Stop();
                RegEvent_VERSA300EliteDisplay.Dispose();
                RegEvent_VERSA300EliteDisplay = null;
            }
            else if (MethodName.IndexOf("RegEvent_VERSAPRODisplay") > -1 && RegEvent_VERSAPRODisplay != null)
            {
                RegEvent_VERSAPRODisplay.Stop();
                RegEvent_VERSAPRODisplay.Dispose();
                RegEvent_VERSAPRODisplay = null;
            }
            else if (MethodName.IndexOf("RegEvent_LEDWatcher") > -1 && RegEvent_LED_Watcher != null)
            {
                RegEvent_LED_Watcher.Stop();
                RegEvent_LED_Watcher.Dispose();
                RegEvent_LED_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_HueInfoWatcher") > -1 && RegEvent_HueInfo_Watcher != null)
            {
                RegEvent_HueInfo_Watcher.Stop();
                RegEvent_HueInfo_Watcher.Dispose();
                RegEvent_HueInfo_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_NanoInfoWatcher") > -1 && RegEvent_NanoInfo_Watcher != null)
            {
                RegEvent_NanoInfo_Watcher.Stop();
                RegEvent_NanoInfo_Watcher.Dispose();
                RegEvent_NanoInfo_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_StackButton_Refresh") > -1 && RegEvent_StackButton_Refresh_Watcher != null)
            {
                RegEvent_StackButton_Refresh_Watcher.Stop();
                RegEvent_StackButton_Refresh_Watcher.Dispose();
                RegEvent_StackButton_Refresh_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_PerKey_UI_Refresh") > -1 && RegEvent_PerKey_UI_Refresh_Watcher != null)
            {
                RegEvent_PerKey_UI_Refresh_Watcher.Stop();
                RegEvent_PerKey_UI_Refresh_Watcher.Dispose();
                RegEvent_PerKey_UI_Refresh_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_SSimulationData") > -1 && RegEvent_SSimulationData_Watcher != null)
            {
                RegEvent_SSimulationData_Watcher.Stop();
                RegEvent_SSimulationData_Watcher.Dispose();
                RegEvent_SSimulationData_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_DynamicLight_Status") > -1 && RegEvent_DynamicLight_Status_Watcher != null)
            {
                RegEvent_DynamicLight_Status_Watcher.Stop();
                RegEvent_DynamicLight_Status_Watcher.Dispose();
                RegEvent_DynamicLight_Status_Watcher = null;
            }
            else if (MethodName.IndexOf("RegEvent_Receice_API_Event") > -1 && RegEvent_Receice_API_Event_Watcher != null)
            {
                RegEvent_Receice_API_Event_Watcher.Stop();
                RegEvent_Receice_API_Event_Watcher.Dispose();
                RegEvent_Receice_API_Event_Watcher = null;
            }
        }

        /// <summary>
        /// Device讀取反信值(存檔用途,不會做任何修改)
        /// </summary>
        /// <param name="OptionIndex"></param>
        /// <param name="CurValue"></param>
        private void FeedBack_CurValue(int OptionIndex, int CurValue)
        {
            if (StartFeedBack_CurValue == false)
            {
                StartFeedBack_CurValue = true;

                StartFeedBack_CurValue = false;
            }
        }

        /// <summary>
        /// Saves the speed slider's value into the active profile and sends it to the device, but
        /// only for the four device ids handled below. For every other device the method only runs
        /// the lookups.
        /// </summary>
        private void Slider_Speed_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The indexes start at -1, meaning "not found". Each later step tests for -1
                // before it indexes into a list.
                int DeviceDataIndex = -1, StyleDataIndex = -1;
                // CurrentProfileIndex is 1-based against ProfileData, and 0 means no profile to
                // edit. For example, a value of 3 reads ProfileData[2], while 0 returns before
                // anything is saved or sent.
                if (CurrentProfileIndex == 0)
                    return;

                // A profile with no DeviceData keeps DeviceDataIndex at -1, so the save step is
                // skipped while the device write below still runs.
                if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
                    DeviceDataIndex = -1;
                else
                    DeviceDataIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.
                        FindIndex(x => x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice));

                if (!DeviceDataIndex.Equals(-1))
                {
                    // Within the device's entry, the style record is the one whose StyleIndex
                    // equals the style now shown. If no such record exists, nothing is saved.
                    StyleDataIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(CurrentStyleIndex));
                    if (!StyleDataIndex.Equals(-1))
                    {
                        // Only these four device ids keep speed in the profile. Any other id falls
                        // through the switch without changing the stored data.
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            case "VID_0DB0&PID_0D51":
                            case "VID_0DB0&PID_0D5B":
                            case "VID_0DB0&PID_87CF":
                            case "VID_0DB0&PID_BB4B":

                                // Convert.ToInt32 rounds the slider's double to the nearest
                                // integer, with ties going to the even number. For example, 4.5
                                // becomes 4 and 5.5 becomes 6.
                                profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Speed = Convert.ToInt32(Slider_Speed._slider.Value);
                                break;                               
                        }
                    }
                }

                // This switch does not depend on the save step above. The device gets the new
                // speed even when no profile record was found.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_0D51":
                        // PerKey_UI_Lock is called before every device write in these handlers.
                        PerKey_UI_Lock();
                        Multimedia.Device_GM51.SetSpeed(Convert.ToInt32(Slider_Speed._slider.Value));
                        // SetIntoStyle is called after SetSpeed, with the current style index cast
                        // to byte and mapped through SwitchItemToStyle, so the device re-applies
                        // its active style with the new value.
                        Multimedia.Device_GM51.SetIntoStyle(Multimedia.Device_GM51.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_0D5B":
                        PerKey_UI_Lock();
                        Multimedia.Device_GM51W.SetSpeed(Convert.ToInt32(Slider_Speed._slider.Value));
                        Multimedia.Device_GM51W.SetIntoStyle(Multimedia.Device_GM51W.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_87CF":
                        PerKey_UI_Lock();
                        Multimedia.Device_VERSA300Elite.SetSpeed(Convert.ToInt32(Slider_Speed._slider.Value));
                        Multimedia.Device_VERSA300Elite.SetIntoStyle(Multimedia.Device_VERSA300Elite.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_BB4B":
                        PerKey_UI_Lock();
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetSpeed(Convert.ToInt32(Slider_Speed._slider.Value));
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an index that is out of range, is logged with the handler
                // name and swallowed.
                MainData.LogMessage.WriteErrLog("Slider_Speed_MouseLeftButtonUp Fail:" + ex);
            }
        }

        /// <summary>
        /// Builds the profile key for the selected part, saves the brightness into the active
        /// profile for some devices, and then sends it to the device. The checks on chip type and
        /// ItemType after the main switch run independently, so one part can be handled by both the
        /// switch and those checks.
        /// </summary>
        private void Slider_Brightness_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string ModelIndex = "";
                int DeviceDataIndex = -1, StyleDataIndex = -1;
                // By default the profile key is the part's MainDevice id. Two device families
                // replace it below with an id that carries a suffix.
                string MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_EA38":
                        // The suffix is the device count minus one. For example, with Device_Num 2
                        // the key becomes "VID_0DB0&PID_40C1_1".
                        MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + "_" + (Multimedia.Device_Liberator.Device_Num - 1).ToString();
                        break;
                    case "VID_1462&PID_3FA4":
                        //fix毫無道理Monitor於最後apply MainWindow會回歸原本的MainWindow.ComboBox_Device.SelectedIndex,導致亂變Size
                        ModelIndex = "";
                        // The offset from the first part with this id tells which instance is
                        // selected, and that offset picks the registry value name. For example,
                        // with matching parts at positions 3 and 4 and part 4 selected, the offset
                        // is 1 and "MAG_ModelIndex1" is read.
                        int firstIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                        if (firstIndex > -1)
                            ModelIndex = MainData.GetRegKey("LED", "MAG_ModelIndex" + (MainData.main_window.CurrentPartIndex - firstIndex).ToString());

                        // When the registry value is empty the model index defaults to 53, giving
                        // a key such as "VID_1462&PID_3FA4_53". A non-numeric value makes
                        // Convert.ToInt32 throw, and the catch below logs it.
                        int magModelIndex = 53;
                        if (ModelIndex != "")
                            magModelIndex = Convert.ToInt32(ModelIndex);

                        MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + "_" + magModelIndex.ToString();
                        break;
                }

                // The key is computed first, but returning here leaves both the profile and the
                // device untouched.
                if (CurrentProfileIndex == 0)
                    return;

                if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
                    DeviceDataIndex = -1;
                else
                    DeviceDataIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.
                        FindIndex(x => x.DeviceName.Equals(MainDevice_id));

                if (!DeviceDataIndex.Equals(-1))
                {
                    StyleDataIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData.
                        FindIndex(x => x.StyleIndex.Equals(CurrentStyleIndex));
                    if (!StyleDataIndex.Equals(-1))
                    {
                        // The four per-key device ids take their value from Slider_Brightness. The
                        // suffixed families take theirs from Slider_Brightness_Basic, which
                        // matches the sliders their device writes read below.
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            //直接set,不Delay一段時間
                            case "VID_0DB0&PID_0D51":
                            case "VID_0DB0&PID_0D5B":
                            case "VID_0DB0&PID_87CF":
                            case "VID_0DB0&PID_BB4B":
                                profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Brightness = Convert.ToInt32(Slider_Brightness._slider.Value);
                                break;
                            case "VID_0DB0&PID_40C1":
                            case "VID_0DB0&PID_4C42":
                            case "VID_0DB0&PID_EA38":
                            case "VID_1462&PID_3FA4":
                                profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Brightness = Convert.ToInt32(Slider_Brightness_Basic._slider.Value);
                                break;                        
                        }
                    }
                }

                // Sends the new brightness to the device, chosen by MainDevice id. Ids that are
                // not listed do nothing here, though the chip and ItemType checks below may still
                // apply.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {                  
                    case "VID_0DB0&PID_1620":
                    case "VID_0DB0&PID_B231":                    
                        // On this path the handler sets the shared DataCenter state (device name
                        // and style brightness) and calls ML_LockUI before the panel's
                        // Set_Device_Light, which applies that state.
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                        DataCenter.CurrentStyleSetting.Brightness = (int)Slider_Brightness_Basic._slider.Value;
                        DataCenter.ML_LockUI();
                        Panel_STRIKE_PRO_WIRELESS.Set_Device_Light();
                        break;
                    case "VID_0DB0&PID_32C0":
                    case "VID_0DB0&PID_8E9A":
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                        // When the device combo box is at index 1, the value goes into the side
                        // style instead of the main CurrentStyleSetting.
                        if (ComboBox_Device.SelectedIndex == 1)
                            Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.Brightness = (int)Slider_Brightness_Basic._slider.Value;
                        else
                            DataCenter.CurrentStyleSetting.Brightness = (int)Slider_Brightness_Basic._slider.Value;

                        DataCenter.ML_LockUI();
                        Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                        break;
                    case "VID_0DB0&PID_0D51":
                        PerKey_UI_Lock();
                        Multimedia.Device_GM51.SetBrightness(Convert.ToInt32(Slider_Brightness._slider.Value));
                        Multimedia.Device_GM51.SetIntoStyle(Multimedia.Device_GM51.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_0D5B":
                        PerKey_UI_Lock();
                        Multimedia.Device_GM51W.SetBrightness(Convert.ToInt32(Slider_Brightness._slider.Value));
                        Multimedia.Device_GM51W.SetIntoStyle(Multimedia.Device_GM51W.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_87CF":
                        PerKey_UI_Lock();
                        Multimedia.Device_VERSA300Elite.SetBrightness(Convert.ToInt32(Slider_Brightness._slider.Value));
                        Multimedia.Device_VERSA300Elite.SetIntoStyle(Multimedia.Device_VERSA300Elite.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_BB4B":
                        PerKey_UI_Lock();
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetBrightness(Convert.ToInt32(Slider_Brightness._slider.Value));
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_361A":
                    case "VID_0DB0&PID_1FC6":
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                        DataCenter.CurrentStyleSetting.Brightness = (int)Slider_Brightness_Basic._slider.Value;
                        DataCenter.ML_LockUI();
                        Panel_Mouse_VERSA_PRO_WIRELESS.Set_Device_Light();
                        break;
                    case "VID_0DB0&PID_8BA3":
                    case "VID_0DB0&PID_E77E":
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                        DataCenter.CurrentStyleSetting.Brightness = (int)Slider_Brightness_Basic._slider.Value;
                        DataCenter.ML_LockUI();
                        Panel_VERSA_300_WIRELESS_8K.Set_Device_Light();
                        break;
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_EA38":
                        // 開發補充,此為當前UI被選到的裝置Liberator
                        string string_ML_DATA = null;

                        // The order of the registry writes matters. ML_CMD is cleared first,
                        // ML_DATA then gets the serialized ledSetting, and ML_CMD is set last.
                        // This way the command always changes from empty to the preview command,
                        // even when the same command was written the time before, and the data is
                        // already in place when the command appears.
                        PerKey_UI_Lock();
                        //control 要做的(必改不然接收會錯)
                        Multimedia.Device_Liberator.ledSetting.brightness = Convert.ToInt32(Slider_Brightness_Basic._slider.Value);

                        //control 每次都要執行一次
                        string_ML_DATA = CS_CommonAPI.EX_JSON.JSONSerializer(Multimedia.Device_Liberator.ledSetting);
                        MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                        // A 10 ms pause separates clearing the command from writing the new data.
                        Thread.Sleep(10);
                        MainData.SetRegKey("LED", "ML_DATA", string_ML_DATA, RegistryValueKind.String);
                        // All three Liberator ids send the same command string, which names
                        // PID_40C1.
                        MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                        break;
                    case "VID_1462&PID_3FA4":
                        // 開發補充,此為當前UI被選到的裝置Monitor
                        string_ML_DATA = null;

                        PerKey_UI_Lock();
                        //control 要做的(必改不然接收會錯)
                        Multimedia.Device_Monitor.ledSetting.brightness = Convert.ToInt32(Slider_Brightness_Basic._slider.Value);

                        //control 每次都要執行一次
                        string_ML_DATA = CS_CommonAPI.EX_JSON.JSONSerializer(Multimedia.Device_Monitor.ledSetting);
                        MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                        Thread.Sleep(10);
                        MainData.SetRegKey("LED", "ML_DATA", string_ML_DATA, RegistryValueKind.String);
                        // Same sequence as the Liberator path: the command is cleared, the data is
                        // written, and the command is set last.
                        MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_1462&PID_3FA4", RegistryValueKind.String);
                        break;
                    // For the gamepad, no registry values are written. The panel's SetLedEffects
                    // sends the updated ledSetting.
                    case "VID_0DB0&PID_DDD1":
                        // 開發補充,此為當前UI被選到的裝置Gamepad
                        PerKey_UI_Lock();
                        //control 要做的(必改不然接收會錯)
                        Multimedia.Device_Gamepad.ledSetting.brightness = Convert.ToInt32(Slider_Brightness_Basic._slider.Value);

                        //control 每次都要執行一次
                        Panel_Gamepad.SetLedEffects();
                        break;
                }
                // This test uses the part's first chip entry and runs after the switch, whatever
                // the MainDevice id was.
                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    // The value comes from the slider that raised the event, not from a fixed
                    // slider field. If sender is not a UC_Slider_Style, sliderEvent is null and
                    // the next line throws, which the catch logs.
                    UC_Slider_Style sliderEvent = (sender as UC_Slider_Style);

                    DataCenter.CurrentStyleSetting.Brightness = Convert.ToInt32(sliderEvent._slider.Value);
                    // Shared state is always updated, but the profile selection and the device
                    // write only happen while the pointer is over the slider.
                    if (sliderEvent.IsMouseOver)
                    {
                        // The key joins MainDevice and ShowName with "_". For example, an id D and
                        // a name N give "D_N".
                        string _Newvalue = MainData.List_PartItem[CurrentPartIndex].MainDevice + "_" + MainData.List_PartItem[CurrentPartIndex].ShowName.ToString();
                        MainData.main_window.profileFunction.UpdateMBSelectAll(_Newvalue);

                        DataCenter.ML_LockUI();
                        Panel_MB_800.Set_Device_Light();
                    }
                }

                // The save uses the indexes found above. StyleDataIndex is only set after
                // DeviceDataIndex was found, so testing it alone is enough.
                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                {
                    UC_Slider_Style sliderEvent = (sender as UC_Slider_Style);

                    if (!StyleDataIndex.Equals(-1))
                    {
                        profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Brightness = Convert.ToInt32(Slider_Brightness_Basic._slider.Value);
                    }

                    PerKey_UI_Lock();
                    Panel_NV5000.gBrightness = Convert.ToInt32(Slider_Brightness_Basic._slider.Value);
                    // As with the NUC126 branch, the preview is only sent while the pointer is
                    // over the slider.
                    if (sliderEvent.IsMouseOver)
                        Panel_NV5000.PreviewSetting();
                }

                // For parts whose ItemType is "T16", the brightness is saved when a style record
                // exists. The preview is then sent without checking the mouse position.
                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
                {
                    if (!StyleDataIndex.Equals(-1))
                    {
                        profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].Brightness = Convert.ToInt32(Slider_Brightness_Basic._slider.Value);
                    }
                    PerKey_UI_Lock();
                    Panel_PSU.gBrightness = Convert.ToInt32(Slider_Brightness_Basic._slider.Value);
                    Panel_PSU.PreviewSetting();
                }

                // For parts whose ItemType is "T17", the DataCenter path is used, as in the switch
                // above: shared state, ML_LockUI, then the panel's Set_Device_Light.
                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T17")
                {
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    DataCenter.CurrentStyleSetting.Brightness = (int)Slider_Brightness_Basic._slider.Value;
                    DataCenter.ML_LockUI();
                    Panel_MouseDock.Set_Device_Light();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the handler name and not rethrown.
                MainData.LogMessage.WriteErrLog("Slider_Brightness_MouseLeftButtonUp Fail:" + ex);
            }
        }

        /// <summary>
        /// Saves the fade-out slider's value for the four per-key devices and sends it to the
        /// device. Several keyboard ids only store an adjusted value in a Multimedia field.
        /// </summary>
        private void Slider_FadeOut_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {

                int DeviceDataIndex = -1, StyleDataIndex = -1;
                if (CurrentProfileIndex == 0)
                    return;

                if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
                    DeviceDataIndex = -1;
                else
                    DeviceDataIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.
                        FindIndex(x => x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice));

                if (!DeviceDataIndex.Equals(-1))
                {
                    StyleDataIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData.
                        FindIndex(x => x.StyleIndex.Equals(CurrentStyleIndex));
                    if (!StyleDataIndex.Equals(-1))
                    {
                        // As in the speed handler, only these four ids keep fade-out in the
                        // profile record.
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            case "VID_0DB0&PID_0D51":
                            case "VID_0DB0&PID_0D5B":
                            case "VID_0DB0&PID_87CF":
                            case "VID_0DB0&PID_BB4B":
                                profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceDataIndex].StyleData[StyleDataIndex].FadeOut = Convert.ToInt32(Slider_FadeOut._slider.Value);
                                break;
                        }
                    }
                }

                // This switch runs even when no profile record matched.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_0B41":
                        // These ids store the slider value minus one. For example, a slider at 1
                        // stores 0 and a slider at 5 stores 4.
                        Multimedia.GK41_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value - 1);
                        break;
                    case "VID_0DB0&PID_0B4A":
                    case "VID_0DB0&PID_3C16":
                        Multimedia.GK41Lite_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value - 1);
                        break;
                    case "VID_0DB0&PID_0B5A":
                        Multimedia.GK50LP_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value - 1);
                        break;
                    case "VID_0DB0&PID_0B5B":
                        Multimedia.GK50E_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value - 1);
                        break;
                    case "VID_0DB0&PID_0B5C":
                        Multimedia.GK50LP_TKL_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value - 1);
                        break;
                    case "VID_0DB0&PID_0B5D":
                        Multimedia.GK50E_TKL_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value - 1);
                        break;
                    case "VID_0DB0&PID_0B7A":
                        Multimedia.GK71_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value - 1);
                        break;
                    case "VID_0DB0&PID_CBB6":
                        Multimedia.STRIKE600_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value - 1);
                        break;
                    case "VID_0DB0&PID_0D30":
                        // GM30 and GM50 store the slider value unchanged, with no offset.
                        Multimedia.GM30_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value);
                        break;
                    case "VID_0DB0&PID_0D50":
                        Multimedia.GM50_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value);
                        break;
                    case "VID_0DB0&PID_0D51":
                        // For the four per-key ids, the value is kept in a Multimedia field, sent
                        // to the device with SetFadeOut, and then the current style is re-applied
                        // through SetIntoStyle.
                        PerKey_UI_Lock();
                        Multimedia.GM51_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value);
                        Multimedia.Device_GM51.SetFadeOut(Convert.ToInt32(Slider_FadeOut._slider.Value));
                        Multimedia.Device_GM51.SetIntoStyle(Multimedia.Device_GM51.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_0D5B":
                        PerKey_UI_Lock();
                        Multimedia.GM51W_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value);
                        Multimedia.Device_GM51W.SetFadeOut(Convert.ToInt32(Slider_FadeOut._slider.Value));
                        Multimedia.Device_GM51W.SetIntoStyle(Multimedia.Device_GM51W.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_87CF":
                        PerKey_UI_Lock();
                        Multimedia.VERSA300Elite_Fadeout= Convert.ToInt32(Slider_FadeOut._slider.Value);
                        Multimedia.Device_VERSA300Elite.SetFadeOut(Convert.ToInt32(Slider_FadeOut._slider.Value));
                        Multimedia.Device_VERSA300Elite.SetIntoStyle(Multimedia.Device_VERSA300Elite.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                    case "VID_0DB0&PID_BB4B":
                        PerKey_UI_Lock();
                        Multimedia.VERSA_WIRELESS_MLG_EDITION_Fadeout = Convert.ToInt32(Slider_FadeOut._slider.Value);
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetFadeOut(Convert.ToInt32(Slider_FadeOut._slider.Value));
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle((byte)CurrentStyleIndex));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the handler name and swallowed.
                MainData.LogMessage.WriteErrLog("Slider_FadeOut_MouseLeftButtonUp Fail:" + ex);
            }
        }
        #endregion
    }
}
