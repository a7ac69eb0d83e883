/*
 * Implements a WPF test window that shows the battery, SSD and reminder settings held in the
 * registry and can simulate usage or health scenarios so the diagnosis logic has data to react to.
 * The constructor raises a shared popup flag and calls ReadSettings, which fills the labels from
 * the registry, from an embedded-controller value and from the shared battery and SSD helpers.
 * Each case button ends in CreateLogFiles, which deletes the old CSV logs, writes about fifteen
 * days of synthetic ten-minute samples, writes the checkbox states back to the registry and then
 * re-reads everything. Closing the window clears the popup flag again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CS_CommonAPI;
using System.Security.Principal;
using System.Management;
using System.IO;
using NamedPipeClientLib;


namespace UC_System_Diagnosis
{
    /// <summary>
    /// AIBatteryTest.xaml 的互動邏輯
    /// </summary>
    public partial class AIBatteryTest : Window
    {
        /// <summary>
        /// Scenario selector for CreateLogFiles. Values 1 to 4 are charging-pattern cases that also
        /// backdate the AI charger enable date in UpdateRegistries, while values from 51 up are
        /// battery-capacity cases started from BtnCase5_Click.
        /// </summary>
        public enum CaseNumber
        { 
            LessThan30PercentageOver3Days = 1,
            AISuggestBattery,
            AISuggestBalanced,
            AISuggestMobidity,

            /// <summary>
            /// The explicit 51 splits the battery-health group from the first group, so the members
            /// after it take 52, 53 and 54.
            /// </summary>
            BatteryHealthy = 51,
            BatteryGood,
            BatteryRecommednedReplacement,
            BatteryRecommednedReplacementStrongly,
        }

        /// <summary>
        /// Stays null until the first case runs, so BtnCopyDataToClipBoard_Click has nothing to
        /// copy before then. After that it is cleared and reused, and it holds the CSV header plus
        /// every generated row.
        /// </summary>
        List<string> lstLog = null;
        public AIBatteryTest()
        {
            InitializeComponent();
            

            // Static flag shared through UC_NB_Battery_Base that marks this window as open.
            // Window_Closed sets it back to false, and BtnCase6_Click clears it before injecting
            // SSD states.
            UC_NB_Battery_Base.bPopupOnScreen = true;
            // Must run after InitializeComponent because it writes straight into the named labels
            // and checkboxes.
            ReadSettings();
        }
        /// <summary>
        /// Refreshes every label and checkbox from current state. Reading is not side-effect free:
        /// each ReadBatteryRegistries call creates a missing value with its default, so
        /// UpdateRegistries can rely on those values existing later. The method runs at
        /// construction and again at the end of every case.
        /// </summary>
        void ReadSettings() 
        {
            string sData = "";
            #region BatteryMode
            // A mode number outside 0 to 3 matches no case, and the label keeps its previous
            // content.
            int iBatteryMode = ReadBatteryRegistries("BatteryMode", 0);
            switch (iBatteryMode) 
            {
                case 0:
                    this.lblBatteryMode.Content = "Best for Mobility";
                    break;
                case 1:
                    this.lblBatteryMode.Content = "Balanced";
                    break;
                case 2:
                    this.lblBatteryMode.Content = "Best for Battery";
                    break;
                case 3:
                    this.lblBatteryMode.Content = "AI Charger";
                    break;
            }
            #endregion BatteryMode
            #region ModuleFirstLoadedDate
            sData = ReadBatteryRegistries("ModuleFirstLoadedDate", "");
            this.lblModuleFirstLoadedDate.Content = sData;
            #endregion

            #region SSDFreePercentage
            sData = ReadSSDFreeRegistries();
            this.lblSSDFreePercentage.Content = sData;
            #endregion
#region AIChargerEnableDate
            sData = ReadBatteryRegistries("AIChargerEnableDate", "");
            this.lblAIChargerEnableDate.Content = sData;
            #endregion
            #region AIBatteryMode
            // The same four modes as BatteryMode, but this value is kept and compared as a string,
            // so something like "01" would match no case.
            string sAIBattery = ReadBatteryRegistries("AIBatteryMode", "0");
            switch (sAIBattery)
            {
                case "0":
                    this.lblAIBatteryMode.Content = "Best for Mobility";
                    break;
                case "1":
                    this.lblAIBatteryMode.Content = "Balanced";
                    break;
                case "2":
                    this.lblAIBatteryMode.Content = "Best for Battery";
                    break;
                case "3":
                    this.lblAIBatteryMode.Content = "AI Charger";
                    break;
            }
            #endregion
            #region DaysForDCUnder30Percentage

            // Defaults are written on first read: 3 days for the discharge threshold and 14 days
            // for the analysis window.
            sData = ReadBatteryRegistries("DaysForDCUnder30Percentage", "3");
            this.lblDaysForDCUnder30Percentage.Content = sData;
            #endregion

            #region DaysForAnalysisData

            sData = ReadBatteryRegistries("DaysForAnalysisData", "14");
            this.lblDaysForAnalysisData.Content = sData;
            #endregion

            #region DoNotRemindSSDReplacement

            sData = ReadBatteryRegistries("DoNotRemindSSDReplacement", "0");
            this.lblDoNotRemindSSDReplacement.Content = sData;
            // Only the exact string "1" checks the box. Any other stored text, including "true",
            // leaves it unchecked.
            chkDoNotRemindSSDReplacement.IsChecked = sData == "1" ? true : false;

            #endregion

            #region DoNotRemindBatteryReplacement

            sData = ReadBatteryRegistries("DoNotRemindBatteryReplacement", "0");
            this.lblDoNotRemindBatteryReplacement.Content = sData;
            chkDoNotRemindBatteryReplacement.IsChecked = sData == "1" ? true : false;
            #endregion
            #region DoNotRemindLowDiskSpace

            sData = ReadBatteryRegistries("DoNotRemindLowDiskSpace", "0");
            this.lblDoNotRemindLowDiskSpace.Content = sData;
            chkDoNotRemindLowDiskSpace.IsChecked = sData == "1" ? true : false;
            #endregion

            #region DoNotRemindLowAIChargerDetect

            sData = ReadBatteryRegistries("DoNotRemindLowAIChargerDetect", "0");
            this.lblDoNotRemindLowAIChargerDetect.Content = sData;
            chkDoNotRemindLowAIChargerDetect.IsChecked = sData == "1" ? true : false;
            #endregion
            // These three run last and fill labels from live sources instead of the NoteBook
            // registry key.
            GetBatteryModeInEC();
            GetBatteryHealth();
            GetSSDHealth();
        }

        /// <summary>
        /// Reads SSDFreePercentage from the machine-wide System Diagnosis key through the
        /// named-pipe client. Unlike ReadBatteryRegistries, it never creates a missing value and
        /// simply reports "0".
        /// </summary>
        string ReadSSDFreeRegistries()
        {
            bool bExisted = false;
            string sValue = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\System Diagnosis", "SSDFreePercentage", out bExisted);
            if (bExisted)
            {
                return sValue;
            }
            return "0";
        }
        /// <summary>
        /// Reads a string value under the current-user NoteBook key. When the value is absent, it
        /// is created with sDefault and that default is returned, so the first call has the lasting
        /// effect of seeding the registry.
        /// </summary>
        string ReadBatteryRegistries(string sValueName, string sDefault)
        {
            string sValue = string.Empty;
            string sRegistryPath = "Software\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\NoteBook";
            string sRegistryRoot = "CU";
            string sDefaultValue = sDefault;
            if (UC_NB_Battery_Base.RegistryExisted(sRegistryRoot, sRegistryPath, sValueName))
            {
                sValue = UC_NB_Battery_Base.ReadRegistry(sRegistryRoot, sRegistryPath, sValueName);
            }
            else
            {
                UC_NB_Battery_Base.CreateRegistry(sRegistryRoot, sRegistryPath, sValueName, sDefaultValue);
                sValue = sDefaultValue;
            }
            return sValue;
        }
        /// <summary>
        /// Integer overload with the same read-or-create behaviour. The default is stored as its
        /// decimal text, for example 0 becomes "0". A stored value that is not numeric makes
        /// Convert.ToInt32 throw a FormatException, and ReadSettings does not catch it.
        /// </summary>
        int ReadBatteryRegistries(string sValueName, int sDefault)
        {
            string sValue = string.Empty;
            string sRegistryPath = "Software\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\NoteBook";
            string sRegistryRoot = "CU";
            string sDefaultValue = sDefault.ToString();
            if (UC_NB_Battery_Base.RegistryExisted(sRegistryRoot, sRegistryPath, sValueName))
            {
                sValue = UC_NB_Battery_Base.ReadRegistry(sRegistryRoot, sRegistryPath, sValueName);
            }
            else
            {
                UC_NB_Battery_Base.CreateRegistry(sRegistryRoot, sRegistryPath, sValueName, sDefaultValue);
                sValue = sDefaultValue;
            }
            return Convert.ToInt32(sValue);
        }

        /// <summary>
        /// Turns the embedded-controller battery byte into a mode name. Any exception, including a
        /// short reply from ReadECBatteryMemory, is swallowed and leaves the label unchanged.
        /// </summary>
        void GetBatteryModeInEC()
        {
            try
            {
                // Example: a raw 0xE4 masks to 0x64 and shows "Best for Mobility". When the data
                // center is not running, ReadECBatteryMemory returns 0, which falls through to
                // "Error".
                UInt32 RetValue = (ReadECBatteryMemory() & 0x7F);//mask the bit 7, it is not the battery mode bit
                if (RetValue == 0x64) //Mobility mode
                {
                    this.lblBatteryModeInEC.Content = "Best for Mobility";
                }
                else if (RetValue == 0x50) //Balanced mode
                {
                    this.lblBatteryModeInEC.Content = "Balanced";
                }
                else if (RetValue == 0x3C) //Longer mode
                {
                    this.lblBatteryModeInEC.Content = "Best for Battery";
                }
                else
                {
                    this.lblBatteryModeInEC.Content = "Error";
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Asks the data-center component over C_Client for the EC battery memory and takes the
        /// first four reply bytes as a UInt32 in the machine's byte order. Fewer than four bytes
        /// makes BitConverter throw, and the caller absorbs that. The method returns 0 without
        /// sending anything when DataCenter is not running.
        /// </summary>
        UInt32 ReadECBatteryMemory()
        {
            UInt32 iValue = 0;
            if (DataCenter.Running)
            {
                List<byte> byData = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("ReadECBatteryMemory")).ToList();
                iValue = BitConverter.ToUInt32(byData.ToArray(), 0);
            }
            return iValue;
        }
        void GetBatteryHealth()
        {
            // Bands on the percentage from the shared helper: 75 or more is Healthy, 50 to below
            // 75 is Good, 25 to below 50 is Recommended Replacement, and 0 to below 25 is Strongly
            // Recommended Replacement.
            double iPercentage = UC_NB_Battery_Base.GetBatteryHealthPercentage();
            if (iPercentage >= 75)
            {
                lblRealBatteryHealth.Content = "Healthy";
            }
            else if (iPercentage >= 50 && iPercentage < 75)
            {
                lblRealBatteryHealth.Content = "Good";
            }
            else if (iPercentage >= 25 && iPercentage < 50)
            {
                lblRealBatteryHealth.Content = "Recommended Replacement";
            }
            else if (iPercentage >= 0 && iPercentage < 25)
            {
                lblRealBatteryHealth.Content = "Strongly Recommended Replacement";
            }
            else
            {
                // Reached for negative values and also for NaN, since every comparison with NaN is
                // false.
                lblRealBatteryHealth.Content = "Unknown";
            }
        }
        /// <summary>
        /// Builds one label line listing each entry in the shared SSD status list by its position,
        /// for example "SSD 0: Healthy; SSD 1: Good". An empty list leaves the label untouched.
        /// </summary>
        void GetSSDHealth()
        {
            if (UC_NB_Battery_Base.ssdStatusModes.Count > 0)
            {
                string sIndex = "";
                for (int counter = 0; counter < UC_NB_Battery_Base.ssdStatusModes.Count; counter++)
                {
                    // A health level outside the four cases adds nothing but still uses up its
                    // index, so later entries keep their list positions.
                    switch (UC_NB_Battery_Base.ssdStatusModes[counter].SSDHealthLevel)
                    {
                        case UC_NB_Battery_Base.SSDHealthLevelNumber.Healthy:
                            {
                                sIndex += "SSD " + counter.ToString() + ": " + "Healthy" + "; ";
                                break;
                            }
                        case UC_NB_Battery_Base.SSDHealthLevelNumber.Good:
                            {
                                sIndex += "SSD " + counter.ToString() + ": " + "Good" + "; ";
                                break;
                            }
                        case UC_NB_Battery_Base.SSDHealthLevelNumber.Bad:
                            {
                                sIndex += "SSD " + counter.ToString() + ": " + "Recommended Replacement" + "; ";
                                break;
                            }
                        case UC_NB_Battery_Base.SSDHealthLevelNumber.Worse:
                            {
                                sIndex += "SSD " + counter.ToString() + ": " + "Strongly Recommended Replacement" + "; ";
                                break;
                            }
                    }
                }
                if (sIndex.Length > 0)
                {
                    // Removes the trailing "; " left by the last entry. When no entry matched, the
                    // empty string is left as it is.
                    sIndex = sIndex.Substring(0, sIndex.Length - 2);
                }
                lblRealSSDHealth.Content = sIndex;
            }

        }
        /// <summary>
        /// Sets the listed labels and checkboxes back to white before a case runs, so a red
        /// highlight from an earlier run does not carry over. UpdateRegistries may then turn the AI
        /// charger date red again.
        /// </summary>
        void InitializdUI() 
        {
            lblBatteryMode.Foreground = Brushes.White;
            lblModuleFirstLoadedDate.Foreground = Brushes.White;
            lblAIChargerEnableDate.Foreground = Brushes.White;
            lblAIBatteryMode.Foreground = Brushes.White;
            lblSSDFreePercentage.Foreground = Brushes.White;
            
            lblDaysForAnalysisData.Foreground = Brushes.White;
            lblDaysForDCUnder30Percentage.Foreground = Brushes.White;
            
            chkDoNotRemindBatteryReplacement.Foreground = Brushes.White;
            chkDoNotRemindSSDReplacement.Foreground = Brushes.White;
            chkDoNotRemindLowDiskSpace.Foreground = Brushes.White;
            chkDoNotRemindLowAIChargerDetect.Foreground = Brushes.White;
        }
        /// <summary>
        /// Runs one scenario from start to finish. It deletes old CSVs, resets colours and the
        /// in-memory log, then generates one sample every ten minutes from 09:00 fifteen days ago
        /// up to now. Each sample is written to a monthly CSV and kept in lstLog. Afterwards it
        /// shows the list, saves the checkbox states and re-reads the settings. The order matters:
        /// UpdateRegistries must run before ReadSettings, because ReadSettings resets the
        /// checkboxes from the registry.
        /// </summary>
        void CreateLogFiles(CaseNumber caseNumber)
        {
            //清除舊log
            ClearLogFiles();

            InitializdUI();
            // Header row for the on-screen list. writeLogToCSV writes its own copy of the same
            // header into each new file.
            string sDate = "LogTime,DesignedCapacity,FullChargedCapacity,AC/DC,LifePercent";
            if (lstLog == null)
            {
                lstLog = new List<string>();
            }
            else
            {
                lstLog.Clear();
            }
            // The end time is taken once, so the loop bound stays fixed while rows are generated.
            // Starting at 09:00 fifteen days back gives roughly 15 × 144 = 2160 rows, plus today's
            // share.
            DateTime dtLast = DateTime.Now;
            DateTime dtCompare = DateTime.Now.AddDays(-15);
            dtCompare = new DateTime(dtCompare.Year, dtCompare.Month, dtCompare.Day, 9, 0, 0);
            lstLog.Add(sDate);
            switch (caseNumber)
            {
                case CaseNumber.LessThan30PercentageOver3Days:
                    {
                        int iID = 0;
                        // Inclusive bound: a sample that falls exactly on dtLast is still written.
                        // Every case loop below uses the same bound and ten-minute step.
                        while (DateTime.Compare(dtCompare, dtLast) <= 0)
                        {

                            string sLog = "";
                            // A row is on DC at 25% when it is less than three days before now,
                            // and earlier rows are on AC at 96%. The log therefore ends with a
                            // continuous three-day discharge stretch of about 432 rows.
                            if (DateTime.Compare(dtCompare.AddDays(3), dtLast) > 0)
                            {
                                //Discharging 尚未超過三天
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,DC,25";
                            }
                            else
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,AC,96";
                            }
                            writeLogToCSV(sLog, dtCompare);
                            lstLog.Add(sLog);
                            dtCompare = dtCompare.AddMinutes(10);
                            iID++;
                        }
                        break;
                    }
                case CaseNumber.AISuggestBattery:
                    {
                        int iID = 0;
                        while (DateTime.Compare(dtCompare, dtLast) <= 0)
                        {

                            string sLog = "";
                            // A quarter day means only the last six hours, about 36 rows, are on
                            // DC at 50%.
                            if (DateTime.Compare(dtCompare.AddDays(0.25), dtLast) > 0)
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,DC,50";
                            }
                            else
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,AC,96";
                            }
                            writeLogToCSV(sLog, dtCompare);
                            lstLog.Add(sLog);
                            dtCompare = dtCompare.AddMinutes(10);
                            iID++;
                        }
                        break;
                    }
                case CaseNumber.AISuggestBalanced:
                    {
                        int iID = 0;
                        while (DateTime.Compare(dtCompare, dtLast) <= 0)
                        {
                            string sLog = "";
                            // The last four days, about 576 rows, are on DC at 60%.
                            if (DateTime.Compare(dtCompare.AddDays(4), dtLast) > 0)
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,DC,60";
                            }
                            else
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,AC,96";
                            }
                            writeLogToCSV(sLog, dtCompare);
                            lstLog.Add(sLog);
                            dtCompare = dtCompare.AddMinutes(10);
                            iID++;
                        }
                        break;
                    }
                case CaseNumber.AISuggestMobidity:
                    {
                        int iID = 0;
                        while (DateTime.Compare(dtCompare, dtLast) <= 0)
                        {
                            string sLog = "";
                            // The last eight days, about 1152 rows, are on DC at 70%.
                            if (DateTime.Compare(dtCompare.AddDays(8), dtLast) > 0)
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,DC,70";
                            }
                            else
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,AC,96";
                            }
                            writeLogToCSV(sLog, dtCompare);
                            lstLog.Add(sLog);
                            dtCompare = dtCompare.AddMinutes(10);
                            iID++;
                        }
                        break;
                    }
                case CaseNumber.BatteryHealthy:
                    {
                        int iID = 0;
                        while (DateTime.Compare(dtCompare, dtLast) <= 0)
                        {
                            string sLog = "";
                            // With a ten-minute window, only the final row or so is on DC. In this
                            // case its full-charged capacity of 46340 against the designed 53236
                            // gives a ratio of about 87%.
                            if (DateTime.Compare(dtCompare.AddMinutes(10), dtLast) > 0)
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,DC,70";
                            }
                            else
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,AC,96";
                            }
                            writeLogToCSV(sLog, dtCompare);
                            lstLog.Add(sLog);
                            dtCompare = dtCompare.AddMinutes(10);
                            iID++;
                        }
                        break;
                    }
                case CaseNumber.BatteryGood:
                    {
                        int iID = 0;
                        while (DateTime.Compare(dtCompare, dtLast) <= 0)
                        {
                            string sLog = "";
                            if (DateTime.Compare(dtCompare.AddMinutes(10), dtLast) > 0)
                            {
                                // The final DC row reports 31942 of 53236, about 60%, which falls
                                // in the 50–75 band used by GetBatteryHealth.
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,31942,DC,70";
                            }
                            else
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,AC,96";
                            }
                            writeLogToCSV(sLog, dtCompare);
                            lstLog.Add(sLog);
                            dtCompare = dtCompare.AddMinutes(10);
                            iID++;
                        }
                        break;
                    }
                case CaseNumber.BatteryRecommednedReplacement:
                    {
                        int iID = 0;
                        while (DateTime.Compare(dtCompare, dtLast) <= 0)
                        {

                            string sLog = "";
                            if (DateTime.Compare(dtCompare.AddMinutes(10), dtLast) > 0)
                            {
                                // The final DC row reports 21295 of 53236, about 40%, which falls
                                // in the 25–50 band.
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,21295,DC,70";
                            }
                            else
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,AC,96";
                            }
                            writeLogToCSV(sLog, dtCompare);
                            lstLog.Add(sLog);
                            dtCompare = dtCompare.AddMinutes(10);
                            iID++;
                        }
                        break;
                    }
                case CaseNumber.BatteryRecommednedReplacementStrongly:
                    {
                        int iID = 0;
                        while (DateTime.Compare(dtCompare, dtLast) <= 0)
                        {
                            string sLog = "";
                            if (DateTime.Compare(dtCompare.AddMinutes(10), dtLast) > 0)
                            {
                                // The final DC row reports 5324 of 53236, about 10%, which falls
                                // in the band below 25.
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,5324,DC,70";
                            }
                            else
                            {
                                sLog = dtCompare.ToString("yyyy/MM/dd HH:mm:ss") + ",53236,46340,AC,96";
                            }
                            writeLogToCSV(sLog, dtCompare);
                            lstLog.Add(sLog);
                            dtCompare = dtCompare.AddMinutes(10);
                            iID++;
                        }
                        break;
                    }
            }
            //測試用
            this.listboxBattery.ItemsSource = lstLog;
            UpdateRegistries(caseNumber);
            // Re-reading refreshes the labels so they show the values just written, such as the
            // backdated AI charger date.
            ReadSettings();
            MessageBox.Show("Please close this windows to test");
        }
        /// <summary>
        /// Deletes only the top-level .csv files in the shared AI_Battery folder under
        /// CommonApplicationData. A missing folder is a no-op. Any IO or permission error stops the
        /// loop and is shown in a message box instead of being thrown.
        /// </summary>
        void ClearLogFiles()
        {
            string sPath = "";
            sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\AI_Battery";
            try
            {
                if (Directory.Exists(sPath))
                {
                    foreach (var item in Directory.EnumerateFiles(sPath, "*.csv", SearchOption.TopDirectoryOnly))
                    {
                        File.Delete(item);
                    }
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("ClearLogFiles:" + ex.ToString());
            }
        }
        /// <summary>
        /// Appends one row to a per-month file. The name is the year followed by the unpadded
        /// month, so March gives a single digit after the year, and samples that span a month
        /// boundary land in two files. A new file gets the header first. The file is opened and
        /// closed once for every row.
        /// </summary>
        void writeLogToCSV(string sLog, DateTime date)
        {
            
            string sPath = "";
            sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\AI_Battery";
            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }
            string sDate = "LogTime,DesignedCapacity,FullChargedCapacity,AC/DC,LifePercent";
            // The file name comes from the sample's own timestamp, not from the current time.
            string strLogFile = date.Year.ToString() + date.Month.ToString() + "_log.csv";
            if (!(File.Exists(@sPath + "\\" + strLogFile)))
            {
                using (StreamWriter sw = new StreamWriter(@sPath + "\\" + strLogFile, true))
                {
                    sw.WriteLine(sDate);
                }
            }
            using (StreamWriter sw = new StreamWriter(@sPath + "\\" + strLogFile, true))
            {
                sw.WriteLine(sLog);
            }
        }
        /// <summary>
        /// Writes the four reminder checkboxes back as "1" or "0". Each value is written only if it
        /// already exists, which the earlier ReadSettings calls ensure by seeding defaults. For the
        /// four charging-pattern cases it also backdates the AI charger enable date.
        /// </summary>
        void UpdateRegistries(CaseNumber caseNumber)
        {
            string sRegistryPath = "Software\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\NoteBook";
            string sRegistryRoot = "CU";
            string sValueName = "";
            
            #region DoNotRemindSSDReplacement
            sValueName = "DoNotRemindSSDReplacement";
            if (UC_NB_Battery_Base.RegistryExisted(sRegistryRoot, sRegistryPath, sValueName))
            {
                // An unchecked or indeterminate checkbox both give false from GetValueOrDefault,
                // so both are stored as "0".
                UC_NB_Battery_Base.WriteRegistry(sRegistryRoot, sRegistryPath, sValueName, chkDoNotRemindSSDReplacement.IsChecked.GetValueOrDefault() ? "1" : "0");
            }
            #endregion

            #region DoNotRemindBatteryReplacement
            sValueName = "DoNotRemindBatteryReplacement";
            if (UC_NB_Battery_Base.RegistryExisted(sRegistryRoot, sRegistryPath, sValueName))
            {
                UC_NB_Battery_Base.WriteRegistry(sRegistryRoot, sRegistryPath, sValueName, chkDoNotRemindBatteryReplacement.IsChecked.GetValueOrDefault() ? "1" : "0");
            }
            #endregion

            #region DoNotRemindLowDiskSpace
            sValueName = "DoNotRemindLowDiskSpace";
            if (UC_NB_Battery_Base.RegistryExisted(sRegistryRoot, sRegistryPath, sValueName))
            {
                UC_NB_Battery_Base.WriteRegistry(sRegistryRoot, sRegistryPath, sValueName, chkDoNotRemindLowDiskSpace.IsChecked.GetValueOrDefault() ? "1" : "0");
            }
            #endregion

            #region DoNotRemindLowAIChargerDetect

            sValueName = "DoNotRemindLowAIChargerDetect";
            if (UC_NB_Battery_Base.RegistryExisted(sRegistryRoot, sRegistryPath, sValueName))
            {
                UC_NB_Battery_Base.WriteRegistry(sRegistryRoot, sRegistryPath, sValueName, chkDoNotRemindLowAIChargerDetect.IsChecked.GetValueOrDefault() ? "1" : "0");
            }

            #endregion
            if(caseNumber == CaseNumber.LessThan30PercentageOver3Days || caseNumber == CaseNumber.AISuggestBattery || caseNumber == CaseNumber.AISuggestBalanced || caseNumber == CaseNumber.AISuggestMobidity)
            {
                SetAIChargerEnableDate();

                lblAIChargerEnableDate.Foreground = Brushes.Red;
            }
        }
        /// <summary>
        /// Assigning DialogResult is only valid when the window was opened with ShowDialog.
        /// Otherwise WPF throws an InvalidOperationException.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// Stores the module first-loaded date as yyyy/MM/dd, both under the current-user NoteBook
        /// key and, through the named-pipe client, under a machine-wide component key. When
        /// bOverOneYear is set, the date is 367 days ago, so it lies clearly more than a year back.
        /// </summary>
        void SetModuleFirstLoadedDate(bool bOverOneYear)
        {
            string sRegistryPath = "Software\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\NoteBook";
            string sRegistryRoot = "CU";
            string sValueName = "ModuleFirstLoadedDate";
            string sCompareReg = "SOFTWARE\\WOW6432Node\\PELRAVEL\\One Dragon Center\\Component\\System Diagnosis";
            
            // 365 + 2 days puts the date two days past a full year, which keeps a leap year from
            // landing exactly on the boundary.
            string sData = bOverOneYear ? DateTime.Now.AddDays(-(365 + 2)).ToString("yyyy/MM/dd") : DateTime.Now.ToString("yyyy/MM/dd");
            
            if (UC_NB_Battery_Base.RegistryExisted(sRegistryRoot, sRegistryPath, sValueName))
            {
                UC_NB_Battery_Base.WriteRegistry(sRegistryRoot, sRegistryPath, sValueName, sData);
            }
            else
            {
                UC_NB_Battery_Base.CreateRegistry(sRegistryRoot, sRegistryPath, sValueName, sData);
            }
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, sCompareReg, sValueName, sData);
        }
        /// <summary>
        /// Sets the AI charger enable date to 30 days ago in both the current-user key and the
        /// machine-wide System Diagnosis key. This lets the scenario look as though the charger has
        /// been active for a month.
        /// </summary>
        void SetAIChargerEnableDate()
        {
            string sRegistryPath = "Software\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\NoteBook";
            string sRegistryRoot = "CU";
            string sCompareReg = "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\System Diagnosis";
            string sValueName = "AIChargerEnableDate";
            string sData = DateTime.Now.AddDays(-30).ToString("yyyy/MM/dd");
            if (UC_NB_Battery_Base.RegistryExisted(sRegistryRoot, sRegistryPath, sValueName))
            {
                UC_NB_Battery_Base.WriteRegistry(sRegistryRoot, sRegistryPath, sValueName, sData);
            }
            else
            {
                UC_NB_Battery_Base.CreateRegistry(sRegistryRoot, sRegistryPath, sValueName, sData);
            }
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, sCompareReg, sValueName, sData);
        }
        /// <summary>
        /// Clears the shared popup flag that the constructor raised, whichever way the window was
        /// closed.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            UC_NB_Battery_Base.bPopupOnScreen = false;
            this.Close();
        }

        /// <summary>
        /// Copies every row in lstLog, header included, each ending with "\n". It returns silently
        /// when no case has run yet.
        /// </summary>
        private void BtnCopyDataToClipBoard_Click(object sender, RoutedEventArgs e)
        {
            string strData = "";
            if (lstLog == null)
            {
                return;
            }
            foreach (var item in lstLog)
            {
                strData += item + "\n";
            }
            Clipboard.SetText(strData);
            MessageBox.Show("Copy finished");
        }

        private void BtnCase1_Click(object sender, RoutedEventArgs e)
        {
            CreateLogFiles(CaseNumber.LessThan30PercentageOver3Days);
        }

        private void BtnCase2_Click(object sender, RoutedEventArgs e)
        {
            CreateLogFiles(CaseNumber.AISuggestBattery);
        }

        private void BtnCase3_Click(object sender, RoutedEventArgs e)
        {
            CreateLogFiles(CaseNumber.AISuggestBalanced);
        }

        private void BtnCase4_Click(object sender, RoutedEventArgs e)
        {
            CreateLogFiles(CaseNumber.AISuggestMobidity);
        }

        /// <summary>
        /// Requires one health radio button. It then sets the module first-loaded date and runs the
        /// matching capacity scenario. IsChecked.Value assumes the radios are never in the
        /// indeterminate state.
        /// </summary>
        private void BtnCase5_Click(object sender, RoutedEventArgs e)
        {
            if (rdoHealthy.IsChecked.Value == false && rdoGood.IsChecked.Value == false && rdoRecommended.IsChecked.Value == false && rdoRecommendedStrongly.IsChecked.Value == false)
            {
                MessageBox.Show("Please select one battery health condition!", "", MessageBoxButton.OK);
                return;
            }
            SetModuleFirstLoadedDate(this.chkModuleLoadedOverOneYear.IsChecked.Value);
            // The red marks the date that was just written. The InitializdUI call inside
            // CreateLogFiles resets this label to white.
            lblModuleFirstLoadedDate.Foreground = Brushes.Red;
            if (rdoHealthy.IsChecked.Value == true)
            {
                CreateLogFiles(CaseNumber.BatteryHealthy);
            }
            if (rdoGood.IsChecked.Value == true)
            {
                CreateLogFiles(CaseNumber.BatteryGood);
            }
            if (rdoRecommended.IsChecked.Value == true)
            {
                CreateLogFiles(CaseNumber.BatteryRecommednedReplacement);
            }
            if (rdoRecommendedStrongly.IsChecked.Value == true)
            {
                CreateLogFiles(CaseNumber.BatteryRecommednedReplacementStrongly);
            }
        }

        /// <summary>
        /// Requires one SSD health radio button and sets the first-loaded date from its own
        /// checkbox. It injects a test SSD state only for the platform values listed in the switch,
        /// then closes the window. On any other platform only the date is written.
        /// </summary>
        private void BtnCase6_Click(object sender, RoutedEventArgs e)
        {
            if (rdoSSDHealthy.IsChecked.Value == false && rdoSSDGood.IsChecked.Value == false && rdoSSDRecommended.IsChecked.Value == false && rdoSSDRecommendedStrongly.IsChecked.Value == false)
            {
                MessageBox.Show("Please select one SSD health condition!", "", MessageBoxButton.OK);
                return;
            }
            SetModuleFirstLoadedDate(this.chkModuleLoadedOverOneYear_SSD.IsChecked.Value);

            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case DataCenter.Platform.ADL_GN50_ED_5070:
                case DataCenter.Platform.ADL_GN50_ED_5060:
                case DataCenter.Platform.ADL_GN50_ED_4060:
                    {
                        // Cleared before injecting, so the helper sees that this window is not on
                        // screen while the test state is applied.
                        UC_NB_Battery_Base.bPopupOnScreen = false;
                        if (rdoSSDHealthy.IsChecked.Value == true)
                        {
                            UC_NB_Battery_Base.SetSSDStatusModesForTest(UC_NB_Battery_Base.SSDHealthLevelNumber.Healthy);
                        }
                        if (rdoSSDGood.IsChecked.Value == true)
                        {
                            UC_NB_Battery_Base.SetSSDStatusModesForTest(UC_NB_Battery_Base.SSDHealthLevelNumber.Good);

                        }
                        if (rdoSSDRecommended.IsChecked.Value == true)
                        {
                            UC_NB_Battery_Base.SetSSDStatusModesForTest(UC_NB_Battery_Base.SSDHealthLevelNumber.Bad);
                        }
                        if (rdoSSDRecommendedStrongly.IsChecked.Value == true)
                        {
                            UC_NB_Battery_Base.SetSSDStatusModesForTest(UC_NB_Battery_Base.SSDHealthLevelNumber.Worse);
                        }
                        break;
                    }
                case DataCenter.Platform.ADL_GF65_ED_6060:
                case DataCenter.Platform.ADL_GF65_ED_5050:
                    {
                        UC_NB_Battery_Base.bPopupOnScreen = false;
                        if (rdoSSDHealthy.IsChecked.Value == true)
                        {
                            UC_NB_Battery_Base.SetSSDStatusModesForTest(UC_NB_Battery_Base.SSDHealthLevelNumber.Healthy);
                        }
                        if (rdoSSDGood.IsChecked.Value == true)
                        {
                            UC_NB_Battery_Base.SetSSDStatusModesForTest(UC_NB_Battery_Base.SSDHealthLevelNumber.Good);

                        }
                        if (rdoSSDRecommended.IsChecked.Value == true)
                        {
                            UC_NB_Battery_Base.SetSSDStatusModesForTest(UC_NB_Battery_Base.SSDHealthLevelNumber.Bad);
                        }
                        if (rdoSSDRecommendedStrongly.IsChecked.Value == true)
                        {
                            UC_NB_Battery_Base.SetSSDStatusModesForTest(UC_NB_Battery_Base.SSDHealthLevelNumber.Worse);
                        }
                        break;
                    }
            }
            // Closing here raises Window_Closed, which clears the popup flag again for every
            // platform.
            this.Close();
        }
    }
}
