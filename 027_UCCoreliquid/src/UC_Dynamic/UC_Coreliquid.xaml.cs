/*
 * Hosts the device page for this component. It asks the component service, through
 * C_Client.SendData with DataCenter.ComponentID, which of three device families is connected: the
 * S family first, then X, then the generic one. It then loads the matching MainWindow_S,
 * MainWindow_X or MainWindow into Cv_MainPage. MainEntry must run first: it records this instance
 * in MainData.main_entry, reports support to the main UI and starts a WMI registry watcher on the
 * IsConnected value. InitFeatures is the shared state, 1 when a device is usable and 2 when not,
 * and each change is sent to "MainUI" as byte 8 of MainData.CMD_Show_Coreliquid. A background
 * thread per family asks the active window to refresh about once a second, and USB arrival and
 * removal events start or abort that thread.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Management;
using System.Xml.Serialization;
using System.IO.Ports;
using System.Runtime.Serialization.Json;
using System.Threading;
using ControlzEx.Theming;
using Component_Coreliquid;
using System.Timers;
using static Component_Coreliquid.MainDefine;
using Microsoft.Win32;
using System.Diagnostics.Eventing.Reader;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;
using Microsoft.WindowsAPICodePack.Shell;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Interop;

namespace UC_Dynamic 
{
    /// <summary>
    /// UC_Coreliquid.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Coreliquid : UserControl
    {
        /// <summary>
        /// Refresh loop started by ProcessLoading or the USB arrival handler; the removal handler
        /// aborts it through DataCenter._Coreliquid and sets that reference to null.
        /// </summary>
        public Thread Thread_Timer;
        /// <summary>
        /// Component ID of the module whose Component text contains "Power Supply Unit"; it stays 0
        /// until GetPSUInfo finds one, and 0 makes GetPSUInfo do nothing further.
        /// </summary>
        private int psuID;
        public System.Timers.Timer _PSUtimerMonitor;
        private delegate void UpdateDeviceInfoUIDispatcherDelegate();
        /// <summary>
        /// Inserted into the registry key path that StartWatcher's WMI query watches.
        /// </summary>
        public static string CenterType = "PELRAVEL Center";
        // 0: Support unsupport ; 1: Support; 2: Not support
        public int InitFeatures = 9999;
        /// <summary>
        /// Guards UserControl_Loaded, because WPF raises Loaded again each time the control is
        /// re-attached to a visual tree, while the device page must be built only once.
        /// </summary>
        bool bFirstLoad = true;
        /// <summary>
        /// Stays -1 until ProcessLoading receives a non-zero model series byte.
        /// </summary>
        public int ModelSeries = -1;

        /// <summary>
        /// Language and style dictionaries are merged before InitializeComponent so that resource
        /// lookups made while the XAML loads can already find them; the current temperature unit is
        /// then copied from the platform info.
        /// </summary>
        public UC_Coreliquid()
        {
            SetLanguageDictionary();
            InitializeComponent();
            DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
        }

        /// <summary>
        /// Entry point for the host. The order matters: the instance is published in
        /// MainData.main_entry, CheckDevice overwrites InitFeatures with 1 or 2 and notifies the
        /// main UI, and only then is the registry watcher started. The returned value is therefore
        /// the result of the device probe, not the 1 set on the first line.
        /// </summary>
        public int MainEntry()
        {
            InitFeatures = 1;
            MainData.main_entry = this;
            CheckDevice();
            StartWatcher();
            return InitFeatures;
        }

        /// <summary>
        /// Probes the S, X and generic connection commands in that order and stops at the first
        /// whose reply starts with 1; InitFeatures becomes 2 only when none of the three does.
        /// Example: S replies {0}, X replies {1} → InitFeatures 1, and the generic command is never
        /// sent.
        /// </summary>
        private void CheckDevice()
        {
            // SendData returns the reply bytes; only the first byte is read, with 1 meaning
            // connected.
            byte[] bResult = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsSConnected);
            if (bResult[0] == 1)
            {
                InitFeatures = 1; // True
            }                
            else
            {
                bResult = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsXConnected);
                if (bResult[0] == 1)
                {
                    InitFeatures = 1; // True
                }
                else
                {
                    bResult = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsConnected);
                    if (bResult[0] == 1)
                        InitFeatures = 1; // True
                    else
                        InitFeatures = 2; // False
                }
            }


            // Sent message to notify UI
            byte[] param = { Convert.ToByte(InitFeatures) };
            // Array.Resize keeps the first eight bytes of the shared command and sets its length
            // to nine, dropping any longer tail, so the status byte lands at index 8. Example:
            // InitFeatures 2 gives a nine-byte message ending in 2. The static array is changed in
            // place and reused by every later notification.
            Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + param.Length);
            Array.Copy(param, 0, MainData.CMD_Show_Coreliquid, 8, param.Length);
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
        }

        /// <summary>
        /// Subscribes to WMI RegistryValueChangeEvent for the IsConnected value under this
        /// component's key. Any exception from building or starting the watcher is only logged, so
        /// ConnectedWatcher may stay null or unstarted; StopWatcher tolerates a null watcher.
        /// </summary>
        public void StartWatcher()
        {
            DataCenter.Print("OnStart");
            //IsConnected
            try
            {
                // WQL string literals need each backslash in KeyPath doubled, which is why each
                // separator is written as four backslashes in the C# source.
                WqlEventQuery query = new("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\" + CenterType + "\\\\Component\\\\" + "Coreliquid" + "' AND ValueName='IsConnected'");
                this.ConnectedWatcher = new ManagementEventWatcher(query);
                this.ConnectedWatcher.EventArrived += new EventArrivedEventHandler(this.ConnectedWatcher_EventArrived);

                // After Start, EventArrived is raised asynchronously on a WMI worker thread, not
                // on the UI thread.
                this.ConnectedWatcher.Start();
            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.ToString());
            }
        }

        /// <summary>
        /// Last interpreted IsConnected state, set by the watcher handler.
        /// </summary>
        private bool bConnectedS = false;
        private ManagementEventWatcher ConnectedWatcher;

        /// <summary>
        /// The WMI event carries no value, so the handler re-reads IsConnected from the registry
        /// itself; a missing value leaves InitFeatures unchanged and sends nothing to the main UI.
        /// </summary>
        private void ConnectedWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            DataCenter.Print("ConnectedWatcher_EventArrived");
            // RegistryReadValue defaults to the 32-bit view, which on 64-bit Windows redirects
            // SOFTWARE to the WOW6432Node branch that the WMI query names.
            object oConnectedS = RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\" + DataCenter.ComponentName, "IsConnected");
            if (oConnectedS == null)
            {
                DataCenter.Print("Not found the key >> \"IsConnected\"");
                return;
            }            

            // Switch UI here...
            DataCenter.Print("Find key \"IsConnected\"");
            
            // Convert.ToInt32 handles the boxed registry value whether it comes back as a DWORD or
            // as a numeric string.
            int iConnectedS = Convert.ToInt32(oConnectedS);
            DataCenter.Print(">> IsConnected value: " + iConnectedS.ToString());

            // Only 1 through 98 count as connected; 0, negatives and 99 or more mean disconnected.
            // Example: 3 → show the page, 99 → hide it.
            bConnectedS = iConnectedS >= 99 || iConnectedS <= 0 ? false : true;

            // Both branches rebuild the same nine-byte command and differ only in the status byte:
            // 1 shows the page and 2 hides it.
            if (bConnectedS)
            {
                DataCenter.Print("Display Coreliquid");
                InitFeatures = 1;
                byte[] param = { Convert.ToByte(InitFeatures) };
                Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + param.Length);
                Array.Copy(param, 0, MainData.CMD_Show_Coreliquid, 8, param.Length);
                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
            }
            else
            {
                DataCenter.Print("Hide Coreliquid");
                InitFeatures = 2;
                byte[] param = { Convert.ToByte(InitFeatures) };
                Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + param.Length);
                Array.Copy(param, 0, MainData.CMD_Show_Coreliquid, 8, param.Length);
                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
            }
        }

        /// <summary>
        /// Unsubscribes, disposes and clears the watcher; a second call finds null and does
        /// nothing. Exceptions are logged, not rethrown.
        /// </summary>
        public void StopWatcher()
        {
            DataCenter.Print("Stop Watcher");

            try
            {
                if (this.ConnectedWatcher != null)
                {
                    this.ConnectedWatcher.EventArrived -= new EventArrivedEventHandler(this.ConnectedWatcher_EventArrived);
                    this.ConnectedWatcher.Dispose();
                    this.ConnectedWatcher = null;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the named value, or null when the subkey is missing, the value is absent, or
        /// opening throws. The subkey is opened read-only, and the view defaults to 32-bit.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey key = RegistryKey.OpenBaseKey(hKey, hKeyView);
                key = key.OpenSubKey(sRegPath, false);
                if (key != null)
                    return key.GetValue(sValueName);
                return null;
            }
            catch (Exception)
            {
            }
            return null;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (bFirstLoad)
            {
                ProcessLoading();
                // The flag is cleared only after ProcessLoading returns, so if ProcessLoading
                // throws, the flag stays set and the next Loaded event retries.
                bFirstLoad = false;
            }
        }
        /// <summary>
        /// Builds the page for the first family that reports connected, in the same S, X, generic
        /// order as CheckDevice. Each family found gets its window placed as the only child of
        /// Cv_MainPage and its own refresh thread. If none is connected, InitFeatures becomes 2 and
        /// no window or thread is created. The model series is queried afterwards whichever branch
        /// ran.
        /// </summary>
        private void ProcessLoading()
        {
            byte[] bResult = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsSConnected);
            if (bResult[0] == 1)
            {
                DataCenter.Print("S Series Initialized");
                // The LCD registry value is compared with a fixed string: a match sets
                // MainData.sS_SP to "/SP", and any other result sets it empty, before the window
                // is constructed.
                if(C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "S360 VID")== "1462")
                {
                    MainData.sS_SP = "/SP";
                }
                else
                {
                    MainData.sS_SP = "";
                }
                // The new window replaces whatever Cv_MainPage held and is also published in
                // MainData for the refresh loop, GetPSUInfo and the USB handler.
                MainData.main_window_s = new MainWindow_S();
                Cv_MainPage.Children.Clear();
                Cv_MainPage.Children.Add(MainData.main_window_s);
                // GetPSUInfo runs after the window exists because it shows or hides controls on
                // main_window_s or main_window_x and skips a window that is still null.
                GetPSUInfo();

                // IsBackground lets the process exit even though the refresh loop never returns on
                // its own.
                Thread_Timer = new Thread(new ThreadStart(ThreadUpdateUI_S));
                Thread_Timer.IsBackground = true;
                Thread_Timer.Start();
            }
            else
            {
                bResult = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsXConnected);
                if (bResult[0] == 1)
                {
                    DataCenter.Print("X Series Initialized");
                    if (C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "X360 VID") == "1462")
                    {
                        MainData.sS_SP = "/SP";
                    }
                    else
                    {
                        MainData.sS_SP = "";
                    }
                    MainData.main_window_x = new MainWindow_X();
                    Cv_MainPage.Children.Clear();
                    Cv_MainPage.Children.Add(MainData.main_window_x);
                    GetPSUInfo();

                    Thread_Timer = new Thread(new ThreadStart(ThreadUpdateUI_X));
                    Thread_Timer.IsBackground = true;
                    Thread_Timer.Start();
                }
                else
                {
                    bResult = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsConnected);
                    if (bResult[0] == 1)
                    {
                        DataCenter.Print("K Series Initialized");

                        // This zeroing is overwritten straight away by the next reply.
                        bResult[0] = 0;

                        // Check model index
                        bResult = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetModelIndex);
                        // Only the generic family records a model index; the S and X branches do
                        // not send this command.
                        MainData.ModelIndex = bResult[0];

                        MainData.main_window = new MainWindow();
                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(MainData.main_window);

                        Thread_Timer = new Thread(new ThreadStart(ThreadUpdateUI));
                        Thread_Timer.IsBackground = true;
                        Thread_Timer.Start();
                    }
                    else
                    {
                        // Send init message to main.dll
                        InitFeatures = 2;
                    }
                }
            }

            bResult = new byte[0];
            // A first reply byte of 0 is treated as failure and leaves ModelSeries at its previous
            // value, which is -1 on first load. Example: a reply of {5} sets ModelSeries to 5.
            bResult = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetModelSeries);
            if (bResult[0] != 0)
            {
                ModelSeries = Convert.ToInt32(bResult[0]);                 
                DataCenter.Print("Recive model serives is: " + ModelSeries.ToString());                
            }
            else
            {
                DataCenter.Print("Recive model series fail");
            }
        }

        /// <summary>
        /// Replaces this assembly's language and style dictionaries in the application-wide
        /// resources with ones chosen from DataCenter.PlatformInfo.
        /// </summary>
        private void SetLanguageDictionary()
        {
            List<ResourceDictionary> dictionaryList = new();

            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                // Matches every merged dictionary loaded from this assembly's pack URI, so
                // repeated calls remove earlier language and style dictionaries instead of
                // stacking them. The removal runs in a second loop because the collection can't be
                // changed while it is being enumerated.
                if (dictionary.Source != null && dictionary.Source.ToString().Contains("pack://application:,,,/" + "UC_Coreliquid" + ";" + "Component" + "/"))
                {
                    dictionaryList.Add(dictionary);
                }
            }

            for (int count = 0 ; count < dictionaryList.Count ; count++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(dictionaryList[count]);
            }

            //set resource by LCID
            ResourceDictionary langRd = new ResourceDictionary();
            try
            {
                // The file name is the display LCID; for example, an LCID of 1041 loads
                // Langs/1041.xaml. If assigning this source throws, the 1033 file is tried; if
                // that also throws, Source stays null and no language dictionary is added.
                langRd.Source = new Uri(string.Format("pack://application:,,,/" + "UC_Coreliquid" + ";" + "Component" + "/Langs/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    langRd.Source = new Uri("pack://application:,,,/" + "UC_Coreliquid" + ";" + "Component" + "/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {

                }
            }
            if (langRd.Source != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(langRd);
            }


            ResourceDictionary styleRd = new ResourceDictionary();
            //set resource by Platform
            try
            {
                // UI_Platform values 1 to 4 each select one style file. Any other value leaves
                // Source unset, and an empty dictionary is still merged below. If assigning a
                // selected file throws, Gaming.xaml is used instead.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                        styleRd.Source = new Uri(string.Format("pack://application:,,,/" + "UC_Coreliquid" + ";" + "Component" + "/Resources/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 2:
                        styleRd.Source = new Uri(string.Format("pack://application:,,,/" + "UC_Coreliquid" + ";" + "Component" + "/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 3:
                        styleRd.Source = new Uri(string.Format("pack://application:,,,/" + "UC_Coreliquid" + ";" + "Component" + "/Resources/EVA_Gaming.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 4:
                        styleRd.Source = new Uri(string.Format("pack://application:,,,/" + "UC_Coreliquid" + ";" + "Component" + "/Resources/EVA_CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        break;
                }
                
            }
            catch (Exception)
            {
                styleRd.Source = new Uri("pack://application:,,,/" + "UC_Coreliquid" + ";" + "Component" + "/Resources/Gaming.xaml", UriKind.RelativeOrAbsolute); ;
            }
            Application.Current.Resources.MergedDictionaries.Add(styleRd);
        }

        /// <summary>
        /// Loops without an exit condition. Each pass posts main_window.ThreadUpdateUI to that
        /// window's dispatcher, because WPF controls may only be touched on the thread that owns
        /// them, and then waits about one second. While main_window is null a pass does nothing, so
        /// the loop may start before the window exists.
        /// </summary>
        public void ThreadUpdateUI()
        {
            DataCenter.Print("ThreadUpdateUI K Start");
            while (true)
            {                
                if (MainData.main_window != null)
                {
                    MainData.main_window.Dispatcher.BeginInvoke((new Action(() =>
                    {
                        MainData.main_window.ThreadUpdateUI();
                    })));
                }

                // A thread joining itself can never finish, so this call simply returns after the
                // 1000 ms timeout and works as a one-second pause.
                Thread.CurrentThread.Join(1000);
            }
        }

        /// <summary>
        /// Same one-second refresh loop as ThreadUpdateUI, driving main_window_s instead.
        /// </summary>
        public void ThreadUpdateUI_S()
        {
            DataCenter.Print("ThreadUpdateUI S Start");
            while (true)
            {                
                if (MainData.main_window_s != null)
                {
                    MainData.main_window_s.Dispatcher.BeginInvoke((new Action(() =>
                    {
                        MainData.main_window_s.ThreadUpdateUI();
                    })));
                }

                Thread.CurrentThread.Join(1000);
            }
        }

        /// <summary>
        /// Same one-second refresh loop as ThreadUpdateUI, driving main_window_x instead.
        /// </summary>
        public void ThreadUpdateUI_X()
        {
            DataCenter.Print("ThreadUpdateUI X Start");
            while (true)
            {                
                if (MainData.main_window_x != null)
                {
                    MainData.main_window_x.Dispatcher.BeginInvoke((new Action(() =>
                    {
                        MainData.main_window_x.ThreadUpdateUI();
                    })));
                }

                Thread.CurrentThread.Join(1000);
            }
        }

        /// <summary>
        /// Receives a WMI event class name and a device ID string, and acts only when the ID
        /// contains one of the listed pairs of substrings. On arrival, a device is taken up only
        /// when InitFeatures is 2. All three connection commands are sent, but an S reply wins over
        /// X, and X wins over the generic one. On removal while InitFeatures is 1, the refresh
        /// thread is aborted and the main UI is told to hide the page. Windows are not cleared on
        /// removal, so a later arrival reuses an existing window and only restarts the thread.
        /// </summary>
        public void USBEventWatcher_EventArrived(string action, string ID)
        {
            if (ID.IndexOf("B130") > -1 && ID.IndexOf("0DB0") > -1 ||
                ID.IndexOf("75B6") > -1 && ID.IndexOf("0DB0") > -1 || 
                ID.IndexOf("9BA6") > -1 && ID.IndexOf("0DB0") > -1 ||
                ID.IndexOf("5259") > -1 && ID.IndexOf("0DB0") > -1 ||
                ID.IndexOf("C7B2") > -1 && ID.IndexOf("0DB0") > -1 ||
                ID.IndexOf("6A10") > -1 && ID.IndexOf("0DB0") > -1 ||
                ID.IndexOf("C7B2") > -1 && ID.IndexOf("0DB0") > -1 ||
                ID.IndexOf("9BA6") > -1 && ID.IndexOf("1462") > -1 ||
                ID.IndexOf("C7B2") > -1 && ID.IndexOf("1462") > -1)

            {
                // __InstanceCreationEvent and __InstanceDeletionEvent are the WMI intrinsic event
                // class names for an instance being added or removed.
                if (action == "__InstanceCreationEvent")
                {
                    byte[] bDataRecived1 = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsConnected);
                    byte[] bDataRecived2 = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsSConnected);
                    byte[] bDataRecived3 = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsXConnected);
                    // Requiring InitFeatures == 2 makes a repeated arrival while already supported
                    // do nothing. Example: S reply {1} with InitFeatures 2 → switch to the S page;
                    // the same reply with InitFeatures 1 → no change.
                    if (bDataRecived2[0] == 1 && InitFeatures == 2)
                    {
                        InitFeatures = 1;
                        if (MainData.main_window_s == null)
                        {
                            // Window creation is posted to the application dispatcher because this
                            // handler may run off the UI thread. It runs later, so the refresh
                            // thread started below can tick before main_window_s exists, which its
                            // null check tolerates.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke((new Action(() =>
                            {
                                if (C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "S360 VID") == "1462")
                                {
                                    MainData.sS_SP = "/SP";
                                }
                                else
                                {
                                    MainData.sS_SP = "";
                                }
                                MainData.main_window_s = new MainWindow_S();
                                Cv_MainPage.Children.Clear();
                                Cv_MainPage.Children.Add(MainData.main_window_s);
                            })));
                        }

                        // A new thread is started only when the thread recorded on
                        // DataCenter._Coreliquid is null or no longer alive; the new one is stored
                        // in this instance's Thread_Timer.
                        if (DataCenter._Coreliquid.Thread_Timer == null || !DataCenter._Coreliquid.Thread_Timer.IsAlive)
                        {
                            Thread_Timer = new Thread(new ThreadStart(ThreadUpdateUI_S));
                            Thread_Timer.IsBackground = true;
                            Thread_Timer.Start();
                        }

                        byte[] param = { Convert.ToByte(InitFeatures) };
                        Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + param.Length);
                        Array.Copy(param, 0, MainData.CMD_Show_Coreliquid, 8, param.Length);
                        // bSupportUI mirrors InitFeatures: it is true only for 1.
                        DataCenter.bSupportUI = InitFeatures == 1 ? true : false;
                        DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
                    }
                    else if (bDataRecived3[0] == 1 && InitFeatures == 2)
                    {
                        InitFeatures = 1;
                        if (MainData.main_window_x == null)
                        {
                            // Same deferred creation as the S branch; the registry compare chooses
                            // sS_SP for the X window.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke((new Action(() =>
                            {
                                if (C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "X360 VID") == "1462")
                                {
                                    MainData.sS_SP = "/SP";
                                }
                                else
                                {
                                    MainData.sS_SP = "";
                                }
                                MainData.main_window_x = new MainWindow_X();
                                Cv_MainPage.Children.Clear();
                                Cv_MainPage.Children.Add(MainData.main_window_x);
                            })));
                        }

                        if (DataCenter._Coreliquid.Thread_Timer == null || !DataCenter._Coreliquid.Thread_Timer.IsAlive)
                        {
                            Thread_Timer = new Thread(new ThreadStart(ThreadUpdateUI_X));
                            Thread_Timer.IsBackground = true;
                            Thread_Timer.Start();
                        }

                        byte[] param = { Convert.ToByte(InitFeatures) };
                        Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + param.Length);
                        Array.Copy(param, 0, MainData.CMD_Show_Coreliquid, 8, param.Length);
                        DataCenter.bSupportUI = InitFeatures == 1 ? true : false;
                        DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
                    }
                    else if (bDataRecived1[0] == 1 && InitFeatures == 2)
                    {
                        InitFeatures = 1;
                        if (MainData.main_window == null)
                        {
                            // The generic window needs no sS_SP choice; only the window itself is
                            // created and placed.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke((new Action(() =>
                            {
                                MainData.main_window = new MainWindow();
                                Cv_MainPage.Children.Clear();
                                Cv_MainPage.Children.Add(MainData.main_window);
                            })));                            
                        }

                        if (DataCenter._Coreliquid.Thread_Timer == null || !DataCenter._Coreliquid.Thread_Timer.IsAlive)
                        {
                            Thread_Timer = new Thread(new ThreadStart(ThreadUpdateUI));
                            Thread_Timer.IsBackground = true;
                            Thread_Timer.Start();
                        }

                        byte[] param = { Convert.ToByte(InitFeatures) };
                        Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + param.Length);
                        Array.Copy(param, 0, MainData.CMD_Show_Coreliquid, 8, param.Length);
                        DataCenter.bSupportUI = InitFeatures == 1 ? true : false;
                        DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
                    }
                }
                else if (action == "__InstanceDeletionEvent")
                {
                    // Only a supported state is torn down; a removal while InitFeatures is 2 or
                    // 9999 changes nothing and sends nothing.
                    if (InitFeatures == 1)
                    {
                        // Kill thread
                        if (DataCenter._Coreliquid.Thread_Timer != null && DataCenter._Coreliquid.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                        {
                            // The thread is aborted only if it exists and has not already stopped.
                            // The reference is then cleared so that the next arrival sees null and
                            // starts a fresh loop.
                            DataCenter._Coreliquid.Thread_Timer.Abort();
                            DataCenter._Coreliquid.Thread_Timer = null;
                        }

                        // Status 2 tells the main UI to hide the page, and bSupportUI becomes
                        // false.
                        InitFeatures = 2;     
                        byte[] param = { Convert.ToByte(InitFeatures) };
                        Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + param.Length);
                        Array.Copy(param, 0, MainData.CMD_Show_Coreliquid, 8, param.Length);
                        DataCenter.bSupportUI = InitFeatures == 1 ? true : false;
                        DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
                    }
                }
            }            
        }

        /// <summary>
        /// Finds the power supply module among the platform modules and asks it for its settings.
        /// The reply is used only as a connected or not-connected signal to show or hide the PSU
        /// controls on the S or X window. The S window is checked first, and the generic window is
        /// not touched. Because it changes controls directly, it is expected to run on the UI
        /// thread, as it does from ProcessLoading.
        /// </summary>
        public void GetPSUInfo()
        {
            // The loop does not stop at the first match, so the last module whose Component text
            // contains the phrase wins. When none matches, psuID keeps whatever value it already
            // had.
            for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Power Supply Unit"))
                {
                    psuID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                }
            }

            if (psuID != 0)
            {
                // The request is the ASCII bytes of the command text. The reply is decoded as
                // UTF-8 and compared exactly with "Not connected device", so any other reply,
                // including an empty one, counts as connected.
                byte[] ModelName = Encoding.ASCII.GetBytes("GetPSUSetting");

                byte[] sendData = C_Client.SendData(psuID, ModelName);
                string GetPSUString = Encoding.UTF8.GetString(sendData);
                if (GetPSUString != "Not connected device")
                {
                    if (MainData.main_window_s != null)
                    {
                        MainData.main_window_s.gr_PSU_Block.Visibility = System.Windows.Visibility.Visible;
                        MainData.main_window_s.ckbFanSpeed_GISmart.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if(MainData.main_window_x != null)
                    {
                        MainData.main_window_x.gr_PSU_Block.Visibility = System.Windows.Visibility.Visible;
                        MainData.main_window_x.ckbFanSpeed_GISmart.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    if (MainData.main_window_s != null)
                    {
                        MainData.main_window_s.gr_PSU_Block.Visibility = System.Windows.Visibility.Collapsed;
                        MainData.main_window_s.ckbFanSpeed_GISmart.Visibility = System.Windows.Visibility.Collapsed;
                        // The monitor selection is reset only when a PSU-related item was checked,
                        // since their controls have just been collapsed; otherwise the user's
                        // current choice is kept.
                        if (MainData.main_window_s.ckbFanSpeed_GISmart.IsChecked == true
                            || MainData.main_window_s.ckbPSU_PSUTemperature.IsChecked == true
                            || MainData.main_window_s.ckbPSU_PSUOutputWattage.IsChecked == true
                            || MainData.main_window_s.ckbPSU_PSUEffeciency.IsChecked == true
                            )
                        {
                            MainData.main_window_s.ckbCPU_Temperature.IsChecked = true;
                            MainData.main_window_s.ckbFanSpeed_GISmart.IsChecked = false;
                            MainData.main_window_s.ckbPSU_PSUTemperature.IsChecked = false;
                            MainData.main_window_s.ckbPSU_PSUOutputWattage.IsChecked = false;
                            MainData.main_window_s.ckbPSU_PSUEffeciency.IsChecked = false;
                            DataCenter.Print("Set HW Monitor setting as default");
                            // The same fixed list is written to the registry and to both
                            // check_list and temp_check_list, so the stored setting, the live
                            // selection and its working copy agree. SetShowSHWMonitor then applies
                            // it with the window's current design index.
                            MainData.SetRegKey("Component\\Coreliquid\\LCD", "HM_list", "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0", RegistryValueKind.String);
                            MainData.main_window_s.check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                            MainData.main_window_s.temp_check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                            MainData.main_window_s.ckbCPU_Temperature.IsChecked = true;
                            MainData.main_window_s.ckbFanSpeed_Pump.IsChecked = true;
                            MainData.main_window_s.ckbFanSpeed_Radiator.IsChecked = true;
                            MainData.main_window_s.ckbCPU_Frequency.IsChecked = false;
                            MainData.main_window_s.ckbCPU_Usage.IsChecked = false;
                            MainData.main_window_s.ckbGPU_Frequency.IsChecked = false;
                            MainData.main_window_s.ckbGPU_Temperature.IsChecked = false;
                            MainData.main_window_s.ckbGPU_Usage.IsChecked = false;
                            MainData.main_window_s.ckbMore_LiquidTemperature.IsChecked = false;
                            MainData.main_window_s.ckbMore_FPS.IsChecked = false;
                            MainData.main_window_s.ckbFanSpeed_WaterBlock.IsChecked = false;
                            MainData.main_window_s.ckbPSU_PSUEffeciency.IsChecked = false;
                            MainData.SetShowSHWMonitor(MainData.main_window_s.check_list, MainData.main_window_s.CurrentHWDesignIndex.ToString());
                        }
                    }
                    else if (MainData.main_window_x != null)
                    {
                        // Same hide-and-reset sequence as the S branch, applied to main_window_x.
                        MainData.main_window_x.gr_PSU_Block.Visibility = System.Windows.Visibility.Collapsed;
                        MainData.main_window_x.ckbFanSpeed_GISmart.Visibility = System.Windows.Visibility.Collapsed;
                        if (MainData.main_window_x.ckbFanSpeed_GISmart.IsChecked == true
                            || MainData.main_window_x.ckbPSU_PSUTemperature.IsChecked == true
                            || MainData.main_window_x.ckbPSU_PSUOutputWattage.IsChecked == true
                            || MainData.main_window_x.ckbPSU_PSUEffeciency.IsChecked == true
                            )
                        {
                            MainData.main_window_x.ckbCPU_Temperature.IsChecked = true;
                            MainData.main_window_x.ckbFanSpeed_GISmart.IsChecked = false;
                            MainData.main_window_x.ckbPSU_PSUTemperature.IsChecked = false;
                            MainData.main_window_x.ckbPSU_PSUOutputWattage.IsChecked = false;
                            MainData.main_window_x.ckbPSU_PSUEffeciency.IsChecked = false;
                            DataCenter.Print("Set HW Monitor setting as default");
                            MainData.SetRegKey("Component\\Coreliquid\\LCD", "HM_list", "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0", RegistryValueKind.String);
                            MainData.main_window_x.check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                            MainData.main_window_x.temp_check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                            MainData.main_window_x.ckbCPU_Temperature.IsChecked = true;
                            MainData.main_window_x.ckbFanSpeed_Pump.IsChecked = true;
                            MainData.main_window_x.ckbFanSpeed_Radiator.IsChecked = true;
                            MainData.main_window_x.ckbCPU_Frequency.IsChecked = false;
                            MainData.main_window_x.ckbCPU_Usage.IsChecked = false;
                            MainData.main_window_x.ckbGPU_Frequency.IsChecked = false;
                            MainData.main_window_x.ckbGPU_Temperature.IsChecked = false;
                            MainData.main_window_x.ckbGPU_Usage.IsChecked = false;
                            MainData.main_window_x.ckbMore_LiquidTemperature.IsChecked = false;
                            MainData.main_window_x.ckbMore_FPS.IsChecked = false;
                            MainData.main_window_x.ckbFanSpeed_WaterBlock.IsChecked = false;
                            MainData.main_window_x.ckbPSU_PSUEffeciency.IsChecked = false;
                            MainData.SetShowSHWMonitor(MainData.main_window_x.check_list, MainData.main_window_x.CurrentHWDesignIndex.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-issues ShowUserImage for the currently selected gallery item, but only when the S or
        /// X window has a visible LCD_Video with a source. S is checked before X, and if neither
        /// qualifies, the call only logs a message. S3 and S4 are the ACPI sleep and hibernate
        /// states.
        /// </summary>
        public void PlayVideoAfterS3S4()
        {
            if (MainData.main_window_s != null && MainData.main_window_s.LCD_Video != null && MainData.main_window_s.LCD_Video.Visibility == Visibility.Visible && MainData.main_window_s.LCD_Video.Source != null)
            {
                try
                {
                    // Directions 1 and 3 use the horizontal gallery ("H", WrapPanelImgH), and
                    // every other value uses the vertical one ("V", WrapPanelImgV). The child at
                    // CurrentGifIndex supplies the file format and path. An index out of range or
                    // a child of another type throws, and the exception is caught and logged
                    // below.
                    switch (MainData.main_window_s.Panel_DirectionSetting.CurrentDirection)
                    {
                        case 1:
                            {
                                MainData.main_window_s.ShowUserImage("H", MainData.main_window_s.CurrentGifIndex, ((UserControl_ImageVideoH)MainData.main_window_s.WrapPanelImgH.Children[MainData.main_window_s.CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoH)MainData.main_window_s.WrapPanelImgH.Children[MainData.main_window_s.CurrentGifIndex]).FilePath);
                            }
                            break;
                        case 3:
                            {
                                MainData.main_window_s.ShowUserImage("H", MainData.main_window_s.CurrentGifIndex, ((UserControl_ImageVideoH)MainData.main_window_s.WrapPanelImgH.Children[MainData.main_window_s.CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoH)MainData.main_window_s.WrapPanelImgH.Children[MainData.main_window_s.CurrentGifIndex]).FilePath);
                            }
                            break;
                        default:
                            {
                                MainData.main_window_s.ShowUserImage("V", MainData.main_window_s.CurrentGifIndex, ((UserControl_ImageVideoV)MainData.main_window_s.WrapPanelImgV.Children[MainData.main_window_s.CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoV)MainData.main_window_s.WrapPanelImgV.Children[MainData.main_window_s.CurrentGifIndex]).FilePath);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print(ex.ToString());
                }
            }
            else if(MainData.main_window_x != null && MainData.main_window_x.LCD_Video != null && MainData.main_window_x.LCD_Video.Visibility == Visibility.Visible && MainData.main_window_x.LCD_Video.Source != null)
            {
                try
                {
                    // Same direction-based choice between the H and V galleries as the S branch,
                    // read from main_window_x.
                    switch (MainData.main_window_x.Panel_DirectionSetting.CurrentDirection)
                    {
                        case 1:
                            {
                                MainData.main_window_x.ShowUserImage("H", MainData.main_window_x.CurrentGifIndex, ((UserControl_ImageVideoH)MainData.main_window_x.WrapPanelImgH.Children[MainData.main_window_x.CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoH)MainData.main_window_x.WrapPanelImgH.Children[MainData.main_window_x.CurrentGifIndex]).FilePath);
                            }
                            break;
                        case 3:
                            {
                                MainData.main_window_x.ShowUserImage("H", MainData.main_window_x.CurrentGifIndex, ((UserControl_ImageVideoH)MainData.main_window_x.WrapPanelImgH.Children[MainData.main_window_x.CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoH)MainData.main_window_x.WrapPanelImgH.Children[MainData.main_window_x.CurrentGifIndex]).FilePath);
                            }
                            break;
                        default:
                            {
                                MainData.main_window_x.ShowUserImage("V", MainData.main_window_x.CurrentGifIndex, ((UserControl_ImageVideoV)MainData.main_window_x.WrapPanelImgV.Children[MainData.main_window_x.CurrentGifIndex]).FileFormat, ((UserControl_ImageVideoV)MainData.main_window_x.WrapPanelImgV.Children[MainData.main_window_x.CurrentGifIndex]).FilePath);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print(ex.ToString());
                }
            }
            else
            {
                DataCenter.Print("Play Video after S3S4 fail.");
            }
        }
    }
}
