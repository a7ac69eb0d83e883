/*
 * Talks to a wireless mouse or its dongle over HID, keeping per-profile settings, button mappings
 * and macros in public fields that the window reads. Command methods fill the shared 65-byte
 * SetFeatureData buffer, send it through WriteOutput and usually block in WaitRead until a flag
 * turns true. ReadInput, a background loop on device, parses each reply on the thread pool. It
 * stores values into MouseData[Profile], Battery_cur and other fields, raises those flags and
 * fires the battery, version and DPI-stage events; ReadInput_DPI does the same on device_DPI. Init
 * must succeed first, since it opens device, builds the macro lists and starts both loops.
 */
using System;

namespace RalleRix
{
    /// <summary>
    /// All state sits in public fields that other code reads and writes directly, and nothing here
    /// takes a lock. The reader threads' pool tasks, callers blocked in WaitRead and the UI thread
    /// therefore all touch the same fields and arrays at the same time.
    /// </summary>
    public class Class_Mouse_PELRAVELProtocol : System.Object
    {
        public class PELRAVELProtocol_ButtonDataEventArgs : System.EventArgs
        {
            public byte ButtonNum { get; set; }
        }

        /// <summary>
        /// Handle for the mouse or dongle, IntPtr.Zero when none is open. WriteOutput,
        /// GetBattery_Outside and GetDPILevel overwrite it with a freshly opened handle on every
        /// send. ReadInput reads it again before each report, so a failed reopen that stores zero
        /// ends the reader loop on its next pass.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Handle read by the ReadInput_DPI loop. This class only reads it, so it must be non-zero
        /// when that loop starts or the loop returns at once.
        /// </summary>
        public IntPtr device_DPI = IntPtr.Zero;

        /// <summary>
        /// Vendor and product IDs for the mouse connection. WriteOutput, Init and the other open
        /// calls use this pair when MainWindow.MouseType is VERSAPRO_WIRELESS_Mouse, while
        /// CloseDevice and IsDeviceConnect accept either pair.
        /// </summary>
        public ushort VID_VERSAPROW = 3504;
        public ushort PID_VERSAPROW = 13850;

        /// <summary>
        /// Pair used when MouseType is VERSAPRO_WIRELESS_Dongle. It shares its vendor ID with the
        /// pair above and differs only in product ID.
        /// </summary>
        public ushort VID_VERSAPROWD = 3504;
        public ushort PID_VERSAPROWD = 8134;

        /// <summary>
        /// Firmware version as four uppercase hex digits built from reply bytes 10 and 11, so bytes
        /// 0x01 and 0x2A give "012A". Both the ReadInput parser and GetFWVersion write it.
        /// </summary>
        public string Version = "";

        public bool IsCurrentDongle = false;

        /// <summary>
        /// Outgoing report buffer shared by every command. Each builder clears all 65 bytes and
        /// fills from index 1 up, leaving index 0 at zero. WriteOutput sends whatever the buffer
        /// holds at that moment, so only one command may be built and sent at a time.
        /// </summary>
        public byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Reply buffer for the methods that read replies themselves, such as SetDongleConnect and
        /// GetFWVersion, and the buffer that send prints. ReadInput and ReadInput_DPI declare a
        /// local array with the same name for each report, so their parsing never writes this field
        /// beyond clearing it once at start.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        public byte[] GetFeedbackData = new byte[65];

        /// <summary>
        /// Background reader threads for device and device_DPI. Init creates them and, when one is
        /// still alive, aborts it before creating a replacement. SetDongleConnect stops and
        /// restarts Thread_ReadInput around its own direct reads.
        /// </summary>
        public System.Threading.Thread Thread_ReadInput;
        public System.Threading.Thread Thread_ReadInput_DPI;

        /// <summary>
        /// Three per-profile settings records indexed by Profile, which the parser derives from a
        /// 1-based reply byte minus one. The parser writes the plain fields, while SetDPILevel,
        /// SetDPIValue and SetSensor_New send the _temp/_Temp fields. Init, Reset and
        /// ReadInput_DPI's reset case replace all three entries.
        /// </summary>
        public GM51W_Strust[] MouseData = new GM51W_Strust[3];

        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();

        public string GM51WMacroKey = "";
        public string DeviceMacroData = "";

        public byte MaxMacroNumber = 150;

        public bool Remotecontrol = false;
        public byte Profile = 0;

        /// <summary>
        /// Last battery level from a battery reply, 255 until the first one arrives. A reply
        /// carrying level 0 does not raise Handler_Battery; the parser resets the window's state
        /// for the dongle mouse instead.
        /// </summary>
        public byte Battery_cur = 255;
        public byte[] MacroDataTemp = new byte[800];
        public string MacroName = "";
        public byte DeviceMacroLength = 0;

        /// <summary>
        /// Macro event buffer. After MacroDataToList it holds 200 four-byte events, filled by the
        /// macro read replies and sent by SetMacroData. GetMacro clears indexes 0 to 199 and the
        /// parser indexes it directly, so both throw ArgumentOutOfRangeException while the list is
        /// shorter than that, for example while Init's background task is still filling it.
        /// </summary>
        public System.Collections.Generic.List<byte[]> MacroData = new System.Collections.Generic.List<byte[]>();
        /// <summary>
        /// MacroDataToList grows the thirteen MacroData_temp lists to 200 empty four-byte events
        /// each, alongside MacroData.
        /// </summary>
        public System.Collections.Generic.List<byte[]> MacroData_temp1 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp2 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp3 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp4 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp5 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp6 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp7 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp8 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp9 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp10 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp11 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp12 = new System.Collections.Generic.List<byte[]>();
        public System.Collections.Generic.List<byte[]> MacroData_temp13 = new System.Collections.Generic.List<byte[]>();

        public byte[] MacroData_1 = new byte[40]; public byte[] MacroData_2 = new byte[40]; public byte[] MacroData_3 = new byte[40]; public byte[] MacroData_4 = new byte[40]; public byte[] MacroData_5 = new byte[40];
        public byte[] MacroData_6 = new byte[40]; public byte[] MacroData_7 = new byte[40]; public byte[] MacroData_8 = new byte[40]; public byte[] MacroData_9 = new byte[40]; public byte[] MacroData_10 = new byte[40];
        public byte[] MacroData_11 = new byte[40]; public byte[] MacroData_12 = new byte[40]; public byte[] MacroData_13 = new byte[40]; public byte[] MacroData_14 = new byte[40]; public byte[] MacroData_15 = new byte[40];
        public byte[] MacroData_16 = new byte[40]; public byte[] MacroData_17 = new byte[40]; public byte[] MacroData_18 = new byte[40]; public byte[] MacroData_19 = new byte[40]; public byte[] MacroData_20 = new byte[40];
        public byte[] MacroData_21 = new byte[40]; public byte[] MacroData_22 = new byte[40]; public byte[] MacroData_23 = new byte[40]; public byte[] MacroData_24 = new byte[40]; public byte[] MacroData_25 = new byte[40];
        public byte[] MacroData_26 = new byte[40]; public byte[] MacroData_27 = new byte[40]; public byte[] MacroData_28 = new byte[40]; public byte[] MacroData_29 = new byte[40]; public byte[] MacroData_30 = new byte[40];

        public byte[] MacroData_1_temp1 = new byte[40]; public byte[] MacroData_2_temp1 = new byte[40]; public byte[] MacroData_3_temp1 = new byte[40]; public byte[] MacroData_4_temp1 = new byte[40]; public byte[] MacroData_5_temp1 = new byte[40];
        public byte[] MacroData_6_temp1 = new byte[40]; public byte[] MacroData_7_temp1 = new byte[40]; public byte[] MacroData_8_temp1 = new byte[40]; public byte[] MacroData_9_temp1 = new byte[40]; public byte[] MacroData_10_temp1 = new byte[40];
        public byte[] MacroData_11_temp1 = new byte[40]; public byte[] MacroData_12_temp1 = new byte[40]; public byte[] MacroData_13_temp1 = new byte[40]; public byte[] MacroData_14_temp1 = new byte[40]; public byte[] MacroData_15_temp1 = new byte[40];
        public byte[] MacroData_16_temp1 = new byte[40]; public byte[] MacroData_17_temp1 = new byte[40]; public byte[] MacroData_18_temp1 = new byte[40]; public byte[] MacroData_19_temp1 = new byte[40]; public byte[] MacroData_20_temp1 = new byte[40];
        public byte[] MacroData_21_temp1 = new byte[40]; public byte[] MacroData_22_temp1 = new byte[40]; public byte[] MacroData_23_temp1 = new byte[40]; public byte[] MacroData_24_temp1 = new byte[40]; public byte[] MacroData_25_temp1 = new byte[40];
        public byte[] MacroData_26_temp1 = new byte[40]; public byte[] MacroData_27_temp1 = new byte[40]; public byte[] MacroData_28_temp1 = new byte[40]; public byte[] MacroData_29_temp1 = new byte[40]; public byte[] MacroData_30_temp1 = new byte[40];

        public byte[] MacroData_1_temp2 = new byte[40]; public byte[] MacroData_2_temp2 = new byte[40]; public byte[] MacroData_3_temp2 = new byte[40]; public byte[] MacroData_4_temp2 = new byte[40]; public byte[] MacroData_5_temp2 = new byte[40];
        public byte[] MacroData_6_temp2 = new byte[40]; public byte[] MacroData_7_temp2 = new byte[40]; public byte[] MacroData_8_temp2 = new byte[40]; public byte[] MacroData_9_temp2 = new byte[40]; public byte[] MacroData_10_temp2 = new byte[40];
        public byte[] MacroData_11_temp2 = new byte[40]; public byte[] MacroData_12_temp2 = new byte[40]; public byte[] MacroData_13_temp2 = new byte[40]; public byte[] MacroData_14_temp2 = new byte[40]; public byte[] MacroData_15_temp2 = new byte[40];
        public byte[] MacroData_16_temp2 = new byte[40]; public byte[] MacroData_17_temp2 = new byte[40]; public byte[] MacroData_18_temp2 = new byte[40]; public byte[] MacroData_19_temp2 = new byte[40]; public byte[] MacroData_20_temp2 = new byte[40];
        public byte[] MacroData_21_temp2 = new byte[40]; public byte[] MacroData_22_temp2 = new byte[40]; public byte[] MacroData_23_temp2 = new byte[40]; public byte[] MacroData_24_temp2 = new byte[40]; public byte[] MacroData_25_temp2 = new byte[40];
        public byte[] MacroData_26_temp2 = new byte[40]; public byte[] MacroData_27_temp2 = new byte[40]; public byte[] MacroData_28_temp2 = new byte[40]; public byte[] MacroData_29_temp2 = new byte[40]; public byte[] MacroData_30_temp2 = new byte[40];

        public byte[] MacroData_1_temp3 = new byte[40]; public byte[] MacroData_2_temp3 = new byte[40]; public byte[] MacroData_3_temp3 = new byte[40]; public byte[] MacroData_4_temp3 = new byte[40]; public byte[] MacroData_5_temp3 = new byte[40];
        public byte[] MacroData_6_temp3 = new byte[40]; public byte[] MacroData_7_temp3 = new byte[40]; public byte[] MacroData_8_temp3 = new byte[40]; public byte[] MacroData_9_temp3 = new byte[40]; public byte[] MacroData_10_temp3 = new byte[40];
        public byte[] MacroData_11_temp3 = new byte[40]; public byte[] MacroData_12_temp3 = new byte[40]; public byte[] MacroData_13_temp3 = new byte[40]; public byte[] MacroData_14_temp3 = new byte[40]; public byte[] MacroData_15_temp3 = new byte[40];
        public byte[] MacroData_16_temp3 = new byte[40]; public byte[] MacroData_17_temp3 = new byte[40]; public byte[] MacroData_18_temp3 = new byte[40]; public byte[] MacroData_19_temp3 = new byte[40]; public byte[] MacroData_20_temp3 = new byte[40];
        public byte[] MacroData_21_temp3 = new byte[40]; public byte[] MacroData_22_temp3 = new byte[40]; public byte[] MacroData_23_temp3 = new byte[40]; public byte[] MacroData_24_temp3 = new byte[40]; public byte[] MacroData_25_temp3 = new byte[40];
        public byte[] MacroData_26_temp3 = new byte[40]; public byte[] MacroData_27_temp3 = new byte[40]; public byte[] MacroData_28_temp3 = new byte[40]; public byte[] MacroData_29_temp3 = new byte[40]; public byte[] MacroData_30_temp3 = new byte[40];

