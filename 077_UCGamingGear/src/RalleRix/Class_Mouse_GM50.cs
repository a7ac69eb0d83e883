/*
 * Drives a HID mouse, found by VID_GM50 and PID_GM50, through HID_Basic by exchanging 65-byte
 * reports that read or write device info, per-profile basic settings, DPI stages, button mappings
 * and macros. Each Get_* method reopens the shared device handle through Init, clears its buffer,
 * sends a request with 0xAA at index 2 and parses the reply, which overwrites the same array, into
 * public fields. Set_* methods put 0x55 at index 2, copy those fields back and write through
 * whatever handle the last Init left, so Init or a Get_* call must come first. Set_* methods and
 * Save_Profile_Info return false when reply bytes 7 and 8 read 0xEC, 0xFA. Set_reset and
 * Get_DeviceFeedback send or read standalone reports.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows;

namespace RalleRix
{
    //GM50 先前版本
    public class Class_Mouse_GM50
    {
        //GM50 連線
        private IntPtr device = IntPtr.Zero;//作為連線使用的key
        /// <summary>
        /// IsDeviceConnect, Init and Get_DeviceFeedback all read these two public fields at call
        /// time, so changing them redirects every later open or connection check.
        /// </summary>
        public ushort VID_GM50 = 0x0DB0;
        public ushort PID_GM50 = 0x0D50;

        //隨連線顯示
        public string Version = "";//韌體版本
        public Byte MaxMacroNumber = 50;//最大巨集數
    


        //指令

        public byte[] FeedbackData = new byte[65];
        /// <summary>
        /// Returns true only when HID_Basic.IsDeviceConnect returns exactly 1 for this VID and PID;
        /// any other return value counts as not connected.
        /// </summary>
        public bool IsDeviceConnect() //判斷是否連線
        {
            if (HID_Basic.IsDeviceConnect(VID_GM50, PID_GM50, 0x00, 0x00) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each of these 65-byte buffers is both request and reply: a Get_* or Set_* call writes it
        /// to the device and then reads the answer into the same array. After any call it holds the
        /// device's last reply, and the Set_* methods build on those leftover bytes.
        /// </summary>
        public byte[] Device_Data = new byte[65];//向硬體讀取&寫入 版本&目前的Profile資訊
        public byte[] Basic_Data = new byte[65];
        public byte[] Save_Data = new byte[65];
        public byte[] Sensor_Data = new byte[65];
        public byte[] Button_Data = new byte[65];
        /// <summary>
        /// Three bytes per button. Get_Button_Data fills buttons 1 to 6 from reply offsets 7 to 24
        /// in order, and Set_Button_Data sends them at 8 to 10, 12 to 14 and so on, each group
        /// after a 1 flag byte.
        /// </summary>
        public byte[] Button_Data_1 = new byte[3];
        public byte[] Button_Data_2 = new byte[3];
        public byte[] Button_Data_3 = new byte[3];
        public byte[] Button_Data_4 = new byte[3];
        public byte[] Button_Data_5 = new byte[3];
        public byte[] Button_Data_6 = new byte[3];
        public byte[] Button_Data_1_Temp = new byte[3];//暫存按鍵功能資料
        public byte[] Button_Data_2_Temp = new byte[3];
        public byte[] Button_Data_3_Temp = new byte[3];
        public byte[] Button_Data_4_Temp = new byte[3];
        public byte[] Button_Data_5_Temp = new byte[3];
        public byte[] Button_Data_6_Temp = new byte[3];

        //隨Profile顯示在GUI上
        public byte Profile;//目前使用的profile
        public byte PollingRate;
        public byte LiftDistance;
        public byte AngleSnapping;
        public byte ButtonNumber;
        public byte Temp_ButtonNumber;//暫存被點選到的btn數字
        public byte DPILevel;
        public byte DPIShort;
        public byte DPI_1;
        public byte DPI_2;
        public byte DPI_3;
        public byte DPI_4;
        public byte DPI_5;
        public bool bRename;//暫存改變巨集按鍵名稱的狀態
        public byte MacroLength;//目前巨集總長度
        public int MacroNumber;
   
        //巨集
        public string GM50MacroData = "";//目前選取巨集內容
        public string GM50MacroLength = "";//目前選取巨集長度
        public string GM50MacroKey = "";//目前選取巨集按鍵
        public string MacroName = ""; // 目前選取巨集名稱
        public byte[] ButtonMacroList = new byte[6];//每個按鍵目前被指派的巨集
        public byte[] ButtonMacroLengthList = new byte[6];//每個巨集的長度
        public byte[] ButtonMacroKey = new byte[50];//每種巨集的按鍵
        /// <summary>
        /// Set_MacroData sends these entries in list order, so MacroDataToList must have run before
        /// it.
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
        /// Appends the ten arrays by reference, so filling MacroData_1 to MacroData_10 later still
        /// changes what Set_MacroData sends. Each call appends all ten again: two calls leave 20
        /// entries, with MacroData_1 at indexes 0 and 10.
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

        /// <summary>
        /// Stores the handle in device for all later reads and writes; returns false when the open
        /// gives IntPtr.Zero. A handle from an earlier Init is closed first.
        /// </summary>
        public bool Init()
        {
            if (device != IntPtr.Zero)
            {
                HID_Basic.CloseDevice(device);
            }
            device = HID_Basic.openMyDevice_Read(VID_GM50, PID_GM50, 0x0002, 0x0000, 1);
            if (device != IntPtr.Zero)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reopens the device handle on each call through Init, which closes the previous one.
        /// </summary>
        public void Get_Device_Data()
        {
            //Device內容:版本，目前profile
            Init();
            // The buffer is zeroed before the request so only index 2 is set. Bytes left from an
            // earlier reply are not sent.
            Array.Clear(Device_Data, 0, 65);
            Device_Data[2] = 0xAA;
            HID_Basic.WriteDeviceOutput(device, Device_Data, 65);
            HID_Basic.ReadDeviceInput(device, Device_Data, 65);
            Profile = Device_Data[14];
            // Builds a three-character version from reply bytes 8, 9 and 10, taking each byte as
            // one character code; for example 0x31, 0x2E, 0x30 gives "1.0".
            Version = Convert.ToChar(Device_Data[8]).ToString() + Convert.ToChar(Device_Data[9]).ToString() + Convert.ToChar(Device_Data[10]).ToString();
         }

        public byte Get_Basic_Data(Byte Profile)
        {
            //Basic內容:DPI等級、回報率、抬起距離、角度修正
            Init();
            Array.Clear(Basic_Data, 0, 65);
            // Index 3 stays 0 here; Get_Sensor_Data uses 1 and Get_Button_Data uses 2 in the same
            // slot with the same 1, 0xAA header, so index 3 picks which block of the profile is
            // read.
            Basic_Data[1] = 1;
            Basic_Data[2] = 0xAA;
            Basic_Data[4] = Profile;
            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Basic_Data, 65);

            DPILevel = Basic_Data[7];
            PollingRate = Basic_Data[8];
            LiftDistance = Basic_Data[9];
            AngleSnapping = Basic_Data[12];


            // Returns reply byte 14 as it is, without storing it in a field.
            return Basic_Data[14];
        }

        public byte Get_Sensor_Data(Byte Profile)
        {
            //Sensor內容:DPI
            Init();
            Array.Clear(Sensor_Data, 0, 65);
            Sensor_Data[1] = 1;
            Sensor_Data[2] = 0xAA;
            Sensor_Data[3] = 1;
            Sensor_Data[4] = Profile;
            HID_Basic.WriteDeviceOutput(device, Sensor_Data, 65);
            HID_Basic.ReadDeviceInput(device, Sensor_Data, 65);

            DPI_1 = Sensor_Data[7];
            DPI_2 = Sensor_Data[8];
            DPI_3 = Sensor_Data[9];
            DPI_4 = Sensor_Data[10];
            DPI_5 = Sensor_Data[11];
            DPIShort = Sensor_Data[12];



            return Sensor_Data[14];
        }

        public byte Get_Button_Data(Byte Profile)
        {
            //Button內容:按鍵
            Init();
            Array.Clear(Button_Data, 0, 65);
            Button_Data[1] = 1;
            Button_Data[2] = 0xAA;
            Button_Data[3] = 2;
            Button_Data[4] = Profile;
            HID_Basic.WriteDeviceOutput(device, Button_Data, 65);
            HID_Basic.ReadDeviceInput(device, Button_Data, 65);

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
            // Returns reply byte 14, the same byte that was copied into Button_Data_3[1].
            return Button_Data[14];
        }

        /// <summary>
        /// Device_Data is not cleared, so the rest of the last Get_Device_Data reply, including the
        /// version bytes 8 to 10, goes back to the device with only indexes 2, 5 and 14 replaced.
        /// </summary>
        public bool Set_Device_Data()
        {
            Device_Data[2] = 0x55;
            Device_Data[5] = 1;
            Device_Data[14] = this.Profile;
            HID_Basic.WriteDeviceOutput(device, Device_Data, 65);
            HID_Basic.ReadDeviceInput(device, Device_Data, 65);
            // The reply overwrites Device_Data, so after this call the buffer no longer holds the
            // last read reply.
            if (Device_Data[7] == 0xEC && Device_Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The write layout differs from the read layout: the read reply has DPILevel at 7, while
        /// here a 1 at 7 precedes DPILevel at 8, and likewise for the other values. Bytes not set
        /// here, such as 13 to 16, keep what the last reply left.
        /// </summary>
        public bool Set_Basic_Data()
        {
            Basic_Data[1] = 1;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = this.Profile;
            Basic_Data[5] = 10;
            Basic_Data[7] = 1;
            Basic_Data[8] = this.DPILevel;
            Basic_Data[9] = 1;
            Basic_Data[10] = this.PollingRate;

            Basic_Data[11] = 1;
            Basic_Data[12] = this.LiftDistance;
            Basic_Data[17] = 1;
            Basic_Data[18] = this.AngleSnapping;

            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Basic_Data, 65);
            if (Basic_Data[7] == 0xEC && Basic_Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        public bool Set_Button_Data()
        {

            // Rebuilds the whole 31-byte header and button area from the six three-byte arrays, so
            // edits made to Button_Data_1 to Button_Data_6 are what gets sent.
            Button_Data[0] = 0x00;
            Button_Data[1] = 1;
            Button_Data[2] = 0x55;
            Button_Data[3] = 2;
            Button_Data[4] = this.Profile;
            Button_Data[5] = 0;
            Button_Data[6] = 24;
            Button_Data[7] = 1;
            Button_Data[8] = Button_Data_1[0];
            Button_Data[9] = Button_Data_1[1];
            Button_Data[10] = Button_Data_1[2];
            Button_Data[11] = 1;
            Button_Data[12] = Button_Data_2[0];
            Button_Data[13] = Button_Data_2[1];
            Button_Data[14] = Button_Data_2[2];
            Button_Data[15] = 1;
            Button_Data[16] = Button_Data_3[0];
            Button_Data[17] = Button_Data_3[1];
            Button_Data[18] = Button_Data_3[2];
            Button_Data[19] = 1;
            Button_Data[20] = Button_Data_4[0];
            Button_Data[21] = Button_Data_4[1];
            Button_Data[22] = Button_Data_4[2];
            Button_Data[23] = 1;
            Button_Data[24] = Button_Data_5[0];
            Button_Data[25] = Button_Data_5[1];
            Button_Data[26] = Button_Data_5[2];
            Button_Data[27] = 1;
            Button_Data[28] = Button_Data_6[0];
            Button_Data[29] = Button_Data_6[1];
            Button_Data[30] = Button_Data_6[2];
            HID_Basic.WriteDeviceOutput(device, Button_Data, 65);
            HID_Basic.ReadDeviceInput(device, Button_Data, 65);
            if (Button_Data[7] == 0xEC && Button_Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        public bool Set_Sensor_Data()
        {
            //Sensor內容:DPI
            Sensor_Data[1] = 1;
            Sensor_Data[2] = 0x55;
            Sensor_Data[3] = 1;
            Sensor_Data[4] = this.Profile;
            Sensor_Data[5] = 0;
            Sensor_Data[6] = 10;
            // Marks the active DPI stage by its slot: stage values sit at even offsets 8, 10, 12,
            // 14, 16 and each flag byte precedes its value, so DPILevel 0 sets index 7 and
            // DPILevel 4 sets index 15. A DPILevel above 28 would index past the 65-byte buffer.
            // Indexes 7 to 15 are cleared first, so no flag from an earlier reply is sent.
            Array.Clear(Sensor_Data, 7, 9);
            Sensor_Data[7 + DPILevel * 2] = 1;
            Sensor_Data[8] = DPI_1;
            Sensor_Data[10] = DPI_2;
            Sensor_Data[12] = DPI_3;
            Sensor_Data[14] = DPI_4;
            Sensor_Data[16] = DPI_5;
            // Same flag-then-value pattern as the DPI stages, so DPIShort goes to 18 with its flag
            // at 17, unlike the read reply, which has it at 12.
            Sensor_Data[17] = 1;
            Sensor_Data[18] = DPIShort;

            HID_Basic.WriteDeviceOutput(device, Sensor_Data, 65);
            HID_Basic.ReadDeviceInput(device, Sensor_Data, 65);
            if (Sensor_Data[7] == 0xEC && Sensor_Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        public bool Set_MacroData(int Button_Number)
        {
            //透過資料內含的profile和button區塊來指定巨集和按鍵，因此可以用一個簡單的迴圈來發送資料
            byte[] MacroInfo = new byte[65];
            MacroInfo[0] = 0x00;
            MacroInfo[1] = 0x02;
            MacroInfo[2] = 0x55;
            MacroInfo[3] = 0x00;
            // Packs profile and button into one byte as high and low nibbles: Profile 2 and
            // Button_Number 3 give 0x23. The cast truncates, so the nibbles stay separate only for
            // Profile up to 15 and Button_Number up to 15.
            MacroInfo[4] = (byte)(this.Profile * 0x10 + Button_Number);
            MacroInfo[5] = 0x00;
            MacroInfo[6] = 0x00;
            // Sent first in a header report, so the device learns the total length before the data
            // packets.
            MacroInfo[7] = this.MacroLength;//巨集總長度，一個巨集裡有較多事件時，長度較長，似乎為1Byte上限
            HID_Basic.WriteDeviceOutput(device, MacroInfo, 65);
            HID_Basic.ReadDeviceInput(device, MacroInfo, 65);
            // Sends one packet per five length units, rounding up: MacroLength 12 gives (11)/5 =
            // 2, so i runs 0 to 2 and three packets go out. MacroLength 0 gives -1/5, which is 0
            // in C# integer division, so one packet is still sent. MacroData needs at least that
            // many entries: above 50 the ten arrays are not enough.
            for (int i = 0; i <= ((this.MacroLength - 1) / 5); i++)
            {
                HID_Basic.WriteDeviceOutput(device, MacroData[i], 65);
                // Each reply overwrites MacroInfo, so the check below sees only the reply to the
                // last packet.
                HID_Basic.ReadDeviceInput(device, MacroInfo, 65);
            }
            if (MacroInfo[7] == 0xEC && MacroInfo[8] == 0xFA)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a fixed report with 0xAA at index 1 and 0x55 at index 2, then zeroes the cached
        /// Basic, Sensor and Button buffers. A Set_* call before the next Get_* then sends zeros in
        /// every byte it does not set. Device_Data is left as it was.
        /// </summary>
        public void Set_reset()
        {
            byte[] tmp_data = new byte[65];
            Array.Clear(tmp_data, 0, 65);
            tmp_data[0] = 0x00;
            tmp_data[1] = 0xAA;
            tmp_data[2] = 0x55;
            HID_Basic.WriteDeviceOutput(device, tmp_data, 65);
            HID_Basic.ReadDeviceInput(device, tmp_data, 65);
            Array.Clear(Basic_Data, 0, 65);
            Array.Clear(Sensor_Data, 0, 65);
            Array.Clear(Button_Data, 0, 65);
        }

        public bool Save_Profile_Info()
        {
            // Cleared first so the save request carries only 0x01 and 0xFF. The reply then lands
            // in Save_Data and is checked like the Set_* replies.
            Array.Clear(Save_Data, 0, 65);
            Save_Data[1] = 0x01;
            Save_Data[2] = 0xFF;
            HID_Basic.WriteDeviceOutput(device, Save_Data, 65);
            HID_Basic.ReadDeviceInput(device, Save_Data, 65);
            if (Save_Data[7] == 0xEC && Save_Data[8] == 0xFA)
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Opens its own handle, reads one input report into FeedbackData and closes that handle.
        /// It sends no request first and leaves the shared device handle untouched.
        /// </summary>
        public void Get_DeviceFeedback()
        {
            //暫存用變數
            IntPtr TPTR = IntPtr.Zero;
            //先開啟連線
            TPTR = HID_Basic.openMyDevice_Read(VID_GM50, PID_GM50, 0x0002, 0x0000, 1);
            //清除暫存變數
            Array.Clear(FeedbackData, 0, 65);
            //讀取輸入資料
            HID_Basic.ReadDeviceInput(TPTR, FeedbackData, 65);
            //關閉連線
            HID_Basic.CloseDevice(TPTR);
        }
    }
}
