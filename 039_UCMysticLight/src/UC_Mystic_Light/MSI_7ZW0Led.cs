/*
 * Drives a USB HID lighting and OLED controller through HID_Basic. Is7ZW0Connected finds an
 * attached supported product ID, and Init opens it, reads the model index and starts a five-second
 * reconnect timer. Every other method then sends or reads reports on that one handle. LED styles
 * are edited in the cached 185-byte FeatureData array (report 0x52), whose fixed per-area blocks
 * are addressed by Enum_LEDArea offsets; nothing reaches the device until Set_SendLedSetting,
 * Set_ReturnToDefault or Set_AllBoard sends it, and Get_CurrentLedSetting refreshes it. Firmware,
 * buzzer, volume and LED-switch commands use 64-byte output and input reports starting with 0x01
 * or 0xFA, OLED commands use 64-byte reports starting with 0xD0, and per-LED colours go out as
 * 725-byte 0x53 feature reports built from cached 720-byte frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using CS_CommonAPI;
using System.Windows;
using PelravelHid;


namespace UC_Mystic_Light
{
    /// <summary>
    /// One instance owns one device handle, the cached report buffers and the reconnect timer. Init
    /// or Init_WithOutCheckSupportList must run before the report methods, which pass the handle to
    /// HID_Basic without checking it.
    /// </summary>
    public class MSI_7ZW0Led
    {
        /// <summary>
        /// Every open and presence check in this class pairs VID_7ZW0 with a product ID. PID_7ZW0
        /// also selects the hardware-monitor flag layout in Set_OLED_ShowHWMonitor.
        /// </summary>
        public const int VID_7ZW0 = 0xDB0;
        public const int PID_7ZW0 = 0xCA00;//7zw0
        public const int PID_7ZW2 = 0xCA02;
        public const int VID_7ZW0_Boot = 0x416;
        public const int PID_7ZW0_Boot = 0x3F00;
        /// <summary>
        /// Handle returned by HID_Basic. It is IntPtr.Zero until one of the Init methods opens a
        /// device, and it becomes IntPtr.Zero again after a successful CloseDevice.
        /// </summary>
        IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Product ID of the open device, set by both Init methods. The reconnect check,
        /// Set_OLED_ShowHWMonitor, Set_OLED_ShowProfile, Set_OLED_UploadGIF and Set_PerLed_720byte
        /// read it to choose per-model behaviour.
        /// </summary>
        public UInt16 PID = PID_7ZW0;
        /// <summary>
        /// Last model index accepted by GetCurrentModelIndex. A value of 0 means unknown or
        /// rejected, and Init keeps retrying while it is 0.
        /// </summary>
        public byte Current_ModelIndex;

        #region Struct
        //SupportList
        public enum SupportList
        {
            /// <summary>
            /// Product IDs this class accepts. Is7ZW0Connected, IsDeviceConnect and Init all loop
            /// over these values, so a member added here becomes both detectable and openable.
            /// </summary>
            MS_7ZW0 = 0xCA00,
            MS_7ZW2 = 0xCA02,
            MS_B130 = 0xB130,
        }

        public enum SupportModelIndex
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
        //end

        //MsiMysticLight
        public enum Enum_Jtype : int
        {
            /// <summary>
            /// Connector-type codes compared by Set_PerLed_Index and Set_SwitchToPerLEDMode.
            /// Set_PerLed_720byte adds 1 for most product IDs, which turns 3, 4 and 5 into the
            /// Enum_Jtype_7C70 values 4, 5 and 6.
            /// </summary>
            JRAINBOW = 3,
            JCORSAIR = 4,
            JONBOARD = 5,
        }

        public enum Enum_Jtype_7C70 : int
        {
            JRAINBOW = 4,
            JCORSAIR = 5,
            JONBOARD = 6,
        }
        /// <summary>
        /// Each value is the index in FeatureData where that area's block starts, matching the
        /// block comments in DefaultFeatureData. Blocks are 10 bytes long, except JRAINBOW1,
        /// JRAINBOW2 and JCORSAIR, which are 11. JRGB2 shares 174 with OnBoardLED10, so both names
        /// address the same block.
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

        //4459
        public enum Enum_LEDArea_4459 : int
        {
            /// <summary>
            /// Uses the same block offsets as Enum_LEDArea under other names. JRAINBOW2 here is the
            /// block at 53 and JRAINBOW3 the block at 42.
            /// </summary>
            JRAINBOW1 = 31, //4459
            JRAINBOW2 = 53, //4459
            JRAINBOW3 = 42, //4459
            OnboardLED = 74, //4459
        }

        //B931
        public enum Enum_LEDArea_B931 : int
        {
            /// <summary>
            /// Reuses the JPIPE1, JPIPE2, JRAINBOW and JCORSAIR block offsets.
            /// Set_DirectionSetting_B931Only writes bit 0 of byte offset+8 in each of these blocks.
            /// </summary>
            JRAINBOW1 = 31, //B931
            JRAINBOW2 = 53, //B931
            JRAINBOW3 = 42, //B931
            JRAINBOW4 = 11, //B931
            JRAINBOW5 = 21, //B931
            OnboardLED = 74, //B931
        }

        /// <summary>
        /// Stored in bit 0 of FeatureData[61], the JCORSAIR block's offset+8 byte, by
        /// Set_DeviceSetting.
        /// </summary>
        public enum Enum_StripeOrFan : int
        {
            Stripe = 0,
            Fan = 1,
        }

        /// <summary>
        /// Stored in bits 1 to 3 of FeatureData[61]. Set_SwitchToPerLEDMode handles an SP fan
        /// differently from every other setup.
        /// </summary>
        public enum Enum_FanType : int
        {
            SP = 0,
            HD = 1,
            LL = 2,
        }

        /// <summary>
        /// Values match the StripeType cases of Set_CycleNum, which map them to FeatureData indices
        /// 41, 52, 63, 20 and 30.
        /// </summary>
        public enum Enum_CycleNum : int
        {
            JRAINBOW1 = 0,
            JRAINBOW2 = 1,
            JCORSAIR_Stripe = 2,
            JPIPE1 = 3,
            JPIPE2 = 4,
        }

        /// <summary>
        /// Written to bit 0 of FeatureData[72], the offset+8 byte of the JCORSAIR_OuterLL120 block.
        /// </summary>
        public enum Enum_LL120OuterIndividual : int
        {
            UnIndividual = 0,
            Individual = 1,
        }

        /// <summary>
        /// Written to bit 0 of FeatureData[82], the offset+8 byte of the OnboardLED block.
        /// </summary>
        public enum Enum_OnboardSync : int
        {
            UnSync = 0,
            Sync = 1,
        }

        /// <summary>
        /// CombineJRGB is bit 7 of FeatureData[78]. The other combine flags are bits 1 to 5 of
        /// FeatureData[82].
        /// </summary>
        public enum Enum_CombineJRGB : int
        {
            UnCombine = 0,
            Combine = 1,
        }

        /// <summary>
        /// Written to the first byte of an area block. Set_StyleSetting replaces any value at or
        /// above End (0x28) with Disable.
        /// </summary>
        public enum Enum_LightingMode : int
        {
            Disable = 0x00,
            NoAnimation = 0x01,
            Breathing = 0x02,
            Flashing = 0x03,
            DoubleFlashing = 0x04,
            Lighting = 0x05,
            MSIMarquee = 0x06,
            Meteor = 0x07,
            WaterDrop = 0x08,
            MSIRainbow = 0x09,
            POP = 0x0A,
            RAP = 0x0B,
            JAZZ = 0x0C,
            Play = 0x0D,
            Movie = 0x0E,
            ColorRing = 0x0F,
            Planetary = 0x10,
            DoubleMeteor = 0x11,
            Energy = 0x12,
            Blink = 0x13,
            Clock = 0x14,
            ColorPulse = 0x15,
            ColorShift = 0x16,
            ColorWave = 0x17,
            Marquee = 0x18,
            Rainbow = 0x19,
            RainbowWave = 0x1A,
            Visor = 0x1B,
            JRainbow = 0x1C,
            RainbowFlahing = 0x1D,
            RainbowDoubleFlashing = 0x1E,
            Random = 0x1F,
            FANControl = 0x20,
            Disable2 = 0x21,
            ColorRingFlashing = 0x22,
            ColorRingDoubleFlashing = 0x23,
            Stack = 0x24,
            CorsairiQUE = 0x25,
            Fire = 0x26,
            Lava = 0x27,
            End = 0x28,
        }

        /// <summary>
        /// Two-bit field in bits 0 and 1 of byte offset+4 of an area block. Set_StyleSetting clamps
        /// anything above High to High.
        /// </summary>
        public enum Enum_Speed : int
        {
            Low = 0,
            Medium = 1,
            High = 2,
        }

        /// <summary>
        /// Stored in bits 2 to 6 of byte offset+4. Level_100 (10) shifted left by two gives 0x28,
        /// the value in most default blocks.
        /// </summary>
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

        /// <summary>
        /// Bit 7 of byte offset+8 of an area block. The 0x80 found there in the default blocks
        /// selects UserDefined.
        /// </summary>
        public enum Enum_ColorSelection : int
        {
            RainbowColor = 0,
            UserDefined = 1,
        }

        public enum FanMode : int
        {
            Silent = 0,
            Balance = 1,
            Game = 2,
            Customize = 3,
            Default = 4,
        }
        //end

        public enum Enum_OLED_HWMonitorOffset : int
        {
            CPUFAN = 0,
            PUMPFAN = 1,
            SYSFAN1 = 2,
            SYSFAN2 = 3,
            SYSFAN3 = 4,
            SYSFAN4 = 5,
            SYSFAN5 = 6,
            SYSFAN6 = 7,
            SYSFAN7 = 8,
            SYSFAN8 = 9,
            CPU1 = 10,
            CPU2 = 11,
            SYS = 12,
            MOS = 13,
            PCH = 14,
            PCIE_1 = 15,
            PCIE_4 = 16,
            M2 = 17,
            Sensors1 = 18,
            Sensors2 = 19,
            CPU = 20,
            DDR = 21,
            MSILogo = 22,
            GIF = 23,
            SystemMessage = 24,
            GAMEBOOT = 25,
            DEMOMode = 26,
            DeleteProfile = 29,
            Enum_Maximum = 30,
        }

        /// <summary>
        /// Set_OLED_SetAllHWMonitorData_4459 uses these slots, writing slot k as a 16-bit
        /// little-endian value in bytes 2k+2 and 2k+3. Enum_Maximum (34) is the minimum input
        /// length for that method and for Set_OLED_ShowHWMonitor.
        /// </summary>
        public enum Enum_OLED_HWMonitorOffset_4459 : int
        {
            CPUFAN = 0,
            PUMPFAN = 1,
            SYSFAN1 = 2,
            SYSFAN2 = 3,
            SYSFAN3 = 4,
            SYSFAN4 = 5,
            SYSFAN5 = 6,
            SYSFAN6 = 7,
            SYSFAN7 = 8,
            SYSFAN8 = 9,
            W_FLOW1_FAN = 10,
            SMART_FAN_1 = 11,
            SMART_FAN_2 = 12,
            SMART_FAN_3 = 13,
            CPU_1 = 14,
            CPU_2 = 15,
            SYS = 16,
            MOS = 17,
            PCH = 18,
            PCIE_1 = 19,
            PCIE_4 = 20,
            M2 = 21,
            Sensors1 = 22,
            Sensors2 = 23,
            Voltage_CPU = 24,
            Voltage_DDR = 25,
            Clock = 26,
            Weather = 27,
            MSILogo = 28,
            GIF = 29,
            SystemMessage = 30,
            GAMEBOOT = 31,
            DEMOMode = 32,
            DeleteProfile = 33,
            Enum_Maximum = 34,
        }

        public enum Enum_OLED_HWMonitorOffset_7C34 : int
        {
            CPUFAN = 0,
            PUMPFAN = 1,
            SYSFAN1 = 2,
            SYSFAN2 = 3,
            SYSFAN3 = 4,
            SYSFAN4 = 5,
            ChipSet = 6,
            SYSFAN5 = 7,
            SYSFAN6 = 8,
            SYSFAN7 = 9,
            CPU_Core = 10,
            CPU_Temp = 11,
            SYS = 12,
            MOS = 13,
            PCH = 14,
            PCIE_1 = 15,
            PCIE_3 = 16,
            M2 = 17,
            Sensors1 = 18,
            Sensors2 = 19,
            CPU = 20,
            DDR = 21,
            MSILogo = 22,
            GIF = 23,
            SystemMessage = 24,
            GAMEBOOT = 25,
            DEMOMode = 26,
            DeleteProfile = 29,
            Enum_Maximum = 30,
        }

        /// <summary>
        /// When PID is PID_7ZW0, Set_OLED_ShowHWMonitor walks these slots and sets report byte k+2
        /// to 1 for each shown slot k. Slots 0 to 38 therefore land in bytes 2 to 40.
        /// </summary>
        public enum Enum_OLED_HWMonitorOffset_7C70 : int
        {
            CPUFAN = 0,
            PUMPFAN = 1,
            SYSFAN1 = 2,
            SYSFAN2 = 3,
            SYSFAN3 = 4,
            SYSFAN4 = 5,
            SYSFAN5 = 6,
            SYSFAN6 = 7,
            SYSFAN7 = 8,
            SYSFAN8 = 9,
            MOSFAN = 10,
            WATER_FLOW = 11,
            VGAFAN = 12,
            SMART_FAN_1 = 13,
            SMART_FAN_2 = 14,
            SMART_FAN_3 = 15,
            CPU_CORE = 16,
            CPU = 17,
            SYS = 18,
            MOS = 19,
            PCH = 20,
            PCIE_1 = 21,
            PCIE_2 = 22,
            M2 = 23,
            Sensors1 = 24,
            Sensors2 = 25,
            Temp_VGA = 26,
            Voltage_CPU = 27,
            Voltage_DDR = 28,
            Voltage_VGA = 29,
            Clock = 30,
            Weather = 31,
            MSILogo = 32,
            GIF = 33,
            SystemMessage = 34,
            UserMessage = 35,
            GAMEBOOT = 36,
            DEMOMode = 37,
            DeleteProfile = 38,
            Enum_Maximum = 39,
        }

        public enum Enum_OLED_HWMonitorOffset_7D03 : int
        {
            CPUFAN = 0,
            PUMPFAN = 1,
            SYSFAN1 = 2,
            SYSFAN2 = 3,
            SYSFAN3 = 4,
            SYSFAN4 = 5,
            SYSFAN5 = 6,
            SYSFAN6 = 7,
            SYSFAN7 = 8,
            SYSFAN8 = 9,
            MOSFAN = 10,
            WATER_FLOW = 11,
            VGAFAN = 12,
            RESERVE13 = 13,
            RESERVE14 = 14,
            RESERVE15 = 15,
            CPU1 = 16,
            CPU2 = 17,
            SYS = 18,
            MOS = 19,
            PCH = 20,
            PCIE_1 = 21,
            PCIE_2 = 22,
            M2 = 23,
            Sensors1 = 24,
            Sensors2 = 25,
            Temp_VGA = 26,
            Voltage_CPU = 27,
            Voltage_DDR = 28,
            Voltage_VGA = 29,
            RESERVE30 = 30,
            RESERVE31 = 31,
            MSILogo = 32,
            GIF = 33,
            SystemMessage = 34,
            GAMEBOOT = 35,
            DEMOMode = 36,
            DeleteProfile = 37,
            Enum_Maximum = 38,
        }

        /// <summary>
        /// Set_OLED_ShowProfile sends one of these in byte 2, and only when PID is 0x7C70. Its
        /// default argument 13 is UserProfile.
        /// </summary>
        public enum Enum_OLED_ProfileNumber_7C70 : int
        {
            LuckyGameOn = 0,
            HappyNewYearLucky = 1,
            ChineseNewYear = 2,
            RioBrazilLucky = 3,
            Thailand = 4,
            MomsDayLucky = 5,
            SaveThePlanet = 6,
            RunningBullsLucky = 7,
            GamescomLucky = 8,
            BurningManLucky = 9,
            HalloweenLucky = 10,
            MexicoLucky = 11,
            LuckyXmas = 12,
            UserProfile = 13,
        }

        /// <summary>
        /// Size of the 0x52 feature report: the report ID, the 18 area blocks and the save-to-flash
        /// byte at index 184.
        /// </summary>
        private const int MaxDataLength = 185;                 //feature
        /// <summary>
        /// Size of the per-LED report: five header bytes followed by 720 RGB bytes, which is 240
        /// LEDs at three bytes each.
        /// </summary>
        private const int PerLedDataLength = 725;                 //feature
        /// <summary>
        /// Length of every 64-byte output report, input report and 0xD0 feature report built below.
        /// </summary>
        private const int OLEDDataLength = 64;                         //device
        private const int HWMonitorDataLength = 64;                         //device

        /// <summary>
        /// Template that Set_ReturnToDefault copies over FeatureData. It is never sent itself, so
        /// its save byte stays 0 and only the copy gets 1. The array is public and mutable, so any
        /// edit to it changes what a reset restores.
        /// </summary>
        public byte[] DefaultFeatureData = new byte[MaxDataLength] {
            0x52, //Report ID
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //JRGB1
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //JPIPE1
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //JPIPE2
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00, 0x14, //JRAINBOW1
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00, 0x14, //JRAINBOW2
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x82, 0x4c, 0x0a, //JCORSAIR
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //JCORSAIR_OuterLL120
            0x1a, 0xff, 0x00, 0x00, 0xa8, 0x00, 0xff, 0x00, 0xbf, 0x00,       //OnboardLED
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED1
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED2
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED3
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED4
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED5
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED6
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED7
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED8
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED9
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED10
            0x00                                                              //Save to Flash
        };
        /// <summary>
        /// Working copy of the LED report. The setting Set_ and Get_ methods only edit or read this
        /// array, Get_CurrentLedSetting refills it from the device, and Set_SendLedSetting sends
        /// it. Edits stay local until they are sent.
        /// </summary>
        public byte[] FeatureData = new byte[MaxDataLength] {
            0x52, //Report ID
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //JRGB1
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //JPIPE1
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //JPIPE2
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00, 0x14, //JRAINBOW1
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00, 0x14, //JRAINBOW2
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x82, 0x4c, 0x0a, //JCORSAIR
            0x01, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //JCORSAIR_OuterLL120
            0x1a, 0xff, 0x00, 0x00, 0xa8, 0x00, 0xff, 0x00, 0xbf, 0x00,       //OnboardLED
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED1
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED2
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED3
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED4
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED5
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED6
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED7
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED8
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED9
            0x20, 0xff, 0x00, 0x00, 0x28, 0x00, 0xff, 0x00, 0x80, 0x00,       //OnBoardLED10
            0x00                                                              //Save to Flash
        };

        /// <summary>
        /// Shared buffer for the 0x53 per-LED reports. Set_PerLed_720byte and IsPerLEDSupport each
        /// clear and rebuild it before sending.
        /// </summary>
        public byte[] FeatureData_PerLED = new byte[PerLedDataLength];

        /// <summary>
        /// Buffer reused by Set_OLED_SetAllHWMonitorData_4459. Bytes that method does not write
        /// keep their earlier contents between calls.
        /// </summary>
        public byte[] ByteArray_OLED_HWMonitorData = new byte[OLEDDataLength];

        #endregion

        #region Public
        /// <summary>
        /// Returns the first SupportList product ID that HID_Basic reports as present with
        /// VID_7ZW0, or 0 when none is. Enum.GetValues yields values in ascending order, so when
        /// both 0xB130 and 0xCA00 are attached the result is 0xB130.
        /// </summary>
        public static UInt16 Is7ZW0Connected()
        {
            int pid;

            foreach (int value in Enum.GetValues(typeof(SupportList))) //取得列挙型所有定義值
            {
                if (HID_Basic.IsDeviceConnect(VID_7ZW0, (UInt16)value, 0, 0) == 1)
                {
                    pid = value;
                    return (UInt16)pid;
                }
            }
            return 0;
        }

        /// <summary>
        /// Queries HID_Basic only when pid is one of the SupportList values. Any other pid gives
        /// false without touching the bus, and a result other than exactly 1 also counts as not
        /// connected.
        /// </summary>
        public static bool IsDeviceConnect(UInt16 pid)
        {
            int ret = 0;

            foreach (int value in Enum.GetValues(typeof(SupportList))) //取得列挙型所有定義值
            {
                if ((UInt16)value == pid)
                {
                    ret = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0, 0);
                }
            }

            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a supported product for reading, reads its model index and starts the five-second
        /// reconnect timer. It returns false for an unsupported pid or when neither interface
        /// opens. The retry loop ends as soon as Current_ModelIndex is non-zero, so a value left
        /// over from an earlier session stops it at once. After ten misses, about one second of
        /// sleeps, Init still returns true with the index at 0.
        /// </summary>
        public bool Init(UInt16 pid)
        {
            foreach (int value in Enum.GetValues(typeof(SupportList))) //取得列挙型所有定義值
            {
                if ((UInt16)value == pid)
                {
                    PID = pid;
                    device = HID_Basic.openMyDevice_Read(VID_7ZW0, PID, 0, 0, 1);
                    if (device == IntPtr.Zero) //7zw0 borad1.3 ITE32A17HG uC interface 0 used LGA 2079 pin,USB IF1 pin No.1 and 3
                    {
                        device = HID_Basic.openMyDevice_Read(VID_7ZW0, PID, 1, 0, 1);
                    }
                    if (device != IntPtr.Zero)
                    {
                        for (int i = 0; i < 10; i++) //Retry 10 times, get the real CurrentModelIndex
                        {
                            if (Current_ModelIndex != 0) break;
                            GetCurrentModelIndex();
                            Thread.Sleep(100);
                        }
                        // The timer starts only after a successful open. It calls Init again
                        // whenever the handle stops matching, and each such Init restarts the
                        // timer.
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

        /// <summary>
        /// Opens any product ID under VID_7ZW0, using only interface argument 0. It skips the
        /// model-index query and does not start the reconnect timer. For pid 0x7C35 it first reads
        /// the APROM version and refuses, closing the handle, when the high nibble is 0x0A and the
        /// low nibble is 0x01.
        /// </summary>
        public bool Init_WithOutCheckSupportList(UInt16 pid)
        {
            PID = pid;
            device = HID_Basic.openMyDevice_Read(VID_7ZW0, PID, 0, 0, 1);
            if (pid == 0x7C35)
            {
                byte highVersion = 0;
                byte lowVersion = 0;
                Get_FwVersion_APROM(ref highVersion, ref lowVersion);
                if (highVersion == 0x0A && lowVersion == 0X01)
                {
                    CloseDevice();
                    device = IntPtr.Zero;
                    return false;
                }
            }

            if (device != IntPtr.Zero)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends command 0xB1 and keeps the model byte from the reply in Current_ModelIndex,
        /// returning the same value.
        /// </summary>
        public byte GetCurrentModelIndex()
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];

            byte[] FeatureBuffer = new byte[OLEDDataLength];
            for (int i = 0; i < featureData.Length; i++) //Set 0xCC for extended data length
            {
                featureData[i] = 0xCC;
            }

            // Byte 0 is the report ID and byte 1 the command. The remaining 62 bytes keep the 0xCC
            // filler.
            featureData[0] = 0x01;
            featureData[1] = 0xB1;

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(10);
            FeatureBuffer[0] = 0x01;                                     //For Report ID
            ret &= HID_Basic.ReadDeviceInput(device, FeatureBuffer, (UInt16)FeatureBuffer.Length);
            Thread.Sleep(10);

            if (ret == 1)
            {
                // A reply counts only with report ID 0x01, status 0x5A, a model byte that is not
                // filler, and filler in every byte from 3 to 63. A mismatched header leaves
                // Current_ModelIndex unchanged, while stray data after byte 2 sets it to 0.
                if (FeatureBuffer[0] == 0x01 && FeatureBuffer[1] == 0x5A && FeatureBuffer[2] != 0xCC)
                {
                    Current_ModelIndex = FeatureBuffer[2];
                    
                    for (int Index = 3; Index < FeatureBuffer.Length; Index++)
                    {
                        if (FeatureBuffer[Index] != 0xCC)
                        {
                            Current_ModelIndex = 0;
                        }
                    }
                }

                return Current_ModelIndex;
            }

            // A failed write or read always resets the index to 0.
            Current_ModelIndex = 0;
            return Current_ModelIndex;
        }

        /// <summary>
        /// Probes pid on a handle of its own and classifies it by which feature reads succeed. The
        /// 185-byte 0x52 read alone gives 0x7B10, the 185-byte and 162-byte reads together give
        /// 0x7B12, and a failed open or a failed first read gives 0. It does not touch the instance
        /// fields.
        /// </summary>
        public static int CheckSupportMethod(UInt16 pid) //Must Retain for Init
        {
            int ret = 1;
            int PerLedRet = 1;
            IntPtr device = IntPtr.Zero;

            device = HID_Basic.openMyDevice_Read(VID_7ZW0, pid, 0, 0, 1);
            if (device == IntPtr.Zero)
            {
                return 0;
            }

            byte[] FeatureData = new byte[MaxDataLength];
            FeatureData[0] = 0x52;                                   //For Report ID

            byte[] CheckData = new byte[162];                  //Check Data
            CheckData[0] = 0x52;                                 //For Report ID

            ret &= HID_Basic.GetFeature(device, FeatureData, MaxDataLength);
            PerLedRet &= HID_Basic.GetFeature(device, CheckData, 162); 

            if (ret == 1 && PerLedRet == 0)
            {
                return 0x7B10;
            }
            else if (ret == 1 && PerLedRet == 1)
            {
                return 0x7B12;
            }
            return 0;
        }

        /// <summary>
        /// Only a successful close stops the reconnect timer and clears the handle. On failure both
        /// stay as they were, so the timer keeps running its checks.
        /// </summary>
        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                Timer_ReConnect_Stop();
                device = IntPtr.Zero;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends command 0xB0 and splits reply byte 2 into nibbles; for example, 0x1A gives high 1
        /// and low 10. The outputs are assigned before the result is checked, so on failure they
        /// hold whatever the buffer contains; check the return value first.
        /// </summary>
        public bool Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];

            byte[] FeatureBuffer = new byte[OLEDDataLength];
            for (int i = 0; i < featureData.Length; i++) //Set 0xCC for extended data length
            {
                featureData[i] = 0xCC;
            }

            featureData[0] = 0x01;
            featureData[1] = 0xB0;

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(10);
            ret &= HID_Basic.ReadDeviceInput(device, FeatureBuffer, (UInt16)FeatureBuffer.Length);
            highVersion = (byte)(FeatureBuffer[2] >> 4); //high
            lowVersion = (byte)(FeatureBuffer[2] & 0x0F); //low


            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Works like Get_FwVersion_APROM, but uses command 0xB6 and a 1 ms pause instead of 10 ms.
        /// </summary>
        public bool Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];

            byte[] FeatureBuffer = new byte[OLEDDataLength];
            for (int i = 0; i < featureData.Length; i++) //Set 0xCC for extended data length
            {
                featureData[i] = 0xCC;
            }

            featureData[0] = 0x01;
            featureData[1] = 0xB6;

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, FeatureBuffer, (UInt16)FeatureBuffer.Length);
            highVersion = (byte)(FeatureBuffer[2] >> 4); //high
            lowVersion = (byte)(FeatureBuffer[2] & 0x0F); //low


            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends command 0xB4 and returns reply bytes 8 and 9 as the high and low checksum bytes.
        /// Like the version readers, it assigns them before the success check.
        /// </summary>
        public bool Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];

            byte[] FeatureBuffer = new byte[OLEDDataLength];
            for (int i = 0; i < featureData.Length; i++) //Set 0xCC for extended data length                                                         
            {
                featureData[i] = 0xCC;
            }

            featureData[0] = 0x01;
            featureData[1] = 0xB4;

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, FeatureBuffer, (UInt16)FeatureBuffer.Length);


            highCheckSum = FeatureBuffer[8]; //high
            lowCheckSum = FeatureBuffer[9]; //low

            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses command 0xB8, with the same reply layout and 1 ms pause as Get_FwCheckSum_APROM.
        /// </summary>
        public bool Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];

            byte[] FeatureBuffer = new byte[OLEDDataLength];
            for (int i = 0; i < featureData.Length; i++) //Set 0xCC for extended data length
            {
                featureData[i] = 0xCC;
            }

            featureData[0] = 0x01;
            featureData[1] = 0xB8;

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, FeatureBuffer, (UInt16)FeatureBuffer.Length);
            highCheckSum = FeatureBuffer[8]; //high
            lowCheckSum = FeatureBuffer[9]; //low

            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends command 0xD0 as a filler-padded 64-byte output report and neither waits for nor
        /// reads a reply. A true result means only that the write succeeded.
        /// </summary>
        public bool Set_ResetMCU()
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];

            for (int i = 0; i < featureData.Length; i++) //Set 0xCC for extended data length                                                          
            {
                featureData[i] = 0xCC;
            }

            featureData[0] = 0x01;
            featureData[1] = 0xD0;

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);

            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Reads the 64-byte feature report 0xD0 and copies all 64 bytes into data, which must
        /// already hold at least 64 elements. The copy happens even when the read fails.
        /// </summary>
        public bool GetAll_HWMonitor(ref byte[] data)
        {
            byte[] FeatureBuffer = new byte[OLEDDataLength];
            int ret = 1;
            FeatureBuffer[0] = 0xD0;         // Get OLED HW monitor feature offset
            ret &= HID_Basic.GetFeature(device, FeatureBuffer, (UInt16)FeatureBuffer.Length);

            for (int i = 0; i < OLEDDataLength; i++)
            {
                data[i] = FeatureBuffer[i];
            }
            return ret == 1 ? true : false;
        }
        #endregion

        #region MsiHidSetFeatureMsg
        /***************** Device ******************/
        public bool Set_Buzzer(byte type, int Frequency = 650)
        {
            // Sends command 0xC2 with the beep count in byte 7 and the frequency as a
            // little-endian 16-bit value in bytes 8 and 9; the default 650 (0x028A) goes out as
            // 0x8A, then 0x02. Unused bytes stay 0 rather than 0xCC, and only the low 16 bits of
            // Frequency are sent.
            int ret = 1;

            byte[] featureData = new byte[OLEDDataLength];
            byte[] FeatureBuffer = new byte[OLEDDataLength];

            featureData[0] = 0x01;
            featureData[1] = 0xC2;

            featureData[7] = type; //0: Disable,  other values are beep times

            featureData[8] = (byte)(Frequency & 0xFF);
            featureData[9] = (byte)((Frequency >> 8) & 0xFF);

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(1);
            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends command 0xBB with byte 6 set to 1 for on and 0 for off, leaving the other bytes 0.
        /// The reply is read and discarded, but a failed read still makes the method return false.
        /// </summary>
        public bool Set_LEDGlobal(bool OnOff)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];
            byte[] BufferData = new byte[OLEDDataLength];
            featureData[0] = 0x01;
            featureData[1] = 0xBB;

            if (OnOff)
            {
                featureData[6] = 0x01;
            }
            else
            {
                featureData[6] = 0x00;
            }
            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, BufferData, (UInt16)BufferData.Length);
            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends command 0xBA. The reply is accepted only if byte 0 is 0x01, byte 1 is 0x5A, byte 6
        /// is 0 or 1, and every other byte is 0xCC filler. OnOff changes only for an accepted
        /// reply, so on false it keeps the caller's value.
        /// </summary>
        public bool Get_LEDGlobal(ref bool OnOff)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];
            byte[] FeatureBuffer = new byte[OLEDDataLength];

            for (int i = 0; i < featureData.Length; i++) //Set 0xCC for extended data length
            {
                featureData[i] = 0xCC;
            }

            featureData[0] = 0x01;
            featureData[1] = 0xBA;

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, FeatureBuffer, (UInt16)FeatureBuffer.Length);

            for (int i = 0; i < FeatureBuffer.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        if (FeatureBuffer[i] != 0x01) ret = 0;
                        break;
                    case 1:
                        if (FeatureBuffer[i] != 0x5A) ret = 0;
                        break;
                    case 6:
                        if (FeatureBuffer[i] != 0x00 && FeatureBuffer[i] != 0x01) ret = 0;
                        break;
                    default:
                        if (FeatureBuffer[i] != 0xCC) ret = 0;
                        break;
                }
            }

            if (ret == 1)
            {
                if (FeatureBuffer[6] == 0x01)
                {
                    OnOff = true;
                }
                else
                {
                    OnOff = false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends report 0xFA with 0xA0 in byte 1 and 0x01, 0xF2 in bytes 9 and 10. The reply must
        /// echo those bytes, carry 0xCD in byte 2, 0 or 1 in byte 11, zeros in bytes 23 to 29 and
        /// 0xCC everywhere else. Only then does byte 11 become OnOff.
        /// </summary>
        public bool Get_LEDPE0(ref bool OnOff)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];
            byte[] FeatureBuffer = new byte[OLEDDataLength];

            for (int i = 0; i < featureData.Length; i++) //Set 0xCC for extended data length
            {
                featureData[i] = 0xCC;
            }

            featureData[0] = 0xFA;
            featureData[1] = 0xA0;
            featureData[9] = 0x01;
            featureData[10] = 0xF2;
            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(1);
            ret &= HID_Basic.ReadDeviceInput(device, FeatureBuffer, (UInt16)FeatureBuffer.Length);

            for (int i = 0; i < FeatureBuffer.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        if (FeatureBuffer[i] != 0xFA) ret = 0;
                        break;
                    case 1:
                        if (FeatureBuffer[i] != 0xA0) ret = 0;
                        break;
                    case 2:
                        if (FeatureBuffer[i] != 0xCD) ret = 0;
                        break;
                    case 9:
                        if (FeatureBuffer[i] != 0x01) ret = 0;
                        break;
                    case 10:
                        if (FeatureBuffer[i] != 0xF2) ret = 0;
                        break;
                    case 11:
                        if (FeatureBuffer[i] != 0x01 && FeatureBuffer[i] != 0x00) ret = 0;
                        break;
                    case 23:
                    case 24:
                    case 25:
                    case 26:
                    case 27:
                    case 28:
                    case 29:
                        if (FeatureBuffer[i] != 0x00) ret = 0;
                        break;
                    default:
                        if (FeatureBuffer[i] != 0xCC) ret = 0;
                        break;
                }
            }

            if (ret == 1)
            {
                if (FeatureBuffer[11] == 0x01)
                {
                    OnOff = true;
                }
                else
                {
                    OnOff = false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region MsiHidGetFeatureMsg
        /// <summary>
        /// Overwrites the whole working copy, including any unsent edits, with the template. It
        /// then marks the copy to be saved and sends it through Set_AllBoard.
        /// </summary>
        public bool Set_ReturnToDefault()
        {
            Array.Copy(DefaultFeatureData, 0, FeatureData, 0, MaxDataLength);
            FeatureData[184] = 0x01; //Save to Flash
            return Set_AllBoard(FeatureData);
        }
        #endregion
        #region MsiMysticLight
        /// <summary>
        /// Writes an LED count into FeatureData only; StripeType follows Enum_CycleNum and other
        /// values are ignored. In the 11-byte JRAINBOW and JCORSAIR blocks the count is the last
        /// byte, offset+10 (31+10=41). In the JPIPE blocks it is offset+9 (11+9=20). Set_AllBoard
        /// may clamp these counts when the report is sent.
        /// </summary>
        public void Set_CycleNum(byte StripeType, byte CycleNum)
        {
            switch (StripeType)
            {
                case 0://Rainbow1
                    FeatureData[33 + 8] = CycleNum;
                    break;
                case 1://Rainbow2
                    FeatureData[44 + 8] = CycleNum;
                    break;
                case 2://Corsair Stripe
                    FeatureData[55 + 8] = CycleNum;
                    break;
                case 3://JPIPE1
                    FeatureData[12 + 8] = CycleNum;
                    break;
                case 4://JPIPE2
                    FeatureData[22 + 8] = CycleNum;
                    break;
            }
        }
        /// <summary>
        /// Makes the same writes as Set_CycleNum, keyed by block offset (11, 21, 31, 42, 53)
        /// instead of Enum_CycleNum. Any other area, including JRGB1 and the onboard blocks, is
        /// ignored.
        /// </summary>
        public void Set_CycleNum_ByLEDArea(int LEDArea, byte CycleNum)
        {
            switch (LEDArea)
            {
                case 11:
                    FeatureData[12 + 8] = CycleNum;
                    break;
                case 21:
                    FeatureData[22 + 8] = CycleNum;
                    break;
                case 31:
                    FeatureData[33 + 8] = CycleNum;
                    break;
                case 42:
                    FeatureData[44 + 8] = CycleNum;
                    break;
                case 53:
                    FeatureData[55 + 8] = CycleNum;
                    break;
            }
        }

        /// <summary>
        /// Edits the JCORSAIR device fields. FeatureData[61] keeps its bit 7 (colour selection) and
        /// takes FanType from bit 1 up and StripeOrFan in bit 0. FeatureData[62] takes the device
        /// quantity shifted left by two, and bit 0 of FeatureData[72] takes the LL120 flag.
        /// Example: Fan (1), HD (1), 5 devices and 0 over a byte 61 of 0x82 give 0x83 and 0x14, and
        /// clear bit 0 of byte 72.
        /// </summary>
        public void Set_DeviceSetting(byte StripeOrFan, byte FanType, byte CorsairDeviceQuantity, byte LL120OuterIndividual)
        {
            byte byteTemp = 0;

            byte StripeOrFan_Value = StripeOrFan;
            byte FanType_Value = FanType;
            byte CorsairDeviceQuantity_Value = CorsairDeviceQuantity;
            // Shifted left by two, the quantity has six bits, so 63 is the largest that fits in
            // the byte.
            if (CorsairDeviceQuantity_Value >= 0x40) CorsairDeviceQuantity_Value= 0x3F; //0x3F is Maximum
            byte LL120OuterIndividual_Value = LL120OuterIndividual;

            byteTemp = (byte)((FeatureData[55 + 6] & 0x80) | FanType_Value << 1 | StripeOrFan_Value);
            FeatureData[55 + 6] = byteTemp;
            FeatureData[55 + 7] = (byte)(CorsairDeviceQuantity_Value << 2);
            // With the default one-bit length, a value of 2 or more writes only its bit 0, so 2
            // clears the flag and 3 sets it.
            SetBitValue(ref FeatureData[65 + 7], 0, LL120OuterIndividual_Value);
        }

        /// <summary>
        /// Edits only the OnboardLED block. Bit 0 of FeatureData[82] is onboard sync, and bits 1 to
        /// 5 are the JRAINBOW1, JRAINBOW2, JCORSAIR, JPIPE1 and JPIPE2 combine flags. CombineJRGB
        /// is bit 7 of FeatureData[78], the byte that also holds the onboard speed and brightness.
        /// The default 0xBF in byte 82 has all six of these bits set.
        /// </summary>
        public void Set_BoardSyncSetting(bool OnboardSync, bool CombineJRGB, bool CombineJPIPE1, bool CombineJPIPE2, bool CombineJRAINBOW1, bool CombineJRAINBOW2, bool CombineJCORSAIR)
        {
            byte OnboardSync_Value = (byte)(OnboardSync == true ? 1 : 0);
            byte CombineJRGB_Value = (byte)(CombineJRGB == true ? 1 : 0); //all together
            byte CombineJPIPE1_Value = (byte)(CombineJPIPE1 == true ? 1 : 0);
            byte CombineJPIPE2_Value = (byte)(CombineJPIPE2 == true ? 1 : 0);
            byte CombineJRAINBOW1_Value = (byte)(CombineJRAINBOW1 == true ? 1 : 0);
            byte CombineJRAINBOW2_Value = (byte)(CombineJRAINBOW2 == true ? 1 : 0);
            byte CombineJCORSAIR_Value = (byte)(CombineJCORSAIR == true ? 1 : 0);
            SetBitValue(ref FeatureData[65 + 17], 0, OnboardSync_Value);
            SetBitValue(ref FeatureData[61 + 17], 7, CombineJRGB_Value);
            SetBitValue(ref FeatureData[65 + 17], 4, CombineJPIPE1_Value);
            SetBitValue(ref FeatureData[65 + 17], 5, CombineJPIPE2_Value);
            SetBitValue(ref FeatureData[65 + 17], 1, CombineJRAINBOW1_Value);
            SetBitValue(ref FeatureData[65 + 17], 2, CombineJRAINBOW2_Value);
            SetBitValue(ref FeatureData[65 + 17], 3, CombineJCORSAIR_Value);
        }

        /// <summary>
        /// LEDArea must be a block start from Enum_LEDArea or its 4459 and B931 aliases; it is not
        /// range-checked here. Out-of-range settings are clamped: a mode at or above End becomes
        /// Disable, speed above 2 becomes 2, brightness above 10 becomes 10, and colour selection
        /// above 1 becomes 1.
        /// </summary>
        public void Set_StyleSetting(byte LEDArea, byte LightingMode, byte Speed, byte Brightness, byte ColorSelection)
        {
            byte byteTemp = 0;

            byte LEDArea_Value = LEDArea;
            byte LightingMode_Value = LightingMode;
            byte Speed_Value = Speed;
            byte Brightness_Value = Brightness;
            byte ColorSelection_Value = ColorSelection;

            if (LightingMode_Value >= (byte)Enum_LightingMode.End) LightingMode_Value = (byte)Enum_LightingMode.Disable;
            if (Speed_Value > (byte)Enum_Speed.High) Speed_Value = (byte)Enum_Speed.High;
            if (Brightness_Value > (byte)Enum_Brightness.Level_100) Brightness_Value = (byte)Enum_Brightness.Level_100;
            if (ColorSelection_Value > (byte)Enum_ColorSelection.UserDefined) ColorSelection_Value = (byte)Enum_ColorSelection.UserDefined;

            FeatureData[LEDArea_Value]=LightingMode_Value;
            // Bit 7 of offset+4 is kept; in the OnboardLED block that bit is the CombineJRGB flag.
            // Example: brightness 10 and speed 1 give (10 << 2) | 1 = 0x29, or 0xA9 when bit 7 was
            // already set.
            byteTemp = (byte)((FeatureData[LEDArea_Value + 4] & 0x80) | Brightness_Value << 2 | Speed_Value);
            FeatureData[LEDArea_Value + 4] = byteTemp;
            // Only bit 7 of offset+8 changes, because the lower bits of that byte hold other
            // settings in some blocks, such as the JCORSAIR fan fields and the OnboardLED sync
            // flags.
            SetBitValue(ref FeatureData[LEDArea_Value + 8], 7, ColorSelection_Value);
        }

        /// <summary>
        /// Writes the two RGB triples around the speed and brightness byte: colour 1 into offset+1
        /// to +3 and colour 2 into offset+5 to +7. An area above 174, the last block start, is
        /// lowered to 174, so the writes end at index 181 of the 185-byte array.
        /// </summary>
        public void Set_ColorSetting(byte LEDArea, byte Color1_R, byte Color1_G, byte Color1_B, byte Color2_R, byte Color2_G, byte Color2_B)
        {
            byte LEDArea_Value = LEDArea;
            byte Color1_R_Value = Color1_R;
            byte Color1_G_Value = Color1_G;
            byte Color1_B_Value = Color1_B;
            byte Color2_R_Value = Color2_R;
            byte Color2_G_Value = Color2_G;
            byte Color2_B_Value = Color2_B;

            if (LEDArea_Value > (byte)Enum_LEDArea.OnBoardLED10) LEDArea_Value = (byte)Enum_LEDArea.OnBoardLED10;
            if (Color1_R_Value > 255) Color1_R_Value = 255;
            if (Color1_G_Value > 255) Color1_G_Value = 255;
            if (Color1_B_Value > 255) Color1_B_Value = 255;
            if (Color2_R_Value > 255) Color2_R_Value = 255;
            if (Color2_G_Value > 255) Color2_G_Value = 255;
            if (Color2_B_Value > 255) Color2_B_Value = 255;


            FeatureData[LEDArea_Value + 1]= Color1_R_Value;
            FeatureData[LEDArea_Value + 2] = Color1_G_Value;
            FeatureData[LEDArea_Value + 3] = Color1_B_Value;
            FeatureData[LEDArea_Value + 5] = Color2_R_Value;
            FeatureData[LEDArea_Value + 6] = Color2_G_Value;
            FeatureData[LEDArea_Value + 7] = Color2_B_Value;
        }

        /// <summary>
        /// Sets the save flag in the last byte (index 184) and sends the whole working copy through
        /// Set_AllBoard, which may first correct the LED counts in FeatureData itself.
        /// </summary>
        public bool Set_SendLedSetting(bool Save)
        {
            if (Save == true)
            {
                FeatureData[MaxDataLength - 1] = 0x01; //Save to Flash
            }
            else
            {
                FeatureData[MaxDataLength - 1] = 0x00; //Not Save to Flash
            }

            return Set_AllBoard(FeatureData);
        }

        /// <summary>
        /// Reads the JCORSAIR device fields and the three LED counts from the cached FeatureData,
        /// not from the device; call Get_CurrentLedSetting first to get the device's values. The
        /// masks mirror Set_DeviceSetting: 14 selects bits 1 to 3 and 252 selects bits 2 to 7.
        /// </summary>
        public void Get_DeviceSetting(ref byte StripeOrFan, ref byte FanType, ref byte CorsairDeviceQuantity, ref byte LL120OuterIndividual, ref byte LEDNum_JRAINBOW1, ref byte LEDNum_JRAINBOW2, ref byte LEDNum_JCORSAIR)
        {
            StripeOrFan = (byte)(FeatureData[55 + 6] & 0x01);
            FanType = (byte)((FeatureData[55 + 6] & 14) >> 1);
            CorsairDeviceQuantity = (byte)((FeatureData[55 + 7] & 252) >> 2);
            LL120OuterIndividual = (byte)(FeatureData[65 + 7] & 0x01);
            LEDNum_JRAINBOW1 = (byte)(FeatureData[33 + 8]);
            LEDNum_JRAINBOW2 = (byte)(FeatureData[44 + 8]);
            LEDNum_JCORSAIR = (byte)(FeatureData[55 + 8]);
        }

        /// <summary>
        /// Decodes from the cached FeatureData the same bits that Set_BoardSyncSetting writes.
        /// </summary>
        public void Get_BoardSyncSetting(ref bool OnboardSync, ref bool CombineJRGB, ref bool CombineJPIPE1, ref bool CombineJPIPE2, ref bool CombineJRAINBOW1, ref bool CombineJRAINBOW2, ref bool CombineJCORSAIR)
        {
            OnboardSync = ((FeatureData[65 + 17] & 0x01) == 1) ? true : false;
            CombineJRGB = ((FeatureData[61 + 17] & (0x80)) >> 7) == 1 ? true : false;
            CombineJPIPE1 = ((FeatureData[65 + 17] >> 4) & 0x01) == 1 ? true : false;
            CombineJPIPE2 = ((FeatureData[65 + 17] >> 5) & 0x01) == 1 ? true : false;
            CombineJRAINBOW1 = ((FeatureData[65 + 17] >> 1) & 0x01) == 1 ? true : false;
            CombineJRAINBOW2 = ((FeatureData[65 + 17] >> 2) & 0x01) == 1 ? true : false;
            CombineJCORSAIR = ((FeatureData[65 + 17] >> 3) & 0x01) == 1 ? true : false;
        }

        /// <summary>
        /// Reverses Set_StyleSetting on the cached array. Masking with 0x1F after the two-bit shift
        /// drops bit 7, so 0xA9 decodes to speed 1 and brightness 10.
        /// </summary>
        public void Get_StyleSetting(byte LEDArea, ref byte LightingMode, ref byte Speed, ref byte Brightness, ref byte ColorSelection)
        {
            LightingMode = FeatureData[LEDArea];
            Speed = (byte)(FeatureData[LEDArea + 4] & 0x03);
            Brightness = (byte)((FeatureData[LEDArea + 4] >> 2) & 0x1F);
            ColorSelection = (byte)((FeatureData[LEDArea + 8] & 0x80) >> 7);
        }

        /// <summary>
        /// Reads back the six colour bytes that Set_ColorSetting writes, from the cached array.
        /// </summary>
        public void Get_ColorSetting(byte LEDArea, ref byte Color1_R, ref byte Color1_G, ref byte Color1_B, ref byte Color2_R, ref byte Color2_G, ref byte Color2_B)
        {
            Color1_R = (byte)FeatureData[LEDArea + 1];
            Color1_G = (byte)FeatureData[LEDArea + 2];
            Color1_B = (byte)FeatureData[LEDArea + 3];
            Color2_R = (byte)FeatureData[LEDArea + 5];
            Color2_G = (byte)FeatureData[LEDArea + 6];
            Color2_B = (byte)FeatureData[LEDArea + 7];
        }

        /// <summary>
        /// Refills the working copy with the device's 185-byte report, overwriting any unsent
        /// edits. Get_AllBoard and CheckSupportMethod put 0x52 in byte 0 before the same GetFeature
        /// call, and here that byte comes from FeatureData itself.
        /// </summary>
        public bool Get_CurrentLedSetting()
        {
            int ret = HID_Basic.GetFeature(device, FeatureData, MaxDataLength);
            // The quantity is stored shifted left by two, so subtracting 4 lowers it by exactly
            // one device: a raw 0x18 (6) becomes 0x14 (5).
            FeatureData[55 + 7] -= 4; //由于MCFG1會被强制加4，所以此處須先搞回來，不然會因為+4導致顏色數據來源錯誤
            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends any 185-byte 0x52 report, but first clamps the LED counts in the caller's own
        /// array. JRAINBOW1 above 200 and JRAINBOW2 above 240 fall back to 100. When (JCORSAIR
        /// quantity + 1) × JCORSAIR count exceeds 240, the pair becomes 5 devices of 12 LEDs (6 ×
        /// 12 = 72). Example: quantity 19 with count 13 gives 260 and is reset, while count 12
        /// gives exactly 240 and is kept.
        /// </summary>
        public bool Set_AllBoard(byte[] data) //Must Retain for Set LED Setting 
        {
            if (data[33 + 8] > 200) //防呆 JRAINBOW1
            {
                data[33 + 8] = 100;
            }

            if (data[44 + 8] > 240) //防呆 JRAINBOW2
            {
                data[44 + 8] = 100;
            }

            byte JCORSAIR = (byte)((data[55 + 7] & 252) >> 2);
            if (((JCORSAIR + 1) * data[55 + 8] > 240))
            {
                JCORSAIR = 5;
                data[55 + 7] = (byte)(JCORSAIR << 2);
                data[55 + 8] = 12;
            }

            if (data.Length < MaxDataLength) //data傳進來有問題
            {
                return false;
            }

            if (data[0] != 0x52 || data.Length < MaxDataLength) //傳遞錯誤
            {
                return false;
            }

            if (HID_Basic.SetFeature(device, data, MaxDataLength) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fills a buffer supplied by the caller instead of FeatureData. The buffer must hold at
        /// least 185 bytes with 0x52 in byte 0, and no count correction is applied to the result.
        /// </summary>
        public bool Get_AllBoard(byte[] data)//Must Retain for Read All IT
        {
            if (data.Length < MaxDataLength) //data傳進來有問題
            {
                return false;
            }

            if (data[0] != 0x52 || data.Length < MaxDataLength) //傳遞錯誤
            {
                return false;
            }

            if (HID_Basic.GetFeature(device, data, MaxDataLength) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region Set_B931_Only
        /// <summary>
        /// Sends command 0xC0 with the main, left and right levels in bytes 3, 4 and 5, each capped
        /// at 100. Nothing is read back.
        /// </summary>
        public bool Set_Volume(byte main, byte left, byte right)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];
            for (int i = 0; i < featureData.Length; i++) //Set 0xCC for extended data length
            {
                featureData[i] = 0xCC;
            }

            byte main_Value = main;
            byte left_Value = left;
            byte right_Value = right;

            if (main_Value > 100) main_Value = 100;
            if (left_Value > 100) left_Value = 100;
            if (right_Value > 100) right_Value = 100;

            featureData[0] = 0x01;
            featureData[1] = 0xC0;

            featureData[3] = main_Value;
            featureData[4] = left_Value;
            featureData[5] = right_Value;

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);

            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes bit 0 of byte offset+8 in each B931 area block (31, 53, 42, 11, 21) and bit 0 of
        /// FeatureData[83] for board sync. FeatureData[61] is also the byte whose bit 0
        /// Set_DeviceSetting uses for StripeOrFan, so the two methods share that bit.
        /// </summary>
        public void Set_DirectionSetting_B931Only(bool BoardSync, bool JRAINBOW1, bool JRAINBOW2, bool JRAINBOW3, bool JRAINBOW4, bool JRAINBOW5)
        {
            byte BoardSync_Value = (byte)(BoardSync == true ? 1 : 0);
            byte JRAINBOW1_Value = (byte)(JRAINBOW1 == true ? 1 : 0);
            byte JRAINBOW2_Value = (byte)(JRAINBOW2 == true ? 1 : 0);
            byte JRAINBOW3_Value = (byte)(JRAINBOW3 == true ? 1 : 0);
            byte JRAINBOW4_Value = (byte)(JRAINBOW4 == true ? 1 : 0);
            byte JRAINBOW5_Value = (byte)(JRAINBOW5 == true ? 1 : 0);

            SetBitValue(ref FeatureData[65 + 18], 0, BoardSync_Value);
            SetBitValue(ref FeatureData[21 + 18], 0, JRAINBOW1_Value);
            SetBitValue(ref FeatureData[43 + 18], 0, JRAINBOW2_Value);
            SetBitValue(ref FeatureData[32 + 18], 0, JRAINBOW3_Value);
            SetBitValue(ref FeatureData[1 + 18], 0, JRAINBOW4_Value);
            SetBitValue(ref FeatureData[11 + 18], 0, JRAINBOW5_Value);
        }
        #endregion

        #region MsiHidSetOLEDFeatureMsg
        #region Customize HW monitor sentence
        /// <summary>
        /// Sends report 0xD0 with sub-command 0x90 and the ASCII text from byte 2. Messages over 60
        /// characters are refused, so bytes 62 and 63 always stay 0 and shorter text is followed by
        /// zeros to the end.
        /// </summary>
        public bool Set_OLED_CPU_Message(string Message)  //Label CPU
        {
            if (Message.Length > OLEDDataLength - 4)
            {
                return false;
            }

            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x90;
            byte[] messageFeatureData = Encoding.ASCII.GetBytes(Message);
            Array.Copy(messageFeatureData, 0, featureData, 2, Message.Length);
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same layout as Set_OLED_CPU_Message, with sub-command 0x91.
        /// </summary>
        public bool Set_OLED_Memory_Message(string Message)  //Label Mem
        {
            if (Message.Length > OLEDDataLength - 4)
            {
                return false;
            }

            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x91;
            byte[] messageFeatureData = Encoding.ASCII.GetBytes(Message);
            Array.Copy(messageFeatureData, 0, featureData, 2, Message.Length);
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same layout as Set_OLED_CPU_Message, with sub-command 0x92.
        /// </summary>
        public bool Set_OLED_VGA_Message(string Message)  //Label VGA
        {
            if (Message.Length > OLEDDataLength - 4)
            {
                return false;
            }

            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x92;
            byte[] messageFeatureData = Encoding.ASCII.GetBytes(Message);
            Array.Copy(messageFeatureData, 0, featureData, 2, Message.Length);
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same layout as Set_OLED_CPU_Message, with sub-command 0x93.
        /// </summary>
        public bool Set_OLED_USER_Message(string Message)  // USER_DEFINE
        {
            if (Message.Length > OLEDDataLength - 4)
            {
                return false;
            }

            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x93;
            byte[] messageFeatureData = Encoding.ASCII.GetBytes(Message);
            Array.Copy(messageFeatureData, 0, featureData, 2, Message.Length);
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Sends sub-command 0x72 with every other byte zero. Set_OLED_ShowUserMessage is identical
        /// apart from sub-command 0x74.
        /// </summary>
        public bool Set_OLED_ShowSystemMessage()   //Message
        {
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x72;
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Set_OLED_ShowUserMessage()   //Message
        {
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x74;
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends sub-command 0x71 with one flag byte per monitor slot. showArea needs at least 34
        /// entries (the 4459 Enum_Maximum), but flags are laid out by the 7C70 slots, and only when
        /// PID is PID_7ZW0. For any other PID the report goes out with every flag 0.
        /// </summary>
        public bool Set_OLED_ShowHWMonitor(bool[] showArea)
        {
            if (showArea.Length < (int)Enum_OLED_HWMonitorOffset_4459.Enum_Maximum)
            {
                return false;
            }

            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x71;
            if (PID == PID_7ZW0)
            {
                foreach (Enum_OLED_HWMonitorOffset_7C70 Offset in Enum.GetValues(typeof(Enum_OLED_HWMonitorOffset_7C70)))
                {
                    // Slots at or past showArea.Length are skipped, so with 34 entries slots 34 to
                    // 38 stay 0. Slot k lands in byte k+2; for example, Weather (31) goes to byte
                    // 33.
                    if (Offset != Enum_OLED_HWMonitorOffset_7C70.Enum_Maximum && (byte)Offset < showArea.Length)
                    {
                        if (showArea[(byte)Offset] == true)
                        {
                            featureData[(byte)Offset + 2] = 0x01;
                        }
                    }
                }
            }      
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends sub-command 0x73 with the selection, capped at 16, in byte 2 and the ASCII message
        /// from byte 3. The 60-character limit keeps the text within bytes 3 to 62, so byte 63
        /// stays zero.
        /// </summary>
        public bool Set_OLED_ShowGAMEBOOT(byte Selection, string Message)    //Message : Max Length = 60
        {
            if (Message.Length > OLEDDataLength - 4)
            {
                return false;
            }

            byte Selection_Value = Selection;
            if (Selection > 16) Selection_Value = 16;

            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x73;
            featureData[2] = Selection_Value;
            byte[] messageFeatureData = Encoding.ASCII.GetBytes(Message);
            Array.Copy(messageFeatureData, 0, featureData, 3, Message.Length);
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends sub-command 0x70. The profile number goes into byte 2 only when PID is 0x7C70; for
        /// other products that byte stays 0.
        /// </summary>
        public bool Set_OLED_ShowProfile(byte Profile_No = 13)
        {
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x70;
            if (PID == 0x7C70)
            {
                featureData[2] = Profile_No;
            }
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends sub-command 0x77 with 0xFF in byte 2 and zeros elsewhere.
        /// </summary>
        public bool Set_OLED_ShowDEMOMode()
        {
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x77;
            featureData[2] = 0xFF;
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends sub-command 0x7F with no payload.
        /// </summary>
        public bool Set_OLED_ShowDisable()
        {
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x7F;
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends sub-command 0xFA with no payload; nothing is read back.
        /// </summary>
        public bool Set_OLED_StartISPProcess()
        {
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0xFA;

            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region MsiHidGetOLEDFeatureMsg
        /// <summary>
        /// Sends sub-command 0xF0, waits 10 ms and reads the reply into the same buffer, so byte 2
        /// holds the reply's version byte after a successful read. The version is assigned before
        /// the success check.
        /// </summary>
        public bool Get_OLED_FwVersion(ref byte version)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];

            featureData[0] = 0xD0;
            featureData[1] = 0xF0;

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            Thread.Sleep(10);
            ret &= HID_Basic.ReadDeviceInput(device, featureData, (UInt16)featureData.Length);
            version = featureData[2];

            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends sub-command 0xC2 and reads without a pause. The reply carries the checksum
        /// little-endian, low byte at index 2 and high byte at index 3. Set_OLED_UploadGIF compares
        /// these bytes with the low 16 bits of its own byte sum.
        /// </summary>
        public bool Get_OLED_GIFChecksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0xC2;
            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);

            byte[] FeatureBuffer = new byte[OLEDDataLength];
            FeatureBuffer[0] = 0x0;
            ret &= HID_Basic.ReadDeviceInput(device, FeatureBuffer, (UInt16)FeatureBuffer.Length);
            highCheckSum = FeatureBuffer[3];
            lowCheckSum = FeatureBuffer[2];

            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends sub-command 0xF1 and reads back into the request buffer, with the same byte order
        /// as Get_OLED_GIFChecksum.
        /// </summary>
        public bool Get_OLED_M481Checksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int ret = 1;
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0xF1;
            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);

            ret &= HID_Basic.ReadDeviceInput(device, featureData, (UInt16)featureData.Length);
            highCheckSum = featureData[3];
            lowCheckSum = featureData[2];

            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uploads a file to the OLED in stages. First a 0xC0 report carries the 32-bit
        /// little-endian length, then a pause scaled to the size, then 0xC1 reports of 60 data
        /// bytes each, and finally a checksum comparison. An open or read exception, a file too
        /// large for the bank, a short read, a failed write or a checksum mismatch all return
        /// false.
        /// </summary>
        public bool Set_OLED_UploadGIF(string fileName)
        {
            int ret = 1;

            //Get File length
            int FileLength = 0;
            int CheckSum = 0;
            // The file must be strictly smaller than this bank: 1,048,576 bytes when PID is 0x7C70
            // and 131,072 bytes otherwise.
            int BankSize = (PID == 0x7C70 ? 1024 : 128) * 1024;
            byte[] DataBuffer = new byte[BankSize];
            FileStream fileStream;
            BinaryReader binaryFile;

            try
            {
                fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                binaryFile = new BinaryReader(fileStream);
                FileLength = Convert.ToInt32(fileStream.Length);
                if (FileLength >= BankSize)
                {
                    return false;
                }
                DataBuffer = binaryFile.ReadBytes(Convert.ToInt32(fileStream.Length));
                for (int i = 0; i < DataBuffer.Length; i++)
                {
                    // The checksum is a plain int sum of all bytes, and only its low 16 bits are
                    // compared later. Three bytes of 0xFF sum to 765, which is 0x02FD.
                    CheckSum += DataBuffer[i];
                }
                binaryFile.Close(); //关闭文件流
                fileStream.Close(); //关闭数据流
            }
            catch
            {
                return false;
            }

            // ReadBytes returns fewer bytes than asked only when the stream ends early, so a short
            // read is rejected here.
            if (DataBuffer.Length != FileLength)
            {
                return false;
            }

            //Set File length
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0xC0;
            // The length goes out little-endian: 10,000 bytes (0x2710) is sent as 0x10, 0x27,
            // 0x00, 0x00.
            featureData[2] = (byte)((FileLength) & 0xFF);
            featureData[3] = (byte)((FileLength >> 8) & 0xFF);
            featureData[4] = (byte)((FileLength >> 16) & 0xFF);
            featureData[5] = (byte)((FileLength >> 24) & 0xFF);

            ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
            if (ret != 1)
            {
                return false;
            }

            // For 10,000 bytes this is (2 + 3) × 100 = 500 ms, because integer division gives
            // 10000 / 4096 = 2.
            Thread.Sleep((FileLength / (4 * 1024) + 3) * 100); //Delay about 100 ms for each page to erase


            //Set File data
            int DataIndex = 0;

            // Each packet carries up to 60 bytes starting at offset 2, so 10,000 bytes take 166
            // full packets and one of 40. The packet is cleared each time, so a short last packet
            // is zero-padded.
            while (DataIndex < FileLength)
            {
                Array.Clear(featureData, 0, featureData.Length);
                int RemainingLength = FileLength - DataIndex;
                if (RemainingLength > OLEDDataLength - 4)
                {
                    RemainingLength = OLEDDataLength - 4;
                }

                featureData[0] = 0xD0;
                featureData[1] = 0xC1;
                Array.Copy(DataBuffer, DataIndex, featureData, 2, RemainingLength);
                DataIndex += RemainingLength;

                ret &= HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length);
                if (ret != 1)
                {
                    return false;
                }

                // At 12 ms per packet, a 10,000-byte upload spends about 167 × 12 ms, roughly 2 s,
                // in these pauses.
                Thread.Sleep(12);
            }


            //Check GIF weather file is fair.
            Thread.Sleep(100);
            byte highCheckSum = 0;
            byte lowCheckSum = 0;
            // The read's return value is not checked; only the two returned bytes are compared.
            Get_OLED_GIFChecksum(ref highCheckSum, ref lowCheckSum);

            // With the sum 765 (0x02FD), the device must report low byte 0xFD and high byte 0x02.
            if (lowCheckSum != (CheckSum & 0xFF)) return false;
            if (highCheckSum != ((CheckSum & 0xFF00) >> 8)) return false;

            return true;
        }
        #endregion

        #region MsiHidSetOLEDFeature  Global use this function
        /// <summary>
        /// Sends sub-command 0x8F with the 26 slots from CPUFAN (0) to Voltage_DDR (25), each as a
        /// 16-bit little-endian value in bytes 2k+2 and 2k+3; 1500 (0x05DC) goes out as 0xDC, 0x05.
        /// The length check requires the later slots, but they are not sent. Only the low 16 bits
        /// of each value survive, so -1 becomes 0xFF, 0xFF.
        /// </summary>
        public bool Set_OLED_SetAllHWMonitorData_4459(int[] showData)
        {
            if (showData.Length < (int)Enum_OLED_HWMonitorOffset_4459.Enum_Maximum)
            {
                return false;
            }
            ByteArray_OLED_HWMonitorData[0] = 0xD0;
            ByteArray_OLED_HWMonitorData[1] = 0x8F;
            ByteArray_OLED_HWMonitorData[2] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.CPUFAN]);
            ByteArray_OLED_HWMonitorData[3] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.CPUFAN]);
            ByteArray_OLED_HWMonitorData[4] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.PUMPFAN]);
            ByteArray_OLED_HWMonitorData[5] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.PUMPFAN]);
            ByteArray_OLED_HWMonitorData[6] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN1]);
            ByteArray_OLED_HWMonitorData[7] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN1]);
            ByteArray_OLED_HWMonitorData[8] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN2]);
            ByteArray_OLED_HWMonitorData[9] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN2]);
            ByteArray_OLED_HWMonitorData[10] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN3]);
            ByteArray_OLED_HWMonitorData[11] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN3]);
            ByteArray_OLED_HWMonitorData[12] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN4]);
            ByteArray_OLED_HWMonitorData[13] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN4]);
            ByteArray_OLED_HWMonitorData[14] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN5]);
            ByteArray_OLED_HWMonitorData[15] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN5]);
            ByteArray_OLED_HWMonitorData[16] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN6]);
            ByteArray_OLED_HWMonitorData[17] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN6]);
            ByteArray_OLED_HWMonitorData[18] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN7]);
            ByteArray_OLED_HWMonitorData[19] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN7]);
            ByteArray_OLED_HWMonitorData[20] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN8]);
            ByteArray_OLED_HWMonitorData[21] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYSFAN8]);
            ByteArray_OLED_HWMonitorData[22] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.W_FLOW1_FAN]);
            ByteArray_OLED_HWMonitorData[23] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.W_FLOW1_FAN]);
            ByteArray_OLED_HWMonitorData[24] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SMART_FAN_1]);
            ByteArray_OLED_HWMonitorData[25] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SMART_FAN_1]);
            ByteArray_OLED_HWMonitorData[26] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SMART_FAN_2]);
            ByteArray_OLED_HWMonitorData[27] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SMART_FAN_2]);
            ByteArray_OLED_HWMonitorData[28] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SMART_FAN_3]);
            ByteArray_OLED_HWMonitorData[29] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SMART_FAN_3]);
            ByteArray_OLED_HWMonitorData[30] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.CPU_1]);
            ByteArray_OLED_HWMonitorData[31] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.CPU_1]);
            ByteArray_OLED_HWMonitorData[32] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.CPU_2]);
            ByteArray_OLED_HWMonitorData[33] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.CPU_2]);
            ByteArray_OLED_HWMonitorData[34] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYS]);
            ByteArray_OLED_HWMonitorData[35] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.SYS]);
            ByteArray_OLED_HWMonitorData[36] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.MOS]);
            ByteArray_OLED_HWMonitorData[37] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.MOS]);
            ByteArray_OLED_HWMonitorData[38] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.PCH]);
            ByteArray_OLED_HWMonitorData[39] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.PCH]);
            ByteArray_OLED_HWMonitorData[40] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.PCIE_1]);
            ByteArray_OLED_HWMonitorData[41] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.PCIE_1]);
            ByteArray_OLED_HWMonitorData[42] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.PCIE_4]);
            ByteArray_OLED_HWMonitorData[43] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.PCIE_4]);
            ByteArray_OLED_HWMonitorData[44] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.M2]);
            ByteArray_OLED_HWMonitorData[45] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.M2]);
            ByteArray_OLED_HWMonitorData[46] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.Sensors1]);
            ByteArray_OLED_HWMonitorData[47] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.Sensors1]);
            ByteArray_OLED_HWMonitorData[48] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.Sensors2]);
            ByteArray_OLED_HWMonitorData[49] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.Sensors2]);
            ByteArray_OLED_HWMonitorData[50] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.Voltage_CPU]);
            ByteArray_OLED_HWMonitorData[51] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.Voltage_CPU]);
            ByteArray_OLED_HWMonitorData[52] = GetLowByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.Voltage_DDR]);
            ByteArray_OLED_HWMonitorData[53] = GetHighByte(showData[(byte)Enum_OLED_HWMonitorOffset_4459.Voltage_DDR]);

            if (HID_Basic.WriteDeviceOutput(device, ByteArray_OLED_HWMonitorData, (UInt16)ByteArray_OLED_HWMonitorData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Sends sub-command 0x83 with bytes 2 to 8 holding the two-digit year, month, day, day of
        /// week, hour, minute and second. The day of week comes from DayOfWeek, so Sunday is 0 and
        /// Saturday is 6.
        /// </summary>
        public bool Set_OLED_ClockAndWeather(DateTime time)
        {
            byte[] ClockData = new byte[OLEDDataLength];
            ClockData[0] = 0xD0;
            ClockData[1] = 0x83;
            ClockData[2] = Convert.ToByte(time.Year % 100);//年
            ClockData[3] = Convert.ToByte(time.Month);//月
            ClockData[4] = Convert.ToByte(time.Day);//日
            ClockData[5] = Convert.ToByte((int)time.DayOfWeek);//星期
            ClockData[6] = Convert.ToByte(time.Hour);//时
            ClockData[7] = Convert.ToByte(time.Minute);//分
            ClockData[8] = Convert.ToByte(time.Second);//秒

            if (HID_Basic.WriteDeviceOutput(device, ClockData, (UInt16)ClockData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends sub-command 0x84 with speed, temperature and voltage as 16-bit little-endian pairs
        /// in bytes 2-3, 4-5 and 6-7.
        /// </summary>
        public bool Set_OLED_VGA(int Speed, int Temp, int Volt)
        {
            byte[] featureData = new byte[OLEDDataLength];
            featureData[0] = 0xD0;
            featureData[1] = 0x84;
            featureData[2] = GetLowByte(Speed);
            featureData[3] = GetHighByte(Speed);
            featureData[4] = GetLowByte(Temp);
            featureData[5] = GetHighByte(Temp);
            featureData[6] = GetLowByte(Volt);
            featureData[7] = GetHighByte(Volt);
            if (HID_Basic.WriteDeviceOutput(device, featureData, (UInt16)featureData.Length) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Function
        //ref:ByteOffset  value: value    Len:valueLength  =1   case:
        //  0  100 1 1
        //  1  010 1
        //  2  001 1
        //  3  000 1
        //  4  110 1 0
        //  5  101 1
        //  6  011 1
        //  7  111 1
        private void SetBitValue(ref byte szTemp, int nPos, int nValue, int ValueLength = 1)
        {
            // A position outside 0 to 7 or a negative nValue leaves the byte untouched. nValue 1
            // sets the bit at nPos and 0 clears it. A larger value writes its low ValueLength bits
            // starting at nPos: nPos 2, nValue 5 (binary 101) and ValueLength 3 set bits 2 and 4
            // and clear bit 3.
            if (nPos < 8 && nPos >= 0)
            {
                if (nValue == 1)
                {
                    szTemp |= (byte)(1 << nPos);
                    return;
                }
                else if (nValue == 0)
                {
                    szTemp &= (byte)~(1 << nPos);
                    return;
                }
                else if (nValue > 1)//多bit
                {
                    for (byte i = 0; i < ValueLength; i++)//EX:I=2
                    {
                        byte k = (byte)(1 << i);//0001 0010  0100  1000  10000
                        if ((nValue & k) >= 1)
                        {
                            // Addition binds tighter than shift, so this is 1 << (nPos + i). Bits
                            // past 7 vanish in the byte cast, so positions beyond the byte are
                            // ignored.
                            szTemp |= (byte)(1 << nPos + i);
                        }
                        else if ((nValue & k) == 0)
                        {
                            szTemp &= (byte)~(1 << nPos + i);
                        }
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Resolves a type name first with Type.GetType and then in each loaded assembly, and
        /// creates an instance with the parameterless constructor. Any exception, such as from a
        /// type without that constructor, gives null, as does a name that matches nothing.
        /// </summary>
        private object GetInstance(string strFullyQualifiedName)
        {
            try
            {
                Type type = Type.GetType(strFullyQualifiedName);
                if (type != null)
                {
                    return Activator.CreateInstance(type);
                }
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = asm.GetType(strFullyQualifiedName);
                    if (type != null)
                    {
                        return Activator.CreateInstance(type);
                    }
                }
                return null;
            }
            catch (System.Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Accepts any value that Convert.ToInt32 accepts and returns bits 0 to 7; GetHighByte
        /// returns bits 8 to 15. The mask is applied before the byte conversion, so large and
        /// negative values never overflow: 70000 (0x11170) gives low 0x70 and high 0x11.
        /// </summary>
        private byte GetLowByte(object value)
        {
            return Convert.ToByte(Convert.ToInt32(value) & 0xFF);
        }

        private byte GetHighByte(object value)
        {
            return Convert.ToByte((Convert.ToInt32(value) >> 8) & 0xFF);
        }
        #endregion

        #region PerLED
        /// <summary>
        /// Per-area colour frames of 240 LEDs × 3 bytes. They are kept between calls, so
        /// Set_PerLed_Index can change a few LEDs and resend the whole frame.
        /// Set_SwitchToPerLEDMode replaces the matching frame with a zeroed array.
        /// </summary>
        private byte[] PerLedRGB_JONBOARD = new byte[720];
        private byte[] PerLedRGB_JRAINBOW1 = new byte[720];
        private byte[] PerLedRGB_JRAINBOW2 = new byte[720];
        private byte[] PerLedRGB_JCORSAIR = new byte[720];
        /// <summary>
        /// Builds the 725-byte 0x53 report: byte 1 is 0x25, byte 2 the connector type, byte 3 the
        /// area, byte 4 stays 0, and the RGB bytes start at 5. For every PID except 0x7B10 and
        /// 0x7C34 the type is raised by one, turning an Enum_Jtype value into its Enum_Jtype_7C70
        /// counterpart (JONBOARD 5 becomes 6). Data under 3 bytes becomes three zeros, data over
        /// 720 bytes is refused, and the tail is zero because the buffer is cleared first.
        /// </summary>
        public bool Set_PerLed_720byte(byte Jtype, byte Area, byte[] RgbData)
        {
            int ret = 1;
            byte Jtype_Value = Jtype;
            if (PID != 0x7B10 && PID != 0x7C34)
            {
                Jtype_Value += 1;
            }

            if (RgbData.Length < 3)
            {
                RgbData = new byte[3];
            }

            if (RgbData.Length > PerLedDataLength - 5)
            {
                return false;
            }

            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);
            FeatureData_PerLED[0] = 0x53;
            FeatureData_PerLED[1] = 0x25;
            FeatureData_PerLED[2] = Jtype_Value;
            FeatureData_PerLED[3] = Area;
            Array.Copy(RgbData, 0, FeatureData_PerLED, 5, RgbData.Length);

            ret &= HID_Basic.SetFeature(device, FeatureData_PerLED, (UInt16)FeatureData_PerLED.Length);
            Thread.Sleep(13);

            if (ret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each row of IndexAndRGB is {LED index, R, G, B}; the row {5, 255, 0, 0} writes bytes 15
        /// to 17 of the cached frame. The bounds check skips indexes above 239. A LedCount above 0
        /// limits how many rows are read; otherwise every row is read. With show false the frame
        /// changes only in memory, so several calls can be batched before one send.
        /// </summary>
        public bool Set_PerLed_Index(byte Jtype, byte Area, byte[,] IndexAndRGB, bool show = true, int LedCount = 0)
        {
            bool ret = true;
            byte[] JXRGB = new byte[1];

            if (IndexAndRGB.GetLength(1) < 4 || IndexAndRGB.GetLength(0) < 1 || IndexAndRGB.Rank != 2) return false;

            // An unknown Jtype, or a JRAINBOW area other than 0 or 1, keeps the one-byte
            // placeholder. Every index then fails the bounds check, and if show is true a blank
            // frame is sent, because Set_PerLed_720byte widens anything under 3 bytes to three
            // zeros.
            if (Jtype == (byte)Enum_Jtype.JONBOARD)
            {
                JXRGB = PerLedRGB_JONBOARD;
            }
            else if (Jtype == (byte)Enum_Jtype.JRAINBOW)
            {
                if (Area == 0)
                {
                    JXRGB = PerLedRGB_JRAINBOW1;
                }
                else if (Area == 1)
                {
                    JXRGB = PerLedRGB_JRAINBOW2;
                }
            }
            else if (Jtype == (byte)Enum_Jtype.JCORSAIR)
            {
                JXRGB = PerLedRGB_JCORSAIR;
            }

            
            int i = 0;
            while (i < (LedCount > 0 ? LedCount : IndexAndRGB.GetLength(0)))
            {
                if (IndexAndRGB[i, 0] * 3 + 2 < JXRGB.Length)
                {
                    JXRGB[IndexAndRGB[i, 0] * 3] = IndexAndRGB[i, 1];
                    JXRGB[IndexAndRGB[i, 0] * 3 + 1] = IndexAndRGB[i, 2];
                    JXRGB[IndexAndRGB[i, 0] * 3 + 2] = IndexAndRGB[i, 3];
                }
                i++;
            }
            if (show)
            {
                ret &= Set_PerLed_720byte(Jtype, Area, JXRGB);
            }
            return ret;

        }

        /// <summary>
        /// Sends a 0x53 report with zeros in bytes 1 to 3 and returns whether the device accepted
        /// it; no reply is read. It overwrites FeatureData_PerLED, which Set_PerLed_720byte
        /// rebuilds before each use anyway.
        /// </summary>
        public bool IsPerLEDSupport()
        {
            int ret = 1;
            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);
            FeatureData_PerLED[0] = 0x53;
            FeatureData_PerLED[1] = 0x00;
            FeatureData_PerLED[2] = 0x00;
            FeatureData_PerLED[3] = 0x00;
            ret &= HID_Basic.SetFeature(device, FeatureData_PerLED, (UInt16)FeatureData_PerLED.Length);
            Thread.Sleep(20);

            return ret == 1 ? true : false;
        }

        /// <summary>
        /// Prepares one area for per-LED frames. It zeroes the area's cached frame and sets its
        /// block to Enum_LightingMode.CorsairiQUE (0x25) at speed 1, brightness 10 and user
        /// colours. For JRAINBOW it raises the LED count to the highest Set_AllBoard accepts: 200
        /// for area 0 and 240 for area 1. All changes go to FeatureData, and only with show true
        /// are they sent, unsaved, followed by a blank frame with 100 ms pauses between. The result
        /// reflects only the settings send.
        /// </summary>
        public bool Set_SwitchToPerLEDMode(byte Jtype, byte Area, bool show = false)
        {
            bool ret = true;
            switch (Jtype)
            {
                case (byte)Enum_Jtype.JONBOARD:
                    Set_StyleSetting(74, (byte)Enum_LightingMode.CorsairiQUE, 1, (byte)Enum_Brightness.Level_100, 1);
                    PerLedRGB_JONBOARD = new byte[720];
                    break;
                case (byte)Enum_Jtype.JRAINBOW:
                    if (Area == 0)
                    {
                        PerLedRGB_JRAINBOW1 = new byte[720];
                        Set_CycleNum(0, 200);
                        Set_StyleSetting(31, (byte)Enum_LightingMode.CorsairiQUE, 1, (byte)Enum_Brightness.Level_100, 1);
                    }
                    else if (Area == 1)
                    {
                        PerLedRGB_JRAINBOW2 = new byte[720];
                        Set_CycleNum(1, 240);
                        Set_StyleSetting(42, (byte)Enum_LightingMode.CorsairiQUE, 1, (byte)Enum_Brightness.Level_100, 1);
                    }
                    break;
                case (byte)Enum_Jtype.JCORSAIR:
                    PerLedRGB_JCORSAIR = new byte[720];
                    Set_StyleSetting(53, (byte)Enum_LightingMode.CorsairiQUE, 1, (byte)Enum_Brightness.Level_100, 1);
                    // An SP fan setup stays Fan/SP with 5 devices, which under Set_AllBoard's rule
                    // allows up to 40 LEDs per device: (5+1) × 40 = 240. Any other setup becomes
                    // an HD stripe with quantity 0 and 240 LEDs, exactly the limit: (0+1) × 240.
                    byte FanType = (byte)((FeatureData[55 + 6] & 14) >> 1);
                    byte StripeOrFan =(byte)(FeatureData[55 + 6] & 0x01);
                    if (FanType == (byte)Enum_FanType.SP && StripeOrFan ==(byte)Enum_StripeOrFan.Fan)
                    {
                        Set_DeviceSetting((byte)Enum_StripeOrFan.Fan,(byte)Enum_FanType.SP,5,0);
                    }
                    else
                    {
                        Set_CycleNum(2, 240);
                        Set_DeviceSetting((byte)Enum_StripeOrFan.Stripe, (byte)Enum_FanType.HD, 0, 0);
                    }
                    break;
                default:
                    break;
            }
            // Sync and combine flags are set for onboard, JRGB, JPIPE1 and JPIPE2 and cleared for
            // JRAINBOW1, JRAINBOW2 and JCORSAIR, whatever Jtype was.
            Set_BoardSyncSetting(true, true, true, true, false, false, false);
            if (show == true)
            {
                ret &= Set_SendLedSetting(false);
                Thread.Sleep(100);
                Set_ClearPerLed(Jtype, Area);
                Thread.Sleep(100);
            }
            return ret;
        }

        /// <summary>
        /// Sends three zero bytes; Set_PerLed_720byte zero-fills the rest, so the whole 720-byte
        /// frame goes out black. The cached frame buffers are not touched.
        /// </summary>
        public bool Set_ClearPerLed(byte Jtype, byte Area)
        {
            bool ret = true;
            byte[] featureData = new byte[3];
            return ret &= Set_PerLed_720byte(Jtype, Area, featureData);
        }
        #endregion

        #region BasicMode_Function
        /// <summary>
        /// Each helper in this group sets every sync and combine flag, writes a mode and colours
        /// only into the OnboardLED block (offset 74), and sends without saving to flash. The send
        /// result is discarded, and blocks other than OnboardLED keep their cached values.
        /// </summary>
        public void Set_AllDisable()
        {
            Set_BoardSyncSetting(true, true, true,true,true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.Disable, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, 0, 0, 0, 0, 0, 0);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Uses the static NoAnimation mode, with the given RGB written as both colour 1 and colour
        /// 2.
        /// </summary>
        public void Set_AllStatic(byte R, byte G, byte B)
        {
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.NoAnimation, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Uses the Flashing mode, with the given RGB as both colours.
        /// </summary>
        public void Set_AllFlashing(byte R, byte G, byte B)
        {
            Set_BoardSyncSetting( true, true, true, true, true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.Flashing, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Uses the Breathing mode, with the given RGB as both colours.
        /// </summary>
        public void Set_AllBreathing(byte R, byte G, byte B)
        {
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.Breathing, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Uses the RainbowWave mode, with both colours set to black.
        /// </summary>
        public void Set_AllRainbowWave()
        {
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.RainbowWave, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, 0, 0, 0, 0, 0, 0);
            Set_SendLedSetting(false);
        }
        #endregion

        #region 定時讀取
        /// <summary>
        /// Runs on a thread-pool thread every five seconds. If the attribute query fails, or
        /// reports a different vendor or product from the open one, and the product is present
        /// again, Init reopens it. Init then restarts the timer from inside this callback.
        /// </summary>
        public void Timer_ReConnect_Task(object obj)
        {
            int ret = 1;
            UInt16 VendorID = 0;
            UInt16 ProductID = 0;
            UInt16 VersionNumber = 0;

            ret &= HID_Basic.GetAttributes(device, ref VendorID, ref ProductID, ref VersionNumber); //check device alive(if alive, return > 0)

            if (ret != 1 || (VendorID != VID_7ZW0 || ProductID != PID)) //Fail or Device be Removed or Record Dismatched
            {
                //ReConnect
                if (IsDeviceConnect(PID))
                {
                    this.Init(PID);
                }
            }

        }

        /// <summary>
        /// The single reconnect timer and its callback. Timer_ReConnect_Start creates the timer and
        /// Timer_ReConnect_Stop disposes it; the field is null while the timer is stopped.
        /// </summary>
        TimerCallback callback;
        Timer Timer_5s;
        /// <summary>
        /// Stops any existing timer first, so repeated Init calls replace the timer instead of
        /// adding another. The first check comes 5 s after start and then every 5 s.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            Timer_ReConnect_Stop();
            callback = new TimerCallback(this.Timer_ReConnect_Task);
            this.Timer_5s = new Timer(callback, null, 5000, 5000); //TimerCallback timerCallback:Times called   object:statedata    time:after first call, wait 5sec and enter   5000 for next 5sec alive
        }

        /// <summary>
        /// Calls Change to halt further callbacks before disposing and clearing the field, so Start
        /// can run again afterwards. A callback that is already running can still finish.
        /// </summary>
        public void Timer_ReConnect_Stop()
        {

            if (Timer_5s != null)
            {
                this.Timer_5s.Change(Timeout.Infinite, Timeout.Infinite);
                Timer_5s.Dispose();
                Timer_5s = null;
            }


        }

        #endregion
    }
}
