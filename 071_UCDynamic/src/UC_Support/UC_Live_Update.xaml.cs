using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Windows.ApplicationModel;
using Windows.Management.Deployment;
using Windows.System;

namespace UC_Support
{
    public partial class UC_Live_Update : UserControl
    {
        /// <summary>
        /// Completion action for the current SSDP scan. It is static and shared, so each ScanSSDP
        /// call replaces it; a worker reads it at the end only while its own generation is still
        /// the current one, so the latest caller's action is the one that runs.
        /// </summary>
        private static Action _callback;
        /// <summary>
        /// Incremented with Interlocked at the start of each ScanSSDP call. Each worker keeps its
        /// own copy and compares it with this value under _lock to learn whether a newer scan has
        /// begun. Example: scans 1 and 2 start back to back; worker 1 then sees 1 != 2 and returns
        /// before registering clients or running the callback.
        /// </summary>
        private static int _scanGeneration = 0;
        /// <summary>
        /// Static lock guarding udp_client_list and, within this class, DataCenter.router_list.
        /// Monitor locks are reentrant, so StopAllQuery can take it again while the ScanSSDP worker
        /// already holds it.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Live SSDP clients keyed by NetworkInterface.Id, so there is at most one entry per
        /// interface; an interface that is rescanned has its earlier client stopped and replaced,
        /// and StopAllQuery empties the whole table.
        /// </summary>
        private static Dictionary<string, SSDP_Obj> udp_client_list = new Dictionary<string, SSDP_Obj>();
        public static Dictionary<string, SSDP_Device> device_list = new Dictionary<string, SSDP_Device>();

        // Network change debounce: avoid repeated event processing
        private static DateTime _lastNetworkChangeTime = DateTime.MinValue;
        /// <summary>
        /// Example: accepted events at 0 s, 2 s and 3.5 s: the one at 2 s is logged and dropped
        /// because 2000 ms &lt; 3000 ms, and the one at 3.5 s runs because 3500 ms is past the
        /// window.
        /// </summary>
        private static readonly TimeSpan _networkChangeDebounceInterval = TimeSpan.FromSeconds(3);

        /// <summary>
        /// Fixed location of the helper executable under the 32-bit Program Files folder.
        /// ExecuteToastServerAsync runs this path and no path taken from app data, and derives the
        /// process name it waits for from this file name.
        /// </summary>
        private static readonly string TrustedToastServerPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "PELRAVEL", "PELRAVEL Center", "PELRAVEL.ToastServer.exe");

        // Card generation version: for discarding stale async results (TOCTOU)
        private int _cardGenerationVersion = 0;

        /// <summary>
        /// Update-item checkboxes currently shown in Stack_ScanData_Content, in display order. Each
        /// Tag holds the row's TargetArrayIndex, which Btn_Install_Click reads back, and the
        /// install button is enabled while any of them is checked.
        /// </summary>
        internal List<CheckBox> List_CheckBox = new List<CheckBox>();
        /// <summary>
        /// Scan date last shown, copied from the registry value LastScanDate. UserControl_Loaded
        /// compares it with today's date in yyyy/MM/dd form to choose between showing the stored
        /// summary and rebuilding the list through GenerateUI.
        /// </summary>
        internal string LoadIn_Date = "";
        public UC_Live_Update()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handler for NetworkChange.NetworkAddressChanged, which the framework raises on a non-UI
        /// thread. The debounce test runs on the raising thread and the heavy work is handed to the
        /// thread pool, so the event source is not held up by the waits below.
        /// </summary>
        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            // Debounce: skip if called too frequently
            DateTime now = DateTime.Now;
            // The first event passes the test because _lastNetworkChangeTime starts at
            // DateTime.MinValue, which makes the elapsed time far larger than 3 seconds. The
            // timestamp is read and written without a lock.
            TimeSpan elapsed = now - _lastNetworkChangeTime;
            if (elapsed < _networkChangeDebounceInterval)
            {
                DataCenter.Print(string.Format("Network address changed event ignored (debounce: {0:F0}ms < {1}ms)",
                    elapsed.TotalMilliseconds, _networkChangeDebounceInterval.TotalMilliseconds));
                return;
            }
            // The timestamp is stored before the work is queued, so the window counts from when an
            // event was accepted, not from when its scan finishes; an event during a long scan can
            // start a second pass.
            _lastNetworkChangeTime = now;

