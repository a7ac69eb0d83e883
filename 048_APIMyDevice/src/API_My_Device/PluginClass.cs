/*
 * Implements the host's IPlugin_SDK contract for a device-discovery component. The host passes in
 * platform info, the component ID and a feedback handler, and routes byte commands to C_Feedback.
 * Transfer_StructData must come before MainEntry, because MainEntry reads DataCenter.PlatformInfo
 * paths. MainEntry records whether the OS is ARM64 (C_WebPost reads this), starts C_Userbuy,
 * restores a saved device list, then subscribes to network-address changes and a WMI watch on the
 * device_list registry value, and starts an SSDP scan. Release encrypts the current list to a file
 * and sets PowerOff to 1, so the next MainEntry restores it. Scans from startup and from network
 * changes share one static lock, so they run one at a time.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using JalroTo;
using ixleRex;
using System;
using System.Diagnostics;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using C_Log = ixleRex.C_Log;

namespace API_My_Device
{
    public class PluginClass : IPlugin_SDK
    {
        #region Fields

        private const ushort IMAGE_FILE_MACHINE_UNKNOWN = 0;
        private const ushort IMAGE_FILE_MACHINE_AMD64 = 0x8664;
        private const ushort IMAGE_FILE_MACHINE_ARM64 = 0xAA64;

        /// <summary>
        /// IsWow64Process2 reports the native machine of the OS even when this process runs under
        /// emulation.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool IsWow64Process2(IntPtr hProcess, out ushort processMachine, out ushort nativeMachine);

        /// <summary>
        /// Passed to every GalreLio.ScanSSDP call.
        /// </summary>
        private string sRegPath = "SOFTWARE\\PELRAVEL\\PELRAVEL Center";
        /// <summary>
        /// Static, so SSDP scans from every instance run one at a time.
        /// </summary>
        private static object locker_networkchange = new object();
        public ManagementEventWatcher EventRegistryDataWatcher;

        #endregion

        #region APIs

        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        private static bool IsArm64()
        {
            ushort processMachine = IMAGE_FILE_MACHINE_UNKNOWN;
            ushort nativeMachine = IMAGE_FILE_MACHINE_UNKNOWN;

            // Obtain current process handle.
            var hCurrentProcess = Process.GetCurrentProcess().Handle;

            // Success => retVal = 1.
            // Failure => retVal = 0.
            var retVal = IsWow64Process2(hCurrentProcess, out processMachine, out nativeMachine);

            // A failed call throws; MainEntry catches it and treats the platform as not ARM64.
            if (retVal == false)
            {
                // Get error code.
                var errorCode = Marshal.GetLastWin32Error();

                // Show exception along with the error code.
                throw new System.ComponentModel.Win32Exception(errorCode);
            }

            // nativeMachine is compared, not processMachine, because processMachine is
            // IMAGE_FILE_MACHINE_UNKNOWN for a process that is not under WOW64. An x64 build
            // emulated on ARM64 hardware therefore still counts as ARM64.
            return (nativeMachine == IMAGE_FILE_MACHINE_ARM64);
        }

        public int MainEntry()
        {
            // Never changed, so a normal return is 1 even when later steps fail and only log.
            int retVal = 1;

            // Initialize logger
            try
            {
                // A failed init is ignored, and the Print calls below still run.
                C_Log.Init(DataCenter.PlatformInfo.Path_ProgramData, @"\\PELRAVEL Center\\MyDevice", "API_MyDevice");
            }
            catch
            {

            }

            C_Log.Print("===================API My Device===================");

            try
            {
                // Must be set before anything calls C_WebPost.Check_WebInfo, which picks its DLL
                // wrapper from this flag.
                DataCenter.isArm64 = IsArm64();
            }
            catch (Exception ex)
            {
                DataCenter.isArm64 = false;
                C_Log.Print("IsArm64 exception:" + ex.ToString());
            }

            if (DataCenter.isArm64)
            {
                C_Log.Print("It is ARM64 platform.");
            }
            else
            {
                C_Log.Print("It is x86 / x64 platform.");
            }

            // Initialize Get Device List
            try
            {
                C_Userbuy userbuy = new C_Userbuy();
                C_Log.Print("Userbuy init");
                userbuy.Init();

                // LightUp runs on its own thread and is not joined, so MainEntry continues at
                // once.
                Thread LightUpThread = new Thread(userbuy.LightUp);
                LightUpThread.Start();
                C_Log.Print("Userbuy LightUp");

                try
                {
                    int value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"\Component\My Device", "PowerOff");
                    // PowerOff == 1 means Release saved a list. It is cleared to 0 below even when
                    // the decrypted text is empty, so each saved list is restored at most once.
                    if (value == 1)
                    {
                        C_Log.Print("Read Device list");
                        string xmlstr = C_WriteTemp.DecryptFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\MyDevice\device_list.txt");
                        if (!string.IsNullOrEmpty(xmlstr))
                        {
                            C_Log.Print("Userbuy init start");
                            // This write happens before the registry watcher below is started, so
                            // the restore itself does not raise EventArrived.
                            JalroTo.C_Registry.RegistryWriteValue(RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\My Device\\", "device_list", xmlstr, RegistryView.Registry32);
                        }
                        CS_CommonAPI.C_Registry.SetKeyValue(@"\Component\My Device", "PowerOff", 0, RegistryValueKind.DWord);
                    }
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Init exception:" + ex.ToString());
            }

            try
            {
                // 監聽UpnP。
                NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;

                // WQL string literals treat backslash as an escape, so every separator in the key
                // path is doubled. For example, a root of SOFTWARE\X becomes SOFTWARE\\X here.
                WqlEventQuery query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + DataCenter.PlatformInfo.Path_Reg_Root.Replace("\\", "\\\\") + "\\\\Component\\\\My Device' AND ValueName='device_list'");
                EventRegistryDataWatcher = new ManagementEventWatcher(query);
                EventRegistryDataWatcher.EventArrived += EventRegistryDataWatcher_EventArrived;
                EventRegistryDataWatcher.Start();
            }
            catch (Exception ex)
            {
                C_Log.Print("Main Ex:" + ex.ToString());
            }
            C_Log.Print("Start Watch Reg");
            // The thread only queues a pool task and then ends; the scan itself runs on the pool
            // under locker_networkchange.
            Thread thread = new Thread(Get_SSDP);
            thread.Start();

            C_Log.Print(Environment.UserName);

            return retVal;
        }

        /// <summary>
        /// Network change -> Rescan SSDP.
        /// DeviceList should be changed, so update it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            // The handler returns at once. Scans run on pool tasks and queue on the lock, so
            // several quick address changes produce consecutive scans rather than overlapping
            // ones.
            Task.Factory.StartNew(() =>
            {
                lock (locker_networkchange)
                {
                    try
                    {
                        C_Log.Print("NetworkChange_NetworkAddressChanged");
                        GalreLio.ScanSSDP(sRegPath);
                        var number_of_device = GalreLio.device_list.Count;
                    }
                    catch (Exception ex)
                    {
                        // Failures go to the console, not to C_Log.
                        Console.WriteLine(ex.Message);
                    }
                }
            });
        }

        private void EventRegistryDataWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            C_Log.Print("EventRegistryDataWatcher_EventArrived");
            // Runs on the WMI callback thread, outside locker_networkchange.
            GalreLio.UpdateFromMyDevicePlace();
        }

        private void Get_SSDP()
        {
            Task.Factory.StartNew(() =>
            {
                lock (locker_networkchange)
                {
                    try
                    {
                        C_Log.Print("Get_SSDP");
                        GalreLio.ScanSSDP(sRegPath);
                        if (GalreLio.device_list.Count > 0)
                            C_Log.Print("Get_SSDP Done");
                        else
                            C_Log.Print("None Router Device");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            });
        }


        public void Release()
        {
            C_Log.Print("Release SDK");
            try
            {
                string xmlstr = JalroTo.C_Registry.GetKeyValue("My Device\\", "device_list");
                C_Log.Print("Device List:" + xmlstr);
                if (!string.IsNullOrEmpty(xmlstr))
                {
                    string tmpFile = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\MyDevice\device_list.txt";
                    // The file is written before the flag. If encryption throws, PowerOff is not
                    // set, and the next start skips the restore.
                    C_WriteTemp.EncryptFile(xmlstr, tmpFile);
                    CS_CommonAPI.C_Registry.SetKeyValue(@"\Component\My Device", "PowerOff", 1, RegistryValueKind.DWord);
                }
                // PowerOff is left unset when the list was empty, so the next start restores
                // nothing.
            }
            catch
            {

            }
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Request bytes are answered entirely by C_Feedback.DataResponse.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            return C_Feedback.DataResponse(SourceData);
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            // Stored for other code to call back to the host.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {

        }

        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            if (WTSSESSION != WTSSESSION_CHANGE.WTS_SESSION_LOGON)
            {

            }
        }

        public void DisplaySettingsChanged(System.Collections.Generic.List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }

        #endregion
    }
}
