/*
 * Runs the keyboard page's lifecycle: the device link, battery polling and UI setup. The
 * constructor stops the receiver monitor when the application exits. The first Loaded opens the
 * device on a worker thread, fills the firmware and battery text, builds the key, profile and
 * macro UI and starts a battery polling thread. Unloaded reverses the device part: it ends test
 * mode, clears key tracking, stops polling and starts a background thread that closes the device,
 * and it sets a main-window flag. A later Loaded waits for that thread, then reopens the device
 * and restarts polling, using _is_init to pick this shorter path. DeviceStateChanged moves
 * connection changes onto the UI thread to show or hide the disconnected overlay.
 */
using static UC_Gaming_Gear.UC_Keyboard_STRIKE700_UK;
using CommonAPI;
using RawInput_dll;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;
using Newtonsoft.Json;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using RalleRix;
using System.Threading.Tasks;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        #region --- Data Binding Properties ---
        /// <summary>
        /// Public ObservableCollection properties, so bound controls update when items are added or
        /// removed.
        /// </summary>
        public ObservableCollection<ProfileDisplayItem> ProfileList { get; set; } = new ObservableCollection<ProfileDisplayItem>();
        public ObservableCollection<CalibKeyModel> CalibKeysList { get; set; } = new ObservableCollection<CalibKeyModel>();

        #endregion
        #region --- Private Fields & State ---

        // 背景執行緒與硬體狀態
        private Thread _batteryPollingThread;
        /// <summary>
        /// Holds the most recent unload thread, which Loaded joins before reopening the device, so
        /// the open does not overlap the close.
        /// </summary>
        private Thread Thread_STRIKE700_Unload;
        private bool IsDongle = false;

        // 分頁與模式狀態
        private bool _isComboKeyMode = false;
        private bool _isMacroMode = false;
        private bool _isFunctionMode = false;
        private bool _isDKSMode = false;
        private bool _isMTMode = false;
        private bool _isTGLMode = false;
        private bool _isSnapMode = false;

        private bool _isUpdatingUI = false;   // 防止 UI 同步時觸發事件

        // 測試狀態
        private bool _isTestMode = false;
        private bool _isSettingMode = false;
        private bool _isCalibrating = false;
        private bool _isSyncing = false;
        private bool _isSnapChange = false;
        private bool _isRenamingProfile = false;

        // 巨集與特效狀態
        private string keystatus = string.Empty;
        private ObservableCollection<MacroItem> _macroList = new ObservableCollection<MacroItem>();
        private DateTime beginTime = DateTime.Now;
        private DateTime endTime = DateTime.Now;

        // 按鍵選取與 Shift 狀態
        private List<string> _currentSelectedTags = new List<string>();
        private int _currentSelectedCount = 0;
        private HashSet<string> _activeKeyStrings = new HashSet<string>();
        public ObservableCollection<string> _liveKeys = new ObservableCollection<string>();
        public ObservableCollection<string> _historyKeys = new ObservableCollection<string>();
        private ObservableCollection<string> _hookKeys = new ObservableCollection<string>();
        private bool bPressShift = false;

        // Profile
        private string ProfileFolder = string.Empty;
        private int _currentEditingFileID = -1; 
        private int _currentProfileIndex;
        private string _pendingGameMode = "";
        /// <summary>
        /// Becomes false only after the whole first initialization succeeds; if any step throws,
        /// the next Loaded repeats the full initialization rather than the short reload path.
        /// </summary>
        private bool _is_init = true;
        private HashSet<int> _physicalPressedKeys = new HashSet<int>();
        private Dictionary<string, BitmapImage> _strike700Images = new Dictionary<string, BitmapImage>();

        #region Magnetic Tab 狀態記憶
        // 紀錄開啟 StandardPress 前的全局比例尺狀態
        private bool _isFirstMapping = true;
        private bool _isFirstMagnetic = true;
        private bool _isFirstMagneticClick = true;
        private bool _isFirstSetting = true;
        private bool _isFirstP_0 = true;
        private bool _isFirstP_1 = true;
        private bool _isFirstP_2 = true;
        private double _backupDKSSliderValue = 0;
        private double _backupTopDZ = 0;
        private double _backupBottomDZ = 0;

        // 記錄全域屬性是否來自按鍵滑桿拖曳，防止與按鍵獨立屬性打架
        private bool _isDraggingMagnetic = false;
        private bool _magneticDragTargetState = false;
        #endregion

        #endregion

        #region --- Initialization & Lifecycle ---


        public UC_Keyboard_STRIKE700()
        {
            InitializeComponent();
            // Stops the receiver monitor on application exit even if Unloaded never ran; the null
            // check covers a main window with no device object.
            Application.Current.Exit += (sender, args) =>
            {
                if (DataCenter._MainWindow.Device_Keyboard_Strike700 != null) 
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.Stop24GBackgroundMonitor();
                }
            };

            // Called directly with null sender and event arguments, so that handler must not
            // depend on either.
            RaddioButton_Click_KeyMapping(null, null);
        }


        private async void UC_Keyboard_STRIKE700_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("------------------------------------------------------------------------------------------------------------------------------------");
            DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + "，Page initialization");
            DataCenter._MainWindow.ProgramLogMessagePrint("------------------------------------------------------------------------------------------------------------------------------------");

            // Reload path: only the device steps that Unloaded undid are redone; buttons, profiles
            // and images from the first load are kept.
            if (!_is_init)
            {
                try
                {
                    // Unloaded closed the device, stopped polling and detached the state handler,
                    // so they are restored here once any running unload thread has finished.
                    Thread unloadThread = Thread_STRIKE700_Unload;
                    // The field is copied to a local first, and the blocking Join runs inside
                    // Task.Run, so the UI thread keeps pumping messages while the close finishes.
                    await Task.Run(() =>
                    {
                        if (unloadThread != null && unloadThread.IsAlive)
                            unloadThread.Join();
                    });
                    // If StartDevice throws, polling is not restarted and the main-window flag
                    // stays true; the error is only logged.
                    await StartDevice();
                    StartBatteryPolling();
                    // Unloaded handed battery polling to the main window; the page takes it back,
                    // as when it is opened.
                    DataCenter._MainWindow.bIsSTRIKE700_BatteryPolling = false;
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("STRIKE700 page reload failed: " + ex.Message);
                }
                return;
            }

            // Shows the loading image popup for the first initialization only; the reload path
            // skips it.
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }

            try
            {

                // The text fields below are filled only after the device steps finish, so
                // CurrentVersion and CurrentBattery hold the values just read.
                await StartDevice();


                
                // TryFindResource returns null when the key is missing, so the fixed text is used
                // as a fallback before the version is appended.
                TextBox_GetFWVersion.Text = (Application.Current.TryFindResource("T_String_FWVersion") as string ?? "Firmware Version：")
                                           + DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentVersion;
                TextBox_Battery.Text = string.Format("{0}%", DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentBattery);
                Battery_icon();
                

                PreloadAllImages();

                // init 各個按鍵
                InitMappingButtons();
                InitComboKeyButtons();
                InitFunctionKeyButtons();
                InitSnapKeyButtons();
                init_DKS_Slider();

                // Runs before the profile combo box is filled.
                EnsureEssentialProfilesExist();

                await InitProfileComboBox();                
                
                // ItemsSource is set before LoadExistingMacroProfiles, so items that call adds to
                // _macroList reach the list through collection change notifications.
                List_MacroDataProfile.ItemsSource = _macroList;
                LoadExistingMacroProfiles();

                Slider1.AnimateToCurrentState();

                
                InitAllKeysBackground();

                // 啟動背景執行緒 (只在 Loaded 時執行一次)
                StartBatteryPolling();
                // Set last in the try block, so a failure in any earlier step leaves the page in
                // first-load state.
                _is_init = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STRIKE700 page initialization failed: " + ex.Message);
            }
            finally
            {
                // The finally block runs after success or failure, so the dongle warning is shown
                // whenever the device reports a dongle connection.
                if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle)
                {
                    Dongle_Warning.Visibility = Visibility.Visible;
                }
                
            }
        }

        /// <summary>
        /// Run on the first load and on each reload, since Unloaded undoes these steps.
        /// </summary>
        private Task StartDevice()
        {
            // Subscribes on the calling thread before the worker starts; each call adds one
            // subscription, and the unload thread removes one, so loads and unloads must stay
            // paired.
            DataCenter._MainWindow.Device_Keyboard_Strike700.OnConnectionStateChanged += DeviceStateChanged;

            // Opening the device, reading the battery and starting the receiver monitor run on
            // a worker thread so the UI thread stays responsive.
            return Task.Run(() =>
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.OpenDevice();
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetBattery();
                DataCenter._MainWindow.Device_Keyboard_Strike700.Start24GBackgroundMonitor();
            });
        }

        /// <summary>
        /// Starts a thread only when none exists or the previous one has ended, so repeated calls
        /// do not stack pollers; IsBackground keeps it from holding the process open.
        /// </summary>
        private void StartBatteryPolling()
        {
            if (_batteryPollingThread == null || !_batteryPollingThread.IsAlive)
            {
                _batteryPollingThread = new Thread(new ParameterizedThreadStart(this.STRIKE700_UC_BatteryPolling));
                _batteryPollingThread.IsBackground = true;
                _batteryPollingThread.Start();
            }
        }

        private void UC_Keyboard_STRIKE700_Unloaded(object sender, RoutedEventArgs e)
        {
            var listBox = ListView_MacroSetting;
            var sv = GetScrollViewer(listBox);
            if (sv != null)
                sv.RemoveHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH));

            // When the page leaves test mode, the device test is stopped and the keyboard hook is
            // released; the handle is reset to 0 so it is not unhooked twice.
            if (_isTestMode)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetTestModeStop();
                _isTestMode = false;
                if (HookHandle.m_KbdHookHandle != 0)
                {
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                    HookHandle.m_KbdHookHandle = 0;
                }
            }

            // 清理記憶體緩存
            _physicalPressedKeys?.Clear();
            _activeKeyStrings?.Clear();
            _hookKeys?.Clear();
            _liveKeys?.Clear();
            _historyKeys?.Clear();


            // 停止背景輪詢執行緒
            if (_batteryPollingThread != null && _batteryPollingThread.IsAlive)
            {
                try
                { _batteryPollingThread.Abort(); }
                catch { }
                _batteryPollingThread = null;
            }

            // A still-running unload thread is aborted and replaced, so Thread_STRIKE700_Unload
            // always refers to the thread that Loaded should wait for.
            if (Thread_STRIKE700_Unload == null)
            {
                Thread_STRIKE700_Unload = new Thread(UsercontrolUnload_Background);
                Thread_STRIKE700_Unload.Start();
            }
            else
            {
                if (Thread_STRIKE700_Unload.IsAlive)
                {
                    Thread_STRIKE700_Unload.Abort();
                }
                this.Thread_STRIKE700_Unload = null;
                this.Thread_STRIKE700_Unload = new Thread(UsercontrolUnload_Background);
                this.Thread_STRIKE700_Unload.Start();
            }

            // Hands battery polling to the main window while the page is away; the reload path in
            // Loaded sets it back to false.
            DataCenter._MainWindow.bIsSTRIKE700_BatteryPolling = true;

            DataCenter._MainWindow.ProgramLogMessagePrint("STRIKE700 Unload, UI 卸載觸發完畢");
        }

        /// <summary>
        /// Runs off the UI thread. The receiver monitor is stopped before the device is closed, and
        /// the state handler is detached last. Exceptions are logged, not rethrown, because nothing
        /// would catch them on this thread.
        /// </summary>
        private void UsercontrolUnload_Background()
        {
            try
            {

                if (DataCenter._MainWindow.Device_Keyboard_Strike700 != null)
                {

                    DataCenter._MainWindow.Device_Keyboard_Strike700.Stop24GBackgroundMonitor(); // 停止意外掉線監控

                    DataCenter._MainWindow.Device_Keyboard_Strike700.CloseDevice();

                    DataCenter._MainWindow.Device_Keyboard_Strike700.OnConnectionStateChanged -= DeviceStateChanged;

                }

                DataCenter._MainWindow.ProgramLogMessagePrint("硬體背景執行緒與通道關閉完畢");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("背景清除失敗: " + ex.Message);
            }
        }

        /// <summary>
        /// Can be raised from device code on any thread; Dispatcher.Invoke blocks the caller until
        /// the overlay change runs on the UI thread. true hides the overlay, false shows it.
        /// </summary>
        private void DeviceStateChanged(bool isAwake)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (isAwake)
                {
                    // 鍵盤已喚醒恢復連線
                    Disconnected_Overlay.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // 鍵盤進入睡眠掉線
                    Disconnected_Overlay.Visibility = Visibility.Visible;
                }
            });
        }
        #endregion
    }
}
