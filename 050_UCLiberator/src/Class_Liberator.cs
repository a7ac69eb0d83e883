/*
 * Drives up to four numbered devices through one HID handle. It detects which product type is
 * attached and opens it, then trades 65-byte output and input reports to read firmware version,
 * UUID and connected count, to reset or save a unit, and to write or read per-button macros. Each
 * plain method builds its request in the shared SetFeatureData buffer, writes it, reads the reply
 * into GetFeatureData and checks the echoed header bytes, often retrying; each _C twin hands the
 * same job to Liberator_Class instead. The IsWritting flag and a named mutex keep
 * ConnectNumber_Polling, an endless loop, from interleaving its count query with these
 * transactions. When the count grows, that loop calls GetDeviceData, which restores the unit's
 * stored profile or rebuilds one from macros read off the device, then files it in the shared
 * DataCenter folders.
 */
using Newtonsoft.Json.Linq;
using PelravelHid;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using static System.Net.Mime.MediaTypeNames;

namespace UC_Liberator
{
    /// <summary>
    /// Holds one open device handle and two shared 65-byte report buffers. Every method that writes
    /// SetFeatureData and then reads GetFeatureData assumes no other thread touches those buffers
    /// between its write and its read, so only one transaction may be in flight at a time.
    /// </summary>
    public class Class_Liberator
    {
        /// <summary>
        /// The Global\ prefix puts this mutex in the global namespace, so any process that opens a
        /// mutex of the same name contends for it, not just threads of this instance. Mutex
        /// ownership is per thread and recursive: the thread that calls WaitOne must make the
        /// matching ReleaseMutex. Releasing a mutex the thread does not own throws
        /// ApplicationException, which is why several finally blocks wrap the release in an empty
        /// catch.
        /// </summary>
        private static Mutex mutex = new Mutex(false, @"Global\LiberatorMutex");

        /// <summary>
        /// Values 0–2 equal both the row number and column 1 of the matching MouseArr row, so a
        /// MouseIndex cast to int selects that row.
        /// </summary>
        public enum MouseIndex
        {
            LeftButton = 0, RightButton = 1, MiddleButton = 2
        }
        /// <summary>
        /// Each row is six bytes. Column 2 holds 1, 2 or 3, the same Key_2 values that GetMacro
        /// labels Left, Right and Middle for page 0x02. Columns 3 and 4 hold 0x09 and 0x02, the
        /// Key_1 and Page that AddDefaultMacro writes for a mouse-button step.
        /// </summary>
        public byte[,] MouseArr = new byte[3, 6]
        {
            {0,0,1,0x09,0x02,0},//LeftClick
            {0,1,2,0x09,0x02,0},//RightClick
            {0,2,3,0x09,0x02,0},//MiddleClick
        };

        /// <summary>
        /// Has 103 rows of six bytes. GetMacro and GetMacro_C search it by column 2: they find the
        /// row whose column 2 equals the Key_2 read from the device and pass that row's column 1 to
        /// Scan2Hid.GetKeyNameFromHid. Most rows repeat one value in both columns; where the
        /// columns differ the lookup translates, e.g. a Key_2 of 187 finds the row holding 42 in
        /// column 1. Column 4 is 0x07 in most rows, the page value those readers treat as a
        /// keyboard step.
        /// </summary>
        public byte[,] KeyArr_US = new byte[103, 6]
        {
            {0,41,41,0x00,0x07,0},
            {0,58,58,0x00,0x07,0},
            {0,59,59,0x00,0x07,0},
            {0,60,60,0x00,0x07,0},
            {0,61,61,0x00,0x07,0},
            {0,62,62,0x00,0x07,0},
            {0,63,63,0x00,0x07,0},
            {0,64,64,0x00,0x07,0},
            {0,65,65,0x00,0x07,0},
            {0,66,66,0x00,0x07,0},
            {0,67,67,0x00,0x07,0},
            {0,68,68,0x00,0x07,0},
            {0,69,69,0x00,0x07,0},
            {0,70,70,0x00,0x07,0},
            {0,71,71,0x00,0x07,0},
            {0,72,72,0x00,0x07,0},
            {0,53,53,0x00,0x07,0},
            {0,30,30,0x00,0x07,0},
            {0,31,31,0x00,0x07,0},
            {0,32,32,0x00,0x07,0},
            {0,33,33,0x00,0x07,0},
            {0,34,34,0x00,0x07,0},
            {0,35,35,0x00,0x07,0},
            {0,36,36,0x00,0x07,0},
            {0,37,37,0x00,0x07,0},
            {0,38,38,0x00,0x07,0},
            {0,39,39,0x00,0x07,0},
            {0,45,45,0x00,0x07,0},
            {0,46,46,0x00,0x07,0},
            {0,42,187,0x00,0x07,0},
            {0,73,73,0x00,0x07,0},
            {0,74,74,0x00,0x07,0},
            {0,75,75,0x00,0x07,0},
            {0,43,43,0x00,0x07,0},
            {0,20,20,0x00,0x07,0},
            {0,26,26,0x00,0x07,0},
            {0,8,8,0x00,0x07,0},
            {0,21,21,0x00,0x07,0},
            {0,23,23,0x00,0x07,0},
            {0,28,28,0x00,0x07,0},
            {0,24,24,0x00,0x07,0},
            {0,12,12,0x00,0x07,0},
            {0,18,18,0x00,0x07,0},
            {0,19,19,0x00,0x07,0},
            {0,47,47,0x00,0x07,0},
            {0,48,48,0x00,0x07,0},
            {0,49,49,0x00,0x07,0},
            {0,76,42,0x00,0x07,0},
            {0,77,77,0x00,0x07,0},
            {0,78,78,0x00,0x07,0},
            {0,57,57,0x00,0x07,0},
            {0,4,4,0x00,0x07,0},
            {0,22,22,0x00,0x07,0},
            {0,7,7,0x00,0x07,0},
            {0,9,9,0x00,0x07,0},
            {0,10,10,0x00,0x07,0},
            {0,11,11,0x00,0x07,0},
            {0,13,13,0x00,0x07,0},
            {0,14,14,0x00,0x07,0},
            {0,15,15,0x00,0x07,0},
            {0,51,51,0x00,0x07,0},
            {0,52,52,0x07,0x00,0},
            {0,225,225,0x00,0x07,0},
            {0,29,29,0x00,0x07,0},
            {0,27,27,0x00,0x07,0},
            {0,6,6,0x00,0x07,0},
            {0,25,25,0x00,0x07,0},
            {0,5,5,0x00,0x07,0},
            {0,17,17,0x00,0x07,0},
            {0,16,16,0x00,0x07,0},
            {0,54,54,0x00,0x07,0},
            {0,55,55,0x00,0x07,0},
            {0,56,56,0x00,0x07,0},
            {0,229,229,0x00,0x07,0},
            {0,82,82,0x00,0x07,0},
            {0,224,224,0x00,0x07,0},
            {0,227,228,0x00,0x07,0},
            {0,226,226,0x00,0x07,0},
            {0,44,205,0x00,0x07,0},
            {0,230,230,0x00,0x07,0},
            {0,228,228,0x00,0x07,0},
            {0,80,80,0x00,0x07,0},
            {0,81,81,0x00,0x07,0},
            {0,79,79,0x00,0x07,0},
            {0,40,40,0x00,0x07,0},
            {0,231,231,0x00,0x07,0},
            {0,83,131,0x00,0x07,0},
            {0,84,84,0x00,0x07,0},
            {0,85,37,0x00,0x07,0},
            {0,86,86,0x00,0x07,0},
            {0,95,95,0x00,0x07,0},
            {0,96,96,0x00,0x07,0},
            {0,97,97,0x00,0x07,0},
            {0,87,87,0x00,0x07,0},
            {0,92,92,0x00,0x07,0},
            {0,93,93,0x00,0x07,0},
            {0,94,94,0x00,0x07,0},
            {0,89,89,0x00,0x07,0},
            {0,90,90,0x00,0x07,0},
            {0,91,91,0x00,0x07,0},
            {0,88,88,0x00,0x07,0},
            {0,98,98,0x00,0x07,0},
            {0,99,85,0x00,0x07,0},
        };
        //Keyboard Number : 103,EU1:50,EU2:100

        public enum KeyIndex
        {
            /// <summary>
            /// Each KeyIndex member is a key's value in the same numbering as column 1 of
            /// KeyArr_US, e.g. CLK_A = 4 and CLK_Enter = 40. Several members share a value:
            /// CLK_Backslash and CLK_JP2 are both 49, and CLK_Backslash_LP_TKL, CLK_EU1 and
            /// CLK_JP2_Elite are all 50. C# allows this, but converting such a value back with
            /// ToString or Enum.GetName may return any one of the sharing names, so compare
            /// numbers, not names.
            /// </summary>
            CLK_Escape = 41,
            CLK_F1 = 58,
            CLK_F2 = 59,
            CLK_F3 = 60,
            CLK_F4 = 61,
            CLK_F5 = 62,
            CLK_F6 = 63,
            CLK_F7 = 64,
            CLK_F8 = 65,
            CLK_F9 = 66,
            CLK_F10 = 67,
            CLK_F11 = 68,
            CLK_F12 = 69,
            CLK_GraveAccentAndTilde = 53,
            CLK_1 = 30,
            CLK_2 = 31,
            CLK_3 = 32,
            CLK_4 = 33,
            CLK_5 = 34,
            CLK_6 = 35,
            CLK_7 = 36,
            CLK_8 = 37,
            CLK_9 = 38,
            CLK_0 = 39,
            CLK_MinusAndUnderscore = 45,
            CLK_EqualsAndPlus = 46,
            CLK_Backspace = 42,
            CLK_Tab = 43,
            CLK_CapsLock = 57,
            CLK_LeftShift = 225,
            CLK_LeftCtrl = 224,
            CLK_LeftGui = 227,
            CLK_LeftAlt = 226,
            CLK_Enter = 40,
            CLK_RightShift = 229,
            CLK_RightCtrl = 228,
            CLK_RightAlt = 230,
            CLK_Space = 44,
            CLK_PrintScreen = 70,
            CLK_ScrollLock = 71,
            CLK_PauseBreak = 72,
            CLK_Insert = 73,
            CLK_Home = 74,
            CLK_PageUp = 75,
            CLK_Delete = 76,
            CLK_End = 77,
            CLK_PageDown = 78,
            CLK_UpArrow = 82,
            CLK_DownArrow = 81,
            CLK_LeftArrow = 80,
            CLK_RightArrow = 79,
            CLK_A = 4,
            CLK_B = 5,
            CLK_C = 6,
            CLK_D = 7,
            CLK_E = 8,
            CLK_F = 9,
            CLK_G = 10,
            CLK_H = 11,
            CLK_I = 12,
            CLK_J = 13,
            CLK_K = 14,
            CLK_L = 15,
            CLK_M = 16,
            CLK_N = 17,
            CLK_O = 18,
            CLK_P = 19,
            CLK_Q = 20,
            CLK_R = 21,
            CLK_S = 22,
            CLK_T = 23,
            CLK_U = 24,
            CLK_V = 25,
            CLK_W = 26,
            CLK_X = 27,
            CLK_Y = 28,
            CLK_Z = 29,
            CLK_BracketLeft = 47,
            CLK_BracketRight = 48,
            CLK_SemicolonAndColon = 51,
            CLK_ApostropheAndDoubleQuote = 52,
            CLK_CommaAndLessThan = 54,
            CLK_PeriodAndBiggerThan = 55,
            CLK_SlashAndQuestionMark = 56,
            CLK_Backslash = 49,
            CLK_Backslash_LP_TKL = 50,
            CLK_NumLock = 83,
            CLK_Keypad0 = 98,
            CLK_Keypad1 = 89,
            CLK_Keypad2 = 90,
            CLK_Keypad3 = 91,
            CLK_Keypad4 = 92,
            CLK_Keypad5 = 93,
            CLK_Keypad6 = 94,
            CLK_Keypad7 = 95,
            CLK_Keypad8 = 96,
            CLK_Keypad9 = 97,
            CLK_KeypadEnter = 88,
            CLK_KeypadPlus = 87,
            CLK_KeypadMinus = 86,
            CLK_KeypadAsterisk = 85,
            CLK_KeypadSlash = 84,
            CLK_KeypadComma = 99,
            CLK_RightGui = 231,
            CLK_EU1 = 50,
            CLK_EU2 = 100,
            /// <summary>
            /// The JP members use 135–139. No KeyArr_US row holds these values in either column, so
            /// a macro step carrying one of them gets no key name from the table lookup.
            /// </summary>
            CLK_JP1 = 137,
            CLK_JP2 = 49,
            CLK_JP2_Elite = 50,
            CLK_JP3 = 135,
            CLK_JP4 = 139,
            CLK_JP5 = 138,
            CLK_JP6 = 136
        }

