/*
 * Reads and changes device features for a WPF settings panel. Support flags and states come from a
 * background service through C_Client.SendData as semicolon-separated UTF-8 IsSupport, Get and Set
 * requests. Other values are read from the registry and written through NativeNamedPipeClient.
 * Initialize builds the UI and starts WMI registry watchers. UserControl_Loaded starts InitLoading
 * once on a worker thread, which loads support flags and states, then finishes the GPU and panel
 * selections on the UI thread and sets isFirstLoad. Selection handlers ignore changes before
 * isFirstLoad and while the static IsInitalizing flag is set, and GPU and panel changes are
 * confirmed in uxPopGrid, whose hiding applies or reverts them.
 */
using CS_CommonAPI;
using Dragon_Center.Controls.TuneMgr.SetFunction;
using Microsoft.Win32;
using NamedPipeClientLib;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Pipes;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using UserControl = System.Windows.Controls.UserControl;
using WPFOSD;
using System.Windows.Input;
using System.Security.Principal;
using System.Text;
using static UC_NB_Base_Module.DataCenter;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Globalization;

namespace UC_Dynamic
{
    public partial class UC_General_Setting : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// SetForegroundWindow and keybd_event serve the TouchPad setter, which focuses the
        /// process's main window before injecting key presses.
        /// </summary>
        [DllImport("User32")]
        private static extern int SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        /// <summary>
        /// Flag values for keybd_event's dwFlags. The TouchPad setter passes the first alone for
        /// presses and ORs both for the matching releases.
        /// </summary>
        const int KEYEVENTF_EXTENDEDKEY = 1;
        const int KEYEVENTF_KEYUP = 2;
        const int VK_LCONTROL = 0xA2; //Left Control key code 
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hwnd, UInt32 wMsg, int wParam, IntPtr lParam);

        /// <summary>
        /// The event field starts as an empty delegate, so this call needs no null check even with
        /// no subscribers. It raises the event on the calling thread, which for several setters is
        /// the InitLoading worker thread or a WMI callback thread.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// IsDark raises no change notification. UserControl_Loaded compares it with uc_isDark to
        /// decide whether to re-apply the theme.
        /// </summary>
        public bool IsDark
        {
            get { return isDark; }
            set { isDark = value; }
        }


        /// <summary>
        /// Raised to true by each action that sends a Set request or re-reads the display state,
        /// with a notification on every assignment.
        /// </summary>
        public bool IsChangingStatus
        {
            get
            {
                return _isChangingStatus;
            }

            set
            {
                _isChangingStatus = value;
                OnPropertyChanged("IsChangingStatus");
            }
        }

        /// <summary>
        /// Reads the HKCU PrecisionTouchPad Status value Enabled: "0" means off, anything else on.
        /// If the read fails, for example when the key is missing and ToString runs on null, the
        /// catch keeps the cached touchPad value, which starts as true.
        /// </summary>
        public bool TouchPad
        {
            get
            {
                try
                {
                    RegistryKey currentUserKey = Registry.CurrentUser;
                    object obj = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\PrecisionTouchPad\\Status", "Enabled", null);
                    touchPad = (obj.ToString().Equals("0") ? 0 : 1) != 0;
                }
                catch { }
                return touchPad;
            }
            // The setter writes no registry value. It compares the stored Enabled state with the
            // requested one and, only when they differ, focuses the main window and injects a
            // three-key chord: all three keys are pressed in order, then released in the same
            // order. Example: Enabled "1" and value false gives 1 != 0, so the chord is sent.
            // Enabled "0" and value false sends nothing.
            set
            {
                try
                {
                    RegistryKey currentUserKey = Registry.CurrentUser;
                    object obj = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\PrecisionTouchPad\\Status", "Enabled", null);
                    int preValue = (obj.ToString().Equals("0") ? 0 : 1);
                    // touchPad changes only after the registry read succeeded. If the read throws,
                    // the cached value stays as it was.
                    touchPad = value;
                    if (preValue != (touchPad ? 1 : 0))
                    {
                        IntPtr hWnd = CS_CommonAPI.WinAPI.GetWindow(Process.GetCurrentProcess().MainWindowHandle, 2);
                        SetForegroundWindow(Process.GetCurrentProcess().MainWindowHandle);
                        keybd_event(VK_LCONTROL, 0, KEYEVENTF_EXTENDEDKEY, 0);
                        keybd_event(0x5B, 0, KEYEVENTF_EXTENDEDKEY, 0);
                        keybd_event(0x87, 0, KEYEVENTF_EXTENDEDKEY, 0);
                        //Release key
                        keybd_event(VK_LCONTROL, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
                        keybd_event(0x5B, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
                        keybd_event(0x87, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// The support and state properties below share one pattern: store the field, then raise
        /// PropertyChanged with the property's own name. The string must match the property name
        /// exactly for listeners to react.
        /// </summary>
        public bool IsSupported_Obnenex
        {
            get
            {
                return _isSupported_Obnenex;
            }

            set
            {
                _isSupported_Obnenex = value;
                OnPropertyChanged("IsSupported_Obnenex");
            }
        }

        public bool IsSupported_Webcam
        {
            get
            {
                return _isSupported_Webcam;
            }

            set
            {
                _isSupported_Webcam = value;
                OnPropertyChanged("IsSupported_Webcam");
            }
        }

        public bool IsSupported_OD
        {
            get
            {
                return _isSupported_OD;
            }

            set
            {
                _isSupported_OD = value;
                OnPropertyChanged("IsSupported_OD");
            }
        }

        public bool IsSupported_QC3
        {
            get
            {
                return _isSupported_QC3;
            }

            set
            {
                _isSupported_QC3 = value;
                OnPropertyChanged("IsSupported_QC3");
            }
        }

        public bool IsSupported_WinKey
        {
            get
            {
                return _isSupported_WinKey;
            }

            set
            {
                _isSupported_WinKey = value;
                OnPropertyChanged("IsSupported_WinKey");
            }
        }

        public bool IsSupported_SwitchFnWin
        {
            get
            {
                return _isSupported_SwitchFnWin;
            }

            set
            {
                _isSupported_SwitchFnWin = value;
                OnPropertyChanged("IsSupported_SwitchFnWin");
            }
        }

        public bool IsSupported_USBLED
        {
            get
            {
                return _isSupported_USBLED;
            }

            set
            {
                _isSupported_USBLED = value;
                OnPropertyChanged("IsSupported_USBLED");
            }
        }

        public bool IsSupported_GraphicsSwithc
        {
            get
            {
                return _isSupported_GraphicsSwithc;
            }

            set
            {
                _isSupported_GraphicsSwithc = value;
                OnPropertyChanged("IsSupported_GraphicsSwithc");
            }
        }
        /// <summary>
        /// IsSupport_UMA_Switch and IsSupport_Discrete_Switch are filled by GetAllSupportedFlag
        /// from GPUswitchUMA and GPUswitchDiscrete, or the discrete one alone when the new GPU
        /// interface is not in use.
        /// </summary>
        public bool IsSupport_UMA_Switch
        {
            get
            {
                return isSupport_UMA_Switch;
            }
            set
            {
                isSupport_UMA_Switch = value;
                OnPropertyChanged("IsSupport_UMA_Switch");
            }
        }
        public bool IsSupport_Discrete_Switch
        {
            get
            {
                return isSupport_Discrete_Switch;
            }
            set
            {
                isSupport_Discrete_Switch = value;
                OnPropertyChanged("IsSupport_Discrete_Switch");
            }
        }
        public bool IsOn_Obnenex
        {
            get
            {
                return _isOn_Obnenex;
            }

            set
            {
                _isOn_Obnenex = value;
                OnPropertyChanged("IsOn_Obnenex");
            }
        }
        /// <summary>
        /// Zero-based profile index. intObnenex and the Obnenex3 profile-change event write it, and
        /// ChkBox_obnenex_Click sends it plus one.
        /// </summary>
        public int SelectedIndex_Obnenex
        {
            get
            {
                return _selectedIndex_Obnenex;
            }

            set
            {
                _selectedIndex_Obnenex = value;
                OnPropertyChanged("SelectedIndex_Obnenex");
            }
        }

        public bool IsOn_QC3
        {
            get
            {
                return _isOn_QC3;
            }

            set
            {
                _isOn_QC3 = value;
                OnPropertyChanged("IsOn_QC3");
            }
        }

        /// <summary>
        /// GetStatus fills this with the nonzero state the service reported for QC3, or -1 when the
        /// reply did not match or parse.
        /// </summary>
        public int SelectedIndex_QC3
        {
            get
            {
                return _selectedIndex_QC3;
            }

            set
            {
                _selectedIndex_QC3 = value;
                OnPropertyChanged("SelectedIndex_QC3");
            }
        }

        public bool IsOn_Webcam
        {
            get
            {
                return _isOn_Webcam;
            }

            set
            {
                _isOn_Webcam = value;
                OnPropertyChanged("IsOn_Webcam");
            }
        }

        public bool IsOn_TrueColor
        {
            get
            {
                return _isOn_TrueColor;
            }

            set
            {
                _isOn_TrueColor = value;
                OnPropertyChanged("IsOn_TrueColor");
            }
        }
        public bool IsSupported_HDR
        {
            get
            {
                return _isSupported_HDR;
            }

            set
            {
                _isSupported_HDR = value;
                OnPropertyChanged("IsSupported_HDR");
            }
        }
        /// <summary>
        /// Info_HDR, Auto_HDR, Stream_HDR and the two *_OnOff properties are refreshed together by
        /// WatcherHDR_EventArrived. Each is true only when its registry value under
        /// GeneralSetting\HDR is exactly 1.
        /// </summary>
        public bool Info_HDR
        {
            get
            {
                return _info_HDR;
            }

            set
            {
                _info_HDR = value;
                OnPropertyChanged("Info_HDR");
            }
        }
        public bool Auto_HDR
        {
            get
            {
                return _auto_HDR;
            }

            set
            {
                _auto_HDR = value;
                OnPropertyChanged("Auto_HDR");
            }
        }
        public bool Auto_HDR_OnOff
        {
            get
            {
                return _auto_HDR_OnOff;
            }

            set
            {
                _auto_HDR_OnOff = value;
                OnPropertyChanged("Auto_HDR_OnOff");
            }
        }
        public bool Stream_HDR
        {
            get
            {
                return _stream_HDR;
            }

            set
            {
                _stream_HDR = value;
                OnPropertyChanged("Stream_HDR");
            }
        }
        public bool Stream_HDR_OnOff
        {
            get
            {
                return _stream_HDR_OnOff;
            }

            set
            {
                _stream_HDR_OnOff = value;
                OnPropertyChanged("Stream_HDR_OnOff");
            }
        }
        public bool IsSupported_AutoHDR
        {
            get
            {
                return _isSupported_AutoHDR;
            }

            set
            {
                _isSupported_AutoHDR = value;
                OnPropertyChanged("IsSupported_AutoHDR");
            }
        }
        public bool IsSupported_Taillight
        {
            get
            {
                return _isSupported_Taillight;
            }

            set
            {
                _isSupported_Taillight = value;
                OnPropertyChanged("IsSupported_Taillight");
            }
        }
        public bool IsSupported_BackLight
        {
            get
            {
                return _isSupported_BackLight;
            }

            set
            {
                _isSupported_BackLight = value;
                OnPropertyChanged("IsSupported_BackLight");
            }
        }
        public bool IsSupported_HSR_Panel
        {
            get
            {
                return _isSupported_HSR_Panel;
            }

            set
            {
                _isSupported_HSR_Panel = value;
                OnPropertyChanged("IsSupported_HSR_Panel");
            }
        }
        /// <summary>
        /// Holds the positive level from GetCurrentStatus("Backlight"). A zero reply leaves the
        /// previous value in place.
        /// </summary>
        public int Status_BackLight
        {
            get
            {
                return status_BackLight;
            }

            set
            {
                status_BackLight = value;
                OnPropertyChanged("Status_BackLight");
            }
        }
        /// <summary>
        /// Set from the service during InitLoading when positive, and flipped between 0 and 1 when
        /// the panel confirmation is declined. When the change is confirmed, it is sent as the
        /// HSR_Panel value.
        /// </summary>
        public int Status_HSR_Panel
        {
            get
            {
                return status_HSR_Panel;
            }

            set
            {
                status_HSR_Panel = value;
                OnPropertyChanged("Status_HSR_Panel");
            }
        }
        public bool IsOn_Taillight
        {
            get
            {
                return _isOn_Taillight;
            }

            set
            {
                _isOn_Taillight = value;
                OnPropertyChanged("IsOn_Taillight");
            }
        }

        public bool IsSupported_usbPowerShare
        {
            get
            {
                return _isSupported_usbPowerShare;
            }

            set
            {
                _isSupported_usbPowerShare = value;
                OnPropertyChanged("IsSupported_usbPowerShare");
            }
        }
        public bool IsSupported_Hibermate
        {
            get
            {
                return _isSupported_hibermate;
            }

            set
            {
                _isSupported_hibermate = value;
                OnPropertyChanged("IsSupported_Hibermate");
            }
        }
        /// <summary>
        /// Read from the USBstatus registry value, which UxPowerShareCB_Click writes directly
        /// rather than through the service.
        /// </summary>
        public bool IsOn_usbPowerShare
        {
            get
            {
                return _isOn_usbPowerShare;
            }

            set
            {
                _isOn_usbPowerShare = value;
                OnPropertyChanged("IsOn_usbPowerShare");
            }
        }
        public bool IsOn_OD
        {
            get
            {
                return _isOn_OD;
            }

            set
            {
                _isOn_OD = value;
                OnPropertyChanged("IsOn_OD");
            }
        }
        public bool IsOn_WinKey
        {
            get { return _isOn_WinKey; }
            set
            {
                _isOn_WinKey = value;
                OnPropertyChanged("IsOn_WinKey");
            }
        }
        /// <summary>
        /// The setter can run on a worker thread, because GetAllStatus runs on Thread_Init, so the
        /// label text is changed through Dispatcher.BeginInvoke. The null check skips the label
        /// before InitializeComponent has created uxApplyCB1. The queued lambda reads the field
        /// when it runs, so it shows the latest value even if several sets were queued.
        /// </summary>
        public bool IsOn_SwitchFnWin
        {
            get { return _isOn_SwitchFnWin; }
            set
            {
                _isOn_SwitchFnWin = value;
                if (uxApplyCB1 != null)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (_isOn_SwitchFnWin)
                        {
                            uxApplyCB1.Content = "Function Key on the left, Windows Key on the right";
                        }
                        else
                        {
                            uxApplyCB1.Content = "Windows Key on the left, Function Key on the right";
                        }
                    }));
                }
                OnPropertyChanged("IsOn_SwitchFnWin");
            }
        }

        public int Status_USBLED
        {
            get
            {
                return status_USBLED;
            }

            set
            {
                status_USBLED = value;
                OnPropertyChanged("Status_USBLED");
            }
        }
        /// <summary>
        /// 1 when the powerCfg registry value is 2, otherwise 0. UxPower_Panel1 sends index 0 as
        /// PowerCfg 1.
        /// </summary>
        public int Status_PowerCfg
        {
            get
            {
                return status_PowerCfg;
            }

            set
            {
                status_PowerCfg = value;
                OnPropertyChanged("Status_PowerCfg");
            }
        }
        public int Status_GraphicsSwithc
        {
            get
            {
                return status_GraphicsSwithc;
            }

            set
            {
                status_GraphicsSwithc = value;
                OnPropertyChanged("Status_GraphicsSwithc");
            }
        }

        /// <summary>
        /// The empty initial handler lets OnPropertyChanged invoke the event without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// uc_isDark records the theme last applied to this control and uxControl, while isDark is
        /// the requested one. Both start dark, so the first Loaded re-applies colors only if
        /// Initialize chose light.
        /// </summary>
        private bool uc_isDark = true;
        private bool isDark = true;

        private int InitFeatures;
        private bool isAllLoad;
        private bool _isChangingStatus;

        /// <summary>
        /// Mirrors the display power saver toggle. It is cleared when the PowerSaver registry value
        /// is exactly 0 and updated by each click.
        /// </summary>
        bool canPowerSaver = true;
        bool touchPad = true;
        private bool _isSupported_Obnenex;
        /// <summary>
        /// The webcam and backlight flags start true, so those rows count as supported until
        /// GetAllSupportedFlag asks the service.
        /// </summary>
        private bool _isSupported_Webcam = true;
        private bool _isSupported_OD;
        private bool _isSupported_QC3;
        private bool _isSupported_WinKey;
        private bool _isSupported_SwitchFnWin;
        private bool _isSupported_USBLED;
        private bool _isSupported_GraphicsSwithc;
        /// <summary>
        /// GSW and HSW_W are the confirmation controls last placed in uxPopGrid.
        /// UxPopGrid_IsVisibleChanged compares the grid's first child with HSW_W to tell which one
        /// closed.
        /// </summary>
        private WPFOSD.GraphicsSwitchWnd GSW;
        private WPFOSD.HSRSwitchWnd HSW_W;
        /// <summary>
        /// isSupport_New_GPU_Switch and currentGPU_Switch_Status are set only when GPUswitchSP is 1
        /// and the process is admin. A failed or cancelled switch then restores the combo box to
        /// currentGPU_Switch_Status instead of toggling between Discrete and Intergrated.
        /// </summary>
        private bool isSupport_New_GPU_Switch;
        private bool isSupport_UMA_Switch;
        private bool isSupport_Discrete_Switch;
        private int currentGPU_Switch_Status;

       private bool _isOn_Obnenex;
        private int _selectedIndex_Obnenex;
        private bool _isOn_QC3;
        private int _selectedIndex_QC3;
        private bool _isOn_Webcam;
        /// <summary>
        /// Starts true, but Initialize replaces it from the BIOS SystemFamily before any crosshair
        /// decision is made.
        /// </summary>
        public bool IsGamingNB_SystemFamily = true;

        private bool _isOn_TrueColor;
        private bool _isSupported_HDR;
        private bool _info_HDR;
        private bool _auto_HDR;
        private bool _auto_HDR_OnOff;
        private bool _stream_HDR;
        private bool _stream_HDR_OnOff;
        private bool _isSupported_AutoHDR;
        private bool _isSupported_Taillight;
        private bool _isSupported_BackLight = true;
        private bool _isSupported_HSR_Panel;
        private int status_BackLight;
        private int status_HSR_Panel;
        private bool _isOn_Taillight;
        private bool _isSupported_usbPowerShare;
        private bool _isSupported_hibermate;

        /// <summary>
        /// Starts true and is cleared by Initialize when the admin value read through the pipe is
        /// not "True". GetAllSupportedFlag then hides the new GPU switch.
        /// </summary>
        private bool isAdmin = true;

        private bool _isOn_usbPowerShare;
        private bool _isOn_OD;
        private bool _isOn_WinKey;
        private bool _isOn_SwitchFnWin;
        private int status_USBLED;
        private int status_PowerCfg;
        private int status_GraphicsSwithc;

        /// <summary>
        /// True when InitLoading judges the active GPU discrete and false for integrated. The value
        /// is handed to GraphicsSwitchWnd and selects the combo box entry on the old interface.
        /// </summary>
        private bool VGA_Type;
        /// <summary>
        /// Each Thread_* field holds the most recent thread of its kind. Every Set request starts a
        /// new Thread_Set and overwrites the field, while earlier threads may still be running.
        /// </summary>
        internal Thread Thread_Get;
        internal Thread Thread_Set;
        internal Thread Thread_IsSupport;
        internal Thread Thread_Init;
        internal Thread Thread_FirstUI;
        /// <summary>
        /// syncObject guards the writes to IsInitalizing. Both are static, so the flag is shared by
        /// every instance of this control. The selection handlers read it without taking the lock.
        /// </summary>
        private static Object syncObject = new Object();
        private static bool IsInitalizing = false;
        /// <summary>
        /// Set at the end of InitLoading's UI-thread step, after the initial combo box selections.
        /// Handlers that check it therefore ignore those programmatic selections.
        /// </summary>
        public bool isFirstLoad = false;
        private static Obnenex3 Obnenex3_Setting;

        /// <summary>
        /// One-shot flag set when a GPU switch is cancelled. The next
        /// GraphicsSwithc_SelectionChange, caused by restoring the old selection, clears it and
        /// returns without opening another dialog.
        /// </summary>
        bool ScanCode_Status = false;

        /// <summary>
        /// The first two bytes are a fixed prefix. GeneralSettingsCommand copies them, for every
        /// Get, Set or IsSupport request, into a buffer of its own, 2 + payload length, followed by
        /// the UTF-8 payload. For example, "Get;OD" is 6 bytes, so the command is 8 bytes.
        /// </summary>
        private static byte[] CMD_GeneralSettings = { 0, 19 };

        private static byte[] GeneralSettingsCommand(byte[] payload)
        {
            byte[] cmd = new byte[2 + payload.Length];
            System.Array.Copy(CMD_GeneralSettings, 0, cmd, 0, 2);
            System.Array.Copy(payload, 0, cmd, 2, payload.Length);
            return cmd;
        }

        /// <summary>
        /// bool_Graphics_switch and bool_HSR_Swtich stay true while their confirmation control is
        /// open, so further selection changes do not stack dialogs. UxPopGrid_IsVisibleChanged
        /// clears them.
        /// </summary>
        public bool bool_Graphics_switch = false;
        private bool bool_HSR_Swtich = false;
        /// <summary>
        /// tb is the header toggle of whichever of the first two info popups opened last, and
        /// hsr_tb and Power_tb serve the HSR and power popups. Each toggle is disabled while its
        /// popup is open and re-enabled in the matching Closed handler.
        /// </summary>
        private ToggleButton tb, hsr_tb, Power_tb;
        private bool existsObnenex = false;
        private bool existsTrueColor = false;
        public bool isShowUI = false;
        /// <summary>
        /// ExistsObnenex and ExistsTrueColor raise no change notification. WMI_Crosshair reads
        /// ExistsTrueColor through DataCenter.General_Setting.
        /// </summary>
        public bool ExistsObnenex
        {
            get
            {
                return existsObnenex;
            }

            set
            {
                existsObnenex = value;
            }
        }
        public bool ExistsTrueColor
        {
            get
            {
                return existsTrueColor;
            }

            set
            {
                existsTrueColor = value;
            }
        }
        /// <summary>
        /// This overload only loads DataCenter.ComponentID from the registry; that id goes with
        /// every C_Client.SendData request. It calls neither InitializeComponent nor Initialize, so
        /// the XAML controls stay null until Initialize runs.
        /// </summary>
        public UC_General_Setting(bool isBussiness)
        {
            DataCenter.ComponentID = C_Registry.GetKeyIntValue("Component\\Base Module", "ID");
        }
        /// <summary>
        /// Creates the XAML controls first, because everything after it touches named elements. It
        /// then decides row visibility from registry and pipe reads, attaches WMI watchers and
        /// system event handlers, and picks the theme. Each call adds watchers and handlers again.
        /// </summary>
        public void Initialize()
        {
            InitializeComponent();
            IsSupported_HSR_Panel = false;
            IsSupported_Hibermate = false;
            IsSupported_GraphicsSwithc = false;
            bool isCurrentProcessAdmin = false;
            // Any result from the pipe other than the exact string "True" treats the process as
            // non-admin. That hides uxSwitchKeyGrid and later blocks the new GPU switch interface.
            if ("True" != NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB", "IsCurrentProcessAdmin", out isCurrentProcessAdmin))
            {
                isAdmin = false;
                uxSwitchKeyGrid.Visibility = Visibility.Collapsed;
            }

            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            
            // A missing value falls back to the default and matches neither pattern. The family
            // counts as gaming when it starts with A, B, G or D, or with "St". The match is
            // case-sensitive: "Gx1" and "St2" match, while "Sa3" and "gx1" do not.
            string system_Family = GetRegValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily", "").ToString();
            IsGamingNB_SystemFamily = System.Text.RegularExpressions.Regex.IsMatch(system_Family, @"^[ABGD]") || System.Text.RegularExpressions.Regex.IsMatch(system_Family, @"^St");

            //Set default value for trude color support, when meet the situation.
            if (IsGamingNB_SystemFamily)
            {
                try
                {
                    // Only the major version (the text before the first dot) is parsed. "3.1.2"
                    // gives 3 and shows the native crosshair row. Anything below 3, or a
                    // non-numeric major, falls back to the PELRAVEL crosshair row, and only when
                    // TrueColorSupport is positive. A missing key makes GetValue return null.
                    // ToString then throws and the catch applies the same fallback.
                    string[] trueColorVer = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Portrait Displays\\PELRAVEL True Color", "Version", "").ToString().Split('.');
                    if (trueColorVer != null)
                    {

                        int ver = 0;
                        if (int.TryParse(trueColorVer[0], out ver))
                        {
                            if (ver >= 3)
                            {
                                uxCrosshairGrid.Visibility = Visibility.Visible;
                                ExistsTrueColor = true;
                            }
                            else if (0 < C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "TrueColorSupport"))
                            {
                                uxPELRAVEL_CrosshairGrid.Visibility = Visibility.Visible;
                                ExistsTrueColor = false;
                            }
                        }
                        else if (0 < C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "TrueColorSupport"))
                        {
                            uxPELRAVEL_CrosshairGrid.Visibility = Visibility.Visible;
                            ExistsTrueColor = false;
                        }
                    }
                    else
                    {
                        if (0 < C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "TrueColorSupport"))
                        {
                            uxPELRAVEL_CrosshairGrid.Visibility = Visibility.Visible;
                            ExistsTrueColor = false;
                        }
                    }
                }
                catch
                {
                    if (0 < C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "TrueColorSupport"))
                    {
                        uxPELRAVEL_CrosshairGrid.Visibility = Visibility.Visible;
                        ExistsTrueColor = false;
                    }
                }
            }
            // existsObnenex is set only by intObnenex, so intObnenex has to run before Initialize
            // for the Obnenex row to appear. Otherwise the field still holds false here.
            IsSupported_Obnenex = existsObnenex ;
            // Only one of the two gaming-mode objects receives the flag: Gaming_Mode when it is
            // present, otherwise Gaming_Mode_New.
            if (DataCenter.Gaming_Mode != null)
            {
                DataCenter.Gaming_Mode.IsSupportObnenex = existsObnenex;
            }

            else if (DataCenter.Gaming_Mode_New != null)
            {
                DataCenter.Gaming_Mode_New.IsSupportObnenex = existsObnenex;
            }

            // The combo box handler is attached only when Obnenex exists, so no writes are
            // attempted when Obnenex is absent. The watcher reacts to the Obnenex value that other
            // components write.
            if (existsObnenex)
            {
                cboBox_obnenex.SelectionChanged += CboBox_obnenex_SelectionChanged;
                // A WMI RegistryValueChangeEvent query on the HKLM Obnenex value.
                // Watcher_EventArrived runs on a WMI thread for each change. The watcher lives
                // only in a local variable and is not stopped in this method.
                ManagementEventWatcher watch = new ManagementEventWatcher(
                    new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                        @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting' AND ValueName='Obnenex'"));
                watch.EventArrived += new EventArrivedEventHandler(Watcher_EventArrived);
                watch.Start();
            }
            try
            {
                // The same kind of watcher, for the HDR DisplayChange value. The direct call with
                // null arguments loads the HDR state once at startup, and the handler does not use
                // its arguments. If creating or starting the watcher throws, that initial load is
                // skipped too.
                ManagementEventWatcher watch1 = new ManagementEventWatcher(
                    new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                        @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting\\HDR' AND ValueName='DisplayChange'"));
                watch1.EventArrived += new EventArrivedEventHandler(WatcherHDR_EventArrived);
                watch1.Start();
                WatcherHDR_EventArrived(null, null);
            }
            catch { }
            if (existsTrueColor)
            {
                // The watcher is created only when crosshair_enableCrosshair already exists under
                // HKCU. WMI registry events cannot watch HKEY_CURRENT_USER, so the query targets
                // HKEY_USERS under the current user's SID, with backslashes doubled for the WQL
                // string literal.
                if (Registry.GetValue("HKEY_CURRENT_USER\\Software\\Portrait Displays\\PELRAVEL True Color", "crosshair_enableCrosshair", null) != null)
                {
                    WindowsIdentity wi = WindowsIdentity.GetCurrent();
                    ManagementEventWatcher watch1 = new ManagementEventWatcher(
                        new WqlEventQuery(string.Format(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_USERS' AND KeyPath='{0}\\{1}' AND ValueName='{2}'",
                            wi.User.Value, @"Software\Portrait Displays\PELRAVEL True Color".Replace("\\", "\\\\"), "crosshair_enableCrosshair")));
                    watch1.EventArrived += (o_sender, args) =>
                    {
                        WatcherTouchpad_EventArrived();
                    };
                    watch1.Start();
                }
                IsOn_TrueColor = checkTrueColorValue();
            }
            // Only an exact 0 turns the power saver toggle off. Any other stored value leaves the
            // toggle as the XAML declares it.
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "PowerSaver") == 0)
            {
                canPowerSaver = false;
                uxDisplayPowerSaverBtn.IsChecked = false;
            }

            // Shown only when DisplayMonitorSupport is exactly 1.
            // SystemEvents_DisplaySettingsChanged re-evaluates the same rule after display
            // changes.
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "DisplayMonitorSupport"))
            {
                uxDisplayPowerSaver.Visibility = Visibility.Visible;
            }
            else
            {
                uxDisplayPowerSaver.Visibility = Visibility.Collapsed;
            }
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            // A UI_Platform of 1 selects the dark theme and any other value the light one.
            // UserControl_Loaded applies the choice.
            if (DataCenter.PlatformInfo.UI_Platform == 1)
            {
                IsDark = true;
            }
            else
            {
                IsDark = false;
            }
            // Hiding uxPopGrid is what commits or reverts a pending GPU or panel change, in
            // UxPopGrid_IsVisibleChanged.
            uxPopGrid.IsVisibleChanged += UxPopGrid_IsVisibleChanged;
        }

        /// <summary>
        /// Returns defaultValue when the key is missing, so GetValue yields null, when the value is
        /// missing, or when reading throws. The exception message goes only to the console.
        /// </summary>
        private static object GetRegValue(string keyName, string valueName, object defaultValue = null)
        {
            try
            {
                object ret = Registry.GetValue(keyName, valueName, defaultValue);
                return (ret == null) ? defaultValue : ret;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// Runs on each display settings change. It re-queries DisplayPowerSaverInit and discards
        /// the number, then blocks the calling thread, because SpinUntil with a condition that is
        /// never true waits its full 3000 ms. If ChagneGC is 0, the row follows
        /// DisplayMonitorSupport. Otherwise it waits another 3000 ms and checks again, collapsing
        /// the row if ChagneGC is still nonzero, so the worst case takes about six seconds.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            IsChangingStatus = true;
            GetCurrentStatus("DisplayPowerSaverInit");
            SpinWait.SpinUntil(() => false, 3000);
            if (0 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "ChagneGC"))
            {
                if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "DisplayMonitorSupport"))
                {
                    uxDisplayPowerSaver.Visibility = Visibility.Visible;
                }
                else
                {
                    uxDisplayPowerSaver.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                SpinWait.SpinUntil(() => false, 3000);

                if (0 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "ChagneGC"))
                {
                    if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "DisplayMonitorSupport"))
                    {
                        uxDisplayPowerSaver.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        uxDisplayPowerSaver.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    uxDisplayPowerSaver.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Refreshes IsOn_TrueColor from the crosshair registry value. Invoke runs the update on
        /// the UI thread and waits for it, and any exception from the dispatch is swallowed.
        /// </summary>
        private void WatcherTouchpad_EventArrived()
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    IsOn_TrueColor = checkTrueColorValue();
                }));
            }
            catch
            { }
        }
        /// <summary>
        /// Called by the HDR watcher on a WMI thread and once from Initialize with null arguments.
        /// Each of the six HDR properties becomes true only when its registry value is exactly 1,
        /// and any other value gives false. Afterwards DisplayChange is reset to "0" through the
        /// named pipe.
        /// </summary>
        private void WatcherHDR_EventArrived(object sender, EventArrivedEventArgs e)
        {
            //support
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\HDR", "Support"))
            {
                IsSupported_AutoHDR = true;
            }
            else
            {
                IsSupported_AutoHDR = false;
            }
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\HDR", "HDR_Support"))
            {
                Info_HDR = true;
            }
            else
            {
                Info_HDR = false;
            }
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\HDR", "HDR"))
            {
                Auto_HDR =true;
            }
            else
            {
                Auto_HDR = false;
            }
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\HDR", "StreamHDR_Visible"))
            {
                Stream_HDR = true;
            }
            else
            {
                Stream_HDR = false;
            }
            //HDR
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\HDR", "StreamHDR"))
            {
                Stream_HDR_OnOff = true;
            }
            else
            {
                Stream_HDR_OnOff = false;
            }
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\HDR", "AutoHDR"))
            {
                Auto_HDR_OnOff = true;
            }
            else
            {
                Auto_HDR_OnOff = false;
            }
            //Clear
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting\HDR", "DisplayChange", "0");

        }

        /// <summary>
        /// Plain accessors for the GPU combo box index. Setting the index raises
        /// GraphicsSwithc_SelectionChange, whose guards decide whether a dialog opens.
        /// </summary>
        private int getGPU_Switch()
        {
            return cboBox_GraphicsSwithc.SelectedIndex;
        }
        private void setGPU_Switch(int index)
        {
           
            cboBox_GraphicsSwithc.SelectedIndex = index;
        }
        /// <summary>
        /// Fires on every visibility change of uxPopGrid but acts only when it becomes Hidden, when
        /// a confirmation control has closed. The grid's first child tells which one: HSW_W is the
        /// panel dialog, anything else is handled as the GPU dialog in GSW.
        /// </summary>
        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (uxPopGrid.Visibility == Visibility.Hidden)
            {
                if (uxPopGrid.Children[0] == HSW_W)
                {
                    // Confirmed: the Set runs on a new thread, the UI thread sleeps one second,
                    // and then a forced restart with no delay starts (shutdown -r -f -t 0).
                    // Declined: Status_HSR_Panel flips, 1 becomes 0 and any other value becomes 1.
                    if (HSW_W.returnValue)
                    {
                        //Set power plan and preServicemode
                        Thread_Set = new Thread(SetStatus);
                        Thread_Set.Start(string.Join(";", "HSR_Panel", Status_HSR_Panel));
                        System.Threading.Thread.Sleep(1000);
                        System.Diagnostics.Process.Start(@"C:\WINDOWS\system32\shutdown.exe", "-r -f -t 0");
                    }
                    else
                    {
                        if (Status_HSR_Panel == 1)
                        {
                            Status_HSR_Panel = 0;
                        }
                        else
                        {
                            Status_HSR_Panel = 1;
                        }
                    }
                    bool_HSR_Swtich = false;
                }
                else
                {
                    if(GSW != null)
                    {
                        if (GSW.returnValue)
                        {
                            // Confirmed: GPUswitchCH records the chosen index, the Set runs on a
                            // new thread, and after a two-second sleep the service is asked for
                            // VGA_BIOS_Status. Only a result of exactly 1 starts a forced
                            // immediate shutdown (-f -s -t 0). If starting that fails, the user is
                            // asked to restart by hand.
                            IsChangingStatus = true;
                            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "GPUswitchCH", cboBox_GraphicsSwithc.SelectedIndex.ToString());
                            Thread_Set = new Thread(SetStatus);
                            Thread_Set.Start(string.Join(";", "GraphicsSwithc", getGPU_Switch()));
                            System.Threading.Thread.Sleep(2000);
                            //Check FWVar
                            if (GetCurrentStatus("VGA_BIOS_Status") == 1)
                            {
                                try
                                {
                                    System.Diagnostics.Process.Start(@"C:\WINDOWS\system32\shutdown.exe", "-f -s -t 0");

                                }
                                catch
                                {
                                    System.Windows.Forms.MessageBox.Show("Please restart computer to apply this setting.");
                                }
                            }
                            else
                            {
                                // Any other status reports failure and restores the previous
                                // selection. On the old interface the restore toggles, so with
                                // Discrete selected the box goes back to Intergrated, and with any
                                // other index it goes to Discrete.
                                System.Windows.Forms.MessageBox.Show("Process is fail, please try again.");
                                if (isSupport_New_GPU_Switch)
                                {
                                    cboBox_GraphicsSwithc.SelectedIndex = currentGPU_Switch_Status;
                                }
                                else
                                {
                                    if (cboBox_GraphicsSwithc.SelectedIndex == (int)VGAType.Discrete)
                                    {
                                        cboBox_GraphicsSwithc.SelectedIndex = (int)VGAType.Intergrated;
                                    }
                                    else
                                    {
                                        cboBox_GraphicsSwithc.SelectedIndex = (int)VGAType.Discrete; 
                                    }
                                }
                            }
                        }
                        else//cancel
                        {
                            // Cancel: ScanCode_Status makes the next selection handler call return
                            // at once, so the restore below does not reopen the dialog. The
                            // restore follows the same rules as the failure path.
                            ScanCode_Status = true;
                            if (isSupport_New_GPU_Switch)
                            {
                                cboBox_GraphicsSwithc.SelectedIndex = currentGPU_Switch_Status;
                            }
                            else
                            {
                                if (cboBox_GraphicsSwithc.SelectedIndex == (int)VGAType.Discrete)
                                {
                                    cboBox_GraphicsSwithc.SelectedIndex = (int)VGAType.Intergrated;
                                }
                                else
                                {
                                    cboBox_GraphicsSwithc.SelectedIndex = (int)VGAType.Discrete;
                                }
                            }
                        }
                    }
                    // Cleared only after any restore above, so the selection handler raised by
                    // that restore still saw the flag set and opened no new dialog.
                    bool_Graphics_switch = false;
                }
            }
        }

        /// <summary>
        /// Runs the whole Initialize. Unlike the other overload, it does not set
        /// DataCenter.ComponentID.
        /// </summary>
        public UC_General_Setting()
        {
            Initialize();
        }

        /// <summary>
        /// Any number other than 0 counts as on. A missing value reads as "0" through the default
        /// and gives false. A non-numeric value or a missing key makes Parse or ToString throw,
        /// which also gives false.
        /// </summary>
        private bool checkTrueColorValue()
        {
            try
            {
                if (Int32.Parse((Registry.GetValue("HKEY_CURRENT_USER\\Software\\Portrait Displays\\PELRAVEL True Color", "crosshair_enableCrosshair", "0")).ToString(), CultureInfo.InvariantCulture) == 0) return false;
                else return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// The Obnenex3 instance is static and created at most once per process. Later calls leave
        /// existsObnenex unchanged. After a successful init, the current profile is pushed to the
        /// service once.
        /// </summary>
        internal void intObnenex()
        {
            // Without the software the flag is cleared on every call, even if an earlier call had
            // set it.
            if (!Obnenex3.SoftwareExist())
            {
                existsObnenex = false;
                return;
            }
            try
            {
                if (Obnenex3_Setting == null)
                {
                    Obnenex3_Setting = new Obnenex3();
                    if (Obnenex3_Setting.InitObnenex)
                    {
                        existsObnenex = true;
                        SelectedIndex_Obnenex = Obnenex3_Setting.CurrentPorfileIndex;
                        // Later profile changes reported by Obnenex3 update SelectedIndex_Obnenex
                        // through Obnenex3_Setting_OnProfileChagne.
                        Obnenex3_Setting.OnProfileChagne += Obnenex3_Setting_OnProfileChagne;
                        Thread_Set = new Thread(SetStatus);
                        Thread_Set.Start(string.Join(";", "Obnenex", SelectedIndex_Obnenex));
                    }
                    else
                    {
                        existsObnenex = false;
                    }
                }
            }
            catch
            {
                existsObnenex = false;
            }
        }

        private void Obnenex3_Setting_OnProfileChagne(int sender)
        {
            SelectedIndex_Obnenex = sender;
        }

        /// <summary>
        /// Resets InitFeatures to 0 and returns it, so every call returns 0.
        /// </summary>
        public int MainEntry()
        {
            InitFeatures = 0;
            return InitFeatures;
        }
        /// <summary>
        /// Runs on each Loaded. The worker is created only while Thread_Init is null, so later
        /// loads only refresh language and theme. When the control is visible, CMD_UPDATE_UI_SHOW
        /// goes to MainUI, and InitLoading later sends CMD_UPDATE_UI_HIDE.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Thread_Init == null)
            {
                Thread_Init = new Thread(InitLoading);
                Thread_Init.Start();
                if (this.IsVisible)
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                }
            }
            DataCenter.Running = true;
            // Localization is reloaded only when the two LCIDs differ. OS_LCID_Current is then
            // taken from PlatformInfo.OS_LCID.
            if (DataCenter.OS_LCID != DataCenter.OS_LCID_Current)
            {
                DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.OS_LCID;
                C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            }
            if (uxControl != null)
            {
                uxControl.changeLanguage();
            }

            // The theme is re-applied only on a change. Example: with uc_isDark true and isDark
            // false, this control and uxControl switch to light and uc_isDark becomes false. Equal
            // values do nothing.
            if (uc_isDark)
            {
                if (!isDark)
                {
                    uc_isDark = false;
                    C_Localization.ChangeUI_Color(uc_isDark, this);
                    C_Localization.ChangeUI_Color(uc_isDark, uxControl);
                }
            }
            else
            {
                if (isDark)
                {
                    uc_isDark = true;
                    C_Localization.ChangeUI_Color(uc_isDark, this);
                    C_Localization.ChangeUI_Color(uc_isDark, uxControl);
                }
            }
        }

        public void TouchPadFunction(bool touchValue)
        {
            this.TouchPad = touchValue;
        }

        /// <summary>
        /// Clears DataCenter.Running, which UserControl_Loaded sets again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Running = false;
        }

        /// <summary>
        /// Wraps GetAllStatus in IsInitalizing, so selection handlers that check the flag ignore
        /// property changes made while states load.
        /// </summary>
        private void FirstLoadingUI()
        {
            lock (syncObject)
            {
                IsInitalizing = true;
            }
            GetAllStatus();
            lock (syncObject)
            {
                IsInitalizing = false;
            }

        }

        /// <summary>
        /// Runs on Thread_Init. Support flags must load before states, because GetAllStatus queries
        /// several features only when their flag is set. The service calls and property setters run
        /// on this worker thread, and the final step is queued to the UI thread.
        /// </summary>
        public void InitLoading()
        {
            lock (syncObject)
            {
                IsInitalizing = true;
            }
            GetAllSupportedFlag();
            GetAllStatus();
            // Queued, not awaited: IsInitalizing is cleared below while this step may still be
            // pending. The combo box selections here therefore rely on isFirstLoad, which is set
            // last, to keep the selection handlers from acting. Each SpinUntil here blocks the UI
            // thread for one second.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsSupported_GraphicsSwithc)
                {
                    //使用切換GPU後,讀取使用顯卡是否異常
                    System.Threading.SpinWait.SpinUntil(() => false, 1000);
                    // VGA_Type depends on whether the service's VGA_Type agrees with the
                    // GPU_Switch registry flag. Example: the service reports a positive value and
                    // GPU_Switch is 1 or -1, giving discrete at once. If the service is positive
                    // but GPU_Switch is 0, it waits one more second and trusts the service's
                    // second answer. The integrated branch mirrors this with 0 or -1.
                    if (GetCurrentStatus("VGA_Type") > 0)
                    {
                        string sDgpu_Flag = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting","GPU_Switch").ToString();
                        if (sDgpu_Flag == "1" || sDgpu_Flag == "-1")
                        {
                            VGA_Type = true;
                        }
                        else
                        {
                            //sleep延遲時間過短，導致讀到錯誤的值
                            System.Threading.SpinWait.SpinUntil(() => false, 1000);
                            if (GetCurrentStatus("VGA_Type") > 0)
                            {
                                VGA_Type = true;
                            }
                            else
                            {
                                VGA_Type = false;
                            }
                        }
                    }
                    else//Intergrated 
                    {
                        string sDgpu_Flag = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "GPU_Switch").ToString();
                        if (sDgpu_Flag == "0"|| sDgpu_Flag == "-1")
                        {
                            VGA_Type = false;
                        }
                        else
                        {
                            //sleep延遲時間過短，導致讀到錯誤的值
                            System.Threading.SpinWait.SpinUntil(() => false, 1000);
                            if (GetCurrentStatus("VGA_Type") > 0)
                            {
                                VGA_Type = true;
                            }
                            else
                            {
                                VGA_Type = false;
                            }
                        } 
                    }
                    // The new interface restores the stored GPUswitchST index, while the old one
                    // selects Intergrated or Discrete from VGA_Type.
                    if (isSupport_New_GPU_Switch)
                    {
                        setGPU_Switch(currentGPU_Switch_Status);
                    }
                    else
                    {
                        if (!VGA_Type)
                        {
                            cboBox_GraphicsSwithc.SelectedIndex = (int)VGAType.Intergrated;
                        }
                        else
                        {
                            cboBox_GraphicsSwithc.SelectedIndex = (int)VGAType.Discrete;
                        }
                    }
                }
                // Only a positive HSR_Panel state is applied. A reply of 0 keeps the current
                // Status_HSR_Panel.
                if (IsSupported_HSR_Panel)
                {
                    int state = GetCurrentStatus("HSR_Panel");
                    if (state > 0)
                    {
                        Status_HSR_Panel =state;
                    }
                }

                uxContentSV.Visibility = Visibility.Visible;
                // isShowUI lets the hide command reach MainUI only the first time this step runs
                // for an instance.
                if (!isShowUI)
                {
                    isShowUI = true;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                }
                isFirstLoad = true;
            }));
            lock (syncObject)
            {
                IsInitalizing = false;
            }
        }
        /// <summary>
        /// Refreshes only the webcam state. The service call runs on the calling thread and the
        /// property update is queued to the UI thread. Any positive state is on, and 0 is off,
        /// including an unanswered query.
        /// </summary>
        public void ReflashStatus()
        {
            if (IsSupported_Webcam)
            {
                int state = GetCurrentStatus("WebCam");
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (state > 0)
                    {
                        IsOn_Webcam = true;
                    }
                    else
                    {
                        IsOn_Webcam = false;
                    }
                }));
            }
        }

        /// <summary>
        /// The same request as GetSupportedFlag, except the payload is sent without the two-byte
        /// prefix from GeneralSettingsCommand and the result is applied on the UI thread. Support
        /// is assumed unless the reply is exactly IsSupport;&lt;status&gt;;NotSupported. Names
        /// outside the five cases are ignored. The object parameter fits a
        /// ParameterizedThreadStart.
        /// </summary>
        private void SupportedStatus(object obj)
        {
            string status = obj as string;
            bool supportedFlag = true;
            byte[] result = null;
            result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes(string.Join(";", "IsSupport", status)));
            if (result.Length != 0)
            {
                string[] strResult = System.Text.Encoding.UTF8.GetString(result).Split(';');
                if ((strResult != null) && (strResult.Length > 2) && (strResult[0].Equals("IsSupport")) && (strResult[1].Equals(status)) && (strResult[2].Equals("NotSupported")))
                {
                    supportedFlag = false;
                }
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
            switch (status)
            {
                    case "Obnenex":
                        IsSupported_Obnenex = supportedFlag;
                        return;
                    case "WebCam":
                        IsSupported_Webcam = supportedFlag;
                        return;
                    case "QC3":
                        IsSupported_QC3 = supportedFlag;
                        return;
                    case "WinKey":
                        IsSupported_WinKey = supportedFlag;
                        return;
                    case "SwitchFnWin":
                        IsSupported_SwitchFnWin = supportedFlag;
                        return;                    
                };
            }));
        }

        /// <summary>
        /// Runs on the InitLoading worker. Most flags come from GetSupportedFlag. QC3, USB power
        /// share and Taillight come from registry values, and HDR uses both. The GPU block at the
        /// end depends on IsSupported_GraphicsSwithc being set just before it.
        /// </summary>
        private void GetAllSupportedFlag()
        {
            bool sFlag = true;

            sFlag = GetSupportedFlag("WebCam");
            IsSupported_Webcam = sFlag;

            // Only a stored QC3 value of 1 marks it supported. -1 and every other value give
            // false.
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "QC3") == -1)
            {
                IsSupported_QC3 = false;
            }
            else if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "QC3") == 1)
            {
                IsSupported_QC3 = true;
            }
            else
            {
                IsSupported_QC3 = false;
            }
            // When HDR\Support is 1, IsSupported_HDR is false and IsSupported_AutoHDR keeps what
            // WatcherHDR_EventArrived set. Otherwise the service decides HDR support and auto HDR
            // is turned off.
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\HDR", "Support"))
            {
                IsSupported_HDR = false;
            }
            else
            {
                sFlag = GetSupportedFlag("HDR");
                IsSupported_HDR = sFlag;
                IsSupported_AutoHDR = false;
            }
            // USB power share needs both USBsup equal to 1 and IsADL true.
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "USBsup"))
            {
                if (IsADL)
                {
                    IsSupported_usbPowerShare = true;
                }
                else
                {
                    IsSupported_usbPowerShare = false;
                }
            }
            else
            {
                IsSupported_usbPowerShare = false;
            }
            // 0 and 1 mark the taillight supported and set its state. 2 and any other value leave
            // both flags as they were, false by default.
            switch (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "Taillight"))
            {
                case 0:
                    IsOn_Taillight = false;
                    IsSupported_Taillight = true;
                    break;
                case 1:
                    IsOn_Taillight = true;
                    IsSupported_Taillight = true;
                    break;
                case 2:
                    break;
            }
            sFlag = GetSupportedFlag("OD");
            IsSupported_OD = sFlag;
            sFlag = GetSupportedFlag("USB_LED");
            IsSupported_USBLED = sFlag;
            sFlag = GetSupportedFlag("Backlight");
            IsSupported_BackLight = sFlag;
            sFlag = GetSupportedFlag("HSR_Panel");
            IsSupported_HSR_Panel = sFlag;
            sFlag = GetSupportedFlag("PowerCfg");
            IsSupported_Hibermate = sFlag;
            sFlag = GetSupportedFlag("GraphicsSwithc");
            IsSupported_GraphicsSwithc = sFlag;
            //切顯卡
            if (IsSupported_GraphicsSwithc)
            {
                // A GPUswitchSP other than 1 keeps the old interface with only the discrete option
                // flagged. A value of 1 enables the new interface, but only for an admin process;
                // otherwise GPU switching is hidden and the method returns. The UMA option needs
                // GPUswitchUMA exactly 1, while any nonzero GPUswitchDiscrete, -1 included,
                // enables the discrete option.
                if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchSP") == -1)//未支援新切換顯卡介面
                {
                    IsSupport_Discrete_Switch = true;
                }
                else if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchSP") == 1)
                {
                    if (isAdmin == false)//判斷是否有系統管理者贏
                    {
                        IsSupported_GraphicsSwithc = false;
                        IsSupport_Discrete_Switch = true;
                        return;
                    }

                    isSupport_New_GPU_Switch = true;
                    currentGPU_Switch_Status = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchST");
                    ////內顯
                    if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchUMA"))
                    {
                        IsSupport_UMA_Switch = true;
                    }
                    ////獨顯
                    if (0 != C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchDiscrete"))
                    {
                        IsSupport_Discrete_Switch = true;
                    }
                }
                else//不支援介面
                {
                    IsSupport_Discrete_Switch = true;
                }
            }
        }

        /// <summary>
        /// Runs on a WMI thread after the Obnenex value changes. The value is parsed as an index
        /// and mapped to ONEMSI "13" to "16", so 0 gives "13" and 2 gives "15", and the profile is
        /// then applied through Obnenex3_Setting. An index outside 0 to 3 writes no ONEMSI value
        /// but still reaches SetProfile. A non-numeric value throws in Parse, and nothing further
        /// happens.
        /// </summary>
        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string mode = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "Obnenex", "").ToString();
            try
            {
                int sNahi_temp = Int32.Parse(mode);
                NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                switch (sNahi_temp)
                {
                    case 0:
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ONEMSI", "13");
                            break;
                        }
                    case 1:
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ONEMSI", "14");
                            break;
                        }
                    case 2:
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ONEMSI", "15");
                            break;
                        }
                    case 3:
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ONEMSI", "16");
                            break;
                        }

                };
                Obnenex3_Setting.SetProfile(sNahi_temp);
            }
            catch { }
        }

        /// <summary>
        /// Support defaults to true. An empty reply, a short reply, or one echoing a different
        /// command or name all count as supported. Example: "IsSupport;OD;NotSupported" gives
        /// false, while "IsSupport;OD;Supported" gives true.
        /// </summary>
        private bool GetSupportedFlag(string name)
        {
            byte[] command_name = System.Text.Encoding.UTF8.GetBytes(string.Join(";", "IsSupport", name));
            bool supportedFlag = true;
            byte[] result = null;
            result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(command_name));
            {

                if (result.Length != 0)
                {
                    string[] strResult = System.Text.Encoding.UTF8.GetString(result).Split(';');
                    if ((strResult != null) && (strResult.Length > 2) && (strResult[0].Equals("IsSupport")) && (strResult[1].Equals(name)) && (strResult[2].Equals("NotSupported")))
                    {
                        supportedFlag = false;
                    }
                }
            }
            return supportedFlag;
        }

        /// <summary>
        /// Sends the Get payload without the command prefix and applies the result on the UI
        /// thread. A reply state of 0 means off, and any other parsed number means on and also
        /// becomes selectedIndex, which only QC3 uses. Without a matching, parsable reply the state
        /// stays on with index -1.
        /// </summary>
        private void GetStatus(object obj)
        {
            string status = obj as string;
            bool currentStatus = true;
            int selectedIndex = -1;
            byte[] result = null;
            result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes(string.Join(";", "Get", status)));
            {

                if (result.Length != 0)
                {
                    int state = 0;
                    string[] strResult = System.Text.Encoding.UTF8.GetString(result).Split(';');
                    if ((strResult != null) && (strResult.Length > 2) && (strResult[0].Equals("Get")) && (strResult[1].Equals(status)) && int.TryParse(strResult[2], out state))
                    {
                        if (state == 0)
                        {
                            currentStatus = false;
                        }
                        else
                        {
                            selectedIndex = state;
                        }
                    }
                }
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (status)
                {
                    case "WebCam":
                        IsOn_Webcam = currentStatus;
                        return;
                    case "QC3":
                        IsOn_QC3 = currentStatus;
                        SelectedIndex_QC3 = selectedIndex;
                        return;
                    case "WinKey":
                        IsOn_WinKey = currentStatus;
                        return;
                    case "SwitchFnWin":
                        IsOn_SwitchFnWin = currentStatus;
                        return;
                };
            }));
        }

        /// <summary>
        /// Runs on the caller's thread, the worker when called from InitLoading. WebCam, OD, USB
        /// power share, Backlight and USB_LED are read only when supported, while WinKey and
        /// SwitchFnWin are queried regardless. USB power share and power config come from the
        /// registry, not from the service.
        /// </summary>
        public void GetAllStatus()
        {
            int state;
            if (IsSupported_Webcam)
            {
                state = GetCurrentStatus("WebCam");
                if (state > 0)
                {

                    IsOn_Webcam = true;
                }
                else
                {

                    IsOn_Webcam = false;
                }
            }
            state = GetCurrentStatus("WinKey");
            if (state > 0)
            {

                IsOn_WinKey = true;
            }
            else
            {

                IsOn_WinKey = false;
            }
            state = GetCurrentStatus("SwitchFnWin");
            if (state > 0)
            {

                IsOn_SwitchFnWin = true;
            }
            else
            {

                IsOn_SwitchFnWin = false;
            }
            if (IsSupported_OD)
            {
                state = GetCurrentStatus("OD");
                if (state > 0)
                {
                    IsOn_OD = true;
                }
                else
                {
                    IsOn_OD = false;
                }
            }
            if (IsSupported_usbPowerShare)
            {
                if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "USBstatus"))
                {
                    IsOn_usbPowerShare = true;
                }
                else
                {
                    IsOn_usbPowerShare = false;
                }
            }
            // Backlight and USB_LED keep their previous status when the service returns 0, since
            // only positive levels are copied.
            if (IsSupported_BackLight)
            {
                state = GetCurrentStatus("Backlight");
                if (state > 0)
                {
                    Status_BackLight = state;
                }
            }
            if (IsSupported_USBLED)
            {
                state = GetCurrentStatus("USB_LED");
                if (state > 0)
                {
                    Status_USBLED = state;
                }
            }
            // powerCfg 2 maps to Status_PowerCfg 1, and every other value maps to 0.
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "powerCfg") == 2)
            {
                Status_PowerCfg = 1;
            }
            else
            {
                Status_PowerCfg = 0;
            }
            UiRefresh.Refresh(this);
        }

        /// <summary>
        /// Sends Get;&lt;name&gt; with the command prefix on the calling thread and uses the
        /// returned bytes. The reported number is returned only when it is positive and the reply
        /// echoes Get and the same name, and every other case yields 0. Example: "Get;OD;1" gives
        /// 1, "Get;OD;-1" gives 0, and "Get;WebCam;1" for name OD gives 0.
        /// </summary>
        private int GetCurrentStatus(string name)
        {
            int state = 0;
            byte[] command_name = System.Text.Encoding.UTF8.GetBytes(string.Join(";", "Get", name));
            byte[] result = null;
            result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(command_name));
            {

                if (result.Length != 0)
                {
                    string[] strResult = System.Text.Encoding.UTF8.GetString(result).Split(';');
                    if ((strResult != null) && (strResult.Length > 2) && (strResult[0].Equals("Get")) && (strResult[1].Equals(name)) && int.TryParse(strResult[2], out state))
                    {
                        if (state > 0)
                        {
                            return state;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Expects "name;value" as the click handlers build it, so "WebCam;1" becomes
        /// "Set;WebCam;1". Only the first two fields are used, so a value containing ';' is cut
        /// short. The reply is ignored. Each call runs on its own thread, keeping the service call
        /// off the UI thread.
        /// </summary>
        private void SetStatus(object obj)
        {
            string[] everything = (obj as string).Split(';');
            string name = everything[0];
            string value = everything[1];
            byte[] command_name = System.Text.Encoding.UTF8.GetBytes(string.Join(";", "Set", name, value));
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(command_name));
        }

        /// <summary>
        /// Off sends 0, and on sends the profile index plus one, so index 2 sends "Obnenex;3".
        /// </summary>
        private void ChkBox_obnenex_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);           
            Thread_Set.Start(string.Join(";", "Obnenex", IsOn_Obnenex ? (SelectedIndex_Obnenex + 1).ToString() : "0"));
        }

        /// <summary>
        /// Attached in code only when Obnenex exists. It uses the same index-to-ONEMSI mapping as
        /// Watcher_EventArrived (0 → "13" … 3 → "16").
        /// </summary>
        private void CboBox_obnenex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selections made before the combo box is loaded and any change while states
            // are loading.
            if (!cboBox_obnenex.IsLoaded || IsInitalizing)
            {
                return;
            }
            // SetProfile is called twice: first with SelectedIndex_Obnenex, then with the combo
            // box's SelectedIndex after ONEMSI is written. An out-of-range index writes no ONEMSI
            // value, and failures in the pipe or in SetProfile are swallowed.
            Obnenex3_Setting.SetProfile(SelectedIndex_Obnenex);

            try
            {
                int sNahi_temp = (cboBox_obnenex.SelectedIndex);
                NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                switch (sNahi_temp)
                {
                    case 0:
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ONEMSI", "13");
                            break;
                        }
                    case 1:
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ONEMSI", "14");
                            break;
                        }
                    case 2:
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ONEMSI", "15");
                            break;
                        }
                    case 3:
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ONEMSI", "16");
                            break;
                        }

                };
                Obnenex3_Setting.SetProfile(sNahi_temp);
            }
            catch { }
        }

        /// <summary>
        /// The value sent is whatever IsOn_Webcam holds when Click runs: true sends "WebCam;1" and
        /// false sends "WebCam;0". The OD and WinKey handlers below follow the same pattern.
        /// </summary>
        public void ChkBox_webcam_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "WebCam", IsOn_Webcam ? 1 : 0));
        }

        public void ChkBox_OD_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "OD", IsOn_OD ? 1 : 0));
        }

        public void ChkBox_winKey_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "WinKey", IsOn_WinKey ? 1 : 0));            
        }

        private void ChkBox_qc3_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            // Unlike the other handlers, the bool is sent as text, so the request is
            // "Set;QC3_s3s4;True" or "Set;QC3_s3s4;False". The name also differs from the QC3 used
            // for Get.
            Thread_Set.Start(string.Join(";", "QC3_s3s4", IsOn_QC3));
        }

        /// <summary>
        /// Disables the checkbox and shows a Dragon_Delate_Win in uxWinFnGrid to confirm the swap.
        /// The two branches differ only in M_messageBoxStatus. The answer is handled in
        /// Delate_Win_IsVisibleChanged, which re-enables the checkbox.
        /// </summary>
        public void ChkBox_switch_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                uxApplyCB1.IsEnabled = false;
                uxWinFnGrid.Children.Clear();
                Dragon_Delate_Win Delate_W;
                if (uxApplyCB1.IsChecked == true)
                {
                    uxApplyCB1.Content = "Function Key on the left, Windows Key on the right";
                }
                else
                {
                    uxApplyCB1.Content = "Windows Key on the left, Function Key on the right";
                }
                Delate_W = new Dragon_Delate_Win(uc_isDark);
                if (uxApplyCB1.IsChecked == false)
                {
                    Delate_W.M_messageBoxStatus = Dragon_Delate_Win.MessageBoxStatus.FnWin;
                    Delate_W.uxMainWinFnTB.Text = (string)TryFindResource("StringWinFn");
                }
                else
                {
                    Delate_W.M_messageBoxStatus = Dragon_Delate_Win.MessageBoxStatus.WinFn;
                    Delate_W.uxMainWinFnTB.Text = (string)TryFindResource("StringWinFn");
                }

                uxWinFnGrid.Children.Add(Delate_W);
                uxWinFnGrid.Visibility = Visibility.Visible;
                Delate_W.IsVisibleChanged += Delate_Win_IsVisibleChanged;
            }));
        }

        /// <summary>
        /// Runs on each visibility change of the confirmation control. Confirmed: SwitchFnWin is
        /// sent with the current IsOn_SwitchFnWin as 1 or 0. Declined: the property is flipped
        /// back, and its setter also resets the checkbox label.
        /// </summary>
        private void Delate_Win_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as Dragon_Delate_Win).UserStatus)
            {
                IsChangingStatus = true;
                Thread_Set = new Thread(SetStatus);
                Thread_Set.Start(string.Join(";", "SwitchFnWin", IsOn_SwitchFnWin ? 1 : 0));

            }
            else
            {
                IsOn_SwitchFnWin = !IsOn_SwitchFnWin;
            }
            uxApplyCB1.IsEnabled = true;

        }

        private void Btn_HDR_Click(object sender, RoutedEventArgs e)
        {
            CC_Display();
        }

        /// <summary>
        /// async void method: Launcher.LaunchUriAsync opens the Windows display settings page, and
        /// there is no task for a caller to await.
        /// </summary>
        private async void launchDisplay()
        {
            await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:display"));
        }

        /// <summary>
        /// Queues the launch on the UI thread, so callers on other threads can use it.
        /// </summary>
        public void CC_Display()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                launchDisplay();
            }));
        }

        /// <summary>
        /// Guarded by the USB LED combo box being loaded and by IsInitalizing. It sends USB_LED
        /// with the current Status_USBLED.
        /// </summary>
        private void CboBox_obnenex1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!cboBox_USBLED.IsLoaded || IsInitalizing)
            {
                return;
            }
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "USB_LED", Status_USBLED));
        }

        /// <summary>
        /// The guards run in order. Nothing happens before isFirstLoad. A pending ScanCode_Status
        /// is consumed and the change ignored. Changes while unloaded or initializing are ignored,
        /// and while bool_Graphics_switch is set no second dialog opens. Otherwise a
        /// GraphicsSwitchWnd is shown in uxPopGrid with the newly selected index.
        /// </summary>
        public void GraphicsSwithc_SelectionChange(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad)
            {
                return;
            }
            if (ScanCode_Status)
            {
                ScanCode_Status = false;
                return; 
            }
            if (!cboBox_GraphicsSwithc.IsLoaded || IsInitalizing)
            {
                return;
            }
            if (!bool_Graphics_switch )
            {
                bool_Graphics_switch = true;
                GSW = new GraphicsSwitchWnd(DataCenter.IsDark);
                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);
                uxPopGrid.Visibility = Visibility.Visible;
                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = getGPU_Switch();
                GSW.ParentGrid = uxPopGrid;
            }

        }

        /// <summary>
        /// The Crosshair commands go through SetStatus: 3 from this button, 2 from the refresh
        /// button, and 1 or 0 from uxTrueColor1.
        /// </summary>
        private void UxTrueColor_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "Crosshair", 3));
        }

        /// <summary>
        /// Starts the color tool's executable from its fixed install path with the -crosshair
        /// argument. A missing file or failed start is ignored.
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(@"C:\Program Files\Portrait Displays\PELRAVEL True Color\PelravelTrueColor.exe", "-crosshair"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// The direction buttons write CrosshairChange through the pipe: top 3, right 4, down 5,
        /// left 2. Move and color changes write 1.
        /// </summary>
        private void UxTopBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "3");
        }

        private void UxRightBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "4");
        }

        private void UxDownBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "5");
        }

        private void UxLeftBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "2");
        }

        private void UxRefreshBtn_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "Crosshair", 2));
        }

        /// <summary>
        /// Toggles CrosshairMove: any stored value other than "1" becomes "1", and "1" becomes "0".
        /// CrosshairChange 1 is written in both cases.
        /// </summary>
        private void UxMoveCB_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            bool isCurrentProcessAdmin = false;
            if ("1" != NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairMove", out isCurrentProcessAdmin))
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairMove", "1");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairMove", "0");
            }
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "1");
        }

        /// <summary>
        /// Runs when the panel is initialized. A CrosshairColor of -1 is replaced by 1, which is
        /// stored through the pipe, ignoring write failures, and also used locally. The radio
        /// button whose Tag text equals the index is checked, and every child gets Radio_Click. The
        /// foreach cast requires every child to be a RadioButton with a Tag.
        /// </summary>
        private void UxColorWP_Initialized(object sender, EventArgs e)
        {
            WrapPanel wrapPanel = sender as WrapPanel;
            int sIndex = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "CrosshairColor");
            if (sIndex == -1)
            {
                try
                {
                    NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairColor", "1");
                }
                catch { }
                sIndex = 1;
            }
            foreach (RadioButton radioBtn in wrapPanel.Children)
            {
                if (radioBtn.Tag.ToString() == sIndex.ToString())
                {
                    radioBtn.IsChecked = true;
                }
                radioBtn.Click += Radio_Click;
            }
        }
        /// <summary>
        /// Stores the clicked button's Tag as CrosshairColor, then writes CrosshairChange 1. Pipe
        /// failures are swallowed.
        /// </summary>
        private void Radio_Click(object sender, RoutedEventArgs e)
        {
            RadioButton radiobtn = sender as RadioButton;
            try
            {
                NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairColor", radiobtn.Tag.ToString());
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "1");
            }
            catch { }
        }

        /// <summary>
        /// This applies only to gaming families whose crosshair row is the PELRAVEL one. Assigning
        /// IsChecked raises Checked or Unchecked, and so UxTrueColor1_Click runs. Whenever the
        /// stored CrosshairRun differs from the box, a matching Crosshair 1/0 command is sent back
        /// to the service.
        /// </summary>
        public void WMI_Crosshair()
        {
            if (this.IsGamingNB_SystemFamily && DataCenter.General_Setting.ExistsTrueColor == false)
            {
                bool isCurrentProcessAdmin = false;
                // Read through the named pipe on the calling thread, and only the checkbox update
                // is queued to the UI thread. Only the exact string "1" checks the box.
                String returnValue = NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairRun", out isCurrentProcessAdmin);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (returnValue == "1")
                    {
                        DataCenter.General_Setting.uxTrueColor1.IsChecked = true;
                    }
                    else
                    {
                        DataCenter.General_Setting.uxTrueColor1.IsChecked = false;
                    }
                }));
            }
        }

        /// <summary>
        /// Sends Crosshair 1 when the box is checked, and 0 otherwise, including the indeterminate
        /// null state.
        /// </summary>
        private void UxTrueColor1_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            if (uxTrueColor1.IsChecked == true)
            {
                Thread_Set.Start(string.Join(";", "Crosshair", 1));
            }
            else
            {
                Thread_Set.Start(string.Join(";", "Crosshair", 0));
            }
        }

        /// <summary>
        /// Same default rule as the color panel: -1 becomes 0 and is stored. The checkbox is
        /// checked only for 1.
        /// </summary>
        private void UxMoveCB_Initialized(object sender, EventArgs e)
        {
            CheckBox CheckBox = sender as CheckBox;
            int sIndex = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "CrosshairMove");
            if (sIndex == -1)
            {
                try
                {
                    NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairMove", "0");
                }
                catch { }
                sIndex = 0;
            }
            if (sIndex == 1)
            {
                CheckBox.IsChecked = true;
            }
            else
            {
                CheckBox.IsChecked = false;
            }
        }

        /// <summary>
        /// Opening the popup disables the toggle that opened it and remembers it in tb, and
        /// UxPopup_Closed re-enables it. HeaderSite_Click_1 shares tb, so the field holds whichever
        /// toggle opened last.
        /// </summary>
        private void HeaderSite_Click(object sender, RoutedEventArgs e)
        {
            if (uxPopup.IsOpen == false)
            {
                tb = sender as ToggleButton;
                tb.IsEnabled = false;
                uxInfo.IsExpanded = true;
                uxPopup.IsOpen = true;
            }
        }
        private void UxPopup_Closed(object sender, EventArgs e)
        {
            if (uxPopup.IsOpen == false)
            {
                tb.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shows uxControl in colors matching IsDark, then closes the popup.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            uxControl.Visibility = System.Windows.Visibility.Visible;
            tb.IsEnabled = false;
            uxPopup.IsOpen = false;

            if (!IsDark)
            {
                uxControl.ChengeUI_Color(false);
            }
            else
            { uxControl.ChengeUI_Color(true);
            }
        }

        /// <summary>
        /// The two HDR toggles send the current Stream_HDR_OnOff or Auto_HDR_OnOff as 1 or 0.
        /// </summary>
        private void StreamingHDR_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "StreamingHDR", Stream_HDR_OnOff? 1:0));
        }

        private void AutoHDR_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "AutoHDR", Auto_HDR_OnOff ? 1 : 0));
        }

        /// <summary>
        /// Keeps canPowerSaver and the PowerSaver registry value, 1 or 0, in step with the toggle.
        /// Initialize reads the same value at startup.
        /// </summary>
        private void UxDisplayPowerSaverBtn_Click(object sender, RoutedEventArgs e)
        {
            if (uxDisplayPowerSaverBtn.IsChecked == true)
            {
                canPowerSaver = true;
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "PowerSaver", "1");
            }
            else
            {
                canPowerSaver = false;
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "PowerSaver", "0");
            }
        }

        private void HeaderSite_Click_1(object sender, RoutedEventArgs e)
        {
            if (uxPopup1.IsOpen == false)
            {
                tb = sender as ToggleButton;
                tb.IsEnabled = false;
                uxInfo1.IsExpanded = true;
                uxPopup1.IsOpen = true;
            }
        }
        private void UxPopup1_Closed(object sender, EventArgs e)
        {
            if (uxPopup1.IsOpen == false)
            {
                tb.IsEnabled = true;
            }
        }

        /// <summary>
        /// USBstatus written here is the value GetAllStatus reads for IsOn_usbPowerShare.
        /// </summary>
        private void UxPowerShareCB_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            if (uxPowerShareCB.IsChecked == true)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "USBstatus", "1");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "USBstatus", "0");
            }
        }

        /// <summary>
        /// An indeterminate (null) check state sends 0.
        /// </summary>
        private void UxTaillightCB_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "Taillight", uxTaillightCB.IsChecked == true ? 1 : 0));
        }

        /// <summary>
        /// Sends the selected index as the Backlight level once the first load has finished. Unlike
        /// the other selection handlers, it does not check IsInitalizing or raise IsChangingStatus.
        /// </summary>
        private void CboBox_KBswitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad)
            {
                return;
            }
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "Backlight", UxKBBacklight.SelectedIndex));
        }

        private void UxPopup2_Closed(object sender, EventArgs e)
        {
            if (uxPopup2.IsOpen == false)
            {
                hsr_tb.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opens an HSRSwitchWnd in uxPopGrid once per pending change. The answer is handled in
        /// UxPopGrid_IsVisibleChanged, which restarts the machine on confirmation.
        /// </summary>
        private void UxHSR_Panel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad)
            {
                return;
            }
            if (!UxHSR_Panel.IsLoaded || IsInitalizing)
            {
                return;
            }
            if (!bool_HSR_Swtich)
            {
                bool_HSR_Swtich = true;
                HSW_W = new HSRSwitchWnd(DataCenter.IsDark);
                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(HSW_W);
                uxPopGrid.Visibility = Visibility.Visible;
                HSW_W.ParentGrid = uxPopGrid;
            }
        }
        /// <summary>
        /// Same popup pattern, using hsr_tb, which UxPopup2_Closed re-enables.
        /// </summary>
        private void HeaderSite_Click_2(object sender, RoutedEventArgs e)
        {
            if (uxPopup2.IsOpen == false)
            {
                hsr_tb = sender as ToggleButton;
                hsr_tb.IsEnabled = false;
                uxInfo1_HSR.IsExpanded = true;
                uxPopup2.IsOpen = true;
            }
        }

        /// <summary>
        /// Index 0 sends PowerCfg 1, and any other index sends 0.
        /// </summary>
        private void UxPower_Panel1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad)
            {
                return;
            }
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "PowerCfg", UxPower_Panel1.SelectedIndex == 0 ? 1 : 0));
        }

        /// <summary>
        /// Same popup pattern, using Power_tb, which UxPopup3_Closed re-enables.
        /// </summary>
        private void HeaderSite_Click_3(object sender, RoutedEventArgs e)
        {
            if (uxPopup3.IsOpen == false)
            {
                Power_tb = sender as ToggleButton;
                Power_tb.IsEnabled = false;
                uxInfo1_HSR1.IsExpanded = true;
                uxPopup3.IsOpen = true;
            }
        }
        private void UxPopup3_Closed(object sender, EventArgs e)
        {
            if (uxPopup3.IsOpen == false)
            {
                Power_tb.IsEnabled = true;
            }
        }
    }
}