        public byte[] MacroData_1_temp4 = new byte[40]; public byte[] MacroData_2_temp4 = new byte[40]; public byte[] MacroData_3_temp4 = new byte[40]; public byte[] MacroData_4_temp4 = new byte[40]; public byte[] MacroData_5_temp4 = new byte[40];
        public byte[] MacroData_6_temp4 = new byte[40]; public byte[] MacroData_7_temp4 = new byte[40]; public byte[] MacroData_8_temp4 = new byte[40]; public byte[] MacroData_9_temp4 = new byte[40]; public byte[] MacroData_10_temp4 = new byte[40];
        public byte[] MacroData_11_temp4 = new byte[40]; public byte[] MacroData_12_temp4 = new byte[40]; public byte[] MacroData_13_temp4 = new byte[40]; public byte[] MacroData_14_temp4 = new byte[40]; public byte[] MacroData_15_temp4 = new byte[40];
        public byte[] MacroData_16_temp4 = new byte[40]; public byte[] MacroData_17_temp4 = new byte[40]; public byte[] MacroData_18_temp4 = new byte[40]; public byte[] MacroData_19_temp4 = new byte[40]; public byte[] MacroData_20_temp4 = new byte[40];
        public byte[] MacroData_21_temp4 = new byte[40]; public byte[] MacroData_22_temp4 = new byte[40]; public byte[] MacroData_23_temp4 = new byte[40]; public byte[] MacroData_24_temp4 = new byte[40]; public byte[] MacroData_25_temp4 = new byte[40];
        public byte[] MacroData_26_temp4 = new byte[40]; public byte[] MacroData_27_temp4 = new byte[40]; public byte[] MacroData_28_temp4 = new byte[40]; public byte[] MacroData_29_temp4 = new byte[40]; public byte[] MacroData_30_temp4 = new byte[40];

        public byte[] MacroData_1_temp5 = new byte[40]; public byte[] MacroData_2_temp5 = new byte[40]; public byte[] MacroData_3_temp5 = new byte[40]; public byte[] MacroData_4_temp5 = new byte[40]; public byte[] MacroData_5_temp5 = new byte[40];
        public byte[] MacroData_6_temp5 = new byte[40]; public byte[] MacroData_7_temp5 = new byte[40]; public byte[] MacroData_8_temp5 = new byte[40]; public byte[] MacroData_9_temp5 = new byte[40]; public byte[] MacroData_10_temp5 = new byte[40];
        public byte[] MacroData_11_temp5 = new byte[40]; public byte[] MacroData_12_temp5 = new byte[40]; public byte[] MacroData_13_temp5 = new byte[40]; public byte[] MacroData_14_temp5 = new byte[40]; public byte[] MacroData_15_temp5 = new byte[40];
        public byte[] MacroData_16_temp5 = new byte[40]; public byte[] MacroData_17_temp5 = new byte[40]; public byte[] MacroData_18_temp5 = new byte[40]; public byte[] MacroData_19_temp5 = new byte[40]; public byte[] MacroData_20_temp5 = new byte[40];
        public byte[] MacroData_21_temp5 = new byte[40]; public byte[] MacroData_22_temp5 = new byte[40]; public byte[] MacroData_23_temp5 = new byte[40]; public byte[] MacroData_24_temp5 = new byte[40]; public byte[] MacroData_25_temp5 = new byte[40];
        public byte[] MacroData_26_temp5 = new byte[40]; public byte[] MacroData_27_temp5 = new byte[40]; public byte[] MacroData_28_temp5 = new byte[40]; public byte[] MacroData_29_temp5 = new byte[40]; public byte[] MacroData_30_temp5 = new byte[40];

        private byte MAC_1 = 0x00;
        private byte MAC_2;
        private byte MAC_3 = 0x00;
        private byte MAC_4 = 0x00;

        /// <summary>
        /// Raised from a thread-pool task inside a reader loop when a battery reply with a non-zero
        /// level arrives, so handlers that touch WPF controls must marshal to the UI thread
        /// themselves. When nobody subscribes, ReadInput updates the device cards directly instead,
        /// and ReadInput_DPI does not.
        /// </summary>
        public event System.EventHandler Handler_Battery;

        /// <summary>
        /// Raised from a ReadInput pool task after Version has been set from a version reply. The
        /// sender is this instance and the args are EventArgs.Empty.
        /// </summary>
        public event System.EventHandler Handler_FWVersion;

        /// <summary>
        /// Raised from a pool task in either reader loop after a DPI-level read reply has set
        /// MouseData[Profile].DPILevel_cur.
        /// </summary>
        public event System.EventHandler Handler_DPIStage;

        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;

        /// <summary>
        /// Byte codes 240 to 246 for media actions, declared as a byte enum so a value fits
        /// directly into one report byte.
        /// </summary>
        public enum MediaFunction : byte
        {
            PLAY_PAUSE = 240,
            STOP = 241,
            PRE_TRACK = 242,
            NEXT_TRACK = 243,
            MUTE = 244,
            VOL_DEC = 245,
            VOL_INC = 246,
        }

        /// <summary>
        /// Byte codes 232 to 235 for DPI step actions, a byte enum like MediaFunction.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 232,
            DPI_DEC = 233,
            DPI_INC_Cycle = 234,
            DPI_DEC_Cycle = 235,
        }

