using System;
using System.Runtime.InteropServices;

namespace RalleRix
{
    public class Class_Mouse_GM6070
    {
        //Const Value
        public const int C_MSGID_DLL = 37121; //37121
        public const int C_MSGID_CMD_ENTER_BLD = 1; // DLL dependent msg
        public const int C_MSGID_RESULT_SUCCESS = 1;
        public const int C_MSGID_RESULT_FALSE = 0;
        public const Int32 C_MSGID_CMD_UPDATE_BLOCK = 2;  // DLL dependent msg
        public const Int32 C_MSGID_RESULT_ERROR = -1;
        public const Int32 C_MSGID_RESULT_UPDATE_FINISH = 0x7fff;
        public const Int32 C_MSGID_RESULT_UPDATE_START = 0x7ffe;
        public const Int32 C_MSGID_CMD_WR_EEPROM_BLOCK = 3;
        public const Int32 C_RPTCMD_LOCK = 161;
        public const Int32 C_RPTCMD_PFSW = 162;
        public const Int32 C_RPTCMD_DPISW = 163;
        public const Int32 C_RPTCMD_RPS = 164;
        public const Int32 C_RPTCMD_LAUNCH = 165;
        public const Int32 C_RPTCMD_TESTBTN = 166;
        public const Int32 C_RPTCMD_BATTERY_STATUS = 167;   /* Raven */
        public const Int32 C_RPTCMD_SMARTMACRO = 168;   /* return for smart macro */
        public const Int32 C_RPTCMD_WEB_SHARE = 169;   /* share in web */
        public const Int32 C_RPTCMD_RESET2DEFAULT = 170;   /* device reset to default */
        public const Int32 C_RPTCMD_CALI = 171;

        //the blink method of leds
        public const int C_METHOD_OFF = 0x00;
        public const int C_METHOD_ON = 0x01;
        public const int C_MTHD_LED_BREATH = 0x02;
        public const int C_MTHD_LED_RAPIDFIRE = 0x03;
        public const int C_MTHD_LED_CYCLIC = 0x04;
        public const int C_MTHD_LED_RANDOM = 0x05;
        public const int C_MTHD_LED_RAINBOW = 0x06;
        public const int C_MTHD_LED_MARQUEE = 0x07;
        public const int C_MTHD_LED_MARQUEE_1 = 0x08;
        public const int C_MTHD_LED_MARQUEE_2 = 0x09;
        public const int C_MTHD_LED_MARQUEE_3 = 0x0A;
        public const int C_MTHD_LED_MARQUEE_4 = 0x0B;
        public const int C_MTHD_LED_MARQUEE_5 = 0x0C;

        public const int C_MAX_RGB_LEDS = 11;
        //the function of buttons
        public const int C_FUNC_DISABLE = 0xFF;
        public const int C_FUNC_WHEEL = 0x00;
        public const int C_FUNC_BUTTON = 0x01;
        public const int C_FUNC_KEYBD = 0x02;
        public const int C_FUNC_HID = 0x03;
        public const int C_FUNC_KS_MOUSE = 0x04;
        public const int C_FUNC_KS_KEYBD = 0x05;
        public const int C_FUNC_MACRO = 0x06;
        public const int C_FUNC_TILT_L = 0x07;
        public const int C_FUNC_TILT_R = 0x08;
        public const int C_FUNC_DPI_INC = 0x09;
        public const int C_FUNC_DPI_DEC = 0x0A;
        public const int C_FUNC_CDPI_INC = 0x0B;
        public const int C_FUNC_CDPI_DEC = 0x0C;
        public const int C_FUNC_PFSW = 0x0D;
        public const int C_FUNC_DOF = 0x0E;
        public const int C_FUNC_LAUNCH = 0x0F;
        public const int C_FUNC_AIM = 0x10;
        public const int C_FUNC_RPS = 0x11;
        public const int C_FUNC_LOCK = 0x12;
        public const int C_FUNC_SW_WHEEL = 0x13;
        public const int C_FUNC_SCRIPT = 0x14;
        public const int C_FUNC_ADJCPI = 0x15;
        public const int C_FUNC_CODE_DPICH = 0x16;
        public const int C_FUNC_CODE_PFCH = 0x17;
        public const int C_FUNC_CODE_CPF_INC = 0x18;
        public const int C_FUNC_CODE_CPF_DEC = 0x19;
        public const int C_FUNC_CODE_SENSOR = 0x1A;
        public const int C_FUNC_CODE_DEFAULT = 0x1B;

