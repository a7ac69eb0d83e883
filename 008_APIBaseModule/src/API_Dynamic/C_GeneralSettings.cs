using System;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using System.Threading;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using IXTERIO;
using CS_CommonAPI;
using API_Dynamic;
using GameCenter;
using mcutest;

#region API_NB_Base
namespace API_Dynamic
{
    #region C_GeneralSettings
    /// <summary>
    /// One instance holds cached feature states, the keyboard HID link and the crosshair timer.
    /// intAPI_General must run before EnableCrosshairt is set, because that setter calls Stop and
    /// Start on crosshairTimer, which stays null until intAPI_General creates it.
    /// </summary>
    public class C_GeneralSettings
    {
        #region keybd_event
        /// <summary>
        /// Imported from user32 to synthesize key presses for the TouchPad setter. Flag 0x1 marks
        /// an extended key and 0x2 marks a release, so every key needs a press call with the first
        /// flag and a later call with both flags set.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        private const int KEYEVENTF_EXTENDEDKEY = 0x1;
        private const int KEYEVENTF_KEYUP = 0x2;
        private const byte VK_LCONTROL = 0xA2;//左ctrl键码
        #endregion

        /// <summary>
        /// Each Process_ method stores here the newest worker thread it started. A later call
        /// replaces the reference while the earlier thread keeps running to completion.
        /// </summary>
        internal Thread Thread_Get;
        internal Thread Thread_Set;
        internal Thread Thread_IsSupport;
        /// <summary>
        /// Checked by the Taillight getter for the substrings 14K1 or 15F2. While it stays at its
        /// empty default neither matches, so the getter records the value 2 in the registry.
        /// </summary>
        public string BaseBoardProduct = string.Empty;

        /// <summary>
        /// Static, so every instance shares it. It keeps the busy flag and the result code changing
        /// together, so a caller that sees IsThreadBusy false also sees the matching ResultCode.
        /// </summary>
        private static object syncObject = new object();
        /// <summary>
        /// Static and never assigned in the class, so it is only reached through ?. in SetStatus.
        /// While it is null the profile calls are skipped and only the stored profile index
        /// changes.
        /// </summary>
        private static Dragon_Center.Controls.TuneMgr.SetFunction.Obnenex3 Obnenex3_Setting;
        /// <summary>
        /// Support for the Obnenex feature is reported only while this is true. intObnenex sets it
        /// to false.
        /// </summary>
        private bool existsObnenex = false;
        /// <summary>
        /// Created by intAPI_General as a one-shot 1 s timer. Each crosshair change restarts it, so
        /// only the state present when it fires gets applied.
        /// </summary>
        private System.Timers.Timer crosshairTimer = null;

        /// <summary>
        /// Written only through Profileindex_Obnenex, which also persists it. GetStatus returns it
        /// as text for the Obnenex query.
        /// </summary>
        private int profileindex_Obnenex = 0;

        /// <summary>
        /// These fields cache the last known state. A WMI-backed getter whose feature read fails,
        /// or returns Flag 0 or less, leaves its field untouched and returns the previous value,
        /// which is false before the first successful read for every field that starts false.
        /// </summary>
        private bool supportedWebCam = false;
        private bool enableBackLight = false;
        private bool enableHSRpanel = false;
        private bool enableWebCam = false;
        private bool supportedHSR_Panel = false;
        private bool supportedBackLight = false;
        private bool enableStreamingHDR = false;
        private bool enableAutoHDR = false;
        /// <summary>
        /// Set to true by EnableCrosshairt when it turns the overlay off, and set back to false by
        /// CrosshairTimer_Tick. It marks a crosshair change that is still waiting for the timer.
        /// </summary>
        private bool isTimerRunCrosshair = false;
        private bool enableCrosshairt = false;
        private bool enableWindowKey = true;
        /// <summary>
        /// Starts at 1 without running powercfg or touching the registry. Only the PowerCfg_Index
        /// setter applies a value.
        /// </summary>
        private int powerCfg_Index = 1;
        private bool taillight = false;
        private bool enableOD = false;
        private bool touchPad = true;
        private Thread Thread_Timer;
        /// <summary>
        /// The HID link and its 64-byte packet exist only after intMCU_Keyboard. iniMCU records
        /// that a connect was tried, even a failed one, so the tries are not repeated.
        /// canControl_MCU_KB records whether the connect worked, and data is allocated only when it
        /// did.
        /// </summary>
        private HIDInterface hid = null;
        private byte[] data = null;
        private bool canControl_MCU_KB = false;
        private bool iniMCU = false;
        /// <summary>
        /// Plain access to existsObnenex with no hardware check. Code that sets this still sees its
        /// value cleared by a later intObnenex call.
        /// </summary>
        public bool ExistsObnenex
        {
            get
            {
                return existsObnenex;
            }
            set
            {
                existsObnenex = value;
            }
        }

        /// <summary>
        /// The setter stores the index and persists it as a DWord under Obnenex, so both SetStatus
        /// and the profile-change handler leave the registry in step with the field.
        /// </summary>
        private int Profileindex_Obnenex
        {
            get
            {
                return profileindex_Obnenex;
            }
            set
            {
                profileindex_Obnenex = value;
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "Obnenex", value.ToString(), RegistryValueKind.DWord);

            }
        }

        private bool EnableWindowKey
        {
            get { return enableWindowKey; }
            set { enableWindowKey = value; }
        }

