/*
 * Talks to a mouse over HID by sending 65-byte reports and reading one 65-byte reply for each. The
 * Get_ methods reopen the device handle through Init, send a read request for one profile, and
 * unpack the reply into public fields such as DPILevel, DPI_1..DPI_5 and
 * Button_Data_1..Button_Data_6. The Set_ methods pack those fields into the same shared buffers,
 * send them, and report failure when reply bytes 7 and 8 are 0xEC and 0xFA. The Set_ methods and
 * Save_Profile_Info do not open the device, so a Get_ call or Init must come first.
 */
using System.Windows;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Web;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Newtonsoft.Json;
using MileTec;

namespace MileTec
{
    public class Class_Mouse_GM50
    {
        /// <summary>
        /// Handle shared by every read and write in the class; Init replaces it, and it stays
        /// IntPtr.Zero until Init opens the device.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// VID_GM50 and PID_GM50 select the device both for the connection check and for every open
        /// call.
        /// </summary>
        public ushort VID_GM50 = 0x0DB0;
        public ushort PID_GM50 = 0x0D50;

        public bool IsDeviceConnect()
        {  //0:離線 -9999:斷線 1:上線
            // Any result other than 1 makes this method return false.
            int Result = HID_Basic.IsDeviceConnect(VID_GM50, PID_GM50, 0, 0);

            if (Result == 1) return true;
            else return false;
        }

        public string Version = "";
        public byte MaxMacroNumber = 50;
        public byte Profile = 0x00;
        public byte PollingRate = 0;
        public byte LiftDistance = 0;
        public byte AngleSnapping = 0;
        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;
        public byte DPILevel = 0;
        public byte DPIShort = 0;
        public byte DPI_1 = 0;
        public byte DPI_2 = 0;
        public byte DPI_3 = 0;
        public byte DPI_4 = 0;
        public byte DPI_5 = 0;
        public bool bRename = false;
        /// <summary>
        /// Each of these buffers holds a full 65-byte report, so writing and reading with length 65
        /// stays in bounds; the reply overwrites the request in place.
        /// </summary>
        public byte[] FeedbackData = new byte[65];
        public byte[] Device_Data = new byte[65];
        public byte[] Basic_Data = new byte[65];
        public byte[] Save_Data = new byte[65];
        public byte[] Sensor_Data = new byte[65];
        public byte[] Button_Data = new byte[65];
        public byte[] Button_Data_1 = new byte[3];
        public byte[] Button_Data_2 = new byte[3];
        public byte[] Button_Data_3 = new byte[3];
        public byte[] Button_Data_4 = new byte[3];
        public byte[] Button_Data_5 = new byte[3];
        public byte[] Button_Data_6 = new byte[3];
        public byte[] Button_Data_1_Temp = new byte[3];
        public byte[] Button_Data_2_Temp = new byte[3];
        public byte[] Button_Data_3_Temp = new byte[3];
        public byte[] Button_Data_4_Temp = new byte[3];
        public byte[] Button_Data_5_Temp = new byte[3];
        public byte[] Button_Data_6_Temp = new byte[3];
        public string GM50MacroData = "";
        public string GM50MacroLength = "";
        public string GM50MacroKey = "";
        public string MacroName = "";
        public byte MacroLength = 0;
        public int MacroNumber = 0;
        public byte[] ButtonMacroList = new byte[6];
        public byte[] ButtonMacroLengthList = new byte[6];
        public byte[] ButtonMacroKey = new byte[50];
        /// <summary>
        /// Holds references to MacroData_1..MacroData_10, so bytes written into those arrays are
        /// what Set_MacroData sends; it stays empty until MacroDataToList runs.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        public byte[] MacroData_1 = new byte[65];
        public byte[] MacroData_2 = new byte[65];
        public byte[] MacroData_3 = new byte[65];
        public byte[] MacroData_4 = new byte[65];
        public byte[] MacroData_5 = new byte[65];
        public byte[] MacroData_6 = new byte[65];
        public byte[] MacroData_7 = new byte[65];
        public byte[] MacroData_8 = new byte[65];
        public byte[] MacroData_9 = new byte[65];
        public byte[] MacroData_10 = new byte[65];
        /// <summary>
        /// Each call appends all ten buffers again, so after two calls the list holds 20 entries
        /// and index i still maps to MacroData_(i+1).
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
        }

