/*
 * Drives a USB HID mouse with request/reply reports. Each command method clears the shared 65-byte
 * SetFeatureData, puts a command group in byte 1, a subcommand in byte 2 and arguments after them,
 * and sends it. It then blocks in WaitRead on a flag field. The background ReadInput thread raises
 * that flag when a reply with the matching bytes lands in GetFeatureData, and it decodes the reply
 * into MouseData[Profile] or Version first. Init must run first: it opens the read handle, seeds
 * defaults, builds the macro lists and starts the reader thread. Commands must not overlap,
 * because all of them share one send buffer and one set of flags.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using System.Collections.Generic;


namespace MileTec
{
    /// <summary>
    /// Holds the device handles, the per-profile settings, the macro buffers and the reply flags as
    /// public fields, so UI code reads results straight from MouseData, Version and GM51MacroLength
    /// after a command returns.
    /// </summary>
    public class Class_Mouse_GM51
    {
        // 使用 HID 函式庫
        public IntPtr device = System.IntPtr.Zero; //device points to my USB device
        // Commands go out on a handle of their own, while ReadInput waits on device.
        private IntPtr commandDevice = System.IntPtr.Zero;

        // Vendor ID and Product ID
        public UInt16 VID_GM51 = Convert.ToUInt16("DB0", 16);
        /// <summary>
        /// Both IDs are parsed from hex text. Only this first pair is used to open handles, in
        /// Init, WriteOutput and GetSensor.
        /// </summary>
        public UInt16 PID_GM51 = Convert.ToUInt16("D51", 16);
        /// <summary>
        /// The alternate pair is consulted only by IsDeviceConnect; nothing in this class opens a
        /// handle with it.
        /// </summary>
        public UInt16 VID_GM51_1 = Convert.ToUInt16("DB0", 16);
        public UInt16 PID_GM51_1 = Convert.ToUInt16("F51", 16);

        /// <summary>
        /// Written only by ReadInput on a 0x12/0x20 reply. It stays empty until one arrives.
        /// </summary>
        public String Version = "";

        /// <summary>
        /// Set true by each WriteOutput and GetSensor call, and cleared only when ReadInput starts.
        /// </summary>
        public bool WritingCom = false;
        /// <summary>
        /// Byte 0 is never written by these commands, so it stays zero after each clear, and the
        /// payload starts at byte 1. Callers must not run two commands at once, because each builds
        /// its report in this single buffer.
        /// </summary>
        public byte[] SetFeatureData = new byte[65];   //Allocate a memory buffer equal to our endpoint size + 1
        /// <summary>
        /// Filled by the ReadInput thread and also read directly by GetMacro, so its contents at
        /// any moment belong to whichever reply arrived last.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];   //Allocate a memory buffer equal to our endpoint size + 1
        public byte[] GetFeedbackData = new byte[65];   //Allocate a memory buffer equal to our endpoint size + 1

        //GM51
        public Thread Thread_ReadInput = null;
        public event EventHandler Handler_Battery; //電量事件
        public bool Remotecontrol = false;
        /// <summary>
        /// One settings record per profile, indexed everywhere by Profile. Entries are null until
        /// Init or Reset creates them.
        /// </summary>
        public GM51W_Strust[] MouseData = new GM51W_Strust[3];
        /// <summary>
        /// Taken unchecked from byte 5 of a 0x52/0x00 reply. Any value above 2 makes the next
        /// MouseData[Profile] access throw IndexOutOfRangeException.
        /// </summary>
        public byte Profile = 0;
        public string GM51MacroKey = "";
        /// <summary>
        /// Counts 4-byte macro entries. GetMacro stores the count it found here, and SetMacroData
        /// sends this many entries.
        /// </summary>
        public byte GM51MacroLength = 0;
        public string GM51MacroData = "";
        public byte MaxMacroNumber = 200;
        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;

        public string MacroName = "";
        private byte MAC_1 = 0;
        private byte MAC_2 = 0;
        private byte MAC_3 = 0;
        private byte MAC_4 = 0;
        /// <summary>
        /// Empty until MacroDataToList adds MacroData_1..MacroData_30 in order, and GetMacro and
        /// SetMacroData index it directly. The list holds the same array objects, so writing
        /// MacroData[i] also changes MacroData_(i+1).
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        /// <summary>
        /// MacroDataToList fills each of these five lists with its own 30 arrays in the same order.
        /// </summary>
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();


        /// <summary>
        /// Each 40-byte block is one report's macro payload: ten 4-byte entries that map to report
        /// bytes 5..44.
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


        /// <summary>
        /// Same 40-byte layout as the MacroData blocks, reachable by index through MacroData_temp1.
        /// </summary>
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
        /// Each flag that ReadInput raises from the reader thread is consumed by WaitRead on the
        /// caller's thread, which clears it. Names ending in _R mark read replies and names ending
        /// in _W mark write acknowledgments.
        /// </summary>
        public bool bEn = false;
        public bool bDis = false;
        public bool bVer = false;
        public bool bConnect = false;
        public bool bProfile_R = false;
        public bool bProfile_W = false;
        public bool bButton_R = false;
        public bool bButton_W = false;
        public bool bMacroIndex_R = false;
        public bool bMacroIndex_W = false;
        public bool bMacro_R = false;
        public bool bMacro_W = false;
        public bool bPollingRate_R = false;
        public bool bPollingRate_W = false;
        public bool bSensor_R = false;
        public bool bSensor_W = false;
        public bool bSave = false;
        public bool bReset = false;
        public bool bGearMode_R = false;
        public bool bGearMode_W = false;


        //送值到元件
        private void WriteOutput()
        {
            // Every public command goes through here. It sends on commandDevice, opened on the
            // first send and kept until CloseDevice; the ReadInput thread reads from `device`.
            WritingCom = true;
            // A report whose group and subcommand bytes are both zero is neither sent nor followed
            // by a pause. For example, send with an empty string writes nothing.
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0)
            {
            }
            else
            {
                // The short-circuit opens commandDevice only while it is still zero, and the
                // assignment inside the condition keeps the handle for later sends. If opening
                // fails, nothing is written and the caller learns of it only when its WaitRead
                // times out.
                if (commandDevice != System.IntPtr.Zero || (commandDevice = HID_Basic.openMyDevice_Read(VID_GM51, PID_GM51, 1, 0, 1)) != System.IntPtr.Zero)
                    HID_Basic.WriteDeviceOutput(commandDevice, SetFeatureData, 65);
                // The 10 ms pause follows every attempted send, including one skipped because no
                // handle could be opened.
                System.Threading.Thread.Sleep(10);
            }
        }
        //關閉裝置
        public bool CloseDevice()
        {
            // The command handle is zeroed after closing so that the next send reopens it. Only
            // the result of closing device decides the return value, where 1 means success.
            HID_Basic.CloseDevice(commandDevice);
            commandDevice = System.IntPtr.Zero;
            int br = HID_Basic.CloseDevice(device);
            if (br == 1)
                return true;
            else
                return false;
        }
        //DPI功能
        public enum DPIFunction : byte
        {
            /// <summary>
            /// SetButton marks targets in 0xE8–0xEB, exactly these four codes, with a 1 in report
            /// byte 6.
            /// </summary>
            DPI_INC = 0xe8,
            DPI_DEC = 0xe9,
            DPI_INC_Cycle = 0xea,
            DPI_DEC_Cycle = 0xeb
        }

        //根據ID更換按鍵的細項功能
        public enum MediaFunction : byte
        {
            /// <summary>
            /// Passed to SetButton as targets, these codes get 0 in byte 6, unlike the DPI codes.
            /// </summary>
            PLAY_PAUSE = 0xf0,
            STOP = 0xf1,
            PRE_TRACK = 0xf2,
            NEXT_TRACK = 0xf3,
            MUTE = 0xf4,
            VOL_DEC = 0xf5,
            VOL_INC = 0xf6
        }
        //等待固件回傳
        private bool WaitRead(ref bool b)
        {
            // Polls about every millisecond for at most 2000 rounds, which is two seconds or more.
            // It returns whether the flag was raised, and the flag is always cleared on exit so
            // it is ready for the next command.
            int i = 0;
            while (!b && i < 2000)
            {
                System.Threading.Thread.Sleep(Convert.ToInt32(1));
                i++;
            }
            bool got = b;
            b = false;
            return got;
        }
        //DataEventArgs
        public class ButtonDataEventArgs : EventArgs
        {
            //按鍵代碼
            public Byte ButtonNum { get; set; }
        }
        //裝置檢查
        public bool IsDeviceConnect()
        {
            // The device counts as connected if either ID pair is present. Save uses this to stop
            // retrying once the mouse is gone.
            if (HID_Basic.IsDeviceConnect(VID_GM51, PID_GM51, 0, 0) == 1)
                return true;
            else if (HID_Basic.IsDeviceConnect(VID_GM51_1, PID_GM51_1, 0, 0) == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Appends rather than replacing, so each call adds another 30 references to every list.
        /// GetMacro and SetMacroData only touch indices 0..29, so a repeated call does not change
        /// what they reach.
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
        //函式庫啟用
        public bool Init()
        {
            // device is opened only when the main window's selected mouse type is GM51. Otherwise
            // device keeps its previous value, which on a fresh instance is zero, so Init returns
            // false.
            if(DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51)
                device = HID_Basic.openMyDevice_Read(VID_GM51, PID_GM51, 1, 0, 1); //VID & PID

            if (device != System.IntPtr.Zero)
            {
                // Fresh records replace any settings already held for all three profiles.
                MouseData[0] = new GM51W_Strust();
                MouseData[1] = new GM51W_Strust();
                MouseData[2] = new GM51W_Strust();

                // Defaults and macro lists are set up on a thread-pool task that Init does not
                // wait for. A command issued right after Init can therefore still find MacroData
                // empty.
                Task.Run(() => {
                    for (int i = 0; i < 3; i++)
                    {
                        // Only the pending DPI values are seeded here. DPIData itself keeps
                        // whatever GM51W_Strust starts with until a 0x52/0x40 reply arrives.
                        MouseData[i].DPIData_temp[0] = 3;
                        MouseData[i].DPIData_temp[1] = 7;
                        MouseData[i].DPIData_temp[2] = 15;
                        MouseData[i].DPIData_temp[3] = 31;
                        MouseData[i].DPIData_temp[4] = 63;
                    }
                    MacroDataToList();
                });
                // At most one reader thread is started per instance. A later Init reuses it, and
                // it passes the current value of device on each read.
                if (Thread_ReadInput == null)
                {
                Thread_ReadInput = new Thread(ReadInput);
                // Background, so the endless read loop does not keep the process alive on exit.
                Thread_ReadInput.IsBackground = true;

                Thread_ReadInput.Start();
                }
                return true;

            }
            else
                return false;
        }


        //接收元件
        public void ReadInput()
        {
            // Any exception ends the loop and the thread after one log line. From then on no flag
            // is raised, and every WaitRead runs to its timeout.
            try
            {
                WritingCom = false;
                System.Array.Clear(GetFeatureData, 0, 65);
                EventArgs e = EventArgs.Empty;
                while (true)
                {
                    // The reply lands in GetFeatureData and is dispatched on byte 1, the same
                    // position where the commands put their group byte. Unmatched groups and
                    // subcommands are dropped without raising a flag.
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    switch (GetFeatureData[1])
                    {
                        //啟用
                        case (byte)0x41:
                            // 0x80 confirms enable and 0x00 disable. Other subcommands, such as
                            // the 0x03 that Reset sends, raise nothing.
                            if (GetFeatureData[2] == 0x80)
                                bEn = true;
                            else if (GetFeatureData[2] == 0x00)
                                bDis = true;
                            break;
                        //version
                        case 0x12:
                            if (GetFeatureData[2] == 0x20)
                            {
                                // The version is assembled from the ASCII characters at bytes 11,
                                // 15, 17, 21 and 23, in the shape "a.bc.de". GetFWVersion returns
                                // it.
                                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." +
                                                Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
                                bVer = true;
                            }
                            break;
                        // The save and reset echoes sleep 100 ms on the reader thread before
                        // raising their flag. No other report is read during that time, and the
                        // waiting caller resumes only afterwards.
                        case 0x50:
                            if (GetFeatureData[2] == 0x55)
                            {
                                System.Threading.Thread.Sleep(100);
                                bSave = true;
                            }
                            else if (GetFeatureData[2] == 0x10)
                            {
                                System.Threading.Thread.Sleep(100);
                                bReset = true;
                            }
                            break;
                        // Write acknowledgments are routed by subcommand to the flag each setter
                        // waits on. Gear mode also needs byte 3 to equal 1, matching what
                        // SetGearMode sends.
                        case 0x51:
                            switch (GetFeatureData[2])
                            {
                                // SetProfile sends subcommand 0, so this case is its
                                // acknowledgment.
                                case 0x00:
                                    bProfile_W = true;
                                    break;
                                case 0x18:
                                    bMacroIndex_W = true;
                                    break;
                                case 0x20:
                                    bButton_W = true;
                                    break;
                                case 0x40:
                                    bSensor_W = true;
                                    break;
                                case 0xF0:
                                    bPollingRate_W = true;
                                    break;
                                case 0x94:
                                    switch (GetFeatureData[3])
                                    {
                                        case 0x01:
                                            bGearMode_W = true;
                                            break;
                                    }
                                    break;
                            }

                            break;
                        case 0x52:


                                switch (GetFeatureData[2])
                            {
                                case 0x00:
                                    // From here on every MouseData access, both in this thread and
                                    // in the callers, uses the new profile.
                                    Profile = GetFeatureData[5];
                                    bProfile_R = true;
                                    break;
                                case 0x18:
                                    // In these replies byte 3 is the macro index that was asked
                                    // for and byte 5 is a button code, where code minus 0xB0 gives
                                    // the slot. For example, byte 3 = 4 with byte 5 = 0xB2 stores
                                    // 4 in ButtonData[2]. Other byte-5 values store nothing but
                                    // still raise the flag.
                                    switch (GetFeatureData[5])
                                    {
                                        case 0xB0:
                                            MouseData[Profile].ButtonData[0] = GetFeatureData[3];
                                            MouseData[Profile].ButtonData_CurrentMacro[0] = GetFeatureData[3];
                                            break;
                                        case 0xB2:
                                            MouseData[Profile].ButtonData[2] = GetFeatureData[3];
                                            MouseData[Profile].ButtonData_CurrentMacro[2] = GetFeatureData[3];
                                            break;
                                        case 0xB1:
                                            MouseData[Profile].ButtonData[1] = GetFeatureData[3];
                                            MouseData[Profile].ButtonData_CurrentMacro[1] = GetFeatureData[3];
                                            break;
                                        case 0xB4:
                                            MouseData[Profile].ButtonData[4] = GetFeatureData[3];
                                            MouseData[Profile].ButtonData_CurrentMacro[4] = GetFeatureData[3];
                                            break;
                                        case 0xB3:
                                            MouseData[Profile].ButtonData[3] = GetFeatureData[3];
                                            MouseData[Profile].ButtonData_CurrentMacro[3] = GetFeatureData[3];
                                            break;
                                    }
                                    bMacroIndex_R = true;
                                    break;
                                case 0x20:
                                    // 176 is 0xB0, so button codes 0xB0–0xB4 map to slots 0–4. For
                                    // example, 0xB3 % 176 = 3.
                                    int numtemp = GetFeatureData[3]%176;
                                    switch (GetFeatureData[5])
                                    {
                                        // 0xFF means the button keeps its own function and is
                                        // stored as its real code. 0x00 is stored as 0xFF, the
                                        // value SetButton turns back into 0x00 when sending. Any
                                        // other value is the assigned function itself.
                                        case 0xFF:
                                            MouseData[Profile].ButtonData_Temp[numtemp] = MouseData[Profile].ButtonRealCode[numtemp];
                                            break;
                                        case 0x00:
                                            MouseData[Profile].ButtonData_Temp[numtemp] = 0xFF;
                                            break;
                                        default:
                                            MouseData[Profile].ButtonData_Temp[numtemp] = GetFeatureData[5];
                                            break;
                                    }
                                    bButton_R = true;
                                    break;
                                case 0x40:
                                    // Layout shared with SetSensor: byte 5 is the current level,
                                    // bytes 7..11 are the five DPI values, and bytes 17..21 are
                                    // the five zoom values.
                                    MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                                    for (int i = 0; i <5; i++)
                                    {
                                        MouseData[Profile].DPIData[i] = GetFeatureData[i + 7];
                                        MouseData[Profile].DPIData_Zoom[i] = GetFeatureData[i + 17];
                                    }
                                    // Byte 23 holds lift plus angle snap. A value of 3 or 5 is
                                    // read as snap on, and lift is the remainder. For example, 5
                                    // gives AngleSnap 1 and Lift 4, while 2 gives AngleSnap 0 and
                                    // Lift 2.
                                    if (GetFeatureData[23] == 0x03 || GetFeatureData[23] == 0x05)
                                        MouseData[Profile].AngleSnap = 0x01;
                                    else
                                        MouseData[Profile].AngleSnap = 0x00;
                                    MouseData[Profile].Lift = (byte)(GetFeatureData[23] - MouseData[Profile].AngleSnap);
                                    // SetSensor writes byte 24 as 8 for motion sync plus GearMode,
                                    // so any value of 8 or more reads as motion sync on. Gear mode
                                    // is not taken back from this byte.
                                    if (GetFeatureData[24] >= 8)
                                        MouseData[Profile].MotionSync = 1;
                                    else
                                        MouseData[Profile].MotionSync = 0;
                                    bSensor_R = true;
                                    break;
                                case 0xF0:
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    bPollingRate_R = true;
                                    break;
                                case 0x94:
                                    switch (GetFeatureData[3])
                                    {
                                        case 0x01:
                                            MouseData[Profile].GearMode = GetFeatureData[5];
                                            bGearMode_R = true;
                                            break;
                                    }
                                    break;


                            }
                            break;
                        // Subcommands 0x10 and 0x11 carry the macro chunks that GetMacro waits
                        // for, and 0x00 acknowledges a macro write.
                        case 0x53:
                            switch (GetFeatureData[2])
                            {
                                case 0x10:
                                case 0x11:
                                    bMacro_R = true;
                                    break;
                                case 0x00:
                                    bMacro_W = true;
                                    break;
                                
                            }

                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Logs bytes 0 and 1 of the last command sent, not of the reply, together with the
                // exception message.
                DataCenter._MainWindow.WriteLog("ReadInput : " + SetFeatureData[0] + " / " + SetFeatureData[1] + " : " + e.Message);
            }
        }
        /// <summary>
        /// Several setters call this first. The wait result is ignored, so a caller carries on
        /// after the timeout even without an enable echo.
        /// </summary>
        public void EnableRemoteControl()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            WriteOutput();
            WaitRead(ref bEn);
        }
        public void DisableRemoteControl()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            WriteOutput();
            WaitRead(ref bEn);
            System.Threading.Thread.Sleep(100);
        }
        //存檔
        public void Save()
        {
            // The save flag is cleared so that an old echo cannot end the wait.
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            bSave = false;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            bool saved = WaitRead(ref bSave);
            System.Threading.Thread.Sleep(10);
            // Resends, at most 3 times as each wait takes 2 s or more, until the reader thread
            // reports the 0x50/0x55 echo or the device is no longer connected.
            int waitlevel = 0;
            while (!saved && IsDeviceConnect() && waitlevel < 3)
            {
                waitlevel++;
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;
                WriteOutput();
                System.Threading.Thread.Sleep(10);
                saved = WaitRead(ref bSave);
                System.Threading.Thread.Sleep(10);
            }
            // This final pause comes after the last attempt whether or not the save was
            // acknowledged, and Save reports no result.
            System.Threading.Thread.Sleep(100);
        }
        public string GetFWVersion()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;
            // This bypasses WriteOutput, so it sends on device and WritingCom is not set. It waits
            // for the reader thread to report the reply.
            bVer = false;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            bool got = WaitRead(ref bVer);
            System.Threading.Thread.Sleep(10);
            int waitlevel = 0;
            // Gives up after 3 retries, as each wait takes 2 s or more, and Version then keeps its
            // previous value.
            while (!got)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                got = WaitRead(ref bVer);
                System.Threading.Thread.Sleep(10);
                // Trace of the retry count: waitlevel 0 and 1 increment and loop again, and 2
                // breaks. That gives four requests at most, counting the first, unless a reply
                // ends the loop sooner.
                if (waitlevel >= 2)
                {
                    break;
                }
                waitlevel++;
            }

            return Version;
        }
        //讀取按鍵資料

        public void GetButtonData()
        {
            // All five slots start at 0xFF, so afterwards 0xFF means no macro-index reply named
            // that button.
            for (int i = 0; i < 5; i++)
                MouseData[Profile].ButtonData[i] = 0xFF;




            // Asks for macro indices 0..29, one report each. A reply naming a button writes that
            // index into its slot, so a later index overwrites an earlier one for the same button.
            // Each unanswered request costs about two seconds.
            for (byte i = 0; i < 30; i++)
            {


                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = (byte)0x52;
                SetFeatureData[2] = (byte)0x18;
                SetFeatureData[3] = (byte)i;
                WriteOutput();

                WaitRead(ref bMacroIndex_R);
            }

            for (byte i = 0; i < 5; i++)
            {
                // A button still at 0xFF has no macro, so its plain assignment is queried by its
                // real code and ReadInput stores it in ButtonData_Temp. A button with a macro
                // copies the macro index there instead.
                if (MouseData[Profile].ButtonData[i] == 0xFF)
                {
                    System.Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = (byte)0x52;
                    SetFeatureData[2] = 0x20;
                    SetFeatureData[3] = (byte)MouseData[Profile].ButtonRealCode[i];
                    WriteOutput();
                    WaitRead(ref bButton_R);
                }
                else
                    MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonData[i];


                // ButtonData ends up holding either the macro index or the plain function,
                // whichever applies, and ButtonData_Temp holds the same value.
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonData_Temp[i];
            }
        }

        //設定按鍵資料
        public void SetButton(Byte Source, Byte Target)
        {
            // The in-app 0xFF for a button's own function goes to the device as 0x00, the reverse
            // of ReadInput's mapping.
            if (Target == 0xFF)
                Target = 0x00;
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = (byte)0x51;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = Source;
            SetFeatureData[5] = Target;
            // Byte 6 is 1 only for DPIFunction codes. For example, 0xEA sends 1 and 0xF0 sends 0.
            SetFeatureData[6] = (byte)((Target >= 0xE8 && Target <= 0xeb) ? 0x01 : 0x00);
            WriteOutput();
            WaitRead(ref bButton_W);

        }

        //設定profile
        public void SetProfile(byte profile)
        {
            // Remote control is enabled before the switch. The write carries subcommand 0 with the
            // profile in byte 5.
            EnableRemoteControl();
            int count = 0;
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[5] = profile;
            WriteOutput();
            WaitRead(ref bProfile_W);
            // Rereads the active profile until ReadInput reports the requested one, at most 10
            // times. A device that never switches blocks for about 20 seconds or more, on top of
            // the write wait.
            while (Profile != profile && count < 10)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                WriteOutput();
                WaitRead(ref bProfile_R);
                count++;
                System.Threading.Thread.Sleep(10);
            }
        }
        //取得profile
        public void GetProfile()
        {
            
            // Profile changes only if the reply arrives. Otherwise it keeps its old value.
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            WriteOutput();
            WaitRead(ref bProfile_R);
        }
        public void Reset()
        {
            
            // ReadInput raises no flag for the 0x41/0x03 report, so a fixed 20 ms pause follows it
            // instead of a wait.
            EnableRemoteControl();
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x03;
            WriteOutput();
            System.Threading.Thread.Sleep(20);

            // ReadInput answers the 0x50/0x10 echo by raising bReset after its own 100 ms delay.
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x10;
            SetFeatureData[5] = 0x01;
            WriteOutput();
            WaitRead(ref bReset);




            // Local state is rebuilt whether or not the reset was acknowledged. All three profiles
            // get new records with pending values at their defaults and Data_Init raised.
            MouseData[0] = new GM51W_Strust();
            MouseData[1] = new GM51W_Strust();
            MouseData[2] = new GM51W_Strust();
            for (int i = 0; i < 3; i++)
            {
                MouseData[i].Data_Init = true;
                MouseData[i].DPILevel_temp = 2;
                MouseData[i].DPIData_temp[0] = 3;
                MouseData[i].DPIData_temp[1] = 7;
                MouseData[i].DPIData_temp[2] = 15;
                MouseData[i].DPIData_temp[3] = 31;
                MouseData[i].DPIData_temp[4] = 63;
                MouseData[i].AngleSnap_temp = 0;
                MouseData[i].Lift_temp = (byte)2;
                MouseData[i].MotionSync = 0;
                MouseData[i].GearMode = 0;
                MouseData[i].PollingRate = 1;


            }

            System.Threading.Thread.Sleep(100);

            // Only the current profile's buttons are set back to their real codes. The other two
            // keep what their new records start with.
            for (int i = 0; i < 5; i++)
            {
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonRealCode[i];
                MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonRealCode[i];
            }
        }
        public void DisableMacro(Byte Button)
        {
            // The index comes from ButtonData_CurrentMacro, which only 0x52/0x18 replies fill, so
            // GetButtonData or GetMacro must have seen this button first. Button is a 0xB0-based
            // code. This report sends 0xFF and 0x3F, where SetMacroIndex sends the button code and
            // 0x3C.
            Byte MacroIndex = MouseData[Profile].ButtonData_CurrentMacro[Button % 176];
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            SetFeatureData[5] = 0xFF;
            SetFeatureData[6] = 0x3F;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }
        //設定按鍵
        public void SetMacroIndex(Byte Button)
        {
            // The index is read from ButtonData, so the caller must already have put the macro
            // index in the button's slot. For example, Button 0xB1 uses ButtonData[1].
            Byte MacroIndex = MouseData[Profile].ButtonData[Button % 176];
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            SetFeatureData[5] = Button;
            SetFeatureData[6] = 0x3C;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }
        //設定宏資料
        public void SetMacroData()
        {
            // Example: a length of 23 gives three reports with counts 10, 10 and 3, from
            // MacroData[0..2]. The first uses subcommand 0 and the rest use 1. All 40 bytes of a
            // block are copied every time, so the unused tail of the last block goes out as
            // stored.
            int macroLengthTemp = GM51MacroLength;
            int MacroOffset = 0;
            if (macroLengthTemp > 0)
            {
                while (macroLengthTemp > 0)
                {
                    
                    System.Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = (byte)((MacroOffset == 0) ? 0x00 : 0x01);

                    SetFeatureData[3] = (byte)((macroLengthTemp >= 10) ? 10 : macroLengthTemp);
                    macroLengthTemp = macroLengthTemp - 10;
                    for (int i = 5; i < 45; i++)
                        SetFeatureData[i] = MacroData[MacroOffset][i-5];
                    
                    MacroOffset++;
                    WriteOutput();
                    System.Threading.Thread.Sleep(10);
                }
            }
            else if (macroLengthTemp == 0)
            {
                // A zero length still sends one report with count 0 and the bytes of the first
                // block.
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x53;

                SetFeatureData[2] = (byte)((MacroOffset == 0) ? 0x00 : 0x01);
                SetFeatureData[3] = (byte)((macroLengthTemp >= 10) ? 10 : macroLengthTemp);
                macroLengthTemp = macroLengthTemp - 10;

                for (int i = 5; i < 45; i++)
                    SetFeatureData[i] = MacroData[MacroOffset][i-5];
                
                MacroOffset++;
                WriteOutput();
                System.Threading.Thread.Sleep(10);
            }

            // This closing report follows the data in every case. No flag is waited on anywhere in
            // this method; only 10 ms pauses separate the reports.
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x01;            
            SetFeatureData[3] = 0x01;
            SetFeatureData[6] = 0xFC;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
        }
        /// <summary>
        /// All 30 blocks are cleared first, so a short macro leaves zeros after its end. The index
        /// query that follows also updates ButtonData for the button named in the reply.
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {
            for (int i = 0; i < 30; i++)
                System.Array.Clear(MacroData[i], 0, 40);
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref bMacroIndex_R);
            int count;
            count = 0;
            bool b = false;
            System.Array.Clear(MacroData[0], 0, 40);
            // The first chunk is requested with subcommand 0x10 and a count of 10; continuation
            // chunks use 0x11.
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x10;
            SetFeatureData[3] = 0x0A;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref bMacro_R);
            // Copies the payload and checks the second byte of each entry. 0x3C or 0x5C counts the
            // entry, and anything else ends the macro. For example, if the third entry's second
            // byte is 0x00, count stops at 2 and the copy stops after that entry's first byte.
            for (int i = 5; i < 45; i++)
            {
                MacroData[0][i-5] = GetFeatureData[i];
                if (((i-5) % 4 == 0))
                {
                    if ((GetFeatureData[i + 1] != 0x3C) && (GetFeatureData[i + 1] != 0x5C))
                    {
                        b = true;
                        break;
                    }
                    count++;
                }
                
            }
            // Continuation chunks are read only while every entry so far was valid, up to 29 more,
            // each into the next block.
            if (b == false)
            {
                // Each continuation chunk is waited on, and the method then copies the reply the
                // reader thread stored.
                for (int i = 1; i < 30; i++)
                {
                    System.Array.Clear(MacroData[i], 0, 40);
                    System.Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 0x0A;
                    WriteOutput();
                    System.Threading.Thread.Sleep(10);
                    WaitRead(ref bMacro_R);
                    for (int j = 5; j < 45; j++)
                    {
                        MacroData[i][j-5] = GetFeatureData[j];
                        if (((j-5) % 4 == 0))
                        {
                            if ((GetFeatureData[j + 1] != 0x3C) && (GetFeatureData[j + 1] != 0x5C))
                            {
                                b = true;
                                break;
                            }
                            count++;
                        }
                    }
                    if (b == true)
                    {
                        break;
                    }
                }
            }

            // count can reach 300 (30 blocks × 10), but the byte cast keeps only the low 8 bits,
            // so 300 would be stored as 44.
            GM51MacroLength =(byte)count;


        }

        /// <summary>
        /// Reads the string two characters at a time as hex into bytes 1 onward. For example,
        /// "5240" gives byte 1 = 0x52 and byte 2 = 0x40. An odd final character is ignored, a
        /// non-hex pair throws FormatException, and more than 128 characters run past the buffer.
        /// </summary>
        public void send(String str)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            for (int i = 0; i < (str.Length / 2); i++)
            {
                string temp = str[i * 2].ToString() + str[i * 2 + 1].ToString();
                SetFeatureData[i + 1] = Convert.ToByte(temp, 16);
            }
            WriteOutput();
            // Prints bytes 1..64 of the sent report and of the last received report side by side,
            // eight per row. Nothing waits here, so the right column may still show an earlier
            // reply.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Values below 16 get their leading zero by hand, and others use a width of 3,
                    // so every cell is three characters. For example, 0x5 prints " 05" and 0x52
                    // prints " 52".
                    if (SetFeatureData[i * 8 + j + 1] < 16)
                        Console.Write(string.Format(" 0{0:X}", SetFeatureData[i * 8 + j + 1]));
                    else
                        Console.Write(string.Format("{0,3:X}", SetFeatureData[i * 8 + j + 1]));
                }
                Console.Write("   |   ");
                for (int j = 0; j < 8; j++)
                {
                    if (GetFeatureData[i * 8 + j + 1] < 16)
                        Console.Write(string.Format(" 0{0:X}", GetFeatureData[i * 8 + j + 1]));
                    else
                        Console.Write(string.Format("{0,3:X}", GetFeatureData[i * 8 + j + 1]));
                }
                Console.WriteLine();
            }
            Console.WriteLine();
        }
        /// <summary>
        /// Does WriteOutput's work inline, with the wait inside the send branch. The reply
        /// refreshes the current profile's DPI, zoom, lift, angle snap and motion sync.
        /// </summary>
        public void GetSensor()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = (byte)0x52;
            SetFeatureData[2] = 0x40;
            WritingCom = true;
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0)
            {
            }
            else
            {
                if (commandDevice != System.IntPtr.Zero || (commandDevice = HID_Basic.openMyDevice_Read(VID_GM51, PID_GM51, 1, 0, 1)) != System.IntPtr.Zero)
                    HID_Basic.WriteDeviceOutput(commandDevice, SetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                WaitRead(ref bSensor_R);
            }
        }
        public void SetSensor()
        {
            // Writes the current profile's pending *_temp values. The five DPI values go out
            // twice, in bytes 7..11 and again in 12..16, while ReadInput reads back only 7..11.
            EnableRemoteControl();
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x40;
            SetFeatureData[5] = MouseData[Profile].DPILevel_temp;
            SetFeatureData[6] = 0x05;
            SetFeatureData[7] = MouseData[Profile].DPIData_temp[0];
            SetFeatureData[8] = MouseData[Profile].DPIData_temp[1];
            SetFeatureData[9] = MouseData[Profile].DPIData_temp[2];
            SetFeatureData[10] = MouseData[Profile].DPIData_temp[3];
            SetFeatureData[11] = MouseData[Profile].DPIData_temp[4];
            SetFeatureData[12] = MouseData[Profile].DPIData_temp[0];
            SetFeatureData[13] = MouseData[Profile].DPIData_temp[1];
            SetFeatureData[14] = MouseData[Profile].DPIData_temp[2];
            SetFeatureData[15] = MouseData[Profile].DPIData_temp[3];
            SetFeatureData[16] = MouseData[Profile].DPIData_temp[4];

            SetFeatureData[17] = MouseData[Profile].DPIData_Zoom_temp[0];
            SetFeatureData[18] = MouseData[Profile].DPIData_Zoom_temp[1];
            SetFeatureData[19] = MouseData[Profile].DPIData_Zoom_temp[2];
            SetFeatureData[20] = MouseData[Profile].DPIData_Zoom_temp[3];
            SetFeatureData[21] = MouseData[Profile].DPIData_Zoom_temp[4];
            
            // For example, Lift_temp 2 plus AngleSnap_temp 1 gives 3, which ReadInput reads back
            // as snap on with lift 2.
            SetFeatureData[23] = (byte) (MouseData[Profile].Lift_temp + MouseData[Profile].AngleSnap_temp);
            if (MouseData[Profile].MotionSync_Temp == 1)
            {
                SetFeatureData[24] = 0x08;
            }
            else
                SetFeatureData[24] = 0x00;

            // Adds GearMode, not a pending value. For example, motion sync on with GearMode 1
            // sends 9.
            SetFeatureData[24] += MouseData[Profile].GearMode;

            WriteOutput();
            WaitRead(ref bSensor_W);
        }
        /// <summary>
        /// Builds the same report as SetSensor but does not enable remote control first.
        /// </summary>
        public void SetDPI()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x40;
            SetFeatureData[5] = MouseData[Profile].DPILevel_temp;
            SetFeatureData[6] = 0x05;
            SetFeatureData[7] = MouseData[Profile].DPIData_temp[0];
            SetFeatureData[8] = MouseData[Profile].DPIData_temp[1];
            SetFeatureData[9] = MouseData[Profile].DPIData_temp[2];
            SetFeatureData[10] = MouseData[Profile].DPIData_temp[3];
            SetFeatureData[11] = MouseData[Profile].DPIData_temp[4];
            SetFeatureData[12] = MouseData[Profile].DPIData_temp[0];
            SetFeatureData[13] = MouseData[Profile].DPIData_temp[1];
            SetFeatureData[14] = MouseData[Profile].DPIData_temp[2];
            SetFeatureData[15] = MouseData[Profile].DPIData_temp[3];
            SetFeatureData[16] = MouseData[Profile].DPIData_temp[4];

            SetFeatureData[17] = MouseData[Profile].DPIData_Zoom_temp[0];
            SetFeatureData[18] = MouseData[Profile].DPIData_Zoom_temp[1];
            SetFeatureData[19] = MouseData[Profile].DPIData_Zoom_temp[2];
            SetFeatureData[20] = MouseData[Profile].DPIData_Zoom_temp[3];
            SetFeatureData[21] = MouseData[Profile].DPIData_Zoom_temp[4];



            SetFeatureData[23] = (byte)(MouseData[Profile].Lift_temp + MouseData[Profile].AngleSnap_temp);
            if (MouseData[Profile].MotionSync_Temp == 1)
            {
                SetFeatureData[24] = 0x08;
            }
            else
                SetFeatureData[24] = 0x00;

            SetFeatureData[24] += MouseData[Profile].GearMode;




            WriteOutput();
            WaitRead(ref bSensor_W);
        }
        /// <summary>
        /// The reply's byte 5 becomes MouseData[Profile].PollingRate.
        /// </summary>
        public void GetPollingRate()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0xF0;
            WriteOutput();
            WaitRead(ref bPollingRate_R);
        }
        /// <summary>
        /// The value goes out unchanged in byte 5, the position ReadInput reads it from. MouseData
        /// is not updated here, so GetPollingRate is needed to refresh it.
        /// </summary>
        public void SetPollingRate(byte pollingRate)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0xF0;
            SetFeatureData[5] = pollingRate;
            WriteOutput();
            WaitRead(ref bPollingRate_W);
        }
        /// <summary>
        /// ReadInput accepts only byte 3 = 1 for this subcommand. A reply with another byte 3
        /// raises no flag, and this call then waits the full timeout.
        /// </summary>
        public void GetGearMode()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;
            WriteOutput();
            WaitRead(ref bGearMode_R);
        }
        public void SetGearMode(byte Gearmode)
        {
            // Remote control is enabled before the write. As with SetPollingRate, MouseData keeps
            // its old GearMode until GetGearMode reads it back.
            EnableRemoteControl();
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;
            SetFeatureData[5] = Gearmode;
            WriteOutput();
            WaitRead(ref bGearMode_W);
        }
    }
}
