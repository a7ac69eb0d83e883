/*
 * Drives a mouse in one of three modes named GM31, GM31W_Mouse and GM31W_Dongle, picked by
 * MainWindow.MouseType, through 65-byte HID reports whose bytes 1 and 2 select a command. Most
 * request methods fill the shared SetFeatureData, send it through WriteOutput on a kept command
 * handle, and then call WaitRead on a flag in MouseData[Profile]. A background thread started by
 * Init runs ReadInput, blocks on the device handle, decodes each report in GetFeatureData into
 * MouseData and raises that flag. Init has to run first: it opens the read handle, creates the
 * three per-profile entries and fills the macro lists that GetMacro and SetMacroData index.
 * SetDongleConnect, GetMac, GetBattery_Outside and the power-saving methods do not wait on a flag;
 * they read replies straight into a buffer, on device or on a handle of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Windows.Documents;

namespace RalleRix
{
    public class Class_Mouse_GM31_GM31W
	{
        /// <summary>
        /// Raised from the reader thread, with EventArgs.Empty, after a battery reply has updated
        /// battery (and, for a 0x0F/0x20 reply, bCharging). Handlers therefore run on that
        /// background thread, in the middle of the read loop.
        /// </summary>
        public event EventHandler Handler_Battery;
        /// <summary>
        /// Button target codes 0xE8 to 0xEB. SetButton sets byte 6 of its request to 1 exactly when
        /// the target falls in this range.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xE8,
            DPI_DEC = 0xE9,
            DPI_INC_Cycle = 0xEA,
            DPI_DEC_Cycle = 0xEB,
        }
        /// <summary>
        /// Button target codes 0xF0 to 0xF6. SetButton sends them like any other target, with byte
        /// 6 left at 0.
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
        public class ButtonDataEventArgs : EventArgs
        {
            public byte ButtonNum { get; set; }

        }
        /// <summary>
        /// Sends SetFeatureData on commandDevice, a handle of its own for the current mouse type
        /// that is kept between calls (see CommandDevice). A report whose bytes 1 and 2 are both
        /// zero is dropped without sending, but WritingCom is still set. The 10 ms pause follows
        /// every call, even when no device opened.
        /// </summary>
        private void WriteOutput()
        {
            WritingCom = true;
            // Every request built in this class puts a nonzero command in byte 1. A report dropped
            // here therefore comes from a send call whose first two hex pairs are zero, and it
            // returns before the pause below.
            if (SetFeatureData[1] == 0x00 && SetFeatureData[2] == 0x00)
                return;

            // Only the three primary pairs are used. A MouseType outside these three sends nothing
            // but still pauses 10 ms.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31:
                    if (CommandDevice(VID_GM31, PID_GM31) != IntPtr.Zero)
                        HID_Basic.WriteDeviceOutput(commandDevice, SetFeatureData, 65);
                    break;
                case MainWindow.EnumMouseType.GM31W_Mouse:
                    if (CommandDevice(VID_GM31W, PID_GM31W) != IntPtr.Zero)
                        HID_Basic.WriteDeviceOutput(commandDevice, SetFeatureData, 65);
                    break;
                case MainWindow.EnumMouseType.GM31W_Dongle:
                    if (CommandDevice(VID_GM31WD, PID_GM31WD) != IntPtr.Zero)
                        HID_Basic.WriteDeviceOutput(commandDevice, SetFeatureData, 65);
                    break;
            }
            // Spaces consecutive requests by at least 10 ms. The WaitRead calls and sleeps in the
            // callers come on top of this pause.
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Stays non-null after its thread has ended, so Init starts a reader only on its first
        /// successful open. SetDongleConnect swaps in a new Thread object when it restarts the
        /// reader.
        /// </summary>
        public System.Threading.Thread Thread_ReadInput = null;

        /// <summary>
        /// The handle commands go out on. It is kept while it is open on the mode's pair, and
        /// otherwise (another mode's, or its mouse is gone) closed and opened anew.
        /// The reader waits on device, which is opened without overlapped I/O, so a write there
        /// would wait until that read ends.
        /// </summary>
        private IntPtr CommandDevice(ushort VID, ushort PID)
        {
            ushort vid = 0, pid = 0, ver = 0;
            if (HID_Basic.GetAttributes(commandDevice, ref vid, ref pid, ref ver) == 1 && vid == VID && pid == PID)
                return commandDevice;
            // Runs even when commandDevice is still zero, as on the first write after Init or
            // after CloseDevice.
            HID_Basic.CloseDevice(commandDevice);
            // Opens with the same arguments Init uses for device, on the pair of the current mode.
            return commandDevice = HID_Basic.openMyDevice_Read(VID, PID, 1, 0, 1);
        }

        /// <summary>
        /// Loops for the life of the connection. Each pass blocks in ReadDeviceInput on device,
        /// then dispatches on bytes 1 and 2 of GetFeatureData, copies reply fields into
        /// MouseData[Profile] and raises the flag a WaitRead caller is polling. A report whose
        /// bytes match no case is dropped without effect. The loop has no exit of its own: it ends
        /// only by an exception, including the abort from SetDongleConnect, which the catch below
        /// logs.
        /// </summary>
        public void ReadInput()
        {
            try
            {
                // Cleared each time a reader starts, after Init or SetDongleConnect. WriteOutput
                // sets it again on the next request.
                WritingCom = false;
                // Zeroes the shared reply buffer, which the dispatch below reads and which callers
                // such as GetMacro copy from after their flag is raised.
                Array.Clear(GetFeatureData, 0, 65);
                // One empty EventArgs instance is reused for every Handler_Battery raise.
                EventArgs e = EventArgs.Empty;

                for (;;)
                {
                    // Each report overwrites GetFeatureData in place. Callers that copy reply
                    // bytes after WaitRead read whatever the latest report left there.
                    HID_Basic.ReadDeviceInput(this.device, this.GetFeatureData, 65);
                    switch (GetFeatureData[1])
                    {
                        // Acknowledges EnableRemoteControl (byte 2 0x80) and DisableRemoteControl
                        // (0x00). The 0x41/0x03 report sent by Reset matches neither, so it raises
                        // no flag.
                        case 0x41:
                            {
                                if (GetFeatureData[2] == 0x80)
                                    MouseData[Profile].bEn = true;

                                else if (GetFeatureData[2] == 0x00)
                                    MouseData[Profile].bDis = true;
                            }
                            break;
                        case 0x12:
                            if (GetFeatureData[2] == 0x20)
                            {
                                // Takes the characters at offsets 11, 15, 17, 21 and 23 and builds
                                // them into the form a.bc.de. For example, bytes '1', '0', '2',
                                // '0', '7' give "1.02.07". The other bytes of the reply are
                                // ignored.
                                Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
                                MouseData[Profile].bVer = true;
                            }
                            break;
                        case 0x50:      // Save
                            {
                                if (GetFeatureData[2] == 0x55)
                                {
                                    // Both acks sleep 100 ms on the reader thread before raising
                                    // their flag, so no further report is read during that time.
                                    // Save then adds another 100 ms after its wait.
                                    System.Threading.Thread.Sleep(100);
                                    MouseData[Profile].bSave = true;
                                }
                                else if (GetFeatureData[2] == 0x10)
                                {
                                    System.Threading.Thread.Sleep(100);
                                    MouseData[Profile].bReset = true;
                                }
                            }
                            break;
                        case 0x51:      // SetCommand
                            switch (GetFeatureData[2])
                            {
                                case 0x00:      // Profile
                                    // Acknowledges the write in SetProfile. The profile now in
                                    // force is learned afterwards by the 0x52 polling in
                                    // SetProfile.
                                    MouseData[Profile].bProfile_W = true;
                                    break;
                                case 0x18:      // Macro
                                    MouseData[Profile].bMacroIndex_W = true;
                                    break;
                                case 0x20:      // Button
                                    MouseData[Profile].bButton_W = true;
                                    break;
                                case 0x40:      // Sensor
                                    MouseData[Profile].bSensor_W = true;
                                    break;
                                case 0xF0:      // PollingRate
                                    MouseData[Profile].bPollingRate_W = true;
                                    break;
                                case 0x90:      // LED Brightness
                                    MouseData[Profile].bLEDSleepMode_W = true;
                                    break;
                                case 0x94:      // DebouncingTime
                                    // Only the byte 3 value 0x05, which SetDebouncingTime sends,
                                    // counts as its ack.
                                    if (GetFeatureData[3] == 0x05)
                                        MouseData[Profile].bDebouncingTime_W = true;
                                    break;
                                // 0xF0 answers the mouse form and 0x98 the receiver form of
                                // SetPollingRate; both raise the same flag.
                                case 0x98:
                                    MouseData[Profile].bPollingRate_W = true;
                                    break;
                            }
                            break;
                        case 0x52:      // GetCommand
                            switch (GetFeatureData[2])
                            {
                                case 0x00:      // Profile
                                    // Profile moves to the device's profile here, and every later
                                    // MouseData[Profile] access, in this loop and in callers, uses
                                    // the new entry. MouseData has three entries, so the byte must
                                    // be 0 to 2. A WaitRead started under the old Profile keeps
                                    // polling the old entry's flag.
                                    Profile = GetFeatureData[5];
                                    MouseData[Profile].bProfile_R = true;
                                    break;
                                case 0x18:      // Macro
                                    // Byte 5 names the button as 0xB0 to 0xB4, and byte 3 is the
                                    // macro slot, which goes into both ButtonData and
                                    // ButtonData_CurrentMacro for buttons 0 to 4. Any other byte 5
                                    // stores nothing but still raises the flag.
                                    switch (GetFeatureData[5])
                                    {
                                        case 0xB0:
                                            MouseData[Profile].ButtonData[0] = MouseData[Profile].ButtonData_CurrentMacro[0] = GetFeatureData[3];
                                            break;
                                        case 0xB1:
                                            MouseData[Profile].ButtonData[1] = MouseData[Profile].ButtonData_CurrentMacro[1] = GetFeatureData[3];
                                            break;
                                        case 0xB2:
                                            MouseData[Profile].ButtonData[2] = MouseData[Profile].ButtonData_CurrentMacro[2] = GetFeatureData[3];
                                            break;
                                        case 0xB3:
                                            MouseData[Profile].ButtonData[3] = MouseData[Profile].ButtonData_CurrentMacro[3] = GetFeatureData[3];
                                            break;
                                        case 0xB4:
                                            MouseData[Profile].ButtonData[4] = MouseData[Profile].ButtonData_CurrentMacro[4] = GetFeatureData[3];
                                            break;
                                    }
                                    MouseData[Profile].bMacroIndex_R = true;
                                    break;
                                case 0x20:      // Button
                                    {
                                        // Byte 3 carries the button code, and modulo 0xB0 maps
                                        // 0xB0 to 0xB4 onto indexes 0 to 4; for example, 0xB2
                                        // gives 2.
                                        int button = GetFeatureData[3] % 0xB0;
                                        switch (GetFeatureData[5])
                                        {
                                            // A target of 0x00 is stored as the marker 0xFF, the
                                            // inverse of SetButton, which sends 0xFF out as 0x00.
                                            // A target of 0xFF is replaced by the button's own
                                            // ButtonRealCode.
                                            case 0x00:
                                                MouseData[Profile].ButtonData_Temp[button] = MouseData[Profile].ButtonData[button] = (byte)(0xff);
                                                break;
                                            case 0xff:
                                                MouseData[Profile].ButtonData_Temp[button] = MouseData[Profile].ButtonData[button] = MouseData[Profile].ButtonRealCode[button];
                                                break;
                                            default:
                                                MouseData[Profile].ButtonData_Temp[button] = MouseData[Profile].ButtonData[button] = GetFeatureData[5];
                                                break;
                                        }
                                    }
                                    MouseData[Profile].bButton_R = true;
                                    break;
                                case 0x40:      // Sensor
                                    // Byte 5 is the current DPI level and bytes 7 to 11 are the
                                    // five DPI slots, the same offsets SetSensor writes.
                                    MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                                    for (int i = 0; i < 5; i++)
                                    {
                                        MouseData[Profile].DPIData[i] = GetFeatureData[i + 7];
                                    }
                                    // Byte 23 packs two settings: its low bit is AngleSnap and the
                                    // rest is Lift. For example, 0x03 gives AngleSnap 1 and Lift
                                    // 2, and SetSensor rebuilds the byte as Lift_temp +
                                    // AngleSnap_temp.
                                    MouseData[Profile].AngleSnap = (byte)(GetFeatureData[23] % 2);
                                    MouseData[Profile].Lift = (byte)(GetFeatureData[23] - MouseData[Profile].AngleSnap);
                                    MouseData[Profile].bSensor_R = true;
                                    break;
                                // 0xF0 answers the mouse request and 0x98 the receiver request of
                                // GetPollingRate; both land in PollingRate and raise the same
                                // flag.
                                case 0xF0:      // PollingRate
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    MouseData[Profile].bPollingRate_R = true;
                                    break;
                                case 0x98:
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    MouseData[Profile].bPollingRate_R = true;
                                    break;
                                case 0x90:      // LED Brightness
                                    // Byte 5 is stored as it arrives. SetLEDSleepMode writes this
                                    // same field back into byte 5 of its request.
                                    MouseData[Profile].bLEDSleepMode = GetFeatureData[5];
                                    MouseData[Profile].bLEDSleepMode_R = true;
                                    break;
                                case 0x94:      // DebouncingTime
                                    if (GetFeatureData[3] == 0x05)
                                    {
                                        MouseData[Profile].DebouncingTime = GetFeatureData[5];
                                        MouseData[Profile].bDebouncingTime_R = true;
                                    }
                                    break;
                                // Answers the 0x52/0x97 request from GetBattery on the mouse. Byte
                                // 5 is kept whole here, bit 7 included, and bCharging is left as
                                // it was.
                                case 0x97:      // Battery
                                    MouseData[Profile].bBattery_R = true;
                                    MouseData[Profile].Battery_cur = GetFeatureData[5];
                                    battery = GetFeatureData[5];
                                    if (Handler_Battery != null)
                                        Handler_Battery(this, e);
                                    break;
                            }
                            break;
                        // Macro transfer acks: 0x10 and its continuation 0x11 answer a read and
                        // 0x00 answers a write. Write continuation chunks (0x01) raise no flag.
                        case 0x53:
                            if (GetFeatureData[2] == 0x10 || GetFeatureData[2] == 0x11) // Read Macro
                                MouseData[Profile].bMacro_R = true;
                            else if (GetFeatureData[2] == 0x00) // Write Macro
                                MouseData[Profile].bMacro_W = true;
                            break;
                        // Replies in the 0x0F group: 0x20 carries the battery byte at offset 15,
                        // and 0x29 acknowledges SetDongleDisConnect.
                        case 0x0F:
                            switch (GetFeatureData[2])
                            {
                                case 0x20:      // Battery
                                    MouseData[Profile].bBattery_R = true;
                                    MouseData[Profile].Battery_cur = GetFeatureData[15];
                                    battery = GetFeatureData[15];
                                    // Bit 7 is the charging flag and the low seven bits are the
                                    // level. For example, 0x8A gives a level of 10 with bCharging
                                    // true, and 0x4B gives 75 with bCharging false.
                                    if (MouseData[Profile].Battery_cur >= 128)
                                        MouseData[Profile].Battery_cur -= 128;
                                    if (battery >= 128)
                                    {
                                        battery -= 128;
                                        bCharging = true;
                                    }
                                    else
                                    {
                                        bCharging = false;
                                    }
                                    if (Handler_Battery != null)
                                        Handler_Battery(this, e);
                                    break;
                                case 0x29:      // Dongle disconnect
                                    MouseData[Profile].bDongleConnect_W = true;
                                    break;

                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs bytes 0 and 1 of the last request sent, not of the report being handled.
                // After this the thread has ended, and no flag is raised until a new reader
                // starts.
                DataCenter._MainWindow.WriteLog("ReadInput : " + SetFeatureData[0].ToString() + " / " + SetFeatureData[1].ToString() + " : " + ex.Message);
            }
        }
        /// <summary>
        /// Polls the flag with a one-millisecond sleep for at most 2000 passes, then clears it
        /// whether or not it was raised. Callers therefore cannot tell an ack from a timeout, and
        /// each request starts with its flag down. b refers to the MouseData field that the reader
        /// thread sets.
        /// </summary>
        private void WaitRead(ref bool b)
        {
            for (int i = 0; i < 2000 && !b; i++)
            {
                System.Threading.Thread.Sleep(1);
            }
            b = false;
        }
        /// <summary>
        /// Detection accepts both product-ID variants of each device, 0x0Dxx and 0x0Fxx. Opening,
        /// writing and closing use only the 0x0Dxx pairs: the 0x0Fxx IDs are the firmware-update
        /// mode, for which MainWindow starts the update instead of opening the settings page.
        /// </summary>
        public bool IsDeviceConnect()
        {
            // Returns true as soon as any of the six pairs answers. The other two arguments are
            // 0x0000 in every check.
            if (HID_Basic.IsDeviceConnect(VID_GM31, PID_GM31, 0x0000, 0x0000) == 1)
                return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31_1, PID_GM31_1, 0x0000, 0x0000) == 1)
                return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31W, PID_GM31W, 0x0000, 0x0000) == 1)
                return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31W_1, PID_GM31W_1, 0x0000, 0x0000) == 1)
                return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31WD, PID_GM31WD, 0x0000, 0x0000) == 1)
                return true;
            if (HID_Basic.IsDeviceConnect(VID_GM31WD_1, PID_GM31WD_1, 0x0000, 0x0000) == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Appends the thirty fixed 40-byte arrays of each set to its list in order, so
        /// MacroData[0] is MacroData_1 and index j holds chunk j of a macro. The lists are appended
        /// to and not cleared, so a second call doubles each list to 60 entries; Init calls this on
        /// every successful open.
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
        /// Handle the reader thread and GetMac use. Init and OpenDevice open it, and the scan in
        /// MainWindow stores its own handles in it.
        /// </summary>
        public nint device = System.IntPtr.Zero;
        /// <summary>
        /// A second handle, opened on demand by CommandDevice and closed by CloseDevice and
        /// SetDongleConnect; zero means none is open.
        /// </summary>
        private IntPtr commandDevice = IntPtr.Zero;
        /// <summary>
        /// All six pairs share the vendor ID 0x0DB0; the product IDs tell the three modes and their
        /// variants apart.
        /// </summary>
        public ushort VID_GM31 = 0x0DB0, PID_GM31 = 0x0D31;
        public ushort VID_GM31_1 = 0x0DB0, PID_GM31_1 = 0x0F31;
        public ushort VID_GM31W = 0x0DB0, PID_GM31W = 0x0D3B;
        public ushort VID_GM31W_1 = 0x0DB0, PID_GM31W_1 = 0x0F3B;
        public ushort VID_GM31WD = 0x0DB0, PID_GM31WD = 0x0D3C;
        public ushort VID_GM31WD_1 = 0x0DB0, PID_GM31WD_1 = 0x0F3C;
        /// <summary>
        /// Opens device for the current MouseType. On success it seeds the profile data on a pool
        /// task and starts the reader thread. When MouseType is none of the three modes, device
        /// keeps its old value, and the result depends on that value.
        /// </summary>
        public bool Init()
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31)
                device = HID_Basic.openMyDevice_Read(VID_GM31, PID_GM31, 1, 0, 1);
            else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse)
                device = HID_Basic.openMyDevice_Read(VID_GM31W, PID_GM31W, 1, 0, 1);
            else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                device = HID_Basic.openMyDevice_Read(VID_GM31WD, PID_GM31WD, 1, 0, 1);

            if (this.device != IntPtr.Zero)
            {
                // This task runs alongside the reader started below and alongside Init's caller.
                // The MouseData entries and macro lists may therefore not exist yet when Init
                // returns.
                Task.Run(() =>
                {
                    // Creates fresh entries for the three profiles, replacing any left by an
                    // earlier Init together with their flags.
                    MouseData[0] = new Mouse_Struct();
                    MouseData[1] = new Mouse_Struct();
                    MouseData[2] = new Mouse_Struct();
                    for (int i = 0; i < 3; i++)
                    {
                        // Seeds only the pending DPIData_temp slots; DPIData itself is filled by
                        // the first sensor reply. Reset writes the same five values to both
                        // arrays.
                        MouseData[i].DPIData_temp[0] = 03;
                        MouseData[i].DPIData_temp[1] = 07;
                        MouseData[i].DPIData_temp[2] = 15;
                        MouseData[i].DPIData_temp[3] = 31;
                        MouseData[i].DPIData_temp[4] = 63;
                    }
                    this.MacroDataToList();
                });

                // Only one reader is started per instance; a later Init reuses the existing Thread
                // object even after that thread has ended.
                if (this.Thread_ReadInput == null)
                {
                    Thread_ReadInput = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReadInput));
                    Thread_ReadInput.IsBackground = true;
                    Thread_ReadInput.Start();
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// Reopens device for the current MouseType without touching the reader thread, the profile
        /// data or the macro lists. The previous handle value is overwritten without a close.
        /// </summary>
        public void OpenDevice()
        {
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31)
                device = HID_Basic.openMyDevice_Read(VID_GM31, PID_GM31, 1, 0, 1);
            else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse)
                device = HID_Basic.openMyDevice_Read(VID_GM31W, PID_GM31W, 1, 0, 1);
            else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                device = HID_Basic.openMyDevice_Read(VID_GM31WD, PID_GM31WD, 1, 0, 1);

        }
        /// <summary>
        /// Closes only when the handle's attributes match one of the three primary pairs. It
        /// returns false when attributes cannot be read, when the IDs differ, or when the close
        /// fails. The command handle is always closed.
        /// </summary>
        public bool CloseDevice()
        {
            HID_Basic.CloseDevice(commandDevice);
            commandDevice = IntPtr.Zero;
            ushort vid = 0, pid = 0, ver = 0;
            if (HID_Basic.GetAttributes(device, ref vid, ref pid, ref ver) == 1)
            {
                if ((vid == VID_GM31 && pid == PID_GM31) || (vid == VID_GM31W && pid == PID_GM31W) || (vid == VID_GM31WD && pid == PID_GM31WD))
                {
                    if (HID_Basic.CloseDevice(device) == 1)
                        return true;
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Counts 4-byte macro entries; GetMacro sets it and SetMacroData reads it. As a byte it
        /// holds at most 255, which SetMacroData sends as 26 chunks: 25 of ten entries and one of
        /// five.
        /// </summary>
        public byte GM31MacroLength = 0;

        public string GM31MacroKey = "";
        public string GM31MacroData = "";

        public byte ButtonNumber = 0, Temp_ButtonNumber = 0;
        /// <summary>
        /// Hold bytes 5 to 8 of the last 0x0F/0x20 reply read by GetMac or by the receiver branches
        /// of the power-saving methods.
        /// </summary>
        private byte MAC_1 = 0, MAC_2 = 0, MAC_3 = 0, MAC_4 = 0;
        public string Version = "";
        public byte MaxMacroNumber = 200;
        public string MacroName = "";
        /// <summary>
        /// Set by every WriteOutput call, dropped reports included, and cleared only when ReadInput
        /// starts.
        /// </summary>
        public bool WritingCom = false;
        /// <summary>
        /// Read only by DisableRemoteControl, which sends its report only while this is true. Every
        /// assignment in this class sets it to false.
        /// </summary>
        public bool Remotecontrol = false;
        /// <summary>
        /// Indexes MouseData from 0 to 2. Every flag and field access in the request methods goes
        /// through it, and the reader replaces it from a profile reply.
        /// </summary>
        public byte Profile = 0;
        /// <summary>
        /// Sends 0x0F/0x20 on device and reads the reply itself, retrying with 10 ms pauses until
        /// bytes 1 and 2 come back as 0x0F and 0x20, at most 100 times. The four bytes at 5 to 8
        /// are stored even when no match came, so they then hold whatever the last read left.
        /// </summary>
        public void GetMac()
        {
            byte[] data = new byte[65];
            byte[] data1 = new byte[65];
            Array.Clear(data, 0, 65);
            data[1] = 0x0F;
            data[2] = 0x20;
            HID_Basic.WriteDeviceOutput(this.device, data, 65);
            HID_Basic.ReadDeviceInput(this.device, data1, 65);
            int i = 0;
            while (data1[1] != 0x0F || data1[2] != 0x20)
            {
                Array.Clear(data, 0, 65);
                data[1] = 0x0F;
                data[2] = 0x20;
                HID_Basic.WriteDeviceOutput(this.device, data, 65);
                HID_Basic.ReadDeviceInput(this.device, data1, 65);
                System.Threading.Thread.Sleep(10);
                i++;
                if (i >= 100)
                    break;
            }
            MAC_1 = data1[5];
            MAC_2 = data1[6];
            MAC_3 = data1[7];
            MAC_4 = data1[8];
        }
        /// <summary>
        /// Sends 0x12/0x20; the reader builds Version from the reply and raises bVer.
        /// </summary>
        public void GetVersion()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bVer);
        }
        /// <summary>
        /// Runs SetDongleDisConnect first, so the version request follows the 0x0F/0x29 exchange
        /// with the receiver.
        /// </summary>
        public void GetVersion_Dongle()
        {
            SetDongleDisConnect();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bVer);
        }
        /// <summary>
        /// The reader thread is aborted because this method reads replies itself into
        /// GetFeatureData, the buffer the reader fills. It is restarted only if it was running on
        /// entry. The replies are read on a fresh command handle, so older ones queued on the kept
        /// handle are not taken for this exchange's. The four bytes at reply offsets 5 to 8 of
        /// 0x0F/0x20 are echoed back in 0x0F/0x29. After 100 unmatched tries, whatever the last
        /// report held is sent.
        /// </summary>
        public void SetDongleConnect()
        {
            bool bReadInput = false;
            if (this.Thread_ReadInput != null && this.Thread_ReadInput.IsAlive)
            {
                this.Thread_ReadInput.Abort();
                bReadInput = true;
            }
            HID_Basic.CloseDevice(commandDevice);
            commandDevice = IntPtr.Zero;
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x20;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " + SetFeatureData[1].ToString("X2") + "  " + SetFeatureData[2].ToString("X2"));
            WriteOutput();

            // Reads straight into GetFeatureData, the buffer the reader thread also uses, which is
            // why the reader is stopped first. It reads on the command handle, which gets the
            // reply, as the stopped reader can still be waiting on device.
            HID_Basic.ReadDeviceInput(commandDevice, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);
            int iRetry = 0;
            // Repeats the request and the read until a reply with bytes 1 and 2 of 0x0F and 0x20
            // arrives. Any other report read in between is discarded.
            while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                DataCenter._MainWindow.WriteLog("[ Write Command ]  " + SetFeatureData[1].ToString("X2") + "  " + SetFeatureData[2].ToString("X2"));
                WriteOutput();
                HID_Basic.ReadDeviceInput(commandDevice, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
                iRetry++;
                if (iRetry >= 100)
                    break;
            }
            byte Mac1, Mac2, Mac3, Mac4;
            Mac1 = GetFeatureData[5];
            Mac2 = GetFeatureData[6];
            Mac3 = GetFeatureData[7];
            Mac4 = GetFeatureData[8];

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x29;
            SetFeatureData[5] = Mac1;
            SetFeatureData[6] = Mac2;
            SetFeatureData[7] = Mac3;
            SetFeatureData[8] = Mac4;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " + SetFeatureData[1].ToString("X2") + "  " + SetFeatureData[2].ToString("X2"));
            WriteOutput();
            // The reply to the 0x0F/0x29 report is read but not checked; the method goes on after
            // the two pauses either way.
            HID_Basic.ReadDeviceInput(commandDevice, GetFeatureData, 65);
            System.Threading.Thread.Sleep(10);

            System.Threading.Thread.Sleep(10);

            // bReadInput is true only if a live reader was aborted above, so a reader that had
            // already ended stays stopped.
            if (bReadInput)
            {
                Thread_ReadInput = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReadInput));
                Thread_ReadInput.IsBackground = true;
                Thread_ReadInput.Start();
                DataCenter._MainWindow.WriteLog("ReadInput Thread Start");
            }
        }
        /// <summary>
        /// Sends 0x0F/0x29 with bytes 5 to 8 left zero, where SetDongleConnect fills them, and
        /// waits for the reader's 0x0F/0x29 ack on bDongleConnect_W. GetVersion_Dongle,
        /// GetPollingRate and Reset call it before their receiver-side requests.
        /// </summary>
        public void SetDongleDisConnect()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0F;
            SetFeatureData[2] = 0x29;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bDongleConnect_W);
        }
        /// <summary>
        /// Sends 0x41/0x80 and waits for the reader's 0x41 ack. Remotecontrol is not changed here.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;

            WriteOutput();
            WaitRead(ref MouseData[Profile].bEn);
        }
        public void DisableRemoteControl()
        {
            // Clears Remotecontrol before sending, so a second call in a row sends nothing.
            if (Remotecontrol)
            {
                this.Remotecontrol = false;
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;

                WriteOutput();
                WaitRead(ref MouseData[Profile].bDis);
            }
        }
        /// <summary>
        /// Byte 2 stays 0x00, the Profile sub-command, so the reader stores the reply's byte 5 in
        /// Profile.
        /// </summary>
        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;

            WriteOutput();
            WaitRead(ref MouseData[Profile].bProfile_R);
        }
        /// <summary>
        /// Enables remote control and writes the profile. It then polls with 0x52 up to 10 times,
        /// 10 ms apart, until the reader's Profile equals the request. After ten tries it returns
        /// with whatever Profile the last reply gave, without signalling anything.
        /// </summary>
        public void SetProfile(byte profile)
        {
            this.Remotecontrol = false;
            this.EnableRemoteControl();
            int i = 0;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            // The profile goes in byte 5 with byte 2 at 0x00. The ack flag waited on belongs to
            // the entry of the profile that was active before the change.
            SetFeatureData[5] = profile;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bProfile_W);

            while (this.Profile != profile && i < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                WriteOutput();
                WaitRead(ref MouseData[Profile].bProfile_R);
                i++;
                System.Threading.Thread.Sleep(10);
            }
        }
        /// <summary>
        /// Rebuilds ButtonData for buttons 0 to 4 of the current profile. Macro assignments are
        /// read first; buttons that have none then get their plain mapping, and ButtonData and
        /// ButtonData_Temp end up equal.
        /// </summary>
        public void GetButtonData()
        {
            // 0xFF marks a button with no macro found yet. The macro replies below overwrite it
            // with a slot number.
            for (int i = 0; i < 5; i++)
            {
                MouseData[Profile].ButtonData[i] = 0xFF;
            }
            // Probes all 30 (0x1E) macro slots. Each reply whose byte 5 is 0xB0 to 0xB4 records
            // that slot for the matching button.
            for (byte i = 0; i < 0x1e; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = i;
                WriteOutput();
                this.WaitRead(ref MouseData[Profile].bMacroIndex_R);
            }
            System.Threading.Thread.Sleep(50);
            for (byte i = 0; i < 5; i++)
            {
                // A button still marked 0xFF is asked for its plain mapping with 0x52/0x20 on its
                // ButtonRealCode. The reader writes the answer into both ButtonData and
                // ButtonData_Temp.
                if (MouseData[Profile].ButtonData[i] == 0xff)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x20;
                    SetFeatureData[3] = MouseData[Profile].ButtonRealCode[i];
                    WriteOutput();
                    WaitRead(ref MouseData[Profile].bButton_R);
                }
                else
                {
                    MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonData[i];
                }
                // Both branches leave the result in ButtonData_Temp, so this copy makes the two
                // arrays agree. A button whose mapping reply never came keeps its earlier
                // ButtonData_Temp value.
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonData_Temp[i];
            }
        }
        /// <summary>
        /// Sends the button code Source in byte 3 and the new target in byte 5 as 0x51/0x20, after
        /// enabling remote control.
        /// </summary>
        public void SetButton(byte Source, byte Target)
        {
            this.Remotecontrol = false;
            this.EnableRemoteControl();
            // 0xFF, the reader's marker for a 0x00 target, is sent back out as 0x00.
            if (Target == 0xFF)
                Target = 0x00;

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = Source;
            SetFeatureData[5] = Target;
            // Byte 6 is 1 only for the DPIFunction codes 0xE8 to 0xEB, and 0 for every other
            // target.
            SetFeatureData[6] = (byte)((Target >= 0xE8 && Target <= 0xEb) ? 0x01 : 0x00);
            WriteOutput();
            WaitRead(ref MouseData[Profile].bButton_W);
        }
        /// <summary>
        /// Thirty 40-byte buffers. Each holds one chunk of ten 4-byte macro entries as GetMacro
        /// reads them and SetMacroData writes them, and the code reaches them only through the
        /// MacroData list.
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
        /// Holds MacroData_1 to MacroData_30 in order once MacroDataToList has run, and is empty
        /// before that.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        /// <summary>
        /// Five more sets of thirty 40-byte buffers, each with its list below, filled the same way
        /// by MacroDataToList.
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
        public List<byte[]> MacroData_temp1 = new List<byte[]>();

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
        public List<byte[]> MacroData_temp2 = new List<byte[]>();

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
        public List<byte[]> MacroData_temp3 = new List<byte[]>();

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
        public List<byte[]> MacroData_temp4 = new List<byte[]>();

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
        public List<byte[]> MacroData_temp5 = new List<byte[]>();
        /// <summary>
        /// Reads the macro in slot MacroIndex into the MacroData chunks and counts its entries into
        /// GM31MacroLength. It first requests the slot with 0x52/0x18, then the first chunk with
        /// 0x53/0x10 and any further chunks with 0x53/0x11, ten entries per chunk. Reading stops at
        /// the first entry whose second byte is neither 0x3C nor 0x5C, or after 30 chunks.
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {
            this.Remotecontrol = false;
            this.EnableRemoteControl();
            // Chunks left from an earlier macro are zeroed, so bytes past the macro's end read
            // back as 0.
            for (int i = 0; i < 30; i++)
            {
                Array.Clear(MacroData[i], 0, 40);
            }
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = MacroIndex;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref MouseData[Profile].bMacroIndex_R);
            // Remote control is enabled again between the slot request and the chunk reads.
            this.Remotecontrol = false;
            this.EnableRemoteControl();
            int ButtonNum = 0;
            bool bDone = false;
            Array.Clear(MacroData[0], 0, 40);
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x10;
            // Byte 3 is 0x0A, the value SetMacroData sends for a full ten-entry chunk.
            SetFeatureData[3] = 0x0A;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref MouseData[Profile].bMacro_R);
            // Copies reply bytes 5 to 44 into the chunk and checks the second byte of each entry.
            // For example, with 23 entries, chunks 0 and 1 count ten each and chunk 2 stops at its
            // fourth entry, giving 23. The first byte of the stopping entry has already been
            // copied.
            for (int i = 5; i < 45; i++)
            {
                MacroData[0][i - 5] = this.GetFeatureData[i];
                if ((i - 5) % 4 == 0)
                {
                    if (GetFeatureData[i + 1] == 0x3C || GetFeatureData[i + 1] == 0x5C)
                    {
                        ButtonNum++;
                    }
                    else
                    {
                        bDone = true;
                        break;
                    }
                }
            }
            if (!bDone)
            {
                // Continuation chunks go into MacroData[1] to MacroData[29], so a macro read here
                // spans at most 30 chunks, or 300 entries.
                for (int j = 1; j < 30; j++)
                {
                    Array.Clear(MacroData[j], 0, 40);
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 0x0A;
                    WriteOutput();
                    // Each continuation chunk is taken from GetFeatureData once the reader has
                    // acknowledged it.
                    System.Threading.Thread.Sleep(10);
                    WaitRead(ref MouseData[Profile].bMacro_R);
                    for (int i = 5; i < 45; i++)
                    {
                        MacroData[j][i - 5] = this.GetFeatureData[i];
                        if ((i - 5) % 4 == 0)
                        {
                            if (GetFeatureData[i + 1] == 0x3C || GetFeatureData[i + 1] == 0x5C)
                            {
                                ButtonNum++;
                            }
                            else
                            {
                                bDone = true;
                                break;
                            }
                        }
                    }
                    if (bDone)
                        break;
                }
            }
            // The cast keeps only the low byte, so a count above 255 wraps.
            GM31MacroLength = (byte)ButtonNum;
        }
        /// <summary>
        /// Assigns a macro slot to Button with 0x51/0x18, with the slot in byte 3 and the button in
        /// byte 5. An index of 0xFF means the slot stored in ButtonData for that button is used;
        /// for example, Button 0xB3 reads ButtonData[3].
        /// </summary>
        public void SetMacroIndex(byte Button, byte index = 0xFF)
        {
            byte we_index = 0xFF;
            if (index == 0xFF)
                we_index = MouseData[Profile].ButtonData[Button % 0xB0];
            else
                we_index = index;

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = we_index;
            SetFeatureData[5] = Button;
            SetFeatureData[6] = 0x3C;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bMacroIndex_W);
        }
        /// <summary>
        /// Writes GM31MacroLength entries from the MacroData chunks in reports of up to ten
        /// entries. The first report has byte 2 0x00 and the rest 0x01, and byte 3 holds the entry
        /// count of that report; 23 entries go out as 10, 10 and 3 from MacroData[0] to
        /// MacroData[2]. It paces with sleeps and does not wait on bMacro_W.
        /// </summary>
        public void SetMacroData()
        {
            int len = GM31MacroLength;
            int Count = 0;
            if (len > 0)
            {
                while (len > 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = (byte)(Count == 0 ? 0x00 : 0x01);
                    SetFeatureData[3] = (byte)(len >= 10 ? 10 : len);
                    // len drops below zero after the last partial chunk, which ends the loop.
                    // Starting from 23 it goes to 13, then 3, then -7.
                    len -= 10;
                    for (int i = 5; i < 45; i++)
                    {
                        SetFeatureData[i] = MacroData[Count][i - 5];
                    }
                    Count++;
                    WriteOutput();
                    System.Threading.Thread.Sleep(100);
                }
            }
            else if (len == 0)
            {
                // With no entries, one report still goes out, with byte 3 of 0 and the contents of
                // MacroData[0].
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x53;
                SetFeatureData[2] = (byte)(Count == 0 ? 0x00 : 0x01);
                SetFeatureData[3] = (byte)(len >= 10 ? 10 : len);
                len -= 10;
                for (int i = 5; i < 45; i++)
                {
                    SetFeatureData[i] = MacroData[Count][i - 5];
                }
                Count++;
                WriteOutput();
                System.Threading.Thread.Sleep(10);
            }
            // A closing 0x53/0x01 report with byte 3 of 1 and byte 6 of 0xFC follows every
            // transfer, empty or not.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x01;
            SetFeatureData[6] = 0xFC;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
        }
        /// <summary>
        /// Sends one 0x51/0x18 report in which byte 5+i carries mode for every slot i from 0 to 29
        /// that is present in MacroIndex; other slots stay 0. For example, MacroIndex {0, 4} sets
        /// bytes 5 and 9. Values outside 0 to 29 are skipped, and duplicates change nothing.
        /// </summary>
        public void ClearSingleMacroData(byte mode, List<int> MacroIndex)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            for (int i = 0; i < 30; i++)
            {
                if (MacroIndex.Contains(i))
                    SetFeatureData[i + 5] = mode;
            }

            WriteOutput();
            WaitRead(ref MouseData[Profile].bMacroIndex_W);
        }
        public void DisableMacro(byte Button)
        {
            // Takes the slot last read into ButtonData_CurrentMacro for this button (Button modulo
            // 0xB0). It sends 0xFF and 0x3F where SetMacroIndex sends the button and 0x3C.
            byte we_index = MouseData[Profile].ButtonData_CurrentMacro[Button % 0xB0];
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = we_index;
            SetFeatureData[5] = 0xFF;
            SetFeatureData[6] = 0x3F;
            WriteOutput();
            WaitRead(ref MouseData[Profile].bMacroIndex_W);

        }
        /// <summary>
        /// The receiver form (0x98) runs SetDongleDisConnect first; the mouse form uses 0xF0. Both
        /// replies land in PollingRate via the reader.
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
                WaitRead(ref MouseData[Profile].bPollingRate_R);

            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0xF0;

                WriteOutput();
                WaitRead(ref MouseData[Profile].bPollingRate_R);
            }
        }
        /// <summary>
        /// Same 0x98 and 0xF0 split as GetPollingRate, but without the dongle exchange before the
        /// receiver form.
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
                WaitRead(ref MouseData[Profile].bPollingRate_W);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0xF0;
                SetFeatureData[5] = pollingRate;
                WriteOutput();
                WaitRead(ref MouseData[Profile].bPollingRate_W);
            }
        }
        /// <summary>
        /// Last battery level, 0xFF until a reply arrives. Bit 7 is stripped on the 0x0F/0x20 path
        /// and in GetBattery_Outside, but not for a 0x52/0x97 reply handled by the reader.
        /// </summary>
        public byte battery = 0xff;
        /// <summary>
        /// The mouse form requests 0x52/0x97; the receiver form requests 0x0F/0x20, whose reply
        /// also sets bCharging. Both wait on bBattery_R.
        /// </summary>
        public void GetBattery(bool IsDongle)
        {
            if (!IsDongle)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x97;

                WriteOutput();
                WaitRead(ref MouseData[Profile].bBattery_R);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0f;
                SetFeatureData[2] = 0x20;

                WriteOutput();
                WaitRead(ref MouseData[Profile].bBattery_R);
            }
        }
        /// <summary>
        /// Sends SetFeatureData on a handle of its own on the receiver's pair, reads the reply into
        /// GetFeatureData after 10 ms and closes the handle, leaving this.device alone.
        /// </summary>
        private void ReceiverExchange()
        {
            // Reads the receiver pair from the instance MainWindow holds as
            // Device_Mouse_GM31_GM31W, not from this instance's fields.
            IntPtr iTemp = HID_Basic.openMyDevice_Read(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.VID_GM31WD, DataCenter._MainWindow.Device_Mouse_GM31_GM31W.PID_GM31WD, 1, 0, 1);
            if (iTemp != IntPtr.Zero)
                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);

            System.Threading.Thread.Sleep(10);

            HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);
            HID_Basic.CloseDevice(iTemp);
        }
        /// <summary>
        /// Reads the reply directly after 10 ms instead of waiting on the reader: both branches
        /// go through ReceiverExchange, which leaves this.device alone. Bit 7 is stripped in both
        /// branches, but only the receiver branch updates bCharging.
        /// </summary>
        public void GetBattery_Outside(bool IsDongle)
        {
            if (!IsDongle)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x97;

                ReceiverExchange();
                battery = GetFeatureData[5];
                if (battery >= 0x80)
                    battery -= 0x80;
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0f;
                SetFeatureData[2] = 0x20;

                ReceiverExchange();
                battery = GetFeatureData[15];
                if (battery >= 0x80)
                {
                    battery -= 0x80;
                    bCharging = true;
                }
                else
                {
                    bCharging = false;
                }
            }
        }
        /// <summary>
        /// Set from bit 7 of byte 15 of a 0x0F/0x20 reply, either by the reader or by the receiver
        /// branch of GetBattery_Outside.
        /// </summary>
        public bool bCharging = false;
        public byte[] SetFeatureData_sensor = new byte[65];
        /// <summary>
        /// Requests 0x52/0x40 after enabling remote control; the reader fills DPILevel_cur,
        /// DPIData, AngleSnap and Lift from the reply.
        /// </summary>
        public void GetSensor()
        {
            this.EnableRemoteControl();
            Array.Clear(SetFeatureData_sensor, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x40;
            WritingCom = true;
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref MouseData[Profile].bSensor_R);
        }
        /// <summary>
        /// Writes the pending _temp values. The DPI level goes in byte 5, the five DPI slots go in
        /// twice, at 7 to 11 and again at 12 to 16, and Lift_temp + AngleSnap_temp goes in byte 23,
        /// which the reader splits on its low bit. For example, Lift_temp 2 with AngleSnap_temp 1
        /// gives byte 23 a value of 3.
        /// </summary>
        public void SetSensor()
        {
            this.EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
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

            SetFeatureData[23] = (byte)(MouseData[Profile].Lift_temp + MouseData[Profile].AngleSnap_temp);
            WriteOutput();
            WaitRead(ref MouseData[Profile].bSensor_W);
        }
        /// <summary>
        /// Builds the same 0x51/0x40 report as SetSensor but does not call EnableRemoteControl
        /// first.
        /// </summary>
        public void SetDPI()
        {
            Array.Clear(SetFeatureData, 0, 65);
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

            SetFeatureData[23] = (byte)(MouseData[Profile].Lift_temp + MouseData[Profile].AngleSnap_temp);
            WriteOutput();
            WaitRead(ref MouseData[Profile].bSensor_W);
        }

        public void GetLEDSleepMode()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x90;

            WriteOutput();
            WaitRead(ref MouseData[Profile].bLEDSleepMode_R);
        }
        /// <summary>
        /// Sends the LED value in byte 5 of 0x51/0x90, the same field the reader fills from a
        /// 0x52/0x90 reply.
        /// </summary>
        public void SetLEDSleepMode()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x90;
            SetFeatureData[5] = (byte)MouseData[Profile].bLEDSleepMode;

            WriteOutput();
            WaitRead(ref MouseData[Profile].bLEDSleepMode_W);
        }
        public void SetDebouncingTime(byte DebouncingTime)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            // Byte 3 must stay 0x05 to match the reader's check; any other value leaves the ack
            // unrecognised and the wait runs to its limit.
            SetFeatureData[3] = 0x05;
            SetFeatureData[5] = DebouncingTime;

            WriteOutput();
            WaitRead(ref MouseData[Profile].bDebouncingTime_W);
            System.Threading.Thread.Sleep(10);
        }
        public void GetDebouncingTime()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x05;

            WriteOutput();
            WaitRead(ref MouseData[Profile].bDebouncingTime_R);
        }

        /// <summary>
        /// Sends 0x50/0x55, which the reader's Save case answers after its own 100 ms sleep. With
        /// the pause after the wait, an acknowledged call takes over 200 ms.
        /// </summary>
        public void Save()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            DataCenter._MainWindow.WriteLog("[ Write Command ]  " + SetFeatureData[1].ToString("X2") + "  " + SetFeatureData[2].ToString("X2"));
            WriteOutput();
            System.Threading.Thread.Sleep(10);
            WaitRead(ref MouseData[Profile].bSave);
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// Sends 0x41/0x03 and then 0x50/0x10 with byte 5 of 1, and waits for the reset ack. It
        /// then rebuilds all three MouseData entries with default values and pushes polling rate 1
        /// and a Save to each profile in turn. In receiver mode it also sets the receiver polling
        /// rate between SetDongleDisConnect and SetDongleConnect.
        /// </summary>
        public void Reset()
        {
            this.EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x03;

            WriteOutput();
            // The 0x41/0x03 report gets no wait, since the reader raises no flag for it; only this
            // 20 ms gap separates it from the next request.
            System.Threading.Thread.Sleep(20);
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x10;
            SetFeatureData[5] = 0x01;

            WriteOutput();
            WaitRead(ref MouseData[Profile].bReset);
            System.Threading.Thread.Sleep(100);
            // Values and flags read before the reset are discarded along with the old entries.
            MouseData[0] = new Mouse_Struct();
            MouseData[1] = new Mouse_Struct();
            MouseData[2] = new Mouse_Struct();
            for (int j = 0; j < 3; j++)
            {
                MouseData[j].DPILevel_temp = MouseData[j].DPILevel = 2;
                MouseData[j].DPIData_temp[0] = MouseData[j].DPIData[0] = 03;
                MouseData[j].DPIData_temp[1] = MouseData[j].DPIData[1] = 07;
                MouseData[j].DPIData_temp[2] = MouseData[j].DPIData[2] = 15;
                MouseData[j].DPIData_temp[3] = MouseData[j].DPIData[3] = 31;
                MouseData[j].DPIData_temp[4] = MouseData[j].DPIData[4] = 63;
                MouseData[j].AngleSnap_temp = MouseData[j].AngleSnap = 0;
                MouseData[j].Lift_temp = MouseData[j].Lift = 2;
                MouseData[j].PollingRate = 1;
            }
            // Each pass saves the current profile and then moves to the next one modulo 3, so
            // three passes visit every profile and return to the start. For example, starting from
            // 1 it saves 1, then 2, then 0, and ends on 1.
            for (int i = 0; i < 3; i++)
            {
                SetPollingRate(1);
                Save();
                System.Threading.Thread.Sleep(100);
                Profile++;
                if (Profile > 2)
                    Profile = 0;
                SetProfile(Profile);
            }
            // Receiver mode only. SetDongleConnect at the end aborts and restarts the reader
            // thread if it is running.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                SetDongleDisConnect();
                this.Remotecontrol = false;
                this.EnableRemoteControl();
                SetPollingRate(1, true);
                SetDongleConnect();
                System.Threading.Thread.Sleep(10);
            }
            // Only the current profile's buttons are set back to ButtonRealCode, and only in
            // memory; nothing is sent for them.
            for (byte i = 0; i < 5; i++)
            {
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonRealCode[i];
                MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonRealCode[i];
            }
        }
        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();
        /// <summary>
        /// Parses str as hex pairs into SetFeatureData from byte 1 on and sends it, then prints
        /// bytes 1 to 64 of the request beside GetFeatureData. For example, "529700" fills bytes 1
        /// to 3 with 0x52, 0x97 and 0x00. An odd last character is ignored, a non-hex pair throws
        /// FormatException, and more than 64 pairs index past the 65-byte buffer.
        /// </summary>
        public void send(string str)
        {
            Array.Clear(SetFeatureData, 0, 65);
            for (int i = 0; i < str.Length / 2; i++)
            {
                string strTmp = str[i * 2].ToString() + str[i * 2 + 1].ToString();
                SetFeatureData[i + 1] = Convert.ToByte(strTmp, 16);
            }
            WriteOutput();
            // Prints eight rows of eight bytes each. GetFeatureData is shown as it stands, with no
            // wait for a reply beyond the pause in WriteOutput.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Values below 0x10 get a leading zero; others are right-aligned in three
                    // columns, so every cell is three characters wide.
                    if (SetFeatureData[i * 8 + j + 1] < 0x10)
                    {
                        Console.Write(string.Format(" 0{0:X}", SetFeatureData[i * 8 + j + 1]));
                    }
                    else
                    {
                        Console.Write(string.Format("{0,3:X}", SetFeatureData[i * 8 + j + 1]));
                    }
                }


                Console.Write("   |   ");
                for (int j = 0; j < 8; j++)
                {
                    if (GetFeatureData[i * 8 + j + 1] < 0x10)
                    {
                        Console.Write(string.Format(" 0{0:X}", GetFeatureData[i * 8 + j + 1]));
                    }
                    else
                    {
                        Console.Write(string.Format("{0,3:X}", GetFeatureData[i * 8 + j + 1]));
                    }
                }
                Console.WriteLine();
            }
            Console.WriteLine();
        }
        /// <summary>
        /// One entry per profile, created by Init and recreated by Reset. Each entry holds the
        /// profile's settings and the ack flags WaitRead polls.
        /// </summary>
        public Mouse_Struct[] MouseData = new Mouse_Struct[3];
        /// <summary>
        /// Shared outgoing report. Byte 0 is never written here, and bytes 1 and 2 pick the
        /// command.
        /// </summary>
        public byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Reply buffer, written by the reader thread and by the methods that read replies
        /// themselves.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        public byte[] GetFeedbackData = new byte[65];
        /// <summary>
        /// Works on a handle of its own, chosen by the MouseType string; any value other than
        /// "GM31W_Mouse" or "GM31W_Dongle" does nothing. Each step is written and read directly
        /// rather than through WriteOutput and the reader. The mouse branch enables remote control,
        /// sends 0x51/0x98 with byte 3 of 2 and byte 5 of 1, then disables remote control again.
        /// SetPowerSaving_Out sends the same report with byte 5 of 0.
        /// </summary>
        public void SetPowerSaving_In(string MouseType)
        {
            if (MouseType == "GM31W_Mouse")
            {
                IntPtr iTemp = HID_Basic.openMyDevice_Read(VID_GM31W, PID_GM31W, 1, 0, 1);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[3] = 0x02;
                SetFeatureData[5] = 0x01;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                HID_Basic.CloseDevice(iTemp);
            }
            else if (MouseType == "GM31W_Dongle")
            {
                // The receiver branch starts with 0x0F/0x29, enables remote control and sends the
                // setting once. It then fetches 0x0F/0x20 with up to 100 retries. When any of
                // bytes 5 to 8 is nonzero, it echoes them back in 0x0F/0x29 and enables and sends
                // the setting again, and it disables remote control at the end in either case.
                IntPtr iTemp = HID_Basic.openMyDevice_Read(VID_GM31WD, PID_GM31WD, 1, 0, 1);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0f;
                SetFeatureData[2] = 0x29;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[3] = 0x02;
                SetFeatureData[5] = 0x01;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);

                System.Threading.Thread.Sleep(30);

                int i = 0;
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);
                i = 0;
                // Repeats the 0x0F/0x20 request and read, 10 ms apart, until the reply's bytes 1
                // and 2 match, at most 100 times.
                while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0f;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);
                    System.Threading.Thread.Sleep(10);
                    i++;
                    if (i >= 100)
                        break;
                }
                MAC_1 = GetFeatureData[5];
                MAC_2 = GetFeatureData[6];
                MAC_3 = GetFeatureData[7];
                MAC_4 = GetFeatureData[8];
                if (MAC_1 != 0 || MAC_2 != 0 || MAC_3 != 0 || MAC_4 != 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0f;
                    SetFeatureData[2] = 0x29;
                    SetFeatureData[5] = MAC_1;
                    SetFeatureData[6] = MAC_2;
                    SetFeatureData[7] = MAC_3;
                    SetFeatureData[8] = MAC_4;
                    HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);
                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;

                    HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(20);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x01;

                    HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                }
                System.Threading.Thread.Sleep(30);

                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                HID_Basic.CloseDevice(iTemp);
            }
        }
        /// <summary>
        /// Mirrors SetPowerSaving_In with byte 5 of the 0x51/0x98 report set to 0, and reads a
        /// reply after each write in the mouse branch. The receiver branch sends its final
        /// 0x41/0x00 only inside the step that echoes bytes 5 to 8.
        /// </summary>
        public void SetPowerSaving_Out(string MouseType)
        {
            if (MouseType == "GM31W_Mouse")
            {
                IntPtr iTemp = HID_Basic.openMyDevice_Read(VID_GM31W, PID_GM31W, 1, 0, 1);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[3] = 0x02;
                SetFeatureData[5] = 0x00;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x00;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);

                HID_Basic.CloseDevice(iTemp);
            }
            else if (MouseType == "GM31W_Dongle")
            {
                IntPtr iTemp = HID_Basic.openMyDevice_Read(VID_GM31WD, PID_GM31WD, 1, 0, 1);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0f;
                SetFeatureData[2] = 0x29;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x80;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[3] = 0x02;
                SetFeatureData[5] = 0x00;

                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0F;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                System.Threading.Thread.Sleep(10);
                int i = 0;
                // Same bounded retry as in SetPowerSaving_In: up to 100 requests, 10 ms apart,
                // until the reply's bytes 1 and 2 are 0x0F and 0x20.
                while (GetFeatureData[1] != 0x0F || GetFeatureData[2] != 0x20)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0F;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);
                    System.Threading.Thread.Sleep(10);
                    i++;
                    if (i >= 100)
                        break;
                }
                MAC_1 = GetFeatureData[5];
                MAC_2 = GetFeatureData[6];
                MAC_3 = GetFeatureData[7];
                MAC_4 = GetFeatureData[8];
                if (MAC_1 != 0 || MAC_2 != 0 || MAC_3 != 0 || MAC_4 != 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0f;
                    SetFeatureData[2] = 0x29;
                    SetFeatureData[5] = MAC_1;
                    SetFeatureData[6] = MAC_2;
                    SetFeatureData[7] = MAC_3;
                    SetFeatureData[8] = MAC_4;
                    HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);
                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;

                    HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x00;

                    HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x00;

                    HID_Basic.WriteDeviceOutput(iTemp, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(iTemp, GetFeatureData, 65);

                    System.Threading.Thread.Sleep(10);
                }

                HID_Basic.CloseDevice(iTemp);
            }
        }
    }
}
