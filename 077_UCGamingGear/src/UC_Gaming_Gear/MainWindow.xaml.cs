using GroupItem = RalleRix.GroupItem;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Gaming_Gear.PELRAVELGamePadModels;
using CS_CommonAPI;
using System.Management;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO.Ports;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using Cursor = System.Windows.Input.Cursor;
using Cursors = System.Windows.Input.Cursors;
using Path = System.IO.Path;
using Timer = System.Windows.Forms.Timer;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CancelIoEx(IntPtr hFile, IntPtr lpOverlapped);

        [DllImport("User32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, uint Flags);

        [DllImport("User32.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool UnregisterPowerSettingNotification(IntPtr RegistrationHandle);

        [System.Runtime.InteropServices.DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public extern static bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);
        /// <summary>
        /// This returns one entry per row of Win32_USBControllerDevice, built from its Dependent
        /// path. A device with several interfaces or a hub can appear several times.
        /// </summary>
        private List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;
            // The searcher is disposed as soon as Get returns. The collection is enumerated and
            // disposed separately afterwards.
            using (var searcher = new ManagementObjectSearcher(@"Select * From Win32_USBControllerDevice"))
                collection = searcher.Get();

            foreach (var device in collection)
            {
                devices.Add(new USBDeviceInfo(
                    (string)device.GetPropertyValue("Dependent")));
            }

            collection.Dispose();
            return devices;
        }
        /// <summary>
        /// This rebuilds SupportList_Dic from the lines of the support file that contain a comma.
        /// The first field is the key and the second is the value. For a duplicate key the first
        /// line wins, and any fields after the second are ignored.
        /// </summary>
        public void InitSupportList()
        {
            try
            {
                SupportList_Dic.Clear();
                foreach (string DeviceID in SupportList_ProgramData)
                {
                    if (DeviceID.Contains(","))
                    {
                        string[] NewArray = DeviceID.Split(',');
                        if (!SupportList_Dic.Keys.Contains(NewArray[0])) SupportList_Dic.Add(NewArray[0], NewArray[1]);
                    }
                }
            }
            catch
            {
            }
        }
        bool bShow = true;
        public System.Windows.Controls.UserControl UserControl_DevicePage;
        public ScanCodeToHID Scan2Hid = new ScanCodeToHID();
        public DateTime beginTime = DateTime.Now;
        public DateTime endTime;
        /// <summary>
        /// Both paths sit on the root of the drive that holds the Windows system folder, not on a
        /// fixed drive letter.
        /// </summary>
        public string GearPath = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\";
        public string FWUpdateFolder = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\Update\";
        public bool LowBatteryCurrentDevice = false;
        public bool bUpdate = false;
        public HwndSource hwndSource;
        private IntPtr Hwnd = IntPtr.Zero;
        private IntPtr LBOSD_Hwnd = IntPtr.Zero;
        const int WM_INPUT = 0x00FF;
        public bool bGM70Connect = true;
        public bool GM6070_Power = false;
        public bool bIsSTRIKE700_BatteryPolling = true;
        public Dictionary<string, string> SupportList_Dic = new Dictionary<string, string>();
        /// <summary>
        /// This is read once when the control is constructed. Changes to the file are not seen
        /// until a new instance is created.
        /// </summary>
        public List<string> SupportList_ProgramData = C_File.GetFileContent_List(DataCenter.PlatformInfo.Path_ProgramData + "\\PELRAVEL Center\\Data\\Gaming Gear_DeviceID.dat");
        public List<string> DeviceList = new List<string>();
        public string bUpdateDevice = "";
        public string ShowMessage = "";
        private bool bLoadGM08 = true;
        private bool bLoadDM07 = true;
        private Thread Thread_BatteryTimer;
        private Thread Thread_BatteryTimer_GM31W;
        private Thread Thread_BatteryTimer_GM41W;
        private Thread Thread_BatteryTimer_GM41W_STALKER2;
        private Thread Thread_BatteryInput_GM51W;
        private Thread Thread_BatteryTimer_GH50W;
        private Thread Thread_BatteryTimer_VERSA3008K;
        private Thread Thread_BatteryTimer_VERSA5008K;
        private Thread Thread_BatteryTimer_VERSA300ELITE;
        private Thread Thread_BatteryTimer_VERSA300ELITE_MLG;
        private Thread Thread_BatteryTimer_VERSAPROW;
        private Thread Thread_BatteryTimer_STRIKEPRO;
        public Thread Thread_BatteryTimer_GamePadProWireless;
        public Thread Thread_BatteryTimer_GC300W;
        private Thread Thread_ListTimer;
        private Timer _viewClock_LOOP;
        private Timer _viewClock_LOOP_GM51W;
        private Timer _viewClock_LOOP_GM41W;
        private Timer _viewClock_LOOP_GM41W_STALKER2;
        private Timer _viewClock_LOOP_GH50W;
        private Timer _viewClock_LOOP_VERSA3008K;
        private Timer _viewClock_LOOP_VERSA300ELITE;
        private Timer _viewClock_LOOP_VERSA300ELITE_MLG;
        private Timer _viewClock_LOOP_STRIKEPRO;
        private Timer _viewClock_LOOP_VERSAPRO;


        private RawInputDeviceStruct _RDS;
        private FloatingOSDWindow _osd;


        public double WorkAreaWidth;
        public double WorkAreaHeight;
        //============= Description Body =============

#if OTHER_VERSION
        public enum EnumDeviceType
        {
            // Headset
            Headset_GH5070, //0
            Headset_GH61, //1
            Headset_Immerse_GH40_ENC, //2
            Headset_GH50W, //3
            Headset_Immerse_Maestro300, //4
            // Mouse
            Mouse_GM08, //5
            Mouse_GM11, //6
            Mouse_GM20, //7
            Mouse_GM30, //8
            Mouse_GM50, //9
            Mouse_GM60_70, //10
            Mouse_GM20Elite, //11
            Mouse_GM41, //12
            Mouse_GM41W, //13
            Mouse_GM31_GM31W, //14
            Mouse_GM51W, //15
            Mouse_GM51, //16
            Mouse_ProZero, //17
            Mouse_GM41W_STALKER2, //18
            Mouse_VERSA300ELITE, //19 
            Mouse_VERSA300ELITE_MLG, //20
            Mouse_VERSA3008K, //21
            Mouse_VERSA5008K, //22
            Mouse_VERSAPROW, //23
            // Keyboard
            Keyboard_GK50, //24
            Keyboard_GK7080, //25
            Keyboard_GK70, //26
            Keyboard_GK80, //27
            Keyboard_GK50LP, //28 
            Keyboard_GK50Elite, //29
            Keyboard_GK50LPTKL, //30
            Keyboard_GK71Sonic, //31
            Keyboard_STRIKE, //32
            Keyboard_STRIKE700, //33 
            Keyboard_GK41, //34
            Keyboard_GK41_STALKER2, //35
            // GamePad
            GamePad_ForceProWireless, //36
            GamePad_GC300W,           //37
            // HUB
            HUB_B905D, //38
            // Thunderbolt Touch Panel
            TBTouchPanel_B922, //39
            AIHMI_Type,//40
            //GK41_CLASSIC 41
            Keyboard_GK41_CLASSIC,//41
            //GM61
            Mouse_GM61,//42
            // Gaming_Link
            Headset_GH30, //43
            Headset_GH40, //44
            Mouse_GM51_Lance, //45
            Mouse_Marlin, //46
            Mouse_C564, //47
            Mouse_VERSA300, //48 
            Mouse_VERSA300Original, //49 
            Mouse_VERSA500W, //50 
            Mouse_X580, //51
            Mouse_X590, //52
            Mouse_X590S, //53
            Mouse_X580OEM, //54
            Mouse_X590Slim, //55
            Mouse_GM41OEM, //56
            Mouse_GM41_Jumptop, //57
            Keyboard_GK751, //58
            Keyboard_StrikeCRW, //59
            Keyboard_Strike500W, //60
            Keyboard_Strike500, //61
            Keyboard_StrikeE500, //62
            Keyboard_StrikePRO, //63
            Keyboard_GK41_Cameo, //64
            Keyboard_GK751OEM, //65
            Keyboard_GK41SOL01, //66
            Keyboard_GK41SOL05, //67
            Keyboard_GK71Sonic_MysticLight, //68
            Keyboard_Strike600, //69
            Keyboard_Strike600W, //70
            Keyboard_Strike600W_MysticLight, //71
            //MEG381
            MEG381_X381, //72
            //KC013
            KC013_B922_Blue, //73
            KC013_B922_MonacoBlue, //74
            KC013_B922_MonacoGoldVar1, //75
            KC013_B922_MonacoGoldVar2, //76
            KC013_B922_MonacoRed, //77
            //I8 WEIH AIHMI
            DragonRider_WEIH_AIHMI, //78
            Mouse_VERSA5008KMonaco, // 79
            Mouse_VERSA5008KPromise, // 80
            Headset_Maestro300Monaco, // 81
            Headset_DeepAfterburnerMonaco, // 82
            Headset_Imperator500Mystic, // 83
            Headset_Immerse_BloodHunt_Maestro500, // 84
            Mouse_M4STALKER, // 85
            Mouse_CLUTCH_GM61_Mystic,//86
            Mouse_CLUTCH_GM11_MysticLight,//87
            Mouse_CLUTCH_GM61PRO_LEAGUEOFLEGENDS_Mystic,//88
            Keyboard_StrikeE100,//89,
            DragonRider_KC568, //90
            Keyboard_StrikeE100_ACID_GREEN, //91,
            Keyboard_StrikeE100_VARIANT_3, //92,
            DragonRider_KC568_ACID_GREEN, //93
            DragonRider_KC568_VARIANT3, //94
            Headset_Clutch400Mystic, // 95
            Mouse_GM08_NightRaider, //96
            Mouse_GM61_1, //97
            Mouse_GM41WMLG, //98
            Headset_Maestro300MH, //99
            Keyboard_GK751JJK, //100
            Keyboard_GK751GK40SONGHWA, //101
            Mouse_GM08_MLG, //102
            Keyboard_GK751_MLG, //103
            Headset_Immerse_BloodHunt_Maestro500MLG,//104,
            Mouse_GM41W_MLGS, //105
            Mouse_VERSA300Elite_MLGS, //106
            Mouse_VERSA300Elite_MLG_MLGS, //107
            Headset_DRAGONRIDER, //108
            Keyboard_KC568, //109
            Headset_DRAGONRIDERMON, //110
            Keyboard_KC568MON,
            /// <summary>
            /// Error marks that no device is selected. release and the empty-scan branch set it.
            /// </summary>
            Error
        }
#endif
        public EnumDeviceType DeviceType;
        //============= Description Headset =============
#if OTHER_VERSION
        public enum EnumHeadsetType
        {
            Headset_GH5070, //0
            Headset_GH61, //1
            Headset_Immerse_GH40_ENC, //2
            Headset_GH50W, //3
            Headset_Immerse_Maestro300, //4
            Headset_GH30,
            Headset_GH40,
            Headset_Maestro300Monaco,
            Headset_DeepAfterburnerMonaco,
            Headset_Imperator500Mystic,
            Headset_Immerse_BloodHunt_Maestro500,
            Headset_Immerse_BloodHunt_Maestro500MLG,
            HEadset_Clutch400Mystic,
            Headset_Maestro300MH,
            Headset_DRAGONRIDER,
            Headset_DRAGONRIDERMON
        }
#endif
        public List<EnumHeadsetType> HeadsetList = new List<EnumHeadsetType>();
        public EnumHeadsetType HeadsetType;
        public EnumHeadsetType HeadsetType_temp;
        public Class_Headset_GH5070 Device_Headset_GH5070;
        public Class_Headset_GH61 Device_Headset_GH61;
        public Class_Headset_GH40_ENC Device_Headset_GH40ENC;
        public Class_Headset_GH50W Device_Headset_GH50W;
        public Class_Headset_Maestro300 Device_Headset_Maestro300;

        //============= Description Mouse =============
#if OTHER_VERSION
        public enum EnumMouseType
        {
            Mouse_GM08, //0
            Mouse_GM11, //1
            Mouse_GM20, //2
            Mouse_GM30, //3
            Mouse_GM50, //4
            Mouse_GM60_70, //5
            Mouse_GM20Elite, //6
            Mouse_GM41, //7
            Mouse_GM41W, //8
            Mouse_GM31_GM31W, //9
            Mouse_GM51W, //10
            Mouse_GM51, //11
            Mouse_ProZero, //12
            Mouse_GM41W_STALKER2, //13 
            Mouse_VERSA300ELITE, //14 
            Mouse_VERSA300ELITE_MLG, //15
            Mouse_VERSA3008K, //16
            Mouse_VERSA5008K, //17
            Mouse_VERSAPROW, //18
            Mouse_GM61, //19
            Mouse_GM51_Lance, //20
            Mouse_Marlin, //21
            Mouse_C564, //22
            Mouse_VERSA300, //23 
            Mouse_VERSA300Original, //24 
            Mouse_VERSA500W, //25 
            Mouse_X580, //26
            Mouse_X590, //27
            Mouse_X590S, //28
            Mouse_X580OEM, //29
            Mouse_X590Slim, //30
            Mouse_GM41OEM, //31
            Mouse_GM41_Jumptop, //32
            Mouse_VERSA5008KMonaco, // 33
            Mouse_VERSA5008KPromise, // 34
            Mouse_M4STALKER, //35
            Mouse_CLUTCH_GM61_Mystic,//36
            Mouse_CLUTCH_GM11_MysticLight,//37
            Mouse_CLUTCH_GM61PRO_LEAGUEOFLEGENDS_Mystic,//38
            Mouse_GM08_NightRaider,//39
            Mouse_GM61_1, //40
            Mouse_GM41WMLG, //41
            Mouse_GM08_MLG, //42
            Mouse_GM41W_MLGS, //43
            Mouse_VERSA300Elite_MLGS, //44
            Mouse_VERSA300Elite_MLG_MLGS //45
        }
#endif
        public List<EnumMouseType> MouseList = new List<EnumMouseType>();
        public EnumMouseType MouseType;
        public EnumMouseType MouseType_temp;
        public Class_Mouse_GM08 Device_Mouse_GM08;
        public Class_Mouse_GM11 Device_Mouse_GM11;
        public Class_Mouse_GM20 Device_Mouse_GM20;
        public Class_Mouse_GM30 Device_Mouse_GM30;
        public Class_Mouse_GM50 Device_Mouse_GM50;
        public Class_Mouse_GM6070 Device_Mouse_GM6070;
        public Class_Mouse_GM20Elite Device_Mouse_GM20Elite;
        public Class_Mouse_GM41 Device_Mouse_GM41;
        public Class_Mouse_GM41W Device_Mouse_GM41W;
        public Class_Mouse_GM31_GM31W Device_Mouse_GM31_GM31W;
        public Class_Mouse_GM51W Device_Mouse_GM51W;
        public Class_Mouse_GM51 Device_Mouse_GM51;
        public Class_Mouse_ProZero Device_Mouse_ProZero;
        public Class_Mouse_GM41W_STALKER2 Device_Mouse_GM41W_STALKER2;
        public Class_Mouse_VERSA300Elite Device_Mouse_VERSA300Elite;
        public Class_Mouse_VERSA300Elite_MLG Device_Mouse_VERSA300Elite_MLG;
        public Class_Mouse_VERSA3008K Device_Mouse_VERSA3008K;
        public Class_Mouse_VERSA5008K Device_Mouse_VERSA5008K;
        public Class_Mouse_PELRAVELProtocol Device_Mouse_VERSAPROW;
        //============= Description Keyboard =============
#if OTHER_VERSION
        public enum EnumKeyboardType
        {
            Keyboard_GK50, //0
            Keyboard_GK7080, //1
            Keyboard_GK50LP, //2
            Keyboard_GK50Elite, //3
            Keyboard_GK50LPTKL, //4
            Keyboard_GK71Sonic, //5
            Keyboard_StrikeEspoirs, //6
            Keyboard_STRIKE, //7
            Keyboard_STRIKE700_1, //8
            Keyboard_STRIKE700_2, //9
            Keyboard_STRIKE700_3, //10
            Keyboard_STRIKE700_4, //11
            Keyboard_STRIKE700_5, //12
            Keyboard_STRIKE700_6, //13
            Keyboard_GK41, //14
            Keyboard_GK41_STALKER2, //15
            Keyboard_GK751, //16
            Keyboard_StrikeCRW, //17
            Keyboard_Strike500W, //18
            Keyboard_Strike500, //19
            Keyboard_StrikeE500, //20
            Keyboard_StrikePRO, //21
            Keyboard_GK41_Cameo, //22
            Keyboard_GK751OEM, //23
            Keyboard_GK41SOL01, //24
            Keyboard_GK41SOL05, //25
            Keyboard_GK71Sonic_MysticLight, //26 
            Keyboard_Strike600, //27 
            Keyboard_Strike600W, //28 
            Keyboard_Strike600W_MysticLight, //29
            Keyboard_StrikeE100, // 30
            Keyboard_StrikeE100_ACID_GREEN, //31
            Keyboard_StrikeE100_VARIANT_3, //32
            Keyboard_GK41_CLASSIC, // 33
            Keyboard_GK751GK40SONGHWA, //34
            Keyboard_GK751JJK, //35
            Keyboard_GK50LP_GK751_MLG, //36
            Keyboard_StrikePRO_E510, //37
            Keyboard_StrikePRO_E511, //38
            Keyboard_GK50LP_ROSTI, //39
            Keyboard_KC568_1, //40
            Keyboard_KC568_2, //41
            Keyboard_KC568SP_1, //42
            Keyboard_KC568SP_2
        }
#endif
        public List<EnumKeyboardType> KeyboardList = new List<EnumKeyboardType>();
        public EnumKeyboardType KeyboardType = EnumKeyboardType.Keyboard_GK50;
        public EnumKeyboardType KeyboardType_temp = EnumKeyboardType.Keyboard_GK50;
        public Class_Keyboard_GK50 Device_Keyboard_GK50;
        public Class_Keyboard_GK7080 Device_Keyboard_GK7080;
        public Class_Keyboard_GK7080 Device_Keyboard_GK70;
        public Class_Keyboard_GK7080 Device_Keyboard_GK80;
        public Class_Keyboard_GK50LP_All Device_Keyboard_GK50LP_All;
        public Class_Keyboard_GK50LP_All Device_Keyboard_GK50LP;
        public Class_Keyboard_GK50LP_All Device_Keyboard_GK50Elite;
        public Class_Keyboard_GK50LP_All Device_Keyboard_GK50LPTKL;
        public Class_Keyboard_GK50LP_All Device_Keyboard_GK71Sonic;
        public Class_Keyboard_GK50LP_All Device_Keyboard_GK41;
        public Class_Keyboard_GK50LP_All Device_Keyboard_GK41_STALKER2;
        public Class_Keyboard_PELRAVELProtocol Device_Keyboard_Strike;
        public Class_Keyboard_Strike700 Device_Keyboard_Strike700;
        //============= Description Gamepad =============
        public Class_GamePad_ForceProWireless Device_GamePad_ForceProWireless;
        public Class_GamePad_GC300 Device_GamePad_GC300W;
        public Thread Thread_Mouse;
        public Thread Thread_Keyboard;
        public Thread Thread_GamePad;
#if OTHER_VERSION
        public enum EnumGamePadType
        {
            GamePad_ForceProWireless,
            GamePad_GC300W
        }
#endif
        public List<EnumGamePadType> GamePadList = new List<EnumGamePadType>();
        public EnumGamePadType GamePadType = EnumGamePadType.GamePad_ForceProWireless;
        public EnumGamePadType GamePadType_temp = EnumGamePadType.GamePad_ForceProWireless;
        private int GetB922FWVersion_Count = 0;
        private Thread Thread_Update;
        private Thread Thread_ExeZip;
        private bool _gc300wFwUpdateRunning = false;
        /// <summary>
        /// This lock guards _gc300wFwUpdateRunning so that only one GC300W firmware update thread
        /// starts.
        /// </summary>
        private readonly object _gc300wFwUpdateLock = new object();
        private Thread Thread_B922_Update;

        bool bMessage;
        //============= Description Hub =============

        public EnumB905DType B905DType;
        public EnumB905DType B905DType_temp;
        public Class_Hub_B905D Device_B905D;
        public EnumKC013Type KC013Type;
        public EnumKC013Type KC013Type_temp;
        public EnumMEG381Type MEG381Type;
        public EnumMEG381Type MEG381Type_temp;
        public Class_TouchPanel_B922 Device_TouchPanel_B922;
        internal const ushort B922_VID = 0x1462;
        internal const ushort B922_PID = 0x922C;
        public bool UpdateByMainwindow = false;
        public EnumB922Type B922_Type;
        public EnumB922Type B922_Type_Temp;
        /// <summary>
        /// The AIHMI VID/PID are the same values as B922_VID/B922_PID, so the ID alone cannot tell
        /// these two panel types apart.
        /// </summary>
        internal const ushort AIHMI_VID = 0x1462;
        internal const ushort AIHMI_PID = 0x922C;
        public EnumAIHMIType AIHMI_Type;
        public EnumAIHMIType AIHMI_Type_Temp;
        public Enum_G_Key_Type G_Key_Type;
        public Enum_G_Key_Type G_Key_Type_temp;
        public string B922_Language = "1033";
        public string AIHMI_Language = "1033";
        const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        IntPtr registerConsoleDisplayHandle = IntPtr.Zero;
        int Old0, Old1, Old2, Old3, New0, New1, New2, New3;
        private bool NeedUpdate = false;

        //============= Description Live/USB Update =============
        private string NewVersion = "";
        private string OldVersion = "";
        private string FlashOldVersion = "";
        private string FlashNewVersion = "";
        private string Reg_LiveUpdateRelease = "";
        private System.Windows.Media.Animation.Storyboard storyboard;
        private IntPtr GM6070UpdateStart = new IntPtr(32766);
        private UC_Gaming_Gear.PELRAVELGamePadModels.EntryViewModel entry;
        string LOG_Location = $@"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\Gaming Gear";

        private bool SetbyGear = false;


        public MainWindow()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The loading overlay is shown for the whole of the cleanup and watcher start, then
        /// hidden. Failures in either step are swallowed, so the overlay is always hidden again.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                UI_Popup_LoadImage.Visibility = Visibility.Visible;
            });

            // title image
            Gaming_Setting_ic_title.Visibility = (DataCenter.PlatformInfo.UI_Platform == 3u || DataCenter.PlatformInfo.UI_Platform == 4u) ? Visibility.Visible : Visibility.Collapsed;
            Gaming_Setting_ic_title_MLG.Visibility = (DataCenter.PlatformInfo.UI_Platform == 9u) ? Visibility.Visible : Visibility.Collapsed;
            Gaming_Setting_ic_title_MH.Visibility = (DataCenter.PlatformInfo.UI_Platform == 10u) ? Visibility.Visible : Visibility.Collapsed;
            Gaming_Setting_ic_title_MLGS.Visibility = (DataCenter.PlatformInfo.UI_Platform == 13u || DataCenter.PlatformInfo.UI_Platform == 14u || DataCenter.PlatformInfo.UI_Platform == 15u || DataCenter.PlatformInfo.UI_Platform == 16u) ? Visibility.Visible : Visibility.Collapsed;
            // This sets the title offset for each platform. Platforms 15 and 16 show the MLGS
            // title but fall through to the default margin here.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 3:
                case 4:
                    UC_Title_StackPanel.Margin = new Thickness(60, -17, 0, 0);
                    break;
                case 9:
                    UC_Title_StackPanel.Margin = new Thickness(155, -17, 0, 0);
                    break;
                case 10:
                    UC_Title_StackPanel.Margin = new Thickness(210, -17, 0, 0);
                    break;
                case 13:
                case 14:
                    UC_Title_StackPanel.Margin = new Thickness(160, -20, 0, 0);
                    break;
                default:
                    UC_Title_StackPanel.Margin = new Thickness(0, -17, 0, 0);
                    break;
            }
            UC_Banner_img.Visibility = (DataCenter.PlatformInfo.UI_Platform != 10u) ? Visibility.Visible : Visibility.Collapsed;
            UC_Banner_Long_img.Visibility = (DataCenter.PlatformInfo.UI_Platform == 10) ? Visibility.Visible : Visibility.Collapsed;
            try
            {
                // Leftover firmware packages are deleted on every load unless an update is in
                // progress, because deleting them mid-update would remove files the update is
                // using.
                if (!bUpdate && Directory.Exists(FWUpdateFolder))
                {
                    Directory.Delete(FWUpdateFolder, true);
                }
                if (Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\OneDC"))
                {
                    Directory.Delete(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\OneDC", true);
                }

            }
            catch
            {
            }
            // watcher
            try
            {
                ProgramLogMessagePrint("start watcher");
                StartWatcher();
            }
            catch { }

            this.Dispatcher.Invoke(() =>
            {
                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Only the GH50W battery thread is stopped here. The other polling threads are stopped
        /// through releaseThread_Battery.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            StopWatcher();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            try
            {


                if (Thread_BatteryTimer_GH50W != null)
                {
                    Thread_BatteryTimer_GH50W.Abort();
                    Thread_BatteryTimer_GH50W = null;
                }

              
          
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("STOP Thread_BatteryTimer_GH50W", ex);
            }
        }

        /// <summary>
        /// This runs on the UI thread through Invoke. It marks no device as selected and empties
        /// the device canvas only when the popup is open.
        /// </summary>
        public void release()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                DeviceType = EnumDeviceType.Error;
                if (this.grid_pop_window.Visibility == Visibility.Visible)
                {
                    this.Canvas_Main.Children.Clear();
                    this.grid_pop_window.Visibility = Visibility.Collapsed;
                }
            }));
        }

        /// <summary>
        /// Each thread is aborted and its field is set to null so that a later detection can start
        /// a fresh one. Some threads are aborted only when alive, because calling Abort on a thread
        /// that was never started throws.
        /// </summary>
        public void releaseThread_Battery()
        {
            if (Thread_BatteryTimer != null)
            {
                Thread_BatteryTimer.Abort();
                Thread_BatteryTimer = null;
            }
            if (Thread_BatteryTimer_GM31W != null)
            {
                Thread_BatteryTimer_GM31W.Abort();
                Thread_BatteryTimer_GM31W = null;
            }
            if (Thread_BatteryTimer_GM41W != null)
            {
                if (Thread_BatteryTimer_GM41W.IsAlive)
                {
                    Thread_BatteryTimer_GM41W.Abort();
                }
                Thread_BatteryTimer_GM41W = null;
            }
            if (Thread_BatteryTimer_VERSA300ELITE != null)
            {
                if (Thread_BatteryTimer_VERSA300ELITE.IsAlive)
                {
                    Thread_BatteryTimer_VERSA300ELITE.Abort();
                }
                Thread_BatteryTimer_VERSA300ELITE = null;
            }
            if (Thread_BatteryTimer_GM41W_STALKER2 != null)
            {
                if (Thread_BatteryTimer_GM41W_STALKER2.IsAlive)
                {
                    Thread_BatteryTimer_GM41W_STALKER2.Abort();
                }
                Thread_BatteryTimer_GM41W_STALKER2 = null;
            }
        }

        // ============= Description USB Function =============
        #region USB Event 

        internal void USBEvent(string DeviceID, bool bNewDev)
        {


            // While the GGDFWUpdate process is running, plug and unplug events are ignored
            // completely. DeviceList is not updated during that time and can go out of step until
            // the next full scan.
            if (System.Diagnostics.Process.GetProcessesByName("GGDFWUpdate").Length > 0)
            {
                return;
            }
            bool hasNewDev = false;
            if (bNewDev)
            {
                if (DeviceID.Contains(@"VID_0D22&PID_0D7B") || DeviceID.Contains(@"VID_0D22&PID_0D70"))
                {
                    DataCenter._MainWindow.bGM70Connect = true;
                }
                // Plugging in a GC300W (either PID) triggers a full rescan on this thread. That
                // rescan clears and rebuilds DeviceList before the incremental add below runs, so
                // the incremental add then finds the ID already present.
                if (DeviceID.Contains(@"VID_0DB0&PID_0126") || DeviceID.Contains(@"VID_0DB0&PID_C0F0"))
                {
                    DetectAllUsbDevice();
                }
                // Only IDs listed exactly in the support file are tracked, and an ID is never
                // added twice.
                if (!DeviceList.Contains(DeviceID) && IsSupportDevice(DeviceID))
                {
                    // VID_0DB0&PID_0126 / VID_0DB0&PID_C0F0 = GC300W
                    DeviceList.Add(DeviceID);
                    hasNewDev = true;
                    // GC300W back -> if a disconnect prompt was open, drop it so user isn't stuck
                    if (DeviceID.Contains(@"VID_0DB0&PID_0126") || DeviceID.Contains(@"VID_0DB0&PID_C0F0"))
                    {
                        Dispatcher.Invoke(() =>
                        {
                            if (grid_PopMessageFWUpdate.Visibility == Visibility.Visible)
                            {
                                grid_PopMessageFWUpdate.Visibility = Visibility.Collapsed;
                                ProgramLogMessagePrint("GC300W reconnected - dismissed interrupted message");
                            }
                        });
                    }
                    foreach (string S in DeviceList)
                    {
                        ProgramLogMessagePrint("[Current Connect DeviceID]  " + S);
                    }
                }
            }
            else
            {
                if (DeviceList.Contains(DeviceID))
                {
                    DeviceList.Remove(DeviceID);
                    hasNewDev = true;
                    if (DeviceID.Contains(@"VID_1462&PID_905D"))
                    {
                        if (Device_B905D != null) Device_B905D.MonitorSuspend();
                        if (DataCenter._B905D != null) DataCenter._B905D.UC_Thread_Stop();
                    }

                    if (DeviceID.Contains(@"VID_0DB0&PID_0D08"))
                    {
                        bLoadGM08 = true;
                    }
                    if (DeviceID.Contains(@"VID_0DB0&PID_CD07"))
                    {
                        bLoadDM07 = true;
                    }
                    // These checks look at the removed ID, so the GM41W teardown runs when one of
                    // its IDs is unplugged. The same applies to the STALKER2 check below.
                    if (DeviceID.Contains(@"VID_0DB0&PID_0D4B") || DeviceID.Contains(@"VID_0DB0&PID_0D4C"))
                    {
                        if (DataCenter._GM41W != null)
                        {
                            // clean all mouse resource
                            DataCenter._GM41W.UserControl_Unloaded(null, null);
                        }
                    }

                    if (DeviceID.Contains(@"VID_0DB0&PID_04E2") || DeviceID.Contains(@"VID_0DB0&PID_4518"))
                    {
                        if (DataCenter._GM41W_STALKER2 != null)
                        {
                            // clean all mouse resource
                            DataCenter._GM41W_STALKER2.UserControl_Unloaded(null, null);
                        }
                    }

                    // An unplug during an update prompt clears all update state. This lets the
                    // final gate below run detection again and closes the prompt.
                    if (bMessage && bUpdateDevice != "")
                    {
                        bUpdateDevice = "";
                        bMessage = false;
                        bUpdate = false;
                        Dispatcher.Invoke(() =>
                        {
                            grid_PopMessageFWUpdate.Visibility = Visibility.Collapsed;
                        });
                    }
                }
            }
            // Detection is skipped while an update is flagged or an update device is set, so the
            // device page is not rebuilt in the middle of an update.
            if (!bUpdate && bUpdateDevice == "")
            {
                if (hasNewDev)
                {
                    // Detection waits 300 ms on the dispatcher so that Windows can finish
                    // enumerating the device's interfaces. Several quick events each start their
                    // own timer, so detection can run once per event.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        var delayedDetectTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
                        EventHandler tickHandler = null;
                        // The handler stops the timer and removes itself, so each timer fires only
                        // once and can be collected afterwards.
                        tickHandler = (s, e) =>
                        {
                            delayedDetectTimer.Stop();
                            delayedDetectTimer.Tick -= tickHandler;
                            Detect_MultipleDevice(false);
                        };
                        delayedDetectTimer.Tick += tickHandler;
                        delayedDetectTimer.Start();
                    }));
                }

            }
        }
        #endregion USB Event

        /// <summary>
        /// This checks the raw file lines, not SupportList_Dic, so a line must equal the device ID
        /// exactly.
        /// </summary>
        private bool IsSupportDevice(string DeviceID)
        {
            if (SupportList_ProgramData.Contains(DeviceID)) return true;
            return false;
        }

        /// <summary>
        /// This matches only the text before the first comma of each "id,name" line.
        /// InitSupportList must have run first, or every lookup fails.
        /// </summary>
        private bool IsSupportDevice_New(string DeviceID)
        {
            if (SupportList_Dic.Keys.Contains(DeviceID)) return true;
            return false;
        }



        // ============= Description Main =============

        /// <summary>
        // 
        //         曾經
        //  1. UC Loaded -> Start Watcher Listening USB device plugged in.
        //  2. DetectAllDevice()
        //     DetectAllUsbDevice()
        //     Detect_MultipleDevice() -> Detect_SingleDevice()
        // 
        //		現在 2025.07.12
        //  1. Start Watcher Listening USB device plugged in.
        //  2. DetectAllUsbDevice()
        //      Detect_MultipleDevice(false) -> Detect_SingleDevice()
        // 
        // </summary>
        // 
        public void DetectAllUsbDevice()
        {


            this.Dispatcher.Invoke(new Action(() =>
            {
                UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }));
            DeviceList.Clear();
            InitSupportList();
            // The parse cuts a WMI Dependent path down to the bare "VID_xxxx&PID_xxxx" form used
            // in the support file. For a path ending in \\VID_0DB0&PID_0126&MI_00\\7&2A\" the
            // first Remove drops everything up to and including the backslash before VID, and Trim
            // strips the closing quote.
            foreach (USBDeviceInfo device in GetUSBDevices())
            {
                string Device_Str = device.DeviceID;
                int pos = Device_Str.IndexOf("\\VID");
                if (pos > -1)
                {
                    Device_Str = Device_Str.Remove(0, pos + 1);
                    Device_Str = Device_Str.Trim('"');
                    // The search starts at 9 because the first '&' sits at index 8, between the
                    // VID and PID parts. Starting past it finds the next '&' (index 17 in the
                    // example) and keeps "VID_0DB0&PID_0126". Any '&' inside the PID part would
                    // cut it short.
                    pos = Device_Str.IndexOf("&", 9);
                    if (pos > -1)
                    {
                        Device_Str = Device_Str.Remove(pos);
                    }
                    // This cuts at the instance-path separator for IDs that have no interface
                    // suffix such as MI_00. Again it searches from 9 so the VID part is never cut.
                    pos = Device_Str.IndexOf("\\", 9);
                    if (pos > -1)
                    {
                        Device_Str = Device_Str.Remove(pos);
                    }
                    // This is an exact match against whole lines of the support file, so the
                    // trimmed string must equal a line character for character. Lines in "id,name"
                    // form will not match here.
                    if (IsSupportDevice(Device_Str))
                    {
                        // Devices with several interfaces report the same VID/PID more than once,
                        // so only the first is added. The "HID\" entry in
                        // DataCenter.List_CurrentDevice is appended without a duplicate check of
                        // its own.
                        if (!DeviceList.Contains(Device_Str))
                        {
                            DeviceList.Add(Device_Str);
                            DataCenter.List_CurrentDevice.Add(@"HID\" + Device_Str);
                        }
                    }
                }
            }

            // The onboard device is matched by system model rather than USB ID. It is added only
            // when its model string is also a line in the support file.
            List<Struct_WMIData> queries1 = EX_WMI.QueryCIMV2("SELECT Model FROM Win32_ComputerSystem");
            if (queries1.Count > 0)
            {
                if (((Dictionary<string, object>)queries1[0].DictData).TryGetValue("Model", out object onboardDeviceModel))
                {
                    string onboardModel = onboardDeviceModel.ToString();
                    if (!string.IsNullOrEmpty(onboardModel) && onboardModel.Contains("MAG B300 Trident S (MS-B936)"))
                    {
                        if (IsSupportDevice(onboardModel) && !DeviceList.Contains(onboardModel))
                            DeviceList.Add(onboardModel);
                    }
                }
            }

            // MEG_VisionX
            bool bIsMagHexagon = false;
            // get this.reg_MKTName
            string reg_MKTName = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "SystemProductName", "").ToString();

            MEG_VisionX magHexagonInfo = new MEG_VisionX();
            magHexagonInfo.Group = new List<GroupItem>();
            // 假設檔案為MEG_VisionX.dat
            if (System.IO.File.Exists(DataCenter.PlatformInfo.Path_Data + "MEG_VisionX.dat"))
            {
                string visionX = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "MEG_VisionX.dat");
                if (visionX != "") magHexagonInfo = EX_JSON.JSONDeSerializer<MEG_VisionX>(visionX);

                // This tests whether any MKT entry of the first group contains the product name as
                // a substring. The match decides which Detect_MultipleDevice mode runs.
                if (magHexagonInfo.Group != null && magHexagonInfo.Group.Count > 0 && magHexagonInfo.Group[0].MKT.Any(x => x.Contains(reg_MKTName)))
                {
                    // is MAG-Hexagon
                    bIsMagHexagon = true;
                }
            }

            // Detection is run through DataCenter._MainWindow, not this instance. The argument is
            // true only on a MAG-Hexagon system.
            if (DeviceList != null && !bIsMagHexagon)
            {
                DataCenter._MainWindow.Detect_MultipleDevice();
            }
            else if (DeviceList != null | bIsMagHexagon)
            {
                DataCenter._MainWindow.Detect_MultipleDevice(true);
            }
            else if (DeviceList == null || DeviceList.Count() == 0)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    DeviceType = EnumDeviceType.Error;
                    if (this.grid_pop_window.Visibility == Visibility.Visible)
                    {
                        this.Canvas_Main.Children.Clear();
                        this.grid_pop_window.Visibility = Visibility.Collapsed;
                    }
                }));
            }
            // This hides the loading overlay shown at the start of the scan. It runs after
            // Detect_MultipleDevice returns, on whatever thread called the scan.
            this.Dispatcher.Invoke(new Action(() =>
            {
                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }));
        }

    }
}
