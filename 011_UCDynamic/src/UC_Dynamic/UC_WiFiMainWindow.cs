/*
 * Shows the wireless networks seen by one chosen Wi-Fi adapter, either as rows sorted by signal
 * quality or as arcs over a channel axis for the 2.4, 5 or 6 GHz band. On load it checks for a
 * Wi-Fi radio, asks another component through C_Client whether the 6 GHz button applies and for
 * which interface GUIDs, lists adapters through the Wireless wrapper and starts a scan.
 * Scan-complete notifications from Wireless rebuild the list and the graphic on the dispatcher,
 * and a 25-second timer re-lists adapters and rescans while the control is visible.
 * CurrentInterfaceGUID, TempWirelessInterfaces and bScanLock are shared by all these paths, and
 * bScanLock blocks new timer scans until a ScanComplete or ScanFail for the current interface
 * clears it.
 */
using UC_WiFiAnalysis;
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Timers;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Windows.Devices.Radios;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_WiFiMainWindow.xaml
    /// </summary>
    public partial class UC_WiFiMainWindow : UserControl
    {
        /// <summary>
        /// Set in the constructor from DataCenter.PlatformInfo.UI_Platform: 2 gives "Prestige",
        /// anything else "Gaming". It chooses which image resource dictionary is merged. Being
        /// static, the last constructed instance decides the value for all instances.
        /// </summary>
        static public string sStyleKind = "Gaming";
        private Timer AppTimer;
        /// <summary>
        /// True while a scan requested by this control is outstanding. The timer skips its rescan
        /// while it is set, and only a ScanComplete or ScanFail notification for the current
        /// interface sets it back to false.
        /// </summary>
        private bool bScanLock;

        /// <summary>
        /// Gives each SSID a fixed color so that its arcs keep the same color across redraws and
        /// band switches. The state is static, so the mapping lasts for the whole process and is
        /// shared by every instance of the control.
        /// </summary>
        public static class BaseSafeColor
        {
            /// <summary>
            /// The palette has 24 fully opaque colors. An SSID takes its color from here, and the
            /// graphic derives its stroke, fill and label colors from it.
            /// </summary>
            public static readonly List<Color> BaseColor = new List<Color>()
            {
                Color.FromArgb(255,255,0,0),Color.FromArgb(255,0,255,0),Color.FromArgb(255,0,0,255),Color.FromArgb(255,255,255,0),
                Color.FromArgb(255,0,255,255),Color.FromArgb(255,255,0,255),Color.FromArgb(255,255,102,0),Color.FromArgb(255,255,0,102),
                Color.FromArgb(255,0,255,102),Color.FromArgb(255,102,255,0),Color.FromArgb(255,102,0,255),Color.FromArgb(255,0,102,255),
                Color.FromArgb(255,255,255,102),Color.FromArgb(255,102,255,255),Color.FromArgb(255,255,102,255),Color.FromArgb(255,255,204,0),
                Color.FromArgb(255,255,0,204),Color.FromArgb(255,0,255,204),Color.FromArgb(255,204,255,0),Color.FromArgb(255,204,0,255),
                Color.FromArgb(255,0,204,255),Color.FromArgb(255,255,255,204),Color.FromArgb(255,204,255,255),Color.FromArgb(255,255,204,255),
            };
            /// <summary>
            /// Maps SSID to its color. Entries are added and never removed, so the map grows with
            /// every distinct SSID that is ever drawn, hidden (empty) SSIDs included.
            /// </summary>
            static private System.Collections.Generic.Dictionary<string, Color> usedColor = new Dictionary<string, Color>();
            /// <summary>
            /// Round-robin cursor into BaseColor. It moves only when every palette color is already
            /// taken by some SSID.
            /// </summary>
            static private int index = 0;

            /// <summary>
            /// Returns the stored color for a known SSID. A new SSID gets the first palette color
            /// no SSID holds yet, and once all 24 are held it gets the color at the round-robin
            /// index. For example, the 25th new SSID gets BaseColor[0] with index moving to 1, and
            /// the 26th gets BaseColor[1].
            /// </summary>
            public static Color GetBaseColor(string _SSID)
            {
                if (usedColor.ContainsKey(_SSID))
                {
                    return usedColor[_SSID];
                }
                else
                {
                    foreach (Color _color in BaseColor)
                    {
                        // ContainsValue scans every stored entry, so the cost of this loop grows
                        // with the number of SSIDs already mapped.
                        if (false == usedColor.ContainsValue(_color))
                        {
                            usedColor.Add(_SSID, _color);
                            return _color;
                        }
                    }

                    Color _tempColor = BaseColor[index];
                    index += 1;
                    // Wraps the cursor after the last palette entry, so reuse cycles through the
                    // palette in order.
                    if (index >= BaseColor.Count())
                    {
                        index = 0;
                    }
                    usedColor.Add(_SSID, _tempColor);
                    return _tempColor;
                }
            }
        }

        /// <summary>
        /// Label placement helper for the 2.4 GHz graphic. GetBasePosition returns the given point
        /// unchanged and ignores the signal argument, so labels sit exactly where the caller
        /// computed them.
        /// </summary>
        public class BaseSafePosition
        {
            private System.Collections.Generic.Dictionary<Point, uint> usedPosition = new Dictionary<Point, uint>();
            public Point GetBasePosition(Point _point, uint _uSingal)
            {
                return _point;
            }
        }


        /// <summary>
        /// Created on the first enable, where WirelessNotification is also subscribed. The timer
        /// and combo-box handlers call into it, so they depend on that first enable having run.
        /// </summary>
        private Wireless WiFis = null;
        /// <summary>
        /// The display LCID selects Langs/{LCID}.xaml. It is reset to 1033 when that file cannot be
        /// loaded and the fallback succeeds.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        /// <summary>
        /// WirelessInterface<WirelessInterfaceGUID, WirelessInterface>
        /// </summary>
        public Dictionary<Guid, WirelessInterface> TempWirelessInterfaces = new Dictionary<Guid, WirelessInterface>();
        /// <summary>
        /// Guid.Empty means no adapter is chosen yet. In that case the enable path and
        /// UpdateComboBoxData pick the first adapter in the dictionary.
        /// </summary>
        private Guid CurrentInterfaceGUID = Guid.Empty;
        /// <summary>
        /// Periodic rescan timer. It is created disabled in the constructor and enabled only once
        /// adapters are found.
        /// </summary>
        private Timer UpdateWirelessSignalQuality = null;
        /// <summary>
        /// Written by IsWifiOn and read right after it is awaited in the enable handler.
        /// </summary>
        private bool bWifiStatus;
        /// <summary>
        /// Windows build number from the registry. The selection handler shows the 6 GHz button
        /// only when this is at least 22000.
        /// </summary>
        private int OSVer;
        /// <summary>
        /// True when the selected adapter's GUID is in sGUID and the build allows 6 GHz. The
        /// graphic button uses it to decide whether to show or hide the 6 GHz band button.
        /// </summary>
        private bool bCheckGUID;
        /// <summary>
        /// Adapter GUID strings taken from the component's reply. They are compared against
        /// "{guid}" without regard to case.
        /// </summary>
        private List<string> sGUID = new List<string>();


        /// <summary>
        /// Loads the language and image resource dictionaries, sets the channel labels for the band
        /// that starts checked, and creates the rescan timer. Adapter discovery is left to the
        /// Loaded event.
        /// </summary>
        public UC_WiFiMainWindow()
        {
            InitializeComponent();

            #region Display Multil-language on XAML

            try
            {
                // Assigning Source loads the dictionary at once. For LCID 1041, for example, this
                // loads .../Langs/1041.xaml, and a missing file throws into the catch, which falls
                // back to 1033.
                resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_WiFi Analysis;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception e)
            {
                try
                {
                    resLanguageDictionary.Source = new Uri("pack://application:,,,/UC_WiFi Analysis;Component/Resources/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                    iSystemDefaultLangID = 1033;
                }
                catch (Exception ee)
                {
                    // When both loads fail, Source stays null, so the check below merges no
                    // language dictionary.
                    Log.RecordLogWriter("Lang error", true);
                }
            }

            // Only a dictionary that actually loaded is merged. Otherwise FindResource calls would
            // look in an empty dictionary.
            if (resLanguageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resLanguageDictionary);
            }

            if (resCustomStyleDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resCustomStyleDictionary);
            }


            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                sStyleKind = "Prestige";
            }
            else
            {
                sStyleKind = "Gaming";
            }

            try
            {
                // The image dictionary provides the ImageBrush keys (Cv_Signal_icon_*,
                // Cv_SignalLock_icon_*, Cv_Now_Using_icon) that the list rows look up with
                // FindResource, which throws when a key is not found.
                if (sStyleKind == "Prestige")
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_WiFi Analysis;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_WiFi Analysis;Component/Resources/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception e)
            {
                Log.RecordLogWriter("style error", true);
            }

            if (resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resImageDictionary);
            }

            #endregion Display Multil-language on XAML

            // Shows the channel labels for whichever band toggle is checked in the XAML at
            // startup.
            if (bt_Wlan_24.IsChecked.Value)
            {
                // 2.4G
                Show_2_4G_ChannelUnit();
            }
            else if (bt_Wlan_50.IsChecked.Value)
            {
                // 5G
                Show_5G_ChannelUnit();
            }
            else if (bt_Wlan_60.IsChecked.Value)
            {
                Show_6G_ChannelUnit();
            }


            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handler
            // reads and changes UI state only through the Dispatcher.
            UpdateWirelessSignalQuality = new Timer();
            // 25000 ms, so a rescan is attempted at most every 25 seconds.
            UpdateWirelessSignalQuality.Interval = 25000;
            UpdateWirelessSignalQuality.Elapsed += new System.Timers.ElapsedEventHandler(UpdateWirelessSignalQuality_Elapsed);

            // Starts with no adapter names and no rows. The enable handler fills both on Loaded.
            cb_Wlan_Interfaces.Items.Clear();
            Cv_Wlan_List_Childs.Children.Clear();

        }

        /// <summary>
        /// Makes the 6 GHz band toggle visible. Callers run it through the Dispatcher.
        /// </summary>
        private void Display_6E()
        {
            bt_Wlan_60.Visibility = Visibility.Visible;
            
        }

        /// <summary>
        /// Replaces sGUID with the '_'-separated parts of the reply. "{a}_{b}" becomes two entries.
        /// String.Split always returns at least one element, so a reply without '_' becomes a
        /// single entry.
        /// </summary>
        private void RecordGUID(string data)
        {
            sGUID.Clear();   
            var guids = data.Split('_');
            if (guids.Length >= 1)
            {
                for (int i = 0; i < guids.Length; i++)
                {
                    sGUID.Add(guids[i]);
                }
            }
        }
        /// <summary>
        /// Hides the 6 GHz toggle. If the graphic view is active, it also checks the 2.4 GHz
        /// toggle, resets its labels and redraws, so the view is left on a band whose toggle is
        /// visible.
        /// </summary>
        private void Hidden_6E()
        {
            bt_Wlan_60.Visibility = Visibility.Hidden;           
            if (bt_Wlan_Graphic.IsChecked == true)
            {
                bt_Wlan_24.Visibility = Visibility.Visible;
                bt_Wlan_24.IsChecked = true;
                this.Cv_Wlan_Graphic.Children.Clear();
                Show_2_4G_ChannelUnit();
                DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
            }
           
        }

        /// <summary>
        /// Requests radio access, then sets bWifiStatus to true as soon as any radio of kind WiFi
        /// is reported. Only the kind is checked, not the radio's on/off state, and with no such
        /// radio the flag is set to false.
        /// </summary>
        public async Task IsWifiOn()
        {
            await Radio.RequestAccessAsync();
            var radios = await Radio.GetRadiosAsync();

            foreach (var dev in radios)
            {
                if (dev.Kind == RadioKind.WiFi)
                {
                    bWifiStatus = true;
                    return;
                }
            }
            bWifiStatus = false;
        }

        /// <summary>
        /// Runs on Loaded. It reads the OS build, checks for a Wi-Fi radio, asks the component
        /// about 6 GHz, fills the adapter combo box, starts the timer and the first scan, and shows
        /// the view that matches the checked toggle. Being async void, its exceptions are not
        /// observed by a caller.
        /// </summary>
        private async void Update_Wlan_Analysis_Enable_Handler(object sender, EventArgs e)
        {
            // The Windows build number is read from the WOW6432Node view of the registry, or from
            // the native view when that key does not exist. Build 22000 or later is later
            // required before the 6 GHz button can be shown.
            string str = @"SOFTWARE\WOW6432Node\Microsoft\Windows NT\CurrentVersion";
            RegistryKey osKey = Registry.LocalMachine.OpenSubKey(str) ?? Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
            // Convert.ToInt32 turns a build string such as "22631" into 22631 for the later
            // comparison with 22000.
            string osver = osKey.GetValue("CurrentBuild").ToString();
            OSVer = Convert.ToInt32(osver);
            // Called from the UI thread, so the code after the await resumes on the dispatcher and
            // can touch controls directly.
            await IsWifiOn();
           // With no Wi-Fi radio, every adapter and network control is cleared and hidden and only
           // the no-device panel is shown.
           if (bWifiStatus == false)
            {
                cb_Wlan_Interfaces.Items.Clear();
                cb_Wlan_Interfaces.IsEnabled = false;
                Cv_Wlan_List_Childs.Children.Clear();
                Cv_Wlan_List_Childs.Height = 0;
                this.Cv_Wlan_Graphic.Children.Clear();

                bt_Wlan_List.Visibility = System.Windows.Visibility.Hidden;
                bt_Wlan_Graphic.Visibility = System.Windows.Visibility.Hidden;
                cb_Wlan_Interfaces.Visibility = System.Windows.Visibility.Hidden;
                Cv_Wlan_Lists.Visibility = System.Windows.Visibility.Hidden;
                Cv_Wlan_Graphics.Visibility = System.Windows.Visibility.Hidden;
                Cv_Wlan_No_Device.Visibility = System.Windows.Visibility.Visible;

            }
            else
            {
                Cv_Wlan_No_Device.Visibility = System.Windows.Visibility.Hidden;

                // Sends the ASCII request "Display6E_Button" to the component identified by
                // DataCenter.ComponentID and decodes the reply as UTF-8. A reply that is not empty
                // and not "null" both shows the 6 GHz toggle and provides the GUID list.
                byte[] bSendData = Encoding.ASCII.GetBytes("Display6E_Button");
                byte[] bReceiveData = C_Client.SendData(DataCenter.ComponentID, bSendData);
                string data = Encoding.UTF8.GetString(bReceiveData);                  
                if (data != null && data != "" && data != "null")
                {                      
                    // From the UI thread, Dispatcher.Invoke runs Display_6E synchronously before
                    // RecordGUID.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(Display_6E));
                    //Get interface GUID
                    RecordGUID(data);                     
                }


                // The wrapper and its notification handler are created only once. Later Loaded
                // events reuse them, so the handler is never subscribed twice.
                if (WiFis == null)
                {
                    WiFis = new Wireless();
                    WiFis.WirelessNotification += new EventHandler<Wireless.WirelessNotificationEventArgs>(WiFis_WirelessNotification);
                }

                // Refreshes WiFis.WirelessInterfaces, which is read immediately below.
                WiFis.GetWirelessInterfaces();

                if (WiFis.WirelessInterfaces != null && WiFis.WirelessInterfaces.Count() > 0)
                {
                    cb_Wlan_Interfaces.Items.Clear();
                    cb_Wlan_Interfaces.IsEnabled = true;

                    // Copies the reference, not the contents, so TempWirelessInterfaces and
                    // WiFis.WirelessInterfaces point at the same dictionary after this assignment.
                    TempWirelessInterfaces = WiFis.WirelessInterfaces;

                    // When an adapter was already selected, the combo box is rebuilt in dictionary
                    // order and that adapter is selected again. If it is gone, the first adapter
                    // is used. Setting SelectedIndex on the cleared combo box raises
                    // SelectionChanged, which loads that adapter's networks.
                    if (CurrentInterfaceGUID.CompareTo(Guid.Empty) != 0)
                    {
                        bool bExist = false;
                        for (int i = 0; i < TempWirelessInterfaces.Count(); i++)
                        {
                            cb_Wlan_Interfaces.Items.Add(TempWirelessInterfaces.ElementAt(i).Value.sDeviceName);

                            if (CurrentInterfaceGUID.CompareTo(TempWirelessInterfaces.ElementAt(i).Key) == 0)
                            {
                                bExist = true;
                                cb_Wlan_Interfaces.SelectedIndex = i;
                            }
                        }

                        if (false == bExist)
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

                    // The lock is set before the scan is requested, so the timer does not request
                    // another scan until the matching notification arrives.
                    UpdateWirelessSignalQuality.Enabled = true;
                    bScanLock = true;
                    WiFis.ScanWirelessAvailableNetwork(CurrentInterfaceGUID);

                    bt_Wlan_List.Visibility = Visibility.Visible;
                    bt_Wlan_Graphic.Visibility = Visibility.Visible;
                    cb_Wlan_Interfaces.Visibility = Visibility.Visible;
                    // Only one of the list and graphic canvases is shown, following the view
                    // toggle that is checked.
                    if (bt_Wlan_List.IsChecked.Value)
                    {
                        Cv_Wlan_Lists.Visibility = Visibility.Visible;
                        Cv_Wlan_Graphics.Visibility = Visibility.Hidden;
                    }
                    else if (bt_Wlan_Graphic.IsChecked.Value)
                    {
                        Cv_Wlan_Lists.Visibility = Visibility.Hidden;
                        Cv_Wlan_Graphics.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // Radio present but no adapter: the same cleared, hidden state as the no-radio
                    // path.
                    cb_Wlan_Interfaces.Items.Clear();
                    cb_Wlan_Interfaces.IsEnabled = false;
                    Cv_Wlan_List_Childs.Children.Clear();
                    Cv_Wlan_List_Childs.Height = 0;
                    this.Cv_Wlan_Graphic.Children.Clear();

                    bt_Wlan_List.Visibility = Visibility.Hidden;
                    bt_Wlan_Graphic.Visibility = Visibility.Hidden;
                    cb_Wlan_Interfaces.Visibility = Visibility.Hidden;
                    Cv_Wlan_Lists.Visibility = Visibility.Hidden;
                    Cv_Wlan_Graphics.Visibility = Visibility.Hidden;
                    Cv_Wlan_No_Device.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Runs on Unloaded. It stops the timer and clears the adapter list, rows and graphic.
        /// Setting bScanLock makes a tick that is already running skip its scan.
        /// </summary>
        private void Update_Wlan_Analysis_Disable_Handler(object sender, EventArgs e)
        {
            bScanLock = true;
            UpdateWirelessSignalQuality.Enabled = false;
            cb_Wlan_Interfaces.Items.Clear();
            Cv_Wlan_List_Childs.Children.Clear();
            Cv_Wlan_List_Childs.Height = 0;
            this.Cv_Wlan_Graphic.Children.Clear();
            cb_Wlan_Interfaces.IsEnabled = false;
        }

        /// <summary>
        /// Thread-pool timer tick. Visibility is read through Dispatcher.Invoke because controls
        /// cannot be accessed from this thread. The tick rescans only when no scan is outstanding
        /// and the control is visible.
        /// </summary>
        private void UpdateWirelessSignalQuality_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (bScanLock == false &&
                            this.Dispatcher.Invoke(() => this.Visibility) == Visibility.Visible)
            {
                WiFis.GetWirelessInterfaces();
                // The combo box is rebuilt on the UI thread from TempWirelessInterfaces.
                // UpdateComboBoxData may disable the timer again when it finds no adapters.
                if (TempWirelessInterfaces != null && TempWirelessInterfaces.Count() > 0)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegateII(UpdateComboBoxData));
                    UpdateWirelessSignalQuality.Enabled = true;
                }

                // The lock is set again before the next scan, so the following ticks wait for its
                // ScanComplete or ScanFail.
                bScanLock = true;
                WiFis.ScanWirelessAvailableNetwork(CurrentInterfaceGUID);
            }
            
        }


        private delegate void UpdateUIDispatcherDelegate();
        /// <summary>
        /// Rebuilds the adapter combo box on the UI thread from TempWirelessInterfaces. It keeps
        /// the current adapter if it is still present, otherwise it falls back to the first one.
        /// With none left, it hides everything, shows the no-device panel and stops the timer. Each
        /// change to SelectedIndex raises SelectionChanged, which reloads networks for the selected
        /// adapter.
        /// </summary>
        private void UpdateComboBoxData()
        {
            cb_Wlan_Interfaces.IsEnabled = true;
            cb_Wlan_Interfaces.Items.Clear();
            Cv_Wlan_No_Device.Visibility = Visibility.Hidden;

            // An adapter is already selected: list all names and reselect it at its new position.
            if (CurrentInterfaceGUID.CompareTo(Guid.Empty) != 0)
            {
                bool bExist = false;
                for (int i = 0; i < TempWirelessInterfaces.Count(); i++)
                {
                    cb_Wlan_Interfaces.Items.Add(TempWirelessInterfaces.ElementAt(i).Value.sDeviceName);

                    if (CurrentInterfaceGUID.CompareTo(TempWirelessInterfaces.ElementAt(i).Key) == 0)
                    {
                        bExist = true;
                        cb_Wlan_Interfaces.SelectedIndex = i;
                        cb_Wlan_Interfaces.IsEnabled = true;
                    }
                }

                // The selected adapter disappeared: switch to the first remaining one and restore
                // the normal view.
                if (false == bExist)
                {
                    if (TempWirelessInterfaces.Count > 0)
                    {
                        CurrentInterfaceGUID = TempWirelessInterfaces.ElementAt(0).Key;
                        cb_Wlan_Interfaces.SelectedIndex = 0;
                        cb_Wlan_Interfaces.IsEnabled = true;
                        bt_Wlan_List.Visibility = Visibility.Visible;
                        bt_Wlan_Graphic.Visibility = Visibility.Visible;
                        cb_Wlan_Interfaces.Visibility = Visibility.Visible;
                        if (bt_Wlan_List.IsChecked.Value)
                        {
                            Cv_Wlan_Lists.Visibility = Visibility.Visible;
                            Cv_Wlan_Graphics.Visibility = Visibility.Hidden;
                        }
                        else if (bt_Wlan_Graphic.IsChecked.Value)
                        {
                            Cv_Wlan_Lists.Visibility = Visibility.Hidden;
                            Cv_Wlan_Graphics.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        cb_Wlan_Interfaces.Items.Clear();
                        cb_Wlan_Interfaces.IsEnabled = false;
                        Cv_Wlan_List_Childs.Children.Clear();
                        Cv_Wlan_List_Childs.Height = 0;
                        this.Cv_Wlan_Graphic.Children.Clear();

                        bt_Wlan_List.Visibility = Visibility.Hidden;
                        bt_Wlan_Graphic.Visibility = Visibility.Hidden;
                        cb_Wlan_Interfaces.Visibility = Visibility.Hidden;
                        Cv_Wlan_Lists.Visibility = Visibility.Hidden;
                        Cv_Wlan_Graphics.Visibility = Visibility.Hidden;
                        Cv_Wlan_No_Device.Visibility = Visibility.Visible;
                        UpdateWirelessSignalQuality.Enabled = false;
                    }
                }
                
            }
            else
            {
                // Nothing selected yet (for example after a notification reset the GUID): select
                // the first adapter, or show the no-device state when the dictionary is empty.
                if (TempWirelessInterfaces.Count() > 0)
                {
                    for (int i = 0; i < TempWirelessInterfaces.Count(); i++)
                    {
                        cb_Wlan_Interfaces.Items.Add(TempWirelessInterfaces.ElementAt(i).Value.sDeviceName);
                    }

                    CurrentInterfaceGUID = TempWirelessInterfaces.ElementAt(0).Key;
                    cb_Wlan_Interfaces.SelectedIndex = 0;
                    cb_Wlan_Interfaces.IsEnabled = true;
                    bt_Wlan_List.Visibility = Visibility.Visible;
                    bt_Wlan_Graphic.Visibility = Visibility.Visible;
                    cb_Wlan_Interfaces.Visibility = Visibility.Visible;
                    if (bt_Wlan_List.IsChecked.Value)
                    {
                        Cv_Wlan_Lists.Visibility = Visibility.Visible;
                        Cv_Wlan_Graphics.Visibility = Visibility.Hidden;
                    }
                    else if (bt_Wlan_Graphic.IsChecked.Value)
                    {
                        Cv_Wlan_Lists.Visibility = Visibility.Hidden;
                        Cv_Wlan_Graphics.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    cb_Wlan_Interfaces.Items.Clear();
                    cb_Wlan_Interfaces.IsEnabled = false;
                    Cv_Wlan_List_Childs.Children.Clear();
                    Cv_Wlan_List_Childs.Height = 0;
                    this.Cv_Wlan_Graphic.Children.Clear();

                    bt_Wlan_List.Visibility = Visibility.Hidden;
                    bt_Wlan_Graphic.Visibility = Visibility.Hidden;
                    cb_Wlan_Interfaces.Visibility = Visibility.Hidden;
                    Cv_Wlan_Lists.Visibility = Visibility.Hidden;
                    Cv_Wlan_Graphics.Visibility = Visibility.Hidden;
                    Cv_Wlan_No_Device.Visibility = Visibility.Visible;
                    UpdateWirelessSignalQuality.Enabled = false;
                }
                
            }


        }

        /// <summary>
        /// Handles WLAN ACM notifications from the wrapper. Adapter arrival or removal, connection
        /// complete or failed, and disconnect all re-list adapters and rebuild the combo box. An
        /// empty result clears the dictionary and resets the GUID so UpdateComboBoxData takes its
        /// no-device path. Scan results matter only for the selected adapter.
        /// </summary>
        private void WiFis_WirelessNotification(object sender, Wireless.WirelessNotificationEventArgs e)
        {
            if (e != null)
            {
                if (e.result.notificationSource == Wlan.WlanNotificationSource.ACM)
                {
                    if ((Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == Wlan.WlanNotificationCodeAcm.InterfaceArrival  ||
                        (Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == Wlan.WlanNotificationCodeAcm.InterfaceRemoval  ||
                        (Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == Wlan.WlanNotificationCodeAcm.ConnectionComplete ||
                        (Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == Wlan.WlanNotificationCodeAcm.ConnectionAttemptFail ||
                        (Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == Wlan.WlanNotificationCodeAcm.Disconnected)
                    {
                        WiFis.GetWirelessInterfaces();

                        if (WiFis.WirelessInterfaces != null && WiFis.WirelessInterfaces.Count() > 0)
                        {
                            TempWirelessInterfaces = WiFis.WirelessInterfaces;
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegateII(UpdateComboBoxData));
                            UpdateWirelessSignalQuality.Enabled = true;
                        }
                        else
                        {
                            // With no adapters, clearing the dictionary and setting the GUID to
                            // Empty makes UpdateComboBoxData hide the controls and stop the timer.
                            TempWirelessInterfaces.Clear();
                            CurrentInterfaceGUID = Guid.Empty;
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegateII(UpdateComboBoxData));
                        }
                    }
                    else if ((Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == Wlan.WlanNotificationCodeAcm.ScanComplete)
                    {
                        // Scan results for other adapters are ignored. For the current one, the
                        // lock is released and both views are refreshed.
                        if (e.interfaceGUID.CompareTo(CurrentInterfaceGUID) == 0)
                        {
                            bScanLock = false;
                            TempWirelessInterfaces = WiFis.WirelessInterfaces;
                            // Both redraws are invoked, but each returns at once unless its own
                            // view toggle is checked, so only the visible view is rebuilt.
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(BindListWirelessSignalQualityData), CurrentInterfaceGUID);
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(DrawWirelessSignalQualityGraphicData), CurrentInterfaceGUID);
                        }
                    }
                    else if ((Wlan.WlanNotificationCodeAcm)e.result.NotificationCode == Wlan.WlanNotificationCodeAcm.ScanFail)
                    {
                        // A failed scan only releases the lock, so the next timer tick can try
                        // again. The views keep their previous content.
                        if (e.interfaceGUID.CompareTo(CurrentInterfaceGUID) == 0)
                        {
                            bScanLock = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts a hovered SSID label back to z-index 1, the level every label starts at.
        /// </summary>
        private void tempTextBlock_MouseLeave(object sender, MouseEventArgs e)
        {
            Panel.SetZIndex((TextBlock)sender, 1);
        }

        /// <summary>
        /// Raises the hovered SSID label to z-index 99 so it is drawn above overlapping arcs and
        /// labels.
        /// </summary>
        private void tempTextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.TextBlock tb = ((System.Windows.Controls.TextBlock)sender);
            Panel.SetZIndex(tb, 99);
        }



        private delegate void TimerDispatcherDelegate(Guid interfaceGUID);
        private delegate void TimerDispatcherDelegateII();
        /// <summary>
        /// Shows the list canvas and rebuilds its rows for the current adapter. Nothing happens
        /// while the canvas field is still null.
        /// </summary>
        private void bt_Wlan_List_Click(object sender, RoutedEventArgs e)
        {
            if (this.Cv_Wlan_Lists != null)
            {
                this.Cv_Wlan_Lists.Visibility = Visibility.Visible;
                this.Cv_Wlan_Graphics.Visibility = Visibility.Hidden;
                BindListWirelessSignalQualityData(CurrentInterfaceGUID);
            }
            
        }

        /// <summary>
        /// Shows the graphic canvas and shows or hides the 6 GHz toggle based on bCheckGUID before
        /// drawing. Hidden_6E may switch to 2.4 GHz and draw once itself, and the call below then
        /// draws again.
        /// </summary>
        private void bt_Wlan_Graphic_Click(object sender, RoutedEventArgs e)
        {
            this.Cv_Wlan_Lists.Visibility = Visibility.Hidden;
            this.Cv_Wlan_Graphics.Visibility = Visibility.Visible;
            if(bCheckGUID == true)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(Display_6E));
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(Hidden_6E));
            }
            DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);

        }

        /// <summary>
        /// Switching band clears the arcs, shows that band's channel labels and redraws for the
        /// current adapter. DrawWirelessSignalQualityGraphicData filters each BSS by the checked
        /// band toggle.
        /// </summary>
        private void bt_Wlan_24_Click(object sender, RoutedEventArgs e)
        {           
            if (Cv_Wlan_Graphic != null)
            {
                this.Cv_Wlan_Graphic.Children.Clear();
                Show_2_4G_ChannelUnit();
                DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
            }
        }

        private void bt_Wlan_50_Click(object sender, RoutedEventArgs e)
        {
            this.Cv_Wlan_Graphic.Children.Clear();
            Show_5G_ChannelUnit();
            DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
        }

        private void bt_Wlan_60_Click(object sender, RoutedEventArgs e)
        {
            this.Cv_Wlan_Graphic.Children.Clear();
            Show_6G_ChannelUnit();
            DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
        }

        /// <summary>
        /// Channel labels are split by band: tk_CH_0 to tk_CH_13 for 2.4 GHz, tk_CH_14 to tk_CH_22
        /// for 5 GHz and tk_CH_23 to tk_CH_33 for 6 GHz. Each Show_* method makes one group visible
        /// and hides the other two.
        /// </summary>
        private void Show_2_4G_ChannelUnit()
        {
            tk_CH_14.Visibility = Visibility.Hidden;
            tk_CH_15.Visibility = Visibility.Hidden;
            tk_CH_16.Visibility = Visibility.Hidden;
            tk_CH_17.Visibility = Visibility.Hidden;
            tk_CH_18.Visibility = Visibility.Hidden;
            tk_CH_19.Visibility = Visibility.Hidden;
            tk_CH_20.Visibility = Visibility.Hidden;
            tk_CH_21.Visibility = Visibility.Hidden;
            tk_CH_22.Visibility = Visibility.Hidden;
            tk_CH_0.Visibility = Visibility.Visible;
            tk_CH_1.Visibility = Visibility.Visible;
            tk_CH_2.Visibility = Visibility.Visible;
            tk_CH_3.Visibility = Visibility.Visible;
            tk_CH_4.Visibility = Visibility.Visible;
            tk_CH_5.Visibility = Visibility.Visible;
            tk_CH_6.Visibility = Visibility.Visible;
            tk_CH_7.Visibility = Visibility.Visible;
            tk_CH_8.Visibility = Visibility.Visible;
            tk_CH_9.Visibility = Visibility.Visible;
            tk_CH_10.Visibility = Visibility.Visible;
            tk_CH_11.Visibility = Visibility.Visible;
            tk_CH_12.Visibility = Visibility.Visible;
            tk_CH_13.Visibility = Visibility.Visible;
            tk_CH_23.Visibility = Visibility.Hidden;
            tk_CH_24.Visibility = Visibility.Hidden;
            tk_CH_25.Visibility = Visibility.Hidden;
            tk_CH_26.Visibility = Visibility.Hidden;
            tk_CH_27.Visibility = Visibility.Hidden;
            tk_CH_28.Visibility = Visibility.Hidden;
            tk_CH_29.Visibility = Visibility.Hidden;
            tk_CH_30.Visibility = Visibility.Hidden;
            tk_CH_31.Visibility = Visibility.Hidden;
            tk_CH_32.Visibility = Visibility.Hidden;
            tk_CH_33.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 5 GHz axis: only tk_CH_14 to tk_CH_22 are visible.
        /// </summary>
        private void Show_5G_ChannelUnit()
        {
            tk_CH_0.Visibility = Visibility.Hidden;
            tk_CH_1.Visibility = Visibility.Hidden;
            tk_CH_2.Visibility = Visibility.Hidden;
            tk_CH_3.Visibility = Visibility.Hidden;
            tk_CH_4.Visibility = Visibility.Hidden;
            tk_CH_5.Visibility = Visibility.Hidden;
            tk_CH_6.Visibility = Visibility.Hidden;
            tk_CH_7.Visibility = Visibility.Hidden;
            tk_CH_8.Visibility = Visibility.Hidden;
            tk_CH_9.Visibility = Visibility.Hidden;
            tk_CH_10.Visibility = Visibility.Hidden;
            tk_CH_11.Visibility = Visibility.Hidden;
            tk_CH_12.Visibility = Visibility.Hidden;
            tk_CH_13.Visibility = Visibility.Hidden;
            tk_CH_14.Visibility = Visibility.Visible;
            tk_CH_15.Visibility = Visibility.Visible;
            tk_CH_16.Visibility = Visibility.Visible;
            tk_CH_17.Visibility = Visibility.Visible;
            tk_CH_18.Visibility = Visibility.Visible;
            tk_CH_19.Visibility = Visibility.Visible;
            tk_CH_20.Visibility = Visibility.Visible;
            tk_CH_21.Visibility = Visibility.Visible;
            tk_CH_22.Visibility = Visibility.Visible;
            tk_CH_23.Visibility = Visibility.Hidden;
            tk_CH_24.Visibility = Visibility.Hidden;
            tk_CH_25.Visibility = Visibility.Hidden;
            tk_CH_26.Visibility = Visibility.Hidden;
            tk_CH_27.Visibility = Visibility.Hidden;
            tk_CH_28.Visibility = Visibility.Hidden;
            tk_CH_29.Visibility = Visibility.Hidden;
            tk_CH_30.Visibility = Visibility.Hidden;
            tk_CH_31.Visibility = Visibility.Hidden;
            tk_CH_32.Visibility = Visibility.Hidden;
            tk_CH_33.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 6 GHz axis: only tk_CH_23 to tk_CH_33 are visible.
        /// </summary>
        private void Show_6G_ChannelUnit()
        {
            //2.4G
            tk_CH_0.Visibility = Visibility.Hidden;
            tk_CH_1.Visibility = Visibility.Hidden;
            tk_CH_2.Visibility = Visibility.Hidden;
            tk_CH_3.Visibility = Visibility.Hidden;
            tk_CH_4.Visibility = Visibility.Hidden;
            tk_CH_5.Visibility = Visibility.Hidden;
            tk_CH_6.Visibility = Visibility.Hidden;
            tk_CH_7.Visibility = Visibility.Hidden;
            tk_CH_8.Visibility = Visibility.Hidden;
            tk_CH_9.Visibility = Visibility.Hidden;
            tk_CH_10.Visibility = Visibility.Hidden;
            tk_CH_11.Visibility = Visibility.Hidden;
            tk_CH_12.Visibility = Visibility.Hidden;
            tk_CH_13.Visibility = Visibility.Hidden;

            //5G
            tk_CH_14.Visibility = Visibility.Hidden;
            tk_CH_15.Visibility = Visibility.Hidden;
            tk_CH_16.Visibility = Visibility.Hidden;
            tk_CH_17.Visibility = Visibility.Hidden;
            tk_CH_18.Visibility = Visibility.Hidden;
            tk_CH_19.Visibility = Visibility.Hidden;
            tk_CH_20.Visibility = Visibility.Hidden;
            tk_CH_21.Visibility = Visibility.Hidden;
            tk_CH_22.Visibility = Visibility.Hidden;

            //6G
            tk_CH_23.Visibility = Visibility.Visible;
            tk_CH_24.Visibility = Visibility.Visible;
            tk_CH_25.Visibility = Visibility.Visible;
            tk_CH_26.Visibility = Visibility.Visible;
            tk_CH_27.Visibility = Visibility.Visible;
            tk_CH_28.Visibility = Visibility.Visible;
            tk_CH_29.Visibility = Visibility.Visible;
            tk_CH_30.Visibility = Visibility.Visible;
            tk_CH_31.Visibility = Visibility.Visible;
            tk_CH_32.Visibility = Visibility.Visible;
            tk_CH_33.Visibility = Visibility.Visible;
        }
        

        /// <summary>
        /// Rebuilds the list rows for one adapter, but only while the list toggle is checked.
        /// Networks are ordered by signal quality from high to low, with ties ordered by SSID. Each
        /// network becomes a UC_WlanAnalysis_Child row that shows its first BSS.
        /// </summary>
        private void BindListWirelessSignalQualityData(Guid interfaceGUID)
        {
            if (bt_Wlan_List.IsChecked == false)
            {
                return;
            }
            Cv_Wlan_List_Childs.Children.Clear();
            if (TempWirelessInterfaces != null && TempWirelessInterfaces.ContainsKey(interfaceGUID))
            {
                WirelessInterface _Interface = TempWirelessInterfaces[interfaceGUID];
                var sortInfo = _Interface.ListNetworkInfo
                                .Select(pair => pair)
                                .OrderByDescending(e => e.Value.uSignalQuality)
                                .ThenBy(e => e.Value.sSsid);

                // Counts the 110-pixel row slots used so far. Each row is placed by its top margin
                // at a multiple of 110.
                int block = 0;
                for (int i = 0; i < sortInfo.Count(); i++)
                {
                    var row = sortInfo.ElementAt(i);
                    WirelessInterface.WirelessNetworkInfo Info = row.Value;
                    UC_WlanAnalysis_Child Cv_Child = new UC_WlanAnalysis_Child();

                    Cv_Child.tb_SSID_Name.Text = Info.sSsid;

                    // Maps quality to an approximate dBm value. 0 gives -100, 100 gives -50, and
                    // values between give -100 plus half the quality, so 80 shows as "-60 dBm".
                    int iValue = -100;
                    if (Info.uSignalQuality == 0)
                    {
                        iValue = -100;
                    }
                    else if (Info.uSignalQuality == 100)
                    {
                        iValue = -50;
                    }
                    else
                    {
                        iValue = Convert.ToInt32(-100 + (Info.uSignalQuality / 2));
                    }

                    Cv_Child.tb_Quality_value.Text = iValue.ToString() + " dBm";
                    // Four icon levels by quality: below 25, below 50, below 75, and up to 100.
                    // Secured networks use the lock variants of the same four levels.
                    if (Info.bSecurityEnable)
                    {
                        if (Info.uSignalQuality < 25)
                        {
                            Cv_Child.Cv_Signal_Icon.Background = (ImageBrush)this.FindResource("Cv_SignalLock_icon_1");
                        }
                        else if (Info.uSignalQuality < 50)
                        {
                            Cv_Child.Cv_Signal_Icon.Background = (ImageBrush)this.FindResource("Cv_SignalLock_icon_2");
                        }
                        else if (Info.uSignalQuality < 75)
                        {
                            Cv_Child.Cv_Signal_Icon.Background = (ImageBrush)this.FindResource("Cv_SignalLock_icon_3");
                        }
                        else if (Info.uSignalQuality <= 100)
                        {
                            Cv_Child.Cv_Signal_Icon.Background = (ImageBrush)this.FindResource("Cv_SignalLock_icon_4");
                        }
                    }
                    else
                    {
                        if (Info.uSignalQuality < 25)
                        {
                            Cv_Child.Cv_Signal_Icon.Background = (ImageBrush)this.FindResource("Cv_Signal_icon_1");
                        }
                        else if (Info.uSignalQuality < 50)
                        {
                            Cv_Child.Cv_Signal_Icon.Background = (ImageBrush)this.FindResource("Cv_Signal_icon_2");
                        }
                        else if (Info.uSignalQuality < 75)
                        {
                            Cv_Child.Cv_Signal_Icon.Background = (ImageBrush)this.FindResource("Cv_Signal_icon_3");
                        }
                        else if (Info.uSignalQuality <= 100)
                        {
                            Cv_Child.Cv_Signal_Icon.Background = (ImageBrush)this.FindResource("Cv_Signal_icon_4");
                        }
                    }
                    // The bar scales linearly up to 390 pixels, so quality 60 gives a width of
                    // 234.
                    Cv_Child.br_Quality.Width = 390 * (Info.uSignalQuality / 100.0) ;

                    // Only the first BSS of a network fills the MAC, channel and frequency fields.
                    // A network with no BSS entries keeps the default margin and does not use a
                    // slot.
                    if (Info.ListBSSInfo.Count > 0)
                    {
                        WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo BSS = Info.ListBSSInfo[0];

                        // Formats the BSSID bytes as colon-separated uppercase hex pairs.
                        Cv_Child.tb_MacAddress.Text = string.Join(":", BSS.bMacAddress.Select(z => z.ToString("X2")).ToArray());
                        Cv_Child.tb_ChannelNumber.Text = "CH " + BSS.uChannelNumber.ToString();
                        Cv_Child.tb_ChannelFreq.Text = BSS.uCenterFreq.ToString()+" MHz";

                        // When the adapter is connected, slot 0 is kept for the network whose
                        // first BSSID matches the connected MAC. That row also gets the now-using
                        // icon and the adapter's IPv4 address, and every other row is shifted down
                        // one slot.
                        if (_Interface.bConnected)
                        {
                            if (new PhysicalAddress(_Interface.byteCurrentConnectMacAddress).Equals(new PhysicalAddress(BSS.bMacAddress)))
                            {
                                Cv_Child.Margin = new Thickness(0, 0, 0, 0);
                                Cv_Child.Cv_NowUsing_Icon.Background = (ImageBrush)this.FindResource("Cv_Now_Using_icon");
                                // GetIpAddress returns IPAddress.None when no IPv4 address is
                                // found, which is displayed as 255.255.255.255.
                                string View_IP = GetIpAddress(_Interface.interfaceGUID).ToString();
                                Cv_Child.tb_IPAddress.Text = "IP : " + View_IP;
                            }
                            else
                            {
                                Cv_Child.Margin = new Thickness(0, (block + 1) * 110, 0, 0);
                                block += 1;
                            }

                        }
                        else
                        {
                            // When the adapter is not connected, rows fill the slots from the top,
                            // and the first row has its border removed.
                            Cv_Child.Margin = new Thickness(0, block * 110, 0, 0);

                            if(block == 0)
                            {
                                Cv_Child.br_Wlan_Child.BorderThickness = new Thickness(0, 0, 0, 0);
                            }
                            block += 1;
                        }
                    }

                    // Rows for hidden (empty) SSIDs are not added. Their slot is given back by
                    // decrementing block so the next row moves up.
                    if (Info.sSsid == "" || Info.sSsid == string.Empty)
                    {
                        Cv_Child.Visibility = Visibility.Collapsed;
                        if (block > 0)
                        {
                            block--;
                        }
                        Cv_Child = null;
                    }
                    else
                    {
                        Cv_Wlan_List_Childs.Children.Add(Cv_Child);
                    }
                }

                // Canvas height counts every network, hidden ones included: 110 pixels each minus
                // 10, so 3 networks give 320.
                if (_Interface.ListNetworkInfo.Count > 0)
                {
                    Cv_Wlan_List_Childs.Height = (110 * _Interface.ListNetworkInfo.Count) - 10;
                }
                else
                {
                    Cv_Wlan_List_Childs.Height = 0;
                }
            }
        }

        /// <summary>
        /// Draws one filled half-ellipse for every BSS of every network in the checked band, with
        /// height proportional to signal quality and width matching channel width, and adds a
        /// colored SSID label at its top. Secured networks get a "*" prefix. Any exception is
        /// caught and dropped, so arcs added before the failure remain on the canvas.
        /// </summary>
        private void DrawWirelessSignalQualityGraphicData(Guid interfaceGUID)
        {
            if (bt_Wlan_Graphic.IsChecked == false)
            {
                return;
            }

            Cv_Wlan_Graphic.Children.Clear();
            
            try
            {
                if (TempWirelessInterfaces != null && TempWirelessInterfaces.ContainsKey(interfaceGUID))
                {
                    WirelessInterface _Interface = TempWirelessInterfaces[interfaceGUID];
                    BaseSafePosition _baseSafePosition = new BaseSafePosition();
                    // en-US formatting makes sure the numbers in the path string use "." as the
                    // decimal separator, as Geometry.Parse requires regardless of the user's
                    // culture.
                    System.IFormatProvider theCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                    for (int i = 0; i < _Interface.ListNetworkInfo.Count; i++)
                    {
                        WirelessInterface.WirelessNetworkInfo _Info = _Interface.ListNetworkInfo[i];
                        for (int j = 0; j < _Info.ListBSSInfo.Count; j++)
                        {
                            WirelessInterface.WirelessNetworkInfo.WirelessBSSInfo _BSS = _Info.ListBSSInfo[j];
                            // The 2.4 GHz band covers centre frequencies from 2412 to 2484 MHz.
                            if (bt_Wlan_24.IsChecked.Value && _BSS.uCenterFreq >= 2412 && _BSS.uCenterFreq <= 2484)
                            {
                                UInt32 uBase = 2412;
                                UInt32 uCHFreq = _BSS.uCenterFreq;
                                // Channel index from frequency in 5 MHz steps: 2412 gives 0, 2437
                                // gives 5 and 2472 gives 12. 2484 is forced to index 14.
                                UInt32 uCH = (uCHFreq - uBase) / 5;

                                if (uCHFreq >= 2484)
                                {
                                    uCH = 14;
                                }
                                else if (uCHFreq < 2412)
                                {
                                    uCH = 0;
                                }

                                UInt32 uChannelWidth = _BSS.uChannelWidth;
                                // Each 20 MHz of width spans 300 pixels, and channel indices are
                                // 75 pixels apart starting at x=150. Index 14 gets an extra 30
                                // pixels of gap. Widths below 20 give uSpan 0, so the start and
                                // end points are the same.
                                UInt32 uSpan = uChannelWidth / 20;
                                UInt32 uBaseStartPos = (uCH * 75) + 150;
                                if (uCH == 14)
                                {
                                    uBaseStartPos = (uCH * 75) + 30 + 150;
                                }

                                UInt32 uBaseEndPos = uBaseStartPos + (uSpan * 300);


                                // Wider channels are moved left so the arc stays centred on the
                                // same point. At index 5, 20 MHz gives 525 to 825, and 40 MHz
                                // gives 375 to 975, both centred at 675. This only runs when uSpan
                                // is at least 2, so uSpan - 1 cannot underflow.
                                if (20 < uChannelWidth)
                                {
                                    uBaseStartPos = uBaseStartPos - ((uSpan - 1) * 150);
                                    uBaseEndPos = uBaseStartPos + (uSpan * 300);
                                }
                                Color col = BaseSafeColor.GetBaseColor(_Info.sSsid);

                                Path myPath = new Path();
                                myPath.Stroke = new SolidColorBrush(Color.FromArgb(255, col.R, col.G, col.B));
                                myPath.StrokeThickness = 3;
                                myPath.Fill = new SolidColorBrush(Color.FromArgb(32, col.R, col.G, col.B));
                                // Elliptical arc from (start,796) to (end,796). The first radius
                                // is quality × 7.4 and the second is half the width, and the
                                // 90-degree rotation turns the first radius vertical. Quality 100
                                // therefore reaches 740 pixels above the baseline at y=796. The
                                // fill uses alpha 32 and the stroke is opaque.
                                myPath.Data = Geometry.Parse("M " + uBaseStartPos.ToString(theCultureInfo) + ",796 A " + (_Info.uSignalQuality * 7.4).ToString(theCultureInfo) + "," + ((uBaseEndPos - uBaseStartPos) / 2.0).ToString(theCultureInfo) + " 90 0 1 " + uBaseEndPos.ToString(theCultureInfo) + ",796");
                                Cv_Wlan_Graphic.Children.Add(myPath);

                                TextBlock myTextblock = new TextBlock();
                                myTextblock.Background = new SolidColorBrush(Color.FromArgb(187, col.R, col.G, col.B));
                                // Chooses black text when the color's R+G+B sum is above 384,
                                // otherwise white. Yellow (510) gets black text and blue (255)
                                // gets white.
                                myTextblock.Foreground = ((col.R + col.G + col.B) > (128 * 3)) ? new SolidColorBrush(Color.FromArgb(255, (Byte)0, (Byte)0, (Byte)0)) : new SolidColorBrush(Color.FromArgb(255, (Byte)255, (Byte)255, (Byte)255));
                                myTextblock.FontWeight = FontWeights.Regular;
                                myTextblock.FontSize = 32d;
                                myTextblock.MouseEnter += new MouseEventHandler(tempTextBlock_MouseEnter);
                                myTextblock.MouseLeave += new MouseEventHandler(tempTextBlock_MouseLeave);
                                myTextblock.Width = double.NaN;
                                myTextblock.Height = double.NaN;
                                if (_Info.bSecurityEnable)
                                {
                                    myTextblock.Text = "*" + _Info.sSsid;
                                }
                                else
                                {
                                    myTextblock.Text = _Info.sSsid;
                                }
                                // Places the label at the arc's top: x is the midpoint and y
                                // simplifies to 796 minus quality × 7.4.
                                Point temppoint = _baseSafePosition.GetBasePosition(new Point(uBaseStartPos + (uBaseEndPos - uBaseStartPos) / 2.0, 796 - (uBaseEndPos - uBaseStartPos) / 2.0 * (_Info.uSignalQuality * 7.4 / ((uBaseEndPos - uBaseStartPos) / 2.0))), _Info.uSignalQuality);
                                myTextblock.Margin = new Thickness(temppoint.X, temppoint.Y, 0, 0);
                                Panel.SetZIndex(myTextblock, 1);
                                Cv_Wlan_Graphic.Children.Add(myTextblock);
                            }
                            else if (bt_Wlan_50.IsChecked.Value && (_BSS.uCenterFreq > 5000 && _BSS.uCenterFreq < 5925))
                            {
                                //WLAN 5GHz
                                UInt32 uChannelNumber = _BSS.uChannelNumber;
                                UInt32 uChannelWidth = _BSS.uChannelWidth;
                                // The left edge, in channel numbers, is the channel minus
                                // width/10, since each channel number is 5 MHz. A BSS whose left
                                // edge would fall below channel 0 is not drawn. The subtraction is
                                // done in double, so a UInt32 cannot wrap around here.
                                if (Convert.ToInt32(uChannelNumber - (uChannelWidth / 5.0 / 2.0)) >= 0)
                                {
                                    if (uChannelWidth < 10)//give 10 MHZ minimum
                                    {
                                        continue;
                                    }
                                    // 8 pixels per channel number plus a 50-pixel offset. Channel
                                    // 36 at 80 MHz starts at (36-8)×8+50 = 274 and ends at
                                    // 274+16×8 = 402, centred at 338.
                                    UInt32 uBaseStartPos = Convert.ToUInt32((uChannelNumber - (uChannelWidth / 5.0 / 2.0)) * 8) + 50;
                                    UInt32 uBaseEndPos = Convert.ToUInt32(uBaseStartPos + (uChannelWidth / 5.0 * 8));
                                    Color col = BaseSafeColor.GetBaseColor(_Info.sSsid);

                                    Path myPath = new Path();
                                    myPath.Stroke = new SolidColorBrush(Color.FromArgb(255, col.R, col.G, col.B));
                                    myPath.StrokeThickness = 3;
                                    myPath.Fill = new SolidColorBrush(Color.FromArgb(32, col.R, col.G, col.B));
                                    myPath.Data = Geometry.Parse("M " + uBaseStartPos.ToString(theCultureInfo) + ",796 A " + (_Info.uSignalQuality * 7.4).ToString(theCultureInfo) + "," + ((uBaseEndPos - uBaseStartPos) / 2.0).ToString(theCultureInfo) + " 90 0 1 " + uBaseEndPos.ToString(theCultureInfo) + ",796");
                                    Cv_Wlan_Graphic.Children.Add(myPath);

                                    TextBlock myTextblock = new TextBlock();
                                    myTextblock.Background = new SolidColorBrush(Color.FromArgb(187, col.R, col.G, col.B));
                                    myTextblock.Foreground = ((col.R + col.G + col.B) > (128 * 3)) ? new SolidColorBrush(Color.FromArgb(255, (Byte)0, (Byte)0, (Byte)0)) : new SolidColorBrush(Color.FromArgb(255, (Byte)255, (Byte)255, (Byte)255));
                                    myTextblock.FontWeight = FontWeights.Regular;
                                    myTextblock.FontSize = 32d;
                                    myTextblock.MouseEnter += tempTextBlock_MouseEnter;
                                    myTextblock.MouseLeave += tempTextBlock_MouseLeave;
                                    myTextblock.Width = double.NaN;
                                    myTextblock.Height = double.NaN;
                                    if (_Info.bSecurityEnable)
                                    {
                                        myTextblock.Text = "*" + _Info.sSsid;
                                    }
                                    else
                                    {
                                        myTextblock.Text = _Info.sSsid;
                                    }
                                    myTextblock.Margin = new Thickness(uBaseStartPos + (uBaseEndPos - uBaseStartPos) / 2.0, 796 - (uBaseEndPos - uBaseStartPos) / 2.0 * (_Info.uSignalQuality * 7.4 / ((uBaseEndPos - uBaseStartPos) / 2.0)), 0, 0);
                                    Panel.SetZIndex(myTextblock, 1);
                                    Cv_Wlan_Graphic.Children.Add(myTextblock);
                                }
                            }
                            else if (bt_Wlan_60.IsChecked.Value && (_BSS.uCenterFreq > 5925 && _BSS.uCenterFreq < 7125))
                            {
                                //WLAN 6GHz                               
                                UInt32 uChannelNumber = _BSS.uChannelNumber;
                                UInt32 uChannelWidth = _BSS.uChannelWidth;
                                if (Convert.ToInt32(uChannelNumber - (uChannelWidth / 5.0 / 2.0)) >= 0)
                                {
                                    if (uChannelWidth < 10)//give 10 MHZ minimum
                                    {
                                        continue;
                                    }
                                    // 6.3 pixels per channel number, and the end point gets a
                                    // second 50-pixel offset. Channel 37 at 160 MHz starts at
                                    // 21×6.3 = 132.3, rounded to 132 and plus 50 gives 182, and
                                    // ends at 182+201.6 = 383.6, rounded to 384 and plus 50 gives
                                    // 434.
                                    UInt32 uBaseStartPos = Convert.ToUInt32((uChannelNumber - (uChannelWidth / 5.0 / 2.0)) * 6.3) + 50;
                                    UInt32 uBaseEndPos = Convert.ToUInt32(uBaseStartPos + (uChannelWidth / 5.0 * 6.3)) + 50;
                                    Color col = BaseSafeColor.GetBaseColor(_Info.sSsid);

                                    Path myPath = new Path();
                                    myPath.Stroke = new SolidColorBrush(Color.FromArgb(255, col.R, col.G, col.B));
                                    myPath.StrokeThickness = 3;
                                    myPath.Fill = new SolidColorBrush(Color.FromArgb(32, col.R, col.G, col.B));
                                    myPath.Data = Geometry.Parse("M " + uBaseStartPos.ToString(theCultureInfo) + ",796 A " + (_Info.uSignalQuality * 7.4).ToString(theCultureInfo) + "," + ((uBaseEndPos - uBaseStartPos) / 2.0).ToString(theCultureInfo) + " 90 0 1 " + uBaseEndPos.ToString(theCultureInfo) + ",796");
                                    Cv_Wlan_Graphic.Children.Add(myPath);

                                    TextBlock myTextblock = new TextBlock();
                                    myTextblock.Background = new SolidColorBrush(Color.FromArgb(187, col.R, col.G, col.B));
                                    myTextblock.Foreground = ((col.R + col.G + col.B) > (128 * 3)) ? new SolidColorBrush(Color.FromArgb(255, (Byte)0, (Byte)0, (Byte)0)) : new SolidColorBrush(Color.FromArgb(255, (Byte)255, (Byte)255, (Byte)255));
                                    myTextblock.FontWeight = FontWeights.Regular;
                                    myTextblock.FontSize = 32d;
                                    myTextblock.MouseEnter += tempTextBlock_MouseEnter;
                                    myTextblock.MouseLeave += tempTextBlock_MouseLeave;
                                    myTextblock.Width = double.NaN;
                                    myTextblock.Height = double.NaN;
                                    if (_Info.bSecurityEnable)
                                    {
                                        myTextblock.Text = "*" + _Info.sSsid;
                                    }
                                    else
                                    {
                                        myTextblock.Text = _Info.sSsid;
                                    }
                                    myTextblock.Margin = new Thickness(uBaseStartPos + (uBaseEndPos - uBaseStartPos) / 2.0, 796 - (uBaseEndPos - uBaseStartPos) / 2.0 * (_Info.uSignalQuality * 7.4 / ((uBaseEndPos - uBaseStartPos) / 2.0)), 0, 0);
                                    Panel.SetZIndex(myTextblock, 1);
                                    Cv_Wlan_Graphic.Children.Add(myTextblock);

                                }
                            }

                           
                        }
                    }

                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs whenever SelectedIndex changes. Casting the index to uint turns -1 (an empty combo
        /// box) into a very large value, so that case fails the range check and nothing is done.
        /// The selected adapter becomes current and its cached network list is fetched.
        /// </summary>
        private void cb_Wlan_Interfaces_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TempWirelessInterfaces != null && TempWirelessInterfaces.Count() > 0 && (uint)((ComboBox)sender).SelectedIndex < TempWirelessInterfaces.Count())
            {
                CurrentInterfaceGUID = TempWirelessInterfaces.ElementAt(((ComboBox)sender).SelectedIndex).Key;
                WiFis.GetWirelessAvailableNetworkList(CurrentInterfaceGUID);
                TempWirelessInterfaces = WiFis.WirelessInterfaces;
                // With no cached networks, a scan is started and the views are redrawn later on
                // ScanComplete. Otherwise both views are drawn now and the 6 GHz toggle is
                // evaluated, which happens only in this branch.
                if (TempWirelessInterfaces.ElementAt(((ComboBox)sender).SelectedIndex).Value.ListNetworkInfo.Count() == 0)
                {
                    WiFis.ScanWirelessAvailableNetwork(CurrentInterfaceGUID);
                    bScanLock = true;
                }
                else
                {
                    BindListWirelessSignalQualityData(CurrentInterfaceGUID);
                    DrawWirelessSignalQualityGraphicData(CurrentInterfaceGUID);
                    // 6 GHz eligibility: Guid.ToString gives a lowercase hyphenated GUID, which is
                    // wrapped in braces and compared case-insensitively with each sGUID entry.
                    // When sGUID is empty, the toggle's visibility is left as it is.
                    if (sGUID.Count != 0)
                    {
                        bCheckGUID = false;                       
                        for (int i = 0; i < sGUID.Count; i++)
                        {                                         
                            string tempGUID = "{" + CurrentInterfaceGUID.ToString() + "}";
                            if (sGUID[i].Equals(tempGUID, StringComparison.OrdinalIgnoreCase))
                            {
                                
                                bCheckGUID = true;
                                
                            }                            
                        }
                        
                        if (bCheckGUID == true)
                        {
                            // Eligible adapters still need build 22000 or later. Otherwise
                            // bCheckGUID is cleared, so the graphic button also keeps the toggle
                            // hidden.
                            if (OSVer >= 22000)
                            {
                                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(Display_6E));
                            }
                            else
                            {
                                bCheckGUID = false;
                                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(Hidden_6E));
                            }
                            
                        }
                        else
                        {
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(Hidden_6E));
                        }                       

                    }

                }
            }
        }

        /// <summary>
        /// Static JSON helpers built on JavaScriptSerializer. A new serializer is created for each
        /// call.
        /// </summary>
        public static string JavaScriptSerialize<T>(T t)
        {
            JavaScriptSerializer oSerializer = new JavaScriptSerializer();
            return oSerializer.Serialize(t);
        }

        public static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer oSerializer = new JavaScriptSerializer();
            return oSerializer.Deserialize<T>(jsonString);
        }

        /// <summary>
        /// Get IP Address by Interface Guid
        /// </summary>
        /// <param name="interfaceGUID"></param>
        /// <returns></returns>
        public IPAddress GetIpAddress(Guid interfaceGUID)
        {
            // Picks the IEEE 802.11 adapter whose Id parses to the given GUID and returns its
            // first IPv4 unicast address. With no match or no IPv4 address, it returns
            // IPAddress.None.
            foreach (NetworkInterface inf in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (inf.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211 &&
                      interfaceGUID.CompareTo(new Guid(inf.Id)) == 0)
                {
                    foreach (UnicastIPAddressInformation ip in inf.GetIPProperties().UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            return ip.Address;
                        }
                    }
                }
            }
            return IPAddress.None;
        }

        /// <summary>
        /// Stop show Content.
        /// </summary>
        public void StopContent()
        {
        }

        #region User Control Event

        /// <summary>
        /// Pressing the left button anywhere on the control drags the single active window with
        /// Window.DragMove.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Window ownerWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            ownerWindow.DragMove();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool blsVisible = (bool)e.NewValue;
        }

        /// <summary>
        /// Each Loaded event runs the full enable sequence again, so adapters are listed again and
        /// a new scan starts every time the control is shown.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Update_Wlan_Analysis_Enable_Handler(new object(), new EventArgs());
        }

        /// <summary>
        /// Each Unloaded event stops the timer and clears the UI through the disable handler.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Update_Wlan_Analysis_Disable_Handler(new object(), new EventArgs());
        }

        #endregion User Control Event
      
    }
}
