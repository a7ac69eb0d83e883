/*
 * Keeps at most one WMI event watcher per kind of event and routes its notifications to a callback
 * the caller supplies. The kinds are power-management events and several HKEY_LOCAL_MACHINE
 * registry values. The kind is chosen by the callback's own method name: StartWatcher finds which
 * key string that name contains, stops any watcher of that kind, then builds the WQL query,
 * attaches the callback and starts the watcher. StopWatcher runs the same name test to stop,
 * dispose and clear the matching static field. GetPowerEventType turns a power event's EventType
 * into a PowerEvent value.
 */
using System;
using System.Management;

namespace UC_Mystic_Light
{
    public static class C_Watcher
    {
        private static string ClassName = "CWatcher";
        /// <summary>
        /// One watcher per event kind, and null means that kind is not running. StartWatcher and
        /// StopWatcher are the only code here that sets these fields.
        /// </summary>
        private static ManagementEventWatcher PowerEventWatcher = null, GameModeSettingEventWatcher = null,
            MAGDeviceChangedEventWatcher = null, Ti5_OLEDBTNEventWatcher = null, TridentX2EventWatcher = null
            , VisionXEventWatcher = null, MEG38_OLEDBTNEventWatcher = null, SIO5567D_BTNEventWatcher = null,
            Reg_ML_Keeper_CMD_Apply_EventWatcher = null;
        /// <summary>
        /// This has the same parameter list as EventArrivedEventHandler, so a method passed in as
        /// this delegate can be wrapped in that handler type when it is attached to a watcher.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        /// <summary>
        /// In_CallbackFun must be a non-null named method whose name contains one of the key
        /// strings tested below. If the name contains none of them, nothing is started. The tests
        /// run in a fixed order and the first substring hit wins, so a name that contains two keys
        /// gets the earlier kind. Each branch overwrites the kind's static field, so only the
        /// latest callback for a kind receives events.
        /// </summary>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // MethodInfo.ToString yields the return type, the name and the parameter types, e.g.
            // "Void PowerEventWatcher(System.Object, System.Management.EventArrivedEventArgs)". A
            // substring test on this text therefore finds the method name.
            String MethodName = Convert.ToString(In_CallbackFun.Method);
            // Stopping first means that a second start of the same kind disposes the earlier
            // watcher, rather than leaving it running with its old handler attached.
            StopWatcher(MethodName);
            if (MethodName.IndexOf("PowerEventWatcher") > -1)
            {
                // Subscribes to every Win32_PowerManagementEvent. A callback can pass the arrived
                // event to GetPowerEventType to learn which kind it was.
                PowerEventWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_PowerManagementEvent"));
                PowerEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                PowerEventWatcher.Start();
            }
            else if (MethodName.IndexOf("GameModeSettingEventWatcher") > -1)
            {
                // On Intel platforms the watched GameData key sits under a different component
                // folder than on other platforms. Only the KeyPath differs between the two
                // branches.
                if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Intel)
                {
                    // WQL treats a backslash as an escape inside string literals, so each
                    // separator in the key path is doubled before the path is placed in the query.
                    GameModeSettingEventWatcher = new ManagementEventWatcher(
                        new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" +
                        @"SOFTWARE\Wow6432Node\MSI\MSI Center\Component\Base Module\GameData".Replace(@"\", @"\\") + "' AND ValueName = 'Settings'")
                        );
                }
                else
                {
                    GameModeSettingEventWatcher = new ManagementEventWatcher(
                        new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" +
                        @"SOFTWARE\Wow6432Node\MSI\MSI Center\Component\Gaming Mode\GameData".Replace(@"\", @"\\") + "' AND ValueName = 'Settings'")
                        );
                }
                GameModeSettingEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                GameModeSettingEventWatcher.Start();
            }
            else if (MethodName.IndexOf("MAGDeviceChangedEventWatcher") > -1)
            {
                // Fires when the MAG_DeviceChanged value under the Mystic Light LED key changes.
                MAGDeviceChangedEventWatcher = new ManagementEventWatcher(
                    new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" +
                    @"SOFTWARE\Wow6432Node\MSI\MSI Center\Component\Mystic Light\LED".Replace(@"\", @"\\") + "' AND ValueName = 'MAG_DeviceChanged'")
                    );
                MAGDeviceChangedEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                MAGDeviceChangedEventWatcher.Start();
            }
            else if (MethodName.IndexOf("Ti5_OLEDBTNEventWatcher") > -1)
            {
                // Here the key path is written with its backslashes already doubled inside a
                // verbatim string, which gives the same WQL form as the Replace calls above. This
                // kind and the four after it all watch the Apply value, each under its own Gaming
                // Gear ...\MysticLightSync key.
                Ti5_OLEDBTNEventWatcher = new ManagementEventWatcher(
                    new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = 'SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync' AND ValueName = 'Apply'")
                    );
                Ti5_OLEDBTNEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                Ti5_OLEDBTNEventWatcher.Start();
            }
            else if (MethodName.IndexOf("TridentX2EventWatcher") > -1)
            {
                TridentX2EventWatcher = new ManagementEventWatcher(
                    new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = 'SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_HMI\\MysticLightSync' AND ValueName = 'Apply'")
                    );
                TridentX2EventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                TridentX2EventWatcher.Start();
            }
            else if (MethodName.IndexOf("VisionXEventWatcher") > -1)
            {
                VisionXEventWatcher = new ManagementEventWatcher(
                    new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = 'SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_VisionX\\MysticLightSync' AND ValueName = 'Apply'")
                    );
                VisionXEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                VisionXEventWatcher.Start();
            }
            else if (MethodName.IndexOf("MEG38_OLEDBTNEventWatcher") > -1)
            {
                MEG38_OLEDBTNEventWatcher = new ManagementEventWatcher(
                    new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = 'SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync' AND ValueName = 'Apply'")
                    );
                MEG38_OLEDBTNEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                MEG38_OLEDBTNEventWatcher.Start();
            }
            else if (MethodName.IndexOf("SIO5567D_BTNEventWatcher") > -1)
            {
                SIO5567D_BTNEventWatcher = new ManagementEventWatcher(
                    new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = 'SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\G Key Controller\\MysticLightSync' AND ValueName = 'Apply'")
                    );
                SIO5567D_BTNEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                SIO5567D_BTNEventWatcher.Start();
            }
            else if (MethodName.IndexOf("Reg_ML_Keeper_CMD_Apply_EventWatcher") > -1)
            {
                // The key path comes from DataCenter.Path_Reg_ML_LED, which includes Wow6432Node
                // only on a 64-bit OS, unlike the fixed paths above. On 64-bit it becomes
                // SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Mystic Light\\LED once the
                // backslashes are doubled.
                Reg_ML_Keeper_CMD_Apply_EventWatcher = new ManagementEventWatcher(
                    new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" +
                    (DataCenter.Path_Reg_ML_LED).Replace(@"\", @"\\") + "' AND ValueName = 'ML_Keeper_CMD_Apply'")
                    );
                Reg_ML_Keeper_CMD_Apply_EventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                Reg_ML_Keeper_CMD_Apply_EventWatcher.Start();
            }
        }
        /// <summary>
        /// Accepts the string that StartWatcher derives, or any string that contains a key.
        /// MethodName must not be null. Stop halts event delivery, Dispose releases the watcher,
        /// and the field is set to null so that a later start creates a fresh one. If the matching
        /// kind is not running, its branch is skipped and the later keys are tested. Because of the
        /// else-if chain, at most one watcher is stopped per call, and an unmatched name does
        /// nothing.
        /// </summary>
        public static void StopWatcher(String MethodName)
        {
            if (MethodName.IndexOf("PowerEventWatcher") > -1 && PowerEventWatcher != null)
            {
                PowerEventWatcher.Stop();
                PowerEventWatcher.Dispose();
                PowerEventWatcher = null;
            }
            else if (MethodName.IndexOf("GameModeSettingEventWatcher") > -1 && GameModeSettingEventWatcher != null)
            {
                GameModeSettingEventWatcher.Stop();
                GameModeSettingEventWatcher.Dispose();
                GameModeSettingEventWatcher = null;
            }
            else if (MethodName.IndexOf("MAGDeviceChangedEventWatcher") > -1 && MAGDeviceChangedEventWatcher != null)
            {
                MAGDeviceChangedEventWatcher.Stop();
                MAGDeviceChangedEventWatcher.Dispose();
                MAGDeviceChangedEventWatcher = null;
            }
            else if (MethodName.IndexOf("Ti5_OLEDBTNEventWatcher") > -1 && Ti5_OLEDBTNEventWatcher != null)
            {
                Ti5_OLEDBTNEventWatcher.Stop();
                Ti5_OLEDBTNEventWatcher.Dispose();
                Ti5_OLEDBTNEventWatcher = null;
            }
            else if (MethodName.IndexOf("TridentX2EventWatcher") > -1 && TridentX2EventWatcher != null)
            {
                TridentX2EventWatcher.Stop();
                TridentX2EventWatcher.Dispose();
                TridentX2EventWatcher = null;
            }
            else if (MethodName.IndexOf("VisionXEventWatcher") > -1 && VisionXEventWatcher != null)
            {
                VisionXEventWatcher.Stop();
                VisionXEventWatcher.Dispose();
                VisionXEventWatcher = null;
            }
            else if (MethodName.IndexOf("MEG38_OLEDBTNEventWatcher") > -1 && MEG38_OLEDBTNEventWatcher != null)
            {
                MEG38_OLEDBTNEventWatcher.Stop();
                MEG38_OLEDBTNEventWatcher.Dispose();
                MEG38_OLEDBTNEventWatcher = null;
            }
            else if (MethodName.IndexOf("SIO5567D_BTNEventWatcher") > -1 && SIO5567D_BTNEventWatcher != null)
            {
                SIO5567D_BTNEventWatcher.Stop();
                SIO5567D_BTNEventWatcher.Dispose();
                SIO5567D_BTNEventWatcher = null;
            }
            else if (MethodName.IndexOf("Reg_ML_Keeper_CMD_Apply_EventWatcher") > -1 && Reg_ML_Keeper_CMD_Apply_EventWatcher != null)
            {
                Reg_ML_Keeper_CMD_Apply_EventWatcher.Stop();
                Reg_ML_Keeper_CMD_Apply_EventWatcher.Dispose();
                Reg_ML_Keeper_CMD_Apply_EventWatcher = null;
            }
        }
        /// <summary>
        /// Reads EventType from the arrived WMI object, and Convert.ToString turns it into text
        /// such as "4". Enum.TryParse, ignoring case, maps numeric text to the PowerEvent with that
        /// underlying value, even when no member is named for it. TryParse writes its out value
        /// even on failure, leaving PowerEvent's default value there in place of Unknow.
        /// </summary>
        public static PowerEvent GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            PowerEvent _PowerEvent = PowerEvent.Unknow;
            // The using block disposes the event object once EventType has been read. The returned
            // enum holds no reference to that object.
            using (ManagementBaseObject obj = In_EventArrivedEventArgs.NewEvent)
            {
                Enum.TryParse(Convert.ToString(obj["EventType"]), true, out _PowerEvent);
            }
            return _PowerEvent;
        }
    }
}
