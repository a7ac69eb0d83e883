/*
 * Talks to one HID device that handles lighting, fans and status readings. It opens the device by
 * vendor and product id, then runs most commands as 64-byte output reports, usually followed by a
 * read of the reply. Lighting settings are edited in the in-memory FeatureData image, a 185-byte
 * feature report that starts with 0x52. The Set_* helpers change only that image; nothing reaches
 * the device until Set_SendLedSetting or Set_AllBoard sends it, and Get_CurrentLedSetting reloads
 * it from the device. Per-LED colours travel separately in 725-byte reports built from 720-byte
 * caches. Init must run first: it hands the handle and the panel object to the nested fan-control
 * class and starts a 5-second reconnect timer, which CloseDevice stops.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Timers;
using API_Case;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.IO.Ports;
using System.Security.Principal;
using static IxriNex.PELRAVEL_EAC8Led;
using System.Runtime.Remoting;

namespace IxriNex
{
    /// <summary>
    /// For PELRAVEL_EAC Project.
    /// Ver = 1.0.0.44
    /// </summary>
    public class PELRAVEL_EAC8Led
    {
        public const int VID_EAC8 = 3504;
        public const int PID_EAC8 = 60104;              // EA88
        public const int VID_EAC8_Boot = 1046;     // 0416
        public const int PID_EAC8_Boot = 16128;    // 3F00

        /// <summary>
        /// The panel object is created here, set up by Init and passed to FanControl, so both
        /// classes query the same object for sync mode. Set_AllBoard and the fan setters refuse to
        /// send unless that object reports sync mode 0x02.
        /// </summary>
        private Class_TouchPanel_7G15 device_Panel = new Class_TouchPanel_7G15();
        /// <summary>
        /// This handle is passed to every HID call. It stays zero until Init or
        /// Init_WithOutCheckSupportList opens the device. The reconnect timer may replace it, and
        /// CloseDevice resets it to zero after a successful close.
        /// </summary>
        public IntPtr device = new IntPtr(0);
        /// <summary>
        /// Holds the product id from the last Init call. The reconnect task and IsHandleAvailable
        /// compare the device's reported pid against it, and Set_PerLed_720byte uses it to pick the
        /// Jtype numbering.
        /// </summary>
        public ushort PID = 0xCA00;
        /// <summary>
        /// Filled by GetCurrentModelIndex. It is 0 whenever the last query failed or the reply was
        /// malformed.
        /// </summary>
        public byte Current_ModelIndex = 0;
        /// <summary>
        /// Init and the reconnect task set this to true when opening with the first argument set
        /// fails and the code falls back to the second open variant. Nothing in this class ever
        /// sets it back to false.
        /// </summary>
        public bool IsSupportHighSpeedImageUpdate = false; // 是否支援高速更新畫面功能
        /// <summary>
        /// Static, so it is shared by every instance. It stays -1 until an Init call with init set
        /// to true stores the model index it read, which is 0 if every attempt failed.
        /// </summary>
        public static int ModelIndex = -1;

        /// <summary>
        /// Created once with the instance. FanControl cannot talk to the device until Init hands it
        /// the open handle.
        /// </summary>
        public PELRAVEL_EAC8_FanControl FanControl = new PELRAVEL_EAC8_FanControl();

        /// <summary>
        /// Factory image of the lighting feature report. Set_ReturnToDefault copies its first
        /// MaxDataLength bytes over FeatureData.
        /// </summary>
        public byte[] DefaultFeatureData =
        {
            82, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 20, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 20, 1, 255, 0, 0, 40, 0, 255, 0, 130, 76, 10, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 26, 255, 0, 0, 168, 0, 255, 0, 191, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 0
        };

        /// <summary>
        /// Working copy of the 185-byte lighting report. Set_* helpers edit it at fixed offsets
        /// (the Enum_LEDArea values plus small displacements), and Set_SendLedSetting sends it
        /// whole. It must keep 0x52 in byte 0, or Set_AllBoard refuses to send it.
        /// </summary>
        public byte[] FeatureData =
        {
            82, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 20, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 20, 1, 255, 0, 0, 40, 0, 255, 0, 130, 76, 10, 1, 255, 0, 0, 40, 0, 255, 0, 128, 0, 26, 255, 0, 0, 168, 0, 255, 0, 191, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 32, 255, 0, 0, 40, 0, 255, 0, 128, 0, 0
        };
        /// <summary>
        /// Scratch buffer shared by Set_PerLed_720byte and IsPerLEDSupport. Each call clears it
        /// before refilling, so nothing is left over from an earlier send.
        /// </summary>
        public byte[] FeatureData_PerLED = new byte[PerLedDataLength];
        public byte[] ByteArray_OLED_HWMonitorData = new byte[HWMonitorDataLength];

        /// <summary>
        /// Number of bytes sent and received for the lighting feature report. The last index, 0xB8
        /// (184), holds the send-or-save flag set by Set_SendLedSetting.
        /// </summary>
        const int MaxDataLength = 185; // Total Lighting Data Length(preset)
        /// <summary>
        /// Per-LED report size: 5 header bytes plus 720 RGB bytes, which is 240 LEDs at 3 bytes
        /// each.
        /// </summary>
        const int PerLedDataLength = 725;
        const int OLEDDataLength = 64;      // Total OLED Data Length , Byte[0] = 0xD0;
        /// <summary>
        /// Per-connector RGB caches. Set_PerLed_Index updates them in place, so entries persist
        /// between calls and only changed LEDs need to be passed. Set_SwitchToPerLEDMode replaces
        /// the matching cache with a zeroed array.
        /// </summary>
        private byte[] PerLedRGB_JONBOARD = new byte[720];
        private byte[] PerLedRGB_JRAINBOW1 = new byte[720];
        private byte[] PerLedRGB_JRAINBOW2 = new byte[720];
        private byte[] PerLedRGB_JCORSAIR = new byte[720];
        const int HWMonitorDataLength = 64;      // Total OLED Data Length , Byte[0] = 0xD0;
        /// <summary>
        /// Cycle number that the Set_All* shortcuts write for JRAINBOW1 before sending.
        /// </summary>
        const int Default_CycleNum_JRAINBOW1 = 8; // EAC8

        /// <summary>
        /// The delegate and timer used by the reconnect loop. Timer_ReConnect_Start creates them
        /// and Timer_ReConnect_Stop disposes the timer and sets it to null.
        /// </summary>
        private TimerCallback callback;
        private System.Threading.Timer Timer_5s;

        /// <summary>
        /// Product ids this class accepts. IsEAC8Connected, IsDeviceConnect and Init iterate this
        /// enum, so adding a member extends detection and opening to that pid.
        /// </summary>
        public enum SupportList : int
        {
            MS_4485 = 60104,
        }

        public enum SupportModelIndex : int
        {
            A240 = 0x30,
            A360 = 0x31,
            A240_RGB_FAN = 0x32,
            A360_RGB_FAN = 0x33,
            D240 = 0x34,
            D360 = 0x35,
            D240_RGB_FAN = 0x36,
            D360_RGB_FAN = 0x37,
        }

        /// <summary>
        /// Connector codes expected by Set_PerLed_Index and Set_SwitchToPerLEDMode. Each value is
        /// one lower than the matching Enum_Jtype_7C70 value, and Set_PerLed_720byte adds that one
        /// for most pids.
        /// </summary>
        public enum Enum_Jtype : int
        {
            JRAINBOW = 0x03,
            JCORSAIR = 0x04,
            JONBOARD = 0x05,
        }

        public enum Enum_Jtype_7C70 : int
        {
            JRAINBOW = 0x04,
            JCORSAIR = 0x05,
            JONBOARD = 0x06,
        }

        public enum Enum_Brightness : int
        {
            Off = 0,
            Level_10 = 1,
            Level_20 = 2,
            Level_30 = 3,
            Level_40 = 4,
            Level_50 = 5,
            Level_60 = 6,
            Level_70 = 7,
            Level_80 = 8,
            Level_90 = 9,
            Level_100 = 10,
        }

        public enum Enum_ColorSelection : int
        {
            RainbowColor = 0,
            UserDefined = 1,
        }

        public enum Enum_CombineJRGB : int
        {
            UnCombine = 0,
            Combine = 1,
        }

        /// <summary>
        /// Selects which FeatureData byte Set_CycleNum writes: 0x29, 0x34, 0x3F, 0x14 or 0x1E, in
        /// member order.
        /// </summary>
        public enum Enum_CycleNum : int
        {
            JRAINBOW1 = 0,
            JRAINBOW2 = 1,
            JCORSAIR_Stripe = 2,
            JPIPE1 = 3,
            JPIPE2 = 4,
        }

        public enum Enum_FanType : int
        {
            SP = 0,
            HD = 1,
            LL = 2,
        }

        /// <summary>
        /// Each value is the FeatureData offset where an area's block starts. At that offset sits
        /// the lighting mode; +1..+3 hold colour 1 RGB; +4 packs speed and brightness; +5..+7 hold
        /// colour 2 RGB; bit 7 of +8 is the colour selection. JRGB2 and OnBoardLED10 share offset
        /// 174.
        /// </summary>
        public enum Enum_LEDArea : int
        {
            JRGB1 = 1,
            JPIPE1 = 11,
            JPIPE2 = 21,
            JRAINBOW1 = 31,
            JRAINBOW2 = 42,
            JCORSAIR = 53,
            JCORSAIR_OuterLL120 = 64,
            OnboardLED = 74,
            OnBoardLED1 = 84,
            OnBoardLED2 = 94,
            OnBoardLED3 = 104,
            OnBoardLED4 = 114,
            OnBoardLED5 = 124,
            OnBoardLED6 = 134,
            OnBoardLED7 = 144,
            OnBoardLED8 = 154,
            OnBoardLED9 = 164,
            OnBoardLED10 = 174,
            JRGB2 = 174,
        }

        /// <summary>
        /// Alternative area offsets that use the same FeatureData block layout but start at
        /// different bytes.
        /// </summary>
        public enum Enum_LEDArea_4459 : int
        {
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x35,
            JRAINBOW3 = 0x2A,
            OnboardLED = 0x4A,
        }

        public enum Enum_LEDArea_B931 : int
        {
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x35,
            JRAINBOW3 = 0x2A,
            JRAINBOW4 = 0x0B,
            JRAINBOW5 = 0x15,
            OnboardLED = 0x4A,
        }

        public enum Enum_LL120OuterIndividual : int
        {
            UnIndividual = 0,
            Individual = 1,
        }

        /// <summary>
        /// Values at or above End (40) are replaced with Disable by Set_StyleSetting.
        /// </summary>
        public enum Enum_LightingMode : int
        {
            Disable = 0,
            NoAnimation = 1,
            Breathing = 2,
            Flashing = 3,
            DoubleFlashing = 4,
            Lighting = 5,
            PELRAVELMarquee = 6,
            Meteor = 7,
            WaterDrop = 8,
            PELRAVELRainbow = 9,
            POP = 10,
            RAP = 11,
            JAZZ = 12,
            Play = 13,
            Movie = 14,
            ColorRing = 15,
            Planetary = 16,
            DoubleMeteor = 17,
            Energy = 18,
            Blink = 19,
            Clock = 20,
            ColorPulse = 21,
            ColorShift = 22,
            ColorWave = 23,
            Marquee = 24,
            Rainbow = 25,
            RainbowWave = 26,
            Visor = 27,
            JRainbow = 28,
            RainbowFlahing = 29,
            RainbowDoubleFlashing = 30,
            Random = 31,
            FANControl = 32,
            Disable2 = 33,
            ColorRingFlashing = 34,
            ColorRingDoubleFlashing = 35,
            Stack = 36,
            CorsairiQUE = 37,
            Fire = 38,
            Lava = 39,
            End,
        }

        public enum Enum_OLED_HWMonitorOffset : int
        {
            CPU_Freq = 0,
            CPU_Temp = 1,
            GPU_MemoryFrequency = 2,
            GPU_Usage = 3,
            FAN_PUMP = 4,
            FAN_RADIATOR = 5,
            FAN_CPUMOS = 6,
            Enum_Maximum = 7
        }

        public enum Enum_OLED_ProfileType : int
        {
            Default = 0x00,
            UserProfile = 0x01,
        }

        public enum Enum_OnboardSync : int
        {
            UnSync = 0,
            Sync = 1,
        }

        public enum Enum_Speed : int
        {
            Low = 0,
            Medium = 1,
            High = 2,
        }

        public enum Enum_StripeOrFan : int
        {
            Stripe = 0,
            Fan = 1,
        }

        /// <summary>
        /// Stored per fan in FanData.Mode and sent as a raw byte. New FanData objects start at
        /// Default (4).
        /// </summary>
        public enum FanMode
        {
            Silent = 0,
            Balance = 1,
            Game = 2,
            Customize = 3,
            Default = 4,
            Smart = 5
        }

        // 檢查是否有EAC
        public static ushort IsEAC8Connected()
        {
            // Returns the first supported pid found attached, so with several supported pids
            // attached the earliest enum member wins. It returns 0 when none answer.
            foreach (var item in Enum.GetValues(typeof(SupportList)))
            {
                if (PelravelHid.HID_Basic.IsDeviceConnect(VID_EAC8, (ushort)((int)item), 0, 0) == 1)
                {
                    return (ushort)((int)item);
                }
            }

            return 0;   // Unconnect.
        }

        // 檢查是否有EAC
        public static bool IsDeviceConnect(ushort pid)
        {
            // The pid is probed only if it appears in SupportList. Any other pid skips the probe,
            // leaves result at 0 and returns false.
            int result = 0;
            foreach (var item in Enum.GetValues(typeof(SupportList)))
            {
                if ((ushort)((int)item) == pid)
                {
                    result = PelravelHid.HID_Basic.IsDeviceConnect(VID_EAC8, (ushort)((int)item), 0, 0);
                }
            }

            if (result >= 1)
            {
                return true;
            }

            return false;   // Unconnect.
        }

        // 初始化相關環境
        public bool Init(ushort pid, bool init = true)
        {
            // The panel is initialised before the device is opened, because FanControl.Init and
            // the sync-mode checks later rely on it.
            device_Panel.Init();
            foreach (var item in Enum.GetValues(typeof(SupportList)))
            {
                // Only a pid listed in SupportList is opened. Any other pid falls through the loop
                // and returns false without touching device.
                if ((ushort)((int)item) == pid)
                {
                    PID = pid;
                    // The open is tried first with the third argument 0. If that gives a null
                    // handle, the code records high-speed image support and retries with 1; the
                    // flag is set even when the retry also fails.
                    this.device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 0, 0, 1);
                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        this.device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 1, 0, 1);
                    }
                    if (device != IntPtr.Zero)
                    {
                        int count = 0;
                        byte modelIndex = 0;

                        if (init)
                        {
                            // Up to five queries in total, with 200 ms pauses between failures.
                            // Trace: each failed call raises count (1, 2, 3, 4). After the fifth
                            // failure count becomes 5, the loop stops, and modelIndex holds 0. The
                            // worst case is about 800 ms of sleep plus the queries.
                            while (GetCurrentModelIndex(out modelIndex) == false && ++count < 5)
                            {
                                Thread.Sleep(200);
                            }
                            ModelIndex = modelIndex;
                        }

                        // FanControl receives the handle only after a successful open, so its
                        // commands go to the same device.
                        FanControl.Init(device, device_Panel);

                        // Starting the timer here begins the five-second reconnect checks. The
                        // first check runs five seconds after Init returns.
                        Timer_ReConnect_Start();

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        // 初始化相關環境
        public bool Init_WithOutCheckSupportList(ushort pid)
        {
            PID = pid;
            this.device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 0, 0, 1);
            if (device == IntPtr.Zero)
            {
                this.device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 1, 0, 1);
            }
            if (device != IntPtr.Zero)
            {
                FanControl.Init(device, device_Panel);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends command 0xB1 in a 64-byte report padded with 0xCC and reads the reply. The reply
        /// counts as valid only if byte 0 is 0x01, byte 1 is 0x5A, byte 2 is not 0xCC, and every
        /// byte from index 3 on is still 0xCC padding. The result goes to both Current_ModelIndex
        /// and modelIndex. The method returns true only for a non-zero index.
        /// </summary>
        public bool GetCurrentModelIndex(out byte modelIndex)
        {
            int result = 1;
            byte[] TxBuffer_GetModelIndex = new byte[OLEDDataLength];
            byte[] RxBuffer_GetModelIndex = new byte[OLEDDataLength];
            // Reset first, so every failure path below, including a malformed reply with
            // successful I/O, ends with 0.
            Current_ModelIndex = 0;

            for (int i = 0; i < TxBuffer_GetModelIndex.Length; i++)
            {
                // Unused bytes are filled with 0xCC before the report id and command are set. The
                // firmware's reply is checked against the same filler below.
                TxBuffer_GetModelIndex[i] = 0xCC;
            }
            TxBuffer_GetModelIndex[0x00] = 0x01;
            TxBuffer_GetModelIndex[0x01] = 0xB1;
            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_GetModelIndex, (ushort)(TxBuffer_GetModelIndex.Length));

            // A 10 ms pause between the write and the read gives the device time to prepare its
            // reply.
            Thread.Sleep(10);

            // Byte 0 of the receive buffer is preset to report id 0x01 before the read.
            RxBuffer_GetModelIndex[0x00] = 0x01;
            result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, RxBuffer_GetModelIndex, (ushort)(RxBuffer_GetModelIndex.Length));

            Thread.Sleep(10);

            TxBuffer_GetModelIndex = null;

            if (result == 1)
            {
                if (RxBuffer_GetModelIndex[0x00] == 0x01 && RxBuffer_GetModelIndex[0x01] == 0x5a && RxBuffer_GetModelIndex[0x02] != 0xCC)
                {
                    Current_ModelIndex = RxBuffer_GetModelIndex[0x02];

                    // Any byte other than 0xCC after the index makes the reply invalid. Example:
                    // 01 5A 31 CC CC … yields 0x31, while 01 5A 31 00 CC … yields 0.
                    for (int i = 3; i < RxBuffer_GetModelIndex.Length; i++)
                    {
                        if (RxBuffer_GetModelIndex[i] != 0xCC)
                        {
                            Current_ModelIndex = 0;
                        }
                    }
                }
                modelIndex = Current_ModelIndex;
            }
            else
            {
                Current_ModelIndex = 0;
                modelIndex = 0;
            }

            return Current_ModelIndex != 0;
        }

        public bool CloseDevice()
        {
            DataCenter.Print($"PELRAVEL EAC8 LED : Close Device & Stop Timer ReConnect.");
            // The timer is stopped before closing, so a timer tick cannot reopen the handle after
            // the caller closed it. It stays stopped even if the close fails.
            Timer_ReConnect_Stop();
            if (PelravelHid.HID_Basic.CloseDevice(device) == 1)
            {
                // The handle is cleared only on a successful close. After a failed close, device
                // still holds the old value.
                this.device = IntPtr.Zero;
                return true;
            }
            else
            {
                return false;
            }
        }

        //取得韌體編譯版本-APROM
        public bool Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] TxBuffer_GetFwVersion_APROM = new byte[OLEDDataLength];
            byte[] RxBuffer_GetFwVersion_APROM = new byte[OLEDDataLength];

            for (int i = 0; i < TxBuffer_GetFwVersion_APROM.Length; i++)
            {
                TxBuffer_GetFwVersion_APROM[i] = 0xCC;
            }
            TxBuffer_GetFwVersion_APROM[0x00] = 0x01;
            TxBuffer_GetFwVersion_APROM[0x01] = 0xB0;
            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_GetFwVersion_APROM, (ushort)(TxBuffer_GetFwVersion_APROM.Length));
            Thread.Sleep(10);
            result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, RxBuffer_GetFwVersion_APROM, (ushort)(RxBuffer_GetFwVersion_APROM.Length));
            highVersion = (byte)(RxBuffer_GetFwVersion_APROM[0x02] >> 4);
            lowVersion = (byte)(RxBuffer_GetFwVersion_APROM[0x02] & 15);
            TxBuffer_GetFwVersion_APROM = null;
            RxBuffer_GetFwVersion_APROM = null;

            if (result == 1)
            { return true; }
            else { return false; }
        }
        //取得韌體編譯版本-LDROM
        public bool Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] TxBuffer_GetFwVersion_LDROM = new byte[OLEDDataLength];
            byte[] RxBuffer_GetFwVersion_LDROM = new byte[OLEDDataLength];

            for (int i = 0; i < TxBuffer_GetFwVersion_LDROM.Length; i++)
            {
                TxBuffer_GetFwVersion_LDROM[i] = 0xCC;
            }
            TxBuffer_GetFwVersion_LDROM[0x00] = 0x01;
            TxBuffer_GetFwVersion_LDROM[0x01] = 0xB6;
            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_GetFwVersion_LDROM, (ushort)(TxBuffer_GetFwVersion_LDROM.Length));
            Thread.Sleep(1);
            result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, RxBuffer_GetFwVersion_LDROM, (ushort)(RxBuffer_GetFwVersion_LDROM.Length));
            highVersion = (byte)(RxBuffer_GetFwVersion_LDROM[0x02] >> 4);
            lowVersion = (byte)(RxBuffer_GetFwVersion_LDROM[0x02] & 15);
            TxBuffer_GetFwVersion_LDROM = null;
            RxBuffer_GetFwVersion_LDROM = null;

            if (result == 1)
            { return true; }
            else { return false; }
        }

        //取得韌體CheckSum-APROM
        public bool Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;
            byte[] TxBuffer_GetFwCheckSum_APROM = new byte[OLEDDataLength];
            byte[] RxBuffer_GetFwCheckSum_APROM = new byte[OLEDDataLength];

            for (int i = 0; i < TxBuffer_GetFwCheckSum_APROM.Length; i++)
            {
                TxBuffer_GetFwCheckSum_APROM[i] = 0xCC;
            }
            TxBuffer_GetFwCheckSum_APROM[0x00] = 0x01;
            TxBuffer_GetFwCheckSum_APROM[0x01] = 0xB4;
            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_GetFwCheckSum_APROM, (ushort)(TxBuffer_GetFwCheckSum_APROM.Length));
            Thread.Sleep(1);
            result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, RxBuffer_GetFwCheckSum_APROM, (ushort)(RxBuffer_GetFwCheckSum_APROM.Length));
            highCheckSum = RxBuffer_GetFwCheckSum_APROM[0x08];
            lowCheckSum = RxBuffer_GetFwCheckSum_APROM[0x09];
            TxBuffer_GetFwCheckSum_APROM = null;
            RxBuffer_GetFwCheckSum_APROM = null;

            if (result == 1)
            { return true; }
            else { return false; }
        }
        //取得韌體CheckSum-LDROM
        public bool Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;
            byte[] TxBuffer_GetFwVersion_LDROM = new byte[OLEDDataLength];
            byte[] RxBuffer_GetFwVersion_LDROM = new byte[OLEDDataLength];

            for (int i = 0; i < TxBuffer_GetFwVersion_LDROM.Length; i++)
            {
                TxBuffer_GetFwVersion_LDROM[i] = 0xCC;
            }
            TxBuffer_GetFwVersion_LDROM[0x00] = 0x01;
            TxBuffer_GetFwVersion_LDROM[0x01] = 0xB8;
            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_GetFwVersion_LDROM, (ushort)(TxBuffer_GetFwVersion_LDROM.Length));
            Thread.Sleep(1);
            result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, RxBuffer_GetFwVersion_LDROM, (ushort)(RxBuffer_GetFwVersion_LDROM.Length));
            highCheckSum = RxBuffer_GetFwVersion_LDROM[0x08];
            lowCheckSum = RxBuffer_GetFwVersion_LDROM[0x09];
            TxBuffer_GetFwVersion_LDROM = null;
            RxBuffer_GetFwVersion_LDROM = null;

            if (result == 1)
            { return true; }
            else { return false; }
        }

        //重置ECAP MCU
        public bool Set_ResetMCU()
        {
            int result = 1;
            byte[] TxBuffer_Set_ResetToEcapMcu = new byte[OLEDDataLength];

            for (int i = 0; i < TxBuffer_Set_ResetToEcapMcu.Length; i++)
            {
                TxBuffer_Set_ResetToEcapMcu[i] = 0xCC;
            }

            TxBuffer_Set_ResetToEcapMcu[0x00] = 0x01;
            TxBuffer_Set_ResetToEcapMcu[0x01] = 0xD0;

            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_Set_ResetToEcapMcu, (ushort)(TxBuffer_Set_ResetToEcapMcu.Length));
            TxBuffer_Set_ResetToEcapMcu = null;

            if (result == 1)
            { return true; }
            else { return false; }
        }

        // 取得所有 OLED , Hotkey 資料的聯集資訊。
        public bool GetAll_HWMonitor(ref byte[] data)
        {
            byte[] TxBuffer = new byte[HWMonitorDataLength];

            int result = 1;
            TxBuffer[0x00] = 0xD0;

            result &= PelravelHid.HID_Basic.GetFeature(device, TxBuffer, (ushort)(TxBuffer.Length));
            for (int i = 0; i < OLEDDataLength; i++)
            {
                data[i] = TxBuffer[i];
            }

            TxBuffer = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends command 0xA0 as a write-only 64-byte report padded with 0xCC. Only the write
        /// result is returned.
        /// </summary>
        public bool APROM_GotoLDROM()
        {
            int result = 1;

            byte[] txBuffer_GotoLDROM = new byte[64];
            for (int i = 0; i < txBuffer_GotoLDROM.Length; i++)
            {
                txBuffer_GotoLDROM[i] = 0xCC;
            }
            txBuffer_GotoLDROM[0x00] = 0x01;
            txBuffer_GotoLDROM[0x01] = 0xA0;
            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, txBuffer_GotoLDROM, (ushort)(txBuffer_GotoLDROM.Length));
            txBuffer_GotoLDROM = null;

            return result == 1;
        }

        //BUZZER
        public bool Set_Buzzer(byte type, int Frequency = 650)
        {
            int result = 1;

            byte[] txBuffer_SetBuzzer = new byte[OLEDDataLength];
            byte[] RxBuffer_SetBuzzer = new byte[OLEDDataLength];

            txBuffer_SetBuzzer[0x00] = 0x01;
            txBuffer_SetBuzzer[0x01] = 0xC2;
            txBuffer_SetBuzzer[0x07] = type;
            txBuffer_SetBuzzer[0x08] = (byte)(Frequency & (0x00FF));
            txBuffer_SetBuzzer[0x09] = (byte)((Frequency >> 8) & (0x00FF));

            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, txBuffer_SetBuzzer, (ushort)(txBuffer_SetBuzzer.Length));

            Thread.Sleep(1);

            txBuffer_SetBuzzer = null;
            RxBuffer_SetBuzzer = null;

            if (result == 1)
            { return true; }
            else { return false; }
        }

        /// <summary>
        /// Command 0xBB with byte 6 set to 1 for on or 0 for off. The reply is read but its
        /// contents are not checked, so the return value reflects only the I/O results.
        /// </summary>
        public bool Set_LEDGlobal(bool OnOff)
        {
            int result = 1;

            byte[] txBuffer_SetON_OFF = new byte[OLEDDataLength];
            byte[] RxBuffer_SetON_OFF = new byte[OLEDDataLength];

            txBuffer_SetON_OFF[0x00] = 0x01;
            txBuffer_SetON_OFF[0x01] = 0xBB;
            if (OnOff == true)
            {
                txBuffer_SetON_OFF[0x06] = 0x01;
            }
            else
            {
                txBuffer_SetON_OFF[0x06] = 0x00;
            }
            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, txBuffer_SetON_OFF, (ushort)(txBuffer_SetON_OFF.Length));

            Thread.Sleep(1);

            result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, RxBuffer_SetON_OFF, (ushort)(RxBuffer_SetON_OFF.Length));

            txBuffer_SetON_OFF = null;
            RxBuffer_SetON_OFF = null;

            if (result == 1)
            { return true; }
            else { return false; }
        }

        // Change To APROM Function
        public bool Get_LEDGlobal(ref bool OnOff)
        {
            int result = 1;

            byte[] txBuffer_GetON_OFF = new byte[OLEDDataLength];
            byte[] RxBuffer_GetON_OFF = new byte[OLEDDataLength];

            txBuffer_GetON_OFF[0x00] = 0x01;
            txBuffer_GetON_OFF[0x01] = 0xBA;

            // Padding starts at index 2 so the report id and command set above are not
            // overwritten.
            for (int i = 2; i < txBuffer_GetON_OFF.Length; i++)
            {
                txBuffer_GetON_OFF[i] = 0xCC;
            }

            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, txBuffer_GetON_OFF, (ushort)(txBuffer_GetON_OFF.Length));

            Thread.Sleep(1);

            result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, RxBuffer_GetON_OFF, (ushort)(RxBuffer_GetON_OFF.Length));

            for (int i = 0; i < RxBuffer_GetON_OFF.Length; i++)
            {
                if (i == 0x00)
                {
                    if (RxBuffer_GetON_OFF[i] != 0x01)
                    {
                        result = 0;
                    }
                }
                else if (i == 0x01)
                {
                    if (RxBuffer_GetON_OFF[i] != 0x5A)
                    {
                        result = 0;
                    }
                }
                else if (i == 0x06)
                {
                    if (RxBuffer_GetON_OFF[i] != 0x00
                        && RxBuffer_GetON_OFF[i] != 0x01)
                    {
                        result = 0;
                    }
                }
                else if (RxBuffer_GetON_OFF[i] != 0xCC)
                {
                    result = 0;
                }
            }

            if (result == 1)
            {
                if (RxBuffer_GetON_OFF[0x06] == 0x01)
                    OnOff = true;
                else
                    OnOff = false;
                txBuffer_GetON_OFF = null;
                RxBuffer_GetON_OFF = null;
                return true;
            }
            else
            {
                txBuffer_GetON_OFF = null;
                RxBuffer_GetON_OFF = null;
                return false;
            }
        }

        // Change To LDROM Function
        public bool Get_LEDPE0(ref bool OnOff)
        {
            int result = 1;

            byte[] txBuffer_GetON_OFF = new byte[OLEDDataLength];
            byte[] RxBuffer_GetON_OFF = new byte[OLEDDataLength];

            txBuffer_GetON_OFF[0x00] = 0xFA;
            txBuffer_GetON_OFF[0x01] = 0xA0;
            txBuffer_GetON_OFF[0x09] = 0x01;
            txBuffer_GetON_OFF[0x0A] = 0xF2;

            for (int i = 2; i < txBuffer_GetON_OFF.Length; i++)
            {
                // Bytes 9 and 10 are skipped so the values set above survive the padding loop.
                if (i == 9 || i == 10)
                { continue; }
                txBuffer_GetON_OFF[i] = 0xCC;
            }

            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, txBuffer_GetON_OFF, (ushort)(txBuffer_GetON_OFF.Length));

            Thread.Sleep(1);

            result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, RxBuffer_GetON_OFF, (ushort)(RxBuffer_GetON_OFF.Length));

            // The reply checks are: byte 0 = 0xFA, byte 1 = 0xA0, byte 2 = 0xCD, bytes 9 and 10
            // echo 0x01 and 0xF2, byte 0x0B is 0 or 1, bytes 23 to 29 are zero, and every
            // remaining byte is 0xCC. A single mismatch fails the call.
            for (int i = 0; i < RxBuffer_GetON_OFF.Length; i++)
            {
                if (i == 0x00)
                {
                    if (RxBuffer_GetON_OFF[i] != 0xFA)
                    {
                        result = 0;
                    }
                }
                else if (i == 0x01)
                {
                    if (RxBuffer_GetON_OFF[i] != 0xA0)
                    {
                        result = 0;
                    }
                }
                else if (i == 0x02)
                {
                    if (RxBuffer_GetON_OFF[i] != 0xCD)
                    {
                        result = 0;
                    }
                }
                else if (i == 0x09)
                {
                    if (RxBuffer_GetON_OFF[i] != 0x01)
                    {
                        result = 0;
                    }
                }
                else if (i == 0x0A)
                {
                    if (RxBuffer_GetON_OFF[i] != 0xF2)
                    {
                        result = 0;
                    }
                }
                else if (i == 0x0B)
                {
                    if (RxBuffer_GetON_OFF[i] != 0x01
                        && RxBuffer_GetON_OFF[i] != 0x00)
                    {
                        result = 0;
                    }
                }
                else if (i >= 23 && i <= 29)
                {
                    if (RxBuffer_GetON_OFF[i] != 0x00)
                    {
                        result = 0;
                    }
                }
                else if (RxBuffer_GetON_OFF[i] != 0xCC)
                {
                    result = 0;
                }
            }

            if (result == 1)
            {
                if (RxBuffer_GetON_OFF[0x0B] == 0x01)
                    OnOff = true;
                else
                    OnOff = false;
                txBuffer_GetON_OFF = null;
                RxBuffer_GetON_OFF = null;
                return true;
            }
            else
            {
                txBuffer_GetON_OFF = null;
                RxBuffer_GetON_OFF = null;
                return false;
            }
        }

        // EEPROM 將內部的資料還原為原廠設定
        public bool Set_ReturnToDefault()
        {
            // FeatureData is overwritten before the send, so the local image holds the defaults
            // even if Set_AllBoard then refuses or fails.
            Array.Copy(DefaultFeatureData, 0, FeatureData, 0, MaxDataLength);
            // 0x01 in the last report byte marks the send as send-and-save, matching
            // Set_SendLedSetting(true).
            FeatureData[0xB8] = 0x01; // 05 Command

            return Set_AllBoard(FeatureData);
        }

        /// <summary>
        /// Writes the cycle number into the byte chosen by StripeType (see Enum_CycleNum). Any
        /// other value is ignored. Only FeatureData changes; send it with Set_SendLedSetting.
        /// Get_DeviceSetting reads the same bytes back as LED counts.
        /// </summary>
        public void Set_CycleNum(byte StripeType, byte CycleNum)
        {
            switch ((Enum_CycleNum)StripeType)
            {
                case Enum_CycleNum.JRAINBOW1:
                    FeatureData[0x29] = CycleNum;
                    break;
                case Enum_CycleNum.JRAINBOW2:
                    FeatureData[0x34] = CycleNum;
                    break;
                case Enum_CycleNum.JCORSAIR_Stripe:
                    FeatureData[0x3F] = CycleNum;
                    break;
                case Enum_CycleNum.JPIPE1:
                    FeatureData[0x14] = CycleNum;
                    break;
                case Enum_CycleNum.JPIPE2:
                    FeatureData[0x1E] = CycleNum;
                    break;
            }
        }

        /// <summary>
        /// Set_CycleNum_ByLEDArea(int LEDArea = 31, byte CycleNum)
        /// </summary>
        public void Set_CycleNum_ByLEDArea(int LEDArea, byte CycleNum)
        {
            // Same bytes as Set_CycleNum, chosen by area offset instead: JPIPE1 11 writes 0x14,
            // JPIPE2 21 writes 0x1E, JRAINBOW1 31 writes 0x29, JRAINBOW2 42 writes 0x34, JCORSAIR
            // 53 writes 0x3F. Other areas are ignored.
            switch ((Enum_LEDArea)LEDArea)
            {
                case Enum_LEDArea.JPIPE1:
                    FeatureData[0x14] = CycleNum;
                    break;
                case Enum_LEDArea.JPIPE2:
                    FeatureData[0x1E] = CycleNum;
                    break;
                case Enum_LEDArea.JRAINBOW1:
                    FeatureData[0x29] = CycleNum;
                    break;
                case Enum_LEDArea.JRAINBOW2:
                    FeatureData[0x34] = CycleNum;
                    break;
                case Enum_LEDArea.JCORSAIR:
                    FeatureData[0x3F] = CycleNum;
                    break;
            }
        }

        /// <summary>
        /// Packs the device setup into bytes 0x3D, 0x3E and bit 0 of 0x48. In byte 0x3D, bit 0 is
        /// stripe-or-fan, the fan type sits from bit 1 upward, and bit 7 is preserved. Example with
        /// bit 7 already set, StripeOrFan 1 and FanType 2: 0x80 | 0x04 | 0x01 = 0x85.
        /// </summary>
        public void Set_DeviceSetting(byte StripeOrFan, byte FanType, byte CorsairDeviceQuantity, byte LL120OuterIndividual)
        {
            byte tempData = 0x00;
            byte tempStripeOrFan = StripeOrFan;
            byte tempFanType = FanType;
            byte tempCorsairDeviceQuantity = CorsairDeviceQuantity;
            // The quantity is stored in the upper six bits, so it is capped at 63 before shifting.
            // Example: 63 << 2 = 0xFC and 5 << 2 = 0x14. This overwrites all of byte 0x3E,
            // including its low two bits.
            if (tempCorsairDeviceQuantity >= 64) { tempCorsairDeviceQuantity = 63; }
            byte tempLL120OuterIndividual = LL120OuterIndividual;
            tempData = (byte)((FeatureData[0x3D] & (0x80)) | (tempFanType << 1) | (tempStripeOrFan));
            FeatureData[0x3D] = tempData;

            FeatureData[0x3E] = (byte)(tempCorsairDeviceQuantity << 2);

            SetBitValue(ref FeatureData[0x48], 0, tempLL120OuterIndividual, 1);
        }

        /// <summary>
        /// Stores seven flags as single bits. In byte 0x52, bit 0 is onboard sync and bits 1 to 5
        /// are JRAINBOW1, JRAINBOW2, JCORSAIR, JPIPE1 and JPIPE2. JRGB combine is bit 7 of byte
        /// 0x4E. Get_BoardSyncSetting reads the same positions.
        /// </summary>
        public void Set_BoardSyncSetting(bool OnboardSync, bool CombineJRGB, bool CombineJPIPE1, bool CombineJPIPE2, bool CombineJRAINBOW1, bool CombineJRAINBOW2, bool CombineJCORSAIR)
        {
            byte tempOnboardSync = OnboardSync ? (byte)0x01 : (byte)0x00;
            byte tempCombineJRGB = CombineJRGB ? (byte)0x01 : (byte)0x00;
            byte tempCombineJPIPE1 = CombineJPIPE1 ? (byte)0x01 : (byte)0x00;
            byte tempCombineJPIPE2 = CombineJPIPE2 ? (byte)0x01 : (byte)0x00;
            byte tempCombineJRAINBOW1 = CombineJRAINBOW1 ? (byte)0x01 : (byte)0x00;
            byte tempCombineJRAINBOW2 = CombineJRAINBOW2 ? (byte)0x01 : (byte)0x00;
            byte tempCombineJCORSAIR = CombineJCORSAIR ? (byte)0x01 : (byte)0x00;

            SetBitValue(ref FeatureData[0x52], 0, tempOnboardSync, 1);
            SetBitValue(ref FeatureData[0x4E], 7, tempCombineJRGB, 1);
            SetBitValue(ref FeatureData[0x52], 4, tempCombineJPIPE1, 1);
            SetBitValue(ref FeatureData[0x52], 5, tempCombineJPIPE2, 1);
            SetBitValue(ref FeatureData[0x52], 1, tempCombineJRAINBOW1, 1);
            SetBitValue(ref FeatureData[0x52], 2, tempCombineJRAINBOW2, 1);
            SetBitValue(ref FeatureData[0x52], 3, tempCombineJCORSAIR, 1);
        }

        /// <summary>
        /// Writes the mode into FeatureData[LEDArea], packs brightness and speed into LEDArea+4
        /// while keeping its bit 7, and sets bit 7 of LEDArea+8 to the colour selection.
        /// Out-of-range values are clamped: mode 40 or more becomes 0, speed is capped at 2,
        /// brightness at 10, selection at 1. LEDArea itself is not checked, so it must be a valid
        /// Enum_LEDArea offset.
        /// </summary>
        public void Set_StyleSetting(byte LEDArea, byte LightingMode, byte Speed, byte Brightness, byte ColorSelection)
        {
            byte tempData = 0x00;
            byte tempLEDArea = LEDArea;
            byte tempLightingMode = LightingMode;
            byte tempSpeed = Speed;
            byte tempBrightness = Brightness;
            byte tempColorSelection = ColorSelection;
            if (LightingMode >= 40)
            { tempLightingMode = 0x00; }     //Default Disable.;
            if (Speed > 0x02)
            { tempSpeed = 0x02; }
            if (Brightness > 10)
            { tempBrightness = 10; }
            if (ColorSelection > 0x01)
            { tempColorSelection = 0x01; }

            FeatureData[tempLEDArea] = tempLightingMode;
            // Example for area 31 with brightness 10, speed 1 and bit 7 of byte 35 set: 0x80 | (10
            // << 2 = 0x28) | 0x01 = 0xA9. Get_StyleSetting reverses this with the masks 0x03 and
            // 0x1F.
            tempData = (byte)((FeatureData[(int)(tempLEDArea + 4)] & (0x80)) | (tempBrightness << 2) | (tempSpeed));
            FeatureData[(int)(tempLEDArea + 4)] = tempData;

            SetBitValue(ref FeatureData[(int)(tempLEDArea + 8)], 7, tempColorSelection, 1);
        }

        /// <summary>
        /// Writes two RGB triples into the area block: colour 1 at offsets +1..+3 and colour 2 at
        /// +5..+7. Offset +4, which holds speed and brightness, is skipped. An area above 174 is
        /// clamped to 174, so the highest byte written is 181.
        /// </summary>
        public void Set_ColorSetting(byte LEDArea, byte Color1_R, byte Color1_G, byte Color1_B, byte Color2_R, byte Color2_G, byte Color2_B)
        {
            byte tempLEDArea = LEDArea;
            byte tempColor1_R = Color1_R;
            byte tempColor1_G = Color1_G;
            byte tempColor1_B = Color1_B;
            byte tempColor2_R = Color2_R;
            byte tempColor2_G = Color2_G;
            byte tempColor2_B = Color2_B;
            if (tempLEDArea > 174)
            { tempLEDArea = 174; }
            if (tempColor1_R > 255)
            { tempColor1_R = 255; }
            if (tempColor1_G > 255)
            { tempColor1_G = 255; }
            if (tempColor1_B > 255)
            { tempColor1_B = 255; }
            if (tempColor2_R > 255)
            { tempColor2_R = 255; }
            if (tempColor2_G > 255)
            { tempColor2_G = 255; }
            if (tempColor2_B > 255)
            { tempColor2_B = 255; }

            FeatureData[tempLEDArea + 1] = tempColor1_R;
            FeatureData[tempLEDArea + 2] = tempColor1_G;
            FeatureData[tempLEDArea + 3] = tempColor1_B;
            FeatureData[tempLEDArea + 5] = tempColor2_R;
            FeatureData[tempLEDArea + 6] = tempColor2_G;
            FeatureData[tempLEDArea + 7] = tempColor2_B;
        }

        /// <summary>
        /// Sets the last report byte to 1 for send-and-save or 0 for send only, then sends the
        /// whole FeatureData image through Set_AllBoard. That means it is subject to the same
        /// sync-mode gate and limits.
        /// </summary>
        public bool Set_SendLedSetting(bool Save)
        {
            if (Save)
            {
                FeatureData[0xB8] = 0x01; // 05 Command , 1=  Send & Save
            }
            else
            {
                FeatureData[0xB8] = 0x00; // 05 Command , 0 : Send
            }
            return Set_AllBoard(FeatureData);
        }

        /// <summary>
        /// Reverses Set_DeviceSetting: bit 0 and bits 1 to 3 of 0x3D, and the upper six bits of
        /// 0x3E. It also returns the cycle-number bytes 0x29, 0x34 and 0x3F as per-connector LED
        /// counts.
        /// </summary>
        public void Get_DeviceSetting(ref byte StripeOrFan, ref byte FanType, ref byte CorsairDeviceQuantity, ref byte LL120OuterIndividual,
            ref byte LEDNum_JRAINBOW1, ref byte LEDNum_JRAINBOW2, ref byte LEDNum_JCORSAIR)
        {
            StripeOrFan = (byte)(FeatureData[0x3D] & 0x01);
            FanType = (byte)((FeatureData[0x3D] & 0x0E) >> 1);
            CorsairDeviceQuantity = (byte)((FeatureData[0x3E] & 0xFC) >> 2);
            LL120OuterIndividual = (byte)(FeatureData[0x48] & 0x01);
            LEDNum_JRAINBOW1 = FeatureData[0x29];
            LEDNum_JRAINBOW2 = FeatureData[0x34];
            LEDNum_JCORSAIR = FeatureData[0x3F]; ;
        }

        public void Get_BoardSyncSetting(ref bool OnboardSync, ref bool CombineJRGB, ref bool CombineJPIPE1, ref bool CombineJPIPE2, ref bool CombineJRAINBOW1, ref bool CombineJRAINBOW2, ref bool CombineJCORSAIR)
        {
            OnboardSync = ((FeatureData[0x52] & 0x01) == 0x01);
            CombineJRGB = (((FeatureData[0x4E] & 0x80) >> 7) == 0x01);
            CombineJPIPE1 = (((FeatureData[0x52] >> 4) & 0x01) == 0x01);
            CombineJPIPE2 = (((FeatureData[0x52] >> 5) & 0x01) == 0x01);
            CombineJRAINBOW1 = (((FeatureData[0x52] >> 1) & 0x01) == 0x01);
            CombineJRAINBOW2 = (((FeatureData[0x52] >> 2) & 0x01) == 0x01);
            CombineJCORSAIR = (((FeatureData[0x52] >> 3) & 0x01) == 0x01);
        }

        /// <summary>
        /// Reverses Set_StyleSetting's packing: speed from bits 0 and 1 of LEDArea+4, brightness
        /// from bits 2 to 6, and colour selection from bit 7 of LEDArea+8.
        /// </summary>
        public void Get_StyleSetting(byte LEDArea, ref byte LightingMode, ref byte Speed, ref byte Brightness, ref byte ColorSelection)
        {
            LightingMode = FeatureData[LEDArea];
            Speed = (byte)(FeatureData[LEDArea + 0x04] & 0x03);
            Brightness = (byte)((FeatureData[LEDArea + 0x04] >> 2) & 0x1F);
            ColorSelection = (byte)((FeatureData[LEDArea + 0x08] & 0x80) >> 7);
        }

        public void Get_ColorSetting(byte LEDArea, ref byte Color1_R, ref byte Color1_G, ref byte Color1_B, ref byte Color2_R, ref byte Color2_G, ref byte Color2_B)
        {
            Color1_R = FeatureData[LEDArea + 1];
            Color1_G = FeatureData[LEDArea + 2];
            Color1_B = FeatureData[LEDArea + 3];
            Color2_R = FeatureData[LEDArea + 5];
            Color2_G = FeatureData[LEDArea + 6];
            Color2_B = FeatureData[LEDArea + 7];
        }

        /// <summary>
        /// Reads the 185-byte lighting report from the device straight into FeatureData, replacing
        /// any unsent local edits.
        /// </summary>
        public bool Get_CurrentLedSetting()
        {
            int result = PelravelHid.HID_Basic.GetFeature(device, FeatureData, MaxDataLength); // Length = Data Length + ReportID(1Byte)
            // Subtracting 4 lowers the six-bit Corsair device quantity stored above bit 1 by
            // exactly one, e.g. 0x18 (6) becomes 0x14 (5). This runs whether or not the read
            // succeeded. With byte 0x3E below 4, the byte arithmetic wraps around, e.g. 0x02
            // becomes 0xFE.
            FeatureData[0x3E] -= 4;         //修正錯誤取得CorsairDeviceQuantity值

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends a lighting image as a 185-byte feature report. It returns false if the panel's
        /// sync mode is not 0x02, if the array is shorter than 185 bytes, or if byte 0 is not 0x52.
        /// Before those length checks it clamps LED counts in the caller's array in place, so
        /// FeatureData itself can change here.
        /// </summary>
        public bool Set_AllBoard(byte[] data)
        {
            Class_TouchPanel_7G15.DeviceInfo info;
            device_Panel.GetDeviceInfo(out info);
            if (info.syncMode != 0x02)
            {
                return false;
            }

            // JRAINBOW1 counts above 200 and JRAINBOW2 counts above 240 are reset to 0x64 rather
            // than capped at the limit.
            if (data[0x29] > 200)//JRAINBOW-1最大限制200顆Led
                data[0x29] = 0x64;//預設100顆Led,使用者無法自行設定,最大才200顆Led,系統會自行限制。

            if (data[0x34] > 240)//JRAINBOW-2最大限制240顆Led
                data[0x34] = 0x64;//預設100顆Led,使用者無法自行設定,最大才240顆Led,系統會自行限制。
            // The Corsair total is (quantity + 1) × LEDs per device. Example: quantity 9 with 30
            // LEDs each gives 300, which is over 240, so both bytes reset to quantity 5 (0x14 in
            // byte 0x3E) and 12 LEDs, a total of 72.
            byte tempCorsairDeviceQuantity = (byte)((data[0x3E] & 0xFC) >> 2);
            if ((tempCorsairDeviceQuantity + 1) * data[0x3F] > 240)//JCORSAIR最大限制240顆Led
            {
                tempCorsairDeviceQuantity = 0x05;//預設6顆風扇
                data[0x3E] = (byte)(tempCorsairDeviceQuantity << 2);
                data[0x3F] = 0x0C;
            }//當風扇超過最大Led數量,直接回復預設

            if (data.Length < MaxDataLength) { return false; }
            if (data[0] != 0x52 || data.Length < MaxDataLength)
            {
                return false;
            }

            if (PelravelHid.HID_Basic.SetFeature(this.device, data, MaxDataLength) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The caller must preset byte 0 to 0x52 and supply at least 185 bytes. The report is then
        /// read into that array.
        /// </summary>
        public bool Get_AllBoard(byte[] data)
        {
            if (data.Length < MaxDataLength) { return false; }

            if (data[0] != 0x52 || data.Length < MaxDataLength)
            {
                return false;
            }

            if (PelravelHid.HID_Basic.GetFeature(this.device, data, MaxDataLength) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Command 0xC0 with the main, left and right volumes in bytes 3, 4 and 5, each capped at
        /// 100. Byte 2 keeps the 0xCC padding. Write only; no reply is read.
        /// </summary>
        public bool Set_Volume(byte main, byte left, byte right)
        {
            int result = 1;
            byte[] TxBuffer = new byte[64];
            for (int i = 0; i < TxBuffer.Length; i++)
            {
                TxBuffer[i] = 0xCC;
            }

            byte tempMainVolume = main;
            byte tempLeftVolume = left;
            byte tempRightVolume = right;

            if (tempMainVolume > 100)
            { tempMainVolume = 100; }
            if (tempLeftVolume > 100)
            { tempLeftVolume = 100; }
            if (tempRightVolume > 100)
            { tempRightVolume = 100; }

            TxBuffer[0] = 0x01;
            TxBuffer[1] = 0xC0;
            TxBuffer[3] = tempMainVolume;
            TxBuffer[4] = tempLeftVolume;
            TxBuffer[5] = tempRightVolume;

            result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer, (ushort)(TxBuffer.Length));
            TxBuffer = null;

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sets bit 0 of bytes 0x53, 0x27, 0x32, 0x13 and 0x1D and of byte 0x3D. Bytes 0x27, 0x32,
        /// 0x13 and 0x1D are the +8 bytes of the blocks at 31, 42, 11 and 21, whose bit 7 is the
        /// colour selection. Bit 0 of 0x3D is the bit that Set_DeviceSetting writes as
        /// stripe-or-fan, so whichever call runs last decides it.
        /// </summary>
        public void Set_DirectionSetting_B931Only(bool BoardSync, bool JRAINBOW1, bool JRAINBOW2, bool JRAINBOW3, bool JRAINBOW4, bool JRAINBOW5)
        {
            byte tempBoardSync = BoardSync ? (byte)0x01 : (byte)0x00;

            byte tempJRAINBOW1 = JRAINBOW1 ? (byte)0x01 : (byte)0x00;
            byte tempJRAINBOW2 = JRAINBOW2 ? (byte)0x01 : (byte)0x00;
            byte tempJRAINBOW3 = JRAINBOW3 ? (byte)0x01 : (byte)0x00;

            byte tempJRAINBOW4 = JRAINBOW4 ? (byte)0x01 : (byte)0x00;
            byte tempJRAINBOW5 = JRAINBOW5 ? (byte)0x01 : (byte)0x00;

            SetBitValue(ref FeatureData[0x53], 0, tempBoardSync, 1);

            SetBitValue(ref FeatureData[0x27], 0, tempJRAINBOW1, 1);
            SetBitValue(ref FeatureData[0x3D], 0, tempJRAINBOW2, 1);
            SetBitValue(ref FeatureData[0x32], 0, tempJRAINBOW3, 1);

            SetBitValue(ref FeatureData[0x13], 0, tempJRAINBOW4, 1);
            SetBitValue(ref FeatureData[0x1D], 0, tempJRAINBOW5, 1);
        }

        /// <summary>
        /// Changes bits of one byte in place. It does nothing unless nPos is 0 to 7. nValue 1 sets
        /// bit nPos and 0 clears it. Values above 1 are written as ValueLength bits starting at
        /// nPos, for example nPos 3, nValue 2, length 2 clears bit 3 and sets bit 4. Negative
        /// values are ignored. Every call in this file passes 0 or 1 with length 1.
        /// </summary>
        private void SetBitValue(ref byte szTemp, int nPos, int nValue, int ValueLength = 1)
        {
            if (nPos < 8 && nPos >= 0)
            {
                if (nValue == 1)
                {
                    szTemp = (byte)(szTemp | (byte)(1L << nPos));
                }
                else if (nValue == 0)
                {
                    szTemp = (byte)(szTemp & (byte)(~(1L << nPos)));
                }
                else if (nValue > 1)
                {
                    for (byte i = 0; i < ValueLength; i++)
                    {
                        byte BinaryNum = (byte)(1 << i);

                        if ((nValue & BinaryNum) >= 1)
                        {
                            szTemp = (byte)(szTemp | (byte)(1L << (nPos + i)));
                        }
                        else if ((nValue & BinaryNum) == 0)
                        {
                            szTemp = (byte)(szTemp & (byte)(~(1L << (nPos + i))));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a type by name, first through Type.GetType and then by searching every loaded
        /// assembly, and creates an instance with its parameterless constructor. It returns null
        /// when the type is not found or construction throws.
        /// </summary>
        private object GetInstance(string strFullyQualifiedName)
        {
            try
            {
                Type type = Type.GetType(strFullyQualifiedName);
                if (type != null)
                    return Activator.CreateInstance(type);
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = asm.GetType(strFullyQualifiedName);
                    if (type != null)
                        return Activator.CreateInstance(type);
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Returns the low byte of an integer-convertible value, e.g. 650 (0x028A) gives 0x8A.
        /// Convert.ToInt32 throws for values it cannot convert.
        /// </summary>
        private byte GetLowByte(object value)
        {
            return Convert.ToByte(Convert.ToInt32(value) & 0x00FF);
        }

        /// <summary>
        /// Returns bits 8 to 15, e.g. 650 gives 0x02. For -1 the arithmetic shift keeps the sign,
        /// and the mask gives 0xFF.
        /// </summary>
        private byte GetHighByte(object value)
        {
            return Convert.ToByte((Convert.ToInt32(value) >> 8 & 0x00FF));
        }

        /// <summary>
        /// Sends one connector's RGB bytes in a 725-byte 0x53 feature report. The header is 0x53,
        /// 0x25, Jtype, Area, then a zero byte, with the colours from byte 5 onward. Input under 3
        /// bytes is replaced by 3 zero bytes; input over 720 bytes is rejected. Because the buffer
        /// is cleared first, any LEDs past the input length are sent as zero.
        /// </summary>
        public bool Set_PerLed_720byte(byte Jtype, byte Area, byte[] RgbData)
        {
            int result = 1;

            byte tempJtype = (byte)Jtype;
            // For any pid other than these two, Jtype is raised by one, which turns an Enum_Jtype
            // value into the matching Enum_Jtype_7C70 value. For example, JRAINBOW 0x03 is sent as
            // 0x04.
            if (PID != 0x7B10
                && PID != 0x7C34)
            {
                tempJtype += 1;
            }

            if (RgbData.Length < 3) { RgbData = new byte[3]; }
            if (RgbData.Length > 720)
            {
                return false;
            }

            System.Array.Clear(FeatureData_PerLED, 0x00, FeatureData_PerLED.Length);
            FeatureData_PerLED[0x00] = 0x53;
            FeatureData_PerLED[0x01] = 0x25;
            FeatureData_PerLED[0x02] = tempJtype;
            FeatureData_PerLED[0x03] = Area;


            Array.Copy(RgbData, 0, FeatureData_PerLED, 5, RgbData.Length);
            result &= PelravelHid.HID_Basic.SetFeature(this.device, FeatureData_PerLED, (ushort)(FeatureData_PerLED.Length));
            // A 13 ms pause after each per-LED report spaces out back-to-back sends, such as a
            // clear followed by a frame.
            Thread.Sleep(13);

            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each row of IndexAndRGB is {LED index, R, G, B}. Rows are written into the connector's
        /// cached 720-byte array at index × 3, and the whole cache is sent if show is true.
        /// LedCount above zero limits how many rows are read and must not exceed the row count.
        /// With show false the cache changes but nothing is sent and the method returns true.
        /// </summary>
        public bool Set_PerLed_Index(byte Jtype, byte Area, byte[,] IndexAndRGB, bool show = true, int LedCount = 0)
        {
            bool ret = true;
            byte[] tempdata = new byte[1];

            if (IndexAndRGB.GetLength(1) < 4 || IndexAndRGB.GetLength(0) < 1 || IndexAndRGB.Rank != 2)
            {
                return false;
            }

            // Chooses the cache. JRAINBOW needs Area 0 or 1. Any other Jtype or Area leaves the
            // one-byte placeholder: no row fits its bounds check, and Set_PerLed_720byte then
            // sends 3 zero bytes.
            switch ((Enum_Jtype)Jtype)
            {
                case Enum_Jtype.JONBOARD:
                    tempdata = PerLedRGB_JONBOARD;
                    break;
                case Enum_Jtype.JRAINBOW:
                    {
                        if (Area == 0x00)
                        {
                            tempdata = PerLedRGB_JRAINBOW1;
                        }
                        else if (Area == 0x01)
                        {
                            tempdata = PerLedRGB_JRAINBOW2;
                        }
                    }
                    break;
                case Enum_Jtype.JCORSAIR:
                    tempdata = PerLedRGB_JCORSAIR;
                    break;
            }

            for (int i = 0x00; i < (LedCount > 0 ? LedCount : IndexAndRGB.GetLength(0)); i++)
            {
                // Indexes whose three bytes would overrun the cache are skipped silently. Example
                // with 720 bytes: index 239 ends at 719 and is written; index 240 would end at 722
                // and is skipped.
                if (IndexAndRGB[i, 0] * 0x03 + 0x02 < tempdata.Length)
                {
                    tempdata[IndexAndRGB[i, 0] * 0x03 + 0x00] = IndexAndRGB[i, 1];
                    tempdata[IndexAndRGB[i, 0] * 0x03 + 0x01] = IndexAndRGB[i, 2];
                    tempdata[IndexAndRGB[i, 0] * 0x03 + 0x02] = IndexAndRGB[i, 3];
                }
            }

            if (show)
            {
                ret &= Set_PerLed_720byte(Jtype, Area, tempdata);
            }

            return ret;
        }

        /// <summary>
        /// Sends an empty 0x53 report, with command, Jtype and area all 0, and waits 20 ms. It
        /// returns true when the SetFeature write succeeds; no reply is read.
        /// </summary>
        public bool IsPerLEDSupport()
        {
            int result = 1;
            System.Array.Clear(FeatureData_PerLED, 0x00, FeatureData_PerLED.Length);
            FeatureData_PerLED[0x00] = 0x53;
            FeatureData_PerLED[0x01] = 0x00;
            FeatureData_PerLED[0x02] = 0x00;
            FeatureData_PerLED[0x03] = 0x00;

            result &= PelravelHid.HID_Basic.SetFeature(this.device, FeatureData_PerLED, (ushort)(FeatureData_PerLED.Length));
            Thread.Sleep(20);

            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prepares FeatureData for per-LED control of one connector. It zeroes that connector's
        /// cache, sets its area to mode 37 at speed 1, brightness 10 and colour selection 1, and
        /// sets onboard sync plus JRGB/JPIPE combining. With show true it also sends the image
        /// without saving and clears the LEDs, pausing 100 ms after each step. Only the send result
        /// affects the return value.
        /// </summary>
        public bool Set_SwitchToPerLEDMode(byte Jtype, byte Area, bool show = false)
        {
            bool ret = true;

            switch ((Enum_Jtype)Jtype)
            {
                case Enum_Jtype.JONBOARD:
                    {
                        // Offset 74 is the OnboardLED block in Enum_LEDArea.
                        Set_StyleSetting(74, 37, 1, 10, 1);
                        PerLedRGB_JONBOARD = new byte[720];
                    }
                    break;
                case Enum_Jtype.JRAINBOW:
                    {
                        if (Area == 0)
                        {
                            PerLedRGB_JRAINBOW1 = new byte[720];
                            // JRAINBOW1 gets 200 LEDs and JRAINBOW2 gets 240, the largest counts
                            // Set_AllBoard accepts for each. The style is written to the blocks at
                            // 0x1F and 0x2A.
                            Set_CycleNum(0, 0xC8);
                            Set_StyleSetting(0x1F, 37, 1, 10, 1);
                        }
                        else if (Area == 1)
                        {
                            PerLedRGB_JRAINBOW2 = new byte[720];
                            Set_CycleNum(1, 0xF0);
                            Set_StyleSetting(0x2A, 37, 1, 10, 1);
                        }
                    }
                    break;
                case Enum_Jtype.JCORSAIR:
                    {
                        PerLedRGB_JCORSAIR = new byte[720];
                        Set_StyleSetting(0x35, 37, 1, 10, 1);

                        // Reads the current Corsair setup from byte 0x3D. Fan type 0 in fan mode
                        // is kept as fans with quantity 5. Every other setup is switched to stripe
                        // mode with fan type 1 and 240 LEDs on the JCORSAIR stripe.
                        byte FanType = (byte)((FeatureData[0x3D] & 0x0E) >> 1);
                        byte StripeOrFan = (byte)(FeatureData[0x3D] & 0x01);
                        if (FanType == 0x00 && StripeOrFan == 0x01)
                        {
                            Set_DeviceSetting(0x01, 0x00, 0x05, 0x00); // 5fan, SP
                        }
                        else
                        {
                            Set_CycleNum(0x02, 0xF0);
                            Set_DeviceSetting(0x00, 0x01, 0x00, 0x00);
                        }

                    }
                    break;
            }

            // Combining is turned on for JRGB, JPIPE1 and JPIPE2 and turned off for the three
            // per-LED connectors, so those three are driven on their own.
            Set_BoardSyncSetting(true, true, true, true, false, false, false);

            if (show)
            {
                ret &= Set_SendLedSetting(false);
                Thread.Sleep(100);
                Set_ClearPerLed(Jtype, Area);
                Thread.Sleep(100);
            }

            return ret;
        }

        /// <summary>
        /// Sends a 3-byte zero array. Set_PerLed_720byte clears its whole buffer first, so all 240
        /// LEDs of the connector go dark. The connector's cache is left unchanged.
        /// </summary>
        public bool Set_ClearPerLed(byte Jtype, byte Area)
        {
            bool ret = true;
            byte[] tempdata = new byte[0x03];
            ret &= Set_PerLed_720byte(Jtype, Area, tempdata);
            return ret;
        }

        /// <summary>
        /// The Set_All* shortcuts change only the JRAINBOW1 block: cycle number 8, medium speed,
        /// full brightness, user colours. They then send without saving, and the send result is
        /// discarded.
        /// </summary>
        public void Set_AllDisable()
        {
            Set_CycleNum(0, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.Disable, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_SendLedSetting(false);
        }

        public void Set_AllStatic(byte R, byte G, byte B)
        {
            Set_CycleNum(0, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.NoAnimation, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.JRAINBOW1, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        public void Set_AllFlashing(byte R, byte G, byte B)
        {
            Set_CycleNum(0, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.Flashing, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.JRAINBOW1, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        public void Set_AllBreathing(byte R, byte G, byte B)
        {
            Set_CycleNum(0, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.Breathing, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.JRAINBOW1, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        public void Set_AllRainbowWave()
        {
            Set_CycleNum(0, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.RainbowWave, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            // Colours are zeroed here; this mode is chosen with colour selection still set to
            // user-defined.
            Set_ColorSetting((byte)Enum_LEDArea.JRAINBOW1, 0, 0, 0, 0, 0, 0);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Runs every five seconds on a thread-pool thread. If the handle is zero, the attribute
        /// read fails, or the vid or pid no longer match, it checks whether the pid is still
        /// attached. If so, it reopens with the same two-step open as Init and re-initialises
        /// FanControl. If the device is absent it only logs, and the timer keeps firing.
        /// </summary>
        public void Timer_ReConnect_Task(object obj)
        {
            int result = 1;
            ushort vid = 0, pid = 0, version = 0;

            if (device == IntPtr.Zero)
            {
                result = 0;
            }
            else
            {
                // The attribute read doubles as a liveness check: a stale handle after unplugging
                // fails here or reports different ids.
                result &= PelravelHid.HID_Basic.GetAttributes(this.device, ref vid, ref pid, ref version);
            }
            if (result != 1
                || vid != VID_EAC8
                || pid != PID)
            {
                if (IsDeviceConnect(PID) == false)
                {
                    DataCenter.Print($"Device : {device}, Is Not Link Device, Exit Timer ReConnect.");
                    return;
                }

                DataCenter.Print($"Device : {device}, Have Link Device, Retry Connect...");
                // The old handle value is replaced without a CloseDevice call. The panel object
                // and the model index are not refreshed.
                this.device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 0, 0, 1);
                if (device == IntPtr.Zero)
                {
                    IsSupportHighSpeedImageUpdate = true;
                    this.device = PelravelHid.HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 1, 0, 1);
                }
                if (device != IntPtr.Zero)
                {
                    FanControl.Init(device, device_Panel);
                }
            }
        }

        public void Timer_ReConnect_Start()
        {
            // Each start stops and disposes any earlier timer first, so only one keeps running.
            Timer_ReConnect_Stop();
            callback = new TimerCallback(Timer_ReConnect_Task);
            Timer_5s = new System.Threading.Timer(callback, null, 5000, 5000);
        }

        /// <summary>
        /// Change(-1, -1) disarms the timer before disposing it, and the field is nulled so
        /// repeated stops, or a stop with no timer, do nothing.
        /// </summary>
        public void Timer_ReConnect_Stop()
        {
            if (Timer_5s != null)
            {
                Timer_5s.Change(-1, -1);
                Timer_5s.Dispose();
                Timer_5s = null;
            }
        }

        /// <summary>
        /// Returns true only when the handle is non-zero and the device reports this class's vid
        /// and the stored PID. It performs the same test as the reconnect task but changes nothing.
        /// </summary>
        public bool IsHandleAvailable()
        {
            int result = 1;
            ushort vid = 0, pid = 0, version = 0;

            if (device == IntPtr.Zero)
            {
                return false;
            }
            else
            {

                result &= PelravelHid.HID_Basic.GetAttributes(this.device, ref vid, ref pid, ref version);
            }

            if (result != 1
                || vid != VID_EAC8
                || pid != PID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Private pass-through to the HID library's write call that takes a ulong length.
        /// </summary>
        int WriteDeviceOutput_Overlapped(IntPtr DevHandle, byte[] Data, ulong length)
        {
            return PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(DevHandle, Data, length);
        }

        /// <summary>
        /// Fan and sensor control for up to five fans. It uses the handle and panel given to Init.
        /// Configure methods send the Fan1..Fan5 fields as 0xD0 reports; the Get methods read
        /// replies back into those same fields and the temperature fields.
        /// </summary>
        public class PELRAVEL_EAC8_FanControl
        {
            /// <summary>
            /// Holds one fan's latest speed and duty readings plus a seven-point curve: duty values
            /// Configure_Duty_0..6 and temperature values Configure_Temp_0..6, sent and read at
            /// matching byte positions.
            /// </summary>
            public class FanData
            {
                public int Speed = 0;
                public int Duty = 0;

                public byte Configure_Duty_0 = 0;
                public byte Configure_Duty_1 = 0;
                public byte Configure_Duty_2 = 0;
                public byte Configure_Duty_3 = 0;
                public byte Configure_Duty_4 = 0;
                public byte Configure_Duty_5 = 0;
                public byte Configure_Duty_6 = 0;

                public byte Configure_Temp_0 = 0;
                public byte Configure_Temp_1 = 0;
                public byte Configure_Temp_2 = 0;
                public byte Configure_Temp_3 = 0;
                public byte Configure_Temp_4 = 0;
                public byte Configure_Temp_5 = 0;
                public byte Configure_Temp_6 = 0;

                public byte Mode = (byte)FanMode.Default;
            }

            IntPtr device = new IntPtr(0);
            Class_TouchPanel_7G15 device_Panel = new Class_TouchPanel_7G15();

            public int Temperature_Inlet;
            public int Temperature_Outlet;
            public int Temperature_Sensor_1;
            public int Temperature_Sensor_2;

            public FanData Fan1 = new FanData();
            public FanData Fan2 = new FanData();
            public FanData Fan3 = new FanData();
            public FanData Fan4 = new FanData();
            public FanData Fan5 = new FanData();

            // 初始化相關環境
            public bool Init(IntPtr _device, Class_TouchPanel_7G15 _device_Panel)
            {
                this.device = _device;
                this.device_Panel = _device_Panel;

                if (device != IntPtr.Zero)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Sends command 0x40 with each fan's mode and seven duty points. Fan n's block starts
            /// at 2 + 8 × (n − 1): mode first, then duties 0..6. Fan 3, for example, uses bytes
            /// 0x12 to 0x19. It refuses and logs when the panel's sync mode is not 0x02.
            /// </summary>
            public bool Set_FanConfigure()
            {
                int result = 1;
                Class_TouchPanel_7G15.DeviceInfo info;
                device_Panel.GetDeviceInfo(out info);
                {
                    DataCenter.Print("device_Panel IntPtr: " + device_Panel.device.ToString());
                    DataCenter.Print("info.syncMode: " + info.syncMode.ToString());
                }
                if (info.syncMode != 0x02)
                {
                    DataCenter.Print("Set_FanConfigure false. info.syncMode != 2 , value = " + info.syncMode.ToString());
                    return false;
                }

                byte[] TxBuffer_Set_FanConfigure = new byte[OLEDDataLength];
                TxBuffer_Set_FanConfigure[0x00] = 0xD0;
                TxBuffer_Set_FanConfigure[0x01] = 0x40;
                TxBuffer_Set_FanConfigure[0x02] = Fan1.Mode;
                TxBuffer_Set_FanConfigure[0x0A] = Fan2.Mode;
                TxBuffer_Set_FanConfigure[0x12] = Fan3.Mode;
                TxBuffer_Set_FanConfigure[0x1A] = Fan4.Mode;
                TxBuffer_Set_FanConfigure[0x22] = Fan5.Mode;
                TxBuffer_Set_FanConfigure[0x03] = Fan1.Configure_Duty_0;
                TxBuffer_Set_FanConfigure[0x04] = Fan1.Configure_Duty_1;
                TxBuffer_Set_FanConfigure[0x05] = Fan1.Configure_Duty_2;
                TxBuffer_Set_FanConfigure[0x06] = Fan1.Configure_Duty_3;
                TxBuffer_Set_FanConfigure[0x07] = Fan1.Configure_Duty_4;
                TxBuffer_Set_FanConfigure[0x08] = Fan1.Configure_Duty_5;
                TxBuffer_Set_FanConfigure[0x09] = Fan1.Configure_Duty_6;
                TxBuffer_Set_FanConfigure[0x0B] = Fan2.Configure_Duty_0;
                TxBuffer_Set_FanConfigure[0x0C] = Fan2.Configure_Duty_1;
                TxBuffer_Set_FanConfigure[0x0D] = Fan2.Configure_Duty_2;
                TxBuffer_Set_FanConfigure[0x0E] = Fan2.Configure_Duty_3;
                TxBuffer_Set_FanConfigure[0x0F] = Fan2.Configure_Duty_4;
                TxBuffer_Set_FanConfigure[0x10] = Fan2.Configure_Duty_5;
                TxBuffer_Set_FanConfigure[0x11] = Fan2.Configure_Duty_6;
                TxBuffer_Set_FanConfigure[0x13] = Fan3.Configure_Duty_0;
                TxBuffer_Set_FanConfigure[0x14] = Fan3.Configure_Duty_1;
                TxBuffer_Set_FanConfigure[0x15] = Fan3.Configure_Duty_2;
                TxBuffer_Set_FanConfigure[0x16] = Fan3.Configure_Duty_3;
                TxBuffer_Set_FanConfigure[0x17] = Fan3.Configure_Duty_4;
                TxBuffer_Set_FanConfigure[0x18] = Fan3.Configure_Duty_5;
                TxBuffer_Set_FanConfigure[0x19] = Fan3.Configure_Duty_6;
                TxBuffer_Set_FanConfigure[0x1B] = Fan4.Configure_Duty_0;
                TxBuffer_Set_FanConfigure[0x1C] = Fan4.Configure_Duty_1;
                TxBuffer_Set_FanConfigure[0x1D] = Fan4.Configure_Duty_2;
                TxBuffer_Set_FanConfigure[0x1E] = Fan4.Configure_Duty_3;
                TxBuffer_Set_FanConfigure[0x1F] = Fan4.Configure_Duty_4;
                TxBuffer_Set_FanConfigure[0x20] = Fan4.Configure_Duty_5;
                TxBuffer_Set_FanConfigure[0x21] = Fan4.Configure_Duty_6;
                TxBuffer_Set_FanConfigure[0x23] = Fan5.Configure_Duty_0;
                TxBuffer_Set_FanConfigure[0x24] = Fan5.Configure_Duty_1;
                TxBuffer_Set_FanConfigure[0x25] = Fan5.Configure_Duty_2;
                TxBuffer_Set_FanConfigure[0x26] = Fan5.Configure_Duty_3;
                TxBuffer_Set_FanConfigure[0x27] = Fan5.Configure_Duty_4;
                TxBuffer_Set_FanConfigure[0x28] = Fan5.Configure_Duty_5;
                TxBuffer_Set_FanConfigure[0x29] = Fan5.Configure_Duty_6;


                result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_Set_FanConfigure, (ushort)(TxBuffer_Set_FanConfigure.Length));
                TxBuffer_Set_FanConfigure = null;

                if (result == 1)
                { return true; }

                DataCenter.Print("Set_FanConfigure false. WriteDeviceOutput_Overlapped Fail.");
                return false;
            }

            /// <summary>
            /// Returns the panel's sync mode, the value the Set_* methods require to be 0x02, or 0
            /// if no info object came back.
            /// </summary>
            public int Get_FanSyncode()
            {
                Class_TouchPanel_7G15.DeviceInfo info;
                device_Panel.GetDeviceInfo(out info);
                if (info != null)
                {
                    return info.syncMode;
                }
                return 0;
            }

            /// <summary>
            /// Same layout and sync-mode gate as Set_FanConfigure, but with command 0x41 and the
            /// Configure_Temp values in place of the duties.
            /// </summary>
            public bool Set_FanTemperatureConfigure()
            {
                int result = 1;
                Class_TouchPanel_7G15.DeviceInfo info;
                device_Panel.GetDeviceInfo(out info);
                if (info.syncMode != 0x02)
                {
                    return false;
                }

                byte[] TxBuffer_Set_FanConfigure = new byte[OLEDDataLength];
                TxBuffer_Set_FanConfigure[0x00] = 0xD0;
                TxBuffer_Set_FanConfigure[0x01] = 0x41;
                TxBuffer_Set_FanConfigure[0x02] = Fan1.Mode;
                TxBuffer_Set_FanConfigure[0x0A] = Fan2.Mode;
                TxBuffer_Set_FanConfigure[0x12] = Fan3.Mode;
                TxBuffer_Set_FanConfigure[0x1A] = Fan4.Mode;
                TxBuffer_Set_FanConfigure[0x22] = Fan5.Mode;
                TxBuffer_Set_FanConfigure[0x03] = Fan1.Configure_Temp_0;
                TxBuffer_Set_FanConfigure[0x04] = Fan1.Configure_Temp_1;
                TxBuffer_Set_FanConfigure[0x05] = Fan1.Configure_Temp_2;
                TxBuffer_Set_FanConfigure[0x06] = Fan1.Configure_Temp_3;
                TxBuffer_Set_FanConfigure[0x07] = Fan1.Configure_Temp_4;
                TxBuffer_Set_FanConfigure[0x08] = Fan1.Configure_Temp_5;
                TxBuffer_Set_FanConfigure[0x09] = Fan1.Configure_Temp_6;
                TxBuffer_Set_FanConfigure[0x0B] = Fan2.Configure_Temp_0;
                TxBuffer_Set_FanConfigure[0x0C] = Fan2.Configure_Temp_1;
                TxBuffer_Set_FanConfigure[0x0D] = Fan2.Configure_Temp_2;
                TxBuffer_Set_FanConfigure[0x0E] = Fan2.Configure_Temp_3;
                TxBuffer_Set_FanConfigure[0x0F] = Fan2.Configure_Temp_4;
                TxBuffer_Set_FanConfigure[0x10] = Fan2.Configure_Temp_5;
                TxBuffer_Set_FanConfigure[0x11] = Fan2.Configure_Temp_6;
                TxBuffer_Set_FanConfigure[0x13] = Fan3.Configure_Temp_0;
                TxBuffer_Set_FanConfigure[0x14] = Fan3.Configure_Temp_1;
                TxBuffer_Set_FanConfigure[0x15] = Fan3.Configure_Temp_2;
                TxBuffer_Set_FanConfigure[0x16] = Fan3.Configure_Temp_3;
                TxBuffer_Set_FanConfigure[0x17] = Fan3.Configure_Temp_4;
                TxBuffer_Set_FanConfigure[0x18] = Fan3.Configure_Temp_5;
                TxBuffer_Set_FanConfigure[0x19] = Fan3.Configure_Temp_6;
                TxBuffer_Set_FanConfigure[0x1B] = Fan4.Configure_Temp_0;
                TxBuffer_Set_FanConfigure[0x1C] = Fan4.Configure_Temp_1;
                TxBuffer_Set_FanConfigure[0x1D] = Fan4.Configure_Temp_2;
                TxBuffer_Set_FanConfigure[0x1E] = Fan4.Configure_Temp_3;
                TxBuffer_Set_FanConfigure[0x1F] = Fan4.Configure_Temp_4;
                TxBuffer_Set_FanConfigure[0x20] = Fan4.Configure_Temp_5;
                TxBuffer_Set_FanConfigure[0x21] = Fan4.Configure_Temp_6;
                TxBuffer_Set_FanConfigure[0x23] = Fan5.Configure_Temp_0;
                TxBuffer_Set_FanConfigure[0x24] = Fan5.Configure_Temp_1;
                TxBuffer_Set_FanConfigure[0x25] = Fan5.Configure_Temp_2;
                TxBuffer_Set_FanConfigure[0x26] = Fan5.Configure_Temp_3;
                TxBuffer_Set_FanConfigure[0x27] = Fan5.Configure_Temp_4;
                TxBuffer_Set_FanConfigure[0x28] = Fan5.Configure_Temp_5;
                TxBuffer_Set_FanConfigure[0x29] = Fan5.Configure_Temp_6;


                result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_Set_FanConfigure, (ushort)(TxBuffer_Set_FanConfigure.Length));
                TxBuffer_Set_FanConfigure = null;

                if (result == 1)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Sends command 0x31 and reads the reply into the same buffer. Values are 16-bit
            /// little-endian pairs: five fan speeds from byte 2, four temperatures from byte 0x0C,
            /// and five duties from byte 0x16, with bytes 0x14 and 0x15 skipped. Example: bytes
            /// 0xDC, 0x05 give 1500.
            /// </summary>
            public bool Get_CoolerStatus()
            {
                int result = 1;

                byte[] TxBuffer_Get_CoolerStatus = new byte[OLEDDataLength];
                TxBuffer_Get_CoolerStatus[0x00] = 0xD0;
                TxBuffer_Get_CoolerStatus[0x01] = 0x31;

                result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_Get_CoolerStatus, (ushort)(TxBuffer_Get_CoolerStatus.Length));

                Thread.Sleep(10);

                result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, TxBuffer_Get_CoolerStatus, (ushort)(TxBuffer_Get_CoolerStatus.Length));
                // Only the echoed command byte is checked before parsing. If the echo matches but
                // an I/O step reported failure, the fields are still updated and the method then
                // returns false.
                if (TxBuffer_Get_CoolerStatus[0x01] != 0x31)
                {
                    TxBuffer_Get_CoolerStatus = null;
                    return false;
                }
                Fan1.Speed = TxBuffer_Get_CoolerStatus[0x02] + (TxBuffer_Get_CoolerStatus[0x03] << 8);
                Fan2.Speed = TxBuffer_Get_CoolerStatus[0x04] + (TxBuffer_Get_CoolerStatus[0x05] << 8);
                Fan3.Speed = TxBuffer_Get_CoolerStatus[0x06] + (TxBuffer_Get_CoolerStatus[0x07] << 8);
                Fan4.Speed = TxBuffer_Get_CoolerStatus[0x08] + (TxBuffer_Get_CoolerStatus[0x09] << 8);
                Fan5.Speed = TxBuffer_Get_CoolerStatus[0x0A] + (TxBuffer_Get_CoolerStatus[0x0B] << 8);
                Temperature_Inlet = TxBuffer_Get_CoolerStatus[0x0C] + (TxBuffer_Get_CoolerStatus[0x0D] << 8);
                Temperature_Outlet = TxBuffer_Get_CoolerStatus[0x0E] + (TxBuffer_Get_CoolerStatus[0x0F] << 8);
                Temperature_Sensor_1 = TxBuffer_Get_CoolerStatus[0x10] + (TxBuffer_Get_CoolerStatus[0x11] << 8);
                Temperature_Sensor_2 = TxBuffer_Get_CoolerStatus[0x12] + (TxBuffer_Get_CoolerStatus[0x13] << 8);
                Fan1.Duty = TxBuffer_Get_CoolerStatus[0x16] + (TxBuffer_Get_CoolerStatus[0x17] << 8);
                Fan2.Duty = TxBuffer_Get_CoolerStatus[0x18] + (TxBuffer_Get_CoolerStatus[0x19] << 8);
                Fan3.Duty = TxBuffer_Get_CoolerStatus[0x1A] + (TxBuffer_Get_CoolerStatus[0x1B] << 8);
                Fan4.Duty = TxBuffer_Get_CoolerStatus[0x1C] + (TxBuffer_Get_CoolerStatus[0x1D] << 8);
                Fan5.Duty = TxBuffer_Get_CoolerStatus[0x1E] + (TxBuffer_Get_CoolerStatus[0x1F] << 8);

                TxBuffer_Get_CoolerStatus = null;

                if (result == 1)
                { return true; }
                else { return false; }
            }

            /// <summary>
            /// Command 0x32, reading the reply into the same buffer. It requires successful I/O and
            /// an echoed 0x32, then loads each fan's mode and duty curve from the layout
            /// Set_FanConfigure uses.
            /// </summary>
            public bool Get_FanConfigure()
            {
                int result = 1;

                byte[] TxBuffer_Get_FanConfigure = new byte[OLEDDataLength];
                TxBuffer_Get_FanConfigure[0x00] = 0xD0;
                TxBuffer_Get_FanConfigure[0x01] = 0x32;

                result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_Get_FanConfigure, (ushort)(TxBuffer_Get_FanConfigure.Length));

                Thread.Sleep(10);

                result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, TxBuffer_Get_FanConfigure, (ushort)(TxBuffer_Get_FanConfigure.Length));
                if (result != 1 || TxBuffer_Get_FanConfigure[0x01] != 0x32)
                {
                    TxBuffer_Get_FanConfigure = null;
                    return false;
                }

                Fan1.Mode = TxBuffer_Get_FanConfigure[0x02];
                Fan2.Mode = TxBuffer_Get_FanConfigure[0x0A];
                Fan3.Mode = TxBuffer_Get_FanConfigure[0x12];
                Fan4.Mode = TxBuffer_Get_FanConfigure[0x1A];
                Fan5.Mode = TxBuffer_Get_FanConfigure[0x22];

                Fan1.Configure_Duty_0 = TxBuffer_Get_FanConfigure[0x03];
                Fan1.Configure_Duty_1 = TxBuffer_Get_FanConfigure[0x04];
                Fan1.Configure_Duty_2 = TxBuffer_Get_FanConfigure[0x05];
                Fan1.Configure_Duty_3 = TxBuffer_Get_FanConfigure[0x06];
                Fan1.Configure_Duty_4 = TxBuffer_Get_FanConfigure[0x07];
                Fan1.Configure_Duty_5 = TxBuffer_Get_FanConfigure[0x08];
                Fan1.Configure_Duty_6 = TxBuffer_Get_FanConfigure[0x09];

                Fan2.Configure_Duty_0 = TxBuffer_Get_FanConfigure[0x0B];
                Fan2.Configure_Duty_1 = TxBuffer_Get_FanConfigure[0x0C];
                Fan2.Configure_Duty_2 = TxBuffer_Get_FanConfigure[0x0D];
                Fan2.Configure_Duty_3 = TxBuffer_Get_FanConfigure[0x0E];
                Fan2.Configure_Duty_4 = TxBuffer_Get_FanConfigure[0x0F];
                Fan2.Configure_Duty_5 = TxBuffer_Get_FanConfigure[0x10];
                Fan2.Configure_Duty_6 = TxBuffer_Get_FanConfigure[0x11];

                Fan3.Configure_Duty_0 = TxBuffer_Get_FanConfigure[0x13];
                Fan3.Configure_Duty_1 = TxBuffer_Get_FanConfigure[0x14];
                Fan3.Configure_Duty_2 = TxBuffer_Get_FanConfigure[0x15];
                Fan3.Configure_Duty_3 = TxBuffer_Get_FanConfigure[0x16];
                Fan3.Configure_Duty_4 = TxBuffer_Get_FanConfigure[0x17];
                Fan3.Configure_Duty_5 = TxBuffer_Get_FanConfigure[0x18];
                Fan3.Configure_Duty_6 = TxBuffer_Get_FanConfigure[0x19];

                Fan4.Configure_Duty_0 = TxBuffer_Get_FanConfigure[0x1B];
                Fan4.Configure_Duty_1 = TxBuffer_Get_FanConfigure[0x1C];
                Fan4.Configure_Duty_2 = TxBuffer_Get_FanConfigure[0x1D];
                Fan4.Configure_Duty_3 = TxBuffer_Get_FanConfigure[0x1E];
                Fan4.Configure_Duty_4 = TxBuffer_Get_FanConfigure[0x1F];
                Fan4.Configure_Duty_5 = TxBuffer_Get_FanConfigure[0x20];
                Fan4.Configure_Duty_6 = TxBuffer_Get_FanConfigure[0x21];

                Fan5.Configure_Duty_0 = TxBuffer_Get_FanConfigure[0x23];
                Fan5.Configure_Duty_1 = TxBuffer_Get_FanConfigure[0x24];
                Fan5.Configure_Duty_2 = TxBuffer_Get_FanConfigure[0x25];
                Fan5.Configure_Duty_3 = TxBuffer_Get_FanConfigure[0x26];
                Fan5.Configure_Duty_4 = TxBuffer_Get_FanConfigure[0x27];
                Fan5.Configure_Duty_5 = TxBuffer_Get_FanConfigure[0x28];
                Fan5.Configure_Duty_6 = TxBuffer_Get_FanConfigure[0x29];

                TxBuffer_Get_FanConfigure = null;

                if (result == 1)
                { return true; }
                else { return false; }
            }

            /// <summary>
            /// Command 0x33. The reply may echo 0x33 or 0x32, and either is parsed as modes plus
            /// temperature points in the same per-fan block layout.
            /// </summary>
            public bool Get_FanTemperatureConfigure()
            {
                int result = 1;

                byte[] TxBuffer_Get_FanTemperatureConfigure = new byte[OLEDDataLength];
                TxBuffer_Get_FanTemperatureConfigure[0x00] = 0xD0;
                TxBuffer_Get_FanTemperatureConfigure[0x01] = 0x33;

                result &= PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(this.device, TxBuffer_Get_FanTemperatureConfigure, (ushort)(TxBuffer_Get_FanTemperatureConfigure.Length));

                Thread.Sleep(10);

                result &= PelravelHid.HID_Basic.ReadDeviceInput_Overlapped(this.device, TxBuffer_Get_FanTemperatureConfigure, (ushort)(TxBuffer_Get_FanTemperatureConfigure.Length));
                if (result != 1 || (TxBuffer_Get_FanTemperatureConfigure[0x01] != 0x33 && TxBuffer_Get_FanTemperatureConfigure[0x01] != 0x32))
                {
                    TxBuffer_Get_FanTemperatureConfigure = null;
                    return false;
                }
                Fan1.Mode = TxBuffer_Get_FanTemperatureConfigure[0x02];
                Fan2.Mode = TxBuffer_Get_FanTemperatureConfigure[0x0A];
                Fan3.Mode = TxBuffer_Get_FanTemperatureConfigure[0x12];
                Fan4.Mode = TxBuffer_Get_FanTemperatureConfigure[0x1A];
                Fan5.Mode = TxBuffer_Get_FanTemperatureConfigure[0x22];

                Fan1.Configure_Temp_0 = TxBuffer_Get_FanTemperatureConfigure[0x03];
                Fan1.Configure_Temp_1 = TxBuffer_Get_FanTemperatureConfigure[0x04];
                Fan1.Configure_Temp_2 = TxBuffer_Get_FanTemperatureConfigure[0x05];
                Fan1.Configure_Temp_3 = TxBuffer_Get_FanTemperatureConfigure[0x06];
                Fan1.Configure_Temp_4 = TxBuffer_Get_FanTemperatureConfigure[0x07];
                Fan1.Configure_Temp_5 = TxBuffer_Get_FanTemperatureConfigure[0x08];
                Fan1.Configure_Temp_6 = TxBuffer_Get_FanTemperatureConfigure[0x09];

                Fan2.Configure_Temp_0 = TxBuffer_Get_FanTemperatureConfigure[0x0B];
                Fan2.Configure_Temp_1 = TxBuffer_Get_FanTemperatureConfigure[0x0C];
                Fan2.Configure_Temp_2 = TxBuffer_Get_FanTemperatureConfigure[0x0D];
                Fan2.Configure_Temp_3 = TxBuffer_Get_FanTemperatureConfigure[0x0E];
                Fan2.Configure_Temp_4 = TxBuffer_Get_FanTemperatureConfigure[0x0F];
                Fan2.Configure_Temp_5 = TxBuffer_Get_FanTemperatureConfigure[0x10];
                Fan2.Configure_Temp_6 = TxBuffer_Get_FanTemperatureConfigure[0x11];

                Fan3.Configure_Temp_0 = TxBuffer_Get_FanTemperatureConfigure[0x13];
                Fan3.Configure_Temp_1 = TxBuffer_Get_FanTemperatureConfigure[0x14];
                Fan3.Configure_Temp_2 = TxBuffer_Get_FanTemperatureConfigure[0x15];
                Fan3.Configure_Temp_3 = TxBuffer_Get_FanTemperatureConfigure[0x16];
                Fan3.Configure_Temp_4 = TxBuffer_Get_FanTemperatureConfigure[0x17];
                Fan3.Configure_Temp_5 = TxBuffer_Get_FanTemperatureConfigure[0x18];
                Fan3.Configure_Temp_6 = TxBuffer_Get_FanTemperatureConfigure[0x19];

                Fan4.Configure_Temp_0 = TxBuffer_Get_FanTemperatureConfigure[0x1B];
                Fan4.Configure_Temp_1 = TxBuffer_Get_FanTemperatureConfigure[0x1C];
                Fan4.Configure_Temp_2 = TxBuffer_Get_FanTemperatureConfigure[0x1D];
                Fan4.Configure_Temp_3 = TxBuffer_Get_FanTemperatureConfigure[0x1E];
                Fan4.Configure_Temp_4 = TxBuffer_Get_FanTemperatureConfigure[0x1F];
                Fan4.Configure_Temp_5 = TxBuffer_Get_FanTemperatureConfigure[0x20];
                Fan4.Configure_Temp_6 = TxBuffer_Get_FanTemperatureConfigure[0x21];

                Fan5.Configure_Temp_0 = TxBuffer_Get_FanTemperatureConfigure[0x23];
                Fan5.Configure_Temp_1 = TxBuffer_Get_FanTemperatureConfigure[0x24];
                Fan5.Configure_Temp_2 = TxBuffer_Get_FanTemperatureConfigure[0x25];
                Fan5.Configure_Temp_3 = TxBuffer_Get_FanTemperatureConfigure[0x26];
                Fan5.Configure_Temp_4 = TxBuffer_Get_FanTemperatureConfigure[0x27];
                Fan5.Configure_Temp_5 = TxBuffer_Get_FanTemperatureConfigure[0x28];
                Fan5.Configure_Temp_6 = TxBuffer_Get_FanTemperatureConfigure[0x29];

                TxBuffer_Get_FanTemperatureConfigure = null;

                if (result == 1)
                { return true; }
                else { return false; }
            }

            /// <summary>
            /// Sends 0xD0 command 0x85 with Freq and Temp as 16-bit little-endian values in bytes 2
            /// to 5; higher bits are dropped. Unlike the configure methods, this does not check the
            /// panel's sync mode.
            /// </summary>
            public bool Set_OLED_CPUStatus(int Freq, int Temp)
            {
                byte[] data = new byte[OLEDDataLength];
                data[0] = 0xD0; // Report ID , 0xD0 is HotkeyData
                data[1] = 0x85;
                data[2] = GetLowByte(Freq);  // "GHz" low
                data[3] = GetHighByte(Freq); // "GHz" high
                data[4] = GetLowByte(Temp);  // "Celsius" low
                data[5] = GetHighByte(Temp); // "Celsius" high
                bool ret = PelravelHid.HID_Basic.WriteDeviceOutput_Overlapped(device, data, (ushort)(data.Length)) == 1;
                data = null;
                return ret;
            }

            /// <summary>
            /// Same byte split as the outer class's helpers. The nested class has its own copies.
            /// </summary>
            private byte GetLowByte(object value)
            {
                return Convert.ToByte(Convert.ToInt32(value) & 0x00FF);
            }

            private byte GetHighByte(object value)
            {
                return Convert.ToByte((Convert.ToInt32(value) >> 8 & 0x00FF));
            }
        }
    }
}
