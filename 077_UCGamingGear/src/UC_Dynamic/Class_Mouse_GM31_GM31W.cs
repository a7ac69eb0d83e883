/*
 * Drives mice of the MouseType kinds GM31, GM31W_Mouse and GM31W_Dongle over HID by sending
 * 65-byte command reports and matching the replies. Init opens a read handle, builds the three
 * per-profile MouseData entries and starts ReadInput on a background thread. ReadInput decodes
 * each incoming report by its bytes 1 and 2, stores values into MouseData[Profile] and raises a
 * per-command flag. Most Get and Set methods fill SetFeatureData, send it through WriteOutput,
 * then block in WaitRead until that flag rises. A few sequences, such as receiver pairing, Save
 * and power saving, write and read handles directly. SetFeatureData, GetFeatureData and Profile
 * are shared between the reader thread and the thread issuing commands.
 */
namespace UC_Dynamic
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class Class_Mouse_GM31_GM31W
    {
        #region TPA2021131599    GM31/GM31W HID Function Define

        #region Variable

        /// <summary>
        /// Handle that ReadInput blocks on for every report. Init sets it, and WriteOutput replaces
        /// it when the mouse type changes. GetMac and SetDongleConnect also write and read on it
        /// directly, outside WriteOutput.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        // The mouse type the open handles were opened for.
        MainWindow.EnumMouseType deviceType;
        // Commands go out on a handle of their own, while the reader waits on device.
        IntPtr commandDevice = IntPtr.Zero;

        /// <summary>
        /// Each VID_/PID_ pair is passed as-is to HID_Basic. OpenForDeviceType opens only the pairs
        /// without the _1 suffix, while IsDeviceConnect accepts any of the six pairs.
        /// </summary>
        public ushort VID_GM31 = 0x0DB0;
        public ushort PID_GM31 = 0x0D31;

        public ushort VID_GM31_1 = 0x0DB0;
        public ushort PID_GM31_1 = 0x0F31;

        public ushort VID_GM31W = 0x0DB0;
        public ushort PID_GM31W = 0x0D3B;

        public ushort VID_GM31W_1 = 0x0DB0;
        public ushort PID_GM31W_1 = 0x0F3B;

        public ushort VID_GM31WD = 0x0DB0;
        public ushort PID_GM31WD = 0x0D3C;

        public ushort VID_GM31WD_1 = 0x0DB0;
        public ushort PID_GM31WD_1 = 0x0F3C;

        /// <summary>
        /// Filled by the reader from an 18/32 reply as one character, a dot, two characters, a dot
        /// and two characters; it stays empty until such a reply arrives.
        /// </summary>
        public string Version = "";

        /// <summary>
        /// WriteOutput and GetSensor set this true, and ReadInput sets it false once when the
        /// reader starts.
        /// </summary>
        public bool WritingCom = false;

        /// <summary>
        /// The one outgoing report buffer. Byte 0 is left zero, bytes 1 and 2 select the command,
        /// and arguments start at byte 3. Every command method clears and refills it, so commands
        /// must be issued from one thread at a time.
        /// </summary>
        public byte[] SetFeatureData = new byte[65];
        public byte[] SetFeatureData_sensor = new byte[65];
        /// <summary>
        /// Receive buffer that ReadInput overwrites with each report. GetMacro parses it after
        /// WaitRead returns. SetDongleConnect, Save and the power saving methods reuse it for their
        /// own direct reads.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        public byte[] GetFeedbackData = new byte[65];

        /// <summary>
        /// Created and started by the first successful Init and never reset to null. Later Init
        /// calls therefore only swap the handle that the running reader uses.
        /// </summary>
        public System.Threading.Thread Thread_ReadInput = null;

        /// <summary>
        /// Records whether the 65/128 command has been sent. EnableRemoteControl sends only while
        /// this is false and DisableRemoteControl only while it is true. Callers that need the
        /// command resent set it false first.
        /// </summary>
        public bool Remotecontrol = false;

        /// <summary>
        /// One entry per profile, indexed by Profile. Init fills all three entries and Reset
        /// replaces them.
        /// </summary>
        public Mouse_Struct[] MouseData = new Mouse_Struct[3];
        /// <summary>
        /// Set from the byte 5 of an 82/0 reply and advanced by Reset. It picks the MouseData entry
        /// that the reader writes into and whose flag a caller waits on. It must stay 0, 1 or 2.
        /// </summary>
        public byte Profile = 0;

        #region ButtonFunction Define
        /// <summary>
        /// SetButton marks any target from 0xE8 to 0xEB, which covers exactly these four values, by
        /// setting byte 6 of the report to 1.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xE8,
            DPI_DEC = 0xE9,
            DPI_INC_Cycle = 0xEA,
            DPI_DEC_Cycle = 0xEB,
        }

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
        #endregion

        #region MacroData

        public string GM31MacroKey = "";
        /// <summary>
        /// Count of 4-byte macro entries. GetMacro sets it from the entries it reads, and
        /// SetMacroData sends that many entries back.
        /// </summary>
        public byte GM31MacroLength = 0;

        public string GM31MacroData = "";

        public byte MaxMacroNumber = 200;

        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;

        public string MacroName = "";

        /// <summary>
        /// GetMac and the dongle branches of the power saving methods write these from bytes 5 to 8
        /// of a 15/32 reply. SetDongleConnect declares locals with the same names and leaves these
        /// fields alone.
        /// </summary>
        private byte MAC_1 = 0;
        private byte MAC_2 = 0;
        private byte MAC_3 = 0;
        private byte MAC_4 = 0;

        /// <summary>
        /// MacroDataToList fills each list with the numbered arrays in order, so MacroData[i] is
        /// the very array MacroData_(i+1). The same pattern holds for the temp lists and their
        /// _tempN arrays.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();

        /// <summary>
        /// Each 40-byte array holds bytes 5 to 44 of one macro packet, which is ten entries of four
        /// bytes each.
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
        #endregion
        #endregion

        #region Event
        public event EventHandler<ButtonDataEventArgs> Handler_Button_Function;
        /// <summary>
        /// Of these, Handler_Battery is raised by ReadInput after each battery reply, so its
        /// subscribers run on the reader thread.
        /// </summary>
        public event EventHandler Handler_Marco, Handler_FwVer, Handler_Profile,
            Handler_Sensor_PollingRate, Handler_Sensor_AngleSnap, Handler_Sensor_Mode, Handler_Sensor_LOD, Handler_Sensor_DpiIndex, Handler_Sensor_DpiLevel,
            Handler_Button_Macro, Handler_Motion_Sync, Handler_Battery, Handler_LED_Sleep_Mode;

        /// <summary>
        /// Carries a button number for Handler_Button_Function.
        /// </summary>
        public class ButtonDataEventArgs : EventArgs
        {
            public byte ButtonNum { get; set; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Opens a handle to the mouse of type deviceType. Any other type gets IntPtr.Zero.
        /// </summary>
        private IntPtr OpenForDeviceType()
        {
            // WriteOutput calls this once for device and once for commandDevice, so the two are
            // separate handles to the same device.
            switch (deviceType)
            {
                case MainWindow.EnumMouseType.GM31: return HID_Basic.openMyDevice_Read(VID_GM31, PID_GM31, 1, 0, 1);
                case MainWindow.EnumMouseType.GM31W_Mouse: return HID_Basic.openMyDevice_Read(VID_GM31W, PID_GM31W, 1, 0, 1);
                case MainWindow.EnumMouseType.GM31W_Dongle: return HID_Basic.openMyDevice_Read(VID_GM31WD, PID_GM31WD, 1, 0, 1);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Opens the handles when none is open yet for the current MouseType: device, which the
        /// reader thread reads from, and commandDevice, which the command is sent on. The reader
        /// waits on device, which is opened without overlapped I/O, so a write there would wait
        /// until that read ends. A MouseType outside the three cases writes nothing.
        /// </summary>
        private void WriteOutput()
        {
            // Set before the empty-report check, so it is true even when nothing is sent.
            WritingCom = true;

            // When both bytes are zero, nothing is sent, no handle is opened and the 10 ms pause
            // is skipped. A caller that then calls WaitRead runs to its full limit. For example,
            // send("0000") ends here.
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0) return;//防止發送空資料

            // Handles opened for another mouse type are not reused. The reader's old handle is
            // not closed, as closing it would wait for the read pending on it.
            if (deviceType != DataCenter._MainWindow.MouseType)
            {
                // Zeroing device makes the lines below open a new read handle. The reader passes
                // the field on each loop, so it switches to the new handle once its pending read
                // returns.
                HID_Basic.CloseDevice(commandDevice);
                commandDevice = device = IntPtr.Zero;
            }
            // Recorded before the opens so that OpenForDeviceType targets the new type.
            deviceType = DataCenter._MainWindow.MouseType;
            // Both handles are opened lazily. Init and Save close commandDevice and zero it, which
            // forces a fresh handle to be opened here.
            if (device == IntPtr.Zero) device = OpenForDeviceType();
            if (commandDevice == IntPtr.Zero) commandDevice = OpenForDeviceType();
            // If opening fails, the command is dropped, but the caller still gets the 10 ms pause
            // and its wait.
            if (commandDevice != IntPtr.Zero)
            {
                HID_Basic.WriteDeviceOutput(commandDevice, SetFeatureData, 65);
            }

            // Every command sent this way is followed by this pause, so consecutive WriteOutput
            // calls are at least 10 ms apart.
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Runs forever on Thread_ReadInput. Each report is decoded by byte 1 (the command group
        /// the requests use) and byte 2 (the sub-command), and the matching MouseData flag is
        /// raised for a waiting caller. Reports that match no case are ignored.
        /// </summary>
        public void ReadInput()//For the WIN7 device can't read EpOut data
        {
            try
            {
                WritingCom = false;
                // Cleared once at start; from then on, each report overwrites the buffer in place.
                Array.Clear(GetFeatureData, 0, 65);
                EventArgs e1 = EventArgs.Empty;    //for event handler
                while (true)
                {
                    // Blocks until a report arrives on whatever handle device holds at this
                    // moment.
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    switch (GetFeatureData[1])
                    {
                        // Echo of EnableRemoteControl (byte 2 is 128) or DisableRemoteControl
                        // (byte 2 is 0). Any other byte 2 raises no flag.
                        case 65:
                            if (GetFeatureData[2] == 128) MouseData[Profile].bEn = true;
                            else if (GetFeatureData[2] == 0) MouseData[Profile].bDis = true;
                            break;

                        case 18:
                            if (GetFeatureData[2] == 32)
                            {
                                // Convert.ToChar takes each byte as a character code. For example,
                                // bytes 0x31, 0x30, 0x32, 0x30 and 0x35 at offsets 11, 15, 17, 21
                                // and 23 give "1.02.05".
                                Version = Convert.ToChar(GetFeatureData[11]) + "." +
                                          Convert.ToChar(GetFeatureData[15]) +
                                          Convert.ToChar(GetFeatureData[17]) + "." +
                                          Convert.ToChar(GetFeatureData[21]) +
                                          Convert.ToChar(GetFeatureData[23]);

                                MouseData[Profile].bVer = true;
                            }
                            break;

                        // Echo of Save (byte 2 is 0x55) or Reset (byte 2 is 0x10). The flag rises
                        // 100 ms after the echo, and the reader handles no other report during
                        // that pause.
                        case 80:
                            if (GetFeatureData[2] == 85)
                            {
                                System.Threading.Thread.Sleep(100);
                                MouseData[Profile].bSave = true;
                            }
                            else if (GetFeatureData[2] == 16)
                            {
                                System.Threading.Thread.Sleep(100);
                                MouseData[Profile].bReset = true;
                            }
                            break;

                        // Write acknowledgements. Byte 2 names what was written: 0 profile, 24
                        // macro slot, 32 button, 64 sensor, 240 (0xF0) polling rate, 144 (0x90)
                        // LED sleep mode, and 152 (0x98) dongle polling rate.
                        case 81:
                            switch (GetFeatureData[2])
                            {
                                case 0:
                                    MouseData[Profile].bProfile_W = true;
                                    break;
                                case 24:
                                    MouseData[Profile].bMacroIndex_W = true;
                                    break;
                                case 32:
                                    MouseData[Profile].bButton_W = true;
                                    break;
                                case 64:
                                    MouseData[Profile].bSensor_W = true;
                                    break;
                                case 240:
                                    MouseData[Profile].bPollingRate_W = true;
                                    break;
                                case 144:
                                    MouseData[Profile].bLEDSleepMode_W = true;
                                    break;

                                // SetDongleConnect runs here on the reader thread and reads device
                                // itself, so the reports it consumes never reach this switch.
                                case 152:
                                    MouseData[Profile].bPollingRate_W = true;
                                    SetDongleConnect();
                                    break;
                            }
                            break;

                        // Read replies. Byte 2 matches the sub-command of the 82 request, and byte
                        // 5 usually holds the value.
                        case 82:
                            switch (GetFeatureData[2])
                            {
                                // Profile is taken from byte 5 before indexing, so the flag is
                                // raised on the newly reported profile's entry. A byte 5 above 2
                                // would index past MouseData, throw, and end the loop through the
                                // catch.
                                case 0:
                                    Profile = GetFeatureData[5];
                                    MouseData[Profile].bProfile_R = true;
                                    break;
                                case 24:
                                    // Byte 5 names a button from 0xB0 to 0xB4, which maps to index
                                    // 0 to 4, and byte 3 holds its macro slot. For example, byte 3
                                    // = 7 with byte 5 = 0xB2 stores 7 in ButtonData[2]. Other byte
                                    // 5 values change nothing but still raise the flag.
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
                                    }

                                    MouseData[Profile].bMacroIndex_R = true;
                                    break;
                                case 32:
                                    int Button;
                                    // 176 is 0xB0, so button codes 0xB0 to 0xB4 become indexes 0
                                    // to 4. For example, 0xB3 becomes 3.
                                    Button = GetFeatureData[3] % 176;
                                    switch (GetFeatureData[5])
                                    {
                                        // A reply of 0xFF restores the button's own code from
                                        // ButtonRealCode. A reply of 0 becomes 0xFF, the value
                                        // SetButton turns back into 0. Any other function code is
                                        // stored as it is.
                                        case 0xFF:
                                            MouseData[Profile].ButtonData_Temp[Button] = MouseData[Profile].ButtonRealCode[Button];
                                            break;

                                        case 0:
                                            MouseData[Profile].ButtonData_Temp[Button] = 0xFF;
                                            break;

                                        default:
                                            MouseData[Profile].ButtonData_Temp[Button] = GetFeatureData[5];
                                            break;
                                    }
                                    MouseData[Profile].bButton_R = true;
                                    break;
                                case 64:
                                    // Sensor reply layout: byte 5 is the current DPI level, bytes
                                    // 7 to 11 are five DPI steps, and byte 23 packs AngleSnap in
                                    // its lowest bit with Lift in the rest. For example, 0x03
                                    // gives AngleSnap 1 and Lift 2. SetSensor adds the two back
                                    // together.
                                    MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                                    for (int i = 0; i < 5; i++) MouseData[Profile].DPIData[i] = GetFeatureData[i + 7];
                                    MouseData[Profile].AngleSnap = (byte)(GetFeatureData[23] % 2);
                                    MouseData[Profile].Lift = (byte)(GetFeatureData[23] - MouseData[Profile].AngleSnap);
                                    MouseData[Profile].bSensor_R = true;
                                    break;
                                case 240:
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    MouseData[Profile].bPollingRate_R = true;
                                    break;

                                // Dongle polling rate reply. Like the 81/152 acknowledgement, it
                                // also re-runs SetDongleConnect on this thread.
                                case 152:
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    MouseData[Profile].bPollingRate_R = true;
                                    SetDongleConnect();
                                    break;

                                // Byte 5 is stored as the mode value that SetLEDSleepMode later
                                // sends back.
                                case 144:
                                    MouseData[Profile].bLEDSleepMode = GetFeatureData[5];
                                    MouseData[Profile].bLEDSleepMode_R = true;
                                    break;
                                case 151:
                                    {
                                        // Reply to the 82/0x97 request that GetBattery sends for
                                        // GM31W_Mouse; the level is in byte 5.
                                        MouseData[Profile].bBattery_R = true;
                                        MouseData[Profile].Battery_cur = GetFeatureData[5];
                                        Handler_Battery?.Invoke(this, e1);
                                    }
                                    break;
                            }
                            break;
                        // Byte 2 of 16 or 17 (0x10 or 0x11) answers GetMacro's first or following
                        // packet requests. Byte 2 of 0 answers the first packet SetMacroData
                        // sends.
                        case 83:
                            if (GetFeatureData[2] == 16 || GetFeatureData[2] == 17) MouseData[Profile].bMacro_R = true;
                            else if (GetFeatureData[2] == 0) MouseData[Profile].bMacro_W = true;
                            break;

                        // Byte 2 of 32 answers both GetBattery on GM31W_Dongle and the 15/32
                        // queries, so any such reply also updates Battery_cur. Byte 2 of 41
                        // acknowledges 15/41, which SetDongleDisConnect waits for.
                        case 15:
                            switch (GetFeatureData[2])
                            {
                                case 32:
                                    MouseData[Profile].bBattery_R = true;
                                    // The high bit of byte 15 is dropped. For example, 0xE4 (228)
                                    // becomes 100.
                                    MouseData[Profile].Battery_cur = GetFeatureData[15];
                                    if (MouseData[Profile].Battery_cur >= 128)
                                    {
                                        MouseData[Profile].Battery_cur -= 128;
                                    }
                                    Handler_Battery?.Invoke(this, e1);
                                    break;
                                case 41:
                                    MouseData[Profile].bDongleConnect_W = true;
                                    break;
                            }

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop and with it the thread. The log carries bytes 0 and
                // 1 of the outgoing buffer plus the message. Thread_ReadInput stays non-null, so
                // Init will not start a new reader.
                DataCenter._MainWindow.WriteLog("ReadInput : " + SetFeatureData[0] + " / " + SetFeatureData[1] + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Polls the flag every millisecond, up to 2000 times, then clears it whether or not it
        /// rose. A caller cannot tell a reply from a timeout, and the next wait on the same flag
        /// starts from false. The ref points at the field of the MouseData entry chosen when the
        /// call is made.
        /// </summary>
        private void WaitRead(ref bool b)
        {
            int i = 0;
            while (!b && i < 2000)
            {
                System.Threading.Thread.Sleep(1);
                i++;
            }
            b = false;
        }

        /// <summary>
        /// Checks the six VID/PID pairs in order and returns true on the first that reports 1. Any
        /// other return value counts as absent.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_GM31, PID_GM31, 0, 0) == 1) return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31_1, PID_GM31_1, 0, 0) == 1) return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31W, PID_GM31W, 0, 0) == 1) return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31W_1, PID_GM31W_1, 0, 0) == 1) return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31WD, PID_GM31WD, 0, 0) == 1) return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31WD_1, PID_GM31WD_1, 0, 0) == 1) return true;
            return false;
        }

        /// <summary>
        /// Appends the thirty arrays to each list in number order. Init calls this on every
        /// successful open, so repeated Init calls grow the lists. The code only indexes 0 to 29,
        /// which stay the first-added arrays.
        /// </summary>
        public void MacroDataToList()
        {
            MacroData.Add(MacroData_1  );
            MacroData.Add(MacroData_2  );
            MacroData.Add(MacroData_3  );
            MacroData.Add(MacroData_4  );
            MacroData.Add(MacroData_5  );
            MacroData.Add(MacroData_6  );
            MacroData.Add(MacroData_7  );
            MacroData.Add(MacroData_8  );
            MacroData.Add(MacroData_9  );
            MacroData.Add(MacroData_10 );
            MacroData.Add(MacroData_11 );
            MacroData.Add(MacroData_12 );
            MacroData.Add(MacroData_13 );
            MacroData.Add(MacroData_14 );
            MacroData.Add(MacroData_15 );
            MacroData.Add(MacroData_16 );
            MacroData.Add(MacroData_17 );
            MacroData.Add(MacroData_18 );
            MacroData.Add(MacroData_19 );
            MacroData.Add(MacroData_20 );
            MacroData.Add(MacroData_21 );
            MacroData.Add(MacroData_22 );
            MacroData.Add(MacroData_23 );
            MacroData.Add(MacroData_24 );
            MacroData.Add(MacroData_25 );
            MacroData.Add(MacroData_26 );
            MacroData.Add(MacroData_27 );
            MacroData.Add(MacroData_28 );
            MacroData.Add(MacroData_29 );
            MacroData.Add(MacroData_30 );

            MacroData_temp1.Add(MacroData_1_temp1  );
            MacroData_temp1.Add(MacroData_2_temp1  );
            MacroData_temp1.Add(MacroData_3_temp1  );
            MacroData_temp1.Add(MacroData_4_temp1  );
            MacroData_temp1.Add(MacroData_5_temp1  );
            MacroData_temp1.Add(MacroData_6_temp1  );
            MacroData_temp1.Add(MacroData_7_temp1  );
            MacroData_temp1.Add(MacroData_8_temp1  );
            MacroData_temp1.Add(MacroData_9_temp1  );
            MacroData_temp1.Add(MacroData_10_temp1 );
            MacroData_temp1.Add(MacroData_11_temp1 );
            MacroData_temp1.Add(MacroData_12_temp1 );
            MacroData_temp1.Add(MacroData_13_temp1 );
            MacroData_temp1.Add(MacroData_14_temp1 );
            MacroData_temp1.Add(MacroData_15_temp1 );
            MacroData_temp1.Add(MacroData_16_temp1 );
            MacroData_temp1.Add(MacroData_17_temp1 );
            MacroData_temp1.Add(MacroData_18_temp1 );
            MacroData_temp1.Add(MacroData_19_temp1 );
            MacroData_temp1.Add(MacroData_20_temp1 );
            MacroData_temp1.Add(MacroData_21_temp1 );
            MacroData_temp1.Add(MacroData_22_temp1 );
            MacroData_temp1.Add(MacroData_23_temp1 );
            MacroData_temp1.Add(MacroData_24_temp1 );
            MacroData_temp1.Add(MacroData_25_temp1 );
            MacroData_temp1.Add(MacroData_26_temp1 );
            MacroData_temp1.Add(MacroData_27_temp1 );
            MacroData_temp1.Add(MacroData_28_temp1 );
            MacroData_temp1.Add(MacroData_29_temp1 );
            MacroData_temp1.Add(MacroData_30_temp1 );

            MacroData_temp2.Add(MacroData_1_temp2  );
            MacroData_temp2.Add(MacroData_2_temp2  );
            MacroData_temp2.Add(MacroData_3_temp2  );
            MacroData_temp2.Add(MacroData_4_temp2  );
            MacroData_temp2.Add(MacroData_5_temp2  );
            MacroData_temp2.Add(MacroData_6_temp2  );
            MacroData_temp2.Add(MacroData_7_temp2  );
            MacroData_temp2.Add(MacroData_8_temp2  );
            MacroData_temp2.Add(MacroData_9_temp2  );
            MacroData_temp2.Add(MacroData_10_temp2 );
            MacroData_temp2.Add(MacroData_11_temp2 );
            MacroData_temp2.Add(MacroData_12_temp2 );
            MacroData_temp2.Add(MacroData_13_temp2 );
            MacroData_temp2.Add(MacroData_14_temp2 );
            MacroData_temp2.Add(MacroData_15_temp2 );
            MacroData_temp2.Add(MacroData_16_temp2 );
            MacroData_temp2.Add(MacroData_17_temp2 );
            MacroData_temp2.Add(MacroData_18_temp2 );
            MacroData_temp2.Add(MacroData_19_temp2 );
            MacroData_temp2.Add(MacroData_20_temp2 );
            MacroData_temp2.Add(MacroData_21_temp2 );
            MacroData_temp2.Add(MacroData_22_temp2 );
            MacroData_temp2.Add(MacroData_23_temp2 );
            MacroData_temp2.Add(MacroData_24_temp2 );
            MacroData_temp2.Add(MacroData_25_temp2 );
            MacroData_temp2.Add(MacroData_26_temp2 );
            MacroData_temp2.Add(MacroData_27_temp2 );
            MacroData_temp2.Add(MacroData_28_temp2 );
            MacroData_temp2.Add(MacroData_29_temp2 );
            MacroData_temp2.Add(MacroData_30_temp2 );

            MacroData_temp3.Add(MacroData_1_temp3  );
            MacroData_temp3.Add(MacroData_2_temp3  );
            MacroData_temp3.Add(MacroData_3_temp3  );
            MacroData_temp3.Add(MacroData_4_temp3  );
            MacroData_temp3.Add(MacroData_5_temp3  );
            MacroData_temp3.Add(MacroData_6_temp3  );
            MacroData_temp3.Add(MacroData_7_temp3  );
            MacroData_temp3.Add(MacroData_8_temp3  );
            MacroData_temp3.Add(MacroData_9_temp3  );
            MacroData_temp3.Add(MacroData_10_temp3 );
            MacroData_temp3.Add(MacroData_11_temp3 );
            MacroData_temp3.Add(MacroData_12_temp3 );
            MacroData_temp3.Add(MacroData_13_temp3 );
            MacroData_temp3.Add(MacroData_14_temp3 );
            MacroData_temp3.Add(MacroData_15_temp3 );
            MacroData_temp3.Add(MacroData_16_temp3 );
            MacroData_temp3.Add(MacroData_17_temp3 );
            MacroData_temp3.Add(MacroData_18_temp3 );
            MacroData_temp3.Add(MacroData_19_temp3 );
            MacroData_temp3.Add(MacroData_20_temp3 );
            MacroData_temp3.Add(MacroData_21_temp3 );
            MacroData_temp3.Add(MacroData_22_temp3 );
            MacroData_temp3.Add(MacroData_23_temp3 );
            MacroData_temp3.Add(MacroData_24_temp3 );
            MacroData_temp3.Add(MacroData_25_temp3 );
            MacroData_temp3.Add(MacroData_26_temp3 );
            MacroData_temp3.Add(MacroData_27_temp3 );
            MacroData_temp3.Add(MacroData_28_temp3 );
            MacroData_temp3.Add(MacroData_29_temp3 );
            MacroData_temp3.Add(MacroData_30_temp3 );

            MacroData_temp4.Add(MacroData_1_temp4  );
            MacroData_temp4.Add(MacroData_2_temp4  );
            MacroData_temp4.Add(MacroData_3_temp4  );
            MacroData_temp4.Add(MacroData_4_temp4  );
            MacroData_temp4.Add(MacroData_5_temp4  );
            MacroData_temp4.Add(MacroData_6_temp4  );
            MacroData_temp4.Add(MacroData_7_temp4  );
            MacroData_temp4.Add(MacroData_8_temp4  );
            MacroData_temp4.Add(MacroData_9_temp4  );
            MacroData_temp4.Add(MacroData_10_temp4 );
            MacroData_temp4.Add(MacroData_11_temp4 );
            MacroData_temp4.Add(MacroData_12_temp4 );
            MacroData_temp4.Add(MacroData_13_temp4 );
            MacroData_temp4.Add(MacroData_14_temp4 );
            MacroData_temp4.Add(MacroData_15_temp4 );
            MacroData_temp4.Add(MacroData_16_temp4 );
            MacroData_temp4.Add(MacroData_17_temp4 );
            MacroData_temp4.Add(MacroData_18_temp4 );
            MacroData_temp4.Add(MacroData_19_temp4 );
            MacroData_temp4.Add(MacroData_20_temp4 );
            MacroData_temp4.Add(MacroData_21_temp4 );
            MacroData_temp4.Add(MacroData_22_temp4 );
            MacroData_temp4.Add(MacroData_23_temp4 );
            MacroData_temp4.Add(MacroData_24_temp4 );
            MacroData_temp4.Add(MacroData_25_temp4 );
            MacroData_temp4.Add(MacroData_26_temp4 );
            MacroData_temp4.Add(MacroData_27_temp4 );
            MacroData_temp4.Add(MacroData_28_temp4 );
            MacroData_temp4.Add(MacroData_29_temp4 );
            MacroData_temp4.Add(MacroData_30_temp4 );

            MacroData_temp5.Add(MacroData_1_temp5  );
            MacroData_temp5.Add(MacroData_2_temp5  );
            MacroData_temp5.Add(MacroData_3_temp5  );
            MacroData_temp5.Add(MacroData_4_temp5  );
            MacroData_temp5.Add(MacroData_5_temp5  );
            MacroData_temp5.Add(MacroData_6_temp5  );
            MacroData_temp5.Add(MacroData_7_temp5  );
            MacroData_temp5.Add(MacroData_8_temp5  );
            MacroData_temp5.Add(MacroData_9_temp5  );
            MacroData_temp5.Add(MacroData_10_temp5 );
            MacroData_temp5.Add(MacroData_11_temp5 );
            MacroData_temp5.Add(MacroData_12_temp5 );
            MacroData_temp5.Add(MacroData_13_temp5 );
            MacroData_temp5.Add(MacroData_14_temp5 );
            MacroData_temp5.Add(MacroData_15_temp5 );
            MacroData_temp5.Add(MacroData_16_temp5 );
            MacroData_temp5.Add(MacroData_17_temp5 );
            MacroData_temp5.Add(MacroData_18_temp5 );
            MacroData_temp5.Add(MacroData_19_temp5 );
            MacroData_temp5.Add(MacroData_20_temp5 );
            MacroData_temp5.Add(MacroData_21_temp5 );
            MacroData_temp5.Add(MacroData_22_temp5 );
            MacroData_temp5.Add(MacroData_23_temp5 );
            MacroData_temp5.Add(MacroData_24_temp5 );
            MacroData_temp5.Add(MacroData_25_temp5 );
            MacroData_temp5.Add(MacroData_26_temp5 );
            MacroData_temp5.Add(MacroData_27_temp5 );
            MacroData_temp5.Add(MacroData_28_temp5 );
            MacroData_temp5.Add(MacroData_29_temp5 );
            MacroData_temp5.Add(MacroData_30_temp5 );
        }
        #region Function
        public bool Init()
        {
            deviceType = DataCenter._MainWindow.MouseType;
            device = OpenForDeviceType();
            // The command handle is opened anew, for this type, by the next write.
            HID_Basic.CloseDevice(commandDevice);
            commandDevice = IntPtr.Zero;

            // If the open fails, Init returns false, leaves MouseData untouched and starts no
            // reader.
            if (device != IntPtr.Zero)
            {
                // The profile structs and default DPI steps are created before the reader thread is
                // started, so replies never meet null entries in MouseData.
                MouseData[0] = new Mouse_Struct();
                MouseData[1] = new Mouse_Struct();
                MouseData[2] = new Mouse_Struct();

                // The same five default steps that Reset writes.
                for (int i = 0; i < 3; i++)
                {
                    MouseData[i].DPIData_temp[0] = 3;
                    MouseData[i].DPIData_temp[1] = 7;
                    MouseData[i].DPIData_temp[2] = 15;
                    MouseData[i].DPIData_temp[3] = 31;
                    MouseData[i].DPIData_temp[4] = 63;
                }
                MacroDataToList();

                // Only the first successful Init starts the reader; later calls just reopen device
                // for the current type.
                if (Thread_ReadInput == null)
                {
                    Thread_ReadInput = new System.Threading.Thread(ReadInput);
                    Thread_ReadInput.IsBackground = true;
                    Thread_ReadInput.Start();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes and reads device directly instead of going through WriteOutput. It resends 15/32
        /// up to 100 times, 10 ms apart, until a report with bytes 1 and 2 equal to 15 and 32
        /// arrives.
        /// </summary>
        public void GetMac()
        {
            byte[] SFD = new byte[65];
            byte[] GF = new byte[65];
            Array.Clear(SFD, 0, 65);
            SFD[1] = 15;
            SFD[2] = 32;

            HID_Basic.WriteDeviceOutput(device, SFD, 65);
            HID_Basic.ReadDeviceInput(device, GF, 65);
            int i = 0;
            while (GF[1] != 15 || GF[2] != 32)
            {
                Array.Clear(SFD, 0, 65);
                SFD[1] = 15;
                SFD[2] = 32;

                HID_Basic.WriteDeviceOutput(device, SFD, 65);
                HID_Basic.ReadDeviceInput(device, GF, 65);
                System.Threading.Thread.Sleep(10);
                i++;
                if (i >= 100) break;
            }

            // These are taken even when the loop gave up, in which case they come from the last
            // report read.
            MAC_1 = GF[5];
            MAC_2 = GF[6];
            MAC_3 = GF[7];
            MAC_4 = GF[8];
        }

        /// <summary>
        /// Version changes only if the 18/32 reply arrives while WaitRead is polling.
        /// </summary>
        public void GetVersion()
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 18;
            SetFeatureData[2] = 32;

            WriteOutput();

            WaitRead(ref MouseData[Profile].bVer);
        }

        /// <summary>
        /// Sends 15/41 through SetDongleDisConnect and waits for its acknowledgement before the
        /// version query.
        /// </summary>
        public void GetVersion_Dongle()
        {
            SetDongleDisConnect();

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 18;
            SetFeatureData[2] = 32;

            WriteOutput();

            WaitRead(ref MouseData[Profile].bVer);
        }


        /// <summary>
        /// Called by the reader on 81/152 and 82/152 replies, and callable directly. It writes and
        /// reads device itself, repeating 15/32 until a 15/32 reply or 100 retries. It then sends
        /// 15/41 with bytes 5 to 8 of that reply and finally calls EnableRemoteControl.
        /// </summary>
        public void SetDongleConnect()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 32;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);
            int i = 0;

            while (GetFeatureData[1] != 15 || GetFeatureData[2] != 32)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 32;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                i++;
                if (i >= 100) break;
            }
            // Locals with the field names shadow MAC_1 to MAC_4, so the fields keep their old
            // values.
            byte MAC_1 = 0, MAC_2 = 0, MAC_3 = 0, MAC_4 = 0;
            MAC_1 = GetFeatureData[5];
            MAC_2 = GetFeatureData[6];
            MAC_3 = GetFeatureData[7];
            MAC_4 = GetFeatureData[8];
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);

            // The same 15/41 command that SetDongleDisConnect sends, except that this one carries
            // the four bytes; SetDongleDisConnect leaves them zero.
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 41;
            SetFeatureData[5] = MAC_1;
            SetFeatureData[6] = MAC_2;
            SetFeatureData[7] = MAC_3;
            SetFeatureData[8] = MAC_4;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // Sends 65/128 only while Remotecontrol is false; otherwise nothing more is written.
            EnableRemoteControl();


        }

        /// <summary>
        /// Goes through WriteOutput and waits on bDongleConnect_W, which the reader raises on a
        /// 15/41 reply.
        /// </summary>
        public void SetDongleDisConnect()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 41;

            WriteOutput();
            WaitRead(ref MouseData[Profile].bDongleConnect_W);
        }

        public void EnableRemoteControl()
        {
            // Remotecontrol is set before the send, so it stays true even if no echo arrives.
            if (!Remotecontrol)
            {
                Remotecontrol = true;

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 128;
                WriteOutput();
                WaitRead(ref MouseData[Profile].bEn);
            }
        }

        /// <summary>
        /// Mirror of EnableRemoteControl: sends 65/0 once and waits for the 65/0 echo.
        /// </summary>
        public void DisableRemoteControl()
        {
            if (Remotecontrol)
            {
                Remotecontrol = false;

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 0;
                WriteOutput();
                WaitRead(ref MouseData[Profile].bDis);
            }
        }
        #region Profile
        /// <summary>
        /// Byte 2 is left 0, so the reader's 82/0 case stores byte 5 of the reply into Profile.
        /// </summary>
        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bProfile_R);
        }
        /// <summary>
        /// Forces a fresh 65/128 first, then writes profile in byte 5 of an 81 report. It then
        /// reads the profile back up to 10 times, 10 ms apart, until Profile matches. Each read can
        /// itself wait the full WaitRead limit.
        /// </summary>
        public void SetProfile(byte profile)
        {
            Remotecontrol = false;
            EnableRemoteControl();
            int i = 0;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[5] = profile;

            WriteOutput();
            WaitRead(ref MouseData[Profile].bProfile_W);

            while (Profile != profile && i < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 82;
                WriteOutput();
                WaitRead(ref MouseData[Profile].bProfile_R);
                i++;
                System.Threading.Thread.Sleep(10);
            }
        }
        #endregion

        #region Button
        public void GetButtonData()
        {
            // 0xFF marks a button for which no macro slot has been reported yet.
            for (int i = 0; i < 5; i++) MouseData[Profile].ButtonData[i] = 0xFF;
            // Queries macro slots 0 to 29. Each reply that names a button stores that slot in the
            // button's ButtonData entry. With no replies at all, the thirty waits run to their
            // limits one after another.
            for (byte i = 0; i < 30; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);

                SetFeatureData[1] = 82;
                SetFeatureData[2] = 24;
                SetFeatureData[3] = i;

                WriteOutput();
                WaitRead(ref MouseData[Profile].bMacroIndex_R);
            }
            System.Threading.Thread.Sleep(50);
            // Buttons still at 0xFF get their function read through an 82/32 query on their real
            // code, which the reader stores in ButtonData_Temp. Buttons that have a macro slot
            // copy that slot into ButtonData_Temp instead.
            for (byte i = 0; i < 5; i++)
            {
                if (MouseData[Profile].ButtonData[i] == 0xFF)
                {
                    Array.Clear(SetFeatureData, 0, 65);

                    SetFeatureData[1] = 82;
                    SetFeatureData[2] = 32;
                    SetFeatureData[3] = MouseData[Profile].ButtonRealCode[i];

                    WriteOutput();
                    WaitRead(ref MouseData[Profile].bButton_R);
                }
                else MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonData[i];
                // Afterwards ButtonData and ButtonData_Temp agree: each holds either the macro
                // slot or the button function.
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonData_Temp[i];
            }
        }

        public void SetButton(byte Source, byte Target)
        {
            Remotecontrol = false;
            EnableRemoteControl();
            if (Target == 0xFF) Target = 0x00;//Map to 0x00--> Disable

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 32;
            SetFeatureData[3] = Source;
            SetFeatureData[5] = Target;
            // Byte 6 is 1 only for the four DPIFunction codes. For example, a target of 0xEA sets
            // it, and 0xF0 does not.
            SetFeatureData[6] = (Target >= 0xE8 && Target <= 0xEB) ? (byte)0x01 : (byte)0x00;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bButton_W);
        }
        #endregion

        #region Macro
        /// <summary>
        /// Queries the button entry for MacroIndex, then reads the macro in packets of ten 4-byte
        /// entries into MacroData. It stops at the first entry whose second byte is neither 0x3C
        /// nor 0x5C, and stores the count of valid entries in GM31MacroLength.
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {
            Remotecontrol = false;
            EnableRemoteControl();

            int j;
            byte readsize;
            bool bend;

            // All thirty packet buffers are cleared, so slots beyond the macro's end read as zero.
            for (int i = 0; i < 30; i++) Array.Clear(MacroData[i], 0, 40);

            // The reader's 82/24 case stores the reply into ButtonData and ButtonData_CurrentMacro
            // for the button it names.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 24;
            SetFeatureData[3] = MacroIndex;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref MouseData[Profile].bMacroIndex_R);

            // Remotecontrol is reset again so that 65/128 is sent once more before the packet
            // reads.
            Remotecontrol = false;
            EnableRemoteControl();




            readsize = 0;
            bend = false;
            Array.Clear(MacroData[0], 0, 40);
            Array.Clear(SetFeatureData, 0, 65);
            // Byte 2 of 0x10 requests the first packet; later packets use 0x11. Byte 3 is 0x0A,
            // ten entries, in both cases.
            SetFeatureData[1] = 83;
            SetFeatureData[2] = 0x10;
            SetFeatureData[3] = 0x0A;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref MouseData[Profile].bMacro_R);

            // Reply bytes 5 to 44 go into the buffer. At each entry start, which is every fourth
            // byte, the entry's second byte decides whether it counts. The first byte of an ending
            // entry has already been copied when the loop breaks.
            for (int k = 5; k < 45; k++)
            {
                MacroData[0][k - 5] = GetFeatureData[k];
                if ((k - 5) % 4 == 0)
                {
                    if (GetFeatureData[k + 1] != 0x3C && GetFeatureData[k + 1] != 0x5C)
                    {
                        bend = true;
                        break;
                    }
                    readsize++;
                }
            }

            // More packets are requested only when all ten entries of the first packet were valid,
            // up to 29 more.
            if (!bend)
            {
                for (j = 1; j < 30; j++)
                {
                    Array.Clear(MacroData[j], 0, 40);
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 83;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 0x0A;
                    WriteOutput();
                    // The packet is parsed once the reader thread has stored the reply, or after
                    // the wait times out.
                    System.Threading.Thread.Sleep(10);
                    WaitRead(ref MouseData[Profile].bMacro_R);

                    for (int k = 5; k < 45; k++)
                    {
                        MacroData[j][k - 5] = GetFeatureData[k];
                        if ((k - 5) % 4 == 0)
                        {
                            if (GetFeatureData[k + 1] != 0x3C && GetFeatureData[k + 1] != 0x5C)
                            {
                                bend = true;
                                break;
                            }
                            readsize++;
                        }
                    }
                    if (bend)
                    {
                        break;
                    }
                }
            }
            // For example, a full first packet followed by a second packet whose third entry ends
            // the macro gives a length of 12.
            GM31MacroLength = readsize;
            return;
        }

        /// <summary>
        /// 分配Macro到滑鼠按鍵
        /// </summary>
        /// <param name="Button"></param>
        public void SetMacroIndex(byte Button)
        {
            // Button is a code such as 0xB1, and its slot comes from ButtonData[Button % 176]. For
            // example, 0xB1 with ButtonData[1] equal to 5 sends slot 5. The reader stores
            // ButtonData when it handles 82/24 replies.
            byte MacroIndex = MouseData[Profile].ButtonData[Button % 176];
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 24;
            SetFeatureData[3] = MacroIndex;
            SetFeatureData[5] = Button;
            SetFeatureData[6] = 0x3C;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bMacroIndex_W);
        }

        /// <summary>
        /// 設定Macro內容
        /// </summary>
        public void SetMacroData()
        {
            // Sends GM31MacroLength entries from MacroData in packets of up to ten, then a closing
            // packet. No reply is awaited; only 10 ms pauses separate the packets.
            int index = 0;
            int writesize = GM31MacroLength;

            if (writesize > 0)
            {
                // For example, 23 entries produce packets with counts 10, 10 and 3, taken from
                // MacroData[0], [1] and [2]. Since the length is a byte, at most 26 packets are
                // sent, which stays within the thirty buffers.
                while (writesize > 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);

                    SetFeatureData[1] = 83;
                    // Byte 2 is 0 for the first packet and 1 for every following one.
                    SetFeatureData[2] = (index == 0 ? (byte)0x00 : (byte)0x01);
                    // The last packet's byte 3 carries the remainder. For 23 entries, writesize is
                    // 3 when the third packet is built.
                    SetFeatureData[3] = (writesize >= 10 ? (byte)0x0A : (byte)writesize);

                    writesize -= 10;

                    for (int j = 5; j < 45; j++) SetFeatureData[j] = MacroData[index][j - 5];
                    index++;

                    WriteOutput();
                    // All 40 bytes of each buffer are sent even when the packet count is below
                    // ten.
                    System.Threading.Thread.Sleep(10);
                }
            }
            else if (writesize == 0)
            {
                // A zero length still sends one packet, with count 0 and the bytes of
                // MacroData[0].
                Array.Clear(SetFeatureData, 0, 65);

                SetFeatureData[1] = 83;
                SetFeatureData[2] = (index == 0 ? (byte)0x00 : (byte)0x01);
                SetFeatureData[3] = (writesize >= 10 ? (byte)0x0A : (byte)writesize);

                writesize -= 10;

                for (int j = 5; j < 45; j++) SetFeatureData[j] = MacroData[index][j - 5];
                index++;

                WriteOutput();
                System.Threading.Thread.Sleep(10);
            }

            // Closing packet with 0xFC at byte 6, the position of the first entry's second byte.
            // GetMacro ends a macro at any second byte other than 0x3C or 0x5C.
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 83;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x01;
            SetFeatureData[6] = 0xFC;

            WriteOutput();
            System.Threading.Thread.Sleep(10);
        }


        public void ClearSingleMacroData(byte mode, List<int> MacroIndex)
        {
            // Puts mode at byte 5 + i for each slot i from 0 to 29 that appears in MacroIndex, so
            // bytes 5 to 34 are used. Indexes outside that range are ignored, duplicates change
            // nothing, and an empty list sends 81/24 with all slot bytes zero.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 24;
            for (int i = 0; i < 30; i++)
            {
                if (MacroIndex.Contains(i)) SetFeatureData[i + 5] = mode;
            }
            WriteOutput();
            WaitRead(ref MouseData[Profile].bMacroIndex_W);
        }
        public void DisableMacro(byte Button)
        {
            // The slot comes from ButtonData_CurrentMacro, which only 82/24 replies set. Unlike
            // SetMacroIndex, byte 5 is 0xFF and byte 6 is 0x3F.
            byte MacroIndex = MouseData[Profile].ButtonData_CurrentMacro[Button % 176];
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 24;
            SetFeatureData[3] = MacroIndex;
            SetFeatureData[5] = 0xFF;
            SetFeatureData[6] = 0x3F;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bMacroIndex_W);
        }
        #endregion

        #region Polling Rate
        public void GetPollingRate(bool IsDongle = false)
        {
            // The dongle path first sends 15/41 through SetDongleDisConnect. It then queries
            // 82/0x98, whose reply also makes the reader run SetDongleConnect. The other path
            // queries 82/0xF0.
            if (IsDongle)
            {
                SetDongleDisConnect();

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 0x98;
                WriteOutput();
                WaitRead(ref MouseData[Profile].bPollingRate_R);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 0xF0;
                WriteOutput();
                WaitRead(ref MouseData[Profile].bPollingRate_R);
            }
        }

        /// <summary>
        /// Set Polling Rate
        /// </summary>
        /// <param name="pollingRate"> Value must be "0" , "1" , "2" , "3"
        ///                            0: 125 Hz / 1: 250 Hz / 2: 500 Hz / 3: 1000 Hz
        /// </param>
        public void SetPollingRate(byte pollingRate, bool IsDongle = false)
        {
            // Byte 5 carries pollingRate unchanged; nothing here checks the 0 to 3 range. An
            // acknowledgement of 0x98 also makes the reader run SetDongleConnect.
            if (IsDongle)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 0x98;
                SetFeatureData[5] = pollingRate;
                WriteOutput();
                WaitRead(ref MouseData[Profile].bPollingRate_W);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 0xF0;
                SetFeatureData[5] = pollingRate;
                WriteOutput();
                WaitRead(ref MouseData[Profile].bPollingRate_W);
            }
        }
        #endregion

        #region Electricity
        /// <summary>
        /// Only GM31W_Mouse and GM31W_Dongle send a query; any other MouseType returns at once
        /// without changing Battery_cur.
        /// </summary>
        public void GetBattery()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31W_Mouse:
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 82;
                    SetFeatureData[2] = 0x97;
                    WriteOutput();
                    WaitRead(ref MouseData[Profile].bBattery_R);
                    break;

                // Uses the 15/32 query, which the reader decodes from byte 15 with the high bit
                // dropped.
                case MainWindow.EnumMouseType.GM31W_Dongle:
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 15;
                        SetFeatureData[2] = 32;
                        WriteOutput();
                        WaitRead(ref MouseData[Profile].bBattery_R);
                    }
                    break;
            }
        }
        #endregion

        #region Sensor
        /// <summary>
        /// The reply fills DPILevel_cur, DPIData, AngleSnap and Lift, not the _temp fields that
        /// SetSensor sends.
        /// </summary>
        public void GetSensor()
        {
            EnableRemoteControl();

            Array.Clear(SetFeatureData_sensor, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 0x40;
            WritingCom = true;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref MouseData[Profile].bSensor_R);
        }
        /// <summary>
        /// 設定 Sensor
        /// </summary>
        public void SetSensor()
        {
            // Sends the _temp values of the current profile. For example, Reset's defaults give
            // level 2, steps 3, 7, 15, 31 and 63, and byte 23 equal to 2.
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 0x40;
            SetFeatureData[5] = MouseData[Profile].DPILevel_temp;
            SetFeatureData[6] = 5;

            // The five steps are written twice, to bytes 7 to 11 and again to 12 to 16. Byte 6 is
            // fixed at 5.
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

            // The inverse of the reader's split: Lift_temp plus AngleSnap_temp. For example,
            // Lift_temp 2 with AngleSnap_temp 1 gives 3.
            SetFeatureData[23] = (byte)(MouseData[Profile].Lift_temp + MouseData[Profile].AngleSnap_temp);
            WriteOutput();
            WaitRead(ref MouseData[Profile].bSensor_W);
        }

        /// <summary>
        /// 設定 Sensor
        /// </summary>
        public void SetDPI()
        {
            // Builds the same packet as SetSensor but skips EnableRemoteControl.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 0x40;
            SetFeatureData[5] = MouseData[Profile].DPILevel_temp;
            SetFeatureData[6] = 5;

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

            SetFeatureData[23] = (byte)(MouseData[Profile].Lift_temp + MouseData[Profile].AngleSnap_temp);

            WriteOutput();
            WaitRead(ref MouseData[Profile].bSensor_W);
        }
        #endregion

        #region LED Sleep Mode
        /// <summary>
        /// The reply value lands in MouseData[Profile].bLEDSleepMode through the reader's 82/144
        /// case.
        /// </summary>
        public void GetLEDSleepMode()
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 82;
            SetFeatureData[2] = 0x90;

            WriteOutput();

            WaitRead(ref MouseData[Profile].bLEDSleepMode_R);
        }

        public void SetLEDSleepMode()
        {
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = 81;
            SetFeatureData[2] = 0x90;
            // Sends whatever value the last 82/0x90 reply, or the caller, left in the field.
            SetFeatureData[5] = MouseData[Profile].bLEDSleepMode;


            WriteOutput();

            WaitRead(ref MouseData[Profile].bLEDSleepMode_W);
        }
        #endregion

        #region Save and Reset
        public void Save()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);

            // The command handle is opened anew, so the reads below get only this Save's replies,
            // and bSave is cleared before the request, so only this Save's echo raises it.
            HID_Basic.CloseDevice(commandDevice);
            commandDevice = IntPtr.Zero;
            MouseData[Profile].bSave = false;
            SetFeatureData[1] = 80;
            SetFeatureData[2] = 0x55;
            // commandDevice was just zeroed, so WriteOutput opens a new command handle before
            // sending.
            WriteOutput();
            System.Threading.Thread.Sleep(10);

            // This reads on commandDevice directly and blocks until a report arrives on that
            // handle.
            HID_Basic.ReadDeviceInput(commandDevice, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);

            // This loops until the echo 80/0x55 is read here, on the command handle, or the reader
            // thread reports it through bSave, and gives up after 100 resends.
            int i = 0;
            while ((GetFeatureData[1] != 80 || GetFeatureData[2] != 0x55) && !MouseData[Profile].bSave && i++ < 100)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 80;
                SetFeatureData[2] = 0x55;
                WriteOutput();
                System.Threading.Thread.Sleep(10);

                HID_Basic.ReadDeviceInput(commandDevice, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
            }

            // Extra pause after the echo is seen or the retries run out.
            System.Threading.Thread.Sleep(100);
        }

        public void Reset()
        {
            // Sends 65/128 only if Remotecontrol is still false.
            EnableRemoteControl();

            Array.Clear(SetFeatureData, 0, 65);
            // 65/3 is sent without waiting for a reply, followed only by a 20 ms pause.
            SetFeatureData[1] = 65;
            SetFeatureData[2] = 3;
            WriteOutput();
            System.Threading.Thread.Sleep(20);

            Array.Clear(SetFeatureData, 0, 65);
            // The reader raises bReset 100 ms after the 80/0x10 echo.
            SetFeatureData[1] = 80;
            SetFeatureData[2] = 0x10;
            SetFeatureData[5] = 0x01;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bReset);
            System.Threading.Thread.Sleep(100);

            // New entries drop all flags and read values.
            MouseData[0] = new Mouse_Struct();
            MouseData[1] = new Mouse_Struct();
            MouseData[2] = new Mouse_Struct();

            int os = 0;
            // Then every profile gets the same defaults: level 2, the five steps, AngleSnap 0,
            // Lift 2 and polling rate 1.
            MouseData[0].DPILevel_temp = 2;
            MouseData[0].DPIData_temp[0] = 3;
            MouseData[0].DPIData_temp[1] = 7;
            MouseData[0].DPIData_temp[2] = 15;
            MouseData[0].DPIData_temp[3] = 31;
            MouseData[0].DPIData_temp[4] = 63;
            MouseData[0].AngleSnap_temp = 0;
            MouseData[0].Lift_temp = 2;
            MouseData[0].PollingRate = 0x01;

            MouseData[1].DPILevel_temp = 2;
            MouseData[1].DPIData_temp[0] = 3;
            MouseData[1].DPIData_temp[1] = 7;
            MouseData[1].DPIData_temp[2] = 15;
            MouseData[1].DPIData_temp[3] = 31;
            MouseData[1].DPIData_temp[4] = 63;
            MouseData[1].AngleSnap_temp = 0;
            MouseData[1].Lift_temp = 2;
            MouseData[1].PollingRate = 0x01;

            MouseData[2].DPILevel_temp = 2;
            MouseData[2].DPIData_temp[0] = 3;
            MouseData[2].DPIData_temp[1] = 7;
            MouseData[2].DPIData_temp[2] = 15;
            MouseData[2].DPIData_temp[3] = 31;
            MouseData[2].DPIData_temp[4] = 63;
            MouseData[2].AngleSnap_temp = 0;
            MouseData[2].Lift_temp = 2;
            MouseData[2].PollingRate = 0x01;

            // Each pass sets the polling rate, saves, and moves to the next profile, wrapping from
            // 2 to 0. Starting at profile 1, it saves 1, 2 and 0 and ends back on 1.
            while (os < 3)
            {
                SetPollingRate(0x01, false);
                Save();
                System.Threading.Thread.Sleep(100);
                Profile++;
                if (Profile > 2) Profile = 0;//Set profile to next one for saving all profiles by firmware
                // Profile is already advanced here, so SetProfile's read-back loop finds it equal
                // and sends no 82 query.
                SetProfile(Profile);
                os++;
            }

            // For the dongle, Reset sends 15/41, forces a fresh 65/128 and sets the dongle polling
            // rate to 1.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                SetDongleDisConnect();
                Remotecontrol = false;
                EnableRemoteControl();
                SetPollingRate(1, true);
                System.Threading.Thread.Sleep(10);
            }

            // Only the profile that Reset ends on gets its buttons set to their real codes.
            for (int i = 0; i < 5; i++)
            {
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonRealCode[i];
                MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonRealCode[i];
            }
        }
        #endregion

        #endregion
        #endregion

        /// <summary>
        /// 測試指令
        /// </summary>
        /// <param name="str"></param>
        public void send(string str)
        {
            // Parses pairs of hex digits into bytes 1 onward. For example, "5120" sets byte 1 to
            // 0x51 and byte 2 to 0x20. An odd final character is ignored, a non-hex pair makes
            // Convert.ToByte throw, and more than 128 characters runs past the buffer.
            Array.Clear(SetFeatureData, 0, 65);
            for (int i = 0; i < str.Length / 2; i++)
            {
                string aa = str[(i * 2)].ToString() + str[((i * 2) + 1)].ToString();
                SetFeatureData[i + 1] = Convert.ToByte(aa, 16);
            }

            // A string whose first two bytes are zero is not sent.
            WriteOutput();

            // Prints bytes 1 to 64 of both buffers, eight per row with the sent bytes left of the
            // bar. The right side shows whatever the reader last stored, because nothing here
            // waits for a reply.
            for (int j = 0; j < 8; j++)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Each byte takes three characters. For example, 5 prints " 05" and 0x51
                    // prints " 51".
                    if (SetFeatureData[(j * 8) + i + 1] < 16) Console.Write(string.Format(" 0{0:X}", SetFeatureData[(j * 8) + i + 1]));
                    else Console.Write(string.Format("{0,3:X}", SetFeatureData[(j * 8) + i + 1]));
                }
                Console.Write("   |   ");
                for (int i = 0; i < 8; i++)
                {
                    if (GetFeatureData[(j * 8) + i + 1] < 16) Console.Write(string.Format(" 0{0:X}", GetFeatureData[(j * 8) + i + 1]));
                    else Console.Write(string.Format("{0,3:X}", GetFeatureData[(j * 8) + i + 1]));
                }
                Console.WriteLine();
            }
            Console.WriteLine();
        }

        #region 第三接收器進入休眠模式
        /// <summary>
        /// 滑鼠進入休眠模式
        /// </summary>
        /// <param name="MouseType">滑鼠連接類型</param>
        public void SetPowerSaving_In(string MouseType)
        {
            // Opens its own handle for the named type and closes it at the end, leaving device and
            // commandDevice untouched. A string other than the two cases does nothing.
            IntPtr device_mouse = IntPtr.Zero;
            IntPtr device_dongle = IntPtr.Zero;

            switch (MouseType)
            {
                case "GM31W_Mouse":
                    device_mouse = HID_Basic.openMyDevice_Read(VID_GM31W, PID_GM31W, 1, 0, 1);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    // The mouse sequence is 65/128, then 81/152 with byte 3 = 2 and byte 5 = 1,
                    // then 65/0, with 10 ms between steps. No read follows the 81/152 write.
                    SetFeatureData[1] = 65;
                    SetFeatureData[2] = 128;

                    HID_Basic.WriteDeviceOutput(device_mouse, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_mouse, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 81;
                    SetFeatureData[2] = 152;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 1;

                    HID_Basic.WriteDeviceOutput(device_mouse, SetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 65;
                    SetFeatureData[2] = 0;

                    HID_Basic.WriteDeviceOutput(device_mouse, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_mouse, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    HID_Basic.CloseDevice(device_mouse);
                    break;
                case "GM31W_Dongle":
                    // The dongle sequence is 15/41, 65/128 and 81/152 (byte 3 = 2, byte 5 = 1). It
                    // then queries 15/32 until a matching reply or 100 retries, 10 ms apart.
                    device_dongle = HID_Basic.openMyDevice_Read(VID_GM31WD, PID_GM31WD, 1, 0, 1);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 15;
                    SetFeatureData[2] = 41;
                    HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 65;
                    SetFeatureData[2] = 128;

                    HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 81;
                    SetFeatureData[2] = 152;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 1;

                    HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);

                    System.Threading.Thread.Sleep(30);

                    int i = 0;
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 15;
                    SetFeatureData[2] = 32;
                    HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                    while (GetFeatureData[1] != 15 || GetFeatureData[2] != 32)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 15;
                        SetFeatureData[2] = 32;
                        HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);
                        System.Threading.Thread.Sleep(10);
                        i++;
                        if (i >= 100) break;
                    }
                    MAC_1 = GetFeatureData[5];
                    MAC_2 = GetFeatureData[6];
                    MAC_3 = GetFeatureData[7];
                    MAC_4 = GetFeatureData[8];

                    // Only when at least one of the four bytes is nonzero are 15/41 with those
                    // bytes, 65/128 and 81/152 sent again.
                    if (!(MAC_1 == 0x00 && MAC_2 == 0x00 && MAC_3 == 0x00 && MAC_4 == 0x00))
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);

                        SetFeatureData[1] = 15;
                        SetFeatureData[2] = 41;
                        SetFeatureData[5] = MAC_1;
                        SetFeatureData[6] = MAC_2;
                        SetFeatureData[7] = MAC_3;
                        SetFeatureData[8] = MAC_4;
                        HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                        System.Threading.Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);

                        SetFeatureData[1] = 65;
                        SetFeatureData[2] = 128;

                        HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                        System.Threading.Thread.Sleep(20);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);

                        SetFeatureData[1] = 81;
                        SetFeatureData[2] = 152;
                        SetFeatureData[3] = 0x02;
                        SetFeatureData[5] = 1;

                        HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                    }

                    System.Threading.Thread.Sleep(30);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    // 65/0 is sent whether or not the block above ran, and then the handle is
                    // closed.
                    SetFeatureData[1] = 65;
                    SetFeatureData[2] = 0;

                    HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    HID_Basic.CloseDevice(device_dongle);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 滑鼠跳出休眠模式
        /// </summary>
        /// <param name="MouseType">滑鼠連接類型</param>
        public void SetPowerSaving_Out(string MouseType)
        {
            // Mirrors SetPowerSaving_In, but byte 5 of each 81/152 is 0, and a read follows every
            // write.
            IntPtr device_mouse = IntPtr.Zero;
            IntPtr device_dongle = IntPtr.Zero;

            switch (MouseType)
            {
                case "GM31W_Mouse":
                    device_mouse = HID_Basic.openMyDevice_Read(VID_GM31W, PID_GM31W, 1, 0, 1);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 65;
                    SetFeatureData[2] = 128;

                    HID_Basic.WriteDeviceOutput(device_mouse, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_mouse, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 81;
                    SetFeatureData[2] = 152;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0;

                    HID_Basic.WriteDeviceOutput(device_mouse, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_mouse, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 65;
                    SetFeatureData[2] = 0;

                    HID_Basic.WriteDeviceOutput(device_mouse, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_mouse, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    HID_Basic.CloseDevice(device_mouse);
                    break;
                case "GM31W_Dongle":
                    // As in SetPowerSaving_In, but 65/0 is sent only inside the block below, so
                    // when the four bytes are all zero, no 65/0 follows.
                    device_dongle = HID_Basic.openMyDevice_Read(VID_GM31WD, PID_GM31WD, 1, 0, 1);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 15;
                    SetFeatureData[2] = 41;
                    HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 65;
                    SetFeatureData[2] = 128;

                    HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 81;
                    SetFeatureData[2] = 152;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0;

                    HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 15;
                    SetFeatureData[2] = 32;
                    HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    int i = 0;

                    while (GetFeatureData[1] != 15 || GetFeatureData[2] != 32)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 15;
                        SetFeatureData[2] = 32;
                        HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);
                        System.Threading.Thread.Sleep(10);
                        i++;
                        if (i >= 100) break;
                    }
                    MAC_1 = GetFeatureData[5];
                    MAC_2 = GetFeatureData[6];
                    MAC_3 = GetFeatureData[7];
                    MAC_4 = GetFeatureData[8];

                    if (!(MAC_1 == 0x00 && MAC_2 == 0x00 && MAC_3 == 0x00 && MAC_4 == 0x00))
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);

                        SetFeatureData[1] = 15;
                        SetFeatureData[2] = 41;
                        SetFeatureData[5] = MAC_1;
                        SetFeatureData[6] = MAC_2;
                        SetFeatureData[7] = MAC_3;
                        SetFeatureData[8] = MAC_4;
                        HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                        System.Threading.Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);

                        SetFeatureData[1] = 65;
                        SetFeatureData[2] = 128;

                        HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                        System.Threading.Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);

                        SetFeatureData[1] = 81;
                        SetFeatureData[2] = 152;
                        SetFeatureData[3] = 0x02;
                        SetFeatureData[5] = 0;

                        HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                        System.Threading.Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);

                        SetFeatureData[1] = 65;
                        SetFeatureData[2] = 0;

                        HID_Basic.WriteDeviceOutput(device_dongle, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device_dongle, GetFeatureData, 65);

                        System.Threading.Thread.Sleep(10);
                    }

                    // The dongle handle is closed in both outcomes of the check above.
                    HID_Basic.CloseDevice(device_dongle);
                    break;
                default:
                    break;
            }
        }
        #endregion
        #endregion
    }
}