        public const int C_HIDCODE_WWW = 0x223;
        public const int C_HIDCODE_EMAIL = 0x18A;
        public const int C_HIDCODE_MEDIA = 0x183;
        public const int C_HIDCODE_PLAY = 0xB0;
        public const int C_HIDCODE_PLAYPAUSE = 0xCD;
        public const int C_HIDCODE_STOP = 0xB7;
        public const int C_HIDCODE_NEXT_TRACK = 0xB5;
        public const int C_HIDCODE_PRE_TRACK = 0xB6;
        public const int C_HIDCODE_VOL_INC = 0xE9;
        public const int C_HIDCODE_VOL_DEC = 0xEA;
        public const int C_HIDCODE_MUTE = 0xE2;
        public const int C_HIDCODE_CALCULATOR = 0x192;
        public const int C_HIDCODE_MYCOMPUTER = 0x194;

        //hooks and window messages
        protected const int WH_MOUSE_LL = 14;
        protected const int WH_KEYBOARD_LL = 13;
        protected const int WH_MOUSE = 7;
        protected const int WH_KEYBOARD = 2;
        protected const int WM_MOUSEMOVE = 0x200;
        protected const int WM_LBUTTONDOWN = 0x201;
        protected const int WM_RBUTTONDOWN = 0x204;
        protected const int WM_MBUTTONDOWN = 0x207;
        protected const int WM_LBUTTONUP = 0x202;
        protected const int WM_RBUTTONUP = 0x205;
        protected const int WM_MBUTTONUP = 0x208;
        protected const int WM_LBUTTONDBLCLK = 0x203;
        protected const int WM_RBUTTONDBLCLK = 0x206;
        protected const int WM_MBUTTONDBLCLK = 0x209;
        protected const int WM_MOUSEWHEEL = 0x20A;
        protected const int WM_XBUTTONDOWN = 0x20B;
        protected const int WM_XBUTTONUP = 0x20C;
        protected const int WM_XBUTTONDBLCLK = 0x20D;
        protected const int WM_KEYDOWN = 0x100;
        protected const int WM_KEYUP = 0x101;
        protected const int WM_SYSKEYDOWN = 0x104;
        protected const int WM_SYSKEYUP = 0x105;
        protected const byte VK_SHIFT = 0x10;
        protected const byte VK_CAPITAL = 0x14;
        protected const byte VK_NUMLOCK = 0x90;
        protected const byte VK_LSHIFT = 0xA0;
        protected const byte VK_RSHIFT = 0xA1;
        protected const byte VK_LCONTROL = 0xA2;
        protected const byte VK_RCONTROL = 3;
        protected const byte VK_LALT = 0xA4;
        protected const byte VK_RALT = 0xA5;
        protected const byte LLKHF_ALTDOWN = 0x20;

        //macro file layout
        private const int C_GM_MACRO_FILE_HEADER_SZ = 4;
        private const int C_GM_FIDX_ID = 0;
        private const int C_GM_FIDX_FID = 1;
        private const int C_GM_FIDX_SZ_LB = 2;
        private const int C_GM_FIDX_SZ_HB = 3;
        private const int C_GM_MACRO_BLOCKSZ = 0x800;
        private const int C_GM_ID = 88;
        private const int C_GM_MACRO_ID = 1;
        private const int C_GMR_MC_METHOD = 0;
        private const int C_GMR_MC_LOOP = 1;
        private const int C_GMR_MC_TM = 2;
        private const int C_GMR_MC_SZ_LB = 3;
        private const int C_GMR_MC_SZ_HB = 4;
        private const int C_GMR_MCNAME_SZ = 5;
        private const int C_GMR_MCNAME_START = 6;
        private const int C_INFINIT_LOOP = 255;
        private const int C_GMR_MCCODE_START = 48;
        private const int C_GM_MAX_MCNAME_SZ = 42;
        private const int C_GM_MACROFILE_SZ = 2052;
        private const int C_GM_MACRO_CODE_START = 52;

