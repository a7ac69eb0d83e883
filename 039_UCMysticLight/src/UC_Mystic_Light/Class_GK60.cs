/*
 * Talks to one HID keyboard, found by a fixed vendor and product ID, through the PelravelHid
 * helper, and reads or writes its lighting. Init opens the handle that every later exchange
 * reuses. Each exchange writes a 65-byte report and reads a 65-byte reply, usually back into the
 * same buffer. It is wrapped in an enable report before and a disable report after. A reply whose
 * bytes 5 and 6 are 0x46 and 0x41 makes the method return false. The class also declares native
 * ISP entry points from a bundled library, which none of these methods call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    public class Class_GK60
    {
        /// <summary>
        /// A relative path, so where the library is found depends on the process's DLL search
        /// locations. It is loaded only when one of the imports below is first called.
        /// </summary>
        internal const string DLL_FileName = @"Mystic Light\SnxHidLib.dll";

        /// <summary>
        /// Used with PID_GK60 both to open the device in Init and to test for it in
        /// IsDeviceConnect.
        /// </summary>
        private const int VID_GK60 = 0xDB0;
        private const int PID_GK60 = 0xB60;

        /// <summary>
        /// Stays IntPtr.Zero until Init succeeds, and returns to zero only when CloseDevice
        /// succeeds. Every read and write passes this handle.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Shared request and reply buffer. A method builds a request in it and sends it, and the
        /// reply then overwrites it, so results must be read from Data before the next call clears
        /// it.
        /// </summary>
        private byte[] Data = new byte[65];
        /// <summary>
        /// Kept apart from Data so that Enable and Disable can run between building a request in
        /// Data and sending it without overwriting that request.
        /// </summary>
        private byte[] Enadle_Disable = new byte[65];

        /// <summary>
        /// Several keys share a page value, so turning a value back into a name is ambiguous. Look
        /// up by member name, paired with the same name in GK60_PageNumber.
        /// </summary>
        /// <summary>
        /// The effect codes beside the keyboard's numbered effects: its user profile and off.
        /// </summary>
        public enum GK60_LightingEffect_Type : byte
        {
            UserProfile = 0xFE,
            LED_Off = 0xFF,
        }

        /// <summary>
        /// Each key's value here pairs with the member of the same name in GK60_PageNumber. For
        /// example, CLK_A gives page 0x01 and number 0x36. Some layout variants match in both
        /// enums, such as CLK_Enter_US and CLK_Enter_UKJP at page 0x01, number 0x12.
        /// </summary>
        public enum GK60_Page : byte
        {
            CLK_A = 0x01, CLK_B = 0x02, CLK_C = 0x02, CLK_D = 0x01, CLK_E = 0x01,
            CLK_F = 0x01, CLK_G = 0x01, CLK_H = 0x01, CLK_I = 0x03, CLK_J = 0x01,
            CLK_K = 0x01, CLK_L = 0x01, CLK_M = 0x01, CLK_N = 0x02, CLK_O = 0x03,
            CLK_P = 0x03, CLK_Q = 0x01, CLK_R = 0x01, CLK_S = 0x01, CLK_T = 0x01,
            CLK_U = 0x01, CLK_V = 0x02, CLK_W = 0x01, CLK_X = 0x02, CLK_Y = 0x01,
            CLK_Z = 0x02, CLK_1 = 0x01, CLK_2 = 0x01, CLK_3 = 0x01, CLK_4 = 0x01,
            CLK_5 = 0x01, CLK_6 = 0x01, CLK_7 = 0x01, CLK_8 = 0x02, CLK_9 = 0x02,
            CLK_0 = 0x02, CLK_Enter_US = 0x01, CLK_Enter_UKJP = 0x01,
            CLK_Escape = 0x01, CLK_Backspace = 0x02, CLK_Tab = 0x01, CLK_Space = 0x02,
            CLK_MinusAndUnderscore = 0x02, CLK_EqualsAndPlus = 0x02,
            CLK_BracketLeft = 0x03, CLK_BracketRight = 0x03, CLK_Backslash = 0x03,
            CLK_SemicolonAndColon = 0x01, CLK_ApostropheAndDoubleQuote = 0x01,
            CLK_GraveAccentAndTilde = 0x01, CLK_CommaAndLessThan = 0x01,
            CLK_PeriodAndBiggerThan = 0x01, CLK_SlashAndQuestionMark = 0x01,
            CLK_CapsLock = 0x01, CLK_F1 = 0x01, CLK_F2 = 0x01, CLK_F3 = 0x01,
            CLK_F4 = 0x01, CLK_F5 = 0x01, CLK_F6 = 0x01, CLK_F7 = 0x02,
            CLK_F8 = 0x02, CLK_F9 = 0x02, CLK_F10 = 0x02, CLK_F11 = 0x02,
            CLK_F12 = 0x02, CLK_PrintScreen = 0x02, CLK_ScrollLock = 0x01,
            CLK_PauseBreak = 0x01, CLK_Insert = 0x02, CLK_Home = 0x01,
            CLK_PageUp = 0x01, CLK_Delete = 0x03, CLK_End = 0x02,
            CLK_PageDown = 0x02, CLK_RightArrow = 0x02, CLK_LeftArrow = 0x01,
            CLK_DownArrow = 0x02, CLK_UpArrow = 0x02, CLK_NumLock = 0x02,
            CLK_KeypadSlash = 0x02, CLK_KeypadAsterisk = 0x02, CLK_KeypadMinus = 0x02,
            CLK_KeypadPlus = 0x03, CLK_KeypadEnter = 0x02, CLK_Keypad1 = 0x02,
            CLK_Keypad2 = 0x02, CLK_Keypad3 = 0x02, CLK_Keypad4 = 0x02,
            CLK_Keypad5 = 0x02, CLK_Keypad6 = 0x02, CLK_Keypad7 = 0x02,
            CLK_Keypad8 = 0x02, CLK_Keypad9 = 0x02, CLK_Keypad0 = 0x03,
            CLK_KeypadComma = 0x03, CLK_LeftCtrl = 0x02, CLK_LeftShift = 0x02,
            CLK_LeftAlt = 0x02, CLK_LeftGui = 0x02, CLK_RightCtrl = 0x01,
            CLK_RightShift_USUK = 0x01, CLK_RightAlt = 0x01, CLK_RightGui = 0x01,
            CLK_Fn = 0x01, CLK_RightShift_JP = 0x01, CLK_JP_Backslash = 0x01,
            CLK_JP_131 = 0x02, CLK_JP_Change = 0x02, CLK_JP_Unchange = 0x02,
            CLK_JP_Or = 0x02, CLK_JP_Backspace = 0x02, CLK_JP_BracketRight = 0x01,
            CLK_JP_Space = 0x02, CLK_EU_LeftShift = 0x02, CLK_EU_EUR2 = 0x02,
        }

        /// <summary>
        /// Values run from 0x05 to 0x40, that is 5 to 64. The same number recurs across keys and is
        /// told apart only by the matching GK60_Page value: CLK_C, CLK_I and CLK_K are all 0x0D, on
        /// pages 2, 3 and 1.
        /// </summary>
        public enum GK60_PageNumber : byte
        {
            CLK_A = 0x36, CLK_B = 0x0F, CLK_C = 0x0D, CLK_D = 0x38, CLK_E = 0x28,
            CLK_F = 0x39, CLK_G = 0x3A, CLK_H = 0x3B, CLK_I = 0x0D, CLK_J = 0x3C,
            CLK_K = 0x0D, CLK_L = 0x0E, CLK_M = 0x1D, CLK_N = 0x10, CLK_O = 0x0E,
            CLK_P = 0x0F, CLK_Q = 0x26, CLK_R = 0x29, CLK_S = 0x37, CLK_T = 0x2A,
            CLK_U = 0x2C, CLK_V = 0x0E, CLK_W = 0x27, CLK_X = 0x0C, CLK_Y = 0x2B,
            CLK_Z = 0x0B, CLK_1 = 0x16, CLK_2 = 0x17, CLK_3 = 0x18, CLK_4 = 0x19,
            CLK_5 = 0x1A, CLK_6 = 0x1B, CLK_7 = 0x1C, CLK_8 = 0x39, CLK_9 = 0x3A,
            CLK_0 = 0x3B, CLK_Enter_US = 0x12, CLK_Enter_UKJP = 0x12,
            CLK_Escape = 0x05, CLK_Backspace = 0x3F, CLK_Tab = 0x25, CLK_Space = 0x1F,
            CLK_MinusAndUnderscore = 0x3C, CLK_EqualsAndPlus = 0x3D, CLK_BracketLeft = 0x10,
            CLK_BracketRight = 0x11, CLK_Backslash = 0x13, CLK_SemicolonAndColon = 0x0F,
            CLK_ApostropheAndDoubleQuote = 0x10, CLK_GraveAccentAndTilde = 0x15,
            CLK_CommaAndLessThan = 0x1E, CLK_PeriodAndBiggerThan = 0x1F,
            CLK_SlashAndQuestionMark = 0x20, CLK_CapsLock = 0x35, CLK_F1 = 0x07,
            CLK_F2 = 0x08, CLK_F3 = 0x09, CLK_F4 = 0x0A, CLK_F5 = 0x0B, CLK_F6 = 0x0C,
            CLK_F7 = 0x29, CLK_F8 = 0x2A, CLK_F9 = 0x2C, CLK_F10 = 0x2D,
            CLK_F11 = 0x2E, CLK_F12 = 0x2F, CLK_PrintScreen = 0x30, CLK_ScrollLock = 0x3D,
            CLK_PauseBreak = 0x3E, CLK_Insert = 0x40, CLK_Home = 0x3F,
            CLK_PageUp = 0x40, CLK_Delete = 0x14, CLK_End = 0x05, CLK_PageDown = 0x06,
            CLK_RightArrow = 0x14, CLK_LeftArrow = 0x34, CLK_DownArrow = 0x13,
            CLK_UpArrow = 0x11, CLK_NumLock = 0x21, CLK_KeypadSlash = 0x22,
            CLK_KeypadAsterisk = 0x23, CLK_KeypadMinus = 0x24, CLK_KeypadPlus = 0x07,
            CLK_KeypadEnter = 0x34, CLK_Keypad1 = 0x35, CLK_Keypad2 = 0x36,
            CLK_Keypad3 = 0x37, CLK_Keypad4 = 0x31, CLK_Keypad5 = 0x32,
            CLK_Keypad6 = 0x33, CLK_Keypad7 = 0x25, CLK_Keypad8 = 0x26,
            CLK_Keypad9 = 0x27, CLK_Keypad0 = 0x06, CLK_KeypadComma = 0x05,
            CLK_LeftCtrl = 0x19, CLK_LeftShift = 0x09, CLK_LeftAlt = 0x1C,
            CLK_LeftGui = 0x1A, CLK_RightCtrl = 0x33, CLK_RightShift_USUK = 0x22,
            CLK_RightAlt = 0x2F, CLK_RightGui = 0x30, CLK_Fn = 0x31,
            CLK_RightShift_JP = 0x22, CLK_JP_Backslash = 0x21, CLK_JP_131 = 0x1E,
            CLK_JP_Change = 0x1D, CLK_JP_Unchange = 0x1B, CLK_JP_Or = 0x3E,
            CLK_JP_Backspace = 0x3F, CLK_JP_BracketRight = 0x11, CLK_JP_Space = 0x1F,
            CLK_EU_LeftShift = 0x09, CLK_EU_EUR2 = 0x0A,
        }

        //--------GK60-US-Lighting--------
        public bool bGK60_US;
        /// <summary>
        /// Set by Get_Device_Information from reply byte 8; at most one of the three flags is true.
        /// All three stay false when that byte is not 0x10, 0x20 or 0x30.
        /// </summary>
        public bool bGK60_UK;
        public bool bGK60_JP;
        /// <summary>
        /// Reply byte 7 of Get_Device_Information; it keeps its old value when that call fails.
        /// </summary>
        public byte FWVersion;

        public int GK60_US_Number;
        public int GK60_US_Page;
        public int GK60_US_PageNumber;
        public int GK60_US_Page_Down;
        public int GK60_US_PageNumber_Down;
        public List<Rectangle> GK60_US_RectangleList = new List<Rectangle>();

        //--------GK60-Lighting-----------
        public bool isGK60Connect = false;
        public bool isGK60Connect_Temp = false;

        /// <summary>
        /// Filled only by Get_Device_Lighting_Effect. Set_Device_Lighting_Effect does not update
        /// these, so they reflect the device only after a read.
        /// </summary>
        public byte CurrentStyle;
        public byte CurrentSpeed;
        public byte CurrentFadeOutSpeed;
        public byte CurrentDirection;
        public byte CurrentBrightness;

        //--------GK60-Customize----------
        public byte[] Customize_Page1 = new byte[65];
        /// <summary>
        /// Three page buffers that Get_Customize_Lighting_Effect fills with replies and
        /// Set_Customize_Lighting_Effect sends back. Bytes 1 to 3 of each are rewritten on every
        /// set, so per-key data belongs elsewhere in the array.
        /// </summary>
        public byte[] Customize_Page2 = new byte[65];
        public byte[] Customize_Page3 = new byte[65];
        public byte[,] GK60_US = new byte[118, 2];

        //--------DLL---------------------
        [DllImport(DLL_FileName, EntryPoint = "SnxISP_SetPassword", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetPassword(string strPassword);

        /// <summary>
        /// Like SetPassword above, each import binds by its exported name with the cdecl
        /// convention. A missing library surfaces as DllNotFoundException on the first call, not
        /// when the class loads.
        /// </summary>
        [DllImport(DLL_FileName, EntryPoint = "SnxISP_SetChipName", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetChipName(string strChipName);

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_GetChipSeries", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SnxISP_GetChipSeries(string strChipName);

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_SetVendorID", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetVendorID(int wVid);

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_SetProductID", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetProductID(int wPid);

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_SetCodeSecurity", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_SetCodeSecurity(int nCodeSecurity);

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_LoadHexFileData", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_LoadHexFileData(string strHexFileData);

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_GetDevNum", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SnxISP_GetDevNum(int wVid, int wPid);

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_StartISP", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_StartISP();

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_SetXtalEnable", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SnxISP_SetXtalEnable(bool Enable);

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_GetISPProcessPos", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SnxISP_GetISPProcessPos();

        [DllImport(DLL_FileName, EntryPoint = "SnxISP_IsWorkFinished", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SnxISP_IsWorkFinished();

        //--------HidMethod---------------
        public void Send_To_Device()
        {
            // The enable report goes out first, then Data is written and its reply read into Data
            // itself. The disable report follows, so callers inspect the reply in Data afterwards.
            Enable();
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Data, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, Data, 65);
            Disable();
        }

        /// <summary>
        /// Must succeed before any other exchange, since all of them use the handle stored here. It
        /// returns true exactly when a non-zero handle came back.
        /// </summary>
        public bool Init()
        {
            device = PelravelHid.HID_Basic.openMyDevice_Read(VID_GK60, PID_GK60, 2, 0, 1);

            if (device != IntPtr.Zero)
                return true;

            return false;
        }

        /// <summary>
        /// If the close call does not return 1, the handle is kept, so a later retry still has it.
        /// </summary>
        public bool CloseDevice()
        {
            if (PelravelHid.HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks for the device by vendor and product ID rather than by the stored handle, so it
        /// works before Init and says nothing about whether Init succeeded.
        /// </summary>
        public bool IsDeviceConnect()
        {
            if (PelravelHid.HID_Basic.IsDeviceConnect(VID_GK60, PID_GK60, 0, 0) == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Clears the whole buffer first, so only the bytes set below are non-zero. The reply is
        /// read into the same buffer and not examined.
        /// </summary>
        public void Enable()
        {
            Array.Clear(Enadle_Disable, 0, 65);

            //Enable
            Enadle_Disable[1] = 0x10;
            Enadle_Disable[3] = 0x02;
            Enadle_Disable[5] = 0xA5;
            Enadle_Disable[6] = 0x5A;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Enadle_Disable, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, Enadle_Disable, 65);
        }

        /// <summary>
        /// Same shape as Enable, but with byte 2 set and different values in bytes 5 and 6. Every
        /// exchange method ends with it.
        /// </summary>
        public void Disable()
        {
            Array.Clear(Enadle_Disable, 0, 65);

            //Disable
            Enadle_Disable[1] = 0x10;
            Enadle_Disable[2] = 0x01;
            Enadle_Disable[3] = 0x02;
            Enadle_Disable[5] = 0x3C;
            Enadle_Disable[6] = 0xC3;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Enadle_Disable, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, Enadle_Disable, 65);
        }

        public bool Get_Device_Information()
        {
            Array.Clear(Data, 0, 65);
            Data[1] = 0x90;
            Data[3] = 0x02;
            // Enable runs here and again at the start of Send_To_Device, so the device receives
            // the enable report twice before this request.
            Enable();

            Send_To_Device();

            // The reply has overwritten the request in Data. A failure marker here leaves
            // FWVersion and the layout flags untouched.
            if ((Data[5] == 0x46) && (Data[6] == 0x41)) return false;

            FWVersion = Data[7];

            bGK60_US = bGK60_UK = bGK60_JP = false;
            // Flags are cleared first, so a reply with an unknown layout byte leaves all three
            // false while the method still returns true.
            if (Data[8] == 0x10) { bGK60_US = true; }
            else if (Data[8] == 0x20) { bGK60_UK = true; }
            else if (Data[8] == 0x30) { bGK60_JP = true; }

            return true;
        }

        public bool Get_Device_Lighting_Effect()
        {
            Array.Clear(Data, 0, 65);
            Data[1] = 0x90;
            Data[2] = 0x01;
            Data[3] = 0x02;

            Send_To_Device();

            // Style is read from byte 5, so a stored style of 0x46 with a packed byte of 0x41 also
            // reads as failure.
            if ((Data[5] == 0x46) && (Data[6] == 0x41)) return false;

            CurrentStyle = Data[5];
            // Byte 6 packs two 4-bit values. For example, 0x53 gives speed 0x53 / 0x10 = 5 and
            // fade-out 0x53 % 0x10 = 3.
            CurrentSpeed = (byte)(Data[6] / 0x10);
            CurrentFadeOutSpeed = (byte)(Data[6] % 0x10);
            CurrentDirection = Data[7];
            CurrentBrightness = Data[8];

            return true;
        }

        public bool Set_Device_Lighting_Effect(byte Style, byte Speed, byte Fade_Out_Speed, byte Direction, byte Brightness)
        {
            Array.Clear(Data, 0, 65);
            Data[1] = 0x11;
            Data[3] = 0x04;
            Data[5] = Style;
            // Inverse of the unpacking in Get_Device_Lighting_Effect. Speed 5 and fade-out 3 give
            // 5 * 0x10 + 3 = 0x53. It round-trips only when both are 0 to 15: fade-out 17 with
            // speed 1 gives 0x21, read back as speed 2, fade-out 1. A speed of 16 wraps to 0 in
            // the byte cast.
            Data[6] = (byte)(Speed * 0x10 + Fade_Out_Speed);
            Data[7] = Direction;
            Data[8] = Brightness;
            Send_To_Device();

            if ((Data[5] == 0x46) && (Data[6] == 0x41)) return false;

            return true;
        }

        /// <summary>
        /// Sends one request with only bytes 1 and 2 set and reports failure by the same reply
        /// marker.
        /// </summary>
        public bool Set_Default_Lighting_Effect()
        {
            Array.Clear(Data, 0, 65);
            Data[1] = 0x11;
            Data[2] = 0x02;
            Send_To_Device();

            if ((Data[5] == 0x46) && (Data[6] == 0x41)) return false;

            return true;
        }

        /// <summary>
        /// Sends all three pages and then a closing request with byte 2 at 0x87, all inside one
        /// enable and disable pair.
        /// </summary>
        public bool Set_Customize_Lighting_Effect()
        {
            // Byte 2 selects the page, 0, 1 or 2. Byte 3 is 0x3C for the first two pages and 0x18
            // for the last.
            Customize_Page1[1] = 0x12;
            Customize_Page1[2] = 0x00;
            Customize_Page1[3] = 0x3C;

            Customize_Page2[1] = 0x12;
            Customize_Page2[2] = 0x01;
            Customize_Page2[3] = 0x3C;

            Customize_Page3[1] = 0x12;
            Customize_Page3[2] = 0x02;
            Customize_Page3[3] = 0x18;

            Array.Clear(Data, 0, 65);
            Enable();

            // Replies to the page writes land in Data and are overwritten by the next read, so a
            // failure on pages 1 or 2 goes unreported.
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Customize_Page1, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, Data, 65);

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Customize_Page2, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, Data, 65);

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Customize_Page3, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, Data, 65);

            // Cleared so that the closing request carries only bytes 1 and 2.
            Array.Clear(Data, 0, 65);
            Data[1] = 0x12;
            Data[2] = 0x87;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Data, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, Data, 65); Disable();

            // Only the reply to the closing request is checked, and Disable has already run, so
            // the device is disabled on failure too.
            if ((Data[5] == 0x46) && (Data[6] == 0x41)) return false;

            return true;
        }

        /// <summary>
        /// Mirrors Set_Customize_Lighting_Effect, using 0x92 in byte 1 and the same page selectors
        /// and byte 3 values. Replies replace the contents of the three page arrays.
        /// </summary>
        public bool Get_Customize_Lighting_Effect()
        {
            Enable();

            Array.Clear(Data, 0, 65);
            Data[1] = 0x92;
            Data[2] = 0x00;
            Data[3] = 0x3C;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Data, 65);
            // Each reply is read straight into its page array. Whatever the caller had staged
            // there is lost, including on failure.
            PelravelHid.HID_Basic.ReadDeviceInput(device, Customize_Page1, 65);

            Array.Clear(Data, 0, 65);
            Data[1] = 0x92;
            Data[2] = 0x01;
            Data[3] = 0x3C;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Data, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, Customize_Page2, 65);

            Array.Clear(Data, 0, 65);
            Data[1] = 0x92;
            Data[2] = 0x02;
            Data[3] = 0x18;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Data, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, Customize_Page3, 65);

            Disable();

            // Any page carrying the failure marker fails the whole read, but the other pages keep
            // what the device returned.
            if (((Customize_Page1[5] == 0x46) && (Customize_Page1[6] == 0x41)) ||
                ((Customize_Page2[5] == 0x46) && (Customize_Page2[6] == 0x41)) ||
                ((Customize_Page3[5] == 0x46) && (Customize_Page3[6] == 0x41))) return false;

            return true;
        }
    }
}
