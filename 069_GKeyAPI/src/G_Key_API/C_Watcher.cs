/*
 * Creates and stops WMI event watchers for a registry key change, process start and stop, USB
 * device changes and power events. It also decodes USB and power event data. StartWatcher picks
 * which watcher to build from the callback's method name. It first ensures some registry keys
 * exist, stops a running watcher of the same kind, then subscribes and starts a new one. The
 * watcher instances live in static fields, one per kind, so each kind has at most one live
 * instance through these methods. Callbacks run on WMI's event threads and can pass their event
 * args to GetUSBPNPDeviceID or GetPowerEventType.
 */
using System;
using System.Management;
using Microsoft.Win32;

using G_Key_Controller;

namespace G_Key_API
{
    public static class C_Watcher
    {
        public delegate void Delegate_EventWatcher(Object sender, EventArrivedEventArgs e);

        #region Event DeviceClass GUID

        private static readonly Guid GUID_DEVCLASS_USB = new Guid("{36fc9e60-c465-11cf-8056-444553540000}");

        #endregion

        #region Private Variable and Property

        private static ManagementEventWatcher RegEvent_MAG_Trident_S_5M_Watcher = null;
        private static ManagementEventWatcher RegEvent_G_Key_Pressed_Watcher = null;

        private static ManagementEventWatcher Watcher_ProcessStartTrace = null;
        private static ManagementEventWatcher Watcher_ProcessStopTrace = null;

        private static ManagementEventWatcher USBEventWatcher = null;

        private static ManagementEventWatcher PowerEventWatcher = null;

        #endregion

        #region Power Event Type
        /// <summary>
        /// Numbers match the numeric EventType values that GetPowerEventType parses. A numeric
        /// value that is not listed still parses, to an unnamed enum value.
        /// </summary>
        public enum PowerEventType
        {
            Unknow = 0,
            EnteringSuspend = 4,
            ResumeFromSuspend = 7,
            PowerStatusChange = 10,
            OEMEvent = 11,
            ResumeAutomatic = 18
        }
        #endregion

        /// <summary>
        /// The callback's MethodInfo text, such as "Void USBEventWatcher(System.Object, ...)", is
        /// searched for fixed substrings. The callback method's name is therefore what selects the
        /// watcher. The first matching branch wins, and a name matching none starts nothing.
        /// </summary>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // If either key path is missing, the project and module keys and the MysticLightSync
            // key are created, and its "Apply" DWORD is set to 2.
            if (
                    !C_Registry.IsKeyExist(MainWindow.G_Key_Controller_RegPath) ||
                    !C_Registry.IsKeyExist(MainWindow.MysticLightSync_RegPath)
               )
            {
                C_Registry.CreateSubKey("\\Component\\" + MainWindow.MasterProject_Name, MainWindow.Project_Name);
                C_Registry.CreateSubKey("\\Component\\" + MainWindow.MasterProject_Name + "\\" + MainWindow.Project_Name, MainWindow.Module_Name);

                C_Registry.CreateSubKey("\\Component\\" + MainWindow.MasterProject_Name + "\\" + MainWindow.Project_Name, "MysticLightSync");
                C_Registry.SetKeyValue("\\Component\\" + MainWindow.MasterProject_Name + "\\" + MainWindow.Project_Name + "\\MysticLightSync", "Apply", 2, RegistryValueKind.DWord);
            }

            // 先停止先前的事件，再重新啟動新事件的監控
            String EvtName = Convert.ToString(In_CallbackFun.Method);
            // Stopping by the same name before creating a new watcher keeps a second watcher of a
            // kind StopWatcher recognizes from running alongside the old one.
            C_Watcher.StopWatcher(EvtName);

