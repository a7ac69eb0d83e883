// UC_GM31_GM31W_New.DataAndLayout.cs(GM31_GM31W)
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Shapes;
using System.IO.Ports;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Media;
using System.Windows.Controls.Primitives;
using System.IO.Compression;
using System.Windows.Threading;
using System.Drawing;
using Microsoft.Win32;
using HidSharp;
using System.Windows.Input;
using HidSharp;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Interop;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using SharpDX.XInput;
using SharpDX.Win32;
using CommonAPI;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    public partial class UC_GM31_GM31W_New : UserControl
    {
        #region Page UI MSG

        #region GetData

        /// <summary>
        /// Used as this page's device key; it must match the name the shared config and profile
        /// code expects for this mouse.
        /// </summary>
        private string DeviceName = "GM31_GM31W";

        private string Page_UI_MSG_Byte_Name = "./UserControl_Page/Configs/GM31_UI_MSG_Byte_Data.xml";//GM31 BYTE LIST

        private string Page_UI_Path_Name = "./UserControl_Page/Configs/GM31_UI_Path_Data.xml";//Device PATH NAME

        private string Page_UI_SleepMode_Name = "./UserControl_Page/Configs/SleepMode_UI_MSG_Byte_Data.xml";//SLEEP MODE

        private string Page_UI_LowBatteryOSD_Name = "./UserControl_Page/Configs/LowBatteryOSD_UI_MSG_Byte_Data.xml";//LowbatteryOSD

        /// <summary>
        /// Page_UI_POWER_Name below points at this same file, so editing it changes both the
        /// time-set and power data.
        /// </summary>
        private string Page_UI_TimeSet_Name = "./UserControl_Page/Configs/LedTimeSet_UI_MSG_Byte_Data.xml";//TimeSet

        /// <summary>
        /// Shares its file with Page_UI_TimeSet_Name; give it its own file before the two data sets
        /// diverge.
        /// </summary>
        private string Page_UI_POWER_Name = "./UserControl_Page/Configs/LedTimeSet_UI_MSG_Byte_Data.xml";//POWER

        private string Page_UI_BatteryPage_Name = "./UserControl_Page/Configs/Battery_UI_Name_Config.xml";//Battery

        private string Page_UI_Bin_Data = "./UserControl_Page/Configs/GM31_Bin_Data.xml";//Device Byte //UI_MSG_Byte_Data

        #endregion

        #region Button Re-MAP VK                                                                                                                                                                            

        /// <summary>
        /// Keys are icon-font glyph strings from the button UI, plus the plain words "Ctrl", "Alt"
        /// and "Shift". Keys must be unique, because a repeated key throws ArgumentException when
        /// the page is constructed. Values repeat, for example 0x0e for both Mouse Right and Mouse
        /// 4, so a byte cannot be mapped back to a single glyph.
        /// </summary>
        Dictionary<string, byte> MappingButtonVK = new Dictionary<string, byte>       ///GM31                                                                                                             
           {                                                                ///6:Mute  7:VolumeDown  8:VolumeUp //
                    {"\ue60d", 0x07},/* Disable */                          ///49:I   50:J  51:K  52:L  53:M  54:N         //
                    {"\ue616", 0x0e},/* Mouse Right */                      //22:S  30:M  31:L  34:G  35:F  36:H  37:J//
                    {"\ue612", 0x0d},/* Mouse Middle */                     ///8:VolumeUp 4:Eject 26:play 48:stop//
                    {"\ue614", 0x16},/* Mouse Left */
                    {"\ue601", 0xa1},/* Forward By Page Up */
                    {"\ue602", 0xa2},/* Backward By Page Down */
                    {"\ue639", 0x11},/* Battery Icon */
                    {"\ue607", 0x12},/* DPI */
                    {"\ue61b", 0x0e},/* Mouse 4 */
                    {"\ue61c", 0x0f},/* Mouse 5 */
                    {"\ue61f", 0xa1},/* Forward By Page Up */
                    {"\ue620", 0xa2},/* ACBackward By Page Down */
                    {"\ue618", 0xa6},/* Back */
                    {"\ue619", 0xa7},/* Refresh */
                    {"\ue61a", 0xab},/* Home */
                    {"\ue61d", 0xa9},/* Stop */
                    {"\ue61e", 0xb4},/* Email */
                    {"\ue600", 0xad},/* Volume Mute */
                    {"\ue603", 0xe9},/* Volume Up */
                    {"\ue604", 0xea},/* Volume Down */
                    {"\ue605", 0xb6},/* Search */
                    {"\ue606", 0xb5},/* Next Track */
                    {"\ue608", 0xb3},/* Play/Pause */
                    {"\ue609", 0xb1},/* Prev Track */
                    {"\ue60b", 0xa7},/* Refresh */
                    {"\ue60c", 0xb7},/* Stop */
                    {"\ue60a", 0x12},/* Alt */
                    {"\ue60e", 0x10},/* Disable */     ///Shift ///Ctrl 
                    {"\ue610", 0x11},/* Disable */       
                    {"Ctrl", 0x11},/* Ctrl */       
                    {"Alt", 0x12},/* Alt */       
                    {"Shift", 0x10},/* Shift */       
                    {"\ue640", 0x10},/* Shift */       ///G-Shift ///Trigger  ///DPI Lock ///LED Indicator Icon ///Sleep Timer 
                    {"\ue63d", 0x01},/* Trigger */      
                    {"\ue63e", 0x12},/* DPI Lock */     
                    {"\ue63f", 0x11},/* LED Indicator */
                    {"\ue641", 0x11},/* Sleep Timer */  
                    {"\ue615", 0x03},/* Left */         
                    {"\ue617", 0x01},/*Right*/
                    {"\ue622", 0x25},/*Left Arrow*/
                    {"\ue623", 0x26},/*Up Arrow*/
                    {"\ue624", 0x27},/*Right Arrow*/
                    {"\ue625", 0x28},/*Down Arrow*/
                    {"\ue626", 0x23},/*End*/
                    {"\ue627", 0x24},/*Home*/
                    {"\ue628", 0x22},/*PG DN*/
                    {"\ue629", 0x21},/*PG UP*/
                    {"\ue62a", 0x0D},/*Enter*/
                    {"\ue62b", 0x20},/*Space*/
                    {"\ue62c", 0x08},/*Backspace*/
                    {"\ue62d", 0x2E},/*Delete*/
                    {"\ue62e", 0x2D},/*Insert*/
                    {"\ue62f", 0x1B},/*Esc*/
                    {"\ue631", 0x30}, //30 33-39 0
           };

        /// <summary>
        /// Keys fall in three bands: 30 and 41 to 104, then 201 to 261, then 301 to 313 for the
        /// Win, Ctrl, Alt and Shift group. Values repeat across bands, so only a key-to-byte lookup
        /// is meaningful. For example, keys 41 and 202 both give 0x08.
        /// </summary>
        Dictionary<int, byte> byte_MappingButtonVK001_1 = new Dictionary<int, byte> /////Reset                                                                                            
            {              ///33-39 (27 Keys)                                                                                            
                   {30, 0x07}, {41, 0x08}, {42, 0x09},     {43, 0x0A}, {44, 0x0B}, {45, 0x0C}, {46, 0x0D}, {47, 0x0E}, {48, 0x0F}, {49, 0x10}, {50, 0x11}, {51, 0x12}, {52, 0x13}, {53, 0x14}, {54, 0x15}, 
                   {55, 0x16}, {56, 0x17}, {57, 0x18}, {58, 0x19}, {59, 0x1A}, {60, 0x1B}, {61, 0x1C}, {62, 0x1D}, {63, 0x1E}, {64, 0x1F}, {65, 0x20}, {66, 0x21}, {67, 0x22}, {68, 0x23}, {69, 0x24}, 
                   {70, 0x25}, {71, 0x26}, {72, 0x27}, {73, 0x28}, {74, 0x29}, {75, 0x2A}, {76, 0x2B}, {77, 0x2C}, {78, 0x2D}, {79, 0x2E}, {80, 0x4F}, {81, 0x50}, {82, 0x51}, {83, 0x52}, {84, 0x58}, 
                   {85, 0x54}, {86, 0x55}, {87, 0x56}, {88, 0x57}, {89, 0x58}, {90, 0x59}, {91, 0x5A}, {92, 0x5B}, {93, 0x5C}, {94, 0x5D}, {95, 0x62}, {96, 0x4D}, {97, 0x63}, {98, 0x59}, {99, 0x4F},
                   {100, 0x50}, {101, 0x51}, {102, 0x4B}, {103, 0x5D}, {104, 0xA5},                                                                                                             
                   ////EN///                                                                                                             
                   {201, 0x07}, {202, 0x08}, {203, 0x09}, {204, 0x0A}, {205, 0x0B}, {206, 0x0C}, {207, 0x0D}, {208, 0x0E}, {209, 0x0F}, {210, 0x10},            
                   {211, 0x11}, {212, 0x12}, {213, 0x13}, {214, 0x14}, {215, 0x15}, {216, 0x16}, {217, 0x17}, {218, 0x18}, {219, 0x19}, {220, 0x1A}, {221, 0x1B}, {222, 0x1C}, {223, 0x1D}, {224, 0x1E}, {225, 0x1F}, {226, 0x20},
                   {227, 0x21}, {228, 0x22}, {229, 0x23}, {230, 0x24}, {231, 0x25}, {232, 0x26}, {233, 0x27}, {234, 0x28}, {235, 0x2A}, {236, 0x2B}, {237, 0x2C}, {238, 0x2D}, {239, 0x2E}, 
                   {240, 0x4F}, {241, 0x50}, {242, 0x51}, {243, 0x52}, {244, 0x48}, {245, 0x44}, {246, 0x45}, {247, 0x46}, {248, 0x47}, {249, 0x48}, {250, 0x49}, {251, 0x4A}, {252, 0x4B},             
                   {253, 0x4C}, {254, 0x4D}, {255, 0x4F}, {256, 0x50}, {257, 0x51}, {258, 0x52}, {259, 0x53}, {260, 0x54}, {261, 0x55},                         
                   ////(Win+Ctrl+alt+Shift) //13 keys
                   {301, 0x7D}, {302, 0x7E}, {303, 0x7F}, {304, 0x80}, {305, 0x81}, {306, 0x82}, {307, 0x83}, {308, 0x84}, {309, 0xE0}, {310, 0xE4}, {311, 0xE1}, {312, 0xE5}, {313, 0xE2},
            };                                                                                                      
            
        /// <summary>
        /// Keys run without gaps from 30 to 94. From 41 upward each key is ten lower than its
        /// partner in byte_MappingButtonVK001_1 and has the same byte. For example, key 40 here and
        /// key 50 there both give 0x11. The key type is nullable, so looking up a null key throws
        /// instead of missing.
        /// </summary>
        Dictionary<int?, byte> byte_MappingButtonVK002_1 = new Dictionary<int?, byte>          //// Use  ///63(79 KEYS)         
            {
                    {30, 0x07}, {31, 0x08}, {32, 0x09}, {33, 0x0A}, {34, 0x0B}, {35, 0x0C}, {36, 0x0D}, {37, 0x0E}, {38, 0x0F}, {39, 0x10}, {40, 0x11}, {41, 0x12}, {42, 0x13}, {43, 0x14}, {44, 0x15}, 
                    {45, 0x16}, {46, 0x17}, {47, 0x18}, {48, 0x19}, {49, 0x1A}, {50, 0x1B}, {51, 0x1C}, {52, 0x1D}, {53, 0x1E}, {54, 0x1F}, {55, 0x20}, {56, 0x21}, {57, 0x22}, {58, 0x23}, {59, 0x24}, 
                    {60, 0x25}, {61, 0x26}, {62, 0x27}, {63, 0x28}, {64, 0x29}, {65, 0x2A}, {66, 0x2B}, {67, 0x2C}, {68, 0x2D}, {69, 0x2E}, {70, 0x4F}, {71, 0x50}, {72, 0x51}, {73, 0x52}, {74, 0x58}, 
                    {75, 0x54}, {76, 0x55}, {77, 0x56}, {78, 0x57}, {79, 0x58}, {80, 0x59}, {81, 0x5A}, {82, 0x5B}, {83, 0x5C}, {84, 0x5D}, {85, 0x62}, {86, 0x4D}, {87, 0x63}, {88, 0x59}, {89, 0x4F},
                    {90, 0x50}, {91, 0x51}, {92, 0x4B}, {93, 0x5D}, {94, 0xA5},   
            };                                                                                                                                                                              
                                                                                                                                                                                    
        /// <summary>
        /// Repeats the 201 to 313 bands of byte_MappingButtonVK001_1 and adds key 200, which maps
        /// to 0x00. A null key throws here as it does in the table above.
        /// </summary>
        Dictionary<int?, byte> byte_MappingButtonVK002_1_Advanced = new Dictionary<int?, byte>   ///63 //Advanced                            
            { 
                   {200, 0x00}, {201, 0x07}, {202, 0x08}, {203, 0x09}, {204, 0x0A}, {205, 0x0B}, {206, 0x0C}, {207, 0x0D}, {208, 0x0E}, {209, 0x0F}, {210, 0x10},                                    
                   {211, 0x11}, {212, 0x12}, {213, 0x13}, {214, 0x14}, {215, 0x15}, {216, 0x16}, {217, 0x17}, {218, 0x18}, {219, 0x19}, {220, 0x1A}, {221, 0x1B}, {222, 0x1C}, {223, 0x1D}, {224, 0x1E}, {225, 0x1F}, {226, 0x20},
                   {227, 0x21}, {228, 0x22}, {229, 0x23}, {230, 0x24}, {231, 0x25}, {232, 0x26}, {233, 0x27}, {234, 0x28}, {235, 0x2A}, {236, 0x2B}, {237, 0x2C}, {238, 0x2D}, {239, 0x2E}, 
                   {240, 0x4F}, {241, 0x50}, {242, 0x51}, {243, 0x52}, {244, 0x48}, {245, 0x44}, {246, 0x45}, {247, 0x46}, {248, 0x47}, {249, 0x48}, {250, 0x49}, {251, 0x4A}, {252, 0x4B},             
                   {253, 0x4C}, {254, 0x4D}, {255, 0x4F}, {256, 0x50}, {257, 0x51}, {258, 0x52}, {259, 0x53}, {260, 0x54}, {261, 0x55},           
                   ////(Win+Ctrl+alt+Shift)
                   {301, 0x7D}, {302, 0x7E}, {303, 0x7F}, {304, 0x80}, {305, 0x81}, {306, 0x82}, {307, 0x83}, {308, 0x84}, {309, 0xE0}, {310, 0xE4}, {311, 0xE1}, {312, 0xE5}, {313, 0xE2},
            };                                                                                                                                            

        /// <summary>
        /// Every value is a single bit, so several actions can be ORed into one byte. The entries
        /// form two groups that reuse the same bits 0x01 to 0x80: media keys first, then DPI,
        /// lighting, page and scroll actions. A bit therefore means different things depending on
        /// which byte it is written to, and the two groups must not be combined into one byte.
        /// </summary>
        Dictionary<string, byte> MappingButtonFunction = new Dictionary<string, byte>           
           {                                                                 
                    {"Next Track", 0x01},/* MM Next Track */                   
                    {"Prev Track", 0x02},/* MM Previous Track */               
                    {"Stop", 0x04},/* MM Stop */                               
                    {"Play/Pause", 0x08},/* MM Play/Pause */                    
                    {"Mute", 0x10},/* MM Mute */                                
                    {"Volume Up", 0x20},/* MM Volume Up */                      
                    {"Volume Down", 0x40},/* MM Volume Down */                  
                    {"\ue617", 0x80},/* MM Media Select */                      
                    {"\ue632", 0x1},/* DPI Switch Up*/                          
                    {"\ue633", 0x2},/* DPI Switch Down*/                        
                    {"\ue634", 0x4},/* Always on*/                                 
                    {"\ue635", 0x8},/* Close Lighting*/                         
                    {"Forward By Page Up", 0x10},/* Forward By Page Up */       
                    {"Backward By Page Down", 0x20},/* Backward By Page Down */ 
                    {"Horizontal Scroll Left", 0x40},/* Horizontal Scroll Left */
                    {"Horizontal Scroll Right", 0x80},/*Horizontal Scroll Right */
           };
                                                                               
        /// <summary>
        /// Turns the YES and NO text of a power option into the 1 or 0 byte sent to the device.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<string, byte> Key_Mapping_POWER_Mode = new System.Collections.Generic.Dictionary<string, byte>
        {
                                        {"YES", 1},{"NO", 0}
        };

        /// <summary>
        /// The first option, labelled 60 fps / Max, is 1, and the second, 120 fps / High, is 0.
        /// Both labels must match the option text exactly, or the lookup fails.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<string, byte> Power_Mode_Type = new System.Collections.Generic.Dictionary<string, byte>
        {
                                        {"60 fps / Max", 1},{"120 fps / High", 0}                                       
        };

        #endregion
                                                                                       
        #region Path DATA

        // The fields under OTHER_VERSION in this file are typed after another program's classes,
        // which exist nowhere here; nothing reads them.
#if OTHER_VERSION
        private List<UI_Path_Name> UI_Map_Path_List = new List<UI_Path_Name>();
#endif
        public List<string> Key_Mapping_Apply_Path_Name = new List<string>();

        public List<byte> Key_Mapping_ButtonVK = new List<byte>();

        public List<System.Windows.Shapes.Path> Key_Mapping_Path = new List<System.Windows.Shapes.Path>();

        public List<string> Key_Mapping_KeyBoard_Path_Name = new List<string>();

        #endregion

#if OTHER_VERSION
        #region Write DATA

        private List<UI_MSG_Byte_Data> About_UI_Byte_Data_List = new List<UI_MSG_Byte_Data>();

        private List<UI_MSG_Byte_Data> Apply_Mapping_UI_Byte_Data_List = new List<UI_MSG_Byte_Data>();

        /// <summary>
        /// This list is static, so every instance of this page and any other code using the class
        /// share it. Clear it or rebuild it before each use.
        /// </summary>
        public static List<UI_MSG_Byte_Data> Apply_Mapping_UI_Byte_Data_List_KeyBoard = new List<UI_MSG_Byte_Data>();

        /// <summary>
        /// This list is static and shared in the same way as the one above.
        /// </summary>
        public static List<UI_MSG_Byte_Data> Apply_UI_Byte_Data_List_KeyBoard = new List<UI_MSG_Byte_Data>();

        #endregion

        #region Initialization of SLEEP MODE DATA

        private List<SleepMode_Path_Name> sleepMode_Lists = new List<SleepMode_Path_Name>();

        private List<SleepMode_Path_Name> Apply_SleepMode_Path_Data = new List<SleepMode_Path_Name>();

        private List<SleepMode_Byte> sleepMode_Byte_Lists = new List<SleepMode_Byte>();

        private List<SleepMode_Byte> Apply_SleepMode_Byte_Data = new List<SleepMode_Byte>();

        #endregion
#endif

        #region Initialization of Low Battery OSD DATA

        Border PreProcessingObject;

#if OTHER_VERSION
        private List<LowBatteryOSD_Path_Name> LowBatteryOSD_Lists = new List<LowBatteryOSD_Path_Name>();

        private List<LowBatteryOSD_Path_Name> Apply_LowBatteryOSD_Path_Data = new List<LowBatteryOSD_Path_Name>();

        private List<LowBatteryOSD_Data> LowBatteryOSD_Byte_Lists = new List<LowBatteryOSD_Data>();

        private List<LowBatteryOSD_Data> Apply_LowBatteryOSD_Byte_Data = new List<LowBatteryOSD_Data>();
#endif
        #endregion

        #region Initialization of Time Set DATA
#if OTHER_VERSION
        private List<LEDTimeset_Path_Name> LEDTimeset_UI_Path_Name = new List<LEDTimeset_Path_Name>();
#endif

        public List<string> Applying_Switch_LedTimeset = new List<string>();

        public List<int> Switch_TimeSet = new List<int>();

        #endregion

#if OTHER_VERSION
        #region Initialization of POWWR DATA

        private List<POWER_Path_Name> POWER_MODE_Path_List = new List<POWER_Path_Name>();

        private List<POWER_Path_Name> Apply_POWER_MODE_Path_List = new List<POWER_Path_Name>();

        private List<POWER_MODE_Byte_Data> POWER_MODE_Byte_List = new List<POWER_MODE_Byte_Data>();

        private List<POWER_MODE_Byte_Data> Apply_POWER_MODE_Byte_List = new List<POWER_MODE_Byte_Data>();

        #endregion
#endif

        #region Initialization of Battery DATA
#if OTHER_VERSION
        private List<Battery_UI_Name_Config> Battery_UI_Name_Config_List = new List<Battery_UI_Name_Config>();
        
        private List<Battery_UI_Info> BatteryINFO = new List<Battery_UI_Info>();
#endif

        private bool Battery_GetDataRun = false;

        /// <summary>
        /// Minimum number of seconds between battery reads. The lastReadTime fields below are
        /// compared against it in seconds.
        /// </summary>
        private int BatteryPage_update_interval = 30; // in seconds

        private int lastReadTime = 0;  // in seconds

        private int lastReadTime_Shutdown = 0;  // in seconds

        private int lastReadTime_lowbattery = 0;  // in seconds

        #endregion

        #region Page UI Transition

        /// <summary>
        /// Holds a Visibility name as text, so it must stay a valid Visibility member such as
        /// "Collapsed" or "Visible".
        /// </summary>
        string UI_BatteryPage_Visibility = "Collapsed";
        /// <summary>
        /// These are Visibility names, heights and colour strings kept as text. Each must stay
        /// parseable as its target type, for example "#66FFFFFF" as an ARGB colour.
        /// </summary>
        string UI_POEWR_Right_Hint = "Collapsed",
               UI_LBOSD_Right_Hint = "Collapsed",

               UI_POEWR_Right_Hint_H = "70",
               UI_LBOSD_Right_Hint_H = "80",
               UI_LBOSD_Color_Select = "#66FFFFFF",
               UI_LBOSD_Color_Line = "#FF595959";

        /// <summary>
        /// Offsets are in device-independent pixels, relative to where the element is laid out.
        /// </summary>
        private System.Windows.Point UI_LBOSD_Textblock_Transition_Value = new System.Windows.Point(-60, -60);// Initial offset values for the X and Y positions of a UI textblock

        private System.Windows.Point UI_Button_MouseButtons_Transition_Value = new System.Windows.Point(415, -60);// Initial offset values for the X and Y positions of a UI Mouse Buttons

        private System.Windows.Point UI_Button_DPI_Value = new System.Windows.Point(350, 50);// Initial offset values for the X and Y positions of a UI DPI

        private System.Windows.Point UI_Textbolck_DPI_Value = new System.Windows.Point(350, -50);// Initial offset values for the X and Y positions of a UI DPI

        private System.Windows.Point UI_Button_Battery_Transition_Value = new System.Windows.Point(350, 45);// Initial offset values for the X and Y positions of a UI Battery

        private System.Windows.Point UI_Button_Macro_Transition_Value = new System.Windows.Point(350, 0);// Initial offset values for the X and Y positions of a UI Macro

        private System.Windows.Point UI_Page_Sensor_Transition_Value = new System.Windows.Point(350, 20);// Initial offset values for the X and Y positions of a UI Sensor
        #endregion

        #region GPIO Index Value

        public static int Radio_Index_Value = 0;

        /// <summary>
        /// Each page index from 80 to 84 must stay distinct, because each value identifies one
        /// page.
        /// </summary>
        public static int Battery_Page_GPIO_Index = 80;

        public static int Sensor_Page_GPIO_Index = 81;

        public static int POWER_Page_GPIO_Index = 82;

        public static int Macro_Page_GPIO_Index = 83;

        public static int Advanced_Settings_Value = 84;

        #endregion

#if OTHER_VERSION
        #region Default Reset

        private List<POWER_Path_Name> POWER_MODE_Path_List_RESET_Path_Default = new List<POWER_Path_Name>();

        private List<POWER_Path_Name> POWER_MODE_Path_List_RESET_Path = new List<POWER_Path_Name>();

        #endregion

        IO IO = new IO();
        DeviceConstant DC = new DeviceConstant();
        DeviceConstant_ColorData DevColor = new DeviceConstant_ColorData();
        LedControlPage_Item LC = new LedControlPage_Item();
        Brightness_Data Brightness_D = new Brightness_Data();
        ProgramSettings_Item ps = new ProgramSettings_Item();
#endif
        /// <summary>
        /// Holds one open HID stream for writes and reads. The shown code never creates or closes
        /// it, so check for null before use.
        /// </summary>
        private HidStream WriteandRead_stream;
        private int rr = 0;

        #endregion

        #region Layout

        internal Canvas Canvas_PopContent;
        internal Canvas Canvas_Commands_MainItem;
        internal RadioButton RadioButton_Buttons;
        internal RadioButton RadioButton_Sensor;
        internal RadioButton RadioButton_Power;
        internal Button Button_Close;

        internal Canvas Canvas_Button;
        internal System.Windows.Controls.Image GM31_png;
        internal System.Windows.Shapes.Path _1;
        internal System.Windows.Shapes.Path Line_1;
        internal RadioButton RadioButton_ButtonSetting1;
        internal System.Windows.Shapes.Path _2;
        internal System.Windows.Shapes.Path Line_2;
        internal RadioButton RadioButton_ButtonSetting2;
        internal System.Windows.Shapes.Path _3;
        internal System.Windows.Shapes.Path Line_3;
        internal RadioButton RadioButton_ButtonSetting3;
        internal System.Windows.Shapes.Path _4;
        internal System.Windows.Shapes.Path Line_4;
        internal RadioButton RadioButton_ButtonSetting4;
        internal System.Windows.Shapes.Path _5;
        internal System.Windows.Shapes.Path Line_5;
        internal RadioButton RadioButton_ButtonSetting5;
        internal System.Windows.Controls.Image UI_Button_Battery_Chargeing_Icon;
        internal System.Windows.Controls.Image UI_Button_Battery_Icon;
        internal Border UI_Button_Battery_Border;
        internal TextBlock Textblock_Battery_ButtonPage;
        internal ComboBox ComboBox_ActionsSelector;

        internal Canvas Canvas_MouseButtons;
        internal ComboBox ComboBox_MouseButton;
        internal Canvas Canvas_Multimedia;
        internal ComboBox ComboBox_Multimedia;
        internal Canvas Canvas_DPIButton;
        internal ComboBox ComboBox_DPIButton;
        internal Canvas Canvas_Macro;
        internal ComboBox ComboBox_MacroSwitch;
        internal Button GM31_Button_Macro_Editor;

        internal Canvas Canvas_Sensor;
        internal Border DPI_1_BG;
        internal WrapPanel DPL_1_All_Value;
        internal TextBlock Textblock_DPI_1_ALL;
        internal RadioButton RadioButton_DPI_1;
        internal System.Windows.Shapes.Rectangle DPI_Line_12;
        internal Border DPI_2_BG;
        internal WrapPanel DPL_2_All_Value;
        internal TextBlock Textblock_DPI_2_ALL;
        internal RadioButton RadioButton_DPI_2;
        internal System.Windows.Shapes.Rectangle DPI_Line_23;
        internal Border DPI_3_BG;
        internal WrapPanel DPL_3_All_Value;
        internal TextBlock Textblock_DPI_3_ALL;
        internal RadioButton RadioButton_DPI_3;
        internal System.Windows.Shapes.Rectangle DPI_Line_34;
        internal Border DPI_4_BG;
        internal WrapPanel DPL_4_All_Value;
        internal TextBlock Textblock_DPI_4_ALL;
        internal RadioButton RadioButton_DPI_4;
        internal System.Windows.Shapes.Rectangle DPI_Line_45;
        internal Border DPI_5_BG;
        internal WrapPanel DPL_5_All_Value;
        internal TextBlock Textblock_DPI_5_ALL;
        internal RadioButton RadioButton_DPI_5;
        internal Canvas DPIAll;
        internal Button DPI_ALL_Down;
        internal Slider Slider_DPI_All_NEW;
        internal Button DPI_ALL_UP;
        internal TextBox DPI_All_SliderValue;
        internal Border Caret_DPI;
        internal BeginStoryboard CaretStoryBoard_DPI;
        internal ComboBox ComboBox_PollingRateSwitch;
        internal TextBlock Textbolck_LiftSwitch;
        internal ComboBox ComboBox_LiftSwitch;
        internal TextBlock Textbolck_AngleSnap;
        internal CheckBox CheckBox_AngleSnap;
        internal Border Sensor_Hint;
        internal Border Sensor_Hint_W;

        internal Canvas Canvas_POWER;
        internal Canvas Canvas_LEDSleepMode;
        internal CheckBox CheckBox_LEDSleepMode;
        internal System.Windows.Shapes.Rectangle UI_POEWR_Right_Line;
        internal TextBlock UI_LBOSD_Textblock;
        internal CheckBox CheckBox_LowbatteryOSD;
        internal TextBlock Textblock_OSDOpacitySetting;
        internal Button Button_OSDOpacitySetting;
        internal TextBlock Textblock_OSDAlertSetting;
        internal Button Button_OSDAlertSetting;
        internal Border OSD_Alert_Message;
        internal TextBox Timebox_30;
        internal Border Caret_30;
        internal BeginStoryboard CaretStoryBoard_30;
        internal TextBox Timebox_20;
        internal Border Caret_20;
        internal BeginStoryboard CaretStoryBoard_20;
        internal TextBox Timebox_10;
        internal Border Caret_10;
        internal BeginStoryboard CaretStoryBoard_10;
        internal Border OSDOpacity_Popup;
        internal Slider Slider_OSD_Opacity;
        internal Border Power_Hint_WD;
        internal Border Power_Hint_W;

        internal Border MacroSettingBorder;
        internal Canvas Canvas_MacroSetting;
        internal Button Button_Back;
        internal Button Button_Macro_Import;
        internal Button Button_Macro_Export;
        internal RadioButton RadioButton_RecordDelayTime;
        internal RadioButton RadioButton_AssignDelayTime;
        internal TextBox TextBox_AssignDelayTime;
        internal TextBlock Text_ms;
        internal ScrollViewer sss;
        internal ListView ListView_MacroSetting;
        internal Button MacroButton_UpLine;
        internal Button MacroButton_DownLine;
        internal Button MacroButton_DeleteLine;
        internal Button Button_Default;
        internal TextBox testBox;
        internal Button Macro_Apply;

        internal Button Button_Apply;
        internal Button Sensor_Apply;
        internal Button POWER_Apply;
        internal Border _Border;
        internal CheckBox CheckBox_MacroRecord;
        internal Border Border_Disable;
        internal StackPanel StackPanel_Rename;
        internal ComboBox ComboBox_Profile;
        internal CheckBox Button_Rename;
        internal TextBox TextBox_Rename;
        internal Border Border_Disable_Rename;
        internal CheckBox CheckBox_RenameMacro;
        internal Border Border_Disable_RenameMacro;
        internal TextBox TextBox_RenameMacro;
        internal TextBlock Label_Version;
        internal Border BottomLine;
        internal TextBlock Mouse_Label;
        internal Border Border_Caret;
        internal BeginStoryboard CaretStoryBoard;
        internal Grid UI_Popup_LoadImage;
        internal System.Windows.Controls.Image UI_ScanImage;

        /// <summary>
        /// Builds the whole visual tree by hand. An element can have only one parent, so a control
        /// set as a Border's Child, such as Textblock_Battery_ButtonPage, must not also be added to
        /// a Canvas.
        /// </summary>
        private void InitializeComponent()
        {
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            Grid root = new Grid();

            // Pop content and main commands
            Canvas_PopContent = new Canvas { Name = "Canvas_PopContent" };
            Canvas_Commands_MainItem = new Canvas { Name = "Canvas_Commands_MainItem" };
            RadioButton_Buttons = new RadioButton { Name = "RadioButton_Buttons" };
            RadioButton_Buttons.Checked += RadioButton_Buttons_Checked;
            RadioButton_Sensor = new RadioButton { Name = "RadioButton_Sensor" };
            RadioButton_Sensor.Checked += RadioButton_Sensor_Checked;
            RadioButton_Power = new RadioButton { Name = "RadioButton_Power" };
            RadioButton_Power.Checked += RadioButton_Power_Checked;
            Button_Close = new Button { Name = "Button_Close" };
            Button_Close.Click += Button_Close_Click;
            Canvas_Commands_MainItem.Children.Add(RadioButton_Buttons);
            Canvas_Commands_MainItem.Children.Add(RadioButton_Sensor);
            Canvas_Commands_MainItem.Children.Add(RadioButton_Power);
            Canvas_Commands_MainItem.Children.Add(Button_Close);

            // Button page
            Canvas_Button = new Canvas { Name = "Canvas_Button" };
            GM31_png = new System.Windows.Controls.Image { Name = "GM31_png" };
            _1 = new System.Windows.Shapes.Path { Name = "_1" };
            Line_1 = new System.Windows.Shapes.Path { Name = "Line_1" };
            RadioButton_ButtonSetting1 = new RadioButton { Name = "RadioButton_ButtonSetting1" };
            _2 = new System.Windows.Shapes.Path { Name = "_2" };
            Line_2 = new System.Windows.Shapes.Path { Name = "Line_2" };
            RadioButton_ButtonSetting2 = new RadioButton { Name = "RadioButton_ButtonSetting2" };
            _3 = new System.Windows.Shapes.Path { Name = "_3" };
            Line_3 = new System.Windows.Shapes.Path { Name = "Line_3" };
            RadioButton_ButtonSetting3 = new RadioButton { Name = "RadioButton_ButtonSetting3" };
            _4 = new System.Windows.Shapes.Path { Name = "_4" };
            Line_4 = new System.Windows.Shapes.Path { Name = "Line_4" };
            RadioButton_ButtonSetting4 = new RadioButton { Name = "RadioButton_ButtonSetting4" };
            _5 = new System.Windows.Shapes.Path { Name = "_5" };
            Line_5 = new System.Windows.Shapes.Path { Name = "Line_5" };
            RadioButton_ButtonSetting5 = new RadioButton { Name = "RadioButton_ButtonSetting5" };
            foreach (RadioButton buttonSetting in new[] { RadioButton_ButtonSetting1, RadioButton_ButtonSetting2, RadioButton_ButtonSetting3, RadioButton_ButtonSetting4, RadioButton_ButtonSetting5 })
            {
                buttonSetting.Checked += RadioButton_ButtonSetting_Checked;
                buttonSetting.Unchecked += RadioButton_ButtonSetting_Unchecked;
                buttonSetting.MouseEnter += RadioButton_ButtonSetting_MouseEnter;
                buttonSetting.MouseLeave += RadioButton_ButtonSetting_MouseLeave;
            }
            UI_Button_Battery_Chargeing_Icon = new System.Windows.Controls.Image { Name = "UI_Button_Battery_Chargeing_Icon" };
            UI_Button_Battery_Icon = new System.Windows.Controls.Image { Name = "UI_Button_Battery_Icon" };
            Textblock_Battery_ButtonPage = new TextBlock { Name = "Textblock_Battery_ButtonPage" };
            UI_Button_Battery_Border = new Border { Name = "UI_Button_Battery_Border", Child = Textblock_Battery_ButtonPage };
            ComboBox_ActionsSelector = new ComboBox { Name = "ComboBox_ActionsSelector" };
            ComboBox_ActionsSelector.SelectionChanged += ComboBox_ActionsSelector_SelectionChanged;
            ComboBox_ActionsSelector.PreviewMouseWheel += ComboBox_PreviewMouseWheel;
            Canvas_Button.Children.Add(GM31_png);
            Canvas_Button.Children.Add(_1);
            Canvas_Button.Children.Add(Line_1);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting1);
            Canvas_Button.Children.Add(_2);
            Canvas_Button.Children.Add(Line_2);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting2);
            Canvas_Button.Children.Add(_3);
            Canvas_Button.Children.Add(Line_3);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting3);
            Canvas_Button.Children.Add(_4);
            Canvas_Button.Children.Add(Line_4);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting4);
            Canvas_Button.Children.Add(_5);
            Canvas_Button.Children.Add(Line_5);
            Canvas_Button.Children.Add(RadioButton_ButtonSetting5);
            Canvas_Button.Children.Add(UI_Button_Battery_Chargeing_Icon);
            Canvas_Button.Children.Add(UI_Button_Battery_Icon);
            Canvas_Button.Children.Add(UI_Button_Battery_Border);
            Canvas_Button.Children.Add(ComboBox_ActionsSelector);

            Canvas_MouseButtons = new Canvas { Name = "Canvas_MouseButtons" };
            ComboBox_MouseButton = new ComboBox { Name = "ComboBox_MouseButton" };
            ComboBox_MouseButton.SelectionChanged += ComboBox_MouseButton_SelectionChanged;
            ComboBox_MouseButton.PreviewMouseWheel += ComboBox_PreviewMouseWheel;
            Canvas_MouseButtons.Children.Add(ComboBox_MouseButton);

            Canvas_Multimedia = new Canvas { Name = "Canvas_Multimedia" };
            ComboBox_Multimedia = new ComboBox { Name = "ComboBox_Multimedia" };
            ComboBox_Multimedia.SelectionChanged += ComboBox_Multimedia_SelectionChanged;
            ComboBox_Multimedia.PreviewMouseWheel += ComboBox_PreviewMouseWheel;
            Canvas_Multimedia.Children.Add(ComboBox_Multimedia);

            Canvas_DPIButton = new Canvas { Name = "Canvas_DPIButton" };
            ComboBox_DPIButton = new ComboBox { Name = "ComboBox_DPIButton" };
            ComboBox_DPIButton.SelectionChanged += ComboBox_DPIButton_SelectionChanged;
            ComboBox_DPIButton.PreviewMouseWheel += ComboBox_PreviewMouseWheel;
            Canvas_DPIButton.Children.Add(ComboBox_DPIButton);

            Canvas_Macro = new Canvas { Name = "Canvas_Macro" };
            ComboBox_MacroSwitch = new ComboBox { Name = "ComboBox_MacroSwitch" };
            ComboBox_MacroSwitch.SelectionChanged += ComboBox_MacroSwitch_SelectionChanged;
            GM31_Button_Macro_Editor = new Button { Name = "GM31_Button_Macro_Editor" };
            GM31_Button_Macro_Editor.Click += Button_Macro_Editor_Click;
            Canvas_Macro.Children.Add(ComboBox_MacroSwitch);
            Canvas_Macro.Children.Add(GM31_Button_Macro_Editor);

            // Sensor page
            Canvas_Sensor = new Canvas { Name = "Canvas_Sensor" };
            DPI_1_BG = new Border { Name = "DPI_1_BG" };
            Textblock_DPI_1_ALL = new TextBlock { Name = "Textblock_DPI_1_ALL" };
            DPL_1_All_Value = new WrapPanel { Name = "DPL_1_All_Value" };
            DPL_1_All_Value.Children.Add(Textblock_DPI_1_ALL);
            RadioButton_DPI_1 = new RadioButton { Name = "RadioButton_DPI_1" };
            RadioButton_DPI_1.Checked += RadioButton_DPI_1_Checked;
            RadioButton_DPI_1.Unchecked += RadioButton_DPI_1_Unchecked;
            RadioButton_DPI_1.MouseEnter += RadioButton_DPI_1_MouseEnter;
            RadioButton_DPI_1.MouseLeave += RadioButton_DPI_1_MouseLeave;
            DPI_Line_12 = new System.Windows.Shapes.Rectangle { Name = "DPI_Line_12" };

            DPI_2_BG = new Border { Name = "DPI_2_BG" };
            Textblock_DPI_2_ALL = new TextBlock { Name = "Textblock_DPI_2_ALL" };
            DPL_2_All_Value = new WrapPanel { Name = "DPL_2_All_Value" };
            DPL_2_All_Value.Children.Add(Textblock_DPI_2_ALL);
            RadioButton_DPI_2 = new RadioButton { Name = "RadioButton_DPI_2" };
            RadioButton_DPI_2.Checked += RadioButton_DPI_2_Checked;
            RadioButton_DPI_2.Unchecked += RadioButton_DPI_2_Unchecked;
            RadioButton_DPI_2.MouseEnter += RadioButton_DPI_2_MouseEnter;
            RadioButton_DPI_2.MouseLeave += RadioButton_DPI_2_MouseLeave;
            DPI_Line_23 = new System.Windows.Shapes.Rectangle { Name = "DPI_Line_23" };

            DPI_3_BG = new Border { Name = "DPI_3_BG" };
            Textblock_DPI_3_ALL = new TextBlock { Name = "Textblock_DPI_3_ALL" };
            DPL_3_All_Value = new WrapPanel { Name = "DPL_3_All_Value" };
            DPL_3_All_Value.Children.Add(Textblock_DPI_3_ALL);
            RadioButton_DPI_3 = new RadioButton { Name = "RadioButton_DPI_3" };
            RadioButton_DPI_3.Checked += RadioButton_DPI_3_Checked;
            RadioButton_DPI_3.Unchecked += RadioButton_DPI_3_Unchecked;
            RadioButton_DPI_3.MouseEnter += RadioButton_DPI_3_MouseEnter;
            RadioButton_DPI_3.MouseLeave += RadioButton_DPI_3_MouseLeave;
            DPI_Line_34 = new System.Windows.Shapes.Rectangle { Name = "DPI_Line_34" };

            DPI_4_BG = new Border { Name = "DPI_4_BG" };
            Textblock_DPI_4_ALL = new TextBlock { Name = "Textblock_DPI_4_ALL" };
            DPL_4_All_Value = new WrapPanel { Name = "DPL_4_All_Value" };
            DPL_4_All_Value.Children.Add(Textblock_DPI_4_ALL);
            RadioButton_DPI_4 = new RadioButton { Name = "RadioButton_DPI_4" };
            RadioButton_DPI_4.Checked += RadioButton_DPI_4_Checked;
            RadioButton_DPI_4.Unchecked += RadioButton_DPI_4_Unchecked;
            RadioButton_DPI_4.MouseEnter += RadioButton_DPI_4_MouseEnter;
            RadioButton_DPI_4.MouseLeave += RadioButton_DPI_4_MouseLeave;
            DPI_Line_45 = new System.Windows.Shapes.Rectangle { Name = "DPI_Line_45" };

            DPI_5_BG = new Border { Name = "DPI_5_BG" };
            Textblock_DPI_5_ALL = new TextBlock { Name = "Textblock_DPI_5_ALL" };
            DPL_5_All_Value = new WrapPanel { Name = "DPL_5_All_Value" };
            DPL_5_All_Value.Children.Add(Textblock_DPI_5_ALL);
            RadioButton_DPI_5 = new RadioButton { Name = "RadioButton_DPI_5" };
            RadioButton_DPI_5.Checked += RadioButton_DPI_5_Checked;
            RadioButton_DPI_5.Unchecked += RadioButton_DPI_5_Unchecked;
            RadioButton_DPI_5.MouseEnter += RadioButton_DPI_5_MouseEnter;
            RadioButton_DPI_5.MouseLeave += RadioButton_DPI_5_MouseLeave;

            DPIAll = new Canvas { Name = "DPIAll" };
            DPI_ALL_Down = new Button { Name = "DPI_ALL_Down" };
            DPI_ALL_Down.Click += DPI_ALL_Down_Click;
            Slider_DPI_All_NEW = new Slider { Name = "Slider_DPI_All_NEW" };
            Slider_DPI_All_NEW.ValueChanged += Slider_DPI_All_NEW_ValueChanged;
            DPI_ALL_UP = new Button { Name = "DPI_ALL_UP" };
            DPI_ALL_UP.Click += DPI_ALL_UP_Click;
            DPI_All_SliderValue = new TextBox { Name = "DPI_All_SliderValue" };
            DPI_All_SliderValue.TextChanged += DPI_All_SliderValue_TextChanged;
            DPI_All_SliderValue.PreviewKeyDown += DPI_All_SliderValue_PreviewKeyDown;
            DPI_All_SliderValue.PreviewTextInput += DPI_All_SliderValue_PreviewTextInput;
            DPI_All_SliderValue.SelectionChanged += DPI_All_SliderValue_SelectionChanged;
            DPI_All_SliderValue.GotFocus += DPI_All_SliderValue_GotFocus;
            DPI_All_SliderValue.LostFocus += DPI_All_SliderValue_LostFocus;
            Caret_DPI = new Border { Name = "Caret_DPI" };
            CaretStoryBoard_DPI = new BeginStoryboard { Name = "CaretStoryBoard_DPI", Storyboard = new Storyboard() };
            DPIAll.Children.Add(DPI_ALL_Down);
            DPIAll.Children.Add(Slider_DPI_All_NEW);
            DPIAll.Children.Add(DPI_ALL_UP);
            DPIAll.Children.Add(DPI_All_SliderValue);
            DPIAll.Children.Add(Caret_DPI);

            ComboBox_PollingRateSwitch = new ComboBox { Name = "ComboBox_PollingRateSwitch" };
            ComboBox_PollingRateSwitch.SelectionChanged += ComboBox_PollingRateSwitch_SelectionChanged;
            ComboBox_PollingRateSwitch.PreviewMouseWheel += ComboBox_PollingRateSwitch_PreviewMouseWheel;
            Textbolck_LiftSwitch = new TextBlock { Name = "Textbolck_LiftSwitch" };
            ComboBox_LiftSwitch = new ComboBox { Name = "ComboBox_LiftSwitch" };
            ComboBox_LiftSwitch.SelectionChanged += ComboBox_LiftSwitch_SelectionChanged;
            ComboBox_LiftSwitch.PreviewMouseWheel += ComboBox_LiftSwitch_PreviewMouseWheel;
            Textbolck_AngleSnap = new TextBlock { Name = "Textbolck_AngleSnap" };
            CheckBox_AngleSnap = new CheckBox { Name = "CheckBox_AngleSnap" };
            CheckBox_AngleSnap.Checked += CheckBox_AngleSnap_Checked;
            CheckBox_AngleSnap.Unchecked += CheckBox_AngleSnap_Unchecked;
            Button sensorHintButton = new Button();
            sensorHintButton.MouseEnter += Button_MouseEnter;
            sensorHintButton.MouseLeave += Button_MouseLeave;
            Sensor_Hint = new Border { Name = "Sensor_Hint" };
            Sensor_Hint_W = new Border { Name = "Sensor_Hint_W" };

            Canvas_Sensor.Children.Add(DPI_1_BG);
            Canvas_Sensor.Children.Add(DPL_1_All_Value);
            Canvas_Sensor.Children.Add(RadioButton_DPI_1);
            Canvas_Sensor.Children.Add(DPI_Line_12);
            Canvas_Sensor.Children.Add(DPI_2_BG);
            Canvas_Sensor.Children.Add(DPL_2_All_Value);
            Canvas_Sensor.Children.Add(RadioButton_DPI_2);
            Canvas_Sensor.Children.Add(DPI_Line_23);
            Canvas_Sensor.Children.Add(DPI_3_BG);
            Canvas_Sensor.Children.Add(DPL_3_All_Value);
            Canvas_Sensor.Children.Add(RadioButton_DPI_3);
            Canvas_Sensor.Children.Add(DPI_Line_34);
            Canvas_Sensor.Children.Add(DPI_4_BG);
            Canvas_Sensor.Children.Add(DPL_4_All_Value);
            Canvas_Sensor.Children.Add(RadioButton_DPI_4);
            Canvas_Sensor.Children.Add(DPI_Line_45);
            Canvas_Sensor.Children.Add(DPI_5_BG);
            Canvas_Sensor.Children.Add(DPL_5_All_Value);
            Canvas_Sensor.Children.Add(RadioButton_DPI_5);
            Canvas_Sensor.Children.Add(DPIAll);
            Canvas_Sensor.Children.Add(ComboBox_PollingRateSwitch);
            Canvas_Sensor.Children.Add(Textbolck_LiftSwitch);
            Canvas_Sensor.Children.Add(ComboBox_LiftSwitch);
            Canvas_Sensor.Children.Add(Textbolck_AngleSnap);
            Canvas_Sensor.Children.Add(CheckBox_AngleSnap);
            Canvas_Sensor.Children.Add(sensorHintButton);
            Canvas_Sensor.Children.Add(Sensor_Hint);
            Canvas_Sensor.Children.Add(Sensor_Hint_W);

            // Power page
            Canvas_POWER = new Canvas { Name = "Canvas_POWER" };
            Canvas_LEDSleepMode = new Canvas { Name = "Canvas_LEDSleepMode" };
            CheckBox_LEDSleepMode = new CheckBox { Name = "CheckBox_LEDSleepMode" };
            CheckBox_LEDSleepMode.Checked += CheckBox_LEDSleepMode_Checked;
            CheckBox_LEDSleepMode.Unchecked += CheckBox_LEDSleepMode_Unchecked;
            Canvas_LEDSleepMode.Children.Add(CheckBox_LEDSleepMode);
            UI_POEWR_Right_Line = new System.Windows.Shapes.Rectangle { Name = "UI_POEWR_Right_Line" };
            UI_LBOSD_Textblock = new TextBlock { Name = "UI_LBOSD_Textblock" };
            CheckBox_LowbatteryOSD = new CheckBox { Name = "CheckBox_LowbatteryOSD" };
            CheckBox_LowbatteryOSD.Checked += CheckBox_LowbatteryOSD_Checked;
            CheckBox_LowbatteryOSD.Unchecked += CheckBox_LowbatteryOSD_Unchecked;
            Textblock_OSDOpacitySetting = new TextBlock { Name = "Textblock_OSDOpacitySetting" };
            Button_OSDOpacitySetting = new Button { Name = "Button_OSDOpacitySetting" };
            Button_OSDOpacitySetting.Click += Button_OSDOpacitySetting_Click;
            Textblock_OSDAlertSetting = new TextBlock { Name = "Textblock_OSDAlertSetting" };
            Button_OSDAlertSetting = new Button { Name = "Button_OSDAlertSetting" };
            Button_OSDAlertSetting.Click += Button_OSDAlertSetting_Click;
            OSD_Alert_Message = new Border { Name = "OSD_Alert_Message" };

            Timebox_30 = new TextBox { Name = "Timebox_30" };
            Timebox_30.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_30.GotFocus += Timebox_30_GotFocus;
            Timebox_30.LostFocus += Timebox_30_LostFocus;
            Timebox_30.SelectionChanged += Timebox_30_SelectionChanged;
            Caret_30 = new Border { Name = "Caret_30" };
            CaretStoryBoard_30 = new BeginStoryboard { Name = "CaretStoryBoard_30", Storyboard = new Storyboard() };

            Timebox_20 = new TextBox { Name = "Timebox_20" };
            Timebox_20.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_20.GotFocus += Timebox_20_GotFocus;
            Timebox_20.LostFocus += Timebox_20_LostFocus;
            Timebox_20.SelectionChanged += Timebox_20_SelectionChanged;
            Caret_20 = new Border { Name = "Caret_20" };
            CaretStoryBoard_20 = new BeginStoryboard { Name = "CaretStoryBoard_20", Storyboard = new Storyboard() };

            Timebox_10 = new TextBox { Name = "Timebox_10" };
            Timebox_10.PreviewKeyDown += Timebox_PreviewKeyDown;
            Timebox_10.GotFocus += Timebox_10_GotFocus;
            Timebox_10.LostFocus += Timebox_10_LostFocus;
            Timebox_10.SelectionChanged += Timebox_10_SelectionChanged;
            Caret_10 = new Border { Name = "Caret_10" };
            CaretStoryBoard_10 = new BeginStoryboard { Name = "CaretStoryBoard_10", Storyboard = new Storyboard() };

            Slider_OSD_Opacity = new Slider { Name = "Slider_OSD_Opacity" };
            Slider_OSD_Opacity.ValueChanged += Slider_OSD_Opacity_ValueChanged;
            OSDOpacity_Popup = new Border { Name = "OSDOpacity_Popup", Child = Slider_OSD_Opacity };
            Button powerHintButton = new Button();
            powerHintButton.MouseEnter += Button_MouseEnter;
            powerHintButton.MouseLeave += Button_MouseLeave;
            Power_Hint_WD = new Border { Name = "Power_Hint_WD" };
            Power_Hint_W = new Border { Name = "Power_Hint_W" };

            Canvas_POWER.Children.Add(Canvas_LEDSleepMode);
            Canvas_POWER.Children.Add(UI_POEWR_Right_Line);
            Canvas_POWER.Children.Add(UI_LBOSD_Textblock);
            Canvas_POWER.Children.Add(CheckBox_LowbatteryOSD);
            Canvas_POWER.Children.Add(Textblock_OSDOpacitySetting);
            Canvas_POWER.Children.Add(Button_OSDOpacitySetting);
            Canvas_POWER.Children.Add(Textblock_OSDAlertSetting);
            Canvas_POWER.Children.Add(Button_OSDAlertSetting);
            Canvas_POWER.Children.Add(OSD_Alert_Message);
            Canvas_POWER.Children.Add(Timebox_30);
            Canvas_POWER.Children.Add(Caret_30);
            Canvas_POWER.Children.Add(Timebox_20);
            Canvas_POWER.Children.Add(Caret_20);
            Canvas_POWER.Children.Add(Timebox_10);
            Canvas_POWER.Children.Add(Caret_10);
            Canvas_POWER.Children.Add(OSDOpacity_Popup);
            Canvas_POWER.Children.Add(powerHintButton);
            Canvas_POWER.Children.Add(Power_Hint_WD);
            Canvas_POWER.Children.Add(Power_Hint_W);

            // Macro setting
            Canvas_MacroSetting = new Canvas { Name = "Canvas_MacroSetting" };
            MacroSettingBorder = new Border { Name = "MacroSettingBorder", Child = Canvas_MacroSetting };
            Button_Back = new Button { Name = "Button_Back" };
            Button_Back.Click += Button_Back_Click;
            Button_Macro_Import = new Button { Name = "Button_Macro_Import" };
            Button_Macro_Import.Click += Button_Import_Click;
            Button_Macro_Export = new Button { Name = "Button_Macro_Export" };
            Button_Macro_Export.Click += Button_Export_Click;
            RadioButton_RecordDelayTime = new RadioButton { Name = "RadioButton_RecordDelayTime" };
            RadioButton_AssignDelayTime = new RadioButton { Name = "RadioButton_AssignDelayTime" };
            RadioButton_AssignDelayTime.Checked += RadioButton_AssignDelayTime_Checked;
            RadioButton_AssignDelayTime.Unchecked += RadioButton_AssignDelayTime_UnChecked;
            TextBox_AssignDelayTime = new TextBox { Name = "TextBox_AssignDelayTime" };
            TextBox_AssignDelayTime.GotFocus += TextBox_GotFocus;
            TextBox_AssignDelayTime.LostFocus += TextBox_LostFocus;
            TextBox_AssignDelayTime.PreviewMouseLeftButtonDown += TextBox_AssignDelayTime_PreviewMouseLeftButtonDown;
            TextBox_AssignDelayTime.PreviewKeyDown += TextBox_PreviewKeyDown;
            TextBox_AssignDelayTime.PreviewKeyUp += TextBox_PreviewKeyUp;
            CommandManager.AddPreviewExecutedHandler(TextBox_AssignDelayTime, TextBox_PreviewExecuted_CtrlV);
            TextBox_AssignDelayTime.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            TextBox_AssignDelayTime.TextChanged += TextBox_AssignDelayTime_TextChanged;
            TextBox_AssignDelayTime.SelectionChanged += TextBox_SelectionChanged;
            Text_ms = new TextBlock { Name = "Text_ms" };
            ListView_MacroSetting = new ListView { Name = "ListView_MacroSetting" };
            ListView_MacroSetting.PreviewMouseLeftButtonUp += ListView_MacroSetting_PreviewMouseLeftButtonUp;
            ListView_MacroSetting.Loaded += ListView_MacroSetting_Loaded;
            ListView_MacroSetting.SelectionChanged += ListView_MacroSetting_SelectionChanged;
            sss = new ScrollViewer { Name = "sss", Content = ListView_MacroSetting };
            sss.PreviewMouseWheel += sss_PreviewMouseWheel;
            MacroButton_UpLine = new Button { Name = "MacroButton_UpLine" };
            MacroButton_UpLine.Click += Button_UpLine_Click;
            MacroButton_DownLine = new Button { Name = "MacroButton_DownLine" };
            MacroButton_DownLine.Click += Button_DownLine_Click;
            MacroButton_DeleteLine = new Button { Name = "MacroButton_DeleteLine" };
            MacroButton_DeleteLine.Click += Button_DeleteLine_Click;
            Button_Default = new Button { Name = "Button_Default" };
            Button_Default.Click += Button_Reset_Click;
            testBox = new TextBox { Name = "testBox" };
            testBox.KeyDown += testBox_KeyDown;
            Macro_Apply = new Button { Name = "Macro_Apply" };
            Macro_Apply.Click += Button_MacroApply_Click;
            Canvas_MacroSetting.Children.Add(Button_Back);
            Canvas_MacroSetting.Children.Add(Button_Macro_Import);
            Canvas_MacroSetting.Children.Add(Button_Macro_Export);
            Canvas_MacroSetting.Children.Add(RadioButton_RecordDelayTime);
            Canvas_MacroSetting.Children.Add(RadioButton_AssignDelayTime);
            Canvas_MacroSetting.Children.Add(TextBox_AssignDelayTime);
            Canvas_MacroSetting.Children.Add(Text_ms);
            Canvas_MacroSetting.Children.Add(sss);
            Canvas_MacroSetting.Children.Add(MacroButton_UpLine);
            Canvas_MacroSetting.Children.Add(MacroButton_DownLine);
            Canvas_MacroSetting.Children.Add(MacroButton_DeleteLine);
            Canvas_MacroSetting.Children.Add(Button_Default);
            Canvas_MacroSetting.Children.Add(testBox);
            Canvas_MacroSetting.Children.Add(Macro_Apply);

            // Apply buttons
            Button_Apply = new Button { Name = "Button_Apply" };
            Button_Apply.Click += Button_Apply_Click;
            Sensor_Apply = new Button { Name = "Sensor_Apply" };
            Sensor_Apply.Click += Sensor_Apply_Click;
            POWER_Apply = new Button { Name = "POWER_Apply" };
            POWER_Apply.Click += POWER_Apply_Click;

            CheckBox_MacroRecord = new CheckBox { Name = "CheckBox_MacroRecord" };
            CheckBox_MacroRecord.Checked += CheckBox_MacroRecord_Checked;
            CheckBox_MacroRecord.Unchecked += CheckBox_MacroRecord_Unchecked;
            _Border = new Border { Name = "_Border", Child = CheckBox_MacroRecord };
            Border_Disable = new Border { Name = "Border_Disable" };

            // Profile and macro rename
            StackPanel_Rename = new StackPanel { Name = "StackPanel_Rename" };
            ComboBox_Profile = new ComboBox { Name = "ComboBox_Profile" };
            ComboBox_Profile.SelectionChanged += ComboBox_Profile_SelectionChanged;
            Button_Rename = new CheckBox { Name = "Button_Rename" };
            Button_Rename.Checked += CheckBox_Rename_Checked;
            Button_Rename.Unchecked += CheckBox_Rename_Unchecked;
            TextBox_Rename = new TextBox { Name = "TextBox_Rename" };
            TextBox_Rename.SelectionChanged += TextBox_SelectionChanged;
            TextBox_Rename.GotFocus += TextBox_Rename_GotFocus;
            TextBox_Rename.PreviewKeyDown += TextBox_Rename_PreviewKeyDown;
            CommandManager.AddPreviewExecutedHandler(TextBox_Rename, TextBox_PreviewExecuted_CtrlV);
            TextBox_Rename.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            TextBox_Rename.LostFocus += TextBox_Rename_LostFocus;
            Border_Disable_Rename = new Border { Name = "Border_Disable_Rename" };
            CheckBox_RenameMacro = new CheckBox { Name = "CheckBox_RenameMacro" };
            CheckBox_RenameMacro.Checked += CheckBox_RenameMacro_Checked;
            CheckBox_RenameMacro.Unchecked += CheckBox_RenameMacro_Unchecked;
            Border_Disable_RenameMacro = new Border { Name = "Border_Disable_RenameMacro" };
            TextBox_RenameMacro = new TextBox { Name = "TextBox_RenameMacro" };
            TextBox_RenameMacro.SelectionChanged += TextBox_SelectionChanged;
            TextBox_RenameMacro.GotFocus += TextBox_RenameMacro_GotFocus;
            TextBox_RenameMacro.PreviewKeyDown += TextBox_RenameMacro_PreviewKeyDown;
            CommandManager.AddPreviewExecutedHandler(TextBox_RenameMacro, TextBox_PreviewExecuted_CtrlV);
            TextBox_RenameMacro.PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
            TextBox_RenameMacro.LostFocus += TextBox_RenameMacro_LostFocus;
            StackPanel_Rename.Children.Add(ComboBox_Profile);
            StackPanel_Rename.Children.Add(Button_Rename);
            StackPanel_Rename.Children.Add(TextBox_Rename);
            StackPanel_Rename.Children.Add(Border_Disable_Rename);
            StackPanel_Rename.Children.Add(CheckBox_RenameMacro);
            StackPanel_Rename.Children.Add(Border_Disable_RenameMacro);
            StackPanel_Rename.Children.Add(TextBox_RenameMacro);

            Label_Version = new TextBlock { Name = "Label_Version" };
            BottomLine = new Border { Name = "BottomLine" };
            Mouse_Label = new TextBlock { Name = "Mouse_Label" };
            Border_Caret = new Border { Name = "Border_Caret" };
            CaretStoryBoard = new BeginStoryboard { Name = "CaretStoryBoard", Storyboard = new Storyboard() };

            // Loading popup
            UI_Popup_LoadImage = new Grid { Name = "UI_Popup_LoadImage" };
            UI_ScanImage = new System.Windows.Controls.Image { Name = "UI_ScanImage" };
            UI_ScanImage.IsVisibleChanged += UI_ScanImage_IsVisibleChanged;
            UI_Popup_LoadImage.Children.Add(UI_ScanImage);

            root.Children.Add(Canvas_PopContent);
            root.Children.Add(Canvas_Commands_MainItem);
            root.Children.Add(Canvas_Button);
            root.Children.Add(Canvas_MouseButtons);
            root.Children.Add(Canvas_Multimedia);
            root.Children.Add(Canvas_DPIButton);
            root.Children.Add(Canvas_Macro);
            root.Children.Add(Canvas_Sensor);
            root.Children.Add(Canvas_POWER);
            root.Children.Add(MacroSettingBorder);
            root.Children.Add(Button_Apply);
            root.Children.Add(Sensor_Apply);
            root.Children.Add(POWER_Apply);
            root.Children.Add(_Border);
            root.Children.Add(Border_Disable);
            root.Children.Add(StackPanel_Rename);
            root.Children.Add(Label_Version);
            root.Children.Add(BottomLine);
            root.Children.Add(Mouse_Label);
            root.Children.Add(Border_Caret);
            root.Children.Add(UI_Popup_LoadImage);

            Content = root;
        }

        #endregion
    }
}
