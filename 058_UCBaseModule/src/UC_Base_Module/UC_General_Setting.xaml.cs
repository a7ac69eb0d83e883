/*
 * Backs a WPF settings page for notebook hardware features. It asks a background service which
 * features are supported and how they are set, reads and watches registry values, shows the
 * results through change-notifying properties bound in XAML, and sends user changes back.
 * Initialize prepares controls, the named-pipe connection and WMI registry watchers.
 * UserControl_Loaded starts InitLoading on a worker thread, which runs GetAllSupportedFlag, then
 * GetAllStatus, then a dispatcher block that sets isFirstLoad. Most handlers do nothing until
 * isFirstLoad is set, and the static IsInitalizing flag also silences selection handlers during
 * loading. Changes go out as "Set" commands on short-lived threads or as registry writes through
 * the pipe, and changes that need a restart go through a confirmation window hosted in uxPopGrid.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CS_CommonAPI;
using Microsoft.Win32;
using WPFOSD;
using NamedPipeClientLib;
using System.IO;
using System.Windows.Input;
using Windows.System;
using System.Windows.Media.Media3D;
using NB_Support;
using UC_Dynamic;
using System.Windows.Resources;
using Dragon_Center;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;

namespace UC_Base_Module
{
    public partial class UC_General_Setting : UserControl, INotifyPropertyChanged
    {
        //TouchPad
        private const int KEYEVENTF_EXTENDEDKEY = 0x0001; //KEY press
        /// <summary>
        /// Flag values for keybd_event: a call with the extended-key flag presses the key, and a
        /// call with KEYEVENTF_KEYUP releases it.
        /// </summary>
        private const int KEYEVENTF_KEYUP = 0x0002; //KEY release
        private const int VK_LCONTROL = 0xA2; //Left Control key code
        /// <summary>
        /// SetForegroundWindow and keybd_event are the imports the TouchPad setter uses to focus
        /// this process's main window and then inject a key chord into it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "SetForegroundWindow")]
        static extern int SetForegroundWindow(IntPtr hwnd);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hwnd, uint wMsg, int wParam, IntPtr lParam);

        /// <summary>
        /// Plain property with no change notification. UserControl_Loaded reads the field to colour
        /// the popup windows, and Button_Click reads the property to pick uxControl's colour
        /// scheme.
        /// </summary>
        public bool IsDark
        {
            get
            {
                return isDark;
            }
            set
            {
                isDark = value;
            }
        }
        private bool isDark = true;
        /// <summary>
        /// Colour flag applied to this control and uxControl in UserControl_Loaded, and passed to
        /// the Fn/Win confirmation window; it starts dark and no shown code changes it.
        /// </summary>
        private bool uc_isDark = true;
        /// <summary>
        /// Reset to zero and returned by MainEntry.
        /// </summary>
        private int InitFeatures = 0;
        private bool isAllLoad = false;
        private bool ux_isNORDEVEX = false;
        /// <summary>
        /// Set when a battery-boost registry change came from outside this page, so the next
        /// Checked/Unchecked handler only refreshes the warning and writes nothing back.
        /// </summary>
        private bool isRegCom = false;
        /// <summary>
        /// Set just before this page writes BatteryBoostLA itself, so the watcher event caused by
        /// that write clears it instead of setting isRegCom.
        /// </summary>
        private bool isUserCom = false;
        /// <summary>
        /// Starts true and is cleared in Initialize when the pipe does not report the process as
        /// admin; it gates USB power share, battery boost and the graphics switch in
        /// GetAllSupportedFlag.
        /// </summary>
        private bool isAdmin = true;
        /// <summary>
        /// Starts with an empty delegate, so OnPropertyChanged can raise the event with no null
        /// check even when nothing is bound.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        private bool _isChangingStatus = false;
        /// <summary>
        /// Loaded on the first USB power-share click and kept for the life of the control.
        /// </summary>
        private GeneralData General_Data;
        /// <summary>
        /// Confirmation windows, each created when its dialog opens; UxPopGrid_IsVisibleChanged
        /// compares uxPopGrid.Children[0] to these references to decide which dialog just closed.
        /// </summary>
        private WPFOSD.GraphicsSwitchWnd GSW;
        private WPFOSD.HSRSwitchWnd HSW_W;
        private WPFOSD.RebootWnd RWnd;
        private WPFOSD.ReSetWnd ReSet_W;
        private WPFOSD.FanCheckWnd Fan_W;
        private bool canPowerSaver = true;
        private bool touchPad = true;
        /// <summary>
        /// Toggle buttons that opened info popups, kept so each popup's Closed handler can enable
        /// its button again. Power_tb is shared by several popups, so the button stored last is the
        /// one re-enabled.
        /// </summary>
        private ToggleButton tb;
        private ToggleButton Fantb;
        private ToggleButton tb_USBShare;
        private ToggleButton hsr_tb;
        private ToggleButton Power_tb;
        private ToggleButton Power_tb_LidAction;
        /// <summary>
        /// Recomputed in Initialize from the BIOS SystemFamily prefix; WMI_Crosshair uses it to
        /// decide whether to sync the crosshair checkbox.
        /// </summary>
        public bool IsGamingNB_SystemFamily = true;
        /// <summary>
        /// Set to true before most background writes; the setter raises PropertyChanged so bound
        /// elements can react. No shown code sets it back to false.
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
                this.OnPropertyChanged("IsChangingStatus");
            }
        }

        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Getter reads the touchpad Enabled value from the current user's registry: "0" gives
        /// false and any other value gives true. When the value is missing, calling ToString on
        /// null throws, the catch swallows it, and the last cached touchPad (initially true) is
        /// returned.
        /// </summary>
        public bool TouchPad
        {
            get
            {
                string regName = "HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\PrecisionTouchPad\\Status";
                string keyName = "Enabled";
                try
                {
                    touchPad = (Registry.GetValue(regName, keyName, null).ToString().Equals("0")) ? false : true;
                }
                catch
                {

                }
                return touchPad;
            }
            // Setter never writes the registry. It compares the requested value with the registry,
            // and only when they differ does it focus this window and inject a key chord, so that
            // the change is made by whatever handles that chord. For example, registry "0" with
            // value true sends the chord, and registry "1" with value true sends nothing.
            set
            {
                try
                {
                    string regName = "HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\PrecisionTouchPad\\Status";
                    string keyName = "Enabled";
                    bool OldValue = (Registry.GetValue(regName, keyName, null).ToString().Equals("0")) ? false : true;
                    touchPad = value;
                    if (OldValue != touchPad)
                    {
                        // 如果狀態不同，執行快速鍵
                        SetForegroundWindow(Process.GetCurrentProcess().MainWindowHandle);
                        // All three keys are pressed in order and only then released, so they
                        // arrive as one chord rather than as separate keystrokes.
                        keybd_event(VK_LCONTROL, 0, KEYEVENTF_EXTENDEDKEY, 0);
                        keybd_event(0x5B, 0, KEYEVENTF_EXTENDEDKEY, 0);
                        keybd_event(0x87, 0, KEYEVENTF_EXTENDEDKEY, 0);
                        keybd_event(VK_LCONTROL, 0, KEYEVENTF_KEYUP, 0);
                        keybd_event(0x5B, 0, KEYEVENTF_KEYUP, 0);
                        keybd_event(0x87, 0, KEYEVENTF_KEYUP, 0);

                    }

                }
                catch
                {

                }

            }
        }
        /// <summary>
        /// This and the following IsSupported_*, IsOn_*, Status_* and Info_* properties share one
        /// pattern: a backing field plus a setter that raises PropertyChanged with the property's
        /// own name. XAML bindings refresh only when that string matches the property name exactly.
        /// </summary>
        private bool _isSupported_Obnenex = false;
        public bool IsSupported_Obnenex
        {
            get
            {
                return _isSupported_Obnenex;
            }
            set
            {
                _isSupported_Obnenex = value;
                this.OnPropertyChanged("IsSupported_Obnenex");
            }
        }

        private bool _isSupported_M99 = false;
        public bool IsSupported_M99
        {
            get
            {
                return _isSupported_M99;
            }
            set
            {

                _isSupported_M99 = value;
                this.OnPropertyChanged("IsSupported_M99");
            }
        }

        private bool _isSupported_OD = false;
        public bool IsSupported_OD
        {
            get
            {
                return _isSupported_OD;
            }
            set
            {

                _isSupported_OD = value;
                this.OnPropertyChanged("IsSupported_OD");
            }
        }

        private bool _isSupported_QC3 = false;
        public bool IsSupported_QC3
        {
            get
            {
                return _isSupported_QC3;
            }
            set
            {
                _isSupported_QC3 = value;
                this.OnPropertyChanged("IsSupported_QC3");
            }
        }
        private bool _isSupported_WinKey = false;
        public bool IsSupported_WinKey
        {
            get
            {
                return _isSupported_WinKey;
            }
            set
            {
                _isSupported_WinKey = value;
                this.OnPropertyChanged("IsSupported_WinKey");
            }
        }

        private bool _isSupported_SwitchFnWin = false;
        public bool IsSupported_SwitchFnWin
        {
            get
            {
                return _isSupported_SwitchFnWin;
            }
            set
            {
                _isSupported_SwitchFnWin = value;
                this.OnPropertyChanged("IsSupported_SwitchFnWin");
            }
        }

        private bool _isSupported_USBLED = false;
        public bool IsSupported_USBLED
        {
            get
            {
                return _isSupported_USBLED;
            }
            set
            {
                _isSupported_USBLED = value;
                this.OnPropertyChanged("IsSupported_USBLED");
            }
        }

        private bool _isSupported_GraphicsSwithc = false;
        public bool IsSupported_GraphicsSwithc
        {
            get
            {
                return _isSupported_GraphicsSwithc;
            }
            set
            {
                _isSupported_GraphicsSwithc = value;
                this.OnPropertyChanged("IsSupported_GraphicsSwithc");
            }
        }

        /// <summary>
        /// True only for admin users when the registry value GPUswitchSP is 1. It chooses between
        /// the multi-mode graphics switch, which restores currentGPU_Switch_Status, and the
        /// two-state switch, which flips the combo between 0 and 1.
        /// </summary>
        private bool isSupport_New_GPU_Switch = false;
        private bool isSupport_UMA_Switch = false;
        public bool IsSupport_UMA_Switch
        {
            get
            {
                return isSupport_UMA_Switch;
            }
            set
            {
                isSupport_UMA_Switch = value;
                this.OnPropertyChanged("IsSupport_UMA_Switch");
            }
        }

        private bool isSupport_Discrete_Switch = false;
        public bool IsSupport_Discrete_Switch
        {
            get
            {
                return isSupport_Discrete_Switch;
            }
            set
            {
                isSupport_Discrete_Switch = value;
                this.OnPropertyChanged("IsSupport_Discrete_Switch");
            }
        }
        /// <summary>
        /// The stored GPU mode read from GPUswitchST. It is used directly as the graphics combo
        /// index when the new switch mode is active and is restored when a switch is cancelled or
        /// fails.
        /// </summary>
        private int currentGPU_Switch_Status = 0;

        private bool _isOn_Obnenex = false;
        public bool IsOn_Obnenex
        {
            get
            {
                return _isOn_Obnenex;
            }
            set
            {
                _isOn_Obnenex = value;
                this.OnPropertyChanged("IsOn_Obnenex");
            }
        }

        /// <summary>
        /// Profile index for the Obnenex feature. ChkBox_obnenex_Click sends index + 1 when the
        /// feature is on and 0 when it is off, so 0 on the wire means off.
        /// </summary>
        private int _selectedIndex_Obnenex = 0;
        public int SelectedIndex_Obnenex
        {
            get
            {
                return _selectedIndex_Obnenex;
            }
            set
            {
                _selectedIndex_Obnenex = value;
                this.OnPropertyChanged("SelectedIndex_Obnenex");
            }
        }

        private bool _isOn_QC3 = false;
        public bool IsOn_QC3
        {
            get
            {
                return _isOn_QC3;
            }
            set
            {
                _isOn_QC3 = value;
                this.OnPropertyChanged("IsOn_QC3");
            }
        }

        /// <summary>
        /// Set by GetStatus to -1 when the service reports 0 or gives no usable reply, and to the
        /// reported value otherwise.
        /// </summary>
        private int _selectedIndex_QC3 = 0;
        public int SelectedIndex_QC3
        {
            get
            {
                return _selectedIndex_QC3;
            }
            set
            {
                _selectedIndex_QC3 = value;
                this.OnPropertyChanged("SelectedIndex_QC3");
            }
        }

        private bool _isOn_Webcam = false;
        public bool IsOn_Webcam
        {
            get
            {
                return _isOn_Webcam;
            }
            set
            {
                _isOn_Webcam = value;
                this.OnPropertyChanged("IsOn_Webcam");
            }
        }

        private bool _isOn_TrueColor = false;
        public bool IsOn_TrueColor
        {
            get
            {
                return _isOn_TrueColor;
            }
            set
            {
                _isOn_TrueColor = value;
                this.OnPropertyChanged("IsOn_TrueColor");
            }
        }

        private bool _isSupported_HDR = false;
        public bool IsSupported_HDR
        {
            get
            {
                return _isSupported_HDR;
            }
            set
            {
                _isSupported_HDR = value;
                this.OnPropertyChanged("IsSupported_HDR");
            }
        }

        private bool _isSupported_Page = false;
        public bool IsSupported_Page
        {
            get
            {
                return _isSupported_Page;
            }
            set
            {
                _isSupported_Page = value;
                this.OnPropertyChanged("IsSupported_Page");
            }
        }

        private bool _isSupported_FanCheck = false;
        public bool IsSupported_FanCheck
        {
            get
            {
                return _isSupported_FanCheck;
            }
            set
            {
                _isSupported_FanCheck = value;
                this.OnPropertyChanged("IsSupported_FanCheck");
            }
        }
        private bool _isSupported_CapsLock = false;
        public bool IsSupported_CapsLock
        {
            get
            {
                return _isSupported_CapsLock;
            }
            set
            {
                _isSupported_CapsLock = value;
                this.OnPropertyChanged("IsSupported_CapsLock");
            }
        }
        private bool _info_HDR = false;
        public bool Info_HDR
        {
            get
            {
                return _info_HDR;
            }
            set
            {

                _info_HDR = value;

                this.OnPropertyChanged("Info_HDR");

            }
        }
        private bool _auto_HDR = false;
        public bool Auto_HDR
        {
            get
            {
                return _auto_HDR;
            }
            set
            {
                _auto_HDR = value;
                this.OnPropertyChanged("Auto_HDR");
            }
        }
        private bool _auto_HDR_OnOff = false;
        public bool Auto_HDR_OnOff
        {
            get
            {
                return _auto_HDR_OnOff;
            }
            set
            {
                _auto_HDR_OnOff = value;
                this.OnPropertyChanged("Auto_HDR_OnOff");
            }
        }
        private bool _stream_HDR = false;
        public bool Stream_HDR
        {
            get
            {
                return _stream_HDR;
            }
            set
            {
                _stream_HDR = value;
                this.OnPropertyChanged("Stream_HDR");
            }
        }
        private bool _stream_HDR_OnOff = false;
        public bool Stream_HDR_OnOff
        {
            get
            {
                return _stream_HDR_OnOff;
            }
            set
            {
                _stream_HDR_OnOff = value;
                this.OnPropertyChanged("Stream_HDR_OnOff");
            }
        }
        private bool _enable_AutoHDR = false;
        public bool Enable_AutoHDR
        {
            get
            {
                return _enable_AutoHDR;
            }
            set
            {
                _enable_AutoHDR = value;
                this.OnPropertyChanged("Enable_AutoHDR");
            }
        }
        private bool _isSupported_AutoHDR = false;
        public bool IsSupported_AutoHDR
        {
            get
            {
                return _isSupported_AutoHDR;
            }
            set
            {
                _isSupported_AutoHDR = value;
                this.OnPropertyChanged("IsSupported_AutoHDR");
            }
        }

        private bool _isSupported_PanelHDR = false;
        public bool IsSupported_PanelHDR
        {
            get
            {
                return _isSupported_PanelHDR;
            }
            set
            {
                _isSupported_PanelHDR = value;
                this.OnPropertyChanged("IsSupported_PanelHDR");
            }
        }
        /// <summary>
        /// Defaults match the SDR/HDR combo indexes that ReSetCommand restores: HDR index 0 and SDR
        /// index 1.
        /// </summary>
        private int status_PanelHDR = 0;
        public int Status_PanelHDR
        {
            get
            {
                return status_PanelHDR;
            }
            set
            {
                status_PanelHDR = value;
                this.OnPropertyChanged("Status_PanelHDR");
            }
        }
        private int status_PanelSDR = 1;
        public int Status_PanelSDR
        {
            get
            {
                return status_PanelSDR;
            }
            set
            {
                status_PanelSDR = value;
                this.OnPropertyChanged("Status_PanelSDR");
            }
        }

        private bool _isSupported_GameBar = false;
        public bool IsSupported_GameBar
        {
            get
            {
                return _isSupported_GameBar;
            }
            set
            {
                _isSupported_GameBar = value;
                this.OnPropertyChanged("IsSupported_GameBar");
            }
        }

        private bool _isSupported_Taillight = false;
        public bool IsSupported_Taillight
        {
            get
            {
                return _isSupported_Taillight;
            }
            set
            {
                _isSupported_Taillight = value;
                this.OnPropertyChanged("IsSupported_Taillight");
            }
        }

        /// <summary>
        /// Starts true and is overwritten by the service's "Backlight" answer. GetAllStatus reads
        /// the backlight level, and ReSetCommand resets it, only when this is false.
        /// </summary>
        private bool _isSupported_BackLight = true;
        public bool IsSupported_BackLight
        {
            get
            {
                return _isSupported_BackLight;
            }
            set
            {
                _isSupported_BackLight = value;
                this.OnPropertyChanged("IsSupported_BackLight");
            }
        }

        private bool _isSupported_HSR_Panel = false;
        public bool IsSupported_HSR_Panel
        {
            get
            {
                return _isSupported_HSR_Panel;
            }
            set
            {
                _isSupported_HSR_Panel = value;
                this.OnPropertyChanged("IsSupported_HSR_Panel");
            }
        }

        private int status_BackLight = 0;
        public int Status_BackLight
        {
            get
            {
                return status_BackLight;
            }
            set
            {
                status_BackLight = value;
                this.OnPropertyChanged("Status_BackLight");
            }
        }

        /// <summary>
        /// Mode applied to the refresh-rate panel. InitLoading sets it only from a positive service
        /// reply, and a cancelled HSR dialog flips it between 0 and 1 to undo the user's pick.
        /// </summary>
        private int status_HSR_Panel = 0;
        public int Status_HSR_Panel
        {
            get
            {
                return status_HSR_Panel;
            }
            set
            {
                status_HSR_Panel = value;
                this.OnPropertyChanged("Status_HSR_Panel");
            }
        }


        private bool _isOn_Taillight = false;
        public bool IsOn_Taillight
        {
            get
            {
                return _isOn_Taillight;
            }
            set
            {
                _isOn_Taillight = value;
                this.OnPropertyChanged("IsOn_Taillight");
            }
        }

        private bool _isOn_Page = false;
        public bool IsOn_Page
        {
            get
            {
                return _isOn_Page;
            }
            set
            {
                _isOn_Page = value;
                this.OnPropertyChanged("IsOn_Page");
            }
        }

        private bool isUsbPowerShare_Restart = false;
        private bool _isSupported_usbPowerShare = false;
        public bool IsSupported_usbPowerShare
        {
            get
            {
                return _isSupported_usbPowerShare;
            }
            set
            {
                _isSupported_usbPowerShare = value;
                this.OnPropertyChanged("IsSupported_usbPowerShare");
            }
        }

        /// <summary>
        /// Set from the service's "PowerCfg" support answer and controls whether the power-button
        /// options are offered.
        /// </summary>
        private bool _isSupported_hibermate = false;
        public bool IsSupported_Hibermate
        {
            get
            {
                return _isSupported_hibermate;
            }
            set
            {
                _isSupported_hibermate = value;
                this.OnPropertyChanged("IsSupported_Hibermate");
            }
        }



        private bool _isSupported_CloseLidAction = false;
        public bool IsSupported_CloseLidAction
        {
            get
            {
                return _isSupported_CloseLidAction;
            }
            set
            {
                _isSupported_CloseLidAction = value;
                this.OnPropertyChanged("IsSupported_CloseLidAction");
            }
        }

        /// <summary>
        /// usb供電狀態
        /// </summary>
        private bool _isOn_usbPowerShare = false;
        public bool IsOn_usbPowerShare
        {
            get
            {
                return _isOn_usbPowerShare;
            }
            set
            {
                _isOn_usbPowerShare = value;
                this.OnPropertyChanged("IsOn_usbPowerShare");
            }
        }

        private bool _isOn_OD = false;
        public bool IsOn_OD
        {
            get
            {
                return _isOn_OD;
            }
            set
            {
                _isOn_OD = value;
                this.OnPropertyChanged("IsOn_OD");
            }
        }

        private bool _isOn_WinKey = false;
        public bool IsOn_WinKey
        {
            get
            {
                return _isOn_WinKey;
            }
            set
            {
                _isOn_WinKey = value;
                this.OnPropertyChanged("IsOn_WinKey");
            }
        }
        private bool _isOn_CapsLock = false;
        public bool IsOn_CapsLock
        {
            get
            {
                return _isOn_CapsLock;
            }
            set
            {
                _isOn_CapsLock = value;
                this.OnPropertyChanged("IsOn_CapsLock");
            }
        }
        /// <summary>
        /// Decides what the next Fn/Win swap click does. When true, the click opens the
        /// confirmation window and clears the flag. When false, the click sends the setting at once
        /// and sets the flag. GetAllStatus clears it before applying the loaded value.
        /// </summary>
        public bool isShowFNwin_Wind = true;   // 判斷是否有記錄使用者系統是否為FNwin
        private bool _isOn_SwitchFnWin = false;
        /// <summary>
        /// The setter also relabels uxApplyCB1 through BeginInvoke, so it can be called from the
        /// worker thread that runs GetAllStatus. The null check skips the label while the named
        /// control does not exist yet.
        /// </summary>
        public bool IsOn_SwitchFnWin
        {
            get
            {
                return _isOn_SwitchFnWin;
            }
            set
            {
                _isOn_SwitchFnWin = value;

                if (uxApplyCB1 != null)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (_isOn_SwitchFnWin == true)
                            this.uxApplyCB1.Content = "Function Key on the left, Windows Key on the right";
                        else uxApplyCB1.Content = "Windows Key on the left, Function Key on the right";
                    }));
                }
                this.OnPropertyChanged("IsOn_SwitchFnWin");
            }
        }

        private int status_USBLED = 0;
        public int Status_USBLED
        {
            get
            {
                return status_USBLED;
            }
            set
            {
                status_USBLED = value;
                this.OnPropertyChanged("Status_USBLED");
            }
        }

        private int status_PowerCfg = 0;
        public int Status_PowerCfg
        {
            get
            {
                return status_PowerCfg;
            }
            set
            {
                status_PowerCfg = value;
                this.OnPropertyChanged("Status_PowerCfg");
            }
        }

        private int status_LidAction = 0;
        public int Status_LidAction
        {
            get
            {
                return status_LidAction;
            }
            set
            {
                status_LidAction = value;
                this.OnPropertyChanged("Status_LidAction");
            }
        }

        private int status_GraphicsSwithc = 0;
        public int Status_GraphicsSwithc
        {
            get
            {
                return status_GraphicsSwithc;
            }
            set
            {
                status_GraphicsSwithc = value;
                this.OnPropertyChanged("Status_GraphicsSwithc");
            }
        }
        private bool _isSupported_BatteryBoost = false;
        public bool IsSupported_BatteryBoost
        {
            get
            {
                return _isSupported_BatteryBoost;
            }
            set
            {
                _isSupported_BatteryBoost = value;
                this.OnPropertyChanged("IsSupported_BatteryBoost");
            }
        }
        private bool _isLater_batteryBoost = false;
        public bool IsLater_batteryBoost
        {
            get
            {
                return _isLater_batteryBoost;
            }
            set
            {
                _isLater_batteryBoost = value;
                this.OnPropertyChanged("IsLater_batteryBoost");
            }
        }
        private bool _isOn_batteryBoost = false;
        /// <summary>
        /// 電池模式
        /// </summary>
        public bool IsOn_batteryBoost
        {
            get
            {
                return _isOn_batteryBoost;
            }
            set
            {
                _isOn_batteryBoost = value;
                int ST = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryBoostST");
                if (ST == 6)
                {
                    IsLater_batteryBoost = false;
                }
                else
                {
                    if (value == true)
                    {
                        if (ST == 0)
                        {
                            IsLater_batteryBoost = true;
                        }
                        else IsLater_batteryBoost = false;
                    }
                    else
                    {
                        if (ST == 0)
                        {
                            IsLater_batteryBoost = false;
                        }
                        else IsLater_batteryBoost = true;
                    }
                }

                this.OnPropertyChanged("IsOn_batteryBoost");
            }
        }
        /// <summary>
        /// Worked out in InitLoading from the service's VGA_Type and the registry GPU_Switch. In
        /// two-state mode it selects combo index 0 (false) or 1 (true), and it is passed to
        /// GraphicsSwitchWnd.
        /// </summary>
        private bool VGA_Type = false;

        /// <summary>
        /// Unlike the bound properties, these two raise no change notification. Initialize copies
        /// existsObnenex into IsSupported_Obnenex, and WMI_Crosshair reads ExistsTrueColor through
        /// DataCenter.General_Setting.
        /// </summary>
        private bool existsObnenex = false;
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

        private bool existsTrueColor = false;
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
        /// False until the end of InitLoading's dispatcher block. Most click and selection handlers
        /// return early while it is false, so the values applied during loading are not sent back
        /// as changes.
        /// </summary>
        public bool isFirstLoad = false;
        /// <summary>
        /// Makes sure the UPDATE_UI_HIDE message from InitLoading is sent only once.
        /// </summary>
        public bool isShowUI = false;
        public bool Loading = false;
        /// <summary>
        /// Set at the end of GetAllStatus. The dispatcher block in InitLoading waits for it before
        /// it finishes loading.
        /// </summary>
        private bool isLoadFinish = false;

        #region 

        internal System.Threading.Thread Thread_Get;
        /// <summary>
        /// Reassigned for every background write, so only the most recent thread is referenced.
        /// Earlier threads run to completion on their own.
        /// </summary>
        internal System.Threading.Thread Thread_Set = null;
        internal System.Threading.Thread Thread_IsSupport;
        internal System.Threading.Thread Thread_Init;
        internal System.Threading.Thread Thread_FirstUI;

        /// <summary>
        /// Lock object for the IsInitalizing flag. Both are static, so every instance of this
        /// control shares them.
        /// </summary>
        private static object syncObject = new Object();
        /// <summary>
        /// Two-byte header that GeneralSettingsCommand copies in front of every IsSupport/Get/Set
        /// request; the array is shared, so it must never be written to.
        /// </summary>
        private static byte[] CMD_GeneralSettings = new byte[] { 0x00, 19 };

        // A general-settings command: the first two bytes of CMD_GeneralSettings, which are the
        // command header, and the text payload after them, in a new buffer for each call, so the
        // shared static is never resized. For example, "IsSupport;OD" is 12 bytes, so the command is
        // 14 bytes long.
        private static byte[] GeneralSettingsCommand(byte[] payload)
        {
            byte[] cmd = new byte[2 + payload.Length];
            Array.Copy(CMD_GeneralSettings, 0, cmd, 0, 2);
            Array.Copy(payload, 0, cmd, 2, payload.Length);
            return cmd;
        }

        /// <summary>
        /// Static and created at most once by intObnenex; Watcher_EventArrived and
        /// CboBox_obnenex_SelectionChanged call SetProfile on it.
        /// </summary>
        private static Obnenex3 Obnenex3_Setting;

        /// <summary>
        /// True while InitLoading or FirstLoadingUI is reading states. The Obnenex, USB LED,
        /// graphics and HSR selection handlers ignore changes while it is set.
        /// </summary>
        private static bool IsInitalizing = false;
        /// <summary>
        /// One-shot flag set before a cancelled graphics switch restores the combo index;
        /// GraphicsSwithc_SelectionChange clears it and swallows the SelectionChanged raised by
        /// that restore instead of opening the dialog again.
        /// </summary>
        private bool ScanCode_Status = false;
        public string path_M99 = string.Empty;

        /// <summary>
        /// Set by WMI_Crosshair when it changes uxTrueColor1 from the registry, and cleared by
        /// UxTrueColor1_Click, which then returns without sending anything.
        /// </summary>
        private bool isWMI_Event = false;

        /// <summary>
        /// Sets only the component ID that every C_Client.SendData call targets. Unlike the
        /// parameterless constructor, it does not call Initialize.
        /// </summary>
        public UC_General_Setting(bool isBussiness)
        {
            DataCenter.ComponentID = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module", "ID");
        }

        /// <summary>
        /// Order matters here: InitializeComponent must run before anything that touches named
        /// controls. The pipe connection must come before the admin read. The WMI watchers are
        /// started last, once the fields they update are ready.
        /// </summary>
        public void Initialize()
        {
            InitializeComponent();
            // Resets the support flags so that the bound sections start hidden until
            // GetAllSupportedFlag decides what the hardware offers.
            IsSupported_HSR_Panel = false;
            IsSupported_Hibermate = false;
            IsSupported_GraphicsSwithc = false;
            IsSupported_CloseLidAction = false;
            IsSupported_M99 = false;
            IsSupported_Page = false;
            IsSupported_FanCheck = false;
            IsSupported_BatteryBoost = false;
            IsSupported_PanelHDR = false;
            IsSupported_CapsLock = false;

            //af detect mouse
            M99Timer.Interval = 1000 * 60;//60秒
            M99Timer.Tick += M99Timer_Tick;
            M99Timer.Stop();
            WatchM99_FIle();

            bool read_CurrentProcessAdmin = false;
            // Makes up to 10 connection attempts with a 1-second wait between them. After the
            // tenth failure the loop still waits once more before it breaks, so the calling thread
            // can block for about 10 seconds.
            bool result = NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);

            int timeout = 0;
            while (!result)
            {
                timeout++;
                // SpinUntil with a condition that is always false simply waits for the whole
                // timeout, so this acts as a 1-second sleep.
                System.Threading.SpinWait.SpinUntil(() => { return false; }, 1000);
                if (timeout == 10) break;
                result = NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
            }
            // Any reply other than the exact string "True", including a failed read, counts as
            // non-admin. That hides the Fn/Win swap grid and turns off USB power share.
            if (NativeNamedPipeClient.ReadRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsCurrentProcessAdmin", out read_CurrentProcessAdmin) != "True")
            {
                isAdmin = false;
                uxSwitchKeyGrid.Visibility = Visibility.Collapsed;
                IsSupported_usbPowerShare = false;
            }

            // Initial CC Language
            CS_CommonAPI.C_Localization.ChangeToSelectedLanguage(CS_CommonAPI.C_Localization.GetCurrentUILanguageResourceName(), this);
            // GetRegValue falls back to the given default when the value is missing or reading
            // fails. The CapsLock option is enabled when the board ID contains any of these
            // substrings.
            string bd = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";
            string boardid = (string)GetRegValue(bd, "BaseBoardProduct", "");
            if (boardid.Contains("15T1") || boardid.Contains("15T3") || boardid.Contains("15TK") || boardid.Contains("1861") || boardid.Contains("1862"))
            {
                IsSupported_CapsLock = true;
            }


            string SystemFamily = (string)GetRegValue(bd, "SystemFamily", "");
            // Each pattern is an anchored prefix match and is case-sensitive. A family string
            // starting with uppercase "D" passes the first pattern, while the same string in
            // lowercase passes none.
            IsGamingNB_SystemFamily = Regex.IsMatch(SystemFamily, "^[ABGD]") ||
                Regex.IsMatch(SystemFamily, "^St") ||
                Regex.IsMatch(SystemFamily, "^Titan") ||
                Regex.IsMatch(SystemFamily, "^Stealth") ||
                Regex.IsMatch(SystemFamily, "^Raider") ||
                Regex.IsMatch(SystemFamily, "^Vector") ||
                Regex.IsMatch(SystemFamily, "^Crosshair") ||
                Regex.IsMatch(SystemFamily, "^Pulse") ||
                Regex.IsMatch(SystemFamily, "^Katana") ||
                Regex.IsMatch(SystemFamily, "^Sword") ||
                Regex.IsMatch(SystemFamily, "^Cyborg") ||
                Regex.IsMatch(SystemFamily, "^Thin") ||
                Regex.IsMatch(SystemFamily, "^Delta") ||
                Regex.IsMatch(SystemFamily, "^Alpha") ||
                Regex.IsMatch(SystemFamily, "^Bravo");
            if (IsGamingNB_SystemFamily)
            {
                try
                {
                    // The version string is split on dots and only the major number is used.
                    // "3.1.0" gives 3 and shows uxCrosshairGrid with ExistsTrueColor true. "2.9"
                    // gives 2 and falls back to the TrueColorSupport check. "" gives a part that
                    // does not parse and also falls back. A missing key makes ToString throw,
                    // which leads to the same fallback in the catch.
                    var mtcVersion = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Portrait Displays\\PELRAVEL True Color", "Version", "").ToString().Split('.');
                    if (mtcVersion != null)
                    {
                        int mtcMajor = 0;
                        if (int.TryParse(mtcVersion[0], out mtcMajor))
                        {
                            if (mtcMajor >= 3)
                            {
                                this.uxCrosshairGrid.Visibility = Visibility.Visible;
                                ExistsTrueColor = true;
                            }
                            else if (0 < CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "TrueColorSupport"))
                            {
                                uxPELRAVEL_CrosshairGrid.Visibility = Visibility.Visible;
                                ExistsTrueColor = false;
                            }
                        }
                        else if (0 < CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "TrueColorSupport"))
                        {
                            uxPELRAVEL_CrosshairGrid.Visibility = Visibility.Visible;
                            ExistsTrueColor = false;
                        }
                            
                    }
                    else if (0 < CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "TrueColorSupport"))
                    {
                        uxPELRAVEL_CrosshairGrid.Visibility = Visibility.Visible;
                        ExistsTrueColor = false;
                    }
                }
                catch
                {
                    if (0 < CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "TrueColorSupport"))
                    {
                        uxPELRAVEL_CrosshairGrid.Visibility = Visibility.Visible;
                        ExistsTrueColor = false;
                    }
                }
            }

            // Shares the Obnenex support result with the gaming-mode page when that page exists.
            IsSupported_Obnenex = existsObnenex;
            if (DataCenter.Gaming_Mode_New != null)
            {
                DataCenter.Gaming_Mode_New.IsSupportObnenex = existsObnenex;
            }

            if (existsObnenex)
            {
                cboBox_obnenex.SelectionChanged += CboBox_obnenex_SelectionChanged;
                // WQL needs every backslash in KeyPath doubled, which is why the C# literal has
                // four. The watcher fires whenever the Obnenex value under the component key is
                // written.
                ManagementEventWatcher watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\GeneralSetting' " +
                "AND ValueName='Obnenex'"));
                watcher.EventArrived += new EventArrivedEventHandler(Watcher_EventArrived);
                watcher.Start();
            }
            try
            {
                // The handler is called once with null arguments right after the watcher starts,
                // so the HDR properties are filled at once instead of waiting for the first
                // registry change. The handler ignores its arguments.
                ManagementEventWatcher watcherHDR = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\GeneralSetting\\\\HDR' " +
                "AND ValueName='DisplayChange'"));
                watcherHDR.EventArrived += new EventArrivedEventHandler(WatcherHDR_EventArrived);
                watcherHDR.Start();
                WatcherHDR_EventArrived(null, null);
            }
            catch
            {
            }
            try
            {
                ManagementEventWatcher watcherWolfLA = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\GeneralSetting' " +
                "AND ValueName='BatteryBoostLA'"));
                watcherWolfLA.EventArrived += new EventArrivedEventHandler(WatcherWolfLA_EventArrived);
                watcherWolfLA.Start();
            }
            catch
            {
            }
            if (existsTrueColor)
            {
                // WMI registry events cannot watch HKEY_CURRENT_USER directly, so the query
                // watches the same key under HKEY_USERS with the current user's SID as the first
                // path segment.
                if (Registry.GetValue("HKEY_CURRENT_USER\\Software\\Portrait Displays\\PELRAVEL True Color", "crosshair_enableCrosshair", null) != null)
                {
                    WindowsIdentity identity = WindowsIdentity.GetCurrent();
                    string currentUserSID = identity.User.Value;
                    string currentUserHintSubKey = @"Software\Portrait Displays\PELRAVEL True Color";
                    string queryString = String.Format(
                         @"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_USERS' " +
                         @"AND KeyPath='{0}\\{1}' AND ValueName='{2}'",
                         currentUserSID, currentUserHintSubKey.Replace(@"\", @"\\"), "crosshair_enableCrosshair");
                    ManagementEventWatcher watcherOutlet = new ManagementEventWatcher(new WqlEventQuery(queryString));
                    watcherOutlet.EventArrived += new EventArrivedEventHandler((object o_sender, EventArrivedEventArgs args) =>
                    {
                        // Despite the handler's name, this only re-reads the crosshair value into
                        // IsOn_TrueColor.
                        WatcherTouchpad_EventArrived();
                    });
                    watcherOutlet.Start();
                }
                IsOn_TrueColor = checkTrueColorValue();
            }


            // Only a stored 0 unchecks the display power saver; a missing value (-1) leaves the
            // XAML default.
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "PowerSaver") == 0)
            {
                canPowerSaver = false;
                uxDisplayPowerSaverBtn.IsChecked = false;
            }
            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "DisplayMonitorSupport"))
            {
                uxDisplayPowerSaver.Visibility = Visibility.Visible;
            }
            else
            {
                uxDisplayPowerSaver.Visibility = Visibility.Collapsed;
            }
            //Display event
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            uxPopGrid.IsVisibleChanged += UxPopGrid_IsVisibleChanged;
        }
        System.Windows.Forms.Timer M99Timer = new System.Windows.Forms.Timer();
        private void M99Timer_Tick(object sender, EventArgs e)
        {
            WatchM99_FIle();
        }

        /// <summary>
        /// Stops the timer first, so a tick started by Btn_OK_Click leads to one check only. The
        /// work is queued to the dispatcher because it changes button visibility.
        /// </summary>
        public void WatchM99_FIle()
        {
            M99Timer.Stop();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                string InstalltionPath = string.Empty;
                // GetValue returns null only when the uninstall key itself is missing. A key that
                // exists without the value returns the empty default, and the path built from it
                // then fails the File.Exists check.
                var obj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{1D92CCC2-88B9-4B0D-A066-DFB6E72BFECA}_is1", "Inno Setup: App Path", "");
                if (obj != null)
                {
                    InstalltionPath = obj.ToString();
                }
                else
                {
                    btn_OK.Visibility = Visibility;
                    btn_Launch.Visibility = Visibility.Collapsed;
                    return;
                }

                path_M99 = InstalltionPath + "\\PELRAVEL GAMING MOUSE M99 Pro.exe";
                if (File.Exists(path_M99))
                {
                    // A watcher is attached only when the executable exists, so its deletion can
                    // switch the buttons back without another timed check.
                    FileSystemWatcher fileSystemWatcher = new FileSystemWatcher();
                    fileSystemWatcher.Path = InstalltionPath;
                    fileSystemWatcher.Deleted += Watcher_Deleted;
                    fileSystemWatcher.Filter = "PELRAVEL GAMING MOUSE M99 Pro.exe";
                    fileSystemWatcher.EnableRaisingEvents = true;

                    btn_Launch.Visibility = Visibility.Visible;
                    btn_OK.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btn_OK.Visibility = Visibility;
                    btn_Launch.Visibility = Visibility.Collapsed;
                }

            }));
        }


        /// <summary>
        /// FileSystemWatcher raises events on a thread-pool thread, so the UI changes are queued to
        /// the dispatcher. Unsubscribing makes later events from this watcher do nothing. Clearing
        /// path_M99 makes UserControl_Loaded run the install check again while the mouse is
        /// attached.
        /// </summary>
        private void Watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            var watcher = sender as FileSystemWatcher;
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                btn_OK.Visibility = Visibility;
                btn_Launch.Visibility = Visibility.Collapsed;
                watcher.Deleted -= Watcher_Deleted;
                path_M99 = "";
            }));
        }

        /// <summary>
        /// Wraps Registry.GetValue so that a null result or an exception (for example a malformed
        /// key name) both give the caller's default.
        /// </summary>
        private static object GetRegValue(string keyName, string valueName, object defaultValue = null)
        {
            try
            {
                var value = Registry.GetValue(keyName, valueName, defaultValue);
                if (value == null)
                    return defaultValue;
                return value;
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
            return defaultValue;
        }

        /// <summary>
        ///  通知DisplayPowerSaver模式被更換了
        /// </summary>
        private void DisplayPowerSaverChange(object obj)
        {
            GetCurrentStatus("DisplayPowerSaverInit");

            System.Threading.SpinWait.SpinUntil(() => { return false; }, 3000);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ChagneGC") == 0)
                {
                    if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "DisplayMonitorSupport"))
                    {
                        uxDisplayPowerSaver.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        uxDisplayPowerSaver.Visibility = Visibility.Collapsed;
                    }
                    return;
                }

                System.Threading.SpinWait.SpinUntil(() => { return false; }, 3000);
                if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ChagneGC") == 0)
                {
                    if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "DisplayMonitorSupport"))
                    {
                        uxDisplayPowerSaver.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        uxDisplayPowerSaver.Visibility = Visibility.Collapsed;
                    }
                    return;
                }

                if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "DisplayMonitorSupport"))
                {
                    uxDisplayPowerSaver.Visibility = Visibility.Visible;
                }
                else
                {
                    uxDisplayPowerSaver.Visibility = Visibility.Collapsed;
                }
            }));
        }
        /// <summary>
        /// Marks a change in progress and moves the slow refresh off the thread that raised the
        /// system event.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(DisplayPowerSaverChange));
            Thread_Set.Start();
        }
        private void WatcherTouchpad_EventArrived()
        {
            try
            {
                // Invoke waits until the dispatcher has updated the property. Any exception, for
                // example while the dispatcher shuts down, is swallowed.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    IsOn_TrueColor = checkTrueColorValue();
                }));
            }
            catch
            {

            }
        }
        //watch Battery boost registry change to check whether show reboot button
        private void WatcherWolfLA_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // WMI events arrive on a non-UI thread, so all control changes are queued to the
            // dispatcher.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.IsEnabled = false; // Prevent the occurrence of repeated clicks when the system cannot respond.

                if (isUserCom == true) isUserCom = false;// Avoid event-triggered responses from your own switches.
                else isRegCom = true;// get registry changed value.
                // LA -1 means the value is missing and leaves the checkbox as it is. Changing
                // IsOn_batteryBoost updates the bound checkbox and raises Checked/Unchecked, and
                // those handlers see isRegCom and only refresh the warning instead of writing
                // back.
                int LA = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryBoostLA");
                if (LA != -1)
                {
                    if (LA > 0)
                    {
                        IsOn_batteryBoost = true;
                    }
                    else IsOn_batteryBoost = false;
                }

                // The warning is shown when the requested state (LA) differs from the applied one
                // (ST). For example, LA 1 with ST 0 shows it, and LA 1 with ST 1 hides it. A
                // missing ST leaves the warning unchanged.
                int ST = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryBoostST");
                if (ST != -1)
                {
                    if (LA != ST)
                    {
                        uxWarnGrid.Visibility = Visibility.Visible;
                    }
                    else uxWarnGrid.Visibility = Visibility.Collapsed;
                }
                this.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Maps each HDR registry value to a property, where only 1 counts as true and anything
        /// else (including -1 for missing) as false. It then writes DisplayChange back to "0"
        /// through the pipe, which is the same value this watcher observes.
        /// </summary>
        private void WatcherHDR_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\HDR", "Support"))
            {
                IsSupported_AutoHDR = true;
            }
            else
            {
                IsSupported_AutoHDR = false;
            }
            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\HDR", "GameBarVersion"))
            {
                IsSupported_GameBar = true;
            }
            else
            {
                IsSupported_GameBar = false;
            }

            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\HDR", "HDR_Support"))
            {
                Info_HDR = true;
            }
            else
            {
                Info_HDR = false;
            }
            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\HDR", "HDR"))
            {
                Auto_HDR = true;
            }
            else
            {
                Auto_HDR = false;
            }

            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\HDR", "StreamHDR_Visible"))
            {
                Stream_HDR = true;
            }
            else
            {
                Stream_HDR = false;
            }
            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\HDR", "StreamHDR"))
            {
                Stream_HDR_OnOff = true;
            }
            else
            {
                Stream_HDR_OnOff = false;
            }
            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\HDR", "AutoHDR"))
            {
                Auto_HDR_OnOff = true;
            }
            else
            {
                Auto_HDR_OnOff = false;
            }
            NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
            NativeNamedPipeClient.WriteRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting\\HDR", "DisplayChange", "0");
        }

        /// <summary>
        /// The graphics combo's SelectedIndex serves as the GPU mode value, so these helpers must
        /// run on the UI thread.
        /// </summary>
        private int getGPU_Switch() { return cboBox_GraphicsSwithc.SelectedIndex; }

        private void setGPU_Switch(int index) { cboBox_GraphicsSwithc.SelectedIndex = index; }


        #endregion Readmain program setting variable

        #region Function


        /// <summary>
        /// Restores defaults after the reset dialog is confirmed. It sends the service's reset
        /// command, sets each supported toggle and replays its click handler, writes registry
        /// defaults through the pipe, and finally restarts or shuts down. The handlers it calls
        /// check isFirstLoad, so a reset has no effect on them before loading finishes.
        /// </summary>
        public void ReSetCommand()
        {
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ResetCommand);

            // Setting the bound property and then calling the handler with null arguments
            // reproduces a user click, because the handlers read the property or the bound control
            // rather than the sender.
            IsOn_WinKey = true;
            ChkBox_winKey_Click(null, null);

            if (IsSupported_OD == true)
            {
                IsOn_OD = true;
                ChkBox_OD_Click(null, null);
            }

            if (IsSupported_CapsLock == true)
            {
                IsOn_CapsLock = true;
                UxApplyCB3_Checked(null, null);
            }

            if (IsSupported_PanelHDR)
            {
                // HDR index 0 writes HDRpin "1" and SDR index 1 writes SDRpin "0", which matches
                // the Status_PanelHDR and Status_PanelSDR defaults.
                this.UxHDR_Panel.SelectedIndex = 0;
                UxHDR_Panel_SelectionChanged(null, null);
                this.UxSDR_Panel.SelectedIndex = 1;
                UxSDR_Panel_SelectionChanged(null, null);
            }

            NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
            // With an AI Engine version present, Intelligent is set to 0 (and Engine to 0 when
            // Performance is 1). Without one, Intelligent is set to 1. ACA_CH becomes "4" either
            // way.
            string vision = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\AI Engine", "Version");
            string path = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario";

            if (!string.IsNullOrWhiteSpace(vision))
            {
                NativeNamedPipeClient.WriteRegistry(0, path, "Intelligent", "0");
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4"); //Intelligent acceleration 
                if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance"))
                {
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0"); //Engine support acceleration
                }
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(0, path, "Intelligent", "1");
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
            }

            //Visible when supported
            if (uxPELRAVEL_CrosshairGrid.Visibility == Visibility.Visible)
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairColor", "1");//colour X
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairRun", "0");//Lock closed
            }

            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "SurgeControl", "0");  //Surge control closed

            //Power saver
            if (uxDisplayPowerSaver.Visibility == Visibility.Visible)
            {
                uxDisplayPowerSaverBtn.IsChecked = true;
                UxDisplayPowerSaverBtn_Click(null, null);
            }

            //USB power share
            if (IsSupported_usbPowerShare == true)
            {
                IsOn_usbPowerShare = true;
                UxPowerShareCB_Click(null, null);
            }

            //Taillight
            if (IsSupported_Taillight == true)
            {
                IsOn_Taillight = true;
                UxTaillightCB_Click(null, null);
            }


            if (IsSupported_BackLight == false)
            {
                Status_BackLight = 2;
                // Setting Status_BackLight updates the bound combo synchronously, so the handler
                // then reads index 2 from UxKBBacklight.
                CboBox_KBswitch_SelectionChanged(null, null);
            }

            //Page ON/OFF
            if (IsSupported_Page == true)
            {
                IsOn_Page = true;
                UxPageCB_Click(null, null);
            }


            //GraphicsSwithc to Hybird
            if (IsSupported_GraphicsSwithc)
            {
                // When the combo already shows index 0, only a restart follows. Otherwise
                // GPUswitchCH is set to "0" and the current index is sent, and a shutdown follows
                // only if the service then reports VGA_BIOS_Status 1. With any other reply the
                // method ends without restarting.
                if (cboBox_GraphicsSwithc.SelectedIndex == 0)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(2000);
                        Process proc = new Process();
                        // The shutdown arguments /r /f /t 0 restart at once and force running
                        // applications to close; /f /s /t 0 powers off instead.
                        proc.StartInfo = new ProcessStartInfo("shutdown", "/r /f /t 0")
                        {
                            CreateNoWindow = true,
                            UseShellExecute = false
                        };
                        proc.Start();
                    }
                    catch { }
                    return;
                }
                else
                {
                    IsChangingStatus = true;
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "GPUswitchCH", "0");
                    Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                    Thread_Set.Start(string.Join(";", "GraphicsSwithc", getGPU_Switch()));

                    // The Set runs on its own thread, so this pause keeps the following
                    // VGA_BIOS_Status query from being sent before it. The pause blocks the UI
                    // thread.
                    System.Threading.Thread.Sleep(2000);

                    if (GetCurrentStatus("VGA_BIOS_Status") == 1)
                    {
                        try
                        {
                            Process proc = new Process();
                            proc.StartInfo = new ProcessStartInfo("shutdown", "/f /s /t 0")
                            {
                                CreateNoWindow = true,
                                UseShellExecute = false,
                            };
                            proc.Start();
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show("Please restart computer to apply this setting.");
                        }
                    }
                }
            }
            else
            {
                // Without the graphics switch, the reset always ends with a forced restart after 2
                // seconds. Any exception from starting the process is swallowed.
                try
                {
                    System.Threading.Thread.Sleep(2000);
                    Process proc = new Process();
                    proc.StartInfo = new ProcessStartInfo("shutdown", "/r /f /t 0")
                    {
                        CreateNoWindow = true,
                        UseShellExecute = false
                    };
                    proc.Start();
                }
                catch { }
            }
        }
        #endregion

        /// <summary>
        /// Acts only when the popup grid becomes Hidden; showing it or collapsing it does nothing
        /// here. The first child identifies the dialog by reference, and each dialog's returnValue
        /// tells whether the user confirmed.
        /// </summary>
        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if (uxPopGrid.Visibility == Visibility.Hidden)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);//hide block
                if (uxPopGrid.Children[0] == ReSet_W)
                {
                    if (ReSet_W.returnValue == true)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);//show block
                        ReSetCommand();
                    }
                    uxPopGrid.Children.Clear();

                }
                else if (uxPopGrid.Children[0] == HSW_W)
                {
                    // A confirmed HSR change sends the new panel mode, waits 1 second and
                    // restarts. A cancelled one flips Status_HSR_Panel between 0 and 1 to undo the
                    // user's pick; for example, a pick of 1 goes back to 0. Clearing
                    // bool_HSR_Swtich lets the next selection open the dialog again.
                    if (HSW_W.returnValue == true)
                    {
                        //change LCD mode
                        Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                        Thread_Set.Start(string.Join(";", "HSR_Panel", Status_HSR_Panel));

                        System.Threading.Thread.Sleep(1000);
                        Process proc = new Process();
                        proc.StartInfo = new ProcessStartInfo("shutdown", "/r /f /t 0")
                        {
                            CreateNoWindow = true,
                            UseShellExecute = false
                        };
                        proc.Start();
                    }
                    else
                    {
                        if (Status_HSR_Panel == 1) Status_HSR_Panel = 0;
                        else Status_HSR_Panel = 1;
                    }

                    bool_HSR_Swtich = false;
                }
                else if (uxPopGrid.Children[0] == RWnd)
                {
                    // When confirmed, USBstatus is written to match the checkbox and the machine
                    // restarts after 3 seconds. When declined, the checkbox is restored from the
                    // stored USBstatus, where only 1 means on.
                    if (RWnd.returnValue == true)
                    {
                        NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                        if (uxPowerShareCB.IsChecked == true)
                        {
                            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "USBstatus", "1");
                        }
                        else
                        {
                            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "USBstatus", "0");
                        }
                        System.Threading.Thread.Sleep(3000);
                        Process proc = new Process();
                        proc.StartInfo = new ProcessStartInfo("shutdown", "/r /f /t 0")
                        {
                            CreateNoWindow = true,
                            UseShellExecute = false
                        };
                        proc.Start();
                    }
                    else
                    {
                        if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USBstatus") == 1)
                        {
                            IsOn_usbPowerShare = true;
                        }
                        else
                        {
                            IsOn_usbPowerShare = false;
                        }
                    }
                    bool_Roboot = false;
                    uxPopGrid.Children.Clear();
                }
                else if (GSW == uxPopGrid.Children[0])
                {
                    if (GSW.returnValue == true)
                    {
                        // Power off to switch GPU.
                        IsChangingStatus = true;
                        NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                        NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "GPUswitchCH", cboBox_GraphicsSwithc.SelectedIndex.ToString());
                        Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                        Thread_Set.Start(string.Join(";", "GraphicsSwithc", getGPU_Switch()));

                        System.Threading.Thread.Sleep(2000);

                        if (GetCurrentStatus("VGA_BIOS_Status") == 1)
                        {
                            try
                            {
                                Process proc = new Process();
                                proc.StartInfo = new ProcessStartInfo("shutdown", "/f /s /t 0")
                                {
                                    CreateNoWindow = true,
                                    UseShellExecute = false
                                };
                                proc.Start();
                            }
                            catch
                            {
                                System.Windows.Forms.MessageBox.Show("Please restart computer to apply this setting.");
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Process is fail, please try again.");
                            // On failure the combo is restored: to currentGPU_Switch_Status in
                            // multi-mode, otherwise flipped between 0 and 1. bool_Graphics_switch
                            // is cleared only after this, so the SelectionChanged raised by the
                            // restore finds it still set and opens no new dialog.
                            if (isSupport_New_GPU_Switch == true)
                            {
                                cboBox_GraphicsSwithc.SelectedIndex = currentGPU_Switch_Status;
                            }
                            else if (cboBox_GraphicsSwithc.SelectedIndex == 1)
                            {
                                cboBox_GraphicsSwithc.SelectedIndex = 0;
                            }
                            else
                            {
                                cboBox_GraphicsSwithc.SelectedIndex = 1;
                            }
                        }
                    }
                    else
                    {
                        // ScanCode_Status is set before the restore, so
                        // GraphicsSwithc_SelectionChange swallows exactly the one SelectionChanged
                        // that the restore raises.
                        ScanCode_Status = true;
                        if (isSupport_New_GPU_Switch == true)
                        {
                            cboBox_GraphicsSwithc.SelectedIndex = currentGPU_Switch_Status;
                        }
                        else if (cboBox_GraphicsSwithc.SelectedIndex == 1)
                        {
                            cboBox_GraphicsSwithc.SelectedIndex = 0;
                        }
                        else
                        {
                            cboBox_GraphicsSwithc.SelectedIndex = 1;
                        }
                        // Not changing.
                    }

                    bool_Graphics_switch = false;
                }

            }

        }

        /// <summary>
        /// Runs the full Initialize but does not set DataCenter.ComponentID, unlike the constructor
        /// that takes a flag.
        /// </summary>
        public UC_General_Setting()
        {
            Initialize();
        }

        /// <summary>
        /// A missing value gives the default "0" and so false; a missing key or a non-numeric value
        /// throws and also gives false. Any non-zero integer, such as 1 or 2, gives true.
        /// </summary>
        private bool checkTrueColorValue()
        {
            try
            {
                int crosshair_enableCrosshair = int.Parse(Registry.GetValue(@"HKEY_CURRENT_USER\Software\Portrait Displays\PELRAVEL True Color", "crosshair_enableCrosshair", "0").ToString(), CultureInfo.InvariantCulture);
                if (crosshair_enableCrosshair == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Returns at once when the Obnenex software is absent. The shared instance is created only
        /// on the first call, so later calls change nothing. On a successful start it reads the
        /// current profile, follows profile changes, and sends that profile index to the service.
        /// </summary>
        internal void intObnenex()
        {
            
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
                        this.SelectedIndex_Obnenex = Obnenex3_Setting.CurrentPorfileIndex;
                        Obnenex3_Setting.OnProfileChagne += Obnenex3_Setting_OnProfileChagne;

                        Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                        Thread_Set.Start(string.Join(";", "Obnenex", this.SelectedIndex_Obnenex));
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

        /// <summary>
        /// Keeps the bound profile index in step with changes reported by the Obnenex instance.
        /// </summary>
        private void Obnenex3_Setting_OnProfileChagne(int sender)
        {
            SelectedIndex_Obnenex = sender;
        }



        /// <summary>
        /// Each flag is set when its confirmation window opens and cleared when
        /// UxPopGrid_IsVisibleChanged handles the window closing. While it is set, further
        /// selection changes open no second window.
        /// </summary>
        public bool bool_Graphics_switch = false;
        private bool bool_HSR_Swtich = false;
        private bool bool_Roboot = false;

        #region Constructor
        public int MainEntry()
        {
            InitFeatures = 0x0;
            return InitFeatures;
        }


        /// <summary>
        /// Runs on every Loaded event. The worker thread is created only when Thread_Init is still
        /// null, so the full initialization runs once per instance, while language, colours and the
        /// HDR helper check run each time.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Loading = true;
            // The mouse counts as present when any USB hub's DeviceID contains this hardware ID.
            // The install check runs again when the mouse is present but no executable is known.
            IsSupported_M99 = exist_M99("VID_04D9&PID_A31C", "MOUSE");
            if (IsSupported_M99 && !File.Exists(path_M99)) WatchM99_FIle();
            if (Thread_Init == null)
            {
                Thread_Init = new System.Threading.Thread(new System.Threading.ThreadStart(InitLoading));
                Thread_Init.Start();
                // The show message is sent only when the control is visible; InitLoading later
                // sends the matching hide message once, guarded by isShowUI.
                if (IsVisible) DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            }

            DataCenter.Running = true;
            //Language
            if (DataCenter.OS_LCID != DataCenter.OS_LCID_Current)
            {
                DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.OS_LCID;
                CS_CommonAPI.C_Localization.ChangeToSelectedLanguage(CS_CommonAPI.C_Localization.GetCurrentUILanguageResourceName(), this);
            }
            uxControl?.changeLanguage();

            //Color
            CS_CommonAPI.C_Localization.ChangeUI_Color(uc_isDark, this);
            CS_CommonAPI.C_Localization.ChangeUI_Color(uc_isDark, uxControl);
            if (GSW != null) CS_CommonAPI.C_Localization.ChangeUI_Color(isDark, GSW);
            if (HSW_W != null) CS_CommonAPI.C_Localization.ChangeUI_Color(isDark, HSW_W);
            if (RWnd != null) CS_CommonAPI.C_Localization.ChangeUI_Color(isDark, RWnd);
            if (ReSet_W != null) CS_CommonAPI.C_Localization.ChangeUI_Color(isDark, ReSet_W);

            // When panel HDR is supported and no process by that name is running, the service is
            // asked to check its helper process.
            if (IsSupported_PanelHDR && Process.GetProcessesByName("PELRAVELGeneralHDR").Length == 0)
            {
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                Thread_Set.Start(string.Join(";", "HDRswitch_CheckProcess", 0));
            }
            if (Fan_W != null) CS_CommonAPI.C_Localization.ChangeUI_Color(isDark, Fan_W);

            Loading = false;
        }

        public void TouchPadFunction(bool touchValue)
        {
            this.TouchPad = touchValue;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Running = false;
        }
        /// <summary>
        /// Reloads every status while IsInitalizing is set, so the bound controls update without
        /// their handlers sending the values back.
        /// </summary>
        private void FirstLoadingUI()
        {
            lock (syncObject)
                IsInitalizing = true;

            GetAllStatus();

            lock (syncObject)
                IsInitalizing = false;
        }

        /// <summary>
        /// Runs on Thread_Init. It loads support flags and statuses off the UI thread, then queues
        /// the graphics and HSR setup to the dispatcher. IsInitalizing is cleared as soon as the
        /// block is queued, but selection changes made inside the block are still ignored because
        /// isFirstLoad is set only at its end.
        /// </summary>
        public void InitLoading()
        {
            lock (syncObject)
                IsInitalizing = true;

            GetAllSupportedFlag();
            GetAllStatus();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                //Use MSR check current graph mode, time wait to fix readmsr command error   
                if (IsSupported_GraphicsSwithc)
                {
                    // The 1-second wait and the following checks cross-check the service's
                    // VGA_Type against the registry GPU_Switch. When they agree, or the registry
                    // value is missing (-1), the service answer stands. When they disagree, the
                    // code waits another second and trusts a second query. For example, service >
                    // 0 with registry "0" leads to a re-query, and a second answer of 0 gives
                    // false.
                    System.Threading.SpinWait.SpinUntil(() => { return false; }, 1000);
                    if (GetCurrentStatus("VGA_Type") > 0)
                    {
                        string chkValue = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch").ToString();
                        if (chkValue == "1" || chkValue == "-1")
                        {
                            VGA_Type = true;
                        }
                        else
                        {
                            System.Threading.SpinWait.SpinUntil(() => { return false; }, 1000);
                            if (GetCurrentStatus("VGA_Type") > 0) VGA_Type = true;
                            else VGA_Type = false;
                        }
                    }
                    else
                    {
                        string chkValue = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch").ToString();
                        if (chkValue == "0" || chkValue == "-1")
                        {
                            VGA_Type = false;
                        }
                        else
                        {
                            System.Threading.SpinWait.SpinUntil(() => { return false; }, 1000);
                            if (GetCurrentStatus("VGA_Type") > 0) VGA_Type = true;
                            else VGA_Type = false;
                        }
                    }
                    // Multi-mode shows the stored GPUswitchST index; two-state mode shows 1 for a
                    // discrete-type reading and 0 otherwise.
                    if (isSupport_New_GPU_Switch == true)
                    {
                        setGPU_Switch(currentGPU_Switch_Status);
                    }
                    else
                    {
                        if (VGA_Type == false) cboBox_GraphicsSwithc.SelectedIndex = 0;
                        else cboBox_GraphicsSwithc.SelectedIndex = 1;
                    }
                }

                if (IsSupported_HSR_Panel == true)
                {
                    // Only positive values are applied, because GetCurrentStatus returns 0 both
                    // for "off" and for a failed query.
                    int panelMode = GetCurrentStatus("HSR_Panel");
                    if (panelMode > 0)
                    {
                        Status_HSR_Panel = panelMode;
                    }
                }
                uxContentSV.Visibility = Visibility.Visible;
                while (!isLoadFinish) System.Threading.SpinWait.SpinUntil(() => { return false; }, 3000);
                if (!isShowUI)
                {
                    isShowUI = true;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                }

                isFirstLoad = true;
            }));
            lock (syncObject)
                IsInitalizing = false;
        }

        /// <summary>
        /// Like GetSupportedFlag, but it sends the payload without the command header and applies
        /// the result on the dispatcher for four names only. An empty or unexpected reply leaves
        /// the feature marked as supported.
        /// </summary>
        private void SupportedStatus(object obj)
        {
            string name = obj as string;
            bool supportedFlag = true;
            byte[] ReadBuff = null;
            ReadBuff = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(string.Join(";", "IsSupport", name)));
            if (ReadBuff.Length != 0)
            {
                string[] result = Encoding.UTF8.GetString(ReadBuff).Split(';');

                if (result != null && result.Length > 2 && result[0].Equals("IsSupport") && result[1].Equals(name))
                    if (result[2].Equals("NotSupported"))
                    {
                        supportedFlag = false;
                    }
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (name)
                {
                    // System Function
                    case "Obnenex":
                        this.IsSupported_Obnenex = supportedFlag;
                        break;
                    case "QC3":
                        this.IsSupported_QC3 = supportedFlag;
                        break;
                    // Scenario Function 
                    case "WinKey":
                        this.IsSupported_WinKey = supportedFlag;
                        break;
                    case "SwitchFnWin":
                        this.IsSupported_SwitchFnWin = supportedFlag;
                        break;
                }
            }));
        }

        /// <summary>
        /// Runs on the InitLoading worker thread. It mixes registry reads with service queries,
        /// sets bound properties directly, and reaches controls only through BeginInvoke. The
        /// graphics-switch result is fetched early but applied only after the admin and CPU checks
        /// near the end.
        /// </summary>
        private void GetAllSupportedFlag()
        {
            bool supportedFlag = true;

            string bd = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";
            string bd_resoult = Registry.GetValue(bd, "BaseBoardProduct", "").ToString();

            // Only boards whose ID contains "13Q" offer the page-key option. A stored Page of 1
            // means off; 0, 2, a missing value or anything else means on.
            if (bd_resoult.Contains("13Q"))
            {
                switch (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Page"))
                {
                    case 0:
                        this.IsOn_Page = true;
                        break;
                    case 1:
                        this.IsOn_Page = false;
                        break;
                    case 2:
                        this.IsOn_Page = true;
                        break;
                    default:
                        this.IsOn_Page = true;
                        break;
                }
                this.IsSupported_Page = true;

            }
            //判斷支援雷蛇資料夾
            int FindRazer = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "QC3");
            // Only a stored 1 marks QC3 as supported; 0, a missing value (-1) or anything else
            // does not.
            if (FindRazer != -1)
            {
                if (FindRazer == 1)
                {
                    IsSupported_QC3 = true;
                }
                else
                {
                    IsSupported_QC3 = false;
                }
            }
            else { IsSupported_QC3 = false; }

            #region 



            // HDR Support = 1 hides the plain HDR entry, and WatcherHDR_EventArrived then turns on
            // the auto-HDR entry from the same value. Otherwise the service decides plain HDR and
            // auto-HDR is turned off, so the two entries are never shown together from this code.
            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\HDR", "Support"))
            {
                IsSupported_HDR = false;
            }
            else
            {

                supportedFlag = GetSupportedFlag("HDR");

                this.IsSupported_HDR = supportedFlag;
                IsSupported_AutoHDR = false;
            }


            // USB power share needs all three: admin rights, DataCenter.IsADL and USBsup equal to
            // 1.
            int USBVisible = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", @"USBsup");
            if (isAdmin) // Admin
            {
                if (DataCenter.IsADL)
                {
                    if (USBVisible == 1)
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

            }
            else
            {
                IsSupported_usbPowerShare = false;
            }
            int BackLight = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Taillight");

            // Taillight 0 means supported and off, and 1 means supported and on. 2, a missing
            // value or anything else leaves the defaults (not supported, off).
            switch (BackLight)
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

            // Each query treats an empty or unexpected reply as supported, so only an explicit
            // "NotSupported" turns a feature off.
            supportedFlag = GetSupportedFlag("OD");
            this.IsSupported_OD = supportedFlag;

            supportedFlag = GetSupportedFlag("USB_LED");
            this.IsSupported_USBLED = supportedFlag;

            supportedFlag = GetSupportedFlag("Backlight");
            IsSupported_BackLight = supportedFlag;

            supportedFlag = GetSupportedFlag("HSR_Panel");
            this.IsSupported_HSR_Panel = supportedFlag;

            supportedFlag = GetSupportedFlag("PowerCfg");
            this.IsSupported_Hibermate = supportedFlag;

            supportedFlag = GetSupportedFlag("LidAction");
            this.IsSupported_CloseLidAction = supportedFlag;


            // A missing BatteryBoostSP (-1) and non-admin users both give no battery boost; for
            // admins only the value 1 enables it.
            int batteryBoostVisibe = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryBoostSP");

            if (-1 == batteryBoostVisibe)
            {
                IsSupported_BatteryBoost = false;
            }
            else if (isAdmin) // Admin
            {

                if (batteryBoostVisibe == 1)
                {
                    IsSupported_BatteryBoost = true;

                }
                else IsSupported_BatteryBoost = false;
            }
            else
            {
                IsSupported_BatteryBoost = false;
            }
            if (IsSupported_BatteryBoost)
            {
                // Here only LA 1 means on, while the BatteryBoostLA watcher treats any value above
                // 0 as on. When both values exist, the warning grid shows whether the request
                // differs from the applied state.
                int LA = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryBoostLA");
                if (LA != -1)
                {
                    if (LA == 1)
                    {
                        IsOn_batteryBoost = true;
                    }
                    else IsOn_batteryBoost = false;

                    int ST = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryBoostST");
                    if (ST != -1)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (LA != ST)
                            {
                                uxWarnGrid.Visibility = Visibility.Visible;
                            }
                            else uxWarnGrid.Visibility = Visibility.Collapsed;
                        }));
                    }
                }
            }
            //檢查  Display  Switch

            supportedFlag = GetSupportedFlag("GraphicsSwithc");
            //檢查是否支持 MUX-HSDR
            int MuxVisibe = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "HSDRpinSP");
            // HSDRpinSP 1 enables the HDR/SDR panel section. The watcher keeps the two combos'
            // enabled state in line with HSDRpinST, and the direct call sets it at once. The
            // combos start from HDRpin and SDRpin, where 1 selects index 0 and anything else index
            // 1.
            if (1 == MuxVisibe)
            {
                IsSupported_PanelHDR = true;
                ManagementEventWatcher watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\GeneralSetting' " +
                "AND ValueName='HSDRpinST'"));
                watcher.EventArrived += new EventArrivedEventHandler(WatcherHSDRpinST_EventArrived);
                watcher.Start();
                WatcherHSDRpinST_EventArrived(null, null);

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    int HDR_pin = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "HDRpin");
                    if (1 == HDR_pin)
                    {
                        this.UxHDR_Panel.SelectedIndex = 0;
                    }
                    else
                    {
                        this.UxHDR_Panel.SelectedIndex = 1;
                    }
                    int SDR_pin = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "SDRpin");
                    if (1 == SDR_pin)
                    {
                        this.UxSDR_Panel.SelectedIndex = 0;
                    }
                    else
                    {
                        this.UxSDR_Panel.SelectedIndex = 1;
                    }
                }));
            }
            else
            {
                IsSupported_PanelHDR = false;
            }

            // For non-admin users the graphics switch is also hidden when the CPU type is above 12
            // (except type 21), when the board ID is empty, or when it contains one of these
            // substrings. Admin users get the service answer unchanged.
            if (!isAdmin)
            {
                int cpuType = (int)NB_Support.Features.GetCpuType("", "");
                if ((cpuType > 12) && (cpuType != 21))//CoreUltra CPU
                {
                    IsSupported_GraphicsSwithc = false;
                }
                else if (string.IsNullOrEmpty(bd_resoult) ||
                    bd_resoult.Contains("15M1") ||
                    bd_resoult.Contains("1585") || bd_resoult.Contains("17L5") ||
                    bd_resoult.Contains("14P1"))
                {
                    IsSupported_GraphicsSwithc = false;
                }
                else
                {
                    IsSupported_GraphicsSwithc = supportedFlag;
                }
            }
            else
            {
                IsSupported_GraphicsSwithc = supportedFlag;
            }



            if (IsSupported_GraphicsSwithc == true)
            {
                // GPUswitchSP 1 turns on the multi-mode switch for admins, which then reads the
                // stored mode and the UMA (only when 1) and discrete (any value but 0, including
                // missing) options. Non-admins lose the switch here and the method returns. Any
                // other value of GPUswitchSP gives discrete-only support.
                int New_GPU_Switch = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchSP");
                if (New_GPU_Switch != -1)
                {
                    if (New_GPU_Switch == 1)
                    {
                        if (isAdmin == false)
                        {
                            // User not support
                            IsSupported_GraphicsSwithc = false;
                            IsSupport_Discrete_Switch = true;
                            return;
                        }
                        isSupport_New_GPU_Switch = true;
                        currentGPU_Switch_Status = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchST");

                        if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchUMA") == 1)
                        {
                            IsSupport_UMA_Switch = true;
                        }
                        if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchDiscrete") != 0)
                        {
                            IsSupport_Discrete_Switch = true;
                        }
                    }
                    else
                    {
                        IsSupport_Discrete_Switch = true;
                    }
                }
                else
                {
                    IsSupport_Discrete_Switch = true;
                }
            }


            #endregion 
        }

        /// <summary>
        /// HSDRpinST 1 makes the HDR combo active and dims the SDR combo to 30% opacity; any other
        /// value does the reverse. Because the two selection handlers send HDRswitch only when
        /// their combo is enabled, only the active combo sends anything.
        /// </summary>
        private void WatcherHSDRpinST_EventArrived(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                int HDRpinST = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "HSDRpinST");
                if (1 == HDRpinST)
                {
                    UxHDR_Panel.Opacity = 1;
                    UxHDR_Panel.IsEnabled = true;
                    UxSDR_Panel.Opacity = 0.3;
                    UxSDR_Panel.IsEnabled = false;
                }
                else
                {
                    UxHDR_Panel.Opacity = 0.3;
                    UxHDR_Panel.IsEnabled = false;
                    UxSDR_Panel.Opacity = 1;
                    UxSDR_Panel.IsEnabled = true;
                }
            }));

        }
        /// <summary>
        /// Turns the Obnenex registry value into an ONEMSI code: 0 → "13", 1 → "14", 2 → "15", 3 →
        /// "16". Other indexes write no ONEMSI but are still passed to SetProfile. A non-numeric
        /// value or a shared instance that was never created throws, and the catch swallows it.
        /// </summary>
        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string obnenex = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Obnenex", "").ToString();
            try
            {
                int selectIndex = int.Parse(obnenex);
                NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                switch (selectIndex)
                {
                    case 0:
                        NativeNamedPipeClient.WriteRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "13");
                        break;
                    case 1:
                        NativeNamedPipeClient.WriteRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "14");
                        break;
                    case 2:
                        NativeNamedPipeClient.WriteRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "15");
                        break;
                    case 3:
                        NativeNamedPipeClient.WriteRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "16");
                        break;
                }
                Obnenex3_Setting.SetProfile(selectIndex);
            }
            catch { }
        }
        /// <summary>
        /// Sends "IsSupport;&lt;name&gt;" with the command header. Only a reply of the form
        /// "IsSupport;&lt;name&gt;;NotSupported" returns false, so "IsSupport;OD;NotSupported"
        /// gives false, while an empty reply, a different name or any other third field gives true.
        /// </summary>
        private bool GetSupportedFlag(string name)
        {

            byte[] tempBuff = Encoding.UTF8.GetBytes(string.Join(";", "IsSupport", name));
            bool supportedFlag = true;
            byte[] ReadBuff = null;
            ReadBuff = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(tempBuff));
            if (ReadBuff.Length != 0)
            {
                string[] result = Encoding.UTF8.GetString(ReadBuff).Split(';');

                if (result != null && result.Length > 2 && result[0].Equals("IsSupport") && result[1].Equals(name))
                    if (result[2].Equals("NotSupported"))
                    {
                        supportedFlag = false;
                    }
            }
            return supportedFlag;
        }

        /// <summary>
        /// Sends "Get;&lt;name&gt;" without the command header. A reported 0 means off with index
        /// -1, a non-zero value means on with that value as index, and an empty or unmatched reply
        /// leaves it on with index -1. For example, "Get;QC3;2" gives on and index 2.
        /// </summary>
        private void GetStatus(object obj)
        {
            string name = obj as string;
            bool currentStatus = true;
            int selectedIndex = -1;
            byte[] ReadBuff = null;
            ReadBuff = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(string.Join(";", "Get", name)));

            if (ReadBuff.Length != 0)
            {
                string[] result = Encoding.UTF8.GetString(ReadBuff).Split(';');

                int value;
                if (result != null && result.Length > 2 && result[0].Equals("Get") && result[1].Equals(name) && int.TryParse(result[2], out value))
                {
                    if (value == 0)
                    {
                        currentStatus = false;
                    }
                    else
                    {
                        selectedIndex = value;
                    }
                }
            }


            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (name)
                {
                    case "WebCam":
                        this.IsOn_Webcam = currentStatus;
                        break;
                    case "QC3":
                        IsOn_QC3 = currentStatus;
                        SelectedIndex_QC3 = selectedIndex;
                        break;
                    // Scenario Function 
                    case "WinKey":
                        this.IsOn_WinKey = currentStatus;
                        break;
                    case "SwitchFnWin":
                        isShowFNwin_Wind = false;
                        this.IsOn_SwitchFnWin = currentStatus;
                        break;
                }

            }));
        }

        #endregion Constructor
        /// <summary>
        /// Runs on a worker thread and reads each state from the service or the registry.
        /// GetCurrentStatus gives 0 both for "off" and for a failed query, so any failure shows the
        /// feature as off. It ends by setting isLoadFinish, which InitLoading waits for.
        /// </summary>
        public void GetAllStatus()
        {
            int value = 0;

            value = GetCurrentStatus("WinKey");
            if (value > 0)
            {
                // On
                IsOn_WinKey = true;
            }
            else
            {
                IsOn_WinKey = false;
            }

            value = GetCurrentStatus("SwitchFnWin");
            // Cleared before the loaded value is applied, so the next Fn/Win click sends at once
            // instead of opening the confirmation window.
            isShowFNwin_Wind = false;

            if (value > 0)
            {
                // On
                IsOn_SwitchFnWin = true;
            }
            else
            {
                IsOn_SwitchFnWin = false;
            }

            if (IsSupported_OD == true)
            {
                value = GetCurrentStatus("OD");
                if (value > 0)
                {
                    // On
                    IsOn_OD = true;
                }
                else
                {
                    IsOn_OD = false;
                }
                isSupertBattery();
            }

            if (IsSupported_CapsLock == true)
            {
                if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "CapsLock"))
                {
                    IsOn_CapsLock = true;
                }
                else
                {
                    IsOn_CapsLock = false;
                }
            }

            // usbpowershare
            if (IsSupported_usbPowerShare == true)
            {
                if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USBstatus") == 1)
                {

                    // On
                    IsOn_usbPowerShare = true;
                }
                else
                {
                    IsOn_usbPowerShare = false;
                }
            }

            if (IsSupported_BackLight == false)
            {
                value = GetCurrentStatus("Backlight");
                if (value > 0)
                {
                    Status_BackLight = value;
                }
            }

            // USB_LED
            if (IsSupported_USBLED == true)
            {
                value = GetCurrentStatus("USB_LED");
                if (value > 0)
                {
                    Status_USBLED = value;
                }
            }
            // A stored powerCfg of 2 selects option 1, and anything else (including missing)
            // selects option 0.
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "powerCfg") == 2)
            {
                //Tdp
                Status_PowerCfg = 1;
            }
            else
            {
                //Hibernate
                Status_PowerCfg = 0;
            }

            //Lid Action
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "powerLidAction") == 0)
            {
                //Hibernate panel
                Status_LidAction = 1;
            }
            else
            {
                //Standby panel
                Status_LidAction = 0;
            }
            // Forces a render pass after the burst of property changes, and only then is loading
            // marked finished.
            UiRefresh.Refresh(this);
            isLoadFinish = true;
        }

        /// <summary>
        /// When the stored User Scenario mode is "4", uxApplyCB4 is dimmed to 30% and disabled; any
        /// other mode restores it.
        /// </summary>
        public void isSupertBattery()
        {
            if (IsSupported_OD == true)
            {
                string str_State = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Mode", "").ToString();
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    switch (str_State)
                    {
                        case "4"://Battery
                            uxApplyCB4.Opacity = 0.3;
                            uxApplyCB4.IsEnabled = false;
                            break;
                        default:
                            uxApplyCB4.Opacity = 1;
                            uxApplyCB4.IsEnabled = true;
                            break;
                    }
                }));
            }
        }

        /// <summary>
        /// Sends "Get;&lt;name&gt;" with the command header and accepts only a positive integer
        /// echoed for the same name. For example, "Get;WinKey;1" returns 1, while "Get;WinKey;-3",
        /// a non-numeric value, a different name or an empty reply all return 0.
        /// </summary>
        private int GetCurrentStatus(string name)
        {
            byte[] tempBuff = Encoding.UTF8.GetBytes(string.Join(";", "Get", name));
            byte[] ReadBuff = null;
            ReadBuff = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(tempBuff));

            if (ReadBuff.Length != 0)
            {
                string[] result = Encoding.UTF8.GetString(ReadBuff).Split(';');
                int value = 0;
                if (result != null && result.Length > 2 && result[0].Equals("Get") && result[1].Equals(name) && int.TryParse(result[2], out value) && value > 0)
                {
                    return value;
                }

            }
            return 0;
        }

        /// <summary>
        /// Takes "name;value" as built by the callers with string.Join and sends "Set;name;value"
        /// with the header. For example, "OD;1" becomes the 8-byte payload "Set;OD;1", so a 10-byte
        /// command. The reply is ignored.
        /// </summary>
        private void SetStatus(object obj)
        {
            string[] strs = (obj as string).Split(';');
            string name = strs[0];
            string value = strs[1];

            byte[] tempBuff = Encoding.UTF8.GetBytes(string.Join(";", "Set", name, value));
            C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(tempBuff));
        }

        private void ChkBox_obnenex_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            // Sends 0 when the feature is off and the profile index + 1 when it is on, so profile
            // 0 goes out as 1.
            Thread_Set.Start(string.Join(";", "Obnenex", IsOn_Obnenex ? SelectedIndex_Obnenex + 1 : 0));
        }

        /// <summary>
        /// Ignores changes before the combo is loaded or while loading. It applies the bound
        /// profile index, then maps the combo index to the same ONEMSI codes as
        /// Watcher_EventArrived (0 → "13" up to 3 → "16") and applies that index as the profile.
        /// Errors are swallowed.
        /// </summary>
        private void CboBox_obnenex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!cboBox_obnenex.IsLoaded || IsInitalizing) { return; }
            Obnenex3_Setting.SetProfile(this.SelectedIndex_Obnenex);
            try
            {
                int selectIndex = cboBox_obnenex.SelectedIndex;
                NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                switch (selectIndex)
                {
                    case 0:
                        NativeNamedPipeClient.WriteRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "13");
                        break;
                    case 1:
                        NativeNamedPipeClient.WriteRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "14");
                        break;
                    case 2:
                        NativeNamedPipeClient.WriteRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "15");
                        break;
                    case 3:
                        NativeNamedPipeClient.WriteRegistry(0, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "16");
                        break;
                }
                Obnenex3_Setting.SetProfile(selectIndex);
            }
            catch { }
        }

        public void ChkBox_webcam_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            // Unlike most toggles, this one is not gated by isFirstLoad.
            Thread_Set.Start(string.Join(";", "WebCam", IsOn_Webcam ? 1 : 0));
        }

        public void ChkBox_OD_Click(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad == true)
            {
                IsChangingStatus = true;
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                Thread_Set.Start(string.Join(";", "OD", IsOn_OD ? 1 : 0));

            }
        }

        public void ChkBox_winKey_Click(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad == true)
            {
                NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                IsChangingStatus = true;
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));

                Thread_Set.Start(string.Join(";", "WinKey", IsOn_WinKey ? 1 : 0));
                // After the WinKey state is sent, the combined key-lock list is rebuilt so that it
                // also reflects the page-key option.
                setLockKeyCode();
            }
        }

        private void ChkBox_qc3_Click(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad == true)
            {
                IsChangingStatus = true;
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                // Sends the bool itself, so the value goes out as "True" or "False" rather than 1
                // or 0.
                Thread_Set.Start(string.Join(";", "QC3_s3s4", IsOn_QC3));
            }
        }


        /// <summary>
        /// Clicks before loading finishes only set isShowFNwin_Wind. Afterwards the flag decides
        /// between sending the swap at once and opening Dragon_Delate_Win for confirmation.
        /// </summary>
        public void ChkBox_switch_Click(object sender, RoutedEventArgs e)//display popup
        {
            if (!isFirstLoad)
            {
                isShowFNwin_Wind = true;
                return;
            }
            if (!isShowFNwin_Wind)
            {
                IsChangingStatus = true;
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                Thread_Set.Start(string.Join(";", "SwitchFnWin", IsOn_SwitchFnWin ? 1 : 0));
                this.isShowFNwin_Wind = true;
            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The checkbox stays disabled while the confirmation window is open;
                    // Delate_Win_IsVisibleChanged enables it again.
                    uxApplyCB1.IsEnabled = false;
                    uxWinFnGrid.Children.Clear();
                    if (uxApplyCB1.IsChecked == true)
                        this.uxApplyCB1.Content = "Function Key on the left, Windows Key on the right";
                    else uxApplyCB1.Content = "Windows Key on the left, Function Key on the right";

                    Dragon_Delate_Win UserBack = new Dragon_Delate_Win(uc_isDark);//WinFn
                    if (uxApplyCB1.IsChecked != true)
                    {
                        UserBack.M_messageBoxStatus = Dragon_Delate_Win.MessageBoxStatus.FnWin;
                        UserBack.uxMainWinFnTB.Text = (string)TryFindResource("StringWinFn");
                    }
                    else
                    {
                        UserBack.M_messageBoxStatus = Dragon_Delate_Win.MessageBoxStatus.WinFn;
                        UserBack.uxMainWinFnTB.Text = (string)TryFindResource("StringWinFn");
                    }
                    uxWinFnGrid.Children.Add(UserBack);
                    uxWinFnGrid.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    UserBack.IsVisibleChanged += Delate_Win_IsVisibleChanged;
                }));
                isShowFNwin_Wind = false;
            }

        }

        /// <summary>
        /// A confirmed window sends the current swap state. A declined one clears the flag on the
        /// shared DataCenter.General_Setting instance and flips IsOn_SwitchFnWin back, which also
        /// resets the checkbox label through its setter.
        /// </summary>
        private void Delate_Win_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as Dragon_Delate_Win).UserStatus == true)
            {
                IsChangingStatus = true;
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                Thread_Set.Start(string.Join(";", "SwitchFnWin", IsOn_SwitchFnWin ? 1 : 0));
            }
            else
            {
                DataCenter.General_Setting.isShowFNwin_Wind = false;
                IsOn_SwitchFnWin = !IsOn_SwitchFnWin;
            }
            uxApplyCB1.IsEnabled = true;
        }

        private void Btn_HDR_Click(object sender, RoutedEventArgs e)
        {
            CC_Display();
        }

        /// <summary>
        /// Opens the Windows display settings page through the ms-settings URI; CC_Display queues
        /// this onto the dispatcher.
        /// </summary>
        async private void launchDisplay()
        {
            await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:display"));
        }

        public void CC_Display()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                launchDisplay();

            }));
        }

        /// <summary>
        /// Despite its name, this sends the bound USB LED mode, and it ignores changes made before
        /// the combo loads or while loading.
        /// </summary>
        private void CboBox_obnenex1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!cboBox_USBLED.IsLoaded || IsInitalizing) { return; }
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", "USB_LED", Status_USBLED));
        }
        // Use graphics swithc 

        public void GraphicsSwithc_SelectionChange(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad) return;

            if (ScanCode_Status)
            {
                ScanCode_Status = false;
                return;
            }

            if (!cboBox_GraphicsSwithc.IsLoaded || IsInitalizing) { return; }
            if (bool_Graphics_switch == false)
            {
                bool_Graphics_switch = true;
                GSW = new WPFOSD.GraphicsSwitchWnd(DataCenter.IsDark);
                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);
                uxPopGrid.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                // The dialog gets the detected GPU type, the switch mode and the index the user
                // just picked, so it can describe the change.
                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = getGPU_Switch();
                GSW.ParentGrid = uxPopGrid;
            }
        }
        private void UxTrueColor_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", "Crosshair", 3));
        }
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starts the external True Color application with its crosshair argument; failures
                // such as a missing file are swallowed.
                Process.Start(new ProcessStartInfo(@"C:\Program Files\Portrait Displays\PELRAVEL True Color\PelravelTrueColor.exe", "-crosshair"));
            }
            catch { }
        }

        /// <summary>
        /// The four arrow buttons each write their own CrosshairChange code (3, 4, 5, 2), while
        /// colour and move changes write 1.
        /// </summary>
        private void UxTopBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "3");
        }
        private void UxRightBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "4");
        }
        private void UxDownBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "5");
        }
        private void UxLeftBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "2");
        }
        private void UxRefreshBtn_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", "Crosshair", 2));
        }
        /// <summary>
        /// Any value other than "1", including a failed read, becomes "1", and a "1" becomes "0".
        /// The out flag is not consulted. CrosshairChange "1" is written afterwards in both cases.
        /// </summary>
        private void UxMoveCB_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
            bool read_CurrentProcessAdmin = false;
            if (NativeNamedPipeClient.ReadRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairMove", out read_CurrentProcessAdmin) != "1")
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairMove", "1");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairMove", "0");
            }

            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "1");
        }
        /// <summary>
        /// A missing CrosshairColor is written as "1" and treated as 1. The RadioButton whose Tag
        /// text equals the index is checked, and every child gets Radio_Click, so each child of the
        /// panel must be a RadioButton with a Tag.
        /// </summary>
        private void UxColorWP_Initialized(object sender, EventArgs e)
        {
            WrapPanel wp = (sender as WrapPanel);
            int index = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "CrosshairColor");
            if (index == -1)
            {
                try
                {
                    NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairColor", "1");
                }
                catch { }
                index = 1;
            }

            foreach (RadioButton t in wp.Children)
            {
                if (t.Tag.ToString() == index.ToString())
                {
                    t.IsChecked = true;
                }
                t.Click += Radio_Click;
            }
        }
        private void Radio_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rb = (sender as RadioButton);
            try
            {
                NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                // The clicked button's Tag becomes the stored colour, and CrosshairChange "1"
                // follows.
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairColor", rb.Tag.ToString());
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairChange", "1");
            }
            catch { }
        }

        /// <summary>
        /// Runs only for gaming families without the newer True Color install. It reads
        /// CrosshairRun through the pipe and applies it on the dispatcher. When the checkbox
        /// already matches, isWMI_Event is cleared and nothing changes; otherwise the flag stays
        /// set for UxTrueColor1_Click.
        /// </summary>
        public void WMI_Crosshair()
        {
            if (IsGamingNB_SystemFamily && !DataCenter.General_Setting.ExistsTrueColor)
            {
                bool check = false;
                string crosshairEvent = NativeNamedPipeClient.ReadRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairRun", out check);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    isWMI_Event = true;
                    if (crosshairEvent == "1")
                    {
                        if (DataCenter.General_Setting.uxTrueColor1.IsChecked == true)
                        {
                            isWMI_Event = false;
                            return;
                        }
                        DataCenter.General_Setting.uxTrueColor1.IsChecked = true;
                    }
                    else
                    {
                        if (DataCenter.General_Setting.uxTrueColor1.IsChecked == false)
                        {
                            isWMI_Event = false;
                            return;
                        }
                        DataCenter.General_Setting.uxTrueColor1.IsChecked = false;
                    }
                }));
            }
        }

        /// <summary>
        /// A pending isWMI_Event is consumed and nothing is sent. Otherwise the checked state is
        /// sent as Crosshair 1 or 0.
        /// </summary>
        private void UxTrueColor1_Click(object sender, RoutedEventArgs e)
        {
            if (isWMI_Event)
            {
                isWMI_Event = false;
                return;
            }
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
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
        /// A missing CrosshairMove is written as "0" and shows unchecked; only a stored 1 checks
        /// the box.
        /// </summary>
        private void UxMoveCB_Initialized(object sender, EventArgs e)
        {
            CheckBox cb = (sender as CheckBox);
            int CrosshairMove = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "CrosshairMove");
            if (CrosshairMove == -1)
            {
                try
                {
                    NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CrosshairMove", "0");
                }
                catch { }
                CrosshairMove = 0;
            }
            if (CrosshairMove == 1)
            {
                cb.IsChecked = true;
            }
            else
            {
                cb.IsChecked = false;
            }
        }
        private void HeaderSite_Click(object sender, RoutedEventArgs e)
        {
        }


        private void UxPopup_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows uxControl in the current colour scheme and disables tb, the last button that
        /// opened the Fn/Win info popup.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            uxControl.Visibility = Visibility.Visible;
            tb.IsEnabled = false;
            if (!IsDark)
            {
                uxControl.ChengeUI_Color(false);
            }
            else
            {
                uxControl.ChengeUI_Color(true);
            }
        }


        private void StreamingHDR_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            // Reads the bound property, which the two-way IsChecked binding has already updated by
            // the time Click fires.
            Thread_Set.Start(string.Join(";", "StreamingHDR", Stream_HDR_OnOff ? 1 : 0));
        }

        private void AutoHDR_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", "AutoHDR", Auto_HDR_OnOff ? 1 : 0));
        }
        /// <summary>
        /// Only after loading finishes does a click write PowerSaver "1" or "0" and update
        /// canPowerSaver.
        /// </summary>
        private void UxDisplayPowerSaverBtn_Click(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad == true)
            {
                if (uxDisplayPowerSaverBtn.IsChecked == true)
                {
                    canPowerSaver = true;
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "PowerSaver", "1");
                }
                else
                {
                    canPowerSaver = false;
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "PowerSaver", "0");
                }
            }
        }


        #region ****fast  key
        /// <summary>
        /// Info popups all follow this pattern: the button that opened one is stored and disabled
        /// so it cannot open a second copy, its expander is expanded, and the popup's Closed
        /// handler enables the stored button again.
        /// </summary>
        private void HeaderSite_Click_1(object sender, RoutedEventArgs e)//Fn Win fast key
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

        #endregion****fast  key

        #region ****Power Share USBFLAGE
        private void HeaderSite_Click_5(object sender, RoutedEventArgs e)
        {
            if (uxPopup_USB.IsOpen == false)
            {
                tb_USBShare = sender as ToggleButton;
                tb_USBShare.IsEnabled = false;
                uxInfo1_USB_Share.IsExpanded = true;
                uxPopup_USB.IsOpen = true;
            }
        }

        private void UxPopup_USBShare_Closed(object sender, EventArgs e)
        {
            if (uxPopup_USB.IsOpen == false)
            {
                tb_USBShare.IsEnabled = true;
            }
        }

        /// <summary>
        /// Loads the general data once, then checks whether any entry in the first category's
        /// ObjectList contains the marketing name. A match opens the restart window, which
        /// UxPopGrid_IsVisibleChanged handles. Without one, USBstatus is written at once.
        /// </summary>
        private void UxPowerShareCB_Click(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad == true)
            {
                if (General_Data == null)
                {
                    //get old data

                    try
                    {
                        string json = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "NB_GeneralSettings.dat");
                        if (!string.IsNullOrWhiteSpace(json))
                            General_Data = EX_JSON.JSONDeSerializer<GeneralData>(json);
                    }
                    catch
                    {
                        //get default data
                        string json = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "NB_DefaultGeneralSettings.dat");
                        if (!string.IsNullOrWhiteSpace(json))
                            General_Data = EX_JSON.JSONDeSerializer<GeneralData>(json);
                    }
                    //get default data
                    string DefaultJson = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "NB_DefaultGeneralSettings.dat");
                    if (!string.IsNullOrWhiteSpace(DefaultJson))
                        General_Data = EX_JSON.JSONDeSerializer<GeneralData>(DefaultJson);
                }

                bool NeedShow = false;
                if (General_Data != null)
                {
                    DataCenter.MKT_name = NB_Support.Features.GetMarketingName();
                    //check whether the first category lists the current model
                    NeedShow = General_Data.ArrCategoryData[0].ObjectList.Where(s => s.Contains(DataCenter.MKT_name)).Any();
                }

                if (NeedShow)
                {
                    if (bool_Roboot == false)
                    {
                        bool_Roboot = true;
                        RWnd = new WPFOSD.RebootWnd(DataCenter.IsDark);
                        // The window is told which way the setting is going so it can describe the
                        // change before restarting.
                        if (uxPowerShareCB.IsChecked == true)
                        {
                            RWnd.IsEnablePowerShare = true;
                        }
                        else RWnd.IsEnablePowerShare = false;
                        uxPopGrid.Children.Clear();
                        uxPopGrid.Children.Add(RWnd);
                        uxPopGrid.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        RWnd.ParentGrid = uxPopGrid;
                    }
                }
                else
                {
                    NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                    if (uxPowerShareCB.IsChecked == true)
                    {
                        NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "USBstatus", "1");
                    }
                    else
                    {
                        NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "USBstatus", "0");
                    }
                }
            }
        }
        #endregion ****Power Share USBFLAGE

        #region ****BacklightFLAGE
        private void UxPopup5_Closed(object sender, EventArgs e)
        {
            if (uxPopup5.IsOpen == false)
            {
                Fantb.IsEnabled = true;
            }
        }

        private void UxTaillightCB_Click(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad == true)
            {
                NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                // The new state is written to the registry and also sent to the service as
                // Taillight 1 or 0.
                if (uxTaillightCB.IsChecked == true)
                {
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Taillight", "1");
                }
                else
                {
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Taillight", "0");
                }
                IsChangingStatus = true;
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                Thread_Set.Start(string.Join(";", "Taillight", uxTaillightCB.IsChecked == true ? 1 : 0));
            }
        }

        /// <summary>
        /// A SelectedIndex of -1 means nothing is selected and is skipped. Otherwise the index is
        /// stored as KBBacklight and sent as the Backlight level.
        /// </summary>
        private void CboBox_KBswitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad) return;
            if (UxKBBacklight.SelectedIndex >= 0)
            {
                NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "KBBacklight", UxKBBacklight.SelectedIndex.ToString());
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                Thread_Set.Start(string.Join(";", "Backlight", UxKBBacklight.SelectedIndex));
            }
        }
        #endregion ****BacklightFLAGE

        #region ****Hibernate

        private void UxPopup2_Closed(object sender, EventArgs e)
        {
            if (uxPopup2.IsOpen == false)
            {
                hsr_tb.IsEnabled = true;
            }
        }
        /// <summary>
        /// Opens the HSR confirmation window at most once. What happens on confirm or cancel is
        /// decided in UxPopGrid_IsVisibleChanged.
        /// </summary>
        private void UxHSR_Panel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad) return;
            if (!UxHSR_Panel.IsLoaded || IsInitalizing) { return; }
            if (bool_HSR_Swtich == false)
            {
                bool_HSR_Swtich = true;
                HSW_W = new WPFOSD.HSRSwitchWnd(DataCenter.IsDark);
                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(HSW_W);
                uxPopGrid.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                HSW_W.ParentGrid = uxPopGrid;
            }
        }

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
        #endregion ****Hibernate 

        #region ****PowerCfg
        private void UxPower_Panel1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad) return;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            // Combo index 0 is sent as 1 and any other index as 0.
            Thread_Set.Start(string.Join(";", "PowerCfg", UxPower_Panel1.SelectedIndex == 0 ? 1 : 0));
        }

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
        private void HDR_Penel_Click(object sender, RoutedEventArgs e)
        {
            if (uxPopup6.IsOpen == false)
            {
                Power_tb = sender as ToggleButton;
                Power_tb.IsEnabled = false;
                uxInfo1_HSR4.IsExpanded = true;
                uxPopup6.IsOpen = true;
            }
        }
        private void UxPopup3_Closed(object sender, EventArgs e)
        {
            if (uxPopup3.IsOpen == false)
            {
                Power_tb.IsEnabled = true;
            }
        }

        private void UxHdr_Closed(object sender, EventArgs e)
        {
            if (uxPopup6.IsOpen == false)
            {
                Power_tb.IsEnabled = true;
            }
        }

        private void LoadControl_Closed(object sender, EventArgs e)
        {
            if (uxPopup7.IsOpen == false)
            {
                Power_tb.IsEnabled = true;
            }
        }
        #endregion ****PowerCfg

        #region ****LidAction
        private void UxLidAction_Panel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad) return;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            // Like the power option, index 0 is sent as 1 and any other index as 0.
            Thread_Set.Start(string.Join(";", "LidAction", UxLidAction_Panel.SelectedIndex == 0 ? 1 : 0));
        }
        private void UxPopup4_Closed(object sender, EventArgs e)
        {
            if (uxPopup4.IsOpen == false)
            {
                Power_tb.IsEnabled = true;
            }
        }
        private void HeaderSite_Click_4(object sender, RoutedEventArgs e)
        {
            if (uxPopup4.IsOpen == false)
            {
                Power_tb = sender as ToggleButton;
                Power_tb.IsEnabled = false;
                uxInfo1_HSR2.IsExpanded = true;
                uxPopup4.IsOpen = true;
            }
        }
        #endregion ****LidAction

        #region m99
        /// <summary>
        /// Queries Win32_USBHub for any DeviceID containing the ID, after escaping backslashes and
        /// quotes for the WQL LIKE literal. The first result found returns true; a
        /// ManagementException gives false, and other exceptions reach the caller.
        /// </summary>
        public bool exist_M99(string hardwardID = "", string deviceClass = "")
        {
            bool found = false;
            string queryString = "SELECT * FROM Win32_USBHub";
            if (!string.IsNullOrEmpty(hardwardID))
            {
                string escapedID = hardwardID.Replace("\\", "\\\\").Replace("'", "\\'");
                queryString += $" WHERE DeviceID LIKE '%{escapedID}%'";
            }

            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", queryString))
                {
                    foreach (ManagementObject device in searcher.Get())
                    {
                        found = true; //Found device
                        break;
                    }
                }
            }
            catch (ManagementException)
            {
            }
            return found;
        }

        private void Btn_Launch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starts whatever path the last install check found; an empty or stale path fails
                // silently.
                Process.Start(path_M99);
            }
            catch { }
        }
        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Opens the download page in the default browser and restarts the 60-second timer, so
            // WatchM99_FIle checks for the install once more after a minute.
            Process.Start("https://www.vendor.example/laptop/support#gamingmouse");
            M99Timer.Stop();
            M99Timer.Start();
        }
        #endregion


        #region Page
        private void UxPageCB_Click(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad == true)
            {
                NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
                // Checked stores "0" and unchecked stores "1", matching GetAllSupportedFlag, where
                // 1 means off.
                if (uxPageCB.IsChecked == true)
                {
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Page", "0");
                }
                else
                {
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Page", "1");
                }
                setLockKeyCode();
            }
        }
        #endregion

        #region LockKeyCode
        /// <summary>
        /// Builds the comma-separated list of keys to lock. WinKey off with the page option
        /// unchecked gives "91,92,33,34", WinKey on with it unchecked gives "33,34", and both
        /// enabled gives an empty list, which is still written.
        /// </summary>
        private void setLockKeyCode()
        {
            string keycode = "";
            if (IsOn_WinKey == false)
            {
                keycode += "91,92";//LWIN, RWIN,
            }
            else keycode = "";
            if (IsSupported_Page)
            {
                if (uxPageCB.IsChecked != true)
                {
                    if (!string.IsNullOrWhiteSpace(keycode))
                        keycode += ",33,34";//PgUp, PgDn
                    else keycode += "33,34";
                }
            }

            NativeNamedPipeClient.ConnectNamedPipeServer((IntPtr)0);
            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "LockKeyCode", keycode);

        }
        #endregion

        private void uxUpdateAP(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.microsoft.com/store/productId/9NZKPSTSNW4P?ocid=pdpshare");
        }

        #region Reset
        /// <summary>
        /// A new reset window is created on each click; ReSetCommand runs only after it is
        /// confirmed.
        /// </summary>
        private void UxBtnReset_Click(object sender, RoutedEventArgs e)
        {
            ReSet_W = new WPFOSD.ReSetWnd(DataCenter.IsDark);
            uxPopGrid.Children.Clear();
            uxPopGrid.Children.Add(ReSet_W);
            ReSet_W.ParentGrid = uxPopGrid;
            uxPopGrid.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }
        #endregion

        #region FanCheck
        /// <summary>
        /// Appends the UTF-8 text after the 8-byte message header; Array.Resize keeps the header
        /// bytes. "In Detection..." is 15 bytes, so the message is 23 bytes. It then starts the fan
        /// check and creates the result window that ShowFanCheck_Status fills in.
        /// </summary>
        private void UxBtnFanStart_Click(object sender, RoutedEventArgs e)
        {
            //Text Block
            string text = "";
            text = "In Detection...";

            byte[] text_buff = Encoding.UTF8.GetBytes(text);
            byte[] Signal_buff = { 0x05, 0x03, 0x01, 0x08, 0x07, 0X01, 0x00, 0x01 };//0x5 0x3 0x1 0x8 is message`s type + 0x7 0x1 0x0 0x1 is text 
            Array.Resize(ref Signal_buff, 8 + text_buff.Length);
            Array.Copy(text_buff, 0, Signal_buff, 8, text_buff.Length);
            DataCenter.Transfer_ToUI("MainUI", Signal_buff);//Send Mesaage
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", "FanCheck", 1));
            Fan_W = new WPFOSD.FanCheckWnd();
        }

        /// <summary>
        /// Nothing is shown when both fans report 4. Otherwise, when one fan reports 4 the other
        /// fan's value is shown, and when neither does the larger one is. For example, CPU 4 with
        /// GPU 1 shows 1, CPU 2 with GPU 3 shows 3, and CPU 0 (failed query) with GPU 4 shows 0.
        /// The value and the date (in year/month/day form) are stored for the info popup.
        /// </summary>
        public void ShowFanCheck_Status()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                // Queried before the two fan values; its result is not used.
                GetCurrentStatus("FanResoult");
                int CpuFan = GetCurrentStatus("CpuFanStatus");
                int GpuFan = GetCurrentStatus("GpuFanStatus");
                if (CpuFan != 4 || GpuFan != 4)//means not ok result
                {
                    if (CpuFan > GpuFan)
                    {
                        if (CpuFan == 4)
                        {
                            Fan_W.SetFanCheckWnd(DataCenter.IsDark, GpuFan);
                            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "FanCheckValue", GpuFan.ToString());
                        }
                        else
                        {
                            Fan_W.SetFanCheckWnd(DataCenter.IsDark, CpuFan);
                            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "FanCheckValue", CpuFan.ToString());
                        }
                    }
                    else if (GpuFan == 4)
                    {
                        Fan_W.SetFanCheckWnd(DataCenter.IsDark, CpuFan);
                        NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "FanCheckValue", CpuFan.ToString());
                    }
                    else
                    {
                        Fan_W.SetFanCheckWnd(DataCenter.IsDark, GpuFan);
                        NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "FanCheckValue", GpuFan.ToString());
                    }
                    string time = System.DateTime.Now.ToString("yyyy/MM/dd");
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "FanDate", time);
                    uxPopGrid.Children.Clear();
                    uxPopGrid.Children.Add(Fan_W);
                    uxPopGrid.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
            }));
        }

        /// <summary>
        /// Besides opening the popup, it shows the stored FanCheckValue: 1, 2 and 3 each reveal one
        /// text block together with the stored date, and any other value or a failed read shows
        /// none.
        /// </summary>
        private void HeaderSite_Click_6(object sender, RoutedEventArgs e)
        {
            if (uxPopup5.IsOpen == false)
            {
                Fantb = sender as ToggleButton;
                Fantb.IsEnabled = false;
                uxInfo1_HSR3.IsExpanded = true;
                uxPopup5.IsOpen = true;
                bool readResult = true;
                string value = NativeNamedPipeClient.ReadRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "FanCheckValue", out readResult);
                uxLowTB.Visibility = Visibility.Collapsed;
                uxNorTB.Visibility = Visibility.Collapsed;
                uxHightTB.Visibility = Visibility.Collapsed;
                int fanstatus = 0;
                if (int.TryParse(value, out fanstatus))
                {
                    bool tranResoult = false;
                    switch (fanstatus)
                    {
                        case 1:
                            uxLowTB.Visibility = Visibility.Visible;
                            tranResoult = true;
                            break;
                        case 2:
                            uxNorTB.Visibility = Visibility.Visible;
                            tranResoult = true;
                            break;
                        case 3:
                            uxHightTB.Visibility = Visibility.Visible;
                            tranResoult = true;
                            break;
                    }
                    if (tranResoult == true)
                    {
                        uxFanDataSP.Visibility = Visibility.Visible;
                        value = NativeNamedPipeClient.ReadRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "FanDate", out readResult);
                        uxDataTB.Text = value;
                    }

                }
            }
        }

        #endregion


        #region ScrollViewer 
        /// <summary>
        /// While the inner viewer can still scroll in the wheel's direction, the handler returns
        /// and lets it scroll itself. At the top or bottom it scrolls the nearest ancestor
        /// ScrollViewer by a third of the wheel delta; one notch down (Delta -120) moves the parent
        /// 40 units down.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer scrollViewer = sender as ScrollViewer;
                if (scrollViewer != null)
                {
                    // 取得目前的垂直偏移量
                    double currentOffset = scrollViewer.VerticalOffset;

                    // 取得最大可捲動範圍
                    double maxOffset = scrollViewer.ScrollableHeight;

                    // 判斷滚动方向
                    bool isScrollingDown = e.Delta < 0;
                    bool isScrollingUp = e.Delta > 0;

                    // 判斷是否已經在頂部或底部
                    if ((isScrollingDown && currentOffset < maxOffset) || (isScrollingUp && currentOffset > 0))
                    {
                        return; // 直接返回，不执行滚动
                    }

                    // 找到父层级中的 ScrollViewer
                    ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);

                    if (parentScrollViewer != null)
                    {
                        // 根据滚轮滚动的方向触发父层级的滚动
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Walks up the visual tree starting from the child's parent, so the child itself is never
        /// returned even if it is a T. Reaching the root or hitting an exception gives null.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                if (parentObject == null)
                    return null;

                // 找到父親層級中的 ScrollViewer
                T parent = parentObject as T;
                while (parent == null)
                {
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                    if (parentObject == null)
                        return null;

                    parent = parentObject as T;
                }

                return parent;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion

        #region BatteryBoost
        //check BatteryBoost checkbox check status then set reboot ButtonState.then click on reboot
        private void UxBatteryBoostCB_Checked(object sender, RoutedEventArgs e)
        {
            if (!isFirstLoad) return;
            if (isRegCom == true)
            {
                isRegCom = false;//Avoid loopholes and prevent the first loss of control due to special circumstances.
                if (uxLaterImg.Visibility == Visibility.Visible)
                {
                    uxWarnGrid.Visibility = Visibility.Visible;
                }
                else uxWarnGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (uxLaterImg.Visibility != Visibility.Visible)
                {
                    uxWarnGrid.Visibility = Visibility.Collapsed;
                    isUserCom = true;
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostLA", "1");//read PELRAVEL Center  load
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostCH", "1");//read EC  load
                    Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                    Thread_Set.Start(string.Join(";", "BatteryBoost", 0));
                }
                else
                {
                    if (uxBatteryBoostGrid.Visibility != Visibility.Visible)
                    {
                        uxBatteryBoostGrid.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }
                }
            }
        }

        //check BatteryBoost checkbox check status then set reboot ButtonState.then click on reboot
        private void UxBatteryBoostCB_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!isFirstLoad) return;
            if (isRegCom == true)
            {
                isRegCom = false;//Avoid loopholes and prevent the first loss of control due to special circumstances.
                if (uxLaterImg.Visibility == Visibility.Visible)
                {
                    uxWarnGrid.Visibility = Visibility.Visible;
                }
                else uxWarnGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (uxLaterImg.Visibility != Visibility.Visible)
                {
                    uxWarnGrid.Visibility = Visibility.Collapsed;
                    isUserCom = true;
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostLA", "0");//read PELRAVEL Center  load
                    NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostCH", "0");//read EC  load                   
                    Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                    Thread_Set.Start(string.Join(";", "BatteryBoost", 0));
                }
                else
                {
                    if (uxBatteryBoostGrid.Visibility != Visibility.Visible)
                    {
                        uxBatteryBoostGrid.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the requested state as BatteryBoostCH, tells the service, and restarts after 2
        /// seconds. This restart has no /f, so applications may still block it.
        /// </summary>
        private void BatBo_Yes_Click_1(object sender, RoutedEventArgs e)
        {
            if (uxBatteryBoostCB.IsChecked == true)
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostCH", "1");//read EC  load
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostCH", "0");//read EC  load
            }
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", "BatteryBoost", 0));
            System.Threading.Thread.Sleep(2000);
            Process proc = new Process();
            proc.StartInfo = new ProcessStartInfo("shutdown", "/r /t 0")
            {
                CreateNoWindow = true,
                UseShellExecute = false
            };
            proc.Start();
        }

        /// <summary>
        /// isRegCom is set before the checkbox is flipped back, so the Checked/Unchecked handler
        /// that the flip raises only refreshes the warning and writes nothing.
        /// </summary>
        private void BatBo_No_Click_1(object sender, RoutedEventArgs e)
        {
            isRegCom = true;
            IsOn_batteryBoost = !IsOn_batteryBoost;
            uxBatteryBoostGrid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Applies the request to the registry and the service without restarting; the warning
        /// stays visible while uxLaterImg is shown.
        /// </summary>
        private void BatBo_Later_Click(object sender, RoutedEventArgs e)
        {
            uxBatteryBoostGrid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            if (uxLaterImg.Visibility == Visibility.Visible)
            {
                uxWarnGrid.Visibility = Visibility.Visible;
            }
            else uxWarnGrid.Visibility = Visibility.Collapsed;
            isUserCom = true;
            if (uxBatteryBoostCB.IsChecked == true)
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostLA", "1");//read PELRAVEL Center  load
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostCH", "1");//read EC  load
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostLA", "0");//read PELRAVEL Center  load
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "BatteryBoostCH", "0");//read EC  load
            }
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", "BatteryBoost", 0));
        }
        #endregion

        #region HDR  Step


        /// <summary>
        /// HDR index 0 stores HDRpin "1" and any other index "0". HDRswitch is sent only when this
        /// combo is the active one, which HSDRpinST decides.
        /// </summary>
        private void UxHDR_Panel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad) return;

            if (this.UxHDR_Panel.SelectedIndex == 0)
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "HDRpin", "1");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "HDRpin", "0");
            }
            if (this.UxHDR_Panel.IsEnabled == true)
            {
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                Thread_Set.Start(string.Join(";", "HDRswitch", 0));
            }
        }

        /// <summary>
        /// Same rule for SDRpin, and the switch is again sent only while this combo is enabled.
        /// </summary>
        private void UxSDR_Panel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirstLoad) return;

            if (this.UxSDR_Panel.SelectedIndex == 0)
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "SDRpin", "1");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "SDRpin", "0");
            }
            if (this.UxSDR_Panel.IsEnabled == true)
            {
                Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                Thread_Set.Start(string.Join(";", "HDRswitch", 0));
            }
        }
        private void HeaderSite_Click_7(object sender, RoutedEventArgs e)
        {
            if (uxPopup7.IsOpen == false)
            {
                Power_tb = sender as ToggleButton;
                Power_tb.IsEnabled = false;
                uxInfo1_HSR5.IsExpanded = true;
                uxPopup7.IsOpen = true;
            }
        }
        #endregion HDR Step


        /// <summary>
        /// There is no isFirstLoad check, so every change to the checkbox, including ReSetCommand's
        /// direct call, writes CapsLock right away.
        /// </summary>
        private void UxApplyCB3_Checked(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CapsLock", "1");
        }

        private void UxApplyCB3_Unchecked(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "CapsLock", "0");
        }
    }

}