        public enum KeyName
        {
            /// <summary>
            /// KeyName lists codes 1–231 in the numbering of the USB HID keyboard/keypad usage page
            /// (A = 4, Enter = 40, LeftControl = 224). It has gaps where that page defines nothing,
            /// at 165–175 and 222–223.
            /// </summary>
            KEYBOARD_ERROR_ROLLOVER = 1,
            KEYBOARD_POST_FAIL = 2,
            KEYBOARD_ERROR_UNDEFINED = 3,
            KEYBOARD_A_AND_A = 4,
            KEYBOARD_B_AND_B = 5,
            KEYBOARD_C_AND_C = 6,
            KEYBOARD_D_AND_D = 7,
            KEYBOARD_E_AND_E = 8,
            KEYBOARD_F_AND_F = 9,
            KEYBOARD_G_AND_G = 10,
            KEYBOARD_H_AND_H = 11,
            KEYBOARD_I_AND_I = 12,
            KEYBOARD_J_AND_J = 13,
            KEYBOARD_K_AND_K = 14,
            KEYBOARD_L_AND_L = 15,
            KEYBOARD_M_AND_M = 16,
            KEYBOARD_N_AND_N = 17,
            KEYBOARD_O_AND_O = 18,
            KEYBOARD_P_AND_P = 19,
            KEYBOARD_Q_AND_Q = 20,
            KEYBOARD_R_AND_R = 21,
            KEYBOARD_S_AND_S = 22,
            KEYBOARD_T_AND_T = 23,
            KEYBOARD_U_AND_U = 24,
            KEYBOARD_V_AND_V = 25,
            KEYBOARD_W_AND_W = 26,
            KEYBOARD_X_AND_X = 27,
            KEYBOARD_Y_AND_Y = 28,
            KEYBOARD_Z_AND_Z = 29,
            KEYBOARD_1_AND_EXCLAMATION_POINT = 30,
            KEYBOARD_2_AND_AT = 31,
            KEYBOARD_3_AND_POUND = 32,
            KEYBOARD_4_AND_DOLLAR = 33,
            KEYBOARD_5_AND_PERCENT = 34,
            KEYBOARD_6_AND_CARAT = 35,
            KEYBOARD_7_AND_AMPERSAND = 36,
            KEYBOARD_8_AND_ASTERISK = 37,
            KEYBOARD_9_AND_LEFT_PAREN = 38,
            KEYBOARD_0_AND_RIGHT_PAREN = 39,
            KEYBOARD_ENTER = 40,
            KEYBOARD_ESCAPE = 41,
            KEYBOARD_DELETE = 42,
            KEYBOARD_TAB = 43,
            KEYBOARD_SPACEBAR = 44,
            KEYBOARD_MINUS_AND_UNDERSCORE = 45,
            KEYBOARD_EQUALS_AND_PLUS = 46,
            KEYBOARD_LEFT_BRACKET_AND_LEFT_CURLY_BRACE = 47,
            KEYBOARD_RIGHT_BRACKET_AND_RIGHT_CURLY_BRACE = 48,
            KEYBOARD_BACKSLASH_AND_PIPE = 49,
            KEYBOARD_NON_US_POUND_AND_TILDE = 50,
            KEYBOARD_SEMICOLON_AND_COLON = 51,
            KEYBOARD_QUOTE_AND_DOUBLEQUOTE = 52,
            KEYBOARD_GRAVE_ACCENT_AND_TILDE = 53,
            KEYBOARD_COMMA_AND_LESS_THAN = 54,
            KEYBOARD_PERIOD_AND_GREATER_THAN = 55,
            KEYBOARD_SLASH_AND_QUESTION_MARK = 56,
            KEYBOARD_CAPS_LOCK = 57,
            KEYBOARD_F1 = 58,
            KEYBOARD_F2 = 59,
            KEYBOARD_F3 = 60,
            KEYBOARD_F4 = 61,
            KEYBOARD_F5 = 62,
            KEYBOARD_F6 = 63,
            KEYBOARD_F7 = 64,
            KEYBOARD_F8 = 65,
            KEYBOARD_F9 = 66,
            KEYBOARD_F10 = 67,
            KEYBOARD_F11 = 68,
            KEYBOARD_F12 = 69,
            KEYBOARD_PRINTSCREEN = 70,
            KEYBOARD_SCROLL_LOCK = 71,
            KEYBOARD_PAUSE = 72,
            KEYBOARD_INSERT = 73,
            KEYBOARD_HOME = 74,
            KEYBOARD_PAGE_UP = 75,
            KEYBOARD_DELETE_FORWARD = 76,
            KEYBOARD_END = 77,
            KEYBOARD_PAGE_DOWN = 78,
            KEYBOARD_RIGHTARROW = 79,
            KEYBOARD_LEFTARROW = 80,
            KEYBOARD_DOWNARROW = 81,
            KEYBOARD_UPARROW = 82,
            KEYPAD_NUM_LOCK_AND_CLEAR = 83,
            KEYPAD_DIVIDE = 84,
            KEYPAD_MULTIPLY = 85,
            KEYPAD_SUBTRACT = 86,
            KEYPAD_ADD = 87,
            KEYPAD_ENTER = 88,
            KEYPAD_1_AND_END = 89,
            KEYPAD_2_AND_DOWN_ARROW = 90,
            KEYPAD_3_AND_PAGE_DOWN = 91,
            KEYPAD_4_AND_LEFT_ARROW = 92,
            KEYPAD_5 = 93,
            KEYPAD_6_AND_RIGHT_ARROW = 94,
            KEYPAD_7_AND_HOME = 95,
            KEYPAD_8_AND_UP_ARROW = 96,
            KEYPAD_9_AND_PAGE_UP = 97,
            KEYPAD_0_AND_INSERT = 98,
            KEYPAD_PERIOD_AND_DELETE = 99,
            KEYBOARD_NON_US_BACKSLASH_AND_PIPE = 100,
            KEYBOARD_APPLICATION = 101,
            KEYBOARD_POWER = 102,
            KEYPAD_EQUALS = 103,
            KEYBOARD_F13 = 104,
            KEYBOARD_F14 = 105,
            KEYBOARD_F15 = 106,
            KEYBOARD_F16 = 107,
            KEYBOARD_F17 = 108,
            KEYBOARD_F18 = 109,
            KEYBOARD_F19 = 110,
            KEYBOARD_F20 = 111,
            KEYBOARD_F21 = 112,
            KEYBOARD_F22 = 113,
            KEYBOARD_F23 = 114,
            KEYBOARD_F24 = 115,
            KEYBOARD_EXECUTE = 116,
            KEYBOARD_HELP = 117,
            KEYBOARD_MENU = 118,
            KEYBOARD_SELECT = 119,
            KEYBOARD_STOP = 120,
            KEYBOARD_AGAIN = 121,
            KEYBOARD_UNDO = 122,
            KEYBOARD_CUT = 123,
            KEYBOARD_COPY = 124,
            KEYBOARD_PASTE = 125,
            KEYBOARD_FIND = 126,
            KEYBOARD_MUTE = 127,
            KEYBOARD_VOLUME_UP = 128,
            KEYBOARD_VOLUME_DOWN = 129,
            KEYBOARD_LOCKING_CAPS_LOCK = 130,
            KEYBOARD_LOCKING_NUM_LOCK = 131,
            KEYBOARD_LOCKING_SCROLL_LOCK = 132,
            KEYPAD_COMMA = 133,
            KEYPAD_EQUAL_SIGN = 134,
            KEYBOARD_INTERNATIONAL1 = 135,
            KEYBOARD_INTERNATIONAL2 = 136,
            KEYBOARD_INTERNATIONAL3 = 137,
            KEYBOARD_INTERNATIONAL4 = 138,
            KEYBOARD_INTERNATIONAL5 = 139,
            KEYBOARD_INTERNATIONAL6 = 140,
            KEYBOARD_INTERNATIONAL7 = 141,
            KEYBOARD_INTERNATIONAL8 = 142,
            KEYBOARD_INTERNATIONAL9 = 143,
            KEYBOARD_LANG1 = 144,
            KEYBOARD_LANG2 = 145,
            KEYBOARD_LANG3 = 146,
            KEYBOARD_LANG4 = 147,
            KEYBOARD_LANG5 = 148,
            KEYBOARD_LANG6 = 149,
            KEYBOARD_LANG7 = 150,
            KEYBOARD_LANG8 = 151,
            KEYBOARD_LANG9 = 152,
            KEYBOARD_ALTERNATE_ERASE = 153,
            KEYBOARD_SYSREQ_SLASH_ATTENTION = 154,
            KEYBOARD_CANCEL = 155,
            KEYBOARD_CLEAR = 156,
            KEYBOARD_PRIOR = 157,
            KEYBOARD_RETURN = 158,
            KEYBOARD_SEPARATOR = 159,
            KEYBOARD_OUT = 160,
            KEYBOARD_OPER = 161,
            KEYBOARD_CLEAR_SLASH_AGAIN = 162,
            KEYBOARD_CRSEL_SLASH_PROPS = 163,
            KEYBOARD_EXSEL = 164,
            KEYPAD_00 = 176,
            KEYPAD_000 = 177,
            THOUSANDS_SEPARATOR = 178,
            DECIMAL_SEPARATOR = 179,
            CURRENCY_UNIT = 180,
            CURRENCY_SUBUNIT = 181,
            KEYPAD_LEFT_PAREN = 182,
            KEYPAD_RIGHT_PAREN = 183,
            KEYPAD_LEFT_CURLY_BRACE = 184,
            KEYPAD_RIGHT_CURLY_BRACE = 185,
            KEYPAD_TAB = 186,
            KEYPAD_BACKSPACE = 187,
            KEYPAD_A = 188,
            KEYPAD_B = 189,
            KEYPAD_C = 190,
            KEYPAD_D = 191,
            KEYPAD_E = 192,
            KEYPAD_F = 193,
            KEYPAD_XOR = 194,
            KEYPAD_CARAT = 195,
            KEYPAD_PERCENT = 196,
            KEYPAD_LESS_THAN = 197,
            KEYPAD_GREATER_THAN = 198,
            KEYPAD_AMPERSAND = 199,
            KEYPAD_DOUBLEAMPERSAND = 200,
            KEYPAD_PIPE = 201,
            KEYPAD_DOUBLEPIPE = 202,
            KEYPAD_COLON = 203,
            KEYPAD_POUND_SIGN = 204,
            KEYPAD_SPACE = 205,
            KEYPAD_AT_SIGN = 206,
            KEYPAD_EXCLAMATION_POINT = 207,
            KEYPAD_MEMORY_STORE = 208,
            KEYPAD_MEMORY_RECALL = 209,
            KEYPAD_MEMORY_CLEAR = 210,
            KEYPAD_MEMORY_ADD = 211,
            KEYPAD_MEMORY_SUBTRACT = 212,
            KEYPAD_MEMORY_MULTIPLY = 213,
            KEYPAD_MEMORY_DIVIDE = 214,
            KEYPAD_PLUS_SLASH_MINUS = 215,
            KEYPAD_CLEAR = 216,
            KEYPAD_CLEAR_ENTRY = 217,
            KEYPAD_BINARY = 218,
            KEYPAD_OCTAL = 219,
            KEYPAD_DECIMAL = 220,
            KEYPAD_HEXADECIMAL = 221,
            KEYBOARD_LEFT_CONTROL = 224,
            KEYBOARD_LEFT_SHIFT = 225,
            KEYBOARD_LEFT_ALT = 226,
            KEYBOARD_LEFT_GUI = 227,
            KEYBOARD_RIGHT_CONTROL = 228,
            KEYBOARD_RIGHT_SHIFT = 229,
            KEYBOARD_RIGHT_ALT = 230,
            KEYBOARD_RIGHT_GUI = 231,
            /// <summary>
            /// These four mouse entries continue past the last modifier, 231. No KeyArr_US row
            /// holds 232–235, so the keyboard-name lookup never yields them.
            /// </summary>
            MOUSE_LEFT = 232,
            MOUSE_RIGHT = 233,
            MOUSE_MIDDLE = 234,
            MOUSE_ALL = 235,
        }

        /// <summary>
        /// Set by Init or Init_C and passed to every read and write; IntPtr.Zero means nothing is
        /// open. All units share this one handle, and the page or number byte inside each request
        /// chooses the target unit.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Number of macro slots per button. It bounds the write and read loops, and the slot is
        /// packed into the high nibble of one byte as index * 16 + step. With 15, the largest slot
        /// is 14, which gives 224 + 15 = 239. A value of 17 or more would let Convert.ToByte
        /// overflow, since slot 16 gives 256.
        /// </summary>
        public int Macro_Max = 15;
        /// <summary>
        /// Each transaction method raises this flag before it touches the shared buffers and lowers
        /// it when it finishes, and ConnectNumber_Polling skips its query while it is true. It is a
        /// plain field, neither volatile nor locked, so it only narrows collisions; the named
        /// mutex, in the methods that take it, is what serialises access.
        /// </summary>
        public bool IsWritting = false;// To ignore connect number write
        public MainUI.EnumLiberatorNumber CurrentControlDevice;

        /// <summary>
        /// Vendor and product ID pairs that are passed to HID_Basic for the three product types.
        /// The _IAP pairs form a second set, and CheckMainDevice probes only the GP10 one.
        /// </summary>
        public ushort VID_GP10 = 3504;
        public ushort PID_GP10 = 19522;
        public ushort VID_GP11 = 3504;
        public ushort PID_GP11 = 59960;
        public ushort VID_GP12 = 3504;
        public ushort PID_GP12 = 16577;
        public ushort VID_GP10_IAP = 1046;
        public ushort PID_GP10_IAP = 16128;
        public ushort VID_GP11_IAP = 1046;
        public ushort PID_GP11_IAP = 64056;
        public ushort VID_GP12_IAP = 1046;
        public ushort PID_GP12_IAP = 61633;

        public string Version = "";
        /// <summary>
        /// Every request method builds its outgoing report in place in this buffer. Index 0 is
        /// never written and stays 0 after Array.Clear; in Windows HID writes the first byte
        /// carries the report ID, so the payload starts at index 1 and all 65 bytes are always
        /// sent.
        /// </summary>
        public byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// ReadDeviceInput fills this reply buffer. Methods check the header in bytes 1–4 before
        /// they use bytes 5 onward. Not every method clears the buffer first, so between calls it
        /// holds whatever the previous reply left.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        /// <summary>
        /// Used only to turn a keyboard code from KeyArr_US column 1 into a display name when
        /// macros are read back.
        /// </summary>
        public ScanCodeToHID Scan2Hid = new ScanCodeToHID();



