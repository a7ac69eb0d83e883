/*
 * Runs a WPF page that lists nearby Wi-Fi networks for one chosen wireless adapter and draws each
 * network as an arc on a channel chart for the 2.4, 5 or 6 GHz band. When the page becomes
 * visible, the enable handler checks the Wi-Fi radio, fills the adapter combo box from an
 * AlroDexManager.Wireless object and starts a scan; when it is hidden, the disable handler stops
 * the periodic timer and clears both views. Scan results arrive through
 * WiFis_WirelessNotification, which on ScanComplete rebinds the list and redraws the chart on the
 * UI thread. A 25-second System.Timers.Timer starts a new scan only while bScanLock is false.
 * Every scan request in this page sets that flag, and a ScanComplete or ScanFail for the current
 * adapter clears it. CurrentInterfaceGUID and TempWirelessInterfaces are read and written from the
 * UI thread, the timer's thread-pool thread and the notification callback.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Runtime.InteropServices;
using Windows.Devices.Geolocation;
using Windows.Storage;
using System.Globalization;
using AlroDexManager; using System.Diagnostics;
using static UC_WiFiAnalysis.Wlan;
using UC_Dynamic;

namespace ALRODEX_Manager
{
    /// <summary>
    /// UC_WlanAnalysis_Page.xaml 的互動邏輯
    /// </summary>
    public partial class UC_WlanAnalysis_Page : UserControl
    {
        /// <summary>
        /// Set to true whenever a scan is requested and back to false when the current adapter
        /// reports ScanComplete or ScanFail. The timer skips its refresh while it is true, so scan
        /// requests from the timer do not pile up. The disable handler also sets it, so a tick that
        /// is already in flight does nothing after the page is hidden.
        /// </summary>
        private bool bScanLock = false;
        /// <summary>
        /// Created lazily by checkWlanInterfaceAvailable or the enable handler. Both check for null
        /// before creating it, so WiFis_WirelessNotification is subscribed only once for the life
        /// of the object.
        /// </summary>
        private AlroDexManager.Wireless WiFis;
        /// <summary>
        /// Periodic refresh timer, created in the constructor but stopped until the enable handler
        /// sets Enabled; its Elapsed event runs on a thread-pool thread, not on the UI thread.
        /// </summary>
        private System.Timers.Timer UpdateWirelessSignalQuality;
        /// <summary>
        /// Owner window; it supplies the enable and disable events and the signal and "now using"
        /// icon brushes looked up with FindResource.
        /// </summary>
        private AlroDexMainWindow ThisMainWindow;
        private bool bWifiStatus;
        /// <summary>
        /// Windows build number parsed from the CurrentBuild registry value each time the enable
        /// handler runs.
        /// </summary>
        private int OSVer;
        /// <summary>
        /// Set by the selection handler to true when the selected adapter's braced GUID matches one
        /// of the strings held in sGUID.
        /// </summary>
        private bool bCheckGUID;

        /// <summary>
        /// Adapter GUID to interface data. The combo box items are added in this dictionary's
        /// enumeration order, so SelectedIndex i maps to ElementAt(i). The selection handler relies
        /// on that mapping, so any code that refills the combo box must keep the same order.
        /// </summary>
        public Dictionary<Guid, WirelessInterface> TempWirelessInterfaces = new Dictionary<Guid, WirelessInterface>();
        /// <summary>
        /// Guid.Empty means no adapter is chosen yet; the enable handler and UpdateComboBoxData
        /// then pick the first adapter.
        /// </summary>
        private Guid CurrentInterfaceGUID = Guid.Empty;
        /// <summary>
        /// Parts of the last reply string received from C_Client, split on underscores by
        /// RecordGUID.
        /// </summary>
        private List<string> sGUID = new List<string>();
        /// <summary>
        /// Gives each SSID a stable chart colour. Its state is static, so every instance of the
        /// page shares the same SSID-to-colour assignments for the life of the process.
        /// </summary>
        public static class BaseSafeColor
        {
            /// <summary>
            /// The 24 opaque colours, handed out in this order to SSIDs that have not been seen
            /// yet.
            /// </summary>
            public static readonly List<Color> BaseColor = new List<Color>
                                                        {
                                                            Color.FromArgb(255, 255, 0, 0),     Color.FromArgb(255, 0, 255, 0),     Color.FromArgb(255, 0, 0, 255),     Color.FromArgb(255, 255, 255, 0),   
                                                            Color.FromArgb(255, 0, 255, 255),   Color.FromArgb(255, 255, 0, 255),   Color.FromArgb(255, 255, 102, 0),   Color.FromArgb(255, 255, 0, 102),
                                                            Color.FromArgb(255, 0, 255, 102),   Color.FromArgb(255, 102, 255, 0),   Color.FromArgb(255, 102, 0, 255),   Color.FromArgb(255, 0, 102, 255),
                                                            Color.FromArgb(255, 255, 255, 102), Color.FromArgb(255, 102, 255, 255), Color.FromArgb(255, 255, 102, 255), Color.FromArgb(255, 255, 204, 0),
                                                            Color.FromArgb(255, 255, 0, 204),   Color.FromArgb(255, 0, 255, 204),   Color.FromArgb(255, 204, 255, 0),   Color.FromArgb(255, 204, 0, 255),
                                                            Color.FromArgb(255, 0, 204, 255),   Color.FromArgb(255, 255, 255, 204), Color.FromArgb(255, 204, 255, 255), Color.FromArgb(255, 255, 204, 255)
                                                        };
            /// <summary>
            /// SSID to assigned colour. Entries are only ever added here, so an SSID keeps the same
            /// colour across redraws.
            /// </summary>
            private static Dictionary<string, Color> usedColor = new Dictionary<string, Color>();
            /// <summary>
            /// Cursor used to reuse colours round-robin once all 24 base colours have been
            /// assigned.
            /// </summary>
            private static int index = 0;

            /// <summary>
            /// Returns the cached colour for the SSID. Otherwise it assigns the first base colour
            /// no other SSID holds yet, and once all are taken it falls back to the round-robin
            /// cursor. Each outcome is cached, so a repeated call with the same SSID returns the
            /// same colour.
            /// </summary>
            public static Color GetBaseColor(string _SSID)
            {

                if (usedColor.ContainsKey(_SSID))
                    return usedColor[_SSID];
                else
                {
                    // Linear search for the first colour not yet in use; for example, the third
                    // new SSID gets the third colour in the list.
                    foreach(Color color in BaseColor)
                    {
                        if(!usedColor.ContainsValue(color))
                        {
                            usedColor.Add(_SSID, color);
                            return color;
                        }
                    }
                    // All 24 colours are taken: the 25th new SSID gets BaseColor[0], the 26th gets
                    // BaseColor[1], and the cursor wraps back to 0 after index 23.
                    Color temp = BaseColor[index];
                    index++;

                    if (index >= BaseColor.Count())
                    {
                        index = 0;
                    }

                    // This branch is reached only when the SSID is not already a key, so Add
                    // cannot hit a duplicate key.
                    usedColor.Add(_SSID, temp);
                    return temp;
                }
            }
        }
        /// <summary>
        /// GetBasePosition returns the given point unchanged, so a chart label's position depends
        /// only on the point the caller computes.
        /// </summary>
        public class BaseSafePosition
        {
            private Dictionary<Point, uint> usedPosition = new Dictionary<Point, uint>();
            public Point GetBasePosition(Point _point, uint _uSingal)
            {
                return _point;
            }
        }
        /// <summary>
        /// Wires the page to the owner window's enable and disable events, shows the channel labels
        /// for whichever band toggle starts checked, and creates the refresh timer without starting
        /// it.
        /// </summary>
        public UC_WlanAnalysis_Page(AlroDexMainWindow _MainWindow)
        {
            InitializeComponent();
            ThisMainWindow = _MainWindow;
            // DataCenter.bCFOS chooses which of the two entry interfaces raises the enable and
            // disable events; exactly one of them is subscribed.
            if (DataCenter.bCFOS)
            {
                ThisMainWindow._UC_EntryInterface_cfos.Update_Wlan_Analysis_Enable_Handler += new EventHandler(Update_Wlan_Analysis_Enable_Handler);
                ThisMainWindow._UC_EntryInterface_cfos.Update_Wlan_Analysis_Disable_Handler += new EventHandler(Update_Wlan_Analysis_Disable_Handler);
            }
            else
            {
                ThisMainWindow._UC_EntryInterface.Update_Wlan_Analysis_Enable_Handler += new EventHandler(Update_Wlan_Analysis_Enable_Handler);
                ThisMainWindow._UC_EntryInterface.Update_Wlan_Analysis_Disable_Handler += new EventHandler(Update_Wlan_Analysis_Disable_Handler);
            }


            // Only the first checked band toggle counts; if none is checked, all channel labels
            // keep their XAML visibility.
            if (bt_Wlan_24.IsChecked.Value)
            {
                Show_2_4G_ChannelUnit();
            }
            else if (bt_Wlan_50.IsChecked.Value)
            {
                Show_5G_ChannelUnit();
            }
            else if (bt_Wlan_60.IsChecked.Value)
            {
                Show_6G_ChannelUnit();
            }
            // Interval is 25,000 ms. The timer stays disabled until the enable handler sets
            // Enabled, so no tick fires before the page has picked an adapter.
            UpdateWirelessSignalQuality = new System.Timers.Timer();
            UpdateWirelessSignalQuality.Interval = 25000;
            UpdateWirelessSignalQuality.Elapsed += new System.Timers.ElapsedEventHandler(UpdateWirelessSignalQuality_Elapsed);

            // Starts from an empty adapter list and an empty network list.
            cb_Wlan_Interfaces.Items.Clear();
            Cv_Wlan_List_Childs.Children.Clear();

        }

        /// <summary>
        /// Refreshes the adapter list and returns true when at least one wireless interface is
        /// present; false covers both a null dictionary and an empty one.
        /// </summary>
        public bool checkWlanInterfaceAvailable()
        {
            if (WiFis == null)
            {
                // Lazy creation, shared with the enable handler; the null check keeps the
                // notification handler from being subscribed twice.
                WiFis = new AlroDexManager.Wireless();
                WiFis.WirelessNotification += new EventHandler<AlroDexManager.Wireless.WirelessNotificationEventArgs>(WiFis_WirelessNotification);
            }

            WiFis.GetWirelessInterfaces();
            if (WiFis.WirelessInterfaces != null && WiFis.WirelessInterfaces.Count() > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Shows the 6 GHz band button; the chart drawing code makes the same change directly
        /// whenever it sees a 6 GHz BSS.
        /// </summary>
        private void Display_6E()
        {
            bt_Wlan_60.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Hides the 6 GHz button. If the chart view is active with 6 GHz selected, it switches to
        /// 2.4 GHz and redraws, so the user is not left on a band whose button is gone.
        /// </summary>
        private void Hidden_6E()
        {
            bt_Wlan_60.Visibility = System.Windows.Visibility.Hidden;
            // Only the chart view shows per-band content, so the list view needs no band switch
            // here.
            if (bt_Wlan_Graphic.IsChecked == true)
            {
                if (bt_Wlan_60.IsChecked.Value)
                {
                    bt_Wlan_24.Visibility = System.Windows.Visibility.Visible;
                    bt_Wlan_24.IsChecked = true;
                    Cv_Wlan_Graphic.Children.Clear();
                    Show_2_4G_ChannelUnit();
                    DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
                }
            }
        }
        /// <summary>
        /// One-shot style timer created on the first 6 GHz BSS the chart draws; each further 6 GHz
        /// BSS restarts its 50,000 ms countdown.
        /// </summary>
        System.Timers.Timer Update6EbtnStatus;

        /// <summary>
        /// Runs on a thread-pool thread. It stops the timer first so it fires only once per
        /// countdown, then queues Hidden_6E onto the UI thread because it touches controls.
        /// </summary>
        private void theadtimer_Hidden_6E(object sender, EventArgs e)
        {
            Update6EbtnStatus.Stop();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Hidden_6E();

            }));
        }

        //B10 Lan Manager log : Missing Win+R transmission
        private void RecordGUID(string data)
        {
            // Replaces the previous contents; for example, "a_b_c" yields three entries. Split
            // always returns at least one element, and empty parts between adjacent underscores
            // are kept as empty strings.
            sGUID.Clear();

            var items = data.Split('_');

            if (items.Length >= 1)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    sGUID.Add(items[i]);
                }
            }
        }
        //Q000443858-Wi-Fi
        public async Task<bool> IsWifiOnAsync()
        {
            // Returns true only if radio access is Allowed and the first radio of kind WiFi
            // reports On. Denied access, no Wi-Fi radio or any exception all give false.
            try
            {
                var accessStatus = await Windows.Devices.Radios.Radio.RequestAccessAsync();
                if (accessStatus != Windows.Devices.Radios.RadioAccessStatus.Allowed)
                {
                    return false;
                }

                var radios = await Windows.Devices.Radios.Radio.GetRadiosAsync();
                // Only the first Wi-Fi radio found decides the result; any further Wi-Fi radios
                // are not checked.
                foreach (var radio in radios)
                {
                    if (radio.Kind == Windows.Devices.Radios.RadioKind.WiFi)
                    {
                        return radio.State == Windows.Devices.Radios.RadioState.On;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Failures are written to the console and reported as Wi-Fi off, so the page shows
                // its no-device panel rather than throwing.
                Console.WriteLine($"Error checking Wi-Fi status: {ex.Message}");
                return false;
            }
        }


        /// <summary>
        /// Runs when the page becomes visible. It reads the OS build, returns early with the
        /// no-device panel if Wi-Fi is off, sends "Display6E_Button" through C_Client and passes
        /// any reply other than "null" to RecordGUID. It then fills the adapter combo box, keeps
        /// the previous adapter if it is still present, enables the timer and starts a scan whose
        /// completion fills the views.
        /// </summary>
        private async void Update_Wlan_Analysis_Enable_Handler(object sender, EventArgs e)
        {
            string RegistryPath = "SOFTWARE\\WOW6432Node\\Microsoft\\Windows NT\\CurrentVersion";
            // OpenSubKey returns null if the key is absent, and Convert.ToInt32 requires
            // CurrentBuild to be a plain integer string.
            string _OSVer = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegistryPath).GetValue("CurrentBuild").ToString();
            OSVer = Convert.ToInt32(_OSVer);

            //Q000443858-Wi-Fi
            if (!await IsWifiOnAsync())
            {
                // Radio off or not accessible: empty and hide every adapter and network control
                // and show only the no-device panel.
                cb_Wlan_Interfaces.Items.Clear();
                cb_Wlan_Interfaces.IsEnabled = false;
                Cv_Wlan_List_Childs.Children.Clear();
                Cv_Wlan_List_Childs.Height = 0;
                Cv_Wlan_Graphic.Children.Clear();
                bt_Wlan_List.Visibility = System.Windows.Visibility.Hidden;
                bt_Wlan_Graphic.Visibility = System.Windows.Visibility.Hidden;
                cb_Wlan_Interfaces.Visibility = System.Windows.Visibility.Hidden;
                Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Hidden;
                Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Hidden;
                Cv_Wlan_No_Device.Visibility = System.Windows.Visibility.Visible;
                return;
            }
            // Wi-Fi is on, so the no-device panel is hidden before the adapters are looked up.
            Cv_Wlan_No_Device.Visibility = System.Windows.Visibility.Hidden;

            //B10 Lan Manager log : Missing Win+R transmission

            byte[] authority6e = System.Text.Encoding.ASCII.GetBytes("Display6E_Button");
            //Client端發送反白指令、取得反白文字
            byte[] getDNSr6e = C_Client.SendData(DataCenter.ComponentID, authority6e);
            //byte型別反白文字處理
            string DNSr6e = System.Text.Encoding.UTF8.GetString(getDNSr6e);
            //紀錄反白文字
            if (DNSr6e != null)
                if (DNSr6e != "null")
                    RecordGUID(DNSr6e);
                else { }
            else { }

            // Same lazy creation as in checkWlanInterfaceAvailable; whichever runs first
            // subscribes the notification handler.
            if (WiFis == null)
            {
                WiFis = new AlroDexManager.Wireless();
                WiFis.WirelessNotification += new EventHandler<AlroDexManager.Wireless.WirelessNotificationEventArgs>(WiFis_WirelessNotification);
            }



            // Queries the current adapters again; the result replaces whatever was shown before.
            WiFis.GetWirelessInterfaces();
            if (WiFis.WirelessInterfaces != null && WiFis.WirelessInterfaces.Count() > 0)
            {
                cb_Wlan_Interfaces.Items.Clear();
                cb_Wlan_Interfaces.IsEnabled = true;
                // The page keeps the dictionary WiFis exposes rather than a separate copy, so
                // later reads see what the Wireless object holds at that time.
                TempWirelessInterfaces = WiFis.WirelessInterfaces;

                // A previously chosen adapter is reselected if its GUID is still in the list, so
                // reopening the page keeps the user's choice.
                if (CurrentInterfaceGUID.CompareTo(Guid.Empty) != 0)
                {
                    bool bFlag = false;
                    for (int i = 0; i < TempWirelessInterfaces.Count(); i++)
                    {
                        cb_Wlan_Interfaces.Items.Add( TempWirelessInterfaces.ElementAt(i).Value.sDeviceName);
                        if (CurrentInterfaceGUID.CompareTo(TempWirelessInterfaces.ElementAt(i).Key) == 0)
                        {
                            bFlag = true;
                            cb_Wlan_Interfaces.SelectedIndex = i;
                        }
                    }
                    // The previous adapter is gone, so the first one is selected instead; the
                    // outer check guarantees at least one entry.
                    if (!bFlag)
                    {
                        CurrentInterfaceGUID = TempWirelessInterfaces.ElementAt(0).Key;
                        cb_Wlan_Interfaces.SelectedIndex = 0;
                    }
                }
                else
                {
                    for (int i = 0; i < TempWirelessInterfaces.Count(); i++)
                    {
                        cb_Wlan_Interfaces.Items.Add(TempWirelessInterfaces.ElementAt(i).Value.sDeviceName);
                    }
                    CurrentInterfaceGUID = TempWirelessInterfaces.ElementAt(0).Key;
                    cb_Wlan_Interfaces.SelectedIndex = 0;
                }
                // The timer is enabled and the lock is set before the scan request, so the first
                // tick cannot start a second scan before ScanComplete arrives.
                UpdateWirelessSignalQuality.Enabled = true;
                bScanLock = true;
                WiFis.ScanWirelessAvailableNetwork(CurrentInterfaceGUID);

                bt_Wlan_List.Visibility = System.Windows.Visibility.Visible;
                bt_Wlan_Graphic.Visibility = System.Windows.Visibility.Visible;
                cb_Wlan_Interfaces.Visibility = System.Windows.Visibility.Visible;
                // Shows whichever of the list or chart views has its toggle checked; if neither is
                // checked, both keep their previous visibility.
                if (bt_Wlan_List.IsChecked.Value)
                {
                    Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Visible;
                    Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Hidden;
                }
                else if (bt_Wlan_Graphic.IsChecked.Value)
                {
                    Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Hidden;
                    Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                // No wireless adapter: same teardown as the radio-off case. The timer is not
                // enabled on this path.
                cb_Wlan_Interfaces.Items.Clear();
                cb_Wlan_Interfaces.IsEnabled = false;
                Cv_Wlan_List_Childs.Children.Clear();
                Cv_Wlan_List_Childs.Height = 0;
                Cv_Wlan_Graphic.Children.Clear();
                bt_Wlan_List.Visibility = System.Windows.Visibility.Hidden;
                bt_Wlan_Graphic.Visibility = System.Windows.Visibility.Hidden;
                cb_Wlan_Interfaces.Visibility = System.Windows.Visibility.Hidden;
                Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Hidden;
                Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Hidden;
                Cv_Wlan_No_Device.Visibility = System.Windows.Visibility.Visible;
            }

        }
        /// <summary>
        /// Runs when the page is hidden. It stops periodic refresh and empties the views. The lock
        /// is set as well, so a tick already running on the timer thread skips its scan.
        /// </summary>
        private void Update_Wlan_Analysis_Disable_Handler(object sender, EventArgs e)
        {
            // Holding the lock true also blocks the timer until a later ScanComplete or ScanFail
            // clears it.
            bScanLock = true;
            UpdateWirelessSignalQuality.Enabled = false;
            cb_Wlan_Interfaces.Items.Clear();
            Cv_Wlan_List_Childs.Children.Clear();
            //M000435695-Fix sub function crash
            Cv_Wlan_List_Childs.Height = 0;
            Cv_Wlan_Graphic.Children.Clear();
            cb_Wlan_Interfaces.IsEnabled = false;
        }
        /// <summary>
        /// Periodic refresh on a thread-pool thread. It does nothing while a scan is outstanding or
        /// the page is not visible; otherwise it rebuilds the combo box on the UI thread and
        /// requests a new scan for the current adapter.
        /// </summary>
        private void UpdateWirelessSignalQuality_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Visibility is a dependency property, so it is read through Dispatcher.Invoke; the &&
            // short-circuit skips that cross-thread call whenever the lock is held.
            if (bScanLock == false && this.Dispatcher.Invoke(() => this.Visibility) == System.Windows.Visibility.Visible)
            {
                WiFis.GetWirelessInterfaces();
                if (TempWirelessInterfaces != null && TempWirelessInterfaces.Count() > 0)
                {
                    //M000435695
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new TimerDispatcherDelegateII(UpdateComboBoxData));
                    // Re-enabled because UpdateComboBoxData may have just disabled the timer when
                    // it found no adapters.
                    UpdateWirelessSignalQuality.Enabled = true;

                    
                }
                // The lock is set before the scan request so that the next tick waits for this
                // scan's result.
                bScanLock = true;
                WiFis.ScanWirelessAvailableNetwork(CurrentInterfaceGUID);
            }
        }

        /// <summary>
        /// Rebuilds the adapter combo box from TempWirelessInterfaces on the UI thread. It keeps
        /// the current adapter if present, otherwise selects the first, and either shows the menu
        /// and the active view or, with no adapters, hides everything, shows the no-device panel
        /// and stops the timer.
        /// </summary>
        private void UpdateComboBoxData()
        {
            cb_Wlan_Interfaces.IsEnabled = true;
            cb_Wlan_Interfaces.Items.Clear();
            Cv_Wlan_No_Device.Visibility = System.Windows.Visibility.Hidden;
            // A chosen adapter exists: look for it among the refreshed adapters by GUID.
            if (CurrentInterfaceGUID.CompareTo(Guid.Empty) != 0)
            {
                bool bFlag = false;
                for (int i = 0; i < TempWirelessInterfaces.Count(); i++)
                {
                    cb_Wlan_Interfaces.Items.Add(TempWirelessInterfaces.ElementAt(i).Value.sDeviceName);
                    if (CurrentInterfaceGUID.CompareTo(TempWirelessInterfaces.ElementAt(i).Key) == 0)
                    {
                        bFlag = true;
                        cb_Wlan_Interfaces.SelectedIndex = i;
                        cb_Wlan_Interfaces.IsEnabled = true;
                    }
                }
                // The chosen adapter disappeared, so fall back to the first adapter or, if none
                // remain, to the empty state.
                if (!bFlag)
                {
                    // Only this fallback path re-shows the menu and views; when the chosen adapter
                    // is still present, their visibility is left as it was.
                    if (TempWirelessInterfaces.Count > 0)
                    {
                        CurrentInterfaceGUID = TempWirelessInterfaces.ElementAt(0).Key;
                        cb_Wlan_Interfaces.SelectedIndex = 0;
                        cb_Wlan_Interfaces.IsEnabled = true;

                        //網路卡數目不為零時，menu呈現
                        bt_Wlan_List.Visibility = System.Windows.Visibility.Visible;
                        bt_Wlan_Graphic.Visibility = System.Windows.Visibility.Visible;
                        cb_Wlan_Interfaces.Visibility = System.Windows.Visibility.Visible;
                        if (bt_Wlan_List.IsChecked.Value)
                        {
                            Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Visible;
                            Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else if (bt_Wlan_Graphic.IsChecked.Value)
                        {
                            Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Hidden;
                            Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                    else
                    {
                        // No adapters remain: empty and hide every control and stop the periodic
                        // timer until an interface event brings adapters back.
                        cb_Wlan_Interfaces.Items.Clear();
                        cb_Wlan_Interfaces.IsEnabled = false;
                        Cv_Wlan_List_Childs.Children.Clear();
                        //M000435695-Fix sub function crash
                        Cv_Wlan_List_Childs.Height = 0;
                        Cv_Wlan_Graphic.Children.Clear();

                        //M000435695
                        bt_Wlan_List.Visibility = System.Windows.Visibility.Hidden;
                        bt_Wlan_Graphic.Visibility = System.Windows.Visibility.Hidden;
                        cb_Wlan_Interfaces.Visibility = System.Windows.Visibility.Hidden;
                        Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Hidden;
                        Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Hidden;
                        Cv_Wlan_No_Device.Visibility = System.Windows.Visibility.Visible;

                        // Stopped here and re-enabled by the notification handler when an
                        // interface arrives.
                        UpdateWirelessSignalQuality.Enabled = false;
                    }
                }
            }
            else
            {
                // No adapter was chosen, as happens after all adapters were removed, so the first
                // available adapter becomes current.
                if (TempWirelessInterfaces.Count() > 0)
                {
                    for (int i = 0; i < TempWirelessInterfaces.Count(); i++)
                    {
                        cb_Wlan_Interfaces.Items.Add(TempWirelessInterfaces.ElementAt(i).Value.sDeviceName);
                    }
                    CurrentInterfaceGUID = TempWirelessInterfaces.ElementAt(0).Key;
                    cb_Wlan_Interfaces.SelectedIndex = 0;
                    cb_Wlan_Interfaces.IsEnabled = true;

                    //M000435695
                    bt_Wlan_List.Visibility = System.Windows.Visibility.Visible;
                    bt_Wlan_Graphic.Visibility = System.Windows.Visibility.Visible;
                    cb_Wlan_Interfaces.Visibility = System.Windows.Visibility.Visible;
                    if (bt_Wlan_List.IsChecked.Value)
                    {
                        Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Visible;
                        Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else if (bt_Wlan_Graphic.IsChecked.Value)
                    {
                        Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Hidden;
                        Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    cb_Wlan_Interfaces.Items.Clear();
                    cb_Wlan_Interfaces.IsEnabled = false;
                    Cv_Wlan_List_Childs.Children.Clear();
                    //M000435695-Fix sub function crash
                    Cv_Wlan_List_Childs.Height = 0;
                    Cv_Wlan_Graphic.Children.Clear();

                    //M000435695
                    bt_Wlan_List.Visibility = System.Windows.Visibility.Hidden;
                    bt_Wlan_Graphic.Visibility = System.Windows.Visibility.Hidden;
                    cb_Wlan_Interfaces.Visibility = System.Windows.Visibility.Hidden;
                    Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Hidden;
                    Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Hidden;
                    Cv_Wlan_No_Device.Visibility = System.Windows.Visibility.Visible;

                    UpdateWirelessSignalQuality.Enabled = false;
                }
            }
        }
        /// <summary>
        /// These three delegate types let Dispatcher.Invoke call the UI update methods with or
        /// without an interface GUID.
        /// </summary>
        private delegate void UpdateUIDispatcherDelegate();
        private delegate void TimerDispatcherDelegate(Guid interfaceGUID);
        private delegate void TimerDispatcherDelegateII();
        /// <summary>
        /// Handles WLAN notifications from the Wireless object. Only ACM-source events are acted
        /// on: interface and connection changes rebuild the combo box, and a scan result for the
        /// current adapter either refreshes both views or just releases the scan lock. All control
        /// updates are marshalled through Dispatcher.Invoke.
        /// </summary>
        private void WiFis_WirelessNotification(object sender, AlroDexManager.Wireless.WirelessNotificationEventArgs e)
        {

            // Events from any other notification source are ignored.
            if (e != null && e.result.notificationSource == UC_WiFiAnalysis.Wlan.WlanNotificationSource.ACM)
            {
                // Adapter arrival or removal, and connection complete, failed or dropped, all
                // change the adapter set or the connected BSS, so the adapter list is read again.
                if ((UC_WiFiAnalysis.Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == WlanNotificationCodeAcm.InterfaceArrival ||
                (UC_WiFiAnalysis.Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == WlanNotificationCodeAcm.InterfaceRemoval ||
                (UC_WiFiAnalysis.Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == WlanNotificationCodeAcm.ConnectionComplete ||
                (UC_WiFiAnalysis.Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == WlanNotificationCodeAcm.ConnectionAttemptFail ||
                (UC_WiFiAnalysis.Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == WlanNotificationCodeAcm.Disconnected)
                {
                    WiFis.GetWirelessInterfaces();

                    if (WiFis.WirelessInterfaces != null && WiFis.WirelessInterfaces.Count() > 0)
                    {
                        TempWirelessInterfaces = WiFis.WirelessInterfaces;
                        //M000435695
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new TimerDispatcherDelegateII(UpdateComboBoxData));
                        UpdateWirelessSignalQuality.Enabled = true;
                    }
                    else
                    {
                        // No adapters left: clearing the dictionary and resetting the GUID to
                        // Empty makes UpdateComboBoxData take its empty branch, which hides the
                        // page content and stops the timer.
                        TempWirelessInterfaces.Clear();
                        CurrentInterfaceGUID = Guid.Empty;

                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new TimerDispatcherDelegateII(UpdateComboBoxData));
                    }


                }
                else if ((UC_WiFiAnalysis.Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == WlanNotificationCodeAcm.ScanComplete)
                {
                    // Results for any adapter other than the one shown are ignored and leave the
                    // lock set.
                    if (e.interfaceGUID.CompareTo(CurrentInterfaceGUID) == 0)
                    {
                        bScanLock = false;
                        TempWirelessInterfaces = WiFis.WirelessInterfaces;
                        // Both updates run; each returns at once unless its own view toggle is
                        // checked, so only the visible view is rebuilt.
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new TimerDispatcherDelegate(BindListWirelessSignalQualityData), CurrentInterfaceGUID);
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new TimerDispatcherDelegate(DrawWirelessSignalQualityGraphicData), CurrentInterfaceGUID);
                    }
                }
                else if ((UC_WiFiAnalysis.Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == WlanNotificationCodeAcm.ScanFail)
                {
                    // A failed scan releases the lock, so the next timer tick can try again.
                    if (e.interfaceGUID.CompareTo(CurrentInterfaceGUID) == 0)
                    {
                        bScanLock = false;// Do not care if it Success or Fail, callback this flag.
                    }
                }

            }
        }

        /// <summary>
        /// Returns a chart label to the common z-order of 1 once the pointer leaves it.
        /// </summary>
        private void tempTextBlock_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Panel.SetZIndex((TextBlock)sender, 1);
        }

        /// <summary>
        /// Lifts the hovered chart label to z-index 99 so it draws above overlapping arcs and
        /// labels.
        /// </summary>
        private void tempTextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Panel.SetZIndex((TextBlock)sender, 99);
        }


        /// <summary>
        /// Switches to the list view, sends an action record through DataCenter, and rebuilds the
        /// list from the last scan without starting a new one.
        /// </summary>
        private void bt_Wlan_List_Click(object sender, RoutedEventArgs e)
        {
            // Guards against the click arriving before the named list canvas exists.
            if (Cv_Wlan_Lists != null)
            {
                Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Visible;
                Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Hidden;

                //B10 Lan Manager log : Missing Win+R transmission
                DataCenter.SendToActionData("Lan Manager_WiFiAnalysis_List_Click");

                // BindListWirelessSignalQualityData returns early unless the list toggle is
                // checked, so this relies on the toggle already being checked when the click is
                // handled.
                BindListWirelessSignalQualityData(CurrentInterfaceGUID);
            }
        }

        /// <summary>
        /// Switches to the chart view, sends an action record, and redraws from the last scan
        /// results.
        /// </summary>
        private void bt_Wlan_Graphic_Click(object sender, RoutedEventArgs e)
        {
            Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Hidden;
            Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Visible;

            //B10 Lan Manager log : Missing Win+R transmission
            DataCenter.SendToActionData("Lan Manager_WiFiAnalysis_Chart_Click");

            DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
        }

        /// <summary>
        /// Each band button clears the chart, swaps the channel axis labels and redraws only the
        /// BSS entries whose frequency falls in that band.
        /// </summary>
        private void bt_Wlan_24_Click(object sender, RoutedEventArgs e)
        {
            if (Cv_Wlan_Graphic != null)
            {
                Cv_Wlan_Graphic.Children.Clear();
                Show_2_4G_ChannelUnit();
                DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
            }

        }

        private void bt_Wlan_50_Click(object sender, RoutedEventArgs e)
        {
            Cv_Wlan_Graphic.Children.Clear();
            Show_5G_ChannelUnit();
            DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
        }

        private void bt_Wlan_60_Click(object sender, RoutedEventArgs e)
        {
            Cv_Wlan_Graphic.Children.Clear();
            Show_6G_ChannelUnit();
            DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);

        }

        /// <summary>
        /// Channel labels tk_CH_0 to tk_CH_13 form the 2.4 GHz axis; the 5 GHz group (14 to 22) and
        /// the 6 GHz group (23 to 33) are hidden.
        /// </summary>
        private void Show_2_4G_ChannelUnit()
        {
            tk_CH_14.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_15.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_16.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_17.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_18.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_19.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_20.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_21.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_22.Visibility = System.Windows.Visibility.Hidden;

            tk_CH_0.Visibility = System.Windows.Visibility.Visible;
            tk_CH_1.Visibility = System.Windows.Visibility.Visible;
            tk_CH_2.Visibility = System.Windows.Visibility.Visible;
            tk_CH_3.Visibility = System.Windows.Visibility.Visible;
            tk_CH_4.Visibility = System.Windows.Visibility.Visible;
            tk_CH_5.Visibility = System.Windows.Visibility.Visible;
            tk_CH_6.Visibility = System.Windows.Visibility.Visible;
            tk_CH_7.Visibility = System.Windows.Visibility.Visible;
            tk_CH_8.Visibility = System.Windows.Visibility.Visible;
            tk_CH_9.Visibility = System.Windows.Visibility.Visible;
            tk_CH_10.Visibility = System.Windows.Visibility.Visible;
            tk_CH_11.Visibility = System.Windows.Visibility.Visible;
            tk_CH_12.Visibility = System.Windows.Visibility.Visible;
            tk_CH_13.Visibility = System.Windows.Visibility.Visible;

            tk_CH_23.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_24.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_25.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_26.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_27.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_28.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_29.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_30.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_31.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_32.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_33.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Shows only tk_CH_14 to tk_CH_22, the nine 5 GHz axis labels.
        /// </summary>
        private void Show_5G_ChannelUnit()
        {
            tk_CH_0.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_1.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_2.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_3.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_4.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_5.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_6.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_7.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_8.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_9.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_10.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_11.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_12.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_13.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_14.Visibility = System.Windows.Visibility.Visible; 
            tk_CH_15.Visibility = System.Windows.Visibility.Visible;
            tk_CH_16.Visibility = System.Windows.Visibility.Visible;
            tk_CH_17.Visibility = System.Windows.Visibility.Visible;
            tk_CH_18.Visibility = System.Windows.Visibility.Visible;
            tk_CH_19.Visibility = System.Windows.Visibility.Visible;
            tk_CH_20.Visibility = System.Windows.Visibility.Visible;
            tk_CH_21.Visibility = System.Windows.Visibility.Visible;
            tk_CH_22.Visibility = System.Windows.Visibility.Visible;
            tk_CH_23.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_24.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_25.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_26.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_27.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_28.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_29.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_30.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_31.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_32.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_33.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Shows only tk_CH_23 to tk_CH_33, the eleven 6 GHz axis labels.
        /// </summary>
        private void Show_6G_ChannelUnit()
        {
            tk_CH_0.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_1.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_2.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_3.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_4.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_5.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_6.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_7.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_8.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_9.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_10.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_11.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_12.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_13.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_14.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_15.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_16.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_17.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_18.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_19.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_20.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_21.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_22.Visibility = System.Windows.Visibility.Hidden;
            tk_CH_23.Visibility = System.Windows.Visibility.Visible;
            tk_CH_24.Visibility = System.Windows.Visibility.Visible;
            tk_CH_25.Visibility = System.Windows.Visibility.Visible;
            tk_CH_26.Visibility = System.Windows.Visibility.Visible;
            tk_CH_27.Visibility = System.Windows.Visibility.Visible;
            tk_CH_28.Visibility = System.Windows.Visibility.Visible;
            tk_CH_29.Visibility = System.Windows.Visibility.Visible;
            tk_CH_30.Visibility = System.Windows.Visibility.Visible;
            tk_CH_31.Visibility = System.Windows.Visibility.Visible;
            tk_CH_32.Visibility = System.Windows.Visibility.Visible;
            tk_CH_33.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Builds one UC_WlanAnalysis_Child row per network of the given adapter, strongest first.
        /// Each row shows signal as dBm, an icon and a bar, plus MAC, channel and frequency of one
        /// BSS. Rows are placed in 110-pixel slots by top margin, and the connected network always
        /// takes slot 0.
        /// </summary>
        private void BindListWirelessSignalQualityData(Guid interfaceGUID)
        {
            
            // A null IsChecked does not return here; only an explicit false stops the rebuild.
            if (bt_Wlan_List.IsChecked != null && !bt_Wlan_List.IsChecked.Value)
                    return;

            Cv_Wlan_List_Childs.Children.Clear();

            // An unknown or Empty GUID leaves the list cleared.
            if (TempWirelessInterfaces != null && TempWirelessInterfaces.ContainsKey(interfaceGUID))
            {
                WirelessInterface TempWirelessInterface = TempWirelessInterfaces[interfaceGUID];

                var buf = TempWirelessInterface.ListNetworkInfo.Select(pair => pair);

                // Sorts by signal quality descending, with ties ordered by SSID, so rows with
                // equal signal appear alphabetically.
                buf = buf.OrderByDescending(e => e.Value.uSignalQuality).ThenBy(e => e.Value.sSsid);

                int iListCount = 0;
                for (int i = 0; i < buf.Count(); i++)
                {
                    WirelessInterface.WirelessNetworkInfo TempWirelessNetwork = buf.ElementAt(i).Value;
                    UC_WlanAnalysis_Child UC_WlanChild = new UC_WlanAnalysis_Child();
                    UC_WlanChild.tb_SSID_Name.Text = TempWirelessNetwork.sSsid;
                    // Maps quality 0 to 100 linearly onto -100 to -50 dBm; for example, quality 60
                    // gives -100 + 30 = -70 dBm.
                    int iDBM = -100;
                    if (TempWirelessNetwork.uSignalQuality == 0)
                    {
                        iDBM = -100;
                    }
                    else if (TempWirelessNetwork.uSignalQuality == 100)
                    {
                        iDBM = -50;
                    }
                    else
                    {
                        iDBM = Convert.ToInt32(-100 + TempWirelessNetwork.uSignalQuality / 2);
                    }

                    UC_WlanChild.tb_Quality_value.Text = iDBM.ToString() + " dBm";
                    // Secured networks get the padlock icon set. Both sets use four levels: below
                    // 25, below 50, below 75, and up to 100.
                    if (TempWirelessNetwork.bSecurityEnable == true)
                    {
                        if (TempWirelessNetwork.uSignalQuality < 25)
                        {
                            UC_WlanChild.Cv_Signal_Icon.Background = (ImageBrush)ThisMainWindow.FindResource("Cv_SignalLock_icon_1");
                        }
                        else if (TempWirelessNetwork.uSignalQuality < 50)
                        {
                            UC_WlanChild.Cv_Signal_Icon.Background = (ImageBrush)ThisMainWindow.FindResource("Cv_SignalLock_icon_2");
                        }
                        else if (TempWirelessNetwork.uSignalQuality < 75)
                        {
                            UC_WlanChild.Cv_Signal_Icon.Background = (ImageBrush)ThisMainWindow.FindResource("Cv_SignalLock_icon_3");
                        }
                        else if (TempWirelessNetwork.uSignalQuality <= 100)
                        {
                            UC_WlanChild.Cv_Signal_Icon.Background = (ImageBrush)ThisMainWindow.FindResource("Cv_SignalLock_icon_4");
                        }
                    }
                    else
                    {
                        if (TempWirelessNetwork.uSignalQuality < 25)
                        {
                            UC_WlanChild.Cv_Signal_Icon.Background = (ImageBrush)ThisMainWindow.FindResource("Cv_Signal_icon_1");
                        }
                        else if (TempWirelessNetwork.uSignalQuality < 50)
                        {
                            UC_WlanChild.Cv_Signal_Icon.Background = (ImageBrush)ThisMainWindow.FindResource("Cv_Signal_icon_2");
                        }
                        else if (TempWirelessNetwork.uSignalQuality < 75)
                        {
                            UC_WlanChild.Cv_Signal_Icon.Background = (ImageBrush)ThisMainWindow.FindResource("Cv_Signal_icon_3");
                        }
                        else if (TempWirelessNetwork.uSignalQuality <= 100)
                        {
                            UC_WlanChild.Cv_Signal_Icon.Background = (ImageBrush)ThisMainWindow.FindResource("Cv_Signal_icon_4");
                        }
                    }

                    // The bar scales to a 350-pixel full width; quality 60 gives 210 pixels.
                    UC_WlanChild.br_Quality.Width = 350 * ((double)TempWirelessNetwork.uSignalQuality / 100);

                    // Networks with no BSS entries get no MAC, channel or margin, and so sit at
                    // the top of the canvas.
                    if (TempWirelessNetwork.ListBSSInfo.Count > 0)
                    {
                        int BSSIndex = 0;
                        // When connected, the BSS whose MAC equals the connected one is chosen;
                        // otherwise, or if none matches, the first BSS stands for the network.
                        if (TempWirelessInterface.bConnected == true)
                        {
                            for (int j = 0; j < TempWirelessNetwork.ListBSSInfo.Count; j++)
                            {
                                var MacAddress1 = new System.Net.NetworkInformation.PhysicalAddress(TempWirelessInterface.byteCurrentConnectMacAddress);
                                var MacAddress2 = new System.Net.NetworkInformation.PhysicalAddress(TempWirelessNetwork.ListBSSInfo[j].bMacAddress);
                                if (MacAddress1.Equals(MacAddress2) == true)
                                {
                                    BSSIndex = j;
                                    break;
                                }
                            }
                        }

                        WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo tempBSS = TempWirelessNetwork.ListBSSInfo[BSSIndex];
                        // Formats the MAC as upper-case hex pairs joined by colons, for example
                        // bytes 0x0A and 0x1B become "0A:1B".
                        UC_WlanChild.tb_MacAddress.Text = String.Join(":", tempBSS.bMacAddress.Select(z => z.ToString("X2")).ToArray());
                        UC_WlanChild.tb_ChannelNumber.Text = "CH " + tempBSS.uChannelNumber.ToString();
                        UC_WlanChild.tb_ChannelFreq.Text = tempBSS.uCenterFreq.ToString() + " MHz";

                        // Layout depends on whether the adapter is connected: the connected BSS's
                        // row is pinned at the top and shows the adapter's IPv4 address.
                        if(TempWirelessInterface.bConnected == true)
                        {
                            var MacAddress1 = new System.Net.NetworkInformation.PhysicalAddress(TempWirelessInterface.byteCurrentConnectMacAddress);
                            var MacAddress2 = new System.Net.NetworkInformation.PhysicalAddress(tempBSS.bMacAddress);
                            if (MacAddress1.Equals(MacAddress2))
                            {
                                UC_WlanChild.Margin = new Thickness(0, 0, 0, 0);
                                UC_WlanChild.Cv_NowUsing_Icon.Background = (ImageBrush)ThisMainWindow.FindResource("Cv_Now_Using_icon");
                                // GetIpAddress returns IPAddress.None when no IPv4 address is
                                // found, which prints as 255.255.255.255.
                                string IPv4Address = GetIpAddress(TempWirelessInterface.interfaceGUID).ToString();
                                UC_WlanChild.tb_IPAddress.Text = "IP : " + IPv4Address;
                            }
                            else
                            {
                                // Other rows start one slot down, since slot 0 is reserved for the
                                // connected network: the first gets margin 110, the next 220.
                                UC_WlanChild.Margin = new Thickness(0, (iListCount + 1) * 110, 0, 0);
                                iListCount++;
                            }
                        }
                        else
                        {
                            // Not connected: rows fill from slot 0, and the top row drops its
                            // border.
                            UC_WlanChild.Margin = new Thickness(0, (iListCount) * 110, 0, 0);
                            if (iListCount == 0)
                                UC_WlanChild.br_Wlan_Child.BorderThickness = new Thickness(0, 0, 0, 0);
                            iListCount++;
                        }
                    }
                    // Rows for networks with an empty SSID are not added, and the slot counter
                    // steps back so the next visible row takes their place.
                    if (TempWirelessNetwork.sSsid == "" || TempWirelessNetwork.sSsid == string.Empty)
                    {
                        UC_WlanChild.Visibility = Visibility.Collapsed;
                        if (iListCount > 0)
                        {
                            iListCount--;
                        }
                        UC_WlanChild = null;
                    }
                    else
                    {
                        Cv_Wlan_List_Childs.Children.Add(UC_WlanChild);
                    }
                }

                if (TempWirelessInterface.ListNetworkInfo.Count > 0)
                {
                    // Height is 110 per network minus 10; for example, 3 networks give 320. The
                    // count includes networks whose rows were dropped.
                    Cv_Wlan_List_Childs.Height = 110 * TempWirelessInterface.ListNetworkInfo.Count - 10;
                }
                else
                {
                    Cv_Wlan_List_Childs.Height = 0;
                }

            }
            
        }

        /// <summary>
        /// Draws one arc and one SSID label per BSS in the selected band. Arc width comes from the
        /// channel position and channel width, and arc height from signal quality at 7.4 pixels per
        /// point above a baseline at y=796. While drawing, it also shows the 6 GHz button and
        /// restarts its hide timer whenever a 6 GHz BSS is seen.
        /// </summary>
        private void DrawWirelessSignalQualityGraphicData(Guid interfaceGUID)
        {
            // Returns unless the chart toggle is checked, so calls from scan results do nothing
            // while the list view is shown.
            if (bt_Wlan_Graphic.IsChecked != null && !bt_Wlan_Graphic.IsChecked.Value)
                return;

            Cv_Wlan_Graphic.Children.Clear();

            // Any exception ends the drawing silently, and elements already added stay on the
            // canvas.
            try
            {
                if (TempWirelessInterfaces != null && TempWirelessInterfaces.ContainsKey(interfaceGUID))
                {
                    WirelessInterface TempWirelessInterface = TempWirelessInterfaces[interfaceGUID];

                    BaseSafePosition BasePosition = new BaseSafePosition();

                    // Numbers are formatted as en-US so decimals use a dot; Geometry.Parse needs
                    // that in its path syntax, and a comma decimal would be read as a separator.
                    System.IFormatProvider format = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

                    // Walks every BSS of every network, so a network with several access points
                    // draws several arcs and labels.
                    for (int i = 0; i < TempWirelessInterface.ListNetworkInfo.Count; i++)
                    {
                        WirelessInterface.WirelessNetworkInfo TempWirelessNetwork = TempWirelessInterface.ListNetworkInfo[i];
                        for (int j = 0; j < TempWirelessNetwork.ListBSSInfo.Count; j++)
                        {
                            WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo TempBSS = TempWirelessNetwork.ListBSSInfo[j];
                            // 2.4 GHz: centre frequency from 2412 to 2484 MHz inclusive.
                            if (bt_Wlan_24.IsChecked.Value && TempBSS.uCenterFreq >= 2412 && TempBSS.uCenterFreq <= 2484)
                            {
                                //2.4G hz

                                uint minfreq = 2412;
                                uint maxfreq = TempBSS.uCenterFreq;

                                // Offset in 5 MHz steps from 2412; for example, 2437 MHz gives 5.
                                uint firstchannel = (maxfreq - minfreq) / 5;

                                // 2484 MHz is placed at slot 14 instead of its 5 MHz offset.
                                if (maxfreq >= 2484)
                                {
                                    firstchannel = 14;
                                }
                                else if (maxfreq < 2412)
                                {
                                    firstchannel = 0;
                                }

                                uint width = TempBSS.uChannelWidth;

                                // Number of 20 MHz units: 20 MHz gives 1, 40 MHz gives 2, and
                                // under 20 gives 0, which makes a zero-width arc.
                                uint cut_width = width / 20;

                                // Each slot is 75 pixels after a 150-pixel left margin; slot 5
                                // starts at 525.
                                uint StartPoint = firstchannel * 75 + 150;



                                if (firstchannel == 14)
                                {
                                    // Slot 14 is pushed 30 more pixels right: 14*75 + 30 + 150 =
                                    // 1230.
                                    StartPoint = firstchannel * 75 + 30 + 150;
                                }
                                uint EndPoint = StartPoint + cut_width * 300;
                                // Wider channels are centred on the same point: width 40 at slot 5
                                // starts at 525 - 150 = 375 and ends at 375 + 600 = 975, while
                                // width 20 spans 525 to 825.
                                if (cut_width > 1)
                                {
                                    StartPoint = StartPoint - (cut_width - 1) * (150);
                                    EndPoint = StartPoint + cut_width * 300;
                                }



                                // The same SSID always gets the same colour, so its arcs in every
                                // band match.
                                Color tempColor = BaseSafeColor.GetBaseColor(TempWirelessNetwork.sSsid);

                                System.Windows.Shapes.Path p = new System.Windows.Shapes.Path();
                                p.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, tempColor.R, tempColor.G, tempColor.B));
                                p.StrokeThickness = 3;
                                // A fill at alpha 32 keeps overlapping arcs visible through each
                                // other, while the stroke stays opaque.
                                p.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(32, tempColor.R, tempColor.G, tempColor.B));
                                // Draws an elliptical arc from StartPoint to EndPoint on y=796.
                                // One radius is quality*7.4 and the other half the span, rotated
                                // 90 degrees and swept clockwise, so peak height grows with
                                // quality: quality 100 gives 740 pixels.
                                p.Data = Geometry.Parse("M " + StartPoint.ToString(format) + ",796" + " A " + (TempWirelessNetwork.uSignalQuality * 7.4).ToString(format) + "," + (((double)(EndPoint - StartPoint))/2).ToString(format) + " 90 0 1 " + EndPoint.ToString(format) + ",796");
                                Cv_Wlan_Graphic.Children.Add(p);

                                TextBlock ssid = new TextBlock();
                                // Label background uses the SSID colour at alpha 187.
                                ssid.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(187, tempColor.R, tempColor.G, tempColor.B));
                                // Black text when R+G+B exceeds 384, white otherwise: yellow (510)
                                // gets black text, pure red (255) gets white.
                                ssid.Foreground = (tempColor.R + tempColor.B + tempColor.G) > 384 ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)0, (byte)0, (byte)0)) : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)255, (byte)255, (byte)255));
                                ssid.FontWeight = FontWeights.Regular;
                                ssid.FontSize = 32;

                                //M000435695
                                ssid.MouseEnter += new MouseEventHandler(tempTextBlock_MouseEnter);
                                // Hover handlers lift the label above the others and drop it back
                                // on leave.
                                ssid.MouseLeave += new MouseEventHandler(tempTextBlock_MouseLeave);

                                // NaN width and height let the label size to its text.
                                ssid.Width = double.NaN;
                                ssid.Height = double.NaN;
                                ssid.TextTrimming = TextTrimming.None;
                                ssid.TextWrapping = TextWrapping.NoWrap;
                                // An asterisk prefix marks a network with security enabled.
                                if (TempWirelessNetwork.bSecurityEnable == true)
                                {
                                    ssid.Text = "*" + TempWirelessNetwork.sSsid;
                                }
                                else
                                {
                                    ssid.Text = TempWirelessNetwork.sSsid;
                                }
                                // The label is anchored at the arc's horizontal middle. The
                                // vertical term simplifies to 796 - quality*7.4, so quality 60
                                // gives y 352.
                                Point safePoint = BasePosition.GetBasePosition(new Point(StartPoint + (EndPoint - StartPoint) / 2.0, 796 - (EndPoint - StartPoint) / 2.0 * ((double)(TempWirelessNetwork.uSignalQuality * 7.4) / ((EndPoint - StartPoint) / 2.0))), TempWirelessNetwork.uSignalQuality);
                                // Clamped to 10..750 so labels stay on the canvas; quality 5 would
                                // give 759 and is pulled up to 750.
                                double safeY = Math.Max(10, Math.Min(safePoint.Y, 750));
                                ssid.Margin = new Thickness(safePoint.X, safeY, 0, 0);
                                Panel.SetZIndex(ssid, 1);
                                Cv_Wlan_Graphic.Children.Add(ssid);

                            }
                            else if (bt_Wlan_50.IsChecked.Value && TempBSS.uCenterFreq > 5000 && TempBSS.uCenterFreq < 5925)
                            {
                                //5G hz

                                uint centerChannel = TempBSS.uChannelNumber;

                                uint width = TempBSS.uChannelWidth;

                                // 5 GHz: skipped when the channel width is under 10 MHz or the
                                // arc's left edge, channel minus width/10, would fall below
                                // channel 0.
                                if (Convert.ToInt32(centerChannel - ((double)width/ 5.0) / 2) >= 0 && width >= 10)
                                {
                                    // Eight pixels per channel number plus 50: channel 36 at 80
                                    // MHz starts at (36 - 8)*8 + 50 = 274 and ends at 274 + 16*8 =
                                    // 402.
                                    uint StartPoint = Convert.ToUInt32((centerChannel - ((double)width / 5.0) / 2) * 8) + 50;
                                    uint EndPoint = Convert.ToUInt32(StartPoint + ((double)width / 5.0) * 8);

                                    Color tempColor = BaseSafeColor.GetBaseColor(TempWirelessNetwork.sSsid);


                                    System.Windows.Shapes.Path p = new System.Windows.Shapes.Path();
                                    p.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, tempColor.R, tempColor.G, tempColor.B));
                                    p.StrokeThickness = 3;
                                    p.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(32, tempColor.R, tempColor.G, tempColor.B));
                                    p.Data = Geometry.Parse("M " + StartPoint.ToString(format) + ",796" + " A " + (TempWirelessNetwork.uSignalQuality * 7.4).ToString(format) + "," + (((double)(EndPoint - StartPoint))/2).ToString(format) + " 90 0 1 " + EndPoint.ToString(format) + ",796");
                                    Cv_Wlan_Graphic.Children.Add(p);

                                    TextBlock ssid = new TextBlock();
                                    ssid.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(187, tempColor.R, tempColor.G, tempColor.B));
                                    ssid.Foreground = (tempColor.R + tempColor.B + tempColor.G) > 384 ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)0, (byte)0, (byte)0)) : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)255, (byte)255, (byte)255));
                                    ssid.FontWeight = FontWeights.Regular;
                                    ssid.FontSize = 32;

                                    //M000435695
                                    ssid.MouseEnter += new MouseEventHandler(tempTextBlock_MouseEnter);
                                    ssid.MouseLeave += new MouseEventHandler(tempTextBlock_MouseLeave);

                                    ssid.Width = double.NaN;
                                    ssid.Height = double.NaN;
                                    ssid.TextTrimming = TextTrimming.None;
                                    ssid.TextWrapping = TextWrapping.NoWrap;
                                    if (TempWirelessNetwork.bSecurityEnable == true)
                                    {
                                        ssid.Text = "*" + TempWirelessNetwork.sSsid;
                                    }
                                    else
                                    {
                                        ssid.Text = TempWirelessNetwork.sSsid;
                                    }
                                    // Same label placement as the 2.4 GHz branch: 796 -
                                    // quality*7.4, clamped to 10..750.
                                    double safeY = 796 - (EndPoint - StartPoint) / 2.0 * ((double)(TempWirelessNetwork.uSignalQuality * 7.4) / ((EndPoint - StartPoint) / 2.0));
                                    safeY = Math.Max(10, Math.Min(safeY, 750));
                                    ssid.Margin = new Thickness(StartPoint + (EndPoint - StartPoint) / 2.0, safeY, 0, 0);
                                    Panel.SetZIndex(ssid, 1);
                                    Cv_Wlan_Graphic.Children.Add(ssid);
                                }

                            }
                            else if (bt_Wlan_60.IsChecked.Value && TempBSS.uCenterFreq > 5925 && TempBSS.uCenterFreq < 7125)
                            {
                                //6G hz

                                uint centerChannel = TempBSS.uChannelNumber;

                                uint width = TempBSS.uChannelWidth;

                                // 6 GHz uses the same width and left-edge guard as 5 GHz.
                                if (Convert.ToInt32(centerChannel - ((double)width / 5.0) / 2) >= 0 && width >= 10)
                                {
                                    // 6.3 pixels per channel number; Convert.ToUInt32 rounds to
                                    // nearest. Channel 37 at 160 MHz gives round(21*6.3) + 50 =
                                    // 182, then round(182 + 201.6) + 50 = 434.
                                    uint StartPoint = Convert.ToUInt32((centerChannel - ((double)width / 5.0) / 2) * 6.3) + 50;
                                    uint EndPoint = Convert.ToUInt32(StartPoint + ((double)width / 5.0) * 6.3) + 50;

                                    Color tempColor = BaseSafeColor.GetBaseColor(TempWirelessNetwork.sSsid);

                                    System.Windows.Shapes.Path p = new System.Windows.Shapes.Path();
                                    p.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, tempColor.R, tempColor.G, tempColor.B));
                                    p.StrokeThickness = 3;
                                    p.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(32, tempColor.R, tempColor.G, tempColor.B));
                                    p.Data = Geometry.Parse("M " + StartPoint.ToString(format) + ",796" + " A " + (TempWirelessNetwork.uSignalQuality * 7.4).ToString(format) + "," + (((double)(EndPoint - StartPoint))/2).ToString(format) + " 90 0 1 " + EndPoint.ToString(format) + ",796");
                                    Cv_Wlan_Graphic.Children.Add(p);

                                    TextBlock ssid = new TextBlock();
                                    ssid.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(187, tempColor.R, tempColor.G, tempColor.B));
                                    ssid.Foreground = (tempColor.R + tempColor.B + tempColor.G) > 384 ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)0, (byte)0, (byte)0)) : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)255, (byte)255, (byte)255));
                                    ssid.FontWeight = FontWeights.Regular;
                                    ssid.FontSize = 32;

                                    //M000435695
                                    ssid.MouseEnter += new MouseEventHandler(tempTextBlock_MouseEnter);
                                    ssid.MouseLeave += new MouseEventHandler(tempTextBlock_MouseLeave);

                                    ssid.Width = double.NaN;
                                    ssid.Height = double.NaN;
                                    ssid.TextTrimming = TextTrimming.None;
                                    ssid.TextWrapping = TextWrapping.NoWrap;
                                    if (TempWirelessNetwork.bSecurityEnable == true)
                                    {
                                        ssid.Text = "*" + TempWirelessNetwork.sSsid;
                                    }
                                    else
                                    {
                                        ssid.Text = TempWirelessNetwork.sSsid;
                                    }

                                    double safeY = 796 - (EndPoint - StartPoint) / 2.0 * ((double)(TempWirelessNetwork.uSignalQuality * 7.4) / ((EndPoint - StartPoint) / 2.0));
                                    safeY = Math.Max(10, Math.Min(safeY, 750));
                                    ssid.Margin = new Thickness(StartPoint + (EndPoint - StartPoint) / 2.0, safeY, 0, 0);
                                    Panel.SetZIndex(ssid, 1);
                                    Cv_Wlan_Graphic.Children.Add(ssid);
                                }

                            }
                            // Every 6 GHz BSS seen keeps the 6 GHz button shown and restarts the
                            // 50-second countdown; after 50 seconds with none seen,
                            // theadtimer_Hidden_6E hides the button.
                            if (TempBSS.uCenterFreq > 5925 && TempBSS.uCenterFreq < 7125)
                            {
                                bt_Wlan_60.Visibility = System.Windows.Visibility.Visible;
                                if (Update6EbtnStatus != null)
                                {
                                    Update6EbtnStatus.Stop();
                                }
                                else
                                {
                                    // Created on first use; later passes only stop and restart the
                                    // same timer.
                                    Update6EbtnStatus = new System.Timers.Timer(50000);
                                    Update6EbtnStatus.Elapsed += new System.Timers.ElapsedEventHandler(theadtimer_Hidden_6E);
                                }

                                Update6EbtnStatus.Start();
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps the combo box index to an adapter GUID, refreshes that adapter's cached network
        /// list and redraws, or starts a scan if the list is empty. It then records in bCheckGUID
        /// whether the adapter's GUID is among the strings in sGUID.
        /// </summary>
        private void cb_Wlan_Interfaces_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Casting SelectedIndex to uint turns -1, which the combo box reports after
            // Items.Clear, into 4294967295, so the cleared state fails the bounds check and is
            // ignored.
            if (TempWirelessInterfaces != null && TempWirelessInterfaces.Count() > 0 && TempWirelessInterfaces.Count() > (uint)((ComboBox)sender).SelectedIndex)
            {
                CurrentInterfaceGUID = TempWirelessInterfaces.ElementAt(((ComboBox)sender).SelectedIndex).Key;
                // Fills the cached network list without a new scan, so switching adapters shows
                // results at once when the Wireless object already has them.
                WiFis.GetWirelessAvailableNetworkList(CurrentInterfaceGUID);

                TempWirelessInterfaces = WiFis.WirelessInterfaces;

                // An empty cache for this adapter starts a scan and returns; ScanComplete draws
                // the views later. That early return also skips the GUID comparison below.
                if (TempWirelessInterfaces.ElementAt(((ComboBox)sender).SelectedIndex).Value.ListNetworkInfo.Count() == 0)
                {
                    WiFis.ScanWirelessAvailableNetwork(CurrentInterfaceGUID);

                    bScanLock = true;
                    return;
                }
                else
                {
                    BindListWirelessSignalQualityData(CurrentInterfaceGUID);

                    DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
                }
                //B10 Lan Manager log : Missing Win+R transmission
                if (sGUID.Count != 0)
                {

                    // Guid.ToString() gives lower-case hex with no braces, so braces are added and
                    // the comparison ignores case to match strings such as "{ABCD...}".
                    bCheckGUID = false;
                    for (int i = 0; i < sGUID.Count; i++)
                    {
                        //改用GUID去判斷
                        string guidtempb = "{" + CurrentInterfaceGUID.ToString() + "}";
                        if (sGUID[i].Equals(guidtempb, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            bCheckGUID = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first IPv4 unicast address of the 802.11 network interface whose Id parses
        /// to the given GUID, or IPAddress.None when there is no match or no IPv4 address.
        /// </summary>
        public IPAddress GetIpAddress(Guid interfaceGUID)
        {
            foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (netInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 && interfaceGUID.CompareTo(new Guid(netInterface.Id)) == 0)
                {
                    foreach (UnicastIPAddressInformation address in netInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (address.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            return address.Address;
                    }
                }
            }
            return IPAddress.None;
        }

        /// <summary>
        /// Returns the entry interface to sub-page 0 and tells the main UI to hide the pop-up mask.
        /// </summary>
        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.bCFOS)
                DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
            else
                DataCenter._LanManager._UC_EntryInterface.UpdateSubPage(0);

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// The close is always cancelled, so this view is never closed this way. Only under
        /// DataCenter.bCFOS does it also return to sub-page 0 and hide the mask.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            if (DataCenter.bCFOS)
            {
                DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }

        /// <summary>
        /// Visibility drives the page life cycle: shown runs the privacy check, the enable handler
        /// and the close button's accessible name; hidden runs the disable handler.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Started without awaiting, so the location prompt and the adapter setup run side
                // by side.
                _ = QueryPrivacy();
                Update_Wlan_Analysis_Enable_Handler(new object(), new EventArgs());
                // The close button's automation name is the localized exit text followed by the
                // page title, both taken from resources.
                bt_Pop_Close.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (string)this.FindResource("Str_ti_Exit") + " " + (string)this.FindResource("Str_bt_WlanAnalysis"));
            }
            else
            {
                Update_Wlan_Analysis_Disable_Handler(new object(), new EventArgs());
            }
        }


        /// <summary>
        /// Opens the location privacy settings page, without awaiting, and hides the message panel.
        /// </summary>
        private void bt_Msg_Yes_Click(object sender, RoutedEventArgs e)
        {
            _ = LinkToPrivacySetting();
            cv_WlanAnalysis_MSG.Visibility = Visibility.Collapsed;
        }
        private void bt_Msg_No_Click(object sender, RoutedEventArgs e)
        {
            cv_WlanAnalysis_MSG.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Asks for location access and shows the message panel only when access is Denied; Allowed
        /// and Unspecified leave it hidden.
        /// </summary>
        public async Task QueryPrivacy()
        {
            var accessStatus = await Geolocator.RequestAccessAsync();
            switch (accessStatus)
            {
                case GeolocationAccessStatus.Denied:
                    cv_WlanAnalysis_MSG.Visibility = Visibility.Visible;
                    break;
                case GeolocationAccessStatus.Allowed:
                    break;
                case GeolocationAccessStatus.Unspecified:
                    break;
            }
        }

        /// <summary>
        /// Opens the location privacy page of Windows Settings through the ms-settings URI scheme.
        /// </summary>
        public async Task LinkToPrivacySetting()
        {
            await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-location"));
        }

        /// <summary>
        /// Lets the inner scroll viewer scroll on its own until it reaches its top or bottom edge.
        /// After that, wheel movement is passed to the nearest ancestor ScrollViewer so the outer
        /// page keeps scrolling.
        /// </summary>
        private void sv_wifiAnalysis_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

            try
            {
                ScrollViewer scrollViewer = sender as ScrollViewer;
                if (scrollViewer != null)
                {
                    double currentOffset = scrollViewer.VerticalOffset;
                    double maxOffset = scrollViewer.ScrollableHeight;

                    bool isScrollingDown = e.Delta < 0;
                    bool isScrollingUp = e.Delta > 0;

                    // 尚未滾動到底部或頂部時，不轉發滾動事件
                    if ((isScrollingDown && currentOffset < maxOffset) || (isScrollingUp && currentOffset > 0))
                    {
                        return;
                    }

                    ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);
                    if (parentScrollViewer != null)
                    {
                        // Moves the outer viewer by a third of the wheel delta: one notch down
                        // (Delta -120) scrolls it 40 pixels further down.
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta/3);
                    }
                }
                  
            }
            catch (Exception er)
            {
                // Errors are written to the library log with their stack trace instead of being
                // rethrown.
                Log.LibLogWriter("sv_wifiAnalysis_PreviewMouseWheel:" + er.StackTrace, false);
            }
        }



        /// <summary>
        /// Walks up the visual tree one parent at a time and returns the first ancestor of type T.
        /// It returns null at the root or if any step throws, logging the exception.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                // 如果父對象為空，則返回null
                if (parentObject == null) return null;

                // 如果父對象轉換成指定類型，則返回
                if (parentObject is T parent)
                    return parent;
                else
                {
                    // 否則，繼續向上尋找父對象
                    return FindParent<T>(parentObject);
                }
            }
            catch (Exception er)
            {
                Log.LibLogWriter("FindParent:" + er.StackTrace, true);
                return null;
            }

        }


    }
}
