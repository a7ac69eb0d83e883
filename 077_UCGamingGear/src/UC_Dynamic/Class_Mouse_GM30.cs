/*
 * Drives a mouse over HID by sending fixed-layout 65-byte command packets through HID_Basic and
 * reading one 65-byte reply after each. Every request clears and refills the shared SetFeatureData
 * and GetFeatureData buffers, puts the command in byte 1 and a sub-code and slot in bytes 2–3,
 * then copies reply bytes into public fields such as Profile, PollingRate, DPIData, ButtonData and
 * MacroData. Init must succeed first: it opens the handle every later call uses and links the
 * per-slot macro arrays into the MacroData lists that SetMacro and GetMacro index. The Get methods
 * resend every 10 or 50 ms until the reply echoes the request header. ClearMacro, SetMultimedia,
 * SetMacro and SetButton end by calling Save.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace UC_Dynamic
{
    public class Class_Mouse_GM30
    {
        /// <summary>
        /// Byte codes 0xF0–0xF6. GetButtonData's range check on a slot's first entry byte spans
        /// exactly these seven values, so a value in that range is reported as one of them rather
        /// than as a slot number.
        /// </summary>
        public enum ButtonFunction : byte
        {
            PLAY_PAUSE = 0xF0,
            STOP = 0xF1,
            PRE_TRACK = 0xF2,
            NEXT_TRACK = 0xF3,
            MUTE = 0xF4,
            VOL_DEC = 0xF5,
            VOL_INC = 0xF6
        } 
        //HID 
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Two vendor/product pairs are accepted. IsDeviceConnect tries both, while Init opens only
        /// VID_GM30/PID_GM30.
        /// </summary>
        public UInt16 VID_GM30 = 0x0DB0;
        public UInt16 PID_GM30 = 0x0D30;
        public UInt16 VID_GM30_1 = 0x0DB0;
        public UInt16 PID_GM30_1 = 0x0F30;
        /// <summary>
        /// Filled by GetVersion in the form "a.bc.de" and stays empty until then.
        /// </summary>
        public string Version = "";
        /// <summary>
        /// Shared request and reply buffers of 65 bytes. Byte 0 is never set in this class, so it
        /// stays zero and commands begin at byte 1. Every method clears both before building a
        /// packet, so calls must not overlap, or one call's reply can land in the buffer another
        /// call is reading.
        /// </summary>
        byte[] SetFeatureData = new byte[65];
        byte[] GetFeatureData = new byte[65];
        /// <summary>
        /// Separate reply buffer for Get_DeviceFeedback, so polling for feedback leaves
        /// GetFeatureData untouched.
        /// </summary>
        byte[] GetFeedbackData = new byte[65];

        public byte Profile = 0;
        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;
        public byte CurrentButtonData = 0;
        public string GM30MacroKey = "";
        /// <summary>
        /// Entry count of the current macro. GetMacro reads it from the device, and SetMacro sends
        /// the macro in chunks of up to 10 entries based on it.
        /// </summary>
        public byte GM30MacroLength = 0;
        public string GM30MacroData = "";
        /// <summary>
        /// 20 chunks of 10 entries, the most MacroData can hold, make 200.
        /// </summary>
        public byte MaxMacroNumber = 200;
        public string MacroName = "";
        public byte PollingRate = 0;
        public byte MacroNumber = 0;
        public byte DPILevel = 0;
        /// <summary>
        /// Five DPI bytes, read from reply bytes 7–11 by GetDPI and written back unchanged by
        /// SetDPILevel.
        /// </summary>
        public byte[] DPIData = new byte[5];
        /// <summary>
        /// These lists stay empty until MacroDataToList fills each one with references to 20 of the
        /// 40-byte arrays below. Indexing them before Init has succeeded throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();
        /// <summary>
        /// Each 40-byte array holds one chunk of up to 10 entries, matching the 40 bytes a 0x53
        /// packet carries at offsets 5–44.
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
        /// <summary>
        /// Per-button macro slot found by GetButtonData. 0xFF (255) means no slot holds that
        /// button.
        /// </summary>
        public byte[] ButtonDataIndex = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        /// <summary>
        /// Button codes 0xB0–0xB4 in button order. GetButtonData uses them to query buttons that
        /// have no slot, and as those buttons' default value.
        /// </summary>
        public byte[] ButtonDataReal = new byte[] { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4 };
        /// <summary>
        /// GetButtonData writes the same result into ButtonData and ButtonData_Temp for every
        /// button.
        /// </summary>
        public byte[] ButtonData = new byte[] { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4 };
        public byte[] ButtonData_Temp = new byte[] { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4 };
        /// <summary>
        /// Pairs index-for-index with ButtonDataReal: the same 0xB0→0x0F … 0xB4→0x13 mapping that
        /// the setters spell out in their switch statements.
        /// </summary>
        public byte[] ButtonMacroData = new byte[] { 0x0F, 0x10, 0x11, 0x12, 0x13 };
        /// <summary>
        /// Set to true by every ClrInterrupt call; nothing in this class sets it back.
        /// </summary>
        public bool test = false;
        /// <summary>
        /// Returns true when HID_Basic reports 1 for either ID pair, trying the primary pair first;
        /// any other result counts as absent. It does not need the handle Init opens.
        /// </summary>
        public bool IsDeviceConnect()
        {
            int IsConnected = HID_Basic.IsDeviceConnect(VID_GM30, PID_GM30, 0, 0);
            if (IsConnected == 1)
                return true;
            else
            {
                // Falls back to the second ID pair only when the first is not reported as
                // connected.
                IsConnected = HID_Basic.IsDeviceConnect(VID_GM30_1, PID_GM30_1, 0, 0);
                if (IsConnected == 1)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Links the numbered arrays into the lists in order, so MacroData[i] is the same array as
        /// MacroData_{i+1}, and a write through either shows in both. Add appends, so every call
        /// adds another 20 references per list. The methods here index only 0–19, which keep
        /// pointing at the first set.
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
        /// Opens the primary ID pair. Only if a handle comes back does it send a 0x12 packet, read
        /// its reply, build the macro lists and send the OnInterrupt packets. On IntPtr.Zero it
        /// returns false and leaves the lists empty, so SetMacro and GetMacro would then fail on
        /// MacroData[0].
        /// </summary>
        public bool Init()
        {
            device = HID_Basic.openMyDevice_Read(VID_GM30, PID_GM30, 1, 0, 1);

            if (device != IntPtr.Zero)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x12;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                // The reply to the 0x12 packet is read but not inspected; success depends only on
                // the handle.
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                MacroDataToList();
                OnInterrupt();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Sends the same 0x41 command as DisableRemoteControl, differing only in byte 2 (0x80
        /// here, 0x00 there). The reply is read but not inspected.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// The profile number goes in byte 5 with no range check. The reply is read but not
        /// checked.
        /// </summary>
        public void SetProfile(byte profile)
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[5] = profile;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Unlike the other readers, this checks only byte 1 of the reply before taking byte 5 as
        /// Profile.
        /// </summary>
        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x52;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            // Retries every 10 ms with no cap, so the call blocks until a reply starting with 0x52
            // arrives.
            while (GetFeatureData[1] != 0x52)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x52;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }
            Profile = GetFeatureData[5];
        }

        /// <summary>
        /// Sends 0x50 with 0x55. SetButton sends this same packet right before calling Save, so
        /// there it goes out twice.
        /// </summary>
        public void Save()
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Sends three packets in fixed order: 0x41/0x03, then 0x50/0x10 with 1 in byte 5, then
        /// 0x41 with byte 2 zero, which is the same packet DisableRemoteControl sends. Replies are
        /// read but not checked, and Save is not called.
        /// </summary>
        public void Reset()
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x03;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x10;
            SetFeatureData[5] = 0x01;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x41;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Uses command 0x51 with sub-code 0x90, placing enable, Hour and minute in bytes 4–6
        /// without range checks.
        /// </summary>
        public void AutoCloseLED(byte enable, byte Hour, byte minute)
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x90;
            SetFeatureData[4] = enable;
            SetFeatureData[5] = Hour;
            SetFeatureData[6] = minute;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Maps 0xB0–0xB4 to slots 0x0F–0x13 in byte 3 and writes the button code into byte 5. Any
        /// other code leaves byte 3 at 0, so the packet addresses slot 0. Unlike the other button
        /// setters, it does not call Save.
        /// </summary>
        public void SetButtonData(byte buttonNumber)
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            switch (buttonNumber)
            {
                case 0xB0:
                    SetFeatureData[3] = 0x0f;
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
            // The button code, not the slot, goes in byte 5. The 0x3C in byte 6 appears in every
            // 0x51/0x18 packet here except ClearMacro's.
            SetFeatureData[5] = buttonNumber;
            SetFeatureData[6] = 0x3C;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Writes 0xFF into byte 5 for the given slot, which is the value GetButtonData and
        /// GetMacro treat as empty, then saves.
        /// </summary>
        public void ClearMacro(byte index)
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = index;
            SetFeatureData[5] = 0xFF;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Save();
        }

        /// <summary>
        /// Binds the button to its macro slot, then stores one macro chunk carrying MulitKey. The
        /// slot binding goes out twice, once from SetButtonData and once here with identical bytes,
        /// before the 0x53 data packet and Save.
        /// </summary>
        public void SetMultimedia(byte ButtonNumber, byte MulitKey)
        {
            SetButtonData(ButtonNumber);

            byte MacroIndex = 0;

            switch (ButtonNumber)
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


            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            SetFeatureData[5] = ButtonNumber;
            SetFeatureData[6] = 0x3C;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // One data packet with a count of 3 in byte 3. MulitKey appears at bytes 5 and 9, next
            // to fixed bytes.
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x53;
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
        /// Writes MacroData to the device: slot binding, then a first chunk, then one packet per
        /// further 10 entries, then a closing packet. It requires a successful Init and a
        /// GM30MacroLength already set. For a 0xB0–0xB4 button, the MacroIndex argument is replaced
        /// by the mapped slot; for any other code, the caller's value is used as passed.
        /// </summary>
        public void SetMacro(byte ButtonNumber, byte MacroIndex)
        {
            switch (ButtonNumber)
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

            // The first packet puts the slot in byte 5 and leaves byte 3 zero. The next packet
            // carries the slot in byte 3 and the button in byte 5, the same layout SetButtonData
            // uses.
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[5] = MacroIndex;
            SetFeatureData[6] = 0x3C;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            SetFeatureData[5] = ButtonNumber;
            SetFeatureData[6] = 0x3C;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // This first data packet leaves byte 2 at zero, while the follow-on chunks set it to
            // 0x01.
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x53;
            // The count in byte 3 is capped at 10 per packet. All 40 data bytes are copied from
            // MacroData[0] whatever the count.
            if (GM30MacroLength >= 10)
                SetFeatureData[3] = 10;
            else
                SetFeatureData[3] = Convert.ToByte(GM30MacroLength);

            for (int x = 5; x < 45; x++)
                SetFeatureData[x] = MacroData[0][x - 5];

            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // length drops by 10 before each follow-on packet. For GM30MacroLength 25: the first
            // packet counts 10; then 15 sends 10 from MacroData[1]; 5 sends 5 from MacroData[2];
            // and -5 sends the closing 0x53/0x01/0x01 packet with 0xFC in byte 6. For 10, the loop
            // sends only the closing packet. For 0, the loop never runs and no closing packet goes
            // out.
            int length = GM30MacroLength;
            int j = 1;
            while (length > 0)
            {
                length = length - 10;
                if (length <= 0)
                {
                    Array.Clear(SetFeatureData, 0x00, 65);
                    Array.Clear(GetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x01;
                    SetFeatureData[3] = 0x01;
                    SetFeatureData[6] = 0xFC;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                }
                else
                {
                    Array.Clear(SetFeatureData, 0x00, 65);
                    Array.Clear(GetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x01;
                    if (length >= 10)
                        SetFeatureData[3] = 10;
                    else
                        SetFeatureData[3] = Convert.ToByte(length);
                    // j counts the chunks already sent, so at most 20 chunks (length 200) fit in
                    // MacroData; a larger length would index past the list.
                    for (int y = 5; y < 45; y++)
                        SetFeatureData[y] = MacroData[j][y - 5];

                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    j++;
                }
            }
            Save();
        }

        /// <summary>
        /// Retries every 10 ms until the reply echoes 0x12 and 0x20 in bytes 1 and 2.
        /// </summary>
        public void GetVersion()
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }

            // Each selected reply byte becomes one character, giving "a.bc.de" from bytes 11, 15,
            // 17, 21 and 23. If those bytes hold the ASCII characters '1','0','2','0','3', Version
            // is "1.02.03".
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();

        }

        /// <summary>
        /// Reads a button's macro into MacroData. It clears all 20 chunks and queries the button's
        /// slot, and only if reply bytes 5 and 6 are both not 0xFF does it fetch the length and the
        /// chunks. An empty slot leaves every chunk zeroed and GM30MacroLength unchanged. It needs
        /// Init to have filled MacroData.
        /// </summary>
        public void GetMacro(byte ButtonNumber)
        {
            for (int i = 0; i < 20; i++)
                Array.Clear(MacroData[i], 0x00, 40);

            byte MacroIndex = 0;

            // A button code outside 0xB0–0xB4 leaves MacroIndex at 0, so slot 0 is read.
            switch (ButtonNumber)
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

            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            // Retries until bytes 1–3 echo 0x52, 0x18 and the slot, so a reply meant for another
            // slot is not taken.
            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x18 || GetFeatureData[3] != MacroIndex)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = MacroIndex;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }
            if (GetFeatureData[5] != 0xFF && GetFeatureData[6] != 0xFF)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x53;
                SetFeatureData[2] = 0xFF;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0xFF)
                {
                    Array.Clear(SetFeatureData, 0x00, 65);
                    Array.Clear(GetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0xFF;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                }

                // Byte 5 of the 0x53/0xFF reply is the entry count, which sizes the first chunk
                // request.
                GM30MacroLength = GetFeatureData[5];

                int length = GM30MacroLength;
                int i = 1;

                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x53;
                SetFeatureData[2] = 0x10;

                // Asks for at most 10 entries in the first chunk. Its 40 reply bytes at offsets
                // 5–44 go into MacroData[0].
                if (length >= 10)
                    SetFeatureData[3] = 10;
                else
                    SetFeatureData[3] = Convert.ToByte(length);

                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0x10)
                {
                    Array.Clear(SetFeatureData, 0x00, 65);
                    Array.Clear(GetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x10;

                    if (length >= 10)
                        SetFeatureData[3] = 10;
                    else
                        SetFeatureData[3] = Convert.ToByte(length);
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                }
                for (int j = 5; j < 45; j++)
                    MacroData[0][j - 5] = GetFeatureData[j];
                // The follow-up loop runs for i = 1 to 19 with a fixed count of 10 in byte 3 of
                // each 0x53/0x11 request. So all 20 chunks are read whatever GM30MacroLength is;
                // length is decremented but does not stop the loop.
                length = length - 10;
                i = 1;
                while (i < 20)
                {
                    Array.Clear(SetFeatureData, 0x00, 65);
                    Array.Clear(GetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 0x0a;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);


                    while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0x11)
                    {
                        Array.Clear(SetFeatureData, 0x00, 65);
                        Array.Clear(GetFeatureData, 0x00, 65);
                        SetFeatureData[1] = 0x53;
                        SetFeatureData[2] = 0x11;
                        SetFeatureData[3] = 0x0a;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(10);
                        // A reply of 0xFF, 0xAA ends the retry loop early, and its bytes 5–44 are
                        // still copied into the chunk.
                        if (GetFeatureData[1] == 0xFF && GetFeatureData[2] == 0xAA)
                        {
                            break;
                        }
                    }
                    for (int j = 5; j < 45; j++)
                        MacroData[i][j - 5] = GetFeatureData[j];
                    length = length - 10;
                    i++;
                }
            }
        }

        /// <summary>
        /// Remaps Button1 to Button2. It first clears Button1's macro slot with 0xFF in byte 5,
        /// then sends 0x51/0x20 with both codes, setting byte 6 to 1 only when Button2 is 0xEA,
        /// then sends the 0x50/0x55 packet and calls Save. Clearing the slot matters because
        /// GetButtonData reports a button from its slot whenever one is found, ahead of the 0x20
        /// value.
        /// </summary>
        public void SetButton(byte Button1, byte Button2)
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            switch (Button1)
            {
                case 0xB0:
                    SetFeatureData[3] = 0x0f;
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

            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = Button1;
            SetFeatureData[5] = Button2;
            if (Button2 == 0xEA)
                SetFeatureData[6] = 0x01;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            Save();
        }

        /// <summary>
        /// Rebuilds ButtonData for the five buttons in two passes. The first pass reads slots 0–19
        /// and, for each slot whose byte 5 is not 0xFF, records that slot under the button index
        /// given in byte 5. The second pass gives each button either its 0x52/0x20 value or, if a
        /// slot holds it, a value taken from that slot's macro.
        /// </summary>
        public void GetButtonData()
        {
            // Reset to 255 first, so a button that no slot reports now does not keep a slot from a
            // previous call.
            for (int i = 0; i < 5; i++)
                ButtonDataIndex[i] = 255;
            // A byte counter, so it goes straight into byte 3 and into ButtonDataIndex.
            for (byte j = 0; j < 20; j++)
            {

                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = j;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x18 || GetFeatureData[3] != j)
                {
                    Array.Clear(SetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x18;
                    SetFeatureData[3] = j;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                }


                if (GetFeatureData[5] != 255)
                {
                    // Device indexes 1 and 2 are swapped before storing. For example, slot 3
                    // reporting 0x01 gives ButtonDataIndex[2] = 3. If two slots report the same
                    // button, the higher slot number wins.
                    if (GetFeatureData[5] == 0x02)
                        GetFeatureData[5] = 0x01;
                    else if (GetFeatureData[5] == 0x01)
                        GetFeatureData[5] = 0x02;
                    ButtonDataIndex[GetFeatureData[5]] = j;
                }
            }
            // Second pass: each button reads either its direct code or its slot's macro.
            for (byte i = 0; i < 5; i++)
            {
                if (ButtonDataIndex[i] == 255)
                {

                    Array.Clear(SetFeatureData, 0x00, 65);
                    Array.Clear(GetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x20;
                    SetFeatureData[3] = ButtonDataReal[i];
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x20 || GetFeatureData[3] != ButtonDataReal[i])
                    {
                        Array.Clear(SetFeatureData, 0x00, 65);
                        Array.Clear(GetFeatureData, 0x00, 65);
                        SetFeatureData[1] = 0x52;
                        SetFeatureData[2] = 0x20;
                        SetFeatureData[3] = ButtonDataReal[i];
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(10);
                    }
                    // 0xFF here means no remap, so the button keeps its own code from
                    // ButtonDataReal.
                    if (GetFeatureData[5] == 0xFF)
                        GetFeatureData[5] = ButtonDataReal[i];

                    CurrentButtonData = GetFeatureData[5];
                }
                else
                {
                    Array.Clear(SetFeatureData, 0x00, 65);
                    Array.Clear(GetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x18;
                    SetFeatureData[3] = ButtonDataIndex[i];
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x18 || GetFeatureData[3] != ButtonDataIndex[i])
                    {
                        Array.Clear(SetFeatureData, 0x00, 65);
                        Array.Clear(GetFeatureData, 0x00, 65);
                        SetFeatureData[1] = 0x52;
                        SetFeatureData[2] = 0x18;
                        SetFeatureData[3] = ButtonDataIndex[i];
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(50);
                    }

                    // Sends the slot's 0x53/0xFF header request, then asks for 15 entries with
                    // 0x53/0x10. The entry byte at offset 5 decides what the button shows.
                    Array.Clear(SetFeatureData, 0x00, 65);
                    Array.Clear(GetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0xFF;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Array.Clear(SetFeatureData, 0x00, 65);
                    Array.Clear(GetFeatureData, 0x00, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x10;
                    SetFeatureData[3] = 15;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0x10 || GetFeatureData[3] != 15)
                    {
                        Array.Clear(SetFeatureData, 0x00, 65);
                        Array.Clear(GetFeatureData, 0x00, 65);
                        SetFeatureData[1] = 0x53;
                        SetFeatureData[2] = 0x10;
                        SetFeatureData[3] = 15;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(50);
                    }
                    // Example: slot 0x11 whose first entry is 0xF3 gives 0xF3 (NEXT_TRACK). Any
                    // value outside 0xF0–0xF6 gives the slot number 0x11 instead.
                    if (GetFeatureData[5] >= 0xF0 && GetFeatureData[5] <= 0xF6)
                        CurrentButtonData = GetFeatureData[5];
                    else
                        CurrentButtonData = ButtonDataIndex[i];
                }
                ButtonData[i] = CurrentButtonData;
                ButtonData_Temp[i] = CurrentButtonData;
            }
        }

        /// <summary>
        /// Takes reply byte 5 as PollingRate once bytes 1–2 echo 0x52/0xF0, storing the value as
        /// the device sends it.
        /// </summary>
        public void GetPollingRate()
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0xF0;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0xF0)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0xF0;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }
            PollingRate = GetFeatureData[5];
        }

        /// <summary>
        /// The parameter shadows the PollingRate field, so the field is not updated here; call
        /// GetPollingRate to read the value back.
        /// </summary>
        public void SetPollingRate(byte PollingRate)
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0xF0;
            SetFeatureData[5] = PollingRate;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Byte 5 is DPILevel and bytes 7–11 are the five DPIData entries, the same layout
        /// SetDPILevel writes back.
        /// </summary>
        public void GetDPI()
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x40;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x40)
            {
                Array.Clear(SetFeatureData, 0x00, 65);
                Array.Clear(GetFeatureData, 0x00, 65);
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
        /// Sends data as the level, a count of 5 in byte 6 and the current DPIData bytes. So
        /// DPIData must be filled first, by GetDPI or the caller, or zeros go out. DPILevel itself
        /// is not updated.
        /// </summary>
        public void SetDPILevel(byte data)
        {
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x40;
            SetFeatureData[5] = data;
            SetFeatureData[6] = 0x05;
            SetFeatureData[7] = DPIData[0];
            SetFeatureData[8] = DPIData[1];
            SetFeatureData[9] = DPIData[2];
            SetFeatureData[10] = DPIData[3];
            SetFeatureData[11] = DPIData[4];
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Sends an all-zero packet, then reads into GetFeedbackData only while the main window's
        /// MouseType is GM30. A reply with 0x20, 0x40 in bytes 2–3 is answered with ClrInterrupt.
        /// The write happens even when the type check returns early.
        /// </summary>
        public void Get_DeviceFeedback()
        {
            Array.Clear(GetFeedbackData, 0x00, 65);
            Array.Clear(SetFeatureData, 0x00, 65);
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            if (DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.GM30)
                return;

            HID_Basic.ReadDeviceInput(device, GetFeedbackData, 65);

            if (GetFeedbackData[2] == 0x20 && GetFeedbackData[3] == 0x40)
            {
                ClrInterrupt();
            }
        }

        /// <summary>
        /// Calls ClrInterrupt first, then sends 0x42 with 0x40 in byte 3 and 1 in byte 5; the two
        /// packets differ only by the 0x10 in ClrInterrupt's byte 2. Init calls this last, after
        /// the handle and lists are ready.
        /// </summary>
        public void OnInterrupt()
        {
            ClrInterrupt();
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x42;
            SetFeatureData[3] = 0x40;
            SetFeatureData[5] = 0x01;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Sends the 0x42/0x10 packet. Get_DeviceFeedback calls this when a feedback reply reads
        /// 0x20, 0x40, and OnInterrupt calls it before sending its own packet.
        /// </summary>
        public void ClrInterrupt()
        {
            test = true;
            Array.Clear(SetFeatureData, 0x00, 65);
            Array.Clear(GetFeatureData, 0x00, 65);
            SetFeatureData[1] = 0x42;
            SetFeatureData[2] = 0x10;
            SetFeatureData[3] = 0x40;
            SetFeatureData[5] = 0x01;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }
    }
}
