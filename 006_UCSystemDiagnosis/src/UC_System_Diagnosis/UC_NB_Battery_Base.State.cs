using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NamedPipeClientLib;

namespace UC_System_Diagnosis
{
    /// <summary>
    /// The page's state, its types, its requests to the component's SDK plug-in and its start-up.
    /// </summary>
    public partial class UC_NB_Battery_Base
    {
        #region Types

        public enum PopupInfoNumber
        {
            None,
            ReplaceRecommended_SSD,
            ReplaceRecommended_Battery,
            LowDiskSpace,
            AIDetectMode_Mobility,
            AIDetectMode_Mobility_Set,
            AIDetectMode_Balanced,
            AIDetectMode_Balanced_Set,
            AIDetectMode_Battery,
            AIDetectMode_Battery_Set,
            FanDustChecking_Healthy,
            FanDustChecking_Recommended,
            FanDustChecking_RecommendedHighly,
            FanDustChecking_SuggestExecution,
            FanDustChecking_BIOSUpdate
        }

        /// <summary>
        /// The battery modes by the number stored as BatteryMode: 0 mobility (full charge), 1
        /// balanced (80%), 2 battery (60%), 3 AI.
        /// </summary>
        public enum BatteryModeNumber
        {
            Unknown = -1,
            Mobility = 0,
            Balanced = 1,
            Battery = 2,
            AI = 3
        }

        /// <summary>0 is healthy: the replacement notice is cleared at 0 and at Good.</summary>
        public enum SSDHealthLevelNumber
        {
            Healthy = 0,
            Good,
            Bad,
            Worse,
            Unknown
        }

        public enum StatisticData
        {
            BatteryModeChangeCount
        }

        /// <summary>One drive as the SSD lists show it.</summary>
        public class SSDStatusMode
        {
            public string SSDName { get; set; }
            public int SpaceFree { get; set; }
            public string SpaceFreeString { get; set; }
            public int SpaceTotal { get; set; }
            public string SpaceTotalString { get; set; }
            public int SpaceUsed { get; set; }
            public string SpaceUsedString { get; set; }
            public double SpaceUsedPercentage { get; set; }
            public int SpaceUsedPercentageAngle { get; set; }
            public int SpaceNotUsedPercentageAngle { get; set; }
            public SSDHealthLevelNumber SSDHealthLevel { get; set; }
            public string SSDHealthLevelString { get; set; }
            public int Temperature { get; set; }
            public int TemperatureF { get; set; }
            public Visibility SSDTemperatureShow { get; set; }
            public Visibility SSDDirectStorageShow { get; set; }
            public double SSDBlockWidth { get; set; }
            public double SpaceUsedWidth { get; set; }
            public int SSDNameFontSize { get; set; }
            public int SpaceUsedFontSize { get; set; }
        }

        /// <summary>One entry of the battery mode list.</summary>
        public class BatteryMode
        {
            public BatteryModeNumber ModeValue { get; set; }
        }

        #endregion

        #region State

        internal static string sBatteryModeKeyName = @"Software\Wow6432Node\PELRAVEL\PELRAVEL Center\NoteBook";
        internal static string sBatteryModeKeyName_LM = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\System Diagnosis";
        internal static string sBatteryModeValueName = "BatteryMode";
        // The temperature unit the Gaming Gear settings keep: "0" Celsius, "1" Fahrenheit.
        private static string sGameGearKeyName = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MainData";
        private static string sTempatureValueName = "Temperature_Unit";
        // The fan dust check suggestion the notification broker raises: "0" once its toast was clicked.
        private static string sToastFanDustCheckingKeyName = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\FanDustCheck";
        private static string sSuggestFanDustCheckShown = "SuggestFanDustCheckShown";

        internal static bool bPopupOnScreen = false;
        internal static int iBatteryMode = 0;
        internal static ObservableCollection<SSDStatusMode> ssdStatusModes = new ObservableCollection<SSDStatusMode>();
        private ObservableCollection<SSDStatusMode> ssdStatusModes1 = new ObservableCollection<SSDStatusMode>();
        private ObservableCollection<SSDStatusMode> ssdStatusModes2 = new ObservableCollection<SSDStatusMode>();

