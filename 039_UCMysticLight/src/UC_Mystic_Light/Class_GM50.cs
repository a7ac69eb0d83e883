/*
 * Drives one USB HID peripheral, found by the vendor and product IDs below, through HID_Basic
 * using 65-byte reports. Init opens the handle that every other call uses, so it must run first.
 * The Get methods send a request with byte 2 set to 0xAA and copy reply bytes into the public
 * fields. The Set methods send byte 2 set to 0x55, with a 0x01 flag byte before each value, and
 * most then test the reply with the same 0xEC/0xFA check. All calls share the Data buffer and one
 * handle, so calls must not overlap; Set_DPI relies on an earlier Get_DPI_Data, and Set_Macro_Data
 * on an earlier macro read.
 */
using CS_CommonAPI;
using PelravelHid;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using static System.Net.Mime.MediaTypeNames;

using System.Runtime.InteropServices.WindowsRuntime;

using System.Windows.Interop;

using System.IO.Pipes;


using System.Security.Principal;
using System.Collections.Generic;

namespace UC_Mystic_Light
{
    /// <summary>
    /// One instance owns one open device handle plus the settings last read from it. Callers read
    /// the public Current* fields after the Get methods fill them, and some Set methods read them
    /// back as well: Set_LED sends CurrentDPILevel and Set_button_Setting uses CurrentProfileIndex.
    /// </summary>
    public class Class_GM50
    {

        /// <summary>
        /// The same ID pair is used by Init to open the device and by IsDeviceConnect to look for
        /// it.
        /// </summary>
        const int VID_GM50 = 0xDB0;
        const int PID_GM50 = 0xD50;

        #region 
        /// <summary>
        /// Handle returned by HID_Basic.openMyDevice_Read. It stays IntPtr.Zero until Init succeeds
        /// and is zeroed again only when CloseDevice reports success.
        /// </summary>
        private IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Shared request and reply buffer. Almost every method clears or overwrites it, so its
        /// contents only hold for the call that filled it.
        /// </summary>
        public byte[] Data = new byte[65];
        /// <summary>
        /// Outgoing report for basic profile settings. It is never cleared between Set calls, so
        /// flag and value bytes written by one call are sent again by later ones until Reset clears
        /// them.
        /// </summary>
        public byte[] Basic_Data = new byte[65];
        /// <summary>
        /// Outgoing report for DPI writes. Like Basic_Data it keeps earlier bytes, and only Reset
        /// clears it.
        /// </summary>
        private byte[] Sensor_Data = new byte[65];
        /// <summary>
        /// Outgoing report for button assignments. Each call fills only its own 4-byte button slot,
        /// so slots written by earlier calls are resent until Reset clears the buffer.
        /// </summary>
        private byte[] Button_Data = new byte[65];
        /// <summary>
        /// Outgoing lighting report, shared by Set_LED and Set_Customize_LED. Nothing in this class
        /// clears it, so fields from one call stay in it for the other.
        /// </summary>
        private byte[] Lighting_Effect_Data = new byte[65];

        /// <summary>
        /// Four-byte buffer; Get_Device_Data writes the version into the Version string instead.
        /// </summary>
        public byte[] FWVersion = new byte[4];

        public byte CurrentReactiveColor = 0x07;

        /// <summary>
        /// Per-LED colour triples in the byte order of the reply, filled by Get_LED_Data from reply
        /// bytes 15 to 38, three bytes per LED.
        /// </summary>
        public byte[] LED_0 = new byte[3];
        public byte[] LED_1 = new byte[3];
        public byte[] LED_2 = new byte[3];
        public byte[] LED_3 = new byte[3];
        public byte[] LED_4 = new byte[3];
        public byte[] LED_5 = new byte[3];
        public byte[] LED_6 = new byte[3];
        public byte[] LED_7 = new byte[3];

        /// <summary>
        /// 64-byte button buffer.
        /// </summary>
        public byte[] GM50_ButtonFunction = new byte[64];

        /// <summary>
        /// Per-button entries filled by Get_Button_Data. Only indexes 0 to 2 are written, and index
        /// 3 keeps whatever it held before.
        /// </summary>
        public byte[] GM50_ButtonFunction_0 = new byte[4];
        public byte[] GM50_ButtonFunction_1 = new byte[4];
        public byte[] GM50_ButtonFunction_2 = new byte[4];
        public byte[] GM50_ButtonFunction_3 = new byte[4];
        public byte[] GM50_ButtonFunction_4 = new byte[4];
        public byte[] GM50_ButtonFunction_5 = new byte[4];

        /// <summary>
        /// Macro report buffers. Reads store chunk j at index j, and Set_Macro_Data reads index
        /// i. The list must already hold arrays at those indexes, because the reads
        /// fill existing arrays and nothing here adds entries.
        /// </summary>
        public List<byte[]> Macro_Data = new List<byte[]>();

