/*
 * Drives a five-button HID mouse by exchanging 65-byte reports. Each request is built in
 * SetFeatureData with a command byte at index 1, a sub-command at 2, an index at 3 and values from
 * 5 on. It is written with HID_Basic.WriteDeviceOutput, and the reply is read into GetFeatureData
 * by ReadDeviceInput. Init must run first: it opens the handle every other method uses, builds the
 * MacroData chunk lists that SetMacro and GetMacro index, and arms change notifications through
 * OnInterrupt. Getters repeat their request until the reply echoes the command bytes, then copy
 * fields into public members such as Profile, PollingRate, DPIData, Version and ButtonData. Every
 * method clears and reuses the same two buffers, so calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RalleRix
{
    public class Class_Mouse_GM30
    {
        /// <summary>
        /// Handle from HID_Basic.openMyDevice_Read in Init; zero means not opened. Every request
        /// goes through it, and CloseDevice leaves the old value in place after closing.
        /// </summary>
        nint device = (System.IntPtr)0;
        /// <summary>
        /// Two vendor/product pairs are recognised; the vendor values are equal and only the
        /// product differs. IsDeviceConnect and CloseDevice accept either pair, while Init opens
        /// with VID_GM30/PID_GM30 only.
        /// </summary>
        public ushort VID_GM30 = 0xDB0;
        public ushort PID_GM30 = 0xD30;
        public ushort VID_GM30_1 = 0xdb0;
        public ushort PID_GM30_1 = 0xf30;

        public string Version = "";
        /// <summary>
        /// Request and reply buffers of 65 bytes, shared by every method. Each request clears both,
        /// fills SetFeatureData from index 1 on and reads the reply over GetFeatureData, so a reply
        /// is only valid until the next call. Index 0 is left zero in every request.
        /// </summary>
        byte[] SetFeatureData = new byte[65];
        byte[] GetFeatureData = new byte[65];
        /// <summary>
        /// Reply buffer kept apart for Get_DeviceFeedback, so its contents survive the ClrInterrupt
        /// call that may follow, which overwrites GetFeatureData instead.
        /// </summary>
        byte[] GetFeedbackData = new byte[65];
        public string GM30MacroKey = "";
        public string GM30MacroData = "";
        /// <summary>
        /// 200 equals the 20 chunks in MacroData times the ten steps each chunk carries.
        /// </summary>
        public byte MaxMacroNumber = 200;
        public byte Profile;
        public string MacroName = "";
        public byte ButtonNumber;
        public byte Temp_ButtonNumber;
        public byte CurrentButtonData;
        /// <summary>
        /// Number of macro steps. GetMacro sets it from the device; SetMacro reads it to split
        /// MacroData into packets of at most ten steps.
        /// </summary>
        public byte GM30MacroLength;
        /// <summary>
        /// Set by GetPollingRate only; SetPollingRate's parameter of the same name hides this field
        /// and leaves it unchanged.
        /// </summary>
        public byte PollingRate;
        public byte MacroNumber;
        /// <summary>
        /// DPILevel and DPIData come from GetDPI reply bytes 5 and 7 to 11; SetDPILevel sends
        /// DPIData back unchanged next to the new level.
        /// </summary>
        public byte DPILevel;
        public byte[] DPIData = new byte[5];
        /// <summary>
        /// Set to true by each ClrInterrupt call; nothing in this class sets it back to false.
        /// </summary>
        public bool test = false;
        /// <summary>
        /// The 20 macro chunks of 40 bytes each. MacroDataToList fills the list with references to
        /// MacroData_1 to MacroData_20, so writing MacroData[i] changes MacroData_(i+1). Each chunk
        /// holds ten 4-byte steps: a key code, an action byte (see MacroRelease) and two further
        /// bytes.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();

        /// <summary>
        /// Five more lists of 20 chunks, filled by MacroDataToList from the _temp1 to _temp5 arrays
        /// below. Their arrays are separate from the MacroData chunks, so changes in one set leave
        /// the others as they are.
        /// </summary>
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();

        /// <summary>
        /// Backing arrays for MacroData. They are 40 bytes long because SetMacro and GetMacro copy
        /// report bytes 5 through 44 into or out of one chunk.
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

        /// <summary>
        /// Backing arrays for MacroData_temp1, one per chunk position; the temp2 to temp5 blocks
        /// below follow the same pattern.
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

        /// <summary>
        /// For each button (index 0 to 4), the macro slot GetButtonData found bound to it, or 0xFF
        /// when there is none; reset to all 0xFF at the start of each GetButtonData.
        /// </summary>
        public byte[] ButtonDataIndex = new byte[5] { 0xff, 0xff, 0xff, 0xff, 0xff };
        /// <summary>
        /// Default codes of the five buttons. They serve as the index byte of the 0x52/0x20 mapping
        /// query and as the answer when the device reports 0xFF.
        /// </summary>
        public byte[] ButtonDataReal = new byte[5] { 0xb0, 0xb1, 0xb2, 0xb3, 0xb4 };
        /// <summary>
        /// ButtonData and ButtonData_Temp get the same value for each button from GetButtonData:
        /// the mapped target code, a multimedia code 0xF0 to 0xF6, or the bound macro slot number.
        /// </summary>
        public byte[] ButtonData = new byte[5] { 0xb0, 0xb1, 0xb2, 0xb3, 0xb4 };
        public byte[] ButtonData_Temp = new byte[5] { 0xb0, 0xb1, 0xb2, 0xb3, 0xb4 };
        /// <summary>
        /// Macro slot of each button: the same 0x0F to 0x13 values that the switch statements below
        /// assign to 0xB0 to 0xB4.
        /// </summary>
        public byte[] ButtonMacroData = new byte[5] { 0x0f, 0x10, 0x11, 0x12, 0x13 };

        public enum ButtonFunction : byte
        {
            /// <summary>
            /// Codes 0xF0 to 0xF6 are exactly the range GetButtonData accepts as a multimedia key
            /// when it finds a button bound to a macro slot; SetMultimedia sends such a code as the
            /// key of its macro steps.
            /// </summary>
            PLAY_PAUSE = 0xF0,
            STOP = 0xF1,
            PRE_TRACK = 0xF2,
            NEXT_TRACK = 0xF3,
            MUTE = 0xF4,
            VOL_DEC = 0xF5,
            VOL_INC = 0xF6,
            // The mouse buttons' own codes, as ButtonData holds them by default.
            ButtonL = 0xB0,
            ButtonR = 0xB1,
            ButtonM = 0xB2,
            ButtonBackward = 0xB3,
            ButtonForward = 0xB4,
            // The one target code the button write flags specially.
            ButtonDefault = 0xEA
        }

        /// <summary>The five buttons, numbered from 1 as ButtonData is indexed from 0.</summary>
        public enum Data_Mouse_GM30
        {
            button01 = 1,
            button02 = 2,
            button03 = 3,
            button04 = 4,
            button05 = 5
        }

        /// <summary>The action byte of a macro step: key down (0x3C) or key up (0x5C).</summary>
        public enum MacroRelease : byte
        {
            DOWN = 0x3C,
            UP = 0x5C
        }

        /// <summary>
        /// Asks HID_Basic about each known vendor/product pair in turn. A result of 1 for either
        /// counts as connected, anything else as absent. It does not touch the device handle, so it
        /// works before Init.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (1 == HID_Basic.IsDeviceConnect(VID_GM30, PID_GM30, 0, 0))
            {
                return true;
            }
            if (1 == HID_Basic.IsDeviceConnect(VID_GM30_1, PID_GM30_1, 0, 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the chunk lists by appending the 20 arrays of each set in order, so MacroData[0]
        /// is MacroData_1. It appends rather than replaces: Init calls it on each successful open,
        /// and a second call leaves 40 entries in each list, the last 20 repeating the same arrays.
        /// SetMacro and GetMacro index MacroData, so this must have run before them.
        /// </summary>
        public void MacroDataToList()
        { //20 宏， 40 byte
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
        /// Opens the device, and only if the handle is non-zero goes on. It sends a 0x12 request
        /// (GetVersion's command without the 0x20 sub-command) and reads one reply without checking
        /// it. It then builds the macro lists and arms notifications. When the open gives zero, it
        /// returns false with nothing else done.
        /// </summary>
        public bool Init()
        {
            device = HID_Basic.openMyDevice_Read(VID_GM30, PID_GM30, 1, 0, 1);

            if (device != (System.IntPtr)0)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                MacroDataToList();

                #region 中斷模式
                OnInterrupt();
                #endregion
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the handle's vendor and product ids and closes only when they match one of the two
        /// known pairs. Returns false when the attribute read does not return 1, when the ids match
        /// neither pair, or when the close call does not return 1.
        /// </summary>
        public bool CloseDevice()
        {
            ushort wVID = 0;
            ushort wPID = 0;
            ushort VersionNumber = 0;
            if (1 == HID_Basic.GetAttributes(device, ref wVID, ref wPID, ref VersionNumber))
            {
                if ((wVID == VID_GM30 && wPID == PID_GM30) || (wVID == VID_GM30_1 && wPID == PID_GM30_1))
                {
                    if (1 == HID_Basic.CloseDevice(device))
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
        /// Sends 0x41 with 0x80 in byte 2; DisableRemoteControl sends the same command with 0x00.
        /// Neither checks the reply or calls Save.
        /// </summary>
        public void EnableRemoteControl()  //啟用遠端控制
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        public void DisableRemoteControl()  //停用遠端控制
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Writes command 0x51 with sub-command byte 2 left at zero and the profile number in byte
        /// 5, the byte GetProfile reads back. The reply is read but not checked, and no Save
        /// follows.
        /// </summary>
        public void SetProfile(byte profile)  //設置配置檔 
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[5] = profile;  //第幾個
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Retries every 10 ms until reply byte 1 echoes 0x52; only that byte is compared, while
        /// the other getters also compare byte 2. With no retry limit, the call returns only once
        /// such a reply arrives, then takes Profile from byte 5.
        /// </summary>
        public void GetProfile()   //獲取 配置檔
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x52)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }
            Profile = GetFeatureData[5];
        }

        /// <summary>
        /// Sends 0x50 with 0x55. ClearMacro, SetMultimedia, SetMacro and SetButton end with it; the
        /// other setters in this class do not call it.
        /// </summary>
        public void Save()  //將目前修改好的設定値寫入滑鼠 
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Sends three requests in a fixed order: 0x41 with 0x03, then 0x50 with 0x10 and 1 in byte
        /// 5, then 0x41 with byte 2 left zero. The last one is, byte for byte, the request
        /// DisableRemoteControl sends, not the 0x80 request that EnableRemoteControl sends.
        /// </summary>
        public void Reset() //Reset所有設定
        {
            //關閉遠端控制
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x03;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            //save
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x10;
            SetFeatureData[5] = 0x01;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            //啟用遠端控制
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Command 0x51, sub-command 0x90, with the flag in byte 4, hours in byte 5 and minutes in
        /// byte 6, passed through without range checks. No Save follows.
        /// </summary>
        public void AutoCloseLED(byte enable, byte Hour, byte minute)
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x90;
            SetFeatureData[4] = enable;
            SetFeatureData[5] = Hour;
            SetFeatureData[6] = minute;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Binds the button's macro slot to the button. Byte 3 is the slot from the 0xB0 to 0xB4
        /// table (0xB2 goes to slot 0x11), byte 5 is the button code and byte 6 is the key-down
        /// action 0x3C. Any other button code leaves byte 3 at zero, so slot 0 is written.
        /// </summary>
        public void SetButtonData(byte buttonNumber)
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            // 0x18 is the macro-slot sub-command that ClearMacro, SetMacro, GetMacro and
            // GetButtonData also use.
            SetFeatureData[2] = 0x18;
            switch (buttonNumber) // 按鍵編號
            {
                case 0xB0:
                    SetFeatureData[3] = 0x0F;
                    break;
                case 0xB1:
                    SetFeatureData[3] = 0x10;
                    break;
                case 0xB2:
                    SetFeatureData[3] = 0x11;
                    break;
                case 0xB3:
                    SetFeatureData[3] = 0x12;
                    break;
                case 0xB4:
                    SetFeatureData[3] = 0x13;
                    break;
            }

            SetFeatureData[5] = buttonNumber;  //按鍵編號
            SetFeatureData[6] = 0x3C;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Writes 0xFF as the slot's binding in byte 5, with byte 6 left zero, then saves.
        /// SetButton clears a slot the same way but puts 0x3C in byte 6.
        /// </summary>
        public void ClearMacro(byte index)
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = index; // 宏編號
            SetFeatureData[5] = 0xFF;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Save();
        }

        /// <summary>
        /// Turns a button into a multimedia key. SetButtonData binds the button's slot, and the
        /// same binding request is then sent once more. Next, a single 0x53 data packet with three
        /// steps is written: key down of MulitKey, key up of MulitKey, and a step with key 0 and
        /// action 0xFC. Save ends the sequence.
        /// </summary>
        public void SetMultimedia(byte ButtonNumber, byte MulitKey)
        {
            SetButtonData(ButtonNumber);
            // Stays 0 for a button code outside 0xB0 to 0xB4, so slot 0 is used.
            byte MacroIndex = 0;
            switch(ButtonNumber)
            {
                case 0xB0:
                    MacroIndex = 0x0F;
                    break;
                case 0xB1:
                    MacroIndex = 0x10;
                    break;
                case 0xB2:
                    MacroIndex = 0x11;
                    break;
                case 0xB3:
                    MacroIndex = 0x12;
                    break;
                case 0xB4:
                    MacroIndex = 0x13;
                    break;
            }

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            SetFeatureData[5] = ButtonNumber;  //按鍵編號
            SetFeatureData[6] = 0x3C;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);


            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            // Step count 3. Each step takes four bytes from byte 5 on, so the steps start at bytes
            // 5, 9 and 13.
            SetFeatureData[3] = 0x03;
            SetFeatureData[5] = MulitKey;
            SetFeatureData[6] = 0x3C;
            SetFeatureData[7] = 0xBC;
            SetFeatureData[9] = MulitKey;
            SetFeatureData[10] = 0x5C;
            SetFeatureData[11] = 0xD8;
            SetFeatureData[14] = 0xFC;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Save();
        }

        /// <summary>
        /// Uploads the macro held in MacroData for a button. For 0xB0 to 0xB4, the MacroIndex
        /// argument is replaced by the button's own slot; for other codes the caller's value stays.
        /// Requires MacroDataToList to have run and GM30MacroLength to hold the step count.
        /// </summary>
        public void SetMacro(byte ButtonNumber, byte MacroIndex)
        {
            switch (ButtonNumber) // 按鍵編號
            {
                case 0xB0:
                    MacroIndex = 0x0F;
                    break;
                case 0xB1:
                    MacroIndex = 0x10;
                    break;
                case 0xB2:
                    MacroIndex = 0x11;
                    break;
                case 0xB3:
                    MacroIndex = 0x12;
                    break;
                case 0xB4:
                    MacroIndex = 0x13;
                    break;
            }

            // First request: 0x51/0x18 with byte 3 left zero and the slot number in byte 5. The
            // second request is the same binding SetButtonData sends.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[5] = MacroIndex; //宏編號
            SetFeatureData[6] = 0x3C;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex; // 宏編號
            SetFeatureData[5] = ButtonNumber;  //按鍵編號
            SetFeatureData[6] = 0x3C;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // Header packet: byte 2 stays 0 and byte 3 holds the step count capped at 10, followed
            // by the 40 bytes of chunk 0. It is sent even when GM30MacroLength is 0.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            if (GM30MacroLength >= 10)
            {
                SetFeatureData[3] = 0x0A;
            }
            else
            {
                SetFeatureData[3] = GM30MacroLength; //數量
            }
            for (int ia = 5; ia < 45; ia++)
            {
                // All 40 bytes of chunk 0 go out whatever the count, so steps past the count carry
                // whatever the chunk holds.
                SetFeatureData[ia] = MacroData[0][ia - 5];
            }
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // Each pass removes ten steps. While steps remain, it sends the next chunk with byte 2
            // set to 1 and a count capped at 10. Once the remainder drops to zero or below, it
            // sends a one-step packet with action 0xFC in byte 6 (the step SetMultimedia ends
            // with), and the loop stops. For 25 steps: header 10 from chunk 0, then 10 from chunk
            // 1, 5 from chunk 2, then the 0xFC packet. For 0 steps, the loop never runs.
            int GM30MacroLength_temp = GM30MacroLength;
            int i = 1;
            while (GM30MacroLength_temp > 0)
            {
                GM30MacroLength_temp = GM30MacroLength_temp - 10;
                if (GM30MacroLength_temp <= 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x01;
                    SetFeatureData[3] = 0x01;
                    SetFeatureData[6] = 0xFC;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                }
                else
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x01;
                    if (GM30MacroLength_temp >= 10)
                    {
                        SetFeatureData[3] = 0x0A;
                    }
                    else
                    {
                        SetFeatureData[3] = Convert.ToByte(GM30MacroLength_temp); //數量
                    }
                    for (int ia = 5; ia < 45; ia++)
                    {
                        // With the 20 entries that one MacroDataToList call makes, a length above
                        // 200 reaches MacroData[20] and throws ArgumentOutOfRangeException.
                        SetFeatureData[ia] = MacroData[i][ia - 5];
                    }
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    i = i + 1;
                }
            }
            Save();
        }

        /// <summary>
        /// Repeats the 0x12/0x20 request every 10 ms until both bytes are echoed. It then builds
        /// Version in the form a.bc.de from five reply bytes read as characters at offsets 11, 15,
        /// 17, 21 and 23; reply bytes '1','0','2','0','5' give "1.02.05".
        /// </summary>
        public void GetVersion()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
        }

        /// <summary>
        /// Downloads a button's macro into MacroData and GM30MacroLength. All 20 chunks are cleared
        /// first, so a button whose slot reads as empty leaves them zeroed and GM30MacroLength as
        /// it was. Buttons outside 0xB0 to 0xB4 query slot 0.
        /// </summary>
        public void GetMacro(byte ButtonNumber)
        {
            for (int ia = 0; ia < 20; ia++)
            {
                Array.Clear(MacroData[ia], 0, 40);
            }

            byte macroindex = 0;
            switch (ButtonNumber) // 按鍵編號
            {
                case 0xB0:
                    macroindex = 0x0F;
                    break;
                case 0xB1:
                    macroindex = 0x10;
                    break;
                case 0xB2:
                    macroindex = 0x11;
                    break;
                case 0xB3:
                    macroindex = 0x12;
                    break;
                case 0xB4:
                    macroindex = 0x13;
                    break;
            }

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = macroindex;  //宏編號
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            // Retries every 10 ms until bytes 1 to 3 echo the request, so a reply for another slot
            // is not taken for this one.
            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x18 || GetFeatureData[3] != macroindex)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = macroindex;  //宏編號
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }

            // Reads the macro only when both reply bytes 5 and 6 differ from 0xFF; a slot with
            // 0xFF in either byte is treated as empty.
            if (GetFeatureData[5] != 0xff && GetFeatureData[6] != 0xff)
            {

                // 0x53/0xFF asks for the macro's step count, which the reply carries in byte 5.
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x53;
                SetFeatureData[2] = 0xff;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0xff)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0xff;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                }
                GM30MacroLength = GetFeatureData[5];
                int GM30MacroLength_temp = GM30MacroLength;
                int i = 1;

                // 0x53/0x10 fetches the first chunk. A length of 10 or more asks for 10 steps, a
                // shorter one for exactly that many, and the reply's bytes 5 to 44 go to chunk 0.
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x53;
                SetFeatureData[2] = 0x10;
                if (GM30MacroLength_temp >= 10)
                {
                    SetFeatureData[3] = 0x0a;
                }
                else
                {
                    SetFeatureData[3] = Convert.ToByte(GM30MacroLength_temp);
                }
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0x10)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x10;
                    if (GM30MacroLength_temp >= 10)
                    {
                        SetFeatureData[3] = 0x0a;
                    }
                    else
                    {
                        SetFeatureData[3] = Convert.ToByte(GM30MacroLength_temp);
                    }
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                }
                for (int ib = 5; ib < 45; ib++)
                {
                    MacroData[0][ib - 5] = GetFeatureData[ib];
                }
                GM30MacroLength_temp = GM30MacroLength_temp - 10;
                // The rest is fetched with 0x53/0x11 for chunks 1 to 19: always 19 requests
                // whatever the step count, each asking for 10 steps. The decreasing remainder does
                // not limit this loop.
                i = 1;
                while (i < 20)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 0x0A;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0x11)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x53;
                        SetFeatureData[2] = 0x11;
                        SetFeatureData[3] = 0x0A;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(10);

                        // A reply with 0xFF/0xAA in bytes 1 and 2 also ends the retry; its bytes 5
                        // to 44 are then copied into the chunk like any other reply.
                        if (GetFeatureData[1] == 0xFF && GetFeatureData[2] == 0xAA)
                        {
                            break;
                        }
                    }
                    for (int ic = 5; ic < 45; ic++)
                    {
                        MacroData[i][ic - 5] = GetFeatureData[ic];
                    }
                    GM30MacroLength_temp = GM30MacroLength_temp - 10;
                    i = i + 1;

                }
            }
        }


        /// <summary>
        /// Remaps Button1 to Button2 in three steps: clear the binding of Button1's macro slot
        /// (0xFF in byte 5), write the mapping with 0x51/0x20, then save. Byte 6 of the mapping is
        /// 1 only for target 0xEA (ButtonDefault).
        /// </summary>
        public void SetButton(byte Button1, byte Button2) // 修改按鍵
        {
            //清除按鍵宏
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            switch (Button1) // 按鍵編號
            {
                case 0xB0:
                    SetFeatureData[3] = 0x0F;
                    break;
                case 0xB1:
                    SetFeatureData[3] = 0x10;
                    break;
                case 0xB2:
                    SetFeatureData[3] = 0x11;
                    break;
                case 0xB3:
                    SetFeatureData[3] = 0x12;
                    break;
                case 0xB4:
                    SetFeatureData[3] = 0x13;
                    break;
            }
            SetFeatureData[5] = 0xFF;
            SetFeatureData[6] = 0x3C;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            // 0x20 is the button-mapping sub-command; GetButtonData reads the same mapping with
            // 0x52/0x20 and the button's code in byte 3.
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = Button1;
            SetFeatureData[5] = Button2;
            if (Button2 == 0xEA)
            {
                SetFeatureData[6] = 0x01;
            }
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            //Save
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Save();
        }

        /// <summary>
        /// Rebuilds ButtonData in two passes. The first queries all 20 macro slots with 0x52/0x18
        /// and records, for each button, the last slot whose byte 5 names it. The second fills each
        /// button's code: from the 0x52/0x20 mapping when no slot is bound, otherwise from the
        /// bound macro.
        /// </summary>
        public void GetButtonData()  //得到按鍵Data的Index
        {
            for (int ic = 0; ic < 5; ic++)
            {
                ButtonDataIndex[ic] = 0xFF;
            }

            // Slots 0 to 19 are scanned, that is 0x00 to 0x13, which includes the five button
            // slots 0x0F to 0x13.
            for (byte i = 0; i < 20; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = i;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x18 || GetFeatureData[3] != i)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x18;
                    SetFeatureData[3] = i;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                }
                // Byte 5 of a bound slot is a button number. Device numbers 1 and 2 swap places in
                // ButtonDataIndex, so a slot reporting 2 is stored at index 1. After the swap the
                // value must be 0 to 4, or the array index throws IndexOutOfRangeException. A
                // later slot naming the same button overwrites an earlier one.
                if (GetFeatureData[5] != 0xFF) //if有改按鍵
                {
                    if (GetFeatureData[5] == 0x02)
                    {
                        GetFeatureData[5] = 0x01;
                    }
                    else if (GetFeatureData[5] == 0x01)
                    {
                        GetFeatureData[5] = 0x02;
                    }
                    ButtonDataIndex[GetFeatureData[5]] = i;
                }
            }

            for (byte i = 0; i < 5; i++)
            {
                if (ButtonDataIndex[i] == 0xFF) // 沒有改按鍵
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x20;
                    SetFeatureData[3] = ButtonDataReal[i];
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x20 || GetFeatureData[3] != ButtonDataReal[i])
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x52;
                        SetFeatureData[2] = 0x20;
                        SetFeatureData[3] = ButtonDataReal[i];
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(10);
                    }

                    // 0xFF in the mapping reply means no remapping, so the button's default code
                    // is taken; index 1, for example, then gets 0xB1.
                    if (GetFeatureData[5] == 0xff)
                    {
                        GetFeatureData[5] = ButtonDataReal[i];
                    }
                    CurrentButtonData = GetFeatureData[5];
                }
                else // 有改按鍵
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x18;
                    SetFeatureData[3] = ButtonDataIndex[i];
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x18 || GetFeatureData[3] != ButtonDataIndex[i])
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x52;
                        SetFeatureData[2] = 0x18;
                        SetFeatureData[3] = ButtonDataIndex[i];
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(50);
                    }

                    // The step-count request (0x53/0xFF) is sent once, without checking the reply.
                    // The first chunk is then requested with a count of 0x0F, and that loop
                    // retries every 50 ms until bytes 1 to 3 are echoed.
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0xff;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x10;
                    SetFeatureData[3] = 0x0F;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0x10 || GetFeatureData[3] != 0x0F)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x53;
                        SetFeatureData[2] = 0x10;
                        SetFeatureData[3] = 0x0F;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(50);
                    }
                    // If the first step's key is a multimedia code 0xF0 to 0xF6, the button shows
                    // that code; any other macro is shown by its slot number from ButtonDataIndex.
                    if (GetFeatureData[5] >= 0xF0 && GetFeatureData[5] <= 0xF6)
                    {
                        CurrentButtonData = GetFeatureData[5];
                    }
                    else
                    {
                        CurrentButtonData = ButtonDataIndex[i];
                    }
                }

                // ButtonData_Temp receives the same value, giving a separate copy of each button's
                // code.
                ButtonData[i] = CurrentButtonData;

                ButtonData_Temp[i] = CurrentButtonData;

            }
        }

        /// <summary>
        /// Retries every 10 ms until 0x52/0xF0 is echoed, then stores byte 5 in PollingRate as
        /// read.
        /// </summary>
        public void GetPollingRate()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0xF0;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0xF0)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0xF0;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }
            PollingRate = GetFeatureData[5];
        }

        /// <summary>
        /// Writes the value in byte 5 with 0x51/0xF0, the byte GetPollingRate reads. No Save
        /// follows, and the PollingRate field is not updated.
        /// </summary>
        public void SetPollingRate(byte PollingRate)
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0xF0;
            SetFeatureData[5] = PollingRate;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Retries every 10 ms until 0x52/0x40 is echoed. It then takes the active level from byte
        /// 5 and the five DPIData entries from bytes 7 to 11.
        /// </summary>
        public void GetDPI()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x40;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x40)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x40;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }
            DPILevel = GetFeatureData[5];
            DPIData[0] = GetFeatureData[7];
            DPIData[1] = GetFeatureData[8];
            DPIData[2] = GetFeatureData[9];
            DPIData[3] = GetFeatureData[10];
            DPIData[4] = GetFeatureData[11];
        }

        /// <summary>
        /// Writes the level in byte 5, the constant 5 in byte 6 (equal to the number of DPIData
        /// entries that follow) and DPIData in bytes 7 to 11, the layout GetDPI reads. Unless
        /// GetDPI or the caller filled DPIData first, five zero bytes go out. No Save follows.
        /// </summary>
        public void SetDPILevel(byte data)//設置當前DPI等級
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x40;
            SetFeatureData[5] = data;
            SetFeatureData[6] = 0x05;
            SetFeatureData[7] = DPIData[0]; //DPIData
            SetFeatureData[8] = DPIData[1];
            SetFeatureData[9] = DPIData[2];
            SetFeatureData[10] = DPIData[3];
            SetFeatureData[11] = DPIData[4];
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Polls for a notification. It writes an all-zero request, then reads into GetFeedbackData
        /// only if DataCenter._MainWindow reports this mouse type. A reply with 0x20 in byte 2 and
        /// 0x40 in byte 3 is acknowledged by ClrInterrupt. The write comes before the mouse-type
        /// check, so it is sent even when the method then returns.
        /// </summary>
        public void Get_DeviceFeedback()
        {
            Array.Clear(GetFeedbackData, 0, 65);
            Array.Clear(SetFeatureData, 0, 65);
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            if (DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.GM30)
            {
                return;
            }
            HID_Basic.ReadDeviceInput(device, GetFeedbackData, 65);
            if (GetFeedbackData[2] == 0x20 && GetFeedbackData[3] == 0x40)
            {
                ClrInterrupt();
            }
        }

        /// <summary>
        /// Arms notifications: ClrInterrupt first, then 0x42 with 0x40 in byte 3 and 1 in byte 5,
        /// byte 2 left zero. Init calls it once the device is open.
        /// </summary>
        public void OnInterrupt()  //讓滑鼠當有更改按鍵時發送反饋
        {
            ClrInterrupt();
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x42;
            SetFeatureData[3] = 0x40;
            SetFeatureData[5] = 0x01;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Sends 0x42 with 0x10 in byte 2, 0x40 in byte 3 and 1 in byte 5; OnInterrupt sends the
        /// same request with byte 2 at zero. It replaces GetFeatureData but leaves GetFeedbackData
        /// untouched.
        /// </summary>
        public void ClrInterrupt()
        {
            test = true;
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x42;
            SetFeatureData[2] = 0x10;
            SetFeatureData[3] = 0x40;
            SetFeatureData[5] = 0x01;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

    }
}