        private nint device = IntPtr.Zero;
        public ushort VID_GM6070 = 0xD22;
        public ushort PID_GM60 = 0xD60;
        public ushort PID_GM70TI = 0xD7C;
        public ushort PID_GM70TI_Wireless = 0xD7B;
        public ushort PID_GM70ND = 0xD7A;
        public ushort PID_GM70ND_Wireless = 0xD70;
        public string Version = "";
        public byte MaxMacroNumber = 52;
        public byte[] DPI_1 = new byte[2];
        public byte[] DPI_2 = new byte[2];
        public byte[] DPI_3 = new byte[2];
        public byte[] DPI_4 = new byte[2];
        /// <summary>
        /// Five rows, one for each stored profile entry, each holding four per-DPI-level flags kept
        /// as the strings "True" and "False".
        /// </summary>
        public string[,] IndependentDPI = new string[5, 4] { { "False", "False", "False", "False" }, { "False", "False", "False", "False" }, { "False", "False", "False", "False" }, { "False", "False", "False", "False" }, { "False", "False", "False", "False" } };
        public string[] DoubleClickSpeed = new string[5] { "0", "0", "0", "0", "0" };
        public string[] ScrollingSpeed = new string[5] { "0", "0", "0", "0", "0" };
        public string[] EnhancedPointer = new string[5] { "False", "False", "False", "False", "False" };
        /// <summary>
        /// Six-byte button records with the same layout as the profile offsets 60..107. These
        /// initial values apply only until LoadDataFromDevice overwrites them.
        /// </summary>
        public byte[] GM70_ButtonFunction_0 = new byte[6] { 1, 1, 0, 0, 0, 0 };
        public byte[] GM70_ButtonFunction_1 = new byte[6] { 1, 2, 0, 0, 0, 0 };
        public byte[] GM70_ButtonFunction_2 = new byte[6] { 1, 4, 0, 0, 0, 0 };
        public byte[] GM70_ButtonFunction_3 = new byte[6] { 1, 8, 0, 0, 0, 0 };
        public byte[] GM70_ButtonFunction_4 = new byte[6] { 1, 0x10, 0, 0, 0, 0 };
        public byte[] GM70_ButtonFunction_5 = new byte[6] { 1, 0x8, 104, 0, 0, 0 };
        public byte[] GM70_ButtonFunction_6 = new byte[6] { 1, 0x10, 105, 0, 0, 0 };
        public byte[] GM70_ButtonFunction_7 = new byte[6] { 11, 0, 0, 0, 0, 0 };
        public byte[] MacroData = new byte[2052];
        public byte[] MacroData2 = new byte[2052];
        public string GM6070MacroData = "";
        public string MacroName = "";
        public byte[] ButtonMacroList = new byte[8];
        public bool bPowerOn = true;
        public bool bSaved = true;
        /// <summary>
        /// Raw profile image of ProfileData_Size (191) bytes. Offsets used here: 0 wired polling
        /// rate, 1 lift distance, 2 angle snapping, 3 DPI level + 64, 4..11 DPI X/Y pairs, 60..107
        /// button records, 122 wireless polling rate.
        /// </summary>
        public byte[] ProfileData = new byte[ProfileData_Size];
        public byte[] ProfileData_Temp = new byte[ProfileData_Size];
        public byte[] byData = new byte[64];
        public int Profile;
        public byte PollingRate;
        public byte PollingRate_Wireless;
        public byte LiftDistance;
        public byte AngleSnapping;
        public byte ButtonNumber;
        public byte Temp_ButtonNumber;
        public int DPILevel;
        public int DPI_X, DPI_Y;
        public byte DoubleClickSpeedValue;
        public byte ScrollingSpeedValue;
        public bool bWirelessConnect = false;
        public bool bRename = false;
        public const int ProfileData_Size = 191;
        public int BatteryLife;
        public EnumGM6070Type GM6070Type = EnumGM6070Type.Error;
        public bool bReset = false;

        public enum EnumGM6070Type: int 
        {
            Error = 0,
            GM70TI,
            GM70TI_W,
            GM70ND,
            GM70ND_W,
            GM60
        }

        #region DLL

        // this function must be called first to scan all connected device(s)
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int scaningConnectedDevices();

        // function returns TRUE if a GM70/GM70_wireless/ZERUS is activated.
        // nDevicePos specifies the "nDevice"(th) device which is used to normally control this device
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool activatingDevice(int nDevicePos);

        // function returns TRUE if a device is successfully activated for further defined controls and
        // its connection type is USB and its model is GM70
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool activatingGM70();


