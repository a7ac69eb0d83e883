/*
 * Drives a wireless mouse and its dongle through 65-byte HID reports, building each request in
 * SetFeatureData and matching replies by their bytes 1 and 2. Most requests go through WriteOutput
 * on a freshly opened write handle. One background ReadInput thread, started by Init, reads every
 * report from device, stores decoded values into MouseData[Profile], Version or Battery_cur, and
 * raises one bool flag per reply kind. The requesting method then polls that flag with WaitRead.
 * Save, GetDPILevel and the dongle and power-saving routines instead read their replies
 * themselves. All methods share the two buffers and the Profile index, so requests must go out one
 * at a time, after Init has opened device and filled MouseData.
 */
namespace UC_Gaming_Gear
{
    public class Class_Mouse_GM51W
    {
        public bool IsCurrentDongle;

        /// <summary>
        /// Set to true on every WriteOutput call, even one that sends nothing, and to false when
        /// ReadInput starts.
        /// </summary>
        public bool WritingCom;

        /// <summary>
        /// The background reader. Init starts it only while this field is null, and
        /// SetDongleConnect aborts it and replaces it with a new thread.
        /// </summary>
        public System.Threading.Thread Thread_ReadInput;

        public bool Remotecontrol;

        /// <summary>
        /// Index of the active record in MouseData, taken from byte 5 of each 82/0 reply. MouseData
        /// has three entries, so only 0 to 2 work as an index.
        /// </summary>
        public byte Profile;

        /// <summary>
        /// Count of 4-byte macro entries: GetMacro sets it from what it reads back, and
        /// SetMacroData uploads that many.
        /// </summary>
        public byte GM51WMacroLength;

        public byte ButtonNumber;

        public byte Temp_ButtonNumber;

        /// <summary>
        /// Set only from the top bit of byte 15 in a 15/32 dongle reply.
        /// </summary>
        public bool IsCharging;

        /// <summary>
        /// Four bytes read from the dongle by the power-saving methods and sent back in their 15/41
        /// request.
        /// </summary>
        private byte MAC_1;

        private byte MAC_2;

        private byte MAC_3;

        private byte MAC_4;

        /// <summary>
        /// Read handle for ReadInput, opened by Init for the current MouseType. GetFWVersion,
        /// SetDongleConnect_Outside and ReadInput's 255/170 case also write to it directly.
        /// </summary>
        public System.IntPtr device = System.IntPtr.Zero;

        // Requests go out on a handle of their own, opened anew for each one so that a direct
        // read after it starts from an empty report queue; the one before it is closed then.
        // ReadInput keeps waiting on device.
        private System.IntPtr writeDevice = System.IntPtr.Zero;

        /// <summary>
        /// Four vendor and product ID pairs. Init, WriteOutput, CloseDevice and the other openers
        /// use only VID_GM51W/PID_GM51W and VID_GM51WD/PID_GM51WD; the _1 pairs are checked only by
        /// IsDeviceConnect.
        /// </summary>
        public ushort VID_GM51W = 3504;

        public ushort PID_GM51W = 3419;

        public ushort VID_GM51W_1 = 3504;

        public ushort PID_GM51W_1 = 3931;

        public ushort VID_GM51WD = 3504;

        public ushort PID_GM51WD = 3420;

        public ushort VID_GM51WD_1 = 3504;

        public ushort PID_GM51WD_1 = 3932;

        /// <summary>
        /// Version string in an a.bc.de form, built from five report bytes by ReadInput and
        /// GetFWVersion; empty until one of them runs.
        /// </summary>
        public string Version = "";

        /// <summary>
        /// Request buffer shared by every method. Each clears it, sets bytes 1 and 2 and more as
        /// needed, and sends it; byte 0 is never set. A request built while another is still going
        /// out would overwrite it.
        /// </summary>
        public byte[] SetFeatureData = new byte[65];

        /// <summary>
        /// Reply buffer written both by the reader thread and by the direct reads in Save,
        /// GetDPILevel and the dongle and power-saving methods. Code that reads it after WaitRead
        /// sees whichever report was stored last.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];

        public byte[] GetFeedbackData = new byte[65];

        /// <summary>
        /// One record per profile, indexed by Profile. The entries stay null until Init's pool task
        /// or Reset creates them.
        /// </summary>
        public GM51W_Strust[] MouseData = new GM51W_Strust[3];

        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();

        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();

        public string GM51WMacroKey = "";

        public string GM51WMacroData = "";

        public byte MaxMacroNumber = 200;

        /// <summary>
        /// Holds 255 until the first battery reply. ReadInput caps the 82/151 value at 100, while
        /// the 15/32 value can reach 127.
        /// </summary>
        public byte Battery_cur = 255;

        public string MacroName = "";

        /// <summary>
        /// Filled by MacroDataToList with MacroData_1 to MacroData_30 in order. GetMacro and
        /// SetMacroData use entries 0 to 29, each holding one 40-byte packet of ten 4-byte entries.
        /// </summary>
        public System.Collections.Generic.List<byte[]> MacroData = new System.Collections.Generic.List<byte[]>();

        /// <summary>
        /// List of the _temp1 array set, built the same way by MacroDataToList, as are the four
        /// lists after it.
        /// </summary>
        public System.Collections.Generic.List<byte[]> MacroData_temp1 = new System.Collections.Generic.List<byte[]>();

        public System.Collections.Generic.List<byte[]> MacroData_temp2 = new System.Collections.Generic.List<byte[]>();

        public System.Collections.Generic.List<byte[]> MacroData_temp3 = new System.Collections.Generic.List<byte[]>();

        public System.Collections.Generic.List<byte[]> MacroData_temp4 = new System.Collections.Generic.List<byte[]>();

        public System.Collections.Generic.List<byte[]> MacroData_temp5 = new System.Collections.Generic.List<byte[]>();

        /// <summary>
        /// Thirty 40-byte packet buffers reached through MacroData by index, with MacroData_1 at
        /// index 0.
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
        /// Five further sets of thirty 40-byte buffers, listed in MacroData_temp1 to
        /// MacroData_temp5.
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
        /// Reply flags: ReadInput sets one when the matching reply arrives, and WaitRead polls it
        /// and then clears it. Most names ending in _R answer reads with command 82 and _W writes
        /// with command 81; the macro and dongle flags answer commands 83 and 15.
        /// </summary>
        public bool bEn;

        public bool bDis;

        public bool bRe;

        public bool bVer;

        public bool bConnect;

        /// <summary>
        /// Raised by any 15/41 reply, whether it came from SetDongleDisConnect or from the 15/41
        /// request of another method.
        /// </summary>
        public bool bDongleConnect_W;

        public bool bProfile_R;

        public bool bProfile_W;

        public bool bButton_R;

        public bool bButton_W;

        public bool bMacroIndex_R;

        public bool bMacroIndex_W;

        public bool bMacro_R;

        public bool bMacro_W;

        public bool bPollingRate_R;

        public bool bPollingRate_W;

        public bool bPollingRate_D_R;

        public bool bPollingRate_D_W;

        /// <summary>
        /// Raised by both the 82/64 reply and the 82/148/1 sensor reply.
        /// </summary>
        public bool bSensor_R;

        public bool bSensor_W;

        public bool bSave;

        public bool bReset;

        public bool bLEDSleepMode_R;

        public bool bLEDSleepMode_W;

        public bool bBattery_R;

        /// <summary>
        /// Raised only by the 82/148/4 reply, which also stores GearMode.
        /// </summary>
        public bool bGearMode_R;

        public bool bGearMode_W;

        public bool bDebouncingTime_R;

        public bool bDebouncingTime_W;

        public bool bDPIValue_W;

        public bool bDPIValue_R;

        public bool bDPILevel_W;

        public bool bDPILevel_R;

        /// <summary>
        /// Raised on the reader thread, not the UI thread, after a battery reply of either form.
        /// </summary>
        public event System.EventHandler Handler_Battery;

