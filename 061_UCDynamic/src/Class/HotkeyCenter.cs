/*
 * Holds the program's shared hotkey and macro state as public static fields, so every window and
 * thread reads and writes the same values without passing objects around. It defines the data
 * shapes for user hotkeys (MyHotkeysList), recorded macro scripts (Stript, StriptStep,
 * StriptCycle) and record start and stop keys (RecHotkeys). It also keeps flags for modifier keys
 * and hook control, the Status of recording or playback, and the counters a playback cycle uses.
 * Parallel string tables name the items on the Windows and Smart pages. GetHotKeyString turns a
 * key name, such as the text of a Keys value, into the label shown to users.
 */
using IWshRuntimeLibrary;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace UC_Dynamic.Class
{
    /// <summary>
    /// Every field is static, so it lives for the whole process and starts at the value given here;
    /// a value left by one screen is what the next screen sees.
    /// </summary>
    public static class HotkeyCenter
    {
        /// <summary>
        /// The values match the Win32 mouse_event flag bits, so they combine with OR, for example
        /// LeftDown | LeftUp = 0x0006 for a click; with Absolute set, coordinates are normalized to
        /// 0 to 65535 across the screen instead of being relative moves.
        /// </summary>
        public enum MouseEventFlag
        {
            Move = 0x0001,
            LeftDown = 0x0002,
            LeftUp = 0x0004,
            RightDown = 0x0008,
            RightUp = 0x0010,
            MiddleDown = 0x0020,
            MiddleUp = 0x0040,
            XDown = 0x0080,
            XUp = 0x0100,
            /// <summary>
            /// With Wheel, the data argument of mouse_event carries the scroll amount, in multiples
            /// of 120 per notch.
            /// </summary>
            Wheel = 0x0800,
            VirtualDesk = 0x4000,
            Absolute = 0x8000
        }
        static public int themeGUI = 0;//主題
        static public int maxBytes = 12;//jslink buffer size
        static public int[] byteCount = new int[8];
        #region 測試
        static public int[] ComboBoxSelect = new int[9];
        static public bool stop_hook = false;// MultithreadHookTest
        static public bool NoMessageWait = true;// MultithreadHookTest
        static public bool HotKeys_Support = true;//實驗用 是否支援一般功能
        static public bool HotKeys_Status = true;//實驗用 一般功能開關
        static public bool Info_Status = false;//實驗用 漸數顯示開關
        /// <summary>
        /// Left and right modifiers are kept in separate fields, so a check that accepts either
        /// side must test both fields of the pair.
        /// </summary>
        static public bool pressLShift = false;//實驗用 shift
        static public bool pressRShift = false;
        static public bool pressLCtrl = false;//實驗用 ctrl
        static public bool pressRCtrl = false;
        static public bool pressLAlt = false;//實驗用 alt
        static public bool pressRAlt = false;
        #endregion
        static public bool snapshot = false;//實驗用 截圖
        static public bool bosskey = false;//實驗用 老闆鍵
        static public bool bDeleteHK = false;
        static public bool bStopRecord = false;
        static public string Current_Style = String.Empty;
        static public string Current_LCID = String.Empty;
        static public string Focus_Item = String.Empty;
        static public string Focus_Index = String.Empty;
        static public string DefineOutput = String.Empty;
        static public string edit_Script_StartKey = string.Empty;

        public class DeviceInfo
        {
            public DeviceInfo(string Name, string PNPDeviceID)
            {
                this.Name = Name;
                this.PNPDeviceID = PNPDeviceID;
            }
            public string Name { get; private set; }
            public string PNPDeviceID { get; private set; }
        }
        static public List<DeviceInfo> List_GraphicsDevicesInfo = new List<DeviceInfo>();
        /// <summary>
        /// Page_Windows_Item_Name and Page_Windows_Item_Image are parallel by index, each with 27
        /// entries, so index 0 pairs "ML_PlayPause" with "icon_play"; adding, removing or
        /// reordering an entry in one array without the other shifts every later icon onto the
        /// wrong item.
        /// </summary>
        static public string[] Page_Windows_Item_Name =
        {
                "ML_PlayPause", "ML_Mail", "ML_Mute",
                "ML_Copy", "ML_ZoomIn", "ML_Stop",
                "ML_Browser", "ML_Boss", "ML_Cut",
                "ML_ZoomOut", "ML_PreviousTrack", "ML_MediaPlayer",
                "ML_CloseWindows", "ML_Paste", "ML_1_1",
                "ML_NextTrack", "ML_Calculator", "ML_Maximize",
                "ML_Undo", "ML_PreviousTab", "ML_VolumeDown",
                "ML_MyComputer", "ML_Minimize", "ML_Redo",
                "ML_NextTab", "ML_VolumeUp", "ML_ShowDesktop"
        };//27
        static public string[] Page_Windows_Item_Image = 
        {
                "icon_play", "icon_mail", "icon_mute",
                "icon_copy", "icon_zoom_in", "icon_stop",
                "icon_browser", "icon_boss", "icon_cut",
                "icon_zoom_out", "icon_previous_track", "icon_media_player",
                "icon_close_windows", "icon_paste", "icon_1-1",
                "icon_next_track", "icon_calculator", "icon_maximize",
                "icon_undo", "icon_tab_last", "icon_volume_-",
                "icon_my_computer", "icon_minimize", "icon_redo",
                "icon_tab_next", "icon_volume_+", "icon_show_desktop"
        };//27
        /// <summary>
        /// Unlike the Windows page, these entries are display strings rather than "ML_" keys, and
        /// no image array is paired with them.
        /// </summary>
        static public string[] Page_Smart_Item_Name =
        {
                "CPU base clock +", "CPU base clock -", "OC Genie",
                "OC Mode", "Gaming Mode", "Silent Mode",
                "Scan", "Go to BIOS"
        };//8
        public class PageName
        {
            public string _PageName { get; set; }
        }

        static public List<String> List_HookBuffer = new List<String>();
        static public List<String> List_Hotkeys_Input = new List<String>();
        static public List<MyHotkeysList> List_MyHotkeysList = new List<MyHotkeysList>();
        static public List<Stript> List_Stript = new List<Stript>();
        static public List<StriptStep> List_StriptRecord = new List<StriptStep>();
        /// <summary>
        /// Starts as a new Stript whose Step and Cycle are both null, so playback code cannot
        /// assume either one is set.
        /// </summary>
        static public Stript PlayScript = new Stript();

        /// <summary>
        /// As a struct, an element read from List_MyHotkeysList is a copy; changing a field means
        /// writing the whole modified value back to its index, because assigning list[i].Field does
        /// not compile.
        /// </summary>
        public struct MyHotkeysList
        {
            public int Type_index;
            public string Type;
            public string Hotkey;
            public string Stopkey;
            public string Defkey;
            /// <summary>
            /// DelayTime and TabCount are strings, so any numeric use needs parsing and handling of
            /// text that fails to parse.
            /// </summary>
            public string DelayTime;
            public string DisplayName;
            public string FilePath;
            public string ID;
            public string Password;
            public string TabCount;
            public int DPISelect;
        }
        public class Stript
        {
            public bool IsSelected { get; set; }
            public int ID { get; set; }
            public string FileName { get; set; }
            public string Description { get; set; }
            public string StartKey { get; set; }
            public string StopKey { get; set; }
            /// <summary>
            /// Step and Cycle are plain fields that default to null, unlike the other members,
            /// which are properties.
            /// </summary>
            public List<StriptStep> Step = null;
            public StriptCycle Cycle = null;
        }
        public class StriptStep
        {
            public int ID { get; set; }
            public int X { get; set; }
            public int Y { get; set; }
            public double DT { get; set; }
            /// <summary>
            /// The ToString text of a Keys value gives names such as "D1", "NumPad0" or "OemMinus",
            /// which is the form GetHotKeyString maps to display labels.
            /// </summary>
            public System.Windows.Forms.Keys KeyCode { get; set; }
            public string Type { get; set; }//mouse, keyboard
            public string Action { get; set; }
            public string Value { get; set; }
        }
        public class StriptCycle
        {
            /// <summary>
            /// A new cycle defaults to frequency mode with Frequency and all time parts at 0.
            /// </summary>
            public CycleType Type = CycleType.frequency;
            public int Frequency { get; set; }
            public int Hour { get; set; }
            public int Minute { get; set; }
            public int Second { get; set; }
            public int millisecond { get; set; }
        }
        public enum CycleType
        {
            frequency,
            termination,
            interval,
            none
        }
        static public DateTime time_start;
        /// <summary>
        /// PlayCycle starts at none, while a new StriptCycle starts at frequency.
        /// </summary>
        static public CycleType PlayCycle = CycleType.none;
        static public int iPlayCount = 0;
        static public int iPlayMillisecond = 0;
        public enum StatusFlag
        {
            Iddle,
            Record,
            Stop,
            Play,
            Setting,
            Edit
        }
        /// <summary>
        /// HotKey and Press are never assigned here, so on RecStartKeys and RecStopKeys both arrays
        /// are null until code sets them.
        /// </summary>
        public class RecHotkeys
        {
            public string[] HotKey { get; set; }
            public bool[] Press { get; set; }
        }
        /// <summary>
        /// Status starts at Iddle.
        /// </summary>
        static public StatusFlag Status = StatusFlag.Iddle;
        /// <summary>
        /// Stays null until a playback thread is assigned.
        /// </summary>
        static public Thread Thread_Playback = null;
        static public RecHotkeys RecStartKeys = new RecHotkeys();
        static public RecHotkeys RecStopKeys = new RecHotkeys();

        static public bool ClickEdit = false;
        static public bool ClickDelete = false;
        static public bool PressCtrl = false;
        static public bool PressAlt = false;
        static public bool PressShift = false;
        static public string sLCID = String.Empty;
        static public string OptionDirectory = String.Empty;
        static public string ScriptDirectory = String.Empty;
        static public string FocusItem = String.Empty;
        static public string FocusIndex = String.Empty;
        static public string Recoeder_StartKey = String.Empty;
        static public string Recoeder_StopKey = String.Empty;
        static public string GetHotKeyString(string str)
        {
            // The match uses a lowercase copy, but a name that matches no case is returned as
            // given, so "F5" comes back as "F5". A null argument throws NullReferenceException at
            // ToLower.
            switch (str.ToLower())
            {
                // Keys names top-row digits D0 to D9, so "D1" becomes "1".
                case "d1":
                    str = "1";
                    break;
                case "d2":
                    str = "2";
                    break;
                case "d3":
                    str = "3";
                    break;
                case "d4":
                    str = "4";
                    break;
                case "d5":
                    str = "5";
                    break;
                case "d6":
                    str = "6";
                    break;
                case "d7":
                    str = "7";
                    break;
                case "d8":
                    str = "8";
                    break;
                case "d9":
                    str = "9";
                    break;
                case "d0":
                    str = "0";
                    break;
                // Keypad digits get a space for display, so "NumPad0" becomes "NumPad 0".
                case "numpad0":
                    str = "NumPad 0";
                    break;
                case "numpad1":
                    str = "NumPad 1";
                    break;
                case "numpad2":
                    str = "NumPad 2";
                    break;
                case "numpad3":
                    str = "NumPad 3";
                    break;
                case "numpad4":
                    str = "NumPad 4";
                    break;
                case "numpad5":
                    str = "NumPad 5";
                    break;
                case "numpad6":
                    str = "NumPad 6";
                    break;
                case "numpad7":
                    str = "NumPad 7";
                    break;
                case "numpad8":
                    str = "NumPad 8";
                    break;
                case "numpad9":
                    str = "NumPad 9";
                    break;
                // Both names of each key are listed because Keys gives OemSemicolon and Oem1, and
                // likewise the other pairs, the same value, and ToString may return either one.
                // The label is the unshifted character, for example "oemplus" gives "=".
                case "oemminus":
                    str = "-";
                    break;
                case "oemplus":
                    str = "=";
                    break;
                case "oemsemicolon":
                case "oem1":
                    str = ";";
                    break;
                case "oemquestion":
                case "oem2":
                    str = "/";
                    break;
                case "oemtilde":
                case "oem3":
                    str = "`";
                    break;
                case "oemopenbrackets":
                case "oem4":
                    str = "[";
                    break;
                case "oempipe":
                case "oem5":
                    str = "\\";
                    break;
                case "oemclosebrackets":
                case "oem6":
                    str = "]";
                    break;
                case "oemquotes":
                case "oem7":
                    str = "'";
                    break;
                case "oemcomma":
                    str = ",";
                    break;
                case "oemperiod":
                    str = ".";
                    break;
                // Keypad operator keys are labelled with a "NumPad" prefix so they read
                // differently from the main-row "-" and ".".
                case "divide":
                    str = "NumPad /";
                    break;
                case "multiply":
                    str = "NumPad *";
                    break;
                case "subtract":
                    str = "NumPad -";
                    break;
                case "add":
                    str = "NumPad +";
                    break;
                case "decimal":
                    str = "NumPad .";
                    break;
                case "pause":
                    str = "Break";
                    break;
                case "snapshot":
                    str = "PRINTSCREEN";
                    break;
                // Keys.Next shares its value with Keys.PageDown, so the "Next" name is shown as
                // "PageDown".
                case "next":
                    str = "PageDown";
                    break;
                // Browser, mail, media and volume keys map to an empty string, so a caller gets no
                // label text for them.
                case "browserhome":
                case "browsersearch":
                case "launchmail":
                case "mediastop":
                case "medianexttrack":
                case "mediaplaypause":
                case "mediaprevioustrack":
                case "volumemute":
                case "volumedown":
                case "volumeup":
                    str = String.Empty;
                    break;
                // The generic, left and right forms all become one label, so "LControlKey" and
                // "RControlKey" both give "Ctrl", and Keys.Menu is the Alt key.
                case "ctrl":
                case "lcontrolkey":
                case "rcontrolkey":
                    str = "Ctrl";
                    break;
                case "menu":
                case "lmenu":
                case "rmenu":
                    str = "Alt";
                    break;
                case "shift":
                case "lshiftkey":
                case "rshiftkey":
                    str = "Shift";
                    break;
                default:
                    break;
            }
            return str;
        }

        public static void Record_Start() { }
        public static void Record_Stop() { }
        public static void Record_Option() { }
    }
}
