/*
 * Runs a settings panel for the features named WebCam, WinKey, SwitchFnWin, QC3, OD, Obnenex, HDR
 * and GraphicsSwithc, talking to a service through C_Client.SendData under DataCenter.ComponentID
 * with semicolon-separated text commands. Initialize starts a worker that first asks which
 * features are supported ("IsSupport;name") and then reads their states ("Get;name") into
 * properties that raise PropertyChanged. The first Loaded event waits for that worker, sets the
 * graphics combo box, and then rereads the states on another thread. After that, each user click
 * starts a thread that sends "Set;feature;value". The lock object, the IsInitalizing and
 * isFirstLoad flags, the Obnenex3 instance and the command buffer are static, so every instance in
 * the process shares them.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using NamedPipeClientLib;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using WPFOSD;

namespace UC_Base_Module
{
    /// <summary>
    /// UC_General_P_Setting.xaml 的互動邏輯
    /// </summary>
    public partial class UC_General_P_Setting : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The empty default handler means PropertyChanged is never null, so OnPropertyChanged can
        /// invoke it without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (b, e) => { };
        /// <summary>
        /// This is static, so one lock serves every instance: it guards the IsInitalizing flag and
        /// the shared CMD_GeneralSettings buffer.
        /// </summary>
        private static object syncObject = new object();
        private int InitFeatures;
        /// <summary>
        /// This is static, so once the first instance has loaded, later instances in the same
        /// process skip the join, the graphics combo setup and CheckStatus in UserControl_Loaded.
        /// </summary>
        private static bool isFirstLoad = false;

        #region Property
        private bool _isChangingStatus, _isSupported_Obnenex, _isSupported_QC3, _isSupported_WinKey, _isSupported_SwitchFnWin, _isSupported_HDR;
        private bool _isOn_Obnenex = false, _isOn_OD = false, _isOn_QC3 = false, _isOn_Webcam = false, _isOn_WinKey = false, _isOn_SwitchFnWin = false;
        private int _selectedIndex_Obnenex = 0, _selectedIndex_QC3 = 0;

        /// <summary>
        /// Whatever value this holds is what GraphicsSwithc_SelectionChange sends after the dialog
        /// is confirmed.
        /// </summary>
        private int status_GraphicsSwithc = 0x0;
        /// <summary>
        /// Webcam and OD start as supported; GetAllSupportedFlag then sets OD to false and may
        /// clear Webcam.
        /// </summary>
        private bool _isSupported_Webcam = true, _isSupported_OD = true, _isSupported_GraphicsSwithc = false;
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        public bool IsChangingStatus { get => _isChangingStatus; set { _isChangingStatus = value; OnPropertyChanged("IsChangingStatus"); } }

        public bool IsSupported_Obnenex { get => _isSupported_Obnenex; set { _isSupported_Obnenex = value; OnPropertyChanged("IsSupported_Obnenex"); } }
        public bool IsSupported_Webcam { get => _isSupported_Webcam; set { _isSupported_Webcam = value; OnPropertyChanged("IsSupported_Webcam"); } }
        public bool IsSupported_QC3 { get => _isSupported_QC3; set { _isSupported_QC3 = value; OnPropertyChanged("IsSupported_QC3"); } }
        public bool IsSupported_WinKey { get => _isSupported_WinKey; set { _isSupported_WinKey = value; OnPropertyChanged("IsSupported_WinKey"); } }

        public bool IsSupported_SwitchFnWin { get => _isSupported_SwitchFnWin; set { _isSupported_SwitchFnWin = value; OnPropertyChanged("IsSupported_SwitchFnWin"); } }

        public bool IsSupported_HDR { get => _isSupported_HDR; set { _isSupported_HDR = value; OnPropertyChanged("IsSupported_HDR"); } }
        public bool IsOn_Obnenex { get => _isOn_Obnenex; set { _isOn_Obnenex = value; OnPropertyChanged("IsOn_Obnenex"); } }
        public int SelectedIndex_Obnenex { get => _selectedIndex_Obnenex; set { _selectedIndex_Obnenex = value; OnPropertyChanged("SelectedIndex_Obnenex"); } }
        public bool IsOn_OD { get => _isOn_OD; set { _isOn_OD = value; OnPropertyChanged("IsOn_OD"); } }
        public bool IsOn_QC3 { get => _isOn_QC3; set { _isOn_QC3 = value; OnPropertyChanged("IsOn_QC3"); } }
        public int SelectedIndex_QC3 { get => _selectedIndex_QC3; set { _selectedIndex_QC3 = value; OnPropertyChanged("SelectedIndex_QC3"); } }
        public bool IsOn_Webcam { get => _isOn_Webcam; set { _isOn_Webcam = value; OnPropertyChanged("IsOn_Webcam"); } }
        public bool IsSupported_OD { get => _isSupported_OD; set { _isSupported_OD = value; OnPropertyChanged("IsSupported_OD"); } }
        public bool IsOn_WinKey { get => _isOn_WinKey; set { _isOn_WinKey = value; OnPropertyChanged("IsOn_WinKey"); } }
        /// <summary>
        /// The setter can run on a worker thread through GetAllStatus, so the label update is
        /// queued to the dispatcher. The queued lambda reads the field when it runs, so after two
        /// quick sets the label shows the latest value.
        /// </summary>
        public bool IsOn_SwitchFnWin {
            get => _isOn_SwitchFnWin;
            set {
                _isOn_SwitchFnWin = value;
                // uxApplyCB1 is null until InitializeComponent has run, and the null check skips
                // the label update in that case.
                if(uxApplyCB1 != null)
                    this.Dispatcher.BeginInvoke(new Action(() =>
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
                OnPropertyChanged("IsOn_SwitchFnWin"); 
            }
        }
        public int Status_GraphicsSwithc { get => status_GraphicsSwithc; set { status_GraphicsSwithc = value; OnPropertyChanged("Status_GraphicsSwithc"); } }
        public bool IsSupported_GraphicsSwithc { get => _isSupported_GraphicsSwithc; set { _isSupported_GraphicsSwithc = value; OnPropertyChanged("IsSupported_GraphicsSwithc"); } }

        #endregion
        /// <summary>
        /// Unlike the parameterless constructor, this one only loads ComponentID and does not call
        /// Initialize, so the named controls stay null and Thread_Init is not started.
        /// </summary>
        public UC_General_P_Setting(bool isBussiness)
        {
            // Every C_Client.SendData call in this class sends under this ID, so it must be set
            // before any command is sent.
            CS_CommonAPI.DataCenter.ComponentID = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module", "ID");
        }

        /// <summary>
        /// Obnenex3_Setting is static, so it is created once per process. A missing install or a
        /// failed init leaves existsObnenex false.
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
                // Obnenex3_Setting is static, so it is created only once. If it already exists,
                // this instance's existsObnenex is left as it was.
                if (Obnenex3_Setting == null)
                {
                    Obnenex3_Setting = new Obnenex3();
                    if (Obnenex3_Setting.InitObnenex)
                    {
                        existsObnenex = true;
                        // Reads the current profile first; later changes then come in through the
                        // OnProfileChagne subscription.
                        SelectedIndex_Obnenex = Obnenex3_Setting.CurrentPorfileIndex;
                        Obnenex3_Setting.OnProfileChagne += Obnenex3_Setting_OnProfileChagne;
                    }
                    else
                    {
                        existsObnenex = false;
                    }
                }
            }
            catch {
            }
        }
        public UC_General_P_Setting()
        {
            Initialize();
        }
        /// <summary>
        /// The worker thread starts before the Obnenex check below. The check uses existsObnenex as
        /// it stands, because intObnenex is not called here.
        /// </summary>
        public void Initialize() {
            InitializeComponent();
            // The language resources are applied to this control before the worker thread starts
            // filling the properties.
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            // InitLoading runs in parallel with the rest of construction. UserControl_Loaded joins
            // this thread before it reads IsSupported_GraphicsSwithc.
            Thread_Init = new Thread(new ThreadStart(InitLoading));
            Thread_Init.Start();
            IsSupported_Obnenex = existsObnenex;
            if (existsObnenex)
            {
                cboBox_obnenex.SelectionChanged += CboBox_obnenex_SelectionChanged;
                // The WMI query watches the single registry value Obnenex and raises
                // Watcher_EventArrived when it changes. The doubled backslashes in the C# string
                // become single escaped backslashes in the WQL key path.
                var Obnenex_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                    "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\GeneralSetting' AND ValueName='Obnenex'"));
                Obnenex_Watcher.EventArrived += Watcher_EventArrived;
                Obnenex_Watcher.Start();
            }
        }
        /// <summary>
        /// The Obnenex3 object raises this with the new profile index, which keeps
        /// SelectedIndex_Obnenex in step with changes made outside this control.
        /// </summary>
        private void Obnenex3_Setting_OnProfileChagne(int sender)
        {
            SelectedIndex_Obnenex = sender;
        }
        private bool existsObnenex = false;

        public bool ExistsObnenex { get => existsObnenex; set => existsObnenex = value; }

        /// <summary>
        /// Resets InitFeatures and returns it, so the method returns 0.
        /// </summary>
        public int MainEntry()
        {
            InitFeatures = 0;
            return InitFeatures;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Marks DataCenter.Running while the control is shown; UserControl_Unloaded clears it.
            CS_CommonAPI.DataCenter.Running = true;
            if (!isFirstLoad)
            {
                // The join guarantees that the supported flags read by InitLoading are in place
                // before they are checked here. The null-conditional covers an instance built by
                // the other constructor, which never creates Thread_Init.
                Thread_Init?.Join();
                if (IsSupported_GraphicsSwithc)
                {
                    // GetCurrentStatus returns only positive values or 0, so any positive VGA_Type
                    // reply selects combo index 1.
                    if (GetCurrentStatus("VGA_Type") > 0)
                    {
                        VGA_Type = true;
                    }

                    // Setting SelectedIndex here raises GraphicsSwithc_SelectionChange.
                    // isFirstLoad is still false at this point, so the handler returns without
                    // opening the dialog; this is why isFirstLoad is set only afterwards.
                    if(VGA_Type==false)
                        cboBox_GraphicsSwithc.SelectedIndex = 0;
                    else
                        cboBox_GraphicsSwithc.SelectedIndex = 1;
                }

                isFirstLoad = true;
                // States are read again on a new thread after the first load, so the UI thread is
                // not blocked.
                CheckStatus();
            }

            // The key-layout label is set again on every load from the stored field, not only on
            // the first load.
            if(_isOn_SwitchFnWin==true)
            {
                uxApplyCB1.Content = "Function Key on the left, Windows Key on the right";
            }
            else
            {
                uxApplyCB1.Content = "Windows Key on the left, Function Key on the right";
            }
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            CS_CommonAPI.DataCenter.Running = false;
        }
        /// <summary>
        /// Each Set handler overwrites Thread_Set, so only the most recent Set thread is
        /// referenced.
        /// </summary>
        internal Thread Thread_Get, Thread_Set, Thread_IsSupport, Thread_Init, Thread_FirstUI;
        /// <summary>
        /// This is true while InitLoading or FirstLoadingUI is reading states. The selection
        /// handlers return while it is set, so selections changed during a load are not sent back
        /// as Set commands.
        /// </summary>
        static bool IsInitalizing = false;
        static Obnenex3 Obnenex3_Setting;
        /// <summary>
        /// Set while the graphics dialog is open. A selection change that arrives during
        /// ShowDialog, or from the revert after a cancel, does not open a second dialog.
        /// </summary>
        public bool bool_Graphics_switch;
        /// <summary>
        /// Set just before the handler changes the combo itself; the next call to
        /// GraphicsSwithc_SelectionChange clears it and returns, so the revert is not treated as a
        /// user change.
        /// </summary>
        private bool ScanCode_Status;

        /// <summary>
        /// Supported flags are read first because GetAllStatus skips any feature whose IsSupported
        /// flag is false.
        /// </summary>
        private void InitLoading()
        {
            lock (syncObject) IsInitalizing = true;
            GetAllSupportedFlag();
            GetAllStatus();
            lock (syncObject) IsInitalizing = false;
        }

        /// <summary>
        /// Rereads only the states; the supported flags from InitLoading are kept.
        /// </summary>
        private void FirstLoadingUI()
        {
            lock (syncObject) IsInitalizing = true;
            GetAllStatus();
            lock (syncObject) IsInitalizing = false;
        }

        /// <summary>
        /// The blocking query runs on the caller's thread, and only the property assignment is
        /// queued to the dispatcher.
        /// </summary>
        public void ReflashStatus()
        {
            if (IsSupported_Webcam)
            {
                int r = GetCurrentStatus("WebCam");
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (r > 0)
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
        /// Takes its name as an object so it can start a ParameterizedThreadStart. It sends the
        /// plain payload without the two-byte prefix that GetSupportedFlag adds. A feature counts
        /// as supported unless the reply is exactly "IsSupport;name;NotSupported"; an empty or
        /// mismatched reply leaves it supported.
        /// </summary>
        private void SupportedStatus(object obj)
        {
            var name = obj as string;
            bool supportedFlag = true;
            byte[] rbuf = null;
            rbuf = C_Client.SendData(CS_CommonAPI.DataCenter.ComponentID, Encoding.UTF8.GetBytes(string.Join(";", new string[] { "IsSupport", name })));
            if (rbuf.Length > 0)
            {
                var allOUTput = Encoding.UTF8.GetString(rbuf);
                var array = allOUTput.Split(';');
                if (array != null && array.Length > 2 && array[0].Equals("IsSupport") && array[1].Equals(name) && array[2].Equals("NotSupported"))
                {
                    supportedFlag = false;
                }
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Names not listed here (such as HDR or GraphicsSwithc) are queried but change no
                // property.
                switch (name)
                {
                    case "Obnenex": IsSupported_Obnenex = supportedFlag; break;
                    case "WebCam": IsSupported_Webcam = supportedFlag; break;
                    case "QC3": IsSupported_QC3 = supportedFlag; break;
                    case "WinKey": IsSupported_WinKey = supportedFlag; break;
                    case "SwitchFnWin": IsSupported_SwitchFnWin = supportedFlag; break;
                }
            }));
        }

        /// <summary>
        /// Runs on the Thread_Init worker, so the properties set here raise PropertyChanged from
        /// that thread.
        /// </summary>
        private void GetAllSupportedFlag()
        {
            bool supportedFlag = true;
            // The webcam is marked unsupported when the platform marketing string contains the
            // given text.
            if (CS_CommonAPI.DataCenter.PlatformInfo.MKT.Contains("Vortex"))
            {
                IsSupported_Webcam = false;
            }

            // Only a registry value of exactly 1 enables QC3. A result of -1 and every other value
            // both disable it.
            var v = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "QC3");
            
            if (v != -1)
            {
                if (v == 1)
                {
                    IsSupported_QC3 = true;
                }
                else
                {
                    IsSupported_QC3 = false;
                }
            }
            else
            {
                IsSupported_QC3 = false;
            }

            // OD is forced off, so GetAllStatus skips its OD block.
            IsSupported_OD = false;

            supportedFlag = GetSupportedFlag("HDR");
            IsSupported_HDR = supportedFlag;
            supportedFlag = GetSupportedFlag("GraphicsSwithc");
            IsSupported_GraphicsSwithc = supportedFlag;
        }
        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // The value is read as a string and parsed. A missing or non-numeric value, or a null
            // Obnenex3_Setting, is swallowed by the catch.
            var value = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Obnenex", "").ToString();
            try
            {
                var v = Int32.Parse(value);
                Obnenex3_Setting.SetProfile(v);
            }
            catch { }

        }

        /// <summary>
        /// Supported is the default. For example, the reply "IsSupport;HDR;NotSupported" returns
        /// false, while "IsSupport;HDR;Supported" or an empty reply returns true.
        /// </summary>
        private bool GetSupportedFlag(string name)
        {
            byte[] cmd = Encoding.UTF8.GetBytes(string.Join(";",
                        new string[] { "IsSupport", name }));
            bool supportedFlag = true;
            byte[] rbuf = SendGeneralSettings(cmd);
            if (rbuf.Length > 0)
            {
                var allOUTput = Encoding.UTF8.GetString(rbuf);
                var array = allOUTput.Split(';');
                if (array != null && array.Length > 2 && array[0].Equals("IsSupport") && array[1].Equals(name) && array[2].Equals("NotSupported"))
                {
                    supportedFlag = false;
                }
            }
            return supportedFlag;
        }

        /// <summary>
        /// Unlike GetCurrentStatus, this sends without the two-byte prefix and maps the value
        /// differently. "Get;QC3;2" gives on with index 2, "Get;QC3;0" gives off with index -1, and
        /// an unparsable value gives on with index -1.
        /// </summary>
        private void GetStatus(object obj)
        {
            var name = obj as string;
            bool currentStatus = true;
            int selectedIndex = -1;
            byte[] rbuf = null;
            rbuf = C_Client.SendData(CS_CommonAPI.DataCenter.ComponentID, Encoding.UTF8.GetBytes(string.Join(";", new string[] { "Get", name })));
            if (rbuf.Length > 0)
            {
                var allOUTput = Encoding.UTF8.GetString(rbuf);
                var array = allOUTput.Split(';');
                int r;
                if (array != null && array.Length > 2 && array[0].Equals("Get") && array[1].Equals(name) && Int32.TryParse(array[2], out r))
                {
                    if (r == 0)
                        currentStatus = false;
                    else
                        selectedIndex = r;
                }
            }


            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (name)
                {
                    case "Obnenex":
                        IsOn_Obnenex = currentStatus;
                        SelectedIndex_Obnenex = selectedIndex;
                        break;
                    case "WebCam": IsOn_Webcam = currentStatus; break;
                    case "QC3":
                        IsOn_QC3 = currentStatus;
                        SelectedIndex_QC3 = selectedIndex;
                        break;
                    case "WinKey": IsOn_WinKey = currentStatus; break;
                    case "SwitchFnWin": IsOn_SwitchFnWin = currentStatus; break;
                }
            }));
        }
        /// <summary>
        /// The work runs on the calling thread and each query blocks on SendGeneralSettings. WinKey
        /// and SwitchFnWin are queried whatever their support flags say.
        /// </summary>
        public void GetAllStatus()
        {
            int result;
            if (IsSupported_QC3)
            {
                // The QC3 reply maps to an index: 2 gives index 0, any other positive value gives
                // index 1, and 0 or a failed query gives index 0. The on/off state comes from the
                // separate QC3_s3s4 query.
                result = GetCurrentStatus("QC3");
                if (result > 0)
                {
                    if (result == 2)
                        SelectedIndex_QC3 = 0;
                    else
                        SelectedIndex_QC3 = 1;
                }
                else
                {
                    SelectedIndex_QC3 = 0;
                }
                result = GetCurrentStatus("QC3_s3s4");
                if (result > 0)
                {
                    IsOn_QC3 = true;
                }
                else
                {
                    IsOn_QC3 = false;
                }
            }

            if (IsSupported_OD)
            {
                result = GetCurrentStatus("OD");
                if (result > 0)
                {
                    IsOn_OD = true;
                }
                else
                {
                    IsOn_OD = false;
                }
            }
            if (IsSupported_Webcam)
            {
                result = GetCurrentStatus("WebCam");
                if (result > 0)
                {
                    IsOn_Webcam = true;
                }
                else
                {
                    IsOn_Webcam = false;
                }
            }
            result = GetCurrentStatus("WinKey");
            if (result > 0)
            {
                IsOn_WinKey = true;
            }
            else
            {
                IsOn_WinKey = false;
            }

            result = GetCurrentStatus("SwitchFnWin");
            if (result > 0)
            {
                IsOn_SwitchFnWin = true;
            }
            else
            {
                IsOn_SwitchFnWin = false;
            }
        }
        /// <summary>
        /// Returns the reply value only when it is positive; zero, negative, unparsable, mismatched
        /// or empty replies all give 0. For example, "Get;WebCam;1" returns 1 and "Get;WebCam;-1"
        /// returns 0.
        /// </summary>
        private int GetCurrentStatus(string name)
        {
            byte[] cmd = Encoding.UTF8.GetBytes(string.Join(";",
                        new string[] { "Get", name }));
            byte[] rbuf = SendGeneralSettings(cmd);
            if (rbuf.Length > 0)
            {
                var allOUTput = Encoding.UTF8.GetString(rbuf);
                var array = allOUTput.Split(';');
                int r;
                if (array != null && array.Length > 2 && array[0].Equals("Get")
                        && array[1].Equals(name) && Int32.TryParse(array[2], out r))
                {
                    if (r > 0)
                        return r;
                }
            }
            return 0;
        }

        /// <summary>
        /// Expects "feature;value" with at least one ';', and fields after the second are ignored.
        /// For example, "WebCam;1" is sent as "Set;WebCam;1"; the reply is not read.
        /// </summary>
        private void SetStatus(object obj)
        {
            string allOUTput = obj as string;
            string[] clientstr = allOUTput.Split(';');
            string methodstr = clientstr[0], featurestr = clientstr[1];
            string output = "";

            byte[] ftmp = Encoding.UTF8.GetBytes(string.Join(";", new string[] { "Set", methodstr, featurestr }));
            SendGeneralSettings(ftmp);
        }
        
        public void GraphicsSwithc_SelectionChange(object sender, SelectionChangedEventArgs e)
        {
            // Programmatic selections made before the first load has finished are ignored.
            if(isFirstLoad==false)
            {
                return;
            }

            if (ScanCode_Status == true)
            {
                ScanCode_Status = false;
                return;
            }

            // Changes that arrive before the combo is loaded, or while a status load is running,
            // are not acted on.
            if (cboBox_GraphicsSwithc.IsLoaded == false || IsInitalizing == true)
                return;
            if(bool_Graphics_switch==false)
            {
                bool_Graphics_switch = true;
                WPFOSD.GraphicsSwitchWnd_P form = new WPFOSD.GraphicsSwitchWnd_P();
                // The dialog is scaled and then placed relative to the currently active window.
                C_ScreenView.TransferWindowSize(form, 1850, 900);
                C_ScreenView.TransferWindowPostion(form, Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Left + form.Width / 2, Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Top + form.Height / 2);
                form.VGAType = VGA_Type;
                form.ShowDialog();
                if (form.returnValue)
                {
                    IsChangingStatus = true;
                    Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                    Thread_Set.Start(string.Join(";", new object[] { "GraphicsSwithc", Status_GraphicsSwithc }));
                    // This blocks the UI thread for two seconds so the Set thread can finish
                    // before the BIOS status is read back.
                    Thread.Sleep(2000);

                    int result = GetCurrentStatus("VGA_BIOS_Status");
                    // A status of 1 triggers an immediate forced shutdown (/f forces applications
                    // to close, /s shuts down, /t 0 sets no delay). If the process cannot be
                    // started, the user is asked to restart instead.
                    if (result == 1)
                    {
                        try
                        {
                            Process.Start(new ProcessStartInfo("shutdown", "/f /s /t 0")
                            { CreateNoWindow = true, UseShellExecute = false });
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show("Please restart computer to apply this setting.");
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Process is fail, please try again.");
                    }
                }
                else
                {
                    // On cancel, the combo is flipped back to the other of its two indexes.
                    // ScanCode_Status makes the re-entrant call from that flip return at once.
                    ScanCode_Status = true;
                    if (cboBox_GraphicsSwithc.SelectedIndex == 1)
                        cboBox_GraphicsSwithc.SelectedIndex = 0;
                    else
                        cboBox_GraphicsSwithc.SelectedIndex = 1;
                }
                bool_Graphics_switch = false;
            }

            
        }
        private void ChkBox_obnenex_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            // When on, the profile is sent 1-based so that 0 can mean off. For example, index 2
            // (WOW) is sent as "Obnenex;3".
            Thread_Set.Start(string.Join(";", new string[] { "Obnenex", IsOn_Obnenex ? (SelectedIndex_Obnenex + 1).ToString() : "0" }));
        }
        /// <summary>
        /// This handler is attached only when existsObnenex was true in Initialize. Unlike the
        /// checkbox, it sends the 0-based index as it is: index 2 is sent as "Obnenex;2".
        /// </summary>
        private void CboBox_obnenex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!cboBox_obnenex.IsEnabled || !cboBox_obnenex.IsLoaded || IsInitalizing) return;
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", new object[] { "Obnenex", SelectedIndex_Obnenex }));
        }

        public void ChkBox_webcam_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            // The bool is sent as 1 or 0, so the request becomes "Set;WebCam;1" or "Set;WebCam;0".
            Thread_Set.Start(string.Join(";", new object[] { "WebCam", IsOn_Webcam ? 1 : 0 }));
        }

        private void ChkBox_winKey_Click(object sender, RoutedEventArgs e)
        {
            var CMD_GeneralSettings_NativeKeyDown = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x02 };
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", new object[] { "WinKey", IsOn_WinKey ? 1 : 0 }));
        }

        private void ChkBox_qc3_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            // Here the bool itself is joined, so the value goes out as its text form, for example
            // "Set;QC3_s3s4;True", not 1 or 0.
            Thread_Set.Start(string.Join(";", new object[] { "QC3_s3s4", IsOn_QC3 }));
        }

        private void ChkBox_OD_Click(object sender, RoutedEventArgs e)
        {
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", new object[] { "OD", IsOn_OD ? 1 : 0 }));
        }
        private void CboBox_qc3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!cboBox_qc3.IsEnabled || !cboBox_qc3.IsLoaded || IsInitalizing) return;
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", new object[] { "QC3", SelectedIndex_QC3 }));

            // Waits 300 ms on the UI thread so the Set has time to apply, then reads QC3 back.
            // Only a reply of 2 shows battery_Mode; any other value hides it.
            Thread.Sleep(300);
            int result = GetCurrentStatus("QC3");
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (result > 0)
                {
                    if (result == 2)
                    {
                        battery_Mode.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        battery_Mode.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    battery_Mode.Visibility = Visibility.Hidden;
                }
            }));
        }
        private void ChkBox_switch_Click(object sender, RoutedEventArgs e)
        {
            // The label follows the checkbox state at click time, while the value sent comes from
            // IsOn_SwitchFnWin.
            if (uxApplyCB1.IsChecked == true)
            {
                uxApplyCB1.Content = "Function Key on the left, Windows Key on the right";
            }
            else
            {
                uxApplyCB1.Content = "Windows Key on the left, Function Key on the right";
            }
            IsChangingStatus = true;
            Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
            Thread_Set.Start(string.Join(";", new object[] { "SwitchFnWin", IsOn_SwitchFnWin ? 1 : 0 }));
        }

        private void Btn_HDR_Click(object sender, RoutedEventArgs e)
        {
            CC_Display();
        }
        
        /// <summary>
        /// This is a static two-byte prefix. SendGeneralSettings resizes this same array for each
        /// request, so its length after the first two bytes varies from call to call.
        /// </summary>
        private static byte[] CMD_GeneralSettings = new byte[] { 0, 19 };

        /// <summary>
        /// Sends one general-settings request through CMD_GeneralSettings and returns the reply.
        /// Resizing first keeps the two prefix bytes, and the copy then overwrites everything
        /// after them with this payload. The lock keeps resize, copy and send of the shared static
        /// buffer together.
        /// </summary>
        private static byte[] SendGeneralSettings(byte[] payload)
        {
            lock (syncObject)
            {
                Array.Resize(ref CMD_GeneralSettings, 2 + payload.Length);
                Array.Copy(payload, 0, CMD_GeneralSettings, 2, payload.Length);
                return C_Client.SendData(CS_CommonAPI.DataCenter.ComponentID, CMD_GeneralSettings);
            }
        }

        /// <summary>
        /// Only the first load writes this, and only ever to true. It is handed to the graphics
        /// dialog as its VGAType.
        /// </summary>
        private bool VGA_Type = false;

        /// <summary>
        /// Opens the Windows Settings display page through the WinRT launcher URI
        /// "ms-settings:display".
        /// </summary>
        private async void launchDisplay()
        {
            await Windows.System.Launcher.LaunchUriAsync(new System.Uri("ms-settings:display"));
        }

        /// <summary>
        /// Queues the launch on the dispatcher, so the launch does not run inside the click
        /// handler.
        /// </summary>
        public void CC_Display()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                launchDisplay();
            }));
        }
        /// <summary>
        /// Each call starts a new thread that rereads every state through FirstLoadingUI, setting
        /// IsInitalizing while it runs.
        /// </summary>
        public void CheckStatus()
        {
            Thread_FirstUI = new Thread(new ThreadStart(FirstLoadingUI));
            Thread_FirstUI.Start();
        }
    }
}
