/*
 * Holds the shared state of the MainWindow user control. It keeps color tables, selection indexes,
 * boolean mode flags, thread handles, references to device panel controls and references to the
 * control's own layout elements. Every member shown is a field, so behaviour comes from whichever
 * code in the partial class reads and writes them, and each value lasts as long as the control
 * instance. The color tables are jagged byte arrays of three-byte entries, each built by its own
 * initializer, so no two tables or entries share an inner array. Most fields are public or
 * internal and none is readonly, so code across the program or assembly can change or replace them
 * at any time.
 */
using CommonAPI;
using CommonAPI.PELRAVELFunctionAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using UC_Dynamic.Animation_3rd;
using UC_Dynamic.Animation_MB;
using UC_Dynamic.Animation_Sync;
using UC_Dynamic.Animation_VGA;


namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// A private flag that starts false. Only code inside MainWindow can change it, unlike the
        /// many public flags declared below it.
        /// </summary>
        private bool StartFeedBack_CurValue = false;

        /// <summary>
        /// Null until an array is allocated and assigned, so indexing it before then throws
        /// NullReferenceException. An array's length is fixed once it is created, so holding more
        /// buttons means allocating and assigning a new array.
        /// </summary>
        public UserControl_SyncBTN[] StackButtonArray;
        /// <summary>
        /// Starts at 0 and is public. No declaration here ties it to the length of StackButtonArray
        /// or DeviceButtonArray, so any code that treats it as a count must keep it in step itself.
        /// </summary>
        public int IconCount = 0;
        public UserControl_DeviceBTN[] DeviceButtonArray;
        /// <summary>
        /// Twelve entries of three bytes each, at indexes 0 to 11, with every component in 0 to
        /// 255. Entries 0 and 1 hold the same values {255,0,0}, entry 10 is all 255 and entry 11 is
        /// all 0. Each inner array is a separate object, so writing Array_MultiColorValue[3][0]
        /// changes only entry 3. Indexing this table with CurrentMultiColorsIndex's starting value
        /// 5 gives {0,255,255}.
        /// </summary>
        public byte[][] Array_MultiColorValue = new byte[12][] { new byte[] { 255, 0, 0 }, new byte[] { 255, 0, 0 }, new byte[] { 255, 128, 0 }, new byte[] { 255, 255, 0 }, new byte[] { 0, 255, 0 }, new byte[] { 0, 255, 255 }, new byte[] { 0, 128, 255 }, new byte[] { 0, 0, 255 }, new byte[] { 128, 0, 255 }, new byte[] { 255, 0, 255 }, new byte[] { 255, 255, 255 }, new byte[] { 0, 0, 0 } };

        /// <summary>
        /// Eight entries at indexes 0 to 7. All eight start as {255,0,0}, but each is a distinct
        /// inner array, so changing one leaves the other seven as they were. The outer field is
        /// public and not readonly, so a caller can also swap in a whole new table.
        /// </summary>
        public byte[][] Array_B926MultiColorValue = new byte[8][] { new byte[] { 255, 0, 0 }, new byte[] { 255, 0, 0 }, new byte[] { 255, 0, 0 }, new byte[] { 255, 0, 0 }, new byte[] { 255, 0, 0 }, new byte[] { 255, 0, 0 }, new byte[] { 255, 0, 0 }, new byte[] { 255, 0, 0 } };

        /// <summary>
        /// Four entries at indexes 0 to 3: {255,0,0}, {255,255,0}, {255,0,127} and {255,0,0}, so
        /// the first and last start equal. The layout has four CPUTempMultiColor rectangles and
        /// four JargbV2_CPUTempMultiColor rectangles, the same count as this table. Index 0, the
        /// starting value of CurrentCPUTempMultiColorsIndex, reads {255,0,0}.
        /// </summary>
        public byte[][] Array_CPUTempMultiColorValue = new byte[4][] { new byte[] { 255, 0, 0 }, new byte[] { 255, 255, 0 }, new byte[] { 255, 0, 127 }, new byte[] { 255, 0, 0 } };
        /// <summary>
        /// Null until assigned. Its type is the UserControl_DeviceSelectAll control, not the WPF
        /// CheckBox that its name suggests.
        /// </summary>
        public UserControl_DeviceSelectAll CheckBox_SelectAll;
        /// <summary>
        /// This field and ChosenTbtn both start null and are typed as the ToggleButton base class.
        /// Either can therefore hold a CheckBox, a RadioButton or any other ToggleButton-derived
        /// control, and it must be null-checked before use.
        /// </summary>
        private System.Windows.Controls.Primitives.ToggleButton CurrentTbtn = null;


        private System.Windows.Controls.Primitives.ToggleButton ChosenTbtn = null;

        /// <summary>
        /// Null until assigned. It has the same UserControl_SyncBTN type as the elements of
        /// StackButtonArray.
        /// </summary>
        public UserControl_SyncBTN Style_Button_ABLdevice = null;

        /// <summary>
        /// Null until assigned, so calling a member on it before then throws
        /// NullReferenceException. It is public, so code outside the class can replace the
        /// instance.
        /// </summary>
        public PELRAVEL_7B10Led Device_7B10 = null;

        /// <summary>
        /// Starts at 5. Array_MultiColorValue has 12 entries, so any index used with that table
        /// must stay within 0 to 11, or the access throws IndexOutOfRangeException.
        /// </summary>
        public int CurrentMultiColorsIndex = 5;
        /// <summary>
        /// Starts at 0. Array_CPUTempMultiColorValue has four entries, so an index into it must
        /// stay within 0 to 3.
        /// </summary>
        public int CurrentCPUTempMultiColorsIndex = 0;

        /// <summary>
        /// Starts at 0 and is public. The layout declares three RadioButton_Profile buttons and
        /// three RadioButton_MainDevicesProfile buttons alongside ComboBox_Profile.
        /// </summary>
        public int CurrentProfileIndex = 0;

        /// <summary>
        /// Starts at 0 and is public. It sits next to the cmbDirection combo box declared in the
        /// layout fields.
        /// </summary>
        public int CurrentDirection = 0;

        /// <summary>
        /// A private index that starts at 0. Array_B926MultiColorValue has eight entries, at
        /// indexes 0 to 7.
        /// </summary>
        private int CurrentB926PartIndex = 0;

        /// <summary>
        /// These are byte fields, so they hold only values from 0 to 255. C# arithmetic on bytes
        /// produces an int, and casting back without a checked context wraps around. For example,
        /// (byte)(250 + 10) gives 4.
        /// </summary>
        private byte CurrentAllSyncG = 50;
        private byte CurrentAllSyncB = 0;

        /// <summary>
        /// Has no initializer, so it starts at 0, the default for int.
        /// </summary>
        public int CurrentPart_DeviceIndex;

        /// <summary>
        /// A private int that starts at 0.
        /// </summary>
        private int iUSB_Flag = 0;

        /// <summary>
        /// These public flags start false. Any code in the program can set or clear them, including
        /// bInited.
        /// </summary>
        public bool bDQA_Mode = false;
        public bool bInited = false;
        /// <summary>
        /// The private flags from here to bRazerSwitchChecked, and the rest of this block, all
        /// start false and can be changed only from inside MainWindow.
        /// </summary>
        private bool bSelectParty = false;
        private bool bRainbowSelect = false;
        private bool bDirectionSelect = false;
        private bool bB926_Event = false;
        private bool bRazerSwitchChecked = false;
        private bool bAllSyncSwitchChecked = false;
        private bool bSelectAllSwitchChecked = false;
        private bool bProfileSelectChanged = false;
        public bool bColorsAll = false;
        private bool bLoadProfilebyTxt = false;
        public bool bMouseHotkey_F22_PopWindows = false; //滑鼠topkey開啟popwindows
        public bool bMouseHotkey_Device = false; //滑鼠hotkey更動灯效

        /// <summary>
        /// These three public flags start false. The names bGM51W_Customize and bGM51_RGB match the
        /// Panel_GM51W_Customize and Panel_GM51 fields further down.
        /// </summary>
        public bool bHotkey = false;
        public bool bGM51W_Customize = false;
        public bool bGM51_RGB = false;

        /// <summary>
        /// Stored as an int rather than as the enum type, starting at the MysticLightSetting
        /// member. Any comparison with it needs the same cast of an EnumPELRAVEL_MainStyle member
        /// to int that this initializer uses.
        /// </summary>
        private int MainStyle = (int)CommonAPI.PELRAVELFunctionAPI.Enums.EnumPELRAVEL_MainStyle.MysticLightSetting;

        /// <summary>
        /// Three entries, each starting at {239,0,0}, and each a separate inner array. It is
        /// private, unlike the public multi-color tables above.
        /// </summary>
        private byte[][] Array_ColorBlock = new byte[3][] { new byte[] { 239, 0, 0 }, new byte[] { 239, 0, 0 }, new byte[] { 239, 0, 0 } };//color to rectangle

        /// <summary>
        /// A public reference that is null until a ProfileFunction instance is assigned to it.
        /// </summary>
        public ProfileFunction profileFunction = null;

        //Per Key
        private bool bPerKeySave = false;
        /// <summary>
        /// Eight three-byte entries in a fixed order, where entry 3 is all 255 and entry 4 is all
        /// 0. Ten Array_PerKey_CheckBox_ColorSetting_Color_* tables start with these same eight
        /// values in this same order: five basic tables and five _Advanced tables. Each table is
        /// built by its own initializer, so it owns separate inner arrays.
        /// </summary>
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_Steady = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };
        /// <summary>
        /// Starts identical to the Steady table, but as its own set of arrays, so writing to an
        /// entry of Breath never shows up in Steady.
        /// </summary>
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_Breath = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };
        /// <summary>
        /// Like the other per-key tables, it has valid indexes 0 to 7. An index of 8 or more throws
        /// IndexOutOfRangeException.
        /// </summary>
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_ColorCycle = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };
        /// <summary>
        /// Its initial values match the other per-key tables, but nothing links them after
        /// construction. A change made to one table has to be written to the others explicitly if
        /// they are meant to stay in step.
        /// </summary>
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_Wave = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };
        /// <summary>
        /// The last of the five basic per-key tables. Its _Advanced counterpart below starts with
        /// the same values but is a separate object.
        /// </summary>
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_Reactive = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };

        /// <summary>
        /// A public flag that starts false.
        /// </summary>
        public bool bMagicWandProcess = false;
        /// <summary>
        /// Initialized exactly like Array_PerKey_CheckBox_ColorSetting_Color_Steady, but
        /// independent of it. Editing the basic Steady table does not change this one, and editing
        /// this one does not change the basic table.
        /// </summary>
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_Steady_Advanced = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_Breath_Advanced = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_ColorCycle_Advanced = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_Wave_Advanced = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };
        public byte[][] Array_PerKey_CheckBox_ColorSetting_Color_Reactive_Advanced = new byte[8][]
        {
            new byte[] { 255, 0, 0 },
            new byte[] { 0, 255, 0 },
            new byte[] { 0, 0, 255 },
            new byte[] { 255, 255, 255 },
            new byte[] { 0, 0, 0 },
            new byte[] { 255, 255, 0 },
            new byte[] { 0, 255, 255 },
            new byte[] { 255, 0, 255 },
        };

        /// <summary>
        /// Same shape and starting values as Array_ColorBlock, three entries of {239,0,0}, but a
        /// separate set of arrays, so the two color blocks never share entries.
        /// </summary>
        private byte[][] Array_PerKey_ColorBlock = new byte[3][] { new byte[] { 239, 0, 0 }, new byte[] { 239, 0, 0 }, new byte[] { 239, 0, 0 } };//color to rectangle

        /// <summary>
        /// A public flag that starts false.
        /// </summary>
        public bool bPerKey_SelectCenter = false;

        /// <summary>
        /// A public flag that starts false.
        /// </summary>
        public bool bleaveallsync = false;

        /// <summary>
        /// Each ThreadStart and Thread pair starts null. A Thread is built from a ThreadStart
        /// delegate and can be started only once. Calling Start again on the same Thread throws
        /// ThreadStateException, so running the work again means creating a new Thread and storing
        /// it in the field.
        /// </summary>
        ThreadStart ThreadStart_TimerRazerCheck;
        /// <summary>
        /// A thread created with new Thread(...) is a foreground thread by default. Unless
        /// IsBackground is set to true, a thread stored here that is still running keeps the
        /// process alive after the window closes.
        /// </summary>
        Thread Thread_TimerRazerCheck;
        /// <summary>
        /// The second Razer pair follows the same rule: each run needs a freshly built Thread, and
        /// the field holds only the most recently assigned one.
        /// </summary>
        ThreadStart ThreadStart_TimerRazerSwitchCheck;
        Thread Thread_TimerRazerSwitchCheck;
        //select profile
        private int iEditProfileIndex = 0;

        //combobox status
        private bool ComboBox_Style_WorkingFlag = false;

        //reduce profile control changed times
        private bool bRdbProfileChanged = false;
        /// <summary>
        /// Public, unlike its private partner bRdbProfileChanged, so code outside the class can set
        /// it. It starts false.
        /// </summary>
        public bool bRdbProfileLoadFlag = false;

        //Glow sync
        private bool bUpdateCbGlowSync = false;

        /// <summary>
        /// Four private multi-select flags. Only bMultiSelectSide starts true, and the Front and
        /// Back flags start false. The layout also has OffMultiSelectFront, OffMultiSelectSide and
        /// OffMultiSelectBack check boxes with parallel names.
        /// </summary>
        private bool bMultiSelectEvent = false;
        private bool bMultiSelectSide = true;
        private bool bMultiSelectFront = false;
        private bool bMultiSelectBack = false;

        /// <summary>
        /// Two private flags that start false.
        /// </summary>
        private bool bButtonApply_Click = false;
        private bool bApplyClick = false;

        /// <summary>
        /// Three public flags that start false. Their names parallel the Panel_GK50, Panel_GK30 and
        /// Panel_GK41 panel fields declared further down.
        /// </summary>
        public bool bGK50_CustApply = false;
        public bool bGK30_CustApply = false;
        public bool bGK41_CustApply = false;

        /// <summary>
        /// One more ThreadStart and Thread pair. Both fields start null, and a Thread must be
        /// rebuilt before each new Start.
        /// </summary>
        ThreadStart ThreadStart_s3s4Thread;
        Thread Thread_s3s4Thread;
        /// <summary>
        /// Thirteen TimerSync pairs follow, running from TimerSync through TimerSyncCPUTemp. Each
        /// pair starts null and needs a new Thread object for every run.
        /// </summary>
        ThreadStart ThreadStart_TimerSync;
        /// <summary>
        /// A WPF element may only be accessed from the thread that created it. Work on these
        /// threads that changes a control must go through that control's Dispatcher, or WPF throws
        /// InvalidOperationException.
        /// </summary>
        Thread Thread_TimerSync;
        ThreadStart ThreadStart_TimerSyncNoAnimation;
        Thread Thread_TimerSyncNoAnimation;
        ThreadStart ThreadStart_TimerSyncOff;
        Thread Thread_TimerSyncOff;
        ThreadStart ThreadStart_TimerSyncRainbow;
        Thread Thread_TimerSyncRainbow;
        ThreadStart ThreadStart_TimerSyncBreathing;
        /// <summary>
        /// Assigning a new Thread to one of these fields does not stop a thread it held before.
        /// That earlier thread keeps running until its delegate returns.
        /// </summary>
        Thread Thread_TimerSyncBreathing;
        ThreadStart ThreadStart_TimerSyncFlashing;
        Thread Thread_TimerSyncFlashing;
        ThreadStart ThreadStart_TimerSyncMarquee;
        Thread Thread_TimerSyncMarquee;
        ThreadStart ThreadStart_TimerSyncColorShift;
        Thread Thread_TimerSyncColorShift;
        ThreadStart ThreadStart_TimerSyncLapped;
        Thread Thread_TimerSyncLapped;
        ThreadStart ThreadStart_TimerSyncSequence;
        Thread Thread_TimerSyncSequence;
        ThreadStart ThreadStart_TimerSyncMovie;
        Thread Thread_TimerSyncMovie;
        ThreadStart ThreadStart_TimerSyncMusic;
        Thread Thread_TimerSyncMusic;
        ThreadStart ThreadStart_TimerSyncCPUTemp;
        /// <summary>
        /// The last of the thirteen sync pairs. As with the rest, the field holds only the most
        /// recently assigned Thread.
        /// </summary>
        Thread Thread_TimerSyncCPUTemp;

        //Scanvalue
        private byte NoAnimation_G = 50, NoAnimation_B = 0;
        /// <summary>
        /// Each effect keeps its own G and B byte pair, and every pair starts at G=50, B=0, the
        /// same as CurrentAllSyncG and CurrentAllSyncB. Bytes are value types, so changing one pair
        /// never changes another.
        /// </summary>
        private byte Breathing_G = 50, Breathing_B = 0;
        private byte Flashing_G = 50, Flashing_B = 0;
        private byte Marquee_G = 50, Marquee_B = 0;
        private byte Music_G = 50, Music_B = 0;
        /// <summary>
        /// Private flags that start false. IsBtnChangeCombo has no initializer and gets the bool
        /// default, false.
        /// </summary>
        private bool IsStackBtn = false;
        private bool IsBtnChangeCombo;
        /// <summary>
        /// Public, so code outside the class can set it. It starts false.
        /// </summary>
        public bool IsTextChangeEvent = false;

        //Dynamic Panels
        public UC_Panel_MB Panel_MB;
        /// <summary>
        /// Each panel field has its own type and starts null. Nothing in these declarations makes
        /// them mutually exclusive, so several can hold instances at once, and any code that reads
        /// one must null-check it.
        /// </summary>
        public UC_Panel_7A90_1 Panel_7A90_1;
        public UC_Panel_7A91_1 Panel_7A91_1;
        public UC_Panel_7A93_1 Panel_7A93_1;
        public UC_Panel_7A94_1 Panel_7A94_1;
        public UC_Panel_7A94_2 Panel_7A94_2;
        public UC_Panel_7A95_1 Panel_7A95_1;
        public UC_Panel_7A98_1 Panel_7A98_1;
        public UC_Panel_7B05_1 Panel_7B05_1;
        public UC_Panel_7B05_2 Panel_7B05_2;
        public UC_Panel_7B06_1 Panel_7B06_1;
        public UC_Panel_7B09_1 Panel_7B09_1;
        public UC_Panel_7B09_2 Panel_7B09_2;
        public UC_Panel_7B40_1 Panel_7B40_1;
        public UC_Panel_7B58_1 Panel_7B58_1;
        public UC_Panel_7B61_1 Panel_7B61_1;
        public UC_Panel_7B44_1 Panel_7B44_1;
        public UC_Panel_7B49_1 Panel_7B49_1;
        public UC_Panel_7B48_1 Panel_7B48_1;
        /// <summary>
        /// Panel_7B48_1S and Panel_7B48_1OC are two distinct types. They are separate from
        /// Panel_7B48_1 despite the shared name prefix.
        /// </summary>
        public UC_Panel_7B48_1S Panel_7B48_1S;
        public UC_Panel_7B48_1OC Panel_7B48_1OC;
        public UC_Panel_7B46_1 Panel_7B46_1;
        public UC_Panel_7B46_2 Panel_7B46_2;
        public UC_Panel_7B47_1 Panel_7B47_1;
        public UC_Panel_7B45_1 Panel_7B45_1;
        public UC_Panel_7B45_2 Panel_7B45_2;
        public UC_Panel_7B43_1 Panel_7B43_1;
        public UC_Panel_7B54_1 Panel_7B54_1;
        public UC_Panel_7B73_1 Panel_7B73_1;
        /// <summary>
        /// From here, panel names carry a trailing suffix after the number pair. The suffix is part
        /// of the type name, so it has to be matched exactly when you look up a type.
        /// </summary>
        public UC_Panel_7A16_1_Z170 Panel_7A16_1_Z170;
        public UC_Panel_7A45_1_B150M Panel_7A45_1_B150M;
        public UC_Panel_7A82_1_H110M Panel_7A82_1_H110M;
        public UC_Panel_7970_1_Z170A Panel_7970_1_Z170A;
        public UC_Panel_7970_2_Z170A Panel_7970_2_Z170A;
        public UC_Panel_7979_1_B150M Panel_7979_1_B150M;
        public UC_Panel_7982_1_B150M Panel_7982_1_B150M;
        public UC_Panel_7984_1_Z170A Panel_7984_1_Z170A;
        public UC_Panel_7994_1_B150M Panel_7994_1_B150M;
        public UC_Panel_7994_1_H110M Panel_7994_1_H110M;
        public UC_Panel_7A59_1_Z270 Panel_7A59_1_Z270;
        public UC_Panel_7A59_2_Z270 Panel_7A59_2_Z270;
        public UC_Panel_7A67_1_B250I Panel_7A67_1_B250I;
        public UC_Panel_7A67_1_H270I Panel_7A67_1_H270I;
        public UC_Panel_7A70_1_B250M Panel_7A70_1_B250M;
        public UC_Panel_7A70_2_B250M Panel_7A70_2_B250M;
        public UC_Panel_7A70_2_H270M Panel_7A70_2_H270M;
        public UC_Panel_7A72_1_B250 Panel_7A72_1_B250;
        public UC_Panel_7A72_1_Z270 Panel_7A72_1_Z270;
        public UC_Panel_7A74_1_B250M Panel_7A74_1_B250M;
        public UC_Panel_7A68_1_Z270 Panel_7A68_1_Z270;
        public UC_Panel_7A68_2_Z270 Panel_7A68_2_Z270;
        public UC_Panel_7A68_1_H270 Panel_7A68_1_H270;
        public UC_Panel_7A68_1_B250 Panel_7A68_1_B250;
        public UC_Panel_7A57_1_Z270 Panel_7A57_1_Z270;
        public UC_Panel_7A57_2_Z270 Panel_7A57_2_Z270;
        public UC_Panel_7A58_1_Z270 Panel_7A58_1_Z270;
        public UC_Panel_7A62_1_Z270 Panel_7A62_1_Z270;
        public UC_Panel_7A62_1_H270 Panel_7A62_1_H270;
        public UC_Panel_7A62_1_B250 Panel_7A62_1_B250;
        public UC_Panel_7A63_1_Z270 Panel_7A63_1_Z270;
        public UC_Panel_7A64_1_H270 Panel_7A64_1_H270;
        public UC_Panel_7A64_1_B250 Panel_7A64_1_B250;
        public UC_Panel_7A65_1_B250M Panel_7A65_1_B250M;
        public UC_Panel_7A69_1_B250M Panel_7A69_1_B250M;
        public UC_Panel_7A69_2_B250M Panel_7A69_2_B250M;
        public UC_Panel_7A69_1_H270M Panel_7A69_1_H270M;
        public UC_Panel_7A69_1_Z270M Panel_7A69_1_Z270M;
        public UC_Panel_7A78_1_Z270 Panel_7A78_1_Z270;
        public UC_Panel_7A78_2_Z270 Panel_7A78_2_Z270;
        public UC_Panel_7A79_1_B250M Panel_7A79_1_B250M;
        public UC_Panel_7B16_1_B360 Panel_7B16_1_B360;
        public UC_Panel_7B19_1_B360M Panel_7B19_1_B360M;
        public UC_Panel_7B22_2_H370 Panel_7B22_2_H370;
        public UC_Panel_7B22_3_B360 Panel_7B22_3_B360;
        public UC_Panel_7B23_1_B360M Panel_7B23_1_B360M;
        public UC_Panel_7B23_2_B360M Panel_7B23_2_B360M;
        public UC_Panel_7B23_3_B360M Panel_7B23_3_B360M;
        public UC_Panel_7B24_1_B360M Panel_7B24_1_B360M;
        public UC_Panel_7B24_2_B360M Panel_7B24_2_B360M;
        public UC_Panel_7B27_1_H310M Panel_7B27_1_H310M;
        public UC_Panel_7B28_1_H310 Panel_7B28_1_H310;
        public UC_Panel_7B28_3_H310 Panel_7B28_3_H310;
        public UC_Panel_7B30_1_B360M Panel_7B30_1_B360M;
        public UC_Panel_7B31_1_B360I Panel_7B31_1_B360I;
        public UC_Panel_7B33_1_H310M Panel_7B33_1_H310M;
        /// <summary>
        /// Three variants of Panel_7B33_1_H310M follow, with the suffixes _VD, _D and _NANO. Each
        /// is its own type and its own field.
        /// </summary>
        public UC_Panel_7B33_1_H310M_VD Panel_7B33_1_H310M_VD;
        public UC_Panel_7B33_1_H310M_D Panel_7B33_1_H310M_D;
        public UC_Panel_7B33_1_H310M_NANO Panel_7B33_1_H310M_NANO;
        public UC_Panel_7B53_1_B360M Panel_7B53_1_B360M;
        public UC_Panel_7B53_1_B360M_VH Panel_7B53_1_B360M_VH;
        public UC_Panel_7B53_1_B360M_WIND Panel_7B53_1_B360M_WIND;
        public UC_Panel_7B75_1_H310M Panel_7B75_1_H310M;
        public UC_Panel_7C13_1_H310M Panel_7C13_1_H310M;
        public UC_Panel_7C13_1_H310M_VH Panel_7C13_1_H310M_VH;
        public UC_Panel_7C10_1_H310M_V Panel_7C10_1_H310M_V;
        public UC_Panel_7C10_1_H310M_D Panel_7C10_1_H310M_D;
        public UC_Panel_7C01_1_H310M Panel_7C01_1_H310M;
        public UC_Panel_7C39_1_B365M Panel_7C39_1_B365M;
        public UC_Panel_7C67_1_B365M Panel_7C67_1_B365M;
        public UC_Panel_7B10_1_Z390 Panel_7B10_1_Z390;
        public UC_Panel_7B12_1_Z390 Panel_7B12_1_Z390;
        public UC_Panel_7B17_1_Z390 Panel_7B17_1_Z390;
        public UC_Panel_7B17_2_Z390 Panel_7B17_2_Z390;
        public UC_Panel_7B18_1_Z390 Panel_7B18_1_Z390;
        public UC_Panel_7B50_1_Z390M Panel_7B50_1_Z390M;
        public UC_Panel_7B51_1_Z390 Panel_7B51_1_Z390;
        public UC_Panel_7B98_1_Z390 Panel_7B98_1_Z390;
        public UC_Panel_7C00_1_Z390M Panel_7C00_1_Z390M;
        public UC_Panel_7C04_1_Z390I Panel_7C04_1_Z390I;
        public UC_Panel_7C22_1_Z390 Panel_7C22_1_Z390;
        public UC_Panel_7C24_1_Z390M Panel_7C24_1_Z390M;
        public UC_Panel_7C70_1_Z490 Panel_7C70_1_Z490;
        public UC_Panel_7C71_1_Z490 Panel_7C71_1_Z490;
        public UC_Panel_7C71_2_Z490 Panel_7C71_2_Z490;
        public UC_Panel_7C73_1_Z490 Panel_7C73_1_Z490;
        public UC_Panel_7C75_1_Z490 Panel_7C75_1_Z490;
        public UC_Panel_7C75_2_Z490 Panel_7C75_2_Z490;
        public UC_Panel_7C76_1_Z490M Panel_7C76_1_Z490M;
        public UC_Panel_7C77_1_Z490I Panel_7C77_1_Z490I;
        public UC_Panel_7C79_1_Z490 Panel_7C79_1_Z490;
        public UC_Panel_7C80_1_Z490 Panel_7C80_1_Z490;
        public UC_Panel_7C98_1_Z490 Panel_7C98_1_Z490;
        public UC_Panel_7C99_1_Z490M Panel_7C99_1_Z490M;
        public UC_Panel_7C81_1_B460 Panel_7C81_1_B460;
        public UC_Panel_7C81_2_B460 Panel_7C81_2_B460;
        public UC_Panel_7C82_1_B460M Panel_7C82_1_B460M;
        public UC_Panel_7C83_1_B460M Panel_7C83_1_B460M;
        public UC_Panel_7C83_2_B460M Panel_7C83_2_B460M;
        public UC_Panel_7C85_1_B460 Panel_7C85_1_B460;
        public UC_Panel_7C86_1_B460I Panel_7C86_1_B460I;
        public UC_Panel_7C86_2_H410I Panel_7C86_2_H410I;
        public UC_Panel_7C88_1_B460M Panel_7C88_1_B460M;
        public UC_Panel_7C89_1_H410M Panel_7C89_1_H410M;
        public UC_Panel_7D03_1_Z590 Panel_7D03_1_Z590;
        public UC_Panel_7D04_1_Z590 Panel_7D04_1_Z590;
        public UC_Panel_7D04_2_Z590 Panel_7D04_2_Z590;
        public UC_Panel_7D05_1_Z590I Panel_7D05_1_Z590I;
        public UC_Panel_7D06_1_Z590 Panel_7D06_1_Z590;
        /// <summary>
        /// The _EK variant is a separate type and field from Panel_7D06_1_Z590 on the line above.
        /// </summary>
        public UC_Panel_7D06_1_Z590_EK Panel_7D06_1_Z590_EK;
        public UC_Panel_7D06_2_Z590 Panel_7D06_2_Z590;
        public UC_Panel_7D07_1_Z590 Panel_7D07_1_Z590;
        public UC_Panel_7D07_2_Z590 Panel_7D07_2_Z590;
        public UC_Panel_7D07_3_Z590 Panel_7D07_3_Z590;
        public UC_Panel_7D08_1_Z590 Panel_7D08_1_Z590;
        public UC_Panel_7D09_1_Z590 Panel_7D09_1_Z590;
        public UC_Panel_7D09_2_Z590 Panel_7D09_2_Z590;
        public UC_Panel_7D10_1_Z590 Panel_7D10_1_Z590;
        public UC_Panel_7D11_1_Z590 Panel_7D11_1_Z590;
        public UC_Panel_7D12_1_Z590M Panel_7D12_1_Z590M;
        /// <summary>
        /// Panel_7D18_1_Z590M and Panel_7D18_1_B560M share the same leading code but are different
        /// types held in different fields.
        /// </summary>
        public UC_Panel_7D18_1_Z590M Panel_7D18_1_Z590M;
        public UC_Panel_7D38_1_Z590 Panel_7D38_1_Z590;
        public UC_Panel_7D38_2_Z590 Panel_7D38_2_Z590;
        public UC_Panel_7D15_1_B560 Panel_7D15_1_B560;
        public UC_Panel_7D17_1_B560M Panel_7D17_1_B560M;
        public UC_Panel_7D18_1_B560M Panel_7D18_1_B560M;
        public UC_Panel_7D18_2_B560M Panel_7D18_2_B560M;
        public UC_Panel_7D18_3_B560M Panel_7D18_3_B560M;
        public UC_Panel_7D19_1_B560I Panel_7D19_1_B560I;
        public UC_Panel_7D20_1_B560M Panel_7D20_1_B560M;
        public UC_Panel_7D21_1_B560M Panel_7D21_1_B560M;
        public UC_Panel_7D22_1_H510M Panel_7D22_1_H510M;
        public UC_Panel_7D30_1_Z690 Panel_7D30_1_Z690;
        /// <summary>
        /// A separate field and type from Panel_7D30_1_Z690. Holding an instance in one field does
        /// not affect the other.
        /// </summary>
        public UC_Panel_7D30_1_Z690_EK Panel_7D30_1_Z690_EK;
        public UC_Panel_7D25_1_Z690 Panel_7D25_1_Z690;
        public UC_Panel_7D25_2_Z690 Panel_7D25_2_Z690;
        public UC_Panel_7D36_1_Z690 Panel_7D36_1_Z690;
        public UC_Panel_7D27_1_Z690 Panel_7D27_1_Z690;
        public UC_Panel_7D28_1_Z690 Panel_7D28_1_Z690;
        public UC_Panel_7D28_2_Z690 Panel_7D28_2_Z690;
        public UC_Panel_7D30_2_Z690 Panel_7D30_2_Z690;
        public UC_Panel_7D31_1_Z690 Panel_7D31_1_Z690;
        public UC_Panel_7D31_2_Z690 Panel_7D31_2_Z690;
        public UC_Panel_7D31_3_Z690 Panel_7D31_3_Z690;
        public UC_Panel_7D32_1_Z690 Panel_7D32_1_Z690;
        public UC_Panel_7D32_2_Z690 Panel_7D32_2_Z690;
        public UC_Panel_7D32_3_Z690 Panel_7D32_3_Z690;
        public UC_Panel_7D26_1_Z690 Panel_7D26_1_Z690;
        public UC_Panel_7D29_1_Z690I Panel_7D29_1_Z690I;
        public UC_Panel_7D31_4_Z690 Panel_7D31_4_Z690;
        public UC_Panel_7D33_1_Z690 Panel_7D33_1_Z690;

        public UC_Panel_7D41_1_B660 Panel_7D41_1_B660;
        public UC_Panel_7D41_3_B660 Panel_7D41_3_B660;
        public UC_Panel_7D42_1_B660M Panel_7D42_1_B660M;
        public UC_Panel_7D43_1_B660M Panel_7D43_1_B660M;
        public UC_Panel_7D45_1_B660M Panel_7D45_1_B660M;
        public UC_Panel_7D46_1_H610M Panel_7D46_1_H610M;
        public UC_Panel_7D42_2_B660M Panel_7D42_2_B660M;
        public UC_Panel_7D43_3_B660M Panel_7D43_3_B660M;
        public UC_Panel_7D43_2_B660M Panel_7D43_2_B660M;
        public UC_Panel_7D43_4_B660M Panel_7D43_4_B660M;
        public UC_Panel_7D84_1_H610M Panel_7D84_1_H610M;
        public UC_Panel_7D59_1_B660 Panel_7D59_1_B660;
        public UC_Panel_7D59_2_B660 Panel_7D59_2_B660;
        public UC_Panel_7D48_1_H610M Panel_7D48_1_H610M;
        public UC_Panel_7D97_1_B660 Panel_7D97_1_B660;
        public UC_Panel_7C06_1_X299 Panel_7C06_1_X299;
        public UC_Panel_7C05_1_X299M Panel_7C05_1_X299M;
        public UC_Panel_7B96_1_X299 Panel_7B96_1_X299;
        public UC_Panel_7B94_1_X299 Panel_7B94_1_X299;
        public UC_Panel_7B94_1_X299_10G Panel_7B94_1_X299_10G;
        public UC_Panel_7B79_1_X470 Panel_7B79_1_X470;
        public UC_Panel_7B79_2_X470 Panel_7B79_2_X470;
        public UC_Panel_7B79_3_X470_Max Panel_7B79_3_X470_Max;
        public UC_Panel_7B79_4_X470_Max Panel_7B79_4_X470_Max;
        public UC_Panel_7B77_1_X470 Panel_7B77_1_X470;
        public UC_Panel_7B78_1_X470 Panel_7B78_1_X470;
        public UC_Panel_7B85_1_B450 Panel_7B85_1_B450;
        public UC_Panel_7B86_1_B450 Panel_7B86_1_B450;
        public UC_Panel_7B86_1_B450_APRO Panel_7B86_1_B450_APRO;
        public UC_Panel_7B86_3_B450_Max Panel_7B86_3_B450_Max;
        public UC_Panel_7B86_4_B450_Max Panel_7B86_4_B450_Max;
        public UC_Panel_7B87_1_B450M Panel_7B87_1_B450M;
        public UC_Panel_7A40_2_B450I Panel_7A40_2_B450I;
        public UC_Panel_7A39_1_A320M Panel_7A39_1_A320M;
        public UC_Panel_7C02_1_B450 Panel_7C02_1_B450;
        public UC_Panel_7C02_1_B450_Max Panel_7C02_1_B450_Max;
        public UC_Panel_7B89_1_B450M Panel_7B89_1_B450M;
        public UC_Panel_7B89_1_B450M_Max Panel_7B89_1_B450M_Max;
        public UC_Panel_7B89_2_B450M Panel_7B89_2_B450M;
        public UC_Panel_7B90_1_B450M Panel_7B90_1_B450M;
        public UC_Panel_7B90_2_B450M Panel_7B90_2_B450M;
        public UC_Panel_7A38_3_B450M Panel_7A38_3_B450M;
        public UC_Panel_7A38_4_B450M Panel_7A38_4_B450M;
        public UC_Panel_7A38_5_B450M Panel_7A38_5_B450M;
        public UC_Panel_7A38_6_B450M Panel_7A38_6_B450M;
        public UC_Panel_7A38_7_B450M Panel_7A38_7_B450M;
        public UC_Panel_7A38_8_B450M_Max Panel_7A38_8_B450M_Max;
        public UC_Panel_7B84_1_B450M Panel_7B84_1_B450M;
        public UC_Panel_7B84_2_B450M_Max Panel_7B84_2_B450M_Max;
        public UC_Panel_7B84_1_A320M Panel_7B84_1_A320M;
        public UC_Panel_7C87_1_B450M Panel_7C87_1_B450M;
        public UC_Panel_7B92_1_X399 Panel_7B92_1_X399;
        public UC_Panel_7C37_1_X570 Panel_7C37_1_X570;
        public UC_Panel_7C37_2_X570 Panel_7C37_2_X570;
        public UC_Panel_7C37_3_X570 Panel_7C37_3_X570;
        public UC_Panel_7C34_1_X570 Panel_7C34_1_X570;
        public UC_Panel_7C35_1_X570 Panel_7C35_1_X570;
        public UC_Panel_7C35_2_X570 Panel_7C35_2_X570;
        public UC_Panel_7C36_1_X570 Panel_7C36_1_X570;
        public UC_Panel_7B93_1_X570 Panel_7B93_1_X570;
        public UC_Panel_7C84_1_X570 Panel_7C84_1_X570;

        public UC_Panel_7D50_1_X570S Panel_7D50_1_X570S;
        public UC_Panel_7D51_1_X570S Panel_7D51_1_X570S;
        public UC_Panel_7D52_1_X570S Panel_7D52_1_X570S;
        public UC_Panel_7D53_1_X570S Panel_7D53_1_X570S;
        public UC_Panel_7D54_1_X570S Panel_7D54_1_X570S;
        public UC_Panel_7D54_2_X570S Panel_7D54_2_X570S;
        public UC_Panel_7C59_1_X590 Panel_7C59_1_X590;
        public UC_Panel_7C60_1_X590 Panel_7C60_1_X590;
        public UC_Panel_7C60_1_X590_10G Panel_7C60_1_X590_10G;
        public UC_Panel_7C90_1_B550 Panel_7C90_1_B550;
        public UC_Panel_7C91_1_B550 Panel_7C91_1_B550;
        public UC_Panel_7C91_2_B550 Panel_7C91_2_B550;
        public UC_Panel_7C91_3_B550 Panel_7C91_3_B550;
        public UC_Panel_7C92_1_B550I Panel_7C92_1_B550I;
        public UC_Panel_7C94_1_B550 Panel_7C94_1_B550;
        public UC_Panel_7C56_1_B550 Panel_7C56_1_B550;
        public UC_Panel_7C56_2_B550 Panel_7C56_2_B550;
        public UC_Panel_7C95_1_B550M Panel_7C95_1_B550M;
        public UC_Panel_7C95_2_B550M Panel_7C95_2_B550M;
        public UC_Panel_7D14_1_B550M Panel_7D14_1_B550M;
        public UC_Panel_7D14_2_B550M Panel_7D14_2_B550M;
        public UC_Panel_7D13_1_B550 Panel_7D13_1_B550;
        public UC_Panel_7D13_2_B550 Panel_7D13_2_B550;
        public UC_Panel_7D49_1_A520M Panel_7D49_1_A520M;
        public UC_Panel_7D49_2_A520M Panel_7D49_2_A520M;
        public UC_Panel_7B86_5_B550 Panel_7B86_5_B550;
        public UC_Panel_7B86_6_B550 Panel_7B86_6_B550;

        public UC_Panel_7D67_1_X670 Panel_7D67_1_X670;
        public UC_Panel_7D68_1_X670 Panel_7D68_1_X670;
        public UC_Panel_7D69_1_X670E Panel_7D69_1_X670E;
        public UC_Panel_7D70_1_X670 Panel_7D70_1_X670;
        public UC_Panel_7D73_1_B650 Panel_7D73_1_B650;
        public UC_Panel_7D74_1_B650 Panel_7D74_1_B650;
        public UC_Panel_7D75_1_B650 Panel_7D75_1_B650;
        public UC_Panel_7D76_2_B650 Panel_7D76_2_B650;
        public UC_Panel_7D77_1_B650 Panel_7D77_1_B650;
        public UC_Panel_7D78_1_B650 Panel_7D78_1_B650;
        public UC_Panel_7E10_1_B650 Panel_7E10_1_B650;
        public UC_Panel_7D48_3_B760 Panel_7D48_3_B760;
        public UC_Panel_7D85_1_Z790 Panel_7D85_1_Z790;
        public UC_Panel_7D86_1_Z790 Panel_7D86_1_Z790;
        public UC_Panel_7D88_1_Z790 Panel_7D88_1_Z790;
        public UC_Panel_7D89_1_Z790 Panel_7D89_1_Z790;
        public UC_Panel_7D91_1_Z790 Panel_7D91_1_Z790;
        public UC_Panel_7D91_2_Z790 Panel_7D91_2_Z790;
        /// <summary>
        /// Like its neighbours, this field starts null and has its own type.
        /// </summary>
        public UC_Panel_7D91_3_Z790 Panel_7D91_3_Z790;  //for 4090
        public UC_Panel_7D91_4_Z790 Panel_7D91_4_Z790;

        public UC_Panel_7E03_1_Z790 Panel_7E03_1_Z790;
        public UC_Panel_7E06_1_Z790 Panel_7E06_1_Z790;
        public UC_Panel_7E06_2_Z790 Panel_7E06_2_Z790;  //for 4090
        public UC_Panel_7E07_1_Z790 Panel_7E07_1_Z790;
        public UC_Panel_7E07_2_Z790 Panel_7E07_2_Z790;
        public UC_Panel_7D36_2_Z790 Panel_7D36_2_Z790;
        public UC_Panel_7D40_1_B760 Panel_7D40_1_B760;
        public UC_Panel_7D90_1_B760 Panel_7D90_1_B760;
        public UC_Panel_7D96_1_B760 Panel_7D96_1_B760;
        public UC_Panel_7D96_2_B760 Panel_7D96_2_B760;
        public UC_Panel_7D98_1_B760 Panel_7D98_1_B760;
        public UC_Panel_7D98_2_B760 Panel_7D98_2_B760;
        public UC_Panel_7D99_1_B760M Panel_7D99_1_B760M;
        public UC_Panel_7D99_2_B760M Panel_7D99_2_B760M;
        public UC_Panel_7E01_1_B760 Panel_7E01_1_B760;
        public UC_Panel_7E01_2_B760 Panel_7E01_2_B760;
        public UC_Panel_7E01_3_B760 Panel_7E01_3_B760;
        public UC_Panel_7E01_4_B760M Panel_7E01_4_B760M;
        public UC_Panel_7E02_1_B760 Panel_7E02_1_B760;

        public UC_Panel_7E05_1_H510M Panel_7E05_1_H510M;   //for 4060
        public UC_Panel_7E05_2_H510M Panel_7E05_2_H510M;   //for 4060 Dark
        public UC_Panel_B915_1 Panel_B915_1;
        public UC_Panel_B915_H410 Panel_B915_H410;
        public UC_Panel_B916_1 Panel_B916_1;
        public UC_Panel_B916_Z490 Panel_B916_Z490;
        public UC_Panel_B917_1 Panel_B917_1;
        public UC_Panel_B918_1 Panel_B918_1;
        public UC_Panel_B919_1 Panel_B919_1;
        public UC_Panel_B920_1 Panel_B920_1;
        /// <summary>
        /// The field name Panel_B922_1 does not match its type UC_Panel_B922_Z790. When you trace
        /// uses, search by both the field name and the type name.
        /// </summary>
        public UC_Panel_B922_Z790 Panel_B922_1;
        public UC_Panel_B926_1 Panel_B926_1;
        public UC_Panel_B926_1_B360 Panel_B926_1_B360;
        public UC_Panel_B926_B460 Panel_B926_B460;
        public UC_Panel_B928_1 Panel_B928_1;
        public UC_Panel_B929_1 Panel_B929_1;
        public UC_Panel_B929_2 Panel_B929_2;
        public UC_Panel_B931_Z490 Panel_B931_Z490;
        public UC_Panel_B937_1 Panel_B937_1;
        public UC_Panel_B936_1 Panel_B936_1;
        public UC_Panel_NB_1562 Panel_NB_1562;
        public UC_Panel_NB_17Lx Panel_NB_17Lx;


        /// <summary>
        /// The card panels that follow come in Front and Back pairs with separate types.
        /// Panel_1080Ti_Gaming_Back2 is a third type beside the Gaming pair.
        /// </summary>
        public UC_Panel_1080Ti_Gaming_Back Panel_1080Ti_Gaming_Back;
        public UC_Panel_1080Ti_Gaming_Back2 Panel_1080Ti_Gaming_Back2;
        public UC_Panel_1080Ti_Gaming_Front Panel_1080Ti_Gaming_Front;
        public UC_Panel_1080Ti_Lightning_Back Panel_1080Ti_Lightning_Back;
        public UC_Panel_1080Ti_Lightning_Front Panel_1080Ti_Lightning_Front;
        public UC_Panel_1080Ti_TRIO_Back Panel_1080Ti_TRIO_Back;
        public UC_Panel_1080Ti_TRIO_Front Panel_1080Ti_TRIO_Front;
        public UC_Panel_Duke_Back Panel_Duke_Back;
        public UC_Panel_Duke_Front Panel_Duke_Front;
        public UC_Panel_2080Ti_DUKE Panel_2080Ti_DUKE;
        public UC_Panel_2080Ti_SEA Panel_2080Ti_SEA;
        public UC_Panel_2080_SEA Panel_2080_SEA;
        public UC_Panel_2080Ti_TRIO_Back Panel_2080Ti_TRIO_Back;
        public UC_Panel_2080Ti_TRIO_Front Panel_2080Ti_TRIO_Front;
        public UC_Panel_2080Ti_GAMING_Back Panel_2080Ti_GAMING_Back;
        public UC_Panel_2080Ti_GAMING_Front Panel_2080Ti_GAMING_Front;
        public UC_Panel_2080Ti_ARMOR_Back Panel_2080Ti_ARMOR_Back;
        public UC_Panel_2080Ti_LIGNTNING Panel_2080Ti_LIGNTNING;
        public UC_Panel_2060_GAMING Panel_2060_GAMING;
        public UC_Panel_TU117 Panel_TU117;

        /// <summary>
        /// Two separate fields, Panel_SLI and Panel_SLI1, each with its own type.
        /// </summary>
        public UC_Panel_SLI Panel_SLI;
        public UC_Panel_SLI1 Panel_SLI1;

        public UC_Panel_NV_Public Panel_NV_Public;


        public UC_Panel_5700_GAMING_Back Panel_5700_GAMING_Back;

        public UC_Panel_3080_TRIO_Back Panel_3080_TRIO_Back;
        public UC_Panel_3080_TRIO_Front Panel_3080_TRIO_Front;

        public UC_Panel_3080_TRIO_ND_Front Panel_3080_TRIO_ND_Front;

        //3090_TRIO_ND16pin
        public UC_Panel_3090_TRIO_ND16Pin_Front Panel_3090_TRIO_ND16Pin_Front;

        /// <summary>
        /// Two distinct front-panel types. The N3 one is not a variant instance of the other.
        /// </summary>
        public UC_Panel_3080_TRIO_NB_Front Panel_3080_TRIO_NB_Front;
        public UC_Panel_3080_TRIO_NB_N3_Front Panel_3080_TRIO_NB_N3_Front;

        public UC_Panel_3080_TRIO_Suprim_Back Panel_3080_TRIO_Suprim_Back;
        public UC_Panel_3080_TRIO_Suprim_Front Panel_3080_TRIO_Suprim_Front;

        /// <summary>
        /// The Suprim16Pin back and front panels, plus the Back2 type below, are each separate
        /// fields that start null.
        /// </summary>
        public UC_Panel_3090_TRIO_Suprim16Pin_Back Panel_3090_TRIO_Suprim16Pin_Back;
        public UC_Panel_3090_TRIO_Suprim16Pin_Front Panel_3090_TRIO_Suprim16Pin_Front;

        public UC_Panel_3080_TRIO_Suprim_Back2 Panel_3080_TRIO_Suprim_Back2;

        public UC_Panel_NV3000 Panel_NV3000;


        public UC_Panel_6800_TRIO_ND_Front Panel_6800_TRIO_ND_Front;
        public UC_Panel_P120_GAMING_Front Panel_P120_GAMING_Front;
        public UC_Panel_4000_AD103_SUPRIM_LC_MS01 Panel_4000_AD103_SUPRIM_LC_MS01;
        public UC_Panel_4000_AD103_SUPRIM_MS11 Panel_4000_AD103_SUPRIM_MS11;
        public UC_Panel_4000_AD103_GAMING_TRIO_MS21 Panel_4000_AD103_GAMING_TRIO_MS21;
        public UC_Panel_4000_AD103_GAMING_TRIO_W_MS21 Panel_4000_AD103_GAMING_TRIO_W_MS21;
        public UC_Panel_4000_AD103_TRIO_MS31 Panel_4000_AD103_TRIO_MS31;
        public UC_Panel_4000_AD103_TRIO_MS41_Back Panel_4000_AD103_TRIO_MS41_Back;
        public UC_Panel_4000_AD103_TRIO_MS41_Front Panel_4000_AD103_TRIO_MS41_Front;

        //V7000 
        public UC_Panel_AMD_7000_RADEON_MS21 Panel_AMD_7000_RADEON_MS21;
        /// <summary>
        /// A separate type from the Panel_AMD_7000_RADEON_MS21 field declared just before it.
        /// </summary>
        public UC_Panel_7000_RADEON_X3_MS21 Panel_7000_RADEON_X3_MS21;


        /// <summary>
        /// The DRAM panel fields start null. Each name suffix, such as _Fury_BEAST_DDR5, selects a
        /// distinct type.
        /// </summary>
        public UC_Panel_DRAM Panel_DRAM;
        public UC_Panel_DRAM_Predator Panel_DRAM_Predator;


        public UC_Panel_DRAM_Fury Panel_DRAM_Fury;
        public UC_Panel_DRAM_Fury_BEAST Panel_DRAM_Fury_BEAST;
        public UC_Panel_DRAM_Fury_RENEGADE Panel_DRAM_Fury_RENEGADE;
        public UC_Panel_DRAM_Fury_BEAST_SE Panel_DRAM_Fury_BEAST_SE;
        public UC_Panel_DRAM_Fury_BEAST_DDR5 Panel_DRAM_Fury_BEAST_DDR5;
        public UC_Panel_DRAM_Fury_RENEGADE_DDR5 Panel_DRAM_Fury_RENEGADE_DDR5;
        public UC_Panel_DRAM_GAMER_Aurora Panel_DRAM_GAMER_Aurora;
        public UC_Panel_DRAM_PATRIOT Panel_DRAM_PATRIOT;
        public UC_Panel_DRAM_MAVERIK Panel_DRAM_MAVERIK;

        //prod_3rd
        public UC_Panel_KeyBoard Panel_KeyBoard;
        /// <summary>
        /// The panel fields in this group also start null and are public, so any code can assign or
        /// replace them.
        /// </summary>
        public UC_Panel_Mouse Panel_Mouse;
        public UC_Panel_GM Panel_GM;
        public UC_Panel_GM20 Panel_GM20;
        public UC_Panel_GM50 Panel_GM50;
        public UC_Panel_GM11 Panel_GM11;
        public UC_Panel_GM30 Panel_GM30;
        public UC_Panel_GM20ELITE Panel_GM20ELITE;
        public UC_Panel_GM08 Panel_GM08;
        public UC_Panel_DM07 Panel_DM07;
        public UC_Panel_GM31 Panel_GM31;
        public UC_Panel_GM31W Panel_GM31W;
        public UC_Panel_GM41 Panel_GM41;
        public UC_Panel_GM41W Panel_GM41W;
        public UC_Panel_GM51 Panel_GM51;
        /// <summary>
        /// Panel_GM51_Customize and Panel_GM51W_Customize are separate types from Panel_GM51 and
        /// Panel_GM51W.
        /// </summary>
        public UC_Panel_GM51_Customize Panel_GM51_Customize;
        public UC_Panel_GM51W Panel_GM51W;
        public UC_Panel_GM51W_Customize Panel_GM51W_Customize;
        public UC_Panel_GH Panel_GH;
        public UC_Panel_GH50 Panel_GH50;
        public UC_Panel_GK70 Panel_GK70;
        public UC_Panel_GK80 Panel_GK80;
        public UC_Panel_GK40 Panel_GK40;
        public UC_Panel_GK50 Panel_GK50;
        public UC_Panel_GK60 Panel_GK60;
        public UC_Panel_GK30 Panel_GK30;
        public UC_Panel_GK50LP Panel_GK50LP;
        public UC_Panel_GK41 Panel_GK41;
        public UC_Panel_GK41_Side Panel_GK41_Side;
        public UC_Panel_GK50ELITE Panel_GK50ELITE;
        public UC_Panel_GK50LP_TKL Panel_GK50LP_TKL;
        public UC_Panel_GK71 Panel_GK71;
        /// <summary>
        /// A single per-key panel field, kept apart from the keyboard-specific panels above.
        /// </summary>
        public UC_Panel_PerKey Panel_PerKey;
        public UC_Panel_4Zone Panel_4Zone;
        public UC_Panel_SSD Panel_SSD;
        public UC_Panel_ENESSD Panel_ENESSD;
        public UC_Panel_PCIESSD Panel_PCIESSD;
        public UC_Panel_Fan Panel_Fan;
        public UC_Panel_TORX_Fan Panel_TORX_Fan;
        public UC_Panel_FrozrXL Panel_FrozrXL;
        public UC_Panel_CPUCooler Panel_CPUCooler;
        public UC_Panel_Mousemat Panel_Mousemat;
        public UC_Panel_Earphone Panel_Earphone;
        public UC_Panel_EarphoneStand Panel_EarphoneStand;
        /// <summary>
        /// Several of these panels come in _Back and _Front pairs of distinct types. Most of the
        /// entries that follow have only a _Back type.
        /// </summary>
        public UC_Panel_MPG27CQ_Back Panel_MPG27CQ_Back;
        public UC_Panel_MPG27CQ_Front Panel_MPG27CQ_Front;
        public UC_Panel_MPG34_Back Panel_MPG34_Back;
        public UC_Panel_MPG34_Front Panel_MPG34_Front;
        public UC_Panel_MEG38_Back Panel_MEG38_Back;
        public UC_Panel_MEG38_Front Panel_MEG38_Front;
        public UC_Panel_MAG27CQ_Back Panel_MAG27CQ_Back;
        public UC_Panel_MAG32_Back Panel_MAG32_Back;
        public UC_Panel_NXG25_Back Panel_NXG25_Back;
        public UC_Panel_NXG253_Back Panel_NXG253_Back;
        public UC_Panel_MAG272R_Back Panel_MAG272R_Back;
        public UC_Panel_MAG272CR_Back Panel_MAG272CR_Back;
        public UC_Panel_Creator32_Back Panel_Creator32_Back;
        public UC_Panel_MAG271R_Back Panel_MAG271R_Back;
        public UC_Panel_MAG301CR_Back Panel_MAG301CR_Back;
        public UC_Panel_MAG251RX_Back Panel_MAG251RX_Back;
        public UC_Panel_MAG270CR_Back Panel_MAG270CR_Back;
        public UC_Panel_MAG271VCR_Back Panel_MAG271VCR_Back;
        public UC_Panel_MPG343CQR_Back Panel_MPG343CQR_Back;
        public UC_Panel_MPG321QRF_Back Panel_MPG321QRF_Back;
        public UC_Panel_MAG275R_Back Panel_MAG275R_Back;
        public UC_Panel_AG321CR_Back Panel_AG321CR_Back;
        public UC_Panel_MPG273CQR_Back Panel_MPG273CQR_Back;
        public UC_Panel_MPG323CQR_Back Panel_MPG323CQR_Back;

        public UC_Panel_MAG301RF_Back Panel_MAG301RF_Back;
        public UC_Panel_MAG321QR_Back Panel_MAG321QR_Back;
        public UC_Panel_MPG341QR_Back Panel_MPG341QR_Back;
        public UC_Panel_MAG273CQR_Back Panel_MAG273CQR_Back;
        public UC_Panel_MAG401QR_Back Panel_MAG401QR_Back;
        public UC_Panel_MEG342C_Back Panel_MEG342C_Back;
        public UC_Panel_905D Panel_905D;

        public UC_Panel_USBDevice Panel_USBDevice;
        public UC_Panel_Coreliquid Panel_Coreliquid;
        public UC_Panel_7G15 Panel_7G15;
        public UC_Panel_GRAXE66 Panel_GRAXE66;

        //sync
        public UC_Panel_Sync0 Panel_Sync0;
        /// <summary>
        /// With Panel_Sync0 on the line above, these make sixteen sync panel fields numbered 0 to
        /// 15, each with its own type.
        /// </summary>
        public UC_Panel_Sync1 Panel_Sync1;
        public UC_Panel_Sync2 Panel_Sync2;
        public UC_Panel_Sync3 Panel_Sync3;
        public UC_Panel_Sync4 Panel_Sync4;
        public UC_Panel_Sync5 Panel_Sync5;
        public UC_Panel_Sync6 Panel_Sync6;
        public UC_Panel_Sync7 Panel_Sync7;
        public UC_Panel_Sync8 Panel_Sync8;
        public UC_Panel_Sync9 Panel_Sync9;
        public UC_Panel_Sync10 Panel_Sync10;
        public UC_Panel_Sync11 Panel_Sync11;
        public UC_Panel_Sync12 Panel_Sync12;
        public UC_Panel_Sync13 Panel_Sync13;
        public UC_Panel_Sync14 Panel_Sync14;
        public UC_Panel_Sync15 Panel_Sync15;

        //GM50 HW Monitor
        bool bGM50HW_Monitor = false;
        /// <summary>
        /// These fields have no access modifier, so they are private, the C# default for class
        /// members. They start false.
        /// </summary>
        bool bGM11HW_Monitor = false;
        bool bGM30HW_Monitor = false;

        //4483 monitor
        bool b4483_MonitorShow = false;

        //for IME KeyBoard & Mouse Device & RGB Keynote
        Rect Rect_Caret;   //the caret's location of the default TextBox
        /// <summary>
        /// Rect and Point are structs, so before any assignment these fields hold zero coordinates
        /// rather than null.
        /// </summary>
        Point Point_Caret; //the caret's location of the userdefined TextBox
        /// <summary>
        /// A private field with no modifier that starts false.
        /// </summary>
        bool GetTextBoxFocus = false;

        /// <summary>
        /// Two private flags that start false.
        /// </summary>
        bool bShift = false;
        bool bSuspend = false;

        /// <summary>
        /// Both points start at (0,0), the same value that the Point default gives.
        /// </summary>
        Point Point_Key_Start = new Point();
        Point Point_Key_End = new Point();

        /// <summary>
        /// Created when the control is constructed, because field initializers run before the
        /// constructor body. Being a WPF element, it belongs to the thread that builds this
        /// control.
        /// </summary>
        Border Border_SelectedArea = new Border();

        /// <summary>
        /// Two private flags that start false.
        /// </summary>
        bool bJargbV2_LB_Pressed = false;
        bool bJargbV2_Magic_LB_Pressed = false;

        //for Mystic Light center icon move
        public double Image_Center_X = 0;
        /// <summary>
        /// Public doubles that start at 0.0, the default, together with Image_Center_X.
        /// </summary>
        public double Image_Center_Y = 0;

        //Layout
        internal Canvas cv_GS_Title_icon;
        /// <summary>
        /// The internal fields from here to the end reference the control's layout elements. They
        /// are visible only within this assembly and are null until set, so code that runs before
        /// assignment must not use them.
        /// </summary>
        internal TextBlock _MysticLight_Title;
        internal TextBlock tbx_Title;
        internal CheckBox cb_MysticLight_OnOff;
        internal Image Img_GameSync;
        internal TextBlock tbx_GameSync;
        internal CheckBox GameSyncCheck;
        internal Image Img_RazerSync;
        internal CheckBox CheckBox_EnableSwitch;
        internal Image Img_AmbientLinkTag;
        internal StackPanel StackPanel_ProfileLine;
        /// <summary>
        /// Three MainDevicesProfile radio buttons, numbered 1 to 3. They are distinct from the
        /// three RadioButton_Profile buttons declared further down.
        /// </summary>
        internal RadioButton RadioButton_MainDevicesProfile1;
        internal RadioButton RadioButton_MainDevicesProfile2;
        internal RadioButton RadioButton_MainDevicesProfile3;
        /// <summary>
        /// Four further main radio buttons sit beside the profile ones: AmbientMode, GameSync,
        /// AmbientLink and MysticLightSetting.
        /// </summary>
        internal RadioButton RadioButton_MainAmbientMode;
        internal RadioButton RadioButton_MainGameSync;
        internal RadioButton RadioButton_MainAmbientLink;
        internal RadioButton RadioButton_MainMysticLightSetting;
        internal Grid CanvasMain;
        internal RadioButton RadioButton_Profile1;
        internal RadioButton RadioButton_Profile2;
        internal RadioButton RadioButton_Profile3;
        internal CheckBox AllSync;
        internal StackPanel stackDevices;
        internal StackPanel SYNCZone;
        internal Grid Main_ML_Devices;
        internal System.Windows.Shapes.Rectangle rectMainStyleLine;
        internal System.Windows.Shapes.Rectangle rect_PerKeySplit;
        internal Grid JargbV2_Scan_Grid;
        internal Grid JargbV2_Setting_Grid;
        /// <summary>
        /// The Basic and Advanced radio buttons pair with the JargbV2_SettingPage_Basic and
        /// JargbV2_SettingPage_Advanced grids declared below.
        /// </summary>
        internal RadioButton JargbV2_Basic_RadioButton;
        internal RadioButton JargbV2_Advanced_RadioButton;
        internal Grid JargbV2_SettingPage_Basic;
        /// <summary>
        /// Eight Basic groups numbered 1 to 8 follow. Each is a Grid with one ComboBox and one
        /// CheckBox carrying the same number, while the Gen1 group further on has a single pair.
        /// </summary>
        internal Grid JargbV2_Basic_Gen2_Grid;
        internal Grid JargbV2_Basic_Grid1;
        internal ComboBox Jargb_V2_ComboBox_Style1;
        internal CheckBox Jargb_V2_ColorPalette1;
        internal Grid JargbV2_Basic_Grid2;
        internal ComboBox Jargb_V2_ComboBox_Style2;
        internal CheckBox Jargb_V2_ColorPalette2;
        internal Grid JargbV2_Basic_Grid3;
        internal ComboBox Jargb_V2_ComboBox_Style3;
        internal CheckBox Jargb_V2_ColorPalette3;
        internal Grid JargbV2_Basic_Grid4;
        internal ComboBox Jargb_V2_ComboBox_Style4;
        internal CheckBox Jargb_V2_ColorPalette4;
        internal Grid JargbV2_Basic_Grid5;
        internal ComboBox Jargb_V2_ComboBox_Style5;
        internal CheckBox Jargb_V2_ColorPalette5;
        internal Grid JargbV2_Basic_Grid6;
        internal ComboBox Jargb_V2_ComboBox_Style6;
        internal CheckBox Jargb_V2_ColorPalette6;
        internal Grid JargbV2_Basic_Grid7;
        internal ComboBox Jargb_V2_ComboBox_Style7;
        internal CheckBox Jargb_V2_ColorPalette7;
        internal Grid JargbV2_Basic_Grid8;
        internal ComboBox Jargb_V2_ComboBox_Style8;
        internal CheckBox Jargb_V2_ColorPalette8;
        internal Grid JargbV2_Basic_Gen1_Grid;
        internal Grid JargbV2_Basic_Gen1;
        internal ComboBox Jargb_V2_Gen1_ComboBox_Style;
        internal CheckBox Jargb_V2_Gen1_ColorPalette;
        internal Grid JargbV2_SettingPage_Advanced;
        internal Grid JargbV2_Advaned_DynamicGenerate;
        internal Canvas Canvas_Advanced_SelectScope;
        internal RadioButton RadioButton_Advanced_Select;
        internal RadioButton RadioButton_Advanced_Magic;
        internal Grid JargbV2_Palette_Grid;
        internal Canvas JargbV2_Palette;
        internal ComboBox JargbV2_ComboBox_Style;
        internal UC_ColorPalette3 JargbV2_ColorPalette;
        /// <summary>
        /// Four rectangles, JargbV2_CPUTempMultiColor0 to 3, matching in count the
        /// CPUTempMultiColor0 to 3 rectangles and the four entries of Array_CPUTempMultiColorValue.
        /// </summary>
        internal Canvas JargbV2_canCPUTemp_MultiColors;
        internal System.Windows.Shapes.Rectangle JargbV2_CPUTempMultiColor0;
        internal System.Windows.Shapes.Rectangle JargbV2_CPUTempMultiColor1;
        internal System.Windows.Shapes.Rectangle JargbV2_CPUTempMultiColor2;
        internal System.Windows.Shapes.Rectangle JargbV2_CPUTempMultiColor3;
        /// <summary>
        /// Two text boxes for this group. The other settings page has its own Text_CPUTemp1 and
        /// Text_CPUTemp2.
        /// </summary>
        internal TextBox JargbV2_Text_CPUTemp1;
        internal TextBox JargbV2_Text_CPUTemp2;
        /// <summary>
        /// One of three caret borders, together with Caret and Profile_Caret. They are separate
        /// elements, and each belongs to its own area of the layout.
        /// </summary>
        internal Border JargbV2_Caret;
        /// <summary>
        /// UC_Slider_Style controls, like Slider_Speed and Slider_Brightness on the main settings
        /// page.
        /// </summary>
        internal UC_Slider_Style JargbV2_Slider_Speed;
        internal UC_Slider_Style JargbV2_Slider_Brightness;
        internal Canvas JargbV2_canCycleNumber;
        internal Label JargbV2_lblCycle;
        internal TextBox JargbV2_tbxCycleNumber;
        internal TextBlock tbLED;
        internal Border Border_tbDevice;
        internal TextBlock TextBlock_Device;
        internal Border Border_tbDevice_PerKey;
        internal TextBlock TextBlock_Device_PerKey;
        internal Canvas Canvas_PerKey_Customized_Title;
        internal Button Button_PerKey_GotoBasic;
        internal ComboBox ComboBox_Device;
        internal ComboBox ComboBox_Device_B926;
        internal Border Border_tbOLED;
        internal TextBlock TextBlock_OLED;
        internal Button Button_OLED;
        internal Border Border_tbOLED2;
        internal TextBlock TextBlock_OLED2;
        internal Button Button_OLED2;
        internal Border Border_tbOLED3;
        internal TextBlock TextBlock_OLED3;
        internal Button Button_OLED3;
        internal Border Border_tbVGA_OLED;
        internal TextBlock TextBlock_VGA_OLED;
        internal Button Button_VGA_OLED;
        internal Border Border_tbVGA_Persistence;
        internal TextBlock TextBlock_VGA_Persistence;
        internal Button Button_VGA_Persistence;
        internal Border Border_tbSmartRGB;
        internal TextBlock TextBlock_SmartRGB;
        internal Button Button_SmartRGB;
        internal Border Border_Monitor_GlowSync;
        internal TextBlock TextBlock_Monitor_GlowSync;
        internal CheckBox cb_MysticLight_Monitor_GlowSync;
        internal Grid Canvas_DevicePanel;
        internal Border border_Info;
        internal Border Border_tbxLEDStyle;
        internal TextBlock tbxLEDStyle;
        /// <summary>
        /// ComboBox_Style sits beside the private ComboBox_Style_WorkingFlag field declared
        /// earlier.
        /// </summary>
        internal ComboBox ComboBox_Style;
        /// <summary>
        /// Two palettes of different types: ColorPalette is a UC_ColorPalette3, and ColorPalette2
        /// is a UC_7ColorPalette.
        /// </summary>
        internal UC_ColorPalette3 ColorPalette;
        internal UC_7ColorPalette ColorPalette2;
        internal TextBlock tbFavoriteColor;
        internal Canvas canFavoriteColors;
        /// <summary>
        /// Eight favorite-color paths numbered 0 to 7, the same count as the
        /// Customize_FavoriteColor paths further down.
        /// </summary>
        internal System.Windows.Shapes.Path FavoriteColor0;
        internal System.Windows.Shapes.Path FavoriteColor1;
        internal System.Windows.Shapes.Path FavoriteColor2;
        internal System.Windows.Shapes.Path FavoriteColor3;
        internal System.Windows.Shapes.Path FavoriteColor4;
        internal System.Windows.Shapes.Path FavoriteColor5;
        internal System.Windows.Shapes.Path FavoriteColor6;
        internal System.Windows.Shapes.Path FavoriteColor7;
        internal ScrollViewer ParameterScrollViewer;
        internal Border border_NXG;
        internal TextBlock tbxLightOfLogo;
        /// <summary>
        /// A pair of radio buttons, rdb_NXG_On and rdb_NXG_Off, each with its own border and text
        /// block.
        /// </summary>
        internal RadioButton rdb_NXG_On;
        internal Border border_NXG_On;
        internal TextBlock tbxLightOfLogoOn;
        internal RadioButton rdb_NXG_Off;
        internal Border border_NXG_Off;
        internal TextBlock tbxLightOfLogoOff;
        /// <summary>
        /// A canvas holding four check boxes: All, Front, Side and Back. Only Side and Back have
        /// label fields.
        /// </summary>
        internal Canvas canVGAOff_MultiSelect;
        internal CheckBox OffMultiSelectAll;
        internal CheckBox OffMultiSelectFront;
        internal CheckBox OffMultiSelectSide;
        internal CheckBox OffMultiSelectBack;
        internal Label lblOffMultiSelectSide;
        internal Label lblOffMultiSelectBack;
        internal Canvas canCPUTemp_MultiColors;
        internal System.Windows.Shapes.Rectangle CPUTempMultiColor0;
        internal System.Windows.Shapes.Rectangle CPUTempMultiColor1;
        internal System.Windows.Shapes.Rectangle CPUTempMultiColor2;
        internal System.Windows.Shapes.Rectangle CPUTempMultiColor3;
        internal TextBox Text_CPUTemp1;
        internal TextBox Text_CPUTemp2;
        internal Border Caret;
        internal Canvas canMultiColors;
        internal TextBlock tbxColor;
        internal CheckBox MultiColorAll;
        /// <summary>
        /// Twelve paths, MultiColor0 to MultiColor11, the same count as the entries of
        /// Array_MultiColorValue.
        /// </summary>
        internal System.Windows.Shapes.Path MultiColor0;
        internal System.Windows.Shapes.Path MultiColor1;
        internal System.Windows.Shapes.Path MultiColor2;
        internal System.Windows.Shapes.Path MultiColor3;
        internal System.Windows.Shapes.Path MultiColor4;
        internal System.Windows.Shapes.Path MultiColor5;
        internal System.Windows.Shapes.Path MultiColor6;
        internal System.Windows.Shapes.Path MultiColor7;
        internal System.Windows.Shapes.Path MultiColor8;
        internal System.Windows.Shapes.Path MultiColor9;
        internal System.Windows.Shapes.Path MultiColor10;
        internal System.Windows.Shapes.Path MultiColor11;
        internal Label lblCAll;
        internal Canvas canGK30Combo;
        internal UC_ComboBox_Dot ComboBox_GK30Dot;
        /// <summary>
        /// Three sliders of type UC_Slider_Style: Speed, Brightness and FadeOut.
        /// </summary>
        internal UC_Slider_Style Slider_Speed;
        internal UC_Slider_Style Slider_Brightness;
        internal UC_Slider_Style Slider_FadeOut;
        internal Canvas canComboDirection;
        internal ComboBox cmbDirection;
        internal Canvas canCycleNumber;
        internal Label lblCycle;
        /// <summary>
        /// A TextBox, so whatever it holds is text until some code parses it into a number.
        /// </summary>
        internal TextBox tbxCycleNumber;
        internal CheckBox CheckBox_Flip;
        internal Button Button_Apply;
        internal Button Button_Customize;
        internal TextBlock Customize_Tip;
        internal Button PerKey_Button_Cancel;
        internal Canvas canProfile;
        /// <summary>
        /// A combo box, an edit check box (typed CheckBox despite its Button_ name), an edit
        /// border, a TextBox and a caret make up the profile area.
        /// </summary>
        internal ComboBox ComboBox_Profile;
        internal CheckBox Button_ProfileEdit;
        internal Border border_ProfileEdit;
        internal TextBox Text_ProfileEdit;
        internal Border Profile_Caret;
        internal Viewbox Viewbox_PerKey;
        internal Grid Canvas_DevicePanel_PerKey;
        internal Grid Grid_PerKeyTool;
        internal Canvas Canvas_PerKey_Advanced_Select;
        internal WrapPanel WrapPanel_PerKey_Select;
        /// <summary>
        /// The advanced per-key options are split into radio-button groups for selection, wave
        /// mode, wave direction and center, each in its own WrapPanel.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Advanced_Select;
        internal RadioButton RadioButton_PerKey_Advanced_MagicBar;
        internal Canvas Canvas_PerKey_Advanced_WaveMode;
        internal WrapPanel WrapPanel_PerKey_Advanced_WaveMode;
        internal RadioButton RadioButton_PerKey_Advanced_Circular;
        internal RadioButton RadioButton_PerKey_Advanced_Horizontal;
        internal RadioButton RadioButton_PerKey_Advanced_Vertical;
        internal Canvas Canvas_PerKey_Advanced_WaveDirection;
        internal WrapPanel WrapPanel_PerKey_Advanced_WaveDirection;
        internal RadioButton RadioButton_PerKey_Advanced_Outgoing;
        internal RadioButton RadioButton_PerKey_Advanced_Inward;
        internal Canvas Canvas_PerKey_Advanced_Center;
        internal WrapPanel WrapPanel_PerKey_Advanced_Center;
        internal RadioButton RadioButton_PerKey_Advanced_Center;
        internal Grid grid_PerKeySetting;
        internal Grid grid_PerKeySetting_Basic;
        internal Grid Grid_ColorSetting;
        internal TextBlock TextBlock_ColorSetting;
        internal WrapPanel WrapPanel_ColorSetting;
        internal Canvas Canvas_ColorSetting_RandomColor;
        internal Grid Grid_LightSpeed;
        internal TextBlock TextBlock_PerKey_Basic_LightSpeed;
        internal WrapPanel WrapPanel_PerKey_Basic_LightSpeed;
        /// <summary>
        /// Three speed radio buttons: Slow, Medium and Fast.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Basic_Slow;
        internal RadioButton RadioButton_PerKey_Basic_Medium;
        internal RadioButton RadioButton_PerKey_Basic_Fast;
        internal Grid Grid_Direction;
        internal WrapPanel WrapPanel_PerKey_Basic_Direction;
        /// <summary>
        /// Four direction radio buttons: up, down, left and right.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Basic_up;
        internal RadioButton RadioButton_PerKey_Basic_down;
        internal RadioButton RadioButton_PerKey_Basic_left;
        internal RadioButton RadioButton_PerKey_Basic_right;
        internal Grid grid_PerKeySetting_Advanced;
        internal Grid Grid_ColorSetting_Advanced;
        internal Canvas Canvas_ColorSetting_Advanced;
        internal TextBlock TextBlock_ColorSetting_Advanced;
        internal TextBlock TextBlock_ColorSetting_Advanced_TriggerColor;
        internal TextBlock TextBlock_ColorSetting_Advanced_BackgroundColor;
        internal WrapPanel WrapPanel_ColorSetting_Advanced;
        internal Canvas Canvas_ColorSetting_Advanced_RandomColor;
        internal Grid Grid_LightSpeed_Advanced;
        internal TextBlock TextBlock_LightSpeed_Advanced;
        internal TextBlock TextBlock_LightSpeed_Min;
        internal UC_Slider_Style Slider_LightSpeed_Advanced;
        internal TextBlock TextBlock_LightSpeed_Max;
        internal Grid Grid_WaveLenth_Advanced;
        internal TextBlock TextBlock_WaveLenth_Advanced;
        internal TextBlock TextBlock_WaveLenth_Min;
        internal UC_Slider_Style Slider_WaveLenth_Advanced;
        internal TextBlock TextBlock_WaveLenth_Max;
        internal Grid Grid_Direction_Advanced_Wave;
        internal WrapPanel WrapPanel_Advanced_Direction_Wave;
        /// <summary>
        /// Four wave-direction radio buttons, declared in the order right, left, down, up.
        /// </summary>
        internal RadioButton RadioButton_Advanced_right;
        internal RadioButton RadioButton_Advanced_left;
        internal RadioButton RadioButton_Advanced_down;
        internal RadioButton RadioButton_Advanced_up;
        internal Grid Grid_Direction_Advanced_Radar;
        internal WrapPanel WrapPanel_Advanced_Direction_Radar;
        /// <summary>
        /// Five radar-direction radio buttons, all held in WrapPanel_Advanced_Direction_Radar.
        /// </summary>
        internal RadioButton RadioButton_Advanced_Clockwise;
        internal RadioButton RadioButton_Advanced_Counterclockwise;
        internal RadioButton RadioButton_Advanced_Clockboth;
        internal RadioButton RadioButton_Advanced_TopToBottom;
        internal RadioButton RadioButton_Advanced_BottomToTop;
        internal Grid grid_PerKey_Customize_Introduction;
        /// <summary>
        /// Three separate masking rectangles, each its own element.
        /// </summary>
        internal System.Windows.Shapes.Rectangle GlobalSwitchMask;
        internal System.Windows.Shapes.Rectangle ProfileEditorMask;
        internal System.Windows.Shapes.Rectangle MonitorGlowSyncMask;
        internal UC_ID_ML_SwitchButton SettingZone;
        internal CheckBox AmbientLight;
        internal Grid Main_ABL_Devices;
        internal Grid Grid_PopWindow_ColorPalette_Customize;
        internal Border Border_Customize_ColorBoard;
        internal TextBlock Customize_LED;
        internal UC_ColorPalette3 Customize_ColorPalette;
        internal TextBlock Customize_FavoriteColor;
        internal Canvas Customize_canFavoriteColors;
        internal System.Windows.Shapes.Path Customize_FavoriteColor0;
        internal System.Windows.Shapes.Path Customize_FavoriteColor1;
        internal System.Windows.Shapes.Path Customize_FavoriteColor2;
        internal System.Windows.Shapes.Path Customize_FavoriteColor3;
        internal System.Windows.Shapes.Path Customize_FavoriteColor4;
        internal System.Windows.Shapes.Path Customize_FavoriteColor5;
        internal System.Windows.Shapes.Path Customize_FavoriteColor6;
        internal System.Windows.Shapes.Path Customize_FavoriteColor7;
        internal Grid Grid_PopWindow_ColorPalette_PerKey;
        internal Border Border_PerKey_Basic_ColorBoard;
        internal UC_ColorPalette4 ColorPalette_PerKey;
        internal System.Windows.Controls.Primitives.ToggleButton ToggleButton_PerKey_ColorEnable;
        internal WrapPanel WrapPanel_PerKey_RecentColor;
        /// <summary>
        /// Fifteen recent-color radio buttons, numbered 1 to 15.
        /// </summary>
        internal RadioButton RadioButton_PerKey_RecentColor1;
        internal RadioButton RadioButton_PerKey_RecentColor2;
        internal RadioButton RadioButton_PerKey_RecentColor3;
        internal RadioButton RadioButton_PerKey_RecentColor4;
        internal RadioButton RadioButton_PerKey_RecentColor5;
        internal RadioButton RadioButton_PerKey_RecentColor6;
        internal RadioButton RadioButton_PerKey_RecentColor7;
        internal RadioButton RadioButton_PerKey_RecentColor8;
        internal RadioButton RadioButton_PerKey_RecentColor9;
        internal RadioButton RadioButton_PerKey_RecentColor10;
        internal RadioButton RadioButton_PerKey_RecentColor11;
        internal RadioButton RadioButton_PerKey_RecentColor12;
        internal RadioButton RadioButton_PerKey_RecentColor13;
        internal RadioButton RadioButton_PerKey_RecentColor14;
        internal RadioButton RadioButton_PerKey_RecentColor15;
        internal Canvas Canvas_ToggleButtonOff;
        internal Border Border_PopWindow_PerKey_SelectCenter;
        internal Border Border_PerKey_LayoutRoot_SelectCenter;
        internal Border Border_PerKey_SelectCenter;
        internal Image Image_Center;
        internal Grid grid_Message_Style2;
        internal Canvas Canvas_Message_Style2;
        /// <summary>
        /// Typed Canvas even though its name begins with Border. The same holds for
        /// Border_PopWindow_CheckifLeaveAllSync.
        /// </summary>
        internal Canvas Border_PopWindow_CheckifLeavePage;
        internal Button Button_PerKey_PopMessage_IsSaveValue_Cancel;
        internal Button bt_G_Key_MessButton_PerKey_PopMessage_IsSaveValue_Discardage_Yes;
        internal Canvas Border_PopWindow_CheckifLeaveAllSync;
        /// <summary>
        /// The No and Yes buttons that belong with the leave-all-sync canvas declared on the line
        /// above.
        /// </summary>
        internal Button Button_PerKey_PopMessage_IfLeaveAllSync_No;
        internal Button Button_PerKey_PopMessage_IfLeaveAllSync_Yes;
        internal Grid CanvasMainGameSync;
        internal Grid CanvasMainAmbientLink;
        internal Grid CanvasMainMysticLightSettings;
        internal Grid CanvasAmbi;
        internal Grid Ambi_ABL_Devices;
        internal Grid test;
        internal Canvas Canvas_PopMain;
        internal Grid grid_option;
        internal Canvas Canvas_PopOption;
        internal Grid grid_oled;
        internal Canvas Canvas_PopOLED;
        internal Grid grid_reminder;
        internal Canvas Canvas_Reminder;
        internal Grid grid_Message_Style1;
        internal Canvas Canvas_Message_Style1;
        internal Grid grid_Login_Style1;
        internal Canvas Canvas_Login_Style1;
        /// <summary>
        /// Typed Grid even though its name begins with Canvas.
        /// </summary>
        internal Grid Canvas_Loading;
        /// <summary>
        /// UploadMask and Image_Loading follow the loading grid and are the last layout references
        /// declared in the class.
        /// </summary>
        internal System.Windows.Shapes.Rectangle UploadMask;
        internal Image Image_Loading;
    }
}
