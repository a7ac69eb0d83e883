/*
 * Holds the shared state of this partial WPF user control: mode and loading-progress values,
 * cancel flags for ping and traceroute, references to child pages (several kept once per 2G, 5G
 * and 6G band), per-band update and password-check flags, a login retry counter with a countdown,
 * and the pieces for drawing a custom caret. Only fields are declared here, so field defaults set
 * the starting state. Both System.Timers and System.Windows.Forms are imported, and each defines a
 * Timer and other shared names, which is why types below are written with full names.
 */
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using GalreLio;
using System.Windows.Media.Animation;
using static NorraNor.FENRAVIKRouter_Dashboard;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using Button = System.Windows.Controls.Button;


namespace NorraNor
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        #region 參數設定
        /// <summary>
        /// Starts as true, so the control begins in its initial state before any update has run.
        /// </summary>
        public bool isModeInit = true;//僅開啟Router視窗狀態更新的初始化狀態
        /// <summary>
        /// The full name is needed because System.Threading, System.Timers and System.Windows.Forms
        /// are all imported and each declares a Timer.
        /// </summary>
        System.Timers.Timer t_LoadingPercentStatus;
        int i_loadingBegin;//謹存第一次進度，有的路由器第一次可能不是0        
        int i_loadingRoundTime;//每次for內都存，知道跑了幾次for，計算result        
        public  bool bPrivacy = false;
        public int seleted_Mode_index;//array value 1 是 router模式
        public int mode_index;//record current mode index;        
        public bool bCancelPing = false;
        public bool bCancelTraceroute = false;
        #endregion

        #region Login
        private bool bInitLoginUI = false;
        #endregion
        #region 靜態通用flags
        #endregion

        #region 子類別參數設定
        /// <summary>
        /// Child page fields start as null and keep the same type per band; for example the 2G, 5G
        /// and 6G multiple-SSID pages are three separate instances of one class.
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

        #endregion
        public FENRAVIKRouter_Privacy_Popoup _child_PrivacyPopoup;
        FENRAVIKRputer_Feedback _child_Feedback;
        FENRAVIKRouter_NetworkTools_Wireless_Child _child_NetworkTools_Wireless;
        public FENRAVIKRouter_Administration_SystemLog _child_Administration_SystemLog;
        public FENRAVIKRouter_Administration_SysManagement _child_Administration_SysManagement;
        public FENRAVIKRouter_Administration_OpMode _child_Administration_OpMode;
        public FENRAVIKRouter_TraditonalQos_Setting_Popup _child_TraditonalQos_Setting;
        public FENRAVIKRouter_ParentalControl_Filters _child_ParentalControl_Filters;
        public FENRAVIKRouter_Qos_BandwidthLimiter _child_Qos_BandwidthLimiter;
        public FENRAVIKRouter_Qos_AIQos _child_Qos_AIQos;

        public FENRAVIKRouter_WiFiSetting_AddSchedule _child_WiFi_AddSchedule;
        public FENRAVIKRouter_WanPortForwarding_Add _child_WanPortForwarding_Add;
        public FENRAVIKRouter_WanPortForwarding_Edit _child_WanPortForwarding_Edit;
        public FENRAVIKRouter_Dashboard_StatusScanInfo_Edit _child_StatusScanInfo_Edit;
        #endregion

        /// <summary>
        /// Update flags mirror the child pages above, one per page and band, and all start as
        /// false.
        /// </summary>
        bool bWirelessSmartUpdate = false;//flag_to_update_smart_wpa3;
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
        /// Failed logins start from zero, and the countdown starts at 60.
        /// </summary>
        int LoginFailtime = 0 ;
        int iLoginCountDown = 60;

        /// <summary>
        /// Password-check flags come in two groups of four, main and guest WiFi, each with Smart,
        /// 2G, 5G and 6G, and all start as false.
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
        bool bscan_wried_obj_init = false;
        bool bscan_wrieless_obj_init = false;
        #endregion

        #region 基本功能
        bool bUpdateUI = true;
        #endregion

        #region Login
        System.Windows.Rect Rect_Caret; 
        System.Windows.Point Point_Caret;
        bool GetTextBoxFocus = false;
        /// <summary>
        /// Unlike the other reference fields, this caret border is created with the control, so it
        /// is never null at first use.
        /// </summary>
        System.Windows.Controls.Border Border_Caret=new System.Windows.Controls.Border();
        bool PassFocusOnce = false;
        bool ChangeHidden = false;
        /// <summary>
        /// TextChange is the WPF record of one edit, giving its offset and the lengths added and
        /// removed.
        /// </summary>
        TextChange TextChangeBuffer;
        #endregion
        #region Other events

        bool initpw_textbox = false;
        
        #endregion

        #region 版面元件
        /// <summary>
        /// Internal, so code elsewhere in the same assembly can reach these animation parts; they
        /// stay null until assigned.
        /// </summary>
        internal System.Windows.Media.Animation.BeginStoryboard CaretStoryBoard;
        internal System.Windows.Media.Animation.DiscreteColorKeyFrame Border_Caret_Color;
        internal System.Windows.Media.Animation.BeginStoryboard CaretStoryBoard_black;
        #endregion

    }
}