        /// <summary>
        /// Sends SetFeatureData to whichever connection MainWindow.MouseType selects, reopening the
        /// handle each time and storing it in device. If MouseType is neither VERSAPRO case,
        /// nothing is sent and device keeps its old value. If the open fails, nothing is sent and
        /// device becomes zero. It never waits for a reply; callers that need one follow it with
        /// WaitRead.
        /// </summary>
        private void WriteOutput()
        {
            // A buffer whose bytes 1 and 2 are both zero is treated as empty and not sent. Every
            // command builder in this class sets byte 1, so this only skips a cleared or untouched
            // buffer, or a send string that starts with zeros.
            if (SetFeatureData[1] == 0x00 && SetFeatureData[2] == 0x00)
            {
                return;
            }

            // The target is chosen at send time from the window's current MouseType, not from the
            // type this object was opened with, so changing MouseType redirects every later
            // command.
            MainWindow.EnumMouseType _EnumMouseType = DataCenter._MainWindow.MouseType;

            switch (_EnumMouseType)
            {
                case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                    {
                        if ((device = HID_Basic.openMyDevice_Read(VID_VERSAPROW, PID_VERSAPROW, 1, 0, 1)) != IntPtr.Zero)
                        {
                            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        }
                        break;
                    }
                case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                    {
                        if ((device = HID_Basic.openMyDevice_Read(VID_VERSAPROWD, PID_VERSAPROWD, 1, 0, 1)) != IntPtr.Zero)
                        {
                            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        }

                        break;
                    }
            }

            // The fixed 10 ms pause after every send spaces out back-to-back commands, such as the
            // packet loop in SetMacroData, which does not wait for replies.
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Reply flags. ReadInput's pool tasks set one to true when the matching reply arrives, and
        /// WaitRead polls it and sets it back to false. For most commands an _R flag follows a
        /// reply whose byte 3 is 0x01, a read, and a _W flag follows any other direction byte;
        /// requests built here use 0x02 for a write.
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
        public bool bAnglesnap_R = false;
        public bool bAnglesnap_W = false;
        public bool bLift_R = false;
        public bool bLift_W = false;
        public bool bMotionsync_R = false;
        public bool bMotionsync_W = false;
        public bool bPollingRate_R = false;
        public bool bPollingRate_W = false;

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
        public bool bDonngleConnect_R = false;

        public bool bDonngleConnect_W = false;

        public bool bDebouncingTime_R = false;
        public bool bDebouncingTime_W = false;

        public bool bDPIValue_W = false;
        public bool bDPIValue_R = false;
        public bool bDPILevel_W = false;
        public bool bDPILevel_R = false;

        /// <summary>
        /// Charging state from battery replies. State byte 0x01 sets it, 0x00 or 0x02 clears it,
        /// and any other value leaves it as it was.
        /// </summary>
        public bool IsCharging = false;

        /// <summary>
        /// Reader loop run on Thread_ReadInput. Each pass reads one 65-byte report from device into
        /// a new local array, hands that array to a thread-pool task for parsing and sleeps 10 ms.
        /// The parser acts only on reports whose bytes 1 and 2 are 0x0D and 0xB0. Byte 6 picks the
        /// group (0x00 settings, 0x02 macros), byte 7 the command and byte 3 the direction, and the
        /// payload starts at byte 9, mirroring the request layout. The loop ends when device is
        /// zero or the thread is aborted.
        /// </summary>
        public void ReadInput()
        {
            try
            {
                // Clears the GetFeatureData field once; the loop below parses into local arrays
                // and never writes this field.
                System.Array.Clear(this.GetFeatureData, 0, 65);
                EventArgs _EventArgs = EventArgs.Empty;

                while (true)
                {
                    // Re-read on every pass, so a zero handle ends the thread normally, without
                    // going through the abort path.
                    if (device == IntPtr.Zero)
                    {
                        break;
                    }

                    // A fresh array per report is needed because the task below runs later.
                    // Reusing one buffer would let the next read overwrite bytes that a task is
                    // still parsing.
                    byte[] GetFeatureData = new byte[65];

                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    // Parsing runs on the thread pool, so replies can be handled out of order and
                    // in parallel. An exception thrown inside this lambda, such as from
                    // Convert.ToByte or an array index, is not caught by this method's try, and
                    // the loop simply carries on.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        if (GetFeatureData[1] == 0x0D && GetFeatureData[2] == 0xB0)
                        {
                            if (GetFeatureData[6] == 0x00)
                            {
                                switch (GetFeatureData[7])
                                {
                                    // Version reply: bytes 10 and 11 become the four-digit hex
                                    // string before bVer is set and Handler_FWVersion fires, so
                                    // handlers can already read Version.
                                    case 1:
                                        {
                                            if (GetFeatureData[6] == 0x00)
                                            {
                                                Version = GetFeatureData[10].ToString("X2") + GetFeatureData[11].ToString("X2");
                                                bVer = true;
                                                Handler_FWVersion?.Invoke(this, _EventArgs);
                                            }
                                            break;
                                        }
                                    // Acknowledgement of Save; only bSave is raised and no value
                                    // is stored.
                                    case 2:
                                        {
                                            bSave = true;
                                            break;
                                        }
                                    // Acknowledgement of the reset command. Unlike ReadInput_DPI's
                                    // reset case, this path leaves MouseData untouched, and Reset
                                    // rebuilds the local defaults itself.
                                    case 3:
                                        {
                                            bReset = true;
                                            break;
                                        }
                                    case 4:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                // The device counts profiles from 1, so a payload
                                                // value of 3 gives Profile 2. A value of 0 makes
                                                // Convert.ToByte throw on -1 inside the task. A
                                                // value above 3 gives a Profile that later
                                                // MouseData[Profile] lookups cannot index.
                                                Profile = System.Convert.ToByte(GetFeatureData[9] - 1);
                                                bProfile_R = true;
                                            }
                                            else
                                            {
                                                bProfile_W = true;
                                            }

                                            break;
                                        }
                                    // Battery reply: byte 9 is the level and byte 10 the charging
                                    // state. The level is stored and bBattery_R raised before any
                                    // UI work, so a waiting GetBattery can return while the UI
                                    // update below is still running.
                                    case 5:
                                        {
                                            Battery_cur = GetFeatureData[9];

                                            if (GetFeatureData[10] == 0x01)
                                            {
                                                IsCharging = true;
                                            }
                                            else if (GetFeatureData[10] == 0x02 || GetFeatureData[10] == 0x00)
                                            {
                                                IsCharging = false;
                                            }

                                            bBattery_R = true;

                                            // Any non-zero level, including values above 100, is
                                            // reported as it is. A level of 0 takes the else
                                            // branch below instead.
                                            if (Battery_cur > 0)
                                            {
                                                // With a subscriber, the event is the only
                                                // notification. The direct card update below runs
                                                // only when nobody subscribes.
                                                if (Handler_Battery != null)
                                                {
                                                    Handler_Battery?.Invoke(this, _EventArgs);
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        // Dispatcher.Invoke is needed because the cards are
                                                        // WPF controls, and it blocks this pool thread until
                                                        // the UI thread has run the lambda. Battery values
                                                        // are taken from
                                                        // DataCenter._MainWindow.Device_Mouse_VERSAPROW, not
                                                        // from this instance.
                                                        DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                        {
                                                            MainWindow.EnumMouseType _EnumMouseType = DataCenter._MainWindow.MouseType;
                                                            switch (_EnumMouseType)
                                                            {
                                                                case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                                                                    {
                                                                        if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                                                                        {
                                                                            foreach (UC_DeviceCard _UC_DeviceCard in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                                                            {
                                                                                if (_UC_DeviceCard.DeviceType == MainWindow.EnumDeviceType.Mouse && _UC_DeviceCard.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse)
                                                                                {
                                                                                    // The mouse connection always passes true as the
                                                                                    // second SetBattery argument, while the dongle case
                                                                                    // below passes IsCharging.
                                                                                    _UC_DeviceCard.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur, true);
                                                                                }
                                                                            }
                                                                        }
                                                                        break;
                                                                    }
                                                                case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                                                                    {
                                                                        if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                                                                        {
                                                                            foreach (UC_DeviceCard _UC_DeviceCard in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                                                            {
                                                                                if (_UC_DeviceCard.DeviceType == MainWindow.EnumDeviceType.Mouse && _UC_DeviceCard.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                                                                                {
                                                                                    _UC_DeviceCard.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur, DataCenter._MainWindow.Device_Mouse_VERSAPROW.IsCharging);
                                                                                }
                                                                            }
                                                                        }
                                                                        break;
                                                                    }
                                                            }
                                                        });
                                                    }
                                                    catch (Exception _Exception)
                                                    {
                                                        DataCenter._MainWindow.ErrorLogMessagePrint("\tDevice : " + DataCenter._MainWindow.MouseType.ToString() + "\n\tFunction : DataIn_Battery\n\tInnerException : " + _Exception.InnerException + "\n\tSource : " + _Exception.Source + "\n\tMessage : " + _Exception.Message + "\n");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Level 0: if the window is showing this dongle
                                                // mouse, the main canvas is cleared, the pop-up grid
                                                // hidden and both DeviceType and MouseType set to
                                                // Error. WriteOutput then matches neither of its
                                                // cases and sends nothing more. The log line is
                                                // written whichever view is shown.
                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                                                    {
                                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                        DataCenter._MainWindow.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;

                                                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                        DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
                                                    }

                                                    DataCenter._MainWindow.ProgramLogMessagePrint("GM51W - F22");
                                                });
                                            }

                                            break;
                                        }
                                    // DPI level reply: 1-based on the wire and stored 0-based, so
                                    // a payload of 3 sets DPILevel_cur to 2. A write reply only
                                    // raises bDPILevel_W.
                                    case 6:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                MouseData[Profile].DPILevel_cur = System.Convert.ToByte(GetFeatureData[9] - 1);
                                                bDPILevel_R = true;

                                                Handler_DPIStage?.Invoke(this, _EventArgs);
                                            }

                                            else
                                            {
                                                bDPILevel_W = true;
                                            }

                                            break;
                                        }
                                    case 7:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                // DPI value reply: byte 9 is the 1-based level, byte
                                                // 10 a high part of 0, 1 or 2 and byte 11 the low
                                                // byte, so the value is low + 256 × high. Bytes 0x01
                                                // and 0x2C give 44 + 256 = 300 for the entry at
                                                // index level − 1. A high part above 2 leaves the
                                                // entry unchanged but still raises bDPIValue_R.
                                                // SetDPIValue encodes values the same way.
                                                if (GetFeatureData[10] == 0x00)
                                                {
                                                    MouseData[Profile].DPIData_Int[GetFeatureData[9] - 1] = GetFeatureData[11];
                                                }
                                                else if (GetFeatureData[10] == 0x01)
                                                {
                                                    MouseData[Profile].DPIData_Int[GetFeatureData[9] - 1] = GetFeatureData[11] + 256;
                                                }
                                                else if (GetFeatureData[10] == 0x02)
                                                {
                                                    MouseData[Profile].DPIData_Int[GetFeatureData[9] - 1] = GetFeatureData[11] + 512;
                                                }
                                                bDPIValue_R = true;
                                            }
                                            else
                                            {
                                                bDPIValue_W = true;
                                            }

                                            break;
                                        }
                                    case 8:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                // Byte 9 is a button code. Taking it modulo 176 maps
                                                // codes 0xB0 to 0xBC (176 to 188) onto indexes 0 to
                                                // 12, so 0xB3 becomes 3; codes below 176 pass
                                                // through unchanged.
                                                int num = GetFeatureData[9] % 176;
                                                // A button that already has a macro recorded in
                                                // ButtonData_CurrentMacro keeps it, and only buttons
                                                // still marked 255 take the mapping reply.
                                                // GetPELRAVELProtocol_ButtonData relies on this by
                                                // querying macros before it queries button mappings.
                                                if (MouseData[Profile].ButtonData_CurrentMacro[num] == 255)
                                                {
                                                    // Byte 10 is the mapping. A 0 restores the button's
                                                    // entry from PELRAVELProtocol_ButtonRealCode, and
                                                    // any other value, 255 included, is stored as it is
                                                    // in both ButtonData and ButtonData_Temp.
                                                    byte b = GetFeatureData[10];
                                                    if (b != 0)
                                                    {
                                                        if (b != 255)
                                                        {
                                                            MouseData[Profile].PELRAVELProtocol_ButtonData[num] = (MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[num] = GetFeatureData[10]);
                                                        }
                                                        else
                                                        {
                                                            MouseData[Profile].PELRAVELProtocol_ButtonData[num] = (MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[num] = byte.MaxValue);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        MouseData[Profile].PELRAVELProtocol_ButtonData[num] = (MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[num] = MouseData[Profile].PELRAVELProtocol_ButtonRealCode[num]);
                                                    }
                                                }

                                                bButton_R = true;
                                            }
                                            else
                                            {
                                                bButton_W = true;
                                            }

