/*
 * Drives a USB HID lighting controller, found under vendor ID VID_7ZW0, that also has an OLED
 * screen, a buzzer and a FanControl object, by building byte reports and passing them to
 * HID_Basic. The static Is7ZW0Connected_* methods each probe one product-ID list and set a static
 * series flag. An Init_* call then opens the handle, reads the model index and passes the handle
 * to FanControl, and later commands use that handle. Lighting setters only edit the in-memory
 * 185-byte FeatureData image; nothing reaches the device until Set_SendLedSetting or Set_AllBoard
 * sends it as feature report 0x52, and Get_CurrentLedSetting reads it back into the same image.
 * OLED, firmware and buzzer commands are single 64-byte output reports, some followed by a read,
 * while per-LED colours go out as a 725-byte feature report 0x53. A 5-second timer can reopen the
 * handle based on the series flags, and CloseDevice stops that timer before it releases the
 * handle.
 */
using System;
using System.Threading;
using System.IO;
using PelravelHid;

namespace API_Coreliquid
{
    /// <summary>
    /// One instance owns one open handle in device, plus its own FeatureData image and per-LED
    /// caches. ModelIndex and the four series flags are static, so every instance shares them.
    /// </summary>
    public class PELRAVEL_7ZW0Led
    {
        /// <summary>
        /// Vendor ID passed to every probe, open and handle check in this class. The PID_7ZW3 to
        /// PID_7ZW8 values reappear as members of the SupportList_S, _X and _D enums, and those
        /// enums are what the probe and Init methods iterate.
        /// </summary>
        public const int VID_7ZW0 = 0x0DB0;
        public const int PID_7ZW0 = 0xCA00;
        public const int PID_7ZW2 = 0xCA02;
        public const int PID_7ZW3 = 0x6A04;
        public const int PID_7ZW4 = 0x6A05;
        public const int PID_7ZW5 = 0x6A10;
        public const int PID_7ZW6 = 0x6A11;
        public const int PID_7ZW7 = 0xEDFC;
        public const int PID_7ZW8 = 0x3474;
        public const int VID_7ZW0_Boot = 0x0416;
        public const int PID_7ZW0_Boot = 0x3F00;

        /// <summary>
        /// Length of the lighting feature report: report ID 0x52, then eighteen LED-area blocks of
        /// 10 or 11 bytes (183 bytes), then the save flag at index 0xB8 (184). This is exactly the
        /// length of FeatureData.
        /// </summary>
        private const int MaxDataLength = 185;
        /// <summary>
        /// Size of the per-LED feature report: a 5-byte header (ID 0x53, sub-command, connector
        /// code, area, one zero byte) plus 720 RGB bytes, which is room for 240 LEDs at 3 bytes
        /// each.
        /// </summary>
        private const int PerLedDataLength = 725;
        /// <summary>
        /// Size of the output and input reports used by the firmware, buzzer, LED-global and OLED
        /// commands. The packet-based image uploads carry 60 data bytes inside each report of this
        /// size.
        /// </summary>
        private const int OLEDDataLength = 64;
        private const int HWMonitorDataLength = 64;

        /// <summary>
        /// Model code shared across instances. It is -1 until an Init_* call with init true runs.
        /// After that it holds the byte from GetCurrentModelIndex, which is 0 when all five
        /// attempts fail.
        /// </summary>
        public static int ModelIndex = -1;
        /// <summary>
        /// Factory image with the same 185-byte layout as FeatureData; Set_ReturnToDefault copies
        /// it over FeatureData before sending.
        /// </summary>
        public byte[] DefaultFeatureData =
        {
                     0x52,                                                                              // Report ID
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // JRGB1
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // JPIPE1
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // JPIPE2
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,   0x14,   // JRAINBOW1
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,   0x14,   // JRAINBOW2
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x82,   0x4C,   0x0A,   // JCORSAIR
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // JCORSAIR_OuterLL120
                            0x1A,   0xFF,   0x00,   0x00,   0xA8,   0x00,   0xFF,   0x00,   0xBF,   0x00,           // OnboardLED
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED1
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED2
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED3
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED4
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED5
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED6
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED7
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED8
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED9
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED10
                     0x00                                                                               // Save
        };
        /// <summary>
        /// Working copy of the lighting feature report. The style, colour, sync, cycle and device
        /// setters change bytes here, Get_CurrentLedSetting overwrites it from the device, and
        /// Set_SendLedSetting sends it. Byte positions are the Enum_LEDArea block starts plus the
        /// per-block offsets used by those setters.
        /// </summary>
        public byte[] FeatureData =
        {
                     0x52,                                                                              // Report ID
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // JRGB1
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // JPIPE1
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // JPIPE2
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,   0x14,   // JRAINBOW1
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,   0x14,   // JRAINBOW2
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x82,   0x4C,   0x0A,   // JCORSAIR
                            0x01,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // JCORSAIR_OuterLL120
                            0x1A,   0xFF,   0x00,   0x00,   0xA8,   0x00,   0xFF,   0x00,   0xBF,   0x00,           // OnboardLED
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED1
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED2
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED3
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED4
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED5
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED6
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED7
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED8
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED9
                            0x20,   0xFF,   0x00,   0x00,   0x28,   0x00,   0xFF,   0x00,   0x80,   0x00,           // OnBoardLED10
                     0x00                                                                               // Save
        };
        /// <summary>
        /// Shared scratch buffer for the 0x53 per-LED report. Set_PerLed_720byte and
        /// IsPerLEDSupport clear it before each use, so nothing carries over from one call to the
        /// next.
        /// </summary>
        public byte[] FeatureData_PerLED = new byte[PerLedDataLength];
        public byte[] ByteArray_OLED_HWMonitorData = new byte[HWMonitorDataLength];


        /// <summary>
        /// Native HID handle. IntPtr.Zero means no device is open, which Timer_ReConnect_Task and
        /// IsHandleAvailable test for explicitly.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Product ID of the open device, set by Init_* and Init_WithOutCheckSupportList. The
        /// reconnect and handle checks compare it with the attributes the handle reports, and
        /// Set_PerLed_720byte uses it to choose connector numbering.
        /// </summary>
        public ushort PID = PID_7ZW0;
        /// <summary>
        /// Last model byte accepted by GetCurrentModelIndex; each query resets it to 0 before
        /// asking the device.
        /// </summary>
        public byte Current_ModelIndex = 0;
        /// <summary>
        /// Set to true when interface 0 cannot be opened and interface 1 is used instead.
        /// Set_OLED_UploadGIF and Set_OLED_UploadBanner then take the _SDK route rather than
        /// streaming 64-byte packets.
        /// </summary>
        public bool IsSupportHighSpeedImageUpdate = false;
        /// <summary>
        /// Milliseconds to sleep after each 60-byte image packet in the packet-based uploads; with
        /// the default 0, packets go back to back.
        /// </summary>
        public int Upload_Sleep_Time = 0;

        /* Timer Reconnect 
         */
        TimerCallback callback;
        /// <summary>
        /// Reconnect timer created by Timer_ReConnect_Start. It is null while stopped, which lets
        /// Timer_ReConnect_Stop be called more than once.
        /// </summary>
        Timer Timer_5s;


        /* PELRAVEL_7ZW0_FanControl
         */
        public PELRAVEL_7ZW0_FanControl FanControl = new PELRAVEL_7ZW0_FanControl();

        /// <summary>
        /// Cached per-LED colours, one 720-byte frame (240 LEDs × RGB) per connector or area.
        /// Set_PerLed_Index patches entries in place and resends the whole frame, so LEDs not named
        /// in a call keep their last colour until Set_SwitchToPerLEDMode swaps in a fresh zeroed
        /// array.
        /// </summary>
        private byte[] PerLedRGB_JONBOARD = new byte[720];
        private byte[] PerLedRGB_JRAINBOW1 = new byte[720];
        private byte[] PerLedRGB_JRAINBOW2 = new byte[720];
        private byte[] PerLedRGB_JCORSAIR = new byte[720];

        /// <summary>
        /// Series flags set by the Is7ZW0Connected_* probes. Timer_ReConnect_Task checks K, then S,
        /// X and D, and acts on the first flag that is true. Each probe updates only its own flag,
        /// so a flag from an earlier successful probe stays set until that same probe fails.
        /// </summary>
        private static bool bK_Series = false;
        private static bool bS_Series = false;
        private static bool bX_Series = false;
        private static bool bD_Series = false;
        /***************** SupportList */
        public enum SupportList_K
        {
            /// <summary>
            /// Each SupportList_* enum is the set of product IDs that its Is7ZW0Connected_*,
            /// IsDeviceConnect_* and Init_* methods accept. Enum.GetValues returns members sorted
            /// by value, and that sorted order is the order in which they are probed.
            /// </summary>
            MS_B130 = 0xB130
        }

        public enum SupportList_S
        {
            MS_7ZW3 = 0x6A04,
            MS_7ZW4 = 0x6A05
        }

        public enum SupportList_X
        {
            MS_7ZW5 = 0x6A10,
            MS_7ZW6 = 0x6A11
        }

        public enum SupportList_D
        {
            /// <summary>
            /// Because GetValues sorts by value rather than by declaration, 0x3474 is probed before
            /// 0xEDFC.
            /// </summary>
            MS_7ZW7 = 0xEDFC,
            MS_7ZW8 = 0x3474,
        }

        /***************** SupportModelIndex */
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

        /***************** Cmd Enum ******************************/
        public enum Enum_Jtype
        {
            /// <summary>
            /// Connector codes accepted by the per-LED methods. Set_PerLed_720byte adds 1 for
            /// devices other than PID 0x7B10 and 0x7C34, which turns these into the matching
            /// Enum_Jtype_7C70 values (3→4, 4→5, 5→6).
            /// </summary>
            JRAINBOW = 0x3,
            JCORSAIR = 0x4,
            JONBOARD = 0x5
        }
        public enum Enum_Jtype_7C70
        {
            JRAINBOW = 0x4,
            JCORSAIR = 0x5,
            JONBOARD = 0x6
        }
        /// <summary>
        /// Stored in bit 0 of FeatureData[0x3D] by Set_DeviceSetting.
        /// </summary>
        public enum Enum_StripeOrFan
        {
            Stripe = 0x00,
            Fan = 0x01
        }

        /// <summary>
        /// Stored from bit 1 upward in FeatureData[0x3D]; Get_DeviceSetting reads it back from bits
        /// 3..1.
        /// </summary>
        public enum Enum_FanType
        {
            SP = 0x00,
            HD = 0x01,
            LL = 0x02
        }


        /// <summary>
        /// Written as bit 0 of FeatureData[0x52] by Set_BoardSyncSetting.
        /// </summary>
        public enum Enum_OnboardSync
        {
            UnSync = 0x00,
            Sync = 0x01
        }

        public enum Enum_CombineJRGB
        {
            UnCombine = 0x00,
            Combine = 0x01
        }

        /// <summary>
        /// Selector for Set_CycleNum, not a byte offset. Each member picks the FeatureData byte
        /// that holds that connector's cycle count.
        /// </summary>
        public enum Enum_CycleNum
        {
            JRAINBOW1 = 0x00,
            JRAINBOW2 = 0x01,
            JCORSAIR_Stripe = 0x02,
            JPIPE1 = 0x03,
            JPIPE2 = 0x04
        }

        /// <summary>
        /// Stored in bit 0 of FeatureData[0x48], which is offset 8 of the JCORSAIR_OuterLL120
        /// block.
        /// </summary>
        public enum Enum_LL120OuterIndividual
        {
            UnIndividual = 0x00,
            Individual = 0x01
        }


