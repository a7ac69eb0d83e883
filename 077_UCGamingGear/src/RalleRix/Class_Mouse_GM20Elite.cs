/*
 * Drives a USB HID mouse, found by a fixed vendor and product ID, through a native PXILib context
 * handle, and also reads firmware attributes through HID_Basic. Profile, lighting and macro
 * settings move as JSON blobs: read methods deserialize them with Newtonsoft.Json into _Profiles,
 * _Lights and _Macro and expose parts through Buttons_Tmp, Dpis_Data and CurrentMacros, and write
 * methods serialize those same objects back. Lighting effects and I2C LED colors go out as
 * separate control writes, the effects as one packed word. Methods that exchange settings with the
 * device first call HIDDeviceInit and HIDDeviceOpen and return early unless both isInit and
 * isHIDOpened are set. ResetDefault, SetSensorData and SaveAllMacroData close the context on
 * success and clear both flags, so the next call starts a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace RalleRix
{
    public class Class_Mouse_GM20Elite
    {

        #region LED STYLE
        /// <summary>
        /// Lighting effect codes, stored as a byte in LedEffect; SaveLedEffect clamps anything
        /// above Off (10) down to Off and packs the value into bits 12-15 of the HOOK1 control
        /// word.
        /// </summary>
        public enum LED_STYLE_INDEX : byte
        {
            Steady = 0x01,
            Breath = 0x02,
            Spectrum = 0x03,
            Wave = 0x04,
            Radar = 0x05,
            Horizon = 0x06,
            Ripple = 0x07,
            Reactive = 0x08,
            Customize = 0x09,
            Off = 0x0A
        }
        #endregion

        #region LED COLOR
        /// <summary>
        /// Color codes 0 to 8 for LedColor; SaveLedEffect clamps values above Off (8) to 8 and
        /// packs them into bits 8-11.
        /// </summary>
        public enum LED_COLOR_INDEX
        {
            Red = 0x00,
            Orange = 0x01,
            Yellow = 0x02,
            Green = 0x03,
            Cyan = 0x04,
            Blue = 0x05,
            Purple = 0x06,
            White = 0x07,
            Off = 0x08
        }
        #endregion

        #region LED BRIGHT(BRIGHTNESS)
        /// <summary>
        /// Brightness codes for LedBright; values above Off (3) are clamped to 3 and packed into
        /// bits 6-7.
        /// </summary>
        public enum LED_BRIGHT_INDEX
        {
            Low = 0x00,
            Middle = 0x01,
            High = 0x02,
            Off  = 0x03
        }
        #endregion

        #region LED Speed
        /// <summary>
        /// Speed codes for LedSpeed; there is no Off member, so SaveLedEffect clamps values above
        /// High (2) to 2 before packing them into bits 4-5.
        /// </summary>
        public enum LED_SPEED_INDEX
        {
            Low = 0x00,
            Middle = 0x01,
            High = 0x02
        }
        #endregion

        #region LED DIRECT
        /// <summary>
        /// Direction codes for LedDirect; values above Off (3) are clamped to 3 and packed into
        /// bits 2-3.
        /// </summary>
        public enum LED_Direct_INDEX
        {
            Reverse = 0x00,
            Forward = 0x01,
            Middle = 0x02,
            Off = 0x03
        }
        #endregion

        #region EasyMacro(Custom)
        /// <summary>
        /// A macro kept as an ordered list of key steps; Steps starts empty.
        /// </summary>
        public class EasyMacro
        {
            // Add the Steps
            public List<EasyStep> Steps = new List<EasyStep>();

            /// <summary>
            /// One macro step: Keys has room for six key codes, Delay is a 16-bit value, and
            /// bRelease starts as false.
            /// </summary>
            public class EasyStep
            {
                public ushort Delay;
                public bool bRelease = false;
                public byte[] Keys = new byte[6];
            }

        }

        #endregion

        #region Step1: Declare Structure

        /// <summary>
        /// Pack = 1 removes padding, so the marshaled struct is 4 + 4 + 54 = 62 bytes;
        /// StructToBytes relies on this layout, and data is expected to hold DEV_CTRL_DATA_SIZE
        /// bytes to fill it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VENDORCMD_DEV_CTRL
        {
            public uint parameter;
            public uint cmd_rval;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DEV_CTRL_DATA_SIZE)]
            public byte[] data;
        }

        // Step1: Declare Structure 變數，Device Control
        private const int DEV_CTRL_DATA_SIZE = 54;

        #endregion

        #region Step2: Declare Structure ID 變數，Device Control
        private const byte RID_DEV_CTRL = 10;
        #endregion

        /// <summary>
        /// Firmware version from the HID attributes; ReadFWVersion overwrites it only when the
        /// reported version is nonzero, so a zero reading keeps the previous value.
        /// </summary>
        public ushort Version = 0;
       	/// <summary>
       	/// Set by HIDDeviceOpen after a successful open and cleared by every path that closes the
       	/// context; the device methods return early while it is false.
       	/// </summary>
       	public bool isHIDOpened = false;

        /// <summary>
        /// Set as soon as HIDDeviceInit runs, so repeat calls do not create another context; the
        /// closing paths reset it so the next HIDDeviceInit creates a fresh one.
        /// </summary>
        public bool isInit = false;

        // PXILib.DataType
        private const int MACRO_DATA_SIZE = 16 * 1024;

        /// <summary>
        /// The macro, profile and light buffers are all 16 * 1024 = 16384 bytes and zero-filled;
        /// serialized JSON longer than that makes the Array.Copy in the write methods throw.
        /// </summary>
        private const int PROFILE_DATA_SIZE = 16 * 1024;

        private const int LIGHT_DATA_SIZE = 16 * 1024;

        // PXILib.DataType
        private const int DATA_TYPE_MACRO   = 11;
        /// <summary>
        /// Data type numbers passed to PXI_GetJson3309 and PXI_SetJson3309; several methods pass
        /// the same values as the literals 11, 12 and 13.
        /// </summary>
        private const int DATA_TYPE_PROFILE = 12;
        private const int DATA_TYPE_LIGHT   = 13;

        /// <summary>
        /// Same value that ReadDPI writes into DPISegment as the literal 5.
        /// </summary>
        private const int DPISEGMENT = 5;


        public byte ButtonNumber = 0;
        public byte Temp_ButtonNumber = 0;
        /// <summary>
        /// Report rate index written to Profiles[0].ReportRate; SetSensorData clamps it to 0..3
        /// first, and ReadReportRate loads it from the cached profile.
        /// </summary>
        public int CurrentPollingRate;
        /// <summary>
        /// Current lighting settings: the Style_ methods set all five before SaveLedEffect packs
        /// them, and ReadLedEffect fills them from the vendor data buffer.
        /// </summary>
        public byte LedEffect = 0;
        public byte LedColor = 0;
        public byte LedBright = 0;
        public byte LedSpeed = 0;
        public byte LedDirect = 0;

        /// <summary>
        /// Names for the button group numbers; group number 5 has no entry.
        /// </summary>
        private readonly Dictionary<string, byte> ButtonGroups = new Dictionary<string, byte>()
        {
            {"NULL", 0},
            {"Mouse Group", 1},
            {"Keyboard Group", 2},
            {"Consumer Group", 3},
            {"Function Group", 4},
            {"Macro Group", 6},
        };

        #region GROUP-1
        /// <summary>
        /// Codes within group 1; the tables below use the separate ranges 1-5, 11-32, 41-50, 51-53
        /// and 71-78, so a code alone tells which table it comes from.
        /// </summary>
        private readonly Dictionary<string, byte> ButtonGroup1 = new Dictionary<string, byte>()
        {
            {"LEFT",        1},
            {"RIGHT",       2},
            {"MIDDLE",      3},
            {"PREV_PAGE",   4},
            {"NEXT_PAGE",   5}
        };
        #endregion

        #region GROUP-2
        private readonly Dictionary<string, byte> ButtonGroup2 = new Dictionary<string, byte>()
        {
            {"Win + D",     11},
            {"Ctrl + C",    12},
            {"Ctrl + V",    13},
            {"Ctrl",        14},
            {"Win",         15},
            {"Page Up",     16},
            {"Page Down",   17},
            {"Win + E",     18},
            {"Alt + F4",    19},
            {"Win + L",     20},
            {"Win + R",     21},
            {"Win + M",     22},
            {"Win + F",     23},
            {"Win + Tab",   24},
            {"Ctrl + N",    25},
            {"Ctrl + O",    26},
            {"Ctrl + S",    27},
            {"Ctrl + X",    28},
            {"Ctrl + Z",    29},
            {"Ctrl + Y",    30},
            {"Ctrl + A",    31},
            {"Ctrl + Shift + Esc",    32},
        };
        #endregion

        #region GROUP-3
        private readonly Dictionary<string, byte> ButtonGroup3 = new Dictionary<string, byte>()
        {
            {"Browser",         41},
            {"Play / Pause",    42},
            {"Mute / Unmute",   43},
            {"Prev Track",      44},
            {"Next Track",      45},
            {"Stop playing",    46},
            {"Media Player",    47},
            {"Volume Up",       48},
            {"Volume Down",     49},
            {"Calculator",      50},
        };
        #endregion

        #region GROUP-4
        private readonly Dictionary<string, byte> ButtonGroup4 = new Dictionary<string, byte>()
        {
            {"CPI +",   51},
            {"CPI -",   52},
            {"CPI SW",  53}
         };
        #endregion

        #region GROUP-6
        /// <summary>
        /// Eight macro slots with codes 71 to 78, in the group numbered 6.
        /// </summary>
        private readonly Dictionary<string, byte> ButtonGroup6 = new Dictionary<string, byte>()
        {
            {"Macro 1", 71},
            {"Macro 2", 72},
            {"Macro 3", 73},
            {"Macro 4", 74},
            {"Macro 5", 75},
            {"Macro 6", 76},
            {"Macro 7", 77},
            {"Macro 8", 78}
         };
        #endregion

        /// <summary>
        /// Vendor and product IDs used by every open, count and attribute lookup in this class.
        /// </summary>
        public ushort VID_GM20_Elite = 0x0DB0, PID_GM20_Elite = 0x0D2E;

        public byte MaxMacroNumber = 20;

        /// <summary>
        /// Native context handle; it stays IntPtr.Zero until HIDDeviceInit calls PXI_Create, and
        /// every PXILib call here passes it.
        /// </summary>
        private IntPtr _pxi_dev = IntPtr.Zero;

        /// <summary>
        /// In-memory copies of the device's macro, profile and lighting JSON; reads replace them
        /// wholesale with deserialized objects and writes serialize them back.
        /// </summary>
        public PXILib_Macro _Macro = new PXILib_Macro();
        public PXILib_Profiles _Profiles = new PXILib_Profiles();
        public PXILib_Lights _Lights = new PXILib_Lights();

        #region SENSOR VALUE
        /// <summary>
        /// Default assignments indexed by button number. Field holds a number from ButtonGroups and
        /// Group holds a code from that group's table, so Field 1 with Group 1 to 5 maps to LEFT
        /// through NEXT_PAGE, and Field 4 with Group 53 maps to CPI SW. GetButton replaces this
        /// list.
        /// </summary>
        internal List<FunctionButtons> Buttons_Tmp = new List<FunctionButtons>()
        {
            new FunctionButtons() { Field = 1, Group = 1, Name = ""},
            new FunctionButtons() { Field = 1, Group = 2, Name = ""},
            new FunctionButtons() { Field = 1, Group = 3, Name = ""},
            new FunctionButtons() { Field = 1, Group = 4, Name = ""},
            new FunctionButtons() { Field = 1, Group = 5, Name = ""},
            new FunctionButtons() { Field = 4, Group = 53, Name = ""},
        };

        /// <summary>
        /// GetButton points this at the same list as Buttons_Tmp.
        /// </summary>
        internal List<FunctionButtons> Buttons_Data = new List<FunctionButtons>();
        /// <summary>
        /// Rebuilt by ReadAllMacroData with one entry per macro, in the order the JSON lists them.
        /// </summary>
        internal List<MacroFunctions> CurrentMacros = new List<MacroFunctions>();
        /// <summary>
        /// Per-level DPI values indexed by CurrentDPILevel; empty until ReadDPI succeeds, after
        /// which it is the same list as _Lights.Lights[0].DPILevels.
        /// </summary>
        internal List<int> Dpis_Data = new List<int>();
        /// <summary>
        /// Level index reported by PXI_GetCurrentCPI; it keeps its previous value, initially 1,
        /// when that read fails.
        /// </summary>
        public int CurrentDPILevel = 1;
        public string GM20EliteMacroKey = "";

        /// <summary>
        /// SENSOR VALUE END
        /// </summary>
        #endregion

        public Class_Mouse_GM20Elite()
        {
            
        }


        /// <summary>
        /// 偵測配對裝置是否在列舉中
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsDeviceConnect()
        {
            bool IsConnect = false;
            int OStotalcount = HID_Basic.IsDeviceConnect(VID_GM20_Elite, PID_GM20_Elite, 0, 0); ;

            // A count of one or more matching devices means connected; zero or a negative count
            // means not connected.
            if (OStotalcount < 1)
            {
                IsConnect = false;
            }
            else
            {
                IsConnect = true;
            }

            return IsConnect;
        }

        /// <summary>
        /// 開啟裝置 
        /// </summary>
        public void HIDDeviceInit()
        {
            // The flag turns repeat calls into no-ops until a closing path clears it.
            if (!isInit)
            {
                isInit = true;

                _pxi_dev = PXILib.PXI_Create();

                Console.WriteLine("Init success");

            }
        }

        public void HIDDeviceOpen()
        {
            // At most two attempts. Each failed attempt waits 200 ms, so a device that never opens
            // costs about 400 ms. A handle that is already open ends the loop at its first check.
            int maxRetry = 2;

            for (int i = 0; i < maxRetry; i++)
            {
                if (isHIDOpened)
                {
                    break;
                }

                if (PXILib.PXI_HidOpen(_pxi_dev, VID_GM20_Elite, PID_GM20_Elite))
                {
                    isHIDOpened = true;
                    Console.WriteLine("Open success");
                    break;
                }
                else
                {
                    Thread.Sleep(200);
                    Console.WriteLine("Open Fail. Retry {0}", i + 1);
                }
            }
        }

        /// <summary>
        /// 關閉裝置
        /// </summary>
        public void HIDDeviceClose()
        {
            // Acts only when both flags are set. It closes the HID handle before cleaning up the
            // context, then clears both flags so the next device call starts over.
            if (isHIDOpened && isInit)
            {
                PXILib.PXI_HidClose(_pxi_dev);
                PXILib.PXI_Cleanup(_pxi_dev);
                isHIDOpened = false;
                isInit = false;

            }
        }

        /// <summary>
        /// 讀取韌體版本
        /// </summary>
        /// <returns>true or false</returns>
        public bool ReadFWVersion()
        {
            bool OpenDevice = false;

            // Opens its own handle through HID_Basic, apart from the PXILib context and its flags.
            IntPtr hidPtr = HID_Basic.openMyDevice_Overlapped(VID_GM20_Elite, PID_GM20_Elite, 0, 2, 1);

            // 取得裝置資訊
            byte[] data = new byte[18];
            ushort vid = 0;
            ushort pid = 0;
            ushort verNo = 0;

            // Success depends only on the status being exactly 1; the version is stored whenever
            // it is nonzero, even if the status differs.
            int Status_ok = HID_Basic.GetAttributes(hidPtr, ref vid, ref pid, ref verNo);

            if (verNo != 0)
            {
                this.Version = verNo;
            }

            if (Status_ok == 1)
            {
                OpenDevice = true;
            }
            else
            {
                OpenDevice = false;
            }

            return OpenDevice;
        }

        /// <summary>
        /// Same steps as ReadFWVersion, but the version comes back through Ver instead of the
        /// Version field; Ver stays 0 when the device reports 0.
        /// </summary>
        public bool ReadFWVersion_Static(out ushort Ver)
        {
            Ver = 0;
            bool OpenDevice = false;

            IntPtr hidPtr = HID_Basic.openMyDevice_Overlapped(VID_GM20_Elite, PID_GM20_Elite, 0, 2, 1);

            // 取得裝置資訊
            byte[] data = new byte[18];
            ushort vid = 0;
            ushort pid = 0;
            ushort verNo = 0;

            int Status_ok = HID_Basic.GetAttributes(hidPtr, ref vid, ref pid, ref verNo);

            if (verNo != 0)
            {
                Ver = verNo;
            }

            if (Status_ok == 1)
            {
                OpenDevice = true;
            }
            else
            {
                OpenDevice = false;
            }

            return OpenDevice;
        }

        /// <summary>
        /// An index out of range is ignored without notice, e.g. buttonNumber 6 with the six
        /// default entries.
        /// </summary>
        public void SetButtonTmp(byte group, byte field, byte buttonNumber)
        {
            if (Buttons_Tmp != null && Buttons_Tmp.Count > buttonNumber)
            {
                Buttons_Tmp[buttonNumber].Field = field;
                Buttons_Tmp[buttonNumber].Group = group;
            }
        }

        /// <summary>
        /// Both outputs are 0 when the index is out of range, the same pair ButtonGroups names
        /// NULL.
        /// </summary>
        public void GetButtonTmp(out byte group, out byte field, byte buttonNumber)
        {
            field = 0;
            group = 0;

            if (Buttons_Tmp != null && Buttons_Tmp.Count > buttonNumber)
            {
                field = (byte)Buttons_Tmp[buttonNumber].Field;
                group = (byte)Buttons_Tmp[buttonNumber].Group;
            }
        }

        public void SaveButton()
        {
            HIDDeviceInit();
            HIDDeviceOpen();

            if (!isHIDOpened || !isInit)
            {
                Console.WriteLine("hidCtrl open fail");
                return;
            }

            // Copies by position into the first profile, so Profiles[0].Buttons needs at least
            // Buttons_Tmp.Count entries; after GetButton they are the same list, so each entry is
            // copied onto itself.
            for (int i = 0; i < Buttons_Tmp.Count; i++)
            {
                _Profiles.Profiles[0].Buttons[i].Field = Buttons_Tmp[i].Field;
                _Profiles.Profiles[0].Buttons[i].Group = Buttons_Tmp[i].Group;
            }
            
            // Object(C#) to Json string
            string jsonString = JsonConvert.SerializeObject(_Profiles);

            // The JSON bytes go at the start of a zero-filled 16384-byte buffer and the unused
            // tail stays zero; the literal 12 below is DATA_TYPE_PROFILE.
            byte[] buffer = new byte[PROFILE_DATA_SIZE];
            byte[] jsonBuffer = Encoding.UTF8.GetBytes(jsonString);
            Array.Copy(jsonBuffer, buffer, jsonBuffer.Length);
            
            // PXILib.DataType
            bool success_backup = PXILib.PXI_SetJson3309(_pxi_dev, buffer, 12);
            // The context stays open after this write, unlike after SaveAllMacroData and
            // SetSensorData.
            if (success_backup)
                Console.WriteLine("Write Profile success");
            else
                Console.WriteLine("Write Profile fail");
        }

        public void GetButton()
        {
            HIDDeviceInit();
            HIDDeviceOpen();

            if (!isHIDOpened || !isInit)
            {
                Console.WriteLine("hidCtrl open fail");
                return;
            }

            byte[] buffer = new byte[PROFILE_DATA_SIZE];

            // Data type 12 is the profile blob.
            if (PXILib.PXI_GetJson3309(_pxi_dev, buffer, 12, PROFILE_DATA_SIZE))
            {
                // Decodes the whole 16384-byte buffer, including the zero bytes that follow the
                // JSON.
                string JsonString = Encoding.UTF8.GetString(buffer);

                _Profiles = null;
                _Profiles = JsonConvert.DeserializeObject<PXILib_Profiles>(JsonString); // Json string to Object(C#)
                // After the next two lines, Buttons_Tmp, Buttons_Data and
                // _Profiles.Profiles[0].Buttons are one list, so SetButtonTmp edits the cached
                // profile directly.
                Buttons_Tmp.Clear();
                Buttons_Data.Clear();
                Buttons_Tmp = _Profiles.Profiles[0].Buttons; // 建立暫存檔
                Buttons_Data = Buttons_Tmp; // 建立原始資料備份檔
                Console.WriteLine("Read Profile success");

            }
            
            else
            {
                Console.WriteLine("Read Profile fail");
            }
        }

        /// <summary>
        /// Reset Default EEPROM
        /// </summary>
        public void ResetDefault()
        {
            HIDDeviceInit();
            HIDDeviceOpen();

            if (!isHIDOpened || !isInit)
            {
                Console.WriteLine("hidCtrl open fail");
                return;
            }

            uint cmdrVal = 0;
			uint parameter = (uint)DEV_CTRL_CMD.HID_DEV_HOOK2_FUNC;
			
            // The reset sends two control writes: first 0x244 with the password parameter, then 0
            // with the HOOK2 parameter. Only the second result decides whether the handle is closed.
            // The first result is only logged.
            if (PXILib.PXI_DevSetCtrl(_pxi_dev, (uint)DEV_CTRL_CMD.HID_DEV_PASSWORD, 0x244))
            {
                Console.WriteLine("Set password success");
            }
            else
            {
                Console.WriteLine("Set password fail");
            }
			
            // On success the context is closed and cleaned up and both flags are cleared, so the
            // next call opens from scratch; on failure it stays open.
            if (PXILib.PXI_DevSetCtrl(_pxi_dev, parameter, cmdrVal))
            {
				PXILib.PXI_HidClose(_pxi_dev);
				PXILib.PXI_Cleanup(_pxi_dev);
                isHIDOpened = false;
                isInit = false;
                Console.WriteLine("Reset success");
            }
            else
            {
                Console.WriteLine("Reset fail");
            }
        }

        /// <summary>
        /// 寫入CPI      
        /// </summary>
        public void SetSensorData(int DPIValue)
        {
            HIDDeviceInit();
            HIDDeviceOpen();

            if (!isHIDOpened || !isInit)
            {
                Console.WriteLine("hidCtrl open fail");
                return;
            }
           
            uint cpi_value = 0;

            // Reads the active level from the device; if that fails, the level from an earlier
            // read is used.
            if (PXILib.PXI_GetCurrentCPI(_pxi_dev, ref cpi_value))
            {
                CurrentDPILevel = (int)cpi_value;
                Console.WriteLine("Current CPI = {0}", cpi_value);
            }
            else
            {
                Console.WriteLine("Get Current CPI fail");
            }

            // Both lists need an element at CurrentDPILevel, so ReadDPI has to succeed first;
            // after ReadDPI these two lines write the same list. DPIDefault then records the
            // active level.
            Dpis_Data[CurrentDPILevel] = DPIValue;
            _Lights.Lights[0].DPILevels[CurrentDPILevel] = DPIValue;
            _Lights.Lights[0].DPIDefault = CurrentDPILevel;
      
            // Object(C#) to Json string
            string jsonString = JsonConvert.SerializeObject(_Lights);

            // Same zero-filled buffer scheme as SaveButton, here with the lighting JSON and data
            // type 13.
            byte[] buffer = new byte[LIGHT_DATA_SIZE];
            byte[] jsonBuffer = Encoding.UTF8.GetBytes(jsonString);
            Array.Copy(jsonBuffer, buffer, jsonBuffer.Length);

            // PXILib.DataType
            bool success_LightData = PXILib.PXI_SetJson3309(_pxi_dev, buffer, DATA_TYPE_LIGHT);
			
			
			// For Polling Rate
            if (CurrentPollingRate > 3)
            {
				// Clamps the rate to 0..3: 5 becomes 3 and -1 becomes 0.
				CurrentPollingRate = 3;
				
            }
			
			if (CurrentPollingRate < 0)
            {
				CurrentPollingRate = 0;
				
            }
			
			// The clamped rate goes into the cached profile, which is then written with data type
			// 12 after the light write.
			_Profiles.Profiles[0].ReportRate = CurrentPollingRate;

			
			// Object(C#) to Json string
            string jsonString_DPI_ReportingRate = JsonConvert.SerializeObject(_Profiles);

            byte[] buffer_DPI_ReportingRate = new byte[PROFILE_DATA_SIZE];
            byte[] jsonBuffer_DPI_ReportingRate = Encoding.UTF8.GetBytes(jsonString_DPI_ReportingRate);
            Array.Copy(jsonBuffer_DPI_ReportingRate, buffer_DPI_ReportingRate, jsonBuffer_DPI_ReportingRate.Length);

            // PXILib.DataType
            bool success_Dpi_ReportingRate = PXILib.PXI_SetJson3309(_pxi_dev, buffer_DPI_ReportingRate, DATA_TYPE_PROFILE);

			// Both writes have already run by this check; the context is closed only when both
			// succeeded, and otherwise stays open for the next call.
			if (success_LightData & success_Dpi_ReportingRate)
			{
				PXILib.PXI_HidClose(_pxi_dev);
				PXILib.PXI_Cleanup(_pxi_dev);
				isHIDOpened = false;
				isInit = false;
				Console.WriteLine("Write Sensor success");
			}
			else
                Console.WriteLine("Write Sensor fail");
            

			
        }

        /// <summary>
        /// Read DPI/Rate Value
        /// </summary>
        public bool ReadDPI()
        {
            HIDDeviceInit();
            HIDDeviceOpen();

            if (!isHIDOpened || !isInit)
            {
                Console.WriteLine("hidCtrl open fail");
                return false;
            }

            uint cpi_value = 0;

            // Same level read as in SetSensorData.
            if (PXILib.PXI_GetCurrentCPI(_pxi_dev, ref cpi_value))
            {
                CurrentDPILevel = (int)cpi_value;
                Console.WriteLine("Current CPI = {0}", cpi_value);
            }
            else
            {
                Console.WriteLine("Get Current CPI fail");
            }

            byte[] buffer = new byte[LIGHT_DATA_SIZE];

            // Data type 13 is the lighting blob, which also carries the DPI levels.
            if (PXILib.PXI_GetJson3309(_pxi_dev, buffer, 13, LIGHT_DATA_SIZE))
            {
                string JsonString = Encoding.UTF8.GetString(buffer);

                _Lights = null;
                _Lights = JsonConvert.DeserializeObject<PXILib_Lights>(JsonString); // Json string to Object(C#)
                Dpis_Data.Clear();
                // Dpis_Data now refers to the deserialized DPILevels list itself, not to a copy.
                Dpis_Data = _Lights.Lights[0].DPILevels; // 建立暫存檔

                // DPIDefault and DPISegment change only in memory here; they reach the device with
                // the next SetSensorData, which serializes _Lights.
                _Lights.Lights[0].DPIDefault = CurrentDPILevel;
				_Lights.Lights[0].DPISegment = 5;
				
                Console.WriteLine("Read Light success: " + Dpis_Data[CurrentDPILevel].ToString());
            }

            else
            {
                Console.WriteLine("Read Light fail");
            }

            // The result only tests Dpis_Data for null; the list starts non-null and keeps its
            // previous value when the read fails.
            return Dpis_Data != null ? true : false;
        }

        /// <summary>
        /// Read Polling Rate Value
        /// </summary>
        public int ReadReportRate()
        {
			// No device I/O: this returns the rate from the cached profile, so it matches the
			// device only after GetButton has loaded it.
			CurrentPollingRate = _Profiles.Profiles[0].ReportRate;
            Console.WriteLine("CurrentPollingRate= " + CurrentPollingRate.ToString());
            return CurrentPollingRate;
        }

        /// <summary>
        /// Save RGB Effect
        /// </summary>  
        public void SaveLedEffect()
        {
            HIDDeviceInit();
            HIDDeviceOpen();

            if (!isHIDOpened || !isInit)
            {
                Console.WriteLine("hidCtrl open fail");
                return;
            }
			
            uint parameter = (uint)DEV_CTRL_CMD.HID_DEV_PASSWORD;
            uint _data = 0x244;

            // The result of the password write is only logged; the lighting write below runs
            // either way.
            if (PXILib.PXI_DevSetCtrl(_pxi_dev, parameter, _data))
            {
                Console.WriteLine("Set password success");
            }
            else
            {
                Console.WriteLine("Set password fail");
            }
			
			// 效果
			if (LedEffect > (byte)LED_STYLE_INDEX.Off)
			{
				// Each field is clamped to its enum's top value so it fits the bits it is packed
				// into; e.g. LedEffect 12 becomes 10.
				LedEffect = (byte)LED_STYLE_INDEX.Off;
			}
			
			// 顏色
			if (LedColor > (byte)LED_COLOR_INDEX.Off)
			{
				LedColor = (byte)LED_COLOR_INDEX.Off;
			}
			
			// 亮度
			if (LedBright > (byte)LED_BRIGHT_INDEX.Off)
			{
				LedBright = (byte)LED_BRIGHT_INDEX.Off;
			}
			
			// 速度
			if (LedSpeed > (byte)LED_SPEED_INDEX.High)
			{
				LedSpeed = (byte)LED_SPEED_INDEX.High;
			}
			
			// 方向
			if (LedDirect > (byte)LED_Direct_INDEX.Off)
			{
				LedDirect = (byte)LED_Direct_INDEX.Off;
			}		
			
            uint Cmd = (uint)DEV_CTRL_CMD.HID_DEV_HOOK1_FUNC;
            uint data = 0;
			
			// Packs effect into bits 12-15, color into 8-11, brightness into 6-7, speed into 4-5
			// and direction into 2-3; bits 0-1 stay zero. Example: Wave 4, color 0, brightness
			// High 2, speed Middle 1 and direction Forward 1 give 0x4000 + 0x80 + 0x10 + 0x4 =
			// 0x4094.
			data = ((uint)LedEffect & 0x0f) << 12 | ((uint)LedColor & 0x0f) << 8 | ((uint)LedBright & 0x03) << 6 | ((uint)LedSpeed & 0x03) << 4 | ((uint)LedDirect & 0x03) << 2;
            
            // The context stays open after this write.
            if (PXILib.PXI_DevSetCtrl(_pxi_dev, Cmd, data))
            {
                Console.WriteLine("Set CPI color success"); 
            }
            else
            {
                Console.WriteLine("Set CPI color fail");
            }           
        }
		
		/// <summary>
        /// Read RGB Effect
        /// </summary>
        public void ReadLedEffect()
        {
			byte[] buffer = new byte[LIGHT_DATA_SIZE];

            HIDDeviceInit();
            HIDDeviceOpen();

            if (!isHIDOpened || !isInit)
            {
                Console.WriteLine("hidCtrl open fail");
                return;
            }

            // Init and open above make sure _pxi_dev holds a live context before the read.
            bool Success_Vendor = PXILib.PXI_GetVendorData(_pxi_dev, buffer);			
			
			// The vendor data order is effect, brightness, speed, direction, color, which differs
			// from the packing order in SaveLedEffect; values are stored unclamped, and
			// SaveLedEffect clamps them on the next write.
			if (buffer != null && Success_Vendor)
			{
				LedEffect = buffer[0];
                LedBright = buffer[1];
                LedSpeed = buffer[2];
                LedDirect = buffer[3];
                LedColor = buffer[4];
                
				Console.WriteLine("E: {0} B: {1} S: {2} D: {3} C: {4}", LedEffect, LedBright, LedSpeed, LedDirect, LedColor);                
				Console.WriteLine("Load LED Settings success");
			}
            else
            {
				Console.WriteLine("Load LED Settings fail");
			}
        }

        /// <summary>
        /// 讀取所有巨集資料      
        /// </summary>
        public void ReadAllMacroData()
        {
            HIDDeviceInit();
            HIDDeviceOpen();

            if (!isHIDOpened || !isInit)
            {
                Console.WriteLine("hidCtrl open fail");
                return;
            }

            byte[] buffer = new byte[MACRO_DATA_SIZE];

            // Data type 11 is the macro blob.
            if (PXILib.PXI_GetJson3309(_pxi_dev, buffer, 11, MACRO_DATA_SIZE))
            {
                string JsonString = Encoding.UTF8.GetString(buffer);

                _Macro = null;
                _Macro = JsonConvert.DeserializeObject<PXILib_Macro>(JsonString); // Json string to Object(C#)
                CurrentMacros.Clear();

                // Rebuilds CurrentMacros with each macro's MacroFunctions, in the order the JSON
                // lists them.
                foreach(var item in _Macro.Macros)
                {
                    CurrentMacros.Add(item.MacroFunctions);
                }

                Console.WriteLine("Read all Macro success");
            }
            else
            {
                Console.WriteLine("Read all Macro fail");
            }
        }

        /// <summary>
        /// 寫入所有巨集資料   
        /// </summary>
        public void SaveAllMacroData()
        {
            // CurrentMacros only gates the write; what gets serialized is _Macro, so an edit has
            // to reach _Macro to be saved.
            if (CurrentMacros != null)
            {
                HIDDeviceInit();
                HIDDeviceOpen();

                if (!isHIDOpened || !isInit)
                {
                    Console.WriteLine("hidCtrl open fail");
                    return;
                }
                
                // Object(C#) to Json string
                string jsonString = JsonConvert.SerializeObject(_Macro);

                byte[] buffer = new byte[MACRO_DATA_SIZE];
                byte[] jsonBuffer = Encoding.UTF8.GetBytes(jsonString);
                Array.Copy(jsonBuffer, buffer, jsonBuffer.Length);

                // PXILib.DataType
                bool success_backup = PXILib.PXI_SetJson3309(_pxi_dev, buffer, 11);
                // On success the context is closed and both flags are cleared; on failure it stays
                // open.
                if (success_backup)
                {
                    Console.WriteLine("Write Macro success");
					PXILib.PXI_HidClose(_pxi_dev);
					PXILib.PXI_Cleanup(_pxi_dev);
                    isHIDOpened = false;
                    isInit = false; 
                }
				
                else
                    Console.WriteLine("Write Macro fail");
            }
        }
     

        /// <summary>
        /// 回傳 定義DevCtrlCmd 結構內容 
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="cmd_val"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public VENDORCMD_DEV_CTRL GetDevCtrlCmd(uint parameter, uint cmd_val, byte[] data)
        {
            // The data array is stored by reference, not copied.
            VENDORCMD_DEV_CTRL DevCtrlCmd;
            DevCtrlCmd.parameter = parameter;
            DevCtrlCmd.cmd_rval = cmd_val;
            DevCtrlCmd.data = data;
            
            return DevCtrlCmd;
        }


        /// <summary>
        /// 結構轉換為Byte[]
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="structObj"></param>
        /// <returns></returns>
        public byte[] StructToBytes<T>(T structObj) where T : struct
        {
            //得到結構體的大小
            int size = Marshal.SizeOf(typeof(T));
            //分配結構體大小的內存空間
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            // The unmanaged block is freed in finally even when marshaling throws; for
            // VENDORCMD_DEV_CTRL the result is 62 bytes.
            try
            {
                //將結構體拷到分配好的內存空間
                Marshal.StructureToPtr(structObj, structPtr, false);
                //創建byte數組
                byte[] bytes = new byte[size];
                //從內存空間拷到byte數組
                Marshal.Copy(structPtr, bytes, 0, size);

                return bytes;
            }
            finally
            {
                //釋放內存空間
                Marshal.FreeHGlobal(structPtr);
            }
        }

        /// <summary>
        /// LIGHT_MODE : OFF
        /// </summary>      
		public void Style_Off()
        {
            // The other four fields are zeroed, so SaveLedEffect sends 10 << 12 = 0xA000.
            this.LedEffect = (byte)LED_STYLE_INDEX.Off;
			this.LedColor = 0;
            this.LedBright = 0;
            this.LedSpeed = 0;
            this.LedDirect = 0;
            SaveLedEffect();
        }

        /// <summary>
        /// LIGHT_MODE : STEADY
        /// </summary>      
        public void Style_Steady(byte _LedColor, byte _LedBright)
        {
            // Each Style_ method sets all five fields and zeroes those its effect does not take,
            // so no value from an earlier style reaches the packed word.
            this.LedEffect = (byte)LED_STYLE_INDEX.Steady;
            this.LedColor = (byte)_LedColor;
            this.LedBright = (byte)_LedBright;
            this.LedSpeed = 0;
            this.LedDirect = 0;
            SaveLedEffect();
        }

        /// <summary>
        /// LIGHT_MODE : BREATH
        /// </summary>
        public void Style_Breath(byte _LedColor, byte _LedBright, byte _LedSpeed)
        {
            this.LedEffect = (byte)LED_STYLE_INDEX.Breath;
            this.LedColor = (byte)_LedColor;
            this.LedBright = (byte)_LedBright;
            this.LedSpeed = (byte)_LedSpeed;
            this.LedDirect = 0;
            SaveLedEffect();
        }

        /// <summary>
        /// LIGHT_MODE : SPCTRUM
        /// </summary>   
        public void Style_Spectrum(byte _LedBright, byte _LedSpeed)
        {
            // Spectrum takes no color, so LedColor is forced to 0.
            this.LedEffect = (byte)LED_STYLE_INDEX.Spectrum;
            this.LedColor = 0;
            this.LedBright = (byte)_LedBright;
            this.LedSpeed = (byte)_LedSpeed;
            this.LedDirect = 0;
            SaveLedEffect();
        }

        /// <summary>
        /// LIGHT_MODE : WAVE
        /// </summary>      
        public void Style_Wave(byte _LedBright, byte _LedSpeed, byte _LedDirect)
        {
            // Wave takes brightness, speed and direction but no color.
            this.LedEffect = (byte)LED_STYLE_INDEX.Wave;
            this.LedColor = 0;
            this.LedBright = (byte)_LedBright;
            this.LedSpeed = (byte)_LedSpeed;
            this.LedDirect = (byte)_LedDirect;
            SaveLedEffect();
        }

        /// <summary>
        /// LIGHT_MODE : RADAR
        /// </summary>      
        public void Style_Radar(byte _LedColor, byte _LedBright, byte _LedSpeed, byte _LedDirect)
        {
            this.LedEffect = (byte)LED_STYLE_INDEX.Radar;
            this.LedColor = (byte)_LedColor;
            this.LedBright = (byte)_LedBright;
            this.LedSpeed = (byte)_LedSpeed;
            this.LedDirect = (byte)_LedDirect;
            SaveLedEffect();
        }

        /// <summary>
        /// LIGHT_MODE : HORIZON
        /// </summary>     
        public void Style_Horizon(byte _LedColor, byte _LedBright, byte _LedSpeed, byte _LedDirect)
        {
            this.LedEffect = (byte)LED_STYLE_INDEX.Horizon;
            this.LedColor = (byte)_LedColor;
            this.LedBright = (byte)_LedBright;
            this.LedSpeed = (byte)_LedSpeed;
            this.LedDirect = (byte)_LedDirect;
            SaveLedEffect();
        }

        /// <summary>
        /// LIGHT_MODE : RIPPLE
        /// </summary>     
        public void Style_Ripple(byte _LedColor, byte _LedBright, byte _LedSpeed, byte _LedDirect)
        {
            this.LedEffect = (byte)LED_STYLE_INDEX.Ripple;
            this.LedColor = (byte)_LedColor;
            this.LedBright = (byte)_LedBright;
            this.LedSpeed = (byte)_LedSpeed;
            this.LedDirect = (byte)_LedDirect;
            SaveLedEffect();
        }

        /// <summary>
        /// LIGHT_MODE : REACTIVE
        /// </summary>       
        public void Style_Reactive(byte _LedColor, byte _LedBright)
        {
            // Reactive uses only color and brightness; speed and direction are zeroed.
            this.LedEffect = (byte)LED_STYLE_INDEX.Reactive;
            this.LedColor = (byte)_LedColor;
            this.LedBright = (byte)_LedBright;
            this.LedSpeed = 0;
            this.LedDirect = 0;
            SaveLedEffect();
        }

        /// <summary>
        /// LIGHT_MODE : CUSTOMIZE
        /// </summary>    
        public void Style_Customize(byte _LedBright)
        {
            // Customize uses only brightness.
            this.LedEffect = (byte)LED_STYLE_INDEX.Customize;
            this.LedColor = 0;
            this.LedBright = (byte)_LedBright;
            this.LedSpeed = 0;
            this.LedDirect = 0;
            SaveLedEffect();
        }


        /// <summary>
        /// Uses PXI_DevSetCtrlEx with a 54-byte buffer: seven setup writes, then a vendor command
        /// whose first bytes carry the offset and RGB values. A failed step is only logged and the
        /// sequence goes on, and the context stays open afterwards.
        /// </summary>
        public void SetLED_Offset_Color(byte LEDOffsetValue, byte RColorValue, byte GColorValue, byte BColorValue)
        {
            HIDDeviceInit();
            HIDDeviceOpen();

            if (!isHIDOpened || !isInit)
            {
                Console.WriteLine("hidCtrl open fail");
                return;
            }

            uint parameter = 0;
            uint cmd_rval = 0;
            // One buffer serves all eight calls; it stays all zero until the final command fills
            // its first seven bytes.
            byte[] buffer = new byte[DEV_CTRL_DATA_SIZE];
			

            parameter = (uint)DEV_CTRL_CMD.HID_DEV_PASSWORD;
            cmd_rval = 0x244;


            if (PXILib.PXI_DevSetCtrlEx(_pxi_dev, parameter, cmd_rval, buffer))
            {
                Console.WriteLine("Set password success\n");
            }
            else
            {
                Console.WriteLine("Set password fail\n");
            }


            // From here the I2C driver parameters are set one at a time, each with the still-zero
            // buffer.
            parameter = (uint)DEV_CTRL_CMD.I2C_DRV_INIT;
            cmd_rval = 0;

            if (PXILib.PXI_DevSetCtrlEx(_pxi_dev, parameter, cmd_rval, buffer))
            {
                Console.WriteLine("i2c init success\n");
            }
            else
            {
                Console.WriteLine("i2c init fail\n");
            }

            parameter = (uint)DEV_CTRL_CMD.I2C_DRV_DATA_RATE;
            cmd_rval = 19;

            if (PXILib.PXI_DevSetCtrlEx(_pxi_dev, parameter, cmd_rval, buffer))
            {
                Console.WriteLine("Set i2c data rate success\n");
            }
            else
            {
                Console.WriteLine("Set i2c data rate fail\n");
            }

            parameter = (uint)DEV_CTRL_CMD.I2C_DRV_RD_COUNT;
            cmd_rval = 0x1;

            if (PXILib.PXI_DevSetCtrlEx(_pxi_dev, parameter, cmd_rval, buffer))
            {
                Console.WriteLine("Set i2c read count success\n");
            }
            else
            {
                Console.WriteLine("Set i2c read count fail\n");
            }

            parameter = (uint)DEV_CTRL_CMD.I2C_DRV_WR_COUNT;
            cmd_rval = 0x6;

            if (PXILib.PXI_DevSetCtrlEx(_pxi_dev, parameter, cmd_rval, buffer))
            {
                Console.WriteLine("Set i2c write count success\n");
            }
            else
            {
                Console.WriteLine("Set i2c write count fail\n");
            }

            parameter = (uint)DEV_CTRL_CMD.I2C_DRV_SLAVE_ID;
            cmd_rval = 0x50;

            if (PXILib.PXI_DevSetCtrlEx(_pxi_dev, parameter, cmd_rval, buffer))
            {
                Console.WriteLine("Set i2c slave ID success\n");
            }
            else
            {
                Console.WriteLine("Set i2c slave ID fail\n");
            }

            parameter = (uint)DEV_CTRL_CMD.I2C_DRV_ADDR_MODE;
            cmd_rval = 0;

            if (PXILib.PXI_DevSetCtrlEx(_pxi_dev, parameter, cmd_rval, buffer))
            {
                Console.WriteLine("Set i2c address mode success\n");
            }
            else
            {
                Console.WriteLine("Set i2c address mode fail\n");
            }

            parameter = (uint)DEV_CTRL_CMD.I2C_DRV_VENDOR_CMD;
            cmd_rval = 0;
            // Layout: 0x3, the offset, R, G, B, then two zero bytes; the rest of the 54 bytes
            // stays zero.
            buffer[0] = (byte)0x3;
            buffer[1] = LEDOffsetValue;
            buffer[2] = RColorValue; // R color
            buffer[3] = GColorValue; // G color
            buffer[4] = BColorValue; // B color
            buffer[5] = (byte)0x0; // Null
            buffer[6] = (byte)0x0; // Null

            if (PXILib.PXI_DevSetCtrlEx(_pxi_dev, parameter, cmd_rval, buffer))
            {
                Console.WriteLine("Write pattern success\n");
            }
            else
            {
                Console.WriteLine("Write pattern fail\n");
            }
        }

        /// <summary>
        /// Device Control Command
        /// </summary>
        public enum DEV_CTRL_CMD
        {
            /// <summary>
            /// Parameters for PXI_DevSetCtrl and PXI_DevSetCtrlEx. The CPI color and CPI level
            /// commands each form 12 consecutive values, and the nine I2C commands run from
            /// 0x10000500 to 0x10000508.
            /// </summary>
            HID_DEV_PASSWORD    = 0x2,
            HID_DEV_HOOK1_FUNC  = 0x3,
            HID_DEV_HOOK2_FUNC  = 0x4,
            BTN_DEV_DEFINE_ANY  = 0x10000300,
            HID_DEV_CPI1_COLOR  = 0x10000058,
            HID_DEV_CPI2_COLOR  = 0x10000059,
            HID_DEV_CPI3_COLOR  = 0x1000005A,
            HID_DEV_CPI4_COLOR  = 0x1000005B,
            HID_DEV_CPI5_COLOR  = 0x1000005C,
            HID_DEV_CPI6_COLOR  = 0x1000005D,
            HID_DEV_CPI7_COLOR  = 0x1000005E,
            HID_DEV_CPI8_COLOR  = 0x1000005F,
            HID_DEV_CPI9_COLOR  = 0x10000060,
            HID_DEV_CPI10_COLOR = 0x10000061,
            HID_DEV_CPI11_COLOR = 0x10000062,
            HID_DEV_CPI12_COLOR = 0x10000063,

            HID_DEV_CPI1_LEVEL  = 0x10000082,
            HID_DEV_CPI2_LEVEL  = 0x10000083,
            HID_DEV_CPI3_LEVEL  = 0x10000084,
            HID_DEV_CPI4_LEVEL  = 0x10000085,
            HID_DEV_CPI5_LEVEL  = 0x10000086,
            HID_DEV_CPI6_LEVEL  = 0x10000087,
            HID_DEV_CPI7_LEVEL  = 0x10000088,
            HID_DEV_CPI8_LEVEL  = 0x10000089,
            HID_DEV_CPI9_LEVEL  = 0x1000008A,
            HID_DEV_CPI10_LEVEL = 0x1000008B,
            HID_DEV_CPI11_LEVEL = 0x1000008C,
            HID_DEV_CPI12_LEVEL = 0x1000008D,

            I2C_DRV_INIT = 0X10000500,
            I2C_DRV_ADDR_MODE = 0X10000501,
            I2C_DRV_DATA_RATE = 0X10000502,
            I2C_DRV_SLAVE_ID = 0X10000503,
            I2C_DRV_RD_COUNT = 0X10000504,
            I2C_DRV_WR_COUNT = 0X10000505,
            I2C_DRV_WRITE = 0X10000506,
            I2C_DRV_READ = 0X10000507,
            I2C_DRV_VENDOR_CMD = 0X10000508,

        }


    }

}
