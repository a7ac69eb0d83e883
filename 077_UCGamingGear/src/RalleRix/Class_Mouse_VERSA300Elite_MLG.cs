/*
 * Talks to a USB HID device over 65-byte output and input reports, in one of two connection modes
 * chosen by MainWindow.MouseType. Each command method clears SetFeatureData, puts a command group
 * in byte 1, a sub-command in byte 2 and arguments from byte 3 on, and sends it, usually through
 * WriteOutput. A background thread started by Init runs ReadInput, which reads every reply, stores
 * decoded values in MouseData, Profile, Battery_cur or Version, and raises the matching b* flag;
 * WaitRead polls that flag for about two seconds and then clears it. Save without a listener,
 * GetFWVersion, GetDPILevel, checkDeviceConnect and the dongle and power-saving methods instead
 * read replies themselves and resend until bytes 1 and 2 echo the request. Both paths share the
 * device handle and the two report buffers, so a direct read and the listener can take the same
 * reply.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using static UC_Gaming_Gear.MainWindow;

namespace RalleRix
{
    /// <summary>
    /// Every piece of protocol state is a public field, so callers read results straight from the
    /// fields after a command returns. The listener thread and the command callers share all of
    /// these fields, and no code in this class takes a lock.
    /// </summary>
    public class Class_Mouse_VERSA300Elite_MLG
    {
        // Devices
        public nint device = IntPtr.Zero;
        /// <summary>
        /// WriteOutput, Init and the direct-read methods open only the first pair and the WD pair,
        /// and CloseDevice accepts only these two. The _1 pairs below are used only by
        /// IsDeviceConnect.
        /// </summary>
        public ushort VID_VERSA300Elite = 0xDB0;
        public ushort PID_VERSA300Elite = 0xBB4B;
        public ushort VID_VERSA300Elite_1 = 0x1915;
        public ushort PID_VERSA300Elite_1 = 0x3006;
        public ushort VID_VERSA300EliteWD = 0xDB0;
        public ushort PID_VERSA300EliteWD = 0xE52E;
        public ushort VID_VERSA300EliteWD_1 = 0x1915;
        public ushort PID_VERSA300EliteWD_1 = 0x3004;

        // Device Version
        public string Version = "";

        // Data
        public byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Together with SetFeatureData above, this buffer carries every exchange. Byte 0 is left
        /// zero by each command builder in this class. ReadInput overwrites this buffer on each
        /// read, and the direct-read methods write into the same array, so its contents are those
        /// of whichever read finished last. Bytes 1 and 2 echo the command group and sub-command of
        /// the request, and the retry loops compare exactly these bytes.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        public byte[] GetFeedbackData = new byte[65];
        public bool IsCurrentDongle = false;
        public bool WritingCom = false;
        public Thread Thread_ReadInput;
        public bool Remotecontrol = false;
        /// <summary>
        /// Holds settings for three profiles and is indexed everywhere by Profile. Profile comes
        /// from byte 5 of a 0x52 0x00 reply, so a reported value of 3 or more would make each
        /// MouseData[Profile] access throw IndexOutOfRangeException. The entries stay null until
        /// Init's background task or Reset creates them.
        /// </summary>
        public GM51W_Strust[] MouseData = new GM51W_Strust[3];
        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();
        public string GM51WMacroKey = ""; // GM51W Macro按鍵
        public string GM51WMacroData = ""; // GM51W Macro
        /// <summary>
        /// This is a count of four-byte macro entries. GetMacro sets it from the entries it
        /// validates, and SetMacroData uses it to decide how many ten-entry packets to send.
        /// </summary>
        public byte GM51WMacroLength = 0;
        public byte MaxMacroNumber = 200; // 最大巨集數量

        // Function
        public bool bEn = false; // Enable Remote Control
        /// <summary>
        /// Every b* flag here, bEn above included, is a one-shot completion signal. ReadInput sets
        /// a flag when a reply with the matching bytes arrives, and WaitRead clears it after
        /// polling. A reply that arrives after a timeout therefore leaves its flag set, and the
        /// next wait on that flag returns at once.
        /// </summary>
        public bool bDis = false; // Disable Remote Control
        public bool bRe = false; // Restart device
        public bool bVer = false; // Get Version
        public bool bConnect = false;
        public bool bDongleConnect_W = false; // Set 2.4 GHz device is connected or not
        public bool bProfile_R = false; // Get profile
        public bool bProfile_W = false; // Set profile
        public bool bButton_R = false; // Get button data
        public bool bButton_W = false; // Set button data
        public bool bMacroIndex_R = false; // Get Macro Index
        public bool bMacroIndex_W = false; // Set Macro Index
        public bool bMacro_R = false; // Get macro
        public bool bMacro_W = false; // Set macro
        public bool bPollingRate_R = false; // Get polling rate
        public bool bPollingRate_W = false; // Set polling rate
        public bool bPollingRate_D_R = false; // Get Dongle polling rate
        public bool bPollingRate_D_W = false; // Set Dongle polling rate
        public bool bSensor_R = false; // Get sensor value
        public bool bSensor_W = false; // Set sensor value
        public bool bSave = false; // Save Data
        public bool bReset = false; // Reset device
        public bool bLEDSleepMode_R = false; // Get LED sleep mode
        public bool bLEDSleepMode_W = false; // Set LED sleep mode
        public bool bBattery_R = false; // Get battery level
        public bool bGearMode_R = false; // Get gear mode
        public bool bGearMode_W = false; // Set gear mode
        public bool bDebouncingTime_R = false; // Get debounce time
        public bool bDebouncingTime_W = false; // Set debounce time
        public bool bDPIValue_W = false; // Set DPI Value
        public bool bDPIValue_R = false; // Get DPI Value
        public bool bDPILevel_W = false; // Set DPI Level
        public bool bDPILevel_R = false; // Get DPI Level
        /// <summary>
        /// MacroDataToList fills this list with MacroData_1 to MacroData_30 in order, so
        /// MacroData[j] and MacroData_(j+1) refer to the same array. Each 40-byte array holds one
        /// macro packet of ten four-byte entries, the layout SetMacroData sends and GetMacro fills.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        /// <summary>
        /// The five temp lists are filled the same way by MacroDataToList, each from its own thirty
        /// 40-byte arrays.
        /// </summary>
        public List<byte[]> MacroData_temp1 = new();
        public List<byte[]> MacroData_temp2 = new();
        public List<byte[]> MacroData_temp3 = new();
        public List<byte[]> MacroData_temp4 = new();
        public List<byte[]> MacroData_temp5 = new();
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
        /// This is the current profile index, written by the 0x52 0x00 branch of ReadInput from
        /// byte 5. SetProfile polls this field until it equals the requested profile.
        /// </summary>
        public byte Profile = 0;
        public string MacroName = "";
        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;
        /// <summary>
        /// Starts at 255 before any reply has been parsed. The 0x52 0x97 path clamps it to at most
        /// 100. The 0x0F 0x20 path strips the charging bit and keeps the remaining value of 0 to
        /// 127.
        /// </summary>
        public byte Battery_cur = 255;
        public bool IsCharging = false;
        /// <summary>
        /// Raised from the listener thread, and from the caller's thread in GetBattery_Outside and
        /// RaiseBatteryEvent, always with EventArgs.Empty. Handlers read Battery_cur and IsCharging
        /// from the fields, and any handler that touches WPF controls must marshal to the
        /// dispatcher itself.
        /// </summary>
        public event EventHandler Handler_Battery;

        /// <summary>
        /// These hold bytes 5 to 8 of the last 0x0F 0x20 reply read in SetPowerSaving_In or
        /// SetPowerSaving_Out. Those methods echo the four bytes back in a 0x0F 0x29 command only
        /// when at least one of them is non-zero.
        /// </summary>
        private byte MAC_1 = 0;
        private byte MAC_2 = 0;
        private byte MAC_3 = 0;
        private byte MAC_4 = 0;
        public enum MediaFunction : byte
        {
            PLAY_PAUSE = 0xF0,
            STOP = 0xF1,
            PRE_TRACK = 0xF2,
            NEXT_TRACK = 0xF3,
            MUTE = 0xF4,
            VOL_DEC = 0xF5,
            VOL_INC = 0xF6
        }

        /// <summary>
        /// These four codes form the range 0xE8 to 0xEB that SetButton tests when it sets byte 6.
        /// Elsewhere in this class, 0xEA, 0xE8 and 0xE9 also serve as the button codes of slots 5,
        /// 6 and 7.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xE8,
            DPI_DEC = 0xE9,
            DPI_INC_Cycle = 0xEA,
            DPI_DEC_Cycle = 0xEB
        }

        public class ButtonDataEventArgs : EventArgs
        {
            public byte ButtonNum { get; set; }
        }

        /// <summary>
        /// Reopens the handle that matches MainWindow.MouseType, stores it in device and sends
        /// SetFeatureData as a 65-byte output report. Because the listener reads the device field
        /// on each pass, its next read also uses the new handle. If MouseType is neither listed
        /// member, or the open fails, nothing is written but the 10 ms pause still runs. This
        /// method never reads: replies arrive through ReadInput or through the caller's own read.
        /// </summary>
        private void WriteOutput()
        {
            WritingCom = true;
            // A packet whose bytes 1 and 2 are both zero is not sent, although WritingCom has
            // already been set. GetProfile and SetProfile pass this guard because they set byte 1
            // while byte 2 stays zero.
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0) return;

            EnumMouseType deviceType = DataCenter._MainWindow.MouseType;
            switch (deviceType)
            {
                case EnumMouseType.VERSA300Elite_MLG_Mouse:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
                case EnumMouseType.VERSA300Elite_MLG_Dongle:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
            }

            // The 10 ms pause spaces consecutive reports, and WaitRead-based callers begin polling
            // only after it.
            Thread.Sleep(10);
        }
        /// <summary>
        /// Runs as the listener loop on the thread that Init or SetDongleConnect starts. Each pass
        /// blocks in ReadDeviceInput on the current device field and then dispatches on byte 1 (the
        /// group) and byte 2 (the sub-command). It copies values into the shared fields and sets
        /// the flag that the waiting command method polls. Replies that match no case are ignored.
        /// The loop has no exit condition and ends only through an exception, which is logged once;
        /// after that no flag is set again, so every later WaitRead runs to its limit.
        /// </summary>
        public void ReadInput()
        {
            try
            {
                WritingCom = false;
                Array.Clear(GetFeatureData, 0, 65);
                EventArgs evt = EventArgs.Empty;
                while (true)
                {
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    // Byte 1 of each reply echoes the group of the request it answers, which lets
                    // this single loop serve every command method.
                    switch (GetFeatureData[1])
                    {
                        case 0x41: // Remote control
                            // Byte 2 values 0x80, 0x00 and 0x01 acknowledge EnableRemoteControl,
                            // DisableRemoteControl and the first step of Reset, in that order.
                            if (GetFeatureData[2] == 0x80)
                            {
                                bEn = true;
                            }
                            else if (GetFeatureData[2] == 0x00)
                            {
                                bDis = true;
                            }
                            else if (GetFeatureData[2] == 0x01)
                            {
                                bRe = true;
                            }
                            break;
                        case 0x12: // Firmware version
                            if (GetFeatureData[2] == 0x20)
                            {
                                // Builds a dotted string from single ASCII characters at bytes 11,
                                // 15, 17, 21 and 23. For example, if those bytes hold '1', '0',
                                // '2', '0' and '5', the result is "1.02.05". GetFWVersion uses the
                                // same expression twice, so any change to this layout must be made
                                // in all three places.
                                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
                                bVer = true;
                            }
                            break;
                        case 0x50: // 儲存、重置
                            if (GetFeatureData[2] == 0x55) // 儲存
                            {
                                // The 100 ms pause runs on the listener thread before the flag is
                                // set. During that pause both the waiting caller and every other
                                // reply are held back.
                                Thread.Sleep(100);
                                bSave = true;
                            }
                            else if (GetFeatureData[2] == 0x10) // 重置
                            {
                                Thread.Sleep(100);
                                bReset = true;
                            }
                            break;
                        case 0x51: // Set parameters
                            switch (GetFeatureData[2])
                            {
                                case 0x00: // Set profile
                                    {
                                        bProfile_W = true;
                                        break;
                                    }
                                case 0x18: // Set macro index
                                    {
                                        bMacroIndex_W = true;
                                        break;
                                    }
                                case 0x20: // Set button
                                    {
                                        bButton_W = true;
                                        break;
                                    }
                                case 0x40: // Extended Parameter Settings
                                    {
                                        bSensor_W = true;
                                        break;
                                    }
                                case 0x41: // Extend 1 Byte Setting
                                    {
                                        // Only the sub-address 0x00 0xFF in bytes 3 and 4 counts
                                        // as a DPI level acknowledgement; any other 0x51 0x41
                                        // reply sets no flag.
                                        if (GetFeatureData[3] == 0x00 && GetFeatureData[4] == 0xFF)
                                        {
                                            bDPILevel_W = true;
                                        }
                                        break;
                                    }
                                case 0xF0: // Report Rate Settings
                                    {
                                        bPollingRate_W = true;
                                        break;
                                    }
                                case 0x90: // LED Sleep Mode Settings
                                    {
                                        bLEDSleepMode_W = true;
                                        break;
                                    }
                                case 0x98: // 2.4 GHz Report Rate Settings
                                    {
                                        bPollingRate_D_W = true;
                                        break;
                                    }
                                case 0x94: // Sensor Engine Setting
                                    {
                                        // Byte 3 selects the sensor sub-command. 0x01 is the
                                        // packet that both SetSensor_New and SetGearMode build, so
                                        // it raises both of their flags; 0x03 answers SetDPIValue,
                                        // 0x04 SetGearMode_New and 0x05 SetDebouncingTime.
                                        switch (GetFeatureData[3])
                                        {
                                            case 0x01:
                                                {
                                                    bSensor_W = true;
                                                    bGearMode_W = true;
                                                    break;
                                                }
                                            case 0x03:
                                                {
                                                    bDPIValue_W = true;
                                                    break;
                                                }
                                            case 0x04:
                                                {
                                                    bGearMode_W = true;
                                                    break;
                                                }
                                            case 0x05:
                                                {
                                                    bDebouncingTime_W = true;
                                                    break;
                                                }
                                        }
                                        break;
                                    }
                            }
                            break;
                        case 0x52: // Read parameters
                            switch (GetFeatureData[2])
                            {
                                case 0x00: // Get profile
                                    {
                                        // Every MouseData write in this loop uses the Profile
                                        // value current when the reply arrives. A profile switch
                                        // therefore has to be read back before the settings of the
                                        // new profile are read.
                                        Profile = GetFeatureData[5];
                                        bProfile_R = true;
                                        break;
                                    }
                                case 0x18: // Read macro index
                                    {
                                        // Byte 5 names the button a macro slot is bound to, and
                                        // byte 3 carries the slot index. The index is stored in
                                        // both ButtonData and ButtonData_CurrentMacro at that
                                        // button's position: 0xB0 to 0xB4 map to slots 0 to 4,
                                        // 0xEA to 5, 0xE8 to 6 and 0xE9 to 7. A byte 5 outside
                                        // these eight codes stores nothing, but bMacroIndex_R is
                                        // still set.
                                        switch (GetFeatureData[5])
                                        {
                                            case 0xB0:
                                                {
                                                    MouseData[Profile].ButtonData[0] = MouseData[Profile].ButtonData_CurrentMacro[0] = GetFeatureData[3];
                                                    break;
                                                }
                                            case 0xB2:
                                                {
                                                    MouseData[Profile].ButtonData[2] = MouseData[Profile].ButtonData_CurrentMacro[2] = GetFeatureData[3];
                                                    break;
                                                }
                                            case 0xB1:
                                                {
                                                    MouseData[Profile].ButtonData[1] = MouseData[Profile].ButtonData_CurrentMacro[1] = GetFeatureData[3];
                                                    break;
                                                }
                                            case 0xB4:
                                                {
                                                    MouseData[Profile].ButtonData[4] = MouseData[Profile].ButtonData_CurrentMacro[4] = GetFeatureData[3];
                                                    break;
                                                }
                                            case 0xB3:
                                                {
                                                    MouseData[Profile].ButtonData[3] = MouseData[Profile].ButtonData_CurrentMacro[3] = GetFeatureData[3];
                                                    break;
                                                }
                                            case 0xEA:
                                                {
                                                    MouseData[Profile].ButtonData[5] = MouseData[Profile].ButtonData_CurrentMacro[5] = GetFeatureData[3];
                                                    break;
                                                }
                                            case 0xE8:
                                                {
                                                    MouseData[Profile].ButtonData[6] = MouseData[Profile].ButtonData_CurrentMacro[6] = GetFeatureData[3];
                                                    break;
                                                }
                                            case 0xE9:
                                                {
                                                    MouseData[Profile].ButtonData[7] = MouseData[Profile].ButtonData_CurrentMacro[7] = GetFeatureData[3];
                                                    break;
                                                }
                                        }
                                        bMacroIndex_R = true;
                                        break;
                                    }
                                case 0x20: // Read buttons
                                    {
                                        // Set up key mapping per button.    
                                        int key;
                                        // Converts the button code in byte 3 to a slot. The codes
                                        // 0xE8 to 0xEA are special-cased, and all other codes use
                                        // the remainder by 0xB0, so 0xB3 gives slot 3. A code
                                        // below 0xB0 is returned unchanged by the remainder.
                                        if (GetFeatureData[3] == 0xEA)
                                        {
                                            key = 5;
                                        }
                                        else if (GetFeatureData[3] == 0xE8)
                                        {
                                            key = 6;
                                        }
                                        else if (GetFeatureData[3] == 0xE9)
                                        {
                                            key = 7;
                                        }
                                        else
                                        {
                                            key = GetFeatureData[3] % 0xB0;
                                        }

                                        // Byte 5 holds the assigned function. 0x00 is stored as
                                        // 255, the value that SetButton turns back into 0. 0xFF is
                                        // stored as the button's own ButtonRealCode, and any other
                                        // byte is stored as is. ButtonData and ButtonData_Temp
                                        // both receive the value.
                                        switch (GetFeatureData[5])
                                        {
                                            case 0x00: // Disable
                                                {
                                                    MouseData[Profile].ButtonData[key] = MouseData[Profile].ButtonData_Temp[key] = 255;
                                                    break;
                                                }
                                            case 0xFF: // Driver function
                                                {
                                                    MouseData[Profile].ButtonData[key] = MouseData[Profile].ButtonData_Temp[key] = MouseData[Profile].ButtonRealCode[key];
                                                    break;
                                                }
                                            default: // Other functions
                                                {
                                                    MouseData[Profile].ButtonData[key] = MouseData[Profile].ButtonData_Temp[key] = GetFeatureData[5];
                                                    break;
                                                }
                                        }
                                        bButton_R = true;
                                        break;
                                    }
                                case 0x40: // Sensor settings
                                    {
                                        bSensor_R = true;
                                        break;
                                    }
                                case 0x41: // Extended 1 byte
                                    {
                                        if (GetFeatureData[3] == 0x00 && GetFeatureData[4] == 0xFF)
                                        {
                                            MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                                        }
                                        break;
                                    }
                                case 0xF0: // Report rate
                                    {
                                        MouseData[Profile].PollingRate = GetFeatureData[5];
                                        bPollingRate_R = true;
                                        break;
                                    }
                                case 0x98: // 2.4 GHz Report Rate Settings
                                    {
                                        MouseData[Profile].PollingRate = GetFeatureData[5];
                                        bPollingRate_D_R = true;
                                        break;
                                    }
                                case 0x90: // LED Sleep Mode Settings
                                    {
                                        MouseData[Profile].LEDSleepMode = GetFeatureData[5];
                                        bLEDSleepMode_R = true;
                                        break;
                                    }
                                case 0x97: // Get battery
                                    {
                                        Battery_cur = GetFeatureData[5];
                                        bBattery_R = true;
                                        // The event fires before the clamp below, so a handler
                                        // reading Battery_cur at that moment sees the raw byte
                                        // from the reply. The device cards receive the value only
                                        // after it has been clamped to at most 100.
                                        Handler_Battery?.Invoke(this, evt);

                                        if (Battery_cur >= 100)
                                        {
                                            Battery_cur = 100;
                                        }
                                        else if (Battery_cur <= 0)
                                        {
                                            Battery_cur = 0;
                                        }
                                        // Dispatcher.Invoke runs synchronously on the UI thread,
                                        // so the listener blocks until the card updates finish.
                                        // Only cards whose DeviceType is Mouse and whose MouseType
                                        // is the _Mouse member are updated.
                                        DataCenter._MainWindow.Dispatcher.Invoke(delegate ()
                                        {
                                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                                            {
                                                foreach (UC_DeviceCard ucAction in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                                {
                                                    if (ucAction.DeviceType == EnumDeviceType.Mouse && ucAction.MouseType == EnumMouseType.VERSA300Elite_MLG_Mouse)
                                                    {
                                                        ucAction.SetBattery(Battery_cur, true);
                                                    }
                                                }
                                            }
                                        });
                                        break;
                                    }
                                case 0x94: // Get parameters
                                    {
                                        switch (GetFeatureData[3])
                                        {
                                            case 0x01:
                                                {
                                                    // Decodes the packet that SetSensor_New and
                                                    // SetGearMode encode. A zero high nibble in byte 10
                                                    // means Lift 0, and any other high nibble means Lift
                                                    // 2. Bit 0 of byte 12 is MotionSync and bit 1 is
                                                    // AngleSnap. For example, byte 12 = 0xBE gives
                                                    // MotionSync 0 because 0xBE is even, and AngleSnap 1
                                                    // because 0xBE % 4 is 2. The gear bits of byte 12
                                                    // are not read back here.
                                                    if(GetFeatureData[10] >> 4 == 0) MouseData[Profile].Lift = 0;
                                                    else MouseData[Profile].Lift = 2;
                                                    if (GetFeatureData[12] % 2 == 1) MouseData[Profile].MotionSync = 1;
                                                    else MouseData[Profile].MotionSync = 0;
                                                    if (GetFeatureData[12] % 4 == 2 || GetFeatureData[12] % 4 == 3) MouseData[Profile].AngleSnap = 1;
                                                    else MouseData[Profile].AngleSnap = 0;
                                                    bSensor_R = true;
                                                    break;
                                                }
                                            case 0x03:
                                                {
                                                    // Each of the five levels sits in a four-byte group
                                                    // starting at bytes 5, 9, 13, 17 and 21. The group's
                                                    // first byte is the low part and its second byte a
                                                    // high part of 0, 1 or 2, so value = low + 256 ×
                                                    // high. For example, bytes 0x2C 0x01 give 44 + 256 =
                                                    // 300. A high byte outside 0 to 2 leaves that
                                                    // level's previous value unchanged.
                                                    if(GetFeatureData[6] == 0x00)
                                                    {
                                                        MouseData[Profile].DPIData_Int[0] = GetFeatureData[5];
                                                    }
                                                    else if (GetFeatureData[6] == 0x01)
                                                    {
                                                        MouseData[Profile].DPIData_Int[0] = GetFeatureData[5] + 256;
                                                    }
                                                    else if (GetFeatureData[6] == 0x02)
                                                    {
                                                        MouseData[Profile].DPIData_Int[0] = GetFeatureData[5] + 512;
                                                    }

                                                    if (GetFeatureData[10] == 0x00)
                                                    {
                                                        MouseData[Profile].DPIData_Int[1] = GetFeatureData[9];
                                                    }
                                                    else if (GetFeatureData[10] == 0x01)
                                                    {
                                                        MouseData[Profile].DPIData_Int[1] = GetFeatureData[9] + 256;
                                                    }
                                                    else if (GetFeatureData[10] == 0x02)
                                                    {
                                                        MouseData[Profile].DPIData_Int[1] = GetFeatureData[9] + 512;
                                                    }

                                                    if (GetFeatureData[14] == 0x00)
                                                    {
                                                        MouseData[Profile].DPIData_Int[2] = GetFeatureData[13];
                                                    }
                                                    else if (GetFeatureData[14] == 0x01)
                                                    {
                                                        MouseData[Profile].DPIData_Int[2] = GetFeatureData[13] + 256;
                                                    }
                                                    else if (GetFeatureData[14] == 0x02)
                                                    {
                                                        MouseData[Profile].DPIData_Int[2] = GetFeatureData[13] + 512;
                                                    }

                                                    if (GetFeatureData[18] == 0x00)
                                                    {
                                                        MouseData[Profile].DPIData_Int[3] = GetFeatureData[17];
                                                    }
                                                    else if (GetFeatureData[18] == 0x01)
                                                    {
                                                        MouseData[Profile].DPIData_Int[3] = GetFeatureData[17] + 256;
                                                    }
                                                    else if (GetFeatureData[18] == 0x02)
                                                    {
                                                        MouseData[Profile].DPIData_Int[3] = GetFeatureData[17] + 512;
                                                    }

                                                    if (GetFeatureData[22] == 0x00)
                                                    {
                                                        MouseData[Profile].DPIData_Int[4] = GetFeatureData[21];
                                                    }
                                                    else if (GetFeatureData[22] == 0x01)
                                                    {
                                                        MouseData[Profile].DPIData_Int[4] = GetFeatureData[21] + 256;
                                                    }
                                                    else if (GetFeatureData[22] == 0x02)
                                                    {
                                                        MouseData[Profile].DPIData_Int[4] = GetFeatureData[21] + 512;
                                                    }
                                                    bDPIValue_R = true;
                                                    break;
                                                }
                                            case 0x04:
                                                {
                                                    MouseData[Profile].GearMode = GetFeatureData[5];
                                                    bGearMode_R = true;
                                                    break;
                                                }
                                            case 0x05:
                                                {
                                                    MouseData[Profile].DebouncingTime = GetFeatureData[5];
                                                    bDebouncingTime_R = true;
                                                    break;
                                                }
                                        }
                                        break;
                                    }
                            }
                            break;
                        case 0x53: // Macro
                            // 0x10 and 0x11 answer GetMacro's requests for the first and following
                            // packets, and 0x00 and 0x01 acknowledge SetMacroData's first and
                            // following packets. The entry bytes stay in GetFeatureData, and
                            // GetMacro copies them after its wait.
                            if (GetFeatureData[2] == 0x10 || GetFeatureData[2] == 0x11)
                            {
                                bMacro_R = true;
                            }
                            else if (GetFeatureData[2] == 0x00 || GetFeatureData[2] == 0x01)
                            {
                                bMacro_W = true;
                            }
                            break;
                        case 0x0F: // Write: 2.4 GHz Connection Status, Read: Get Battery
                            // The connection-status write (0x29) and the battery read (0x20) share
                            // this group, and only the 0x20 reply carries a battery byte.
                            switch (GetFeatureData[2])
                            {
                                case 0x20:
                                    {
                                        bBattery_R = true;
                                        Battery_cur = GetFeatureData[15];
                                        // Bit 7 of byte 15 is the charging flag and the low seven
                                        // bits are the level. For example, 0xD5 (213) becomes
                                        // level 85 with IsCharging true, while 0x55 stays 85 with
                                        // IsCharging false.
                                        if (Battery_cur >= 128)
                                        {
                                            Battery_cur -= 128;
                                            IsCharging = true;
                                        }
                                        else
                                        {
                                            IsCharging = false;
                                        }
                                        Handler_Battery?.Invoke(this, evt);
                                        break;
                                    }
                                case 0x29:
                                    {
                                        bDongleConnect_W = true;
                                        break;
                                    }
                            }
                            break;
                        case 0xFF:
                            // An unsolicited 0xFF 0xAA report makes the listener send the
                            // remote-control enable itself. EnableRemoteControl then waits on bEn
                            // from this same thread, so no further reports are read until that
                            // wait ends.
                            if (GetFeatureData[2] == 0xAA)
                            {
                                EnableRemoteControl();
                            }
                            break;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // This catch handles the ThreadAbortException that SetDongleConnect's Thread.Abort
                // raises in this thread, and logs it separately from other failures.
                DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Abort");
            }
            catch (Exception ex)
            {
                // The log records bytes 1 to 3 of SetFeatureData, the last command built, together
                // with the exception details; it does not record the reply.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\tFunction : ReadInput" +
                   "\n\tCommand : " + SetFeatureData[1] + "  " + SetFeatureData[2] + "  " + SetFeatureData[3] +
                   "\n\tInnerException : " + ex.InnerException +
                   "\n\tSource : " + ex.Source +
                   "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Polls the flag once per millisecond for at most 2000 iterations, which takes two seconds
        /// or more given timer resolution, and then clears the flag whether or not it was set.
        /// Callers are not told about a timeout, so after a missed reply they carry on with
        /// whatever MouseData already held. The flag is passed by ref, so each check reads the
        /// field that the listener writes.
        /// </summary>
        void WaitRead(ref bool b)
        {
            for (int cnt = 0; !b && cnt < 2000; cnt++)
            {
                Thread.Sleep(1);
            }

            b = false;
        }

        /// <summary>
        /// Tries the four VID/PID pairs in order and returns true on the first one for which
        /// HID_Basic returns 1. This method does not assign the device field.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_VERSA300Elite, PID_VERSA300Elite, 0, 0) == 1)
            {
                return true;
            }
            else if (HID_Basic.IsDeviceConnect(VID_VERSA300Elite_1, PID_VERSA300Elite_1, 0, 0) == 1)
            {
                return true;
            }
            else if (HID_Basic.IsDeviceConnect(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 0, 0) == 1)
            {
                return true;
            }
            else if (HID_Basic.IsDeviceConnect(VID_VERSA300EliteWD_1, PID_VERSA300EliteWD_1, 0, 0) == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appends the thirty fixed arrays to each of the six lists, in numeric order. Each call
        /// appends again, so a second call would leave sixty entries per list with the first thirty
        /// unchanged. GetMacro and SetMacroData index only positions 0 to 29.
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

        /// <summary>
        /// Opens the handle that matches MainWindow.MouseType and, when the handle is non-zero,
        /// prepares the three profiles and starts the listener. If MouseType is neither member,
        /// device keeps its earlier value, and the return value depends on that value.
        /// </summary>
        public bool Init()
        {
            if (DataCenter._MainWindow.MouseType == EnumMouseType.VERSA300Elite_MLG_Mouse)
            {
                device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
            }
            else if (DataCenter._MainWindow.MouseType == EnumMouseType.VERSA300Elite_MLG_Dongle)
            {
                device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
            }

            if (device != IntPtr.Zero)
            {
                // The profile objects and the macro lists are built on a thread-pool task. Init
                // can therefore return, and the listener can start reading, before MouseData holds
                // non-null entries.
                Task.Run(() =>
                {
                    MouseData[0] = new GM51W_Strust();
                    MouseData[1] = new GM51W_Strust();
                    MouseData[2] = new GM51W_Strust();

                    for (int i = 0; i < 3; i++)
                    {
                        // The pending (_temp) and committed DPI arrays start with the same five
                        // values, so a SetDPIValue sent before any read transmits these five
                        // values.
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

                // The null check means only the first successful Init starts a listener. Later
                // calls start none, even if the existing thread has already ended.
                if (Thread_ReadInput == null)
                {
                    Thread_ReadInput = new(ReadInput);
                    Thread_ReadInput.IsBackground = true;
                    Thread_ReadInput.Start();
                    DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Asks HID_Basic for the handle's attributes and closes the handle only when they match
        /// the first pair or the WD pair. A handle opened for a _1 pair, or one whose attributes
        /// cannot be read, stays open and the method returns false. The device field is not reset
        /// in any case.
        /// </summary>
        public bool CloseDevice()
        {
            ushort VID = 0, PID = 0, InputReport = 0;

            if (HID_Basic.GetAttributes(device, ref VID, ref PID, ref InputReport) == 1)
            {
                if (VID == VID_VERSA300Elite && PID == PID_VERSA300Elite ||
                    VID == VID_VERSA300EliteWD && PID == PID_VERSA300EliteWD)
                {
                    if (HID_Basic.CloseDevice(device) == 1)
                    {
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
        /// Sends 0x41 0x80 and waits for the listener to set bEn. Several setting and reading
        /// methods call this first, many of them followed by a 100 ms pause.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            WriteOutput();
            WaitRead(ref bEn);
        }

        /// <summary>
        /// Sends 0x41 0x00, waits for bDis and then pauses 100 ms before returning.
        /// </summary>
        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            WriteOutput();
            WaitRead(ref bDis);

            Thread.Sleep(100);
        }

        /// <summary>
        /// Sends 0x50 0x55. With a live listener, the reply sets bSave after the listener's own 100
        /// ms pause; without one, this method reads the replies itself. Both paths end with a 500
        /// ms pause.
        /// </summary>
        public void Save()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            WriteOutput();
            Thread.Sleep(10);
            if (Thread_ReadInput != null && Thread_ReadInput.IsAlive)
            {
                WaitRead(ref bSave);
                Thread.Sleep(500);
                return;
            }
            // No listener is alive on this path, so this direct read is the only reader of the
            // reply.
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);

            // With a running listener Save waits on bSave; otherwise it reads its own replies and
            // retries, for up to 100 more attempts, until the device echoes 0x50 0x55.
            int cnt = 0;
            while (!(GetFeatureData[1] == 0x50 && GetFeatureData[2] == 0x55))
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;
                WriteOutput();
                Thread.Sleep(10);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);

                cnt++;

                if (cnt >= 100)
                {
                    break;
                }
            }

            Thread.Sleep(500);
        }

        /// <summary>
        /// Opens the WD handle and checks whether a paired unit answers through it. The method
        /// sends 0x0F 0x29 with bytes 5 to 8 left zero, then queries 0x0F 0x20, resending up to
        /// five times until the reply echoes those bytes. It returns false if bytes 5 to 8 of the
        /// last reply are all zero, or if that reply is 0xFF 0xAA. Otherwise it calls
        /// SetDongleConnect and returns true. Any exception also yields false.
        /// </summary>
        public bool checkDeviceConnect()
        {
            try
            {
                device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
                if (device != IntPtr.Zero)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x29;
                    // These writes and reads go straight to the handle instead of through
                    // WriteOutput, so the WD handle is used whatever MouseType says.
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);

                    int cnt = 0;
                    while (!(GetFeatureData[1] == 0x0F && GetFeatureData[2] == 0x20))
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x0F;
                        SetFeatureData[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                        Thread.Sleep(10);

                        cnt++;

                        if (cnt >= 5)
                        {
                            break;
                        }
                    }

                    // Bytes 5 to 8 of the 0x0F 0x20 reply are the four values that
                    // SetDongleConnect later echoes in a 0x0F 0x29 command.
                    byte t1 = GetFeatureData[5];
                    byte t2 = GetFeatureData[6];
                    byte t3 = GetFeatureData[7];
                    byte t4 = GetFeatureData[8];

                    if (t1 == 0 && t2 == 0 && t3 == 0 && t4 == 0)
                    {
                        return false;
                    }

                    // The 0xFF 0xAA test can match only when the retry loop ran out, because the
                    // loop otherwise exits on a 0x0F 0x20 echo.
                    if (GetFeatureData[1] == 0xFF && GetFeatureData[2] == 0xAA)
                    {
                        return false;
                    }

                    SetDongleConnect();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads bytes 5 to 8 of a 0x0F 0x20 reply and sends them back in a 0x0F 0x29 command. The
        /// listener is aborted first so that the direct reads here receive the replies instead of
        /// ReadInput. A new listener thread is started afterwards only if one had been running.
        /// </summary>
        public void SetDongleConnect()
        {
            bool isAlive = false;
            // Abort ReadInput Thread
            if (Thread_ReadInput != null && Thread_ReadInput.IsAlive)
            {
                Thread_ReadInput.Abort();
                isAlive = true;
            }

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x20;
            // WriteOutput reopens the handle according to MouseType, so on this path the command
            // goes to whichever pair MouseType selects, not necessarily the WD handle that
            // checkDeviceConnect opened.
            WriteOutput();
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Thread.Sleep(10);

            int cnt = 0;
            // The query is resent up to 100 times until the reply echoes 0x0F 0x20. If the retries
            // run out, bytes 5 to 8 of whatever was last read are copied anyway.
            while (!(GetFeatureData[1] == 0x0F && GetFeatureData[2] == 0x20))
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                WriteOutput();
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                cnt++;

                if (cnt >= 100)
                {
                    break;
                }
            }

            byte t1 = GetFeatureData[5];
            byte t2 = GetFeatureData[6];
            byte t3 = GetFeatureData[7];
            byte t4 = GetFeatureData[8];

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x29;
            SetFeatureData[5] = t1;
            SetFeatureData[6] = t2;
            SetFeatureData[7] = t3;
            SetFeatureData[8] = t4;
            WriteOutput();
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Thread.Sleep(10);
            if (isAlive)
            {
                // A new Thread object replaces the aborted one in Thread_ReadInput.
                Thread_ReadInput = new(ReadInput);
                Thread_ReadInput.IsBackground = true;
                Thread_ReadInput.Start();
                DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
            }
        }

        /// <summary>
        /// Performs the same exchange as SetDongleConnect but leaves the listener alone. When a
        /// listener is running, it competes with these direct reads for the replies. The first
        /// query and the final command go straight to the current handle, while the retries go
        /// through WriteOutput and therefore reopen the handle according to MouseType.
        /// </summary>
        public void SetDongleConnect_Outside()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x20;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Thread.Sleep(10);

            int cnt = 0;
            while (!(GetFeatureData[1] == 0x0F && GetFeatureData[2] == 0x20))
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                WriteOutput();
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                cnt++;

                if (cnt >= 100)
                {
                    break;
                }
            }

            byte t1 = GetFeatureData[5];
            byte t2 = GetFeatureData[6];
            byte t3 = GetFeatureData[7];
            byte t4 = GetFeatureData[8];

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x29;
            SetFeatureData[5] = t1;
            SetFeatureData[6] = t2;
            SetFeatureData[7] = t3;
            SetFeatureData[8] = t4;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Thread.Sleep(10);
        }

        /// <summary>
        /// Sends 0x0F 0x29 with bytes 5 to 8 left zero, where SetDongleConnect fills them with
        /// values read back, and then waits for the listener's bDongleConnect_W.
        /// </summary>
        public void SetDongleDisConnect()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x29;
            WriteOutput();
            WaitRead(ref bDongleConnect_W);
        }

        /// <summary>
        /// Queries 0x12 0x20 with direct reads and resends until the reply echoes those bytes.
        /// Because cnt is checked before it is incremented, up to 101 resends follow the first try.
        /// Version is rebuilt from the last reply even if no attempt matched. The dongle branch
        /// first sends 0x0F 0x29 with a zero payload. When the listener is running, it also parses
        /// the 0x12 0x20 reply and sets Version itself.
        /// </summary>
        public string GetFWVersion(bool IsDongle = false)
        {
            if (!IsDongle)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                int cnt = 0;
                while (!(GetFeatureData[1] == 0x12 && GetFeatureData[2] == 0x20))
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);

                    if (cnt >= 100)
                    {
                        break;
                    }

                    cnt++;
                }

                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x29;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                int cnt = 0;
                while (!(GetFeatureData[1] == 0x12 && GetFeatureData[2] == 0x20))
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);

                    if (cnt >= 100)
                    {
                        break;
                    }

                    cnt++;
                }

                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            }
            return Version;
        }

        /// <summary>
        /// Enables remote control, then sends either the 0x52 0x97 read or the 0x0F 0x20 status
        /// read and waits on bBattery_R. Only the listener stores the level in Battery_cur, so this
        /// method needs a running ReadInput; without one it simply waits out WaitRead.
        /// </summary>
        public void GetBattery(bool IsDongle = false)
        {
            EnableRemoteControl();
            Thread.Sleep(100);

            if (!IsDongle)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x97;
                WriteOutput();
                WaitRead(ref bBattery_R);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                WriteOutput();
                WaitRead(ref bBattery_R);
            }
        }

        /// <summary>
        /// Works with or without a listener. It sends the 0x41 0x80 enable, opening the WD handle
        /// only if device is zero. It then reopens the handle for the chosen mode and sends the
        /// battery request. Only when no listener is alive does it read the replies itself: the
        /// wired path takes byte 5 without clamping and without raising the event, and the dongle
        /// path decodes byte 15 as ReadInput does and raises Handler_Battery.
        /// </summary>
        public void GetBattery_Outside(bool IsDongle = false)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            if (device == IntPtr.Zero)
            {
                device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
            }
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            // The direct read is skipped while a listener is alive, so only one reader waits on
            // the handle and ReadInput parses the reply.
            if (!(Thread_ReadInput != null && Thread_ReadInput.IsAlive))
            {
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            }

            Thread.Sleep(10);

            if (!IsDongle)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x97;
                device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
                if (device != IntPtr.Zero)
                {
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                }
                if (!(Thread_ReadInput != null && Thread_ReadInput.IsAlive))
                {
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Battery_cur = GetFeatureData[5];
                }
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
                if (device != IntPtr.Zero)
                {
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                }
                if (!(Thread_ReadInput != null && Thread_ReadInput.IsAlive))
                {
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Battery_cur = GetFeatureData[15];
                    if (Battery_cur >= 128)
                    {
                        Battery_cur -= 128;
                        IsCharging = true;
                    }
                    else
                    {
                        IsCharging = false;
                    }
                    EventArgs evt = EventArgs.Empty;
                    Handler_Battery?.Invoke(this, evt);
                }
            }
        }

        /// <summary>
        /// Raises Handler_Battery on the caller's thread without any device I/O; subscribers read
        /// the current Battery_cur and IsCharging from the fields.
        /// </summary>
        public void RaiseBatteryEvent()
        {
            EventArgs evt = EventArgs.Empty;
            Handler_Battery?.Invoke(this, evt);
        }

        /// <summary>
        /// Rebuilds the current profile's button table in two passes. First all eight slots are set
        /// to 0xFF, and thirty macro-slot queries (0x52 0x18 with slots 0 to 29) let the listener
        /// write each reported slot index into the button it names. Any button still at 0xFF got no
        /// macro-slot reply, so its plain mapping is read with 0x52 0x20 using ButtonRealCode and
        /// ButtonRealCode_2. Finally ButtonData is overwritten from ButtonData_Temp.
        /// </summary>
        public void GetButtonData()
        {
            for (int j = 0; j < 8; j++)
            {
                MouseData[Profile].ButtonData[j] = 0xFF;
            }

            for (byte i = 0; i < 30; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);

                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = i;

                WriteOutput();
                WaitRead(ref bMacroIndex_R);
            }

            for (byte i = 0; i < 8; i++)
            {
                // 0xFF is also the marker that ReadInput writes for a disabled button, so a button
                // reported as disabled by the 0x52 0x20 read stays 255 in both arrays.
                if (MouseData[Profile].ButtonData[i] == byte.MaxValue)
                {
                    Array.Clear(SetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x20;
                    SetFeatureData[3] = MouseData[Profile].ButtonRealCode[i];
                    SetFeatureData[4] = MouseData[Profile].ButtonRealCode_2[i];

                    WriteOutput();
                    WaitRead(ref bButton_R);
                }
                else
                {
                    // A button that has a macro keeps the slot index from the first pass, and that
                    // index is copied into ButtonData_Temp so the final copy below preserves it.
                    MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonData[i];
                }
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonData_Temp[i];
            }
        }
        /// <summary>
        /// Writes one button mapping with 0x51 0x20, where byte 3 is the button code and byte 5 the
        /// function. 255, the in-memory marker for a disabled button, is sent as 0, which ReadInput
        /// turns back into 255. Byte 4 is 1 for the source codes 0xE8 to 0xEA, and byte 6 is 1 when
        /// the target lies in 0xE8 to 0xEB. For example, mapping 0xB3 to 0xEA sends 0x00 in byte 4
        /// and 0x01 in byte 6.
        /// </summary>
        public void SetButton(byte Source, byte Target)
        {
            if (Target == byte.MaxValue)
            {
                Target = 0;
            }

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = Source;

            if (Source == 0xEA || Source == 0xE8 || Source == 0xE9)
            {
                SetFeatureData[4] = 0x01;
            }

            SetFeatureData[5] = Target;
            SetFeatureData[6] = (byte)((Target >= 0xE8 && Target <= 0xEB) ? 1 : 0);

            WriteOutput();
            WaitRead(ref bButton_W);
        }

        /// <summary>
        /// Sends 0x51 with byte 2 zero and the profile number in byte 5, then waits for bProfile_W.
        /// It then reads the profile back with 0x52 up to ten times, 10 ms apart, until the
        /// listener's Profile equals the requested value. If Profile never matches, it keeps the
        /// last reported value and the method returns without any signal.
        /// </summary>
        public void SetProfile(byte profile)
        {
            EnableRemoteControl();
            Thread.Sleep(100);

            int delay = 0;
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[5] = profile;

            WriteOutput();
            WaitRead(ref bProfile_W);

            while (Profile != profile && delay < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);

                SetFeatureData[1] = 0x52;

                WriteOutput();
                WaitRead(ref bProfile_R);
                delay++;
                Thread.Sleep(10);
            }
        }

        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x52;

            WriteOutput();
            WaitRead(ref bProfile_R);
        }

        /// <summary>
        /// Runs two device steps, each waited on: 0x41 0x01, acknowledged as bRe, and 0x50 0x10
        /// with byte 5 set to 1, acknowledged as bReset. After that, all three MouseData entries
        /// are replaced with new objects holding local default values, with no read-back from the
        /// device. Replacing the objects also discards any pending _temp edits.
        /// </summary>
        public void Reset(bool IsDongle = false)
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x01;

            WriteOutput();
            WaitRead(ref bRe);

            Thread.Sleep(100);

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x10;
            SetFeatureData[5] = 0x01;

            WriteOutput();
            WaitRead(ref bReset);

            Thread.Sleep(100);

            MouseData[0] = new GM51W_Strust();
            MouseData[1] = new GM51W_Strust();
            MouseData[2] = new GM51W_Strust();

            for (int j = 0; j < 3; j++)
            {
                MouseData[j].Data_Init = true;

                MouseData[j].DPILevel =
                    MouseData[j].DPILevel_temp =
                    MouseData[j].DPILevel_cur = 2;
                MouseData[j].DPIData_Int[0] =
                MouseData[j].DPIData_Int_temp[0] = 7;
                MouseData[j].DPIData_Int[1] =
                MouseData[j].DPIData_Int_temp[1] = 15;
                MouseData[j].DPIData_Int[2] =
                MouseData[j].DPIData_Int_temp[2] = 31;
                MouseData[j].DPIData_Int[3] =
                MouseData[j].DPIData_Int_temp[3] = 63;
                MouseData[j].DPIData_Int[4] =
                MouseData[j].DPIData_Int_temp[4] = 127;

                MouseData[j].AngleSnap =
                MouseData[j].AngleSnap_temp = 0;
                MouseData[j].Lift =
                MouseData[j].Lift_temp = 0;
                MouseData[j].MotionSync =
                MouseData[j].MotionSync_Temp = 0;
                MouseData[j].GearMode =
                MouseData[j].GearMode_Temp = 3;

                MouseData[j].PollingRate =
                MouseData[j].PollingRate_Temp = 1;

                MouseData[j].LEDSleepMode =
                MouseData[j].LEDSleepMode_Temp = 1;
                MouseData[j].DebouncingTime =
                MouseData[j].DebouncingTime_Temp = 3;

                // Decimal 176 to 180 are the button codes 0xB0 to 0xB4, and 234, 232 and 233 are
                // 0xEA, 0xE8 and 0xE9, so each slot defaults to the code that ReadInput maps to
                // it.
                MouseData[j].ButtonData[0] =
                MouseData[j].ButtonData_Temp[0] = 176;
                MouseData[j].ButtonData[1] =
                MouseData[j].ButtonData_Temp[1] = 177;
                MouseData[j].ButtonData[2] =
                MouseData[j].ButtonData_Temp[2] = 178;
                MouseData[j].ButtonData[3] =
                MouseData[j].ButtonData_Temp[3] = 179;
                MouseData[j].ButtonData[4] =
                MouseData[j].ButtonData_Temp[4] = 180;
                MouseData[j].ButtonData[5] =
                MouseData[j].ButtonData_Temp[5] = 234;
                MouseData[j].ButtonData[6] =
                MouseData[j].ButtonData_Temp[6] = 232;
                MouseData[j].ButtonData[7] =
                MouseData[j].ButtonData_Temp[7] = 233;
            }

            // For the current Profile only, the defaults just set are replaced by ButtonRealCode,
            // the per-button codes held on the profile object.
            for (int i = 0; i < 8; i++)
            {
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonRealCode[i];
                MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonRealCode[i];
            }
        }

        /// <summary>
        /// Enables remote control, waits 100 ms and sends 0x11 0x01 without waiting for a reply.
        /// ReadInput has no case for group 0x11, so no acknowledgement is tracked.
        /// </summary>
        public void Restart()
        {
            EnableRemoteControl();
            Thread.Sleep(100);

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x11;
            SetFeatureData[2] = 0x01;

            WriteOutput();
        }

        /// <summary>
        /// Maps the button code to a slot the same way ReadInput does and takes the slot index
        /// recorded for that button in ButtonData_CurrentMacro, which only macro-index replies
        /// update. It then sends 0x51 0x18 with that index, 0xFF in byte 5 and 0x3F in byte 6, and
        /// waits on bMacroIndex_W.
        /// </summary>
        public void DisableMacro(byte Button)
        {
            byte key = new();
            if (Button == 0xEA)
            {
                key = MouseData[Profile].ButtonData_CurrentMacro[5];
            }
            else if (Button == 0xE8)
            {
                key = MouseData[Profile].ButtonData_CurrentMacro[6];
            }
            else if (Button == 0xE9)
            {
                key = MouseData[Profile].ButtonData_CurrentMacro[7];
            }
            else
            {
                // The remainder by 0xB0 handles codes 0xB0 and up; for example, 0xB2 gives slot 2.
                key = MouseData[Profile].ButtonData_CurrentMacro[Button % 0xB0];
            }

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = key;
            SetFeatureData[5] = 0xFF;
            SetFeatureData[6] = 0x3F;

            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }
        /// <summary>
        /// Binds a macro slot to a button. The slot index comes from ButtonData at the button's
        /// position, byte 5 names the button, and byte 6 is 0x31 for 0xE8 to 0xEA and 0x3C for
        /// other codes. After the first wait, the method resends until GetFeatureData echoes 0x51
        /// 0x18, for up to 100 more attempts.
        /// </summary>
        public void SetMacroIndex(byte Button)
        {
            byte key = new();
            if (Button == 0xEA)
            {
                key = MouseData[Profile].ButtonData[5];
            }
            else if (Button == 0xE8)
            {
                key = MouseData[Profile].ButtonData[6];
            }
            else if (Button == 0xE9)
            {
                key = MouseData[Profile].ButtonData[7];
            }
            else
            {
                key = MouseData[Profile].ButtonData[Button % 0xB0];
            }

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = key;
            SetFeatureData[5] = Button;
            if (Button == 0xEA || Button == 0xE8 || Button == 0xE9)
            {
                SetFeatureData[6] = 0x31;
            }
            else
            {
                SetFeatureData[6] = 0x3C;
            }

            WriteOutput();
            WaitRead(ref bMacroIndex_W);

            int i = 0;
            while (GetFeatureData[1] != 0x51 || GetFeatureData[2] != 0x18)
            {
                Array.Clear(SetFeatureData, 0, 65);

                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = key;
                SetFeatureData[5] = Button;
                if (Button == 0xEA || Button == 0xE8 || Button == 0xE9)
                {
                    SetFeatureData[6] = 0x01;
                }
                else
                {
                    SetFeatureData[6] = 0x3C;
                }
                WriteOutput();
                WaitRead(ref bMacroIndex_W);
                i++;
                if (i >= 100)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Sends GM51WMacroLength entries from MacroData in packets of up to ten four-byte entries.
        /// Byte 2 is 0 for the first packet and 1 for later ones, byte 3 holds the entry count, and
        /// bytes 5 to 44 carry the 40 bytes of MacroData[j]. For example, 23 entries go out as
        /// counts 10, 10 and 3 from MacroData[0], [1] and [2], with i running 23, 13, 3 and then
        /// -7. Each packet waits on bMacro_W and then 10 ms.
        /// </summary>
        public void SetMacroData()
        {
            int i = GM51WMacroLength;
            int j = 0;
            if (i > 0)
            {
                while (i > 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = (byte)((j == 0) ? 0 : 1);
                    SetFeatureData[3] = (byte)((i >= 10) ? 10 : i);

                    i = i - 10;


                    // All 40 bytes are copied even when the count is below ten, so the bytes after
                    // a short final packet's entries are whatever MacroData[j] held.
                    for (int k = 5; k < 45; k++)
                    {
                        SetFeatureData[k] = MacroData[j][k - 5];
                    }
                    j++;



                    WriteOutput();
                    WaitRead(ref bMacro_W);
                    Thread.Sleep(10);
                }
            }
            else if (i == 0)
            {
                // A length of zero still sends one packet, with count 0 and the bytes of
                // MacroData[0].
                Array.Clear(SetFeatureData, 0, 65);

                SetFeatureData[1] = 0x53;
                SetFeatureData[2] = (byte)((j == 0) ? 0 : 1);
                SetFeatureData[3] = (byte)((i >= 10) ? 10 : i);

                i = i - 10;


                for (int k = 5; k < 45; k++)
                {
                    SetFeatureData[k] = MacroData[j][k - 5];
                }
                j++;



                WriteOutput();
                WaitRead(ref bMacro_W);
                Thread.Sleep(10);
            }

            // Closes the upload with count 1 and 0xFC in byte 6. This packet has no
            // acknowledgement wait, only a 10 ms pause.
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x01;
            SetFeatureData[6] = 0xFC;

            WriteOutput();

            Thread.Sleep(10);
        }
        /// <summary>
        /// Loads one macro into MacroData and counts its entries. It clears all thirty buffers and
        /// sends 0x52 0x18 with MacroIndex. The listener handles that reply like any macro-index
        /// read, so ButtonData can also change for the button the reply names. The first packet is
        /// then requested with 0x53 0x10 and the following ones with 0x53 0x11, each asking for ten
        /// entries. Bytes 5 to 44 of each reply are copied once the listener raises bMacro_R.
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {
            for (int i = 0; i < 30; i++)
            {
                Array.Clear(MacroData[i], 0, 40);
            }

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;

            WriteOutput();

            Thread.Sleep(10);

            WaitRead(ref bMacroIndex_R);

            int Macro_Length = 0;

            bool data_error = false;

            Array.Clear(MacroData[0], 0, 40);

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x10;
            SetFeatureData[3] = 0xA;

            WriteOutput();

            Thread.Sleep(10);

            WaitRead(ref bMacro_R);

            for (int j = 5; j < 45; j++)
            {
                MacroData[0][j - 5] = GetFeatureData[j];
                // An entry starts every fourth byte, and the byte after its start must be 0x3C or
                // 0x5C, otherwise that entry ends the macro. The first byte of that ending entry
                // has already been copied but is not counted. For example, ten valid entries in
                // packet one plus three in packet two, with a fourth entry whose second byte is
                // 0x00, give Macro_Length 13.
                if ((j - 5) % 4 == 0)
                {
                    if (GetFeatureData[j + 1] != 0x3C && GetFeatureData[j + 1] != 0x5C)
                    {
                        data_error = true;
                        break;
                    }
                    Macro_Length++;
                }
            }

            // Further packets are requested only while every entry so far was valid, so at most 30
            // packets and 300 entries are read. The cast into a byte keeps the count modulo 256,
            // so 300 would be stored as 44.
            if (data_error == false)
            {
                for (int i = 1; i < 30; i++)
                {
                    Array.Clear(MacroData[i], 0, 40);

                    Array.Clear(SetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 0x0A;

                    // After the 10 ms pause this waits for the listener to store the reply.
                    WriteOutput();

                    Thread.Sleep(10);

                    WaitRead(ref bMacro_R);

                    for (int j = 5; j < 45; j++)
                    {
                        MacroData[i][j - 5] = GetFeatureData[j];
                        if ((j - 5) % 4 == 0)
                        {
                            if (GetFeatureData[j + 1] != 0x3C && GetFeatureData[j + 1] != 0x5C)
                            {
                                data_error = true;
                                break;
                            }
                            Macro_Length++;
                        }
                    }

                    if (data_error == true)
                    {
                        break;
                    }
                }
            }

            GM51WMacroLength = (byte)Macro_Length;
        }
        /// <summary>
        /// Console helper. It parses str as hex pairs into bytes 1 onward of a new command and
        /// sends it, then prints bytes 1 to 64 of the command beside bytes 1 to 64 of
        /// GetFeatureData, in eight rows of eight. An odd trailing character is ignored. A non-hex
        /// pair makes Convert.ToByte throw FormatException, and more than 64 pairs would index past
        /// the 65-byte array.
        /// </summary>
        public void send(string str)
        {
            Array.Clear(SetFeatureData, 0, 65);

            for (int i = 0; i < (str.Length / 2); i++)
            {
                string hex = str[i * 2].ToString() + str[(i * 2) + 1].ToString();
                SetFeatureData[i + 1] = Convert.ToByte(hex, 16);
            }

            WriteOutput();

            // GetFeatureData is printed without waiting for a reply, so the right half shows
            // whatever the last read stored, which may come from an earlier command.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {

                    // Values below 0x10 get an explicit leading zero, so 5 prints as " 05"; other
                    // values are right-aligned to width 3, so 0xAB prints as " AB".
                    if (SetFeatureData[i * 8 + j + 1] < 0x10)
                    {
                        Console.Write(string.Format(" 0{0:X}", SetFeatureData[i * 8 + j + 1]));
                    }
                    else
                    {
                        Console.Write(string.Format("{0,3:X}", SetFeatureData[i * 8 + j + 1]));
                    }
                }

                Console.Write("   |   ");

                for (int j = 0; j < 8; j++)
                {
                    if (GetFeatureData[i * 8 + j + 1] < 0x10)
                    {
                        Console.Write(string.Format(" 0{0:X}", GetFeatureData[i * 8 + j + 1]));
                    }
                    else
                    {
                        Console.Write(string.Format("{0,3:X}", GetFeatureData[i * 8 + j + 1]));
                    }
                }

                Console.WriteLine();

            }
            Console.WriteLine();
        }

        /// <summary>
        /// Repeats the body of WriteOutput inline for 0x52 0x40 and then waits on bSensor_R.
        /// ReadInput sets that flag for a 0x52 0x40 reply without parsing any of its bytes.
        /// </summary>
        public void GetSensor()
        {
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x40;

            WritingCom = true;
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0) return;

            EnumMouseType deviceType = DataCenter._MainWindow.MouseType;
            switch (deviceType)
            {
                case EnumMouseType.VERSA300Elite_MLG_Mouse:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
                case EnumMouseType.VERSA300Elite_MLG_Dongle:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
            }

            Thread.Sleep(10);
            WaitRead(ref bSensor_R);
        }

        /// <summary>
        /// Requests sensor sub-command 0x01. The listener decodes Lift, MotionSync and AngleSnap
        /// into MouseData[Profile] before it sets bSensor_R.
        /// </summary>
        public void GetSensor_New()
        {
            EnableRemoteControl();
            Thread.Sleep(100);

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;
            WriteOutput();
            WaitRead(ref bSensor_R);
        }

        /// <summary>
        /// Encodes the pending Lift_temp, MotionSync_Temp and AngleSnap_temp into the packet that
        /// ReadInput's 0x94 0x01 branch decodes. Byte 10 is 0x0F or 0x2F, whose high nibble is what
        /// the read side tests. Byte 12 starts at 0x8C (0x80 + 8 + 4), gains 1 for MotionSync and 2
        /// for AngleSnap, and carries the committed GearMode from bit 4 up. For example, GearMode 3
        /// with both options on gives 0x8C + 3 + 0x30 = 0xBF.
        /// </summary>
        public void SetSensor_New()
        {
            EnableRemoteControl();
            Thread.Sleep(100);

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;
            if(MouseData[Profile].Lift_temp == 0)
            {
                SetFeatureData[10] = 0x0F;
            }
            else
            {
                SetFeatureData[10] = 0x2F;
            }
            SetFeatureData[11] = 0x89;
            SetFeatureData[12] = 0x80 + 8 + 4;
            if (MouseData[Profile].MotionSync_Temp == 1) SetFeatureData[12] += 1;
            if (MouseData[Profile].AngleSnap_temp == 1) SetFeatureData[12] += 2;

            // GearMode values 0 to 7 fill bits 4 to 6 without touching the preset bits. From 8 up,
            // the shifted value reaches bit 7 and the byte addition wraps.
            byte GearMode_DPI = (byte)(MouseData[Profile].GearMode << 4);
            SetFeatureData[12] += GearMode_DPI;
            WriteOutput();
            WaitRead(ref bSensor_W);
        }

        /// <summary>
        /// Writes the pending DPILevel_temp with sub-address 0x00 0xFF in bytes 3 and 4 and 0x05 in
        /// byte 6. The listener sets bDPILevel_W only for a reply that carries the same
        /// sub-address.
        /// </summary>
        public void SetDPILevel()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x41;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0xFF;
            SetFeatureData[5] = MouseData[Profile].DPILevel_temp;
            SetFeatureData[6] = 0x05;
            WriteOutput();
            WaitRead(ref bDPILevel_W);
        }

        /// <summary>
        /// Sends 0x52 0x41 with sub-address 0x00 0xFF and reads the reply itself. If that reply
        /// does not echo 0x52 0x41, the method resends once through WriteOutput and reads again.
        /// DPILevel_cur is updated only from a reply that matches all four bytes. When a listener
        /// is running, ReadInput's 0x52 0x41 branch can also store DPILevel_cur.
        /// </summary>
        public void GetDPILevel()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x41;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0xFF;
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0) return;

            EnumMouseType deviceType = DataCenter._MainWindow.MouseType;
            switch(deviceType)
            {
                case EnumMouseType.VERSA300Elite_MLG_Mouse:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
                case EnumMouseType.VERSA300Elite_MLG_Dongle:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
            }

            // This direct read runs alongside the listener if one is alive, and both readers fill
            // GetFeatureData.
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Thread.Sleep(10);
            if (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x41)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x41;
                SetFeatureData[3] = 0x00;
                SetFeatureData[4] = 0xFF;
                WriteOutput();
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                if (GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x41 && GetFeatureData[3] == 0x00 && GetFeatureData[4] == 0xFF)
                {
                    MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                }
            }
            else
            {
                if (GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x41 && GetFeatureData[3] == 0x00 && GetFeatureData[4] == 0xFF)
                {
                    MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                }
            }
        }

        /// <summary>
        /// Encodes the five pending levels from DPIData_Int_temp into groups starting at bytes 5,
        /// 9, 13, 17 and 21, each holding the low byte and the high part twice in a row. For
        /// example, 300 becomes 300 - 256 = 44 with high part 1, giving bytes 0x2C 0x01 0x2C 0x01.
        /// Levels must lie between 0 and 767: outside that range Convert.ToByte throws
        /// OverflowException.
        /// </summary>
        public void SetDPIValue()
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x03;

            if (MouseData[Profile].DPIData_Int_temp[0] >= 512)
            {
                SetFeatureData[5] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 512);
                SetFeatureData[6] = 0x02;
                SetFeatureData[7] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 512);
                SetFeatureData[8] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[0] >= 256)
            {
                SetFeatureData[5] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 256);
                SetFeatureData[6] = 0x01;
                SetFeatureData[7] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 256);
                SetFeatureData[8] = 0x01;
            }
            else
            {
                SetFeatureData[5] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0]);
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0]);
                SetFeatureData[8] = 0x00;
            }
            
            if (MouseData[Profile].DPIData_Int_temp[1] >= 512)
            {
                SetFeatureData[9] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 512);
                SetFeatureData[10] = 0x02;
                SetFeatureData[11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 512);
                SetFeatureData[12] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[1] >= 256)
            {
                SetFeatureData[9] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 256);
                SetFeatureData[10] = 0x01;
                SetFeatureData[11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 256);
                SetFeatureData[12] = 0x01;
            }
            else
            {
                SetFeatureData[9] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1]);
                SetFeatureData[10] = 0x00;
                SetFeatureData[11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1]);
                SetFeatureData[12] = 0x00;
            }

            if (MouseData[Profile].DPIData_Int_temp[2] >= 512)
            {
                SetFeatureData[13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 512);
                SetFeatureData[14] = 0x02;
                SetFeatureData[15] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 512);
                SetFeatureData[16] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[2] >= 256)
            {
                SetFeatureData[13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 256);
                SetFeatureData[14] = 0x01;
                SetFeatureData[15] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 256);
                SetFeatureData[16] = 0x01;
            }
            else
            {
                SetFeatureData[13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2]);
                SetFeatureData[14] = 0x00;
                SetFeatureData[15] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2]);
                SetFeatureData[16] = 0x00;
            }

            if (MouseData[Profile].DPIData_Int_temp[3] >= 512)
            {
                SetFeatureData[17] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 512);
                SetFeatureData[18] = 0x02;
                SetFeatureData[19] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 512);
                SetFeatureData[20] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[3] >= 256)
            {
                SetFeatureData[17] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 256);
                SetFeatureData[18] = 0x01;
                SetFeatureData[19] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 256);
                SetFeatureData[20] = 0x01;
            }
            else
            {
                SetFeatureData[17] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3]);
                SetFeatureData[18] = 0x00;
                SetFeatureData[19] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3]);
                SetFeatureData[20] = 0x00;
            }

            if (MouseData[Profile].DPIData_Int_temp[4] >= 512)
            {
                SetFeatureData[21] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 512);
                SetFeatureData[22] = 0x02;
                SetFeatureData[23] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 512);
                SetFeatureData[24] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[4] >= 256)
            {
                SetFeatureData[21] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 256);
                SetFeatureData[22] = 0x01;
                SetFeatureData[23] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 256);
                SetFeatureData[24] = 0x01;
            }
            else
            {
                SetFeatureData[21] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4]);
                SetFeatureData[22] = 0x00;
                SetFeatureData[23] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4]);
                SetFeatureData[24] = 0x00;
            }

            WriteOutput();
            WaitRead(ref bDPIValue_W);
        }
        /// <summary>
        /// ReadInput decodes the reply into the committed DPIData_Int array and leaves
        /// DPIData_Int_temp alone, so pending edits survive a read.
        /// </summary>
        public void GetDPIValue()
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x03;
            WriteOutput();
            WaitRead(ref bDPIValue_R);
        }
        /// <summary>
        /// The dongle variant first sends the 0x0F 0x29 command of SetDongleDisConnect and then
        /// reads 0x52 0x98. Both variants store into the same MouseData[Profile].PollingRate field
        /// but complete on separate flags.
        /// </summary>
        public void GetPollingRate(bool IsDongle = false)
        {
            if (IsDongle)
            {
                SetDongleDisConnect();

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x98;
                WriteOutput();
                WaitRead(ref bPollingRate_D_R);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0xF0;
                WriteOutput();
                WaitRead(ref bPollingRate_R);
            }
        }

        /// <summary>
        /// The rate byte goes in byte 5, under sub-command 0x98 for the dongle or 0xF0 otherwise.
        /// ReadInput acknowledges these with bPollingRate_D_W and bPollingRate_W, respectively.
        /// </summary>
        public void SetPollingRate(byte pollingRate, bool IsDongle = false)
        {
            if (IsDongle)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[5] = pollingRate;
                WriteOutput();
                WaitRead(ref bPollingRate_D_W);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0xF0;
                SetFeatureData[5] = pollingRate;
                WriteOutput();
                WaitRead(ref bPollingRate_W);
            }
        }

        /// <summary>
        /// Byte 5 is taken from MouseData[Profile].LEDSleepMode, and byte 7 is fixed at 0x02; the
        /// reply sets bLEDSleepMode_W.
        /// </summary>
        public void SetLEDSleepMode(byte SleepMode)
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x90; 
            SetFeatureData[5] = MouseData[Profile].LEDSleepMode; 
            SetFeatureData[7] = 0x02;

            WriteOutput();
            WaitRead(ref bLEDSleepMode_W);
        }

        /// <summary>
        /// The listener stores byte 5 of the reply in MouseData[Profile].LEDSleepMode.
        /// </summary>
        public void GetLEDSleepMode()
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x90;

            WriteOutput();
            WaitRead(ref bLEDSleepMode_R);
        }
        public void GetGearMode()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;
            WriteOutput();
            WaitRead(ref bGearMode_R);
        }
        /// <summary>
        /// Uses sensor sub-command 0x04, whose reply ReadInput stores in
        /// MouseData[Profile].GearMode before it sets bGearMode_R.
        /// </summary>
        public void GetGearMode_New()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x04;
            WriteOutput();
            WaitRead(ref bGearMode_R);
        }
        /// <summary>
        /// Builds the same 0x94 0x01 sensor packet as SetSensor_New, but from the committed Lift,
        /// MotionSync, AngleSnap and GearMode fields of the current profile. The listener sets both
        /// bSensor_W and bGearMode_W for this reply, and this method waits on bGearMode_W.
        /// </summary>
        public void SetGearMode(byte Gearmode)
        {
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;
            if (MouseData[Profile].Lift == 0)
            {
                SetFeatureData[10] = 0x0F;
            }
            else
            {
                SetFeatureData[10] = 0x2F;
            }
            SetFeatureData[11] = 0x89;
            SetFeatureData[12] = 0x80;
            SetFeatureData[12] += 4 + 8;
            if (MouseData[Profile].MotionSync == 1) SetFeatureData[12] += 1;
            if (MouseData[Profile].AngleSnap == 1) SetFeatureData[12] += 2;

            byte GearMode_DPI = (byte)(MouseData[Profile].GearMode << 4);
            SetFeatureData[12] += GearMode_DPI;
            WriteOutput();
            WaitRead(ref bGearMode_W);
        }

        /// <summary>
        /// Sends the gear mode directly in byte 5 of sensor sub-command 0x04, the write counterpart
        /// of GetGearMode_New.
        /// </summary>
        public void SetGearMode_New(byte Gearmode)
        {
            EnableRemoteControl();
            Thread.Sleep(100);

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x04;
            SetFeatureData[5] = Gearmode;
            WriteOutput();
            WaitRead(ref bGearMode_W);
        }

        /// <summary>
        /// Sub-command 0x05 carries the value in byte 5. After the listener raises
        /// bDebouncingTime_W, this method pauses another 10 ms.
        /// </summary>
        public void SetDebouncingTime(byte DebouncingTime)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x05;
            SetFeatureData[5] = DebouncingTime;
            WriteOutput();
            WaitRead(ref bDebouncingTime_W);
            Thread.Sleep(10);
        }
        /// <summary>
        /// The listener stores byte 5 of the reply in MouseData[Profile].DebouncingTime.
        /// </summary>
        public void GetDebouncingTime()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x05;
            WriteOutput();
            WaitRead(ref bDebouncingTime_R);
        }

        /// <summary>
        /// Runs a fixed command sequence on a handle opened just for this call. The handle is held
        /// in a local variable that shadows the device field, so neither the field nor the
        /// listener's handle changes, but the shared report buffers are still overwritten. The type
        /// is matched as a string against the two enum member names, and any other string does
        /// nothing. The handle is closed at the end of each branch.
        /// </summary>
        public void SetPowerSaving_In(string MouseType)
        {
            if (MouseType == "VERSA300Elite_MLG_Mouse")
            {
                nint device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 3, 0, 1);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[3] = 0x02;
                SetFeatureData[5] = 0x01;
                // Writes sub-command 0x98 with 0x02 in byte 3 and 1 in byte 5; no reply is read
                // after this write.
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                HID_Basic.CloseDevice(device);
            }
            else if (MouseType == "VERSA300Elite_MLG_Dongle")
            {
                // Sends 0x0F 0x29 with a zero payload, enables remote control and writes the 0x98
                // setting. It then queries 0x0F 0x20 and stores bytes 5 to 8 of the reply in MAC_1
                // to MAC_4. If any of the four is non-zero, they are sent back with 0x0F 0x29, and
                // the enable and the 0x98 setting are repeated. The branch ends with 0x41 0x00.
                nint device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 3, 0, 1);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x29;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[3] = 0x02;
                SetFeatureData[5] = 0x01;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);

                Thread.Sleep(30);

                int cnt = 0;

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                cnt = 0;
                // The counter is incremented before the check, so at most 100 resends follow the
                // first query; after that the last reply's bytes are used.
                while (!(GetFeatureData[1] == 0x0F && GetFeatureData[2] == 0x20))
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);

                    cnt++;

                    if (cnt >= 100)
                    {
                        break;
                    }
                }

                MAC_1 = GetFeatureData[5];
                MAC_2 = GetFeatureData[6];
                MAC_3 = GetFeatureData[7];
                MAC_4 = GetFeatureData[8];

                if (MAC_1 != 0 || MAC_2 != 0 || MAC_3 != 0 || MAC_4 != 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x29;
                    SetFeatureData[5] = MAC_1;
                    SetFeatureData[6] = MAC_2;
                    SetFeatureData[7] = MAC_3;
                    SetFeatureData[8] = MAC_4;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(20);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x01;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                }

                Thread.Sleep(30);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                HID_Basic.CloseDevice(device);
            }
        }

        /// <summary>
        /// Mirrors SetPowerSaving_In, but writes 0 instead of 1 in byte 5 of each 0x98 setting and
        /// reads a reply after every write, again on a local handle that is closed at the end of
        /// each branch.
        /// </summary>
        public void SetPowerSaving_Out(string MouseType)
        {
            if (MouseType == "VERSA300Elite_MLG_Mouse")
            {
                nint device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 3, 0, 1);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[3] = 0x02;
                SetFeatureData[5] = 0x00;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                HID_Basic.CloseDevice(device);
            }
            else if (MouseType == "VERSA300Elite_MLG_Dongle")
            {
                // Runs the same steps as the dongle branch of SetPowerSaving_In, on a local
                // handle, with 0 in byte 5 of every 0x98 write.
                nint device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 3, 0, 1);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x29;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[3] = 0x02;
                SetFeatureData[5] = 0x00;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                Thread.Sleep(10);

                int cnt = 0;
                while (!(GetFeatureData[1] == 0x0F && GetFeatureData[2] == 0x20))
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);

                    cnt++;

                    if (cnt >= 100)
                    {
                        break;
                    }
                }

                MAC_1 = GetFeatureData[5];
                MAC_2 = GetFeatureData[6];
                MAC_3 = GetFeatureData[7];
                MAC_4 = GetFeatureData[8];

                // The echo of MAC_1 to MAC_4, the repeated enable, the 0x98 write and the closing
                // 0x41 0x00 all happen only when the query returned at least one non-zero byte
                // among bytes 5 to 8.
                if (MAC_1 != 0 || MAC_2 != 0 || MAC_3 != 0 || MAC_4 != 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x29;
                    SetFeatureData[5] = MAC_1;
                    SetFeatureData[6] = MAC_2;
                    SetFeatureData[7] = MAC_3;
                    SetFeatureData[8] = MAC_4;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x00;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x00;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);
                }

                HID_Basic.CloseDevice(device);
            }
        }
    }
}
