/*
 * Drives the background side of the scenario page. Two WMI event handlers turn registry values
 * into the ACA flags, the error popups and the IsPerformance/IsBattery flags, and BackgroundWorker
 * handlers play frame sequences into the scenario images. InitList must run before any worker
 * starts, because the ProgressChanged and RunWorkerCompleted handlers index straight into the
 * bitmap lists it fills: 44 frames for Smart and ACA, 56 for the other modes. ScenarioIndex and
 * MainScenarioIndex set Scenario_Info.Index and restart shiftTimer, whose tick saves the index on
 * a new thread, while KB_Timer saves the slider values. ACA_Run passes the ACA choice out through
 * named-pipe registry writes, and MainEntry guards UI initialization with isRunMainEntry.
 */
using CS_CommonAPI;
using CS_CommonAPI.Badge;
using CS_CommonAPI.ColorSetting;
using NamedPipeClientLib;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Systems = System;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using Image = System.Windows.Controls.Image;
using MessageBox = CS_CommonAPI.MessageBox;
using MouseAction = System.Windows.Input.MouseAction;
using Point = System.Windows.Point;
using Registry = Microsoft.Win32.Registry;
using TextBox = System.Windows.Controls.TextBox;
using TextDataFormat = System.Windows.TextDataFormat;
using TickBarPlacement = System.Windows.Controls.Primitives.TickBarPlacement;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Linq;
using Windows.UI.Notifications;

namespace UC_Base_Module
{
    /// <summary>
    /// UC_User_P_ScenarioIntelligent.xaml 的互動邏輯
    /// </summary>
    public partial class UC_User_P_ScenarioIntelligent : UserControl, INotifyPropertyChanged
    {
        // ACA加入處理
        private void WatcherWolf_ACA_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Management event handlers are raised off the UI thread, so the whole body is posted
            // to the dispatcher before it reads the ACA check box or sets any bound flag.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // ACA
                if (ACA.IsChecked == true)
                {
                    // Only case 2 below sets Detected. ACA_Run writes "2" to a value of this same
                    // name when ACA is switched on.
                    int acaStatus = C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "ACA_ST");