        // function returns TRUE if a device is successfully activated for further defined controls and
        // its connection type is USB and its model is GM70_wireless
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool activatingGM70Wireless();

        // function returns TRUE if a device is successfully activated for further defined controls and
        // its connection type is USB and its model is GM60
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool activatingGM60();


        // function returns TRUE if the mouse device is powered on
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool isMouseDevicePowerOn(int nDevicePos = -1);

        // This function updates new firmware into a device
        //
        // function parameters: 
        // hWnd     - a handle for a window to receive proceesses messages
        // buffer   - contains 64K data
        // nCodeSize- 64K (in bytes)
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int updateFirmware(nint hWnd, [In] byte[] buffer = null, int nCodeSize = 0);

        // This function returns the firmware version in hex format
        // e.g. 0x0105 is the version number 1.05
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getFirmwareVersion();

        // The function read the desired memory address data by one byte,
        // regardless of firmware
        // nAddress the target address to read
        // nData   to receive one byte
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool readMemoryByte(int nAddress, ref int nData);

        // The function writes a byte to the desired memory address,
        // regardless of firmware
        // nAddress the target address to read
        // nData   the byte data to write
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool writeMemoryByte(int nAddress, int nData);

        // The function reads the data in a specific sensor register,
        // regardless of firmware
        // nRegNo - the sensor rtegister number to read
        // nData  - to receive one byte
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool readSensorByte(int nRegNo, ref int nData);

        // The function writes a byte to a sensor register,
        // regardless of firmware
        // nRegNo - the sensor rtegister number to read
        // nData  - the data to write
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool writeSensorByte(int nRegNo, int nData);

        // this function reads settings and functions of a profile from EEPROM
        // please note that this function is permitted if the device is President or later firmware version
        // nProfile - 0 ~ 3
        // byData   - to receive 64 bytes of profile data
        // nBytes   - 60, 64 bytes
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool readApBlockMemoryByte(int nProfile, [In, Out] byte[] byData, int nBytes);

        // this function writes settings and functions of a profile to EEPROM
        // please note that this function is permitted if the device is President or later firmware version
        // nProfile - 0 ~ 3
        // byData   - the 64 bytes of profile 
        // nBytes   - 60, 64 bytes
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool writeApBlockMemoryByte(int nProfile, [In, Out] byte[] byData, int nBytes);

        // ATTENTION!!   REALLY VERY IMPORTANT
        // this function is designed to activate new features.
        // please call this function immediately after reading or writting data from EEPROM for new settings
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool activatingNewFeatures();

        // ATTENTION!!  VERY IMPORTANT!!
        // this function is designed to reset a device.
        // please call this function immediately after firmware updated successfully
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool rebootingDevice();

        ///////////////////////////////////////////////////////////////////////////////
        ///          Don't call the following functions every time while program starts
        ///////////////////////////////////////////////////////////////////////////////


        // this function gets this device type
        // 0 is GM60; 1 is GM70; 2 is ND70;  3 is GM70_wireless; 4 is ZERUS; 5 is Launchpad
        // function returns enumeration data in 4 bytes format
        // (nDevicePos has been specified by scaningConnectedDevices)
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getConnectedDeviceType(int nDevicePos);

        //  get current number of profile
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getCurrentProfile();

