/*
 * Creates and tears down WMI RegistryValueChangeEvent watchers for HDR-related registry values,
 * and hands each event to a callback from the caller. StartWatcher picks the query by searching
 * the callback's method text for a watcher field name, and it always stops that watcher first, so
 * repeated starts replace watchers instead of stacking them. The HDR-enable watchers depend on
 * Class_Registry._Registry. The stream and auto watchers depend on Class_variable.HKC_Auto, and
 * the setting watcher depends on Class_variable.RegPath, so these values must be filled before
 * starting. Two helpers decode USB and power event payloads.
 */
using System;
using System.Collections.Generic;
using System.Management;


namespace API_HDR
{
    class Class_Watcher
    {
        #region 全域變數宣告
        private static String ClassName = "CWatcher";

        private static readonly Guid GUID_DEVCLASS_USB = new Guid(@"{36fc9e60-c465-11cf-8056-444553540000}");  // USB類別GUID
        #endregion


        #region Watch static instances
        private static ManagementEventWatcher USBEventWatcher = null;

        private static ManagementEventWatcher PowerEventWatcher = null;

        private static ManagementEventWatcher UseHDREventWatcher = null;

        /// <summary>
        /// Holds every per-monitor watcher. The UseHDREventWatcher field only points at the most
        /// recently created one, so StopWatcher must walk this list to stop them all.
        /// </summary>
        private static readonly List<ManagementEventWatcher> UseHDREventWatchers = new List<ManagementEventWatcher>();

        private static ManagementEventWatcher StreamHDREventWatcher = null;

        private static ManagementEventWatcher AutoHDREventWatcher = null;

        private static ManagementEventWatcher SettingHDREventWatcher = null;
        #endregion


        /// <summary>
        /// [代理事件]事件監控委派
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);


        /// <summary>
        /// 啟動監控物件
        /// </summary>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // Convert.ToString on a MethodInfo gives its signature text, such as "Void
            // StreamHDREventWatcher(System.Object, ...)". This means the callback's own method
            // name must contain the field name of the watcher it wants.
            string MethodName = Convert.ToString(In_CallbackFun.Method);

            StopWatcher(MethodName);        // 啟動前，先停止該事件的監視器

            // The branches are tested in order and only the first match runs. A callback name
            // containing two field names would therefore get only the earlier watcher.
            if (MethodName.IndexOf(nameof(UseHDREventWatcher)) > -1)
            {
                try
                {
                    // One watcher is created per MonitorDataStore subkey collected by
                    // HKLM_GetKeyTree. An empty list starts nothing. If one start throws, the loop
                    // ends, and the watchers already added stay in the list.
                    foreach(string Path in Class_Registry._Registry)
                    {
                        // WQL string literals treat backslash as an escape, so every backslash in
                        // the key path is doubled. For example, MonitorDataStore\X becomes
                        // MonitorDataStore\\X in the query.
                        UseHDREventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (@"SYSTEM\CurrentControlSet\Control\GraphicsDrivers\MonitorDataStore\" + Path).Replace(@"\", @"\\") + "' AND ValueName = 'AdvancedColorEnabled'"));
                        UseHDREventWatchers.Add(UseHDREventWatcher);
                        UseHDREventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                        UseHDREventWatcher.Start();
                    }
                }
                catch
                {
                }
            }
            else if (MethodName.IndexOf(nameof(StreamHDREventWatcher)) > -1)
            {
                try
                {
                    // The key path lives under the HKEY_USERS subkey named in
                    // Class_variable.HKC_Auto. If that is empty, the path starts with a backslash
                    // and the start fails silently in the catch.
                    StreamHDREventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_USERS' AND KeyPath = '" + (Class_variable.HKC_Auto + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\VideoSettings").Replace(@"\", @"\\") + "' AND ValueName = 'EnableHDRForPlayback'"));
                    StreamHDREventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    StreamHDREventWatcher.Start();
                }
                catch
                {
                }
            }
            else if (MethodName.IndexOf(nameof(AutoHDREventWatcher)) > -1)
            {
                try
                {
                    // Same HKEY_USERS prefix as the stream watcher, but it watches
                    // DirectXUserGlobalSettings under UserGpuPreferences.
                    AutoHDREventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_USERS' AND KeyPath = '" + (Class_variable.HKC_Auto + @"\Software\Microsoft\DirectX\UserGpuPreferences").Replace(@"\", @"\\") + "' AND ValueName = 'DirectXUserGlobalSettings'"));
                    AutoHDREventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    AutoHDREventWatcher.Start();
                }
                catch
                {
                }
            }
            else if (MethodName.IndexOf(nameof(SettingHDREventWatcher)) > -1)
            {
                try
                {
                    // This is the only watcher on a program-defined key: the SettingHDR value
                    // under Class_variable.RegPath plus \HDR in HKLM.
                    SettingHDREventWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (Class_variable.RegPath + @"\HDR").Replace(@"\", @"\\") + "' AND ValueName = 'SettingHDR'"));
                    SettingHDREventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    SettingHDREventWatcher.Start();
                }
                catch (Exception)
                {

                }
            }
        }


        /// <summary>
        /// 關閉並取消配置監控器
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            // Each branch stops and disposes the watcher, then clears the field, so a second call
            // with the same name does nothing. The USB and power branches are never started by
            // StartWatcher and only act if those fields were set elsewhere.
            if ((MethodName.IndexOf(nameof(USBEventWatcher)) > -1) && USBEventWatcher != null)
            {
                USBEventWatcher.Stop();
                USBEventWatcher.Dispose();
                USBEventWatcher = null;
            }
            else if ((MethodName.IndexOf(nameof(UseHDREventWatcher)) > -1) && UseHDREventWatchers.Count > 0)
            {
                // Stop and Dispose run on every watcher in the list before it is cleared, so the
                // WMI subscriptions are released. After that, StartWatcher can rebuild the
                // watchers for a changed _Registry.
                foreach (ManagementEventWatcher Watcher in UseHDREventWatchers)
                {
                    Watcher.Stop();
                    Watcher.Dispose();
                }
                UseHDREventWatchers.Clear();
                UseHDREventWatcher = null;
            }
            else if ((MethodName.IndexOf(nameof(PowerEventWatcher)) > -1) && PowerEventWatcher != null)
            {
                PowerEventWatcher.Stop();
                PowerEventWatcher.Dispose();
                PowerEventWatcher = null;
            }
            else if ((MethodName.IndexOf(nameof(StreamHDREventWatcher)) > -1) && StreamHDREventWatcher != null)
            {
                StreamHDREventWatcher.Stop();
                StreamHDREventWatcher.Dispose();
                StreamHDREventWatcher = null;
            }
            else if ((MethodName.IndexOf(nameof(AutoHDREventWatcher)) > -1) && AutoHDREventWatcher != null)
            {
                AutoHDREventWatcher.Stop();
                AutoHDREventWatcher.Dispose();
                AutoHDREventWatcher = null;
            }
            else if ((MethodName.IndexOf(nameof(SettingHDREventWatcher)) > -1) && SettingHDREventWatcher != null)
            {
                SettingHDREventWatcher.Stop();
                SettingHDREventWatcher.Dispose();
                SettingHDREventWatcher = null;
            }
        }


