/*
 * A WPF user control that drives a system diagnosis view. It shows disk-loading and memory bars,
 * free-memory text, per-SSD status cards, popups for fan dust checking and updates, and a battery
 * mode read from the registry. The constructor sets the static Instance and copies the fan-dust
 * support flag into ShowForPRC, and ShowForPRC then decides which set of grids (the PRC ones or
 * the standard ones) supplies widths and storyboards. GetSSDStatusModes reads several
 * comma-separated strings from the SSD_* calls, all indexed by the same disk position, and filters
 * out some disks. It builds one SSDStatusMode card per remaining disk and splits the cards into a
 * first row of two and a second row for the rest. The property setters raise PropertyChanged so
 * bound bar widths and texts refresh.
 */
#region Using directives

using NamedPipeClientLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls;
using System.ComponentModel;
using System.Management;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Globalization;
using UC_Dynamic;

#endregion User Definition

namespace UC_System_Diagnosis
{
    /// <summary>
    /// UC_NB_Battery_Base.xaml 的互動邏輯
    /// </summary>
    public partial class UC_NB_Battery_Base : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Any exception during construction is logged twice and swallowed, so the control still
        /// constructs; steps after the failing one are skipped.
        /// </summary>
        public UC_NB_Battery_Base()
        {
            try
            {
                InitializeComponent();

                MonitorResumeRegistry();

                // Each construction replaces the static Instance, so only the most recently built
                // control is reachable through it. MonitorResumeRegistry runs before this
                // assignment.
                Instance = this;

                bSupportFanDustChecking = GetSupportFanDustCheckingStatus();

                // The setter only stores the field, while the getter ANDs it with
                // bSupportFanDustChecking, so ShowForPRC reads true only when fan dust checking is
                // supported.
                ShowForPRC = bSupportFanDustChecking;
            }
            catch (Exception ex)
            {
                writeLog(ex.ToString());

                PluginClass.WriteLog(PluginClass.sPGName, "Exception", "UC_NB_Battery_Base", ex.ToString());
            }
        }

        /// <summary>
        /// Reads BIOSVersion from HKLM through the named pipe and takes the text after the last
        /// dot. It parses that text as hexadecimal and returns true only when the value is below
        /// 0x112. For example, a last segment "10A" is 0x10A and gives true, "112" gives false, and
        /// "200" is read as 0x200, not 200. An empty version, an unparseable segment or any
        /// exception all return false.
        /// </summary>
        private bool BIOSLessThan0x112()
        {
            try
            {
                bool bIsReadOK = false;

                string path = @"HARDWARE\DESCRIPTION\System\BIOS";

                // bIsReadOK is not consulted afterwards; only an empty string is treated as a
                // missing version.
                string BIOSVersion = NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, path, "BIOSVersion", ref bIsReadOK);

                PluginClass.WriteLog(PluginClass.sPGName, "Log", "BIOSLessThan0x112", "BIOS Version :" + BIOSVersion);

                if (BIOSVersion == "")
                {
                    PluginClass.WriteLog(PluginClass.sPGName, "Log", "BIOSLessThan0x112", "BIOS Version is empty , return false => not support Fan Dust Check");

                    return false;
                }

                // Split always returns at least one element, so taking the last one doesn't throw.
                // With no dot, the whole version string is parsed.
                string[] BIOSVersionSplit = BIOSVersion.Split('.');

                int BIOSVersionValue = 0;

                // NumberStyles.HexNumber does not accept a "0x" prefix, so a segment written that
                // way fails to parse and the method returns false.
                var IsParse = Int32.TryParse(BIOSVersionSplit[BIOSVersionSplit.Length - 1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out BIOSVersionValue);

                if (IsParse)
                {
                    PluginClass.WriteLog(PluginClass.sPGName, "Log", "BIOSLessThan0x112", "BIOS Version :" + BIOSVersionValue.ToString("X"));

                    if (BIOSVersionValue < 0x112)
                    {
                        PluginClass.WriteLog(PluginClass.sPGName, "Log", "BIOSLessThan0x112", "BIOS Version < 0x112 , return true => less than 0x112");

                        return true;
                    }
                    else
                    {
                        PluginClass.WriteLog(PluginClass.sPGName, "Log", "BIOSLessThan0x112", "BIOS Version >=0x112 , return false => greater than or equal to 0x112");

                        return false;
                    }
                }
                else
                {
                    PluginClass.WriteLog(PluginClass.sPGName, "Log", "BIOSLessThan0x112", "Try parse BIOS Version failed");

                    return false;
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog(PluginClass.sPGName, "Exception", "BIOSLessThan0x112", ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// Records "1" under sSuggestFanDustCheckShown in HKLM before starting the check. It then
        /// runs the fan dust check handler with a null sender and null args and collapses the fan
        /// popup.
        /// </summary>
        private void btnGoFanDustChecking_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sToastFanDustCheckingKeyName, sSuggestFanDustCheckShown, "1");

            btnFanDustCheck_Click(null, null);

            grid_pop_fan.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clears the popup bookkeeping (popupInfoNumber and bPopupOnScreen), hides the update
        /// popup and sends the hide-mask command to "MainUI". btnGoToUpdate_Click reuses it as
        /// well.
        /// </summary>
        private void btnCancelUpdate_Click(object sender, RoutedEventArgs e)
        {
            popupInfoNumber = PopupInfoNumber.None;

            bPopupOnScreen = false;

            grid_pop_update.Visibility = Visibility.Collapsed;

            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        private void btnGoToUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The popup is closed first, so its state and mask are already cleared if
            // Process.Start throws.
            btnCancelUpdate_Click(null, null);

            // Process.Start with a URI string hands it to the shell, which opens whatever handler
            // is registered for that scheme.
            Process.Start("pelravel-mc:update");
        }

        /// <summary>
        /// PropertyChanged starts as an empty delegate, so invoking it without a null check works
        /// when no binding has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, (new PropertyChangedEventArgs(prop)));
        }

        public static UC_NB_Battery_Base Instance { get; private set; }

        /// <summary>
        /// Each show/hide command pair is byte-for-byte identical except for the final byte. They
        /// are sent as opaque arrays through DataCenter.Transfer_ToUI.
        /// </summary>
        private byte[] CMD_UPDATE_UI_SHOW = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };

        private byte[] CMD_UPDATE_UI_HIDE = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        private byte[] CMD_Show_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };

