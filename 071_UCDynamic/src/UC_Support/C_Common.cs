/*
 * Loads this component's WPF resource dictionaries for language and theme, and runs a background
 * scan that polls a manager service for live-update and system-info package lists and then
 * rebuilds the related views. ParseData is the entry point: it records the requested page in
 * DataCenter.ScanPage and shows a progress popup. Unless DataCenter.IsParsing is already 1, it
 * also restarts two threads, T_ParseData and T_Timeout. The two threads share IsParsing: the
 * parser polls while it is 1, the watchdog sets it to 2 when its limit runs out, and the parser
 * sets it to 2 once it has finished its own cleanup. Changes to the views from these threads are
 * queued with Dispatcher.BeginInvoke on the control that owns them. Store data and the installed
 * support version are read by separate helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using CS_CommonAPI;

namespace UC_Support
{
    /// <summary>
    /// Holds the thread references and popup bookkeeping for one scan at a time; the data it
    /// collects lives in DataCenter, not in this class.
    /// </summary>
    internal class C_Common
    {
        /// <summary>
        /// Worker that runs T_ParseData. ParseData aborts and replaces it on each new scan, and
        /// T_Timeout watches its ThreadState to know when to stop counting.
        /// </summary>
        internal System.Threading.Thread Thread_ParseData;
        /// <summary>
        /// Worker started by ParseStoreData; each call replaces this reference with a new thread.
        /// </summary>
        internal System.Threading.Thread Thread_ParseStoreData;
        /// <summary>
        /// Watchdog thread running T_Timeout, restarted together with Thread_ParseData.
        /// </summary>
        internal System.Threading.Thread Thread_TimeOut;
        /// <summary>
        /// Page whose host grid received the progress popup. It is kept apart from
        /// DataCenter.ScanPage because that value can change while a scan runs, and the cleanup
        /// must remove the popup from the grid it was actually added to.
        /// </summary>
        private int PopupScanPage;
        /// <summary>
        /// Removes this component's merged dictionaries, then adds the language file, the theme
        /// file and three shared UI dictionaries, in that order.
        /// </summary>
        internal void LoadResource()
        {
            DataCenter.Print("Load Resource.");
            List<ResourceDictionary> List_Resource = new List<ResourceDictionary>();
            // Matches are collected first and removed in a second loop, because removing from
            // MergedDictionaries inside the foreach would invalidate the enumerator. This also
            // keeps repeated calls from stacking duplicate dictionaries.
            foreach (ResourceDictionary d in Application.Current.Resources.MergedDictionaries)
            {
                if (d.Source != null && Convert.ToString(d.Source).Contains($"pack://application:,,,/{DataCenter.ComponentName};Component/"))
                {
                    List_Resource.Add(d);
                }
            }
            for (int i = 0; i < List_Resource.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(List_Resource[i]);
            }
            ResourceDictionary rd = null;
            // Falls back to 1033 when PlatformInfo or its DisplayLCID is null.
            DataCenter.UI_DisplayLCID = (uint)(DataCenter.PlatformInfo?.DisplayLCID ?? 1033);
            rd = new ResourceDictionary();
            try
            {
                // For example, LCID 1041 loads MultiLang/1041.xaml. If setting Source throws, for
                // instance because that file is absent, the catch loads 1033.xaml instead.
                rd.Source = new Uri($"pack://application:,,,/{DataCenter.ComponentName};Component/MultiLang/{DataCenter.UI_DisplayLCID.ToString()}.xaml", UriKind.RelativeOrAbsolute);
                Application.Current.Resources.MergedDictionaries.Add(rd);
            }
            catch (Exception ex_ResourceDictionary)
            {
                // This fallback has no guard of its own, so an exception here leaves LoadResource
                // before the theme is loaded.
                rd.Source = new Uri($"pack://application:,,,/{DataCenter.ComponentName};Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                Application.Current.Resources.MergedDictionaries.Add(rd);
            }
            rd = new ResourceDictionary();
            try
            {
                // Default 2 selects Light. Several platform codes share one file: 1, 6 and 21 map
                // to Dark, and 2, 5 and 22 map to Light.
                DataCenter.UI_Platform = (uint)(DataCenter.PlatformInfo?.UI_Platform ?? 2);
                //Platform == Dark
                if (DataCenter.UI_Platform == 1 || DataCenter.UI_Platform == 6 || DataCenter.UI_Platform == 21)
                {
                    DataCenter.Print("Load UI Style Dark.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == Light
                else if (DataCenter.UI_Platform == 2 || DataCenter.UI_Platform == 5 || DataCenter.UI_Platform == 22)
                {
                    DataCenter.Print("Load UI Style Light.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/Light.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == EVA_Dark
                else if (DataCenter.UI_Platform == 3)
                {
                    DataCenter.Print("Load UI Style EVA Dark.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == EVA_Light
                else if (DataCenter.UI_Platform == 4)
                {
                    DataCenter.Print("Load UI Style EVA Light.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == High Contrast
                else if (DataCenter.UI_Platform == 7)
                {
                    DataCenter.Print("Load UI Style High Contrast.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == MLG
                else if (DataCenter.UI_Platform == 9)
                {
                    DataCenter.Print("Load UI Style MLG.");
                    // Code 9 reuses Light.xaml and has no file of its own.
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/Light.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == Monster Hunter
                else if (DataCenter.UI_Platform == 10)
                {
                    DataCenter.Print("Load UI Style Monster Hunter.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == STALKER2
                else if (DataCenter.UI_Platform == 11)
                {
                    DataCenter.Print("Load UI Style STALKER2.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/STALKER2.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == ToyStory
                else if (DataCenter.UI_Platform == 12)
                {
                    DataCenter.Print("Load UI Style Disney.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == MLG_S_Light
                else if (DataCenter.UI_Platform == 13)
                {
                    DataCenter.Print("Load UI Style MLG S Light.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                //Platform == MLG_S_Dark
                else if (DataCenter.UI_Platform == 14)
                {
                    DataCenter.Print("Load UI Style MLG S Dark.");
                    rd.Source = new Uri($"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                // A code that matches no branch, such as 8 or 15, leaves Source unset, so an empty
                // dictionary is added and no theme keys come in.
                Application.Current.Resources.MergedDictionaries.Add(rd);
            }
            catch (Exception ex_ResourceDictionary)
            {
                // Because the earlier removal already dropped the old theme, a failure here leaves
                // no theme dictionary from this component in place.
                DataCenter.Print("Load UI Style error: " + ex_ResourceDictionary.Message);
            }
            {
                // The next three dictionaries come from the UC_Support assembly and not from
                // ComponentName. Each has its own try, so one failed load does not stop the rest.
                // They are merged after the theme, so for a key they share with it, WPF lookup
                // finds theirs first.
                rd = new ResourceDictionary();
                try
                {
                    rd.Source = new Uri($"pack://application:,,,/UC_Support;Component/Resources/Res_Font.xaml", UriKind.RelativeOrAbsolute);
                    Application.Current.Resources.MergedDictionaries.Add(rd);
                }
                catch (Exception ex_ResourceDictionary)
                {
                    DataCenter.Print("Load Res_Font.xaml error: " + ex_ResourceDictionary.Message);
                }
            }
            {
                rd = new ResourceDictionary();
                try
                {
                    rd.Source = new Uri($"pack://application:,,,/UC_Support;Component/Resources/Resource_ScrollViewer.xaml", UriKind.RelativeOrAbsolute);
                    Application.Current.Resources.MergedDictionaries.Add(rd);
                }
                catch (Exception ex_ResourceDictionary)
                {
                    DataCenter.Print("Load Resource_ScrollViewer.xaml error: " + ex_ResourceDictionary.Message);
                }
            }
            {
                rd = new ResourceDictionary();
                try
                {
                    rd.Source = new Uri($"pack://application:,,,/UC_Support;Component/Resources/Resource_UC_LiveUpdate.xaml", UriKind.RelativeOrAbsolute);
                    Application.Current.Resources.MergedDictionaries.Add(rd);
                }
                catch (Exception ex_ResourceDictionary)
                {
                    DataCenter.Print("Load Resource_UC_LiveUpdate.xaml error: " + ex_ResourceDictionary.Message);
                }
            }
        }
        /// <summary>
        /// Can be called while a scan is running. It then only updates ScanPage and the popup, and
        /// the running T_ParseData reads the new ScanPage when it chooses its final view.
        /// </summary>
        internal void ParseData(int ScanPage)
        {
            //Store the incoming ScanPage value to DataCenter.ScanPage
            DataCenter.ScanPage = ScanPage;
            // Page 0 skips both the delete command and the progress popup.
            if (DataCenter.ScanPage != 0)
            {
                //The common update table needs to be requested again after clicking the Home page button in the advanced update.
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_InstallData_Delete);

                // Only one popup exists at a time. A second call while one is shown keeps the
                // existing popup and its PopupScanPage.
                if (DataCenter._UC_UpdateContent == null)
                {
                    PopupScanPage = DataCenter.ScanPage;
                    DataCenter._UC_UpdateContent = new UC_UpdateContent();
                    Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 1);
                    DataCenter._UC_UpdateContent.SetTemplate(true, false);
                    // The message is the T_Support_Scan resource string followed by " ...". It
                    // becomes an empty prefix if that key is not a string.
                    DataCenter._UC_UpdateContent?.Update(string.Empty, string.Empty, $"{(Application.Current.TryFindResource("T_Support_Scan") as string)} ...");
                    //System Info
                    if (DataCenter.ScanPage == 3)
                    {
                        // The popup goes into the System Info message grid for page 3 and into the
                        // Live Update pop window for every other non-zero page. The Contains check
                        // keeps a queued duplicate from adding it twice.
                        DataCenter._UC_System_Info.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (!DataCenter._UC_System_Info.grid_pop_Message.Children.Contains(DataCenter._UC_UpdateContent))
                            {
                                DataCenter._UC_System_Info.grid_pop_Message.Children.Add(DataCenter._UC_UpdateContent);
                                DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Visible;
                            }
                        }));
                    }
                    //Live Update
                    else
                    {
                        DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_UpdateContent))
                            {
                                DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
                                DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                            }
                        }));
                    }
                }
            }
            //Determine if the scan is complete or not, and continue only if it has been completed
            if (DataCenter.IsParsing != 1)
            {
                //Non-Home page, set Mouse to the waiting cursor.
                if (ScanPage != 0) { Mouse.OverrideCursor = Cursors.Wait; }
                //Set Scanning to True.
                DataCenter.IsParsing = 1;
                // For page 0 no popup is created above, so this records the page for the cleanup
                // at the end of T_ParseData. When a popup already exists, the page it was created
                // for is kept.
                if (DataCenter._UC_UpdateContent == null) PopupScanPage = ScanPage;
                //Stop ParseData thread
                if (Thread_ParseData != null)
                {
                    // Thread.Abort is supported on .NET Framework. It raises ThreadAbortException
                    // inside T_ParseData, which then ends without touching the shared data.
                    Thread_ParseData.Abort();
                    Thread_ParseData = null;
                }
                //Start ParseData thread
                Thread_ParseData = new Thread(new ThreadStart(T_ParseData));
                // Started after IsParsing is set to 1, so the new thread's polling loop runs at
                // once.
                Thread_ParseData.Start();
                //Timeout thread.
                if (Thread_TimeOut != null)
                {
                    // Restarting the watchdog resets its tick count to zero for the new scan.
                    Thread_TimeOut.Abort();
                    Thread_TimeOut = null;
                }
                Thread_TimeOut = new Thread(new ThreadStart(T_Timeout));
                Thread_TimeOut.Start();
            }
        }
        /// <summary>
        /// Counts 3-second ticks while the parse thread is alive and marks the scan as failed when
        /// the tick limit is reached.
        /// </summary>
        internal void T_Timeout()
        {
            try
            {
                int index = 0;
                //Live Update or Former, scan timeout = 2 minute
                int Timeout_Second = 40;
                //System Info, scan timeout = 5 minute
                while (Thread_ParseData != null && Thread_ParseData.ThreadState != ThreadState.Stopped)
                {
                    // The predicate is always false, so SpinUntil returns only after the full 3000
                    // ms. Each loop pass is therefore one 3-second tick.
                    SpinWait.SpinUntil(() => { return false; }, 3000);
                    // Checked on every tick, so switching to page 2 or 3 mid-scan raises the limit
                    // for the scan already running.
                    if (DataCenter.ScanPage == 2 || DataCenter.ScanPage == 3)
                    {
                        Timeout_Second = 100;
                    }

                    index++;
                    // With 40 ticks the limit is 40 * 3 = 120 s, and with 100 ticks it is 300 s,
                    // which is the figure the log line prints. Setting IsParsing to 2 ends the
                    // polling loop in T_ParseData.
                    if (index >= Timeout_Second)
                    {
                        DataCenter.Print("Parse Data : timeout (over " + (Timeout_Second * 3).ToString() + "s).");
                        //Set Scan to Fail status, NOT complete
                        DataCenter.IsParsing = 2;
                        break;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Runs the store-data request on its own thread, independent of the scan state in
        /// IsParsing.
        /// </summary>
        internal void ParseStoreData()
        {
            Thread_ParseStoreData = new Thread(new ThreadStart(T_ParseStoreData));
            Thread_ParseStoreData.Start();
        }
        internal void T_ParseStoreData()
        {
            byte[] receive = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Store_Data_Get);
            // A reply of 0 or 1 byte leaves List_StoreData as it was. Longer replies are decoded
            // as UTF-8 JSON.
            if (receive.Length > 1)
            {
                DataCenter.List_StoreData = EX_JSON.JSONDeSerializer<List<Define_Store>>(Encoding.UTF8.GetString(receive));
            }
        }
        /// <summary>
        /// Sends a scan command, polls both data sources until each is ready, rebuilds the views,
        /// then removes the progress popup and sets IsParsing to 2.
        /// </summary>
        internal void T_ParseData()
        {
            try
            {
                DataCenter.Print("Parse Data : Scan Page (" + DataCenter.ScanPage.ToString() + ").");
                bool result_LU = false;
                bool result_SysInfo = false;
                byte[] receive = null;
                //Reset data
                DataCenter.List_Define_LU = null;
                DataCenter.List_Define_SysInfo = null;

                // Pages 2 and above ask for a full re-scan. Pages 0 and 1 ask for the base data
                // only.
                if (DataCenter.ScanPage > 1)
                {
                    //Notify Manager server re-scan to reflect current input value.
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Common_ParseData);
                }
                else
                {
                    //Notify Manager server scan to get the Base Data.
                    //Former and System Info.
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Common_ParseBaseData);
                }

                // The loop ends when both lists are ready, when the network link check fails, or
                // when T_Timeout sets IsParsing to 2.
                while (DataCenter.IsParsing == 1)
                {
                    //Get Live Update Data
                    if (!result_LU)
                    {
                        receive = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_Data_Get);
                        // A reply of 0 or 1 byte, or JSON that deserializes to null, counts as not
                        // ready, and the same request is repeated on the next pass.
                        if (receive.Length > 1)
                        {
                            DataCenter.List_Define_LU = EX_JSON.JSONDeSerializer<List<Define_Package>>(Encoding.UTF8.GetString(receive));
                            if (DataCenter.List_Define_LU != null)
                            {
                                DataCenter.Print("Parse Data : LU ready.");
                                //Sort by TypeID(AC/D): 0 ~ 9
                                DataCenter.List_Define_LU.Sort((Define_Package x, Define_Package y) => { return x.TypeID.CompareTo(y.TypeID); });
                                // Once a source is ready it is not requested again, so later
                                // passes poll only the other one.
                                result_LU = true;
                            }
                        }
                    }

                    //Get System Info Data
                    if (!result_SysInfo)
                    {
                        receive = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SystemInfo_Data_Get);
                        if (receive.Length > 1)
                        {
                            // The raw JSON text is kept as well as the parsed list.
                            DataCenter.StrJSON_SysInfo = Encoding.UTF8.GetString(receive);
                            DataCenter.List_Define_SysInfo = EX_JSON.JSONDeSerializer<List<Define_Package>>(DataCenter.StrJSON_SysInfo);
                            if (DataCenter.List_Define_SysInfo != null)
                            {
                                DataCenter.Print("Parse Data : SysInfo ready.");
                                //Sort by TypeID(AC/D): 0 ~ 9
                                DataCenter.List_Define_SysInfo.Sort((Define_Package x, Define_Package y) => { return x.TypeID.CompareTo(y.TypeID); });
                                result_SysInfo = true;
                            }
                        }
                    }
                    if (result_LU && result_SysInfo)
                    {
                        DataCenter.Print("Parse Data : finish.");
                        break;
                    }
                    //Confirm network link condition
                    DataCenter.IsNetworkConnected = false;
                    // The link status is checked only on passes where some data is still missing.
                    // A failed check stops polling at once.
                    if (EX_Network.DetectLinkStatus())
                    {
                        DataCenter.IsNetworkConnected = true;
                    }
                    else
                    {
                        DataCenter.Print("Parse Data : Detect Network Link Status failed.");
                        break;
                    }
                    // Pauses 100 ms between polling rounds.
                    SpinWait.SpinUntil(() => { return false; }, 100);
                }

                DataCenter.Print("Parse Data : Update Live Update Generate UI.");
                // Runs after every way out of the loop, so a timeout or a lost link rebuilds the
                // views from whichever lists arrived, and the rest stay null.
                DataCenter._UC_Live_Update.GenerateUI();
                DataCenter.Print("Parse Data : Update System Info Generate UI.");
                DataCenter._UC_System_Info.GenerateUI();
                // Page 1 clears the advanced view's load date and asks MainUI to hide its mask.
                // Page 2 shows or refreshes the advanced view. Every other page only hides the
                // mask.
                if (DataCenter.ScanPage == 1)
                {
                    DataCenter._UC_Advanced_Live_Update.LoadIn_Date = string.Empty;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
                else if (DataCenter.ScanPage == 2)
                {
                    // On first use the advanced control is added to the pop window, the main grid
                    // is hidden, and the pop window and mask are shown. Afterwards it is only
                    // regenerated.
                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (DataCenter._UC_Advanced_Live_Update != null)
                        {
                            if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                            {
                                DataCenter.Print("Parse Data : Update Advanced Generate UI.");
                                DataCenter._UC_Advanced_Live_Update.GenerateUI();
                            }
                            else
                            {
                                //Add Advanced Live Update UserControl.
                                DataCenter.Print("Parse Data : Add Advanced Generate UI.");
                                DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Advanced_Live_Update);
                                DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Hidden;
                                DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                                DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Visible;
                            }
                        }
                    }));
                }
                else
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
            }
            catch (ThreadAbortException)
            {
                // A restart aborted this thread; the new parse thread owns the shared data.
            }
            catch
            {
                // Any other failure clears the collected data and rebuilds the same UI with the
                // empty lists.
                DataCenter.Print("Parse Data : Fail.");
                //Reset data
                DataCenter.List_Define_LU = null;
                // Unlike the normal path, the failure path also empties the two _Live_Update lists
                // before the views are rebuilt.
                DataCenter.List_Define_SysInfo = null;
                DataCenter._Live_Update.List_UpdateData.Clear();
                DataCenter._Live_Update.List_InstallData.Clear();
                DataCenter.Print("Parse Data : Update Live Update Generate UI.");
                DataCenter._UC_Live_Update.GenerateUI();
                DataCenter.Print("Parse Data : Update System Info Generate UI.");
                DataCenter._UC_System_Info.GenerateUI();
                if (DataCenter.ScanPage == 1)
                {
                    DataCenter._UC_Advanced_Live_Update.LoadIn_Date = string.Empty;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
                else if (DataCenter.ScanPage == 2)
                {
                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Returns early when the advanced control does not exist, so no view is
                        // added.
                        if (DataCenter._UC_Advanced_Live_Update == null) { return; }
                        if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                        {
                            DataCenter.Print("Parse Data : Update Advanced Generate UI.");
                            DataCenter._UC_Advanced_Live_Update.GenerateUI();
                        }
                        else
                        {
                            //Add Advanced Live Update UserControl.
                            DataCenter.Print("Parse Data : Update Advanced Generate UI.");
                            DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Advanced_Live_Update);
                            DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Hidden;
                            DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
                            DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Visible;
                        }
                    }));
                }
                else
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
            }
            //Update UI
            if (PopupScanPage == 3)
            {
                // A ThreadAbortException is raised again at the end of its catch block, so an
                // aborted thread never reaches this cleanup. The popup removal and the final
                // IsParsing value are then left to the replacement thread.
                DataCenter._UC_System_Info.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Hidden;
                    DataCenter._UC_System_Info.grid_pop_Message.Children.Remove(DataCenter._UC_UpdateContent);
                    // Clearing the reference lets the next ParseData call create a fresh popup.
                    DataCenter._UC_UpdateContent = null;
                }));
            }
            else
            {
                DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The pop window stays visible when it still hosts the advanced control, and
                    // only the progress popup is taken out of it.
                    if (!DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                    {
                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Hidden;
                    }
                    DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_UpdateContent);
                    DataCenter._UC_UpdateContent = null;
                }));
            }
            //Set scanning flag is end.
            DataCenter.IsParsing = 2;
        }
        internal bool IsSupportAPINewVer()
        {
            try
            {
                string str_ver = C_Registry.GetKeyValue($"Component\\Support", "Version");
                DataCenter.Print("Parse Data : support version is " + str_ver);
                if (!string.IsNullOrWhiteSpace(str_ver))
                {
                    int[] CheckVersion = new int[] { 1, 0, 0, 45 };
                    string[] arr_ver = str_ver.Split('.');
                    // Only four-part versions are compared, so an empty value, "1.0" or a
                    // five-part string returns false.
                    if (arr_ver.Length == CheckVersion.Length)
                    {
                        int[] version = new int[4];
                        for (int i = 0; i < arr_ver.Length; i++)
                        {
                            version[i] = Convert.ToInt32(arr_ver[i]);
                            if (version[i] > CheckVersion[i])
                            {
                                return true;
                            }
                            if (version[i] < CheckVersion[i])
                            {
                                return false;
                            }
                        }
                        // Reached only when all four parts equal 1.0.0.45.
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
