/*
 * Drives a five-button HID mouse through numbered command reports and keeps its settings (profile,
 * button mapping, macros, polling rate, DPI and sensor options) in public fields. Every command
 * method clears SetFeatureData, fills the command byte at index 1 and the subcommand at index 2,
 * and sends it with WriteOutput. A background ReadInput thread reads each reply into
 * GetFeatureData, copies any values it carries into the fields, and raises a matching flag.
 * WaitRead then polls that flag. Init must run first: it opens the read handle and starts
 * ReadInput, while the separate command handle opens on the first write.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Dynamic
{
    public class Class_Mouse_GM41
    {
    #region 變數

        /// <summary>
        /// This handle is read by the ReadInput thread. Init replaces it.
        /// </summary>
        IntPtr device = IntPtr.Zero;
        // Commands go out on a handle of their own, while ReadInput waits on device.
        IntPtr commandDevice = IntPtr.Zero;
        /// <summary>
        /// Only IsDeviceConnect checks the second ID pair; Init and WriteOutput open only
        /// VID_GM41/PID_GM41.
        /// </summary>
        public ushort VID_GM41 = 0xdb0;
        public ushort PID_GM41 = 0xd41;
        public ushort VID_GM41_1 = 0xdb0;
        public ushort PID_GM41_1 = 0xf41;

        /// <summary>
        /// ReadInput fills this from a version reply in the form "d.dd.dd", one character per byte.
        /// It stays empty until GetVersion gets an answer.
        /// </summary>
        public string Version = "";

        /// <summary>
        /// The outgoing report buffer, shared by every command method, so only one command can be
        /// built at a time. Index 0 is never set by the commands. Bytes 1 and 2 hold command and
        /// subcommand, byte 3 usually holds an index or count, and values start at byte 5.
        /// </summary>
        byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// ReadInput overwrites this on every report. GetMacro and send read it directly
        /// afterwards, so it always holds the most recent reply, whichever command that answered.
        /// </summary>
        byte[] GetFeatureData = new byte[65];
        byte[] GetFeedbackData = new byte[65];

        /// <summary>
        /// Created once by the first successful Init and never restarted. It runs ReadInput's
        /// endless loop as a background thread, so it does not keep the process alive.
        /// </summary>
        public Thread Thread_ReadInput = null;

#pragma warning disable 0414
        bool bEn = false, bDis = false, bVer = false, bProfile_R = false, bProfile_W = false, bButton_R = false, bButton_W = false, bMacroIndex_R = false, bMacroIndex_W = false, bMacro_R = false, bMacro_W = false, bPollingRate_R = false, bPollingRate_W = false,
                    bSensor_R = false, bSensor_W = false, bSave = false, bReset = false;
#pragma warning restore 0414
        /// <summary>
        /// Updated by ReadInput from byte 5 of a profile reply. SetProfile compares it with the
        /// requested profile to decide whether to ask again.
        /// </summary>
        public byte Profile = 0;
        public byte ButtonNumber = 0, Temp_ButtonNumber = 0, CurrentButtonData = 0;
        public string GM41MacroKey = "", GM41MacroData = "";
        /// <summary>
        /// MaxMacroNumber is 200, which equals the capacity of MacroData: 20 chunks of 10 four-byte
        /// events. GM41MacroLength counts events, not bytes.
        /// </summary>
        public byte GM41MacroLength = 0, MaxMacroNumber = 200;
        public string MacroName = "";

        // Sensor
        public byte PollingRate = 0;
        /// <summary>
        /// AngleSnap is the low bit of sensor byte 23. The _temp copies are what SetSensor sends.
        /// </summary>
        public byte AngleSnap = 0, AngleSnap_temp = 0;
        /// <summary>
        /// Lift is the rest of byte 23 once the AngleSnap bit is removed. For example, byte 23 = 3
        /// gives AngleSnap 1 and Lift 2, and SetSensor rebuilds 2 + 1 = 3.
        /// </summary>
        public byte Lift = 2, Lift_temp = 2;
        public byte MacroNumber = 0;

        public byte DPILevel = 0;
        /// <summary>
        /// Five DPI level values, read from reply bytes 7 to 11.
        /// </summary>
        public byte[] DPIData = new byte[5];
        public byte DPILevel_temp = 0;
        /// <summary>
        /// Values SetSensor writes. Reset fills them with 3, 7, 15, 31, 63 and level 2.
        /// </summary>
        public byte[] DPIData_temp = new byte[5];
        /// <summary>
        /// The current DPI level from a sensor read, held apart from DPILevel_temp so that reading
        /// does not change what SetSensor will send.
        /// </summary>
        public byte DPILevel_cur = 0;

        /// <summary>
        /// After MacroDataToList, index i refers to the array MacroData_(i+1). Each array is one
        /// 40-byte chunk of 10 events of 4 bytes. GetMacro fills it, and SetMacroData sends it.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();

        /// <summary>
        /// These 40-byte arrays are reached through the lists filled by MacroDataToList, and no
        /// method here names them directly.
        /// </summary>
        public byte[] MacroData_1 = new byte[40],
                      MacroData_2 = new byte[40],
                      MacroData_3 = new byte[40],
                      MacroData_4 = new byte[40],
                      MacroData_5 = new byte[40],
                      MacroData_6 = new byte[40],
                      MacroData_7 = new byte[40],
                      MacroData_8 = new byte[40],
                      MacroData_9 = new byte[40],
                      MacroData_10 = new byte[40],
                      MacroData_11 = new byte[40],
                      MacroData_12 = new byte[40],
                      MacroData_13 = new byte[40],
                      MacroData_14 = new byte[40],
                      MacroData_15 = new byte[40],
                      MacroData_16 = new byte[40],
                      MacroData_17 = new byte[40],
                      MacroData_18 = new byte[40],
                      MacroData_19 = new byte[40],
                      MacroData_20 = new byte[40];

        public byte[] MacroData_1_temp1 = new byte[40],
                      MacroData_2_temp1 = new byte[40],
                      MacroData_3_temp1 = new byte[40],
                      MacroData_4_temp1 = new byte[40],
                      MacroData_5_temp1 = new byte[40],
                      MacroData_6_temp1 = new byte[40],
                      MacroData_7_temp1 = new byte[40],
                      MacroData_8_temp1 = new byte[40],
                      MacroData_9_temp1 = new byte[40],
                      MacroData_10_temp1 = new byte[40],
                      MacroData_11_temp1 = new byte[40],
                      MacroData_12_temp1 = new byte[40],
                      MacroData_13_temp1 = new byte[40],
                      MacroData_14_temp1 = new byte[40],
                      MacroData_15_temp1 = new byte[40],
                      MacroData_16_temp1 = new byte[40],
                      MacroData_17_temp1 = new byte[40],
                      MacroData_18_temp1 = new byte[40],
                      MacroData_19_temp1 = new byte[40],
                      MacroData_20_temp1 = new byte[40];

        public byte[] MacroData_1_temp2 = new byte[40],
                      MacroData_2_temp2 = new byte[40],
                      MacroData_3_temp2 = new byte[40],
                      MacroData_4_temp2 = new byte[40],
                      MacroData_5_temp2 = new byte[40],
                      MacroData_6_temp2 = new byte[40],
                      MacroData_7_temp2 = new byte[40],
                      MacroData_8_temp2 = new byte[40],
                      MacroData_9_temp2 = new byte[40],
                      MacroData_10_temp2 = new byte[40],
                      MacroData_11_temp2 = new byte[40],
                      MacroData_12_temp2 = new byte[40],
                      MacroData_13_temp2 = new byte[40],
                      MacroData_14_temp2 = new byte[40],
                      MacroData_15_temp2 = new byte[40],
                      MacroData_16_temp2 = new byte[40],
                      MacroData_17_temp2 = new byte[40],
                      MacroData_18_temp2 = new byte[40],
                      MacroData_19_temp2 = new byte[40],
                      MacroData_20_temp2 = new byte[40];

        public byte[] MacroData_1_temp3 = new byte[40],
                      MacroData_2_temp3 = new byte[40],
                      MacroData_3_temp3 = new byte[40],
                      MacroData_4_temp3 = new byte[40],
                      MacroData_5_temp3 = new byte[40],
                      MacroData_6_temp3 = new byte[40],
                      MacroData_7_temp3 = new byte[40],
                      MacroData_8_temp3 = new byte[40],
                      MacroData_9_temp3 = new byte[40],
                      MacroData_10_temp3 = new byte[40],
                      MacroData_11_temp3 = new byte[40],
                      MacroData_12_temp3 = new byte[40],
                      MacroData_13_temp3 = new byte[40],
                      MacroData_14_temp3 = new byte[40],
                      MacroData_15_temp3 = new byte[40],
                      MacroData_16_temp3 = new byte[40],
                      MacroData_17_temp3 = new byte[40],
                      MacroData_18_temp3 = new byte[40],
                      MacroData_19_temp3 = new byte[40],
                      MacroData_20_temp3 = new byte[40];

        public byte[] MacroData_1_temp4 = new byte[40],
                      MacroData_2_temp4 = new byte[40],
                      MacroData_3_temp4 = new byte[40],
                      MacroData_4_temp4 = new byte[40],
                      MacroData_5_temp4 = new byte[40],
                      MacroData_6_temp4 = new byte[40],
                      MacroData_7_temp4 = new byte[40],
                      MacroData_8_temp4 = new byte[40],
                      MacroData_9_temp4 = new byte[40],
                      MacroData_10_temp4 = new byte[40],
                      MacroData_11_temp4 = new byte[40],
                      MacroData_12_temp4 = new byte[40],
                      MacroData_13_temp4 = new byte[40],
                      MacroData_14_temp4 = new byte[40],
                      MacroData_15_temp4 = new byte[40],
                      MacroData_16_temp4 = new byte[40],
                      MacroData_17_temp4 = new byte[40],
                      MacroData_18_temp4 = new byte[40],
                      MacroData_19_temp4 = new byte[40],
                      MacroData_20_temp4 = new byte[40];

        public byte[] MacroData_1_temp5 = new byte[40],
                      MacroData_2_temp5 = new byte[40],
                      MacroData_3_temp5 = new byte[40],
                      MacroData_4_temp5 = new byte[40],
                      MacroData_5_temp5 = new byte[40],
                      MacroData_6_temp5 = new byte[40],
                      MacroData_7_temp5 = new byte[40],
                      MacroData_8_temp5 = new byte[40],
                      MacroData_9_temp5 = new byte[40],
                      MacroData_10_temp5 = new byte[40],
                      MacroData_11_temp5 = new byte[40],
                      MacroData_12_temp5 = new byte[40],
                      MacroData_13_temp5 = new byte[40],
                      MacroData_14_temp5 = new byte[40],
                      MacroData_15_temp5 = new byte[40],
                      MacroData_16_temp5 = new byte[40],
                      MacroData_17_temp5 = new byte[40],
                      MacroData_18_temp5 = new byte[40],
                      MacroData_19_temp5 = new byte[40],
                      MacroData_20_temp5 = new byte[40] ;
        /// <summary>
        /// SetButton flags targets in the range 0xe8 to 0xeb (these four values) by setting byte 6
        /// to 1.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xe8,
            DPI_DEC = 0xe9,
            DPI_INC_Cycle = 0xea,
            DPI_DEC_Cycle = 0xeb
        }

        public enum MediaFunction : byte
        {
            PLAY_PAUSE = 0xf0,
            STOP = 0xf1,
            PRE_TRACK = 0xf2,
            NEXT_TRACK = 0xf3,
            MUTE = 0xf4,
            VOL_DEC = 0xf5,
            VOL_INC = 0xf6,
        }

        /// <summary>
        /// Default codes for the five buttons. A button code minus 176 (0xb0) is its array index,
        /// which is what the "% 176" expressions compute: 0xb3 % 176 = 3.
        /// </summary>
        public byte[] ButtonRealCode = { 0xb0, 0xb1, 0xb2, 0xb3, 0xb4 };
        /// <summary>
        /// One entry per button, holding either a macro index or a mapped code after GetButtonData.
        /// GetButtonData uses 0xff as "not yet known".
        /// </summary>
        public byte[] ButtonData = { 0xb0, 0xb1, 0xb2, 0xb3, 0xb4 };
        /// <summary>
        /// Staging array for button-mapping replies. GetButtonData copies it into ButtonData when
        /// it finishes.
        /// </summary>
        public byte[] ButtonData_Temp = { 0xb0, 0xb1, 0xb2, 0xb3, 0xb4 };
        /// <summary>
        /// Holds the macro index last reported for each button. Only macro-index replies write it,
        /// and DisableMacro reads it.
        /// </summary>
        public byte[] ButtonData_CurrentMacro = { 0xff, 0xff, 0xff, 0xff, 0xff };

        #endregion

        #region Read / Write

        /// <summary>
        /// Writes on commandDevice, opened on the first write and kept until the next Init. If the
        /// open fails, the report is silently not sent, and the caller's wait then runs to its
        /// timeout.
        /// </summary>
        void WriteOutput()
        {
            // Short-circuits: the open runs only while commandDevice is still zero. Because the
            // assignment sits inside the test, a successful open is kept for every later write.
            if (commandDevice != IntPtr.Zero || (commandDevice = HID_Basic.openMyDevice_Read(VID_GM41, PID_GM41, 1, 0, 1)) != IntPtr.Zero)
                HID_Basic.WriteDeviceOutput(commandDevice, SetFeatureData, 65);
            Thread.Sleep(1); // 維持1ms以免不穩定
        }

        /// <summary>
        /// Endless receive loop, run only on Thread_ReadInput. It reads from the device field on
        /// every pass, so a handle replaced by a later Init is used from the next read on.
        /// </summary>
        public void ReadInput()
        {
            // Cleared once before the loop. A reply whose byte 1 matches no case changes no field
            // and sets no flag.
            Array.Clear(GetFeatureData, 0, 65);

            while (true)
            {
                // Every report lands in the shared GetFeatureData buffer, so a method reading that
                // buffer later sees this report's bytes until the next one arrives.
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                // Dispatches on the command byte echoed at index 1. Each case then tests the
                // subcommand at index 2, mirroring the values the sending methods put there.
                switch (GetFeatureData[1])
                {
                    case 0x41:
                        if (GetFeatureData[2] == 0x80)
                            bEn = true;
                        else if (GetFeatureData[2] == 0x00)
                            bDis = true;
                        break;
                    case 0x12:
                        if (GetFeatureData[2] == 0x20)
                        {
                            // Takes single characters from fixed offsets 11, 15, 17, 21 and 23,
                            // inserting dots after the first and third characters.
                            Version = Convert.ToChar(GetFeatureData[11]) + "." + Convert.ToChar(GetFeatureData[15]) + Convert.ToChar(GetFeatureData[17]) + "." + Convert.ToChar(GetFeatureData[21]) + Convert.ToChar(GetFeatureData[23]);
                            bVer = true;
                        }
                        break;
                    case 0x50:
                        if (GetFeatureData[2] == 0x55)
                            bSave = true;
                        else if (GetFeatureData[2] == 0x10)
                            bReset = true;
                        break;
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
                            case 0xF0:
                                bPollingRate_W = true;
                                break;
                        }
                        break;
                    case 0x52:
                        switch (GetFeatureData[2])
                        {
                            case 0x00:
                                this.Profile = GetFeatureData[5];
                                bProfile_R = true;
                                break;
                            case 0x18:
                                // Byte 5 names the button, from 0xb0 to 0xb4, and byte 3 is stored
                                // as that button's macro index. Any other byte 5 stores nothing,
                                // but the flag is still raised.
                                switch (GetFeatureData[5])
                                {
                                    case 0xb0:
                                        ButtonData[0] = ButtonData_CurrentMacro[0] = GetFeatureData[3];
                                        break;
                                    case 0xb2:
                                        ButtonData[2] = ButtonData_CurrentMacro[2] = GetFeatureData[3];
                                        break;
                                    case 0xb1:
                                        ButtonData[1] = ButtonData_CurrentMacro[1] = GetFeatureData[3];
                                        break;
                                    case 0xb4:
                                        ButtonData[4] = ButtonData_CurrentMacro[4] = GetFeatureData[3];
                                        break;
                                    case 0xb3:
                                        ButtonData[3] = ButtonData_CurrentMacro[3] = GetFeatureData[3];
                                        break;
                                }
                                bMacroIndex_R = true;
                                break;
                            case 0x20:
                                // Maps the button code to an index: 0xb2 % 176 = 2. A code outside
                                // 0xb0 to 0xb4 gives an index past the five-entry arrays.
                                int index = GetFeatureData[3] % 176;
                                switch (GetFeatureData[5])
                                {
                                    // A device value of 0xff means the button keeps its default
                                    // code, taken from ButtonRealCode.
                                    case 0xff:
                                        ButtonData_Temp[index] = ButtonRealCode[index];
                                        break;
                                    // A device value of 0 is kept locally as 0xff. SetButton turns
                                    // 0xff back into 0 when writing.
                                    case 0x00:
                                        ButtonData_Temp[index] = 0xff;
                                        break;
                                    default:
                                        ButtonData_Temp[index] = GetFeatureData[5];
                                        break;
                                }
                                bButton_R = true;
                                break;
                            case 0x40:
                                DPILevel_cur = GetFeatureData[5];
                                for (int i = 0; i < 5; i++)
                                    DPIData[i] = GetFeatureData[i + 7];
                                // Splits byte 23 into its low bit (AngleSnap) and the remaining
                                // even part (Lift).
                                AngleSnap = (byte)(GetFeatureData[23] % 2);
                                Lift = (byte)(GetFeatureData[23] - AngleSnap);
                                bSensor_R = true;
                                break;
                            case 0xF0:
                                PollingRate = GetFeatureData[5];
                                bPollingRate_R = true;
                                break;
                        }
                        break;
                    case 0x53:
                        if (GetFeatureData[2] == 0x10)
                            bMacro_R = true;
                        else if (GetFeatureData[2] == 0x00)
                            bMacro_W = true;
                        break;
                }
            }
        }
        #endregion

        #region Wait Event
        /// <summary>
        /// Waits up to 1000 sleeps of 1 ms for ReadInput to raise the flag, then returns without
        /// reporting whether it arrived. The flag is passed by ref so the wait sees ReadInput's
        /// write to the field itself.
        /// </summary>
        void WaitRead(ref bool b)
        {
            int i = 0;
            while (!b && i < 1000)
            {
                Thread.Sleep(1);
                i++;
            }
            // Cleared whether the reply came or the wait timed out, so the next wait on this flag
            // starts fresh unless a late reply sets it again.
            b = false;
        }

        #endregion

        #region Init

        /// <summary>
        /// Returns true if either ID pair reports 1 from HID_Basic.IsDeviceConnect. It opens
        /// nothing.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (HID_Basic.IsDeviceConnect(VID_GM41, PID_GM41, 0, 0) == 1)
                return true;
            else if (HID_Basic.IsDeviceConnect(VID_GM41_1, PID_GM41_1, 0, 0) == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Appends the 20 chunk arrays to each list in numeric order. It runs on every successful
        /// Init, and the rest of the class reads only indices 0 to 19.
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
        }

        /// <summary>
        /// Returns false and starts no thread if the read handle cannot be opened. Commands sent
        /// before a successful Init have no ReadInput to answer them, so every wait runs to its
        /// timeout.
        /// </summary>
        public bool Init()
        {
            // Drops the command handle so the next WriteOutput opens a fresh one after the device
            // has been reopened.
            if (commandDevice != IntPtr.Zero)
                HID_Basic.CloseDevice(commandDevice);
            commandDevice = IntPtr.Zero;
            // Reopen device
            if ((device = HID_Basic.openMyDevice_Read(VID_GM41, PID_GM41, 1, 0, 1)) != IntPtr.Zero)
            {
                // Must run before GetMacro, SetMacroData or Reset, which index MacroData[0] to
                // MacroData[19].
                MacroDataToList();
               
                // Later Init calls only swap the handle; the running thread picks up the new one
                // by itself.
                if (Thread_ReadInput == null)
                {
                    Thread_ReadInput = new Thread(ReadInput);
                    Thread_ReadInput.IsBackground = true;
                    Thread_ReadInput.Start();
                }

                return true;
            }
            else return false;
        }

        /// <summary>
        /// Sends 0x12/0x20. The Version string is filled by ReadInput, not by this method.
        /// </summary>
        public void GetVersion()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;

            WriteOutput();
            WaitRead(ref bVer);
        }

        /// <summary>
        /// Save and Reset call this before their own commands. The device's echo 0x41/0x80 sets
        /// bEn.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;

            WriteOutput();
            WaitRead(ref bEn);
        }

        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;

            WriteOutput();
            WaitRead(ref bDis);
        }

        #endregion

        /// <summary>
        /// Only byte 1 is set, so the subcommand is 0x00, which ReadInput treats as a profile reply
        /// that updates Profile.
        /// </summary>
        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;

            WriteOutput();
            WaitRead(ref bProfile_R);
        }

        /// <summary>
        /// Writes the profile in byte 5, then confirms it by reading back. It makes at most 10
        /// extra reads, 10 ms apart, and returns even if Profile never matches.
        /// </summary>
        public void SetProfile(byte profile)
        {
            int i = 0;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[5] = profile;

            WriteOutput();
            WaitRead(ref bProfile_W);

            // Profile changes only through ReadInput. If it already equals the request after the
            // write, no read is sent.
            while (this.Profile != profile && i < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;

                WriteOutput();
                WaitRead(ref bProfile_R);
                i++;
                Thread.Sleep(10);
            }
        }

        #region Button Mapping

        /// <summary>
        /// Builds ButtonData in two passes. First it asks for all 20 macro indexes, and each reply
        /// naming a button stores that index. Then it asks for the mapping of each button that got
        /// none, and finally it copies ButtonData_Temp into ButtonData.
        /// </summary>
        public void GetButtonData()
        {
            // Marks every button unknown, so the second pass can tell which ones no macro-index
            // reply claimed.
            for (int i = 0; i < 5; i++)
                ButtonData[i] = 0xff;
            
            // Sends indexes 0 to 19 in byte 3. For example, a reply with byte 5 = 0xb1 and byte 3
            // = 7 sets ButtonData[1] and ButtonData_CurrentMacro[1] to 7.
            for (byte i = 0; i < 20; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = i;

                WriteOutput();
                WaitRead(ref bMacroIndex_R);
            }

            // A button that is still 0xff queries its own mapping with its real code in byte 3. A
            // button with a macro index copies that index into ButtonData_Temp instead.
            for (byte i = 0; i < 5; i++)
            {
                if (ButtonData[i] == 0xff)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x20;
                    SetFeatureData[3] = ButtonRealCode[i];

                    WriteOutput();
                    WaitRead(ref bButton_R);
                }
                else
                    ButtonData_Temp[i] = ButtonData[i];
                // Runs for both branches, so ButtonData ends as the staged value. If a mapping
                // reply never came, this is the previous ButtonData_Temp entry.
                ButtonData[i] = ButtonData_Temp[i];
            }
        }

        /// <summary>
        /// Source is the button code and Target the new code, in the local form where 0xff stands
        /// for the device value 0.
        /// </summary>
        public void SetButton(byte Source, byte Target)
        {
            // Converts the local "0xff" back to the 0 that ReadInput turned into 0xff.
            if (Target == 0xff)
                Target = 0x00;

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = Source;
            SetFeatureData[5] = Target;

            // Byte 6 is 1 only for targets from 0xe8 to 0xeb (the DPIFunction values), so 0xe9
            // gives 1 and 0xf0 gives 0.
            SetFeatureData[6] = (byte)((Target >= 0xe8 && Target <= 0xeb) ? 1 : 0);

            WriteOutput();
            WaitRead(ref bButton_W);
        }
        #endregion

        #region Macro
        /// <summary>
        /// Selects a macro by index, then reads its events in chunks of 10 until an event's second
        /// byte is neither 0x3c nor 0x5c, or 20 chunks have been read. The event count ends in
        /// GM41MacroLength.
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {
            // Clears all 20 chunks, so bytes past the end marker read as zero afterwards.
            for (int i = 0; i < 20; i++)
                Array.Clear(MacroData[i], 0, 40);

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;

            WriteOutput();
            // Sleeps 10 ms before waiting. This macro-index request also goes through ReadInput's
            // 0x52/0x18 branch, so it can update ButtonData.
            Thread.Sleep(10);
            WaitRead(ref bMacroIndex_R);

            int length = 0;
            bool end = false;

            Array.Clear(MacroData[0], 0, 40);

            Array.Clear(SetFeatureData, 0, 65);
            // First chunk: subcommand 0x10 requests up to 10 events. Its reply raises bMacro_R.
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x10;
            SetFeatureData[3] = 10;

            WriteOutput();
            Thread.Sleep(10);
            WaitRead(ref bMacro_R);

            // Copies reply bytes 5 to 44 into the chunk. At every fourth offset it checks the
            // event's second byte, at j + 1. The first byte of the ending event has already been
            // copied before the loop breaks.
            for (int j = 5; j < 45; j++)
            {
                MacroData[0][j - 5] = GetFeatureData[j];
                if ((j - 5) % 4 == 0)
                {
                    if (GetFeatureData[j + 1] != 0x3c && GetFeatureData[j + 1] != 0x5c)
                    {
                        end = true;
                        break;
                    }
                    length++;
                }
            }
            if (!end)
            {
                // Further chunks use subcommand 0x11. ReadInput raises no flag for it, so each
                // chunk is read from GetFeatureData after a fixed 10 ms sleep.
                for (int i = 1; i < 20; i++)
                {
                    Array.Clear(MacroData[i], 0, 40);
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 10;

                    WriteOutput();
                    Thread.Sleep(10);
                    for (int j = 5; j < 45; j++)
                    {
                        MacroData[i][j - 5] = GetFeatureData[j];
                        if ((j - 5) % 4 == 0)
                        {
                            if (GetFeatureData[j + 1] != 0x3c && GetFeatureData[j + 1] != 0x5c)
                            {
                                end = true;
                                break;
                            }
                            length++;
                        }
                    }
                    if (end)
                        break;
                }
            }

            // Counts only events whose second byte passed the test. For example, a full first
            // chunk and an ending at the third event of the second chunk give 10 + 2 = 12.
            GM41MacroLength = (byte)length;

        }

        /// <summary>
        /// Button must be a code from 0xb0 to 0xb4. Its ButtonData entry, expected to hold the
        /// macro index, is sent in byte 3, and the button code in byte 5.
        /// </summary>
        public void SetMacroIndex(byte Button)
        {
            byte i = ButtonData[Button % 176];
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = i; // MacroIndex
            SetFeatureData[5] = Button;
            // Uses 0x3c, one of the two second-byte values GetMacro accepts as a valid event.
            SetFeatureData[6] = 0x3c;

            WriteOutput();
            WaitRead(ref bMacroIndex_W);

        }

        /// <summary>
        /// Sends the first GM41MacroLength events of MacroData in chunks of 10, then a closing
        /// packet. No reply is waited for; each send is followed by a 10 ms sleep.
        /// </summary>
        public void SetMacroData()
        {
            int Macrolength = GM41MacroLength;
            int i = 0;
            if (Macrolength > 0)
            {
                // GM41MacroLength must be at most 200, because chunk i reads MacroData[i] and only
                // indices 0 to 19 exist.
                while (Macrolength > 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    // Marks the first chunk with 0 and every later one with 1.
                    SetFeatureData[2] = (byte)((i == 0) ? 0 : 1);
                    // Event count for this chunk. For length 23, the loop sends counts 10, 10 and
                    // 3 from chunks 0, 1 and 2, and stops when 23 - 30 goes below zero.
                    SetFeatureData[3] = (byte)((Macrolength >= 10) ? 10 : Macrolength);
                    Macrolength -= 10;
                    for (int j = 5; j < 45; j++)
                        SetFeatureData[j] = MacroData[i][j - 5];
                    i++;
                    WriteOutput();
                    Thread.Sleep(10);
                }
            }
            else if (Macrolength == 0)
            {
                // With no events, one chunk with count 0 is still sent, carrying whatever
                // MacroData[0] holds.
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x53;
                SetFeatureData[2] = (byte)((i == 0) ? 0 : 1);
                SetFeatureData[3] = (byte)((Macrolength >= 10) ? 10 : Macrolength);
                Macrolength -= 10;
                for (int j = 5; j < 45; j++)
                    SetFeatureData[j] = MacroData[i][j - 5];
                i++;
                WriteOutput();
                Thread.Sleep(10);
            }

            // Closing packet: a count of 1 whose event has 0xfc as its second byte. That value is
            // neither 0x3c nor 0x5c, so GetMacro's parsing would treat it as the end.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x01;
            SetFeatureData[6] = 0xfc;

            WriteOutput();
            Thread.Sleep(10);
        }

        /// <summary>
        /// Uses the macro index last reported for this button, from ButtonData_CurrentMacro rather
        /// than ButtonData, and writes 0xff in byte 5 with 0x3f in byte 6.
        /// </summary>
        public void DisableMacro(byte Button)
        {
            byte i = ButtonData_CurrentMacro[Button % 176];

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = i; // MacroIndex
            SetFeatureData[5] = 0xff;
            SetFeatureData[6] = 0x3f;
            
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }
        #endregion

        #region Sensor

        /// <summary>
        /// ReadInput stores reply byte 5 in PollingRate.
        /// </summary>
        public void GetPollingRate()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0xF0;

            WriteOutput();
            WaitRead(ref bPollingRate_R);
        }

        /// <summary>
        /// The value goes in byte 5. Reset sends 1 for every profile.
        /// </summary>
        public void SetPollingRate(byte pollingRate)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0xF0;
            SetFeatureData[5] = pollingRate;

            WriteOutput();
            WaitRead(ref bPollingRate_W);
        }

        /// <summary>
        /// ReadInput splits the reply into DPILevel_cur, DPIData and the AngleSnap and Lift bits.
        /// </summary>
        public void GetSensor()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x40;

            WriteOutput();
            WaitRead(ref bSensor_R);
        }

        /// <summary>
        /// Sends only the _temp values. Callers must set DPILevel_temp, DPIData_temp, Lift_temp and
        /// AngleSnap_temp first.
        /// </summary>
        public void SetSensor()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x40;
            SetFeatureData[5] = DPILevel_temp;
            // The count 5 matches the five DPI values that follow.
            SetFeatureData[6] = 0x05;
            SetFeatureData[7] = DPIData_temp[0];
            SetFeatureData[8] = DPIData_temp[1];
            SetFeatureData[9] = DPIData_temp[2];
            SetFeatureData[10] = DPIData_temp[3];
            SetFeatureData[11] = DPIData_temp[4];
            // The same five DPI values are written a second time at bytes 12 to 16. ReadInput
            // reads back only bytes 7 to 11.
            SetFeatureData[12] = DPIData_temp[0];
            SetFeatureData[13] = DPIData_temp[1];
            SetFeatureData[14] = DPIData_temp[2];
            SetFeatureData[15] = DPIData_temp[3];
            SetFeatureData[16] = DPIData_temp[4];
            // Packs the two sensor options into one byte. This works as a plain sum only while
            // Lift_temp is even and AngleSnap_temp is 0 or 1, the layout ReadInput splits.
            SetFeatureData[23] = (byte)(Lift_temp + AngleSnap_temp);

            WriteOutput();
            WaitRead(ref bSensor_W);
        }

        #endregion

        #region Save / Reset

        /// <summary>
        /// Each call sends two commands and waits twice, once for the 0x41 echo and once for
        /// 0x50/0x55.
        /// </summary>
        public void Save()
        {
            EnableRemoteControl();

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;

            WriteOutput();
            WaitRead(ref bSave);
        }

        public void Reset()
        {
            EnableRemoteControl();

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x03;

            WriteOutput();
            // No reply is awaited for 0x41/0x03; a fixed 20 ms sleep comes before the next
            // command.
            Thread.Sleep(20);

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            // GetFeatureData was cleared just above, so stale bytes from earlier replies are gone
            // before this reset request's reply.
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x10;
            SetFeatureData[5] = 0x01;

            WriteOutput();
            WaitRead(ref bReset);

            int i = 0;

            // Defaults that SetSensor will write to each profile in the loop below.
            DPILevel_temp = 2;
            DPIData_temp[0] = 3;
            DPIData_temp[1] = 7;
            DPIData_temp[2] = 15;
            DPIData_temp[3] = 31;
            DPIData_temp[4] = 63;
            AngleSnap_temp = 0;
            Lift_temp = 2;

            // Profile is forced to 0 even if SetProfile's read-back never confirmed it.
            SetProfile(0);
            Profile = 0;
            // Three passes: profiles 0, 1 and 2 each get polling rate 1, the default sensor values
            // and a save. Profile then wraps from 3 to 0, so the loop ends by selecting profile 0
            // again.
            while (i < 3)
            {
                SetPollingRate(1);
                SetSensor();
                Save();

                Profile++;
                if (Profile > 2) Profile = 0;
                SetProfile(Profile);
                i++;
            }

            // Turns off the mode that each Save in the loop turned on.
            DisableRemoteControl();

            // Restores the local button model to the default codes without sending anything to the
            // device.
            for (int i2 = 0; i2 < 5; i2++)
            {
                ButtonData[i2] = ButtonRealCode[i2];
                ButtonData_Temp[i2] = ButtonRealCode[i2];
            }
  

            // Clears the local macro chunks only. No macro is written to the device here.
            for (int i2 = 0; i2 < 20; i2++)
                Array.Clear(MacroData[i2], 0, 40);
        }

        #endregion

        #region TBD
        /// <summary>
        /// Builds a report from a hex string of two characters per byte, starting at index 1. For
        /// example, "5240" sets bytes 1 and 2 to 0x52 and 0x40. An odd trailing character is
        /// ignored, and at most 64 pairs fit.
        /// </summary>
        public void send(string str)
        {
            Array.Clear(SetFeatureData, 0, 65);
            // Convert.ToByte with base 16 throws on a pair that is not valid hex.
            for (int i = 0; i < str.Length / 2; i++)
            {
                string hex = str[i * 2].ToString() + str[i * 2 + 1].ToString();
                SetFeatureData[i + 1] = Convert.ToByte(hex, 16);
            }
            WriteOutput();

            // Prints 8 rows. Each row shows 8 sent bytes, then the same 8 positions of
            // GetFeatureData. Nothing waits for a reply, so the right-hand side shows whatever
            // ReadInput stored last.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (SetFeatureData[i * 8 + j + 1] < 16)
                        Console.Write(string.Format(" 0{0:X}", SetFeatureData[i * 8 + j + 1]));
                    else
                        Console.Write(string.Format("{0,3:X}", SetFeatureData[i * 8 + j + 1]));
                }

                Console.Write("   |   ");

                // Values below 16 get a leading 0 so that each byte prints as two hex digits.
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
        #endregion
    }
}
