/*
 * Starts WMI watchers on registry values under HKEY_LOCAL_MACHINE and handles the changes they
 * report for the Mystic Light user control. StartWatcher picks a watcher field and a value name
 * from the callback's method name, subscribes that callback and starts the watcher. Each handler
 * then reads the changed value, usually through MainData, acts on it, and in most cases writes the
 * value back to an empty or idle state so the next write is a fresh signal. UI work is queued
 * through the dispatcher. The handlers share CurrentPartTag, CurrentPartIndex, the IsSync flags,
 * StackButtonArray, list_All and MainData.List_PartItem with the rest of the partial class.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        // 32-Bit Module Key = SOFTWARE\WOW6432Node\...
        // 64-Bit Module Key = SOFTWARE\...
        public static string PELRAVEL_Project_Path => Environment.Is64BitOperatingSystem ? $@"SOFTWARE\Wow6432Node\PELRAVEL\{Project_Name}" : $@"SOFTWARE\PELRAVEL\{Project_Name}";

        /// <summary>
        /// Picks the watcher from the callback's method name. It then builds a WQL
        /// RegistryValueChangeEvent query for one value, subscribes the callback and starts the
        /// watcher. A name that matches no branch starts nothing, though StopWatcher has still been
        /// called with it. Every branch except the MultiDevice and PreSync ones watches a value
        /// under the LED subkey of PELRAVEL_Project_Path.
        /// </summary>
        public void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // Convert.ToString on a MethodInfo gives its signature text, for example "Void
            // RegEvent_LEDWatcher_EventArrived(System.Object,
            // System.Management.EventArrivedEventArgs)". The branches below match on substrings of
            // this text.
            string watcherName = Convert.ToString(In_CallbackFun.Method);
            // The same name is passed to StopWatcher before any branch assigns a new watcher to
            // its field.
            StopWatcher(watcherName);
            // Matching uses IndexOf on a substring, and each branch returns. The first branch
            // whose text appears in the signature wins, so a new callback name must not contain
            // the text of an earlier branch.
            if (watcherName.IndexOf("RegEvent_CorsairSDKWatcher") > -1)
            {
                // WQL string literals need each backslash doubled, so the key path is escaped
                // before it goes into the query. Example: SOFTWARE\PELRAVEL becomes
                // SOFTWARE\\PELRAVEL.
                RegEvent_Corsair_SDK_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'CORSAIR_SDK_FLAG'"));
                // The handler is attached before Start, so a change that arrives right after the
                // watcher starts already has a subscriber.
                RegEvent_Corsair_SDK_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_Corsair_SDK_Watcher.Start();
                return;
            }
            //Gx write and send X blue effect data to device
            if (watcherName.IndexOf("RegEvent_MultiDeviceWatcher") > -1)
            {
                // This watcher and the PreSync one use MultiDeviceKey as the key path instead of
                // the project LED key. They still escape backslashes the same way.
                RegEvent_MultiDevice_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(MultiDeviceKey).Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'LED_Sync'"));
                RegEvent_MultiDevice_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_MultiDevice_Watcher.Start();
                return;
            }
            // SX Sync to Gx --Gx presync 
            if (watcherName.IndexOf("RegEvent_LED_PreSync_Watcher") > -1)
            {
                // LED_PreSync lives under the same MultiDeviceKey as LED_Sync. Each value gets its
                // own watcher, so the two handlers fire independently.
                RegEvent_LED_PreSync_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(MultiDeviceKey).Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'LED_PreSync'"));
                RegEvent_LED_PreSync_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_LED_PreSync_Watcher.Start();
                return;
            }


            // 監控GM31W Mouse Pad & Thermal貼片 Power Save
            if (watcherName.IndexOf("RegEvent_GM31WDisplay") > -1)
            {
                // The GM31W, GM51W, VERSA300Elite and VERSA PRO branches differ only in the value
                // name they watch under the LED subkey.
                RegEvent_GM31WDisplay = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'GM31W_PowerSave'"));
                RegEvent_GM31WDisplay.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_GM31WDisplay.Start();
                return;
            }

            // 監控GM51W Mouse Pad & Thermal貼片 Power Save
            if (watcherName.IndexOf("RegEvent_GM51WDisplay") > -1)
            {
                RegEvent_GM51WDisplay = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'GM51W_PowerSave'"));
                RegEvent_GM51WDisplay.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_GM51WDisplay.Start();
                return;
            }
            // 監控VERSA300 Elite Power Save
            if (watcherName.IndexOf("RegEvent_VERSA300EliteDisplay") > -1)
            {
                RegEvent_VERSA300EliteDisplay = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'VERSA300Elite_PowerSave'"));
                RegEvent_VERSA300EliteDisplay.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_VERSA300EliteDisplay.Start();
                return;
            }
            // 監控VERSA700WLESS PRO -PowerSave  
            if (watcherName.IndexOf("RegEvent_VERSAPRODisplay") > -1)
            {
                RegEvent_VERSAPRODisplay = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'MOUSE_VERSA_PRO_WIRELESS_PowerSave'"));
                RegEvent_VERSAPRODisplay.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_VERSAPRODisplay.Start();
                return;
            }

            // Watches SettingData under the LED subkey. The MultiDevice handler's 0D50 branch
            // writes SettingData through MainData.SetRegKey("LED", ...).
            if (watcherName.IndexOf("RegEvent_LEDWatcher") > -1)
            {
                RegEvent_LED_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'SettingData'"));
                RegEvent_LED_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_LED_Watcher.Start();
                return;
            }

            // Ambi_HueInfos and Ambi_NanoleafInfos each get a separate watcher on the same LED
            // key.
            if (watcherName.IndexOf("RegEvent_HueInfoWatcher") > -1)
            {
                RegEvent_HueInfo_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'Ambi_HueInfos'"));
                RegEvent_HueInfo_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_HueInfo_Watcher.Start();
                return;
            }
            if (watcherName.IndexOf("RegEvent_NanoInfoWatcher") > -1)
            {
                RegEvent_NanoInfo_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'Ambi_NanoleafInfos'"));
                RegEvent_NanoInfo_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_NanoInfo_Watcher.Start();
                return;
            }
            //If Gx push "StackButton_Refresh=1" to ML . ML begin to reload device data like LED device List count, Sync button and LED profile index
            if (watcherName.IndexOf("RegEvent_StackButton_Refresh") > -1)
            {
                // The callback for this branch resets StackButton_Refresh to "0" once it finishes.
                // It only acts on "1", so its own reset does nothing if it raises the event again.
                RegEvent_StackButton_Refresh_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'StackButton_Refresh'"));
                RegEvent_StackButton_Refresh_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_StackButton_Refresh_Watcher.Start();
                return;
            }
            //Gx Sdk Push "ML_UI_PerKey_Refresh=1" to ML . ML will update Animation UI and related Component UI parts
            if (watcherName.IndexOf("RegEvent_PerKey_UI_Refresh") > -1)
            {
                // The callback for this branch writes "False" back to ML_UI_PerKey_Refresh and
                // returns early when it reads "False". This keeps its own write from running the
                // panel update twice.
                RegEvent_PerKey_UI_Refresh_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'ML_UI_PerKey_Refresh'"));
                RegEvent_PerKey_UI_Refresh_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_PerKey_UI_Refresh_Watcher.Start();
                return;
            }

            // The SSimulationData callback only logs, so this watcher brings no UI change.
            if (watcherName.IndexOf("RegEvent_SSimulationData") > -1)
            {
                RegEvent_SSimulationData_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'SSimulationData'"));
                RegEvent_SSimulationData_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_SSimulationData_Watcher.Start();
                return;
            }

            // Only DynamicLight_Status is watched. DynamicLight_Support is read by the handler
            // each time but does not raise an event itself.
            if (watcherName.IndexOf("RegEvent_DynamicLight_Status") > -1)
            {
                RegEvent_DynamicLight_Status_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'DynamicLight_Status'"));
                RegEvent_DynamicLight_Status_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_DynamicLight_Status_Watcher.Start();
                return;
            }

            // The Update_UI_Event callback clears the value as soon as it reads it. Each message
            // written here is acted on once.
            if (watcherName.IndexOf("RegEvent_Receice_API_Event") > -1)
            {
                RegEvent_Receice_API_Event_Watcher = new ManagementEventWatcher(new WqlEventQuery
                    ($"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                    $"KeyPath = '{(PELRAVEL_Project_Path + "\\LED").Replace(@"\", @"\\")}' AND " +
                    $"ValueName = 'Update_UI_Event'"));
                RegEvent_Receice_API_Event_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_Receice_API_Event_Watcher.Start();
                return;
            }
        }
        /// <summary>
        /// 監控MultiDevice同步給各個裝置開啟LED
        /// When AAO or SX device with component Gx changed RGB Color. Gx will refresh and apply the same color data       
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void RegEvent_MultiDeviceWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // The whole handler does nothing unless the MultiDevice LED key reads exactly "0". In
            // that case LED_Sync is not cleared either.
            if (MainData.GetRegKey("LED", "MultiDevice") == "0")
            {
                // LED_Sync is read from MultiDeviceKey on the WMI event thread. The value is
                // captured in sReg before any UI work is queued.
                string sReg = MainData.GetExternalKeyValue(this.MultiDeviceKey, "LED_Sync");
                // Only a value containing one of these codes goes further. A value containing B231
                // or 1620 but none of the other codes passes this test, yet matches no device
                // branch below, so only the shared steps after the chain run for it.
                if (sReg.IndexOf("0D20") > -1 || sReg.IndexOf("0B70") > -1 || sReg.IndexOf("0B80") > -1 || sReg.IndexOf("0B40") > -1 || sReg.IndexOf("0B50") > -1 || sReg.IndexOf("0B60") > -1 || sReg.IndexOf("0B30") > -1 || sReg.IndexOf("0B5A") > -1 || sReg.IndexOf("0B41") > -1 || sReg.IndexOf("0B4A") > -1 || sReg.IndexOf("3C16") > -1 || sReg.IndexOf("0B5B") > -1 || sReg.IndexOf("0B5C") > -1 || sReg.IndexOf("0B5D") > -1 || sReg.IndexOf("0B7A") > -1 || sReg.IndexOf("B231") > -1 || sReg.IndexOf("1620") >-1 || sReg.IndexOf("0D50") > -1 || sReg.IndexOf("0D60") > -1 || sReg.IndexOf("0D7A") > -1 || sReg.IndexOf("0D7B") > -1 || sReg.IndexOf("0D7C") > -1 || sReg.IndexOf("0D70") > -1 || sReg.IndexOf("0D11") > -1 || sReg.IndexOf("0D30") > -1 || sReg.IndexOf("0D31") > -1 || sReg.IndexOf("0D3B") > -1 || sReg.IndexOf("0D3C") > -1 || sReg.IndexOf("0D41") > -1 || sReg.IndexOf("0D4B") > -1 || sReg.IndexOf("0D4C") > -1 || sReg.IndexOf("0D51") > -1 || sReg.IndexOf("0D5B") > -1 || sReg.IndexOf("0D5C") > -1 || sReg.IndexOf("0D2E") > -1 || sReg.IndexOf("2871") > -1 || sReg.IndexOf("0750") > -1 )
                {
                    // The tag is split before queuing, so the UI action sees the tag of the part
                    // that was current when the event arrived. The second field must contain the
                    // whole LED_Sync value: with a tag "a|b|c", sReg must be a substring of "b".
                    string[] strCheck = this.CurrentPartTag.Split('|');
                    // ManagementEventWatcher raises EventArrived on a worker thread, so control
                    // checks and panel loads are sent to the dispatcher. BeginInvoke returns at
                    // once, so the reset of LED_Sync below usually runs before this action.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Nothing is reloaded when AllSync is checked or when the tag has no
                        // second field. The three ML_UI keys and the sync flags are also left
                        // untouched in that case.
                        if (this.AllSync.IsChecked == false && strCheck.Length > 1 && strCheck[1].IndexOf(sReg) > -1)
                        {
                            // 改成發送event給Gx, 請Gx自己去load profile data
                            if (sReg.IndexOf("0D20") > -1)
                            {
                                // The else-if chain takes the first code found in sReg. Codes that
                                // share a load go together: 0D3B/0D3C, 0D4B/0D4C and 0D5B/0D5C.
                                // The GK41Lite and GM70 loads receive a device string chosen by
                                // the code.
                                Multimedia.GM20_UILoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B70") > -1)
                            {
                                Multimedia.GK70_UILoadDataFromProfile(GK7080.GK70);
                            }
                            else if (sReg.IndexOf("0B80") > -1)
                            {
                                Multimedia.GK70_UILoadDataFromProfile(GK7080.GK80);
                            }
                            else if (sReg.IndexOf("0B40") > -1)
                            {
                                // The sleeps in these branches run on the dispatcher thread. The
                                // UI waits 100 or 200 ms before the profile load starts.
                                Thread.Sleep(100);
                                Multimedia.GK40_UILoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B50") > -1)
                            {
                                Multimedia.GK50_UILoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B60") > -1)
                            {
                                Thread.Sleep(200);
                                Multimedia.GK60_UILoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B30") > -1)
                            {
                                Multimedia.GK30_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B5A") > -1)
                            {
                                // Each device's IsSync flag is cleared before its load. It stays
                                // false until the shared tail sets every flag back to true.
                                this.IsSyncGk50LP = false;
                                Multimedia.GK50LP_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B41") > -1)
                            {
                                this.IsSyncGk41 = false;
                                Multimedia.GK41_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B4A") > -1)
                            {
                                this.IsSyncGk41Lite = false;
                                Multimedia.GK41Lite_LoadDataFromProfile("VID_0DB0&PID_0B4A");
                            }
                            else if (sReg.IndexOf("3C16") > -1)
                            {
                                this.IsSyncGk41Lite = false;
                                Multimedia.GK41Lite_LoadDataFromProfile("VID_0DB0&PID_3C16");
                            }
                            else if (sReg.IndexOf("0B5B") > -1)
                            {
                                this.IsSyncGk50E = false;
                                Multimedia.GK50E_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B5C") > -1)
                            {
                                this.IsSyncGk50LP_TKL = false;
                                Multimedia.GK50LP_TKL_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B5D") > -1)
                            {
                                this.IsSyncGk50E_TKL = false;
                                Multimedia.GK50E_TKL_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0B7A") > -1)
                            {
                                this.IsSyncGk71 = false;
                                Multimedia.GK71_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D11") > -1)
                            {
                                this.IsSyncGm11 = false;
                                Thread.Sleep(200);
                                Multimedia.GM11_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D2E") > -1)
                            {
                                Multimedia.GM20Eilte_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D30") > -1)
                            {
                                this.IsSyncGm30 = false;
                                Thread.Sleep(200);
                                Multimedia.GM30_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D31") > -1)
                            {
                                this.IsSyncGm31 = false;
                                Thread.Sleep(200);
                                Multimedia.GM31_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D3B") > -1 || sReg.IndexOf("0D3C") > -1) 
                            {
                                this.IsSyncGm31W = false;
                                Thread.Sleep(200);
                                Multimedia.GM31W_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D41") > -1)
                            {
                                this.IsSyncGm41 = false;
                                Thread.Sleep(200);
                                Multimedia.GM41_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D4B") > -1 || sReg.IndexOf("0D4C") > -1)
                            {
                                Thread.Sleep(200);
                                Multimedia.GM41W_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D51") > -1)
                            {
                                this.IsSyncGm51 = false;
                                Thread.Sleep(200);
                                Multimedia.GM51_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D5B") > -1 || sReg.IndexOf("0D5C") > -1) 
                            {
                                this.IsSyncGm51W = false;
                                Thread.Sleep(200);
                                Multimedia.GM51W_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf("0D50") > -1)
                            {
                                this.IsSyncGm50 = false;
                                Thread.Sleep(200);
                                Multimedia.GM50_UILoadDataFromProfile_LED();
                                // Only the 0D50 branch also empties SettingData under the LED key
                                // after loading.
                                MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                            }
                            else if (sReg.IndexOf("0D60") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile("VID_0D22&PID_0D60");
                            }
                            else if (sReg.IndexOf("0D7A") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile("VID_0D22&PID_0D7A");
                            }
                            else if (sReg.IndexOf("0D7B") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile("VID_0D22&PID_0D7B");
                            }
                            else if (sReg.IndexOf("0D7C") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile("VID_0D22&PID_0D7C");
                            }
                            else if (sReg.IndexOf("0D70") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile("VID_0D22&PID_0D70");
                            }
                            else if (sReg.IndexOf("2871") > -1)
                            {
                                Multimedia.UiLoadDataFromProfile_GH70();
                            }
                            else if (sReg.IndexOf("0750") > -1)
                            {
                                Multimedia.UiLoadDataFromProfile_GH50();
                            }
                            // After any device branch, including none, these three LED keys are
                            // emptied. The following part sync update, SetAnimationOn and button
                            // click then apply to the current part.
                            MainData.SetRegKey("LED", "ML_UI_Apply", "", RegistryValueKind.String);
                            MainData.SetRegKey("LED", "ML_UI_Switch", "", RegistryValueKind.String);
                            MainData.SetRegKey("LED", "ML_UI_ApplyProfile", "", RegistryValueKind.String);
                            // 更新資料庫Part sync on/off狀態
                            if (this.CurrentPartIndex >= 0 && this.CurrentPartIndex < MainData.List_PartItem.Count)
                                MainData.SetSubSyncStatus(MainData.List_PartItem[this.CurrentPartIndex].MainDevice, 2, MainData.List_PartItem[this.CurrentPartIndex].Index);

                            // 更新Animation Button同步UI
                            SetAnimationOn();
                            // Every stack button whose tag equals CurrentPartTag is clicked, with
                            // no break, and null entries are skipped. The click handler is called
                            // directly with a null event argument to redraw the current part.
                            for (int i = 0; i < this.StackButtonArray.Length; i++)
                            {
                                if (this.StackButtonArray[i] != null && this.StackButtonArray[i].stack_button.Tag.ToString() == this.CurrentPartTag)
                                {
                                    this.stack_button_Click(this.StackButtonArray[i].stack_button, null);
                                }

                            }
                            // Every IsSync flag is set back to true here, whatever device branch
                            // cleared one, so a flag is only false while its load is running.
                            this.IsSyncGm50 = true;
                            // IsSyncGm41W is not in this list. The 0D4B/0D4C branch does not clear
                            // a flag.
                            this.IsSyncGm11 = true;
                            this.IsSyncGm30 = true;
                            this.IsSyncGm31 = true;
                            this.IsSyncGm31W = true;
                            this.IsSyncGm41 = true;
                            this.IsSyncGm51 = true;
                            this.IsSyncGm51W = true;
                            this.IsSyncGk50LP = true;
                            this.IsSyncGk50E = true;
                            this.IsSyncGk50LP_TKL = true;
                            this.IsSyncGk50E_TKL = true;
                            this.IsSyncGk71 = true;
                            this.IsSyncGk41 = true;
                            this.IsSyncGk41Lite = true; 
                        }
                    }));
                    // LED_Sync is emptied on the event thread whenever a listed code was found.
                    // This happens whether or not the queued check above passes.
                    MainData.SetExternalKeyValue(this.MultiDeviceKey, "LED_Sync", "", RegistryValueKind.String);
                }

            }
        }
        /// <summary>
        /// 監控LED PreSync，當此programe改變設定時，由子System去PreSync設定給SDK清單中資料結構中的其他Device
        /// When AAO or SX device with component Gx changed RGB Color. Gx will refresh and apply the same color data            
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void RegEvent_LED_PreSync_Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // An empty or null LED_PreSync value is ignored. The value is not cleared afterwards.
            string sReg = MainData.GetExternalKeyValue(this.MultiDeviceKey, "LED_PreSync");
            if (!string.IsNullOrEmpty(sReg))
            {
                // FindIndex returns the first part whose MainDevice contains sReg, or -1 when none
                // does. For example, sReg "0B40" would match a MainDevice "VID_0DB0&PID_0B40".
                int index = MainData.List_PartItem.FindIndex(x => x.MainDevice.IndexOf(sReg) > -1);
                // FindIndex already keeps the index within the list or at -1. The upper bound test
                // only matters if the list changes in between.
                if (index > -1 && index < MainData.List_PartItem.Count)
                {
                    // The inner loop only asks whether this group holds the part index. The queued
                    // action is the same for every group, so the outer break means it runs at most
                    // once, for the first group found.
                    foreach (List<int> item in this.list_All)
                    {
                        bool isSync = false;
                        for (int i = 0; i < item.Count; i++)
                        {
                            if (item[i] == index)
                            {
                                isSync = true;
                                break;
                            }
                        }
                        if (isSync)
                        {
                            // The index is captured by the lambda, so the UI action uses the part
                            // found here even if the list changes before it runs.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                for (int i = 0; i < StackButtonArray.Length; i++)
                                {
                                    if (StackButtonArray[i] != null)
                                    {
                                        // The third '|' field of a button's tag is compared with
                                        // the part index as text. With index 3, a tag "a|b|3"
                                        // matches. Only the first matching button is unchecked.
                                        if (StackButtonArray[i].stack_button.Tag.ToString().Split('|')[2] == index.ToString())
                                        {
                                            StackButtonArray[i].SyncCheck.IsChecked = false;
                                            break;
                                        }
                                    }
                                }
                                // ChangeAllLists gets a one-element list holding this part's
                                // index, with -1 as its second argument.
                                List<int> test = new List<int>();
                                test.Add(index);
                                this.ChangeAllLists(test, -1);

                            }));
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Acts only when StackButton_Refresh is "1". It fetches fresh part data from the
        /// component, re-runs Initial on the UI thread, and then sets the flag back to "0".
        /// </summary>
        void RegEvent_StackButton_Refresh_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (MainData.GetRegKey("LED", "StackButton_Refresh") == "1")
            {
                // The request payload is the two bytes {1, 1}. A reply of two bytes or fewer
                // counts as "not ready yet".
                byte[] doEvent = new byte[2] { 1, 1 };
                byte[] getData;
                // Polls up to 90 times with a one second sleep after each miss, so the event
                // thread can be held for about 90 seconds. If no reply ever qualifies, Initial
                // still runs with the part list it already had.
                for (int i = 0; i < 90; i++)
                {
                    getData = C_Client.SendData(DataCenter.ComponentID, doEvent);
                    if (getData.Length > 2)
                    {
                        // A reply longer than two bytes is decoded as UTF-8 JSON into a list of
                        // Struct_PartItem. StructPartItemToPartItem then converts it, and polling
                        // stops.
                        DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(Encoding.UTF8.GetString(getData));
                        PluginClass.StructPartItemToPartItem();
                        break;
                    }
                    Thread.Sleep(1000);
                }
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Initial();
                }));
                // The flag goes back to "0" only after Initial has been queued. A repeated event
                // raised by this write fails the "1" check at the top.
                MainData.SetRegKey("LED", "StackButton_Refresh", "0", RegistryValueKind.String);
            }
        }
        void RegEvent_PerKey_UI_Refresh_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // "False" means no refresh is pending. Any other value, including an empty one, goes
            // on to the update.
            if (MainData.GetRegKey("LED", "ML_UI_PerKey_Refresh") == "False")
            {
                return;
            }
            // The flag is reset before any panel work. An event raised by this write reads "False"
            // and returns at once.
            MainData.SetRegKey("LED", "ML_UI_PerKey_Refresh", "False", RegistryValueKind.String);
            // A current part index outside the part list skips the update, but the flag is still
            // cleared.
            if (this.CurrentPartIndex < 0 || this.CurrentPartIndex >= MainData.List_PartItem.Count)
            {
                return;
            }
            try
            {
                // The current part's MainDevice string picks which panel pushes its effect. A
                // device not listed here leaves every panel unchanged.
                switch (MainData.List_PartItem[this.CurrentPartIndex].MainDevice)
                {
                    case "VID_1462&PID_1565":
                        // Any exception thrown by the panel calls is caught and ignored, so a
                        // failing panel does not stop later events.
                        this.Panel_PerKey.PerKey_SetEffect();
                        break;
                    case "VID_1462&PID_1601":
                    case "VID_0DB0&PID_1602":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633": // GM21W
                        this.Panel_4Zone.PerKey_SetEffect();
                        break;
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                        this.Panel_4Zone_V2.Set_Device_Light();
                        break;
                    case "VID_1462&PID_1603":
                    case "VID_0DB0&PID_1607":
                        // Device Effect save to register will write in 24zone page
                        this.Panel_24Zone.Device_SetEffect();
                        break;
                    case "VID_0DB0&PID_1801":
                    case "VID_0DB0&PID_2654": // GM11W
                        this.Panel_25Zone.Set_Device_Light();
                        break;
                    case "VID_0DB0&PID_1605":
                        this.Panel_26Zone.Set_Device_Light();
                        break;
                }
            }
            catch
            {

            }
        }
        void RegEvent_SSimulationData_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Only writes a start and an end line to the error log. The action queued between them
            // has no body.
            MainData.LogMessage.WriteErrLog("SSimulationData Change Start");
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
            }));
            MainData.LogMessage.WriteErrLog("SSimulationData Change End");
        }
        void RegEvent_DynamicLight_Status_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Both registry reads and all control changes run on the dispatcher thread. The event
            // itself carries no value, so the current status is read fresh each time.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    int status = Class_Registry.GetKeyIntValue(DataCenter.Path_Reg_ML_LED, "DynamicLight_Status");
                    int support = Class_Registry.GetKeyIntValue(DataCenter.Path_Reg_ML_LED, "DynamicLight_Support");
                    // Dynamic lighting counts as active only when both DynamicLight_Status and
                    // DynamicLight_Support read 1. Then the game sync and enable switches are
                    // disabled, the dynamic light mask is shown and the AI engine mask is hidden.
                    if (status == 1 && support == 1)
                    {
                        GameSyncCheck.IsEnabled = false;
                        CheckBox_EnableSwitch.IsEnabled = false;
                        Grid_DynamicLight_Mask.Visibility = Visibility.Visible;
                        Grid_AIengine_Mask.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        GameSyncCheck.IsEnabled = true;
                        CheckBox_EnableSwitch.IsEnabled = true;
                        Grid_DynamicLight_Mask.Visibility = Visibility.Collapsed;
                        // When dynamic lighting is not active, the AI engine mask follows
                        // Check_AIEngine_Status. So at most one of the two masks is visible after
                        // this runs.
                        if (Check_AIEngine_Status())
                        {
                            Grid_AIengine_Mask.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Grid_AIengine_Mask.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                catch(Exception ex)
                {
                    // A failure is logged with the file name from the current stack frame and the
                    // method name, and the controls are left as they were.
                    DataCenter.Log_Writer.WriteErrLog(
                    $"{Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} " +
                    $"{MethodBase.GetCurrentMethod().Name} " +
                    $"Error : {ex.ToString()}");
                }
            }));
        }

        // Receice API Event
        void RegEvent_Receice_API_Event_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // The value is read and then emptied at once, so each API message is handled once. A
            // later event caused by the clearing write reads an empty string, which only gets
            // logged.
            string sReg = MainData.GetRegKey("LED", "Update_UI_Event");
            MainData.SetRegKey("LED", "Update_UI_Event", "", RegistryValueKind.String);
            MainData.LogMessage.WriteErrLog("Receice_API_Event: " + sReg);
            
            // Only "Portal X Mask", compared case-insensitively, leads to an action. Any other
            // text is logged and otherwise ignored.
            if(sReg.Equals("Portal X Mask", StringComparison.OrdinalIgnoreCase))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Show_Message_ProgramLock runs on the dispatcher thread, and any
                        // exception it throws is logged rather than raised.
                        Show_Message_ProgramLock();
                    }
                    catch(Exception ex)
                    {
                        DataCenter.Log_Writer.WriteErrLog(
                        $"{Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} " +
                        $"{MethodBase.GetCurrentMethod().Name} " +
                        $"Error : {ex.ToString()}");
                    }
                }));
            }
        }
    }
}