        public bool Init()
        {
            // Closes the previous handle before opening again, so calling the Get_ methods
            // repeatedly does not leave earlier handles open.
            if (device != IntPtr.Zero) HID_Basic.CloseDevice(device);
            device = HID_Basic.openMyDevice_Read(VID_GM50, PID_GM50, 2, 0, 1);

            if (device != IntPtr.Zero) return true;
            else return false;
        }

        public void Get_Device_Data()
        {
            this.Init();

            // Clearing first makes the request carry only the 0xAA at index 2, with no leftover
            // bytes from an earlier reply.
            Array.Clear(Device_Data, 0, 65);
            Device_Data[2] = 0xAA;

            HID_Basic.WriteDeviceOutput(device, Device_Data, 65);
            HID_Basic.ReadDeviceInput(device, Device_Data, 65);
            Profile = Device_Data[14];
            // Each of reply bytes 8, 9 and 10 becomes one character, so Version is always three
            // characters long.
            Version = Convert.ToChar(Device_Data[8]).ToString() + Convert.ToChar(Device_Data[9]).ToString() + Convert.ToChar(Device_Data[10]).ToString();
        }

        public byte Get_Basic_Data(byte Profile)
        {
            this.Init();

            Array.Clear(Basic_Data, 0, 65);
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0xAA;
            // The profile is sent at index 4, and the reply then carries DPILevel, PollingRate,
            // LiftDistance and AngleSnapping at indexes 7, 8, 9 and 12.
            Basic_Data[4] = Profile;

            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Basic_Data, 65);
            DPILevel = Basic_Data[7];
            PollingRate = Basic_Data[8];
            LiftDistance = Basic_Data[9];
            AngleSnapping = Basic_Data[12];

