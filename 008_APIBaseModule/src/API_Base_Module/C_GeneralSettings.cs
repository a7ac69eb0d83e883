/*
 * Reads and applies notebook hardware settings: power and lid actions, keyboard backlight, webcam,
 * panel overdrive, HDR pin bits, fan checks, a crosshair overlay, a USB LED byte and the Fn/Win
 * key swap. The values live in embedded-controller bytes reached through a WMI/ACPI library, in
 * registry values under one settings path, in powercfg schemes, and in helper executables started
 * through a service pipe. Requests arrive as string arrays through Process_IsSupport, Process_Get
 * and Process_Set. Each of these starts a worker thread that switches on commands[1] and publishes
 * a string to DataCenter.ResultCode, clearing DataCenter.IsThreadBusy under one static lock. Most
 * hardware members branch on the WMI major version: version 2 and up read a six-byte block and
 * write back one changed byte, while older versions go through WinAndFnChange or SCM. The
 * crosshair timer is created only in intAPI_General, so the crosshair setter relies on that method
 * having run first.
 */
using CS_CommonAPI;
using GameCenter;
using mcutest;
using Microsoft.Win32;
using IXTERIO;
using NamedPipeClientLib;
using NB_Support;
using SharpDX.DXGI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace API_Base_Module
{
    /// <summary>
    /// Most members pair a property with a private cache field. Getters refresh the cache from
    /// hardware and return the last cached value when a read fails, so a failed read looks like
    /// "unchanged" rather than "off".
    /// </summary>
    public class C_GeneralSettings
    {
        /// <summary>
        /// Last mode applied by intAPI_HDR. None matches neither HDR nor SDR, so the first call
        /// always writes a pin bit, whichever mode the registry selects.
        /// </summary>
        public enum PanelStatus
        {
            None,
            HDR,
            SDR,
        }

        /// <summary>
        /// Relative path given to C_Registry for every value persisted here. The HDR setters write
        /// to its HDR subkey.
        /// </summary>
        private const string REG_GeneralSettingPath = "Component\\Base Module\\GeneralSetting";
        /// <summary>
        /// Static, so every instance shares it. It orders the IsThreadBusy and ResultCode updates
        /// made by the Process_* starters and their worker threads.
        /// </summary>
        private static object syncObject = new object();

        #region 電腦底座產品名
        /// <summary>
        /// Matched by substring in SupportedBackLight, Taillight, the OD support check and both
        /// Get_Panel overloads. While it stays empty, none of those model checks match.
        /// </summary>
        public string BaseBoardProduct = string.Empty;
        /// <summary>
        /// Checked by substring in the Taillight getter to choose between a fixed registry value
        /// and an EC read.
        /// </summary>
        public string MKT_Name = string.Empty;

        #endregion

        #region Declare - OD
        /// <summary>
        /// Filled from a JSON data file in intAPI_General. Only ArrCategoryData[0] and [1] are
        /// consulted, and each pairs panel IDs with a TargetIndex.
        /// </summary>
        private OD_PanelData OD_PanelValue;
        #endregion

        #region Declare - Win fn
        /// <summary>
        /// keybd_event flag values. EXTENDEDKEY alone sends a press; EXTENDEDKEY with KEYUP
        /// releases the same key.
        /// </summary>
        private const int KEYEVENTF_EXTENDEDKEY = 1;
        private const int KEYEVENTF_KEYUP = 2;
        private const int VK_LCONTROL = 162;

        private bool EnableWindowKey { get; set; } = true;
        [DllImport("powrprof.dll", SetLastError = true)]
        public static extern bool PowerWriteACValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, uint AcValueIndex);
        [DllImport("powrprof.dll", SetLastError = true)]
        public static extern bool PowerWriteDCValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, uint DcValueIndex);
        [DllImport("powrprof.dll", SetLastError = true)]
        public static extern bool PowerSetActiveScheme(IntPtr UserRootPowerKey, ref Guid SchemeGuid);
        [DllImport("powrprof.dll", SetLastError = true)]
        public static extern uint PowerGetActiveScheme(IntPtr UserRootPowerKey, out IntPtr ActivePolicyGuid);
        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        /// <summary>
        /// Compared with the active scheme GUID. When the active scheme differs, both power setters
        /// write the same values into this scheme as well as the active one.
        /// </summary>
        private const string GUID_Balanced = "381b4222-f694-41f0-9685-ff5bb260df2e";
        /// <summary>
        /// Read with Registry.GetValue to learn the active power scheme GUID string. That call
        /// returns null if the key is absent, or the "" default if only the value is absent.
        /// </summary>
        private const string REG_PowerSchemes_key = "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Power\\User\\PowerSchemes";
        private const string REG_ActivePowerScheme_name = "ActivePowerScheme";

        /// <summary>
        /// Each Process_* call overwrites its field with a new thread, so only the latest thread of
        /// each kind is referenced.
        /// </summary>
        internal Thread Thread_Get;
        internal Thread Thread_Set;
        internal Thread Thread_IsSupport;

        /// <summary>
        /// Reported by the Obnenex support check. intObnenex sets it back to false.
        /// </summary>
        public bool ExistsObnenex
        {
            get { return existsObnenex; }
            set { existsObnenex = value; }
        }
        private static Obnenex3 Obnenex3_Setting;
        private bool existsObnenex = false;

        /// <summary>
        /// The setter persists the index to the "Obnenex" DWord on every assignment. GetStatus
        /// reads the backing field directly, so a value is reported only after it was set in this
        /// process.
        /// </summary>
        private int Profileindex_Obnenex
        {
            get { return profileindex_Obnenex; }
            set
            {
                profileindex_Obnenex = value;
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "Obnenex", value.ToString(), RegistryValueKind.DWord);
            }
        }
        private int profileindex_Obnenex = 0;

        /// <summary>
        /// A missing "powerCfg" value (-1) returns the cached field, which starts at 1. Any stored
        /// value replaces the cache and is returned, so the registry wins over the field once
        /// written.
        /// </summary>
        private int PowerCfg_Index
        {
            get
            {
                int result = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "powerCfg");
                if (result == -1)
                    result = 1;
                else
                    powerCfg_Index = result;
                return powerCfg_Index;
            }
            // powerCfg_Index is assigned first because every format string below reads the field
            // rather than value. Every powercfg call is followed by a 200 ms pause:
            // SpinWait.SpinUntil with a predicate that is never true simply waits out the timeout.
            // For example, SetStatus "PowerCfg" with "1" stores 1, writes it into the active
            // scheme (and the balanced scheme if different), reactivates the scheme and persists
            // "powerCfg"=1.
            set
            {
                powerCfg_Index = value;
                object value_PowerSchemes = Registry.GetValue(REG_PowerSchemes_key, REG_ActivePowerScheme_name, "");
                // Only a non-empty value that parses as a GUID is put into the commands as a
                // scheme; anything else takes the SCHEME_CURRENT branch with named aliases.
                if (value_PowerSchemes != null && ((string)value_PowerSchemes).Length > 0 && Guid.TryParse((string)value_PowerSchemes, out _))
                {
                    string Scheme = (string)value_PowerSchemes;
                    // Exact, case-sensitive string comparison against the constant.
                    if (!value_PowerSchemes.Equals(GUID_Balanced))
                    {
                        // If the profile is not (already) balanced, write the power settings to balanced as well.
                        if (PowerCfg_LidAction != 0)
                        {
                            ExecutePowercfg(string.Format("powercfg /SETACVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 5ca83367-6e45-459f-a27b-476b1d01c936 {1}", GUID_Balanced, powerCfg_Index));
                            SpinWait.SpinUntil(() => false, 200);
                        }
                        ExecutePowercfg(string.Format("powercfg /SETDCVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 5ca83367-6e45-459f-a27b-476b1d01c936 {1}", GUID_Balanced, powerCfg_Index));
                        SpinWait.SpinUntil(() => false, 200);
                        ExecutePowercfg(string.Format("powercfg /SETACVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 7648efa3-dd9c-4e3e-b566-50f929386280 {1}", GUID_Balanced, powerCfg_Index));
                        SpinWait.SpinUntil(() => false, 200);
                        ExecutePowercfg(string.Format("powercfg /SETDCVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 7648efa3-dd9c-4e3e-b566-50f929386280 {1}", GUID_Balanced, powerCfg_Index));
                        SpinWait.SpinUntil(() => false, 200);
                    }
                    if (PowerCfg_LidAction != 0)
                    {
                        ExecutePowercfg(string.Format("powercfg /SETACVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 5ca83367-6e45-459f-a27b-476b1d01c936 {1}", Scheme, powerCfg_Index));
                        SpinWait.SpinUntil(() => false, 200);
                    }
                    ExecutePowercfg(string.Format("powercfg /SETDCVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 5ca83367-6e45-459f-a27b-476b1d01c936 {1}", Scheme, powerCfg_Index));
                    SpinWait.SpinUntil(() => false, 200);
                    ExecutePowercfg(string.Format("powercfg /SETACVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 7648efa3-dd9c-4e3e-b566-50f929386280 {1}", Scheme, powerCfg_Index));
                    SpinWait.SpinUntil(() => false, 200);
                    ExecutePowercfg(string.Format("powercfg /SETDCVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 7648efa3-dd9c-4e3e-b566-50f929386280 {1}", Scheme, powerCfg_Index));
                    SpinWait.SpinUntil(() => false, 200);
                    // Re-activating the scheme makes powercfg apply the values just written to it.
                    ExecutePowercfg("powercfg /SETACTIVE " + Scheme);
                }
                else
                {
                    if (PowerCfg_LidAction != 0)
                    {
                        // Same rule as the scheme branch: the AC lid write is skipped while the
                        // lid action field is 0.
                        ExecutePowercfg(string.Format("powercfg /SETACVALUEINDEX SCHEME_CURRENT SUB_BUTTONS LIDACTION {0}", powerCfg_Index));
                    }
                    ExecutePowercfg(string.Format("powercfg /SETDCVALUEINDEX SCHEME_CURRENT SUB_BUTTONS LIDACTION {0}", powerCfg_Index));
                    SpinWait.SpinUntil(() => false, 200);
                    ExecutePowercfg(string.Format("powercfg /SETACVALUEINDEX SCHEME_CURRENT SUB_BUTTONS PBUTTONACTION {0}", powerCfg_Index));
                    SpinWait.SpinUntil(() => false, 200);
                    ExecutePowercfg(string.Format("powercfg /SETDCVALUEINDEX SCHEME_CURRENT SUB_BUTTONS PBUTTONACTION {0}", powerCfg_Index));
                    SpinWait.SpinUntil(() => false, 200);
                    ExecutePowercfg("powercfg /SETACTIVE SCHEME_CURRENT");
                }

                // Persists the value actually assigned, which is the same number written to the
                // schemes above.
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "powerCfg", value.ToString(), RegistryValueKind.DWord);
            }
        }
        private int powerCfg_Index = 1;

        /// <summary>
        /// The getter returns only the field, which starts at 1; it never reads "powerLidAction"
        /// back. The setter writes only the AC value of the first setting GUID. SetStatus
        /// "LidAction" passes the current PowerCfg_Index when enabled (for example 2) and 0 when
        /// disabled.
        /// </summary>
        private int PowerCfg_LidAction
        {
            get
            {
                return powerCfg_LidAction;
            }
            set
            {
                powerCfg_LidAction = value;
                object value_PowerSchemes = Registry.GetValue(REG_PowerSchemes_key, REG_ActivePowerScheme_name, "");
                // Same validation as PowerCfg_Index: a readable GUID selects the scheme branch,
                // otherwise SCHEME_CURRENT with the LIDACTION alias is used.
                if (value_PowerSchemes != null && ((string)value_PowerSchemes).Length > 0 && Guid.TryParse((string)value_PowerSchemes, out _))
                {
                    string Scheme = (string)value_PowerSchemes;
                    if (!value_PowerSchemes.Equals(GUID_Balanced))
                    {
                        // If the profile is not (already) balanced, write the lid action to balanced as well.
                        ExecutePowercfg(string.Format("powercfg /SETACVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 5ca83367-6e45-459f-a27b-476b1d01c936 {1}", GUID_Balanced, powerCfg_LidAction));
                        SpinWait.SpinUntil(() => false, 200);
                    }
                    ExecutePowercfg(string.Format("powercfg /SETACVALUEINDEX {0} 4f971e89-eebd-4455-a8de-9e59040e7347 5ca83367-6e45-459f-a27b-476b1d01c936 {1}", Scheme, powerCfg_LidAction));
                    SpinWait.SpinUntil(() => false, 200);
                    ExecutePowercfg("powercfg /SETACTIVE " + Scheme);
                }
                else
                {
                    ExecutePowercfg(string.Format("powercfg /SETACVALUEINDEX SCHEME_CURRENT SUB_BUTTONS LIDACTION {0}", powerCfg_LidAction));
                    SpinWait.SpinUntil(() => false, 200);
                    ExecutePowercfg("powercfg /SETACTIVE SCHEME_CURRENT");
                }


                // ResetCommand deletes this value together with "powerCfg".
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "powerLidAction", value.ToString(), RegistryValueKind.DWord);
            }
        }
        private int powerCfg_LidAction = 1;
        /// <summary>
        /// The TouchPad setter does not update this field, so the getter returns the initial true.
        /// </summary>
        private bool touchPad = true;

        public bool TouchPad
        {
            get
            {
                return touchPad;
            }
            // The assigned value is not used: every assignment presses left Ctrl, virtual key 91
            // and virtual key 135, then releases them in the same order. Any exception from the
            // interop call is swallowed.
            set
            {
                try
                {
                    keybd_event(VK_LCONTROL, 0, KEYEVENTF_EXTENDEDKEY, 0);
                    keybd_event(91, 0, KEYEVENTF_EXTENDEDKEY, 0);
                    keybd_event(135, 0, KEYEVENTF_EXTENDEDKEY, 0);
                    keybd_event(VK_LCONTROL, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
                    keybd_event(91, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
                    keybd_event(135, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Declare - HDR
        /// <summary>
        /// Gives up and returns false once the helper has exited more than 10 times. Otherwise it
        /// checks bit 1 of byte 0 from WMI2 data 0xD0; when that bit is set, it starts the HDR
        /// helper with argument "2", sets supportedHDR, and seeds missing HDR pin values. When the
        /// read fails or the bit is clear, it returns the cached supportedHDR unchanged, which is
        /// never reset to false here.
        /// </summary>
        public bool SupportedHDR
        {
            get
            {
                if (reStartCount > 10)
                    return false;

                bool getValueSuccess = false;
                byte[] HDR = NativeNamedPipeClient.WMI2.Get_Data(0xD0, out getValueSuccess);
                // Short-circuit evaluation keeps HDR[0] from being read when the WMI read failed.
                if (getValueSuccess && HDR[0].GetBit(1))
                {
                    int exitCode = -1;
                    bool timeOut = false;
                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo() { FileName = DataCenter.PlatformInfo.Path_Root + "MSIGeneralHDR.exe", Arguments = "2" }, out exitCode, out timeOut);
                    supportedHDR = true;

                    int HSDRpinSP = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "HSDRpinSP");
                    // HSDRpinSP and HSDRpinST are both seeded to 1 when HSDRpinSP is missing or 0.
                    // HDRpin defaults to 1 and SDRpin to 0 only when missing, so user choices
                    // survive later calls.
                    if (-1 == HSDRpinSP || HSDRpinSP == 0)
                    {
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "HSDRpinSP", "1", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "HSDRpinST", "1", RegistryValueKind.DWord);
                    }
                    if (-1 == C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "HDRpin"))
                    {
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "HDRpin", "1", RegistryValueKind.DWord);
                    }
                    if (-1 == C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "SDRpin"))
                    {
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "SDRpin", "0", RegistryValueKind.DWord);
                    }
                    // The exit watcher is attached here only on relaunches (count non-zero). The
                    // first attachment is made by intAPI_General after it resets the count to 0.
                    if (reStartCount != 0)
                    {
                        Task.Delay(1000);
                        var process = Process.GetProcessesByName("MSIGeneralHDR").FirstOrDefault();
                        if (process != null)
                        {
                            process.EnableRaisingEvents = true;
                            // Each helper exit increments the count and re-reads this property,
                            // which restarts the helper and attaches a new watcher. This cycle
                            // repeats until the count passes 10, after which the getter returns
                            // false at its first check.
                            process.Exited += (s, e) =>
                            {
                                reStartCount++;
                                bool value = SupportedHDR;
                            };
                        }
                    }
                }
                return supportedHDR;
            }
        }
        /// <summary>
        /// intAPI_HDR and the HDRswitch commands read this field directly without refreshing it, so
        /// it reflects the last SupportedHDR read.
        /// </summary>
        public bool supportedHDR;

        //Check ExitedEvent Count
        private int reStartCount = 0;

        #endregion

        #region Declare - Panel OD
        /// <summary>
        /// On WMI version 2 and up, bit 4 (mask 16) of block byte 1 sets the cache to true; a clear
        /// bit or a failed read leaves the previous value. Older versions set it to false.
        /// intAPI_General can also clear the field when the panel is not listed, and the OD support
        /// check reads the field directly.
        /// </summary>
        public bool SupportedPanelOD
        {
            get
            {
                int getPanelOD = 0;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        getPanelOD = InvokeResults.Data[1] & 16;
                    }
                }
                else
                {
                    supportedPanelOD = false;
                }

                if (getPanelOD != 0)
                {
                    if (getPanelOD == -1)
                    {
                        supportedPanelOD = false;
                    }
                    else
                    {
                        supportedPanelOD = true;
                    }
                }

                return supportedPanelOD;
            }
        }

        private bool supportedPanelOD;
        #endregion

        #region Declare - Fan
        /// <summary>
        /// Byte 0 of WMI2 data 0x5B holds the flags: bit 7 means fan check is supported and bit 6
        /// marks a single fan, stored in isSingFan. Below version 2, or on a failed read, the
        /// cached value (initially false) is returned.
        /// </summary>
        public bool FanSupport
        {
            get
            {

                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    bool getValueSuccess;
                    byte[] data = NativeNamedPipeClient.WMI2.Get_Data(0x5B, out getValueSuccess);
                    if (getValueSuccess)
                    {
                        fanSupport = data[0].GetBit(7);
                        isSingFan = data[0].GetBit(6);
                    }

                }
                return fanSupport;
            }
        }
        private bool fanSupport;

        public bool isSingFan = false;
        /// <summary>
        /// Read-modify-write of WMI2 data 0x5B that sets only bit 5 of byte 0 and keeps the other
        /// flags. FanResoult reads the outcome later from the same byte.
        /// </summary>
        public static void StartFanCheck()
        {
            bool ReadValueSuccess = false;

            byte[] HDR = NativeNamedPipeClient.WMI2.Get_Data(0x5B, out ReadValueSuccess);
            if (ReadValueSuccess)
            {
                HDR[0] = HDR[0].SetBit(5, true);
                NativeNamedPipeClient.WMI2.Set_Data(0x5B, HDR);
            }
        }
        // 檢查檢查並回傳結果
        public static int FanResoult()
        {
            int errorCode = 2;
            bool getValueSuccess;
            byte[] data = NativeNamedPipeClient.WMI2.Get_Data(0x5B, out getValueSuccess);
            if (getValueSuccess)
            {
                if (data[0].GetBit(4))
                    errorCode = 1;
                else
                {
                    GpuFanStatusCode = GetGpuFanStatus(data).Item2;
                    CpuFanStatusCode = GetCpuFanStatus(data).Item2;
                }

            }
            return errorCode;
        }

        /// <summary>
        /// Static and starting at 0, so "GpuFanStatus" and "CpuFanStatus" return 0 until FanResoult
        /// has refreshed them.
        /// </summary>
        private static int GpuFanStatusCode = 0;
        private static int CpuFanStatusCode = 0;

        /// <summary>
        /// Bits 3 and 2 of byte 0 form a pair: 1,1 gives code 3; 0,1 gives 1 ("OK"); 1,0 gives 2;
        /// 0,0 gives 4. The four branches cover every combination of the two bits. Only the integer
        /// is stored by FanResoult.
        /// </summary>
        public static (string, int) GetGpuFanStatus(byte[] result_Value)
        {

            if (result_Value[0].GetBit(3) && result_Value[0].GetBit(2))
            {
                return ("請盡速至維修站清灰", 3);
            }
            else if (!result_Value[0].GetBit(3) && result_Value[0].GetBit(2))
            {
                return ("OK", 1);
            }
            else if (result_Value[0].GetBit(3) && !result_Value[0].GetBit(2))
            {
                return ("請撥空至維修站清灰", 2);
            }
            else if (!result_Value[0].GetBit(3) && !result_Value[0].GetBit(2))
            {
                return ("不做事", 4);
            }
            return ("異常狀況", 4);
        }
        /// <summary>
        /// Same mapping as the GPU status, applied to bits 1 and 0: for example, byte 0 = 0x03
        /// gives code 3 and 0x02 gives code 2.
        /// </summary>
        public static (string, int) GetCpuFanStatus(byte[] result_Value)
        {
            if (result_Value[0].GetBit(1) && result_Value[0].GetBit(0))
            {
                return ("請盡速至維修站清灰", 3);
            }
            else if (!result_Value[0].GetBit(1) && result_Value[0].GetBit(0))
            {
                return ("OK", 1);
            }
            else if (result_Value[0].GetBit(1) && !result_Value[0].GetBit(0))
            {
                return ("請撥空至維修站清灰", 2);
            }
            else if (!result_Value[0].GetBit(1) && !result_Value[0].GetBit(0))
            {
                return ("不做事", 4);
            }
            return ("異常狀況", 4);
        }
        #endregion

        #region Declare - Webcam
        /// <summary>
        /// On version 2 and up, bit 1 of block byte 1 decides, and a failed read keeps the cached
        /// value. Older versions test mask 0b10 on the device value read at index 1.
        /// </summary>
        public bool SupportedWebCam
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        if (InvokeResults.Data[1].GetBit(1))
                            supportedWebCam = true;
                        else
                            supportedWebCam = false;
                    }
                }
                else if ((WinAndFnChange.GetWMI_ValueInEC("root\\WMI:Q:MSI_Device:Device:", 1) & 0b10) != 0)
                    supportedWebCam = true;
                else
                    supportedWebCam = false;

                return supportedWebCam;
            }
        }
        private bool supportedWebCam;
        #endregion

        #region Declare - Backlight
        /// <summary>
        /// The getter reads bit 3 of block byte 2. Versions below 2 always report false, and a
        /// failed read keeps the cache.
        /// </summary>
        public bool EnableBackLight
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        if (InvokeResults.Data[2].GetBit(3))
                            enableBackLight = true;
                        else
                            enableBackLight = false;
                    }
                }
                else
                    enableBackLight = false;

                return enableBackLight;
            }

            // The cache is updated before any write, so the getter's cache holds the request even
            // if the EC write is skipped. The code writes back byte 2 of the block to EC address
            // 0x2C (byte 0 goes to 0x2E and byte 1 to 0x2F in the other setters). Re-reading first
            // keeps the other bits of that byte.
            set
            {
                enableBackLight = value;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        var writeValue = InvokeResults.Data[2].SetBit(3, enableBackLight);
                        var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2C, new byte[] { writeValue });
                        if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                            Console.WriteLine($"Failed to write data {writeValue} into EC address 0x2C. " + ResultTemp.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Bit 6 of the same block byte 2 and EC address 0x2C that backlight (bit 3) and taillight
        /// (bit 4) use. Each setter re-reads the byte, so writing one flag preserves the other two.
        /// </summary>
        public bool EnableHSRpanel
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        if (InvokeResults.Data[2].GetBit(6))
                            enableHSRpanel = true;
                        else
                            enableHSRpanel = false;
                    }
                }
                else
                    enableHSRpanel = false;

                return enableHSRpanel;
            }

            set
            {
                enableHSRpanel = value;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        var writeValue = InvokeResults.Data[2].SetBit(6, enableHSRpanel);
                        var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2C, new byte[] { writeValue });
                        if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                            Console.WriteLine($"Failed to write data {writeValue} into EC address 0x2C. " + ResultTemp.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Bit 1 of block byte 0 on version 2 and up. Older versions test mask 0b10 of
        /// SCM.LoadDevicePowerState.
        /// </summary>
        public bool EnableWebCam
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        if (InvokeResults.Data[0].GetBit(1))
                            enableWebCam = true;
                        else
                            enableWebCam = false;
                    }
                }
                else if ((SCM.LoadDevicePowerState() & 0b10) != 0)
                    enableWebCam = true;
                else
                    enableWebCam = false;

                return enableWebCam;
            }

            // Version 2 and up writes the byte back to EC address 0x2E with only bit 1 changed.
            // Older versions hand the flag to SCM.SetWMIValue under the "Webcam" name.
            set
            {
                enableWebCam = value;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        var writeValue = InvokeResults.Data[0].SetBit(1, enableWebCam);
                        var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2E, new byte[] { writeValue });
                        if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                            Console.WriteLine($"Failed to write data {writeValue} into EC address 0x2E. " + ResultTemp.Message);
                    }
                }
                else
                {
                    SCM.SetWMIValue("Webcam", enableWebCam);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any display enumeration subkey name, lowercased, contains the
        /// listed ID substring. An exception while checking one name skips that name and moves on
        /// to the next.
        /// </summary>
        internal static bool Check_HSR_Panel()
        {
            string PathLM = @"SYSTEM\CurrentControlSet\Enum\DISPLAY";
            string[] subkeyNames = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(PathLM).GetSubKeyNames();
            var count = subkeyNames.Length;
            bool Default = false;
            for (int idx = 0; idx < count; idx++)
            {
                try
                {
                    if (subkeyNames[idx].ToLowerInvariant().Contains("boe2629"))
                    {
                        return true;
                    }
                }
                catch
                {

                }
            }
            return Default;
        }

        /// <summary>
        /// Both conditions must hold: bit 6 of block byte 3 and a matching display entry from
        /// Check_HSR_Panel. Versions below 2 report false, and a failed read keeps the cache.
        /// </summary>
        public bool SupportedHSR_Panel
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        if (InvokeResults.Data[3].GetBit(6))
                        {
                            if (Check_HSR_Panel())
                                supportedHSR_Panel = true;
                            else
                                supportedHSR_Panel = false;
                        }
                        else
                            supportedHSR_Panel = false;
                    }
                }
                else
                    supportedHSR_Panel = false;

                return supportedHSR_Panel;
            }
        }

        /// <summary>
        /// For CPU types above UndefineIntelCpu other than Intel_Arrow, bit 3 of block byte 3
        /// decides. All other CPU types need one of the listed board names before the same bit is
        /// read. For example, an Intel_Arrow machine whose board contains "15H1" reads the bit,
        /// while one with any other board reports false.
        /// </summary>
        public bool SupportedBackLight
        {
            get
            {
                int Generation = (int)Features.GetCpuType();
                if (Generation > (int)Features.CPUType.UndefineIntelCpu && Generation != (int)Features.CPUType.Intel_Arrow)
                {
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                        if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                        {
                            if (InvokeResults.Data[3].GetBit(3))
                                supportedBackLight = true;
                            else
                                supportedBackLight = false;
                        }
                    }
                    else
                        supportedBackLight = false;
                }
                else
                {
                    if ((BaseBoardProduct.Contains("15H1") || BaseBoardProduct.Contains("14J1") || BaseBoardProduct.Contains("14P1")) ||
                        BaseBoardProduct.Contains("15H4") || BaseBoardProduct.Contains("14L1"))
                    {
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                            if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                            {
                                if (InvokeResults.Data[3].GetBit(3))
                                    supportedBackLight = true;
                                else
                                    supportedBackLight = false;
                            }
                        }
                        else
                            supportedBackLight = false;
                    }
                    else
                        supportedBackLight = false;
                }
                return supportedBackLight;
            }
        }

        /// <summary>
        /// The setter persists SettingHDR as 1 (on) or 2 (off). EnableAutoHDR writes 3 or 4 to the
        /// same value, so whichever setter runs last determines what is stored. Both getters return
        /// only the in-memory field.
        /// </summary>
        public bool EnableStreamingHDR
        {
            get
            {
                return enableStreamingHDR;
            }
            set
            {
                enableStreamingHDR = value;
                if (value)
                    C_Registry.SetKeyValue(REG_GeneralSettingPath + "\\HDR", "SettingHDR", "1", RegistryValueKind.DWord);
                else
                    C_Registry.SetKeyValue(REG_GeneralSettingPath + "\\HDR", "SettingHDR", "2", RegistryValueKind.DWord);
            }
        }

        public bool EnableAutoHDR
        {
            get
            {
                return enableAutoHDR;
            }
            set
            {
                enableAutoHDR = value;
                if (value)
                    C_Registry.SetKeyValue(REG_GeneralSettingPath + "\\HDR", "SettingHDR", "3", RegistryValueKind.DWord);
                else
                    C_Registry.SetKeyValue(REG_GeneralSettingPath + "\\HDR", "SettingHDR", "4", RegistryValueKind.DWord);
            }
        }

        public bool enableBackLight = false;
        private bool enableHSRpanel = false;
        private bool enableWebCam;
        private bool supportedHSR_Panel;
        public bool supportedBackLight;
        private bool enableStreamingHDR;
        private bool enableAutoHDR;
        #endregion

        #region Declare - Crosshair
        /// <summary>
        /// Turning on writes CrosshairRun=1. If a timer tick is pending, the timer is restarted so
        /// the tick runs one second later with the final state; otherwise the crosshair executable
        /// is launched at once. Turning off marks a tick pending and restarts the timer, and the
        /// tick then kills the process. Because the timer fires once, rapid toggles within a second
        /// collapse into one tick that reads the latest enableCrosshairt.
        /// </summary>
        public bool EnableCrosshairt
        {
            get
            {
                return enableCrosshairt;
            }

            set
            {
                enableCrosshairt = value;
                if (value)
                {
                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "CrosshairRun", "1", RegistryValueKind.DWord);
                    if (isTimerRunCrosshair)
                    {
                        isTimerRunCrosshair = true;
                        // Stop followed by Start restarts the one-second interval of the one-shot
                        // timer.
                        crosshairTimer.Stop();
                        crosshairTimer.Start();
                    }
                    else
                    {
                        int exitCode = -1;
                        bool timeOut = false;
                        NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo() { FileName = DataCenter.PlatformInfo.Path_Root + "MSI_Crosshair.exe", Arguments = "/disable" }, out exitCode, out timeOut);
                    }
                }
                else
                {
                    isTimerRunCrosshair = true;
                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "CrosshairRun", "0", RegistryValueKind.DWord);
                    crosshairTimer.Stop();
                    crosshairTimer.Start();
                }
            }
        }

        /// <summary>
        /// Only the listed boards read the EC: bit 4 of block byte 2 sets the field and persists
        /// Taillight as 1 or 0. When MKT_Name contains the checked literal, or the board is not
        /// listed, the getter stores 2 and returns the cached field without reading hardware.
        /// </summary>
        public bool Taillight
        {
            get
            {
                if (BaseBoardProduct.Contains("14K1") || BaseBoardProduct.Contains("15F2") || BaseBoardProduct.Contains("15F4") ||
                    BaseBoardProduct.Contains("15F3") || BaseBoardProduct.Contains("14K2"))
                {
                    if (MKT_Name.Contains("Creator"))
                    {
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "Taillight", 2, RegistryValueKind.DWord);
                    }
                    else
                    {
                        var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                        if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                        {
                            if (InvokeResults.Data[2].GetBit(4))
                            {
                                taillight = true;
                                C_Registry.SetKeyValue(REG_GeneralSettingPath, "Taillight", 1, RegistryValueKind.DWord);
                            }
                            else
                            {
                                taillight = false;
                                C_Registry.SetKeyValue(REG_GeneralSettingPath, "Taillight", 0, RegistryValueKind.DWord);
                            }

                        }
                    }
                }
                else
                {
                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "Taillight", 2, RegistryValueKind.DWord);
                }

                return taillight;
            }

            // Read-modify-write of bit 4 in block byte 2, written to EC address 0x2C. Unlike the
            // other EC setters, this one does not check the WMI major version.
            set
            {
                taillight = value;
                var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]); if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                {
                    var writeValue = InvokeResults.Data[2].SetBit(4, taillight);
                    WmiAcpiLib2.InvokeResults ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2C, new byte[] { writeValue });
                    if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                        Console.WriteLine($"Failed to write data {writeValue} into EC address 0x2C. " + ResultTemp.Message);
                }
            }
        }
        private bool taillight;

        /// <summary>
        /// One-shot timer with a 1000 ms interval, created and left stopped by intAPI_General. Its
        /// Elapsed handler runs on a thread-pool thread.
        /// </summary>
        private Timer crosshairTimer;
        /// <summary>
        /// True while a crosshair tick is pending. CrosshairTimer_Tick clears it after acting.
        /// </summary>
        private bool isTimerRunCrosshair;
        private bool enableCrosshairt;

        private System.Threading.Thread Thread_Timer;

        private bool enableOD = false;
        #endregion

        #region Declare -- USB LED
        /// <summary>
        /// Created by intMCU_Keyboard. data is the 64-byte report sent by SwitchFnWin_Command, and
        /// iniMCU records that the connect attempt was made so it runs only once.
        /// </summary>
        private HIDInterface hid;
        private byte[] data;
        private bool canControl_MCU_KB;
        private bool iniMCU = false;
        #endregion

        #region 特殊Error Panel
        public bool isSpecialErrorPanel = false;

        /// <summary>
        /// Written only by intAPI_HDR, to skip repeated writes of the same mode.
        /// </summary>
        private PanelStatus panelStatus = PanelStatus.None;
        #endregion

        #region Power surge
        /// <summary>
        /// Reads two LCID strings from the registry. A missing key makes GetValue return null, and
        /// the resulting exception is swallowed. An empty system LCID falls back to the current UI
        /// culture, and an empty LCID falls back to the system one. Surge is enabled only when both
        /// equal "2052" and "powerSurgeLevel" exists. Bit 0 of data 0xD0 is then written with that
        /// flag, but only when the read reports Flag == 1. For example, with both values missing
        /// and a UI culture LCID of 1033, surge is off and bit 0 is cleared.
        /// </summary>
        public void IsSupportSurge()
        {
            string lcidSystem = string.Empty;
            string lcid = string.Empty;
            try
            {
                lcidSystem = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "LCID_System", "").ToString();
                lcid = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "LCID", "").ToString();
            }
            catch
            {
            }
            if (string.IsNullOrWhiteSpace(lcidSystem))
                lcidSystem = CultureInfo.CurrentUICulture.LCID.ToString();
            if (string.IsNullOrWhiteSpace(lcid))
                lcid = lcidSystem;

            bool enableSurge = false;
            if (lcidSystem == "2052")
            {
                int powerSurgeLevel = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "powerSurgeLevel");
                if (lcid == "2052" && powerSurgeLevel != -1)
                    enableSurge = true;
            }

            var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Data, 0xD0, new byte[1]);
            if (InvokeResults.InvokeMethodResult && InvokeResults.Flag == 1)
            {
                InvokeResults.Data[0] = InvokeResults.Data[0].SetBit(0, enableSurge);
                DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0xD0, new byte[] { InvokeResults.Data[0] });
            }
        }
        #endregion

        #region OD
        /// <summary>
        /// On version 2 and up the getter tests mask 0x10 of block byte 0. Older versions read the
        /// device value, where -1 counts as 0. A failed version-2 read yields 0, so it reports
        /// false rather than keeping the cache.
        /// </summary>
        public bool EnableOD
        {
            get
            {
                int ecValue = 0;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                        ecValue = InvokeResults.Data[0];
                }
                else
                {
                    int deviceValue = WinAndFnChange.GetWMI_ValueInEC("root\\WMI:Q:MSI_Device:Device:", 0);
                    if (deviceValue == -1)
                        ecValue = 0;
                    else
                        ecValue = deviceValue;
                }

                if ((ecValue & 0x10) != 0)
                    enableOD = true;
                else
                    enableOD = false;

                return enableOD;
            }
            // ONEMSI (24 on, 23 off) and OD (1 or 0) are persisted before any EC access, so the
            // registry records the request even when the EC read aborts the write. Enabling ORs in
            // 0x10 and disabling ANDs with 0xEF, which clears only bit 4: for example 0x25 becomes
            // 0x35, and back to 0x25.
            set
            {
                enableOD = value;
                if (enableOD)
                {
                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "ONEMSI", "24", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "OD", 1, RegistryValueKind.DWord);
                    int ecValue = 0;
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                        if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                            ecValue = InvokeResults.Data[0];
                        else
                            return;
                        // A read of 0xFF is treated as invalid and aborts without a write. A
                        // failed query also aborts without a write.
                        if (ecValue == 0xFF)
                            return;
                        ecValue |= 0x10;
                        var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2E, new byte[] { (byte)ecValue });
                        if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                            Console.WriteLine($"Failed to write data {ecValue} into EC address 0x2E. " + ResultTemp.Message);
                    }
                    else
                    {
                        // Older path: -1 from the device read means failure and aborts. Otherwise
                        // the updated value goes back through SetValueInEC at index 0.
                        ecValue = WinAndFnChange.GetWMI_ValueInEC("root\\WMI:Q:MSI_Device:Device:", 0);
                        if (ecValue == -1)
                            return;
                        ecValue |= 0x10;
                        WinAndFnChange.SetValueInEC("Device", 0, ecValue);
                    }
                }
                else
                {
                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "ONEMSI", "23", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "OD", 0, RegistryValueKind.DWord);
                    int ecValue = 0;
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                        if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                            ecValue = InvokeResults.Data[0];
                        else
                            return;
                        if (ecValue == 0xFF)
                            return;
                        ecValue &= 0xEF;
                        var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2E, new byte[] { (byte)ecValue });
                        if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                            Console.WriteLine($"Failed to write data {ecValue} into EC address 0x2E. " + ResultTemp.Message);
                    }
                    else
                    {
                        ecValue = WinAndFnChange.GetWMI_ValueInEC("root\\WMI:Q:MSI_Device:Device:", 0);
                        if (ecValue == -1)
                            return;
                        ecValue &= 0xEF;
                        WinAndFnChange.SetValueInEC("Device", 0, ecValue);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Accepts only the exact strings "True" and "False", which is what bool.ToString produces.
        /// Any other parameter does nothing.
        /// </summary>
        private void WinFn_KeyCommand(object parameter)
        {
            string command = parameter.ToString();
            if (command == "False")
                WinAndFnChange.Set_EC_Mem_Flag_Of_WinAndFnKeyChange(false);
            else if (command == "True")
                WinAndFnChange.Set_EC_Mem_Flag_Of_WinAndFnKeyChange(true);
        }

        /// <summary>
        /// IsThreadBusy is set and the thread started inside the lock. The worker takes the same
        /// lock before publishing, so its clear of the busy flag cannot land before this set.
        /// </summary>
        internal void Process_IsSupport(string[] commands)
        {
            Thread_IsSupport = new Thread(IsSupportStatus);
            lock (syncObject)
            {
                DataCenter.IsThreadBusy = true;
                Thread_IsSupport.Start(commands);
            }
        }

        /// <summary>
        /// Needs exactly two elements. Any other shape, or an unknown command name, leaves the
        /// default "Supported". Boolean checks are reported as "Supported" or "NotSupported". Some
        /// cases only echo registry flags (QC3, USB), and some always report support.
        /// </summary>
        private void IsSupportStatus(object obj)
        {
            string[] commands = obj as string[];
            string result = "Supported";
            if (commands != null && commands.Length == 2)
            {
                switch (commands[1])
                {
                    case "Obnenex":
                        result = existsObnenex ? "Supported" : "NotSupported";
                        break;
                    case "QC3":
                        {
                            // QC3 is supported only when the stored value is exactly 1. A missing
                            // value (-1) or any other number gives "NotSupported".
                            int qc3 = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "QC3");
                            result = "NotSupported";
                            if (qc3 == 1)
                                result = "Supported";
                            break;
                        }
                    case "USB_LED":
                        {
                            int usb = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "USB");
                            result = "NotSupported";
                            if (usb == 1)
                                result = "Supported";
                            break;
                        }
                    case "SwitchFnWin":
                        result = "Supported";
                        break;
                    case "WebCam":
                        result = SupportedWebCam ? "Supported" : "NotSupported";
                        break;
                    case "Backlight":
                        result = SupportedBackLight ? "Supported" : "NotSupported";
                        break;
                    case "HSR_Panel":
                        result = SupportedHSR_Panel ? "Supported" : "NotSupported";
                        break;
                    case "WinKey":
                        result = "Supported";
                        break;
                    case "PowerCfg":
                        result = "Supported";
                        break;
                    case "LidAction":
                        result = "Supported";
                        break;
                    case "HDR":
                        result = HDR.Check_True_Color_AdobeRGB() ? "Supported" : "NotSupported";
                        break;
                    // CPU type values above 13 other than 21 return the cached supportedPanelOD
                    // prepared by intAPI_General. The listed boards with the panel matched by
                    // HDR.Check_AUO41A2 are refused and OD is forced off. Otherwise bit 4 (mask
                    // 16) of block byte 0, or of the older device value where -1 means unreadable,
                    // decides.
                    case "OD":
                        {
                            int odBit = 0;
                            int cpuType = (int)Features.GetCpuType();
                            if (cpuType > 13 && cpuType != 21)
                            {
                                result = supportedPanelOD ? "Supported" : "NotSupported";
                                break;
                            }
                            if (BaseBoardProduct.Contains("17P2") || BaseBoardProduct.Contains("17P3"))
                            {
                                if (HDR.Check_AUO41A2())
                                {
                                    result = "NotSupported";
                                    EnableOD = false;
                                    break;
                                }
                            }
                            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                            {
                                var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                                if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                                    odBit = InvokeResults.Data[0] & 16;
                            }
                            else
                            {
                                int deviceValue = WinAndFnChange.GetWMI_ValueInEC("root\\WMI:Q:MSI_Device:Device:", 0);
                                if (deviceValue == -1)
                                    odBit = -1;
                                else
                                    odBit = deviceValue & 16;
                            }

                            // With the bit set, the stored OD choice is re-applied (0 off,
                            // anything else on). A missing OD value is seeded to 1 without turning
                            // OD on.
                            if (odBit != 0)
                            {
                                if (odBit == -1)
                                {
                                    result = "NotSupported";
                                    break;
                                }
                                result = "Supported";
                                int odSetting = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "OD");
                                if (odSetting != -1)
                                {
                                    if (odSetting == 0)
                                        EnableOD = false;
                                    else
                                        EnableOD = true;
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "OD", "1", RegistryValueKind.DWord);
                                }
                                break;
                            }

                            // With the bit clear: a missing OD value gives "NotSupported"; 0 gives
                            // "Supported" and forces OD off; any other value gives "NotSupported"
                            // and deletes OD. For example, a stored 1 on a machine whose bit is
                            // clear removes the key.
                            int odRegistry = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "OD");
                            result = "NotSupported";
                            if (odRegistry == -1)
                                break;
                            result = "Supported";
                            if (odRegistry == 0)
                            {
                                EnableOD = false;
                                break;
                            }
                            result = "NotSupported";
                            C_Registry.DeleteKey(REG_GeneralSettingPath + "\\", "OD");
                            break;
                        }
                    case "FanCheck":
                        result = FanSupport ? "Supported" : "NotSupported";
                        break;
                    case "HDRswitch":
                        result = supportedHDR ? "Supported" : "NotSupported";
                        break;
                    // The textual result is also persisted as a string value, next to the DWords
                    // that CheckGPU_Switch_IsSupport writes.
                    case "GraphicsSwithc":
                        result = CheckGPU_Switch_IsSupport();
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch_Supporttest", result, RegistryValueKind.String);
                        break;
                }
            }

            // The result is published and the busy flag cleared together under the lock, so a
            // reader that sees the flag cleared also sees this result.
            lock (syncObject)
            {
                DataCenter.ResultCode = result;
                DataCenter.IsThreadBusy = false;
            }
        }

        /// <summary>
        /// Needs an Intel processor generation of at least 10 and mask 0x40 in the EC byte, read
        /// from block byte 1 or an older memory read. The EC bit alone is not enough:
        /// DataCenter.isGaming or a MiniLED panel must also hold. Every path writes GPU_Switch and
        /// GPU_Switch_Support to match the result, 1 for supported and 0 otherwise. A failed
        /// version-2 read leaves the value at 0 and so reports "NotSupported".
        /// </summary>
        public string CheckGPU_Switch_IsSupport()
        {
            string result = "Supported";
            if (Features.GetIntelProcessorGeneration() >= 10)
            {
                uint ecValue = 0;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                        ecValue = InvokeResults.Data[1];
                }
                else
                {
                    bool readSuccess = false;
                    ecValue = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC00082F, out readSuccess);
                }

                if ((ecValue & 0x40) == 0x40)
                {
                    if (DataCenter.isGaming)
                    {
                        result = "Supported";
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch", "1", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch_Support", "1", RegistryValueKind.DWord);
                    }
                    else if (HDR.Check_MiniLED())
                    {
                        result = "Supported";
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch", "1", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch_Support", "1", RegistryValueKind.DWord);
                    }
                    else
                    {
                        result = "NotSupported";
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch", "0", RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch_Support", "0", RegistryValueKind.DWord);
                    }
                }
                else
                {
                    result = "NotSupported";
                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch_Support", "0", RegistryValueKind.DWord);
                }
            }
            else
            {
                result = "NotSupported";
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch", "0", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch_Support", "0", RegistryValueKind.DWord);
            }
            return result;
        }

        /// <summary>
        /// Re-applies stored state: OD (1 on, other values off, missing untouched), then quick
        /// charge when QC3 is 1. A missing QC_S0 (-1) counts as on, since only 0 clears the bit. If
        /// a USB LED status is stored, it is re-applied on a separate thread after ten seconds.
        /// Finally the HDR restart counter is reset and SupportedHDR read again, which restarts the
        /// helper when the hardware bit is set.
        /// </summary>
        public void ResumeAutomatic()
        {
            int odSetting = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "OD");
            if (odSetting != -1)
            {
                if (odSetting == 1)
                    EnableOD = true;
                else
                    EnableOD = false;
            }

            int qc3 = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "QC3");
            if (qc3 != -1 && qc3 == 1)
            {
                int qcS0 = C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "QC_S0");
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    byte writeValue = 0;
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    {
                        // The byte is written to 0x2F only when the read succeeds.
                        writeValue = InvokeResults.Data[1];
                        // Bit 2 of block byte 1 carries the quick-charge state, written back to EC
                        // address 0x2F with the other bits kept.
                        if (qcS0 == 0)
                            writeValue = writeValue.SetBit(2, false);
                        else
                            writeValue = writeValue.SetBit(2, true);
                        var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2F, new byte[] { writeValue });
                        if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                            Console.WriteLine($"Failed to write data {writeValue} into EC address 0x2F. " + ResultTemp.Message);
                    }
                }
                else if (qcS0 == 0)
                    WinAndFnChange.Set_QC_Function(false);
                else
                    WinAndFnChange.Set_QC_Function(true);
            }

            // GetKeyIntValue returns -1 for a missing value, so the string "-1" means no status
            // has been stored.
            if (C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "USB_Status").ToString() != "-1")
            {
                Thread_Timer = new Thread(Process_Timer);
                Thread_Timer.Start();
            }
            reStartCount = 0;
            bool hdr = SupportedHDR;
        }

        /// <summary>
        /// Waits ten seconds, then re-reads the stored status, so the value applied is the latest
        /// one rather than the one seen when the thread started.
        /// </summary>
        private void Process_Timer()
        {
            Thread.Sleep(10000);
            string status = C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "USB_Status").ToString();
            if (status != "-1")
                setUSBLED(status);
            Thread_Timer = null;
        }

        /// <summary>
        /// Same start pattern as Process_IsSupport: the busy flag is set under the lock before the
        /// worker can publish.
        /// </summary>
        internal void Process_Get(string[] commands)
        {
            Thread_Get = new Thread(GetStatus);
            lock (syncObject)
            {
                DataCenter.IsThreadBusy = true;
                Thread_Get.Start(commands);
            }
        }

        /// <summary>
        /// Needs exactly two elements. Any other shape, or an unknown name, publishes "0". Most
        /// cases return a stored registry integer as text, with a fixed fallback when it is
        /// missing. Others query hardware, and some of those write EC or registry values as a side
        /// effect.
        /// </summary>
        private void GetStatus(object obj)
        {
            string[] commands = obj as string[];
            string result = "0";
            if (commands != null && commands.Length == 2)
            {
                switch (commands[1])
                {
                    case "Obnenex":
                        result = profileindex_Obnenex.ToString();
                        break;
                    // Missing QC_S0 reports "1". A stored 0 is refined from hardware: bit 2 of
                    // block byte 0 (or bit 0 of the older memory read) gives "0" when set and "2"
                    // when clear. Any other stored value is returned as it is.
                    case "QC3":
                        result = C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "QC_S0").ToString();
                        if (result == "-1")
                        {
                            result = "1";
                        }
                        else if (result == "0")
                        {
                            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                            {
                                var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                                if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                                    result = InvokeResults.Data[0].GetBit(2) ? "0" : "2";
                            }
                            else
                            {
                                bool readSuccess = false;
                                if ((WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC00082B, out readSuccess) & 1) == 1)
                                    result = "0";
                                else
                                    result = "2";
                            }
                        }
                        break;
                    case "QC3_s3s4":
                        result = C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "QC_S3").ToString();
                        if (result == "-1")
                            result = "0";
                        break;
                    case "SwitchFnWin":
                        result = C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "WinFn").ToString();
                        if (result == "-1")
                            result = "0";
                        break;
                    case "USB_LED":
                        result = C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "USB_Status").ToString();
                        if (result == "-1")
                            result = "0";
                        break;
                    case "WebCam":
                        result = EnableWebCam ? "1" : "0";
                        break;
                    case "Backlight":
                        // A missing KBBacklight value is reported as 2 and also seeded, so later
                        // reads find it.
                        result = C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "KBBacklight").ToString();
                        if (result == "-1")
                        {
                            result = "2";
                            C_Registry.SetKeyValue(REG_GeneralSettingPath, "KBBacklight", "2", RegistryValueKind.DWord);
                        }
                        break;
                    case "HSR_Panel":
                        result = EnableHSRpanel ? "1" : "0";
                        break;
                    case "WinKey":
                        result = C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "WinKey").ToString();
                        if (result == "-1")
                            result = "1";
                        break;
                    case "OD":
                        result = EnableOD ? "1" : "0";
                        break;
                    // Only the low two bits are kept, so the result is 0 to 3. A failed version-2
                    // read reports 0.
                    case "Brightness_KB":
                        {
                            int brightness = 0;
                            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                            {
                                var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Device, 0, new byte[6]);
                                if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                                    brightness = InvokeResults.Data[3] & 3;
                            }
                            else
                            {
                                bool readSuccess = false;
                                brightness = (int)WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out readSuccess) & 3;
                            }
                            result = brightness.ToString();
                            break;
                        }
                    case "Brightness_PB":
                        result = CDisplaySettings.GetBrightnessValue().ToString();
                        break;
                    // Reading this status has a side effect. When bit 1 of Get_Device byte 1 is
                    // set, the value 2 is written to EC address 0xBE before "1" is returned. The
                    // older path enables the "S5_Wakeup_time" WMI value instead. A failed
                    // version-2 read leaves the default "0".
                    case "VGA_BIOS_Status":
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Device, 0, new byte[6]);
                            if (!InvokeResults.InvokeMethodResult || InvokeResults.Flag <= 0)
                                break;
                            if (InvokeResults.Data[1].GetBit(1))
                            {
                                var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0xBE, new byte[] { 2 });
                                if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                                    Console.WriteLine($"Failed to write data {2} into EC address 0xBE. " + ResultTemp.Message);
                                result = "1";
                            }
                            else
                                result = "0";
                        }
                        else if ((SCM.LoadWMIValue("MSI_System", 4) & 2) == 2)
                        {
                            SCM.SetWMIValue("S5_Wakeup_time", true);
                            result = "1";
                        }
                        else
                            result = "0";
                        break;
                    // Bit 6 of block byte 0 (or mask 64 of the older device value) decides, and
                    // GPU_Switch is persisted to match. A failed version-2 read leaves "0" and
                    // writes nothing.
                    case "VGA_Type":
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                            if (!InvokeResults.InvokeMethodResult || InvokeResults.Flag <= 0)
                                break;
                            if (InvokeResults.Data[0].GetBit(6))
                            {
                                result = "1";
                                C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch", "1", RegistryValueKind.DWord);
                            }
                            else
                            {
                                result = "0";
                                C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch", "0", RegistryValueKind.DWord);
                            }
                        }
                        else if ((SCM.LoadWMIValue("MSI_Device", 0) & 64) == 64)
                        {
                            result = "1";
                            C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch", "1", RegistryValueKind.DWord);
                        }
                        else
                        {
                            result = "0";
                            C_Registry.SetKeyValue(REG_GeneralSettingPath, "GPU_Switch", "0", RegistryValueKind.DWord);
                        }
                        break;
                    // When no listed panel is found, ChagneGC is set and the helper executable
                    // runs with argument "4". In every case the cached AC-power flag is refreshed,
                    // and the reply is always "0".
                    case "DisplayPowerSaverInit":
                        if (!Get_Panel())
                        {
                            C_Registry.SetKeyValue(REG_GeneralSettingPath, "ChagneGC", "1", RegistryValueKind.DWord);
                            int exitCode = -1;
                            bool timeOut = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo() { FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe", Arguments = "4" }, out exitCode, out timeOut);
                        }
                        if (SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online)
                            DataCenter.PowerLineStatus_AC = true;
                        else
                            DataCenter.PowerLineStatus_AC = false;
                        result = "0";
                        break;
                    case "GpuFanStatus":
                        result = GpuFanStatusCode.ToString();
                        break;
                    case "CpuFanStatus":
                        result = CpuFanStatusCode.ToString();
                        break;
                    // FanResoult also refreshes the static fan codes that the two preceding cases
                    // report.
                    case "FanResoult":
                        if (FanResoult() == 2)
                            result = "2";
                        else
                            result = "1";
                        break;
                }
            }

            lock (syncObject)
            {
                DataCenter.ResultCode = result;
                DataCenter.IsThreadBusy = false;
            }
        }

        /// <summary>
        /// iniMCU is set before connecting, so a failed connect is not retried by later
        /// SwitchFnWin_Command calls. AutoConnect exceptions are swallowed and leave
        /// canControl_MCU_KB false. On success, the 64-byte report header is prepared and the code
        /// waits 500 ms before returning.
        /// </summary>
        internal void intMCU_Keyboard()
        {
            iniMCU = true;
            hid = new HIDInterface();
            HIDInterface.HidDevice device = default(HIDInterface.HidDevice);
            device.vID = 0x1462;
            device.pID = 0x1565;
            device.serial = "";
            try
            {
                canControl_MCU_KB = hid.AutoConnect(device);
            }
            catch
            {
            }
            if (canControl_MCU_KB)
            {
                data = new byte[64];
                data[0] = 1;
                data[1] = 0xE0;
                data[2] = 0;
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Boards containing "17N2" count as matched without a query. Otherwise the lowercased
        /// hardware IDs of display and monitor drivers are searched for the listed substrings. Any
        /// exception ends the search and returns false.
        /// </summary>
        internal bool Get_Panel()
        {
            bool result = false;
            try
            {
                if (BaseBoardProduct.Contains("17N2"))
                {
                    result = true;
                    return result;
                }
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPSignedDriver");
                foreach (ManagementBaseObject driver in searcher.Get())
                {
                    string deviceClass = (string)driver.GetPropertyValue("DeviceClass");
                    if (deviceClass == "DISPLAY" || deviceClass == "MONITOR")
                    {
                        string hardwareId = driver.GetPropertyValue("HardWareID").ToString().ToLower();
                        if (hardwareId.Length > 0)
                        {
                            if (hardwareId.Contains("cmn152a") || hardwareId.Contains("cmn154c") || hardwareId.Contains("sdc4179"))
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
                searcher.Dispose();
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Uses uppercase substrings because Contains is case-sensitive and Get_Ini_Panel
        /// uppercases its IDs. The "17N2" board shortcut matches the WMI overload.
        /// </summary>
        internal bool Get_Panel(List<string> currentPanel)
        {
            bool result = false;
            try
            {
                if (BaseBoardProduct.Contains("17N2"))
                {
                    result = true;
                    return result;
                }
                result = currentPanel.Where(s => s.Contains("CMN152A") || s.Contains("CMN154C") || s.Contains("SDC4179")).Any();
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Each display or monitor hardware ID is uppercased and cut after its first backslash, so
        /// "MONITOR\ABC1234" becomes "ABC1234". An ID without a backslash is kept whole, because
        /// IndexOf returns -1 and Substring(0) copies everything. Empty results are skipped, and an
        /// exception returns the IDs gathered so far.
        /// </summary>
        internal List<string> Get_Ini_Panel()
        {
            List<string> panels = new List<string>();
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPSignedDriver");
                foreach (ManagementBaseObject driver in searcher.Get())
                {
                    string deviceClass = (string)driver.GetPropertyValue("DeviceClass");
                    if (deviceClass == "DISPLAY" || deviceClass == "MONITOR")
                    {
                        string hardwareId = driver.GetPropertyValue("HardWareID").ToString().ToUpper();
                        int index = hardwareId.IndexOf("\\");
                        hardwareId = hardwareId.Substring(index + 1);
                        if (hardwareId.Length > 0)
                            panels.Add(hardwareId);
                    }
                }
                searcher.Dispose();
            }
            catch
            {
            }
            return panels;
        }

        /// <summary>
        /// Startup sequence. It seeds ChagneGC, gathers panel IDs once and reuses them for both
        /// panel checks, resets the HDR counter and reads HDR support. It then runs the helper
        /// executable with 98 or 99 depending on the panel match, records AC state, creates the
        /// crosshair timer, and finally prepares panel overdrive.
        /// </summary>
        internal void intAPI_General()
        {
            C_Registry.SetKeyValue(REG_GeneralSettingPath, "ChagneGC", "1", RegistryValueKind.DWord);
            List<string> panels = Get_Ini_Panel();
            reStartCount = 0;
            bool hdr = SupportedHDR;
            if (hdr)
            {
                // First attachment of the helper exit watcher. Later exits re-read SupportedHDR,
                // which relaunches the helper and attaches again while the counter allows.
                var process = Process.GetProcessesByName("MSIGeneralHDR").FirstOrDefault();
                if (process != null)
                {
                    process.EnableRaisingEvents = true;
                    process.Exited += (s, e) =>
                    {
                        reStartCount++;
                        hdr = SupportedHDR;
                    };
                }
            }

            if (Get_Panel(panels))
            {
                int exitCode = -1;
                bool timeOut = false;
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                startInfo.Arguments = "98";
                try
                {
                    NativeNamedPipeClient.RunExecutableByService(startInfo, out exitCode, out timeOut);
                }
                catch
                {
                }
            }
            else
            {
                int exitCode = -1;
                bool timeOut = false;
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                startInfo.Arguments = "99";
                try
                {
                    NativeNamedPipeClient.RunExecutableByService(startInfo, out exitCode, out timeOut);
                }
                catch
                {
                }
            }

            if (SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online)
                DataCenter.PowerLineStatus_AC = true;
            else
                DataCenter.PowerLineStatus_AC = false;

            // Setting Enabled and then calling Stop leaves a configured one-shot timer idle until
            // the crosshair setter starts it.
            crosshairTimer = new Timer();
            crosshairTimer.Interval = 1000;
            crosshairTimer.Elapsed += CrosshairTimer_Tick;
            crosshairTimer.AutoReset = false;
            crosshairTimer.Enabled = true;
            crosshairTimer.Stop();

            int Generation = (int)Features.GetCpuType();
            // The && chain evaluates SupportedPanelOD, and so reads the EC, only for qualifying
            // CPU types.
            if (Generation > (int)Features.CPUType.UndefineIntelCpu && Generation != (int)Features.CPUType.Intel_Arrow && SupportedPanelOD)
            {
                try
                {
                    // A parse exception falls back to the default file. If the main file is empty
                    // or parses to null, the check after this block loads the default as well.
                    string content = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "NB_PanelOD.dat");
                    if (!string.IsNullOrWhiteSpace(content))
                        OD_PanelValue = EX_JSON.JSONDeSerializer<OD_PanelData>(content);
                }
                catch
                {
                    string defaultContent = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "NB_DefaultPanelOD.dat");
                    if (!string.IsNullOrWhiteSpace(defaultContent))
                        OD_PanelValue = EX_JSON.JSONDeSerializer<OD_PanelData>(defaultContent);
                }

                if (OD_PanelValue == null)
                {
                    string defaultContent = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "NB_DefaultPanelOD.dat");
                    if (!string.IsNullOrWhiteSpace(defaultContent))
                        OD_PanelValue = EX_JSON.JSONDeSerializer<OD_PanelData>(defaultContent);
                }

                // The first category whose panel list shares an ID with the detected panels
                // decides: TargetIndex 1 clears EC bit 5 and 2 sets it. A panel in neither list
                // turns panel OD support off, so IsSupportStatus will report it unsupported on
                // those CPUs.
                if (OD_PanelValue != null)
                {
                    if (CompareLists(panels, OD_PanelValue.ArrCategoryData[0].PanelOD))
                    {
                        if (OD_PanelValue.ArrCategoryData[0].TargetIndex == 1)
                            setPane_HighLow(true);
                        else if (OD_PanelValue.ArrCategoryData[0].TargetIndex == 2)
                            setPane_HighLow(false);
                    }
                    else if (CompareLists(panels, OD_PanelValue.ArrCategoryData[1].PanelOD))
                    {
                        if (OD_PanelValue.ArrCategoryData[1].TargetIndex == 1)
                            setPane_HighLow(true);
                        else if (OD_PanelValue.ArrCategoryData[1].TargetIndex == 2)
                            setPane_HighLow(false);
                    }
                    else
                    {
                        supportedPanelOD = false;
                    }
                }

                // When still supported, the stored OD choice is applied. A missing OD value is
                // seeded to 1 and OD is enabled.
                if (supportedPanelOD)
                {
                    int odSetting = C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "OD");
                    if (odSetting != -1)
                    {
                        if (odSetting == 0)
                            EnableOD = false;
                        else
                            EnableOD = true;
                    }
                    else
                    {
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "OD", "1", RegistryValueKind.DWord);
                        EnableOD = true;
                    }
                }
            }
        }

        /// <summary>
        /// true clears bit 5 of block byte 0 (mask 0xDF) and false sets it (0x20), writing the
        /// result to EC address 0x2E; for example 0x35 becomes 0x15 and back. Versions below 2 and
        /// failed reads change nothing.
        /// </summary>
        private void setPane_HighLow(bool isLow)
        {
            int ecValue = 0;
            if (isLow)
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                    if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                        ecValue = InvokeResults.Data[0];
                    else
                        return;
                    ecValue &= 0xDF;
                    var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2E, new byte[] { (byte)ecValue });
                    if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                        Console.WriteLine($"Failed to write data {ecValue} into EC address 0x2E. " + ResultTemp.Message);
                }
            }
            else if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                    ecValue = InvokeResults.Data[0];
                else
                    return;
                ecValue |= 0x20;
                var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2E, new byte[] { (byte)ecValue });
                if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                    Console.WriteLine($"Failed to write data {ecValue} into EC address 0x2E. " + ResultTemp.Message);
            }
        }

        /// <summary>
        /// True when at least one string appears in both lists, compared exactly and
        /// case-sensitively.
        /// </summary>
        private static bool CompareLists(List<string> list1, List<string> list2)
        {
            if (list1.Intersect(list2).Any())
                return true;
            return false;
        }

        /// <summary>
        /// Acts on the latest enableCrosshairt. Enabled: CrosshairRun is set and the executable
        /// launched only if no process by that name runs. Disabled: CrosshairRun=0 and
        /// CrosshairChange=6 are written, the code waits 200 ms, then every matching process is
        /// killed, ignoring failures. The pending flag is cleared at the end either way.
        /// </summary>
        private void CrosshairTimer_Tick(object sender, EventArgs e)
        {
            if (enableCrosshairt)
            {
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "CrosshairRun", "1", RegistryValueKind.DWord);
                if (Process.GetProcessesByName("MSI_Crosshair").Length == 0)
                {
                    int exitCode = -1;
                    bool timeOut = false;
                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo() { FileName = DataCenter.PlatformInfo.Path_Root + "MSI_Crosshair.exe", Arguments = "/disable" }, out exitCode, out timeOut);
                }
            }
            else
            {
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "CrosshairRun", "0", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "CrosshairChange", "6", RegistryValueKind.DWord);
                SpinWait.SpinUntil(() => false, 200);
                foreach (Process process in Process.GetProcessesByName("MSI_Crosshair"))
                {
                    try
                    {
                        process.Kill();
                    }
                    catch
                    {
                    }
                }
            }
            isTimerRunCrosshair = false;
        }

        /// <summary>
        /// Enumerates every DXGI output through Factory4 and returns true on the first one whose
        /// color space is full-range RGB with the ST 2084 transfer function and BT.2020 primaries,
        /// the HDR10 space.
        /// </summary>
        public static bool IsHdrEnabled()
        {
            using (Factory4 factory = new Factory4())
            {
                foreach (Adapter1 adapter in factory.Adapters1)
                {
                    foreach (Output output in adapter.Outputs)
                    {
                        if (output.QueryInterface<Output6>().Description1.ColorSpace == ColorSpaceType.RgbFullG2084NoneP2020)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing unless supportedHDR was set. HSDRpinST == 1 selects HDR mode, and anything
        /// else selects SDR. A call for the mode already recorded in panelStatus returns early
        /// unless isCommand forces it. The chosen mode's pin value (HDRpin or SDRpin, where 1 means
        /// enabled) is written to bit 2 of data 0xD0. For example, from None with HSDRpinST=1 and
        /// HDRpin=1, bit 2 is set; the same call again returns without writing.
        /// </summary>
        internal void intAPI_HDR(bool isSleep = false, bool isCommand = false)
        {
            if (supportedHDR)
            {
                if (isSleep)
                    Thread.Sleep(600);

                bool isHdrMode = false;
                if (1 == C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "HSDRpinST"))
                    isHdrMode = true;

                bool getValueSuccess = false;
                bool pinEnabled = false;
                if (isHdrMode)
                {
                    if (!(panelStatus == PanelStatus.HDR) | isCommand)
                    {
                        panelStatus = PanelStatus.HDR;
                        if (1 == C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "HDRpin"))
                            pinEnabled = true;
                        else
                            pinEnabled = false;
                    }
                    else
                    {
                        return;
                    }
                }
                else if (!(panelStatus == PanelStatus.SDR) | isCommand)
                {
                    panelStatus = PanelStatus.SDR;
                    if (1 == C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "SDRpin"))
                        pinEnabled = true;
                    else
                        pinEnabled = false;
                }
                else
                {
                    return;
                }

                byte[] hdrData = NativeNamedPipeClient.WMI2.Get_Data(0xD0, out getValueSuccess);
                hdrData[0] = hdrData[0].SetBit(2, pinEnabled);
                NativeNamedPipeClient.WMI2.Set_Data(0xD0, hdrData);
            }
        }

        /// <summary>
        /// Re-applies a stored USB LED status at once, unlike ResumeAutomatic, which waits ten
        /// seconds.
        /// </summary>
        internal void intObnenex()
        {
            string status = C_Registry.GetKeyIntValue(REG_GeneralSettingPath, "USB_Status").ToString();
            if (status != "-1")
                setUSBLED(status);
            existsObnenex = false;
        }

        /// <summary>
        /// Routes profile-change notifications into the persisting property, so a changed index is
        /// stored just as it is from SetStatus.
        /// </summary>
        private void Obnenex3_Setting_OnProfileChagne(int sender)
        {
            Profileindex_Obnenex = sender;
        }

        /// <summary>
        /// Same start pattern as the other Process_* methods, with the busy flag set under the
        /// lock.
        /// </summary>
        internal void Process_Set(string[] commands)
        {
            Thread_Set = new Thread(SetStatus);
            lock (syncObject)
            {
                DataCenter.IsThreadBusy = true;
                Thread_Set.Start(commands);
            }
        }

        /// <summary>
        /// Maps status "0" to "6" to a fixed LED byte; any other string leaves 0. Version 2 and up
        /// writes the byte to EC address 0xDB. Older versions replace only the low byte of the
        /// 32-bit memory value, for example 0x12345678 with status "3" gives 0x123456C1, and a
        /// failed read returns without rescanning. A device rescan follows every write.
        /// </summary>
        private void setUSBLED(string status)
        {
            int ledValue = 0;
            switch (status)
            {
                case "0":
                    ledValue = 0x81;
                    break;
                case "1":
                    ledValue = 0x82;
                    break;
                case "2":
                    ledValue = 0x83;
                    break;
                case "3":
                    ledValue = 0xC1;
                    break;
                case "4":
                    ledValue = 0xC2;
                    break;
                case "5":
                    ledValue = 0xC3;
                    break;
                case "6":
                    ledValue = 0x80;
                    break;
            }

            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0xDB, new byte[] { (byte)ledValue });
                if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                    Console.WriteLine($"Failed to write data {ledValue} into EC address 0xDB. " + ResultTemp.Message);
            }
            else
            {
                bool readSuccess = false;
                uint current = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F7, out readSuccess);
                if (!readSuccess)
                    return;
                uint lowByte = current & 0xFF;
                WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F7, current - lowByte + (uint)ledValue);
            }
            ScanDevic();
        }

        /// <summary>
        /// Starts a hidden devcon rescan from the data folder and releases the process handle
        /// without waiting for it to finish. Start failures are swallowed.
        /// </summary>
        private static void ScanDevic()
        {
            try
            {
                Process process = new Process()
                {
                    StartInfo =
                    {
                        CreateNoWindow = true,
                        FileName = DataCenter.PlatformInfo.Path_Data + "devcon.exe",
                        Arguments = "rescan",
                        UseShellExecute = false,
                        RedirectStandardOutput = true
                    }
                };
                process.Start();
                process.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// On version 2 and up, bit 4 of data 0xE8 is used when the read reports Flag == 1.
        /// Otherwise, including a failed read on version 2, the older WinAndFnChange query answers.
        /// </summary>
        private bool Get_EC_Mem_Flag_Of_WinAndFnKeyChange()
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Data, 0xE8, new byte[1]);
                if (InvokeResults.InvokeMethodResult && InvokeResults.Flag == 1)
                    return InvokeResults.Data[0].GetBit(4);
            }
            return WinAndFnChange.Get_EC_Mem_Flag_Of_WinAndFnKeyChange();
        }

        /// <summary>
        /// Persists ONEMSI (18 on, 17 off) and WinFn, connecting the keyboard device on first use.
        /// Report byte 2 is 0 when the EC swap flag is already set and 1 otherwise, and byte 3
        /// carries the requested state. Nothing is sent when the device connection failed.
        /// </summary>
        public void SwitchFnWin_Command(bool flag)
        {
            if (flag)
            {
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "ONEMSI", "18", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "WinFn", "1", RegistryValueKind.DWord);
                if (!iniMCU)
                    intMCU_Keyboard();
                if (canControl_MCU_KB)
                {
                    if (Get_EC_Mem_Flag_Of_WinAndFnKeyChange())
                        data[2] = 0;
                    else
                        data[2] = 1;
                    data[3] = 1;
                    hid.Send(data);
                }
            }
            else
            {
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "ONEMSI", "17", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "WinFn", "0", RegistryValueKind.DWord);
                if (!iniMCU)
                    intMCU_Keyboard();
                if (canControl_MCU_KB)
                {
                    if (Get_EC_Mem_Flag_Of_WinAndFnKeyChange())
                        data[2] = 0;
                    else
                        data[2] = 1;
                    data[3] = 0;
                    hid.Send(data);
                }
            }
        }

        /// <summary>
        /// Only persists ONEMSI (20 on, 19 off) and WinKey. No hardware is touched here.
        /// </summary>
        public void WinKey_Command(bool flag)
        {
            if (flag)
            {
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "ONEMSI", "20", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "WinKey", "1", RegistryValueKind.DWord);
            }
            else
            {
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "ONEMSI", "19", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(REG_GeneralSettingPath, "WinKey", "0", RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Restores the default power schemes and waits for powercfg to exit before deleting the
        /// stored lid and power values and the user scenario mode, so that PowerCfg_Index falls
        /// back to its cached value afterwards.
        /// </summary>
        public static void ResetCommand()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("powercfg", "-restoredefaultschemes");
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
            }
            C_Registry.DeleteKey(REG_GeneralSettingPath, "powerLidAction");
            C_Registry.DeleteKey(REG_GeneralSettingPath, "powerCfg");
            C_Registry.DeleteKey("Component\\Base Module\\User Scenario", "Mode");
        }

        /// <summary>
        /// Runs the command through cmd /C with hidden, redirected streams. It waits up to one
        /// second for exit, then ReadToEnd blocks until the output stream closes. Any exception
        /// returns an empty string, so callers cannot tell a failure from a command that printed
        /// nothing.
        /// </summary>
        private string ExecutePowercfg(string powrcfgCmd)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo("cmd", "/C " + powrcfgCmd);
                startInfo.UseShellExecute = false;
                startInfo.ErrorDialog = false;
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardInput = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.CreateNoWindow = true;
                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                StreamWriter input = process.StandardInput;
                StreamReader output = process.StandardOutput;
                input.Flush();
                process.WaitForExit(1000);
                string result = output.ReadToEnd();
                process.Close();
                return result;
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// Needs exactly three elements. enable is true only when the third element is "1". Most
        /// cases reply "1"; the Obnenex, HDRswitch_CheckProcess and BatteryBoost cases leave the
        /// default "0". A malformed request publishes "0" without changing anything.
        /// </summary>
        private void SetStatus(object obj)
        {
            string[] commands = obj as string[];
            string result = "0";
            if (commands != null && commands.Length == 3)
            {
                bool enable = commands[2].Equals("1");
                switch (commands[1])
                {
                    case "Obnenex":
                        switch (commands[2])
                        {
                            case "0":
                                // Obnenex3_Setting is never assigned in this class, so no switch is
                                // made here; the stored index is applied by the settings page.
                                Obnenex3_Setting?.SetProfile(0);
                                Profileindex_Obnenex = 0;
                                break;
                            case "1":
                                Obnenex3_Setting?.SetProfile(1);
                                Profileindex_Obnenex = 1;
                                break;
                            case "2":
                                Obnenex3_Setting?.SetProfile(2);
                                Profileindex_Obnenex = 2;
                                break;
                            case "3":
                                Obnenex3_Setting?.SetProfile(3);
                                Profileindex_Obnenex = 3;
                                break;
                        }
                        break;
                    case "QC3":
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            byte writeValue = 0;
                            var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC_Value, 1, new byte[6]);
                            if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                            {
                                writeValue = InvokeResults.Data[1];
                                if (commands[2].Equals("0"))
                                {
                                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "QC_S0", "0", RegistryValueKind.DWord);
                                    writeValue = writeValue.SetBit(2, false);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "QC_S0", "1", RegistryValueKind.DWord);
                                    writeValue = writeValue.SetBit(2, true);
                                }
                                var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0x2F, new byte[] { writeValue });
                                if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                                    Console.WriteLine($"Failed to write data {writeValue} into EC address 0x2F. " + ResultTemp.Message);
                            }
                        }
                        else if (commands[2].Equals("0"))
                        {
                            C_Registry.SetKeyValue(REG_GeneralSettingPath, "QC_S0", "0", RegistryValueKind.DWord);
                            WinAndFnChange.Set_QC_Function(false);
                        }
                        else
                        {
                            C_Registry.SetKeyValue(REG_GeneralSettingPath, "QC_S0", "1", RegistryValueKind.DWord);
                            WinAndFnChange.Set_QC_Function(true);
                        }
                        result = "1";
                        break;
                    case "QC3_s3s4":
                        if (commands[2].Equals("0"))
                            C_Registry.SetKeyValue(REG_GeneralSettingPath, "QC_S3", "0", RegistryValueKind.DWord);
                        else
                            C_Registry.SetKeyValue(REG_GeneralSettingPath, "QC_S3", "1", RegistryValueKind.DWord);
                        result = "1";
                        break;
                    case "SwitchFnWin":
                        SwitchFnWin_Command(enable);
                        result = enable ? "1" : "0";
                        break;
                    case "WebCam":
                        EnableWebCam = enable;
                        result = "1";
                        break;
                    // Enabled stores power index 1 and disabled stores 2, which the power setter
                    // writes into the schemes.
                    case "PowerCfg":
                        if (enable)
                            PowerCfg_Index = 1;
                        else
                            PowerCfg_Index = 2;
                        result = "1";
                        break;
                    case "LidAction":
                        if (enable)
                            PowerCfg_LidAction = PowerCfg_Index;
                        else
                            PowerCfg_LidAction = 0;
                        result = "1";
                        break;
                    case "Backlight":
                        // Value "2" chooses by power source: the backlight goes off on AC and on
                        // when running on battery. It is applied through
                        // DataCenter._generalSettings rather than this instance.
                        if (commands[2] == "2")
                        {
                            if (SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online)
                                DataCenter._generalSettings.EnableBackLight = false;
                            else
                                DataCenter._generalSettings.EnableBackLight = true;
                        }
                        else
                        {
                            EnableBackLight = enable;
                        }
                        result = "1";
                        break;
                    case "HSR_Panel":
                        EnableHSRpanel = enable;
                        result = "1";
                        break;
                    case "StreamingHDR":
                        EnableStreamingHDR = enable;
                        result = "1";
                        break;
                    case "AutoHDR":
                        EnableAutoHDR = enable;
                        result = "1";
                        break;
                    case "Crosshair":
                        // "0" and "1" go through the debounced setter. "3" and "4" run the helper
                        // executable with 31 or 32. "2" restarts the crosshair process and sets
                        // CenterRun. Any other value does nothing but still replies "1".
                        switch (commands[2])
                        {
                            case "3":
                                {
                                    int exitCode = -1;
                                    bool timeOut = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo() { FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe", Arguments = "31" }, out exitCode, out timeOut);
                                    break;
                                }
                            case "4":
                                {
                                    int exitCode = -1;
                                    bool timeOut = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo() { FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe", Arguments = "32" }, out exitCode, out timeOut);
                                    break;
                                }
                            case "0":
                                EnableCrosshairt = false;
                                break;
                            case "1":
                                EnableCrosshairt = true;
                                break;
                            case "2":
                                {
                                    // A failed kill, such as for an instance that exits between
                                    // the lookup and the kill, is ignored.
                                    foreach (Process process in Process.GetProcessesByName("MSI_Crosshair"))
                                    {
                                        try
                                        {
                                            process.Kill();
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    int exitCode = -1;
                                    bool timeOut = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo() { FileName = DataCenter.PlatformInfo.Path_Root + "MSI_Crosshair.exe", Arguments = "/disable" }, out exitCode, out timeOut);
                                    C_Registry.SetKeyValue(REG_GeneralSettingPath, "CenterRun", "1", RegistryValueKind.DWord);
                                    break;
                                }
                        }
                        result = "1";
                        break;
                    case "WinKey":
                        WinKey_Command(enable);
                        result = enable ? "1" : "0";
                        break;
                    // Restarts the HDR helper when support is known and no helper process is
                    // running. It then forces a pin write with isCommand, even if the mode has not
                    // changed.
                    case "HDRswitch":
                        if (supportedHDR && Process.GetProcessesByName("MSIGeneralHDR").Length == 0)
                        {
                            int exitCode = -1;
                            bool timeOut = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo() { FileName = DataCenter.PlatformInfo.Path_Root + "MSIGeneralHDR.exe", Arguments = "2" }, out exitCode, out timeOut);
                        }
                        intAPI_HDR(false, true);
                        result = "1";
                        break;
                    case "HDRswitch_CheckProcess":
                        {
                            int exitCode = -1;
                            bool timeOut = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo() { FileName = DataCenter.PlatformInfo.Path_Root + "MSIGeneralHDR.exe", Arguments = "2" }, out exitCode, out timeOut);
                            break;
                        }
                    // The raw third element is persisted as the DWord status before being applied,
                    // so ResumeAutomatic and intObnenex replay the same string later.
                    case "USB_LED":
                        C_Registry.SetKeyValue(REG_GeneralSettingPath, "USB_Status", commands[2], RegistryValueKind.DWord);
                        setUSBLED(commands[2]);
                        result = "1";
                        break;
                    case "GraphicsSwithc":
                        // Clears bits 0 and 1 of Get_Device byte 1 and then sets bit 0, leaving
                        // the low pair as 01: for example 0x07 becomes 0x05. The byte is written
                        // to EC address 0xD1. Older versions set the "Graphics_switch" WMI value
                        // instead.
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            var InvokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_Device, 0, new byte[6]);
                            if (InvokeResults.InvokeMethodResult && InvokeResults.Flag > 0)
                            {
                                byte writeValue = InvokeResults.Data[1];
                                writeValue = writeValue.SetBit(0, false);
                                writeValue = writeValue.SetBit(1, false);
                                writeValue = writeValue.SetBit(0, true);
                                var ResultTemp = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_EC_Value, 0xD1, new byte[] { writeValue });
                                if (!ResultTemp.InvokeMethodResult || ResultTemp.Flag <= 0)
                                    Console.WriteLine($"Failed to write data {writeValue} into EC address 0xD1. " + ResultTemp.Message);
                            }
                        }
                        else
                        {
                            SCM.SetWMIValue("Graphics_switch", true);
                        }
                        result = "1";
                        break;
                    case "OD":
                        EnableOD = enable;
                        result = "1";
                        break;
                    case "Taillight":
                        Taillight = enable;
                        result = "1";
                        break;
                    case "FanCheck":
                        StartFanCheck();
                        result = "1";
                        break;
                    // On a successful read of data 0xD1, sets bit 0, clears bit 1, and sets bit 3
                    // only when BatteryBoostCH is 1, then writes the bytes back. A failed read
                    // writes nothing.
                    case "BatteryBoost":
                        {
                            bool getValueSuccess;
                            byte[] boostData = NativeNamedPipeClient.WMI2.Get_Data(0xD1, out getValueSuccess);
                            if (getValueSuccess)
                            {
                                boostData[0] = boostData[0].SetBit(0, true);
                                boostData[0] = boostData[0].SetBit(1, false);
                                if (C_Registry.GetKeyIntValue(REG_GeneralSettingPath + "\\", "BatteryBoostCH") == 1)
                                    boostData[0] = boostData[0].SetBit(3, true);
                                else
                                    boostData[0] = boostData[0].SetBit(3, false);
                                NativeNamedPipeClient.WMI2.Set_Data(0xD1, boostData);
                            }
                            break;
                        }
                }
            }

            // Publishes under the same lock as the other workers, so the result and the cleared
            // busy flag appear together.
            lock (syncObject)
            {
                DataCenter.ResultCode = result;
                DataCenter.IsThreadBusy = false;
            }
        }
    }
}
