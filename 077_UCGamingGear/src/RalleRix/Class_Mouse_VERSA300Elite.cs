/*
 * Talks to a HID mouse and its dongle through 65-byte reports whose byte 1 is a command and byte 2
 * a sub-command, which replies echo back. Most command methods clear SetFeatureData, fill those
 * bytes and their arguments, send through WriteOutput (which reopens the handle for the current
 * MouseType on every send), and then block in WaitRead on one b... flag. A background thread
 * running ReadInput reads every incoming report into GetFeatureData and dispatches on its bytes 1
 * and 2. It copies values into MouseData[Profile], Version, Battery_cur or Profile, then raises
 * the matching flag. Dongle pairing, firmware version, DPI level and power-saving methods instead
 * read replies themselves in short retry loops, sharing the same buffer. Init must run first: it
 * opens the handle, starts the listener and, on a background task, builds the three profile
 * records and the macro row lists.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalleRix
{
    /// <summary>
    /// Holds one device's whole session: the handle, two shared 65-byte report buffers, three
    /// per-profile records, thirty-row macro tables and one reply flag per command. The buffers and
    /// flags are plain fields used by both the caller's thread and the listener thread, so commands
    /// must be issued one at a time. A second command started while another waits overwrites
    /// SetFeatureData and can take the other's flag.
    /// </summary>
    public class Class_Mouse_VERSA300Elite
    {
        public bool IsCurrentDongle = false;
        /// <summary>
        /// Set to true by WriteOutput and GetSensor on every send attempt, and back to false only
        /// when ReadInput starts, so once a command has been sent it stays true until a listener is
        /// started again.
        /// </summary>
        public bool WritingCom = false;
        /// <summary>
        /// The background listener running ReadInput. Init creates it only while this field is
        /// null, and SetDongleConnect aborts a live one and replaces it. Save and
        /// GetBattery_Outside check IsAlive to decide whether to read replies themselves or leave
        /// them to the listener.
        /// </summary>
        public Thread Thread_ReadInput = null;
        public bool Remotecontrol = false;
        /// <summary>
        /// Index of the active record in MouseData; within this class it is set only from byte 5 of
        /// a 0x52/0x00 reply. Every per-profile read and write goes through MouseData[Profile], so
        /// the value must be 0, 1 or 2. A larger reply value makes the next such access throw
        /// IndexOutOfRangeException, which inside ReadInput ends the listener through its general
        /// catch.
        /// </summary>
        public byte Profile = new byte();
        /// <summary>
        /// Number of 4-byte macro entries. GetMacro sets it from the entries it counted;
        /// SetMacroData reads it to decide how many 0x53 chunks of up to ten entries to send.
        /// </summary>
        public byte GM51WMacroLength;
        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;
        /// <summary>
        /// True when the last decoded 0x0F battery byte had its top bit set; set together with
        /// Battery_cur by the 0x0F battery case in ReadInput and by the dongle path of
        /// GetBattery_Outside.
        /// </summary>
        public bool IsCharging = false;
        /// <summary>
        /// Written only by the two power-saving methods, from bytes 5 to 8 of a 0x0F/0x20 reply.
        /// checkDeviceConnect, SetDongleConnect and SetDongleConnect_Outside declare locals with
        /// these same names, which hide the fields, so those methods leave them unchanged.
        /// </summary>
        private byte MAC_1 = new byte();
        private byte MAC_2 = new byte();
        private byte MAC_3 = new byte();
        private byte MAC_4 = new byte();

        #region Class_Mouse
        /// <summary>
        /// Handle for all command traffic. WriteOutput, GetSensor, GetDPILevel, Init,
        /// checkDeviceConnect and GetBattery_Outside reassign it by reopening the device. ReadInput
        /// reads the field afresh on each pass, so the listener follows whatever handle was opened
        /// last. IntPtr.Zero means the last open failed, and WriteOutput then writes nothing.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Four vendor/product ID pairs. Only the first (mouse) pair and the third (dongle) pair
        /// are used to open the device and are accepted by CloseDevice. IsDeviceConnect probes all
        /// four, so it can report a device that Init will not open.
        /// </summary>
        public UInt16 VID_VERSA300Elite = 3504;
        public UInt16 PID_VERSA300Elite = 34767;
        public UInt16 VID_VERSA300Elite_1 = 6421;
        public UInt16 PID_VERSA300Elite_1 = 12294;
        public UInt16 VID_VERSA300EliteWD = 3504;
        public UInt16 PID_VERSA300EliteWD = 40482;
        public UInt16 VID_VERSA300EliteWD_1 = 6421;
        public UInt16 PID_VERSA300EliteWD_1 = 12292;
        /// <summary>
        /// Firmware version text, built from the characters in bytes 11, 15, 17, 21 and 23 of a
        /// 0x12/0x20 reply, either by ReadInput or by GetFWVersion.
        /// </summary>
        public string Version = "";
        /// <summary>
        /// Outgoing report. Byte 0 is never written by the command methods and stays 0; byte 1 is
        /// the command, byte 2 the sub-command, and bytes 3 onward the arguments. Every command
        /// shares it, so each one clears it with Array.Clear before filling it.
        /// </summary>
        public byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Incoming report, overwritten by every read. The listener and the methods that read
        /// replies themselves all use this one buffer, and callers that wake from WaitRead take
        /// values from whatever it holds at that moment.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        public byte[] GetFeedbackData = new byte[65];
        /// <summary>
        /// One record per profile, indexed by Profile. Init's background task and Reset replace all
        /// three with new records and seed the five DPI values; ReadInput and the command methods
        /// then read and write the record of the current profile.
        /// </summary>
        public GM51W_Strust[] MouseData = new GM51W_Strust[3];
        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();

        public string GM51WMacroKey = "";
        public string GM51WMacroData = "";
        public byte MaxMacroNumber = 200;
        /// <summary>
        /// Last battery reading, 0xFF until one arrives. The 0x52/0x97 reply stores byte 5 and caps
        /// it at 100 after raising Handler_Battery, while the 0x0F reply stores byte 15 with its
        /// top bit removed.
        /// </summary>
        public byte Battery_cur = 0xFF;
        public string MacroName = "";

        /// <summary>
        /// The thirty macro rows in chunk order, filled by MacroDataToList with MacroData_1 at
        /// index 0 through MacroData_30 at index 29. The list holds the arrays themselves, so
        /// writing MacroData[i] changes MacroData_(i+1). It is empty until MacroDataToList has run,
        /// and indexing it from GetMacro or SetMacroData before then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        /// <summary>
        /// Five more lists of the same thirty-row shape, filled by MacroDataToList from the _temp1
        /// to _temp5 array sets below.
        /// </summary>
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();
        /// <summary>
        /// Each row is 40 bytes because one 0x53 chunk carries ten 4-byte macro entries in report
        /// bytes 5 to 44.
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
        /// The _temp1 to _temp5 sets repeat the same thirty 40-byte rows, in 1 to 30 order, for the
        /// matching MacroData_temp lists.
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
        #endregion

        #region Action

        #region Event
        /// <summary>
        /// Event data carrying a single button number.
        /// </summary>
        public class ButtonDataEventArgs : EventArgs
        {
            public byte ButtonNum { get; set; }
        }

        #region Battery Level
        /// <summary>
        /// Raised with EventArgs.Empty after a battery reading by several paths: ReadInput for
        /// 0x52/0x97 and 0x0F battery replies, the dongle path of GetBattery_Outside when it reads
        /// the reply itself, and RaiseBatteryEvent. Handlers run on the raising thread, often the
        /// listener thread, so any UI work in them has to be marshalled to the dispatcher.
        /// </summary>
        public event EventHandler Handler_Battery;
        #endregion
        #endregion

        /// <summary>
        /// Button target codes for DPI actions. SetButton treats any target from DPI_INC to
        /// DPI_DEC_Cycle (0xE8 to 0xEB) as a DPI action and sets report byte 6 to 1 for it. The
        /// values 0xEA, 0xE8 and 0xE9 also serve elsewhere as source codes for button slots 5, 6
        /// and 7.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xE8,
            DPI_DEC = 0xE9,
            DPI_INC_Cycle = 0xEA,
            DPI_DEC_Cycle = 0xEB,
        }

        /// <summary>
        /// Button target codes for media actions, 0xF0 to 0xF6, in the same byte space as
        /// DPIFunction.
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

        /// <summary>
        /// Reply flags, one per command kind, with _R for reads and _W for writes. ReadInput sets a
        /// flag to true when the matching reply arrives, and WaitRead polls it and clears it. A
        /// flag set by a reply nobody waited for stays true, so the next wait on it returns at once
        /// without waiting for its own reply.
        /// </summary>
        public bool bEn = false;
        public bool bDis = false;
        public bool bRe = false;
        public bool bVer = false;
        public bool bConnect = false;
        public bool bDongleConnect_W = false;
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
        /// <summary>
        /// The _D_ pair goes with the 0x98 polling-rate command used by the IsDongle paths of
        /// GetPollingRate and SetPollingRate; the plain pair goes with 0xF0.
        /// </summary>
        public bool bPollingRate_D_R = false;
        public bool bPollingRate_D_W = false;
        public bool bSensor_R = false;
        public bool bSensor_W = false;
        public bool bSave = false;
        public bool bReset = false;
        public bool bLEDSleepMode_R = false;
        public bool bLEDSleepMode_W = false;
        public bool bBattery_R = false;
        public bool bGearMode_R = false;
        public bool bGearMode_W = false;
        public bool bDebouncingTime_R = false;
        public bool bDebouncingTime_W = false;
        public bool bDPIValue_W = false;
        public bool bDPIValue_R = false;
        public bool bDPILevel_W = false;
        public bool bDPILevel_R = false;

        /// <summary>
        /// Sends SetFeatureData to the device type chosen by MouseType. It reopens the handle on
        /// every call and stores it in device, so the listener reads replies from that same handle
        /// afterwards. Types other than the two handled here send nothing. The call reports no
        /// error either way, and callers learn of success only through the reply flag.
        /// </summary>
        private void WriteOutput()
        {
            // Set before the guard below, so it becomes true even when nothing is sent.
            WritingCom = true;
            // A request whose bytes 1 and 2 are both zero is dropped without the 10 ms pause.
            // SetProfile's 0x51/0x00 still goes out because byte 1 is nonzero.
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0) { return; }

            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                    // When the open fails, device becomes IntPtr.Zero and the write is skipped;
                    // the listener then reads from that handle too.
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
                case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
            }
            // Every call that passes the guard ends with this 10 ms pause, including the cases
            // where nothing was written.
            Thread.Sleep(10);
        }

        /// <summary>
        /// Listener loop run on Thread_ReadInput. It never returns by itself: each pass reads a
        /// report, dispatches on byte 1 (reply command) and byte 2 (sub-command), updates fields,
        /// sets a flag, and repeats. Replies are matched only by these echoed bytes, not to a
        /// particular request, so a late reply can satisfy a later wait for the same kind. The loop
        /// ends only through an exception, caught and logged below.
        /// </summary>
        public void ReadInput()    // 改為讀取統一常駐讀取
        {
            try
            {
                WritingCom = false;
                Array.Clear(GetFeatureData, 0, 65);

                EventArgs e = EventArgs.Empty;
                while (true)
                {
                    // Each pass overwrites the shared GetFeatureData with the next 65-byte input
                    // report.
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    switch (GetFeatureData[1])    // ReceiveID
                    {
                        // 0x41 acknowledges the remote-control switch: sub-command 0x80 answers
                        // EnableRemoteControl, 0x00 answers DisableRemoteControl, and 0x01 answers
                        // the first step of Reset.
                        case 0x41:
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
                        // 0x12/0x20 is the firmware version reply; GetFWVersion builds the same
                        // string when it reads this reply itself.
                        case 0x12:
                            if (GetFeatureData[2] == 0x20)
                            {
                                // Each chosen byte is taken as a character code and the five are
                                // joined into three dotted groups; for example bytes '1', '0',
                                // '2', '0', '5' at positions 11, 15, 17, 21 and 23 give "1.02.05".
                                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." +
                                           Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() +
                                           "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
                                bVer = true;
                            }
                            break;
                        // 0x50 acknowledges Save (0x55) and the factory-reset step of Reset
                        // (0x10). The 100 ms sleep runs on the listener before the flag is set.
                        // The waiting caller therefore resumes at least 100 ms later, and no other
                        // report is read in between.
                        case 0x50:
                            if (GetFeatureData[2] == 0x55)
                            {
                                Thread.Sleep(100);
                                bSave = true;
                            }
                            else if (GetFeatureData[2] == 0x10)
                            {
                                Thread.Sleep(100);
                                bReset = true;
                            }

                            break;
                        // 0x51 replies acknowledge writes. Only the sub-command, and for 0x94 also
                        // byte 3, choose which flag is raised, and no data is copied.
                        case 0x51:
                            switch (GetFeatureData[2])
                            {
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
                                // Only the exact 00 FF selector that SetDPILevel sends counts as
                                // its acknowledgement; a 0x51/0x41 reply with other bytes 3 and 4
                                // raises nothing.
                                case 0x41:
                                    if (GetFeatureData[3] == 0x00 && GetFeatureData[4] == 0xFF)
                                    {
                                        bDPILevel_W = true;
                                    }
                                    break;
                                case 0xF0:
                                    bPollingRate_W = true;
                                    break;
                                case 0x90:
                                    bLEDSleepMode_W = true;
                                    break;
                                case 0x98:
                                    bPollingRate_D_W = true;
                                    break;
                                case 0x94:
                                    // For 0x94, byte 3 names the setting. Subtype 0x01 is the
                                    // sensor packet that both SetSensor_New and SetGearMode send,
                                    // so its acknowledgement raises both of their flags. Subtype
                                    // 0x03 answers SetDPIValue, 0x04 answers SetGearMode_New, and
                                    // 0x05 answers SetDebouncingTime.
                                    switch (GetFeatureData[3])
                                    {
                                        case 0x01:
                                            bSensor_W = true;
                                            bGearMode_W = true;
                                            break;
                                        // Subtype 0x02 is accepted and ignored.
                                        case 0x02:
                                            break;
                                        case 0x03:
                                            bDPIValue_W = true;
                                            break;
                                        case 0x04:
                                            bGearMode_W = true;
                                            break;
                                        case 0x05:
                                            bDebouncingTime_W = true;
                                            break;
                                    }
                                    break;
                            }
                            break;
                        // 0x52 replies carry read results. Each case copies bytes into the record
                        // of the current Profile before setting its flag, so a waiting caller
                        // finds the data already stored when it wakes.
                        case 0x52:

                            switch (GetFeatureData[2])
                            {
                                // SetProfile loops until this value equals the profile it asked
                                // for.
                                case 0x00:
                                    Profile = GetFeatureData[5];
                                    bProfile_R = true;
                                    break;
                                // Macro-index reply: byte 5 is the button's source code and byte 3
                                // its index. The code is mapped to a slot (0xB0 to 0xB4 to slots 0
                                // to 4, 0xEA to 5, 0xE8 to 6, 0xE9 to 7), and the index is stored
                                // in both ButtonData and ButtonData_CurrentMacro. Any other code
                                // stores nothing but still sets bMacroIndex_R, which is how each
                                // of GetButtonData's thirty queries finishes.
                                case 0x18:
                                    switch (GetFeatureData[5])
                                    {
                                        case 0xB0:
                                            MouseData[Profile].ButtonData[0] = MouseData[Profile].ButtonData_CurrentMacro[0] = GetFeatureData[3];
                                            break;
                                        case 0xB2:
                                            MouseData[Profile].ButtonData[2] = MouseData[Profile].ButtonData_CurrentMacro[2] = GetFeatureData[3];
                                            break;
                                        case 0xB1:
                                            MouseData[Profile].ButtonData[1] = MouseData[Profile].ButtonData_CurrentMacro[1] = GetFeatureData[3];
                                            break;
                                        case 0xB4:
                                            MouseData[Profile].ButtonData[4] = MouseData[Profile].ButtonData_CurrentMacro[4] = GetFeatureData[3];
                                            break;
                                        case 0xB3:
                                            MouseData[Profile].ButtonData[3] = MouseData[Profile].ButtonData_CurrentMacro[3] = GetFeatureData[3];
                                            break;
                                        case 0xEA:
                                            MouseData[Profile].ButtonData[5] = MouseData[Profile].ButtonData_CurrentMacro[5] = GetFeatureData[3];
                                            break;
                                        case 0xE8:
                                            MouseData[Profile].ButtonData[6] = MouseData[Profile].ButtonData_CurrentMacro[6] = GetFeatureData[3];
                                            break;
                                        case 0xE9:
                                            MouseData[Profile].ButtonData[7] = MouseData[Profile].ButtonData_CurrentMacro[7] = GetFeatureData[3];
                                            break;
                                    }
                                    bMacroIndex_R = true;
                                    break;
                                // Button-mapping reply. The slot comes from the source code in
                                // byte 3: the three 0xE* codes map to 5, 6 and 7, and anything
                                // else maps to its remainder modulo 0xB0, e.g. 0xB3 % 0xB0 = 3.
                                case 0x20:
                                    int o = 0;
                                    if (GetFeatureData[3] == 0xEA)
                                    {
                                        o = 5;
                                    }
                                    else if (GetFeatureData[3] == 0xE8)
                                    {
                                        o = 6;
                                    }
                                    else if (GetFeatureData[3] == 0xE9)
                                    {
                                        o = 7;
                                    }
                                    else
                                    {
                                        o = GetFeatureData[3] % 0xB0;
                                    }

                                    // Byte 5 is the assigned target. A 0x00 is stored as 0xFF, the
                                    // inverse of SetButton, which sends a stored 0xFF as 0x00. A
                                    // 0xFF is replaced by that slot's ButtonRealCode value. Any
                                    // other value is stored as it is, and both ButtonData and
                                    // ButtonData_Temp receive the result.
                                    switch (GetFeatureData[5])
                                    {
                                        case 0x00:
                                            MouseData[Profile].ButtonData[o] = MouseData[Profile].ButtonData_Temp[o] = 0xFF;
                                            break;
                                        case 0xFF:
                                            MouseData[Profile].ButtonData[o] = MouseData[Profile].ButtonData_Temp[o] = MouseData[Profile].ButtonRealCode[o];
                                            break;
                                        default:
                                            MouseData[Profile].ButtonData[o] = MouseData[Profile].ButtonData_Temp[o] = GetFeatureData[5];
                                            break;
                                    }
                                    bButton_R = true;
                                    break;
                                // The 0x40 sensor reply only raises bSensor_R; its bytes are not
                                // copied anywhere, unlike the 0x94/0x01 sensor reply below.
                                case 0x40:
                                    bSensor_R = true;
                                    break;
                                // The current DPI level is stored only for the 00 FF selector, and
                                // no flag is raised; GetDPILevel reads this reply itself instead
                                // of waiting.
                                case 0x41:
                                    if (GetFeatureData[3] == 0x00 && GetFeatureData[4] == 0xFF)
                                    {
                                        MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                                    }
                                    break;
                                // 0xF0 and 0x98 both store byte 5 in the same PollingRate field;
                                // only the flag tells which request was answered.
                                case 0xF0:

                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    bPollingRate_R = true;
                                    break;
                                case 0x98:

                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    bPollingRate_D_R = true;
                                    break;
                                case 0x90:

                                    MouseData[Profile].LEDSleepMode = GetFeatureData[5];
                                    bLEDSleepMode_R = true;
                                    break;
                                // Battery reply to 0x52/0x97. Handler_Battery runs before the
                                // clamp below, so handlers see the raw byte while the device cards
                                // get the clamped one. For example, a byte 5 of 0xFF reaches
                                // handlers as 255 and the card as 100.
                                case 0x97:

                                    Battery_cur = GetFeatureData[5];
                                    bBattery_R = true; // w8052_request(0x97, 00, 00, 00).

                                    Handler_Battery?.Invoke(this, e);

                                    if (Battery_cur >= 100)
                                    {
                                        Battery_cur = 100;
                                    }
                                    else if (Battery_cur <= 0)
                                    {
                                        Battery_cur = 0;
                                    }

                                    // Dispatcher.Invoke runs the card update on the UI thread and
                                    // blocks the listener until it finishes, so no further report
                                    // is read while it runs.
                                    DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                                    {
                                        if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                                        {
                                            // foreach casts every child to UC_DeviceCard, so a
                                            // child of another type throws InvalidCastException.
                                            foreach (UC_DeviceCard UC in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                            {
                                                // Only mouse-type cards are updated here; the 0x0F
                                                // battery reply further down updates no card.
                                                if (UC.DeviceType == MainWindow.EnumDeviceType.Mouse && UC.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Mouse)
                                                {
                                                    UC.SetBattery(Battery_cur, true);
                                                }
                                            }
                                        }
                                    }));

                                    break;
                                case 0x94:
                                    switch (GetFeatureData[3])
                                    {
                                        // Sensor packet, the read-back of what SetSensor_New and
                                        // SetGearMode send. The high nibble of byte 10 gives Lift:
                                        // 0 stays 0 and any other value becomes 2. This matches
                                        // the 0x0F (high nibble 0) and 0x2F (high nibble 2) that
                                        // those methods write.
                                        case 0x01:
                                            switch (GetFeatureData[10] >> 4)
                                            {
                                                case 0x00:
                                                    MouseData[Profile].Lift = (byte)(0);
                                                    break;
                                                default:
                                                    MouseData[Profile].Lift = (byte)(2);
                                                    break;
                                            }

                                            // Bit 0 of byte 12 is MotionSync and bit 1 is
                                            // AngleSnap. For example, a byte 12 of 0xBD (189)
                                            // gives 189 % 2 = 1, so MotionSync is 1, and 189 % 4 =
                                            // 1, so AngleSnap is 0.
                                            if (GetFeatureData[12] % 2 == 1)
                                            {
                                                MouseData[Profile].MotionSync = (byte)1;
                                            }
                                            else
                                            {
                                                MouseData[Profile].MotionSync = (byte)0;
                                            }


                                            // % 4 isolates the low two bits, and a result of 2 or
                                            // 3 means bit 1 is set.
                                            if (GetFeatureData[12] % 4 == 2 || GetFeatureData[12] % 4 == 3)
                                            {
                                                MouseData[Profile].AngleSnap = (byte)1;
                                            }
                                            else
                                            {
                                                MouseData[Profile].AngleSnap = (byte)0;
                                            }
                                            bSensor_R = true;
                                            break;
                                        case 0x02:
                                            break;
                                        // DPI values reply. Each of the five levels sits in a
                                        // 4-byte group starting at byte 5, 9, 13, 17 or 21. The
                                        // group's first two bytes are read as the low byte plus
                                        // 0x100 times a high byte of 0, 1 or 2; for example, low
                                        // 0x2C with high 0x01 gives 0x12C = 300. A high byte above
                                        // 2 leaves that level unchanged. The second pair in each
                                        // group, which SetDPIValue fills with a copy, is not read.
                                        case 0x03:
                                            switch (GetFeatureData[6])
                                            {
                                                case 0x00:
                                                    MouseData[Profile].DPIData_Int[0] = GetFeatureData[5];
                                                    break;
                                                case 0x01:
                                                    MouseData[Profile].DPIData_Int[0] = GetFeatureData[5] + 0x100;
                                                    break;
                                                case 0x02:
                                                    MouseData[Profile].DPIData_Int[0] = GetFeatureData[5] + 0x200;
                                                    break;
                                            }
                                            switch (GetFeatureData[10])
                                            {
                                                case 0x00:
                                                    MouseData[Profile].DPIData_Int[1] = GetFeatureData[9];
                                                    break;
                                                case 0x01:
                                                    MouseData[Profile].DPIData_Int[1] = GetFeatureData[9] + 0x100;
                                                    break;
                                                case 0x02:
                                                    MouseData[Profile].DPIData_Int[1] = GetFeatureData[9] + 0x200;
                                                    break;
                                            }
                                            switch (GetFeatureData[14])
                                            {
                                                case 0x00:
                                                    MouseData[Profile].DPIData_Int[2] = GetFeatureData[13];
                                                    break;
                                                case 0x01:
                                                    MouseData[Profile].DPIData_Int[2] = GetFeatureData[13] + 0x100;
                                                    break;
                                                case 0x02:
                                                    MouseData[Profile].DPIData_Int[2] = GetFeatureData[13] + 0x200;
                                                    break;
                                            }
                                            switch (GetFeatureData[18])
                                            {
                                                case 0x00:
                                                    MouseData[Profile].DPIData_Int[3] = GetFeatureData[17];
                                                    break;
                                                case 0x01:
                                                    MouseData[Profile].DPIData_Int[3] = GetFeatureData[17] + 0x100;
                                                    break;
                                                case 0x02:
                                                    MouseData[Profile].DPIData_Int[3] = GetFeatureData[17] + 0x200;
                                                    break;
                                            }
                                            switch (GetFeatureData[22])
                                            {
                                                case 0x00:
                                                    MouseData[Profile].DPIData_Int[4] = GetFeatureData[21];
                                                    break;
                                                case 0x01:
                                                    MouseData[Profile].DPIData_Int[4] = GetFeatureData[21] + 0x100;
                                                    break;
                                                case 0x02:
                                                    MouseData[Profile].DPIData_Int[4] = GetFeatureData[21] + 0x200;
                                                    break;
                                            }

                                            bDPIValue_R = true;

                                            break;
                                        // Gear mode and debounce time each come back in byte 5 of
                                        // their 0x94 subtype.
                                        case 0x04:

                                            MouseData[Profile].GearMode = GetFeatureData[5];
                                            bGearMode_R = true;
                                            break;
                                        case 0x05:

                                            MouseData[Profile].DebouncingTime = GetFeatureData[5];
                                            bDebouncingTime_R = true;
                                            break;
                                    }
                                    break;
                            }
                            break;
                        // 0x53 macro replies: sub-commands 0x10 and 0x11 return a chunk for
                        // GetMacro, while 0x00 and 0x01 acknowledge a chunk from SetMacroData.
                        // Nothing is copied here; GetMacro copies the chunk from GetFeatureData
                        // after its wait ends.
                        case 0x53:
                            if (GetFeatureData[2] == 0x10 || GetFeatureData[2] == 0x11)
                            {
                                bMacro_R = true;
                            }

                            else if (GetFeatureData[2] == 0x00 || GetFeatureData[2] == 0x01)
                            {
                                bMacro_W = true;
                            }

                            break;
                        // 0x0F replies, matched on byte 2 against Reply_ID. Their layout differs
                        // from 0x52 replies: the battery level is in byte 15, and bytes 5 to 8 of
                        // the same 0x20 reply are what the dongle-pairing methods read.
                        case 0x0F:

                            switch (GetFeatureData[2])
                            {
                                case (byte)MessageLog_Struct.Reply_ID.Battery:
                                    bBattery_R = true;
                                    Battery_cur = GetFeatureData[15];

                                    // The top bit of byte 15 marks charging and the low seven bits
                                    // hold the level. For example, 0xD5 (213) gives 213 - 128 = 85
                                    // with IsCharging true, and 0x55 gives 85 with IsCharging
                                    // false. No clamp and no card update is applied to this
                                    // reading.
                                    if (Battery_cur >= 128)
                                    {
                                        Battery_cur -= 128;
                                        IsCharging = true;
                                    }
                                    else
                                    {
                                        IsCharging = false;
                                    }

                                    Handler_Battery?.Invoke(this, e);
                                    break;
                                // 0x21 is the reply SetDongleDisConnect waits for after sending
                                // 0x0F/0x29.
                                case (byte)MessageLog_Struct.Reply_ID.DongleConnect:
                                    bDongleConnect_W = true;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // 0xFF/0xAA makes the listener send 0x41/0x80 itself. EnableRemoteControl
                        // then waits on bEn on this same thread, so no report is read during that
                        // wait. checkDeviceConnect returns false when its last reply holds these
                        // two bytes.
                        case 0xFF:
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

                // ThreadAbortException comes from SetDongleConnect aborting the thread. The
                // runtime raises it again at the end of this catch, so the thread still ends after
                // logging.
                DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Abort");
            }
            catch (Exception ex)
            {
                // Any other exception is logged with bytes 1 to 3 of the last request, not of the
                // reply, and the thread ends. Init starts a listener only when Thread_ReadInput is
                // null, so it will not replace this finished thread. From then on, Save and
                // GetBattery_Outside see IsAlive false and read replies themselves, while
                // WaitRead-based commands wait their full timeout.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n" +
                                                            "\tFunction : ReadInput" + "\n" +
                                                            "\tCommand : " + SetFeatureData[1] + "  " + SetFeatureData[2] + "  " + SetFeatureData[3] + "\n" +
                                                            "\tInnerException : " + ex.InnerException + "\n" +
                                                            "\tSource : " + ex.Source + "\n" +
                                                            "\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Blocks until ReadInput sets the given flag or 2000 one-millisecond sleeps have passed,
        /// whichever comes first; the real timeout depends on the system timer and is roughly two
        /// seconds or more. The flag is passed by reference, so each check sees the listener's
        /// latest write to the field. Nothing is returned, so a caller cannot tell an answer from a
        /// timeout.
        /// </summary>
        private void WaitRead(ref bool b)    // 改為輪詢等待快速反饋
        {
            for (int i = 0; !b && i < 2000; i++)
            {
                Thread.Sleep(1);
            }

            // Clearing in both cases readies the flag for the next command. A reply that arrives
            // after the timeout sets it again and will end the next wait on the same flag at once.
            b = false;
        }

        /// <summary>
        /// Reports whether any of the four ID pairs is present, trying them in order and stopping
        /// at the first HID_Basic.IsDeviceConnect result of 1. It does not open the device or
        /// change the handle.
        /// </summary>
        public bool IsDeviceConnect()
        {

            if (HID_Basic.IsDeviceConnect(VID_VERSA300Elite, PID_VERSA300Elite, 0, 0) == 1)
            {
                return true;
            }
            if (HID_Basic.IsDeviceConnect(VID_VERSA300Elite_1, PID_VERSA300Elite_1, 0, 0) == 1)
            {
                return true;
            }
            if (HID_Basic.IsDeviceConnect(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 0, 0) == 1)
            {
                return true;
            }
            if (HID_Basic.IsDeviceConnect(VID_VERSA300EliteWD_1, PID_VERSA300EliteWD_1, 0, 0) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends the thirty rows of each table to its list in 1 to 30 order. It only appends, so
        /// a second call doubles every list to sixty entries, although indexes 0 to 29 still reach
        /// the same arrays. Init's background task calls it once after building the profile
        /// records.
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
        /// Opens the handle for the current MouseType, starts the record and macro-list setup on a
        /// background task, and starts the listener. It returns as soon as the handle is nonzero,
        /// before the task has run, so MouseData and the macro lists may still be unfilled when the
        /// next command starts. For any other MouseType the handle is left as it was, and Init
        /// returns true if that old handle is nonzero.
        /// </summary>
        public bool Init()
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Mouse)
            {
                device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
            }
            else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle)
            {
                device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
            }

            if (device != IntPtr.Zero)
            {
                Task.Run(() =>                          //非同步執行
                {
                    // Each record is replaced, and both the working and the _temp DPI arrays get
                    // the same five starting values, so SetDPIValue sends those values until a
                    // caller changes them.
                    MouseData[0] = new GM51W_Strust();
                    MouseData[1] = new GM51W_Strust();
                    MouseData[2] = new GM51W_Strust();

                    for (int i = 0; i < 3; i++)
                    {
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

                    // The lists are filled after the records, inside the same task.
                    MacroDataToList();
                });

                // A finished thread left in the field blocks a restart here. SetDongleConnect is
                // the only other place that creates a listener, and only after aborting a live
                // one.
                if (Thread_ReadInput == null)
                {
                    Thread_ReadInput = new Thread(ReadInput);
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
        /// Closes the handle only when its attributes read back as the mouse or dongle pair used by
        /// Init. For any other pair, including the two secondary pairs, or when the attributes
        /// cannot be read, it returns false without closing. The device field keeps its value after
        /// a successful close.
        /// </summary>
        public bool CloseDevice()
        {
            UInt16 vendorId = 0, productId = 0, version = 0;
            if (HID_Basic.GetAttributes(device, ref vendorId, ref productId, ref version) == 1)
            {
                if ((vendorId == VID_VERSA300Elite && productId == PID_VERSA300Elite) ||
                    (vendorId == VID_VERSA300EliteWD && productId == PID_VERSA300EliteWD))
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
        /// Switches the device into remote control with 0x41/0x80 and waits for the listener's
        /// acknowledgement. Many setters and getters call it first, and several then pause 100 ms
        /// before their own request.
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
        /// Leaves remote control with 0x41/0x00, then pauses 100 ms after the acknowledgement or
        /// timeout.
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
        /// Asks the device to store its settings with 0x50/0x55, then pauses 500 ms whichever path
        /// below is taken.
        /// </summary>
        public void Save()
        {
            Array.Clear(SetFeatureData, 0, 65);
            // GetFeatureData is cleared too, so bytes from an earlier reply cannot be taken as
            // this request's answer by the check below.
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            WriteOutput();
            Thread.Sleep(10);
            // With a live listener the reply goes to ReadInput, which sleeps 100 ms before raising
            // bSave. Reading here as well would compete with it for the same report.
            if (Thread_ReadInput != null && Thread_ReadInput.IsAlive)
            {
                WaitRead(ref bSave);
                Thread.Sleep(500);
                return;
            }
            // Without a listener, the first reply is read directly on the same handle.
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);
            int j = 0;

            // With a running listener Save waits on bSave; otherwise it reads its own replies and
            // resends the same 0x50/0x55 request until a reply echoes those two bytes, with at
            // most 100 retries.
            while (GetFeatureData[1] != 0x50 || GetFeatureData[2] != 0x55)
            {
                j++;
                // The counter is checked before each resend, so at most 100 repeats follow the
                // first request.
                if (j > 100) { break; }
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;
                WriteOutput();
                Thread.Sleep(10);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }
            Thread.Sleep(500);
        }

        /// <summary>
        /// Probes the dongle, whatever MouseType says, and pairs it when it answers. It sends
        /// 0x0F/0x29, then sends the 0x0F/0x20 query and retries it at most five more times until a
        /// reply echoes those bytes, all on the handle without WriteOutput. It returns false if
        /// bytes 5 to 8 of the last reply are all zero or that reply is 0xFF/0xAA. Otherwise
        /// SetDongleConnect runs and it returns true, and any exception also returns false.
        /// </summary>
        public bool checkDeviceConnect()
        {
            try
            {
                // This reassigns device to the dongle handle, which the listener then reads from
                // as well.
                device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
                if (device != IntPtr.Zero)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x29;
                    // The reply to this first exchange is read but not checked.
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);

                    int j = 0;

                    // The check covers only bytes 1 and 2. After five failed retries the method
                    // goes on with whatever the last report holds.
                    while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x0F;
                        SetFeatureData[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(10);
                        j++;
                        if (j >= 5) { break; }
                    }

                    // These locals hide the private MAC fields, which stay unchanged.
                    byte MAC_1 = GetFeatureData[5];
                    byte MAC_2 = GetFeatureData[6];
                    byte MAC_3 = GetFeatureData[7];
                    byte MAC_4 = GetFeatureData[8];

                    if (MAC_1 == 0 && MAC_2 == 0 && MAC_3 == 0 && MAC_4 == 0)
                    {
                        return false;
                    }

                    // This test runs after the byte 5 to 8 check, so it only matters when the last
                    // report also has a nonzero byte among bytes 5 to 8.
                    if (GetFeatureData[1] == 0xFF && GetFeatureData[2] == 0xAA)
                    {
                        return false;
                    }

                    // SetDongleConnect repeats the 0x0F/0x20 query itself before sending the
                    // pairing request.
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
        /// Pairs the dongle. It sends the 0x0F/0x20 query, retrying up to 100 times until a reply
        /// echoes those bytes, then sends 0x0F/0x29 carrying bytes 5 to 8 of that reply. A live
        /// listener is aborted first and a new one started at the end, so only this method reads
        /// the replies in between.
        /// </summary>
        public void SetDongleConnect()
        {
            bool Bol_ReadThreadRun = false;
            if (Thread_ReadInput != null)
            {
                if (Thread_ReadInput.IsAlive)
                {
                    // Thread.Abort raises ThreadAbortException in ReadInput, whose catch logs it
                    // before the thread ends.
                    Thread_ReadInput.Abort();
                    Bol_ReadThreadRun = true;
                }
            }

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x20;
            // WriteOutput reopens the handle for the current MouseType, so with the mouse type
            // selected this exchange goes to the mouse pair.
            WriteOutput();
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);
            int i = 0;

            while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                WriteOutput();
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
                i++;
                if (i >= 100)
                {
                    break;
                }
            }
            // Bytes 5 to 8 are taken even when the loop ended on its retry limit without a
            // matching reply.
            byte MAC_1 = GetFeatureData[5];
            byte MAC_2 = GetFeatureData[6];
            byte MAC_3 = GetFeatureData[7];
            byte MAC_4 = GetFeatureData[8];

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            // The pairing request carries those four bytes back in bytes 5 to 8; its reply is read
            // but not checked.
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x29;
            SetFeatureData[5] = MAC_1;
            SetFeatureData[6] = MAC_2;
            SetFeatureData[7] = MAC_3;
            SetFeatureData[8] = MAC_4;
            WriteOutput();
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);

            // A listener is restarted only if one was alive on entry; a dead or missing one stays
            // that way.
            if (Bol_ReadThreadRun)
            {
                Thread_ReadInput = new Thread(ReadInput);
                Thread_ReadInput.IsBackground = true;
                Thread_ReadInput.Start();
                DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
            }

        }

        /// <summary>
        /// Performs the same pairing exchange as SetDongleConnect but leaves the listener running.
        /// A live listener therefore keeps reading the same handle and buffer while this method
        /// reads replies too. The first query and the final pairing request go straight to the
        /// current handle, while the retries go through WriteOutput, which reopens it for the
        /// current MouseType.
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
            int i = 0;

            while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                WriteOutput();
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
                i++;
                if (i >= 100)
                {
                    break;
                }
            }
            byte MAC_1 = GetFeatureData[5];
            byte MAC_2 = GetFeatureData[6];
            byte MAC_3 = GetFeatureData[7];
            byte MAC_4 = GetFeatureData[8];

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
        }

        /// <summary>
        /// Sends 0x0F/0x29 with bytes 5 to 8 left at zero, whereas the pairing request carries the
        /// four reply bytes there, and waits for the 0x0F/0x21 reply. GetPollingRate calls it
        /// before its dongle query.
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
        /// Reads the firmware version itself, writing straight to the current handle and reading
        /// each reply, and returns the string kept in Version. The dongle path first sends the same
        /// 0x0F/0x29 request as SetDongleDisConnect, then the same version query.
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
                int j = 0;

                // Retries until a reply echoes 0x12/0x20. The limit is checked before the counter
                // rises, so up to 101 repeats follow the first request, and Version is built from
                // the last report either way.
                while ((GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20))
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                    if (j >= 100)
                    {
                        break;
                    }
                    j++;
                }

                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." +
                          Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() +
                          "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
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
                int k = 0;

                while ((GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20))
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                    if (k >= 100)
                    {
                        break;
                    }
                    k++;
                }

                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." +
                          Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() +
                          "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            }

            return Version;
        }
        /// <summary>
        /// Requests a battery reading after switching to remote control. The listener stores the
        /// result (byte 5 of 0x52/0x97 for the mouse, byte 15 of 0x0F/0x20 for the dongle) and
        /// raises Handler_Battery. Without a live listener, bBattery_R is never set, so the wait
        /// runs to its timeout and Battery_cur keeps its old value.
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
        /// Battery read that works with or without a listener. It sends 0x41/0x80 straight to the
        /// handle, opening the dongle pair if the handle is zero, then reopens the mouse or dongle
        /// pair for the battery request. Apart from the mouse battery read, replies are read here
        /// only while no listener is running.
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

            // With a live listener the reply is left to it; reading here as well would take the
            // report from it.
            if (!(Thread_ReadInput != null && Thread_ReadInput.IsAlive))    // 假設監聽執行緒不存在					21.08.03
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
                // The mouse path reads one report whether or not the listener is alive, and keeps
                // byte 5 as it is, without the cap at 100 or Handler_Battery.
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Battery_cur = GetFeatureData[5];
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

                if (!(Thread_ReadInput != null && Thread_ReadInput.IsAlive))    // 假設監聽執行緒不存在					21.08.03
                {
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    // Same decoding as the listener's 0x0F battery case: the top bit marks
                    // charging and the low seven bits hold the level.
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

                    EventArgs e = EventArgs.Empty;
                    Handler_Battery?.Invoke(this, e);
                }
            }
        }

        /// <summary>
        /// Raises Handler_Battery with the values already stored, without asking the device.
        /// </summary>
        public void RaiseBatteryEvent()
        {
            EventArgs e = EventArgs.Empty;
            Handler_Battery?.Invoke(this, e);
        }

        /// <summary>
        /// Reads the button assignment of the current profile in three passes. All eight slots are
        /// first marked 0xFF. Next, macro indexes 0 to 29 are queried, and the listener writes an
        /// index into each slot whose button code its reply names. Slots still marked 0xFF then get
        /// a button-mapping query using their ButtonRealCode bytes. Each query waits for its own
        /// reply or the timeout, so an unresponsive device holds this method for about a minute or
        /// more.
        /// </summary>
        public void GetButtonData()
        {
            for (int i = 0; i < 8; i++)
            {
                MouseData[Profile].ButtonData[i] = 0xFF;
            }

            for (byte i = 0; i < 30; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52; //Read as default
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = i;
                WriteOutput();
                WaitRead(ref bMacroIndex_R);
            }

            // i advances only at the end of the body, after the slot has been settled.
            for (byte i = 0; i < 8;)
            {
                if (MouseData[Profile].ButtonData[i] == 0xFF)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x20;
                    // The request names the slot by its two ButtonRealCode bytes; the listener's
                    // 0x20 case fills both ButtonData and ButtonData_Temp of the slot from the
                    // reply.
                    SetFeatureData[3] = MouseData[Profile].ButtonRealCode[i];
                    SetFeatureData[4] = MouseData[Profile].ButtonRealCode_2[i];
                    WriteOutput();
                    WaitRead(ref bButton_R);
                }
                else
                    MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonData[i];

                // Both branches end with ButtonData equal to ButtonData_Temp. When a mapping query
                // times out, the slot takes whatever ButtonData_Temp held before.
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonData_Temp[i];
                i++;
            }
        }

        /// <summary>
        /// Assigns Target to the button whose code is Source, using 0x51/0x20. For example,
        /// SetButton(0xB2, 0xEA) sends 51 20 B2 00 EA 01. Byte 4 stays 0 because 0xB2 is not one of
        /// the three 0xE* source codes, and byte 6 is 1 because 0xEA lies in the DPI target range.
        /// </summary>
        public void SetButton(byte Source, byte Target)
        {
            // A stored 0xFF is sent as 0x00, the reverse of the listener, which stores a 0x00
            // target as 0xFF.
            if (Target == 0xFF)
                Target = 0x00;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = Source;
            // Byte 4 is 1 only for the three 0xE* source buttons.
            if (Source == 0xEA || Source == 0xE8 || Source == 0xE9)
                SetFeatureData[4] = 0x01;
            SetFeatureData[5] = Target;

            SetFeatureData[6] = (byte)(Target >= (byte)DPIFunction.DPI_INC && Target <= (byte)DPIFunction.DPI_DEC_Cycle ? 1 : 0);
            WriteOutput();
            WaitRead(ref bButton_W);
        }

        /// <summary>
        /// Switches to the given profile and then polls until Profile agrees. The write uses
        /// sub-command 0x00 with the profile in byte 5. The read-back 0x52/0x00 is sent up to ten
        /// times, 10 ms apart, each waiting on bProfile_R. Only the listener's reply changes
        /// Profile, so if the device never confirms, the method returns after ten tries with
        /// Profile unchanged.
        /// </summary>
        public void SetProfile(byte profile)
        {

            EnableRemoteControl();
            Thread.Sleep(100);
            int i = 0;

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[5] = profile; //0x00 for Default
            WriteOutput();

            WaitRead(ref bProfile_W);
            while (Profile != profile && i < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                WriteOutput();
                WaitRead(ref bProfile_R);
                i++;
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Reads the active profile; the listener stores byte 5 of the reply in Profile.
        /// </summary>
        public void GetProfile()
        {

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            WriteOutput();
            WaitRead(ref bProfile_R);
        }

        /// <summary>
        /// Performs a factory reset in two acknowledged steps: 0x41/0x01, then 0x50/0x10 with byte
        /// 5 set to 1. It then rebuilds all three profile records locally with default values,
        /// whether or not either acknowledgement arrived.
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

            // New records replace the old ones, so anything not set in the loop below keeps the
            // new records' initial values.
            MouseData[0] = new GM51W_Strust();
            MouseData[1] = new GM51W_Strust();
            MouseData[2] = new GM51W_Strust();

            for (int i = 0; i < 3; i++)
            {
                MouseData[i].Data_Init = true;

                // Each setting and its _temp copy get the same value, so the working and pending
                // values agree after a reset.
                MouseData[i].DPILevel_cur = MouseData[i].DPILevel = MouseData[i].DPILevel_temp = (byte)2;
                MouseData[i].DPIData_Int[0] = MouseData[i].DPIData_Int_temp[0] = 7;
                MouseData[i].DPIData_Int[1] = MouseData[i].DPIData_Int_temp[1] = 15;
                MouseData[i].DPIData_Int[2] = MouseData[i].DPIData_Int_temp[2] = 31;
                MouseData[i].DPIData_Int[3] = MouseData[i].DPIData_Int_temp[3] = 63;
                MouseData[i].DPIData_Int[4] = MouseData[i].DPIData_Int_temp[4] = 127;

                MouseData[i].AngleSnap = MouseData[i].AngleSnap_temp = 0x00;
                MouseData[i].Lift = MouseData[i].Lift_temp = 0x00;
                MouseData[i].MotionSync = MouseData[i].MotionSync_Temp = 0x00;
                MouseData[i].GearMode = MouseData[i].GearMode_Temp = 0x03;
                MouseData[i].PollingRate = MouseData[i].PollingRate_Temp = 0x01;
                MouseData[i].LEDSleepMode = MouseData[i].LEDSleepMode_Temp = 0x01;
                MouseData[i].DebouncingTime = MouseData[i].DebouncingTime_Temp = 0x03;


                // Slots 0 to 4 get their own source codes 0xB0 to 0xB4, and slots 5 to 7 get 0xEA,
                // 0xE8 and 0xE9, the same slot order the listener uses.
                MouseData[i].ButtonData[0x00] = MouseData[i].ButtonData_Temp[0x00] = 0xB0;
                MouseData[i].ButtonData[0x01] = MouseData[i].ButtonData_Temp[0x01] = 0xB1;
                MouseData[i].ButtonData[0x02] = MouseData[i].ButtonData_Temp[0x02] = 0xB2;
                MouseData[i].ButtonData[0x03] = MouseData[i].ButtonData_Temp[0x03] = 0xB3;
                MouseData[i].ButtonData[0x04] = MouseData[i].ButtonData_Temp[0x04] = 0xB4;
                MouseData[i].ButtonData[0x05] = MouseData[i].ButtonData_Temp[0x05] = 0xEA;
                MouseData[i].ButtonData[0x06] = MouseData[i].ButtonData_Temp[0x06] = 0xE8;
                MouseData[i].ButtonData[0x07] = MouseData[i].ButtonData_Temp[0x07] = 0xE9;
            }

            // For the current profile only, the source codes just written are replaced by that
            // profile's ButtonRealCode values.
            for (int i = 0; i < 8; i++)
            {
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonRealCode[i];    // 遷移時用分段記憶體位於結構中				21.08.03
                MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonRealCode[i];
            }
        }

        /// <summary>
        /// Sends 0x11/0x01 after switching to remote control and does not wait, since ReadInput has
        /// no case for a 0x11 reply.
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
        /// Releases the macro on a button with 0x51/0x18. The slot is found from the source code as
        /// in the listener (0xEA, 0xE8 and 0xE9 to 5, 6 and 7, others modulo 0xB0, e.g. 0xB1 to 1).
        /// The index sent is the one last read into ButtonData_CurrentMacro, not the working
        /// ButtonData.
        /// </summary>
        public void DisableMacro(byte Button)
        {
            byte bf = 0;
            if (Button == 0xEA)
                bf = MouseData[Profile].ButtonData_CurrentMacro[5];
            else if (Button == 0xE8)
                bf = MouseData[Profile].ButtonData_CurrentMacro[6];
            else if (Button == 0xE9)
                bf = MouseData[Profile].ButtonData_CurrentMacro[7];
            else
                bf = MouseData[Profile].ButtonData_CurrentMacro[Button % 0xB0];
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = bf; //對應到G701l內部MacroIndex
            SetFeatureData[5] = 0xFF;//00切換正常Button、FF切換相同button
            SetFeatureData[6] = 0x3F;//3false、15true
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }

        /// <summary>
        /// Binds the macro index held in the button's ButtonData slot to that button with
        /// 0x51/0x18, byte 5 naming the button. After the first wait, it resends while
        /// GetFeatureData does not start with 0x51/0x18, at most 100 times. The check reads the
        /// shared buffer, which the listener overwrites with every report, so any later report of
        /// another kind also keeps the loop going.
        /// </summary>
        public void SetMacroIndex(byte Button)
        {
            byte bf = 0;
            if (Button == 0xEA)
                bf = MouseData[Profile].ButtonData[5];
            else if (Button == 0xE8)
                bf = MouseData[Profile].ButtonData[6];
            else if (Button == 0xE9)
                bf = MouseData[Profile].ButtonData[7];
            else
                bf = MouseData[Profile].ButtonData[Button % 0xB0];

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = bf; //對應到G701l內部MacroIndex
            SetFeatureData[5] = Button;
            if (Button == 0xEA || Button == 0xE8 || Button == 0xE9)
                SetFeatureData[6] = 0x31;
            else
                SetFeatureData[6] = 0x3C;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);

            int j = 0;
            while (GetFeatureData[1] != 0x51 || GetFeatureData[2] != 0x18)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = bf; //對應到G701l內部MacroIndex
                SetFeatureData[5] = Button;
                // The retry puts 0x01 in byte 6 for the three 0xE* buttons, where the first
                // request used 0x31.
                if (Button == 0xEA || Button == 0xE8 || Button == 0xE9)
                    SetFeatureData[6] = 0x01;
                else
                    SetFeatureData[6] = 0x3C;
                WriteOutput();
                WaitRead(ref bMacroIndex_W);
                j++;
                if (j >= 100) { break; }
            }
        }

        /// <summary>
        /// Writes GM51WMacroLength entries from MacroData in 0x53 chunks of up to ten 4-byte
        /// entries, one list row per chunk, with the entry count in byte 3. The first chunk uses
        /// sub-command 0x00 and later ones 0x01. For example, 23 entries send counts 10, 10 and 3
        /// from rows 0, 1 and 2 while length falls 23, 13, 3, -7. A length of 0 sends a single
        /// chunk with count 0 from row 0, and the largest byte length, 255, needs 26 rows.
        /// </summary>
        public void SetMacroData()
        {
            int length = GM51WMacroLength;
            int i = 0;
            if (length > 0)
            {
                while (length > 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = (byte)(i == 0 ? 0x00 : 0x01);
                    SetFeatureData[3] = (byte)(length >= 10 ? 10 : length);//筆數，small-little endian
                    length -= 10;
                    // Each chunk copies the full 40-byte row into bytes 5 to 44, so the slots
                    // after the count go out as whatever the row holds.
                    for (int j = 5; j < 45; j++)
                        SetFeatureData[j] = MacroData[i][j - 5];
                    i++;
                    WriteOutput();
                    WaitRead(ref bMacro_W);
                    Thread.Sleep(10);
                }
            }
            else if (length == 0)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x53;
                SetFeatureData[2] = (byte)(i == 0 ? 0x00 : 0x01);
                SetFeatureData[3] = (byte)(length >= 10 ? 10 : length);//筆數，small-little endian
                length -= 10;
                for (int j = 5; j < 45; j++)
                    SetFeatureData[j] = MacroData[i][j - 5];
                i++;
                WriteOutput();
                WaitRead(ref bMacro_W);
                Thread.Sleep(10);
            }
            // A closing 0x53/0x01 packet with count 1 and 0xFC in byte 6 follows every write; it
            // is not waited on, only followed by a 10 ms pause.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x01;
            SetFeatureData[6] = 0xFC;
            WriteOutput();
            Thread.Sleep(10);
        }

        /// <summary>
        /// Reads the macro at MacroIndex into MacroData and counts its entries into
        /// GM51WMacroLength. All rows are cleared, then the index is selected with 0x52/0x18, whose
        /// reply the listener also stores as a button index. The first chunk is requested with
        /// 0x53/0x10 and later ones with 0x53/0x11, ten entries each. Copying stops at the first
        /// entry whose second byte is neither 0x3C nor 0x5C; that entry is not counted and no later
        /// chunk is requested.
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
            SetFeatureData[3] = MacroIndex; //對應到G701l內部MacroIndex
            WriteOutput();
            Thread.Sleep(10);

            WaitRead(ref bMacroIndex_R);

            int length = 0;
            bool b = false;
            Array.Clear(MacroData[0], 0, 40);
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x10;
            SetFeatureData[3] = 0x0A; //A

            WriteOutput();
            Thread.Sleep(10);
            WaitRead(ref bMacro_R);
            // The copy runs one byte at a time over bytes 5 to 44, and at the first byte of every
            // 4-byte entry it checks that entry's second byte. The stopping entry's first byte is
            // already copied before the break.
            for (int i = 5; i < 45; i++)
            {
                MacroData[0][i - 5] = GetFeatureData[i];
                if ((i - 5) % 4 == 0)
                {
                    if (GetFeatureData[i + 1] != 0x3C && GetFeatureData[i + 1] != 0x5C)
                    {
                        b = true;
                        break;
                    }
                    length++;
                }
            }

            if (!b)
            {
                // Later chunks are asked for with 0x53/0x11. Each iteration waits on bMacro_R
                // before the row is copied from the listener's buffer.
                for (int i = 1; i < 30; i++)
                {
                    Array.Clear(MacroData[i], 0, 40);
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;//StartIndex
                    SetFeatureData[3] = 0x0A;//A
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
                                b = true;
                                break;
                            }
                            length++;
                        }
                    }

                    if (b)
                    {
                        break;
                    }
                }
            }

            // A first chunk of ten entries and a second of three before the stopping entry give
            // 13. The cast keeps the low eight bits, and thirty chunks can count up to 300
            // entries, which would wrap, e.g. 300 becomes 44.
            GM51WMacroLength = (byte)length;
        }

        /// <summary>
        /// Debug helper: sends a hex string as report bytes 1 onward and prints request and reply
        /// side by side. Each pair of characters becomes one byte, e.g. "5294" gives byte 1 = 0x52
        /// and byte 2 = 0x94. An odd last character is ignored. Non-hex characters make
        /// Convert.ToByte throw FormatException, and more than 128 characters run past the buffer
        /// and throw IndexOutOfRangeException.
        /// </summary>
        public void send(string str)
        {
            Array.Clear(SetFeatureData, 0, 65);
            for (int j = 0; j < str.Length / 2; j++)
            {
                string str1 = str[j * 2].ToString() + str[j * 2 + 1];
                SetFeatureData[j + 1] = Convert.ToByte(str1, 16);
            }
            WriteOutput();

            // Eight rows of eight bytes cover indexes 1 to 64 of both buffers. The reply half
            // shows whatever GetFeatureData holds after WriteOutput's 10 ms pause, with no wait
            // for a particular reply.
            for (int j = 0; j < 8; j++)
            {
                for (int k = 0; k < 8; k++)
                {
                    if (SetFeatureData[j * 8 + k + 1] < 16)
                        Console.Write(string.Format(" 0{0:X}", SetFeatureData[j * 8 + k + 1]));
                    else
                        Console.Write(string.Format("{0,3:X}", SetFeatureData[j * 8 + k + 1]));
                }
                Console.Write("   |   ");
                for (int k = 0; k < 8; k++)
                {
                    if (GetFeatureData[j * 8 + k + 1] < 16)
                        Console.Write(string.Format(" 0{0:X}", GetFeatureData[j * 8 + k + 1]));
                    else
                        Console.Write(string.Format("{0,3:X}", GetFeatureData[j * 8 + k + 1]));
                }
                Console.WriteLine("");
            }
            Console.WriteLine("");
        }
        /// <summary>
        /// Requests 0x52/0x40 with WriteOutput's send steps written out inline, then waits on
        /// bSensor_R; the listener copies nothing from that reply. Unlike GetSensor_New, it does
        /// not pause after EnableRemoteControl.
        /// </summary>
        public void GetSensor()
        {
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x40;
            WritingCom = true;
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0) { return; }

            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
                case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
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
        /// Requests the 0x94/0x01 sensor packet; the listener decodes Lift, MotionSync and
        /// AngleSnap from it into the current profile.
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
        /// Writes the sensor packet from the pending _temp values of Lift, MotionSync and
        /// AngleSnap, but GearMode comes from the stored field rather than a _temp one. Byte 10 is
        /// 0x0F when Lift_temp is 0 and 0x2F otherwise. Byte 12 is a base of 140 (0x8C), plus 1 for
        /// MotionSync, 2 for AngleSnap, and GearMode shifted left by four bits.
        /// </summary>
        public void SetSensor_New()
        {
            EnableRemoteControl();
            Thread.Sleep(100);
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;
            if (MouseData[Profile].Lift_temp == 0)
            {
                SetFeatureData[10] = 0x0F;
            }
            else
            {
                SetFeatureData[10] = 0x2F;
            }
            SetFeatureData[11] = 0x89;
            // Compound additions on a byte wrap, so the total stays one byte. With MotionSync on,
            // AngleSnap off and GearMode 3, 140 + 1 + 0x30 = 189 (0xBD), which the listener reads
            // back as MotionSync 1 and AngleSnap 0. A GearMode of 8 adds 0x80 and the sum wraps
            // from 268 to 12.
            SetFeatureData[12] += 140;

            if (MouseData[Profile].MotionSync_Temp == 1)
            {
                SetFeatureData[12] += 1;
            }
            if (MouseData[Profile].AngleSnap_temp == 1)
            {
                SetFeatureData[12] += 2;
            }
            byte hb = (byte)(MouseData[Profile].GearMode << 4);
            SetFeatureData[12] += hb;
            WriteOutput();
            WaitRead(ref bSensor_W);
        }

        /// <summary>
        /// Sets the DPI level of the current profile from DPILevel_temp with 0x51/0x41 and the 00
        /// FF selector, waiting for an acknowledgement that echoes that selector.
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
        /// Reads the DPI level without a flag. It sends 0x52/0x41 with the 00 FF selector through
        /// the same inline steps as WriteOutput and reads one report itself. If that is not a
        /// 0x52/0x41 reply, it sends once more through WriteOutput and reads again. DPILevel_cur is
        /// set only from a reply whose bytes 1 to 4 are 52 41 00 FF, so after two misses it keeps
        /// its old value unless a live listener took the reply and stored the level itself.
        /// </summary>
        public void GetDPILevel()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x41;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0xFF;
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0)
            {
                return;
            }
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;
                case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                    device = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 1, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    }
                    break;

            }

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
        /// Writes the five pending DPI values with 0x51/0x94/0x03. Each value goes into a 4-byte
        /// group starting at byte 5, 9, 13, 17 or 21 as a low byte and a high byte (0, 1 or 2),
        /// repeated twice; e.g. 300 = 0x12C becomes 2C 01 2C 01. A value of 0x300 or more leaves
        /// more than 255 after subtracting 0x200, and a negative value stays below zero, so in both
        /// cases Convert.ToByte throws OverflowException.
        /// </summary>
        public void SetDPIValue()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x03;

            if (MouseData[Profile].DPIData_Int_temp[0] >= 0x200)
            {
                SetFeatureData[5] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 0x200);
                SetFeatureData[6] = 0x02;
                SetFeatureData[7] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 0x200);
                SetFeatureData[8] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[0] >= 0x100)
            {
                SetFeatureData[5] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 0x100);
                SetFeatureData[6] = 0x01;
                SetFeatureData[7] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 0x100);
                SetFeatureData[8] = 0x01;
            }
            else
            {
                SetFeatureData[5] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0]);
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0]);
                SetFeatureData[8] = 0x00;
            }
            if (MouseData[Profile].DPIData_Int_temp[1] >= 0x200)
            {
                SetFeatureData[9] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 0x200);
                SetFeatureData[10] = 0x02;
                SetFeatureData[11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 0x200);
                SetFeatureData[12] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[1] >= 0x100)
            {
                SetFeatureData[9] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 0x100);
                SetFeatureData[10] = 0x01;
                SetFeatureData[11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 0x100);
                SetFeatureData[12] = 0x01;
            }
            else
            {
                SetFeatureData[9] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1]);
                SetFeatureData[10] = 0x00;
                SetFeatureData[11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1]);
                SetFeatureData[12] = 0x00;
            }
            if (MouseData[Profile].DPIData_Int_temp[2] >= 0x200)
            {
                SetFeatureData[13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 0x200);
                SetFeatureData[14] = 0x02;
                SetFeatureData[15] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 0x200);
                SetFeatureData[16] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[2] >= 0x100)
            {
                SetFeatureData[13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 0x100);
                SetFeatureData[14] = 0x01;
                SetFeatureData[15] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 0x100);
                SetFeatureData[16] = 0x01;
            }
            else
            {
                SetFeatureData[13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2]);
                SetFeatureData[14] = 0x00;
                SetFeatureData[15] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2]);
                SetFeatureData[16] = 0x00;
            }
            if (MouseData[Profile].DPIData_Int_temp[3] >= 0x200)
            {
                SetFeatureData[17] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 0x200);
                SetFeatureData[18] = 0x02;
                SetFeatureData[19] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 0x200);
                SetFeatureData[20] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[3] >= 0x100)
            {
                SetFeatureData[17] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 0x100);
                SetFeatureData[18] = 0x01;
                SetFeatureData[19] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 0x100);
                SetFeatureData[20] = 0x01;
            }
            else
            {
                SetFeatureData[17] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3]);
                SetFeatureData[18] = 0x00;
                SetFeatureData[19] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3]);
                SetFeatureData[20] = 0x00;
            }
            if (MouseData[Profile].DPIData_Int_temp[4] >= 0x200)
            {
                SetFeatureData[21] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 0x200);
                SetFeatureData[22] = 0x02;
                SetFeatureData[23] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 0x200);
                SetFeatureData[24] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[4] >= 0x100)
            {
                SetFeatureData[21] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 0x100);
                SetFeatureData[22] = 0x01;
                SetFeatureData[23] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 0x100);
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
        /// Reads the five DPI values; the listener decodes them into DPIData_Int of the current
        /// profile.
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
        /// Reads the polling rate into PollingRate through the listener. The dongle path first
        /// sends SetDongleDisConnect's 0x0F/0x29 and waits for it, then requests the rate with
        /// 0x98; the other path requests it with 0xF0.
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
        /// Writes the polling rate in byte 5, with 0x98 for the dongle path and 0xF0 otherwise, and
        /// waits for the matching acknowledgement. PollingRate in MouseData is not updated here.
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
        /// Writes LED sleep mode with 0x51/0x90; byte 5 carries the value already stored in
        /// MouseData[Profile].LEDSleepMode, and byte 7 is fixed at 0x02.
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
        /// Reads it back; the listener stores byte 5 of the reply in LEDSleepMode.
        /// </summary>
        public void GetLEDSleepMode()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x90;
            WriteOutput();
            WaitRead(ref bLEDSleepMode_R);
        }

        /// <summary>
        /// Forwards to GetGearMode_New.
        /// </summary>
        public void GetGearMode()
        {
            GetGearMode_New();
        }

        /// <summary>
        /// Reads gear mode with 0x52/0x94/0x04; the listener stores byte 5.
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
        /// Writes the 0x94/0x01 sensor packet like SetSensor_New, but from the stored Lift,
        /// MotionSync, AngleSnap and GearMode fields rather than the _temp ones. It also skips the
        /// 100 ms pause after EnableRemoteControl. 0x80 + 0x0C gives the same 0x8C base, and the
        /// listener acknowledges this packet with both bSensor_W and bGearMode_W.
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
            SetFeatureData[12] += 0x80;
            SetFeatureData[12] += 0x0C;

            if (MouseData[Profile].MotionSync == 1)
            {
                SetFeatureData[12] += 1;
            }
            if (MouseData[Profile].AngleSnap == 1)
            {
                SetFeatureData[12] += 2;
            }
            byte hb = (byte)(MouseData[Profile].GearMode << 4);
            SetFeatureData[12] += hb;
            WriteOutput();
            WaitRead(ref bGearMode_W);
        }
        /// <summary>
        /// Writes gear mode alone through 0x94 subtype 0x04 with the value in byte 5; the listener
        /// raises bGearMode_W for this subtype too.
        /// </summary>
        public void SetGearMode_New(byte Gearmode)
        {
            EnableRemoteControl();
            Thread.Sleep(100);
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x04;//Gearmode						
            SetFeatureData[5] = Gearmode;
            WriteOutput();
            WaitRead(ref bGearMode_W);
        }

        /// <summary>
        /// Writes the debounce time through 0x94 subtype 0x05 in byte 5, then pauses 10 ms after
        /// the acknowledgement or timeout.
        /// </summary>
        public void SetDebouncingTime(byte DebouncingTime)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x05;//DebouncingTime								
            SetFeatureData[5] = DebouncingTime;
            WriteOutput();
            WaitRead(ref bDebouncingTime_W);
            Thread.Sleep(10);
        }

        /// <summary>
        /// Reads it back; the listener stores byte 5 in DebouncingTime.
        /// </summary>
        public void GetDebouncingTime()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x05;//DebouncingTime							
            WriteOutput();
            WaitRead(ref bDebouncingTime_R);
        }

        /// <summary>
        /// Sends the 0x51/0x98 power-saving request with byte 3 = 0x02 and byte 5 = 0x01. It uses a
        /// handle opened just for this call and closed at the end, leaving device untouched.
        /// MouseType must equal one of the two case strings exactly; any other string does nothing.
        /// The method still uses the shared report buffers, so it must not run while another
        /// command is in progress.
        /// </summary>
        public void SetPowerSaving_In(string MouseType)
        {
            IntPtr IntPt_PowerSaving = IntPtr.Zero;
            switch (MouseType)
            {
                case "VERSA300Elite_Mouse":
                    // The mouse path wraps the request in 0x41/0x80 and 0x41/0x00, reading the
                    // reply to each of those but not to the request itself.
                    IntPt_PowerSaving = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 3, 0, 1);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x01;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x00;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);
                    HID_Basic.CloseDevice(IntPt_PowerSaving);
                    break;
                case "VERSA300Elite_Dongle":
                    // The dongle path first sends 0x0F/0x29 with bytes 5 to 8 at zero, then the
                    // same enable and request as the mouse path.
                    IntPt_PowerSaving = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 3, 0, 1);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x29;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x01;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    Thread.Sleep(30);

                    int i = 0;

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    i = 0;
                    // Sends the 0x0F/0x20 query with up to 100 retries until a reply echoes it,
                    // and stores bytes 5 to 8 of the last report in the private MAC fields.
                    while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x0F;
                        SetFeatureData[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                        Thread.Sleep(10);
                        i++;
                        if (i >= 100)
                        {
                            break;
                        }
                    }
                    MAC_1 = GetFeatureData[5];
                    MAC_2 = GetFeatureData[6];
                    MAC_3 = GetFeatureData[7];
                    MAC_4 = GetFeatureData[8];

                    // When any of those four bytes is nonzero, the pairing request 0x0F/0x29 is
                    // sent with them, followed by another enable and a second copy of the
                    // power-saving request. When all four are zero, these steps are skipped.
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
                        HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                        Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x41;
                        SetFeatureData[2] = 0x80;
                        HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                        Thread.Sleep(20);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x51;
                        SetFeatureData[2] = 0x98;
                        SetFeatureData[3] = 0x02;
                        SetFeatureData[5] = 0x01;
                        HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    }

                    // The closing 0x41/0x00 is sent on both branches before the handle is closed.
                    Thread.Sleep(30);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x00;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);
                    HID_Basic.CloseDevice(IntPt_PowerSaving);
                    break;
            }
        }

        /// <summary>
        /// Counterpart of SetPowerSaving_In that sends the 0x51/0x98 request with byte 5 = 0x00 and
        /// reads a reply after every step, on its own short-lived handle. The dongle path follows
        /// the same order: pairing request, enable, request and 0x0F/0x20 query.
        /// </summary>
        public void SetPowerSaving_Out(string MouseType)
        {
            IntPtr IntPt_PowerSaving = IntPtr.Zero;
            switch (MouseType)
            {
                case "VERSA300Elite_Mouse":
                    IntPt_PowerSaving = HID_Basic.openMyDevice_Read(VID_VERSA300Elite, PID_VERSA300Elite, 3, 0, 1);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x00;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x00;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);
                    HID_Basic.CloseDevice(IntPt_PowerSaving);
                    break;
                case "VERSA300Elite_Dongle":
                    IntPt_PowerSaving = HID_Basic.openMyDevice_Read(VID_VERSA300EliteWD, PID_VERSA300EliteWD, 3, 0, 1);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x29;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x00;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);

                    int i = 0;

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                    Thread.Sleep(10);
                    i = 0;
                    while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x0F;
                        SetFeatureData[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                        Thread.Sleep(10);
                        i++;
                        if (i >= 100)
                        {
                            break;
                        }
                    }
                    MAC_1 = GetFeatureData[5];
                    MAC_2 = GetFeatureData[6];
                    MAC_3 = GetFeatureData[7];
                    MAC_4 = GetFeatureData[8];

                    // Here the closing 0x41/0x00 sits inside the nonzero branch, so when bytes 5
                    // to 8 are all zero the handle is closed after the 0x0F/0x20 query with no
                    // disable sent.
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
                        HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                        Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x41;
                        SetFeatureData[2] = 0x80;
                        HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                        Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x51;
                        SetFeatureData[2] = 0x98;
                        SetFeatureData[3] = 0x02;
                        SetFeatureData[5] = 0x00;
                        HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                        Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x41;
                        SetFeatureData[2] = 0x00;
                        HID_Basic.WriteDeviceOutput(IntPt_PowerSaving, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(IntPt_PowerSaving, GetFeatureData, 65);
                        Thread.Sleep(10);
                    }

                    HID_Basic.CloseDevice(IntPt_PowerSaving);
                    break;
            }
        }

        #endregion
    }

    /// <summary>
    /// The reply kinds of the VERSA 300 Elite's 0x0F reports, byte 2: the battery report (0x20,
    /// the level in byte 15, as the battery display reads it) and the dongle connection report.
    /// </summary>
    public struct MessageLog_Struct
    {
        public enum Reply_ID : byte
        {
            Battery = 0x20,
            /// <summary>
            /// ReadInput answers 0x21 only by raising bDongleConnect_W.
            /// </summary>
            DongleConnect = 0x21
        }
    }
}
