/*
 * Drives the keyboard page through its life: the constructor selects the key mapping tab and
 * arranges for the 2.4G monitor to stop when the application exits. On the first successful
 * Loaded, the page opens the device off the UI thread, fills the firmware and battery text, builds
 * every button set, profile and macro list, and starts battery polling. A later Loaded only waits
 * for any running unload thread, re-subscribes the connection handler, reopens the device and
 * takes battery polling back from the main window. Unloaded tears down test mode and the trace
 * collections and aborts polling. It then starts a thread that stops the monitor, closes the
 * device and detaches the handler, and sets the main window's battery flag. The shared order is
 * that Loaded's reopen must follow Unloaded's close, which the unload thread field makes possible.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using UC_Gaming_Gear;
using System.Net.NetworkInformation;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        #region Variables

        // 監控多執行序用
        private Thread _batteryPollingThread;
        /// <summary>
        /// Holds the thread started by Unloaded to close the device; Loaded joins it before
        /// reopening.
        /// </summary>
        private Thread Thread_STRIKE700_Unload;

        private List<string> _currentSelectedTags = new List<string>();
        private int _currentEditingFileID = -1; 
        private HashSet<string> _activeKeyStrings = new HashSet<string>(); //判斷重複按鍵

        /// <summary>
        /// True until the first Loaded completes every setup step; it picks the full setup path or
        /// the short reload path.
        /// </summary>
        private bool _is_init = true;

        private bool IsDongle = false;

        // --- Magnetic tab 首次切換時的按鈕動畫 ---
        private bool _isFirstMagnetic = true;
        private bool _isFirstMagneticClick = true;

        // --- 初始化生效狀態 ---
        private bool _isFirstMapping = true;
        private bool _isFirstSetting = true;
        private bool _isFirstP_0 = true;
        private bool _isFirstP_1 = true;
        private bool _isFirstP_2 = true;

        // --- 狀態判斷用 ---
        private bool _isComboKeyMode = false;
        private bool _isMacroMode = false;
        private bool _isFunctionMode = false;
        private bool _isDKSMode = false;
        private bool _isMTMode = false;
        private bool _isTGLMode = false;
        private bool _isSnapMode = false;
        private bool _isUpdatingUI = false;

        // --- TestMode時的狀態 ---
        private bool _isTestMode = false;

        // --- 功能設定模式 ---
        private bool _isSettingMode = false;

        // --- 半透明 ---
        private string keystatus = string.Empty;

        // --- 按鍵軌跡訊息緩跌陣列 (用於存放背景執行緒接到的按鍵，再由 UI Timer 處理字串截斷與壓縮) ---
        private HashSet<int> _physicalPressedKeys = new HashSet<int>();

        // 顯示用的硬體 ObservableCollection (綁定到 UI ItemsControl)
        public ObservableCollection<string> _liveKeys = new ObservableCollection<string>();

        // 軌跡歷史紀錄 (連動點擊消散)
        public ObservableCollection<string> _historyKeys = new ObservableCollection<string>();

        // 狙擊鏡測校模式 (Hook Driver) ----
        private bool _isCalibrating = false;
        // Counts calibration waits; Cancel bumps it so a wait it ended does not arm a stage.
        private int _calibRun = 0;

        private ObservableCollection<string> _hookKeys = new ObservableCollection<string>();

        // --- 狙擊鏡模式 stop安全還原機制 ---
        private bool _isSyncing = false;

        //快照按鍵 ----
        private bool _isSnapChange = false;

        // DKS的滑桿調整數據是否重複，確認是否需要bypass  ----
        private int _currentSelectedCount = 0;

        // 磁軸 Popup 拖曳控制變數 ----
        private bool _isDraggingMagnetic = false;
        private bool _magneticDragTargetState = false;

        // --- 宏編輯模式 --
        private bool _isRenamingProfile = false;

        // 當前紀錄的profile索引
        private int _currentProfileIndex = 0;

        // 備份滑桿數值
        private double _backupDKSSliderValue = 0;

        // 備份 DeadZone 數值
        private double _backupTopDZ = 0;
        private double _backupBottomDZ = 0;

        //是否改變profile
        private bool bPressShift = false;

        private string ProfileFolder = string.Empty;

        // 修改這個 Dictionary，Key 使用檔名 (包含副檔名或 Path) 作為唯一識別碼
        private Dictionary<string, BitmapImage> _strike700Images = new Dictionary<string, BitmapImage>();

        // Profile 清單
        public ObservableCollection<ProfileDisplayItem> ProfileList { get; set; } = new ObservableCollection<ProfileDisplayItem>();

        private string _pendingGameMode = "";

        private DateTime beginTime = DateTime.Now;
        private DateTime endTime = DateTime.Now;

        // 校準按鍵清單
        public ObservableCollection<CalibKeyModel> CalibKeysList { get; set; } = new ObservableCollection<CalibKeyModel>();

        private ObservableCollection<MacroItem> _macroList = new ObservableCollection<MacroItem>();

        #endregion

        /// <summary>
        /// Each instance adds its own Exit handler. The lambda reads the device from DataCenter at
        /// exit time, so it stops whichever device object is current then, loaded page or not.
        /// </summary>
        public UC_Keyboard_STRIKE700_UK()
        {
            InitializeComponent();

            // 程式關閉時停止背景監控
            Application.Current.Exit += (sender, args) =>
            {
                if (DataCenter._MainWindow.Device_Keyboard_Strike700 != null)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.Stop24GBackgroundMonitor();
                }
            };

            // Selects the key mapping tab before the page is shown, passing null sender and args,
            // so that click handler must accept nulls.
            RaddioButton_Click_KeyMapping(null, null);
        }

        /// <summary>
        /// The method is async void, so the try/catch blocks below are what stop setup failures
        /// from reaching the dispatcher; the log lines above run outside them.
        /// </summary>
        private async void UC_Keyboard_STRIKE700_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("------------------------------------------------------------------------------------------------------------------------------------");
            DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + "，Page initialization");
            DataCenter._MainWindow.ProgramLogMessagePrint("------------------------------------------------------------------------------------------------------------------------------------");

            // Loaded fires again each time the page is shown. After the first successful pass
            // _is_init is false, so the controls are not rebuilt here.
            if (_is_init == false)
            {
                try
                {
                    // Unloaded closed the device, stopped polling and detached the state handler,
                    // so they are restored here once any running unload thread has finished.
                    Thread unloadThread = Thread_STRIKE700_Unload;
                    // The field is copied first, so the join waits on the thread that existed now
                    // even if another Unloaded replaces the field meanwhile. The subscription
                    // follows the join because the unload thread removes DeviceStateChanged after
                    // closing; subscribing earlier would let that removal undo it.
                    await Task.Run(() =>
                    {
                        if (unloadThread != null && unloadThread.IsAlive)
                            unloadThread.Join();
                        DataCenter._MainWindow.Device_Keyboard_Strike700.OnConnectionStateChanged += DeviceStateChanged;
                        OpenKeyboard();
                    });
                    // Runs back on the UI thread after the await, once the device is open again.
                    StartBatteryPolling();
                    // Unloaded handed battery polling to the main window; the page takes it back,
                    // as when it is opened.
                    DataCenter._MainWindow.bIsSTRIKE700_BatteryPolling = false;
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("STRIKE700 page reload failed: " + ex.Message);
                }
                // The reload path ends here, so firmware and battery text keep the values from the
                // first pass.
                return;
            }

            // The loading popup is made visible only on the first pass.
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }

            // Subscribed before the device is opened so a state change raised during opening
            // already reaches the overlay.
            DataCenter._MainWindow.Device_Keyboard_Strike700.OnConnectionStateChanged += DeviceStateChanged;

            try
            {
                // 改用 Task.Run 推送到背景，釋放 UI 執行緒
                await Task.Run(() => OpenKeyboard());

                // UI 面板資訊
                TextBox_GetFWVersion.Text = (Application.Current.TryFindResource("T_String_FWVersion") as string ?? "Firmware Version：")
                            + DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentVersion;
                // Shows the value read by GetBattery inside OpenKeyboard; a battery of 85 gives
                // "85%".
                TextBox_Battery.Text = string.Format("{0}%", DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentBattery);
                Battery_icon();

                PreloadAllImages();

                // 各區與按鈕初始化
                InitMappingButtons();       // 按鍵綁定
                InitComboKeyButtons();      // 組合鍵
                InitFunctionKeyButtons();   // 功能鍵
                InitSnapKeyButtons();       // 快照鍵

                init_DKS_Slider();          // DKS滑桿

                // Runs before the profile combo box is filled, so that list is built after the
                // profile check.
                EnsureEssentialProfilesExist();
                await InitProfileComboBox(); //Profile Combobox

                // Binds the list to this collection instance, so later changes to _macroList
                // appear without rebinding.
                List_MacroDataProfile.ItemsSource = _macroList;
                LoadExistingMacroProfiles(); //Macro

                // 磁軸（Anti-Accidental Trigger 模擬演示動畫、仿 RK CALIBRATION）
                Slider1.AnimateToCurrentState();

                InitAllKeysBackground();

                // Polling starts only after every setup step above has run.
                StartBatteryPolling();

                // This is cleared only when every step above finished. If one throws, the next
                // Loaded runs the whole setup again, and the handler subscribed above, before the
                // device is opened, is added a second time.
                _is_init = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STRIKE700 page initialization failed: " + ex.Message);
            }
            finally
            {
                // Sits in finally, so the warning appears even when setup failed. It reads the
                // device's own flag, not this class's IsDongle field, and nothing here hides it
                // again.
                if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle == true)
                {
                    Dongle_Warning.Visibility = Visibility.Visible;
                }
            }
        }

        // Opens the keyboard, reads its battery and starts the 2.4G monitor; run off the UI thread.
        private void OpenKeyboard()
        {
            // Order matters: the device is opened before its battery is read and before the 2.4G
            // monitor starts.
            DataCenter._MainWindow.Device_Keyboard_Strike700.OpenDevice();
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetBattery();
            DataCenter._MainWindow.Device_Keyboard_Strike700.Start24GBackgroundMonitor();
        }

        // Starts the battery polling thread unless it is already running.
        private void StartBatteryPolling()
        {
            // A thread that has already ended is replaced, so a page reloaded after Unloaded
            // nulled or stopped it gets a new one.
            if (_batteryPollingThread == null || !_batteryPollingThread.IsAlive)
            {
                _batteryPollingThread = new Thread(STRIKE700_UC_BatteryPolling);
                // A background thread, so it does not keep the process alive at exit.
                _batteryPollingThread.IsBackground = true;
                _batteryPollingThread.Start();
            }
        }

        //離開UC
        private void UC_Keyboard_STRIKE700_Unloaded(object sender, RoutedEventArgs e)
        {
            // 解除 MacroSetting 的滾輪監聽，防止 UserControl 卸載後仍被呼叫
            var scrollViewer = GetScrollViewer(ListView_MacroSetting);
            if (scrollViewer != null)
            {
                // A new delegate on the same method compares equal to the one added, so this
                // removes the wheel handler added for MyMouseWheelH.
                scrollViewer.RemoveHandler(UIElement.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH));
            }

            // Test mode is ended on the device first, then the keyboard hook is removed. The
            // handle is reset to 0 so a later check does not unhook it again.
            if (_isTestMode == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetTestModeStop();
                _isTestMode = false;

                if (HookHandle.m_KbdHookHandle != 0)
                {
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                    HookHandle.m_KbdHookHandle = 0;
                }
            }

            // 3. 清空所有集合與狀態 (Memory Release)
            _physicalPressedKeys?.Clear();
            // Cleared so a reload does not start with keys still recorded as pressed or shown in
            // the trace.
            _activeKeyStrings?.Clear();
            _hookKeys?.Clear();
            _liveKeys?.Clear();
            _historyKeys?.Clear();

            // 4. 停止背景監控
            if (_batteryPollingThread != null && _batteryPollingThread.IsAlive)
            {
                // The field is nulled so that StartBatteryPolling on the next Loaded creates a
                // fresh thread.
                try { _batteryPollingThread.Abort(); } catch { /* Ignore */ }
                _batteryPollingThread = null;
            }

            // Only one unload thread is kept: a previous one still running is aborted and replaced
            // by a new one.
            if (Thread_STRIKE700_Unload == null)
            {
                Thread_STRIKE700_Unload = new Thread(UsercontrolUnload_Background);
                Thread_STRIKE700_Unload.Start();
            }
            else
            {
                // 處理上一個執行緒是否還在跑或已死
                if (Thread_STRIKE700_Unload.IsAlive)
                {
                    Thread_STRIKE700_Unload.Abort();
                }

                Thread_STRIKE700_Unload = null;
                Thread_STRIKE700_Unload = new Thread(UsercontrolUnload_Background);
                Thread_STRIKE700_Unload.Start();
            }

            // Set after the unload thread starts; it tells the main window to poll the battery
            // while the page is away, and the reload path sets it back to false.
            DataCenter._MainWindow.bIsSTRIKE700_BatteryPolling = true;

            DataCenter._MainWindow.ProgramLogMessagePrint("STRIKE700 Unload, UI 卸載觸發完畢");
        }

        /// <summary>
        /// Runs on a foreground thread, since IsBackground is left false. It stops the monitor
        /// before closing the channel and detaches the handler last; any exception is only logged.
        /// </summary>
        private void UsercontrolUnload_Background()
        {
            try
            {
                if (DataCenter._MainWindow.Device_Keyboard_Strike700 != null)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.Stop24GBackgroundMonitor();

                    // 關閉通道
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
        /// Can be called from device code on any thread. Invoke is synchronous, so the caller waits
        /// until the overlay is changed: awake hides it, asleep or disconnected shows it.
        /// </summary>
        private void DeviceStateChanged(bool isAwake)
        {
            // 切換到 UI 執行緒操作介面更新
            this.Dispatcher.Invoke(() =>
            {
                if (isAwake)
                {
                    Disconnected_Overlay.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Disconnected_Overlay.Visibility = Visibility.Visible;
                }
            });
        }
    }
}