        public byte[] Macro_Data_1 = new byte[65];
        public byte[] Macro_Data_2 = new byte[65];
        public byte[] Macro_Data_3 = new byte[65];
        public byte[] Macro_Data_4 = new byte[65];
        public byte[] Macro_Data_5 = new byte[65];
        public byte[] Macro_Data_6 = new byte[65];
        public byte[] Macro_Data_7 = new byte[65];
        public byte[] Macro_Data_8 = new byte[65];
        public byte[] Macro_Data_9 = new byte[65];
        public byte[] Macro_Data_10 = new byte[65];
        public byte[] Macro_Data_11 = new byte[65];
        public byte[] Macro_Data_12 = new byte[65];
        public byte[] Macro_Data_13 = new byte[65];
        public byte[] Macro_Data_14 = new byte[65];
        public byte[] Macro_Data_15 = new byte[65];
        public byte[] Macro_Data_16 = new byte[65];
        public byte[] Macro_Data_17 = new byte[65];
        public byte[] Macro_Data_18 = new byte[65];
        public byte[] Macro_Data_19 = new byte[65];
        public byte[] Macro_Data_20 = new byte[65];
        public byte[] Macro_Data_21 = new byte[65];
        public byte[] Macro_Data_22 = new byte[65];
        public byte[] Macro_Data_23 = new byte[65];
        public byte[] Macro_Data_24 = new byte[65];
        public byte[] Macro_Data_25 = new byte[65];
        public byte[] Macro_Data_26 = new byte[65];
        public byte[] Macro_Data_27 = new byte[65];
        public byte[] Macro_Data_28 = new byte[65];
        public byte[] Macro_Data_29 = new byte[65];
        public byte[] Macro_Data_30 = new byte[65];
        public byte[] Macro_Data_31 = new byte[65];
        public byte[] Macro_Data_32 = new byte[65];
        public byte[] Macro_Data_33 = new byte[65];
        public byte[] Macro_Data_34 = new byte[65];
        public byte[] Macro_Data_35 = new byte[65];
        public byte[] Macro_Data_36 = new byte[65];
        public byte[] Macro_Data_37 = new byte[65];
        public byte[] Macro_Data_38 = new byte[65];
        public byte[] Macro_Data_39 = new byte[65];
        public byte[] Macro_Data_40 = new byte[65];
        public byte[] Macro_Data_41 = new byte[65];
        public byte[] Macro_Data_42 = new byte[65];
        public byte[] Macro_Data_43 = new byte[65];
        public byte[] Macro_Data_44 = new byte[65];
        public byte[] Macro_Data_45 = new byte[65];
        public byte[] Macro_Data_46 = new byte[65];
        public byte[] Macro_Data_47 = new byte[65];
        public byte[] Macro_Data_48 = new byte[65];
        public byte[] Macro_Data_49 = new byte[65];
        public byte[] Macro_Data_50 = new byte[65];
        public byte[] Macro_Data_51 = new byte[65];
        public byte[] Macro_Data_52 = new byte[65];
        public byte[] Macro_Data_53 = new byte[65];
        public byte[] Macro_Data_54 = new byte[65];
        public byte[] Macro_Data_55 = new byte[65];
        public byte[] Macro_Data_56 = new byte[65];
        public byte[] Macro_Data_57 = new byte[65];
        public byte[] Macro_Data_58 = new byte[65];
        public byte[] Macro_Data_59 = new byte[65];
        public byte[] Macro_Data_60 = new byte[65];

        public byte[] DPI_Data_1 = new byte[65];
        public byte[] DPI_Data_2 = new byte[65];
        public byte[] DPI_Data_3 = new byte[65];
        public byte[] DPI_Data_4 = new byte[65];
        public byte[] DPI_Data_5 = new byte[65];

        /// <summary>
        /// Macro length per button index, written by Get_All_Macro_Data and read by
        /// Set_button_Setting. A button index above 5 throws IndexOutOfRangeException.
        /// </summary>
        public int[] MacroLength = new int[6];

        #endregion Params

        #region USBDLL
        /// <summary>
        /// Native exports of SnxHidLib.DLL, bound with the cdecl convention. Their string
        /// parameters use the default DllImport marshalling, which is ANSI.
        /// </summary>
        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetPassword(string strPassword);

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetChipName(string strChipName);

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SnxISP_GetChipSeries(string strChipName);

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetVendorID(int wVid);

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetProductID(int wPid);

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetCodeSecurity(int nCodeSecurity);

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_LoadHexFileData(string strHexFileData);

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SnxISP_GetDevNum(int wVid, int wPid);

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_StartISP();

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SnxISP_SetXtalEnable(bool Enable);

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SnxISP_GetISPProcessPos();

        [DllImport("SnxHidLib.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_IsWorkFinished();

        #endregion USBDLL

        /// <summary>
        /// Public connection flags for callers. No method in this class sets them.
        /// </summary>
        public bool isGM50Connect = false;
        public bool isGM50Connect_Temp = false;

        public byte CurrentProfileIndex = 0;
        public byte CurrentButton = 0;
        public byte CurrentStyle = 0;
        public byte CurrentStyle_Temp = 0;
        public byte CurrentDPILevel = 0;
        public byte CurrentPollingRate = 0;
        public byte CurrentLiftCutOff = 0;
        public byte CurrentDPI = 0;
        public byte CurrentAngleSnap = 0;
        public byte CurrentSpeed = 0;
        public byte CurrentFadeOutSpeed = 0;
        public byte CurrentDirection = 0;
        public byte CurrentBrightness = 0;
        public byte CurrentRGBMix = 0;
        public byte CurrentColor = 0;
        public byte CurrentColorR = 0;
        public byte CurrentColorG = 0;
        public byte CurrentColorB = 0;
        public byte CurrentDPIShort = 0;
        public byte CurrentMacroNumber = 0;

        //for device Read
        private ThreadStart ThreadStart_ReadDeviceInput;

        private Thread Thread_ReadDeviceInput;
        public string Version = "";

        /// <summary>
        /// Sends a report with byte 1 set to 1 and byte 2 set to 0xFF, then reads one reply into
        /// Data. The result is false only when reply bytes 7 and 8 are 0xEC and 0xFA; any other
        /// reply counts as success. Set_LED calls this after its writes.
        /// </summary>
        public bool Save_Profile_Info()
        {
            Array.Clear(Data, 0, 65);

            Data[1] = 1;
            Data[2] = 0xff;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            // Same status test as the Set methods use: this exact byte pair means failure.
            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }else

            {
                return true;
            }


        }





        /// <summary>
        /// Reads one input report into Data without sending a request, so whatever the device
        /// reports next replaces the shared buffer.
        /// </summary>
        public void IlluminationReadDeviceInput()
        {
            HID_Basic.ReadDeviceInput(device, Data, 65);
        }

        #region Function


        /// <summary>
        /// Init Product Select By PID
        /// </summary>
        /// 

        public bool Init()
        {
            // Opens by the fixed ID pair and keeps the handle in device; the three extra arguments
            // are passed as they stand to HID_Basic.
            device = HID_Basic.openMyDevice_Read(VID_GM50, PID_GM50, 2, 0, 0x01);

            // A zero handle means the open failed, and later calls would then pass a zero handle
            // to HID_Basic.
            if (device != IntPtr.Zero) return true;
            else return false;
        }

        /// <summary>
        /// Close Mouse Device
        /// </summary>
        public bool CloseDevice()
        {
            // The handle is zeroed only when HID_Basic reports 1. On any other result the old
            // handle stays in device.
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            } else
            {
                return false;
            }
        }

