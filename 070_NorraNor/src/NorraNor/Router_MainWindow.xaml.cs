using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using uc_calendar;
using CSCommonAPI.ProgramFunction;
using GalreLio;
using GalreLio.RegistryFunction;
using System.Windows.Media.Animation;
using static GalreLio.RouterGameLightClass;
using static GalreLio.RouterStatusClass;
using static NorraNor.FENRAVIKRouter_Dashboard;
using static GalreLio.RouterManageAssistance;
using MSSetupRuntime;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using CSCommonAPI;
using MessageBox = System.Windows.MessageBox;
using Button = System.Windows.Controls.Button;


namespace NorraNor
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        #region 參數設定
        GalreLio.GalreLio galreLio;
        /// <summary>
        /// Each timer here is System.Timers.Timer, written out in full because System.Threading and
        /// System.Windows.Forms also define a Timer. Its Elapsed handler runs on a thread-pool
        /// thread, so any work that touches controls has to be marshalled through the Dispatcher.
        /// </summary>
        System.Timers.Timer t_RouterStatus;//這邊是UC的總控制，hanlde其他子類別狀態更新
        /// <summary>
        /// Starts true, so the first status pass after the control is built runs on the
        /// initialization path.
        /// </summary>
        public bool isModeInit = true;//僅開啟Router視窗狀態更新的初始化狀態
        System.Timers.Timer t_DeviceConnectionStatus;//帶機狀態切換時要刷新畫面
        /// <summary>
        /// This timer and the percent timer below drive one loading overlay. Stop both before the
        /// overlay is hidden, or a late tick can show it again.
        /// </summary>
        System.Timers.Timer t_LoadingWaitStatus;
        System.Timers.Timer t_LoadingPercentStatus;
        System.Timers.Timer t_EventRegistryDataWatcherBuffer;//change radio button register
        System.Timers.Timer t_loadingHiding;//少於兩秒即完畢隱藏進度條
        /// <summary>
        /// With the round count below, this lets progress be measured from the first value actually
        /// seen rather than from zero. For example, if the first reading is 20, a later reading of
        /// 60 counts as 40 points of progress.
        /// </summary>
        int i_loadingBegin;//謹存第一次進度，有的路由器第一次可能不是0        
        int i_loadingRoundTime;//每次for內都存，知道跑了幾次for，計算result        
        public  bool bPrivacy = false;
        /// <summary>
        /// This is an index into a mode array, so it must stay within the bounds of whatever array
        /// it selects from.
        /// </summary>
        public int seleted_Mode_index;//array value 1 是 router模式
        /// <summary>
        /// This is kept apart from seleted_Mode_index so that a selection can be compared with, or
        /// rolled back to, the mode that is currently applied.
        /// </summary>
        public int mode_index;//record current mode index;        
        /// <summary>
        /// The ping loop and the traceroute loop each poll their own flag, so cancelling one does
        /// not stop the other. The flag has to be reset before a new run starts, or that run stops
        /// at once.
        /// </summary>
        public bool bCancelPing = false;
        public bool bCancelTraceroute = false;
        #endregion
        /// <summary>
        /// Starts true so that the first entry into the wizard takes the first-entry path. It must
        /// be cleared afterwards, or every later entry will be treated as the first.
        /// </summary>
        bool isFirstWizrad = true;//route api 將初始化方式改了,需要這樣判斷一下是不是第一次進入精靈模式

        #region Login
        /// <summary>
        /// Guards login UI setup so that handlers are not wired twice when the login page is shown
        /// again.
        /// </summary>
        private bool bInitLoginUI = false;
        #endregion
        #region 靜態通用flags
        /// <summary>
        /// This field is public, so other classes can start or stop it. It needs to be disposed
        /// together with the private timers.
        /// </summary>
        public System.Timers.Timer t_SystemTime;
        #endregion

        #region 子類別參數設定
        /// <summary>
        /// Each band (2G, 5G, 6G) gets its own instance of a child page, so the state of one band
        /// never shows up on another. Any code that iterates over the bands has to cover all three
        /// fields in each group.
        /// </summary>
        FENRAVIKRouter_MultipSSID _child_MultipSSID_2G;
        FENRAVIKRouter_MultipSSID _child_MultipSSID_5G;
        FENRAVIKRouter_MultipSSID _child_MultipSSID_6G;
        FENRAVIKRouter_GuestNetwork _child_GuestNetwork_2G;
        FENRAVIKRouter_GuestNetwork _child_GuestNetwork_5G;
        FENRAVIKRouter_GuestNetwork _child_GuestNetwork_6G;
        FENRAVIKRouter_WiFi_Wireless_Smart _child_Wireless_Smart;
        FENRAVIKRouter_WiFi_Wireless _child_Wireless_2G;
        FENRAVIKRouter_WiFi_Wireless _child_Wireless_5G;
        FENRAVIKRouter_WiFi_Wireless _child_Wireless_6G;
        
        FENRAVIKRouter_InternetWizard _child_InternetWizard;
        FENRAVIKRouter_GameCenter_GameLight _child_GameLight;
        FENRAVIKRouter_GameCenter_GameBoost _child_GameBoost;
        FENRAVIKRouter_WanSetting_Child _child_WanSetting;
        public FENRAVIKRouter_NetworkTools_Network_Child _child_NetworkTools_Networks;
        #region Wifi Schedule

        FENRAVIKRouter_TimeSchedule_Chart _child_TimeScheduleChart;
        #endregion
        public FENRAVIKRouter_Privacy_Popoup _child_PrivacyPopoup;
        FENRAVIKRputer_Feedback _child_Feedback;
        FENRAVIKRouter_NetworkTools_Wireless_Child _child_NetworkTools_Wireless;
        public FENRAVIKRouter_Administration_SystemLog _child_Administration_SystemLog;
        public FENRAVIKRouter_Administration_RestoreDef _child_Administration_RestoreDef;
        public FENRAVIKRouter_Administration_SysManagement _child_Administration_SysManagement;
        public FENRAVIKRouter_Administration_OpMode _child_Administration_OpMode;
        public FENRAVIKRouter_TraditonalQos_Setting_Popup _child_TraditonalQos_Setting;
        public FENRAVIKRouter_ParentalControl_Filters _child_ParentalControl_Filters;
        public FENRAVIKRouter_ParentalControl_TimeSchedule _child_ParentalControl_TimeSchedule;
        public FENRAVIKRouter_Qos_BandwidthLimiter _child_Qos_BandwidthLimiter;
        public FENRAVIKRouter_Qos_AIQos _child_Qos_AIQos;

        public FENRAVIKRouter_Dashboard _child_Dashboard;
        public FENRAVIKRouter_WiFiSetting_AddSchedule _child_WiFi_AddSchedule;
        public FENRAVIKRouter_WanPortForwarding_Add _child_WanPortForwarding_Add;
        public FENRAVIKRouter_WanPortForwarding_Edit _child_WanPortForwarding_Edit;
        public FENRAVIKRouter_Dashboard_StatusScanInfo_Edit _child_StatusScanInfo_Edit;
        #endregion

        bool bRouterFouse = false;//判斷是不是app關閉時間到了
        bool bWirelessSmartUpdate = false;//flag_to_update_smart_wpa3;
        /// <summary>
        /// There is one update flag per band and page. Each flag has to be cleared after its
        /// refresh, or the next status tick will apply the same update again.
        /// </summary>
        bool bWireless2GUpdate = false;//flag_to_update_wpa3_silder_bypass;
        bool bWireless5GUpdate = false;
        bool bWireless6GUpdate = false;
        bool bMultipleSSID2GUpdate = false;
        bool bMultipleSSID5GUpdate = false;
        bool bMultipleSSID6GUpdate = false;
        bool bGuestNetwork2GUpdate = false;
        bool bGuestNetwork5GUpdate = false;
        bool bGuestNetwork6GUpdate = false;

        /// <summary>
        /// The failure count and the countdown work as a pair. The countdown starts at 60 and is
        /// driven by t_lockTime. Reset both values when the lock expires, or the next login attempt
        /// will begin partway through a lockout.
        /// </summary>
        int LoginFailtime = 0 ;
        int iLoginCountDown = 60;
        System.Timers.Timer t_lockTime;

        /// <summary>
        /// These results of the password checks are public, and the matching save path reads them
        /// per band. They start false, so nothing counts as valid until its check has run.
        /// </summary>
        public bool isWifiSmartPWPass = false;
        public bool isWifi2GPWPass = false;
        public bool isWifi5GPWPass = false;
        public bool isWifi6GPWPass = false;
        public bool isGuestWifiSmartPWPass = false;
        public bool isGuestWifi2GPWPass = false;
        public bool isGuestWifi5GPWPass = false;
        public bool isGuestWifi6GPWPass = false;

        #region Network Tool 掃描功能判斷
        /// <summary>
        /// These record whether the wired and wireless scan child objects have been created, so
        /// that each one is built only once. Clear them if the objects are ever discarded.
        /// </summary>
        bool bscan_wried_obj_init = false;
        bool bscan_wrieless_obj_init = false;
        #endregion

        #region 基本功能
        /// <summary>
        /// Starts true, so UI refreshes are on by default. Code that turns it off has to turn it
        /// back on, or the panel stops updating.
        /// </summary>
        bool bUpdateUI = true;
        #endregion

        #region Login
        /// <summary>
        /// The caret rectangle, caret point and Border_Caret form a custom caret that is drawn over
        /// the login text boxes. The rectangle and point have to be recomputed from the text box
        /// whenever the text or the focus changes.
        /// </summary>
        System.Windows.Rect Rect_Caret; 
        System.Windows.Point Point_Caret;
        bool GetTextBoxFocus = false;
        System.Windows.Controls.Border Border_Caret=new System.Windows.Controls.Border();
        bool PassFocusOnce = false;
        bool ChangeHidden = false;
        /// <summary>
        /// This holds the last text change. Keep it in step with the text box so that the masked
        /// password and the real text do not drift apart when the hidden mode is toggled.
        /// </summary>
        TextChange TextChangeBuffer = new TextChange();
        #endregion
        #region Other events

        /// <summary>
        /// Stops the password box from being set up more than once. The setup code sets this flag.
        /// </summary>
        bool initpw_textbox = false;
        
        #endregion

        #region 版面元件
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_InternetWizard;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_InternetWizard_title;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_InternetWizard_Close;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_InternerWizard_child;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_InternetWizard_Reconnect;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_InternetWizard_Reconnect_Ignore;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage;
        internal System.Windows.Controls.Image img_PELRAVELRouter_MainPage_TitleIcon;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_LoginPage;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_Login_Left;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_Login_title;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_Login_Left_model;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_Login_title_Router;
        internal System.Windows.Controls.ScrollViewer sv_PELRAVELRouter_Login_model;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_Login_model_Child;
        internal System.Windows.Controls.StackPanel sp_PELRAVELRouter_Login_model_Child;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_Login_model_Child_selected_sub_title;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_Login_model_Child_selected_mac;
        internal System.Windows.Controls.TextBox tbx_PELRAVELRouter_Login_Username;
        internal System.Windows.Controls.TextBox tbx_PELRAVELRouter_Login_Password;
        internal System.Windows.Controls.CheckBox bt_PELRAVELRouter_Login_Hidden;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_Login_Signin;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_Login_Locking_Content1;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_Login_Locking_Content2;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_LoginPage_Tooltip;
        internal System.Windows.Controls.Border Border_Caret_white;
        /// <summary>
        /// Two storyboards, one for the white caret border and one for the black, drive the caret
        /// in each colour. Both have to be stopped together, or a hidden caret keeps animating.
        /// </summary>
        internal System.Windows.Media.Animation.BeginStoryboard CaretStoryBoard;
        internal System.Windows.Media.Animation.DiscreteColorKeyFrame Border_Caret_Color;
        internal System.Windows.Controls.Border Border_Caret_black;
        internal System.Windows.Media.Animation.BeginStoryboard CaretStoryBoard_black;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Menu;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Internet_Wizard;
        internal System.Windows.Controls.ScrollViewer sv_PELRAVELRouter_MainPage_Menu_Parent;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Menu_Child;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Menu_Dashboard;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Menu_GameCenter;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Menu_WiFiSetting;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Sub_Menu_WiFiSetting;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Menu_GuestNetwork;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Menu_Advenced;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_WAN;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_QoS;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_Administration;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Sub_Menu_Feedback;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Menu_GotoWebUI;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Menu_Logout;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_area;
        internal System.Windows.Controls.ScrollViewer sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Dashboard_Child;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Dashboard_background;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info;
        internal System.Windows.Controls.StackPanel gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info;
        internal System.Windows.Controls.ScrollViewer sv_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On;
        internal System.Windows.Controls.RadioButton ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band;
        internal System.Windows.Controls.ComboBox cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Cancel;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info;
        internal System.Windows.Controls.StackPanel gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info;
        internal System.Windows.Controls.ScrollViewer sv_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child;
        internal System.Windows.Controls.ComboBox cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Cancel;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_GuestNetwork;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info;
        internal System.Windows.Controls.StackPanel gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info;
        internal System.Windows.Controls.ScrollViewer sv_PELRAVELRouter_MainPage_Content_GuestNetwork;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child;
        internal System.Windows.Controls.ComboBox cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Cancel;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_WAN;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info;
        internal System.Windows.Controls.StackPanel gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info;
        internal System.Windows.Controls.ScrollViewer sv_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent;
        internal System.Windows.Controls.ComboBox cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Cancel;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info;
        internal System.Windows.Controls.ScrollViewer sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Cancel;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_QoS;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_Administration;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW;
        internal System.Windows.Controls.RadioButton rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_FW;
        internal System.Windows.Controls.StackPanel gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW_Info;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Select;
        internal System.Windows.Controls.TextBlock tb_Firmware_path;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_file;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Cancel;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Upload;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Info_Online;
        internal System.Windows.Controls.StackPanel gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online_Info;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Cancel;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Upload;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_PC_AddSchedule;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_PC_AddSchedule_Close;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_PC_AddSchedule_ClientsName;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_ActiveSchedule;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_PC_Connection_AddSchedule_Child;
        internal System.Windows.Controls.StackPanel gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Add;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content2;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_close;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_cancel;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_MainPage_Content_MessageBox_ProductLock;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_ProductLock_title;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_ProductLock_content1;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_ProductLock_content2;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_MainPage_Content_MessageBox_ProductLock_content3;
        internal System.Windows.Controls.Button bt_PELRAVELRouter_MainPage_Content_MessageBox_ProductLock_confirm;
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_InternetWizard_Checking_WAN;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_InternetWizard_Checking_WAN;
        /// <summary>
        /// This loading overlay is shared by every page. Its text and percent blocks are written
        /// from timer callbacks, which run off the UI thread, so those writes have to go through
        /// the Dispatcher.
        /// </summary>
        internal System.Windows.Controls.Grid gr_PELRAVELRouter_Main_Loading;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_Main_Loading_content;
        internal System.Windows.Controls.TextBlock tb_PELRAVELRouter_Main_Loading_content_Percent;
        #endregion

    }
}
