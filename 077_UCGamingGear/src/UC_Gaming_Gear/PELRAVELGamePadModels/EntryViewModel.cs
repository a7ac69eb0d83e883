/*
 * Mirrors gamepad state from the shared AppServices singleton and its DeviceProxyService into
 * bindable properties, and pushes parts of it directly into controls of the window held in
 * DataCenter._GC300W. The constructor subscribes to service property changes and to the proxy's
 * state and profile events, binds the current state, then loads the profile. Each later device
 * update passes through BindState again, while Instance_PropertyChanged forwards the connection,
 * XInput and loading flags and tears down the device page on disconnect. Commands send navigation,
 * profile switches and saves back to the shared services, and Dispose detaches the handlers the
 * constructor attached.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using UC_Gaming_Gear;
using UC_Gaming_Gear.PELRAVELGamePadModels;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    /// <summary>
    /// Properties backed by a field raise notifications through the inherited SetProperty when
    /// assigned. The computed ones (CurrentProfileIndex, IsConnected, IsXInputDetected) have no
    /// field, so their change must be raised by hand whenever their source changes.
    /// </summary>
    public class EntryViewModel : BaseModel
    {
        /// <summary>
        /// Profile Index.1~3
        /// </summary>
        public int? CurrentProfileIndex => Proxy.DeviceInfo?.CurrentProfileIndex;

        /// <summary>
        /// The proxy is read from AppServices on every access rather than cached. The null checks
        /// in the constructor and Dispose cover the case where the service holds none.
        /// </summary>
        public DeviceProxyService Proxy
        {
            get
            {
                return AppServices.Instance.DeviceProxyService;
            }
        }
        /// <summary>
        /// 配置
        /// </summary>
        public ProfileInfo Profile
        {
            get
            {
                return AppServices.Instance.CurrentProfile;
            }
        }
        /// <summary>
        /// Both flags are computed from AppServices with no backing field, so bindings refresh only
        /// when Instance_PropertyChanged raises the matching name.
        /// </summary>
        public bool IsConnected => AppServices.Instance.IsConnected;
        public bool IsXInputDetected => AppServices.Instance.IsXInputDetected;
        /// <summary>
        /// Mirrors AppServices.Instance.IsProfileLoading. It is copied once after LoadProfile in
        /// the constructor and again whenever the service reports an IsProfileLoading change.
        /// </summary>
        private bool isLoading;
        public bool IsLoading
        {
            get => isLoading;
            set { SetProperty(ref isLoading, value); }
        }
        /// <summary>
        /// Written from several paths. The constructor sets 0 when the proxy or its state is
        /// missing, BindState and the state-updated callback copy the device value (the callback
        /// sets 0 on a null state), and the disconnect branch sets 0. BindState also forwards it to
        /// the wireless device card.
        /// </summary>
        private int battery;
        public int Battery
        {
            get => battery;
            set { SetProperty(ref battery, value); }
        }

        /// <summary>
        /// BindState compares both lock states against TriggerType.Analog to choose the lock image
        /// and whether the hint overlays are hidden. A disconnect resets both to Analog.
        /// </summary>
        private TriggerType leftTriggerLockState;
        public TriggerType LeftTriggerLockState
        {
            get => leftTriggerLockState;
            set { SetProperty(ref leftTriggerLockState, value); }
        }

        private TriggerType rightTriggerLockState;
        public TriggerType RightTriggerLockState
        {
            get => rightTriggerLockState;
            set { SetProperty(ref rightTriggerLockState, value); }
        }

        /// <summary>
        /// Copied from DeviceState.GamepadMode in BindState and forced to GamepadMode.Offline when
        /// the connection drops.
        /// </summary>
        private GamepadMode currentMode;
        public GamepadMode CurrentMode
        {
            get => currentMode;
            set { SetProperty(ref currentMode, value); }
        }

        private MKeysFunction mKeysFunction;
        public MKeysFunction MKeysFunction
        {
            get => mKeysFunction;
            set { SetProperty(ref mKeysFunction, value); }
        }

        /// <summary>
        /// SaveCommand is enabled only while IsConnected is true. Its CanExecute is re-queried each
        /// time the service reports an IsConnected change.
        /// </summary>
        public ICommand SaveCommand { get; }
        public ICommand NavigateCommand { get; }
        /// <summary>
        /// 切换PS4
        /// </summary>
        public ICommand GotoPS4ModeCommand { get; }
        /// <summary>
        /// 切换到XInput模式
        /// </summary>
        public ICommand GoToXInputModeCommand { get; }
        /// <summary>
        /// Receives the selected profile number, which ProfileChanged unboxes as int, so the bound
        /// source must supply boxed ints such as the values in Profiles.
        /// </summary>
        public ICommand ProfileChangedCommand;

        public DeviceNameData_Struct DeviceNameData = new DeviceNameData_Struct();
        public DeviceNameData_Struct DeviceNameData_Show = new DeviceNameData_Struct();

        private Uri frameSource;
        public Uri FrameSource
        {
            get => frameSource;
            set { SetProperty(ref frameSource, value); }
        }
        /// <summary>
        /// Filled with the profile numbers 1, 2 and 3 near the end of the constructor's setup
        /// sequence.
        /// </summary>
        public ObservableCollection<int> Profiles { get; set; }

        private string lastPageName = "";
        /// <summary>
        /// Setup order matters. AppServices is initialised before anything reads Proxy or
        /// IsConnected, and the handlers are attached before LoadProfile so the profile-loaded
        /// event and the IsProfileLoading change reach this object. IsLoading is read afterwards to
        /// take the flag as it stands once LoadProfile returns.
        /// </summary>
        public EntryViewModel()
        {
            try
            {
                AppServices.Instance.Initialize();

                AppServices.Instance.PropertyChanged += Instance_PropertyChanged;
                SaveCommand = new RelayCommand(Save, () => IsConnected);
                // GotoPS4ModeCommand is always executable; an IsXInputDetected change only makes
                // bindings re-query it.
                GotoPS4ModeCommand = new RelayCommand(GotoPS4Mode, () => true);
                NavigateCommand = new RelayCommand(Navigate);
                GoToXInputModeCommand = new RelayCommand(GoToXInputMode);
                ProfileChangedCommand = new RelayCommand(ProfileChanged);

            // Falls back to 0 when there is no proxy or no device state yet. BindState below
            // overwrites it when a state exists.
            Battery = Proxy?.DeviceState?.Battery ?? 0;

                if (Proxy != null)
                {
                    Proxy.OnGamepadStateUpdated += DeviceProxyService_OnGamepadModeUpdated;
                    Proxy.OnProfileLoaded += Proxy_OnProfileLoaded;
                }

                if (Proxy?.DeviceState != null)
                {
                    BindState(Proxy.DeviceState);
                }
                else
                {
                    // 键盘模式或未连接设备时 DeviceState 可能为 null，安全跳过
                    DataCenter._MainWindow?.ProgramLogMessagePrint("EntryViewModel: DeviceState is null, skipping BindState");
                }
                
                // ProfileChanged makes this same call after switching the index and then reads
                // Profile, so both paths load the profile the same way.
                AppServices.Instance.LoadProfile();
                IsLoading = AppServices.Instance.IsProfileLoading;
                Profiles = new ObservableCollection<int>() { 1, 2, 3 };
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and the whole setup sequence runs once more
                // from the start. A second failure is only logged, leaving the object with
                // whichever commands and subscriptions were set before the throw.
                DataCenter._MainWindow.ErrorLogMessagePrint("EntryViewModel-Constructor", ex);

                try
                {
                    AppServices.Instance.Initialize();

                    AppServices.Instance.PropertyChanged += Instance_PropertyChanged;
                    SaveCommand = new RelayCommand(Save, () => IsConnected);
                    GotoPS4ModeCommand = new RelayCommand(GotoPS4Mode, () => true);
                    NavigateCommand = new RelayCommand(Navigate);
                    GoToXInputModeCommand = new RelayCommand(GoToXInputMode);
                    ProfileChangedCommand = new RelayCommand(ProfileChanged);

                    Battery = Proxy?.DeviceState?.Battery ?? 0;


                    if (Proxy != null)
                    {
                        Proxy.OnGamepadStateUpdated += DeviceProxyService_OnGamepadModeUpdated;
                        Proxy.OnProfileLoaded += Proxy_OnProfileLoaded;
                    }

                    if (Proxy?.DeviceState != null)
                    {
                        BindState(Proxy.DeviceState);
                    }

                    AppServices.Instance.LoadProfile();
                    IsLoading = AppServices.Instance.IsProfileLoading;
                    Profiles = new ObservableCollection<int>() { 1, 2, 3 };

                }
                catch (Exception ex2)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("EntryViewModel-Constructor", ex2);
                }
            }
        }

        /// <summary>
        /// DeviceState重绑，DeviceState可能会失效，需要手动重绑
        /// </summary>
        private void BindState(DeviceState deviceState)
        {
            // Checking here as well as in the callers lets BindState be handed whatever the proxy
            // currently holds.
            if (deviceState == null)
            {
                DataCenter._MainWindow?.ProgramLogMessagePrint("BindState: deviceState is null, abort binding");
                return;
            }
            try
            {
                // These property copies run on the calling thread and raise change notifications
                // before any UI work is queued. Bound views therefore update even when the device
                // is not connected or no GC300W window exists.
                CurrentMode = deviceState.GamepadMode;
                MKeysFunction = deviceState.MKeysFunction;
                Battery = deviceState.Battery;
                LeftTriggerLockState = deviceState.LeftTrigger;
                RightTriggerLockState = deviceState.RightTrigger;

                try
                {
                    // The direct control updates run only while connected and only when a GC300W
                    // window is registered; otherwise only the bindable properties change.
                    if (IsConnected)
                    {
                        var main = DataCenter._GC300W;
                        if (main != null)
                        {
                            // BeginInvoke queues the work on the window's dispatcher and returns
                            // without waiting. The lambda later runs on the UI thread and reads
                            // the trigger and battery properties as they are at that moment, not
                            // as they were when queued.
                            main.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    // DataCenter._GC300W is read again inside the lambda because
                                    // the disconnect handler can set it to null between queueing
                                    // and running; in that case the queued update does nothing.
                                    var mainInner = DataCenter._GC300W;
                                    if (mainInner == null) return;
                                    if (LeftTriggerLockState == 0 || RightTriggerLockState == 0) //若是左、右Trigger的开关锁有打开 ， Trigger_Sync_checkbox都会锁住
                                    {
                                        if (mainInner.GC300W_Triggers != null)
                                        {
                                            mainInner.GC300W_Triggers.Trigger_Sync_Right_checkbox.IsChecked = false;
                                            mainInner.GC300W_Triggers.Trigger_Sync_Left_checkbox.IsChecked = false;
                                            mainInner.GC300W_Triggers.Trigger_Sync_Right_checkbox.IsEnabled = false;    //Sync 锁定
                                            mainInner.GC300W_Triggers.Trigger_Sync_Left_checkbox.IsEnabled = false;
                                        }
                                    }
                                    else
                                    {
                                        if (mainInner.GC300W_Triggers != null)
                                        {
                                            mainInner.GC300W_Triggers.Trigger_Sync_Right_checkbox.IsEnabled = true;    //Sync 解锁
                                            mainInner.GC300W_Triggers.Trigger_Sync_Left_checkbox.IsEnabled = true;
                                        }
                                    }

                                    // Analog selects the first left lock image and hides the left
                                    // hint overlays, subject to the checkbox condition. The
                                    // else-if branch shows the second image and makes both
                                    // overlays visible, and any other state leaves the image and
                                    // overlays unchanged.
                                    if (LeftTriggerLockState == TriggerType.Analog)
                                    {
                                        if (mainInner.GC300W_Triggers != null)
                                        {
                                            mainInner.GC300W_Triggers.TriggerLock_Left_Image.Source = (BitmapImage)mainInner.TryFindResource("PNG_GC300W_Trigger_TriggerLockLeft_1");
                                            // 强制 Trigger_Hint 隐藏但请尊重复选框同步（当复选框被勾选时保持同步隐藏）
                                            if (mainInner.GC300W_Triggers.Trigger_Sync_Right_checkbox.IsChecked == false)
                                            {
                                                mainInner.GC300W_Triggers.Trigger_Hint_Left_Cover.Visibility = Visibility.Hidden;
                                                mainInner.GC300W_Triggers.Trigger_Hint_Left.Visibility = Visibility.Hidden;
                                            }
                                        }
                                    }
                                    else if (LeftTriggerLockState == 0)
                                    {
                                        if (mainInner.GC300W_Triggers != null)
                                        {
                                            mainInner.GC300W_Triggers.TriggerLock_Left_Image.Source = (BitmapImage)mainInner.TryFindResource("PNG_GC300W_Trigger_TriggerLockLeft_2");
                                            mainInner.GC300W_Triggers.Trigger_Hint_Left_Cover.Visibility = Visibility.Visible;
                                            mainInner.GC300W_Triggers.Trigger_Hint_Left.Visibility = Visibility.Visible;
                                        }
                                    }

                                    // The right trigger gets the same image and overlay selection,
                                    // using the right-side resource names and controls.
                                    if (RightTriggerLockState == TriggerType.Analog)
                                    {
                                        if (mainInner.GC300W_Triggers != null)
                                        {
                                            mainInner.GC300W_Triggers.TriggerLock_Right_Image.Source = (BitmapImage)mainInner.TryFindResource("PNG_GC300W_Trigger_TriggerLockRight_1");
                                            // 强制 Trigger_Hint 隐藏但请尊重复选框同步（当复选框被勾选时保持同步隐藏）
                                            if (mainInner.GC300W_Triggers.Trigger_Sync_Left_checkbox.IsChecked == false)
                                            {
                                                mainInner.GC300W_Triggers.Trigger_Hint_Right_Cover.Visibility = Visibility.Hidden;
                                                mainInner.GC300W_Triggers.Trigger_Hint_Right.Visibility = Visibility.Hidden;
                                            }
                                        }
                                    }
                                    else if (RightTriggerLockState == 0)
                                    {
                                        if (mainInner.GC300W_Triggers != null)
                                        {
                                            mainInner.GC300W_Triggers.TriggerLock_Right_Image.Source = (BitmapImage)mainInner.TryFindResource("PNG_GC300W_Trigger_TriggerLockRight_2");
                                            mainInner.GC300W_Triggers.Trigger_Hint_Right_Cover.Visibility = Visibility.Visible;
                                            mainInner.GC300W_Triggers.Trigger_Hint_Right.Visibility = Visibility.Visible;
                                        }
                                    }

                                    // Battery is pushed to the main window's device cards. The
                                    // loop stops at the first GC300W wireless gamepad card, so at
                                    // most one card is updated. A child that is not a
                                    // UC_DeviceCard makes the foreach cast throw, which the catch
                                    // below logs.
                                    if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                                    {
                                        foreach (UC_DeviceCard temp in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                        {
                                            if (temp.DeviceType == MainWindow.EnumDeviceType.GamePad && temp.GamePadType == MainWindow.EnumGamePadType.GC300W_wireless)
                                            {
                                                temp.SetBattery(Battery, false);
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.ErrorLogMessagePrint("EntryViewModel-BindState-Dispatcher", ex);
                                }
                            }));
                        }
                    }
                        
                }
                catch (Exception)
                {
                    // This catch only covers failures while reading the window or queueing the
                    // work. Exceptions inside the queued lambda happen later on the dispatcher and
                    // are handled by the lambda's own catch.
                    DataCenter._MainWindow.ErrorLogMessagePrint("EntryViewModel-BindState-Dispatcher", new Exception("Dispatcher Error! Please check the GC300W UI!"));
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("EntryViewModel-BindState", ex);
            }
        }
        /// <summary>
        /// CurrentProfileIndex has no backing field, so its change is raised by hand when the proxy
        /// reports a loaded profile.
        /// </summary>
        private void Proxy_OnProfileLoaded()
        {
            RaisePropertyChanged(nameof(CurrentProfileIndex));
        }

        private void ProfileChanged(object selectedValue)
        {
            // The index is switched on the proxy before any loading. The unboxing cast throws if
            // selectedValue is not a boxed int, and this method does not catch that.
            Proxy.SwitchProfileIndex((int)selectedValue);

            // 确保整个 Profile 加载流程有序执行：先加载 Profile，加载完成后再去做 UI 的同步
            DataCenter._GC300W.Dispatcher.Invoke(() =>
            {
                // Invoke waits for this block to finish on the GC300W dispatcher, so LoadProfile
                // and the control updates below complete before ProfileChanged returns.
                AppServices.Instance.LoadProfile();

                if (Profile == null)
                {
                    DataCenter._MainWindow?.ProgramLogMessagePrint("ProfileChanged: Profile is null after LoadProfile, skipping UI update");
                    return;
                }

                // The motor sliders are set only if Navigate has already created the Motors page.
                // A page created later does not receive these values from here.
                if (DataCenter._GC300W.GC300W_Motors != null)
                {
                    DataCenter._GC300W.GC300W_Motors.Slider_LeftImpluseTrigger.Value = Profile.MotorModule.LeftMotorValue;
                    DataCenter._GC300W.GC300W_Motors.Slider_RightImpluseTrigger.Value = Profile.MotorModule.RightMotorValue;
                }

                if (DataCenter._GC300W.GC300W_Triggers != null)
                {
                    try
                    {
                        // The trigger ranges come from the basic key profiles of L2 and R2.
                        KeyProfile lt = Profile.L2.BasicKeyProfile;
                        KeyProfile rt = Profile.R2.BasicKeyProfile;
                        DataCenter._GC300W.GC300W_Triggers.Dispatcher.Invoke(() =>
                        {
                            // Each slider gets 100 minus the stored range, while the INFO texts
                            // show the stored numbers directly. For example, a DeadRange of 10 and
                            // an EdgeDeadRange of 5 give UpperValue 90 and LowerValue 95, with
                            // texts "10" and "5".
                            DataCenter._GC300W.GC300W_Triggers.LeftTriggerRangeSlider.UpperValue = 100 - lt.DeadRange;
                            DataCenter._GC300W.GC300W_Triggers.LeftTriggerRangeSlider.LowerValue = 100 - lt.EdgeDeadRange;
                            DataCenter._GC300W.GC300W_Triggers.RightTriggerRangeSlider.UpperValue = 100 - rt.DeadRange;
                            DataCenter._GC300W.GC300W_Triggers.RightTriggerRangeSlider.LowerValue = 100 - rt.EdgeDeadRange;

                            DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_StartValue.Text = lt.DeadRange.ToString();
                            DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_EndValue.Text = lt.EdgeDeadRange.ToString();
                            DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_StartValue.Text = rt.DeadRange.ToString();
                            DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_EndValue.Text = rt.EdgeDeadRange.ToString();
                        });
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("TriggerViewmodel-SyncModel", ex);
                    }
                }
            });
        }

        // =================== 回调 ===================
        private void DeviceProxyService_OnGamepadModeUpdated(DeviceState DeviceState)
        {
            try
            {
                // A null state zeroes the battery and skips binding, so no controls change.
                if (DeviceState == null)
                {
                    DataCenter._MainWindow?.ProgramLogMessagePrint("DeviceProxyService_OnGamepadModeUpdated: DeviceState is null");
                    Battery = 0;
                    return;
                }
                // Battery is set here and then set again to the same value inside BindState.
                Battery = DeviceState.Battery;
                BindState(DeviceState);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("EntryViewModel-DeviceProxyService_OnGamepadModeUpdated", ex);
            }

        }
        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Only three property names are handled; any other change reported by AppServices
                // is ignored.
                switch(e.PropertyName)
                {
                    case "IsConnected":
                        // IsConnected is computed, so its change is forwarded by name and the save
                        // command's CanExecute is re-queried.
                        RaisePropertyChanged(nameof(IsConnected));
                        (SaveCommand as RelayCommand).NotifyCanExecuteChanged();

                        // On disconnect the bound state is reset first to Offline mode, zero
                        // battery and Analog on both triggers. The device cleanup that follows
                        // applies only when the main window currently shows a GC300W gamepad,
                        // wired or wireless.
                        if(AppServices.Instance.IsConnected == false)
                        {
                            // 设备断开：但要尊重校准守护状态
                            CurrentMode = GamepadMode.Offline;
                            Battery = 0;
                            LeftTriggerLockState = TriggerType.Analog;
                            RightTriggerLockState = TriggerType.Analog;

                            // 校准过程中不改变 DeviceType
                            if ((DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.GamePad &&
                                 (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wired ||
                                  DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wireless)))
                            {
                                // 只有在非校准状态下才改变 DeviceType
                                if (!DataCenter.IsGC300CalibrationGuardActive)
                                {
                                    // Outside calibration the gamepad is marked Error and its type
                                    // is removed from GamePadList. While
                                    // DataCenter.IsGC300CalibrationGuardActive is set, these are
                                    // kept and only a log line is written.
                                    DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                    DataCenter._MainWindow.GamePadList.Remove(DataCenter._MainWindow.GamePadType);
                                    DataCenter._MainWindow.GamePadType_temp = MainWindow.EnumGamePadType.Error;
                                }
                                else
                                {
                                    DataCenter._MainWindow?.ProgramLogMessagePrint("⚠️ IsConnected=false during calibration, DeviceType preserved");
                                }

                                // This call runs on the main window's dispatcher and waits for it.
                                // The popup holding the device page is closed and
                                // DataCenter._GC300W cleared only if the popup is visible and
                                // calibration is not active.
                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                {
                                    if ((DataCenter._MainWindow.grid_pop_window.Visibility == Visibility.Visible) && !DataCenter.IsGC300CalibrationGuardActive)
                                    {
                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                                        DataCenter._GC300W = null;
                                    }
                                });

                                // After a 200 ms delay, a thread-pool continuation re-runs device
                                // detection on the main window's dispatcher. The handler itself
                                // returns without waiting for it.
                                Task.Delay(200).ContinueWith(_ =>
                                {
                                    DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                    {
                                        DataCenter._MainWindow.Detect_MultipleDevice(false);                         
                                    });
                                });
                            }
                        }

                        break;
                    case "IsXInputDetected":
                        RaisePropertyChanged(nameof(IsXInputDetected));
                        (GotoPS4ModeCommand as RelayCommand).NotifyCanExecuteChanged();
                        break;
                    case "IsProfileLoading":
                        // The flag is copied from the service rather than forwarded, because
                        // IsLoading has its own backing field.
                        IsLoading = AppServices.Instance.IsProfileLoading;
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("EntryViewModel-Instance_PropertyChanged", ex);
            }
        }

        // =================== 页面切换 ===================
        private void Navigate(object pageName)
        {
            // pageName must be non-null because ToString is called on it. A name that matches no
            // case only updates lastPageName and leaves both frames as they were.
            lastPageName = pageName.ToString();
            switch(lastPageName)
            {
                // INFO is the only page shown in Info_frame; every other page hides Info_frame and
                // shows the shared frame.
                case "INFO":
                    DataCenter._GC300W.Info_frame.Visibility = Visibility.Visible;
                    DataCenter._GC300W.frame.Visibility = Visibility.Hidden;

                    // Each page control is created on its first visit and stored on the GC300W
                    // window, so later visits reuse the same instance and keep its state. The
                    // frame is cleared before adding, so it holds only the current page.
                    if (DataCenter._GC300W.GC300W_INFO == null)
                        DataCenter._GC300W.GC300W_INFO = new Info();

                    DataCenter._GC300W.Info_frame.Children.Clear();
                    DataCenter._GC300W.Info_frame.Children.Add(DataCenter._GC300W.GC300W_INFO);
                    break;
                case "Mappings":
                    DataCenter._GC300W.Info_frame.Visibility = Visibility.Hidden;
                    DataCenter._GC300W.frame.Visibility = Visibility.Visible;

                    if (DataCenter._GC300W.GC300W_Mapping == null)
                        DataCenter._GC300W.GC300W_Mapping = new Mappings();
                                     

                    DataCenter._GC300W.frame.Children.Clear();
                    DataCenter._GC300W.frame.Children.Add(DataCenter._GC300W.GC300W_Mapping);
                    break;
                case "Sticks":
                    DataCenter._GC300W.Info_frame.Visibility = Visibility.Hidden;
                    DataCenter._GC300W.frame.Visibility = Visibility.Visible;
                    
                    if (DataCenter._GC300W.GC300W_Sticks == null)
                        DataCenter._GC300W.GC300W_Sticks = new Sticks();
                                     

                    DataCenter._GC300W.frame.Children.Clear();
                    DataCenter._GC300W.frame.Children.Add(DataCenter._GC300W.GC300W_Sticks);
                    break;

                case "Triggers":
                    DataCenter._GC300W.Info_frame.Visibility = Visibility.Hidden;
                    DataCenter._GC300W.frame.Visibility = Visibility.Visible;

                    if (DataCenter._GC300W.GC300W_Triggers == null)
                        DataCenter._GC300W.GC300W_Triggers = new Triggers();

                    DataCenter._GC300W.frame.Children.Clear();
                    DataCenter._GC300W.frame.Children.Add(DataCenter._GC300W.GC300W_Triggers);
                    break;
                case "Motors":
                    DataCenter._GC300W.Info_frame.Visibility = Visibility.Hidden;
                    DataCenter._GC300W.frame.Visibility = Visibility.Visible;

                    if (DataCenter._GC300W.GC300W_Motors == null)
                        DataCenter._GC300W.GC300W_Motors = new Motors();

                    DataCenter._GC300W.frame.Children.Clear();
                    DataCenter._GC300W.frame.Children.Add(DataCenter._GC300W.GC300W_Motors);
                    break;

                case "Macros":
                    DataCenter._GC300W.Info_frame.Visibility = Visibility.Hidden;
                    DataCenter._GC300W.frame.Visibility = Visibility.Visible;

                    if (DataCenter._GC300W.GC300W_Macros == null)
                        DataCenter._GC300W.GC300W_Macros = new Macros();

                    DataCenter._GC300W.frame.Children.Clear();
                    DataCenter._GC300W.frame.Children.Add(DataCenter._GC300W.GC300W_Macros);
                    // Macros is the only page whose view model is resynced on every visit, after
                    // the page has been placed in the frame.
                    DataCenter._GC300W.GC300W_Macros.ViewModel.SyncModel();
                    break;
            }
        }

        // =================== 应用操作 ===================
        public void Save()
        {
            // Only SaveCommand checks IsConnected, so calling Save directly does no connection
            // check of its own.
            AppServices.Instance.Save();
        }
        public void GoToXInputMode()
        {
            Proxy.GoToXInputMode();
        }
        public void GotoPS4Mode()
        {
            XInputListener.Instance.TryToSetVibration();
            Logger.Info(null);
        }
        // =================== 清理 ===================
        public void Dispose()
        {
            try
            {
                // Each unsubscribe sits in its own empty catch, so a failure detaching from
                // AppServices does not stop the proxy handlers from being detached.
                try { AppServices.Instance.PropertyChanged -= Instance_PropertyChanged; } catch { }
                try
                {
                    if (Proxy != null)
                    {
                        Proxy.OnGamepadStateUpdated -= DeviceProxyService_OnGamepadModeUpdated;
                        Proxy.OnProfileLoaded -= Proxy_OnProfileLoaded;
                    }
                }
                catch { }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("EntryViewModel-Dispose", ex);
            }
        }
    }
}