                    // Every listed status assigns all three flags (Detected, GetAcaError and
                    // GetAcaInfo). A status that is not listed, such as 1, 4 or 7, leaves them as
                    // they were. Statuses 3, 5, 8, 12 and 13 also open the error popup, and 9 to
                    // 11 switch the ACA mode view.
                    switch (acaStatus)
                    {
                        case 0:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = false;
                            break;
                        case 6:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = true;
                            break;
                        case 2:
                            Detected = true;
                            GetAcaError = false;
                            GetAcaInfo = false;
                            break;
                        case 13:
                            Detected = false;
                            GetAcaError = true;
                            GetAcaInfo = false;
                            // The popup work is posted as a separate dispatcher item, so it runs
                            // after this handler has finished setting the flags. Status 13 shows
                            // error number 5 in uxACA_Control, and ChangeColor runs last so the
                            // popup follows uc_isDark.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;
                                uxACA_Control.Error_Num(5);
                                uxACA_Control.ChangeColor(uc_isDark);
                            }));
                            break;
                        case 3:
                            Detected = false;
                            GetAcaError = true;
                            GetAcaInfo = false;
                            // Status 3 shows error number 2, with the same mask, grid and color
                            // steps as status 13.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;
                                uxACA_Control.Error_Num(2);
                                uxACA_Control.ChangeColor(uc_isDark);
                            }));
                            break;
                        case 5:
                            Detected = false;
                            GetAcaError = true;
                            GetAcaInfo = false;
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;
                                // Status 5 chooses the error number from
                                // uxACA_Control.EnableMic_NotRestart: 6 when it is true, 0
                                // otherwise.
                                if (uxACA_Control.EnableMic_NotRestart)
                                    uxACA_Control.Error_Num(6);
                                else
                                    uxACA_Control.Error_Num(0);
                                uxACA_Control.ChangeColor(uc_isDark);
                            }));
                            break;
                        case 8:
                            Detected = false;
                            GetAcaError = true;
                            GetAcaInfo = false;
                            // Status 8 shows error number 1.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;
                                uxACA_Control.Error_Num(1);
                                uxACA_Control.ChangeColor(uc_isDark);
                            }));
                            break;
                        case 9:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = true;
                            // Statuses 9, 10 and 11 select ACA mode views 0, 1 and 2 with no
                            // popup. switchACA_UI posts its own dispatcher work and sets the
                            // matching still image.
                            switchACA_UI(0);
                            break;
                        case 10:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = true;
                            switchACA_UI(1);
                            break;
                        case 11:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = true;
                            switchACA_UI(2);
                            break;
                        // Status 12 is the only case that sets both GetAcaError and GetAcaInfo to
                        // true. It shows error number 3.
                        case 12:
                            Detected = false;
                            GetAcaError = true;
                            GetAcaInfo = true;
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;
                                uxACA_Control.Error_Num(3);
                                uxACA_Control.ChangeColor(uc_isDark);
                            }));
                            break;
                    }
                }
            }));
        }

        /// <summary>
        /// Unlike the ACA handler, this one runs its body on the event's own thread. It only sets
        /// IsPerformance and IsBattery and then asks General_Setting to re-check. Mode is read as a
        /// string from a full HKLM path; a missing Mode value under an existing key returns the
        /// default "", which takes the default branch.
        /// </summary>
        private void WatcherWolf_EventArrived1(object sender, EventArrivedEventArgs e)
        {
            string mode = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario", "Mode", "").ToString();
            // The flags are rewritten only when Intelligent reads 1; for any other value they keep
            // their previous state. For example, Mode "4" with Intelligent 1 gives IsPerformance
            // false and IsBattery true, while Mode "2" clears both.
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent") == 1)
            {
                switch (mode)
                {
                    case "1":
                        IsPerformance = true;
                        IsBattery = false;
                        break;
                    case "4":
                        IsPerformance = false;
                        IsBattery = true;
                        break;
                    default:
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                }
            }
            // General_Setting is called on every event, whether or not Intelligent was 1, as long
            // as that page object exists.
            if (DataCenter.General_Setting != null)
                DataCenter.General_Setting.isSupertBattery();
        }

        /// <summary>
        /// The timer acts as a one-shot: it stops itself first, so the error path runs once per
        /// Start.
        /// </summary>
        private void ACA_Error_Timer_Tick(object sender, System.EventArgs e)
        {
            ACA_Error_Timer.Stop();
            // The error state is recorded whether or not ACA is checked, but the previous scenario
            // is restored only while ACA is still the checked option.
            Detected = false;
            GetAcaError = true;
            if (ACA.IsChecked == true)
            {
                ACA_Error_BackMode();
            }
        }
        /// <summary>
        /// Returns to the scenario stored in OldScenarioMode by calling the click handlers on the
        /// DataCenter.User_P_ScenarioIntelligent instance with null sender and args, so those
        /// handlers must accept nulls. SmartAuto also checks its button first; the other modes
        /// leave that to their handler. OldScenarioMode of ACA, or any value not listed, does
        /// nothing.
        /// </summary>
        private void ACA_Error_BackMode()
        {
            switch (OldScenarioMode)
            {
                case UserScenarioModeEnum.SmartAuto:
                    DataCenter.User_P_ScenarioIntelligent.Smart_Auto.IsChecked = true;
                    DataCenter.User_P_ScenarioIntelligent.Smart_Auto_Click(null, null);
                    break;
                case UserScenarioModeEnum.HightPerformance:
                    DataCenter.User_P_ScenarioIntelligent.Performance_Mode_Copy_Click(null, null);
                    break;
                case UserScenarioModeEnum.Balanced:
                    DataCenter.User_P_ScenarioIntelligent.Balanced_Mode_Copy_Click(null, null);
                    break;
                case UserScenarioModeEnum.Silent:
                    DataCenter.User_P_ScenarioIntelligent.Silent_Mode_Copy_Click(null, null);
                    break;
                case UserScenarioModeEnum.SuperBattery:
                    DataCenter.User_P_ScenarioIntelligent.Battery_Mode_Click(null, null);
                    break;
                case UserScenarioModeEnum.ACA:
                    break;
            }
        }
        /// <summary>
        /// Creates all six lists anew on each call, so a second call replaces every list instead of
        /// appending to it.
        /// </summary>
        public void InitList()
        {
            Balance_bmList = new ObservableCollection<BitmapImage>();
            Battery_bmList = new ObservableCollection<BitmapImage>();
            Performance_bmList = new ObservableCollection<BitmapImage>();
            Silent_bmList = new ObservableCollection<BitmapImage>();
            Smart_bmList = new ObservableCollection<BitmapImage>();
            Aca_bmList = new ObservableCollection<BitmapImage>();     
            // Builds 44 Smart and 44 ACA frames for i from 11 to 54. The Smart frames come from
            // the AI folder when supportAi is set and from the smart folder otherwise, so
            // supportAi must be decided before this runs.
            for (int i = 11; i < 55; i++)
            {
                if (supportAi)
                {
                    BitmapImage bmAi = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + i + ".png", UriKind.RelativeOrAbsolute));
                    Smart_bmList.Add(bmAi);
                }
                else
                {
                    BitmapImage bmSmart = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Smart_bmList.Add(bmSmart);
                }

                // The ACA art stops at Ambient47. For i 11 to 47 this gives 37 distinct frames
                // (indices 0 to 36), and i 48 to 54 add seven more copies of Ambient47 (indices 37
                // to 43), so the animation holds its last picture.
                if (i > 47)
                {
                    BitmapImage bmAca = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(bmAca);
                }
                else
                {
                    BitmapImage bmAca = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient" + i + ".png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(bmAca);
                }
            }

            //add dark img
            if (DataCenter.PlatformInfo.UI_Platform == 8)
            {
                // Platform 8 swaps in dark ending frames. Removals go from the highest index down,
                // so each RemoveAt still points at its original position. Smart drops indices 43
                // to 41 (44 down to 41 items) and ACA drops 43 to 36 (44 down to 36 items).
                Smart_bmList.RemoveAt(43);
                Smart_bmList.RemoveAt(42);
                Smart_bmList.RemoveAt(41);
                Aca_bmList.RemoveAt(43);
                Aca_bmList.RemoveAt(42);
                Aca_bmList.RemoveAt(41);
                Aca_bmList.RemoveAt(40);
                Aca_bmList.RemoveAt(39);
                Aca_bmList.RemoveAt(38);
                Aca_bmList.RemoveAt(37);
                Aca_bmList.RemoveAt(36);
                // Refills both lists back to 44 items. For i 47 to 54, ACA gets eight
                // Ambient47_dark frames at indices 36 to 43. Smart gets frames only for i 52 to
                // 54, the dark versions of the three it lost, at indices 41 to 43.
                for (int i = 47; i < 55; i++)
                {
                    if (i > 51)
                    {
                        if (supportAi)
                        {
                            BitmapImage bmAi = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(bmAi);
                        }
                        else
                        {
                            BitmapImage bmSmart = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(bmSmart);
                        }
                    }
                    BitmapImage bmAca = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(bmAca);
                }


                // On platform 8 each mode list takes 51 normal frames (i 103 to 153, indices 0 to
                // 50) and then 5 dark frames (i 154 to 158, indices 51 to 55). That makes 56 in
                // all, matching the workers' 0 to 55 range and the index 55 read on completion.
                for (int i = 103; i < 154; i++)
                {
                    BitmapImage bmComfort = new BitmapImage(new Uri("Image/PELRAVELCenter/comfort/comfort_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(bmComfort);
                    // Silent_bmList is filled only when supportManual is set; otherwise it stays
                    // empty, which is why the Silent progress and completion handlers test
                    // supportManual before indexing.
                    if (supportManual)
                    {
                        BitmapImage bmManual = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(bmManual);
                    }
                    BitmapImage bmEco = new BitmapImage(new Uri("Image/PELRAVELCenter/Eco/eco_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Battery_bmList.Add(bmEco);
                    BitmapImage bmPerformance = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(bmPerformance);
                }
                for (int i = 154; i < 159; i++)
                {
                    BitmapImage bmComfort = new BitmapImage(new Uri("Image/PELRAVELCenter/comfort/comfort_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(bmComfort);
                    if (supportManual)
                    {
                        BitmapImage bmManual = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(bmManual);
                    }
                    BitmapImage bmEco = new BitmapImage(new Uri("Image/PELRAVELCenter/Eco/eco_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Battery_bmList.Add(bmEco);
                    BitmapImage bmPerformance = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(bmPerformance);
                }
            }
            else
            {
                // Other platforms use the Bananced and NewECO folders and no dark frames. This
                // still gives 56 frames per list (i 103 to 158), so index 55 is valid on every
                // platform.
                for (int i = 103; i < 159; i++)
                {
                    BitmapImage bmComfort = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(bmComfort);
                    if (supportManual)
                    {
                        BitmapImage bmManual = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(bmManual);
                    }
                    BitmapImage bmEco = new BitmapImage(new Uri("Image/PELRAVELCenter/NewECO/ECO_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Battery_bmList.Add(bmEco);
                    BitmapImage bmPerformance = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(bmPerformance);
                }
            }
        }
        /// <summary>
        /// Runs when the ACA worker ends, including after a cancel or the immediate return on
        /// platform 10. With ACA unchecked it shows the last ACA frame (index 43). With ACA checked
        /// it shows the still image for the current scenario index and then calls ACA_Run, so the
        /// registry write follows the animation.
        /// </summary>
        private void Aca_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ACA.IsChecked != true)
                UxAcaImage.Source = Aca_bmList[43];
            else
            {
              // Indices 0, 1 and 2 use the same quiet, normal and silent image pairs as
              // switchACA_UI modes 0 to 2, taking the dark image when uc_isDark is set. Any other
              // index falls back to frame 43. The index is read through
              // DataCenter.User_P_ScenarioIntelligent.
              switch (DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index)
                {
                    case 0:
                        if (uc_isDark)
                            UxAcaImage.Source = acaImgQuiteDark;
                        else
                            UxAcaImage.Source = acaImgQuite;
                        break;
                    case 1:
                        if (uc_isDark)
                            UxAcaImage.Source = acaImgDark;
                        else
                            UxAcaImage.Source = acaImg;
                        break;
                    case 2:
                        if (uc_isDark)
                            UxAcaImage.Source = acaImgSilentDark;
                        else
                            UxAcaImage.Source = acaImgSilent;
                        break;
                    default:
                        UxAcaImage.Source = Aca_bmList[43];
                        break;
                }

                ACA_Run();
            }
        }
        /// <summary>
        /// Sets uxACA_Control's mode and colors and swaps UxAcaImage to the matching still image,
        /// posting the work to the dispatcher. It returns at once when UxAcaImage is null. A mode
        /// outside 0 to 2 still updates uxACA_Control but leaves the image unchanged.
        /// </summary>
        private void switchACA_UI(int mode)
        {
            if (UxAcaImage == null) return;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                uxACA_Control.Change_ACA_Mode(mode);
                uxACA_Control.ChangeColor(uc_isDark);
                switch (mode)
                {
                    case 0:
                        if (uc_isDark)
                            UxAcaImage.Source = acaImgQuiteDark;
                        else
                            UxAcaImage.Source = acaImgQuite;
                        break;
                    case 1:
                        if (uc_isDark)
                            UxAcaImage.Source = acaImgDark;
                        else
                            UxAcaImage.Source = acaImg;
                        break;
                    case 2:
                        if (uc_isDark)
                            UxAcaImage.Source = acaImgSilentDark;
                        else
                            UxAcaImage.Source = acaImgSilent;
                        break;
                }
            }));
        }
        /// <summary>
        /// Passes the ACA choice out through named-pipe registry writes, connecting the pipe before
        /// writing in both branches. When ACA is on, ACA_ST becomes "2" and ACA_CH becomes "3".
        /// When it is off, the three flags are cleared first so the page shows neither detection
        /// nor error, then ACA_CH becomes "4" and ACA_ST is left as it was.
        /// </summary>
        private void ACA_Run()
        {
            if (ACA.IsChecked == true)
            {
                NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine64,
                    "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario", "ACA_ST", "2");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine64,
                    "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario", "ACA_CH", "3");
            }
            else
            {
                Detected = false;
                GetAcaError = false;
                GetAcaInfo = false;
                NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine64,
                    "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario", "ACA_CH", "4");
            }
        }
        /// <summary>
        /// The reported progress value is used directly as a frame index from 0 to 43, so
        /// Aca_bmList must hold at least 44 items, as InitList builds it.
        /// </summary>
        private void Aca_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxAcaImage.Source = Aca_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// On platform 10 it returns at once, so only the completion handler's still image appears.
        /// Otherwise each step waits about 54 ms, because SpinUntil with a predicate that is never
        /// true just waits out its timeout, and then reports step i. A full run is 44 × 54 = 2376
        /// ms.
        /// </summary>
        private void Aca_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10)
                return;

            for (int i = 0; i <= 43; i++)
            {
                // Cancellation is polled before each wait, so a CancelAsync takes effect within
                // one step. ReportProgress needs the worker to have WorkerReportsProgress set, and
                // CancelAsync needs WorkerSupportsCancellation.
                if (aca_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, (int)((double)54));
                    aca_bw.ReportProgress(i);
                }
            }
        }

        /// <summary>
        /// Smart ends on its last frame, index 43, whether the run finished, was cancelled, or was
        /// skipped on platform 10.
        /// </summary>
        private void Smart_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxSmartImage.Source = Smart_bmList[43];
        }
        private void Smart_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxSmartImage.Source = Smart_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// Same timing as the ACA worker: 44 steps of about 54 ms, polled and reported through
        /// smart_bw, skipped entirely on platform 10.
        /// </summary>
        private void Smart_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10)
                return;

            for (int i = 0; i <= 43; i++)
            {
                if (smart_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, (int)((double)54));
                    smart_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// The four mode workers run 56 steps, i from 0 to 55, matching the 56-frame mode lists. At
        /// about 54 ms a step, a full run takes 56 × 54 = 3024 ms.
        /// </summary>
        private void Battery_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10)
                return;
            for (int i = 0; i <= 55; i++)
            {
                if (Battery_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, (int)((double)54));
                    Battery_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Same loop for the performance frames, polled and reported through Performance_bw.
        /// </summary>
        private void Performance_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10)
                return;

            for (int i = 0; i <= 55; i++)
            {
                if (Performance_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, (int)((double)54));
                    Performance_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Same loop for the silent frames. It still runs when supportManual is off, and the silent
        /// handlers then ignore each step.
        /// </summary>
        private void Silent_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10)
                return;

            for (int i = 0; i <= 55; i++)
            {
                if (Silent_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, (int)((double)54));
                    Silent_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Same loop for the balanced frames, but it polls and reports through Balanced_bw, so its
        /// steps reach whichever ProgressChanged handler is attached to Balanced_bw.
        /// </summary>
        private void User_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10)
                return;

            for (int i = 0; i <= 55; i++)
            {
                if (Balanced_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, (int)((double)54));
                    Balanced_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Every mode animation ends on index 55, the last of its 56 frames.
        /// </summary>
        private void Battery_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxBatteryImage.Source = Battery_bmList[55];
        }
        /// <summary>
        /// Progress values 0 to 55 map one to one onto Battery_bmList frames.
        /// </summary>
        private void Battery_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxBatteryImage.Source = Battery_bmList[e.ProgressPercentage];
        }
        private void Performance_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxExtremeImage.Source = Performance_bmList[55];
        }
        private void Performance_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxExtremeImage.Source = Performance_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// Skipped without supportManual, because Silent_bmList is empty then and index 55 would
        /// not exist.
        /// </summary>
        private void Silent_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (supportManual)
                UxSilentImage.Source = Silent_bmList[55];
        }
        private void Silent_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (supportManual)
                UxSilentImage.Source = Silent_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// Balanced completion and progress use Balance_bmList and show it in UxBalancedImage.
        /// </summary>
        private void User_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxBalancedImage.Source = Balance_bmList[55];
        }
        private void User_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxBalancedImage.Source = Balance_bmList[e.ProgressPercentage];
        }
        private void IntelACA_Initialize()
        {
        }
        private void Current_KB_Timer_Tick(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Stops itself, so the save happens once per Start. The slider values go into
        /// Scenario_Info.KB and PB and to file only when isChangeUserScenario is false, so a tick
        /// during a scenario switch saves nothing. The int cast truncates, so a slider value of
        /// 37.8 is stored as 37. userChangeKB is cleared either way.
        /// </summary>
        private void KB_Timer_Tick(object sender, System.EventArgs e)
        {
            KB_Timer.Stop();
            if (isChangeUserScenario == false)
            {
                Scenario_Info.KB = (int)uxSliderKeyboard.Value;
                Scenario_Info.PB = (int)uxSlider.Value;
                SaveScenario_InfoFile();
            }
            userChangeKB = false;

        }
        /// <summary>
        /// ScenarioIndex and MainScenarioIndex stop and restart shiftTimer on every call, so three
        /// calls within one interval lead to a single save. SaveScenario_IndexMode runs on a new
        /// thread instead of inside the tick. isScenarioChange is cleared right after that thread
        /// starts, not when the save ends.
        /// </summary>
        private void ShiftTimer_Tick(object sender, System.EventArgs e)
        {
            shiftTimer.Stop();
            Thread_Set = new Thread(SaveScenario_IndexMode);
            Thread_Set.Start();
            isScenarioChange = false;
        }
        /// <summary>
        /// Forwards an index to MainUI as the matching set-mode command: 1 extreme, 2 balanced, 3
        /// silent (CMD_SetSlientMode), 4 battery. Other values send nothing. The send is posted to
        /// the dispatcher, so the caller's thread doesn't matter.
        /// </summary>
        public void ScenarioIndexWMI(int index)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                switch (index)
                {
                    case 1:
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetExtremeMode);
                        break;
                    case 2:
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBalancedMode);
                        break;
                    case 3:
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetSlientMode);
                        break;
                    case 4:
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBatteryMode);
                        break;
                }
            }));
        }
        /// <summary>
        /// Records the index and reloads its details without touching any radio button. A value
        /// outside 1 to 4 leaves Scenario_Info.Index unchanged but still restarts shiftTimer and
        /// calls getDetail.
        /// </summary>
        public void MainScenarioIndex(int index)
        {
            // isScenarioChange stays set until ShiftTimer_Tick clears it. Stop followed by Start
            // restarts the countdown, so the save waits a full interval after the latest call.
            isScenarioChange = true;
            isChangeUserScenario = true;
            shiftTimer.Stop();
            shiftTimer.Start();

            switch (index)
            {
                case 1:
                    Scenario_Info.Index = 1;
                    break;
                case 2:
                    Scenario_Info.Index = 2;
                    break;
                case 3:
                    Scenario_Info.Index = 3;
                    break;
                case 4:
                    Scenario_Info.Index = 4;
                    break;
            }
            getDetail();
            // The sliders are set on the dispatcher from the KB and PB values in Scenario_Info
            // after getDetail.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
            }));
            isChangeUserScenario = false;
        }
        /// <summary>
        /// Sets the page's controls for a scenario index. Values 1 to 4 check the matching manual
        /// mode button, collapse uxIntelligentGrid and show UxManualImg; 61 checks Smart_Auto on
        /// the DataCenter instance and does the reverse. Every listed case clears IsPerformance and
        /// IsBattery, and other values change nothing. It neither writes Scenario_Info nor restarts
        /// shiftTimer.
        /// </summary>
        public void wmiScenario(int index)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                switch (index)
                {
                    case 1:
                        Performance_Mode_Copy.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Collapsed;
                        UxManualImg.Visibility = Visibility.Visible;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                    case 2:
                        Balanced_Mode_Copy.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Collapsed;
                        UxManualImg.Visibility = Visibility.Visible;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                    case 3:
                        Silent_Mode_Copy.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Collapsed;
                        UxManualImg.Visibility = Visibility.Visible;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                    case 4:
                        Battery_Mode.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Collapsed;
                        UxManualImg.Visibility = Visibility.Visible;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                    case 61:
                        DataCenter.User_P_ScenarioIntelligent.Smart_Auto.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Visible;
                        UxManualImg.Visibility = Visibility.Collapsed;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                }
            }));
        }
        /// <summary>
        /// Checks the mode button, records the index, reloads its details and schedules the save
        /// through shiftTimer. For example, index 3 checks Silent_Mode_Copy and sets
        /// Scenario_Info.Index to 3, while index 5 checks nothing and keeps the old index but still
        /// restarts the timer and calls getDetail.
        /// </summary>
        public void ScenarioIndex(int index)
        {
            isScenarioChange = true;
            isChangeUserScenario = true;
            shiftTimer.Stop();
            shiftTimer.Start();

            switch (index)
            {
                case 1:
                    Performance_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 1;
                    break;
                case 2:
                    Balanced_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 2;
                    break;
                case 3:
                    Silent_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 3;
                    break;
                case 4:
                    Battery_Mode.IsChecked = true;
                    Scenario_Info.Index = 4;
                    break;
            }
            getDetail();
            Dispatcher.BeginInvoke((Action)(() =>
            {
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
            }));
            isChangeUserScenario = false;
        }

        /// <summary>
        /// Returns 1 when isRunMainEntry is already set and 9999 once past that guard; this method
        /// never clears the flag. With MainThread true, UI_Ini starts on a new thread only while
        /// Thread_Init is null, and MainUI gets CMD_UPDATE_UI_SHOW if the control is visible. If
        /// Thread_Init already exists, nothing starts but the flag stays set. With MainThread
        /// false, UI_Ini is posted to the dispatcher instead.
        /// </summary>
        public int MainEntry(bool MainThread = false)
        {
            //varManual quick switch set to performance will show two Thread_Init
            if (isRunMainEntry)
                return 1;
            else
                isRunMainEntry = true;

            if (MainThread)
            {
                if (Thread_Init == null)
                {
                    // isMainThread is assigned only on this path, and before the thread is
                    // started.
                    isMainThread = MainThread;
                    Thread_Init = new System.Threading.Thread(UI_Ini);
                    Thread_Init.Start();

                    if (this.IsVisible == true)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                    }
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    UI_Ini();
                }));
            }

            return 9999;
        }

    }

}