        /// <summary>
        /// Call WinAPI IsDeviceConnect to check isDevice Connect
        /// </summary>
        /// <returns></returns>
        public bool IsDeviceConnect()
        {
            // Looks for the device by VID and PID, independent of whether this instance holds an
            // open handle.
            if(HID_Basic.IsDeviceConnect(VID_GM50, PID_GM50, 0, 0) == 1)
            {
                return true;
            } else
            {
                return false;
            }
        }

        /// <summary>
        /// Reopens the device and sends a bare 0xAA query. A reply that echoes 0xAA in byte 2
        /// counts as valid. Otherwise it waits 50 ms, reopens and asks again. The break fires once
        /// i reaches 6, so there are at most seven attempts in all. After that the fields are read
        /// even if no valid reply arrived.
        /// </summary>
        public void Get_Device_Data()
        {

            // Init runs on every attempt, so this method can be called before an explicit Init.
            Init();

            Array.Clear(Data, 0, 65);

            Data[2] = 0xAA;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            int i = 0;

            while(Data[2] != 0xAA)
            {
                Thread.Sleep(50);

                Init();

                Array.Clear(Data, 0, 65);

                Data[2] = 0xAA;

                HID_Basic.WriteDeviceOutput(device, Data, 65);
                HID_Basic.ReadDeviceInput(device, Data, 65);

                i++;

                // The loop ends at i = 6, which caps the retries at six after the first query.
                if(i>5)
                {
                    break;
                }
            }

            // Reply byte 14 is the active profile index, cached for later calls such as
            // Set_button_Setting.
            CurrentProfileIndex = Data[14];
            // Reply bytes 8 to 10 are taken as three characters. For example, 0x31, 0x30, 0x32
            // gives "102".
            Version = Convert.ToChar(Data[8]).ToString() + Convert.ToChar(Data[9]).ToString() + Convert.ToChar(Data[10]).ToString();
        }

        /// <summary>
        /// Get_Profile_Data
        /// </summary>
        public byte Get_Profile_Data(byte Profile)
        {
            Array.Clear(Data, 0, 65);

            Data[1] = 0x01;
            Data[2] = 0xAA;         //enter statue
            Data[4] = Profile;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            int i = 0;

            // A reply whose byte 1 is still 0 is read again, up to ten more times with 5 ms gaps.
            // Then the fields are taken from whatever is in Data.
            while (Data[1] == 0)
            {
                HID_Basic.ReadDeviceInput(device, Data, 65);

                i++;

                if(i == 10)
                {
                    break;
                }

                Thread.Sleep(5);
            }

            CurrentDPILevel = Data[7];
            CurrentPollingRate = Data[8];
            CurrentLiftCutOff = Data[9];
            CurrentStyle = Data[11];
            CurrentAngleSnap = Data[12];

            return Data[14];

        }

        /// <summary>
        /// Makes six requests with function type 1. The first, for Profile, gives CurrentDPI for
        /// the chosen level and CurrentDPIShort. The other five, for profiles 0 to 4, are stored
        /// whole in DPI_Data_1 to DPI_Data_5, which Set_DPI later reads back as the current values.
        /// </summary>
        public byte Get_DPI_Data(byte Profile, byte Level)
        {
            Array.Clear(Data, 0, 65);

            Data[1] = 0x01;
            Data[2] = 0xAA;         //enter statue
            Data[3] = 0x01;         //function type
            Data[4] = Profile;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            int j = 0;

            // While reply byte 2 is 0xA5 the reply is read again, up to ten times. This rule
            // applies to each of the six requests.
            while (Data[2] == 0xA5)
            {
                HID_Basic.ReadDeviceInput(device, Data, 65);

                j++;

                if (j == 10)
                {
                    break;
                }
            }

            // Level picks one of the consecutive value bytes from reply byte 7. For example, Level
            // 2 reads byte 9.
            CurrentDPI = (byte)(Data[7 + Level]);
            CurrentDPIShort = Data[12];


            Array.Clear(Data, 0, 65);

            Data[1] = 0x01;
            Data[2] = 0xAA;         //enter statue
            Data[3] = 0x01;         //function type
            // Profile 0 goes to DPI_Data_1. Each later block below uses the next profile and the
            // next cache array, so the profile number plus one names the array.
            Data[4] = 0x00;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            // The reply goes straight into the cache array, so Data still holds the request after
            // these blocks.
            HID_Basic.ReadDeviceInput(device, DPI_Data_1, 65);

            j = 0;

            while (DPI_Data_1[2] == 0xA5)
            {
                HID_Basic.ReadDeviceInput(device, DPI_Data_1, 65);

                j++;

                if (j == 10)
                {
                    break;
                }
            }

            Array.Clear(Data, 0, 65);

            Data[1] = 0x01;
            Data[2] = 0xAA;         //enter statue
            Data[3] = 0x01;         //function type
            Data[4] = 0x01;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, DPI_Data_2, 65);

            j = 0;

