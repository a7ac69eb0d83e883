/*
 * Talks to a family of keyboards over HID by exchanging 65-byte reports. Each command clears the
 * shared SetFeatureData buffer, puts a command byte at index 1 and a sub-command, count or slot
 * after it, writes it with HID_Basic.WriteDeviceOutput, and reads the answer into GetFeatureData.
 * DataCenter._MainWindow.KeyboardType picks the VID/PID pair used to find, open and check the
 * device. Init must succeed before the commands that use the handle in device, since it opens that
 * handle, reads the layout language, turns on remote control and wires the macro block lists.
 * Macros move in 40-byte blocks between MacroData and the device, with MacroNumber naming the slot
 * and MacroLength the entry count, and most reads retry until the reply echoes the request's
 * command bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static UC_Gaming_Gear.MainWindow;
using System.Threading;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    // 鍵盤類別：GK50_LP、GK41/42、GK71
    public class Class_Keyboard_GK50LP_All
    {
        #region 參數宣告：一般
        /// <summary>
        /// Handle to the opened HID device; IntPtr.Zero means none is open. Init and OpenDevice set
        /// it from HID_Basic.openMyDevice_Read, and every command method, GetLanguage and
        /// CloseDevice pass it to HID_Basic, so those calls depend on one of the two having run
        /// first on this instance.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Error is the first member, so its value is 0 and any field of this type that has never
        /// been assigned reads as Error; ComboBox keeps that value until other code sets it.
        /// </summary>
        public enum EnumComboBox
        {
            Error,
            Profile,
            Macro,
        }
        /// <summary>
        /// Layout language of the keyboard. The Language field starts as Error, the zero value, and
        /// only GetLanguage or GetLanguage_Command replace it; inside each of their switches, any
        /// code they don't recognise ends on US.
        /// </summary>
        public enum EnumLanguage
        {
            Error,
            US,
            EU,
            JP,
            KR,
        }
        /// <summary>
        /// Active profile number. GetProfile fills it from reply byte 5, SetProfile does not touch
        /// it, and Reset steps it through 0, 1 and 2, wrapping any value above 2 back to 0.
        /// </summary>
        public byte Profile;
        public bool bRename;

        public EnumComboBox ComboBox;
        public EnumLanguage Language;

        #region VID,PID
        /// <summary>
        /// Each model has a VID and PID field. The switch statements in IsDeviceConnect, Init and
        /// OpenDevice and the match test in CloseDevice read these by name, so changing a value
        /// here changes which device all four of them look for, and a new model needs its pair used
        /// in all four places.
        /// </summary>
        public UInt16 VID_GK50LP = 0x0DB0;
        public UInt16 PID_GK50LP = 0x0B5A;

        public UInt16 VID_GK50LP_1 = 0x0DB0;
        public UInt16 PID_GK50LP_1 = 0xFB5A;

        public UInt16 VID_GK50Elite = 0x0DB0;
        public UInt16 PID_GK50Elite = 0x0B5B;

        public UInt16 VID_GK50Elite_1 = 0x0DB0;
        public UInt16 PID_GK50Elite_1 = 0xFB5B;

        public UInt16 VID_GK50LPTKL = 0x0DB0;
        public UInt16 PID_GK50LPTKL = 0x0B5C;

        public UInt16 VID_GK50LPTKL_1 = 0x0DB0;
        public UInt16 PID_GK50LPTKL_1 = 0xFB5C;

        public UInt16 VID_GK71Sonic = 0x0DB0;
        public UInt16 PID_GK71Sonic = 0x0B7A;

        public UInt16 VID_GK71Sonic_1 = 0x0DB0;
        public UInt16 PID_GK71Sonic_1 = 0xFB7A;

        public UInt16 VID_GK41 = 0x0DB0;
        public UInt16 PID_GK41 = 0x0B41;

        public UInt16 VID_GK41_1 = 0x0DB0;
        public UInt16 PID_GK41_1 = 0xFB41;

        public UInt16 VID_GK41_STALKER2 = 0x0DB0;
        public UInt16 PID_GK41_STALKER2 = 0x3C16;

        public UInt16 VID_GK41_1_STALKER2 = 0x0DB0;
        public UInt16 PID_GK41_1_STALKER2 = 0xFBE0;

        public UInt16 VID_GK41Lite = 0x0DB0;
        public UInt16 PID_GK41Lite = 0x0B4A;

        public UInt16 VID_GK41Lite_1 = 0x0DB0;
        public UInt16 PID_GK41Lite_1 = 0xFB4A;

        public UInt16 VID_GK50EliteTKL = 0x0DB0;
        public UInt16 PID_GK50EliteTKL = 0x0B5D;

        public UInt16 VID_GK50EliteTKL_1 = 0x0DB0;
        public UInt16 PID_GK50EliteTKL_1 = 0xFB5D;

        public UInt16 VID_STRIKE600 = 0x0DB0;
        public UInt16 PID_STRIKE600 = 0xCBB6;

        #endregion
        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();
        /// <summary>
        /// Set by ReadFWVersion to a string of the form X.YY.ZZ built from reply bytes; it stays
        /// empty until that method runs.
        /// </summary>
        public string Version = "";

        /// <summary>
        /// Request buffer shared by every command. Byte 0 is never written, so after each
        /// Array.Clear it stays zero; index 1 holds the command, index 2 a sub-command, index 3 a
        /// count or slot number, and payload starts at index 5. All methods reuse this one array
        /// and GetFeatureData, so two commands must not run at the same time or they overwrite each
        /// other's request and reply.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Reply buffer, 65 bytes like the request. Most readers check that bytes 1 and 2 echo the
        /// request's command and sub-command before trusting the payload that starts at index 5.
        /// </summary>
        private byte[] GetFeatureData = new byte[65];

        public string GK50MacroData = "";

        /// <summary>
        /// Equals 20 blocks times 10 entries per block: with MacroLength at 200, SetMacro's last
        /// data packet uses block 19, the final entry of MacroData.
        /// </summary>
        public byte MaxMacroNumber = 200;

        /// <summary>
        /// Twenty 40-byte macro blocks in slot order, filled by MacroDataToList with references to
        /// MacroData_1 through MacroData_20, so writing MacroData[3] changes MacroData_4 itself.
        /// SetMacro sends block 0 first and then block 1 onward; GetMacro clears and refills all
        /// 20. The list is empty until MacroDataToList runs, and indexing it before then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();

        /// <summary>
        /// Five more block lists shaped like MacroData; MacroDataToList fills list K from the
        /// twenty MacroData_N_tempK arrays, in the same number order.
        /// </summary>
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();

        #region Macro

        /// <summary>
        /// 巨集的資料List
        /// </summary>
        public byte[] MacroData_1 = new byte[40];
        /// <summary>
        /// Every block is 40 bytes because SetMacro and GetMacro copy packet bytes 5 through 44
        /// into or out of it; a block of another size would make those loops overrun it or leave
        /// bytes unused.
        /// </summary>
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
        /// Backup sets of blocks, twenty per set and 40 bytes each like the main blocks;
        /// MacroDataToList places the set with suffix tempK into MacroData_tempK.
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
        /// Macro slot index sent as byte 3 by SetMacro, GetMacro, GetButtonData and DeleteMacro.
        /// Convert.ToByte throws OverflowException for values outside 0 to 255, so such a slot
        /// number fails before anything is sent. Reset_Command sets it back to 0.
        /// </summary>
        public int MacroNumber;
        public int MacroNumber_Temp;
        /// <summary>
        /// Number of macro entries. GetMacro sets it from reply byte 5 of the 0x53 0xFF query, and
        /// SetMacro reads it to split the macro into packets of up to 10 entries. Being a byte, it
        /// cannot exceed 255.
        /// </summary>
        public byte MacroLength;
        /// <summary>
        /// Set only on the first GetButtonData call, guarded by bFirst, so later reads leave it at
        /// the first value read.
        /// </summary>
        public byte MacroKeyIndex; // 巨集觸發按鍵碼存放
        /// <summary>
        /// GetButtonData sets it from the device and SetMacro sends it as the trigger key, so the
        /// key written back is the one last read unless the caller changes it in between.
        /// </summary>
        public byte MacroKeyIndexPre; // 巨集觸發按鍵碼存放暫存
        public byte MacroKeyIndexPreTest; // 巨集觸發按鍵碼存放暫存
        /// <summary>
        /// GetButtonData overwrites this on every call, unlike MacroKeyIndex.
        /// </summary>
        public byte MacroKeyIndexReal; // 真實巨集觸發按鍵碼存放暫存(與顯示區分開來)

        public byte[] MacroContent_0to7 = new byte[1160]; //所有按鍵的巨集內容
        public byte[] MacroContent_8to15 = new byte[1160]; //所有按鍵的巨集內容
        public byte[] KeyMatrix = new byte[0x408];

        /// <summary>
        /// GetButtonDataAll clears it and then sets entry i to the trigger key of slot i, for slots
        /// 0 through 29.
        /// </summary>
        public byte[] MacroKeyIndexReal_Array = new byte[30]; // 所有巨集按鍵

        public byte[] SaveMacroContent = new byte[1160];
        public byte[] SaveKeyMatrix = new byte[0x408];

        #endregion


        public List<Path> GK50_RadioButtonList_US = new List<Path>();
        public List<Path> GK50_RadioButtonList_EU = new List<Path>();
        public List<Path> GK50_RadioButtonList_JP = new List<Path>();
        public bool bSettingKey;
        public bool bImport;
        // Device Usage
        public enum GK50_KeyIndex
        {
            /// <summary>
            /// Key codes by key name. Several names share a value: 0x32 is CLK_Backslash_LP_TKL,
            /// CLK_EU1 and CLK_JP2_Elite, and 0x31 is CLK_Backslash and CLK_JP2. Converting such a
            /// value back with ToString or Enum.GetName may return any of the names that share it,
            /// so code that needs a specific key should compare numeric values, not names.
            /// </summary>
            CLK_Escape = 0x29, //Escape
            CLK_F1 = 0x3A, // F1
            CLK_F2 = 0x3B, //F2
            CLK_F3 = 0x3C, // F3
            CLK_F4 = 0x3D, // F4
            CLK_F5 = 0x3E, // F5
            CLK_F6 = 0x3F, // F6
            CLK_F7 = 0x40, //F7
            CLK_F8 = 0x41, // F8
            CLK_F9 = 0x42, // F9
            CLK_F10 = 0x43, // F10
            CLK_F11 = 0x44, // F11
            CLK_F12 = 0x45, //F12

            CLK_GraveAccentAndTilde = 0x35, // `
            /// <summary>
            /// Digits run 1 to 9 from 0x1E to 0x26, and 0 comes after 9 at 0x27 rather than before
            /// 1.
            /// </summary>
            CLK_1 = 0x1E, //1 
            CLK_2 = 0x1F, //2 
            CLK_3 = 0x20, //3
            CLK_4 = 0x21, //4 
            CLK_5 = 0x22, // 5
            CLK_6 = 0x23, //6 
            CLK_7 = 0x24, //7
            CLK_8 = 0x25, //8
            CLK_9 = 0x26, // 9
            CLK_0 = 0x27, //0
            CLK_MinusAndUnderscore = 0x2D, //- _
            CLK_EqualsAndPlus = 0x2E, // = +
            CLK_Backspace = 0x2A, // BACKSPACE

            CLK_Tab = 0x2B, // TAB
            CLK_CapsLock = 0x39, // CAPS LOCK
            /// <summary>
            /// Modifier keys sit in the range 0xE0 to 0xE7, above every letter, digit, function and
            /// numpad code in this enum.
            /// </summary>
            CLK_LeftShift = 0xE1, // LEFT SHIFT
            CLK_LeftCtrl = 0xE0, // LEFT CTRL

            CLK_LeftGui = 0xE3, // LEFT GUI (LEFT WINDOWS KEY)
            CLK_LeftAlt = 0xE2, // LEFT ALT
            CLK_Enter = 0x28, // ENTER
            CLK_RightShift = 0xE5, // RIGHT SHIFT

            CLK_RightCtrl = 0xE4, // RIGHT CTRL
            CLK_RightAlt = 0xE6, // RIGHT ALT (ALT GR)
            CLK_Space = 0x2C, // SPACEBAR

            CLK_PrintScreen = 0x46, // PRINT SCREEN
            CLK_ScrollLock = 0x47, // SCROLL LOCK
            CLK_PauseBreak = 0x48, // PAUSE
            CLK_Insert = 0x49, // INSERT
            CLK_Home = 0x4A, // HOME
            CLK_PageUp = 0x4B, // PAGE UP
            CLK_Delete = 0x4C, // DELETE
            CLK_End = 0x4D, // END
            CLK_PageDown = 0x4E, // PAGE DOWN

            /// <summary>
            /// Arrow codes run Right 0x4F, Left 0x50, Down 0x51, Up 0x52, so their order here is
            /// not their numeric order.
            /// </summary>
            CLK_UpArrow = 0x52, // UP ARROW
            CLK_DownArrow = 0x51, // DOWN ARROW
            CLK_LeftArrow = 0x50, // LEFT ARROW
            CLK_RightArrow = 0x4F, // RIGHT ARROW

            /// <summary>
            /// Letters run in alphabet order from 0x04 for A to 0x1D for Z, so a letter's code is
            /// 0x04 plus its place counted from zero; M, the 13th letter, gives 0x04 + 12 = 0x10.
            /// </summary>
            CLK_A = 0x04, // A
            CLK_B = 0x05, // B
            CLK_C = 0x06, // C
            CLK_D = 0x07, // D
            CLK_E = 0x08, // E
            CLK_F = 0x09, // F
            CLK_G = 0x0A, // G
            CLK_H = 0x0B, // H
            CLK_I = 0x0C, // I
            CLK_J = 0x0D, // J
            CLK_K = 0x0E, // K
            CLK_L = 0x0F, // L
            CLK_M = 0x10, // M
            CLK_N = 0x11, // N
            CLK_O = 0x12, // O
            CLK_P = 0x13, // P
            CLK_Q = 0x14, // Q
            CLK_R = 0x15, // R
            CLK_S = 0x16, // S
            CLK_T = 0x17, // T
            CLK_U = 0x18, // U
            CLK_V = 0x19, // V
            CLK_W = 0x1A, // W
            CLK_X = 0x1B, // X
            CLK_Y = 0x1C, // Y
            CLK_Z = 0x1D, // Z

            CLK_BracketLeft = 0x2F, // [
            CLK_BracketRight = 0x30, // ]
            CLK_SemicolonAndColon = 0x33, // ; AND :
            CLK_ApostropheAndDoubleQuote = 0x34, // ' AND "
            CLK_CommaAndLessThan = 0x36, // , AND <
            CLK_PeriodAndBiggerThan = 0x37, // . AND >
            CLK_SlashAndQuestionMark = 0x38, // / AND ?
            CLK_Backslash = 0x31, // ANSI ONLY
            CLK_Backslash_LP_TKL = 0x32, //ISO | AND ANSI HASHTAG, ~ @ ' #

            CLK_NumLock = 0x53, // NUM LOCK
            /// <summary>
            /// Numpad digits follow the same pattern as the main row: 1 to 9 are 0x59 to 0x61 and 0
            /// follows at 0x62.
            /// </summary>
            CLK_Keypad0 = 0x62, // NUMPAD 0
            CLK_Keypad1 = 0x59, // NUMPAD 1
            CLK_Keypad2 = 0x5A, // NUMPAD 2
            CLK_Keypad3 = 0x5B, // NUMPAD 3
            CLK_Keypad4 = 0x5C, // NUMPAD 4
            CLK_Keypad5 = 0x5D, // NUMPAD 5
            CLK_Keypad6 = 0x5E, // NUMPAD 6
            CLK_Keypad7 = 0x5F, // NUMPAD 7
            CLK_Keypad8 = 0x60, // NUMPAD 8
            CLK_Keypad9 = 0x61, // NUMPAD 9
            CLK_KeypadEnter = 0x58, // NUMPAD ENTER
            CLK_KeypadPlus = 0x57, // NUMPAD PLUS
            CLK_KeypadMinus = 0x56, // NUMPAD MINUS
            CLK_KeypadAsterisk = 0x55, // NUMPAD ASTERISK
            CLK_KeypadSlash = 0x54, // NUMPAD SLASH
            CLK_KeypadComma = 0x63, // NUMPAD COMMA

            /// <summary>
            /// Right GUI is 0xE7, the last of the modifier codes. GK50_JP_Elite has no row for it,
            /// while GK50_JP_Sonic puts it where the other JP tables have Right Alt.
            /// </summary>
            CLK_RightGui = 0xE7,

            CLK_EU1 = 0x32, // EU1
            CLK_EU2 = 0x64, // EU2
            /// <summary>
            /// The EU and JP names are the extra keys that the EU and JP tables add to the US rows;
            /// for example CLK_JP1 = 0x89 is the row labelled JPN ¥ in each JP table.
            /// </summary>
            CLK_JP1 = 0x89, // JP1
            CLK_JP2 = 0x31, // JP2
            /// <summary>
            /// CLK_JP2_Elite uses 0x32 where CLK_JP2 uses 0x31, matching the row after the
            /// apostrophe in GK50_JP_Elite and GK50_JP_Sonic versus GK50_JP.
            /// </summary>
            CLK_JP2_Elite = 0x32, // JP2
            CLK_JP3 = 0x87, // JP3
            CLK_JP4 = 0x8B, // JP4
            CLK_JP5 = 0x8A, // JP5
            CLK_JP6 = 0x88, // JP6
        }

        /// <summary>
        /// US layout table with one row per key in reading order, main keys first and the numpad
        /// after. Each row has six bytes, the key code sits in column 1 and every other column is
        /// zero; each code matches the GK50_KeyIndex value for the key in the row comment, for
        /// example the Esc row holds 0x29 like CLK_Escape. Rows are addressed by position, so
        /// inserting or reordering a row shifts every key after it.
        /// </summary>
        public byte[,] GK50_US =
        {
            // 主鍵盤區域
            { 0, 0x29, 0, 0, 0, 0 },                //Esc
            { 0, 0x3A, 0, 0, 0, 0 },                //F1
            { 0, 0x3B, 0, 0, 0, 0 },                //F2
            { 0, 0x3C, 0, 0, 0, 0 },                //F3
            { 0, 0x3D, 0, 0, 0, 0 },                //F4
            { 0, 0x3E, 0, 0, 0, 0 },                //F5
            { 0, 0x3F, 0, 0, 0, 0 },                //F6
            { 0, 0x40, 0, 0, 0, 0 },                //F7
            { 0, 0x41, 0, 0, 0, 0 },                //F8
            { 0, 0x42, 0, 0, 0, 0 },                //F9
            { 0, 0x43, 0, 0, 0, 0 },                //F10
            { 0, 0x44, 0, 0, 0, 0 },                //F11
            { 0, 0x45, 0, 0, 0, 0 },                //F12
            { 0, 0x46, 0, 0, 0, 0 },                //Print Screen
            { 0, 0x47, 0, 0, 0, 0 },                //Scroll lock
            { 0, 0x48, 0, 0, 0, 0 },                //Pause Break
            { 0, 0x35, 0, 0, 0, 0 },                //~
            { 0, 0x1E, 0, 0, 0, 0 },                //1
            { 0, 0x1F, 0, 0, 0, 0 },                //2
            { 0, 0x20, 0, 0, 0, 0 },                //3
            { 0, 0x21, 0, 0, 0, 0 },                //4
            { 0, 0x22, 0, 0, 0, 0 },                //5
            { 0, 0x23, 0, 0, 0, 0 },                //6
            { 0, 0x24, 0, 0, 0, 0 },                //7
            { 0, 0x25, 0, 0, 0, 0 },                //8
            { 0, 0x26, 0, 0, 0, 0 },                //9
            { 0, 0x27, 0, 0, 0, 0 },                //0
            { 0, 0x2D, 0, 0, 0, 0 },                //-
            { 0, 0x2E, 0, 0, 0, 0 },                //=
            { 0, 0x2A, 0, 0, 0, 0 },                //Back space
            { 0, 0x49, 0, 0, 0, 0 },                //Insert
            { 0, 0x4A, 0, 0, 0, 0 },                //Home
            { 0, 0x4B, 0, 0, 0, 0 },                //Page up
            { 0, 0x2B, 0, 0, 0, 0 },                //Tab
            { 0, 0x14, 0, 0, 0, 0 },                //Q
            { 0, 0x1A, 0, 0, 0, 0 },                //W
            { 0, 0x08, 0, 0, 0, 0 },                //E
            { 0, 0x15, 0, 0, 0, 0 },                //R
            { 0, 0x17, 0, 0, 0, 0 },                //T
            { 0, 0x1C, 0, 0, 0, 0 },                //Y
            { 0, 0x18, 0, 0, 0, 0 },                //U
            { 0, 0x0C, 0, 0, 0, 0 },                //I
            { 0, 0x12, 0, 0, 0, 0 },                //O
            { 0, 0x13, 0, 0, 0, 0 },                //P
            { 0, 0x2F, 0, 0, 0, 0 },                //[
            { 0, 0x30, 0, 0, 0, 0 },                //]
            { 0, 0x31, 0, 0, 0, 0 },                //ANSI Only Backslash (反斜線)
            { 0, 0x4C, 0, 0, 0, 0 },                //Delete
            { 0, 0x4D, 0, 0, 0, 0 },                //End
            { 0, 0x4E, 0, 0, 0, 0 },                //Pag down 
            { 0, 0x39, 0, 0, 0, 0 },                //Caps lock
            { 0, 0x04, 0, 0, 0, 0 },                //A
            { 0, 0x16, 0, 0, 0, 0 },                //S
            { 0, 0x07, 0, 0, 0, 0 },                //D
            { 0, 0x09, 0, 0, 0, 0 },                //F
            { 0, 0x0A, 0, 0, 0, 0 },                //G
            { 0, 0x0B, 0, 0, 0, 0 },                //H
            { 0, 0x0D, 0, 0, 0, 0 },                //J
            { 0, 0x0E, 0, 0, 0, 0 },                //K
            { 0, 0x0F, 0, 0, 0, 0 },                //L
            { 0, 0x33, 0, 0, 0, 0 },                //;
            { 0, 0x34, 0, 0, 0, 0 },                //'
            { 0, 0xE1, 0, 0, 0, 0 },                //Left shift
            { 0, 0x1D, 0, 0, 0, 0 },                //Z
            { 0, 0x1B, 0, 0, 0, 0 },                //X
            { 0, 0x06, 0, 0, 0, 0 },                //C
            { 0, 0x19, 0, 0, 0, 0 },                //V
            { 0, 0x05, 0, 0, 0, 0 },                //B
            { 0, 0x11, 0, 0, 0, 0 },                //N
            { 0, 0x10, 0, 0, 0, 0 },                //M
            { 0, 0x36, 0, 0, 0, 0 },                //<
            { 0, 0x37, 0, 0, 0, 0 },                //>
            { 0, 0x38, 0, 0, 0, 0 },                //?
            { 0, 0xE5, 0, 0, 0, 0 },                //Right shift
            { 0, 0x52, 0, 0, 0, 0 },                //Arrow Up
            { 0, 0xE0, 0, 0, 0, 0 },                //Left ctrl
            { 0, 0xE3, 0, 0, 0, 0 },                //Left GUI (Windows Key)
            { 0, 0xE2, 0, 0, 0, 0 },                //Left Alt
            { 0, 0x2C, 0, 0, 0, 0 },                //Space
            { 0, 0xE6, 0, 0, 0, 0 },                //Right Alt (Alt Gr)
            { 0, 0xE4, 0, 0, 0, 0 },                //Right ctrl
            { 0, 0x50, 0, 0, 0, 0 },                //Arrow Left
            { 0, 0x51, 0, 0, 0, 0 },                //Arrow Down
            { 0, 0x4F, 0, 0, 0, 0 },                //Arrow Right
            { 0, 0x28, 0, 0, 0, 0 },                //Enter
            { 0, 0xE7, 0, 0, 0, 0 },                //Right GUI

            //小鍵盤區域
            { 0, 0x53, 0, 0, 0, 0 },                //Num Lock
            { 0, 0x54, 0, 0, 0, 0 },                //Numpad /
            { 0, 0x55, 0, 0, 0, 0 },                //Numpad *
            { 0, 0x56, 0, 0, 0, 0 },                //Numpad -
            { 0, 0x5F, 0, 0, 0, 0 },                //Numpad 7
            { 0, 0x60, 0, 0, 0, 0 },                //Numpad 8
            { 0, 0x61, 0, 0, 0, 0 },                //Numpad 9
            { 0, 0x57, 0, 0, 0, 0 },                //Numpad +
            { 0, 0x5C, 0, 0, 0, 0 },                //Numpad 4
            { 0, 0x5D, 0, 0, 0, 0 },                //Numpad 5
            { 0, 0x5E, 0, 0, 0, 0 },                //Numpad 6
            { 0, 0x59, 0, 0, 0, 0 },                //Numpad 1
            { 0, 0x5A, 0, 0, 0, 0 },                //Numpad 2
            { 0, 0x5B, 0, 0, 0, 0 },                //Numpad 3
            { 0, 0x58, 0, 0, 0, 0 },                //Numpad Enter
            { 0, 0x62, 0, 0, 0, 0 },                //Numpad 0
            { 0, 0x63, 0, 0, 0, 0 }                 //Numpad .
        };
        /// <summary>
        /// EU layout. Compared with GK50_US it drops the 0x31 row after ], adds 0x32 after the
        /// apostrophe and 0x64 after Left shift, and ends the numpad with 0, ., -, + and Enter, so
        /// Numpad -, + and Enter sit at different positions than in the US table.
        /// </summary>
        public byte[,] GK50_EU =
        {
            // 主鍵盤區域
            { 0, 0x29, 0, 0, 0, 0 },                //Esc
            { 0, 0x3A, 0, 0, 0, 0 },                //F1
            { 0, 0x3B, 0, 0, 0, 0 },                //F2
            { 0, 0x3C, 0, 0, 0, 0 },                //F3
            { 0, 0x3D, 0, 0, 0, 0 },                //F4
            { 0, 0x3E, 0, 0, 0, 0 },                //F5
            { 0, 0x3F, 0, 0, 0, 0 },                //F6
            { 0, 0x40, 0, 0, 0, 0 },                //F7
            { 0, 0x41, 0, 0, 0, 0 },                //F8
            { 0, 0x42, 0, 0, 0, 0 },                //F9
            { 0, 0x43, 0, 0, 0, 0 },                //F10
            { 0, 0x44, 0, 0, 0, 0 },                //F11
            { 0, 0x45, 0, 0, 0, 0 },                //F12
            { 0, 0x46, 0, 0, 0, 0 },                //Print Screen
            { 0, 0x47, 0, 0, 0, 0 },                //Scroll lock
            { 0, 0x48, 0, 0, 0, 0 },                //Pause Break
            { 0, 0x35, 0, 0, 0, 0 },                //~
            { 0, 0x1E, 0, 0, 0, 0 },                //1
            { 0, 0x1F, 0, 0, 0, 0 },                //2
            { 0, 0x20, 0, 0, 0, 0 },                //3
            { 0, 0x21, 0, 0, 0, 0 },                //4
            { 0, 0x22, 0, 0, 0, 0 },                //5
            { 0, 0x23, 0, 0, 0, 0 },                //6
            { 0, 0x24, 0, 0, 0, 0 },                //7
            { 0, 0x25, 0, 0, 0, 0 },                //8
            { 0, 0x26, 0, 0, 0, 0 },                //9
            { 0, 0x27, 0, 0, 0, 0 },                //0
            { 0, 0x2D, 0, 0, 0, 0 },                //-
            { 0, 0x2E, 0, 0, 0, 0 },                //=
            { 0, 0x2A, 0, 0, 0, 0 },                //Back space
            { 0, 0x49, 0, 0, 0, 0 },                //Insert
            { 0, 0x4A, 0, 0, 0, 0 },                //Home
            { 0, 0x4B, 0, 0, 0, 0 },                //Page up
            { 0, 0x2B, 0, 0, 0, 0 },                //Tab
            { 0, 0x14, 0, 0, 0, 0 },                //Q
            { 0, 0x1A, 0, 0, 0, 0 },                //W
            { 0, 0x08, 0, 0, 0, 0 },                //E
            { 0, 0x15, 0, 0, 0, 0 },                //R
            { 0, 0x17, 0, 0, 0, 0 },                //T
            { 0, 0x1C, 0, 0, 0, 0 },                //Y
            { 0, 0x18, 0, 0, 0, 0 },                //U
            { 0, 0x0C, 0, 0, 0, 0 },                //I
            { 0, 0x12, 0, 0, 0, 0 },                //O
            { 0, 0x13, 0, 0, 0, 0 },                //P
            { 0, 0x2F, 0, 0, 0, 0 },                //[
            { 0, 0x30, 0, 0, 0, 0 },                //]
            { 0, 0x4C, 0, 0, 0, 0 },                //Delete
            { 0, 0x4D, 0, 0, 0, 0 },                //End
            { 0, 0x4E, 0, 0, 0, 0 },                //Pag down 
            { 0, 0x39, 0, 0, 0, 0 },                //Caps lock
            { 0, 0x04, 0, 0, 0, 0 },                //A
            { 0, 0x16, 0, 0, 0, 0 },                //S
            { 0, 0x07, 0, 0, 0, 0 },                //D
            { 0, 0x09, 0, 0, 0, 0 },                //F
            { 0, 0x0A, 0, 0, 0, 0 },                //G
            { 0, 0x0B, 0, 0, 0, 0 },                //H
            { 0, 0x0D, 0, 0, 0, 0 },                //J
            { 0, 0x0E, 0, 0, 0, 0 },                //K
            { 0, 0x0F, 0, 0, 0, 0 },                //L
            { 0, 0x33, 0, 0, 0, 0 },                //;
            { 0, 0x34, 0, 0, 0, 0 },                //'
            { 0, 0x32, 0, 0, 0, 0 },                //EU#
            { 0, 0xE1, 0, 0, 0, 0 },                //Left shift
            { 0, 0x64, 0, 0, 0, 0 },                //EU2 \
            { 0, 0x1D, 0, 0, 0, 0 },                //Z
            { 0, 0x1B, 0, 0, 0, 0 },                //X
            { 0, 0x06, 0, 0, 0, 0 },                //C
            { 0, 0x19, 0, 0, 0, 0 },                //V
            { 0, 0x05, 0, 0, 0, 0 },                //B
            { 0, 0x11, 0, 0, 0, 0 },                //N
            { 0, 0x10, 0, 0, 0, 0 },                //M
            { 0, 0x36, 0, 0, 0, 0 },                //<
            { 0, 0x37, 0, 0, 0, 0 },                //>
            { 0, 0x38, 0, 0, 0, 0 },                //?
            { 0, 0xE5, 0, 0, 0, 0 },                //Right shift
            { 0, 0x52, 0, 0, 0, 0 },                //Arrow Up
            { 0, 0xE0, 0, 0, 0, 0 },                //Left ctrl
            { 0, 0xE3, 0, 0, 0, 0 },                //Left GUI (Windows Key)
            { 0, 0xE2, 0, 0, 0, 0 },                //Left Alt
            { 0, 0x2C, 0, 0, 0, 0 },                //Space
            { 0, 0xE6, 0, 0, 0, 0 },                //Right Alt (Alt Gr)
            { 0, 0xE4, 0, 0, 0, 0 },                //Right ctrl
            { 0, 0x50, 0, 0, 0, 0 },                //Arrow Left
            { 0, 0x51, 0, 0, 0, 0 },                //Arrow Down
            { 0, 0x4F, 0, 0, 0, 0 },                //Arrow Right
            { 0, 0x28, 0, 0, 0, 0 },                //Enter
            { 0, 0xE7, 0, 0, 0, 0 },                //Right GUI

            //小鍵盤區域
            { 0, 0x53, 0, 0, 0, 0 },                //Num Lock
            { 0, 0x54, 0, 0, 0, 0 },                //Numpad /
            { 0, 0x55, 0, 0, 0, 0 },                //Numpad *
            { 0, 0x5F, 0, 0, 0, 0 },                //Numpad 7
            { 0, 0x60, 0, 0, 0, 0 },                //Numpad 8
            { 0, 0x61, 0, 0, 0, 0 },                //Numpad 9
            { 0, 0x5C, 0, 0, 0, 0 },                //Numpad 4
            { 0, 0x5D, 0, 0, 0, 0 },                //Numpad 5
            { 0, 0x5E, 0, 0, 0, 0 },                //Numpad 6
            { 0, 0x59, 0, 0, 0, 0 },                //Numpad 1
            { 0, 0x5A, 0, 0, 0, 0 },                //Numpad 2
            { 0, 0x5B, 0, 0, 0, 0 },                //Numpad 3
            { 0, 0x62, 0, 0, 0, 0 },                //Numpad 0
            { 0, 0x63, 0, 0, 0, 0 },                //Numpad .
            { 0, 0x56, 0, 0, 0, 0 },                //Numpad -
            { 0, 0x57, 0, 0, 0, 0 },                //Numpad +
            { 0, 0x58, 0, 0, 0, 0 }                 //Numpad Enter
        };
        /// <summary>
        /// JP layout. Starting from the US rows it drops the 0x31 row after ], then adds 0x89
        /// between = and Backspace, 0x31 after the apostrophe, 0x87 after ?, 0x8B between Left Alt
        /// and Space, and 0x8A and 0x88 after Space. Its numpad rows keep the US order.
        /// </summary>
        public byte[,] GK50_JP =
        {
            // 主鍵盤區域
            { 0, 0x29, 0, 0, 0, 0 },                //Esc
            { 0, 0x3A, 0, 0, 0, 0 },                //F1
            { 0, 0x3B, 0, 0, 0, 0 },                //F2
            { 0, 0x3C, 0, 0, 0, 0 },                //F3
            { 0, 0x3D, 0, 0, 0, 0 },                //F4
            { 0, 0x3E, 0, 0, 0, 0 },                //F5
            { 0, 0x3F, 0, 0, 0, 0 },                //F6
            { 0, 0x40, 0, 0, 0, 0 },                //F7
            { 0, 0x41, 0, 0, 0, 0 },                //F8
            { 0, 0x42, 0, 0, 0, 0 },                //F9
            { 0, 0x43, 0, 0, 0, 0 },                //F10
            { 0, 0x44, 0, 0, 0, 0 },                //F11
            { 0, 0x45, 0, 0, 0, 0 },                //F12
            { 0, 0x46, 0, 0, 0, 0 },                //Print Screen
            { 0, 0x47, 0, 0, 0, 0 },                //Scroll lock
            { 0, 0x48, 0, 0, 0, 0 },                //Pause Break
            { 0, 0x35, 0, 0, 0, 0 },                //~
            { 0, 0x1E, 0, 0, 0, 0 },                //1
            { 0, 0x1F, 0, 0, 0, 0 },                //2
            { 0, 0x20, 0, 0, 0, 0 },                //3
            { 0, 0x21, 0, 0, 0, 0 },                //4
            { 0, 0x22, 0, 0, 0, 0 },                //5
            { 0, 0x23, 0, 0, 0, 0 },                //6
            { 0, 0x24, 0, 0, 0, 0 },                //7
            { 0, 0x25, 0, 0, 0, 0 },                //8
            { 0, 0x26, 0, 0, 0, 0 },                //9
            { 0, 0x27, 0, 0, 0, 0 },                //0
            { 0, 0x2D, 0, 0, 0, 0 },                //-
            { 0, 0x2E, 0, 0, 0, 0 },                //=
            { 0, 0x89, 0, 0, 0, 0 },                //JPN ¥
            { 0, 0x2A, 0, 0, 0, 0 },                //Back space
            { 0, 0x49, 0, 0, 0, 0 },                //Insert
            { 0, 0x4A, 0, 0, 0, 0 },                //Home
            { 0, 0x4B, 0, 0, 0, 0 },                //Page up
            { 0, 0x2B, 0, 0, 0, 0 },                //Tab
            { 0, 0x14, 0, 0, 0, 0 },                //Q
            { 0, 0x1A, 0, 0, 0, 0 },                //W
            { 0, 0x08, 0, 0, 0, 0 },                //E
            { 0, 0x15, 0, 0, 0, 0 },                //R
            { 0, 0x17, 0, 0, 0, 0 },                //T
            { 0, 0x1C, 0, 0, 0, 0 },                //Y
            { 0, 0x18, 0, 0, 0, 0 },                //U
            { 0, 0x0C, 0, 0, 0, 0 },                //I
            { 0, 0x12, 0, 0, 0, 0 },                //O
            { 0, 0x13, 0, 0, 0, 0 },                //P
            { 0, 0x2F, 0, 0, 0, 0 },                //[
            { 0, 0x30, 0, 0, 0, 0 },                //]
            { 0, 0x4C, 0, 0, 0, 0 },                //Delete
            { 0, 0x4D, 0, 0, 0, 0 },                //End
            { 0, 0x4E, 0, 0, 0, 0 },                //Pag down 
            { 0, 0x39, 0, 0, 0, 0 },                //Caps lock
            { 0, 0x04, 0, 0, 0, 0 },                //A
            { 0, 0x16, 0, 0, 0, 0 },                //S
            { 0, 0x07, 0, 0, 0, 0 },                //D
            { 0, 0x09, 0, 0, 0, 0 },                //F
            { 0, 0x0A, 0, 0, 0, 0 },                //G
            { 0, 0x0B, 0, 0, 0, 0 },                //H
            { 0, 0x0D, 0, 0, 0, 0 },                //J
            { 0, 0x0E, 0, 0, 0, 0 },                //K
            { 0, 0x0F, 0, 0, 0, 0 },                //L
            { 0, 0x33, 0, 0, 0, 0 },                //;
            { 0, 0x34, 0, 0, 0, 0 },                //'
            { 0, 0x31, 0, 0, 0, 0 },                //|
            { 0, 0xE1, 0, 0, 0, 0 },                //Left shift
            { 0, 0x1D, 0, 0, 0, 0 },                //Z
            { 0, 0x1B, 0, 0, 0, 0 },                //X
            { 0, 0x06, 0, 0, 0, 0 },                //C
            { 0, 0x19, 0, 0, 0, 0 },                //V
            { 0, 0x05, 0, 0, 0, 0 },                //B
            { 0, 0x11, 0, 0, 0, 0 },                //N
            { 0, 0x10, 0, 0, 0, 0 },                //M
            { 0, 0x36, 0, 0, 0, 0 },                //<
            { 0, 0x37, 0, 0, 0, 0 },                //>
            { 0, 0x38, 0, 0, 0, 0 },                //?
            { 0, 0x87, 0, 0, 0, 0 },                //JPN \
            { 0, 0xE5, 0, 0, 0, 0 },                //Right shift
            { 0, 0x52, 0, 0, 0, 0 },                //Arrow Up
            { 0, 0xE0, 0, 0, 0, 0 },                //Left ctrl
            { 0, 0xE3, 0, 0, 0, 0 },                //Left GUI (Windows Key)
            { 0, 0xE2, 0, 0, 0, 0 },                //Left Alt
            { 0, 0x8B, 0, 0, 0, 0 },                //JPN NC keys
            { 0, 0x2C, 0, 0, 0, 0 },                //Space
            { 0, 0x8A, 0, 0, 0, 0 },                //JPN XV keys
            { 0, 0x88, 0, 0, 0, 0 },                //JPN かな keys
            { 0, 0xE6, 0, 0, 0, 0 },                //Right Alt (Alt Gr)
            { 0, 0xE4, 0, 0, 0, 0 },                //Right ctrl
            { 0, 0x50, 0, 0, 0, 0 },                //Arrow Left
            { 0, 0x51, 0, 0, 0, 0 },                //Arrow Down
            { 0, 0x4F, 0, 0, 0, 0 },                //Arrow Right
            { 0, 0x28, 0, 0, 0, 0 },                //Enter
            { 0, 0xE7, 0, 0, 0, 0 },                //Right GUI

            //小鍵盤區域
            { 0, 0x53, 0, 0, 0, 0 },                //Num Lock
            { 0, 0x54, 0, 0, 0, 0 },                //Numpad /
            { 0, 0x55, 0, 0, 0, 0 },                //Numpad *
            { 0, 0x56, 0, 0, 0, 0 },                //Numpad -
            { 0, 0x5F, 0, 0, 0, 0 },                //Numpad 7
            { 0, 0x60, 0, 0, 0, 0 },                //Numpad 8
            { 0, 0x61, 0, 0, 0, 0 },                //Numpad 9
            { 0, 0x57, 0, 0, 0, 0 },                //Numpad +
            { 0, 0x5C, 0, 0, 0, 0 },                //Numpad 4
            { 0, 0x5D, 0, 0, 0, 0 },                //Numpad 5
            { 0, 0x5E, 0, 0, 0, 0 },                //Numpad 6
            { 0, 0x59, 0, 0, 0, 0 },                //Numpad 1
            { 0, 0x5A, 0, 0, 0, 0 },                //Numpad 2
            { 0, 0x5B, 0, 0, 0, 0 },                //Numpad 3
            { 0, 0x58, 0, 0, 0, 0 },                //Numpad Enter
            { 0, 0x62, 0, 0, 0, 0 },                //Numpad 0
            { 0, 0x63, 0, 0, 0, 0 }                 //Numpad .
        };
        /// <summary>
        /// Same as GK50_JP except that the key after the apostrophe is 0x32 instead of 0x31 and the
        /// main area ends at Enter with no Right GUI row, so every numpad row sits one position
        /// earlier than in GK50_JP.
        /// </summary>
        public byte[,] GK50_JP_Elite =
        {
            // 主鍵盤區域
            { 0, 0x29, 0, 0, 0, 0 },                //Esc
            { 0, 0x3A, 0, 0, 0, 0 },                //F1
            { 0, 0x3B, 0, 0, 0, 0 },                //F2
            { 0, 0x3C, 0, 0, 0, 0 },                //F3
            { 0, 0x3D, 0, 0, 0, 0 },                //F4
            { 0, 0x3E, 0, 0, 0, 0 },                //F5
            { 0, 0x3F, 0, 0, 0, 0 },                //F6
            { 0, 0x40, 0, 0, 0, 0 },                //F7
            { 0, 0x41, 0, 0, 0, 0 },                //F8
            { 0, 0x42, 0, 0, 0, 0 },                //F9
            { 0, 0x43, 0, 0, 0, 0 },                //F10
            { 0, 0x44, 0, 0, 0, 0 },                //F11
            { 0, 0x45, 0, 0, 0, 0 },                //F12
            { 0, 0x46, 0, 0, 0, 0 },                //Print Screen
            { 0, 0x47, 0, 0, 0, 0 },                //Scroll lock
            { 0, 0x48, 0, 0, 0, 0 },                //Pause Break
            { 0, 0x35, 0, 0, 0, 0 },                //~
            { 0, 0x1E, 0, 0, 0, 0 },                //1
            { 0, 0x1F, 0, 0, 0, 0 },                //2
            { 0, 0x20, 0, 0, 0, 0 },                //3
            { 0, 0x21, 0, 0, 0, 0 },                //4
            { 0, 0x22, 0, 0, 0, 0 },                //5
            { 0, 0x23, 0, 0, 0, 0 },                //6
            { 0, 0x24, 0, 0, 0, 0 },                //7
            { 0, 0x25, 0, 0, 0, 0 },                //8
            { 0, 0x26, 0, 0, 0, 0 },                //9
            { 0, 0x27, 0, 0, 0, 0 },                //0
            { 0, 0x2D, 0, 0, 0, 0 },                //-
            { 0, 0x2E, 0, 0, 0, 0 },                //=
            { 0, 0x89, 0, 0, 0, 0 },                //JPN ¥
            { 0, 0x2A, 0, 0, 0, 0 },                //Back space
            { 0, 0x49, 0, 0, 0, 0 },                //Insert
            { 0, 0x4A, 0, 0, 0, 0 },                //Home
            { 0, 0x4B, 0, 0, 0, 0 },                //Page up
            { 0, 0x2B, 0, 0, 0, 0 },                //Tab
            { 0, 0x14, 0, 0, 0, 0 },                //Q
            { 0, 0x1A, 0, 0, 0, 0 },                //W
            { 0, 0x08, 0, 0, 0, 0 },                //E
            { 0, 0x15, 0, 0, 0, 0 },                //R
            { 0, 0x17, 0, 0, 0, 0 },                //T
            { 0, 0x1C, 0, 0, 0, 0 },                //Y
            { 0, 0x18, 0, 0, 0, 0 },                //U
            { 0, 0x0C, 0, 0, 0, 0 },                //I
            { 0, 0x12, 0, 0, 0, 0 },                //O
            { 0, 0x13, 0, 0, 0, 0 },                //P
            { 0, 0x2F, 0, 0, 0, 0 },                //[
            { 0, 0x30, 0, 0, 0, 0 },                //]
            { 0, 0x4C, 0, 0, 0, 0 },                //Delete
            { 0, 0x4D, 0, 0, 0, 0 },                //End
            { 0, 0x4E, 0, 0, 0, 0 },                //Pag down 
            { 0, 0x39, 0, 0, 0, 0 },                //Caps lock
            { 0, 0x04, 0, 0, 0, 0 },                //A
            { 0, 0x16, 0, 0, 0, 0 },                //S
            { 0, 0x07, 0, 0, 0, 0 },                //D
            { 0, 0x09, 0, 0, 0, 0 },                //F
            { 0, 0x0A, 0, 0, 0, 0 },                //G
            { 0, 0x0B, 0, 0, 0, 0 },                //H
            { 0, 0x0D, 0, 0, 0, 0 },                //J
            { 0, 0x0E, 0, 0, 0, 0 },                //K
            { 0, 0x0F, 0, 0, 0, 0 },                //L
            { 0, 0x33, 0, 0, 0, 0 },                //;
            { 0, 0x34, 0, 0, 0, 0 },                //'
            { 0, 0x32, 0, 0, 0, 0 },                //JP2 為(反斜線)
            { 0, 0xE1, 0, 0, 0, 0 },                //Left shift
            { 0, 0x1D, 0, 0, 0, 0 },                //Z
            { 0, 0x1B, 0, 0, 0, 0 },                //X
            { 0, 0x06, 0, 0, 0, 0 },                //C
            { 0, 0x19, 0, 0, 0, 0 },                //V
            { 0, 0x05, 0, 0, 0, 0 },                //B
            { 0, 0x11, 0, 0, 0, 0 },                //N
            { 0, 0x10, 0, 0, 0, 0 },                //M
            { 0, 0x36, 0, 0, 0, 0 },                //<
            { 0, 0x37, 0, 0, 0, 0 },                //>
            { 0, 0x38, 0, 0, 0, 0 },                //?
            { 0, 0x87, 0, 0, 0, 0 },                //JPN \
            { 0, 0xE5, 0, 0, 0, 0 },                //Right shift
            { 0, 0x52, 0, 0, 0, 0 },                //Arrow Up
            { 0, 0xE0, 0, 0, 0, 0 },                //Left ctrl
            { 0, 0xE3, 0, 0, 0, 0 },                //Left GUI (Windows Key)
            { 0, 0xE2, 0, 0, 0, 0 },                //Left Alt
            { 0, 0x8B, 0, 0, 0, 0 },                //JPN NC keys
            { 0, 0x2C, 0, 0, 0, 0 },                //Space
            { 0, 0x8A, 0, 0, 0, 0 },                //JPN XV keys
            { 0, 0x88, 0, 0, 0, 0 },                //JPN かな keys
            { 0, 0xE6, 0, 0, 0, 0 },                //Right Alt (Alt Gr)
            { 0, 0xE4, 0, 0, 0, 0 },                //Right ctrl
            { 0, 0x50, 0, 0, 0, 0 },                //Arrow Left
            { 0, 0x51, 0, 0, 0, 0 },                //Arrow Down
            { 0, 0x4F, 0, 0, 0, 0 },                //Arrow Right
            { 0, 0x28, 0, 0, 0, 0 },                //Enter

            //小鍵盤區域
            { 0, 0x53, 0, 0, 0, 0 },                //Num Lock
            { 0, 0x54, 0, 0, 0, 0 },                //Numpad /
            { 0, 0x55, 0, 0, 0, 0 },                //Numpad *
            { 0, 0x56, 0, 0, 0, 0 },                //Numpad -
            { 0, 0x5F, 0, 0, 0, 0 },                //Numpad 7
            { 0, 0x60, 0, 0, 0, 0 },                //Numpad 8
            { 0, 0x61, 0, 0, 0, 0 },                //Numpad 9
            { 0, 0x57, 0, 0, 0, 0 },                //Numpad +
            { 0, 0x5C, 0, 0, 0, 0 },                //Numpad 4
            { 0, 0x5D, 0, 0, 0, 0 },                //Numpad 5
            { 0, 0x5E, 0, 0, 0, 0 },                //Numpad 6
            { 0, 0x59, 0, 0, 0, 0 },                //Numpad 1
            { 0, 0x5A, 0, 0, 0, 0 },                //Numpad 2
            { 0, 0x5B, 0, 0, 0, 0 },                //Numpad 3
            { 0, 0x58, 0, 0, 0, 0 },                //Numpad Enter
            { 0, 0x62, 0, 0, 0, 0 },                //Numpad 0
            { 0, 0x63, 0, 0, 0, 0 }                 //Numpad .
        };
        /// <summary>
        /// Same as GK50_JP_Elite except that the row after the かな key holds 0xE7, Right GUI, where
        /// GK50_JP_Elite has 0xE6, Right Alt.
        /// </summary>
        public byte[,] GK50_JP_Sonic =
        {
            // 主鍵盤區域
            { 0, 0x29, 0, 0, 0, 0 },                //Esc
            { 0, 0x3A, 0, 0, 0, 0 },                //F1
            { 0, 0x3B, 0, 0, 0, 0 },                //F2
            { 0, 0x3C, 0, 0, 0, 0 },                //F3
            { 0, 0x3D, 0, 0, 0, 0 },                //F4
            { 0, 0x3E, 0, 0, 0, 0 },                //F5
            { 0, 0x3F, 0, 0, 0, 0 },                //F6
            { 0, 0x40, 0, 0, 0, 0 },                //F7
            { 0, 0x41, 0, 0, 0, 0 },                //F8
            { 0, 0x42, 0, 0, 0, 0 },                //F9
            { 0, 0x43, 0, 0, 0, 0 },                //F10
            { 0, 0x44, 0, 0, 0, 0 },                //F11
            { 0, 0x45, 0, 0, 0, 0 },                //F12
            { 0, 0x46, 0, 0, 0, 0 },                //Print Screen
            { 0, 0x47, 0, 0, 0, 0 },                //Scroll lock
            { 0, 0x48, 0, 0, 0, 0 },                //Pause Break
            { 0, 0x35, 0, 0, 0, 0 },                //~
            { 0, 0x1E, 0, 0, 0, 0 },                //1
            { 0, 0x1F, 0, 0, 0, 0 },                //2
            { 0, 0x20, 0, 0, 0, 0 },                //3
            { 0, 0x21, 0, 0, 0, 0 },                //4
            { 0, 0x22, 0, 0, 0, 0 },                //5
            { 0, 0x23, 0, 0, 0, 0 },                //6
            { 0, 0x24, 0, 0, 0, 0 },                //7
            { 0, 0x25, 0, 0, 0, 0 },                //8
            { 0, 0x26, 0, 0, 0, 0 },                //9
            { 0, 0x27, 0, 0, 0, 0 },                //0
            { 0, 0x2D, 0, 0, 0, 0 },                //-
            { 0, 0x2E, 0, 0, 0, 0 },                //=
            { 0, 0x89, 0, 0, 0, 0 },                //JPN ¥
            { 0, 0x2A, 0, 0, 0, 0 },                //Back space
            { 0, 0x49, 0, 0, 0, 0 },                //Insert
            { 0, 0x4A, 0, 0, 0, 0 },                //Home
            { 0, 0x4B, 0, 0, 0, 0 },                //Page up
            { 0, 0x2B, 0, 0, 0, 0 },                //Tab
            { 0, 0x14, 0, 0, 0, 0 },                //Q
            { 0, 0x1A, 0, 0, 0, 0 },                //W
            { 0, 0x08, 0, 0, 0, 0 },                //E
            { 0, 0x15, 0, 0, 0, 0 },                //R
            { 0, 0x17, 0, 0, 0, 0 },                //T
            { 0, 0x1C, 0, 0, 0, 0 },                //Y
            { 0, 0x18, 0, 0, 0, 0 },                //U
            { 0, 0x0C, 0, 0, 0, 0 },                //I
            { 0, 0x12, 0, 0, 0, 0 },                //O
            { 0, 0x13, 0, 0, 0, 0 },                //P
            { 0, 0x2F, 0, 0, 0, 0 },                //[
            { 0, 0x30, 0, 0, 0, 0 },                //]
            { 0, 0x4C, 0, 0, 0, 0 },                //Delete
            { 0, 0x4D, 0, 0, 0, 0 },                //End
            { 0, 0x4E, 0, 0, 0, 0 },                //Pag down 
            { 0, 0x39, 0, 0, 0, 0 },                //Caps lock
            { 0, 0x04, 0, 0, 0, 0 },                //A
            { 0, 0x16, 0, 0, 0, 0 },                //S
            { 0, 0x07, 0, 0, 0, 0 },                //D
            { 0, 0x09, 0, 0, 0, 0 },                //F
            { 0, 0x0A, 0, 0, 0, 0 },                //G
            { 0, 0x0B, 0, 0, 0, 0 },                //H
            { 0, 0x0D, 0, 0, 0, 0 },                //J
            { 0, 0x0E, 0, 0, 0, 0 },                //K
            { 0, 0x0F, 0, 0, 0, 0 },                //L
            { 0, 0x33, 0, 0, 0, 0 },                //;
            { 0, 0x34, 0, 0, 0, 0 },                //'
            { 0, 0x32, 0, 0, 0, 0 },                //JP2 為(反斜線)
            { 0, 0xE1, 0, 0, 0, 0 },                //Left shift
            { 0, 0x1D, 0, 0, 0, 0 },                //Z
            { 0, 0x1B, 0, 0, 0, 0 },                //X
            { 0, 0x06, 0, 0, 0, 0 },                //C
            { 0, 0x19, 0, 0, 0, 0 },                //V
            { 0, 0x05, 0, 0, 0, 0 },                //B
            { 0, 0x11, 0, 0, 0, 0 },                //N
            { 0, 0x10, 0, 0, 0, 0 },                //M
            { 0, 0x36, 0, 0, 0, 0 },                //<
            { 0, 0x37, 0, 0, 0, 0 },                //>
            { 0, 0x38, 0, 0, 0, 0 },                //?
            { 0, 0x87, 0, 0, 0, 0 },                //JPN \
            { 0, 0xE5, 0, 0, 0, 0 },                //Right shift
            { 0, 0x52, 0, 0, 0, 0 },                //Arrow Up
            { 0, 0xE0, 0, 0, 0, 0 },                //Left ctrl
            { 0, 0xE3, 0, 0, 0, 0 },                //Left GUI (Windows Key)
            { 0, 0xE2, 0, 0, 0, 0 },                //Left Alt
            { 0, 0x8B, 0, 0, 0, 0 },                //JPN NC keys
            { 0, 0x2C, 0, 0, 0, 0 },                //Space
            { 0, 0x8A, 0, 0, 0, 0 },                //JPN XV keys
            { 0, 0x88, 0, 0, 0, 0 },                //JPN かな keys
            { 0, 0xE7, 0, 0, 0, 0 },                //Right GUI
            { 0, 0xE4, 0, 0, 0, 0 },                //Right ctrl
            { 0, 0x50, 0, 0, 0, 0 },                //Arrow Left
            { 0, 0x51, 0, 0, 0, 0 },                //Arrow Down
            { 0, 0x4F, 0, 0, 0, 0 },                //Arrow Right
            { 0, 0x28, 0, 0, 0, 0 },                //Enter

            //小鍵盤區域
            { 0, 0x53, 0, 0, 0, 0 },                //Num Lock
            { 0, 0x54, 0, 0, 0, 0 },                //Numpad /
            { 0, 0x55, 0, 0, 0, 0 },                //Numpad *
            { 0, 0x56, 0, 0, 0, 0 },                //Numpad -
            { 0, 0x5F, 0, 0, 0, 0 },                //Numpad 7
            { 0, 0x60, 0, 0, 0, 0 },                //Numpad 8
            { 0, 0x61, 0, 0, 0, 0 },                //Numpad 9
            { 0, 0x57, 0, 0, 0, 0 },                //Numpad +
            { 0, 0x5C, 0, 0, 0, 0 },                //Numpad 4
            { 0, 0x5D, 0, 0, 0, 0 },                //Numpad 5
            { 0, 0x5E, 0, 0, 0, 0 },                //Numpad 6
            { 0, 0x59, 0, 0, 0, 0 },                //Numpad 1
            { 0, 0x5A, 0, 0, 0, 0 },                //Numpad 2
            { 0, 0x5B, 0, 0, 0, 0 },                //Numpad 3
            { 0, 0x58, 0, 0, 0, 0 },                //Numpad Enter
            { 0, 0x62, 0, 0, 0, 0 },                //Numpad 0
            { 0, 0x63, 0, 0, 0, 0 }                 //Numpad .
        };

        /// <summary>
        /// GK41 US layout; as written its rows carry the same codes in the same order as GK50_US,
        /// numpad included. The two are separate arrays, so a change made to one does not reach the
        /// other.
        /// </summary>
        public byte[,] GK41_US =
        {
            // 主鍵盤區域
            { 0, 0x29, 0, 0, 0, 0 },                //Esc
            { 0, 0x3A, 0, 0, 0, 0 },                //F1
            { 0, 0x3B, 0, 0, 0, 0 },                //F2
            { 0, 0x3C, 0, 0, 0, 0 },                //F3
            { 0, 0x3D, 0, 0, 0, 0 },                //F4
            { 0, 0x3E, 0, 0, 0, 0 },                //F5
            { 0, 0x3F, 0, 0, 0, 0 },                //F6
            { 0, 0x40, 0, 0, 0, 0 },                //F7
            { 0, 0x41, 0, 0, 0, 0 },                //F8
            { 0, 0x42, 0, 0, 0, 0 },                //F9
            { 0, 0x43, 0, 0, 0, 0 },                //F10
            { 0, 0x44, 0, 0, 0, 0 },                //F11
            { 0, 0x45, 0, 0, 0, 0 },                //F12
            { 0, 0x46, 0, 0, 0, 0 },                //Print Screen
            { 0, 0x47, 0, 0, 0, 0 },                //Scroll lock
            { 0, 0x48, 0, 0, 0, 0 },                //Pause Break
            { 0, 0x35, 0, 0, 0, 0 },                //~
            { 0, 0x1E, 0, 0, 0, 0 },                //1
            { 0, 0x1F, 0, 0, 0, 0 },                //2
            { 0, 0x20, 0, 0, 0, 0 },                //3
            { 0, 0x21, 0, 0, 0, 0 },                //4
            { 0, 0x22, 0, 0, 0, 0 },                //5
            { 0, 0x23, 0, 0, 0, 0 },                //6
            { 0, 0x24, 0, 0, 0, 0 },                //7
            { 0, 0x25, 0, 0, 0, 0 },                //8
            { 0, 0x26, 0, 0, 0, 0 },                //9
            { 0, 0x27, 0, 0, 0, 0 },                //0
            { 0, 0x2D, 0, 0, 0, 0 },                //-
            { 0, 0x2E, 0, 0, 0, 0 },                //=
            { 0, 0x2A, 0, 0, 0, 0 },                //Back space
            { 0, 0x49, 0, 0, 0, 0 },                //Insert
            { 0, 0x4A, 0, 0, 0, 0 },                //Home
            { 0, 0x4B, 0, 0, 0, 0 },                //Page up
            { 0, 0x2B, 0, 0, 0, 0 },                //Tab
            { 0, 0x14, 0, 0, 0, 0 },                //Q
            { 0, 0x1A, 0, 0, 0, 0 },                //W
            { 0, 0x08, 0, 0, 0, 0 },                //E
            { 0, 0x15, 0, 0, 0, 0 },                //R
            { 0, 0x17, 0, 0, 0, 0 },                //T
            { 0, 0x1C, 0, 0, 0, 0 },                //Y
            { 0, 0x18, 0, 0, 0, 0 },                //U
            { 0, 0x0C, 0, 0, 0, 0 },                //I
            { 0, 0x12, 0, 0, 0, 0 },                //O
            { 0, 0x13, 0, 0, 0, 0 },                //P
            { 0, 0x2F, 0, 0, 0, 0 },                //[
            { 0, 0x30, 0, 0, 0, 0 },                //]
            { 0, 0x31, 0, 0, 0, 0 },                //ANSI Only Backslash (反斜線)
            { 0, 0x4C, 0, 0, 0, 0 },                //Delete
            { 0, 0x4D, 0, 0, 0, 0 },                //End
            { 0, 0x4E, 0, 0, 0, 0 },                //Pag down 
            { 0, 0x39, 0, 0, 0, 0 },                //Caps lock
            { 0, 0x04, 0, 0, 0, 0 },                //A
            { 0, 0x16, 0, 0, 0, 0 },                //S
            { 0, 0x07, 0, 0, 0, 0 },                //D
            { 0, 0x09, 0, 0, 0, 0 },                //F
            { 0, 0x0A, 0, 0, 0, 0 },                //G
            { 0, 0x0B, 0, 0, 0, 0 },                //H
            { 0, 0x0D, 0, 0, 0, 0 },                //J
            { 0, 0x0E, 0, 0, 0, 0 },                //K
            { 0, 0x0F, 0, 0, 0, 0 },                //L
            { 0, 0x33, 0, 0, 0, 0 },                //;
            { 0, 0x34, 0, 0, 0, 0 },                //'
            { 0, 0xE1, 0, 0, 0, 0 },                //Left shift
            { 0, 0x1D, 0, 0, 0, 0 },                //Z
            { 0, 0x1B, 0, 0, 0, 0 },                //X
            { 0, 0x06, 0, 0, 0, 0 },                //C
            { 0, 0x19, 0, 0, 0, 0 },                //V
            { 0, 0x05, 0, 0, 0, 0 },                //B
            { 0, 0x11, 0, 0, 0, 0 },                //N
            { 0, 0x10, 0, 0, 0, 0 },                //M
            { 0, 0x36, 0, 0, 0, 0 },                //<
            { 0, 0x37, 0, 0, 0, 0 },                //>
            { 0, 0x38, 0, 0, 0, 0 },                //?
            { 0, 0xE5, 0, 0, 0, 0 },                //Right shift
            { 0, 0x52, 0, 0, 0, 0 },                //Arrow Up
            { 0, 0xE0, 0, 0, 0, 0 },                //Left ctrl
            { 0, 0xE3, 0, 0, 0, 0 },                //Left GUI (Windows Key)
            { 0, 0xE2, 0, 0, 0, 0 },                //Left Alt
            { 0, 0x2C, 0, 0, 0, 0 },                //Space
            { 0, 0xE6, 0, 0, 0, 0 },                //Right Alt (Alt Gr)
            { 0, 0xE4, 0, 0, 0, 0 },                //Right ctrl
            { 0, 0x50, 0, 0, 0, 0 },                //Arrow Left
            { 0, 0x51, 0, 0, 0, 0 },                //Arrow Down
            { 0, 0x4F, 0, 0, 0, 0 },                //Arrow Right
            { 0, 0x28, 0, 0, 0, 0 },                //Enter
            { 0, 0xE7, 0, 0, 0, 0 },                //Right GUI

            //小鍵盤區域
            { 0, 0x53, 0, 0, 0, 0 },                //Num Lock
            { 0, 0x54, 0, 0, 0, 0 },                //Numpad /
            { 0, 0x55, 0, 0, 0, 0 },                //Numpad *
            { 0, 0x56, 0, 0, 0, 0 },                //Numpad -
            { 0, 0x5F, 0, 0, 0, 0 },                //Numpad 7
            { 0, 0x60, 0, 0, 0, 0 },                //Numpad 8
            { 0, 0x61, 0, 0, 0, 0 },                //Numpad 9
            { 0, 0x57, 0, 0, 0, 0 },                //Numpad +
            { 0, 0x5C, 0, 0, 0, 0 },                //Numpad 4
            { 0, 0x5D, 0, 0, 0, 0 },                //Numpad 5
            { 0, 0x5E, 0, 0, 0, 0 },                //Numpad 6
            { 0, 0x59, 0, 0, 0, 0 },                //Numpad 1
            { 0, 0x5A, 0, 0, 0, 0 },                //Numpad 2
            { 0, 0x5B, 0, 0, 0, 0 },                //Numpad 3
            { 0, 0x58, 0, 0, 0, 0 },                //Numpad Enter
            { 0, 0x62, 0, 0, 0, 0 },                //Numpad 0
            { 0, 0x63, 0, 0, 0, 0 }                 //Numpad .
        };

        #endregion

        /// <summary>
        /// Starts true and is cleared by the first GetButtonData call, the only time MacroKeyIndex
        /// is filled; the field is private and no method sets it back, so MacroKeyIndex is captured
        /// once per instance.
        /// </summary>
        private bool bFirst = true;

        /// <summary>
        /// 檢查鍵盤是否有連接
        /// </summary>
        /// <returns></returns>
        public bool IsDeviceConnect()
        {
            // Stays 0 when KeyboardType matches none of the cases, which the check below turns
            // into false. HID_Basic.IsDeviceConnect gets the model's VID and PID, and only a
            // return of exactly 1 counts as connected. The method does not use the device handle,
            // so it works before Init.
            int Check = 0;
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.GK50_LP:
                    // Each case passes the same VID/PID pair that Init and OpenDevice open for
                    // that model, so a true result here means Init searches for this same device.
                    Check = HID_Basic.IsDeviceConnect(VID_GK50LP, PID_GK50LP, 0, 0);
                    break;
                case MainWindow.EnumKeyboardType.GK50_LPTKL:
                    Check = HID_Basic.IsDeviceConnect(VID_GK50LPTKL, PID_GK50LPTKL, 0, 0);
                    break;
                case MainWindow.EnumKeyboardType.GK71_Sonic:
                    Check = HID_Basic.IsDeviceConnect(VID_GK71Sonic, PID_GK71Sonic, 0, 0);
                    break;
                case MainWindow.EnumKeyboardType.GK50_Elite:
                    Check = HID_Basic.IsDeviceConnect(VID_GK50Elite, PID_GK50Elite, 0, 0);
                    break;
                case MainWindow.EnumKeyboardType.GK41:
                    Check = HID_Basic.IsDeviceConnect(VID_GK41, PID_GK41, 0, 0);
                    break;
                case MainWindow.EnumKeyboardType.GK41_Lite:
                    Check = HID_Basic.IsDeviceConnect(VID_GK41Lite, PID_GK41Lite, 0, 0);
                    break;
                case MainWindow.EnumKeyboardType.GK41_STALKER2:
                    Check = HID_Basic.IsDeviceConnect(VID_GK41_STALKER2, PID_GK41_STALKER2, 0, 0);
                    break;
                case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                    Check = HID_Basic.IsDeviceConnect(VID_GK50EliteTKL, PID_GK50EliteTKL, 0, 0);
                    break;
                case MainWindow.EnumKeyboardType.STRIKE600:
                    Check = HID_Basic.IsDeviceConnect(VID_STRIKE600, PID_STRIKE600, 0, 0);
                    break;
            }

            if (Check == 1)
            {
                return true;
            }else
            {
                return false;
            }
        }

        /// <summary>
        /// 取得語系
        /// </summary>
        public void GetLanguage()
        {
            // Reads the release number from the handle already in device through
            // HID_Basic.GetAttributes, so Init or OpenDevice must have run first. Init itself
            // calls GetLanguage_Command instead; this method derives the language from the release
            // number for callers that want that source.
            UInt16 id_VID = 0;
            UInt16 id_PID = 0;
            UInt16 id_rel = 0;
            HID_Basic.GetAttributes(device, ref id_VID, ref id_PID, ref id_rel);

            // The release number is compared as uppercase hexadecimal with no leading zeros:
            // 0x0110 prints as "110" and 0x0010 as "10", so models coded in the 0x01x0 form and
            // those in the 0x00x0 form get separate switches. A KeyboardType not listed here, such
            // as GK41_Lite or GK41_STALKER2, leaves Language unchanged.
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.GK50_LP:
                case MainWindow.EnumKeyboardType.GK50_Elite: //log 1110
                    // For example a release of 0x0120 gives "120" and selects EU, while 0x0150
                    // matches no case and falls to US.
                    switch (id_rel.ToString("X"))
                    {
                        case "110":
                            this.Language = EnumLanguage.US;
                            break;
                        case "120":
                            this.Language = EnumLanguage.EU;
                            break;
                        case "130":
                            this.Language = EnumLanguage.JP;
                            break;
                        case "140":
                            this.Language = EnumLanguage.KR;
                            break;
                        default: //2024/4/2 default set 1
                            this.Language = EnumLanguage.US;
                            break;
                    }
                    break;
                case MainWindow.EnumKeyboardType.GK50_LPTKL:
                    // This model's codes have no leading 1: 0x0030 gives "30" and JP, while 0x0130
                    // would give "130" and drop to the US default.
                    switch (id_rel.ToString("X"))
                    {
                        case "10":
                            this.Language = EnumLanguage.US;
                            break;
                        case "20":
                            this.Language = EnumLanguage.EU;
                            break;
                        case "30":
                            this.Language = EnumLanguage.JP;
                            break;
                        case "40":
                            this.Language = EnumLanguage.KR;
                            break;
                        default: //2024/4/2 default set 1
                            this.Language = EnumLanguage.US;
                            break;
                    }
                    break;
                case MainWindow.EnumKeyboardType.GK71_Sonic:
                    // GK71_Sonic and STRIKE600 have no KR case, so a "140" release is treated as
                    // US for them.
                    switch (id_rel.ToString("X"))
                    {
                        case "110":
                            this.Language = EnumLanguage.US;
                            break;
                        case "120":
                            this.Language = EnumLanguage.EU;
                            break;
                        case "130":
                            this.Language = EnumLanguage.JP;
                            break;
                        default: //2024/4/2 default set 1
                            this.Language = EnumLanguage.US;
                            break;
                    }
                    break;
                case MainWindow.EnumKeyboardType.STRIKE600:
                    // Same mapping as GK71_Sonic: 110, 120 and 130 only.
                    switch (id_rel.ToString("X"))
                    {
                        case "110":
                            this.Language = EnumLanguage.US;
                            break;
                        case "120":
                            this.Language = EnumLanguage.EU;
                            break;
                        case "130":
                            this.Language = EnumLanguage.JP;
                            break;
                        default: //2024/4/2 default set 1
                            this.Language = EnumLanguage.US;
                            break;
                    }
                    break;
                // GK41 uses the same two-digit codes as GK50_LPTKL, KR included.
                case MainWindow.EnumKeyboardType.GK41:
                    switch (id_rel.ToString("X"))
                    {
                        case "10":
                            this.Language = EnumLanguage.US;
                            break;
                        case "20":
                            this.Language = EnumLanguage.EU;
                            break;
                        case "30":
                            this.Language = EnumLanguage.JP;
                            break;
                        case "40":
                            this.Language = EnumLanguage.KR;
                            break;
                        default: //2024/4/2 default set 1
                            this.Language = EnumLanguage.US;
                            break;
                    }
                    break;
                //log 1030
                case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                    // Same release mapping as GK50_LP and GK50_Elite, KR included.
                    switch (id_rel.ToString("X"))
                    {
                        case "110": //Version 0x0110
                            this.Language = EnumLanguage.US;
                            break;
                        case "120": //0x0120
                            this.Language = EnumLanguage.EU;
                            break;
                        case "130": //0x0130
                            this.Language = EnumLanguage.JP;
                            break;
                        case "140":
                            this.Language = EnumLanguage.KR;
                            break;
                        default: //2024/4/2 default set 1
                            this.Language = EnumLanguage.US;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Finds a device's revision through a WMI query over every Win32_PnPEntity rather than
        /// through HID_Basic, so it needs neither the device handle nor Init. PID is matched as a
        /// case-sensitive substring of each hardware ID, and the first hardware ID of the first
        /// device that contains it wins; if several devices share that text, enumeration order
        /// decides. Returns an empty string when nothing matches.
        /// </summary>
        public string ReadREV(string PID)
        {
            // 建立管理物件並指定查詢範圍
            System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");

            // 遍歷設備並顯示結果
            foreach (System.Management.ManagementObject device in searcher.Get())
            {
                string deviceName = device["Name"]?.ToString();
                // The foreach variable named device hides the HID handle field inside this loop,
                // so device here is the WMI object. HardwareID comes back as a string array, and a
                // device without one yields null, which the check below skips.
                string[] deviceIDs = (string[])device["HardwareID"];

                if (deviceIDs != null)
                {
                    // A device can list several hardware IDs; each is tried in order before the
                    // search moves on to the next device.
                    foreach (string deviceID in deviceIDs)
                    {
                        if (deviceID.Contains(PID))
                        {
                            // Returns on the first match even if that ID has no REV_ part, in
                            // which case the result is null rather than the empty string.
                            return ExtractRevFromHardwareID(deviceID);
                        }
                    }
                }
            }
            return "";
        }

        static string ExtractRevFromHardwareID(string hardwareID)
        {
            // Windows hardware IDs carry the revision as REV_ followed by four hex digits; an ID
            // ending in REV_0110 yields "0110".
            string revPrefix = "REV_";
            int revIndex = hardwareID.IndexOf(revPrefix);

            if (revIndex != -1)
            {
                // Takes exactly the four characters after the first REV_; Substring throws
                // ArgumentOutOfRangeException if fewer than four remain.
                return hardwareID.Substring(revIndex + revPrefix.Length, 4); // 假設 REV_xxxx 是 8 個字符長
            }

            // null tells the caller there was no REV_ field, which differs from the empty string
            // ReadREV returns when no device matched.
            return null; // 如果無法找到 REV，則返回 null
        }

        public void GetLanguage_Command()
        {
            //Get language to array 2024/12/11
            Array.Clear(SetFeatureData, 0, 65);
            // Asks for the layout with command 0x12 and sub-command 0x00, then reads the layout
            // code from reply byte 25. Unlike most readers here it sends once and does not check
            // the echo, so whatever GetFeatureData holds after the read decides the language; both
            // buffers are cleared first, so a read that writes nothing leaves 0, which maps to US.
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x00;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            // Code 1 is US, 2 EU, 3 JP and 5 KR; 0, 4 and any other value fall to US.
            // ReadFWVersion sends the same command byte with sub-command 0x20, so byte 2 is what
            // selects language rather than version.
            switch (GetFeatureData[25])
            {
                case 0x01:
                    this.Language = EnumLanguage.US;
                    break;
                case 0x02:
                    this.Language = EnumLanguage.EU;
                    break;
                case 0x03:
                    this.Language = EnumLanguage.JP;
                    break;
                case 0x05:
                    this.Language = EnumLanguage.KR;
                    break;
                case 0x00:
                    this.Language = EnumLanguage.US;
                    break;
                default: //2024/4/2 default set 1
                    this.Language = EnumLanguage.US;
                    break;

            }
        }

        public int GetGK41style()
        {
            // Reports which GK41 variant is attached as a number from 1 to 4, or 0 when the reply
            // is not understood. It first sends 0x41 0x04 and repeats it every 10 ms until bytes 1
            // and 2 of the reply echo 0x41 0x04; that loop ends only on the echo.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x04;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);


            while (!(GetFeatureData[1] == 0x41 && GetFeatureData[2] == 0x04))
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x04;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            };

            // The variant query is 0x55 0x41 with byte 5 set to 2. It is sent once, and a reply
            // that does not echo all three bytes makes the method return 0 rather than retry.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x55;
            SetFeatureData[2] = 0x41;
            SetFeatureData[5] = 0x02;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);

            if (!(GetFeatureData[1] == 0x55 && GetFeatureData[2] == 0x41 && GetFeatureData[5] == 0x02))
                return 0;
            else
            {
                // Bytes 6 and 7 of the reply pick the result: 0x41 0x31 gives 1, 0x41 0x32 gives
                // 2, 0x42 0x31 gives 3 and 0x42 0x32 gives 4; any other pair gives 0.
                if (GetFeatureData[6] == 0x41 && GetFeatureData[7] == 0x31)
                    return 1;
                else if (GetFeatureData[6] == 0x41 && GetFeatureData[7] == 0x32)
                    return 2;
                else if (GetFeatureData[6] == 0x42 && GetFeatureData[7] == 0x31)
                    return 3;
                else if (GetFeatureData[6] == 0x42 && GetFeatureData[7] == 0x32)
                    return 4;
                else
                    return 0;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public bool Init()
        {
            // Opens the device for the current KeyboardType and stores the handle in device; a
            // type with no case leaves device as it was, which is IntPtr.Zero on a fresh instance,
            // so Init then returns false.
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.GK50_LP:
                    // Every case calls openMyDevice_Read with the same trailing arguments 1, 0, 1
                    // and only the VID and PID differ, so adding a model means a case here, in
                    // OpenDevice, in IsDeviceConnect and in CloseDevice's match test.
                    device = HID_Basic.openMyDevice_Read(VID_GK50LP, PID_GK50LP, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.GK50_LPTKL:
                    device = HID_Basic.openMyDevice_Read(VID_GK50LPTKL, PID_GK50LPTKL, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.GK71_Sonic:
                    device = HID_Basic.openMyDevice_Read(VID_GK71Sonic, PID_GK71Sonic, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.GK50_Elite:
                    device = HID_Basic.openMyDevice_Read(VID_GK50Elite, PID_GK50Elite, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.GK41:
                    device = HID_Basic.openMyDevice_Read(VID_GK41, PID_GK41, 1, 0, 1);
                    break;

                case MainWindow.EnumKeyboardType.GK41_Lite:
                    device = HID_Basic.openMyDevice_Read(VID_GK41Lite, PID_GK41Lite, 1, 0, 1);
                    break;

                case MainWindow.EnumKeyboardType.GK41_STALKER2:
                    device = HID_Basic.openMyDevice_Read(VID_GK41_STALKER2, PID_GK41_STALKER2, 1, 0, 1);
                    break;

                case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                    device = HID_Basic.openMyDevice_Read(VID_GK50EliteTKL, PID_GK50EliteTKL, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.STRIKE600:
                    device = HID_Basic.openMyDevice_Read(VID_STRIKE600, PID_STRIKE600, 1, 0, 1);
                    break;
            }

            // Only an open handle goes on to setup: GetLanguage_Command reads the layout,
            // EnableRemoteControl sends 0x41 0x80, and MacroDataToList fills the block lists that
            // SetMacro and GetMacro index. Both arms of the model check below call
            // GetLanguage_Command, so every model takes the same path. A second Init on the same
            // instance appends twenty more references to each list, while indexes 0 to 19 still
            // point at the same arrays.
            if (device != IntPtr.Zero)
            {
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41_Lite || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK50_EliteTKL || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41_STALKER2)
                {
                    GetLanguage_Command();
                }
                else
                {
                    GetLanguage_Command();
                }

                EnableRemoteControl();
                MacroDataToList();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 連接裝置
        /// </summary>
        public void OpenDevice()
        {
            // Reopens the handle the same way Init does but skips language, remote control and
            // list setup, so it fits a reconnect after Init has already run on this instance. It
            // returns nothing; a failed open shows only as the handle HID_Basic returned, which
            // Init treats as failure when it is IntPtr.Zero.
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.GK50_LP:
                    device = HID_Basic.openMyDevice_Read(VID_GK50LP, PID_GK50LP, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.GK50_LPTKL:
                    device = HID_Basic.openMyDevice_Read(VID_GK50LPTKL, PID_GK50LPTKL, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.GK71_Sonic:
                    device = HID_Basic.openMyDevice_Read(VID_GK71Sonic, PID_GK71Sonic, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.GK50_Elite:
                    device = HID_Basic.openMyDevice_Read(VID_GK50Elite, PID_GK50Elite, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.GK41:
                    device = HID_Basic.openMyDevice_Read(VID_GK41, PID_GK41, 1, 0, 1);
                    break;

                case MainWindow.EnumKeyboardType.GK41_Lite:
                    device = HID_Basic.openMyDevice_Read(VID_GK41Lite, PID_GK41Lite, 1, 0, 1);
                    break;

                case MainWindow.EnumKeyboardType.GK41_STALKER2:
                    device = HID_Basic.openMyDevice_Read(VID_GK41_STALKER2, PID_GK41_STALKER2, 1, 0, 1);
                    break;

                case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                    device = HID_Basic.openMyDevice_Read(VID_GK50EliteTKL, PID_GK50EliteTKL, 1, 0, 1);
                    break;
                case MainWindow.EnumKeyboardType.STRIKE600:
                    device = HID_Basic.openMyDevice_Read(VID_STRIKE600, PID_STRIKE600, 1, 0, 1);
                    break;
            }
        }

        /// <summary>
        /// 關閉裝置
        /// </summary>
        public bool CloseDevice()
        {
            // Closes the handle only after HID_Basic.GetAttributes returns 1 and the reported VID
            // and PID match one of the model pairs; a handle for any other device is left open and
            // false is returned. HID_Basic.CloseDevice must also return 1 for a true result. The
            // device field is not reset, so it still holds the old handle value afterwards.
            try
            {
                UInt16 PID = 0;
                UInt16 VID = 0;
                UInt16 id_rel = 0;
                if (HID_Basic.GetAttributes(device, ref VID, ref PID, ref id_rel) == 1)
                {
                    if ((VID == VID_GK50LP && PID == PID_GK50LP) ||
                        (VID == VID_GK50LPTKL && PID == PID_GK50LPTKL) ||
                        (VID == VID_GK50Elite && PID == PID_GK50Elite) ||
                        (VID == VID_GK71Sonic && PID == PID_GK71Sonic) ||
                        (VID == VID_GK41 && PID == PID_GK41) ||
                        (VID == VID_GK41Lite && PID == PID_GK41Lite) ||
                        (VID == VID_GK41_STALKER2 && PID == PID_GK41_STALKER2) ||
                        (VID == VID_GK50EliteTKL && PID == PID_GK50EliteTKL) ||
                        (VID == VID_STRIKE600 && PID == PID_STRIKE600))
                    {
                        if (HID_Basic.CloseDevice(device) == 1)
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
            catch (Exception ex)
            {
                // Any exception is written to the main window log with its inner exception, source
                // and message, and the method returns false instead of rethrowing.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : CloseDevice\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                return false;
            }
        }

        /// <summary>
        /// 巨集、巨集指令傳換到巨集List
        /// </summary>
        public void MacroDataToList()
        {
            // Adds each named block in number order, so index i of a list refers to the block
            // numbered i + 1. The lists hold references, not copies, so GetMacro's writes into
            // MacroData[0] land in MacroData_1.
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


            // The five backup lists are filled the same way from their own arrays, so after the
            // first call each holds 20 entries.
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
        /// 啟用遠端控制功能
        /// </summary>
        public void EnableRemoteControl()
        {
            // Sends 0x41 0x80 and reads one reply without checking it. DisableRemoteControl sends
            // the same command with 0x00, and Reset_Command ends with that same 0x41 0x00 packet.
            // SetMacro and GetMacro call this first, and Init calls it after reading the language.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// 關閉遠端控制功能
        /// </summary>
        public void DisableRemoteControl()
        {
            // Counterpart of EnableRemoteControl: the same command byte 0x41 with 0x00 in byte 2,
            // one write and one unchecked read.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// 設定巨集
        /// </summary>
        public void SetMacro()
        {
            // Writes the macro in MacroData to slot MacroNumber, then saves. The first packet,
            // 0x51 0x18, binds the slot to the trigger key in MacroKeyIndexPre with 0x3C in byte
            // 6; the same 0x51 0x18 form with 0xFF as the key is what DeleteMacro and Reset send
            // to clear a slot.
            EnableRemoteControl();
            //Macro觸發按鍵
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = Convert.ToByte((int)MacroNumber);
            SetFeatureData[5] = (MacroKeyIndexPre);
            SetFeatureData[6] = (0x3C);     //Macro 專用
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            //第一個Macro 從Byte5~44設進去
            Array.Clear(SetFeatureData, 0, 65);
            // First data packet: command 0x53 with byte 2 left at 0, byte 3 the entry count for
            // this block capped at 10, and bytes 5 to 44 the whole of block 0, sent in full even
            // when the count is smaller. MacroData must already be filled by MacroDataToList, or
            // MacroData[0] throws.
            SetFeatureData[1] = 0x53;
            if (MacroLength >= 10)
            {
                SetFeatureData[3] = 10;
            }
            else
            {
                SetFeatureData[3] = MacroLength;
            }

            // Copies all 40 bytes of block 0 into packet positions 5 to 44; positions 45 to 64
            // stay zero from the clear.
            for (int i = 5; i < 45; i++)
            {
                SetFeatureData[i] = MacroData[0][i - 5];
            }

            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            //下方是去設定M2之後的巨集
            int Length = MacroLength;
            // Remaining blocks go out with byte 2 set to 1. Length starts at MacroLength and loses
            // 10 per pass, the first 10 having gone above. With MacroLength = 23, pass one leaves
            // 13 and sends block 1 with count 10, pass two leaves 3 and sends block 2 with count
            // 3, pass three reaches -7 and sends the end packet. With 10 the first pass reaches 0
            // and sends only the end packet; with 0 the loop never runs and no end packet goes
            // out.
            int SendTimes = 1;
            while (Length > 0)
            {
                Length -= 10;
                if (Length <= 0)
                {
                    // End packet: 0x53 0x01 with count 1 and 0xFC in byte 6, the rest zero. It is
                    // sent once, since Length is then 0 or below and the while test ends the loop.
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x01;
                    SetFeatureData[3] = 1;
                    SetFeatureData[6] = 0xFC;   //Macro 專用

                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                }
                else
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x01;
                    // Count for this block: 10 while at least 10 entries remain after the
                    // subtraction, otherwise the remainder, which is between 1 and 9 here because
                    // Length is above 0.
                    if (Length >= 10)
                    {
                        SetFeatureData[3] = 10;
                    }
                    else
                    {
                        SetFeatureData[3] = Convert.ToByte(Length);
                    }
                    for (int i = 5; i < 45; i++)
                    {
                        // SendTimes is the block index and starts at 1, so block k goes out on the
                        // pass that brings Length to MacroLength - 10k. MacroData's 20 blocks
                        // cover MacroLength up to 200: at 200 the last data pass sends block 19
                        // and the next pass sends the end packet.
                        SetFeatureData[i] = MacroData[SendTimes][i - 5];
                    }
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    SendTimes++;
                }
            }
            // Save sends 0x50 0x55 after the last packet; every reply in this method is read but
            // none is checked.
            Save();
        }

        /// <summary>
        /// 取得巨集
        /// </summary>
        public void GetMacro()
        {
            // Reads the macro of slot MacroNumber into MacroData. All 20 blocks are zeroed first,
            // so a slot that turns out empty leaves MacroData all zeros and MacroLength unchanged.
            EnableRemoteControl();

            //将巨集內容清空
            for (int i = 0; i < 20; i++)
            {
                // Clearing goes through the list, so the MacroData_N arrays behind it are zeroed
                // in place.
                Array.Clear(MacroData[i], 0, 40);
            }

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = Convert.ToByte((int)MacroNumber);
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // Asks for the slot's trigger key with 0x52 0x18 and repeats every 10 ms until the
            // reply echoes command, sub-command and slot number; the loop ends only on that echo.
            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x18 || GetFeatureData[3] != Convert.ToByte((int)MacroNumber))
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = Convert.ToByte((int)MacroNumber);
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            };

            // Reply bytes 5 and 6 must both differ from 0xFF for the macro to be read; if either
            // is 0xFF the slot counts as empty, which is the state DeleteMacro and Reset write
            // with 0xFF in byte 5.
            if (GetFeatureData[5] != 255 && GetFeatureData[6] != 255)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x53;
                // 0x53 0xFF asks for the macro length. The retry below stops after five more
                // attempts, and MacroLength is then taken from byte 5 of whatever reply is in
                // GetFeatureData, matched or not.
                SetFeatureData[2] = 0xFF;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);


                int count = 0;
                while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0xFF)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0xFF;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    Thread.Sleep(10);
                    count++;
                    if (count == 5)
                        break;
                };

                // MacroLength_temp is a working copy; the first block request asks for the smaller
                // of MacroLength and 10 entries, so 23 gives 10 and 7 gives 7.
                MacroLength = GetFeatureData[5];
                int MacroLength_temp = MacroLength;
                int Count = 1;
                //第一包特別
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x53;
                SetFeatureData[2] = 0x10;
                if (MacroLength_temp >= 10)
                {
                    SetFeatureData[3] = 10;
                }
                else
                {
                    SetFeatureData[3] = Convert.ToByte((int)MacroLength_temp);
                }

                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                count = 0;
                // Same five-attempt limit as the length query; after it, bytes 5 to 44 of the last
                // reply become block 0 whether or not the echo matched.
                while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0x10)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x10;
                    if (MacroLength_temp >= 10)
                    {
                        SetFeatureData[3] = 10;
                    }
                    else
                    {
                        SetFeatureData[3] = Convert.ToByte((int)MacroLength_temp);
                    }
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                    count++;
                    if (count == 5)
                        break;
                };
                // Block 0 comes from bytes 5 to 44 of the 0x53 0x10 reply, the same positions
                // SetMacro fills when sending.
                for (int i = 5; i < 45; i++)
                {
                    MacroData[0][i - 5] = GetFeatureData[i];
                }
                MacroLength_temp -= 10;

                Count = 1;
                // Blocks 1 to 19 are always requested, nineteen packets of 0x53 0x11 with count
                // 10, whatever the macro length, so blocks past the end of a short macro hold
                // whatever the device returns for them. Count here is the block index; the
                // lowercase count above is the retry counter.
                for (; Count < 20; Count++)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    // Both buffers are cleared before each block request, so if a read writes
                    // nothing the zeroed bytes fail the echo test instead of repeating the
                    // previous block.
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 10;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    while (GetFeatureData[1] != 0x53 || GetFeatureData[2] != 0x11)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x53;
                        SetFeatureData[2] = 0x11;
                        SetFeatureData[3] = 10;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        Thread.Sleep(10);
                        // A reply of 0xFF 0xAA in bytes 1 and 2 also ends this wait, and its bytes
                        // 5 to 44 are then copied into the block like a normal reply. Any other
                        // mismatch repeats the request after 10 ms, with no attempt limit.
                        if (GetFeatureData[1] == 0XFF && GetFeatureData[2] == 0XAA)
                        {
                            break;
                        }
                    };
                    for (int i = 5; i < 45; i++)
                    {
                        MacroData[Count][i - 5] = GetFeatureData[i];
                    }
                    MacroLength_temp -= 10;
                }
            }
        }

        /// <summary>
        /// 取得巨集
        /// </summary>
        public void GetButtonData()
        {
            // Reads the trigger key of slot MacroNumber with 0x52 0x18, retrying every 10 ms until
            // bytes 1 to 3 echo the request. The key is reply byte 5; it goes to MacroKeyIndexReal
            // and MacroKeyIndexPre on every call, and SetMacro later sends MacroKeyIndexPre back
            // as the trigger key.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = Convert.ToByte((int)MacroNumber);
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x18 || GetFeatureData[3] != Convert.ToByte((int)MacroNumber))
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = Convert.ToByte((int)MacroNumber);
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            }

            // Only the first call on this instance sets MacroKeyIndex, so it keeps the first key
            // read even after MacroNumber changes.
            if (bFirst)
            {
                this.MacroKeyIndex = GetFeatureData[5];
                this.bFirst = false;
            }


            this.MacroKeyIndexReal = GetFeatureData[5];

            this.MacroKeyIndexPre = GetFeatureData[5];

        }

        /// <summary>
        /// 取得巨集
        /// </summary>
        public void GetButtonDataAll()
        {

            // Collects the trigger keys of slots 0 to 29 into MacroKeyIndexReal_Array with one
            // 0x52 0x18 request per slot, each repeated every 10 ms until the reply echoes it. The
            // slot number in byte 3 is part of that check, so a reply for another slot is not
            // accepted. MacroKeyIndex, MacroKeyIndexReal and MacroKeyIndexPre are left alone.
            Array.Clear(MacroKeyIndexReal_Array, 0, 30);
            for (int i = 0; i < 30; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = Convert.ToByte((int)i);
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x18 || GetFeatureData[3] != Convert.ToByte((int)i))
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x18;
                    SetFeatureData[3] = Convert.ToByte((int)i);
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                }
                // Byte 5 of the echoed reply is the slot's trigger key, the same position
                // GetButtonData reads.
                MacroKeyIndexReal_Array[i] = GetFeatureData[5];

            }
        }

        /// <summary>
        /// 儲存
        /// </summary>
        public void Save()
        {
            // Sends 0x50 0x55 once and does not check the reply. SetMacro, DeleteMacro and Reset
            // call it after their changes; SetProfile does not call it.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        public void ReadFWVersion()
        {
            // Requests 0x12 0x20 and repeats every 10 ms until bytes 1 and 2 of the reply echo it;
            // the loop ends only on that echo.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            };
            // Each used byte becomes the character with that code, and the string is byte 11, a
            // dot, bytes 15 and 17, a dot, then bytes 21 and 23; the bytes in between are skipped.
            // If those five bytes hold the codes of '1', '0', '2', '0' and '5', Version becomes
            // "1.02.05".
            this.Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
        }

        /// <summary>
        /// 取得Profile
        /// </summary>
        public void GetProfile()
        {
            // Sends 0x52 with byte 2 left at 0 and repeats every 10 ms until reply byte 1 is 0x52;
            // only byte 1 is checked, so a 0x52 reply with any sub-command ends the wait.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            while (GetFeatureData[1] != 0x52)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
            };

            // Stored as the device sent it, with no range check; Reset wraps any value above 2
            // back to 0.
            this.Profile = GetFeatureData[5];
        }

        /// <summary>
        /// 設定Profile
        /// </summary>
        /// <param name="profile">Profile</param>
        public void SetProfile(byte profile)
        {
            // Sends 0x51 with byte 2 left at 0 from the clear and the profile in byte 5; with 0x18
            // in byte 2 the same command byte writes a macro trigger instead. The reply is not
            // checked and the Profile field is not updated, so callers such as Reset set it
            // themselves.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[5] = profile;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// 刪除Macro
        /// </summary>
        public void DeleteMacro()
        {
            // Clears slot MacroNumber by binding it to key 0xFF, the value GetMacro treats as an
            // empty slot, then saves. MacroData and the key index fields are left as they are.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = Convert.ToByte((int)MacroNumber);
            SetFeatureData[5] = 0xFF;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Save();
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            // Runs three rounds, each writing 0xFF as the trigger key of slots 0 to 29, saving,
            // then moving to the next profile. Starting from Profile = 1 the rounds clear 1,
            // switch to 2, clear 2, switch to 0, clear 0 and switch back to 1, so a start of 0, 1
            // or 2 ends where it began with all three cleared. That holds only if Profile matches
            // the active profile, for example after GetProfile.
            for (int i = 0; i < 3; i++)
            {
                for (byte j = 0; j < 30; j++)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x18;
                    // j is a byte, so it goes into byte 3 without conversion; slots run 0 to 29 as
                    // in GetButtonDataAll.
                    SetFeatureData[3] = j;
                    SetFeatureData[5] = 0xFF;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                }
                Save();
                this.Profile += 1;
                if (this.Profile > 2)
                {
                    this.Profile = 0;
                }
                // SetProfile switches the device, which makes the next round's slot writes land on
                // the new profile.
                SetProfile(this.Profile);
            }
        }

        /// <summary>
        /// Reset GK41 Lite
        /// </summary>
        public void Reset_Command()
        {
            // Sends three packets with 10 ms pauses: 0x41 0x03, then 0x50 0x10 with 1 in byte 5,
            // then 0x41 0x00, the same packet as DisableRemoteControl. Replies are read but not
            // checked. MacroNumber returns to slot 0 afterwards, while Profile, MacroData and the
            // key index fields are left unchanged.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x3;        //GK41 Lite Reset Command
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x10;        //GK41 Lite Reset Command
            SetFeatureData[5] = 0x01;        //GK41 Lite Reset Command
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x0;        //GK41 Lite Reset Command
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);
            MacroNumber = 0;
        }
    }
}