        /// <summary>
        /// Sends SetFeatureData as it stands, on a new write handle chosen by MouseType, and then
        /// pauses. Every Get and Set method that waits on a flag goes through here.
        /// </summary>
        private void WriteOutput()
        {
            WritingCom = true;
            // A request whose bytes 1 and 2 are both zero is not sent and skips the pause; send
            // with a string starting "0000" would hit this.
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0)
            {
                return;
            }
            // Only the two GM51W types open a handle and send. For any other MouseType the request
            // is dropped, but the 10 ms pause still runs.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM51W_Mouse:
                    // A new write handle is opened for every write and the one before it is
                    // closed. The reader thread keeps reading from device.
                    WriteOnNewHandle(VID_GM51W, PID_GM51W);
                    break;
                case MainWindow.EnumMouseType.GM51W_Dongle:
                    WriteOnNewHandle(VID_GM51WD, PID_GM51WD);
                    break;
            }
            // A reply that arrives during this pause is not lost, since its flag stays set until
            // WaitRead clears it.
            System.Threading.Thread.Sleep(10);
        }

        // Opens a new write handle into writeDevice, closes the one before it off this thread, and
        // sends SetFeatureData on writeDevice if the open worked.
        private void WriteOnNewHandle(ushort vid, ushort pid)
        {
            System.IntPtr handle = HID_Basic.openMyDevice_Read(vid, pid, 1, 0, 1);
            // Interlocked.Exchange stores the new handle and returns the previous one in a single
            // step.
            System.IntPtr old = System.Threading.Interlocked.Exchange(ref writeDevice, handle);
            // A direct read still waiting on the old handle would hold up its close, so it is
            // closed off this thread; the reply to this request reaches that read as well.
            if (old != System.IntPtr.Zero)
                System.Threading.Tasks.Task.Run(() => HID_Basic.CloseDevice(old));
            // If the open failed, writeDevice is IntPtr.Zero after the exchange and nothing is
            // sent; the caller is not told.
            if (handle != System.IntPtr.Zero)
                HID_Basic.WriteDeviceOutput(writeDevice, SetFeatureData, 65ul);
        }

        /// <summary>
        /// Runs without end on the reader thread. It blocks for a report from device, dispatches on
        /// byte 1 and then byte 2, and sometimes byte 3. It stores decoded values and raises the
        /// flag a waiting method polls. Reports with any other byte 1 are ignored.
        /// </summary>
        public void ReadInput()
        {
            try
            {
                WritingCom = false;
                System.Array.Clear(GetFeatureData, 0, 65);
                System.EventArgs args = System.EventArgs.Empty;
                while (true)
                {
                    // The result of the read is not checked; dispatch looks at whatever
                    // GetFeatureData holds after the call returns.
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65ul);
                    switch (GetFeatureData[1])
                    {
                        // Replies to command 65: sub-byte 128 answers EnableRemoteControl, 0
                        // answers DisableRemoteControl, and 1 answers the first step of Reset.
                        case 65:
                            if (GetFeatureData[2] == 128)
                            {
                                bEn = true;
                            }
                            else if (GetFeatureData[2] == 0)
                            {
                                bDis = true;
                            }
                            else if (GetFeatureData[2] == 1)
                            {
                                bRe = true;
                            }
                            break;
                        case 18:
                            if (GetFeatureData[2] == 32)
                            {
                                // Each char is the byte value taken as a character code. For
                                // example, bytes 11, 15, 17, 21 and 23 holding the codes of '1',
                                // '0', '2', '0' and '3' give "1.02.03".
                                Version = string.Concat(new string[]
                                {
                                    System.Convert.ToChar(GetFeatureData[11]).ToString(),
                                    ".",
                                    System.Convert.ToChar(GetFeatureData[15]).ToString(),
                                    System.Convert.ToChar(GetFeatureData[17]).ToString(),
                                    ".",
                                    System.Convert.ToChar(GetFeatureData[21]).ToString(),
                                    System.Convert.ToChar(GetFeatureData[23]).ToString()
                                });
                                bVer = true;
                            }
                            break;
                        // Replies to 80: 85 echoes Save and 16 the second step of Reset. Both
                        // sleep 100 ms on this thread before raising the flag, which also delays
                        // every report after them.
                        case 80:
                            if (GetFeatureData[2] == 85)
                            {
                                System.Threading.Thread.Sleep(100);
                                bSave = true;
                            }
                            else if (GetFeatureData[2] == 16)
                            {
                                System.Threading.Thread.Sleep(100);
                                bReset = true;
                            }
                            break;
                        // Acknowledgements of writes with command 81 only raise flags and store
                        // nothing. Byte 2 names the setting, as in the matching Set method.
                        case 81:
                            switch (GetFeatureData[2])
                            {
                                case 0:
                                    bProfile_W = true;
                                    break;
                                case 24:
                                    bMacroIndex_W = true;
                                    break;
                                case 32:
                                    bButton_W = true;
                                    break;
                                case 64:
                                    bSensor_W = true;
                                    break;
                                case 65:
                                    // Only the 0/255 form that SetDPILevel sends counts as its
                                    // acknowledgement.
                                    if (GetFeatureData[3] == 0 && GetFeatureData[4] == 255)
                                    {
                                        bDPILevel_W = true;
                                    }
                                    break;
                                case 144:
                                    bLEDSleepMode_W = true;
                                    break;
                                case 148:
                                    // Forms of 148 are told apart by byte 3: 1 sensor, 3 DPI
                                    // values, 4 gear mode, 5 debouncing, as sent by the matching
                                    // methods.
                                    switch (GetFeatureData[3])
                                    {
                                        case 1:
                                            // A single 148/1 acknowledgement releases both
                                            // SetSensor_New and SetGearMode, because both send
                                            // this same form.
                                            bSensor_W = true;
                                            bGearMode_W = true;
                                            break;
                                        case 3:
                                            bDPIValue_W = true;
                                            break;
                                        case 4:
                                            bGearMode_W = true;
                                            break;
                                        case 5:
                                            bDebouncingTime_W = true;
                                            break;
                                    }
                                    break;
                                case 152:
                                    bPollingRate_D_W = true;
                                    break;
                                case 240:
                                    bPollingRate_W = true;
                                    break;
                            }
                            break;
                        // Replies to reads with command 82 store byte 5, or more, into
                        // MouseData[Profile]. Profile must therefore already name the profile the
                        // values belong to.
                        case 82:
                            switch (GetFeatureData[2])
                            {
                                case 0:
                                    // A profile reply changes Profile itself. After byte 5 reads
                                    // 2, for example, a later DPI reply fills MouseData[2].
                                    Profile = GetFeatureData[5];
                                    bProfile_R = true;
                                    break;
                                case 24:
                                    // Byte 5 names the button the macro slot is tied to, in the
                                    // range 176 to 180, and byte 3 is the slot number asked for.
                                    // Slot 7 tied to 178 stores 7 in ButtonData[2] and
                                    // ButtonData_CurrentMacro[2]. Any other byte 5 stores nothing
                                    // but still raises the flag.
                                    if (GetFeatureData[5] >= 176 && GetFeatureData[5] <= 180)
                                    {
                                        int index = GetFeatureData[5] - 176;
                                        MouseData[Profile].ButtonData[index] = MouseData[Profile].ButtonData_CurrentMacro[index] = GetFeatureData[3];
                                    }
                                    bMacroIndex_R = true;
                                    break;
                                case 32:
                                    {
                                        // Byte 3 echoes the code GetButtonData asked for. Modulo
                                        // 176 maps 176 to 180 onto 0 to 4, so 179 gives 3, while
                                        // codes below 176 are used unchanged as the index.
                                        int button = GetFeatureData[3] % 176;
                                        // A byte 5 of 0 is stored as 255, and 255 is stored as the
                                        // button's ButtonRealCode. SetButton sends 255 as 0, so
                                        // the two mappings undo each other.
                                        if (GetFeatureData[5] == 0)
                                        {
                                            MouseData[Profile].ButtonData_Temp[button] = 255;
                                        }
                                        else if (GetFeatureData[5] == 255)
                                        {
                                            MouseData[Profile].ButtonData_Temp[button] = MouseData[Profile].ButtonRealCode[button];
                                        }
                                        else
                                        {
                                            MouseData[Profile].ButtonData_Temp[button] = GetFeatureData[5];
                                        }
                                        bButton_R = true;
                                    }
                                    break;
                                case 64:
                                    bSensor_R = true;
                                    break;
                                case 65:
                                    if (GetFeatureData[3] == 0 && GetFeatureData[4] == 255)
                                    {
                                        // DPILevel_cur is taken only from the 0/255 form, but the
                                        // flag is raised even when another form arrives and
                                        // nothing is stored.
                                        MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                                    }
                                    bDPILevel_R = true;
                                    break;
                                case 144:
                                    MouseData[Profile].LEDSleepMode = GetFeatureData[5];
                                    bLEDSleepMode_R = true;
                                    break;
                                case 148:
                                    switch (GetFeatureData[3])
                                    {
                                        case 1:
                                            // Lift comes from the high nibble of byte 10.
                                            // SetSensor_New writes 15 (high nibble 0) or 47 (high
                                            // nibble 2), which read back as 0 and 2; any nonzero
                                            // high nibble gives 2.
                                            if (GetFeatureData[10] >> 4 == 0)
                                            {
                                                MouseData[Profile].Lift = 0;
                                            }
                                            else
                                            {
                                                MouseData[Profile].Lift = 2;
                                            }
                                            // Bit 0 of byte 12 is MotionSync and bit 1 is
                                            // AngleSnap, the bits SetSensor_New adds to 140. A
                                            // byte of 191 gives 191 % 2 = 1 and 191 % 4 = 3, so
                                            // both are 1. The GearMode part, added from bit 4 up,
                                            // is not read back here.
                                            if (GetFeatureData[12] % 2 == 1)
                                            {
                                                MouseData[Profile].MotionSync = 1;
                                            }
                                            else
                                            {
                                                MouseData[Profile].MotionSync = 0;
                                            }
                                            if (GetFeatureData[12] % 4 == 2 || GetFeatureData[12] % 4 == 3)
                                            {
                                                MouseData[Profile].AngleSnap = 1;
                                            }
                                            else
                                            {
                                                MouseData[Profile].AngleSnap = 0;
                                            }
                                            bSensor_R = true;
                                            break;
                                        case 3:
                                            // Five levels sit four bytes apart from byte 5, low
                                            // byte first. A level is stored only when its high
                                            // byte is 0 to 2: level 1 reading 44 and 1 at bytes 9
                                            // and 10 gives 44 + 256 = 300, while a high byte of 3
                                            // keeps the old value.
                                            for (int level = 0; level < 5; level++)
                                            {
                                                byte high = GetFeatureData[6 + level * 4];
                                                if (high <= 2)
                                                {
                                                    MouseData[Profile].DPIData_Int[level] = GetFeatureData[5 + level * 4] + high * 256;
                                                }
                                            }
                                            bDPIValue_R = true;
                                            break;
                                        case 4:
                                            MouseData[Profile].GearMode = GetFeatureData[5];
                                            bGearMode_R = true;
                                            break;
                                        case 5:
                                            MouseData[Profile].DebouncingTime = GetFeatureData[5];
                                            bDebouncingTime_R = true;
                                            break;
                                    }
                                    break;
                                case 151:
                                    // Byte 5 is stored raw and the event fires before the clamp
                                    // below, so Handler_Battery handlers can see values above 100.
                                    Battery_cur = GetFeatureData[5];
                                    bBattery_R = true;
                                    Handler_Battery?.Invoke(this, args);
                                    // Values of 100 or more become 100 before the device cards
                                    // show them; 120, for example, is shown as 100.
                                    if (Battery_cur >= 100)
                                    {
                                        Battery_cur = 100;
                                    }
                                    else if (Battery_cur <= 0)
                                    {
                                        Battery_cur = 0;
                                    }
                                    // Dispatcher.Invoke runs this on the UI thread and blocks the
                                    // reader until it finishes. Only cards whose MouseType is
                                    // GM51W_Mouse receive the value.
                                    DataCenter._MainWindow.Dispatcher.Invoke(new System.Action(() =>
                                    {
                                        if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                                        {
                                            foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                            {
                                                if (card.DeviceType == MainWindow.EnumDeviceType.Mouse && card.MouseType == MainWindow.EnumMouseType.GM51W_Mouse)
                                                {
                                                    card.SetBattery(Battery_cur, true);
                                                }
                                            }
                                        }
                                    }));
                                    break;
                                case 152:
                                    // Both polling-rate replies, 152 and 240, write the same
                                    // PollingRate field; only the flag they raise differs.
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    bPollingRate_D_R = true;
                                    break;
                                case 240:
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    bPollingRate_R = true;
                                    break;
                            }
                            break;
                        case 83:
                            // Macro replies: 16 and 17 answer the first and later read packets
                            // that GetMacro asks for, and 0 answers a write packet. GetMacro
                            // copies entry bytes from GetFeatureData after its wait, so a report
                            // arriving before that copy would replace them.
                            if (GetFeatureData[2] == 16 || GetFeatureData[2] == 17)
                            {
                                bMacro_R = true;
                            }
                            else if (GetFeatureData[2] == 0)
                            {
                                bMacro_W = true;
                            }
                            break;
                        // Dongle replies: 32 carries the battery level in byte 15, and 41
                        // acknowledges a 15/41 request.
                        case 15:
                            if (GetFeatureData[2] == 32)
                            {
                                bBattery_R = true;
                                // The top bit of byte 15 is the charging flag and the lower seven
                                // bits are the level. 213 gives IsCharging true and 85, and 60
                                // gives false and 60. No cap at 100 applies on this path.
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
                                Handler_Battery?.Invoke(this, args);
                            }
                            else if (GetFeatureData[2] == 41)
                            {
                                bDongleConnect_W = true;
                            }
                            break;
                        case 255:
                            // An unsolicited 255/170 report makes this thread send the enable
                            // request itself. It uses its own buffer and is not waited for,
                            // because this same loop is what reads the acknowledgement.
                            if (GetFeatureData[2] == 170)
                            {
                                byte[] enable = new byte[65];
                                enable[1] = 65;
                                enable[2] = 128;
                                HID_Basic.WriteDeviceOutput(device, enable, 65ul);
                            }
                            break;
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // SetDongleConnect ends this thread with Thread.Abort, and the abort lands here.
                // The loop does not resume; SetDongleConnect starts a new thread.
                DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Abort");
            }
            catch (System.Exception ex)
            {
                // Any other exception also ends the loop for good. The command bytes logged come
                // from SetFeatureData, the latest request built, not from the report being
                // handled.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\tFunction : ReadInput\n\tCommand : " + SetFeatureData[1].ToString() + "  " + SetFeatureData[2].ToString() + "  " + SetFeatureData[3].ToString() + "\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Polls the flag at most 2000 times with Sleep(1) in between, so a caller waits from the
        /// moment the flag is set up to at least about two seconds. The flag is passed by ref, so
        /// the reader's write to the field is seen here.
        /// </summary>
        private void WaitRead(ref bool b)
        {
            for (int i = 0; !b && i < 2000; i++)
            {
                System.Threading.Thread.Sleep(1);
            }
            // The flag is cleared whether it was set or the wait ran out, and nothing is returned,
            // so callers carry on the same way after a timeout. A reply that comes after the
            // timeout leaves the flag set for the next wait on it.
            b = false;
        }

        /// <summary>
        /// Checks the four ID pairs in the order mouse, mouse _1, dongle, dongle _1, and returns
        /// true at the first one HID_Basic reports as 1. It opens nothing. A match on a _1 pair
        /// does not mean Init can open the unit, since Init tries only the first and third pairs.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_GM51W, PID_GM51W, 0, 0) == 1)
            {
                return true;
            }
            if (HID_Basic.IsDeviceConnect(VID_GM51W_1, PID_GM51W_1, 0, 0) == 1)
            {
                return true;
            }
            if (HID_Basic.IsDeviceConnect(VID_GM51WD, PID_GM51WD, 0, 0) == 1)
            {
                return true;
            }
            if (HID_Basic.IsDeviceConnect(VID_GM51WD_1, PID_GM51WD_1, 0, 0) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the six lists from the fixed arrays in order, so MacroData[0] is MacroData_1 and
        /// MacroData[29] is MacroData_30. The lists hold the same array objects, so a write through
        /// MacroData[i] changes the matching field. Each call appends another 30 entries, and
        /// indices 0 to 29 keep referring to the first set.
        /// </summary>
        public void MacroDataToList()
        {
            MacroData.AddRange(new byte[][]
            {
                MacroData_1, MacroData_2, MacroData_3, MacroData_4, MacroData_5,
                MacroData_6, MacroData_7, MacroData_8, MacroData_9, MacroData_10,
                MacroData_11, MacroData_12, MacroData_13, MacroData_14, MacroData_15,
                MacroData_16, MacroData_17, MacroData_18, MacroData_19, MacroData_20,
                MacroData_21, MacroData_22, MacroData_23, MacroData_24, MacroData_25,
                MacroData_26, MacroData_27, MacroData_28, MacroData_29, MacroData_30
            });
            MacroData_temp1.AddRange(new byte[][]
            {
                MacroData_1_temp1, MacroData_2_temp1, MacroData_3_temp1, MacroData_4_temp1, MacroData_5_temp1,
                MacroData_6_temp1, MacroData_7_temp1, MacroData_8_temp1, MacroData_9_temp1, MacroData_10_temp1,
                MacroData_11_temp1, MacroData_12_temp1, MacroData_13_temp1, MacroData_14_temp1, MacroData_15_temp1,
                MacroData_16_temp1, MacroData_17_temp1, MacroData_18_temp1, MacroData_19_temp1, MacroData_20_temp1,
                MacroData_21_temp1, MacroData_22_temp1, MacroData_23_temp1, MacroData_24_temp1, MacroData_25_temp1,
                MacroData_26_temp1, MacroData_27_temp1, MacroData_28_temp1, MacroData_29_temp1, MacroData_30_temp1
            });
            MacroData_temp2.AddRange(new byte[][]
            {
                MacroData_1_temp2, MacroData_2_temp2, MacroData_3_temp2, MacroData_4_temp2, MacroData_5_temp2,
                MacroData_6_temp2, MacroData_7_temp2, MacroData_8_temp2, MacroData_9_temp2, MacroData_10_temp2,
                MacroData_11_temp2, MacroData_12_temp2, MacroData_13_temp2, MacroData_14_temp2, MacroData_15_temp2,
                MacroData_16_temp2, MacroData_17_temp2, MacroData_18_temp2, MacroData_19_temp2, MacroData_20_temp2,
                MacroData_21_temp2, MacroData_22_temp2, MacroData_23_temp2, MacroData_24_temp2, MacroData_25_temp2,
                MacroData_26_temp2, MacroData_27_temp2, MacroData_28_temp2, MacroData_29_temp2, MacroData_30_temp2
            });
            MacroData_temp3.AddRange(new byte[][]
            {
                MacroData_1_temp3, MacroData_2_temp3, MacroData_3_temp3, MacroData_4_temp3, MacroData_5_temp3,
                MacroData_6_temp3, MacroData_7_temp3, MacroData_8_temp3, MacroData_9_temp3, MacroData_10_temp3,
                MacroData_11_temp3, MacroData_12_temp3, MacroData_13_temp3, MacroData_14_temp3, MacroData_15_temp3,
                MacroData_16_temp3, MacroData_17_temp3, MacroData_18_temp3, MacroData_19_temp3, MacroData_20_temp3,
                MacroData_21_temp3, MacroData_22_temp3, MacroData_23_temp3, MacroData_24_temp3, MacroData_25_temp3,
                MacroData_26_temp3, MacroData_27_temp3, MacroData_28_temp3, MacroData_29_temp3, MacroData_30_temp3
            });
            MacroData_temp4.AddRange(new byte[][]
            {
                MacroData_1_temp4, MacroData_2_temp4, MacroData_3_temp4, MacroData_4_temp4, MacroData_5_temp4,
                MacroData_6_temp4, MacroData_7_temp4, MacroData_8_temp4, MacroData_9_temp4, MacroData_10_temp4,
                MacroData_11_temp4, MacroData_12_temp4, MacroData_13_temp4, MacroData_14_temp4, MacroData_15_temp4,
                MacroData_16_temp4, MacroData_17_temp4, MacroData_18_temp4, MacroData_19_temp4, MacroData_20_temp4,
                MacroData_21_temp4, MacroData_22_temp4, MacroData_23_temp4, MacroData_24_temp4, MacroData_25_temp4,
                MacroData_26_temp4, MacroData_27_temp4, MacroData_28_temp4, MacroData_29_temp4, MacroData_30_temp4
            });
            MacroData_temp5.AddRange(new byte[][]
            {
                MacroData_1_temp5, MacroData_2_temp5, MacroData_3_temp5, MacroData_4_temp5, MacroData_5_temp5,
                MacroData_6_temp5, MacroData_7_temp5, MacroData_8_temp5, MacroData_9_temp5, MacroData_10_temp5,
                MacroData_11_temp5, MacroData_12_temp5, MacroData_13_temp5, MacroData_14_temp5, MacroData_15_temp5,
                MacroData_16_temp5, MacroData_17_temp5, MacroData_18_temp5, MacroData_19_temp5, MacroData_20_temp5,
                MacroData_21_temp5, MacroData_22_temp5, MacroData_23_temp5, MacroData_24_temp5, MacroData_25_temp5,
                MacroData_26_temp5, MacroData_27_temp5, MacroData_28_temp5, MacroData_29_temp5, MacroData_30_temp5
            });
        }

        /// <summary>
        /// Opens the read handle for the current MouseType, fills the profile records and macro
        /// lists on a pool thread, and starts the reader thread once. It returns false only when
        /// device is IntPtr.Zero after the open.
        /// </summary>
        public bool Init()
        {
            // For a MouseType other than the two GM51W types, device is left unchanged, so the
            // check below tests whatever handle it already held.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Mouse)
            {
                device = HID_Basic.openMyDevice_Read(VID_GM51W, PID_GM51W, 1, 0, 1);
            }
            else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
            {
                device = HID_Basic.openMyDevice_Read(VID_GM51WD, PID_GM51WD, 1, 0, 1);
            }
            if (device == System.IntPtr.Zero)
            {
                return false;
            }
            // Init does not wait for this task, so MouseData and MacroData may still be empty when
            // it returns. The reader and every method that indexes MouseData[Profile] rely on the
            // task having finished.
            System.Threading.Tasks.Task.Run(new System.Action(() =>
            {
                // New records replace any from an earlier Init, so values read before are dropped.
                MouseData[0] = new GM51W_Strust();
                MouseData[1] = new GM51W_Strust();
                MouseData[2] = new GM51W_Strust();
                for (int i = 0; i < 3; i++)
                {
                    // The working and _temp DPI tables both start at 7, 15, 31, 63 and 127, the
                    // same values Reset restores. All of them are below 256, so SetDPIValue sends
                    // each with high byte 0.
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
            }));
            // The reader thread is started only once. Later Init calls reuse it, and it reads
            // through device, while writes go out on writeDevice.
            if (Thread_ReadInput == null)
            {
                Thread_ReadInput = new System.Threading.Thread(new System.Threading.ThreadStart(ReadInput));
                Thread_ReadInput.IsBackground = true;
                Thread_ReadInput.Start();
                DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
            }
            return true;
        }

        /// <summary>
        /// Closes writeDevice, then closes device only if its attributes match the first mouse pair
        /// or the first dongle pair. It returns true only in that case and when
        /// HID_Basic.CloseDevice reports 1. device keeps its old value afterwards, and the reader
        /// thread is left running.
        /// </summary>
        public bool CloseDevice()
        {
            // writeDevice is closed even when it is IntPtr.Zero, then set to Zero so the next
            // WriteOnNewHandle does not close it a second time.
            HID_Basic.CloseDevice(writeDevice);
            writeDevice = System.IntPtr.Zero;
            ushort vid = 0;
            ushort pid = 0;
            ushort version = 0;
            if (HID_Basic.GetAttributes(device, ref vid, ref pid, ref version) == 1)
            {
                if ((vid == VID_GM51W && pid == PID_GM51W) || (vid == VID_GM51WD && pid == PID_GM51WD))
                {
                    return HID_Basic.CloseDevice(device) == 1;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends 65/128 and waits until the reader sees the 65/128 reply. Many Get and Set methods
        /// call this first, several of them followed by a 100 ms pause.
        /// </summary>
        public void EnableRemoteControl()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            // A flag left set by the acknowledgement of a request the reader sent itself is
            // cleared, so the wait below is for this request's reply.
            bEn = false;
            SetFeatureData[1] = 65;
            SetFeatureData[2] = 128;
            WriteOutput();
            WaitRead(ref bEn);
        }

        /// <summary>
        /// Sends 65/0, waits on bDis, and then holds the caller for another 100 ms.
        /// </summary>
        public void DisableRemoteControl()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 65;
            SetFeatureData[2] = 0;
            WriteOutput();
            WaitRead(ref bDis);
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// Asks the unit to store its settings with 80/85 and repeats until its own direct read
        /// sees the echo. The reader thread also gets the reply, and it sleeps 100 ms before
        /// raising bSave.
        /// </summary>
        public void Save()
        {
            int retry = 0;
            do
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                // GetFeatureData is cleared on each round so that an 80/85 left over from earlier
                // cannot end the loop.
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 80;
                SetFeatureData[2] = 85;
                WriteOutput();
                System.Threading.Thread.Sleep(10);
                // The reply is read here directly, on the write's own handle, so the reader
                // thread cannot take it first. It repeats until a report echoing 80/85 is read,
                // for up to 100 resends.
                HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
            }
            while ((GetFeatureData[1] != 80 || GetFeatureData[2] != 85) && retry++ < 100);
            // The 100 ms pause runs whether the echo was seen or the retries ran out.
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// Reads four bytes from the dongle with 15/32 and sends them back in a 15/41 request. The
        /// reader thread is aborted for the duration and started again afterwards if it was
        /// running.
        /// </summary>
        public void SetDongleConnect()
        {
            bool restartReader = false;
            // Only a live thread is aborted, and only then is a new one started at the end; if
            // none was running, none runs afterwards.
            if (Thread_ReadInput != null && Thread_ReadInput.IsAlive)
            {
                // Thread.Abort raises ThreadAbortException in ReadInput, which logs it and
                // returns. A thread blocked inside the native read only sees the abort once that
                // call returns.
                Thread_ReadInput.Abort();
                restartReader = true;
            }
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 32;
            WriteOutput();
            // The reply is read directly on the write handle that WriteOutput has just opened.
            HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            int retry = 0;
            // Resends until a reply echoes 15/32, at most 100 more times.
            while (GetFeatureData[1] != 15 || GetFeatureData[2] != 32)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 32;
                WriteOutput();
                HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                retry++;
                if (retry >= 100)
                {
                    break;
                }
            }
            // These bytes come from the last report read, matched or not, so after 100 failed
            // tries whatever that report held at bytes 5 to 8 is sent on.
            byte mac1 = GetFeatureData[5];
            byte mac2 = GetFeatureData[6];
            byte mac3 = GetFeatureData[7];
            byte mac4 = GetFeatureData[8];
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 41;
            SetFeatureData[5] = mac1;
            SetFeatureData[6] = mac2;
            SetFeatureData[7] = mac3;
            SetFeatureData[8] = mac4;
            WriteOutput();
            HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(20);
            // A new Thread object is created because a thread that has run cannot be started
            // again.
            if (restartReader)
            {
                Thread_ReadInput = new System.Threading.Thread(new System.Threading.ThreadStart(ReadInput));
                Thread_ReadInput.IsBackground = true;
                Thread_ReadInput.Start();
                DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
            }
        }

        /// <summary>
        /// Runs the same 15/32 then 15/41 exchange as SetDongleConnect but leaves the reader thread
        /// running. The first request and the final 15/41 are written and read on device; only the
        /// resends in the loop go through WriteOutput and writeDevice.
        /// </summary>
        public void SetDongleConnect_Outside()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 32;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            int retry = 0;
            while (GetFeatureData[1] != 15 || GetFeatureData[2] != 32)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 32;
                WriteOutput();
                HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                retry++;
                if (retry >= 100)
                {
                    break;
                }
            }
            // As in SetDongleConnect, these four bytes come from the last report read, even if
            // none matched.
            byte mac1 = GetFeatureData[5];
            byte mac2 = GetFeatureData[6];
            byte mac3 = GetFeatureData[7];
            byte mac4 = GetFeatureData[8];
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 41;
            SetFeatureData[5] = mac1;
            SetFeatureData[6] = mac2;
            SetFeatureData[7] = mac3;
            SetFeatureData[8] = mac4;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Sends 15/41 with bytes 5 to 8 left at zero and waits for bDongleConnect_W.
        /// SetDongleConnect's 15/41 carries four bytes read from the dongle instead. GetPollingRate
        /// with IsDongle sends this same form first.
        /// </summary>
        public void SetDongleDisConnect()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 41;
            WriteOutput();
            WaitRead(ref bDongleConnect_W);
        }

        /// <summary>
        /// Asks for the version with 18/32, written and read directly on device while the reader
        /// thread keeps running, and returns Version built from the last report read.
        /// </summary>
        public string GetFWVersion(bool IsDongle=false)
        {
            // With IsDongle, the zero-filled 15/41 form is sent first; its reply is read and then
            // ignored.
            if (IsDongle)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 41;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
            }
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 18;
            SetFeatureData[2] = 32;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            int retry = 0;
            // Resends until a reply echoes 18/32. retry is tested before it is incremented, so up
            // to 101 resends follow the first request.
            while (GetFeatureData[1] != 18 || GetFeatureData[2] != 32)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 18;
                SetFeatureData[2] = 32;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                if (retry >= 100)
                {
                    break;
                }
                retry++;
            }
            // Same byte layout as in ReadInput. If no 18/32 reply was seen, the characters come
            // from whatever report was read last.
            Version = string.Concat(new string[]
            {
                System.Convert.ToChar(GetFeatureData[11]).ToString(),
                ".",
                System.Convert.ToChar(GetFeatureData[15]).ToString(),
                System.Convert.ToChar(GetFeatureData[17]).ToString(),
                ".",
                System.Convert.ToChar(GetFeatureData[21]).ToString(),
                System.Convert.ToChar(GetFeatureData[23]).ToString()
            });
            return Version;
        }

        /// <summary>
        /// After enabling remote control and a 100 ms pause, asks the mouse with 82/151, or the
        /// dongle with 15/32 when IsDongle is set. ReadInput stores the level in Battery_cur and
        /// raises Handler_Battery; either reply raises bBattery_R.
        /// </summary>
        public void GetBattery(bool IsDongle=false)
        {
            EnableRemoteControl();
            System.Threading.Thread.Sleep(100);
            System.Array.Clear(SetFeatureData, 0, 65);
            if (!IsDongle)
            {
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 151;
            }
            else
            {
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 32;
            }
            WriteOutput();
            WaitRead(ref bBattery_R);
        }

        /// <summary>
        /// Sends the same battery request as GetBattery but reads the reply itself, with only a 10
        /// ms pause after enabling. The reader thread, reading on device, can also receive the
        /// reply and set Battery_cur its own way.
        /// </summary>
        public void GetBattery_Outside(bool IsDongle=false)
        {
            EnableRemoteControl();
            System.Threading.Thread.Sleep(10);
            System.Array.Clear(SetFeatureData, 0, 65);
            if (!IsDongle)
            {
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 151;
                // The reply is read from writeDevice even when opening failed and it became
                // IntPtr.Zero. Battery_cur is then taken from byte 5, or from byte 15 for the
                // dongle, of whatever was read. No charging flag or clamp is applied on this path.
                WriteOnNewHandle(VID_GM51W, PID_GM51W);
                HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65ul);
                Battery_cur = GetFeatureData[5];
                return;
            }
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 32;
            WriteOnNewHandle(VID_GM51WD, PID_GM51WD);
            HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65ul);
            Battery_cur = GetFeatureData[15];
        }

        /// <summary>
        /// Rebuilds ButtonData for the five buttons of the current profile in two passes. First it
        /// reads all 30 macro slots, so a slot tied to a button fills that button's entry with the
        /// slot number. Then it reads each button still at 255 directly with 82/32.
        /// </summary>
        public void GetButtonData()
        {
            // 255 marks a button as not yet filled; if no slot names it, the second pass asks for
            // it.
            for (int i = 0; i < 5; i++)
            {
                MouseData[Profile].ButtonData[i] = 255;
            }
            // Each slot's reply is handled in ReadInput's case 24. With two seconds allowed per
            // wait, 30 unanswered slots can take about a minute.
            for (byte macroIndex = 0; macroIndex < 30; macroIndex++)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 24;
                SetFeatureData[3] = macroIndex;
                WriteOutput();
                WaitRead(ref bMacroIndex_R);
            }
            for (int button = 0; button < 5; button++)
            {
                if (MouseData[Profile].ButtonData[button] == 255)
                {
                    System.Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 82;
                    SetFeatureData[2] = 32;
                    // The request carries the button's ButtonRealCode, which ReadInput reduces
                    // modulo 176 to find the entry.
                    SetFeatureData[3] = MouseData[Profile].ButtonRealCode[button];
                    WriteOutput();
                    WaitRead(ref bButton_R);
                }
                else
                {
                    // For a button tied to a macro, ButtonData_Temp takes the slot number so the
                    // copy below keeps it.
                    MouseData[Profile].ButtonData_Temp[button] = MouseData[Profile].ButtonData[button];
                }
                // After this line ButtonData and ButtonData_Temp agree for the button. If its read
                // timed out, the button gets whatever ButtonData_Temp held before.
                MouseData[Profile].ButtonData[button] = MouseData[Profile].ButtonData_Temp[button];
            }
        }

        /// <summary>
        /// Maps the button Source to the function code Target with 81/32 and waits for the
        /// acknowledgement.
        /// </summary>
        public void SetButton(byte Source, byte Target)
        {
            // 255 is sent as 0, and ReadInput turns a 0 in a button reply back into 255.
            if (Target == 255)
            {
                Target = 0;
            }
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 32;
            SetFeatureData[3] = Source;
            SetFeatureData[5] = Target;
            // Byte 6 is 1 only for targets 232 to 235, exactly the four DPIFunction values 0xe8 to
            // 0xeb. DPI_INC_Cycle (234) sets it; a MediaFunction code such as 240 does not.
            SetFeatureData[6] = (byte)(Target >= 232 && Target <= 235 ? 1 : 0);
            WriteOutput();
            WaitRead(ref bButton_W);
        }

        /// <summary>
        /// Switches to a profile, then reads the profile back until Profile equals the requested
        /// value, at most ten times.
        /// </summary>
        public void SetProfile(byte profile)
        {
            EnableRemoteControl();
            System.Threading.Thread.Sleep(100);
            int retry = 0;
            System.Array.Clear(SetFeatureData, 0, 65);
            // Byte 2 stays 0 from the Clear; 81/0 is the profile form of command 81 in ReadInput.
            SetFeatureData[1] = 81;
            SetFeatureData[5] = profile;
            WriteOutput();
            WaitRead(ref bProfile_W);
            // Profile is set by the reader from each 82/0 reply. If the unit keeps reporting
            // another value, the loop stops after ten reads of up to two seconds each, and Profile
            // keeps the reported value.
            while (Profile != profile && retry < 10)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 82;
                WriteOutput();
                WaitRead(ref bProfile_R);
                retry++;
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Sends 82/0. The reader copies byte 5 of the reply into Profile, which picks the
        /// MouseData record for every later call.
        /// </summary>
        public void GetProfile()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            WriteOutput();
            WaitRead(ref bProfile_R);
        }

        /// <summary>
        /// Sends 65/1 and then 80/16 with byte 5 set to 1, waiting for each. It then rebuilds all
        /// three profile records locally with default values instead of reading them back.
        /// </summary>
        public void Reset(bool IsDongle=false)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 65;
            SetFeatureData[2] = 1;
            WriteOutput();
            WaitRead(ref bRe);
            System.Threading.Thread.Sleep(100);
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 80;
            SetFeatureData[2] = 16;
            SetFeatureData[5] = 1;
            WriteOutput();
            WaitRead(ref bReset);
            System.Threading.Thread.Sleep(100);
            // Replacing the records drops everything they held, including ButtonRealCode and any
            // other field not set below, which take whatever GM51W_Strust's constructor gives.
            MouseData[0] = new GM51W_Strust();
            MouseData[1] = new GM51W_Strust();
            MouseData[2] = new GM51W_Strust();
            for (int i = 0; i < 3; i++)
            {
                GM51W_Strust data = MouseData[i];
                data.Data_Init = true;
                // Defaults are DPI level 2, the DPI table 7 to 127 as in Init, gear mode 3,
                // polling rate 1, LED sleep mode 1, debouncing 3, and Lift, MotionSync and
                // AngleSnap at 0.
                data.DPILevel = data.DPILevel_temp = data.DPILevel_cur = 2;
                data.DPIData_Int[0] = data.DPIData_Int_temp[0] = 7;
                data.DPIData_Int[1] = data.DPIData_Int_temp[1] = 15;
                data.DPIData_Int[2] = data.DPIData_Int_temp[2] = 31;
                data.DPIData_Int[3] = data.DPIData_Int_temp[3] = 63;
                data.DPIData_Int[4] = data.DPIData_Int_temp[4] = 127;
                data.AngleSnap = data.AngleSnap_temp = 0;
                data.Lift = data.Lift_temp = 0;
                data.MotionSync = data.MotionSync_Temp = 0;
                data.GearMode = data.GearMode_Temp = 3;
                data.PollingRate = data.PollingRate_Temp = 1;
                data.LEDSleepMode = data.LEDSleepMode_Temp = 1;
                data.DebouncingTime = data.DebouncingTime_Temp = 3;
                for (int button = 0; button < 5; button++)
                {
                    // Buttons start at codes 176 to 180, the forms that ReadInput maps to button
                    // indices 0 to 4.
                    data.ButtonData[button] = data.ButtonData_Temp[button] = (byte)(176 + button);
                }
            }
            // For the current profile only, those 176 to 180 codes are then replaced by each
            // button's ButtonRealCode; the other two profiles keep 176 to 180.
            for (int button = 0; button < 5; button++)
            {
                MouseData[Profile].ButtonData[button] = MouseData[Profile].ButtonRealCode[button];
                MouseData[Profile].ButtonData_Temp[button] = MouseData[Profile].ButtonRealCode[button];
            }
        }

        /// <summary>
        /// Sends 17/1 after enabling remote control and a pause, and does not wait; ReadInput has
        /// no case for command 17.
        /// </summary>
        public void Restart()
        {
            EnableRemoteControl();
            System.Threading.Thread.Sleep(100);
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 17;
            SetFeatureData[2] = 1;
            WriteOutput();
        }

        /// <summary>
        /// Unbinds the macro slot recorded for a button by writing 81/24 for that slot with byte 5
        /// set to 255 and byte 6 set to 63.
        /// </summary>
        public void DisableMacro(byte Button)
        {
            // The slot number comes from ButtonData_CurrentMacro, which is filled when a slot
            // reply names the button. Button can be 176 to 180 or 0 to 4, since modulo 176 maps
            // 177 and 1 alike to index 1.
            byte macroIndex = MouseData[Profile].ButtonData_CurrentMacro[Button % 176];
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 24;
            SetFeatureData[3] = macroIndex;
            SetFeatureData[5] = 255;
            SetFeatureData[6] = 63;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }

        /// <summary>
        /// Binds the slot number held in ButtonData for this button to the button code itself, with
        /// byte 6 set to 60. It resends until an 81/24 report is in GetFeatureData.
        /// </summary>
        public void SetMacroIndex(byte Button)
        {
            // ButtonData must hold the slot number before the call; for Button 178 that is
            // ButtonData[2].
            byte macroIndex = MouseData[Profile].ButtonData[Button % 176];
            int retry = 0;
            do
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 24;
                SetFeatureData[3] = macroIndex;
                // Byte 5 takes the full Button value. ReadInput records a button for a slot only
                // when a later slot reply shows it in the 176 to 180 form.
                SetFeatureData[5] = Button;
                SetFeatureData[6] = 60;
                WriteOutput();
                WaitRead(ref bMacroIndex_W);
                // GetFeatureData is the reader's shared buffer, so this test sees the last report
                // the reader stored. retry runs from 0 to 100, so at most 101 sends go out.
                if (GetFeatureData[1] == 81 && GetFeatureData[2] == 24)
                {
                    break;
                }
                retry++;
            }
            while (retry <= 100);
        }

        /// <summary>
        /// Uploads GM51WMacroLength entries from MacroData in packets of up to ten 4-byte entries,
        /// then sends a closing 83/1 request. MacroDataToList must have filled MacroData first.
        /// </summary>
        public void SetMacroData()
        {
            int remaining = GM51WMacroLength;
            int packet = 0;
            do
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 83;
                // Byte 2 is 0 on the first packet and 1 on every later one.
                SetFeatureData[2] = (byte)(packet != 0 ? 1 : 0);
                // Byte 3 counts the entries in this packet. A length of 23 gives counts 10, 10 and
                // 3 over packets 0 to 2, with remaining going 13, 3 and -7. A length of 0 still
                // sends one packet with count 0, because the test comes after the body.
                SetFeatureData[3] = (byte)(remaining >= 10 ? 10 : remaining);
                remaining -= 10;
                // All 40 bytes of the buffer are copied even when the count is below 10. A length
                // of at most 255 needs at most 26 packets, within the 30 buffers.
                for (int i = 5; i < 45; i++)
                {
                    SetFeatureData[i] = MacroData[packet][i - 5];
                }
                packet++;
                WriteOutput();
                WaitRead(ref bMacroIndex_W);
                System.Threading.Thread.Sleep(10);
            }
            while (remaining > 0);
            // The closing request carries count 1 and 252 in byte 6, and gets no wait, only a 10
            // ms pause.
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 83;
            SetFeatureData[2] = 1;
            SetFeatureData[3] = 1;
            SetFeatureData[6] = 252;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Reads the macro stored in a slot into MacroData and sets GM51WMacroLength to the number
        /// of entries found.
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {
            for (int i = 0; i < 30; i++)
            {
                System.Array.Clear(MacroData[i], 0, 40);
            }
            // The 82/24 request for the slot also updates ButtonData for the button the slot
            // names, through ReadInput.
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 24;
            SetFeatureData[3] = MacroIndex;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref bMacroIndex_R);
            int length = 0;
            bool finished = false;
            System.Array.Clear(MacroData[0], 0, 40);
            System.Array.Clear(SetFeatureData, 0, 65);
            // The first packet is requested with byte 2 set to 16 and count 10, later packets with
            // 17. Each reply's bytes 5 to 44 are copied from the reader's GetFeatureData after the
            // wait.
            SetFeatureData[1] = 83;
            SetFeatureData[2] = 16;
            SetFeatureData[3] = 10;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref bMacro_R);
            for (int i = 5; i < 45; i++)
            {
                MacroData[0][i - 5] = GetFeatureData[i];
                // At the start of each 4-byte entry, the entry's second byte must be 60 or 92 for
                // it to count. The first entry that fails ends the read, after its first byte has
                // been copied. If entries 1 to 23 pass and the 24th fails, packets 0 and 1 add 20
                // and packet 2 adds 3, giving a length of 23.
                if ((i - 5) % 4 == 0)
                {
                    if (GetFeatureData[i + 1] != 60 && GetFeatureData[i + 1] != 92)
                    {
                        finished = true;
                        break;
                    }
                    length++;
                }
            }
            // At most 29 further packets are requested, 30 in all. Only a packet whose ten entries
            // all pass leads to another request.
            for (int packet = 1; !finished && packet < 30; packet++)
            {
                System.Array.Clear(MacroData[packet], 0, 40);
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 83;
                SetFeatureData[2] = 17;
                SetFeatureData[3] = 10;
                WriteOutput();
                System.Threading.Thread.Sleep(10);
                WaitRead(ref bMacro_R);
                for (int i = 5; i < 45; i++)
                {
                    MacroData[packet][i - 5] = GetFeatureData[i];
                    if ((i - 5) % 4 == 0)
                    {
                        if (GetFeatureData[i + 1] != 60 && GetFeatureData[i + 1] != 92)
                        {
                            finished = true;
                            break;
                        }
                        length++;
                    }
                }
            }
            GM51WMacroLength = (byte)length;
        }

        /// <summary>
        /// Sends a request given as a hex string, then prints the first 64 bytes of the request and
        /// of GetFeatureData side by side, eight bytes per row.
        /// </summary>
        public void send(string str)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            // Each pair of characters is parsed as one hex byte, so "5118" gives 81 and 24 in
            // bytes 1 and 2. An odd last character is ignored, a bad pair makes Convert.ToByte
            // throw FormatException, and more than 64 pairs run past the 65-byte buffer.
            for (int i = 0; i < str.Length / 2; i++)
            {
                string hex = string.Concat(str[i * 2].ToString(), str[i * 2 + 1].ToString());
                SetFeatureData[i + 1] = System.Convert.ToByte(hex, 16);
            }
            WriteOutput();
            // GetFeatureData is printed right after WriteOutput's 10 ms pause, so it shows the
            // last report stored by then, which need not be this request's reply.
            for (int row = 0; row < 8; row++)
            {
                for (int col = 0; col < 8; col++)
                {
                    byte value = SetFeatureData[row * 8 + col + 1];
                    // Values below 16 print as a space, a 0 and one hex digit, and others print
                    // right-aligned in three columns, so every byte takes three characters: 5
                    // prints " 05" and 81 prints " 51".
                    if (value < 16)
                    {
                        System.Console.Write(string.Format(" 0{0:X}", value));
                    }
                    else
                    {
                        System.Console.Write(string.Format("{0,3:X}", value));
                    }
                }
                System.Console.Write("   |   ");
                for (int col = 0; col < 8; col++)
                {
                    byte value = GetFeatureData[row * 8 + col + 1];
                    if (value < 16)
                    {
                        System.Console.Write(string.Format(" 0{0:X}", value));
                    }
                    else
                    {
                        System.Console.Write(string.Format("{0,3:X}", value));
                    }
                }
                System.Console.WriteLine();
            }
            System.Console.WriteLine();
        }

        /// <summary>
        /// Enables remote control without the 100 ms pause the _New variants use, then reads 82/64.
        /// ReadInput only raises bSensor_R for this reply and stores nothing.
        /// </summary>
        public void GetSensor()
        {
            EnableRemoteControl();
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 64;
            WriteOutput();
            WaitRead(ref bSensor_R);
        }

        /// <summary>
        /// Reads the 148/1 form. ReadInput decodes Lift, MotionSync and AngleSnap from bytes 10 and
        /// 12 into MouseData[Profile].
        /// </summary>
        public void GetSensor_New()
        {
            EnableRemoteControl();
            System.Threading.Thread.Sleep(100);
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 1;
            WriteOutput();
            WaitRead(ref bSensor_R);
        }

        /// <summary>
        /// Writes the current profile's Lift_temp, MotionSync_Temp and AngleSnap_temp, along with
        /// its GearMode, as one 148/1 packet. The acknowledgement raises both bSensor_W and
        /// bGearMode_W.
        /// </summary>
        public void SetSensor_New()
        {
            EnableRemoteControl();
            System.Threading.Thread.Sleep(100);
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 1;
            // 15 and 47 differ only in the high nibble, 0 against 2, which is what ReadInput reads
            // back as Lift.
            if (MouseData[Profile].Lift_temp == 0)
            {
                SetFeatureData[10] = 15;
            }
            else
            {
                SetFeatureData[10] = 47;
            }
            // Bits 0 and 1 of 140 are clear, so adding 1 and 2 below sets exactly the MotionSync
            // and AngleSnap bits.
            SetFeatureData[11] = 137;
            SetFeatureData[12] = 140;
            if (MouseData[Profile].MotionSync_Temp == 1)
            {
                SetFeatureData[12]++;
            }
            if (MouseData[Profile].AngleSnap_temp == 1)
            {
                SetFeatureData[12] += 2;
            }
            // GearMode is shifted four bits and added with byte wrap-around. MotionSync 1,
            // AngleSnap 0 and GearMode 3 give 140 + 1 + 48 = 189. GearMode comes from the field
            // without _Temp.
            SetFeatureData[12] += (byte)(MouseData[Profile].GearMode << 4);
            WriteOutput();
            WaitRead(ref bSensor_W);
        }

        /// <summary>
        /// Writes the current profile's DPILevel_temp in the 0/255 form, with byte 6 set to 5, and
        /// waits for the matching acknowledgement. DPILevel_cur is not updated here.
        /// </summary>
        public void SetDPILevel()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 65;
            SetFeatureData[3] = 0;
            SetFeatureData[4] = 255;
            SetFeatureData[5] = MouseData[Profile].DPILevel_temp;
            SetFeatureData[6] = 5;
            WriteOutput();
            WaitRead(ref bDPILevel_W);
        }

        /// <summary>
        /// Reads the current DPI level itself rather than through the reader. The request goes out
        /// on a new handle and the reply is read there, with one resend through WriteOutput if the
        /// first report does not echo 82/65.
        /// </summary>
        public void GetDPILevel()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 65;
            SetFeatureData[3] = 0;
            SetFeatureData[4] = 255;
            // For a MouseType other than the two GM51W types nothing is sent, and the read below
            // uses whatever writeDevice already holds.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM51W_Mouse:
                    WriteOnNewHandle(VID_GM51W, PID_GM51W);
                    break;
                case MainWindow.EnumMouseType.GM51W_Dongle:
                    WriteOnNewHandle(VID_GM51WD, PID_GM51WD);
                    break;
            }
            HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            if (GetFeatureData[1] != 82 || GetFeatureData[2] != 65)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 65;
                SetFeatureData[3] = 0;
                SetFeatureData[4] = 255;
                WriteOutput();
                HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65ul);
            }
            // DPILevel_cur changes only when the report read matches all four bytes; otherwise it
            // keeps its old value, and nothing signals the miss.
            if (GetFeatureData[1] == 82 && GetFeatureData[2] == 65 && GetFeatureData[3] == 0 && GetFeatureData[4] == 255)
            {
                MouseData[Profile].DPILevel_cur = GetFeatureData[5];
            }
        }

        /// <summary>
        /// Writes the current profile's five DPIData_Int_temp values as one 148/3 packet, each as a
        /// low and high byte pair written twice.
        /// </summary>
        public void SetDPIValue()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 3;
            for (int level = 0; level < 5; level++)
            {
                int value = MouseData[Profile].DPIData_Int_temp[level];
                byte high;
                // The high byte is chosen from thresholds 256 and 512 and never exceeds 2, the
                // range ReadInput accepts.
                if (value >= 512)
                {
                    high = 2;
                }
                else if (value >= 256)
                {
                    high = 1;
                }
                else
                {
                    high = 0;
                }
                // 300 gives high 1 and low 44, and 700 gives 2 and 188. For 768 and above, or
                // below 0, the low part falls outside 0 to 255, and Convert.ToByte throws
                // OverflowException before anything is sent.
                byte low = System.Convert.ToByte(value - high * 256);
                int offset = 5 + level * 4;
                // Level n takes bytes 5+4n to 8+4n, so level 4 uses 21 to 24; ReadInput reads back
                // only the first pair.
                SetFeatureData[offset] = low;
                SetFeatureData[offset + 1] = high;
                SetFeatureData[offset + 2] = low;
                SetFeatureData[offset + 3] = high;
            }
            WriteOutput();
            WaitRead(ref bDPIValue_W);
        }

        /// <summary>
        /// Reads the 148/3 packet. ReadInput rebuilds DPIData_Int for each level from its first
        /// byte pair.
        /// </summary>
        public void GetDPIValue()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 3;
            WriteOutput();
            WaitRead(ref bDPIValue_R);
        }

        /// <summary>
        /// With IsDongle, runs SetDongleDisConnect and then reads 82/152; otherwise reads 82/240.
        /// Either reply writes MouseData[Profile].PollingRate.
        /// </summary>
        public void GetPollingRate(bool IsDongle=false)
        {
            if (IsDongle)
            {
                // This adds the 15/41 exchange, and its wait of up to two seconds, before the rate
                // is requested.
                SetDongleDisConnect();
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 82;
                SetFeatureData[2] = 152;
                WriteOutput();
                WaitRead(ref bPollingRate_D_R);
                return;
            }
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 240;
            WriteOutput();
            WaitRead(ref bPollingRate_R);
        }

        /// <summary>
        /// Writes pollingRate in byte 5, using 81/152 for the dongle or 81/240 for the mouse, and
        /// waits on the flag that acknowledgement raises. Byte 3 stays 0 here, while the
        /// power-saving methods send 81/152 with byte 3 set to 2.
        /// </summary>
        public void SetPollingRate(byte pollingRate, bool IsDongle=false)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[5] = pollingRate;
            if (IsDongle)
            {
                SetFeatureData[2] = 152;
                WriteOutput();
                WaitRead(ref bPollingRate_D_W);
                return;
            }
            SetFeatureData[2] = 240;
            WriteOutput();
            WaitRead(ref bPollingRate_W);
        }

        /// <summary>
        /// Writes 81/144 and waits for its acknowledgement.
        /// </summary>
        public void SetLEDSleepMode(byte SleepMode)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 144;
            // The value sent is MouseData[Profile].LEDSleepMode, so that field must hold the new
            // mode before the call.
            SetFeatureData[5] = MouseData[Profile].LEDSleepMode;
            WriteOutput();
            WaitRead(ref bLEDSleepMode_W);
        }

        /// <summary>
        /// Reads 82/144; ReadInput stores byte 5 in MouseData[Profile].LEDSleepMode.
        /// </summary>
        public void GetLEDSleepMode()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 144;
            WriteOutput();
            WaitRead(ref bLEDSleepMode_R);
        }

        /// <summary>
        /// Sends 82/148 with byte 3 set to 1 and waits on bGearMode_R.
        /// </summary>
        public void GetGearMode()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 1;
            WriteOutput();
            WaitRead(ref bGearMode_R);
        }

        /// <summary>
        /// Reads the 148/4 form; ReadInput stores byte 5 in MouseData[Profile].GearMode and raises
        /// bGearMode_R.
        /// </summary>
        public void GetGearMode_New()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 4;
            WriteOutput();
            WaitRead(ref bGearMode_R);
        }

        /// <summary>
        /// Builds the same 148/1 packet as SetSensor_New, but from the current Lift, MotionSync and
        /// AngleSnap rather than the _temp ones, plus GearMode. Those fields must hold the wanted
        /// values before the call. No pause follows the enable here.
        /// </summary>
        public void SetGearMode(byte Gearmode)
        {
            EnableRemoteControl();
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 1;
            if (MouseData[Profile].Lift == 0)
            {
                SetFeatureData[10] = 15;
            }
            else
            {
                SetFeatureData[10] = 47;
            }
            SetFeatureData[11] = 137;
            SetFeatureData[12] = 140;
            if (MouseData[Profile].MotionSync == 1)
            {
                SetFeatureData[12]++;
            }
            if (MouseData[Profile].AngleSnap == 1)
            {
                SetFeatureData[12] += 2;
            }
            SetFeatureData[12] += (byte)(MouseData[Profile].GearMode << 4);
            WriteOutput();
            WaitRead(ref bGearMode_W);
        }

        /// <summary>
        /// Writes Gearmode on its own in the 148/4 form, after enabling remote control and a 100 ms
        /// pause. The 148/4 acknowledgement raises only bGearMode_W.
        /// </summary>
        public void SetGearMode_New(byte Gearmode)
        {
            EnableRemoteControl();
            System.Threading.Thread.Sleep(100);
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 4;
            SetFeatureData[5] = Gearmode;
            WriteOutput();
            WaitRead(ref bGearMode_W);
        }

        /// <summary>
        /// Writes the value in the 148/5 form, waits for the acknowledgement, then pauses 10 ms.
        /// </summary>
        public void SetDebouncingTime(byte DebouncingTime)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 5;
            SetFeatureData[5] = DebouncingTime;
            WriteOutput();
            WaitRead(ref bDebouncingTime_W);
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Reads 148/5; ReadInput stores byte 5 in MouseData[Profile].DebouncingTime.
        /// </summary>
        public void GetDebouncingTime()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 82;
            SetFeatureData[2] = 148;
            SetFeatureData[3] = 5;
            WriteOutput();
            WaitRead(ref bDebouncingTime_R);
        }

        /// <summary>
        /// Works on a handle opened and closed here, reading each reply directly, and chooses its
        /// path from the string argument rather than from DataCenter. For the mouse it enables
        /// remote control, writes 81/152 with byte 3 = 2 and byte 5 = 1, then disables remote
        /// control. Any other string returns without doing anything.
        /// </summary>
        public void SetPowerSaving_In(string MouseType)
        {
            if (MouseType == "GM51W_Mouse")
            {
                System.IntPtr mouse = HID_Basic.openMyDevice_Read(VID_GM51W, PID_GM51W, 1, 0, 1);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 128;
                HID_Basic.WriteDeviceOutput(mouse, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(mouse, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                // On the mouse path no reply is read for this write, only a 10 ms pause.
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 152;
                SetFeatureData[3] = 2;
                SetFeatureData[5] = 1;
                HID_Basic.WriteDeviceOutput(mouse, SetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 0;
                HID_Basic.WriteDeviceOutput(mouse, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(mouse, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                HID_Basic.CloseDevice(mouse);
                return;
            }
            if (MouseType != "GM51W_Dongle")
            {
                return;
            }
            // The dongle path first sends 15/41 with bytes 5 to 8 empty, enables remote control
            // and writes the power-saving value. It then reads four bytes with 15/32, as
            // SetDongleConnect does.
            System.IntPtr dongle = HID_Basic.openMyDevice_Read(VID_GM51WD, PID_GM51WD, 1, 0, 1);
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 41;
            HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 65;
            SetFeatureData[2] = 128;
            HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 152;
            SetFeatureData[3] = 2;
            SetFeatureData[5] = 1;
            HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            System.Threading.Thread.Sleep(30);
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 32;
            HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
            int retry = 0;
            // Resends up to 100 times until a report echoes 15/32.
            while (GetFeatureData[1] != 15 || GetFeatureData[2] != 32)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 32;
                HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                retry++;
                if (retry >= 100)
                {
                    break;
                }
            }
            // As elsewhere, these bytes come from the last report read, even if none matched.
            MAC_1 = GetFeatureData[5];
            MAC_2 = GetFeatureData[6];
            MAC_3 = GetFeatureData[7];
            MAC_4 = GetFeatureData[8];
            // Only when at least one of the four bytes is nonzero are they sent back in a 15/41
            // request, followed by another enable and another power-saving write with byte 5 = 1.
            if (MAC_1 != 0 || MAC_2 != 0 || MAC_3 != 0 || MAC_4 != 0)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 41;
                SetFeatureData[5] = MAC_1;
                SetFeatureData[6] = MAC_2;
                SetFeatureData[7] = MAC_3;
                SetFeatureData[8] = MAC_4;
                HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 128;
                HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(20);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 152;
                SetFeatureData[3] = 2;
                SetFeatureData[5] = 1;
                HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            }
            System.Threading.Thread.Sleep(30);
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            // Remote control is disabled at the end on both branches, and then the handle is
            // closed.
            SetFeatureData[1] = 65;
            SetFeatureData[2] = 0;
            HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            HID_Basic.CloseDevice(dongle);
        }

        /// <summary>
        /// Mirrors SetPowerSaving_In but writes byte 5 = 0 in the 81/152 requests, and reads a
        /// reply after each of them, including the mouse write.
        /// </summary>
        public void SetPowerSaving_Out(string MouseType)
        {
            if (MouseType == "GM51W_Mouse")
            {
                System.IntPtr mouse = HID_Basic.openMyDevice_Read(VID_GM51W, PID_GM51W, 1, 0, 1);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 128;
                HID_Basic.WriteDeviceOutput(mouse, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(mouse, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 152;
                SetFeatureData[3] = 2;
                SetFeatureData[5] = 0;
                HID_Basic.WriteDeviceOutput(mouse, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(mouse, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 0;
                HID_Basic.WriteDeviceOutput(mouse, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(mouse, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                HID_Basic.CloseDevice(mouse);
                return;
            }
            if (MouseType != "GM51W_Dongle")
            {
                return;
            }
            System.IntPtr dongle = HID_Basic.openMyDevice_Read(VID_GM51WD, PID_GM51WD, 1, 0, 1);
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 41;
            HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 65;
            SetFeatureData[2] = 128;
            HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 81;
            SetFeatureData[2] = 152;
            SetFeatureData[3] = 2;
            SetFeatureData[5] = 0;
            HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 15;
            SetFeatureData[2] = 32;
            HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
            HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
            System.Threading.Thread.Sleep(10);
            int retry = 0;
            while (GetFeatureData[1] != 15 || GetFeatureData[2] != 32)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 32;
                HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                retry++;
                if (retry >= 100)
                {
                    break;
                }
            }
            MAC_1 = GetFeatureData[5];
            MAC_2 = GetFeatureData[6];
            MAC_3 = GetFeatureData[7];
            MAC_4 = GetFeatureData[8];
            // Unlike SetPowerSaving_In, the 65/0 request sits inside this branch, so it is sent
            // only when one of the four bytes is nonzero.
            if (MAC_1 != 0 || MAC_2 != 0 || MAC_3 != 0 || MAC_4 != 0)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 15;
                SetFeatureData[2] = 41;
                SetFeatureData[5] = MAC_1;
                SetFeatureData[6] = MAC_2;
                SetFeatureData[7] = MAC_3;
                SetFeatureData[8] = MAC_4;
                HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 128;
                HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 81;
                SetFeatureData[2] = 152;
                SetFeatureData[3] = 2;
                SetFeatureData[5] = 0;
                HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 65;
                SetFeatureData[2] = 0;
                HID_Basic.WriteDeviceOutput(dongle, SetFeatureData, 65ul);
                HID_Basic.ReadDeviceInput(dongle, GetFeatureData, 65ul);
                System.Threading.Thread.Sleep(10);
            }
            HID_Basic.CloseDevice(dongle);
        }

        /// <summary>
        /// Target codes for SetButton; 0xe8 to 0xeb are 232 to 235, the range for which SetButton
        /// sets byte 6 to 1.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xe8,
            DPI_DEC = 0xe9,
            DPI_INC_Cycle = 0xea,
            DPI_DEC_Cycle = 0xeb
        }

        /// <summary>
        /// Target codes 240 to 246 in order, which SetButton sends with byte 6 left at 0.
        /// </summary>
        public enum MediaFunction : byte
        {
            PLAY_PAUSE = 0xf0,
            STOP = 241,
            PRE_TRACK = 0xf2,
            NEXT_TRACK = 0xf3,
            MUTE = 0xf4,
            VOL_DEC = 0xf5,
            VOL_INC = 0xf6
        }

        public class ButtonDataEventArgs : System.EventArgs
        {
            public byte ButtonNum { get; set; }
        }
    }
}