            while (DPI_Data_2[2] == 0xA5)
            {
                HID_Basic.ReadDeviceInput(device, DPI_Data_2, 65);

                j++;

                if (j == 10)
                {
                    break;
                }
            }

            Array.Clear(Data, 0, 65);

            Data[1] = 0x01;
            Data[2] = 0xAA;         //enter statue
            Data[3] = 0x01;         //function type
            Data[4] = 0x02;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, DPI_Data_3, 65);

            j = 0;

            while (DPI_Data_3[2] == 0xA5)
            {
                HID_Basic.ReadDeviceInput(device, DPI_Data_3, 65);

                j++;

                if (j == 10)
                {
                    break;
                }
            }

            Array.Clear(Data, 0, 65);

            Data[1] = 0x01;
            Data[2] = 0xAA;         //enter statue
            Data[3] = 0x01;         //function type
            Data[4] = 0x03;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, DPI_Data_4, 65);

            j = 0;

            while (DPI_Data_4[2] == 0xA5)
            {
                HID_Basic.ReadDeviceInput(device, DPI_Data_4, 65);

                j++;

                if (j == 10)
                {
                    break;
                }
            }

            Array.Clear(Data, 0, 65);

            Data[1] = 0x01;
            Data[2] = 0xAA;         //enter statue
            Data[3] = 0x01;         //function type
            Data[4] = 0x04;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, DPI_Data_5, 65);

            j = 0;

            while (DPI_Data_5[2] == 0xA5)
            {
                HID_Basic.ReadDeviceInput(device, DPI_Data_5, 65);

                j++;

                if (j == 10)
                {
                    break;
                }
            }

            return Data[14];

        }

        /// <summary>
        /// Sends a function type 2 request and reads one reply without polling. The six buttons
        /// take three bytes each from reply bytes 7 to 24; for example, button 2 takes bytes 13 to
        /// 15.
        /// </summary>
        public byte Get_Button_Data(byte Profile)
        {
            Array.Clear(Data, 0, 65);

            Data[1] = 0x01;
            Data[2] = 0xAA;         //enter statue
            Data[3] = 0x02;         //function type
            Data[4] = Profile;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            GM50_ButtonFunction_0[0] = Data[7];
            GM50_ButtonFunction_0[1] = Data[8];
            GM50_ButtonFunction_0[2] = Data[9];

            GM50_ButtonFunction_1[0] = Data[10];
            GM50_ButtonFunction_1[1] = Data[11];
            GM50_ButtonFunction_1[2] = Data[12];

            GM50_ButtonFunction_2[0] = Data[13];
            GM50_ButtonFunction_2[1] = Data[14];
            GM50_ButtonFunction_2[2] = Data[15];

            GM50_ButtonFunction_3[0] = Data[16];
            GM50_ButtonFunction_3[1] = Data[17];
            GM50_ButtonFunction_3[2] = Data[18];

            GM50_ButtonFunction_4[0] = Data[19];
            GM50_ButtonFunction_4[1] = Data[20];
            GM50_ButtonFunction_4[2] = Data[21];

            GM50_ButtonFunction_5[0] = Data[22];
            GM50_ButtonFunction_5[1] = Data[23];
            GM50_ButtonFunction_5[2] = Data[24];


            return Data[14];
        }

        /// <summary>
        /// Reads one lighting style of a profile with function type 3. The caller's style number is
        /// mapped to the device's numbering: 0 becomes 9 and any other n becomes n - 1, so style 3
        /// is sent as 2. Set_LED uses the same mapping.
        /// </summary>
        public byte Get_LED_Data(byte Profile, byte Style)
        {
            if (Style == 0)
            {
                Style = 9;
            }
            else
            {
                Style = (byte)(Style - 1);
            }

            Array.Clear(Data, 0, 65);

            Data[1] = 0x01;
            Data[2] = 0xAA;         //enter statue
            Data[3] = 0x03;         //function type
            Data[4] = Profile;
            Data[5] = Style;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            int i = 0;
            // Replies with byte 2 equal to 0xA5 are read again, up to ten times.
            while (Data[2] == 0xA5)
            {
                HID_Basic.ReadDeviceInput(device, Data, 65);

                i++;

                if (i == 10)
                {
                    break;
                }
            }

            CurrentBrightness = Data[7];
            CurrentSpeed = Data[8];
            CurrentFadeOutSpeed = Data[9];

            // Style is already in device numbering here. For device styles 0, 1 and 7, byte 10
            // holds a colour index and the RGB mix is forced to 0. For the other styles, byte 10
            // is the direction and the colour comes from the RGB triple in bytes 12 to 14.
            if (Style == 0 || Style == 1 || Style == 7)
            {
                CurrentColor = Data[10];
                CurrentRGBMix = 0x00;
            }
            else
            {
                CurrentDirection = Data[10];
                // Each fully saturated triple maps to an index from 0 to 6: for example FF,FF,00
                // gives 1 and FF,FF,FF gives 6. A triple that matches none of the seven leaves
                // CurrentColor at its previous value.
                if (Data[12] == 0xFF && Data[13] == 0x00 && Data[14] == 0x00)
                {
                    CurrentColor = 0x00;
                }
                else if (Data[12] == 0xFF && Data[13] == 0xFF && Data[14] == 0x00)
                {
                    CurrentColor = 0x01;
                }
                else if (Data[12] == 0x00 && Data[13] == 0xFF && Data[14] == 0x00)
                {
                    CurrentColor = 0x02;
                }
                else if (Data[12] == 0x00 && Data[13] == 0xFF && Data[14] == 0xFF)
                {
                    CurrentColor = 0x03;
                }
                else if (Data[12] == 0x00 && Data[13] == 0x00 && Data[14] == 0xFF)
                {
                    CurrentColor = 0x04;
                }
                else if (Data[12] == 0xFF && Data[13] == 0x00 && Data[14] == 0xFF)
                {
                    CurrentColor = 0x05;
                }
                else if (Data[12] == 0xFF && Data[13] == 0xFF && Data[14] == 0xFF)
                {
                    CurrentColor = 0x06;
                }

                CurrentRGBMix = Data[11];
            }

            // Eight LEDs at three bytes each fill reply bytes 15 to 38, and LED n starts at byte
            // 15 + 3n.
            LED_0[0] = Data[15];
            LED_0[1] = Data[16];
            LED_0[2] = Data[17];

            LED_1[0] = Data[18];
            LED_1[1] = Data[19];
            LED_1[2] = Data[20];

            LED_2[0] = Data[21];
            LED_2[1] = Data[22];
            LED_2[2] = Data[23];

            LED_3[0] = Data[24];
            LED_3[1] = Data[25];
            LED_3[2] = Data[26];

            LED_4[0] = Data[27];
            LED_4[1] = Data[28];
            LED_4[2] = Data[29];

            LED_5[0] = Data[30];
            LED_5[1] = Data[31];
            LED_5[2] = Data[32];

            LED_6[0] = Data[33];
            LED_6[1] = Data[34];
            LED_6[2] = Data[35];

            LED_7[0] = Data[36];
            LED_7[1] = Data[37];
            LED_7[2] = Data[38];

            return Data[14];
        }


        /// <summary>
        /// Caches the profile index before sending, so CurrentProfileIndex changes even when the
        /// device rejects the request. The request carries 0x55 in byte 2, 0x01 in byte 5 and the
        /// profile in byte 14.
        /// </summary>
        public bool Set_Profile(byte Profile)
        {
            CurrentProfileIndex = Profile;

            Array.Clear(Data, 0, 65);

            Data[2] = 0x55;
            Data[5] = 0x01;
            Data[14] = Profile;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }else
            {
                return true;
            }

        }

        /// <summary>
        /// Updates the level field, bytes 7 and 8, of the shared Basic_Data report, which is not
        /// cleared first. Any other fields flagged by earlier Set calls are sent again with it.
        /// CurrentDPILevel is cached before the send.
        /// </summary>
        public bool Set_DPILevel(byte Profile, byte Level)
        {
            CurrentDPILevel = Level;

            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[7] = 0x01;
            Basic_Data[8] = Level;

            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Writes one DPI level as a flag and value pair at 7 + 2·Level and 8 + 2·Level. For
        /// example, Level 3 uses bytes 13 and 14. Pairs for other levels stay as earlier calls left
        /// them.
        /// </summary>
        public bool Set_DPI_Short(byte Profile, byte Level, byte Step)
        {
            Sensor_Data[1] = 0x01;
            Sensor_Data[2] = 0x55;
            Sensor_Data[3] = 0x01;
            Sensor_Data[4] = Profile;
            Sensor_Data[5] = 0x00;
            Sensor_Data[6] = 0x0A;

            Sensor_Data[7 + Level * 2] = 0x01;
            Sensor_Data[8 + Level * 2] = Step;

            HID_Basic.WriteDeviceOutput(device, Sensor_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// First copies the five cached values of the chosen profile into the even value slots 8 to
        /// 16, then records the new step in the cache. It then flags and overwrites the chosen
        /// level's slot and sends the report. Finally it selects that level through Basic_Data. The
        /// caches must have been filled by Get_DPI_Data first, or zeros are sent for the other
        /// levels.
        /// </summary>
        public bool Set_DPI(byte Profile, byte Level, byte Step)
        {
            if (Profile == 0)
            {
                Sensor_Data[8] = DPI_Data_1[7];
                Sensor_Data[10] = DPI_Data_1[8];
                Sensor_Data[12] = DPI_Data_1[9];
                Sensor_Data[14] = DPI_Data_1[10];
                Sensor_Data[16] = DPI_Data_1[11];
                // Keeps the cache in step with the device, so the next Set_DPI resends this value
                // for the level. A Profile above 4 skips every branch and sends whatever
                // Sensor_Data already holds.
                DPI_Data_1[7 + Level] = Step;
            }
            else if (Profile == 1)
            {

                Sensor_Data[8] = DPI_Data_2[7];
                Sensor_Data[10] = DPI_Data_2[8];
                Sensor_Data[12] = DPI_Data_2[9];
                Sensor_Data[14] = DPI_Data_2[10];
                Sensor_Data[16] = DPI_Data_2[11];
                DPI_Data_2[7 + Level] = Step;
            }
            else if (Profile == 2)
            {
                Sensor_Data[8] =    DPI_Data_3[7];
                Sensor_Data[10] =   DPI_Data_3[8];
                Sensor_Data[12] =   DPI_Data_3[9];
                Sensor_Data[14] =   DPI_Data_3[10];
                Sensor_Data[16] =   DPI_Data_3[11];
                DPI_Data_3[7 + Level] = Step;
            }
            else if (Profile == 3)
            {
                Sensor_Data[8] =    DPI_Data_4[7];
                Sensor_Data[10] =   DPI_Data_4[8];
                Sensor_Data[12] =   DPI_Data_4[9];
                Sensor_Data[14] =   DPI_Data_4[10];
                Sensor_Data[16] =   DPI_Data_4[11];
                DPI_Data_4[7 + Level] = Step;
            }
            else if (Profile == 4)
            {
                Sensor_Data[8] =    DPI_Data_5[7];
                Sensor_Data[10] =   DPI_Data_5[8];
                Sensor_Data[12] =   DPI_Data_5[9];
                Sensor_Data[14] =   DPI_Data_5[10];
                Sensor_Data[16] =   DPI_Data_5[11];
                DPI_Data_5[7 + Level] = Step;
            }

            Sensor_Data[1] = 0x01;
            Sensor_Data[2] = 0x55;
            Sensor_Data[3] = 0x01;
            Sensor_Data[4] = Profile;
            Sensor_Data[5] = 0x00;
            Sensor_Data[6] = 0x0A;

            // For example, Level 2 sets the flag at byte 11 and puts Step at byte 12, replacing
            // the cached value copied there above.
            Sensor_Data[7 + Level * 2] = 0x01;
            Sensor_Data[8 + Level * 2] = Step;

            HID_Basic.WriteDeviceOutput(device, Sensor_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            // The 100 ms pause separates the sensor report from the level select sent next.
            System.Threading.Thread.Sleep(100);

            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[7] = 0x01;
            Basic_Data[8] = Level;

            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Flags and sets the polling rate at bytes 9 and 10 of the shared Basic_Data report. Other
        /// fields flagged earlier are resent too.
        /// </summary>
        public bool Set_Polling_Rate(byte Profile, byte Level)
        {
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[9] = 0x01;
            Basic_Data[10] = Level;

            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Flags and sets lift cut-off at bytes 11 and 12 of Basic_Data, with the same
        /// shared-buffer behaviour as the other basic setters.
        /// </summary>
        public bool Set_Lift_Cut_Off(byte Profile, byte Level)
        {
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[11] = 0x01;
            Basic_Data[12] = Level;

            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Sends the effect parameters in a function type 3 report, each behind a 0x01 flag, with
        /// the colour at bytes 50 to 52. After a 100 ms pause it selects the style in Basic_Data,
        /// then calls Save_Profile_Info. The result reflects only the last reply that
        /// Save_Profile_Info left in Data.
        /// </summary>
        public bool Set_LED(byte Profile, byte Style, byte Brightness, byte Speed, byte Fade_out, byte Direction_Color, byte RGB_Mix, byte R, byte G, byte B)
        {
            // Same style mapping as Get_LED_Data: caller style 0 is sent as 9 and n as n - 1.
            if (Style == 0)
            {
                Style = 9; 
            } else
            {
                Style --;
            }

            Lighting_Effect_Data[1] = 0x01;
            Lighting_Effect_Data[2] = 0x55;
            Lighting_Effect_Data[3] = 0x03;
            Lighting_Effect_Data[4] = Profile;
            Lighting_Effect_Data[5] = Style;
            Lighting_Effect_Data[6] = 0x0E;

            Lighting_Effect_Data[7] = 0x01;
            Lighting_Effect_Data[8] = Brightness;

            Lighting_Effect_Data[9] = 0x01;
            Lighting_Effect_Data[10] = Speed;

            Lighting_Effect_Data[11] = 0x01;
            Lighting_Effect_Data[12] = Fade_out;

            Lighting_Effect_Data[13] = 0x01;
            Lighting_Effect_Data[14] = Direction_Color;

            Lighting_Effect_Data[15] = 0x01;
            Lighting_Effect_Data[16] = RGB_Mix;

            Lighting_Effect_Data[49] = 0x01;
            Lighting_Effect_Data[50] = R;
            Lighting_Effect_Data[51] = G;
            Lighting_Effect_Data[52] = B;

            HID_Basic.WriteDeviceOutput(device, Lighting_Effect_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            Thread.Sleep(100);

            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            // CurrentDPILevel is written here without changing the flag at byte 7. It is sent as a
            // DPI change only if an earlier call left that flag set.
            Basic_Data[8] = CurrentDPILevel;

            Basic_Data[15] = 0x01;
            Basic_Data[16] = Style;


            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            Save_Profile_Info();

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Sends a per-LED colour layout: brightness at byte 8, then eight groups of a flag and R,
        /// G, B starting at bytes 17, 21 and so on up to 45. The style is then selected through
        /// Basic_Data. Unlike Set_LED there is no 0-to-9 mapping, so style n is sent as n - 1 and
        /// style 0 wraps to 255.
        /// </summary>
        public bool Set_Customize_LED(byte Profile, byte Style, byte Brightness, 
            byte R0, byte G0, byte B0,
            byte R1, byte G1, byte B1,
            byte R2, byte G2, byte B2,
            byte R3, byte G3, byte B3,
            byte R4, byte G4, byte B4,
            byte R5, byte G5, byte B5,
            byte R6, byte G6, byte B6,
            byte R7, byte G7, byte B7)
        {

            Lighting_Effect_Data[1] = 0x01;
            Lighting_Effect_Data[2] = 0x55;
            Lighting_Effect_Data[3] = 0x03;
            Lighting_Effect_Data[4] = Profile;
            Lighting_Effect_Data[5] = (byte)(Style - 1);
            Lighting_Effect_Data[6] = 0x0E;

            Lighting_Effect_Data[7] = 0x01;
            Lighting_Effect_Data[8] = Brightness;

            Lighting_Effect_Data[17] = 0x01;
            Lighting_Effect_Data[18] = R0;
            Lighting_Effect_Data[19] = G0;
            Lighting_Effect_Data[20] = B0;

            Lighting_Effect_Data[21] = 0x01;
            Lighting_Effect_Data[22] = R1;
            Lighting_Effect_Data[23] = G1;
            Lighting_Effect_Data[24] = B1;

            Lighting_Effect_Data[25] = 0x01;
            Lighting_Effect_Data[26] = R2;
            Lighting_Effect_Data[27] = G2;
            Lighting_Effect_Data[28] = B2;

            Lighting_Effect_Data[29] = 0x01;
            Lighting_Effect_Data[30] = R3;
            Lighting_Effect_Data[31] = G3;
            Lighting_Effect_Data[32] = B3;

            Lighting_Effect_Data[33] = 0x01;
            Lighting_Effect_Data[34] = R4;
            Lighting_Effect_Data[35] = G4;
            Lighting_Effect_Data[36] = B4;

            Lighting_Effect_Data[37] = 0x01;
            Lighting_Effect_Data[38] = R5;
            Lighting_Effect_Data[39] = G5;
            Lighting_Effect_Data[40] = B5;

            Lighting_Effect_Data[41] = 0x01;
            Lighting_Effect_Data[42] = R6;
            Lighting_Effect_Data[43] = G6;
            Lighting_Effect_Data[44] = B6;

            Lighting_Effect_Data[45] = 0x01;
            Lighting_Effect_Data[46] = R7;
            Lighting_Effect_Data[47] = G7;
            Lighting_Effect_Data[48] = B7;

            HID_Basic.WriteDeviceOutput(device, Lighting_Effect_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            // The layout report has no pause before this style select, unlike Set_LED.
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;

            Basic_Data[15] = 0x01;
            Basic_Data[16] = (byte)(Style - 1);


            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Flags and sets angle snap at bytes 17 and 18 of the shared Basic_Data report.
        /// </summary>
        public bool Set_Angle_Snap(byte Profile, byte Level)
        {
            Basic_Data[1] = 0x01;
            Basic_Data[2] = 0x55;
            Basic_Data[4] = Profile;
            Basic_Data[5] = 0x0A;
            Basic_Data[17] = 0x01;
            Basic_Data[18] = Level;

            HID_Basic.WriteDeviceOutput(device, Basic_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Fills the 4-byte slot of one button: a flag at 7 + 4·Button_No, then three setting
        /// bytes. For example, button 2 uses bytes 15 to 18. Byte 6 is set to 0x18. When the first
        /// setting is a macro type, the macro chunks cached earlier are resent for that button.
        /// </summary>
        public bool Set_button_Setting(byte Profile, byte Button_No, byte Button_Setting_1, byte Button_Setting_2, byte Button_Setting_3)
        {
            Button_Data[0] = 0x00;
            Button_Data[1] = 0x01;
            Button_Data[2] = 0x55;
            Button_Data[3] = 0x02;
            Button_Data[4] = Profile;
            Button_Data[5] = 0x00;
            Button_Data[6] = 0x18;

            Button_Data[7 + 4 * Button_No] = 0x01;
            // Setting code 0x06 is sent to the device as 0x04, so both codes end up in the same
            // form.
            if(Button_Setting_1 == 0x06)
            {
                Button_Setting_1 = 0x04;
            }
            Button_Data[8 + 4 * Button_No] = Button_Setting_1;
            Button_Data[9 + 4 * Button_No] = Button_Setting_2;
            Button_Data[10 + 4 * Button_No] = Button_Setting_3;

            HID_Basic.WriteDeviceOutput(device, Button_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if(Button_Setting_1 == 0x04 || Button_Setting_1 == 0x06)
            {
                // The length comes from MacroLength for this button and the profile comes from
                // CurrentProfileIndex, not the Profile argument. Macro_Data must still hold this
                // button's chunks from an earlier read.
                Set_Macro_Data((byte)(MacroLength[Button_No]), CurrentProfileIndex, Button_No);
            }

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Assigns a key code to one button slot, using the fixed pair 0x02, 0x07 ahead of the key
        /// byte. The shared Button_Data keeps other slots as earlier calls left them.
        /// </summary>
        public bool Set_Button_to_KB(byte Profile, byte Button_No, byte KB)
        {
            Button_Data[0] = 0x00;
            Button_Data[1] = 0x01;
            Button_Data[2] = 0x55;
            Button_Data[3] = 0x02;
            Button_Data[4] = Profile;
            Button_Data[5] = 0x00;
            Button_Data[6] = 0x18;

            Button_Data[7 + 4 * Button_No] = 0x01;
            Button_Data[8 + 4 * Button_No] = 0x02;
            Button_Data[9 + 4 * Button_No] = 0x07;
            Button_Data[10 + 4 * Button_No] = KB;

            HID_Basic.WriteDeviceOutput(device, Button_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Assigns a media code to one button slot, using the fixed pair 0x03, 0x0C ahead of the
        /// code byte. The slot layout is the same as in Set_Button_to_KB.
        /// </summary>
        public bool Set_Button_to_Music(byte Profile, byte Button_No, byte Music)
        {
            Button_Data[0] = 0x00;
            Button_Data[1] = 0x01;
            Button_Data[2] = 0x55;
            Button_Data[3] = 0x02;
            Button_Data[4] = Profile;
            Button_Data[5] = 0x00;
            Button_Data[6] = 0x18;

            Button_Data[7 + 4 * Button_No] = 0x01;
            Button_Data[8 + 4 * Button_No] = 0x03;
            Button_Data[9 + 4 * Button_No] = 0x0C;
            Button_Data[10 + 4 * Button_No] = Music;

            HID_Basic.WriteDeviceOutput(device, Button_Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #region Macro
        /// <summary>
        /// Sends only the macro length, with report type 2 in byte 1. Profile and button are packed
        /// into one byte as Profile·16 + Button; for example, profile 2 and button 3 give 35. A
        /// Profile of 16 or more wraps in the byte cast.
        /// </summary>
        public bool Set_Macro_Length(byte Profile, byte Button_No, byte Length)
        {
            Array.Clear(Data, 0, 65);

            Data[0] = 0x00;
            Data[1] = 0x02;
            Data[2] = 0x55;
            Data[3] = 0x00;
            Data[4] = (byte)(Profile * 16 + Button_No);
            Data[5] = 0x00;
            Data[6] = 0x00;
            Data[7] = Length;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Sends the length header like Set_Macro_Data_Length, then writes one cached chunk from
        /// Macro_Data per five macro entries. The chunks are sent whole, exactly as a read stored
        /// them.
        /// </summary>
        public bool Set_Macro_Data(byte Length, byte Profile, byte Button)
        {
            byte[] SetMacroLength = new byte[65];

            SetMacroLength[0] = 0x00;
            SetMacroLength[1] = 0x02;
            SetMacroLength[2] = 0x55;
            SetMacroLength[3] = 0x00;
            SetMacroLength[4] = (byte)(Profile * 16 + Button);
            SetMacroLength[5] = 0x00;
            SetMacroLength[6] = 0x00;
            SetMacroLength[7] = Length;

            HID_Basic.WriteDeviceOutput(device, SetMacroLength, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            int i = 0;
            // The loop runs (Length - 1) / 5 + 1 times. For example, Length 12 gives chunks 0 to
            // 2, and Length 5 gives chunk 0 only. C# integer division truncates toward zero, so
            // Length 0 gives (-1) / 5 = 0 and still sends chunk 0.
            while (i<=(Length-1)/5)
            {
                // Chunk i is taken from Macro_Data[i], where the last macro read stored it.
                HID_Basic.WriteDeviceOutput(device, Macro_Data[i], 65);
                HID_Basic.ReadDeviceInput(device, Data, 65);


                i++;
            }

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Asks for the length of one button's macro with sub-type 0 and offset 0xFF, caches it in
        /// MacroLength, then reads the entries in chunks of up to five. Each chunk reply is stored
        /// whole in Macro_Data[j], ready for Set_Macro_Data to send back.
        /// </summary>
        public bool Get_All_Macro_Data(byte button)
        {
            Array.Clear(Data, 0, 65);

            Data[0] = 0x00;
            Data[1] = 0x02;
            Data[2] = 0xAA;
            Data[3] = 0x00;
            Data[4] = button;
            Data[5] = 0xFF;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            // The button index is used directly into MacroLength, so values above 5 throw.
            MacroLength[button] = Data[7];

            int LengthLeft = Data[7];

            int j = 0;
            while (LengthLeft > 0)
            {

                // Each request asks for five entries starting at 5·j, and the last one asks for
                // the remainder. For example, length 12 gives offset 0 count 5, offset 5 count 5,
                // then offset 10 count 2. The byte cast of the offset wraps after j = 51.
                if (LengthLeft >= 5)
                {
                    Array.Clear(Data, 0, 65);

                    Data[0] = 0x00;
                    Data[1] = 0x02;
                    Data[2] = 0xAA;
                    Data[3] = 0x01;
                    Data[4] = button;
                    Data[5] = (byte)(5 * j);
                    Data[7] = 0x05;

                    HID_Basic.WriteDeviceOutput(device, Data, 65);

                    HID_Basic.ReadDeviceInput(device, Macro_Data[j], 65);

                }
                else
                {
                    Array.Clear(Data, 0, 65);

                    Data[0] = 0x00;
                    Data[1] = 0x02;
                    Data[2] = 0xAA;
                    Data[3] = 0x01;
                    Data[4] = button;
                    Data[5] = (byte)(5 * j);
                    Data[7] = (byte)(LengthLeft);

                    HID_Basic.WriteDeviceOutput(device, Data, 65);

                    HID_Basic.ReadDeviceInput(device, Macro_Data[j], 65);
                }

                LengthLeft -= 5;
                j++;
            }



            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }



        }


        /// <summary>
        /// Same chunked read as Get_All_Macro_Data, but for CurrentButton, and it always stores the
        /// length in MacroLength[1] whatever button is read.
        /// </summary>
        public bool Get_Macro_Data()
        {
            Array.Clear(Data, 0, 65);

            Data[0] = 0x00;
            Data[1] = 0x02;
            Data[2] = 0xAA;
            Data[3] = 0x00;
            Data[4] = CurrentButton;
            Data[5] = 0xFF;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            MacroLength[1] = Data[7];

            int LengthLeft = Data[7];

            int j = 0;
            // A reported length of 0 skips the loop and leaves Macro_Data as it was.
            while (LengthLeft > 0)
            {
                
                if(LengthLeft >= 5)
                {
                    Array.Clear(Data, 0, 65);

                    Data[0] = 0x00;
                    Data[1] = 0x02;
                    Data[2] = 0xAA;
                    Data[3] = 0x01;
                    Data[4] = CurrentButton;
                    Data[5] = (byte)(5 * j);
                    Data[7] = 0x05;

                    HID_Basic.WriteDeviceOutput(device, Data, 65);

                    HID_Basic.ReadDeviceInput(device, Macro_Data[j], 65);

                }
                else
                {
                    Array.Clear(Data, 0, 65);

                    Data[0] = 0x00;
                    Data[1] = 0x02;
                    Data[2] = 0xAA;
                    Data[3] = 0x01;
                    Data[4] = CurrentButton;
                    Data[5] = (byte)(5* j);
                    Data[7] = (byte)(LengthLeft);

                    HID_Basic.WriteDeviceOutput(device, Data, 65);

                    HID_Basic.ReadDeviceInput(device, Macro_Data[j], 65);
                }

                LengthLeft -= 5;
                j++;
            }



            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }



        }

        #endregion Macro

        /// <summary>
        /// Sends a report with 0xAA in byte 1 and 0x55 in byte 2, then clears the three
        /// accumulating reports. This way flag bytes from earlier Set calls are not resent
        /// afterwards. Lighting_Effect_Data is left as it is.
        /// </summary>
        public bool Reset()
        {
            Array.Clear(Data, 0, 65);

            Data[0] = 0x00;
            Data[1] = 0xAA;
            Data[2] = 85;

            HID_Basic.WriteDeviceOutput(device, Data, 65);
            HID_Basic.ReadDeviceInput(device, Data, 65);

            // These buffers are cleared after the exchange whatever the reply, so the clearing
            // happens even when the result is false.
            Array.Clear(Basic_Data, 0, 65);
            Array.Clear(Sensor_Data, 0, 65);
            Array.Clear(Button_Data, 0, 65);

            if (Data[7] == 0xec && Data[8] == 0xfa)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        #endregion
    }
}
