/*
 * Starts and stops WMI event watchers for three sources: one registry key's changes, USB
 * controller device operations and power management events. The source is chosen by searching the
 * callback method's signature text for a marker. Each source keeps at most one static watcher, and
 * starting one first stops the earlier watcher of that kind. Two helpers read an arrived event:
 * one cuts a VID/PID string from a USB event, the other maps a power event to PowerEventType.
 * EventArrived handlers run on a WMI worker thread, not the caller's.
 */
namespace C_API
{
    using System;
    using System.Collections.Generic;
    using System.Management;
    using System.Runtime.InteropServices;

    public static class C_Watcher
    {
        //---------------------------------------------------------
        //Const
        private static readonly Guid GUID_DEVCLASS_USB = new Guid("{36fc9e60-c465-11cf-8056-444553540000}");

        //---------------------------------------------------------
        //Delegate
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        //---------------------------------------------------------
        //Watcher
        private static ManagementEventWatcher RegEvent_MEG_Trident_X2_HMI_Watcher = null;
        /// <summary>
        /// Each watcher field is null when stopped. StopWatcher disposes the watcher and sets the
        /// field back to null.
        /// </summary>
        private static ManagementEventWatcher USBEventWatcher = null;
        private static ManagementEventWatcher PowerEventWatcher = null;

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // The two levels are created one at a time because C_Registry.CreateSubKey only
            // creates under a parent that already exists.
            if (!C_Registry.IsKeyExist(C_Registry.B922_Path))
            {
                C_Registry.CreateSubKey(@"\Component\" + C_Registry.MasterProject_Name, "MEG_HMI");
                C_Registry.CreateSubKey(@"\Component\" + C_Registry.MasterProject_Name + "\\MEG_HMI", "MEG Trident X2 HMI");
            }

            // MethodInfo text looks like "Void USBEventWatcher(System.Object,
            // System.Management.EventArrivedEventArgs)". A callback whose signature contains none
            // of the three markers starts nothing.
            string Called_FunctionName = Convert.ToString(In_CallbackFun.Method);

            // Stopping first replaces any running watcher of the same kind, so repeated starts do
            // not stack handlers.
            StopWatcher(Called_FunctionName);

            // The markers are tested in this order, so a name containing more than one picks the
            // registry watcher first.
            if (Called_FunctionName.IndexOf("MEG_Trident_X2_HMI") > -1)
            {
                // WQL string literals need escaped backslashes, so each "\" in the path is
                // doubled. The KeyPath leaves out the hive, which is named in its own clause.
                RegEvent_MEG_Trident_X2_HMI_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM " +
                                                                                                   "RegistryKeyChangeEvent " +
                                                                                                   "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                                                                                   "AND KeyPath = '" + (C_Registry.PELRAVEL_Reg_Root + C_Registry.B922_Path).Replace("\\", "\\\\") + "'"));

                RegEvent_MEG_Trident_X2_HMI_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_MEG_Trident_X2_HMI_Watcher.Start();
            }

            //-------------------------------------------------------------------------------------------------------------------------
            else if (Called_FunctionName.IndexOf("USBEventWatcher") > -1)
            {
                // __InstanceOperationEvent covers creation, deletion and modification. WITHIN 1
                // makes WMI poll for them every second.
                USBEventWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM __InstanceOperationEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_USBControllerDevice'"));

                USBEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                USBEventWatcher.Start();
            }

            //-------------------------------------------------------------------------------------------------------------------------
            else if (Called_FunctionName.IndexOf("PowerEventWatcher") > -1)
            {
                // Win32_PowerManagementEvent is raised by WMI itself, so no WITHIN polling
                // interval is needed.
                PowerEventWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_PowerManagementEvent"));
                PowerEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                PowerEventWatcher.Start();
            }
        }

        /// <summary>
        /// Only one watcher is stopped per call because of the else-if chain. A name with no
        /// marker, or a watcher that is not running, leaves everything as it is.
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            if ((MethodName.IndexOf("MEG_Trident_X2_HMI") > -1) && (RegEvent_MEG_Trident_X2_HMI_Watcher != null))
            {
                RegEvent_MEG_Trident_X2_HMI_Watcher.Stop();
                RegEvent_MEG_Trident_X2_HMI_Watcher.Dispose();
                RegEvent_MEG_Trident_X2_HMI_Watcher = null;
            }

            //-------------------------------------------------------------------------------------------------------------------------
            else if ((MethodName.IndexOf("USBEventWatcher") > -1) && (USBEventWatcher != null))
            {
                USBEventWatcher.Stop();
                USBEventWatcher.Dispose();
                USBEventWatcher = null;
            }

            //-------------------------------------------------------------------------------------------------------------------------
            else if ((MethodName.IndexOf("PowerEventWatcher") > -1) && (PowerEventWatcher != null))
            {
                PowerEventWatcher.Stop();
                PowerEventWatcher.Dispose();
                PowerEventWatcher = null;
            }
        }