        /// <summary>
        /// Never returns, so it must run on a thread of its own, not the UI thread. Each pass
        /// queries how many units are connected and reacts to a change. On a drop it clears
        /// per-slot init flags and moves the UI selection back to the first device. On a rise it
        /// checks every connected unit for a firmware update and, only if none needs one, loads the
        /// new slots through GetDeviceData. A reading of 0, or one equal to
        /// DataCenter.DeviceConnectNumber, changes nothing.
        /// </summary>
        public void ConnectNumber_Polling()
        {
            // Only a thread abort ends this loop; any other exception is logged and the loop goes
            // on.
            while (true)
            {
                try
                {

                    // The query is skipped while another transaction holds the buffers or while
                    // DataCenter.InUI is false.
                    if (IsWritting == false && DataCenter.InUI == true)
                    {

                        // GetConnectNumber takes no lock itself, so the caller holds the named
                        // mutex around it. If it throws, this release is skipped and the finally
                        // block below releases instead.
                        mutex.WaitOne();
                        int conN = GetConnectNumber();
                        mutex.ReleaseMutex();

                        // With a GP11 main device, the rest of the code never sees more than two
                        // units, e.g. a raw reading of 4 becomes 2.
                        if (DataCenter.MainDeviceType == MainUI.EnumLiberatorType.GP11 && conN > 2)
                        {
                            conN = 2;
                        }

                        // A reading of 0 is ignored rather than treated as everything unplugged.
                        // GetConnectNumber returns the cached count when both of its attempts
                        // fail, so a failed query also counts as no change here.
                        if ((conN != DataCenter.DeviceConnectNumber) && conN != 0)
                        {

                            EX_Log.Print("Old Connect Number : " + DataCenter.DeviceConnectNumber);
                            EX_Log.Print("New Connect Number : " + conN);


                            // The count is stored before ChangeDeviceSelect_UI is called, so that
                            // call runs with the new value already in DataCenter.
                            if (DataCenter.DeviceConnectNumber > conN)//減少
                            {
                                DataCenter.DeviceConnectNumber = conN;
                                DataCenter._MainUI.ChangeDeviceSelect_UI();
                                // Slots at or beyond the new count lose their init flag. Going
                                // from 4 to 2 clears IsDeviceInit[2] and [3] and leaves [0] and
                                // [1] as they were.
                                for (int i = 0; i < 4; i++)
                                {
                                    if ((i < conN) == false)
                                        DataCenter.IsDeviceInit[i] = false;
                                }

                                // If the selected device is now past the count (e.g. D3 selected
                                // and conN 2), the Device1 button is checked on the UI thread.
                                // Invoke blocks this thread until that is done, and any handler
                                // reacting to the button change runs synchronously there.
                                if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D2 && conN < 2)
                                {
                                    DataCenter._MainUI.Dispatcher.Invoke(() =>
                                    {

                                        DataCenter._MainUI.DeviceSelect_Device1_Button.IsChecked = true;
                                    });
                                }
                                else if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D3 && conN < 3)
                                {
                                    DataCenter._MainUI.Dispatcher.Invoke(() =>
                                    {
                                        DataCenter._MainUI.DeviceSelect_Device1_Button.IsChecked = true;
                                    });
                                }
                                else if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D4 && conN < 4)
                                {
                                    DataCenter._MainUI.Dispatcher.Invoke(() =>
                                    {
                                        DataCenter._MainUI.DeviceSelect_Device1_Button.IsChecked = true;
                                    });
                                }
                            }
                            else if (DataCenter.DeviceConnectNumber < conN)//增加
                            {
                                // oldNum is kept so that only the slots above the previous count
                                // are loaded later; going from 1 to 3 loads devices 2 and 3.
                                int oldNum = DataCenter.DeviceConnectNumber;
                                DataCenter.DeviceConnectNumber = conN;
                                DataCenter._MainUI.ChangeDeviceSelect_UI();

                                bool needupdate = false;
                                string needupdatetring = "";
                                // The message text is reset with BeginInvoke here and may be
                                // extended by a second BeginInvoke below. Both queue at the same
                                // default priority, and the dispatcher runs same-priority
                                // operations in order, so the append always follows the reset.
                                DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._MainUI.FWUpdate_MessageBoc_Textblock.Text = (string)DataCenter._MainUI.TryFindResource("T_Liberator_Update_1");
                                }));
                                // Every connected slot is checked, not only the new ones. The
                                // labels are joined into a string such as "1st/3rd" when devices 1
                                // and 3 need firmware.
                                if (Liberator_Device.CheckFWUpdate(MainUI.EnumLiberatorNumber.D1, DataCenter.MainDeviceType))
                                {
                                    needupdate = true;
                                    needupdatetring = "1st";
                                }

                                // These nested checks test DataCenter.DeviceConnectNumber, which
                                // already holds conN, so the slots checked follow the new count.
                                if (DataCenter.DeviceConnectNumber >= 2)
                                    if (Liberator_Device.CheckFWUpdate(MainUI.EnumLiberatorNumber.D2, DataCenter.MainDeviceType))
                                    {
                                        needupdate = true;
                                        if (needupdatetring != "")
                                            needupdatetring += "/2nd";
                                        else
                                            needupdatetring = "2nd";
                                    }
                                if (DataCenter.DeviceConnectNumber >= 3)
                                    if (Liberator_Device.CheckFWUpdate(MainUI.EnumLiberatorNumber.D3, DataCenter.MainDeviceType))
                                    {
                                        needupdate = true;
                                        if (needupdatetring != "")
                                            needupdatetring += "/3rd";
                                        else
                                            needupdatetring = "3rd";
                                    }

                                if (DataCenter.DeviceConnectNumber >= 4)
                                    if (Liberator_Device.CheckFWUpdate(MainUI.EnumLiberatorNumber.D4, DataCenter.MainDeviceType))
                                    {
                                        needupdate = true;
                                        if (needupdatetring != "")
                                            needupdatetring += "/4th";
                                        else
                                            needupdatetring = "4th";
                                    }