        private bool ssdLibInitialized = false;
        private int iGetSSDModesLoop = 0;
        private bool bSSDDataException = false;
        private bool bSupportFanDustChecking = false;
        private bool showForPRC = false;
        private int iBatteryModeSwitchBefore = 0;
        private int iBatteryModeSwitchAfter = 0;
        private int iAIImageClickCount = 0;

        private int _diskLoading = 0;
        private double diskLoadingWith = 0;
        private int _memoryUsage = 0;
        private double memoryWith = 0;
        private int freeSpaceInMB = 0;
        private DeskMemory.PerfMon _perfMon = new DeskMemory.PerfMon();

        private bool bStarted = false;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("psapi.dll")]
        private static extern int EmptyWorkingSet(IntPtr hwProc);

        #endregion

        #region Start-up

        /// <summary>
        /// Sets the page going: language, skin, battery mode list, SSD lists, battery health and
        /// calibration, the stored statistics, the worker loops and the notices. The lists, the
        /// workers and the memory worker's handlers are set up on the first load only.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataContext = this;
                ChangeToSelectedLanguage(GetCurrentUILanguageResourceName());
                ChangeToSelectedLayout();

                if (!bStarted)
                {
                    bStarted = true;

                    foreach (BatteryModeNumber mode in new[] { BatteryModeNumber.Mobility, BatteryModeNumber.Balanced, BatteryModeNumber.Battery, BatteryModeNumber.AI })
                    {
                        batteryModes.Add(new BatteryMode { ModeValue = mode });
                    }
                    uxBattoryModeLB.ItemsSource = batteryModes;

                    uxSSDList1.ItemsSource = ssdStatusModes1;
                    uxSSDList2.ItemsSource = ssdStatusModes2;
                    uxSSDList1PRC.ItemsSource = ssdStatusModes1;
                    uxSSDList2PRC.ItemsSource = ssdStatusModes2;

                    freeMemory_bw.WorkerSupportsCancellation = true;
                    freeMemory_bw.DoWork += freeMemory_bw_DoWork;
                    freeMemory_bw.RunWorkerCompleted += FreeMemory_bw_RunWorkerCompleted;

                    StartThread(DiskMemory_Process_Timer);
                    StartThread(AI_Process_Timer);
                    StartThread(SSD_Process_Timer);
                    Waiting_Process_Timer();
                }

                int iMode = GetBatteryMode();
                if (iMode >= 0 && iMode < batteryModes.Count)
                {
                    uxBattoryModeLB.SelectedIndex = iMode;
                }

                RestoreRegistryKeyValues();
                ProcessStatisticData();
                UpdateBatteryHealthStatusUI();
                UpdateBatteryCalibrationUI();
                InitButotnRunDirectStorageDiagnosis();