            // Reply byte 14 is returned to the caller without being stored in any field.
            return Basic_Data[14];
        }

        public byte Get_Sensor_Data(byte Profile)
        {
            this.Init();

            Array.Clear(Sensor_Data, 0, 65);
            Sensor_Data[1] = 0x01;
            Sensor_Data[2] = 0xAA;
            Sensor_Data[3] = 0x01;
            Sensor_Data[4] = Profile;

            HID_Basic.WriteDeviceOutput(device, Sensor_Data, 65);
            HID_Basic.ReadDeviceInput(device, Sensor_Data, 65);
            DPI_1 = Sensor_Data[7];
            DPI_2 = Sensor_Data[8];
            DPI_3 = Sensor_Data[9];
            DPI_4 = Sensor_Data[10];
            DPI_5 = Sensor_Data[11];
            // Reply bytes 7 to 11 hold the five DPI values in order, and byte 12 holds DPIShort.
            DPIShort = Sensor_Data[12];

            return Sensor_Data[14];
        }

        public byte Get_Button_Data(byte Profile)
        {
            this.Init();

            Array.Clear(Button_Data, 0, 65);
            Button_Data[1] = 0x01;
            Button_Data[2] = 0xAA;
            Button_Data[3] = 0x02;
            Button_Data[4] = Profile;

            HID_Basic.WriteDeviceOutput(device, Button_Data, 65);
            HID_Basic.ReadDeviceInput(device, Button_Data, 65);
            // The reply holds three bytes for each of the six buttons, packed back to back from
            // index 7 to 24.
            Button_Data_1[0] = Button_Data[7];
            Button_Data_1[1] = Button_Data[8];
            Button_Data_1[2] = Button_Data[9];
            Button_Data_2[0] = Button_Data[10];
            Button_Data_2[1] = Button_Data[11];               
            Button_Data_2[2] = Button_Data[12];
            Button_Data_3[0] = Button_Data[13];
            Button_Data_3[1] = Button_Data[14];
            Button_Data_3[2] = Button_Data[15];
            Button_Data_4[0] = Button_Data[16];
            Button_Data_4[1] = Button_Data[17];
            Button_Data_4[2] = Button_Data[18];
            Button_Data_5[0] = Button_Data[19];
            Button_Data_5[1] = Button_Data[20];
            Button_Data_5[2] = Button_Data[21];
            Button_Data_6[0] = Button_Data[22];
            Button_Data_6[1] = Button_Data[23];
            Button_Data_6[2] = Button_Data[24];

            // Index 14 is also the middle byte of button 3's group, so the returned value equals
            // Button_Data_3[1].
            return Button_Data[14];
        }

        /// <summary>
        /// Only indexes 2, 5 and 14 are overwritten; every other byte is the reply kept from the
        /// last Get_Device_Data call, or zeros after Set_reset.
        /// </summary>
        public bool Set_Device_Data()
        {
            Device_Data[2] = 0x55;
            Device_Data[5] = 0x01;
            Device_Data[14] = Profile;

            HID_Basic.WriteDeviceOutput(device, Device_Data, 65);
            HID_Basic.ReadDeviceInput(device, Device_Data, 65);

            // On failure the return is false, but Device_Data has already been replaced by the
            // reply.
            if (Device_Data[7] == 0xEC && Device_Data[8] == 0xFA) return false;
            else return true;
        }

        public bool Set_Basic_Data()
        {
            // The write layout differs from the read layout: each value here follows a 0x01 byte,
            // so DPILevel goes to index 8 even though the reply carries it at index 7.
            Basic_Data[1] = 0x01;  //Operation
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            // Bytes not set here, such as 13 to 16, still hold whatever the last Get_Basic_Data
            // reply left there.
            Basic_Data[5] = 0x0A;
            Basic_Data[7] = 0x01;
            Basic_Data[8] = DPILevel;
            Basic_Data[9] = 0x01;
            Basic_Data[10] = PollingRate;
            Basic_Data[11] = 0x01;
            Basic_Data[12] = LiftDistance;
            Basic_Data[17] = 0x01;
            Basic_Data[18] = AngleSnapping;

            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Basic_Data, 65);

            if (Basic_Data[7] == 0xEC && Basic_Data[8] == 0xFA) return false;
            else return true;
        }

        public bool Set_Sensor_Data()
        {
            Sensor_Data[1] = 0x01;
            Sensor_Data[2] = 0x55;
            Sensor_Data[3] = 0x01;
            Sensor_Data[4] = Profile;
            Sensor_Data[5] = 0x00;
            Sensor_Data[6] = 0x0A;
            // The marker byte's position depends on DPILevel: level 0 writes 0x01 at index 7 and
            // level 2 at index 11. Indexes 7 to 15 are cleared first so that only the marker for
            // the current level is sent.
            Array.Clear(Sensor_Data, 7, 9);
            Sensor_Data[7 + (DPILevel * 2)] = 0x01;
            // The DPI values go at even indexes 8 to 16, each right after its marker slot, so a
            // level-1 marker at index 9 sits between DPI_1 and DPI_2.
            Sensor_Data[8] = DPI_1;
            Sensor_Data[10] = DPI_2;
            Sensor_Data[12] = DPI_3;
            Sensor_Data[14] = DPI_4;
            Sensor_Data[16] = DPI_5;
            Sensor_Data[17] = 0x01;
            Sensor_Data[18] = DPIShort;

            HID_Basic.WriteDeviceOutput(device, Sensor_Data, 65);
            HID_Basic.ReadDeviceInput(device, Sensor_Data, 65);

            if (Sensor_Data[7] == 0xEC && Sensor_Data[8] == 0xFA) return false;
            else return true;
        }
                
        /// <summary>
        /// Each button is written as 0x01 followed by its three bytes, giving four bytes per
        /// button; six buttons make the 24 (0x18) bytes declared at index 6.
        /// </summary>
        public bool Set_Button_Data()
        {
            Button_Data[0] = 0x00;
            Button_Data[1] = 0x01;
            Button_Data[2] = 0x55;
            Button_Data[3] = 0x02;
            Button_Data[4] = Profile;
            Button_Data[5] = 0x00;
            Button_Data[6] = 0x18;  //整檔長度
            Button_Data[7] = 0x01;
            Button_Data[8] = Button_Data_1[0];
            Button_Data[9] = Button_Data_1[1];
            Button_Data[10] = Button_Data_1[2];
            Button_Data[11] = 0x01;
            Button_Data[12] = Button_Data_2[0];
            Button_Data[13] = Button_Data_2[1];
            Button_Data[14] = Button_Data_2[2];
            Button_Data[15] = 0x01;
            Button_Data[16] = Button_Data_3[0];
            Button_Data[17] = Button_Data_3[1];
            Button_Data[18] = Button_Data_3[2];
            Button_Data[19] = 0x01;
            Button_Data[20] = Button_Data_4[0];
            Button_Data[21] = Button_Data_4[1];
            Button_Data[22] = Button_Data_4[2];
            Button_Data[23] = 0x01;
            Button_Data[24] = Button_Data_5[0];
            Button_Data[25] = Button_Data_5[1];
            Button_Data[26] = Button_Data_5[2];
            Button_Data[27] = 0x01;
            Button_Data[28] = Button_Data_6[0];
            Button_Data[29] = Button_Data_6[1];
            Button_Data[30] = Button_Data_6[2];

            HID_Basic.WriteDeviceOutput(device, Button_Data, 65);
            HID_Basic.ReadDeviceInput(device, Button_Data, 65);

            if (Button_Data[7] == 0xEC && Button_Data[8] == 0xFA) return false;
            else return true;
        }

        /// <summary>
        /// Before calling this, MacroDataToList must have run and MacroData_1.. must be filled,
        /// because the loop indexes MacroData directly.
        /// </summary>
        public bool Set_MacroData(int Button_Number)
        {
            byte[] OutBuffer = new byte[65];

            OutBuffer[0] = 0x00;
            OutBuffer[1] = 0x02;
            OutBuffer[2] = 0x55;
            OutBuffer[3] = 0x00;
            // The profile goes in the high four bits and the button in the low four; for example,
            // Profile 1 and button 3 give 16 + 3 = 19 (0x13), and unchecked keeps only the low
            // eight bits of larger results.
            OutBuffer[4] = unchecked((byte)((Profile * 16) + Button_Number));
            OutBuffer[5] = 0x00;
            OutBuffer[6] = 0x00;    //從0開始識別
            OutBuffer[7] = MacroLength;    //巨集內容Byte數量

            HID_Basic.WriteDeviceOutput(device, OutBuffer, 65);
            // The header is sent first and its reply is read into OutBuffer, but the result is
            // judged only on the last reply.
            HID_Basic.ReadDeviceInput(device, OutBuffer, 65);

            //發送數值資訊
            for (int i = 0; i <= ((MacroLength - 1) / 5); i++)
            {
                HID_Basic.WriteDeviceOutput(device, MacroData[i], 65);
                HID_Basic.ReadDeviceInput(device, OutBuffer, 65);
            }

            // Only the final reply is checked, so an error flagged in an earlier reply is
            // overwritten before this test.
            if (OutBuffer[7] == 0xEC && OutBuffer[8] == 0xFA) return false;
            else return true;
        }

        /// <summary>
        /// Uses 0xAA as the command at index 1 and 0x55 at index 2, without a profile byte, and the
        /// reply is not checked.
        /// </summary>
        public void Set_reset()
        {
            byte[] OutBuffer = new byte[65];

            Array.Clear(OutBuffer, 0, 65);
            OutBuffer[0] = (byte)0x00;  //Report ID
            OutBuffer[1] = (byte)0xAA;  //Command ID
            OutBuffer[2] = (byte)0x55;  //State

            HID_Basic.WriteDeviceOutput(device, OutBuffer, 65);
            HID_Basic.ReadDeviceInput(device, OutBuffer, 65);

            // The cached buffers are cleared after the reset, so a later Set_ call that is not
            // preceded by a Get_ call builds its report on zeros.
            Array.Clear(Basic_Data, 0, 65);
            Array.Clear(Sensor_Data, 0, 65);
            Array.Clear(Button_Data, 0, 65);
        }

        /// <summary>
        /// A request with 0x01 and 0xFF at indexes 1 and 2 and all other bytes zero; it uses the
        /// field handle, so it needs an earlier Init.
        /// </summary>
        public bool Save_Profile_Info()
        {
            Array.Clear(Save_Data, 0, 65);
            Save_Data[1] = 0x01;
            Save_Data[2] = 0xFF;

            HID_Basic.WriteDeviceOutput(device, Save_Data, 65);
            HID_Basic.ReadDeviceInput(device, Save_Data, 65);

            if (Save_Data[7] == 0xEC && Save_Data[8] == 0xFA) return false;
            else return true;
        }

        /// <summary>
        /// Opens a separate local handle, reads one report into FeedbackData without writing
        /// anything first, and closes that handle; the class field device is left unchanged.
        /// </summary>
        public void Get_DeviceFeedback()
        {
            IntPtr device = IntPtr.Zero;

            device = HID_Basic.openMyDevice_Read(VID_GM50, PID_GM50, 2, 0, 1);
            Array.Clear(FeedbackData, 0, 65);

            HID_Basic.ReadDeviceInput(device, FeedbackData, 65);
            HID_Basic.CloseDevice(device);
        }
    }
}