                                // When any unit needs firmware, the update prompt is shown and no
                                // GetDeviceData call is made on this pass. DeviceConnectNumber
                                // already holds the new count, so later passes see no change, and
                                // this loop does not load the new slots until the count changes
                                // again.
                                if (needupdate)
                                {
                                    DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                                    {

                                        DataCenter._MainUI.FWUpdate_MessageBoc_Textblock.Text += " " + needupdatetring + " " + (string)DataCenter._MainUI.TryFindResource("T_Liberator_Update_2");
                                        DataCenter._MainUI.FWUpdateMessage_Canvas.Visibility = Visibility.Visible;
                                    }));
                                }
                                else
                                {
                                    // i runs 1-based from oldNum + 1 to conN, matching
                                    // GetDeviceData's device numbers, while IsDeviceInit is
                                    // indexed i - 1. With oldNum 2 and conN 4, devices 3 and 4 are
                                    // loaded and flags [2] and [3] are set.
                                    for (int i = oldNum + 1; i <= conN; i++)
                                    {
                                        //Avoid other device not apply and apply saved setting.
                                        DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            DataCenter._MainUI.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                                        }));
                                        // Runs synchronously on this polling thread between the
                                        // two queued popup changes. It performs its own HID
                                        // transactions through methods that take no mutex, and the
                                        // mutex is already released at this point.
                                        GetDeviceData(i);
                                        DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            DataCenter._MainUI.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                        }));

                                        // GetDeviceData logs and swallows its own exceptions, so
                                        // this flag is set once that call returns, whether or not
                                        // it completed.
                                        DataCenter.IsDeviceInit[i - 1] = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        EX_Log.Print("ConnectNumber_Polling : IsWriting OR Not In UI");
                        // Waits three seconds here plus the two below, five in all, while a
                        // transaction runs or the UI is not shown.
                        Thread.Sleep(3000);
                    }
                    // Every pass that does not throw ends with this two-second pause; the
                    // exception path pauses separately.
                    Thread.Sleep(2000);

                }

                catch (ThreadAbortException)
                {
                    // Only logged; at the end of this catch block the runtime raises
                    // ThreadAbortException again, which ends the loop.
                    EX_Log.Print("ConnectNumber_Polling Thread Abort");
                }
                catch (Exception ex)
                {
                    // The failing call may have thrown while IsWritting was still true. Clearing
                    // it lets the next pass run the query instead of skipping it forever.
                    IsWritting = false;
                    Thread.Sleep(2000);
                    // Logging goes to the UI thread through a blocking Invoke, so this thread
                    // waits until the dispatcher has run it.
                    DataCenter._MainUI.Dispatcher.Invoke(() =>
                    {
                        EX_Log.Print("ConnectNumber_Polling", ex);
                    });
                }

                finally
                {
                    try
                    {
                        // Covers a throw between WaitOne and ReleaseMutex. On a normal pass the
                        // mutex is already released, so this call throws ApplicationException for
                        // a mutex this thread does not own, and the empty catch absorbs it.
                        mutex.ReleaseMutex();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Probes by vendor and product ID in the fixed order GP12, GP11, GP10, GP10_IAP and
        /// returns the first type that HID_Basic reports as connected (result 1). If a GP12 and a
        /// GP10 are both attached, GP12 is returned. Error means none of the four probes returned
        /// 1. The probes run under the named mutex, and each branch releases it before returning.
        /// </summary>
        public MainUI.EnumLiberatorType CheckMainDevice()
        {
            mutex.WaitOne();
            if (HID_Basic.IsDeviceConnect(VID_GP12, PID_GP12, 0, 0) == 1)
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.GP12;
            }
            else if (HID_Basic.IsDeviceConnect(VID_GP11, PID_GP11, 0, 0) == 1)
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.GP11;
            }
            else if (HID_Basic.IsDeviceConnect(VID_GP10, PID_GP10, 0, 0) == 1)
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.GP10;
            }
            else if (HID_Basic.IsDeviceConnect(VID_GP10_IAP, PID_GP10_IAP, 0, 0) == 1)
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.GP10_IAP;
            }
            else
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.Error;
            }
        }
        /// <summary>
        /// Uses the same probe order and results as CheckMainDevice, but each check goes to
        /// Liberator_Class by type name rather than by ID pair.
        /// </summary>
        public MainUI.EnumLiberatorType CheckMainDevice_C()
        {
            mutex.WaitOne();

            if (Liberator_Class.CheckDeviceConnect("GP12") == 1)
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.GP12;
            }
            else if (Liberator_Class.CheckDeviceConnect("GP11") == 1)
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.GP11;
            }
            else if (Liberator_Class.CheckDeviceConnect("GP10") == 1)
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.GP10;
            }
            else if (Liberator_Class.CheckDeviceConnect("GP10_IAP") == 1)
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.GP10_IAP;
            }
            else
            {
                mutex.ReleaseMutex();
                return MainUI.EnumLiberatorType.Error;
            }
        }
        /// <summary>
        /// Opens a read handle for the given type, stores it in device and returns whether the
        /// stored handle is non-zero. No mutex is taken. For types other than GP10, GP11 and GP12
        /// the switch does nothing, so the result then reflects whatever handle device held before.
        /// </summary>
        public bool Init(MainUI.EnumLiberatorType Devicetype)
        {
            switch (Devicetype)
            {
                case MainUI.EnumLiberatorType.GP10:
                    device = HID_Basic.openMyDevice_Read(VID_GP10, PID_GP10, 0, 0, 1);
                    break;
                case MainUI.EnumLiberatorType.GP11:
                    device = HID_Basic.openMyDevice_Read(VID_GP11, PID_GP11, 0, 0, 1);
                    break;
                case MainUI.EnumLiberatorType.GP12:
                    device = HID_Basic.openMyDevice_Read(VID_GP12, PID_GP12, 0, 0, 1);
                    break;
            }
            if (device != IntPtr.Zero)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Does the same as Init through Liberator_Class.InitDevice, under the named mutex. An
        /// exception is logged on the UI thread and the method returns false.
        /// </summary>
        public bool Init_C(MainUI.EnumLiberatorType Devicetype)
        {
            mutex.WaitOne();
            try
            {
                switch (Devicetype)
                {
                    case MainUI.EnumLiberatorType.GP10:
                        device = Liberator_Class.InitDevice("GP10");
                        break;
                    case MainUI.EnumLiberatorType.GP11:
                        device = Liberator_Class.InitDevice("GP11");
                        break;
                    case MainUI.EnumLiberatorType.GP12:
                        device = Liberator_Class.InitDevice("GP12");
                        break;
                } 
                // The normal path releases the mutex here, before returning. The finally block
                // then calls ReleaseMutex again, which throws because this thread no longer owns
                // the mutex, and the empty catch absorbs that. On an exception path, the finally
                // release is the one that frees the mutex.
                mutex.ReleaseMutex();
                if (device != IntPtr.Zero)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                DataCenter._MainUI.Dispatcher.Invoke(() =>
                {

                    EX_Log.Print("Init_C", ex);
                });
            }
            finally
            {
                try
                {
                    mutex.ReleaseMutex();
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Reads one unit's firmware version as three dotted decimal fields from reply bytes 5–7,
        /// e.g. bytes 1, 4, 0 give "1.4.0". It sets IsWritting but takes no mutex, so callers that
        /// do not hold the lock rely on the flag alone.
        /// </summary>
        public string DeviceFWVersion(MainUI.EnumLiberatorNumber DeviceNum)
        {
            IsWritting = true;


            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);

            // The page byte selects the unit. The values 21, 37, 53 and 69 are 16 apart, 16 × n +
            // 5 for device n, the same per-unit stride that SetMacro_Command uses with bases
            // 16–64. A DeviceNum outside D1–D4 leaves the page at 0.
            byte pagenum = 0;
            switch (DeviceNum)
            {
                case MainUI.EnumLiberatorNumber.D1:
                    pagenum = 21;
                    break;
                case MainUI.EnumLiberatorNumber.D2:
                    pagenum = 37;
                    break;
                case MainUI.EnumLiberatorNumber.D3:
                    pagenum = 53;
                    break;
                case MainUI.EnumLiberatorNumber.D4:
                    pagenum = 69;
                    break;
            }
            // Bytes 1–4 form the request header. Bytes 5–8 are a fixed four-byte sequence that
            // GetConnectNumber and GetDeviceUUID also send.
            SetFeatureData[1] = pagenum;
            SetFeatureData[2] = 0;
            SetFeatureData[3] = 0x08;
            SetFeatureData[4] = 0xF5;
            SetFeatureData[5] = 0x50;
            SetFeatureData[6] = 0x79;
            SetFeatureData[7] = 0x93;
            SetFeatureData[8] = 0x68;

            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            Thread.Sleep(10);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);
            int trycount = 0;
            // A reply is accepted only if it echoes the page, has 0 in byte 2, 0x07 in byte 3 and
            // 0xF5 in byte 4, and has at least one non-zero version byte. Up to 10 resends follow
            // the first try, 11 exchanges in all.
            while (
                (GetFeatureData[1] != pagenum
                || GetFeatureData[2] != 0
                || GetFeatureData[3] != 0x07
                || GetFeatureData[4] != 0xF5
                || (GetFeatureData[5] == 0 && GetFeatureData[6] == 0 && GetFeatureData[7] == 0))
                && trycount < 10)
            {
                SetFeatureData[1] = pagenum;
                SetFeatureData[2] = 0;
                SetFeatureData[3] = 0x08;
                SetFeatureData[4] = 0xF5;
                SetFeatureData[5] = 0x50;
                SetFeatureData[6] = 0x79;
                SetFeatureData[7] = 0x93;
                SetFeatureData[8] = 0x68;

                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                Thread.Sleep(10);

                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
                trycount++;
            }
            IsWritting = false;
            // Built from whatever the last read left, whether accepted or not. After 11 failed
            // exchanges the caller can receive "0.0.0" or bytes from an unrelated reply, and no
            // error is signalled.
            return GetFeatureData[5].ToString() + "." + GetFeatureData[6].ToString() + "." + GetFeatureData[7].ToString();
        }
        /// <summary>
        /// Gets the same result through Liberator_Class, which fills a 3-byte array for unit 1–4,
        /// with the flag and the mutex held. An unknown DeviceNum leaves the array zeroed, so the
        /// method returns "0.0.0".
        /// </summary>
        public string DeviceFWVersion_C(MainUI.EnumLiberatorNumber DeviceNum)
        {
            IsWritting = true;
            mutex.WaitOne();

            byte[] resFW = new byte[3];
            switch (DeviceNum)
            {
                case MainUI.EnumLiberatorNumber.D1:
                    Liberator_Class.GetDeviceFWVersion_Liberator(device, 1, resFW);
                    break;
                case MainUI.EnumLiberatorNumber.D2:
                    Liberator_Class.GetDeviceFWVersion_Liberator(device, 2, resFW);
                    break;
                case MainUI.EnumLiberatorNumber.D3:
                    Liberator_Class.GetDeviceFWVersion_Liberator(device, 3, resFW);
                    break;
                case MainUI.EnumLiberatorNumber.D4:
                    Liberator_Class.GetDeviceFWVersion_Liberator(device, 4, resFW);
                    break;
            }

            IsWritting = false;
            mutex.ReleaseMutex();
            return resFW[0].ToString() + "." + resFW[1].ToString() + "." + resFW[2].ToString();
        }

        /// <summary>
        /// Asks the main device how many units it sees and returns reply byte 5. A reply counts
        /// only if it echoes page 21, has 0 in byte 2, 0x05 in byte 3 and 204 in byte 4. One resend
        /// is tried; if that also fails, the cached DataCenter.DeviceConnectNumber is returned, so
        /// the polling loop treats a failed query as no change. Takes no mutex:
        /// ConnectNumber_Polling holds it around the call.
        /// </summary>
        public int GetConnectNumber()
        {
            IsWritting = true;
            Thread.Sleep(10);
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);


            // Always sent to page 21, the D1 value in DeviceFWVersion's mapping, whichever unit is
            // selected.
            SetFeatureData[1] = 21;
            SetFeatureData[2] = 0;
            SetFeatureData[3] = 0x08;
            SetFeatureData[4] = 204;
            SetFeatureData[5] = 0x50;
            SetFeatureData[6] = 0x79;
            SetFeatureData[7] = 0x93;
            SetFeatureData[8] = 0x68;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            Thread.Sleep(10);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            if ((GetFeatureData[1] == 21) && GetFeatureData[2] == 0 && GetFeatureData[3] == 0x05 && GetFeatureData[4] == 204)
            {
                IsWritting = false;
                return Convert.ToInt32(GetFeatureData[5]);
            }
            else
            {
                // The retry clears both buffers and rebuilds the same request, so the check tests
                // a freshly read reply rather than the bytes of the first one.
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);

                SetFeatureData[1] = 21;
                SetFeatureData[2] = 0;
                SetFeatureData[3] = 0x08;
                SetFeatureData[4] = 204;
                SetFeatureData[5] = 0x50;
                SetFeatureData[6] = 0x79;
                SetFeatureData[7] = 0x93;
                SetFeatureData[8] = 0x68;
                Thread.Sleep(10);

                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                Thread.Sleep(10);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                if ((GetFeatureData[1] == 21) && GetFeatureData[2] == 0 && GetFeatureData[3] == 0x05 && GetFeatureData[4] == 204)
                {
                    IsWritting = false;
                    return Convert.ToInt32(GetFeatureData[5]);
                }
                else
                {
                    IsWritting = false;
                    return DataCenter.DeviceConnectNumber;
                }
            }

        }
        /// <summary>
        /// Sends the query through Liberator_Class under the mutex. Unlike GetConnectNumber it does
        /// not fall back to the cached count, so whatever that call returns goes straight to the
        /// caller.
        /// </summary>
        public int GetConnectNumber_C()
        {
            IsWritting = true;
            mutex.WaitOne();

            int res = Liberator_Class.GetConnectNumber_Liberator(device);

            IsWritting = false;
            mutex.ReleaseMutex();
            return res;
        }


        /// <summary>
        /// Reads a unit's 12-byte identifier from reply bytes 5–16 and returns it as uppercase hex.
        /// The first request uses command 0x1D. If that reply does not match, a second request uses
        /// command 0xCC and accepts a reply echoing 0xCC instead. If both fail, the result is "".
        /// </summary>
        public string GetDeviceUUID(MainUI.EnumLiberatorNumber DeviceNum)
        {
            IsWritting = true;
            Thread.Sleep(10);
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            //Get Data UUID Packet 
            byte pagenum = 0;
            switch (DeviceNum)
            {
                case MainUI.EnumLiberatorNumber.D1:
                    pagenum = 21;
                    break;
                case MainUI.EnumLiberatorNumber.D2:
                    pagenum = 37;
                    break;
                case MainUI.EnumLiberatorNumber.D3:
                    pagenum = 53;
                    break;
                case MainUI.EnumLiberatorNumber.D4:
                    pagenum = 69;
                    break;
            }
            SetFeatureData[1] = pagenum;
            SetFeatureData[2] = 0;
            SetFeatureData[3] = 0x08;
            SetFeatureData[4] = 0x1D;
            SetFeatureData[5] = 0x50;
            SetFeatureData[6] = 0x79;
            SetFeatureData[7] = 0x93;
            SetFeatureData[8] = 0x68;

            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            Thread.Sleep(10);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            if (GetFeatureData[1] == pagenum && GetFeatureData[2] == 0 && GetFeatureData[3] == 0x10 && GetFeatureData[4] == 0x1D)
            {
                // X2 pads each byte to two digits, so the string is always 24 characters; bytes
                // 0x0A, 0xFF at the front give "0AFF" followed by 20 more digits.
                string id = GetFeatureData[5].ToString("X2") + GetFeatureData[6].ToString("X2") + GetFeatureData[7].ToString("X2") + GetFeatureData[8].ToString("X2") + GetFeatureData[9].ToString("X2") + GetFeatureData[10].ToString("X2") + GetFeatureData[11].ToString("X2") + GetFeatureData[12].ToString("X2") + GetFeatureData[13].ToString("X2") + GetFeatureData[14].ToString("X2") + GetFeatureData[15].ToString("X2") + GetFeatureData[16].ToString("X2");
                IsWritting = false;
                return id;
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = pagenum;
                SetFeatureData[2] = 0;
                SetFeatureData[3] = 0x08;
                SetFeatureData[4] = 0xCC;
                SetFeatureData[5] = 0x50;
                SetFeatureData[6] = 0x79;
                SetFeatureData[7] = 0x93;
                SetFeatureData[8] = 0x68;
                Thread.Sleep(10);

                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                Thread.Sleep(10);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                if (GetFeatureData[1] == pagenum && GetFeatureData[2] == 0 && GetFeatureData[3] == 0x10 && GetFeatureData[4] == 0xCC)
                {
                    string id = GetFeatureData[5].ToString("X2") + GetFeatureData[6].ToString("X2") + GetFeatureData[7].ToString("X2") + GetFeatureData[8].ToString("X2") + GetFeatureData[9].ToString("X2") + GetFeatureData[10].ToString("X2") + GetFeatureData[11].ToString("X2") + GetFeatureData[12].ToString("X2") + GetFeatureData[13].ToString("X2") + GetFeatureData[14].ToString("X2") + GetFeatureData[15].ToString("X2") + GetFeatureData[16].ToString("X2");
                    IsWritting = false;
                    return id;
                }
                else
                {
                    // GetDeviceData stores this empty string as the UUID and passes it on to
                    // FolderFileData.GetDeviceData.
                    IsWritting = false;
                    return "";
                }
            }

        }

        /// <summary>
        /// Sends a reset request to one unit and reads one reply without checking it. Takes no
        /// mutex; only IsWritting guards the shared buffers.
        /// </summary>
        public void Reset(MainUI.EnumLiberatorNumber DeviceNum)
        {
            IsWritting = true;
            Thread.Sleep(10);
            // The reset pages 31, 47, 63 and 79 are 16 × n + 15 for device n, the same 16-wide
            // per-unit stride.
            byte pagenum = 0;
            switch (DeviceNum)
            {
                case MainUI.EnumLiberatorNumber.D1:
                    pagenum = 31;
                    break;
                case MainUI.EnumLiberatorNumber.D2:
                    pagenum = 47;
                    break;
                case MainUI.EnumLiberatorNumber.D3:
                    pagenum = 63;
                    break;
                case MainUI.EnumLiberatorNumber.D4:
                    pagenum = 79;
                    break;
            }
            Array.Clear(SetFeatureData, 0, 65);
            // Unlike the query requests, byte 2 is 0x01 here and the fixed four-byte sequence
            // starts at byte 4 rather than byte 5.
            SetFeatureData[1] = pagenum;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x07;
            SetFeatureData[4] = 0x50;
            SetFeatureData[5] = 0x79;
            SetFeatureData[6] = 0x93;
            SetFeatureData[7] = 0x68;

            Thread.Sleep(10);
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            Thread.Sleep(10);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);

            IsWritting = false;
        }
        /// <summary>
        /// Resets unit 1–4 through Liberator_Class under the mutex. Any other DeviceNum sends
        /// nothing but still takes and releases the lock.
        /// </summary>
        public void Reset_C(MainUI.EnumLiberatorNumber DeviceNum)
        {
            IsWritting = true;
            mutex.WaitOne();
            switch (DeviceNum)
            {
                case MainUI.EnumLiberatorNumber.D1:
                    Liberator_Class.ResetDevice_Liberator(device, 1);
                    break;
                case MainUI.EnumLiberatorNumber.D2:
                    Liberator_Class.ResetDevice_Liberator(device, 2);
                    break;
                case MainUI.EnumLiberatorNumber.D3:
                    Liberator_Class.ResetDevice_Liberator(device, 3);
                    break;
                case MainUI.EnumLiberatorNumber.D4:
                    Liberator_Class.ResetDevice_Liberator(device, 4);
                    break;
            }
            IsWritting = false;
            mutex.ReleaseMutex();
        }


        /// <summary>
        /// Sends the save request for one unit and reads one reply without checking it, holding the
        /// named mutex for the whole exchange.
        /// </summary>
        public void Save(MainUI.EnumLiberatorNumber DeviceNum)
        {
            IsWritting = true;
            mutex.WaitOne();
            Thread.Sleep(10);
            // The save pages 24, 40, 56 and 72 are 16 × n + 8 for device n.
            byte pagenum = 0;
            switch (DeviceNum)
            {
                case MainUI.EnumLiberatorNumber.D1:
                    pagenum = 24;
                    break;
                case MainUI.EnumLiberatorNumber.D2:
                    pagenum = 40;
                    break;
                case MainUI.EnumLiberatorNumber.D3:
                    pagenum = 56;
                    break;
                case MainUI.EnumLiberatorNumber.D4:
                    pagenum = 72;
                    break;
            }
            Array.Clear(SetFeatureData, 0, 65);
            // Byte 3 is 0x0B, and bytes 4–11 are a fixed sequence used only by this request.
            SetFeatureData[1] = pagenum;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x0B;
            SetFeatureData[4] = 0x99;
            SetFeatureData[5] = 0x6D;
            SetFeatureData[6] = 0x6F;
            SetFeatureData[7] = 0x64;
            SetFeatureData[8] = 0x6F;
            SetFeatureData[9] = 0x64;
            SetFeatureData[10] = 0x6F;
            SetFeatureData[11] = 0x72;
            Thread.Sleep(10);

            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            Thread.Sleep(10);
            // The reply is read but not examined, so this method cannot tell whether the save
            // succeeded.
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);
            IsWritting = false;
            mutex.ReleaseMutex();
        }
        /// <summary>
        /// Saves unit 1–4 through Liberator_Class under the mutex.
        /// </summary>
        public void Save_C(MainUI.EnumLiberatorNumber DeviceNum)
        {
            IsWritting = true;
            mutex.WaitOne();
            switch (DeviceNum)
            {
                case MainUI.EnumLiberatorNumber.D1:
                    Liberator_Class.SaveDevice_Liberator(device, 1);
                    break;
                case MainUI.EnumLiberatorNumber.D2:
                    Liberator_Class.SaveDevice_Liberator(device, 2);
                    break;
                case MainUI.EnumLiberatorNumber.D3:
                    Liberator_Class.SaveDevice_Liberator(device, 3);
                    break;
                case MainUI.EnumLiberatorNumber.D4:
                    Liberator_Class.SaveDevice_Liberator(device, 4);
                    break;
            }
            IsWritting = false;
            mutex.ReleaseMutex();
        }
        /// <summary>
        /// Writes one macro slot for one button of one unit. While the reply fails to echo the
        /// header, it resends up to three more times, four exchanges in all. It returns nothing, so
        /// callers cannot tell when all four exchanges mismatched. It takes no lock; SetMacro holds
        /// the mutex around it.
        /// </summary>
        private void SetMacro_Command(MainUI.EnumLiberatorNumber DeviceNum, byte KeyNumber, int index, int step, byte Page, byte Key_Value_1, byte KeyValue_2, byte time_1, byte time_2, int RepeatTime, byte interval_1, byte interval_2)
        {
            // DeviceIndex is 16 × n + KeyNumber, e.g. D2 with KeyNumber 3 gives 35. A KeyNumber of
            // 16 or more gives an address that equals another unit's: 16 + 16 = 32, the D2 base.
            byte DeviceIndex = 0;
            switch (DeviceNum)
            {
                case MainUI.EnumLiberatorNumber.D1:
                    DeviceIndex = 16;
                    break;
                case MainUI.EnumLiberatorNumber.D2:
                    DeviceIndex = 32;
                    break;
                case MainUI.EnumLiberatorNumber.D3:
                    DeviceIndex = 48;
                    break;
                case MainUI.EnumLiberatorNumber.D4:
                    DeviceIndex = 64;
                    break;
            }
            DeviceIndex += KeyNumber;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = DeviceIndex;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x0C;

            // The slot goes in the high nibble and the step in the low nibble, so index 3 with
            // step 2 gives 0x32 = 50. The step must stay within 0–15 to keep out of the slot bits
            // (index 0, step 16 would read as slot 1, step 0). Convert.ToByte throws
            // OverflowException for a total above 255.
            SetFeatureData[4] = Convert.ToByte((index * 16) + step);
            SetFeatureData[5] = Page;
            SetFeatureData[6] = Key_Value_1;
            SetFeatureData[7] = KeyValue_2;
            // Duration and delay arrive already split into high and low bytes by the caller, high
            // byte first.
            SetFeatureData[8] = time_1;
            SetFeatureData[9] = time_2;
            // The repeat count must be 0–255. Convert.ToByte throws for any other value, which
            // stops a macro write partway through.
            SetFeatureData[10] = Convert.ToByte(RepeatTime);
            SetFeatureData[11] = interval_1;
            SetFeatureData[12] = interval_2;




            Thread.Sleep(10);
            // There is no pause between write and read here, unlike the query methods; the 10 ms
            // sleep comes before each write instead.
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            int trycount = 0;
            // Only bytes 1–3 are checked. The slot and values in the reply are not compared, so a
            // reply with the right header counts as success.
            while ((GetFeatureData[1] != DeviceIndex
                || GetFeatureData[2] != 0x01
                || GetFeatureData[3] != 0x0C) && trycount < 3)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = DeviceIndex;
                SetFeatureData[2] = 0x01;
                SetFeatureData[3] = 0x0C;

                SetFeatureData[4] = Convert.ToByte((index * 16) + step);
                SetFeatureData[5] = Page;
                SetFeatureData[6] = Key_Value_1;
                SetFeatureData[7] = KeyValue_2;
                SetFeatureData[8] = time_1;
                SetFeatureData[9] = time_2;
                SetFeatureData[10] = Convert.ToByte(RepeatTime);
                SetFeatureData[11] = interval_1;
                SetFeatureData[12] = interval_2;

                Thread.Sleep(10);
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                trycount++;
                Thread.Sleep(10);
            }

        }
        /// <summary>
        /// Requests one slot and decodes the reply into a Liberator_MacroItem. Returns null if,
        /// after up to 10 resends, the reply still fails to echo the address, 0x00 in byte 2, 0x0C
        /// in byte 3 and the requested slot in the high nibble of byte 4.
        /// </summary>
        private Liberator_MacroItem GetMacro_Command(MainUI.EnumLiberatorNumber DeviceNum, byte KeyNumber, int index)
        {
            byte DeviceIndex = 0;
            switch (DeviceNum)
            {
                case MainUI.EnumLiberatorNumber.D1:
                    DeviceIndex = 16;
                    break;
                case MainUI.EnumLiberatorNumber.D2:
                    DeviceIndex = 32;
                    break;
                case MainUI.EnumLiberatorNumber.D3:
                    DeviceIndex = 48;
                    break;
                case MainUI.EnumLiberatorNumber.D4:
                    DeviceIndex = 64;
                    break;
            }
            DeviceIndex += KeyNumber;

            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[1] = DeviceIndex;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x0C;

            // The request carries the slot in the high nibble and zero step bits, e.g. index 5
            // gives 80.
            SetFeatureData[4] = Convert.ToByte(index * 16);


            Thread.Sleep(10);
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            int trycount = 0;
            byte com_index = 0;
            if (GetFeatureData[4] != 0)
            {
                com_index = Convert.ToByte((GetFeatureData[4] >> 4) & 15);
            }
            // com_index is the high nibble of reply byte 4 (0x52 gives 5), so a reply for a
            // different slot forces a resend.
            while ((GetFeatureData[1] != DeviceIndex
                || GetFeatureData[2] != 0x00
                || GetFeatureData[3] != 0x0C
                || com_index != index) && trycount < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = DeviceIndex;
                SetFeatureData[2] = 0x00;
                SetFeatureData[3] = 0x0C;
                SetFeatureData[4] = Convert.ToByte(index * 16);
                // Resends also set byte 5 to 0x01; the first request leaves it 0.
                SetFeatureData[5] = 0x01;


                Thread.Sleep(10);
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                com_index = Convert.ToByte((GetFeatureData[4] >> 4) & 15);
                trycount++;
            }


            if (GetFeatureData[1] != DeviceIndex || GetFeatureData[2] != 0x00 || GetFeatureData[3] != 0x0C
                || com_index != index)
            {
                return null;
            }
            else
            {

                Liberator_MacroItem liberator_MacroItem = new Liberator_MacroItem();
                // Byte 4 splits into slot and step: 0x32 gives slot 3, step 2. A slot of 15 lies
                // outside 0–14 and is stored as 0.
                byte macindex = Convert.ToByte((GetFeatureData[4] >> 4) & 15);
                byte macstep = Convert.ToByte(GetFeatureData[4] & 15);
                if (macindex > (Macro_Max - 1) || macindex < 0)//index
                    liberator_MacroItem.Index = 0;
                else
                    liberator_MacroItem.Index = macindex;

                if (macstep > Macro_Max || macstep < 0)//step
                    liberator_MacroItem.Step = 0;
                else
                    liberator_MacroItem.Step = macstep;
                liberator_MacroItem.Page = GetFeatureData[5];
                liberator_MacroItem.Key_1 = GetFeatureData[6];
                liberator_MacroItem.Key_2 = GetFeatureData[7];
                // The two bytes combine high byte first: 0x01, 0x2C gives 300, which reverses the
                // split done in SetMacro. Execution is a single byte, 0–255.
                liberator_MacroItem.Duration = (GetFeatureData[8] << 8 | GetFeatureData[9]);
                liberator_MacroItem.Execution = GetFeatureData[10];

                liberator_MacroItem.Delay = (GetFeatureData[11] << 8 | GetFeatureData[12]);


                return liberator_MacroItem;
            }
        }
        /// <summary>
        /// Replaces a button's macro with the given list under the mutex. SetMacro_Empty first
        /// zeroes all 15 slots; a second pass of 15 writes then sends each list item, or zeros for
        /// positions past the end of the list. That makes 30 writes, each with at least a 10 ms
        /// pause. The finally block lowers IsWritting and releases the mutex even if a write
        /// throws.
        /// </summary>
        public void SetMacro(MainUI.EnumLiberatorNumber DeviceNum, byte KeyNumber, List<Liberator_MacroItem> liberator_MacroItems)
        {
            IsWritting = true;
            mutex.WaitOne();
            try
            {
            SetMacro_Empty(DeviceNum, KeyNumber);

            // At most Macro_Max items are written; items past the 15th are ignored without notice.
            for (int i = 0; i < Macro_Max; i++)
            {
                if (liberator_MacroItems.Count > i)
                {
                    Liberator_MacroItem item = liberator_MacroItems[i];

                    byte time1_h;
                    byte time1_l;
                    byte time2_h;
                    byte time2_l;
                    // The 16-bit values are split high byte first, e.g. Duration 300 gives 0x01
                    // and 0x2C. The byte cast drops bits above 16, so 70000 would be sent as 4464.
                    time1_h = (byte)(item.Duration >> 8);
                    time1_l = (byte)(item.Duration & 0xff);
                    time2_h = (byte)(item.Delay >> 8);
                    time2_l = (byte)(item.Delay & 0xff);
                    // Each item is written to its own Index slot, not to slot i, while positions
                    // past the list are zeroed by i. A one-item list with Index 5 is written to
                    // slot 5 and then cleared when i reaches 5, so items must be numbered 0, 1, 2…
                    // in list order.
                    SetMacro_Command(DeviceNum, KeyNumber, item.Index, item.Step, item.Page, item.Key_1, item.Key_2, time1_h, time1_l, item.Execution, time2_h, time2_l);
                }
                else
                {
                    SetMacro_Command(DeviceNum, KeyNumber, i, 0, 0, 0, 0, 0, 0, 0, 0, 0);
                }
            }
            }
            finally
            {
                IsWritting = false;
                mutex.ReleaseMutex();
            }

        }

        /// <summary>
        /// Writes zeros to slots 0–14 of one button. It sets no flag and takes no lock of its own,
        /// so called directly it runs unguarded; through SetMacro it runs under that method's
        /// mutex.
        /// </summary>
        public void SetMacro_Empty(MainUI.EnumLiberatorNumber DeviceNum, byte KeyNumber)
        {
            for (int index = 0; index < Macro_Max; index++)
            {
                SetMacro_Command(DeviceNum, KeyNumber, index, 0, 0, 0, 0, 0, 0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Library-backed counterpart of SetMacro: the same 15-position pass with the same slot and
        /// byte rules, but with no separate clearing pass. Any exception is swallowed without
        /// logging.
        /// </summary>
        public void SetMacro_C(MainUI.EnumLiberatorNumber DeviceNum, byte KeyNumber, List<Liberator_MacroItem> liberator_MacroItems)
        {
            try
            {


                IsWritting = true;

                mutex.WaitOne();

                // The library takes the unit as 1–4 rather than as a page byte; an unknown
                // DeviceNum passes 0.
                int _Number = 0;
                switch (DeviceNum)
                {
                    case MainUI.EnumLiberatorNumber.D1:
                        _Number = 1;
                        break;
                    case MainUI.EnumLiberatorNumber.D2:
                        _Number = 2;
                        break;
                    case MainUI.EnumLiberatorNumber.D3:
                        _Number = 3;
                        break;
                    case MainUI.EnumLiberatorNumber.D4:
                        _Number = 4;
                        break;
                }
                for (int i = 0; i < Macro_Max; i++)
                {
                    if (liberator_MacroItems.Count > i)
                    {
                        Liberator_MacroItem item = liberator_MacroItems[i];

                        byte time1_h;
                        byte time1_l;
                        byte time2_h;
                        byte time2_l;
                        time1_h = (byte)(item.Duration >> 8);
                        time1_l = (byte)(item.Duration & 0xff);
                        time2_h = (byte)(item.Delay >> 8);
                        time2_l = (byte)(item.Delay & 0xff);

                        // The values go to Liberator_Class in the same order and the same high/low
                        // split as SetMacro_Command's parameters.
                        Liberator_Class.SetMacroCommand_Liberator(device, _Number, KeyNumber, item.Index, item.Step, item.Page, item.Key_1, item.Key_2, time1_h, time1_l, item.Execution, time2_h, time2_l);
                    }
                    else
                    {
                        Liberator_Class.SetMacroCommand_Liberator(device, _Number, KeyNumber, i, 0, 0, 0, 0, 0, 0, 0, 0, 0);
                    }
                }

                IsWritting = false;
                mutex.ReleaseMutex();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Library-backed counterpart of GetMacro. It reads slots 0–14 once each with no retries
        /// and decodes, filters and labels them as GetMacro does. If anything throws, it logs and
        /// returns null, so callers get null rather than a partial list.
        /// </summary>
        public List<Liberator_MacroItem> GetMacro_C(MainUI.EnumLiberatorNumber DeviceNum, byte KeyNumber)
        {
            try
            {
                int _Number = 0;
                switch (DeviceNum)
                {
                    case MainUI.EnumLiberatorNumber.D1:
                        _Number = 1;
                        break;
                    case MainUI.EnumLiberatorNumber.D2:
                        _Number = 2;
                        break;
                    case MainUI.EnumLiberatorNumber.D3:
                        _Number = 3;
                        break;
                    case MainUI.EnumLiberatorNumber.D4:
                        _Number = 4;
                        break;
                }
                IsWritting = true;

                mutex.WaitOne();

                List<Liberator_MacroItem> liberator_MacroItems_res = new List<Liberator_MacroItem>();

                for (int i = 0; i < Macro_Max; i++)
                {
                    // res receives nine bytes laid out like reply bytes 4–12 of GetMacro_Command:
                    // slot/step, page, two key bytes, duration high/low, execution, delay
                    // high/low.
                    byte[] res = new byte[9];
                    Liberator_Class.GetMacroCommand_Liberator(device, _Number, KeyNumber, i, res);

                    // A zero first byte means slot 0, step 0, the pattern SetMacro writes for an
                    // empty slot, so that read is skipped. An item with a non-zero slot but step 0
                    // is dropped further down.
                    if (res[0] > 0)
                    {

                        Liberator_MacroItem item = new Liberator_MacroItem();

                        // Same nibble split and slot clamp as GetMacro_Command: 0x21 gives slot 2,
                        // step 1.
                        byte macindex = Convert.ToByte((res[0] >> 4) & 15);
                        byte macstep = Convert.ToByte(res[0] & 15);
                        if (macindex > (Macro_Max - 1) || macindex < 0)//index
                            item.Index = 0;
                        else
                            item.Index = macindex;

                        if (macstep > Macro_Max || macstep < 0)//step
                            item.Step = 0;
                        else
                            item.Step = macstep;

                        item.Page = res[1];
                        item.Key_1 = res[2];
                        item.Key_2 = res[3];
                        item.Duration = (res[4] << 8 | res[5]);
                        item.Execution = res[6];

                        item.Delay = (res[7] << 8 | res[8]);

                        if (item != null)
                        {
                            // An item that equals a kept item in Step, Key_1 and Key_2 is logged
                            // and dropped, so the first of two identical steps wins.
                            if (liberator_MacroItems_res.Where(w => w.Step == item.Step && w.Key_1 == item.Key_1 && w.Key_2 == item.Key_2).Any())
                            {
                                DataCenter._MainUI.Dispatcher.Invoke(() =>
                                {
                                    EX_Log.Print("Get Same Macro : " + item.Step.ToString() + "/" + item.Key_1.ToString() + "/" + item.Key_2.ToString());
                                });
                            }
                            else
                            {
                                // Step 0 marks an empty slot; only items with steps 1–15 are
                                // returned.
                                if (item.Step != 0)
                                {
                                    // The page chooses how the item is labelled. 0x07 is a
                                    // keyboard step with KeyType 2; 0x02, 0x00 and 0x0C each get
                                    // KeyType 1 and a fixed English label. Any other page drops
                                    // the item.
                                    if (item.Page == 0x07)
                                    {
                                        item.KeyType = 2;
                                        // Scans every row for a column 2 equal to Key_2 and names
                                        // the key from that row's column 1, keeping the last
                                        // match. A Key_2 of 228 matches the rows holding 227 and
                                        // 228 in column 1, and 228 wins. If no row matches,
                                        // KeyString is left unset.
                                        for (int j = 0; j < KeyArr_US.GetLength(0); j++)
                                        {
                                            if (KeyArr_US[j, 2] == item.Key_2)
                                            {
                                                item.KeyString = Scan2Hid.GetKeyNameFromHid(KeyArr_US[j, 1]);
                                            }
                                        }

                                        liberator_MacroItems_res.Add(item);
                                    }
                                    else if (item.Page == 0x02)
                                    {
                                        // Key_2 values 1, 2 and 3 are labelled Left, Right and
                                        // Middle, the same numbering as MouseArr column 2 and
                                        // AddDefaultMacro.
                                        item.KeyType = 1;
                                        for (int j = 0; j < 3; j++)
                                        {
                                            if (item.Key_2 == 1)
                                            {
                                                item.KeyString = "Left Button";
                                            }
                                            else if (item.Key_2 == 2)
                                            {
                                                item.KeyString = "Right Button";
                                            }
                                            else if (item.Key_2 == 3)
                                            {
                                                item.KeyString = "Middle Button";
                                            }
                                        }
                                        liberator_MacroItems_res.Add(item);
                                    }
                                    else if (item.Page == 0x00)
                                    {
                                        // For page 0x00 the label comes from KeyNumber, the button
                                        // being read, not from the item bytes: 1 Left, 2 Middle, 3
                                        // Right.
                                        item.KeyType = 1;
                                        for (int j = 0; j < MouseArr.Length; j++)
                                        {
                                            if (KeyNumber == 0x01)
                                            {
                                                item.KeyString = "Left Button";
                                            }
                                            else if (KeyNumber == 0x02)
                                            {
                                                item.KeyString = "Middle Button";
                                            }
                                            else if (KeyNumber == 0x03)
                                            {
                                                item.KeyString = "Right Button";
                                            }
                                        }
                                        liberator_MacroItems_res.Add(item);
                                    }
                                    else if (item.Page == 0x0C)
                                    {
                                        // On page 0x0C four Key_2 codes get labels: 0xE2 Mute,
                                        // 0xE9 volume increment, 0xEA volume decrement and 0xB0
                                        // Pause. Other codes on this page are kept with no label.
                                        item.KeyType = 1;
                                        for (int j = 0; j < MouseArr.Length; j++)
                                        {
                                            if (item.Key_2 == 0xE2)
                                            {
                                                item.KeyString = "Mute";
                                            }
                                            else if (item.Key_2 == 0xE9)
                                            {
                                                item.KeyString = "Volume increment";
                                            }
                                            else if (item.Key_2 == 0xEA)
                                            {
                                                item.KeyString = "Volume decrement";
                                            }
                                            else if (item.Key_2 == 0xB0)
                                            {
                                                item.KeyString = "Pause";
                                            }
                                        }
                                        liberator_MacroItems_res.Add(item);
                                    }

                                }

                            }

                        }
                    }
                }
                IsWritting = false;

                mutex.ReleaseMutex();
                return liberator_MacroItems_res;
            }
            catch (Exception ex)
            {
                DataCenter._MainUI.Dispatcher.Invoke(() =>
                {
                    EX_Log.Print("GetMacro" + ex);
                });
                return null;
            }
        }
        /// <summary>
        /// Reads all 15 slots of one button through GetMacro_Command and returns the non-empty,
        /// de-duplicated steps with display labels. Sets IsWritting but takes no mutex;
        /// GetDeviceData calls it from the polling thread.
        /// </summary>
        public List<Liberator_MacroItem> GetMacro(MainUI.EnumLiberatorNumber DeviceNum, byte KeyNumber)
        {
            try
            {

                IsWritting = true;
                List<Liberator_MacroItem> liberator_MacroItems_res = new List<Liberator_MacroItem>();
                // Counts consecutive null reads; only a successful read resets it.
                int nullcount = 0;
                for (int i = 0; i < Macro_Max; i++)
                {

                    // Each null from GetMacro_Command follows up to 11 exchanges, so a slot that
                    // fails the first read and all five retries costs 66 exchanges.
                    Liberator_MacroItem item = GetMacro_Command(DeviceNum, KeyNumber, i);
                    if (item != null)
                    {
                        nullcount = 0;
                        // Duplicates are checked only against items already kept, and every kept
                        // item has a non-zero step.
                        if (liberator_MacroItems_res.Where(w => w.Step == item.Step && w.Key_1 == item.Key_1 && w.Key_2 == item.Key_2).Any())
                        {
                            DataCenter._MainUI.Dispatcher.Invoke(() =>
                            {
                                EX_Log.Print("Get Same Macro : " + item.Step.ToString() + "/" + item.Key_1.ToString() + "/" + item.Key_2.ToString());
                            });
                        }
                        else
                        {
                            if (item.Step != 0)
                            {
                                // Same page dispatch as GetMacro_C: names for 0x07 come from
                                // KeyArr_US, 0x02, 0x00 and 0x0C get fixed labels, and other pages
                                // are dropped.
                                if (item.Page == 0x07)
                                {
                                    item.KeyType = 2;
                                    for (int j = 0; j < KeyArr_US.GetLength(0); j++)
                                    {
                                        if (KeyArr_US[j, 2] == item.Key_2)
                                        {
                                            item.KeyString = Scan2Hid.GetKeyNameFromHid(KeyArr_US[j, 1]);
                                        }
                                    }

                                    liberator_MacroItems_res.Add(item);
                                }
                                else if (item.Page == 0x02)
                                {
                                    item.KeyType = 1;
                                    for (int j = 0; j < 3; j++)
                                    {
                                        if (item.Key_2 == 1)
                                        {
                                            item.KeyString = "Left Button";
                                        }
                                        else if (item.Key_2 == 2)
                                        {
                                            item.KeyString = "Right Button";
                                        }
                                        else if (item.Key_2 == 3)
                                        {
                                            item.KeyString = "Middle Button";
                                        }
                                    }
                                    liberator_MacroItems_res.Add(item);
                                }
                                else if (item.Page == 0x00)
                                {
                                    item.KeyType = 1;
                                    for (int j = 0; j < MouseArr.Length; j++)
                                    {
                                        if (KeyNumber == 0x01)
                                        {
                                            item.KeyString = "Left Button";
                                        }
                                        else if (KeyNumber == 0x02)
                                        {
                                            item.KeyString = "Middle Button";
                                        }
                                        else if (KeyNumber == 0x03)
                                        {
                                            item.KeyString = "Right Button";
                                        }
                                    }
                                    liberator_MacroItems_res.Add(item);
                                }
                                else if (item.Page == 0x0C)
                                {
                                    item.KeyType = 1;
                                    for (int j = 0; j < MouseArr.Length; j++)
                                    {
                                        if (item.Key_2 == 0xE2)
                                        {
                                            item.KeyString = "Mute";
                                        }
                                        else if (item.Key_2 == 0xE9)
                                        {
                                            item.KeyString = "Volume increment";
                                        }
                                        else if (item.Key_2 == 0xEA)
                                        {
                                            item.KeyString = "Volume decrement";
                                        }
                                        else if (item.Key_2 == 0xB0)
                                        {
                                            item.KeyString = "Pause";
                                        }
                                    }
                                    liberator_MacroItems_res.Add(item);
                                }

                            }

                        }

                    }
                    else
                    {
                        // A failed slot is retried by stepping i back, up to five times in a row;
                        // after that, failures fall through and the slot is skipped. nullcount
                        // stays at 5 until a read succeeds, so if slot 4 fails six times and slot
                        // 5 then fails once, slot 5 is skipped without a retry.
                        if (nullcount < 5)
                        {
                            i--;
                            nullcount++;
                        }
                    }
                }
                IsWritting = false;
                // The list is in slot order with at most 15 items, and is empty if every slot was
                // empty.
                return liberator_MacroItems_res;
            }
            catch (Exception ex)
            {
                DataCenter._MainUI.Dispatcher.Invoke(() =>
                {
                    EX_Log.Print("GetMacro" + ex);
                });
                return null;
            }
        }
        /// <summary>
        /// Builds DataCenter.Device_n for device 1–4. It reads firmware version and UUID, then
        /// either restores the profile saved for that UUID or rebuilds one from the macros on the
        /// three buttons, which it matches against stored profiles or files in a new folder.
        /// Finally it saves the device record and marks it initialised. Folder searches use
        /// DataCenter.Liberator_Folder_List_D1 for every device, and any other DeviceNumber does
        /// nothing. An exception is logged and skips the steps after the throw.
        /// </summary>
        public void GetDeviceData(int DeviceNumber, bool IsCurrentDevice = false)
        {
            try
            {
                EX_Log.Print("GetDeviceData : " + DeviceNumber);
                if (DeviceNumber == 1)
                {
                    // A new object replaces any earlier Device_1, so nothing from a previous load
                    // carries over.
                    DataCenter.Device_1 = new Liberator_DeviceData();
                    DataCenter.Device_1.DeviceNumber = 1;
                    DataCenter.Device_1.FWVersion = DeviceFWVersion(MainUI.EnumLiberatorNumber.D1);
                    // A throw while reading the UUID is swallowed, and UUID keeps the new object's
                    // default; GetDeviceUUID itself returns "" on a bad reply.
                    try
                    {
                        DataCenter.Device_1.UUID = GetDeviceUUID(MainUI.EnumLiberatorNumber.D1);
                    }
                    catch
                    {

                    }
                    // Looks up the stored record for this UUID and slot; null means none was
                    // saved.
                    Liberator_DeviceData __devicedata = FolderFileData.GetDeviceData(DataCenter.Device_1.UUID, 1);
                    bool Findprofile = false;
                    if (__devicedata != null)
                    {
                        EX_Log.Print("GetDeviceData : GetJsonData");
                        // A stored record is used only if its folder still exists and still holds
                        // a profile with the same ProfileID; otherwise the device's own macros are
                        // read below.
                        foreach (Liberator_Folder prefolder in DataCenter.Liberator_Folder_List_D1)
                        {
                            if (prefolder.FolderID == __devicedata.FolderUsedID)
                            {
                                foreach (Liberator_Profile pf in prefolder.ProfileList)
                                {
                                    if (pf.ProfileID == __devicedata.profileData.ProfileID)
                                    {
                                        // The folder's own profile object is marked applied, and
                                        // Device_1 receives the result of FolderFileData.DeepCopy
                                        // rather than that object.
                                        pf.DeviceApply = true;
                                        DataCenter.CurrentFolder = prefolder;
                                        DataCenter.Device_1.profileData = new Liberator_Profile();
                                        DataCenter.Device_1.FolderUsedID = prefolder.FolderID;
                                        DataCenter.Device_1.profileData = FolderFileData.DeepCopy(pf);
                                        Findprofile = true;
                                        // This break leaves only the profile loop; the folder loop
                                        // goes on scanning the remaining folders.
                                        break;
                                    }

                                }

                            }
                        }
                    }
                    if (!Findprofile)
                    {

                        EX_Log.Print("GetDeviceData : GetJsonData Fail");
                        DataCenter.Device_1.profileData = new Liberator_Profile();
                        // KeyNumber 1, 2 and 3 fill the left, middle and right lists, and each
                        // GetMacro call costs up to 15 slot reads plus retries.
                        DataCenter.Device_1.profileData.SetProfile_LeftMacroList(GetMacro(MainUI.EnumLiberatorNumber.D1, 1));
                        int count = DataCenter.Device_1.profileData.LeftButtonMacro.Count;
                        EX_Log.Print(count.ToString());
                        DataCenter.Device_1.profileData.SetProfile_MiddleMacroList(GetMacro(MainUI.EnumLiberatorNumber.D1, 2));
                        count = DataCenter.Device_1.profileData.MiddleButtonMacro.Count;
                        EX_Log.Print(count.ToString());
                        DataCenter.Device_1.profileData.SetProfile_RightMacroList(GetMacro(MainUI.EnumLiberatorNumber.D1, 3));
                        count = DataCenter.Device_1.profileData.RightButtonMacro.Count;
                        EX_Log.Print(count.ToString());
                        Guid ComperaFolderID = Guid.Empty;
                        Liberator_Profile Sameprofile = new Liberator_Profile();
                        // A button that read back no steps gets one default mouse-click step, so
                        // every button has at least one macro before the comparison.
                        if (DataCenter.Device_1.profileData.LeftButtonMacro.Count == 0)
                        {
                            DataCenter.Device_1.profileData.LeftButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Left));
                        }
                        if (DataCenter.Device_1.profileData.MiddleButtonMacro.Count == 0)
                        {
                            DataCenter.Device_1.profileData.MiddleButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Middle));
                        }
                        if (DataCenter.Device_1.profileData.RightButtonMacro.Count == 0)
                        {
                            DataCenter.Device_1.profileData.RightButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Right));
                        }

                        (ComperaFolderID, Sameprofile) = ProfileComparer.CompareWithAll(DataCenter.Device_1.profileData);
                        // CompareWithAll returns Guid.Empty as the folder ID when no stored
                        // profile matches. Any other ID means the device's macros equal a stored
                        // profile, which is then adopted instead of being duplicated.
                        if (ComperaFolderID != Guid.Empty)
                        {
                            EX_Log.Print("GetDeviceData : Get Same Profile Data");

                            Liberator_Profile pf = Sameprofile;
                            DataCenter.Device_1.FolderUsedID = ComperaFolderID;
                            DataCenter.Device_1.profileData = FolderFileData.DeepCopy(pf);
                            // DeviceApply follows IsCurrentDevice only when device 1 is the
                            // selected one; otherwise the copied profile keeps its own value.
                            if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D1)
                                DataCenter.Device_1.profileData.DeviceApply = IsCurrentDevice;
                            // CurrentProfile is replaced whichever device is selected.
                            DataCenter.CurrentProfile = FolderFileData.DeepCopy(DataCenter.Device_1.profileData);
                            if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D1)
                            {
                                foreach (Liberator_Folder foldeitem in DataCenter.Liberator_Folder_List_D1)
                                {
                                    foreach (Liberator_Profile profileitem in foldeitem.ProfileList)
                                    {
                                        if (profileitem.ProfileID == pf.ProfileID)
                                        {
                                            profileitem.DeviceApply = true;
                                            DataCenter.CurrentFolder = foldeitem;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            EX_Log.Print("GetDeviceData : Get Same Profile Data Fail! Create New");
                            int count_num = 1;
                            // Finds the lowest free suffix: if "(1)" and "(2)" are taken,
                            // count_num ends at 3. The name prefix is the localized
                            // T_Liberator_Folder resource.
                            while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == (string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count_num + ")").Any())
                            {
                                count_num++;
                            }
                            // The new folder is then found again in Liberator_Folder_List_D1 by
                            // its FolderID, and the rebuilt profile is written there.
                            Liberator_Folder foldernew = FolderFileData.AddnewFolder((string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count_num + ")", false);
                            DataCenter.Device_1.FolderUsedID = foldernew.FolderID;
                            foreach (Liberator_Folder foldeitem in DataCenter.Liberator_Folder_List_D1)//to ProfileList
                            {
                                if (foldeitem.FolderID == foldernew.FolderID)
                                {
                                    // The rebuilt profile gets an ID, a name and three button
                                    // icons when it lacks them, so it is complete before it is
                                    // stored.
                                    if (DataCenter.Device_1.profileData.ProfileID == Guid.Empty)
                                    {
                                        DataCenter.Device_1.profileData.SetProfile_NewID();
                                    }
                                    if (String.IsNullOrEmpty(DataCenter.Device_1.profileData.ProfileName))
                                    {
                                        DataCenter.Device_1.profileData.SetProfile_ProfileName((string)DataCenter._MainUI.TryFindResource("T_Liberator_Profile"));
                                    }
                                    if (DataCenter.Device_1.profileData.LeftButtonIcon == null || DataCenter.Device_1.profileData.LeftButtonIcon.ID == Guid.Empty)
                                    {
                                        DataCenter.Device_1.profileData.LeftButtonIcon = Liberator_Profile.SetDefaultIcon("Left");
                                    }
                                    if (DataCenter.Device_1.profileData.MiddleButtonIcon == null || DataCenter.Device_1.profileData.MiddleButtonIcon.ID == Guid.Empty)
                                    {
                                        DataCenter.Device_1.profileData.MiddleButtonIcon = Liberator_Profile.SetDefaultIcon("Middle");
                                    }
                                    if (DataCenter.Device_1.profileData.RightButtonIcon == null || DataCenter.Device_1.profileData.RightButtonIcon.ID == Guid.Empty)
                                    {
                                        DataCenter.Device_1.profileData.RightButtonIcon = Liberator_Profile.SetDefaultIcon("Right");
                                    }
                                    if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D1)
                                        DataCenter.Device_1.profileData.DeviceApply = IsCurrentDevice;
                                    // Overwrites the first entry of the new folder's list rather
                                    // than adding one, so AddnewFolder must return a folder that
                                    // already holds at least one profile, or this index throws.
                                    // SaveAllFolder then writes every folder.
                                    foldeitem.ProfileList[0] = FolderFileData.DeepCopy(DataCenter.Device_1.profileData);
                                    FolderFileData.SaveAllFolder();
                                    break;
                                }
                            }
                        }
                    }

                    // Runs on both the restored and the rebuilt path, once Device_1 is filled in.
                    FolderFileData.SaveDevice(1);
                    DataCenter.Device_1.IsDataInit = true;
                    // IsDeviceInit is 0-based: device n uses slot n - 1.
                    DataCenter.IsDeviceInit[0] = true;

                }
                else if (DeviceNumber == 2)
                {
                    // Devices 2–4 repeat the device 1 steps with their own DataCenter.Device_n and
                    // slot; comments below note where a branch acts differently.
                    DataCenter.Device_2 = new Liberator_DeviceData();
                    DataCenter.Device_2.DeviceNumber = 2;
                    DataCenter.Device_2.FWVersion = DeviceFWVersion(MainUI.EnumLiberatorNumber.D2);
                    try
                    {
                        DataCenter.Device_2.UUID = GetDeviceUUID(MainUI.EnumLiberatorNumber.D2);
                    }
                    catch
                    {

                    }
                    Liberator_DeviceData __devicedata = FolderFileData.GetDeviceData(DataCenter.Device_2.UUID, 2);
                    bool Findprofile = false;
                    if (__devicedata != null)
                    {
                        foreach (Liberator_Folder prefolder in DataCenter.Liberator_Folder_List_D1)
                        {
                            if (prefolder.FolderID == __devicedata.FolderUsedID)
                            {
                                foreach (Liberator_Profile pf in prefolder.ProfileList)
                                {
                                    if (pf.ProfileID == __devicedata.profileData.ProfileID)
                                    {
                                        pf.DeviceApply = true;
                                        DataCenter.CurrentFolder = prefolder;
                                        DataCenter.Device_2.profileData = new Liberator_Profile();
                                        DataCenter.Device_2.FolderUsedID = prefolder.FolderID;
                                        DataCenter.Device_2.profileData = FolderFileData.DeepCopy(pf);
                                        Findprofile = true;
                                        break;
                                    }

                                }

                            }
                        }
                    }
                    if (!Findprofile)
                    {

                        DataCenter.Device_2.profileData = new Liberator_Profile();

                        DataCenter.Device_2.profileData.SetProfile_LeftMacroList(GetMacro(MainUI.EnumLiberatorNumber.D2, 1));


                        DataCenter.Device_2.profileData.SetProfile_MiddleMacroList(GetMacro(MainUI.EnumLiberatorNumber.D2, 2));


                        DataCenter.Device_2.profileData.SetProfile_RightMacroList(GetMacro(MainUI.EnumLiberatorNumber.D2, 3));

                        if (DataCenter.Device_2.profileData.LeftButtonMacro.Count == 0)
                        {

                            DataCenter.Device_2.profileData.LeftButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Left));
                        }
                        if (DataCenter.Device_2.profileData.MiddleButtonMacro.Count == 0)
                        {
                            DataCenter.Device_2.profileData.MiddleButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Middle));
                        }
                        if (DataCenter.Device_2.profileData.RightButtonMacro.Count == 0)
                        {
                            DataCenter.Device_2.profileData.RightButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Right));
                        }


                        // The tuple is read as Item1, the folder ID, and Item2, the matched
                        // profile.
                        var Comperaresult = ProfileComparer.CompareWithAll(DataCenter.Device_2.profileData);


                        // For device 2, a failure while adopting or creating the profile is logged
                        // here, so SaveDevice(2) and the init flags below still run.
                        try
                        {
                            if (Comperaresult.Item1 != Guid.Empty)//to FolderList
                            {
                                Guid ComperaFolderID = Comperaresult.Item1;
                                Liberator_Profile Sameprofile = Comperaresult.Item2;
                                DataCenter.Device_2.FolderUsedID = ComperaFolderID;
                                DataCenter.Device_2.profileData = FolderFileData.DeepCopy(Sameprofile);
                                if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D2)
                                    DataCenter.Device_2.profileData.DeviceApply = IsCurrentDevice;
                                DataCenter.CurrentProfile = FolderFileData.DeepCopy(DataCenter.Device_2.profileData);
                                if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D2)
                                {
                                    foreach (Liberator_Folder foldeitem in DataCenter.Liberator_Folder_List_D1)
                                    {
                                        foreach (Liberator_Profile profileitem in foldeitem.ProfileList)
                                        {
                                            if (profileitem.ProfileID == Sameprofile.ProfileID)
                                            {
                                                profileitem.DeviceApply = true;
                                                DataCenter.CurrentFolder = foldeitem;
                                                break;
                                            }
                                        }
                                    }
                                }


                            }
                            else
                            {
                                int count_num = 1;
                                while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == (string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count_num + ")").Any())
                                {
                                    count_num++;
                                }
                                Liberator_Folder foldernew = FolderFileData.AddnewFolder((string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count_num + ")", false);
                                DataCenter.Device_2.FolderUsedID = foldernew.FolderID;
                                foreach (Liberator_Folder foldeitem in DataCenter.Liberator_Folder_List_D1)//to ProfileList
                                {
                                    if (foldeitem.FolderID == foldernew.FolderID)
                                    {
                                        if (DataCenter.Device_2.profileData.ProfileID == Guid.Empty)
                                        {
                                            DataCenter.Device_2.profileData.SetProfile_NewID();
                                        }
                                        if (String.IsNullOrEmpty(DataCenter.Device_2.profileData.ProfileName))
                                        {
                                            DataCenter.Device_2.profileData.SetProfile_ProfileName((string)DataCenter._MainUI.TryFindResource("T_Liberator_Profile"));
                                        }
                                        if (DataCenter.Device_2.profileData.LeftButtonIcon.ID == Guid.Empty)
                                        {
                                            DataCenter.Device_2.profileData.LeftButtonIcon = Liberator_Profile.SetDefaultIcon("Left");
                                        }
                                        if (DataCenter.Device_2.profileData.MiddleButtonIcon.ID == Guid.Empty)
                                        {
                                            DataCenter.Device_2.profileData.MiddleButtonIcon = Liberator_Profile.SetDefaultIcon("Middle");
                                        }
                                        if (DataCenter.Device_2.profileData.RightButtonIcon.ID == Guid.Empty)
                                        {
                                            DataCenter.Device_2.profileData.RightButtonIcon = Liberator_Profile.SetDefaultIcon("Right");
                                        }
                                        // In this branch DeviceApply takes IsCurrentDevice without
                                        // checking which device is selected.
                                        DataCenter.Device_2.profileData.DeviceApply = IsCurrentDevice;
                                        foldeitem.ProfileList[0] = FolderFileData.DeepCopy(DataCenter.Device_2.profileData);
                                        FolderFileData.SaveAllFolder();
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainUI.Dispatcher.Invoke(() =>
                            {
                                EX_Log.Print("GetDeviceData_D2", ex);
                            });
                        }
                    }

                    FolderFileData.SaveDevice(2);
                    DataCenter.Device_2.IsDataInit = true;
                    DataCenter.IsDeviceInit[1] = true;
                }
                else if (DeviceNumber == 3)
                {

                    DataCenter.Device_3 = new Liberator_DeviceData();
                    DataCenter.Device_3.DeviceNumber = 3;
                    DataCenter.Device_3.FWVersion = DeviceFWVersion(MainUI.EnumLiberatorNumber.D3);
                    try
                    {
                        DataCenter.Device_3.UUID = GetDeviceUUID(MainUI.EnumLiberatorNumber.D3);
                    }
                    catch
                    {

                    }
                    Liberator_DeviceData __devicedata = FolderFileData.GetDeviceData(DataCenter.Device_3.UUID, 3);
                    bool Findprofile = false;
                    if (__devicedata != null)
                    {
                        foreach (Liberator_Folder prefolder in DataCenter.Liberator_Folder_List_D1)
                        {
                            if (prefolder.FolderID == __devicedata.FolderUsedID)
                            {
                                foreach (Liberator_Profile pf in prefolder.ProfileList)
                                {
                                    if (pf.ProfileID == __devicedata.profileData.ProfileID)
                                    {
                                        pf.DeviceApply = true;
                                        DataCenter.CurrentFolder = prefolder;
                                        DataCenter.Device_3.profileData = new Liberator_Profile();
                                        DataCenter.Device_3.FolderUsedID = prefolder.FolderID;
                                        DataCenter.Device_3.profileData = FolderFileData.DeepCopy(pf);
                                        Findprofile = true;
                                        break;
                                    }

                                }

                            }
                        }
                    }
                    if (!Findprofile)
                    {

                        DataCenter.Device_3.profileData = new Liberator_Profile();

                        DataCenter.Device_3.profileData.SetProfile_LeftMacroList(GetMacro(MainUI.EnumLiberatorNumber.D3, 1));

                        DataCenter.Device_3.profileData.SetProfile_MiddleMacroList(GetMacro(MainUI.EnumLiberatorNumber.D3, 2));

                        DataCenter.Device_3.profileData.SetProfile_RightMacroList(GetMacro(MainUI.EnumLiberatorNumber.D3, 3));

                        if (DataCenter.Device_3.profileData.LeftButtonMacro.Count == 0)
                        {

                            DataCenter.Device_3.profileData.LeftButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Left));
                        }
                        if (DataCenter.Device_3.profileData.MiddleButtonMacro.Count == 0)
                        {
                            DataCenter.Device_3.profileData.MiddleButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Middle));
                        }
                        if (DataCenter.Device_3.profileData.RightButtonMacro.Count == 0)
                        {
                            DataCenter.Device_3.profileData.RightButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Right));
                        }


                        var Comperaresult = ProfileComparer.CompareWithAll(DataCenter.Device_3.profileData);


                        if (Comperaresult.Item1 != Guid.Empty)//to FolderList
                        {
                            Guid ComperaFolderID = Comperaresult.Item1;
                            Liberator_Profile Sameprofile = Comperaresult.Item2;
                            DataCenter.Device_3.FolderUsedID = ComperaFolderID;
                            DataCenter.Device_3.profileData = FolderFileData.DeepCopy(Sameprofile);
                            // For devices 3 and 4, DeviceApply follows IsCurrentDevice even when
                            // another device is selected.
                            DataCenter.Device_3.profileData.DeviceApply = IsCurrentDevice;
                            DataCenter.CurrentProfile = FolderFileData.DeepCopy(DataCenter.Device_3.profileData);
                            foreach (Liberator_Folder foldeitem in DataCenter.Liberator_Folder_List_D1)
                            {
                                // Here the folder's matching profile takes IsCurrentDevice rather
                                // than true, and CurrentFolder receives a DeepCopy of the folder
                                // rather than the folder object.
                                if (foldeitem.ProfileList.Where(w => w.ProfileID == Sameprofile.ProfileID).Any())
                                {
                                    foldeitem.ProfileList.Where(w => w.ProfileID == Sameprofile.ProfileID).First().DeviceApply = IsCurrentDevice;
                                    DataCenter.CurrentFolder = FolderFileData.DeepCopy(foldeitem);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            int count_num = 1;
                            while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == (string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count_num + ")").Any())
                            {
                                count_num++;
                            }
                            Liberator_Folder foldernew = FolderFileData.AddnewFolder((string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count_num + ")", false);
                            DataCenter.Device_3.FolderUsedID = foldernew.FolderID;
                            foreach (Liberator_Folder foldeitem in DataCenter.Liberator_Folder_List_D1)//to ProfileList
                            {
                                if (foldeitem.FolderID == foldernew.FolderID)
                                {
                                    if (DataCenter.Device_3.profileData.ProfileID == Guid.Empty)
                                    {
                                        DataCenter.Device_3.profileData.SetProfile_NewID();
                                    }
                                    if (String.IsNullOrEmpty(DataCenter.Device_3.profileData.ProfileName))
                                    {
                                        DataCenter.Device_3.profileData.SetProfile_ProfileName((string)DataCenter._MainUI.TryFindResource("T_Liberator_Profile"));
                                    }
                                    if (DataCenter.Device_3.profileData.LeftButtonIcon.ID == Guid.Empty)
                                    {
                                        DataCenter.Device_3.profileData.LeftButtonIcon = Liberator_Profile.SetDefaultIcon("Left");
                                    }
                                    if (DataCenter.Device_3.profileData.MiddleButtonIcon.ID == Guid.Empty)
                                    {
                                        DataCenter.Device_3.profileData.MiddleButtonIcon = Liberator_Profile.SetDefaultIcon("Middle");
                                    }
                                    if (DataCenter.Device_3.profileData.RightButtonIcon.ID == Guid.Empty)
                                    {
                                        DataCenter.Device_3.profileData.RightButtonIcon = Liberator_Profile.SetDefaultIcon("Right");
                                    }
                                    DataCenter.Device_3.profileData.DeviceApply = IsCurrentDevice;
                                    foldeitem.ProfileList[0] = FolderFileData.DeepCopy(DataCenter.Device_3.profileData);
                                    FolderFileData.SaveAllFolder();
                                    break;
                                }
                            }
                        }
                    }

                    FolderFileData.SaveDevice(3);
                    DataCenter.Device_3.IsDataInit = true;
                    DataCenter.IsDeviceInit[2] = true;

                }
                else if (DeviceNumber == 4)
                {


                    DataCenter.Device_4 = new Liberator_DeviceData();
                    DataCenter.Device_4.DeviceNumber = 4;
                    DataCenter.Device_4.FWVersion = DeviceFWVersion(MainUI.EnumLiberatorNumber.D4);
                    try
                    {
                        DataCenter.Device_4.UUID = GetDeviceUUID(MainUI.EnumLiberatorNumber.D4);
                    }
                    catch
                    {

                    }
                    Liberator_DeviceData __devicedata = FolderFileData.GetDeviceData(DataCenter.Device_4.UUID, 4);
                    bool Findprofile = false;
                    if (__devicedata != null)
                    {
                        foreach (Liberator_Folder prefolder in DataCenter.Liberator_Folder_List_D1)
                        {
                            if (prefolder.FolderID == __devicedata.FolderUsedID)
                            {
                                foreach (Liberator_Profile pf in prefolder.ProfileList)
                                {
                                    if (pf.ProfileID == __devicedata.profileData.ProfileID)
                                    {
                                        pf.DeviceApply = true;
                                        DataCenter.CurrentFolder = prefolder;
                                        DataCenter.Device_4.profileData = new Liberator_Profile();
                                        DataCenter.Device_4.FolderUsedID = prefolder.FolderID;
                                        DataCenter.Device_4.profileData = FolderFileData.DeepCopy(pf);
                                        Findprofile = true;
                                        break;
                                    }

                                }

                            }
                        }
                    }
                    if (!Findprofile)
                    {

                        DataCenter.Device_4.profileData = new Liberator_Profile();

                        DataCenter.Device_4.profileData.SetProfile_LeftMacroList(GetMacro(MainUI.EnumLiberatorNumber.D4, 1));

                        DataCenter.Device_4.profileData.SetProfile_MiddleMacroList(GetMacro(MainUI.EnumLiberatorNumber.D4, 2));

                        DataCenter.Device_4.profileData.SetProfile_RightMacroList(GetMacro(MainUI.EnumLiberatorNumber.D4, 3));

                        if (DataCenter.Device_4.profileData.LeftButtonMacro.Count == 0)
                        {

                            DataCenter.Device_4.profileData.LeftButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Left));
                        }
                        if (DataCenter.Device_4.profileData.MiddleButtonMacro.Count == 0)
                        {
                            DataCenter.Device_4.profileData.MiddleButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Middle));
                        }
                        if (DataCenter.Device_4.profileData.RightButtonMacro.Count == 0)
                        {
                            DataCenter.Device_4.profileData.RightButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Right));
                        }


                        var Comperaresult = ProfileComparer.CompareWithAll(DataCenter.Device_4.profileData);


                        if (Comperaresult.Item1 != Guid.Empty)//to FolderList
                        {
                            Guid ComperaFolderID = Comperaresult.Item1;
                            Liberator_Profile Sameprofile = Comperaresult.Item2;
                            DataCenter.Device_4.FolderUsedID = ComperaFolderID;
                            DataCenter.Device_4.profileData = FolderFileData.DeepCopy(Sameprofile);
                            DataCenter.Device_4.profileData.DeviceApply = IsCurrentDevice;
                            DataCenter.CurrentProfile = FolderFileData.DeepCopy(DataCenter.Device_4.profileData);
                            foreach (Liberator_Folder foldeitem in DataCenter.Liberator_Folder_List_D1)
                            {
                                if (foldeitem.ProfileList.Where(w => w.ProfileID == Sameprofile.ProfileID).Any())
                                {
                                    foldeitem.ProfileList.Where(w => w.ProfileID == Sameprofile.ProfileID).First().DeviceApply = IsCurrentDevice;
                                    DataCenter.CurrentFolder = FolderFileData.DeepCopy(foldeitem);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            int count_num = 1;
                            while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == (string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count_num + ")").Any())
                            {
                                count_num++;
                            }
                            Liberator_Folder foldernew = FolderFileData.AddnewFolder((string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count_num + ")", false);
                            DataCenter.Device_4.FolderUsedID = foldernew.FolderID;
                            foreach (Liberator_Folder foldeitem in DataCenter.Liberator_Folder_List_D1)//to ProfileList
                            {
                                if (foldeitem.FolderID == foldernew.FolderID)
                                {
                                    if (DataCenter.Device_4.profileData.ProfileID == Guid.Empty)
                                    {
                                        DataCenter.Device_4.profileData.SetProfile_NewID();
                                    }
                                    if (String.IsNullOrEmpty(DataCenter.Device_4.profileData.ProfileName))
                                    {
                                        DataCenter.Device_4.profileData.SetProfile_ProfileName((string)DataCenter._MainUI.TryFindResource("T_Liberator_Profile"));
                                    }
                                    if (DataCenter.Device_4.profileData.LeftButtonIcon.ID == Guid.Empty)
                                    {
                                        DataCenter.Device_4.profileData.LeftButtonIcon = Liberator_Profile.SetDefaultIcon("Left");
                                    }
                                    if (DataCenter.Device_4.profileData.MiddleButtonIcon.ID == Guid.Empty)
                                    {
                                        DataCenter.Device_4.profileData.MiddleButtonIcon = Liberator_Profile.SetDefaultIcon("Middle");
                                    }
                                    if (DataCenter.Device_4.profileData.RightButtonIcon.ID == Guid.Empty)
                                    {
                                        DataCenter.Device_4.profileData.RightButtonIcon = Liberator_Profile.SetDefaultIcon("Right");
                                    }
                                    DataCenter.Device_4.profileData.DeviceApply = IsCurrentDevice;
                                    foldeitem.ProfileList[0] = FolderFileData.DeepCopy(DataCenter.Device_4.profileData);
                                    FolderFileData.SaveAllFolder();
                                    break;
                                }
                            }
                        }
                    }

                    // IsDeviceInit[3] is the last slot; indexes 0–3 serve devices 1–4.
                    FolderFileData.SaveDevice(4);
                    DataCenter.Device_4.IsDataInit = true;
                    DataCenter.IsDeviceInit[3] = true;

                }


            }
            catch (Exception ex)
            {
                // Exceptions from any branch end here. A Device_n already assigned stays in
                // DataCenter, and steps after the throw, including SaveDevice and the init flags,
                // do not run.
                DataCenter._MainUI.Dispatcher.Invoke(() =>
                {

                    EX_Log.Print("GetDeviceData", ex);
                });
            }
        }


        /// <summary>
        /// Builds a one-step mouse click for a button whose read-back macro list was empty.
        /// </summary>
        private Liberator_MacroItem AddDefaultMacro(DataCenter.EnumButtonType enumButtonType)
        {
            Liberator_MacroItem item = new Liberator_MacroItem();
            item.Index = 0;
            // Step 1, not 0, because GetMacro and GetMacro_C drop step-0 items. Slot 0 puts the
            // step first, and delay, duration and execution are each 1.
            item.Step = 1;
            item.KeyType = 1;
            item.Delay = 1;
            item.Duration = 1;
            item.Execution = 1;
            switch (enumButtonType)
            {
                case DataCenter.EnumButtonType.Left:
                    {
                        // Page 2 with Key_1 9 matches columns 4 and 3 of MouseArr. Key_2 values 1,
                        // 3 and 2 for left, middle and right match the labels GetMacro gives on
                        // page 0x02.
                        item.Page = 2;
                        item.Key_1 = 9;
                        item.Key_2 = 1;
                        item.KeyString = (string)DataCenter._MainUI.TryFindResource("T_Liberator_LButton");
                        break;
                    }
                case DataCenter.EnumButtonType.Middle:
                    {
                        item.Page = 2;
                        item.Key_1 = 9;
                        item.Key_2 = 3;
                        item.KeyString = (string)DataCenter._MainUI.TryFindResource("T_Liberator_LButton");
                        break;
                    }
                case DataCenter.EnumButtonType.Right:
                    {
                        item.Page = 2;
                        item.Key_1 = 9;
                        item.Key_2 = 2;
                        item.KeyString = (string)DataCenter._MainUI.TryFindResource("T_Liberator_LButton");
                        break;
                    }

            }

            return item;
        }
    }
}