        /// <summary>
        /// Start offset of each LED-area block inside FeatureData, right after report ID byte 0.
        /// Within a block the setters use +0 for lighting mode, +1..+3 for colour 1 RGB, +4 for
        /// brightness (bits 6..2) and speed (bits 1..0), +5..+7 for colour 2 RGB, and bit 7 of +8
        /// for colour selection. Blocks are 10 bytes, except JRAINBOW1, JRAINBOW2 and JCORSAIR,
        /// which are 11; for example, 0x1F + 11 = 0x2A.
        /// </summary>
        public enum Enum_LEDArea
        {
            JRGB1 = 0x01,           // JONBOARD led head
            JPIPE1 = 0x0B,
            JPIPE2 = 0x15,
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x2A,
            JCORSAIR = 0x35,
            JCORSAIR_OuterLL120 = 0x40,
            OnboardLED = 0x4A,      // JONBOARD led
            OnBoardLED1 = 0x54,
            OnBoardLED2 = 0x5E,
            OnBoardLED3 = 0x68,
            OnBoardLED4 = 0x72,
            OnBoardLED5 = 0x7C,
            OnBoardLED6 = 0x86,
            OnBoardLED7 = 0x90,
            OnBoardLED8 = 0x9A,
            OnBoardLED9 = 0xA4,
            OnBoardLED10 = 0xAE,    // JONBOARD led tail
            /// <summary>
            /// Same value as OnBoardLED10, so a switch over this enum cannot list both members.
            /// </summary>
            JRGB2 = 0xAE,           // JONBOARD led tail
        }

        /// <summary>
        /// Alternate names for existing block offsets: JRAINBOW2 here is the JCORSAIR block (0x35),
        /// and JRAINBOW3 is the JRAINBOW2 block (0x2A).
        /// </summary>
        public enum Enum_LEDArea_4459
        {
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x35,
            JRAINBOW3 = 0x2A,
            OnboardLED = 0x4A,      // JONBOARD led
        }

        /// <summary>
        /// Same idea, used by Set_DirectionSetting_B931Only: JRAINBOW4 and JRAINBOW5 reuse the
        /// JPIPE1 and JPIPE2 blocks, and that method writes bit 0 at offset +8 of each listed
        /// block.
        /// </summary>
        public enum Enum_LEDArea_B931
        {
            JRAINBOW1 = 0x1F,
            JRAINBOW2 = 0x35,
            JRAINBOW3 = 0x2A,
            JRAINBOW4 = 0x0B,
            JRAINBOW5 = 0x15,
            OnboardLED = 0x4A,      // JONBOARD led
        }

        /// <summary>
        /// Value stored at block offset +0. End (0x28) is the exclusive bound: Set_StyleSetting
        /// turns any value at or above it into Disable.
        /// </summary>
        public enum Enum_LightingMode
        {
            Disable = 0x00,
            NoAnimation = 0x01,
            Breathing = 0x02,
            Flashing = 0x03,
            DoubleFlashing = 0x04,
            Lighting = 0x05,
            PELRAVELMarquee = 0x06,
            Meteor = 0x07,
            WaterDrop = 0x08,
            PELRAVELRainbow = 0x09,
            POP = 0x0A,             //PerLED Mode
            RAP = 0x0B,             //PerLED Mode
            JAZZ = 0x0C,            //PerLED Mode
            Play = 0x0D,            //PerLED Mode
            Movie = 0x0E,           //PerLED Mode
            ColorRing = 0x0F,
            Planetary = 0x10,
            DoubleMeteor = 0x11,
            Energy = 0x12,
            Blink = 0x13,           //PerLED Mode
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
            Random = 0x1F,          //PerLED Mode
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
        /// Stored in bits 1..0 at block offset +4; Set_StyleSetting caps anything above High at
        /// High.
        /// </summary>
        public enum Enum_Speed
        {
            Low = 0x00,
            Medium = 0x01,
            High = 0x02
        }

        /// <summary>
        /// Stored in bits 6..2 at block offset +4, and Set_StyleSetting caps values above
        /// Level_100. For example, Level_100 with Medium speed packs as (10 &lt;&lt; 2) | 1 = 0x29.
        /// </summary>
        public enum Enum_Brightness
        {
            Off = 0x00,
            Level_10 = 0x01,
            Level_20 = 0x02,
            Level_30 = 0x03,
            Level_40 = 0x04,
            Level_50 = 0x05,
            Level_60 = 0x06,
            Level_70 = 0x07,
            Level_80 = 0x08,
            Level_90 = 0x09,
            Level_100 = 0x0A
        }


        /// <summary>
        /// Stored in bit 7 at block offset +8.
        /// </summary>
        public enum Enum_ColorSelection
        {
            RainbowColor = 0x00,
            UserDefined = 0x01
        }

        /***************** OLED_HWMonitorOffset ************/
        public enum Enum_OLED_HWMonitorOffset
        {
            /// <summary>
            /// Each value plus 2 is the byte that Set_OLED_ShowHWMonitor sets to 0x01. Enum_Maximum
            /// (7) is skipped, and it equals the minimum flag-array length that method requires.
            /// </summary>
            CPU_Freq = 0x00,
            CPU_Temp = 0x01,
            GPU_MemoryFrequency = 0x02,
            GPU_Usage = 0x03,
            FAN_PUMP = 0x04,
            FAN_RADIATOR = 0x05,
            FAN_CPUMOS = 0x06,
            Enum_Maximum
        }

        /***************** OLED_ProfileType ******************/
        public enum Enum_OLED_ProfileType
        {
            /// <summary>
            /// Values for byte 2 of the 0x70 and 0x79 OLED commands; they are the default arguments
            /// of Set_OLED_ShowProfile and Set_OLED_ShowBanner.
            /// </summary>
            Default = 0x00,
            UserProfile = 0x01
        }


        /***************** FanMode ***************************/
        public enum FanMode
        {
            Silent = 0x00,
            Balance = 0x01,
            Game = 0x02,
            Customize = 0x03,
            Default = 0x04,
            Smart = 0x05
        }



