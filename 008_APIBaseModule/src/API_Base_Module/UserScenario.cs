/*
 * Loads the saved user scenario at startup and applies it. The steps are: detect per-key keyboard
 * support, read the active scenario and its settings from the registry, adjust embedded-controller
 * bits for scenarios 3 and 4, apply the scenario, and record CPU and GPU overclock support. `init`
 * creates a one-shot timer whose handler re-reads and reapplies whichever scenario index
 * `DataCenter` holds, so other code can delay a switch by restarting it. `Check_OC` resets or
 * keeps overclock presets based on a clean-stop flag and the board name. Power-mode P/Invoke
 * declarations and fan index constants live alongside. Most state is passed through the
 * `Scenario_Info`, `User_Data` and `DefalutInfo` statics and the registry keys under
 * "Component\\Base Module".
 */
using CS_CommonAPI;
using IXTERIO;
using NB_Support;
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace API_Base_Module
{
    static partial class UserScenario
    {
        #region thermographic mode
        /// <summary>
        /// Each getter and setter returns a uint status, with 0 meaning success. Because
        /// SetLastError is true, Marshal.GetLastWin32Error holds the native error after a failed
        /// call.
        /// </summary>
        [DllImport("Powrprof.dll", EntryPoint = "PowerGetUserConfiguredACPowerMode", SetLastError = true)]
        public static extern uint PowerGetUserConfiguredACPowerMode(out GUID PowerModeGuid);

        [DllImport("Powrprof.dll", EntryPoint = "PowerSetUserConfiguredACPowerMode", SetLastError = true)]
        public static extern uint PowerSetUserConfiguredACPowerMode(ref GUID PowerModeGuid);

        [DllImport("Powrprof.dll", EntryPoint = "PowerGetUserConfiguredDCPowerMode", SetLastError = true)]
        public static extern uint PowerGetUserConfiguredDCPowerMode(out GUID PowerModeGuid);

        [DllImport("Powrprof.dll", EntryPoint = "PowerSetUserConfiguredDCPowerMode", SetLastError = true)]
        public static extern uint PowerSetUserConfiguredDCPowerMode(ref GUID PowerModeGuid);
        /// <summary>
        /// The CPU and VGA percentage slots both use the values 11 to 16, so a value alone does not
        /// say which fan table it belongs to.
        /// </summary>
        const int FanCPUT1Percentage = 11, FanCPUT2Percentage = 12, FanCPUT3Percentage = 13, FanCPUT4Percentage = 14, FanCPUT5Percentage = 15, FanCPUT6Percentage = 16;
        /// <summary>
        /// The six temperature slots take the values 4 to 9.
        /// </summary>
        const int FanTemperature1 = 4, FanTemperature2 = 5, FanTemperature3 = 6, FanTemperature4 = 7, FanTemperature5 = 8, FanTemperature6 = 9;
        const int FanVGAT1Percentage = 11, FanVGAT2Percentage = 12, FanVGAT3Percentage = 13, FanVGAT4Percentage = 14, FanVGAT5Percentage = 15, FanVGAT6Percentage = 16;
        private static GUID powerModeGuid;

        #endregion
        #region WMI
        /// <summary>
        /// Created once in init and queries only the AP property from the root\WMI namespace. It is
        /// built but not executed here.
        /// </summary>
        static ManagementObjectSearcher Searcher_MSI_AP;

        #endregion

        #region initial progress
        /// <summary>
        /// The order matters: the per-key flag is written first, the scenario index must be known
        /// before its details are loaded, and the EC adjustments happen before setScenario applies
        /// the mode.
        /// </summary>
        internal static void init()
        {
            // Writes the isPerKey registry flag before anything else reads scenario data.
            isSupportMulitLedKeyBoard();
            Searcher_MSI_AP = new ManagementObjectSearcher("root\\WMI", "SELECT AP FROM MSI_AP");
            GetScenarioIndex();
            // Fills Scenario_Info with Performance, Fan, KB and PB for the index just read.
            getScenarioDetail(Scenario_Info.Index);

            Shift_Data.InitiateShiftMode(false);
            // Only scenario 3 on a platform without TDP support gets bit 4 of the mode byte forced
            // on.
            if ((Scenario_Info.Index == 3) && (Support_TDP == false))
            {
                // WMI interface version 2 or later reads and writes through WMI methods; older
                // versions read and write EC memory through the app service instead.
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults Invoke_res = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.MSI_ReadSPI, (byte)1, new byte[3]); //Read BAIS Mode EC setting
                    byte Mode = 0x00;
                    // A failed invoke or a Flag of zero or less leaves the EC untouched.
                    if (Invoke_res.InvokeMethodResult == true && Invoke_res.Flag > 0)
                    {
                        Mode = Invoke_res.Data[0];
                        // The write happens only when bit 4 is clear, so a byte that already has
                        // it set is not rewritten.
                        if (Mode.GetBit(4) == false)
                        {
                            Mode = Mode.SetBit(4, true); //set BAISMode
                                                         //Write BAIS Mode to EC 
                            WmiAcpiLib2.InvokeResults WriteWMI_res = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.MSI_WriteSPI, (byte)0xD4, new byte[1] { Mode });
                            // A failed write is only logged to the console; init carries on.
                            if (WriteWMI_res.InvokeMethodResult == false || WriteWMI_res.Flag <= 0)
                            {
                                Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", Mode) + WriteWMI_res.Message);
                            }

                        }
                    }
                }
                else
                {
                    bool state = false;
                    uint Mode = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F4, out state);//Read BAIS Mode EC setting
                    // Adding 16 is the same as setting bit 4 only because this check has confirmed
                    // the bit is clear; for example, 0x21 becomes 0x31.
                    if (state && (Mode & (uint)(1 << 4)) != (uint)(1 << 4))
                    {
                        uint WriteData = Mode + (uint)(1 << 4);//set BAISMode
                        WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F4, WriteData);//Write BAIS Mode to EC 
                    }
                }
            }
            // Scenario 4 with G mode active rewrites the keyboard backlight byte.
            if (Scenario_Info.Index == 4 && Is_G_Mode)
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // The flag is raised for the whole backlight read and write and lowered again
                    // at the end of each branch.
                    userCurrentSetBrightness = true;
                    WmiAcpiLib2.InvokeResults Invoke_res = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.MSI_ReadSPI, (byte)0, new byte[6]); //Read KB_Backlight 
                    byte UserSetData = 0x00;
                    if (Invoke_res.InvokeMethodResult == true && Invoke_res.Flag > 0)
                    {
                        UserSetData = Invoke_res.Data[3];
                        // temp is the byte minus its own value after SetBit clears bit 7, so
                        // whatever bits survive the subtraction are saved to the registry and
                        // written back to the EC.
                        int temp = UserSetData - UserSetData.SetBit(7, false);
                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "EC_KB", temp, Microsoft.Win32.RegistryValueKind.DWord);
                        DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.MSI_WriteSPI, (byte)0xD3, new byte[1] { (byte)temp });
                    }
                    else
                    {
                        // When the WMI read fails, the value saved in EC_KB on an earlier run is
                        // used instead. -1 means the value was never saved, and that case is
                        // skipped by the check below.
                        int tempEC = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "EC_KB");
                        if (tempEC > 127)
                        {
                            // Masking with 253 clears bit 1; for example, a stored 130 is written
                            // as 128.
                            tempEC = tempEC & 253;
                            DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.MSI_WriteSPI, (byte)0xD3, new byte[1] { (byte)tempEC });
                        }
                    }
                    userCurrentSetBrightness = false;
                }
                else
                {
                    userCurrentSetBrightness = true;
                    bool state = false;
                    uint UserSetData = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out state);
                    if (state)
                    {
                        // The mask keeps the low seven bits, and subtracting them clears those
                        // bits; for example, 0x85 becomes 0x80.
                        uint tempData = ((uint)(UserSetData & (0x7F)));
                        WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, (uint)(UserSetData - tempData));
                    }
                    userCurrentSetBrightness = false;
                }

            }
            // Applies the scenario now that Scenario_Info and the EC bits are settled.
            setScenario();
            // With XTU support, CPU overclock is flagged as supported and the monitor's XTU and
            // OnOff values are zeroed before the OC executable is launched.
            if (isSupportXTU)
            {
                DefalutInfo.SupportOC_CPU = 1;
                C_Registry.SetKeyValue("Component\\Monitor\\", "XTU", 0, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Monitor\\", "OnOff", "0", Microsoft.Win32.RegistryValueKind.DWord);

                ServiceController sc = new ServiceController("XTU3SERVICE");
                try
                {
                    // If the service exists and is running, the OC executable starts at once;
                    // otherwise a background thread waits for the service. If the service is not
                    // installed, reading Status throws, the empty catch swallows it, and neither
                    // path runs.
                    if (!string.IsNullOrWhiteSpace(sc.ServiceName))
                    {
                        if (sc.Status.Equals(ServiceControllerStatus.Running))
                            InitializeIntelOverClock();
                        else
                            checkIntel_ServiceThread();
                    }
                }
                catch { }
                // Records the current scenario index as the OC value so later code knows which
                // scenario the overclock belongs to.
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "OC", Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
                DefalutInfo.SupportOC_CPU = 0;

            // GPU overclock counts as supported whenever a GPU_Core_Preset value exists, since -1
            // stands for a missing value.
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset") != -1)
            {
                DefalutInfo.SupportOC_GPU = 1;
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "OC", Scenario_Info.Index, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
                DefalutInfo.SupportOC_GPU = 0;
            // AutoReset false makes the timer fire once per Start. Enabled then Stop leaves it
            // idle until other code starts it, and each Start waits 2000 ms before the handler
            // runs.
            shiftTimer = new System.Timers.Timer();
            shiftTimer.Interval = 2000;
            shiftTimer.AutoReset = false;
            shiftTimer.Enabled = true;
            shiftTimer.Stop();
            shiftTimer.Elapsed += new ElapsedEventHandler(ShiftTimer_Elapsed);
        }
        /// <summary>
        /// Check_OC calls this before its preset checks, so the forced value below is in place
        /// before they read GPU_Core_Preset.
        /// </summary>
        private static void AddSpecialMKT()
        {
            SpecialMKT_OC.Add("Pulse 17 AI C1VGKG", 1);
            SpecialMKT_OC.Add("Pulse 16 AI C1VGKG", 1);
            SpecialMKT_OC.Add("Pulse 17 AI C1VFKG", 1);
            SpecialMKT_OC.Add("Pulse 16 AI C1VFKG", 1);
            SpecialMKT_OC.Add("Pulse 17 AI C1VEKG", 1);
            SpecialMKT_OC.Add("Pulse 16 AI C1VEKG", 1);

            SpecialMKT_OC.Add("Crosshair 17 HX D14VFKG", 1);
            SpecialMKT_OC.Add("Crosshair 16 HX D14VFKG", 1);
            SpecialMKT_OC.Add("Crosshair 17 HX D14VGKG", 1);
            SpecialMKT_OC.Add("Crosshair 16 HX D14VGKG", 1);
            SpecialMKT_OC.Add("Crosshair 17 HX D14VEKG", 1);
            SpecialMKT_OC.Add("Crosshair 16 HX D14VEKG", 1);

            SpecialMKT_OC.Add("Crosshair 16 HX MONSTER HUNTER EDITION B14VGKG", 1);
            SpecialMKT_OC.Add("Crosshair 16 HX MONSTER HUNTER EDITION B14VFKG", 1);
            SpecialMKT_OC.Add("Crosshair 16 HX MONSTER HUNTER EDITION B14VEKG", 1);
            SpecialMKT_OC.Add("Crosshair 16 HX MONSTER HUNTER EDITION D14VGKG", 1);
            SpecialMKT_OC.Add("Crosshair 16 HX MONSTER HUNTER EDITION D14VFKG", 1);
            SpecialMKT_OC.Add("Crosshair 16 HX MONSTER HUNTER EDITION D14VEKG", 1);
            SpecialMKT_OC.Add("Raider A18 HX A7VIG", 1);
            SpecialMKT_OC.Add("Raider A18 HX A7VHG", 1);

            int data = 0;
            // Only a product name found in the table triggers the override; the stored value
            // itself is not used.
            if (SpecialMKT_OC.TryGetValue(UserScenario.SystemProductName, out data))
            {
                // The preset is overwritten with "100" only if a GPU_Core_Preset already exists,
                // so no new value is created on machines that lack it.
                if (C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset") != -1)
                    C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", "100", Microsoft.Win32.RegistryValueKind.DWord);
            }

        }
        /// <summary>
        /// Decides per-key keyboard support first from attached HID devices and then from a fixed
        /// list of model strings. The result is stored as isPerKey, "1" or "0".
        /// </summary>
        private static void isSupportMulitLedKeyBoard()
        {
            bool device = false;
            ManagementObjectCollection connectedDevices;
            // The query enumerates every PnP entity, so this runs once during init rather than on
            // each scenario change.
            using (System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("Select * From Win32_PnPEntity "))
                connectedDevices = searcher.Get();
            foreach (var connectedDevice in connectedDevices)
            {
                //VID_1462&PID_1565&MI_00
                Match m = Regex.Match(((string)(connectedDevice.GetPropertyValue("DeviceID"))), @"HID\\VID_(?<vid>\w{4})&PID_(?<pid>\w{4})");
                if (m.Success)
                {
                    // The first matching vendor and product pair ends the loop, so later devices
                    // are not examined.
                    if ((m.Groups["vid"].Value == "1462") && (m.Groups["pid"].Value == "1565"))
                    {
                        device = true;
                        break;
                    }
                    if (m.Groups["vid"].Value == "1038")
                    {
                        if ((m.Groups["pid"].Value == "1122") || (m.Groups["pid"].Value == "2069") || (m.Groups["pid"].Value == "2036"))
                        {
                            device = true;
                            break;
                        }
                    }
                }
            }
            // The model list is consulted only when no matching HID device was found. Any single
            // equal string sets the flag.
            if (device == false)
            {
                if (DataCenter.PlatformInfo.MKT == "Creator Z16 A11UET")//per
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16 A11UE")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator 15 A11UH")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator 15 A11UG")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator 15 A11UE")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z17 A12UHST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z17 A12UHT")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z17 A12UGST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z17 A12UGT")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z17 A12UET")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16 A12UET")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16 A12UE")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16 B12UHST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16 B12UGST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16P B12UH")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16P B12UHT")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16P B12UGS")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16P B12UGST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16P B12UG")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16P B12UE")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16P B12UET")
                {
                    device = true;
                }

                if (DataCenter.PlatformInfo.MKT == "CreatorPro Z17 A12UMST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "CreatorPro Z17 A12UMST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "CreatorPro Z17 A12UKST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "CreatorPro X17 A12UKS")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "CreatorPro X17 A12UMS")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "CreatorPro Z16P B12UMS")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "CreatorPro Z16P B12UMST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "CreatorPro Z16P B12UKS")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "CreatorPro Z16P B12UKST")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16HXStudio B13VGTO")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16HXStudio B13VETO")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16HXStudio B13VFTO")
                {
                    device = true;
                }
                if (DataCenter.PlatformInfo.MKT == "Creator Z16P B12UGST")//per
                {
                    device = true;
                }
            }
            // Both outcomes are written, so a stale "1" from an earlier run is replaced when no
            // device matches.
            if (device == false)
                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "isPerKey", "0", Microsoft.Win32.RegistryValueKind.DWord);
            else
                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "isPerKey", "1", Microsoft.Win32.RegistryValueKind.DWord);
        }
        #endregion
        #region timer for shift delay

        /// <summary>
        /// Runs on a thread-pool thread once the 2000 ms delay ends. An index of -1 means no switch
        /// is pending, so nothing is applied.
        /// </summary>
        private static void ShiftTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (DataCenter.scenarioIndex != -1)
            {
                // The details are reloaded first so that SetScenarioMode works from the registry
                // values for the pending index.
                getScenarioDetail(DataCenter.scenarioIndex);
                SetScenarioMode(null, DataCenter.scenarioIndex);
            }
        }
        #endregion
        #region intel OC exe

        /// <summary>
        /// Polling runs on its own thread so that init is not blocked while the service starts.
        /// </summary>
        static void checkIntel_ServiceThread()
        {
            checkIntelServiceInitialized_timer = new Thread(Process_TimerXTU);
            checkIntelServiceInitialized_timer.Start();
        }

        /// <summary>
        /// Waits 10 seconds, then checks every 10 seconds, building a new controller each time, and
        /// returns only after launching the OC executable. If the service never reaches Running,
        /// this thread keeps looping.
        /// </summary>
        static void Process_TimerXTU()
        {
            Thread.Sleep(10000);
            ServiceController sc = new ServiceController("XTU3SERVICE");
            while (!sc.Status.Equals(ServiceControllerStatus.Running))
            {
                Thread.Sleep(10000);
                sc = new ServiceController("XTU3SERVICE");
            }
            InitializeIntelOverClock();
        }
        /// <summary>
        /// Starts the OC executable from the application's base directory with the argument "OC".
        /// It uses a separate thread, does not wait for the process, and ignores any failure to
        /// start it.
        /// </summary>
        static void InitializeIntelOverClock()
        {
            string OC_Path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\GameCenter-OC.exe";
            Thread thread = new Thread(delegate ()
            {
                Process cmd = new Process();
                cmd.StartInfo.FileName = OC_Path;
                cmd.StartInfo.UseShellExecute = true;
                cmd.StartInfo.RedirectStandardOutput = false;
                cmd.StartInfo.Arguments = "OC";
                cmd.EnableRaisingEvents = true;
                try
                {
                    cmd.Start();
                }
                catch (Exception) { }
            });
            thread.Start();

        }
        #endregion

        #region

        /// <summary>
        /// GetCpuType is called again for each comparison. ACA_ST is set to 0 only for the five
        /// listed CPU code names; for any other CPU the value is left as it is.
        /// </summary>
        internal static void IniAmbientSilent()
        {
            if (NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.RPL_H_HX ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.RPL_MTL_HX ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.ADL_S_K_KS ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.ADL_HX ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.RPL_HX)
            {
                C_Registry.SetKeyValue("Component\\Base Module\\User Scenario\\", "ACA_ST", 0, Microsoft.Win32.RegistryValueKind.DWord);
            }
        }



        #endregion

        #region OC set OC Value
        /// <summary>
        /// Relies on init having set the SupportOC flags. Only scenarios 1 and 5 carry overclock
        /// presets, read from values with the Performance_ and User_ prefixes respectively.
        /// </summary>
        internal static void GetOC_Data()
        {
            if ((Scenario_Info.Index == 1) || (Scenario_Info.Index == 5))
            {
                if (DefalutInfo.SupportOC_CPU == 1)
                {
                    switch (Scenario_Info.Index)
                    {
                        case 1:
                            // CPU_Preset is read with GetKeyValue, while the GPU presets below are
                            // read with GetKeyIntValue.
                            User_Data.CPU_Preset = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Performance_CPU_Preset");
                            break;
                        case 5:
                            User_Data.CPU_Preset = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "User_CPU_Preset");
                            break;
                    }
                }
                if (DefalutInfo.SupportOC_GPU == 1)
                {
                    switch (Scenario_Info.Index)
                    {
                        case 1:
                            User_Data.GPU_Core_Preset = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "Performance_GPU_Core_Preset");
                            User_Data.GPU_VRAM_Preset = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "Performance_GPU_VRAM_Preset");
                            break;
                        case 5:
                            User_Data.GPU_Core_Preset = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "User_GPU_Core_Preset");
                            User_Data.GPU_VRAM_Preset = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM_Preset");
                            break;
                    }
                }
            }
        }
        #endregion

        #region Scenario Info

        public static void SetScenario_Feedback(int index)
        {

        }

        #region new

        /// <summary>
        /// Always reads scenario 1's Fan value, whatever the current index.
        /// </summary>
        public static void GetScenarioFan()
        {
            Scenario_Info.Fan = (int)C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "Fan");
        }
        /// <summary>
        /// An index outside 0 to 5 returns 0 without touching the registry.
        /// </summary>
        public static int GetFanValue(int index)
        {
            int value = 0;
            switch (index)
            {
                case 0:
                    value = (int)C_Registry.GetKeyIntValue("Component\\Base Module\\0_Scenario\\", "Fan");
                    break;
                case 1:
                    value = (int)C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "Fan");
                    break;
                case 2:
                    value = (int)C_Registry.GetKeyIntValue("Component\\Base Module\\2_Scenario\\", "Fan");
                    break;
                case 3:
                    value = (int)C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "Fan");
                    break;
                case 4:
                    value = (int)C_Registry.GetKeyIntValue("Component\\Base Module\\4_Scenario\\", "Fan");
                    break;
                case 5:
                    value = (int)C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "Fan");
                    break;
            }
            return value;
        }
        /// <summary>
        /// Each index reads from its own "N_Scenario" key. An index outside 0 to 5 leaves
        /// Scenario_Info unchanged.
        /// </summary>
        public static void getScenarioDetail(int index)
        {
            switch (index)
            {
                case 0:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\0_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\0_Scenario\\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue("Component\\Base Module\\0_Scenario\\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\0_Scenario\\", "PB");
                    break;
                case 1:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "PB");
                    break;
                case 2:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\2_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\2_Scenario\\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue("Component\\Base Module\\2_Scenario\\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\2_Scenario\\", "PB");
                    break;
                case 3:
                    // With TDP support, scenario 3 uses a fixed Performance of 6 and borrows the
                    // Fan value from the 4_Scenario key, while KB and PB still come from
                    // 3_Scenario.
                    if (Support_TDP)
                    {
                        Scenario_Info.Performance = 6;
                        Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\4_Scenario\\", "Fan");
                    }
                    else
                    {
                        Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "Performance");
                        Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "Fan");
                    }
                    Scenario_Info.KB = C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "PB");
                    break;
                case 4:
                    // Scenario 4 always uses Performance 3 and Fan 0; only KB and PB come from the
                    // registry.
                    Scenario_Info.Performance = 3;
                    Scenario_Info.Fan = 0;
                    Scenario_Info.KB = C_Registry.GetKeyIntValue("Component\\Base Module\\4_Scenario\\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\4_Scenario\\", "PB");
                    break;
                case 5:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "PB");
                    break;
            }
        }
        #endregion


        #endregion

        #region intel OC exe
        /// <summary>
        /// The order is: seed the special-model presets, give the service a chance to start, clear
        /// the OC and IsSupOC flags, decide whether overclock settings must be reset, then run the
        /// GPU, CPU and fan checks.
        /// </summary>
        public static void Check_OC()
        {
            AddSpecialMKT();
            Check_Service();
            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "OC", "0", Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "IsSupOC", 0, Microsoft.Win32.RegistryValueKind.DWord);
            string status = string.Empty;
            try
            {
                // A missing key makes GetValue return null, ToString then throws, and the catch
                // leaves status empty. Both that case and any value other than "1" set reset_OC.
                status = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center", "IsNormalStop", "").ToString();
            }
            catch { }
            if (status != "1")
                reset_OC = true;
            else
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "OCrun", 1, Microsoft.Win32.RegistryValueKind.DWord);


            // A GPU_Core_Preset_Pre value, where -1 means absent, is copied into GPU_Core_Preset
            // as a string.
            int tem = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset_Pre");
            if (tem != -1)
            {
                C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", tem, Microsoft.Win32.RegistryValueKind.String);
                // On a "15M1" board the reset happens only when the copied value differs from the
                // last one recorded, and the new value is then remembered. On other boards the
                // copied value always forces a reset and is then deleted, so it is applied once.
                if (BaseBoardProduct.Contains("15M1"))
                {
                    if (C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset15M1") != tem)
                    {
                        reset_OC = true;
                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset15M1", tem, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
                else
                {
                    reset_OC = true;
                    C_Registry.DeleteKey("Component\\Base Module\\Scenario\\", "GPU_Core_Preset_Pre");
                }
            }
            else
            {
                if (BaseBoardProduct.Contains("15M1"))
                {
                    // Without a pending value, a "15M1" board whose preset is 0 is set to 100 and
                    // forces a reset.
                    if (C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset") == 0)
                    {
                        reset_OC = true;
                        C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset", 100, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }

            }
            Check_NV_OC();
            Check_CPU_OC();
            Check_Fan(false);
        }
        /// <summary>
        /// If the service is not running, this waits 2 seconds once and does not check again. A
        /// missing service throws, and the exception is ignored.
        /// </summary>
        public static void Check_Service()
        {
            try
            {
                ServiceController sc = new ServiceController("PELRAVEL Foundation Service");
                if (sc.Status.ToString() != "Running")
                {
                    System.Threading.Thread.Sleep(2000);
                }
            }
            catch { }
        }
        #endregion
    }
}