        private byte[] CMD_Hide_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        private Define_MonitoringData _monitoringData = new Define_MonitoringData();

        ObservableCollection<BatteryMode> batteryModes = new ObservableCollection<BatteryMode>();

        /// <summary>
        /// Tracks which popup is open; btnCancelUpdate_Click resets it to None.
        /// </summary>
        private PopupInfoNumber popupInfoNumber = PopupInfoNumber.None;

        /// <summary>
        /// Connects the pipe and reads the battery mode string from HKCU. If the read fails, it
        /// writes "0" there directly through Microsoft.Win32.Registry and reads again. The parsed
        /// number is stored in the static iBatteryMode and then pushed to the EC. Values below 3
        /// are written as-is; 3 or more write GetAIBatteryMode's result instead and update the tray
        /// icon. For example, "1" writes 1 and returns 1, while "3" writes the AI result and still
        /// returns 3.
        /// </summary>
        static int GetBatteryMode()
        {
            try
            {
                bool bIsReadOK = true;

                NativeNamedPipeClient.ConnectNamedPipeServer();

                string strCurrentBatteryMode = NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_CURRENT_USER, sBatteryModeKeyName, sBatteryModeValueName, ref bIsReadOK);

                if (bIsReadOK == false)
                {
                    // CreateSubKey opens the key if it already exists, otherwise creates it, so
                    // this write works in both cases.
                    Registry.CurrentUser
                    .CreateSubKey(sBatteryModeKeyName)
                    .SetValue(sBatteryModeValueName, "0", RegistryValueKind.String);

                    strCurrentBatteryMode = NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_CURRENT_USER, sBatteryModeKeyName, sBatteryModeValueName, ref bIsReadOK);
                }

                int _batteryMode = 0;

                var IsParse = Int32.TryParse(strCurrentBatteryMode, out _batteryMode);

                // Assigned before the validity check, so a failed parse stores 0, the value
                // TryParse leaves in its out argument.
                iBatteryMode = _batteryMode;

                if (bIsReadOK && IsParse)
                {
                    // Only the upper bound is checked, so any parsed value below 3, including a
                    // negative one, goes straight to WriteECtoBatteryMode.
                    if (_batteryMode < 3)
                    {
                        WriteECtoBatteryMode(_batteryMode);
                    }
                    else
                    {
                        int AIBatteryMode = GetAIBatteryMode();

                        WriteECtoBatteryMode(AIBatteryMode);

                        UpdateSystemTrayIconToAIChargerMode(AIBatteryMode);
                    }
                }
                else
                {
                    // A failed read or parse returns 0, and the EC is not written.
                    _batteryMode = 0;
                }

