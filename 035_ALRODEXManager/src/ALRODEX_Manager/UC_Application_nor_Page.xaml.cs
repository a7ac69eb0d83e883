/*
 * Shows network throughput and priority settings for each running application as a list of child
 * controls, refreshed once per second. A 1-second timer-thread tick asks a component for the
 * process list, rebuilds dicTotalApp with speeds from throughputApp, reapplies saved profile
 * settings, then blocks while the UI thread adds any missing child controls and redraws bars,
 * priorities and sort order. Profile data comes from a JSON INI value and an auto-set profile
 * file, loaded in the background at construction and reloaded when a watched registry value
 * changes to "1". The Reset and Set-All-AI buttons pause the tick, and whichever comes first, the
 * registry event or the 60-second ResetTimer, restarts it and hides the loading page once. The
 * dictionaries are shared, unlocked, by the timer thread, background tasks, the WMI event thread
 * and the UI thread.
 */
using cfos_obj;
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ALRODEX_Manager.Profile;
using Microsoft.Win32;

namespace ALRODEX_Manager
{
    public partial class UC_Application_nor_Page : UserControl
    {
        /// <summary>
        /// Owning window; each tick sends "get_Data" through its entry interface, and it is passed
        /// to every child control this page creates.
        /// </summary>
        private AlroDexMainWindow ThisMainWindow;
        /// <summary>
        /// Set during a tick when a process key was not yet in dicTotalApp; UpdateGraphicPathUI
        /// reads it to decide whether to create child controls and recompute the list height.
        /// </summary>
        private bool bNewProcessFlag;
        /// <summary>
        /// Taken with TryEnter in OnTimedEvent so that a tick arriving while the previous one is
        /// still running returns at once instead of queueing.
        /// </summary>
        private readonly object oTickLock = new object();
        /// <summary>
        /// Process key (the name as returned, e.g. "app.exe") mapped to its path. Cleared and
        /// refilled by GetTotalApplicationProcess on every tick; keys compare without case.
        /// </summary>
        private Dictionary<string, string> dicTotalProcess = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// One-second thread-pool timer driving OnTimedEvent. The constructor only creates it; it
        /// runs once OnRestEvent or ReloadPorfile_EventArrived enables it, and the click handlers
        /// disable it.
        /// </summary>
        public System.Timers.Timer AppTimer;

        /// <summary>
        /// Cap on how many processes GetTotalApplicationProcess copies per call. Each time the cap
        /// is reached it grows by 5 (10, 15, 20, ...) until it passes 100000, so the list fills in
        /// gradually over successive ticks.
        /// </summary>
        int DelayLoadCount = 10;
        /// <summary>
        /// -1 is the normal state in which ticks do work. bt_App_SetAllSwitch_Click sets 1 (reset)
        /// or 2 (all AI) while it runs and puts it back to -1 before returning.
        /// </summary>
        public int iStatusType = -1;

        /// <summary>
        /// Sixty-second fallback after a reset click: if no registry reload event has arrived by
        /// then, OnRestEvent re-enables the tick. It auto-repeats, but isToolResetDone makes later
        /// elapses do nothing until the next click.
        /// </summary>
        public System.Timers.Timer ResetTimer;
        /// <summary>
        /// Throughput per application, looked up each tick by process name without ".exe";
        /// ReceivedSpeed and SentSpeed are read as bytes per second and converted to Mbit/s in
        /// UpdateGraphicPathUI.
        /// </summary>
        public Dictionary<string, Counters> throughputApp = new Dictionary<string, Counters>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Every application ever seen, keyed by process key. Entries are added but never removed,
        /// so an exited process stays listed with zero speed. Child control N of
        /// Sv_Application_Childs belongs to entry N in this dictionary's enumeration order.
        /// </summary>
        private Dictionary<string, AppInfo> dicTotalApp = new Dictionary<string, AppInfo>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Scratch AppInfo rebuilt for each process in a tick; the new instance is what gets stored
        /// in dicTotalApp.
        /// </summary>
        private AppInfo obj_AppInfo = new AppInfo();


        /// <summary>
        /// False while a reset is pending. The first of OnRestEvent or the registry reload sets it
        /// true and sends the loading-page-off command, so that command goes out at most once per
        /// reset.
        /// </summary>
        bool isToolResetDone = false;
        /// <summary>
        /// Adapter speed in Mbit/s, used as both the cap and the full-scale value of the throughput
        /// bars. Set to 100 when the adapter reports a negative speed or the lookup throws.
        /// </summary>
        ulong adapterSpeed;

        /// <summary>
        /// Per-application settings from profile_json.cfg, keyed by appPathName; reapplied to
        /// dicTotalApp by loadDynamicProfileLoad.
        /// </summary>
        private Dictionary<string, AppInfo> dicProfileApp = new Dictionary<string, AppInfo>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Auto-set table used for applications whose profile entry has bAuto set; loaded from
        /// LanManager_Profile.dat, or from autoProfile defaults when that load fails.
        /// </summary>
        private Dictionary<string, AppInfo> dicAutoSetProfileApp = new Dictionary<string, AppInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// WMI watcher for changes to the LoadFile registry value; started when the page becomes
        /// visible and stopped when it is hidden.
        /// </summary>
        private ManagementEventWatcher porfileWatcher = null;

        /// <summary>
        /// Drives the marquee scrolling of long button text; replaced with a fresh timer on every
        /// mouse leave.
        /// </summary>
        DispatcherTimer readDataTimer = new DispatcherTimer();

        int tempdicTotalProcessCount = 0;

        /// <summary>
        /// Button text before scrolling began, restored on mouse leave.
        /// </summary>
        string tborig = "";
        /// <summary>
        /// Rotating copy of the button text that timer1_Tick shifts one character per step.
        /// </summary>
        string tbMarquee = "";
        /// <summary>
        /// Button whose text is currently scrolling; set on mouse enter and cleared on mouse leave.
        /// </summary>
        Button _tbTraget;