        public static string GetUSBPNPDeviceID(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            using (ManagementBaseObject Temp = (In_EventArrivedEventArgs.NewEvent["TargetInstance"] as ManagementBaseObject))
            {
                if (Temp["Dependent"] != null)
                {
                    string PNPDeviceID = Temp["Dependent"].ToString();
                    // Dependent is a WMI object path with doubled backslashes, such as
                    // ...DeviceID="USB\\VID_1234&PID_5678\\6&ABC&0&1". When "\\VID" is absent, the
                    // whole path text is returned unchanged.
                    int _Index = PNPDeviceID.IndexOf(@"\\VID");

                    if (_Index > -1)
                    {
                        // Removing through index + 2 drops the prefix and the two backslashes.
                        // Trimming the quotes then leaves "VID_1234&PID_5678\\6&ABC&0&1".
                        PNPDeviceID = PNPDeviceID.Remove(0, _Index + 2);    //Remove to VID
                        PNPDeviceID = PNPDeviceID.Trim(new char[] { '"' });

                        // The search starts at 9 to skip the "&" at index 8 after a four-digit
                        // VID. The next "&" lies in the instance part, so the text becomes
                        // "VID_1234&PID_5678\\6".
                        _Index = PNPDeviceID.IndexOf("&", 9);
                        if (_Index > -1)
                        {
                            PNPDeviceID = PNPDeviceID.Remove(_Index);       //Remvoe '6&5C3F7D6&0&1'
                        }

                        // The backslash found from index 9 ends the PID part, giving
                        // "VID_1234&PID_5678".
                        _Index = PNPDeviceID.IndexOf(@"\", 9);
                        if (_Index > -1)
                        {
                            PNPDeviceID = PNPDeviceID.Remove(_Index);       //Remvoe '\\6&5C3F7D6&0&1'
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
        /// Enum.TryParse accepts any numeric text, so an EventType with no member, such as 9,
        /// comes back as that raw number. Unknow is returned only when the text does not parse at
        /// all, for example a missing EventType.
        /// </summary>
        public static PowerEventType GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            PowerEventType _PowerEventType = PowerEventType.Unknow;

            using (ManagementBaseObject Temp = In_EventArrivedEventArgs.NewEvent)
            {
                // Convert.ToString(null) gives "", which does not parse. On that failure TryParse
                // sets the out value to 0, which is Unknow. A numeric text such as "4" parses to
                // EnteringSuspend.
                Enum.TryParse(Convert.ToString(Temp["EventType"]), true, out _PowerEventType);
            }

            return _PowerEventType;
        }

        /// <summary>
        /// The member numbers are the EventType codes that Win32_PowerManagementEvent reports, so
        /// parsing the number maps directly to a member.
        /// </summary>
        public enum PowerEventType
        {
            Unknow = 0,
            EnteringSuspend = 4,
            ResumeFromSuspend = 7,
            PowerStatusChange = 10,
            OEMEvent = 11,
            ResumeAutomatic = 18,
        }
    }
}
