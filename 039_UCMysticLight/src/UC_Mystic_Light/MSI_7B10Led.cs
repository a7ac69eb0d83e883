/*
 * Drives an LED lighting controller over HID. Init accepts a product ID from SupportList, opens a
 * device handle and picks a board-specific data class by reflection; every later call reuses that
 * handle. Lighting state lives in the 185-byte FeatureData buffer, whose zones start at the
 * offsets in Enum_LEDArea. The Set_ and Get_ setting methods only edit or read that buffer, and
 * nothing reaches the device until Set_SendLedSetting or Set_ReturnToDefault passes it to
 * Set_AllBoard as a feature report. Other commands are single 64-byte output reports, often
 * followed by a short sleep and a 64-byte input read. Per-LED colours use a separate 725-byte
 * feature report, fed from one persistent 720-byte colour buffer per header type.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using PelravelHid;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The class keeps one open device handle and one shared FeatureData image. No method takes a
    /// lock, so concurrent calls would interleave edits to the same buffers and reports on the same
    /// handle.
    /// </summary>
    public class PELRAVEL_7B10Led
    {
        /// <summary>
        /// Init replaces this with a fresh instance, and then with the board-specific instance if
        /// FindDeviceData finds a matching class.
        /// </summary>
        internal DeviceData.LedDeviceData DeviceData = new DeviceData.LedDeviceData();
        /// <summary>
        /// Header types, passed as the Jtype byte of per-LED reports (FeatureData_PerLED[2]) and
        /// switched on in Set_PerLed_Index and Set_SwitchToPerLEDMode.
        /// </summary>
        public enum Enum_Jtype
        {
            JRAINBOW = 3,
            JCORSAIR = 4,
            JONBOARD = 5
        };
        /// <summary>
        /// Each value is the byte offset in FeatureData where a zone's block begins. The mode byte
        /// is at the offset, colour 1 at +1..+3, speed and brightness at +4, colour 2 at +5..+7,
        /// and flags at +8 and +9. Zones are 10 bytes apart, except JRAINBOW1, JRAINBOW2 and
        /// JCORSAIR, which are 11 apart (0x2A - 0x1F = 11) to fit the cycle-count byte at +10 that
        /// Set_CycleNum writes.
        /// </summary>
        public enum Enum_LEDArea
        {
            JRGB1 = 0x1,
            JPIPE1 = 0xB,
            JPIPE2 = 0x15,
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x2A,
            JCORSAIR = 0x35,
            JCORSAIR_OuterLL120 = 0x40,
            OnboardLED = 0x4A,
            /// <summary>
            /// OnBoardLED1 through OnBoardLED10 step by 10, from 0x54 (84) to 0xAE (174). The last
            /// block ends at 183, just before the save flag at index 184.
            /// </summary>
            OnBoardLED1 = 0x54, OnBoardLED2 = 0x5E, OnBoardLED3 = 0x68, OnBoardLED4 = 0x72, OnBoardLED5 = 0x7C, OnBoardLED6 = 0x86, OnBoardLED7 = 0x90, OnBoardLED8 = 0x9A, OnBoardLED9 = 0xA4, OnBoardLED10 = 0xAE,
            /// <summary>
            /// JRGB2 has the same value as OnBoardLED10, so both address one block.
            /// Set_ColorSetting uses it as the highest offset it accepts.
            /// </summary>
            JRGB2 = 0xAE,
        };
        /// <summary>
        /// Stored in bit 0 of the JCORSAIR +8 byte by Set_DeviceSetting.
        /// </summary>
        public enum Enum_StripeOrFan
        {
            Stripe = 0,
            Fan = 1
        };
        /// <summary>
        /// Stored in bits 1-3 of the JCORSAIR +8 byte; Get_DeviceSetting reads it back through mask
        /// 0x0E.
        /// </summary>
        public enum Enum_FanType
        {
            SP = 0,
            HD = 1,
            LL = 2
        };
        /// <summary>
        /// Area argument of Set_CycleNum: 0, 1 and 2 select the +10 cycle byte of JRAINBOW1,
        /// JRAINBOW2 and JCORSAIR.
        /// </summary>
        public enum Enum_CycleNum
        {
            JRAINBOW1 = 0,
            JRAINBOW2 = 1,
            JCORSAIR_Stripe = 2
        };
        /// <summary>
        /// Bit 0 of the JCORSAIR_OuterLL120 +8 byte.
        /// </summary>
        public enum Enum_LL120OuterIndividual
        {
            UnIndividual = 0,
            Individual = 1
        };
        /// <summary>
        /// Bit 0 of the onboard zone's +8 byte, as written by Set_BoardSyncSetting.
        /// </summary>
        public enum Enum_OnboardSync
        {
            UnSync = 0,
            Sync = 1
        };
        public enum Enum_CombineJRGB
        {
            UnCombine = 0,
            Combine = 1
        };
        /// <summary>
        /// Written as the mode byte at a zone's offset. Set_StyleSetting turns any value at or
        /// above End (40) into Disable. Set_SwitchToPerLEDMode uses 37, and the Set_All helpers use
        /// 0, 1, 2, 3 and 26.
        /// </summary>
        public enum Enum_LightingMode
        {
            Disable = 0,
            NoAnimation = 1,
            Breathing = 2,
            Flashing = 3,
            DoubleFlashing = 4,
            Lighting = 5,
            MSIMarquee = 6,
            Meteor = 7,
            WaterDrop = 8,
            MSIRainbow = 9,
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
            End
        };
        /// <summary>
        /// Two-bit field in bits 0-1 of a zone's +4 byte; larger values are clamped to High.
        /// </summary>
        public enum Enum_Speed
        {
            Low = 0,
            Medium = 1,
            High = 2
        };
        /// <summary>
        /// Stored in bits 2-6 of the +4 byte and clamped to Level_100. Brightness 10 with speed
        /// Medium becomes (10 &lt;&lt; 2) | 1 = 41, plus the preserved bit 7.
        /// </summary>
        public enum Enum_Brightness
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
        /// Bit 7 of a zone's +8 byte.
        /// </summary>
        public enum Enum_ColorSelection
        {
            RainbowColor = 0,
            UserDefined = 1
        };

        /// <summary>
        /// Index into the bool array of Set_OLED_ShowHWMonitor. An entry at index n sets byte n + 2
        /// of the report, so CPUFAN (0) goes to byte 2 and DeleteProfile (29) to byte 31. No member
        /// has value 27 or 28, and Enum_Maximum (30) is the minimum array length the method
        /// accepts.
        /// </summary>
        public enum Enum_OLED_HWMonitorOffset
        {
            CPUFAN,
            PUMPFAN,
            SYSFAN1, SYSFAN2, SYSFAN3, SYSFAN4, SYSFAN5, SYSFAN6, SYSFAN7, SYSFAN8,
            CPU1, CPU2,
            SYS,
            MOS,
            PCH,
            PCIE_1,
            PCIE_4,
            M2,
            Sensors1,
            Sensors2,
            CPU,
            DDR,
            MSILogo,
            GIF,
            SystemMessage,
            GAMEBOOT,
            DEMOMode,
            DeleteProfile = 29,
            Enum_Maximum,
        }
        /// <summary>
        /// Same numbering as Enum_OLED_HWMonitorOffset, with other names at several positions.
        /// Set_OLED_ShowHWMonitor reads by integer index, so either enum addresses the same report
        /// bytes.
        /// </summary>
        public enum Enum_OLED_HWMonitorOffset_7C34
        {
            CPUFAN,
            PUMPFAN,
            SYSFAN1, SYSFAN2, SYSFAN3, SYSFAN4, ChipSet, SYSFAN5, SYSFAN6, SYSFAN7,
            CPU_Core, CPU_Temp,
            SYS,
            MOS,
            PCH,
            PCIE_1,
            PCIE_3,
            M2,
            Sensors1,
            Sensors2,
            CPU,
            DDR,
            MSILogo,
            GIF,
            SystemMessage,
            GAMEBOOT,
            DEMOMode,
            DeleteProfile = 29,
            Enum_Maximum,
        }

        /// <summary>
        /// Product IDs checked by IsSupportJARGB_V2, either against PID or against the ID parsed
        /// from the main board name. MS_7E00, MS_7E16, MS_7D33 and MS_7E19 are not in SupportList,
        /// so Init never accepts them as PID and they can match only through the board-name path.
        /// </summary>
        enum SupportList_JARGB_V2
        {
            MS_7D26	= 0x7D26,
            MS_7D67	= 0x7D67,
            MS_7D68	= 0x7D68,
            MS_7D69	= 0x7D69,
            MS_7D70	= 0x7D70,
            MS_7D71	= 0x7D71,
            MS_7D73	= 0x7D73,
            MS_7D74	= 0x7D74,
            MS_7D75	= 0x7D75,
            MS_7D76	= 0x7D76,
            MS_7D77	= 0x7D77,
            MS_7D78	= 0x7D78,
            MS_7D79	= 0x7D79,

            MS_7E00	= 0x7E00,
            MS_7E09	= 0x7E09,
            MS_7E10	= 0x7E10,
            MS_7E12	= 0x7E12,
            MS_7E16	= 0x7E16,
            MS_7E18	= 0x7E18,
            MS_7E24	= 0x7E24,
            MS_7E26	= 0x7E26,
            MS_7E27	= 0x7E27,
            MS_7E28	= 0x7E28,
            MS_7E30	= 0x7E30,
            MS_7E74	= 0x7E74,

	        MS_7D33	= 0x7D33,
            MS_7D40	= 0x7D40,
	        MS_7D48	= 0x7D48,
	        MS_7D85	= 0x7D85,
            MS_7D86	= 0x7D86,
	        MS_7D87	= 0x7D87,
	        MS_7D88	= 0x7D88,
	        MS_7D89	= 0x7D89,
            MS_7D90	= 0x7D90,
	        MS_7D91	= 0x7D91,
	        MS_7D93	= 0x7D93,
            MS_7D94	= 0x7D94,
	        MS_7D96	= 0x7D96,
	        MS_7D97	= 0x7D97,
	        MS_7D98	= 0x7D98,
	        MS_7D99	= 0x7D99,

            MS_7E01	= 0x7E01,
            MS_7E25 = 0x7E25,
            MS_7E03	= 0x7E03,
            MS_7E06	= 0x7E06,
            MS_7E07	= 0x7E07,
            MS_7E11	= 0x7E11,
            MS_7E13	= 0x7E13,
            MS_7E14	= 0x7E14,
            MS_7E23	= 0x7E23,
            MS_7E29	= 0x7E29,
            MS_7E31	= 0x7E31,
            MS_7E36	= 0x7E36,
            MS_7E37	= 0x7E37,
            MS_7E46	= 0x7E46,

            MS_7E19	= 0x7E19
        }

        /// <summary>
        /// Vendor ID sent with every product ID when the HID library is queried or opened.
        /// </summary>
        public const int VID_MSI = 5218;
        /// <summary>
        /// Product IDs that IsDeviceConnect and Init accept; any other ID is refused without
        /// calling the HID library.
        /// </summary>
        public enum SupportList
        {
            MS_7C67 = 0x7C67,
            MS_7B10 = 0x7B10,
            MS_7B93 = 0x7B93,
            MS_7C34 = 0x7C34,
            MS_7C35 = 0x7C35,
            MS_7C36 = 0x7C36,
            MS_7C37 = 0x7C37,
            MS_7C42 = 0x7C42,
            MS_7B94 = 0x7B94,
            MS_7B96 = 0x7B96,
            MS_7C59 = 0x7C59,
            MS_7C60 = 0x7C60,
            MS_7C70 = 0x7C70,
            MS_7C71 = 0x7C71,
            MS_7C73 = 0x7C73,
            MS_7C75 = 0x7C75,
            MS_7C76 = 0x7C76,
            MS_7C77 = 0x7C77,
            MS_7C79 = 0x7C79,
            MS_7C80 = 0x7C80,
            MS_7C81 = 0x7C81,
            MS_7C82 = 0x7C82,
            MS_7C83 = 0x7C83,
            MS_7C84 = 0x7C84,
            MS_7C85 = 0x7C85,
            MS_7C86 = 0x7C86,

            MS_4459 = 0x4459,
            MS_3EA4 = 0x3EA4,

            MS_905D = 0x905D,
            MS_7D26 = 0x7D26,

            MS_7D67 = 0x7D67,
            MS_7D68 = 0x7D68,
            MS_7D69 = 0x7D69,
            MS_7D70 = 0x7D70,
            MS_7D71 = 0x7D71,
            MS_7D73 = 0x7D73,
            MS_7D74 = 0x7D74,
            MS_7D75 = 0x7D75,
            MS_7D76 = 0x7D76,
            MS_7D77 = 0x7D77,
            MS_7D78 = 0x7D78,
            MS_7D79 = 0x7D79,

            MS_7E09 = 0x7E09,
            MS_7E10 = 0x7E10,
            MS_7E12 = 0x7E12,
            MS_7E18 = 0x7E18,

            MS_7E24 = 0x7E24,
            MS_7E26 = 0x7E26,
            MS_7E27 = 0x7E27,
            MS_7E28 = 0x7E28,
            MS_7E30 = 0x7E30,

            MS_7E74 = 0x7E74,

            MS_7D24 = 0x7D24,
            MS_7D25 = 0x7D25,
            MS_7D29 = 0x7D29,
            MS_7D32 = 0x7D32,
            MS_7D37 = 0x7D37,
            MS_7D40 = 0x7D40,
            MS_7D45 = 0x7D45,
            MS_7D46 = 0x7D46,
            MS_7D48 = 0x7D48,
            MS_7D59 = 0x7D59,

            MS_7D85 = 0x7D85,
            MS_7D86 = 0x7D86,
            MS_7D87 = 0x7D87,
            MS_7D88 = 0x7D88,
            MS_7D89 = 0x7D89,
            MS_7D90 = 0x7D90,
            MS_7D91 = 0x7D91,
            MS_7D93 = 0x7D93,
            MS_7D94 = 0x7D94,
            MS_7D96 = 0x7D96,
            MS_7D97 = 0x7D97,
            MS_7D98 = 0x7D98,
            MS_7D99 = 0x7D99,

            MS_7E01 = 0x7E01,
            MS_7E03 = 0x7E03,
            MS_7E06 = 0x7E06,
            MS_7E07 = 0x7E07,
            MS_7E11 = 0x7E11,
            MS_7E13 = 0x7E13,
            MS_7E14 = 0x7E14,
            MS_7E23 = 0x7E23,
            MS_7E25 = 0x7E25,
            MS_7E29 = 0x7E29,
            MS_7E31 = 0x7E31,
            MS_7E36 = 0x7E36,
            MS_7E37 = 0x7E37,
            MS_7E46 = 0x7E46,
        }

        /// <summary>
        /// Product ID of the opened device. Init sets it only for IDs in SupportList, and
        /// IsSupportJARGB_V2 reads it.
        /// </summary>
        public ushort PID = PID_7B10;
        public const int PID_7B10 = 0x7B10;
        public const int VID_7B10_Boot = 0x416, PID_7B10_Boot = 0x3F00;

        /// <summary>
        /// Size of the lighting feature report: header byte 0, zone blocks through index 183, and
        /// the save flag at 184.
        /// </summary>
        public const int MaxDataLength = 185;
        /// <summary>
        /// Per-LED report size: a 5-byte header ('S', '%', Jtype, Area, one zero byte) followed by
        /// 720 colour bytes, which is 240 LEDs of 3 bytes.
        /// </summary>
        public const int PerLedDataLength = 725;
        /// <summary>
        /// Every output and input report in this class uses this 64-byte length, not only the OLED
        /// commands.
        /// </summary>
        public const int OLEDDataLength = 64;
        /// <summary>
        /// HID handle from Init. It is IntPtr.Zero until Init succeeds and again after a successful
        /// CloseDevice. Methods pass it to the library without checking it.
        /// </summary>
        IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Set by Set_OLED_UploadGIF to the file size before any data is sent.
        /// </summary>
        public int GIFLenth;
        /// <summary>
        /// Set_OLED_UploadGIF raises this after each chunk to the count of bytes copied so far,
        /// e.g. 60, 120, 130 for a 130-byte file, so it can serve as a progress counter.
        /// </summary>
        public int UpdateIndex;

        /// <summary>
        /// Default lighting image of MaxDataLength bytes that Set_ReturnToDefault copies over
        /// FeatureData. It begins with the 0x52 byte that Set_AllBoard requires.
        /// </summary>
        public byte[] DefaultFeatureData =
        {
            0x52,0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,0x14,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,0x14,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x82,0x4C,0x0A,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x1A,0xFF,0x00,0x00,0xA8,0x00,0xFF,0x00,0xBF,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x00,
        };

        /// <summary>
        /// Working lighting image. The Set_ setting methods edit it, the Get_ setting methods read
        /// it, Get_CurrentLedSetting fills it from the device, and Set_SendLedSetting sends it. It
        /// starts with the same bytes as DefaultFeatureData, so byte 0 is the 0x52 that
        /// Set_AllBoard checks.
        /// </summary>
        public byte[] FeatureData =
        {
            0x52,0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,0x14,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,0x14,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x82,0x4C,0x0A,
            0x01,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x1A,0xFF,0x00,0x00,0xA8,0x00,0xFF,0x00,0xBF,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x20,0xFF,0x00,0x00,0x28,0x00,0xFF,0x00,0x80,0x00,
            0x00,
        };

        /// <summary>
        /// Shared by every per-LED report. Each sender clears it first, so no bytes carry over
        /// between calls.
        /// </summary>
        public byte[] FeatureData_PerLED = new byte[PerLedDataLength];
        /// <summary>
        /// Persistent colour images, one per header. Set_PerLed_Index patches them LED by LED, so
        /// earlier colours survive later calls. Set_SwitchToPerLEDMode replaces the matching one
        /// with a zeroed array.
        /// </summary>
        byte[] PerLedRGB_JONBOARD = new byte[720];
        byte[] PerLedRGB_JRAINBOW1 = new byte[720];
        byte[] PerLedRGB_JRAINBOW2 = new byte[720];
        byte[] PerLedRGB_JCORSAIR = new byte[720];

        public PELRAVEL_7B10Led()
        {
        }

        /// <summary>
        /// Checks only PID_7B10, unlike IsDeviceConnect, which accepts any SupportList ID.
        /// </summary>
        public static bool Is7B10Connected()
        {
            // A library result of 1 means present; any other value counts as absent.
            int Ret_7B10 = PelravelHid.HID_Basic.IsDeviceConnect((ushort)VID_MSI, (ushort)(PID_7B10), 0, 0);

            if (Ret_7B10 == 1)
            {
                return true;
            }
            return false;
        }

        public static bool IsDeviceConnect(ushort pid)
        {
            int Ret = 0;

            // An ID outside SupportList leaves Ret at 0, so the method returns false without
            // querying the device.
            foreach (int PIDItem in System.Enum.GetValues(typeof(SupportList)))
            {
                if (PIDItem == pid)
                {
                    Ret = PelravelHid.HID_Basic.IsDeviceConnect((ushort)VID_MSI, pid, 0, 0);
                    break;
                }
            }

            if (Ret == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Must succeed before any device command, because every other method uses the handle it
        /// opens.
        /// </summary>
        public bool Init(ushort pid)
        {
            // Resets the board data before the lookup. A failed Init, or a PID with no matching
            // class, therefore leaves the default instance rather than the previous board's.
            DeviceData = new DeviceData.LedDeviceData();

            foreach (int PIDItem in System.Enum.GetValues(typeof(SupportList)))
            {
                if (PIDItem == pid)
                {
                    PID = pid;
                    device = PelravelHid.HID_Basic.openMyDevice_Read((ushort)VID_MSI, (ushort)PID, 0, 0, 1);

                    // A zero handle means the open failed: the method returns false and device
                    // stays IntPtr.Zero.
                    if (device != IntPtr.Zero)
                    {
                        // The result of FindDeviceData is ignored. Init reports success once the
                        // handle is open, even when no board-specific class was found.
                        FindDeviceData(pid);
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }

        public bool CloseDevice()
        {
            int Ret = 0;

            // device is cleared only when the library returns 1, so after a failed close the
            // handle is kept for another attempt.
            Ret = PelravelHid.HID_Basic.CloseDevice(device) ;

            if (Ret == 1)
            {
                device = System.IntPtr.Zero;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends request 0x01 0xB0, waits 10 ms and reads a 64-byte reply. The LDROM and checksum
        /// queries below follow the same pattern with 0xB6, 0xB4 and 0xB8 and a 1 ms wait.
        /// </summary>
        public bool Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            // Ret starts at 1 and is ANDed with each library result, so a write or read returning
            // 0 makes the method return false.
            int Ret = 1;
            byte[] outputReport = new byte[OLEDDataLength];
            byte[] inputReport = new byte[OLEDDataLength];

            // Unused request bytes are padded with 0xCC; only bytes 0 and 1 carry the request.
            for (int i = 0; i < outputReport.Length; i++)
            {
                outputReport[i] = 0xCC;
            }

            outputReport[0] = 0x01;
            outputReport[1] = 0xB0;

            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, outputReport, (uint)(outputReport.Length));
            System.Threading.Thread.Sleep(10);
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, inputReport, (ulong)(inputReport.Length));
            
            // Byte 2 of the reply packs two 4-bit numbers: 0x23 gives highVersion 2 and lowVersion
            // 3. Both are assigned even when Ret shows a failure, so callers should check the
            // return value first.
            highVersion = (byte)(inputReport[2] >> 4);
            lowVersion = (byte)(inputReport[2] & 0xF);

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            int Ret = 1;
            byte[] outputReport = new byte[OLEDDataLength];
            byte[] inputReport = new byte[OLEDDataLength];

            for (int i = 0; i < outputReport.Length; i++)
            {
                outputReport[i] = 0xCC;
            }

            outputReport[0] = 0x01;
            outputReport[1] = 0xB6;

            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, outputReport, (uint)(outputReport.Length));
            System.Threading.Thread.Sleep(1);
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, inputReport, (uint)(inputReport.Length));

            // Same nibble split as Get_FwVersion_APROM, applied to the reply to request 0xB6.
            highVersion = (byte)(inputReport[2] >> 4);
            lowVersion = (byte)(inputReport[2] & 0xF);

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int Ret = 1;
            byte[] outputReport = new byte[OLEDDataLength];
            byte[] inputReport = new byte[OLEDDataLength];

            for (int i = 0; i < outputReport.Length; i++)
            {
                outputReport[i] = 0xCC;
            }

            outputReport[0] = 0x01;
            outputReport[1] = 0xB4;

            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, outputReport, (uint)(outputReport.Length));
            System.Threading.Thread.Sleep(1);
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, inputReport, (uint)(inputReport.Length));

            // The checksum bytes come from reply offsets 8 and 9 and are assigned whether or not
            // the exchange succeeded.
            highCheckSum = inputReport[8];
            lowCheckSum = inputReport[9];

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int Ret = 1;
            byte[] outputReport = new byte[OLEDDataLength];
            byte[] inputReport = new byte[OLEDDataLength];

            for (int i = 0; i < outputReport.Length; i++)
            {
                outputReport[i] = 0xCC;
            }

            outputReport[0] = 0x01;
            outputReport[1] = 0xB8;

            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, outputReport, (uint)(outputReport.Length));
            System.Threading.Thread.Sleep(1);
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, inputReport, (uint)(inputReport.Length));

            // Same reply offsets as Get_FwCheckSum_APROM.
            highCheckSum = inputReport[8];
            lowCheckSum = inputReport[9];

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads 14 bytes of sensor data into the caller's array, using one request and one reply.
        /// </summary>
        public bool Get_Voltage(ref byte[] data)
        {
            int Ret = 1;
            byte[] outputReport = new byte[OLEDDataLength];
            byte[] inputReport = new byte[OLEDDataLength];

            // The reply is copied into the first 14 bytes of data, so a shorter array is refused
            // before anything is sent.
            if (data.Length < 14)
            {
                return false;
            }

            // This request has no 0xCC padding. Byte 10 selects the reading: 254 here and 252 in
            // Get_Temperature.
            outputReport[0] = 250;
            outputReport[1] = 160;
            outputReport[9] = 0x01;
            outputReport[10] = 254;
            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, outputReport, (uint)(outputReport.Length));
            System.Threading.Thread.Sleep(1);
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, inputReport, (uint)(inputReport.Length));

            // Reply bytes 9 through 22 become data[0] through data[13].
            for (int i = 0; i < 14; i++)
            {
                data[i] = inputReport[(9 + i)];
            }

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Get_Temperature(ref byte[] data)
        {
            int Ret = 1;
            byte[] outputReport = new byte[OLEDDataLength];
            byte[] inputReport = new byte[OLEDDataLength];

            if (data.Length < 14)
            {
                return false;
            }

            outputReport[0] = 250;
            outputReport[1] = 160;
            outputReport[9] = 0x01;
            // The only difference from Get_Voltage is this selector byte.
            outputReport[10] = 252;
            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, outputReport, (uint)(outputReport.Length));
            System.Threading.Thread.Sleep(1);
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, inputReport, (uint)(inputReport.Length));

            // Same copy as Get_Voltage: reply bytes 9..22 into data 0..13.
            for (int i = 0; i < 14; i++)
            {
                data[i] = inputReport[(9 + i)];
            }

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_ResetMCU()
        {
            int Ret = 1;
            byte[] outputReport = new byte[OLEDDataLength];

            for (int i = 0; i < outputReport.Length; i++)
            {
                outputReport[i] = 0xCC;
            }

            outputReport[0] = 0x01;
            outputReport[1] = 0xD0;

            // Write only; no reply is read after this request.
            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, outputReport, (uint)(outputReport.Length));

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the device matches SupportList_JARGB_V2 by any of three checks, tried
        /// in order. First the opened PID, then the product ID parsed from the first MainData part
        /// entry's name, then an exact comparison with one fixed board name.
        /// </summary>
        public bool IsSupportJARGB_V2()
        {
            bool Ret = false;

            foreach (int PIDItem in System.Enum.GetValues(typeof(SupportList_JARGB_V2)))
            {
                if (PID == PIDItem)
                {
                    Ret = true;
                    break;
                }
            }

            if(Ret.Equals(false) == true)
            {
                foreach (int PIDItem in System.Enum.GetValues(typeof(SupportList_JARGB_V2)))
                {
                    // This test does not depend on PIDItem. When the first entry's ItemType is not
                    // "M01", the loop runs through every ID without matching anything.
                    if (MainData.List_PartItem[0].ItemType.Equals("M01") == true)
                    {
                        System.Int32 mbID;

                        // Reads the four characters after "MS-" as hex, so "MS-7D36_2_Z790" gives
                        // "7D36" = 0x7D36. A name without "MS-", or with non-hex characters there,
                        // makes Substring or Convert throw, and this method does not catch it.
                        mbID = System.Convert.ToUInt16(MainData.List_PartItem[0].MainDevice.Substring(
                                    MainData.List_PartItem[0].MainDevice.IndexOf("MS-") + 3, 4), 16);
                                
                        if (mbID.Equals(PIDItem) == true)
                        {
                            Ret = true;
                            break;
                        }
                    }
                }
            }

            if(Ret.Equals(false) == true)
            {
                // 0x7D36 is not in SupportList_JARGB_V2, so this board name passes only through
                // this exact comparison.
                if (MainData.List_PartItem[0].MainDevice.Equals("MS-7D36_2_Z790") == true)
                {
                    Ret = true;
                }
            }

            return Ret;
        }

        public bool Set_LEDGlobal(bool OnOff)
        {
            int Ret = 1;
            byte[] outputReport = new byte[OLEDDataLength];
            byte[] inputReport = new byte[OLEDDataLength];

            outputReport[0] = 0x01;
            outputReport[1] = 0xBB;

            // Byte 6 of the request carries the on/off state. The reply is read but not inspected.
            if (OnOff == true)
            {
                outputReport[6] = 0x01;
            }
            else
            {
                outputReport[6] = 0x00;
            }

            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, outputReport, (uint)(outputReport.Length));
            System.Threading.Thread.Sleep(1);
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, inputReport, (uint)(inputReport.Length));

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Get_LEDGlobal(ref bool OnOff)
        {
            int Ret = 1;
            byte[] outputReport = new byte[OLEDDataLength];
            byte[] inputReport = new byte[OLEDDataLength];

            outputReport[0] = 0x01;
            outputReport[1] = 0xBA;

            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, outputReport, (uint)(outputReport.Length));
            System.Threading.Thread.Sleep(1);
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, inputReport, (uint)(inputReport.Length));

            // Only 0x01 in byte 6 counts as on; any other value gives false.
            if(inputReport[6] == 0x01)
            {
                OnOff = true;
            }
            else
            {
                OnOff = false;
            }

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_ReturnToDefault()
        {
            // Overwrites every pending edit in FeatureData with the defaults, then sets the save
            // flag, so the device receives the default image with save requested.
            Array.Copy(DefaultFeatureData, 0, FeatureData, 0, MaxDataLength);
            FeatureData[184] = 0x01;
            return Set_AllBoard(FeatureData);
        }

        /*
         * Key : LED linkage
         * Value : CycleNum
         */
        public void Set_CycleNum(int area, byte number)
        {
            // Only area values 0, 1 and 2 write anything; any other value leaves FeatureData
            // unchanged. The cycle byte sits at offset +10, the extra eleventh byte of these three
            // zones.
            switch (area)
            {
                case 0:
                    FeatureData[(int)Enum_LEDArea.JRAINBOW1 + 10] = number;
                    break;
                case 1:
                    FeatureData[(int)Enum_LEDArea.JRAINBOW2 + 10] = number;
                    break;
                case 2:
                    FeatureData[(int)Enum_LEDArea.JCORSAIR + 10] = number;
                    break;
                default:
                    break;
            }
        }

        /*
         * Key : LED linkage
         * Value : StripeOrFan, FanType, CorsairDeviceQuantity, LL120OuterIndividual
         */
        public void Set_DeviceSetting(byte StripeOrFan, byte FanType, byte CorsairDeviceQuantity, byte LL120OuterIndividual)
        {
            byte settingData = 0;
            byte stripeOrFan = StripeOrFan;
            byte fanType = FanType;
            byte corsairDeviceQuantity = CorsairDeviceQuantity;
            byte LL120outerIndividual = LL120OuterIndividual;

            // Bit 7 of the +8 byte is kept, bits 1-3 take FanType and bit 0 takes StripeOrFan. Fan
            // (1) with SP (0) gives 0x01 plus the kept bit 7. Values wider than their field are
            // not masked and spill into higher bits.
            settingData = (byte)(FeatureData[(int)Enum_LEDArea.JCORSAIR + 8] & 0x80);
            settingData |= (byte)(fanType << 1);
            settingData |= (byte)(stripeOrFan);

            FeatureData[(int)Enum_LEDArea.JCORSAIR + 8] = settingData;

            // The quantity fills bits 2-7 and bits 0-1 become zero, so quantity 5 is stored as 20
            // (0x14). Get_CurrentLedSetting later lowers this byte by 4, which is one quantity
            // step.
            settingData = (byte)(corsairDeviceQuantity << 2);
            FeatureData[(int)Enum_LEDArea.JCORSAIR + 9] = settingData;

            // Only bit 0 of the outer-LL120 +8 byte changes; its other bits keep their values.
            SetBitValue(ref FeatureData[(int)Enum_LEDArea.JCORSAIR_OuterLL120 + 8], 0, LL120outerIndividual);
        }

        /*
         * Key : OnboardSync、CombineJRGB、CombineJPIPE1、CombineJPIPE2、CombineJRAINBOW1、CombineJRAINBOW2、CombineJCORSAIR
         * Value : Sync、Combine (0 ~ 1)
         */
        public void Set_BoardSyncSetting(bool OnboardSync, bool CombineJRGB, bool CombineJPIPE1, bool CombineJPIPE2, bool CombineJRAINBOW1, bool CombineJRAINBOW2, bool CombineJCORSAIR)
        {
            // Each bool becomes exactly 0 or 1, so SetBitValue takes its single-bit path and sets
            // or clears one bit.
            byte onboardSync = (byte)((OnboardSync == true) ? 1 : 0);
            byte combineJRGB = (byte)((CombineJRGB == true) ? 1 : 0);
            byte combineJPIPE1 = (byte)((CombineJPIPE1 == true) ? 1 : 0);
            byte combineJPIPE2 = (byte)((CombineJPIPE2 == true) ? 1 : 0);
            byte combineJRAINBOW1 = (byte)((CombineJRAINBOW1 == true) ? 1 : 0);
            byte combineJRAINBOW2 = (byte)((CombineJRAINBOW2 == true) ? 1 : 0);
            byte combineJCORSAIR = (byte)((CombineJCORSAIR == true) ? 1 : 0);


            // Sync and five combine flags share the onboard +8 byte: bit 0 is sync, bits 1-3 are
            // JRAINBOW1, JRAINBOW2 and JCORSAIR, and bits 4-5 are JPIPE1 and JPIPE2. SetBitValue
            // changes one bit at a time, so bits 6 and 7 keep their values; bit 7 holds the colour
            // selection from Set_StyleSetting.
            SetBitValue(ref FeatureData[(int)Enum_LEDArea.OnboardLED + 8], 0, onboardSync);

            // CombineJRGB lives in bit 7 of the onboard +4 byte. Set_StyleSetting preserves that
            // bit when it rewrites speed and brightness.
            SetBitValue(ref FeatureData[(int)Enum_LEDArea.OnboardLED + 4], 7, combineJRGB);

            SetBitValue(ref FeatureData[(int)Enum_LEDArea.OnboardLED + 8], 4, combineJPIPE1);

            SetBitValue(ref FeatureData[(int)Enum_LEDArea.OnboardLED + 8], 5, combineJPIPE2);

            SetBitValue(ref FeatureData[(int)Enum_LEDArea.OnboardLED + 8], 1, combineJRAINBOW1);
            
            SetBitValue(ref FeatureData[(int)Enum_LEDArea.OnboardLED + 8], 2, combineJRAINBOW2);

            SetBitValue(ref FeatureData[(int)Enum_LEDArea.OnboardLED + 8], 3, combineJCORSAIR);
        }

        /*
         * Key : LightingMode、Speed、Brightness、ColorSelection
         * Value : Enum_LightingMode、Enum_Speed、Enum_Brightness、Enum_ColorSelection
         */
        public void Set_StyleSetting(byte LEDArea, byte LightingMode, byte Speed, byte Brightness, byte ColorSelection)
        {
            byte settingData = 0;
            byte area = LEDArea;
            byte lightingMode = LightingMode;
            byte speed = Speed;
            byte brightness = Brightness;
            byte colorselection = ColorSelection;

            // Out-of-range inputs are pulled into range rather than refused. A mode at or above
            // End becomes Disable, and speed, brightness and colour selection are capped at their
            // highest values.
            if (lightingMode >= (byte)(Enum_LightingMode.End))
            {
                lightingMode = (byte)(Enum_LightingMode.Disable);
            }
            if (speed > (byte)(Enum_Speed.High))
            {
                speed = (byte)(Enum_Speed.High);
            }
            if (brightness > (byte)(Enum_Brightness.Level_100))
            {
                brightness = (byte)(Enum_Brightness.Level_100);
            }
            if (colorselection > (byte)(Enum_ColorSelection.UserDefined))
            {
                colorselection = (byte)(Enum_ColorSelection.UserDefined);
            }

            // LEDArea is used as an index without a check. It must be an Enum_LEDArea offset, or
            // the fields at +4 and +8 will not line up with a zone block.
            FeatureData[LEDArea] = lightingMode;

            // Keeps bit 7 of the +4 byte (CombineJRGB for the onboard zone) and rebuilds bits 0-6.
            // Speed 1 with brightness 10 gives 0x29, ORed with the kept bit.
            settingData = (byte)(FeatureData[area + 4] & 0x80);
            settingData |= (byte)(brightness << 2);
            settingData |= (byte)(speed);

            FeatureData[area + 4] = settingData;

            // Only bit 7 of +8 changes, so the sync and combine bits the onboard zone keeps in
            // that byte are untouched.
            SetBitValue(ref FeatureData[area + 8], 7, colorselection);
        }

        /*
         * Key : Color1_R、Color1_G、Color1_B、Color2_R、Color2_G、Color2_B
         * Value : 0 ~ 255
         */
        public void Set_ColorSetting(byte LEDArea, byte Color1_R, byte Color1_G, byte Color1_B, byte Color2_R, byte Color2_G, byte Color2_B)
        {
            byte area = LEDArea;
            byte color1R = Color1_R;
            byte color1G = Color1_G;
            byte color1B = Color1_B;
            byte color2R = Color2_R;
            byte color2G = Color2_G;
            byte color2B = Color2_B;

            // Capping the offset at JRGB2 (174) keeps area + 7 at 181 or below, inside the
            // 185-byte buffer.
            if (area > (byte)(Enum_LEDArea.JRGB2))
            {
                area = (byte)(Enum_LEDArea.JRGB2);
            }
            if (color1R > 255)
            {
                color1R = 255;
            }
            if (color1G > 255)
            {
                color1G = 255;
            }
            if (color1B > 255)
            {
                color1B = 255;
            }
            if (color2R > 255)
            {
                color2R = 255;
            }
            if (color2G > 255)
            {
                color2G = 255;
            }
            if (color2B > 255)
            {
                color2B = 255;
            }

            // Colour 1 fills offsets +1..+3 and colour 2 fills +5..+7. Offset +4 is skipped
            // because it holds speed and brightness.
            FeatureData[area + 1] = color1R;
            FeatureData[area + 2] = color1G;
            FeatureData[area + 3] = color1B;

            FeatureData[area + 5] = color2R;
            FeatureData[area + 6] = color2G;
            FeatureData[area + 7] = color2B;
        }

        public bool Set_SendLedSetting(bool Save)
        {
            // Index 184, the last byte of the report, carries the Save argument as 0x01 or 0x00.
            if (Save == true)
            {
                FeatureData[184] = 0x01;
            }
            else
            {
                FeatureData[184] = 0x00;
            }
            // Sends the whole of FeatureData, so every pending edit from earlier Set_ calls goes
            // out together.
            return Set_AllBoard(FeatureData);
        }

        public void Get_DeviceSetting(ref byte StripeOrFan, ref byte FanType, ref byte CorsairDeviceQuantity, ref byte LL120OuterIndividual, ref byte LEDNum_JRAINBOW1, ref byte LEDNum_JRAINBOW2, ref byte LEDNum_JCORSAIR)
        {
            // Inverse of Set_DeviceSetting: bit 0 and bits 1-3 of the +8 byte, and bits 2-7 of the
            // +9 byte. Quantity reflects whatever the buffer holds, including the 4 that
            // Get_CurrentLedSetting subtracts.
            StripeOrFan = (byte)(FeatureData[(int)Enum_LEDArea.JCORSAIR + 8] & 0x01);
            FanType = (byte)((FeatureData[(int)Enum_LEDArea.JCORSAIR + 8] & 0x0E) >> 1);
            CorsairDeviceQuantity = (byte)((FeatureData[(int)Enum_LEDArea.JCORSAIR + 9] & 0xFC) >> 2);
            
            // LL120OuterIndividual
            LL120OuterIndividual = (byte)(FeatureData[(int)Enum_LEDArea.JCORSAIR_OuterLL120 + 8] & 0x01);

            // The cycle counts are the +10 bytes written by Set_CycleNum.
            LEDNum_JRAINBOW1 = (byte)(FeatureData[(int)Enum_LEDArea.JRAINBOW1 + 10]);
            LEDNum_JRAINBOW2 = (byte)(FeatureData[(int)Enum_LEDArea.JRAINBOW2 + 10]);
            LEDNum_JCORSAIR = (byte)(FeatureData[(int)Enum_LEDArea.JCORSAIR + 10]);
        }

        public void Get_BoardSyncSetting(ref bool OnboardSync, ref bool CombineJRGB, ref bool CombineJPIPE1, ref bool CombineJPIPE2, ref bool CombineJRAINBOW1, ref bool CombineJRAINBOW2, ref bool CombineJCORSAIR)
        {
            // Each flag decodes the same bit position that Set_BoardSyncSetting writes; a set bit
            // gives true.
            OnboardSync = ((FeatureData[(int)Enum_LEDArea.OnboardLED + 8] & 0x01) == 0x01) ? true : false;
            CombineJRGB = (((FeatureData[(int)Enum_LEDArea.OnboardLED + 4] & 0x80) >> 7) == 0x01) ? true : false;
            CombineJPIPE1 = (((FeatureData[(int)Enum_LEDArea.OnboardLED + 8] >> 4) & 0x01) == 0x01) ? true : false;
            CombineJPIPE2 = (((FeatureData[(int)Enum_LEDArea.OnboardLED + 8] >> 5) & 0x01) == 0x01) ? true : false;
            CombineJRAINBOW1 = (((FeatureData[(int)Enum_LEDArea.OnboardLED + 8] >> 1) & 0x01) == 0x01) ? true : false;
            CombineJRAINBOW2 = (((FeatureData[(int)Enum_LEDArea.OnboardLED + 8] >> 2) & 0x01) == 0x01) ? true : false;
            CombineJCORSAIR = (((FeatureData[(int)Enum_LEDArea.OnboardLED + 8] >> 3) & 0x01) == 0x01) ? true : false;
        }

        public void Get_StyleSetting(byte LEDArea, ref byte LightingMode, ref byte Speed, ref byte Brightness, ref byte ColorSelection)
        {
            // Inverse of Set_StyleSetting. Brightness uses mask 0x1F on bits 2-6, so 0xA9 yields
            // speed 1 and brightness 10, and bit 7 is ignored.
            LightingMode = (byte)(FeatureData[LEDArea]);
            Speed = (byte)(FeatureData[LEDArea + 4] & 0x03);
            Brightness = (byte)((FeatureData[LEDArea + 4] >> 2)& 0x1F);
            ColorSelection = (byte)((FeatureData[LEDArea + 8] & 0x80) >> 7);
        }

        public void Get_ColorSetting(byte LEDArea, ref byte Color1_R, ref byte Color1_G, ref byte Color1_B, ref byte Color2_R, ref byte Color2_G, ref byte Color2_B)
        {
            // LEDArea is not range-checked. The two colour triples are read from the same offsets
            // Set_ColorSetting writes.
            Color1_R = (byte)(FeatureData[LEDArea + 1]);
            Color1_G = (byte)(FeatureData[LEDArea + 2]);
            Color1_B = (byte)(FeatureData[LEDArea + 3]);
            Color2_R = (byte)(FeatureData[LEDArea + 5]);
            Color2_G = (byte)(FeatureData[LEDArea + 6]);
            Color2_B = (byte)(FeatureData[LEDArea + 7]);
        }

        public bool Get_CurrentLedSetting()
        {
            // Reads the device's lighting report into FeatureData in place, replacing any local
            // edits not yet sent.
            int Ret = PelravelHid.HID_Basic.GetFeature(device, FeatureData, MaxDataLength);
            // Lowers the JCORSAIR +9 byte by 4, one step of the quantity Set_DeviceSetting stores
            // shifted left by 2: raw 24 (quantity 6) becomes 20 (quantity 5). It runs even if the
            // read failed. A raw value below 4 wraps around under the default unchecked
            // arithmetic.
            FeatureData[(int)Enum_LEDArea.JCORSAIR + 9] -= 4;

            if (Ret == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends a caller-supplied lighting image as the 185-byte feature report.
        /// </summary>
        public bool Set_AllBoard(byte[] data)
        {
            // Requires at least MaxDataLength bytes and 0x52 in byte 0. Only the first
            // MaxDataLength bytes are sent, so a longer array's tail is ignored.
            if (data.Length < MaxDataLength)
            {
                return false;
            }

            if (data[0] == (byte)(0x52) && data.Length >= MaxDataLength)
            {
                if (PelravelHid.HID_Basic.SetFeature(device, data, (ulong)(MaxDataLength)) == 1)
                {
                    return true;
                }
            }

            return false;
        }

        public bool Get_AllBoard(byte[] data)
        {
            if (data.Length < MaxDataLength)
            {
                return false;
            }

            // Same checks as Set_AllBoard, so the caller must put 0x52 in data[0] before the read.
            if (data[0] == (byte)(0x52) && data.Length >= MaxDataLength)
            {
                if (PelravelHid.HID_Basic.GetFeature(device, data, (ulong)(MaxDataLength)) == 1)
                {
                    return true;
                }
            }

            return false;
        }

        public bool Set_Volume(byte main, byte left, byte right)
        {
            int Ret = 1;
            byte[] abyData = new byte[OLEDDataLength];
            byte mainByte, leftByte, rightByte;

            // Padded with 0xCC like the firmware queries; the three levels go in bytes 3-5.
            for (int i = 0; i < abyData.Length; i++)
            {
                abyData[i] = 0xCC;
            }

            mainByte = main;
            leftByte = left;
            rightByte = right;

            // Each level is capped at 100, so 150 is sent as 100.
            if (mainByte > 100)
            {
                mainByte = 100;
            }
            if (leftByte > 100)
            {
                leftByte = 100;
            }
            if (rightByte > 100)
            {
                rightByte = 100;
            }

            abyData[0] = 0x01;
            abyData[1] = 0xC0;
            abyData[3] = mainByte;
            abyData[4] = leftByte;
            abyData[5] = rightByte;

            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, abyData, (uint)(abyData.Length));

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_CPU_Message(string Message)
        {
            // The text starts at byte 2. The 60-character cap leaves bytes 62 and 63 zero in the
            // 64-byte report. ASCII encoding yields one byte per character, so exactly
            // Message.Length bytes are copied, and characters outside ASCII arrive as '?'.
            if (Message.Length > 60)
            {
                return false;
            }

            byte[] writeBuffer = new byte[OLEDDataLength];
            // Byte 0 is 208 (0xD0), the prefix every OLED command here uses. Byte 1 selects the
            // command: 144 here, 145 and 146 in the two message methods that follow.
            writeBuffer[0] = 208;
            writeBuffer[1] = 144;
            System.Text.Encoding.ASCII.GetBytes(Message);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes(Message), 0, writeBuffer, 2, Message.Length);

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_Memory_Message(string Message)
        {
            if (Message.Length > 60)
            {
                return false;
            }

            // Same layout as Set_OLED_CPU_Message, with command byte 145.
            byte[] writeBuffer = new byte[OLEDDataLength];
            writeBuffer[0] = 208;
            writeBuffer[1] = 145;
            System.Text.Encoding.ASCII.GetBytes(Message);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes(Message), 0, writeBuffer, 2, Message.Length);

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_VGA_Message(string Message)
        {
            if (Message.Length > 60)
            {
                return false;
            }

            // Same layout as Set_OLED_CPU_Message, with command byte 146.
            byte[] writeBuffer = new byte[OLEDDataLength];
            writeBuffer[0] = 208;
            writeBuffer[1] = 146;
            System.Text.Encoding.ASCII.GetBytes(Message);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes(Message), 0, writeBuffer, 2, Message.Length);

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_ShowHWMonitor(bool[] showArea)
        {
            // Requires at least 30 flags (Enum_Maximum). True entries set their byte to 0x01;
            // false entries leave the byte zero.
            if (showArea.Length < 30)
            {
                return false;
            }

            byte[] writeBuffer = new byte[OLEDDataLength];
            writeBuffer[0] = 208;
            writeBuffer[1] = 113;

            // Every check below follows report byte = enum index + 2, so SYSFAN8 (9) sets byte 11
            // and DEMOMode (26) sets byte 28.
            if (showArea[(int)Enum_OLED_HWMonitorOffset.CPUFAN])
            {
                writeBuffer[2] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.PUMPFAN])
            {
                writeBuffer[3] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.SYSFAN1])
            {
                writeBuffer[4] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.SYSFAN2])
            {
                writeBuffer[5] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.SYSFAN3])
            {
                writeBuffer[6] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.SYSFAN4])
            {
                writeBuffer[7] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.SYSFAN5])
            {
                writeBuffer[8] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.SYSFAN6])
            {
                writeBuffer[9] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.SYSFAN7])
            {
                writeBuffer[10] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.SYSFAN8])
            {
                writeBuffer[11] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.CPU1])
            {
                writeBuffer[12] = 0x01;
            }
            if (showArea[(int)Enum_OLED_HWMonitorOffset.CPU2])
            {
                writeBuffer[13] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.SYS])
            {
                writeBuffer[14] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.MOS])
            {
                writeBuffer[15] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.PCH])
            {
                writeBuffer[16] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.PCIE_1])
            {
                writeBuffer[17] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.PCIE_4])
            {
                writeBuffer[18] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.M2])
            {
                writeBuffer[19] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.Sensors1])
            {
                writeBuffer[20] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.Sensors2])
            {
                writeBuffer[21] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.CPU])
            {
                writeBuffer[22] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.DDR])
            {
                writeBuffer[23] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.MSILogo])
            {
                writeBuffer[24] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.GIF])
            {
                writeBuffer[25] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.SystemMessage])
            {
                writeBuffer[26] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.GAMEBOOT])
            {
                writeBuffer[27] = 0x01;
            }

            if (showArea[(int)Enum_OLED_HWMonitorOffset.DEMOMode])
            {
                writeBuffer[28] = 0x01;
            }

            // DeleteProfile is 29, so it maps to byte 31. Bytes 29 and 30 stay zero because
            // indices 27 and 28 are never read.
            if (showArea[(int)Enum_OLED_HWMonitorOffset.DeleteProfile])
            {
                writeBuffer[31] = 0x01;
            }

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_ShowGAMEBOOT(byte Selection, string Message)
        {
            if (Message.Length > 60)
            {
                return false;
            }

            // Selection is capped at 16. Byte 2 holds it, so the text starts one byte later than
            // in the other messages, at byte 3; 3 + 60 still fits in 64.
            byte selection = Selection;

            if (Selection > 16)
            {
                selection = 16;
            }

            byte[] writeBuffer = new byte[OLEDDataLength];
            writeBuffer[0] = 208;
            writeBuffer[1] = 115;
            writeBuffer[2] = selection;
            System.Text.Encoding.ASCII.GetBytes(Message);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes(Message), 0, writeBuffer, 3, Message.Length);

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_ShowProfile()
        {
            // Parameterless OLED commands send only the two header bytes, with the rest of the
            // report zero.
            byte[] writeBuffer = new byte[OLEDDataLength];
            writeBuffer[0] = 208;
            writeBuffer[1] = 112;

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_ShowSystemMessage()
        {
            byte[] writeBuffer = new byte[OLEDDataLength];
            writeBuffer[0] = 208;
            writeBuffer[1] = 114;

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_ShowDEMOMode()
        {
            byte[] writeBuffer = new byte[OLEDDataLength];
            writeBuffer[0] = 208;
            writeBuffer[1] = 119;
            // Unlike the other parameterless commands, this one also sets byte 2 to 0xFF.
            writeBuffer[2] = 0xFF;

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_ShowDisable()
        {
            byte[] writeBuffer = new byte[OLEDDataLength];
            writeBuffer[0] = 208;
            writeBuffer[1] = 127;

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Set_OLED_StartISPProcess()
        {
            byte[] writeBuffer = new byte[OLEDDataLength];
            writeBuffer[0] = 208;
            // Write only; nothing is read after command 250.
            writeBuffer[1] = 250;

            if (PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength) == 1)
            {
                return true;
            }

            return false;
        }

        public bool Get_OLED_FwVersion(ref byte version)
        {
            int Ret = 1;
            byte[] writeBuffer = new byte[OLEDDataLength];
            byte[] readBuffer = new byte[OLEDDataLength];
            
            writeBuffer[0] = 208;
            writeBuffer[1] = 240;

            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength);
            // Waits 10 ms before reading. The version is reply byte 2 and is assigned even if the
            // exchange failed.
            System.Threading.Thread.Sleep(10);

            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, readBuffer, OLEDDataLength);

            version = readBuffer[2];

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Get_OLED_GIFChecksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int Ret = 1;
            byte[] writeBuffer = new byte[OLEDDataLength];
            byte[] readBuffer = new byte[OLEDDataLength];

            writeBuffer[0] = 208;
            writeBuffer[1] = 194;

            // There is no pause between the request and the read here, unlike the firmware
            // queries.
            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength);

            readBuffer = new byte[OLEDDataLength];
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, readBuffer, OLEDDataLength);

            // The checksum arrives little-endian: byte 2 is the low half and byte 3 the high half.
            // Set_OLED_UploadGIF compares them with its own sum.
            highCheckSum = readBuffer[3];
            lowCheckSum = readBuffer[2];

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        public bool Get_OLED_M481Checksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int Ret = 1;
            byte[] writeBuffer = new byte[OLEDDataLength];
            byte[] readBuffer = new byte[OLEDDataLength];

            writeBuffer[0] = 208;
            writeBuffer[1] = 241;

            Ret &= PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength);
            Ret &= PelravelHid.HID_Basic.ReadDeviceInput(device, readBuffer, OLEDDataLength);

            // Same little-endian order as Get_OLED_GIFChecksum, for command 241.
            highCheckSum = readBuffer[3];
            lowCheckSum = readBuffer[2];

            if (Ret == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uploads a file to the display in four stages: read and sum the file, announce its
        /// length, stream it in 60-byte chunks, then compare the device's 16-bit checksum with the
        /// local sum. It returns false on a read problem, a write failure or a checksum mismatch.
        /// </summary>
        public bool Set_OLED_UploadGIF(string fileName)
        {
            int attempts = 1;
            int fileByteLength = 0;
            int Checksum = 0;
            byte[] writeBuffer = new byte[OLEDDataLength];
            byte[] readBuffer = new byte[131072];

            try
            {
                System.IO.FileStream fs = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                System.IO.BinaryReader r = new System.IO.BinaryReader(fs);

                fileByteLength = Convert.ToInt32(fs.Length);

                // Files of 131072 bytes (128 KiB) or more are refused.
                if (fileByteLength >= 131072)
                {
                    return false;
                }

                readBuffer = r.ReadBytes(Convert.ToInt32(fs.Length));

                // The checksum is a plain int sum of all bytes, and only its low 16 bits are
                // compared later. A sum of 0x1234A is checked as low 0x4A and high 0x23.
                for (int i = 0; i < readBuffer.Length; i++)
                {
                    Checksum = Checksum + readBuffer[i];
                }

                r.Close();
                fs.Close();
            }
            catch
            {
                // Any exception while opening or reading, such as a missing file, turns into a
                // false return.
                return false;
            }

            // Guards against ReadBytes returning fewer bytes than the stream length reported.
            if (readBuffer.Length != fileByteLength)
            {
                return false;
            }

            GIFLenth = fileByteLength;

            writeBuffer[0] = 0xD0;
            writeBuffer[1] = 0xC0;
            // The length goes out little-endian in bytes 2-5, so 5000 (0x1388) is sent as 0x88,
            // 0x13, 0x00, 0x00.
            writeBuffer[2] = (byte)(fileByteLength & 0xFF);
            writeBuffer[3] = (byte)((fileByteLength >> 8) & 0xFF);
            writeBuffer[4] = (byte)((fileByteLength >> 16) & 0xFF);
            writeBuffer[5] = (byte)((fileByteLength >> 24) & 0xFF);
            attempts &= PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, OLEDDataLength);
            if (attempts != 1)
            {
                return false;
            }
            // Waits 100 ms per whole 4096 bytes plus 300 ms before sending data. For 10000 bytes
            // that is (2 + 3) × 100 = 500 ms.
            System.Threading.Thread.Sleep(((fileByteLength / 4096) + 3) * 100);

            long dealLength = 0;
            while (dealLength < fileByteLength)
            {
                // Clearing before each chunk pads a short final chunk with zeros instead of the
                // previous chunk's bytes.
                Array.Clear(writeBuffer, 0, writeBuffer.Length);

                // Each packet carries at most 60 data bytes after the two header bytes, so a
                // 130-byte file goes out as 60, 60 and 10.
                var remainByte = (fileByteLength - dealLength);
                if (remainByte > 60)
                {
                    remainByte = 60;
                }

                writeBuffer[0] = 0xD0;
                writeBuffer[1] = 0xC1;
                Array.Copy(readBuffer, dealLength, writeBuffer, 2, remainByte);
                dealLength += remainByte;
                UpdateIndex = (int)dealLength;
                attempts &= PelravelHid.HID_Basic.WriteDeviceOutput(device, writeBuffer, (uint)(writeBuffer.Length));

                if (attempts != 1)
                {
                    return false;
                }

                // 12 ms between chunks. A 120000-byte file needs 2000 chunks, which is about 24 s
                // of pauses alone.
                System.Threading.Thread.Sleep(12);
            }

            System.Threading.Thread.Sleep(100);

            byte highByte = 0;
            byte lowByte = 0;

            // The return value of the checksum read is ignored; the two comparisons below are the
            // only check on the reply.
            Get_OLED_GIFChecksum(ref highByte, ref lowByte);
            if (lowByte != (Checksum & 0xFF))
            {
                return false;
            }
            if (highByte != ((Checksum >> 8) & 0xFF))
            {
                return false;
            }

            return true;


        }

        /// <summary>
        /// Writes into one byte. nValue 1 sets bit nPos and 0 clears it; a larger value writes its
        /// lowest ValueLength bits starting at nPos. nPos 1, nValue 5, ValueLength 3 sets bits 1
        /// and 3 and clears bit 2. With the default ValueLength of 1, a value such as 2 writes only
        /// its bit 0, so the bit is cleared. A position outside 0-7, or a negative value, leaves
        /// the byte unchanged.
        /// </summary>
        void SetBitValue(ref byte szTemp, int nPos, int nValue, int ValueLength = 1)
        {
            if (nPos < 8 && nPos >= 0)
            {
                if (nValue == 1)
                {
                    szTemp = unchecked(szTemp |= (byte)(1 << nPos));
                }
                else if (nValue == 0)
                {
                    szTemp = unchecked(szTemp &= (byte)~(1 << nPos));
                }
                else if (nValue > 1)
                {
                    for (byte i = 0; i < ValueLength; i++)
                    {
                        byte valueSum = unchecked((byte)(1 << i));

                        if ((nValue & valueSum) >= 1)
                        {
                            szTemp = unchecked(szTemp |= (byte)(1 << nPos + i));
                        }
                        else if ((nValue & valueSum) == 0)
                        {
                            szTemp = unchecked(szTemp &= (byte)~(1 << nPos + i));
                        }
                    }
                }
            }
        }

        private bool FindDeviceData(ushort pid)
        {
            // Searches the calling assembly for a class whose full name contains "DeviceData.MB"
            // and whose name contains the fixed prefix followed by the PID in uppercase hex
            // without padding. For 0x7D26 that suffix is "7D26".
            IEnumerable<Type> types = from t in Assembly.GetCallingAssembly().GetTypes()
                                      where t.FullName.Contains("DeviceData.MB") && t.IsClass && t.Name.Contains("NuvotonMCU_" + pid.ToString("X"))
                                      select t;

            object o = null;
            bool Ret = false;

            // Only the first match is used. If GetInstance returns null, the cast also gives null
            // and DeviceData becomes null. With no match, DeviceData keeps the instance Init
            // created and the method returns false.
            foreach (Type t in types)
            {
                System.Console.WriteLine("No:" + t.Name);

                o = GetInstance(t.FullName);
                this.DeviceData = (DeviceData.LedDeviceData)o;
                Ret = true;
                break;
            }

            return Ret;
        }
        /// <summary>
        /// Resolves a type by full name, first through Type.GetType and then in each assembly
        /// loaded in the current domain, and creates it with its parameterless constructor. Any
        /// exception is swallowed and gives null, as does a name no assembly resolves.
        /// </summary>
        private object GetInstance(string strFullyQualifiedName)
        {
            try
            {
                Type type = Type.GetType(strFullyQualifiedName);
                if (type != null)
                    return Activator.CreateInstance(type);
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = asm.GetType(strFullyQualifiedName);
                    if (type != null)
                        return Activator.CreateInstance(type);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }


        /// <summary>
        /// Builds and sends one per-LED feature report for a header (Jtype) and area, with the
        /// colours of consecutive LEDs from LED 0 onward.
        /// </summary>
        public bool Set_PerLed_720byte(byte Jtype, byte Area, byte[] RgbData)
        {
            int Ret = 1;
            // An array shorter than one LED is replaced by three zeros. With the cleared buffer,
            // that sends every LED black, which is how Set_ClearPerLed works.
            if (RgbData.Length < 3)
            {
                RgbData = new byte[3];
            }

            // 720 bytes is the payload capacity (PerLedDataLength 725 minus the 5-byte header), so
            // a longer array is refused.
            if (RgbData.Length > 720)
            {
                return false;
            }

            // Clears the whole report, so LEDs beyond RgbData's length are sent as zero.
            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);
            FeatureData_PerLED[0] = (byte)'S';
            FeatureData_PerLED[1] = (byte)'%';
            FeatureData_PerLED[2] = Jtype;
            FeatureData_PerLED[3] = Area;

            // Colour data starts at byte 5; byte 4 stays zero.
            Array.Copy(RgbData, 0, FeatureData_PerLED, 5, RgbData.Length);
            Ret = Ret & PelravelHid.HID_Basic.SetFeature(device, FeatureData_PerLED, (uint)FeatureData_PerLED.Length);
            // Pauses 13 ms after each per-LED report.
            System.Threading.Thread.Sleep(13);

            if (Ret == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates individual LEDs in the persistent buffer for the header, then sends the whole
        /// buffer.
        /// </summary>
        public bool Set_PerLed_Index(byte Jtype, byte Area, byte[,] IndexAndRGB)
        {
            bool Ret = true;
            byte[] RgbData = new byte[1];

            // Each row needs at least four columns: LED index, then R, G, B. Rows are applied in
            // order, so a repeated index ends with the last row's colour.
            if (IndexAndRGB.GetLength(1) < 4 || IndexAndRGB.GetLength(0) < 1 || IndexAndRGB.Rank != 2)
            {
                return false;
            }
            // Picks the persistent buffer for the header. JRAINBOW uses Area 0 or 1 to choose
            // between its two buffers.
            if (Jtype == (int)Enum_Jtype.JONBOARD)
            {
                RgbData = PerLedRGB_JONBOARD;
            }
            else if (Jtype == (int)Enum_Jtype.JRAINBOW)
            {
                if (Area == 0)
                {
                    RgbData = PerLedRGB_JRAINBOW1;
                }
                else if (Area == 1)
                {
                    RgbData = PerLedRGB_JRAINBOW2;
                }
            }
            else if (Jtype == (int)Enum_Jtype.JCORSAIR)
            {
                RgbData = PerLedRGB_JCORSAIR;
            }

            for (int i = 0; i < IndexAndRGB.GetLength(0); i++)
            {
                // LED n occupies bytes 3n to 3n + 2, so the index must be below 240; index 239
                // writes bytes 717-719.
                RgbData[IndexAndRGB[i, 0] * 3] = IndexAndRGB[i, 1];
                RgbData[IndexAndRGB[i, 0] * 3 + 1] = IndexAndRGB[i, 2];
                RgbData[IndexAndRGB[i, 0] * 3 + 2] = IndexAndRGB[i, 3];
            }

            // Sends the whole buffer, including LEDs set by earlier calls.
            Ret = Ret & Set_PerLed_720byte(Jtype, Area, RgbData);
            return Ret;
        }

        /// <summary>
        /// Sends an 'S' report with zero Jtype and Area, then waits 20 ms. The result reflects only
        /// whether the library accepted the feature report.
        /// </summary>
        public bool IsPerLEDSupport()
        {
            int Ret = 1;

            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);
            FeatureData_PerLED[0] = (byte)'S';
            FeatureData_PerLED[1] = (byte)(0x00);
            FeatureData_PerLED[2] = (byte)(0x00);
            FeatureData_PerLED[3] = (byte)(0x00);
            Ret = Ret & PelravelHid.HID_Basic.SetFeature(device, FeatureData_PerLED, (uint)FeatureData_PerLED.Length);
            System.Threading.Thread.Sleep(20);

            if (Ret == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Steps in order. The zone gets mode 37, speed 1, brightness 10 and user colours in
        /// FeatureData, and its colour buffer is zeroed. Sync flags are then set, the image is sent
        /// without the save flag, and only after that is the per-LED data cleared. The return value
        /// covers only the lighting send, not the clear.
        /// </summary>
        public bool Set_SwitchToPerLEDMode(byte Jtype, byte Area)
        {
            bool Ret = true;
            switch (Jtype)
            {
                case (int)Enum_Jtype.JONBOARD:
                    Set_StyleSetting((int)Enum_LEDArea.OnboardLED, 37, 1, 10, 1);
                    PerLedRGB_JONBOARD = new byte[720];
                    break;
                case (int)Enum_Jtype.JRAINBOW:
                    if (Area == 0)
                    {
                        PerLedRGB_JRAINBOW1 = new byte[720];
                        // JRAINBOW1 gets cycle count 200 and JRAINBOW2 gets 240; any other Area
                        // changes nothing in this branch.
                        Set_CycleNum(0, 200);
                        Set_StyleSetting((int)Enum_LEDArea.JRAINBOW1, 37, 1, 10, 1);
                    }
                    else if (Area == 1)
                    {
                        PerLedRGB_JRAINBOW2 = new byte[720];
                        Set_CycleNum(1, 240);
                        Set_StyleSetting((int)Enum_LEDArea.JRAINBOW2, 37, 1, 10, 1);
                    }
                    break;
                case (int)Enum_Jtype.JCORSAIR:
                    PerLedRGB_JCORSAIR = new byte[720];
                    Set_StyleSetting((int)Enum_LEDArea.JCORSAIR, 37, 1, 10, 1);
                    // Reads the current corsair flags before overwriting them. An SP fan setup
                    // stays SP fans with quantity 5; anything else becomes an HD stripe with
                    // quantity 1 and cycle count 240.
                    byte FanType = (byte)((FeatureData[(int)Enum_LEDArea.JCORSAIR + 8] & 0x0E) >> 1);
                    byte StripeOrFan = (byte)(FeatureData[(int)Enum_LEDArea.JCORSAIR + 8] & 0x01);
                    if (FanType == (byte)(Enum_FanType.SP) && StripeOrFan == (byte)(Enum_StripeOrFan.Fan))
                    {
                        Set_DeviceSetting((byte)(Enum_StripeOrFan.Fan), (byte)(Enum_FanType.SP), 5, (byte)(Enum_LL120OuterIndividual.UnIndividual));
                    }
                    else
                    {
                        Set_CycleNum((int)Enum_CycleNum.JCORSAIR_Stripe, 240);
                        Set_DeviceSetting((byte)(Enum_StripeOrFan.Stripe), (byte)(Enum_FanType.HD), 1, (byte)(Enum_LL120OuterIndividual.UnIndividual));
                    }
                    break;

            }
            // Turns sync on and combines JRGB, JPIPE1 and JPIPE2, while JRAINBOW1, JRAINBOW2 and
            // JCORSAIR stay uncombined.
            Set_BoardSyncSetting(true, true, true, true, false, false, false);
            // Sends FeatureData with save flag 0, which also carries any other pending edits.
            Ret &= Set_SendLedSetting(false);
            // The result of the clear is not checked.
            Set_ClearPerLed(Jtype, Area);
            return Ret;
        }

        public bool Set_ClearPerLed(byte Jtype, byte Area)
        {
            bool Ret = true;
            // A three-byte zero array passes through Set_PerLed_720byte, whose cleared 725-byte
            // report turns every LED of the selected header black.
            byte[] RgbData = new byte[3];
            Ret = Ret & Set_PerLed_720byte(Jtype, Area, RgbData);
            return Ret;
        }

        /*
         * Key : LED All Zone Setting
         * Value : Disable
         */
        public void Set_AllDisable()
        {
            // Each Set_All helper follows the same pattern: sync and combine every header, program
            // only the onboard zone, and send without the save flag. Here the colours are all
            // black as well.
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((int)Enum_LEDArea.OnboardLED, 0, 1, 10, 1);      //74;  0000 0000
            Set_ColorSetting((int)Enum_LEDArea.OnboardLED, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00);
            Set_SendLedSetting(false);
        }

        /*
         * Key : LED All Zone Setting
         * Value : Static
         */
        public void Set_AllStatic(byte R,byte G,byte B)
        {
            // Both colour slots get the same RGB value, with speed Medium (1) and brightness
            // Level_100 (10).
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((int)Enum_LEDArea.OnboardLED, 1, 1, 10, 1);      //74;  0000 0001  static
            Set_ColorSetting((int)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /*
         * Key : LED All Zone Setting
         * Value : Flashing
         */
        public void Set_AllFlashing(byte R, byte G, byte B)
        {
            // Same sequence as Set_AllStatic with mode 3. The send's result is discarded, so a
            // failed send is not reported.
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((int)Enum_LEDArea.OnboardLED, 3, 1, 10, 1);      //74;  0000 0011  Flashing
            Set_ColorSetting((int)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /*
         * Key : LED All Zone Setting
         * Value : Breathing
         */
        public void Set_AllBreathing(byte R, byte G, byte B)
        {
            // Same sequence as Set_AllStatic with mode 2; the send's result is discarded here too.
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((int)Enum_LEDArea.OnboardLED, 2, 1, 10, 1);      //74;  0000 0010  Breathing
            Set_ColorSetting((int)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }
        
        /*
         * Key : RainbowWave
         * Value : Sync, Combine, 1
         */

        public void Set_AllRainbowWave()
        {
            // Mode 26, with colour selection 1 and both colour slots black.
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((int)Enum_LEDArea.OnboardLED, 26, 1, 10, 1);      //74;  0001 1010  RainbowWave
            Set_ColorSetting((int)Enum_LEDArea.OnboardLED, 0, 0, 0, 0, 0, 0);
            Set_SendLedSetting(false);
        }
    }
}