        /// <summary>
        /// Wires up timers, the registry watcher and the profile loads. Neither timer is started
        /// here; the watcher starts later in PriorityPage_Visible.
        /// </summary>
        public UC_Application_nor_Page(AlroDexMainWindow _MainWindow)
        {
            InitializeComponent();
            this.ThisMainWindow = _MainWindow;
            cb_SortBy.SelectedIndex = 0;
            // Runs off the UI thread so construction does not wait on the adapter scan and file
            // reads. The three calls run in this order, but concurrently with anything else
            // touching the same fields.
            _ = Task.Factory.StartNew(() =>
            {
                this.GetAdapterSpeed();
                this.setDynamicProfileLoad();
                this.AutoSetProfileload();
            });
            this.AppTimer = new System.Timers.Timer(1000d);
            this.AppTimer.Elapsed += new ElapsedEventHandler(this.OnTimedEvent);
            this.AppTimer.Interval = 1000d;

            // Built with a 60 s period; only the reset click handler starts it.
            this.ResetTimer = new System.Timers.Timer(60000d);
            this.ResetTimer.Elapsed += new ElapsedEventHandler(this.OnRestEvent);

            // WQL string literals treat backslash as an escape, so every backslash in the registry
            // root is doubled, e.g. "SOFTWARE\X" becomes "SOFTWARE\\X". The query fires on any
            // change to the LoadFile value under the NetTraffic key.
            WqlEventQuery query = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + DataCenter.PlatformInfo.Path_Reg_Root.Replace("\\", "\\\\") + @"\\Component\\LAN Manager\\NetTraffic' AND ValueName='LoadFile'");
            if (porfileWatcher == null)
            {
                porfileWatcher = new ManagementEventWatcher(query);
                porfileWatcher.EventArrived += ReloadPorfile_EventArrived;
            }

            // The motherboard model check that may swap the upload-limit caption runs only on
            // notebooks.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Notebook)
            {
                checkMBver();
            }
        }

