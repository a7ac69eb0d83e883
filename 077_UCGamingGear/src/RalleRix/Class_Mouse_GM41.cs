/*
 * Drives a HID mouse through 65-byte reports over two handles. Most setting methods clear
 * SetFeatureData, put a command in byte 1, a sub-command in byte 2 and arguments after them, and
 * send it through WriteOutput. They then block in WaitRead until the background ReadInput thread
 * sees the matching reply and raises that command's flag. ReadInput decodes each reply into the
 * public fields (Profile, ButtonData, DPIData, PollingRate, Version), so callers read those fields
 * once the call returns. Init must run first, because it opens the read handle, starts the reader
 * and builds the MacroData chunk list that macro transfers index.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RalleRix
{
    public class Class_Mouse_GM41
    {
        // Variable
        private IntPtr device = IntPtr.Zero;
        // Commands go out on a handle of their own, while ReadInput waits on device.
        private IntPtr commandDevice = IntPtr.Zero;

        /// <summary>
        /// The device is opened by this first ID pair only, in Init and in WriteOutput, while
        /// IsDeviceConnect and CloseDevice also accept the _1 pair below.
        /// </summary>
        public ushort VID_GM41 = 0x0DB0;
        public ushort PID_GM41 = 0x0D41;

        public ushort VID_GM41_1 = 0x0DB0;
        public ushort PID_GM41_1 = 0x0F41;

		public string Version = "";

        /// <summary>
        /// Outgoing report: byte 0 stays zero as the report ID, byte 1 is the command, byte 2 the
        /// sub-command, byte 3 an index or count, and byte 5 onward the values. Each sender clears
        /// it first, so no byte of an earlier request leaks into the next one.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Last report read by the ReadInput thread. Each successful read overwrites it, so data
        /// copied out of it after WaitRead belongs to the newest reply.
        /// </summary>
        private byte[] GetFeatureData = new byte[65];
        private byte[] GetFeedbackData = new byte[65];

        /// <summary>
        /// Function codes a button can be mapped to. SetButton marks this range, 0xE8..0xEB, with a
        /// 1 in byte 6.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xE8,
            DPI_DEC = 0xE9,
            DPI_INC_Cycle = 0xEA,
            DPI_DEC_Cycle = 0xEB,
        }

        /// <summary>
        /// Media codes sent as a button target through SetButton; no extra flag byte is set for
        /// them.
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

        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();

        public string GM41MacroKey = "";
        public string GM41MacroData = "";
        /// <summary>
        /// Count of 4-byte macro events. GetMacro sets it and SetMacroData sends that many, so it
        /// must stay at or below the 200 that the twenty chunks hold.
        /// </summary>
        public byte GM41MacroLength = 0;
        /// <summary>
        /// 200 equals 20 chunk arrays times 10 events per chunk, the most GetMacro reads.
        /// </summary>
        public byte MaxMacroNumber = 200;

        // 設定過程中等 Feedback Flag
        private bool bEn = false;
		private bool bDis = false;
		private bool bVer = false;
        private bool bProfile_R = false;
        private bool bProfile_W = false;
        private bool bButton_R = false;
        private bool bButton_W = false;
        private bool bMacroIndex_R = false;
        private bool bMacroIndex_W = false;
        private bool bMacro_R = false;
        private bool bMacro_W = false;
        private bool bPollingRate_R = false;
        private bool bPollingRate_W = false;
        private bool bSensor_R = false;
        private bool bSensor_W = false;
        private bool bSave = false;
        private bool bReset = false;

        public string MacroName = "";

        /// <summary>
        /// Set from byte 5 of a get-profile reply. SetProfile polls it, and Reset steps it through
        /// 0, 1 and 2.
        /// </summary>
        public byte Profile = 0;

        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;
        public byte CurrentButtonData = 0;

        public byte PollingRate = 0;

        public byte AngleSnap = 0;
        public byte AngleSnap_temp = 0;
        /// <summary>
        /// Sensor byte 23 packs AngleSnap into bit 0 and Lift into the rest; 2 is the value Reset
        /// writes.
        /// </summary>
        public byte Lift = 2;
        public byte Lift_temp = 2;

        public byte MacroNumber = 0;

        public byte DPILevel = 0;
        public byte DPILevel_temp = 0;

        /// <summary>
        /// Level reported in byte 5 of the sensor reply. It is kept apart from DPILevel_temp, which
        /// SetSensor and SetDPILevel send.
        /// </summary>
        public byte DPILevel_cur = 0;

        /// <summary>
        /// Five DPI values from sensor reply bytes 7..11. SetDPILevel sends these back unchanged,
        /// while SetSensor sends DPIData_temp.
        /// </summary>
        public byte[] DPIData = new byte[5];
        public byte[] DPIData_temp = new byte[5];

        /// <summary>
        /// Button codes 0xB0..0xB4. Code % 176 gives the array slot, so 0xB2 maps to index 2.
        /// </summary>
        public byte[] ButtonRealCode = new byte[5] { 176, 177, 178, 179, 180 };
        /// <summary>
        /// After GetButtonData, each entry holds either the macro index bound to that button or its
        /// plain mapping, with 0xFF meaning disabled.
        /// </summary>
        public byte[] ButtonData = new byte[5] { 176, 177, 178, 179, 180 };
        public byte[] ButtonData_Temp = new byte[5] { 176, 177, 178, 179, 180 };
        /// <summary>
        /// Macro index per button from macro-index replies; DisableMacro reads it. Entries start at
        /// 0xFF and are only overwritten by those replies, never cleared.
        /// </summary>
        public byte[] ButtonData_CurrentMacro = new byte[5] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        /// <summary>
        /// Filled by MacroDataToList. Index p is the 40-byte chunk p of the macro being read or
        /// written.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();

        /// <summary>
        /// Each of these five lists receives its twenty matching _tempN arrays from
        /// MacroDataToList, in numeric order.
        /// </summary>
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();

        /// <summary>
        /// 40 bytes hold ten 4-byte events, the amount one macro report carries in bytes 5..44.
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

        // Public thread
        public Thread Thread_ReadInput; // Thread for read from mouse

        // Write Output
        private void WriteOutput()
        {
            // Opened on first use and kept. If opening fails, the report is not sent, and the
            // caller's WaitRead gets no reply to end it early.
            if (commandDevice == IntPtr.Zero)
                commandDevice = HID_Basic.openMyDevice_Read(VID_GM41, PID_GM41, 0x01, 0x00, 1);
            if (commandDevice != IntPtr.Zero)
            {
                // Sends all 65 bytes of SetFeatureData, report ID byte included.
                HID_Basic.WriteDeviceOutput(commandDevice, SetFeatureData, 65);
            }
            // A 1 ms pause follows each write, whether or not anything was sent.
            Thread.Sleep(1);
        }
        // Read Input
        public void ReadInput()
        {
            // Starts from an all-zero report; a zero command byte matches no case below.
            Array.Clear(GetFeatureData, 0, 65);
            do
            {
                // This blocks on the handle stored in device, which Init opens; the loop runs for
                // the life of the thread and never exits. A failed read (Init or CloseDevice closed
                // the handle) leaves the previous report in GetFeatureData, so it is not decoded.
                if (HID_Basic.ReadDeviceInput(device, GetFeatureData, 65) == 0)
                {
                    Thread.Sleep(10);
                    continue;
                }

                // Dispatches on the command byte the reply echoes: 0x41 enable, 0x12 version, 0x50
                // save or reset, 0x51 set, 0x52 get, 0x53 macro. Other commands are ignored.
                // Fields are stored before the flag is raised, so a caller woken by WaitRead sees
                // the new values.
                switch (GetFeatureData[1])
                {
                    // Enable
                    case 0x41:
                        // Byte 2 mirrors the request: 0x80 for EnableRemoteControl, 0x00 for
                        // DisableRemoteControl. Any other value, such as the 0x03 that Reset
                        // sends, raises no flag.
                        if (GetFeatureData[2] == 0x80)
                        {
                            bEn = true;
                        }
                        else if (GetFeatureData[2] == 0x00)
                        {
                            bDis = true;
                        }
                        break;
                    // FW Version
                    case 0x12:
                        if (GetFeatureData[2] == 0x20)
                        {
                            // Builds "a.bc.de" from single ASCII bytes 11, 15, 17, 21 and 23. For
                            // example, bytes '1', '0', '4', '0', '2' give "1.04.02".
                            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
                            bVer = true;
                        }
                        break;
                    // Save & Reset
                    case 0x50:
                        // 0x55 acknowledges Save and 0x10 acknowledges the reset command in Reset.
                        if (GetFeatureData[2] == 0x55)
                        {
                            bSave = true;
                        }
                        else if (GetFeatureData[2] == 0x10)
                        {
                            bReset = true;
                        }
                        break;
                    #region Set Feedback
                    case 0x51:
                        {
                            // Set replies carry no data, so only the sub-command is used to wake
                            // the waiting setter; an unknown sub-command wakes nobody.
                            switch (GetFeatureData[2])
                            {
                                // Set Profile
                                case 0x00:
                                    bProfile_W = true;
                                    break;
                                // Set Macro Index
                                case 0x18:
                                    bMacroIndex_W = true;
                                    break;
                                // Set Button
                                case 0x20:
                                    bButton_W = true;
                                    break;
                                // Set Sensor
                                case 0x40:
                                    bSensor_W = true;
                                    break;
                                // Set Polling Rate
                                case 0xF0:
                                    bPollingRate_W = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    #endregion
                    #region Get Feedback
                    case 0x52:
                        {
                            int button;
                            byte buttonCode;
                            switch (GetFeatureData[2])
                            {
                                // Get Profile
                                case 0x00:
                                    // The profile number arrives in byte 5, the same slot
                                    // SetProfile writes it to.
                                    Profile = GetFeatureData[5];
                                    bProfile_R = true;
                                    break;
                                // Get Index of which macro
                                case 0x18:
                                    // Macro-index reply: byte 3 is the slot, and byte 5 is the
                                    // button bound to it. The slot is stored for that button in
                                    // both ButtonData and ButtonData_CurrentMacro. A byte 5
                                    // outside 0xB0..0xB4 changes nothing, but the flag is still
                                    // raised.
                                    buttonCode = GetFeatureData[5];
                                    switch (buttonCode)
                                    {
                                        case 0xB0:
                                            ButtonData[0] = ButtonData_CurrentMacro[0] = GetFeatureData[3];
                                            break;
                                        case 0xB2:
                                            ButtonData[2] = ButtonData_CurrentMacro[2] = GetFeatureData[3];
                                            break;
                                        case 0xB1:
                                            ButtonData[1] = ButtonData_CurrentMacro[1] = GetFeatureData[3];
                                            break;
                                        case 0xB4:
                                            ButtonData[4] = ButtonData_CurrentMacro[4] = GetFeatureData[3];
                                            break;
                                        case 0xB3:
                                            ButtonData[3] = ButtonData_CurrentMacro[3] = GetFeatureData[3];
                                            break;
                                    }

                                    bMacroIndex_R = true;
                                    break;
                                // Get Button
                                case 0x20:
                                    // Byte 3 is the button code, and % 176 turns 0xB0..0xB4 into
                                    // 0..4. A byte 5 of 0x00 is stored as 0xFF (disabled), and
                                    // 0xFF is stored as the button's own code, which reverses the
                                    // 0xFF-to-0x00 step in SetButton.
                                    button = GetFeatureData[3] % 176;
                                    buttonCode = GetFeatureData[5];
                                    switch (buttonCode)
                                    {
                                        case 0x00:
                                            ButtonData_Temp[button] = 0xFF;
                                            break;
                                        case 0xFF:
                                            ButtonData_Temp[button] = ButtonRealCode[button];
                                            break;
                                        default:
                                            ButtonData_Temp[button] = GetFeatureData[5];
                                            break;
                                    }
                                    bButton_R = true;
                                    break;
                                // Get Sensor
                                case 0x40:
                                    // Sensor reply layout: byte 5 is the current level, bytes
                                    // 7..11 hold the five DPI values, and byte 23 holds lift and
                                    // angle snap.
                                    DPILevel_cur = GetFeatureData[5];
                                    for (int i = 0; i < 5; i++)
                                        DPIData[i] = GetFeatureData[i + 7];
                                    // Bit 0 of byte 23 is angle snap and the remainder is lift.
                                    // For example, 0x03 gives AngleSnap 1 and Lift 2, while 0x02
                                    // gives 0 and 2.
                                    AngleSnap = (byte)(GetFeatureData[23] % 2);
                                    Lift = (byte)(GetFeatureData[23] - AngleSnap);
                                    bSensor_R = true;
                                    break;
                                // Get Polling Rate
                                case 0xF0:
                                    // Rate code from byte 5, the slot SetPollingRate writes it to.
                                    PollingRate = GetFeatureData[5];
                                    bPollingRate_R = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    #endregion
                    // Set macro
                    case 0x53:
                        {
                            // First-chunk (0x10) and follow-up (0x11) replies share bMacro_R;
                            // GetMacro copies the chunk out of GetFeatureData after its wait. 0x00
                            // answers a written chunk, but SetMacroData does not wait on it.
                            switch (GetFeatureData[2])
                            {
                                // Get Key
                                case 0x10:
                                case 0x11:
                                    bMacro_R = true;
                                    break;
                                // Set Key + Data
                                case 0x00:
                                    bMacro_W = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    default:
                        break;
                }
            } while (true);
        }
        /// <summary>
        /// Polls the flag once per Thread.Sleep(1), at most 1000 times, so a missing reply costs at
        /// least about a second. The flag is lowered in either case, and the method returns the
        /// same way whether the reply came or the wait ran out. Callers therefore cannot tell the
        /// two apart and use whatever the fields hold.
        /// </summary>
        private void WaitRead(ref bool b) // Wait mouse to read
        {
            for (int i = 0; b != true && i < 1000; i++)
            {
                Thread.Sleep(1);
            }
            b = false;
        }
        // IsDeviceConnect
        public bool IsDeviceConnect()
        {
            // Tries the first ID pair, then the second; either one present counts as connected.
            if (HID_Basic.IsDeviceConnect(VID_GM41, PID_GM41, 0, 0) == 1)
            {
                return true;
            }
            else if (HID_Basic.IsDeviceConnect(VID_GM41_1, PID_GM41_1, 0, 0) == 1)
            {
                return true;
            }
            return false;
        }
        // Pass macro data to list
        public void MacroDataToList()
        {
            // Adds the chunk arrays in order, so MacroData[0] is MacroData_1 and MacroData[19] is
            // MacroData_20. Init calls this on each success. A repeat call appends the same arrays
            // again after them and leaves indexes 0..19 unchanged.
            this.MacroData.Add(this.MacroData_1);
            this.MacroData.Add(this.MacroData_2);
            this.MacroData.Add(this.MacroData_3);
            this.MacroData.Add(this.MacroData_4);
            this.MacroData.Add(this.MacroData_5);
            this.MacroData.Add(this.MacroData_6);
            this.MacroData.Add(this.MacroData_7);
            this.MacroData.Add(this.MacroData_8);
            this.MacroData.Add(this.MacroData_9);
            this.MacroData.Add(this.MacroData_10);
            this.MacroData.Add(this.MacroData_11);
            this.MacroData.Add(this.MacroData_12);
            this.MacroData.Add(this.MacroData_13);
            this.MacroData.Add(this.MacroData_14);
            this.MacroData.Add(this.MacroData_15);
            this.MacroData.Add(this.MacroData_16);
            this.MacroData.Add(this.MacroData_17);
            this.MacroData.Add(this.MacroData_18);
            this.MacroData.Add(this.MacroData_19);
            this.MacroData.Add(this.MacroData_20);

            this.MacroData_temp1.Add(this.MacroData_1_temp1);
            this.MacroData_temp1.Add(this.MacroData_2_temp1);
            this.MacroData_temp1.Add(this.MacroData_3_temp1);
            this.MacroData_temp1.Add(this.MacroData_4_temp1);
            this.MacroData_temp1.Add(this.MacroData_5_temp1);
            this.MacroData_temp1.Add(this.MacroData_6_temp1);
            this.MacroData_temp1.Add(this.MacroData_7_temp1);
            this.MacroData_temp1.Add(this.MacroData_8_temp1);
            this.MacroData_temp1.Add(this.MacroData_9_temp1);
            this.MacroData_temp1.Add(this.MacroData_10_temp1);
            this.MacroData_temp1.Add(this.MacroData_11_temp1);
            this.MacroData_temp1.Add(this.MacroData_12_temp1);
            this.MacroData_temp1.Add(this.MacroData_13_temp1);
            this.MacroData_temp1.Add(this.MacroData_14_temp1);
            this.MacroData_temp1.Add(this.MacroData_15_temp1);
            this.MacroData_temp1.Add(this.MacroData_16_temp1);
            this.MacroData_temp1.Add(this.MacroData_17_temp1);
            this.MacroData_temp1.Add(this.MacroData_18_temp1);
            this.MacroData_temp1.Add(this.MacroData_19_temp1);
            this.MacroData_temp1.Add(this.MacroData_20_temp1);

            this.MacroData_temp2.Add(this.MacroData_1_temp2);
            this.MacroData_temp2.Add(this.MacroData_2_temp2);
            this.MacroData_temp2.Add(this.MacroData_3_temp2);
            this.MacroData_temp2.Add(this.MacroData_4_temp2);
            this.MacroData_temp2.Add(this.MacroData_5_temp2);
            this.MacroData_temp2.Add(this.MacroData_6_temp2);
            this.MacroData_temp2.Add(this.MacroData_7_temp2);
            this.MacroData_temp2.Add(this.MacroData_8_temp2);
            this.MacroData_temp2.Add(this.MacroData_9_temp2);
            this.MacroData_temp2.Add(this.MacroData_10_temp2);
            this.MacroData_temp2.Add(this.MacroData_11_temp2);
            this.MacroData_temp2.Add(this.MacroData_12_temp2);
            this.MacroData_temp2.Add(this.MacroData_13_temp2);
            this.MacroData_temp2.Add(this.MacroData_14_temp2);
            this.MacroData_temp2.Add(this.MacroData_15_temp2);
            this.MacroData_temp2.Add(this.MacroData_16_temp2);
            this.MacroData_temp2.Add(this.MacroData_17_temp2);
            this.MacroData_temp2.Add(this.MacroData_18_temp2);
            this.MacroData_temp2.Add(this.MacroData_19_temp2);
            this.MacroData_temp2.Add(this.MacroData_20_temp2);

            this.MacroData_temp3.Add(this.MacroData_1_temp3);
            this.MacroData_temp3.Add(this.MacroData_2_temp3);
            this.MacroData_temp3.Add(this.MacroData_3_temp3);
            this.MacroData_temp3.Add(this.MacroData_4_temp3);
            this.MacroData_temp3.Add(this.MacroData_5_temp3);
            this.MacroData_temp3.Add(this.MacroData_6_temp3);
            this.MacroData_temp3.Add(this.MacroData_7_temp3);
            this.MacroData_temp3.Add(this.MacroData_8_temp3);
            this.MacroData_temp3.Add(this.MacroData_9_temp3);
            this.MacroData_temp3.Add(this.MacroData_10_temp3);
            this.MacroData_temp3.Add(this.MacroData_11_temp3);
            this.MacroData_temp3.Add(this.MacroData_12_temp3);
            this.MacroData_temp3.Add(this.MacroData_13_temp3);
            this.MacroData_temp3.Add(this.MacroData_14_temp3);
            this.MacroData_temp3.Add(this.MacroData_15_temp3);
            this.MacroData_temp3.Add(this.MacroData_16_temp3);
            this.MacroData_temp3.Add(this.MacroData_17_temp3);
            this.MacroData_temp3.Add(this.MacroData_18_temp3);
            this.MacroData_temp3.Add(this.MacroData_19_temp3);
            this.MacroData_temp3.Add(this.MacroData_20_temp3);

            this.MacroData_temp4.Add(this.MacroData_1_temp4);
            this.MacroData_temp4.Add(this.MacroData_2_temp4);
            this.MacroData_temp4.Add(this.MacroData_3_temp4);
            this.MacroData_temp4.Add(this.MacroData_4_temp4);
            this.MacroData_temp4.Add(this.MacroData_5_temp4);
            this.MacroData_temp4.Add(this.MacroData_6_temp4);
            this.MacroData_temp4.Add(this.MacroData_7_temp4);
            this.MacroData_temp4.Add(this.MacroData_8_temp4);
            this.MacroData_temp4.Add(this.MacroData_9_temp4);
            this.MacroData_temp4.Add(this.MacroData_10_temp4);
            this.MacroData_temp4.Add(this.MacroData_11_temp4);
            this.MacroData_temp4.Add(this.MacroData_12_temp4);
            this.MacroData_temp4.Add(this.MacroData_13_temp4);
            this.MacroData_temp4.Add(this.MacroData_14_temp4);
            this.MacroData_temp4.Add(this.MacroData_15_temp4);
            this.MacroData_temp4.Add(this.MacroData_16_temp4);
            this.MacroData_temp4.Add(this.MacroData_17_temp4);
            this.MacroData_temp4.Add(this.MacroData_18_temp4);
            this.MacroData_temp4.Add(this.MacroData_19_temp4);
            this.MacroData_temp4.Add(this.MacroData_20_temp4);

            this.MacroData_temp5.Add(this.MacroData_1_temp5);
            this.MacroData_temp5.Add(this.MacroData_2_temp5);
            this.MacroData_temp5.Add(this.MacroData_3_temp5);
            this.MacroData_temp5.Add(this.MacroData_4_temp5);
            this.MacroData_temp5.Add(this.MacroData_5_temp5);
            this.MacroData_temp5.Add(this.MacroData_6_temp5);
            this.MacroData_temp5.Add(this.MacroData_7_temp5);
            this.MacroData_temp5.Add(this.MacroData_8_temp5);
            this.MacroData_temp5.Add(this.MacroData_9_temp5);
            this.MacroData_temp5.Add(this.MacroData_10_temp5);
            this.MacroData_temp5.Add(this.MacroData_11_temp5);
            this.MacroData_temp5.Add(this.MacroData_12_temp5);
            this.MacroData_temp5.Add(this.MacroData_13_temp5);
            this.MacroData_temp5.Add(this.MacroData_14_temp5);
            this.MacroData_temp5.Add(this.MacroData_15_temp5);
            this.MacroData_temp5.Add(this.MacroData_16_temp5);
            this.MacroData_temp5.Add(this.MacroData_17_temp5);
            this.MacroData_temp5.Add(this.MacroData_18_temp5);
            this.MacroData_temp5.Add(this.MacroData_19_temp5);
            this.MacroData_temp5.Add(this.MacroData_20_temp5);
        }
        // Setting Func
        public bool Init()
        {
            // The handles of an earlier Init are closed first. The reader's handle is overlapped, as
            // GM41W's is, so closing it does not wait for the read pending on it.
            if (device != IntPtr.Zero)
                HID_Basic.CloseDevice(device);
            if (commandDevice != IntPtr.Zero)
                HID_Basic.CloseDevice(commandDevice);
            // With the command handle zeroed, WriteOutput opens a fresh one on the next request.
            commandDevice = IntPtr.Zero;
            // The new handle is the one the reader thread blocks on at its next loop pass.
            device = HID_Basic.openMyDevice_Overlapped(VID_GM41, PID_GM41, 0x01, 0x00, 1);
            if (device != IntPtr.Zero)
            {
                // The chunk lists must exist before any macro call indexes MacroData; on an empty
                // list, GetMacro and SetMacroData would throw.
                MacroDataToList();
                // The reader thread is never stopped; it runs as a background thread so it does
                // not keep the process alive after the window closes.
                if (Thread_ReadInput == null)
                {
                    Thread_ReadInput = new Thread(new ThreadStart(ReadInput));
                    Thread_ReadInput.IsBackground = true;
                    Thread_ReadInput.Start();
                }
                return true;
            }
            return false;
        }
        public bool CloseDevice()
        {
            try
            {
                ushort vid = 0;
                ushort pid = 0;
                ushort mi = 0;
                // The handle is closed only if its attributes read as one of the two ID pairs. A
                // failed query, or other IDs, returns false and leaves both handles as they were.
                if (HID_Basic.GetAttributes(device, ref vid, ref pid, ref mi) == 1)
                {
                    if ((vid == VID_GM41 && pid == PID_GM41) || (vid == VID_GM41_1 && pid == PID_GM41_1))
                    {
                        // Only a successful close clears device, and the command handle is then
                        // released too.
                        if (HID_Basic.CloseDevice(device) == 1)
                        {
                            device = IntPtr.Zero;
                            if (commandDevice != IntPtr.Zero)
                                HID_Basic.CloseDevice(commandDevice);
                            commandDevice = IntPtr.Zero;
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                // Exceptions are logged through the main window and reported as false, not
                // rethrown.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n" +
                "\tFunction : CloseDevice\n" +
                "\tInnerException : " + e.InnerException + "\n" +
                "\tSource : " + e.Source + "\n" +
                "\tMessage : " + e.Message + "\n");
                return false;
            }
        }
        
		public void GetVersion()
        {
            Array.Clear(SetFeatureData, 0, 65);
            // Request 0x12/0x20; the reply fills Version before bVer is raised.
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;
            WriteOutput();
            WaitRead(ref bVer);
        }

        // Enable / Disable
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            // Command 0x41/0x80. Save and Reset both call this first.
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            WriteOutput();
            WaitRead(ref bEn);
        }
        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            // Command 0x41/0x00; Reset calls this at its end.
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            WriteOutput();
            WaitRead(ref bDis);
        }

        // Profile
        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);
            // Sub-command byte 2 stays zero, which is the profile sub-command in both get and set
            // replies.
            SetFeatureData[1] = 0x52;
            WriteOutput();
            WaitRead(ref bProfile_R);
        }
        public void SetProfile(byte profile)
        {
            int timeout = 0;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[5] = profile;
            WriteOutput();
            WaitRead(ref bProfile_W);

            // After the set acknowledgement, the profile is read back until Profile equals the
            // request, with up to 10 reads and a 10 ms pause after each. If it never matches, the
            // method returns without any sign of it.
            while (Profile != profile && timeout < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                WriteOutput();
                WaitRead(ref bProfile_R);
                timeout++;
				System.Threading.Thread.Sleep(10);
            }
        }

        // Button
        public void GetButtonData()
        {
            // Marks each button unbound, so that only buttons named in a macro-index reply receive
            // a slot number below.
            for (int i = 0; i < 5; i++)
                ButtonData[i] = 0xFF;

            // Queries all 20 macro slots. Each reply that names a button writes that slot into
            // ButtonData and ButtonData_CurrentMacro through ReadInput.
            for (byte p = 0; p < 20; p++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = p;
                WriteOutput();
                WaitRead(ref bMacroIndex_R);
            }

            for (byte i = 0; i < 5; i++)
            {
                // A button still at 0xFF has no macro, so its plain mapping is fetched into
                // ButtonData_Temp; a button with a macro copies its slot number there instead.
                if (ButtonData[i] == 0xFF)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x20;
                    SetFeatureData[3] = ButtonRealCode[i];
                    WriteOutput();
                    WaitRead(ref bButton_R);
                }
                else
                {
                    ButtonData_Temp[i] = ButtonData[i];
                }
                // Both arrays end equal. For example, if slot 3 names 0xB1, ButtonData[1] becomes
                // 3; button 0 whose mapping reply holds 0x00 ends as 0xFF.
                ButtonData[i] = ButtonData_Temp[i];
            }
			
        }
        public void SetButton(byte Source, byte Target)
        {
            // 0xFF, the disabled marker in the local arrays, goes to the device as 0x00; ReadInput
            // turns it back when reading.
            if (Target == 0xFF)
            {
                Target = 0x00;
            }

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = Source;
            SetFeatureData[5] = Target;
            // Byte 6 is 1 only for the four DPI functions 0xE8..0xEB. For example, 0xEA sends 1,
            // while a media code such as 0xF0 sends 0.
            SetFeatureData[6] = (byte)((Target >= (byte)DPIFunction.DPI_INC && Target <= (byte)DPIFunction.DPI_DEC_Cycle) ? 1 : 0);
            WriteOutput();
            WaitRead(ref bButton_W);
        }

        // Macro
        public void GetMacro(byte MacroIndex)
        {
            // All twenty chunks are cleared first, so bytes past the end of a shorter macro read
            // as zero.
            for (int i = 0; i < 20; i++)
                Array.Clear(MacroData[i], 0, 40);

            // Selects the slot. The reply is decoded as a macro-index reply, so it may also
            // rewrite ButtonData and ButtonData_CurrentMacro for the button bound to that slot.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            WriteOutput();
            Thread.Sleep(10);
            WaitRead(ref bMacroIndex_R);

            int length = 0;
            bool bend = false;

            Array.Clear(MacroData[0], 0, 40);
            Array.Clear(SetFeatureData, 0, 65);
            // The first chunk request, 0x53/0x10, asks for 10 events, and the reply carries them
            // in bytes 5..44.
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x10;
            SetFeatureData[3] = 0x0a;
            WriteOutput();
            Thread.Sleep(10);
            WaitRead(ref bMacro_R);
            // Events are copied byte by byte. At each event start, the byte after it must be 0x3C
            // or 0x5C; otherwise the macro ends there. The first byte of the ending event is still
            // copied but not counted.
            for (int i = 5; i < 45; i++)
            {
                MacroData[0][i - 5] = GetFeatureData[i];
                if ((i - 5) % 4 == 0)
                {
                    if (GetFeatureData[i + 1] != 0x3C && GetFeatureData[i + 1] != 0x5C)
                    {
                        bend = true;
                        break;
                    }
                    length++;
                }
            }
            // A chunk holding 10 valid events leads on to the next, up to 20 chunks. For example,
            // with 13 events, chunk 0 holds 10 and chunk 1 holds 3. The fourth event of chunk 1
            // then fails the marker test, and GM41MacroLength becomes 13.
            if (bend == false)
            {
                // Follow-up chunks use sub-command 0x11 and each reply is awaited with WaitRead
                // before it is parsed.
                for (int p = 1; p < 20; p++)
                {
                    Array.Clear(MacroData[p], 0, 40);
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 0x0a;
                    WriteOutput();
                    Thread.Sleep(10);
                    WaitRead(ref bMacro_R);
                    for (int i = 5; i < 45; i++)
                    {
                        MacroData[p][i - 5] = GetFeatureData[i];
                        if ((i - 5) % 4 == 0)
                        {
                            if (GetFeatureData[i + 1] != 0x3C && GetFeatureData[i + 1] != 0x5C)
                            {
                                bend = true;
                                break;
                            }
                            length++;
                        }
                    }
                    if (bend == true)
                    {
                        break;
                    }
                }

            }
            // At most 20 × 10 = 200 events are counted, which fits in a byte.
            this.GM41MacroLength = (byte)length;
        }
        public void SetMacroIndex(byte Button)
        {
            // Takes the slot stored in ButtonData for this button (% 176 gives 0..4), so
            // ButtonData must already hold the macro index. Byte 6 carries 0x3C here, whereas
            // RE_MacroIndex and DisableMacro send 0x3F with button 0xFF.
            byte bIndex = ButtonData[Button % 176];
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = bIndex;
            SetFeatureData[5] = Button;
            SetFeatureData[6] = 0x3C;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }
        public void RE_MacroIndex(byte MacroIndex)
        {
            // Same report as DisableMacro, but the slot is given directly; Reset uses it on slots
            // 0..19.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            SetFeatureData[5] = 0xFF;
            SetFeatureData[6] = 0x3F;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }
        public void SetMacroData()
        {
            // Sends GM41MacroLength events from the MacroData chunks, 10 per report. It does not
            // wait for acknowledgements; only a 10 ms pause separates reports.
            int length = GM41MacroLength;
            int p = 0;
            do
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x53;
                // Sub-command 0 opens a macro and 1 continues it, matching the 0x10/0x11 split
                // used when reading.
                SetFeatureData[2] = (byte)(p == 0 ? 0 : 1);
                // Byte 3 is the event count of this chunk. For example, 23 events send counts 10,
                // 10 and 3 while length goes 23, 13, 3, -7. A length of 0 still sends one report
                // with count 0, because the loop tests at its end.
                SetFeatureData[3] = (byte)(length >= 10 ? 10 : length);
                length = length - 10;
                // All 40 bytes of the chunk are sent, even when fewer events are valid.
                for (int i = 5; i < 45; i++)
                {
                    SetFeatureData[i] = MacroData[p][i - 5];
                }
                p++;
                WriteOutput();
                Thread.Sleep(10);
            } while (length > 0);
            // A closing continuation report with count 1 puts 0xFC in byte 6, the marker position
            // of its first event. 0xFC lies outside the 0x3C/0x5C pair that the scan in GetMacro
            // accepts.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = (byte)(0x01);
            SetFeatureData[3] = (byte)(0x01);
            SetFeatureData[6] = (byte)(0xfc);
            WriteOutput();
            Thread.Sleep(10);
        }
        public void DisableMacro(byte Button)
        {
            // The slot comes from ButtonData_CurrentMacro, filled from device replies, not from
            // ButtonData. A button never named in a reply still holds 0xFF there.
            byte bIndex = ButtonData_CurrentMacro[Button % 176];
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = bIndex;
            SetFeatureData[5] = 0xFF;
            SetFeatureData[6] = 0x3F;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }

        // Polling Rate
        public void GetPollingRate()
        {
            Array.Clear(SetFeatureData, 0, 65);
            // The reply fills PollingRate before bPollingRate_R is raised.
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0xF0;
            WriteOutput();
            WaitRead(ref bPollingRate_R);
        }
        public void SetPollingRate(byte pollingRate)
        {
            Array.Clear(SetFeatureData, 0, 65);
            // The rate code goes in byte 5 and is passed through unchecked.
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0xF0;
            SetFeatureData[5] = pollingRate;
            WriteOutput();
            WaitRead(ref bPollingRate_W);
        }

        // Sensor
        public void GetSensor()
        {
            Array.Clear(SetFeatureData, 0, 65);
            // The reply fills DPILevel_cur, DPIData, AngleSnap and Lift before bSensor_R is
            // raised.
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x40;
            WriteOutput();
            WaitRead(ref bSensor_R);
        }
        public void SetSensor() // All in one
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x40;

            // Sends the staged _temp values, with DPIData_temp written twice (bytes 7..11 and
            // 12..16). Byte 23 is Lift_temp plus AngleSnap_temp, for example 2 + 1 = 0x03.
            // ReadInput can split the sum back only if AngleSnap_temp is 0 or 1 and Lift_temp is
            // even.
            SetFeatureData[5] = DPILevel_temp; // DPI Now
            SetFeatureData[6] = 0x05; // Can Change DPI Counts
            for (int i = 0; i < 5; i++)
            {
                SetFeatureData[i + 7] = DPIData_temp[i]; // Mac Default
                SetFeatureData[i + 12] = DPIData_temp[i]; // Win Default
            }
            SetFeatureData[23] = (byte)((Lift_temp) + AngleSnap_temp);
            WriteOutput();
            WaitRead(ref bSensor_W);
        }
        public void SetDPILevel() // All in one
        {

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x40;

            // Differs from SetSensor only in its sources. The level comes from DPILevel_temp, but
            // the DPI values, lift and angle snap are those last read by GetSensor, so only the
            // level changes if GetSensor ran first.
            SetFeatureData[5] = DPILevel_temp; // DPI Now
            SetFeatureData[6] = 0x05; // Can Change DPI Counts
            for (int i = 0; i < 5; i++)
            {
                SetFeatureData[i + 7] = DPIData[i]; // Mac Default
                SetFeatureData[i + 12] = DPIData[i]; // Win Default
            }
            SetFeatureData[23] = (byte)((Lift + AngleSnap));
            WriteOutput();
            WaitRead(ref bSensor_W);
        }

        // Save
        public void Save()
        {
            // Remote control is entered again before the save command, which waits on bSave.
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            WriteOutput();
            WaitRead(ref bSave);
        }
        // Reset
        public void Reset()
        {
            EnableRemoteControl();

            Array.Clear(SetFeatureData, 0, 65);
            // ReadInput raises no flag for 0x41/0x03, so a fixed 20 ms pause stands in for the
            // wait.
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x03;
            WriteOutput();
            Thread.Sleep(20);

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x10;
            SetFeatureData[5] = 0x01;
            WriteOutput();
            WaitRead(ref bReset);

            int Macro_Data_Num = 0;
            // Defaults are staged here and again on each loop pass, because SetSensor reads them
            // from the _temp fields.
            DPILevel_temp = 2;
            {
                DPIData_temp[0] = 0x03;
                DPIData_temp[1] = 0x07;
                DPIData_temp[2] = 0x0F;
                DPIData_temp[3] = 0x1F;
                DPIData_temp[4] = 0x3F;
            }
            AngleSnap_temp = 0;
            Lift_temp = 2;
            // Starts from profile 0, and the chunk buffers are cleared so the macro writes below
            // send zeros.
            SetProfile(0);
            Profile = 0;
            for (int p = 0; p < 20; p++)
                Array.Clear(MacroData[p], 0, 40);
            // Three passes, one per profile. Each pass writes polling rate 1, the default sensor
            // values, and an index reset plus a macro write for each of the 20 slots, then saves
            // and switches profile. Profile runs 0, 1, 2 and wraps to 0 after the third pass.
            for (; Macro_Data_Num < 3; Macro_Data_Num++)
            {
                SetPollingRate(0x01);
                DPILevel_temp = 2;
                {
                    DPIData_temp[0] = 0x03;
                    DPIData_temp[1] = 0x07;
                    DPIData_temp[2] = 0x0F;
                    DPIData_temp[3] = 0x1F;
                    DPIData_temp[4] = 0x3F;
                }
                AngleSnap_temp = 0;
                Lift_temp = 2;
                SetSensor();
                for (byte p = 0; p < 0x14; p++)
                {
                    RE_MacroIndex(p);
                    // Sends GM41MacroLength events from the cleared buffers. The length is not
                    // reset here, so it is whatever the last GetMacro or caller left.
                    SetMacroData();
                }
                Save();
                Profile++;
                if (Profile > 0x02) Profile = 0;
                SetProfile(Profile);
            }

            // Leaves remote control once at the end; Save inside the loop entered it again on each
            // pass.
            DisableRemoteControl();

            // The local button arrays are set back to the plain button codes without reading the
            // device.
            for (int i = 0; i < 5; i++)
            {
                ButtonData[i] = ButtonRealCode[i];
                ButtonData_Temp[i] = ButtonRealCode[i];
            }
        }

        // For Debug
        public void send(string str)
        {
            // Debug helper: each pair of hex digits becomes one byte, starting at byte 1. An odd
            // final digit is ignored, a non-hex pair throws from Convert.ToByte, and 130 or more
            // digits run past the 65-byte buffer. For example, "5240" sets byte 1 to 0x52 and byte
            // 2 to 0x40.
            Array.Clear(this.SetFeatureData, 0, 65);
            // 將input1.Text中所輸入之16進位資料轉為byte
            for (int i = 0; i < str.Length / 2; i++)
            {
                string temp = "";
                temp = str[i * 2].ToString() + str[i * 2 + 1].ToString();
                this.SetFeatureData[i + 1] = Convert.ToByte(temp, 16);
            }
            WriteOutput();

            // 印出Send, Receive資料到Console
            for (int p = 0; p < 8; p++)
            {
                // Eight rows of eight bytes show bytes 1..64 of each buffer, sent on the left and
                // received on the right. The received side is whatever the reader last stored,
                // since no wait follows the write.
                for (int i = 0; i < 8; i++) // SetFeature Console Print
                {
                    // Both branches print three characters per byte, 0x05 as " 05" and 0x1A as "
                    // 1A", because the X format adds no leading zero.
                    if (this.SetFeatureData[p * 8 + i + 1] < 0x10)
                    {
                        Console.Write(string.Format(" 0{0:X}", (this.SetFeatureData[p * 8 + i + 1])));

                    }
                    else
                    {
                        Console.Write(string.Format("{0,3:X}", this.SetFeatureData[p * 8 + i + 1]));
                    }
                }
                Console.Write("   |   ");
                for (int i = 0; i < 8; i++) // GetFeature Console Print
                {
                    if (this.GetFeatureData[p * 8 + i + 1] < 0x10)
                    {
                        Console.Write(string.Format(" 0{0:X}", (this.GetFeatureData[p * 8 + i + 1])));

                    }
                    else
                    {
                        Console.Write(string.Format("{0,3:X}", this.GetFeatureData[p * 8 + i + 1]));
                    }
                }
                Console.WriteLine();
            }
            Console.WriteLine();

        }
    }
}