                popupInfoAIChargerDetect();
                popupInfoSSDReplacement();
                popupInfoSSDLowDiskSpace();
                PopupFanDustCheckSuggestion();
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog(PluginClass.sPGName, "Exception", "UserControl_Loaded", ex.ToString());
            }
        }

        private static void StartThread(ThreadStart start)
        {
            Thread thread = new Thread(start);
            thread.IsBackground = true;
            thread.Start();
        }

        #endregion

        #region Battery mode

        /// <summary>
        /// A new mode chosen in the list: the 80% and 60% caps ask first (Yes applies them), full
        /// charge and AI are applied at once.
        /// </summary>
        private void UxBattoryModeLB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BatteryMode selected = uxBattoryModeLB.SelectedItem as BatteryMode;
            if (selected == null || (int)selected.ModeValue == iBatteryMode)
            {
                return;
            }

            iBatteryModeSwitchBefore = iBatteryMode;
            iBatteryModeSwitchAfter = (int)selected.ModeValue;

            if (selected.ModeValue == BatteryModeNumber.Balanced || selected.ModeValue == BatteryModeNumber.Battery)
            {
                bPopupOnScreen = true;
                switchBatteryModeInfo(selected.ModeValue);
                return;
            }

            iBatteryMode = iBatteryModeSwitchAfter;
            SaveBatteryMode(iBatteryMode);
            if (iBatteryMode < 3)
            {
                WriteECtoBatteryMode(iBatteryMode);
            }
            else
            {
                SetAIChargerEnableDate();
                int iAIBatteryMode = GetAIBatteryMode();
                WriteECtoBatteryMode(iAIBatteryMode);
                UpdateSystemTrayIconToAIChargerMode(iAIBatteryMode);
            }
            AddStatisticData(StatisticData.BatteryModeChangeCount);
        }

        /// <summary>Stores the chosen mode where GetBatteryMode and the service read it.</summary>
        private static void SaveBatteryMode(int iMode)
        {
            if (RegistryExisted("CU", sBatteryModeKeyName, sBatteryModeValueName))
            {
                WriteRegistry("CU", sBatteryModeKeyName, sBatteryModeValueName, iMode.ToString());
            }
            else
            {
                CreateRegistry("CU", sBatteryModeKeyName, sBatteryModeValueName, iMode.ToString());
            }
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKLM, sBatteryModeKeyName_LM, sBatteryModeValueName, iMode.ToString());
        }

        /// <summary>
        /// Has the component's SDK plug-in set the charge limit of mode 0 to 2 in the embedded
        /// controller ("WriteECtoBatteryMode;mode"), as it reads it back for ReadECBatteryMemory.
        /// </summary>
        internal static void WriteECtoBatteryMode(int iMode)
        {
            SendToComponent("WriteECtoBatteryMode;" + iMode.ToString());
        }

        /// <summary>
        /// Keeps the mode the AI charger chose and shows it in the host's tray icon, with the mode
        /// cycle command the tray takes (the mode plus one in the ninth byte).
        /// </summary>
        internal static void UpdateSystemTrayIconToAIChargerMode(int iAIBatteryMode)
        {
            SetAIBatteryModeRegistry(iAIBatteryMode);
            if (DataCenter.Transfer_ToUI != null)
            {
                DataCenter.Transfer_ToUI("MainUI", new byte[] { 0x02, 0x0, 0x0, 0x01, 0xFF, 0xFF, 0x01, 0x01, (byte)(iAIBatteryMode + 1) });
            }
        }

        /// <summary>
        /// The battery's health: full-charge capacity over designed capacity, in percent, of the
        /// newest row of the battery logs; -1 when there is no row.
        /// </summary>
        internal static double GetBatteryHealthPercentage()
        {
            try
            {
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\AI_Battery";
                if (!Directory.Exists(folderPath))
                {
                    return -1;
                }
                DataRow newest = null;
                foreach (string fileName in Directory.EnumerateFiles(folderPath, "*.csv", SearchOption.TopDirectoryOnly))
                {
                    DataTable table = CsvToDataTable(fileName, ",");
                    if (table == null)
                    {
                        continue;
                    }
                    foreach (DataRow row in table.Rows)
                    {
                        if (newest == null || (DateTime)row["LogTime"] > (DateTime)newest["LogTime"])
                        {
                            newest = row;
                        }
                    }
                }
                if (newest == null)
                {
                    return -1;
                }
                return Convert.ToDouble(newest["FullChargedCapacity"]) / Convert.ToDouble(newest["DesignedCapacity"]) * 100;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog(PluginClass.sPGName, "Exception", "GetBatteryHealthPercentage", ex.ToString());
                return -1;
            }
        }

        private void btnBattery_Click(object sender, RoutedEventArgs e)
        {
            CallBatteryCalibration();
        }

        #endregion

        #region SSD

        private string GetSSDHealth(SSDHealthLevelNumber ssdHealthLevel)
        {
            return ssdHealthLevel.ToString();
        }

        // The SSD library runs in the component's SDK plug-in; each request is its own name.
        private bool SSD_InitDLL()
        {
            return SendToComponent("SSD_InitDLL") == "True";
        }

        private void SSD_ReleaseDLL()
        {
            SendToComponent("SSD_ReleaseDLL");
        }

        private int SSD_GetDiskCount()
        {
            int iCount;
            return Int32.TryParse(SendToComponent("SSD_GetDiskCount"), out iCount) ? iCount : 0;
        }

        private string SSD_GetModel()
        {
            return SendToComponent("SSD_GetModel");
        }

        private string SSD_GetTemperature()
        {
            return SendToComponent("SSD_GetTemperature");
        }

        private string SSD_GetLifeCycle()
        {
            return SendToComponent("SSD_GetLifeCycle");
        }

        private string SSD_GetTotalDiskSize()
        {
            return SendToComponent("SSD_GetTotalDiskSize");
        }

        private string SSD_GetFreeDiskSize()
        {
            return SendToComponent("SSD_GetFreeDiskSize");
        }

        private string SSD_GetDriveMap()
        {
            return SendToComponent("SSD_GetDriveMap");
        }

        private string SSD_GetDirectStorageStatus()
        {
            return SendToComponent("SSD_GetDirectStorageStatus");
        }

        /// <summary>The reply to a text request to the component's SDK plug-in; "" when none.</summary>
        private static string SendToComponent(string sCommand)
        {
            try
            {
                if (DataCenter.Running == false)
                {
                    return "";
                }
                byte[] result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(sCommand));
                return result == null ? "" : Encoding.UTF8.GetString(result);
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog(PluginClass.sPGName, "Exception", sCommand, ex.ToString());
                return "";
            }
        }

        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        #endregion

        #region Fan dust check

        /// <summary>Support is bit 7 of the fan check register (0x5B).</summary>
        private bool GetSupportFanDustCheckingStatus()
        {
            try
            {
                bool success = false;
                byte[] value = NativeNamedPipeClient.WMI2.Get_Data(0x5B, ref success);
                if (!success)
                {
                    return false;
                }
                FanSmartTest.CheckFanSupportAndNumber(value);
                return FanSmartTest.FanSupport;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog(PluginClass.sPGName, "Exception", "GetSupportFanDustCheckingStatus", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Starts the fan dust check; a BIOS below 0x112 is asked to update first. The result is
        /// kept for the notification broker (FanDustCheckStatus) and shown in the fan notice.
        /// </summary>
        private void btnFanDustCheck_Click(object sender, RoutedEventArgs e)
        {
            if (BIOSLessThan0x112())
            {
                popupInfoNumber = PopupInfoNumber.FanDustChecking_BIOSUpdate;
                bPopupOnScreen = true;
                grid_pop_update.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
                return;
            }

            FanSmartTest.StartFanCheck(bSupportFanDustChecking);
            StartThread(FanDustCheck_Process);
        }

        /// <summary>Waits up to a minute, once a second, for the check's result.</summary>
        private void FanDustCheck_Process()
        {
            FanStatus fanStatus = new FanStatus();
            for (int i = 0; i < 60; i++)
            {
                SpinWait.SpinUntil(() => false, 1000);
                string sResult = FanSmartTest.CheckFanStatus(bSupportFanDustChecking, fanStatus);
                PopupInfoNumber number;
                if (!Enum.TryParse("FanDustChecking_" + sResult, out number) || sResult == "")
                {
                    continue;
                }

                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKLM, sBatteryModeKeyName_LM, "FanDustCheckStatus", sResult);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowFanNotice(number);
                }));
                return;
            }
        }

        /// <summary>Offers the check once the broker's toast about it was clicked.</summary>
        private void PopupFanDustCheckSuggestion()
        {
            if (!bSupportFanDustChecking || bPopupOnScreen)
            {
                return;
            }
            bool bIsReadOK = false;
            string sShown = NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.HKLM, sToastFanDustCheckingKeyName, sSuggestFanDustCheckShown, ref bIsReadOK);
            if (bIsReadOK && sShown == "0")
            {
                ShowFanNotice(PopupInfoNumber.FanDustChecking_SuggestExecution);
            }
        }

        private void ShowFanNotice(PopupInfoNumber number)
        {
            bPopupOnScreen = true;
            popupInfoNumber = number;
            popupInfo();
            grid_pop_fan.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
        }

        private void btnOKFan_Click(object sender, RoutedEventArgs e)
        {
            popupInfoNumber = PopupInfoNumber.None;
            bPopupOnScreen = false;
            grid_pop_fan.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        #endregion
    }
}
