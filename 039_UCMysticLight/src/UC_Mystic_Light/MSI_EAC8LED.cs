/*
 * Drives a USB HID lighting controller through one open handle, using three kinds of report. A
 * 185-byte feature report (FeatureData) holds every LED area's mode, style, colours and combine
 * flags. A 725-byte feature report carries per-LED colours, and 64-byte output and input reports
 * carry single commands such as version, checksum, volume and buzzer. The area setting methods
 * (style, colour, cycle, device, sync, direction) only edit or decode bytes in FeatureData;
 * nothing reaches the device until Set_SendLedSetting, Set_ReturnToDefault or Set_AllBoard sends
 * it, and Get_CurrentLedSetting refreshes it from the device. Init must succeed first: it opens
 * the handle, reads the model index and starts a 5-second timer that reopens the device when the
 * handle no longer reports the expected IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using PelravelHid;
using System.Threading;

namespace UC_Mystic_Light
{
    /// <summary>
    /// One instance owns one HID handle in device. The reconnect timer callback runs on a
    /// thread-pool thread and can call Init, which replaces device, PID and Current_ModelIndex
    /// while other calls may be using them; no method here takes a lock.
    /// </summary>
    public class MSI_EAC8Led
    {
        /// <summary>
        /// USB Vid 4485 device bcdDevice : 2.01
        /// </summary>
        public const int VID_EAC8 = 3504;
        /// <summary>
        /// 60104 is 0xEAC8, the same value as SupportList.MS_4485; the connection and open methods
        /// take their PIDs from SupportList or their caller and use VID_EAC8 as the vendor ID in
        /// every call.
        /// </summary>
        public const int PID_EAC8 = 60104;

        /// <summary>
        /// Bootloader
        /// </summary>
        public const int VID_EAC8_Boot = 1046;
        public const int PID_EAC8_Boot = 16128;

        #region FeatureData Define
        /*
        Offset
            [0]	        : Report id
            [1]         : Feature
        STANDARD OFFSET
            [2]	[3]	[4]	    : RGB 1
            [5]	        : Mode
            [6]	        : Ratio

            [7]	[8]	[9]	    : RGB 2
            [10]        : Mode
            [11]        : Ratio

            [12] [13] [14]  : RGB 3
            [15]        : Mode
            [16]        : Ratio

            [17] [18] [19]  : RGB 4
            [20]        : Mode
            [21]        : Speed

            [22] [23] [24]  : RGB 5
            [25]        : Mode
            [26]        : Speed
        ADVANCED OFFSET
            [27] [28] [29]  : RGB 6 
            [30]        : Mode
            [31]        : Cycle Num
            [32]        : LED Num (Disabled)

            [33] [34] [35]  : RGB 7 
            [36]        : Mode
            [37]        : Speed
            [38]        : Custom

            [39]        : JRainbow 1
                          Extend Bracket LED Num

            [40] [41]   : JRainbow1
                          40 : LED Num
                          41 : Cycle Num

            [42] [43] [44]  : RGB 8
            [45]        : Mode
            [46]        : Cycle Num
            [47]        : LED Num

            [48] [49]   : JRainbow2
                          48 : LED Num
                          49 : Cycle Num

            [50]        : JRainbow 2
                          Extend Bracket LED Num
             
            [51] [52]   : JRainbow2
                          52 : LED Num

            [53] [54] [55]  : RGB 9
            [56]        : Mode
            [57]        : Cycle Num
            [58]        : LED Num

            [59] [60]   : JCorsair LED
                          59 : Mode
                          60 : LED Num

            [61]        : Extend Bracket LED Num
            [62]        : Cooling Config
                          bit 0 : none
                          bit 1 : fan type 0-SP 1-ML 2-LL (default SP)

            [63]        : JCorsair LED CycleNum
            [64]        : JRGB Combine Mode
                          bit 0 : Sync Onboard LED FF
                          bit 1 : UnCombine JRGB1+JRGB2
                          bit 2 : UnCombine JPipe1
                          bit 3 : UnCombine JPipe2
                          bit 4 : UnCombine JRainbow1
                          bit 5 : UnCombine JRainbow2
                          bit 6 : UnCombine Corsair

            [65] [66] [67]  : MainBoard RGB OnBoard 
            [68]        : Mode
            [69]        : Ratio

            [70] [71] [72]  : MainBoard RGB 1
            [73]        : Mode
            [74]        : Ratio

            [75] [76] [77]  : MainBoard RGB 2
            [78]        : Mode
            [79]        : Ratio
               
            [80]        : [7]   Data Def.
                          Report id [7:5] Profile Id [4:0]

            [81]        : EC Status


            [82]        : Corsair Extend LED / OnBoard LED Individual
                          bit 0 : OnboardSync
                          bit 4 : MB.PIPE 1 UnCombine
                          bit 5 : MB.PIPE 2 UnCombine
                          bit 6 : MB.Rainbow 1/2 UnCombine
                          bit 7 : MB.Corsair UnCombine


            [83]        : JRainbow Rotation / Direction
                          bit 0 : MSI B930 Mode J_RBOW5 Uncombine
                          bit 1 : MSI B930 Mode J_RBOW1 Combine
                          bit 2 : MSI B930 Mode J_RBOW2 Combine
                          bit 3 : MSI B930 Mode J_RBOW3 Combine
                          bit 4 : MSI B930 Mode J_RBOW4 Combine
                          bit 5 : MSI B930 Mode J_RBOW5 Combine
                          bit 6 : JRainbow 1 Rotation
                          bit 7 : JRainbow 2 Rotation

            [84] -
            [85] -
            [86] -
            [87] -
            [88] -
            [89] -
            [90] -
            [91] -
            [92] -
            [93] -
            [94] -
            [95] -
            [96] -
            [97] -
            [98] -
            [99] -
            [100] -
            [101] -
            [102] -
            [103] -
            [104] -
            [105] -
            [106] -
            [107] -
            [108] -
            [109] -
            [110] -
            [111] -
            [112] -
            [113] -
            [114] -
            [115] -
            [116] -
            [117] -
            [118] -
            [119] -
            [120] -
            [121] -
            [122] -
            [123] -
            [124] -
            [125] -
            [126] -
            [127] -
            [128] -

            [129] [130] [131]    : MainBoard OnBoard LED 1
            [132]            : Mode
            [133]            : Ratio

            [134] [135] [136]    : MainBoard OnBoard LED 2
            [137]            : Mode
            [138]            : Ratio

            [139] [140] [141]    : MainBoard OnBoard LED 3
            [142]            : Mode
            [143]            : Ratio

            [144] [145] [146]    : MainBoard OnBoard LED 4
            [147]            : Mode
            [148]            : Ratio

            [149] [150] [151]    : MainBoard OnBoard LED 5
            [152]            : Mode
            [153]            : Ratio

            [154] [155] [156]    : MainBoard OnBoard LED 6
            [157]            : Mode
            [158]            : Ratio

            [159] [160] [161]    : MainBoard OnBoard LED 7
            [162]            : Mode
            [163]            : Ratio

            [164] [165] [166]    : MainBoard OnBoard LED 8
            [167]            : Mode
            [168]            : Ratio

            [169] [170] [171]    : MainBoard OnBoard LED 9
            [172]            : Mode
            [173]            : Ratio

            [174] [175] [176]    : MainBoard OnBoard LED 10
            [177]            : Mode
            [178]            : Ratio


            [179] - 
            [180] - 
            [181] - 
            [182] - 
            [183] - 
            [184] -
        */
        public byte[] DefaultFeatureData = {0x52, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x14, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x14, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x82, 0x4C, 0x0A,
        	                            0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x1A, 0xFF, 0x00, 0x00, 0xA8, 0x00, 0xFF, 0x00, 0xBF, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                        0x00};
        /// <summary>
        /// Report(185Byte)
        /// </summary>
        public byte[] FeatureData = {0x52, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x14, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x14, 0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x82, 0x4C, 0x0A,
        	                         0x01, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00, 0x1A, 0xFF, 0x00, 0x00, 0xA8, 0x00, 0xFF, 0x00, 0xBF, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x20, 0xFF, 0x00, 0x00, 0x28, 0x00, 0xFF, 0x00, 0x80, 0x00,
                                     0x00};

        /// <summary>
        /// Report (725Byte)
        /// </summary>
        public byte[] FeatureData_PerLED = new byte[MSI_EAC8Led.PerLedDataLength];

        /// <summary>
        /// HWMonitor(64Byte)
        /// </summary>
        public byte[] ByteArray_OLED_HWMonitorData = new byte[MSI_EAC8Led.HWMonitorDataLength];
        #endregion

        #region EnumValue
        // ***************************************************
        public enum Enum_StripeOrFan
        {
            /// <summary>
            /// Stripe and Fan are the values of bit 0 of byte 61, written by Set_DeviceSetting and
            /// read back by Get_DeviceSetting and Set_SwitchToPerLEDMode.
            /// </summary>
            Stripe = 0,
            Fan = 1
        }
        /// <summary>
        /// Fan type codes stored in bits 1–3 of byte 61: Set_DeviceSetting shifts the value left by
        /// one and Get_DeviceSetting masks 0x0E and shifts right, so a code must stay within 0–7 to
        /// fit that field.
        /// </summary>
        public enum Enum_FanType
        {
            SP = 0,
            HD = 1,
            LL = 2
        }
        /// <summary>
        /// Bit value for the onboard-sync flag in bit 0 of byte 82, and in
        /// Set_DirectionSetting_B931Only for bit 0 of byte 83.
        /// </summary>
        public enum Enum_OnboardSync
        {
            UnSync = 0,
            Sync = 1
        }
        /// <summary>
        /// Bit value for the combine flags; Set_BoardSyncSetting writes it into bit 7 of byte 78
        /// and Set_DirectionSetting_B931Only reuses it for bit 0 of each rainbow area's flag byte.
        /// </summary>
        public enum Enum_CombineJRGB
        {
            UnCombine = 0,
            Combine = 1
        }
        /// <summary>
        /// Bit value for bit 0 of byte 72, written by Set_DeviceSetting and read by
        /// Get_DeviceSetting.
        /// </summary>
        public enum Enum_LL120OuterIndividual
        {
            UnIndividual = 0,
            Individual = 1
        }
        public enum Enum_OLED_ProfileType
        {
            Default = 0,
            UserProfile
        }
        /// <summary>
        /// Product IDs accepted by IsEAC8Connected, IsDeviceConnect and Init. Enum.GetValues
        /// returns members ordered by value, so 0x6A04 is probed before 0xEAC8.
        /// </summary>
        public enum SupportList
        {
            MS_4485 = 0xEAC8,
            MS_6A04 = 0x6A04
        }
        public enum FanMode
        {
            Silent,
            Balance,
            Game,
            Customize,
            Default,
            Smart,
        }

        // ***************************************************
        public enum Enum_LEDArea
        {
            /// <summary>
            /// Each value is the FeatureData offset of an area's mode byte, and the style and
            /// colour methods reach the area's other bytes relative to it: colour 1 at +1..+3,
            /// style byte at +4, colour 2 at +5..+7 and flag byte at +8. Example for JRAINBOW1 =
            /// 31: mode 31, colour 1 at 32–34, style 35, colour 2 at 36–38, colour-selection bit in
            /// bit 7 of 39.
            /// </summary>
            JRGB1 = 1,
            JPIPE1 = 11,
            JPIPE2 = 21,
            JRAINBOW1 = 31,
            JRAINBOW2 = 42,
            JCORSAIR = 53,
            /// <summary>
            /// Besides being an area, 64 is the anchor for configuration bytes addressed relative
            /// to it: 61 (−3), 62 (−2), 63 (−1), 72 (+8), 78 (+14), 82 (+18) and 83 (+19).
            /// </summary>
            JCORSAIR_OuterLL120 = 64,
            /// <summary>
            /// Area 74's style byte (78) and flag byte (82) also hold the bits Set_BoardSyncSetting
            /// writes, which is why the style and colour-selection writes keep the other bits of
            /// those bytes.
            /// </summary>
            OnboardLED = 74, //ON BOARD LED 0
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
            /// <summary>
            /// JRGB2 and OnBoardLED10 share 174, so both names address the same bytes; 174 is also
            /// the highest area Set_ColorSetting accepts, and its colour 2 ends at byte 181.
            /// </summary>
            JRGB2 = 174,
        }

        // 0x2F04 & 0x3C70
        public enum Enum_Jtype : int
        {
            /// <summary>
            /// Connector type codes passed as Jtype to the per-LED methods; Set_PerLed_720byte adds
            /// one for PIDs other than 0x7B10 and 0x7C34, which turns these values into the
            /// Enum_Jtype_7C70 ones (3→4, 4→5, 5→6).
            /// </summary>
            JRAINBOW = 3,
            JCORSAIR = 4,
            JONBOARD = 5
        }
        // 0x3C73 & 0x3C72
        public enum Enum_Jtype_7C70 : int
        {
            JRAINBOW = 4,
            JCORSAIR = 5,
            JONBOARD = 6
        }

        /// <summary>
        /// Selectors for Set_CycleNum, not offsets: 0 writes byte 41, 1 byte 52, 2 byte 63, 3 byte
        /// 20 and 4 byte 30.
        /// </summary>
        public enum Enum_CycleNum
        {
            JRAINBOW1 = 0,
            JRAINBOW2 = 1,
            JCORSAIR_Stripe = 2,
            JPIPE1 = 3,
            JPIPE2 = 4,
        }

        // 0x5F3C
        public enum Enum_LEDArea_4459
        {
            /// <summary>
            /// Alternative names for existing Enum_LEDArea offsets, where only the number matters;
            /// JRAINBOW2 here is 53, the same offset as Enum_LEDArea.JCORSAIR.
            /// </summary>
            JRAINBOW1 = 31,
            JRAINBOW2 = 53,
            JRAINBOW3 = 42,
            OnboardLED = 74 //ON BOARD LED
        }
        /// <summary>
        /// Set_DirectionSetting_B931Only adds 8 to each value and writes bit 0, touching bytes 39,
        /// 61, 50, 19 and 29; bit 0 of byte 61 is also the bit Set_DeviceSetting uses for
        /// StripeOrFan.
        /// </summary>
        public enum Enum_LEDArea_B931  // JRAINBOW1~JRAINBOW5
        {
            JRAINBOW1 = 31,
            JRAINBOW2 = 53,
            JRAINBOW3 = 42,
            JRAINBOW4 = 11,
            JRAINBOW5 = 21,
            OnboardLED = 74 //ON BOARD LED
        }
        /// <summary>
        /// Model byte from the last GetCurrentModelIndex call, or 0 when that exchange failed; no
        /// other method sets it.
        /// </summary>
        public byte Current_ModelIndex = 0;
        /// <summary>
        /// Only A240 has an explicit value and the rest count up by one, giving 48–55, the range
        /// GetCurrentModelIndex is documented to report.
        /// </summary>
        public enum SupportModelIndex
        {
            A240 = 48,
            A360,
            A240_RGB_FAN,
            A360_RGB_FAN,
            D240,
            D360,
            D240_RGB_FAN,
            D360_RGB_FAN
        }
        // *********************************
        public enum Enum_OLED_HWMonitorOffset
        {
            /// <summary>
            /// Byte offsets within the 64-byte monitor buffer. CPU_Freq (0) also serves as the
            /// report-ID index when the command reports are built, and Enum_Maximum (7) equals the
            /// number of offsets before it.
            /// </summary>
            CPU_Freq = 0x00,  // [0]
            CPU_Temp = 0x01,
            GPU_MemoryFrequency = 0x02,
            GPU_Usage = 0x03,
            FAN_PUMP = 0x04,
            FAN_RADIATOR = 0x05,
            FAN_CPUMOS = 0x06,
            Enum_Maximum
        }

        /// <summary>
        /// Levels 0–10 are stored in bits 2–6 of an area's style byte; Set_StyleSetting clamps
        /// anything above Level_100 to 10.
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
            Level_100 = 10
        }
        /// <summary>
        /// Mode codes are written as they are into an area's mode byte; End (40) is the bound, and
        /// Set_StyleSetting replaces any value at or above it with Disable.
        /// </summary>
        public enum Enum_LightingMode : int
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
            End = 40
        }
        /// <summary>
        /// Stored in bits 0–1 of an area's style byte; Set_StyleSetting clamps values above High to
        /// 2.
        /// </summary>
        public enum Enum_Speed : int
        {
            Low = 0,
            Medium = 1,
            High = 2,
        }
        /// <summary>
        /// Written to bit 7 of the area's flag byte (area + 8); values above 1 are clamped to
        /// UserDefined.
        /// </summary>
        public enum Enum_ColorSelection : int
        {
            RainbowColor = 0,
            UserDefined = 1
        }
        // ***************************************************
        #endregion


        public bool IsSupportHighSpeedImageUpdate = false;

        /// <summary>
        /// MAX Data(185Byte)+Report ID =186
        /// </summary>
        const int MaxDataLength = 185;
        /// <summary>
        /// 725 is 5 header bytes plus 720 RGB bytes, that is 240 LEDs at 3 bytes each; the per-LED
        /// caches are PerLedDataLength − 5 bytes long.
        /// </summary>
        const int PerLedDataLength = 725;
        /// <summary>
        /// Size of every output and input report used by the single-command methods. Most of them
        /// fill the report with 0xCC before placing the command bytes; Set_Buzzer and Set_LEDGlobal
        /// leave it at zero.
        /// </summary>
        const int OLEDDataLength = 64;
        /// <summary>
        /// Sizes ByteArray_OLED_HWMonitorData; GetAll_HWMonitor reads OLEDDataLength bytes, which
        /// has the same value.
        /// </summary>
        const int HWMonitorDataLength = 64;
        /// <summary>
        /// Cycle count the Example methods write into byte 41 before restyling area 31.
        /// </summary>
        const int Default_CycleNum_JRAINBOW1 = 8;
        /// <summary>
        /// Set_AllBoard refuses to send unless this object's DeviceInfo.syncMode is 2; Init calls
        /// its Init before opening the HID device.
        /// </summary>
        Class_TouchPanel_7G15 device_Panel = new Class_TouchPanel_7G15();

        /// <summary>
        /// IntPtr.Zero means no open handle. Init, Init_WithOutCheckSupportList and CloseDevice are
        /// the only writers, and every HID call uses the value as it is.
        /// </summary>
        IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Replaced by the PID given to Init when it is in SupportList, or by any PID given to
        /// Init_WithOutCheckSupportList. The reconnect check compares the device's reported product
        /// ID against it, and Set_PerLed_720byte uses it to decide whether Jtype is incremented.
        /// </summary>
        public ushort PID = 0xCA00;

        /// <summary>
        /// callback and Timer_5s are created together by Timer_ReConnect_Start;
        /// Timer_ReConnect_Stop disposes Timer_5s and sets it to null.
        /// </summary>
        TimerCallback callback;
        Timer Timer_5s;

        #region EAC8 BaseCode

        /// <summary>
        /// Check PID_EAC8 or PID_EAC8_S is connected
        /// </summary>
        /// <returns>Return connected device pid</returns>
        public static ushort IsEAC8Connected()
        {
            // Probes each SupportList PID in ascending value order and returns the first one for
            // which HID_Basic.IsDeviceConnect returns exactly 1; 0 means no supported device was
            // found.
            foreach (int i in Enum.GetValues(typeof(SupportList)))
            {
                if (HID_Basic.IsDeviceConnect(VID_EAC8, (ushort)i, 0, 0) == 1)
                {
                    return (ushort)i; ;
                }
            }
            return 0;
        }

        /// <summary>
        /// Check is pid device is connect
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public static bool IsDeviceConnect(ushort pid)
        {
            // re stays 0 unless pid is in SupportList, so an unlisted PID returns false without
            // any HID query; a listed one is true when the query returns 1 or more.
            int re = 0;
            foreach (object i in Enum.GetValues(typeof(SupportList)))
            {
                // The boxed enum is unboxed to int before narrowing, because unboxing the object
                // straight to ushort would throw InvalidCastException.
                if ((ushort)(int)i == pid)
                {
                    re = HID_Basic.IsDeviceConnect(VID_EAC8, pid, 0, 0);
                }
            }

            if (re >= 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Init Device and Read Touch Frame
        /// </summary>
        /// <param name="pid">Device Pid</param>
        /// <returns></returns>
        public bool Init(ushort pid)
        {
            // Init touch info
            device_Panel.Init();

            // Check Support List and Open Device
            foreach (object i in Enum.GetValues(typeof(SupportList)))
            {
                // For a PID outside SupportList, Init only initialises the touch panel and returns
                // false, leaving device and PID untouched.
                if ((ushort)(int)i == pid)
                {
                    // PID is stored before the open attempt, so it changes even if both opens
                    // fail.
                    PID = pid;

                    // Init Transfer Mode
                    device = HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 0, 0, 1);
                    // When the first open fails, IsSupportHighSpeedImageUpdate is set to true
                    // before the retry with third argument 1, whether or not that retry succeeds;
                    // nothing here sets it back to false.
                    if (device == IntPtr.Zero)
                    {
                        IsSupportHighSpeedImageUpdate = true;
                        device = HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 1, 0, 1);
                    }


                    // Only a successful open reads the model index and restarts the reconnect
                    // timer; a failed open returns false and leaves any running timer as it was.
                    if(device != IntPtr.Zero)
                    {
                        // 獲取當前機型
                        GetCurrentModelIndex();

                        // Init is also called from the reconnect task, so each successful reopen
                        // replaces the previous timer.
                        Timer_ReConnect_Start();

                        return true;
                    }
                    else
                        return false;
                }
            }
            return false;
        }
        /// <summary>
        /// 不查支援清單，做初始化機器
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public bool Init_WithOutCheckSupportList (ushort pid)
        {
            // Opens the given PID with the same two-step attempt as Init but skips the
            // support-list check, touch-panel init, flag change, model-index read and reconnect
            // timer, so a device opened this way is not reopened automatically.
            PID = pid;

            // Init Transfer Mode
            device = HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 0, 0, 1);
            if (device == IntPtr.Zero)
            {
                device = HID_Basic.openMyDevice_Overlapped(VID_EAC8, PID, 1, 0, 1);
            }

            if(device != IntPtr.Zero)
            {
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Get current device model
        /// </summary>
        /// <returns> (ModelIndex)
        /// Index 48~51: Robin 240, 360, 240+Fan, 360+Fan
        ///       52~55: DUGA 240, 360, 240+Fan, 360+Fan
        /// </returns>
        public byte GetCurrentModelIndex()
        {
            // re collects the write and read results by bitwise AND, so it stays 1 only if both
            // HID calls return 1.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            byte[] reader = new byte[OLEDDataLength];  // 64
            for (int i = 0; i < writer.Length; i++)
            {
                // Get_LEDGlobal and Get_LEDPE0 expect this 0xCC padding to come back in the unused
                // bytes of their replies.
                writer[i] = 0xCC;
            }
            // Byte 0 is report ID 1 (the enum index evaluates to 0) and byte 1 is command 0xB1;
            // the other bytes keep the padding.
            writer[(int)Enum_OLED_HWMonitorOffset.CPU_Freq] = (byte)0x01;//Report ID
            writer[1] = (byte)0xB1;

            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ushort)writer.Length);
            Thread.Sleep(10);
            // The input buffer's first byte is preset to report ID 1 before the read.
            reader[0] = (byte)0x01;//Report ID
            re &= HID_Basic.ReadDeviceInput_Overlapped(device, reader, (ushort)reader.Length);
            Thread.Sleep(10);
            if (re==1)
            {

                // The model comes from byte 2 of the reply; for example a byte 2 of 0x31 (49)
                // corresponds to SupportModelIndex.A360.
                Current_ModelIndex = reader[2];
                return Current_ModelIndex;
            }
            else
            {
                // A failed write or read resets the stored model to 0 rather than keeping the
                // previous value.
                Current_ModelIndex = 0;
                return Current_ModelIndex;
            }
        }

        /// <summary>
        /// Close device and timer
        /// </summary>
        /// <returns></returns>
        public bool CloseDevice()
        {
            // The timer is stopped and the handle cleared only when HID_Basic.CloseDevice returns
            // 1; on any other result both stay as they were and false is returned.
            if (HID_Basic.CloseDevice(device) == 1)
            {
                Timer_ReConnect_Stop();
                device = IntPtr.Zero;
                return true;
            }
            return false;
           
        }

        /// <summary>
        /// Get Device APROM FW version
        /// </summary>
        /// <param name="highVersion">FW version is x.xx -> 0xx0 place</param>
        /// <param name="lowVersion">FW version is x.xx -> 0x0xx place</param>
        /// <returns></returns>
        public bool Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            // Sends command 0xB0, waits 10 ms and reads the reply; the version is packed as two
            // nibbles in reply byte 2.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            byte[] reader = new byte[OLEDDataLength];  // 64
            for (int i = 0; i < writer.Length; i++)
            {
                writer[i] = 0xCC;
            }
            writer[(int)Enum_OLED_HWMonitorOffset.CPU_Freq] = (byte)0x01;//Report ID
            writer[1] = (byte)0xB0;
            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            Thread.Sleep(10);
            re &= HID_Basic.ReadDeviceInput_Overlapped(device, reader, (ulong)reader.Length);

            // Example: reply byte 2 = 0x23 gives highVersion 2 and lowVersion 3. Both outputs are
            // assigned even when re is 0, so callers must check the return value before using
            // them.
            highVersion = (byte)(reader[2] >> 4);
            lowVersion  = (byte)(reader[2] & 0x0F);

            if (re == 1)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Get Device LDROM FW version
        /// </summary>
        /// <param name="highVersion">FW version is x.xx -> 0xx0 place</param>
        /// <param name="lowVersion">FW version is x.xx -> 0x0xx place</param>
        /// <returns></returns>
        public bool Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            // Same exchange as Get_FwVersion_APROM, with command 0xB6 and a 1 ms pause instead of
            // 10 ms.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            byte[] reader = new byte[OLEDDataLength];  // 64
            for (int i = 0; i < writer.Length; i++)
            {
                writer[i] = 0xCC;
            }
            writer[(int)Enum_OLED_HWMonitorOffset.CPU_Freq] = (byte)0x01;//Report ID
            writer[1] = (byte)0xB6;
            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            Thread.Sleep(1);
            re &= HID_Basic.ReadDeviceInput_Overlapped(device, reader, (ulong)reader.Length);

            highVersion = (byte)(reader[2] >> 4);
            lowVersion = (byte)(reader[2] & 0x0F);

            if (re == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get Device APROM FW CheckSum
        /// </summary>
        /// <param name="highCheckSum">CheckSum place 0xx</param>
        /// <param name="lowCheckSum">CheckSum place 0x0</param>
        /// <returns></returns>
        public bool Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            // Command 0xB4; the checksum comes back as reply bytes 8 (high) and 9 (low), which are
            // assigned whether or not the HID calls succeeded.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            byte[] reader = new byte[OLEDDataLength];  // 64
            for (int i = 0; i < writer.Length; i++)
            {
                writer[i] = 0xCC;
            }
            writer[(int)Enum_OLED_HWMonitorOffset.CPU_Freq] = (byte)0x01;//Report ID
            writer[1] = (byte)0xB4;
            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            Thread.Sleep(1);
            re &= HID_Basic.ReadDeviceInput_Overlapped(device, reader, (ulong)reader.Length);

            // Example: bytes 8 and 9 of 0x12 and 0x34 stand for the 16-bit checksum 0x1234.
            highCheckSum = reader[8];
            lowCheckSum = reader[9];

            if (re == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get Device LDROM FW CheckSum
        /// </summary>
        /// <param name="highCheckSum">CheckSum place 0xx</param>
        /// <param name="lowCheckSum">CheckSum place 0x0</param>
        /// <returns></returns>
        public bool Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            // Same exchange as Get_FwCheckSum_APROM, with command 0xB8.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            byte[] reader = new byte[OLEDDataLength];  // 64
            for (int i = 0; i < writer.Length; i++)
            {
                writer[i] = 0xCC;
            }
            writer[(int)Enum_OLED_HWMonitorOffset.CPU_Freq] = (byte)0x01;//Report ID
            writer[1] = (byte)0xB8;
            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            Thread.Sleep(1);
            re &= HID_Basic.ReadDeviceInput_Overlapped(device, reader, (ulong)reader.Length);

            highCheckSum = reader[8];
            lowCheckSum = reader[9];

            if (re == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reset MCU
        /// </summary>
        /// <returns></returns>
        public bool Set_ResetMCU()
        {
            // Command 0xD0 is sent and no reply is read, so true only means the output report was
            // written.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            for (int i = 0; i < writer.Length; i++)
            {
                writer[i] = 0xCC;
            }
            writer[(int)Enum_OLED_HWMonitorOffset.CPU_Freq] = 0x01;//Report ID
            writer[1] = (byte)0xD0;
            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            if (re == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get all HWMonitor data
        /// </summary>
        /// <param name="data">Receives the 64 byte report</param>
        /// <returns></returns>
        public bool GetAll_HWMonitor(ref byte[] data)
        {
            // Reads feature report 0xD0 and copies all 64 bytes into data, which the caller must
            // size to at least 64; data is overwritten even when GetFeature fails.
            byte[] reader = new byte[OLEDDataLength];  // 64
            int re = 1;

            reader[0] = (byte)0xD0;//Report ID
            re &= HID_Basic.GetFeature(device, reader, (ulong)reader.Length);
            for (int i = 0; i < OLEDDataLength; i++)
            {
                data[i] = reader[i];
            }


            if(re == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Go to LDROM mode
        /// </summary>
        /// <returns></returns>
        public bool APROM_GotoLDROM()//Transport to LDROM
        {
            // Command 160 (0xA0) is sent without reading a reply, so the result reflects only the
            // write.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            for (int i = 0; i < writer.Length; i++)
            {
                writer[i] = 0xCC;
            }
            writer[0] = 0x01;
            writer[1] = 160;
            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            return re == 1;
        }

        /// <summary>
        /// Change Volume
        /// </summary>
        /// <param name="main"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public bool Set_Volume(byte main, byte left, byte right)
        {
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            for (int i = 0; i < writer.Length; i++)
            {
                writer[i] = 0xCC;
            }

            // Each level is clamped to at most 100, so a main level of 150 is sent as 100. The
            // levels go into bytes 3–5 after command 192 (0xC0), while byte 2 keeps the 0xCC
            // padding.
            byte mainValue = main;
            byte leftValue = left;
            byte rightValue = right;

            if (mainValue > 100)
                mainValue = 100;
            if (leftValue > 100)
                leftValue = 100;
            if (rightValue > 100)
                rightValue = 100;

            writer[0] = 0x01;
            writer[1] = 192;
            writer[3] = mainValue;
            writer[4] = leftValue;
            writer[5] = rightValue;
            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            if (re == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set Buzzer Ring
        /// </summary>
        /// <param name="type"></param>
        /// <param name="Frequency"></param>
        /// <returns></returns>
        public bool Set_Buzzer(byte type, int Frequency = 650)
        {
            // Unlike most commands this report is not 0xCC-padded, so its unused bytes stay 0; no
            // reply is read.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            byte[] reader = new byte[OLEDDataLength];  // 64

            writer[0] = 0x01; //Report ID
            writer[1] = 194;
            writer[7] = type;
            // Frequency is split little-endian across bytes 8 and 9, so the default 650 (0x028A)
            // goes out as 0x8A then 0x02; only the low 16 bits are sent.
            writer[8] = (byte)(Frequency & 0xff);
            writer[9] = (byte)((Frequency>>8) & 0xff);//0~5000
 
            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            Thread.Sleep(1);
            
            if(re == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Set Global LED
        /// </summary>
        /// <param name="OnOff"></param>
        /// <returns></returns>
        public bool Set_LEDGlobal(bool OnOff)
        {
            // The report stays zero-filled apart from command 0xBB and the on/off state in byte 6.
            // The reply is read, but only the HID call results decide the return value.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            byte[] reader = new byte[OLEDDataLength];  // 64

            // cmd
            writer[0] = 0x01;
            writer[1] = 0xBB;

            // mode
            if (OnOff)
            {
                writer[6] = 0x01;
            }
            else
            {
                writer[6] = 0x00;
            }

            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            Thread.Sleep(1);
            re &= HID_Basic.ReadDeviceInput_Overlapped(device, reader, (ulong)reader.Length);

            if (re == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Get Global LED On Off
        /// </summary>
        /// <param name="OnOff"></param>
        /// <returns></returns>
        public bool Get_LEDGlobal(ref bool OnOff)
        {
            // Sends command 0xBA and accepts the reply only if it matches exactly: report ID 1,
            // byte 1 = 0x5A, byte 6 = 0 or 1, and 0xCC in every other byte.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            byte[] reader = new byte[OLEDDataLength];  // 64

            for (int i = 0; i < writer.Length; i++)
            {
                writer[i] = 0xCC;
            }

            // cmd
            writer[0] = 0x01;//Report ID
            writer[1] = 0xBA;

            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            Thread.Sleep(1);
            re &= HID_Basic.ReadDeviceInput_Overlapped(device, reader, (ulong)reader.Length);

            // Any mismatch sets re to 0; OnOff is written only when the whole reply passes, so
            // after a failure the caller's value is unchanged.
            for (int i = 0; i < reader.Length; i++)
            {
                if (i == 0)
                {
                    if (reader[i] != 0x01)
                        re = 0;
                }
                else if (i == 1)
                {
                    if (reader[i] != 0x5A)
                        re = 0;
                }

                else if (i == 6)
                {
                    if (!(reader[i] == 0x00 || reader[i] == 0x01))
                        re = 0;
                }

                else
                {
                    if (reader[i] != 0xCC)
                        re = 0;
                }
            }

            if (re == 1)
            {
                // The check above admits only 0 or 1 in byte 6, so 1 gives true and 0 gives false.
                if (reader[6] == 0x01)
                    OnOff = true;
                else
                    OnOff = false;

                return true;
            }
            else
                return false;
        }
        
        /// <summary>
        /// Get Force External connector Power On Off For 6D73
        /// </summary>
        /// <param name="OnOff"></param>
        /// <returns></returns>
        public bool Get_LEDPE0(ref bool OnOff)
        {
            // Same validate-then-read pattern as Get_LEDGlobal, but with report ID 0xFA, byte 1 =
            // 0xA0 and bytes 9 and 10 set to 0x01 and 0xF2; bytes 2–8 keep the 0xCC padding.
            int re = 1;
            byte[] writer = new byte[OLEDDataLength];  // 64
            byte[] reader = new byte[OLEDDataLength];  // 64

            for (int i = 0; i < writer.Length; i++)
            {
                writer[i] = 0xCC;
            }

            // cmd
            writer[0] = 0xFA;//Report ID
            writer[1] = 0xA0;
            writer[9] = 0x01;
            writer[10] = 0xF2;
            re &= HID_Basic.WriteDeviceOutput_Overlapped(device, writer, (ulong)writer.Length);
            Thread.Sleep(1);
            re &= HID_Basic.ReadDeviceInput_Overlapped(device, reader, (ulong)reader.Length);

            // A valid reply echoes report ID 0xFA, byte 1 and bytes 9–10, has 0xCD in byte 2, 0 or
            // 1 in byte 11, zeros in bytes 23–29 and 0xCC everywhere else; byte 11 is the returned
            // state.
            for (int i = 0; i < reader.Length; i++)
            {
                if (i == 0)
                {
                    if (reader[i] != 0xFA)
                        re = 0;
                }
                else if (i == 1)
                {
                    if (reader[i] != 0xA0)
                        re = 0;
                }
                else if (i == 2)
                {
                    if (reader[i] != 0xCD)
                        re = 0;
                }
                else if (i == 9)
                {
                    if (reader[i] != 0x01)
                        re = 0;
                }
                else if (i == 10)
                {
                    if (reader[i] != 0xF2)
                        re = 0;
                }
                else if (i == 11)
                {
                    if (!(reader[i] == 0x01 || reader[i] == 0x00))
                        re = 0;
                }

                else if (i >= 23 && i <= 29)
                {
                    if (reader[i] != 0x00)
                        re = 0;
                }

                else
                {
                    if (reader[i] != 0xCC)
                        re = 0;
                }
            }

            if (re == 1)
            {
                if (reader[11] == 0x01)
                    OnOff = true;
                else
                    OnOff = false;

                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Reset All Setting to Default
        /// </summary>
        /// <returns></returns>
        public bool Set_ReturnToDefault()
        {
            // Copies the 185 default bytes over FeatureData, which discards any unsent area edits.
            // Byte 184 is then set to 1, the value Set_SendLedSetting uses for Save = true, before
            // the data is sent.
            Array.Copy(DefaultFeatureData, 0, FeatureData, 0, MaxDataLength);
            FeatureData[184] = 0x01;

            return Set_AllBoard(FeatureData);
        }

        #endregion

        #region APIs

        /// <summary>
        /// StripeType is an Enum_CycleNum selector, and any other value leaves FeatureData
        /// unchanged. The count is sent only by a later send call, where Set_AllBoard replaces byte
        /// 41 above 200 or byte 52 above 240 with 100.
        /// </summary>
        public void Set_CycleNum(byte StripeType, byte CycleNum)
        {
            switch (StripeType)
            {
                // JRAINBOW1
                case (int)Enum_CycleNum.JRAINBOW1:
                    FeatureData[41] = CycleNum;
                    break;

                // JRAINBOW2
                case (int)Enum_CycleNum.JRAINBOW2:
                    FeatureData[52] = CycleNum;
                    break;

                // JCORSAIR [Stripe]
                case (int)Enum_CycleNum.JCORSAIR_Stripe:
                    FeatureData[63] = CycleNum;
                    break;

                // JPIPE1
                case (int)Enum_CycleNum.JPIPE1:
                    FeatureData[20] = CycleNum;
                    break;

                // JPIPE2
                case (int)Enum_CycleNum.JPIPE2:
                    FeatureData[30] = CycleNum;
                    break;
            }
        }
        /// <summary>
        /// Writes the same bytes as Set_CycleNum but is keyed by Enum_LEDArea offset, and other
        /// areas are ignored. Pipe counts sit at area + 9 (11→20, 21→30) and the others at area +
        /// 10 (31→41, 42→52, 53→63), because those areas are 11 bytes apart instead of 10.
        /// </summary>
        public void Set_CycleNum_ByLEDArea(int LEDArea, byte CycleNum)
        {
            switch (LEDArea)
            {
                case (int)Enum_LEDArea.JPIPE1:
                    FeatureData[20] = CycleNum;
                    break;
                case (int)Enum_LEDArea.JPIPE2:
                    FeatureData[30] = CycleNum;
                    break;
                case (int)Enum_LEDArea.JRAINBOW1:
                    FeatureData[41] = CycleNum;
                    break;
                case (int)Enum_LEDArea.JRAINBOW2:
                    FeatureData[52] = CycleNum;
                    break;
                case (int)Enum_LEDArea.JCORSAIR:
                    FeatureData[63] = CycleNum;
                    break;
            }
        }

        /// <summary>
        /// Use MSI_JLED EAC8 Set Custom Protocol
        /// </summary>
        public void Set_DeviceSetting(byte StripeOrFan, byte FanType, byte CorsairDeviceQuantity, byte LL120OuterIndividual)
        {
            byte setValue = 0;
            byte temp_StripeOrFan = StripeOrFan;
            byte temp_FanType = FanType;
            byte temp_Corsair = CorsairDeviceQuantity;

            // Extend Bracket LED Num Limit (1~63)
            if (temp_Corsair > 63)
                temp_Corsair = 63;

            byte temp_IndividualLL120 = LL120OuterIndividual;

            // [61] 
            setValue = (byte)(FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 3]
                & (1 << 7) | (temp_FanType << 1) | (temp_StripeOrFan));
            // Because & binds tighter than |, byte 61 keeps only its old bit 7 (area 53's
            // colour-selection bit) and gets FanType in bits 1–3 and StripeOrFan in bit 0.
            // Example: old 0x82, FanType 1 and StripeOrFan 1 give 0x80 | 0x02 | 0x01 = 0x83. Byte
            // 62 then takes the clamped quantity in bits 2–7 with bits 0–1 cleared, so 5 is stored
            // as 20.
            FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 3] = setValue;

            // [62] DUGA X3
            FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 2] = (byte)(temp_Corsair << 2);

            // [72]
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 8], 0, temp_IndividualLL120);
        }

        /// <summary>
        /// Turns seven booleans into single bits of bytes 82 and 78 without touching their other
        /// bits. In byte 82, bit 0 is onboard sync, bits 1–3 are rainbow 1, rainbow 2 and the third
        /// connector, and bits 4–5 are the pipes; bit 7 of byte 78 is the JRGB combine flag.
        /// Get_BoardSyncSetting reads the same positions.
        /// </summary>
        public void Set_BoardSyncSetting(bool OnboardSync,
                                      bool CombineJRGB,
                                      bool CombineJPIPE1,
                                      bool CombineJPIPE2,
                                      bool CombineJRAINBOW1,
                                      bool CombineJRAINBOW2,
                                      bool CombineJCORSAIR)
        {
            byte temp_OnboardSync = (OnboardSync == true) ? (byte)MSI_EAC8Led.Enum_OnboardSync.Sync : (byte)MSI_EAC8Led.Enum_OnboardSync.UnSync;
            byte temp_CombineJRGB = (CombineJRGB == true) ? (byte)MSI_EAC8Led.Enum_CombineJRGB.Combine : (byte)MSI_EAC8Led.Enum_CombineJRGB.UnCombine;
            byte temp_Pipe1 = (CombineJPIPE1 == true) ? (byte)0x01 : (byte)0x00;
            byte temp_Pipe2 = (CombineJPIPE2 == true) ? (byte)0x01 : (byte)0x00;
            byte temp_Rainbow1 = (CombineJRAINBOW1 == true) ? (byte)0x01 : (byte)0x00;
            byte temp_Rainbow2 = (CombineJRAINBOW2 == true) ? (byte)0x01 : (byte)0x00;
            byte temp_Corsair = (CombineJCORSAIR == true) ? (byte)0x01 : (byte)0x00;

            // Combine LED
            // [82] OnboardSync bit 0
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18], 0, temp_OnboardSync);

            // [78] bit 7 RGB Combine
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 14], 7, temp_CombineJRGB);

            // [82] bit 4/5 Pipe 
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18], 4, temp_Pipe1);
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18], 5, temp_Pipe2);

            // [82] bit 1/2/3 Rainbow / Corsair
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18], 1, temp_Rainbow1);
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18], 2, temp_Rainbow2);
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18], 3, temp_Corsair);
        }

        /// <summary>
        /// Use MSI_JLED EAC8 Set Custom Protocol
        /// </summary>
        /// <param name="LEDArea">Assign Control LED Area</param>
        /// <param name="LightingMode">Assign Lighting Mode</param>
        /// <param name="Speed">Only Rainbow effect can support Set Speed</param>
        /// <param name="Brightness">[0]Turn OFF [1~10]Light</param>
        /// <param name="ColorSelection">[0]Rainbow [1]User_Defined   Use RGB Value</param>
        public void Set_StyleSetting(byte LEDArea, byte LightingMode, byte Speed,
                                  byte Brightness, byte ColorSelection)
        {
            // Writes the mode to the byte at LEDArea and packs speed and brightness into the style
            // byte at LEDArea + 4. Out-of-range settings are clamped rather than rejected, and
            // LEDArea must be an area offset small enough that LEDArea + 8 lies inside
            // FeatureData.
            byte StyleSetting = 0;
            byte temp_LEDArea = LEDArea;
            byte temp_Mode = LightingMode;
            byte temp_Speed = Speed;
            byte temp_Brightness = Brightness;
            byte temp_ColorSelection = ColorSelection;

            // Exception Handling
            if (LightingMode >= (int)Enum_LightingMode.End)
                temp_Mode = (int)Enum_LightingMode.Disable;

            if (Speed > (int)Enum_Speed.High)
                temp_Speed = (int)Enum_Speed.High;

            if (Brightness > (int)Enum_Brightness.Level_100)
                temp_Brightness = (int)Enum_Brightness.Level_100;

            if (ColorSelection > (int)Enum_ColorSelection.UserDefined)
                temp_ColorSelection = (int)Enum_ColorSelection.UserDefined;


            // [5/10/15] Set Lighting Mode
            FeatureData[LEDArea] = temp_Mode;


            // [6/11/16]
            StyleSetting = (byte)(FeatureData[LEDArea + 4] & 0x80 | ( temp_Brightness << 2) | (temp_Speed));
            // The style byte keeps only its old bit 7 and takes brightness in bits 2–6 and speed
            // in bits 0–1. Example: brightness 10 and speed 1 over an old 0x80 give 0x80 | 0x28 |
            // 0x01 = 0xA9.
            FeatureData[LEDArea + 4] = StyleSetting;


            // Color Selection
            SetBitValue(ref FeatureData[LEDArea + 8], 7/*Style->Ring_Color[0]*/, temp_ColorSelection); // bit 7
        }
        /// <summary>
        /// Use MSI_JLED EAC8 Set Custom Protocol
        /// </summary>
        /// <param name="LEDArea">Assign Control LED Area</param>
        /// <param name="Color1_R">RGB gradient change color1</param>
        /// <param name="Color1_G">RGB gradient change color1</param>
        /// <param name="Color1_B">RGB gradient change color1</param>
        /// <param name="Color2_R">RGB gradient change color2</param>
        /// <param name="Color2_G">RGB gradient change color2</param>
        /// <param name="Color2_B">RGB gradient change color2</param>
        public void Set_ColorSetting(byte LEDArea, byte Color1_R, byte Color1_G, byte Color1_B, byte Color2_R, byte Color2_G, byte Color2_B)
        {
            // Colour 1 goes to LEDArea + 1..+3 and colour 2 to LEDArea + 5..+7, skipping the style
            // byte at + 4. For area 31, colour 1 lands in bytes 32–34 and colour 2 in 36–38.
            byte BaseColor_R = Color1_R;
            byte BaseColor_G = Color1_G;
            byte BaseColor_B = Color1_B;
            byte BaseColor2_R = Color2_R;
            byte BaseColor2_G = Color2_G;
            byte BaseColor2_B = Color2_B;
            // An area above 174 is pulled down to 174, the last area, so the highest byte written
            // is 181.
            byte temp_LEDArea = LEDArea;

            // Maximum LEDArea
            if(temp_LEDArea > 174)
                temp_LEDArea = 174;

            // Set Highest RGB Value
            if (BaseColor_R > 255)
                BaseColor_R = 255;
            if (BaseColor_G > 255)
                BaseColor_G = 255;
            if (BaseColor_B > 255)
                BaseColor_B = 255;
            if (BaseColor2_R > 255)
                BaseColor2_R = 255;
            if (BaseColor2_G > 255)
                BaseColor2_G = 255;
            if (BaseColor2_B > 255)
                BaseColor2_B = 255;


            /// [4] RGB 1+2 Config
            FeatureData[temp_LEDArea + 1] = BaseColor_R;
            FeatureData[temp_LEDArea + 2] = BaseColor_G;
            FeatureData[temp_LEDArea + 3] = BaseColor_B;
            FeatureData[temp_LEDArea + 5] = BaseColor2_R;
            FeatureData[temp_LEDArea + 6] = BaseColor2_G;
            FeatureData[temp_LEDArea + 7] = BaseColor2_B;
        }

        /// <summary>
        /// Send all LEDArea
        /// </summary>
        public bool Set_SendLedSetting(bool Save)
        {
            // Byte 184 is set to 1 when Save is true and 0 otherwise. All 185 bytes then go out
            // through Set_AllBoard, which may first change bytes 41, 52, 62 and 63 in FeatureData
            // itself.
            if (Save == true)
            {
                FeatureData[184] = 0x01;
            }
            else
            {
                FeatureData[184] = 0x00;
            }

            return Set_AllBoard(FeatureData);
        }

        // Get

        /// <summary>
        /// Get current device config
        /// </summary>

        public void Get_DeviceSetting(ref byte StripeOrFan, ref byte FanType, ref byte CorsairDeviceQuantity, ref byte LL120OuterIndividual,
            ref byte LEDNum_JRAINBOW1, ref byte LEDNum_JRAINBOW2, ref byte LEDNum_JCORSAIR)
        {
            // Example: byte 61 = 0x83 gives StripeOrFan 1 and FanType (0x83 & 0x0E) >> 1 = 1, and
            // byte 62 = 0x14 gives a quantity of 5.
            StripeOrFan = (byte)(FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 3] & (int)MSI_EAC8Led.Enum_StripeOrFan.Fan);  // 0000001
            FanType = (byte)((FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 3] & 0x0E) >> 1);  // 00001110 > 000001110  (2~4)  0~2
            CorsairDeviceQuantity = (byte)((FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 2] & 0xFC) >> 2);
            LL120OuterIndividual = (byte)(FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 8] & (int)MSI_EAC8Led.Enum_LL120OuterIndividual.Individual);  // 00000001
            // These three counts are the same bytes Set_CycleNum writes (41, 52 and 63).
            LEDNum_JRAINBOW1 = FeatureData[41];
            LEDNum_JRAINBOW2 = FeatureData[52];
            LEDNum_JCORSAIR = FeatureData[63];
        }

        /// <summary>
        /// Get current device Board sync Setting config
        /// </summary>
        public void Get_BoardSyncSetting(ref bool OnboardSync,
                                          ref bool CombineJRGB,
                                          ref bool CombineJPIPE1,
                                          ref bool CombineJPIPE2,
                                          ref bool CombineJRAINBOW1,
                                          ref bool CombineJRAINBOW2,
                                          ref bool CombineJCORSAIR)
        {
            // Each flag is one bit tested for 1, at the positions Set_BoardSyncSetting writes.
            OnboardSync = ((FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18] & 0x01) == 0x01);
            CombineJRGB = (FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 14] & 0x80) >> 7 == 0x01;
            CombineJPIPE1 = ((FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18] >> 4) & 0x01) == 0x01;
            CombineJPIPE2 = ((FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18] >> 5) & 0x01) == 0x01;
            CombineJRAINBOW1 = ((FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18] >> 1) & 0x01) == 0x01;
            CombineJRAINBOW2 = ((FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18] >> 2) & 0x01) == 0x01;
            CombineJCORSAIR = ((FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 18] >> 3) & 0x01) == 0x01;

        }

        /// <summary>
        /// Get current device Mode
        /// </summary>
        public void Get_StyleSetting(byte LEDArea, ref byte LightingMode, ref byte Speed,
                          ref byte Brightness, ref byte ColorSelection)
        {
            // Reverses Set_StyleSetting's packing, with bit 7 masked out of both values. Example:
            // style byte 0xA9 gives Speed 1 and Brightness (0xA9 >> 2) & 0x1F = 10.
            LightingMode = FeatureData[LEDArea];
            Speed = (byte)(FeatureData[LEDArea + 4] & 0x03);
            Brightness = (byte)((FeatureData[LEDArea + 4] >> 2) & 0x1F);
            ColorSelection = (byte)((FeatureData[LEDArea + 8] & 0x80) >> 7);
        }
        /// <summary>
        /// Get current device Color
        /// </summary>
        public void Get_ColorSetting(byte LEDArea, ref byte Color1_R, ref byte Color1_G, ref byte Color1_B,
            ref byte Color2_R, ref byte Color2_G, ref byte Color2_B)
        {
            // Reads the two colours at the offsets Set_ColorSetting writes; here LEDArea is used
            // without the 174 clamp.
            Color1_R = FeatureData[LEDArea + 1];
            Color1_G = FeatureData[LEDArea + 2];
            Color1_B = FeatureData[LEDArea + 3];

            Color2_R = FeatureData[LEDArea + 5];
            Color2_G = FeatureData[LEDArea + 6];
            Color2_B = FeatureData[LEDArea + 7];
        }

        public bool Get_CurrentLedSetting()
        {
            // Fills FeatureData from the device's 185-byte feature report, overwriting any unsent
            // edits; byte 0 is left at 0x52, the value the send and read methods require. Right
            // after the read, the count in bits 2–7 of byte 62 is lowered by one (4 is
            // subtracted), whether or not the read succeeded.
            int re = HID_Basic.GetFeature(device, this.FeatureData, MaxDataLength);
            
            // EXT LED CHECK
            FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 2] -= 1 << 2;

            if (re == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Send FeatureData[185] to the device
        /// </summary>
        public bool Set_AllBoard(byte[] data)
        {
            // Load Touch Status        
            Class_TouchPanel_7G15.DeviceInfo info;

            // Load HID Device Info
            device_Panel.GetDeviceInfo(out info);

            // Nothing is sent unless the touch panel's DeviceInfo.syncMode is 2.
            if (info.syncMode != 2)
                return false;


            // JRAINBOW1 Cycle Num MAX 200
            if (data[41] > 200)
                data[41] = 100;

            // JRAINBOW2 Cycle Num MAX 240
            if (data[52] > 240)
                data[52] = 100;

            // Corsair MAX 240
            byte LL120Num = (byte)((data[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 2] & 0xFC) >> 2);
            // Like the cycle-count corrections above, where bytes 41 above 200 and 52 above 240
            // become 100, this check rewrites data itself. The third connector's total, (count in
            // bits 2–7 of byte 62 + 1) × byte 63, must not exceed 240. Count 5 with byte 63 = 40
            // gives 240 and passes; 41 gives 246, so the bytes are reset to count 5 and 12, a
            // total of 72.
            if (((LL120Num + 1) * data[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 1]) > 240)
            {
                // Default Value
                LL120Num = 5;
                data[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 2] = (byte)(LL120Num << 2);
                data[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 1] = 12;
            }


            // Arrays shorter than 185 bytes, or whose byte 0 is not 0x52, are refused; only the
            // first 185 bytes are sent.
            if (data.Length < MSI_EAC8Led.MaxDataLength)
            {
                return false;
            }


            //Send [185 Byte]
            if (data[0] == 0x52 && data.Length >= MSI_EAC8Led.MaxDataLength)
            {
                if (HID_Basic.SetFeature(this.device, data, MaxDataLength) == 1)
                    return true;
                else
                    return false;
            }

            return false;

        }

        /// <summary>
        /// Read FeatureData[185] from the device
        /// </summary>
        public bool Get_AllBoard(byte[] data)
        {
            // Needs a buffer of at least 185 bytes whose byte 0 already holds 0x52; the read then
            // replaces its first 185 bytes. Unlike Get_CurrentLedSetting, no byte is adjusted
            // afterwards.
            if (data.Length < MSI_EAC8Led.MaxDataLength)
            {

                return false;
            }

            //Read [185 Byte]
            if (data[0] == 0x52 && data.Length >= MSI_EAC8Led.MaxDataLength)
            {
                if (HID_Basic.GetFeature(this.device, data, MaxDataLength) == 1)
                    return true;
                else
                    return false;
            }

            return false;
        }

        // 4459 Only
        public void Set_DirectionSetting_B931Only(bool BoardSync, 
                                           bool JRAINBOW1, 
                                           bool JRAINBOW2, 
                                           bool JRAINBOW3,
                                           bool JRAINBOW4,
                                           bool JRAINBOW5)
        {

            // Maps six booleans onto bit 0 of byte 83 (board sync) and bit 0 of each rainbow
            // area's flag byte (area + 8); only FeatureData changes.
            byte temp_BoardSync = (BoardSync == true) ? (byte)MSI_EAC8Led.Enum_OnboardSync.Sync : (byte)MSI_EAC8Led.Enum_OnboardSync.UnSync;
            byte temp_Rainbow1 = (JRAINBOW1 == true) ? (byte)MSI_EAC8Led.Enum_CombineJRGB.Combine : (byte)MSI_EAC8Led.Enum_CombineJRGB.UnCombine;
            byte temp_Rainbow2 = (JRAINBOW2 == true) ? (byte)MSI_EAC8Led.Enum_CombineJRGB.Combine : (byte)MSI_EAC8Led.Enum_CombineJRGB.UnCombine;
            byte temp_Rainbow3 = (JRAINBOW3 == true) ? (byte)MSI_EAC8Led.Enum_CombineJRGB.Combine : (byte)MSI_EAC8Led.Enum_CombineJRGB.UnCombine;
            byte temp_Rainbow4 = (JRAINBOW4 == true) ? (byte)MSI_EAC8Led.Enum_CombineJRGB.Combine : (byte)MSI_EAC8Led.Enum_CombineJRGB.UnCombine;
            byte temp_Rainbow5 = (JRAINBOW5 == true) ? (byte)MSI_EAC8Led.Enum_CombineJRGB.Combine : (byte)MSI_EAC8Led.Enum_CombineJRGB.UnCombine;


            // Combine LED
            // [83](byte)LEDArea.JCORSAIR_OuterLL120 + 19
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 + 19], 0, temp_BoardSync);
            /// B930 MB RBOW
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea_B931.JRAINBOW1 + 8], 0, temp_Rainbow1);
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea_B931.JRAINBOW2 + 8], 0, temp_Rainbow2);
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea_B931.JRAINBOW3 + 8], 0, temp_Rainbow3);
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea_B931.JRAINBOW4 + 8], 0, temp_Rainbow4);
            SetBitValue(ref FeatureData[(int)MSI_EAC8Led.Enum_LEDArea_B931.JRAINBOW5 + 8], 0, temp_Rainbow5);
        }

        #endregion

        #region Internal Function
        /// <summary>
        /// Set bits of szTemp starting at nPos to nValue
        /// </summary>
        /// <param name="szTemp">The data is set</param>
        /// <param name="nPos">bit position (0~7)</param>
        /// <param name="nValue">value to write</param>
        /// <param name="ValueLength">number of bits written when nValue is greater than 1</param>
        void SetBitValue(ref byte szTemp, int nPos, int nValue, int ValueLength = 1)
        {
            // range 0~7
            if (nPos < 8 && nPos >= 0)
            {
                // 1
                if (nValue == 1)
                {
                    // Select Bit Location(nPos) Writer value
                    szTemp = (byte)(szTemp | (1 << nPos));
                }

                // 0
                else if (nValue == 0)
                {
                    // Select Bit Location(nPos) to disable
                    szTemp = (byte)(szTemp & ~(1 << nPos));
                }


                // Mode1
                else if (nValue > 1)
                {
                    // For nValue above 1, the low ValueLength bits of nValue are copied one by one
                    // into bits nPos upwards. Example: nPos 2, nValue 5 (binary 101) and
                    // ValueLength 3 set bits 2 and 4 and clear bit 3. With the default ValueLength
                    // of 1 only bit 0 of nValue is used, so nValue 2 clears the bit. A negative
                    // nValue or an nPos outside 0–7 leaves szTemp unchanged, and bits past 7 are
                    // dropped by the byte cast.
                    int value = nValue;

                    for (byte i = 0; i < ValueLength; i++)
                    {
                        byte temp = (byte)(1 << i);

                        // 1
                        if ((value & temp) >= 1)
                        {
                            // Select Bit Location(nPos) Writer value
                            szTemp = (byte)(szTemp | (1 << (nPos + i)));
                        }

                        // 0
                        else if ((value & temp) == 0)
                        {
                            // Select Bit Location(nPos) to disable
                            szTemp = (byte)(szTemp & ~(1 << (nPos + i)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks the name up with Type.GetType and then in each assembly loaded in the current
        /// AppDomain, creating the first match with its parameterless constructor. An unknown name,
        /// or any exception during lookup or construction, yields null.
        /// </summary>
        object GetInstance(string strFullyQualifiedName)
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
            { }
            return null;
        }
        /// <summary>
        /// Example: 0x1234 gives 0x34 here and 0x12 from GetHighByte; Convert.ToInt32 accepts any
        /// IConvertible value, such as a boxed ushort or an enum.
        /// </summary>
        byte GetLowByte(object value) { return Convert.ToByte(Convert.ToInt32(value) & 0xFF); }
        byte GetHighByte(object value) { return Convert.ToByte(Convert.ToInt32(value) >> 8 & 0xFF); }

        /// <summary>
        /// Builds the 725-byte per-LED feature report: 0x53, 0x25, connector type, area and one
        /// zero byte, then RgbData from byte 5 at three bytes per LED in LED order, with the rest
        /// of the report zero.
        /// </summary>
        public bool Set_PerLed_720byte(byte Jtype, byte Area, byte[] RgbData)
        {
            int re = 1;

            byte temp_Jtype = Jtype;


            // For PIDs other than 0x7B10 and 0x7C34 the type is sent one higher, so an Enum_Jtype
            // value of 3 goes out as 4, and so on.
            if (PID != 0x7B10 &&
                PID != 0x7C34)
            {
                temp_Jtype++;
            }

            // A buffer shorter than 3 bytes is replaced by 3 zero bytes, so an empty array sends
            // an all-zero colour frame; more than 720 bytes is refused before anything is sent.
            if (RgbData.Length < 3)
                RgbData = new byte[3];

            if (RgbData.Length > (PerLedDataLength - 5))
                return false;

            // Clear Data to Default 0
            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);
            FeatureData_PerLED[0] = 0x53;
            FeatureData_PerLED[1] = 0x25;
            FeatureData_PerLED[2] = temp_Jtype;
            FeatureData_PerLED[3] = Area;

            Array.Copy(RgbData, 0, FeatureData_PerLED, 5, RgbData.Length);

            re &= HID_Basic.SetFeature(device, FeatureData_PerLED, (ulong)FeatureData_PerLED.Length);
            // The 13 ms pause follows every per-LED frame, so back-to-back frames from this method
            // run at no more than about 76 per second.
            System.Threading.Thread.Sleep(13);

            if (re == 1)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Per-connector colour caches of 720 bytes (240 LEDs) each. Set_PerLed_Index updates them
        /// in place, so LEDs not named in a call keep their last colour, and Set_SwitchToPerLEDMode
        /// replaces them with zeroed arrays.
        /// </summary>
        byte[] PerLedRGB_JONBOARD = new byte[PerLedDataLength-5];
        byte[] PerLedRGB_JRAINBOW1 = new byte[PerLedDataLength - 5];
        byte[] PerLedRGB_JRAINBOW2 = new byte[PerLedDataLength - 5];
        byte[] PerLedRGB_JCORSAIR = new byte[PerLedDataLength - 5];
        /// <summary>
        /// Each row of IndexAndRGB is {LED index, R, G, B}, and columns past 3 are ignored; the
        /// array needs at least four columns and one row, or false is returned.
        /// </summary>
        public bool Set_PerLed_Index(byte Jtype, byte Area, byte[,] IndexAndRGB, bool show = true,int LedCount = 0)
        {
            bool re = true;
            byte[] RGBData = new byte[] { 0 };

            if (IndexAndRGB.GetLength(1) < 4 ||
                IndexAndRGB.GetLength(0) < 1 ||
                IndexAndRGB.Rank != 2)
            {
                return false;
            }

            // Jtype 5 uses the onboard cache, 3 with Area 0 or 1 a rainbow cache, and 4 the third
            // connector's cache. Any other combination keeps the one-byte array, so no row is
            // stored and the frame sent is all zero.
            if (Jtype == 0x05)
            {
                RGBData = PerLedRGB_JONBOARD;
            }
            else if (Jtype == 0x03)
            {
                if(Area == 0)
                {
                    RGBData = PerLedRGB_JRAINBOW1;
                }
                else if(Area == 1)
                {
                    RGBData = PerLedRGB_JRAINBOW2;
                }
            }
            else if (Jtype == 0x04)
            {
                RGBData = PerLedRGB_JCORSAIR;
            }


            // A positive LedCount replaces the row count as the loop bound, and a row whose blue
            // byte would fall past the cache is skipped. Example: row {2, 255, 0, 0} writes bytes
            // 6, 7 and 8, while index 240 would need byte 722 and is skipped.
            for (int i = 0; i < ((LedCount > 0) ? LedCount : IndexAndRGB.GetLength(0)); i++)
            {
                if ((IndexAndRGB[i, 0]) * 3 + 2 < RGBData.Length)
                {
                    RGBData[(IndexAndRGB[i, 0]) * 3] = IndexAndRGB[i, 1];
                    RGBData[(IndexAndRGB[i, 0]) * 3 + 1] = IndexAndRGB[i, 2];
                    RGBData[(IndexAndRGB[i, 0]) * 3 + 2] = IndexAndRGB[i, 3];
                }
            }

            // With show false only the cache changes, so several calls can be batched before one
            // call with show true sends the whole cache.
            if(show)
                re &= Set_PerLed_720byte(Jtype, Area, RGBData);

            return re;
        }

        /// <summary>
        /// Sends a 725-byte report with header 0x53, 0x00 and zero type and area, then waits 20 ms;
        /// true reflects only whether SetFeature returned 1.
        /// </summary>
        public bool IsPerLEDSupport()
        {
            int re = 1;
            Array.Clear(FeatureData_PerLED, 0, FeatureData_PerLED.Length);
            FeatureData_PerLED[0] = 0x53;
            FeatureData_PerLED[1] = 0x00;
            FeatureData_PerLED[2] = (byte)(0x00);
            FeatureData_PerLED[3] = (byte)(0x00);

            re &= HID_Basic.SetFeature(device, FeatureData_PerLED, (ulong)FeatureData_PerLED.Length);
            System.Threading.Thread.Sleep(20);

            if (re == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Prepares an area for per-LED frames by setting its mode to 37 with medium speed, full
        /// brightness and user colours, and by zeroing its cache. Only FeatureData changes unless
        /// show is true.
        /// </summary>
        public bool Set_SwitchToPerLEDMode(byte Jtype, byte Area, bool show = false)
        {
            bool re = true;

            switch(Jtype)
            {
                // JONBOARD
                case 0x05:
                    Set_StyleSetting((int)Enum_LEDArea.OnboardLED, (int)Enum_LightingMode.CorsairiQUE, (int)Enum_Speed.Medium, (int)Enum_Brightness.Level_100, (int)Enum_ColorSelection.UserDefined);
                    PerLedRGB_JONBOARD = new byte[PerLedDataLength - 5];
                    break;

                // JRAINBOW
                case 0x03:
                    // Rainbow areas also get their cycle count raised to the largest value
                    // Set_AllBoard lets through: 200 for area 0 (byte 41) and 240 for area 1 (byte
                    // 52). An Area other than 0 or 1 changes nothing in this branch.
                    if (Area == 0)
                    {
                        PerLedRGB_JRAINBOW1 = new byte[PerLedDataLength - 5];
                        Set_CycleNum((int)Enum_CycleNum.JRAINBOW1, 200);
                        Set_StyleSetting((int)Enum_LEDArea.JRAINBOW1, (int)Enum_LightingMode.CorsairiQUE, (int)Enum_Speed.Medium, (int)Enum_Brightness.Level_100, (int)Enum_ColorSelection.UserDefined);
                    }
                    else if(Area == 1)
                    {
                        PerLedRGB_JRAINBOW2 = new byte[PerLedDataLength - 5];
                        Set_CycleNum((int)Enum_CycleNum.JRAINBOW2, 240);
                        Set_StyleSetting((int)Enum_LEDArea.JRAINBOW2, (int)Enum_LightingMode.CorsairiQUE, (int)Enum_Speed.Medium, (int)Enum_Brightness.Level_100, (int)Enum_ColorSelection.UserDefined);
                    }
                    break;

                // JCORSAIR
                case 0x04:
                    PerLedRGB_JCORSAIR = new byte[PerLedDataLength - 5];
                    Set_StyleSetting((int)Enum_LEDArea.JCORSAIR, (int)Enum_LightingMode.CorsairiQUE, (int)Enum_Speed.Medium, (int)Enum_Brightness.Level_100, (int)Enum_ColorSelection.UserDefined);
                    // Type 4 inspects byte 61: a fan of type SP (0) is reconfigured as 5 SP fans,
                    // and anything else becomes a stripe with fan type 1 and cycle count 240 in
                    // byte 63. In the stripe case byte 62 becomes 0, so Set_AllBoard's check is 1
                    // × 240 = 240 and passes. Both paths clear bit 0 of byte 72.
                    var FanType = (byte)((FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 3] & 0x0E) >> 1);  // 00001110 > 000001110  (2~4)  0~2
                    var StripeOrFan = (byte)(FeatureData[(int)MSI_EAC8Led.Enum_LEDArea.JCORSAIR_OuterLL120 - 3] & (int)MSI_EAC8Led.Enum_StripeOrFan.Fan);  // 0000001

                    if (FanType == (int)MSI_EAC8Led.Enum_FanType.SP && StripeOrFan == (int)MSI_EAC8Led.Enum_StripeOrFan.Fan)
                    {
                        Set_DeviceSetting((int)MSI_EAC8Led.Enum_StripeOrFan.Fan, (int)MSI_EAC8Led.Enum_FanType.SP, 5, 0);
                    }
                    else
                    {
                        Set_CycleNum((int)Enum_CycleNum.JCORSAIR_Stripe, 240);
                        Set_DeviceSetting((int)MSI_EAC8Led.Enum_StripeOrFan.Stripe, (int)MSI_EAC8Led.Enum_FanType.HD, 0, 0);
                    }
                    break;

            }
            // For every Jtype, including unrecognised ones, onboard sync, JRGB combine and both
            // pipe bits are set, and the rainbow and third-connector bits are cleared.
            Set_BoardSyncSetting(true, 
                                  true, 
                                  true, 
                                 true, 
                                 false, 
                                 false, 
                                 false);

            // With show true the settings are sent without saving, and 100 ms later an all-zero
            // frame blanks the area's LEDs. The returned value covers only the settings send, not
            // the clear.
            if (show)
            {
                re &= Set_SendLedSetting(false);
                Thread.Sleep(100);

                Set_ClearPerLed(Jtype, Area);
                Thread.Sleep(100);
            }

            return re;
        }
        /// <summary>
        /// Sends a 3-byte zero buffer, which Set_PerLed_720byte zero-pads to a full report, so
        /// every LED of the area goes dark; the cache is left as it is.
        /// </summary>
        public bool Set_ClearPerLed(byte Jtype, byte Area)
        {
            bool re = true;
            byte[] Data = new byte[3];
            re &= Set_PerLed_720byte(Jtype, Area, Data);

            return re;
        }
        #endregion

        #region Example
        /// <summary>
        /// [1] Set All DisableLight
        /// </summary>
        public void Set_AllDisable()
        {
            // Each Example method sets byte 41 to 8, restyles only area 31 and then sends without
            // saving. Other areas keep whatever FeatureData holds, and the send result is
            // discarded.
            Set_CycleNum((int)Enum_CycleNum.JRAINBOW1, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((int)Enum_LEDArea.JRAINBOW1, (int)Enum_LightingMode.Disable, (int)Enum_Speed.Medium, (int)Enum_Brightness.Level_100, (int)Enum_ColorSelection.UserDefined);

            Set_SendLedSetting(false);
        }
        /// <summary>
        /// [2] Set All Static Color
        /// </summary>
        public void Set_AllStatic(byte R, byte G, byte B)
        {
            Set_CycleNum((int)Enum_CycleNum.JRAINBOW1, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((int)Enum_LEDArea.JRAINBOW1, (int)Enum_LightingMode.NoAnimation, (int)Enum_Speed.Medium, (int)Enum_Brightness.Level_100, (int)Enum_ColorSelection.UserDefined);
            // Set User Defined Color
            Set_ColorSetting((int)Enum_LEDArea.JRAINBOW1, R, G, B, R, G, B);

            Set_SendLedSetting(false);
        }
        /// <summary>
        /// [3] Set All Breathing Color
        /// </summary>
        public void Set_AllBreathing(byte R, byte G, byte B)
        {
            Set_CycleNum((int)Enum_CycleNum.JRAINBOW1, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((int)Enum_LEDArea.JRAINBOW1, (int)Enum_LightingMode.Breathing, (int)Enum_Speed.Medium, (int)Enum_Brightness.Level_100, (int)Enum_ColorSelection.UserDefined);
            // Set User Defined Color
            Set_ColorSetting((int)Enum_LEDArea.JRAINBOW1, R, G, B, R, G, B);

            Set_SendLedSetting(false);
        }

        /// <summary>
        /// [4] Set All Flashing Color
        /// </summary>
        public void Set_AllFlashing(byte R, byte G, byte B)
        {
            Set_CycleNum((int)Enum_CycleNum.JRAINBOW1, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((int)Enum_LEDArea.JRAINBOW1, (int)Enum_LightingMode.Flashing, (int)Enum_Speed.Medium, (int)Enum_Brightness.Level_100, (int)Enum_ColorSelection.UserDefined);
            // Set User Defined Color
            Set_ColorSetting((int)Enum_LEDArea.JRAINBOW1, R, G, B, R, G, B);

            Set_SendLedSetting(false);
        }



        /// <summary>
        /// [6] Set RainbowWave Color
        /// </summary>
        public void Set_AllRainbowWave()
        {
            Set_CycleNum((int)Enum_CycleNum.JRAINBOW1, Default_CycleNum_JRAINBOW1);
            Set_StyleSetting((int)Enum_LEDArea.JRAINBOW1, (byte)Enum_LightingMode.RainbowWave, (int)Enum_Speed.Medium, (int)Enum_Brightness.Level_100, (int)Enum_ColorSelection.UserDefined);
            // Set User Defined Color
            Set_ColorSetting((int)Enum_LEDArea.JRAINBOW1, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00);

            Set_SendLedSetting(false);
        }


        #endregion

        #region Reconnect 

        /// <summary>
        /// Runs on a thread-pool thread every 5 s. The handle counts as lost when GetAttributes
        /// fails or reports a different vendor or product ID. If the PID still enumerates, Init
        /// then reopens it, which replaces device and restarts this timer from inside its own
        /// callback.
        /// </summary>
        public void Timer_ReConnect_Task(object obj)
        {
            int re = 1;
            ushort _v = 0;
            ushort _p = 0;
            ushort _r = 0;

            re &= HID_Basic.GetAttributes(device, ref _v, ref _p, ref _r);
            if (re != 1 || _v != VID_EAC8 || _p != PID)
            {

                // If the device is not present the task returns and tries again on the next tick;
                // device keeps the lost handle until then.
                if (!IsDeviceConnect(PID))
                    return;

                Init(PID);

            }
        }
        /// <summary>
        /// Any existing timer is stopped first, so an instance has at most one reconnect timer; the
        /// first tick comes 5000 ms after start and then every 5000 ms.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            Timer_ReConnect_Stop();
            callback = new TimerCallback(this.Timer_ReConnect_Task);  //背景計時回傳
            Timer_5s = new System.Threading.Timer(callback, null, 5000, 5000);
        }
        public void Timer_ReConnect_Stop()
        {
            if (Timer_5s != null)
            {
                // Change(-1, -1), that is Timeout.Infinite, stops further ticks before Dispose; a
                // callback that is already running is not waited for.
                Timer_5s.Change(-1, -1);
                Timer_5s.Dispose();
                Timer_5s = null;
            }
        }

        /// <summary>
        /// Applies the same test as the reconnect task (GetAttributes succeeds and reports VID_EAC8
        /// and the stored PID) without reopening anything.
        /// </summary>
        public bool IsHandleAvailable()
        {
            int re = 1;
            ushort _v = 0;
            ushort _p = 0;
            ushort _r = 0;

            re &= HID_Basic.GetAttributes(device, ref _v, ref _p, ref _r);

            if (re != 1 || _v != VID_EAC8 || _p != PID)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region Custom Test Function

        /// <summary>
        /// Wrap HID_Basic.WriteDeviceOutput_Overlapped
        /// </summary>
        /// <param name="DevHandle"></param>
        /// <param name="Data"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private int WriteDeviceOutput_Overlapped(IntPtr DevHandle, byte[] Data, ulong length)
        {
            // Passes the arguments straight through and returns the HID_Basic result unchanged.
            return HID_Basic.WriteDeviceOutput_Overlapped(DevHandle, Data, length);
        }

        #endregion
    }
}