        /// <summary>
        /// Thread-pool handler for AppTimer. Refreshes dicTotalApp from the process list and
        /// throughput data, then hands off to the UI thread for drawing.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            // A tick that starts while the previous one is still running is skipped.
            if (!System.Threading.Monitor.TryEnter(oTickLock))
            {
                return;
            }
            try
            {
            // Does nothing while the page is hidden or while a reset/all-AI click is being
            // processed.
            if (this.IsVisible && this.iStatusType == -1)
            {
                this.ThisMainWindow._UC_EntryInterface.SendToWebServer("get_Data");
                // Zeroing every known entry first means an application that is no longer in this
                // tick's process list shows 0 instead of its last speed.
                foreach (KeyValuePair<string, AppInfo> allValuePair in this.dicTotalApp)
                {
                    allValuePair.Value.CalSpeed_rx = 0.0;
                    allValuePair.Value.CalSpeed_tx = 0.0;
                }
                GetTotalApplicationProcess();
                this.bNewProcessFlag = false;
                for (int index = 0; index < this.dicTotalProcess.Count(); ++index)
                {
                    string key = this.dicTotalProcess.ElementAt(index).Key;

                    this.obj_AppInfo = new AppInfo();
                    key.Split('.');
                    // Removes every ".exe" in the key, e.g. "game.exe" becomes "game"; this short
                    // name is the display name and the throughputApp lookup key.
                    string str = key.Replace(".exe", "");
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        if (this.dicTotalProcess.ElementAt(index).Value != null)
                        {
                            this.obj_AppInfo.AppName = str;
                            this.obj_AppInfo.AppPath = this.dicTotalProcess.ElementAt(index).Value;
                            this.obj_AppInfo.AppDSCP = 0;

                            try
                            {
                                int num = -1;
                                // Linear case-insensitive search for the throughput entry; no
                                // match (num stays -1) gives zero speeds, e.g. a process that has
                                // not sent any traffic yet.
                                for (int index2 = 0; index2 < this.throughputApp.Count(); ++index2)
                                {
                                    if (this.throughputApp.ElementAt(index2).Key.ToLowerInvariant() == str.ToLowerInvariant())
                                    {
                                        num = index2;
                                        break;
                                    }
                                }
                                if (num > -1)
                                {
                                    this.obj_AppInfo.CalSpeed_rx = this.throughputApp.ElementAt(num).Value.ReceivedSpeed;
                                    this.obj_AppInfo.CalSpeed_tx = this.throughputApp.ElementAt(num).Value.SentSpeed;
                                }
                                else
                                {
                                    this.obj_AppInfo.CalSpeed_rx = 0.0;
                                    this.obj_AppInfo.CalSpeed_tx = 0.0;
                                }
                                // A new key appends an entry and flags that a child control is
                                // needed. An existing key gets a fresh AppInfo, which drops any
                                // profile settings applied earlier, so loadDynamicProfileLoad
                                // below must run again.
                                if (!this.dicTotalApp.ContainsKey(key))
                                {
                                    this.dicTotalApp.Add(key, this.obj_AppInfo);
                                    this.bNewProcessFlag = true;
                                }
                                else
                                {
                                    this.dicTotalApp.Remove(key);
                                    this.dicTotalApp.Add(key, this.obj_AppInfo);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // Reapplies DSCP, speed and throttle settings to the freshly rebuilt entries
                // before the UI reads them.
                this.loadDynamicProfileLoad();
                tempdicTotalProcessCount = dicTotalProcess.Count;
                // Invoke blocks this thread until the UI update finishes, so the lock stays held
                // and overlapping ticks are skipped meanwhile.
                base.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(this.UpdateGraphicPathUI));
            }
            }
            finally
            {
                // Released in finally so that an exception in the tick cannot block every later
                // tick.
                System.Threading.Monitor.Exit(oTickLock);
            }
        }

        /// <summary>
        /// Runs on a WMI event thread. Reads LoadFile from a fixed LocalMachine key in the 32-bit
        /// registry view; only the value "1" triggers a reload.
        /// </summary>
        private void ReloadPorfile_EventArrived(object sender, EventArrivedEventArgs e)
        {
            var tmpData = DataCenter.RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\LAN Manager\NetTraffic",
                                                                "LoadFile", RegistryView.Registry32);

            if (tmpData != null)
            {
                try
                {
                    if (tmpData.ToString() == "1")
                    {
                        // The tick is stopped while dicProfileApp is rebuilt so OnTimedEvent does
                        // not read it mid-update; after a 100 ms wait the profile is reloaded and
                        // the tick always restarts.
                        this.AppTimer.Stop();
                        _ = Task.Factory.StartNew(() =>
                        {
                            Thread.Sleep(100);
                            this.setDynamicProfileLoad();
                            // If a reset is pending, this event settles it first, so the later
                            // ResetTimer elapse does nothing.
                            if (!isToolResetDone)
                            {
                                isToolResetDone = true;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LanManager_CallDCv2_LoadingPage_Off);
                            }
                            this.AppTimer.Start();
                        });
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("ReloadPorfile_EventArrived exception: " + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Scans every adapter, and the last one that is up and either Ethernet or Wi-Fi decides
        /// the value. If none matches, adapterSpeed keeps its previous value, which starts at 0.
        /// </summary>
        private void GetAdapterSpeed()
        {
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus == OperationalStatus.Up)
                    {
                        if (nic.NetworkInterfaceType != NetworkInterfaceType.Ethernet && nic.NetworkInterfaceType != NetworkInterfaceType.Wireless80211) continue;

                        // NetworkInterface.Speed is in bits per second, so dividing by 1,000,000
                        // gives Mbit/s with integer truncation, e.g. 866,700,000 becomes 866.
                        long speedBps = nic.Speed;
                        if (speedBps < 0)
                            adapterSpeed = 100;
                        else
                            adapterSpeed = (System.UInt64)Convert.ToUInt64(speedBps / 1000000);
                    }
                }
            }
            catch (Exception ex)
            {
                adapterSpeed = 100;
                Log.LibLogWriter(ex.StackTrace ?? string.Empty, false);
            }
        }

        /// <summary>
        /// Runs on the UI thread for each tick. Adds controls for new entries, then walks the
        /// entries in the chosen sort order and updates each control's text, bar width, priority
        /// combo and vertical position.
        /// </summary>
        private void UpdateGraphicPathUI()
        {
            try
            {
                GetAdapterSpeed();
                bool flag = false;

                if (this.bNewProcessFlag)
                {
                    flag = true;
                    // Profile settings are applied again here so that the new child controls below
                    // are created with the current DSCP, throttle and speed flag.
                    this.loadDynamicProfileLoad();

                    // Creates controls only for entries past the current child count, e.g. 5
                    // children and 8 entries gives controls for entries 5, 6 and 7. This depends
                    // on new keys having been appended at the end of dicTotalApp.
                    for (int childsCount = this.Sv_Application_Childs.Children.Count; childsCount < this.dicTotalApp.Count; ++childsCount)
                    {
                        if (dicTotalApp.Count >= childsCount)
                        {
                            if (this.dicTotalApp.ElementAt(childsCount).Key != null)
                            {
                                if (this.dicTotalApp.ElementAt(childsCount).Key != "")
                                {
                                    string key = this.dicTotalApp.ElementAt(childsCount).Key;
                                    
                                    UC_Application_Child_nor t = new UC_Application_Child_nor(0, this.ThisMainWindow, key, this.dicTotalApp.ElementAt(childsCount).Value.AppPath, this.dicTotalApp.ElementAt(childsCount).Value.AppDSCP, this.dicTotalApp.ElementAt(childsCount).Value.throttleRateActionBitsPerSecond, this.dicTotalApp.ElementAt(childsCount).Value.bSpeed);
                                    // Every created child subscribes to the page's reset event, so
                                    // one Reset or Set-All-AI click reaches all of them.
                                    this.Send_App_Reset_Item_Click_Handler += new EventHandler(t.Send_App_Reset_Item_Click_Handler);


                                    // Placeholder text until the first speed update fills in real
                                    // values.
                                    t.tk_App_tx.Text = "0 / " + adapterSpeed.ToString() + ".0";
                                    t.tk_App_rx.Text = "0 / " + adapterSpeed.ToString() + ".0";
                                    this.Sv_Application_Childs.Children.Add(t);
                                }
                            }
                        }
                    }
                }

                // With no sort toggle checked, the dictionary's own order is kept. cb_SortBy
                // chooses which toggle is checked.
                IEnumerable<KeyValuePair<string, AppInfo>> alist = dicTotalApp.Select(pair => pair);
                if (this.bt_App_Sort_Name.IsChecked.Value)
                {
                    alist = from e in dicTotalApp orderby e.Value.AppName select e;
                }
                else if (this.bt_App_Sort_Name_reverse.IsChecked.Value)
                {
                    alist = from e in dicTotalApp orderby e.Value.AppName descending select e;
                }
                else if (this.bt_App_Sort_Download.IsChecked.Value)
                {
                    alist = from e in dicTotalApp orderby e.Value.CalSpeed_rx descending select e;
                }
                else if (this.bt_App_Sort_Upload.IsChecked.Value)
                {
                    alist = from e in dicTotalApp orderby e.Value.CalSpeed_tx descending select e;
                }
                // Position of the current entry in the sorted order; each increment moves the next
                // control one 110-pixel slot lower.
                int childIndex = 0;
                for (int index = 0; index < this.dicTotalApp.Count(); index++)
                {
                    string str = alist.ElementAt(index).Key;
                    string appName = alist.ElementAt(index).Value.AppName;
                    // Controls stay in dicTotalApp order inside the panel, so the sorted entry is
                    // mapped back to its control's index and sorting happens only through Margin.
                    int nMainChildID = this.dicTotalApp.Keys.ToList().IndexOf(str);

                    if (nMainChildID != -1)
                    {
                        if (this.Sv_Application_Childs.Children.Count > 0 && (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor) != null)
                        {
                            // Bytes per second times 8, divided by 1,000,000, gives Mbit/s, capped
                            // at the adapter speed. Example: 2,500,000 B/s is 20 Mbit/s; on a 100
                            // Mbit/s adapter the bar is 20/100 × 350 = 70 pixels wide.
                            double tx = ((this.dicTotalApp[str].CalSpeed_tx * 8) / 1000000);
                            if (tx > adapterSpeed) tx = adapterSpeed;
                            (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).tk_App_tx.Text = tx.ToString("N2") + " / " + adapterSpeed.ToString() + ".0";
                            (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).br_App_tx.Width = ((tx/ adapterSpeed) *350);

                            double rx = ((this.dicTotalApp[str].CalSpeed_rx * 8) / 1000000);
                            if (rx > adapterSpeed) rx = adapterSpeed;
                            (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).tk_App_rx.Text = rx.ToString("N2") + " / " + adapterSpeed.ToString() + ".0";
                            (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).br_App_rx.Width = ((rx / adapterSpeed) * 350);

                            // Auto-set entries show combo index 6. The combo is rewritten only
                            // when it differs from the target, so a control already showing the
                            // right priority is not touched on every tick.
                            if (this.dicTotalApp[str].bAutoSet && (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).cb_App_Priority.SelectedIndex != 6)
                            {
                                (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).switchInitType(false);
                                (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).cb_App_Priority.SelectedIndex = 6;
                                (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).switchInitType(true);
                            }
                            else if (!this.dicTotalApp[str].bAutoSet)
                            {
                                int nPriority;

                                // DSCP to combo index: 40→0, 32→1, 24→2, 16→3, 8→4. Any other
                                // value, including 0 (no profile), maps to 5.
                                switch (this.dicTotalApp[str].AppDSCP)
                                {
                                    case 8:
                                        nPriority = 4; break;
                                    case 16:
                                        nPriority = 3; break;
                                    case 24:
                                        nPriority = 2; break;
                                    case 32:
                                        nPriority = 1; break;
                                    case 40:
                                        nPriority = 0; break;
                                    default:
                                        nPriority = 5; break;
                                }
                                
                                if ((this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).cb_App_Priority.SelectedIndex != nPriority)
                                {
                                    (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).switchInitType(false);
                                    (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).cb_App_Priority.SelectedIndex = nPriority;
                                    (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).switchInitType(true);
                                }
                            }
                        }
                        (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).Visibility = Visibility.Visible;
                        (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).index = childIndex;
                        (this.Sv_Application_Childs.Children[nMainChildID] as UC_Application_Child_nor).Margin = new Thickness(0.0, childIndex * 110, 0.0, 0.0);
                        childIndex++;
                    }
                }
                // Height is recomputed only on ticks that added processes: 110 pixels per item
                // minus the 10-pixel gap after the last one, e.g. 4 items gives 430.
                if (flag)
                {
                    if (childIndex > 0)
                    {
                        this.Sv_Application_Childs.Height = 110 * childIndex - 10;
                    }
                    else
                    {
                        this.Sv_Application_Childs.Height = 0.0;
                        childIndex++;
                    }
                }
            }
            catch (Exception ex3)
            {
                Log.LibLogWriter(ex3.Message, true);
            }
        }

        /// <summary>
        /// Close button: pauses the tick, returns the entry interface to sub page 0 and hides the
        /// pop-up mask.
        /// </summary>
        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            this.AppTimer.Enabled = false;
            DataCenter._LanManager._UC_EntryInterface.UpdateSubPage(0);
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Maps combo index 0 to 3 onto the sort toggles: name ascending, name descending, download
        /// descending, upload descending. Other indexes leave the current toggle as it is.
        /// </summary>
        private void cb_SortBy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = ((ComboBox)sender).SelectedIndex;

            if (selectedIndex == 0)
            {
                this.bt_App_Sort_Name.IsChecked = true;
            }
            else if (selectedIndex == 1)
            {
                this.bt_App_Sort_Name_reverse.IsChecked = true;
            }
            else if (selectedIndex == 2)
            {
                this.bt_App_Sort_Download.IsChecked = true;
            }
            else if (selectedIndex == 3)
            {
                this.bt_App_Sort_Upload.IsChecked = true;
            }
        }
        /// <summary>
        /// Raised by bt_App_SetAllSwitch_Click; every child control created in UpdateGraphicPathUI
        /// is subscribed.
        /// </summary>
        private event EventHandler Send_App_Reset_Item_Click_Handler;

        //get all Application from cfos dll
        private void GetTotalApplicationProcess()
        {
            // Cleared before the request, so when the call fails or returns nothing the tick
            // processes no processes and only zeroed entries remain.
            dicTotalProcess.Clear();
            try
            {
                // The reply bytes are decoded as UTF-8 JSON of a process key to path map; a
                // literal "null" reply counts as failure.
                byte[] respGetPData = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Data_GetTotalProcess);

                //convert return data to data class
                string getPData = Encoding.UTF8.GetString(respGetPData);

                if (getPData == null || getPData == "null")
                {
                    Log.LibLogWriter("Get total application process fail.", true);
                }
                else
                {
                    Dictionary<string, string> processData = cfos.JsonDeserialize<Dictionary<string, string>>(getPData);
                    if (processData != null && processData.Count > 0)
                    {
                        Log.LibLogWriter("[Debug] >> Deserializer dictionary.", false);

                        int iCount = 0;
                        foreach (KeyValuePair<string, string> pair in processData)
                        {
                            iCount++;
                            dicTotalProcess[pair.Key] = pair.Value;
                            Log.LibLogWriter("[Debug] Key: " + pair.Key + " value: " + pair.Value, false);

                            // Stops copying once iCount reaches the cap and raises the cap by 5.
                            // Example: 40 processes with cap 10 copies 10 this tick, then 15, 20,
                            // and so on. If there are fewer processes than the cap, all are copied
                            // and the cap stays the same.
                            if (DelayLoadCount < 100000 && iCount >= DelayLoadCount)
                            {
                                DelayLoadCount = DelayLoadCount + 5;
                                break;
                            }
                        }
                    }
                    else
                    {
                        Log.LibLogWriter("[Debug] Recive dic is null.", false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Send CMD Data GetTotalProcess fail:" + ex.StackTrace, true);
            }
        }
        
        /// <summary>
        /// Rebuilds dicProfileApp from the "Json" value in section "App" of profile_json.cfg, a
        /// JSON list of ProfileJson. An empty value returns early and leaves dicProfileApp as it
        /// was.
        /// </summary>
        private void setDynamicProfileLoad()
        {
            INI Profile_Data_INI = new INI("profile_json.cfg");     // Load Auto Profile Setting

            string Profile_Data_Json = Profile_Data_INI.IniReadValue("App", "Json");

            if (string.IsNullOrEmpty(Profile_Data_Json))
            {
                return;
            }

            List<ProfileJson> _data = JsonClass.JavaScriptDeserialize<List<ProfileJson>>(Profile_Data_Json);

            if (_data != null && _data.Count >= 1)
            {
                //Add new item to profile and reset to default
                foreach (ProfileJson _quality_item in _data)
                {
                    if (!string.IsNullOrEmpty(_quality_item.appPathName))
                    {
                        dicProfileApp[_quality_item.appPathName] = new AppInfo()
                        {
                            AppDSCP = _quality_item.dscpAction,
                            bAutoSet = _quality_item.bAuto,
                            bSpeed = _quality_item.bSpeed,
                            throttleRateActionBitsPerSecond = _quality_item.throttleRateActionBitsPerSecond
                        };
                    }
                }

                dicProfileApp.Clear();
                // Entries with an empty appPathName are skipped. A repeated path, matched without
                // case, updates the existing entry in place, so the last occurrence in the list
                // wins.
                for (int dsinfoIndexEx = 0; dsinfoIndexEx < _data.Count; dsinfoIndexEx++)
                {
                    if (!string.IsNullOrEmpty(_data[dsinfoIndexEx].appPathName))
                    {
                        int appIndex = -1;

                        for (int profileIndex = 0; profileIndex < dicProfileApp.Count; profileIndex++)
                        {
                            if (dicProfileApp.ElementAt(profileIndex).Key == _data[dsinfoIndexEx].appPathName)
                            {
                                appIndex = profileIndex;
                                break;
                            }
                            else if (dicProfileApp.ElementAt(profileIndex).Key.ToLowerInvariant() == _data[dsinfoIndexEx].appPathName.ToLowerInvariant())
                            {
                                appIndex = profileIndex;
                                break;
                            }
                        }
                        if (appIndex < 0)
                        {
                            try
                            {
                                AppInfo appInfo = new AppInfo();
                                appInfo.AppDSCP = _data[dsinfoIndexEx].dscpAction;
                                appInfo.bAutoSet = _data[dsinfoIndexEx].bAuto;
                                appInfo.bSpeed = _data[dsinfoIndexEx].bSpeed;
                                appInfo.throttleRateActionBitsPerSecond = _data[dsinfoIndexEx].throttleRateActionBitsPerSecond;
                                // A failing Add is swallowed, so one bad entry does not stop the
                                // rest of the list.
                                this.dicProfileApp.Add(_data[dsinfoIndexEx].appPathName, appInfo); //增加checking process，exist will skip
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            try
                            {
                                this.dicProfileApp.ElementAt(appIndex).Value.AppDSCP = _data[dsinfoIndexEx].dscpAction;
                                this.dicProfileApp.ElementAt(appIndex).Value.bAutoSet = _data[dsinfoIndexEx].bAuto;
                                this.dicProfileApp.ElementAt(appIndex).Value.bSpeed = _data[dsinfoIndexEx].bSpeed;
                                this.dicProfileApp.ElementAt(appIndex).Value.throttleRateActionBitsPerSecond = _data[dsinfoIndexEx].throttleRateActionBitsPerSecond;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies profile settings onto the matching dicTotalApp entries, matched by key with case
        /// ignored. Called from each tick, from UpdateGraphicPathUI and when the page becomes
        /// visible.
        /// </summary>
        private void loadDynamicProfileLoad()
        {
            for (int i = 0; i < this.dicProfileApp.Count; ++i)
            {
                int iProcessIndex = -1;
                for (int totalAppIndex = 0; totalAppIndex < this.dicTotalApp.Count(); totalAppIndex++)
                {
                    if (this.dicTotalApp.ElementAt(totalAppIndex).Key == this.dicProfileApp.ElementAt(i).Key)
                    {
                        iProcessIndex = totalAppIndex;
                        break;
                    }
                    else if (this.dicTotalApp.ElementAt(totalAppIndex).Key.ToLowerInvariant() == this.dicProfileApp.ElementAt(i).Key.ToLowerInvariant())
                    {
                        iProcessIndex = totalAppIndex;
                        break;
                    }
                }

                if (iProcessIndex > -1)
                {
                    // DSCP and throttle are reset first so that the += below leaves exactly the
                    // profile value, e.g. a profile limit of 500000 gives 500000, not the sum of
                    // earlier ticks.
                    this.dicTotalApp.ElementAt(iProcessIndex).Value.AppDSCP = 0;
                    this.dicTotalApp.ElementAt(iProcessIndex).Value.throttleRateActionBitsPerSecond = 0;

                    //First process auto set, only auto/NA/normal/media/... etc can override auto set  2019/08/12
                    if (this.dicProfileApp.ElementAt(i).Value.bAutoSet && dicAutoSetProfileApp.Count > 0)
                    {
                        AppInfo _data = getAutoSetProfileData(this.dicProfileApp.ElementAt(i).Key);

                        this.dicTotalApp.ElementAt(iProcessIndex).Value.AppDSCP = _data.AppDSCP;
                        this.dicTotalApp.ElementAt(iProcessIndex).Value.bSpeed = this.dicProfileApp.ElementAt(i).Value.bSpeed;
                        this.dicTotalApp.ElementAt(iProcessIndex).Value.throttleRateActionBitsPerSecond += this.dicProfileApp.ElementAt(i).Value.throttleRateActionBitsPerSecond;
                        this.dicTotalApp.ElementAt(iProcessIndex).Value.bAutoSet = _data.bAutoSet;
                    }
                    else
                    {
                        this.dicTotalApp.ElementAt(iProcessIndex).Value.AppDSCP = this.dicProfileApp.ElementAt(i).Value.AppDSCP;
                        this.dicTotalApp.ElementAt(iProcessIndex).Value.bSpeed = this.dicProfileApp.ElementAt(i).Value.bSpeed;
                        this.dicTotalApp.ElementAt(iProcessIndex).Value.throttleRateActionBitsPerSecond += this.dicProfileApp.ElementAt(i).Value.throttleRateActionBitsPerSecond;
                    }
                }
            }
        }

        /// <summary>
        /// Case-insensitive lookup in the auto-set table. A name that is not in it gets DSCP 0, no
        /// speed limit and bAutoSet true.
        /// </summary>
        private AppInfo getAutoSetProfileData(string _AppName)
        {
            if (dicAutoSetProfileApp.ContainsKey(_AppName))
            {
                return dicAutoSetProfileApp[_AppName];
            }
            else
            {
                return new AppInfo { AppName = _AppName, AppDSCP = 0, bSpeed = false, throttleRateActionBitsPerSecond = 0, bAutoSet = true };
            }
        }

        /// <summary>
        /// Loads the auto-set table from LanManager_Profile.dat, a JSON object whose first property
        /// holds a list of string maps with Name, DSCP, TxLimit and bSpeed. Any exception, such as
        /// a missing key, an empty list, bad numbers or a repeated Name, drops to the built-in
        /// defaults below.
        /// </summary>
        private void AutoSetProfileload()
        {
            bool bSuccessLoad = false;

            try
            {
                string tmpData = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "\\LanManager_Profile.dat");

                if (!string.IsNullOrEmpty(tmpData))
                {

                    var serializer = new JavaScriptSerializer();
                    var dictionary = serializer.Deserialize<Dictionary<string, List<Dictionary<string, string>>>>(tmpData);

                    var dict = dictionary.ElementAt(0).Value[0];

                    List<string> _Name = new List<string>();
                    List<string> _DSCP = new List<string>();
                    List<string> _TxLimit = new List<string>();
                    List<string> _bSpeed = new List<string>();

                    dicAutoSetProfileApp.Clear();
                    foreach (var _profileInfo in dictionary.ElementAt(0).Value)
                    {
                        _Name.Add(_profileInfo["Name"].Replace(" ", ""));
                        _DSCP.Add(_profileInfo["DSCP"]);
                        _TxLimit.Add(_profileInfo["TxLimit"]);
                        _bSpeed.Add(_profileInfo["bSpeed"]);

                        AppInfo _AppInfo = new AppInfo();
                        _AppInfo.AppName = _profileInfo["Name"];
                        // An empty DSCP or "-1" means none and is stored as 0.
                        if (!string.IsNullOrEmpty(_profileInfo["DSCP"]) && _profileInfo["DSCP"] != "-1")
                        {
                            _AppInfo.AppDSCP += Convert.ToInt32(_profileInfo["DSCP"]);
                        }
                        else
                        {
                            _AppInfo.AppDSCP = 0;
                        }

                        _AppInfo.bSpeed = Convert.ToBoolean(_profileInfo["bSpeed"]);
                        _AppInfo.throttleRateActionBitsPerSecond = 0;
                        // A throughput limit is stored only when bSpeed parses as true and TxLimit
                        // is neither empty nor "-1"; otherwise the limit stays 0.
                        if (_AppInfo.bSpeed && !string.IsNullOrEmpty(_profileInfo["TxLimit"]) &&
                            _profileInfo["TxLimit"] != "-1")
                        {
                            _AppInfo.throttleRateActionBitsPerSecond += Convert.ToUInt64(_profileInfo["TxLimit"]);
                        }

                        dicAutoSetProfileApp.Add(_profileInfo["Name"], _AppInfo);
                    }
                    bSuccessLoad = true;
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.Message, false);
            }


            //load failed case will fallback to default.
            if (bSuccessLoad == false)
            {
                // Fallback: autoProfile holds four '@'-separated strings read in parallel by
                // position. Example: Name "a@b" with DSCP "40@-1" gives a DSCP 40 and b DSCP 0. A
                // single name with no '@' produces an empty table.
                autoProfile DefaultProfile = new autoProfile();
                string[] strName = DefaultProfile.Name.Split('@');
                string[] strDSCP = DefaultProfile.DSCP.Split('@');
                string[] strTxLimit = DefaultProfile.TxLimit.Split('@');
                string[] strbSpeed = DefaultProfile.bSpeed.Split('@');

                dicAutoSetProfileApp.Clear();
                if (strName != null && strName.Length > 1)
                {
                    for (int i = 0; i < strName.Length; i++)
                    {
                        var _AppInfo = new AppInfo();
                        _AppInfo.AppName = strName[i];
                        _AppInfo.bAutoSet = true;
                        if (!string.IsNullOrEmpty(strDSCP[i]) && strDSCP[i] != "-1")
                        {
                            _AppInfo.AppDSCP += Convert.ToInt32(strDSCP[i]);
                        }
                        else
                        {
                            _AppInfo.AppDSCP = 0;
                        }

                        _AppInfo.bSpeed = false;
                        _AppInfo.throttleRateActionBitsPerSecond = 0;
                        // bSpeed is compared with "TRUE" without case, so "true" and "True" both
                        // enable the limit, and only when TxLimit is present and not "-1".
                        if (strbSpeed[i].ToUpper() == Convert.ToString(true).ToUpper() && !string.IsNullOrEmpty(strTxLimit[i]) && strTxLimit[i] != "-1")
                        {
                            _AppInfo.bSpeed = Convert.ToBoolean(strbSpeed[i]);
                            _AppInfo.throttleRateActionBitsPerSecond += Convert.ToUInt64(strTxLimit[i]);
                        }

                        dicAutoSetProfileApp.Add(strName[i], _AppInfo);
                    }
                }
            }
        }
        /// <summary>
        /// Applies profile.cfg's '@'-separated Name, DSCP, TxLimit and bSpeed lists to dicTotalApp
        /// entries whose key equals the name exactly, with case counted. Each list is used only
        /// when it has at least two items.
        /// </summary>
        private void ProfileLoad()
        {
            INI Profile_Data_INI = new INI("profile.cfg");     // Load Custom Profile Setting

            string Profile_Data_Name = Profile_Data_INI.IniReadValue("App", "Name");
            string Profile_Data_DSCP = Profile_Data_INI.IniReadValue("App", "DSCP");
            string Profile_Data_TxLimit = Profile_Data_INI.IniReadValue("App", "TxLimit");
            string Profile_Data_bSpeed = Profile_Data_INI.IniReadValue("App", "bSpeed");

            string[] strName = Profile_Data_Name.Split('@');
            string[] strDSCP = Profile_Data_DSCP.Split('@');
            string[] strTxLimit = Profile_Data_TxLimit.Split('@');
            string[] strbSpeed = Profile_Data_bSpeed.Split('@');

            if (strName != null && strName.Length > 1)
            {
                if (strDSCP != null && strDSCP.Length > 1)
                {
                    for (int i = 0; i < strDSCP.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(strDSCP[i]) && strDSCP[i] != "-1")
                        {
                            for (int j = 0; j < dicTotalApp.Count; j++)
                            {
                                if (dicTotalApp.ElementAt(j).Key == strName[i])
                                {
                                    dicTotalApp.ElementAt(j).Value.AppDSCP = Convert.ToInt32(strDSCP[i]);
                                }
                            }
                        }
                    }
                }

                if (strbSpeed != null && strbSpeed.Length > 1)
                {
                    for (int i = 0; i < strbSpeed.Length; i++)
                    {
                        if (strbSpeed[i].ToUpper() == Convert.ToString(true).ToUpper() && !string.IsNullOrEmpty(strTxLimit[i]) && strTxLimit[i] != "-1")
                        {
                            for (int j = 0; j < dicTotalApp.Count; j++)
                            {
                                if (dicTotalApp.ElementAt(j).Key == strName[i])
                                {
                                    dicTotalApp.ElementAt(j).Value.bSpeed = Convert.ToBoolean(strbSpeed[i]);
                                    dicTotalApp.ElementAt(j).Value.throttleRateActionBitsPerSecond = Convert.ToUInt64(strTxLimit[i]);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Whenever the data context changes and the combo has items, sorting goes back to the
        /// first option (name ascending).
        /// </summary>
        private void Cb_SortBy_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_SortBy.Items.Count > 0)
            {
                cb_SortBy.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// On becoming visible: start watching the registry, reapply profile settings, and set the
        /// Set-All-AI button's localized text and matching style.
        /// </summary>
        private void PriorityPage_Visible(object sender, RoutedEventArgs e)
        {
            if (this.porfileWatcher != null)
            {
                porfileWatcher.Start();
            }
            loadDynamicProfileLoad();

            if (this.bt_App_SetAllAI != null)
            {
                bt_App_SetAllAI.Content = TryFindResource("Str_bt_App_SetAllAI_Data") as String;
                bt_Adaptive_DataContextChanged(this.bt_App_SetAllAI);
            }
        }

        /// <summary>
        /// On hiding: stop the registry watcher and any pending reset fallback. AppTimer keeps
        /// running, but its ticks do nothing while the page is not visible.
        /// </summary>
        private void PriorityPage_Hidden(object sender, RoutedEventArgs e)
        {
            if (this.porfileWatcher != null)
            {
                porfileWatcher.Stop();
            }
            if (this.ResetTimer != null)
            {
                this.ResetTimer.Stop();
            }
        }

        /// <summary>
        /// Shared by the Reset and Set-All-AI buttons. Shows the loading page, writes the matching
        /// registry flag, sets bAutoSet on every entry, pauses the tick, notifies all child
        /// controls, then starts the 60 s fallback that ends the loading state.
        /// </summary>
        private void bt_App_SetAllSwitch_Click(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LanManager_CallDCv2_LoadingPage_On);
            Button tmpControl = (Button)sender;

            if (tmpControl.Name == "bt_App_Reset_Data")
            {
                // Reset clears the auto flag on all entries; Set-All-AI below sets it on all
                // entries.
                DataCenter.SetRegKey("NetQos", "Reset");
                for (int dicIndex = 0; dicIndex < this.dicTotalApp.Count; dicIndex++)
                {
                    if (this.dicTotalApp.ElementAt(dicIndex).Value != null)
                    {
                        this.dicTotalApp.ElementAt(dicIndex).Value.bAutoSet = false;
                    }
                }
                this.iStatusType = 1;
            }
            else if (tmpControl.Name == "bt_App_SetAllAI")
            {
                DataCenter.SetRegKey("SetAllAI", "");
                for (int dicIndex = 0; dicIndex < this.dicTotalApp.Count; dicIndex++)
                {
                    if (this.dicTotalApp.ElementAt(dicIndex).Value != null)
                    {
                        this.dicTotalApp.ElementAt(dicIndex).Value.bAutoSet = true;
                    }
                }
                this.iStatusType = 2;
            }

            this.AppTimer.Enabled = false;
            this.Send_App_Reset_Item_Click_Handler?.Invoke(sender, e);
            // Restored in the same call, so the tick guard sees a non-negative value only while
            // this handler is running.
            this.iStatusType = -1;
            ResetTimer.Start();
            // Marks a reset as pending; cleared after starting ResetTimer, and the first of the
            // timer or the registry reload event to run settles it.
            isToolResetDone = false;
        }

        /// <summary>
        /// ResetTimer fallback, running on a thread-pool thread. dicProfileApp is cleared before
        /// the reload, so if profile_json.cfg now has no Json value the profile stays empty.
        /// </summary>
        private void OnRestEvent(object sender, EventArgs e)
        {
            if (!isToolResetDone)
            {
                isToolResetDone = true;

                this.dicProfileApp.Clear();
                this.AppTimer.Enabled = true;
                this.setDynamicProfileLoad();
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LanManager_CallDCv2_LoadingPage_Off);
            }
        }
        //for long word move styling 2020/07/24
        private void bt_Adaptive_DataContextChanged(object sender)
        {
            // Button text of 39 characters or more gets the left-aligned style so it can be
            // scrolled by the marquee; shorter text gets the normal style.
            if (sender != null)
            {
                Button _Button = (Button)sender;

                if (_Button.Content.ToString().Length >= 39)
                {

                    Style _Style = this.FindResource("bt_App_SetAllAI_TextAlignment_Left") as Style;
                    _Button.Style = _Style;
                }
                else
                {

                    Style _Style = this.FindResource("bt_App_SetAllAI") as Style;
                    _Button.Style = _Style;
                }
            }
        }
        //for MB check
        private void checkMBver()
        {
            // Reads LanManagerData.dat. If FullSpeedLimitsMBlist is absent, a built-in model list
            // is used, and when the platform's MKT string contains any entry the upload-limit
            // caption switches to the full-speed text. A missing or empty file changes nothing.
            try
            {
                string tmpData = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "\\LanManagerData.dat");
                if (!string.IsNullOrEmpty(tmpData))
                {
                    var serializer = new JavaScriptSerializer();
                    LANManagerData tempJsonReg = serializer.Deserialize<LANManagerData>(tmpData);

                    if (tempJsonReg.FullSpeedLimitsMBlist == null)
                        tempJsonReg.FullSpeedLimitsMBlist = new [] { "Z890", "B860", "H810", "X870", "B850", "B840" };
                    string mkt = DataCenter.PlatformInfo.MKT;
                    // Substring match, e.g. an MKT string containing "B860" anywhere matches that
                    // entry.
                    if (tempJsonReg.FullSpeedLimitsMBlist.Any(mbkey => mkt.Contains(mbkey)))
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.tk_Upload_Limit.Text = TryFindResource("Str_tk_FullSpeed_limit") as String;
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace, true);
            }
        }

        void timer1_Tick(object sender, EventArgs e)
        {
            // Rotates the text left by one character each step, e.g. "abcd" becomes "bcda". Only
            // started for text of 39 characters or more, so the string is never empty here.
            var strTemp = tbMarquee.Substring(0, 1);
            tbMarquee = tbMarquee.Substring(1, tbMarquee.Length - 1) + strTemp;

            _tbTraget.Content = tbMarquee;
        }

        /// <summary>
        /// Starts scrolling the hovered button's text when it is 39 characters or longer,
        /// remembering the original text for restoring later.
        /// </summary>
        void tb_Marquee_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                _tbTraget = (Button)sender;
                if (_tbTraget.Content.ToString().Length >= 39)
                {

                    tbMarquee = _tbTraget.Content.ToString();
                    tborig = _tbTraget.Content.ToString();


                    readDataTimer.Tick += new EventHandler(timer1_Tick);
                    // A new DispatcherTimer's Interval is zero, and MouseLeave replaces the timer
                    // each time, so this += gives a 100 ms step.
                    readDataTimer.Interval += new TimeSpan(0, 0, 0, 0, 100);
                    readDataTimer.Start();
                }
            }
        }

        /// <summary>
        /// Stops the scroll and restores the original text. Swapping in a new DispatcherTimer also
        /// drops the Tick subscription added on mouse enter.
        /// </summary>
        void tb_Marquee_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                if (_tbTraget.Content.ToString().Length >= 39)
                {
                    readDataTimer.Stop();
                    readDataTimer = new DispatcherTimer();

                    if (_tbTraget is Button)
                        _tbTraget.Content = tborig;
                    tbMarquee = tborig;
                    _tbTraget = null;
                }
            }
        }

        /// <summary>
        /// Passes wheel scrolling on to the nearest outer ScrollViewer only once this one cannot
        /// move further in the wheel's direction.
        /// </summary>
        private void sv_application_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer sv = (sender as ScrollViewer);
                if (sv != null)
                {
                    double offset = sv.VerticalOffset;
                    double height = sv.ScrollableHeight;
                    bool down = e.Delta < 0;
                    bool up = e.Delta > 0;
                    if ((down && offset < height) || (up && offset > 0))
                    {
                        return;
                    }

                    ScrollViewer parent = FindParent<ScrollViewer>(sv);
                    if (parent != null)
                    {
                        // Integer division: one notch down (Delta -120) moves the outer viewer 40
                        // units down, since offset - (-40) = offset + 40.
                        parent.ScrollToVerticalOffset(parent.VerticalOffset - e.Delta / 3);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("sv_wifiAnalysis_PreviewMouseWheel:" + ex.StackTrace, false);
            }
        }
        /// <summary>
        /// Walks up the visual tree from the element's parent and returns the first ancestor of
        /// type T, or null if none exists or the walk throws.
        /// </summary>
        private static T FindParent<T>(DependencyObject child)
                                    where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);
                while (parentObject != null && !(parentObject is T))
                {
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                }

                return parentObject as T;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("FindParent:" + ex.StackTrace, true);
                return null;
            }
        }

        /// <summary>
        /// Signature used to marshal UpdateGraphicPathUI onto the dispatcher from the timer thread.
        /// </summary>
        private delegate void TimerDispatcherDelegate();
    }
}