        //  This function changes current profile(0~3)
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool setCurrentProfile(int nProfile, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        //  get current position of dpi level(0~3)
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getCurrentDPI();

        //  This function changes current positin of dpi level(0~3)
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool setCurrentDPI(int nDpi, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // function sets dpi and dpi_x,dpi_y
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool adjustCPI(int nDpiLevel, int nCpiX, int nCpiY, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        //  get current index of polling method(0~3)
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getCurrentDoF();

        //  This function changes the polling method to a specified index
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool setCurrentDoF(int nDoF, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // function retrives the angle snapping method
        // 0~3 -- off, 30, 60, 90 degree
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getCurrentAngleSnap();

        // This function sets the angle snapping method
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool setCurrentAngleSnap(int nAngle, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        //  Get current index of reports per second (0~2) for the device
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getCurrentRPS(bool bRfMode = false);

        //  This function changes the reports per second(RPS) to a specified index for current device
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool setCurrentRPS(int nRPS, [MarshalAs(UnmanagedType.Bool)] bool bRfMode = false, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        //  get current index of acceleration(0~9) for the device
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getAcceleration();

        //  This function changes the acceleration to a specified index
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool setAcceleration(int nAccl, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        //  get current index of deceleration(0~9) for the device
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getDeceleration();

        //  This function changes the deceleration to a specified index
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool setDeceleration(int nDecl, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // This function starts the calibration of LOD
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool startSurfaceCalibration();

        // This function stops the calibration of LOD
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool stopSurfaceCalibration();

        // This function sets the method of selected led(s)
        // pSelection - the pointer of the selection array.
        //  0 - banik left    1 - banik right     2 - dpi level    3 - charging indicator
        //  4 - krog1     5 - krog2      6 - krog3      7 - krog4      8 - krog5     9 - krog6
        //  10 - dpi1     11 - dpi2      12 - dpi3      13 - dpi4      14 - krf1     15 - krf2
        //  16 - glider1  17 - glider2   18 - glider3   19 - wheel1    20 - wheel2
        //  21 - logo1    22 - logo2     23 - logo3
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ledControl(int nMethod, [In] int[] pLedList,
            int nLength = 0, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // This function sets the color of selected led(s) by the 0x00BBGGRR format
        // nLed - 0 ~ 22 
        // color - BBGGRR  Ex. 0x00FFFF for yellow
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ledColoring(int nLed, uint color, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // This function sets the brightness of selected led(s) 
        // 255 is maximum, while 0 is minimum
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ledBrightness(int nLed, int nBrightness, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // This function sets the color of rainbow LED method
        // color - array of color, default is 0x0000FF 0xFF0000 0x00FF00 0x0FFFF 0xFFFF00 0xFF00FF 0xFFFF0
        // nColors - the total number of colors in the array. 255 maximum.
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ledRainbowColoring(uint[] color, int nColors, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // This function sets the speed of LED method
        // nMethod - the method of leds
        // nSpeed: 255 is maximum, while 0 is minimum
        //
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ledSpeed(int nMethod, int nSpeed, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ledBatteryLifeColoring(int nBatLowRaio, uint color, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // function configures the LED as battery life is low for wireless device.
        //
        // OnBaseOnStantSec : the base on-stand time in 2 sec units (0~254).
        // pLed : list of LEDs (16).  for example: idx - 0  7
        //  0 - banik left    1 - banik right     2 - dpi level    3 - charging indicator
        //  4 - krog1     5 - krog2      6 - krog3      7 - krog4      8 - krog5     9 - krog6
        //  10 - dpi1     11 - dpi2      12 - dpi3      13 - dpi4      14 - krf1     15 - krf2
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ledBatteryLedConfig(int nTimeBaseOn2Seconds, int nLeds, [In] int[] pLed,
            [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // function configures density of automatic standby time for wireless device.
        // Tspan [0~255] In units of minute. The default value is 5.  0 is disable.
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool powerConfig(int nTimeBaseOnMinute, [MarshalAs(UnmanagedType.Bool)] bool writeBack = false);

        // The function returns the current battery life  (0~9)
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int getBatteryLife();

        //  function processes system message for device interface
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern bool processDeviceConnectionChanged(nint nEventType, [In, MarshalAs(UnmanagedType.I4)] uint dwData = 0);

        // set button function and paramters
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool setButtonFunction(int nButton, int nFunction, [In] int[] nParms = null, bool writeBack = false);

        // get button function and paramters
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool getButtonFunction(int nButton, ref int nFunction, [In, Out] int[] nParms, int nBytes = 5);

        // resets mouse to factory default
         [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
         public static extern int resetMouseToDefault();

        // resets profile to factory default
         [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
         public static extern int resetProfileToDefault(int nProfile);

        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int readProfile(int nProfile, [In, Out] byte[] buffer = null, int nBytes = 0, [In, Out] char[] szProfileName = null);
        

        // the function writes data to the specified profile of the selected device.
        // buffer - contain 64K + 4 bytes data
        // nBytes - 191
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool writeProfile(int nProfile, [In, Out] byte[] buffer = null, int nBytes = 0, [In, Out] char[] szProfileName = null);

        // The function reads one macro data of the selected device.
        // nMacro - macro 0~47
        // buffer - to receive the macro data of 64k in bytes    + 0x20 byte stand for the macro name
        // nBytes - 64K
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int readMacro(int nMacro, [In, Out] byte[] buffer, int nBytes, [In, Out] byte[] szMacroName = null);

        // The function writes data to a macro of the selected device.
        // nMacro - macro 0~47
        // buffer - contain data of 64k in bytes  + 0x20 byte stand for the macro name
        // nBytes - 64K
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool writeMacro(int nMacro, [In, Out] byte[] buffer = null, int nBytes = 0, [In, Out] char[] szMacroName = null);

        // function monitors info report from device in low level
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool monitorInfoReport(nint hWnd, [In, MarshalAs(UnmanagedType.Bool)] bool bEnable = true);


        // function processes info report in low level
        // nInputCode - input code, 0x10 or 0x20
        // hRawInput  - raw input handle
        // return RI_MOUSE_BUTTON_n macros if some buttons are pressed
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr processInfoReport(uint nInputCode, nint hRawInput);

        // setup launchapd, for example some buttons functions are set to launch program
        // szPath - the string of executable file learing with path which want to launch
        // nProfile - 0~3
        // nButton  - 0~7
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern void setupLaunchpad(int nProfile, int nButton, [In, Out] char[] szPath);

        // clean lauchpad
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool cleanLaunchpad();

        // function enables pointer speed, Enhanced or not.
        // bEnable == TRUE , enable pointer speed enhanced.  otherwise, disbable.
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool enablingEnhancedPointer([In, MarshalAs(UnmanagedType.Bool)] bool bEnable);

        // utility function converts a specified string to an integral
        // str - the string to convert. HEX or integral
        // nVal - to receive the converted integral
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool stringToInteger(ref int nVal, [In, Out] char[] str);

        // function monitors device connection status
	    // bEnable - TRUE: register device connection and disconnection notification. FALS: otherwise.
        [DllImport("Device\\GM6070\\IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool monitorDeviceConnectionStatus(nint hWnd, [In, MarshalAs(UnmanagedType.Bool)] bool bEnable = true);

        #endregion DLL



        /// <summary>
        /// Probes the PIDs in a fixed order: GM70TI, GM70TI wireless, GM70ND, GM70ND wireless,
        /// GM60. The first one that answers sets GM6070Type. If none is found, GM6070Type keeps its
        /// earlier value.
        /// </summary>
        public bool IsDeviceConnect()
        {
            int Flag = HID_Basic.IsDeviceConnect(VID_GM6070, PID_GM70TI, 0, 0);
            if (Flag == 1)
            {
                GM6070Type = EnumGM6070Type.GM70TI;
            }
            else
            {
                Flag = HID_Basic.IsDeviceConnect(VID_GM6070, PID_GM70TI_Wireless, 0, 0);
                if (Flag == 1)
                {
                    GM6070Type = EnumGM6070Type.GM70TI_W;
                }
                else
                {
                    Flag = HID_Basic.IsDeviceConnect(VID_GM6070, PID_GM70ND, 0, 0);
                    if (Flag == 1)
                    {
                        GM6070Type = EnumGM6070Type.GM70ND;
                    }
                    else 
                    { 
                        Flag = HID_Basic.IsDeviceConnect(VID_GM6070, PID_GM70ND_Wireless, 0, 0);
                        if (Flag == 1)
                        {
                            GM6070Type = EnumGM6070Type.GM70ND_W;
                        }
                        else
                        {
                            Flag = HID_Basic.IsDeviceConnect(VID_GM6070, PID_GM60, 0, 0);
                            if (Flag == 1)
                            {
                                GM6070Type = EnumGM6070Type.GM60;
                            }
                        }
                    }
                }
            }

            // Flag holds the result of the last probe only. It is 1 exactly when one of the probes
            // above succeeded.
            if (Flag == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Tries the wired PIDs first and the wireless PIDs after that. The wireless PIDs count
        /// only when the receiver reports the mouse powered on. On success Version is updated.
        /// </summary>
        public bool IsDeviceConnect_CheckWireless()
        {
            // The device-connection change is processed with event type 0x8000 before the power-on
            // state is queried. The power-on state and the wireless checks below depend on that
            // update.
            processDeviceConnectionChanged((System.IntPtr)0x8000, 0);
            bPowerOn = isMouseDevicePowerOn();

            Console.WriteLine("bGM70Connect:" + DataCenter._MainWindow.bGM70Connect.ToString() + " / bPowerOn:" + bPowerOn.ToString());


            int Flag = HID_Basic.IsDeviceConnect(VID_GM6070, PID_GM70TI, 0, 0);
            if (Flag == 1)
            {
                GM6070Type = EnumGM6070Type.GM70TI;
            }
            else { 
                Flag = HID_Basic.IsDeviceConnect(VID_GM6070, PID_GM70ND, 0, 0);
                if (Flag == 1)
                {
                    GM6070Type = EnumGM6070Type.GM70ND;
                }
                else
                {
                    Flag = HID_Basic.IsDeviceConnect(VID_GM6070, PID_GM60, 0, 0);
                    if (Flag == 1)
                    {
                        GM6070Type = EnumGM6070Type.GM60;
                    }
                }
            }

            // A wired model was found, so the firmware version is read right away and the wireless
            // probing is skipped.
            if (Flag == 1)
            {
                Read_FW_Version();
                return true;
            }

            // Returns false when the receiver reports power off. It also returns false when power
            // is on but no earlier connection was recorded. In either case the wireless PIDs are
            // never probed.
            if ((!DataCenter._MainWindow.bGM70Connect && bPowerOn) || !bPowerOn)
            {
                return false;
            }

            // This assignment is reached only when bPowerOn is true, so the flag becomes true
            // here. That makes the later bPowerOn and bGM70Connect checks always pass.
            DataCenter._MainWindow.bGM70Connect = bPowerOn;
            // This probes PID 3451 (0xD7B) directly, the same value as PID_GM70TI_Wireless.
            Flag = HID_Basic.IsDeviceConnect(VID_GM6070, 3451, 0, 0);
            if (Flag == 1 && bPowerOn && DataCenter._MainWindow.bGM70Connect)
			{
                GM6070Type = EnumGM6070Type.GM70TI_W;
			}
            else { 
                Flag = HID_Basic.IsDeviceConnect(VID_GM6070, PID_GM70ND_Wireless, 0, 0);
                if (Flag == 1 && bPowerOn && DataCenter._MainWindow.bGM70Connect)
                {
                    GM6070Type = EnumGM6070Type.GM70ND_W;
                }
            }


            if (Flag == 1)
            {
                Read_FW_Version();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The device at position 0 is activated before the version query, so the version comes
        /// from that device. The version is stored as the decimal string of the raw integer, so
        /// 0x0105 becomes "261", not "1.05".
        /// </summary>
        public void Read_FW_Version()
        {
            activatingDevice(0);
            Version = getFirmwareVersion().ToString();
        }

        /// <summary>
        /// Reads the active profile into ProfileData and splits it into the public sensor, DPI and
        /// button fields, then reads the battery level. Set_Sensor_Data and Set_Button_Data write
        /// the same buffer back, so they depend on this having run first.
        /// </summary>
        public void LoadDataFromDevice()
        {
            //Read Profile
            Profile = getCurrentProfile();

            // The buffer is cleared before the read so that bytes the native read leaves alone are
            // zero rather than stale data from an earlier profile. readProfile's return value is
            // not checked, so a failed read leaves zeros in every setting field.
            Array.Clear(ProfileData, 0, ProfileData.Length);
            readProfile(Profile, ProfileData, ProfileData_Size);

            //Set_Sensor
            PollingRate = ProfileData[0];
            // Offset 122 holds the wireless polling rate and offset 0 holds the wired one.
            // Set_Sensor_Data writes PollingRate back to just one of the two, chosen by the model.
            PollingRate_Wireless = ProfileData[122];
            LiftDistance = ProfileData[1];
            AngleSnapping = ProfileData[2];
            // Reading the stored level modulo 16 drops the +64 that Set_Sensor_Data adds. The
            // result is the index 0..3 into the DPI_1..DPI_4 slots.
            DPILevel = ProfileData[3] % C_FUNC_AIM;
            // Each DPI_n keeps the odd profile byte at [0] and the even byte at [1], which is the
            // reverse of their order in ProfileData. These are the raw step bytes, not DPI values.
            DPI_1[0] = ProfileData[5];
            DPI_1[1] = ProfileData[4];
            DPI_2[0] = ProfileData[7];
            DPI_2[1] = ProfileData[6];
            DPI_3[0] = ProfileData[9];
            DPI_3[1] = ProfileData[8];
            DPI_4[0] = ProfileData[11];
            DPI_4[1] = ProfileData[10];

            //Set_ButtonFunction
            for (int i = 0; i < 6; i++)
            {
                // Each of the eight buttons has a 6-byte record, laid end to end from offset 60.
                // Button n starts at 60 + 6*n, so button 7 covers bytes 102..107.
                GM70_ButtonFunction_0[i] = (ProfileData[60 + i]);
                GM70_ButtonFunction_1[i] = (ProfileData[66 + i]);
                GM70_ButtonFunction_2[i] = (ProfileData[72 + i]);
                GM70_ButtonFunction_3[i] = (ProfileData[78 + i]);
                GM70_ButtonFunction_4[i] = (ProfileData[84 + i]);
                GM70_ButtonFunction_5[i] = (ProfileData[90 + i]);
                GM70_ButtonFunction_6[i] = (ProfileData[96 + i]);
                GM70_ButtonFunction_7[i] = (ProfileData[102 + i]);
            }

            //BatteryLife
            BatteryLife = getBatteryLife();
        }

        /// <summary>
        /// Copies the sensor fields into ProfileData, encodes the current DPI level's X/Y, and
        /// writes the full profile back to the device. bGM60 selects 50-step DPI encoding instead
        /// of 100-step.
        /// </summary>
        public void Set_Sensor_Data(bool bGM60)
        {
            //Set_Sensor
            if (GM6070Type == EnumGM6070Type.GM70ND_W || GM6070Type == EnumGM6070Type.GM70TI_W) 
            {
                ProfileData[122] = PollingRate;
            }
            else
            {
                ProfileData[0] = PollingRate;
            }

            ProfileData[1] = LiftDistance;

            ProfileData[2] = AngleSnapping;

            // The stored DPI-level byte is the level index plus 64, so level 2 is written as 66.
            // On read the level is taken as the stored byte modulo C_FUNC_AIM (16), and 66 % 16
            // gives back 2. Any level from 0 to 15 survives the round trip.
            ProfileData[3] = Convert.ToByte(DPILevel + 64);

            if (bGM60)
            {
                // GM60 DPI bytes use steps of 50. X is first rounded down to a multiple of 50, then
                // divided by 50, minus 1. For example, 1650 stays 1650, then 33, then 32.
                // Convert.ToByte throws OverflowException when the result is below 0 or above 255.
                // A DPI under 50 gives -1 and throws.
                ProfileData[5 + DPILevel * 2] = Convert.ToByte((DPI_X - DPI_X % 50) / 50 - 1);
                ProfileData[4 + DPILevel * 2] = Convert.ToByte((DPI_Y - DPI_Y % 50) / 50 - 1);
            }
            else
            {
                // On other models a byte counts steps of 100: 1650 becomes 1600, then 16, then 15.
                // Any DPI_X or DPI_Y under 100 gives -1, and Convert.ToByte then throws. The
                // highest value that fits is 25600, which is stored as 255.
                ProfileData[5 + DPILevel * 2] = Convert.ToByte((DPI_X - DPI_X % 100) / 100 - 1);
                ProfileData[4 + DPILevel * 2] = Convert.ToByte((DPI_Y - DPI_Y % 100) / 100 - 1);
            }
            // The name is "Profile" followed by the profile number, cut to 8 chars, so profile 0
            // gives "Profile0". ToCharArray(0, 8) throws if the string is shorter than 8 chars,
            // which happens only for a negative... no, a number of one digit always makes exactly
            // 8 chars; any number with more digits is cut to its first digit.
            writeProfile(Profile, ProfileData, ProfileData_Size, ("Profile" + Profile).ToCharArray(0, 8));

            // The native header asks for this call immediately after any EEPROM read or write, so
            // that the new settings take effect. It has to come after writeProfile.
            activatingNewFeatures();
        }

        public void Set_Button_Data()
        {
            // Writes the whole 191-byte ProfileData as it stands, so button records need to be
            // placed at offsets 60..107 before this call. The activation call that follows has to
            // stay after the write.
            writeProfile(Profile, ProfileData, ProfileData_Size, ("Profile" + Profile).ToCharArray(0, 8));
            activatingNewFeatures();
        }

        public void Set_EnhancedPointer(bool Value)
        {
            enablingEnhancedPointer(Value);
        }

        /// <summary>
        /// bReset is set before the native reset call and stays true whatever that call returns.
        /// </summary>
        public void Set_reset()
        {
            bReset = true;

            resetMouseToDefault();
        }
    }

}