            // Run heavy network query logic in background thread
            ThreadPool.QueueUserWorkItem((_) =>
            {
                // Serializes whole network-change passes: a second accepted event waits here until
                // the earlier pass has stopped the clients, waited for an address and started its
                // scan. UserControl_Loaded reads router_list under this same lock.
                lock (DataCenter.locker_networkchange)
                {
                    try
                    {
                        DataCenter.Print("Network address changed, stopping old queries...");
                        // Old clients are stopped first so that responses arriving through
                        // interfaces that may have gone away do not add models while the new
                        // network settles.
                        StopAllQuery();

                        // Wait for network interfaces to fully register
                        // Check periodically instead of fixed sleep
                        DataCenter.Print("Waiting for network interfaces to fully register...");
                        // Polls up to 10 times at 500 ms, so the wait ends within about 5 seconds.
                        // The first check comes after the first sleep, so even a ready network
                        // costs at least 500 ms before scanning.
                        int maxWaitCheckCount = 10; // max 5 seconds (10 * 500ms)
                        int waitCheckCount = 0;
                        bool hasValidInterface = false;

                        while (waitCheckCount < maxWaitCheckCount)
                        {
                            Thread.Sleep(500);
                            waitCheckCount++;

                            // Check if at least one operational interface with valid IP exists
                            hasValidInterface = NetworkInterface.GetAllNetworkInterfaces().Any(nic =>
                                nic.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                                nic.OperationalStatus == OperationalStatus.Up &&
                                nic.GetIPProperties().UnicastAddresses.Any(addr =>
                                    addr.Address.AddressFamily == AddressFamily.InterNetwork &&
                                    !addr.Address.Equals(IPAddress.Any) &&
                                    !addr.Address.GetAddressBytes().Take(2).SequenceEqual(new byte[] { 169, 254 })
                                )
                            );

                            if (hasValidInterface)
                            {
                                DataCenter.Print(string.Format("Valid network interface detected after {0}ms, proceeding with SSDP scan.", waitCheckCount * 500));
                                break;
                            }
                            DataCenter.Print(string.Format("No valid interface yet, waiting... ({0}ms elapsed)", waitCheckCount * 500));
                        }

                        // If still no valid interface, network is disconnected - clear router_list
                        if (!hasValidInterface)
                        {
                            // After the full wait with no usable address the network counts as
                            // gone: stale router models are cleared under _lock, the
                            // recommended-app tab is re-evaluated, and no scan is started.
                            DataCenter.Print("Network disconnected. Clearing router_list and refreshing Recommend APP UI...");
                            lock (_lock)
                            {
                                DataCenter.router_list.Clear();
                                DataCenter.Print("router_list cleared due to network disconnection.");
                            }
                            RefreshRecommendAppUI();
                            return;
                        }

                        // Scan SSDP asynchronously to avoid blocking the UI
                        DataCenter.Print("Network address changed, scanning SSDP in background (async)...");
                        // ScanSSDPAsync returns at once after clearing router_list and queuing its
                        // own worker, so this pool thread releases locker_networkchange soon after
                        // starting the scan.
                        ScanSSDPAsync();
                    }
                    catch (Exception value)
                    {
                        // Any exception ends this pass after logging; the next accepted network
                        // event starts over with a fresh stop, wait and scan.
                        DataCenter.Print("NetworkChange_NetworkAddressChanged error: " + value.Message);
                        Console.WriteLine("NetworkChange_NetworkAddressChanged " + value.StackTrace);
                    }
                }
            });
        }
        /// <summary>
        /// Sizes and places the title icon for the given UI_Platform value. The image changed is
        /// Liveupdate_ic_title while grid_main_window is visible and img_Liveupdate_Icon while
        /// grid_account_window is visible, each with its own top margin. If neither grid is visible
        /// a handled value changes nothing, and values without a case hide both images.
        /// </summary>
        private void Change_Title_Icon_Style(uint UI_Platform)
        {
            switch (UI_Platform)
            {
                // Values 3 and 4 share one layout, as do 13 and 14; 9 and 10 each get their own
                // larger size and offsets.
                case 3u:
                case 4u:
                    if (this.grid_main_window.Visibility == Visibility.Visible)
                    {
                        this.Liveupdate_ic_title.Width = 50;
                        this.Liveupdate_ic_title.Height = 50;
                        this.Liveupdate_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        this.Liveupdate_ic_title.Margin = new Thickness(0, 7, 10, 0);
                        this.Liveupdate_ic_title.Visibility = Visibility.Visible;
                    }
                    else if (this.grid_account_window.Visibility == Visibility.Visible)
                    {
                        this.img_Liveupdate_Icon.Width = 50;
                        this.img_Liveupdate_Icon.Height = 50;
                        this.img_Liveupdate_Icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        this.img_Liveupdate_Icon.Margin = new Thickness(0, 113, 10, 0);
                        this.img_Liveupdate_Icon.Visibility = Visibility.Visible;
                    }
                    break;
                case 9u:
                    if (this.grid_main_window.Visibility == Visibility.Visible)
                    {
                        this.Liveupdate_ic_title.Width = 145;
                        this.Liveupdate_ic_title.Height = 145;
                        this.Liveupdate_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        this.Liveupdate_ic_title.Margin = new Thickness(0, -52, 10, 0);
                        this.Liveupdate_ic_title.Visibility = Visibility.Visible;
                    }
                    else if (this.grid_account_window.Visibility == Visibility.Visible)
                    {
                        this.img_Liveupdate_Icon.Width = 145;
                        this.img_Liveupdate_Icon.Height = 145;
                        this.img_Liveupdate_Icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        this.img_Liveupdate_Icon.Margin = new Thickness(0, 53, 10, 0);
                        this.img_Liveupdate_Icon.Visibility = Visibility.Visible;
                    }
                    break;
                case 10u:
                    if (this.grid_main_window.Visibility == Visibility.Visible)
                    {
                        this.Liveupdate_ic_title.Width = 200;
                        this.Liveupdate_ic_title.Height = 180;
                        this.Liveupdate_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        this.Liveupdate_ic_title.Margin = new Thickness(0, -62, 10, 0);
                        this.Liveupdate_ic_title.Visibility = Visibility.Visible;
                    }
                    else if (this.grid_account_window.Visibility == Visibility.Visible)
                    {
                        this.img_Liveupdate_Icon.Width = 200;
                        this.img_Liveupdate_Icon.Height = 180;
                        this.img_Liveupdate_Icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        this.img_Liveupdate_Icon.Margin = new Thickness(0, 43, 10, 0);
                        this.img_Liveupdate_Icon.Visibility = Visibility.Visible;
                    }
                    break;
                case 13u:
                case 14u:
                    if (this.grid_main_window.Visibility == Visibility.Visible)
                    {
                        this.Liveupdate_ic_title.Width = 200;
                        this.Liveupdate_ic_title.Height = 200;
                        this.Liveupdate_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        this.Liveupdate_ic_title.Margin = new Thickness(-50, -100, 10, 0);
                        // Among the cases, only this one also pins the image to the top and moves
                        // it 50 units to the left.
                        this.Liveupdate_ic_title.VerticalAlignment = VerticalAlignment.Top;
                        this.Liveupdate_ic_title.Visibility = Visibility.Visible;
                    }
                    else if (this.grid_account_window.Visibility == Visibility.Visible)
                    {
                        this.img_Liveupdate_Icon.Width = 200;
                        this.img_Liveupdate_Icon.Height = 200;
                        this.img_Liveupdate_Icon.Source = this.TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        this.img_Liveupdate_Icon.Margin = new Thickness(-50, 5, 10, 0);
                        this.Liveupdate_ic_title.VerticalAlignment = VerticalAlignment.Top;
                        this.img_Liveupdate_Icon.Visibility = Visibility.Visible;
                    }
                    break;
                default:
                    this.Liveupdate_ic_title.Visibility = Visibility.Collapsed;
                    this.img_Liveupdate_Icon.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Loaded handler: subscribes to network changes, starts an SSDP scan and sends
        /// CMD_UPDATE_UI_SHOW to MainUI at once. A separate thread then waits for session state
        /// before the tab content is built on the UI thread, and CMD_UPDATE_UI_HIDE is sent once
        /// that is done. Each load adds the network handler and Unloaded removes it, so load and
        /// unload cycles keep a single subscription.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Load Live Update UI.");

            // Listen for any change of network address (IP address etc.) in network settings
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);

            // Scan SSDP asynchronously on page load
            ScanSSDPAsync();


            // Example: if the session flag clears after 4 polls, the loop exits with the counter
            // at 26; if it never clears, the content is built after about 30 seconds anyway.
            int iBreakCounts = 30;  // Wait for WTSSESSION_CHANGE (timeout 30s)

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            // A plain thread does the waiting, so up to 30 seconds of polling never occupies the
            // UI thread.
            System.Threading.Thread thread_normal = new System.Threading.Thread(() =>
            {
                // PlatformInfo is polled once a second. The loop ends when the flag clears or the
                // counter runs out, and each pass decrements it.
                while ((DataCenter.PlatformInfo?.IsWTSSESSION_CHANGE ?? true) && iBreakCounts > 0)
                {
                    DataCenter.Print("Waiting for WTSSESSION_CHANGE.");
                    // SpinUntil with a predicate that never becomes true works as a one-second
                    // delay.
                    System.Threading.SpinWait.SpinUntil(() => false, 1000);
                    iBreakCounts--;
                }
                // The rest is posted to the UI thread because the controls below belong to it; the
                // polling thread ends right after posting.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A null PlatformInfo counts as not admin, which leads to the account window
                    // branch.
                    if (DataCenter.PlatformInfo?.CurUserIsAdmin ?? false)  // 管理者權限
                    {
                        if (!DataCenter.CMD_Advanced_Scanning)
                            this.grid_main_window.Visibility = Visibility.Visible;

                        this.grid_account_window.Visibility = Visibility.Collapsed;

                        // True when LoadIn_Date is blank or differs from today's date in
                        // yyyy/MM/dd form; then the stored scan summary and the current
                        // List_UpdateData decide the layout. When it equals today, GenerateUI
                        // rebuilds the whole list instead.
                        if (!(!string.IsNullOrWhiteSpace(this.LoadIn_Date) && DateTime.Now.ToString("yyyy/MM/dd").Equals(this.LoadIn_Date)))
                        {
                            // LastScanDate comes from the Component\Support registry key. When
                            // present it is shown and also stored in LoadIn_Date, so a later load
                            // on the same day as that stored value takes the GenerateUI path.
                            string LastScanDate = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Support", "LastScanDate");
                            if (!string.IsNullOrEmpty(LastScanDate))
                            {
                                this.TextBlock_ScanResult.Text = (this.TryFindResource("T_Support_Last_Scan") as string) + " : " + LastScanDate;
                                this.LoadIn_Date = LastScanDate;
                            }
                            // Uses the same Level 0 test that GenerateUI applies when it turns
                            // rows into checkboxes.
                            var Has_UpdateData = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 0) > -1;
                            // Scan
                            this.Grid_NoData.Visibility = Has_UpdateData ? Visibility.Collapsed : Visibility.Visible;
                            this.Grid_ScanData.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
                            // With nothing to install, both buttons move two grid columns to the
                            // right: Advanced from column 4 to 6 and Scan from 6 to 8, while
                            // Btn_Install is collapsed below.
                            this.Btn_Advanced.SetValue(Grid.ColumnProperty, Has_UpdateData ? 4 : 6);
                            this.Btn_Scan.SetValue(Grid.ColumnProperty, Has_UpdateData ? 6 : 8);
                            // With an empty List_CheckBox, FindIndex returns -1 and the install
                            // button stays disabled.
                            this.Btn_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked.Value) > -1;
                            this.Btn_Install.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
                        }
                        else
                        {
                            GenerateUI();
                        }

                        // Only logs the platform type; the MEC value is logged under a different
                        // label, and values without a case log nothing.
                        switch (DataCenter.PlatformInfo.PlatformType)
                        {
                            case CS_CommonAPI.Enum_Platform.UnKnow:
                                DataCenter.Print("Platform Type : UnKnow");
                                break;
                            case CS_CommonAPI.Enum_Platform.NB:
                                DataCenter.Print("Platform Type : NB");
                                break;
                            case CS_CommonAPI.Enum_Platform.NB_NO_3rdEC:
                                DataCenter.Print("Platform Type : Not Support NB");
                                break;
                            case CS_CommonAPI.Enum_Platform.SPB:
                                DataCenter.Print("Platform Type : SPB");
                                break;
                            case CS_CommonAPI.Enum_Platform.MB:
                                DataCenter.Print("Platform Type : MB");
                                break;
                            case CS_CommonAPI.Enum_Platform.MEC:
                                DataCenter.Print("Platform Type : MIA");
                                break;
                            case CS_CommonAPI.Enum_Platform.VGA:
                                DataCenter.Print("Platform Type : VGA");
                                break;
                        }
                        DataCenter.Print("Category Type : " + DataCenter.PlatformInfo.CategoryType);

                        // An unknown platform hides the store-app tab and skips building its list.
                        if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.UnKnow || DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.UnKnow)
                        {
                            this.rb_MicrosoftApp.Visibility = Visibility.Collapsed;
                        }
                        else if (this.Stack_MicrosoftAPP_Content.Children.Count == 0)
                        {
                            // Reached only while Stack_MicrosoftAPP_Content is still empty, so the
                            // store list is built once per control and later loads keep the
                            // earlier checkboxes. A null or empty List_StoreData hides the tab
                            // instead.
                            if (DataCenter.List_StoreData != null && DataCenter.List_StoreData.Count > 0)
                            {
                                DataCenter.Print($"Load Microsoft APP UI : Found {DataCenter.List_StoreData.Count} app data.");
                                var str_list = new List<Define_Store>();

                                // Deduplicates by DisplayStr with a linear search over the entries
                                // kept so far, and the first entry with a given name wins.
                                // Example: names A, B, A, C keep source indices 0, 1 and 3.
                                for (int i = 0; i < DataCenter.List_StoreData.Count; i++)
                                {
                                    bool isFind = false;
                                    for (int nf = 0; nf < str_list.Count; nf++)
                                    {
                                        if (str_list[nf].DisplayStr.Equals(DataCenter.List_StoreData[i].DisplayStr))
                                        {
                                            isFind = true;
                                            break;
                                        }
                                    }
                                    if (!isFind)
                                    {
                                        str_list.Add(DataCenter.List_StoreData[i]);
                                        var button = new CheckBox();
                                        // Characters that an element name cannot contain become underscores.
                                        button.Name = $"Store_{System.Text.RegularExpressions.Regex.Replace(DataCenter.List_StoreData[i].DisplayStr, @"[^\p{L}\p{Nd}_]", "_")}";
                                        // Styles alternate by the count of kept entries, not by
                                        // the source index: the 1st, 3rd and 5th kept entries get
                                        // the transparent style. A missing style resource leaves
                                        // the checkbox's default style.
                                        if (str_list.Count % 2 == 1)
                                        {
                                            if (this.TryFindResource("Style_CheckBox_MicrosoftApp_Item_Transparent") != null)
                                                button.SetResourceReference(FrameworkElement.StyleProperty, "Style_CheckBox_MicrosoftApp_Item_Transparent");
                                        }
                                        else
                                        {
                                            if (this.TryFindResource("Style_CheckBox_MicrosoftApp_Item") != null)
                                                button.SetResourceReference(FrameworkElement.StyleProperty, "Style_CheckBox_MicrosoftApp_Item");
                                        }
                                        button.DataContext = DataCenter.List_StoreData[i];
                                        // Tag is the index into DataCenter.List_StoreData, not
                                        // into str_list, so the two differ once duplicates are
                                        // skipped; in the example above the third kept entry has
                                        // Tag 3. Code that reads this Tag must index
                                        // List_StoreData.
                                        button.Tag = i;
                                        button.Focusable = false;
                                        var ApName = this.TryFindResource("T_Support_MicrosoftAPP") as string;
                                        // Each store checkbox gets the same accessible name, taken
                                        // from the T_Support_MicrosoftAPP resource.
                                        button.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, ApName);
                                        this.Stack_MicrosoftAPP_Content.Children.Add(button);
                                    }
                                }
                            }
                            else
                            {
                                this.rb_MicrosoftApp.Visibility = Visibility.Collapsed;
                            }
                        }

                        // Recommendation data is loaded from RecommendData.dat in the platform
                        // data folder and kept in DataCenter, so the file is read again only while
                        // the list is still null. A blank file leaves the list null and the
                        // recommended tab hidden.
                        if (DataCenter.List_RecommendApp == null)
                        {
                            string RecommendData = CS_CommonAPI.C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + @"RecommendData.dat");
                            if (!string.IsNullOrWhiteSpace(RecommendData))
                                DataCenter.List_RecommendApp = DataCenter.DeserializeJson(RecommendData);
                        }

                        if (DataCenter.List_RecommendApp != null && DataCenter.List_RecommendApp.Count > 0)
                        {
                            DataCenter.Print($"Load Recommend APP UI : Found {DataCenter.List_RecommendApp.Count} app data.");

                            // Check if RecommendData contains ROUTER requirement
                            // SSDP scan is running in background, UI will auto-refresh via RefreshRecommendAppUI when router is found
                            bool hasRouterRequirement = DataCenter.List_RecommendApp.Any(app =>
                                app.Requirements != null &&
                                app.Requirements.Any(req => req.Platform == "ROUTER"));

                            // The router check only changes what is logged; the support evaluation
                            // below runs either way.
                            if (hasRouterRequirement)
                            {
                                // Check current router_list state (scan may already be done or in progress)
                                lock (DataCenter.locker_networkchange)
                                {
                                    // This is the lock the network-change worker holds for its
                                    // whole pass, including up to 5 seconds of waiting, so these
                                    // reads on the UI thread can block until that pass ends.
                                    // FindDevice writes router_list under _lock instead.
                                    DataCenter.Print($"ROUTER requirement found. Current router_list count: {DataCenter.router_list.Count}");
                                }

                                lock (DataCenter.locker_networkchange)
                                {
                                    if (DataCenter.router_list.Count > 0)
                                        DataCenter.Print($"router_list already has {DataCenter.router_list.Count} router(s), proceeding with evaluation.");
                                    else
                                        DataCenter.Print("SSDP scan is in progress, UI will auto-refresh when router is found.");
                                }
                            }

                            // Counts apps for which DataCenter.EvaluateAppSupport reports support;
                            // the platform it returns is not used here. The tab shows only when
                            // the count is above zero, and takes column 2 when the store tab is
                            // hidden.
                            int TotalSupportCount = 0;
                            for (int i = 0; i < DataCenter.List_RecommendApp.Count; i++)
                            {
                                DataCenter.Print($"[{i}] : '{DataCenter.List_RecommendApp[i].Title}'");
                                if (DataCenter.EvaluateAppSupport(i, "", out string s_Platform))
                                {
                                    TotalSupportCount++;
                                }
                            }
                            DataCenter.Print($"Find {TotalSupportCount} apps support Recommend APP.");
                            this.rb_RecommendApp.Visibility = TotalSupportCount > 0 ? Visibility.Visible : Visibility.Collapsed;
                            if (this.rb_MicrosoftApp.Visibility != Visibility.Visible)
                                this.rb_RecommendApp.SetValue(Grid.ColumnProperty, 2);

                            // If user is already on RecommendApp tab, restore cached cards
                            if (this.rb_RecommendApp.IsChecked == true && TotalSupportCount > 0)
                            {
                                // Unloaded empties the card stack, so when the recommended tab is
                                // still selected at load the cards are rebuilt here.
                                DataCenter.Print("UserControl_Loaded: Already on Recommend App, restoring cards directly.");
                                GenerateRecommendAppCards();
                            }
                            else if (TotalSupportCount == 0 && this.rb_LiveUpdate.IsChecked == false && this.rb_MicrosoftApp.IsChecked == false)
                            {
                                // Neither RecommendApp nor other tab is active -> force Live Update
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // With no supported apps and neither other tab checked, the
                                    // Live Update tab is selected in a further dispatcher
                                    // operation queued behind the current one.
                                    this.rb_LiveUpdate.IsChecked = true;
                                }), new object[0]);
                            }
                        }
                        else
                        {
                            this.rb_RecommendApp.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // Non-admin users get the account window; none of the tab content above is
                        // built.
                        this.grid_account_window.Visibility = Visibility.Visible;
                        this.grid_main_window.Visibility = Visibility.Collapsed;
                    }

                    // Must run after the visibility changes above, because Change_Title_Icon_Style
                    // chooses its target image by which grid is visible.
                    Change_Title_Icon_Style(DataCenter.UI_Platform);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                }), new object[0]);
            });
            thread_normal.Start();
        }

        /// <summary>
        /// Async wrapper for ScanSSDP - runs SSDP scan in background thread
        /// </summary>
        public static void ScanSSDPAsync(int timeoutMs = 3000)
        {
            // Clear router_list before starting SSDP scan to ensure we get fresh data
            lock (_lock)
            {
                // The clear is not pushed to the UI; the recommended tab is re-evaluated when
                // FindDevice adds a model or when the scan's callback runs.
                DataCenter.router_list.Clear();
                DataCenter.Print("ScanSSDPAsync: Cleared router_list");
            }

            // The callback runs on the scan worker while it holds _lock, so it only logs and posts
            // RefreshRecommendAppUI to the dispatcher rather than touching controls.
            ScanSSDP(() =>
            {
                DataCenter.Print($"SSDP scan completed asynchronously. Final router_list count: {DataCenter.router_list.Count}");
                // IMPORTANT: Always refresh UI after SSDP scan completes
                RefreshRecommendAppUI();
            }, timeoutMs);
        }

        /// <summary>
        /// Starts a scan and returns at once: it records the callback, takes a new generation
        /// number, stops existing clients and queues a worker. The worker opens one SSDP client per
        /// usable interface, waits for replies, then stops the clients and runs the callback.
        /// timeoutMs is a minimum wait that the worker may raise.
        /// </summary>
        public static void ScanSSDP(Action callback, int timeoutMs = 3000)
        {
            // An older worker that reaches its end after the generation bump below sees a
            // different number and returns without running this callback.
            _callback = callback;
            int scanGeneration = Interlocked.Increment(ref _scanGeneration);
            // Stopping clients here, on the caller's thread, ends the older scan's queries at
            // once; its worker may still be running and leaves at its next generation check.
            StopAllQuery();

            ThreadPool.QueueUserWorkItem((_) =>
            {
                // Small initial delay to let network interfaces stabilize
                Thread.Sleep(100);

                // Interfaces are listed once, so one that appears during the scan is not used
                // until the next scan.
                NetworkInterface[] nicArr = NetworkInterface.GetAllNetworkInterfaces();

                // Check for Ethernet interfaces (may have no carrier/cable)
                bool hasEthernet = nicArr.Any(nic =>
                    nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet &&
                    nic.OperationalStatus == OperationalStatus.Up);

                // Check for WiFi interfaces
                bool hasWiFi = nicArr.Any(nic =>
                    nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 &&
                    nic.OperationalStatus == OperationalStatus.Up);

                // Adjust timeout based on interface types
                if (hasEthernet)
                {
                    // Math.Max only raises the wait. Example: the default 3000 ms with an Ethernet
                    // adapter up becomes 8000 ms, while a caller's 10000 ms stays 10000. Ethernet
                    // is tested first, so a machine with both kinds up gets 8000.
                    timeoutMs = Math.Max(timeoutMs, 8000); // At least 8s for Ethernet
                    DataCenter.Print($"Ethernet interface detected, increasing SSDP scan timeout to {timeoutMs}ms");
                }
                else if (hasWiFi)
                {
                    timeoutMs = Math.Max(timeoutMs, 5000); // At least 5s for WiFi
                    DataCenter.Print($"WiFi interface detected, increasing SSDP scan timeout to {timeoutMs}ms");
                }

                // Create clients for valid interfaces
                foreach (NetworkInterface nic in nicArr)
                {
                    // Interfaces are handled one after another on this worker, so waits add up:
                    // two interfaces that never get an address cost about 3 seconds each before
                    // the response wait starts. The try keeps one failing interface from stopping
                    // the rest.
                    try
                    {
                        if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                            continue;

                        if (nic.OperationalStatus != OperationalStatus.Up)
                            continue;

                        IPInterfaceProperties property = nic.GetIPProperties();
                        // Interfaces without IPv4 settings are skipped, since the address tests
                        // below accept IPv4 addresses alone.
                        if (property.GetIPv4Properties() == null)
                            continue;

                        // Find valid IPv4 address
                        IPAddress testIP = null;
                        foreach (var addr in property.UnicastAddresses)
                        {
                            if (addr.Address.AddressFamily == AddressFamily.InterNetwork &&
                                !addr.Address.Equals(IPAddress.Any) &&
                                !addr.Address.GetAddressBytes().Take(2).SequenceEqual(new byte[] { 169, 254 }))
                            {
                                testIP = addr.Address;
                                break;
                            }
                        }

                        // If no valid IP found, wait and retry (network may still be initializing)
                        if (testIP == null)
                        {
                            // Wait up to 3 seconds for IP to be assigned (6 retries * 500ms)
                            int maxRetries = 6;
                            int retryCount = 0;
                            // Re-reads the interface properties every 500 ms for up to 6 tries,
                            // about 3 seconds. The address test is the same as the first pass,
                            // written with an explicit length check on the address bytes.
                            while (retryCount < maxRetries && testIP == null)
                            {
                                Thread.Sleep(500);
                                retryCount++;

                                // Re-query properties in case IP was assigned
                                property = nic.GetIPProperties();
                                foreach (var addr in property.UnicastAddresses)
                                {
                                    if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        var bytes = addr.Address.GetAddressBytes();
                                        if (!addr.Address.Equals(IPAddress.Any) &&
                                            !(bytes.Length >= 2 && bytes[0] == 169 && bytes[1] == 254))
                                        {
                                            testIP = addr.Address;
                                            DataCenter.Print($"Interface {nic.Name} ({nic.NetworkInterfaceType}) obtained IP {testIP} after {retryCount * 500}ms");
                                            break;
                                        }
                                    }
                                }
                            }

                            if (testIP == null)
                            {
                                DataCenter.Print($"Interface {nic.Name} ({nic.NetworkInterfaceType}) has no valid IP after {maxRetries * 500}ms, skipping");
                                continue;
                            }
                        }

                        // For Ethernet, wait a bit longer for IP route to be established
                        if (nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                        {
                            DataCenter.Print($"Ethernet interface {nic.Name} has IP {testIP}, waiting 300ms for multicast routing...");
                            Thread.Sleep(300);
                        }

                        string strTemp = string.Format("Type: {0}, Name: {1}, Status: {2}, IP: {3}",
                            nic.NetworkInterfaceType, nic.Name, nic.OperationalStatus, testIP);
                        DataCenter.Print("Initializing SSDP for interface: " + strTemp);

                        // Clean up any existing client for this interface
                        lock (_lock)
                        {
                            // A worker superseded by a newer scan adds no more clients.
                            if (scanGeneration != _scanGeneration)
                                return;
                            // Any earlier client for this interface ID is stopped and removed;
                            // errors from stopping it are swallowed so the new client can still be
                            // created.
                            if (udp_client_list.ContainsKey(nic.Id))
                            {
                                try
                                {
                                    udp_client_list[nic.Id].stopQuery();
                                    udp_client_list.Remove(nic.Id);
                                }
                                catch
                                {
                                    // Ignore cleanup errors
                                }
                            }
                        }

                        // The client is built and started outside _lock so this setup does not
                        // hold up FindDevice or other scans. The handler is set before startQuery
                        // is called, so it is in place for the first response.
                        SSDP_Obj ssdp = new SSDP_Obj(nic);
                        ssdp.eventFindDevice = new EventHandler(FindDevice);
                        ssdp.startQuery();

                        lock (_lock)
                        {
                            // Checked again after starting because a newer scan may have begun
                            // while this client was being created; the fresh client is then
                            // stopped here instead of being left running outside the table.
                            if (scanGeneration != _scanGeneration)
                            {
                                ssdp.stopQuery();
                                return;
                            }
                            udp_client_list[nic.Id] = ssdp;
                        }

                        DataCenter.Print(string.Format("SSDP client started successfully for interface: {0} ({1})",
                            nic.Name, nic.NetworkInterfaceType));
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print(string.Format("Failed to initialize SSDP for interface '{0}' ({1}): {2}",
                            nic.Name, nic.NetworkInterfaceType, ex.Message));
                        Console.WriteLine("Stack trace: " + ex.StackTrace);
                    }
                }

                // Wait for SSDP responses, exit early if device found or timeout reached
                DataCenter.Print(string.Format("Waiting up to {0}ms for SSDP responses (early exit if device found)...", timeoutMs));

                int elapsed = 0;
                int checkInterval = 500; // Check every 500ms
                // The loop polls every 500 ms. It ends early as soon as any PELRAVEL model is in
                // router_list. For example, with an 8000 ms timeout and a find at 1.2 s, it exits
                // at 1500 ms.
                while (elapsed < timeoutMs)
                {
                    Thread.Sleep(checkInterval);
                    elapsed += checkInterval;

                    // Early exit: if a compatible PELRAVEL device has been found, stop waiting
                    lock (_lock)
                    {
                        // Any entry ends the wait, so with several routers only those answering
                        // before the next 500 ms check are sure to be listed. ScanSSDP does not
                        // clear router_list itself, so when it is called without ScanSSDPAsync, a
                        // list left from earlier ends the wait at the first check.
                        if (DataCenter.router_list.Count > 0)
                        {
                            DataCenter.Print(string.Format("SSDP: PELRAVEL router found after {0}ms, stopping early.", elapsed));
                            break;
                        }
                    }
                }

                DataCenter.Print(string.Format("SSDP scan completed after {0}ms. router_list count: {1}",
                    elapsed, DataCenter.router_list.Count));

                // Execute callback and cleanup
                lock (_lock)
                {
                    // Clients are stopped and the callback runs under _lock, so FindDevice cannot
                    // add models while the callback reads the list.
                    // A worker superseded by a newer scan leaves cleanup and the callback to it.
                    if (scanGeneration != _scanGeneration)
                        return;
                    StopAllQuery();
                    if (_callback != null)
                    {
                        _callback();
                    }
                }
            });
        }

        /// <summary>
        /// Stops and forgets each registered client under _lock. ScanSSDP calls it on the caller's
        /// thread, the scan worker at its end, and the network-change worker before waiting. A
        /// client whose stop throws is logged and still dropped from the table.
        /// </summary>
        private static void StopAllQuery()
        {
            lock (_lock)
            {
                // Stop all active SSDP queries to give fresh state for new network scan
                foreach (var kvp in udp_client_list.Values)
                {
                    try
                    {
                        kvp.stopQuery();
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("Error stopping SSDP client: " + ex.Message);
                    }
                }
                udp_client_list.Clear();
                DataCenter.Print("Stopped all SSDP queries. Client list cleared.");
            }
        }

        /// <summary>
        /// Event handler attached to each SSDP client; the response arrives as the sender, and
        /// anything that is not an SsdpResponse with headers is ignored. It runs on the client's
        /// event thread, so router_list is changed under _lock and the UI is reached through the
        /// dispatcher.
        /// </summary>
        private static void FindDevice(object sender, EventArgs e)
        {
            SsdpResponse resp = sender as SsdpResponse;
            if (resp == null || resp.Headers == null)
                return;

            // Extract Vendor and Model from responses
            string vendor = null;
            string model = null;

            // Header names are trimmed and matched ignoring case, in plain and X- prefixed forms.
            // A repeated header overwrites the earlier value until both vendor and model are set,
            // and then the loop stops.
            for (int i = 0; i < resp.Headers.Count; i++)
            {
                var element = resp.Headers.ElementAt(i);
                string key = element.Key.Trim();

                if (string.Equals(key, "Vendor", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(key, "X-Vendor", StringComparison.OrdinalIgnoreCase))
                {
                    vendor = element.Value?.Trim();
                    DataCenter.Print($"Find Device Vendor = '{vendor}'");
                }
                else if (string.Equals(key, "Model", StringComparison.OrdinalIgnoreCase) ||
                          string.Equals(key, "X-Model", StringComparison.OrdinalIgnoreCase))
                {
                    model = element.Value?.Trim();
                    DataCenter.Print($"Find Device Model = '{model}'");
                }

                if (vendor != null && model != null)
                    break;
            }

            // Filter by Vendor === "PELRAVEL" and collect Model names into router_list
            bool modelChanged = false;
            // The vendor value must equal the fixed vendor string exactly, case included, unlike
            // the header names, and an empty model is ignored. Example: a response whose vendor
            // text is the fixed string in lower case adds nothing.
            if (vendor == "PELRAVEL" && !string.IsNullOrEmpty(model))
            {
                // Add Model to router_list if not already present (thread-safe)
                lock (_lock)
                {
                    // Repeated responses, or the same router seen through several interfaces, add
                    // a model once, and only an actual addition triggers a UI refresh.
                    if (!DataCenter.router_list.Contains(model))
                    {
                        DataCenter.router_list.Add(model);
                        modelChanged = true;
                        DataCenter.Print($"Added PELRAVEL router model '{model}' to router_list. Total: {DataCenter.router_list.Count}");
                    }
                }
            }

            // If model changed, trigger Recommend App UI refresh
            if (modelChanged)
            {
                // Called outside _lock; RefreshRecommendAppUI only posts work to the dispatcher,
                // so the SSDP thread does not wait for the UI.
                RefreshRecommendAppUI();
            }
        }

        /// <summary>
        /// Static entry point for background code: posts a re-evaluation to the UI thread and works
        /// on the instance held in DataCenter._UC_Live_Update. Nothing happens when there is no
        /// application or dispatcher, no registered instance, or no recommendation data yet.
        /// </summary>
        private static void RefreshRecommendAppUI()
        {
            if (Application.Current?.Dispatcher != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        var ucLiveUpdate = DataCenter._UC_Live_Update;
                        if (ucLiveUpdate == null) return;

                        // Guard: Only refresh if List_RecommendApp has data
                        if (DataCenter.List_RecommendApp == null || DataCenter.List_RecommendApp.Count == 0)
                        {
                            DataCenter.Print("RefreshRecommendAppUI: List_RecommendApp not ready yet, skipping.");
                            return;
                        }

                        DataCenter.Print("RefreshRecommendAppUI: Refreshing Recommend APP UI...");

                        // Refresh the Recommend App tab visibility
                        ucLiveUpdate.RefreshRecommendAppRadioButton();

                        // If the Recommend App content is currently shown, also update the cards
                        if (ucLiveUpdate.Stack_RecommendAPP_Content != null &&
                            ucLiveUpdate.Stack_RecommendAPP_Content.Visibility == Visibility.Visible)
                        {
                            // Cards are rebuilt here only while the card stack is visible; a
                            // hidden panel gets them from its IsVisibleChanged handler when it is
                            // shown again.
                            ucLiveUpdate.RefreshRecommendAppCards();
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("Refresh Recommend App UI error: " + ex.Message);
                        Console.WriteLine("Stack trace: " + ex.StackTrace);
                    }
                }), new object[0]);
            }
        }

        /// <summary>
        /// Re-runs DataCenter.EvaluateAppSupport for each recommended app and shows or hides the
        /// tab by the count. If the tab becomes hidden while it is selected, the Live Update tab is
        /// checked so the page is not left on an invisible tab.
        /// </summary>
        private void RefreshRecommendAppRadioButton()
        {
            try
            {
                if (DataCenter.List_RecommendApp == null || DataCenter.List_RecommendApp.Count == 0)
                {
                    this.rb_RecommendApp.Visibility = Visibility.Collapsed;
                    DataCenter.Print("Refresh Recommend App Page: No Recommend APP data available");
                    return;
                }

                DataCenter.Print("Refresh Recommend App Page: Re-evaluating support status...");

                int TotalSupportCount = 0;
                for (int i = 0; i < DataCenter.List_RecommendApp.Count; i++)
                {
                    DataCenter.Print($"[Refresh] [{i}] : '{DataCenter.List_RecommendApp[i].Title}'");
                    string s_Platform = string.Empty;

                    if (DataCenter.EvaluateAppSupport(i, "", out s_Platform))
                    {
                        TotalSupportCount++;
                    }
                }

                DataCenter.Print($"Refresh Recommend App Page: Found {TotalSupportCount} supported apps.");

                if (TotalSupportCount > 0)
                {
                    this.rb_RecommendApp.Visibility = Visibility.Visible;
                    if (this.rb_MicrosoftApp.Visibility != Visibility.Visible)
                        this.rb_RecommendApp.SetValue(Grid.ColumnProperty, 2);
                }
                else
                {
                    this.rb_RecommendApp.Visibility = Visibility.Collapsed;
                    // If we were on the Recommend App tab, switch to Live Update
                    if (this.rb_RecommendApp.IsChecked == true)
                    {
                        this.rb_LiveUpdate.IsChecked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Refresh Recommend App Page error: " + ex.Message);
                Console.WriteLine("Stack trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Public wrapper that ignores calls made before the card stack or the recommendation data
        /// exist and logs failures instead of throwing. It is used after installs finish and by
        /// RefreshRecommendAppUI.
        /// </summary>
        public void RefreshRecommendAppCards()
        {
            try
            {
                if (this.Stack_RecommendAPP_Content == null ||
                    DataCenter.List_RecommendApp == null ||
                    DataCenter.List_RecommendApp.Count == 0)
                {
                    return;
                }

                GenerateRecommendAppCards();
            }
            catch (Exception ex)
            {
                DataCenter.Print("Refresh Recommend App Cards error: " + ex.Message);
                Console.WriteLine("Stack trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the cards in three steps: on the calling thread it bumps _cardGenerationVersion
        /// and reads the localized button texts; on a pool thread it evaluates support and install
        /// state into CardModel objects; back on the dispatcher it replaces the stack's children if
        /// no newer build has started. The counter is read and written without a lock, which holds
        /// because the callers here run on the UI thread.
        /// </summary>
        private void GenerateRecommendAppCards()
        {
            try
            {
                if (this.Stack_RecommendAPP_Content == null ||
                    DataCenter.List_RecommendApp == null ||
                    DataCenter.List_RecommendApp.Count == 0)
                {
                    return;
                }

                DataCenter.Print("Generate RecommendApp Cards: Generating Recommend APP cards...");

                // Increment generation version and capture it in closure.
                // When multiple async background threads complete, only the latest version's
                // results will be applied to AddCard(), preventing stale/duplicate cards.
                _cardGenerationVersion++;
                // Example: one build takes version 1 and a second call takes 2 before the first
                // finishes; the first result then sees 2 != 1 and is dropped, and only the second
                // fills the stack.
                int capturedVersion = _cardGenerationVersion;

                // Capture UI thread resources BEFORE async work
                var res_Open = this.TryFindResource("T_Support_Open") as string;
                // These strings are handed to DetermineInstallStatusText, so the worker never
                // calls into the control from the pool thread.
                var res_Install = this.TryFindResource("T_Support_Install") as string;
                var res_Download = this.TryFindResource("T_Support_Download") as string;
                var res_Link = this.TryFindResource("T_Support_Link") as string;

                // Registry checks run on a background thread
                System.Threading.ThreadPool.QueueUserWorkItem((_) =>
                {
                    try
                    {
                        var cardList = new List<CardModel>();
                        int AppSupportedCount = 0;
                        // Support is evaluated again on this thread, apart from the tab-count
                        // pass, and the platform it reports is kept per app for URL choice,
                        // installer choice and the action string.
                        for (int i = 0; i < DataCenter.List_RecommendApp.Count; i++)
                        {
                            DataCenter.Print($"[Generate] [{i}] : '{DataCenter.List_RecommendApp[i].Title}'");
                            string capturedPlatform = string.Empty;

                            if (DataCenter.EvaluateAppSupport(i, "", out capturedPlatform))
                            {
                                AppSupportedCount++;
                                // Copies of the loop index and the app are captured because the
                                // for variable is shared across iterations; without them each
                                // card's command would see the final index.
                                int localIndex = i;
                                var Apps = DataCenter.List_RecommendApp[localIndex];

                                // Pre-compute install status text on background thread
                                string installStatus = DetermineInstallStatusText(
                                    Apps, res_Open, res_Install, res_Download, res_Link);

                                // The description is the entry whose LCID matches
                                // DataCenter.UI_DisplayLCID, then the 1033 entry, else null; a
                                // missing Description list gives an empty string. Example: a UI
                                // LCID of 1041 with only 1033 and 2052 entries falls back to the
                                // 1033 text.
                                var cardModel = new CardModel
                                {
                                    Index = localIndex,
                                    DisplayName = DataCenter.List_RecommendApp[i].Title,
                                    Description = DataCenter.List_RecommendApp[i].Description == null
                                        ? string.Empty
                                        : DataCenter.List_RecommendApp[i].Description
                                            .FirstOrDefault(e => e.LCID == DataCenter.UI_DisplayLCID.ToString())?.Content
                                            ?? DataCenter.List_RecommendApp[i].Description
                                            .FirstOrDefault(p => p.LCID == "1033")?.Content,
                                    BannerImage = DataCenter.List_RecommendApp[i].GetBannerImageByRegion(RegionAndLanguageHelper.GetMachineCurrentLocation()),
                                    SupportedPlatform = capturedPlatform,
                                    InstallStatusText = installStatus,
                                    LaunchCommand = new RelayCommand(() =>
                                    {
                                        // Runs on the UI thread when the card button is pressed.
                                        // It first resolves SystemRoutine (a program path or a
                                        // URL) and CommandLine from the app's methods, falling
                                        // back to GetWebsiteURL at each dead end, then takes one
                                        // action: the local helper, a process or URL launch, or a
                                        // download.
                                        string SystemRoutine = string.Empty;
                                        string CommandLine = string.Empty;
                                        // The title is tested for a fixed substring, ignoring
                                        // case; for such an app whose program is already
                                        // installed, that program is launched and nothing else
                                        // runs.
                                        bool isChromeApp = !string.IsNullOrEmpty(Apps.Title) && Apps.Title.IndexOf("Google Chrome", StringComparison.OrdinalIgnoreCase) >= 0;

                                        if (isChromeApp)
                                        {
                                            if (C_GCAPI.IsChromeInstalled())
                                            {
                                                DataCenter.Print("Launch Google Chrome");
                                                try
                                                {
                                                    C_GCAPI.LaunchGoogleChrome();
                                                }
                                                catch (Exception ex)
                                                {
                                                    DataCenter.Print("LaunchGoogleChrome error: " + ex.Message);
                                                }
                                                return;
                                            }
                                            else
                                            {
                                                DataCenter.Print("Launch Google Chrome is not installed, proceeding to install.");
                                            }
                                        }

                                        // With a helper registry key and value set, the registry
                                        // supplies a folder to which FileName is appended, trying
                                        // the 64-bit key first and then its WOW6432Node form.
                                        // Example: a key under HKEY_LOCAL_MACHINE\SOFTWARE\Vendor
                                        // becomes HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Vendor;
                                        // Replace needs a backslash on both sides of SOFTWARE, so
                                        // other key forms stay unchanged.
                                        if (!string.IsNullOrEmpty(Apps.ToastServerMethod?.RegistryKey) &&
                                            !string.IsNullOrEmpty(Apps.ToastServerMethod?.RegistryValue))
                                        {
                                            object registryValue = Microsoft.Win32.Registry.GetValue(Apps.ToastServerMethod.RegistryKey, Apps.ToastServerMethod.RegistryValue, null);

                                            if (registryValue == null)
                                            {
                                                registryValue = Microsoft.Win32.Registry.GetValue(
                                                    Apps.ToastServerMethod.RegistryKey.Replace(@"\SOFTWARE\", @"\SOFTWARE\WOW6432Node\"),
                                                    Apps.ToastServerMethod.RegistryValue,
                                                    null);
                                            }

                                            if (registryValue != null && !string.IsNullOrEmpty(Apps.ToastServerMethod.FileName))
                                            {
                                                SystemRoutine = Path.Combine(registryValue.ToString(), Apps.ToastServerMethod.FileName);
                                                CommandLine = Apps.ToastServerMethod.Arguments ?? string.Empty;
                                            }
                                            else
                                            {
                                                SystemRoutine = GetWebsiteURL(localIndex, capturedPlatform);
                                            }
                                        }
                                        else if (Apps.ExecutionMethod == null && !string.IsNullOrEmpty(DataCenter.List_RecommendApp[localIndex].WebsiteURL))
                                        {
                                            // An app with no ExecutionMethod but its own
                                            // WebsiteURL opens that site; GetWebsiteURL would have
                                            // returned the same value first.
                                            SystemRoutine = DataCenter.List_RecommendApp[localIndex].WebsiteURL;
                                        }
                                        else if (Apps.ExecutionMethod != null)
                                        {
                                            if (!string.IsNullOrEmpty(Apps.ExecutionMethod.CommandLine))
                                            {
                                                // The command line is used only when the app's store
                                                // package family is installed for the current user;
                                                // otherwise the website is opened. A null
                                                // AppxPackage counts as not installed.
                                                SystemRoutine = IsStoreAppInstalled(Apps.InstallationMethod?.AppxPackage)
                                                    ? Apps.ExecutionMethod.CommandLine
                                                    : GetWebsiteURL(localIndex, capturedPlatform);
                                            }
                                            else if (!string.IsNullOrEmpty(Apps.ExecutionMethod.FilePath) &&
                                                     !string.IsNullOrEmpty(Apps.ExecutionMethod.FileName))
                                            {
                                                // Environment variables in FilePath are expanded,
                                                // for example %ProgramFiles% becomes the Program
                                                // Files folder; both the folder and the file must
                                                // exist, or the website is used.
                                                string path = Environment.ExpandEnvironmentVariables(Apps.ExecutionMethod.FilePath);
                                                if (Directory.Exists(path))
                                                {
                                                    string fullPath = Path.Combine(path, Apps.ExecutionMethod.FileName);
                                                    SystemRoutine = File.Exists(fullPath)
                                                        ? fullPath
                                                        : GetWebsiteURL(localIndex, capturedPlatform);
                                                }
                                                else
                                                {
                                                    SystemRoutine = GetWebsiteURL(localIndex, capturedPlatform);
                                                }
                                            }
                                            else if (!string.IsNullOrEmpty(Apps.ExecutionMethod.RegistryKey) &&
                                                     !string.IsNullOrEmpty(Apps.ExecutionMethod.RegistryValue))
                                            {
                                                // Registry launch: the stored value is a path or
                                                // folder, FileName is joined to it when given, and
                                                // Arguments become CommandLine. Unlike the helper
                                                // branch, no WOW6432Node fallback is tried here.
                                                object gets = Microsoft.Win32.Registry.GetValue(
                                                    Apps.ExecutionMethod.RegistryKey,
                                                    Apps.ExecutionMethod.RegistryValue,
                                                    null);
                                                if (gets != null)
                                                {
                                                    SystemRoutine = gets.ToString();
                                                    if (!string.IsNullOrEmpty(Apps.ExecutionMethod.FileName))
                                                        SystemRoutine = Path.Combine(SystemRoutine, Apps.ExecutionMethod.FileName);
                                                    CommandLine = Apps.ExecutionMethod.Arguments ?? string.Empty;
                                                    DataCenter.Print("Launch " + Apps.ExecutionMethod.FileName);
                                                }
                                                else
                                                {
                                                    SystemRoutine = GetWebsiteURL(localIndex, capturedPlatform);
                                                }
                                            }
                                            else
                                            {
                                                SystemRoutine = GetWebsiteURL(localIndex, capturedPlatform);
                                            }
                                        }
                                        else
                                        {
                                            SystemRoutine = GetWebsiteURL(localIndex, capturedPlatform);
                                        }

                                        try
                                        {
                                            // The helper branch wins over everything resolved
                                            // above: an app with a helper registry key, or a
                                            // title-matched app whose program is missing, goes to
                                            // ExecuteToastServerAsync with CommandLine, and
                                            // SystemRoutine is not used. For a helper-key app
                                            // CommandLine stays empty unless the helper's registry
                                            // value was found, and ExecuteToastServerAsync accepts
                                            // just its two allowed switches.
                                            if (!string.IsNullOrEmpty(Apps.ToastServerMethod?.RegistryKey) ||
                                                (isChromeApp && !C_GCAPI.IsChromeInstalled()))
                                            {
                                                // MachineGuid is read through the 64-bit registry
                                                // view, so a 32-bit process reads the 64-bit key
                                                // instead of its WOW6432Node copy. When present it
                                                // goes into an underscore-joined action string with
                                                // the platform and the machine's region, sent before
                                                // the helper starts.
                                                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                                                using (RegistryKey microsoft = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                                                {
                                                    string guid = microsoft?.GetValue("MachineGuid")?.ToString();
                                                    if (!string.IsNullOrEmpty(guid))
                                                    {
                                                        DataCenter.SendAction("GoogleChrome_" + guid + "_" + capturedPlatform + "_" + RegionAndLanguageHelper.GetMachineCurrentLocation() + "_RecommendAppDownload");
                                                    }
                                                }

                                                // async void call, so this command returns at once
                                                // while the helper flow continues with its own
                                                // overlay and error display.
                                                ExecuteToastServerAsync(CommandLine, Apps.Title ?? string.Empty);
                                            }
                                            else if (!string.IsNullOrEmpty(SystemRoutine))
                                            {
                                                // With arguments, SystemRoutine is started through
                                                // the shell with them; without arguments the
                                                // single-string Process.Start overload is used.
                                                if (!string.IsNullOrEmpty(CommandLine))
                                                {
                                                    Process.Start(new ProcessStartInfo
                                                    {
                                                        FileName = SystemRoutine,
                                                        Arguments = CommandLine,
                                                        UseShellExecute = true
                                                    });
                                                }
                                                else
                                                {
                                                    Process.Start(SystemRoutine);
                                                }
                                            }
                                            else
                                            {
                                                // With no path or URL resolved, the download route
                                                // is tried: the first requirement for the captured
                                                // platform that has installers, narrowed by
                                                // GetInstallerByRegion to the machine's region,
                                                // whose installer carries a checksum. No match is
                                                // only logged, and the click has no visible effect.
                                                var requirements = DataCenter.List_RecommendApp[localIndex].Requirements;
                                                if (requirements != null && requirements.Count > 0)
                                                {
                                                    string currentRegionName = RegionAndLanguageHelper.GetMachineCurrentLocation();
                                                    var installer = requirements
                                                        .Where(req => req.Platform == capturedPlatform && req.Installers?.Count > 0)
                                                        .Select(req => req.GetInstallerByRegion(currentRegionName))
                                                        .FirstOrDefault(inst => inst != null && !string.IsNullOrEmpty(inst.CheckSum));

                                                    if (installer != null && !string.IsNullOrEmpty(installer.URL))
                                                    {
                                                        DataCenter.Print($"Starting download and install for '{Apps.Title}' (Region: {currentRegionName}, Installer Region: {installer.Region})");
                                                        // Not awaited: DownloadAndInstallAsync is async void
                                                        // and shows its own overlay and errors.
                                                        DownloadAndInstallAsync(localIndex, installer.CheckSum, installer.URL, installer.InstallParam);
                                                    }
                                                    else
                                                    {
                                                        DataCenter.Print($"No installer found for app '{Apps.Title}' in region '{currentRegionName}'");
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Launch failures such as a missing file are logged,
                                            // and the click has no further effect.
                                            DataCenter.Print("LaunchCommand error: " + ex.Message);
                                        }
                                    })
                                };
                                cardList.Add(cardModel);
                            }
                        }

                        DataCenter.Print($"Generate Recommend App Cards: Found {AppSupportedCount} supported apps.");

                        // Update UI on dispatcher thread (lightweight operations only)
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // This dispatcher step only swaps controls; the registry and support
                            // checks have already run on the pool thread.
                            try
                            {
                                // Staleness check (TOCTOU prevention):
                                // Only apply results if this is the latest generation
                                if (_cardGenerationVersion != capturedVersion)
                                {
                                    DataCenter.Print($"Generate Recommend App Cards: Discarding stale result (version {capturedVersion} != {_cardGenerationVersion}).");
                                    return;
                                }

                                // Children are cleared even when the new list is empty, so cards
                                // from an earlier build do not remain when nothing is supported
                                // any more.
                                this.Stack_RecommendAPP_Content.Children.Clear();

                                if (AppSupportedCount > 0)
                                {
                                    AddCard(cardList);
                                    this.rb_RecommendApp.Visibility = Visibility.Visible;
                                    if (this.rb_MicrosoftApp.Visibility != Visibility.Visible)
                                        this.rb_RecommendApp.SetValue(Grid.ColumnProperty, 2);
                                }
                                else
                                {
                                    // Hiding the tab here also checks Live Update, unlike
                                    // RefreshRecommendAppRadioButton, which switches only when the
                                    // hidden tab was the selected one.
                                    this.rb_RecommendApp.Visibility = Visibility.Collapsed;
                                    // Ensure Live Update tab is active
                                    this.rb_LiveUpdate.IsChecked = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                DataCenter.Print("Generate Recommend App Cards UI error: " + ex.Message);
                            }
                        }), new object[0]);
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("Generate Recommend App Cards error: " + ex.Message);
                        Console.WriteLine("Stack trace: " + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                // Catches failures before the work is queued, such as during resource lookup;
                // errors inside the worker are handled by its own catch.
                DataCenter.Print("Generate Recommend App Cards error: " + ex.Message);
                Console.WriteLine("Stack trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Determine install status text (registry check) - runs on background thread
        /// </summary>
        private string DetermineInstallStatusText(Define_RecommendApp Apps, string res_Open, string res_Install, string res_Download, string res_Link)
        {
            // Special: Google Chrome
            if (!string.IsNullOrEmpty(Apps.Title) && Apps.Title.IndexOf("Google Chrome", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // Tests run in a fixed order and the first match decides: title match, then helper
                // method, then InstallationMethod registry, else the link text. Example: an app
                // with both a helper key and an InstallationMethod key shows the Install text
                // without any registry read.
                return C_GCAPI.IsChromeInstalled() ? res_Open : res_Install;
            }

            // Special: ToastServerMethod registry check
            if (!string.IsNullOrEmpty(Apps.ToastServerMethod?.RegistryKey) &&
                !string.IsNullOrEmpty(Apps.ToastServerMethod?.RegistryValue))
            {
                // Helper-method apps show the Install text without checking the registry, matching
                // the launch path, which sends such apps to the helper.
                return res_Install;
            }

            // Standard: InstallationMethod registry check
            if (!string.IsNullOrEmpty(Apps.InstallationMethod?.RegistryKey) &&
                !string.IsNullOrEmpty(Apps.InstallationMethod?.RegistryValue))
            {
                object value = Registry.GetValue(
                    Apps.InstallationMethod.RegistryKey,
                    Apps.InstallationMethod.RegistryValue,
                    null);
                // The WOW6432Node form is tried when the 64-bit lookup returns null, the same
                // fallback the launch path uses for helper keys.
                if (value == null)
                {
                    value = Registry.GetValue(
                        Apps.InstallationMethod.RegistryKey.Replace(@"\SOFTWARE\", @"\SOFTWARE\WOW6432Node\"),
                        Apps.InstallationMethod.RegistryValue,
                        null);
                }

                if (value != null)
                {
                    return res_Open;
                }

                // A missing Requirements list is treated as having no installers.
                return Apps.Requirements?.Any(x => x.Installers != null) == true ? res_Install : res_Download;
            }

            // Apps without installation registry data show the link text.
            return res_Link;
        }

        private static bool VerifyPELRAVELSignature(string filePath, string name)
        {
            try
            {
                // CreateFromSignedFile extracts the signer certificate embedded in the file but
                // does not validate it; checking the signature itself is left to
                // IsFileSignatureValid.
                X509Certificate cert = X509Certificate.CreateFromSignedFile(filePath);
                X509Certificate2 cert2 = new X509Certificate2(cert);

                // This is a substring match on the signer certificate subject, ignoring case, and
                // the file's own signature must verify too. An unsigned file throws and yields false.
                return cert2.Subject.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0 && IsFileSignatureValid(filePath);
            }
            catch (Exception ex)
            {
                DataCenter.Print("VerifyPELRAVELSignature: Exception - " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Managed copy of the WINTRUST_FILE_INFO structure. Sequential layout with Unicode strings
        /// marshals pcwszFilePath as a wide-character pointer, and cbStruct must hold the structure
        /// size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Managed copy of WINTRUST_DATA, with the union represented by the pFile pointer alone,
        /// which fits dwUnionChoice 1 as set in IsFileSignatureValid.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        /// <summary>
        /// Passes the action GUID by pointer through LPStruct marshaling and the data block as a
        /// raw pointer; a return value of 0 means the trust check succeeded.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, IntPtr pWVTData);

        /// <summary>
        /// Builds the two structures in unmanaged memory, calls WinVerifyTrust with the GUID held
        /// in GenericVerifyV2, no UI and no revocation checks, and frees the memory in finally.
        /// DestroyStructure on the file info releases the native copy of the path string; the data
        /// block holds only numbers and pointers, so FreeHGlobal alone releases it.
        /// </summary>
        private static bool IsFileSignatureValid(string FilePath)
        {
            Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
            var FileInfo = new WINTRUST_FILE_INFO { cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)), pcwszFilePath = FilePath };
            IntPtr pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
            IntPtr pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA)));
            try
            {
                // fDeleteOld is false because the freshly allocated block holds no earlier
                // structure to release.
                Marshal.StructureToPtr(FileInfo, pFile, false);
                // WTD_UI_NONE = 2, WTD_REVOKE_NONE = 0, WTD_CHOICE_FILE = 1, WTD_STATEACTION_IGNORE = 0
                var Data = new WINTRUST_DATA { cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)), dwUIChoice = 2, fdwRevocationChecks = 0, dwUnionChoice = 1, pFile = pFile, dwStateAction = 0 };
                Marshal.StructureToPtr(Data, pData, false);
                // With dwStateAction set to 0 no state handle is kept, so no second call to close
                // it is needed.
                return WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, pData) == 0;
            }
            finally
            {
                Marshal.DestroyStructure(pFile, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(pFile);
                Marshal.FreeHGlobal(pData);
            }
        }

        /// <summary>
        /// Install flow for a downloadable app, started from a card click: it validates the URL,
        /// file name and checksum, queues one install item for the service, then watches for the
        /// installer process. It is async void, so failures have to be caught here; the catch shows
        /// an error text for 1.5 s and finally removes the overlay.
        /// </summary>
        private async void DownloadAndInstallAsync(int appIndex, string installerCheckSum, string installerUrl, string installerParam)
        {
            string processName = null;

            try
            {
                await ShowInstallMaskAsync(Application.Current.TryFindResource("T_Support_Wait_1004_0004") as string);

                Uri installerUri;
                // Absolute https URLs pass; http URLs, file paths and relative strings throw and
                // end in the error display.
                if (string.IsNullOrWhiteSpace(installerUrl) ||
                    !Uri.TryCreate(installerUrl, UriKind.Absolute, out installerUri) ||
                    !string.Equals(installerUri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidOperationException("InstallerUrl must be a valid HTTPS URL.");
                }

                // The file name comes from the URL's path without its query. Example: a path
                // ending in /files/setup.exe gives setup.exe and the process name setup, while a
                // path ending in a slash gives an empty name and is rejected.
                string fileName = Path.GetFileName(installerUri.LocalPath);
                if (string.IsNullOrWhiteSpace(fileName) ||
                    !string.Equals(fileName, Path.GetFileName(fileName), StringComparison.Ordinal))
                {
                    throw new InvalidOperationException("Invalid installer file name.");
                }

                // Example: a checksum written as lowercase hex in dash-separated groups normalizes
                // to 64 uppercase hex characters and passes, while a 40-character value fails.
                string normalizedChecksum = NormalizeSha256(installerCheckSum);
                if (!IsValidSha256(normalizedChecksum))
                {
                    throw new InvalidOperationException("InstallerCheckSum must be a valid SHA-256 value.");
                }

                // The process watched later is the file name without its extension, so an
                // installer that runs under another executable name is not seen, and the wait ends
                // after 10 seconds with Completed=False.
                processName = Path.GetFileNameWithoutExtension(fileName);
                DataCenter.Print($"Preparing secure installer: Url={installerUrl}, FileName={fileName}, SHA256={normalizedChecksum}");

                // Processes with that name already running are recorded before the install is
                // sent, so WaitForProcessExit treats only a new PID as the installer.
                System.Collections.Generic.HashSet<int> excludedPids =
                    await SnapshotProcessIdsAsync(processName);

                // The install list is emptied first so this item is sent alone.
                DataCenter._Live_Update.ClearData();
                // The item type is taken from List_InstallData's generic argument at run time and
                // filled through dynamic, so a misspelled or mistyped member fails only when this
                // code runs.
                dynamic data = Activator.CreateInstance(
                    DataCenter._Live_Update.List_InstallData.GetType().GetGenericArguments()[0]);
                data.Component = "RecommendApp";
                data.iType = 21;
                data.DisplayStr = DataCenter.List_RecommendApp[appIndex].Title;
                data.LocalVer = "";
                data.OnlineVer = "";
                data.Size = 0;
                data.FileName = fileName;
                data.Parameter = installerParam ?? "";
                data.WebPath = installerUrl;
                data.HardwareId = "";
                data.InstallPath = "";
                data.InstallReboot = 0;
                // CRC carries the normalized SHA-256 string in place of a CRC value.
                data.CRC = normalizedChecksum;
                DataCenter._Live_Update.List_InstallData.Add(data);

                SendInstallCommands();
                DataCenter.Print($"Secure installer command sent: {fileName}");

                // The polling wait runs off the UI thread; exitTimeoutMs of -1 sets no exit
                // deadline, so the overlay stays until the new installer process ends.
                bool completed = await Task.Run(() =>
                    WaitForProcessExit(processName, excludedPids, startTimeoutMs: 10000, exitTimeoutMs: -1));

                DataCenter.Print($"Installer process monitoring finished: Process={processName}, Completed={completed}");

                // Cards are rebuilt afterwards so the button text reflects the new install state.
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    RefreshRecommendAppCards();
                });
            }
            catch (Exception ex)
            {
                DataCenter.Print("DownloadAndInstallAsync failed: " + ex.ToString());
                await ShowInstallErrorAsync();
            }
            finally
            {
                // Awaited in finally so the overlay is removed after success and after the error
                // display alike.
                await HideInstallMaskAsync();
            }
        }

        /// <summary>
        /// Runs the fixed helper executable with an allowed switch through the same install
        /// channel: existence check, signature check, argument check, PID snapshot, queued item,
        /// process wait, card refresh. Any failed check throws into the catch, which shows the
        /// error text.
        /// </summary>
        private async void ExecuteToastServerAsync(string command, string displayName)
        {
            string processName = Path.GetFileNameWithoutExtension(TrustedToastServerPath);

            try
            {
                await ShowInstallMaskAsync(Application.Current.TryFindResource("T_Support_Wait_1004_0004") as string);

                // GetFullPath normalizes the fixed path; no value from app data takes part in it.
                string trustedPath = Path.GetFullPath(TrustedToastServerPath);
                if (!File.Exists(trustedPath))
                {
                    throw new FileNotFoundException("PELRAVEL.ToastServer.exe was not found.", trustedPath);
                }

                // The signature check is moved off the UI thread, and the expected signer text is
                // a fixed string.
                bool isSigned = await Task.Run(() => VerifyPELRAVELSignature(trustedPath, "EXAMPLE VENDOR CO., LTD."));
                if (!isSigned)
                {
                    throw new System.Security.SecurityException("PELRAVEL.ToastServer.exe signature verification failed.");
                }

                // The command is mapped to a canonical switch; anything else, including an empty
                // command, throws.
                var trustedArguments = GetTrustedToastServerArguments(command);
                if (trustedArguments == null)
                {
                    throw new System.Security.SecurityException("Unsupported PELRAVEL.ToastServer command: " + command);
                }

                System.Collections.Generic.HashSet<int> excludedPids =
                    await SnapshotProcessIdsAsync(processName);

                DataCenter._Live_Update.ClearData();
                dynamic data = Activator.CreateInstance(
                    DataCenter._Live_Update.List_InstallData.GetType().GetGenericArguments()[0]);
                FileInfo fileInfo = new FileInfo(trustedPath);

                data.Component = "RecommendAppLocal";
                // Component and iType differ from the download flow's values, InstallPath names
                // the local file, and WebPath and CRC stay empty.
                data.iType = 2101;
                data.DisplayStr = string.IsNullOrWhiteSpace(displayName) ? "PELRAVEL.ToastServer" : displayName;
                data.LocalVer = "";
                data.OnlineVer = "";
                // Size comes from the file on disk, unlike the download item, which sends 0.
                data.Size = fileInfo.Length;
                data.FileName = fileInfo.Name;
                data.Parameter = trustedArguments;
                data.WebPath = "";
                data.HardwareId = "";
                data.InstallPath = trustedPath;
                data.InstallReboot = 0;
                data.CRC = "";
                DataCenter._Live_Update.List_InstallData.Add(data);

                SendInstallCommands();
                DataCenter.Print($"Trusted local command sent: File={trustedPath}, Command={command}");

                bool completed = await Task.Run(() =>
                    WaitForProcessExit(processName, excludedPids, startTimeoutMs: 10000, exitTimeoutMs: -1));

                DataCenter.Print($"ToastServer monitoring finished: Completed={completed}");

                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    RefreshRecommendAppCards();
                });
            }
            catch (Exception ex)
            {
                DataCenter.Print("ExecuteToastServerAsync failed: " + ex.ToString());
                await ShowInstallErrorAsync();
            }
            finally
            {
                await HideInstallMaskAsync();
            }
        }

        /// <summary>
        /// Allow-list for helper arguments. Input is trimmed and lower-cased before matching, and
        /// the returned value is a literal, not the input. Example: " /INSTALL_GC " returns
        /// "/install_gc", while "/install_gc x" returns null.
        /// </summary>
        private static string GetTrustedToastServerArguments(string command)
        {
            switch ((command ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "/install_gc":
                    return "/install_gc";

                case "/launch_gc":
                    return "/launch_gc";

                default:
                    return null;
            }
        }

        /// <summary>
        /// Sends the queued install list to the service: the JSON of List_InstallData, UTF-8
        /// encoded, is written after the first 8 bytes of DataCenter.CMD_LU_InstallData, then the
        /// execute command follows. Array.Resize keeps the existing bytes up to the new length, so
        /// the 8-byte prefix already in the array is reused.
        /// </summary>
        private void SendInstallCommands()
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(
                CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter._Live_Update.List_InstallData));
            // Example: a 500-byte JSON makes the array 508 bytes long, with the JSON at offsets 8
            // through 507.
            Array.Resize(ref DataCenter.CMD_LU_InstallData, 8 + data.Length);
            Array.Copy(data, 0, DataCenter.CMD_LU_InstallData, 8, data.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_InstallData);

            DataCenter.IsUpdating = true;
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_ExecuteTask);
            DataCenter._Live_Update.UI_Refresh();
        }

        /// <summary>
        /// Returns the PIDs of running processes with the given name, collected on a pool thread.
        /// The IDs are copied into the set before the Process objects are disposed in finally, so
        /// disposal does not affect the result.
        /// </summary>
        private async Task<HashSet<int>> SnapshotProcessIdsAsync(string processName)
        {
            return await Task.Run(() =>
            {
                Process[] processes = Process.GetProcessesByName(processName);
                try
                {
                    return new HashSet<int>(processes.Select(process => process.Id));
                }
                finally
                {
                    foreach (Process process in processes)
                    {
                        process.Dispose();
                    }
                }
            });
        }

        /// <summary>
        /// Shows the wait overlay on the UI thread: creates the shared UC_UpdateContent on first
        /// use, adds it to the pop-up grid once, tells MainUI to show its mask and sets the
        /// message. It works on DataCenter._UC_Live_Update rather than this, so that instance must
        /// be set.
        /// </summary>
        private async Task ShowInstallMaskAsync(string message)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (DataCenter._UC_UpdateContent == null)
                {
                    DataCenter._UC_UpdateContent = new UC_UpdateContent();
                    Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 1);
                    DataCenter._UC_UpdateContent.SetTemplate(true, false);
                }

                if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_UpdateContent))
                {
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
                }

                DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                DataCenter._UC_UpdateContent.Update("", "", message ?? string.Empty);
            });
        }

        /// <summary>
        /// Undoes ShowInstallMaskAsync and also drops the shared UC_UpdateContent, so the next show
        /// creates a new one. Failures are logged rather than thrown because this runs inside
        /// finally blocks.
        /// </summary>
        private async Task HideInstallMaskAsync()
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                try
                {
                    if (DataCenter._UC_Live_Update != null &&
                        DataCenter._UC_Live_Update.grid_pop_window != null &&
                        DataCenter._UC_UpdateContent != null)
                    {
                        DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_UpdateContent);
                    }

                    DataCenter._UC_UpdateContent = null;
                    if (DataCenter._UC_Live_Update != null && DataCenter._UC_Live_Update.grid_pop_window != null)
                    {
                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                    }
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
                catch (Exception ex)
                {
                    DataCenter.Print("HideInstallMaskAsync failed: " + ex.ToString());
                }
            });
        }

        /// <summary>
        /// Replaces the overlay text with the install-failed resource and sets both status fields
        /// to 99, then keeps it visible for 1.5 s before the caller's finally hides it. Nothing
        /// visible changes when the overlay was not created.
        /// </summary>
        private async Task ShowInstallErrorAsync()
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (DataCenter._UC_UpdateContent != null)
                {
                    DataCenter._UC_UpdateContent.Update(
                        "99",
                        "99",
                        Application.Current.TryFindResource("T_Support_Wait_1004_7002") as string);
                }
            });

            await Task.Delay(1500);
        }

        /// <summary>
        /// Removes dashes and spaces and upper-cases the rest; blank input becomes an empty string,
        /// which IsValidSha256 rejects.
        /// </summary>
        private static string NormalizeSha256(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            return value.Replace("-", string.Empty)
                        .Replace(" ", string.Empty)
                        .Trim()
                        .ToUpperInvariant();
        }

        /// <summary>
        /// A SHA-256 digest written in hex has 64 characters; Uri.IsHexDigit accepts 0-9, a-f and
        /// A-F.
        /// </summary>
        private static bool IsValidSha256(string value)
        {
            return !string.IsNullOrWhiteSpace(value) &&
                   value.Length == 64 &&
                   value.All(Uri.IsHexDigit);
        }

        /// <summary>
        /// Two polling phases on the caller's thread: every 500 ms up to startTimeoutMs, look for a
        /// process with this name whose PID is not excluded; then, every second, check whether that
        /// PID still exists. Returns true when it exits, and false if none appeared, the exit
        /// deadline passed or an error occurred.
        /// </summary>
        private static bool WaitForProcessExit(string processName, HashSet<int> excludedPids, int startTimeoutMs = 10000, int exitTimeoutMs = -1)
        {
            // A null exclusion set means any matching process counts as new.
            if (excludedPids == null)
            {
                excludedPids = new HashSet<int>();
            }

            try
            {
                var stopwatch = Stopwatch.StartNew();
                int targetPid = -1;

                while (stopwatch.ElapsedMilliseconds < startTimeoutMs)
                {
                    Process[] processes = Process.GetProcessesByName(processName);
                    foreach (var p in processes)
                    {
                        // When several new processes match in one pass, the last one listed is
                        // tracked and the others are not.
                        if (!excludedPids.Contains(p.Id))
                        {
                            targetPid = p.Id;
                        }
                        p.Dispose();
                    }

                    if (targetPid != -1)
                    {
                        break;
                    }

                    Thread.Sleep(500);
                }

                if (targetPid == -1)
                {
                   DataCenter.Print($"[Monitor] No new process '{processName}' started within {startTimeoutMs}ms (excluded PIDs: {excludedPids.Count}).");
                   return false;
                }

                DataCenter.Print($"[Monitor] New process '{processName}' detected (PID={targetPid}). Waiting for exit...");

                // The exit deadline counts from detection, not from the start of the wait.
                // Example: exitTimeoutMs 60000 allows 60 s after the PID is found, and -1 disables
                // the check.
                stopwatch.Restart();
                while (true)
                {
                    Process[] processes = Process.GetProcessesByName(processName);
                    bool exists = false;
                    foreach (var p in processes)
                    {
                        if (p.Id == targetPid) exists = true;
                        p.Dispose();
                    }

                    if (!exists)
                    {
                        DataCenter.Print($"[Monitor] Process '{processName}' (PID={targetPid}) has exited.");
                        return true;
                    }

                    if (exitTimeoutMs != -1 && stopwatch.ElapsedMilliseconds > exitTimeoutMs)
                    {
                        DataCenter.Print($"[Monitor] Process '{processName}' (PID={targetPid}) wait timeout.");
                        return false;
                    }

                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("[Monitor] Error in WaitForProcessExit: " + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Chooses the URL for an app: its own WebsiteURL first, then the first requirement whose
        /// Platform equals supportedPlatform ignoring case and has a URL, then the first
        /// requirement with any URL, else an empty string. Example: no app URL and requirements A
        /// without a URL and B with one, asked for A, gives B's URL.
        /// </summary>
        private static string GetWebsiteURL(int appIndex, string supportedPlatform)
        {
            var app = DataCenter.List_RecommendApp[appIndex];

            // Priority 1: App-level WebsiteURL
            if (!string.IsNullOrEmpty(app.WebsiteURL))
            {
                return app.WebsiteURL;
            }

            // Priority 2: Requirements matching supportedPlatform
            // Priority 3: Any available Requirements WebsiteURL
            if (app.Requirements == null || app.Requirements.Count == 0)
            {
                return string.Empty;
            }

            var matchedReq = app.Requirements.FirstOrDefault(r =>
                string.Equals(r.Platform, supportedPlatform, StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrEmpty(r.WebsiteURL));

            if (matchedReq != null)
            {
                DataCenter.Print($"GetWebsiteURL [{appIndex}]: WebsiteURL is empty, fallback to Requirements Platform '{matchedReq.Platform}' URL: {matchedReq.WebsiteURL}");
                return matchedReq.WebsiteURL;
            }

            var fallbackReq = app.Requirements.FirstOrDefault(r => !string.IsNullOrEmpty(r.WebsiteURL));
            if (fallbackReq != null)
            {
                DataCenter.Print($"GetWebsiteURL [{appIndex}]: No platform match, fallback to first available URL: {fallbackReq.WebsiteURL}");
                return fallbackReq.WebsiteURL;
            }

            DataCenter.Print($"GetWebsiteURL [{appIndex}]: No WebsiteURL found in app or Requirements.");
            return string.Empty;
        }

        /// <summary>
        /// Removes the shared UC_UpdateContent from the pop-up grid if it is there, without hiding
        /// the grid or clearing the DataCenter reference as HideInstallMaskAsync does.
        /// </summary>
        private void CleanupDownloadUI()
        {
            try
            {
                if (DataCenter._UC_UpdateContent != null && DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_UpdateContent))
                {
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_UpdateContent);
                    DataCenter.Print("Removed UC_UpdateContent from grid_pop_window");
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("CleanupDownloadUI error: " + ex.Message);
            }
        }

        /// <summary>
        /// Looks for a main package of the current user whose family name equals AppxPackage,
        /// ignoring case; the empty user security ID asks for the current user's packages. A failed
        /// package query, a null name or no match gives false.
        /// </summary>
        public static bool IsStoreAppInstalled(string AppxPackage)
        {
            try
            {
                PackageManager packageManager = new PackageManager();
                var packages = packageManager.FindPackagesForUserWithPackageTypes("", PackageTypes.Main);
                foreach (var package in packages)
                {
                    if (package.Id.FamilyName.Equals(AppxPackage, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Failed to query package: {ex.Message}");
            }
            return false;
        }

        /// <summary>
        /// Lays out cards in order: a card with a banner gets a full card, and cards without one
        /// are paired two per card. A pending single small card is placed alone when a banner card
        /// arrives or the list ends. Example: S1, B1, S2, S3, S4 gives S1 alone, B1, S2+S3, then S4
        /// alone.
        /// </summary>
        public void AddCard(List<CardModel> cardList)
        {
            CardModel tempCard = null;

            foreach (var card in cardList)
            {
                if (!string.IsNullOrEmpty(card.BannerImage))
                {
                    if (tempCard != null)
                    {
                        CreateCombinedSmallCards(tempCard, null);
                        // Even if there is only one card left, it will be displayed, but without the left border (the right border will be displayed)
                        tempCard = null;
                    }
                    CreateCard(card, true);
                }
                else
                {
                    if (tempCard == null)
                    {
                        // Small size card, temporarily store it
                        tempCard = card;
                    }
                    else
                    {
                        CreateCombinedSmallCards(tempCard, card);
                        tempCard = null;
                    }
                }
            }

            // Process the last remaining small card
            if (tempCard != null)
            {
                // Even if there is only one card left, it will be displayed, but without the left border (the right border will be displayed)
                CreateCombinedSmallCards(tempCard, null);
            }
        }

        /// <summary>
        /// Builds one card from CardStyle; the template is applied at once so its named parts can
        /// be found and filled. If the title, description, button or image part is missing, the
        /// card is skipped. Both banner and plain cards are 680 high, while the text panel limit is
        /// 340 with a banner and 320 without.
        /// </summary>
        private void CreateCard(CardModel cardData, bool isLargeCard)
        {
            var cardControl = new Control();
            cardControl.Style = (Style)FindResource("CardStyle");
            cardControl.ApplyTemplate(); // Apply template to get internal elements

            var bannerImage = cardControl.Template.FindName("BannerImage", cardControl) as Image;
            var bannerBorder = cardControl.Template.FindName("BannerBorder", cardControl) as Border;
            var cardTitle = cardControl.Template.FindName("CardTitle1", cardControl) as TextBlock;
            var cardDescription = cardControl.Template.FindName("CardDescription1", cardControl) as TextBlock;
            var installButton = cardControl.Template.FindName("InstallButton1", cardControl) as Button;
            var stackPanel = cardControl.Template.FindName("Content1", cardControl) as StackPanel;

            if (cardTitle == null || cardDescription == null || installButton == null || bannerImage == null)
            {
                return;
            }

            cardTitle.Text = cardData.DisplayName;
            cardDescription.Text = cardData.Description;
            cardDescription.ToolTip = cardData.Description;
            installButton.Visibility = Visibility.Visible;
            installButton.Tag = cardData.Index;
            installButton.Content = cardData.InstallStatusText;
            installButton.Command = cardData.LaunchCommand;
            installButton.Visibility = Visibility.Visible;
            stackPanel.Visibility = Visibility.Visible;

            if (!string.IsNullOrEmpty(cardData.BannerImage))
            {
                bannerImage.Visibility = Visibility.Visible;
                bannerBorder.Visibility = Visibility.Visible;

                // The banner is loaded through a pack URI from the Images folder of the assembly
                // named by DataCenter.ComponentName, so BannerImage must be a file name in that
                // folder; a value of a.png loads Images/a.png.
                bannerImage.Source = new BitmapImage(
                    new Uri("pack://application:,,,/" + DataCenter.ComponentName + ";Component/Images/" + cardData.BannerImage, UriKind.RelativeOrAbsolute));
                // The description is capped at 133 in both layouts; only the plain card also moves
                // it with a margin.
                cardDescription.MaxHeight = 133;
                stackPanel.MaxHeight = 340;
                cardControl.Height = 680;
            }
            else
            {
                bannerImage.Visibility = Visibility.Collapsed;
                cardDescription.Margin = new Thickness(30, 23, 0, 0);
                cardDescription.MaxHeight = 133;
                stackPanel.MaxHeight = 320;
                cardControl.Height = 680;
            }

            // Add to panel
            Stack_RecommendAPP_Content.Children.Add(cardControl);
        }

        /// <summary>
        /// Fills the two halves of one CardStyle card: slot 1 from cardData1 and slot 2 from
        /// cardData2. A null argument leaves its slot as the template defines it, which is how
        /// AddCard shows an odd small card alone.
        /// </summary>
        private void CreateCombinedSmallCards(CardModel cardData1, CardModel cardData2)
        {
            var cardControl = new Control();
            cardControl.Style = (Style)FindResource("CardStyle");
            cardControl.ApplyTemplate(); // Apply template to get internal elements

            var cardTitle = cardControl.Template.FindName("CardTitle1", cardControl) as TextBlock;
            var cardDescription = cardControl.Template.FindName("CardDescription1", cardControl) as TextBlock;
            var installButton = cardControl.Template.FindName("InstallButton1", cardControl) as Button;

            var cardTitle2 = cardControl.Template.FindName("CardTitle2", cardControl) as TextBlock;
            var cardDescription2 = cardControl.Template.FindName("CardDescription2", cardControl) as TextBlock;
            var installButton2 = cardControl.Template.FindName("InstallButton2", cardControl) as Button;

            var stackPanel = cardControl.Template.FindName("Content1", cardControl) as StackPanel;
            var stackPanel2 = cardControl.Template.FindName("Content2", cardControl) as StackPanel;

            // card 1
            if (cardData1 != null)
            {
                cardTitle.Text = cardData1.DisplayName;
                cardDescription.Text = cardData1.Description;
                cardDescription.ToolTip = cardData1.Description;
                installButton.Tag = cardData1.Index;
                installButton.Content = cardData1.InstallStatusText;
                installButton.Command = cardData1.LaunchCommand;
                installButton.Visibility = Visibility.Visible;
                cardTitle.Margin = new Thickness(30, 32, 0, 0);
                cardDescription.Margin = new Thickness(30, 23, 0, 0);
                cardDescription.MaxHeight = 125;
                stackPanel.MaxHeight = 320;
                stackPanel.Visibility = Visibility.Visible;
            }

            // card 2
            if (cardData2 != null)
            {
                cardTitle2.Text = cardData2.DisplayName;
                cardDescription2.Text = cardData2.Description;
                cardDescription2.ToolTip = cardData2.Description;
                installButton2.Tag = cardData2.Index;
                installButton2.Content = cardData2.InstallStatusText;
                installButton2.Command = cardData2.LaunchCommand;
                installButton2.Visibility = Visibility.Visible;
                cardTitle2.Margin = new Thickness(30, 32, 0, 0);
                cardDescription2.Margin = new Thickness(30, 23, 0, 0);
                cardDescription2.MaxHeight = 125;
                stackPanel2.MaxHeight = 320;
                stackPanel2.Visibility = Visibility.Visible;
            }
            cardControl.Height = 680;
            // Add to panel
            Stack_RecommendAPP_Content.Children.Add(cardControl);
        }

        /// <summary>
        /// Unloaded handler. A new delegate for the same method and target compares equal, so the
        /// removal matches the subscription added on load. It also clears suggestion and install
        /// data and the card stack, and removes the install-reminder pop-up in a later dispatcher
        /// operation.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Unload Live Update UI.");

            // Unregister network change event
            NetworkChange.NetworkAddressChanged -= new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);

            // Cleanup suggestion item list
            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }

            // Cleanup Live Update data
            DataCenter._Live_Update.ClearData();

            // Reset NVIDIA message state
            if (DataCenter.NVIDIA_MessagePage > 0 && !DataCenter.NVIDIA_Message_Done)
            {
                // A message page that was reached but not marked done is reset to 0, which lets
                // Btn_Advanced_Click show that message again later.
                DataCenter.NVIDIA_MessagePage = 0;
            }

            // Cleanup Recommend App cards to prevent duplication when switching back
            if (this.Stack_RecommendAPP_Content != null && this.Stack_RecommendAPP_Content.Children.Count > 0)
            {
                this.Stack_RecommendAPP_Content.Children.Clear();
            }

            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                {
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_Install_Reminder);
                }
            }), new object[0]);
        }
        /// <summary>
        /// Clears the update list and the checkbox references and restores the default cursor,
        /// queued to the control's dispatcher so callers on any thread can use it.
        /// </summary>
        internal void ClearUI()
        {
            this.Stack_ScanData_Content.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Stack_ScanData_Content.Children.Clear();
                List_CheckBox.Clear();
                Mouse.OverrideCursor = null;
            }), new object[0]);
        }
        /// <summary>
        /// Rebuilds the Live Update tab on the UI thread from DataCenter._Live_Update: regenerates
        /// its data, sets button positions, styles and panel visibility, then, when online, builds
        /// one checkbox per Level 0 row under group headers and may show the firmware reminder. It
        /// re-enables the controls that the scan and install buttons disabled, and clears the wait
        /// cursor.
        /// </summary>
        internal void GenerateUI()
        {
            this.Stack_ScanData_Content.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Stack_ScanData_Content.Children.Clear();
                List_CheckBox.Clear();

                // Generate_BDData runs before List_UpdateData is read, so the Level 0 test below
                // sees its result.
                DataCenter._Live_Update.Generate_BDData();

                var Has_UpdateData = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 0) > -1;

                this.rb_LiveUpdate.IsEnabled = true;
                this.rb_MicrosoftApp.IsEnabled = true;

                // Scan
                this.Grid_NoData.Visibility = Has_UpdateData ? Visibility.Collapsed : Visibility.Visible;
                this.Grid_ScanData.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
                this.Btn_Advanced.SetValue(Grid.ColumnProperty, Has_UpdateData ? 4 : 6);
                this.Btn_Scan.SetValue(Grid.ColumnProperty, Has_UpdateData ? 6 : 8);
                if (Has_UpdateData)
                {
                    if (this.TryFindResource("Style_LU_Button_Scan_280x70") != null)
                        this.Btn_Scan.SetResourceReference(FrameworkElement.StyleProperty, "Style_LU_Button_Scan_280x70");
                }
                else if (this.TryFindResource("Style_LU_Button_Install_280x70") != null)
                {
                    this.Btn_Scan.SetResourceReference(FrameworkElement.StyleProperty, "Style_LU_Button_Install_280x70");
                }
                this.Btn_Advanced.IsEnabled = true;
                this.Btn_Scan.IsEnabled = true;
                this.Btn_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked.Value) > -1;
                this.Canvas_Mask.Visibility = Visibility.Collapsed;

                // When the Live Update tab is selected, visibility matches Rb_LiveUpdate_Checked;
                // otherwise the Live Update controls are hidden and the panel of whichever other
                // tab is checked is shown, so a rebuild keeps the user's tab.
                if (this.rb_LiveUpdate.IsChecked == true)
                {
                    this.TxtBlock_LU_Item.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
                    this.TxtBlock_LU_CurrVer.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
                    this.TxtBlock_LU_OnlineVer.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
                    this.TxtBlock_LU_Size.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
                    this.Btn_Install.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
                    this.Btn_Advanced.Visibility = Visibility.Visible;
                    this.Btn_Scan.Visibility = Visibility.Visible;
                    this.Line_base.Visibility = Visibility.Visible;
                    this.TextBlock_ScanResult.Visibility = Visibility.Visible;
                    this.sv_MicrosoftAPP.Visibility = Visibility.Collapsed;
                    this.sv_PELRAVELRecommend.Visibility = Visibility.Collapsed;
                    this.sv_LiveUpdate.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Btn_Install.Visibility = Visibility.Collapsed;
                    this.Btn_Advanced.Visibility = Visibility.Collapsed;
                    this.Btn_Scan.Visibility = Visibility.Collapsed;
                    this.Line_base.Visibility = Visibility.Collapsed;
                    this.TxtBlock_LU_Item.Visibility = Visibility.Collapsed;
                    this.TxtBlock_LU_CurrVer.Visibility = Visibility.Collapsed;
                    this.TxtBlock_LU_OnlineVer.Visibility = Visibility.Collapsed;
                    this.TxtBlock_LU_Size.Visibility = Visibility.Collapsed;
                    this.TextBlock_ScanResult.Visibility = Visibility.Collapsed;
                    this.sv_MicrosoftAPP.Visibility = this.rb_MicrosoftApp.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
                    this.sv_PELRAVELRecommend.Visibility = this.rb_RecommendApp.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
                    this.sv_LiveUpdate.Visibility = Visibility.Collapsed;
                }

                // IsNetworkConnected chooses between the update list and the no-network text, and
                // IsScanned leaves the result texts unchanged until a scan has been started.
                if (DataCenter.IsNetworkConnected)
                {
                    if (Has_UpdateData)
                    {
                        string s_Rule = string.Empty;
                        string s_Rule_B = string.Empty;
                        CheckBox checkBox_Buf = null;

                        // The suggested list is rebuilt on each pass and stays null when no row
                        // qualifies, which the reminder test below depends on.
                        if (DataCenter.List_Suggested_Item != null)
                        {
                            DataCenter.List_Suggested_Item.Clear();
                            DataCenter.List_Suggested_Item = null;
                        }

                        for (int i = 0; i < DataCenter._Live_Update.List_UpdateData.Count; i++)
                        {
                            // A row counts as suggested when DisplayStr contains the LED or MCU
                            // firmware update text and Info_Content contains "suggest", matched
                            // case-sensitively; the list stores indices into List_UpdateData.
                            if ((DataCenter._Live_Update.List_UpdateData[i].DisplayStr.Contains("LED FW Update") && DataCenter._Live_Update.List_UpdateData[i].Info_Content.Contains("suggest"))
                                 || (DataCenter._Live_Update.List_UpdateData[i].DisplayStr.Contains("MCU FW Update") && DataCenter._Live_Update.List_UpdateData[i].Info_Content.Contains("suggest")))
                            {
                                if (DataCenter.List_Suggested_Item == null)
                                {
                                    DataCenter.List_Suggested_Item = new List<int>();
                                }
                                DataCenter.List_Suggested_Item.Add(i);
                            }

                            // Rows other than Level 0, and Level 0 rows with iType 99, get no
                            // checkbox or header.
                            if (DataCenter._Live_Update.List_UpdateData[i].Level == 0)
                            {
                                if (DataCenter._Live_Update.List_UpdateData[i].iType != 99)
                                {
                                    if (DataCenter._Live_Update.List_UpdateData[i].DisplayStr.Contains("MCU FW Update"))
                                    {
                                        s_Rule = this.TryFindResource("T_Support_FW_MCU") as string;
                                    }
                                    else
                                    {
                                        // The resource key is the type name with spaces turned
                                        // into underscores; for example a TypeName of "Chip
                                        // Driver" looks up T_Support_Chip_Driver, and a missing
                                        // resource shows the raw type name.
                                        s_Rule = this.TryFindResource("T_Support_" + DataCenter._Live_Update.List_UpdateData[i].TypeName.Replace(" ", "_")) as string;
                                    }

                                    if (string.IsNullOrWhiteSpace(s_Rule))
                                    {
                                        s_Rule = DataCenter._Live_Update.List_UpdateData[i].TypeName;
                                    }

                                    // A header is added whenever the group text differs from the
                                    // previous row's, so grouping follows the order of
                                    // List_UpdateData: types A, A, B, A give headers A, B and then
                                    // A again.
                                    if (!s_Rule.Equals(s_Rule_B))
                                    {
                                        s_Rule_B = s_Rule;


                                        var border = new Border();
                                        border.Width = 2534;
                                        border.Height = 100;
                                        border.HorizontalAlignment = HorizontalAlignment.Left;
                                        var cardTitle = new TextBlock();
                                        cardTitle.Text = s_Rule;
                                        cardTitle.TextAlignment = TextAlignment.Left;
                                        cardTitle.VerticalAlignment = VerticalAlignment.Top;
                                        cardTitle.Padding = new Thickness(68, 40, 0, 0);
                                        if (this.TryFindResource("Style_LiveUpdate_Title_32") != null)
                                        {
                                            cardTitle.SetResourceReference(FrameworkElement.StyleProperty, "Style_LiveUpdate_Title_32");
                                        }
                                        border.Child = cardTitle;
                                        Stack_ScanData_Content.Children.Add(border);
                                    }

                                    checkBox_Buf = new CheckBox();
                                    // Tag carries TargetArrayIndex, which Btn_Install_Click later
                                    // parses and passes to AddData.
                                    checkBox_Buf.Tag = DataCenter._Live_Update.List_UpdateData[i].TargetArrayIndex;
                                    checkBox_Buf.DataContext = DataCenter._Live_Update.List_UpdateData[i];
                                    if (DataCenter._Live_Update.List_UpdateData[i].DisplayStr == "Norton 360")
                                    {
                                        if (this.TryFindResource("Style_CheckBox_UpdateItem_Norton") != null)
                                        {
                                            checkBox_Buf.SetResourceReference(FrameworkElement.StyleProperty, "Style_CheckBox_UpdateItem_Norton");
                                        }
                                    }
                                    else
                                    {
                                        if (this.TryFindResource("Style_CheckBox_UpdateItem") != null)
                                        {
                                            checkBox_Buf.SetResourceReference(FrameworkElement.StyleProperty, "Style_CheckBox_UpdateItem");
                                        }
                                    }

                                    checkBox_Buf.Checked += new RoutedEventHandler(CheckBox_Buf_Checked);
                                    checkBox_Buf.Unchecked += new RoutedEventHandler(CheckBox_Buf_Unchecked);

                                    string TypeDesc = "";
                                    // iType values 11, 21 and 22 pick specific type labels for the
                                    // accessible name; any other value uses the generic Live
                                    // Update label.
                                    switch (DataCenter._Live_Update.List_UpdateData[i].iType)
                                    {
                                        case 11:
                                            TypeDesc = this.TryFindResource("T_Support_Drivers") as string;
                                            break;
                                        case 21:
                                            TypeDesc = this.TryFindResource("T_Support_Utilities") as string;
                                            break;
                                        case 22:
                                            TypeDesc = this.TryFindResource("T_Support_Third_Party_Utilities") as string;
                                            break;
                                        default:
                                            TypeDesc = this.TryFindResource("T_Support_LiveUpdate") as string;
                                            break;
                                    }

                                    // Add Display name to AutomationProperties.Name
                                    if (!string.IsNullOrEmpty(DataCenter._Live_Update.List_UpdateData[i].DisplayStr))
                                    {
                                        TypeDesc = $"{TypeDesc} {DataCenter._Live_Update.List_UpdateData[i].DisplayStr}";
                                    }

                                    // The accessible name is the type label followed by the
                                    // display name, or the label alone when DisplayStr is empty.
                                    checkBox_Buf.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, TypeDesc);

                                    List_CheckBox.Add(checkBox_Buf);
                                    Stack_ScanData_Content.Children.Add(List_CheckBox[List_CheckBox.Count - 1]);
                                }
                            }
                        }

                        // With ScanPage 1 and suggestions present, the reminder shows once:
                        // ScanPage is reset to 0 right away, and the Contains test stops a second
                        // copy when the reminder is already in the pop-up grid.
                        if (DataCenter.ScanPage == 1 && DataCenter.List_Suggested_Item != null)
                        {
                            DataCenter.ScanPage = 0;
                            // Guard against showing duplicate install reminder
                            if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Install_Reminder))
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                // The reminder's content is set and the pop-up is added in two
                                // separate queued dispatcher operations.
                                DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Style
                                    DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                                    DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;
                                    if (this.TryFindResource("br_Install_Reminder_title_pop") != null)
                                        DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.SetResourceReference(FrameworkElement.StyleProperty, "br_Install_Reminder_title_pop");
                                    if (this.TryFindResource("tb_Install_Reminder_title") != null)
                                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.SetResourceReference(FrameworkElement.StyleProperty, "tb_Install_Reminder_title");
                                    DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_LiveUpdate") as string;
                                    DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = this.TryFindResource("T_Support_ReminderFW_Str") as string;
                                    DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_No") as string;
                                    DataCenter._UC_Install_Reminder.btn_Close.Margin = new Thickness(429, 471, 0, 0);
                                    DataCenter._UC_Install_Reminder.btn_Close.Width = 280;
                                    DataCenter._UC_Install_Reminder.btn_Close.Visibility = Visibility.Visible;
                                    DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Yes") as string;
                                    DataCenter._UC_Install_Reminder.btn_Install.Margin = new Thickness(789, 471, 0, 0);
                                    DataCenter._UC_Install_Reminder.btn_Install.Width = 280;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Visible;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_PD.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_4_PD.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_ForceRestart.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Collapsed;
                                    DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Collapsed;
                                }), new object[0]);
                                DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Visible;
                                    DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                                    DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                                }), new object[0]);
                            }
                        }
                    }
                    else if (DataCenter.IsScanned)
                    {
                        //Scan Done
                        if (this.TryFindResource("Style_Support_ScanResult_Title") != null)
                            this.TxtBlock_LU_Title.SetResourceReference(FrameworkElement.StyleProperty, "Style_Support_ScanResult_Title");
                        this.TxtBlock_LU_Title.Text = this.TryFindResource("T_Support_No_Update") as string;
                        this.TxtBlock_LU_Desc.Text = this.TryFindResource("T_Support_No_Update_Desc") as string;
                    }
                }
                else if (DataCenter.IsScanned)
                {
                    // No Network
                    if (this.TryFindResource("Style_Support_ItemsField") != null)
                        this.TxtBlock_LU_Title.SetResourceReference(FrameworkElement.StyleProperty, "Style_Support_ItemsField");
                    this.TxtBlock_LU_Title.Text = this.TryFindResource("T_Support_NoNetwork") as string;
                    this.TxtBlock_LU_Desc.Text = this.TryFindResource("T_Support_NoNetwork_Desc") as string;
                }

                // The last scan date is refreshed on each rebuild, which also updates LoadIn_Date
                // for the next load's same-day test.
                string LastScanDate = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Support", "LastScanDate");
                if (!string.IsNullOrEmpty(LastScanDate))
                {
                    this.TextBlock_ScanResult.Text = (this.TryFindResource("T_Support_Last_Scan") as string) + " : " + LastScanDate;
                    this.LoadIn_Date = LastScanDate;
                }

                Mouse.OverrideCursor = null;
            }), new object[0]);
        }
        /// <summary>
        /// Recomputes the install button state from all checkboxes, so it is enabled while at least
        /// one stays checked.
        /// </summary>
        private void CheckBox_Buf_Unchecked(object sender, RoutedEventArgs e)
        {
            this.Btn_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked.Value) > -1;
        }

        /// <summary>
        /// Same computation as the Unchecked handler, so checking and unchecking give consistent
        /// results.
        /// </summary>
        private void CheckBox_Buf_Checked(object sender, RoutedEventArgs e)
        {
            this.Btn_Install.IsEnabled = List_CheckBox.FindIndex(x => x.IsChecked.Value) > -1;
        }
        /// <summary>
        /// Starts a normal scan: shows MainUI's mask, disables the tab and action buttons, sets
        /// IsScanned for the result texts and hands off to DataCenter._Common.ParseData(1).
        /// GenerateUI enables these controls again.
        /// </summary>
        private void Btn_Scan_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            this.Grid_NoData.Visibility = Visibility.Collapsed;
            this.rb_LiveUpdate.IsEnabled = false;
            this.rb_MicrosoftApp.IsEnabled = false;
            this.Btn_Advanced.IsEnabled = false;
            this.Btn_Scan.IsEnabled = false;
            this.Btn_Install.IsEnabled = false;
            DataCenter.IsScanned = true;
            DataCenter._Common.ParseData(1);
        }
        /// <summary>
        /// Opens advanced update: disables the controls here and in the advanced pop-up and clears
        /// suggestion and install data. It then either shows a one-time message for a graphics
        /// adapter whose hardware ID contains a fixed vendor ID, or opens the advanced pop-up
        /// through Show_Advanced_Live_Update.
        /// </summary>
        private void Btn_Advanced_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            this.rb_LiveUpdate.IsEnabled = false;
            this.rb_MicrosoftApp.IsEnabled = false;
            this.Btn_Advanced.IsEnabled = false;
            this.Btn_Scan.IsEnabled = false;
            this.Btn_Install.IsEnabled = false;
            DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = false;
                DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = false;
                DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = false;
                DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Collapsed;
            }), new object[0]);

            for (int i = 0; i < List_CheckBox.Count; i++)
            {
                List_CheckBox[i].Focusable = false;
            }

            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }

            DataCenter._Live_Update.ClearData();
            for (int i = 0; i < DataCenter.PlatformInfo.VGAInfo.Count; i++)
            {
                // The message shows only while its page is 0 and it is not marked done; setting
                // the page to 1 keeps it from showing again until Unloaded resets it. Returning
                // here skips Show_Advanced_Live_Update.
                if (DataCenter.PlatformInfo.VGAInfo[i].HardwareID.Contains("VEN_10DE") && DataCenter.NVIDIA_MessagePage == 0 && !DataCenter.NVIDIA_Message_Done)
                {
                    DataCenter.NVIDIA_MessagePage = 1;
                    DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Style
                        DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                        DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;
                        if (this.TryFindResource("br_Install_Reminder_title_pop") != null)
                            DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.SetResourceReference(FrameworkElement.StyleProperty, "br_Install_Reminder_title_pop");
                        if (this.TryFindResource("tb_Install_Reminder_title") != null)
                            DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.SetResourceReference(FrameworkElement.StyleProperty, "tb_Install_Reminder_title");
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_AdvancedUpdate") as string;
                        DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = this.TryFindResource("T_Support_ReminderNVIDIA_Str") as string;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Visible;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_PD.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_4_PD.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.br_Install_Reminder_ForceRestart.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Collapsed;
                        DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_No") as string;
                        DataCenter._UC_Install_Reminder.btn_Close.Margin = new Thickness(429, 471, 0, 0);
                        DataCenter._UC_Install_Reminder.btn_Close.Width = 280;
                        DataCenter._UC_Install_Reminder.btn_Close.Visibility = Visibility.Visible;
                        DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Yes") as string;
                        DataCenter._UC_Install_Reminder.btn_Install.Margin = new Thickness(789, 471, 0, 0);
                        DataCenter._UC_Install_Reminder.btn_Install.Width = 280;
                    }), new object[0]);
                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter._UC_Live_Update.rb_LiveUpdate.IsEnabled = false;
                        DataCenter._UC_Live_Update.rb_MicrosoftApp.IsEnabled = false;
                        DataCenter._UC_Live_Update.Btn_Advanced.IsEnabled = false;
                        DataCenter._UC_Live_Update.Btn_Scan.IsEnabled = false;
                        DataCenter._UC_Live_Update.Btn_Install.IsEnabled = false;
                        DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Visible;
                        DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                    }), new object[0]);
                    return;
                }
            }

            Show_Advanced_Live_Update();
        }
        /// <summary>
        /// Opens the advanced pop-up or, if it is already in the pop-up grid, starts an advanced
        /// scan with ParseData(2). On first open the grid is cleared, the advanced control added
        /// and, when it has no LoadIn_Date yet, a progress view with the scan text is laid on top;
        /// then the main window is hidden.
        /// </summary>
        internal void Show_Advanced_Live_Update()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                {
                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 115;
                        //Scan
                        DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Collapsed;
                    }), new object[0]);
                    // Clearing removes any other pop-up content before the advanced control is
                    // added.
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Advanced_Live_Update);
                    if (string.IsNullOrWhiteSpace(DataCenter._UC_Advanced_Live_Update.LoadIn_Date))
                    {
                        // The progress view is created only when none exists; an existing one is
                        // reused and keeps its current text.
                        if (DataCenter._UC_UpdateContent == null)
                        {
                            DataCenter._UC_UpdateContent = new UC_UpdateContent();
                            Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 1);
                            DataCenter._UC_UpdateContent.SetTemplate(true, false);
                            DataCenter._UC_UpdateContent?.Update("", "", (Application.Current.TryFindResource("T_Support_Scan") as string) + " ...");
                        }

                        DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
                    }
                    DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                    DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Scan
                    DataCenter._Common.ParseData(2);
                }
            }), new object[0]);
        }

        /// <summary>
        /// Collects the checked rows into the install list through AddData and shows the
        /// confirmation pop-up; nothing is installed here. Tags that do not parse as int are
        /// skipped.
        /// </summary>
        private void Btn_Install_Click(object sender, RoutedEventArgs e)
        {
            this.rb_LiveUpdate.IsEnabled = false;
            this.rb_MicrosoftApp.IsEnabled = false;
            this.Btn_Advanced.IsEnabled = false;
            this.Btn_Scan.IsEnabled = false;
            this.Btn_Install.IsEnabled = false;

            for (int i = 0; i < List_CheckBox.Count; i++)
            {
                List_CheckBox[i].Focusable = false;
            }

            if (DataCenter.List_Suggested_Item != null)
            {
                DataCenter.List_Suggested_Item.Clear();
                DataCenter.List_Suggested_Item = null;
            }

            DataCenter._Live_Update.ClearData();
            // FindAll keeps checkbox order, and each Tag is the row's TargetArrayIndex set in
            // GenerateUI.
            foreach (var c in List_CheckBox.FindAll(x => x.IsChecked.Value))
            {
                if (int.TryParse(c.Tag.ToString(), out int index))
                    DataCenter._Live_Update.AddData(index);
            }

            DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Style
                DataCenter._UC_Install_Reminder.Canvas_PopContent.Width = 1500;
                DataCenter._UC_Install_Reminder.br_PopContent.Width = 1500;
                if (this.TryFindResource("br_Install_Reminder_title_pop") != null)
                    DataCenter._UC_Install_Reminder.br_Install_Reminder_title_pop.SetResourceReference(FrameworkElement.StyleProperty, "br_Install_Reminder_title_pop");
                if (this.TryFindResource("tb_Install_Reminder_title") != null)
                    DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.SetResourceReference(FrameworkElement.StyleProperty, "tb_Install_Reminder_title");
                DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = this.TryFindResource("T_Support_Installation_Reminder") as string;
                DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = this.TryFindResource("T_Support_Reminder_Str") as string;
                DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Visible;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_PD.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_4_PD.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.br_Install_Reminder_ForceRestart.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Collapsed;
                DataCenter._UC_Install_Reminder.btn_Close.Content = this.TryFindResource("T_Support_Cancel") as string;
                DataCenter._UC_Install_Reminder.btn_Close.Margin = new Thickness(429, 471, 0, 0);
                DataCenter._UC_Install_Reminder.btn_Close.Width = 280;
                DataCenter._UC_Install_Reminder.btn_Close.Visibility = Visibility.Visible;
                DataCenter._UC_Install_Reminder.btn_Install.Content = this.TryFindResource("T_Support_Install") as string;
                DataCenter._UC_Install_Reminder.btn_Install.Margin = new Thickness(789, 471, 0, 0);
                DataCenter._UC_Install_Reminder.btn_Install.Width = 280;
            }), new object[0]);
            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Visible;
                DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
            }), new object[0]);
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }

        /// <summary>
        /// Lets the user drag the window by this element; the window is found by IsActive among the
        /// application's windows.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        /// <summary>
        /// Shows the Live Update panel and its buttons; the column headers and install button
        /// appear only when a Level 0 row exists.
        /// </summary>
        private void Rb_LiveUpdate_Checked(object sender, RoutedEventArgs e)
        {
            var Has_UpdateData = DataCenter._Live_Update.List_UpdateData.FindIndex(x => x.Level == 0) > -1;
            this.TxtBlock_LU_Item.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
            this.TxtBlock_LU_CurrVer.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
            this.TxtBlock_LU_OnlineVer.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
            this.TxtBlock_LU_Size.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
            this.Btn_Install.Visibility = Has_UpdateData ? Visibility.Visible : Visibility.Collapsed;
            this.Btn_Advanced.Visibility = Visibility.Visible;
            this.Btn_Scan.Visibility = Visibility.Visible;
            this.Line_base.Visibility = Visibility.Visible;
            this.TextBlock_ScanResult.Visibility = Visibility.Visible;
            this.sv_MicrosoftAPP.Visibility = Visibility.Collapsed;
            this.sv_PELRAVELRecommend.Visibility = Visibility.Collapsed;
            this.sv_LiveUpdate.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the store-app panel and hides every Live Update control and the other panels.
        /// </summary>
        private void Rb_MicrosoftApp_Checked(object sender, RoutedEventArgs e)
        {
            this.Btn_Install.Visibility = Visibility.Collapsed;
            this.Btn_Advanced.Visibility = Visibility.Collapsed;
            this.Btn_Scan.Visibility = Visibility.Collapsed;
            this.Line_base.Visibility = Visibility.Collapsed;
            this.TxtBlock_LU_Item.Visibility = Visibility.Collapsed;
            this.TxtBlock_LU_CurrVer.Visibility = Visibility.Collapsed;
            this.TxtBlock_LU_OnlineVer.Visibility = Visibility.Collapsed;
            this.TxtBlock_LU_Size.Visibility = Visibility.Collapsed;
            this.TextBlock_ScanResult.Visibility = Visibility.Collapsed;
            this.sv_MicrosoftAPP.Visibility = Visibility.Visible;
            this.sv_PELRAVELRecommend.Visibility = Visibility.Collapsed;
            this.sv_LiveUpdate.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the recommended panel and hides the rest; the cards themselves are built by the
        /// panel's IsVisibleChanged handler.
        /// </summary>
        private void Rb_RecommendApp_Checked(object sender, RoutedEventArgs e)
        {
            this.Btn_Install.Visibility = Visibility.Collapsed;
            this.Btn_Advanced.Visibility = Visibility.Collapsed;
            this.Btn_Scan.Visibility = Visibility.Collapsed;
            this.Line_base.Visibility = Visibility.Collapsed;
            this.TxtBlock_LU_Item.Visibility = Visibility.Collapsed;
            this.TxtBlock_LU_CurrVer.Visibility = Visibility.Collapsed;
            this.TxtBlock_LU_OnlineVer.Visibility = Visibility.Collapsed;
            this.TxtBlock_LU_Size.Visibility = Visibility.Collapsed;
            this.TextBlock_ScanResult.Visibility = Visibility.Collapsed;
            this.sv_MicrosoftAPP.Visibility = Visibility.Collapsed;
            this.sv_PELRAVELRecommend.Visibility = Visibility.Visible;
            this.sv_LiveUpdate.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Opens a store link from the button's Tag, which is the index into List_StoreData; a null
        /// Tag converts to 0.
        /// </summary>
        private async void Btn_Store_Link_Click(object sender, RoutedEventArgs e)
        {
            int index = Convert.ToInt32((sender as Button).Tag);
            if (DataCenter.List_StoreData != null && index > -1)
            {
                await Launcher.LaunchUriAsync(new Uri(DataCenter.List_StoreData[index].Url));
            }
        }

        /// <summary>
        /// Opens the license page from a resource string; if the resource is missing or not a valid
        /// URI, the Uri constructor throws and a fixed default page opens instead. The launch is
        /// not awaited.
        /// </summary>
        private void Tb_Desc_HyperLink_EULA_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var EULA_URI = this.TryFindResource("T_Support_Desc_Norton_360_URL_EULA") as string;
                Launcher.LaunchUriAsync(new Uri(EULA_URI));
            }
            catch (Exception)
            {
                // Default: English (US)
                Launcher.LaunchUriAsync(new Uri("https://www.nortonlifelock.com/us/en/legal/license-services-agreement/"));
            }
        }

        /// <summary>
        /// Same pattern as the license link, for the privacy page resource and its fixed default.
        /// </summary>
        private void Tb_Desc_HyperLink_Privacy_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var Privacy_URI = this.TryFindResource("T_Support_Desc_Norton_360_URL_Privacy") as string;
                Launcher.LaunchUriAsync(new Uri(Privacy_URI));
            }
            catch (Exception)
            {
                // Default: English (US)
                Launcher.LaunchUriAsync(new Uri("https://www.nortonlifelock.com/us/en/privacy/privacy-notices/"));
            }
        }

        /// <summary>
        /// Walks up the visual tree from current until an ancestor of type T is found, returning
        /// null at the root; current itself is not tested.
        /// </summary>
        private static T FindParent<T>(DependencyObject current) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(current);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>
        /// Chains wheel scrolling from a nested ScrollViewer to its parent: while the child can
        /// still move in the wheel's direction it handles the event normally; at its top or bottom
        /// edge the parent is scrolled instead.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var childScrollViewer = sender as ScrollViewer;
            if (childScrollViewer == null)
                return;

            double offset = childScrollViewer.VerticalOffset;
            double scrollable = childScrollViewer.ScrollableHeight;

            bool canScrollDown = e.Delta < 0 && offset < scrollable;
            bool canScrollUp = e.Delta > 0 && offset > 0;

            // If child can handle scroll → do NOT forward
            if (canScrollDown || canScrollUp)
            {
                e.Handled = false; // allow default child behaviour
                return;
            }

            // Child cannot scroll → forward to parent ScrollViewer
            var parentScrollViewer = FindParent<ScrollViewer>(childScrollViewer);
            if (parentScrollViewer != null)
            {
                double step = 3.0;
                try
                {
                    // The step divides the wheel delta, and a non-positive system setting falls
                    // back to 3. Example: Delta -120 with step 3 moves the parent down by 40
                    // units, and Delta 120 moves it up by 40.
                    step = SystemParameters.WheelScrollLines > 0 ? SystemParameters.WheelScrollLines : 3;
                }
                catch (Exception) { }

                try
                {
                    parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - (e.Delta / step));
                }
                catch (Exception)
                {
                    // Ignore
                }
            }
        }

        /// <summary>
        /// Hiding the recommended panel clears its cards, and showing it rebuilds them, first
        /// starting an SSDP scan when some app requires a router and none is known yet. With no
        /// recommendation data the tab is hidden instead.
        /// </summary>
        private void sv_PELRAVELRecommend_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == false)
            {
                if (this.Stack_RecommendAPP_Content != null && this.Stack_RecommendAPP_Content.Children.Count > 0)
                {
                    this.Stack_RecommendAPP_Content.Children.Clear();
                }
            }
            else
            {
                if (DataCenter.List_RecommendApp != null && DataCenter.List_RecommendApp.Count > 0)
                {
                    DataCenter.Print($"Refresh Recommend APP State.");
                    // Check if RecommendData contains ROUTER requirement
                    // Only trigger SSDP scan when user is specifically in Recommend APP page
                    bool hasRouterRequirement = DataCenter.List_RecommendApp.Any(app =>
                        app.Requirements != null &&
                        app.Requirements.Any(req => req.Platform == "ROUTER"));

                    if (hasRouterRequirement)
                    {
                        lock (_lock)
                        {
                            if (DataCenter.router_list.Count == 0)
                            {
                                // No router cached, trigger SSDP scan now that user is on Recommend App page
                                DataCenter.Print("sv_PELRAVELRecommend_IsVisibleChanged: Found ROUTER requirement but router_list is empty, triggering SSDP scan...");
                                // The scan is queued while _lock is held but runs later on the
                                // pool, where ScanSSDPAsync takes _lock itself; holding it here
                                // keeps the empty check consistent with FindDevice's additions.
                                ThreadPool.QueueUserWorkItem((_) =>
                                {
                                    try
                                    {
                                        ScanSSDPAsync();
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter.Print("Error during SSDP scan in sv_PELRAVELRecommend_IsVisibleChanged: " + ex.Message);
                                    }
                                });
                            }
                        }
                    }

                    // Cards are built at once from the current router_list; when the scan later
                    // finds a model, RefreshRecommendAppUI rebuilds them while the card stack is
                    // visible.
                    GenerateRecommendAppCards();
                }
                else
                {
                    this.rb_RecommendApp.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Per-card data computed on the pool thread and read on the UI thread by CreateCard and
        /// CreateCombinedSmallCards. Index is the app's position in DataCenter.List_RecommendApp
        /// and becomes the button Tag.
        /// </summary>
        public class CardModel
        {
            public int Index { get; set; }
            public string DisplayName { get; set; }
            public string BannerImage { get; set; }
            public string Description { get; set; }
            public string InstallStatusText { get; set; }
            public string SupportedPlatform { get; set; }
            public RelayCommand LaunchCommand { get; set; }
        }

        /// <summary>
        /// Minimal ICommand wrapping an Action: CanExecute returns true for any parameter and
        /// CanExecuteChanged discards handlers, so bound buttons stay enabled and are never told to
        /// query again.
        /// </summary>
        public class RelayCommand : ICommand
        {
            private readonly Action _execute;

            public RelayCommand(Action execute)
            {
                _execute = execute;
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // A null action passed to the constructor fails here, on the first Execute, not
                // when the command is created.
                _execute();
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }
        }
    }
}
