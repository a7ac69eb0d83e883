/*
 * A WPF control that runs a gamepad button test and then a calibration wizard of numbered steps.
 * ShowStep records the step, sets the shared DataCenter calibration guard, shows one step panel
 * and calls UpdateStepGamepadImage. For animated steps, that method queues a dispatcher job which
 * reloads _BitmapImageList and hooks CompositionTarget_Rendering. A BackgroundWorker loop sleeps
 * currFPS milliseconds per tick, sets isRendering and queues overlay visibility. Each render
 * callback then draws one frame and clears the flag, so frames advance once per tick. View model
 * PropertyChanged events move and swap the stick overlays, while NavigateToInfo and
 * HandleDeviceDisconnected leave the wizard by rewriting shared DataCenter and MainWindow state.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class ButtonTest : UserControl
    {
        #region Enums & Fields

        /// <summary>
        /// The numeric values carry meaning. ShowStep turns the calibration guard on for every
        /// value from PrepareCalibration upward, and Button_Back_Click moves back by subtracting 1.
        /// Keep the steps contiguous and in wizard order.
        /// </summary>
        public enum eCalibrationStep
        {
            /// <summary>
            /// Set by UserControl_Unloaded. bw_DoWork treats it as the signal to detach the render
            /// handler, drop the frames and cancel itself.
            /// </summary>
            Ready = 0,
            ButtonTesting = 1,
            PrepareCalibration = 2,
            EnterCalibration = 3,
            CalibratingSticks = 4,
            CalibratingTriggers = 5,
            CalibrationFinish = 6
        }

        // 當前所處階段由此管理，實際 View 會在 ShowStep() 中按照此狀態切換 Visibility
        private eCalibrationStep currentStep = eCalibrationStep.ButtonTesting;

        // ViewModel (延續原本 UI 程式架構)
        private PELRAVELGamePadModels.ButtonTestingViewModel viewModel;

        // Step background images
        private BitmapImage _gamepadBgBmp;
        /// <summary>
        /// Background used for PrepareCalibration, EnterCalibration, CalibrationFinish and the
        /// default layout.
        /// </summary>
        private BitmapImage _gamepadAllBmp;
        /// <summary>
        /// Background used only by the CalibratingTriggers step.
        /// </summary>
        private BitmapImage _gamepadBackBmp;

        // 搖桿狀態 Overlay BitmapImage（正常 / 按下）
        private BitmapImage _stickNorBmp;
        /// <summary>
        /// Shown while a stick is pressed or pushed past the dead zone; _stickNorBmp is shown
        /// otherwise.
        /// </summary>
        private BitmapImage _stickSelBmp;

        // 搖桿置中座標與最大偏移
        private const double LsBaseLeft = 1074.0;
        /// <summary>
        /// Canvas coordinates of the left and right stick overlays at rest.
        /// UpdateStickOverlayPosition offsets from these.
        /// </summary>
        private const double LsBaseTop = 535.0;
        private const double RsBaseLeft = 1452.0;
        private const double RsBaseTop = 695.0;
        /// <summary>
        /// Canvas units moved at full deflection. Axis values are scaled by this, so LeftThumbX =
        /// 0.5 places the left overlay at 1074 + 0.5 × 22 = 1085.
        /// </summary>
        private const double StickMaxOffset = 22.0;

        /// <summary>
        /// Frames of the animation for the current step. The list is rebuilt on every animated step
        /// change and set to null when the worker stops or completes.
        /// </summary>
        private ObservableCollection<BitmapImage> _BitmapImageList = null;

        /// <summary>
        /// Timing loop that drives the sprite animation. It is created once in UserControl_Loaded
        /// and must exist before an animated step is shown, because the queued step job calls its
        /// IsBusy.
        /// </summary>
        private BackgroundWorker bw_Rendering = null;
        /// <summary>
        /// Created once so that every += and -= on CompositionTarget.Rendering refers to the same
        /// handler.
        /// </summary>
        private EventHandler _compositionTargetHandler;
        /// <summary>
        /// Index of the next frame to draw. CompositionTarget_Rendering wraps it to 0 after the
        /// last frame.
        /// </summary>
        private int currIndex = 0;
        /// <summary>
        /// Read by bw_DoWork as the Thread.Sleep duration in milliseconds per tick. The step jobs
        /// set it to 30, 50 or 200.
        /// </summary>
        private int currFPS = 0;

        /// <summary>
        /// Handshake between the worker and the render callback. The worker and step jobs set it to
        /// true, and the render callback clears it after one frame.
        /// </summary>
        public bool isRendering = false;
        public bool isCompleted = false;

        // 若切換動畫時 Worker 仍忙碌，待其完成後再重啟
        private bool _needsWorkerRestart = false;
        #endregion

        #region Constructor & Lifecycle

        /// <summary>
        /// Builds the view model and the render delegate. Event wiring and image loading wait for
        /// UserControl_Loaded.
        /// </summary>
        public ButtonTest()
        {
            InitializeComponent();
            _compositionTargetHandler = new EventHandler(CompositionTarget_Rendering);

            viewModel = new PELRAVELGamePadModels.ButtonTestingViewModel();
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Loaded can fire more than once for the same instance, so each step here is written to be
        /// repeatable.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (viewModel == null)
            {
                viewModel = new PELRAVELGamePadModels.ButtonTestingViewModel();
                this.DataContext = viewModel;
            }
            // Removing before adding keeps exactly one subscription even when Loaded runs again
            // after Unloaded.
            viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
            // 初始化背景 Worker
            if (bw_Rendering == null)
            {
                // Cancellation must be enabled because bw_DoWork stops itself through CancelAsync
                // when the step becomes Ready.
                bw_Rendering = new BackgroundWorker();
                bw_Rendering.WorkerSupportsCancellation = true;
                bw_Rendering.DoWork += bw_DoWork;
                bw_Rendering.RunWorkerCompleted += bw_RunWorkerCompleted;
            }

            // Runs on every load. After an unload, currentStep is Ready, so the background takes
            // the default layout instead of the button-test one.
            LoadImages();
        }

        /// <summary>
        /// Clears the shared guard, so other code no longer sees calibration as active.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.IsGC300CalibrationGuardActive = false;
            // A worker that is still looping reaches its Ready branch on the next tick, which
            // detaches rendering and cancels the loop.
            currentStep = eCalibrationStep.Ready;
            if (viewModel != null)
                viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }
        #endregion

        #region Image Loading & State Orchestration

        /// <summary>
        /// Loads the step backgrounds and stick overlays into fields, then fills the fixed overlay
        /// Image controls that ShowStep and the worker later show or hide.
        /// </summary>
        private void LoadImages()
        {
            _gamepadBgBmp = LoadBitmapImage("gamepad_bg.png");
            _gamepadAllBmp = LoadBitmapImage("gamepad_all.png");
            _gamepadBackBmp = LoadBitmapImage("bg_trigger.png");

            // On the first load currentStep is ButtonTesting, so only the layout is set and no
            // animation starts.
            UpdateStepGamepadImage(currentStep);

            // 搖桿狀態 Overlay 初始化（載入時預載，避免 OnViewModelPropertyChanged 中反覆 I/O）
            _stickNorBmp = LoadBitmapImage("test_ic_stick_nor.png");
            _stickSelBmp = LoadBitmapImage("test_ic_stick_sel.png");
            // Both sticks start with the normal image. OnViewModelPropertyChanged switches them as
            // input arrives.
            BT_Overlay_LS.Source = _stickNorBmp;
            BT_Overlay_RS.Source = _stickNorBmp;
            // 確保 Overlay 在 Canvas 上的初始位置（等同置中）
            Canvas.SetLeft(BT_Overlay_LS, LsBaseLeft);
            Canvas.SetTop(BT_Overlay_LS, LsBaseTop);
            Canvas.SetLeft(BT_Overlay_RS, RsBaseLeft);
            Canvas.SetTop(BT_Overlay_RS, RsBaseTop);

            // Pre-load calibration images into their static XAML Image controls
            // so that loading is guaranteed to complete before ShowStep makes them visible.
            LoadCalibrationImage(BT_Overlay_DPadUp, "test_dpad_up_sel.png");
            LoadCalibrationImage(BT_Overlay_DPadDown, "test_dpad_down_sel.png");
            LoadCalibrationImage(BT_Overlay_DPadLeft, "test_dpad_left_sel.png");
            LoadCalibrationImage(BT_Overlay_DPadRight, "test_dpad_right_sel.png");
            LoadCalibrationImage(BT_Overlay_A, "test_ic_a_sel.png");
            LoadCalibrationImage(BT_Overlay_B, "test_ic_b_sel.png");
            LoadCalibrationImage(BT_Overlay_X, "test_ic_x_sel.png");
            LoadCalibrationImage(BT_Overlay_Y, "test_ic_y_sel.png");
            LoadCalibrationImage(BT_Overlay_LT, "test_ic_trigger_sel.png");
            // The left and right triggers share the same selected image file.
            LoadCalibrationImage(BT_Overlay_RT, "test_ic_trigger_sel.png");
            LoadCalibrationImage(BT_Gamepad_Flash_Yellow, "ic_yellow.png");
            LoadCalibrationImage(BT_Gamepad_Flash_Purple, "ic_purple.png");
            LoadCalibrationImage(BT_Gamepad_Calibrate_Start, "img_calibratemode_start.png");
            LoadCalibrationImage(BT_CalibGamepadImage_Circle, "img_step1.png");
            LoadCalibrationImage(Image_LS_Rotate_Motion, "ic_control_rotate_motion.png");
            LoadCalibrationImage(Image_RS_Rotate_Motion, "ic_control_rotate_motion.png");
            LoadCalibrationImage(BT_CalibGamepadImage_Circle_2, "img_step2.png");
            LoadCalibrationImage(BT_CalibGamepadImage_Step6_End, "img_calibratemode_end.png");
            LoadCalibrationImage(BT_CalibGamepadImage_Circle_3, "img_step3.png");
        }

        /// <summary>
        /// Loads one file straight into an Image control. Because CacheOption is OnLoad, the file
        /// is read during EndInit and not held open. If loading fails, the exception is swallowed
        /// and the control keeps its previous Source.
        /// </summary>
        private void LoadCalibrationImage(System.Windows.Controls.Image imageControl, string fileName)
        {
            try
            {
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                // The path is joined by plain string concatenation, so DataCenter.APIImagePath
                // must end with a separator.
                bmp.UriSource = new Uri(DataCenter.APIImagePath + @"GamePad\GC300W\" + fileName, UriKind.Relative);
                bmp.EndInit();
                imageControl.Source = bmp;
            }
            catch { }
        }

        /// <summary>
        /// Same loading as LoadCalibrationImage, but the bitmap is returned. It gives null on
        /// failure, so a missing file leaves the target image blank.
        /// </summary>
        private BitmapImage LoadBitmapImage(string fileName)
        {
            try
            {
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.UriSource = new Uri(DataCenter.APIImagePath + @"GamePad\GC300W\" + fileName, UriKind.Relative);
                bmp.EndInit();
                return bmp;
            }
            catch { return null; }
        }

        /// <summary>
        /// 接收 ViewModel 的搖桿狀態通知（ThumbX/Y 或 IsXxPressed 變更），
        /// 轉換為 Canvas 座標與 Overlay 圖像。
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Returns early when there is no view model. Every case below reads the other axis or
            // press flag from it.
            if (viewModel == null) return;
            switch (e.PropertyName)
            {
                // A press change only swaps the image; the overlay position stays where the last
                // axis event put it.
                case nameof(viewModel.IsLSPressed):
                    RefreshStickOverlay(BT_Overlay_LS, viewModel.IsLSPressed,
                        viewModel.LeftThumbX, viewModel.LeftThumbY);
                    break;
                case nameof(viewModel.IsRSPressed):
                    RefreshStickOverlay(BT_Overlay_RS, viewModel.IsRSPressed,
                        viewModel.RightThumbX, viewModel.RightThumbY);
                    break;
                // A change on either axis recomputes both coordinates from the current values. It
                // also re-evaluates the image, because deflection alone selects the pressed image.
                case nameof(viewModel.LeftThumbX):
                case nameof(viewModel.LeftThumbY):
                    UpdateStickOverlayPosition(BT_Overlay_LS, viewModel.LeftThumbX, viewModel.LeftThumbY, LsBaseLeft, LsBaseTop);
                    RefreshStickOverlay(BT_Overlay_LS, viewModel.IsLSPressed, viewModel.LeftThumbX, viewModel.LeftThumbY);
                    break;
                case nameof(viewModel.RightThumbX):
                case nameof(viewModel.RightThumbY):
                    UpdateStickOverlayPosition(BT_Overlay_RS, viewModel.RightThumbX, viewModel.RightThumbY, RsBaseLeft, RsBaseTop);
                    RefreshStickOverlay(BT_Overlay_RS, viewModel.IsRSPressed, viewModel.RightThumbX, viewModel.RightThumbY);
                    break;
            }
        }

        /// <summary>依搖桿狀態切換 Overlay 圖像（按壓 / 非按壓）。</summary>
        private void RefreshStickOverlay(System.Windows.Controls.Image overlay, bool isPressed,
            double thumbX, double thumbY)
        {
            // 0.05 is the dead zone on each axis. For example, X = 0.03 and Y = -0.04 with no
            // press keeps the normal image, while X = 0.06 switches to the selected one.
            bool shouldShow = isPressed
                || Math.Abs(thumbX) > 0.05
                || Math.Abs(thumbY) > 0.05;

            overlay.Source = shouldShow ? _stickSelBmp : _stickNorBmp;
        }

        /// <summary>依搖桿軸值更新 Overlay Canvas 座標（Y 軸正值向上，取反換算）。</summary>
        private static void UpdateStickOverlayPosition(System.Windows.Controls.Image overlay,
            double thumbX, double thumbY, double baseLeft, double baseTop)
        {
            // X adds to the base because canvas X grows to the right.
            Canvas.SetLeft(overlay, baseLeft + thumbX * StickMaxOffset);
            // Y is subtracted because canvas Y grows downward. RightThumbY = 1 gives a top of 695
            // - 22 = 673, which moves the overlay up.
            Canvas.SetTop(overlay, baseTop - thumbY * StickMaxOffset);
        }

        /// <summary>
        /// 切換至按鍵測試步驟，並啟動 ViewModel 手把輪詢。
        /// </summary>
        public void ShowButtonTesting()
        {
            ShowStep(eCalibrationStep.ButtonTesting);
        }

        private void ShowStep(eCalibrationStep step)
        {
            // Stored first because the worker loop, the render callback and Button_Back_Click all
            // read currentStep.
            currentStep = step;
            // True for PrepareCalibration through CalibrationFinish and false for Ready and
            // ButtonTesting. NavigateToInfo reads this value to decide whether an unplug
            // interrupted calibration.
            DataCenter.IsGC300CalibrationGuardActive = (int)step >= (int)eCalibrationStep.PrepareCalibration;

            // 依 eCalibrationStep 切換畫面元件與背景圖的顯示狀態 (具體圖片在各別控制項內切換，這裏統一切換容器)
            if (viewModel != null)
            {
                // The view model polls the pad only during button testing. It stops during
                // calibration and in Ready.
                viewModel.IsPollingActive = (step == eCalibrationStep.ButtonTesting);
            }
            // Exactly one panel is visible for a wizard step, and Ready collapses all six.
            Step_ButtonTesting.Visibility = (step == eCalibrationStep.ButtonTesting) ? Visibility.Visible : Visibility.Collapsed;
            Step_PrepareCalibration.Visibility = (step == eCalibrationStep.PrepareCalibration) ? Visibility.Visible : Visibility.Collapsed;
            Step_EnterCalibration.Visibility = (step == eCalibrationStep.EnterCalibration) ? Visibility.Visible : Visibility.Collapsed;
            Step_CalibratingSticks.Visibility = (step == eCalibrationStep.CalibratingSticks) ? Visibility.Visible : Visibility.Collapsed;
            Step_CalibratingTriggers.Visibility = (step == eCalibrationStep.CalibratingTriggers) ? Visibility.Visible : Visibility.Collapsed;
            Step_CalibrationFinish.Visibility = (step == eCalibrationStep.CalibrationFinish) ? Visibility.Visible : Visibility.Collapsed;

            UpdateStepGamepadImage(step);
        }

        /// <summary>
        /// Picks the placement and bitmap of the main gamepad image for each step and applies them
        /// at the end, synchronously. Each animated case detaches the render handler at once. It
        /// then queues a job that swaps the frame set, resets currIndex and currFPS, shows frame 0,
        /// reattaches the handler and starts or flags the worker.
        /// </summary>
        private void UpdateStepGamepadImage(eCalibrationStep step)
        {
            double left, top, width, height;
            BitmapImage bmp;

            switch (step)
            {
                // No frames are loaded here and the render handler is not detached. Neither
                // bw_DoWork nor CompositionTarget_Rendering has a branch for ButtonTesting, so no
                // animated overlay changes while in this step.
                case eCalibrationStep.ButtonTesting: // Step 1
                    left = 903; top = 355; width = 944; height = 730;
                    bmp = _gamepadBgBmp;
                    break;

                case eCalibrationStep.PrepareCalibration: // Step 2 "START CALIBRATE?"
                        left = 1456; top = 402; width = 944; height = 730;
                    bmp = _gamepadAllBmp;
                    // Detaching first means no frame from the old list is drawn in the gap before
                    // the queued job replaces it.
                    CompositionTarget.Rendering -= _compositionTargetHandler;
                    // Queued rather than run inline, so the job runs after ShowStep has applied
                    // the panel visibility and background layout.
                    this.Dispatcher.BeginInvoke((System.Action)delegate ()
                    {
                        if (_BitmapImageList != null)
                        {
                            // The old frame set is emptied and dropped before the new one is
                            // built. currIndex is reset next, so it cannot point past the end of a
                            // shorter list.
                            _BitmapImageList.Clear();
                            _BitmapImageList = null; ;
                        }

                        currIndex = 0; 
                        // A 30 ms tick draws one of the 40 frames per tick. The wrap costs one
                        // extra tick, so a full loop takes about 41 × 30 ≈ 1.2 s.
                        currFPS = 30;

                        if (_BitmapImageList == null)
                        {
                            _BitmapImageList = new ObservableCollection<BitmapImage>();
                            // Loads focus00 to focus39; the "00" format pads, so i = 7 gives
                            // focus07.png.
                            for (int i = 0; i < 40; i++)
                            {
                                var frame = new BitmapImage();
                                frame.BeginInit();
                                frame.CacheOption = BitmapCacheOption.OnLoad;
                                // Path.Combine with RelativeOrAbsolute is used here, unlike
                                // LoadBitmapImage. A rooted APIImagePath therefore yields an
                                // absolute URI.
                                frame.UriSource = new Uri(System.IO.Path.Combine(DataCenter.APIImagePath, @"GamePad\GC300W\focus\", $"focus{i:00}.png"), UriKind.RelativeOrAbsolute);
                                frame.EndInit();
                                // Freezing makes each frame immutable, so WPF does not track
                                // changes on it. The same frame objects are assigned to two Image
                                // controls in this step.
                                if (frame.CanFreeze) frame.Freeze();
                                _BitmapImageList.Add(frame);
                            }
                        }

                        // Both focus overlays show frame 0 at once instead of waiting for the
                        // first worker tick.
                        BT_Gamepad_View_Focus.Source = _BitmapImageList[0];
                        BT_Gamepad_B_Focus.Source = _BitmapImageList[0];

                        CompositionTarget.Rendering += _compositionTargetHandler;

                        // Setting the flag makes the next render callback draw frame 0 without
                        // waiting a full tick.
                        isRendering = true;
                        // bw_DoWork keeps looping across step changes and cancels only in Ready,
                        // so a switch between animated steps usually finds it busy. The running
                        // loop then picks up the new currFPS and currentStep on its next tick, and
                        // the restart flag only takes effect once that loop ends.
                        if (!bw_Rendering.IsBusy) {
                            bw_Rendering.RunWorkerAsync();
                        } else {
                            // Worker 仍在跑前一個動畫，標記需要重啟
                            _needsWorkerRestart = true;
                        }  
                    }, DispatcherPriority.Render);
                    break;

                // Same sequence as PrepareCalibration, with a 73-frame set drawn on the
                // enter-calibration overlay.
                case eCalibrationStep.EnterCalibration: // Step 3 "Enter CALIBRATION"
                left = 1456; top = 402; width = 944; height = 730;
                    bmp = _gamepadAllBmp;
                
                    CompositionTarget.Rendering -= _compositionTargetHandler;
                    this.Dispatcher.BeginInvoke((System.Action)delegate ()
                    {
                        if (_BitmapImageList != null)
                        {
                            _BitmapImageList.Clear();
                            _BitmapImageList = null; ;
                        }

                        currIndex = 0; 
                        currFPS = 30;
                        if (_BitmapImageList == null)
                        {
                            _BitmapImageList = new ObservableCollection<BitmapImage>();
                            // d runs from 1 to 73, so files calibratemode_0001 to
                            // calibratemode_0073 are loaded with four-digit padding.
                            for (int d = 1; d < 74; d++)
                            {
                                var frame = new BitmapImage();
                                frame.BeginInit();
                                frame.CacheOption = BitmapCacheOption.OnLoad;
                                frame.UriSource = new Uri(System.IO.Path.Combine(DataCenter.APIImagePath, @"GamePad\GC300W\calibratemode\", $"calibratemode_{d:0000}.png"), UriKind.RelativeOrAbsolute);
                                frame.EndInit();
                                if (frame.CanFreeze) frame.Freeze();
                                _BitmapImageList.Add(frame);
                            }
                        }

                        BT_GamepadEnterCalibrateMode.Source = _BitmapImageList[0];

                        CompositionTarget.Rendering += _compositionTargetHandler;
                        
                        isRendering = true;
                        if (!bw_Rendering.IsBusy) {
                            bw_Rendering.RunWorkerAsync();
                        } else {
                            // Worker 仍在跑前一個動畫，標記需要重啟
                            _needsWorkerRestart = true;
                        }  
                    }, DispatcherPriority.Render);

                break;

                // Uses the trigger background with a taller placement, and a 27-frame set at a 50
                // ms tick.
                case eCalibrationStep.CalibratingTriggers: // Step 5 "Calibration Triggers"
                    left = 1443; top = 269; width = 970; height = 830;
                    bmp = _gamepadBackBmp;
                 
                    CompositionTarget.Rendering -= _compositionTargetHandler;
                    this.Dispatcher.BeginInvoke((System.Action)delegate ()
                    {
                        if (_BitmapImageList != null)
                        {
                            _BitmapImageList.Clear();
                            _BitmapImageList = null; 
                        }

                        currIndex = 0; 
                        currFPS = 50;
                        if (_BitmapImageList == null)
                        {
                            _BitmapImageList = new ObservableCollection<BitmapImage>();
                            // With the extra wrap tick, 27 frames take 28 ticks × 50 ms ≈ 1.4 s
                            // per loop.
                            for (int d = 1; d < 28; d++)
                            {
                                var frame = new BitmapImage();
                                frame.BeginInit();
                                frame.CacheOption = BitmapCacheOption.OnLoad;
                                frame.UriSource = new Uri(System.IO.Path.Combine(DataCenter.APIImagePath, @"GamePad\GC300W\trigger\", $"trigger_{d:0000}.png"), UriKind.RelativeOrAbsolute);
                                frame.EndInit();
                                if (frame.CanFreeze) frame.Freeze();
                                _BitmapImageList.Add(frame);
                            }
                        }

                        BT_Gamepad_Triggrt.Source = _BitmapImageList[0];

                        CompositionTarget.Rendering += _compositionTargetHandler;
                        
                        isRendering = true;
                        if (!bw_Rendering.IsBusy) {
                            bw_Rendering.RunWorkerAsync();
                        } else {
                            // Worker 仍在跑前一個動畫，標記需要重啟
                            _needsWorkerRestart = true;
                        }  
                    }, DispatcherPriority.Render);

                   break;

                // Two blink frames at a 200 ms tick. The cycle is frame 1, frame 2, then a wrap
                // tick that draws nothing, so flash_0002 stays on screen for about 400 ms.
                case eCalibrationStep.CalibratingSticks: // Step 4 "Calibration Sticks"
                    left = 1456; top = 402; width = 944; height = 730;
                    bmp = _gamepadBgBmp;
                    
                    CompositionTarget.Rendering -= _compositionTargetHandler;
                    this.Dispatcher.BeginInvoke((System.Action)delegate ()
                    {
                        if (_BitmapImageList != null)
                        {
                            _BitmapImageList.Clear();
                            _BitmapImageList = null; 
                        }

                        currIndex = 0; 
                        currFPS = 200;
                        if (_BitmapImageList == null)
                        {
                            _BitmapImageList = new ObservableCollection<BitmapImage>();
                            for (int d = 1; d < 3; d++)
                            {
                                var frame = new BitmapImage();
                                frame.BeginInit();
                                frame.CacheOption = BitmapCacheOption.OnLoad;
                                frame.UriSource = new Uri(System.IO.Path.Combine(DataCenter.APIImagePath, @"GamePad\GC300W\blink\", $"flash_{d:0000}.png"), UriKind.RelativeOrAbsolute);
                                frame.EndInit();
                                if (frame.CanFreeze) frame.Freeze();
                                _BitmapImageList.Add(frame);
                            }
                        }

                        BT_Gamepad_Blink_Flash.Source = _BitmapImageList[0];

                        CompositionTarget.Rendering += _compositionTargetHandler;
                        
                        isRendering = true;
                        if (!bw_Rendering.IsBusy) {
                            bw_Rendering.RunWorkerAsync();
                        } else {
                            // Worker 仍在跑前一個動畫，標記需要重啟
                            _needsWorkerRestart = true;
                        }  
                    }, DispatcherPriority.Render);

                    break;

                // Reuses the same 40 focus frames as PrepareCalibration, drawn on the A-button
                // focus overlay.
                case eCalibrationStep.CalibrationFinish: // Step 6 "Calibration done"
                    left = 1456; top = 402; width = 944; height = 730;
                    bmp = _gamepadAllBmp;
                   
                    CompositionTarget.Rendering -= _compositionTargetHandler;
                    this.Dispatcher.BeginInvoke((System.Action)delegate ()
                    {
                        if (_BitmapImageList != null)
                        {
                            _BitmapImageList.Clear();
                            _BitmapImageList = null; 
                        }

                        currIndex = 0; 
                        currFPS = 30;
                        if (_BitmapImageList == null)
                        {
                            _BitmapImageList = new ObservableCollection<BitmapImage>();
                            for (int d = 0; d < 40; d++)
                            {
                                var frame = new BitmapImage();
                                frame.BeginInit();
                                frame.CacheOption = BitmapCacheOption.OnLoad;
                                frame.UriSource = new Uri(System.IO.Path.Combine(DataCenter.APIImagePath, @"GamePad\GC300W\focus\", $"focus{d:00}.png"), UriKind.RelativeOrAbsolute);
                                frame.EndInit();
                                if (frame.CanFreeze) frame.Freeze();
                                _BitmapImageList.Add(frame);
                            }
                        }

                        BT_Gamepad_A_Focus.Source = _BitmapImageList[0];

                        CompositionTarget.Rendering += _compositionTargetHandler;

                        isRendering = true;
                        if (!bw_Rendering.IsBusy) {
                            bw_Rendering.RunWorkerAsync();
                        } else {
                            // Worker 仍在跑前一個動畫，標記需要重啟
                            _needsWorkerRestart = true;
                        } 
                    }, DispatcherPriority.Render);
                    break;

                // Reached by Ready and by any value outside the enum. Only the layout changes, and
                // the running animation state is left alone.
                default:
                    left = 1456; top = 402; width = 944; height = 730;
                    bmp = _gamepadAllBmp;
                    break;
            }

            // Applied for every step, including the animated ones, before their queued frame jobs
            // run.
            Canvas.SetLeft(BT_StepGamepadImage, left);
            Canvas.SetTop(BT_StepGamepadImage, top);
            BT_StepGamepadImage.Width = width;
            BT_StepGamepadImage.Height = height;
            BT_StepGamepadImage.Source = bmp;
        }

       #endregion

        #region Navigation Button Handlers

        /// <summary>
        /// The previous step comes from the enum's numeric order. Back from CalibratingTriggers (5)
        /// shows CalibratingSticks (4), and Back from PrepareCalibration (2) returns to
        /// ButtonTesting (1).
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            if (currentStep == eCalibrationStep.ButtonTesting)
            {
                NavigateToInfo();
            }
            else
            {
                ShowStep((eCalibrationStep)((int)currentStep - 1));
            }
        }

        private void Button_HowToCalibrate_Click(object sender, RoutedEventArgs e)
        {
            ShowStep(eCalibrationStep.PrepareCalibration);
        }

        private void Button_Step2_Next_Click(object sender, RoutedEventArgs e)
        {
            ShowStep(eCalibrationStep.EnterCalibration);
        }

        private void Button_Step3_StartCalib_Click(object sender, RoutedEventArgs e)
        {
            ShowStep(eCalibrationStep.CalibratingSticks);
        }

        private void Button_Step4_DoneRotate_Click(object sender, RoutedEventArgs e)
        {
            ShowStep(eCalibrationStep.CalibratingTriggers);
        }

        private void Button_Step5_DoneTrigger_Click(object sender, RoutedEventArgs e)
        {
            ShowStep(eCalibrationStep.CalibrationFinish);
        }

        /// <summary>
        /// Leaves the wizard the same way Back does from the button test.
        /// </summary>
        private void Button_Step6_Finish_Click(object sender, RoutedEventArgs e)
        {
            NavigateToInfo();
        }

        private void Button_Step6_Recalibrate_Click(object sender, RoutedEventArgs e)
        {
            // Recalibrate returns to the button test rather than PrepareCalibration. ShowStep
            // turns polling back on there.
            ShowStep(eCalibrationStep.ButtonTesting);
        }

        /// <summary>
        /// 返回 Info 畫面並重新整理 MainWindow 的裝置卡片；若裝置已中斷則改為處理斷線。
        /// </summary>
        private void NavigateToInfo()
        {
            // Any exception outside the dispatched navigation is logged and swallowed, leaving the
            // page as it was.
            try
            {
                DataCenter._MainWindow?.ProgramLogMessagePrint("═══ NavigateToInfo START ═══");
                // The guard is read before it is cleared. HandleDeviceDisconnected uses the old
                // value to decide whether to show the interrupted message.
                bool wasInCalibration = DataCenter.IsGC300CalibrationGuardActive;
                DataCenter.IsGC300CalibrationGuardActive = false;
                
                // Without the device view there is nowhere to navigate. The guard stays cleared
                // anyway.
                if (DataCenter._GC300W == null)
                {
                    DataCenter._MainWindow?.ProgramLogMessagePrint("⚠️ _GC300W is null");
                    return;
                }
                
                // Service-layer connection check
                bool isDeviceConnected = AppServices.Instance?.IsConnected == true;
                
                DataCenter._MainWindow?.ProgramLogMessagePrint($"Device status: {(isDeviceConnected ? "CONNECTED" : "DISCONNECTED")}, wasInCalibration: {wasInCalibration}");
                
                // If device is NOT connected, handle disconnection
                if (!isDeviceConnected)
                {
                    DataCenter._MainWindow?.ProgramLogMessagePrint("Device disconnected");
                    // Disconnection takes over completely. None of the navigation or card refresh
                    // below runs.
                    HandleDeviceDisconnected(wasInCalibration);
                    return;
                }

                // Device confirmed CONNECTED, navigate to Info
                DataCenter._MainWindow?.Dispatcher.Invoke(() =>
                {
                    // Runs synchronously on the UI thread, so navigation is complete before the
                    // delayed card refresh is scheduled.
                    try
                    {
                        // Restore/validate GamePadType
                        if (DataCenter._MainWindow.DeviceType != MainWindow.EnumDeviceType.GamePad)
                        {
                            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.GamePad;
                            DataCenter._MainWindow.ProgramLogMessagePrint("Restored DeviceType to GamePad");
                        }

                        // FirstOrDefault returns the enum's default value when neither type is in
                        // GamePadList. The check below reads that value as "not found".
                        MainWindow.EnumGamePadType detectedGC300W = DataCenter._MainWindow.GamePadList
                            .FirstOrDefault(t => t == MainWindow.EnumGamePadType.GC300W_wired 
                                            || t == MainWindow.EnumGamePadType.GC300W_wireless);
                        
                        if (detectedGC300W != default(MainWindow.EnumGamePadType))
                        {
                            if (DataCenter._MainWindow.GamePadType != detectedGC300W)
                            {
                                DataCenter._MainWindow.ProgramLogMessagePrint($"GamePadType updated: {DataCenter._MainWindow.GamePadType} → {detectedGC300W}");
                                DataCenter._MainWindow.GamePadType = detectedGC300W;
                            }
                            // The temp copy is kept equal to the detected type even when
                            // GamePadType was already correct.
                            DataCenter._MainWindow.GamePadType_temp = detectedGC300W;
                        }
                        else
                        {
                            // Each check needs both substrings in the same DeviceList entry. A
                            // null list counts as false.
                            bool hasDongle = DataCenter._MainWindow.DeviceList?.Any(d => d.Contains("VID_0DB0") && d.Contains("0126")) == true;
                            bool hasWired = DataCenter._MainWindow.DeviceList?.Any(d => d.Contains("VID_0DB0") && d.Contains("C0F0")) == true;
                            
                            if (hasDongle || hasWired)
                            {
                                // If both entries are present, the dongle match wins.
                                MainWindow.EnumGamePadType redetectedType = hasDongle 
                                    ? MainWindow.EnumGamePadType.GC300W_wireless 
                                    : MainWindow.EnumGamePadType.GC300W_wired;
                                    
                                DataCenter._MainWindow.GamePadType = redetectedType;
                                DataCenter._MainWindow.GamePadType_temp = redetectedType;
                                // Adding the type back makes the FirstOrDefault above find it on
                                // the next visit.
                                DataCenter._MainWindow.GamePadList.Add(redetectedType);
                                DataCenter._MainWindow.ProgramLogMessagePrint($"Re-detected GamePadType from DeviceList: {redetectedType}");
                            }
                        }

                        // Hide and clear the button test overlay canvas
                        DataCenter._GC300W.Canvas_ButtonTestOverlay.Visibility = System.Windows.Visibility.Collapsed;
                        // The overlay canvas is emptied as well as hidden, so its children are
                        // rebuilt the next time it is used.
                        DataCenter._GC300W.Canvas_ButtonTestOverlay.Children.Clear();
                        
                        // Create the Info UC if it does not exist yet
                        if (DataCenter._GC300W.GC300W_INFO == null)
                            DataCenter._GC300W.GC300W_INFO = new Info();
                            
                        // Navigate back to Info UC (clear existing content first to force refresh if needed)
                        DataCenter._GC300W.Info_frame.Children.Clear(); 
                        // Info_frame is cleared first because WPF throws when an element that
                        // already has a parent is added again. Clearing first also re-adds the
                        // existing Info instance.
                        DataCenter._GC300W.Info_frame.Children.Add(DataCenter._GC300W.GC300W_INFO);
                        DataCenter._GC300W.RadioButton_INFO.IsChecked = true;

                        DataCenter._MainWindow?.ProgramLogMessagePrint("Navigated to Info page");
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow?.ErrorLogMessagePrint("NavigateToInfo_Navigate", ex);
                    }
                });

                // Refresh Device Cards in background after navigation completes
                System.Threading.Tasks.Task.Delay(200).ContinueWith(_ =>
                {
                    // The 200 ms delay runs the continuation on a thread-pool thread, so it goes
                    // back to the UI thread through Invoke before touching MainWindow.
                    DataCenter._MainWindow?.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            DataCenter._MainWindow.NewDeviceCards_Multiple();
                            DataCenter._MainWindow?.ProgramLogMessagePrint("Device Cards refreshed");
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow?.ErrorLogMessagePrint("NavigateToInfo_RefreshCards", ex);
                        }
                    });
                });

                // Logged when the refresh is scheduled, not when the delayed refresh has run.
                DataCenter._MainWindow?.ProgramLogMessagePrint("═══ NavigateToInfo COMPLETE ═══");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("ButtonTest_NavigateToInfo", ex);
            }
        }
        
        /// <summary>
        /// Handle the case where device has been unplugged
        /// Cleans up resources, removes device card from UI, and optionally shows interrupted message
        /// </summary>
        private void HandleDeviceDisconnected(bool showInterruptedMessage)
        {
            // All cleanup runs on the UI thread because it touches MainWindow controls and shared
            // detection state.
            DataCenter._MainWindow?.Dispatcher.Invoke(() =>
            {
                try
                {
                    DataCenter._MainWindow?.ProgramLogMessagePrint("═══ HandleDeviceDisconnected START ═══");
                    
                    // Dispose EntryViewModel if exists
                    if (DataCenter._GC300W?.entry != null)
                    {
                        try
                        {
                            // The entry is disposed before its reference is dropped. A failure
                            // here is logged and the remaining cleanup still runs.
                            DataCenter._GC300W.entry.Dispose();
                            DataCenter._GC300W.entry = null;
                            DataCenter._MainWindow?.ProgramLogMessagePrint("Old EntryViewModel disposed");
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow?.ErrorLogMessagePrint("HandleDeviceDisconnected_DisposeEntry", ex);
                        }
                    }

                    // Clear detection state
                    DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                    // Detection state is set to Error and the list emptied, so the card refresh
                    // below finds no gamepad.
                    DataCenter._MainWindow.GamePadType = MainWindow.EnumGamePadType.Error;
                    DataCenter._MainWindow.GamePadType_temp = MainWindow.EnumGamePadType.Error;
                    DataCenter._MainWindow.GamePadList.Clear();

                    // Clear UI controls
                    DataCenter._MainWindow.Canvas_Main.Children.Clear();
                    // Hides the popup window that hosts the device view after its canvas is
                    // cleared.
                    DataCenter._MainWindow.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;

                    // Clear GC300W reference
                    DataCenter._GC300W = null;

                    // Refresh Device Cards (this will find no GC300W device and remove the card)
                    System.Threading.Tasks.Task.Delay(300).ContinueWith(_ =>
                    {
                        // After 300 ms, the refresh runs on the UI thread once the cleared state
                        // has been applied.
                        DataCenter._MainWindow.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                DataCenter._MainWindow.NewDeviceCards_Multiple();
                                DataCenter._MainWindow?.ProgramLogMessagePrint("Device Cards refreshed (card removed)");

                                // True only when the guard was set, meaning the wizard was on
                                // PrepareCalibration or a later step.
                                if (showInterruptedMessage)
                                {
                                    // This is already on the UI thread, and its own
                                    // Dispatcher.Invoke runs the body inline.
                                    ShowCalibrationInterruptedMessage();
                                }
                            }
                            catch (Exception ex)
                            {
                                DataCenter._MainWindow?.ErrorLogMessagePrint("HandleDeviceDisconnected_Refresh", ex);
                            }
                        });
                    });

                    DataCenter._MainWindow?.ProgramLogMessagePrint("═══ HandleDeviceDisconnected COMPLETE ═══");
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow?.ErrorLogMessagePrint("HandleDeviceDisconnected", ex);
                }
            });
        }
        
        /// <summary>
        /// Show message that calibration was interrupted due to device disconnection
        /// </summary>
        private void ShowCalibrationInterruptedMessage()
        {
            // Reuses the firmware-update popup to show the interrupted-calibration alert.
            try
            {
                DataCenter._MainWindow?.Dispatcher.Invoke(() =>
                {
                    // Hide the loading image
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed;

                    // Set error message text
                    DataCenter._MainWindow._content_FWUpdate.Text = this.TryFindResource("T_String_ButtonTest_Alert") as string;

                    // Show the alert message box
                    DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;

                    // Only the replug button stays visible, so the user cannot install or close
                    // from this alert.
                    DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = System.Windows.Visibility.Collapsed;
                    DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = System.Windows.Visibility.Collapsed;
                    DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = System.Windows.Visibility.Visible;
                    DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = System.Windows.Visibility.Collapsed; 
                    
                    DataCenter._MainWindow.ProgramLogMessagePrint("GC300W Calibration Interrupted - Device Disconnected");
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("ShowCalibrationInterruptedMessage", ex);
            }
        }
        #endregion

        #region Sprite frame rendering & loading

        /// <summary>
        /// Background Worker for sprite
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Loops until CancelAsync is called, which only the Ready branch does. Step changes
            // between animated steps do not end the loop.
            while (!bw_Rendering.CancellationPending)
            {
                // Setting this each tick lets the render callback draw exactly one frame after
                // every sleep.
                isRendering = true;
                // currFPS is read every tick, so a step job's new value takes effect on the next
                // iteration.
                Thread.Sleep(currFPS);
                // The visibility for the current step is queued again on every tick. Setting the
                // same values repeatedly is harmless and keeps the overlays matched to currentStep
                // after a switch.
                if (currentStep == eCalibrationStep.PrepareCalibration)

                {
                    // BeginInvoke is needed because this loop runs on a worker thread and WPF
                    // controls can only be touched on their dispatcher thread.
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        BT_Gamepad_View_Focus.Visibility = Visibility.Visible;
                        BT_Gamepad_B_Focus.Visibility = Visibility.Visible;
                        BT_GamepadEnterCalibrateMode.Visibility = Visibility.Collapsed;
                        BT_Gamepad_Triggrt.Visibility = Visibility.Collapsed;
                        BT_Gamepad_A_Focus.Visibility = Visibility.Collapsed;
                    }), DispatcherPriority.Render);
                } else if (currentStep == eCalibrationStep.EnterCalibration)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        BT_Gamepad_View_Focus.Visibility = Visibility.Collapsed;
                        BT_Gamepad_B_Focus.Visibility = Visibility.Collapsed;
                        BT_GamepadEnterCalibrateMode.Visibility = Visibility.Visible;
                        BT_Gamepad_Triggrt.Visibility = Visibility.Collapsed;
                        BT_Gamepad_A_Focus.Visibility = Visibility.Collapsed;
                    }), DispatcherPriority.Render);
                } else if (currentStep == eCalibrationStep.CalibratingTriggers)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        BT_Gamepad_View_Focus.Visibility = Visibility.Collapsed;
                        BT_Gamepad_B_Focus.Visibility = Visibility.Collapsed;
                        BT_GamepadEnterCalibrateMode.Visibility = Visibility.Collapsed;
                        BT_Gamepad_Triggrt.Visibility = Visibility.Visible;
                        BT_Gamepad_A_Focus.Visibility = Visibility.Collapsed;
                    }), DispatcherPriority.Render);
                } else if (currentStep == eCalibrationStep.CalibratingSticks)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        BT_Gamepad_View_Focus.Visibility = Visibility.Collapsed;
                        BT_Gamepad_B_Focus.Visibility = Visibility.Collapsed;
                        BT_GamepadEnterCalibrateMode.Visibility = Visibility.Collapsed;
                        BT_Gamepad_Triggrt.Visibility = Visibility.Collapsed;
                        BT_Gamepad_A_Focus.Visibility = Visibility.Collapsed;
                        BT_Gamepad_Blink_Flash.Visibility = Visibility.Visible;
                    }), DispatcherPriority.Render);
                } else if (currentStep == eCalibrationStep.CalibrationFinish)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        BT_Gamepad_View_Focus.Visibility = Visibility.Collapsed;
                        BT_Gamepad_B_Focus.Visibility = Visibility.Collapsed;
                        BT_GamepadEnterCalibrateMode.Visibility = Visibility.Collapsed;
                        BT_Gamepad_Triggrt.Visibility = Visibility.Collapsed;
                        BT_Gamepad_A_Focus.Visibility = Visibility.Visible;
                    }), DispatcherPriority.Render);
                } else if (currentStep == eCalibrationStep.Ready)
                {
                    // Ready stops the animation. The handler is detached on the UI thread, the
                    // frame list is dropped, and CancelAsync ends the loop after this pass.
                    isCompleted = false;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        CompositionTarget.Rendering -= _compositionTargetHandler;
                    }));
                    if (_BitmapImageList != null)
                    {
                        _BitmapImageList.Clear();
                        _BitmapImageList = null;
                    }
                    if (bw_Rendering != null)
                    {
                        if (bw_Rendering.IsBusy)
                            bw_Rendering.CancelAsync();
                    }
                }
            }
            // Marks the run as cancelled for RunWorkerCompleted.
            e.Cancel = true;
        }

        /// <summary>
        /// Closes the whole device view rather than returning to Info. The card refresh here runs
        /// immediately instead of after a delay.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._MainWindow?.ProgramLogMessagePrint("═══ UC_GC300W Button_Close_Click ═══");

                // Clear UI and reset device state
                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                DataCenter._MainWindow.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;

                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                DataCenter._MainWindow.GamePadType = MainWindow.EnumGamePadType.Error;
                DataCenter._MainWindow.GamePadType_temp = MainWindow.EnumGamePadType.Error;
                DataCenter._GC300W = null;

                // Refresh Device Cards to show selection (if other devices are connected)
                DataCenter._MainWindow.NewDeviceCards_Multiple();

                DataCenter._MainWindow?.ProgramLogMessagePrint("UC GC300W closed, Device Card refreshed");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("UC GC300W Close Button Click Exception:", ex.ToString());
            }
        }

        /// <summary>
        /// Raised on the UI thread because the worker was created there. It releases any frames
        /// left by the loop.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Release the frames when the worker completes.
            if (_BitmapImageList != null)
            {
                _BitmapImageList.Clear();
                _BitmapImageList = null;
            }

            // 若動畫切換在 Worker 仍忙碌時發生，改為在此完成時補啟動
            if (_needsWorkerRestart && !bw_Rendering.IsBusy)
            {
                // The flag is cleared before restarting, so one pending switch causes only one
                // restart. If currentStep is still Ready, the restarted loop cancels itself after
                // one tick.
                _needsWorkerRestart = false;
                bw_Rendering.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Called once per WPF frame while attached, but it only draws when the worker has set
        /// isRendering, so drawing is paced by currFPS rather than the display rate.
        /// </summary>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            if (isRendering)
            {
                if (_BitmapImageList != null)
                {
                    // When currIndex reaches the end, this tick only wraps to 0 and draws nothing.
                    // With 40 frames, ticks 1 to 40 show frames 0 to 39 and tick 41 wraps.
                    if (currIndex < _BitmapImageList.Count)
                    {
                        // Each step draws on its own overlay. PrepareCalibration feeds the same
                        // frame to both focus images.
                        if (currentStep == eCalibrationStep.PrepareCalibration)
                        {
                            BT_Gamepad_View_Focus.Source = _BitmapImageList[currIndex];
                            BT_Gamepad_B_Focus.Source = _BitmapImageList[currIndex];
                        }
                        else if (currentStep == eCalibrationStep.EnterCalibration)
                        {
                            BT_GamepadEnterCalibrateMode.Source = _BitmapImageList[currIndex];
                        }
                        else if (currentStep == eCalibrationStep.CalibratingTriggers)
                        {
                            BT_Gamepad_Triggrt.Source = _BitmapImageList[currIndex];
                        }
                        else if (currentStep == eCalibrationStep.CalibratingSticks)
                        {
                            BT_Gamepad_Blink_Flash.Source = _BitmapImageList[currIndex];
                        }
                        else if (currentStep == eCalibrationStep.CalibrationFinish)
                        {
                            BT_Gamepad_A_Focus.Source = _BitmapImageList[currIndex];
                        }
                           
                        currIndex++;
                    }
                    else
                    {
                        currIndex = 0;
                    }
                    // Cleared on both paths, so a wrap tick also uses up the worker's signal.
                    isRendering = false;
                }
            }
        }
        #endregion
    }
}