                                            break;
                                        }
                                    // Cases 9 to 14 share one pattern. A read reply copies payload
                                    // byte 9 unchanged into the current profile's field, and any
                                    // other reply only raises the write flag. The stored values
                                    // are device codes, such as PollingRate 3 after a reset.
                                    case 9:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                MouseData[Profile].PollingRate = GetFeatureData[9];
                                                bPollingRate_R = true;
                                            }
                                            else
                                            {
                                                bPollingRate_W = true;
                                            }

                                            break;
                                        }
                                    case 10:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                MouseData[Profile].AngleSnap = GetFeatureData[9];
                                                bAnglesnap_R = true;
                                            }
                                            else
                                            {
                                                bAnglesnap_W = true;
                                            }

                                            break;
                                        }
                                    case 11:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                MouseData[Profile].Lift = GetFeatureData[9];
                                                bLift_R = true;
                                            }
                                            else
                                            {
                                                bLift_W = true;
                                            }

                                            break;
                                        }
                                    case 12:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                MouseData[Profile].MotionSync = GetFeatureData[9];
                                                bMotionsync_R = true;
                                            }
                                            else
                                            {
                                                bMotionsync_W = true;
                                            }

                                            break;
                                        }
                                    case 13:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                MouseData[Profile].LEDSleepMode = GetFeatureData[9];
                                                bLEDSleepMode_R = true;
                                            }
                                            else
                                            {
                                                bLEDSleepMode_W = true;
                                            }

                                            break;
                                        }
                                    case 14:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                MouseData[Profile].GearMode = GetFeatureData[9];
                                                bGearMode_R = true;
                                            }
                                            else
                                            {
                                                bGearMode_W = true;
                                            }

                                            break;
                                        }
                                    // Dongle link status: only payload 0x01 counts as connected,
                                    // and every other value, 0xFF included, sets IsDonngleConnect
                                    // to false.
                                    case 15:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                IsDonngleConnect = GetFeatureData[9] == 0x01;
                                                bDonngleConnect_R = true;
                                            }
                                            else
                                            {
                                                bDonngleConnect_W = true;
                                            }

                                            break;
                                        }
                                }
                            }

                            // 0x02 : Macro
                            else if (GetFeatureData[6] == 0x02)
                            {
                                // These replies answer GetMacro and
                                // GetPELRAVELProtocol_ButtonData, and they need MacroData to hold
                                // its 200 entries.
                                switch (GetFeatureData[7])
                                {
                                    case 1:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                // Byte 11 is the 1-based packet number and each
                                                // packet carries up to 13 events, so packet 2 starts
                                                // writing at MacroData[13].
                                                int MacroNum = (GetFeatureData[11] - 1) * 13;
                                                // Events are 4 bytes each from byte 12, and byte 8
                                                // is the payload length counted from byte 9, so the
                                                // last payload byte sits at 8 + length. With length
                                                // 56 (0x38), i runs 12, 16, … 60, which is 13
                                                // events. The loop also stops at the first event
                                                // whose first byte is 0, so an event starting with 0
                                                // ends the macro on read-back.
                                                for (int i = 12; i < GetFeatureData[8] + 8; i += 4)
                                                {
                                                    if (GetFeatureData[i] != 0)
                                                    {
                                                        MacroData[MacroNum][0] = GetFeatureData[i];
                                                        MacroData[MacroNum][1] = GetFeatureData[i + 1];
                                                        MacroData[MacroNum][2] = GetFeatureData[i + 2];
                                                        MacroData[MacroNum][3] = GetFeatureData[i + 3];
                                                        MacroNum++;
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                }

                                                // Byte 64 is 254 on a macro's last packet, as
                                                // SetMacroData writes it. DeviceMacroLength then
                                                // takes the index reached, which is the total when
                                                // earlier packets were full: 20 events give packet 2
                                                // starting at 13 plus 7, so 20. Earlier packets
                                                // carry 0x01 there and raise no flag, so GetMacro
                                                // waits for the last one.
                                                if (GetFeatureData[64] == 254)
                                                {
                                                    DeviceMacroLength = (byte)MacroNum;
                                                    bMacro_R = true;
                                                }

                                                // A 0 in byte 64 also ends the wait but leaves
                                                // DeviceMacroLength unchanged.
                                                if (GetFeatureData[64] == 0)
                                                {
                                                    bMacro_R = true;
                                                }
                                            }
                                            else if (GetFeatureData[3] == 0x02)
                                            {
                                                bMacro_W = true;
                                            }

                                            break;
                                        }

                                    // Macro-binding reply for one macro index in byte 9, which
                                    // GetPELRAVELProtocol_ButtonData requests for indexes 1 to 30.
                                    // Byte 10 is the bound button code, and only codes 176 to 187
                                    // are handled. An index of 0 is ignored, but bMacroIndex_R is
                                    // raised for every read reply so the querying loop moves on.
                                    case 2:
                                        {
                                            if (GetFeatureData[3] == 0x01)
                                            {
                                                if (GetFeatureData[10] < 188 && GetFeatureData[10] >= 176)
                                                {
                                                    byte b_temp = GetFeatureData[10];
                                                    byte MacroIndex = GetFeatureData[9];
                                                    int num3 = b_temp % 176;
                                                    if (MacroIndex != 0)
                                                    {
                                                        // @is means the button has no mapping yet
                                                        // (ButtonData 255); b_temp2 means a macro index is
                                                        // already recorded for it.
                                                        bool @is = MouseData[Profile].PELRAVELProtocol_ButtonData[num3] == 255;
                                                        bool b_temp2 = !(MouseData[Profile].ButtonData_CurrentMacro[num3] == 255);
                                                        // Neither array holds anything for this button, as
                                                        // GetPELRAVELProtocol_ButtonData arranges before its
                                                        // queries. Macroindex_Temp reads that same slot,
                                                        // which is 255 here, so CurrentMacro takes
                                                        // MacroIndex.
                                                        if (@is && !b_temp2)
                                                        {
                                                            byte Macroindex_Temp = MouseData[Profile].PELRAVELProtocol_ButtonData[num3];
                                                            if (Macroindex_Temp == 255)
                                                            {
                                                                MouseData[Profile].ButtonData_CurrentMacro[num3] = MacroIndex;
                                                            }
                                                            else if (Macroindex_Temp >= 1 && Macroindex_Temp <= 30)
                                                            {
                                                                if (Macroindex_Temp == MacroIndex)
                                                                {
                                                                    MouseData[Profile].ButtonData_CurrentMacro[num3] = MacroIndex;
                                                                }
                                                            }
                                                            else if ((Macroindex_Temp >= 176 && Macroindex_Temp <= 188) && MacroIndex != 0)
                                                            {
                                                                MouseData[Profile].ButtonData_CurrentMacro[num3] = MacroIndex;
                                                            }
                                                        }
                                                        else if (b_temp2)
                                                        {
                                                            // With a macro already recorded and the mapping
                                                            // still 255, a later index replaces the recorded
                                                            // one, so with indexes queried in ascending order
                                                            // the highest-numbered macro bound to a button wins.
                                                            // Otherwise both the mapping and CurrentMacro take
                                                            // the new index. A button with a mapping but no
                                                            // recorded macro is left as it is.
                                                            if (MouseData[Profile].PELRAVELProtocol_ButtonData[num3] == 255)
                                                            {
                                                                if (MouseData[Profile].ButtonData_CurrentMacro[num3] != MacroIndex)
                                                                {
                                                                    MouseData[Profile].ButtonData_CurrentMacro[num3] = MacroIndex;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                byte[] array = MouseData[Profile].PELRAVELProtocol_ButtonData;
                                                                int num4 = num3;
                                                                MouseData[Profile].ButtonData_CurrentMacro[num3] = (array[num4] = MacroIndex);
                                                            }
                                                        }
                                                    }
                                                }
                                                bMacroIndex_R = true;
                                            }
                                            else if (GetFeatureData[3] == 0x02)
                                            {
                                                bMacroIndex_W = true;
                                            }

                                            break;
                                        }
                                }
                            }
                        }
                    });

                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Reached when Init or SetDongleConnect aborts this thread. After the log call the
                // runtime re-raises the abort, so the thread still ends.
                DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Abort");
            }
            catch (Exception ex)
            {
                // Other exceptions end the reader for good. The log shows bytes 1 to 3 of the last
                // outgoing request, which may belong to a different command than the report that
                // failed. Exceptions inside the parse tasks never reach here.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\tFunction : ReadInput\n\tCommand : " + SetFeatureData[1].ToString() + "  " + SetFeatureData[2].ToString() + "  " + SetFeatureData[3].ToString() + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Second reader loop with the same structure as ReadInput, but reading device_DPI, where
        /// every field sits one byte earlier. The header is at bytes 0 and 1, the direction at byte
        /// 2, the group at 5, the command at 6 and the payload from byte 8. It handles only reset,
        /// battery and DPI-level reports.
        /// </summary>
        public void ReadInput_DPI()
        {
            try
            {
                System.Array.Clear(this.GetFeatureData, 0, 65);
                EventArgs _EventArgs = EventArgs.Empty;

                while (true)
                {
                    if (device_DPI == IntPtr.Zero)
                    {
                        break;
                    }

                    // Fresh array per report, for the same reason as in ReadInput.
                    byte[] GetFeatureData = new byte[65];

                    HID_Basic.ReadDeviceInput(device_DPI, GetFeatureData, 65);

                    System.Threading.Tasks.Task.Run(() =>
                    {
                        if (GetFeatureData[0] == 0x0D && GetFeatureData[1] == 0xB0)
                        {
                            if (GetFeatureData[5] == 0x00)
                            {
                                switch (GetFeatureData[6])
                                {
                                    // Reset report: rebuilds all three profiles with the same
                                    // defaults Reset writes, then lets the current profile take
                                    // its real button codes. It asks DataCenter._VERSAPRO to
                                    // redraw when the window shows this mouse. Keep the values
                                    // here and in Reset in step.
                                    case 0x03:
                                        {
                                            try
                                            {
                                                MouseData[0] = new GM51W_Strust
                                                {
                                                    Data_Init = true,
                                                    DPILevel_cur = Convert.ToByte(2),
                                                    DPILevel = Convert.ToByte(2),
                                                    DPILevel_temp = Convert.ToByte(2),
                                                };

                                                MouseData[1] = new GM51W_Strust
                                                {
                                                    Data_Init = true,
                                                    DPILevel_cur = Convert.ToByte(2),
                                                    DPILevel = Convert.ToByte(2),
                                                    DPILevel_temp = Convert.ToByte(2)
                                                };

                                                MouseData[2] = new GM51W_Strust
                                                {
                                                    Data_Init = true,
                                                    DPILevel_cur = Convert.ToByte(2),
                                                    DPILevel = Convert.ToByte(2),
                                                    DPILevel_temp = Convert.ToByte(2)
                                                };

                                                for (int DeviceIndex = 0; DeviceIndex < 3; DeviceIndex++)
                                                {
                                                    MouseData[DeviceIndex].Data_Init = true;

                                                    MouseData[DeviceIndex].DPILevel_cur = Convert.ToByte(2);
                                                    MouseData[DeviceIndex].DPILevel = MouseData[DeviceIndex].DPILevel_temp = Convert.ToByte(2);
                                                    MouseData[DeviceIndex].DPIData_Int[0] = MouseData[DeviceIndex].DPIData_Int_temp[0] = 4;
                                                    MouseData[DeviceIndex].DPIData_Int[1] = MouseData[DeviceIndex].DPIData_Int_temp[1] = 8;
                                                    MouseData[DeviceIndex].DPIData_Int[2] = MouseData[DeviceIndex].DPIData_Int_temp[2] = 16;
                                                    MouseData[DeviceIndex].DPIData_Int[3] = MouseData[DeviceIndex].DPIData_Int_temp[3] = 32;
                                                    MouseData[DeviceIndex].DPIData_Int[4] = MouseData[DeviceIndex].DPIData_Int_temp[4] = 64;
                                                    MouseData[DeviceIndex].AngleSnap = MouseData[DeviceIndex].AngleSnap_temp = Convert.ToByte(0);
                                                    MouseData[DeviceIndex].Lift = MouseData[DeviceIndex].Lift_temp = Convert.ToByte(0);
                                                    MouseData[DeviceIndex].MotionSync = MouseData[DeviceIndex].MotionSync_Temp = Convert.ToByte(1);
                                                    MouseData[DeviceIndex].GearMode = MouseData[DeviceIndex].GearMode_Temp = Convert.ToByte(2);
                                                    MouseData[DeviceIndex].PollingRate = MouseData[DeviceIndex].PollingRate_Temp = Convert.ToByte(3);
                                                    MouseData[DeviceIndex].LEDSleepMode = MouseData[DeviceIndex].LEDSleepMode_Temp = Convert.ToByte(1);
                                                    MouseData[DeviceIndex].DebouncingTime = MouseData[DeviceIndex].DebouncingTime_Temp = Convert.ToByte(3);


                                                    // The default mapping puts button code 0xB0 + i on
                                                    // button i, so index 12 gets 0xBC. These are the
                                                    // codes that the parser's modulo 176 maps back to
                                                    // indexes.
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[0] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[0] = 0xB0;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[1] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[1] = 0xB1;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[2] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[2] = 0xB2;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[3] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[3] = 0xB3;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[4] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[4] = 0xB4;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[5] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[5] = 0xB5;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[6] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[6] = 0xB6;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[7] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[7] = 0xB7;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[8] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[8] = 0xB8;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[9] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[9] = 0xB9;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[10] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[10] = 0xBA;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[11] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[11] = 0xBB;
                                                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[12] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[12] = 0xBC;
                                                }

                                                // The current profile then takes
                                                // PELRAVELProtocol_ButtonRealCode, which replaces the
                                                // defaults just written for that profile.
                                                for (int i = 0; i < 13; i++)
                                                {
                                                    MouseData[Profile].PELRAVELProtocol_ButtonData[i] = MouseData[Profile].PELRAVELProtocol_ButtonRealCode[i];
                                                    MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[i] = MouseData[Profile].PELRAVELProtocol_ButtonRealCode[i];
                                                }

                                                // The UI reset runs only when the window is showing
                                                // this mouse type and DataCenter._VERSAPRO exists.
                                                // It is called directly on this pool thread, not
                                                // through the Dispatcher.
                                                if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                {
                                                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                                                    {
                                                        if (DataCenter._VERSAPRO != null)
                                                        {
                                                            DataCenter._VERSAPRO.ResetUI();
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception _Exception)
                                            {
                                                DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput_DPI - Reset", _Exception);
                                            }
                                            // bReset is raised whether or not the rebuild above
                                            // threw.
                                            bReset = true;
                                            break;
                                        }
                                    // Battery report on this handle, with the level at byte 8 and
                                    // the state at byte 9. Unlike ReadInput, nothing updates the
                                    // device cards when Handler_Battery has no subscriber.
                                    case 0x05:
                                        {
                                            Battery_cur = GetFeatureData[8];

                                            if (GetFeatureData[9] == 0x01)
                                            {
                                                IsCharging = true;
                                            }
                                            else if (GetFeatureData[9] == 0x02 || GetFeatureData[9] == 0x00)
                                            {
                                                IsCharging = false;
                                            }

                                            bBattery_R = true;

                                            if (Battery_cur > 0)
                                            {
                                                if (Handler_Battery != null)
                                                {
                                                    Handler_Battery?.Invoke(this, _EventArgs);
                                                }
                                            }
                                            else
                                            {
                                                // Same level-0 handling as in ReadInput: the dongle
                                                // view is cleared and both window types are set to
                                                // Error.
                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                                                    {
                                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                        DataCenter._MainWindow.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;

                                                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                        DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
                                                    }

                                                    DataCenter._MainWindow.ProgramLogMessagePrint("GM51W - F22");
                                                });
                                            }

                                            break;
                                        }
                                    // DPI level report; byte 2 is the direction and byte 8 the
                                    // 1-based level.
                                    case 0x06:
                                        {
                                            if (GetFeatureData[2] == 0x01)
                                            {
                                                MouseData[Profile].DPILevel_cur = Convert.ToByte(GetFeatureData[8] - 1);
                                                bDPILevel_R = true;

                                                Handler_DPIStage?.Invoke(this, _EventArgs);
                                            }
                                            else
                                            {
                                                bDPILevel_W = true;
                                            }

                                            break;
                                        }
                                }
                            }
                        }
                    });

                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Abort");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\tFunction : ReadInput\n\tCommand : " + SetFeatureData[1].ToString() + "  " + SetFeatureData[2].ToString() + "  " + SetFeatureData[3].ToString() + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Waits for a reply flag by polling it with Sleep(1) up to 2000 times, so the timeout is
        /// at least about two seconds and longer when each Sleep lasts more than 1 ms. It then
        /// clears the flag whether or not it was raised and returns nothing, so callers cannot tell
        /// a reply from a timeout. A reply that arrives after the timeout leaves the flag true, and
        /// the next wait on that flag returns at once.
        /// </summary>
        private void WaitRead(ref bool b)
        {
            int WaitTimeOut = 2000;
            int num = 0;
            while (!b && num < WaitTimeOut)
            {
                System.Threading.Thread.Sleep(1);
                num++;
            }
            b = false;
        }

        /// <summary>
        /// Last dongle link state from a status reply, true only for 0x01; false until one arrives.
        /// </summary>
        public bool IsDonngleConnect = false;

        /// <summary>
        /// Reports whether either the mouse pair or the dongle pair is present, checking the mouse
        /// first. It opens nothing and changes no field.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_VERSAPROW, PID_VERSAPROW, 0, 0) == 1)
            {
                return true;
            }

            if (HID_Basic.IsDeviceConnect(VID_VERSAPROWD, PID_VERSAPROWD, 0, 0) == 1)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Appends 200 empty four-byte events to MacroData and to each of the thirteen temp lists.
        /// It appends rather than resets, so every Init that opens a device grows each list by
        /// another 200 entries; the indexing code only needs at least 200.
        /// </summary>
        public void MacroDataToList()
        {
            for (int i = 0; i < 200; i++)
            {
                MacroData.Add(new byte[4]);
                MacroData_temp1.Add(new byte[4]);
                MacroData_temp2.Add(new byte[4]);
                MacroData_temp3.Add(new byte[4]);
                MacroData_temp4.Add(new byte[4]);
                MacroData_temp5.Add(new byte[4]);
                MacroData_temp6.Add(new byte[4]);
                MacroData_temp7.Add(new byte[4]);
                MacroData_temp8.Add(new byte[4]);
                MacroData_temp9.Add(new byte[4]);
                MacroData_temp10.Add(new byte[4]);
                MacroData_temp11.Add(new byte[4]);
                MacroData_temp12.Add(new byte[4]);
                MacroData_temp13.Add(new byte[4]);
            }
        }

        /// <summary>
        /// Opens the handle for the window's MouseType. On success it resets the profile records
        /// and macro lists on a background task and starts or restarts both reader threads. It
        /// returns true as soon as the handle is open, before that task finishes, so MouseData and
        /// MacroData may still be incomplete when the first commands run. When MouseType is neither
        /// VERSAPRO case, device keeps its previous value and the success test uses that.
        /// </summary>
        public bool Init()
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse)
            {
                device = HID_Basic.openMyDevice_Read(VID_VERSAPROW, PID_VERSAPROW, 1, 0, 1);
            }
            else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
            {
                device = HID_Basic.openMyDevice_Read(VID_VERSAPROWD, PID_VERSAPROWD, 1, 0, 1);
            }

            if (device != IntPtr.Zero)
            {
                // Each new profile record gets the DPI table 4, 8, 16, 32, 64 in both the plain
                // and _temp arrays. Its other fields stay as a new GM51W_Strust has them.
                System.Threading.Tasks.Task.Run(() =>
                {
                    MouseData[0] = new GM51W_Strust();

                    MouseData[1] = new GM51W_Strust();

                    MouseData[2] = new GM51W_Strust();

                    for (int i = 0; i < 3; i++)
                    {
                        MouseData[i].DPIData_Int_temp[0] = 4;
                        MouseData[i].DPIData_Int_temp[1] = 8;
                        MouseData[i].DPIData_Int_temp[2] = 16;
                        MouseData[i].DPIData_Int_temp[3] = 32;
                        MouseData[i].DPIData_Int_temp[4] = 64;
                        MouseData[i].DPIData_Int[0] = 4;
                        MouseData[i].DPIData_Int[1] = 8;
                        MouseData[i].DPIData_Int[2] = 16;
                        MouseData[i].DPIData_Int[3] = 32;
                        MouseData[i].DPIData_Int[4] = 64;
                    }

                    MacroDataToList();
                });

                // A previous reader is aborted if still alive and replaced by a new thread,
                // because an aborted Thread cannot be started again. Any exception from Abort
                // itself is swallowed by the empty catch.
                if (Thread_ReadInput == null)
                {
                    Thread_ReadInput = new System.Threading.Thread(ReadInput);
                    Thread_ReadInput.IsBackground = true;
                    Thread_ReadInput.Start();
                    DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                }
                else
                {
                    try
                    {
                        if (Thread_ReadInput.IsAlive)
                        {
                            try
                            {
                                Thread_ReadInput.Abort();
                            }
                            catch (Exception) { }
                        }

                        Thread_ReadInput = new System.Threading.Thread(ReadInput);
                        Thread_ReadInput.IsBackground = true;
                        Thread_ReadInput.Start();
                        DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Start Error : " + ex.Message);
                    }
                }

                // Thread_ReadInput_DPI is handled the same way, and it ends at once if device_DPI
                // is still zero.
                if (Thread_ReadInput_DPI == null)
                {
                    Thread_ReadInput_DPI = new System.Threading.Thread(ReadInput_DPI);
                    Thread_ReadInput_DPI.IsBackground = true;
                    Thread_ReadInput_DPI.Start();
                    DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                }
                else
                {
                    try
                    {
                        if (Thread_ReadInput_DPI.IsAlive)
                        {
                            try
                            {
                                Thread_ReadInput_DPI.Abort();
                            }
                            catch (Exception) { }
                        }

                        Thread_ReadInput_DPI = new System.Threading.Thread(ReadInput_DPI);
                        Thread_ReadInput_DPI.IsBackground = true;
                        Thread_ReadInput_DPI.Start();
                        DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Start Error : " + ex.Message);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Closes device only if its attributes match one of the two known vendor and product
        /// pairs. It returns true only when HID_Basic.CloseDevice returns 1, and the device field
        /// keeps its value afterwards.
        /// </summary>
        public bool CloseDevice()
        {
            ushort vid = 0;
            ushort pid = 0;
            ushort version = 0;
            if (HID_Basic.GetAttributes(device, ref vid, ref pid, ref version) == 1)
            {
                if ((vid == VID_VERSAPROW && pid == PID_VERSAPROW) || (vid == VID_VERSAPROWD && pid == PID_VERSAPROWD))
                {
                    if (HID_Basic.CloseDevice(device) == 1)
                    {
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }

        public void EnableRemoteControl()
        {
        }

        public void DisableRemoteControl()
        {
        }

        /// <summary>
        /// Sends the save command (group 0x00, command 0x02, no payload) and returns without
        /// waiting for the acknowledgement. Every 0x0D 0xB0 request here uses the same layout: byte
        /// 3 is 0x01 for a read or 0x02 for a write, and bytes 4 and 5 are zero. Byte 6 is the
        /// group, byte 7 the command, and byte 8 the number of payload bytes that follow from byte
        /// 9.
        /// </summary>
        public void Save()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x02;
            SetFeatureData[8] = 0x00;
            WriteOutput();
        }

        /// <summary>
        /// Pairing exchange run on device with the reader paused. It sends 0x0F 0x20 until a reply
        /// echoes that header, takes reply bytes 5 to 8 and sends them back under 0x0F 0x29. The
        /// reader is aborted first so that the direct reads here are the only ones on device, and
        /// it is restarted only if it had been running.
        /// </summary>
        public void SetDongleConnect()
        {
            bool bThread_ReadInput = false;
            // Abort Read Input
            if (Thread_ReadInput != null && Thread_ReadInput.IsAlive)
            {
                Thread_ReadInput.Abort();
                bThread_ReadInput = true;
            }

            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);

            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x20;

            // Requests go out through WriteOutput, which reopens device each time, and replies are
            // read from the handle that the open stored.
            WriteOutput();

            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);
            int num2 = 0;
            // Each retry resends the request and reads again. After 100 retries the loop gives up,
            // and the bytes below then come from the last, non-matching reply.
            while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                WriteOutput();
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                num2 += 1;
                if (num2 >= 100)
                {
                    break;
                }
            }
            // The four reply bytes are copied unchanged into bytes 5 to 8 of the 0x0F 0x29
            // request.
            byte b = GetFeatureData[5];
            byte b2 = GetFeatureData[6];
            byte b3 = GetFeatureData[7];
            byte b4 = GetFeatureData[8];

            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x29;
            SetFeatureData[5] = b;
            SetFeatureData[6] = b2;
            SetFeatureData[7] = b3;
            SetFeatureData[8] = b4;
            WriteOutput();
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);

            // A new Thread object is created because an aborted thread cannot be restarted.
            if (bThread_ReadInput)
            {
                Thread_ReadInput = new System.Threading.Thread(ReadInput);
                Thread_ReadInput.IsBackground = true;
                Thread_ReadInput.Start();
                DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
            }
        }

        /// <summary>
        /// Same exchange as SetDongleConnect, but Thread_ReadInput is left running. The first and
        /// last requests are written straight to the current handle instead of through WriteOutput,
        /// and only the retries reopen the handle via WriteOutput.
        /// </summary>
        public void SetDongleConnect_Outside()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);

            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x20;

            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);

            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);
            int num2 = 0;
            while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                WriteOutput();
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                num2 += 1;
                if (num2 >= 100)
                {
                    break;
                }
            }
            byte MAC1 = GetFeatureData[5];
            byte MAC2 = GetFeatureData[6];
            byte MAC3 = GetFeatureData[7];
            byte MAC4 = GetFeatureData[8];

            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x29;
            SetFeatureData[5] = MAC1;
            SetFeatureData[6] = MAC2;
            SetFeatureData[7] = MAC3;
            SetFeatureData[8] = MAC4;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Sends 0x0F 0x29 with bytes 5 to 8 left zero, unlike the pairing methods, which fill them
        /// from the 0x0F 0x20 reply, and then waits on bDongleConnect_W.
        /// </summary>
        public void SetDongleDisConnect()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x29;

            WriteOutput();
            WaitRead(ref bDongleConnect_W);
        }

        /// <summary>
        /// Reads the firmware version synchronously: it writes straight to device, reads the reply
        /// into the GetFeatureData field and retries until reply bytes 1 and 2 are 0x12 and 0x20.
        /// Both branches accept that same header. The dongle branch first sends 0x0F 0x29 and reads
        /// once, then asks with 0x12 0x20.
        /// </summary>
        public string GetFWVersion(bool IsDongle = false)
        {
            if (!IsDongle)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x01;
                SetFeatureData[8] = 0x00;

                // These calls bypass WriteOutput, so the request goes to the handle already in
                // device without reopening it or pausing 10 ms first.
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);

                int num2 = 0;

                while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
                {
                    System.Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0D;
                    SetFeatureData[2] = 0xB0;
                    SetFeatureData[3] = 0x01;
                    SetFeatureData[4] = 0x00;
                    SetFeatureData[5] = 0x00;
                    SetFeatureData[6] = 0x00;
                    SetFeatureData[7] = 0x01;
                    SetFeatureData[8] = 0x00;

                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    System.Threading.Thread.Sleep(10);

                    // num2 is tested before it is incremented, so up to 101 retries are sent.
                    // After that, Version is still taken from whatever reply was read last.
                    if (num2 >= 100)
                    {
                        break;
                    }
                    num2 += 1;
                }

                // Bytes 10 and 11 become four hex digits, the same layout ReadInput's version case
                // uses.
                Version = GetFeatureData[10].ToString("X2") + GetFeatureData[11].ToString("X2");
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x29;

                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);

                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;

                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);

                int num2 = 0;

                while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
                {
                    System.Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;

                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    System.Threading.Thread.Sleep(10);
                    if (num2 >= 100)
                    {
                        break;
                    }
                    num2 += 1;
                }

                Version = GetFeatureData[10].ToString("X2") + GetFeatureData[11].ToString("X2");
            }

            return Version;
        }

        /// <summary>
        /// Requests the battery level (command 0x05) and waits up to WaitRead's timeout; the result
        /// arrives through the reader in Battery_cur and IsCharging. IsDongle picks between two
        /// branches that send the same request and wait on the same flag.
        /// </summary>
        public void GetBattery(bool IsDongle = false)
        {
            if (!IsDongle)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x05;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bBattery_R);
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x05;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bBattery_R);
            }
        }

        /// <summary>
        /// Battery query that also refreshes the device cards. Each branch reopens the handle and
        /// writes the request directly, then sends it again through WriteOutput, so when the open
        /// succeeds the device gets the request twice before the wait.
        /// </summary>
        public void GetBattery_Outside(bool IsDongle = false)
        {
            if (!IsDongle)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x05;
                SetFeatureData[8] = 0x00;

                if ((device = HID_Basic.openMyDevice_Read(VID_VERSAPROW, PID_VERSAPROW, 1, 0, 1)) != IntPtr.Zero)
                {
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                }

                WriteOutput();
                WaitRead(ref bBattery_R);

                try
                {
                    // The mouse branch updates the cards through the Dispatcher with charging
                    // fixed to true, as ReadInput's mouse case does.
                    DataCenter._MainWindow.Dispatcher.Invoke(() =>
                    {
                        if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                        {
                            foreach (UC_DeviceCard _UC_DeviceCard in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                            {
                                if (_UC_DeviceCard.DeviceType == MainWindow.EnumDeviceType.Mouse && _UC_DeviceCard.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse)
                                {
                                    _UC_DeviceCard.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur, true);
                                }
                            }
                        }
                    });
                }
                catch (Exception _Exception)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("\tDevice : " + DataCenter._MainWindow.MouseType.ToString() + "\n\tFunction : DataIn_Battery\n\tInnerException : " + _Exception.InnerException + "\n\tSource : " + _Exception.Source + "\n\tMessage : " + _Exception.Message + "\n");
                }
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x05;
                SetFeatureData[8] = 0x00;

                if ((device = HID_Basic.openMyDevice_Read(VID_VERSAPROWD, PID_VERSAPROWD, 1, 0, 1)) != IntPtr.Zero)
                {
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                }

                WriteOutput();
                WaitRead(ref bBattery_R);

                try
                {
                    // The dongle branch reads UC_DeviceCardPanel without the Dispatcher, so it
                    // must run on the UI thread. From another thread WPF throws
                    // InvalidOperationException, which the catch logs.
                    if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                    {
                        foreach (UC_DeviceCard _UC_DeviceCard in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                        {
                            if (_UC_DeviceCard.DeviceType == MainWindow.EnumDeviceType.Mouse && _UC_DeviceCard.MouseType == MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                            {
                                _UC_DeviceCard.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur, DataCenter._MainWindow.Device_Mouse_VERSAPROW.IsCharging);
                            }
                        }
                    }
                }
                catch (Exception _Exception)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("\tDevice : " + DataCenter._MainWindow.MouseType.ToString() + "\n\tFunction : DataIn_Battery\n\tInnerException : " + _Exception.InnerException + "\n\tSource : " + _Exception.Source + "\n\tMessage : " + _Exception.Message + "\n");
                }
            }
        }

        /// <summary>
        /// Rebuilds the current profile's button table from the device in passes whose order
        /// matters. It first marks all 13 buttons 255 in ButtonData and ButtonData_CurrentMacro. It
        /// then queries macro indexes 1 to 30 so the parser records which button each macro is
        /// bound to, and copies those indexes into ButtonData and ButtonData_Temp. Only then does
        /// it query the mapping of each button still without a macro, because the parser ignores
        /// mapping replies for buttons that already have one.
        /// </summary>
        public void GetPELRAVELProtocol_ButtonData()
        {
            for (int i = 0; i < 13; i++)
            {
                MouseData[Profile].PELRAVELProtocol_ButtonData[i] = byte.MaxValue;
                MouseData[Profile].ButtonData_CurrentMacro[i] = byte.MaxValue;
            }
            // macroindex is a byte counting 1 to 30, and each request carries only that index. The
            // reply's button code decides which slot the result lands in.
            for (byte macroindex = 1; macroindex < 31; macroindex++)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x02;
                SetFeatureData[7] = 0x02;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = macroindex;

                WriteOutput();
                // WaitRead returns once the binding reply for this index has been parsed or after
                // its timeout. The extra 10 ms sleep spaces out the 30 queries.
                WaitRead(ref bMacroIndex_R);
                System.Threading.Thread.Sleep(10);
            }

            for (byte b = 0; b < 13; b = (byte)(b + 1))
            {
                if (MouseData[Profile].ButtonData_CurrentMacro[(int)b] != byte.MaxValue)
                {
                    byte b2 = MouseData[Profile].ButtonData_CurrentMacro[(int)b];
                    MouseData[Profile].PELRAVELProtocol_ButtonData[(int)b] = b2;
                    MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[(int)b] = b2;
                }
            }

            for (byte b3 = 0; b3 < 13; b3 = (byte)(b3 + 1))
            {
                if (MouseData[Profile].ButtonData_CurrentMacro[(int)b3] == byte.MaxValue)
                {
                    System.Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0D;
                    SetFeatureData[2] = 0xB0;
                    SetFeatureData[3] = 0x01;
                    SetFeatureData[4] = 0x00;
                    SetFeatureData[5] = 0x00;
                    SetFeatureData[6] = 0x00;
                    SetFeatureData[7] = 0x08;
                    SetFeatureData[8] = 0x01;
                    // The mapping query sends the button's real code as its payload. The reply's
                    // byte 9 is the code that the parser maps back to the index.
                    SetFeatureData[9] = MouseData[Profile].PELRAVELProtocol_ButtonRealCode[(int)b3];
                    WriteOutput();
                    WaitRead(ref bButton_R);
                    System.Threading.Thread.Sleep(10);
                }
            }
            // Final pass: buttons with a macro copy ButtonData into ButtonData_Temp. For every
            // other button, each branch below, whatever range its code falls in, sets CurrentMacro
            // back to 255 and copies ButtonData into ButtonData_Temp.
            for (byte b4 = 0; b4 < 13; b4 = (byte)(b4 + 1))
            {
                if (MouseData[Profile].ButtonData_CurrentMacro[(int)b4] != byte.MaxValue)
                {
                    MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[(int)b4] = MouseData[Profile].PELRAVELProtocol_ButtonData[(int)b4];
                }
                else
                {
                    byte b5 = MouseData[Profile].PELRAVELProtocol_ButtonData[(int)b4];
                    bool flag = b5 >= 1 && b5 <= 30;
                    bool flag2 = b5 >= 176 && b5 <= 188;

                    if (flag)
                    {
                        MouseData[Profile].ButtonData_CurrentMacro[(int)b4] = byte.MaxValue;
                        MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[(int)b4] = MouseData[Profile].PELRAVELProtocol_ButtonData[(int)b4];
                    }
                    else if (!flag2)
                    {
                        MouseData[Profile].ButtonData_CurrentMacro[(int)b4] = byte.MaxValue;
                        MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[(int)b4] = MouseData[Profile].PELRAVELProtocol_ButtonData[(int)b4];
                    }
                    else if (flag2)
                    {
                        MouseData[Profile].ButtonData_CurrentMacro[(int)b4] = byte.MaxValue;
                        MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[(int)b4] = MouseData[Profile].PELRAVELProtocol_ButtonData[(int)b4];
                    }
                    else
                    {
                        MouseData[Profile].ButtonData_CurrentMacro[(int)b4] = byte.MaxValue;
                        MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[(int)b4] = MouseData[Profile].PELRAVELProtocol_ButtonData[(int)b4];
                    }
                }
            }
        }

        /// <summary>
        /// Maps button TargetKey to Function (payload bytes 9 and 10) and waits for the write
        /// reply; MouseData is not changed here.
        /// </summary>
        public void SetButton(byte TargetKey, byte Function)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x08;
            SetFeatureData[8] = 0x02;
            SetFeatureData[9] = TargetKey;
            SetFeatureData[10] = Function;

            WriteOutput();
            WaitRead(ref bButton_W);
        }

        /// <summary>
        /// Switches to the 1-based profile number given and resends up to ten more times, 10 ms
        /// apart, while Profile differs from profile − 1. Profile changes only when a profile read
        /// reply arrives in ReadInput, not on the write acknowledgement, so the loop ends early
        /// only if such a reply is seen. A profile of 0 can never match and always runs all ten
        /// retries.
        /// </summary>
        public void SetProfile(byte profile)
        {
            int timeout = 0;

            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x04;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = profile;

            WriteOutput();
            WaitRead(ref bProfile_W);

            while (Profile != profile - 1 && timeout < 10)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x04;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = profile;

                WriteOutput();
                WaitRead(ref bProfile_W);
                timeout++;
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Asks for the active profile; ReadInput stores it 0-based in Profile before raising
        /// bProfile_R.
        /// </summary>
        public void GetProfile()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x04;
            SetFeatureData[8] = 0x00;

            WriteOutput();
            WaitRead(ref bProfile_R);
        }

        /// <summary>
        /// Sends the reset command (command 0x03, payload 0x01) without waiting for a reply, then
        /// rebuilds all three local profiles with the defaults. These are DPI level index 2, DPI
        /// table 4, 8, 16, 32, 64, AngleSnap 0, Lift 0, MotionSync 1, GearMode 2, PollingRate 3,
        /// LEDSleepMode 1 and DebouncingTime 3, each written to both the plain and _temp fields.
        /// IsDongle does not change the request.
        /// </summary>
        public void Reset(bool IsDongle = false)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x03;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = 0x01;

            WriteOutput();

            MouseData[0] = new GM51W_Strust();

            MouseData[1] = new GM51W_Strust();

            MouseData[2] = new GM51W_Strust();

            for (int DeviceIndex = 0; DeviceIndex < 3; DeviceIndex++)
            {
                MouseData[DeviceIndex].Data_Init = true;

                MouseData[DeviceIndex].DPILevel_cur = Convert.ToByte(2);
                MouseData[DeviceIndex].DPILevel = MouseData[DeviceIndex].DPILevel_temp = Convert.ToByte(2);

                int[] DefaultDPI = new int[] { 4, 8, 16, 32, 64 };
                for (int Level = 0; Level < 5; Level++)
                {
                    MouseData[DeviceIndex].DPIData_Int[Level] = MouseData[DeviceIndex].DPIData_Int_temp[Level] = DefaultDPI[Level];
                }

                MouseData[DeviceIndex].AngleSnap = MouseData[DeviceIndex].AngleSnap_temp = Convert.ToByte(0);
                MouseData[DeviceIndex].Lift = MouseData[DeviceIndex].Lift_temp = Convert.ToByte(0);
                MouseData[DeviceIndex].MotionSync = MouseData[DeviceIndex].MotionSync_Temp = Convert.ToByte(1);
                MouseData[DeviceIndex].GearMode = MouseData[DeviceIndex].GearMode_Temp = Convert.ToByte(2);
                MouseData[DeviceIndex].PollingRate = MouseData[DeviceIndex].PollingRate_Temp = Convert.ToByte(3);
                MouseData[DeviceIndex].LEDSleepMode = MouseData[DeviceIndex].LEDSleepMode_Temp = Convert.ToByte(1);
                MouseData[DeviceIndex].DebouncingTime = MouseData[DeviceIndex].DebouncingTime_Temp = Convert.ToByte(3);

                for (int ButtonIndex = 0; ButtonIndex < 13; ButtonIndex++)
                {
                    // Button i gets code 0xB0 + i, so index 12 gets 0xBC.
                    MouseData[DeviceIndex].PELRAVELProtocol_ButtonData[ButtonIndex] = MouseData[DeviceIndex].PELRAVELProtocol_ButtonData_Temp[ButtonIndex] = (byte)(0xB0 + ButtonIndex);
                }
            }

            // The current profile then takes PELRAVELProtocol_ButtonRealCode in both button
            // arrays, overriding the defaults just written.
            for (int i = 0; i < 13; i++)
            {
                MouseData[Profile].PELRAVELProtocol_ButtonData[i] = MouseData[Profile].PELRAVELProtocol_ButtonRealCode[i];
                MouseData[Profile].PELRAVELProtocol_ButtonData_Temp[i] = MouseData[Profile].PELRAVELProtocol_ButtonRealCode[i];
            }
        }

        /// <summary>
        /// Looks up the macro index recorded for the button, using its code modulo 176, so 0xB2
        /// gives index 2. It sends that index under the 0x51 0x18 header, a different framing from
        /// the 0x0D 0xB0 commands. With no macro recorded, the index sent is 255.
        /// </summary>
        public void DisableMacro(byte Button)
        {
            byte macroindex = MouseData[Profile].ButtonData_CurrentMacro[Button % 176];

            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = macroindex;
            SetFeatureData[5] = 0xFF;
            SetFeatureData[6] = 0x3F;

            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }

        /// <summary>
        /// Binds macro MacroIndex to button code Button (payload bytes 9 and 10) in the macro
        /// group. The same group and command with direction 0x01 is the query that
        /// GetPELRAVELProtocol_ButtonData uses.
        /// </summary>
        public void SetMacroIndex(byte Button, byte MacroIndex)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x02;
            SetFeatureData[7] = 0x02;
            SetFeatureData[8] = 0x02;
            SetFeatureData[9] = MacroIndex;
            SetFeatureData[10] = Button;

            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }

        /// <summary>
        /// Uploads MacroLength events from MacroData as macro Macroindex in packets of up to 13
        /// four-byte events at bytes 12 to 63, then calls Save. Byte 10 is the packet count and
        /// byte 11 the 1-based packet number. Byte 64 is 254 on the last packet and 0x01 on earlier
        /// ones, matching what the ReadInput macro case expects. No packet waits for a reply;
        /// WriteOutput's 10 ms pause spaces them.
        /// </summary>
        public void SetMacroData(int Macroindex, int MacroLength)
        {
            int num2 = 0;
            // Up to 13 events fit in one packet, so lengths 0 to 13 take this branch, and 0 sends
            // a packet with no events.
            if (MacroLength < 14)
            {
                num2 = 1;
                System.Array.Clear(SetFeatureData, 0, 65);

                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x02;
                SetFeatureData[7] = 0x01;
                // With num2 set to 1 just above, this yields 56 (0x38), the full payload from byte
                // 9 to byte 64.
                SetFeatureData[8] = (byte)((num2 > 1) ? Convert.ToByte(MacroLength * 4 + 4) : Convert.ToByte(56));
                // Convert.ToByte throws OverflowException for an index outside 0 to 255 before
                // anything is sent.
                SetFeatureData[9] = Convert.ToByte(Macroindex);
                SetFeatureData[10] = Convert.ToByte(num2);
                SetFeatureData[11] = 0x01;

                for (int i = 0; i < MacroLength; i++)
                {
                    SetFeatureData[12 + i * 4] = MacroData[i][0];
                    SetFeatureData[13 + i * 4] = MacroData[i][1];
                    SetFeatureData[14 + i * 4] = MacroData[i][2];
                    SetFeatureData[15 + i * 4] = MacroData[i][3];
                }

                SetFeatureData[64] = 254;
            }
            else
            {
                // The packet count is MacroLength / 13 rounded up: 30 events give 2 with remainder
                // 4, so 3 packets, and 26 give exactly 2.
                num2 = MacroLength / 13;
                if (MacroLength % 13 > 0)
                {
                    num2++;
                }

                // Packets 1 to num2 − 1 are full. Packet j carries events (j − 1) × 13 to (j − 1)
                // × 13 + 12, so with 30 events packet 2 sends events 13 to 25.
                for (int j = 1; j < num2; j++)
                {
                    System.Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0D;
                    SetFeatureData[2] = 0xB0;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[4] = 0x00;
                    SetFeatureData[5] = 0x00;
                    SetFeatureData[6] = 0x02;
                    SetFeatureData[7] = 0x01;
                    SetFeatureData[8] = 0x38;
                    SetFeatureData[9] = Convert.ToByte(Macroindex);
                    SetFeatureData[10] = Convert.ToByte(num2);
                    SetFeatureData[11] = Convert.ToByte(j);

                    for (int k = 0; k < 13; k++)
                    {
                        SetFeatureData[12 + k * 4] = MacroData[(j - 1) * 13 + k][0];
                        SetFeatureData[13 + k * 4] = MacroData[(j - 1) * 13 + k][1];
                        SetFeatureData[14 + k * 4] = MacroData[(j - 1) * 13 + k][2];
                        SetFeatureData[15 + k * 4] = MacroData[(j - 1) * 13 + k][3];
                    }

                    SetFeatureData[64] = 0x01;

                    WriteOutput();
                }

                System.Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x02;
                SetFeatureData[7] = 0x01;
                SetFeatureData[8] = 0x38;
                SetFeatureData[9] = Convert.ToByte(Macroindex);
                SetFeatureData[10] = Convert.ToByte(num2);
                SetFeatureData[11] = Convert.ToByte(num2);

                // The last packet carries the remaining MacroLength − (num2 − 1) × 13 events,
                // starting at slot (num2 − 1) × 13.
                for (int l = 0; l < MacroLength - (num2 - 1) * 13; l++)
                {
                    SetFeatureData[12 + l * 4] = MacroData[(num2 - 1) * 13 + l][0];
                    SetFeatureData[13 + l * 4] = MacroData[(num2 - 1) * 13 + l][1];
                    SetFeatureData[14 + l * 4] = MacroData[(num2 - 1) * 13 + l][2];
                    SetFeatureData[15 + l * 4] = MacroData[(num2 - 1) * 13 + l][3];
                }
                // 254 here is what ReadInput's macro case treats as the last packet.
                SetFeatureData[64] = 254;
            }
            WriteOutput();

            // Save follows the last packet, and like the packets it is not waited for before
            // return.
            Save();
        }

        /// <summary>
        /// Clears the first 200 events of MacroData, requests macro MacroIndex and waits until the
        /// parser has filled MacroData from the last packet or WaitRead times out. Only a packet
        /// with byte 64 equal to 254 or 0 raises bMacro_R, so a multi-packet macro is waited for as
        /// a whole.
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {
            for (int i = 0; i < 200; i++)
            {
                System.Array.Clear(MacroData[i], 0, 4);
            }

            System.Array.Clear(SetFeatureData, 0, 65);
            System.Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x02;
            SetFeatureData[7] = 0x01;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = MacroIndex;

            WriteOutput();
            WaitRead(ref bMacro_R);

        }

        /// <summary>
        /// Debug helper that parses str as pairs of hex digits into SetFeatureData from byte 1,
        /// sends it and prints the result. "0DB001" sets bytes 1 to 3 to 0x0D, 0xB0 and 0x01. It
        /// prints bytes 1 to 64 of the request beside bytes 1 to 64 of the GetFeatureData field, in
        /// eight rows of eight. A trailing odd character is ignored, a non-hex pair throws
        /// FormatException, and more than 128 characters throw IndexOutOfRangeException. The
        /// printed reply is whatever the field last held, since this method reads nothing.
        /// </summary>
        public void send(string str)
        {
            System.Array.Clear(SetFeatureData, 0, 65);

            for (int i = 0; i < str.Length / 2; i++)
            {
                string text = str[i * 2].ToString() + str[i * 2 + 1];
                SetFeatureData[i + 1] = System.Convert.ToByte(text, 16);
            }

            WriteOutput();

            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Values below 16 print as a space, a 0 and one digit, and larger ones are
                    // right-aligned in three columns, so every byte takes three characters: 0x0D
                    // prints " 0D" and 0xB0 " B0".
                    if (SetFeatureData[i * 8 + j + 1] < 16)
                    {
                        System.Console.Write(string.Format(" 0{0:X}", SetFeatureData[i * 8 + j + 1]));
                    }
                    else
                    {
                        System.Console.Write(string.Format("{0,3:X}", SetFeatureData[i * 8 + j + 1]));
                    }
                }

                System.Console.Write("   |   ");

                for (int j = 0; j < 8; j++)
                {
                    if (GetFeatureData[i * 8 + j + 1] < 16)
                    {
                        System.Console.Write(string.Format(" 0{0:X}", GetFeatureData[i * 8 + j + 1]));
                    }
                    else
                    {
                        System.Console.Write(string.Format("{0,3:X}", GetFeatureData[i * 8 + j + 1]));
                    }
                }
                System.Console.WriteLine();
            }

            System.Console.WriteLine();
        }

        /// <summary>
        /// Sensor query using the 0x52 0x94 framing, which pairs with 0x51 0x94 for the write, with
        /// sub-command 0x01 in byte 3; it waits on bSensor_R.
        /// </summary>
        public void GetSensor_New()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;
            WriteOutput();
            WaitRead(ref bSensor_R);
        }

        /// <summary>
        /// Packs several settings into one sensor write. Byte 10 is 0x0F when Lift_temp is 0 and
        /// 0x2F otherwise, and byte 11 is fixed. Byte 12 starts at 140, adds 1 for MotionSync_Temp
        /// 1, 2 for AngleSnap_temp 1, and GearMode shifted left four bits. MotionSync on, AngleSnap
        /// on and GearMode 2 give 140 + 1 + 2 + 32 = 175.
        /// </summary>
        public void SetSensor_New()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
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

            // Byte 12 was cleared above, so this sets it to 140. The byte additions wrap silently,
            // so a GearMode of 8 (128 after the shift) gives 140 + 128 = 268, which is stored as
            // 12.
            SetFeatureData[12] += 140;

            if (MouseData[Profile].MotionSync_Temp == 1)
            {
                SetFeatureData[12] += 1;
            }

            if (MouseData[Profile].AngleSnap_temp == 1)
            {
                SetFeatureData[12] += 2;
            }

            // The gear bits come from GearMode, the value last read from the device, while the
            // other bits come from the _temp fields.
            byte b = (byte)((int)MouseData[Profile].GearMode << 4);
            SetFeatureData[12] += b;

            WriteOutput();
            WaitRead(ref bSensor_W);
        }

        /// <summary>
        /// Sends the selected DPI level from DPILevel_temp, converted to the device's 1-based
        /// numbering, so index 2 goes out as 3.
        /// </summary>
        public void SetDPILevel()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x06;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = Convert.ToByte(MouseData[Profile].DPILevel_temp + 1);

            WriteOutput();
            WaitRead(ref bDPILevel_W);
        }

        /// <summary>
        /// Reads the DPI level directly, without the reader flags, in up to three attempts. Each
        /// attempt reopens the handle for the current MouseType, writes a query from a local buffer
        /// and reads the reply itself. A matching reply (0x0D 0xB0, group 0x00, command 0x06) sets
        /// DPILevel_cur to its byte 9 minus one and ends the loop. Exceptions are swallowed, and if
        /// no attempt matches, DPILevel_cur keeps its old value.
        /// </summary>
        public void GetDPILevel()
        {
            byte[] array = new byte[65];
            byte[] array2 = new byte[65];
            int num = 3;
            Random random = new Random();
            while (num-- > 0)
            {
                try
                {
                    System.Array.Clear(array, 0, 65);
                    array[1] = 0x0D;
                    array[2] = 0xB0;
                    array[3] = 0x01;
                    array[4] = 0x00;
                    array[5] = 0x00;
                    array[6] = 0x00;
                    array[7] = 0x06;
                    array[8] = 0x00;
                    if (array[1] == 0 && array[2] == 0 && array[7] == 0)
                    {
                        break;
                    }

                    MainWindow.EnumMouseType _EnumMouseType = DataCenter._MainWindow.MouseType;

                    switch (_EnumMouseType)
                    {
                        case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                            {
                                if ((device = HID_Basic.openMyDevice_Read(VID_VERSAPROW, PID_VERSAPROW, 1, 0, 1)) != IntPtr.Zero)
                                {
                                    HID_Basic.WriteDeviceOutput(device, array, 65);
                                }
                                break;
                            }
                        case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                            {
                                if ((device = HID_Basic.openMyDevice_Read(VID_VERSAPROWD, PID_VERSAPROWD, 1, 0, 1)) != IntPtr.Zero)
                                {
                                    HID_Basic.WriteDeviceOutput(device, array, 65);
                                }

                                break;
                            }
                    }

                    HID_Basic.ReadDeviceInput(device, array2, 65);
                    System.Threading.Thread.Sleep(10);
                    // One extra resend and read happens when the reply's bytes 6 and 7 are not
                    // 0x00 and 0x06; the request's own header bytes were set just above.
                    if (array[1] != 13 || array[2] != 176 || array2[6] != 0 || array2[7] != 6)
                    {
                        System.Array.Clear(array, 0, 65);
                        array[1] = 0x0D;
                        array[2] = 0xB0;
                        array[3] = 0x01;
                        array[4] = 0x00;
                        array[5] = 0x00;
                        array[6] = 0x00;
                        array[7] = 0x06;
                        array[8] = 0x00;
                        HID_Basic.WriteDeviceOutput(device, array, 65);
                        HID_Basic.ReadDeviceInput(device, array2, 65);
                    }
                    if (array2[1] == 0x0D && array2[2] == 0xB0 && array2[6] == 0x00 && array2[7] == 0x06)
                    {
                        MouseData[Profile].DPILevel_cur = Convert.ToByte(array2[9] - 1);
                        break;
                    }
                }
                catch (Exception) { }

                // Random.Next(0, 10) returns 0 to 9, so attempts are spaced 10 to 19 ms apart.
                System.Threading.Thread.Sleep(10 + random.Next(0, 10));
            }
        }

        /// <summary>
        /// Writes DPI level TargetLevel (1-based) from DPIData_Int_temp[TargetLevel − 1], split
        /// into a high part and a low byte as the parser reads it back, so 300 becomes 0x01 and 44.
        /// The pair is written twice, at bytes 10–11 and 12–13, making the five-byte payload. A
        /// TargetLevel of 0 indexes −1 and throws. A value of 768 or more, or below 0, makes
        /// Convert.ToByte throw before anything is sent.
        /// </summary>
        public void SetDPIValue(byte TargetLevel)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x07;
            SetFeatureData[8] = 0x05;
            SetFeatureData[9] = TargetLevel;

            if (MouseData[Profile].DPIData_Int_temp[TargetLevel - 1] >= 512)
            {
                SetFeatureData[10] = 0x02;
                SetFeatureData[11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[TargetLevel - 1] - 512);
                SetFeatureData[12] = 0x02;
                SetFeatureData[13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[TargetLevel - 1] - 512);
            }
            else if (MouseData[Profile].DPIData_Int_temp[TargetLevel - 1] >= 256)
            {
                SetFeatureData[10] = 0x01;
                SetFeatureData[11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[TargetLevel - 1] - 256);
                SetFeatureData[12] = 0x01;
                SetFeatureData[13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[TargetLevel - 1] - 256);
            }
            else
            {
                SetFeatureData[10] = 0x00;
                SetFeatureData[11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[TargetLevel - 1]);
                SetFeatureData[12] = 0x00;
                SetFeatureData[13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[TargetLevel - 1]);
            }

            WriteOutput();
            WaitRead(ref bDPIValue_W);
        }

        /// <summary>
        /// Asks for one level's DPI value; ReadInput's case 7 decodes the reply into DPIData_Int of
        /// the current profile.
        /// </summary>
        public void GetDPIValue(byte TargetLevel)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x07;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = TargetLevel;

            WriteOutput();
            WaitRead(ref bDPIValue_R);
        }

        /// <summary>
        /// Polling-rate query (command 0x09). Both branches build the same request and differ only
        /// in the flag passed to WaitRead, bPollingRate_R or bPollingRate_D_R.
        /// </summary>
        public void GetPollingRate(bool IsDongle = false)
        {
            if (IsDongle == false)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x09;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bPollingRate_R);
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x09;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bPollingRate_D_R);
            }
        }

        /// <summary>
        /// Writes pollingRate as raw payload byte 9, and again the branches differ only in the flag
        /// waited on.
        /// </summary>
        public void SetPollingRate(byte pollingRate, bool IsDongle = false)
        {
            if (IsDongle == false)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x09;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = pollingRate;
                WriteOutput();
                WaitRead(ref bPollingRate_W);
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x09;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = pollingRate;
                WriteOutput();
                WaitRead(ref bPollingRate_D_W);
            }
        }

        /// <summary>
        /// Angle-snap query (command 0x0A). IsDongle selects between two identical branches, and
        /// the reader stores the reply in MouseData[Profile].AngleSnap.
        /// </summary>
        public void GetAngleSnap(bool IsDongle = false)
        {
            if (IsDongle == false)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0A;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bAnglesnap_R);
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0A;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bAnglesnap_R);
            }
        }

        /// <summary>
        /// Writes Anglesnap as the single payload byte of command 0x0A; both branches send the same
        /// request.
        /// </summary>
        public void SetAngleSnap(byte Anglesnap, bool IsDongle = false)
        {
            if (IsDongle == false)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0A;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = Anglesnap;
                WriteOutput();
                WaitRead(ref bAnglesnap_W);
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0A;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = Anglesnap;
                WriteOutput();
                WaitRead(ref bAnglesnap_W);
            }
        }

        /// <summary>
        /// Lift query (command 0x0B); the reader stores the reply byte in MouseData[Profile].Lift.
        /// </summary>
        public void GetLift(bool IsDongle = false)
        {
            if (IsDongle == false)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0B;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bLift_R);
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0B;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bLift_R);
            }
        }

        /// <summary>
        /// Writes Lift as the payload of command 0x0B; both branches send the same request and wait
        /// on bLift_W.
        /// </summary>
        public void SetLift(byte Lift, bool IsDongle = false)
        {
            if (IsDongle == false)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0B;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = Lift;
                WriteOutput();
                WaitRead(ref bLift_W);
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0B;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = Lift;
                WriteOutput();
                WaitRead(ref bLift_W);
            }
        }

        /// <summary>
        /// Motion-sync query (command 0x0C); the reader stores the reply byte in
        /// MouseData[Profile].MotionSync.
        /// </summary>
        public void GetMotionsync(bool IsDongle = false)
        {
            if (IsDongle == false)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0C;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bMotionsync_R);
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0C;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bMotionsync_R);
            }
        }

        /// <summary>
        /// Writes Motionsync as the payload of command 0x0C; both branches send the same request.
        /// </summary>
        public void SetMotionsync(byte Motionsync, bool IsDongle = false)
        {
            if (IsDongle == false)
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0C;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = Motionsync;
                WriteOutput();
                WaitRead(ref bMotionsync_W);
            }
            else
            {
                System.Array.Clear(SetFeatureData, 0, 65);
                System.Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x0C;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = Motionsync;
                WriteOutput();
                WaitRead(ref bMotionsync_W);
            }
        }

        /// <summary>
        /// Command 0x0D write. The byte sent comes from MouseData[Profile].LEDSleepMode, so that
        /// field must already hold the new mode when this is called.
        /// </summary>
        public void SetLEDSleepMode(byte SleepMode)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x0D;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = MouseData[Profile].LEDSleepMode;

            WriteOutput();
            WaitRead(ref bLEDSleepMode_W);
        }

        /// <summary>
        /// Reads the LED sleep mode into MouseData[Profile].LEDSleepMode through the reader's case
        /// 13.
        /// </summary>
        public void GetLEDSleepMode()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x0D;
            SetFeatureData[8] = 0x00;
            WriteOutput();
            WaitRead(ref bLEDSleepMode_R);
        }

        /// <summary>
        /// Gear-mode query (command 0x0E). The reply lands in MouseData[Profile].GearMode, which
        /// SetSensor_New also sends.
        /// </summary>
        public void GetGearMode()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x0E;
            SetFeatureData[8] = 0x00;
            WriteOutput();
            WaitRead(ref bGearMode_R);
        }

        /// <summary>
        /// Writes Gearmode as the payload of command 0x0E and waits on bGearMode_W.
        /// </summary>
        public void SetGearMode(byte Gearmode)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x0E;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = Gearmode;

            WriteOutput();
            WaitRead(ref bGearMode_W);
        }

        /// <summary>
        /// Asks for the dongle link status (command 0x0F); the reader sets IsDonngleConnect from
        /// the reply.
        /// </summary>
        public void GetDongleConnectStatus()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x0F;
            SetFeatureData[8] = 0x00;
            WriteOutput();
            WaitRead(ref bDonngleConnect_R);
        }

        /// <summary>
        /// This sends command 0x0F, as GetDongleConnectStatus does, and waits on bDonngleConnect_W,
        /// which the reader raises for the write reply. Connected sends 0x01 and disconnected sends 0xFF.
        /// </summary>
        public void SetDongleConnectStatus(bool Status)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x0F;
            SetFeatureData[8] = 0x01;
            if (Status == true)
            {
                SetFeatureData[9] = 0x01;
            }
            else
            {
                // 0xFF is Dis
                SetFeatureData[9] = 0xFF;
            }

            WriteOutput();
            WaitRead(ref bDonngleConnect_W);
        }

        /// <summary>
        /// Debounce write using the 0x51 0x94 framing. Sub-command 0x05 goes in byte 3 and the
        /// value in byte 5 rather than byte 9, and an extra 10 ms pause follows the wait.
        /// </summary>
        public void SetDebouncingTime(byte DebouncingTime)
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x05;
            SetFeatureData[5] = DebouncingTime;
            WriteOutput();
            WaitRead(ref bDebouncingTime_W);
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Debounce query using the 0x52 0x94 framing with sub-command 0x05, waiting on
        /// bDebouncingTime_R.
        /// </summary>
        public void GetDebouncingTime()
        {
            System.Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x05;
            WriteOutput();
            WaitRead(ref bDebouncingTime_R);
        }
    }
}
