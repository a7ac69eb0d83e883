/*
 * Lets the user pick one of five scenario modes, animates each mode's icon, and sends the chosen
 * mode with its fan and performance values to a backend. Each send is a two-byte command followed
 * by ASCII JSON of Scenario_Info. MainEntry schedules UI_Ini on the dispatcher; UI_Ini loads the
 * stored scenario, sets the controls, and only then attaches the Loaded, Unloaded and selection
 * handlers. A mode click runs ScenarioIndex, which posts the mode from a new thread while that
 * mode's BackgroundWorker steps its icon through 56 frames. The last five frames of each list
 * follow DataCenter.IsDark, tracked by uc_isDark.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Runtime.Serialization.Json;
using CS_CommonAPI;
using System.Collections.ObjectModel;
using System.Windows.Media.Effects;

namespace UC_Base_Module
{
    /// <summary>
    /// UC_User_Scenario.xaml 的互動邏輯
    /// </summary>
    public partial class UC_User_Scenario : UserControl, INotifyPropertyChanged
    {
        private Online_GameData GameData;
        /// <summary>
        /// Created only on the first Button_Click. Until then every use is guarded by a null check
        /// and skipped, including the mode-1 branch of WMI_CoolerBoost.
        /// </summary>
        private OC_Option_Window setting;
        /// <summary>
        /// Fan combo index saved by WMI_CoolerBoost when boost turns on in mode 5, and put back
        /// into uxFan when boost turns off.
        /// </summary>
        private int WMI_OldFanMode = 0;
        /// <summary>
        /// Command buffers whose first two bytes are the command. The Save methods resize each one
        /// to 2 plus the payload length and copy the JSON after those bytes, so the prefix is kept
        /// while the tail is rewritten on every call. Because the arrays are static, all instances
        /// of the control share the same buffers.
        /// </summary>
        private static byte[] CMD_SetScenarioMode = new byte[] { 0, 18 };
        /// <summary>
        /// Sent alone by UI_Ini. The reply it gets back is ASCII JSON of a Scenario_Index.
        /// </summary>
        private static byte[] CMD_GetScenarioData = new byte[] { 0, 5 };
        private static byte[] CMD_SetScenarioData = new byte[] { 0, 6 };
        private static byte[] CMD_SetOSD_Reg = new byte[] { 0, 20 };
        private byte[] CMD_GetGameData = new byte[] { 0, 1 };
        private byte[] CMD_SetGameData = new byte[] { 0, 2 };
        private static byte[] CMD_SetFanRegedit = new byte[] { 0, 24 };
        /// <summary>
        /// The current mode (Index 1–5, as listed at ScenarioIndex_UI_Change) with its Fan and
        /// Performance values. UI_Ini replaces it wholesale with the deserialized reply, and every
        /// Save method serializes all of it.
        /// </summary>
        public Scenario_Index Scenario_Info = new Scenario_Index();
        /// <summary>
        /// False until the first Loaded event completes its first-load block. It gates the
        /// frame-count wait and the one-time Grid_Main and OC-support setup in
        /// UC_User_Scenario_Loaded.
        /// </summary>
        private bool isFirstLoad = false;
        private Thread Thread_Timer;
        /// <summary>
        /// Theme that the frame tails currently hold: true means indices 51–55 of each list are the
        /// _dark files. It starts true because the constructor installs the dark tails before
        /// comparing against DataCenter.IsDark.
        /// </summary>
        private bool uc_isDark = true;
        /// <summary>
        /// Backing values for the notifying Performance and Fan properties. For mode 5 they come
        /// from the 5_Scenario registry key, and the selection handlers copy them into
        /// Scenario_Info.
        /// </summary>
        private int _performance;
        private int _fan;
        /// <summary>
        /// Visibility of the OC features, set only on the first Loaded event from the IsSupOC
        /// registry value. The CPU and GPU values are also handed to OC_Option_Window when
        /// Button_Click creates it.
        /// </summary>
        private System.Windows.Visibility isSupportOC = Visibility.Collapsed;
        private System.Windows.Visibility isGPU_SupportOC = Visibility.Hidden;
        private System.Windows.Visibility isCPU_SupportOC = Visibility.Hidden;
        /// <summary>
        /// Image controls captured by their Initialized handlers. The workers' progress and
        /// completed handlers and the theme swaps write frames into them.
        /// </summary>
        private System.Windows.Controls.Image UxBalancedImage;
        private System.Windows.Controls.Image UxSilentImage;
        private System.Windows.Controls.Image UxBatteryImage;
        private System.Windows.Controls.Image UxUserImage;
        private System.Windows.Controls.Image UxExtremeImage;
        /// <summary>
        /// One animation worker per mode: bw drives Balanced, and the others drive the mode in
        /// their names. The constructor replaces each of these instances with a new one and wires
        /// its handlers.
        /// </summary>
        System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
        System.ComponentModel.BackgroundWorker Battery_bw = new System.ComponentModel.BackgroundWorker();
        System.ComponentModel.BackgroundWorker Performance_bw = new System.ComponentModel.BackgroundWorker();
        System.ComponentModel.BackgroundWorker Silent_bw = new System.ComponentModel.BackgroundWorker();
        System.ComponentModel.BackgroundWorker User_bw = new System.ComponentModel.BackgroundWorker();

        /// <summary>
        /// Initialized with an empty delegate so OnPropertyChanged can raise it without a null
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Raises the event on whatever thread calls it; getDetail reaches here from a Thread_Set
        /// thread through the Performance and Fan setters.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// The setters raise PropertyChanged on every assignment, even when the value does not
        /// change.
        /// </summary>
        public int Performance
        {
            get { return _performance; }
            set
            {
                _performance = value;
                OnPropertyChanged("Performance");
            }
        }
        public int Fan
        {
            get { return _fan; }
            set
            {
                _fan = value;
                OnPropertyChanged("Fan");
            }
        }
        /// <summary>
        /// Each setter notifies so that bound elements can appear or hide.
        /// </summary>
        public System.Windows.Visibility IsSupportOC
        {
            get { return isSupportOC; }
            set
            {
                isSupportOC = value;
                OnPropertyChanged("IsSupportOC");
            }
        }
        public System.Windows.Visibility IsGPU_SupportOC
        {
            get { return isGPU_SupportOC; }
            set
            {
                isGPU_SupportOC = value;
                OnPropertyChanged("IsGPU_SupportOC");
            }
        }
        public System.Windows.Visibility IsCPU_SupportOC
        {
            get { return isCPU_SupportOC; }
            set
            {
                isCPU_SupportOC = value;
                OnPropertyChanged("IsCPU_SupportOC");
            }
        }
        public UC_User_Scenario()
        {
            // Builds the five frame lists and wires each worker's DoWork, ProgressChanged and
            // RunWorkerCompleted handlers. It then installs the dark variants of the last five
            // frames and, if DataCenter.IsDark is false, puts the light ones back.
            InitializeComponent();
            //UI Change
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            Thread_Timer = new Thread(saveModeAndGetStatus);
            // InitList must run before the RemoveAt calls below, which expect exactly 56 frames in
            // each list.
            InitList();
            bw = new System.ComponentModel.BackgroundWorker();
            // Progress reporting carries the frame index to ProgressChanged on the UI thread.
            // Cancellation support lets a mode click stop another mode's animation early.
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Bw_ProgressChanged);
            bw.RunWorkerCompleted += Bw_RunWorkerCompleted;

            Battery_bw = new System.ComponentModel.BackgroundWorker();
            Battery_bw.WorkerReportsProgress = true;
            Battery_bw.WorkerSupportsCancellation = true;
            Battery_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Battery_bw_DoWork);
            Battery_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Battery_Bw_ProgressChanged);
            Battery_bw.RunWorkerCompleted += Battery_Bw_RunWorkerCompleted;

            Performance_bw = new System.ComponentModel.BackgroundWorker();
            Performance_bw.WorkerReportsProgress = true;
            Performance_bw.WorkerSupportsCancellation = true;
            Performance_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Performance_bw_DoWork);
            Performance_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Performance_Bw_ProgressChanged);
            Performance_bw.RunWorkerCompleted += Performance_Bw_RunWorkerCompleted;

            Silent_bw = new System.ComponentModel.BackgroundWorker();
            Silent_bw.WorkerReportsProgress = true;
            Silent_bw.WorkerSupportsCancellation = true;
            Silent_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Silent_bw_DoWork);
            Silent_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Silent_Bw_ProgressChanged);
            Silent_bw.RunWorkerCompleted += Silent_Bw_RunWorkerCompleted;

            User_bw = new System.ComponentModel.BackgroundWorker();
            User_bw.WorkerReportsProgress = true;
            User_bw.WorkerSupportsCancellation = true;
            User_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(User_bw_DoWork);
            User_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(User_Bw_ProgressChanged);
            User_bw.RunWorkerCompleted += User_Bw_RunWorkerCompleted;

            // Drops indices 55 down to 51, the last five frames; since index 0 is file 103, these
            // are files 154–158. Removing from the top keeps the lower indices valid. Removing 51
            // first would shift the rest, and RemoveAt(55) would then fail on a 55-item list.
            Balance_bmList.RemoveAt(55);
            Balance_bmList.RemoveAt(54);
            Balance_bmList.RemoveAt(53);
            Balance_bmList.RemoveAt(52);
            Balance_bmList.RemoveAt(51);
            Battery_bmList.RemoveAt(55);
            Battery_bmList.RemoveAt(54);
            Battery_bmList.RemoveAt(53);
            Battery_bmList.RemoveAt(52);
            Battery_bmList.RemoveAt(51);
            Performance_bmList.RemoveAt(55);
            Performance_bmList.RemoveAt(54);
            Performance_bmList.RemoveAt(53);
            Performance_bmList.RemoveAt(52);
            Performance_bmList.RemoveAt(51);
            Silent_bmList.RemoveAt(55);
            Silent_bmList.RemoveAt(54);
            Silent_bmList.RemoveAt(53);
            Silent_bmList.RemoveAt(52);
            Silent_bmList.RemoveAt(51);
            User_bmList.RemoveAt(55);
            User_bmList.RemoveAt(54);
            User_bmList.RemoveAt(53);
            User_bmList.RemoveAt(52);
            User_bmList.RemoveAt(51);

            // Appends the dark files 154–158, so each list is back to 56 entries with the dark
            // tail at 51–55, matching uc_isDark = true.
            for (int ig = 154; ig < 159; ig++)
            {
                BitmapImage mang = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                Balance_bmList.Add(mang);
                BitmapImage xoai = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                Battery_bmList.Add(xoai);
                BitmapImage dau = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                Performance_bmList.Add(dau);
                BitmapImage tao = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                Silent_bmList.Add(tao);
                BitmapImage bo = new BitmapImage(new Uri(@"Image/PELRAVELCenter/User/user_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                User_bmList.Add(bo);
            }

            // Recolors this control and uxControl for the theme flag, which is still true at this
            // point.
            C_Localization.ChangeUI_Color(uc_isDark, this);
            C_Localization.ChangeUI_Color(uc_isDark, uxControl);

            if (setting != null)
            {
                setting.ChengeUI_Color(false);
            }

            // Reconciles the frame tails with the app theme. If the tails are dark but
            // DataCenter.IsDark is false, this branch swaps in the light files; the else branch
            // handles the opposite case. When the two already agree, nothing changes.
            if (uc_isDark == true)
            {
                if (DataCenter.IsDark == false)
                {
                    uc_isDark = false;
                    if (!isFirstLoad)
                    {
                        // Before the first load, waits until every list holds 56 frames, checking
                        // once per second, then pauses one more second. SpinUntil with a predicate
                        // that is always false just blocks for the given milliseconds on the
                        // calling thread.
                        while (Balance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Battery_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Performance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Silent_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (User_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        SpinWait.SpinUntil(() => false, 1000);
                    }
                    // Same top-down removal of indices 55–51 as above, this time replacing the
                    // dark tail with the light files.
                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);
                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);
                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);
                    Silent_bmList.RemoveAt(55);
                    Silent_bmList.RemoveAt(54);
                    Silent_bmList.RemoveAt(53);
                    Silent_bmList.RemoveAt(52);
                    Silent_bmList.RemoveAt(51);
                    User_bmList.RemoveAt(55);
                    User_bmList.RemoveAt(54);
                    User_bmList.RemoveAt(53);
                    User_bmList.RemoveAt(52);
                    User_bmList.RemoveAt(51);
                    for (int ig = 154; ig < 159; ig++)
                    {
                        BitmapImage mang = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(mang);
                        BitmapImage xoai = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(xoai);
                        BitmapImage dau = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(dau);
                        BitmapImage tao = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(tao);
                        BitmapImage bo = new BitmapImage(new Uri(@"Image/PELRAVELCenter/User/user_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        User_bmList.Add(bo);
                    }
                    // Shows the new final frame on each icon. Each assignment has its own try, so
                    // an exception on one image does not stop the remaining four.
                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxUserImage.Source = User_bmList[55];
                    }
                    catch { }
                }
            }
            else
            {
                // The tails are light but the app theme is dark, so the dark files are swapped
                // back in. This path does no frame-count wait.
                if (DataCenter.IsDark == true)
                {
                    uc_isDark = true;
                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);
                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);
                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);
                    Silent_bmList.RemoveAt(55);
                    Silent_bmList.RemoveAt(54);
                    Silent_bmList.RemoveAt(53);
                    Silent_bmList.RemoveAt(52);
                    Silent_bmList.RemoveAt(51);
                    User_bmList.RemoveAt(55);
                    User_bmList.RemoveAt(54);
                    User_bmList.RemoveAt(53);
                    User_bmList.RemoveAt(52);
                    User_bmList.RemoveAt(51);
                    for (int ig = 154; ig < 159; ig++)
                    {
                        BitmapImage mang = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(mang);
                        BitmapImage xoai = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(xoai);
                        BitmapImage dau = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(dau);
                        BitmapImage tao = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(tao);
                        BitmapImage bo = new BitmapImage(new Uri(@"Image/PELRAVELCenter/User/user_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        User_bmList.Add(bo);
                    }
                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxUserImage.Source = User_bmList[55];
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread after DoWork ends, whether it finished or was cancelled. This
        /// always leaves the Balanced icon on frame 55.
        /// </summary>
        private void Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)//Balance
        {
            UxBalancedImage.Source = Balance_bmList[55];
        }

        /// <summary>
        /// ReportProgress is given the loop counter, so ProgressPercentage here is a frame index
        /// from 0 to 55, not a percentage.
        /// </summary>
        private void Bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)//Balance
        {
            UxBalancedImage.Source = Balance_bmList[e.ProgressPercentage];
        }

        /// <summary>
        /// Final Performance frame, shown after completion or cancellation.
        /// </summary>
        private void Performance_Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)//Performance
        {
            UxExtremeImage.Source = Performance_bmList[55];
        }

        /// <summary>
        /// Shows Performance frame number e.ProgressPercentage, 0–55.
        /// </summary>
        private void Performance_Bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)//Performance
        {
            UxExtremeImage.Source = Performance_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// Walks frames 0 to 55 and waits about 54 ms before each report, so a full animation takes
        /// about 56 × 54 ≈ 3 seconds. Cancellation is checked before every frame; on cancel it sets
        /// e.Cancel and returns, and the completed handler still shows frame 55.
        /// </summary>
        private void Performance_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)//Performance
        {
            int i;

            for (i = 0; i <= 55; i++)
            {
                if (this.Performance_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    this.Performance_bw.ReportProgress(i);
                }
            }

        }
        /// <summary>
        /// Final User frame, shown after completion or cancellation.
        /// </summary>
        private void User_Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)//User
        {
            UxUserImage.Source = User_bmList[55];
        }

        private void User_Bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)//User
        {
            UxUserImage.Source = User_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// Same 56-step, 54 ms loop as Performance_bw_DoWork, driving the User icon through
        /// User_bw.
        /// </summary>
        private void User_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)//User
        {
            int i;

            for (i = 0; i <= 55; i++)
            {
                if (this.User_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    this.User_bw.ReportProgress(i);
                }
            }

        }
        /// <summary>
        /// Final Silent frame, shown after completion or cancellation.
        /// </summary>
        private void Silent_Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)//Silent
        {
            UxSilentImage.Source = Silent_bmList[55];
        }

        private void Silent_Bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)//Silent
        {
            UxSilentImage.Source = Silent_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// Same 56-step loop as Performance_bw_DoWork, driving the Silent icon through Silent_bw.
        /// </summary>
        private void Silent_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)//Silent
        {
            int i;

            for (i = 0; i <= 55; i++)
            {
                if (this.Silent_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    this.Silent_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Final Battery frame, shown after completion or cancellation.
        /// </summary>
        private void Battery_Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)//Battery
        {
            UxBatteryImage.Source = Battery_bmList[55];
        }

        private void Battery_Bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)//Battery
        {
            UxBatteryImage.Source = Battery_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// Same 56-step loop as Performance_bw_DoWork, driving the Battery icon through Battery_bw.
        /// </summary>
        private void Battery_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)//Battery
        {
            int i;

            for (i = 0; i <= 55; i++)
            {
                if (this.Battery_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    this.Battery_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Same 56-step loop as Performance_bw_DoWork, driving the Balanced icon through bw.
        /// </summary>
        private void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)//Balance
        {
            int i;

            for (i = 0; i <= 55; i++)
            {
                if (this.bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    this.bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Animation frames per mode, 56 each. Indices 0–50 are shared by both themes, and 51–55
        /// hold the light or dark tail. Every handler that reads index 55 or a progress index
        /// depends on this count.
        /// </summary>
        private ObservableCollection<BitmapImage> Balance_bmList;
        private ObservableCollection<BitmapImage> Battery_bmList;
        private ObservableCollection<BitmapImage> Performance_bmList;
        private ObservableCollection<BitmapImage> Silent_bmList;
        private ObservableCollection<BitmapImage> User_bmList;

        /// <summary>
        /// Initialize the animation frames of the scenario buttons
        /// </summary>
        public void InitList()
        {

            // Replaces any existing lists. It loads files 103 up to but not including 159, which
            // gives 159 − 103 = 56 light frames per mode in file order.
            Balance_bmList = new ObservableCollection<BitmapImage>();
            Battery_bmList = new ObservableCollection<BitmapImage>();
            Performance_bmList = new ObservableCollection<BitmapImage>();
            Silent_bmList = new ObservableCollection<BitmapImage>();
            User_bmList = new ObservableCollection<BitmapImage>();

            for (int ig = 103; ig < 159; ig++)
            {
                BitmapImage mang = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + ig + @".png", UriKind.RelativeOrAbsolute));
                Balance_bmList.Add(mang);
                BitmapImage xoai = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + ig + @".png", UriKind.RelativeOrAbsolute));
                Battery_bmList.Add(xoai);
                BitmapImage dau = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + ig + @".png", UriKind.RelativeOrAbsolute));
                Performance_bmList.Add(dau);
                BitmapImage tao = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + ig + @".png", UriKind.RelativeOrAbsolute));
                Silent_bmList.Add(tao);
                BitmapImage bo = new BitmapImage(new Uri(@"Image/PELRAVELCenter/User/user_" + ig + @".png", UriKind.RelativeOrAbsolute));
                User_bmList.Add(bo);
            }
        }
        /// <summary>
        /// Interrupts Thread_Timer and drops the reference. The next Loaded event creates a new
        /// one.
        /// </summary>
        private void UC_User_Scenario_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Thread_Timer != null)
            {
                Thread_Timer.Interrupt();
                Thread_Timer = null;
            }
        }
        /// <summary>
        /// True only while UC_User_Scenario_Loaded is running.
        /// </summary>
        public bool Loading = false;
        /// <summary>
        /// Initialize all of UI Object that from XAML
        /// </summary>
        public void UC_User_Scenario_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on each Loaded event, and once from Loaded_UI with null arguments, which the
            // body never reads. It sets the theme from the platform code, refreshes language and
            // colours, reconciles the icon frame tails, does the first-load setup, and sends the
            // one-time base-load notice.
            Loading = true;


            // Platform codes 1, 6, 8, 11 and 21 select the dark theme, and 2, 5, 7, 10 and 22 the
            // light one. Codes 3, 4, 9 and any other value leave DataCenter.IsDark as it was.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                    DataCenter.IsDark = true;
                    break;
                case 2:
                    DataCenter.IsDark = false;
                    break;
                case 21:
                    DataCenter.IsDark = true;
                    break;
                case 22:
                    DataCenter.IsDark = false;
                    break;
                case 5:
                    DataCenter.IsDark = false;
                    break;
                case 6:
                    DataCenter.IsDark = true;
                    break;
                case 7:
                    DataCenter.IsDark = false;
                    break;
                case 8:
                    DataCenter.IsDark = true;
                    break;
                case 10:
                    DataCenter.IsDark = false;
                    break;
                case 11:
                    DataCenter.IsDark = true;
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 9:
                    break;
                default:
                    break;
            }

            // Reapplies localized strings only when the platform's display LCID differs from the
            // one last applied. It then records the new LCID so later loads skip this step.
            if (DataCenter.PlatformInfo.DisplayLCID != DataCenter.OS_LCID_Current)
            {
                DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.DisplayLCID;
                C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            }

            if (setting != null)
            {
                setting.changeLanguage();
            }
            // uxControl is the fan panel that UxFan1_Click makes visible; its text and colours are
            // kept in step with this control's.
            if (uxControl != null)
            {
                uxControl.changeLanguage();
            }
            //Change UI color
            C_Localization.ChangeUI_Color(DataCenter.IsDark, this);
            C_Localization.ChangeUI_Color(DataCenter.IsDark, uxControl);

            if (setting != null)
            {
                setting.ChengeUI_Color(false);
            }

            // Same tail reconciliation as in the constructor, now against the theme just chosen
            // from the platform code.
            if (uc_isDark == true)
            {
                if (DataCenter.IsDark == false)
                {
                    uc_isDark = false;
                    // Happens only before the first load, because isFirstLoad is set further down
                    // in this handler. The wait works as in the constructor.
                    if (!isFirstLoad)
                    {
                        while (Balance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Battery_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Performance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Silent_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (User_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        SpinWait.SpinUntil(() => false, 1000);
                    }

                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);
                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);
                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);
                    Silent_bmList.RemoveAt(55);
                    Silent_bmList.RemoveAt(54);
                    Silent_bmList.RemoveAt(53);
                    Silent_bmList.RemoveAt(52);
                    Silent_bmList.RemoveAt(51);
                    User_bmList.RemoveAt(55);
                    User_bmList.RemoveAt(54);
                    User_bmList.RemoveAt(53);
                    User_bmList.RemoveAt(52);
                    User_bmList.RemoveAt(51);
                    for (int ig = 154; ig < 159; ig++)
                    {
                        BitmapImage mang = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(mang);
                        BitmapImage xoai = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(xoai);
                        BitmapImage dau = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(dau);
                        BitmapImage tao = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(tao);
                        BitmapImage bo = new BitmapImage(new Uri(@"Image/PELRAVELCenter/User/user_" + ig + @".png", UriKind.RelativeOrAbsolute));
                        User_bmList.Add(bo);
                    }
                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxUserImage.Source = User_bmList[55];
                    }
                    catch { }
                }
            }
            else
            {
                if (DataCenter.IsDark == true)
                {
                    uc_isDark = true;
                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);
                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);
                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);
                    Silent_bmList.RemoveAt(55);
                    Silent_bmList.RemoveAt(54);
                    Silent_bmList.RemoveAt(53);
                    Silent_bmList.RemoveAt(52);
                    Silent_bmList.RemoveAt(51);
                    User_bmList.RemoveAt(55);
                    User_bmList.RemoveAt(54);
                    User_bmList.RemoveAt(53);
                    User_bmList.RemoveAt(52);
                    User_bmList.RemoveAt(51);
                    for (int ig = 154; ig < 159; ig++)
                    {
                        BitmapImage mang = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(mang);
                        BitmapImage xoai = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(xoai);
                        BitmapImage dau = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(dau);
                        BitmapImage tao = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(tao);
                        BitmapImage bo = new BitmapImage(new Uri(@"Image/PELRAVELCenter/User/user_" + ig + @"_dark.png", UriKind.RelativeOrAbsolute));
                        User_bmList.Add(bo);
                    }
                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch { }
                    try
                    {
                        UxUserImage.Source = User_bmList[55];
                    }
                    catch { }
                }
            }
            Thread_Timer = new Thread(saveModeAndGetStatus);
            // First load only: shows the main grid and reads IsSupOC. A value of 1 marks GPU OC, 2
            // marks CPU OC, and 3 marks both; each of these also shows the overall OC section. A
            // value of -1, or any other value, leaves all three at their initial Collapsed or
            // Hidden states.
            if (!isFirstLoad)
            {
                Grid_Main.Visibility = Visibility.Visible;
                isFirstLoad = true;
                int regValue = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "IsSupOC");

                if (regValue != -1)
                {
                    switch (regValue)
                    {
                        case 1:
                            IsGPU_SupportOC = System.Windows.Visibility.Visible;
                            IsSupportOC = System.Windows.Visibility.Visible;
                            break;
                        case 2:
                            isCPU_SupportOC = System.Windows.Visibility.Visible;
                            IsSupportOC = System.Windows.Visibility.Visible;
                            break;
                        case 3:
                            IsGPU_SupportOC = System.Windows.Visibility.Visible;
                            isCPU_SupportOC = System.Windows.Visibility.Visible;
                            IsSupportOC = System.Windows.Visibility.Visible;
                            break;
                    }
                }
            }

            // DataCenter.isFistLoad is a one-shot flag shared across the program. The first load
            // clears it and sends CMD_Base_Load to the Base Module, so later loads and Loaded_UI
            // no longer act on it.
            if (DataCenter.isFistLoad == true)
            {
                DataCenter.isFistLoad = false;

                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);
            }
            Loading = false;
        }
        /// <summary>
        /// Copies the combo box index straight into Scenario_Info without sending anything.
        /// </summary>
        private void UxFan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Scenario_Info.Fan = uxFan.SelectedIndex;
        }

        private void UxPerformance_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Scenario_Info.Performance = uxPerformance.SelectedIndex;
        }
        /// <summary>
        /// Entry points for callers off the UI thread: they queue the change on the dispatcher and
        /// return without waiting. ScenarioIndexWMI also sends the mode to the backend, while
        /// ScenarioIndexWMI_UIchange only updates the controls and Scenario_Info.
        /// </summary>
        public void ScenarioIndexWMI(int index)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ScenarioIndex(index);
            }));

        }
        public void ScenarioIndexWMI_UIchange(int index)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ScenarioIndex_UI_Change(index);
            }));

        }
        /// <summary>
        /// Scenatio Mode, Onlu for UI change
        /// </summary>
        /// <param name="index">1:Performance 2:Balanced 3:Silent 4:Battery 5:User</param>
        public void ScenarioIndex_UI_Change(int index)
        {
            // Checks the mode's radio button and records the index without sending. Values outside
            // 1–5 are ignored.
            switch (index)
            {
                case 1:
                    Performance_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 1;
                    break;
                case 2:
                    Balanced_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 2;
                    break;
                case 3:
                    Silent_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 3;
                    break;
                case 4:
                    Battery_Mode.IsChecked = true;
                    Scenario_Info.Index = 4;
                    break;
                case 5:
                    User_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 5;
                    break;
            }
        }
        /// <summary>
        /// 展可模式，與硬體溝通
        /// </summary>
        public void ScenarioIndex(int index)
        {
            // Does the same UI update as ScenarioIndex_UI_Change, then starts a new thread running
            // saveModeAndGetStatus so the backend send does not block the UI thread. Each call
            // starts its own thread, and Thread_Set keeps only the latest one. Indices outside 1–5
            // do nothing.
            switch (index)
            {
                case 1:
                    Performance_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 1;
                    Thread_Set = new Thread(saveModeAndGetStatus);
                    Thread_Set.Start();
                    break;
                case 2:
                    Balanced_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 2;
                    Thread_Set = new Thread(saveModeAndGetStatus);
                    Thread_Set.Start();
                    break;
                case 3:
                    Silent_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 3;
                    Thread_Set = new Thread(saveModeAndGetStatus);
                    Thread_Set.Start();
                    break;
                case 4:
                    Battery_Mode.IsChecked = true;
                    Scenario_Info.Index = 4;
                    Thread_Set = new Thread(saveModeAndGetStatus);
                    Thread_Set.Start();
                    break;
                case 5:
                    User_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 5;
                    Thread_Set = new Thread(saveModeAndGetStatus);
                    Thread_Set.Start();
                    break;
            }
        }
        /// <summary>
        /// Thread_Init runs UI_Ini for the main-thread path of MainEntry. Thread_Set holds the most
        /// recent send thread started by ScenarioIndex.
        /// </summary>
        internal Thread Thread_Init;
        internal Thread Thread_Set;
        /// <summary>
        /// isInit becomes true once UI_Ini's dispatcher work has finished. isRunMainEntry makes
        /// MainEntry act only on its first call.
        /// </summary>
        private bool isInit;
        private bool isRunMainEntry = false;
        private bool isMainThread = false;
        /// <summary>
        /// 主程序進入點
        /// </summary>
        public int MainEntry(bool MainThread = false)
        {
            // A second call returns 1 at once. With MainThread true, UI_Ini starts on a new thread
            // (only if none exists yet), and the main UI is told to show itself if this control is
            // visible. Otherwise UI_Ini is queued on the dispatcher. Either way 9999 is returned
            // without waiting.
            if (isRunMainEntry == true)
            {
                return 1;
            }
            isRunMainEntry = true;

            if (MainThread)
            {
                if (Thread_Init == null)
                {
                    isMainThread = MainThread;
                    Thread_Init = new Thread(UI_Ini);
                    Thread_Init.Start();
                    if (IsVisible)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                    }
                }
            }
            else
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    UI_Ini();
                }));
            }

            return 9999;
        }
        /// <summary>
        /// Initialize all of UI Object that from XAML
        /// </summary>
        private void UI_Ini()
        {
            // All work is queued on the dispatcher because it touches controls, so it runs on the
            // UI thread even when started from Thread_Init. The stored scenario is requested
            // synchronously. An empty reply skips everything inside the if, including the handler
            // wiring, but isInit still becomes true.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                byte[] RR = C_Client.SendData(DataCenter.ComponentID, CMD_GetScenarioData);
                if (RR.Length != 0)
                {
                    // The reply is ASCII JSON of a Scenario_Index, and it replaces Scenario_Info
                    // entirely.
                    Scenario_Info = EX_JSON.JSONDeSerializer<Scenario_Index>((Encoding.ASCII.GetString(RR)));

                    // The combos and radio button are restored before the SelectionChanged1
                    // handlers are attached below, so this restore neither records nor resends
                    // anything through them.
                    uxFan.SelectedIndex = Scenario_Info.Fan;
                    uxPerformance.SelectedIndex = Scenario_Info.Performance;
                    switch (Scenario_Info.Index)
                    {
                        case 1:
                            Performance_Mode_Copy.IsChecked = true;
                            break;
                        case 2:
                            Balanced_Mode_Copy.IsChecked = true;
                            break;
                        case 3:
                            Silent_Mode_Copy.IsChecked = true;
                            break;
                        case 4:
                            Battery_Mode.IsChecked = true;
                            break;
                        case 5:
                            User_Mode_Copy.IsChecked = true;
                            break;
                    }
                    // Only the main-thread path from MainEntry runs the Loaded logic here, and
                    // Loaded_UI does so only while DataCenter.isFistLoad is still set.
                    if (isMainThread)
                    {
                        Loaded_UI();
                    }
                    //AddEvent
                    this.Loaded += UC_User_Scenario_Loaded;
                    // Attached only after a successful fetch. From then on, each Loaded event
                    // refreshes theme, language and frame tails, and Unloaded interrupts
                    // Thread_Timer.
                    this.Unloaded += UC_User_Scenario_Unloaded;
                    // Performance and Fan start from the mode-5 registry values, whatever the
                    // current mode is.
                    Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "Performance");
                    Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "Fan");
                    // Attached last, so user changes from this point on are handled; the handlers
                    // act only in mode 5.
                    uxFan.SelectionChanged += UxFan_SelectionChanged1;
                    uxPerformance.SelectionChanged += UxPerformance_SelectionChanged1;
                }
                isInit = true;
            }));
        }
        public void Loaded_UI()
        {
            // Runs the Loaded handler directly only while the first-load flag is still set; that
            // handler then clears the flag.
            if (DataCenter.isFistLoad == true)
            {
                UC_User_Scenario_Loaded(null, null);
            }
        }
        private void saveModeAndGetStatus()
        {
            // Runs on a Thread_Set thread. In mode 5, the user's stored fan and performance values
            // are loaded into Scenario_Info first, so the JSON sent carries them. Other modes send
            // Scenario_Info as it stands.
            if (Scenario_Info.Index == 5)
            {
                getDetail();
            }
            SaveScenario_IndexMode();
        }
        private void UxPerformance_SelectionChanged1(object sender, SelectionChangedEventArgs e)
        {
            // Only mode 5 stores user choices. The Performance property value is copied into
            // Scenario_Info, and the whole record is sent with CMD_SetScenarioData. In other modes
            // the change is not sent.
            if (Scenario_Info.Index == 5)
            {
                Scenario_Info.Performance = Performance;
                SaveScenario_InfoFile();
            }
        }

        private void UxFan_SelectionChanged1(object sender, SelectionChangedEventArgs e)
        {
            // Same as the performance handler, except that setRecord first increments the counter
            // kept under key 4a.
            if (Scenario_Info.Index == 5)
            {
                Scenario_Info.Fan = Fan;
                setRecord("4a");
                SaveScenario_InfoFile();
            }
        }

        private static void setRecord(string key)
        {

            // Connects the named-pipe client first, because the registry write below goes through
            // it rather than through C_Registry.
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer();

            string regPatch = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Record";
            // The read uses C_Registry with a relative path, while the write uses the full
            // HKEY_LOCAL_MACHINE path. A -1 result counts as no entry, and the counter starts at
            // 1. Otherwise it is incremented; for example, a stored 3 is written back as the
            // string 4.
            int state = C_Registry.GetKeyIntValue(@"Component\Base Module\Record", key);
            if (state.ToString() == "-1")
            {
                state = 1;
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPatch, key, state.ToString());
            }
            else
            {
                int tempState = Convert.ToInt32(state) + 1;
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPatch, key, tempState.ToString());
            }
        }

        private void getDetail()
        {
            // Picks the N_Scenario registry key for Scenario_Info.Index N (0–5) and loads
            // Performance and Fan from it. Any other index leaves Scenario_Info untouched. Its
            // caller, saveModeAndGetStatus, only calls it for index 5, so only the last case is
            // reached from there.
            switch (Scenario_Info.Index)
            {
                case 0:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\0_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\0_Scenario\\", "Fan");
                    break;
                case 1:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "Fan");
                    break;
                case 2:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\2_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\2_Scenario\\", "Fan");
                    break;
                case 3:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "Fan");
                    break;
                case 4:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\4_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\4_Scenario\\", "Fan");
                    break;
                case 5:
                    Scenario_Info.Performance = C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "Performance");
                    Scenario_Info.Fan = C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "Fan");
                    break;
            }
            // Copies the loaded values into the notifying properties, on the Thread_Set thread
            // this runs on.
            Performance = Scenario_Info.Performance;
            Fan = Scenario_Info.Fan;
        }
        /// <summary>
        /// /與UI溝通，防止宿態
        /// </summary>
        public void WMI_CoolerBoost(bool isBoostStatus = false)
        {
            // Queued on the dispatcher so that callers on any thread can use it while it touches
            // controls.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Mode 1 mirrors the boost state in the option window's checkbox and sends Fan 2
                // when on or 0 when off, using CMD_SetFanRegedit. If the window has never been
                // opened, setting is null and mode 1 does nothing.
                if (Scenario_Info.Index == 1)
                {
                    if (setting != null)
                    {
                        if (isBoostStatus)
                        {
                            setting.uxApplyCB.IsChecked = true;
                            Scenario_Info.Fan = 2;
                            SaveScenario_FanReg();
                        }
                        else
                        {
                            setting.uxApplyCB.IsChecked = false;
                            Scenario_Info.Fan = 0;
                            SaveScenario_FanReg();
                        }
                    }


                }
                else if (Scenario_Info.Index == 5)
                {
                    // Mode 5 remembers the current fan selection and forces index 2 while
                    // boosting, then restores the saved index when boost ends. Changing
                    // SelectedIndex raises uxFan's SelectionChanged handlers, including
                    // UxFan_SelectionChanged1 once UI_Ini has attached it. Other modes are
                    // ignored.
                    if (isBoostStatus)
                    {
                        WMI_OldFanMode = uxFan.SelectedIndex;
                        uxFan.SelectedIndex = 2;
                    }
                    else
                    {
                        uxFan.SelectedIndex = WMI_OldFanMode;
                    }
                }
            }));

        }
        /// <summary>
        /// Advance Mode Click Event, Pop up Window
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // On the first click, creates the OC option window with the current OC visibilities
            // and mode, and hosts it in uxOC_Grid. Later clicks reuse the same window: they pass
            // the current mode, ask it to recheck its OC status, and show it again.
            if (setting == null)
            {
                setting = new OC_Option_Window(IsCPU_SupportOC, IsGPU_SupportOC, Scenario_Info.Index);
                // Only the light theme is applied explicitly when the window is created.
                if (!DataCenter.IsDark)
                {
                    setting.ChengeUI_Color(false);
                }
                uxOC_Grid.Children.Add(setting);
            }
            else
            {
                setting.ScenarioMode = Scenario_Info.Index;
                setting.checkOC_Satatus();
                setting.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Performance Button Click Event
        /// </summary>
        private void Performance_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Sends mode 1 and stops every other icon animation, then starts this one. Clicking
            // again while it is still running cancels it, and the completed handler snaps the icon
            // to its final frame.
            ScenarioIndex(1);
            bw.CancelAsync();
            Battery_bw.CancelAsync();
            Silent_bw.CancelAsync();
            User_bw.CancelAsync();
            if (Performance_bw.IsBusy != true)
            {
                Performance_bw.RunWorkerAsync();
            }
            else
            {
                Performance_bw.CancelAsync();
            }
        }
        /// <summary>
        /// Balance Button Click Event
        /// </summary>
        private void Balanced_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern for Balanced: sends mode 2, stops the other workers, and starts or
            // cancels bw.
            ScenarioIndex(2);
            Battery_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Silent_bw.CancelAsync();
            User_bw.CancelAsync();
            if (bw.IsBusy != true)
            {
                bw.RunWorkerAsync();
            }
            else
            {
                bw.CancelAsync();
            }
        }
        /// <summary>
        /// Silent Button Click Event
        /// </summary>
        private void Silent_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern for Silent: sends mode 3, stops the others, and starts or cancels
            // Silent_bw.
            ScenarioIndex(3);
            bw.CancelAsync();
            Battery_bw.CancelAsync();
            Performance_bw.CancelAsync();
            User_bw.CancelAsync();
            if (Silent_bw.IsBusy != true)
            {
                Silent_bw.RunWorkerAsync();
            }
            else
            {
                Silent_bw.CancelAsync();
            }
        }
        /// <summary>
        /// Battery Button Click Event
        /// </summary>
        private void Battery_Mode_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern for Battery: sends mode 4, stops the others, and starts or cancels
            // Battery_bw.
            ScenarioIndex(4);
            bw.CancelAsync();
            Performance_bw.CancelAsync();
            Silent_bw.CancelAsync();
            User_bw.CancelAsync();
            if (Battery_bw.IsBusy != true)
            {
                Battery_bw.RunWorkerAsync();
            }
            else
            {
                Battery_bw.CancelAsync();
            }
        }
        /// <summary>
        /// User Button Click Event
        /// </summary>
        private void User_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern for User: sends mode 5, which also reloads the stored user values
            // before sending, and starts or cancels User_bw.
            ScenarioIndex(5);
            bw.CancelAsync();
            Battery_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Silent_bw.CancelAsync();
            if (User_bw.IsBusy != true)
            {
                User_bw.RunWorkerAsync();
            }
            else
            {
                User_bw.CancelAsync();
            }
        }
        /// <summary>
        /// 寫入至重要數值中
        /// </summary>
        private void SaveScenario_IndexMode()
        {
            // Serializes Scenario_Info to JSON, encodes it as ASCII, and sends it after the two
            // command bytes. For example, a 40-character JSON string makes the buffer 42 bytes:
            // bytes 0–1 stay the command and bytes 2–41 hold the JSON. ASCII encoding turns any
            // non-ASCII character into a question mark.
            string Json = EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info);
            byte[] writeChar = Encoding.ASCII.GetBytes(Json);
            System.Array.Resize(ref CMD_SetScenarioMode, 2 + writeChar.Length);
            Array.Copy(writeChar, 0, CMD_SetScenarioMode, 2, writeChar.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioMode);

        }
        /// <summary>
        /// 寫入至FISystem System File
        /// </summary>
        private void SaveScenario_InfoFile()
        {
            // Same framing as SaveScenario_IndexMode with the CMD_SetScenarioData prefix. The
            // mode-5 selection handlers use it to store the user's fan and performance values.
            string Json = EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info);
            byte[] writeChar = Encoding.ASCII.GetBytes(Json);
            System.Array.Resize(ref CMD_SetScenarioData, 2 + writeChar.Length);
            Array.Copy(writeChar, 0, CMD_SetScenarioData, 2, writeChar.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioData);
        }
        /// <summary>
        /// 寫入至D18也就是風扇的狀態，提供Service讀取
        /// </summary>
        private void SaveScenario_FanReg()
        {
            // Same framing with the CMD_SetFanRegedit prefix. WMI_CoolerBoost calls it after
            // changing Fan in mode 1.
            string Json = EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info);
            byte[] writeChar = Encoding.ASCII.GetBytes(Json);
            System.Array.Resize(ref CMD_SetFanRegedit, 2 + writeChar.Length);
            Array.Copy(writeChar, 0, CMD_SetFanRegedit, 2, writeChar.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetFanRegedit);
        }

        public void SaveOSD_Mode()
        {
            // Same framing with the CMD_SetOSD_Reg prefix, sending Scenario_Info as it stands.
            string Json = EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info);
            byte[] writeChar = Encoding.ASCII.GetBytes(Json);
            System.Array.Resize(ref CMD_SetOSD_Reg, 2 + writeChar.Length);
            Array.Copy(writeChar, 0, CMD_SetOSD_Reg, 2, writeChar.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetOSD_Reg);
        }

        private void UxFan1_Click(object sender, RoutedEventArgs e)
        {
            // Opens the fan control panel, asks the main UI to show its pop-up mask, and sets the
            // panel's colours to match the current theme.
            uxControl.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            if (!DataCenter.IsDark)
            {
                uxControl.ChengeUI_Color(false);
            }
            else
            {
                uxControl.ChengeUI_Color(true);
            }
        }

        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        private void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Tag serves as a done marker, so sizing happens only on the first visibility change.
            // Font and margins scale with the main window height against 1836. For example, at a
            // height of 918 the font is 918 / 1836 × 36 = 18 and each margin is 25.
            TextBlock block = sender as TextBlock;
            if(block.Tag == null)
            {
                block.Tag = false;

                block.FontSize = Application.Current.MainWindow.ActualHeight / 1836 * 36;

                var tempMargin = 50 * Application.Current.MainWindow.ActualHeight / 1836;
                block.Margin = new Thickness(tempMargin, tempMargin, tempMargin, tempMargin);
            }
        }

        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Recomputed on every visibility change: the height is 120 when the main window is
            // 1710 high, so an 855-high window gives 60.
            Grid grid = sender as Grid;
            grid.Height = 120 * Application.Current.MainWindow.ActualHeight / 1710;
        }

        private void UxBalancedImage_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UxBalancedImage_Initialized(object sender, EventArgs e)
        {
            // Keeps the Image that XAML created so the workers and theme swaps can set its frame,
            // and shows frame 55 as the resting icon.
            UxBalancedImage = sender as System.Windows.Controls.Image;
            UxBalancedImage.Source = Balance_bmList[55];
        }

        private void UxSilentImage_Initialized(object sender, EventArgs e)
        {
            // Same as the Balanced handler, for the Silent icon.
            UxSilentImage = sender as System.Windows.Controls.Image;
            UxSilentImage.Source = Silent_bmList[55];
        }

        private void UxBatteryImage_Initialized(object sender, EventArgs e)
        {
            // Same as the Balanced handler, for the Battery icon.
            UxBatteryImage = sender as System.Windows.Controls.Image;
            UxBatteryImage.Source = Battery_bmList[55];
        }

        private void UxUserImage_Initialized(object sender, EventArgs e)
        {
            // Same as the Balanced handler, for the User icon.
            UxUserImage = sender as System.Windows.Controls.Image;
            UxUserImage.Source = User_bmList[55];
        }

        private void UxExtremeImage_Initialized(object sender, EventArgs e)
        {
            // Same as the Balanced handler, for the icon that the Performance frames drive.
            UxExtremeImage = sender as System.Windows.Controls.Image;
            UxExtremeImage.Source = Performance_bmList[55];
        }
    }
}
