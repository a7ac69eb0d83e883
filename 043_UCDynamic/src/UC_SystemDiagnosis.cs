/*
 * Runs a WPF disk diagnosis page: it lists disks, shows temperature, disk and RAM usage, and
 * drives image backup and restore through a service reached by CS_CommonAPI.C_Client.SendData. On
 * load, InitDLL restarts the service library on a worker thread, caches its semicolon-separated
 * disk report in DataCenter and starts Init_UI. Init_UI parses that report into static per-disk
 * arrays, builds cards through CreateUI and starts the UpdateUI and UpdateDisk loops, which poll
 * while Isupdate is true. Backup and restore send a semicolon-joined argument string, then follow
 * progress through a FileSystemWatcher on status text files. Results from worker threads reach the
 * UI through the Dispatcher.
 */
using ixleRex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_SystemDiagnosis.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SystemDiagnosis : UserControl
    {
        private ResourceDictionary rStyleDictionary;

        /// <summary>
        /// Worker threads are kept in static fields so the static Init_UI and the click handlers
        /// can tell whether a loop is already running. Init_UI starts a new UpdateUI or UpdateDisk
        /// thread only when the field is null or the old thread is in the Aborted state, so two
        /// loops do not poll at once.
        /// </summary>
        public static Thread Thread_UpdateTemp = null;
        public static Thread Thread_UpdateData = null;
        public static Thread Thread_Init_UI = null;
        public static Thread Thread_Init_Dll = null;

        /// <summary>
        /// Holds the UC_New_SSD cards added by CreateUI, in the same order as Grid_SSD_One.
        /// UpdateUI walks it to push temperatures, and the log view walks it to map a disk number
        /// in a log file name to a card.
        /// </summary>
        List<UserControl> _userControl = new List<UserControl>();

        private string OS_Platform = "";
        /// <summary>
        /// str_Sector is parsed as an index into DataCenter.SSD_Data. str_SectorTag is sent to the
        /// service as the disk tag and must parse as an integer before a backup or restore starts.
        /// DiskModelName appears in the panel titles.
        /// </summary>
        public string DiskModelName = "";
        public string str_Sector = string.Empty;
        public string str_SectorTag = string.Empty;

        /// <summary>
        /// Parallel per-disk arrays filled by Init_UI from the service report: index i in every
        /// array refers to the same disk, and each entry begins with a four-character prefix that
        /// CreateUI cuts off and the realignment in Init_UI compares. They are static so the static
        /// Init_UI and CreateUI share them, and each Init_UI run replaces them.
        /// </summary>
        private static string[] _Model;
        private static string[] _IsSSD;
        private static string[] _Temerature;
        private static string[] _LifeCycle;
        private static string[] _TotalDiskSize;
        private static string[] _FreeDiskSize;
        private static string[] _PowerOnHours;
        private static string[] _SizeUsage;
        private static string[] _UseSize;
        private static string[] _FreeSizePercent;
        private static string[] _DriveMap;
        private static string[] _SerialNumber;
        private static string[] _FirmwareRev;
        private static string[] _TransferMode;
        private static string[] _MaxTransferMode;
        /// <summary>
        /// Loop flag for UpdateUI and UpdateDisk. InitDLL and UserControl_Loaded set it before
        /// polling starts, and UserControl_Unloaded clears it so both loops end at their next
        /// check.
        /// </summary>
        private static bool Isupdate = false;

        /// <summary>
        /// InitPerformance becomes true once the service reports its performance counters ready.
        /// WaitPerformanceInit is true when InitDLL got a reply other than "True" or "failed",
        /// which tells UpdateDisk to keep checking the registry value Performance_init.
        /// </summary>
        private static bool InitPerformance = false;
        private static bool WaitPerformanceInit = false;

        /// <summary>
        /// _watch follows the status text files for both backup and restore. Each start attaches
        /// the matching Changed handler, and that handler detaches itself once it sees a final
        /// state.
        /// </summary>
        FileSystemWatcher _watch = new FileSystemWatcher();
        FileSystemWatcher _watch_Restore = new FileSystemWatcher();
        /// <summary>
        /// The last folder dialog is kept so the backup success handler can rebuild the image path
        /// from dig.SelectedPath after the dialog has closed.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog dig;

        private static bool bReadTXT = false;
        /// <summary>
        /// Entries parsed from the logs folder by Btn_OpenLogView_Click. When logDataOrderby is
        /// true they are listed oldest first; the sort button flips it.
        /// </summary>
        private List<AipLogInfo> LogFiles = new List<AipLogInfo>();
        private bool logDataOrderby = true;

        /// <summary>
        /// IsFirstBackupData lets the backup watcher act on only the first "100.00" line, because
        /// every file change rereads the whole file. FirstUserLoad tells UserControl_Loaded that
        /// InitDLL has already run, so the service is not reinitialized on every load.
        /// Aip_ProcessId holds the reply to the start backup or restore command and is passed to
        /// CloseProcess when that operation ends.
        /// </summary>
        private bool IsInitDirectStorage = false;
        private bool IsFirstBackupData = true;
        private bool FirstUserLoad = false;
        private string Aip_ProcessId = "";

        public static string[] driveMapConfig;
        private Task t;

        public UC_SystemDiagnosis()
        {
            C_Log.Print("Initial");
            //Get UI Language
            ResourceDictionary dict = new ResourceDictionary();
            // The display language id picks the string resource file; for example, 1033 loads
            // MultiLang/1033.xaml. Setting Source loads the file at once, so a missing language
            // file throws and the catch falls back to 1033. The dictionary is merged into the
            // application resources, which is where the later TryFindResource calls for labels
            // find their text.
            string sLanguage = DataCenter.PlatformInfo.DisplayLCID.ToString();
            try
            {
                dict.Source = new Uri(string.Format(@"pack://application:,,,/UC_System Diagnosis;Component/MultiLang/{0}.xaml", sLanguage), UriKind.RelativeOrAbsolute);
            }
            catch (Exception e1)
            {
                dict.Source = new Uri(string.Format(@"pack://application:,,,/UC_System Diagnosis;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
            }

            Application.Current.Resources.MergedDictionaries.Add(dict);

            // InitializeComponent must run before the lines below, because they attach handlers to
            // buttons and text boxes inside composite child controls that exist only after the
            // XAML is loaded.
            InitializeComponent();

            C_Log.Print("end initial");
            // Handlers for buttons inside composite controls are attached in code: the restore
            // file picker, both dropdowns, the log sort header, and the clear buttons of the file
            // name and save path boxes.
            RestoreFilePath.Btn_Select.Click += Btn_Select_Click;

            CB_Speed.Btn_Function.Click += Btn_SpeedBtn_Click;

            CB_Compression.Btn_Function.Click += Btn_Compression_Click;

            Log_Title.Btn_SortData.Click += Btn_SortData_Click;

            Tb_FileName._Tbox.TextChanged += _Tbox_TextChanged;
            Tb_FileName.Btn_EmptyTBox.Click += Btn_EmptyTBox_Click;
            tb_SavePath.Btn_EmptyTB.Click += Btn_EmptyTB_Click;
            // The SQLite database is created here so that BackupInfo rows can be inserted after a
            // backup and queried when a restore file is chosen.
            SSDSQL_Lite.CreateDB();

            // Platforms 3 and 4 indent the title by 60. UserControl_Loaded later sets this margin
            // again for the same platforms.
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                this.sys_title.Margin = new Thickness(60, 0, 0, 0);
            }
            else
            {
                this.sys_title.Margin = new Thickness(0, 0, 0, 0);
            }

            #region Allow the current user Read and Write
            // Granting the current user Modify rights on the data folder and on the cached
            // DirectStorage.txt lets the Direct Storage checks write that cache later. Any failure
            // here is ignored, including a missing file that makes SetAccessRights throw.
            try
            {
                SetDirEveryoneAccess(@"C:\ProgramData\PELRAVEL\PELRAVEL Center\System Diagnosis\");
                SetAccessRights(@"C:\ProgramData\PELRAVEL\PELRAVEL Center\System Diagnosis\DirectStorage.txt");
            }
            catch
            {

            }
            #endregion
        }
        //http://msdn.microsoft.com/en-us/library/bb425098.aspx
        private static bool SetDirEveryoneAccess(string dirName)
        {
            // Adds an allow rule that gives the current Windows user Modify rights, inherited by
            // files and subfolders; NoPropagateInherit limits inheritance to the folder's direct
            // children. Returns true when the rule was written or the folder does not exist, and
            // false when reading or writing the ACL throws.
            try
            {
                if (Directory.Exists(dirName))
                {
                    DirectoryInfo dInfo = new DirectoryInfo(dirName);
                    DirectorySecurity dSecurity = dInfo.GetAccessControl();
                    dSecurity.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.Modify, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                    dInfo.SetAccessControl(dSecurity);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
                return false;
            }
        }

        //http://msdn.microsoft.com/en-us/library/bb425098.aspx
        public static void SetAccessRights(string fileName)
        {
            //get the access control list for this file
            //ref: http://msdn.microsoft.com/en-us/library/system.security.accesscontrol.filesecurity.aspx
            var fileSecurity = File.GetAccessControl(fileName);
            // Reads explicit and inherited rules, each resolved to an account name. At the first
            // rule that is not exactly FullControl, a fresh copy of the file's ACL gets a Modify
            // allow rule for the current user, is written back, and the loop stops. If every rule
            // is FullControl, nothing changes.
            var rules = fileSecurity.GetAccessRules(true, true, typeof(NTAccount));
            foreach (System.Security.AccessControl.FileSystemAccessRule rule in rules)
            {
                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    //Get a fileSecurity object that represents the 
                    //current security settings.
                    //ref: http://technet.microsoft.com/en-us/library/hh849828.aspx
                    System.Security.AccessControl.FileSecurity fSecurity =
                    File.GetAccessControl(fileName);

                    //Add the FileSystemAccessRule to the security settings. 
                    System.Security.AccessControl.FileSystemAccessRule accessRule =
                        new System.Security.AccessControl.FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.Modify, AccessControlType.Allow);
                    fSecurity.AddAccessRule(accessRule);

                    //Set the new access settings.
                    //ref: http://technet.microsoft.com/en-us/library/hh849817.aspx
                    File.SetAccessControl(fileName, fSecurity);
                    break;
                }
            }
        }

        /// <summary>
        /// Runs on Thread_Init_Dll. It restarts the service's disk library, waits for it, and
        /// caches the disk report, drive map and performance state in shared fields. It then starts
        /// the Direct Storage check and uses the registry value init to decide how Init_UI is
        /// started.
        /// </summary>
        private void InitDLL()
        {
            C_Log.Print("Start Init DLL");
            // Release is sent before init so the library is loaded again from scratch. The service
            // then signals completion through the registry value InitDone.
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_ReleaseDLL);
            C_Log.Print("Release DLL");
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_InitDLL);
            C_Log.Print("Init DLL");
            // Polls InitDone once a second. Trace: count starts at 5 and each miss decrements it
            // and sleeps, so after five misses count is 0 and the loop exits. A success on an
            // earlier pass leaves count above 0, which the check below treats as initialized. The
            // wait is therefore about five seconds at most.
            int count = 5;
            while (true)
            {
                if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\System Diagnosis", "InitDone") == 1 || count == 0)
                {
                    break;
                }
                else
                {
                    count--;
                    Thread.Sleep(1000);
                }
            }
            if (count > 0)
            {
                C_Log.Print("Init >1");
                DataCenter.IsInitSSDDLL = "true";
                // The report is the semicolon-separated Key=value list that Init_UI parses.
                // Storing it in DataCenter.sData lets Init_UI skip asking the service again.
                byte[] InitData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_GetData);
                DataCenter.sData = Encoding.UTF8.GetString(InitData);
                C_Log.Print("Init Done:" + DataCenter.sData);

                InitData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_GetDiskCount);
                string InitDiskCount = Encoding.UTF8.GetString(InitData);
                try
                {
                    // A non-numeric count reply is ignored and the previous DiskCount stays.
                    // Init_UI can also set the count from the DiskCount= entry of the report.
                    DataCenter.DiskCount = Convert.ToInt32(InitDiskCount);
                    C_Log.Print("Init Disk Count:" + InitDiskCount);
                }
                catch
                {

                }
                //DriveMap
                byte[] sDriveMapInitData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_DriveMap);
                // Replies of one byte or less count as empty and leave sDriveMap unchanged;
                // Init_UI asks again if it is still empty.
                if (sDriveMapInitData.Length > 1)
                {
                    C_Log.Print("DriveMap");
                    DataCenter.sDriveMap = Encoding.UTF8.GetString(sDriveMapInitData);
                    C_Log.Print("Init DriveMap:" + DataCenter.sDriveMap);
                }
            }
            else
            {
                C_Log.Print("Init < 1");
                DataCenter.IsInitSSDDLL = "false";
            }

            //Init效能
            try
            {
                byte[] PerformanceInitData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetPerformance_Init);
                C_Log.Print("Init Disk & RAM");
                string sPerformanceInitData = Encoding.UTF8.GetString(PerformanceInitData);
                C_Log.Print("Init Result:" + sPerformanceInitData);
                // The performance init reply has three outcomes. "True" marks the counters ready.
                // "failed" ends the wait without readiness, so UpdateDisk gives up after its short
                // wait. Anything else means still starting, so UpdateDisk keeps polling the
                // registry. An exception leaves both flags as they were.
                if (sPerformanceInitData == "True")
                {
                    InitPerformance = true;
                }
                if (sPerformanceInitData == "True" || sPerformanceInitData == "failed")
                {
                    WaitPerformanceInit = false;
                }
                else
                {
                    WaitPerformanceInit = true;
                }

            }
            catch(Exception Ex)
            {
                C_Log.Print("Disk Ex:" + Ex.ToString());
            }

            // Isupdate is set before any of the branches below starts a polling thread; otherwise
            // UpdateUI and UpdateDisk would exit at once.
            Isupdate = true;

            // Direct Storage detection runs as its own task and re-enables Btn_Refresh when it
            // ends, so it does not delay building the disk cards.
            Get_DirectStorage();

            C_Log.Print("Start User Loaded at InitDLL");
            int init = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\System Diagnosis", "init");
            C_Log.Print("Reg:" + init);
            // init 1 registers a watcher whose callback starts Init_UI once init turns 2. init 2
            // starts Init_UI now. Both set FirstUserLoad so later loads skip this method.
            if (init == 1)
            {
                C_Watch.StartWatcher(RegEvent_SystemDiagnosisRegEventWatcher_EventArrived);
                FirstUserLoad = true;
            }
            else if (init == 2)
            {
                Thread_Init_UI = new Thread(Init_UI);
                Thread_Init_UI.Start();
                FirstUserLoad = true;
            }
            else
            {
                FirstUserLoad = false;
                Thread_Init_UI = new Thread(Init_UI);
                Thread_Init_UI.Start();

                // For any other init value, Init_UI still starts. FirstUserLoad is set only when
                // the fourth dot-separated part of the registry Version is below 19: a fourth part
                // of 18 gives true, and 19 leaves it false. A shorter or non-numeric version
                // leaves it false.
                string[] Ver = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\System Diagnosis", "Version").Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (Convert.ToInt32(Ver[3]) < 19)
                    {
                        FirstUserLoad = true;
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Reads the Direct Storage state, using a cache file. With no cache file it asks the
        /// service, requests a log, reads the final result, sets DataCenter.bDirectStorage and the
        /// badge, and writes the result to DirectStorage.txt. When the cache file exists, the file
        /// alone decides. This runs on a pool task, so badge changes go through the Dispatcher.
        /// </summary>
        private void Get_DirectStorage() //DirectStorage
        {
            Task.Factory.StartNew(() =>
            {

                 //Direct Storage
                try
                {
                    string sPathDir = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\System Diagnosis\DirectStorage.txt";
                    string sResult = "";
                    if (!File.Exists(sPathDir))
                    {
                        C_Log.Print("Direct Storage File Not Exist");
                        byte[] DirectStorageData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DirectStorage);
                        DataCenter.DirectStorage = Encoding.UTF8.GetString(DirectStorageData);
                        C_Log.Print("Direct Storage :" + DataCenter.DirectStorage);
                        try
                        {
                            byte[] DirectStorageLogData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DirectStorage_Log);
                            string sDirectStorageLogData = Encoding.UTF8.GetString(DirectStorageLogData);
                            C_Log.Print("Direct Storage Log:" + sDirectStorageLogData);
                            // The value from CMD_DirectStorageRead replaces the first reply; it is
                            // the value that decides the flag and gets cached.
                            DirectStorageData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DirectStorageRead);
                            DataCenter.DirectStorage = Encoding.UTF8.GetString(DirectStorageData);
                            C_Log.Print("Direct Storage Read :" + DataCenter.DirectStorage);

                            // The live reply counts as supported when it contains "true" or "True"
                            // anywhere in the text.
                            if (DataCenter.DirectStorage.Contains("true") || DataCenter.DirectStorage.Contains("True"))
                            {
                                DataCenter.bDirectStorage = true;
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Visible;
                                    DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Visible;
                                }));
                            }
                            else
                            {
                                DataCenter.bDirectStorage = false;
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Collapsed;
                                    DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Collapsed;
                                }));
                            }
                            File.WriteAllText(sPathDir, DataCenter.DirectStorage);
                        }
                        catch (Exception ex)
                        {
                            C_Log.Print("Direct Storage Log Ex:" + ex.ToString());
                        }
                    }
                    else
                    {
                        C_Log.Print("Direct Storage File Exist");
                        sResult = File.ReadAllText(sPathDir);
                        // A cache hit never contacts the service; only file text containing "True"
                        // shows the badge.
                        if (sResult.Contains("True"))
                        {
                            DataCenter.bDirectStorage = true;
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Visible;
                                DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Visible;
                            }));
                        }
                        else
                        {
                            DataCenter.bDirectStorage = false;
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Collapsed;
                                DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Collapsed;
                            }));

                        }
                    }
                    // sResult is filled only on the cache path, so a cache miss logs an empty
                    // value here.
                    C_Log.Print("Direct Storage1:" + sResult);
                }
                catch
                {

                }

                //Btn Enable
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Btn_Refresh is re-enabled whether or not detection succeeded, because
                    // Refresh_Click disabled it and the outer catch swallows any error.
                    DataCenter._SystemDiagnosis.Btn_Refresh.IsEnabled = true;
                }));
            });
        }
        /// <summary>
        /// Follows the same query sequence as the cache-miss path of Get_DirectStorage, but always
        /// asks the service and overwrites DirectStorage.txt, so a refresh picks up a changed
        /// state.
        /// </summary>
        private void Refresh_DirectStorage() //DirectStorage
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    string sPathDir = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\System Diagnosis\DirectStorage.txt";
                    C_Log.Print("Refresh Direct Storage");
                    byte[] DirectStorageData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DirectStorage);
                    DataCenter.DirectStorage = Encoding.UTF8.GetString(DirectStorageData);
                    C_Log.Print("Refresh Direct Storage :" + DataCenter.DirectStorage);
                    try
                    {
                        byte[] DirectStorageLogData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DirectStorage_Log);
                        string sDirectStorageLogData = Encoding.UTF8.GetString(DirectStorageLogData);
                        C_Log.Print("Refresh Direct Storage Log:" + sDirectStorageLogData);
                        DirectStorageData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DirectStorageRead);
                        DataCenter.DirectStorage = Encoding.UTF8.GetString(DirectStorageData);
                        C_Log.Print("Refresh Direct Storage Read :" + DataCenter.DirectStorage);

                        if (DataCenter.DirectStorage.Contains("true") || DataCenter.DirectStorage.Contains("True"))
                        {
                            DataCenter.bDirectStorage = true;
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                C_Log.Print("Refresh Direct Main :" + DataCenter.DirectStorage);
                                DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Visible;
                                DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Visible;
                            }));
                        }
                        else
                        {
                            DataCenter.bDirectStorage = false;
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                C_Log.Print("Refresh Direct Main :" + DataCenter.DirectStorage);
                                DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Collapsed;
                                DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Collapsed;
                            }));
                        }
                        File.WriteAllText(sPathDir, DataCenter.DirectStorage);
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("Refresh Direct Storage Log Ex:" + ex.ToString());
                    }
                }
                catch
                {

                }
                //Btn Enable
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataCenter._SystemDiagnosis.Btn_Refresh.IsEnabled = true;
                }));
            });
        }
        /// <summary>
        /// Clearing Isupdate ends both polling loops at their next check. The threads are also
        /// aborted so a loop sleeping in Thread.Sleep does not linger. Thread_Init_UI and
        /// Thread_Init_Dll are not touched.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Isupdate = false;
            if (Thread_UpdateData != null)
            {
                Thread_UpdateData.Abort();
            }
            if (Thread_UpdateTemp != null)
            {
                Thread_UpdateTemp.Abort();
            }
        }
        /// <summary>
        /// bdifferent records that Init_UI had to realign the per-disk arrays. int_SSDIndex is
        /// reset at each Init_UI run. bRefresh blocks a second Refresh_Click until Init_UI finishes
        /// and clears it.
        /// </summary>
        private static bool bdifferent = false;
        private static int int_SSDIndex = 0;
        private static bool bRefresh = false;
        /// <summary>
        /// Fetches the supported device list as JSON, removing the line breaks and tabs in the
        /// reply before deserializing. Init_UI reads SSD_List[0].DeviceID as the model substrings
        /// it counts toward realDiskCount.
        /// </summary>
        static void GetList()
        {
            byte[] LCDataData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Get_SSDList);
            DataCenter.SSD_List = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<C_List_Struct>>(Encoding.UTF8.GetString(LCDataData).Replace("\r\n\t", "").Replace("\r\n", ""));
        }
        /// <summary>
        /// Sizes and places the header icon for the UI platform, asks MainUI to show its busy
        /// state, then either runs InitDLL or reuses an init that has already finished.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.StackIcon.Margin = new Thickness(0, 0, 0, 0);

            // Platforms 3 and 4 use a 50x50 icon and indent the title. Platforms 9, 10, and
            // 13/14/17 use larger icons pulled upward by negative top margins. Any other platform
            // hides the icon.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 3:
                case 4:
                    {
                        this.Image_Icon.Width = 50;
                        this.Image_Icon.Height = 50;
                        this.Image_Icon.Visibility = Visibility.Visible;
                        this.sys_title.Margin = new Thickness(10, 0, 0, 0);
                        break;
                    }
                case 9:
                    {
                        this.Image_Icon.Width = 145;
                        this.Image_Icon.Height = 145;
                        this.Image_Icon.Visibility = Visibility.Visible;
                        this.Image_Icon.Margin = new Thickness(0, -62, 10, 0);
                        break;
                    }
                case 10:
                    {
                        this.Image_Icon.Width = 200;
                        this.Image_Icon.Height = 180;
                        this.Image_Icon.Visibility = Visibility.Visible;
                        this.Image_Icon.Margin = new Thickness(0, -72, 10, 0);
                        break;
                    }
                case 13:
                case 14:
                case 17:
                    {
                        this.Image_Icon.Width = 200;
                        this.Image_Icon.Height = 200;
                        this.Image_Icon.Visibility = Visibility.Visible;
                        this.Image_Icon.Margin = new Thickness(0, -110, 10, 0);
                        this.StackIcon.Margin = new Thickness(-50, 0, 0, 0);
                        break;
                    }
                default:
                    {
                        this.Image_Icon.Visibility = Visibility.Collapsed;
                        break;
                    }
            }
            // Init_UI sends CMD_UPDATE_UI_HIDE to MainUI once it has rebuilt the page, which ends
            // the state this message starts.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            // The first load runs InitDLL on a worker thread, so its SendData calls and its wait
            // of up to five seconds stay off the UI thread.
            if (!FirstUserLoad)
            {
                Thread_Init_Dll = new Thread(InitDLL);
                Thread_Init_Dll.Start();
            }
            else
            {
                // Once InitDLL has run, the registry value init is read again: 1 and 2 behave as
                // they do in InitDLL, and any other value runs InitDLL again.
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                Isupdate = true;
                C_Log.Print("Start User Loaded at UC_Loaded");
                int init = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\System Diagnosis", "init");
                if (init == 1)
                {
                    C_Watch.StartWatcher(RegEvent_SystemDiagnosisRegEventWatcher_EventArrived);
                    FirstUserLoad = true;
                }
                else if (init == 2)
                {
                    Thread_Init_UI = new Thread(Init_UI);
                    Thread_Init_UI.Start();
                    FirstUserLoad = true;
                }
                else
                {
                    Thread_Init_Dll = new Thread(InitDLL);
                    Thread_Init_Dll.Start();
                }
            }
        }
        /// <summary>
        /// WMI event callback registered through C_Watch. It starts Init_UI only when init has
        /// reached 2 and ignores events for other values.
        /// </summary>
        internal static void RegEvent_SystemDiagnosisRegEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            int init = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\System Diagnosis", "init");
            if (init == 2)
            {
                Thread_Init_UI = new Thread(Init_UI);
                Thread_Init_UI.Start();
            }
        }

        /// <summary>
        /// Entry point of Thread_Init_UI, but the whole body is posted to the Dispatcher, so
        /// parsing, the SendData calls and card building run on the UI thread. Cards are rebuilt
        /// only when FirstInit is false; otherwise it only makes sure the polling threads run.
        /// Either way it tells MainUI to hide its busy and mask states and clears bRefresh.
        /// </summary>
        public static void Init_UI()
        {
            int userControl_Count = 0;
            int SSD_One_Count = 0;
            int_SSDIndex = 0;

            DataCenter._SystemDiagnosis.Dispatcher.BeginInvoke(new Action(() =>
            {
                userControl_Count = DataCenter._SystemDiagnosis._userControl.Count;
                SSD_One_Count = DataCenter._SystemDiagnosis.Grid_SSD_One.Children.Count;
                // An empty card list or an empty grid, for example after Thread_Refresh cleared
                // Grid_SSD_One, forces a full rebuild even when FirstInit was set.
                if (DataCenter._SystemDiagnosis._userControl.Count == 0 || DataCenter._SystemDiagnosis.Grid_SSD_One.Children.Count == 0)
                {
                    DataCenter.FirstInit = false;
                }
                if (!DataCenter.FirstInit)
                {
                    C_Log.Print("Init SSDDLL && First");
                    // When InitDLL did not fill sData, for example after its wait timed out, the
                    // report is requested here. Replies of one byte or less count as no data.
                    if (string.IsNullOrEmpty(DataCenter.sData))
                    {
                        byte[] InitData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_GetData);
                        if (InitData.Length > 1)
                        {
                            DataCenter.sData = Encoding.UTF8.GetString(InitData);
                            C_Log.Print("SSD Data :" + DataCenter.sData);
                            InitData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_GetDiskCount);
                            string InitDiskCount = Encoding.UTF8.GetString(InitData);
                            try
                            {
                                DataCenter.DiskCount = Convert.ToInt32(InitDiskCount);
                                C_Log.Print("Get Disk Count:" + InitDiskCount);
                            }
                            catch
                            {

                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(DataCenter.sData))
                    {
                        C_Log.Print("Get SSD Data >1");
                        // The report is split into Key=value segments, and each value into
                        // comma-separated per-disk entries. For example,
                        // "DiskCount=2;Model=aaaaX,bbbbY;" gives DiskCount 2 and a _Model array of
                        // two entries. Unknown keys are ignored, and a key that is absent leaves
                        // the previous array in place.
                        string[] Init = DataCenter.sData.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < Init.Length; i++)
                        {
                            if (Init[i].StartsWith("DiskCount="))
                            {
                                try
                                {
                                    C_Log.Print(Init[i]);
                                    Init[i] = Init[i].Replace("DiskCount=", "");
                                    DataCenter.DiskCount = Convert.ToInt32(Init[i]);
                                }
                                catch
                                {

                                }
                            }
                            else if (Init[i].StartsWith("Model="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("Model=", "");
                                _Model = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("IsSSD="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("IsSSD=", "");
                                _IsSSD = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("Temperature="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("Temperature=", "");
                                _Temerature = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("LifeCycle="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("LifeCycle=", "");
                                _LifeCycle = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("TotalDiskSize="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("TotalDiskSize=", "");
                                _TotalDiskSize = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("FreeDiskSize="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("FreeDiskSize=", "");
                                _FreeDiskSize = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("PowerOnHours="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("PowerOnHours=", "");
                                _PowerOnHours = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("SizeUsage="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("SizeUsage=", "");
                                _SizeUsage = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("UseSize="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("UseSize=", "");
                                _UseSize = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("FreeSizePercent="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("FreeSizePercent=", "");
                                _FreeSizePercent = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("SerialNumber="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("SerialNumber=", "");
                                _SerialNumber = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("FirmwareRev="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("FirmwareRev=", "");
                                _FirmwareRev = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("TransferMode="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("TransferMode=", "");
                                _TransferMode = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (Init[i].StartsWith("MaxTransferMode="))
                            {
                                C_Log.Print(Init[i]);
                                Init[i] = Init[i].Replace("MaxTransferMode=", "");
                                _MaxTransferMode = Init[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }

                        // _DriveMap comes from a separate command and has the same comma-separated
                        // form with four-character prefixes.
                        if (string.IsNullOrEmpty(DataCenter.sDriveMap))
                        {
                            //DriveMap
                            byte[] Data = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_DriveMap);
                            if (Data.Length > 1)
                            {
                                C_Log.Print("DriveMap");
                                DataCenter.sDriveMap = Encoding.UTF8.GetString(Data);
                                C_Log.Print("DriveMap Result:" + DataCenter.sDriveMap);
                            }
                        }
                        _DriveMap = DataCenter.sDriveMap.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);


                        // When FreeDiskSize lists a different number of disks than DiskCount, the
                        // arrays are realigned to FreeDiskSize: a model entry is kept only if its
                        // first four characters equal those of the next unmatched FreeDiskSize
                        // entry. Trace with model prefixes AAAA, BBBB, CCCC and free entries AAAA,
                        // CCCC: i=0 matches o=0 and o becomes 1; i=1 (BBBB) differs from CCCC and
                        // is dropped; i=2 matches. Two disks remain.
                        if (_FreeDiskSize.Length != DataCenter.DiskCount)
                        {
                            C_Log.Print("FreeDiskSize != DiskCount");
                            bdifferent = true;
                            DataCenter.DiskCount = _FreeDiskSize.Length;

                            string Model = "";
                            string Temerature = "";
                            string LifeCycle = "";
                            string TotalDiskSize = "";
                            string FreeDiskSize = "";
                            string PowerOnHours = "";
                            string SizeUsage = "";
                            string UseSize = "";
                            string FreeSizePercent = "";
                            string IsSSD = "";
                            string SerialNumber = "";
                            string FirmwareRev = "";
                            string TransferMode = "";
                            string MaxTransferMode = "";
                            string DriveMap = "";
                            int o = 0;
                            for (int i = 0; i < _Model.Length; i++)
                            {
                                C_Log.Print("(1) f:" + i.ToString() + " o:" + o.ToString());
                                if (_FreeDiskSize[o].Substring(0, 4) == _Model[i].Substring(0, 4))
                                {
                                    C_Log.Print("(2)");
                                    // All fields of a kept disk are appended together, so the
                                    // rebuilt arrays stay parallel. o advances only after every
                                    // field has been appended.
                                    try
                                    {
                                        Model += _Model[i] + ",";
                                        Temerature += _Temerature[i] + ",";
                                        LifeCycle += _LifeCycle[i] + ",";
                                        TotalDiskSize += _TotalDiskSize[i] + ",";
                                        FreeDiskSize += _FreeDiskSize[o] + ",";
                                        PowerOnHours += _PowerOnHours[i] + ",";
                                        SizeUsage += _SizeUsage[i] + ",";
                                        UseSize += _UseSize[i] + ",";
                                        FreeSizePercent += _FreeSizePercent[i] + ",";
                                        IsSSD += _IsSSD[i] + ",";
                                        SerialNumber += _SerialNumber[i] + ",";
                                        FirmwareRev += _FirmwareRev[i] + ",";
                                        TransferMode += _TransferMode[i] + ",";
                                        MaxTransferMode += _MaxTransferMode[i] + ",";
                                        DriveMap += _DriveMap[i] + ",";
                                        o++;
                                    }
                                    catch (Exception es)
                                    {
                                        C_Log.Print("(5)" + es.ToString());
                                    }
                                }
                                C_Log.Print("(3)");
                            }

                            // str_Data rebuilds the report text only for the log line below. The
                            // realigned arrays come from splitting the joined strings; each string
                            // ends in a comma whose empty tail RemoveEmptyEntries drops.
                            string str_Data = "";

                            str_Data = "DiskCount=" + DataCenter.DiskCount + ";" + "Model=" + Model + ";" +
                            "IsSSD=" + IsSSD + ";" +
                            "Temperature=" + Temerature + ";" +
                            "LifeCycle=" + LifeCycle + ";" +
                            "TotalDiskSize=" + TotalDiskSize + ";" +
                            "FreeDiskSize=" + FreeDiskSize + ";" +
                            "PowerOnHours=" + PowerOnHours + ";" +
                            "SizeUsage=" + SizeUsage + ";" +
                            "UseSize=" + UseSize + ";" +
                            "FreeSizePercent=" + FreeSizePercent + ";" +
                            "SerialNumber=" + SerialNumber + ";" +
                            "FirmwareRev=" + FirmwareRev + ";" +
                            "TransferMode=" + TransferMode + ";" +
                            "MaxTransferMode=" + MaxTransferMode + ";";

                            C_Log.Print("(4)" + str_Data);

                            _Model = Model.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _Temerature = Temerature.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _LifeCycle = LifeCycle.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _TotalDiskSize = TotalDiskSize.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _FreeDiskSize = FreeDiskSize.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _PowerOnHours = PowerOnHours.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _SizeUsage = SizeUsage.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _UseSize = UseSize.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _FreeSizePercent = FreeSizePercent.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _IsSSD = IsSSD.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _SerialNumber = SerialNumber.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _FirmwareRev = FirmwareRev.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _TransferMode = TransferMode.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _MaxTransferMode = MaxTransferMode.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            _DriveMap = DriveMap.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        }
                        // realDiskCount counts disks whose model contains any DeviceID from
                        // SSD_List[0]; CreateUI uses it to choose its card rules. Without a list,
                        // the first model containing the fixed text adds one and ends the loop, so
                        // the count is 0 or 1 there. LockCount counts CreateUI calls.
                        int LockCount = 0;
                        int realDiskCount = 0;
                        GetList();
                        for (int i = 0; i < DataCenter.DiskCount; i++)
                        {
                            if (DataCenter.SSD_List != null)
                            {
                                if (DataCenter.SSD_List[0].DeviceID != null)
                                {
                                    foreach (string List in DataCenter.SSD_List[0].DeviceID)
                                    {
                                        if (_Model[i].Contains(List))
                                        {
                                            realDiskCount += 1;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (_Model[i].Contains("PELRAVEL"))
                                {
                                    realDiskCount += 1;
                                    break;
                                }
                            }
                        }

                        // With at least one disk, Path_OverYear holds the date first recorded. If
                        // the file is absent, it is written with today's short date. Otherwise
                        // OverOneYear becomes true once the current time is later than that date
                        // plus one year. Unparseable content gives false, and file errors are
                        // ignored.
                        if (DataCenter.DiskCount > 0)
                        {
                            // 檢查是否已超過一年
                            try
                            {
                                if (File.Exists(DataCenter.Path_OverYear))
                                {
                                    string content = File.ReadAllText(DataCenter.Path_OverYear);
                                    DateTime date;
                                    DateTime now = System.DateTime.Now;
                                    if (DateTime.TryParse(content, out date))
                                    {
                                        if (now > date.AddYears(1))
                                        {
                                            DataCenter.OverOneYear = true;
                                        }
                                        else
                                        {
                                            DataCenter.OverOneYear = false;
                                        }
                                    }
                                    else
                                    {
                                        DataCenter.OverOneYear = false;
                                    }
                                }
                                else
                                {
                                    File.WriteAllText(DataCenter.Path_OverYear, DateTime.Now.ToShortDateString());
                                }
                            }
                            catch
                            {
                            }
                        }

                        // SSD_Data is emptied before CreateUI refills it. LockCount therefore
                        // starts from 0 on each run and matches the index of the record CreateUI
                        // has just added.
                        if (DataCenter.SSD_Data != null)
                        {
                            DataCenter.SSD_Data.Clear();
                        }

                        DataCenter._SystemDiagnosis.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Version.TryParse reads the registry Version, and its fourth part
                            // (Revision) picks the card rules: a fourth part of 22 takes the newer
                            // branch, 21 the older one.
                            Version.TryParse(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\System Diagnosis", ("Version")), out DataCenter.API_Version);
                            for (int i = 0; i < DataCenter.DiskCount; i++)
                            {
                                //超過2.2.1.21版為最新API
                                var FinddefinedPackage = DataCenter.PlatformInfo.PackageData.DefinePackage.FindAll(x => x.Component == "System Diagnosis");

                                if (DataCenter.API_Version.Revision > 21)
                                {
                                    if (FinddefinedPackage != null && FinddefinedPackage.Count != 0)
                                    {
                                        // In the newer branch, a defined-package entry for this
                                        // component must exist, and character 4 of the IsSSD entry
                                        // must be "1". An entry whose model starts with "R" is
                                        // built as RAID. Other entries must not start with "HDD"
                                        // and must contain DataCenter.SupportSSD, unless some
                                        // model anywhere contains the fixed text.
                                        if (_IsSSD[i].Substring(4, 1) == "1")//_IsSSD=True1
                                        {
                                            if (_Model[i].StartsWith("R"))
                                            {
                                                var find = _Model.Where(x => x.Contains("PELRAVEL")).ToList();
                                                if (_Model[i].StartsWith("HDD") == false && (_IsSSD[i].Substring(4, 1) == "1" || find.Count > 0))
                                                {
                                                    bool IsRaid = false;
                                                    if (_Model[i].StartsWith("R"))
                                                    {
                                                        C_Log.Print("Raid");
                                                        IsRaid = true;
                                                    }
                                                    else
                                                    {
                                                        C_Log.Print("Not Raid");
                                                        IsRaid = false;
                                                    }
                                                    CreateUI(i, IsRaid, realDiskCount, LockCount);
                                                    LockCount++;
                                                }
                                            }
                                            else
                                            {
                                                var find = _Model.Where(x => x.Contains("PELRAVEL")).ToList();
                                                if (_Model[i].StartsWith("HDD") == false && (_Model[i].Contains(DataCenter.SupportSSD) || find.Count > 0))
                                                {
                                                    bool IsRaid = false;
                                                    if (_Model[i].StartsWith("R"))
                                                    {
                                                        C_Log.Print("Raid");
                                                        IsRaid = true;
                                                    }
                                                    else
                                                    {
                                                        C_Log.Print("Not Raid");
                                                        IsRaid = false;
                                                    }
                                                    CreateUI(i, IsRaid, realDiskCount, LockCount);
                                                    LockCount++;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The older branch needs a defined package with a non-null
                                    // Support.DeviceID and ignores the IsSSD flag. Every entry
                                    // must pass the HDD test and the SupportSSD-or-fixed-text
                                    // test, and entries starting with "R" are marked RAID.
                                    if (FinddefinedPackage != null && FinddefinedPackage.Count != 0)
                                    {
                                        if (FinddefinedPackage[0].Support.DeviceID != null)
                                        {
                                            var find = _Model.Where(x => x.Contains("PELRAVEL")).ToList();
                                            if (_Model[i].StartsWith("HDD") == false)
                                            {

                                                if (_Model[i].Contains(DataCenter.SupportSSD) || find.Count > 0)
                                                {
                                                    bool IsRaid = false;
                                                    if (_Model[i].StartsWith("R"))
                                                    {
                                                        C_Log.Print("Raid");
                                                        IsRaid = true;
                                                    }
                                                    else
                                                    {
                                                        C_Log.Print("Not Raid");
                                                        IsRaid = false;
                                                    }
                                                    CreateUI(i, IsRaid, realDiskCount, LockCount);
                                                    LockCount++;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }));

                        // A polling thread starts only when none is alive, so repeated Init_UI
                        // runs do not create duplicate loops. FirstInit then marks the cards as
                        // built.
                        if (Thread_UpdateTemp == null || Thread_UpdateTemp.ThreadState == System.Threading.ThreadState.Aborted)
                        {
                            Thread_UpdateTemp = new Thread(UpdateUI);
                            Thread_UpdateTemp.Start();
                        }
                        DataCenter.FirstInit = true;
                    }
                    if (Thread_UpdateData == null || Thread_UpdateData.ThreadState == System.Threading.ThreadState.Aborted)
                    {
                        Thread_UpdateData = new Thread(UpdateDisk);
                        Thread_UpdateData.Start();
                    }
                }
                else if (DataCenter.FirstInit)
                {
                    // When the cards are already built, only the polling threads are restored, for
                    // example after Unloaded or Refresh_Click aborted them.
                    if (Thread_UpdateTemp == null || Thread_UpdateTemp.ThreadState == System.Threading.ThreadState.Aborted)
                    {
                        Thread_UpdateTemp = new Thread(UpdateUI);
                        Thread_UpdateTemp.Start();
                    }
                    if (Thread_UpdateData == null || Thread_UpdateData.ThreadState == System.Threading.ThreadState.Aborted)
                    {
                        Thread_UpdateData = new Thread(UpdateDisk);
                        Thread_UpdateData.Start();
                    }
                }

                // These two messages close the busy state opened by UserControl_Loaded or
                // Refresh_Click, and the mask. Clearing bRefresh lets the next refresh through.
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                bRefresh = false;
            }));
        }

        /// <summary>
        /// Runs on the UI thread for each qualifying disk index i. It builds a C_SSD_Struct from
        /// the arrays, always appends it to DataCenter.SSD_Data, and adds a UC_New_SSD card only
        /// when the rules at the end pass. Each field drops the four-character prefix; for example,
        /// an entry of 12 characters keeps its last 8.
        /// </summary>
        public static void CreateUI(int i, bool IsRaid, int realDiskCount, int LockCount)
        {
            C_SSD_Struct data = new C_SSD_Struct();
            C_Log.Print("Not Raid");
            // The record's IsRaid is set to false. The IsRaid argument only chooses the size
            // source below and lets a card appear without a drive letter.
            data.IsRaid = false;
            data.Model = _Model[i].Substring(4, _Model[i].Length - 4);
            C_Log.Print("_Model:" + data.Model);
            data.CTemperature = _Temerature[i].Substring(4, _Temerature[i].Length - 4);
            C_Log.Print("CTemperature:" + data.CTemperature);
            try
            {
                // LifeCycle is parsed as an integer; a non-numeric value leaves the struct
                // default.
                string temp = _LifeCycle[i].Substring(4, _LifeCycle[i].Length - 4);
                data.LifeCycle = Convert.ToInt32(temp);
                C_Log.Print("LifeCycle:" + data.LifeCycle);
            }
            catch
            {

            }

            //大小計算
            if (IsRaid)
            {
                // RAID size comes from the storage diagnostics log. InitRaidUI finds the
                // AllocatedSize line after a RAID BusType; the label is removed, the byte count is
                // divided by 1024 twice, and the result is rounded to a whole number. For example,
                // 1099511627776 gives 1048576. A missing file, an empty result or a non-numeric
                // value falls back to the TotalDiskSize entry.
                C_Log.Print("IsRaid(1)");
                if (File.Exists(@"C:\PELRAVEL\SystemDiagnosis\StorDiag\PSLogs.txt"))
                {
                    C_Log.Print("IsRaid(2)");
                    using (StreamReader sr = new StreamReader(@"C:\PELRAVEL\SystemDiagnosis\StorDiag\PSLogs.txt"))
                    {
                        string line = sr.ReadToEnd();
                        C_Log.Print("IsRaid(3)");
                        string dRaidNewSize = InitRaidUI(line);//取得raid初始容量、取得raid容量大小

                        dRaidNewSize = dRaidNewSize.Replace("AllocatedSize : ", "");

                        if (!string.IsNullOrEmpty(dRaidNewSize))
                        {
                            try
                            {
                                C_Log.Print("IsRaid(4):" + dRaidNewSize);
                                decimal total_t = (decimal)Convert.ToInt64(dRaidNewSize) / 1024 / 1024;
                                total_t = Math.Round(total_t, 0);
                                data.TotalDiskSize = total_t.ToString();
                            }
                            catch
                            {
                                /*資料出錯*/
                                C_Log.Print("IsRaid(8)");
                                data.TotalDiskSize = _TotalDiskSize[i].Substring(4, _TotalDiskSize[i].Length - 4);
                                C_Log.Print("TotalDiskSize:" + data.TotalDiskSize);
                            }
                        }
                        else
                        {
                            /*字串異常*/
                            C_Log.Print("IsRaid(5)");
                            data.TotalDiskSize = _TotalDiskSize[i].Substring(4, _TotalDiskSize[i].Length - 4);
                            C_Log.Print("TotalDiskSize:" + data.TotalDiskSize);
                        }
                    }
                }
                else
                {
                    /*找不到檔案*/
                    C_Log.Print("IsRaid(6)");
                    data.TotalDiskSize = _TotalDiskSize[i].Substring(4, _TotalDiskSize[i].Length - 4);
                    C_Log.Print("TotalDiskSize:" + data.TotalDiskSize);
                }
            }
            else
            {
                C_Log.Print("IsRaid(7)");
                data.TotalDiskSize = _TotalDiskSize[i].Substring(4, _TotalDiskSize[i].Length - 4);
                C_Log.Print("TotalDiskSize:" + data.TotalDiskSize);
            }

            data.FreeDiskSize = _FreeDiskSize[i].Substring(4, _FreeDiskSize[i].Length - 4);
            C_Log.Print("FreeDiskSize:" + data.FreeDiskSize);
            // itotal is only logged; a non-numeric TotalDiskSize is tolerated here.
            try
            {
                int itotal = Convert.ToInt32(data.TotalDiskSize);
                C_Log.Print("itotal:" + itotal);

            }
            catch { }

            data.PowerOnHours = _PowerOnHours[i].Substring(4, _PowerOnHours[i].Length - 4);
            C_Log.Print("PowerOnHours:" + data.PowerOnHours);
            data.SizeUsage = _SizeUsage[i].Substring(4, _SizeUsage[i].Length - 4);
            C_Log.Print("SizeUsage:" + data.SizeUsage);
            data.UseSize = _UseSize[i].Substring(4, _UseSize[i].Length - 4);
            C_Log.Print("UseSize:" + data.UseSize);
            data.FreeSizePercent = _FreeSizePercent[i].Substring(4, _FreeSizePercent[i].Length - 4);
            C_Log.Print("FreeSizePercent:" + data.FreeSizePercent);
            // The drive map can have fewer entries than the other arrays. A missing entry leaves
            // DriveMap empty, which keeps a non-RAID disk from getting a card below.
            try
            {
                data.DriveMap = _DriveMap[i].Substring(4, _DriveMap[i].Length - 4);
                C_Log.Print("DriveMap:" + data.DriveMap);
            }
            catch
            {
            }
            // Serial number, firmware and transfer modes are optional. The first field that fails
            // skips the rest, and those fields keep their defaults.
            try
            {
                data.SerialNumber = _SerialNumber[i].Substring(4, _SerialNumber[i].Length - 4);
                C_Log.Print("SerialNumber:" + data.SerialNumber);
                data.FirmwareRev = _FirmwareRev[i].Substring(4, _FirmwareRev[i].Length - 4);
                C_Log.Print("FirmwareRev:" + data.FirmwareRev);
                data.TransferMode = _TransferMode[i].Substring(4, _TransferMode[i].Length - 4);
                C_Log.Print("TransferMode:" + data.TransferMode);
                data.MaxTransferMode = _MaxTransferMode[i].Substring(4, _MaxTransferMode[i].Length - 4);
                C_Log.Print("MaxTransferMode:" + data.MaxTransferMode);
            }
            catch
            {

            }

            C_Log.Print("Not Null DriveMap");
            // The record is added before the card checks, so SSD_Data can hold disks that have no
            // card. SSD_Data[LockCount] is the record just added.
            DataCenter.SSD_Data.Add(data);
            // With more than one listed disk, the record must also have a FreeDiskSize other than
            // "N/A". With one or zero, only the drive-letter-or-RAID test applies. Tag = i keeps
            // the original disk index, which UpdateUI uses to pick the temperature entry and the
            // log view uses to match DiskN names. Backup and restore buttons start hidden on every
            // card.
            if (realDiskCount > 1 && DataCenter.SSD_Data.Count > 0)
            {
                C_Log.Print("Disk Count >1");
                try
                {
                    C_Log.Print("Disk Count" + DataCenter.SSD_Data.Count.ToString() + "|" + LockCount.ToString());
                }
                catch (Exception Ex)
                {
                    C_Log.Print("Disk Count Ex:" + Ex.ToString());
                }
                if (DataCenter.SSD_Data.Count > LockCount && DataCenter.SSD_Data[LockCount].FreeDiskSize != "N/A" && (!string.IsNullOrEmpty(data.DriveMap) || IsRaid))
                {
                    C_Log.Print("First in");
                    UC_New_SSD SSD = new UC_New_SSD(DataCenter.SSD_Data[LockCount]);
                    SSD.Width = 1270;
                    SSD.Height = 560;
                    SSD.Tag = i;
                    SSD.HorizontalAlignment = HorizontalAlignment.Left;
                    SSD.VerticalAlignment = VerticalAlignment.Top;
                    SSD.Margin = new Thickness(0, 0, 0, 24);
                    DataCenter.SSD_Data[LockCount].UI = SSD;
                    SSD.Btn_Restore.Visibility = Visibility.Collapsed;
                    SSD.Btn_Backup.Visibility = Visibility.Collapsed;
                    DataCenter._SystemDiagnosis.Grid_SSD_One.Children.Add(SSD);
                    DataCenter._SystemDiagnosis._userControl.Add(SSD);
                }
                C_Log.Print("5555");
            }
            else if (realDiskCount == 1 && DataCenter.SSD_Data.Count > 0 && (!string.IsNullOrEmpty(data.DriveMap) || IsRaid))
            {
                C_Log.Print("Disk Count =1");
                UC_New_SSD SSD = new UC_New_SSD(DataCenter.SSD_Data[LockCount]);
                SSD.Width = 1270;
                SSD.Height = 560;
                SSD.Tag = i;
                SSD.Margin = new Thickness(0, 0, 0, 24);
                SSD.HorizontalAlignment = HorizontalAlignment.Left;
                SSD.VerticalAlignment = VerticalAlignment.Top;
                DataCenter.SSD_Data[LockCount].UI = SSD;
                SSD.Btn_Restore.Visibility = Visibility.Collapsed;
                SSD.Btn_Backup.Visibility = Visibility.Collapsed;
                DataCenter._SystemDiagnosis.Grid_SSD_One.Children.Add(SSD);
                DataCenter._SystemDiagnosis._userControl.Add(SSD);
            }
            else if (realDiskCount == 0 && DataCenter.SSD_Data.Count > 0 && (!string.IsNullOrEmpty(data.DriveMap) || IsRaid))
            {
                C_Log.Print("RealDiskCount = 0 , List Count > 0");
                UC_New_SSD SSD = new UC_New_SSD(DataCenter.SSD_Data[LockCount]);
                SSD.Width = 1270;
                SSD.Height = 560;
                SSD.Tag = i;
                SSD.Margin = new Thickness(0, 0, 0, 24);
                SSD.HorizontalAlignment = HorizontalAlignment.Left;
                SSD.VerticalAlignment = VerticalAlignment.Top;
                DataCenter.SSD_Data[LockCount].UI = SSD;
                SSD.Btn_Restore.Visibility = Visibility.Collapsed;
                SSD.Btn_Backup.Visibility = Visibility.Collapsed;
                DataCenter._SystemDiagnosis.Grid_SSD_One.Children.Add(SSD);
                DataCenter._SystemDiagnosis._userControl.Add(SSD);
            }
            else
            {
                // Reached when realDiskCount is 0 or 1 and the disk has neither a drive map entry
                // nor RAID, or realDiskCount is negative. Only a log line is written.
                C_Log.Print("NO," + realDiskCount.ToString() + "," + DataCenter.SSD_Data.Count.ToString());
            }
        }

        //Raid 計算
        public static string InitRaidUI(string line)
        {
            // Searches only the text between the first "Get-PhysicalDisk" and the first
            // "Get-Partition" marker, split on line breaks and "--". A BusType line containing
            // RAID or Raid arms the search, and any other BusType line disarms it. The first
            // AllocatedSize line while armed is returned whole, label included; the caller strips
            // "AllocatedSize : ". No match returns an empty string.
            int Part1 = line.IndexOf("Get-PhysicalDisk");
            int Part2 = line.IndexOf("Get-Partition");

            string[] data = line.Substring(Part1, Part2 - Part1).Split(new string[] { "\r\n", "--" }, StringSplitOptions.RemoveEmptyEntries);

            string Type = "";
            foreach (string dataChild in data)
            {
                if (dataChild.StartsWith("BusType :"))
                {
                    if (dataChild.Contains("RAID") || dataChild.Contains("Raid"))
                    {
                        Type = "Raid";
                    }
                    else
                    {
                        Type = "";
                    }
                }
                else if (dataChild.StartsWith("AllocatedSize :") && Type == "Raid")
                {
                    string Size = dataChild.Replace("AllocatedSize :", "");
                    return dataChild;
                }
            }
            return "";
        }
        /// <summary>
        /// Temperature loop on Thread_UpdateTemp. Once a second it asks for the comma-separated
        /// temperature list and, on the UI thread, gives each card the entry at its Tag index minus
        /// the four-character prefix; Tag 1 reads the second entry. A card whose index is missing
        /// or whose Tag is not numeric is skipped, and a reply of one byte or less skips the round.
        /// </summary>
        public static void UpdateUI()
        {
            while (Isupdate)
            {
                byte[] Data = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_GetTemperature);
                if (Data.Length > 1)
                {
                    Encoding.UTF8.GetString(Data);
                    string[] Temp = Encoding.UTF8.GetString(Data).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    DataCenter._SystemDiagnosis.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (DataCenter._SystemDiagnosis._userControl != null)
                        {
                            for (int i = 0; i < DataCenter._SystemDiagnosis._userControl.Count; i++)
                            {
                                try
                                {
                                    UC_New_SSD userControl = (UC_New_SSD)DataCenter._SystemDiagnosis._userControl[i];
                                    int f = Convert.ToInt32(userControl.Tag);
                                    userControl.ThreadUpdateUI(Temp[f].Substring(4, Temp[f].Length - 4));
                                }
                                catch
                                {

                                }
                            }
                        }
                    }));
                }
                Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// Disk and RAM usage loop on Thread_UpdateData. It first waits for the performance
        /// counters: when WaitPerformanceInit is set, each pass checks whether the registry value
        /// Performance_init is 2, then sleeps one second. Trace: passes with i = 0 to 5 sleep, so
        /// at i = 6, about six seconds in, it stops waiting and assumes ready only if
        /// WaitPerformanceInit is set. Otherwise InitPerformance stays false and the loop below
        /// never runs.
        /// </summary>
        public static void UpdateDisk()
        {
            int i = 0;
            while (!InitPerformance)
            {
                if (i > 5)
                {
                    if (WaitPerformanceInit)
                    {
                        InitPerformance = true;
                        break;
                    }
                    break;
                }
                else
                {
                    if (WaitPerformanceInit && CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\System Diagnosis", "Performance_init") == 2)
                    {
                        InitPerformance = true;
                        break;
                    }
                    i++;
                    Thread.Sleep(1000);
                }
            }
            // The reply has the form "Disk Usage:N|RAM Usage:M"; "Disk Usage:37|RAM Usage:62" sets
            // the bars to 37 and 62. If parsing fails, both bars get 0 while the texts show the
            // reply pieces, and a reply without "|" shows an empty memory text.
            while (Isupdate && InitPerformance)
            {
                byte[] PerformanceData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetPerformance_Data);
                if (PerformanceData.Length > 1)
                {
                    int disk = 0;
                    int RAM = 0;
                    string[] Info = Encoding.UTF8.GetString(PerformanceData).Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        Info[0] = Info[0].Replace("Disk Usage:", "");
                        Info[1] = Info[1].Replace("RAM Usage:", "");
                        disk = Convert.ToInt32(Info[0]);
                        RAM = Convert.ToInt32(Info[1]);
                    }
                    catch (Exception Ex)
                    {

                    }
                    //只能在MainWindow UI執行
                    DataCenter._SystemDiagnosis.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._SystemDiagnosis.bar_1.UpdateValue(disk);
                            DataCenter._SystemDiagnosis.Disk_Value.Text = Info[0];
                            DataCenter._SystemDiagnosis.bar_2.UpdateValue(RAM);
                            DataCenter._SystemDiagnosis.Memory_Value.Text = Info.Length > 1 ? Info[1] : string.Empty;
                        }));
                }
                Thread.Sleep(1000);
            }
        }
        private void Btn_Free_Memory_Click(object sender, RoutedEventArgs e)
        {
            // Reports the action, asks the service to free memory, and expects a number of
            // megabytes back; "511.6" is shown as "512 MB" after the localized prefix. The text
            // fades to full opacity over two seconds. FillBehavior.Stop drops the animated value
            // at the end, and Storyboard_Completed hides and clears the text. A non-numeric reply
            // shows nothing.
            Send_ActionData("System Diagnosis_Free Up Memory");
            byte[] ResultData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_FreeUpMemory);
            string sResultData = Encoding.UTF8.GetString(ResultData);
            
            try
            {
                double temp = Convert.ToDouble(Encoding.UTF8.GetString(ResultData));
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Text_FreeUpMemory.Visibility = Visibility.Visible;
                    Text_FreeUpMemory.Text = this.TryFindResource("T_String_FreeUp") + temp.ToString("0") + " MB";

                    Storyboard storyboard = new Storyboard();
                    DoubleAnimation doubleAnimation = new DoubleAnimation();
                    doubleAnimation.To = 1;
                    doubleAnimation.Duration = TimeSpan.FromSeconds(2);
                    doubleAnimation.FillBehavior = FillBehavior.Stop;
                    Storyboard.SetTarget(doubleAnimation, Text_FreeUpMemory);
                    Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(TextBlock.Opacity)"));
                    storyboard.Children.Add(doubleAnimation);
                    storyboard.Duration = doubleAnimation.Duration;
                    storyboard.Completed += Storyboard_Completed;
                    storyboard.Begin();
                }));
            }
            catch
            {
            }
        }
        private void Storyboard_Completed(object e, object a)
        {
            Text_FreeUpMemory.Visibility = Visibility.Collapsed;
            Text_FreeUpMemory.Text = "";
        }
        private void Btn_Clean_Disk_Click(object sender, RoutedEventArgs e)
        {
            // Starts the Windows Disk Cleanup tool through RunExecutableByInvoker, which does
            // nothing if the file is missing. The action is reported either way.
            int processID;
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = @"c:\windows\SYSTEM32\cleanmgr.exe"
            };
            RunExecutableByInvoker(startInfo, out processID);

            Send_ActionData("System Diagnosis_Clean Up Disk");
        }

        /// <summary>
        /// Runs the executable by invoker in safe way.
        /// </summary>
        /// <param name="processStartInfo"></param>
        /// <param name="processId"></param>
        public static void RunExecutableByInvoker(ProcessStartInfo processStartInfo, out int processId)
        {
            // processId stays -1 when the file is missing or starting the process throws;
            // otherwise it holds the new process id.
            processId = -1;
            try
            {
                if (File.Exists(processStartInfo.FileName))
                {
                    Process proc = new Process();
                    proc.StartInfo = processStartInfo;
                    proc.Start();
                    processId = proc.Id;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Static form of the Direct Storage check that goes through DataCenter._SystemDiagnosis.
        /// On a cache miss it decides from the first CMD_DirectStorage reply, requests the log,
        /// then caches that reply; on a cache hit it uses the file. Like the task versions, it ends
        /// by re-enabling Btn_Refresh.
        /// </summary>
        private static void Thread_DirectStorage() //DirectStorage
        {
            try
            {
                string sPathDir = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\System Diagnosis\DirectStorage.txt";
                string sResult = "";

                if (!File.Exists(sPathDir))
                {
                    C_Log.Print("Direct Storage File Not Exist");
                    byte[] DirectStorageData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DirectStorage);
                    DataCenter.DirectStorage = Encoding.UTF8.GetString(DirectStorageData);

                    if (DataCenter.DirectStorage.Contains("true") || DataCenter.DirectStorage.Contains("True"))
                    {
                        DataCenter.bDirectStorage = true;
                        DataCenter._SystemDiagnosis.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Visible;
                            DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Visible;
                        }));
                    }
                    else
                    {
                        DataCenter.bDirectStorage = false;
                        DataCenter._SystemDiagnosis.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Collapsed;
                            DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Collapsed;
                        }));
                    }
                    try
                    {
                        byte[] DirectStorageLogData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DirectStorage_Log);
                        string sDirectStorageLogData = Encoding.UTF8.GetString(DirectStorageLogData);
                        C_Log.Print("Direct Storage Log:" + sDirectStorageLogData);
                        File.WriteAllText(sPathDir, DataCenter.DirectStorage);
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("Direct Storage Log Ex:" + ex.ToString());
                    }
                }
                else
                {
                    C_Log.Print("Direct Storage File Exist");
                    sResult = File.ReadAllText(sPathDir);
                    if (sResult.Contains("True"))
                    {
                        DataCenter.bDirectStorage = true;
                        DataCenter._SystemDiagnosis.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Visible;
                            DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Visible;
                        }));
                    }
                    else
                    {
                        DataCenter.bDirectStorage = false;
                        DataCenter._SystemDiagnosis.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter._SystemDiagnosis.image_DirectStorage.Visibility = Visibility.Collapsed;
                            DataCenter._SystemDiagnosis.text_DirectStorage.Visibility = Visibility.Collapsed;
                        }));
                    }
                }
                C_Log.Print("Direct Storage1:" + sResult);
            }
            catch
            {

            }
            //Btn Enable
            DataCenter._SystemDiagnosis.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter._SystemDiagnosis.Btn_Refresh.IsEnabled = true;
            }));
        }

        //刷新按鈕 重整系統碟資訊等
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // bRefresh turns repeated clicks into no-ops until Init_UI clears it. The polling
            // threads are stopped first so Init_UI, which starts them only when none exists or the
            // old one is Aborted, can start fresh ones after the rebuild. SSD_Data is emptied
            // because CreateUI refills it.
            if (!(bRefresh))
            {
                if (Thread_UpdateTemp != null)
                {
                    Thread_UpdateTemp.Abort();
                }
                if (Thread_UpdateData != null)
                {
                    Thread_UpdateData.Abort();
                }

                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                bRefresh = true;
                C_Log.Print("Refresh Click");
                Btn_Refresh.IsEnabled = false;
                DataCenter.SSD_Data.Clear();
                T_Refresh = new Thread(Thread_Refresh);
                T_Refresh.Start();
            }
        }
        Thread T_Refresh;
        /// <summary>
        /// Runs on T_Refresh. It repeats the InitDLL steps for library restart, report, disk count
        /// and drive map, without the performance and registry handling, then starts the Direct
        /// Storage refresh and Init_UI.
        /// </summary>
        private void Thread_Refresh()
        {
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_ReleaseDLL);
            C_Log.Print("Release DLL by click refresh btn");
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_InitDLL);
            C_Log.Print("Init DLL by click refresh btn");
            int count = 5;
            while (true)
            {
                if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\System Diagnosis", "InitDone") == 1 || count == 0)
                {
                    break;
                }
                else
                {
                    count--;
                    Thread.Sleep(1000);
                }
            }
            if (count > 0)
            {
                C_Log.Print("Init >1");
                DataCenter.IsInitSSDDLL = "true";
                byte[] InitData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_GetData);
                DataCenter.sData = Encoding.UTF8.GetString(InitData);
                C_Log.Print("Init Done:" + DataCenter.sData);

                InitData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_GetDiskCount);
                string InitDiskCount = Encoding.UTF8.GetString(InitData);
                try
                {
                    DataCenter.DiskCount = Convert.ToInt32(InitDiskCount);
                    C_Log.Print("Init Disk Count:" + InitDiskCount);
                }
                catch
                {

                }

                byte[] sDriveMapInitData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SSD_DriveMap);
                if (sDriveMapInitData.Length > 1)
                {
                    DataCenter.sDriveMap = Encoding.UTF8.GetString(sDriveMapInitData);
                    C_Log.Print("Init DriveMap:" + DataCenter.sDriveMap);
                }
            }
            else
            {
                C_Log.Print("Init < 1");
                DataCenter.IsInitSSDDLL = "false";
            }

            Refresh_DirectStorage();

            // The grid clear is queued on the Dispatcher before Init_UI queues its own work, so it
            // runs first. The empty grid then forces Init_UI to rebuild the cards.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Grid_SSD_One.Children.Clear();
            }));
            Thread_Init_UI = new Thread(Init_UI);
            Thread_Init_UI.Start();
            // The refresh thread ends itself here once Init_UI has been started.
            T_Refresh.Abort();
        }
        internal void Btn_Backup_Click(object sender, RoutedEventArgs e)
        {
            // Opens the backup settings over a mask. str_Sector picks the SSD_Data record whose
            // used and total sizes are divided by 1024 and rounded to two places, so 512000 and
            // 1048576 show "500 / 1024". A bad index leaves the text unchanged. Both dropdowns are
            // refilled and reset to their first entry.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            Grid_BackupSettingView.Visibility = Visibility.Visible;

            tb_Title.Text = this.TryFindResource("T_System Diagnosis_Backup") + " : " + DiskModelName;

            try
            {
                tb_Used.Text = Math.Round(Convert.ToDouble(DataCenter.SSD_Data[Convert.ToInt16(str_Sector)].UseSize) / 1024.0, 2).ToString() + " / " +
                    Math.Round(Convert.ToDouble(DataCenter.SSD_Data[Convert.ToInt16(str_Sector)].TotalDiskSize) / 1024.0, 2).ToString();
            }
            catch
            {

            }

            string resourceValue_None = this.TryFindResource("T_System Diagnosis_None") as string;
            string resourceValue_Fast = this.TryFindResource("T_System Diagnosis_Fast") as string;
            string resourceValue_High = this.TryFindResource("T_System Diagnosis_Hight") as string;
            string resourceValue_Dedup = this.TryFindResource("T_System Diagnosis_Dedup") as string;

            CB_Speed.SetFunctionContain(new List<string>() { resourceValue_None, resourceValue_Fast, resourceValue_High, resourceValue_Dedup });
            CB_Compression.SetFunctionContain(new List<string>() { "None", "RC5", "AES128", "AES256" });
            CB_Speed.SetFunctionIndex(0);
            CB_Compression.SetFunctionIndex(0);

            DataCenter._SystemDiagnosis.Password_Controller._TboxPlaceHolder.Text = DataCenter._SystemDiagnosis.TryFindResource("T_System Diagnosis_EnterPW") as string;
            DataCenter._SystemDiagnosis.ConfirmPassword_Controller._TboxPlaceHolder.Text = DataCenter._SystemDiagnosis.TryFindResource("T_System Diagnosis_ConfirmPW") as string;
        }
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the panel background closes both dropdown lists; opening one list closes
            // the other through the two handlers below.
            CB_Speed.FuntionType_listbox.Visibility = Visibility.Hidden;
            CB_Compression.FuntionType_listbox.Visibility = Visibility.Hidden;
        }

        private void Btn_Compression_Click(object sender, RoutedEventArgs e)
        {
            CB_Speed.FuntionType_listbox.Visibility = Visibility.Hidden;
        }

        private void Btn_SpeedBtn_Click(object sender, RoutedEventArgs e)
        {
            CB_Compression.FuntionType_listbox.Visibility = Visibility.Hidden;
        }
        private void Btn_SavePath_Click(object sender, RoutedEventArgs e)
        {
            // The chosen folder is refused when its path contains the selected disk's DriveMap
            // text, so an image is not written onto the disk being backed up; the warning view
            // opens and Backup stays disabled. Otherwise Backup is enabled only if a non-blank
            // file name exists. A bad str_Sector index clears the path.
            dig = new System.Windows.Forms.FolderBrowserDialog();
            if (dig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    C_SSD_Struct SSD = DataCenter.SSD_Data[Convert.ToInt32(DataCenter._SystemDiagnosis.str_Sector)];
                    C_Log.Print("SavePath DriveMap:" + SSD.DriveMap);
                    C_Log.Print("SavePath SelectPath:" + dig.SelectedPath);
                    if (dig.SelectedPath.Contains(SSD.DriveMap))
                    {
                        tb_SavePath._Tb.Text = string.Empty;
                        Grid_Backup_PathWarning_View.Visibility = Visibility.Visible;
                        Btn_Backup.IsEnabled = false;
                    }
                    else
                    {
                        tb_SavePath._Tb.Text = dig.SelectedPath;
                        if (!string.IsNullOrEmpty(Tb_FileName._Tbox.Text) && !string.IsNullOrWhiteSpace(Tb_FileName._Tbox.Text))
                        {
                            Btn_Backup.IsEnabled = true;
                        }
                        else
                        {
                            Btn_Backup.IsEnabled = false;
                        }
                    }
                }
                catch
                {
                    tb_SavePath._Tb.Text = string.Empty;
                }
            }
        }
        private async void Btn_Backup_Start_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in this order: numeric disk tag, non-blank file name, non-blank existing
            // folder, matching passwords, both password fields filled when the password box is
            // ticked, and, for any compression entry other than the first, a ticked password box.
            // Only the password and compression checks show a message; the others return silently.
            if (!(Int32.TryParse(str_SectorTag, out int sectorIndex)))
            {
                return;
            }
            if (string.IsNullOrEmpty(Tb_FileName._Tbox.Text) || string.IsNullOrWhiteSpace(Tb_FileName._Tbox.Text))
            {
                return;
            }
            if (string.IsNullOrEmpty(tb_SavePath._Tb.Text) || string.IsNullOrWhiteSpace(tb_SavePath._Tb.Text))
            {
                return;
            }
            if (!Directory.Exists(tb_SavePath._Tb.Text))
            {
                return;
            }
            if (!Password_Controller._Tbox.Password.Equals(ConfirmPassword_Controller._Tbox.Password))
            {
                tb_PasswordNotMatch.Visibility = Visibility.Visible;
                return;
            }
            if (cb_Password.IsChecked == true)
            {
                if (string.IsNullOrEmpty(Password_Controller._Tbox.Password) || string.IsNullOrEmpty(ConfirmPassword_Controller._Tbox.Password))
                {
                    tb_PasswordNotMatch.Visibility = Visibility.Visible;
                    return;
                }
            }
            if(CB_Compression.LB_FuntionType.SelectedIndex != 0)
            {
                if(cb_Password.IsChecked != true)
                {
                    Grid_Backup_PasswordWarning_View.Visibility = Visibility.Visible;
                    return;
                }
            }

            string resourceValue_None = this.TryFindResource("T_System Diagnosis_None") as string;
            string resourceValue_Fast = this.TryFindResource("T_System Diagnosis_Fast") as string;
            string resourceValue_High = this.TryFindResource("T_System Diagnosis_Hight") as string;
            string resourceValue_Dedup = this.TryFindResource("T_System Diagnosis_Dedup") as string;

            // The speed dropdown shows localized text, so its label is mapped back to the fixed
            // names sent to the service. A label that matches none leaves the type empty.
            string str_Txtype = "";
            if (CB_Speed.Btn_Function.Content.ToString() == resourceValue_None)
            {
                str_Txtype = "None";
            }
            else if (CB_Speed.Btn_Function.Content.ToString() == resourceValue_Fast)
            {
                str_Txtype = "Fast";
            }
            else if (CB_Speed.Btn_Function.Content.ToString() == resourceValue_High)
            {
                str_Txtype = "High";
            }
            else if (CB_Speed.Btn_Function.Content.ToString() == resourceValue_Dedup)
            {
                str_Txtype = "Dedup";
            }
            // The argument string is tag;folder;name.aiv;type;compression;password. For example,
            // tag 1, folder D:\Img, name sys, Fast, None and no password give
            // "1;D:\Img;sys.aiv;Fast;None;". The password comes from the confirm field, which
            // equals the first by the check above.
            string str_Data = str_SectorTag + ";" + tb_SavePath._Tb.Text + ";" + Tb_FileName._Tbox.Text + ".aiv;" + str_Txtype + ";" + CB_Compression.Btn_Function.Content + ";" + ConfirmPassword_Controller._Tbox.Password;
            IsFirstBackupData = true;
            // The watcher is configured before the command is sent, so the first progress write is
            // not missed. The Changed handler attached here removes itself when the backup ends.
            _watch.Path = DataCenter.PlatformInfo.Path_Root + "System Diagnosis\\ActiphyBackup";
            _watch.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.LastAccess | NotifyFilters.FileName;
            _watch.IncludeSubdirectories = false;
            _watch.Filter = "*.txt";
            _watch.EnableRaisingEvents = true;
            _watch.Changed += _watch_Changed_Backup;

            await Task.Run(() =>
            {
                Action resultAction = () =>
                {
                    Grid_BackupSettingView.Visibility = Visibility.Collapsed;
                    Grid_MainWindow_BackupView.Visibility = Visibility.Visible;
                    tb_BackupPorgressTime.Text = this.TryFindResource("T_System Diagnosis_StartTime") as string + " " + DateTime.Now.ToString("yyyy /MM/dd hh:mm");
                    ProgressBar_Backup.Value = 0;
                    tb_BackupPorgressTitle.Text = this.TryFindResource("T_System Diagnosis_BackupProcess") as string + " 0.00 %";
                };
                this.Dispatcher.BeginInvoke(resultAction, null);

                byte[] data = Encoding.UTF8.GetBytes(str_Data);
                // The command array is shared: it is resized to two header bytes plus the payload,
                // and the payload is copied after them. Array.Resize keeps the leading bytes, so
                // the header survives, and a payload shorter than the last one trims the old tail.
                // The reply is the process id kept for CloseProcess.
                Array.Resize(ref DataCenter.CMD_Start_Backup, 2 + data.Length);
                Array.Copy(data, 0, DataCenter.CMD_Start_Backup, 2, data.Length);
                byte[] CMDData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Start_Backup);
                Aip_ProcessId = Encoding.UTF8.GetString(CMDData);
            });
        }
        private void Cb_Password_Checked(object sender, RoutedEventArgs e)
        {
            Password_Controller.Visibility = Visibility.Visible;
            ConfirmPassword_Controller.Visibility = Visibility.Visible;
        }

        private void Cb_Password_Unchecked(object sender, RoutedEventArgs e)
        {
            Password_Controller.Visibility = Visibility.Collapsed;
            ConfirmPassword_Controller.Visibility = Visibility.Collapsed;
            Password_Controller._Tbox.Password = string.Empty;
            ConfirmPassword_Controller._Tbox.Password = string.Empty;
            tb_PasswordNotMatch.Visibility = Visibility.Collapsed;
        }

        private void Btn_Backup_Success_Ok_Click(object sender, RoutedEventArgs e)
        {
            Grid_MainWindow_BackupSuccessView.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Backup_UI_Reset();
            Send_ActionData("System Diagnosis_Backup Disk Success");
        }


        private void Btn_Backup_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_BackupSettingView.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Backup_UI_Reset();
        }

        private void _watch_Changed_Backup(object sender, FileSystemEventArgs e)
        {
            // Runs on the watcher's thread. The 100 ms spin gives the writer time to finish before
            // the whole file is reread, so each change replays every line. A line with "%" is
            // progress; "42.50%" sets the bar to 42.5. A line containing "100.00" ends with
            // success. A line with "-" and no "%" ends the backup as failed.
            try
            {
                SpinWait.SpinUntil(() => false, 100);
                foreach (string sLog in File.ReadAllLines(e.FullPath))
                {
                    try
                    {
                        if (sLog.Contains("%"))
                        {
                            string value = sLog.Replace("\0", "").Replace("%", "");
                            Action resultAction = () =>
                            {
                                ProgressBar_Backup.Value = Convert.ToDouble(value);
                                tb_BackupPorgressTitle.Text = this.TryFindResource("T_System Diagnosis_BackupProcess") as string + value + " % ";
                            };
                            this.Dispatcher.BeginInvoke(resultAction, null);
                            if (value.Contains("100.00") && IsFirstBackupData)
                            {

                                // IsFirstBackupData is cleared before the ending is queued, so
                                // later rereads of a file that still holds 100.00 only update the
                                // bar.
                                IsFirstBackupData = false;
                                Action resultAction2 = () =>
                                {
                                    Grid_MainWindow_BackupView.Visibility = Visibility.Collapsed;
                                    _watch.Changed -= _watch_Changed_Backup;
                                    Grid_MainWindow_BackupSuccessView.Visibility = Visibility.Visible;

                                    #region Insert to SQLite
                                    string createFileTime = string.Empty;

                                    // The image name is rebuilt as name + "_d0" + tag + ".aiv";
                                    // sys with tag 1 gives sys_d01.aiv. Its creation time is
                                    // stored as yyyyMMddhhmmss, the same format Btn_Select_Click
                                    // uses to find this row again. If the file is absent, the time
                                    // stays empty.
                                    if (File.Exists(Path.Combine(dig.SelectedPath, Tb_FileName._Tbox.Text + "_d0" + str_SectorTag + ".aiv")))
                                    {
                                        createFileTime = File.GetCreationTime(Path.Combine(dig.SelectedPath, Tb_FileName._Tbox.Text + "_d0" + str_SectorTag + ".aiv")).ToString("yyyyMMddhhmmss");
                                    }
                                    try
                                    {
                                        // Text values are quoted through ToSqlText, and
                                        // TotalDiskSize is written unquoted as a number. Insert
                                        // errors are ignored, so a failed insert only removes the
                                        // size check at restore time.
                                        SSDSQL_Lite.InsertData("Insert into BackupInfo Values (" + "'" + ToSqlText(Tb_FileName._Tbox.Text) + "_d0" + str_SectorTag + ".aiv'" + "," + "'" + ToSqlText(dig.SelectedPath) + "'" + "," + "'" + createFileTime + "'" + "," + "'" + ToSqlText(DataCenter.SSD_Data[Convert.ToInt32(DataCenter._SystemDiagnosis.str_Sector)].Model) + "'" + "," 
                                        + "'" + ToSqlText(DataCenter.SSD_Data[Convert.ToInt32(DataCenter._SystemDiagnosis.str_Sector)].DriveMap) + "'" + "," + DataCenter.SSD_Data[Convert.ToInt32(DataCenter._SystemDiagnosis.str_Sector)].TotalDiskSize + ")");
                                    }
                                    catch { }
                                    #endregion
                                    CloseProcess(Aip_ProcessId);
                                };
                                this.Dispatcher.BeginInvoke(resultAction2, null);
                            }
                        }
                        else if (sLog.Contains("-"))
                        {
                            Action resultAction2 = () =>
                            {
                                Grid_MainWindow_BackupView.Visibility = Visibility.Collapsed;
                                _watch.Changed -= _watch_Changed_Backup;
                                Grid_MainWindow_BackupFailView.Visibility = Visibility.Visible;
                                CloseProcess(Aip_ProcessId);
                                
                            };
                            this.Dispatcher.BeginInvoke(resultAction2, null);
                        }
                    }
                    catch (Exception Ex)
                    {
                        C_Log.Print("_watch_Changed_Backuping:" + Ex.ToString());
                    }
                }
            }
            catch (Exception Ex)
            {
                C_Log.Print("_watch_Changed_Backup:" + Ex.ToString());
            }
        }
        /// <summary>
        /// Returns the settings panel to its empty state: no path or name, password box unticked
        /// with empty password fields, first speed and compression entries, lists closed and Backup
        /// disabled.
        /// </summary>
        private void Backup_UI_Reset()
        {
            tb_SavePath._Tb.Text = string.Empty;
            Tb_FileName._Tbox.Text = string.Empty;
            cb_Password.IsChecked = false;
            Password_Controller._Tbox.Password = string.Empty;
            ConfirmPassword_Controller._Tbox.Password = string.Empty;
            Password_Controller._TboxPlaceHolder.Visibility = Visibility.Visible;
            ConfirmPassword_Controller._TboxPlaceHolder.Visibility = Visibility.Visible;
            CB_Speed.SetFunctionIndex(0);
            CB_Compression.SetFunctionIndex(0);
            CB_Speed.FuntionType_listbox.Visibility = Visibility.Hidden;
            CB_Compression.FuntionType_listbox.Visibility = Visibility.Hidden;
            Btn_Backup.IsEnabled = false;
            tb_PasswordNotMatch.Visibility = Visibility.Collapsed;
        }
        private void Btn_WarningView_Ok_Click(object sender, RoutedEventArgs e)
        {
            Grid_Backup_PathWarning_View.Visibility = Visibility.Collapsed;
        }

        private void _Tbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Backup is enabled only when the file name has a non-whitespace character and a save
            // path is set. The clear buttons below disable it directly.
            if (Tb_FileName._Tbox.Text.Trim().Length >= 1)
            {
                if (!string.IsNullOrEmpty(tb_SavePath._Tb.Text))
                {
                    Btn_Backup.IsEnabled = true;
                }
                else
                {
                    Btn_Backup.IsEnabled = false;
                }
            }
            else
            {
                Btn_Backup.IsEnabled = false;
            }
        }

        private void Btn_EmptyTBox_Click(object sender, RoutedEventArgs e)
        {
            Btn_Backup.IsEnabled = false;
        }
        private void Btn_EmptyTB_Click(object sender, RoutedEventArgs e)
        {
            Btn_Backup.IsEnabled = false;
        }

        private void Btn_PaawordWarningView_Ok_Click(object sender, RoutedEventArgs e)
        {
            Grid_Backup_PasswordWarning_View.Visibility = Visibility.Collapsed;
        }
        internal void Btn_Restore_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            
            Grid_RestoreSettingView.Visibility = Visibility.Visible;

            // Platform 12 hides the usual restore link image and text and shows the other image.
            // The used and total sizes are shown as in Btn_Backup_Click.
            if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                //此平台型號與舊型號相同，所以連結圖示需要切換
                PNG_Restore_Actiphy.Visibility = Visibility.Collapsed;
                TB_Restore_Actiphy.Visibility = Visibility.Collapsed;
                PNG_Restore_ToyStory.Visibility = Visibility.Visible;
            }
            else
            {
                PNG_Restore_Actiphy.Visibility = Visibility.Visible;
                TB_Restore_Actiphy.Visibility = Visibility.Visible;
                PNG_Restore_ToyStory.Visibility = Visibility.Collapsed;
            }

            tb_Restore_Title.Text = this.TryFindResource("T_System Diagnosis_Restore") + " : " + DiskModelName;
            try
            {
                tb_Restore_Used.Text = Math.Round(Convert.ToDouble(DataCenter.SSD_Data[Convert.ToInt16(str_Sector)].UseSize) / 1024.0, 2).ToString() + " / " +
                    Math.Round(Convert.ToDouble(DataCenter.SSD_Data[Convert.ToInt16(str_Sector)].TotalDiskSize) / 1024.0, 2).ToString();
            }
            catch
            {

            }
        }
        private void Btn_Backup_TryAgain_Click(object sender, RoutedEventArgs e)
        {
            // A failed backup goes back to a reset settings panel and reports the failure action.
            Grid_MainWindow_BackupFailView.Visibility = Visibility.Collapsed;
            Grid_BackupSettingView.Visibility = Visibility.Visible;

            Backup_UI_Reset();
            Send_ActionData("System Diagnosis_Backup Disk Fail");
        }

        private void btn_Restore_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Grid_RestoreSettingView.Visibility = Visibility.Collapsed;
            Restore_UI_Reset();
        }
        private void Restore_UI_Reset()
        {
            // Clears the chosen image and its details and disables the start button, so a new file
            // must be selected before restoring.
            grid_FileInfo.Visibility = Visibility.Collapsed;
            RestoreFilePath._Tblock.Text = string.Empty;
            tb_BackupFileDate.Text = string.Empty;
            tb_BackupFileName.Text = string.Empty;
            tb_BackupFileSize.Text = string.Empty;
            Restore_Password._Tbox.Password = string.Empty;
            Btn_Resotre_Start.IsEnabled = false;
        }
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // Forwards the wheel to the nearest outer ScrollViewer only when the inner one is
                // already at its top or bottom in the wheel's direction. The parent moves by a
                // third of the delta: a delta of 120 scrolls up by 40, and -120 scrolls down by
                // 40.
                var scv = sender as ScrollViewer;
                if (scv != null)
                {
                    double verticalPos = scv.VerticalOffset;
                    double maxVerticalPos = scv.ScrollableHeight; //得到垂直方向滚动的最大值

                    bool canScrollDown = e.Delta < 0 && verticalPos < maxVerticalPos;
                    bool canScrollUp = e.Delta > 0 && verticalPos > 0;
                    if (canScrollDown || canScrollUp)
                    {
                        return;
                    }

                    var scrollParent = FindParent<ScrollViewer>(scv);
                    if (scrollParent != null)
                    {
                        scrollParent.ScrollToVerticalOffset(scrollParent.VerticalOffset - (e.Delta / 3));
                    }
                }
            }
            catch (Exception Ex)
            {
                return;
            }
        }

        //note: Here I use generic T, to make a common interface to find both Parent of scrollviewer not just ScrollviewerParent
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // Climbs the visual tree one parent at a time and returns the first ancestor of type
            // T, or null when the root is reached or a lookup throws.
            try
            {
                //get parent item
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                //we've reached the end of the tree
                if (parentObject == null) return null;

                //check if the parent matches the type we're looking for
                T parent = parentObject as T;
                if (parent != null)
                    return parent;
                else
                    return FindParent<T>(parentObject);
            }
            catch (Exception Ex)
            {
                return null;
            }
        }
        private void Btn_Select_Click(object sender, RoutedEventArgs e)
        {
            // Checks the chosen .aiv image before enabling restore. The name before ".aiv" and the
            // file's creation time look up BackupInfo rows; a row whose source size in MB exceeds
            // the target disk's TotalDiskSize opens the size warning. An image whose path contains
            // the target disk's DriveMap opens the path warning. Otherwise the file details are
            // shown and restore is enabled.
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                openFileDialog.Filter = "aiv files (*.aiv)|*.aiv";

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        //if restore file was backup before, block it
                        //try read information from sqlite
                        string sFileName = string.Empty;
                        // IndexOf must be above 0, so a name that is only ".aiv" or lacks it gives
                        // an empty name, which matches no backup row.
                        int i_IndexOf = openFileDialog.SafeFileName.IndexOf(".aiv");
                        if (i_IndexOf > 0)
                        {
                            sFileName = openFileDialog.SafeFileName.Substring(0, i_IndexOf);
                        }

                        C_SSD_Struct SSD = DataCenter.SSD_Data[Convert.ToInt32(DataCenter._SystemDiagnosis.str_Sector)];

                        string strFileCreateTime = File.GetCreationTime(openFileDialog.FileName).ToString("yyyyMMddhhmmss");
                        List<BackupInfo_ViewModel> bkInfos = SSDSQL_Lite.QueryData("SELECT * FROM BackupInfo WHERE FileName = " + "'" + ToSqlText(sFileName) + ".aiv' AND " + "FileCreateTime = " + "'" + strFileCreateTime + "'");
                        try
                        {
                            if (bkInfos != null)
                            {
                                string sGetFileTime = File.GetCreationTime(openFileDialog.FileName).ToString("yyyyMMddhhmmss");
                                foreach (BackupInfo_ViewModel data in bkInfos)
                                {
                                    if (sGetFileTime.Equals(data.ImageFileCreateTime) && data.SourceTotalSize_MB > Convert.ToInt32(SSD.TotalDiskSize))
                                    {
                                        Grid_Restore_SizeWarning_View.Visibility = Visibility.Visible;
                                        Restore_UI_Reset();
                                        return;
                                    }
                                }
                            }
                        }
                        catch (Exception Ex)
                        {

                        }

                        if (openFileDialog.FileName.Contains(SSD.DriveMap))
                        {
                            Restore_UI_Reset();
                            Grid_Restore_PathWarning_View.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            grid_FileInfo.Visibility = Visibility.Visible;
                            Btn_Resotre_Start.IsEnabled = true;
                            RestoreFilePath._Tblock.Text = openFileDialog.FileName;
                            FileInfo info = new FileInfo(openFileDialog.FileName);
                            tb_BackupFileDate.Text = info.LastWriteTime.ToString("yyyy/MM/dd hh:mm");
                            tb_BackupFileName.Text = info.Name;
                            // The size is shown in whole megabytes by integer division; 3,500,000
                            // bytes shows "3 mb".
                            tb_BackupFileSize.Text = (info.Length / 1048576).ToString() + " mb";
                        }
                    }
                    catch
                    {
                        Restore_UI_Reset();
                    }
                }
            }
        }
        private void Btn_Restore_WarningView_Ok_Click(object sender, RoutedEventArgs e)
        {
            Grid_Restore_PathWarning_View.Visibility = Visibility.Collapsed;
        }
        private void Actiphy_Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Reports the link action and opens the URI with the default handler; failures are
            // ignored.
            try
            {
                Send_ActionData("System Diagnosis_Actiphy Link");
                Process.Start(e.Uri.ToString());
            }
            catch
            {

            }
        }
        private void Btn_Resotre_Start_Click(object sender, RoutedEventArgs e)
        {
            // Restore asks for confirmation first; Btn_Sure_Resotre_Start_Click does the actual
            // work.
            Grid_RestoreSettingView.Visibility = Visibility.Collapsed;
            Grid_MainWindow_RestoreCheck.Visibility = Visibility.Visible;
        }

        private void Btn_Restore_SizeWarningView_Ok_Click(object sender, RoutedEventArgs e)
        {
            Grid_Restore_SizeWarning_View.Visibility = Visibility.Collapsed;
        }

        private void Btn_Restore_PaaswordErr_TryAgain_Click(object sender, RoutedEventArgs e)
        {
            Grid_MainWindow_PasswordErrorView.Visibility = Visibility.Collapsed;
            Grid_RestoreSettingView.Visibility = Visibility.Visible;
            Restore_UI_Reset();
        }

        private void Btn_Sure_Restore_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_MainWindow_RestoreCheck.Visibility = Visibility.Collapsed;
        }

        private async void Btn_Sure_Resotre_Start_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(RestoreFilePath._Tblock.Text))
            {
                if (!(Int32.TryParse(str_SectorTag, out int sectorIndex)))
                {
                    return;
                }
                // The argument string is imagepath;tag, plus ;password only when one was typed.
                // The watcher setup and the shared command array work the same way as in the
                // backup start.
                string str_Data = RestoreFilePath._Tblock.Text + ";" + str_SectorTag;
                if (!string.IsNullOrEmpty(Restore_Password._Tbox.Password))
                {
                    str_Data += ";" + Restore_Password._Tbox.Password;
                }
                _watch.Path = DataCenter.PlatformInfo.Path_Root + "System Diagnosis\\ActiphyBackup";
                _watch.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.LastAccess | NotifyFilters.FileName;
                _watch.IncludeSubdirectories = false;
                _watch.Filter = "*.txt";
                _watch.EnableRaisingEvents = true;
                _watch.Changed += _watch_Changed_Restore;
                await Task.Run(() =>
                {
                    Action resultAction = () =>
                    {
                        Grid_MainWindow_RestoreCheck.Visibility = Visibility.Collapsed;
                        Grid_MainWindow_RestoreView.Visibility = Visibility.Visible;
                        ProgressBar_Restore.Value = 0;
                        tb_RestorePorgressTitle.Text = this.TryFindResource("T_System Diagnosis_Restoring") as string + "0.00 %";
                        tb_RestorePorgressTime.Text = this.TryFindResource("T_System Diagnosis_StartTime") as string + " " + DateTime.Now.ToString("yyyy/MM/dd hh:mm");
                    };
                    this.Dispatcher.BeginInvoke(resultAction, null);
                    byte[] data = Encoding.UTF8.GetBytes(str_Data);
                    Array.Resize(ref DataCenter.CMD_Start_Restore, 2 + data.Length);
                    Array.Copy(data, 0, DataCenter.CMD_Start_Restore, 2, data.Length);
                    byte[] CMDData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Start_Restore);
                    Aip_ProcessId = Encoding.UTF8.GetString(CMDData);
                });
            }
        }

        private void _watch_Changed_Restore(object sender, FileSystemEventArgs e)
        {
            // Uses the same rereading scheme as the backup watcher and checks each line in order:
            // "%" lines are progress, and one containing "100.00" ends with success; lines with
            // "-415" mean a wrong password; other lines with "-" mean failure. Each ending
            // detaches the handler and closes the service process.
            try
            {
                SpinWait.SpinUntil(() => false, 100);
                foreach (string sLog in File.ReadAllLines(e.FullPath))
                {
                    try
                    {
                        if (sLog.Contains("%"))
                        {
                            string value = sLog.Replace("\0", "").Replace("%", "");
                            Action resultAction = () =>
                            {
                                ProgressBar_Restore.Value = Convert.ToDouble(value);
                                tb_RestorePorgressTitle.Text = this.TryFindResource("T_System Diagnosis_Restoring") as string + " " + value + "%";
                            };
                            this.Dispatcher.BeginInvoke(resultAction, null);
                            if (value.Contains("100.00"))
                            {
                                Action resultAction2 = () =>
                                {
                                    Grid_MainWindow_RestoreView.Visibility = Visibility.Collapsed;
                                    _watch.Changed -= _watch_Changed_Restore;
                                    Grid_MainWindow_RestoreSuccessView.Visibility = Visibility.Visible;

                                    CloseProcess(Aip_ProcessId);
                                };
                                this.Dispatcher.BeginInvoke(resultAction2, null);
                            }
                        }
                        else if (sLog.Contains("-415"))
                        {
                            Action resultAction2 = () =>
                            {
                                Grid_MainWindow_RestoreView.Visibility = Visibility.Collapsed;
                                _watch.Changed -= _watch_Changed_Restore;
                                Grid_MainWindow_PasswordErrorView.Visibility = Visibility.Visible;
                                
                                CloseProcess(Aip_ProcessId);
                            };
                            this.Dispatcher.BeginInvoke(resultAction2, null);
                        }
                        else if (sLog.Contains("-"))
                        {
                            Action resultAction2 = () =>
                            {
                                Grid_MainWindow_RestoreView.Visibility = Visibility.Collapsed;
                                _watch.Changed -= _watch_Changed_Restore;
                                Grid_MainWindow_RestoreFailView.Visibility = Visibility.Visible;
                                CloseProcess(Aip_ProcessId);
                            };
                            this.Dispatcher.BeginInvoke(resultAction2, null);
                        }
                    }
                    catch (Exception Ex)
                    {
                        C_Log.Print("_watch_Changed_Restoring:" + Ex.ToString());
                    }
                }
            }
            catch (Exception Ex)
            {
                C_Log.Print("_watch_Changed_Restore:" + Ex.ToString());
            }
        }

        private void Btn_Resotre_Success_Ok_Click(object sender, RoutedEventArgs e)
        {
            // Closing the success view removes the mask, resets the panel and reports the restore
            // action.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Grid_MainWindow_RestoreSuccessView.Visibility = Visibility.Collapsed;
            Restore_UI_Reset();
            Send_ActionData("System Diagnosis_Restore Disk Success");
        }

        private void Btn_Restore_TryAgain_Click(object sender, RoutedEventArgs e)
        {
            // A failed restore goes back to a reset settings panel and reports the failure action.
            Grid_MainWindow_RestoreFailView.Visibility = Visibility.Collapsed;
            Grid_RestoreSettingView.Visibility = Visibility.Visible;
            Restore_UI_Reset();
            Send_ActionData("System Diagnosis_Restore Disk Fail");
        }

        /// <summary>
        /// Check all log from all restore process and backup process.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_OpenLogView_Click(object sender, RoutedEventArgs e)
        {
            // Builds LogFiles from the logs folder, skipping StorageLibrary.log. Each name is
            // split on "_" into time (yyyyMMddHHmmss), action, DiskN, and result with ".txt". N is
            // matched against card Tags to get SSD_Index, which picks the SSD_Data record for
            // model and size. With no matching card, the null key converts to 0, the first record.
            // Names that do not parse are skipped.
            LogFiles.Clear();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Grid_LogWindow.Visibility = Visibility.Visible;
            string sPath = DataCenter.PlatformInfo.Path_Root + "System Diagnosis\\ActiphyBackup\\logs\\";
            if (Directory.Exists(sPath))
            {
                string[] files = Directory.GetFiles(sPath);

                string format = "yyyyMMddHHmmss";

                foreach (var file in files)
                {
                    if (!file.Contains("StorageLibrary.log"))
                    {
                        try
                        {
                            string[] s = file.Replace(sPath, "").Split(new char[] { '_' });
                            int? iCardKey = null;

                            foreach (var item in _userControl)
                            {
                                if (item is UC_New_SSD)
                                {
                                    UC_New_SSD uc_SSD = item as UC_New_SSD;
                                    if (uc_SSD.Tag.ToString().Equals(s[2].Replace("Disk","")))
                                    {
                                        iCardKey = uc_SSD.SSD_Index;
                                        break;
                                    }
                                }
                            }

                            LogFiles.Add(new AipLogInfo()
                            {
                                Log_CreateTime = DateTime.ParseExact(s[0], format, null),
                                Action = s[1],
                                Sector = DataCenter.SSD_Data[Convert.ToInt16(iCardKey)].Model,
                                DiskSize = DataCenter.SSD_Data[Convert.ToInt16(iCardKey)].TotalDiskSize,
                                Result = s[3].Replace(".txt", "")
                            });
                        }
                        catch (Exception) { }
                    }
                }
                SortLogData(logDataOrderby);
            }
        }

        private void Btn_SortData_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the sort direction and rebuilds the rows.
            if (logDataOrderby == true)
            {
                logDataOrderby = false;
            }
            else if (logDataOrderby == false)
            {
                logDataOrderby = true;
            }
            SortLogData(logDataOrderby);
        }

        private void SortLogData(bool IsOrderby)
        {
            // Rebuilds the rows from LogFiles ordered by time, ascending when IsOrderby is true.
            // Sizes are divided by 1024 and labelled GB, so 1048576 shows 1024GB. Results
            // containing "Fail" get the fail style. count starts at 1 and is raised before each
            // row, so the first row (2) keeps its background and every second row after it is
            // transparent.
            panel_LogDatas.Children.Clear();
            if (LogFiles.Count > 0)
            {
                List<AipLogInfo> List;
                if (IsOrderby)
                {
                    List = LogFiles.OrderBy(x => x.Log_CreateTime).ToList();
                }
                else
                {
                    List = LogFiles.OrderByDescending(x => x.Log_CreateTime).ToList();
                }

                int count = 1;
                foreach (var file in List)
                {
                    count += 1;
                    try
                    {
                        UC_Log_Content uc_log_Content = new UC_Log_Content();
                        uc_log_Content.tb_CreateTime.Text = file.Log_CreateTime.ToString("yyyy/MM/dd hh:mm:ss");
                        uc_log_Content.tb_Action.Text = file.Action;
                        uc_log_Content.tb_Disk.Text = file.Sector;
                        uc_log_Content.tb_DiskSize.Text = Math.Round(Convert.ToDouble(file.DiskSize) / 1024.0, 2).ToString() + "GB";
                        uc_log_Content.tb_Result.Text = file.Result;
                        if (file.Result.Contains("Fail"))
                        {
                            uc_log_Content.tb_Result.Style = (Style)TryFindResource("TB_DataContent_Fail");
                        }
                        else
                        {
                            uc_log_Content.tb_Result.Style = (Style)TryFindResource("TB_DataContent_Success");
                        }

                        if(count % 2 != 0)
                        {
                            uc_log_Content.Grid_Datas.Background = Brushes.Transparent;
                        }

                        panel_LogDatas.Children.Add(uc_log_Content);
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("SortLogData:" + ex.ToString());
                    }
                }
            }
        }

        private void Btn_Close_Log_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Grid_LogWindow.Visibility = Visibility.Collapsed;
        }
        private void Send_ActionData(string ActionDataName)//給Action DATA
        {
            // Reports a named user action to the component with id 9999. The shared CMD_ActionData
            // keeps its first eight bytes as a header, and the UTF-8 name is copied after them; a
            // 10-byte name gives an 18-byte array. Any failure is ignored.
            try
            {
                byte[] Data1 = Encoding.UTF8.GetBytes(ActionDataName);
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + Data1.Length);
                Array.Copy(Data1, 0, DataCenter.CMD_ActionData, 8, Data1.Length);
                byte[] OriA = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
            }
            catch
            {

            }
        }

        private void CloseProcess(string ProcessId)
        {
            // Sends the process id text received when the backup or restore started, after the
            // two-byte header of the shared CMD_CloseProcess array.
            byte[] data = Encoding.UTF8.GetBytes(ProcessId);
            Array.Resize(ref DataCenter.CMD_CloseProcess, 2 + data.Length);
            Array.Copy(data, 0, DataCenter.CMD_CloseProcess, 2, data.Length);
            byte[] CMDData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_CloseProcess);
        }

        private static string ToSqlText(string value)
        {
            // Doubles each single quote for SQL string literals, so a'b becomes a''b; null stays
            // null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
