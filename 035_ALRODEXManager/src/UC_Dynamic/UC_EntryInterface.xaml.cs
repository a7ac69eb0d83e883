/*
 * Entry page with three buttons that open the Performance, Information and Wi-Fi analysis sub
 * pages, each shown in its own canvas. When AppTimer is running it checks every 5 seconds for a
 * working physical network adapter, then turns the buttons and a warning banner on or off on the
 * UI thread. Performance data comes from a local WebSocket service: requests are encrypted with a
 * shared key, and replies are decrypted, parsed and passed to the performance page. A registry
 * DWORD "IsRunning" under the NetTraffic key is set to 1 when performance data is requested and
 * back to 0 when the view returns to the main page.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using CS_CommonAPI;
using Microsoft.Win32;
using WebSocketSharp;
using System.Threading;

namespace UC_Dynamic
{
    public partial class UC_EntryInterface : UserControl
    {
        /// <summary>
        /// Passed to each sub page constructor.
        /// </summary>
        AlroDexMainWindow                            ThisMainWindow;

        /// <summary>
        /// Static, so every instance shares it. It starts at PAGE_MAIN, which is the state in which
        /// UpdateSubPage creates the sub pages.
        /// </summary>
        public static int                           iPageIndex = 0;
        public const int PAGE_MAIN                  = 0;
        public const int PAGE_PERFORMANCE           = 1;
        public const int PAGE_INFORMATION           = 2;
        public const int PAGE_WLANANALYSIS          = 3;

        /// <summary>
        /// Created by UpdateSubPage. The performance page must exist before Ws_OnMessage writes
        /// data into it.
        /// </summary>
        public UC_Performance_nor_Page              _UC_Performance_nor_Page;
        public UC_Information_Page                  _UC_Information_Page;
        public UC_WlanAnalysis_Page                 _UC_WlanAnalysis_Page;

        /// <summary>
        /// Elapsed fires on a thread-pool thread, which is why the handler marshals its UI work
        /// through the Dispatcher.
        /// </summary>
        public System.Timers.Timer                  AppTimer;
        private delegate void TimerDispatcherDelegate();
        public event System.EventHandler            Animation_Handler;
        public event System.EventHandler            Initialize_Handler;
        public event EventHandler                   Update_Connection_List_Handler;
        public event EventHandler                   Disable_Connection_List_Handler;
        public event EventHandler                   Update_Wlan_Analysis_Enable_Handler;
        public event EventHandler                   Update_Wlan_Analysis_Disable_Handler;

        private bool                                bConnectionsAvailable = true;
        private byte[]                              CMD_ActionData = new byte[] {
            0x05,
            0x03,
            0x01,
            0x08,
            0x00,
            0x00,
            0x08,
            0x01,
        };

        private static Version SDKVersion = null;

        /// <summary>
        /// Key used by StringEncryptDecrypt both to encrypt requests and to decrypt replies, so the
        /// service at the other end must use the same key.
        /// </summary>
        public static string pw = "PLACEHOLDER_PASSWORD";
        private byte[] Bytes_SendAction = System.Text.Encoding.UTF8.GetBytes("Lan Manager_On");

        string sPortNumber = "55699";
        string sOrigin = "fenteto-dramledctrl://5E7EFB96-6632-40D5-882F-51CE1E62CA3F";

        public WebSocket ws;
        /// <summary>
        /// Reset to 0 on a successful open, and counts reconnect attempts up to
        /// iConnectRetryLimitationCount after an abnormal close.
        /// </summary>
        int iConnectRetryCount = 0;
        int iConnectRetryLimitationCount = 10;

        public DataObj _DataObj;

        public Storyboard story = new Storyboard();

        //----------------------------------
        public UC_EntryInterface(AlroDexMainWindow _MainWindow)
        {
            InitializeComponent();

            ThisMainWindow = _MainWindow;

            // The Elapsed handler is attached here, but the timer is not started in this
            // constructor.
            AppTimer = new System.Timers.Timer(5000);
            AppTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimedEvent_CheckConnections);
            AppTimer.Interval = 5000;

            // Checked once now so the banner is correct before the first timer tick.
            bConnectionsAvailable = CheckNetworkAdapterAvailable();
            if (bConnectionsAvailable == true)
            {
                tb_message_for_network.Visibility = Visibility.Collapsed;
            }
            else
            {
                tb_message_for_network.Visibility = Visibility.Visible;
                bt_Performance.IsEnabled = false;
            }

            // 3600 degrees over 20 seconds is 180 degrees per second, repeated forever once the
            // storyboard is begun.
            var rotateAnimation = new DoubleAnimation(0, 360 * 10, new Duration(TimeSpan.FromSeconds(20)));
            var rt = new RotateTransform();
            // A new RotateTransform is assigned so that the property path RenderTransform.Angle
            // has something to animate.
            LCD_Loading.RenderTransform = rt;
            Storyboard.SetTarget(rotateAnimation, LCD_Loading);
            Storyboard.SetTargetProperty(rotateAnimation, new PropertyPath("RenderTransform.Angle"));
            rotateAnimation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(rotateAnimation);
        }

        /// <summary>
        /// The adapter scan runs on the timer thread. Dispatcher.Invoke then blocks until
        /// UpdateStatus has finished on the UI thread.
        /// </summary>
        public void OnTimedEvent_CheckConnections(object sender, EventArgs e)
        {
            bConnectionsAvailable = CheckNetworkAdapterAvailable();
            this.Dispatcher.Invoke(
                      System.Windows.Threading.DispatcherPriority.Normal,
                      new TimerDispatcherDelegate(this.UpdateStatus));

            return;
        }

        /// <summary>
        /// Returns true at the first interface that is up, is not loopback or tunnel, has neither
        /// excluded description, and has both sent and received bytes. For example, an adapter that
        /// is up but has sent 0 bytes does not count.
        /// </summary>
        public bool CheckNetworkAdapterAvailable()
        {
            try
            {
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                    if (interfaces != null)
                    {
                        for (int index = 0; index < interfaces.Count<NetworkInterface>(); index++)
                        {
                            if (interfaces[index].OperationalStatus == OperationalStatus.Up &&
                             interfaces[index].NetworkInterfaceType != NetworkInterfaceType.Loopback && interfaces[index].NetworkInterfaceType != NetworkInterfaceType.Tunnel
                             && interfaces[index].Description.IndexOf("Virtual Adapter", StringComparison.OrdinalIgnoreCase) < 0
                             && interfaces[index].Description.IndexOf("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase) < 0)
                            {
                                // IPv4 counters are checked first. If either is zero, the combined
                                // IP counters get a second chance, which covers traffic that is
                                // not IPv4.
                                IPv4InterfaceStatistics stat = interfaces[index].GetIPv4Statistics();
                                if (stat != null)
                                {
                                    if (stat.BytesReceived > 0 && stat.BytesSent > 0)
                                    {
                                        return true;
                                    }
                                }

                                IPInterfaceStatistics stat2 = interfaces[index].GetIPStatistics();
                                if (stat2 != null)
                                {
                                    if (stat2.BytesReceived > 0 && stat2.BytesSent > 0)
                                    {
                                        return true;
                                    }
                                }

                            }
                        }
                    }

                }
            }
            catch { }

            // Reached when no interface qualifies, or when any exception during the scan ends it
            // early.
            return false;
        }
        /// <summary>
        /// All three buttons and the banner are switched together from the latest result of the
        /// scan.
        /// </summary>
        private void UpdateStatus()
        {
            if (bConnectionsAvailable == true)
            {
                tb_message_for_network.Visibility = Visibility.Collapsed;
                bt_Performance.IsEnabled = true;
                bt_Information.IsEnabled = true;
                bt_WiFiAnalysis.IsEnabled = true;
            }
            else
            {
                tb_message_for_network.Visibility = Visibility.Visible;
                bt_Performance.IsEnabled = false;
                bt_Information.IsEnabled = false;
                bt_WiFiAnalysis.IsEnabled = false;
            }

            return;
        }

        private void bt_Performance_Click(object sender, RoutedEventArgs e)
        {
            // Set to 1 before the request is sent. If SendToWebServer throws, UpdateSubPage is
            // skipped and only a log entry is written.
            DataCenter.SetRegKey("Component\\LAN Manager\\NetTraffic", "IsRunning", 1, RegistryValueKind.DWord);
            try
            {
                SendToWebServer("get_Data");

                UpdateSubPage(PAGE_PERFORMANCE);
            }
            catch (Exception ee)
            {
                Log.LibLogWriter("WebSocket get data fail.\n" + ee.ToString(), true);
            }
        }

        private void bt_Information_Click(object sender, RoutedEventArgs e)
        {
            UpdateSubPage(PAGE_INFORMATION);
        }

        private void bt_WiFiAnalysis_Click(object sender, RoutedEventArgs e)
        {
            UpdateSubPage(PAGE_WLANANALYSIS);
        }

        /// <summary>
        /// Leaving the main page, for example clicking Information from PAGE_MAIN, first creates
        /// any missing sub pages, then changes the index from 0 to 2 and calls StartContent.
        /// Choosing the page that is already current only shows its canvas again.
        /// </summary>
        public void UpdateSubPage(int _iPageIndex)
        {
            if (iPageIndex == PAGE_MAIN)
            {
                if (_UC_Performance_nor_Page == null)
                {
                    _UC_Performance_nor_Page = new UC_Performance_nor_Page(ThisMainWindow);
                    cv_Performance_Page.Children.Add(_UC_Performance_nor_Page);
                }

                if (_UC_Information_Page == null)
                {
                    _UC_Information_Page = new UC_Information_Page(ThisMainWindow);
                    cv_Information_Page.Children.Add(_UC_Information_Page);
                }

                if (_UC_WlanAnalysis_Page == null)
                {
                    _UC_WlanAnalysis_Page = new UC_WlanAnalysis_Page(ThisMainWindow);
                    cv_WiFiAnalysis_Page.Children.Add(_UC_WlanAnalysis_Page);
                }
            }

            if (iPageIndex != _iPageIndex)
            {
                iPageIndex = _iPageIndex;

                // Returning to PAGE_MAIN hides every canvas and resets IsRunning to 0.
                if (iPageIndex != PAGE_MAIN)
                {
                    StartContent();
                }
                else
                {
                    StopContent();
                    DataCenter.SetRegKey("Component\\LAN Manager\\NetTraffic", "IsRunning", 0, RegistryValueKind.DWord);
                }
            }
            else
            {
                if (iPageIndex == PAGE_PERFORMANCE)
                {
                    cv_Performance_Page.Visibility = Visibility.Visible;
                }
                else if (iPageIndex == PAGE_INFORMATION)
                {
                    cv_Information_Page.Visibility = Visibility.Visible;
                }
                else if (iPageIndex == PAGE_WLANANALYSIS)
                {
                    cv_WiFiAnalysis_Page.Visibility = Visibility.Visible;
                }
            }
        }

        public void StartContent()
        {
            // The performance canvas appears only while a connection is available. The other two
            // canvases do not depend on that check.
            if (bConnectionsAvailable == true && iPageIndex == PAGE_PERFORMANCE)
            {
                cv_Performance_Page.Visibility = Visibility.Visible;
            }

            if (iPageIndex == PAGE_INFORMATION)
            {
                cv_Information_Page.Visibility = Visibility.Visible;
            }
            else if (iPageIndex == PAGE_WLANANALYSIS)
            {
                cv_WiFiAnalysis_Page.Visibility = Visibility.Visible;
            }

            if (iPageIndex > PAGE_MAIN)
            {
                // With the buttons not focusable, keyboard navigation skips them while a sub page
                // is open. StopContent turns this back on.
                bt_Performance.Focusable = false;
                bt_Information.Focusable = false;
                bt_WiFiAnalysis.Focusable = false;
            }
        }

        public void StopContent()
        {
            // Hidden keeps the canvases in the layout while making them invisible.
            cv_Performance_Page.Visibility = Visibility.Hidden;
            cv_Information_Page.Visibility = Visibility.Hidden;
            cv_WiFiAnalysis_Page.Visibility = Visibility.Hidden;

            bt_Performance.Focusable = true;
            bt_Information.Focusable = true;
            bt_WiFiAnalysis.Focusable = true;
            DataCenter.SetRegKey("Component\\LAN Manager\\NetTraffic", "IsRunning", 0, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Builds a new socket on each call and connects on a background task, so the caller does
        /// not wait. A failed connect is only logged.
        /// </summary>
        private void StartConnectToThroughputTool()
        {
            ws = new WebSocket(string.Format("ws://127.0.0.1:{0}/", sPortNumber), new string[0]);
            ws.Origin += sOrigin;
            ws.OnMessage += Ws_OnMessage;
            ws.OnOpen += Ws_OnOpen;
            ws.OnClose += Ws_OnClose;
            ws.OnError += Ws_OnError;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    ws.Connect();
                    Log.LibLogWriter("Connect to WebSocket success.",false);
                }
                catch (Exception)
                {
                    Log.LibLogWriter("Connect to WebSocket faill.", true);
                }
            });

            // IsRunning is reset to 0 here. SendToWebServer sets it back to 1 after its resend
            // succeeds.
            DataCenter.SetRegKey("Component\\LAN Manager\\NetTraffic", "IsRunning", 0, RegistryValueKind.DWord);
        }

        private void Ws_OnOpen(object sender, EventArgs e)
        {
            // The retry counter is only cleared once the socket reports Open.
            var state = ((WebSocket)sender).ReadyState;
            if (state == WebSocketState.Open)
                iConnectRetryCount = 0;
        }

        private async void Ws_OnClose(object sender, CloseEventArgs e)
        {
            // Only close codes 1006 (abnormal closure) and 1005 (no status received) trigger a
            // reconnect. Any other code leaves the socket closed.
            if (e.Code == 1006 || e.Code == 1005)
            {
                // Each attempt waits 3 seconds off the calling thread, then calls ConnectAsync.
                // When the count reaches 10, it is reset to 0 without reconnecting, so the next
                // abnormal close starts a new series.
                if (iConnectRetryCount < iConnectRetryLimitationCount)
                {
                    var cancellationTokenSource = new CancellationTokenSource();
                    await Task.Run(() => { Thread.Sleep(3000); });
                    cancellationTokenSource.Cancel();
                    Console.WriteLine(string.Format("iConnectRetryCount : {0}", iConnectRetryCount.ToString()));
                    ws.ConnectAsync();
                    iConnectRetryCount += 1;
                }
                else
                {
                    Console.WriteLine(string.Format("iConnectRetryCount reset.", iConnectRetryCount.ToString()));
                    iConnectRetryCount = 0;
                }
            }
        }
        private void Ws_OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            return;
        }

        private async void Ws_OnMessage(object senderr, MessageEventArgs e)
        {
            // Every message is decrypted first. Only replies containing "ReceivedSpeed", matched
            // case-insensitively, are parsed.
            string sResponse = StringEncryptDecrypt.Decrypt(e.Data, pw);
            if (sResponse.IndexOf("ReceivedSpeed", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                try
                {
                    _DataObj = new DataObj();
                    _DataObj = JsonClass.JavaScriptDeserialize<DataObj>(sResponse);

                    // A reply with an empty data list leaves the performance page's previous data
                    // in place. Parse errors are ignored the same way.
                    if (_DataObj != null && _DataObj.data.Count > 0)
                    {
                        _UC_Performance_nor_Page.tempApp = _DataObj.data;
                    }
                }
                catch { }
            }
        }

        public void SendToWebServer(string sRequestContent)
        {
            // Null or empty requests are ignored.
            if (!string.IsNullOrEmpty(sRequestContent))
            {
                try
                {
                    // If this throws, for example because ws has not been created yet, the catch
                    // asks the component to relaunch and rebuilds the connection.
                    ws.Send(StringEncryptDecrypt.Encrypt(sRequestContent, pw));
                }
                catch (Exception ee)
                {
                    Log.LibLogWriter("Send CMD to WebSocket fail." + ee.ToString(), true);
                    byte[] tmpbytesSendToUWP = System.Text.Encoding.ASCII.GetBytes("Relaunch");
                    byte[] reply = C_Client.SendData(DataCenter.ComponentID, tmpbytesSendToUWP);

                    // The reply is read as UTF-8 and must be exactly "1". Any other reply leaves
                    // ws as it was and nothing is resent.
                    if (System.Text.Encoding.UTF8.GetString(reply) == "1")
                    {
                        ws = null;
                        // Waits 200 ms, then builds a new connection. Connect runs on a background
                        // task, so the single resend below can run before the socket opens; any
                        // exception from it is ignored.
                        System.Threading.Thread.Sleep(200);
                        StartConnectToThroughputTool();

                        try
                        {
                            ws.Send(StringEncryptDecrypt.Encrypt(sRequestContent, pw));
                            DataCenter.SetRegKey("Component\\LAN Manager\\NetTraffic", "IsRunning", 1, RegistryValueKind.DWord);
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