        /* 7ZW0 Control Flow */
        public static ushort Is7ZW0Connected_K()
        {
            // Probes each PID in SupportList_K on HID interface 0, then on interface 1, and
            // returns the first PID that answers with bK_Series set. If nothing answers, it clears
            // bK_Series and returns 0.
            int retFlag = 0;
            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_K)))
            {
                retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)itemSupport, 0x00);
                if (retFlag == 1) { bK_Series = true; return (ushort)itemSupport; }

                retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)itemSupport, 0x01);
                if (retFlag == 1) { bK_Series = true; return (ushort)itemSupport; }
            }
            bK_Series = false;
            return 0;
        }

        /// <summary>
        /// Same probe over SupportList_S. For example, with only 0x6A05 attached, 0x6A04 fails on
        /// both interfaces, then 0x6A05 answers on interface 0 and is returned with bS_Series set.
        /// </summary>
        public static ushort Is7ZW0Connected_S()
        {
            int retFlag = 0;
            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_S)))
            {
                retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)itemSupport, 0x00);
                if (retFlag == 1) { bS_Series = true; return (ushort)itemSupport; }

                retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)itemSupport, 0x01);
                if (retFlag == 1) { bS_Series = true; return (ushort)itemSupport; }
            }
            bS_Series = false;
            return 0;
        }

        /// <summary>
        /// Same probe over SupportList_X; only bX_Series is updated.
        /// </summary>
        public static ushort Is7ZW0Connected_X()
        {
            int retFlag = 0;
            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_X)))
            {
                retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)itemSupport, 0x00);
                if (retFlag == 1) { bX_Series = true; return (ushort)itemSupport; }

                retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)itemSupport, 0x01);
                if (retFlag == 1) { bX_Series = true; return (ushort)itemSupport; }
            }
            bX_Series = false;
            return 0;
        }

        /// <summary>
        /// Same probe over SupportList_D; only bD_Series is updated.
        /// </summary>
        public static ushort Is7ZW0Connected_D()
        {
            int retFlag = 0;
            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_D)))
            {
                retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)itemSupport, 0x00);
                if (retFlag == 1) { bD_Series = true; return (ushort)itemSupport; }

                retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, (ushort)itemSupport, 0x01);
                if (retFlag == 1) { bD_Series = true; return (ushort)itemSupport; }
            }
            bD_Series = false;
            return 0;
        }

        public static bool IsDeviceConnect_K(ushort pid)
        {
            // Returns true only when pid is a SupportList_K member and a device with that PID
            // answers on interface 0, or failing that on interface 1. A PID outside the list skips
            // both probes and returns false. Unlike Is7ZW0Connected_K, this leaves bK_Series
            // alone.
            int retFlag = 0;

            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_K)))
            {
                if ((ushort)itemSupport == pid)
                {
                    retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0x00);
                    if (retFlag == 0)
                        retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0x01);
                }
            }

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public static bool IsDeviceConnect_S(ushort pid)
        {
            // Same membership-then-presence check against SupportList_S; bS_Series is not changed.
            int retFlag = 0;

            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_S)))
            {
                if ((ushort)itemSupport == pid)
                {
                    retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0x00);
                    if (retFlag == 0)
                        retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0x01);
                }
            }

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public static bool IsDeviceConnect_X(ushort pid)
        {
            // Same check against SupportList_X.
            int retFlag = 0;

            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_X)))
            {
                if ((ushort)itemSupport == pid)
                {
                    retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0x00);
                    if (retFlag == 0)
                        retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0x01);
                }
            }

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public static bool IsDeviceConnect_D(ushort pid)
        {
            // Same check against SupportList_D; Timer_ReConnect_Task uses it to decide between
            // closing and reopening.
            int retFlag = 0;

            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_D)))
            {
                if ((ushort)itemSupport == pid)
                {
                    retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0x00);
                    if (retFlag == 0)
                        retFlag = HID_Basic.IsDeviceConnect(VID_7ZW0, pid, 0x01);
                }
            }

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Init_K(ushort pid, bool init = true)
        {
            // Opens pid only if it is in SupportList_K. Interface 0 is tried first. If that open
            // fails, the interface 1 handle is used and IsSupportHighSpeedImageUpdate is set,
            // which later routes image uploads to the _SDK path. Returns false when the PID is not
            // listed or neither interface opens.
            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_K)))
            {
                if ((ushort)itemSupport == pid)
                {
                    PID = pid;
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x00);
                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x01);
                    }

                    if (device != IntPtr.Zero)
                    {
                        int tryCount = 0;
                        byte MB_ModelIndex = 0;

                        // With init true the model byte is requested up to five times. The loop
                        // stops at the first success or when ++tryCount reaches 5, sleeping 200 ms
                        // between attempts. Each attempt already waits 400 ms, so a silent device
                        // costs about 2.8 s, and ModelIndex then becomes 0.
                        if (init)
                        {
                            while (GetCurrentModelIndex(out MB_ModelIndex) == false && ++tryCount < 5)
                                Thread.Sleep(200);

                            ModelIndex = MB_ModelIndex;
                        }

                        // FanControl gets the handle only after a successful open.
                        // Timer_ReConnect_Task repeats this call whenever it opens a replacement
                        // handle.
                        FanControl.Init(device);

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

        public bool Init_S(ushort pid, bool init = true)
        {
            // Same open sequence as Init_K, limited to SupportList_S members.
            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_S)))
            {
                if ((ushort)itemSupport == pid)
                {
                    PID = pid;
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x00);
                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x01);
                    }

                    if (device != IntPtr.Zero)
                    {
                        int tryCount = 0;
                        byte MB_ModelIndex = 0;

                        if (init)
                        {
                            while (GetCurrentModelIndex(out MB_ModelIndex) == false && ++tryCount < 5)
                                Thread.Sleep(200);

                            ModelIndex = MB_ModelIndex;
                        }

                        FanControl.Init(device);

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

        public bool Init_X(ushort pid, bool init = true)
        {
            // Same open sequence as Init_K, limited to SupportList_X members.
            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_X)))
            {
                if ((ushort)itemSupport == pid)
                {
                    PID = pid;
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x00);
                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x01);
                    }

                    if (device != IntPtr.Zero)
                    {
                        int tryCount = 0;
                        byte MB_ModelIndex = 0;

                        if (init)
                        {
                            while (GetCurrentModelIndex(out MB_ModelIndex) == false && ++tryCount < 5)
                                Thread.Sleep(200);

                            ModelIndex = MB_ModelIndex;
                        }

                        FanControl.Init(device);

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

        public bool Init_D(ushort pid, bool init = true)
        {
            // Same open sequence as Init_K, limited to SupportList_D members.
            foreach (int itemSupport in Enum.GetValues(typeof(SupportList_D)))
            {
                if ((ushort)itemSupport == pid)
                {
                    PID = pid;
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x00);
                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x01);
                    }

                    if (device != IntPtr.Zero)
                    {
                        int tryCount = 0;
                        byte MB_ModelIndex = 0;

                        if (init)
                        {
                            while (GetCurrentModelIndex(out MB_ModelIndex) == false && ++tryCount < 5)
                                Thread.Sleep(200);

                            ModelIndex = MB_ModelIndex;
                        }

                        FanControl.Init(device);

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
        /// Reset device by input pid
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public bool Init_WithOutCheckSupportList(ushort pid)
        {
            // Accepts any PID without a list check. Unlike Init_K, it falls back to interface 1
            // without setting IsSupportHighSpeedImageUpdate, and it never queries the model index.
            PID = pid;
            device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x00);
            if (device == IntPtr.Zero)
                device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0x01);

            // For PID 0x7C35 the APROM firmware version is read first. A reply byte of 0xA1 splits
            // into high 0xA and low 1, and exactly that version makes the method close the handle
            // and return false.
            if (pid == 0x7C35)
            {
                byte highVersion = 0, lowVersion = 0;

                Get_FwVersion_APROM(ref highVersion, ref lowVersion);
                if (highVersion == 0xA && lowVersion == 1)
                {
                    // CloseDevice also clears the DataCenter init flags and stops the reconnect
                    // timer. device is then zeroed here even if the close call itself reported
                    // failure.
                    CloseDevice();
                    device = IntPtr.Zero;
                    return false;
                }
            }

            if (device != IntPtr.Zero)
            {
                FanControl.Init(device);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Asks the device for its model byte with command 0xB1. Returns true only when a
        /// well-formed, non-zero answer arrives, and the same byte is left in Current_ModelIndex
        /// and modelIndex.
        /// </summary>
        public bool GetCurrentModelIndex(out byte modelIndex)
        {
            int retFlag = 1;
            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            Current_ModelIndex = 0;
            modelIndex = 0;

            try
            {
                // Unused request bytes are filled with 0xCC padding, and the reply check below
                // expects the same padding back.
                for (int i = 0; i < Data.Length; i++)
                    Data[i] = 0xCC;
                Data[0] = 0x01;
                Data[1] = 0xB1;
                retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ushort)Data.Length);

                // Fixed 200 ms waits follow both the write and the read, so each call takes at
                // least 400 ms; the Init_* retry loop multiplies this.
                Thread.Sleep(200);

                Data2[0] = 0x01;
                retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, (ushort)Data2.Length);

                Thread.Sleep(200);

                if (retFlag == 1)
                {
                    // A reply counts only if byte 0 is 0x01, byte 1 is 0x5A, byte 2 is not padding
                    // and bytes 3..63 are all 0xCC. For example, 01 5A 31 CC … CC gives model
                    // 0x31, while any other byte after index 2 resets the result to 0.
                    if (Data2[0] == 0x01 && Data2[1] == 0x5A && Data2[2] != 0xCC)
                    {
                        Current_ModelIndex = Data2[2];
                        for (int i = 3; i < Data2.Length; i++)
                        {
                            if (Data2[i] != 0xCC)
                                Current_ModelIndex = 0;
                        }
                    }
                    modelIndex = Current_ModelIndex;
                }
                else
                {
                    Current_ModelIndex = 0;
                    modelIndex = 0;
                }
            }
            catch (Exception)
            {

            }

            // Exceptions from the HID calls are swallowed above, so a failed exchange shows up
            // only as a false return with model 0.
            return (Current_ModelIndex != 0);
        }

        public static Int32 CheckSupportMethod(ushort pid)
        {
            // Opens interface 0 of pid on a local handle and tells two layouts apart by which
            // feature reads of report 0x52 succeed. A 185-byte read alone gives 0x7B10, success of
            // both that read and a 162-byte read gives 0x7B12, and anything else, including no
            // device, gives 0.
            int retFlag = 1, retFlag2 = 1;
            IntPtr deviceHandle = IntPtr.Zero;

            deviceHandle = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, pid, 0x00);
            if (deviceHandle == IntPtr.Zero)
                return 0;

            byte[] Data = new byte[MaxDataLength];
            Data[0] = 0x52;

            byte[] Data2 = new byte[162];
            Data2[0] = 0x52;

            retFlag &= HID_Basic.GetFeature(deviceHandle, Data, MaxDataLength);
            retFlag2 &= HID_Basic.GetFeature(deviceHandle, Data2, 162);

            if (retFlag == 1 && retFlag2 == 0)
                return 0x7B10;
            else if (retFlag == 1 && retFlag2 == 1)
                return 0x7B12;
            else
                return 0;
        }

        public bool CloseDevice()
        {
            // Closes the handle and clears the three DataCenter._Coreliquid init flags. The
            // reconnect timer is stopped first because, while a series flag is set, its next tick
            // would find the zeroed handle and reopen the device.
            int retFlag = 1;

            EX_Log.Print("Close Device & Stop Timer ReConnect.");

            DataCenter._Coreliquid.init = false;
            DataCenter._Coreliquid.Sinit = false;
            DataCenter._Coreliquid.Dinit = false;

            Timer_ReConnect_Stop();

            retFlag = HID_Basic.CloseDevice(device);
            // device is zeroed only when the close succeeds. On failure the old handle value stays
            // and false is returned.
            if (retFlag == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
                return false;
        }

        public bool Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            // Sends command 0xB0 and reads the reply, whose byte 2 holds the version as two
            // nibbles; for example, 0x12 gives high 1 and low 2. The outputs are written even when
            // a transfer failed, so check the return value before using them.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0xCC;
            Data[0] = 0x01;
            Data[1] = 0xB0;
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Thread.Sleep(10);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, (ulong)Data2.Length);

            highVersion = (byte)(Data2[2] >> 4);
            lowVersion = (byte)(Data2[2] & 0xF);

            Data = null;
            Data2 = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            // Same exchange as Get_FwVersion_APROM, but with command 0xB6 and a 1 ms wait instead
            // of 10 ms.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0xCC;
            Data[0] = 0x01;
            Data[1] = 0xB6;
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Thread.Sleep(1);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, (ulong)Data2.Length);

            highVersion = (byte)(Data2[2] >> 4);
            lowVersion = (byte)(Data2[2] & 0xF);

            Data = null;
            Data2 = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            // Command 0xB4. The checksum comes back in reply bytes 8 (high) and 9 (low), which are
            // copied out whether or not the transfers succeeded.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0xCC;
            Data[0] = 0x01;

            Data[1] = 0xB4;

            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Thread.Sleep(1);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, (ulong)Data2.Length);

            highCheckSum = Data2[8];
            lowCheckSum = Data2[9];

            Data = null;
            Data2 = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            // Same exchange as Get_FwCheckSum_APROM with command 0xB8.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0xCC;
            Data[0] = 0x01;

            Data[1] = 0xB8;

            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Thread.Sleep(1);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, (ulong)Data2.Length);

            highCheckSum = Data2[8];
            lowCheckSum = Data2[9];

            Data = null;
            Data2 = null;


            if (retFlag == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sent Reset Command to PELRAVEL_7ZW
        /// One-Way: No Response
        /// </summary>
        /// <returns>Return true if Success. Vice Versa.</returns>
        public bool Set_ResetMCU()
        {
            // Write-only: no reply is read, so true only means that the report carrying command
            // 0xD0 was written.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];

            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0xCC;
            Data[0] = 0x01;

            Data[1] = 0xD0;

            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Get All HWMonitor
        /// </summary>
        /// <returns>Return true if Success. Vice Versa.</returns>
        public bool GetAll_HWMonitor(ref byte[] data)
        {
            // Reads feature report 0xD0 (64 bytes) and copies all 64 bytes into data, so the
            // caller's array must have at least 64 elements or the copy throws. The copy happens
            // even when the read failed.
            byte[] Data2 = new byte[OLEDDataLength];
            int retFlag = 1;

            Data2[0] = 0xD0;
            retFlag &= HID_Basic.GetFeature(device, Data2, (ulong)Data2.Length);
            for (int i = 0; i < (OLEDDataLength); i++)
                data[i] = Data2[i];

            Data2 = null;

            return retFlag == 1;
        }

        public bool Set_Buzzer(byte type, int Frequency = 650)
        {
            // Command 0xC2 with the sound type in byte 7 and Frequency little-endian in bytes 8–9.
            // The default 650 (0x028A) goes out as 0x8A, 0x02. Only the low 16 bits of Frequency
            // are sent, and unused bytes stay 0 rather than 0xCC.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            Data[0] = 0x01;
            Data[1] = 0xC2;
            Data[7] = type;
            Data[8] = (byte)(Frequency & 0xFF);    // Low byte of frequency
            Data[9] = (byte)(Frequency >> 8 & 0xFF);       // High byte of frequency

            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Thread.Sleep(1);

            Data = null;
            Data2 = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_LEDGlobal(bool OnOff)
        {
            // Command 0xBB, with byte 6 set to 1 for on and 0 for off. The reply is read but not
            // inspected, so the result reflects only whether both transfers succeeded.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            Data[0] = 0x01;
            Data[1] = 0xBB;
            if (OnOff)
                Data[6] = 0x01;
            else
                Data[6] = 0x00;

            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Thread.Sleep(1);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, (ulong)Data2.Length);

            Data = null;
            Data2 = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Get_LEDGlobal(ref bool OnOff)
        {
            // Command 0xBA. The answer is trusted only if it is fully well formed, and OnOff
            // changes only in that case.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0xCC;
            Data[0] = 0x01;
            Data[1] = 0xBA;
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Thread.Sleep(1);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, (ulong)Data2.Length);

            // Recevie Data is wrong
            for (int i = 0; i < Data2.Length; i++)
            {
                // Every reply byte is checked: byte 0 must echo 0x01, byte 1 must be 0x5A, byte 6
                // must be 0 or 1, and all other bytes must be 0xCC padding. A single mismatch sets
                // retFlag to 0.
                if (i == 0)
                {
                    if (Data2[i] != 0x01)
                        retFlag = 0;
                }
                else if (i == 1)
                {
                    if (Data2[i] != 0x5A)
                        retFlag = 0;
                }
                else if (i == 6)
                {
                    if ((Data2[i] != 0x00) && (Data2[i] != 0x01))
                        retFlag = 0;

                }
                else
                {
                    if (Data2[i] != 0xCC)
                        retFlag = 0;
                }
            }

            if (retFlag == 1)
            {

                if (Data2[6] == 0x01)
                    OnOff = true;
                else
                    OnOff = false;

                Data = null;
                Data2 = null;

                return true;
            }
            else
            {
                Data = null;
                Data2 = null;

                return false;
            }
        }


        public bool Get_LEDPE0(ref bool OnOff)
        {
            // Uses report ID 0xFA with command 0xA0 and asks for mode index 1 with length 0xF2 in
            // bytes 9 and 10. OnOff comes from reply byte 11, and only when the whole reply passes
            // the byte-by-byte check below.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0xCC;
            Data[0] = 0xFA; // Report ID
            Data[1] = 0xA0; // Cmd
            Data[9] = 0x01; // Onboard Mode index
            Data[10] = 0xF2; // Data Length
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Thread.Sleep(1);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, (ulong)Data2.Length);

            // Recevie Data is wrong
            for (int i = 0; i < Data2.Length; i++)
            {
                if (i == 0)
                {
                    if (Data2[i] != 0xFA)	// 回應 Report ID
                        retFlag = 0;
                }
                else if (i == 1)
                {
                    if (Data2[i] != 0xA0)	// 回傳命令
                        retFlag = 0;
                }
                else if (i == 2)
                {
                    if (Data2[i] != 0xCD)   // EC 處理的結果
                        retFlag = 0;
                }
                else if (i == 9)				// 該兩項的值應該要等於傳送資料的值
                {
                    if (Data2[i] != 0x01)
                        retFlag = 0;
                }
                else if (i == 10)
                {
                    if (Data2[i] != 0xF2)
                        retFlag = 0;
                }
                else if (i == 11)				// 回傳 ON/OFF
                {
                    if ((Data2[i] != 0x01) && (Data2[i] != 0x00))
                        retFlag = 0;
                }
                else if (i >= 23 && i <= 29)
                {
                    // Bytes 23 to 29 of a valid reply must be zero instead of the 0xCC padding
                    // expected elsewhere.
                    if (Data2[i] != 0x00)
                        retFlag = 0;
                }
                else       // 其他不為 Padding 值，判斷為錯誤
                {
                    if (Data2[i] != 0xCC)
                        retFlag = 0;
                }
            }



            if (retFlag == 1)
            {
                if (Data2[11] == 0x01)
                    OnOff = true;
                else
                    OnOff = false;

                Data = null;
                Data2 = null;

                return true;
            }
            else
            {
                Data = null;
                Data2 = null;

                return false;
            }
        }

        public bool Set_ReturnToDefault()
        {
            // Overwrites the whole working image with DefaultFeatureData, so any unsent edits in
            // FeatureData are lost. The image is then sent with the save flag set.
            Array.Copy(DefaultFeatureData, 0, FeatureData, 0, MaxDataLength);
            // Save flag at index 0xB8 (184), the last byte of the report.
            FeatureData[0xB8] = 0x01;
            return Set_AllBoard(FeatureData);
        }

        public void Set_CycleNum(byte StripeType, byte CycleNum)
        {

            // Writes the count that Get_DeviceSetting reads back as LEDNum_* into the last byte of
            // the chosen connector's block. That is offset +10 for the 11-byte JRAINBOW1,
            // JRAINBOW2 and JCORSAIR blocks, and +9 for the 10-byte JPIPE blocks. An unknown
            // StripeType changes nothing.
            switch (StripeType)
            {
                case (byte)Enum_CycleNum.JRAINBOW1:
                    FeatureData[0x29] = CycleNum;
                    break;
                case (byte)Enum_CycleNum.JRAINBOW2:
                    FeatureData[0x34] = CycleNum;
                    break;
                case (byte)Enum_CycleNum.JCORSAIR_Stripe:
                    FeatureData[0x3F] = CycleNum;
                    break;
                case (byte)Enum_CycleNum.JPIPE1:
                    FeatureData[0x14] = CycleNum;
                    break;
                case (byte)Enum_CycleNum.JPIPE2:
                    FeatureData[0x1E] = CycleNum;
                    break;
            }
        }

        public void Set_CycleNum_ByLEDArea(int LEDArea, byte CycleNum)
        {

            // Same bytes as Set_CycleNum, but keyed by the Enum_LEDArea block offset. Areas
            // without a cycle byte, such as OnboardLED, are ignored.
            switch (LEDArea)
            {
                case (byte)Enum_LEDArea.JPIPE1:
                    FeatureData[0x14] = CycleNum;
                    break;
                case (byte)Enum_LEDArea.JPIPE2:
                    FeatureData[0x1E] = CycleNum;
                    break;
                case (byte)Enum_LEDArea.JRAINBOW1:
                    FeatureData[0x29] = CycleNum;
                    break;
                case (byte)Enum_LEDArea.JRAINBOW2:
                    FeatureData[0x34] = CycleNum;
                    break;
                case (byte)Enum_LEDArea.JCORSAIR:
                    FeatureData[0x3F] = CycleNum;
                    break;
            }
        }

        /******************************************
         *                  DeviceSetting
         *****************************************/

        public void Set_DeviceSetting(byte StripeOrFan, byte FanType, byte CorsairDeviceQuantity, byte LL120OuterIndividual)
        {
            // Packs the JCORSAIR block's device bytes. FeatureData[0x3D] gets StripeOrFan in bit 0
            // and FanType shifted in from bit 1, keeping bit 7 (colour selection).
            // FeatureData[0x3E] gets the device quantity in bits 7..2.
            byte val = 0;
            byte stripeOrFan = StripeOrFan;
            byte fanType = FanType;
            byte corsairDeviceQuantity = CorsairDeviceQuantity;
            // Capped at 0x3F because the count is shifted left by 2 into one byte: 0x3F << 2 is
            // 0xFC, and for example 5 is stored as 0x14.
            if (corsairDeviceQuantity > 0x3F)
                corsairDeviceQuantity = 0x3F;
            byte ll120OuterIndividual = LL120OuterIndividual;

            val = (byte)((FeatureData[0x3D] & 0x80) | (fanType << 1) | stripeOrFan);
            FeatureData[0x3D] = val;

            FeatureData[0x3E] = (byte)(corsairDeviceQuantity << 2);

            // Only bit 0 of the OuterLL120 block's offset-8 byte changes; the other bits keep
            // their values.
            SetBitValue(ref FeatureData[0x48], 0, ll120OuterIndividual);
        }

        public void Set_BoardSyncSetting(bool OnboardSync,
                                         bool CombineJRGB,
                                         bool CombineJPIPE1,
                                         bool CombineJPIPE2,
                                         bool CombineJRAINBOW1,
                                         bool CombineJRAINBOW2,
                                         bool CombineJCORSAIR)
        {
            // Each flag is one bit. Bit 0 of FeatureData[0x52] (OnboardLED block +8) is board
            // sync, bits 4 and 5 combine JPIPE1 and JPIPE2, and bits 1–3 combine JRAINBOW1,
            // JRAINBOW2 and JCORSAIR. The JRGB flag is bit 7 of FeatureData[0x4E], the OnboardLED
            // brightness byte, whose bit 7 Set_StyleSetting preserves. Only FeatureData changes
            // here.
            byte onboardSync = OnboardSync ? (byte)0x01 : (byte)0x00;
            byte combineJRGB = CombineJRGB ? (byte)0x01 : (byte)0x00;
            byte combineJPIPE1 = CombineJPIPE1 ? (byte)0x01 : (byte)0x00;
            byte combineJPIPE2 = CombineJPIPE2 ? (byte)0x01 : (byte)0x00;
            byte combineJRAINBOW1 = CombineJRAINBOW1 ? (byte)0x01 : (byte)0x00;
            byte combineJRAINBOW2 = CombineJRAINBOW2 ? (byte)0x01 : (byte)0x00;
            byte combineJCORSAIR = CombineJCORSAIR ? (byte)0x01 : (byte)0x00;

            SetBitValue(ref FeatureData[0x52], 0, onboardSync); //Onboard Sync to OnboardLED.
            SetBitValue(ref FeatureData[0x4E], 7, combineJRGB);
            SetBitValue(ref FeatureData[0x52], 4, combineJPIPE1);
            SetBitValue(ref FeatureData[0x52], 5, combineJPIPE2);
            SetBitValue(ref FeatureData[0x52], 1, combineJRAINBOW1);
            SetBitValue(ref FeatureData[0x52], 2, combineJRAINBOW2);
            SetBitValue(ref FeatureData[0x52], 3, combineJCORSAIR);
        }

        public void Set_StyleSetting(byte LEDArea, byte LightingMode, byte Speed, byte Brightness, byte ColorSelection)
        {
            // Writes one block's mode, speed, brightness and colour selection into FeatureData
            // without sending. Speed is capped at 2, brightness at 10 and colour selection at 1,
            // and modes at or above End become Disable.
            byte val = 0;
            byte ledArea = LEDArea;
            byte lightingMode = LightingMode;
            byte speed = Speed;
            byte brightness = Brightness;
            byte colorSelection = ColorSelection;

            if (ledArea > (byte)Enum_LEDArea.OnBoardLED10)
                ledArea = (byte)Enum_LEDArea.OnBoardLED10;
            if (LightingMode >= (byte)Enum_LightingMode.End)
                lightingMode = (byte)Enum_LightingMode.Disable;
            if (Speed > 0x02)
                speed = 0x02;
            if (Brightness > 0x0A)
                brightness = 0x0A;
            if (ColorSelection > 0x01)
                colorSelection = 0x01;

            // LEDArea is used directly as the byte offset here, so it needs to be one of the
            // Enum_LEDArea block starts.
            FeatureData[LEDArea] = lightingMode;

            // Bit 7 of offset +4 is preserved; for the OnboardLED block it is the JRGB combine
            // flag. For example, brightness 10 and speed 1 with bit 7 set give 0x80 | 0x28 | 0x01
            // = 0xA9.
            val = (byte)((FeatureData[LEDArea + 4] & 0x80) | ((byte)(brightness << 2) & 0x7C) | (speed & 0x03)); //b'6~b'2 : brightness b'1~b'0 : speed
            FeatureData[LEDArea + 4] = val;

            SetBitValue(ref FeatureData[LEDArea + 8], 7, colorSelection);
        }

        public void Set_ColorSetting(byte LEDArea,
                                     byte Color1_R,
                                     byte Color1_G,
                                     byte Color1_B,
                                     byte Color2_R,
                                     byte Color2_G,
                                     byte Color2_B)
        {
            // Stores colours into one block of FeatureData without sending. An area above 0xAE is
            // replaced by OnBoardLED10 before the offset is used.
            byte ledArea = LEDArea;
            byte lightingMode = Color1_R;
            byte colorSelection = Color1_G;
            byte reserved = Color1_B;
            byte color2 = Color2_R;
            byte color3 = Color2_G;
            byte color4 = Color2_B;

            if (ledArea > (byte)Enum_LEDArea.OnBoardLED10)
                ledArea = (byte)Enum_LEDArea.OnBoardLED10;
            if (lightingMode > 0xFF)
                lightingMode = 0xFF;
            if (colorSelection > 0xFF)
                colorSelection = 0xFF;
            if (reserved > 0xFF)
                reserved = 0xFF;
            if (color2 > 0xFF)
                color2 = 0xFF;
            if (color3 > 0xFF)
                color3 = 0xFF;
            if (color4 > 0xFF)
                color4 = 0xFF;

            // Whatever the local names say, Color1_R/G/B land at +1..+3 and Color2_R/G/B at
            // +5..+7. Offset +4 is skipped because it holds brightness and speed.
            FeatureData[ledArea + 1] = lightingMode;
            FeatureData[ledArea + 2] = colorSelection;
            FeatureData[ledArea + 3] = reserved;
            FeatureData[ledArea + 5] = color2;
            FeatureData[ledArea + 6] = color3;
            FeatureData[ledArea + 7] = color4;
        }

        public bool Set_SendLedSetting(bool Save)
        {
            // Sets the save flag in byte 0xB8 from Save and sends the whole image through
            // Set_AllBoard. Set_AllBoard may first rewrite some cycle and quantity bytes of
            // FeatureData in place.
            if (Save)
                FeatureData[0xB8] = 0x01;
            else
                FeatureData[0xB8] = 0x00;

            return Set_AllBoard(FeatureData);
        }

        /******************************************
         *                  GetDeviceSetting
         *****************************************/

        public void Get_DeviceSetting(ref byte StripeOrFan,
                                      ref byte FanType,
                                      ref byte CorsairDeviceQuantity,
                                      ref byte LL120OuterIndividual,
                                      ref byte LEDNum_JRAINBOW1,
                                      ref byte LEDNum_JRAINBOW2,
                                      ref byte LEDNum_JCORSAIR)
        {
            // Reads back the fields written by Set_DeviceSetting and Set_CycleNum: bit 0 and bits
            // 3..1 of 0x3D, the 6-bit quantity in 0x3E, bit 0 of 0x48 and the three cycle bytes.
            // For example, 0x3E = 0x14 gives quantity 5.
            StripeOrFan = (byte)(FeatureData[0x3D] & 0x01);
            FanType = (byte)((FeatureData[0x3D] & 0x0E) >> 1);
            CorsairDeviceQuantity = (byte)((FeatureData[0x3E] & 0xFC) >> 2);
            LL120OuterIndividual = (byte)(FeatureData[0x48] & 0x01);
            LEDNum_JRAINBOW1 = FeatureData[0x29];
            LEDNum_JRAINBOW2 = FeatureData[0x34];
            LEDNum_JCORSAIR = FeatureData[0x3f];
        }

        public void Get_BoardSyncSetting(ref bool OnboardSync,
                                         ref bool CombineJRGB,
                                         ref bool CombineJPIPE1,
                                         ref bool CombineJPIPE2,
                                         ref bool CombineJRAINBOW1,
                                         ref bool CombineJRAINBOW2,
                                         ref bool CombineJCORSAIR)
        {
            // Reverse of Set_BoardSyncSetting, using the same bit positions.
            OnboardSync = ((FeatureData[0x52] & 0x01) == 0x01);
            CombineJRGB = (((FeatureData[0x4E] & 0x80) >> 7) == 0x01);
            CombineJPIPE1 = (((FeatureData[0x52] >> 4) & 0x01) == 0x01);
            CombineJPIPE2 = (((FeatureData[0x52] >> 5) & 0x01) == 0x01);
            CombineJRAINBOW1 = (((FeatureData[0x52] >> 1) & 0x01) == 0x01);
            CombineJRAINBOW2 = (((FeatureData[0x52] >> 2) & 0x01) == 0x01);
            CombineJCORSAIR = (((FeatureData[0x52] >> 3) & 0x01) == 0x01);
        }

        public void Get_StyleSetting(byte LEDArea,
                                     ref byte LightingMode,
                                     ref byte Speed,
                                     ref byte Brightness,
                                     ref byte ColorSelection)
        {
            // Reverse of Set_StyleSetting. For example, offset +4 = 0xA9 gives speed 1 and
            // brightness (0xA9 & 0x7C) >> 2 = 10.
            LightingMode = FeatureData[LEDArea];
            Speed = (byte)((FeatureData[LEDArea + 4] & 0x03));
            Brightness = (byte)((FeatureData[LEDArea + 4] & 0x7C) >> 2);       // b'6~b'2 : brightness
            ColorSelection = (byte)(((FeatureData[LEDArea + 8] & 0x80) >> 7));
        }

        public void Get_ColorSetting(byte LEDArea,
                                     ref byte Color1_R,
                                     ref byte Color1_G,
                                     ref byte Color1_B,
                                     ref byte Color2_R,
                                     ref byte Color2_G,
                                     ref byte Color2_B)
        {
            // Reads the same +1..+3 and +5..+7 offsets as Set_ColorSetting, but without capping
            // LEDArea.
            Color1_R = FeatureData[LEDArea + 1];
            Color1_G = FeatureData[LEDArea + 2];
            Color1_B = FeatureData[LEDArea + 3];
            Color2_R = FeatureData[LEDArea + 5];
            Color2_G = FeatureData[LEDArea + 6];
            Color2_B = FeatureData[LEDArea + 7];
        }

        public bool Get_CurrentLedSetting()
        {
            // Replaces FeatureData with the device's current 185-byte report, then subtracts 0x04
            // from byte 0x3E. This lowers the quantity in bits 7..2 by one, for example 0x18 (6)
            // becomes 0x14 (5), and 0x00..0x03 wrap to 0xFC..0xFF. Set_AllBoard's limit check
            // later counts quantity + 1. The subtraction runs even if the read failed.
            int retFlag = HID_Basic.GetFeature(device, FeatureData, MaxDataLength);
            FeatureData[0x3E] = (byte)(FeatureData[0x3E] - (byte)0x04);

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_AllBoard(byte[] data)
        {
            // Sends data as feature report 0x52 after enforcing limits in place, so the caller's
            // array is modified; that array is FeatureData when called from Set_SendLedSetting. A
            // JRAINBOW1 cycle count above 200, or a JRAINBOW2 count above 240, is reset to 100
            // rather than capped.
            if (data[0x29] > 200)
                data[0x29] = 100;       // JRAINBOW1
            if (data[0x34] > 240)
                data[0x34] = 100;       // JRAINBOW2

            byte CorsairDeviceQuantity_G = 0;
            byte CorsairDeviceQuantity_L = 0;
            // The JCORSAIR check multiplies quantity + 1 devices by the cycle byte. For example,
            // 0x3E = 0x1C (7) with cycle 40 gives 8 × 40 = 320 > 240, so the quantity field
            // becomes 5 (0x14) and the cycle 12. Quantity 0 with cycle 240 gives exactly 240 and
            // passes.
            CorsairDeviceQuantity_L = (byte)(((data[0x3E] & 0xFC) >> 2) + 1);
            if (CorsairDeviceQuantity_L * data[0x3F] > 240)
            {
                CorsairDeviceQuantity_G = 5;
                data[0x3E] = (byte)(CorsairDeviceQuantity_G << 2);
                data[0x3F] = 12;
            }

            int retFlag;

            // A valid report must be at least 185 bytes and start with report ID 0x52; only the
            // first 185 bytes are sent.
            if (data.Length < MaxDataLength)
                return false;
            else if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            retFlag = HID_Basic.SetFeature(device, data, MaxDataLength);

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Get_AllBoard(byte[] data)
        {
            // Fills a caller-supplied buffer from the device, and byte 0 must already be 0x52 to
            // select the report. Unlike Get_CurrentLedSetting, it makes no quantity adjustment.
            int retFlag;

            if (data.Length < MaxDataLength)
                return false;
            else if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            retFlag = HID_Basic.GetFeature(device, data, MaxDataLength);

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_Volume(byte main, byte left, byte right)
        {
            // Command 0xC0 with the main, left and right levels in bytes 3, 4 and 5, each capped
            // at 100. Write-only, so no confirmation is checked.
            int retFlag = 1;

            byte[] Data = new byte[OLEDDataLength];
            byte _main, _left, _right;
            for (int i = 0; i < Data.Length; i++)
                Data[i] = 0xCC;

            _main = main;
            _left = left;
            _right = right;

            if (_main > 100)
                _main = 100;
            if (_left > 100)
                _left = 100;
            if (_right > 100)
                _right = 100;

            Data[0] = 0x01;
            Data[1] = 0xC0;
            Data[3] = _main;
            Data[4] = _left;
            Data[5] = _right;
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public void Set_DirectionSetting_B931Only(bool BoardSync, bool JRAINBOW1, bool JRAINBOW2, bool JRAINBOW3, bool JRAINBOW4, bool JRAINBOW5)
        {
            // Writes bit 0 at offset +8 of each Enum_LEDArea_B931 block, plus bit 0 of 0x53
            // (OnboardLED block +9). FeatureData[0x3D] bit 0 is the same bit that
            // Set_DeviceSetting and Get_DeviceSetting treat as StripeOrFan, so these two settings
            // overwrite each other.
            byte boardSync = BoardSync ? (byte)0x01 : (byte)0x00;
            byte jRAINBOW1 = JRAINBOW1 ? (byte)0x01 : (byte)0x00;
            byte jRAINBOW2 = JRAINBOW2 ? (byte)0x01 : (byte)0x00;
            byte jRAINBOW3 = JRAINBOW3 ? (byte)0x01 : (byte)0x00;
            byte jRAINBOW4 = JRAINBOW4 ? (byte)0x01 : (byte)0x00;
            byte jRAINBOW5 = JRAINBOW5 ? (byte)0x01 : (byte)0x00;

            SetBitValue(ref FeatureData[0x53], 0, boardSync); //Onboard Sync to OnboardLED.
            SetBitValue(ref FeatureData[0x27], 0, jRAINBOW1);
            SetBitValue(ref FeatureData[0x3D], 0, jRAINBOW2);
            SetBitValue(ref FeatureData[0x32], 0, jRAINBOW3);
            SetBitValue(ref FeatureData[0x13], 0, jRAINBOW4);
            SetBitValue(ref FeatureData[0x1D], 0, jRAINBOW5);
        }

        #region 7CxF OLED message
        /// <summary>
        /// Set OLED Monitor Messages with no display
        /// </summary>
        /// <param name="Message"></param>
        /// <returns></returns>
        public bool Set_OLED_CPU_Message(String Message)
        {
            // Command 0x90 with the text starting at byte 2; the 60-character cap keeps it inside
            // the 64-byte report. Message.Length, a character count, sets how many UTF-8 bytes are
            // copied, and for ASCII text the two are equal.
            if (Message.Length > 60)
                return false;

            int retFlag;

            byte[] Data = new byte[OLEDDataLength];
            Data[0] = 0xD0;
            Data[1] = 0x90;

            System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, Data, 0x02, Message.Length);

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_Memory_Message(String Message)
        {
            // Same as Set_OLED_CPU_Message with command 0x91.
            if (Message.Length > 60)
                return false;

            int retFlag;

            byte[] Data = new byte[OLEDDataLength];
            Data[0] = 0xD0;
            Data[1] = 0x91;

            System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, Data, 0x02, Message.Length);

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_VGA_Message(String Message)
        {
            // Same as Set_OLED_CPU_Message with command 0x92.
            if (Message.Length > 60)
                return false;

            int retFlag;

            byte[] Data = new byte[OLEDDataLength];
            Data[0] = 0xD0;
            Data[1] = 0x92;

            System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, Data, 0x02, Message.Length);

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Set OLED Monitor UserMessages
        /// </summary>
        /// <param name="Message"></param>
        /// <returns></returns>
        public bool Set_OLED_USER_Message(String Message)
        {
            // Command 0x93. Its 62-character cap is the most that fits after the two header bytes
            // of a 64-byte report.
            if (Message.Length > 62)
                return false;

            int retFlag;

            byte[] Data = new byte[OLEDDataLength];
            Data[0] = 0xD0;
            Data[1] = 0x93;

            System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, Data, 0x02, Message.Length);

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Command Set to OLED show the System messages
        /// </summary>
        /// <returns></returns>
        public bool Set_OLED_ShowSystemMessage()
        {
            // Command 0x72 with no parameters; write-only, and the result is only the write
            // status.
            int retFlag;
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0x72;

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);
            if (retFlag == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Command Set to OLED show the user messages
        /// </summary>
        /// <returns></returns>
        public bool Set_OLED_ShowUserMessage()
        {
            // Command 0x74 with no parameters; write-only.
            int retFlag;
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0x74;

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);
            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_ShowHWMonitor(bool[] showArea, bool RadiatorFanSmartModeOnOff = true)
        {
            // Command 0x71. Bytes 2..8 get 0x01 for each of the seven Enum_OLED_HWMonitorOffset
            // entries whose flag in showArea is true; for example, CPU_Temp and FAN_PUMP set bytes
            // 3 and 6. showArea needs at least 7 entries, or the call returns false without
            // sending.
            if (showArea.Length < 7)
                return false;

            int retFlag;
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0x71;

            foreach (int OLEDValue in Enum.GetValues(typeof(Enum_OLED_HWMonitorOffset)))
            {
                if (OLEDValue != (int)Enum_OLED_HWMonitorOffset.Enum_Maximum)
                {
                    if (showArea[(byte)OLEDValue])
                        Data[(byte)OLEDValue + 2] = 0x01;
                }
            }

            // When the radiator fan entry (index 5) is shown, byte 9 also carries 0x03 with
            // RadiatorFanSmartModeOnOff true, or 0x01 with it false. Otherwise byte 9 stays 0.
            if (showArea[5])
            {
                if (RadiatorFanSmartModeOnOff)
                    Data[9] = 0x03;
                else
                    Data[9] = 0x01;
            }
            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);
            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_ShowGAMEBOOT(byte Selection, String Message)
        {
            // Command 0x73 with Selection capped at 0x10 in byte 2 and up to 60 characters of text
            // from byte 3, so at most byte 62 is used.
            if (Message.Length > 60)
                return false;

            int retFlag;
            byte selection = Selection;
            if (Selection > 0x10)
                selection = 0x10;

            byte[] Data = new byte[OLEDDataLength];
            Data[0] = 0xD0;
            Data[1] = 0x73;
            Data[2] = selection;

            System.Text.Encoding.UTF8.GetBytes(Message);
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(Message), 0, Data, 0x03, Message.Length);

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);
            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_ShowProfile(byte Profile_Type = (byte)Enum_OLED_ProfileType.Default, byte GIF_No = 0x00)
        {
            // Command 0x70 selecting the profile type (byte 2) and GIF number (byte 3). The 300 ms
            // sleep after the write delays the caller whatever the outcome.
            int retFlag;
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0x70;

            Data[2] = Profile_Type;
            Data[3] = GIF_No;

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            Thread.Sleep(300);

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_ShowBanner(byte Banner_Type = (byte)Enum_OLED_ProfileType.Default, byte BMP_No = 0x00)
        {
            // Sends command 0x79 twice: first with byte 2 = 0 and the BMP number, then, after 300
            // ms, with byte 2 = Banner_Type. Only the second write's status is returned.
            int retFlag;
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0x79;

            Data[2] = 0x00;
            Data[3] = BMP_No;

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            Thread.Sleep(300);

            Data[2] = Banner_Type;

            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_ShowDEMOMode()
        {
            // Command 0x77 with 0xFF in byte 2; write-only.
            int retFlag;
            byte[] Data = new byte[OLEDDataLength];
            Data[0] = 0xD0;
            Data[1] = 0x77;
            Data[2] = 0xFF;
            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_ShowDisable()
        {
            // Command 0x7F with no parameters; write-only.
            int retFlag;
            byte[] Data = new byte[OLEDDataLength];
            Data[0] = 0xD0;
            Data[1] = 0x7F;
            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_StartISPProcess()
        {
            // Command 0xFA sent as a single write; no reply is read.
            int retFlag;
            byte[] Data = new byte[OLEDDataLength];
            Data[0] = 0xD0;
            Data[1] = 0xFA;
            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Get_OLED_FwVersion(ref byte version)
        {
            // Command 0xF0. The reply is read into the request buffer, and version is taken from
            // byte 2 whether or not the read succeeded.
            int retFlag = 1;
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0xF0;

            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            Thread.Sleep(10);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data, OLEDDataLength);

            version = Data[2];

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Get_OLED_GIFChecksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            // Command 0xC2, whose reply carries the checksum low byte at index 2 and high byte at
            // index 3. If either transfer fails, the exchange is repeated once with a fresh reply
            // buffer, and the second attempt's status is returned.
            int retFlag = 1;
            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0xC2;
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            Thread.Sleep(1);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, OLEDDataLength);

            highCheckSum = Data2[3];
            lowCheckSum = Data2[2];

            if (retFlag != 1)
            {
                Data2 = new byte[OLEDDataLength];
                retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

                Thread.Sleep(1);

                retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, OLEDDataLength);

                highCheckSum = Data2[3];
                lowCheckSum = Data2[2];
            }

            Data = null;
            Data2 = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Get_OLED_BannerChecksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            // Same as Get_OLED_GIFChecksum with command 0xD2, except that the first write and read
            // have no pause between them.
            int retFlag = 1;
            byte[] Data = new byte[OLEDDataLength];
            byte[] Data2 = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0xD2;
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, OLEDDataLength);

            highCheckSum = Data2[3];
            lowCheckSum = Data2[2];

            if (retFlag != 1)
            {
                Data2 = null;
                Data2 = new byte[OLEDDataLength];
                retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

                Thread.Sleep(1);

                retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data2, OLEDDataLength);

                highCheckSum = Data2[3];
                lowCheckSum = Data2[2];
            }

            Data = null;
            Data2 = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Get_OLED_M481Checksum(ref byte highCheckSum, ref byte lowCheckSum)
        {
            // Command 0xF1, one attempt and no pause. The reply overwrites the request buffer, and
            // the checksum comes from bytes 2 (low) and 3 (high).
            int retFlag = 1;
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0xF1;
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            retFlag &= HID_Basic.ReadDeviceInput_Overlapped(device, Data, OLEDDataLength);
            highCheckSum = Data[3];
            lowCheckSum = Data[2];

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_UploadGIF(string fileName, byte GIFNumber = 0)
        {
            // Picks the upload route from IsSupportHighSpeedImageUpdate: the library path when the
            // device was opened on interface 1, and the 64-byte packet stream otherwise.
            bool retFlag = false;
            if (IsSupportHighSpeedImageUpdate)
            {
                retFlag = _Set_OLED_UploadGIF_SDK(fileName, GIFNumber);
            }
            else
            {
                retFlag = _Set_OLED_UploadGIF(fileName, GIFNumber);
            }

            return retFlag;
        }

        public bool _Set_OLED_UploadGIF_SDK(string fileName, byte GIFNumber = 0)
        {
            // Delegates the whole transfer to C_Nu_MSIDTOLEDDll_0DB0_B130 with FileType.GIF_File,
            // passing IntPtr.Zero as the handle. When the DllPath check skips the call, ret stays
            // 0 and the method returns false; only a positive return counts as success.
            int ret = 0;
            IntPtr hDevice = IntPtr.Zero;
            C_Nu_MSIDTOLEDDll_0DB0_B130 pelravelOled = new C_Nu_MSIDTOLEDDll_0DB0_B130();
            if (pelravelOled.DllPath != "")
                ret = pelravelOled._UploadTargetFile_CSharp(hDevice, fileName, GIFNumber, C_Nu_MSIDTOLEDDll_0DB0_B130.FileType.GIF_File);

            return ret > 0;
        }

        public bool _Set_OLED_UploadGIF(string fileName, byte GIFNumber = 0)
        {
            // Streams a GIF over the open handle in steps: read the file and sum its bytes, send a
            // start command with size and slot, wait for erasing, send 60-byte packets, then
            // compare the device's 16-bit checksum with the low 16 bits of the local sum.
            int retFlag = 1;
            int FileSize = 0;
            int CheckSum = 0;

            byte[] Data = new byte[OLEDDataLength];
            byte[] Data1 = new byte[OLEDDataLength * 16384];
            byte compareCheckSum_High = 0;
            byte compareCheckSum_Low = 0;

            try
            {
                FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader br = new BinaryReader(fs);
                // Files of 1,048,576 bytes (64 × 16384) or more are rejected here.
                FileSize = Convert.ToInt32(fs.Length);

                // File size limited 1M
                if (FileSize >= (OLEDDataLength * 16384))
                {
                    Data = null;
                    Data1 = null;
                    return false;
                }

                Data1 = br.ReadBytes(Convert.ToInt32(fs.Length));

                //CheckSum
                for (int i = 0; i < Data1.Length; i++)
                {
                    // The sum is a plain int over all bytes, and only its low two bytes are
                    // compared at the end. For example, a sum of 0x01A2B3 is checked as low 0xB3
                    // and high 0xA2.
                    CheckSum += Data1[i];
                }

                br.Close();
                fs.Close();
            }
            catch
            {
                Data = null;
                Data1 = null;
                return false;
            }

            // Check readFileSizeandCheckSum
            if (Data1.Length != FileSize)
            {
                Data = null;
                Data1 = null;
                return false;
            }


            // One-Way Start upload operation
            Data[0] = 0xD0;         // Report ID
            // Start command 0xC0, with the file size little-endian in bytes 2..5 and the GIF slot
            // in byte 6. For example, 100,000 bytes (0x0186A0) goes out as A0 86 01 00.
            Data[1] = 0xC0;         // CMD Code
            Data[2] = (byte)(FileSize & 0xFF);
            Data[3] = (byte)((FileSize >> 8) & 0xFF);
            Data[4] = (byte)((FileSize >> 16) & 0xFF);
            Data[5] = (byte)((FileSize >> 24) & 0xFF);
            Data[6] = GIFNumber;
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            if (retFlag != 1)
            {
                Data = null;
                Data1 = null;
                return false;
            }

            //Wait erasing...
            // FileSize + Update time(s)
            Thread.Sleep(((FileSize) / (4096) + 3) * 100);  // 按檔案大小決定擦除時間
            // The erase wait is 100 ms per full 4096 bytes plus 300 ms, then another second. For
            // 100,000 bytes that is (24 + 3) × 100 = 2,700 ms before this extra 1,000 ms.
            Thread.Sleep(1000);

            //Send the image data to OLED by transmiting package
            int i_Send = 0;

            while (i_Send < FileSize)
            {
                Array.Clear(Data, 0, Data.Length);
                // Each packet is cleared first, so a short final packet is zero-padded. At most
                // OLEDDataLength - 4 = 60 bytes are copied in from index 2, leaving bytes 62 and
                // 63 zero; 100,000 bytes take 1,667 packets, the last carrying 40.
                int SendDataLength = FileSize - i_Send; // 剩餘字節長度

                if (SendDataLength > (OLEDDataLength - 4))
                    SendDataLength = OLEDDataLength - 4;  // Default 60

                Data[0] = 0xD0;         // Report ID
                Data[1] = 0xC1;         // CMD Code
                Array.Copy(Data1, i_Send, Data, 2, SendDataLength);     // Data Start at Index 2
                i_Send += SendDataLength;

                // retFlag accumulates with &=, so the first failed packet ends the upload with
                // false and no checksum query is sent.
                retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

                if (retFlag != 1)
                    return false;

                Thread.Sleep(Upload_Sleep_Time);
            }

            // After a 1 s pause the device checksum is fetched, and the result depends only on the
            // byte comparison below.
            Thread.Sleep(1000);
            compareCheckSum_High = 0;
            compareCheckSum_Low = 0;
            Get_OLED_GIFChecksum(ref compareCheckSum_High, ref compareCheckSum_Low);

            Data = null;
            Data1 = null;
            // CheckSum >> 8 & 0xFF parses as (CheckSum >> 8) & 0xFF, because shift binds tighter
            // than &.
            if (compareCheckSum_Low != (CheckSum & 0xFF))
            {
                return false;
            }
            else if (compareCheckSum_High != (CheckSum >> 8 & 0xFF))
            {
                return false;
            }
            return true;
        }

        public bool Set_OLED_UploadBanner(string fileName, byte BannerNumber = 0)
        {
            // Same routing as Set_OLED_UploadGIF, applied to banner images.
            bool retFlag = false;

            if (IsSupportHighSpeedImageUpdate)
            {
                retFlag = _Set_OLED_UploadBanner_SDK(fileName, BannerNumber);
            }
            else
            {
                retFlag = _Set_OLED_UploadBanner(fileName, BannerNumber);
            }

            return retFlag;
        }

        public bool _Set_OLED_UploadBanner_SDK(string fileName, byte GIFNumber = 0)
        {
            // Same as _Set_OLED_UploadGIF_SDK, but with FileType.Banner_File.
            int ret = 0;
            IntPtr hDevice = IntPtr.Zero;
            C_Nu_MSIDTOLEDDll_0DB0_B130 pelravelOled = new C_Nu_MSIDTOLEDDll_0DB0_B130();
            if (pelravelOled.DllPath != "")
                ret = pelravelOled._UploadTargetFile_CSharp(hDevice, fileName, GIFNumber, C_Nu_MSIDTOLEDDll_0DB0_B130.FileType.Banner_File);

            return ret > 0;
        }

        public bool _Set_OLED_UploadBanner(string fileName, byte BannerNumber = 0)
        {
            // Same transfer as _Set_OLED_UploadGIF, using banner commands: 0xD0 starts it, 0xD1
            // carries the 60-byte packets, and Get_OLED_BannerChecksum verifies it. The pause
            // before the checksum query is 100 ms instead of 1 s.
            int retFlag = 1;
            int FileSize = 0;
            int CheckSum = 0;
            byte[] Data = new byte[OLEDDataLength];
            byte[] Data1 = new byte[OLEDDataLength * 16384];
            byte compareCheckSum_High = 0;
            byte compareCheckSum_Low = 0;

            try
            {
                FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader br = new BinaryReader(fs);
                FileSize = Convert.ToInt32(fs.Length);

                // File size limited 1M
                if (FileSize >= (OLEDDataLength * 16384))
                    return false;

                Data1 = br.ReadBytes(Convert.ToInt32(fs.Length));

                //CheckSum
                for (int i = 0; i < Data1.Length; i++)
                {
                    CheckSum += Data1[i];
                }

                br.Close();
                fs.Close();
            }
            catch
            {
                Data = null;
                Data1 = null;
                return false;
            }

            // Check readFileSizeandCheckSum
            if (Data1.Length != FileSize)
                return false;

            // One-Way Start upload operation
            Data[0] = 0xD0;         // Report ID
            // Start command 0xD0, which matches the report ID, with the size little-endian in
            // bytes 2..5 and the banner slot in byte 6.
            Data[1] = 0xD0;         // CMD Code
            Data[2] = (byte)(FileSize & 0xFF);
            Data[3] = (byte)((FileSize >> 8) & 0xFF);
            Data[4] = (byte)((FileSize >> 16) & 0xFF);
            Data[5] = (byte)((FileSize >> 24) & 0xFF);
            Data[6] = BannerNumber;
            retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            if (retFlag != 1)
                return false;

            //Wait erasing...
            // FileSize + Update time(s)
            Thread.Sleep(((FileSize) / (4096) + 3) * 100);  // 按檔案大小決定擦除時間
            Thread.Sleep((1000));

            //Send the image data to OLED by transmiting package
            int i_Send = 0;

            while (i_Send < FileSize)
            {
                Array.Clear(Data, 0, Data.Length);

                int SendDataLength = FileSize - i_Send; // 剩餘字節長度

                if (SendDataLength > (OLEDDataLength - 4))
                    SendDataLength = OLEDDataLength - 4;  // Default 60

                Data[0] = 0xD0;         // Report ID
                Data[1] = 0xD1;         // CMD Code
                Array.Copy(Data1, i_Send, Data, 2, SendDataLength);     // Data Start at Index 2
                i_Send += SendDataLength;

                retFlag &= HID_Basic.WriteDeviceOutput_Overlapped(device, Data, (ulong)Data.Length);

                if (retFlag != 1)
                    return false;

                Thread.Sleep(Upload_Sleep_Time);
            }
            Thread.Sleep(100);

            //使用第二種方法確定檢查碼
            compareCheckSum_High = 0;
            compareCheckSum_Low = 0;
            Get_OLED_BannerChecksum(ref compareCheckSum_High, ref compareCheckSum_Low);

            Data = null;
            Data1 = null;
            if (compareCheckSum_Low != (CheckSum & 0xFF))
                return false;
            else if (compareCheckSum_High != (CheckSum >> 8 & 0xFF))
                return false;
            else
                return true;
        }

        public bool Set_OLED_Clock(DateTime time)
        {
            // Command 0x83 sets the device clock. Bytes 2..8 hold the two-digit year (Year % 100),
            // month, day, DayOfWeek (Sunday = 0), hour, minute and second, each of which fits in a
            // byte.
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0x83;

            Data[2] = System.Convert.ToByte(time.Year % 100);
            Data[3] = System.Convert.ToByte(time.Month);
            Data[4] = System.Convert.ToByte(time.Day);
            Data[5] = System.Convert.ToByte((int)time.DayOfWeek);
            Data[6] = System.Convert.ToByte(time.Hour);
            Data[7] = System.Convert.ToByte(time.Minute);
            Data[8] = System.Convert.ToByte(time.Second);

            bool retFlag = (HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength) == 1);

            Data = null;

            return retFlag;
        }

        public bool Set_OLED_ShowClock(byte style)
        {
            // Command 0x7A with the clock style byte; write-only.
            int retFlag;
            byte[] Data = new byte[OLEDDataLength];
            Data[0] = 0xD0;
            Data[1] = 0x7A;
            Data[2] = style;
            retFlag = HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength);

            Data = null;

            if (retFlag == 1)
                return true;
            else
                return false;
        }

        public bool Set_OLED_CPUStatus(int Freq, int Temp)
        {
            // Command 0x85 with frequency and temperature as little-endian 16-bit values in bytes
            // 2–5. For example, 4500 (0x1194) becomes 0x94, 0x11, and values above 0xFFFF lose
            // their upper bits.
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0x85;

            Data[2] = GetLowByte(Freq);
            Data[3] = GetHighByte(Freq);
            Data[4] = GetLowByte(Temp);
            Data[5] = GetHighByte(Temp);

            bool retFlag = (HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength) == 1);

            Data = null;

            return retFlag;
        }

        public bool Set_OLED_GPUStatus(int MemFreq, int Usage)
        {
            // Command 0x86, with the same layout as Set_OLED_CPUStatus, carrying memory frequency
            // and usage.
            byte[] Data = new byte[OLEDDataLength];

            Data[0] = 0xD0;
            Data[1] = 0x86;

            Data[2] = GetLowByte(MemFreq);
            Data[3] = GetHighByte(MemFreq);
            Data[4] = GetLowByte(Usage);
            Data[5] = GetHighByte(Usage);

            bool retFlag = (HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength) == 1);

            Data = null;

            return retFlag;
        }

        public bool Set_OLED_BrightnessAndDirection(byte Brightness = 100, byte Direction = 0x00)
        {
            // Command 0x7E. Brightness is capped at 100, while a direction above 3 falls back to 0
            // rather than to 3.
            byte[] Data = new byte[OLEDDataLength];

            if (Brightness > 100)
                Brightness = 100;

            if (Direction > 3)
                Direction = 0x00;

            Data[0] = 0xD0;
            Data[1] = 0x7E;
            Data[2] = Brightness;
            Data[3] = Direction;

            bool retFlag = (HID_Basic.WriteDeviceOutput_Overlapped(device, Data, OLEDDataLength) == 1);

            Data = null;

            return retFlag;
        }
        #endregion


        private void SetBitValue(ref byte szTemp, int nPos, int nValue, int ValueLength = 0x01)
        {
            // Writes one bit, or a run of bits, into a byte passed by ref. An nPos outside 0..7,
            // or a negative nValue, leaves the byte unchanged; nValue 1 sets bit nPos and 0 clears
            // it.
            if (nPos >= 0x00 && nPos <= 0x07)
            {
                if (nValue == 0x01)
                {
                    szTemp |= (byte)(1 << nPos);
                }
                else if (nValue == 0x00)
                {
                    szTemp &= (byte)~(1 << nPos);
                }
                else if (nValue > 0x01)
                {
                    // For nValue above 1, ValueLength bits of nValue are copied starting at nPos.
                    // For example, nValue 2, ValueLength 3 and nPos 1 clear bit 1, set bit 2 and
                    // clear bit 3. With the default ValueLength of 1, nValue 2 clears bit nPos,
                    // since only its bit 0 is used. Bits that would land above bit 7 are dropped
                    // by the byte casts.
                    for (byte i = 0x00; i < ValueLength; i++)
                    {
                        byte val = (byte)(1 << i);

                        if ((nValue & val) >= 0x01)
                            szTemp |= (byte)(1 << (nPos + i));
                        else if ((nValue & val) == 0)
                            szTemp &= (byte)~(1 << (nPos + i));
                    }
                }
            }
        }

        private object GetInstance(string strFullyQualifiedName)
        {
            // Resolves a type by fully qualified name, first through Type.GetType and then by
            // searching each loaded assembly, and creates it with its parameterless constructor.
            // Any failure, including a type without such a constructor, returns null.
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

        private byte GetLowByte(object value)
        {
            // Low 8 bits of the value after Convert.ToInt32; for example, -1 gives 0xFF, and a
            // value outside the Int32 range throws.
            return Convert.ToByte(Convert.ToInt32(value) & 0xFF);
        }

        private byte GetHighByte(object value)
        {
            // Bits 8..15 of the Int32 value; for example, 0x1194 gives 0x11.
            return Convert.ToByte((Convert.ToInt32(value) >> 8) & 0xFF);
        }

        #region PerLed
        public bool Set_PerLed_720byte(byte Jtype, byte Area, byte[] RgbData)
        {
            // Builds and sends one per-LED frame for a connector: report 0x53, sub-command 0x25,
            // connector code, area, then RGB bytes from offset 5. The buffer is cleared first, so
            // LEDs past the end of RgbData are sent as 0.
            int retFlag = 1;
            byte jtype = Jtype;

            // Devices other than PID 0x7B10 and 0x7C34 number connectors one higher; for example,
            // JONBOARD 5 becomes 6, matching Enum_Jtype_7C70.
            if (PID != 0x7B10 && PID != 0x7C34)
            {
                jtype++;
            }

            // An array shorter than one LED is replaced by a single black LED, and arrays over 720
            // bytes (240 LEDs) are refused without sending.
            if (RgbData.Length < 3)
            {
                RgbData = new byte[3];
            }

            if (RgbData.Length > 720)
            {
                return false;
            }

            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);

            FeatureData_PerLED[0x00] = 0x53;
            FeatureData_PerLED[0x01] = 0x25;
            FeatureData_PerLED[0x02] = jtype;
            FeatureData_PerLED[0x03] = Area;

            Array.Copy(RgbData, 0, FeatureData_PerLED, 0x05, RgbData.Length);

            retFlag &= HID_Basic.SetFeature(device, FeatureData_PerLED, (ulong)FeatureData_PerLED.Length);
            // A 13 ms pause follows each frame, so each call costs at least that long.
            Thread.Sleep(13);

            return (retFlag == 1);
        }

        public bool Set_PerLed_Index(byte Jtype, byte Area, byte[,] IndexAndRGB, bool show = true, int LedCount = 0)
        {
            // Updates selected LEDs in the cached frame for one connector and optionally sends the
            // frame. Each row of IndexAndRGB is {LED index, R, G, B}; for example, {5, 255, 0, 0}
            // writes bytes 15–17 of the cache. Rows with an index above 239 are skipped.
            bool retFlag = true;
            byte[] Array_100 = new byte[1];

            // Needs at least one row and at least four columns; otherwise false is returned before
            // anything changes.
            if (!(IndexAndRGB.GetLength(1) >= 4 && IndexAndRGB.GetLength(0) >= 1) || !(IndexAndRGB.Rank == 2))
                return false;

            // JONBOARD and JCORSAIR each have one cached frame, and JRAINBOW uses area 0 or 1. Any
            // other connector or area keeps the one-byte placeholder, so no row passes the bounds
            // check, and if show is set, Set_PerLed_720byte pads it to a single black LED.
            if (Jtype == (byte)Enum_Jtype.JONBOARD)
            {
                Array_100 = PerLedRGB_JONBOARD;
            }
            else if (Jtype == (byte)Enum_Jtype.JRAINBOW)
            {
                if (Area == 0x00)
                    Array_100 = PerLedRGB_JRAINBOW1;
                else if (Area == 0x01)
                    Array_100 = PerLedRGB_JRAINBOW2;
            }
            else if (Jtype == (byte)Enum_Jtype.JCORSAIR)
            {
                Array_100 = PerLedRGB_JCORSAIR;
            }


            // A positive LedCount limits how many rows are applied, instead of all rows, and it
            // must not exceed the row count.
            for (int i = 0; i < (LedCount > 0 ? LedCount : IndexAndRGB.GetLength(0)); i++)
            {
                if ((IndexAndRGB[i, 0] * 3 + 2) < Array_100.Length)
                {
                    Array_100[IndexAndRGB[i, 0] * 3 + 0] = IndexAndRGB[i, 1];
                    Array_100[IndexAndRGB[i, 0] * 3 + 1] = IndexAndRGB[i, 2];
                    Array_100[IndexAndRGB[i, 0] * 3 + 2] = IndexAndRGB[i, 3];
                }
            }

            // With show false only the cache changes, so several calls can be batched before one
            // send.
            if (show)
                retFlag &= Set_PerLed_720byte(Jtype, Area, Array_100);

            return retFlag;
        }

        public bool IsPerLEDSupport()
        {
            // Sends a per-LED report 0x53 with sub-command 0 and an otherwise empty body. true
            // only means the feature write succeeded, since no reply is read.
            int retFlag = 1;

            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);
            FeatureData_PerLED[0x00] = 0x53;
            FeatureData_PerLED[0x01] = 0x00;
            FeatureData_PerLED[0x02] = 0x00;
            FeatureData_PerLED[0x03] = 0x00;

            retFlag &= HID_Basic.SetFeature(device, FeatureData_PerLED, (ulong)FeatureData_PerLED.Length);
            Thread.Sleep(20);

            return (retFlag == 1);
        }

        public bool Set_SwitchToPerLEDMode(byte Jtype, byte Area, bool show = false)
        {
            // Prepares a connector for per-LED control by editing FeatureData: its block gets mode
            // CorsairiQUE at medium speed, full brightness and user colours, and its cached frame
            // is replaced by zeros. Nothing reaches the device unless show is true.
            bool retFlag = true;

            switch (Jtype)
            {
                case (byte)Enum_Jtype.JONBOARD:
                    Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.CorsairiQUE, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
                    PerLedRGB_JONBOARD = new byte[720];
                    break;
                case (byte)Enum_Jtype.JRAINBOW:
                    if (Area == 0x00)
                    {
                        PerLedRGB_JRAINBOW1 = new byte[720];
                        // 200 and 240 are exactly the largest JRAINBOW1 and JRAINBOW2 cycle counts
                        // that Set_AllBoard lets through unchanged.
                        Set_CycleNum((byte)Enum_CycleNum.JRAINBOW1, 200);
                        Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.CorsairiQUE, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
                    }
                    else if (Area == 0x01)
                    {
                        PerLedRGB_JRAINBOW2 = new byte[720];
                        Set_CycleNum((byte)Enum_CycleNum.JRAINBOW2, 240);
                        Set_StyleSetting((byte)Enum_LEDArea.JRAINBOW2, (byte)Enum_LightingMode.CorsairiQUE, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
                    }
                    break;
                case (byte)Enum_Jtype.JCORSAIR:
                    PerLedRGB_JCORSAIR = new byte[720];
                    Set_StyleSetting((byte)Enum_LEDArea.JCORSAIR, (byte)Enum_LightingMode.CorsairiQUE, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);

                    // A JCORSAIR connector set up as SP fans stays in fan mode with quantity 5,
                    // and Set_AllBoard then keeps its cycle byte only if it is 40 or less,
                    // otherwise setting 12. Anything else becomes an HD stripe with cycle 240 and
                    // quantity 0, which gives 1 × 240 = 240 and passes.
                    byte fanType = (byte)((FeatureData[0x3D] & 0x0E) >> 1);
                    byte StripeOrFan = (byte)(FeatureData[0x3D] & 0x01);

                    if (fanType == (byte)Enum_FanType.SP && StripeOrFan == (byte)Enum_StripeOrFan.Fan)
                    {
                        Set_DeviceSetting((byte)Enum_StripeOrFan.Fan, (byte)Enum_FanType.SP, 5, (byte)Enum_LL120OuterIndividual.UnIndividual);
                    }
                    else
                    {
                        Set_CycleNum((byte)Enum_CycleNum.JCORSAIR_Stripe, 240);
                        Set_DeviceSetting((byte)Enum_StripeOrFan.Stripe, (byte)Enum_FanType.HD, 0, (byte)Enum_LL120OuterIndividual.UnIndividual);
                    }
                    break;
            }

            // Turns on board sync and combines JRGB, JPIPE1 and JPIPE2, while JRAINBOW1, JRAINBOW2
            // and JCORSAIR are left uncombined.
            Set_BoardSyncSetting(true, true, true, true, false, false, false);

            if (show)
            {
                // Sent without the save flag. The clearing frame's own result does not affect the
                // returned value.
                retFlag &= Set_SendLedSetting(false);
                /* Cant control PerLED one by one, If do this at the same time. 
                 * 1. Set_SendLedSetting
                 * 2. Set_PerLed_720byte : All LixtingMode effect.
                 */
                Thread.Sleep(100);
                Set_ClearPerLed(Jtype, Area);
                Thread.Sleep(100);
            }

            return retFlag;
        }

        public bool Set_ClearPerLed(byte Jtype, byte Area)
        {
            // Sends a 3-byte black frame. Set_PerLed_720byte clears its buffer first, so all 240
            // LEDs of that connector go to 0, and the cached frame used by Set_PerLed_Index is not
            // touched.
            bool retFlag = true;
            byte[] clearByte = new byte[3];

            /* Clear per-LED data with 0 */
            retFlag &= Set_PerLed_720byte(Jtype, Area, clearByte);

            return retFlag;
        }
        #endregion



        #region TestCommand
        /// <summary>
        /// Set Lighting to disable mode
        /// </summary>
        public void Set_AllDisable()
        {
            // Each Set_All* helper turns on board sync and every combine flag, styles only the
            // OnboardLED block, and sends the image without the save flag, discarding the send
            // result.
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.Disable, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, 0x00, 0x00, 0x00, 0, 0, 0);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Set Lighting to Static mode & Gave a special RGB dta
        /// </summary>
        public void Set_AllStatic(byte R, byte G, byte B)
        {
            // Static colour: both colour slots receive the same RGB.
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.NoAnimation, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Set Lighting to Flashing mode & Gave a special RGB dta
        /// </summary>
        public void Set_AllFlashing(byte R, byte G, byte B)
        {
            // Same sequence as Set_AllStatic with the Flashing mode.
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.Flashing, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Set Lighting to Breathing mode & Gave a special RGB dta
        /// </summary>
        public void Set_AllBreathing(byte R, byte G, byte B)
        {
            // Same sequence as Set_AllStatic with the Breathing mode.
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.Breathing, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, R, G, B, R, G, B);
            Set_SendLedSetting(false);
        }

        /// <summary>
        /// Set Lighting to RainbowWave mode
        /// </summary>
        public void Set_AllRainbowWave()
        {
            // Colours are zeroed, and RainbowWave is applied with UserDefined colour selection, as
            // in the other helpers.
            Set_BoardSyncSetting(true, true, true, true, true, true, true);
            Set_StyleSetting((byte)Enum_LEDArea.OnboardLED, (byte)Enum_LightingMode.RainbowWave, (byte)Enum_Speed.Medium, (byte)Enum_Brightness.Level_100, (byte)Enum_ColorSelection.UserDefined);
            Set_ColorSetting((byte)Enum_LEDArea.OnboardLED, 0x00, 0x00, 0x00, 0, 0, 0);
            Set_SendLedSetting(false);
        }
        #endregion



        #region Timer ReConnect Device
        public void Timer_ReConnect_Task(object obj)
        {
            // Runs on a thread-pool thread every 5 s once Timer_ReConnect_Start is called. The
            // handle counts as healthy only if it is non-zero and GetAttributes succeeds with
            // VID_7ZW0 and the stored PID.
            int retFlag = 1;
            ushort VID = 0;
            ushort PID_Get = 0;
            ushort ReleaseNumber = 0;

            if (device == IntPtr.Zero)
                retFlag = 0;
            else
                retFlag &= HID_Basic.GetAttributes(device, ref VID, ref PID_Get, ref ReleaseNumber);

            // Recovery follows the first true series flag in the order K, S, X, D; with no flag
            // set, the tick does nothing.
            if (retFlag != 1 || VID != VID_7ZW0 || PID_Get != PID)
            {
                if (bK_Series)
                {
                    // If the device is absent, the handle is closed and zeroed and this tick ends.
                    // The timer keeps running, so later ticks repeat the presence check until the
                    // device returns or Timer_ReConnect_Stop is called.
                    if (IsDeviceConnect_K(PID) == false)
                    {
                        EX_Log.Print(string.Format("K Device : {0}, Is Not Link Device, Exit Timer ReConnect.", device));

                        HID_Basic.CloseDevice(device);
                        device = IntPtr.Zero;
                        return;
                    }
                    EX_Log.Print(string.Format("K Device : {0}, Have Link Device, Retry Connect...", device));

                    // Reopens as Init_K does: interface 0 first, then interface 1 with
                    // IsSupportHighSpeedImageUpdate set, after which FanControl gets the new
                    // handle. The model index is not read again.
                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0);

                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1);
                    }

                    if (device != IntPtr.Zero)
                        FanControl.Init(device);
                }
                else if (bS_Series)
                {
                    // Same recovery for the S series, using IsDeviceConnect_S.
                    if (IsDeviceConnect_S(PID) == false)
                    {
                        EX_Log.Print(string.Format("S Device : {0}, Is Not Link Device, Exit Timer ReConnect.", device));

                        HID_Basic.CloseDevice(device);
                        device = IntPtr.Zero;
                        return;
                    }
                    EX_Log.Print(string.Format("S Device : {0}, Have Link Device, Retry Connect...", device));

                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0);

                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1);
                    }

                    if (device != IntPtr.Zero)
                        FanControl.Init(device);
                }
                else if (bX_Series)
                {
                    // Same recovery for the X series, using IsDeviceConnect_X.
                    if (IsDeviceConnect_X(PID) == false)
                    {
                        EX_Log.Print(string.Format("X Device : {0}, Is Not Link Device, Exit Timer ReConnect.", device));

                        HID_Basic.CloseDevice(device);
                        device = IntPtr.Zero;
                        return;
                    }
                    EX_Log.Print(string.Format("X Device : {0}, Have Link Device, Retry Connect...", device));

                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0);

                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1);
                    }

                    if (device != IntPtr.Zero)
                        FanControl.Init(device);
                }
                else if (bD_Series)
                {
                    // Same recovery for the D series, using IsDeviceConnect_D.
                    if (IsDeviceConnect_D(PID) == false)
                    {
                        EX_Log.Print(string.Format("D Device : {0}, Is Not Link Device, Exit Timer ReConnect.", device));

                        HID_Basic.CloseDevice(device);
                        device = IntPtr.Zero;
                        return;
                    }
                    EX_Log.Print(string.Format("D Device : {0}, Have Link Device, Retry Connect...", device));

                    device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 0);

                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_7ZW0, PID, 1);
                    }

                    if (device != IntPtr.Zero)
                        FanControl.Init(device);
                }
            }
        }

        /// <summary>
        /// Start Timer ReConnect
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            // The first tick comes 5 s after start, then one every 5 s.
            callback = new TimerCallback(Timer_ReConnect_Task);
            Timer_5s = new Timer(callback: callback, state: null, dueTime: 5000, period: 5000);
        }

        /// <summary>
        /// Stop Timer ReConnect
        /// </summary>
        public void Timer_ReConnect_Stop()
        {
            // Change(-1, -1) (Timeout.Infinite) stops further ticks before Dispose, and setting
            // the field to null makes repeated calls do nothing.
            if (Timer_5s != null)
            {
                Timer_5s.Change(-1, -1);
                Timer_5s.Dispose();
                Timer_5s = null;
            }
        }

        public bool IsHandleAvailable()
        {
            // The local PID shadows the field, so the attributes are compared with this.PID.
            // Returns true only for a non-zero handle whose vendor and product IDs still match.
            int retFlag = 1;
            ushort VID = 0;
            ushort PID = 0;
            ushort ReleaseNumber = 0;

            if (device == IntPtr.Zero)
                return false;

            retFlag &= HID_Basic.GetAttributes(device, ref VID, ref PID, ref ReleaseNumber);

            if (retFlag != 1 || VID != VID_7ZW0 || PID != this.PID)
            {
                return false;
            }
            else
                return true;
        }
        #endregion
    }
}
