/*
 * Talks to a keyboard, wired or through its dongle, over HID. Each request is built as a 65-byte
 * report in one shared buffer, written, and then followed by a wait for a per-command reply flag.
 * Init starts two background threads. ReadInput decodes command replies from the handle in device,
 * stores the results in public fields (profile, battery, macro steps, button and scroll
 * assignments, layout, firmware version) and raises the matching flag. ReadInput_Devicereturn
 * watches a second interface for reports the device sends on its own, such as reset and battery
 * changes. Request methods rely on ReadInput already running, and because every request shares
 * SetFeatureData and single flag fields, they must not run on two threads at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Diagnostics;
using System.Threading;
using System.Windows.Shapes;
using System.IO;
using System.Windows.Controls.Primitives;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Holds all state for one connection as public fields. These fields are written both by caller
    /// threads and by the thread-pool tasks the readers start, with no locking anywhere in the
    /// class.
    /// </summary>
    public class Class_Keyboard_PELRAVELProtocol
    {
        #region Property
        #region Private

        /// <summary>
        /// Handle for command traffic. WriteOutput reopens the device and stores the new handle
        /// here before every write, and ReadInput reads from whatever handle is here at the start
        /// of each pass, so a write can change the handle the reader uses next. GetBattery_Outside
        /// and CloseDevice also use this field.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Handle for the second interface, opened with 0x0004 as the third argument where device
        /// uses 0x0001. Only ReadInput_Devicereturn touches it, closing and reopening it before
        /// every read.
        /// </summary>
        public IntPtr device_Return = IntPtr.Zero;
        /// <summary>
        /// Vendor and product IDs for the keyboard; the second pair is for the dongle. Both pairs
        /// share the vendor ID, so only the product ID tells them apart, for example in
        /// CloseDevice.
        /// </summary>
        public UInt16 VID_StrikeProW = 0xDB0;
        public UInt16 PID_StrikeProW = 0xB231;
        public UInt16 VID_StrikeProWD = 0xDB0;
        public UInt16 PID_StrikeProWD = 0x1620;

        /// <summary>
        /// Built by ReadInput from reply bytes 10 and 11 as two upper-case hex digits each, so 0x01
        /// and 0x2A give "012A". It stays empty until such a reply arrives.
        /// </summary>
        public string Version = "";
        /// <summary>
        /// Single request buffer shared by every command method. Byte 0 is left zero, bytes 1-2
        /// hold the fixed header 0x0D 0xB0, byte 3 is 0x01 for a read or 0x02 for a write, byte 6
        /// selects the command group, byte 7 the command within it, byte 8 is a size value, and the
        /// payload starts at byte 9. Each builder clears the buffer first so bytes from the
        /// previous request cannot leak into the next one.
        /// </summary>
        private Byte[] SetFeatureData = new Byte[65];
        /// <summary>
        /// The reader threads decode into their own local arrays, so this field is filled only by
        /// GetBattery_Outside, which reads a reply straight into it. Other methods only clear it.
        /// </summary>
        private Byte[] GetFeatureData = new Byte[65];
        /// <summary>
        /// Slots 0-2 hold the values reported for buttons 0xC0, 0xC1 and 0xC2, and slots 3 and 4
        /// hold the codes for scroll functions 1 and 2. ReadInput overwrites these initial values
        /// as button replies arrive.
        /// </summary>
        public Byte[] ButtonData = { 0xC0, 0xC1, 0xC2, 0xD1 , 0xD2};//Button Address
        /// <summary>
        /// Indexed by macro number minus one. ReadInput stores the key bound to macro n at slot n -
        /// 1, so a reply for macro 30 fills slot 29.
        /// </summary>
        public byte[] MacroIndexArray = new byte[33];//Macro Index Array

        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();//Device Setting Data Structure
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();//Device Show Setting Data Structure

        // Macro Data Setting
        public int MacroNumber = 1;
        public int MacroNumber_Temp = 1;
        public string GK50MacroData = "";
        public byte MaxMacroNumber = 160;
        /// <summary>
        /// Step list used by SetMacro and GetMacro. It is empty until MacroDataToList adds 200
        /// four-byte entries, and both methods index it directly, so Init must have run first. A
        /// step whose byte 0 is zero ends a read, so real steps carry a nonzero byte 0.
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        /// <summary>
        /// Grown alongside MacroData in MacroDataToList, by 200 entries per call.
        /// </summary>
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();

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
        public byte[] MacroContent_0to7 = new byte[1160];
        public byte[] MacroContent_8to15 = new byte[1160];
        public byte[] KeyMatrix = new byte[1032];
        /// <summary>
        /// ReadInput sets this to the key carried in each macro-binding read reply; 255 is its
        /// value before any such reply.
        /// </summary>
        public byte MacroKeyIndexPre = 255;
        public byte MacroKeyIndexPreTest = 255;
        public byte[] MacroKeyIndexReal_Array = new byte[33];
        public byte[] SaveMacroContent = new byte[1160];
        public byte[] SaveKeyMatrix = new byte[1032];

        public List<System.Windows.Shapes.Path> GK50_RadioButtonList_US = new List<System.Windows.Shapes.Path>();
        public List<System.Windows.Shapes.Path> GK50_RadioButtonList_EU = new List<System.Windows.Shapes.Path>();
        public List<System.Windows.Shapes.Path> GK50_RadioButtonList_JP = new List<System.Windows.Shapes.Path>();



        /// <summary>
        /// Per-layout key table with one six-byte row per key, in the order the row comments give.
        /// Column 1 holds the key code, the same value as the GK50_KeyIndex member of that name,
        /// and the other columns are zero. The row's position, not its code, is its index, so
        /// inserting a row shifts every later key.
        /// </summary>
        public byte[,] GK50_US =
        {
            {0X0,0X29,0,0,0,0},//CLK_Escape
            {0X0,0X3A,0,0,0,0},//CLK_F1
            {0X0,0X3B,0,0,0,0},//CLK_F2
            {0X0,0X3C,0,0,0,0},//CLK_F3
            {0X0,0X3D,0,0,0,0},//CLK_F4
            {0X0,0X3E,0,0,0,0},//CLK_F5
            {0X0,0X3F,0,0,0,0},//CLK_F6
            {0X0,0X40,0,0,0,0},//CLK_F7
            {0X0,0X41,0,0,0,0},//CLK_F8
            {0X0,0X42,0,0,0,0},//CLK_F9
            {0X0,0X43,0,0,0,0},//CLK_F10
            {0X0,0X44,0,0,0,0},//CLK_F11
            {0X0,0X45,0,0,0,0},//CLK_F12
            {0X0,0X46,0,0,0,0},//CLK_PrintScreen
            {0X0,0X47,0,0,0,0},//CLK_ScrollLock
            {0X0,0X48,0,0,0,0},//CLK_PauseBreak
            {0X0,0X35,0,0,0,0},//CLK_GraveAccentAndTilde
            {0X0,0X1E,0,0,0,0},//CLK_1
            {0X0,0X1F,0,0,0,0},//CLK_2
            {0X0,0X20,0,0,0,0},//CLK_3
            {0X0,0X21,0,0,0,0},//CLK_4
            {0X0,0X22,0,0,0,0},//CLK_5
            {0X0,0X23,0,0,0,0},//CLK_6
            {0X0,0X24,0,0,0,0},//CLK_7
            {0X0,0X25,0,0,0,0},//CLK_8
            {0X0,0X26,0,0,0,0},//CLK_9
            {0X0,0X27,0,0,0,0},//CLK_0
            {0X0,0X2D,0,0,0,0},//CLK_MinusAndUnderscore
            {0X0,0X2E,0,0,0,0},//CLK_EqualsAndPlus
            {0X0,0X2A,0,0,0,0},//CLK_Backspace
            {0X0,0X49,0,0,0,0},//CLK_Insert
            {0X0,0X4A,0,0,0,0},//CLK_Home
            {0X0,0X4B,0,0,0,0},//CLK_PageUp
            {0X0,0X2B,0,0,0,0},//CLK_Tab
            {0X0,0X14,0,0,0,0},//CLK_Q
            {0X0,0X1A,0,0,0,0},//CLK_W
            {0X0,0X08,0,0,0,0},//CLK_E
            {0X0,0X15,0,0,0,0},//CLK_R
            {0X0,0X17,0,0,0,0},//CLK_T
            {0X0,0X1C,0,0,0,0},//CLK_Y
            {0X0,0X18,0,0,0,0},//CLK_U
            {0X0,0X0C,0,0,0,0},//CLK_I
            {0X0,0X12,0,0,0,0},//CLK_O
            {0X0,0X13,0,0,0,0},//CLK_P
            {0X0,0X2F,0,0,0,0},//CLK_BracketLeft
            {0X0,0X30,0,0,0,0},//CLK_BracketRight
            {0X0,0X31,0,0,0,0},//CLK_Backslash
            {0X0,0X4C,0,0,0,0},//CLK_Delete
            {0X0,0X4D,0,0,0,0},//CLK_End
            {0X0,0X4E,0,0,0,0},//CLK_PageDown
            {0X0,0X39,0,0,0,0},//CLK_CapsLock
            {0X0,0X04,0,0,0,0},//CLK_A
            {0X0,0X16,0,0,0,0},//CLK_S
            {0X0,0X07,0,0,0,0},//CLK_D
            {0X0,0X09,0,0,0,0},//CLK_F
            {0X0,0X0A,0,0,0,0},//CLK_G
            {0X0,0X0B,0,0,0,0},//CLK_H
            {0X0,0X0D,0,0,0,0},//CLK_J
            {0X0,0X0E,0,0,0,0},//CLK_K
            {0X0,0X0F,0,0,0,0},//CLK_L
            {0X0,0X33,0,0,0,0},//CLK_SemicolonAndColon
            {0X0,0X34,0,0,0,0},//CLK_ApostropheAndDoubleQuote
            {0X0,0XE1,0,0,0,0},//CLK_LeftShift
            {0X0,0X1D,0,0,0,0},//CLK_Z
            {0X0,0X1B,0,0,0,0},//CLK_X
            {0X0,0X06,0,0,0,0},//CLK_C
            {0X0,0X19,0,0,0,0},//CLK_V
            {0X0,0X05,0,0,0,0},//CLK_B
            {0X0,0X11,0,0,0,0},//CLK_N
            {0X0,0X10,0,0,0,0},//CLK_M
            {0X0,0X36,0,0,0,0},//CLK_CommaAndLessThan
            {0X0,0X37,0,0,0,0},//CLK_PeriodAndBiggerThan
            {0X0,0X38,0,0,0,0},//CLK_SlashAndQuestionMark
            {0X0,0XE5,0,0,0,0},//CLK_RightShift
            {0X0,0X52,0,0,0,0},//CLK_UpArrow
            {0X0,0XE0,0,0,0,0},//CLK_LeftCtrl
            {0X0,0XE3,0,0,0,0},//CLK_LeftGui
            {0X0,0XE2,0,0,0,0},//CLK_LeftAlt
            {0X0,0X2C,0,0,0,0},//CLK_Space
            {0X0,0XE6,0,0,0,0},//CLK_RightAlt
            {0X0,0XE4,0,0,0,0},//CLK_RightCtrl
            {0X0,0X50,0,0,0,0},//CLK_LeftArrow
            {0X0,0X51,0,0,0,0},//CLK_DownArrow
            {0X0,0X4F,0,0,0,0},//CLK_RightArrow
            {0X0,0X28,0,0,0,0},//CLK_Enter
            {0X0,0XE7,0,0,0,0},//CLK_RightGui
            {0X0,0X53,0,0,0,0},//CLK_NumLock
            {0X0,0X54,0,0,0,0},//CLK_KeypadSlash
            {0X0,0X55,0,0,0,0},//CLK_KeypadAsterisk
            {0X0,0X56,0,0,0,0},//CLK_KeypadMinus
            {0X0,0X5F,0,0,0,0},//CLK_k7
            {0X0,0X60,0,0,0,0},//CLK_k8
            {0X0,0X61,0,0,0,0},//CLK_k9
            {0X0,0X57,0,0,0,0},//CLK_KeypadPlus
            {0X0,0X5C,0,0,0,0},//CLK_k4
            {0X0,0X5D,0,0,0,0},//CLK_k5
            {0X0,0X5E,0,0,0,0},//CLK_k6
            {0X0,0X59,0,0,0,0},//CLK_k1
            {0X0,0X5A,0,0,0,0},//CLK_k2
            {0X0,0X5B,0,0,0,0},//CLK_k3
            {0X0,0X58,0,0,0,0},//CLK_KeypadEnter
            {0X0,0X62,0,0,0,0},//CLK_Keypad0
            {0X0,0X63,0,0,0,0},//CLK_KeypadComma
        };

        /// <summary>
        /// Same row format as GK50_US. It drops Backslash, adds CLK_EU1 after the apostrophe key
        /// and CLK_EU2 after Left Shift, and moves Keypad Minus, Plus and Enter to the end. Row
        /// indexes therefore differ from the US table from Delete onward.
        /// </summary>
        public byte[,] GK50_EU =
        {
            {0X0,0X29,0,0,0,0},//CLK_Escape
            {0X0,0X3A,0,0,0,0},//CLK_F1
            {0X0,0X3B,0,0,0,0},//CLK_F2
            {0X0,0X3C,0,0,0,0},//CLK_F3
            {0X0,0X3D,0,0,0,0},//CLK_F4
            {0X0,0X3E,0,0,0,0},//CLK_F5
            {0X0,0X3F,0,0,0,0},//CLK_F6
            {0X0,0X40,0,0,0,0},//CLK_F7
            {0X0,0X41,0,0,0,0},//CLK_F8
            {0X0,0X42,0,0,0,0},//CLK_F9
            {0X0,0X43,0,0,0,0},//CLK_F10
            {0X0,0X44,0,0,0,0},//CLK_F11
            {0X0,0X45,0,0,0,0},//CLK_F12
            {0X0,0X46,0,0,0,0},//CLK_PrintScreen
            {0X0,0X47,0,0,0,0},//CLK_ScrollLock
            {0X0,0X48,0,0,0,0},//CLK_PauseBreak
            {0X0,0X35,0,0,0,0},//CLK_GraveAccentAndTilde
            {0X0,0X1E,0,0,0,0},//CLK_1
            {0X0,0X1F,0,0,0,0},//CLK_2
            {0X0,0X20,0,0,0,0},//CLK_3
            {0X0,0X21,0,0,0,0},//CLK_4
            {0X0,0X22,0,0,0,0},//CLK_5
            {0X0,0X23,0,0,0,0},//CLK_6
            {0X0,0X24,0,0,0,0},//CLK_7
            {0X0,0X25,0,0,0,0},//CLK_8
            {0X0,0X26,0,0,0,0},//CLK_9
            {0X0,0X27,0,0,0,0},//CLK_0
            {0X0,0X2D,0,0,0,0},//CLK_MinusAndUnderscore
            {0X0,0X2E,0,0,0,0},//CLK_EqualsAndPlus
            {0X0,0X2A,0,0,0,0},//CLK_Backspace
            {0X0,0X49,0,0,0,0},//CLK_Insert
            {0X0,0X4A,0,0,0,0},//CLK_Home
            {0X0,0X4B,0,0,0,0},//CLK_PageUp
            {0X0,0X2B,0,0,0,0},//CLK_Tab
            {0X0,0X14,0,0,0,0},//CLK_Q
            {0X0,0X1A,0,0,0,0},//CLK_W
            {0X0,0X08,0,0,0,0},//CLK_E
            {0X0,0X15,0,0,0,0},//CLK_R
            {0X0,0X17,0,0,0,0},//CLK_T
            {0X0,0X1C,0,0,0,0},//CLK_Y
            {0X0,0X18,0,0,0,0},//CLK_U
            {0X0,0X0C,0,0,0,0},//CLK_I
            {0X0,0X12,0,0,0,0},//CLK_O
            {0X0,0X13,0,0,0,0},//CLK_P
            {0X0,0X2F,0,0,0,0},//CLK_BracketLeft
            {0X0,0X30,0,0,0,0},//CLK_BracketRight
            {0X0,0X4C,0,0,0,0},//CLK_Delete
            {0X0,0X4D,0,0,0,0},//CLK_End
            {0X0,0X4E,0,0,0,0},//CLK_PageDown
            {0X0,0X39,0,0,0,0},//CLK_CapsLock
            {0X0,0X04,0,0,0,0},//CLK_A
            {0X0,0X16,0,0,0,0},//CLK_S
            {0X0,0X07,0,0,0,0},//CLK_D
            {0X0,0X09,0,0,0,0},//CLK_F
            {0X0,0X0A,0,0,0,0},//CLK_G
            {0X0,0X0B,0,0,0,0},//CLK_H
            {0X0,0X0D,0,0,0,0},//CLK_J
            {0X0,0X0E,0,0,0,0},//CLK_K
            {0X0,0X0F,0,0,0,0},//CLK_L
            {0X0,0X33,0,0,0,0},//CLK_SemicolonAndColon
            {0X0,0X34,0,0,0,0},//CLK_ApostropheAndDoubleQuote
            {0X0,0X32,0,0,0,0},//CLK_EU1
            {0X0,0XE1,0,0,0,0},//CLK_LeftShift
            {0X0,0X64,0,0,0,0},//CLK_EU2
            {0X0,0X1D,0,0,0,0},//CLK_Z
            {0X0,0X1B,0,0,0,0},//CLK_X
            {0X0,0X06,0,0,0,0},//CLK_C
            {0X0,0X19,0,0,0,0},//CLK_V
            {0X0,0X05,0,0,0,0},//CLK_B
            {0X0,0X11,0,0,0,0},//CLK_N
            {0X0,0X10,0,0,0,0},//CLK_M
            {0X0,0X36,0,0,0,0},//CLK_CommaAndLessThan
            {0X0,0X37,0,0,0,0},//CLK_PeriodAndBiggerThan
            {0X0,0X38,0,0,0,0},//CLK_SlashAndQuestionMark
            {0X0,0XE5,0,0,0,0},//CLK_RightShift
            {0X0,0X52,0,0,0,0},//CLK_UpArrow
            {0X0,0XE0,0,0,0,0},//CLK_LeftCtrl
            {0X0,0XE3,0,0,0,0},//CLK_LeftGui
            {0X0,0XE2,0,0,0,0},//CLK_LeftAlt
            {0X0,0X2C,0,0,0,0},//CLK_Space
            {0X0,0XE6,0,0,0,0},//CLK_RightAlt
            {0X0,0XE4,0,0,0,0},//CLK_RightCtrl
            {0X0,0X50,0,0,0,0},//CLK_LeftArrow
            {0X0,0X51,0,0,0,0},//CLK_DownArrow
            {0X0,0X4F,0,0,0,0},//CLK_RightArrow
            {0X0,0X28,0,0,0,0},//CLK_Enter
            {0X0,0XE7,0,0,0,0},//CLK_RightGui
            {0X0,0X53,0,0,0,0},//CLK_NumLock
            {0X0,0X54,0,0,0,0},//CLK_KeypadSlash
            {0X0,0X55,0,0,0,0},//CLK_KeypadAsterisk
            {0X0,0X5F,0,0,0,0},//CLK_k7
            {0X0,0X60,0,0,0,0},//CLK_k8
            {0X0,0X61,0,0,0,0},//CLK_k9
            {0X0,0X5C,0,0,0,0},//CLK_k4
            {0X0,0X5D,0,0,0,0},//CLK_k5
            {0X0,0X5E,0,0,0,0},//CLK_k6
            {0X0,0X59,0,0,0,0},//CLK_k1
            {0X0,0X5A,0,0,0,0},//CLK_k2
            {0X0,0X5B,0,0,0,0},//CLK_k3
            {0X0,0X62,0,0,0,0},//CLK_Keypad0
            {0X0,0X63,0,0,0,0},//CLK_KeypadComma
            {0X0,0X56,0,0,0,0},//CLK_KeypadMinus
            {0X0,0X57,0,0,0,0},//CLK_KeypadPlus
            {0X0,0X58,0,0,0,0},//CLK_KeypadEnter
        };

        /// <summary>
        /// Same row format. It adds CLK_JP1 after Equals, CLK_JP2 after the apostrophe key, CLK_JP3
        /// after Slash, CLK_JP4 after Left Alt, and CLK_JP5 and CLK_JP6 after Space, and it has no
        /// Backslash or Right Gui rows. Indexes therefore shift from Backspace onward relative to
        /// the US table.
        /// </summary>
        public byte[,] GK50_JP =
        {
            {0X0,0X29,0,0,0,0},//CLK_Escape
            {0X0,0X3A,0,0,0,0},//CLK_F1
            {0X0,0X3B,0,0,0,0},//CLK_F2
            {0X0,0X3C,0,0,0,0},//CLK_F3
            {0X0,0X3D,0,0,0,0},//CLK_F4
            {0X0,0X3E,0,0,0,0},//CLK_F5
            {0X0,0X3F,0,0,0,0},//CLK_F6
            {0X0,0X40,0,0,0,0},//CLK_F7
            {0X0,0X41,0,0,0,0},//CLK_F8
            {0X0,0X42,0,0,0,0},//CLK_F9
            {0X0,0X43,0,0,0,0},//CLK_F10
            {0X0,0X44,0,0,0,0},//CLK_F11
            {0X0,0X45,0,0,0,0},//CLK_F12
            {0X0,0X46,0,0,0,0},//CLK_PrintScreen
            {0X0,0X47,0,0,0,0},//CLK_ScrollLock
            {0X0,0X48,0,0,0,0},//CLK_PauseBreak
            {0X0,0X35,0,0,0,0},//CLK_GraveAccentAndTilde
            {0X0,0X1E,0,0,0,0},//CLK_1
            {0X0,0X1F,0,0,0,0},//CLK_2
            {0X0,0X20,0,0,0,0},//CLK_3
            {0X0,0X21,0,0,0,0},//CLK_4
            {0X0,0X22,0,0,0,0},//CLK_5
            {0X0,0X23,0,0,0,0},//CLK_6
            {0X0,0X24,0,0,0,0},//CLK_7
            {0X0,0X25,0,0,0,0},//CLK_8
            {0X0,0X26,0,0,0,0},//CLK_9
            {0X0,0X27,0,0,0,0},//CLK_0
            {0X0,0X2D,0,0,0,0},//CLK_MinusAndUnderscore
            {0X0,0X2E,0,0,0,0},//CLK_EqualsAndPlus
            {0X0,0X89,0,0,0,0},//CLK_JP1
            {0X0,0X2A,0,0,0,0},//CLK_Backspace
            {0X0,0X49,0,0,0,0},//CLK_Insert
            {0X0,0X4A,0,0,0,0},//CLK_Home
            {0X0,0X4B,0,0,0,0},//CLK_PageUp
            {0X0,0X2B,0,0,0,0},//CLK_Tab
            {0X0,0X14,0,0,0,0},//CLK_Q
            {0X0,0X1A,0,0,0,0},//CLK_W
            {0X0,0X08,0,0,0,0},//CLK_E
            {0X0,0X15,0,0,0,0},//CLK_R
            {0X0,0X17,0,0,0,0},//CLK_T
            {0X0,0X1C,0,0,0,0},//CLK_Y
            {0X0,0X18,0,0,0,0},//CLK_U
            {0X0,0X0C,0,0,0,0},//CLK_I
            {0X0,0X12,0,0,0,0},//CLK_O
            {0X0,0X13,0,0,0,0},//CLK_P
            {0X0,0X2F,0,0,0,0},//CLK_BracketLeft
            {0X0,0X30,0,0,0,0},//CLK_BracketRight
            {0X0,0X4C,0,0,0,0},//CLK_Delete
            {0X0,0X4D,0,0,0,0},//CLK_End
            {0X0,0X4E,0,0,0,0},//CLK_PageDown
            {0X0,0X39,0,0,0,0},//CLK_CapsLock
            {0X0,0X04,0,0,0,0},//CLK_A
            {0X0,0X16,0,0,0,0},//CLK_S
            {0X0,0X07,0,0,0,0},//CLK_D
            {0X0,0X09,0,0,0,0},//CLK_F
            {0X0,0X0A,0,0,0,0},//CLK_G
            {0X0,0X0B,0,0,0,0},//CLK_H
            {0X0,0X0D,0,0,0,0},//CLK_J
            {0X0,0X0E,0,0,0,0},//CLK_K
            {0X0,0X0F,0,0,0,0},//CLK_L
            {0X0,0X33,0,0,0,0},//CLK_SemicolonAndColon
            {0X0,0X34,0,0,0,0},//CLK_ApostropheAndDoubleQuote
            {0X0,0X31,0,0,0,0},//CLK_JP2
            {0X0,0XE1,0,0,0,0},//CLK_LeftShift
            {0X0,0X1D,0,0,0,0},//CLK_Z
            {0X0,0X1B,0,0,0,0},//CLK_X
            {0X0,0X06,0,0,0,0},//CLK_C
            {0X0,0X19,0,0,0,0},//CLK_V
            {0X0,0X05,0,0,0,0},//CLK_B
            {0X0,0X11,0,0,0,0},//CLK_N
            {0X0,0X10,0,0,0,0},//CLK_M
            {0X0,0X36,0,0,0,0},//CLK_CommaAndLessThan
            {0X0,0X37,0,0,0,0},//CLK_PeriodAndBiggerThan
            {0X0,0X38,0,0,0,0},//CLK_SlashAndQuestionMark
            {0X0,0X87,0,0,0,0},//CLK_JP3
            {0X0,0XE5,0,0,0,0},//CLK_RightShift
            {0X0,0X52,0,0,0,0},//CLK_UpArrow
            {0X0,0XE0,0,0,0,0},//CLK_LeftCtrl
            {0X0,0XE3,0,0,0,0},//CLK_LeftGui
            {0X0,0XE2,0,0,0,0},//CLK_LeftAlt
            {0X0,0X8B,0,0,0,0},//CLK_JP4
            {0X0,0X2C,0,0,0,0},//CLK_Space
            {0X0,0X8A,0,0,0,0},//CLK_JP5
            {0X0,0X88,0,0,0,0},//CLK_JP6
            {0X0,0XE6,0,0,0,0},//CLK_RightAlt
            {0X0,0XE4,0,0,0,0},//CLK_RightCtrl
            {0X0,0X50,0,0,0,0},//CLK_LeftArrow
            {0X0,0X51,0,0,0,0},//CLK_DownArrow
            {0X0,0X4F,0,0,0,0},//CLK_RightArrow
            {0X0,0X28,0,0,0,0},//CLK_Enter
            {0X0,0X53,0,0,0,0},//CLK_NumLock
            {0X0,0X54,0,0,0,0},//CLK_KeypadSlash
            {0X0,0X55,0,0,0,0},//CLK_KeypadAsterisk
            {0X0,0X56,0,0,0,0},//CLK_KeypadMinus
            {0X0,0X5F,0,0,0,0},//CLK_k7
            {0X0,0X60,0,0,0,0},//CLK_k8
            {0X0,0X61,0,0,0,0},//CLK_k9
            {0X0,0X57,0,0,0,0},//CLK_KeypadPlus
            {0X0,0X5C,0,0,0,0},//CLK_k4
            {0X0,0X5D,0,0,0,0},//CLK_k5
            {0X0,0X5E,0,0,0,0},//CLK_k6
            {0X0,0X59,0,0,0,0},//CLK_k1
            {0X0,0X5A,0,0,0,0},//CLK_k2
            {0X0,0X5B,0,0,0,0},//CLK_k3
            {0X0,0X58,0,0,0,0},//CLK_KeypadEnter
            {0X0,0X62,0,0,0,0},//CLK_Keypad0
            {0X0,0X63,0,0,0,0},//CLK_KeypadComma
        };

        public enum EnumComboBox
        {
            Error = 0,
            Profile = 1,
            Macro = 2,
        }
        /// <summary>
        /// Error (0) is the default value of the Language field. Reply decoding only ever sets US,
        /// EU or JP, and Init turns a value that is still Error into US.
        /// </summary>
        public enum EnumLanguage
        {
            Error = 0,
            US = 1,
            EU = 2,
            JP = 3,
            KR = 4,
        }
        /// <summary>
        /// On the wire these are 0xD2 for Volume, 0xD1 for LEDBrightness and 0xD3 for Zoom, in both
        /// SetScrollbutton and ReadInput. The enum's own numbers are never sent.
        /// </summary>
        public enum EnumScrollFunction
        {
            Volume = 0,
            LEDBrightness = 1,
            Zoom = 2,
        }
        /// <summary>
        /// Key codes by name. Several names share a value: 0x31 is both CLK_Backslash and CLK_JP2,
        /// and 0x32 is CLK_Backslash_LP_TKL, CLK_EU1 and CLK_JP2_Elite. Turning a code back into a
        /// name therefore cannot tell these apart. CLK_M1 to CLK_M3 equal the button codes
        /// 0xC0-0xC2 that GetMKey and SetMKey send.
        /// </summary>
        public enum GK50_KeyIndex
        {
            CLK_Escape = 0X29,
            CLK_F1 = 0X3A,
            CLK_F2 = 0X3B,
            CLK_F3 = 0X3C,
            CLK_F4 = 0X3D,
            CLK_F5 = 0X3E,
            CLK_F6 = 0X3F,
            CLK_F7 = 0X40,
            CLK_F8 = 0X41,
            CLK_F9 = 0X42,
            CLK_F10 = 0X43,
            CLK_F11 = 0X44,
            CLK_F12 = 0X45,
            CLK_GraveAccentAndTilde = 0X35,
            CLK_1 = 0X1E,
            CLK_2 = 0X1F,
            CLK_3 = 0X20,
            CLK_4 = 0X21,
            CLK_5 = 0X22,
            CLK_6 = 0X23,
            CLK_7 = 0X24,
            CLK_8 = 0X25,
            CLK_9 = 0X26,
            CLK_0 = 0X27,
            CLK_MinusAndUnderscore = 0X2D,
            CLK_EqualsAndPlus = 0X2E,
            CLK_Backspace = 0X2A,
            CLK_Tab = 0X2B,
            CLK_CapsLock = 0X39,
            CLK_LeftShift = 0XE1,
            CLK_LeftCtrl = 0XE0,
            CLK_LeftGui = 0XE3,
            CLK_LeftAlt = 0XE2,
            CLK_Enter = 0X28,
            CLK_RightShift = 0XE5,
            CLK_RightCtrl = 0XE4,
            CLK_RightAlt = 0XE6,
            CLK_Space = 0X2C,
            CLK_PrintScreen = 0X46,
            CLK_ScrollLock = 0X47,
            CLK_PauseBreak = 0X48,
            CLK_Insert = 0X49,
            CLK_Home = 0X4A,
            CLK_PageUp = 0X4B,
            CLK_Delete = 0X4C,
            CLK_End = 0X4D,
            CLK_PageDown = 0X4E,
            CLK_UpArrow = 0X52,
            CLK_DownArrow = 0X51,
            CLK_LeftArrow = 0X50,
            CLK_RightArrow = 0X4F,
            CLK_A = 0X04,
            CLK_B = 0X05,
            CLK_C = 0X06,
            CLK_D = 0X07,
            CLK_E = 0X08,
            CLK_F = 0X09,
            CLK_G = 0X0A,
            CLK_H = 0X0B,
            CLK_I = 0X0C,
            CLK_J = 0X0D,
            CLK_K = 0X0E,
            CLK_L = 0X0F,
            CLK_M = 0X10,
            CLK_N = 0X11,
            CLK_O = 0X12,
            CLK_P = 0X13,
            CLK_Q = 0X14,
            CLK_R = 0X15,
            CLK_S = 0X16,
            CLK_T = 0X17,
            CLK_U = 0X18,
            CLK_V = 0X19,
            CLK_W = 0X1A,
            CLK_X = 0X1B,
            CLK_Y = 0X1C,
            CLK_Z = 0X1D,
            CLK_BracketLeft = 0X2F,
            CLK_BracketRight = 0X30,
            CLK_SemicolonAndColon = 0X33,
            CLK_ApostropheAndDoubleQuote = 0X34,
            CLK_CommaAndLessThan = 0X36,
            CLK_PeriodAndBiggerThan = 0X37,
            CLK_SlashAndQuestionMark = 0X38,
            CLK_Backslash = 0X31,
            CLK_Backslash_LP_TKL = 0X32,
            CLK_NumLock = 0X53,
            CLK_Keypad0 = 0X62,
            CLK_Keypad1 = 0X59,
            CLK_Keypad2 = 0X5A,
            CLK_Keypad3 = 0X5B,
            CLK_Keypad4 = 0X5C,
            CLK_Keypad5 = 0X5D,
            CLK_Keypad6 = 0X5E,
            CLK_Keypad7 = 0X5F,
            CLK_Keypad8 = 0X60,
            CLK_Keypad9 = 0X61,
            CLK_KeypadEnter = 0X58,
            CLK_KeypadPlus = 0X57,
            CLK_KeypadMinus = 0X56,
            CLK_KeypadAsterisk = 0X55,
            CLK_KeypadSlash = 0X54,
            CLK_KeypadComma = 0X63,
            CLK_RightGui = 0XE7,
            CLK_MArea = 0XFE,
            CLK_M1 = 0XC0,
            CLK_M2 = 0XC1,
            CLK_M3 = 0XC2,
            CLK_ScrollUp = 0XF6,
            CLK_ScrollDown = 0XF5,
            CLK_ScrollClick = 0XF4,
            CLK_EU1 = 0X32,
            CLK_EU2 = 0X64,
            CLK_JP1 = 0X89,
            CLK_JP2 = 0X31,
            CLK_JP2_Elite = 0X32,
            CLK_JP3 = 0X87,
            CLK_JP4 = 0X8B,
            CLK_JP5 = 0X8A,
            CLK_JP6 = 0X88,
        }
        /// <summary>
        /// Cleared by the first macro-binding read reply, so MacroKeyIndex records only that first
        /// reply's key for the life of the object.
        /// </summary>
        private Boolean bFirst = true;
        #endregion


        #region Public

        /// <summary>
        /// Zero-based: ReadInput stores reply byte 9 minus one, so a reported 1 becomes 0.
        /// </summary>
        public byte Profile;//Actual Profile

        public Boolean bRename = false;//Is Device Have Setted Name

        /// <summary>
        /// Raw level byte, taken from byte 9 of a command reply or byte 8 of a report on the return
        /// channel. It is written from thread-pool tasks.
        /// </summary>
        public byte Battery = 0x00;//Device Battery
        /// <summary>
        /// The readers set it true for status 0x01 and false for 0x00 or 0x02; any other status
        /// leaves it unchanged.
        /// </summary>
        public Boolean IsCharge = false;//Device Charging
        /// <summary>
        /// GetLEDSleepMode fills this field and SetLEDSleepMode sends it as is, so callers set it
        /// before calling the setter.
        /// </summary>
        public byte LEDSleepMode = 0x00;//LED Sleep Mode
        /// <summary>
        /// True only when a read reply to group 0 command 0x0F carries 0x01 in byte 9.
        /// </summary>
        public Boolean IsDonngleConnect = false;//Donngle Connect Status

        /// <summary>
        /// WriteOutput sets it on every call, including calls it skips, and each reader clears it
        /// when its thread starts. Nothing in the class waits on it.
        /// </summary>
        public Boolean WritingCom = false;//Command Write State
        /// <summary>
        /// Started by Init. A repeat Init tries to abort the live threads and then replaces them.
        /// </summary>
        public Thread Thread_ReadInput, Thread_ReadInput_DeviceReturn;

        #region 實作協定回傳布林 (已收到才往下動作)

        /// <summary>
        /// Reply flags. A reader task sets a flag to true when the matching reply arrives, and
        /// WaitRead polls it and then resets it to false. A reply that arrives after its wait has
        /// ended leaves the flag set, so the next wait on that flag returns at once.
        /// </summary>
        public Boolean bEn = false;
        public Boolean bDis = false;
        public Boolean bRe = false;
        public Boolean bVer = false;
        public Boolean bConnect = false;
        public Boolean bDongleConnect_W = false;
        public Boolean bProfile_R = false;
        public Boolean bProfile_W = false;
        public Boolean bButton_R = false;
        public Boolean bButton_W = false;
        public Boolean bScrollButton_R = false;
        public Boolean bScrollButton_W = false;
        public Boolean bMacroIndex_R = false;
        public Boolean bMacroIndex_W = false;
        public Boolean bMacro_R = false;
        public Boolean bMacro_W = false;
        public Boolean bSensor_R = false;
        public Boolean bSensor_W = false;
        public Boolean bSave = false;
        public Boolean bReset = false;
        public Boolean bLEDSleepMode_R = false;
        public Boolean bLEDSleepMode_W = false;
        public Boolean bBattery_R = false;
        public Boolean blanguage_R = false;
        public Boolean bDonngleConnect_R = false;
        public Boolean bDonngleConnect_W = false;

        #endregion

        //Combobox Selected Item
        public EnumComboBox ComboBox;

        //Device Data
        public EnumLanguage Language;
        /// <summary>
        /// Assignments for scroll functions 1 and 2, set from reply byte 11. A code other than
        /// 0xD1, 0xD2 or 0xD3 leaves them unchanged.
        /// </summary>
        public EnumScrollFunction ScrollFunction_1;
        public EnumScrollFunction ScrollFunction_2;

        //Macro Data
        public Byte MacroLength = 0x00;
        /// <summary>
        /// MacroKeyIndex keeps the key from the first binding reply only (see bFirst), while
        /// MacroKeyIndexReal follows the latest one.
        /// </summary>
        public Byte MacroKeyIndex = 0x00;
        public Byte MacroKeyIndexReal = 0x00;
        public Boolean bSettingKey = false;
        public Boolean bImport = false;
        #endregion

        #region

        public Byte ProfileKeyPress = 0x00;//Profile Key EN
        public Byte ProfileTemp;//Actual Profile Temp
        #endregion
        #endregion

        #region Functions
        #region Event

        /// <summary>
        /// Raised from thread-pool tasks started by the readers, or from the calling thread in
        /// GetBattery. Handlers that touch WPF controls must go through a Dispatcher.
        /// </summary>
        public event EventHandler Handler_Battery, Handler_FWVersion, Handler_MKey, Handler_ScrollButton;

        #endregion
        #region Command
        //Check Connect
        public bool IsDeviceConnect()
        {
            // Stays 0 for a keyboard type with no case, so the method returns false. Only a result
            // of exactly 1 from HID_Basic counts as connected.
            int is_connect = 0;
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                    is_connect = HID_Basic.IsDeviceConnect(VID_StrikeProW, PID_StrikeProW, 0, 0);
                    break;
                case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                    is_connect = HID_Basic.IsDeviceConnect(VID_StrikeProWD, PID_StrikeProWD, 0, 0);
                    break;
            }
            if (is_connect == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sends the current SetFeatureData. It reopens the handle for the selected keyboard type,
        /// stores it in device, writes 65 bytes, then sleeps 50 ms so back-to-back requests such as
        /// SetMacro's packet series are spaced out. It does not wait for a reply; callers pair it
        /// with WaitRead.
        /// </summary>
        private void WriteOutput()
        {   
            WritingCom = true;

            // A buffer whose header bytes 1 and 2 are both zero holds no command and is not sent.
            // By this point WritingCom is already true, and the 50 ms pause is skipped as well.
            if (this.SetFeatureData[1] == 0x00 && this.SetFeatureData[2] == 0x00)
            {
                return;
            }


            // A keyboard type with no case writes nothing but still takes the pause.
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                    if ((device = HID_Basic.openMyDevice_Read(VID_StrikeProW, PID_StrikeProW, 0x0001, 0x0000, 0x0001)) != IntPtr.Zero)
                    { 
                        HID_Basic.WriteDeviceOutput(device, this.SetFeatureData, 65); 
                    }
                    break;
                case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                    if ((device = HID_Basic.openMyDevice_Read(VID_StrikeProWD, PID_StrikeProWD, 0x0001, 0x0000, 0x0001)) != IntPtr.Zero)
                    { 
                        HID_Basic.WriteDeviceOutput(device, this.SetFeatureData, 65); 
                    }
                    break;
            }

            Thread.Sleep(50);
        }
        /// <summary>
        /// Polls the given flag up to 2000 times with a 1 ms sleep between checks, so a missing
        /// reply costs at least about two seconds. The flag is reset to false whether or not it was
        /// seen. Callers therefore cannot tell a reply from a timeout, and result fields may still
        /// hold values from an earlier reply.
        /// </summary>
        private void WaitRead(ref Boolean b)
        {
            for(int h=0; h<2000; h++ )
            {
                if (b)
                {
                    break;
                }
                Thread.Sleep(1);
            }
            b = false;
        }



        /// <summary>
        /// Asks for the keyboard layout with group 0x03 command 0x02; ReadInput maps reply byte 9
        /// to Language. Init calls this right after starting the reader threads, because only
        /// ReadInput can decode the reply.
        /// </summary>
        public void GetLanguage_Command()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            // Byte 3 set to 0x01 marks a read. Replies echo this byte, which is how ReadInput
            // tells read replies from write acknowledgements (0x02).
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x03;
            SetFeatureData[7] = 0x02;
            SetFeatureData[8] = 0x00;
            WriteOutput();
            WaitRead(ref blanguage_R);
        }

        /// <summary>
        /// Reader loop that Init runs on a background thread. It blocks in ReadDeviceInput on
        /// device, then hands each 65-byte report to a thread-pool task that decodes it, stores the
        /// values and raises the matching flag. The loop has no exit other than an exception, such
        /// as the ThreadAbortException from Init's restart.
        /// </summary>
        public void ReadInput()
        {
            EventArgs e;
            try
            {
                WritingCom = false;
                Array.Clear(this.GetFeatureData, 0, 65);
                e = EventArgs.Empty;
                while (true)
                {
                    // A new array is needed on each pass because the task below captures it.
                    // Reusing one buffer would let the next read overwrite bytes a task is still
                    // decoding.
                    Byte[] GetFeatureData = new Byte[65];

                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    // Tasks run on the thread pool with no guaranteed order, so two replies read
                    // close together may be applied out of order. An exception thrown inside a
                    // task is not caught by this method's handlers.
                    Task.Run(() =>
                    {
                        #region Return Command Process
                        // Replies carry the header at bytes 1 and 2, and byte 6 selects the group:
                        // 0x00 for device commands, 0x02 for macro commands, 0x03 for button
                        // commands. Reports with any other header or group are ignored.
                        if (GetFeatureData[1] == 0x0D && GetFeatureData[2] == 0xB0 )
                        {
                            if (GetFeatureData[6] == 0x00)
                            {
                                switch (GetFeatureData[7])
                                {
                                    #region Check FW Version
                                    case 0x01:
                                        if (GetFeatureData[6] == 0x00)
                                        {
                                            Version = (GetFeatureData[10].ToString("X2") + GetFeatureData[11].ToString("X2"));
                                            this.bVer = true;
                                            this.Handler_FWVersion?.Invoke(this, e);
                                        }
                                        break;
                                    #endregion
                                    #region Save
                                    case 0x02://Save
                                        // Save and reset replies carry no data; only their flag is
                                        // raised.
                                        bSave = true;
                                        break;
                                    #endregion
                                    #region Set/Get Reset
                                    case 0x03://Set/Get Reset
                                        bReset = true;
                                        break;
                                    #endregion
                                    #region Set/Get Profile
                                    case 0x04://Set/Get Profile
                                        // A read reply carries the profile in byte 9; any other
                                        // value of byte 3 is treated as a write acknowledgement.
                                        if (GetFeatureData[3] == 0x01)
                                        {
                                            // Byte 9 is one-based. A value of 0 gives -1, which
                                            // Convert.ToByte rejects with OverflowException inside
                                            // the task, so bProfile_R is not set.
                                            Profile = Convert.ToByte(GetFeatureData[9] - 1); //get profile index
                                            bProfile_R = true;
                                        }
                                        else
                                        {
                                            bProfile_W = true;
                                        }
                                        break;
                                    #endregion
                                    #region Get Battery
                                    case 0x05://Get Battery
                                        // Byte 9 is the level and byte 10 the charge status.
                                        Battery = GetFeatureData[9];
                                        if (GetFeatureData[10] == 0x01)
                                        {
                                            IsCharge = true;
                                        }
                                        else if (GetFeatureData[10] == 0x02 || GetFeatureData[10] == 0x00)
                                        {
                                            IsCharge = false;
                                        }

                                        bBattery_R = true;
                                        this.Handler_Battery?.Invoke(this, e);
                                        break;
                                    #endregion
                                    #region Set/Get SleepTime
                                    // Sleep-mode read replies carry the mode in byte 9; write
                                    // replies only acknowledge.
                                    case 0x0D:
                                        if (GetFeatureData[3] == 0x01)
                                        {
                                            LEDSleepMode = GetFeatureData[9];
                                            bLEDSleepMode_R = true;
                                        }
                                        else
                                        {
                                            bLEDSleepMode_W = true;
                                        }
                                        break;
                                    #endregion
                                    #region Check Dongle Connect
                                    // Read replies carry the connection state in byte 9; write
                                    // replies only acknowledge.
                                    case 0x0F:
                                        //Is_Connected
                                        if (GetFeatureData[3] == 0x01)
                                        {
                                            IsDonngleConnect = GetFeatureData[9] == 0x01;
                                            bDonngleConnect_R = true;
                                        }

                                        else
                                        {
                                            bDonngleConnect_W = true;
                                        }
                                        break;
                                    #endregion
                                }
                            }
                            else if (GetFeatureData[6] == 0x02)
                            {
                                switch (GetFeatureData[7])
                                {
                                    #region Set/Get Macro
                                    // Read replies carry macro steps. A write reply (byte 3 =
                                    // 0x02) acknowledges one packet, so bMacro_W is raised once
                                    // per acknowledged packet.
                                    case 0x01:
                                        if (GetFeatureData[3] == 0x01)
                                        {
                                            // Byte 11 is the one-based packet number and each
                                            // packet holds up to 13 four-byte steps, so packet k
                                            // starts at entry (k - 1) * 13. For example, packet 3
                                            // starts at entry 26.
                                            int index = (GetFeatureData[11] - 1) * 13;
                                            // Byte 8 bounds the scan: with 56 the loop visits
                                            // offsets 12, 16, up to 60, which is 13 steps. It
                                            // stops early at the first step whose byte 0 is zero.
                                            for (int i = 12; i < GetFeatureData[8] + 8; i += 4)
                                            {
                                                if (GetFeatureData[i] != 0x00)
                                                {
                                                    MacroData[index][0] = GetFeatureData[i];
                                                    MacroData[index][1] = GetFeatureData[i + 1];
                                                    MacroData[index][2] = GetFeatureData[i + 2];
                                                    MacroData[index][3] = GetFeatureData[i + 3];
                                                    index++;
                                                }
                                                else
                                                {
                                                    break;
                                                }
                                            }
                                            // Only a final packet (0xFE in byte 64) or an empty
                                            // first step completes the read. MacroLength then
                                            // takes the next free entry index, so a final packet 3
                                            // holding four steps gives 26 + 4 = 30.
                                            if (GetFeatureData[64] == 0xfe || GetFeatureData[12] == 0x00)
                                            {
                                                MacroLength = (byte)index;
                                                bMacro_R = true;
                                            }
                                        }
                                        else if (GetFeatureData[3] == 0x02)
                                        {
                                            bMacro_W = true;
                                        }
                                        break;
                                    #endregion
                                    #region Erase Macro
                                    // Handles replies to group 0x02 command 0x02, the request that
                                    // GetButtonData reads and that SetMacroIndex and both
                                    // DeleteMacro overloads write.
                                    case 0x02:
                                        if (GetFeatureData[3] == 0x01)
                                        {
                                            if (bFirst)
                                            {
                                                MacroKeyIndex = GetFeatureData[10];
                                                bFirst = false;
                                            }
                                            MacroKeyIndexReal = GetFeatureData[10];
                                            MacroKeyIndexPre = GetFeatureData[10];
                                            // Byte 9 is the 1-based macro number and byte 10 the
                                            // key bound to it. Macro 0 is ignored.
                                            if (GetFeatureData[9] > 0)
                                            {
                                                if (GetFeatureData[9] > 33)
                                                {
                                                    MacroIndexArray[GetFeatureData[9] - 1] = 0;
                                                }
                                                else
                                                {
                                                    // For macro n the key lands in slot n - 1, so
                                                    // GetMKey's queries for macros 30, 31 and 32 fill
                                                    // slots 29-31.
                                                    MacroIndexArray[GetFeatureData[9] - 1] = GetFeatureData[10];
                                                }
                                            }

                                            // Set for every read reply, including one for macro 0
                                            // that stores nothing.
                                            bMacroIndex_R = true;
                                        }
                                        else if (GetFeatureData[3] == 0x02)
                                        {
                                            bMacroIndex_W = true;
                                        }
                                        break;
                                        #endregion
                                }
                            }
                            else if (GetFeatureData[6] == 0x03)
                            {
                                switch (GetFeatureData[7])
                                {
                                    #region Set/Get Button
                                    case 0x01:
                                        if (GetFeatureData[3] == 0x01)
                                        {
                                            // Byte 9 names the button and byte 11 carries its
                                            // value. Buttons 0xC0-0xC2 map to ButtonData slots 0-2
                                            // and raise Handler_MKey.
                                            if (GetFeatureData[9] == 0xC0)
                                            {
                                                ButtonData[0] = GetFeatureData[11];
                                                bButton_R = true;
                                                this.Handler_MKey.Invoke(this, e);
                                            }
                                            else if (GetFeatureData[9] == 0xC1)
                                            {
                                                ButtonData[1] = GetFeatureData[11];
                                                bButton_R = true;
                                                this.Handler_MKey.Invoke(this, e);
                                            }
                                            else if (GetFeatureData[9] == 0xC2)
                                            {
                                                ButtonData[2] = GetFeatureData[11];
                                                bButton_R = true;
                                                this.Handler_MKey.Invoke(this, e);
                                            }
                                            else if (GetFeatureData[9] == 0xC3 && GetFeatureData[10] == 0x01)
                                            {
                                                switch (GetFeatureData[11])
                                                {
                                                    case 0xD2:
                                                        ScrollFunction_1 = EnumScrollFunction.Volume;
                                                        break;
                                                    case 0xD1:
                                                        ScrollFunction_1 = EnumScrollFunction.LEDBrightness;
                                                        break;
                                                    case 0xD3:
                                                        ScrollFunction_1 = EnumScrollFunction.Zoom;
                                                        break;
                                                }
                                                ButtonData[3] = GetFeatureData[11];
                                                bScrollButton_R = true;
                                            }
                                            else if (GetFeatureData[9] == 0xC3 && GetFeatureData[10] == 0x02)
                                            {
                                                switch (GetFeatureData[11])
                                                {
                                                    case 0xD2:
                                                        ScrollFunction_2 = EnumScrollFunction.Volume;
                                                        break;
                                                    case 0xD1:
                                                        ScrollFunction_2 = EnumScrollFunction.LEDBrightness;
                                                        break;
                                                    case 0xD3:
                                                        ScrollFunction_2 = EnumScrollFunction.Zoom;
                                                        break;
                                                }
                                                ButtonData[4] = GetFeatureData[11];
                                                bScrollButton_R = true;
                                                // Only function 2's reply raises
                                                // Handler_ScrollButton; GetScrollbutton asks for
                                                // function 1 first and function 2 last.
                                                this.Handler_ScrollButton.Invoke(this, e);
                                            }

                                        }
                                        else if (GetFeatureData[3] == 0x02)
                                        {
                                            // A write acknowledgement for any button, scroll
                                            // entries included, sets both write flags, so SetMKey
                                            // and SetScrollbutton each find their own flag raised.
                                            bButton_W = true;
                                            bScrollButton_W = true;
                                        }
                                        break;
                                    #endregion
                                    #region Get Language
                                    case 0x02:
                                        // Byte 9 carries the layout code: 1 is US, 2 EU, 3 JP, and
                                        // anything else US. Both keyboard types use the same
                                        // mapping.
                                        byte Battry_language_type = GetFeatureData[9];

                                        DataCenter._MainWindow.WriteLog("Message  : KeyBoard Languge Type is " + Battry_language_type);
                                        switch (DataCenter._MainWindow.KeyboardType)
                                        {
                                            case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                                                switch (Battry_language_type)
                                                {
                                                    case 0x01:
                                                        Language = EnumLanguage.US;
                                                        break;
                                                    case 0x02:
                                                        Language = EnumLanguage.EU;
                                                        break;
                                                    case 0x03:
                                                        Language = EnumLanguage.JP;
                                                        break;
                                                    default:
                                                        Language = EnumLanguage.US;
                                                        break;
                                                }
                                                break;
                                            case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                                                switch (Battry_language_type)
                                                {
                                                    case 0x01:
                                                        Language = EnumLanguage.US;
                                                        break;
                                                    case 0x02:
                                                        Language = EnumLanguage.EU;
                                                        break;
                                                    case 0x03:
                                                        Language = EnumLanguage.JP;
                                                        break;
                                                    default:
                                                        Language = EnumLanguage.US;
                                                        break;
                                                }
                                                break;
                                        }

                                        DataCenter._MainWindow.WriteLog("Message  : KeyBoard Languge Type is " + Language.ToString());
                                        break;
                                        #endregion
                                }
                            }
                        }
                        #endregion
                    });
                }
            }
            catch (ThreadAbortException)//When Closing The Aplpccation
            {
                // Expected when Init aborts this thread to restart it.
                DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Abort");
            }
            catch (Exception ex)
            {
                // Logs header bytes of the last request, not of the reply, because the reply
                // buffer is local to the loop. The thread has ended at this point, and replies go
                // unread until Init runs again.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\tFunction : ReadInput\n\tCommand : " + SetFeatureData[1].ToString() + "  " + SetFeatureData[2].ToString() + "  " + SetFeatureData[3].ToString() + "\n" +
                    "\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");

            }
        }
        /// <summary>
        /// Loops forever, closing the return handle and reopening it each time, until the thread is
        /// aborted or the open fails. A keyboard type with no case keeps reading the last handle.
        /// </summary>
        public void ReadInput_Devicereturn()
        {
            EventArgs e = EventArgs.Empty;
            // A single RoutedEventArgs is reused for every reset report passed to Reset_Hotkey.
            RoutedEventArgs er = new RoutedEventArgs();
            try
            {
                WritingCom = false;
                Array.Clear(this.GetFeatureData, 0, 65);
                while (true)
                {
                    Byte[] GetFeatureData = new Byte[65];
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                            // Closing before reopening keeps only one handle open on this
                            // interface. If the reopen returns a zero handle, the thread ends
                            // without logging.
                            HID_Basic.CloseDevice(device_Return);
                            if ((device_Return = HID_Basic.openMyDevice_Read(VID_StrikeProW, PID_StrikeProW, 0x0004, 0x0000, 0x0001)) == IntPtr.Zero)
                            {
                                return;
                            }
                            break;
                        case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                            HID_Basic.CloseDevice(device_Return);
                            if ((device_Return = HID_Basic.openMyDevice_Read(VID_StrikeProWD, PID_StrikeProWD, 0x0004, 0x0000, 0x0001)) == IntPtr.Zero)
                            {
                                return;
                            }
                            break;
                    }

                    HID_Basic.ReadDeviceInput(device_Return, GetFeatureData, 65);


                    Task.Run(() =>
                    {
                        // Reports on this interface carry the header at bytes 0 and 1, one byte
                        // lower than in ReadInput. The group is therefore at byte 5, the command
                        // at byte 6, and the battery level and status at bytes 8 and 9 instead of
                        // 9 and 10.
                        if (GetFeatureData[0] == 0x0D && GetFeatureData[1] == 0xB0 && GetFeatureData[5] == 0x00)
                        {
                            switch (GetFeatureData[6])
                            {
                                case 0x03:
                                    // Reset_Hotkey works on WPF controls, so it runs on that
                                    // object's dispatcher thread. Invoke blocks this task until it
                                    // finishes, and only then is bReset raised.
                                    DataCenter._Keyboard_Strike.Dispatcher.Invoke((Action)(delegate () { DataCenter._Keyboard_Strike.Reset_Hotkey(this, er); }));
                                    bReset = true;
                                    break;
                                case 0x05:
                                    Battery = GetFeatureData[8];
                                    if (GetFeatureData[9] == 0x01)
                                    {
                                        IsCharge = true;
                                    }
                                    else if (GetFeatureData[9] == 0x02 || GetFeatureData[9] == 0x00)
                                    {
                                        IsCharge = false;
                                    }
                                    // Battery reports on this channel do not set bBattery_R; only
                                    // the event tells listeners that the values changed.
                                    this.Handler_Battery?.Invoke(this, e);
                                    break;
                            }
                        }
                    });
                }

            }
            catch (ThreadAbortException)//When Closing The Aplpccation
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Abort");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\tFunction : ReadInput\n\tCommand : " + SetFeatureData[1].ToString() + "  " + SetFeatureData[2].ToString() + "  " + SetFeatureData[3].ToString() + "\n" +
                    "\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");

            }
        }
        #endregion

        #region Device Function
        /// <summary>
        /// Opens the command handle for the selected keyboard type. On success it prepares the
        /// macro lists, starts or restarts both reader threads and reads the layout. It returns
        /// false without starting anything when the handle is zero; a keyboard type with no case
        /// leaves device at its previous value, and that old handle is what gets tested.
        /// </summary>
        public Boolean Init()
        {
            switch (DataCenter._MainWindow.KeyboardType)
            {
                case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                    device = HID_Basic.openMyDevice_Read(VID_StrikeProW, PID_StrikeProW, 0x0001, 0x0000, 0x0001);
                    break;
                case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                    device = HID_Basic.openMyDevice_Read(VID_StrikeProWD, PID_StrikeProWD, 0x0001, 0x0000, 0x0001);
                    break;
            }
            
            if (device != IntPtr.Zero)
            {
                // Adds 200 more entries to each macro list on every successful Init, so the lists
                // grow with repeated calls.
                MacroDataToList();
                #region Read Input
                // The first Init starts the thread. Later calls try to abort the live one and then
                // start a new one either way; a failed Abort is ignored.
                if (Thread_ReadInput == null)
                {
                    Thread_ReadInput = new Thread(ReadInput);
                    Thread_ReadInput.IsBackground = true;
                    Thread_ReadInput.Start();

                    DataCenter._MainWindow.ProgramLogMessagePrint("PELRAVEL Protocol ReadInput Thread Start");
                }
                else
                {
                    try
                    {
                        if (Thread_ReadInput.IsAlive)
                        {
                            try
                            {
                                Thread_ReadInput.Abort();
                            }
                            catch (Exception)
                            {
                            }
                        }

                        Thread_ReadInput = new Thread(ReadInput);
                        Thread_ReadInput.IsBackground = true;
                        Thread_ReadInput.Start();
                        DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                    }
                    catch (Exception e)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Start Error : " + e.Message);
                    }
                }
                #endregion


                #region ReadInput For Device Return
                // Same start-or-restart pattern for the return-channel reader.
                if (Thread_ReadInput_DeviceReturn == null)
                {
                    Thread_ReadInput_DeviceReturn = new Thread(ReadInput_Devicereturn);
                    Thread_ReadInput_DeviceReturn.IsBackground = true;
                    Thread_ReadInput_DeviceReturn.Start();

                    DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                }
                else
                {
                    try
                    {
                        if (Thread_ReadInput_DeviceReturn.IsAlive)
                        {
                            try
                            {
                                Thread_ReadInput_DeviceReturn.Abort();
                            }
                            catch (Exception)
                            {
                            }
                        }

                        Thread_ReadInput_DeviceReturn = new Thread(ReadInput_Devicereturn);
                        Thread_ReadInput_DeviceReturn.IsBackground = true;
                        Thread_ReadInput_DeviceReturn.Start();
                        DataCenter._MainWindow.ProgramLogMessagePrint("ReadInput Thread Start");
                    }
                    catch (Exception e)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("ReadInput Thread Start Error : " + e.Message);
                    }
                }
                #endregion
                // Must come after the thread starts, because only ReadInput decodes the language
                // reply. If no reply arrives in time, Language keeps its old value, and a value
                // that is still Error becomes US.
                GetLanguage_Command();
                if (Language == EnumLanguage.Error)
                {
                    Language = EnumLanguage.US;
                }
                return true;
            }
            return false;
        }

        public void SetDongleConnect()
        {
        }

        /// <summary>
        /// Requests group 0 command 0x05 through the shared path; ReadInput fills Battery and
        /// IsCharge from the reply.
        /// </summary>
        public void GetBattery(Boolean IsDongle = false)
        {
            EventArgs e = EventArgs.Empty;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x0;
            SetFeatureData[7] = 0x05;
            SetFeatureData[8] = 0x00;
            WriteOutput();

            WaitRead(ref bBattery_R);
            // ReadInput also raises Handler_Battery when the reply arrives, so subscribers can see
            // it twice for one request.
            this.Handler_Battery?.Invoke(this, e);
        }

        /// <summary>
        /// Reads the battery without the reader thread. It opens a handle itself, stores it in
        /// device, writes the request and takes the next report it reads into GetFeatureData as the
        /// reply. It then pushes the level to each matching device card in the main window's panel.
        /// </summary>
        public void GetBattery_Outside(Boolean IsDongle = false)
        {
            EnableRemoteControl();
            Thread.Sleep(10);
            // This local hides the device field; the chained assignments below give both the same
            // handle.
            IntPtr device;
            if (!IsDongle)
            {

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x05;
                SetFeatureData[8] = 0x00;
                if ((device = this.device = HID_Basic.openMyDevice_Read(VID_StrikeProW, PID_StrikeProW, 0x0001, 0x0000, 0x0001)) != IntPtr.Zero)
                {
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                }
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                // The level is taken from byte 9 of that report.
                Battery = GetFeatureData[9];
                try
                {
                    if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                    {
                        foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                        {
                            if (card.DeviceType == MainWindow.EnumDeviceType.Keyboard && card.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard)
                            {
                                // The keyboard branch passes true as the charging argument, while
                                // the dongle branch below passes the status derived from byte 10.
                                card.SetBattery(Battery, true);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("\tDevice : " + DataCenter._MainWindow.MouseType.ToString() +
                        "\n\tFunction : DataIn_Battery\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                }
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x05;
                SetFeatureData[8] = 0x00;
                if ((device = this.device = HID_Basic.openMyDevice_Read(VID_StrikeProWD, PID_StrikeProWD, 0x0001, 0x0000, 0x0001)) != IntPtr.Zero)
                {
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                }
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Battery = GetFeatureData[9];
                // Here only 0x01 counts as charging; every other value counts as not charging, not
                // just 0x00 and 0x02.
                IsCharge = GetFeatureData[10] == 0x01;
                try
                {
                    if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                    {
                        foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                        {
                            if (card.DeviceType == MainWindow.EnumDeviceType.Keyboard && card.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
                            {
                                card.SetBattery(Battery, IsCharge);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("\tDevice : " + DataCenter._MainWindow.MouseType.ToString() +
                        "\n\tFunction : DataIn_Battery\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// Writes the current LEDSleepMode field as the single payload byte (byte 8 = 1) and waits
        /// for the write acknowledgement.
        /// </summary>
        public void SetLEDSleepMode()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x0D;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = this.LEDSleepMode;
            WriteOutput();
            WaitRead(ref bLEDSleepMode_W);
        }

        /// <summary>
        /// ReadInput stores reply byte 9 in LEDSleepMode before raising bLEDSleepMode_R.
        /// </summary>
        public void GetLEDSleepMode()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x0D;
            SetFeatureData[8] = 0x00;
            WriteOutput();
            WaitRead(ref bLEDSleepMode_R);
        }

        /// <summary>
        /// Closes the command handle only when HID_Basic reports attributes matching one of the two
        /// ID pairs. Because &amp;&amp; binds tighter than ||, the test reads as (keyboard IDs) or
        /// (dongle IDs). It returns true only when the close call returns 1, and device keeps its
        /// value afterward.
        /// </summary>
        public Boolean CloseDevice()
        {
            try
            {
                UInt16 ReadVid = 0;
                UInt16 ReadPid = 0;
                UInt16 Read_Version_Number = 0;
                if ((HID_Basic.GetAttributes(this.device, ref ReadVid, ref ReadPid, ref Read_Version_Number)==1))
                {
                    if ((ReadVid == this.VID_StrikeProW) && (ReadPid == this.PID_StrikeProW) || (ReadVid == VID_StrikeProWD) && (ReadPid == PID_StrikeProWD))
                    {
                        if ((HID_Basic.CloseDevice(device)==1))
                        {
                            return true;
                        }
                        return false;
                    }
                }
                
                return false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : CloseDevice\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                return false;
            }
        }

        /// <summary>
        /// Adds 200 zeroed four-byte entries to MacroData and each of the five spare lists.
        /// SetMacro and GetMacro index MacroData directly and rely on these entries existing.
        /// </summary>
        public void MacroDataToList()
        {
            for (int i = 0; i < 200; i++)
            {
                MacroData.Add(new byte[4]);
                MacroData_temp1.Add(new byte[4]);
                MacroData_temp2.Add(new byte[4]);
                MacroData_temp3.Add(new byte[4]);
                MacroData_temp4.Add(new byte[4]);
                MacroData_temp5.Add(new byte[4]);
            }
        }
        public void EnableRemoteControl()
        {
        }
        public void DisableRemoteControl()
        {

        }
        #endregion
        #region Macro Function

        /// <summary>
        /// Uploads the first MacroLength entries of MacroData as macro MacroNumber, then calls
        /// Save. Steps travel 13 per packet in bytes 12-63, four bytes each. Byte 9 carries the
        /// macro number, byte 10 the packet count, byte 11 the packet number, and byte 64 is 0xFE
        /// on the last packet and 0x01 on the others.
        /// </summary>
        public void SetMacro()
        {
            int TotalSize = MacroLength;
            int SendTime = 0;
            // Up to 13 steps fit one packet, and 13 steps fill bytes 12-63 exactly.
            if ((MacroLength < 14))
            {
                #region Command 03
                SendTime = 1;
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x02;
                SetFeatureData[7] = 0x01;
                // SendTime is 1 in this branch, so byte 8 is 56 whatever MacroLength is.
                SetFeatureData[8] = ((SendTime > 1) ? Convert.ToByte((MacroLength * 4) + 4) : Convert.ToByte(56));
                SetFeatureData[9] = Convert.ToByte(MacroNumber);
                SetFeatureData[10] = Convert.ToByte(SendTime);
                SetFeatureData[11] = 0x01;

                for (int i = 0; i < MacroLength; i++)
                {
                    SetFeatureData[12 + i * 4] = MacroData[i][0];

                    SetFeatureData[13 + i * 4] = MacroData[i][1];//low

                    SetFeatureData[14 + i * 4] = MacroData[i][2];//high

                    SetFeatureData[15 + i * 4] = MacroData[i][3];//0->Onetime, 1->while press
                }
                // The packet is only built here; the WriteOutput after the if/else sends it.
                SetFeatureData[64] = 0xfe;
                #endregion
            }
            else
            {
                #region Command 01,02,03
                //Command 03
                TotalSize = (MacroLength / 13);     //Total Packets Send By Commnad 01 or 02 + 1
                // The packet count is MacroLength / 13 rounded up. For example, 30 steps give 30 /
                // 13 = 2 with remainder 4, so 3 packets, while 26 steps give exactly 2.
                if ((MacroLength % 13 > 0))
                {
                    TotalSize = (TotalSize + 1);
                }

                #region Command 01
                // Sends every packet except the last, back to back with only WriteOutput's 50 ms
                // pause and no wait for an acknowledgement. With 30 steps this sends packets 1 and
                // 2, holding entries 0-12 and 13-25.
                for (int i = 1; i < TotalSize; i++)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0D;
                    SetFeatureData[2] = 0xB0;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[4] = 0x00;
                    SetFeatureData[5] = 0x00;
                    SetFeatureData[6] = 0x02;
                    SetFeatureData[7] = 0x01;
                    SetFeatureData[8] = 56;
                    SetFeatureData[9] = Convert.ToByte(MacroNumber);
                    SetFeatureData[10] = Convert.ToByte(TotalSize);       //Total Amount Of Packets Are Being Send By Sommand 01 or 02
                    SetFeatureData[11] = Convert.ToByte(i);

                    for (int j = 0; j < 13; j++)
                    {
                        SetFeatureData[12 + j * 4] = MacroData[((i - 1) * 13) + j][0];

                        SetFeatureData[13 + j * 4] = MacroData[((i - 1) * 13) + j][1];//low

                        SetFeatureData[14 + j * 4] = MacroData[((i - 1) * 13) + j][2];//high

                        SetFeatureData[15 + j * 4] = MacroData[((i - 1) * 13) + j][3];//0->Onetime, 1->while press
                    }
                    // 0x01 in byte 64 marks a packet that more packets follow; ReadInput completes
                    // a read only on 0xFE.
                    SetFeatureData[64] = 0x01;
                    WriteOutput();
                }
                #endregion

                #region Command 02

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x02;
                SetFeatureData[7] = 0x01;
                SetFeatureData[8] = 56;
                SetFeatureData[9] = Convert.ToByte(MacroNumber);
                SetFeatureData[10] = Convert.ToByte(TotalSize);       //Total Amount Of Packets Are Being Send By Sommand 01 or 02
                SetFeatureData[11] = Convert.ToByte(TotalSize);       //Last packet
                // The last packet carries the remaining MacroLength - (TotalSize - 1) * 13 steps.
                // For 30 steps that is 30 - 26 = 4 entries (26-29); for 26 steps it is a full 13.
                for (int i = 0; i < MacroLength - ((TotalSize - 1) * 13); i++)
                {
                    SetFeatureData[12 + i * 4] = MacroData[((TotalSize - 1) * 13) + i][0];

                    SetFeatureData[13 + i * 4] = MacroData[((TotalSize - 1) * 13) + i][1];//low

                    SetFeatureData[14 + i * 4] = MacroData[((TotalSize - 1) * 13) + i][2];//high

                    SetFeatureData[15 + i * 4] = MacroData[((TotalSize - 1) * 13) + i][3];//0->Onetime, 1->while press
                }
                SetFeatureData[64] = 0xfe;
                #endregion
                #endregion
            }

            // Sends the last or only packet, then commits with Save, which waits for bSave.
            // bMacro_W is not awaited.
            WriteOutput();
            Save();
        }
        /// <summary>
        /// Binds macro MacroIndex to key Button: byte 9 is the macro number, byte 10 the key, as
        /// in the reply to GetButtonData. No acknowledgement is awaited here.
        /// </summary>
        public void SetMacroIndex(byte Button, byte MacroIndex)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x02;
            SetFeatureData[7] = 0x02;
            // Byte 8 = 2 counts the two payload bytes 9 and 10.
            SetFeatureData[8] = 0x02;
            SetFeatureData[9] = MacroIndex;
            SetFeatureData[10] = Button;
            WriteOutput();
        }
        /// <summary>
        /// Reads macro MacroIndex into MacroData. All 200 entries are zeroed first so steps left
        /// from a longer macro loaded earlier cannot survive. ReadInput then fills entries as
        /// packets arrive and sets MacroLength and bMacro_R only on the final packet. If that
        /// packet does not arrive within WaitRead's window, MacroData may be partly filled and
        /// MacroLength keeps its old value.
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {

            for (int i = 0; i < 200; i++)
            {
                Array.Clear(MacroData[i], 0, 4);
            }
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x02;
            SetFeatureData[7] = 0x01;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = MacroIndex;
            WriteOutput();
            WaitRead(ref bMacro_R);
        }
        /// <summary>
        /// Asks which key is bound to macro MacroNumber; ReadInput stores the answer in
        /// MacroIndexArray and the MacroKeyIndex fields. The parameter hides the MacroNumber field
        /// here, and Convert.ToByte throws OverflowException for a number outside 0-255.
        /// </summary>
        public void GetButtonData(int MacroNumber)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x02;
            SetFeatureData[7] = 0x02;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = Convert.ToByte(MacroNumber);
            WriteOutput();
            WaitRead(ref bMacroIndex_R);
        }

        /// <summary>
        /// Sends group 0 command 0x02 as a write and waits for bSave. SetMacro and both DeleteMacro
        /// overloads call this after their own writes.
        /// </summary>
        public void Save()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x02;
            SetFeatureData[8] = 0x00;
            WriteOutput();
            WaitRead(ref bSave);
        }
        #endregion

        #region Strike Pro io Function
        #region Checking
        /// <summary>
        /// Sends group 0 command 0x01 and returns Version as it stands after the wait. If no reply
        /// came, that is the previous value or an empty string.
        /// </summary>
        public String ReadFWVersion(bool IsDongle = false)
        {
            if (!IsDongle)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x01;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bVer);
                Thread.Sleep(10);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x01;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x01;
                SetFeatureData[8] = 0x00;
                WriteOutput();
                WaitRead(ref bVer);
                Thread.Sleep(10);
            }
            return Version;
        }
        #endregion
        #region Setting
        #region Profile

        /// <summary>
        /// Reads the active profile; ReadInput stores it zero-based in Profile.
        /// </summary>
        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x04;
            SetFeatureData[8] = 0x00;
            WriteOutput();
            WaitRead(ref bProfile_R);
        }

        /// <summary>
        /// Writes the profile and waits for the acknowledgement, then repeats the write up to 10
        /// more times while Profile differs from the argument. Profile is set only by read replies
        /// (byte 9 minus one), so these writes do not change it themselves. Each extra round costs
        /// at least WriteOutput's 50 ms plus the 10 ms sleep, and up to the full WaitRead window
        /// when no acknowledgement comes.
        /// </summary>
        public void SetProfile(Byte profile)
        {
            EnableRemoteControl();
            Thread.Sleep(100);

            int SetIndex = 0;

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x04;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = profile;
            WriteOutput();
            WaitRead(ref bProfile_W);

            while (this.Profile != profile && SetIndex < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0D;
                SetFeatureData[2] = 0xB0;
                SetFeatureData[3] = 0x02;
                SetFeatureData[4] = 0x00;
                SetFeatureData[5] = 0x00;
                SetFeatureData[6] = 0x00;
                SetFeatureData[7] = 0x04;
                SetFeatureData[8] = 0x01;
                SetFeatureData[9] = profile;
                WriteOutput();
                WaitRead(ref bProfile_W);
                SetIndex++;
                Thread.Sleep(10);

            }
        }
        #endregion
        #region Macro

        /// <summary>
        /// Binds macro MacroNumber to key 0, with the same request layout SetMacroIndex uses. It
        /// waits for the write acknowledgement and then saves.
        /// </summary>
        public void DeleteMacro()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x02;
            SetFeatureData[7] = 0x02;
            SetFeatureData[8] = 0x02;
            SetFeatureData[9] = Convert.ToByte(MacroNumber);
            SetFeatureData[10] = 0x00;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
            Save();
        }
        /// <summary>
        /// Same as the overload above but for an explicit macro number; Convert.ToByte throws for
        /// values outside 0-255.
        /// </summary>
        public void DeleteMacro(int Number)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x02;
            SetFeatureData[7] = 0x02;
            SetFeatureData[8] = 0x02;
            SetFeatureData[9] = Convert.ToByte(Number);
            SetFeatureData[10] = 0x00;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
            Save();
        }

        #endregion
        #region Button
        /// <summary>
        /// Writes value for button, with byte 10 zero, and waits on bButton_W, which ReadInput sets
        /// for any button write acknowledgement.
        /// </summary>
        public void SetMKey(byte button, byte value)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x03;
            SetFeatureData[7] = 0x01;
            SetFeatureData[8] = 0x03;
            SetFeatureData[9] = button;
            SetFeatureData[10] = 0x00;
            SetFeatureData[11] = value;
            WriteOutput();
            WaitRead(ref bButton_W);
        }
        /// <summary>
        /// For 0xC0, 0xC1 and 0xC2 it first reads which key is bound to macro 30, 31 or 32; other
        /// button codes skip that step. It then reads the button's value, which ReadInput stores in
        /// ButtonData before raising Handler_MKey.
        /// </summary>
        public void GetMKey(byte button)
        {
            switch (button)
            {
                case 0xC0:
                    GetButtonData(30);
                    break;
                case 0xC1:
                    GetButtonData(31);
                    break;
                case 0xC2:
                    GetButtonData(32);
                    break;
            }
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x03;
            SetFeatureData[7] = 0x01;
            SetFeatureData[8] = 0x02;
            SetFeatureData[9] = button;
            WriteOutput();
            WaitRead(ref bButton_R);
        }
        #endregion

        #region Scroll
        /// <summary>
        /// Writes the function for scroll slot functionindex (1 or 2 in ReadInput's decoding) under
        /// button code 0xC3, mapping the enum to 0xD2, 0xD1 or 0xD3.
        /// </summary>
        public void SetScrollbutton(byte functionindex, EnumScrollFunction value)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x03;
            SetFeatureData[7] = 0x01;
            SetFeatureData[8] = 0x03;
            SetFeatureData[9] = 0xC3;
            SetFeatureData[10] = functionindex;
            switch (value)
            {
                case EnumScrollFunction.Volume:
                    SetFeatureData[11] = 0xD2;
                    break;
                case EnumScrollFunction.LEDBrightness:
                    SetFeatureData[11] = 0xD1;
                    break;
                case EnumScrollFunction.Zoom:
                    SetFeatureData[11] = 0xD3;
                    break;
            }
            WriteOutput();
            WaitRead(ref bScrollButton_W);
        }
        /// <summary>
        /// Reads scroll function 1 and then function 2 with two separate requests. ReadInput sets
        /// ScrollFunction_1 and ScrollFunction_2 from the replies, and only the second reply raises
        /// Handler_ScrollButton.
        /// </summary>
        public void GetScrollbutton()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x03;
            SetFeatureData[7] = 0x01;
            SetFeatureData[8] = 0x02;
            SetFeatureData[9] = 0xC3;
            SetFeatureData[10] = 0x01;
            WriteOutput();
            WaitRead(ref bScrollButton_R);
            switch (GetFeatureData[11])
            {
                case 0xD2:
                    ScrollFunction_1 = EnumScrollFunction.Volume;
                    break;
                case 0xD1:
                    ScrollFunction_1 = EnumScrollFunction.LEDBrightness;
                    break;
                case 0xD3:
                    ScrollFunction_1 = EnumScrollFunction.Zoom;
                    break;
            }
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x03;
            SetFeatureData[7] = 0x01;
            SetFeatureData[8] = 0x02;
            SetFeatureData[9] = 0xC3;
            SetFeatureData[10] = 0x02;
            WriteOutput();
            WaitRead(ref bScrollButton_R);
            switch (GetFeatureData[11])
            {
                case 0xD2:
                    ScrollFunction_2 = EnumScrollFunction.Volume;
                    break;
                case 0xD1:
                    ScrollFunction_2 = EnumScrollFunction.LEDBrightness;
                    break;
                case 0xD3:
                    ScrollFunction_2 = EnumScrollFunction.Zoom;
                    break;
            }
        }
        #endregion
        #region Reset

        /// <summary>
        /// Sends group 0 command 0x03 with value 1 as a write and waits for bReset. ReadInput sets
        /// that flag on the reply, and the return-channel reader also sets it on a reset report.
        /// MacroNumber then goes back to 1.
        /// </summary>
        public void Reset_Command()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0D;
            SetFeatureData[2] = 0xB0;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x03;
            SetFeatureData[8] = 0x01;
            SetFeatureData[9] = 0x01;
            WriteOutput();
            WaitRead(ref bReset);

            MacroNumber = 1;
        }
        #endregion

        #endregion
        #endregion
        #endregion
    }
}
