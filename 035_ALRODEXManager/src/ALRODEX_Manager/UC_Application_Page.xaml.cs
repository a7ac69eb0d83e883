/*
 * Shows network usage per running application on a WPF page, refreshed once a second while the
 * page is visible and the feature is on. A timer thread queries WMI for processes in user
 * sessions. It merges each one into dTotalPriority with a priority taken from user settings, then
 * default settings, then a level-2 "Other" fallback, and copies the latest rx/tx counters onto
 * those entries. It then synchronously dispatches UpdateGraphicPathUI to the UI thread, which
 * appends one UC_Application_Child per new entry and, when anything changed, filters, sorts and
 * stacks the children by top margin. Each entry's index field must stay equal to the position of
 * its child in Sv_Application_Childs.Children, and every path that adds entries keeps that true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace ALRODEX_Manager
{
    public partial class UC_Application_Page : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Owning entry interface; it supplies the settings, link statistics and transmission data,
        /// and raises the enable and disable events subscribed in the constructor.
        /// </summary>
        private UC_EntryInterface_cfos ThisMainWindow;

        /// <summary>
        /// Raises OnTimedEvent on a thread-pool thread every 1000 ms; it is created stopped and
        /// only enabled by Enable_Application_Handler.
        /// </summary>
        private System.Timers.Timer AppTimer;

        /// <summary>
        /// Lowercased process caption to executable path for the latest scan only; every
        /// GetTotalApplicationProcess call clears and refills it.
        /// </summary>
        private Dictionary<string, string> dicTotalProcess = new Dictionary<string, string>();

        /// <summary>
        /// Every application seen since the page was created, keyed like dicTotalProcess. The timer
        /// path only adds or replaces entries, so the count never shrinks there, and each value's
        /// index points at its child control.
        /// </summary>
        protected Dictionary<string, cfos_obj.cfos_setting.priority> dTotalPriority = new Dictionary<string, cfos_obj.cfos_setting.priority>();
        /// <summary>
        /// Last applied type filter and sort mode; UpdateGraphicPathUI compares the checked buttons
        /// against these to detect a change that needs a new layout.
        /// </summary>
        private string sTypeFlag = "Total";
        private string sSortFlg = "Name";

        /// <summary>
        /// Link speeds divided by 1,000,000; used as the full-scale value for the rate bars and
        /// shown after each rate.
        /// </summary>
        private double dMax_tx = 0.0;
        private double dMax_rx = 0.0;
        /// <summary>
        /// Latest per-application rx/tx counters, replaced on each tick and read on the UI thread
        /// for the text and bar widths.
        /// </summary>
        private Dictionary<string, cfos_obj.cfos_transmission_data.t_data> dTransData_Modify = new Dictionary<string, cfos_obj.cfos_transmission_data.t_data>();

        /// <summary>
        /// Written on the timer thread and read by UpdateGraphicPathUI during the blocking
        /// dispatch; it requests that children be appended and the list laid out again.
        /// </summary>
        private bool bNewProcessFlag;
        private bool bShowAllFlag;
        /// <summary>
        /// Cap on how many processes one scan adds; it grows by 5 each time a scan reaches it, so
        /// the list fills in over successive ticks with 10, then 15, then 20 processes.
        /// </summary>
        private int DelayLoadCount = 10;
        /// <summary>
        /// Keeps ticks from overlapping; because Dispatcher.Invoke blocks, the lock stays held
        /// until the UI update finishes.
        /// </summary>
        private readonly object oTickLock = new object();

        public UC_Application_Page(UC_EntryInterface_cfos _MainWindow)
        {
            InitializeComponent();

            ThisMainWindow = _MainWindow;

            // Starts with the Total filter and Name sort, matching the defaults of sTypeFlag and
            // sSortFlg, so these buttons alone do not count as a change on the first tick.
            bt_App_Total.IsChecked = true;
            cb_SortBy.SelectedIndex = 0;
            bt_App_Sort_Name.IsChecked = true;

            ThisMainWindow.Enable_Application_Handler += Enable_Application_Handler;
            ThisMainWindow.Disable_Application_Handler += Disable_Application_Handler;

            // The timer is not started here; it runs only after Enable_Application_Handler finds
            // the feature switched on.
            AppTimer = new System.Timers.Timer(1000);

            // Hook up the Elapsed event for the timer. 
            AppTimer.Elapsed += OnTimedEvent;

            AppTimer.Interval = 1000;
        }

        /// <summary>
        /// Runs on a timer thread: refreshes the process list, reconciles priorities and traffic
        /// counters, then hands off to UpdateGraphicPathUI on the UI thread.
        /// </summary>
        private void OnTimedEvent(Object sender, EventArgs e)
        {
            // A tick that starts while the previous one is still running is skipped.
            if (!System.Threading.Monitor.TryEnter(oTickLock))
            {
                return;
            }
            try
            {
            // Skips all work while the page is hidden; the finally block still releases the lock.
            if (IsVisible == false)
            {
                return;
            }

            GetTotalApplicationProcess();

            bNewProcessFlag = false;
            // A new process gets the user priority if one exists, otherwise the default setting,
            // otherwise a new "Other" entry at level 2. index is set to Count - 1 because
            // UpdateGraphicPathUI appends one child per new entry in the same order, so the nth
            // entry added gets child n. priority is a reference type, so the settings object
            // itself is stored and its index is written in place.
            for (int i = 0; i < dicTotalProcess.Count; i++)
            {
                string key = dicTotalProcess.ElementAt(i).Key;

                if (ThisMainWindow.c_setting.dUserPriority.ContainsKey(key))
                {
                    if (!dTotalPriority.ContainsKey(key))
                    {
                        dTotalPriority.Add(key, ThisMainWindow.c_setting.dUserPriority[key]);
                        dTotalPriority[key].index = dTotalPriority.Count - 1;
                        bNewProcessFlag = true;
                    }
                }
                else if (ThisMainWindow.c_setting.dSettingPriority.ContainsKey(key))
                {
                    if (!dTotalPriority.ContainsKey(key))
                    {
                        dTotalPriority.Add(key, ThisMainWindow.c_setting.dSettingPriority[key]);
                        dTotalPriority[key].index = dTotalPriority.Count - 1;
                        bNewProcessFlag = true;
                    }
                }
                else
                {
                    if (!dTotalPriority.ContainsKey(key))
                    {
                        dTotalPriority.Add(key, new cfos_obj.cfos_setting.priority(key, "Other", 2, key));
                        dTotalPriority[key].index = dTotalPriority.Count - 1;
                        bNewProcessFlag = true;
                    }
                }
            }

            // Re-syncs levels with the settings on every tick. A changed user or default level
            // swaps in the settings object while keeping the old index, and an entry with no
            // setting falls back to level 2. Any change requests a new layout so the Priority sort
            // stays correct.
            for (int i = 0; i < dTotalPriority.Count; i++)
            {
                string sKey = dTotalPriority.ElementAt(i).Key;
                if (ThisMainWindow.c_setting.dUserPriority.ContainsKey(sKey))
                {
                    int cIndex = dTotalPriority[sKey].index;
                    if (dTotalPriority[sKey].iLevel != ThisMainWindow.c_setting.dUserPriority[sKey].iLevel)
                    {
                        dTotalPriority[sKey] = ThisMainWindow.c_setting.dUserPriority[sKey];
                        dTotalPriority[sKey].index = cIndex;
                        bNewProcessFlag = true;
                    }
                }
                else if (ThisMainWindow.c_setting.dSettingPriority.ContainsKey(sKey))
                {
                    int cIndex2 = dTotalPriority[sKey].index;
                    if (dTotalPriority[sKey].iLevel != ThisMainWindow.c_setting.dSettingPriority[sKey].iLevel)
                    {
                        dTotalPriority[sKey] = ThisMainWindow.c_setting.dSettingPriority[sKey];
                        dTotalPriority[sKey].index = cIndex2;
                        bNewProcessFlag = true;
                    }
                }
                else if (dTotalPriority.ElementAt(i).Value.iLevel != 2)
                {
                    dTotalPriority.ElementAt(i).Value.iLevel = 2;
                    bNewProcessFlag = true;
                }
            }

            // The last stat entry with open or window_open equal to 1 sets both maxima; for
            // example, a link speed of 1,000,000,000 gives 1000.00. If none match, the previous
            // values remain.
            for (int i = 0; i < ThisMainWindow.c_stat_infos.stat_infos.Count(); i++)
            {
                if (ThisMainWindow.c_stat_infos.stat_infos[i].open == 1 || ThisMainWindow.c_stat_infos.stat_infos[i].window_open == 1)
                {
                    dMax_rx = Convert.ToDouble(ThisMainWindow.c_stat_infos.stat_infos[i].link_speed_rx) / 1000000.0;
                    dMax_tx = Convert.ToDouble(ThisMainWindow.c_stat_infos.stat_infos[i].link_speed_tx) / 1000000.0;
                }
            }

            dTransData_Modify.Clear();
            dTransData_Modify = ThisMainWindow.c_trans_data.get_transmission_data();
            // Copies counters onto each entry. Any entry with data sets bNewProcessFlag, so while
            // traffic flows the list is laid out again every tick. Entries with no data drop to
            // zero, and they flag a change only if they were non-zero, so the Download and Upload
            // sorts also see apps that went idle.
            for (int i = 0; i < dTotalPriority.Count; i++)
            {
                string sKey2 = dTotalPriority.ElementAt(i).Key;
                if (dTransData_Modify.ContainsKey(sKey2))
                {
                    dTotalPriority[sKey2].iRx = dTransData_Modify[sKey2].rx;
                    dTotalPriority[sKey2].iTx = dTransData_Modify[sKey2].tx;
                    bNewProcessFlag = true;
                }
                else
                {
                    if (dTotalPriority[sKey2].iRx != 0 || dTotalPriority[sKey2].iTx != 0)
                    {
                        bNewProcessFlag = true;
                    }
                    dTotalPriority[sKey2].iRx = 0L;
                    dTotalPriority[sKey2].iTx = 0L;
                }
            }
            // Invoke blocks until UpdateGraphicPathUI returns, so the shared fields are not
            // changed by this thread while the UI reads them.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(UpdateGraphicPathUI));
            }
            finally
            {
                System.Threading.Monitor.Exit(oTickLock);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It first decides whether the layout must be rebuilt (new entries,
        /// a Show All toggle, a type filter change or a sort change), then refreshes the rate text
        /// and bars of every child.
        /// </summary>
        private void UpdateGraphicPathUI()
        {
            // Any exception in the update is swallowed by the empty catch at the end, leaving the
            // UI as far as it got until the next tick.
            try
            {
                bool bUpdateFlg = false;
                if (bNewProcessFlag)
                {
                    bUpdateFlg = true;
                    // Appends children only for entries past the current child count; this relies
                    // on ElementAt(j) returning the entry whose index is j. New children start
                    // hidden until the layout pass below places them.
                    for (int j = Sv_Application_Childs.Children.Count; j < dTotalPriority.Count; j++)
                    {
                        string sKey3 = dTotalPriority.ElementAt(j).Key;
                        UC_Application_Child child = new UC_Application_Child(0, ThisMainWindow, sKey3, dicTotalProcess[sKey3]);
                        Send_App_Reset_Item_Click_Handler += child.Send_App_Reset_Item_Click_Handler;
                        child.Visibility = Visibility.Hidden;
                        Sv_Application_Childs.Children.Add(child);
                    }
                }

                // Toggling Show All forces a new layout even when nothing else changed.
                if (ch_App_Show_All.IsChecked.Value != bShowAllFlag)
                {
                    bUpdateFlg = true;
                    bShowAllFlag = ch_App_Show_All.IsChecked.Value;
                }

                // Only the first checked type button in this order is considered; when it already
                // matches sTypeFlag, no branch changes state.
                if (bt_App_Total.IsChecked.Value && sTypeFlag != "Total")
                {
                    sTypeFlag = "Total";
                    bUpdateFlg = true;
                }
                else if (bt_App_Gaming.IsChecked.Value && sTypeFlag != "Games")
                {
                    sTypeFlag = "Games";
                    bUpdateFlg = true;
                }
                else if (bt_App_Media_Streaming.IsChecked.Value && sTypeFlag != "Multimedia")
                {
                    sTypeFlag = "Multimedia";
                    bUpdateFlg = true;
                }
                else if (bt_App_File_Sharing.IsChecked.Value && sTypeFlag != "File Sharing")
                {
                    sTypeFlag = "File Sharing";
                    bUpdateFlg = true;
                }
                else if (bt_App_Customize.IsChecked.Value && sTypeFlag != "Other")
                {
                    sTypeFlag = "Other";
                    bUpdateFlg = true;
                }

                // Dictionary order is the default, used when nothing needs a new layout; the loop
                // below then only refreshes the numbers.
                IEnumerable<KeyValuePair<string, cfos_obj.cfos_setting.priority>> listSortByDescription = dTotalPriority.Select((KeyValuePair<string, cfos_obj.cfos_setting.priority> pair) => pair);

                // A sort branch runs when the sort button changed or an earlier check set
                // bUpdateFlg, so a filter or Show All change is sorted again too. Ties in level or
                // rate are broken by description.
                if (bt_App_Sort_Name.IsChecked.Value && (sSortFlg != "Name" || bUpdateFlg))
                {
                    sSortFlg = "Name";
                    bUpdateFlg = true;
                    listSortByDescription = from e in dTotalPriority
                                            orderby e.Value.sDesc
                                            select e;
                }
                else if (bt_App_Sort_Priority.IsChecked.Value && (sSortFlg != "Priority" || bUpdateFlg))
                {
                    sSortFlg = "Priority";
                    bUpdateFlg = true;
                    listSortByDescription = from e in dTotalPriority
                                            orderby e.Value.iLevel, e.Value.sDesc
                                            select e;
                }
                else if (bt_App_Sort_Download.IsChecked.Value && (sSortFlg != "Download" || bUpdateFlg))
                {
                    sSortFlg = "Download";
                    bUpdateFlg = true;
                    listSortByDescription = from e in dTotalPriority
                                            orderby e.Value.iRx descending, e.Value.sDesc
                                            select e;
                }
                else if (bt_App_Sort_Upload.IsChecked.Value && (sSortFlg != "Upload" || bUpdateFlg))
                {
                    sSortFlg = "Upload";
                    bUpdateFlg = true;
                    listSortByDescription = from e in dTotalPriority
                                            orderby e.Value.iTx descending, e.Value.sDesc
                                            select e;
                }

                // iSort counts visible children and gives each its vertical slot: the child gets a
                // top margin of iSort * 110, so the third visible row sits at 220.
                int iSort = 0;
                for (int i = 0; i < listSortByDescription.Count(); i++)
                {
                    int iIndex = listSortByDescription.ElementAt(i).Value.index;
                    string sKey4 = listSortByDescription.ElementAt(i).Key;
                    if (bUpdateFlg)
                    {
                        string sType = listSortByDescription.ElementAt(i).Value.sType;
                        // With Show All checked, each entry matching the type filter is shown.
                        // Otherwise only entries with a user or default priority can be shown, and
                        // processes without any setting stay hidden.
                        if (ch_App_Show_All.IsChecked.Value)
                        {
                            if (sTypeFlag == "Total" || sType == sTypeFlag)
                            {
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Visibility = Visibility.Visible;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).index = iSort;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Margin = new Thickness(0.0, iSort * 110, 0.0, 0.0);
                                iSort++;
                            }
                            else
                            {
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Visibility = Visibility.Hidden;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).index = 0;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                            }
                        }
                        else if (ThisMainWindow.c_setting.dUserPriority.ContainsKey(listSortByDescription.ElementAt(i).Key))
                        {
                            if (sTypeFlag == "Total" || sType == sTypeFlag)
                            {
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Visibility = Visibility.Visible;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).index = iSort;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Margin = new Thickness(0.0, iSort * 110, 0.0, 0.0);
                                iSort++;
                            }
                            else
                            {
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Visibility = Visibility.Hidden;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).index = 0;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                            }
                        }
                        else if (ThisMainWindow.c_setting.dSettingPriority.ContainsKey(listSortByDescription.ElementAt(i).Key))
                        {
                            if (sTypeFlag == "Total" || sType == sTypeFlag)
                            {
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Visibility = Visibility.Visible;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).index = iSort;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Margin = new Thickness(0.0, iSort * 110, 0.0, 0.0);
                                iSort++;
                            }
                            else
                            {
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Visibility = Visibility.Hidden;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).index = 0;
                                ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                            }
                        }
                        else
                        {
                            ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Visibility = Visibility.Hidden;
                            ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).index = 0;
                            ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                        }
                    }
                    // Rates are multiplied by 8 and divided by 1,000,000, and the bar reaches 350
                    // at the link maximum. For example, tx 2,500,000 gives 20.00, and with dMax_tx
                    // at 100.00 the bar is 70 wide. When the maximum is zero, the width is left as
                    // it was to avoid dividing by zero.
                    if (dTransData_Modify.ContainsKey(sKey4))
                    {
                        ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).tk_App_tx.Text = (dTransData_Modify[sKey4].tx * 8.0 / 1000000.0).ToString("N2") + " / " + dMax_tx.ToString("N2");
                        if (dMax_tx != 0.0)
                        {
                            ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).br_App_tx.Width = dTransData_Modify[sKey4].tx * 8.0 / 1000000.0 / dMax_tx * 350.0;
                        }
                        ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).tk_App_rx.Text = (dTransData_Modify[sKey4].rx * 8.0 / 1000000.0).ToString("N2") + " / " + dMax_rx.ToString("N2");
                        if (dMax_rx != 0.0)
                        {
                            ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).br_App_rx.Width = dTransData_Modify[sKey4].rx * 8.0 / 1000000.0 / dMax_rx * 350.0;
                        }
                    }
                    else
                    {
                        ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).tk_App_tx.Text = 0.0.ToString("N2") + " / " + dMax_tx.ToString("N2");
                        ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).br_App_tx.Width = 0.0;
                        ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).tk_App_rx.Text = 0.0.ToString("N2") + " / " + dMax_rx.ToString("N2");
                        ((UC_Application_Child)Sv_Application_Childs.Children[iIndex]).br_App_rx.Width = 0.0;
                    }
                }

                // Height covers iSort rows of 110 minus a trailing 10, so 3 rows give 320; with no
                // visible rows it collapses to 0.
                if (bUpdateFlg)
                {
                    if (iSort > 0)
                    {
                        Sv_Application_Childs.Height = 110 * iSort - 10;
                    }
                    else
                    {
                        Sv_Application_Childs.Height = 0.0;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills dicTotalProcess from WMI Win32_Process, keyed by lowercased caption, so several
        /// instances of one executable collapse into the first path found.
        /// </summary>
        private void GetTotalApplicationProcess()
        {
            dicTotalProcess.Clear();
            ManagementObjectSearcher Seracher = null;
            try
            {
                // SessionId > 0 leaves out processes running in session 0.
                Seracher = new ManagementObjectSearcher("root\\CIMV2", "SELECT Caption,ExecutablePath FROM Win32_Process WHERE SessionId > 0");
                if (Seracher == null)
                {
                    return;
                }
            }
            catch
            {
            }
            // iLoad counts only the entries added in this scan, since the dictionary was just
            // cleared.
            int iLoad = 0;
            foreach (ManagementObject Process in Seracher.Get())
            {
                // Errors while reading one process are caught so the scan moves on to the next.
                try
                {
                    string sCaption = (string)Process.Properties["Caption"].Value;
                    string sPath = (string)Process.Properties["ExecutablePath"].Value;
                    if (sCaption != string.Empty && sCaption != "" && sPath != string.Empty && sPath != "" && !dicTotalProcess.ContainsKey(sCaption.ToLowerInvariant()))
                    {
                        iLoad++;
                        dicTotalProcess.Add(sCaption.ToLowerInvariant(), sPath);
                    }
                }
                catch
                {
                }
                // Once the cap is reached, the scan stops and the cap grows by 5; at 100000 or
                // more the cap stops applying and every process is read.
                if (DelayLoadCount < 100000 && iLoad >= DelayLoadCount)
                {
                    DelayLoadCount += 5;
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds dTotalPriority from scratch with the same user, default and "Other" precedence
        /// as the timer, but without setting index; CompareFilterTypeAndSortAppData assigns the
        /// indexes and rebuilds the children.
        /// </summary>
        private void CreateTotalPriorityAppData()
        {
            dTotalPriority.Clear();
            for (int i = 0; i < dicTotalProcess.Count; i++)
            {
                string key = dicTotalProcess.ElementAt(i).Key;
                if (ThisMainWindow.c_setting.dUserPriority.ContainsKey(key))
                {
                    if (!dTotalPriority.ContainsKey(key))
                    {
                        dTotalPriority.Add(key, ThisMainWindow.c_setting.dUserPriority[key]);
                    }
                }
                else if (ThisMainWindow.c_setting.dSettingPriority.ContainsKey(key))
                {
                    if (!dTotalPriority.ContainsKey(key))
                    {
                        dTotalPriority.Add(key, ThisMainWindow.c_setting.dSettingPriority[key]);
                    }
                }
                else if (!dTotalPriority.ContainsKey(key))
                {
                    cfos_obj.cfos_setting.priority newp = new cfos_obj.cfos_setting.priority(key, "Other", 2, key);
                    dTotalPriority.Add(key, newp);
                }
            }
            CompareFilterTypeAndSortAppData();
        }

        private void CompareFilterTypeAndSortAppData()
        {
            // Indexes follow the alphabetical order of the keys, and children are added in that
            // same order, so Children[index] again matches each entry.
            var processorsBydevice = from e in dTotalPriority
                                     orderby e.Key
                                     select e;
            for (int i = 0; i < processorsBydevice.Count(); i++)
            {
                processorsBydevice.ElementAt(i).Value.index = i;
            }
            Sv_Application_Childs.Children.Clear();
            int j = 0;
            for (int i = 0; i < processorsBydevice.Count(); i++)
            {
                string key = processorsBydevice.ElementAt(i).Key;
                // Entries with a user or default setting are visible and counted by j, which is
                // also passed to the child constructor. The others are added hidden with 0, so
                // positions still line up with the indexes.
                if (ThisMainWindow.c_setting.dUserPriority.ContainsKey(key))
                {
                    UC_Application_Child child = new UC_Application_Child(j, ThisMainWindow, key, dicTotalProcess[key]);
                    Send_App_Reset_Item_Click_Handler += child.Send_App_Reset_Item_Click_Handler;
                    Sv_Application_Childs.Children.Add(child);
                    j++;
                }
                else if (ThisMainWindow.c_setting.dSettingPriority.ContainsKey(key))
                {
                    UC_Application_Child child2 = new UC_Application_Child(j, ThisMainWindow, key, dicTotalProcess[key]);
                    Send_App_Reset_Item_Click_Handler += child2.Send_App_Reset_Item_Click_Handler;
                    Sv_Application_Childs.Children.Add(child2);
                    j++;
                }
                else
                {
                    UC_Application_Child child3 = new UC_Application_Child(0, ThisMainWindow, key, dicTotalProcess[key]);
                    Send_App_Reset_Item_Click_Handler += child3.Send_App_Reset_Item_Click_Handler;
                    child3.Visibility = Visibility.Hidden;
                    Sv_Application_Childs.Children.Add(child3);
                }
            }
            // Same height rule as the timer path: 110 per counted child minus a trailing 10, or 0
            // when none.
            if (j > 0)
            {
                Sv_Application_Childs.Height = 110 * j - 10;
            }
            else
            {
                Sv_Application_Childs.Height = 0.0;
            }
        }

        /// <summary>
        /// Re-reads c_gset and runs the timer only when its shape flag is set; otherwise the list
        /// stays hidden with the timer stopped.
        /// </summary>
        private void Enable_Application_Handler(Object sender, EventArgs e)
        {
            ThisMainWindow.c_gset.refresh();
            if (ThisMainWindow.c_gset.shape)
            {
                AppTimer.Enabled = true;
                Sv_Application.Visibility = Visibility.Visible;
            }
            else
            {
                AppTimer.Enabled = false;
                Sv_Application.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Stops refreshing and hides the list; the children and collected entries are kept for the
        /// next enable.
        /// </summary>
        private void Disable_Application_Handler(Object sender, EventArgs e)
        {
            AppTimer.Enabled = false;
            Sv_Application.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Looks up a process's owner name through the WMI GetOwner method, which fills argList in
        /// place and returns 0 on success. Returns an empty string when no process matches or no
        /// call succeeds.
        /// </summary>
        public string GetProcessOwner(int processId)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_Process Where ProcessID = " + processId);
            ManagementObjectCollection processList = searcher.Get();

            foreach (ManagementObject obj in processList)
            {
                string[] argList = new string[] { string.Empty, string.Empty };
                int returnVal = Convert.ToInt32(obj.InvokeMethod("GetOwner", argList));
                if (returnVal == 0)
                {
                    return argList[0];
                }
            }

            return "";
        }

        private event EventHandler Send_App_Reset_Item_Click_Handler;
        /// <summary>
        /// Turns both c_shape and c_user1 on, and the OFF handler turns both off;
        /// Enable_Application_Handler reads the shape flag on the next visibility change.
        /// </summary>
        private void bt_App_ON_Checked(object sender, RoutedEventArgs e)
        {
            ThisMainWindow.c_gset.c_shape(true);
            ThisMainWindow.c_gset.c_user1(true);
        }

        private void bt_App_OFF_Checked(object sender, RoutedEventArgs e)
        {
            ThisMainWindow.c_gset.c_shape(false);
            ThisMainWindow.c_gset.c_user1(false);
        }

        /// <summary>
        /// Disables the main window while the event runs synchronously in each subscribed child,
        /// then re-enables it; with no subscribers only the toggle happens.
        /// </summary>
        private void bt_App_Reset_Data_Click(object sender, RoutedEventArgs e)
        {
            ThisMainWindow.IsEnabled = false;
            Send_App_Reset_Item_Click_Handler?.Invoke(sender, e);
            ThisMainWindow.IsEnabled = true;
        }

        /// <summary>
        /// Maps combo indices 0 to 3 to the matching sort button. The next tick's sort check picks
        /// up the change, and any other index leaves the sort unchanged.
        /// </summary>
        private void cb_SortBy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int iSelectIndex = ((ComboBox)sender).SelectedIndex;
            if (iSelectIndex == 0)
            {
                bt_App_Sort_Name.IsChecked = true;
            }
            else if (iSelectIndex == 1)
            {
                bt_App_Sort_Priority.IsChecked = true;
            }
            else if (iSelectIndex == 2)
            {
                bt_App_Sort_Download.IsChecked = true;
            }
            else if (iSelectIndex == 3)
            {
                bt_App_Sort_Upload.IsChecked = true;
            }
        }

        /// <summary>
        /// Returns the entry interface to sub page 0 and sends the mask command to the main UI.
        /// </summary>
        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }

        /// <summary>
        /// Cancels the close and switches to sub page 0 instead, so this page instance is kept.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
        }

        /// <summary>
        /// Showing the page re-checks the setting and may start the timer, and hiding it stops the
        /// timer. The close button's automation name joins two string resources with a space.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                Enable_Application_Handler(new Object(), new EventArgs());
                bt_Pop_Close.SetValue(AutomationProperties.NameProperty, (string)FindResource("Str_ti_Exit") + " " + (string)FindResource("Str_bt_Application"));
            }
            else
            {
                Disable_Application_Handler(new Object(), new EventArgs());
            }
        }

        /// <summary>
        /// Resets the sort selection to its first item whenever the data context changes, provided
        /// the combo has items.
        /// </summary>
        private void Cb_SortBy_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_SortBy.Items.Count > 0)
            {
                cb_SortBy.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Parameterless delegate used to marshal UpdateGraphicPathUI through Dispatcher.Invoke.
        /// </summary>
        private delegate void TimerDispatcherDelegate();
    }
}
