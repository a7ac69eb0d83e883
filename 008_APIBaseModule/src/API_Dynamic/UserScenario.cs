/*
 * Stores and applies the selected scenario. Scenario_Info.Index (0 to 5) picks a registry key
 * n_Scenario, and setScenario pushes that key's Performance, Fan, KB and PB values to the shift
 * controller, the fan logic, the keyboard backlight byte and the display brightness. Each hardware
 * step has two paths chosen by WmiMajorVersion: version 2 and above uses the ACPI WMI methods
 * (Get_EC/Set_EC, Get_Fan/Set_Fan, Get_Thermal), and older firmware uses direct memory access or
 * per-position WMI class objects. init takes its CPU overclock branch only if Check_CPU_OC, the
 * only writer of isSupportXTU, ran earlier in the process. After init, scenario changes arrive
 * through SetScenarioMode (called directly or through the two-second timer behind SetIntelligent),
 * SetScenarioIndex and ResumeAutomatic. The flags userCurrentSetBrightness and curretnSetValue
 * stop keyboard and screen levels from being sampled while a change is being written.
 */
using System;
using System.Linq;
using System.Management;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using Microsoft.Win32;
using IXTERIO;
using System.ServiceProcess;
using CS_CommonAPI;
using Dragon_Center;
using Dragon_Center.NamedPipe;
using NB_Support;
using static NB_Support.Features;
using System.Text.RegularExpressions;
using System.Timers;
using Dragon_Center.Controls.TuneMgr.SetFunction;

namespace API_Dynamic
{
    /// <summary>
    /// Every member is static, so all callers share one Scenario_Info, one Shift_Data and one set
    /// of flags. The only coordination between the timer callback, the worker threads started here
    /// and outside callers is the plain boolean fields declared below.
    /// </summary>
    internal static class UserScenario
    {
        #region 全域參數
        /// <summary>
        /// Current scenario. Index chooses which n_Scenario registry key getScenarioDetail reads
        /// and which key the sampling code writes KB and PB into. SetScenarioMode and
        /// SetScenarioIndex replace the whole object with a freshly deserialized one, so a
        /// reference taken before such a call can point to a different object than the field does
        /// afterwards.
        /// </summary>
        internal static Scenario_Index Scenario_Info = new Scenario_Index();
        /// <summary>
        /// Receives the Performance value through setShift as its CurrentShiftType.
        /// InitiateShiftMode is called with false from init and with true from ResumeAutomatic.
        /// </summary>
        internal static Shift Shift_Data = new Shift();
        /// <summary>
        /// SupportOC_CPU and SupportOC_GPU are set to 0 or 1 in init. They decide whether
        /// GetOC_Data, SetOC_Data and SetOC_FanReg touch the CPU and GPU overclock keys.
        /// </summary>
        internal static DefalutData DefalutInfo = new DefalutData();
        /// <summary>
        /// Overclock and fan request. SetOC_Data and SetOC_FanReg fill it from JSON, and GetOC_Data
        /// fills it from the registry for scenarios 1 and 5.
        /// </summary>
        internal static User_DefalutData User_Data = new User_DefalutData();
        /// <summary>
        /// When true, scenarios stop carrying their own keyboard and screen levels. Scenario 4
        /// turns the keyboard backlight bits off, 5_Scenario stores Performance and Fan from the
        /// request, and setFan mode 1 reads User_Fan instead of High_Fan.
        /// </summary>
        public static bool Is_G_Mode = false;
        /// <summary>
        /// Busy flag for SetScenarioMode. While it is true, a new call only records its request and
        /// returns, and the running call replays the latest recorded request when it finishes.
        /// </summary>
        public static bool seting_UserScenarioMode = false;
        /// <summary>
        /// Index of an index-only request (StrData null) that arrived while SetScenarioMode was
        /// busy. A value of -1 means none is pending.
        /// </summary>
        public static int seting_UserScenarioForNull_index = -1;
        /// <summary>
        /// JSON of the newest request received while SetScenarioMode was busy. An index-only
        /// request overwrites it with null, so only the most recent queued request survives.
        /// </summary>
        public static string userSetStorage = string.Empty;
        public static bool setScanCode = false;
        /// <summary>
        /// Set to true only by Check_CPU_OC when the CPU name matches its list. init reads it to
        /// decide whether to launch the overclock helper.
        /// </summary>
        public static bool isSupportXTU = false;
        internal static Thread Thread_Brightness = null;
        internal static bool P_userScearoioIsLoad = false;
        /// <summary>
        /// True while SetScenarioIndex or SetGamingCreatorMode_Run are writing values.
        /// GetScenarioIndex, SetScenarioMode and Brightness then skip saving the live keyboard and
        /// brightness levels, so requested values are not overwritten by old hardware readings.
        /// </summary>
        internal static bool curretnSetValue = false;
        /// <summary>
        /// Raised around every write of the keyboard backlight byte and the screen brightness.
        /// Brightness skips its sampling while it is true, so a level that is only half applied is
        /// not saved.
        /// </summary>
        static bool userCurrentSetBrightness = false;
        static Thread checkIntelServiceInitialized_timer = null; // 確認Intel超頻服務是否啟動   
        public static string MKT_Name = string.Empty;
        /// <summary>
        /// One-shot timer created in init. SetIntelligent restarts it and ShiftTimer_Elapsed
        /// consumes DataCenter.scenarioIndex when it fires.
        /// </summary>
        public static System.Timers.Timer shiftTimer = null;
        /// <summary>
        /// Last cooler boost state. The IsCoolerBoost getter refreshes it from the hardware on
        /// every read, and the setter stores the requested value before writing it.
        /// </summary>
        static bool isCoolerBoost = false;
        #endregion
        #region 風扇控制

        /// <summary>
        /// Positions in the enumeration order of the legacy CPU and VGA fan WMI class objects.
        /// Check_Fan's switch reads positions 11 to 16 as the six fan percentages, and Adv_Fan
        /// writes the same positions using the literal numbers 11 to 16.
        /// </summary>
        const int FanCPUT1Percentage = 0x0B;
        const int FanCPUT2Percentage = 0x0C;
        const int FanCPUT3Percentage = 0x0D;
        const int FanCPUT4Percentage = 0x0E;
        const int FanCPUT5Percentage = 0x0F;
        const int FanCPUT6Percentage = 0x10;
        /// <summary>
        /// Positions 4 to 9 of the same enumeration hold the six temperature points that go into
        /// the Default_Temp string.
        /// </summary>
        const int FanTemperature1 = 0x04;
        const int FanTemperature2 = 0x05;
        const int FanTemperature3 = 0x06;
        const int FanTemperature4 = 0x07;
        const int FanTemperature5 = 0x08;
        const int FanTemperature6 = 0x09;
        /// <summary>
        /// The VGA percentage positions have the same values as the CPU ones. Each switch in
        /// Check_Fan uses only one set, because the CPU and VGA objects are enumerated from
        /// separate queries.
        /// </summary>
        const int FanVGAT1Percentage = 0x0B;
        const int FanVGAT2Percentage = 0x0C;
        const int FanVGAT3Percentage = 0x0D;
        const int FanVGAT4Percentage = 0x0E;
        const int FanVGAT5Percentage = 0x0F;
        const int FanVGAT6Percentage = 0x10;

        /// <summary>
        /// Set by Check_OC when the OCrun marker is already 1. Check_NV_OC and Check_CPU_OC then
        /// rewrite their preset tables instead of keeping the stored presets.
        /// </summary>
        static bool reset_OC = false;

