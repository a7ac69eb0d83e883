/*
 * Shows network throughput as live line graphs. A one-second timer requests data, keeps a rolling
 * history for each app and for the totals, and turns the selected history into path geometry that
 * the UI thread draws. The timer thread owns the history dictionaries and total lists. It writes
 * path strings and the graph scale into shared fields, which UpdateGraphicPathUI then reads
 * through a synchronous Invoke. Visibility changes drive the cycle: showing the page starts the
 * timer and writes a registry flag of 1, while hiding it writes 0 and asks the next tick to wipe
 * the histories. When the page is hidden but the dashboard is shown, the tick instead builds
 * scaled paths from the dashboard totals and hands them to the entry interface.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ALRODEX_Manager
{
    /// <summary>
    /// UC_Performance_nor_Page.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Performance_nor_Page : UserControl
    {
        /// <summary>
        /// Send history for each app, keyed by app name, with the newest sample at index 0 and at
        /// most 120 entries. A -1 in a slot marks a tick in which the app reported nothing. An app
        /// whose whole list sums to zero or below is dropped.
        /// </summary>
        private Dictionary<string, List<long>> dApp_tx = new Dictionary<string, List<long>>();
        /// <summary>
        /// Receive counterpart of dApp_tx, kept by the same rules.
        /// </summary>
        private Dictionary<string, List<long>> dApp_rx = new Dictionary<string, List<long>>();
        /// <summary>
        /// Paired send and receive history for each app, fed like the two maps above but not
        /// touched by the idle pruning. The app buttons and the TxRx curves are built from it.
        /// </summary>
        private Dictionary<string, List<DataThroughput>> dApp_txrx = new Dictionary<string, List<DataThroughput>>();
        /// <summary>
        /// Latest counters for each app, read on each tick after the get_Data request. Their
        /// SentSpeed and ReceivedSpeed are multiplied by 8 before being stored in the histories.
        /// </summary>
        public Dictionary<string, Counters> tempApp = new Dictionary<string, Counters>();

        /// <summary>
        /// Names of the selected apps, kept so each tick can find the selection again after entries
        /// are added or removed and positions shift.
        /// </summary>
        private string sCurrent_Tx_App = "";
        private string sCurrent_Rx_App = "";
        private string sCurrent_TxRx_App = "";

        /// <summary>
        /// Path strings built on the timer thread and parsed into geometry on the UI thread; each
        /// tick resets them to empty before rebuilding.
        /// </summary>
        private string sPath = "";
        private string sPath_tx = "";
        private string sPath_rx = "";
        /// <summary>
        /// Full scale of the app graph in millions: a value v is plotted at height 745 - 745 * v /
        /// (level * 1,000,000). It is reset to 2 on every tick and only raised by
        /// CheckBandwidthUnit.
        /// </summary>
        private double dCurrent_Level = 2;
        /// <summary>
        /// Multiplier for the axis labels: 1 when they read in Mbps, 0.001 when the scale is 1000
        /// or more and they read in Gbps.
        /// </summary>
        private double dCurrent_Unit = 1;
        private AlroDexMainWindow ThisMainWindow;
        private String BasePath = @"C:\PELRAVEL\PELRAVEL Center\LAN Manager";
        private bool bPageActive;
        /// <summary>
        /// Set from the UI thread on hide and consumed by the timer thread, hence volatile.
        /// </summary>
        private volatile bool bClearHistory;
        /// <summary>
        /// Raises OnTimedEvent on a thread-pool thread. It is created stopped and started by
        /// setting Enabled.
        /// </summary>
        public System.Timers.Timer AppTimer;
        /// <summary>
        /// Positions of the selected apps inside their dictionaries, recomputed on each tick by
        /// matching the saved names.
        /// </summary>
        private int iCurrent_Tx_Index;
        private int iCurrent_Rx_Index;
        private int iCurrent_TxRx_Index;
        /// <summary>
        /// Sums of this tick's per-app speeds, used as the total sample when the SDK version is
        /// below 3.0.0.9.
        /// </summary>
        private long I64Total_tx;
        private long I64Total_rx;
        /// <summary>
        /// Total send and receive history, newest first, capped at 120 entries.
        /// </summary>
        private List<long> lTotal_tx = new List<long>();
        private List<long> lTotal_rx = new List<long>();
        /// <summary>
        /// Totals for the dashboard graph, capped at 60 entries so they fill the 60 slots across
        /// its width. In the SDK-reported branch, negative values are stored as 0.
        /// </summary>
        private List<long> dishboard_lTotal_tx = new List<long>();
        private List<long> dishboard_lTotal_rx = new List<long>();
        /// <summary>
        /// Upload or download choice for the app and total views, set by bt_Upload_Download_Click.
        /// </summary>
        private bool bApp_Upload = false;
        private bool bApp_Download = true;
        private bool bTotal_Upload = false;
        private bool bTotal_Download = true;
        /// <summary>
        /// Lowered while the selection changes or the page hides, and raised again on show and at
        /// the start of every tick.
        /// </summary>
        private bool bsocket = true;

        public UC_Performance_nor_Page(AlroDexMainWindow _MainWindow)
        {
            this.InitializeComponent();
            ThisMainWindow = _MainWindow;
            Cv_Application_Usage.Visibility = Visibility.Visible;

            // Show and hide events from the entry interface start and stop the refresh cycle,
            // alongside IsVisibleChanged below.
            _MainWindow._UC_EntryInterface.Animation_Handler += new EventHandler(Animation_Handler);
            _MainWindow._UC_EntryInterface.Initialize_Handler += new EventHandler(Initialize_Handler);

            // The timer is created but not started. Only setting Enabled, in Animation_Handler or
            // Per_App_Handler, starts it; it then ticks every 1000 ms.
            AppTimer = new System.Timers.Timer(1000);
            AppTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            AppTimer.Interval = 1000;
        }

        /// <summary>
        /// Runs on a thread-pool thread once a second, so every change to controls goes through the
        /// Dispatcher. Order of work: apply any clear requested by a hide, push a placeholder for
        /// every known app, request data, fold
        /// the current speeds into slot 0, record totals, prune idle apps, re-find the selected
        /// apps, then draw.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            // The scale restarts at its lowest step on each tick so it can shrink when traffic
            // drops. CheckBandwidthUnit then raises it to fit this tick's data.
            this.dCurrent_Level = 2.0;
            this.bsocket = true;
            IPEndPoint remoteEP = new IPEndPoint(Dns.GetHostEntry(Dns.GetHostName()).AddressList[0], 11000);

            // Histories are cleared here, on the timer thread, so they never change mid-tick.
            if (this.bClearHistory)
            {
                this.bClearHistory = false;
                dApp_tx.Clear();
                dApp_rx.Clear();
                lTotal_tx.Clear();
                lTotal_rx.Clear();
            }

            // Pushing -1 at slot 0 for every known app opens this tick's slot. Apps found in
            // tempApp below add their speed to it, so a silent app keeps -1. Removing index 120
            // after the insert keeps the 120 newest samples: a full list grows to 121 and its
            // oldest entry falls off.
            for (int index = 0; index < dApp_tx.Count<KeyValuePair<string, List<long>>>(); ++index)
            {
                KeyValuePair<string, List<long>> keyValuePair = dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(index);
                keyValuePair.Value.Insert(0, -1);
                keyValuePair = dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(index);
                if (keyValuePair.Value.Count<long>() > 120)
                {
                    keyValuePair = dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(index);
                    keyValuePair.Value.RemoveAt(120);
                }
            }
            for (int index = 0; index < dApp_rx.Count<KeyValuePair<string, List<long>>>(); ++index)
            {
                KeyValuePair<string, List<long>> keyValuePair = dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(index);
                keyValuePair.Value.Insert(0, -1);
                keyValuePair = dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(index);
                if (keyValuePair.Value.Count<long>() > 120)
                {
                    keyValuePair = dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(index);
                    keyValuePair.Value.RemoveAt(120);
                }
            }
            // Same slot opening for the paired history, with both Total_Tx and Total_Rx starting
            // at -1.
            for (int index = 0; index < dApp_txrx.Count<KeyValuePair<string, List<DataThroughput>>>(); ++index)
            {
                DataThroughput dataThroughput = new DataThroughput();
                dataThroughput.Total_Tx = -1L;
                dataThroughput.Total_Rx = -1L;
                KeyValuePair<string, List<DataThroughput>> keyValuePair = dApp_txrx.ElementAt<KeyValuePair<string, List<DataThroughput>>>(index);
                keyValuePair.Value.Insert(0, dataThroughput);
                keyValuePair = dApp_txrx.ElementAt<KeyValuePair<string, List<DataThroughput>>>(index);
                if (keyValuePair.Value.Count<DataThroughput>() > 120)
                {
                    keyValuePair = dApp_txrx.ElementAt<KeyValuePair<string, List<DataThroughput>>>(index);
                    keyValuePair.Value.RemoveAt(120);
                }
            }
            // Totals start at zero and are summed from the per-app speeds below.
            this.I64Total_tx = 0L;
            this.I64Total_rx = 0L;
            this.ThisMainWindow._UC_EntryInterface.SendToWebServer("get_Data");
            // The tick reads tempApp 100 ms after sending get_Data and uses whatever the map holds
            // at that moment.
            Thread.Sleep(100);
            // A new app gets a one-entry list holding its first value, with no -1 offset. A known
            // app adds speed times 8 onto its -1 placeholder, so SentSpeed 1000 gives slot 0 = -1
            // + 8000 = 7999. Only known apps add to I64Total_tx, and empty names are skipped.
            for (int index1 = 0; index1 < this.tempApp.Count; ++index1)
            {
                if (!dApp_tx.ContainsKey(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key))
                {
                    if (!string.IsNullOrEmpty(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key))
                    {
                        List<long> longList = new List<long>();
                        longList.Insert(0, Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.SentSpeed * 8.0));
                        this.dApp_tx.Add(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key, longList);
                    }
                }
                else
                {
                    List<long> longList1 = dApp_tx[this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key];
                    List<long> longList2 = longList1;
                    int index2 = 0;
                    long num = longList1[0];
                    int index3 = index2;
                    long this_num = num + Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.SentSpeed * 8.0);
                    longList2[index3] = this_num;
                    this.I64Total_tx += Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.SentSpeed * 8.0);
                }
            }
            // Receive side, built the same way as the send loop above, filling dApp_rx and
            // I64Total_rx.
            for (int index1 = 0; index1 < this.tempApp.Count; ++index1)
            {
                if (!dApp_rx.ContainsKey(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key))
                {
                    if ((!string.IsNullOrEmpty(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key)))
                    {
                        List<long> longList = new List<long>();
                        longList.Insert(0, Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.ReceivedSpeed * 8.0));
                        this.dApp_rx.Add(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key, longList);
                    }
                }
                else
                {
                    List<long> longList1 = dApp_rx[this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key];
                    List<long> longList2 = longList1;
                    int index2 = 0;
                    long num = longList1[0];
                    int index3 = index2;
                    long this_num1 = num + Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.ReceivedSpeed * 8.0);
                    longList2[index3] = this_num1;
                    this.I64Total_rx += Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.ReceivedSpeed * 8.0);
                }
            }

            // The paired history is filled the same way, adding both speeds onto slot 0 of an
            // existing app, but it does not add to the totals.
            for (int index1 = 0; index1 < this.tempApp.Count; ++index1)
            {
                if (!dApp_txrx.ContainsKey(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key))
                {
                    if (!string.IsNullOrEmpty(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key))
                    {
                        DataThroughput dataThroughput = new DataThroughput();
                        dataThroughput.Total_Tx = Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.SentSpeed * 8.0);
                        dataThroughput.Total_Rx = Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.ReceivedSpeed * 8.0);
                        DataThroughput dataThroughput2 =dataThroughput;
                        List<DataThroughput> dataThroughputList = new List<DataThroughput>() { dataThroughput2 };
                        this.dApp_txrx.Add(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key, dataThroughputList);
                    }
                }
                else
                {
                    DataThroughput dataThroughput = dApp_txrx[this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Key][0];
                    long total_tx = dataThroughput.Total_Tx;
                    dataThroughput.Total_Tx = total_tx + Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.SentSpeed * 8.0);
                    var total_rx = dataThroughput.Total_Rx;
                    dataThroughput.Total_Rx = total_rx + Convert.ToInt64(this.tempApp.ElementAt<KeyValuePair<string, Counters>>(index1).Value.ReceivedSpeed * 8.0);
                }
            }

            Version version = new Version(3,0,0,9);
            if (DataCenter._LanManager._UC_EntryInterface != null && DataCenter._LanManager._UC_EntryInterface.SDKVersion != null && DataCenter._LanManager._UC_EntryInterface.SDKVersion.CompareTo(version) >= 0)
            {
                ThisMainWindow._UC_EntryInterface.SendToWebServer("get_ThroughputData");
                // When _DataTrans is null the tick ends here, so pruning, selection and drawing
                // are all skipped for this tick.
                if (ThisMainWindow._UC_EntryInterface._DataTrans != null)
                {
                    this.lTotal_tx.Insert(0, ThisMainWindow._UC_EntryInterface._DataTrans.Total_Tx);
                    this.lTotal_rx.Insert(0, ThisMainWindow._UC_EntryInterface._DataTrans.Total_Rx);
                    // The dashboard copy clamps negative totals to 0, while lTotal_tx and
                    // lTotal_rx keep them as they came.
                    if (ThisMainWindow._UC_EntryInterface._DataTrans.Total_Tx >= 0L)
                        this.dishboard_lTotal_tx.Insert(0, ThisMainWindow._UC_EntryInterface._DataTrans.Total_Tx);
                    else
                        this.dishboard_lTotal_tx.Insert(0, 0L);
                    if (ThisMainWindow._UC_EntryInterface._DataTrans.Total_Rx >= 0L)
                        this.dishboard_lTotal_rx.Insert(0, ThisMainWindow._UC_EntryInterface._DataTrans.Total_Rx);
                    else
                        this.dishboard_lTotal_rx.Insert(0, 0L);
                }
                else
                    return;
                // Caps: 120 samples for the totals, 60 for the dashboard.
                if (this.lTotal_tx.Count<long>() > 120)
                    this.lTotal_tx.RemoveAt(120);
                if (this.lTotal_rx.Count<long>() > 120)
                    this.lTotal_rx.RemoveAt(120);
                if (this.dishboard_lTotal_tx.Count<long>() > 60)
                    this.dishboard_lTotal_tx.RemoveAt(60);
                if (this.dishboard_lTotal_rx.Count<long>() > 60)
                    this.dishboard_lTotal_rx.RemoveAt(60);
            }
            else
            {
                // Older SDKs store the sums from the loops above as the total sample, unclamped,
                // in both the history and the dashboard lists.
                lTotal_tx.Insert(0, this.I64Total_tx);
                if (this.lTotal_tx.Count<long>() > 120)
                    this.lTotal_tx.RemoveAt(120);
                lTotal_rx.Insert(0, this.I64Total_rx);
                if (this.lTotal_rx.Count<long>() > 120)
                    this.lTotal_rx.RemoveAt(120);
                this.dishboard_lTotal_tx.Insert(0, this.I64Total_tx);
                this.dishboard_lTotal_rx.Insert(0, this.I64Total_rx);
                if (this.dishboard_lTotal_tx.Count<long>() > 60)
                    this.dishboard_lTotal_tx.RemoveAt(60);
                if (this.dishboard_lTotal_rx.Count<long>() > 60)
                    this.dishboard_lTotal_rx.RemoveAt(60);
            }

            // Idle pruning sums an app's list and removes the app when the sum is 0 or less; for
            // example, [-1, -1, 0] sums to -2 and is removed. [7999 followed by 119 placeholders]
            // sums to 7880 and stays. The loop runs from the last index down, and any exception
            // for an entry is swallowed.
            for (int index4 = this.dApp_tx.Count<KeyValuePair<string, List<long>>>() - 1; index4 >= 0; --index4)
            {
                long num = 0;
                try
                {
                    for (int index1 = 0; index1 < this.dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(index4).Value.Count<long>(); ++index1)
                        num += this.dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(index4).Value[index1];
                    if (num <= 0L)
                        this.dApp_tx.Remove(this.dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(index4).Key);
                }
                catch
                {
                }
            }
            // Same pruning for dApp_rx; dApp_txrx is not pruned here.
            for (int index4 = this.dApp_rx.Count<KeyValuePair<string, List<long>>>() - 1; index4 >= 0; --index4)
            {
                long num = 0;
                try
                {
                    for (int index1 = 0; index1 < this.dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(index4).Value.Count<long>(); ++index1)
                        num += this.dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(index4).Value[index1];
                    if (num <= 0L)
                        this.dApp_rx.Remove(this.dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(index4).Key);
                }
                catch
                {
                }
            }
            // The send and receive indexes fall back to 0 when the saved name is gone, which then
            // makes the first app the selection below. iCurrent_TxRx_Index is not reset and
            // changes only on a match.
            this.iCurrent_Tx_Index = 0;
            this.iCurrent_Rx_Index = 0;
            for (int index1 = 0; index1 < this.dApp_tx.Count<KeyValuePair<string, List<long>>>(); ++index1)
            {
                if (this.sCurrent_Tx_App == this.dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(index1).Key)
                    this.iCurrent_Tx_Index = index1;
            }
            for (int index1 = 0; index1 < this.dApp_rx.Count<KeyValuePair<string, List<long>>>(); ++index1)
            {
                if (this.sCurrent_Rx_App == this.dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(index1).Key)
                    this.iCurrent_Rx_Index = index1;
            }
            for (int index1 = 0; index1 < this.dApp_txrx.Count<KeyValuePair<string, List<DataThroughput>>>(); ++index1)
            {
                if (this.sCurrent_TxRx_App == this.dApp_txrx.ElementAt<KeyValuePair<string, List<DataThroughput>>>(index1).Key)
                    this.iCurrent_TxRx_Index = index1;
            }
            this.sPath = "";
            this.sPath_tx = "";
            this.sPath_rx = "";
            // Drawing happens only while the page is visible; a hidden page feeds the dashboard
            // instead.
            if (this.IsVisible)
            {
                if (this.dApp_tx.Count<KeyValuePair<string, List<long>>>() > 0)
                {
                    this.sCurrent_Tx_App = this.dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(this.iCurrent_Tx_Index).Key;
                    // CheckBandwidthUnit and CreateGraphicPathData share dCurrent_Level. Each path
                    // is therefore built with the scale as raised by every list checked so far.
                    this.CheckBandwidthUnit(this.dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(this.iCurrent_Tx_Index).Value);
                    this.CreateGraphicPathData(this.dApp_tx.ElementAt<KeyValuePair<string, List<long>>>(this.iCurrent_Tx_Index).Value, false);
                }
                if (this.dApp_rx.Count<KeyValuePair<string, List<long>>>() > 0)
                {
                    this.sCurrent_Rx_App = this.dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(this.iCurrent_Rx_Index).Key;
                    this.CheckBandwidthUnit(this.dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(this.iCurrent_Rx_Index).Value);
                    this.CreateGraphicPathData(this.dApp_rx.ElementAt<KeyValuePair<string, List<long>>>(this.iCurrent_Rx_Index).Value, true);
                }
                // The paired history is split into two long lists so it can use the same scale and
                // path code. These calls overwrite sPath_tx and sPath_rx from above, so when
                // dApp_txrx has entries the curves show the selected TxRx app.
                if (this.dApp_txrx.Count<KeyValuePair<string, List<DataThroughput>>>() > 0)
                {
                    this.sCurrent_TxRx_App = this.dApp_txrx.ElementAt<KeyValuePair<string, List<DataThroughput>>>(this.iCurrent_TxRx_Index).Key;
                    List<long> longList1 = new List<long>();
                    List<long> longList2 = new List<long>();
                    List<DataThroughput> dataThroughputList = this.dApp_txrx.ElementAt<KeyValuePair<string, List<DataThroughput>>>(this.iCurrent_TxRx_Index).Value;
                    for (int index1 = 0; index1 < dataThroughputList.Count<DataThroughput>(); ++index1)
                    {
                        longList1.Add(dataThroughputList[index1].Total_Tx);
                        longList2.Add(dataThroughputList[index1].Total_Rx);
                    }
                    this.CheckBandwidthUnit(longList1);
                    this.CheckBandwidthUnit(longList2);
                    this.CreateGraphicPathData(longList1, false);
                    this.CreateGraphicPathData(longList2, true);
                }
                // Invoke blocks this thread until UpdateGraphicPathUI has read the path strings
                // and the scale on the UI thread.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(this.UpdateGraphicPathUI));
            }
            else
            {
                // With the page hidden, the dashboard path is built only when the entry interface
                // reports that the dashboard is shown.
                if (!ThisMainWindow._UC_EntryInterface.isInDashboard)
                    return;
                // Send and receive totals are joined so that one scale fits both curves.
                List<long> longList = new List<long>();
                longList.AddRange((IEnumerable<long>)this.dishboard_lTotal_tx);
                longList.AddRange((IEnumerable<long>)this.dishboard_lTotal_rx);
                double bandwidthUnit = this.GetBandwidthUnit(longList);
                // The dashboard canvas is 1020 wide and 496 high; the start point is passed as
                // text and the size as numbers.
                string str1 = this.sCreateGraphicPathData(this.dishboard_lTotal_rx, "1020", "496", bandwidthUnit, 1020.0, 496.0);
                string str2 = this.sCreateGraphicPathData(this.dishboard_lTotal_tx, "1020", "496", bandwidthUnit, 1020.0, 496.0);
                // BeginInvoke returns at once. The lambda captures the two strings and the scale,
                // so later ticks cannot change what it shows.
                this.Dispatcher.BeginInvoke((Delegate)new Action(() =>
                {
                    ThisMainWindow._UC_EntryInterface.showTotalUsageData(str2, str1);
                    ThisMainWindow._UC_EntryInterface.showUsageAllUnit(bandwidthUnit);
                }));
            }
        }

        /// <summary>
        /// Picks the smallest step in the ladder 2, 10, 25, 50, 100, 250, 500, 1000, 2500, 5000,
        /// 10000, 20000, 40000, 100000 whose value times 1,000,000 is above every sample, and never
        /// steps down once raised. For example, samples 1,500,000 then 30,000,000 give 2 after the
        /// first and 50 after the second. An empty list returns 1, and any sample of 40,000,000,000
        /// or more gives 100000.
        /// </summary>
        public double GetBandwidthUnit(List<long> lTempValue)
        {
            double TempLevel = 1;
            for (int i = 0; i < lTempValue.Count(); i++)
            {
                if (TempLevel <= 2 && lTempValue[i] < 2000000)
                { TempLevel = 2.0; }
                else if (TempLevel <= 10 && lTempValue[i] < 10000000)
                { TempLevel = 10.0; }
                else if (TempLevel <= 25 && lTempValue[i] < 25000000)
                { TempLevel = 25.0; }
                else if (TempLevel <= 50 && lTempValue[i] < 50000000)
                { TempLevel = 50.0; }
                else if (TempLevel <= 100 && lTempValue[i] < 100000000)
                { TempLevel = 100.0; }
                else if (TempLevel <= 250 && lTempValue[i] < 250000000)
                { TempLevel = 250.0; }
                else if (TempLevel <= 500 && lTempValue[i] < 500000000)
                { TempLevel = 500.0; }
                else if (TempLevel <= 1000 && lTempValue[i] < 1000000000)
                { TempLevel = 1000.0; }
                else if (TempLevel <= 2500 && lTempValue[i] < 2500000000)
                { TempLevel = 2500.0; }
                else if (TempLevel <= 5000 && lTempValue[i] < 5000000000)
                { TempLevel = 5000.0; }
                else if (TempLevel <= 10000 && lTempValue[i] < 10000000000)
                { TempLevel = 10000.0; }
                else if (TempLevel <= 20000 && lTempValue[i] < 20000000000)
                { TempLevel = 20000.0; }
                else if (TempLevel <= 40000 && lTempValue[i] < 40000000000)
                { TempLevel = 40000.0; }
                else
                { TempLevel = 100000.0; }
            }
            return TempLevel;
        }

        /// <summary>
        /// Same ladder as GetBandwidthUnit, but it raises the shared dCurrent_Level in place.
        /// Calling it on several lists therefore leaves a scale that fits all of them, starting
        /// from the 2 set at the top of each tick.
        /// </summary>
        private void CheckBandwidthUnit(List<long> lTempValue)
        {
            for (int i = 0; i < lTempValue.Count(); i++)
            {
                if (dCurrent_Level <= 2 && lTempValue[i] < 2000000)
                { dCurrent_Level = 2.0; }
                else if (dCurrent_Level <= 10 && lTempValue[i] < 10000000)
                { dCurrent_Level = 10.0; }
                else if (dCurrent_Level <= 25 && lTempValue[i] < 25000000)
                { dCurrent_Level = 25.0; }
                else if (dCurrent_Level <= 50 && lTempValue[i] < 50000000)
                { dCurrent_Level = 50.0; }
                else if (dCurrent_Level <= 100 && lTempValue[i] < 100000000)
                { dCurrent_Level = 100.0; }
                else if (dCurrent_Level <= 250 && lTempValue[i] < 250000000)
                { dCurrent_Level = 250.0; }
                else if (dCurrent_Level <= 500 && lTempValue[i] < 500000000)
                { dCurrent_Level = 500.0; }
                else if (dCurrent_Level <= 1000 && lTempValue[i] < 1000000000)
                { dCurrent_Level = 1000.0; }
                else if (dCurrent_Level <= 2500 && lTempValue[i] < 2500000000)
                { dCurrent_Level = 2500.0; }
                else if (dCurrent_Level <= 5000 && lTempValue[i] < 5000000000)
                { dCurrent_Level = 5000.0; }
                else if (dCurrent_Level <= 10000 && lTempValue[i] < 10000000000)
                { dCurrent_Level = 10000.0; }
                else if (dCurrent_Level <= 20000 && lTempValue[i] < 20000000000)
                { dCurrent_Level = 20000.0; }
                else if (dCurrent_Level <= 40000 && lTempValue[i] < 40000000000)
                { dCurrent_Level = 40000.0; }
                else
                { dCurrent_Level = 100000; }
            }
        }

        /// <summary>
        /// Builds a path from a newest-first list for a graph of the given size, spacing samples
        /// width/60 apart from the right edge. With width 1020 each step is 17, so sample 0 sits at
        /// x 1020 and sample 59 at x 17. A sample v is drawn at y = height - height * v / (level *
        /// 1,000,000); at level 2 and height 496, v = 1,000,000 gives y 248.
        /// </summary>
        public string sCreateGraphicPathData(List<long> lTempValue, string sBeginX, string sBeginY, double _dCurrent_Level, double _witdh, double _height)
        {
            // With a non-empty list this starting move is replaced at i = 0, so it survives only
            // when the list is empty.
            String sTempValue = "M " + sBeginX + " " + sBeginY;
            // The en-US culture writes numbers with a dot as the decimal separator, which the path
            // syntax needs whatever the user's locale.
            IFormatProvider culture = CultureInfo.CreateSpecificCulture("en-US");

            double count = _witdh / 60;

            for (int i = 0; i < lTempValue.Count(); i++)
            {

                if (i == 0)
                {
                    double temp = _height - _height / (_dCurrent_Level * 1000000) * lTempValue[i];
                    // The first sample starts the figure with a move, discarding the initial text.
                    sTempValue = " M " + (_witdh - i * count).ToString(culture) + " " + temp.ToString(culture);
                }
                else if (lTempValue[i] >= 0)
                {
                    double temp = _height - _height / (_dCurrent_Level * 1000000) * lTempValue[i];
                    sTempValue += " L " + (_witdh - i * count).ToString(culture) + " " + temp.ToString(culture);
                }
                else
                {
                    // Placeholder samples drop the line to the bottom edge. When the last sample
                    // is a placeholder, the line runs to its computed height (just below the edge
                    // for -1) and then one step further left.
                    if (i == lTempValue.Count() - 1)
                    {
                        double temp = _height - _height / (_dCurrent_Level * 1000000) * lTempValue[i];
                        sTempValue += " L " + (_witdh - i * count).ToString(culture) + " " + temp.ToString(culture);
                        sTempValue += " L " + (_witdh - lTempValue.Count() * count).ToString(culture) + " " + temp.ToString(culture);
                    }
                    else
                    {
                        sTempValue += " L " + (_witdh - i * count).ToString(culture) + " " + _height.ToString();
                    }

                }
            }
            return sTempValue;
        }

        /// <summary>
        /// Builds the app graph path on a fixed canvas. It starts at (1771, 745) and puts sample i
        /// at x = 1741 - 17.41 * i, so sample 100 reaches x 0 and older samples fall left of it; v
        /// is plotted at y = 745 - 745 * v / (dCurrent_Level * 1,000,000). Placeholders drop to
        /// 745, and a last segment returns to 745 one step past the oldest sample. The result goes
        /// to sPath_tx when bDownload is false and to sPath_rx otherwise, while sPath keeps the
        /// last path built.
        /// </summary>
        private void CreateGraphicPathData(List<long> lTempValue, bool bDownload = true)
        {
            IFormatProvider culture = CultureInfo.CreateSpecificCulture("en-US");

            sPath = "M 1771 745";

            for (int i = 0; i < lTempValue.Count(); i++)
            {

                if (i == 0)
                {
                    double temp = 745 - 745 / (dCurrent_Level * 1000000) * lTempValue[i];
                    sPath += " L " + (1741 - i * 17.41).ToString(culture) + " " + temp.ToString(culture);
                }
                else if (lTempValue[i] >= 0)
                {
                    double temp = 745 - 745 / (dCurrent_Level * 1000000) * lTempValue[i];
                    sPath += " L " + (1741 - i * 17.41).ToString(culture) + " " + temp.ToString(culture);
                }
                else
                {
                    sPath += " L " + (1741 - i * 17.41).ToString(culture) + " 745";
                }
            }
            sPath += " L " + (1741 - lTempValue.Count() * 17.41).ToString(culture) + " 745";
            if (bDownload == false)
            {
                sPath_tx = sPath;
            }
            else
            {
                sPath_rx = sPath;
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke from OnTimedEvent. It writes the axis labels,
        /// rebuilds the app list, then replaces the graph paths and the real-time traffic figures.
        /// </summary>
        private void UpdateGraphicPathUI()
        {
            if (Cv_Application_Usage.IsVisible)
            {
                // The eleven labels run from full scale down to 0 in tenths. For example, level 25
                // gives 25.0, 22.5, 20.0 and so on down to 2.5 and 0.0 in Mbps, and level 5000
                // with unit 0.001 gives 5.0, 4.5 and so on down to 0.0 in Gbps.
                if (dCurrent_Level <= 1)
                {
                    tk_Per_App_Level_0.Text = dCurrent_Level.ToString("N4");
                    tk_Per_App_Level_1.Text = ((dCurrent_Level / 10) * 9).ToString("N4");
                    tk_Per_App_Level_2.Text = ((dCurrent_Level / 10) * 8).ToString("N4");
                    tk_Per_App_Level_3.Text = ((dCurrent_Level / 10) * 7).ToString("N4");
                    tk_Per_App_Level_4.Text = ((dCurrent_Level / 10) * 6).ToString("N4");
                    tk_Per_App_Level_5.Text = ((dCurrent_Level / 10) * 5).ToString("N4");
                    tk_Per_App_Level_6.Text = ((dCurrent_Level / 10) * 4).ToString("N4");
                    tk_Per_App_Level_7.Text = ((dCurrent_Level / 10) * 3).ToString("N4");
                    tk_Per_App_Level_8.Text = ((dCurrent_Level / 10) * 2).ToString("N4");
                    tk_Per_App_Level_9.Text = ((dCurrent_Level / 10) * 1).ToString("N4");
                    tk_Per_App_Level_10.Text = (0.0).ToString("N4");
                    tk_ThroughputUnit.Text = "Kbps";
                }
                else if(dCurrent_Level > 1 && dCurrent_Level < 1000)
                {
                    dCurrent_Unit = 1;
                    tk_Per_App_Level_0.Text = (dCurrent_Level * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_1.Text = ((dCurrent_Level / 10) * 9 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_2.Text = ((dCurrent_Level / 10) * 8 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_3.Text = ((dCurrent_Level / 10) * 7 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_4.Text = ((dCurrent_Level / 10) * 6 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_5.Text = ((dCurrent_Level / 10) * 5 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_6.Text = ((dCurrent_Level / 10) * 4 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_7.Text = ((dCurrent_Level / 10) * 3 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_8.Text = ((dCurrent_Level / 10) * 2 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_9.Text = ((dCurrent_Level / 10) * 1 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_10.Text = (0.0).ToString("N1");
                    tk_ThroughputUnit.Text = "Mbps";
                }
                else
                {
                    dCurrent_Unit = 0.001;
                    tk_Per_App_Level_0.Text = (dCurrent_Level * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_1.Text = ((dCurrent_Level / 10) * 9 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_2.Text = ((dCurrent_Level / 10) * 8 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_3.Text = ((dCurrent_Level / 10) * 7 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_4.Text = ((dCurrent_Level / 10) * 6 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_5.Text = ((dCurrent_Level / 10) * 5 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_6.Text = ((dCurrent_Level / 10) * 4 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_7.Text = ((dCurrent_Level / 10) * 3 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_8.Text = ((dCurrent_Level / 10) * 2 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_9.Text = ((dCurrent_Level / 10) * 1 * dCurrent_Unit).ToString("N1");
                    tk_Per_App_Level_10.Text = (0.0).ToString("N1");
                    tk_ThroughputUnit.Text = "Gbps";
                }
                
                // The button list is rebuilt from scratch every second, one child per
                // paired-history entry, with the button at iCurrent_TxRx_Index checked. Each child
                // receives its index and Per_App_Handler as its callback.
                Cv_Per_App_List.Children.Clear();

                List<string> lTemp = new List<string>();

                try
                {
                    for (int i = 0; i < dApp_txrx.Count(); i++)
                    {
                        UC_Performance_nor_Child _UC_Performance_nor_Child = new UC_Performance_nor_Child(i, 102, Per_App_Handler, "Per_App", ThisMainWindow);
                        _UC_Performance_nor_Child.bt_Per_App_Item.Content = dApp_txrx.ElementAt(i).Key;
                        _UC_Performance_nor_Child.bt_Per_App_Item.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, dApp_txrx.ElementAt(i).Key);

                        if (i == iCurrent_TxRx_Index)
                        {
                            _UC_Performance_nor_Child.bt_Per_App_Item.IsChecked = true;

                        }
                        Cv_Per_App_List.Children.Add(_UC_Performance_nor_Child);
                        lTemp.Add(dApp_txrx.ElementAt(i).Key);
                    }
                    // A Canvas does not size itself to its children, so the height is set to count
                    // × 102; five apps give 510.
                    Cv_Per_App_List.Height = lTemp.Count() * 102;
                }
                catch (Exception)
                {
                    // If building the list throws, the method returns before the graph and traffic
                    // figures are updated.
                    return;
                }
            }
            Cv_App_Graphic.Children.Clear();
            Path _Path_tx = new Path();
            Path _Path_rx = new Path();
            Path _Path_TxRx = new Path();

            // The two paths that get added to the canvas are raised to z-index 999 so they draw
            // above its other children.
            Panel.SetZIndex(_Path_rx, 999);
            Panel.SetZIndex(_Path_TxRx, 999);

            // update mask color
            if (Cv_Application_Usage.IsVisible)
            {
                _Path_tx.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_App_Color");
                _Path_rx.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_Total_Upload_Color");
                _Path_TxRx.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_App_Color");
            }
            else if (Cv_Total_Usage.IsVisible)
            {
                _Path_tx.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_Total_Color");
            }
            // upadte UI
            _Path_tx.StrokeThickness = 5;
            _Path_rx.StrokeThickness = 5;
            _Path_TxRx.StrokeThickness = 5;
            // _Path_tx is parsed from sPath, _Path_rx from sPath_tx and _Path_TxRx from sPath_rx.
            // A parse failure is swallowed and leaves the paths after it without data.
            try
            {
                _Path_tx.Data = Geometry.Parse(sPath);
                _Path_rx.Data = Geometry.Parse(sPath_tx);
                _Path_TxRx.Data = Geometry.Parse(sPath_rx);
            }
            catch { }
            _Path_tx.Margin = new Thickness(10, 0, 0, 0);
            _Path_rx.Margin = new Thickness(10, 0, 0, 0);
            _Path_TxRx.Margin = new Thickness(10, 0, 0, 0);
            // Only the two paths built from sPath_tx and sPath_rx are placed on the canvas, and
            // only in the application view.
            if (Cv_Application_Usage.IsVisible)
            {
                Cv_App_Graphic.Children.Add(_Path_rx);
                Cv_App_Graphic.Children.Add(_Path_TxRx);
            }

            // The real-time figures show slot 0 of the selected paired history; the bounds check
            // keeps the index inside the current dictionary.
            if(dApp_txrx.Count > 0 &&  iCurrent_TxRx_Index < dApp_txrx.Count)
            {
                ThisMainWindow._UC_EntryInterface.showRealTimeTraffic(dApp_txrx.ElementAt(iCurrent_TxRx_Index).Value[0].Total_Tx, tb_traffic_upload_value, tb_traffic_upload_unit);
                ThisMainWindow._UC_EntryInterface.showRealTimeTraffic(dApp_txrx.ElementAt(iCurrent_TxRx_Index).Value[0].Total_Rx, tb_traffic_download_value, tb_traffic_download_unit);
            }
        }

        /// <summary>
        /// Called by an app button, with that button's index passed as the sender and cast to int.
        /// The timer and the registry flag are turned off while the selection changes and back on
        /// afterwards. The canvas is cleared so the old app's curves vanish until the next tick
        /// redraws. An index at or beyond the list size leaves the selection unchanged.
        /// </summary>
        private void Per_App_Handler(object sender, EventArgs e)
        {
            // stop refresh
            RegistryWriteValue(RegistryHive.LocalMachine,
                    "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\LAN Manager",
                    "LanTask", "0",
                    RegistryValueKind.String,
                    RegistryView.Registry32);
            AppTimer.Enabled = false;
            bsocket = false;
            Cv_App_Graphic.Children.Clear();

            if (dApp_txrx.Count() > (int)sender)
            {
                iCurrent_TxRx_Index = (int)sender;
                sCurrent_TxRx_App = dApp_txrx.ElementAt(iCurrent_TxRx_Index).Key;
            }

            // restart refresh
            RegistryWriteValue(RegistryHive.LocalMachine,
                    "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\LAN Manager",
                    "LanTask", "1",
                     RegistryValueKind.String,
                    RegistryView.Registry32);
            AppTimer.Enabled = true;
            bsocket = true;
        }

        /// <summary>
        /// Runs on show, from IsVisibleChanged or the entry interface event. It marks the page
        /// active, starts the timer and writes LanTask 1.
        /// </summary>
        private void Animation_Handler(object sender, EventArgs e)
        {
            bPageActive = true;            
            // restart refresh
            AppTimer.Enabled = true;
            bsocket = true;
            RegistryWriteValue(RegistryHive.LocalMachine,
                    "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\LAN Manager",
                    "LanTask", "1",
                     RegistryValueKind.String,
                    RegistryView.Registry32);
        }

        /// <summary>
        /// Called when the page hides. It sets LanTask to 0 and has the next timer tick clear the
        /// per-app and total histories so the next visit starts empty. dApp_txrx and the dashboard lists are kept.
        /// The timer is not stopped here.
        /// </summary>
        private void Initialize_Handler(object sender, EventArgs e)
        {
            bsocket = false;
            RegistryWriteValue(RegistryHive.LocalMachine,
                    "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\LAN Manager",
                    "LanTask", "0",
                     RegistryValueKind.String,
                    RegistryView.Registry32);
            // Controls are cleared here at once because they belong to the UI thread, unlike the
            // histories.
            Cv_Per_App_List.Children.Clear();
            bClearHistory = true;
            Cv_App_Graphic.Children.Clear();
            bPageActive = false;
        }

        /// <summary>
        /// Switches between the application and total views. Both canvases are hidden first, then
        /// the one whose button is checked is shown and a usage action is reported; with neither
        /// checked, both stay hidden. The graph is cleared so the next tick draws into the new
        /// view.
        /// </summary>
        private void bt_Per_Click(object sender, RoutedEventArgs e)
        {
            Cv_App_Graphic.Children.Clear();

            Cv_Application_Usage.Visibility = Visibility.Hidden;
            Cv_Total_Usage.Visibility = Visibility.Hidden;

            if (bt_Per_Usage.IsChecked == true)
            {
                Cv_Application_Usage.Visibility = Visibility.Visible;
                DataCenter.SendToActionData("Lan Manager_Usage_Application_Click");
            }
            else if (bt_Per_Total_Usage.IsChecked == true)
            {
                Cv_Total_Usage.Visibility = Visibility.Visible;
                DataCenter.SendToActionData("Lan Manager_Usage_Total_Click");
            }
        }

        /// <summary>
        /// Clears all four direction flags, then sets the app upload or app download flag from
        /// whichever button is checked; the two total flags always end false here.
        /// </summary>
        private void bt_Upload_Download_Click(object sender, RoutedEventArgs e)
        {
            bApp_Upload = false;
            bApp_Download = false;
            bTotal_Upload = false;
            bTotal_Download = false;
            if (bt_App_Upload.IsChecked == true)
            {
                bApp_Upload = true;
            }
            else if (bt_App_Download.IsChecked == true)
            {
                bApp_Download = true;
            }
        }

        /// <summary>
        /// Closing returns the entry interface to sub-page 0 and hides the pop-up mask.
        /// </summary>
        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._LanManager._UC_EntryInterface.UpdateSubPage(0);
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            return;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The window close is cancelled and the view returns to sub-page 0, so the control
            // stays alive for reuse.
            e.Cancel = true;
            DataCenter._LanManager._UC_EntryInterface.UpdateSubPage(0);
            return;
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            // Visibility drives the refresh: becoming visible runs Animation_Handler and sets the
            // close button's automation name from two string resources, while hiding runs
            // Initialize_Handler.
            Boolean visible = (Boolean)e.NewValue;

            if (visible == true)
            {
                Animation_Handler(new Object(), new EventArgs());

                bt_Pop_Close.SetValue(System.Windows.Automation.AutomationProperties.NameProperty,
                    (string)this.FindResource("Str_ti_Exit")+" "+(string)this.FindResource("Str_bt_Performance"));
            }
            else
            {
                Initialize_Handler(new Object(), new EventArgs());
            }
        }

        /// <summary>
        /// Opens the base key of the hive in the given view (32-bit by default), opens or creates
        /// the sub-key path, and sets the value with the given kind. Any exception, such as one
        /// from missing rights to write the hive, is swallowed, so callers cannot tell whether the
        /// write happened.
        /// </summary>
        public static void RegistryWriteValue(RegistryHive hKey,
               string sRegPath,
               string sValueName,
               object sResult,
               RegistryValueKind valueKind,
               RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey key;

                key = RegistryKey.OpenBaseKey
                (hKey, hKeyView);
                key = key.CreateSubKey(sRegPath);

                if (key != null)
                {
                    key.SetValue(sValueName, sResult, valueKind);
                }
            }
            catch (Exception)
            { 
            }
        }


        /// <summary>
        /// Parameterless delegate used for the synchronous Dispatcher.Invoke in OnTimedEvent.
        /// </summary>
        private delegate void TimerDispatcherDelegate();

        /// <summary>
        /// Lets the inner list scroll while it can still move in the wheel's direction. At its top
        /// or bottom, the wheel is passed to the nearest enclosing ScrollViewer, shifted by a third
        /// of the delta: a notch of -120 moves the parent down by 40. The event is not marked
        /// handled.
        /// </summary>
        private void sv_per_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer _sender = sender as ScrollViewer;
                if (_sender != null)
                {
                    double currentVerticalOffset = _sender.VerticalOffset;
                    double scrollableHeight = _sender.ScrollableHeight;
                    // A delta of 0 counts as neither direction, so it falls through to the parent
                    // with no movement.
                    bool scrollDown = e.Delta < 0;
                    bool scrollUp = e.Delta > 0;

                    //禁掉ScrollViewer的滚轮事件
                    if ((scrollDown && (currentVerticalOffset < scrollableHeight)) ||
                        (scrollUp && (currentVerticalOffset > 0)))
                        return;

                    //然后把这个OnMouseWheel事件转发到父级ScrollViewer
                    ScrollViewer parentScroll = FindParent<ScrollViewer>(_sender);
                    if (parentScroll != null)
                        parentScroll.ScrollToVerticalOffset(parentScroll.VerticalOffset - e.Delta / 3);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with their stack trace instead of being raised.
                Log.LibLogWriter("sv_wifiAnalysis_PreviewMouseWheel:" + ex.StackTrace, false);
            }
        }

        /// <summary>
        /// Walks up the visual tree one parent at a time, recursively, and returns the first
        /// ancestor of type T. The child itself is never returned, and reaching the root yields
        /// null. Exceptions are logged and also yield null.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                //检查元素是否为null
                if (parentObject == null) return null;

                //检查父级类型
                T parent = parentObject as T;
                if (parent != null)
                    return parent;
                else
                    return FindParent<T>(parentObject);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("FindParent:" + ex.StackTrace, true);
                return null;
            }

        }
    }
}
