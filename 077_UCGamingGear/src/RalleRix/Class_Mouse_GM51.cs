/*
 * Configures a USB HID mouse over 65-byte reports, using a request-and-flag handshake between the
 * calling thread and one reader thread. Most command methods clear SetFeatureData, put a command
 * byte at index 1 and a sub-command at index 2, send it through WriteOutput, and then block in
 * WaitRead on a bool flag. The command byte 0x51 writes a setting, 0x52 reads one, 0x53 moves
 * macro data, 0x50 saves or resets, and 0x41 switches mode. The reader thread that Init starts
 * runs ReadInput, which decodes each incoming report by the same two bytes, stores values in
 * MouseData[Profile] and raises the matching flag. Init has to succeed before any command, because
 * it opens the read handle, creates the three MouseData entries and starts the reader. Profile is
 * shared by both sides and decides which of the three entries later replies and commands use.
 */
using RawInput_dll;
using SharpDX;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace RalleRix
{
    /// <summary>
    /// Two threads share each instance. Callers fill SetFeatureData and clear flags, while the
    /// reader thread fills GetFeatureData, MouseData and the flags. The flags and the sleeps
    /// between steps are the only hand-off between the two sides.
    /// </summary>
    public class Class_Mouse_GM51
    {
        /// <summary>
        /// Index of the MouseData entry that the reader and every command method work on. The
        /// reader replaces it with byte 5 of a 0x52/0x00 reply. It must stay within 0 to 2, or
        /// indexing the three-element MouseData array throws IndexOutOfRangeException.
        /// </summary>
        public byte Profile;
        /// <summary>
        /// Number of 4-byte macro entries. GetMacro sets it from the entries it counted, and
        /// SetMacroData reads it to split the upload into packets of up to ten entries.
        /// </summary>
        public byte GM51MacroLength;
        public byte ButtonNumber;
        /// <summary>
        /// ReadInput declares a local of the same name, so decoding a 0x52/0x20 reply leaves this
        /// field unchanged.
        /// </summary>
        public byte Temp_ButtonNumber;

        #region 宣告
        /// <summary>
        /// Read handle opened by Init, on which ReadInput blocks in a loop. GetFWVersion also
        /// writes to and reads from it directly. Zero means it was never opened or the open failed.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        // Commands go out on a handle of their own, while ReadInput waits on device.
        private IntPtr commandDevice = IntPtr.Zero;
        public UInt16 VID_GM51 = 0xdb0;
        public UInt16 PID_GM51 = 0xd51;
        public UInt16 VID_GM51_1 = 0xdb0;
        public UInt16 PID_GM51_1 = 0xf51;
        /// <summary>
        /// Built as one character, a dot, two characters, a dot and two characters taken from a
        /// version reply. It stays empty until either ReadInput or GetFWVersion decodes such a
        /// reply.
        /// </summary>
        public string Version = "";
        /// <summary>
        /// Set to true on each WriteOutput call, and to false once when ReadInput starts.
        /// </summary>
        public bool WritingCom;
        /// <summary>
        /// Created once by Init. Because it is non-null afterwards, later Init calls do not start a
        /// second reader on the same buffers.
        /// </summary>
        public Thread Thread_ReadInput;
        public bool Remotecontrol;
        /// <summary>
        /// Outgoing report. Each writer clears all 65 bytes first and leaves byte 0 at zero, so no
        /// field from an earlier command carries into the next one.
        /// </summary>
        public byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Incoming report buffer, overwritten by the reader thread on every read. GetMacro and
        /// send read it after the reader has filled it, so it only ever holds the last report the
        /// reader took.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        public byte[] GetFeedbackData = new byte[65];
        /// <summary>
        /// Each flag is raised by ReadInput when its reply arrives and cleared by WaitRead, whether
        /// the wait succeeded or timed out. The names mostly follow the pattern _R for read replies
        /// and _W for write acknowledgements.
        /// </summary>
        public bool bEn, bDis, bVer, bConnect;
        public bool bProfile_R, bProfile_W;
        public bool bButton_R, bButton_W;
        public bool bMacroIndex_R, bMacroIndex_W;
        public bool bMacro_R, bMacro_W;
        public bool bPollingRate_R, bPollingRate_W;
        public bool bSensor_R, bSensor_W;
        public bool bSave, bReset;
        public bool bRe;

        /// <summary>
        /// One settings block per profile, indexed by Profile. The entries stay null until Init or
        /// Reset creates them. Reset replaces them with new instances, which discards any values
        /// read earlier.
        /// </summary>
        public GM51W_Strust[] MouseData = new GM51W_Strust[3];
        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();
        public string GM51MacroKey = "";
        public string GM51MacroData = "";

        public bool bDPIValue_W, bDPIValue_R;
        public bool bDPILevel_W, bDPILevel_R;

        public byte MaxMacroNumber = 200;
        public string MacroName = "";



        /// <summary>
        /// MacroDataToList fills this list with references to MacroData_1 through MacroData_30 in
        /// order. MacroData[i] and the field MacroData_(i+1) are therefore the same array, and a
        /// write through either shows in both.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();

        /// <summary>
        /// Each 40-byte array holds ten 4-byte macro entries, which is exactly the payload in bytes
        /// 5 to 44 of one 0x53 packet.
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
        /// Same layout of 30 arrays of 40 bytes as MacroData_1 to MacroData_30. MacroDataToList
        /// gathers these into MacroData_temp1, and the next four groups into temp2 to temp5 in the
        /// same way.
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

        #region 列舉讀資料
        /// <summary>
        /// Every writer funnels through here. A buffer whose command and sub-command bytes are both
        /// zero is not sent. It sends on commandDevice, opened on the first send and kept until
        /// CloseDevice. The reader waits on device, which is opened without overlapped I/O, so a
        /// write there would wait until that read ends.
        /// </summary>
        private void WriteOutput()
        {
            WritingCom = true;
            // Array.Clear leaves both bytes at zero when a caller sets no command, so this check
            // keeps an empty report off the wire. WritingCom has already been set by then.
            if (SetFeatureData[0x01] == 0x00 && SetFeatureData[0x02] == 0x00)
                return;
            // Short-circuit evaluation reuses an existing commandDevice. Otherwise the assignment
            // inside the condition opens it. If the open returns zero, nothing is sent, and the
            // next call tries to open it again.
            if (commandDevice != IntPtr.Zero || (commandDevice = HID_Basic.openMyDevice_Read(VID_GM51, PID_GM51, 0x01, 0x0, 1)) != IntPtr.Zero)
                HID_Basic.WriteDeviceOutput(commandDevice, SetFeatureData, 65);
            // Waits 10 ms before the caller sends again or starts waiting for a reply, even when
            // nothing was sent.
            Thread.Sleep(10);
        }

        /// <summary>
        /// Closes commandDevice first and zeroes it, so the next WriteOutput reopens it. Returns
        /// true only when HID_Basic.CloseDevice reports 1 for device; the result of closing
        /// commandDevice is ignored. The device field keeps its old handle value.
        /// </summary>
        public bool CloseDevice()
        {
            HID_Basic.CloseDevice(commandDevice);
            commandDevice = IntPtr.Zero;
            if (HID_Basic.CloseDevice(device) == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Body of the reader thread. It blocks on each input report, dispatches on byte 1 and then
        /// byte 2, copies payload into fields, and raises the flag that a caller polls. Reports
        /// with unknown codes are read and dropped. The loop has no exit: only an exception leaves
        /// it, and that also ends the thread, after which every WaitRead runs to its timeout.
        /// </summary>
        public void ReadInput()
        {
            try
            {

                WritingCom = false;
                Array.Clear(GetFeatureData, 0, 65);
                EventArgs e = EventArgs.Empty;
                while (true)
                {
                    // Every pass overwrites the same buffer, so each branch copies what it needs
                    // into fields before the next read.
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    switch (GetFeatureData[1])
                    {
                        // Mode replies. Byte 2 set to 0x80 answers EnableRemoteControl, 0x00
                        // answers DisableRemoteControl, and 0x01 answers the first step of Reset.
                        case 0x41:
                            // 切換模式回應
                            if ((byte)GetFeatureData[2] == 0x80)
                            {
                                bEn = true;
                            }
                            else if ((byte)GetFeatureData[2] == 0x00)
                            {
                                bDis = true;
                            }
                            else if ((byte)GetFeatureData[2] == 0x01)
                            {
                                bRe = true;
                            }
                            break;
                        case 0x12:
                            // 要求FW版本回應
                            if ((byte)GetFeatureData[2] == 0x20)
                            {
                                // Example: the characters '1', '0', '2', '0', '5' at bytes 11, 15,
                                // 17, 21 and 23 give "1.02.05". The bytes between those positions
                                // are skipped.
                                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." +
                                          Convert.ToChar(GetFeatureData[15]).ToString() +
                                          Convert.ToChar(GetFeatureData[17]).ToString() + "." +
                                          Convert.ToChar(GetFeatureData[21]).ToString() +
                                          Convert.ToChar(GetFeatureData[23]).ToString();
                                bVer = true;
                            }
                            break;
                        // Confirmations for save (0x55) and reset (0x10). The 100 ms pause runs on
                        // the reader thread, so the flag rises, and the next report is read, only
                        // after the pause ends.
                        case 0x50:
                            switch ((byte)GetFeatureData[2])
                            {
                                case 0x55:
                                    Thread.Sleep(100);
                                    bSave = true;
                                    break;
                                case 0x10:
                                    Thread.Sleep(100);
                                    bReset = true;
                                    break;
                            }
                            break;
                        // Write acknowledgements for 0x51 commands. Only the flag is raised; no
                        // payload is stored.
                        case 0x51:
                            switch ((byte)GetFeatureData[2])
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
                                // The level acknowledgement counts only when bytes 3 and 4 echo 00
                                // FF, as SetDPILevel sends them. Otherwise SetDPILevel's wait runs
                                // to its timeout.
                                case 0x41:
                                    if (GetFeatureData[3] == 0x00 && GetFeatureData[4] == 0xff)
                                    {
                                        bDPILevel_W = true;
                                    }
                                    break;
                                case 0xf0:
                                    bPollingRate_W = true;
                                    break;
                                // Sub-command 0x94 is split again by byte 3: 0x01 is sensor, 0x03
                                // is DPI values and 0x05 is debounce time. These match the byte 3
                                // values that SetSensor_New, SetDPIValue and SetDebouncingTime
                                // send.
                                case 0x94:
                                    switch (GetFeatureData[3])
                                    {
                                        case 0x01:
                                            bSensor_W = true;
                                            break;
                                        case 0x03:
                                            bDPIValue_W = true;
                                            break;
                                        case 0x05:
                                            bDebouncingTime_W = true;
                                            break;
                                    }
                                    break;
                            }
                            break;
                        // Read replies for 0x52 queries. Values land in MouseData[Profile] using
                        // Profile as it stands when the reply is decoded, not when the query was
                        // sent.
                        case 0x52:
                            switch ((byte)GetFeatureData[2])
                            {
                                // Changes Profile itself, so every later decode and command
                                // targets the new entry. SetProfile's retry loop watches this
                                // value.
                                case 0x00:
                                    Profile = GetFeatureData[5];
                                    bProfile_R = true;
                                    break;
                                // Macro-index reply. Byte 5 names a button from 0xB0 to 0xB4, and
                                // byte 3 is copied into both ButtonData and
                                // ButtonData_CurrentMacro for that button. Any other byte 5 value
                                // stores nothing but still raises the flag. GetButtonData relies
                                // on this to find which buttons own a macro.
                                case 0x18:
                                    switch (GetFeatureData[5])
                                    {
                                        case 0xb0:
                                            MouseData[Profile].ButtonData[0] = MouseData[Profile].ButtonData_CurrentMacro[0] = GetFeatureData[3];
                                            break;
                                        case 0xb2:
                                            MouseData[Profile].ButtonData[2] = MouseData[Profile].ButtonData_CurrentMacro[2] = GetFeatureData[3];
                                            break;
                                        case 0xb1:
                                            MouseData[Profile].ButtonData[1] = MouseData[Profile].ButtonData_CurrentMacro[1] = GetFeatureData[3];
                                            break;
                                        case 0xb4:
                                            MouseData[Profile].ButtonData[4] = MouseData[Profile].ButtonData_CurrentMacro[4] = GetFeatureData[3];
                                            break;
                                        case 0xb3:
                                            MouseData[Profile].ButtonData[3] = MouseData[Profile].ButtonData_CurrentMacro[3] = GetFeatureData[3];
                                            break;
                                    }
                                    bMacroIndex_R = true;
                                    break;
                                case 0x20:
                                    // Button slot taken from the code echoed in byte 3. For
                                    // example, 0xB2 % 0xB0 = 2.
                                    int Temp_ButtonNumber = GetFeatureData[3] % 0xb0;
                                    // Byte 5 is the assigned function. 0x00 becomes the 0xFF
                                    // marker, 0xFF becomes the button's own code from
                                    // ButtonRealCode, and any other value is kept unchanged.
                                    // SetButton sends 0 for a target of 0xFF, so 0xFF survives a
                                    // write followed by a read.
                                    switch (GetFeatureData[5])
                                    {
                                        case 0x00:
                                            MouseData[Profile].ButtonData_Temp[Temp_ButtonNumber] = 0xff;
                                            break;
                                        case 0xff:
                                            MouseData[Profile].ButtonData_Temp[Temp_ButtonNumber] = MouseData[Profile].ButtonRealCode[Temp_ButtonNumber];
                                            break;
                                        default:
                                            MouseData[Profile].ButtonData_Temp[Temp_ButtonNumber] = GetFeatureData[5];
                                            break;
                                    }
                                    bButton_R = true;
                                    break;
                                // The level is stored only when bytes 3 and 4 are 00 FF, but the
                                // flag is raised either way. GetDPILevel therefore returns without
                                // a new value when those bytes differ.
                                case 0x41:
                                    if (GetFeatureData[3] == 0x00 && GetFeatureData[4] == 0xff)
                                    {
                                        MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                                    }
                                    bDPILevel_R = true;
                                    break;
                                case 0xf0:
                                    // Raw polling-rate code, the same kind of byte that
                                    // SetPollingRate sends.
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    bPollingRate_R = true;
                                    break;
                                case 0x94:
                                    switch (GetFeatureData[3])
                                    {
                                        case 0x01:
                                            // Lift is 0 when the high nibble of byte 10 is zero
                                            // and 2 otherwise. SetSensor_New writes 0x0F or 0x2F
                                            // there, which read back as 0 and 2.
                                            switch (GetFeatureData[10] >> 4)
                                            {
                                                case 0x00: MouseData[Profile].Lift = 0; break;
                                                default: MouseData[Profile].Lift = 2; break;
                                            }

                                            // Bit 0 of byte 12 is motion sync and bit 1 is angle
                                            // snap. For example, 0x8F is 143: 143 % 2 = 1 and 143
                                            // % 4 = 3, so both are set to 1.
                                            if (GetFeatureData[12] % 2 == 1)
                                                MouseData[Profile].MotionSync = 1;
                                            else
                                                MouseData[Profile].MotionSync = 0;

                                            if (GetFeatureData[12] % 4 == 2 || GetFeatureData[12] % 4 == 3)
                                                MouseData[Profile].AngleSnap = 1;
                                            else
                                                MouseData[Profile].AngleSnap = 0;

                                            bSensor_R = true;
                                            break;
                                        // Five DPI slots. Each has a low byte at 5, 9, 13, 17 or
                                        // 21, and the next byte holds a high part of 0, 1 or 2
                                        // that adds 0, 256 or 512. For example, low 0x2C with high
                                        // 0x01 gives 44 + 256 = 300. A high byte above 2 leaves
                                        // that slot's old value in place.
                                        case 0x03:
                                            if (GetFeatureData[6] == 0x00)
                                                MouseData[Profile].DPIData_Int[0] = GetFeatureData[5];
                                            else if (GetFeatureData[6] == 0x01)
                                                MouseData[Profile].DPIData_Int[0] = GetFeatureData[5] + 256;
                                            else if (GetFeatureData[6] == 0x02)
                                                MouseData[Profile].DPIData_Int[0] = GetFeatureData[5] + 512;

                                            if (GetFeatureData[10] == 0x00)
                                                MouseData[Profile].DPIData_Int[1] = GetFeatureData[9];
                                            else if (GetFeatureData[10] == 0x01)
                                                MouseData[Profile].DPIData_Int[1] = GetFeatureData[9] + 256;
                                            else if (GetFeatureData[10] == 0x02)
                                                MouseData[Profile].DPIData_Int[1] = GetFeatureData[9] + 512;

                                            if (GetFeatureData[14] == 0x00)
                                                MouseData[Profile].DPIData_Int[2] = GetFeatureData[13];
                                            else if (GetFeatureData[14] == 0x01)
                                                MouseData[Profile].DPIData_Int[2] = GetFeatureData[13] + 256;
                                            else if (GetFeatureData[14] == 0x02)
                                                MouseData[Profile].DPIData_Int[2] = GetFeatureData[13] + 512;

                                            if (GetFeatureData[18] == 0x00)
                                                MouseData[Profile].DPIData_Int[3] = GetFeatureData[17];
                                            else if (GetFeatureData[18] == 0x01)
                                                MouseData[Profile].DPIData_Int[3] = GetFeatureData[17] + 256;
                                            else if (GetFeatureData[18] == 0x02)
                                                MouseData[Profile].DPIData_Int[3] = GetFeatureData[17] + 512;

                                            if (GetFeatureData[22] == 0x00)
                                                MouseData[Profile].DPIData_Int[4] = GetFeatureData[21];
                                            else if (GetFeatureData[22] == 0x01)
                                                MouseData[Profile].DPIData_Int[4] = GetFeatureData[21] + 256;
                                            else if (GetFeatureData[22] == 0x02)
                                                MouseData[Profile].DPIData_Int[4] = GetFeatureData[21] + 512;

                                            bDPIValue_R = true;
                                            break;
                                        case 0x05:
                                            // The debounce byte is copied unchanged into the
                                            // current profile.
                                            MouseData[Profile].DebouncingTime = GetFeatureData[5];
                                            bDebouncingTime_R = true;
                                            break;
                                    }
                                    break;
                            }
                            break;
                        // Macro transfer replies. Sub-codes 0x10 and 0x11 answer GetMacro's first
                        // and later chunk reads, and 0x00 answers a write. The macro bytes are
                        // left in GetFeatureData for GetMacro to copy.
                        case 0x53:
                            if (GetFeatureData[2] == 0x10 || GetFeatureData[2] == 0x11)
                            {
                                bMacro_R = true;
                            }
                            else if ((byte)GetFeatureData[2] == 0x00)
                            {
                                bMacro_W = true;
                            }
                            break;
                    }
                }
            }
            catch (Exception er)
            {
                // The logged bytes come from SetFeatureData, the last command a caller built, not
                // from the report that failed.
                DataCenter._MainWindow.WriteLog("ReadInput : " + SetFeatureData[0].ToString() + " / " + SetFeatureData[1].ToString() + " : " + er.Message);
            }
        }
        #endregion

        #region 讀資料函式
        /// <summary>
        /// Polls the flag for roughly 2000 one-millisecond sleeps, which in practice takes longer
        /// because of timer granularity. It clears the flag on both success and timeout, so the
        /// next wait starts fresh, and returns whether the flag was raised. A reply that arrives
        /// after the timeout sets the flag early for the next wait on that same flag.
        /// </summary>
        private bool WaitRead(ref bool b)
        {
            for (int i = 0; i < 2000; i++)
            {
                if (b)
                {
                    break;
                }
                Thread.Sleep(1);
            }
            bool bGot = b;
            b = false;
            return bGot;
        }
        #endregion

        #region 偵測裝置
        /// <summary>
        /// Either of the two product IDs counts as connected, but Init and WriteOutput open only
        /// the first one: the second is the firmware-update mode, for which MainWindow starts the
        /// update instead of opening the settings page.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_GM51, PID_GM51, 0, 0) == 1)
                return true;
            if (HID_Basic.IsDeviceConnect(VID_GM51_1, PID_GM51_1, 0, 0) == 1)
                return true;
            return false;
        }
        #endregion

        #region Init Mouse
        /// <summary>
        /// Appends and never clears, so each call adds another 30 references to each list. Indexes
        /// 0 to 29 still point at the same arrays, and those are the indexes GetMacro and
        /// SetMacroData use.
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
        /// Opens the device only when MainWindow reports the GM51 type. Otherwise device keeps its
        /// current value, and a zero handle makes Init return false. On success it creates the
        /// three MouseData entries, starts a task that seeds the DPI values and builds the macro
        /// lists, and starts the reader thread if none exists yet.
        /// </summary>
        public bool Init()
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51)
            {
                device = HID_Basic.openMyDevice_Read(VID_GM51, PID_GM51, 0x01, 0x0, 1);
            }
            if (device != IntPtr.Zero)
            {
                #region 初始化數據
                MouseData[0] = new GM51W_Strust();
                MouseData[1] = new GM51W_Strust();
                MouseData[2] = new GM51W_Strust();

                // Init returns without waiting for this task, so the DPI defaults and the
                // MacroData lists are filled some time after Init has returned true.
                Task temp = Task.Run(() =>
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // The live and edited DPI arrays start at the same five values, which are
                        // also the values Reset writes.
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
                #endregion
                if (Thread_ReadInput == null)
                {
                    // The thread is marked as a background thread so it does not keep the process
                    // alive. It is started only after MouseData exists, because its decode
                    // branches index into MouseData.
                    Thread_ReadInput = new Thread(new ThreadStart(this.ReadInput));
                    Thread_ReadInput.IsBackground = true;
                    Thread_ReadInput.Start();
                    DataCenter._MainWindow.WriteLog("ReadInput Thread Start");
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region 啟動自定義
        /// <summary>
        /// Sends 41 80 and waits for the reader to raise bEn. SetProfile, Restart, GetSensor_New
        /// and SetSensor_New call this before sending their own command.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x41;
            SetFeatureData[0x02] = 0x80;
            WriteOutput();
            WaitRead(ref bEn);
        }
        #endregion

        #region 關閉自定義
        /// <summary>
        /// Sends 41 00, waits for bDis, then pauses another 100 ms before the caller continues.
        /// </summary>
        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x41;
            SetFeatureData[0x02] = 0x00;
            WriteOutput();
            WaitRead(ref bDis);
            Thread.Sleep(100);
        }
        #endregion

        #region Save
        /// <summary>
        /// Asks the device to store the current settings (0x50/0x55). The reader thread takes the
        /// echo 50 55 and raises bSave; the request is resent until it does, until the mouse is
        /// no longer connected, or 3 times, as each wait takes 2 s or more behind the load popup.
        /// </summary>
        public void Save()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x50;
            SetFeatureData[0x02] = 0x55;
            // Clears a confirmation left over from an earlier save, so it cannot count for this
            // request.
            bSave = false;
            WriteOutput();
            Thread.Sleep(10);
            int iRetry = 0;
            // WaitRead runs first in the condition. On a timeout with the mouse still present,
            // iRetry++ < 3 passes for 0, 1 and 2, which allows three resends and four waits at
            // most. A disconnect ends the loop at once.
            while (!WaitRead(ref bSave) && IsDeviceConnect() && iRetry++ < 3)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[0x01] = 0x50;
                SetFeatureData[0x02] = 0x55;
                WriteOutput();
                Thread.Sleep(10);
            }
            // Returns nothing, whether or not bSave was seen.
            Thread.Sleep(100);
        }
        #endregion

        #region 讀取軟體版本
        /// <summary>
        /// Talks to device directly instead of using WriteOutput and the flags. It writes 12 20,
        /// reads one report itself, and repeats until a report echoes 12 20. The loop runs at most
        /// 101 more rounds, with temp going from 0 to 100. If no echo arrives, Version is built
        /// from whatever the last report held.
        /// </summary>
        public string GetFWVersion()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x12;
            SetFeatureData[0x02] = 0x20;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);
            int temp = 0;
            while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[0x01] = 0x12;
                SetFeatureData[0x02] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
                if (temp >= 100)
                {
                    break;
                }
                temp++;
            }
            // Uses the same character positions as ReadInput's 0x12 branch, so both paths format
            // Version the same way.
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." +
                               Convert.ToChar(GetFeatureData[15]).ToString() +
                               Convert.ToChar(GetFeatureData[17]).ToString() + "." +
                               Convert.ToChar(GetFeatureData[21]).ToString() +
                               Convert.ToChar(GetFeatureData[23]).ToString();
            return Version;
        }
        #endregion

        #region 讀取按鍵屬性
        /// <summary>
        /// Rebuilds ButtonData for the current profile in two passes. First, all 30 macro slots are
        /// queried so the reader can record which buttons own a macro. Then each button without one
        /// is asked for its assigned function. With no replies at all, this makes 35 waits of about
        /// 2 s each.
        /// </summary>
        public void GetButtonData()
        {
            // 0xB0~0xB4 => Button 1~5
            for (int i = 0; i < 5; i++)
            {
                // 0xFF marks a button with no macro found yet. A 0x52/0x18 reply naming the button
                // replaces it with byte 3 of that reply.
                MouseData[Profile].ButtonData[i] = 0xff;
            }

            // Queries slots 0 to 29 with the slot number in byte 3. The reader stores each reply
            // whose byte 5 names a button from 0xB0 to 0xB4.
            for (byte i = 0x00; i < 30; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[0x01] = 0x52;
                SetFeatureData[0x02] = 0x18;
                SetFeatureData[0x03] = i;
                WriteOutput();
                WaitRead(ref bMacroIndex_R);
            }

            // A button still at 0xFF gets a 0x52/0x20 query with its own code, and the reader
            // fills ButtonData_Temp from byte 5 of the reply. Other buttons copy their macro value
            // into ButtonData_Temp. Either way, ButtonData ends equal to ButtonData_Temp, and a
            // timed-out query leaves the older ButtonData_Temp value in place.
            for (byte i = 0; i < 5; i++)
            {
                if (MouseData[Profile].ButtonData[i] == 0xff) // 等於 0xff 代表要尋找的按鍵列為沒有指定Macro
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[0x01] = 0x52;
                    SetFeatureData[0x02] = 0x20;
                    SetFeatureData[0x03] = MouseData[Profile].ButtonRealCode[i];
                    WriteOutput();
                    WaitRead(ref bButton_R);
                }
                else
                {
                    MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonData[i];
                }

                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonData_Temp[i];
            }
        }
        #endregion

        #region 設定按鍵屬性
        /// <summary>
        /// Assigns function Target to button code Source using 51 20, with the code in byte 3 and
        /// the target in byte 5. A target of 0xFF is sent as 0, which the reader turns back into
        /// 0xFF on a read. Byte 6 is 1 only for the four DPIFunction codes 0xE8 to 0xEB, and 0 for
        /// every other target.
        /// </summary>
        public void SetButton(byte Source, byte Target)
        {
            if (Target == 0xff) Target = 0;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x51; 
            SetFeatureData[0x02] = 0x20; 
            SetFeatureData[0x03] = Source; 
            SetFeatureData[0x05] = Target; 
            SetFeatureData[0x06] = (byte)(Target == 0xe8 ||
                                          Target == 0xe9 ||
                                          Target == 0xea ||
                                          Target == 0xeb ? 0x01 : 0x00);
            WriteOutput();
            WaitRead(ref bButton_W);
        }
        #endregion

        #region 配置檔(Profile)
        /// <summary>
        /// Switches remote control on, then sends 51 with byte 2 left at 0 and the wanted profile
        /// in byte 5. It then re-reads the profile up to 10 times until the reader's Profile equals
        /// the request. If Profile already matches, no read-back is made; after 10 tries it returns
        /// regardless.
        /// </summary>
        public void SetProfile(byte profile)
        {
            EnableRemoteControl();
            int temp = 0;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x51; 
            SetFeatureData[0x05] = profile;
            WriteOutput();
            WaitRead(ref bProfile_W);
            while (Profile != profile && temp < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[0x01] = 0x52;
                WriteOutput();
                WaitRead(ref bProfile_R);
                temp++;
                Thread.Sleep(10);
            }
        }
        /// <summary>
        /// Sends 52 with sub-command 0. The reply sets Profile through the reader, so this call can
        /// change which MouseData entry later commands use.
        /// </summary>
        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x52;
            WriteOutput();
            WaitRead(ref bProfile_R);
        }
        #endregion

        #region 還原預設值
        /// <summary>
        /// Runs two device steps in order, each waited for: 41 01, then after 20 ms, 50 10 with
        /// byte 5 set to 1. Afterwards the local copy is rebuilt without reading the device. All
        /// three profiles get new instances with DPI level 2, the same five DPI values Init seeds,
        /// angle snap, lift and motion sync off, polling code 1, and buttons 0xB0 to 0xB4.
        /// </summary>
        public void Reset()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x41; 
            SetFeatureData[0x02] = 0x01; 
            WriteOutput();
            WaitRead(ref bRe);
            Thread.Sleep(20);

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x50; 
            SetFeatureData[0x02] = 0x10; 
            SetFeatureData[0x05] = 0x01; 
            WriteOutput();
            WaitRead(ref bReset);

            MouseData[0] = new GM51W_Strust();
            MouseData[1] = new GM51W_Strust();
            MouseData[2] = new GM51W_Strust();
            for (int i = 0; i < 3; i++)
            {
                MouseData[i].Data_Init = true;
                MouseData[i].DPILevel = MouseData[i].DPILevel_cur = MouseData[i].DPILevel_temp = 0x02;
                MouseData[i].DPIData_Int[0] = MouseData[i].DPIData_Int_temp[0] = 7;
                MouseData[i].DPIData_Int[1] = MouseData[i].DPIData_Int_temp[1] = 15;
                MouseData[i].DPIData_Int[2] = MouseData[i].DPIData_Int_temp[2] = 31;
                MouseData[i].DPIData_Int[3] = MouseData[i].DPIData_Int_temp[3] = 63;
                MouseData[i].DPIData_Int[4] = MouseData[i].DPIData_Int_temp[4] = 127;
                MouseData[i].AngleSnap_temp = MouseData[i].AngleSnap = 0;
                MouseData[i].Lift_temp = MouseData[i].Lift = 0;
                MouseData[i].MotionSync_Temp = MouseData[i].MotionSync = 0;
                MouseData[i].PollingRate_Temp = MouseData[i].PollingRate = 1;
                MouseData[i].ButtonData[0] = MouseData[i].ButtonData_Temp[0] = (byte)0xb0;
                MouseData[i].ButtonData[1] = MouseData[i].ButtonData_Temp[1] = (byte)0xb1;
                MouseData[i].ButtonData[2] = MouseData[i].ButtonData_Temp[2] = (byte)0xb2;
                MouseData[i].ButtonData[3] = MouseData[i].ButtonData_Temp[3] = (byte)0xb3;
                MouseData[i].ButtonData[4] = MouseData[i].ButtonData_Temp[4] = (byte)0xb4;
            }
            Thread.Sleep(100);
            // Only the current profile's buttons are then overwritten with ButtonRealCode. The
            // other two profiles keep the codes 0xB0 to 0xB4.
            for (int i = 0; i < 5; i++)
            {
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonRealCode[i];
                MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonRealCode[i];
            }
        }
        #endregion

        #region Restart
        /// <summary>
        /// Sends 11 01 after enabling remote control and returns without waiting, because ReadInput
        /// has no branch for command 0x11.
        /// </summary>
        public void Restart()
        {
            EnableRemoteControl();
            Thread.Sleep(10);
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x11; 
            SetFeatureData[0x02] = 0x01; 
            WriteOutput();
        }
        #endregion

        #region DisableMacro(停用指定的巨集功能)
        /// <summary>
        /// Button is a code from 0xB0 to 0xB4. For example, 0xB3 % 0xB0 = 3 selects slot 3, whose
        /// macro number came from the last macro-index read. That number goes in byte 3, with 0xFF
        /// in byte 5 and 0x3F in byte 6.
        /// </summary>
        public void DisableMacro(byte Button)
        {
            byte temp = MouseData[Profile].ButtonData_CurrentMacro[Button % 0xb0];

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x51;
            SetFeatureData[0x02] = 0x18;
            SetFeatureData[0x03] = temp; // Key
            SetFeatureData[0x05] = 0xff;
            SetFeatureData[0x06] = 0x3f;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }
        #endregion

        #region SetMacroIndex(設定巨集功能索引值)
        /// <summary>
        /// Binds a macro to Button. Byte 3 takes ButtonData at Button % 0xB0, so that entry must
        /// already hold the macro number before the call. Byte 5 carries the button code itself and
        /// byte 6 is 0x3C.
        /// </summary>
        public void SetMacroIndex(byte Button)
        {
            byte temp = MouseData[Profile].ButtonData[Button % 0xb0];
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x51;
            SetFeatureData[0x02] = 0x18;
            SetFeatureData[0x03] = temp; // Key
            SetFeatureData[0x05] = Button;
            SetFeatureData[0x06] = 0x3c;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }
        #endregion

        #region 設定巨集
        /// <summary>
        /// Uploads GM51MacroLength entries from MacroData in packets of up to ten 4-byte entries.
        /// Byte 2 is 0 on the first packet and 1 after it, and byte 3 holds the entry count. For
        /// example, 23 entries send counts 10, 10 and 3 from MacroData[0] to MacroData[2]. A byte
        /// length of at most 255 needs 26 packets, which fits within the 30 arrays. No packet waits
        /// for an acknowledgement; 10 ms sleeps pace them.
        /// </summary>
        public void SetMacroData()
        {
            int Length = GM51MacroLength;
            int MacroData_Index = 0;
            if (Length > 0)
            {
                while (Length > 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[0x01] = 0x53;
                    SetFeatureData[0x02] = (byte)((MacroData_Index == 0) ? 0x00 : 0x01);
                    SetFeatureData[0x03] = (byte)((Length >= 10) ? 10 : Length);
                    // Length can go negative on the last packet, for example 3 - 10 = -7, and that
                    // ends the loop.
                    Length -= 10;
                    // Bytes 5 to 44 take all 40 bytes of the array, including any bytes past the
                    // counted entries in the last packet.
                    for (int j = 5; j < 45; j++)
                    {
                        SetFeatureData[j] = MacroData[MacroData_Index][j - 5];
                    }
                    MacroData_Index++;
                    WriteOutput();
                    Thread.Sleep(10);
                }
            }
            else if (Length == 0)
            {
                // A zero length still sends one packet with count 0 carrying MacroData[0]. A byte
                // length can never be negative, so this branch covers every case the first one
                // does not.
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[0x01] = 0x53;
                SetFeatureData[0x02] = (byte)((MacroData_Index == 0) ? 0x00 : 0x01);
                SetFeatureData[0x03] = (byte)((Length >= 10) ? 10 : Length);
                Length = Length - 10;
                for (int j = 5; j < 45; j++)
                {
                    SetFeatureData[j] = MacroData[MacroData_Index][j - 5];
                }
                MacroData_Index++;
                WriteOutput();
                Thread.Sleep(10);
            }

            // A closing packet, 53 01 01 with 0xFC in byte 6, follows the data in every case.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x53;
            SetFeatureData[0x02] = 0x01;
            SetFeatureData[0x03] = 0x01;
            SetFeatureData[0x06] = 0xFC;
            WriteOutput();
            Thread.Sleep(10);
        }
        #endregion

        #region 讀取巨集

        /// <summary>
        /// Reads the macro stored at MacroIndex into MacroData and sets GM51MacroLength to the
        /// number of entries read. It selects the macro with 52 18, fetches the first chunk with 53
        /// 10 0A and later chunks with 53 11 0A, each holding ten 4-byte entries. Reading stops at
        /// the first entry whose type byte is neither 0x3C nor 0x5C.
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {
            int i;
            bool bData = false;

            // All 30 arrays are cleared first, so nothing from a previous, longer macro remains
            // after the end marker.
            for (i = 0; i < 30; i++)
            {
                Array.Clear(MacroData[i], 0, 40);
            }

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x52;
            SetFeatureData[0x02] = 0x18;
            SetFeatureData[0x03] = MacroIndex;
            WriteOutput();
            Thread.Sleep(10);
            // This reply also passes through the reader's 0x18 branch, which updates ButtonData
            // when byte 5 names a button.
            WaitRead(ref bMacroIndex_R);

            int iUpDownCount = 0;
            bData = false;

            #region 讀巨集前10筆資料
            Array.Clear(MacroData[0], 0, 40);
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x53;
            SetFeatureData[0x02] = 0x10;
            SetFeatureData[0x03] = 0x0a;
            WriteOutput();
            Thread.Sleep(10);
            WaitRead(ref bMacro_R);
            // Entries start at bytes 5, 9 and so on up to 41, and byte j+1 is each entry's type.
            // The end entry's first byte is copied before the break, and its other three bytes
            // stay zero.
            for (int j = 5; j <= 44; j++)
            {
                MacroData[0][j - 5] = GetFeatureData[j];
                if ((j - 5) % 4 == 0) // Read
                {
                    // Type
                    if (GetFeatureData[j + 1] != 0x3c && GetFeatureData[j + 1] != 0x5c)
                    {
                        bData = true;
                        break;
                    }
                    else
                    {
                        iUpDownCount++;
                    }
                }
            }
            #endregion
            #region 一次讀30筆巨集
            // Later chunks are fetched only while no end marker has been seen, at most 29 more.
            if (bData == false)
            {
                for (i = 1; i < 30; i++)
                {
                    Array.Clear(MacroData[i], 0, 40);
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[0x01] = 0x53;
                    SetFeatureData[0x02] = 0x11;
                    SetFeatureData[0x03] = 0x0a;
                    WriteOutput();
                    Thread.Sleep(10);
                    WaitRead(ref bMacro_R);
                    for (int j = 5; j <= 44; j++)
                    {
                        MacroData[i][j - 5] = GetFeatureData[j];
                        if ((j - 5) % 4 == 0) // Read
                        {
                            // Type
                            if (GetFeatureData[j + 1] != 0x3c && GetFeatureData[j + 1] != 0x5c)
                            {
                                bData = true;
                                break;
                            }
                            else
                            {
                                iUpDownCount++;
                            }
                        }
                    }
                    if (bData == true)
                        break;
                }
            }
            #endregion

            // The cast keeps the low 8 bits. Up to 300 entries can be counted, and 300, for
            // example, becomes 44.
            GM51MacroLength = (byte)iUpDownCount;
        }
        #endregion

        #region Send
        /// <summary>
        /// Parses str as hex pairs into bytes 1 onward. For example, "5294" sets byte 1 to 0x52 and
        /// byte 2 to 0x94. An odd last character is ignored, a non-hex pair throws FormatException,
        /// and more than 128 characters throws IndexOutOfRangeException on the 65-byte buffer.
        /// </summary>
        public void send(string str)
        {
            Array.Clear(SetFeatureData, 0, 65);

            for (int i = 0; i < str.Length / 2; i++)
            {
                string n = str[i * 2] + str[i * 2 + 1].ToString();
                SetFeatureData[i + 1] = Convert.ToByte(n, 16);
            }

            WriteOutput();

            // Prints sent bytes 1 to 64 on the left and GetFeatureData bytes 1 to 64 on the right,
            // eight per row. Nothing waits for a reply, so the right side shows the last report
            // the reader stored. Values below 0x10 get a leading zero; for example, 0x5 prints as
            // " 05".
            for (int Row = 0; Row < 8; Row++)
            {
                for (int CC = 0; CC < 8; CC++)
                {
                    if (SetFeatureData[Row * 8 + CC + 1] < 0x10)
                        Console.Write(string.Format(" 0{0:X}", SetFeatureData[Row * 8 + CC + 1]));
                    else
                        Console.Write(string.Format("{0,3:X}", SetFeatureData[Row * 8 + CC + 1]));
                }

                Console.Write("   |   ");
                for (int j = 0; j < 8; j++)
                {
                    if (GetFeatureData[Row * 8 + j + 1] < 0x10)
                        Console.Write(string.Format(" 0{0:X}", GetFeatureData[Row * 8 + j + 1]));
                    else
                        Console.Write(string.Format("{0,3:X}", GetFeatureData[Row * 8 + j + 1]));
                }
                Console.WriteLine();
            }
            Console.WriteLine();
        }
        #endregion

        #region GetSensor
        /// <summary>
        /// Older sensor query (0x52/0x40), sent through WriteOutput. The reader has no
        /// 0x52/0x40 decode, so only the 0x94 path fills sensor values.
        /// </summary>
        public void GetSensor()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x52;
            SetFeatureData[0x02] = 0x40;
            WriteOutput();
            WaitRead(ref bSensor_R);
        }
        /// <summary>
        /// Sends 52 94 01 and waits for bSensor_R. The reader raises that flag after decoding lift,
        /// motion sync and angle snap into MouseData[Profile].
        /// </summary>
        public void GetSensor_New()
        {
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x52;
            SetFeatureData[0x02] = 0x94;
            SetFeatureData[0x03] = 0x01;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " + SetFeatureData[1].ToString("X2") + "  " + SetFeatureData[2].ToString("X2"));
            WriteOutput();
            WaitRead(ref bSensor_R);
        }
        #endregion

        #region SetSensor
        /// <summary>
        /// Encodes the edited sensor values. Byte 10 is 0x0F when Lift_temp is 0 and 0x2F
        /// otherwise, and byte 11 is fixed at 0x89.
        /// </summary>
        public void SetSensor_New()
        {
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x51;
            SetFeatureData[0x02] = 0x94;
            SetFeatureData[0x03] = 0x01;

            if (MouseData[Profile].Lift_temp == 0)
                SetFeatureData[10] = 0x0f;
            else
                SetFeatureData[10] = 0x2f;
            SetFeatureData[11] = 0x89;
            // The buffer was just cleared, so += gives 0x8C. Motion sync adds 1 and angle snap
            // adds 2, each only when its temp value is exactly 1. For example, both on gives 0x8F,
            // which ReadInput decodes back as both on.
            SetFeatureData[12] += 0x8C;

            if (MouseData[Profile].MotionSync_Temp == 1)
                SetFeatureData[12] += 0x01;

            if (MouseData[Profile].AngleSnap_temp == 1)
                SetFeatureData[12] += 0x02;

            DataCenter._MainWindow.WriteLog("[ Write Command ]  " +
                        SetFeatureData[1].ToString("X2") + "  " +
                        SetFeatureData[2].ToString("X2") + "  " +
                        SetFeatureData[3].ToString("X2") + "  " +
                        SetFeatureData[4].ToString("X2") + "  " +
                        SetFeatureData[5].ToString("X2") + "  " +
                        SetFeatureData[6].ToString("X2") + "  " +
                        SetFeatureData[7].ToString("X2") + "  " +
                        SetFeatureData[8].ToString("X2") + "  " +
                        SetFeatureData[9].ToString("X2") + "  " +
                        SetFeatureData[10].ToString("X2") + "  " +
                        SetFeatureData[11].ToString("X2") + "  " +
                        SetFeatureData[12].ToString("X2"));
            WriteOutput();
            WaitRead(ref bSensor_W);
        }
        #endregion

        #region SetDPILevel
        /// <summary>
        /// Writes DPILevel_temp for the current profile in byte 5, with 00 FF in bytes 3 and 4 and
        /// 0x05 in byte 6. The reader raises bDPILevel_W only when the acknowledgement echoes 00
        /// FF.
        /// </summary>
        public void SetDPILevel()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x51;
            SetFeatureData[0x02] = 0x41;
            SetFeatureData[0x03] = 0x00;
            SetFeatureData[0x04] = 0xff;
            SetFeatureData[0x05] = MouseData[Profile].DPILevel_temp;
            SetFeatureData[0x06] = 0x05;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " +
                        SetFeatureData[1].ToString("X2") + "  " +
                        SetFeatureData[2].ToString("X2") + "  " +
                        SetFeatureData[3].ToString("X2") + "  " +
                        SetFeatureData[4].ToString("X2") + "  " +
                        SetFeatureData[5].ToString("X2") + "  " +
                        SetFeatureData[6].ToString("X2"));
            WriteOutput();
            WaitRead(ref bDPILevel_W);
        }
        #endregion

        #region GetDPILevel
        /// <summary>
        /// Asks with the same 00 FF selector. The reader stores byte 5 of the reply in
        /// DPILevel_cur, not in DPILevel or DPILevel_temp.
        /// </summary>
        public void GetDPILevel()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x52;
            SetFeatureData[0x02] = 0x41;
            SetFeatureData[0x03] = 0x00;
            SetFeatureData[0x04] = 0xff;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " +
                         SetFeatureData[1].ToString("X2") + "  " +
                         SetFeatureData[2].ToString("X2") + "  " +
                         SetFeatureData[3].ToString("X2") + "  " +
                         SetFeatureData[4].ToString("X2"));
            WriteOutput();
            WaitRead(ref bDPILevel_R);

        }
        #endregion

        #region SetDPIValue
        /// <summary>
        /// Splits each of the five DPIData_Int_temp values into a low byte and a high part of 0, 1
        /// or 2, and writes that pair twice in a row; slot n uses bytes 5+4n to 8+4n. For example,
        /// 300 gives 44 (0x2C) with high part 1, so bytes 5 to 8 read 2C 01 2C 01. Values of 768 or
        /// more, or below 0, make Convert.ToByte throw OverflowException before anything is sent.
        /// </summary>
        public void SetDPIValue()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x51;
            SetFeatureData[0x02] = 0x94;
            SetFeatureData[0x03] = 0x03;

            if (MouseData[Profile].DPIData_Int_temp[0] >= 512)
            {
                SetFeatureData[0x05] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 512);
                SetFeatureData[0x06] = 0x02;
                // The copy in bytes 7 and 8 repeats bytes 5 and 6. ReadInput reads back only the
                // first pair of each slot.
                SetFeatureData[0x07] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 512);
                SetFeatureData[0x08] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[0] >= 256)
            {
                SetFeatureData[0x05] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 256);
                SetFeatureData[0x06] = 0x01;
                SetFeatureData[0x07] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0] - 256);
                SetFeatureData[0x08] = 0x01;
            }
            else
            {
                SetFeatureData[0x05] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0]);
                SetFeatureData[0x06] = 0x00;
                SetFeatureData[0x07] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[0]);
                SetFeatureData[0x08] = 0x00;
            }
            if (MouseData[Profile].DPIData_Int_temp[1] >= 512)
            {
                SetFeatureData[0x09] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 512);
                SetFeatureData[0x0a] = 0x02;
                SetFeatureData[0x0b] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 512);
                SetFeatureData[0x0c] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[1] >= 256)
            {
                SetFeatureData[0x09] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 256);
                SetFeatureData[0x0a] = 0x01;
                SetFeatureData[0x0b] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1] - 256);
                SetFeatureData[0x0c] = 0x01;
            }
            else
            {
                SetFeatureData[0x09] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1]);
                SetFeatureData[0x0a] = 0x00;
                SetFeatureData[0x0b] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[1]);
                SetFeatureData[0x0c] = 0x00;
            }
            if (MouseData[Profile].DPIData_Int_temp[2] >= 512)
            {
                SetFeatureData[0x0d] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 512);
                SetFeatureData[0x0e] = 0x02;
                SetFeatureData[0x0f] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 512);
                SetFeatureData[0x10] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[2] >= 256)
            {
                SetFeatureData[0x0d] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 256);
                SetFeatureData[0x0e] = 0x01;
                SetFeatureData[0x0f] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2] - 256);
                SetFeatureData[0x10] = 0x01;
            }
            else
            {
                SetFeatureData[0x0d] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2]);
                SetFeatureData[0x0e] = 0x00;
                SetFeatureData[0x0f] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[2]);
                SetFeatureData[0x10] = 0x00;
            }
            if (MouseData[Profile].DPIData_Int_temp[3] >= 512)
            {
                SetFeatureData[0x11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 512);
                SetFeatureData[0x12] = 0x02;
                SetFeatureData[0x13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 512);
                SetFeatureData[0x14] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[3] >= 256)
            {
                SetFeatureData[0x11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 256);
                SetFeatureData[0x12] = 0x01;
                SetFeatureData[0x13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3] - 256);
                SetFeatureData[0x14] = 0x01;
            }
            else
            {
                SetFeatureData[0x11] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3]);
                SetFeatureData[0x12] = 0x00;
                SetFeatureData[0x13] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[3]);
                SetFeatureData[0x14] = 0x00;
            }
            if (MouseData[Profile].DPIData_Int_temp[4] >= 512)
            {
                SetFeatureData[0x15] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 512);
                SetFeatureData[0x16] = 0x02;
                SetFeatureData[0x17] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 512);
                SetFeatureData[0x18] = 0x02;
            }
            else if (MouseData[Profile].DPIData_Int_temp[4] >= 256)
            {
                SetFeatureData[0x15] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 256);
                SetFeatureData[0x16] = 0x01;
                SetFeatureData[0x17] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4] - 256);
                SetFeatureData[0x18] = 0x01;
            }
            else
            {
                SetFeatureData[0x15] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4]);
                SetFeatureData[0x16] = 0x00;
                SetFeatureData[0x17] = Convert.ToByte(MouseData[Profile].DPIData_Int_temp[4]);
                SetFeatureData[0x18] = 0x00;
            }

            // Logs bytes 1 to 24, which covers all five slots up to byte 0x18.
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " +
                         SetFeatureData[1].ToString("X2") + "  " +
                         SetFeatureData[2].ToString("X2") + "  " +
                         SetFeatureData[3].ToString("X2") + "  " +
                         SetFeatureData[4].ToString("X2") + "  " +
                         SetFeatureData[5].ToString("X2") + "  " +
                         SetFeatureData[6].ToString("X2") + "  " +
                         SetFeatureData[7].ToString("X2") + "  " +
                         SetFeatureData[8].ToString("X2") + "  " +
                         SetFeatureData[9].ToString("X2") + "  " +
                         SetFeatureData[10].ToString("X2") + "  " +
                         SetFeatureData[11].ToString("X2") + "  " +
                         SetFeatureData[12].ToString("X2") + "  " +
                         SetFeatureData[13].ToString("X2") + "  " +
                         SetFeatureData[14].ToString("X2") + "  " +
                         SetFeatureData[15].ToString("X2") + "  " +
                         SetFeatureData[16].ToString("X2") + "  " +
                         SetFeatureData[17].ToString("X2") + "  " +
                         SetFeatureData[18].ToString("X2") + "  " +
                         SetFeatureData[19].ToString("X2") + "  " +
                         SetFeatureData[20].ToString("X2") + "  " +
                         SetFeatureData[21].ToString("X2") + "  " +
                         SetFeatureData[22].ToString("X2") + "  " +
                         SetFeatureData[23].ToString("X2") + "  " +
                         SetFeatureData[24].ToString("X2"));
            WriteOutput();
            WaitRead(ref bDPIValue_W);
        }
        #endregion

        #region GetDPIValue
        /// <summary>
        /// ReadInput decodes the reply into DPIData_Int of the current profile. DPIData_Int_temp,
        /// the array SetDPIValue sends, is not touched.
        /// </summary>
        public void GetDPIValue()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x52;
            SetFeatureData[0x02] = 0x94;
            SetFeatureData[0x03] = 0x03;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " +
                         SetFeatureData[1].ToString("X2") + "  " +
                         SetFeatureData[2].ToString("X2") + "  " +
                         SetFeatureData[3].ToString("X2"));
            WriteOutput();
            WaitRead(ref bDPIValue_R);

        }
        #endregion

        #region GetPollingRate
        /// <summary>
        /// The reader copies byte 5 of the reply into PollingRate of the current profile as a raw
        /// code.
        /// </summary>
        public void GetPollingRate()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x52;
            SetFeatureData[0x02] = 0xf0;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " +
                         SetFeatureData[1].ToString("X2") + "  " +
                         SetFeatureData[2].ToString("X2"));
            WriteOutput();
            WaitRead(ref bPollingRate_R);
        }
        #endregion

        #region SetPollingRate
        /// <summary>
        /// Sends the code in byte 5 and waits for the 51 F0 acknowledgement. MouseData is not
        /// updated here.
        /// </summary>
        public void SetPollingRate(byte pollingRate)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x51;
            SetFeatureData[0x02] = 0xf0;
            SetFeatureData[0x05] = pollingRate;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " +
                         SetFeatureData[1].ToString("X2") + "  " +
                         SetFeatureData[2].ToString("X2") + "  " +
                         SetFeatureData[3].ToString("X2") + "  " +
                         SetFeatureData[4].ToString("X2") + "  " +
                         SetFeatureData[5].ToString("X2"));
            WriteOutput();
            WaitRead(ref bPollingRate_W);
        }
        #endregion

        #region Set-Get DebouncingTime
        /// <summary>
        /// Raised by ReadInput for 0x52/0x94/0x05 replies and 0x51/0x94/0x05 acknowledgements
        /// respectively, and cleared by WaitRead.
        /// </summary>
        public bool bDebouncingTime_R;
        public bool bDebouncingTime_W;
        /// <summary>
        /// Sends 51 94 05 with the value in byte 5, waits for the acknowledgement, and then pauses
        /// 10 ms more.
        /// </summary>
        public void SetDebouncingTime(byte DebouncingTime)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x51;
            SetFeatureData[0x02] = 0x94;
            SetFeatureData[0x03] = 0x05;
            SetFeatureData[0x05] = DebouncingTime;

            DataCenter._MainWindow.WriteLog("[ Write Command ]  " +
                         SetFeatureData[1].ToString("X2") + "  " +
                         SetFeatureData[2].ToString("X2") + "  " +
                         SetFeatureData[3].ToString("X2") + "  " +
                         SetFeatureData[4].ToString("X2") + "  " +
                         SetFeatureData[5].ToString("X2"));
            WriteOutput();
            WaitRead(ref bDebouncingTime_W);
            Thread.Sleep(10);
        }
        /// <summary>
        /// The reader stores byte 5 of the reply in DebouncingTime of the current profile.
        /// </summary>
        public void GetDebouncingTime()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0x01] = 0x52;
            SetFeatureData[0x02] = 0x94;
            SetFeatureData[0x03] = 0x05;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " +
                         SetFeatureData[1].ToString("X2") + "  " +
                         SetFeatureData[2].ToString("X2") + "  " +
                         SetFeatureData[3].ToString("X2"));
            WriteOutput();
            WaitRead(ref bDebouncingTime_R);
        }
        #endregion

        #region Mouse Enum Data


        /// <summary>
        /// These four codes are exactly the targets for which SetButton sets byte 6 to 1.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xe8,
            DPI_DEC = 0xe9,
            DPI_INC_Cycle = 0xea,
            DPI_DEC_Cycle = 0xeb,
        }

        //Media event
        public enum MediaFunction : byte
        {
            /// <summary>
            /// Byte-backed like DPIFunction, so each member casts directly to one SetFeatureData
            /// byte.
            /// </summary>
            PLAY_PAUSE = 0xf0,
            STOP = 0xf1,
            PRE_TRACK = 0xf2,
            NEXT_TRACK = 0xf3,
            MUTE = 0xf4,
            VOL_DEC = 0xf5,
            VOL_INC = 0xf6,
        }
        #endregion 

        /// <summary>
        /// Carries a single button number as a byte.
        /// </summary>
        public class ButtonDataEventArgs : EventArgs
        {
            public byte ButtonNum { get; set; }
        }
    }
}