        #endregion
        #region 初始設定
        /// <summary>
        /// Start-up sequence, and the order of calls matters. The per-key keyboard flag and the
        /// fan-speed searcher come first, then the scenario index and its details, then the shift
        /// controller, then EC fixes for scenarios 3 and 4, and then setScenario applies
        /// everything. Overclock support flags and the debounce timer are set up last, so
        /// SetIntelligent must not be called before init has finished.
        /// </summary>
        internal static void init()
        {
            // Writes isPerKey to the registry before any scenario logic runs.
            isSupportMulitLedKeyBoard();
            // GetFanSpeed's legacy path enumerates this searcher. It stays null until this line
            // runs, and GetFanSpeed's catch then turns the resulting exception into an empty
            // result.
            Searcher_MSI_AP = new ManagementObjectSearcher("root\\WMI", "SELECT AP FROM MSI_AP");
            // GetScenarioIndex chooses Scenario_Info.Index and may seed default registry values.
            // getScenarioDetail then reloads Performance, Fan, KB and PB from the registry,
            // replacing any values GetScenarioIndex put into Scenario_Info.
            GetScenarioIndex();
            getScenarioDetail(Scenario_Info.Index);

            // First start of the shift controller. ResumeAutomatic repeats this with true after a
            // resume.
            Shift_Data.InitiateShiftMode(false);


            // If the saved scenario is 3, bit 4 of EC address 0xD4 is set at start-up.
            // SetScenarioMode (entering 3) and ResumeAutomatic do the same, so the bit matches
            // scenario 3 after a restart.
            if (Scenario_Info.Index == 3)
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // Reads three bytes with Get_EC selector 0x01. Data[0] is treated as the
                    // current 0xD4 byte and is written back with bit 4 set only when that bit is
                    // clear, so an already-set bit causes no write.
                    var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x01, new byte[3] { 0, 0, 0 });
                    byte testbyte = 0;
                    if (getResult.InvokeMethodResult && getResult.Flag > 0)
                    {
                        testbyte = getResult.Data[0];
                        if (!testbyte.GetBit(4))
                        {
                            testbyte = testbyte.SetBit(4, true);
                            var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD4, new byte[1] { testbyte });
                            // A failed write is only logged to the console and start-up continues.
                            if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                                Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", testbyte) + setResult.Message);
                        }

                    }
                }
                else
                {
                    bool tf = false;
                    // Legacy path: a 32-bit read whose success is reported through tf. Nothing is
                    // written when the read fails.
                    uint u3DataD4 = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F4, out tf);

                    if (tf)
                    {
                        // Adding 16 sets bit 4 only because that bit was just tested as clear. For
                        // example, 0x21 becomes 0x31.
                        if ((u3DataD4 & 16u) != 16u)
                        {
                            uint u = unchecked(u3DataD4 + 16);
                            WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F4, u);
                        }
                    }
                }

            }
            // Scenario 4 in G mode starts with the keyboard backlight level bits cleared and bit 7
            // kept. SetScenarioMode and ResumeAutomatic apply the same rule when entering scenario
            // 4 and after a resume.
            if (Scenario_Info.Index == 4 && Is_G_Mode)
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // Blocks Brightness sampling while the keyboard byte is being changed.
                    userCurrentSetBrightness = true;

                    // Get_EC with selector 0x00 returns six bytes. Data[3] is the keyboard byte,
                    // the same byte the non-G-mode code reads its level from.
                    var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x00, new byte[6] { 0, 0, 0, 0, 0, 0 });
                    byte testbyte = 0;
                    if (getResult.InvokeMethodResult && getResult.Flag > 0)
                    {
                        testbyte = getResult.Data[3];
                        // a is the byte minus its bit-7-cleared form, so only bit 7 survives. For
                        // example, 0x83 minus 0x03 gives 0x80. The value is saved as EC_KB for the
                        // fallback branch and written to 0xD3.
                        int a = testbyte - testbyte.SetBit(7, false);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "EC_KB", a, RegistryValueKind.DWord);
                        var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)a });                        

                    }
                    else
                    { 
                        // If the EC read fails, the last saved EC_KB is reused. It is written back
                        // only when it is above 127 (bit 7 set), after & 253 clears bit 1. For
                        // example, 0x82 becomes 0x80 and 0x83 becomes 0x81.
                        var on_off =  C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "EC_KB");
                        if (on_off > 127)
                        {
                            on_off = on_off & 253;
                            var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)on_off });
                        }
                    }

                    userCurrentSetBrightness = false;
                }
                else
                {
                    userCurrentSetBrightness = true;
                    bool tf = false;
                    // Legacy equivalent: u holds the low seven bits and subtracting it keeps bit 7
                    // and above. For example, 0x82 gives u = 0x02, and 0x80 is written.
                    uint u3data = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out tf);
                    if (tf)
                    {
                        uint u = u3data & 0b0111_1111;
                        WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, (u3data - u));
                    }
                   
                    userCurrentSetBrightness = false;
                }
            }
        
            // Applies the loaded scenario: shift mode, fan mode, and in non-G mode the keyboard
            // level and screen brightness.
            setScenario();

            // Only true if Check_CPU_OC ran earlier in this process.
            if (isSupportXTU)
            {
                DefalutInfo.SupportOC_CPU = 1;
                
                // Resets the Monitor component's XTU and OnOff values to 0 before the helper is
                // started.
                C_Registry.SetKeyValue(@"Component\Monitor\", "XTU", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Monitor\", "OnOff", "0", RegistryValueKind.DWord);
                // ServiceController.Status throws InvalidOperationException when the named service
                // does not exist. The empty catch below absorbs that, so on such machines the
                // helper is never launched.
                ServiceController 控制Intel服務 = new ServiceController("XTU3SERVICE");
                try
                {
                    if (!string.IsNullOrWhiteSpace(控制Intel服務.ServiceName))
                    {
                        var serviceStatus = 控制Intel服務.Status;
                        // If the service is already running, the helper is launched now. Otherwise
                        // a thread polls every ten seconds and launches it once the service
                        // reports Running.
                        if (serviceStatus == ServiceControllerStatus.Running)
                        {
                            InitializeIntelOverClock();
                        }
                        else
                        {
                            checkIntel_ServiceThread();
                        }
                    }
                }
                catch
                { }


                // With CPU overclock support, the OC key follows the current scenario index, as it
                // does after every scenario change.
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", Scenario_Info.Index, RegistryValueKind.DWord);
            }
            else
            {
                DefalutInfo.SupportOC_CPU = 0;
            }

            // GPU overclock support depends only on whether GPU_Core_Preset exists.
            // ResetDefault_NV_OC and Check_NV_OC write that value when an adapter name matches
            // their tables.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset") != -1)
            {
                DefalutInfo.SupportOC_GPU = 1;
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", Scenario_Info.Index, RegistryValueKind.DWord);
            }
            else
            {
                DefalutInfo.SupportOC_GPU = 0;
            }


            // The timer fires once, two seconds after each Start, because AutoReset is false.
            // Setting Enabled and then calling Stop leaves it stopped until SetIntelligent starts
            // it.
            shiftTimer = new System.Timers.Timer();
            shiftTimer.Interval = 2000;
            shiftTimer.AutoReset = false;
            shiftTimer.Enabled = true;
            shiftTimer.Stop();
            // The handler is attached after the timer is stopped, so no event can be raised before
            // it is wired.
            shiftTimer.Elapsed += new ElapsedEventHandler(ShiftTimer_Elapsed);
        }
        #region 是否支援雙色k盤
        /// <summary>
        /// Sets isPerKey to 1 or 0. The value is 1 when a listed HID keyboard VID/PID pair is
        /// present, or, failing that, when the platform MKT string equals one of the listed model
        /// names.
        /// </summary>
        static void isSupportMulitLedKeyBoard()
        {
            // The local variable has the same name as the method. It collects the result of both
            // detection steps.
            bool isSupportMulitLedKeyBoard = false;
            ManagementObjectCollection objElements;
            using (ManagementObjectSearcher objSearcher = new ManagementObjectSearcher("Select * From Win32_PnPEntity "))
            {
                objElements = objSearcher.Get();
            }
            // Scans every Plug and Play entity, not only keyboards, and stops at the first listed
            // VID/PID pair.
            foreach (ManagementObject obj in objElements)
            {                
                // Pulls the four-character vendor and product ids out of a HID device path. For
                // example, a DeviceID of HID\VID_12AB&PID_34CD\x gives vid 12AB and pid 34CD.
                // Devices of other kinds do not match and are skipped.
                Match m = Regex.Match(((string)obj.GetPropertyValue("DeviceID")), @"HID\\VID_(?<vid>\w{4})&PID_(?<pid>\w{4})");
                if (m.Success)
                {
                        // The first listed pair is a single VID/PID combination. The second allows
                        // three product ids under one vendor id. The comparison is ordinal and
                        // case-sensitive, which works because the listed ids contain only digits.
                        if ((m.Groups["vid"].Value == "1462" && m.Groups["pid"].Value == "1565") ||
                            (m.Groups["vid"].Value == "1038" &&
                              (m.Groups["pid"].Value == "1122" ||
                               m.Groups["pid"].Value == "2069" ||
                               m.Groups["pid"].Value == "2036")))
                        {
                            isSupportMulitLedKeyBoard = true;
                            break;
                        }
                }
            }

            // Model-name fallback, used only when no listed HID device was found. It compares the
            // whole MKT string exactly and with case, so a name with extra text or different
            // spacing does not match.
            if (!isSupportMulitLedKeyBoard)
            {
               
                if (DataCenter.PlatformInfo.MKT == "Creator Z16 A11UET" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16 A11UE" ||
                  DataCenter.PlatformInfo.MKT == "Creator 15 A11UH" ||
                  DataCenter.PlatformInfo.MKT == "Creator 15 A11UG" ||
                  DataCenter.PlatformInfo.MKT == "Creator 15 A11UE" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z17 A12UHST" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z17 A12UHT" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z17 A12UGST" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z17 A12UGT" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z17 A12UET" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16 A12UET" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16 A12UE" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16 B12UHST" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16 B12UGST" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16P B12UH" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16P B12UHT" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16P B12UGS" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16P B12UGST" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16P B12UG" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16P B12UE" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16P B12UET" ||
                  DataCenter.PlatformInfo.MKT == "CreatorPro Z17 A12UMST" ||
                  DataCenter.PlatformInfo.MKT == "CreatorPro Z17 A12UMST" ||
                  DataCenter.PlatformInfo.MKT == "CreatorPro Z17 A12UKST" ||
                  DataCenter.PlatformInfo.MKT == "CreatorPro X17 A12UKS" ||
                  DataCenter.PlatformInfo.MKT == "CreatorPro X17 A12UMS" ||
                  DataCenter.PlatformInfo.MKT == "CreatorPro Z16P B12UMS" ||
                  DataCenter.PlatformInfo.MKT == "CreatorPro Z16P B12UMST" ||
                  DataCenter.PlatformInfo.MKT == "CreatorPro Z16P B12UKS" ||
                  DataCenter.PlatformInfo.MKT == "CreatorPro Z16P B12UKST" ||
                  DataCenter.PlatformInfo.MKT == "Creator Z16P B12UGST"

                    )
                {
                    isSupportMulitLedKeyBoard = true;
                }


            }




            // Both values are written as DWord 1 or 0, so readers of isPerKey see a number.
            if (isSupportMulitLedKeyBoard)
            {
               
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "isPerKey", "1", RegistryValueKind.DWord);
            }
            else
            {
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "isPerKey", "0", RegistryValueKind.DWord);
            }
        }
        #endregion

        /// <summary>
        /// Runs on a thread-pool thread two seconds after the last SetIntelligent call. A
        /// scenarioIndex of -1 means nothing is pending.
        /// </summary>
        private static void ShiftTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (DataCenter.scenarioIndex != -1)
            {
                // Loads the target scenario's stored details before switching.
                // SetScenarioMode(null, …) changes only Index, so without this step the G-mode
                // write to 5_Scenario would store the previous scenario's Performance and Fan.
                getScenarioDetail(DataCenter.scenarioIndex);
                SetScenarioMode(null, DataCenter.scenarioIndex);
            }
        }

        /// <summary>
        /// Starts the polling thread and keeps it in checkIntelServiceInitialized_timer. The thread
        /// uses the default foreground setting.
        /// </summary>
        static void checkIntel_ServiceThread()
        {
            checkIntelServiceInitialized_timer = new Thread(new ThreadStart(Process_TimerXTU));
            checkIntelServiceInitialized_timer.Start();
        }

        /// <summary>
        /// Waits ten seconds, then checks every ten seconds until the service reports Running, with
        /// no upper limit, and only then launches the helper.
        /// </summary>
        static void Process_TimerXTU()
        {
            Thread.Sleep(10000);
            ServiceController xtuService = new ServiceController("XTU3SERVICE");
            while (xtuService.Status != ServiceControllerStatus.Running)
            {
                Thread.Sleep(10000);
                // A new controller is created on each pass because ServiceController caches Status
                // until Refresh is called, so reusing the first instance would keep reporting the
                // old state.
                xtuService = new ServiceController("XTU3SERVICE");
            }
            InitializeIntelOverClock();
        }

        /// <summary>
        /// Launches the helper executable from the application base directory with the argument
        /// "OC" on a separate thread. It does not wait for the helper, and a start failure such as
        /// a missing file is swallowed.
        /// </summary>
        static void InitializeIntelOverClock()
        {
            string OC_Path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\GameCenter-OC.exe";
            new Thread(new ThreadStart(() =>
            {
                try
                {
                    Process ocProcess = new Process();
                    ocProcess.StartInfo.FileName = OC_Path;
                    ocProcess.StartInfo.UseShellExecute = true;
                    ocProcess.StartInfo.RedirectStandardOutput = false;
                    ocProcess.StartInfo.Arguments = "OC";
                    ocProcess.EnableRaisingEvents = true;
                    ocProcess.Start();
                }
                catch (Exception)
                {
                }
            })).Start();
        }

        /// <summary>
        /// Writes ACA_ST 0 under User Scenario only when GetCpuType returns code 13. Other CPU
        /// types leave the value alone.
        /// </summary>
        internal static void IniAmbientSilent()
        {
            // 安靜模式regedit初始
            if (NB_Support.Features.GetCpuType() == (NB_Support.Features.CPU_CodeName)13)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "ACA_ST", 0, RegistryValueKind.DWord);
            }
        }
        #endregion

        /// <summary>
        /// Fills User_Data's CPU and GPU presets from the registry for scenario 1 (Performance_
        /// keys) or 5 (User_ keys). Any other index, or a missing support flag, leaves User_Data
        /// unchanged.
        /// </summary>
        internal static void GetOC_Data()
        {
            if (Scenario_Info.Index == 1 || Scenario_Info.Index == 5)
            {
                if (DefalutInfo.SupportOC_CPU == 1)
                {
                    switch (Scenario_Info.Index)
                    {
                        case 1:
                            // The CPU preset is read as a string, while the GPU values below are
                            // read as integers. Elsewhere in this class a missing integer value
                            // reads as -1.
                            User_Data.CPU_Preset = C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Performance_CPU_Preset");
                            break;
                        case 5:
                            User_Data.CPU_Preset = C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "User_CPU_Preset");
                            break;
                    }
                }

                if (DefalutInfo.SupportOC_GPU == 1)
                {
                    switch (Scenario_Info.Index)
                    {
                        case 1:
                            User_Data.GPU_Core_Preset = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "Performance_GPU_Core_Preset");
                            User_Data.GPU_VRAM_Preset = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "Performance_GPU_VRAM_Preset");
                            break;
                        case 5:
                            User_Data.GPU_Core_Preset = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "User_GPU_Core_Preset");
                            User_Data.GPU_VRAM_Preset = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM_Preset");
                            break;
                    }
                }
            }
        }

        public static void SetScenario_Feedback(int index)
        {
        }

        /// <summary>
        /// Reloads only the Fan value, and always from 1_Scenario whatever the current index is.
        /// Callers use it right after writing 1_Scenario Fan while scenario 1 is active.
        /// </summary>
        public static void GetScenarioFan()
        {
            Scenario_Info.Fan = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "Fan");
        }

        /// <summary>
        /// Copies Performance, Fan, KB and PB from the n_Scenario key into Scenario_Info. An index
        /// outside 0 to 5 matches no case and leaves the fields as they were. Missing integers come
        /// back as -1, which this class treats as absent elsewhere.
        /// </summary>
        public static void getScenarioDetail(int index)
        {
            switch (index)
            {
                case 0:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                    break;
                case 1:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                    break;
                case 2:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                    break;
                case 3:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                    break;
                case 4:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                    break;
                case 5:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "Fan");
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                    break;
            }
        }

        #region Offset控制
        /// <summary>
        /// Prepares overclock and fan registry data. It clears OC and IsSupOC, decides whether
        /// presets must be rebuilt, and then runs the GPU, CPU and fan checks in that order.
        /// </summary>
        public static void Check_OC()
        {

            // May pause for two seconds if the named service is not yet running.
            Check_Service();
            // IsSupOC starts at 0 and is raised later: Check_NV_OC sets it to 1 and Check_CPU_OC
            // adds 2, so a machine with both reaches 3.
            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", "0", RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "IsSupOC", 0, RegistryValueKind.DWord);
            // OCrun works as a run marker. The first run finds it absent and sets it to 1. Any
            // later run finds 1 and sets reset_OC, which forces both preset tables to be
            // rewritten. Nothing in this class clears OCrun.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "OCrun") == 1)
            {
                reset_OC = true;
            }
            else
            {
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OCrun", 1, RegistryValueKind.DWord);
            }
            // GPU runs before CPU because Check_CPU_OC's early return adds 2 to the IsSupOC value
            // that Check_NV_OC just set.
            Check_NV_OC();
            Check_CPU_OC();
            // Fan defaults are captured last, and only when the EC firmware version differs from
            // the stored one.
            Check_Fan();
        }

        /// <summary>
        /// One-time retry guard for Check_Fan. Nothing in this class sets it back to false, so at
        /// most one automatic retry happens per process.
        /// </summary>
        static bool isReCheckFan = false;
        /// <summary>
        /// Pauses once for two seconds if the named service is not running. It does not check again
        /// afterwards. A missing service, which makes Status throw, is ignored.
        /// </summary>
        public static void Check_Service()
        {
            try
            {
                ServiceController sc = new ServiceController("MSI Foundation Service");
                if (sc.Status.ToString() != "Running")
                {
                    System.Threading.Thread.Sleep(2000);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Captures the EC's current temperature and fan curve points as default strings. This
        /// happens when forced, or when the EC firmware version differs from the stored ECversion.
        /// Both paths build a temperature string and a fan string of twelve semicolon-separated
        /// values each: six for the CPU zone followed by six for the GPU zone.
        /// </summary>
        internal static void Check_Fan(bool isReCheck = false)
        {
            // Version source depends on the firmware interface: the WMI library's version-and-date
            // string, or 16 bytes read from memory offset A0 as a hex string.
            string ECversion = "";
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                ECversion = DataCenter._wmiAcpiLib2.EcFwVersionAndDate;
            }
            else
            {
                ECversion = MemoryIO.MemRwService.Read_To_Hex_String("A0", 16ul);
            }

            // Marker value written every time this method runs, before the version check.
            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "IsSupOCtest", 3, RegistryValueKind.DWord);

            // A rebuild happens when the caller forces it (fan_UserOrDefault and the retry both
            // pass true) or when the stored version string differs, including when no version is
            // stored yet.
            if (isReCheck || C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "ECversion") != ECversion)
            {
                string temp = "";
                string fan = "";
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // Zone 0x01 temperature points come from Data[0] and Data[3] to Data[7].
                    // Data[1] and Data[2] are skipped. Each value is followed by a semicolon
                    // because the zone 0x02 values are appended after them.
                    var getResult_Temp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Temp, 0x01, new byte[3] { 0, 0, 0 });
                    if (getResult_Temp.InvokeMethodResult && getResult_Temp.Flag > 0)
                    {
                        temp = temp + getResult_Temp.Data[0].ToString() + ";";
                        temp = temp + getResult_Temp.Data[3].ToString() + ";";
                        temp = temp + getResult_Temp.Data[4].ToString() + ";";
                        temp = temp + getResult_Temp.Data[5].ToString() + ";";
                        temp = temp + getResult_Temp.Data[6].ToString() + ";";
                        temp = temp + getResult_Temp.Data[7].ToString() + ";";
                    }

                    // Zone 0x01 fan points are Data[1] to Data[6], the same bytes Adv_Fan
                    // overwrites when it writes a curve.
                    var getResult_Fan = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Fan, 0x01, new byte[3] { 0, 0, 0 });
                    if (getResult_Fan.InvokeMethodResult && getResult_Fan.Flag > 0)
                    {
                        fan = fan + getResult_Fan.Data[1].ToString() + ";";
                        fan = fan + getResult_Fan.Data[2].ToString() + ";";
                        fan = fan + getResult_Fan.Data[3].ToString() + ";";
                        fan = fan + getResult_Fan.Data[4].ToString() + ";";
                        fan = fan + getResult_Fan.Data[5].ToString() + ";";
                        fan = fan + getResult_Fan.Data[6].ToString() + ";";
                    }
                }
                else
                {
                    // Legacy CPU curve: objects are counted in enumeration order, positions 4 to 9
                    // supply temperatures and positions 11 to 16 supply fan percentages, matching
                    // the constants above.
                    ManagementObjectSearcher cpu_Temp = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSI_CPU");
                    int number = 0;
                    foreach (ManagementObject mObjFan in cpu_Temp.Get())
                    {
                        switch (number)
                        {

                            case FanTemperature1:
                                temp = temp + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanTemperature2:
                                temp = temp + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanTemperature3:
                                temp = temp + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanTemperature4:
                                temp = temp + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanTemperature5:
                                temp = temp + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanTemperature6:
                                temp = temp + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanCPUT1Percentage:
                                // The first fan percentage assigns instead of appending, so the
                                // CPU fan list always starts empty on this path.
                                fan = mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanCPUT2Percentage:
                                fan = fan + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanCPUT3Percentage:
                                fan = fan + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanCPUT4Percentage:
                                fan = fan + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanCPUT5Percentage:
                                fan = fan + mObjFan["CPU"].ToString() + ";";
                                break;
                            case FanCPUT6Percentage:
                                fan = fan + mObjFan["CPU"].ToString() + ";";
                                break;
                        }
                        number++;
                    }
                }

                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // Zone 0x02 is appended after zone 0x01. Its last value has no trailing
                    // semicolon, so the finished string splits into exactly twelve parts. For
                    // example, a;b;c;d;e;f;g;h;i;j;k;l gives twelve values, the count
                    // fan_UserOrDefault indexes into.
                    var getResult_Temp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Temp, 0x02, new byte[3] { 0, 0, 0 });
                    if (getResult_Temp.InvokeMethodResult && getResult_Temp.Flag > 0)
                    {
                        temp = temp + getResult_Temp.Data[0].ToString() + ";";
                        temp = temp + getResult_Temp.Data[3].ToString() + ";";
                        temp = temp + getResult_Temp.Data[4].ToString() + ";";
                        temp = temp + getResult_Temp.Data[5].ToString() + ";";
                        temp = temp + getResult_Temp.Data[6].ToString() + ";";
                        temp = temp + getResult_Temp.Data[7].ToString();
                    }

                    var getResult_Fan = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Fan, 0x02, new byte[3] { 0, 0, 0 });
                    if (getResult_Fan.InvokeMethodResult && getResult_Fan.Flag > 0)
                    {
                        fan = fan + getResult_Fan.Data[1].ToString() + ";";
                        fan = fan + getResult_Fan.Data[2].ToString() + ";";
                        fan = fan + getResult_Fan.Data[3].ToString() + ";";
                        fan = fan + getResult_Fan.Data[4].ToString() + ";";
                        fan = fan + getResult_Fan.Data[5].ToString() + ";";
                        fan = fan + getResult_Fan.Data[6].ToString();
                    }
                }
                else
                {
                    // Legacy GPU curve: same positions as the CPU query, read from the VGA
                    // property. The sixth value of each list again has no trailing separator.
                    ManagementObjectSearcher vga_Temp = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSI_VGA");
                    int number = 0;
                    foreach (ManagementObject mObjFan in vga_Temp.Get())
                    {
                        switch (number)
                        {
                            case FanTemperature1:
                                temp = temp + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanTemperature2:
                                temp = temp + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanTemperature3:
                                temp = temp + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanTemperature4:
                                temp = temp + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanTemperature5:
                                temp = temp + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanTemperature6:
                                temp = temp + mObjFan["VGA"].ToString();
                                break;
                            case FanVGAT1Percentage:
                                fan = fan + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanVGAT2Percentage:
                                fan = fan + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanVGAT3Percentage:
                                fan = fan + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanVGAT4Percentage:
                                fan = fan + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanVGAT5Percentage:
                                fan = fan + mObjFan["VGA"].ToString() + ";";
                                break;
                            case FanVGAT6Percentage:
                                fan = fan + mObjFan["VGA"].ToString();
                                break;
                        }
                        number++;
                    }
                }

                // 檢查 

                if (string.IsNullOrWhiteSpace(temp) ||
                    string.IsNullOrWhiteSpace(fan))
                {
                    // If either string came back empty, the failure is recorded as error = FAN,
                    // the code waits two seconds, and the check runs once more with a forced
                    // rebuild. The isReCheckFan guard stops further retries.
                    if (!isReCheckFan)
                    {
                        isReCheckFan = true;
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "error", "FAN", RegistryValueKind.String);
                        // SpinUntil with a condition that always returns false simply waits the
                        // full 2000 ms timeout.
                        SpinWait.SpinUntil(() => { return false; }, 2000);
                        Check_Fan(true);
                    }
                }
                else
                {
                    // On success the same fan string becomes the default, user and high curves.
                    // Any custom User_Fan or High_Fan curve is replaced with the firmware's
                    // current curve whenever the EC version changes.
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "Default_Temp", temp, RegistryValueKind.String);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "Default_Fan", fan, RegistryValueKind.String);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_Fan", fan, RegistryValueKind.String);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_Fan", fan, RegistryValueKind.String);
                }
                // The version is stored even when capture failed, so a later call with the same
                // firmware version skips the rebuild unless it is forced.
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "ECversion", ECversion, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Seeds CPU overclock ranges and per-core values for specific CPUs on platforms whose MKT
        /// contains GT, and marks isSupportXTU. Without a reset it keeps existing presets and only
        /// adds 2 to IsSupOC.
        /// </summary>
        internal static void Check_CPU_OC()
        {
            // Ordinal, case-sensitive substring test on the MKT string. Every other platform
            // returns before any registry write.
            if (!DataCenter.PlatformInfo.MKT.Contains("GT"))
                return;
            string i7_10700kf_isSupportedMode = "";
            try
            {
                // The CPU name is lower-cased so the lower-case substrings below match. If reading
                // it throws, the string stays empty and matches nothing.
                i7_10700kf_isSupportedMode = DataCenter.PlatformInfo.CPUInfo.Name.ToLower();
            }
            catch
            {
            }


            // Qualifies either any name containing both "i9" and "hk", or one of the listed model
            // substrings. Each test is a plain substring check, so a listed substring also matches
            // longer names that contain it.
            if (i7_10700kf_isSupportedMode.Contains("i9") && i7_10700kf_isSupportedMode.Contains("hk") || // 8th~9th
                (i7_10700kf_isSupportedMode.Contains("i7-10700kf") ||
                                i7_10700kf_isSupportedMode.Contains("i9-10900kf") ||
                                i7_10700kf_isSupportedMode.Contains("i9-9900k") ||
                                i7_10700kf_isSupportedMode.Contains("i9-10900k") ||
                                i7_10700kf_isSupportedMode.Contains("i7-10700k") ||
                                i7_10700kf_isSupportedMode.Contains("i7-9700k")))
            {
                // Set before the early return below, so init sees CPU support even when the
                // presets are kept.
                isSupportXTU = true;
                int count = 0;
                // Sums NumberOfCores over every processor instance. For example, one processor
                // reporting 8 cores gives count 8, so keys _0 to _7 are written below.
                var moc = new ManagementObjectSearcher("Select * from Win32_Processor").Get();
                foreach (var mo in moc)
                {
                    count += (int.Parse(mo["NumberOfCores"].ToString()));
                }
                // Without a reset and with CPU_Preset already present, stored values are kept:
                // IsSupOC is raised by 2 (for example from 1 to 3 after the GPU check) and the
                // method ends, skipping the GPU zero writes at the end.
                if (!reset_OC)
                {
                    var cpu_preset = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "CPU_Preset");
                    if (cpu_preset != -1)
                    {
                        int isSupOC_test = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "IsSupOC");
                        isSupOC_test = isSupOC_test + 2;
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "IsSupOC", isSupOC_test, RegistryValueKind.DWord);
                        return;
                    }
                }


                // Preset table, chosen by the first branch whose substring matches. Each branch
                // writes the CPU preset, maximum and minimum, the GPU core and VRAM ranges, and
                // High_/User_CPU_Core_i for every counted core. A name that qualified above but
                // matches no branch gets only the four GPU zero writes after the chain.
                if (i7_10700kf_isSupportedMode.Contains("i9-10900k") ||
                        i7_10700kf_isSupportedMode.Contains("i9-10980hk") ||
                        i7_10700kf_isSupportedMode.Contains("i7-10700k") ||
                        i7_10700kf_isSupportedMode.Contains("i7-9700k") ||
                        i7_10700kf_isSupportedMode.Contains("i7-10700kf") ||
                        i7_10700kf_isSupportedMode.Contains("i9-10900kf"))
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Preset", "48", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Maximum", "50", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Minimum", "48", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "250", RegistryValueKind.DWord);
                    for (int i = 0; i < count; i++)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_CPU_Core_" + i, 48, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_CPU_Core_" + i, 48, RegistryValueKind.DWord);
                    }
                }
                else if (i7_10700kf_isSupportedMode.Contains("i9-8950hk"))
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Preset", "43", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Maximum", "47", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Minimum", "43", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                    for (int i = 0; i < count; i++)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_CPU_Core_" + i, 43, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_CPU_Core_" + i, 43, RegistryValueKind.DWord);
                    }
                }
                else if (i7_10700kf_isSupportedMode.Contains("i9-9980hk"))
                {
                    // For this CPU the BIOS version substring chooses between three value sets.
                    // The last branch covers any version that matches neither tested substring.
                    string bios = DataCenter.PlatformInfo.BIOS_Ver;
                    if (bios.Contains("17A6"))
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Preset", "42", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Maximum", "45", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Minimum", "42", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "250", RegistryValueKind.DWord);
                        for (int i = 0; i < count; i++)
                        {
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_CPU_Core_" + i, 42, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_CPU_Core_" + i, 42, RegistryValueKind.DWord);
                        }
                    }
                    else if (bios.Contains("17H1") || bios.Contains("17H2"))
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Preset", "48", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Maximum", "50", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Minimum", "48", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "250", RegistryValueKind.DWord);
                        for (int i = 0; i < count; i++)
                        {
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_CPU_Core_" + i, 48, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_CPU_Core_" + i, 48, RegistryValueKind.DWord);
                        }
                    }
                    else
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Preset", "42", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Maximum", "45", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Minimum", "42", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                        for (int i = 0; i < count; i++)
                        {
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_CPU_Core_" + i, 42, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_CPU_Core_" + i, 42, RegistryValueKind.DWord);
                        }
                    }
                }
                else if (i7_10700kf_isSupportedMode.Contains("i9-9900k"))
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Preset", "48", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Maximum", "50", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "CPU_Minimum", "48", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "250", RegistryValueKind.DWord);
                    for (int i = 0; i < count; i++)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_CPU_Core_" + i, 48, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_CPU_Core_" + i, 48, RegistryValueKind.DWord);
                    }
                }

                // Every qualifying CPU that reaches this point also gets its High_ and User_ GPU
                // core and VRAM values set to 0.
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);

            }

        }
        /// <summary>
        /// Light reset used once by Check_NV_OC. It rewrites only GPU_Core_Preset for the first
        /// matching adapter name, and sets IsSupOC to 1 if any adapter matched.
        /// </summary>
        internal static void ResetDefault_NV_OC()
        {
            ManagementObjectSearcher barj = new ManagementObjectSearcher("select * from Win32_VideoController");

            // Rank of the best adapter matched so far. A branch writes only when its rank is
            // higher than the current one, so with several adapters the one ranked highest in this
            // list wins, whatever order WMI returns them in.
            int m_gtx = 0;
            foreach (System.Management.ManagementObject mObj in barj.Get())
            {
                try
                {

                    string name = mObj["Name"].ToString();
                    // IndexOf with InvariantCultureIgnoreCase is a case-insensitive substring test
                    // on the adapter name. Names that match no branch leave m_gtx unchanged.
                    if (name.IndexOf("nvidia geforce gtx 1050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 1)
                        {
                            m_gtx = 1;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                        // The outer test also matches the "ti" variant, so rank 1 is written first
                        // and rank 2 then overwrites it for the longer name.
                        if (name.IndexOf("nvidia geforce gtx 1050 ti", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            if (m_gtx < 2)
                            {
                                m_gtx = 2;
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                        }
                    }


                    else if (name.IndexOf("nvidia geforce gtx 1060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 3)
                        {
                            m_gtx = 3;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce gtx 1070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 4)
                        {
                            m_gtx = 4;
                            // The "with max" name variant gets its own branch here, as in
                            // Check_NV_OC, where the VRAM maximum differs between the two.
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (name.IndexOf("nvidia geforce gtx 1080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 5)
                        {
                            m_gtx = 5;

                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce gtx 1650", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 6)
                        {
                            m_gtx = 6;
                            // For this adapter the preset depends on the CPU: 100 when GetCpuType
                            // returns either of the two tested code names, otherwise 0.
                            if (GetCpuType() == CPU_CodeName.AlderLake || GetCpuType() == CPU_CodeName.TigerLake)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }

                        }
                    }
                    else if (name.IndexOf("nvidia geforce gtx 1660 ti", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 7)
                        {
                            m_gtx = 7;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 2060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 8)
                        {
                            m_gtx = 8;

                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 2070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 9)
                        {
                            m_gtx = 9;
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 2080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 10)
                        {
                            m_gtx = 10;
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 3060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 11)
                        {
                            m_gtx = 11;

                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 3070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 12)
                        {
                            m_gtx = 12;
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {
                                // Reads the BIOS SystemFamily string. A family containing GT or GE
                                // gets a core preset of 70, and any other family gets 0.
                                string MKT = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (MKT.Contains("GT")|| MKT.Contains("GE"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "70", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                }
                            }
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 3080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 13)
                        {
                            m_gtx = 13;
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            }
                            else
                            {
                                string tempMKT = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (tempMKT.Contains("GT") || tempMKT.Contains("GE"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "70", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);

                                }

                            }
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 3050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 14)
                        {
                            m_gtx = 14;

                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                        }
                    }
                }
                catch
                {
                }
            }
            // A single matched adapter is enough to mark GPU overclock as supported.
            if (m_gtx != 0)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "IsSupOC", 1, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Writes full GPU overclock ranges for the first-ranked matching adapter. Without a reset
        /// it first runs the light reset once and returns early when presets already exist. On the
        /// very first run the light reset writes GPU_Core_Preset but not GPU_VRAM_Maximum, so the
        /// early return is skipped and the full table below is written.
        /// </summary>
        internal static void Check_NV_OC()
        {
            if (!reset_OC)
            {
                // IsSupOC_Reset marks that the light reset has run. It runs once per registry
                // state, not once per start.
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "IsSupOC_Reset") == -1)
                {
                    ResetDefault_NV_OC();
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "IsSupOC_Reset", 1, RegistryValueKind.DWord);
                }
                // Both values present means a full table was written before, so stored user values
                // are kept and only the support flag is set.
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset") != -1 &&
                    C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum") != -1)
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "IsSupOC", 1, RegistryValueKind.DWord);
                    return;
                }
            }


            // Full table. For the adapter ranked highest it writes the core preset, maximum and
            // minimum, the VRAM preset, minimum and maximum, and High_ and User_ core and VRAM
            // values, using the same rank rule as ResetDefault_NV_OC.
            ManagementObjectSearcher barj = new ManagementObjectSearcher("select * from Win32_VideoController");

            int m_gtx = 0;
            foreach (System.Management.ManagementObject mObj in barj.Get())
            {
                try
                {

                    string name = mObj["Name"].ToString();
                    // Same case-insensitive substring matching as the light reset. The try around
                    // each adapter means one failing adapter, such as one with a null Name, does
                    // not stop the others.
                    if (name.IndexOf("nvidia geforce gtx 1050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 1)
                        {
                            m_gtx = 1;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "250", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                        // The "ti" variant overwrites the rank 1 values with a larger core maximum
                        // (200 instead of 150).
                        if (name.IndexOf("nvidia geforce gtx 1050 ti", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            if (m_gtx < 2)
                            {
                                m_gtx = 2;
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "250", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }


                    else if (name.IndexOf("nvidia geforce gtx 1060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 3)
                        {
                            m_gtx = 3;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce gtx 1070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 4)
                        {
                            m_gtx = 4;
                            // For this adapter the two name variants share the core range but
                            // differ in VRAM maximum: 300 with "with max", 350 without.
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (name.IndexOf("nvidia geforce gtx 1080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 5)
                        {
                            m_gtx = 5;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce gtx 1650", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 6)
                        {
                            m_gtx = 6;
                            // The CPU code name decides both the preset and the ranges: 100 with
                            // 150/150 maxima for the two tested code names, otherwise 0 with
                            // 160/500.
                            if (GetCpuType() == CPU_CodeName.AlderLake || GetCpuType() == CPU_CodeName.TigerLake)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "150", RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "160", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "500", RegistryValueKind.DWord);
                            }
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }

                    }
                    else if (name.IndexOf("nvidia geforce gtx 1660 ti", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 7)
                        {
                            m_gtx = 7;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "180", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "500", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 2060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 8)
                        {
                            m_gtx = 8;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 2070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 9)
                        {
                            m_gtx = 9;
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "350", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }

                    else if (name.IndexOf("nvidia geforce rtx 2080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 10)
                        {
                            m_gtx = 10;
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "300", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 3060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // From this adapter onward, High_ and User_ core values are written next
                        // to GPU_Core_Preset, and the VRAM maximum is 200.
                        if (m_gtx < 11)
                        {
                            m_gtx = 11;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 3070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 12)
                        {
                            m_gtx = 12;
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);

                            }
                            else
                            {
                                // Without "with max", a SystemFamily containing GT or GE sets the
                                // preset and both High_ and User_ core values to 70, and any other
                                // family sets all three to 0.
                                string MKT = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (MKT.Contains("GT") || MKT.Contains("GE"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "70", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", "70", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", "70", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 3080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 13)
                        {
                            m_gtx = 13;
                            if (name.IndexOf("with max", StringComparison.InvariantCultureIgnoreCase) >= 0)
                            {

                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                            else
                            {
                                string tempMKT = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                if (tempMKT.Contains("GT") || tempMKT.Contains("GE"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "70", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", "70", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", "70", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                            }
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 3050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 14)
                        {
                            m_gtx = 14;
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "150", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "150", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 4050", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 15)
                        {
                            m_gtx = 15;
                            // For the adapters from here down, a preset of 100 needs both one of
                            // the two tested CPU code names and a SystemFamily containing GT, GP
                            // or GE. Any other combination gets 0.
                            if (GetCpuType() == CPU_CodeName.AlderLake || GetCpuType() == CPU_CodeName.TigerLake)
                            {
                                string tempMKT = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                
                                if (tempMKT.Contains("GT") || tempMKT.Contains("GP") || tempMKT.Contains("GE"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            }
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 4060", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 16)
                        {
                            m_gtx = 16;
                            if (GetCpuType() == CPU_CodeName.AlderLake || GetCpuType() == CPU_CodeName.TigerLake)
                            {
                                string tempMKT = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                                
                                if (tempMKT.Contains("GT") || tempMKT.Contains("GP") || tempMKT.Contains("GE"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            }
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 4070", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 17)
                        {
                            m_gtx = 17;
                            if (GetCpuType() == CPU_CodeName.AlderLake || GetCpuType() == CPU_CodeName.TigerLake)
                            {
                                string tempMKT = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");

                                if (tempMKT.Contains("GT") || tempMKT.Contains("GP") || tempMKT.Contains("GE"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            }
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 4080", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 18)
                        {
                            m_gtx = 18;
                            if (GetCpuType() == CPU_CodeName.AlderLake || GetCpuType() == CPU_CodeName.TigerLake)
                            {
                                string tempMKT = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");

                                if (tempMKT.Contains("GT") || tempMKT.Contains("GP") || tempMKT.Contains("GE"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            }
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                    else if (name.IndexOf("nvidia geforce rtx 4090", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (m_gtx < 19)
                        {
                            m_gtx = 19;
                            if (GetCpuType() == CPU_CodeName.AlderLake || GetCpuType() == CPU_CodeName.TigerLake)
                            {
                                string tempMKT = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
                               
                                if (tempMKT.Contains("GT") || tempMKT.Contains("GP") || tempMKT.Contains("GE"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "100", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 100, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 100, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                                }
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Preset", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", 0, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", 0, RegistryValueKind.DWord);
                            }
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_Core_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Preset", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Minimum", "0", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GPU_VRAM_Maximum", "200", RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", 0, RegistryValueKind.DWord);
                        }
                    }
                }
                catch
                {
                }
            }
            // Marks GPU overclock support when any adapter matched, just as the light reset does.
            if (m_gtx != 0)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "IsSupOC", 1, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Returns true when a signed driver looks like one of the listed tuning devices. The first
        /// query matches on device name and listed id substrings, and the second on a hardware-id
        /// pattern, where any row is enough. Only ManagementException is caught. Other exceptions
        /// reach the caller.
        /// </summary>
        internal static bool Get_DPTF_Model()
        {
            bool ifContain = false;
            try
            {
                // WQL LIKE with % wildcards matches any DeviceName containing the text, including
                // the trailing space.
                ManagementObjectSearcher getDPTF_PnpDevice = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPSignedDriver Where DeviceName Like \"%Tuning Processor %\"");
                foreach (ManagementObject obj in getDPTF_PnpDevice.Get())
                {
                    // Lower-cased so the lower-case vendor and device substrings below match
                    // regardless of how the id is written.
                    string hardwareId = obj.GetPropertyValue("HardWareID").ToString().ToLower();
                    // This unbraced if governs the nested if below, so empty ids skip the checks.
                    if (hardwareId.Length > 0)

                        if (hardwareId.Contains("ven_8086"))
                        {
                            // Only the listed device substrings under the listed vendor substring
                            // count. Returning from inside the loop ends the search at the first
                            // match.
                            if (hardwareId.Contains("dev_1903") ||
                                hardwareId.Contains("dev_9a03"))
                            {
                                ifContain = true;
                                return ifContain;//有就跳出
                            }
                        }
                }

                // Second query, reached only when the first found no match. Any row at all makes
                // the result true.
                ManagementObjectSearcher getDPTF_PnpDeviceAlderLake = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPSignedDriver WHERE HardWareId LIKE '%VID8086_DTT%'");
                foreach (ManagementObject obj in getDPTF_PnpDeviceAlderLake.Get())
                {
                    ifContain = true;
                    return ifContain;
                }
            }
            catch (ManagementException)
            {
                // A WMI failure is reported as "not present" instead of being thrown.
                ifContain = false;
            }
            return ifContain;
        }
        #endregion
        #region regedit
        #region 初始化regedit
        /// <summary>
        /// Chooses Scenario_Info.Index at start-up. A stored Mode is used unless this is the first
        /// start after Windows setup finished. Otherwise a default is picked from CPU and platform
        /// traits and all per-scenario defaults are seeded. Along the way it may save the live
        /// keyboard and brightness levels into the current scenario.
        /// </summary>
        internal static void GetScenarioIndex()
        {
            bool isOOBE = false;
            // Windows records its setup progress in ImageState. The value IMAGE_STATE_COMPLETE
            // means setup has finished.
            string imageState = C_Registry.GetExternKeyValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Setup\State", "ImageState");

            if (imageState == "IMAGE_STATE_COMPLETE")
            {
                // OOBE works as a three-state marker. It is 1 while setup is unfinished. On the
                // first start with setup complete it is still 1, so isOOBE is set, and it is then
                // changed to 2. Later starts read 2 and keep the stored Mode.
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "OOBE") != -1)
                {
                    if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "OOBE") == 1)
                    {
                        isOOBE = true;
                    }
                }
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OOBE", 2, RegistryValueKind.DWord);
            }
            else if (!string.IsNullOrWhiteSpace(imageState))
            {
                // Setup not finished: mark 1 so the first start after completion is treated as
                // first run. A blank or missing ImageState leaves OOBE as it is.
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OOBE", 1, RegistryValueKind.DWord);
            }

            

            // Captures the current keyboard byte the first time, so later code has a KeyBoard
            // value to restore.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario", "KeyBoard") == -1)
            {
                Defatult_KeyboardLight();
            }

            // Seeds scenarios 4 and 5 only when scenario 4 has no Performance value, so existing
            // user settings are not overwritten.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "Performance") == -1)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Performance", 3, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Performance", 1, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Fan", 0, RegistryValueKind.DWord);
            }

            // IsLoad is cleared here on every start.
            Scenario_Info.IsLoad = false;

            // Normal start: the stored Mode exists and this is not the first start after setup.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "Mode") != -1 && !isOOBE)
            {
                Scenario_Info.Index = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "Mode");
                // In non-G mode, the keyboard and screen levels present at start-up are saved into
                // the selected scenario, and the method then returns.
                if (!Is_G_Mode)
                {
                    int StartKB_Data = 0;
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x00, new byte[6] { 0, 0, 0, 0, 0, 0 });
                        if (getResult.InvokeMethodResult && getResult.Flag > 0)
                        {
                            // Only the low two bits of the keyboard byte are kept as the level, so
                            // a byte of 0x82 gives KB 2.
                            StartKB_Data = getResult.Data[3] & (0x3);
                        }
                    }
                    else
                    {
                        bool tf = false;
                        StartKB_Data = (int)WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out tf) & (0x3);
                    }


                    // A scenario write in progress must not be overwritten with live levels, so
                    // sampling stops here.
                    if (curretnSetValue)
                    {
                        return;
                    }

                    int StartPB_Data = 0;
                    try
                    {
                        // Screen brightness from the display helper. Any failure stores 0.
                        StartPB_Data = GameCenter.CDisplaySettings.GetBrightnessValue();
                    }
                    catch
                    {
                        StartPB_Data = 0;
                    }
                    // Saves into the KB and PB values of the selected scenario only. An index
                    // outside 0 to 5 saves nothing.
                    switch (Scenario_Info.Index)
                    {
                        case 0:
                            C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                            break;
                        case 1:
                            C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                            break;
                        case 2:
                            C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                            break;
                        case 3:
                            C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                            break;
                        case 4:
                            C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                            break;
                        case 5:
                            C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                            break;
                    }
                    // Non-G mode ends here. The ChangeMode and KeyBoard checks below apply to G
                    // mode only.
                    return;
                }

                // ChangeMode 1 is a one-shot request to switch to scenario 1. It is changed to 2
                // so the next start keeps the stored Mode.
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "ChangeMode") == 1)
                {
                    Scenario_Info.Index = 1;
                    C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Mode", Scenario_Info.Index, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ChangeMode", 2, RegistryValueKind.DWord);                    
                }

                // Captures the keyboard byte if it was never stored. This is normally done at the
                // top of the method, so it only runs when that earlier capture left no value.
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario", "KeyBoard") == -1)
                {
                    Defatult_KeyboardLight();
                    return;
                }
            }
            else
            {

                
                // First run, or first start after setup: OSD is set to 5 and every scenario's
                // defaults are rewritten.
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", 5, RegistryValueKind.DWord);

                // CPU information chooses the default scenario in the branches below.
                var CPU = DataCenter.PlatformInfo.CPUInfo;
            


                // Scenarios 0 and 1 get Performance 0 before the default is chosen.
                C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "Performance", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Performance", 0, RegistryValueKind.DWord);
                //N系列和GT系列分開
                if (!CPU.IsIntel)
                {
                    // When the CPU does not report IsIntel, the default is scenario 2.
                    Scenario_Info.Index = 2;
                    Scenario_Info.Performance = 2;
                    Scenario_Info.Fan = 0;
                }
                else if (C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily").Contains(@"GT"))
                {
                    //GT系列
                    C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "Intelligent", 0, RegistryValueKind.DWord);
                    // A SystemFamily containing GT also gets Intelligent 0 and defaults to
                    // scenario 1.
                    Scenario_Info.Index = 1;
                    Scenario_Info.Performance = 2;
                    Scenario_Info.Fan = 0;
                }
                else if (Get_DPTF_Model())
                {
                    // When Get_DPTF_Model finds a tuning device, the default is scenario 2.
                    Scenario_Info.Index = 2;
                    Scenario_Info.Performance = 2;
                    Scenario_Info.Fan = 0;
                }
                else
                {
                    //GL系列
                    Scenario_Info.Index = 1;
                    // Everything else defaults to scenario 1.
                    Scenario_Info.Performance = 0;
                    Scenario_Info.Fan = 0;
                }
                // Any stored ChangeMode value, whatever it is, overrides the choice above with
                // scenario 1.
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "ChangeMode") != -1)
                {
                    Scenario_Info.Index = 1;
                    Scenario_Info.Performance = 0;
                    Scenario_Info.Fan = 0;
                }


                // Seeds the remaining Performance and Fan values. init calls getScenarioDetail
                // right after this method returns, so these registry values replace the
                // Performance and Fan fields set in the branches above.
                C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "Performance", 2, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "Performance", 2, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Performance", 3, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Performance", 1, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                // Persists the chosen index as both Mode and OC.
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Mode", Scenario_Info.Index, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", Scenario_Info.Index, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Stores the current keyboard byte as KeyBoard. On the version 2 path the full Data[3]
        /// byte is stored, and on the legacy path only its low two bits. If the version 2 read
        /// fails, the EC_KB fallback used elsewhere is written instead and nothing is stored.
        /// </summary>
        internal static void Defatult_KeyboardLight()
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                // Blocks Brightness sampling while the EC is being touched. The flag is cleared
                // again before return.
                userCurrentSetBrightness = true;

                var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x00, new byte[6] { 0, 0, 0, 0, 0, 0 });
                byte testbyte = 0;
                if (getResult.InvokeMethodResult && getResult.Flag > 0)
                {                    
                    testbyte = getResult.Data[3];
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "KeyBoard", (int)testbyte, RegistryValueKind.DWord);
                }
                else
                {
                    // Same fallback as in init: a saved EC_KB above 127 is written back with bit 1
                    // cleared.
                    var on_off = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "EC_KB");
                    if (on_off > 127)
                    {
                        on_off = on_off & 253;
                        var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)on_off });
                    }
                }

                userCurrentSetBrightness = false;

                return;
            }
            else
            {
                userCurrentSetBrightness = true;
                bool tf = false;
                uint u3data = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out tf);
                if (tf)
                {
                    // Legacy path stores only the level bits. For example, 0x82 gives 2.
                    int Data_Switch = (int)u3data & (0x3);
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "KeyBoard", Data_Switch, RegistryValueKind.DWord);
                }
                userCurrentSetBrightness = false;
            }
        }
        #region 初始OSD值 part2
        /// <summary>
        /// Rewrites default Performance values for scenarios 0, 1, 2 and 4, and Fan values for 0, 2
        /// and 4. Scenarios 3 and 5, and scenario 1's Fan, are left unchanged.
        /// </summary>
        internal static void Default_P_Regedit_Userscenario()
        {
            C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "Performance", 1, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "Fan", 0, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Performance", 1, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "Performance", 2, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "Fan", 0, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Performance", 3, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Fan", 0, RegistryValueKind.DWord);
        }
        #endregion

        /// <summary>
        /// The OSD index is one less than the incoming Index. For example, a JSON Index of 3 stores
        /// OSD 2.
        /// </summary>
        internal static void SetOSD_Regedit(string StrData)
        {
            Scenario_Index OSD = EX_JSON.JSONDeSerializer<Scenario_Index>(StrData);
            C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", OSD.Index - 1, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Usage counter under the Record key: an absent value (-1) becomes 1, and any other value
        /// is incremented. For example, 4 becomes 5.
        /// </summary>
        private static void setRecord(string key)
        {
            int getValueInt = C_Registry.GetKeyIntValue(@"Component\Base Module\Record", key);
            if (getValueInt.ToString() == "-1")
            {
                C_Registry.SetKeyValue(@"Component\Base Module\Record", key, "1", RegistryValueKind.DWord);
            }
            else
            {
                getValueInt++;
                C_Registry.SetKeyValue(@"Component\Base Module\Record", key, getValueInt.ToString(), RegistryValueKind.DWord);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Debounces scenario requests. Each call replaces the pending index and restarts the
        /// two-second timer, so a burst of calls applies only the last index, two seconds after the
        /// final call. init must have created shiftTimer first.
        /// </summary>
        internal static void SetIntelligent(int scenarioIndex = 0)
        {
            DataCenter.scenarioIndex = scenarioIndex;
            shiftTimer.Stop();
            shiftTimer.Start();
        }

        /// <summary>
        /// Switches to a new scenario, taken from JSON or from an index alone. While one switch is
        /// running, later calls only record their request, and the running call replays the newest
        /// recorded request before returning. The switch writes the registry, adjusts the EC for
        /// scenarios being left or entered, saves the previous scenario's live levels, then reloads
        /// and applies the new scenario.
        /// </summary>
        internal static void SetScenarioMode(string StrData, int scandCode_ScenarioIndex = 0)
        {
            // Re-entry while busy: only the latest request is kept. A null StrData also records
            // its index, so either a JSON or an index-only request is replayed later.
            if (seting_UserScenarioMode)
            {
                userSetStorage = StrData;
                if (StrData == null)
                {
                    seting_UserScenarioForNull_index = scandCode_ScenarioIndex;
                }
                return;
            }

            // Marks the switch as running and blocks Brightness sampling until setScenario clears
            // the flag.
            seting_UserScenarioMode = true;
            userCurrentSetBrightness = true;
            // The previous index decides which scenario's levels are saved and which EC state is
            // undone when leaving it.
            int PreScenarioIndex = Scenario_Info.Index;
            if (StrData == null)
            {
                // An index-only request keeps the other Scenario_Info fields. A JSON request
                // replaces the whole object.
                Scenario_Info.Index = scandCode_ScenarioIndex;
            }
            else
            {
                Scenario_Info = EX_JSON.JSONDeSerializer<Scenario_Index>(StrData);
            }
            // The index is written to ONEMSI, OSD, Mode and OC before any hardware change, so the
            // registry shows the new scenario even if a legacy EC read fails below.
            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ONEMSI", Scenario_Info.Index.ToString(), RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", 5, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Mode", Scenario_Info.Index, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", Scenario_Info.Index, RegistryValueKind.DWord);

            // EC adjustments and level saving happen only on an actual change. Re-selecting the
            // same index goes straight to reapplying it.
            if (PreScenarioIndex != Scenario_Info.Index)
            {
                // Entering scenario 4 in G mode saves the keyboard state as KeyBoard and turns the
                // level bits off, as in init.
                if (Scenario_Info.Index == 4 && Is_G_Mode)
                {
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        userCurrentSetBrightness = true;

                        var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x00, new byte[6] { 0, 0, 0, 0, 0, 0 });                       
                        byte testbyte = 0;
                        if (getResult.InvokeMethodResult && getResult.Flag > 0)
                        {
                            testbyte = getResult.Data[3];
                            // On the version 2 path the full keyboard byte is saved as KeyBoard,
                            // so leaving scenario 4 can restore it exactly.
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "KeyBoard", (int)testbyte, RegistryValueKind.DWord);

                            // Only bit 7 is kept. For example, 0x83 becomes 0x80, which is saved
                            // as EC_KB and written to 0xD3.
                            int a = testbyte - testbyte.SetBit(7, false);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "EC_KB", a, RegistryValueKind.DWord);
                            var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)a });
                        }
                        else
                        {
                            var on_off = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "EC_KB");
                            if (on_off > 127)
                            {
                                on_off = on_off & 253;
                                var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)on_off });
                            }
                        }

                        userCurrentSetBrightness = false;
                    }
                    else
                    {
                        userCurrentSetBrightness = true;
                        bool tf = false;
                        uint u3DataKB = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out tf);
                        if (tf)
                        {
                            // The legacy path saves only the level bits as KeyBoard, then writes
                            // the byte with its low seven bits removed. For example, 0x82 saves 2
                            // and writes 0x80.
                            int i2DataKB = (int)u3DataKB & (0x3);
                            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "KeyBoard", i2DataKB, RegistryValueKind.DWord);
                            uint u = u3DataKB & 0b0111_1111;
                            WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, (u3DataKB - u));
                        }


                        userCurrentSetBrightness = false;
                    }

                }
                // Leaving scenario 3 clears bit 4 of 0xD4. On the legacy path a failed read
                // clears seting_UserScenarioMode and returns from the whole method.
                if (PreScenarioIndex == 3)
                {
                    // Reads the 0xD4 byte through Get_EC selector 0x01. If the read fails,
                    // testbyte stays 0, bit 4 tests clear, and nothing is written.
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x01, new byte[3] { 0, 0, 0 });
                        byte testbyte = 0;
                        if (getResult.InvokeMethodResult && getResult.Flag > 0)
                        {
                            testbyte = getResult.Data[0];
                        }

                        if (testbyte.GetBit(4))
                        {
                            testbyte = testbyte.SetBit(4, false);
                            var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD4, new byte[1] { testbyte });
                            if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                                Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", testbyte) + setResult.Message);
                        }
                    }
                    else
                    {
                        bool tf = false;
                        uint u3DataD4 = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F4, out tf);

                        if (!tf)
                        {
                            seting_UserScenarioMode = false;
                            return;
                        }
                        if ((u3DataD4 & 16u) == 16u)
                        {
                            // Subtracting 16 clears bit 4 only because the bit was just tested as
                            // set. For example, 0x31 becomes 0x21.
                            uint u = unchecked(u3DataD4 - 16);
                            WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F4, u);
                        }
                    }
                }
                else
                {
                    // Leaving scenario 4 in G mode restores the keyboard. The version 2 path
                    // writes the saved KeyBoard value back to 0xD3 and EC_KB.
                    if (PreScenarioIndex == 4 && Is_G_Mode)
                    {
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            userCurrentSetBrightness = true;

                            var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x00, new byte[6] { 0, 0, 0, 0, 0, 0 });
                            if (getResult.InvokeMethodResult && getResult.Flag > 0)
                            {
                                byte testbyte = getResult.Data[3];
                                int KB_on_off = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "KeyBoard");
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "EC_KB", KB_on_off, RegistryValueKind.DWord);
                                // The saved KeyBoard value is the full byte captured on entry, so
                                // the original level and bit 7 are both restored.
                                var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)KB_on_off });
                            }
                            else
                            {
                                var on_off = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "EC_KB");
                                if (on_off > 127)
                                {
                                   var value =  C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "KeyBoard");
                                    on_off = on_off & 253;
                                    var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)on_off });
                                }
                            }

                            userCurrentSetBrightness = false;
                        }
                        else
                        {
                            userCurrentSetBrightness = true;
                            bool tf = false;
                            uint u3DataKB = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out tf);


                            if (tf)
                            {
                                uint u = u3DataKB & 0b0111_1111;
                                int KB_on_off = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "KeyBoard");
                                // The legacy path restores a fixed level of 3 on top of the kept
                                // upper bits instead of the saved value. For example, 0x80 becomes
                                // 0x83.
                                WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, (u3DataKB - u + 3));
                            }


                            userCurrentSetBrightness = false;
                        }
                    }

                    // Entering scenario 3 sets bit 4 of 0xD4, the reverse of the block above that
                    // runs when leaving it.
                    if (Scenario_Info.Index == 3)
                    {
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x01, new byte[3] { 0, 0, 0 });
                            byte testbyte = 0;
                            if (getResult.InvokeMethodResult && getResult.Flag > 0)
                            {
                                testbyte = getResult.Data[0];
                            }
                            // If the v2 read failed, nothing is written.
                            if (getResult.InvokeMethodResult && getResult.Flag > 0 && !testbyte.GetBit(4))
                            {
                                testbyte = testbyte.SetBit(4, true);
                                var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD4, new byte[1] { testbyte });
                                if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                                    Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", testbyte) + setResult.Message);
                            }

                        }
                        else
                        {
                            bool tf = false;
                            uint u3DataD4 = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F4, out tf);

                            if (!tf)
                            {
                                seting_UserScenarioMode = false;
                                return;
                            }
                            if ((u3DataD4 & 16u) != 16u)
                            {
                                // Adding 16 sets bit 4 only when it was clear. For example, 0x21
                                // becomes 0x31.
                                uint u = unchecked(u3DataD4 + 16);
                                WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F4, u);
                            }
                        }
                    }
                }

                // In non-G mode the live keyboard and screen levels are saved into the scenario
                // being left, so returning to it later restores what the user had.
                if (!Is_G_Mode)
                {

                    if (!curretnSetValue)
                    {
                        // Only the low two bits of the keyboard byte are saved as the level.
                        int StartKB_Data = 0;
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x00, new byte[6] { 0, 0, 0, 0, 0, 0 });
                            if (getResult.InvokeMethodResult && getResult.Flag > 0)
                            {
                                StartKB_Data = getResult.Data[3] & (0x3);
                            }
                        }
                        else
                        {
                            bool tf = false;
                            StartKB_Data = (int)WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out tf) & (0x3);
                        }

                        int StartPB_Data = 0;
                        try
                        {
                            StartPB_Data = GameCenter.CDisplaySettings.GetBrightnessValue();
                        }
                        catch
                        {
                            StartPB_Data = 0;
                        }


                        // Saves into the previous scenario, not the new one. The new scenario's
                        // stored levels are applied afterwards by setScenario.
                        switch (PreScenarioIndex)
                        {
                            case 0:
                                C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                                break;
                            case 1:
                                C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                                break;
                            case 2:
                                C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                                break;
                            case 3:
                                C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                                break;
                            case 4:
                                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                                break;
                            case 5:
                                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                                break;
                        }
                    }
                }
                else
                {
                    // G mode writes ONEMSI again as an integer, where the earlier write used the
                    // index's string form.
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ONEMSI", Scenario_Info.Index, RegistryValueKind.DWord);
                }
            }

            if (Is_G_Mode)
            {
                
                // In G mode, a request for scenario 5 stores its Performance and Fan into
                // 5_Scenario before the reload below, so the custom values survive the reload.
                if (Scenario_Info.Index == 5) // 自訂 第三頁
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Performance", Scenario_Info.Performance, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Fan", Scenario_Info.Fan, RegistryValueKind.DWord);
                }
            }
            // Reloads the target scenario from the registry and applies it. This reload is what
            // gives effect to the KB and PB saved for scenarios when they were left earlier.
            getScenarioDetail(Scenario_Info.Index);
            setScenario();
            // No JSON request is pending, which includes the case where the newest queued request
            // was index-only. The busy flag is cleared, and any queued index is replayed once with
            // the pending slot reset first.
            if (string.IsNullOrEmpty(userSetStorage))
            {
                seting_UserScenarioMode = false;

                if (seting_UserScenarioForNull_index != -1)
                {
                    // The pending slot is cleared before the recursive call, so the replayed call
                    // does not find its own index still queued.
                    int temp_scandCode_ScenarioIndex = seting_UserScenarioForNull_index;
                    seting_UserScenarioForNull_index = -1;
                    SetScenarioMode(null, temp_scandCode_ScenarioIndex);
                }
                return;
            }


            // A queued JSON request for the index just applied is dropped. A request for a
            // different index is replayed after the busy flag is cleared, so the replay is not
            // itself queued.
            if (EX_JSON.JSONDeSerializer<Scenario_Index>(userSetStorage).Index == Scenario_Info.Index)
            {
                userSetStorage = string.Empty;
                seting_UserScenarioMode = false;
            }
            else
            {
                seting_UserScenarioMode = false;
                SetScenarioMode(userSetStorage);
            }
        }


        /// <summary>
        /// Saves the current keyboard and screen levels into the current scenario. The call blocks
        /// for about 1.5 seconds because of the sleep in Brightness.
        /// </summary>
        public static void GetCruurnetBrightness()
        {
            Brightness();
        }


        /// <summary>
        /// Saves the live keyboard level (low two bits) and screen brightness into the current
        /// scenario's KB and PB, unless a keyboard write or a scenario write is in progress. It
        /// then sleeps 1.5 seconds in every case.
        /// </summary>
        private static void Brightness()
        {
            if (!userCurrentSetBrightness)
            {
                int StartKB_Data = 0;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x00, new byte[6] { 0, 0, 0, 0, 0, 0 });
                    if (getResult.InvokeMethodResult && getResult.Flag > 0)
                    {
                        StartKB_Data = getResult.Data[3] & (0x3);
                    }
                }
                else
                {
                    bool tf = false;
                    StartKB_Data = (int)WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out tf) & (0x3);
                }

                // A scenario write in progress makes the method return before the sleep and the
                // finally block.
                if (curretnSetValue)
                {
                    return;
                }
                int StartPB_Data = 0;
                try
                {
                    StartPB_Data = GameCenter.CDisplaySettings.GetBrightnessValue();
                }
                catch
                {
                    StartPB_Data = 0;
                }
                // Writes to the currently selected scenario. An index outside 0 to 5 saves
                // nothing.
                switch (Scenario_Info.Index)
                {
                    case 0:
                        C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                        break;
                    case 1:
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                        break;
                    case 2:
                        C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                        break;
                    case 3:
                        C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                        break;
                    case 4:
                        C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                        break;
                    case 5:
                        
                        C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "KB", StartKB_Data, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "PB", StartPB_Data, RegistryValueKind.DWord);
                        break;
                }

            }
            try
            {
                // The sleep runs whether or not sampling happened. The catches absorb interruption
                // and abort, and the finally prints the thread name, which is empty for unnamed
                // threads.
                Thread.Sleep(1500);
            }
            catch (ThreadInterruptedException)
            {
            }
            catch (ThreadAbortException)
            {
            }
            catch
            {
            }
            finally
            {
                Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Stores the requested scenario values from JSON and applies them. curretnSetValue is
        /// raised for the duration so no sampling path overwrites the incoming KB and PB.
        /// </summary>
        internal static void SetScenarioIndex(string StrData)
        {
            curretnSetValue = true;
            // The previous index is kept but not used by the steps that follow.
            int PreScenarioIndex = Scenario_Info.Index;
            Scenario_Info = EX_JSON.JSONDeSerializer<Scenario_Index>(StrData);
            // Mode and OC follow the new index, as in SetScenarioMode.
            C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Mode", Scenario_Info.Index, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", Scenario_Info.Index, RegistryValueKind.DWord);
            switch (Scenario_Info.Index)
            {
                case 0:
                    // Fan is stored only when DataCenter.isGaming is true. KB and PB are always
                    // stored.
                    if (DataCenter.isGaming)
                    {

                        C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "Fan", Scenario_Info.Fan, RegistryValueKind.DWord);
                    }
                    C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "KB", Scenario_Info.KB, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\0_Scenario\", "PB", Scenario_Info.PB, RegistryValueKind.DWord);
                    break;
                case 1:
                    if (DataCenter.isGaming)
                    {

                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", Scenario_Info.Fan, RegistryValueKind.DWord);
                    }
                    C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "KB", Scenario_Info.KB, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "PB", Scenario_Info.PB, RegistryValueKind.DWord);
                    break;
                case 2:
                    if (DataCenter.isGaming)
                    {

                        C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "Fan", Scenario_Info.Fan, RegistryValueKind.DWord);
                    }
                    C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "KB", Scenario_Info.KB, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\2_Scenario\", "PB", Scenario_Info.PB, RegistryValueKind.DWord);
                    break;
                case 3:
                    if (DataCenter.isGaming)
                    {

                        C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "Fan", Scenario_Info.Fan, RegistryValueKind.DWord);
                    }
                    C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "KB", Scenario_Info.KB, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "PB", Scenario_Info.PB, RegistryValueKind.DWord);
                    break;
                case 4:
                    if (DataCenter.isGaming)
                    {

                        C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Fan", Scenario_Info.Fan, RegistryValueKind.DWord);
                    }

                    C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "KB", Scenario_Info.KB, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "PB", Scenario_Info.PB, RegistryValueKind.DWord);
                    break;
                case 5:
                    // Scenario 5 stores Performance only when isGaming is true, and always stores
                    // its Fan.
                    if (DataCenter.isGaming)
                    {

                        C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Performance", Scenario_Info.Performance, RegistryValueKind.DWord);
                    }
                    C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "Fan", Scenario_Info.Fan, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "KB", Scenario_Info.KB, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\5_Scenario\", "PB", Scenario_Info.PB, RegistryValueKind.DWord);
                    break;
            }
            // Reloads the stored values into Scenario_Info and applies them, so any value not
            // written above comes from the registry.
            getScenarioDetail(Scenario_Info.Index);
            setScenario();
            curretnSetValue = false;
        }

        /// <summary>
        /// Stores a custom fan curve string as User_Fan when DataCenter.isGaming is true, otherwise
        /// as High_Fan, and then reapplies the current fan mode. setFan mode 1 chooses between the
        /// same two values using Is_G_Mode.
        /// </summary>
        internal static void SetAdvanced_Data(string StrData)
        {
            Scenario_FanAdvanced FanAvanced_Setting = EX_JSON.JSONDeSerializer<Scenario_FanAdvanced>(StrData);
            if (DataCenter.isGaming)
            {

                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_Fan", FanAvanced_Setting.Advanced, RegistryValueKind.String);

            }
            else
            {

                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_Fan", FanAvanced_Setting.Advanced, RegistryValueKind.String);
            }
            setFan(Scenario_Info.Fan);
        }
        /// <summary>
        /// Stores only the requested Fan value for scenario 1, when CPU support has a non-null
        /// preset or when GPU support is on. Presets themselves are not written here.
        /// </summary>
        internal static void SetOC_FanReg(string StrData)
        {
            // Replaces the shared User_Data object with the request.
            User_Data = EX_JSON.JSONDeSerializer<User_DefalutData>(StrData);
            if (DefalutInfo.SupportOC_CPU == 1)
            {
                if (User_Data.CPU_Preset != null)
                {

                    int count = User_Data.CPU_Preset.Split(';').Length - 1;
                    switch (Scenario_Info.Index)
                    {
                        case 1:
                            C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", User_Data.Fan, RegistryValueKind.DWord);
                            break;
                    }
                }
            }

            if (DefalutInfo.SupportOC_GPU == 1)
            {
                switch (Scenario_Info.Index)
                {
                    case 1:
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", User_Data.Fan, RegistryValueKind.DWord);
                        break;
                }
            }
        }
        /// <summary>
        /// Stores requested overclock values for scenario 1 (High_ keys) or 5 (User_ keys), stores
        /// scenario 1's Fan, and applies a fan change immediately unless the scenario is 5.
        /// </summary>
        internal static void SetOC_Data(string StrData)
        {
            User_Data = EX_JSON.JSONDeSerializer<User_DefalutData>(StrData);
            if (DefalutInfo.SupportOC_CPU == 1)
            {
                if (User_Data.CPU_Preset != null)
                {

                    // The preset string is expected to end with a semicolon. One less than the
                    // part count gives the number of cores. For example, 48;48;47; splits into
                    // four parts, so cores 0 to 2 get 48, 48 and 47.
                    string[] str = User_Data.CPU_Preset.Split(';');
                    int count = str.Length - 1;
                    switch (Scenario_Info.Index)
                    {
                        case 1:
                            for (int i = 0; i < count; i++)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_CPU_Core_" + i, str[i], RegistryValueKind.DWord);
                            }
                            C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", User_Data.Fan, RegistryValueKind.DWord);
                            break;
                        case 5:
                            for (int i = 0; i < count; i++)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_CPU_Core_" + i, str[i], RegistryValueKind.DWord);
                            }
                            break;
                    }
                }
            }

            if (DefalutInfo.SupportOC_GPU == 1)
            {
                switch (Scenario_Info.Index)
                {
                    case 1:
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_Core", User_Data.GPU_Core_Preset, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "High_GPU_VRAM", User_Data.GPU_VRAM_Preset, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", User_Data.Fan, RegistryValueKind.DWord);
                        break;
                    case 5:
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_Core", User_Data.GPU_Core_Preset, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "User_GPU_VRAM", User_Data.GPU_VRAM_Preset, RegistryValueKind.DWord);
                        break;
                }
            }

            // With no overclock support at all, only scenario 1's Fan is stored.
            if (DefalutInfo.SupportOC_GPU != 1 && DefalutInfo.SupportOC_CPU != 1)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", User_Data.Fan, RegistryValueKind.DWord);
            }
            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", Scenario_Info.Index, RegistryValueKind.DWord);
            // Scenario 5 never applies the fan here. Other scenarios call setFan only when the
            // requested Fan differs from the current one, and update Scenario_Info first.
            if (Scenario_Info.Index != 5)
            {
                if (Scenario_Info.Fan != User_Data.Fan)
                {
                    Scenario_Info.Fan = User_Data.Fan;

                    setFan(User_Data.Fan);
                }
            }
        }
        
        /// <summary>
        /// Applies Scenario_Info to the hardware: usage records, shift mode, fan mode, and in non-G
        /// mode the keyboard level and screen brightness. getScenarioDetail or a deserialized
        /// request must have filled the fields first.
        /// </summary>
        static void setScenario()
        {
            
            // Sends two usage-record keys, one of them including the index. For example, index 2
            // sends User Scenario_NB_2.
            setRecordForMSICenter("User Scenario_NB_" + Scenario_Info.Index.ToString());
            setRecordForMSICenter("User Scenario_StartNB");
            setShift(Scenario_Info.Performance);
            setFan(Scenario_Info.Fan);
            if (!Is_G_Mode)
            {
                userCurrentSetBrightness = true;
                // Brightness sampling is blocked from here. The flag is cleared at the end of this
                // block, so in G mode it stays as the caller left it.
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x00, new byte[6] { 0, 0, 0, 0, 0, 0 });
                    byte testbyte = 0;
                    if (getResult.InvokeMethodResult && getResult.Flag > 0)
                    {
                        testbyte = getResult.Data[3];
                        // Keeps bit 7 of the keyboard byte and adds the scenario's KB level. For
                        // example, a byte of 0x82 with KB 1 gives 0x80 + 1 = 0x81, which is
                        // written to 0xD3 and saved as EC_KB.
                        int a = testbyte - testbyte.SetBit(7, false) + Scenario_Info.KB;
                        var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)a });
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "EC_KB", a, RegistryValueKind.DWord);
                    }
                    else
                    {
                        var on_off = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "EC_KB");
                        if (on_off > 127)
                        {
                            on_off = on_off & 253;
                            // If the read fails, the saved EC_KB above 127 with bit 1 cleared is
                            // written, plus the KB level.
                            var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)(on_off + (Scenario_Info.KB)) });
                        }
                    }
                }
                else
                {
                    bool tf = false;
                    uint u3DataKB = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out tf);

                    if (tf)
                    {
                        uint u = u3DataKB & 0b0111_1111;
                        // Legacy equivalent: the low seven bits are removed and KB is added. For
                        // example, 0x82 with KB 3 writes 0x83.
                        WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, (u3DataKB - u + ((uint)Scenario_Info.KB)));
                    }
                }
                // Screen brightness comes from the scenario's PB value.
                GameCenter.CDisplaySettings.SetBrightnessValue(Scenario_Info.PB);
                userCurrentSetBrightness = false;
            }
        }

        /// <summary>
        /// Reapplies scenario state after a resume: restarts the shift controller in resume mode,
        /// redoes the EC changes for scenarios 3 and 4, and reapplies the shift mode. In G mode it
        /// also rewrites OC and the fan mode. Legacy read failures return early and skip the
        /// remaining steps.
        /// </summary>
        public static void ResumeAutomatic()
        {
            // m_bIsResuming is true only for the duration of InitiateShiftMode(true). IsS3 is set
            // afterwards.
            Shift_Data.m_bIsResuming = true;
            
            Shift_Data.InitiateShiftMode(true);
            Shift_Data.m_bIsResuming = false;
            Shift_Data.IsS3 = true;
            // Scenario 3 sets bit 4 of 0xD4 again, as on entering it.
            if (Scenario_Info.Index == 3)
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x01, new byte[3] { 0, 0, 0 });
                    byte testbyte = 0;
                    if (getResult.InvokeMethodResult && getResult.Flag > 0)
                    {
                        testbyte = getResult.Data[0];
                    }
                    // Writes only when the read succeeded and bit 4 was clear.
                    if (getResult.InvokeMethodResult && getResult.Flag > 0 && !testbyte.GetBit(4))
                    {
                        testbyte = testbyte.SetBit(4, true);
                        var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD4, new byte[1] { testbyte });
                        if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                            Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", testbyte) + setResult.Message);
                    }

                }
                else
                {
                    bool tf = false;
                    uint u3DataD4 = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F4, out tf);

                    if (!tf)
                    {
                        return;
                    }
                    // Legacy read failure returns before setShift. A successful read adds 16 only
                    // when bit 4 is clear.
                    if ((u3DataD4 & 16u) != 16u)
                    {
                        uint u = unchecked(u3DataD4 + 16);
                        WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F4, u);
                    }
                }
            }
            else if (Scenario_Info.Index == 4 && Is_G_Mode)
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    userCurrentSetBrightness = true;

                    var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x00, new byte[6] { 0, 0, 0, 0, 0, 0 });
                    byte testbyte = 0;
                    if (getResult.InvokeMethodResult && getResult.Flag > 0)
                    {
                        testbyte = getResult.Data[3];
                        // Same bit-7-only value as in init. For example, 0x83 writes 0x80.
                        int a = testbyte - testbyte.SetBit(7, false);
                        var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)a });

                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "EC_KB", a, RegistryValueKind.DWord);
                    }
                    else
                    {
                        var on_off = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "EC_KB");
                        if (on_off > 127)
                        {
                            on_off = on_off & 253;
                            var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD3, new byte[1] { (byte)on_off });
                        }
                    }

                    userCurrentSetBrightness = false;
                }
                else
                {
                    userCurrentSetBrightness = true;
                    bool tf = false;
                    uint u3DataKB = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out tf);

                    if (!tf)
                    {
                        return;
                    }
                    // Legacy path: the low seven bits are removed. For example, 0x83 writes 0x80.
                    uint u = u3DataKB & 0b0111_1111;
                    WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, (u3DataKB - u));

                    userCurrentSetBrightness = false;
                }
            }

            // The shift mode is always reapplied when no early return was taken. The fan mode is
            // reapplied only in G mode.
            setShift(Scenario_Info.Performance);
            if (Is_G_Mode)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", Scenario_Info.Index, RegistryValueKind.DWord);
                setFan(Scenario_Info.Fan);
            }
        }
        /// <summary>
        /// Applies a fan mode. 0 loads the Default_Fan curve, turns cooler boost off and clears the
        /// custom and boost bits through Auto_Fan. 1 loads the stored custom curve and turns boost
        /// off. 2 turns boost on. Any other value does nothing.
        /// </summary>
        public static void setFan(int fanMode, bool CMD = false)
        {
            switch (fanMode)
            {
                case 0:
                    {
                        string fan = C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Default_Fan");
                        // Boost is turned off before the curve is written. Auto_Fan runs after
                        // fan_UserOrDefault, because Adv_Fan sets the custom-curve bit and
                        // Auto_Fan clears it again, leaving the default curve loaded with
                        // automatic control.
                        IsCoolerBoost = false;

                        fan_UserOrDefault(fan);
                        Auto_Fan();

                        break;
                    }
                case 1:
                    {
                        string fan_P = "";
                        if (Is_G_Mode)
                        {
                            // In G mode the custom curve comes from User_Fan, otherwise from
                            // High_Fan.
                            fan_P = C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "User_Fan");
                        }
                        else
                        {
                            fan_P = C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "High_Fan");
                        }

                        fan_UserOrDefault(fan_P);
                        // Boost is turned off after the curve is written.
                        IsCoolerBoost = false;
                        break;
                    }
                case 2:
                    {
                        IsCoolerBoost = true;
                        break;
                    }
            }
        }
        /// <summary>
        /// Toggles cooler boost from its current hardware state: bit 7 set means boost is on, so
        /// the fan is set to mode 0, and clear sets mode 2. While scenario 1 is active, the new
        /// mode is also saved as its Fan, except on the version 2 path when Intelligent is 1 or 2.
        /// </summary>
        public static void CoolerBoost_Not()
        {
            if(DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Thermal, 0x03, new byte[7] { 0, 0, 0, 0, 0, 0, 0 });
                if (getResult.InvokeMethodResult && getResult.Flag > 0)
                {
                    // On the version 2 path the boost state is bit 7 of Get_Thermal selector 0x03
                    // Data[0]. A failed read changes nothing.
                    bool value = getResult.Data[0].GetBit(7);
                    if (value)
                    {
                        setFan(0, true);
                        switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                        {
                            case 1:
                            case 2:
                                break;
                            default:
                                if (Scenario_Info.Index == 1)
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                                }
                                break;
                        }
                    }
                    else
                    {
                        setFan(2, true);
                        switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                        {
                            case 1:
                            case 2:
                                break;
                            default:
                                if (Scenario_Info.Index == 1)
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 2, RegistryValueKind.DWord);
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                // On the legacy path the boost state is the byte at offset 98. A value of 128 or
                // more means bit 7 is set.
                int data = int.Parse(MemoryIO.MemRwService.Read_To_Byte_Array("98")[0].ToString(), CultureInfo.InvariantCulture);
                if (data >= 128)
                {
                    setFan(0, true);
                    if (Scenario_Info.Index == 1)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                        // Refreshes Scenario_Info.Fan from the value just written, so the
                        // in-memory scenario matches the toggle.
                        GetScenarioFan();
                    }
                }
                else
                {
                    setFan(2, true);
                    if (Scenario_Info.Index == 1)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 2, RegistryValueKind.DWord);
                        GetScenarioFan();
                    }
                }
            }

          
        }

        /// <summary>
        /// Copies the hardware boost state into scenario 1's saved Fan (2 when bit 7 is set, 0 when
        /// clear) without changing the hardware. On the version 2 path this is skipped when
        /// Intelligent is 1 or 2 and when scenario 1 is not active.
        /// </summary>
        public static void WMI_CoolerBoost()
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                {
                    case 1:
                    case 2:
                        break;
                    default:
                        if (Scenario_Info.Index == 1)
                        {
                            var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Thermal, 0x03, new byte[7] { 0, 0, 0, 0, 0, 0, 0 });
                            if (getResult.InvokeMethodResult && getResult.Flag > 0)
                            {
                                bool value = getResult.Data[0].GetBit(7);
                                if (value)
                                {                                    
                                    C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 2, RegistryValueKind.DWord);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                                }
                            }
                        }
                        break;
                }
            }
            else
            {
                int data = int.Parse(MemoryIO.MemRwService.Read_To_Byte_Array("98")[0].ToString(), CultureInfo.InvariantCulture);
                // On the legacy path the Intelligent value is not checked, and Scenario_Info.Fan
                // is refreshed after the write.
                if (data >= 128)
                {
                    if (Scenario_Info.Index == 1)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 2, RegistryValueKind.DWord);
                        GetScenarioFan();
                    }
                }
                else
                {
                    if (Scenario_Info.Index == 1)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                        GetScenarioFan();
                    }
                }
            }

            
        }

        /// <summary>
        /// Returns fan control to automatic. On the version 2 path bits 6 and 7 of 0xD4 are
        /// cleared, and nothing is written if the read fails. On the legacy path bits 6 and 7 of
        /// the tenth system WMI object's value are cleared.
        /// </summary>
        public static void Auto_Fan()
        {
            if(DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x01, new byte[3] { 0, 0, 0 });
                byte testbyte = 0;
                if(getResult.InvokeMethodResult && getResult.Flag > 0)
                {
                    testbyte = getResult.Data[0];
                    testbyte = testbyte.SetBit(6, false);
                    testbyte = testbyte.SetBit(7, false);
                }
                else
                    return;
                var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD4, new byte[1] { testbyte });
                if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                    Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", testbyte) + setResult.Message);
                return;
            }
            int i = 0;
            try
            {
                ManagementObjectSearcher mosSystem = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSI_System");
                foreach (ManagementObject moSystem in mosSystem.Get())
                {
                    // Only the object at position 9 is changed. For example, 0xC5 becomes 0x05
                    // after the mask.
                    if (i == 9)
                    {
                        int value;
                        int.TryParse(moSystem["System"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                        value = value & 0b0011_1111;
                        moSystem.SetPropertyValue("System", value);
                        moSystem.Put();
                        break;
                    }
                    i++;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Writes a stored curve string to both zones. The first six values go to the CPU zone and
        /// the next six to the GPU zone, matching the twelve-part strings Check_Fan builds. A
        /// string with eight or fewer parts triggers a forced Check_Fan, which captures fresh
        /// default strings instead.
        /// </summary>
        static void fan_UserOrDefault(string fanValue)
        {
            string[] ary = fanValue.Split(';');
            if (ary.Count() > 8)
            {
                Adv_Fan(true, int.Parse(ary[0]), int.Parse(ary[1]), int.Parse(ary[2]), int.Parse(ary[3]), int.Parse(ary[4]), int.Parse(ary[5]));
                Adv_Fan(false, int.Parse(ary[6]), int.Parse(ary[7]), int.Parse(ary[8]), int.Parse(ary[9]), int.Parse(ary[10]), int.Parse(ary[11]));
            }
            else {
                Check_Fan(true);
            }
        }
        /// <summary>
        /// Writes six fan points to one zone (CPU or GPU) and switches to custom-curve control. On
        /// the version 2 path the current eight-byte Get_Fan record is read, Data[1] to Data[6] are
        /// replaced, and the record is written back with Set_Fan, so the other bytes keep their
        /// firmware values.
        /// </summary>
        static void Adv_Fan(bool isCPU, int value0, int value1, int value2, int value3, int value4, int value5)
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                // Zone 0x01 is the CPU fan and 0x02 the GPU fan, the same selectors Check_Fan
                // reads.
                byte zone = 0x01;
                if (!isCPU)
                    zone = 0x02;
                var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Fan, zone, new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 });
                if (getResult.InvokeMethodResult && getResult.Flag > 0)
                {
                    // Each value is cast to byte, so anything above 255 keeps only its low eight
                    // bits. For example, 300 becomes 44.
                    getResult.Data[1] = (byte)value0;
                    getResult.Data[2] = (byte)value1;
                    getResult.Data[3] = (byte)value2;
                    getResult.Data[4] = (byte)value3;
                    getResult.Data[5] = (byte)value4;
                    getResult.Data[6] = (byte)value5;
                }
                else
                {
                    Console.WriteLine(string.Format("Failed to read data by Get_Fan({0}) method. ", zone) + getResult.Message);
                    return;
                }

                // Set_Fan is called only after a successful read.
                var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_Fan, zone, getResult.Data);
                if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                    Console.WriteLine(string.Format("Failed to write data {0} by Set_Fan({1}) method. ", string.Join(", ", getResult.Data), zone) + setResult.Message);

                var setBitResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC, 0x01, new byte[3] { 0, 0, 0 });
                byte testbyte = 0;
                if (setBitResult.InvokeMethodResult && setBitResult.Flag > 0)
                {
                    testbyte = setBitResult.Data[0];
                    // Custom-curve mode: bit 6 is set and bit 7 is cleared on 0xD4. On a read
                    // failure nothing is written.
                    testbyte = testbyte.SetBit(6, true);
                    testbyte = testbyte.SetBit(7, false);
                }
                else
                    return;
                var setResult_Ec = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0xD4, new byte[1] { testbyte });
                if (!setResult_Ec.InvokeMethodResult || setResult_Ec.Flag <= 0)
                    Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", testbyte) + setResult_Ec.Message);
                return;
            }

            // Legacy path: objects are enumerated in order and positions 11 to 16 receive the six
            // values, the same positions Check_Fan reads as fan percentages.
            int i = 0;
            string CPU_VGA = "CPU";
            ManagementObjectSearcher mosfanControl;
            if (!isCPU)
            {
                CPU_VGA = "VGA";
                mosfanControl = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSI_VGA");
            }
            else
            {
                mosfanControl = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSI_CPU");
            }
            try
            {
                foreach (ManagementObject moCpuFan in mosfanControl.Get())
                {
                    switch (i)
                    {
                        case 11:
                            moCpuFan.SetPropertyValue(CPU_VGA, value0);
                            moCpuFan.Put();
                            break;
                        case 12:
                            moCpuFan.SetPropertyValue(CPU_VGA, value1);
                            moCpuFan.Put();
                            break;
                        case 13:
                            moCpuFan.SetPropertyValue(CPU_VGA, value2);
                            moCpuFan.Put();
                            break;
                        case 14:
                            moCpuFan.SetPropertyValue(CPU_VGA, value3);
                            moCpuFan.Put();
                            break;
                        case 15:
                            moCpuFan.SetPropertyValue(CPU_VGA, value4);
                            moCpuFan.Put();
                            break;
                        case 16:
                            moCpuFan.SetPropertyValue(CPU_VGA, value5);
                            moCpuFan.Put();
                            break;
                    }
                    i++;
                }
                i = 0;
                // After the curve, the tenth system object gets bit 7 set and bit 6 cleared. For
                // example, 0x45 becomes 0xC5 and then 0x85. Nothing is written if the value does
                // not parse.
                ManagementObjectSearcher mosFan = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSI_System");
                foreach (ManagementObject moFan in mosFan.Get())
                {
                    if (i == 9)
                    {
                        int value;
                        if (int.TryParse(moFan["System"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                        {
                            value = value | 0b1000_0000;
                            value = value & 0b1011_1111;
                            moFan.SetPropertyValue("System", value);
                            moFan.Put();
                        }
                        break;
                    }
                    i++;
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Cooler boost state, backed by bit 7 of one EC byte. Reading it always queries the
        /// hardware. Setting it performs a read-modify-write that changes only that bit.
        /// </summary>
        public static bool IsCoolerBoost
        {
            get
            {
                int EC_data = 0;
                if(DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Thermal, 0x03, new byte[7] { 0, 0, 0, 0, 0, 0, 0 });
                    if (getResult.InvokeMethodResult && getResult.Flag > 0)
                    {
                        // If the version 2 read fails, EC_data stays 0 and the getter reports
                        // false.
                        EC_data = getResult.Data[0];
                    }
                }
                else
                {
                    EC_data = int.Parse(MemoryIO.MemRwService.Read_To_Byte_Array("98")[0].ToString(), CultureInfo.InvariantCulture);
                }
                // A value of 128 or more means bit 7 is set. For example, 0x85 reports true and
                // 0x05 false.
                if (EC_data >= 128)
                {
                    isCoolerBoost = true;
                }
                else
                {
                    isCoolerBoost = false;
                }
                return isCoolerBoost;
            }
            set
            {
                // The cache is updated before the write, so it holds the requested value even if
                // the hardware write below fails.
                isCoolerBoost = value;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Thermal, 0x03, new byte[7] { 0, 0, 0, 0, 0, 0, 0 });
                    byte testbyte = 0;
                    if (getResult.InvokeMethodResult && getResult.Flag > 0)
                    {
                        testbyte = getResult.Data[0];
                        if (isCoolerBoost)
                        {
                            // Only bit 7 of Data[0] changes. The other bits are written back
                            // unchanged.
                            testbyte = testbyte.SetBit(7, true);
                        }
                        else
                        {
                            testbyte = testbyte.SetBit(7, false);
                        }
                    }
                    else
                        return;
                    // The write goes to EC address 0x98. After a failed read nothing is written.
                    var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC, 0x98, new byte[1] { testbyte });
                    if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                        Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x98. ", testbyte) + setResult.Message);
                    return;
                }
                try
                {
                    int get_Fan = int.Parse(MemoryIO.MemRwService.Read_To_Byte_Array("98")[0].ToString(), CultureInfo.InvariantCulture);
                    int result_fan = 0;
                    if (isCoolerBoost)
                    {
                        // Legacy path: OR 128 sets bit 7 and AND 127 clears it. The result is
                        // written as an upper-case hex string. For example, 5 | 128 = 133, written
                        // as 85.
                        result_fan = get_Fan | 128;
                    }
                    else
                    {
                        result_fan = get_Fan & 127;
                    }
                    string val_Fan = Convert.ToString(result_fan, 16).ToUpper();
                    MemoryIO.MemRwService.Write("98", val_Fan);

                }
                catch
                {
                }
            }
        }
        #region Related call hard program
        /// <summary>
        /// Starts the helper executable from the platform root if no process with its name is
        /// running. Otherwise it sets ACAChage to 3 in the registry.
        /// </summary>
        public static void StartACA()
        {
            if (Process.GetProcessesByName("MSI_ACA").Length == 0)
            {
                EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + "MSI_ACA.exe", "0", true, 2);
            }
            else
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ACAChage", "3", RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// When Intelligent is 1, applies scenario 1's stored values if isRun is true and scenario
        /// 2's values otherwise, without changing Scenario_Info.Index. curretnSetValue blocks
        /// sampling during the apply, but later sampling still writes into the current index's KB
        /// and PB.
        /// </summary>
        public static void SetGamingCreatorMode_Run(bool isRun)
        {
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") == 1)
            {
                if (isRun)
                {
                    curretnSetValue = true;
                    getScenarioDetail(1);
                    setScenario();
                    curretnSetValue = false;
                }
                else
                {
                    curretnSetValue = true;
                    getScenarioDetail(2);
                    setScenario();
                    curretnSetValue = false;
                }
            }
        }
        /// <summary>
        /// Sends a usage-record key to the kernel API as an 8-byte header followed by the UTF-8
        /// bytes of the key. For example, User Scenario_StartNB is 21 bytes, making a 29-byte
        /// message. The reply is read but not acted on.
        /// </summary>
        private static void setRecordForMSICenter(string key)
        {
            byte[] msr = { (byte)API_Dynamic.MSR_Header_CMD.DD, (byte)API_Dynamic.MSR_Header_TYPE.UserRegSetKeyValue, 1, 8, 0, 0, 8, 1 };
            byte[] App_Reg = Encoding.UTF8.GetBytes(key);
            // Resizing keeps the eight header bytes, and the copy then places the key directly
            // after them.
            Array.Resize(ref msr, 8 + App_Reg.Length);
            Array.Copy(App_Reg, 0, msr, 8, App_Reg.Length);
            var result_RegSetKeyValue = DataCenter.Transfer_ToAPI.Invoke("Kernel", msr);
            if (result_RegSetKeyValue.Length == 1)
            {                
                var apStatus = result_RegSetKeyValue[0];
            }
        }
        private static void setShift(int ShiftMode)
        {
            // The integer is cast directly to ShiftType. No range check is made here, so the
            // Performance values stored in the registry must be valid ShiftType values.
            Shift_Data.CurrentShiftType = (Dragon_Center.Controls.TuneMgr.SetFunction.Shift.ShiftType)ShiftMode;
        }

        #region Fan speed
        /// <summary>
        /// Created in init. Enumerated by GetFanSpeed's legacy path, where positions 2 to 5 hold
        /// the low and high bytes of two fan counters.
        /// </summary>
        private static ManagementObjectSearcher Searcher_MSI_AP;

        /// <summary>
        /// Turns a 16-bit fan counter into RPM text: 60000000 / (count * 2 * 62.5), with the
        /// division done in floating point and truncated. For example, high 0x01 and low 0x00 give
        /// 256, then 32000, then 1875 RPM. Both bytes zero gives 0 RPM instead of a division by
        /// zero.
        /// </summary>
        private static string CalculateFanSpeed(int nFanSpeedHbit, int nFanSpeedLbit)
        {
            int dFanSpeed = 0;
            if (nFanSpeedHbit != 0 || nFanSpeedLbit != 0)
                dFanSpeed = (int)(60000000 / ((((nFanSpeedHbit << 8) + nFanSpeedLbit) * 2) * 62.5));

            if (dFanSpeed < 0)
                return "N/A";
            else
                return dFanSpeed.ToString() + " RPM";
        }

        /// <summary>
        /// Returns the system fan and GPU fan speeds as "system;gpu". Each part is either N RPM or
        /// N/A, for example 1875 RPM;N/A. Any exception is logged and the result is an empty
        /// string.
        /// </summary>
        public static string GetFanSpeed()
        {
            int Temperature = 0;
            int Index = 0;
            string Systemfan = "N/A";
            string GPUfan = "N/A";
            try
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // Get_Fan selector 0x00 on the version 2 path: Data[0] and Data[1] are the
                    // system fan's high and low bytes, and Data[2] and Data[3] the GPU fan's.
                    var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Fan, 0x00, new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 });
                    if (getResult.InvokeMethodResult && getResult.Flag > 0)
                    {
                        Systemfan = CalculateFanSpeed(getResult.Data[0], getResult.Data[1]);
                        GPUfan = CalculateFanSpeed(getResult.Data[2], getResult.Data[3]);
                    }
                }
                else
                {
                    // Legacy path: objects are counted in enumeration order. Position 2 then 3
                    // give the system fan's low and high bytes, and 4 then 5 the GPU fan's.
                    Index = 0;

                    // Fan status
                    int nSystemFan1_HighBit = 0;
                    // Counters default to 0, so positions that never arrive leave speed 0 and the
                    // part stays N/A.
                    int nSystemFan1_LowBit = 0;

                    int nDgpuFan1_HighBit = 0;
                    int nDgpuFan1_LowBit = 0;
                    int dFanSpeed = 0;
                    int dGpuFanSpeed = 0;

                    foreach (ManagementObject mObj in Searcher_MSI_AP.Get())
                    {
                        // The AP value is converted with Convert.ToInt16, so text that is not a
                        // number throws and the catch below returns an empty string.
                        Temperature = System.Convert.ToInt16(mObj["AP"].ToString());


                        if (Index == 2)
                            nSystemFan1_LowBit = Temperature; // Get the option of SYSTEMFAN1's low byte

                        if (Index == 3)
                        {
                            nSystemFan1_HighBit = Temperature;// Get the option of SYSTEMFAN1's high byte

                            // Same formula as CalculateFanSpeed, computed once the high byte at
                            // position 3 is known.
                            if (nSystemFan1_LowBit != 0 || nSystemFan1_HighBit != 0)
                                dFanSpeed = (int)(60000000 / (((nSystemFan1_HighBit << 8) + nSystemFan1_LowBit) * 2 * 62.5));
                            if (dFanSpeed < 0)
                                Systemfan = "N/A";
                            else
                                Systemfan = dFanSpeed.ToString() + " RPM";
                        }


                        if (Index == 4)
                            nDgpuFan1_LowBit = Temperature; // Get the option of DGPU fan's low byte

                        if (Index == 5)
                        {
                            nDgpuFan1_HighBit = Temperature;// Get the option of DGPU fan's high byte

                            if (nDgpuFan1_LowBit != 0 || nDgpuFan1_HighBit != 0)
                                dGpuFanSpeed = (int)(60000000 / (((nDgpuFan1_HighBit << 8) + nDgpuFan1_LowBit) * 2 * 62.5));
                            if (dGpuFanSpeed < 0)
                                GPUfan = "N/A";
                            else
                                GPUfan = dGpuFanSpeed.ToString() + " RPM";
                            // The loop stops after position 5, since both speeds are known at that
                            // point.
                            break;
                        }

                        Index++;
                    }
                }
                // Reached from either path. On a failed version 2 read, both parts stay N/A.
                return Systemfan + ";" + GPUfan;
            }
            catch (Exception e)
            {
                Console.WriteLine("GetFanSpeed: " + e.Message);
            }
            return "";
        }

        #endregion
        #endregion
    }
}