                return _batteryMode;
            }
            catch
            {
                return 0;
            }
        }

        BackgroundWorker freeMemory_bw = new BackgroundWorker();

        private List<CodeData> L_CodeData = new List<CodeData>();

        /// <summary>
        /// Scales the percentage to the current bar's pixel width. For example, a 300-wide bar with
        /// value 40 gives 120. Unlike MemoryUsage, the value is not clamped, so 150 gives 450.
        /// </summary>
        public int DiskLoading
        {
            get { return _diskLoading; }
            set
            {
                _diskLoading = value;

                if(ShowForPRC)
                {
                    // ActualWidth is 0 until WPF has laid out the grid, so a value set before
                    // layout produces a zero-width bar.
                    DiskLoadingWith = gridDiskProcessBarPRC.ActualWidth * ((double)value / 100);
                }
                else
                {
                    DiskLoadingWith = gridDiskProcessBar.ActualWidth * ((double)value / 100);
                }
                
                OnPropertyChanged("DiskLoading");
            }
        }

        public double DiskLoadingWith
        {
            get { return diskLoadingWith; }
            set
            {
                diskLoadingWith = value;

                OnPropertyChanged("DiskLoadingWith");
            }
        }

        private int _cpuUsage = 10;

        /// <summary>
        /// Out-of-range input is replaced by 0 rather than by the nearest bound, so 120 and -5 both
        /// show an empty bar. The width is the bar's ActualWidth times the percentage; for example,
        /// 400 at 75 gives 300.
        /// </summary>
        public int MemoryUsage
        {
            get { return _memoryUsage; }
            set
            {
                if (value <= 100 && value >= 0)
                {
                    _memoryUsage = value;
                }
                else
                {
                    _memoryUsage = 0;
                }

                if (ShowForPRC)
                {
                    MemoryWith = gridMemoryProcessBarPRC.ActualWidth * ((double)_memoryUsage / 100);
                }
                else
                {
                    MemoryWith = gridMemoryProcessBar.ActualWidth * ((double)_memoryUsage / 100);
                }
                    
                OnPropertyChanged("MemoryUsage");
            }
        }

        /// <summary>
        /// Stored as whole megabytes. Values under 1024 show as MB; larger ones are divided by 1024
        /// and formatted with "#.##" in the current culture. For example, 512 gives "512 MB", 1536
        /// gives "1.5 GB" and 2048 gives "2 GB".
        /// </summary>
        public string FreeMemorySpace
        {
            get
            {
                int iMemorySpace = Convert.ToInt32(freeSpaceInMB);
                if (iMemorySpace < 1024)
                {
                    return iMemorySpace.ToString() + " MB";
                }
                else
                {
                    return ((double)iMemorySpace / 1024).ToString("#.##") + " GB";
                }
            }
            set
            {
                // Convert.ToInt32 turns a null string into 0 and throws FormatException on
                // non-numeric text.
                freeSpaceInMB = Convert.ToInt32(value);

                OnPropertyChanged("FreeMemorySpace");
            }
        }

        public double MemoryWith
        {
            get { return memoryWith; }
            set
            {
                memoryWith = value;

                OnPropertyChanged("MemoryWith");
            }
        }

        /// <summary>
        /// The setter compares against the stored field, not against the combined getter result. So
        /// when bSupportFanDustChecking is false, a change is still raised but the getter keeps
        /// returning false.
        /// </summary>
        public bool ShowForPRC
        {
            get
            {
                return bSupportFanDustChecking && showForPRC ;
            }
            set
            {
                if (showForPRC != value)
                {
                    showForPRC = value;

                    OnPropertyChanged("ShowForPRC");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Picks the free-memory storyboard that matches the active layout. FindResource throws if
        /// the key isn't defined in scope.
        /// </summary>
        void FreeMemory_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Storyboard sbGetMemoryInfo;
            if (ShowForPRC)
            {
                sbGetMemoryInfo = (Storyboard)FindResource("sbFreeMemoryPRC");
            }
            else
            {
                sbGetMemoryInfo = (Storyboard)FindResource("sbFreeMemory");
            }
                
            sbGetMemoryInfo.Begin();
        }

        /// <summary>
        /// Rebuilds ssdStatusModes and its two row lists from the SSD library. Every SSD_* string
        /// is split on commas and read by disk index 0..iDiskCount-1, which assumes each string
        /// lists the disks in the same order with at least iDiskCount entries. Any exception goes
        /// to the catch, which hides both SSD layouts and reinitialises the library.
        /// </summary>
        private void GetSSDStatusModes()
        {
            try
            {
                // This branch hides only the standard SSD controls; the PRC ones keep their
                // current visibility.
                if (ssdLibInitialized == false)
                {
                    PluginClass.WriteLog(PluginClass.sPGName, "Log", "GetSSDStatusModes", "!ssdLibInitialized => return");
                    gridSSD.Visibility = Visibility.Collapsed;
                    txtSSDStatus.Visibility = Visibility.Collapsed;
                    btnRunDirectStorageDiagnosis.Visibility = Visibility.Collapsed;
                    return;
                }
                else
                {
                    PluginClass.WriteLog(PluginClass.sPGName, "Log", "GetSSDStatusModes", "ssdLibInitialized => continue");
                    txtSSDStatus.Visibility = Visibility.Visible;
                    btnRunDirectStorageDiagnosis.Visibility = Visibility.Visible;
                }

                int iDiskCount = SSD_GetDiskCount();

                PluginClass.WriteLog(PluginClass.sPGName, "Log", "GetSSDStatusModes", "iDiskCount : " + iDiskCount.ToString());

                // With zero or a negative count, the existing card lists and their visibility are
                // left unchanged.
                if (iDiskCount <= 0)
                {
                    return;
                }

                gridSSD.Visibility = Visibility.Visible;

                string[] MultiSSDNames = new string[iDiskCount];

                // Each model entry is split at its first underscore. The text before it becomes
                // the disk's tag in MultiSSDNames, and the rest becomes the name. For example,
                // "NVME_Disk A" gives tag "NVME" and name "Disk A". An entry without an underscore
                // makes Substring(0, -1) throw.
                string[] _SSDNames = SSD_GetModel().Split(',');

                for (int i = 0; i < iDiskCount; i++)
                {
                    int iUnderscore = _SSDNames[i].IndexOf('_');
                    MultiSSDNames[i] = _SSDNames[i].Substring(0, iUnderscore);
                    // Replace removes every occurrence of the tag plus underscore, not only the
                    // leading one.
                    _SSDNames[i] = _SSDNames[i].Replace(MultiSSDNames[i] + "_", "");
                }

                string[] _SSDTemperatures = SSD_GetTemperature().Split(',');

                for (int i = 0; i < iDiskCount; i++)
                {
                    // Temperature and life-cycle entries carry the same tag prefix, which is
                    // stripped using the tag found for the same index.
                    _SSDTemperatures[i] = _SSDTemperatures[i].Replace(MultiSSDNames[i] + "_", "");
                }

                string[] _SSDSpaceUseds = SSD_GetLifeCycle().Split(',');

                for (int i = 0; i < iDiskCount; i++)
                {
                    _SSDSpaceUseds[i] = _SSDSpaceUseds[i].Replace(MultiSSDNames[i] + "_", "");
                }

                // Keeps the text after the first underscore; with no underscore, IndexOf returns
                // -1 and the whole entry is kept. An unparseable value copies the previous disk's
                // total, or "" for the first disk. For example, "A_512000,B_x" becomes
                // "512000","512000".
                string[] _SSDSpaceTotals = SSD_GetTotalDiskSize().Split(',');
                string sPreTotal = "";
                for (int i = 0; i < iDiskCount; i++)
                {
                    try
                    {
                        int iUnderscore = _SSDSpaceTotals[i].IndexOf("_");
                        string strValue = _SSDSpaceTotals[i].Substring(iUnderscore + 1);
                        int iTemp;
                        var result = Int32.TryParse(strValue, out iTemp);
                        if (result == false)
                        {
                            _SSDSpaceTotals[i] = sPreTotal;
                        }
                        else
                        {
                            _SSDSpaceTotals[i] = strValue;
                        }
                        sPreTotal = _SSDSpaceTotals[i];
                    }
                    catch (Exception Ex)
                    {
                        _SSDSpaceTotals[i] = sPreTotal;
                    }
                }

                // Works like the totals loop but also drops everything from the last dot, so
                // "B_1234.56" becomes "1234". A dot at position 0 is left in place, the parse then
                // fails and the previous value is used.
                string[] _SSDSpaceFrees = SSD_GetFreeDiskSize().Split(',');
                string sPreSpaceFree = "";
                for (int i = 0; i < iDiskCount; i++)
                {
                    try
                    {
                        int iUnderscore = _SSDSpaceFrees[i].IndexOf("_");
                        string strValue = _SSDSpaceFrees[i].Substring(iUnderscore + 1);
                        //remove dot
                        iUnderscore = strValue.LastIndexOf(".");
                        if (iUnderscore > 0)
                        {
                            strValue = strValue.Substring(0, iUnderscore);
                        }
                        int iTemp;
                        var result = Int32.TryParse(strValue, out iTemp);
                        if (result == false)
                        {
                            _SSDSpaceFrees[i] = sPreSpaceFree;
                        }
                        else
                        {
                            _SSDSpaceFrees[i] = strValue;
                        }
                        sPreSpaceFree = _SSDSpaceFrees[i];
                    }
                    catch(Exception ex)
                    {
                        _SSDSpaceFrees[i] = sPreSpaceFree;
                    }
                }

                // Counts HDD disks and disks whose tag starts with R, except R11, R21 and R31.
                // These disks are excluded from the cards, and the counts feed the one-column or
                // two-column width decision. An empty tag, or an R tag shorter than three
                // characters, throws here.
                int iHDDCount = 0;
                int iRCount = 0;
                for (int i = 0; i < iDiskCount; i++)
                {
                    if (MultiSSDNames[i].ToUpper() == "HDD")
                    {
                        iHDDCount++;
                    }
                    if ((MultiSSDNames[i].Substring(0, 1).ToUpper() == "R") && (MultiSSDNames[i].Substring(0, 3).ToUpper() != "R11") && (MultiSSDNames[i].Substring(0, 3).ToUpper() != "R21") && (MultiSSDNames[i].Substring(0, 3).ToUpper() != "R31"))
                    {
                        iRCount++;
                    }
                }

                string[] strDriveLetters;

                try
                {
                    // A single entry has NUL characters stripped. If the map has fewer entries
                    // than disks, every letter is blanked, so no disk is treated as an OS drive.
                    strDriveLetters = SSD_GetDriveMap().Split(',');
                    if(strDriveLetters.Length == 1)
                    {
                        strDriveLetters[0] = strDriveLetters[0].Replace("\0", "");
                    }
                    if (strDriveLetters.Length < iDiskCount)
                    {
                        strDriveLetters = new string[iDiskCount];
                        for (int i = 0; i < iDiskCount; i++)
                        {
                            strDriveLetters[i] = "";
                        }
                    }
                }
                catch
                {
                    strDriveLetters = new string[iDiskCount];

                    for (int i = 0; i < iDiskCount; i++)
                    {
                        strDriveLetters[i] = "";
                    }
                }

                int iOSDriveCount = 0;

                // A disk counts as an OS drive when its map entry is non-empty and consists only
                // of "SSD_" in any letter case.
                for (int i = 0; i < iDiskCount; i++)
                {
                    if ((strDriveLetters[i] != "") && (strDriveLetters[i].ToUpper().Replace("SSD_", "") == ""))
                    {
                        iOSDriveCount++;
                    }
                }

                string sDirectStorageStatus = SSD_GetDirectStorageStatus();

                PluginClass.WriteLog(PluginClass.sPGName, "Log", "GetSSDStatusModes", "sDirectStorageStatus : " + sDirectStorageStatus.ToString());

                string[] strDirectStorages = new string[iDiskCount];

                // A status made of a single NUL character is treated as no status.
                if (sDirectStorageStatus == '\0'.ToString())
                {
                    sDirectStorageStatus = "";
                }

                // The status string is read as pairs, and disk i takes element 2i+1. For example,
                // "a,true,b,false" gives disk 0 "true" and disk 1 "false". The diagnosis button is
                // only ever enabled here.
                if (sDirectStorageStatus != "")
                {
                    btnRunDirectStorageDiagnosis.IsEnabled = true;

                    string[] _arrayDirectStorageStatus = sDirectStorageStatus.Split(',');

                    for (int i = 0; i < iDiskCount; i++)
                    {
                        strDirectStorages[i] = _arrayDirectStorageStatus[(2 * i) + 1];
                    }
                }
                else
                {
                    for (int i = 0; i < iDiskCount; i++)
                    {
                        strDirectStorages[i] = "";
                    }
                }

                PluginClass.WriteLog(PluginClass.sPGName, "Log", "GetSSDStatusModes", "ready to start");

                // Keeps a copy of the previous cards, because a disk whose new reading gives a
                // negative percentage reuses its old card below.
                ObservableCollection<SSDStatusMode> tmpSSDStatusModes = new ObservableCollection<SSDStatusMode>(ssdStatusModes);

                ssdStatusModes.Clear();

                ssdStatusModes1.Clear();

                ssdStatusModes2.Clear();

                for (int i = 0; i < iDiskCount; i++)
                {
                    // OS drives, HDDs and the filtered R-tagged disks get no card.
                    if ((strDriveLetters[i] != "") && (strDriveLetters[i].ToUpper().Replace("SSD_","") == ""))
                    {
                        continue;
                    }

                    if (MultiSSDNames[i].ToUpper() == "HDD")
                    {
                        continue;
                    }

                    if ((MultiSSDNames[i].Substring(0, 1).ToUpper() == "R") && (MultiSSDNames[i].Substring(0, 3).ToUpper() != "R11") && (MultiSSDNames[i].Substring(0, 3).ToUpper() != "R21") && (MultiSSDNames[i].Substring(0, 3).ToUpper() != "R31"))
                    {
                        continue;
                    }

                    // Free and total megabytes are divided by 1024 and rounded with Math.Round's
                    // default round-half-to-even rule, so 2560 MB gives 2.5 and then 2 GB. For
                    // example, 512000 gives 500.
                    SSDStatusMode ssdStatusMode = new SSDStatusMode();

                    //space free
                    ssdStatusMode.SpaceFree = (int)Math.Round(Convert.ToDouble(_SSDSpaceFrees[i]) / 1024, 0);//it is transferred to GB

                    ssdStatusMode.SpaceFreeString = GetSSDSpaceFreeString(ssdStatusMode.SpaceFree);


                    //space total
                    ssdStatusMode.SpaceTotal = (int)Math.Round(Convert.ToDouble(_SSDSpaceTotals[i]) / 1024, 0);//it is transferred to GB

                    ssdStatusMode.SpaceTotalString = GetSSDSpaceTotalString(ssdStatusMode.SpaceTotal);


                    //space used
                    ssdStatusMode.SpaceUsed = ssdStatusMode.SpaceTotal - ssdStatusMode.SpaceFree;

                    ssdStatusMode.SpaceUsedString = GetSSDSpaceUsedString(ssdStatusMode.SpaceUsed);

                    // Used percentage of the rounded GB values. For example, total 500 and free
                    // 125 give used 375 and 75%. Free above total gives a negative percentage.
                    ssdStatusMode.SpaceUsedPercentage = (double)Math.Round((double)ssdStatusMode.SpaceUsed / (double)ssdStatusMode.SpaceTotal * 100, 0);

                    // Called once per listed disk in order, with 25 for the example above.
                    SetSSDFreePercentage((int)(100 - ssdStatusMode.SpaceUsedPercentage));

                    // A negative percentage sets bSSDDataException. iGetSSDModesLoop counts listed
                    // disks across all calls and stops at 5, so from then on the flag is cleared
                    // in the same iteration that sets it.
                    if(ssdStatusMode.SpaceUsedPercentage < 0)
                    {
                        bSSDDataException = true;
                    }
                    iGetSSDModesLoop++;
                    if(iGetSSDModesLoop >=5)
                    {
                        iGetSSDModesLoop = 5;

                        bSSDDataException = false;
                    }

                    // At 75% the used arc is 270 degrees and the remaining arc starts at 271. Zero
                    // or negative percentages use 1 so the arc is never empty.
                    ssdStatusMode.SpaceUsedPercentageAngle = ssdStatusMode.SpaceUsedPercentage > 0 ? (int)(360 * 0.01 * ssdStatusMode.SpaceUsedPercentage) : 1;

                    ssdStatusMode.SpaceNotUsedPercentageAngle = ssdStatusMode.SpaceUsedPercentageAngle + 1;

                    //ssd heath level
                    double dSSDLifeCycle = -1;

                    // A numeric life-cycle value is truncated and mapped by thresholds, so "37.9"
                    // gives 37 and then Good. Non-numeric text is mapped as a status word.
                    if (Double.TryParse(_SSDSpaceUseds[i], out dSSDLifeCycle) == true)
                    {
                        ssdStatusMode.SSDHealthLevel = GetSSDHealthNumber((int)dSSDLifeCycle);
                    }
                    else
                    {
                        ssdStatusMode.SSDHealthLevel = GetSSDHealthNumber(_SSDSpaceUseds[i]);
                    }                    

                    ssdStatusMode.SSDHealthLevelString = GetSSDHealth(ssdStatusMode.SSDHealthLevel);

                    //ssd name
                    ssdStatusMode.SSDName = _SSDNames[i].Trim();

                    //temperature number
                    ssdStatusMode.Temperature = _SSDTemperatures[i] != "" ? (int)Convert.ToDouble(_SSDTemperatures[i]) : -1;

                    // An empty temperature entry gives -1 for both scales and hides the
                    // temperature. Otherwise the value is truncated first, so "45.7" gives 45 °C
                    // and 113 °F.
                    ssdStatusMode.TemperatureF = _SSDTemperatures[i] != "" ? GetSSDSpaceTemperatureF(ssdStatusMode.Temperature) : -1;

                    //Check temperature support
                    ssdStatusMode.SSDTemperatureShow = _SSDTemperatures[i] != "" ? Visibility.Visible : Visibility.Collapsed;

                    ssdStatusMode.SSDDirectStorageShow = strDirectStorages[i].ToLower() == "true" ? Visibility.Visible: Visibility.Collapsed;

                    // The PRC layout always uses two columns. The standard layout uses two columns
                    // only when at least two disks survive filtering. For example, an 800-wide
                    // grid gives 392 or 784.
                    if(ShowForPRC)
                    {
                        ssdStatusMode.SSDBlockWidth = gridSSDStatusPRC.ActualWidth / 2 * 0.98;
                    }
                    else
                    {
                        if (iDiskCount - iHDDCount - iRCount - iOSDriveCount >= 2)
                        {
                            ssdStatusMode.SSDBlockWidth = gridSSDStatus.ActualWidth / 2 * 0.98;
                        }
                        else
                        {
                            ssdStatusMode.SSDBlockWidth = gridSSDStatus.ActualWidth * 0.98;
                        }
                    }
                    

                    // For example, 75% of a 392-wide block gives 274.89 pixels.
                    ssdStatusMode.SpaceUsedWidth = ssdStatusMode.SpaceUsedPercentage * ssdStatusMode.SSDBlockWidth * 0.00935;
                    ssdStatusMode.SSDNameFontSize = GetSSDNameFontSize(ssdStatusMode.SSDName, (int)ssdStatusMode.SSDBlockWidth);
                    ssdStatusMode.SpaceUsedFontSize = 32;

                    // In the two-column layout, LCIDs 1041, 1049 and 1055 use a smaller font for
                    // the used-space text.
                    if (iDiskCount - iHDDCount - iRCount - iOSDriveCount >= 2)
                    {
                        switch (DataCenter.PlatformInfo.DisplayLCID)
                        {
                            case 1041://"ja-JP":
                            case 1049://"ru-RU":
                            case 1055://"tr-TR":
                                ssdStatusMode.SpaceUsedFontSize = 26;
                                break;
                        }
                    }

                    if(ssdStatusMode.SpaceUsedPercentage < 0)
                    {
                        // The reused card is looked up by raw disk position i, not by its position
                        // in the filtered list. If there is no previous card, the disk is left
                        // out.
                        if (tmpSSDStatusModes.Count > 0)
                        {
                            ssdStatusModes.Add(tmpSSDStatusModes[i]);
                        }
                    }
                    else
                    {
                        ssdStatusModes.Add(ssdStatusMode);
                    }
                }

                // Both layouts are sized regardless of ShowForPRC. Two or fewer cards collapse the
                // second row and hide the scrollbar; more cards give the second row a height of
                // 575 and show the scrollbar.
                if (ssdStatusModes.Count <= 2)
                {
                    svSystemCheckerBlock.Height = 1150;
                    svSystemCheckerBlock.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                    gridSSDStatus2.Visibility = Visibility.Collapsed;
                    gridSSDStatus2.Height = 0;
                    uxSSDList1.Visibility = Visibility.Visible;
                    uxSSDList2.Visibility = Visibility.Hidden;

                    svFanDustCheckBlock.Height = 1220;
                    svFanDustCheckBlock.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                    gridSSDStatus2PRC.Visibility = Visibility.Collapsed;
                    gridSSDStatus2PRC.Height = 0;
                    uxSSDList1PRC.Visibility = Visibility.Visible;
                    uxSSDList2PRC.Visibility = Visibility.Hidden;
                }
                else
                {
                    svSystemCheckerBlock.Height = 1150;
                    svSystemCheckerBlock.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                    gridSSDStatus2.Visibility = Visibility.Visible;
                    gridSSDStatus2.Height = 575;
                    uxSSDList1.Visibility = Visibility.Visible;
                    uxSSDList2.Visibility = Visibility.Visible;

                    svFanDustCheckBlock.Height = 1220;
                    svFanDustCheckBlock.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                    gridSSDStatus2PRC.Visibility = Visibility.Visible;
                    gridSSDStatus2PRC.Height = 575;
                    uxSSDList1PRC.Visibility = Visibility.Visible;
                    uxSSDList2PRC.Visibility = Visibility.Visible;
                }


                // The first two cards go to the first row and every later card goes to the second
                // row.
                for (int i = 0; i < ssdStatusModes.Count; i++)
                {
                    if (i < 2)
                    {
                        ssdStatusModes1.Add(ssdStatusModes[i]);
                    }
                    else
                    {
                        ssdStatusModes2.Add(ssdStatusModes[i]);
                    }
                }

                if (ssdStatusModes.Count <= 0)
                {
                    gridSSD.Visibility = Visibility.Collapsed;
                    txtSSDStatus.Visibility = Visibility.Collapsed;
                    btnRunDirectStorageDiagnosis.Visibility = Visibility.Collapsed;
                    uxSSDList1.Visibility = Visibility.Hidden;
                    uxSSDList2.Visibility = Visibility.Hidden;

                    gridSSDPRC.Visibility = Visibility.Collapsed;
                    txtSSDStatusPRC.Visibility = Visibility.Collapsed;
                    btnRunDirectStorageDiagnosisPRC.Visibility = Visibility.Collapsed;
                    uxSSDList1PRC.Visibility = Visibility.Hidden;
                    uxSSDList2PRC.Visibility = Visibility.Hidden;
                }
                else
                {
                    gridSSD.Visibility = Visibility.Visible;
                    txtSSDStatus.Visibility = Visibility.Visible;
                    btnRunDirectStorageDiagnosis.Visibility = Visibility.Visible;
                    uxSSDList1.Visibility = Visibility.Visible;
                    uxSSDList2.Visibility = Visibility.Visible;

                    // Only the first-row lists are refreshed and re-laid out explicitly.
                    uxSSDList1.Items.Refresh();
                    uxSSDList1.UpdateLayout();

                    gridSSDPRC.Visibility = Visibility.Visible;
                    txtSSDStatusPRC.Visibility = Visibility.Visible;
                    btnRunDirectStorageDiagnosisPRC.Visibility = Visibility.Visible;
                    uxSSDList1PRC.Visibility = Visibility.Visible;
                    uxSSDList2PRC.Visibility = Visibility.Visible;

                    uxSSDList1PRC.Items.Refresh();
                    uxSSDList1PRC.UpdateLayout();

                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog(PluginClass.sPGName, "Exception", "GetSSDStatusModes", ex.ToString());

                gridSSD.Visibility = Visibility.Collapsed;
                txtSSDStatus.Visibility = Visibility.Collapsed;
                btnRunDirectStorageDiagnosis.Visibility = Visibility.Collapsed;

                gridSSDPRC.Visibility = Visibility.Collapsed;
                txtSSDStatusPRC.Visibility = Visibility.Collapsed;
                btnRunDirectStorageDiagnosisPRC.Visibility = Visibility.Collapsed;

                // The library is released and initialised again. If it still reports as not
                // initialised, SSD_Process_Timer is started.
                SSD_ReleaseDLL();

                SSD_InitDLL();

                if(ssdLibInitialized == false)
                {
                    SSD_Process_Timer();
                }
            }
        }

        /// <summary>
        /// Starts at txtSSDStatus's font size and shrinks one point at a time until the name fits
        /// maxWidth. For example, starting at 24 and fitting at 18 returns 18. If nothing fits down
        /// to 10, the loop exits with 9.
        /// </summary>
        private int GetSSDNameFontSize(string candidate, int maxWidth)
        {
            try
            {
                int fontSize;

                // Determine the font size
                for (fontSize = (int)txtSSDStatus.FontSize; fontSize >= 10; fontSize--)
                {
                    double width = MeasureTextWidth(candidate, txtSSDStatus.FontFamily, txtSSDStatus.FontStyle, txtSSDStatus.FontWeight, txtSSDStatus.FontStretch, fontSize);

                    if (width <= maxWidth)
                        break;
                }

                PluginClass.WriteLog(PluginClass.sPGName, "Log", "GetSSDNameFontSize", string.Format("SSDName:{0}, new font size:{1}", candidate, fontSize));

                return fontSize;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog(PluginClass.sPGName, "Exception", "GetSSDNameFontSize", ex.ToString());

                return (int)txtSSDStatus.FontSize;
            }
        }

        /// <summary>
        /// Adds each character's advance width, given as a fraction of the em, multiplied by
        /// fontSize. Characters with no glyph add half the font size. For example, advances 0.6 and
        /// 0.55 at size 20 give 23. Kerning is not applied.
        /// </summary>
        private double MeasureTextWidth(string text, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            GlyphTypeface glyphTypeface;
            try
            {
                if (!new Typeface(fontFamily, fontStyle, fontWeight, fontStretch).TryGetGlyphTypeface(out glyphTypeface))
                    return text.Length * fontSize * 0.5; // Fallback estimation

                double totalWidth = 0;
                foreach (char c in text)
                {
                    ushort glyphIndex;
                    if (glyphTypeface.CharacterToGlyphMap.TryGetValue(c, out glyphIndex))
                    {
                        double advanceWidth = glyphTypeface.AdvanceWidths[glyphIndex];
                        totalWidth += advanceWidth * fontSize;
                    }
                    else
                    {
                        totalWidth += fontSize * 0.5; // Fallback for unknown glyphs
                    }
                }
                return totalWidth;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog(PluginClass.sPGName + " - Dark", "Exception", "MeasureTextWidth", ex.ToString());

                return text.Length * fontSize * 0.5; // Fallback estimation
            }
        }

        /// <summary>
        /// Overwrites every card's health level and sets its text to the enum member's name instead
        /// of GetSSDHealth's text.
        /// </summary>
        public static void SetSSDStatusModesForTest(SSDHealthLevelNumber ssdHealthLevelNumber)
        {
            if (ssdStatusModes.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < ssdStatusModes.Count; i++)
            {
                ssdStatusModes[i].SSDHealthLevel = ssdHealthLevelNumber;
                ssdStatusModes[i].SSDHealthLevelString = ssdHealthLevelNumber.ToString();
            }
        }

        /// <summary>
        /// Thresholds on remaining life: above 50 is Healthy, 21–50 is Good, 11–20 is Bad, 0–10 is
        /// Worse and negative is Unknown. For example, 15 maps to Bad.
        /// </summary>
        private SSDHealthLevelNumber GetSSDHealthNumber(int iLifeCycle)
        {
            SSDHealthLevelNumber ssdHealthLevel = SSDHealthLevelNumber.Unknown;

            if (iLifeCycle > 50)
            {
                ssdHealthLevel = SSDHealthLevelNumber.Healthy;
            }
            else if ((iLifeCycle > 20) && (iLifeCycle <= 50))
            {
                ssdHealthLevel = SSDHealthLevelNumber.Good;
            }
            else if ((iLifeCycle > 10) && (iLifeCycle <= 20))
            {
                ssdHealthLevel = SSDHealthLevelNumber.Bad;
            }
            else if ((iLifeCycle >= 0) && (iLifeCycle <= 10))
            {
                ssdHealthLevel = SSDHealthLevelNumber.Worse;
            }
            else
            {
                ssdHealthLevel = SSDHealthLevelNumber.Unknown;
            }

            //a module loaded for less than a year never reports Bad or Worse
            if (ModuleFirstLoadedOverOneYear() == false)
            {
                if ((ssdHealthLevel == SSDHealthLevelNumber.Bad) || (ssdHealthLevel == SSDHealthLevelNumber.Worse))
                {
                    ssdHealthLevel = SSDHealthLevelNumber.Good;
                }
            }

            return ssdHealthLevel;
        }

        private SSDHealthLevelNumber GetSSDHealthNumber(string sHealthStatus)
        {
            // The text is lowercased first, so "Healthy" and "HEALTHY" both match.
            sHealthStatus = sHealthStatus.ToLower();
            SSDHealthLevelNumber ssdHealthLevel = SSDHealthLevelNumber.Unknown;

            switch (sHealthStatus)
            {
                case "healthy":
                    ssdHealthLevel = SSDHealthLevelNumber.Healthy;
                    break;
                case "unhealthy":
                    // "unhealthy" maps to Worse and "warning" to Bad. Any other word stays Unknown.
                    ssdHealthLevel = SSDHealthLevelNumber.Worse;
                    break;
                case "warning":
                    ssdHealthLevel = SSDHealthLevelNumber.Bad;
                    break;
            }

            //a module loaded for less than a year never reports Bad or Worse
            if (ModuleFirstLoadedOverOneYear() == false)
            {
                if ((ssdHealthLevel == SSDHealthLevelNumber.Bad) || (ssdHealthLevel == SSDHealthLevelNumber.Worse))
                {
                    ssdHealthLevel = SSDHealthLevelNumber.Good;
                }
            }

            return ssdHealthLevel;
        }

        /// <summary>
        /// Takes the "String_SSD_Used" resource text and replaces every "xxx" with the number. For
        /// example, "Used xxx GB" with 375 gives "Used 375 GB".
        /// </summary>
        private string GetSSDSpaceUsedString(int iSpaceUsed)
        {
            string strSSDSpaceUsed = "Used xxx GB";
            object objSSDSpaceUsed = null;

            objSSDSpaceUsed = FindResource("String_SSD_Used");

            if (objSSDSpaceUsed != null)
            {
                strSSDSpaceUsed = objSSDSpaceUsed.ToString();
            }

            strSSDSpaceUsed = strSSDSpaceUsed.Replace("xxx", iSpaceUsed.ToString());

            return strSSDSpaceUsed;
        }

        /// <summary>
        /// The registry is read on every get. "0" shows Celsius; any other value hides it; a failed
        /// read shows it. Together with ShowTemperatureF, a failed read shows both scales and a
        /// value such as "2" hides both.
        /// </summary>
        public Visibility ShowTemperatureC
        {
            get
            {
                bool bIsReadOK = false;

                var tempr = NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sGameGearKeyName, sTempatureValueName, ref bIsReadOK);
                if (bIsReadOK)
                {
                    if (tempr == "0")
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                else
                    return Visibility.Visible;
            }
        }
        public Visibility ShowTemperatureF
        {
            get
            {
                bool bIsReadOK = false;

                var tempr = NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sGameGearKeyName, sTempatureValueName, ref bIsReadOK);
                if (bIsReadOK)
                {
                    if (tempr == "1")
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// The cast truncates toward zero, so 37 °C gives 98.6 and then 98.
        /// </summary>
        private int GetSSDSpaceTemperatureF(int iTemperature)
        {
            return (int)(iTemperature * 9.0 / 5 + 32);
        }

        /// <summary>
        /// The same template replacement as the used string, with the "String_SSD_Total" resource.
        /// </summary>
        private string GetSSDSpaceTotalString(int iSpaceTotal)
        {
            string strSSDSpaceTotal = "Total xxx GB";
            object objSSDSpaceTotal = null;

            objSSDSpaceTotal = FindResource("String_SSD_Total");

            if (objSSDSpaceTotal != null)
            {
                strSSDSpaceTotal = objSSDSpaceTotal.ToString();
            }

            strSSDSpaceTotal = strSSDSpaceTotal.Replace("xxx", iSpaceTotal.ToString());

            return strSSDSpaceTotal;
        }

        /// <summary>
        /// The same template replacement, with the "String_SSD_Free" resource.
        /// </summary>
        private string GetSSDSpaceFreeString(int iSpaceFree)
        {
            string strSSDSpaceFree = "Free xxx GB";
            object objSSDSpaceFree = null;

            objSSDSpaceFree = FindResource("String_SSD_Free");

            if (objSSDSpaceFree != null)
            {
                strSSDSpaceFree = objSSDSpaceFree.ToString();
            }

            strSSDSpaceFree = strSSDSpaceFree.Replace("xxx", iSpaceFree.ToString());

            return strSSDSpaceFree;
        }
    }
}
