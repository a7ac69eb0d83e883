/*
 * Implements the host's IPlugin_SDK contract for a case component. The host calls MainEntry once;
 * it stops early on ARM64 or on an App-type platform, and otherwise starts Init on a background
 * task. Init scans HID hardware IDs, creates the shared C_Case and starts the DalbeNix service.
 * After that, Transfer_Command, USB_Event_Arrived, Power_Event_Arrived and SESSIONCHANGE re-scan
 * PlatformInfo.HIDInfo into USB_HardwareID, update presence flags and call ResumeCase to rebuild
 * the device connection. Most state is shared through the static DataCenter (bInit, bRelease,
 * isArm64, the C_Case instance, the MCU handle), plus this class's USB_HardwareID list and
 * timeRecord. Transfer_StructData has to supply PlatformInfo before MainEntry runs, because both
 * the platform check and Init read it.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace API_Case
{
    /// <summary>
    /// Both the host-facing entry points and the helper routines live in this one class. The
    /// handlers coordinate only through DataCenter flags, so the order in which they set and clear
    /// bInit, bRelease and the two USB presence flags is what decides whether a device
    /// re-initialisation happens.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        /// <summary>
        /// Set to true only by Power_Event_Arrived, after a resume that found a positive PID. The
        /// unlock branch of SESSIONCHANGE clears it after it has run, so an unlock re-runs
        /// ResumeCase only when such a resume came first.
        /// </summary>
        private bool bInitFormSuspend = false;
        /// <summary>
        /// These are the architecture codes that IsWow64Process2 reports; only the ARM64 value is
        /// compared in this class.
        /// </summary>
        const ushort IMAGE_FILE_MACHINE_UNKNOWN = 0;
        const ushort IMAGE_FILE_MACHINE_AMD64 = 0x8664;
        const ushort IMAGE_FILE_MACHINE_ARM64 = 0xAA64;

        /// <summary>
        /// SetLastError lets IsArm64 read the failure code through Marshal.GetLastWin32Error. The
        /// nativeMachine output gives the host machine's architecture, even when this process runs
        /// emulated.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern bool IsWow64Process2(
           IntPtr hProcess,
           out ushort processMachine,
           out ushort nativeMachine);

        #region Interface


        public void ComponentID(int ID)
        {
            // Keeps the host-assigned ID in DataCenter so the rest of the component can read it.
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

        /// <summary>
        /// Tests the native machine rather than the process architecture, so an x86 or x64 build
        /// running under emulation on ARM64 still returns true. When the API call fails it throws a
        /// Win32Exception carrying the last Win32 error, and MainEntry catches it.
        /// </summary>
        private static bool IsArm64()
        {
            if (!IsWow64Process2(Process.GetCurrentProcess().Handle, out ushort processMachine, out ushort nativeMachine))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            return nativeMachine == IMAGE_FILE_MACHINE_ARM64;
        }

        /// <summary>
        /// Returns 0 when it stops early (ARM64 or App platform) and 1 once Init has been queued.
        /// It returns before Init finishes, so callers can't assume the C_Case exists when it
        /// returns.
        /// </summary>
        public int MainEntry()
        {
            // Any exception, including a failure to bind the kernel function, is logged and
            // treated as not ARM64, so the plug-in goes on as on x86/x64.
            try
            {
                DataCenter.isArm64 = IsArm64();
            }
            catch (Exception ex)
            {
                DataCenter.isArm64 = false;
                DataCenter.Print("IsArm64 exception:" + ex.ToString());
            }
            // On ARM64 nothing gets initialised, and the other entry points that check isArm64
            // return early from then on.
            if (DataCenter.isArm64)
            {
                DataCenter.Print("It is ARM64 platform and return.");
                return 0;
            }

            DataCenter.Print("It is x86 / x64 platform.");


            // On an App-type platform the component is marked unsupported, so Release later skips
            // its teardown, and any devices an existing C_Case holds are closed. The null checks
            // are needed because _C_Case is created only in Init or later handlers.
            if (CS_CommonAPI.DataCenter.PlatformInfo != null && CS_CommonAPI.DataCenter.PlatformInfo.PlatformType == Enum_Platform.App)
            {
                DataCenter.bSupportPlatform = false;

                if(DataCenter._C_Case != null && DataCenter._C_Case.device_EAC8 != null)
                {
                    DataCenter._C_Case.device_EAC8.CloseDevice();
                }

                if (DataCenter._C_Case !=null && DataCenter._C_Case.device_7G15 != null)
                {
                    DataCenter._C_Case.device_7G15.CloseDevice();
                }

                DataCenter.Print("Not support this platform.");
                return 0;
            }
            // This flag is what lets Release run its full teardown.
            DataCenter.bSupportPlatform = true;

            DataCenter.Print("=================== Init() ========================");

            int result = 1;
            // Fire-and-forget: MainEntry never observes exceptions thrown inside Init.
            Task.Run(() => Init());
            return result;
        }

        /// <summary>
        /// Scratch list shared by Init, the USB-change command, the resume handler and the unlock
        /// handler. Each of them clears and refills it from PlatformInfo.HIDInfo with only the IDs
        /// that contain "HID\". Device checks match by substring, so "PID_EAC8" matches any ID that
        /// contains it.
        /// </summary>
        List<string> USB_HardwareID = new List<string>();
        List<string> SupportHWMonitor_USB = new List<string>()
        {
            "PID_6A04", "PID_6A05", "PID_EDFC", "PID_3474", "PID_B130", "PID_7E49", "PID_56D4"
        };
        /// <summary>
        /// Runs on a thread-pool task started by MainEntry. It resets the service's IsRunning
        /// value, rescans HID IDs to set the presence flags, creates a fresh C_Case and starts the
        /// service if it is stopped. It reads DataCenter.PlatformInfo without a null check, so
        /// Transfer_StructData must have run first.
        /// </summary>
        public void Init()
        {
            DataCenter.Print("Task run Init");

            // Clears IsRunning first, under Path_Reg_Root\Component\Case\Service in the 32-bit
            // registry view. It becomes 1 further down only when both case devices are found.
            RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Case\Service", "IsRunning", 0, RegistryValueKind.DWord, RegistryView.Registry32);

            USB_HardwareID.Clear();

            // Keeps only entries whose HardwareID contains "HID\", in their original order.
            foreach (Struct_DriverInfo Tmp in DataCenter.PlatformInfo.HIDInfo)
            {
                if (Tmp.HardwareID.Contains(@"HID\"))
                {
                    USB_HardwareID.Add(Tmp.HardwareID);
                }
            }

            // When the IsDebug value read through C_Registry is 1, every collected ID is logged
            // between separator lines.
            if (C_Registry.GetKeyIntValue("Component\\Case", "IsDebug") == 1)
            {
                DataCenter.Print("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                for (int i = 0; i < USB_HardwareID.Count; i++)
                {
                    DataCenter.Print("Current USB ID : " + USB_HardwareID[i]);
                }
                DataCenter.Print("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");

            }

            // With an empty list all detection is skipped, and CurrentEventType and the device
            // flags keep whatever values they had.
            if (USB_HardwareID.Count > 0)
            {
                if (USB_HardwareID.FindIndex(x => x.Contains("PID_A1AB")) > -1)
                {
                    DataCenter.bTOUCHUSBDevice = true;
                    DataCenter.Print(">> Found USB PID_A1AB");
                }

                if (USB_HardwareID.FindIndex(x => x.Contains("PID_EAC8")) > -1)
                {
                    DataCenter.bOFanUSBDevice = true;
                    DataCenter.Print(">> Found USB PID_EAC8");
                }

                // The case counts as connected only when both PID_A1AB and PID_EAC8 are present.
                // For example, with only PID_EAC8 in the list on a first run, bOFanUSBDevice
                // becomes true but bTOUCHUSBDevice stays false, so the state is USBDisconnected
                // and IsRunning stays 0.
                if (DataCenter.bTOUCHUSBDevice == true && DataCenter.bOFanUSBDevice == true)
                {
                    DataCenter.CurrentEventType = USBEventType.USBConnected;
                    RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Case\Service", "IsRunning", 1, RegistryValueKind.DWord, RegistryView.Registry32);
                    DataCenter.Print("Set IsRunning key value = 1");
                }
                else
                {
                    DataCenter.CurrentEventType = USBEventType.USBDisconnected;
                    DataCenter.Print("Set IsRunning key value = 0");
                }

                DataCenter.Print("CurrentEventType : " + DataCenter.CurrentEventType.ToString());

                //-------------------------------------------------------------------------------

                if (USB_HardwareID.FindIndex(x => x.Contains("PID_E749")) > -1)
                {
                    // Only the first PSU match, checked in the order E749, 56D4, C9EB, is logged.
                    // Here a miss never sets bPSU_Exist back to false; the USB-change command does
                    // that.
                    DataCenter.bPSU_Exist = true;
                    DataCenter.Print(">> Found PSU PID_E749 (1000W)");
                }
                else if (USB_HardwareID.FindIndex(x => x.Contains("PID_56D4")) > -1)
                {
                    DataCenter.bPSU_Exist = true;
                    DataCenter.Print(">> Found PSU PID_56D4 (1300W)");
                }
                else if (USB_HardwareID.FindIndex(x => x.Contains("PID_C9EB")) > -1)
                {
                    DataCenter.bPSU_Exist = true;
                    DataCenter.Print(">> Found PSU PID_C9EB (1600W)");
                }

                //------------

                if (USB_HardwareID.FindIndex(x => x.Contains("PID_6A04")) > -1)
                {
                    // Coreliquid IDs are tried in a fixed order (6A04, 6A05, 3474, EDFC, B130), so
                    // only the first match is logged. As with the PSU, a miss leaves
                    // bCoreliquid_Exist unchanged here.
                    DataCenter.bCoreliquid_Exist = true;
                    DataCenter.Print(">> Found Coreliquid PID_6A04 (S280)");
                }
                else if (USB_HardwareID.FindIndex(x => x.Contains("PID_6A05")) > -1)
                {
                    DataCenter.bCoreliquid_Exist = true;
                    DataCenter.Print(">> Found Coreliquid PID_6A05 (S360)");
                }
                else if (USB_HardwareID.FindIndex(x => x.Contains("PID_3474")) > -1)
                {
                    DataCenter.bCoreliquid_Exist = true;
                    DataCenter.Print(">> Found Coreliquid PID_3474 (D240)");
                }
                else if (USB_HardwareID.FindIndex(x => x.Contains("PID_EDFC")) > -1)
                {
                    DataCenter.bCoreliquid_Exist = true;
                    DataCenter.Print(">> Found Coreliquid PID_EDFC (D360)");
                }
                else if (USB_HardwareID.FindIndex(x => x.Contains("PID_B130")) > -1)
                {
                    DataCenter.bCoreliquid_Exist = true;
                    DataCenter.Print(">> Found Coreliquid PID_B130 (K240 of K360)");
                }
            }


            // A new C_Case replaces any earlier instance, and bRelease false re-enables the event
            // handlers that check it. Both presence flags are then cleared, so USB_Event_Arrived
            // must see both PIDs again before it acts.
            DataCenter.bRelease = false;
            DataCenter._C_Case = new C_Case();
            DataCenter.bOFanUSBDevice = false;
            DataCenter.bTOUCHUSBDevice = false;

            try
            {
                // Starts the service only when it is Stopped or StopPending, then waits up to 1000
                // seconds for Running. A timeout, a missing service or a start failure is caught
                // and logged, so Init still finishes normally.
                ServiceController myServC = new ServiceController("DalbeNix");
                if (myServC.Status == ServiceControllerStatus.Stopped || myServC.Status == ServiceControllerStatus.StopPending)
                {
                    myServC.Start();
                    DataCenter.Print("Case service start().");
                    myServC.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(1000));
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("PluginClass service Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Release from the plug-in SDK
        /// </summary>
        /// <returns></returns>
        public void Release()
        {
            // Nothing was set up on ARM64, so there is nothing to release.
            if (DataCenter.isArm64)
            {
                return;
            }

            // When MainEntry marked the platform unsupported, Release returns without touching
            // bRelease, so the flag keeps its earlier value.
            if(!DataCenter.bSupportPlatform)
            {
                return;
            }

            // Clears the run flag for the monitor code that polls it. Joining the current thread
            // with a 500 ms timeout blocks this thread for that long before the engine and monitor
            // references are dropped.
            DataCenter.bIsMonitorRun = false;
            Thread.CurrentThread.Join(500);

            DataCenter.VGA_Engine = null;
            DataCenter.monitor = null;

            // Only device_EAC8 is closed here. device_7G15 is closed by ResumeCase and by
            // MainEntry.
            if (DataCenter._C_Case !=null && DataCenter._C_Case.device_EAC8 != null)
            {
                DataCenter._C_Case.device_EAC8.CloseDevice();
            }

            try
            {
                // The MCU handle is closed through Define_Dll and then zeroed, so later
                // ReleaseMutex paths that test for IntPtr.Zero skip it. Errors here are ignored.
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.CloseHandle(DataCenter.IntPtr_MCU);
                    DataCenter.IntPtr_MCU = IntPtr.Zero;
                }
            }
            catch { }

            // Stops the service unless it is already stopped or stopping, and waits up to 1000
            // seconds. This block has no catch, so bRelease becomes true only after the stop has
            // been requested and waited for.
            ServiceController myServC = new ServiceController("DalbeNix");
            if (myServC.Status != ServiceControllerStatus.Stopped && myServC.Status != ServiceControllerStatus.StopPending)
            {
                myServC.Stop();
                myServC.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(1000));
            }

            // With bRelease true, USB_Event_Arrived, Power_Event_Arrived and SESSIONCHANGE ignore
            // events until Init or the Resume command sets it back to false.
            DataCenter.bRelease = true;
            DataCenter.Print("Release Case finish.");
        }

        /// <summary>
        /// Pass the structural data from project to the plug-in SDK
        /// </summary>
        /// <param name="PlatformInfo"></param>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stores nothing once ARM64 has been detected.
            if (DataCenter.isArm64)
            {
                return;
            }

            // MainEntry, Init and every rescan read HIDInfo and Path_Reg_Root from this stored
            // value.
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Debounce timestamp shared by the resume and unlock handlers. Its fixed past start value
        /// makes the first comparison give a span far above 5 seconds, so the first event is always
        /// handled.
        /// </summary>
        private DateTime timeRecord = new DateTime(2022, 1, 1, 0, 0, 1);

        /// <summary>
        /// Pass the command to plugin SDK and return the information to project
        /// </summary>
        /// <param name="SourceData">From SN / Other commponent. </param>
        /// <returns>To SN / Other commponent.</returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // On ARM64 every command gets the UTF-8 reply "1".
            if(DataCenter.isArm64)
            {
                return System.Text.Encoding.UTF8.GetBytes("1");
            }

            // The whole payload is decoded as UTF-8 and split on commas; the text commands examine
            // only the first field. The branches are tested in order and the first match wins, so
            // the text checks run before the two binary command comparisons.
            string[] SourceDataString = System.Text.Encoding.UTF8.GetString(SourceData).Split(',');
            if (SourceDataString.Length > 0)
            {
                // "Update" must match the first field exactly. It runs Release and replies 0x02 if
                // bRelease is still false. Otherwise control falls through to
                // C_Feedback.DataResponse at the end of the method.
                if (SourceDataString[0].Equals("Update"))
                {
                    DataCenter.Print("Return Transfer_Command : " + SourceDataString[0]);
                    Release();
                    if (!DataCenter.bRelease)
                    {
                        return new byte[] { 0x02 }; // Can't release Resource. 
                    }
                }
                else if (SourceDataString[0].Equals("Resume"))
                {
                    // "Resume" builds a new C_Case and sets bInit before ResumeCase, so the USB
                    // and session handlers treat the case as initialised. The reply comes from
                    // C_Feedback.DataResponse.
                    DataCenter.Print("Return Transfer_Command : " + SourceDataString[0]);
                    DataCenter.bRelease = false;
                    DataCenter._C_Case = new C_Case();
                    DataCenter.bInit = true;
                    ResumeCase();
                }
                else if (SourceDataString[0].IndexOf("GetLCDInfo") >= 0)
                {
                    // Matches by substring, so any first field containing "GetLCDInfo" qualifies.
                    // The service's Input value receives the literal "GetLCDInfo", not the field.
                    // RegistryWriteValue swallows its own errors, so this catch only sees
                    // exceptions raised while building the arguments, and the reply is "1" either
                    // way.
                    DataCenter.Print("Return Transfer_Command : " + SourceDataString[0]);

                    try
                    {
                        RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Case\Service", "Input", "GetLCDInfo", RegistryValueKind.String, RegistryView.Registry32);
                    }
                    catch (Exception exception)
                    {
                        DataCenter.Print($"Set to service input failed! {exception.ToString()}");
                    }

                    return System.Text.Encoding.UTF8.GetBytes("1");
                }

                else if (SourceDataString[0].IndexOf("TempUint_") >= 0)
                {
                    // The whole first field is forwarded to the service's Input value. For
                    // example, "TempUint_1,abc" writes "TempUint_1" and drops everything after the
                    // comma. Each of these commands overwrites the same Input value, so only the
                    // latest one remains for the service to read.
                    DataCenter.Print("Return Transfer_Command : " + SourceDataString[0]);
                    try
                    {
                        DataCenter.Print("Set Temperature Uint");
                        RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Case\Service", "Input", SourceDataString[0], RegistryValueKind.String, RegistryView.Registry32);
                    }
                    catch (Exception exception)
                    {
                        DataCenter.Print($"Set to service input failed! {exception.ToString()}");
                    }

                    return System.Text.Encoding.UTF8.GetBytes("1");
                }
                else if (SourceDataString[0].IndexOf("ClockType_") >= 0)
                {
                    // Same forwarding as TempUint_: the first field containing "ClockType_" goes
                    // to Input, and the reply is "1".
                    DataCenter.Print("Return Transfer_Command : " + SourceDataString[0]);
                    try
                    {
                        DataCenter.Print("Set Clock type");
                        RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Case\Service", "Input", SourceDataString[0], RegistryValueKind.String, RegistryView.Registry32);
                    }
                    catch (Exception exception)
                    {
                        DataCenter.Print($"Set to service input failed! {exception.ToString()}");
                    }

                    return System.Text.Encoding.UTF8.GetBytes("1");
                }
                else if (SourceDataString[0].IndexOf("WeatherData_") >= 0)
                {
                    // Same forwarding for fields containing "WeatherData_".
                    DataCenter.Print("Return Transfer_Command : " + SourceDataString[0]);
                    try
                    {
                        DataCenter.Print("Update the weather info.");
                        RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Case\Service", "Input", SourceDataString[0], RegistryValueKind.String, RegistryView.Registry32);
                    }
                    catch (Exception exception)
                    {
                        DataCenter.Print($"Set to service input failed! {exception.ToString()}");
                    }

                    return System.Text.Encoding.UTF8.GetBytes("1");
                }
                else if (SourceDataString[0].IndexOf("VideoScreen_") >= 0)
                {
                    // Same forwarding for fields containing "VideoScreen_".
                    DataCenter.Print("Return Transfer_Command : " + SourceDataString[0]);
                    try
                    {
                        DataCenter.Print("Set Screen Save.");
                        RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Case\Service", "Input", SourceDataString[0], RegistryValueKind.String, RegistryView.Registry32);
                    }
                    catch (Exception exception)
                    {
                        DataCenter.Print($"Set to service input failed! {exception.ToString()}");
                    }

                    return System.Text.Encoding.UTF8.GetBytes("1");
                }

                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange) == 0)
                {
                    // This path is taken when CompareBytes returns 0 for the whole payload against
                    // CMD_USB_DeviceChange. It recomputes every device flag from the current
                    // HIDInfo and changes the case connection only when presence differs from the
                    // current C_Case state.
                    DataCenter.Print("******** USB Device Cheange Event ********");

                    // The list and both case flags are reset before the rescan, so the result
                    // depends only on the current HIDInfo and not on earlier events.
                    USB_HardwareID.Clear();
                    DataCenter.bTOUCHUSBDevice = false;
                    DataCenter.bOFanUSBDevice = false;
                    foreach (Struct_DriverInfo Tmp in DataCenter.PlatformInfo.HIDInfo)
                    {
                        if (Tmp.HardwareID.Contains(@"HID\"))
                        {
                            USB_HardwareID.Add(Tmp.HardwareID);
                        }
                    }

                    if (C_Registry.GetKeyIntValue("Component\\Case", "IsDebug") == 1)
                    {
                        DataCenter.Print("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                        for (int i = 0; i < USB_HardwareID.Count; i++)
                        {
                            DataCenter.Print("Current USB ID : " + USB_HardwareID[i]);
                        }
                        DataCenter.Print("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");

                    }


                    // True only when both PID_A1AB and PID_EAC8 are present.
                    bool IsFoundUSB = false;
                    if(USB_HardwareID.FindIndex(x => x.Contains("PID_A1AB")) > -1)
                    {
                        DataCenter.bTOUCHUSBDevice = true;
                    }
                    else
                    {
                        DataCenter.bTOUCHUSBDevice = false;
                    }

                    if (USB_HardwareID.FindIndex(x => x.Contains("PID_EAC8")) > -1)
                    {
                        DataCenter.bOFanUSBDevice = true;
                    }
                    else
                    {
                        DataCenter.bOFanUSBDevice = false;
                    }

                    if (DataCenter.bTOUCHUSBDevice && DataCenter.bOFanUSBDevice)
                    {
                        DataCenter.Print(">> Have Case");
                        IsFoundUSB = true;
                    }
                    else
                    {
                        IsFoundUSB = false;
                    }

                    // Unlike Init, this path sets bPSU_Exist back to false when no listed PSU ID
                    // is present.
                    if (USB_HardwareID.FindIndex(x => x.Contains("PID_E749")) > -1)
                    {
                        DataCenter.bPSU_Exist = true;
                        DataCenter.Print(">> Have PSU PID_E749 (1000W)");
                    }
                    else if (USB_HardwareID.FindIndex(x => x.Contains("PID_56D4")) > -1)
                    {
                        DataCenter.bPSU_Exist = true;
                        DataCenter.Print(">> Have PSU PID_56D4 (1300W)");
                    }
                    else if (USB_HardwareID.FindIndex(x => x.Contains("PID_C9EB")) > -1)
                    {
                        DataCenter.bPSU_Exist = true;
                        DataCenter.Print(">> Have PSU PID_C9EB (1600W)");
                    }
                    else
                    {
                        DataCenter.bPSU_Exist = false;
                    }

                    //--------------------------------------------------------------

                    if (USB_HardwareID.FindIndex(x => x.Contains("PID_6A04")) > -1) // Coreliquid S280
                    {
                        DataCenter.bCoreliquid_Exist = true;
                        DataCenter.Print(">> Have Coreliquid PID_6A04 (S280)");
                    }
                    else if (USB_HardwareID.FindIndex(x => x.Contains("PID_6A05")) > -1) // Coreliquid S360
                    {
                        DataCenter.bCoreliquid_Exist = true;
                        DataCenter.Print(">> Have Coreliquid PID_6A05 (S360)");
                    }
                    else if (USB_HardwareID.FindIndex(x => x.Contains("PID_3474")) > -1) // Coreliquid D240
                    {
                        DataCenter.bCoreliquid_Exist = true;
                        DataCenter.Print(">> Have Coreliquid PID_3474 (D240)");
                    }
                    else if (USB_HardwareID.FindIndex(x => x.Contains("PID_EDFC")) > -1) // Coreliquid D360
                    {
                        DataCenter.bCoreliquid_Exist = true;
                        DataCenter.Print(">> Have Coreliquid PID_EDFC (D360)");
                    }
                    else if (USB_HardwareID.FindIndex(x => x.Contains("PID_B130")) > -1) // Coreliquid K240 / K360
                    {
                        DataCenter.bCoreliquid_Exist = true;
                        DataCenter.Print(">> Have Coreliquid PID_B130 (K240 of K360)");
                    }
                    else
                    {
                        DataCenter.bCoreliquid_Exist = false;
                    }


                    // Acts only when device presence disagrees with whether the current C_Case
                    // reports init. For example, if init is true and PID_EAC8 has gone from the
                    // list, IsFoundUSB is false, the values differ, and the disconnect branch
                    // runs. If both values are already equal, nothing here changes.
                    if (IsFoundUSB != (DataCenter._C_Case != null && DataCenter._C_Case.init))
                    {
                        DataCenter.Print("Change Case USB Device");
                        if (IsFoundUSB)
                        {
                            DataCenter.CurrentEventType = USBEventType.USBConnected;
                            // An existing C_Case with a monitor thread is re-initialised in place;
                            // otherwise a new C_Case is built. Afterwards IsConnected is set to 1
                            // and IsRunning to 1 through C_Registry.
                            DataCenter.bInit = true;

                            //Check Event
                            if (DataCenter._C_Case != null && DataCenter._C_Case.Thread_Monitor != null)
                            {
                                DataCenter.Print("Initialization Case");
                                DataCenter._C_Case.Initialization();
                            }
                            else
                            {
                                DataCenter.Print("New Case");
                                DataCenter.bRelease = false;
                                DataCenter._C_Case = new C_Case();
                            }
                            C_Registry.SetKeyValue("Component\\Case", "IsConnected", 1, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Case\\Service", "IsRunning", 1, RegistryValueKind.DWord);
                            DataCenter.Print("Lanuch Case service");
                        }
                        else
                        {
                            // init is set to false before device_EAC8 is closed, so the next
                            // comparison sees the case as uninitialised. IsConnected is set to 99
                            // and IsRunning to 0.
                            DataCenter.CurrentEventType = USBEventType.USBDisconnected;
                            if (DataCenter._C_Case != null && DataCenter._C_Case.device_EAC8 != null)
                            {
                                DataCenter._C_Case.init = false;
                                DataCenter._C_Case.device_EAC8.CloseDevice();
                                DataCenter.Print("Close control.");
                            }
                            DataCenter.bInit = false;
                            C_Registry.SetKeyValue("Component\\Case", "IsConnected", 99, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue("Component\\Case\\Service", "IsRunning", 0, RegistryValueKind.DWord);
                            DataCenter.Print("Stop Case service.");
                        }
                    }
                    // Whenever bInit is false afterwards (after a disconnect, or when nothing
                    // changed while uninitialised), the C_Case hardware list is refreshed.
                    if (!DataCenter.bInit && DataCenter._C_Case != null)
                    {
                        DataCenter.Print("Update HW list");
                        DataCenter._C_Case.UpdateHWList();
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Service_Monitor, 0, 8) == 0)
                {
                    // Only the first 8 bytes are compared with CMD_Service_Monitor. The rest of
                    // the payload is decoded as UTF-8 text and split on semicolons.
                    string[] arrInfo = System.Text.Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8).Split(';');

                    if (arrInfo != null)
                    {
                        if (DataCenter._C_Case != null)
                        {
                            try
                            {
                                // Fields are taken by position: inlet, outlet, sensor 1 and sensor
                                // 2 temperatures, then speed and duty pairs for Fan1 to Fan4. For
                                // example, "30;35;40;41;1200;50" sets the four temperatures, then
                                // Fan1 speed 1200 and duty 50, and leaves Fan2 to Fan4 unchanged.
                                // A non-numeric field throws at that field; the assignments before
                                // it are kept and the error is logged.
                                if (arrInfo.Length > 0)
                                { DataCenter._C_Case.device_EAC8.FanControl.Temperature_Inlet = Convert.ToInt32(arrInfo[0]); }
                                if (arrInfo.Length > 1)
                                { DataCenter._C_Case.device_EAC8.FanControl.Temperature_Outlet = Convert.ToInt32(arrInfo[1]); }
                                if (arrInfo.Length > 2)
                                { DataCenter._C_Case.device_EAC8.FanControl.Temperature_Sensor_1 = Convert.ToInt32(arrInfo[2]); }
                                if (arrInfo.Length > 3)
                                { DataCenter._C_Case.device_EAC8.FanControl.Temperature_Sensor_2 = Convert.ToInt32(arrInfo[3]); }
                                if (arrInfo.Length > 4)
                                { DataCenter._C_Case.device_EAC8.FanControl.Fan1.Speed = Convert.ToInt32(arrInfo[4]); }
                                if (arrInfo.Length > 5)
                                { DataCenter._C_Case.device_EAC8.FanControl.Fan1.Duty = Convert.ToInt32(arrInfo[5]); }
                                if (arrInfo.Length > 6)
                                { DataCenter._C_Case.device_EAC8.FanControl.Fan2.Speed = Convert.ToInt32(arrInfo[6]); }
                                if (arrInfo.Length > 7)
                                { DataCenter._C_Case.device_EAC8.FanControl.Fan2.Duty = Convert.ToInt32(arrInfo[7]); }
                                if (arrInfo.Length > 8)
                                { DataCenter._C_Case.device_EAC8.FanControl.Fan3.Speed = Convert.ToInt32(arrInfo[8]); }
                                if (arrInfo.Length > 9)
                                { DataCenter._C_Case.device_EAC8.FanControl.Fan3.Duty = Convert.ToInt32(arrInfo[9]); }
                                if (arrInfo.Length > 10)
                                { DataCenter._C_Case.device_EAC8.FanControl.Fan4.Speed = Convert.ToInt32(arrInfo[10]); }
                                if (arrInfo.Length > 11)
                                { DataCenter._C_Case.device_EAC8.FanControl.Fan4.Duty = Convert.ToInt32(arrInfo[11]); }
                            }
                            catch(Exception exception)
                            {
                                DataCenter.Print($"Get service monitor failed! {exception.ToString()}");
                            }
                        }
                    }
                    else
                    {
                        DataCenter.Print($"Get service monitor is null.");
                    }

                    // Replies "1" whether or not any value was applied.
                    return System.Text.Encoding.UTF8.GetBytes("1");
                }
            }

            // Anything not answered above goes to C_Feedback.DataResponse: a successful Update,
            // Resume, and every unrecognised command.
            return C_Feedback.DataResponse(SourceData);
        }


        /// <summary>
        /// Set the feedback handler
        /// </summary>
        /// <param name="FeedBackHandler">The feedback handler</param>
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            // Stores the host's callback in DataCenter so other parts of the component can send
            // data back.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        /// <summary>
        /// Get hareware event by parameter (EventType, DeviceID)
        /// </summary>
        /// <param name="EventType">The event type that hardware event used</param>
        /// <param name="DeviceID">The event that hardware event used</param>
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
            // ARM64 ignores hardware events.
            if (DataCenter.isArm64)
            {
                return;
            }

            // Events are ignored after Release, until Init or the Resume command clears bRelease.
            if (!DataCenter.bRelease)
            {
                try
                {
                    // The flags build up across separate events. One event for PID_A1AB and a
                    // later one for PID_EAC8 together satisfy the check below, while an unrelated
                    // device ID changes neither flag.
                    if (DeviceID.Contains("PID_A1AB"))
                    {
                        DataCenter.bTOUCHUSBDevice = true;
                    }
                    if (DeviceID.Contains("PID_EAC8"))
                    {
                        DataCenter.bOFanUSBDevice = true;
                    }

                    if (DataCenter.bTOUCHUSBDevice == true && DataCenter.bOFanUSBDevice == true)
                    {
                        // string.Concat on the enum writes its name to the log.
                        DataCenter.Print(string.Concat(EventType));

                        // When the event type differs from the last recorded one, bInit is cleared
                        // to force a re-initialisation. For example, if bInit is true with
                        // USBConnected recorded and the pair completes with USBDisconnected, the
                        // record becomes USBDisconnected and ResumeCase runs.
                        if (DataCenter.CurrentEventType != EventType)
                        {
                            DataCenter.bInit = false;
                        }

                        if (!DataCenter.bInit)
                        {
                            DataCenter.CurrentEventType = EventType;
                            DataCenter.bInit = true;
                            ResumeCase();
                        }
                        // Both flags are cleared after handling, so the next trigger again needs
                        // both PIDs.
                        DataCenter.bTOUCHUSBDevice = false;
                        DataCenter.bOFanUSBDevice = false;
                    }

                    // While still uninitialised, the hardware list is refreshed. This dereferences
                    // _C_Case, and an exception from it goes to the catch below.
                    if (!DataCenter.bInit)
                    {
                        DataCenter._C_Case.UpdateHWList();
                    }
                }
                catch
                {
                    // On any failure, the mutex at IntPtr_MCU is released if that handle is set,
                    // and errors from the release are ignored.
                    try
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                    }
                    catch { }
                }

            }
        }

        /// <summary>
        /// Get power event by parameter (EventType)
        /// </summary>
        /// <param name="EventType">The event type that power event used</param>
        public void Power_Event_Arrived(CS_CommonAPI.PowerEventType EventType)
        {
            // ARM64 ignores power events.
            if (DataCenter.isArm64)
            {
                return;
            }

            DataCenter.Print("Power_Event_Arrived start");
            // Power events are ignored after Release.
            if (!DataCenter.bRelease)
            {
                DataCenter.Print("===== " + EventType.ToString() + " =====");
                if (EventType == PowerEventType.ResumeAutomatic || EventType == PowerEventType.ResumeSuspend)
                {
                    // Debounce on timeRecord. For example, a resume handled at 10:00:00 followed
                    // by another at 10:00:03 gives a 3-second span, under the 5-second limit, so
                    // the second is skipped. A zero or negative span, such as after the clock
                    // moves backwards, is not skipped.
                    TimeSpan timeSpan = DateTime.Now - timeRecord;
                    TimeSpan timeSpanRestriction = new TimeSpan(0, 0, 5);
                    if (timeSpan < timeSpanRestriction && timeSpan.Ticks > 0)
                    {
                        DataCenter.Print("Already initialized at" + timeRecord.ToString());
                        return;
                    }

                    timeRecord = DateTime.Now;
                    DataCenter.Print("Start to Init. Update time record");

                    // bResume guards re-entry. It becomes true before the work and returns to
                    // false only after a resume with a positive PID, or on Suspend. A resume where
                    // PID is 0 or less therefore leaves it true, and later resumes skip this block
                    // until a Suspend clears it.
                    if (DataCenter.bResume == false)
                    {
                        DataCenter.bResume = true;
                        DataCenter.bInit = false;

                        DataCenter.Print("Resume");
                        // The PID returned by IsEAC8Connected is logged in hex, and only a
                        // positive value continues.
                        int PID = IxriNex.PELRAVEL_EAC8Led.IsEAC8Connected();
                        DataCenter.Print("PID = 0x" + PID.ToString("X"));
                        if (PID > 0)
                        {
                            DataCenter.Print("bInit");
                            // bInit is set before ResumeCase so other handlers treat the case as
                            // initialised while it runs.
                            DataCenter.bInit = true;

                            ResumeCase();
                            DataCenter.bResume = false;

                            // Marks that the next session unlock should run ResumeCase again.
                            bInitFormSuspend = true;

                            DataCenter.Print("After ResumeCase 0.");

                            // This rescan does not clear the two case flags first, so a flag left
                            // true by an earlier handler stays true.
                            USB_HardwareID.Clear();

                            foreach (Struct_DriverInfo Tmp in DataCenter.PlatformInfo.HIDInfo)
                            {
                                if (Tmp.HardwareID.Contains(@"HID\"))
                                {
                                    USB_HardwareID.Add(Tmp.HardwareID);
                                }
                            }

                            if (USB_HardwareID.Count > 0)
                            {
                                if (USB_HardwareID.FindIndex(x => x.Contains("PID_A1AB")) > -1)
                                {
                                    DataCenter.bTOUCHUSBDevice = true;
                                    DataCenter.Print("USB_HardwareID : PID_A1AB");
                                }

                                if (USB_HardwareID.FindIndex(x => x.Contains("PID_EAC8")) > -1)
                                {
                                    DataCenter.bOFanUSBDevice = true;
                                    DataCenter.Print("USB_HardwareID : PID_EAC8");
                                }

                                if (DataCenter.bTOUCHUSBDevice == true && DataCenter.bOFanUSBDevice == true)
                                {
                                    DataCenter.Print("After ResumeCase 1.");
                                    DataCenter.CurrentEventType = USBEventType.USBConnected;
                                }
                                else
                                {
                                    DataCenter.Print("After ResumeCase 2.");
                                    DataCenter.CurrentEventType = USBEventType.USBDisconnected;
                                }
                                DataCenter.Print("CurrentEventType : " + DataCenter.CurrentEventType.ToString());
                            }


                            DataCenter.Print("After ResumeCase 3.");
                            try
                            {
                                // Same service start as Init: only from Stopped or StopPending,
                                // waiting up to 1000 seconds, with any failure logged.
                                ServiceController myServC = new ServiceController("DalbeNix");
                                if (myServC.Status == ServiceControllerStatus.Stopped || myServC.Status == ServiceControllerStatus.StopPending)
                                {
                                    myServC.Start();
                                    DataCenter.Print("Case service start() by S3/S4.");
                                    myServC.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(1000));
                                }
                            }
                            catch(Exception)
                            {
                                DataCenter.Print("*** DalbeNix check and start exception.***");
                            }
                        }
                    }
                }
                else if (EventType == PowerEventType.Suspend)
                {
                    // Suspend clears the logon/unlock and resume flags, so the next resume goes
                    // through the full path. It then releases the MCU mutex if the handle is set.
                    DataCenter.bLogON_UNLock = false;
                    DataCenter.bResume = false;

                    try
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.Print("*** PBT_APMSUSPEND : ReleaseMutex");
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("*** PBT_APMSUSPEND exception.: " + ex.ToString());
                    }
                }
            }
        }


        /// <summary>
        /// Get process change event by parameter (EventType, Process_Name, Process_ID)
        /// </summary>
        /// <param name="Type">The process start or stop</param>
        /// <param name="Process_Name"></param>
        /// <param name="Process_ID"></param>
        public void ProcessChange(string Type, string Process_Name, int Process_ID) { return; }

        /// <summary>
        /// Get session change event
        /// </summary>
        /// <param name="WTSSESSION">The session change type</param>
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            // Session changes are ignored after Release, and a lock needs no action.
            if (!DataCenter.bRelease)
            {
                switch (WTSSESSION)
                {
                    case WTSSESSION_CHANGE.WTS_SESSION_LOCK:
                        break;
                    case WTSSESSION_CHANGE.WTS_SESSION_UNLOCK:
                        DataCenter.Print("===== " + WTSSESSION.ToString() + " =====");
                        // bLogON_UNLock is set before the debounce check, so it stays true even
                        // when the rest is skipped. The debounce shares timeRecord with the resume
                        // handler, so an unlock within 5 seconds of a handled resume does not
                        // re-initialise.
                        DataCenter.bLogON_UNLock = true;

                        TimeSpan timeSpan = DateTime.Now - timeRecord;
                        TimeSpan timeSpanRestriction = new TimeSpan(0, 0, 5);
                        if (timeSpan < timeSpanRestriction && timeSpan.Ticks > 0)
                        {
                            DataCenter.Print("SESSIONCHANGE: Already initialized at" + timeRecord.ToString());
                            return;
                        }

                        timeRecord = DateTime.Now;
                        DataCenter.Print("SESSIONCHANGE: Start to Init. Update time record");

                        // Runs only when the case is not initialised or the last support check
                        // failed, and it sets bInit to true. ResumeCase itself runs only when a
                        // successful resume set bInitFormSuspend.
                        if (!DataCenter.bInit || !DataCenter.IsSupport)
                        {
                            DataCenter.bInit = true;
                            if (bInitFormSuspend)
                            {
                                ResumeCase();


                                // Same HID rescan as the resume path, without clearing the two
                                // flags first.
                                USB_HardwareID.Clear();

                                foreach (Struct_DriverInfo Tmp in DataCenter.PlatformInfo.HIDInfo)
                                {
                                    if (Tmp.HardwareID.Contains(@"HID\"))
                                    {
                                        USB_HardwareID.Add(Tmp.HardwareID);
                                    }
                                }

                                if (USB_HardwareID.Count > 0)
                                {
                                    if (USB_HardwareID.FindIndex(x => x.Contains("PID_A1AB")) > -1)
                                    {
                                        DataCenter.bTOUCHUSBDevice = true;
                                    }

                                    if (USB_HardwareID.FindIndex(x => x.Contains("PID_EAC8")) > -1)
                                    {
                                        DataCenter.bOFanUSBDevice = true;
                                    }

                                    if (DataCenter.bTOUCHUSBDevice == true && DataCenter.bOFanUSBDevice == true)
                                    {
                                        DataCenter.CurrentEventType = USBEventType.USBConnected;
                                    }
                                    else
                                    {
                                        DataCenter.CurrentEventType = USBEventType.USBDisconnected;
                                    }
                                    DataCenter.Print("CurrentEventType : " + DataCenter.CurrentEventType.ToString());
                                }
                            }

                            // Cleared whether or not ResumeCase ran, so one resume allows at most
                            // one unlock-driven re-initialisation.
                            bInitFormSuspend = false;
                        }
                        break;

                    case WTSSESSION_CHANGE.WTS_SESSION_LOGOFF:
                        // Logoff clears the resume and logon flags. Logon only sets bLogON_UNLock.
                        DataCenter.bResume = false;
                        DataCenter.bLogON_UNLock = false;
                        break;
                    case WTSSESSION_CHANGE.WTS_SESSION_LOGON:
                        DataCenter.bLogON_UNLock = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Display Change
        /// </summary>
        /// <param name="List_MonitorInfo"></param>
        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo) { return; }
        #endregion

        #region Function
        /// <summary>
        /// Stops any running monitor and closes device_7G15, then decides support using either the
        /// SDK-version path or C_Case.Initialization. Finally it publishes IsConnected and
        /// IsRunning through C_Registry. Callers set bInit before calling it.
        /// </summary>
        public void ResumeCase()
        {
            // Without a C_Case there is nothing to resume.
            if (DataCenter._C_Case == null)
            {
                return;
            }
            if (DataCenter._C_Case.Thread_Monitor != null)
            {
                // Asks the monitor loop to break, then polls bIsMonitorOut up to 5 times, 500 ms
                // apart, which is at most about 2.5 seconds.
                DataCenter.bIsMonitorBreak = true;

                int i = 0;
                bool bIsOut = false;
                while (i < 5)
                {
                    if (DataCenter.bIsMonitorOut)
                    {
                        bIsOut = true;
                        DataCenter.Print("bIsMonitorOut true");
                        try
                        {
                            // Once the monitor has exited, device_7G15 is closed and IntPtr_MCU is
                            // zeroed. If closing fails, the mutex is released instead, and errors
                            // from that are ignored.
                            if (DataCenter._C_Case.device_7G15 != null)
                            {
                                DataCenter._C_Case.device_7G15.CloseDevice();
                                DataCenter.IntPtr_MCU = IntPtr.Zero;
                                DataCenter.Print("*** Close device.(3)");
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                            }
                            catch { }
                        }
                        break;
                    }
                    else
                    {
                        DataCenter.Print("bIsMonitorOut false");
                        i++;
                        System.Threading.Thread.Sleep(500);
                    }
                }

                // If the monitor never reported exit, device_7G15 is closed anyway, followed by an
                // extra one-second pause.
                if (!bIsOut)
                {
                    try
                    {
                        if (DataCenter._C_Case.device_7G15 != null)
                        {
                            DataCenter._C_Case.device_7G15.CloseDevice();
                            DataCenter.Print("*** Close device.(1)");
                        }
                    }
                    catch
                    {
                        try
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            }
                        }
                        catch { }
                    }
                    System.Threading.Thread.Sleep(1000);
                }

            }

            // Records that the newer-SDK path was taken, so Initialization runs only after the
            // support check below.
            bool isHW_WD_Temp = false;
            try
            {
                // The version string is split on dots, and the second and third parts are
                // compared. For example, "x.2021.127" and "x.2022.5" take the support-query path,
                // while "x.2021.126" takes the direct Initialization path. Fewer parts, or parts
                // that are not numbers or are out of Int16 range, throw and land in the catch.
                string[] version = C_Registry.GetKeyValue("Component\\SDK", "Version").Split('.');
                if (Convert.ToInt16(version[1]) > 2021 || (Convert.ToInt16(version[1]) == 2021 && Convert.ToInt16(version[2]) >= 127))
                {
                    isHW_WD_Temp = true;
                    EX_Support support = new EX_Support(DataCenter.PlatformInfo);
                    support.RefreshData(DataCenter.PlatformInfo);
                    DataCenter.IsSupport = support.ParseIsSupport(DataCenter.ComponentName);
                }
                else
                {
                    DataCenter._C_Case.Initialization();
                    DataCenter.IsSupport = DataCenter._C_Case.init;
                }
            }
            catch
            {
                // Any failure in the version parse or the support query releases the MCU mutex if
                // it is set, then falls back to Initialization and uses its init result as
                // IsSupport.
                try
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
                catch { }

                DataCenter._C_Case.Initialization();
                DataCenter.IsSupport = DataCenter._C_Case.init;
            }

            // When supported, the registry values follow the C_Case init result: IsConnected is 1
            // or 99, and IsRunning is 1 or 0.
            if(DataCenter.IsSupport)
            {
                
                if(isHW_WD_Temp)
                {
                    DataCenter._C_Case.Initialization();
                    DataCenter.Print("Initialization end");
                }

                C_Registry.SetKeyValue("Component\\Case", "IsConnected", (DataCenter._C_Case.init) ? 1 : 99, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Case\\Service", "IsRunning", (DataCenter._C_Case.init) ? 1 : 0, RegistryValueKind.DWord);
            }
            else
            {
                // When unsupported, IsConnected is set to 99 and IsRunning to 0. If the monitor
                // thread is in the Running state, device_7G15 is closed and only the thread
                // reference is cleared, so the next ResumeCase skips the monitor shutdown wait.
                C_Registry.SetKeyValue("Component\\Case", "IsConnected", 99, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Case\\Service", "IsRunning", 0, RegistryValueKind.DWord);

                if (DataCenter._C_Case.Thread_Monitor != null)
                {
                    if (DataCenter._C_Case.Thread_Monitor.ThreadState == System.Threading.ThreadState.Running)
                    {
                        try
                        {
                            if (DataCenter._C_Case.device_7G15 != null)
                            {
                                DataCenter._C_Case.device_7G15.CloseDevice();
                                DataCenter.Print("*** Close device.(2)");
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                            }
                            catch { }
                        }
                        DataCenter._C_Case.Thread_Monitor = null;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the base key in the given view (32-bit by default) and the subkey read-only. It
        /// returns the stored value, or null when the subkey is missing or any error occurs.
        /// </summary>
        public static object RegistryReadValue(Microsoft.Win32.RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey OurKey;
                OurKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                OurKey = OurKey.OpenSubKey(sRegPath, false);
                if (OurKey != null)
                    return OurKey.GetValue(sValueName);
                else
                    return null;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// CreateSubKey opens the path writable or creates it, then the value is set with the given
        /// kind. Every exception is swallowed, so callers can't tell whether the write succeeded.
        /// </summary>
        public static void RegistryWriteValue(Microsoft.Win32.RegistryHive hKey, string sRegPath, string sValueName, object sResult, Microsoft.Win32.RegistryValueKind valueKind, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey OurKey;
                OurKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                OurKey = OurKey.CreateSubKey(sRegPath);
                if (OurKey != null)
                    OurKey.SetValue(sValueName, sResult, valueKind);
            }
            catch { }

            return;
        }
        #endregion
    }
}
