/*
 * Drives a mouse that comes in two variants, a wired product ID and a dongle product ID under one
 * vendor ID, through a fixed-format feature-report protocol plus a background input-report reader.
 * Init opens a configuration handle and an input handle, may query firmware through
 * GetBatteryandFWVersion, and starts ReadInput when the reported version is new enough. Each
 * Get/Set method writes a 61-byte request with SetFeature, sleeps with random jitter, reads the
 * reply with GetFeature and retries until the echoed bytes match. Results are cached in MouseData,
 * indexed by the 0-based Profile, and ReadInput turns device-pushed events into work on the WPF
 * dispatcher.
 */
using HidSharp;
using HidSharp.Reports;
using HidSharp.Reports.Input;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using RawInput_dll;
using SharpDX;
using SharpDX.Multimedia;
using SharpDX.XInput;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using static UC_Gaming_Gear.Class_Mouse_VERSA3008K;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// One instance holds both device handles, the per-profile settings cache and the reader-thread
    /// state. Every protocol method sends through the handle in device, so Init must have returned
    /// true before any Get/Set call is made.
    /// </summary>
    public class Class_Mouse_VERSA3008K
    {

        /// <summary>
        /// 連線相關
        /// </summary>
        #region 連線相關
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Second handle, opened on a different interface from device and read only by ReadInput.
        /// StopReadInputThread and ReadInput set it to IntPtr.Zero to park or end the reader loop.
        /// </summary>
        public IntPtr device_Input = IntPtr.Zero;

        /// <summary>
        /// Vendor/product pairs: the first pair is tried as the wired mouse, the second as the
        /// dongle. ReadInput does not read these fields; it matches the same numbers as literal
        /// bytes 0x0D 0xB0 followed by 0x8B 0xA3 or 0xE7 0x7E, so editing the fields leaves that
        /// check unchanged.
        /// </summary>
        public ushort VID_VERSA300_8K = 0x0DB0;
        public ushort PID_VERSA300_8K = 0x8BA3;
        public ushort VID_VERSA300_8KWD = 0x0DB0;
        public ushort PID_VERSA300_8KWD = 0xE77E;
        /// <summary>
        /// Dotted four-part strings built by GetBatteryandFWVersion from reply bytes 8–11 and
        /// 12–15. Init parses them with System.Version to decide whether to start ReadInput, so
        /// while they are empty TryParse fails and no reader thread starts.
        /// </summary>
        public string MouseVersion = "";
        public string DongleVersion = "";
        /// <summary>
        /// Decimal text of reply byte 16 from GetBatteryandFWVersion; Init's dongle scan stops at
        /// the first instance whose ModelType is "1".
        /// </summary>
        public string ModelType = "";

        /// <summary>
        /// Length of every feature report exchanged here: a seven-byte frame (five fixed prefix
        /// bytes, the command at index 5 and an argument at index 6) plus 54 data bytes. That 7 +
        /// 54 split is why macro packets carry 54-byte chunks and FillMacroStepsFromPackets skips
        /// seven bytes per packet.
        /// </summary>
        private const int MaxLength = 61;

        /// <summary>
        /// GetFeatureData is the 65-byte buffer ReadInput clears and refills on every pass before
        /// decoding the event frame in its first seven bytes. SetFeatureData is only read when
        /// ReadInput logs an exception.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        public byte[] SetFeatureData = new byte[65];

        /// <summary>
        /// Returns true when HID_Basic reports either pair present (a return value of 1), checking
        /// the wired pair first; any other return value for both pairs gives false.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_VERSA300_8K, PID_VERSA300_8K, 0x0000, 0x0000) == 1)
            {
                return true;
            }
            if (HID_Basic.IsDeviceConnect(VID_VERSA300_8KWD, PID_VERSA300_8KWD, 0x0000, 0x0000) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Settings caches for three profiles, indexed by Profile (0–2). Init's background task and
        /// Reset replace all three entries, so any Get/Set method that reads or writes
        /// MouseData[Profile] relies on one of those having run first.
        /// </summary>
        public GM51W_Strust[] MouseData = new GM51W_Strust[3];
        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();

        /// <summary>
        /// 巨集相關
        /// </summary>
        #region 巨集相關
        public string GM51WMacroKey = "";
        public string GM51WMacroData = "";

        /// <summary>
        /// Upper bound on macro steps; FillMacroStepsFromPackets applies the same cap of 60 as a
        /// literal, and 4 + 60 × 3 = 184 bytes is exactly the macro payload size handled by
        /// SetMacroData.
        /// </summary>
        public byte MaxMacroNumber = 60;

        /// <summary>
        /// Slot number sent at byte 6 by SetMacroIndex and at byte 7 by GetMacro. Neither method
        /// takes it as a parameter, so it must be set before either call.
        /// </summary>
        public byte MacroIndex;
        /// <summary>
        /// Last battery percentage, 0–100 once GetBatteryandFWVersion or a 0x05 input event has set
        /// it. The initial 0xFF (255) satisfies every icon chain's "&gt; 80" test, so until a real
        /// reading arrives the full-battery image is chosen.
        /// </summary>
        public byte Battery_cur = 0xFF;
        public string MacroName = "";
        public byte GM51WMacroLength = 0x00;

        /// <summary>
        /// Each list stores the 40-byte arrays by reference through MacroDataToList, so writing
        /// into MacroData[3] changes MacroData_4 itself and the reverse also holds.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();


        /// <summary>
        /// Thirty 40-byte buffers per set; the five _tempN sets below mirror this layout one-to-one
        /// and are reached through the matching MacroData_tempN list.
        /// </summary>
        public byte[] MacroData_1 = new byte[40];
        public byte[] MacroData_2 = new byte[40];
        public byte[] MacroData_3 = new byte[40];
        public byte[] MacroData_4 = new byte[40];
        public byte[] MacroData_5 = new byte[40];
        public byte[] MacroData_6 = new byte[40];
        public byte[] MacroData_7 = new byte[40];
        public byte[] MacroData_8 = new byte[40];
        public byte[] MacroData_9 = new byte[40];
        public byte[] MacroData_10 = new byte[40];
        public byte[] MacroData_11 = new byte[40];
        public byte[] MacroData_12 = new byte[40];
        public byte[] MacroData_13 = new byte[40];
        public byte[] MacroData_14 = new byte[40];
        public byte[] MacroData_15 = new byte[40];
        public byte[] MacroData_16 = new byte[40];
        public byte[] MacroData_17 = new byte[40];
        public byte[] MacroData_18 = new byte[40];
        public byte[] MacroData_19 = new byte[40];
        public byte[] MacroData_20 = new byte[40];
        public byte[] MacroData_21 = new byte[40];
        public byte[] MacroData_22 = new byte[40];
        public byte[] MacroData_23 = new byte[40];
        public byte[] MacroData_24 = new byte[40];
        public byte[] MacroData_25 = new byte[40];
        public byte[] MacroData_26 = new byte[40];
        public byte[] MacroData_27 = new byte[40];
        public byte[] MacroData_28 = new byte[40];
        public byte[] MacroData_29 = new byte[40];
        public byte[] MacroData_30 = new byte[40];

        public byte[] MacroData_1_temp1 = new byte[40];
        public byte[] MacroData_2_temp1 = new byte[40];
        public byte[] MacroData_3_temp1 = new byte[40];
        public byte[] MacroData_4_temp1 = new byte[40];
        public byte[] MacroData_5_temp1 = new byte[40];
        public byte[] MacroData_6_temp1 = new byte[40];
        public byte[] MacroData_7_temp1 = new byte[40];
        public byte[] MacroData_8_temp1 = new byte[40];
        public byte[] MacroData_9_temp1 = new byte[40];
        public byte[] MacroData_10_temp1 = new byte[40];
        public byte[] MacroData_11_temp1 = new byte[40];
        public byte[] MacroData_12_temp1 = new byte[40];
        public byte[] MacroData_13_temp1 = new byte[40];
        public byte[] MacroData_14_temp1 = new byte[40];
        public byte[] MacroData_15_temp1 = new byte[40];
        public byte[] MacroData_16_temp1 = new byte[40];
        public byte[] MacroData_17_temp1 = new byte[40];
        public byte[] MacroData_18_temp1 = new byte[40];
        public byte[] MacroData_19_temp1 = new byte[40];
        public byte[] MacroData_20_temp1 = new byte[40];
        public byte[] MacroData_21_temp1 = new byte[40];
        public byte[] MacroData_22_temp1 = new byte[40];
        public byte[] MacroData_23_temp1 = new byte[40];
        public byte[] MacroData_24_temp1 = new byte[40];
        public byte[] MacroData_25_temp1 = new byte[40];
        public byte[] MacroData_26_temp1 = new byte[40];
        public byte[] MacroData_27_temp1 = new byte[40];
        public byte[] MacroData_28_temp1 = new byte[40];
        public byte[] MacroData_29_temp1 = new byte[40];
        public byte[] MacroData_30_temp1 = new byte[40];

        public byte[] MacroData_1_temp2 = new byte[40];
        public byte[] MacroData_2_temp2 = new byte[40];
        public byte[] MacroData_3_temp2 = new byte[40];
        public byte[] MacroData_4_temp2 = new byte[40];
        public byte[] MacroData_5_temp2 = new byte[40];
        public byte[] MacroData_6_temp2 = new byte[40];
        public byte[] MacroData_7_temp2 = new byte[40];
        public byte[] MacroData_8_temp2 = new byte[40];
        public byte[] MacroData_9_temp2 = new byte[40];
        public byte[] MacroData_10_temp2 = new byte[40];
        public byte[] MacroData_11_temp2 = new byte[40];
        public byte[] MacroData_12_temp2 = new byte[40];
        public byte[] MacroData_13_temp2 = new byte[40];
        public byte[] MacroData_14_temp2 = new byte[40];
        public byte[] MacroData_15_temp2 = new byte[40];
        public byte[] MacroData_16_temp2 = new byte[40];
        public byte[] MacroData_17_temp2 = new byte[40];
        public byte[] MacroData_18_temp2 = new byte[40];
        public byte[] MacroData_19_temp2 = new byte[40];
        public byte[] MacroData_20_temp2 = new byte[40];
        public byte[] MacroData_21_temp2 = new byte[40];
        public byte[] MacroData_22_temp2 = new byte[40];
        public byte[] MacroData_23_temp2 = new byte[40];
        public byte[] MacroData_24_temp2 = new byte[40];
        public byte[] MacroData_25_temp2 = new byte[40];
        public byte[] MacroData_26_temp2 = new byte[40];
        public byte[] MacroData_27_temp2 = new byte[40];
        public byte[] MacroData_28_temp2 = new byte[40];
        public byte[] MacroData_29_temp2 = new byte[40];
        public byte[] MacroData_30_temp2 = new byte[40];

        public byte[] MacroData_1_temp3 = new byte[40];
        public byte[] MacroData_2_temp3 = new byte[40];
        public byte[] MacroData_3_temp3 = new byte[40];
        public byte[] MacroData_4_temp3 = new byte[40];
        public byte[] MacroData_5_temp3 = new byte[40];
        public byte[] MacroData_6_temp3 = new byte[40];
        public byte[] MacroData_7_temp3 = new byte[40];
        public byte[] MacroData_8_temp3 = new byte[40];
        public byte[] MacroData_9_temp3 = new byte[40];
        public byte[] MacroData_10_temp3 = new byte[40];
        public byte[] MacroData_11_temp3 = new byte[40];
        public byte[] MacroData_12_temp3 = new byte[40];
        public byte[] MacroData_13_temp3 = new byte[40];
        public byte[] MacroData_14_temp3 = new byte[40];
        public byte[] MacroData_15_temp3 = new byte[40];
        public byte[] MacroData_16_temp3 = new byte[40];
        public byte[] MacroData_17_temp3 = new byte[40];
        public byte[] MacroData_18_temp3 = new byte[40];
        public byte[] MacroData_19_temp3 = new byte[40];
        public byte[] MacroData_20_temp3 = new byte[40];
        public byte[] MacroData_21_temp3 = new byte[40];
        public byte[] MacroData_22_temp3 = new byte[40];
        public byte[] MacroData_23_temp3 = new byte[40];
        public byte[] MacroData_24_temp3 = new byte[40];
        public byte[] MacroData_25_temp3 = new byte[40];
        public byte[] MacroData_26_temp3 = new byte[40];
        public byte[] MacroData_27_temp3 = new byte[40];
        public byte[] MacroData_28_temp3 = new byte[40];
        public byte[] MacroData_29_temp3 = new byte[40];
        public byte[] MacroData_30_temp3 = new byte[40];

        public byte[] MacroData_1_temp4 = new byte[40];
        public byte[] MacroData_2_temp4 = new byte[40];
        public byte[] MacroData_3_temp4 = new byte[40];
        public byte[] MacroData_4_temp4 = new byte[40];
        public byte[] MacroData_5_temp4 = new byte[40];
        public byte[] MacroData_6_temp4 = new byte[40];
        public byte[] MacroData_7_temp4 = new byte[40];
        public byte[] MacroData_8_temp4 = new byte[40];
        public byte[] MacroData_9_temp4 = new byte[40];
        public byte[] MacroData_10_temp4 = new byte[40];
        public byte[] MacroData_11_temp4 = new byte[40];
        public byte[] MacroData_12_temp4 = new byte[40];
        public byte[] MacroData_13_temp4 = new byte[40];
        public byte[] MacroData_14_temp4 = new byte[40];
        public byte[] MacroData_15_temp4 = new byte[40];
        public byte[] MacroData_16_temp4 = new byte[40];
        public byte[] MacroData_17_temp4 = new byte[40];
        public byte[] MacroData_18_temp4 = new byte[40];
        public byte[] MacroData_19_temp4 = new byte[40];
        public byte[] MacroData_20_temp4 = new byte[40];
        public byte[] MacroData_21_temp4 = new byte[40];
        public byte[] MacroData_22_temp4 = new byte[40];
        public byte[] MacroData_23_temp4 = new byte[40];
        public byte[] MacroData_24_temp4 = new byte[40];
        public byte[] MacroData_25_temp4 = new byte[40];
        public byte[] MacroData_26_temp4 = new byte[40];
        public byte[] MacroData_27_temp4 = new byte[40];
        public byte[] MacroData_28_temp4 = new byte[40];
        public byte[] MacroData_29_temp4 = new byte[40];
        public byte[] MacroData_30_temp4 = new byte[40];

        public byte[] MacroData_1_temp5 = new byte[40];
        public byte[] MacroData_2_temp5 = new byte[40];
        public byte[] MacroData_3_temp5 = new byte[40];
        public byte[] MacroData_4_temp5 = new byte[40];
        public byte[] MacroData_5_temp5 = new byte[40];
        public byte[] MacroData_6_temp5 = new byte[40];
        public byte[] MacroData_7_temp5 = new byte[40];
        public byte[] MacroData_8_temp5 = new byte[40];
        public byte[] MacroData_9_temp5 = new byte[40];
        public byte[] MacroData_10_temp5 = new byte[40];
        public byte[] MacroData_11_temp5 = new byte[40];
        public byte[] MacroData_12_temp5 = new byte[40];
        public byte[] MacroData_13_temp5 = new byte[40];
        public byte[] MacroData_14_temp5 = new byte[40];
        public byte[] MacroData_15_temp5 = new byte[40];
        public byte[] MacroData_16_temp5 = new byte[40];
        public byte[] MacroData_17_temp5 = new byte[40];
        public byte[] MacroData_18_temp5 = new byte[40];
        public byte[] MacroData_19_temp5 = new byte[40];
        public byte[] MacroData_20_temp5 = new byte[40];
        public byte[] MacroData_21_temp5 = new byte[40];
        public byte[] MacroData_22_temp5 = new byte[40];
        public byte[] MacroData_23_temp5 = new byte[40];
        public byte[] MacroData_24_temp5 = new byte[40];
        public byte[] MacroData_25_temp5 = new byte[40];
        public byte[] MacroData_26_temp5 = new byte[40];
        public byte[] MacroData_27_temp5 = new byte[40];
        public byte[] MacroData_28_temp5 = new byte[40];
        public byte[] MacroData_29_temp5 = new byte[40];
        public byte[] MacroData_30_temp5 = new byte[40];

        /// <summary>
        /// Appends all 150 arrays to the six lists in numeric order, so list index i holds buffer i
        /// + 1. It appends rather than replaces, so each call grows every list by 30 entries; Init
        /// calls it from its background task on each successful open.
        /// </summary>
        public void MacroDataToList()
        {
            MacroData.Add(MacroData_1);
            MacroData.Add(MacroData_2);
            MacroData.Add(MacroData_3);
            MacroData.Add(MacroData_4);
            MacroData.Add(MacroData_5);
            MacroData.Add(MacroData_6);
            MacroData.Add(MacroData_7);
            MacroData.Add(MacroData_8);
            MacroData.Add(MacroData_9);
            MacroData.Add(MacroData_10);
            MacroData.Add(MacroData_11);
            MacroData.Add(MacroData_12);
            MacroData.Add(MacroData_13);
            MacroData.Add(MacroData_14);
            MacroData.Add(MacroData_15);
            MacroData.Add(MacroData_16);
            MacroData.Add(MacroData_17);
            MacroData.Add(MacroData_18);
            MacroData.Add(MacroData_19);
            MacroData.Add(MacroData_20);
            MacroData.Add(MacroData_21);
            MacroData.Add(MacroData_22);
            MacroData.Add(MacroData_23);
            MacroData.Add(MacroData_24);
            MacroData.Add(MacroData_25);
            MacroData.Add(MacroData_26);
            MacroData.Add(MacroData_27);
            MacroData.Add(MacroData_28);
            MacroData.Add(MacroData_29);
            MacroData.Add(MacroData_30);

            MacroData_temp1.Add(MacroData_1_temp1);
            MacroData_temp1.Add(MacroData_2_temp1);
            MacroData_temp1.Add(MacroData_3_temp1);
            MacroData_temp1.Add(MacroData_4_temp1);
            MacroData_temp1.Add(MacroData_5_temp1);
            MacroData_temp1.Add(MacroData_6_temp1);
            MacroData_temp1.Add(MacroData_7_temp1);
            MacroData_temp1.Add(MacroData_8_temp1);
            MacroData_temp1.Add(MacroData_9_temp1);
            MacroData_temp1.Add(MacroData_10_temp1);
            MacroData_temp1.Add(MacroData_11_temp1);
            MacroData_temp1.Add(MacroData_12_temp1);
            MacroData_temp1.Add(MacroData_13_temp1);
            MacroData_temp1.Add(MacroData_14_temp1);
            MacroData_temp1.Add(MacroData_15_temp1);
            MacroData_temp1.Add(MacroData_16_temp1);
            MacroData_temp1.Add(MacroData_17_temp1);
            MacroData_temp1.Add(MacroData_18_temp1);
            MacroData_temp1.Add(MacroData_19_temp1);
            MacroData_temp1.Add(MacroData_20_temp1);
            MacroData_temp1.Add(MacroData_21_temp1);
            MacroData_temp1.Add(MacroData_22_temp1);
            MacroData_temp1.Add(MacroData_23_temp1);
            MacroData_temp1.Add(MacroData_24_temp1);
            MacroData_temp1.Add(MacroData_25_temp1);
            MacroData_temp1.Add(MacroData_26_temp1);
            MacroData_temp1.Add(MacroData_27_temp1);
            MacroData_temp1.Add(MacroData_28_temp1);
            MacroData_temp1.Add(MacroData_29_temp1);
            MacroData_temp1.Add(MacroData_30_temp1);

            MacroData_temp2.Add(MacroData_1_temp2);
            MacroData_temp2.Add(MacroData_2_temp2);
            MacroData_temp2.Add(MacroData_3_temp2);
            MacroData_temp2.Add(MacroData_4_temp2);
            MacroData_temp2.Add(MacroData_5_temp2);
            MacroData_temp2.Add(MacroData_6_temp2);
            MacroData_temp2.Add(MacroData_7_temp2);
            MacroData_temp2.Add(MacroData_8_temp2);
            MacroData_temp2.Add(MacroData_9_temp2);
            MacroData_temp2.Add(MacroData_10_temp2);
            MacroData_temp2.Add(MacroData_11_temp2);
            MacroData_temp2.Add(MacroData_12_temp2);
            MacroData_temp2.Add(MacroData_13_temp2);
            MacroData_temp2.Add(MacroData_14_temp2);
            MacroData_temp2.Add(MacroData_15_temp2);
            MacroData_temp2.Add(MacroData_16_temp2);
            MacroData_temp2.Add(MacroData_17_temp2);
            MacroData_temp2.Add(MacroData_18_temp2);
            MacroData_temp2.Add(MacroData_19_temp2);
            MacroData_temp2.Add(MacroData_20_temp2);
            MacroData_temp2.Add(MacroData_21_temp2);
            MacroData_temp2.Add(MacroData_22_temp2);
            MacroData_temp2.Add(MacroData_23_temp2);
            MacroData_temp2.Add(MacroData_24_temp2);
            MacroData_temp2.Add(MacroData_25_temp2);
            MacroData_temp2.Add(MacroData_26_temp2);
            MacroData_temp2.Add(MacroData_27_temp2);
            MacroData_temp2.Add(MacroData_28_temp2);
            MacroData_temp2.Add(MacroData_29_temp2);
            MacroData_temp2.Add(MacroData_30_temp2);

            MacroData_temp3.Add(MacroData_1_temp3);
            MacroData_temp3.Add(MacroData_2_temp3);
            MacroData_temp3.Add(MacroData_3_temp3);
            MacroData_temp3.Add(MacroData_4_temp3);
            MacroData_temp3.Add(MacroData_5_temp3);
            MacroData_temp3.Add(MacroData_6_temp3);
            MacroData_temp3.Add(MacroData_7_temp3);
            MacroData_temp3.Add(MacroData_8_temp3);
            MacroData_temp3.Add(MacroData_9_temp3);
            MacroData_temp3.Add(MacroData_10_temp3);
            MacroData_temp3.Add(MacroData_11_temp3);
            MacroData_temp3.Add(MacroData_12_temp3);
            MacroData_temp3.Add(MacroData_13_temp3);
            MacroData_temp3.Add(MacroData_14_temp3);
            MacroData_temp3.Add(MacroData_15_temp3);
            MacroData_temp3.Add(MacroData_16_temp3);
            MacroData_temp3.Add(MacroData_17_temp3);
            MacroData_temp3.Add(MacroData_18_temp3);
            MacroData_temp3.Add(MacroData_19_temp3);
            MacroData_temp3.Add(MacroData_20_temp3);
            MacroData_temp3.Add(MacroData_21_temp3);
            MacroData_temp3.Add(MacroData_22_temp3);
            MacroData_temp3.Add(MacroData_23_temp3);
            MacroData_temp3.Add(MacroData_24_temp3);
            MacroData_temp3.Add(MacroData_25_temp3);
            MacroData_temp3.Add(MacroData_26_temp3);
            MacroData_temp3.Add(MacroData_27_temp3);
            MacroData_temp3.Add(MacroData_28_temp3);
            MacroData_temp3.Add(MacroData_29_temp3);
            MacroData_temp3.Add(MacroData_30_temp3);

            MacroData_temp4.Add(MacroData_1_temp4);
            MacroData_temp4.Add(MacroData_2_temp4);
            MacroData_temp4.Add(MacroData_3_temp4);
            MacroData_temp4.Add(MacroData_4_temp4);
            MacroData_temp4.Add(MacroData_5_temp4);
            MacroData_temp4.Add(MacroData_6_temp4);
            MacroData_temp4.Add(MacroData_7_temp4);
            MacroData_temp4.Add(MacroData_8_temp4);
            MacroData_temp4.Add(MacroData_9_temp4);
            MacroData_temp4.Add(MacroData_10_temp4);
            MacroData_temp4.Add(MacroData_11_temp4);
            MacroData_temp4.Add(MacroData_12_temp4);
            MacroData_temp4.Add(MacroData_13_temp4);
            MacroData_temp4.Add(MacroData_14_temp4);
            MacroData_temp4.Add(MacroData_15_temp4);
            MacroData_temp4.Add(MacroData_16_temp4);
            MacroData_temp4.Add(MacroData_17_temp4);
            MacroData_temp4.Add(MacroData_18_temp4);
            MacroData_temp4.Add(MacroData_19_temp4);
            MacroData_temp4.Add(MacroData_20_temp4);
            MacroData_temp4.Add(MacroData_21_temp4);
            MacroData_temp4.Add(MacroData_22_temp4);
            MacroData_temp4.Add(MacroData_23_temp4);
            MacroData_temp4.Add(MacroData_24_temp4);
            MacroData_temp4.Add(MacroData_25_temp4);
            MacroData_temp4.Add(MacroData_26_temp4);
            MacroData_temp4.Add(MacroData_27_temp4);
            MacroData_temp4.Add(MacroData_28_temp4);
            MacroData_temp4.Add(MacroData_29_temp4);
            MacroData_temp4.Add(MacroData_30_temp4);

            MacroData_temp5.Add(MacroData_1_temp5);
            MacroData_temp5.Add(MacroData_2_temp5);
            MacroData_temp5.Add(MacroData_3_temp5);
            MacroData_temp5.Add(MacroData_4_temp5);
            MacroData_temp5.Add(MacroData_5_temp5);
            MacroData_temp5.Add(MacroData_6_temp5);
            MacroData_temp5.Add(MacroData_7_temp5);
            MacroData_temp5.Add(MacroData_8_temp5);
            MacroData_temp5.Add(MacroData_9_temp5);
            MacroData_temp5.Add(MacroData_10_temp5);
            MacroData_temp5.Add(MacroData_11_temp5);
            MacroData_temp5.Add(MacroData_12_temp5);
            MacroData_temp5.Add(MacroData_13_temp5);
            MacroData_temp5.Add(MacroData_14_temp5);
            MacroData_temp5.Add(MacroData_15_temp5);
            MacroData_temp5.Add(MacroData_16_temp5);
            MacroData_temp5.Add(MacroData_17_temp5);
            MacroData_temp5.Add(MacroData_18_temp5);
            MacroData_temp5.Add(MacroData_19_temp5);
            MacroData_temp5.Add(MacroData_20_temp5);
            MacroData_temp5.Add(MacroData_21_temp5);
            MacroData_temp5.Add(MacroData_22_temp5);
            MacroData_temp5.Add(MacroData_23_temp5);
            MacroData_temp5.Add(MacroData_24_temp5);
            MacroData_temp5.Add(MacroData_25_temp5);
            MacroData_temp5.Add(MacroData_26_temp5);
            MacroData_temp5.Add(MacroData_27_temp5);
            MacroData_temp5.Add(MacroData_28_temp5);
            MacroData_temp5.Add(MacroData_29_temp5);
            MacroData_temp5.Add(MacroData_30_temp5);
        }
        #endregion

        /// <summary>
        /// Tries the wired mouse first and, only if its configuration handle fails to open, scans
        /// dongle instances. Returns true when device ends up non-zero. The MouseData reset and
        /// macro list building run afterwards on Task.Run, so they may still be in progress when
        /// true is returned.
        /// </summary>
        public bool Init()//連接時初始化USB
        {


            // The two opens differ only in the fourth argument (1 versus 0x03), giving the
            // feature-report handle and the input-report handle; the dongle scan below uses the
            // same pair of values.
            device = HID_Basic.openMyDevice_Read(VID_VERSA300_8K, PID_VERSA300_8K, 0x02, 1, 1);
            device_Input = HID_Basic.openMyDevice_Read(VID_VERSA300_8K,PID_VERSA300_8K, 0x02, 0x03,1);
            if(device_Input != IntPtr.Zero)
            {
                // Prevent duplicate ReadInput threads.
                if (Thread_ReadInput != null && Thread_ReadInput.IsAlive)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput thread is running, skip duplicate start (mouse).");
                }
                else
                {
                    // A dead or never-started thread reference is dropped so the null check below
                    // starts a fresh reader; a live thread is kept, and the null check then skips
                    // starting a second one.
                    Thread_ReadInput = null;
                }
                if (System.Version.TryParse(MouseVersion, out var mouseVer) && mouseVer >= new System.Version("1.0.4.5"))
                {
                    Console.WriteLine("Mouse FW version support HID input report");
                    if (Thread_ReadInput == null)
                    {
                        // Set before Start so ReadInput's loop condition already holds when the
                        // thread begins; ReadInput sets it again on entry.
                        IsReadInputRunning = true;
                        // SuppressFlow keeps the caller's execution context, such as AsyncLocal
                        // values, from being captured into the new thread. IsBackground lets the
                        // process exit without waiting for the reader to finish.
                        using (ExecutionContext.SuppressFlow())
                        {
                            Thread_ReadInput = new Thread(new ThreadStart(ReadInput));
                            Thread_ReadInput.IsBackground = true;
                            Thread_ReadInput.Start();
                        }
                        DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                    }
                }
                else
                {
                    Console.WriteLine("Mouse FW version invalid");
                }
            }

            // Dongle fallback: runs only when the wired configuration handle could not be opened,
            // and replaces any input handle obtained above.
            if (device == IntPtr.Zero)
            {
                // Counts instances of the dongle pair on the configuration interface; instances
                // are numbered from 1, which is why the loop runs from 1 to cnt inclusive.
                int cnt = HID_Basic.IsDeviceConnect_Number(VID_VERSA300_8KWD, PID_VERSA300_8KWD, 0x02, 1);
                device = IntPtr.Zero;

                for (int i = 1; i <= cnt; i++)
                {
                    device = IntPtr.Zero;
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300_8KWD, PID_VERSA300_8KWD, 0x02, 1, (ushort)i);
                    // device is reset to zero at the top of each iteration, so if no instance
                    // reports ModelType "1" the handle left behind is whatever the final
                    // iteration's open returned, zero if that open failed.
                    if (device != IntPtr.Zero)//exist
                    {
                        // is_FWasked is true while GetBatteryandFWVersion has re-entered Init
                        // itself; skipping the query then keeps that nested Init from calling back
                        // into it again.
                        if (is_FWasked == false)
                        {
                            GetBatteryandFWVersion(true);
                        }

                        if (ModelType == "1")
                        {
                            break;
                        }
                    }
                }

                // Same scan for the input interface. GetBatteryandFWVersion still talks through
                // device, so the queries made here go to the configuration handle chosen by the
                // first scan.
                int cnt_Input = HID_Basic.IsDeviceConnect_Number(VID_VERSA300_8KWD, PID_VERSA300_8KWD, 0x02, 3);
                device_Input = IntPtr.Zero;

                for (int i = 1; i <= cnt_Input; i++)
                {
                    device_Input = IntPtr.Zero;
                    device_Input = HID_Basic.openMyDevice_Read(VID_VERSA300_8KWD, PID_VERSA300_8KWD, 0x02, 3, (ushort)i);
                    if (device_Input != IntPtr.Zero)//exist
                    {
                        if (is_FWasked == false)
                        {
                            GetBatteryandFWVersion(true);
                        }

                        if (ModelType == "1")
                        {
                            break;
                        }
                    }
                }

                if (device_Input != IntPtr.Zero)
                {
                    // Prevent duplicate ReadInput threads.
                    if (Thread_ReadInput != null && Thread_ReadInput.IsAlive)
                    {
                        DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput thread is running, skip duplicate start (dongle).");
                    }
                    else
                    {
                        Thread_ReadInput = null;
                    }
                    if (System.Version.TryParse(DongleVersion, out var dongleVer) && dongleVer >= new System.Version("1.0.1.8"))
                    {
                        Console.WriteLine("Mouse FW Version support HID input report");
                        if (Thread_ReadInput == null)
                        {
                            IsReadInputRunning = true;
                            using (ExecutionContext.SuppressFlow())
                            {
                                Thread_ReadInput = new Thread(new ThreadStart(ReadInput));
                                Thread_ReadInput.IsBackground = true;
                                Thread_ReadInput.Start();
                            }
                            DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                        }
                    }
                    else
                    {
                        Console.WriteLine("Mouse FW version invalid");
                    }
                }
            }
            // Success is judged on device alone; a missing input handle only means no ReadInput
            // thread is running.
            if (device != IntPtr.Zero)
            {
                // Runs on the thread pool after Init has already returned, so callers can reach
                // MouseData and the macro lists before these replacements finish.
                Task.Run(() =>
                {
                    // Fresh objects replace any cached settings for all three profiles, so values
                    // read before a reconnect are discarded.
                    MouseData[0] = new GM51W_Strust();
                    MouseData[1] = new GM51W_Strust();
                    MouseData[2] = new GM51W_Strust();

                    for (int i = 0; i < 3; i++)
                    {
                        // The same five values go into both the working and _temp DPI arrays of
                        // every profile, so the two arrays start equal.
                        MouseData[i].DPIData_Int_temp[0] = 7;
                        MouseData[i].DPIData_Int_temp[1] = 15;
                        MouseData[i].DPIData_Int_temp[2] = 31;
                        MouseData[i].DPIData_Int_temp[3] = 63;
                        MouseData[i].DPIData_Int_temp[4] = 127;
                        MouseData[i].DPIData_Int[0] = 7;
                        MouseData[i].DPIData_Int[1] = 15;
                        MouseData[i].DPIData_Int[2] = 31;
                        MouseData[i].DPIData_Int[3] = 63;
                        MouseData[i].DPIData_Int[4] = 127;
                    }
                    MacroDataToList();

                });

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Asks the reader to stop and waits up to joinTimeoutMs (default 1200 ms). Flag, handle
        /// and thread reference are changed under _readInputStopSync, but the Join happens outside
        /// the lock so the wait does not hold it. ReadInput sees the cleared flag at its next loop
        /// check; if the thread has not ended when the timeout expires, only a log line records it.
        /// </summary>
        public void StopReadInputThread(int joinTimeoutMs = 1200, string reason = "")
        {
            Thread threadToJoin = null;
            lock (_readInputStopSync)
            {
                IsReadInputRunning = false;
                device_Input = IntPtr.Zero;
                threadToJoin = Thread_ReadInput;
            }

            // Joining a thread that has already exited is skipped; Join returns false only when
            // the timeout elapses with the thread still running.
            if (threadToJoin != null && threadToJoin.IsAlive)
            {
                if (!threadToJoin.Join(joinTimeoutMs))
                {
                    DataCenter._MainWindow?.ProgramLogMessagePrint("StopReadInputThread timeout. reason=" + reason);
                }
            }

            lock (_readInputStopSync)
            {
                // Clears Thread_ReadInput only if it still refers to the thread just joined, so a
                // reader started by Init during the wait keeps its reference.
                if (ReferenceEquals(Thread_ReadInput, threadToJoin))
                {
                    Thread_ReadInput = null;
                }
            }
        }
        /// <summary>
        /// Stops the reader before closing, so ReadInput is not polling while the handle goes away.
        /// Returns true and zeroes device only when HID_Basic.CloseDevice returns 1; on any other
        /// result device keeps its old value.
        /// </summary>
        public bool CloseDevice()
        {
            StopReadInputThread(1200, "CloseDevice");
            if(HID_Basic.CloseDevice(device)==1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
            
        }
        #endregion



        /// <summary>
        /// Reference to the current reader thread; Init checks IsAlive to avoid starting a second
        /// one, and StopReadInputThread joins and clears it.
        /// </summary>
        public Thread Thread_ReadInput;
        public bool Remotecontrol = false;


        /// <summary>
        /// 0-based active profile (0–2) used to index MouseData. On the wire it is sent as Profile
        /// + 1, so profile 0 goes out as 1 and profile 2 as 3.
        /// </summary>
        public byte Profile = 0x00;

        public byte ButtonNumber;
        public byte Temp_ButtonNumber;
        /// <summary>
        /// Set by GetBatteryandFWVersion: reply byte 16 equal to 0x01 makes it false, 0x03 makes it
        /// true, and other values leave it unchanged.
        /// </summary>
        public bool Mouse_is_Draco;

        /// <summary>
        /// volatile so a stop request written on another thread is seen by the reader loop. It is
        /// cleared by StopReadInputThread, by three consecutive empty reads, and by a disconnect
        /// event when neither product appears in the main window's device list.
        /// </summary>
        public volatile bool IsReadInputRunning = true;


        /// <summary>
        /// Event payload carrying a single button number.
        /// </summary>
        public class ButtonDataEventArgs : EventArgs
        {
            public byte ButtonNum {get; set; }
        }

        /// <summary>
        /// Guards the hand-off between StopReadInputThread and a concurrent restart, so the flag,
        /// the input handle and the thread reference change together.
        /// </summary>
        private readonly object _readInputStopSync = new object();
        /// <summary>
        /// Reader loop for device-pushed input reports. Each pass reads up to 65 bytes from
        /// device_Input, treats three empty results in a row as a lost device, and for frames with
        /// the expected five-byte prefix switches on byte 5 with byte 6 as the value. UI work is
        /// queued on the main window's dispatcher. The loop ends when IsReadInputRunning goes
        /// false, after the empty-read shutdown, or on the return in the disconnect branch.
        /// </summary>
        public void ReadInput()//讀取隨滑鼠即時發送的數據(80H~86H)
        {
            try
            {
                Array.Clear(GetFeatureData, 0, 65);

                IsReadInputRunning = true;
                int emptyReadCounter = 0;
                while (IsReadInputRunning)
                {

                    // A zero handle parks the loop in 500 ms sleeps instead of ending it, so if
                    // the flag is still true a later assignment of device_Input resumes reading.
                    if (device_Input == System.IntPtr.Zero)
                    {
                        System.Threading.Thread.Sleep(500);
                        continue;
                    }
                    // Clearing before each read matters: the empty test checks bytes 0–7, and
                    // leftover bytes from the previous report would otherwise look like fresh
                    // data.
                    Array.Clear(GetFeatureData, 0, GetFeatureData.Length);

                    

                    int readCount = HID_Basic.ReadDeviceInput(device_Input, GetFeatureData, 65);
                    // A report whose first eight bytes are all zero counts as empty even when
                    // readCount is positive.
                    bool emptyRead = GetFeatureData[0] == 0x00 && GetFeatureData[1] == 0x00 && GetFeatureData[2] == 0x00 && GetFeatureData[3] == 0x00 &&
                                     GetFeatureData[4] == 0x00 && GetFeatureData[5] == 0x00 && GetFeatureData[6] == 0x00 && GetFeatureData[7] == 0x00;

                    // Counter trace: three failed reads separated by 50 ms sleeps push the counter
                    // to 3 and trigger the shutdown; a single good read in between resets it to 0,
                    // so only consecutive failures count.
                    if(readCount<=0 || emptyRead)
                    {
                        emptyReadCounter++;
                        if (emptyReadCounter >= 3)
                        {
                            // Charging is cleared and the handle zeroed before the UI is told, so
                            // the icon and device cards are redrawn in the non-charging state and
                            // this loop cannot read again.
                            IsCharging = false;
                            IsReadInputRunning = false;
                            device_Input = IntPtr.Zero;
                            Dispatcher dispatcher = DataCenter._MainWindow?.Dispatcher;
                            if (dispatcher != null)
                            {
                                dispatcher.BeginInvoke(new Action(() =>
                                {
                                    var vERSA3008K = DataCenter._VERSA300_8K;
                                    var mainWindow = DataCenter._MainWindow;

                                    if (vERSA3008K != null)
                                    {
                                        vERSA3008K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                                        vERSA3008K.UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                        // Icon buckets: 0 gives the empty image, 81 and above
                                        // full, then 61–80, 41–60, 21–40 and 1–20 the lower
                                        // images. For example Battery_cur 55 fails "> 80" and ">
                                        // 60" and lands on the 60 image.
                                        if (Battery_cur == 0x00) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png")); }
                                        else if (Battery_cur > 80) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png")); }
                                        else if (Battery_cur > 60) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png")); }
                                        else if (Battery_cur > 40) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png")); }
                                        else if (Battery_cur > 20) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png")); }
                                        else if (Battery_cur >= 1) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png")); }
                                    }

                                    if (mainWindow != null)
                                    {
                                        // Only cards whose DeviceType is Mouse and whose MouseType
                                        // is one of this device's two variants receive the battery
                                        // state; other cards are left as they are.
                                        if (mainWindow.UC_DeviceCardPanel?.Children.Count > 0)
                                        {
                                            foreach (var item in mainWindow.UC_DeviceCardPanel.Children)
                                            {
                                                if (item is UC_DeviceCard card)
                                                {
                                                    if (card.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                    {
                                                        if (card.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse ||
                                                            card.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                                                        {
                                                            card.SetBattery(Battery_cur, IsCharging);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (mainWindow != null)
                                    {
                                        // After the cards get the final battery state, the main
                                        // view is cleared and both types set to Error before
                                        // NewDeviceCards_Multiple rebuilds the card list.
                                        mainWindow.Canvas_Main.Children.Clear();
                                        mainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                        mainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                        mainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                        mainWindow.MouseType = MainWindow.EnumMouseType.Error;
                                        mainWindow.NewDeviceCards_Multiple();
                                    }
                                }), DispatcherPriority.Render);
                            }
                            // Leaves the while loop, so the thread ends right after queuing the UI
                            // update.
                            break;
                        }
                        Thread.Sleep(50);
                        continue;
                    }
                    // Any non-empty read resets the failure counter.
                    emptyReadCounter = 0;

                    // Frame filter: byte 0 is 0x10, bytes 1–2 are 0x0D 0xB0 and bytes 3–4 are one
                    // of the two product IDs; any other frame is ignored without a log.
                    if (GetFeatureData[0] == 0x10 && GetFeatureData[1] == 0x0D && GetFeatureData[2] == 0xB0)
                    {
                        byte byData1 = GetFeatureData[3];
                        byte byData2 = GetFeatureData[4];
                        bool isPrimaryVidPid = (byData1 == 0x8B && byData2 == 0xA3);
                        bool isSecondaryVidPid = (byData1 == 0xE7 && byData2 == 0x7E);
                        if (isPrimaryVidPid || isSecondaryVidPid)
                        {
                            byte B5 = GetFeatureData[5];
                            byte BV = GetFeatureData[6];
                            var dispatcher = DataCenter._MainWindow?.Dispatcher;
                            // Without a main window there is no dispatcher to post to, so the
                            // frame is dropped and reading continues.
                            if (dispatcher == null)
                            {
                                continue;
                            }
                            // Inside this switch, continue jumps to the next pass of the while
                            // loop and break only leaves the switch, so both end up at the next
                            // read; the return in the disconnect branch ends ReadInput altogether.
                            switch (B5)
                            {
                                case 0x01: //調整DPI同步
                                    {
                                        // dispatcher.Invoke blocks the reader thread until the UI
                                        // thread returns the popup's visibility; DPI events that
                                        // arrive while the popup is not visible are discarded.
                                        if (dispatcher.Invoke(() => DataCenter._MainWindow.grid_pop_window.Visibility) != Visibility.Visible)
                                            continue;

                                        dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            // The early returns below are inside this try, so the
                                            // finally runs on every path and both
                                            // bSyncingDPIFromFW and bF18TaskRunning are false
                                            // after each call.
                                            try
                                            {
                                                if (DataCenter._VERSA300_8K.IsReset) return;

                                                // If a user-initiated DPI click is in progress, skip this F18 update to avoid re-applying stale DPI
                                                if (DataCenter._VERSA300_8K.bProcessingF19Reset || DataCenter._VERSA300_8K.bClickingDPIRadioButton) return;

                                                // Coalesce F18 tasks: if one is running, skip starting another
                                                if (DataCenter._VERSA300_8K.bF18TaskRunning) return;
                                                DataCenter._VERSA300_8K.bF18TaskRunning = true;

                                                // This update came from mouse-side F18, not UI
                                                DataCenter._VERSA300_8K.bSyncingDPIFromFW = true;

                                                byte dpiLevel = BV;
                                                // Worked case: BV 0x04 checks RadioButton_DPI_4 and
                                                // stores 4 in all three DPILevel fields; BV 0x00 or
                                                // 0x07 would be stored as level 1.
                                                if (dpiLevel < 0x01 || dpiLevel > 0x05)
                                                {
                                                    // Defensive: avoid invalid states if firmware sends unexpected values
                                                    dpiLevel = 0x01;
                                                }

                                                // Update UI without triggering UI click handler
                                                DataCenter._VERSA300_8K.bFeedback = true;
                                                // bFeedback is true only around these IsChecked
                                                // assignments and is reset right after, on the same
                                                // UI thread.
                                                switch (dpiLevel)
                                                {
                                                    case 0x01: DataCenter._VERSA300_8K.RadioButton_DPI_1.IsChecked = true; break;
                                                    case 0x02: DataCenter._VERSA300_8K.RadioButton_DPI_2.IsChecked = true; break;
                                                    case 0x03: DataCenter._VERSA300_8K.RadioButton_DPI_3.IsChecked = true; break;
                                                    case 0x04: DataCenter._VERSA300_8K.RadioButton_DPI_4.IsChecked = true; break;
                                                    case 0x05: DataCenter._VERSA300_8K.RadioButton_DPI_5.IsChecked = true; break;
                                                }
                                                DataCenter._VERSA300_8K.bFeedback = false;

                                                // Still keep local cache in sync so colors/UI reflect the change immediately
                                                MouseData[Profile].DPILevel_cur = dpiLevel;
                                                // All three level fields go to MouseData[Profile],
                                                // so only the active profile's cache follows the
                                                // device.
                                                MouseData[Profile].DPILevel_temp = dpiLevel;
                                                MouseData[Profile].DPILevel = dpiLevel;

                                                // Reload UI (colors/values) and return
                                                DataCenter._VERSA300_8K.UILoadDataFromProfile_DPI();
                                            }
                                            catch (Exception ex)
                                            {
                                                DataCenter._MainWindow.ErrorLogMessagePrint("\n[ERROR] HID_DPI_Update: " + ex.Message + "\n");
                                            }
                                            finally
                                            {
                                                DataCenter._VERSA300_8K.bSyncingDPIFromFW = false;
                                                DataCenter._VERSA300_8K.bF18TaskRunning = false;
                                            }
                                        }), DispatcherPriority.Render);
                                        break;
                                    }
                                case 0x02: //重置F19
                                    {
                                        if (dispatcher.Invoke(() => DataCenter._MainWindow.grid_pop_window.Visibility) != Visibility.Visible)
                                            continue;

                                        dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            try
                                            {
                                                // Prevent duplicate F19 routines when UI RESET button is also clicked.
                                                if (DataCenter._VERSA300_8K.bProcessingF19Reset)
                                                    return;

                                                // The flag is set before any work, so a UI reset
                                                // click during this handler is skipped. It is
                                                // cleared on the dispatcher after the reset thread
                                                // finishes, or immediately on the duplicate-thread
                                                // and exception paths.
                                                DataCenter._VERSA300_8K.bProcessingF19Reset = true;
                                                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible;

                                                // F19 reset should always return to primary settings page first.
                                                if (DataCenter._VERSA300_8K.Canvas_MacroSetting.Visibility == Visibility.Visible)
                                                {
                                                    DataCenter._VERSA300_8K.Button_Back_Click(null, null);
                                                }

                                                // Stop reading USBData for HID-side events while reset is in progress.
                                                DataCenter._VERSA300_8K.ReadFeedbackData = false;

                                                // An existing live Thread_Reset means a reset is
                                                // already in progress, so the flag is released and
                                                // no second thread starts.
                                                if (DataCenter._VERSA300_8K.Thread_Reset != null && DataCenter._VERSA300_8K.Thread_Reset.IsAlive)
                                                {
                                                    DataCenter._MainWindow.ProgramLogMessagePrint("F19 reset thread is already running, skip duplicate request.");
                                                    DataCenter._VERSA300_8K.bProcessingF19Reset = false;
                                                    return;
                                                }

                                                using (System.Threading.ExecutionContext.SuppressFlow())
                                                {
                                                    // ResetClick runs on its own background thread at
                                                    // highest priority; its finally posts the flag reset
                                                    // back to the UI thread instead of writing the flag
                                                    // from the worker.
                                                    DataCenter._VERSA300_8K.Thread_Reset = new System.Threading.Thread(() =>
                                                    {
                                                        try
                                                        {
                                                            DataCenter._VERSA300_8K.ResetClick();
                                                        }
                                                        finally
                                                        {
                                                            dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                DataCenter._VERSA300_8K.bProcessingF19Reset = false;
                                                            }), DispatcherPriority.Render);
                                                        }
                                                    });
                                                    DataCenter._VERSA300_8K.Thread_Reset.IsBackground = true;
                                                    DataCenter._VERSA300_8K.Thread_Reset.Priority = System.Threading.ThreadPriority.Highest;
                                                    DataCenter._VERSA300_8K.Thread_Reset.Start();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                DataCenter._VERSA300_8K.bProcessingF19Reset = false;
                                                DataCenter._MainWindow.ErrorLogMessagePrint("\n[ERROR] HID_Reset_F19: " + ex.Message + "\n");
                                            }
                                        }), DispatcherPriority.Render);
                                        break;
                                    }

                                case 0x03: //斷開/連接
                                    {
                                        // BV 0x00: the loop flag is cleared only when DeviceList
                                        // contains neither VID/PID string; in every case the
                                        // return below ends this thread after queuing the UI
                                        // teardown and the delayed card rebuild.
                                        if (BV == 0x00)//斷開
                                        {
                                            if (!DataCenter._MainWindow.DeviceList.Contains(@"VID_0DB0&PID_8BA3") && !DataCenter._MainWindow.DeviceList.Contains(@"VID_0DB0&PID_E77E"))
                                            {
                                                IsReadInputRunning = false;
                                            }                                           

                                            dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;

                                                if (DataCenter._MainWindow.Thread_Mouse != null)
                                                {
                                                    if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                                                    {
                                                        // A live Thread_Mouse is left running and only
                                                        // logged; its reference is cleared here only when
                                                        // the thread has already ended.
                                                        DataCenter._MainWindow.ProgramLogMessagePrint("Thread_Mouse is alive on disconnect, skip Abort for safety.");
                                                    }
                                                    else
                                                    {
                                                        DataCenter._MainWindow.Thread_Mouse = null;
                                                    }
                                                }
                                            }), DispatcherPriority.Render);



                                            // The 500 ms wait lets the teardown posted above run
                                            // first; the card rebuild is then posted back to the
                                            // dispatcher.
                                            Task.Run(() =>
                                            {
                                                Thread.Sleep(500);
                                                dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    DataCenter._MainWindow.NewDeviceCards_Multiple();
                                                }), DispatcherPriority.Render);

                                            });
                                            
                                            // This assignment runs on the reader thread, not
                                            // through the dispatcher, in addition to the
                                            // conditional one queued above.
                                            DataCenter._MainWindow.Thread_Mouse = null;
                                            return;

                                        }
                                        else if (BV == 0x01 && DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA3008K_Dongle)
                                        {
                                            // BV 0x01 and 0x02 trigger device re-detection 250 ms
                                            // later, but BV 0x01 only when the main window is not
                                            // already in the dongle type and BV 0x02 only when it
                                            // is not already in the wired type.
                                            Task.Run(() =>
                                            {
                                                Thread.Sleep(250);

                                                dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    DataCenter._MainWindow.Detect_MultipleDevice();
                                                }), DispatcherPriority.Render);

                                            });
                                        }
                                        else if (BV == 0x02 && DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA3008K_Mouse)
                                        {
                                            Task.Run(() =>
                                            {
                                                Thread.Sleep(250);
                                                dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    DataCenter._MainWindow.Detect_MultipleDevice();
                                                }), DispatcherPriority.Render);

                                            });
                                        }
                                        break;
                                    }
                                case 0x04:
                                    {
                                        // BV 0x01 shows the charging icon and BV 0x02 restores the
                                        // plain icon chosen from the battery level; other values
                                        // do nothing. IsCharging is written inside InvokeAsync on
                                        // the UI thread, so the reader sees the new value only
                                        // after that action has run.
                                        if (BV == 0x01)//正在充電
                                        {
                                            dispatcher.InvokeAsync(new System.Action(() =>
                                            {
                                                IsCharging = true;
                                                var vERSA3008K = DataCenter._VERSA300_8K;
                                                var mainWindow = DataCenter._MainWindow;

                                                if (vERSA3008K != null)
                                                {
                                                    vERSA3008K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                                    vERSA3008K.UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                                                }

                                                if (mainWindow != null)
                                                {
                                                    if (mainWindow.UC_DeviceCardPanel?.Children.Count > 0)
                                                    {
                                                        foreach (var item in mainWindow.UC_DeviceCardPanel.Children)
                                                        {
                                                            if (item is UC_DeviceCard card)
                                                            {
                                                                if (card.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                                {
                                                                    if (card.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse ||
                                                                        card.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                                                                    {
                                                                        card.SetBattery(Battery_cur, IsCharging);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Device cards are rebuilt here only when the main
                                                // window's HeadsetType is something other than None.
                                                if (mainWindow?.HeadsetType != MainWindow.EnumHeadsetType.None)
                                                {
                                                    mainWindow.NewDeviceCards_Multiple();
                                                }
                                            }));
                                        }
                                        else if (BV == 0x02)//沒有充電
                                        {

                                            dispatcher.InvokeAsync(new System.Action(() =>
                                            {
                                                IsCharging = false;
                                                var vERSA3008K = DataCenter._VERSA300_8K;
                                                var mainWindow = DataCenter._MainWindow;

                                                if (vERSA3008K != null)
                                                {
                                                    vERSA3008K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                                                    vERSA3008K.UI_Button_Battery_Icon.Visibility = Visibility.Visible;

                                                    // The level used here is read through the main
                                                    // window's Device_Mouse_VERSA3008K object; the
                                                    // thresholds are the same as on the empty-read
                                                    // shutdown path.
                                                    if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur == 0x00) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png")); }
                                                    else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 80) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png")); }
                                                    else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 60) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png")); }
                                                    else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 40) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png")); }
                                                    else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 20) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png")); }
                                                    else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur >= 1) { vERSA3008K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png")); }
                                                }
                                                if (mainWindow != null)
                                                {
                                                    if (mainWindow.UC_DeviceCardPanel?.Children.Count > 0)
                                                    {
                                                        foreach (var item in mainWindow.UC_DeviceCardPanel.Children)
                                                        {
                                                            if (item is UC_DeviceCard card)
                                                            {
                                                                if (card.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                                {
                                                                    if (card.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse ||
                                                                        card.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                                                                    {
                                                                        card.SetBattery(Battery_cur, IsCharging);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                if (mainWindow?.HeadsetType != MainWindow.EnumHeadsetType.None)
                                                {
                                                    mainWindow.NewDeviceCards_Multiple();
                                                }
                                            }));
                                        }


                                        break;
                                    }
                                case 0x05://更新電池
                                    {
                                        byte batteryValue = BV;
                                        // Values above 0x64 (100) skip to the next read without
                                        // touching Battery_cur; for example BV 0x5A stores 90 and
                                        // the cards then show 90 with the current IsCharging
                                        // state.
                                        if (batteryValue < 0x00 || batteryValue > 0x64)
                                        {
                                            continue;
                                        }

                                        Battery_cur = batteryValue;

                                        // Battery_cur is written on the reader thread before this
                                        // action is queued, so the cards read the value just
                                        // stored.
                                        dispatcher.InvokeAsync(new Action(() =>
                                        {
                                            var mainWindow1 = DataCenter._MainWindow;
                                            if (mainWindow1 != null)
                                            {
                                                if (mainWindow1.UC_DeviceCardPanel?.Children.Count > 0)
                                                {
                                                    foreach (var item in mainWindow1.UC_DeviceCardPanel.Children)
                                                    {
                                                        if (item is UC_DeviceCard card)
                                                        {
                                                            if (card.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                            {
                                                                if (card.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse ||
                                                                    card.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                                                                {
                                                                    card.SetBattery(Battery_cur, IsCharging);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }));
                                        break;
                                    }
                                case 0x06://機種，1:3008K無線 2:3008K有線  3:3008K無線DRACO  4:3008K有線DRACO
                                    {
                                        // Model-type event: the posted action is empty, so the
                                        // frame causes nothing beyond that dispatch.
                                        dispatcher.BeginInvoke(new Action(() =>
                                        {
                                        }), DispatcherPriority.Render);
                                        break;
                                    }
                                // Unknown event codes are ignored and reading continues.
                                default:
                                    continue;
                                    
                            }

                        }
                    }
                }
            }
            catch(ThreadAbortException ex)
            {
                // Both catches sit outside the loop, so any exception, abort included, ends the
                // reader thread after logging.
                DataCenter._MainWindow?.ErrorLogMessagePrint("ReadInput Thread Abort");
            }
            catch (Exception ex)
            {
                // The log line includes bytes 1–3 of SetFeatureData alongside the exception's
                // source and message.
                string message = "\n\tFunction : ReadInput (重構版)" +
                    "\n\tCommand : " + SetFeatureData[1].ToString() + "  " + SetFeatureData[2].ToString() + "  " + SetFeatureData[3].ToString() +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n";
                DataCenter._MainWindow?.ErrorLogMessagePrint(message);
            }
        }


        /// <summary>
        /// Command 0x0A query. Up to five attempts write the request, wait, read the reply and
        /// accept it when byte 5 echoes 0x0A and at least one mouse version byte 8–11 is non-zero.
        /// Handler_Battery is raised at the end whether or not an attempt was accepted.
        /// </summary>
        public void GetBatteryandFWVersion(bool IsDongle = false) //取得電池電量和固定版本
        {
            byte[] GetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            int attempts = 5;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(GetData, 0, GetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    GetData[0] = 0x2b;
                    GetData[1] = 0xAA;
                    GetData[2] = 0x55;
                    GetData[3] = 0xCC;
                    GetData[4] = 0x33;
                    GetData[5] = 0x0A;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x0A;
                    // Same exchange shape as every command in this class: SetFeature, a wait,
                    // GetFeature into a buffer pre-filled with the request header, then checks on
                    // the reply bytes.
                    HID_Basic.SetFeature(device, GetData, MaxLength);
                    // A fixed 250 ms wait here, longer than the 120–159 ms that 100 +
                    // rnd.Next(20,60) gives the other commands.
                    Thread.Sleep(250);
                    HID_Basic.GetFeature(device, rdata, MaxLength);

                    // rnd.Next(10,50) returns 10–49, so this pause is 20–59 ms.
                    Thread.Sleep(10 + rnd.Next(10,50));

                    // A reply byte 6 other than 0x01 or 0x03 makes the method reopen the device
                    // through Init before retrying. is_FWasked is set first because Init's dongle
                    // scan calls back into this method only while it is false, which stops the
                    // recursion at one level; it stays true until a later accepted reply clears
                    // it.
                    if (rdata[6] != 0x01 && rdata[6] != 0x03)
                    {
                        is_FWasked = true;
                        Init();
                        continue;
                    }
                    if (rdata[5] == 0x0A && (rdata[8] > 0 || rdata[9] > 0 || rdata[10] > 0 || rdata[11] > 0))
                    {
                        // The battery value is taken only when byte 7 is at most 100; versions,
                        // model and charging state are still stored when it is not.
                        if (rdata[7] <= 100)
                        {
                            Battery_cur = rdata[7];
                            if (rdata[16] == 0x01)
                            {
                                Mouse_is_Draco = false;
                            }
                            if (rdata[16] == 0x03)
                            {
                                Mouse_is_Draco = true;
                            }

                        }
                        MouseVersion = rdata[8] + "." + rdata[9] + "." + rdata[10] + "." + rdata[11];
                        if (IsDongle)
                        {
                            // The dongle version changes only when IsDongle is true and at least
                            // one of bytes 12–15 is non-zero, so an all-zero field keeps the
                            // previous string.
                            if (rdata[12] > 0 || rdata[13] > 0 || rdata[14] > 0 || rdata[15] > 0)
                            {
                                DongleVersion = rdata[12] + "." + rdata[13] + "." + rdata[14] + "." + rdata[15];
                            }
                        }
                        ModelType = rdata[16].ToString();
                        // Byte 17 equal to 0x01 sets IsCharging; any other value clears it.
                        IsCharging = (rdata[17] == 0x01);
                        is_FWasked = false;
                        break;
                    } 
                    
                }
                catch (Exception)
                {

                }
                // Pause between failed attempts: 100–149 ms.
                Thread.Sleep(100 + rnd.Next(0,50));
            }

            RaiseBatteryEvent();
        }

        public bool IsCharging = false;
        /// <summary>
        /// True while a firmware query has forced a re-Init, so Init's dongle scan skips its own
        /// query; cleared by the next accepted reply.
        /// </summary>
        bool is_FWasked = false;

        /// <summary>
        /// Raised by RaiseBatteryEvent with EventArgs.Empty at the end of every
        /// GetBatteryandFWVersion call; a null handler list is skipped by the null-conditional
        /// invoke.
        /// </summary>
        public event EventHandler Handler_Battery;
        public void RaiseBatteryEvent()
        {
            EventArgs e = EventArgs.Empty;
            Handler_Battery?.Invoke(this, e);
        }
        /// <summary>
        /// Command 0x05 with 0xFF at byte 6 reads the active profile. Reply byte 6 of 1–3 is
        /// accepted; after five failed attempts profile 1 is assumed. The wire value is turned into
        /// the 0-based Profile, so reply 3 sets Profile to 2 and the fallback sets 0.
        /// </summary>
        public void GetProfile()//讀取刪圈模式Profile
        {
            byte[] GetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            byte P = 0xFF;
            int attempts = 5;
            bool valid = false;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(GetData, 0, GetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    GetData[0] = 0x2b;
                    GetData[1] = 0xAA;
                    GetData[2] = 0x55;
                    GetData[3] = 0xCC;
                    GetData[4] = 0x33;
                    GetData[5] = 0x05;
                    GetData[6] = 0xFF;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x05;

                    HID_Basic.SetFeature(device, GetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);

                    Thread.Sleep(10 + rnd.Next(0,40));
                    P = rdata[6];
                    if (P >= 0x01 && P <= 0x03)
                    {
                        valid = true;
                        break;
                    }
                }
                catch (Exception)
                {
                    // An exception resets the candidate to 0xFF so a partly read reply cannot pass
                    // the range check on a later pass.
                    P = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0,30));
            }

            if (!valid)
            {
                // fallback to profile 1 if unable
                P = 0x01;
            }
            Profile = (byte)(Convert.ToInt32(P) - 1);
        }

        /// <summary>
        /// Sends profile + 1 at byte 6 of command 0x05 and stops once reply byte 6 echoes that
        /// number; after three attempts it returns without error. Profile itself is not changed by
        /// this method.
        /// </summary>
        public void SetProfile(byte profile)//設定刪圈模式Profile
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x05;
                    SetData[6] = (byte)(Convert.ToInt32(profile) + 1);

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x05;
                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    if (rdata[6] == (byte)(Convert.ToInt32(profile) + 1))
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }
        }

        /// <summary>
        /// Reset相關
        /// </summary>
        #region Reset相關
        public void Reset(bool IsDongle = false)
        {
            // Sends command 0x04 up to three times. Whatever the device answers, all three
            // MouseData entries are then replaced with the defaults below and marked Data_Init.
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x04;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x04;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    // The reply is accepted when its first six bytes match the request header; no
                    // payload byte is checked.
                    if (rdata[0] == 0x2b && rdata[1] == 0xAA && rdata[2] == 0x55 && rdata[3] == 0xCC && rdata[4] == 0x33 && rdata[5] == 0x04)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }

            MouseData[0] = new GM51W_Strust();
            MouseData[1] = new GM51W_Strust();
            MouseData[2] = new GM51W_Strust();

            for (int i = 0; i < 3; i++)
            {
                MouseData[i].Data_Init = true;

                // Defaults shared by every profile: DPI level 3 of five steps 400, 800, 1600, 3200
                // and 6400, with each _temp field assigned the same value in the same chained
                // statement.
                MouseData[i].DPILevel_cur = MouseData[i].DPILevel = MouseData[i].DPILevel_temp = 0x03;
                MouseData[i].DPIData_Int[0] = MouseData[i].DPIData_Int_temp[0] = 400;
                MouseData[i].DPIData_Int[1] = MouseData[i].DPIData_Int_temp[1] = 800;
                MouseData[i].DPIData_Int[2] = MouseData[i].DPIData_Int_temp[2] = 1600;
                MouseData[i].DPIData_Int[3] = MouseData[i].DPIData_Int_temp[3] = 3200;
                MouseData[i].DPIData_Int[4] = MouseData[i].DPIData_Int_temp[4] = 6400;
                // Remaining defaults, matching the fallbacks of the Get methods: AngleSnap 0, Lift
                // 1, MotionSync 1, PollingRate 3, LED-off 2, deep sleep 0x0A (10) and debounce
                // 0x0A (10).
                MouseData[i].AngleSnap = MouseData[i].AngleSnap_temp = 0x00;
                MouseData[i].Lift = MouseData[i].Lift_temp = 0x01;
                MouseData[i].MotionSync = MouseData[i].MotionSync_Temp = 0x01;
                MouseData[i].PollingRate = MouseData[i].PollingRate_Temp = 0x03;
                MouseData[i].LEDOffTime = MouseData[i].LEDOffTime_Temp = 0x02;
                MouseData[i].DeepSleepTime = MouseData[i].DeepSleepTime_Temp = 0x0A;
                MouseData[i].DebouncingTime = MouseData[i].DebouncingTime_Temp = 0x0A;

                // Button defaults are each button's own identifier, the same values GetButtonData
                // stores for a reply in mode 0; slot 6 holds 0xD7, skipping 0xD6.
                MouseData[i].ButtonData[0] = MouseData[i].ButtonData_Temp[0] = 0xD0;
                MouseData[i].ButtonData[1] = MouseData[i].ButtonData_Temp[1] = 0xD1;
                MouseData[i].ButtonData[2] = MouseData[i].ButtonData_Temp[2] = 0xD2;
                MouseData[i].ButtonData[3] = MouseData[i].ButtonData_Temp[3] = 0xD3;
                MouseData[i].ButtonData[4] = MouseData[i].ButtonData_Temp[4] = 0xD4;
                MouseData[i].ButtonData[5] = MouseData[i].ButtonData_Temp[5] = 0xD5;
                MouseData[i].ButtonData[6] = MouseData[i].ButtonData_Temp[6] = 0xD7;
                MouseData[i].ButtonData[7] = MouseData[i].ButtonData_Temp[7] = 0xD8;
            }
        }
        #endregion


        #region Get Button Data & Profile/DPI/Polling
        /// <summary>
        /// Command 0x07 read for the active profile. The reply holds three-byte records (button id,
        /// mode, value) at offsets 7, 10, 13, 16, 19, 22, 25, 28 and 31. The record at 25 (id 0xD6)
        /// is only used to validate the reply; the other eight fill ButtonData_Temp slots 0–7.
        /// Values decoded by any attempt remain in ButtonData_Temp, even if no attempt passes
        /// validation.
        /// </summary>
        public void GetButtonData()//取得鍵值
        {
            // Always return a fully-populated ButtonData array.
            for (int kk = 0; kk < 8; kk++)
            {
                // Every slot starts at 0xFF, so a slot whose record never arrives with a known
                // mode stays 0xFF in both arrays.
                MouseData[Profile].ButtonData[kk] = MouseData[Profile].ButtonData_Temp[kk] = 0xFF;
            }

            byte[] GetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            // Up to ten attempts, more than most commands here, each with a 120–149 ms wait before
            // the read.
            int attempts = 10;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(GetData, 0, GetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    GetData[0] = 0x2b;
                    GetData[1] = 0xAA;
                    GetData[2] = 0x55;
                    GetData[3] = 0xCC;
                    GetData[4] = 0x33;
                    GetData[5] = 0x07;
                    GetData[6] = 0xFF;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x07;
                    rdata[6] = 0xFF;

                    HID_Basic.SetFeature(device, GetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20, 50));
                    HID_Basic.GetFeature(device, rdata, MaxLength);

                    Thread.Sleep(10 + rnd.Next(0, 40));
                    // Left
                    if (rdata[7] == 0xD0)
                    {
                        // Mode 0x00 stores the button's own id and modes 0x01 and 0x02 store the
                        // value byte; for example the record 0xD0, 0x01, 0x3C puts 0x3C in slot 0,
                        // while an unknown mode leaves the slot unchanged.
                        if (rdata[8] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[0] = 0xD0;
                        }
                        else if (rdata[8] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[0] = rdata[9];
                        }
                        else if (rdata[8] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[0] = rdata[9];
                        }
                    }

                    // Right
                    if (rdata[10] == 0xD1)
                    {
                        if (rdata[11] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[1] = 0xD1;
                        }
                        else if (rdata[11] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[1] = rdata[12];
                        }
                        else if (rdata[11] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[1] = rdata[12];
                        }
                    }

                    // Wheel/Middle
                    if (rdata[13] == 0xD2)
                    {
                        if (rdata[14] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[2] = 0xD2;
                        }
                        else if (rdata[14] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[2] = rdata[15];
                        }
                        else if (rdata[14] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[2] = rdata[15];
                        }
                    }
                    // X1
                    if (rdata[16] == 0xD3)
                    {
                        if (rdata[17] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[3] = 0xD3;
                        }
                        else if (rdata[17] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[3] = rdata[18];
                        }
                        else if (rdata[17] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[3] = rdata[18];
                        }
                    }

                    // X2
                    if (rdata[19] == 0xD4)
                    {
                        if (rdata[20] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[4] = 0xD4;
                        }
                        else if (rdata[20] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[4] = rdata[21];
                        }
                        else if (rdata[20] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[4] = rdata[21];
                        }
                    }

                    if (rdata[22] == 0xD5)
                    {
                        if (rdata[23] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[5] = 0xD5;
                        }
                        else if (rdata[23] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[5] = rdata[24];
                        }
                        else if (rdata[23] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[5] = rdata[24];
                        }
                    }

                    if (rdata[28] == 0xD7)
                    {
                        if (rdata[29] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[6] = 0xD7;
                        }
                        else if (rdata[29] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[6] = rdata[30];
                        }
                        else if (rdata[29] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[6] = rdata[30];
                        }
                    }

                    if (rdata[31] == 0xD8)
                    {
                        if (rdata[32] == 0x00)
                        {
                            MouseData[Profile].ButtonData_Temp[7] = 0xD8;
                        }
                        else if (rdata[32] == 0x01)
                        {
                            MouseData[Profile].ButtonData_Temp[7] = rdata[33];
                        }
                        else if (rdata[32] == 0x02)
                        {
                            MouseData[Profile].ButtonData_Temp[7] = rdata[33];
                        }
                    }

                    // A reply is accepted only when all nine record ids, including 0xD6 at offset
                    // 25, sit at their expected offsets.
                    if (rdata[7] == 0xD0 &&
                        rdata[10] == 0xD1 &&
                        rdata[13] == 0xD2 &&
                        rdata[16] == 0xD3 &&
                        rdata[19] == 0xD4 &&
                        rdata[22] == 0xD5 &&
                        rdata[28] == 0xD7 &&
                        rdata[31] == 0xD8 &&
                        rdata[25] == 0xD6)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0, 50));
            }

            // ButtonData is copied from ButtonData_Temp only after the loop, so the two arrays
            // hold the same values when the method returns.
            for (int jj = 0; jj < 8; jj++)
            {
                MouseData[Profile].ButtonData[jj] =    MouseData[Profile].ButtonData_Temp[jj];                                                       
            }
        }

        public void SetButton(byte Source, byte Target)//設定按鍵
        {
            // Defensive: never persist invalid 0xFF targets for button mapping.
            if (Target == 0xFF) Target = 0x00;

            // Command 0x07 write: byte 6 is the 1-based profile, byte 7 the source button id and
            // byte 8 the target code. The reply must echo source and target at bytes 7 and 8,
            // compared against the Target value after the 0xFF replacement; after three misses the
            // method returns without error.
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x07;
                    SetData[6] = (byte)(Profile + 1);
                    SetData[7] = Source;
                    SetData[8] = Target;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x07;
                    rdata[6] = 0x01;
                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);

                    Thread.Sleep(10 + rnd.Next(0,40));
                    if (rdata[7] == Source && rdata[8] == Target)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,30));
            }
        }



        // Reconstruct the on-wire 184-byte macro payload from four firmware-read 61-byte packets.
        // This avoids relying on MacroData_* caches (which may not update if UI handlers are skipped).
        public static void FillMacroStepsFromPackets(byte[] pkt0, byte[] pkt1, byte[] pkt2, byte[] pkt3)
        {
            // The four replies each carry 54 data bytes after the seven-byte frame; 54 × 3 + 22 =
            // 184, so only 22 bytes of the last packet are used. Each step is three bytes: key
            // code, then a big-endian 15-bit delay whose top bit marks a release.
            byte[] payload = new byte[184];
            // Extract per-packet payloads (skip 7-byte HID frame header per packet)
            Buffer.BlockCopy(pkt0, 7, payload, 0, 54);
            Buffer.BlockCopy(pkt1, 7, payload, 54, 54);
            Buffer.BlockCopy(pkt2, 7, payload, 108, 54);
            Buffer.BlockCopy(pkt3, 7, payload, 162, 22);

            // Byte 3: total step count; step data begins at offset 4.
            byte totalSteps = payload[3];
            // Counts above 60 are capped, and 4 + 60 × 3 = 184 keeps every step inside the
            // payload.
            int count = Math.Min((int)totalSteps, 60);

            // Detect empty macro: all keys are 0x00/0xFF, or all delays are 0x7FFF.
            bool isEmptyMacro = false;
            if (count == 0)
            {
                isEmptyMacro = true;
            }
            else
            {
                bool allKeyEmpty = true;
                bool allDelayEmpty = true;
                // The delay scan starts at step 1, so step 0's delay never affects the result, and
                // the delay rule only decides emptiness when there are at least two steps.
                for (int ii = 0; ii < count; ii++)
                {
                    int off = 4 + (ii * 3);
                    if (off >= payload.Length) break;
                    byte kk = payload[off];
                    if (kk != 0x00 && kk != 0xFF) allKeyEmpty = false;
                    if (ii > 0 && off + 2 < payload.Length)
                    {
                        byte hi = payload[off + 1];
                        byte lo = payload[off + 2];
                        // Masking with 0x7F drops the press/release bit, so 0xFF 0xFF and 0x7F
                        // 0xFF both count as the 0x7FFF empty delay.
                        ushort dTmp = (ushort)(((hi & 0x7F) << 8) | lo);
                        if (dTmp != 0x7FFF) allDelayEmpty = false;
                    }
                }
                if (allKeyEmpty) isEmptyMacro = true;
                else if (count > 1 && allDelayEmpty) isEmptyMacro = true;
                else if (count == 1)
                {
                    int off0 = 4;
                    if (off0 < payload.Length)
                    {
                        byte k0 = payload[off0];
                        if (k0 == 0x00 || k0 == 0xFF) isEmptyMacro = true;
                    }
                }
            }

            // The shared HookHandle lists are cleared and refilled synchronously on the
            // application dispatcher, so they are emptied even when the macro is judged empty;
            // when called from the UI thread, Invoke runs the lambda inline.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                if (isEmptyMacro)
                {
                    return;
                }

                int delayMs = 2;
                for (int ii = 0; ii < count; ii++)
                {
                    // Offset: 4 (2-byte header + 1-byte count + 1-byte unknown) + ii * 3
                    int offset = 4 + (ii * 3);

                    byte key = payload[offset];
                    byte hi = payload[offset + 1];
                    byte lo = payload[offset + 2];

                    // Worked decode: hi 0x80, lo 0x1E is a release with units 30; hi 0x01, lo 0x2C
                    // is a press with units 300.
                    bool isDown = (hi & 0x80) == 0;
                    ushort units = (ushort)(((hi & 0x7F) << 8) | lo);
                    string stepText = isDown
                        ? (System.Windows.Application.Current.Resources["T_String_Press"] as string ?? "Press") + " "
                        : (System.Windows.Application.Current.Resources["T_String_Release"] as string ?? "Release") + " ";

                    string keyName;
                    // Codes 0xD0–0xD4 are named from localized resources with English fallbacks;
                    // every other code is named through Scan2Hid on the main window.
                    switch (key)
                    {
                        // --- Mouse Buttons ---
                        case 0xD0: keyName = System.Windows.Application.Current.Resources["T_String_ButtonL"]   as string ?? "Button L";  break;
                        case 0xD1: keyName = System.Windows.Application.Current.Resources["T_String_ButtonR"]   as string ?? "Button R";  break;
                        case 0xD2: keyName = System.Windows.Application.Current.Resources["T_String_ButtonM"]   as string ?? "Button M";  break;
                        case 0xD3: keyName = System.Windows.Application.Current.Resources["T_String_ButtonX1"]  as string ?? "Button X1"; break;
                        case 0xD4: keyName = System.Windows.Application.Current.Resources["T_String_ButtonX2"]  as string ?? "Button X2"; break;
                        default:   keyName = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(key);                              break;
                    }

                    // Steps are numbered from 1, and MouseHIDCode keeps the raw key byte so the
                    // step can be re-encoded later.
                    HookHandle.MacroOneStep gg = new HookHandle.MacroOneStep
                    {
                        index = ii + 1,
                        MouseHIDCode = key,
                        _delaytime = delayMs,
                        instruction = stepText + keyName
                    };
                    HookHandle.Mouse_MacroAllStepList.Add(gg);

                    // 直接推入 myStringLists，讓 UI 一打開就有字串可用
                    HookHandle.Mouse_myStringLists.Add(gg.index.ToString());
                    // Four strings per step in a fixed order: index, instruction text, delay and
                    // key code in decimal, so step n occupies entries 4(n − 1) through 4(n − 1) +
                    // 3.
                    HookHandle.Mouse_myStringLists.Add(gg.instruction);
                    HookHandle.Mouse_myStringLists.Add(gg._delaytime.ToString());
                    HookHandle.Mouse_myStringLists.Add(gg.MouseHIDCode.ToString());

                    // Reconstruct delay for next step (first row keeps default 2ms)
                    delayMs = units;
                    // A step's own delay field is shown on the following step: steps with units
                    // 10, 20 and 5 display 2, 10 and 20, with the first row keeping 2 and the last
                    // step's 5 not shown. Any decoded value below 2 is raised to 2.
                    delayMs = Math.Max(0x02, delayMs);
                }

                // Every displayed delay already meets the floor of 2, so this check on the last
                // row keeps the same minimum.
                if (HookHandle.Mouse_MacroAllStepList.Count > 0)
                {
                    var lastStep = HookHandle.Mouse_MacroAllStepList[HookHandle.Mouse_MacroAllStepList.Count - 1];
                    if (lastStep._delaytime < 0x02)
                    {
                        lastStep._delaytime = 0x02;
                    }
                }
            });
        }
        /// <summary>
        /// Shared random source for the jittered waits between every request and reply in this
        /// class.
        /// </summary>
        private static readonly Random rnd = new Random();
        /// <summary>
        /// Frame start for macro packets: the five-byte prefix used by every request plus command
        /// 0x06; GetMacro builds the same bytes by hand.
        /// </summary>
        private static readonly byte[] MacroHeader = new byte[6] { 0x2B, 0xAA, 0x55, 0xCC, 0x33, 0x06 };//set macro initial command
        /// <summary>
        /// Command 0x08 binds MacroIndex to a button of the active profile, sending the slot at
        /// byte 6, profile + 1 at byte 7 and the button id at byte 8, and retrying up to three
        /// times until all three are echoed. MacroIndex must be set before the call.
        /// </summary>
        public void SetMacroIndex(byte Button)//設定巨集index
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x08;
                    SetData[6] = MacroIndex;
                    SetData[7] = (byte)(Profile + 1);
                    SetData[8] = Button;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x08;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);

                    Thread.Sleep(10 + rnd.Next(0,40));
                    if (rdata[6] == MacroIndex && rdata[7] == (byte)(Profile + 1) && rdata[8] == Button)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }
        }

        /// <summary>
        /// Writes a 184-byte macro payload as four command 0x06 packets numbered 0–3 at byte 6;
        /// packets 0–2 carry 54 bytes and packet 3 the remaining 22 (184 − 162). Each packet gets
        /// up to three tries and counts as acknowledged when reply byte 6 equals its number. A
        /// packet that never matches throws InvalidOperationException and later packets are not
        /// sent; exceptions from HID_Basic are not caught here.
        /// </summary>
        public void SetMacroData(byte[] payload184)//設定巨集數據 (payload184 = 4 packets of up to 54 bytes)
        {
            if (payload184 == null)
                throw new ArgumentNullException(nameof(payload184));
            if (payload184.Length != 184)
                throw new ArgumentException("Macro payload must be exactly 184 bytes.", nameof(payload184));

            byte[] rdata = new byte[MaxLength];
            const int chunkSize = 54;
            for (int pkt = 0; pkt < 4; pkt++)
            {
                bool ok = false;
                for (int attempt = 0; attempt < 3 && !ok; attempt++)
                {
                    byte[] out_data = new byte[MaxLength];
                    Buffer.BlockCopy(MacroHeader, 0, out_data, 0, 6);
                    out_data[6] = (byte)pkt;

                    int offset = pkt * chunkSize;
                    int remaining = payload184.Length - offset;
                    int copyLen = Math.Min(chunkSize, remaining);
                    if (copyLen > 0)
                        Buffer.BlockCopy(payload184, offset, out_data, 7, copyLen);

                    HID_Basic.SetFeature(device, out_data, MaxLength);
                    // Only 10 ms between write and read here, and 5 ms between retries, far
                    // shorter than the other commands' waits.
                    Thread.Sleep(10);

                    Array.Clear(rdata, 0, rdata.Length);
                    Buffer.BlockCopy(MacroHeader, 0, rdata, 0, 6);
                    rdata[6] = (byte)pkt;
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    // Only the echoed packet number is compared; the payload bytes of the reply
                    // are not checked.
                    if (rdata[6] == pkt)
                    {
                        ok = true;
                        break;
                    }

                    Thread.Sleep(5);
                }

                if (!ok)
                    throw new InvalidOperationException($"SetMacroData failed at packet {pkt} after {3} retries.");
            }
        }

        /// <summary>
        /// Reads the macro in slot MacroIndex as four command 0x06 requests and parses them. A
        /// round counts as good when all four replies start with 0x2B 0xAA, and up to three rounds
        /// run. FillMacroStepsFromPackets runs after the loop whether or not a round passed, so it
        /// parses what the last round left in the four buffers.
        /// </summary>
        public void GetMacro()//讀取巨集
        {
            byte[] SetData = new byte[MaxLength];
            byte[] SetData1 = new byte[MaxLength];
            byte[] SetData2 = new byte[MaxLength];
            byte[] SetData3 = new byte[MaxLength];
            byte[] rdata1 = new byte[MaxLength];
            byte[] rdata2 = new byte[MaxLength];
            byte[] rdata3 = new byte[MaxLength];
            byte[] rdata4 = new byte[MaxLength];
            bool macroReadOk = false;

            for (int retry = 0; retry < 3 && !macroReadOk; retry++)
            {
            try
            {
                Array.Clear(SetData, 0, SetData.Length);
                Array.Clear(SetData1, 0, SetData1.Length);
                Array.Clear(SetData2, 0, SetData2.Length);
                Array.Clear(SetData3, 0, SetData3.Length);
                Array.Clear(rdata1, 0, rdata1.Length);
                Array.Clear(rdata2, 0, rdata2.Length);
                Array.Clear(rdata3, 0, rdata3.Length);
                Array.Clear(rdata4, 0, rdata4.Length);

                SetData[0] = SetData1[0] = SetData2[0] = SetData3[0] = 0x2b;
                SetData[1] = SetData1[1] = SetData2[1] = SetData3[1] = 0xAA;
                SetData[2] = SetData1[2] = SetData2[2] = SetData3[2] = 0x55;
                SetData[3] = SetData1[3] = SetData2[3] = SetData3[3] = 0xCC;
                SetData[4] = SetData1[4] = SetData2[4] = SetData3[4] = 0x33;
                SetData[5] = SetData1[5] = SetData2[5] = SetData3[5] = 0x06;
                SetData[6] = SetData1[6] = SetData2[6] = SetData3[6] = 0xFF;
                SetData[7] = SetData1[7] = SetData2[7] = SetData3[7] = MacroIndex;
                // The four requests differ only at byte 8, which selects packet 0–3; the replies
                // land in rdata1–rdata4 in that order, the order FillMacroStepsFromPackets
                // stitches them in.
                SetData[8] = 0x00;
                SetData1[8] = 0x01;
                SetData2[8] = 0x02;
                SetData3[8] = 0x03;

                rdata1[0] = rdata2[0] = rdata3[0] = rdata4[0] = 0x2b;
                rdata1[1] = rdata2[1] = rdata3[1] = rdata4[1] = 0xAA;
                rdata1[2] = rdata2[2] = rdata3[2] = rdata4[2] = 0x55;
                rdata1[3] = rdata2[3] = rdata3[3] = rdata4[3] = 0xCC;
                rdata1[4] = rdata2[4] = rdata3[4] = rdata4[4] = 0x33;
                rdata1[5] = rdata2[5] = rdata3[5] = rdata4[5] = 0x06;
                rdata1[6] = rdata2[6] = rdata3[6] = rdata4[6] = 0xFF;
                rdata1[7] = rdata2[7] = rdata3[7] = rdata4[7] = MacroIndex;
                rdata1[8] = 0x00;
                rdata2[8] = 0x01;
                rdata3[8] = 0x02;
                rdata4[8] = 0x03;
                // The four exchanges run strictly in sequence, each read following its own write
                // after a 120–159 ms wait, so one round takes roughly half a second.
                HID_Basic.SetFeature(device, SetData, MaxLength);
                Thread.Sleep(100 + rnd.Next(20,60));
                HID_Basic.GetFeature(device, rdata1, MaxLength);
                HID_Basic.SetFeature(device, SetData1, MaxLength);
                Thread.Sleep(100 + rnd.Next(20,60));
                HID_Basic.GetFeature(device, rdata2, MaxLength);
                HID_Basic.SetFeature(device, SetData2, MaxLength);
                Thread.Sleep(100 + rnd.Next(20,60));
                HID_Basic.GetFeature(device, rdata3, MaxLength);
                HID_Basic.SetFeature(device, SetData3, MaxLength);
                Thread.Sleep(100 + rnd.Next(20,60));
                HID_Basic.GetFeature(device, rdata4, MaxLength);

                if (rdata1[0] == 0x2b && rdata1[1] == 0xAA &&
                    rdata2[0] == 0x2b && rdata2[1] == 0xAA &&
                    rdata3[0] == 0x2b && rdata3[1] == 0xAA &&
                    rdata4[0] == 0x2b && rdata4[1] == 0xAA)
                {
                    macroReadOk = true;
                }
            }
            catch (Exception)
            {

            }
            // The pause is skipped after the third round, since no further round follows.
            if (!macroReadOk && retry < 2)
                Thread.Sleep(50 + rnd.Next(0, 50));
            }

            // Use raw packet data (valid regardless of UI handler state)
            // instead of MacroData_* caches which may be stale.
            FillMacroStepsFromPackets(rdata1, rdata2, rdata3, rdata4);
        }

        /// <summary>
        /// Command 0x01 with 0xFE at byte 6 and the level at byte 7. Reply byte 7 is not compared
        /// with Level: any value 1–5 ends the loop and is stored. After three failed attempts level
        /// 3 is assumed. Only DPILevel_cur is written, not DPILevel or DPILevel_temp.
        /// </summary>
        public void SetDPILevel(byte Level)//設定DPI等級
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            byte D = 0xFF;
            int attempts = 3;
            bool valid = false;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x01;
                    SetData[6] = 0xFE;//預設都是N-Key模式
                    SetData[7] = Level;

                    Array.Clear(rdata, 0, rdata.Length);
                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x01;
                    rdata[6] = 0xFE;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    D = rdata[7];
                    if (D >= 0x01 && D <= 0x05)
                    {
                        valid = true;
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }

            if (!valid)
            {
                D = 0x03; // default to level 3 if no valid reply
            }
            MouseData[Profile].DPILevel_cur = D;
        }


        /// <summary>
        /// Sends the five DPI steps of the active profile in one command 0x01 packet, each encoded
        /// as DPI / 50 − 1 and split into low then high byte at offsets 10/11, 15/16, 20/21, 25/26
        /// and 30/31; the bytes around them are fixed. An attempt succeeds when the reply repeats
        /// the header and bytes 7–31 exactly.
        /// </summary>
        public void SetDPIValue()//設置DPI數值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x01;
                    SetData[6] = 0;
                    SetData[7] = 0;
                    SetData[8] = 0;
                    SetData[9] = 255;
                    // Worked case: 1600 gives 1600 / 50 − 1 = 31, sent as 31, 0; 26000 gives 519,
                    // sent as 7, 2. Integer division drops remainders, so 1620 is sent like 1600.
                    // A DPI below 50 gives −1, and Convert.ToByte throws OverflowException, which
                    // the empty catch swallows, so that attempt sends nothing.
                    SetData[10] = Convert.ToByte((MouseData[Profile].DPIData_Int[0] / 50 - 1) % 256);
                    SetData[11] = Convert.ToByte((MouseData[Profile].DPIData_Int[0] / 50 - 1) / 256);
                    SetData[12] = 255;
                    SetData[13] = 0;
                    SetData[14] = 255;
                    SetData[15] = Convert.ToByte((MouseData[Profile].DPIData_Int[1] / 50 - 1) % 256);
                    SetData[16] = Convert.ToByte((MouseData[Profile].DPIData_Int[1] / 50 - 1) / 256);
                    SetData[17] = 255;
                    SetData[18] = 0;
                    SetData[19] = 0;
                    SetData[20] = Convert.ToByte((MouseData[Profile].DPIData_Int[2] / 50 - 1) % 256);
                    SetData[21] = Convert.ToByte((MouseData[Profile].DPIData_Int[2] / 50 - 1) / 256);
                    SetData[22] = 255;
                    SetData[23] = 255;
                    SetData[24] = 0;
                    SetData[25] = Convert.ToByte((MouseData[Profile].DPIData_Int[3] / 50 - 1) % 256);
                    SetData[26] = Convert.ToByte((MouseData[Profile].DPIData_Int[3] / 50 - 1) / 256);
                    SetData[27] = 0;
                    SetData[28] = 255;
                    SetData[29] = 0;
                    SetData[30] = Convert.ToByte((MouseData[Profile].DPIData_Int[4] / 50 - 1) % 256);
                    SetData[31] = Convert.ToByte((MouseData[Profile].DPIData_Int[4] / 50 - 1) / 256);

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x01;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    bool headerOk = (rdata[0] == 0x2b && rdata[1] == 0xAA && rdata[2] == 0x55 && rdata[3] == 0xCC && rdata[4] == 0x33 && rdata[5] == 0x01);

                    bool payloadOk = true;
                    // Bytes 7–31 include the fixed filler bytes as well as the ten DPI bytes, so
                    // the whole block must come back unchanged.
                    for (int i = 7; i <= 31; i++)
                    {
                        if (rdata[i] != SetData[i]) { payloadOk = false; break; }
                    }
                    if (headerOk && payloadOk) break;
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }

        }

        /// <summary>
        /// Command 0x01 with 0xFF at byte 6 reads the current level from reply byte 6, which must
        /// be 1–5, and the five steps. A reply is accepted only if every step's byte pair is
        /// non-zero. After five misses the active profile gets level 3 and the 400–6400 defaults,
        /// the same values Reset uses.
        /// </summary>
        public void GetDPIValue()//取得DPI數值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            byte D = 0xFF;
            int attempts = 5;
            bool valid = false;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x01;
                    SetData[6] = 0xFF;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x01;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    D = rdata[6];
                    if (rdata[5] == 0x01 && D >= 0x01 && D <= 0x05)
                    {
                        // A pair of 0, 0 fails this test even though it would decode to (0 + 1) ×
                        // 50 = 50 DPI.
                        bool hasAll = (rdata[10] != 0x00 || rdata[11] != 0x00) &&
                                      (rdata[15] != 0x00 || rdata[16] != 0x00) &&
                                      (rdata[20] != 0x00 || rdata[21] != 0x00) &&
                                      (rdata[25] != 0x00 || rdata[26] != 0x00) &&
                                      (rdata[30] != 0x00 || rdata[31] != 0x00);
                        if (hasAll)
                        {
                            valid = true;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    D = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0,30));
            }

            if (!valid)
            {
                MouseData[Profile].DPILevel_cur = 0x03;
                MouseData[Profile].DPIData_Int[0] = 400;
                MouseData[Profile].DPIData_Int[1] = 800;
                MouseData[Profile].DPIData_Int[2] = 1600;
                MouseData[Profile].DPIData_Int[3] = 3200;
                MouseData[Profile].DPIData_Int[4] = 6400;
                return;
            }

            MouseData[Profile].DPILevel_cur = rdata[6];
            // Inverse of SetDPIValue's encoding: (high × 256 + low + 1) × 50. Low 7 and high 2
            // give (2 × 256 + 7 + 1) × 50 = 26000; low 31 and high 0 give 1600. Only DPIData_Int
            // is written, not DPIData_Int_temp.
            MouseData[Profile].DPIData_Int[0] = (rdata[11] * 256 + rdata[10] + 1) * 50;
            MouseData[Profile].DPIData_Int[1] = (rdata[16] * 256 + rdata[15] + 1) * 50;
            MouseData[Profile].DPIData_Int[2] = (rdata[21] * 256 + rdata[20] + 1) * 50;
            MouseData[Profile].DPIData_Int[3] = (rdata[26] * 256 + rdata[25] + 1) * 50;
            MouseData[Profile].DPIData_Int[4] = (rdata[31] * 256 + rdata[30] + 1) * 50;

        }

        /// <summary>
        /// Command 0x0C read with 0xFF at bytes 6 and 7. Reply byte 6 of 1 or 2 is accepted;
        /// anything else after three tries becomes 1, written to both Lift and Lift_temp of the
        /// active profile.
        /// </summary>
        public void GetLift()//取得LOD數值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            byte L = 0xFF;
            int attempts = 3;

            while (attempts-- > 0)
            {


                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x0C;
                    SetData[6] = 0xFF;
                    SetData[7] = 0xFF;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x0C;
                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    L = rdata[6];
                    if (L == 0x01 || L == 0x02)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    L = 0xFF; 
                }
                Thread.Sleep(50 + rnd.Next(0,30));

            }
            if(L < 0x01 || L > 0x02)
            {
                L = 0x01;
            }
            MouseData[Profile].Lift = MouseData[Profile].Lift_temp = L;
        }

        /// <summary>
        /// Command 0x0C write of Input at byte 6, retried up to three times until reply byte 6
        /// echoes it; the cached Lift values are not changed here.
        /// </summary>
        public void SetLift(byte Input)//設置LOD數值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x0C;
                    SetData[6] = Input;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x0C;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    if (rdata[6] == Input)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Command 0x02 read; reply byte 6 of 0–6 is accepted, and anything else after three tries
        /// becomes 3. The result goes into both PollingRate and PollingRate_Temp of the active
        /// profile, which SetPollingRate's dongle path reads back.
        /// </summary>
        public void GetPollingRate()//取得回報率數值
        {

            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            byte P = 0xFF;
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x02;
                    SetData[6] = 0xFF;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x02;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    P = rdata[6];
                    if (P >= 0x00 && P <= 0x06)
                    {
                        break;
                    }

                }
                catch (Exception)
                {
                    P = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0,30));
            }
            if (P > 0x06)
            {
                P = 0x03;
            }
            MouseData[Profile].PollingRate = MouseData[Profile].PollingRate_Temp = P;


        }

        /// <summary>
        /// Command 0x02 write of the rate at byte 6. For the dongle the reply is not read directly:
        /// GetBatteryandFWVersion(true), which also raises Handler_Battery, and GetPollingRate run
        /// again, and the loop ends when the freshly read rate equals the request. For the wired
        /// mouse reply byte 6 must echo the rate, and only PollingRate, not PollingRate_Temp, is
        /// updated.
        /// </summary>
        public void SetPollingRate(byte PollingRate)//設置回報率數值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x02;
                    SetData[6] = PollingRate;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x02;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                    {
                        GetBatteryandFWVersion(true);
                        GetPollingRate();
                        if (MouseData[Profile].PollingRate == PollingRate)
                        {
                            break;
                        }
                    }
                    else
                    {
                        HID_Basic.GetFeature(device, rdata, MaxLength);
                        Thread.Sleep(10 + rnd.Next(0,40));
                        if (rdata[6] == PollingRate)
                        {
                            MouseData[Profile].PollingRate = PollingRate;
                            break;
                        }
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }



        }

        /// <summary>
        /// Command 0x0E read; 0 or 1 in reply byte 6 is accepted, and anything else after three
        /// tries becomes 0, stored in both AngleSnap and AngleSnap_temp.
        /// </summary>
        public void GetAngleSnap()//取得角度貼合數值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            byte A = 0xFF;
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x0E;
                    SetData[6] = 0xFF;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x0E;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    A = rdata[6];
                    if (A <= 0x01)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    A = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0,30));
            }
            if (A > 0x01)
            {
                A = 0x00;
            }
            MouseData[Profile].AngleSnap = MouseData[Profile].AngleSnap_temp = A;

        }
        /// <summary>
        /// Command 0x0E write; the loop ends on an echoed byte 6 or after three tries, and the
        /// cached AngleSnap values are not touched.
        /// </summary>
        public void SetAngleSnap(byte Input)//設定角度貼合的數值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x0E;
                    SetData[6] = Input;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x0E;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    if (rdata[6] == Input)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Command 0x0F read; 0 or 1 is accepted, and anything else after three tries falls back to
        /// 1, the opposite default from GetAngleSnap's 0.
        /// </summary>
        public void GetMotionSync()//取得動作同步數值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            byte M = 0xFF;
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length); 
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x0F;
                    SetData[6] = 0xFF;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x0F;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    M = rdata[6];
                    if (M <= 0x01)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    M = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0,30));
            }
            if (M > 0x01)
            {
                M = 0x01;
            }
            MouseData[Profile].MotionSync = MouseData[Profile].MotionSync_Temp = M;
        }

        /// <summary>
        /// Command 0x0F write; ends on an echoed byte 6 or after three tries, without changing the
        /// cached MotionSync values.
        /// </summary>
        public void SetMotionSync(byte Input)//設置動作同步數值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {

                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length); 
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x0F;
                    SetData[6] = Input;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x0F;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    if (rdata[6] == Input)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }
        }


        /// <summary>
        /// Command 0x0B write with the LED-off value at byte 6 and the deep-sleep value at byte 7;
        /// both must be echoed. Values are sent as given, while GetLEDSleepMode accepts only 1–16
        /// and 1–48 when reading them back.
        /// </summary>
        public void SetLEDSleepMode(byte CurrentLEDOffTime, byte CurrentDeepSleepTime)//設置燈光休眠模式
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length);
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x0B;

                    SetData[6] = CurrentLEDOffTime;
                    SetData[7] = CurrentDeepSleepTime;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x0B;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);

                    Thread.Sleep(10 + rnd.Next(0,40));
                    if (rdata[6] == CurrentLEDOffTime && rdata[7] == CurrentDeepSleepTime)
                    {
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }
        }

        /// <summary>
        /// Up to ten command 0x0B reads, stopping at the first reply with byte 6 in 0x01–0x10
        /// (1–16) and byte 7 in 0x01–0x30 (1–48). If none qualifies, both fall back together to 2
        /// and 10, even when one of them was in range. LEDSleepMode is set to 1 on every call.
        /// </summary>
        public void GetLEDSleepMode()//取得燈光休眠模式
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            byte LOFT = 0xFF;
            byte DST = 0xFF;
            bool valid = false;

            for (int i = 1; i <= 10; i++)//取得資料，直到拿到正常資料才離開
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length); 
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x0B;
                    SetData[6] = 0xFF;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x0B;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);

                    Thread.Sleep(10 + rnd.Next(0,20));
                    LOFT = rdata[6];
                    DST = rdata[7];
                    if (LOFT >= 0x01 && LOFT <= 0x10 && DST >= 0x01 && DST <= 0x30)
                    {
                        valid = true;
                        break;
                    }

                }
                catch (Exception)
                {
                    LOFT = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }

            if (!valid)
            {
                LOFT = 0x02;
                DST = 0x0A;
            }

            MouseData[Profile].LEDSleepMode = MouseData[Profile].LEDSleepMode_Temp = 0x01;
            MouseData[Profile].LEDOffTime = MouseData[Profile].LEDOffTime_Temp = LOFT;
            MouseData[Profile].DeepSleepTime = MouseData[Profile].DeepSleepTime_Temp = DST;

        }

        /// <summary>
        /// Command 0x03 read; reply byte 6 up to 0x1E (30) is accepted, and anything larger after
        /// three tries becomes 0x0A (10), stored in both DebouncingTime fields.
        /// </summary>
        public void GetDebouncingTime()//取得抗彈跳值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];

            byte D = 0xFF;
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length); 
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x03;
                    SetData[6] = 0xFF;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x03;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    D = rdata[6];
                    if (D <= 0x1E)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    D = 0xFF;
                }
                Thread.Sleep(50 + rnd.Next(0,30));
            }
            if (D > 0x1E)
            {
                D = 0x0A;
            }
            MouseData[Profile].DebouncingTime = MouseData[Profile].DebouncingTime_Temp = D;
        }

        /// <summary>
        /// Command 0x03 write; on an echoed byte 6 only DebouncingTime is updated, not
        /// DebouncingTime_Temp.
        /// </summary>
        public void SetDebouncingTime(byte DebouncingTime)//設置抗彈跳值
        {
            byte[] SetData = new byte[MaxLength];
            byte[] rdata = new byte[MaxLength];
            int attempts = 3;
            while (attempts-- > 0)
            {
                try
                {
                    Array.Clear(SetData, 0, SetData.Length);
                    Array.Clear(rdata, 0, rdata.Length); 
                    SetData[0] = 0x2b;
                    SetData[1] = 0xAA;
                    SetData[2] = 0x55;
                    SetData[3] = 0xCC;
                    SetData[4] = 0x33;
                    SetData[5] = 0x03;
                    SetData[6] = DebouncingTime;

                    rdata[0] = 0x2b;
                    rdata[1] = 0xAA;
                    rdata[2] = 0x55;
                    rdata[3] = 0xCC;
                    rdata[4] = 0x33;
                    rdata[5] = 0x03;

                    HID_Basic.SetFeature(device, SetData, MaxLength);
                    Thread.Sleep(100 + rnd.Next(20,60));
                    HID_Basic.GetFeature(device, rdata, MaxLength);
                    Thread.Sleep(10 + rnd.Next(0,40));
                    if (rdata[6] == DebouncingTime)
                    {
                        MouseData[Profile].DebouncingTime = DebouncingTime;
                        break;
                    }
                }
                catch (Exception)
                {

                }
                Thread.Sleep(50 + rnd.Next(0,50));
            }
        }

        #endregion

        /// <summary>
        /// Byte-backed, so a member casts straight to a one-byte code such as SetButton's Target;
        /// the values 0xE8–0xEB lie outside the 0xD0–0xD8 button ids used above.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xE8,
            DPI_DEC = 0xE9,
            DPI_INC_Cycle = 0xEA,
            DPI_DEC_Cycle = 0xEB,
        }

        /// <summary>
        /// Byte-backed like DPIFunction; the codes 0xF0–0xF6 overlap neither the DPI codes nor the
        /// button ids.
        /// </summary>
        public enum MediaFunction : byte
        {
            PLAY_PAUSE = 0xF0,
            STOP = 0xF1,
            PRE_TRACK = 0xF2,
            NEXT_TRACK = 0xF3,
            MUTE = 0xF4,
            VOL_DEC = 0xF5,
            VOL_INC = 0xF6,
        }
    }
}