            if (EvtName.IndexOf("MAG_Trident_S_5M_Watcher") > -1)
            {
                // WQL string literals need backslashes doubled, so a key path such as A\B is sent
                // as A\\B.
                String QueryStr = "SELECT * FROM RegistryKeyChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND " +
                                                 "KeyPath = '" + String.Format("{0}{1}", C_Registry.PELRAVEL_Reg_Root, MainWindow.G_Key_Controller_RegPath).Replace(@"\", @"\\") + "'";

                WqlEventQuery RegKeyQuery = new WqlEventQuery(QueryStr);
                RegEvent_MAG_Trident_S_5M_Watcher = new ManagementEventWatcher(RegKeyQuery);
                RegEvent_MAG_Trident_S_5M_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun.Invoke);
                RegEvent_MAG_Trident_S_5M_Watcher.Start();
            }
            else if (EvtName.IndexOf("ProcessStartTrace") > -1)
            {
                Watcher_ProcessStartTrace = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_ProcessStartTrace"));
                Watcher_ProcessStartTrace.EventArrived += new EventArrivedEventHandler(In_CallbackFun.Invoke);
                Watcher_ProcessStartTrace.Start();
            }
            else if (EvtName.IndexOf("ProcessStopTrace") > -1)
            {
                Watcher_ProcessStopTrace = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_ProcessStopTrace"));
                Watcher_ProcessStopTrace.EventArrived += new EventArrivedEventHandler(In_CallbackFun.Invoke);
                Watcher_ProcessStopTrace.Start();
            }
            else if (EvtName.IndexOf("USBEventWatcher") > -1)
            {
                // __InstanceOperationEvent reports creation, deletion and modification of USB
                // controller associations. WITHIN 1 asks WMI to poll about once a second.
                String QueryStr = "SELECT * FROM __InstanceOperationEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_USBControllerDevice'";
                WqlEventQuery USBQuery = new WqlEventQuery(QueryStr);
                USBEventWatcher = new ManagementEventWatcher(USBQuery);
                USBEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun.Invoke);
                USBEventWatcher.Start();
            }
            else if (EvtName.IndexOf("PowerEventWatcher") > -1)
            {
                PowerEventWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_PowerManagementEvent"));
                PowerEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun.Invoke);
                PowerEventWatcher.Start();
            }
        }

        /// <summary>
        /// Matches the same substrings as StartWatcher. It stops, disposes and clears the field
        /// only when that watcher exists, so repeated calls do nothing.
        /// </summary>
        public static void StopWatcher(String MethodName)
        {
            if (MethodName.IndexOf("ProcessStartTrace") > -1 && Watcher_ProcessStartTrace != null)
            {
                Watcher_ProcessStartTrace.Stop();
                Watcher_ProcessStartTrace.Dispose();
                Watcher_ProcessStartTrace = null;
            }
            else if (MethodName.IndexOf("ProcessStopTrace") > -1 && Watcher_ProcessStopTrace != null)
            {
                Watcher_ProcessStopTrace.Stop();
                Watcher_ProcessStopTrace.Dispose();
                Watcher_ProcessStopTrace = null;
            }
            else if (MethodName.IndexOf("USBEventWatcher") > -1 && USBEventWatcher != null)
            {
                USBEventWatcher.Stop();
                USBEventWatcher.Dispose();
                USBEventWatcher = null;
            }
            else if (MethodName.IndexOf("PowerEventWatcher") > -1 && PowerEventWatcher != null)
            {
                PowerEventWatcher.Stop();
                PowerEventWatcher.Dispose();
                PowerEventWatcher = null;
            }
        }

        /// <summary>
        /// Reduces the Dependent reference of a USB event to "VID_xxxx&amp;PID_xxxx". If "\\VID" is
        /// not found, the whole Dependent text is returned. A missing Dependent gives "".
        /// </summary>
        public static String GetUSBPNPDeviceID(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            String PNPDeviceID = "";

            using (ManagementBaseObject Instance = In_EventArrivedEventArgs.NewEvent["TargetInstance"] as ManagementBaseObject)
            {
                if (Instance["Dependent"] != null)
                {
                    PNPDeviceID = Instance["Dependent"].ToString();

                    // 取出STM芯片的PID VID
                    Int32 Idx = PNPDeviceID.IndexOf(@"\\VID");
                    if (Idx > -1)
                    {
                        // From the example reference this leaves VID_0DB0&PID_1902\\005000000165
                        // plus a closing quote. Removing Idx + 2 characters drops everything up to
                        // and including the two backslashes.
                        PNPDeviceID = PNPDeviceID.Remove(0, Idx + 2);
                        PNPDeviceID = PNPDeviceID.Trim('"');

                        // 有些字串最後可能是簡寫的MSI或是HID
                        // Ex. Dependent = "...\root\cimv2:Win32_PnPEntity.DeviceID=\"USB\\VID_0DB0&PID_1902\\005000000165\"";
                        Idx = PNPDeviceID.IndexOf("&", 9);
                        // Starting at index 9 skips the "&" at index 8 that follows the
                        // 8-character "VID_0DB0". Only a later "&" cuts the string, so one suffix
                        // after the PID is removed.
                        if (Idx > -1)
                            PNPDeviceID = PNPDeviceID.Remove(Idx);

                        // 或是Device Instance 路徑
                        // Ex. Win32_USBControllerDevice.Dependent="...\root\cimv2:Win32_PnPEntity.DeviceID=\"USB\\VID_0DB0&PID_1902\\005000000165\""
                        Idx = PNPDeviceID.IndexOf(@"\", 9);
                        // In the example the first backslash from index 9 is at index 17, right
                        // after "PID_1902". Remove(17) yields "VID_0DB0&PID_1902".
                        if (Idx > -1)
                            PNPDeviceID = PNPDeviceID.Remove(Idx);
                    }

                    if (!String.IsNullOrWhiteSpace(PNPDeviceID))
                        return PNPDeviceID;
                }
            }

            return "";
        }

        /// <summary>
        /// The numeric EventType is converted to text and parsed, so "4" becomes EnteringSuspend.
        /// If parsing fails, TryParse leaves the default, Unknow. The event object is disposed
        /// after reading.
        /// </summary>
        public static PowerEventType GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            PowerEventType EvtType = PowerEventType.Unknow;

            using (ManagementBaseObject PowerEvent = In_EventArrivedEventArgs.NewEvent)
                Enum.TryParse(Convert.ToString(PowerEvent.Properties["EventType"].Value), true, out EvtType);

            return EvtType;
        }
    }
}
