/*
 * Runs a performance page with three views: a top-five ranking of programs by their share of total
 * rx+tx, a per-program traffic graph and a total traffic graph. Showing the page ranks the
 * programs, plays grow animations and starts a one-second timer. Hiding it stops the timer, plays
 * shrink animations and flags the histories for clearing. Each tick runs on the timer's thread: it
 * shifts every history by one slot, adds the latest per-program sample to the newest slot, drops
 * idle programs, picks a scale and builds a path string for the visible graph. The tick then calls
 * UpdateGraphicPathUI synchronously through the Dispatcher, which redraws the axis labels, the
 * program list and the path on the UI thread.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Windows.Automation;
using static ALRODEX_Manager.DataCenter;
using static ALRODEX_Manager.UC_Performance_Page;
using System.Windows.Input;
using cfos_obj;

namespace ALRODEX_Manager
{
    /// <summary>
    /// UC_Performance_Page.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Performance_Page : UserControl
    {
        /// <summary>
        /// Supplies the transmission data, the stroke colour resources and the show/hide events
        /// this page subscribes to.
        /// </summary>
        private UC_EntryInterface_cfos ThisMainWindow = null;
        /// <summary>
        /// Set on show and cleared on hide. While it is false a tick gets an empty sample set, so
        /// the histories only shift and age out.
        /// </summary>
        private bool bPageActive = false;
        /// <summary>
        /// Written on the UI thread when the page hides, then read and reset on the timer thread,
        /// hence volatile.
        /// </summary>
        private volatile bool bClearHistory = false;
        /// <summary>
        /// Raises OnTimedEvent every second on a thread-pool thread, not the UI thread. It is
        /// created disabled and started by the show handler; Per_App_Handler disables it and
        /// enables it again around a selection change.
        /// </summary>
        private System.Timers.Timer AppTimer = null;
        private delegate void TimerDispatcherDelegate();

        /// <summary>
        /// One slot per top-five rank. UpdateTop5ApplicationUI fills the grow and shrink animations
        /// for as many programs as exist, and the show and hide handlers play them, skipping null
        /// slots.
        /// </summary>
        private DoubleAnimation[] daRt_Top_Start = new DoubleAnimation[5];
        private ThicknessAnimation[] dalb_Per_Top_Value_Start = new ThicknessAnimation[5];
        private DoubleAnimation[] daRt_Top_End = new DoubleAnimation[5];
        private ThicknessAnimation[] dalb_Per_Top_Value_End = new ThicknessAnimation[5];

        #region < Per_Usage >
        /// <summary>
        /// Maps a program name to its history of samples scaled by 8, newest at index 0 and at most
        /// 120 entries.
        /// </summary>
        private Dictionary<string, List<long>> dApp_tx = new Dictionary<string, List<long>>();
        private Dictionary<string, List<long>> dApp_rx = new Dictionary<string, List<long>>();
        /// <summary>
        /// The selected program in each direction is kept by name, so the selection survives
        /// pruning that shifts dictionary positions.
        /// </summary>
        private string sCurrent_Tx_App = "";
        private string sCurrent_Rx_App = "";
        /// <summary>
        /// Position of the selected program. It is recomputed every tick from the name and falls
        /// back to 0 when the name is gone.
        /// </summary>
        private int iCurrent_Tx_Index = 0;
        private int iCurrent_Rx_Index = 0;
        /// <summary>
        /// Path markup that is built on the timer thread and parsed on the UI thread in
        /// UpdateGraphicPathUI.
        /// </summary>
        private string sPath = "";
        /// <summary>
        /// Top of the graph's vertical scale, in millions of sample units. It is reset to 2 each
        /// tick and raised by CheckBandwidthUnit.
        /// </summary>
        private double dCurrent_Level = 2;
        #endregion

        #region < Total_Usage >
        /// <summary>
        /// Per-tick sums over all programs, newest first, capped at 120 entries like the
        /// per-program histories.
        /// </summary>
        private List<long> lTotal_tx = new List<long>();
        private List<long> lTotal_rx = new List<long>();
        #endregion

        /// <summary>
        /// Direction chosen for each view, set by bt_Upload_Download_Click. When both flags of a
        /// view are false, no path data is built for that view.
        /// </summary>
        private bool bApp_Upload = false;
        private bool bApp_Download = true;
        private bool bTotal_Upload = false;
        private bool bTotal_Download = true;
        public UC_Performance_Page(UC_EntryInterface_cfos _MainWindow)
        {
            InitializeComponent();

            ThisMainWindow = _MainWindow;
            ThisMainWindow.Rectangle_Animation_Handler += Rectangle_Animation_Handler;
            ThisMainWindow.Rectangle_Initialize_Handler += Rectangle_Initialize_Handler;

            // The timer is only created here; nothing starts it until the page is shown.
            AppTimer = new System.Timers.Timer(1000);
            AppTimer.Elapsed += OnTimedEvent;
            AppTimer.Interval = 1000;
        }
        
        private void UpdateTop5ApplicationUI()
        {
            // Refreshing first makes the ranking and dTransTotalData reflect the latest totals.
            ThisMainWindow.c_trans_data.refresh_transmission_all_data();
            long lTotal = 0;
            if (ThisMainWindow.c_trans_data.dTransTotalData.Count() > 0)
            {
                // The denominator is rx+tx of the first total entry, and each program's share
                // below is its own rx+tx divided by it.
                lTotal = ThisMainWindow.c_trans_data.dTransTotalData.ElementAt(0).Value.rx + ThisMainWindow.c_trans_data.dTransTotalData.ElementAt(0).Value.tx;
                // Orders programs by combined traffic, largest first. The loop stops at five, so
                // any further programs get no slot.
                var result = ThisMainWindow.c_trans_data.dTransProgramData.OrderByDescending(pair => pair.Value.rx + pair.Value.tx);
                for (int i = 0; i < result.Count(); i++)
                {
                    if(i == 5)
                    {
                        break;
                    }
                    // Example: a program with 300 out of a 1200 total gives 0.25, which the "P"
                    // format shows as a percentage.
                    double dValue = 1.0 * (result.ElementAt(i).Value.rx + result.ElementAt(i).Value.tx) / lTotal;
                    if (i == 0)
                    {
                        tk_Per_Top_0.Text = "1. " + result.ElementAt(i).Key;
                        tk_Per_Top_0_Value.Text = dValue.ToString("P");
                    }
                    else if(i == 1)
                    {
                        tk_Per_Top_1.Text = "2. " + result.ElementAt(i).Key;
                        tk_Per_Top_1_Value.Text = dValue.ToString("P");
                    }
                    else if(i == 2)
                    {
                        tk_Per_Top_2.Text = "3. " + result.ElementAt(i).Key;
                        tk_Per_Top_2_Value.Text = dValue.ToString("P");
                    }
                    else if (i == 3)
                    {
                        tk_Per_Top_3.Text = "4. " + result.ElementAt(i).Key;
                        tk_Per_Top_3_Value.Text = dValue.ToString("P");
                    }
                    else if (i == 4)
                    {
                        tk_Per_Top_4.Text = "5. " + result.ElementAt(i).Key;
                        tk_Per_Top_4_Value.Text = dValue.ToString("P");
                    }
                    // A bar reaches 1880 units wide at 100 percent, so 0.25 gives 470. The value
                    // label slides to a left margin of dWidth + 15, here 485, at top 20 + i * 150,
                    // e.g. 320 for the third rank.
                    double dWidth = 1880 * dValue;
                    daRt_Top_Start[i] = new DoubleAnimation();
                    daRt_Top_Start[i].From = 0;
                    daRt_Top_Start[i].To = dWidth;
                    daRt_Top_Start[i].Duration = new Duration(TimeSpan.FromSeconds(0.5));
                    daRt_Top_Start[i].AutoReverse = false;

                    dalb_Per_Top_Value_Start[i] = new ThicknessAnimation();
                    dalb_Per_Top_Value_Start[i].From = new Thickness(15, 20 + i * 150, 0, 0);
                    dalb_Per_Top_Value_Start[i].To = new Thickness(dWidth + 15, 20 + i * 150, 0, 0);
                    dalb_Per_Top_Value_Start[i].Duration = new Duration(TimeSpan.FromSeconds(0.5));
                    dalb_Per_Top_Value_Start[i].AutoReverse = false;

                    // The shrink animations run back from the same width and are kept until the
                    // page hides.
                    daRt_Top_End[i] = new DoubleAnimation();
                    daRt_Top_End[i].From = dWidth;
                    daRt_Top_End[i].To = 0;
                    daRt_Top_End[i].Duration = new Duration(TimeSpan.FromSeconds(0.5));
                    daRt_Top_End[i].AutoReverse = false;

                    dalb_Per_Top_Value_End[i] = new ThicknessAnimation();
                    dalb_Per_Top_Value_End[i].From = new Thickness(dWidth + 15, 20 + i * 150, 0, 0);
                    dalb_Per_Top_Value_End[i].To = new Thickness(15, 20 + i * 150, 0, 0);
                    dalb_Per_Top_Value_End[i].Duration = new Duration(TimeSpan.FromSeconds(0.5));
                    dalb_Per_Top_Value_End[i].AutoReverse = false;
                }
            }  
        }

        private void OnTimedEvent(object sender, EventArgs e)
        {
            // Histories are cleared here, on the timer thread, so they never change mid-tick.
            if (bClearHistory)
            {
                bClearHistory = false;
                dApp_tx.Clear();
                dApp_rx.Clear();
                this.lTotal_tx.Clear();
                this.lTotal_rx.Clear();
            }
            // The scale restarts at its lowest step every tick, so it can shrink again once large
            // samples age out of the 120-slot window.
            dCurrent_Level = 2;
            for (int i = 0; i < dApp_tx.Count(); i++)
            {
                // Each history gets a new newest slot holding -1 before this tick's samples are
                // added. A program that does not report keeps the -1. Removing index 120 keeps at
                // most 120 entries.
                dApp_tx.ElementAt(i).Value.Insert(0, -1);
                if (dApp_tx.ElementAt(i).Value.Count() > 120)
                {
                    dApp_tx.ElementAt(i).Value.RemoveAt(120);
                }
            }

            for (int i = 0; i < dApp_rx.Count(); i++)
            {
                dApp_rx.ElementAt(i).Value.Insert(0, -1);
                if (dApp_rx.ElementAt(i).Value.Count() > 120)
                {
                    dApp_rx.ElementAt(i).Value.RemoveAt(120);
                }
            }

            // Stays empty when the page is inactive, so the loop below adds nothing.
            Dictionary<string, cfos_transmission_data.t_data> dTempTransData = new Dictionary<string, cfos_transmission_data.t_data>();
            if (bPageActive)
            {
                dTempTransData = ThisMainWindow.c_trans_data.get_transmission_data();
            }
            long lTotal_tx = 0;
            long lTotal_rx = 0;

            for (int i = 0; i < dTempTransData.Count(); i++)
            {
                if (!dApp_tx.ContainsKey(dTempTransData.ElementAt(i).Key))
                {
                    List<long> listDataTemp = new List<long>();
                    // A new program's list starts with just this one sample and no -1 placeholder,
                    // so it is shorter than older histories.
                    listDataTemp.Insert(0, dTempTransData.ElementAt(i).Value.tx * 8);
                    dApp_tx.Add(dTempTransData.ElementAt(i).Key, listDataTemp);
                }
                else
                {
                    List<long> listDataTemp = dApp_tx[dTempTransData.ElementAt(i).Key];
                    // Slot 0 already holds the -1 placeholder inserted above, so the stored value
                    // is tx * 8 - 1; for example, tx 1000 stores 7999.
                    listDataTemp[0] = listDataTemp[0] + dTempTransData.ElementAt(i).Value.tx * 8;
                }
                // The total adds the scaled samples without any placeholder, so it is the plain
                // sum of tx * 8 over the reported programs.
                lTotal_tx = lTotal_tx + dTempTransData.ElementAt(i).Value.tx * 8;

                if (!dApp_rx.ContainsKey(dTempTransData.ElementAt(i).Key))
                {
                    List<long> listDataTemp = new List<long>();
                    listDataTemp.Insert(0, dTempTransData.ElementAt(i).Value.rx * 8);
                    dApp_rx.Add(dTempTransData.ElementAt(i).Key, listDataTemp);
                }
                else
                {
                    List<long> listDataTemp = dApp_rx[dTempTransData.ElementAt(i).Key];
                    listDataTemp[0] = listDataTemp[0] + dTempTransData.ElementAt(i).Value.rx * 8;
                }
                lTotal_rx = lTotal_rx + dTempTransData.ElementAt(i).Value.rx * 8;
            }

            // The totals get a new entry on every tick, which is 0 while the page is inactive.
            this.lTotal_tx.Insert(0, lTotal_tx);
            if (this.lTotal_tx.Count() > 120)
            {
                this.lTotal_tx.RemoveAt(120);
            }

            this.lTotal_rx.Insert(0, lTotal_rx);
            if (this.lTotal_rx.Count() > 120)
            {
                this.lTotal_rx.RemoveAt(120);
            }

            // Drops a program whose history sums to 0 or less. Example: a program first seen with
            // tx 1 stores 8, and after eight silent ticks the eight -1 slots bring the sum to 0,
            // so it is removed. The loop counts down because each removal shortens the dictionary.
            for (int i = dApp_tx.Count() - 1; i >= 0; i--)
            {
                long lTempTotal = 0;
                for (int j = 0; j < dApp_tx.ElementAt(i).Value.Count(); j++)
                {
                    lTempTotal = lTempTotal + dApp_tx.ElementAt(i).Value[j];
                }

                if (lTempTotal <= 0)
                {
                    dApp_tx.Remove(dApp_tx.ElementAt(i).Key);
                }
            }

            for (int i = dApp_rx.Count() - 1; i >= 0; i--)
            {
                long lTempTotal = 0;
                for (int j = 0; j < dApp_rx.ElementAt(i).Value.Count(); j++)
                {
                    lTempTotal = lTempTotal + dApp_rx.ElementAt(i).Value[j];
                }

                if (lTempTotal <= 0)
                {
                    dApp_rx.Remove(dApp_rx.ElementAt(i).Key);
                }
            }

            // The selection is found again by name. If the selected program was pruned, the index
            // stays 0 and the first entry becomes the selection below.
            iCurrent_Tx_Index = 0;
            iCurrent_Rx_Index = 0;
            for (int i = 0; i < dApp_tx.Count(); i++)
            {
                if (sCurrent_Tx_App == dApp_tx.ElementAt(i).Key)
                {
                    iCurrent_Tx_Index = i;
                }
            }

            for (int i = 0; i < dApp_rx.Count(); i++)
            {
                if (sCurrent_Rx_App == dApp_rx.ElementAt(i).Key)
                {
                    iCurrent_Rx_Index = i;
                }
            }

            sPath = "";
            // IsVisible belongs to UI elements, so this timer thread reads it through the
            // Dispatcher.
            bool bAppVisible = (bool)Dispatcher.Invoke(new Func<bool>(() => Cv_Application_Usage.IsVisible));
            bool bTotalVisible = (bool)Dispatcher.Invoke(new Func<bool>(() => Cv_Total_Usage.IsVisible));
            // Only the visible graph's data is prepared, and the application view is checked
            // first.
            if (bAppVisible)
            {
                if (bApp_Upload)
                {
                    if (dApp_tx.Count() > 0)
                    {
                        // Storing the key makes a fallback to index 0 the new selection on later
                        // ticks.
                        sCurrent_Tx_App = dApp_tx.ElementAt(iCurrent_Tx_Index).Key;
                        // The scale must be chosen before the path is built, because the path
                        // divides by it.
                        CheckBandwidthUnit(dApp_tx.ElementAt(iCurrent_Tx_Index).Value);
                        CreateGraphicPathData(dApp_tx.ElementAt(iCurrent_Tx_Index).Value);
                    }
                }
                else if (bApp_Download)
                {
                    if (dApp_rx.Count() > 0)
                    {
                        sCurrent_Rx_App = dApp_rx.ElementAt(iCurrent_Rx_Index).Key;
                        CheckBandwidthUnit(dApp_rx.ElementAt(iCurrent_Rx_Index).Value);
                        CreateGraphicPathData(dApp_rx.ElementAt(iCurrent_Rx_Index).Value);
                    }
                }
            }
            else if (bTotalVisible)
            {
                if (bTotal_Upload)
                {
                    CheckBandwidthUnit(this.lTotal_tx);
                    CreateGraphicPathData(this.lTotal_tx);
                }
                else if (bTotal_Download)
                {
                    CheckBandwidthUnit(this.lTotal_rx);
                    CreateGraphicPathData(this.lTotal_rx);
                }
            }

            // Invoke blocks until the UI update finishes, so this thread does not change sPath,
            // dCurrent_Level or the dictionaries while the UI reads them.
            Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(UpdateGraphicPathUI));
        }

        /// <summary>
        /// Walks every sample and moves dCurrent_Level to the smallest step (2, 10, 25 up to 40000,
        /// else 100000) that is at least the current level and whose bound, the step times one
        /// million, lies above the sample. Within one call the level never drops. Example: starting
        /// at 2, the samples 500,000, 12,000,000 and 3,000,000 leave 2, then 25, then 25. Negative
        /// placeholders are below every bound and change nothing.
        /// </summary>
        private void CheckBandwidthUnit(List<long> lTempValue)
        {
            for (int i = 0; i < lTempValue.Count(); i++)
            {
                if (dCurrent_Level <= 2.0 && lTempValue[i] < 2000000)
                {
                    dCurrent_Level = 2.0;
                }
                else if (dCurrent_Level <= 10 && lTempValue[i] < 10000000)
                {
                    dCurrent_Level = 10;
                }
                else if (dCurrent_Level <= 25 && lTempValue[i] < 25000000)
                {
                    dCurrent_Level = 25;
                }
                else if (dCurrent_Level <= 50 && lTempValue[i] < 50000000)
                {
                    dCurrent_Level = 50;
                }
                else if (dCurrent_Level <= 100 && lTempValue[i] < 100000000)
                {
                    dCurrent_Level = 100;
                }
                else if (dCurrent_Level <= 250 && lTempValue[i] < 250000000)
                {
                    dCurrent_Level = 250;
                }
                else if (dCurrent_Level <= 500 && lTempValue[i] < 500000000)
                {
                    dCurrent_Level = 500;
                }
                else if (dCurrent_Level <= 1000 && lTempValue[i] < 1000000000)
                {
                    dCurrent_Level = 1000;
                }
                else if (dCurrent_Level <= 2500 && lTempValue[i] < 2500000000)
                {
                    dCurrent_Level = 2500;
                }
                else if (dCurrent_Level <= 5000 && lTempValue[i] < 5000000000)
                {
                    dCurrent_Level = 5000;
                }
                else if (dCurrent_Level <= 10000 && lTempValue[i] < 10000000000)
                {
                    dCurrent_Level = 10000;
                }
                else if (dCurrent_Level <= 20000 && lTempValue[i] < 20000000000)
                {
                    dCurrent_Level = 20000;
                }
                else if (dCurrent_Level <= 40000 && lTempValue[i] < 40000000000)
                {
                    dCurrent_Level = 40000;
                }
                else
                {
                    dCurrent_Level = 100000;
                }
            }
        }

        /// <summary>
        /// Builds a polyline in path markup. It starts at (0, 745), adds one point per sample at x
        /// = 17.41 * i with y = 745 minus 745 * sample / (level * 1,000,000), and ends on the
        /// baseline, so the newest sample sits leftmost. Example: at level 25, a sample of
        /// 12,500,000 at i = 3 gives roughly the point 52.23 372.5.
        /// </summary>
        private void CreateGraphicPathData(List<long> lTempValue)
        {
            // en-US formatting writes decimals with a point. A comma decimal separator would clash
            // with the path syntax.
            System.IFormatProvider format = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            sPath = "M 0 745";

            for (int i = 0; i < lTempValue.Count(); i++)
            {
                if (i == 0)
                {
                    // The newest slot is plotted even when it is negative, so a -1 placeholder
                    // lands a hair below 745.
                    double dTempY = 745 - (745 / (dCurrent_Level * 1000000) * lTempValue[i]);
                    sPath = sPath + " L " + (1741 / 100.0 * i).ToString(format) + " " + dTempY.ToString(format);
                }
                else if (lTempValue[i] >= 0)
                {
                    double dTempY = 745 - (745 / (dCurrent_Level * 1000000) * lTempValue[i]);
                    sPath = sPath + " L " + (1741 / 100.0 * i).ToString(format) + " " + dTempY.ToString(format);
                }
                else
                {
                    // Older placeholder slots are drawn on the baseline.
                    sPath = sPath + " L " + (1741 / 100.0 * i).ToString(format) + " " + 745;
                }
            }
            // The closing point sits on the baseline one step past the last sample.
            sPath = sPath + " L " + (1741 / 100.0 * lTempValue.Count()).ToString(format) + " " + 745;
        }

        /// <summary>
        /// Runs on the UI thread, called through Dispatcher.Invoke from each tick.
        /// </summary>
        private void UpdateGraphicPathUI()
        {
            if (Cv_Application_Usage.IsVisible)
            {
                // Axis labels run from the level down to 0 in tenths; level 25 gives 25.0, 22.5,
                // 20.0 and so on down to 2.5 and 0.0.
                tk_Per_App_Level_0.Text = dCurrent_Level.ToString("N1");
                tk_Per_App_Level_1.Text = (dCurrent_Level / 10 * 9).ToString("N1");
                tk_Per_App_Level_2.Text = (dCurrent_Level / 10 * 8).ToString("N1");
                tk_Per_App_Level_3.Text = (dCurrent_Level / 10 * 7).ToString("N1");
                tk_Per_App_Level_4.Text = (dCurrent_Level / 10 * 6).ToString("N1");
                tk_Per_App_Level_5.Text = (dCurrent_Level / 10 * 5).ToString("N1");
                tk_Per_App_Level_6.Text = (dCurrent_Level / 10 * 4).ToString("N1");
                tk_Per_App_Level_7.Text = (dCurrent_Level / 10 * 3).ToString("N1");
                tk_Per_App_Level_8.Text = (dCurrent_Level / 10 * 2).ToString("N1");
                tk_Per_App_Level_9.Text = (dCurrent_Level / 10 * 1).ToString("N1");
                tk_Per_App_Level_10.Text = (0).ToString("N1");

                // The program list is rebuilt from scratch every tick. Each child is 102 high, so
                // the canvas height is count * 102, and the child at the current index is
                // pre-checked.
                Cv_Per_App_List.Children.Clear();
                if (bApp_Upload)
                {
                    try
                    {
                        for (int i = 0; i < dApp_tx.Count(); i++)
                        {
                            UC_Performance_Child _Per_App = new UC_Performance_Child(i, 102, Per_App_Handler, "Per_App", ThisMainWindow);
                            _Per_App.bt_Per_App_Item.Content = dApp_tx.ElementAt(i).Key;
                            _Per_App.bt_Per_App_Item.SetValue(AutomationProperties.NameProperty, dApp_tx.ElementAt(i).Key);
                            if (i == iCurrent_Tx_Index)
                            {
                                _Per_App.bt_Per_App_Item.IsChecked = true;
                            }

                            Cv_Per_App_List.Children.Add(_Per_App);
                        }
                        Cv_Per_App_List.Height = dApp_tx.Count() * 102;
                    }
                    catch (Exception)
                    {
                        // Any exception here ends the update early, so no path is drawn on this
                        // tick.
                        return;
                    }
                }
                else if (bApp_Download)
                {
                    try
                    {
                        for (int i = 0; i < dApp_rx.Count(); i++)
                        {
                            UC_Performance_Child _Per_App = new UC_Performance_Child(i, 102, Per_App_Handler, "Per_App", ThisMainWindow);
                            _Per_App.bt_Per_App_Item.Content = dApp_rx.ElementAt(i).Key;
                            _Per_App.bt_Per_App_Item.SetValue(AutomationProperties.NameProperty, dApp_rx.ElementAt(i).Key);
                            if (i == iCurrent_Rx_Index)
                            {
                                _Per_App.bt_Per_App_Item.IsChecked = true;
                            }

                            Cv_Per_App_List.Children.Add(_Per_App);
                        }
                        Cv_Per_App_List.Height = dApp_rx.Count() * 102;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
            else if (Cv_Total_Usage.IsVisible)
            {
                tk_Per_Total_Level_0.Text = dCurrent_Level.ToString("N1");
                tk_Per_Total_Level_1.Text = (dCurrent_Level / 10 * 9).ToString("N1");
                tk_Per_Total_Level_2.Text = (dCurrent_Level / 10 * 8).ToString("N1");
                tk_Per_Total_Level_3.Text = (dCurrent_Level / 10 * 7).ToString("N1");
                tk_Per_Total_Level_4.Text = (dCurrent_Level / 10 * 6).ToString("N1");
                tk_Per_Total_Level_5.Text = (dCurrent_Level / 10 * 5).ToString("N1");
                tk_Per_Total_Level_6.Text = (dCurrent_Level / 10 * 4).ToString("N1");
                tk_Per_Total_Level_7.Text = (dCurrent_Level / 10 * 3).ToString("N1");
                tk_Per_Total_Level_8.Text = (dCurrent_Level / 10 * 2).ToString("N1");
                tk_Per_Total_Level_9.Text = (dCurrent_Level / 10 * 1).ToString("N1");
                tk_Per_Total_Level_10.Text = (0).ToString("N1");
            }

            // Both graphs are cleared, and the new path is added only to the visible one.
            Cv_App_Graphic.Children.Clear();
            Cv_Total_Graphic.Children.Clear();

            System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
            if (Cv_Application_Usage.IsVisible)
            {
                path.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_App_Color");
            }
            else if(Cv_Total_Usage.IsVisible)
            {
                path.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_Total_Color");
            }
            
            path.StrokeThickness = 5;

            try
            {
                // A parse failure is ignored and leaves the path without data.
                path.Data = Geometry.Parse(sPath);
            }
            catch
            { }

            path.Margin = new Thickness(-5, 0, 0, 0);

            if (Cv_Application_Usage.IsVisible)
            {
                Cv_App_Graphic.Children.Add(path);
            }
            else if(Cv_Total_Usage.IsVisible)
            {
                Cv_Total_Graphic.Children.Add(path);
            }
        }

        /// <summary>
        /// Handles a click in the program list. The sender is treated as a position in the
        /// dictionary for the current direction and is used only if that position still exists. The
        /// stored name lets the next tick find the selection again.
        /// </summary>
        private void Per_App_Handler(object sender, EventArgs e)
        {
            AppTimer.Enabled = false;
            // Clearing at once leaves the graph blank until the next tick draws the new selection.
            Cv_App_Graphic.Children.Clear();
            if (bApp_Upload)
            {
                if(dApp_tx.Count() > (int)sender)
                {
                    iCurrent_Tx_Index = (int)sender;
                    sCurrent_Tx_App = dApp_tx.ElementAt(iCurrent_Tx_Index).Key;
                }
            }
            else if (bApp_Download)
            {
                if (dApp_rx.Count() > (int)sender)
                {
                    iCurrent_Rx_Index = (int)sender;
                    sCurrent_Rx_App = dApp_rx.ElementAt(iCurrent_Rx_Index).Key;
                }
            }
            AppTimer.Enabled = true;
        }

        private void Rectangle_Animation_Handler(object sender, System.EventArgs e)
        {
            // The ranking and animations are built first. The page is then marked active and the
            // timer started, so the first tick samples data.
            UpdateTop5ApplicationUI();
            bPageActive = true;
            // Slots beyond the number of programs stay null and are skipped, so those bars are not
            // animated.
            for (int i = 0; i < daRt_Top_Start.Count(); i++)
            {
                if (daRt_Top_Start[i] != null)
                {
                    if (i == 0)
                    {
                        Rt_Top_0.BeginAnimation(Rectangle.WidthProperty, daRt_Top_Start[i]);
                        tk_Per_Top_0_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_Start[i]);
                    }
                    else if (i == 1)
                    {
                        Rt_Top_1.BeginAnimation(Rectangle.WidthProperty, daRt_Top_Start[i]);
                        tk_Per_Top_1_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_Start[i]);
                    }
                    else if (i == 2)
                    {
                        Rt_Top_2.BeginAnimation(Rectangle.WidthProperty, daRt_Top_Start[i]);
                        tk_Per_Top_2_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_Start[i]);
                    }
                    else if (i == 3)
                    {
                        Rt_Top_3.BeginAnimation(Rectangle.WidthProperty, daRt_Top_Start[i]);
                        tk_Per_Top_3_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_Start[i]);
                    }
                    else if (i == 4)
                    {
                        Rt_Top_4.BeginAnimation(Rectangle.WidthProperty, daRt_Top_Start[i]);
                        tk_Per_Top_4_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_Start[i]);
                    }
                }
            }
            AppTimer.Enabled = true;
        }

        /// <summary>
        /// Called when the page is hidden. It stops the timer, has the next tick discard all histories and plays the
        /// shrink animations built on the last show. The arrays are then replaced, so a later hide
        /// without a show plays nothing.
        /// </summary>
        private void Rectangle_Initialize_Handler(object sender, System.EventArgs e)
        {
            AppTimer.Enabled = false;
            Cv_Per_App_List.Children.Clear();
            // The timer is disabled just above, so the clearing happens on the first tick after
            // the next show, before that tick fetches data.
            bClearHistory = true;
            Cv_App_Graphic.Children.Clear();
            Cv_Total_Graphic.Children.Clear();
            // A tick that is already running when this line runs gets an empty sample set.
            bPageActive = false;
            for (int i = 0; i < daRt_Top_End.Count(); i++)
            {
                if (daRt_Top_End[i] != null)
                {
                    if (i == 0)
                    {
                        // The labels go back to rank-only text while the bars shrink.
                        tk_Per_Top_0.Text = "1.";
                        tk_Per_Top_0_Value.Text = "";
                        Rt_Top_0.BeginAnimation(Rectangle.WidthProperty, daRt_Top_End[i]);
                        tk_Per_Top_0_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_End[i]);
                    }
                    else if (i == 1)
                    {
                        tk_Per_Top_1.Text = "2.";
                        tk_Per_Top_1_Value.Text = "";
                        Rt_Top_1.BeginAnimation(Rectangle.WidthProperty, daRt_Top_End[i]);
                        tk_Per_Top_1_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_End[i]);
                    }
                    else if (i == 2)
                    {
                        tk_Per_Top_2.Text = "3.";
                        tk_Per_Top_2_Value.Text = "";
                        Rt_Top_2.BeginAnimation(Rectangle.WidthProperty, daRt_Top_End[i]);
                        tk_Per_Top_2_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_End[i]);
                    }
                    else if (i == 3)
                    {
                        tk_Per_Top_3.Text = "4.";
                        tk_Per_Top_3_Value.Text = "";
                        Rt_Top_3.BeginAnimation(Rectangle.WidthProperty, daRt_Top_End[i]);
                        tk_Per_Top_3_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_End[i]);
                    }
                    else if (i == 4)
                    {
                        tk_Per_Top_4.Text = "5.";
                        tk_Per_Top_4_Value.Text = "";
                        Rt_Top_4.BeginAnimation(Rectangle.WidthProperty, daRt_Top_End[i]);
                        tk_Per_Top_4_Value.BeginAnimation(TextBlock.MarginProperty, dalb_Per_Top_Value_End[i]);
                    }
                }
            }
            daRt_Top_Start = new DoubleAnimation[5];
            dalb_Per_Top_Value_Start = new ThicknessAnimation[5];
            daRt_Top_End = new DoubleAnimation[5];
            dalb_Per_Top_Value_End = new ThicknessAnimation[5];
        }

        /// <summary>
        /// Switches among the three views by hiding them all and showing the one whose button is
        /// checked. Clearing both graphs leaves the newly shown graph empty until the next tick.
        /// While Cv_App_Graphic is still null the click does nothing.
        /// </summary>
        private void bt_Per_Click(object sender, RoutedEventArgs e)
        {
            if (Cv_App_Graphic != null)
            {
                Cv_App_Graphic.Children.Clear();
                Cv_Total_Graphic.Children.Clear();
                Cv_Top_5_Applications.Visibility = Visibility.Hidden;
                Cv_Application_Usage.Visibility = Visibility.Hidden;
                Cv_Total_Usage.Visibility = Visibility.Hidden;

                if (bt_Per_Top_5.IsChecked.Value)
                {
                    Cv_Top_5_Applications.Visibility = Visibility.Visible;
                }
                else if (bt_Per_Usage.IsChecked.Value)
                {
                    Cv_Application_Usage.Visibility = Visibility.Visible;
                }
                else if(bt_Per_Total_Usage.IsChecked.Value)
                {
                    Cv_Total_Usage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Rebuilds the four direction flags from the radio buttons. If Cv_App_Graphic is null, all
        /// four end false. A pair with neither button checked leaves that view with no direction.
        /// </summary>
        private void bt_Upload_Download_Click(object sender, RoutedEventArgs e)
        {
            bApp_Upload = false;
            bApp_Download = false;
            bTotal_Upload = false;
            bTotal_Download = false;
            if (Cv_App_Graphic != null)
            {
                if (bt_App_Upload.IsChecked.Value)
                {
                    bApp_Upload = true;
                }
                else if (bt_App_Download.IsChecked.Value)
                {
                    bApp_Download = true;
                }

                if (bt_Total_Upload.IsChecked.Value)
                {
                    bTotal_Upload = true;
                }
                else if (bt_Total_Download.IsChecked.Value)
                {
                    bTotal_Download = true;
                }
            }
        }
        /// <summary>
        /// Acts only when bCFOS is set: it returns the entry interface to sub page 0 and sends
        /// CMD_Hide_PopWindow_Mask to "MainUI".
        /// </summary>
        private void bt_Pop_Close_Click ( object sender , RoutedEventArgs e )
        {
            if ( bCFOS )
            {
                _LanManager._UC_EntryInterface_cfos.UpdateSubPage ( 0 );
                Transfer_ToUI ( "MainUI" , CMD_Hide_PopWindow_Mask );
            }
        }

        /// <summary>
        /// Closing is always cancelled. With bCFOS set, sub page 0 is selected instead.
        /// </summary>
        private void Window_Closing ( object sender , CancelEventArgs e )
        {
            e.Cancel = true;
            if ( bCFOS )
            {
                _LanManager._UC_EntryInterface_cfos.UpdateSubPage ( 0 );
            }
        }
        /// <summary>
        /// Visibility changes call the same show and hide handlers that the main window's events
        /// reach.
        /// </summary>
        private void Window_IsVisibleChanged ( object sender , DependencyPropertyChangedEventArgs e )
        {
            if ( (bool)e.NewValue )
            {
                this.Rectangle_Animation_Handler ( new object ( ) , new EventArgs ( ) );
                // The close button's accessible name joins two resource strings with a space.
                bt_Pop_Close.SetValue ( AutomationProperties.NameProperty , FindResource ( "Str_ti_Exit" ) + " " + FindResource ( "Str_bt_Performance" ) );
            }
            else
            {
                this.Rectangle_Initialize_Handler ( new object ( ) , new EventArgs ( ) );
            }
        }
    }
}
