/*
 * Starts WMI watchers for registry and USB changes and routes their events to a handler supplied
 * by the caller. The watcher kind is chosen by matching substrings in the text of the handler's
 * method signature. Starting first makes sure the KnobController key tree exists, since the
 * registry queries name those paths. The watchers live in static fields shared by every caller,
 * and StartWatcher calls StopWatcher so the matching old watcher is cleared before a new one is
 * made.
 */
using System;
using System.Management;
using KnobController;
using System.Windows;

namespace KnobController
{
    public static class RegeditWatcher
    {
        private static ManagementEventWatcher RegEvent_KC013_Watcher = null;
        /// <summary>
        /// Holds both the LCID_UI watcher and the RescanGameData watcher, so starting one replaces
        /// the reference to the other.
        /// </summary>
        private static ManagementEventWatcher RegEvent_LCID_Watcher = null;
        private static ManagementEventWatcher USBEventWatcher = null;

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // The first CreateSubKey needs the Gaming Gear key to exist already; if it does not,
            // that call returns false, and the three that follow find no KnobController key and
            // return false too.
            if (!CRegistry.IsKeyExist(CRegistry.KC013_Path))
            {
                CRegistry.CreateSubKey(CRegistry.PELRAVEL_Project_Path + "\\Component\\" + CRegistry.MasterProject_Name + "\\", CRegistry.Project_Name);
                CRegistry.CreateSubKey(CRegistry.KnobController_Path, "KC013");
                CRegistry.CreateSubKey(CRegistry.KnobController_Path, "ActionData");
                CRegistry.CreateSubKey(CRegistry.KnobController_Path, "MysticLightSync");
            }

            // Method text looks like "Void OnKC013Changed(System.Object,
            // System.Management.EventArrivedEventArgs)". The checks run in order, so a name
            // containing both "KC013" and "LCID" gets the KC013 watcher.
            string MethodNameStr = Convert.ToString(In_CallbackFun.Method);
            StopWatcher(MethodNameStr);

            if ((MethodNameStr.IndexOf("KC013") > -1))
            {
                // WQL string literals need each backslash doubled, hence the Replace.
                // RegistryKeyChangeEvent reports a change to the KC013 key without naming which
                // value changed.
                RegEvent_KC013_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryKeyChangeEvent"
                                                                                    + "   WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + CRegistry.KC013_Path.Replace("\\", "\\\\") + "'"));
                RegEvent_KC013_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_KC013_Watcher.Start();
            }
            else if ((MethodNameStr.IndexOf("LCID") > -1))
            {
                // Fires only when the LCID_UI value under the KnobController key changes.
                RegEvent_LCID_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent"
                                                                                    + " WHERE Hive = 'HKEY_LOCAL_MACHINE'"
                                                                                    + " AND KeyPath = '" + CRegistry.KnobController_Path.Replace("\\", "\\\\") + "'"
                                                                                    + " AND ValueName = 'LCID_UI'"));
                RegEvent_LCID_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_LCID_Watcher.Start();
            }
            else if ((MethodNameStr.IndexOf("RescanGameData") > -1))
            {
                // Watches the RescanGameData value in KC013 but is stored in the LCID field.
                RegEvent_LCID_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent"
                                                                                    + " WHERE Hive = 'HKEY_LOCAL_MACHINE'"
                                                                                    + " AND KeyPath = '" + CRegistry.KC013_Path.Replace("\\", "\\\\") + "'"
                                                                                    + " AND ValueName = 'RescanGameData'"));
                RegEvent_LCID_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_LCID_Watcher.Start();
            }
            else if ((MethodNameStr.IndexOf("USBEventWatcher") > -1))
            {
                // USB devices arriving and leaving (the knob's monitor re-detects on them).
                USBEventWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM __InstanceOperationEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_USBControllerDevice'"));
                USBEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                // Each USB start replaces the field's reference to the previous watcher.
                USBEventWatcher.Start();
            }
        }

        /// <summary>
        /// Only the KC013 and LCID fields are handled: stop, dispose, then null, so a later
        /// StartWatcher builds a fresh watcher. The KC013 branch runs when the text contains
        /// Project_Name.
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            if (MethodName.IndexOf(CRegistry.Project_Name) > -1 && RegEvent_KC013_Watcher != null)
            {
                RegEvent_KC013_Watcher.Stop();
                RegEvent_KC013_Watcher.Dispose();
                RegEvent_KC013_Watcher = null;
            } 
            else if ((MethodName.IndexOf("LCID") > -1) && RegEvent_LCID_Watcher != null)
            {
                RegEvent_LCID_Watcher.Stop();
                RegEvent_LCID_Watcher.Dispose();
                RegEvent_LCID_Watcher = null;
            }
        }

        /// <summary>
        /// The "VID_xxxx&PID_xxxx" part of the USB device in a Win32_USBControllerDevice event
        /// (its Dependent path); the whole path when it names no VID; "" when there is none.
        /// </summary>
        public static string GetUSBPNPDeviceID(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            using (ManagementBaseObject Temp = (In_EventArrivedEventArgs.NewEvent["TargetInstance"] as ManagementBaseObject))
            {
                if (Temp["Dependent"] != null)
                {
                    string PNPDeviceID = Temp["Dependent"].ToString();
                    int _Index = PNPDeviceID.IndexOf(@"\\VID");
                    if (_Index > -1)
                    {
                        // Example: Dependent ending in "USB\\VID_1A2B&PID_3C4D\\SN01"" drops
                        // everything up to and including the double backslash and the closing
                        // quote, leaving "VID_1A2B&PID_3C4D\\SN01".
                        PNPDeviceID = PNPDeviceID.Remove(0, _Index + 2).Trim(new char[] { '"' });
                        // Starting at 9 skips the "&" at index 8 of "VID_1A2B&", so only a later
                        // "&" (as in "&MI_00") ends the cut.
                        _Index = PNPDeviceID.IndexOf("&", 9);
                        if (_Index > -1)
                        {
                            PNPDeviceID = PNPDeviceID.Remove(_Index);
                        }
                        // Cuts at the backslash after the PID part, at index 17 in the example,
                        // giving "VID_1A2B&PID_3C4D".
                        _Index = PNPDeviceID.IndexOf(@"\", 9);
                        if (_Index > -1)
                        {
                            PNPDeviceID = PNPDeviceID.Remove(_Index);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(PNPDeviceID))
                    {
                        return PNPDeviceID;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Same signature as EventArrivedEventHandler, so the handler can be wrapped in one when
        /// subscribing.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
    }
}