        /// <summary>
        /// From WMI version 2, bit 1 of feature byte Data[1] decides support. Below that, bit 0x2
        /// of EC value 1 read through the PELRAVEL_Device WMI query decides it; for example, a read
        /// of 0x06 gives true and 0x04 gives false.
        /// </summary>
        public bool SupportedWebCam
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        if (ByteExtensions.GetBit(ret.Data[1], 1))
                        {
                            supportedWebCam = true;
                        }
                        else
                            supportedWebCam = false;
                    }
                }
                else
                {
                    if ((WinAndFnChange.GetWMI_ValueInEC(@"root\WMI:Q:PELRAVEL_Device:Device:", 1) & 2) != 0)
                        supportedWebCam = true;
                    else
                        supportedWebCam = false;
                }
                return supportedWebCam;
            }
        }
        /// <summary>
        /// Reads bit 3 of Data[2]. Below WMI version 2 it always reports false.
        /// </summary>
        private bool EnableBackLight
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        if (ByteExtensions.GetBit(ret.Data[2], 3))
                        {
                            enableBackLight = true;
                        }
                        else
                            enableBackLight = false;
                    }
                }
                else
                {
                    enableBackLight = false;
                }
                return enableBackLight;
            }
            // Read-modify-write: the getter fetches the current Data[2] byte, changes only bit 3
            // and writes the whole byte to EC address 44 (0x2C). For example, enabling with
            // Data[2] = 0x40 writes 0x48, so the HSR panel bit 6 stays intact. A failed feature
            // read writes nothing, yet the cached field already holds the new value.
            set
            {
                enableBackLight = value;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        byte newFeaturesFlag_0x2C = ByteExtensions.SetBit(ret.Data[2], 3, enableBackLight);
                        WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 44, newFeaturesFlag_0x2C);
                        if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                            Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x2C. ", newFeaturesFlag_0x2C) + ret1.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Uses bit 6 of the same Data[2] byte and the same EC address 0x2C as backlight and
        /// taillight. Each setter reads the byte fresh before writing, so the others' bits are
        /// kept. Below WMI version 2 the getter reports false and the setter changes only the
        /// cached field.
        /// </summary>
        public bool EnableHSRpanel
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        if (ByteExtensions.GetBit(ret.Data[2], 6))
                        {
                            enableHSRpanel = true;
                        }
                        else
                            enableHSRpanel = false;
                    }
                }
                else
                {
                    enableHSRpanel = false;
                }
                return enableHSRpanel;
            }
            set
            {
                enableHSRpanel = value;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        byte newFeaturesFlag_0x2C = ByteExtensions.SetBit(ret.Data[2], 6, enableHSRpanel);
                        WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 44, newFeaturesFlag_0x2C);
                        if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                            Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x2C. ", newFeaturesFlag_0x2C) + ret1.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Reads bit 1 of Data[0], or on older WMI bit 0x2 of SCM.LoadDevicePowerState. The setter
        /// writes the modified Data[0] byte to EC address 46 (0x2E), the same byte that EnableOD
        /// changes at bit 4. On older WMI it hands the state to SCM.SetWMIValue under the Webcam
        /// name.
        /// </summary>
        public bool EnableWebCam
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        if (ByteExtensions.GetBit(ret.Data[0], 1))
                        {
                            enableWebCam = true;
                        }
                        else
                            enableWebCam = false;
                    }
                }
                else
                {
                    if ((SCM.LoadDevicePowerState() & 2) != 0)
                        enableWebCam = true;
                    else
                        enableWebCam = false;
                }
                return enableWebCam;
            }
            set
            {
                enableWebCam = value;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        byte newFeaturesFlag_0x2E = ByteExtensions.SetBit(ret.Data[0], 1, enableWebCam);
                        WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 46, newFeaturesFlag_0x2E);
                        if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                            Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x2E. ", newFeaturesFlag_0x2E) + ret1.Message);
                    }
                }
                else
                    SCM.SetWMIValue("Webcam", enableWebCam);
            }
        }

        /// <summary>
        /// Support comes from bit 6 of Data[3]. Below WMI version 2 it is always false.
        /// </summary>
        public bool SupportedHSR_Panel
        {
            get
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        if (ByteExtensions.GetBit(ret.Data[3], 6))
                        {
                            supportedHSR_Panel = true;
                        }
                        else
                            supportedHSR_Panel = false;
                    }
                }
                else
                {
                    supportedHSR_Panel = false;
                }
                return supportedHSR_Panel;
            }
        }
        /// <summary>
        /// Reports true only when the CPU code name is bettyLake, WMI is at version 2 or above and
        /// bit 3 of Data[3] is set. Every other case yields false, apart from a failed read, which
        /// keeps the cached value.
        /// </summary>
        public bool SupportedBackLight
        {
            get
            {
                if (NB_Support.Features.GetCpuType() == NB_Support.Features.CPU_CodeName.bettyLake)
                {
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                        if (ret.InvokeMethodResult && ret.Flag > 0)
                        {
                            if (ByteExtensions.GetBit(ret.Data[3], 3))
                            {
                                supportedBackLight = true;
                            }
                            else
                                supportedBackLight = false;
                        }
                    }
                    else
                    {
                        supportedBackLight = false;
                    }
                }
                else
                    supportedBackLight = false;

                return supportedBackLight;
            }
        }
        /// <summary>
        /// EnableStreamingHDR and EnableAutoHDR write the same registry value SettingHDR, with
        /// codes 1/2 for streaming on/off and 3/4 for auto on/off. The value therefore holds only
        /// the most recent change of either property, while each cached flag keeps its own state.
        /// </summary>
        public bool EnableStreamingHDR
        {
            get { return enableStreamingHDR; }
            set
            {
                enableStreamingHDR = value;
                if (value)
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\HDR", "SettingHDR", "1", RegistryValueKind.DWord);
                else
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\HDR", "SettingHDR", "2", RegistryValueKind.DWord);
            }
        }

        public bool EnableAutoHDR
        {
            get { return enableAutoHDR; }
            set
            {
                enableAutoHDR = value;
                if (value)
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\HDR", "SettingHDR", "3", RegistryValueKind.DWord);
                else
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\HDR", "SettingHDR", "4", RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Changes are coalesced through the one-shot crosshairTimer. Turning off marks a pending
        /// change and restarts the 1 s countdown, so CrosshairTimer_Tick later kills the overlay
        /// process. Turning on restarts the countdown if a change is still pending; otherwise it
        /// launches the overlay at once through the service.
        /// </summary>
        public bool EnableCrosshairt
        {
            get { return enableCrosshairt; }
            set
            {
                enableCrosshairt = value;
                if (value)
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "CrosshairRun", "1", RegistryValueKind.DWord);
                    // Only reached while an earlier off-request is waiting. Restarting the timer
                    // makes the tick read the newest enableCrosshairt, so an off-then-on within
                    // one second launches the overlay, if it is not already running, instead of
                    // killing it.
                    if (isTimerRunCrosshair)
                    {
                        isTimerRunCrosshair = true;
                        crosshairTimer.Stop();
                        crosshairTimer.Start();
                    }
                    else
                    {
                        int reslutCode = -1;
                        bool enableWow64FsRedirection = false;
                        NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo { FileName = DataCenter.PlatformInfo.Path_Root + @"PELRAVEL_Crosshair.exe", Arguments = "/disable" }, out reslutCode, out enableWow64FsRedirection);
                    }
                }
                else
                {
                    // Stop followed by Start resets the countdown. Repeated off-requests inside a
                    // second therefore lead to a single kill pass once the last request is one
                    // second old.
                    isTimerRunCrosshair = true;
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "CrosshairRun", "0", RegistryValueKind.DWord);
                    crosshairTimer.Stop();
                    crosshairTimer.Start();
                }
            }
        }

        /// <summary>
        /// The getter queries hardware only on boards whose product contains 14K1 or 15F2. There it
        /// reads bit 4 of Data[2] and records 1 or 0 in the Taillight registry value. On any other
        /// board it records 2 and returns the cached field, which is false unless the setter ran.
        /// </summary>
        public bool Taillight
        {
            get
            {
                if (BaseBoardProduct.Contains("14K1") || BaseBoardProduct.Contains("15F2"))
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        if (ByteExtensions.GetBit(ret.Data[2], 4))
                        {
                            taillight = true;
                            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "Taillight", 1, RegistryValueKind.DWord);
                        }
                        else
                        {
                            taillight = false;
                            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "Taillight", 0, RegistryValueKind.DWord);
                        }
                    }
                }
                else
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "Taillight", 2, RegistryValueKind.DWord);

                return taillight;
            }
            // Unlike the other bit setters, this one does not check the WMI version before
            // F_GetFeatures. It changes bit 4 of Data[2] and writes that byte to EC address 0x2C
            // only after a successful read.
            set
            {
                taillight = value;
                WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                if (ret.InvokeMethodResult && ret.Flag > 0)
                {
                    byte newFeaturesFlag_0x2C = ByteExtensions.SetBit(ret.Data[2], 4, taillight);
                    WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 44, newFeaturesFlag_0x2C);
                    if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                        Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x2C. ", newFeaturesFlag_0x2C) + ret1.Message);

                }
            }
        }

        /// <summary>
        /// One index is applied to both the lid-close action and the power-button action, for AC
        /// (SETACVALUEINDEX) and for battery (SETDCVALUEINDEX), in the current scheme. SetStatus
        /// passes 1 for on and 2 for off. The getter returns the cached index, not the scheme's
        /// live value.
        /// </summary>
        private int PowerCfg_Index
        {
            get { return powerCfg_Index; }
            set
            {
                powerCfg_Index = value;
                ExecutePowercfg(String.Format(@"powercfg /SETACVALUEINDEX SCHEME_CURRENT SUB_BUTTONS LIDACTION {0}", powerCfg_Index));
                // The condition is never true, so SpinUntil simply blocks this thread for its 200
                // ms timeout, spacing out the powercfg runs.
                SpinWait.SpinUntil(() => false, 200);
                ExecutePowercfg(String.Format(@"powercfg /SETDCVALUEINDEX SCHEME_CURRENT SUB_BUTTONS LIDACTION {0}", powerCfg_Index));
                SpinWait.SpinUntil(() => false, 200);

                ExecutePowercfg(String.Format(@"powercfg /SETACVALUEINDEX SCHEME_CURRENT SUB_BUTTONS PBUTTONACTION {0}", powerCfg_Index));
                SpinWait.SpinUntil(() => false, 200);
                ExecutePowercfg(String.Format(@"powercfg /SETDCVALUEINDEX SCHEME_CURRENT SUB_BUTTONS PBUTTONACTION {0}", powerCfg_Index));
                SpinWait.SpinUntil(() => false, 200);
                // powercfg /SETACTIVE on the current scheme makes the edited values take effect.
                // Only after that is the index persisted under powerCfg.
                ExecutePowercfg(@"powercfg /SETACTIVE SCHEME_CURRENT");

                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "powerCfg", value.ToString(), RegistryValueKind.DWord);
            }
        }
        /// <summary>
        /// The getter returns the field, and the setter never updates it or reads the value it is
        /// given. Every assignment sends the same sequence: press Left Ctrl and two further virtual
        /// keys, then release all three in the same order. Any exception is swallowed.
        /// </summary>
        public bool TouchPad
        {
            get
            {
                return touchPad;
            }
            set
            {
                try
                {
                    keybd_event(VK_LCONTROL, 0, KEYEVENTF_EXTENDEDKEY, 0);
                    keybd_event(0x5B, 0, KEYEVENTF_EXTENDEDKEY, 0);
                    keybd_event(0x87, 0, KEYEVENTF_EXTENDEDKEY, 0);

                    keybd_event(VK_LCONTROL, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
                    keybd_event(0x5B, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
                    keybd_event(0x87, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
                }
                catch { }
            }
        }

        /// <summary>
        /// The OD state is bit 0x10 of Data[0], or on older WMI of EC value 0 from the device
        /// query, where -1 marks a failed read and counts as 0. The getter recomputes from hardware
        /// on every read, so a failed version-2 read gives false rather than the cached state.
        /// </summary>
        public bool EnableOD
        {
            get
            {
                int enableOD_flag = 0;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        enableOD_flag = ret.Data[0];
                    }
                }
                else
                {
                    int reslut = WinAndFnChange.GetWMI_ValueInEC(@"root\WMI:Q:PELRAVEL_Device:Device:", 0);
                    if (reslut == -1)
                        enableOD_flag = 0;
                    else
                        enableOD_flag = reslut;
                }

                // Worked example: a flag of 0x15 has bit 0x10 set and gives true, while 0x05 gives
                // false.
                if ((enableOD_flag & 0x10) != 0)
                    enableOD = true;
                else
                    enableOD = false;


                return enableOD;
            }
            // The registry values ONEMSI (24 on, 23 off) and OD (1 or 0) are written before any
            // hardware access. They therefore change even when the hardware write is skipped
            // because of a failed read, a read of 255 or a legacy -1.
            set
            {
                enableOD = value;
                if (enableOD)
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ONEMSI", "24", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "OD", 1, RegistryValueKind.DWord);
                    int enableOD_flag = 0;
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                        if (ret.InvokeMethodResult && ret.Flag > 0)
                        {
                            enableOD_flag = ret.Data[0];
                        }
                        else
                            return;

                        // A read of 255 (all bits set) is treated as invalid and aborts the write.
                        // A failed F_GetFeatures call aborts it too.
                        if (enableOD_flag == 255)
                            return;

                        // Only bit 4 is raised and the rest of the byte is kept. For example, 0x05
                        // becomes 0x15, which is written to EC address 0x2E.
                        enableOD_flag = enableOD_flag | 0x10;

                        WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 46, (byte)enableOD_flag);
                        if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                            Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x2E. ", enableOD_flag) + ret1.Message);

                    }
                    else
                    {
                        // Older WMI route: GetWMI_ValueInEC returning -1 means the read failed, so
                        // nothing is written. Otherwise the same bit is raised and the result is
                        // stored through WinAndFnChange.SetValueInEC at index 0 of Device.
                        enableOD_flag = WinAndFnChange.GetWMI_ValueInEC(@"root\WMI:Q:PELRAVEL_Device:Device:", 0);
                        if (enableOD_flag == -1)
                            return;

                        enableOD_flag = enableOD_flag | 0x10;


                        WinAndFnChange.SetValueInEC(@"Device", 0, enableOD_flag);
                    }
                }
                else
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ONEMSI", "23", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "OD", 0, RegistryValueKind.DWord);
                    int enableOD_flag = 0;
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                    {
                        WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                        if (ret.InvokeMethodResult && ret.Flag > 0)
                        {
                            enableOD_flag = ret.Data[0];
                        }
                        else
                            return;

                        // As in the enable path, 255 or a failed read aborts the write.
                        if (enableOD_flag == 255)
                            return;

                        // Clearing keeps the other bits. For example, 0x15 & ~0x10 gives 0x05,
                        // which is written back to 0x2E.
                        enableOD_flag = enableOD_flag & (~0x10);

                        WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 46, (byte)enableOD_flag);
                        if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                            Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x2E. ", enableOD_flag) + ret1.Message);



                    }
                    else
                    {
                        enableOD_flag = WinAndFnChange.GetWMI_ValueInEC(@"root\WMI:Q:PELRAVEL_Device:Device:", 0);
                        if (enableOD_flag == -1)
                            return;

                        enableOD_flag = enableOD_flag & (~0x10);

                        WinAndFnChange.SetValueInEC(@"Device", 0, enableOD_flag);
                    }
                }
            }
        }

        /// <summary>
        /// Expects a boxed bool or a string whose ToString is True or False, matched
        /// case-sensitively. Any other text does nothing.
        /// </summary>
        private void WinFn_KeyCommand(object parameter)
        {
            string paramString = parameter.ToString();
            switch (paramString)
            {
                case "False":
                    WinAndFnChange.Set_EC_Mem_Flag_Of_WinAndFnKeyChange(false);
                    break;
                case "True":
                    WinAndFnChange.Set_EC_Mem_Flag_Of_WinAndFnKeyChange(true);
                    break;
            }
        }

        /// <summary>
        /// Marks the module busy and starts the support query thread inside the lock. The flag is
        /// therefore already set before the worker can clear it, and a poller never sees a stale
        /// not-busy state for this request.
        /// </summary>
        internal void Process_IsSupport(string[] commands)
        {
            Thread_IsSupport = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(IsSupportStatus));

            lock (syncObject)
            {
                DataCenter.IsThreadBusy = true;
                Thread_IsSupport.Start(commands);
            }
        }

        /// <summary>
        /// The result starts as Supported, so a command that is not exactly two elements long, or
        /// that names no known feature, reports Supported. Each named case overwrites the value.
        /// </summary>
        private void IsSupportStatus(object obj)
        {
            string[] actionCmd = obj as string[];
            string resultCode = "Supported";

            if (actionCmd != null && actionCmd.Length == 2)
            {
                string feature = actionCmd[1];

                switch (feature)
                {
                    case "Obnenex":
                        if (existsObnenex)
                            resultCode = "Supported";
                        else
                            resultCode = "NotSupported";
                        break;

                    // Support follows the QC3 registry value: 1 means Supported, and a missing
                    // value (-1) or any other value means NotSupported.
                    case "QC3":
                        int qc3Value = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "QC3");
                        resultCode = "NotSupported";
                        if (qc3Value == -1)
                            break;
                        if (qc3Value == 1)
                        {
                            resultCode = "Supported";
                        }
                        else
                        {
                            resultCode = "NotSupported";
                        }
                        break;
                    case "USB_LED":
                        int usbValue = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "USB");
                        resultCode = "NotSupported";
                        if (usbValue == -1)
                            break;

                        if (usbValue == 1)
                            resultCode = "Supported";
                        else
                            resultCode = "NotSupported";
                        break;
                    case "SwitchFnWin":
                        resultCode = "Supported";
                        break;
                    // The support getters called here query hardware, so the answer reflects the
                    // current feature bits, not a value cached earlier.
                    case "WebCam":
                        if (SupportedWebCam)
                            resultCode = "Supported";
                        else
                            resultCode = "NotSupported";
                        break;
                    case "Backlight":
                        if (SupportedBackLight)
                            resultCode = "Supported";
                        else
                            resultCode = "NotSupported";
                        break;
                    case "HSR_Panel":
                        if (SupportedHSR_Panel)
                            resultCode = "Supported";
                        else
                            resultCode = "NotSupported";
                        break;
                    case "WinKey":
                        resultCode = "Supported";
                        break;
                    case "PowerCfg":
                        resultCode = "Supported";
                        break;
                    // Support for HDR is decided by HDR.Check_True_Color_AdobeRGB alone.
                    case "HDR":
                        if (HDR.Check_True_Color_AdobeRGB())
                            resultCode = "Supported";
                        else
                            resultCode = "NotSupported";
                        break;
                    case "OD":
                        // The support check can also change state. enableOD_flag ends up as 0x10
                        // or 0 from hardware, 0 after a failed version-2 read, or -1 after a
                        // failed legacy read. The registry OD value then chooses among reporting,
                        // forcing OD off, forcing it on, or deleting the registry key.
                        int enableOD_flag = 0;
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                            if (ret.InvokeMethodResult && ret.Flag > 0)
                            {
                                enableOD_flag = ret.Data[0] & 0x10;
                            }
                        }
                        else
                        {
                            int reslut = WinAndFnChange.GetWMI_ValueInEC(@"root\WMI:Q:PELRAVEL_Device:Device:", 0);
                            if (reslut == -1)
                                enableOD_flag = -1;
                            else
                                enableOD_flag = reslut & 0x10;
                        }

                        // Hardware bit clear: with no OD value the answer is NotSupported. With OD
                        // = 0 the answer is Supported and OD is written off again. With any other
                        // stored value the answer is NotSupported and the OD key is deleted, so
                        // the next query goes down the missing-value path.
                        if (enableOD_flag == 0)
                        {
                            int enableOD = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "OD");
                            resultCode = "NotSupported";
                            if (enableOD == -1)
                                break;

                            resultCode = "Supported";
                            if (enableOD == 0)
                                EnableOD = false;
                            else
                            {
                                resultCode = "NotSupported";
                                C_Registry.DeleteKey(@"Component\Base Module\GeneralSetting\", "OD");
                            }
                        }
                        else if (enableOD_flag == -1)
                        {
                            resultCode = "NotSupported";
                            break;
                        }
                        else
                        {
                            // Hardware bit set: always Supported. A missing OD value is seeded
                            // with 1 without touching hardware, 0 clears the bit through EnableOD,
                            // and any other value sets it again.
                            resultCode = "Supported";
                            int enableOD = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "OD");
                            if (enableOD == -1)
                                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "OD", "1", RegistryValueKind.DWord);
                            else if (enableOD == 0)
                                EnableOD = false;
                            else
                                EnableOD = true;
                        }
                        break;
                    // Supported only on processor generation 10 or later, when bit 0x40 of the GPU
                    // flag is set and the machine is either flagged as gaming or has a MiniLED
                    // panel. Every branch also records GPU_Switch and GPU_Switch_Support, both 1
                    // or both 0, to match the answer.
                    case "GraphicsSwithc":
                        {
                            if (NB_Support.Features.GetIntelProcessorGeneration() >= 10)
                            {
                                uint flagGPUType = 0;
                                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                                {
                                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                                    if (ret.InvokeMethodResult && ret.Flag > 0)
                                    {
                                        // The version-2 route takes the whole Data[1] byte. The
                                        // legacy route reads EC memory at 0xFC00082F. A failed
                                        // version-2 read leaves the flag at 0, which leads to
                                        // NotSupported.
                                        flagGPUType = ret.Data[1];
                                    }
                                }
                                else
                                {
                                    bool blnResult = false;
                                    flagGPUType = WinAndFnChange.PELRAVEL_App_Service_ReadMemoryEC(0xFC00082F, out blnResult);
                                }

                                // Any SwitchSP registry value, whatever its number, zeroes the
                                // flag and so forces NotSupported.
                                if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "SwitchSP") != -1)
                                    flagGPUType = 0;

                                if ((flagGPUType & 0x40) == (0x40))
                                {
                                    if (DataCenter.isGaming)
                                    {
                                        resultCode = "Supported";
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch", "1", RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch_Support", "1", RegistryValueKind.DWord);
                                    }
                                    else if (HDR.Check_MiniLED())
                                    {
                                        resultCode = "Supported";
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch", "1", RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch_Support", "1", RegistryValueKind.DWord);
                                    }
                                    else
                                    {
                                        resultCode = "NotSupported";
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch", "0", RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch_Support", "0", RegistryValueKind.DWord);
                                    }
                                }
                                else
                                {
                                    resultCode = "NotSupported";
                                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch", "0", RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch_Support", "0", RegistryValueKind.DWord);
                                }
                            }
                            else
                            {
                                resultCode = "NotSupported";
                                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch", "0", RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch_Support", "0", RegistryValueKind.DWord);
                            }
                        }
                        break;
                }
            }

            lock (syncObject)
            {
                DataCenter.ResultCode = resultCode;
                DataCenter.IsThreadBusy = false;
            }
        }

        /// <summary>
        /// Reapplies stored settings to hardware. OD is set from the registry (1 turns it on, any
        /// other present value turns it off). When QC3 is 1, the stored QC_S0 choice is pushed to
        /// hardware again. A stored USB_Status starts a background thread that reapplies the LED
        /// after a delay.
        /// </summary>
        public void ResumeAutomatic()
        {

            int i = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "OD");
            if (i != -1)
            {
                if (i == 1)
                {
                    EnableOD = true;
                }
                else
                {
                    EnableOD = false;
                }
            }

            int iValue = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "QC3");

            if (iValue != -1 && iValue == 1)
            {
                int iValueS0 = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "QC_S0");
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // If the feature read fails, nothing is written to EC 47 (0x2F).
                    byte qcFuncFlag = 0;
                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                    if (ret.InvokeMethodResult && ret.Flag > 0)
                    {
                        qcFuncFlag = ret.Data[1];
                        // Only an explicit 0 turns bit 2 of Data[1] off. A missing QC_S0 (-1) or
                        // any other value turns it on, and the byte goes to EC address 47 (0x2F)
                        // with its other bits unchanged.
                        if (iValueS0 == 0)
                            qcFuncFlag = ByteExtensions.SetBit(qcFuncFlag, 2, false);
                        else
                            qcFuncFlag = ByteExtensions.SetBit(qcFuncFlag, 2, true);
                        WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 47, qcFuncFlag);
                        if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                            Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x2F. ", qcFuncFlag) + ret1.Message);
                    }
                }
                else if (iValueS0 == 0)
                    WinAndFnChange.Set_QC_Function(false);
                else
                    WinAndFnChange.Set_QC_Function(true);
            }

            // Comparing the text with "-1" works the same as testing the integer for -1, meaning
            // no USB_Status value is stored.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USB_Status").ToString() != "-1")
            {
                Thread_Timer = new Thread(new ThreadStart(Process_Timer));
                Thread_Timer.Start();
            }
        }

        /// <summary>
        /// Waits 10 seconds, then reads USB_Status again rather than using the value
        /// ResumeAutomatic saw, so a change made during the wait is the one applied. Afterwards it
        /// drops its own thread reference.
        /// </summary>
        private void Process_Timer()
        {
            Thread.Sleep(10 * 1000);
            string sValue = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USB_Status").ToString();
            if (sValue != "-1")
            {
                setUSBLED(sValue);
            }
            Thread_Timer = null;
        }

        /// <summary>
        /// Same start-up contract as Process_IsSupport: busy is set under the lock before GetStatus
        /// runs, and GetStatus clears it once ResultCode is written.
        /// </summary>
        internal void Process_Get(string[] commands)
        {
            Thread_Get = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(GetStatus));

            lock (syncObject)
            {
                DataCenter.IsThreadBusy = true;
                Thread_Get.Start(commands);
            }
        }
        /// <summary>
        /// The result defaults to 0 for a malformed command (not two elements long) or an unknown
        /// feature. Registry-backed cases map a missing value (-1) to a feature-specific default:
        /// QC3 gives 1, QC3_s3s4, SwitchFnWin and USB_LED give 0, and WinKey gives 1.
        /// </summary>
        private void GetStatus(object obj)
        {
            string[] actionCmd = obj as string[];
            string resultCode = "0";
            if (actionCmd != null && actionCmd.Length == 2)
            {
                string feature = actionCmd[1];

                switch (feature)
                {
                    case "Obnenex":
                        resultCode = profileindex_Obnenex.ToString();
                        break;
                    case "QC3":
                        {
                            int qc = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "QC_S0");
                            resultCode = qc.ToString();

                            // Three answers are possible. A missing QC_S0 reports 1. A stored 0
                            // reports 0 when the hardware bit is set and 2 when it is clear, using
                            // bit 2 of Data[0], or bit 0 of EC memory 0xFC00082B on older WMI. Any
                            // other stored value is returned as stored, for example 1. On version
                            // 2, a failed read leaves the answer at 0.
                            if (resultCode == "-1")
                                resultCode = "1";
                            else if (resultCode == "0")
                            {
                                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                                {
                                    WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                                    if (ret.InvokeMethodResult && ret.Flag > 0)
                                    {
                                        if (ByteExtensions.GetBit(ret.Data[0], 2))
                                            resultCode = "0";
                                        else
                                            resultCode = "2";
                                    }
                                }
                                else
                                {
                                    bool blnConnected = false;
                                    uint useKey = WinAndFnChange.PELRAVEL_App_Service_ReadMemoryEC(0xFC00082B, out blnConnected);
                                    if ((useKey & 0x01) == 0x01)
                                        resultCode = "0";
                                    else
                                        resultCode = "2";
                                }
                            }
                        }
                        break;
                    case "QC3_s3s4":
                        resultCode = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "QC_S3").ToString();
                        if (resultCode == "-1")
                            resultCode = "0";
                        break;
                    case "SwitchFnWin":
                        resultCode = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "WinFn").ToString();
                        if (resultCode == "-1")
                            resultCode = "0";
                        break;
                    case "USB_LED":
                        resultCode = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USB_Status").ToString();
                        if (resultCode == "-1")
                            resultCode = "0";
                        break;
                    case "WebCam":
                        resultCode = (EnableWebCam ? "1" : "0");
                        break;
                    case "Backlight":
                        resultCode = (EnableBackLight ? "1" : "0");
                        break;
                    case "HSR_Panel":
                        resultCode = (EnableHSRpanel ? "1" : "0");
                        break;
                    case "WinKey":
                        resultCode = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "WinKey").ToString();
                        if (resultCode == "-1")
                            resultCode = "1";
                        break;
                    case "OD":
                        resultCode = (EnableOD ? "1" : "0");
                        break;
                    // Only the low two bits are kept, so the level ranges from 0 to 3. For
                    // example, a Data[3] of 0x0E gives 2. A failed version-2 read reports 0.
                    case "Brightness_KB":
                        int v = 0;
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.I_GetKBDColor, 0, new byte[6]);
                            if (ret.InvokeMethodResult && ret.Flag > 0)
                            {
                                v = ret.Data[3] & 0x03;
                            }
                        }
                        else
                        {
                            bool blnResult = false;
                            v = (int)WinAndFnChange.PELRAVEL_App_Service_ReadMemoryEC(0xFC0008F3, out blnResult) & 0x03;
                        }
                        resultCode = v.ToString();
                        break;
                    // The brightness is taken from GameCenter.CDisplaySettings.GetBrightnessValue
                    // and returned as its number's text.
                    case "Brightness_PB":
                        int bv = GameCenter.CDisplaySettings.GetBrightnessValue();
                        resultCode = bv.ToString();
                        break;
                    // The query has a side effect. When bit 1 of Data[1] from I_GetKBDColor is
                    // set, the value 2 is written to EC address 0xBE before answering 1. When the
                    // bit is clear the answer is 0, and a failed read keeps the default 0.
                    case "VGA_BIOS_Status":
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.I_GetKBDColor, 0, new byte[6]);
                            if (ret.InvokeMethodResult && ret.Flag > 0)
                            {
                                //B:Flag1, date bit1
                                if (ByteExtensions.GetBit(ret.Data[1], 1))
                                {
                                    WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 0xBE, 2);
                                    if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                                        Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xBE. ", 2) + ret1.Message);
                                    resultCode = "1";
                                }
                                else
                                    resultCode = "0";
                            }
                        }
                        else
                        {
                            int flag = SCM.LoadWMIValue(@"PELRAVEL_System", 0x04);
                            if ((flag & 0x02) == 0x02)
                            {
                                // The older path has the same side effect as the version-2 branch:
                                // when bit 1 of the PELRAVEL_System value is set, it sets the
                                // S5_Wakeup_time WMI value.
                                SCM.SetWMIValue("S5_Wakeup_time", true);
                                resultCode = "1";
                            }
                            else
                                resultCode = "0";
                        }
                        break;
                    // Reports bit 6 of Data[0], or on older WMI bit 0x40 of the PELRAVEL_Device
                    // value, as 1 or 0 and stores the same digit in GPU_Switch. A failed version-2
                    // read leaves both the answer (0) and the registry as they were.
                    case "VGA_Type":
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {
                            WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);
                            if (ret.InvokeMethodResult && ret.Flag > 0)
                            {
                                if (ByteExtensions.GetBit(ret.Data[0], 6))
                                {
                                    resultCode = "1";
                                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch", "1", RegistryValueKind.DWord);
                                }
                                else
                                {
                                    resultCode = "0";
                                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch", "0", RegistryValueKind.DWord);
                                }
                            }
                        }
                        else
                        {
                            int v2 = SCM.LoadWMIValue(@"PELRAVEL_Device", 0);
                            if ((v2 & 0x40) == 0x40)
                            {
                                resultCode = "1";
                                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch", "1", RegistryValueKind.DWord);
                            }
                            else
                            {
                                resultCode = "0";
                                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "GPU_Switch", "0", RegistryValueKind.DWord);
                            }
                        }
                        break;
                    // Sets ChagneGC to 1, runs the helper executable with argument 4 through the
                    // service, then refreshes DataCenter.PowerLineStatus_AC from the current power
                    // line status. It always answers 0.
                    case "DisplayPowerSaverInit":
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ChagneGC", "1", RegistryValueKind.DWord);
                        int iResult = -1;
                        bool enableWow64FsRedirection = false;
                        NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo { FileName = DataCenter.PlatformInfo.Path_Root + @"ZalroVia.exe", Arguments = "4" }, out iResult, out enableWow64FsRedirection);
                        if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online)
                            DataCenter.PowerLineStatus_AC = true;
                        else
                            DataCenter.PowerLineStatus_AC = false;

                        resultCode = "0";
                        break;
                }
            }

            lock (syncObject)
            {
                DataCenter.ResultCode = resultCode;
                DataCenter.IsThreadBusy = false;
            }
        }

        /// <summary>
        /// Opens the keyboard MCU over HID using the vendor and product IDs below. iniMCU is set
        /// first, so a failed connect is not retried by SwitchFnWin_Command. The packet header is
        /// prepared only when the connect works, after which the thread pauses 500 ms.
        /// </summary>
        internal void intMCU_Keyboard()
        {
            iniMCU = true;
            hid = new HIDInterface();
            HIDInterface.HidDevice dev = new HIDInterface.HidDevice();
            dev.vID = 0x1462;
            dev.pID = 0x1565;
            dev.serial = "";
            canControl_MCU_KB = hid.AutoConnect(dev);

            if (canControl_MCU_KB)
            {
                data = new byte[64];//通訊包大小為64bytes
                data[0] = 0x01;//HID 通訊保定義，值固定為 0x01
                data[1] = 0xE0;//主機通訊指令為 0xE0
                data[2] = 0; //BIT[7:0]代表燈控分區 0 ~ 7
                data[2] = 0;// 00H:iCenter/01H:Main/02H:Hotkye, 3Eh:Legacy
                Thread.Sleep(500);
            }
        }
        /// <summary>
        /// Scans signed PnP drivers through WMI and checks only the DISPLAY and MONITOR classes.
        /// The HardWareID text is lower-cased and tested for three panel substrings, and the scan
        /// stops at the first match. Any exception, such as a failed query or a missing property,
        /// ends in false.
        /// </summary>
        internal static bool Get_Panel()
        {
            bool IsPELRAVELPanel = false;
            try
            {
                String hardwareID = "";
                ManagementObjectSearcher Searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PnPSignedDriver");

                foreach (ManagementBaseObject wmiObj in Searcher.Get())
                {
                    string deviceClass = (string)wmiObj.GetPropertyValue("DeviceClass");
                    if (deviceClass == "DISPLAY" || deviceClass == "MONITOR")
                    {
                        var Name = wmiObj.GetPropertyValue("HardWareID").ToString().ToLower();
                        hardwareID = Name + ";" + hardwareID;
                        if (Name.Length > 0)
                        {
                            if (Name.Contains("cmn152a") || Name.Contains("cmn154c") || Name.Contains("sdc4179"))
                            {
                                IsPELRAVELPanel = true;
                                break;
                            }
                        }
                    }
                }
                Searcher.Dispose();
            }
            catch { }
            return IsPELRAVELPanel;
        }
        /// <summary>
        /// Start-up setup. It sets ChagneGC to 1, runs the helper executable with argument 98 for a
        /// matched panel or 99 otherwise, records whether AC power is online, and creates the
        /// crosshair timer that EnableCrosshairt depends on.
        /// </summary>
        internal void intAPI_General()
        {
            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ChagneGC", "1", RegistryValueKind.DWord);
            if (Get_Panel())
            {
                int iResult0 = -1;
                bool enableWow64FsRedirection0 = false;
                NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo { FileName = DataCenter.PlatformInfo.Path_Root + @"ZalroVia.exe", Arguments = "98" }, out iResult0, out enableWow64FsRedirection0);
            }
            else // Other Panel
            {
                int iResult0 = -1;
                bool enableWow64FsRedirection0 = false;
                NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo { FileName = DataCenter.PlatformInfo.Path_Root + @"ZalroVia.exe", Arguments = "99" }, out iResult0, out enableWow64FsRedirection0);
            }
            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online)
                DataCenter.PowerLineStatus_AC = true;
            else
                DataCenter.PowerLineStatus_AC = false;

            // The timer runs as a one-shot with a 1 s interval and is left stopped here. Enabled =
            // true followed by Stop ends in the stopped state, so it fires only after a later
            // Start, once per Start.
            crosshairTimer = new System.Timers.Timer();
            crosshairTimer.Interval = 1000;
            crosshairTimer.Elapsed += new System.Timers.ElapsedEventHandler(CrosshairTimer_Tick);
            crosshairTimer.AutoReset = false;
            crosshairTimer.Enabled = true;
            crosshairTimer.Stop();
        }

        /// <summary>
        /// Applies the latest crosshair state. On, it marks CrosshairRun 1 and launches the overlay
        /// only when no process of that name is running, so it never starts a second copy. Off, it
        /// marks CrosshairRun 0, sets CrosshairChange to 6, waits 200 ms and then kills every
        /// overlay process, ignoring kill failures.
        /// </summary>
        private void CrosshairTimer_Tick(object sender, EventArgs e)
        {
            isTimerRunCrosshair = false;
            if (enableCrosshairt)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "CrosshairRun", "1", RegistryValueKind.DWord);
                if (System.Diagnostics.Process.GetProcessesByName("PELRAVEL_Crosshair").Length == 0)
                {
                    int iResult = -1;
                    bool enableWow64FsRedirection = false;
                    NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo { FileName = DataCenter.PlatformInfo.Path_Root + @"PELRAVEL_Crosshair.exe", Arguments = "/disable" }, out iResult, out enableWow64FsRedirection);
                }
            }
            else
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "CrosshairRun", "0", RegistryValueKind.DWord);
                //先將CH背景色變為黑色
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "CrosshairChange", "6", RegistryValueKind.DWord);
                SpinWait.SpinUntil(() => false, 200);
                foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName("PELRAVEL_Crosshair"))
                {
                    try
                    {
                        p.Kill();
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Runs Start_HDR.exe through the service with three quoted arguments: a registry key path,
        /// the flag 1, and a data directory. The result code and redirection flag it returns are
        /// not checked.
        /// </summary>
        internal void intAPI_HDR()
        {
            int iResult = -1;
            bool enableWow64FsRedirection = false;
            NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo { FileName = DataCenter.PlatformInfo.Path_Root + @"\Base Module\Start_HDR.exe", Arguments = "\"SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting\" 1 \"C:\\ProgramData\\PELRAVEL\\PELRAVEL Center\\HDR\"" }, out iResult, out enableWow64FsRedirection);
        }

        internal void intObnenex()
        {
            // At startup the stored USB LED state is applied at once. existsObnenex is then forced
            // false, so the Obnenex support query reports NotSupported.
            var sValue = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USB_Status").ToString();
            if (sValue != "-1")
            {
                setUSBLED(sValue);
            }
            // Support is reported only while existsObnenex is true.
            existsObnenex = false;
        }

        /// <summary>
        /// Profile-change callback. Assigning through the property persists the new index to the
        /// Obnenex registry value as well as the field.
        /// </summary>
        private void Obnenex3_Setting_OnProfileChagne(int sender)
        {
            Profileindex_Obnenex = sender;
        }

        /// <summary>
        /// Same busy-then-start contract as the other Process_ methods, with SetStatus as the
        /// worker.
        /// </summary>
        internal void Process_Set(string[] commands)
        {
            Thread_Set = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(SetStatus));
            lock (syncObject)
            {
                DataCenter.IsThreadBusy = true;
                Thread_Set.Start(commands);
            }

        }

        /// <summary>
        /// Maps status 0 to 6 to a single LED code byte. Any other status keeps value 0 and still
        /// writes it. On version 2 the byte goes straight to EC address 219 (0xDB). The device
        /// rescan runs after the write on both routes, except when the legacy read fails, which
        /// returns early.
        /// </summary>
        private void setUSBLED(string status)
        {
            int value = 0;

            switch (status)
            {
                case "0"://BLUE1
                    value = 0x81;
                    break;
                case "1"://BLUE2
                    value = 0x82;
                    break;
                case "2"://BLUE3
                    value = 0x83;
                    break;
                case "3"://Red1
                    value = 0xC1;
                    break;
                case "4"://Red2
                    value = 0xC2;
                    break;
                case "5"://Red3
                    value = 0xC3;
                    break;
                case "6"://OFF
                    value = 0x80;
                    break;
            }

            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 219, (byte)value);
                if (!ret.InvokeMethodResult || ret.Flag <= 0)
                    Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xDB. ", value) + ret.Message);
            }
            else
            {
                // If the EC memory read reports no connection, the method returns before writing
                // and also skips the rescan.
                bool Connected = false;
                uint rData = WinAndFnChange.PELRAVEL_App_Service_ReadMemoryEC(0xFC0008F7, out Connected);
                if (!Connected)
                    return;
                // Only the low byte is replaced. For example, rData = 0x12345678 and value = 0x81
                // give 0x12345678 - 0x78 + 0x81 = 0x12345681.
                uint WData = (rData & 0xFF);
                WinAndFnChange.PELRAVEL_App_Service_WriteMemory(0xFC0008F7, rData - WData + (uint)value);
            }
            ScanDevic();
        }

        /// <summary>
        /// Starts devcon rescan from the data folder with no window and does not wait for it. Close
        /// only releases the process handle. A missing executable or failed start is swallowed.
        /// </summary>
        private static void ScanDevic()
        {
            try
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.CreateNoWindow = true;   //不创建窗口
                p.StartInfo.FileName = DataCenter.PlatformInfo.Path_Data + @"devcon.exe";
                p.StartInfo.Arguments = "rescan";   //外部程序(exe)的参数
                p.StartInfo.UseShellExecute = false;  //重定向必须将不使用系统外壳程序启动
                p.StartInfo.RedirectStandardOutput = true;  //重定向
                p.Start();
                p.Close();
            }
            catch { }
        }

        /// <summary>
        /// On version 2 it asks I_GetSystemInfo for item 0xE8 and requires Flag to be exactly 1,
        /// unlike the &gt; 0 checks elsewhere, then returns bit 4 of Data[0]. Any other outcome,
        /// including a version-2 failure, falls back to the WinAndFnChange reader.
        /// </summary>
        private bool Get_EC_Mem_Flag_Of_WinAndFnKeyChange()
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.I_GetSystemInfo, 0xE8, new byte[1]);
                if (ret.InvokeMethodResult && ret.Flag == 1)
                    return ByteExtensions.GetBit(ret.Data[0], 4);
            }
            return WinAndFnChange.Get_EC_Mem_Flag_Of_WinAndFnKeyChange();
        }
        /// <summary>
        /// Records the choice in ONEMSI (18 on, 17 off) and WinFn, connecting to the MCU on first
        /// use. The HID packet is sent only when the connect worked. Byte 2 is 0 when the EC Win/Fn
        /// change flag is set and 1 otherwise, and byte 3 carries the swap state. Because data is
        /// shared, both bytes keep their last values between calls.
        /// </summary>
        public void SwitchFnWin_Command(bool flag)
        {
            if (flag)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ONEMSI", "18", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "WinFn", "1", RegistryValueKind.DWord);
                if (!iniMCU)
                    intMCU_Keyboard();
                if (canControl_MCU_KB)
                {
                    if (Get_EC_Mem_Flag_Of_WinAndFnKeyChange())
                    {
                        data[2] = 0;
                    }
                    else
                    {
                        data[2] = 1;
                    }
                    data[3] = 1;// 01H:Enable FN-Win Swap, 00H:Disable Fn-Win Swap
                    hid.Send(data);
                }
            }
            else
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ONEMSI", "17", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "WinFn", "0", RegistryValueKind.DWord);
                if (!iniMCU)
                    intMCU_Keyboard();
                if (canControl_MCU_KB)
                {
                    if (Get_EC_Mem_Flag_Of_WinAndFnKeyChange())
                    {
                        data[2] = 0;
                    }
                    else
                    {
                        data[2] = 1;
                    }
                    data[3] = 0;// 01H:Enable FN-Win Swap, 00H:Disable Fn-Win Swap
                    hid.Send(data);
                }
            }
        }
        /// <summary>
        /// Only the registry changes here: ONEMSI 20 or 19 and WinKey 1 or 0. No hardware call is
        /// made in this method.
        /// </summary>
        public void WinKey_Command(bool flag)
        {
            if (flag)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ONEMSI", "20", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "WinKey", "1", RegistryValueKind.DWord);
            }
            else
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ONEMSI", "19", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "WinKey", "0", RegistryValueKind.DWord);
            }
        }
        /// <summary>
        /// Runs the command through cmd /C with no window and redirected streams, and returns its
        /// standard output. Any exception yields an empty string.
        /// </summary>
        private string ExecutePowercfg(string powrcfgCmd)
        {
            try
            {
                System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo("cmd", "/C " + powrcfgCmd);
                processStartInfo.UseShellExecute = false;
                processStartInfo.ErrorDialog = false;
                processStartInfo.RedirectStandardError = true;
                processStartInfo.RedirectStandardInput = true;
                processStartInfo.RedirectStandardOutput = true;
                processStartInfo.CreateNoWindow = true;

                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo = processStartInfo;
                process.Start();
                System.IO.StreamWriter standardInput = process.StandardInput;
                System.IO.StreamReader standardOutput = process.StandardOutput;
                standardInput.Flush();
                // WaitForExit(1000) limits the wait to one second, but ReadToEnd still blocks
                // until the child closes its output, so a slow command can hold this thread
                // longer.
                process.WaitForExit(1000);
                string result = standardOutput.ReadToEnd();
                process.Close();
                return result;
            }
            catch (Exception) { }
            return "";
        }

        /// <summary>
        /// The result defaults to 0 for a malformed command (not three elements long) or an unknown
        /// feature. Most handled features answer 1 even when the hardware write was skipped.
        /// SwitchFnWin and WinKey instead echo the requested state as 1 or 0.
        /// </summary>
        private void SetStatus(object obj)
        {
            string[] actionCmd = obj as string[];
            string resultCode = "0";

            if (actionCmd != null && actionCmd.Length == 3)
            {
                // Only the exact text 1 counts as on. For example, true or 2 turn a boolean
                // feature off, while features that switch on the raw text read actionCmd[2]
                // directly.
                bool setflag = (actionCmd[2].Equals("1"));
                string feature = actionCmd[1];
                switch (feature)
                {
                    // Only indices 0 to 3 are accepted. Any other text leaves the profile
                    // unchanged and the answer at 0, because this case never sets resultCode.
                    case "Obnenex":
                        {

                            switch (actionCmd[2])
                            {
                                case "0":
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
                        }
                        break;

                    case "QC3":
                        {
                            // Both routes store QC_S0 as 0 when the value is 0 and as 1 for
                            // anything else. They mirror ResumeAutomatic, so a later resume
                            // re-sends the same bit 2 of Data[1] to EC address 0x2F, or calls the
                            // legacy Set_QC_Function.
                            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                            {
                                // As in ResumeAutomatic, 0x2F and the registry are written only
                                // when the read succeeds.
                                byte qcFuncFlag = 0;
                                WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.F_GetFeatures, 1, new byte[6]);

                                if (ret.InvokeMethodResult && ret.Flag > 0)
                                {
                                    qcFuncFlag = ret.Data[1];
                                    if (actionCmd[2].Equals("0"))
                                    {
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "QC_S0", "0", RegistryValueKind.DWord);
                                        qcFuncFlag = ByteExtensions.SetBit(qcFuncFlag, 2, false);
                                    }
                                    else
                                    {
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "QC_S0", "1", RegistryValueKind.DWord);
                                        qcFuncFlag = ByteExtensions.SetBit(qcFuncFlag, 2, true);
                                    }
                                    WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 47, qcFuncFlag);
                                    if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                                        Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x2F. ", qcFuncFlag) + ret1.Message);
                                }
                            }
                            else
                            {
                                if (actionCmd[2].Equals("0"))
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "QC_S0", "0", RegistryValueKind.DWord);
                                    WinAndFnChange.Set_QC_Function(false);
                                }
                                else
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "QC_S0", "1", RegistryValueKind.DWord);
                                    WinAndFnChange.Set_QC_Function(true);
                                }
                            }
                            resultCode = "1";
                        }
                        break;

                    // QC3_s3s4 only stores QC_S3 (0 for 0, otherwise 1). No hardware is touched
                    // here, and GetStatus reads the value back.
                    case "QC3_s3s4":
                        {
                            if (actionCmd[2].Equals("0"))
                                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "QC_S3", "0", RegistryValueKind.DWord);
                            else
                                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "QC_S3", "1", RegistryValueKind.DWord);
                            resultCode = "1";
                        }
                        break;
                    case "SwitchFnWin":
                        SwitchFnWin_Command(setflag);
                        if (setflag)
                            resultCode = "1";
                        else
                            resultCode = "0";
                        break;
                    case "WebCam":
                        EnableWebCam = setflag;
                        resultCode = "1";
                        break;
                    // On maps to power action index 1 and off to index 2. Each run of the setter
                    // launches five powercfg processes with 200 ms gaps, so this command blocks
                    // the worker for at least about 0.8 s.
                    case "PowerCfg":
                        if (setflag)
                            PowerCfg_Index = 1;
                        else
                            PowerCfg_Index = 2;
                        resultCode = "1";
                        break;
                    case "Backlight":
                        EnableBackLight = setflag;
                        resultCode = "1";
                        break;
                    case "HSR_Panel":
                        EnableHSRpanel = setflag;
                        resultCode = "1";
                        break;
                    case "StreamingHDR":
                        EnableStreamingHDR = setflag;
                        resultCode = "1";
                        break;
                    case "AutoHDR":
                        EnableAutoHDR = setflag;
                        resultCode = "1";
                        break;
                    // Values 0 and 1 go through the timer-coalesced EnableCrosshairt. Value 2
                    // kills running overlays, relaunches the overlay and sets CenterRun to 1.
                    // Values 3 and 4 run the helper executable with 31 or 32. Any other value does
                    // nothing, yet the answer is still 1.
                    case "Crosshair":
                        switch (actionCmd[2])
                        {
                            case "2":
                                foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName("PELRAVEL_Crosshair"))
                                {
                                    p.Kill();
                                }
                                int iResult = -1;
                                bool enableWow64FsRedirection = false;
                                NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo { FileName = DataCenter.PlatformInfo.Path_Root + @"PELRAVEL_Crosshair.exe", Arguments = "/disable" }, out iResult, out enableWow64FsRedirection);
                                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "CenterRun", "1", RegistryValueKind.DWord);
                                break;
                            case "3":
                                int iResult1 = -1;
                                bool enableWow64FsRedirection1 = false;
                                NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo { FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe", Arguments = "31" }, out iResult1, out enableWow64FsRedirection1);
                                break;
                            case "4":
                                int iResult2 = -1;
                                bool enableWow64FsRedirection2 = false;
                                NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo { FileName = DataCenter.PlatformInfo.Path_Root + @"ZalroVia.exe", Arguments = "32" }, out iResult2, out enableWow64FsRedirection2);
                                break;
                            case "0":
                                EnableCrosshairt = false;
                                break;
                            case "1":
                                EnableCrosshairt = true;
                                break;
                        }
                        resultCode = "1";
                        break;
                    case "WinKey":
                        WinKey_Command(setflag);
                        if (setflag)
                            resultCode = "1";
                        else
                            resultCode = "0";
                        break;
                    // The raw text is stored as USB_Status before the LED is set, so
                    // ResumeAutomatic and intObnenex reapply the same status later, including
                    // values outside 0 to 6, which write code 0.
                    case "USB_LED":
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "USB_Status", actionCmd[2], RegistryValueKind.DWord);
                        setUSBLED(actionCmd[2]);
                        resultCode = "1";
                        break;
                    // On version 2 it reads Data[1] from I_GetKBDColor, leaves bit 0 set and bit 1
                    // clear, and writes the byte to EC address 209 (0xD1). Older WMI sets
                    // Graphics_switch through SCM instead. The request value is ignored either
                    // way.
                    case "GraphicsSwithc":
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                        {

                            WmiAcpiLib2.InvokeResults ret = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.I_GetKBDColor, 0, new byte[6]);
                            if (ret.InvokeMethodResult && ret.Flag > 0)
                            {
                                // The three SetBit calls end with bit 0 on and bit 1 off. For
                                // example, 0x06 becomes 0x05 and 0x02 becomes 0x01, with the upper
                                // bits kept.
                                byte V = ret.Data[1];
                                V = ByteExtensions.SetBit(V, 0, false);
                                V = ByteExtensions.SetBit(V, 1, false);
                                V = ByteExtensions.SetBit(V, 0, true);
                                WmiAcpiLib2.InvokeResults ret1 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.E_WriteEC, 209, V);
                                if (!ret1.InvokeMethodResult || ret1.Flag <= 0)
                                    Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD1. ", V) + ret1.Message);
                            }
                        }
                        else
                            SCM.SetWMIValue("Graphics_switch", true);
                        resultCode = "1";
                        break;
                    case "OD":
                        EnableOD = setflag;
                        resultCode = "1";
                        break;
                    case "Taillight":
                        Taillight = setflag;
                        resultCode = "1";
                        break;
                }
            }

            // ResultCode is written before IsThreadBusy is cleared, inside the shared lock, so a
            // caller polling for not-busy reads this command's result and not the previous one.
            lock (syncObject)
            {
                DataCenter.ResultCode = resultCode;
                DataCenter.IsThreadBusy = false;
            }
        }
    }
    #endregion
}
#endregion