        /// <summary>
        /// 取得USB裝置PnPDeviceID
        /// </summary>
        public static string GetUSBPNPDeviceID(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            // Reads the Dependent object path from the event's TargetInstance and reduces it to
            // the VID_xxxx&PID_yyyy part of the device ID. If no \\VID is found, the whole
            // Dependent text is returned unchanged.
            using (var objNewEvent = In_EventArrivedEventArgs.NewEvent["TargetInstance"] as ManagementBaseObject)
            {
                if (objNewEvent["Dependent"] != null)
                {
                    string PNPDeviceID = objNewEvent["Dependent"].ToString();
                    int l_Index = PNPDeviceID.IndexOf(@"\\VID");                                                                  // 找到PNPDeviceID位置

                    if (l_Index > -1)
                    {
                        // Take a Dependent text ending in USB\\VID_1234&PID_5678\\ABC" (doubled
                        // backslashes, as in WMI paths). Removing up to and including the two
                        // backslashes leaves VID_1234&PID_5678\\ABC", and the Trim then drops the
                        // closing quote.
                        PNPDeviceID = PNPDeviceID.Remove(0, l_Index + 2);                                                         // 刪除【\\】前面所有字元
                        PNPDeviceID = PNPDeviceID.Trim('"');                                                                      // 刪除最後面多餘的字元【"】
                        // The search starts at index 9 so that it skips the & at index 8, which
                        // separates VID_1234 from the PID. Only a later & cuts the text.
                        l_Index = PNPDeviceID.IndexOf("&", 9);                                                                        // 找尋【&】字元

                        if (l_Index > -1)
                            PNPDeviceID = PNPDeviceID.Remove(l_Index);                          // 刪除【&】字元之後的字元

                        // In the example, the first backslash at or after index 9 is at index 17.
                        // Cutting there yields VID_1234&PID_5678.
                        l_Index = PNPDeviceID.IndexOf(@"\", 9);                                                                       // 找尋【\】字元

                        if (l_Index > -1)
                            PNPDeviceID = PNPDeviceID.Remove(l_Index);                          // 刪除【\】字元之後的字元
                    }
                    
                    if (!string.IsNullOrWhiteSpace(PNPDeviceID))
                        return PNPDeviceID;
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// The numbers match the EventType codes of the WMI Win32_PowerManagementEvent class. Codes
        /// not listed here still parse, but they map to unnamed values.
        /// </summary>
        public enum PowerEvent
        {
            Unknow = 0,
            EnteringSuspend = 4,            // 系統進入暫停模式
            ResumeFromSuspend = 7,          // 系統暫停後回復正常模式
            PowerStatusChange = 10,         // 系統從電池電源轉換為 AC 電源或從 AC 電源轉換為電池電源
            OEMEvent = 11,                  // 偵測到 ACPI 指定的 OEM 事件
            ResumeAutomatic = 18,           // 自動喚醒
        }


        /// <summary>
        /// 取得電源事件類型
        /// </summary>
        public static PowerEvent GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            PowerEvent Event_Type = PowerEvent.Unknow;

            using (var objNewEvent = In_EventArrivedEventArgs.NewEvent)
            {
                // EventType arrives as a number, and Enum.TryParse accepts a numeric string even
                // when no member is defined for it. A missing EventType becomes an empty string,
                // the parse fails, and the out value is reset to 0, which is Unknow.
                Enum.TryParse(Convert.ToString(objNewEvent["EventType"]), true, out Event_Type);
            }

            return Event_Type;
        }
    }

}
