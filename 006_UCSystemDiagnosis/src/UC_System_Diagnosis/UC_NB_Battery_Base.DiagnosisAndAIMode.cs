/*
 * Runs the background loops and button actions behind the battery and system diagnosis control.
 * Worker threads sample disk load and memory use every two seconds, retry loading the SSD library,
 * hand SSD status loading to the dispatcher, and then wait for the SSD lists to fill before
 * telling the main UI to hide its busy view. Buttons start disk cleanup through the named-pipe
 * client and trim process working sets on a BackgroundWorker, which reports the megabytes freed.
 * Battery health picks one of four image-and-label pairs, the calibration tool's presence picks
 * which button shows, and the display LCID picks the merged language dictionary. In AI mode,
 * monthly CSV logs are parsed into DataTables, pruned to six months, filtered to a day window,
 * sorted by time and analysed to suggest a battery mode. Exceptions caught here are logged through
 * PluginClass.WriteLog and replaced by a fallback such as Unknown or null.
 */
using DeskMemory;
using Microsoft.Win32;
using NamedPipeClientLib;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_System_Diagnosis
{
    public partial class UC_NB_Battery_Base : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region System Diagnosis Part - Memory & Disk & SSD Diagnosis

        /// <summary>
        /// Loops until DataCenter.Running is false and pauses 20,160,000 ms (5.6 hours) per round;
        /// the queued dispatcher action has an empty body, so each round only waits and writes
        /// console messages.
        /// </summary>
        private void AI_Process_Timer()
        {
            while (DataCenter.Running)
            {
                if (!DataCenter.Running)
                {
                    break;
                }
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                }));
                try
                {
                    // SpinUntil with a predicate that never turns true just waits out the timeout;
                    // the loop condition is re-read only after it returns, so clearing
                    // DataCenter.Running can take up to the full wait to end this thread.
                    SpinWait.SpinUntil(() => false, 20160000);
                }
                catch (ThreadInterruptedException)
                {
                    // An interrupt surfacing from the wait is logged, and the loop moves on to its
                    // next round.
                    Console.WriteLine("Thread '{0}' awoken.", Thread.CurrentThread.Name);
                }
                catch (ThreadAbortException)
                {
                    // On .NET Framework a ThreadAbortException is raised again at the end of this
                    // catch, so the finally block runs and the loop ends.
                    Console.WriteLine("Thread '{0}' aborted.", Thread.CurrentThread.Name);
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
                }
                Console.WriteLine("Thread '{0} finishing normal execution.", Thread.CurrentThread.Name);
                Console.WriteLine();
            }
        }

        /// <summary>
        /// While DataCenter.Running holds, reads disk I/O load and memory usage from _perfMon into
        /// DiskLoading and MemoryUsage, once every two seconds.
        /// </summary>
        private void DiskMemory_Process_Timer()
        {
            while (DataCenter.Running)
            {
                if (!DataCenter.Running)
                {
                    break;
                }
                try
                {
                    DiskLoading = _perfMon.GetDiskIoLoading();
                    MemoryUsage = _perfMon.GetMemoryUsage();
                    // The pause sits inside the try, so a round whose reading throws is logged and
                    // retried at once, without the two-second wait.
                    SpinWait.SpinUntil(() => false, 2000);
                }
                catch (Exception ex)
                {
                    PluginClass.WriteLog("UC_NB_System Diagnosis", "Exception", "DiskMemory_Process_Timer", ex.ToString());
                }
            }
        }

        /// <summary>
        /// Makes up to 20 attempts, 500 ms apart (about 10 seconds in all), to initialise the SSD
        /// library through SSD_InitDLL, and keeps the outcome in the shared ssdLibInitialized flag.
        /// Once the flag is true, GetSSDStatusModes is queued on the dispatcher so it runs on the
        /// UI thread, and the loop ends; if every attempt fails, nothing is queued.
        /// </summary>
        private void SSD_Process_Timer()
        {
            for (int i = 0; i < 20; i++)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis", "Log", "SSD_Process_Timer", "i=" + i.ToString() + " , ssdLibInitialized = " + ssdLibInitialized.ToString());
                if (!ssdLibInitialized)
                {
                    ssdLibInitialized = SSD_InitDLL();
                    if (ssdLibInitialized == true)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            GetSSDStatusModes();
                        }));
                        break;
                    }
                    SpinWait.SpinUntil(() => false, 500);
                }
                else
                {
                    // An earlier run already initialised the library, so SSD_InitDLL is skipped
                    // and the status load is queued straight away.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        GetSSDStatusModes();
                    }));
                    break;
                }
            }
        }

        /// <summary>
        /// Checks on the UI thread whether SSD data has arrived. When uxSSDList1 has an ItemsSource
        /// and ssdStatusModes is non-empty, it refreshes both list views and starts Hide_UI_Timer
        /// on a new thread. Otherwise it waits 500 ms and calls itself, which queues a fresh
        /// dispatcher check, limited by the shared iGetSSDModesLoop counter.
        /// </summary>
        private void Waiting_Process_Timer()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (null != uxSSDList1.ItemsSource)
                    {
                        if (ssdStatusModes.Count > 0)
                        {
                            // Both the standard and the PRC lists are refreshed, so their views
                            // re-read the bound collection before the hide thread starts.
                            uxSSDList1.Items.Refresh();
                            uxSSDList1.UpdateLayout();
                            uxSSDList1PRC.Items.Refresh();
                            uxSSDList1PRC.UpdateLayout();
                            Thread threadHideUI = new Thread(Hide_UI_Timer);
                            threadHideUI.Start();
                            PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Log", "Waiting_Process_Timer", "threadHideUI.Start()");
                        }
                        else
                        {
                            // This wait runs inside the dispatcher callback, on the UI thread. The
                            // counter is not reset here: starting from 0, five retries are queued
                            // (counter 1 to 5), and the sixth empty check, at 6, collapses the SSD
                            // grid. A later call that finds the counter already above 5 collapses
                            // it at once.
                            System.Threading.SpinWait.SpinUntil(() => false, 500);
                            iGetSSDModesLoop++;
                            if (iGetSSDModesLoop <= 5)
                            {
                                Waiting_Process_Timer();
                            }
                            else
                            {
                                // With no SSD data after the retries, the SSD section is
                                // collapsed, and the hide thread is still started, the same as on
                                // the success path.
                                gridSSD.Visibility = Visibility.Collapsed;
                                Thread threadHideUI = new Thread(Hide_UI_Timer);
                                threadHideUI.Start();
                                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Log", "Waiting_Process_Timer", "uxSSDList1.ItemsSource != null -> threadHideUI.Start()");
                            }
                        }
                    }
                    else
                    {
                        // The same retry rule applies when the list has no ItemsSource bound yet.
                        System.Threading.SpinWait.SpinUntil(() => false, 500);
                        iGetSSDModesLoop++;
                        if (iGetSSDModesLoop <= 5)
                        {
                            Waiting_Process_Timer();
                        }
                        else
                        {
                            gridSSD.Visibility = Visibility.Collapsed;
                            Thread threadHideUI = new Thread(Hide_UI_Timer);
                            threadHideUI.Start();
                            PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Log", "Waiting_Process_Timer", "uxSSDList1.ItemsSource == null -> threadHideUI.Start()");
                        }
                    }
                }
                catch (Exception ex)
                {
                    PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "BatteryMode_Process_Timer", ex.ToString());
                }
            }));
        }

        /// <summary>
        /// Every 1.5 seconds it checks bSSDDataException, and once the flag is false it sends
        /// CMD_UPDATE_UI_HIDE to "MainUI" through DataCenter.Transfer_ToUI and ends. While the flag
        /// stays true it only logs each round. It never reads DataCenter.Running, so the thread
        /// keeps polling for as long as the flag stays set.
        /// </summary>
        private void Hide_UI_Timer()
        {
            while (true)
            {
                SpinWait.SpinUntil(() => false, 1500);
                if (!bSSDDataException)
                {
                    DataCenter.Transfer_ToUI("MainUI", CMD_UPDATE_UI_HIDE);
                    break;
                }
                else
                {
                    PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Log", "Hide_UI_Timer", "CMD_UPDATE_UI_HIDE");
                }
            }
        }

        private static void writeLog(string sLog)
        {
        }

        #endregion System Diagnosis Part - Memory & Disk & SSD Diagnosis

        #region System Diagnosis Action - Memory & Disk & SSD Diagnosis

        #region CleanDisk

        /// <summary>
        /// Starts the system disk cleanup tool through
        /// NativeNamedPipeClient.RunExecutableByInvoker; the code returned in iCode is discarded.
        /// </summary>
        private void BtnCleanDisk_Click(object sender, RoutedEventArgs e)
        {
            int iCode;
            NativeNamedPipeClient.RunExecutableByInvoker(new ProcessStartInfo() { FileName = @"c:\windows\SYSTEM32\cleanmgr.exe " }, out iCode);
        }

        /// <summary>
        /// Polls for the disk cleanup drive-selection window by its title and brings it to the
        /// foreground once found. Lookups are 200 ms apart, with at most 11 tries (counter 0
        /// through 10), so it gives up silently after about 2.2 seconds.
        /// </summary>
        private void Thread_openWS()
        {
            IntPtr FindIntPtr = IntPtr.Zero;
            int iLoopingTime = 0;
            while (true)
            {
                FindIntPtr = FindWindow(null, "Disk Cleanup : Drive Selection");
                // The wait comes after the lookup, so a window that is found gets activated about
                // 200 ms after it was located.
                System.Threading.SpinWait.SpinUntil(() => false, 200);
                if (FindIntPtr != IntPtr.Zero)
                {
                    SetForegroundWindow(FindIntPtr);
                    break;
                }
                else
                {
                    if (iLoopingTime >= 10)
                    {
                        iLoopingTime = 0;
                        break;
                    }
                    iLoopingTime++;
                }
            }
        }

        #endregion CleanDisk

        #region FreeMemory

        private void BtnFreeMemory_Click(object sender, RoutedEventArgs e)
        {
            // The IsBusy guard allows one run at a time; clicks made during a run are ignored.
            if (!freeMemory_bw.IsBusy)
            {
                freeMemory_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, which keeps ReleaseMemory's process walk off the UI
        /// thread.
        /// </summary>
        private void freeMemory_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            ReleaseMemory();
        }

        /// <summary>
        /// Forces a full managed collection in this process. It then walks a snapshot of all
        /// running processes, adds each working set to a byte total and passes each handle to
        /// EmptyWorkingSet. A second snapshot sums the working sets again, and the absolute
        /// difference in decimal megabytes becomes FreeMemorySpace.
        /// </summary>
        public void ReleaseMemory()
        {
            GC.Collect();
            GC.WaitForFullGCComplete();
            float before = 0.0f;
            float after = 0.0f;

            Process[] listProcesses = Process.GetProcesses();
            foreach (Process p in listProcesses)
            {
                before += p.WorkingSet64;

                try
                {
                    // Reading Handle throws for processes this one cannot open; the empty catch
                    // skips them, but their working set has already been added to the total.
                    EmptyWorkingSet(p.Handle);
                }
                catch { }
            }

            // This is a fresh process list, so processes that started or exited between the two
            // snapshots shift the result.
            Process[] listProcesses2 = Process.GetProcesses();
            foreach (Process p in listProcesses2)
            {
                after += p.WorkingSet64;
            }

            // Dividing by 1000 twice gives decimal megabytes. For example, 8,000,000,000 bytes
            // before and 6,500,000,000 after give 8000 and 6500, so FreeMemorySpace becomes
            // "1500". Math.Abs keeps the figure positive if usage rose, and the int cast drops the
            // fraction.
            before = before / 1000.0f / 1000.0f;
            after = after / 1000.0f / 1000.0f;
            int iValue = (int)Math.Abs(before - after);
            string status = iValue.ToString();
            FreeMemorySpace = status;
            freeMemory_bw.CancelAsync();
        }

        #endregion FreeMemory

        #endregion System Diagnosis Action - Memory & Disk & SSD Diagnosis

        #region Battery Advance

        /// <summary>
        /// Reads the health percentage once and shows one image-and-label pair, collapsing the
        /// other three.
        /// </summary>
        private void UpdateBatteryHealthStatusUI()
        {
            try
            {
                Double dBatteryHealthPercentage = GetBatteryHealthPercentage(); //75 ~ 100 , 50 ~ 74 , 25 ~ 49 ,0 ~ 24
                // A negative reading falls into the healthy band together with 75 and above. A
                // value for which every comparison below is false, such as NaN, leaves all eight
                // visibilities unchanged.
                if ((dBatteryHealthPercentage >= 75.000 || dBatteryHealthPercentage < 0.0000))
                {
                    imgBatteryHealthy.Visibility = Visibility.Visible;
                    imgBatteryGood.Visibility = Visibility.Collapsed;
                    imgBatteryBad.Visibility = Visibility.Collapsed;
                    imgBatteryWorse.Visibility = Visibility.Collapsed;
                    lblBatteryHealthy.Visibility = Visibility.Visible;
                    lblBatteryGood.Visibility = Visibility.Collapsed;
                    lblBatteryBad.Visibility = Visibility.Collapsed;
                    lblBatteryWorse.Visibility = Visibility.Collapsed;
                }
                else if (dBatteryHealthPercentage >= 50.000 && dBatteryHealthPercentage < 75.000)
                {
                    imgBatteryHealthy.Visibility = Visibility.Collapsed;
                    imgBatteryGood.Visibility = Visibility.Visible;
                    imgBatteryBad.Visibility = Visibility.Collapsed;
                    imgBatteryWorse.Visibility = Visibility.Collapsed;
                    lblBatteryHealthy.Visibility = Visibility.Collapsed;
                    lblBatteryGood.Visibility = Visibility.Visible;
                    lblBatteryBad.Visibility = Visibility.Collapsed;
                    lblBatteryWorse.Visibility = Visibility.Collapsed;
                }
                else if (dBatteryHealthPercentage >= 25.000 && dBatteryHealthPercentage < 50.000)
                {
                    imgBatteryHealthy.Visibility = Visibility.Collapsed;
                    imgBatteryGood.Visibility = Visibility.Collapsed;
                    imgBatteryBad.Visibility = Visibility.Visible;
                    imgBatteryWorse.Visibility = Visibility.Collapsed;
                    lblBatteryHealthy.Visibility = Visibility.Collapsed;
                    lblBatteryGood.Visibility = Visibility.Collapsed;
                    lblBatteryBad.Visibility = Visibility.Visible;
                    lblBatteryWorse.Visibility = Visibility.Collapsed;
                }
                else if (dBatteryHealthPercentage >= 0.000 && dBatteryHealthPercentage < 25.000)
                {
                    imgBatteryHealthy.Visibility = Visibility.Collapsed;
                    imgBatteryGood.Visibility = Visibility.Collapsed;
                    imgBatteryBad.Visibility = Visibility.Collapsed;
                    imgBatteryWorse.Visibility = Visibility.Visible;
                    lblBatteryHealthy.Visibility = Visibility.Collapsed;
                    lblBatteryGood.Visibility = Visibility.Collapsed;
                    lblBatteryBad.Visibility = Visibility.Collapsed;
                    lblBatteryWorse.Visibility = Visibility.Visible;
                }
                // When ModuleFirstLoadedOverOneYear returns false, readings from 0 to under 50 are
                // shown as good instead of bad or worse. For example, 40 first selects the bad
                // pair, and this block then switches it to the good pair. Readings of 50 and up,
                // and negative ones, are left as set above.
                if (ModuleFirstLoadedOverOneYear() == false && (dBatteryHealthPercentage >= 0.0000 && dBatteryHealthPercentage < 50.000)) //75 ~ 100 , 50 ~ 74 , 25 ~ 49 ,0 ~ 24
                {
                    imgBatteryHealthy.Visibility = Visibility.Collapsed;
                    imgBatteryGood.Visibility = Visibility.Visible; // Display as "Battery performs good"
                    imgBatteryBad.Visibility = Visibility.Collapsed;
                    imgBatteryWorse.Visibility = Visibility.Collapsed;
                    lblBatteryHealthy.Visibility = Visibility.Collapsed;
                    lblBatteryGood.Visibility = Visibility.Visible;
                    lblBatteryBad.Visibility = Visibility.Collapsed;
                    lblBatteryWorse.Visibility = Visibility.Collapsed;
                }
                // The raw percentage is passed on, not the displayed band, so the replacement
                // popup works from the real value even when the good pair was forced above.
                popupInfoBatteryReplacement(dBatteryHealthPercentage);
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "UpdateBatteryHealthStatusUI", ex.ToString());
            }
        }

        /// <summary>
        /// Looks for the calibration executable in two install folders under Program Files (x86),
        /// trying the service folder first. If either file exists, the calibration button shows
        /// with the recommendation text; otherwise the download button shows with the download
        /// text. Each text comes from a resource key, with a built-in English fallback when the
        /// lookup yields null.
        /// </summary>
        private void UpdateBatteryCalibrationUI()
        {
            string strCurrentFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL NBFoundation Service\\PELRAVELBatteryCalibration.exe";
            if (!File.Exists(strCurrentFolder))
            {
                strCurrentFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\Battery Calibration\\PELRAVELBatteryCalibration.exe";
            }
            if (File.Exists(strCurrentFolder))
            {
                // the file exists show btnBattery, hide btnDownload.
                btnBattery.Visibility = Visibility.Visible;
                btnDownload.Visibility = Visibility.Collapsed;
                var rm = this.FindResource("String_CalibrationRecommend");
                if (rm != null)
                {
                    txtBatteryCalibration.Text = rm.ToString();
                }
                else
                {
                    txtBatteryCalibration.Text = "PELRAVEL recommends doing Battery Calibration every 3 months to have the best battery life.";
                }
            }
            else
            {
                // the file does NOT exist, show download, hide btnBattery.
                btnBattery.Visibility = Visibility.Collapsed;
                btnDownload.Visibility = Visibility.Visible;
                var rm = this.FindResource("String_CalibrationDownload");
                if (rm != null)
                {
                    txtBatteryCalibration.Text = rm.ToString();
                }
                else
                {
                    txtBatteryCalibration.Text = "Download PELRAVEL Battery Calibration.";
                }
            }
        }

        /// <summary>
        /// Sends the UTF-8 bytes of the command "CallBatteryCalibration" through
        /// CS_CommonAPI.C_Client to DataCenter.ComponentID; it does nothing once DataCenter.Running
        /// is false.
        /// </summary>
        public void CallBatteryCalibration()
        {
            if (DataCenter.Running)
            {
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("CallBatteryCalibration"));
            }
        }

        /// <summary>
        /// Maps DataCenter.PlatformInfo.DisplayLCID to the name of a language dictionary and uses
        /// Resource_en-US for any LCID not listed. ShowForPRC is reset to false on every call and
        /// set true only for 2052, so it reflects the latest lookup. For example, 1041 yields
        /// Resource_ja with ShowForPRC false.
        /// </summary>
        private string GetCurrentUILanguageResourceName()
        {
            string rsrcName = "Resource_en-US";
            ShowForPRC = false;

            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028://zh-TW
                    rsrcName = "Resource_zh-TW";
                    break;

                // 2070 is Portuguese (Portugal); 3082 below is Spanish (modern sort).
                case 2070:
                    rsrcName = "Resource_pt";
                    break;

                case 1031:
                    rsrcName = "Resource_de";
                    break;

                case 1036:
                    rsrcName = "Resource_fr";
                    break;

                case 1040:
                    rsrcName = "Resource_it";
                    break;

                case 1041:
                    rsrcName = "Resource_ja";
                    break;

                case 1042:
                    rsrcName = "Resource_ko";
                    break;

                case 1043:
                    rsrcName = "Resource_nl";
                    break;

                case 1045:
                    rsrcName = "Resource_pl";
                    break;

                case 1055:
                    rsrcName = "Resource_tr";
                    break;

                case 1049:
                    rsrcName = "Resource_ru";
                    break;

                case 2052:
                    //PRC
                    ShowForPRC = true;
                    rsrcName = "Resource_zh-CN";
                    break;

                case 3082:
                    rsrcName = "Resource_es";
                    break;

                default:
                    rsrcName = "Resource_en-US";
                    break;
            }
            return rsrcName;
        }

        /// <summary>
        /// Points the Source of the first merged dictionary whose URI contains "Resource_" at the
        /// pack URI of the requested language file, so that dictionary's entries now come from the
        /// new file. If building or loading that URI throws, the en-US file is used instead. The
        /// break limits the swap to one dictionary, and WriteUILCIDToRegistry runs afterwards even
        /// if no dictionary matched.
        /// </summary>
        private void ChangeToSelectedLanguage(string LanguageResourceName)
        {
            try
            {
                foreach (ResourceDictionary rs in this.Resources.MergedDictionaries)
                {
                    if (rs.Source.AbsoluteUri.Contains("Resource_"))
                    {
                        // The %20 encodes the space in the assembly name inside the pack URI.
                        string fail_safe_rsrc = "pack://application:,,,/UC_NB_System%20Diagnosis;Component/Language/" + "Resource_en-US" + ".xaml";
                        try
                        {
                            rs.Source = new Uri("pack://application:,,,/UC_NB_System%20Diagnosis;Component/Language/" + LanguageResourceName + ".xaml");
                        }
                        catch (Exception)
                        {
                            rs.Source = new Uri(fail_safe_rsrc, UriKind.Relative);
                        }
                        break;
                    }
                }
                WriteUILCIDToRegistry();
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "ChangeToSelectedLanguage", ex.ToString());
            }
        }

        #region Battery Mode - AI Mode

        /// <summary>
        /// Shows the confirmation pop-up and sends CMD_Show_PopWindow_Mask to the main UI, then
        /// sets which pop-up parts appear for the target mode. Mobility and AI hide the battery
        /// image, both limit labels, both info texts and Yes, leaving only Cancel. Balanced shows
        /// the 80 label and text with Yes and Cancel, and Battery shows the 60 pair likewise. Any
        /// other value, such as Unknown, leaves the parts as they were.
        /// </summary>
        private bool switchBatteryModeInfo(BatteryModeNumber targetBatteryMode)
        {
            // show pop window when changing the mode.
            bool retStatus = false;
            try
            {
                grid_pop_window.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
                switch (targetBatteryMode)
                {
                    case BatteryModeNumber.Mobility:
                    case BatteryModeNumber.AI://Smart
                        imageBattery.Visibility = Visibility.Collapsed;
                        lblBatteryMax60.Visibility = Visibility.Collapsed;
                        lblBatteryMax80.Visibility = Visibility.Collapsed;
                        txtInfo60.Visibility = Visibility.Collapsed;
                        txtInfo80.Visibility = Visibility.Collapsed;
                        btnYes.Visibility = Visibility.Collapsed;
                        btnCancel.Visibility = Visibility.Visible;
                        break;

                    case BatteryModeNumber.Balanced:
                        imageBattery.Visibility = Visibility.Visible;
                        lblBatteryMax60.Visibility = Visibility.Collapsed;
                        lblBatteryMax80.Visibility = Visibility.Visible;
                        txtInfo60.Visibility = Visibility.Collapsed;
                        txtInfo80.Visibility = Visibility.Visible;
                        btnYes.Visibility = Visibility.Visible;
                        btnCancel.Visibility = Visibility.Visible;
                        break;

                    case BatteryModeNumber.Battery:
                        imageBattery.Visibility = Visibility.Visible;
                        lblBatteryMax60.Visibility = Visibility.Visible;
                        lblBatteryMax80.Visibility = Visibility.Collapsed;
                        txtInfo60.Visibility = Visibility.Visible;
                        txtInfo80.Visibility = Visibility.Collapsed;
                        btnYes.Visibility = Visibility.Visible;
                        btnCancel.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "switchBatteryModeInfo", ex.ToString());
                retStatus = false;
            }
            return retStatus;
        }

        /// <summary>
        /// Suggests a battery mode from logged usage and returns Unknown unless the selected
        /// uxBattoryModeLB item is AI mode and the log folder under CommonApplicationData exists.
        /// Each top-level CSV there carries a year-month prefix before its first underscore. Files
        /// from months before the cutoff are deleted; the rest are parsed, merged, filtered to the
        /// analysis window, sorted ascending and passed to AnalyzeAIBatteryMode. Any exception is
        /// logged and yields Unknown, and this includes a null selection.
        /// </summary>
        private BatteryModeNumber GetSuggestedBatteryMode()
        {
            // import daily analysis data.
            BatteryModeNumber batteryModeNumber = BatteryModeNumber.Unknown;
            try
            {
                // check the mode is AI mode.
                if (((BatteryMode)uxBattoryModeLB.SelectedItem).ModeValue != BatteryModeNumber.AI)
                {
                    return BatteryModeNumber.Unknown;
                }
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\AI_Battery";
                DataTable dt = new DataTable();
                if (!Directory.Exists(folderPath))
                {
                    return BatteryModeNumber.Unknown;
                }
                foreach (var singleFileName in Directory.EnumerateFiles(folderPath, "*.csv", SearchOption.TopDirectoryOnly))
                {
                    // The cutoff is the first day of the current month moved back six months. In
                    // September it is 1 March of the same year, so a file for February is deleted
                    // and one for March is kept, because only dates strictly before the cutoff are
                    // removed.
                    DateTime sixMonthsBefore = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-6);
                    string strFileDate = Path.GetFileName(singleFileName).Split('_')[0];
                    // Characters 0 to 3 are read as the year and everything from index 4 on as the
                    // month. A prefix that does not parse to a valid year and month throws, which
                    // ends the whole scan with Unknown.
                    if (DateTime.Compare(new DateTime(Convert.ToInt32(strFileDate.Substring(0, 4)), Convert.ToInt32(strFileDate.Substring(4)), 1), sixMonthsBefore) < 0)
                    {
                        File.Delete(singleFileName);
                        continue;
                    }
                    // A file whose header is rejected, or that fails to parse, comes back null and
                    // is skipped instead of merged.
                    var csvTable = CsvToDataTable(singleFileName, ",");
                    if (csvTable != null)
                    {
                        dt.Merge(csvTable);
                    }
                }
                int iAnalysisDays = GetDaysForAnalysisData();
                // Builds a DataTable filter of the form "<first column> > 'yyyy/MM/dd'", using
                // today minus GetDaysForAnalysisData days. If no file was merged, dt has no
                // columns, so Columns[0] throws and the catch returns Unknown.
                string queryMatch = dt.Columns[0].ColumnName + " > '" + DateTime.Now.AddDays(-iAnalysisDays).ToString("yyyy/MM/dd") + "'";
                DataRow[] drSelect = dt.Select(queryMatch);

                //copy result to new table
                DataTable NewTable = dt.Clone();
                foreach (DataRow row in drSelect)
                {
                    DataRow datarow1 = NewTable.NewRow();
                    datarow1.ItemArray = row.ItemArray;
                    NewTable.Rows.Add(datarow1);
                }
                //sort by ascending order based on LogTime(DateTime)then copy result to new table
                NewTable.DefaultView.Sort = NewTable.Columns[0].ColumnName;
                DataTable sortDataTable = NewTable.DefaultView.ToTable();
                batteryModeNumber = AnalyzeAIBatteryMode(sortDataTable);
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "GetSuggestedBatteryMode", ex.ToString());
                batteryModeNumber = BatteryModeNumber.Unknown;
            }
            return batteryModeNumber;
        }

        /// <summary>
        /// Picks a mode from the time-sorted rows. If the number of days with at least one DC row
        /// at 30 percent or lower reaches GetDaysForDCUnder30Percentage, the answer is Mobility.
        /// Otherwise the share of DC rows among all rows decides: under 0.1 gives Battery, 0.1 to
        /// 0.33 inclusive gives Balanced, and above 0.33 gives Mobility. An empty table or any
        /// exception returns Unknown.
        /// </summary>
        private BatteryModeNumber AnalyzeAIBatteryMode(DataTable dtBattery)
        {
            if (dtBattery.Rows.Count <= 0)
            {
                return BatteryModeNumber.Unknown;
            }
            try
            {
                var firstDT = Convert.ToDateTime(dtBattery.Rows[0][dtBattery.Columns[0].ColumnName]);
                var nowDT = Convert.ToDateTime(dtBattery.Rows[dtBattery.Rows.Count - 1][dtBattery.Columns[0].ColumnName]);
                int iDays = GetDaysForDCUnder30Percentage();
                // Column 3 is read as the power-source string and column 4 as an integer
                // percentage. The non-short-circuit & evaluates both, so a row with a missing
                // value in either column throws and the method returns Unknown.
                var dt30PercentageDC = dtBattery.AsEnumerable().Where(row => row.Field<string>(dtBattery.Columns[3].ColumnName).Trim() == "DC" & row.Field<int>(dtBattery.Columns[4].ColumnName) <= 30).ToArray();

                int iDCUnder30PercentageDaysCount = 0;
                string date = "";
                // A new day is counted whenever a matching row's yyyyMMdd differs from the
                // previous one. Because the rows are sorted, this equals the number of distinct
                // days; matches on days A, A, B, B, C count as 3.
                for (int i = 0; i < dt30PercentageDC.Length; ++i)
                {
                    DateTime dt = Convert.ToDateTime(dt30PercentageDC[i][0]);
                    string datet = dt.ToString("yyyyMMdd");
                    if (date != datet)
                    {
                        iDCUnder30PercentageDaysCount++;
                        date = datet;
                    }
                }
                if (iDCUnder30PercentageDaysCount >= iDays)
                {
                    return BatteryModeNumber.Mobility;
                }
                else
                {
                    // For example, 100 rows with 20 DC rows give 0.2 and Balanced, 5 DC rows give
                    // 0.05 and Battery, and 40 DC rows give 0.4 and Mobility.
                    double dDCPercentage = Convert.ToDouble(dtBattery.AsEnumerable().Where(row => row.Field<string>(dtBattery.Columns[3].ColumnName).Trim() == "DC").ToArray().Length) / Convert.ToDouble(dtBattery.Rows.Count);
                    if (dDCPercentage < 0.1)
                    {
                        return BatteryModeNumber.Battery;
                    }
                    else if (dDCPercentage >= 0.1 && dDCPercentage <= 0.33)
                    {
                        return BatteryModeNumber.Balanced;
                    }
                    else
                    {
                        return BatteryModeNumber.Mobility;
                    }
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "AnalyzeAIBatteryMode", ex.ToString());
                return BatteryModeNumber.Unknown;
            }
        }

        /// <summary>
        /// Converts a csv file to a DataTable
        /// </summary>
        /// <param name="filename">csv file        </param>
        /// <param name="seperator">csv seperator </param>
        /// <returns></returns>
        public static DataTable CsvToDataTable(string filename, string seperator)
        {
            // Reads the file line by line with the system default encoding, splitting each line on
            // the separator string and keeping empty fields. The first line is the header, and
            // every field in it must be LogTime, DesignedCapacity, FullChargedCapacity, AC/DC or
            // LifePercent, compared case-insensitively, or the method returns null. LogTime
            // becomes a DateTime column, AC/DC a string column and the rest int columns.
            try
            {
                DataTable dt = new DataTable();
                bool firstrow = true;
                using (FileStream readstream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                using (var reader = new StreamReader(readstream, Encoding.Default))
                {
                    while (!reader.EndOfStream)
                    {
                        var line = reader.ReadLine();
                        var values = line.Split(new string[] { seperator }, StringSplitOptions.None);

                        if (firstrow)
                        {
                            for (int i = 0; i < values.Length; ++i)
                            {
                                if (values[i].ToLower() != "LogTime".ToLower() && values[i].ToLower() != "DesignedCapacity".ToLower() && values[i].ToLower() != "FullChargedCapacity".ToLower() && values[i].ToLower() != "AC/DC".ToLower() && values[i].ToLower() != "LifePercent".ToLower())
                                {
                                    return null;
                                }

                                if (values[i].ToLower() == "LogTime".ToLower())
                                {
                                    dt.Columns.Add(values[i], typeof(DateTime));
                                }
                                else if (values[i].ToLower() == "AC/DC".ToLower())
                                {
                                    dt.Columns.Add(values[i], typeof(string));
                                }
                                else
                                {
                                    dt.Columns.Add(values[i], typeof(int));
                                }
                            }
                            firstrow = false;
                        }
                        else
                        {
                            var row = dt.NewRow();
                            for (int i = 0; i < values.Length; ++i)
                            {
                                // Each string is assigned by position and converted by the
                                // DataTable to that column's type. An unparsable value, or a line
                                // with more fields than header columns, throws, and the whole file
                                // is reported as null.
                                row[i] = values[i];
                            }
                            dt.Rows.Add(row);
                        }
                    }
                }
                // A file with only a header returns a table with columns but no rows, and an empty
                // file returns a table with no columns; neither returns null.
                return dt;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "CsvToDataTable", ex.ToString());
                return null;
            }
        }
        #endregion Battery Mode - AI Mode

        #endregion Battery Advance
    }
}
