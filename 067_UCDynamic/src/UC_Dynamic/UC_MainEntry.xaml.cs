/*
 * Runs the main view of an image library. Page_Loaded shows a loading popup and moves the setup
 * work to PageLoadedEvent on a worker thread, which reaches every control through the Dispatcher.
 * For administrator users it sets up the database, drops stored folders that no longer exist on
 * disk or have no images, and sends the install path and database path to the client channel as a
 * command prefix followed by UTF-8 text. It then starts Foldercheck, a background loop that each
 * second clears out folders deleted from disk. The item lists are static and shared by all
 * instances, and the static FirstLoad flag limits the database setup and WMI handler hookup to the
 * first load in the process. Users without administrator rights see the account alert view
 * instead.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UC_Dynamic.Helper;
using System.Collections.Generic;
using System.Threading;
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using DataAccess;
using System.IO;
using System.Management;
using System.Reflection;
using ComputerInfo;
using System.Windows.Input;
using System.Security.Principal;
using System.Windows.Interop;
using Windows.Networking.NetworkOperators;
using System.Threading.Tasks;
using Windows.UI.Popups;
using System.Runtime.InteropServices;
using System.Windows.Media.Animation;

namespace UC_Dynamic {
    /// <summary>
    /// MainEntry.xaml 
    /// </summary>
    public partial class UC_MainEntry : UserControl {
        /// <summary>
        /// Native wininet call that reports whether the system sees an internet connection;
        /// lpdwFlags receives connection flags, and dwReserved must be passed as 0.
        /// </summary>
        [DllImport("wininet")]
        public extern static bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);
        /// <summary>
        /// Static, so every instance shares one list; Clear and Any are called on it during
        /// loading, so it must already be assigned when the page loads.
        /// </summary>
        public static List<ResultItemUserControl> DataBaseItemList; // 資料庫內所有圖片
        public static List<string> FileNameList; // 圖片路徑
        public static List<ResultItemUserControl> ShowItemList; // 顯示列表
        public static List<ResultItemUserControl> SearchresultList; // 搜尋列表
        /// <summary>
        /// Keys are watched folder paths; the whole dictionary is replaced by the database result
        /// on first load, and that result may be null.
        /// </summary>
        public Dictionary<string, List<string>> FolderPathList = new Dictionary<string, List<string>>();  // 目標資料夾路徑
        private int FolderpromptCount = 0; // 目標資料夾提醒計數
        private readonly int SmallHeight = 282; // 定義小圖高度
        private readonly int MediumHeight = 536; // 定義中圖高度
        private readonly int LargeHeight = 890; // 定義大圖高度
        private readonly int SmallWidth = 238;  // 定義小圖寬度
        private readonly int MediumWidth = 492;  // 定義中圖寬度
        private readonly int LargeWidth = 846;   // 定義大圖寬度
        /// <summary>
        /// Each image size fits inside its item width, e.g. a small image of 208 sits in a small
        /// item 238 wide.
        /// </summary>
        private readonly int ImageSmallSize = 208;
        private readonly int ImageMediumSize = 472;
        private readonly int ImageLargeSize = 816;


        #region 圖庫相關
        /// <summary>
        /// Database path passed to every DataAccess call; it is set on first load.
        /// </summary>
        public string dbpath = null;
        private bool MovedbyProgram = false;
        public string CurrentFolderPath = "";
        private string lastSearch = "";
        private bool FilterWork = false;

        public List<string> CurrentFolderFileNameList_Temp = new List<string>();
        Thread Thread_FolderCheck = null;
        Thread Thread_BeforeLoad = null;

        Thread Analyze_Thread = null;
        /// <summary>
        /// Static, so the database setup and handler hookup in PageLoadedEvent run once per process
        /// even if the page is loaded again.
        /// </summary>
        static bool FirstLoad = true;

        private string FilterType = "-";
        private string FilterSize = "-";
        private string FilterDate = "-";
        private string FilterColor = "-";
        #endregion

        
        #region 重整資料庫需要變數
        private bool LoadAlready = false; // 開啟分析視窗判斷
        #endregion


        #region WMI變數
        string LOG_Location = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Smart Image Finder";

        /// <summary>
        /// WITHIN 1 makes WMI poll about once a second, so process start and stop events can arrive
        /// up to a second late; handlers are attached on first load.
        /// </summary>
        ManagementEventWatcher processStartEvent = new ManagementEventWatcher("SELECT * FROM __InstanceCreationEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_Process'");
        ManagementEventWatcher processStopEvent = new ManagementEventWatcher("SELECT * FROM __InstanceDeletionEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_Process'");
        bool CheckEXERun = true;

        // Storyboard
        Storyboard storyboard = null;
        #endregion
        /// <summary>
        /// The first instance created becomes the global DataCenter.SIF_MainEntry, and later
        /// instances do not replace it; the registry data path is built from the component name.
        /// </summary>
        public UC_MainEntry() {
            InitializeComponent();

            if (DataCenter.SIF_MainEntry == null) DataCenter.SIF_MainEntry = this;
            DataCenter.Path_RegData = @"Component\" + DataCenter.ComponentName + @"\Data";

        }

        // 初始化
        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // Shows the loading popup at once, then runs the slow setup on its own thread so the
            // UI stays responsive; that thread is a foreground thread, so it keeps the process
            // alive until it ends.
            UI_ScanImageText.Text = (string)FindResource("SIF_T_LoadingImage");
            UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Hidden;
            UI_Popup_ScanImage.Visibility = Visibility.Visible;

            UIautoTextBox.Text = "";

            Thread Thread_PageLoadedEvent = new Thread(PageLoadedEvent);
            Thread_PageLoadedEvent.Start();

        }

        /// <summary>
        /// Runs on a plain thread with no synchronization context, so after the await at Task.Delay
        /// the rest continues on a thread-pool thread; every control access therefore goes through
        /// the Dispatcher.
        /// </summary>
        private async void PageLoadedEvent()
        {
            // Waits at most 30 × 500 ms = 15 seconds for the session-change flag to clear, then
            // carries on whether or not it has cleared.
            int iBreakCounts = 30;
            while (DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && iBreakCounts > 0)
            {
                C_Log.Print("Waiting for WTSSESSION_CHANGE.");
                // The predicate never becomes true, so each call simply waits its full 500 ms
                // timeout.
                SpinWait.SpinUntil(() => false, 500);
                iBreakCounts--;
            }

            // Non-administrator users skip all setup and get the alert view from
            // ChangeToUserMessage.
            if (DataCenter.PlatformInfo.CurUserIsAdmin)
            {
                try
                {
                    WriteLog("\n-------------------------------------------------------------\n-                       Program Start                       -\n-------------------------------------------------------------\n");

                    this.Dispatcher.Invoke(new Action(() => {
                        UIStatusBlock.Text = DataCenter.DisplayName[0];
                    }));

                    this.Dispatcher.Invoke(new Action(() => {
                        UI_Border_UserAccountAlert.Visibility = Visibility.Hidden;
                        UI_EVAlogo_Image.Visibility = Visibility.Hidden;
                        UI_MLGlogo_Image.Visibility = Visibility.Hidden;
                        UI_MHlogo_Image.Visibility = Visibility.Hidden;

                        // The platform value selects at most one logo; any value other than 3, 4,
                        // 9 or 10 leaves all three logos hidden.
                        if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4) UI_EVAlogo_Image.Visibility = Visibility.Visible;
                        else if (DataCenter.PlatformInfo.UI_Platform == 9) UI_MLGlogo_Image.Visibility = Visibility.Visible;
                        else if (DataCenter.PlatformInfo.UI_Platform == 10) UI_MHlogo_Image.Visibility = Visibility.Visible;
                    }));

                    if (!Directory.Exists(dbpath))
                    {
                        // 檢查目錄是否存在
                        WindowsIdentity identity = WindowsIdentity.GetCurrent();
                        WindowsPrincipal principal = new WindowsPrincipal(identity);
                        // Under UAC this is true when the process token is elevated, not merely
                        // when the user belongs to the Administrators group.
                        bool isElevated = principal.IsInRole(WindowsBuiltInRole.Administrator);
                        if (isElevated)
                        {
                            // 如果以管理員權限執行，則初始化資料庫
                            DataAccess.DataAccess.InitializeDatabase(dbpath);
                            SetAccessRights(dbpath);
                        }
                    }

                    if (FirstLoad)
                    {
                        WriteLog("Program First Load!");
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The analysis window is created on the UI thread because WPF objects
                            // can be used only from the thread that created them.
                            if (DataCenter.AnalyzePage == null) DataCenter.AnalyzePage = new UC_AnalyzePage();
                            WriteLog("AnalyzePage Init!");
                        }));

                        this.Dispatcher.Invoke(new Action(() => {
                            Size size = CS_CommonAPI.C_ScreenView.TransferWindowSize(DataCenter.AnalyzePage, 1820, 656);
                            // Centers the window in the work area, e.g. a 1920-wide area and a
                            // 1820-wide window give Left = (1920 − 1820) / 2 = 50.
                            DataCenter.AnalyzePage.Left = (SystemParameters.WorkArea.Width - DataCenter.AnalyzePage.Width) / 2;
                            DataCenter.AnalyzePage.Top = (SystemParameters.WorkArea.Height - DataCenter.AnalyzePage.Height) / 2;
                            // Emptied before the database items are loaded again, so stale items
                            // from an earlier load are not kept.
                            DataBaseItemList.Clear();
                            this.Cursor = Cursors.AppStarting;
                        }));

                        try
                        {
                            WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
                            string Old_dbpath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite.db";
                            string New_dbpath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite" + currentUser.User.Value + ".db";
                            // The shared path without the user's SID suffix is the one assigned
                            // and used from here on.
                            dbpath = Old_dbpath;
                            // Tells the client side to apply the registry settings; if anything in
                            // this block throws, the error is logged and loading goes on.
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.SIF_REG_SET);
                            WriteLog("Set DB Path!");
                        }
                        catch (Exception ex)
                        {
                            WriteLog("\n\n\t[ ERROR ]\n" +
                                     $"\tFunction : PageLoadedEvent - DB FAIL" +
                                     $"\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
                        }
                        try
                        {
                            if (!Directory.Exists(dbpath))
                            {
                                // 檢查目錄是否存在
                                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                                WindowsPrincipal principal = new WindowsPrincipal(identity);
                                bool isElevated = principal.IsInRole(WindowsBuiltInRole.Administrator);
                                if (isElevated)
                                {
                                    // 如果以管理員權限執行，則初始化資料庫
                                    DataAccess.DataAccess.InitializeDatabase(dbpath);
                                    SetAccessRights(dbpath);
                                }
                            }
                            DataAccess.DataAccess.InitializeDatabase(dbpath);
                            try
                            {
                                // Kept in its own try so a failure to add the column is logged
                                // without stopping the folder list from loading.
                                DataAccess.DataAccess.AddNewColumnIfNotExists(dbpath); // 新增資料庫
                            }
                            catch (Exception ex)
                            {
                                WriteLog("\n\n\t[ ERROR ]\n" +
                                         $"\tFunction : PageLoadedEvent - AddNewColumnIfNotExists" +
                                         $"\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
                            }

                            // The stored folders and their lists are read from the database; the
                            // null check below handles an empty or failed read.
                            FolderPathList = DataAccess.DataAccess.LoadFolderPath(dbpath);

                            List<string> DirextoryFailList = new List<string>();
                            if (FolderPathList != null)
                            {
                                List<string> directoriesToRemove = new List<string>();

                                // Iterates a copy of the entries; missing folders are collected
                                // and removed afterwards, and existing ones start being watched.
                                foreach (var folderPathEntry in FolderPathList.ToList())
                                {
                                    bool isDirectoryExists = Directory.Exists(folderPathEntry.Key);
                                    if (!isDirectoryExists)
                                    {
                                        DirextoryFailList.Add(folderPathEntry.Key);
                                        directoriesToRemove.Add(folderPathEntry.Key); // 將無效的目錄標記為移除
                                    }
                                    else
                                    {
                                        FolderWatcher_Start(folderPathEntry.Key); // 開始監視有效的目錄
                                    }
                                }

                                // 從 FolderPathList 字典中移除已找到的路徑
                                foreach (string directoryToRemove in directoriesToRemove)
                                {
                                    FolderPathList.Remove(directoryToRemove);
                                }

                                // 判斷DataBaseItemList是否存在有不存在資料夾的路徑
                                DatabaseImage();
                                // A folder stays only if some item path equals or contains it,
                                // e.g. key C:\Pics matches item path C:\Pics\Sub\; since this is a
                                // substring test, C:\Pics also matches C:\Pics2\. Unmatched
                                // folders are removed and their watchers stopped.
                                foreach (var folderPathEntry in FolderPathList.ToList())
                                {
                                    if (!DataBaseItemList.Any(item => item.Path == folderPathEntry.Key || item.Path.Contains(folderPathEntry.Key)))
                                    {
                                        FolderPathList.Remove(folderPathEntry.Key);
                                        FolderWatcher_Stop(folderPathEntry.Key);
                                    }
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            WriteLog("\n\n\t[ ERROR ]\n" +
                                     $"\tFunction : PageLoadedEvent - Data Base Init Fail" +
                                     $"\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
                        }


                        // Waits five seconds before sending the paths to the client; the code
                        // after this runs on a thread-pool thread.
                        await Task.Delay(5000);
                        // Set Install Path
                        // Get Exe path
                        string InstallPath = Assembly.GetExecutingAssembly().Location;
                        string InsrallFullpath = Path.GetFullPath(InstallPath);

                        // 将字符串转换为 UTF-8 编码的字节数组
                        byte[] ASCIIInstallbytes = System.Text.Encoding.UTF8.GetBytes(InsrallFullpath.Replace("\\" + "CalteLor Image Finder.dll", ""));

                        // 创建一个新的字节数组，用于合并
                        byte[] combinedInstall = new byte[DataCenter.SIF_SET_INSTALLPATH.Length + ASCIIInstallbytes.Length];

                        // 将 localFolder_CMD 复制到 combined 中
                        for (int i = 0; i < combinedInstall.Length; i++)
                        {
                            // Builds prefix + path bytes, e.g. a 4-byte prefix and a 10-byte path
                            // give 14 bytes, and index 4 takes path byte 0.
                            combinedInstall[i] = (i < DataCenter.SIF_SET_INSTALLPATH.Length) ?
                                DataCenter.SIF_SET_INSTALLPATH[i] : // 复制 localFolder_CMD 的值
                                ASCIIInstallbytes[i - DataCenter.SIF_SET_INSTALLPATH.Length]; // 复制 ASCIIbytes 的值
                        }

                        // 客户端发送
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, combinedInstall);

                        // 将字符串转换为 UTF-8 编码的字节数组
                        byte[] ASCIIbytes = System.Text.Encoding.UTF8.GetBytes(Path.GetFullPath(dbpath));

                        // 创建一个新的字节数组，用于合并
                        byte[] combined = new byte[DataCenter.SIF_WPF_LOCALFOLDER_SET.Length + ASCIIbytes.Length];

                        // 将 localFolder_CMD 复制到 combined 中
                        for (int i = 0; i < combined.Length; i++)
                        {
                            // Same layout as the install path message: the local-folder command
                            // bytes first, then the UTF-8 full path of the database.
                            combined[i] = (i < DataCenter.SIF_WPF_LOCALFOLDER_SET.Length) ?
                                DataCenter.SIF_WPF_LOCALFOLDER_SET[i] : // 复制 localFolder_CMD 的值
                                ASCIIbytes[i - DataCenter.SIF_WPF_LOCALFOLDER_SET.Length]; // 复制 ASCIIbytes 的值
                        }

                        // 客户端发送
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, combined);

                        // Display資料夾圖片列表
                        ShowItemList = DataBaseItemList.ToList();

                        SearchresultList.Clear();

                        // Attached inside the first-load block, so reloading the page does not
                        // attach a second copy of each handler.
                        processStartEvent.EventArrived += new EventArrivedEventHandler(processStartEvent_EventArrived);
                        processStopEvent.EventArrived += new EventArrivedEventHandler(processStopEvent_EventArrived);

                        FirstLoad = false;
                    }

                    this.Dispatcher.Invoke(new Action(() => {
                        // The loading popup stays up while the analysis window is visible, so it
                        // is not hidden under an analysis in progress.
                        if (!DataCenter.AnalyzePage.IsVisible) UI_Popup_ScanImage.Visibility = Visibility.Hidden;

                        UINOSearchItemIcon.Visibility = Visibility.Hidden;
                        UIResultView.Visibility = Visibility.Visible;
                        UI_SearchItemPanel.Visibility = Visibility.Hidden;
                        SearchresultList.Clear();
                        // Shows the result view again with the search results cleared and the
                        // autosuggestion box closed.
                        UI_ReLoad_ResuleView(null, false);
                        CloseAutoSuggestionBox();
                    }));


                    // The display language picks the width of the average-colour text block: 350
                    // for German and 260 for every other language.
                    uint lcid = DataCenter.PlatformInfo.DisplayLCID;
                    switch (lcid)
                    {

                        case 0x407: // German - Germany
                            DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Dispatcher.Invoke(new Action(() => DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Width = 350));
                            break;

                        default:
                            DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Dispatcher.Invoke(new Action(() => DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Width = 260));
                            break;
                    }
                    SetAlignment();

                    uint flags = 0;
                    bool isNetworkAvailable = InternetGetConnectedState(ref flags, 0);


                    // The video button is shown when a connection is reported; the availability
                    // handler added below covers later changes.
                    if (isNetworkAvailable)
                        this.Dispatcher.Invoke(new Action(() => UI_VedioplayBtn.Visibility = Visibility.Visible));
                    else
                        this.Dispatcher.Invoke(new Action(() => UI_VedioplayBtn.Visibility = Visibility.Hidden));

                    System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged += new System.Net.NetworkInformation.NetworkAvailabilityChangedEventHandler(AvailabilityCallback);

                    // 開啟資料夾檢查執行緒
                    if (Thread_FolderCheck == null)
                    {
                        Thread_FolderCheck = new Thread(Foldercheck);
                        Thread_FolderCheck.IsBackground = true;
                        Thread_FolderCheck.Start();
                    }
                    else
                    {
                        if (Thread_FolderCheck.IsAlive == true)
                        {
                            Thread_FolderCheck.Abort();
                        }
                        Thread_FolderCheck = new Thread(Foldercheck);
                        Thread_FolderCheck.IsBackground = true;
                        Thread_FolderCheck.Start();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the setup is logged through the global instance, and the rest
                    // of the setup is skipped.
                    DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n" +
                                     $"\tFunction : PageLoadedEvent" +
                                     $"\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
                }
            }
            else
            {
                ChangeToUserMessage();
            }
        }

        /// <summary>
        /// Collapses the folder, search, filter, sort and result controls, shows the account alert,
        /// and hides the loading popup.
        /// </summary>
        private void ChangeToUserMessage()
        {
            this.Dispatcher.Invoke((Action)(() =>
            {
                this.UI_Border_UserAccountAlert.Visibility = Visibility.Visible;
                UI_FolderCombobox.Visibility = Visibility.Collapsed;
                UI_NOFolderBlockPanel.Visibility = Visibility.Collapsed;
                UIAddFolderButton.Visibility = Visibility.Collapsed;
                UI_SIF_SerachAreaPanel.Visibility = Visibility.Collapsed;
                UIImageFilterButton.Visibility = Visibility.Collapsed;
                UISortPanel.Visibility = Visibility.Collapsed;
                UI_ResultViewGrid.Visibility = Visibility.Collapsed;
                UINOItemIcon.Visibility = Visibility.Collapsed;
                UI_Popup_ScanImage.Visibility = Visibility.Hidden;
            }));
        }

        /// <summary>
        /// Polls every second for stored folders that have been deleted from disk and removes each
        /// one from the watchers, the database, the item lists and the folder combobox, then sends
        /// a removal notice. An error inside one removal is logged and the loop continues; an error
        /// outside that inner try ends the loop for good.
        /// </summary>
        private void Foldercheck()
        {
            try
            {
                while (true)
                {
                    if (FolderPathList.Keys.Count != 0)
                    {
                        // Entries are read by index while entries may be removed in the same pass.
                        // After a removal the next entry moves down and is skipped, and it is
                        // checked on the next pass one second later. The key is read on the UI
                        // thread, and a slot the UI thread emptied since the count was read gives
                        // null and is skipped.
                        for (int GetValuesCount = 0; GetValuesCount < FolderPathList.Keys.Count(); GetValuesCount++)
                        {
                            string Value = this.Dispatcher.Invoke(() => FolderPathList.Keys.ElementAtOrDefault(GetValuesCount));
                            if (Value != null && !Directory.Exists(Value))
                            {

                                #region 儲存本次刪除路徑
                                try
                                {
                                    // 刪除資料夾Title 顯示刪除中
                                    this.Dispatcher.Invoke(new Action(async () =>
                                    {
                                        // While the removal runs, the loading popup shows the
                                        // removal text.
                                        UI_ScanImageText.Text = (string)TryFindResource("SIF_T_Remove");
                                        UI_Popup_ScanImage.Visibility = Visibility.Visible;
                                    }));

                                    // The dictionary, the watcher list and the item lists are changed on the
                                    // UI thread, which owns them, as the Remove Folder popup does.
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                    // 停止監控資料夾

                                    FolderWatcher_Stop(Value);

                                    // Iterates a copy of the keys because matching entries are
                                    // removed from the dictionary inside the loop.
                                    foreach (string Keys in FolderPathList.Keys.ToList())
                                    {
                                        // 比對是否為刪除路徑
                                        if (Keys == Value)
                                        {
                                            FolderPathList.Remove(Keys);
                                            // ' 取代為 '' 避免資料庫尋找輸入字元錯誤
                                            string replaceString = Keys.Replace("'", "''");
                                            // 刪除 路徑 資料表訊息
                                            DataAccess.DataAccess.RemovePathTable(dbpath, replaceString);
                                            RemoveFolderWatcher(Value);
                                        }
                                    }

                                    // Walks backwards so that removing an item does not shift
                                    // items not yet visited, e.g. with 5 items, removing index 3
                                    // leaves indices 0 to 2 unchanged.
                                    for (int i = DataBaseItemList.Count() - 1; i >= 0; i--)
                                    {
                                        ResultItemUserControl resultItem = DataBaseItemList[i];

                                        // Matches the folder with or without a trailing backslash,
                                        // e.g. Value C:\Pics matches Label C:\Pics or C:\Pics\,
                                        // and Value C:\Pics\ matches Label C:\Pics.
                                        if (resultItem.Label == Value || resultItem.Label == Value + @"\" || resultItem.Label + @"\" == Value)
                                        {
                                            if (resultItem.TagData != null)
                                            {
                                                foreach (string Tagitem in resultItem.TagData)
                                                {
                                                    // 刪除 單張圖片 標籤資料表訊息
                                                    string replaceTag = Tagitem.Replace("'", "''");

                                                    //用在刪除 單張圖片  標籤資料表訊息
                                                    string directoryPath = (resultItem.Path + resultItem.FileName).Replace("'", "''");
                                                    // One database call per tag, keyed by the image's
                                                    // full path and the tag, with single quotes doubled.
                                                    DataAccess.DataAccess.RemoveTagTable(dbpath, directoryPath, replaceTag);
                                                }
                                            }
                                            // 內部清單及Heloer快取一起跳動
                                            FileNameList.Remove(resultItem.Path + resultItem.FileName);
                                            // The item is removed from the file name list, the
                                            // database list and the display list so that all three
                                            // stay in step before its image row is deleted.
                                            DataBaseItemList.Remove(resultItem);
                                            if (ShowItemList.Contains(resultItem))
                                                ShowItemList.Remove(resultItem);
                                            // 取Filename取代 ' 換符號
                                            string realstring = resultItem.FileName.Replace("'", "''");
                                            // The image row is removed by file name and folder.
                                            DataAccess.DataAccess.RemoveImageTable(dbpath, realstring, resultItem.Path);
                                        }
                                    }
                                    }));

                                    // Redraws the results without the removed images and rebuilds
                                    // the folder combobox from the updated dictionary.
                                    this.Dispatcher.Invoke(new Action(async () =>
                                    {


                                        UI_ReLoad_ResuleView(null, false);
                                        UI_FolderCombobox.Items.Clear();
                                        FoldercheckboxAdd();

                                    }));

                                    // 檢查Dictionary是否還有內容
                                    if (FolderPathList.Count() == 0)
                                    {
                                        this.Dispatcher.Invoke(new Action(async () =>
                                        {

                                            UINOItemIcon.Visibility = Visibility.Visible;
                                            UIautoTextBox.IsEnabled = false;
                                            UIResultView.Visibility = Visibility.Hidden;
                                        }));
                                    }

                                    // 將Path按照string合併
                                    byte[] ASCIIbytes = System.Text.Encoding.UTF8.GetBytes(@"Smart Image Finder" + "_" + "Folder Remove");

                                    //陣列重整大小
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + ASCIIbytes.Length);

                                    // 將陣列複製到CMD - 第八位開始填入路徑
                                    Array.Copy(ASCIIbytes, 0, DataCenter.CMD_ActionData, 8, ASCIIbytes.Length);

                                    // The notice is sent with component id 9999 and the shared
                                    // command buffer built above.
                                    byte[] CMDb = C_Client.SendData(9999, DataCenter.CMD_ActionData);

                                    // Restores the popup state: hides it, re-enables the
                                    // remove-folder buttons and resets the text to the analysing
                                    // message.
                                    this.Dispatcher.Invoke(new Action(async () =>
                                    {
                                        UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                                        UI_Popup_RemoveFolderYes_Btn.IsEnabled = true;
                                        UI_Popup_RemoveFolderCancel_Btn.IsEnabled = true;
                                        UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
                                    }));

                                }
                                catch (Exception exp)
                                {
                                    // A failed removal is logged and the popup is reset, so the
                                    // loop keeps checking the remaining folders.
                                    this.Dispatcher.Invoke(new Action(async () => {
                                        WriteLog(" | [ERROR] Foldercheck \n" + exp.Message);
                                        UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                                        UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
                                    }));

                                }
                                #endregion

                            }

                        }
                    }
                    // One-second pause between passes; a folder skipped after a removal is checked
                    // on the next pass.
                    Thread.Sleep(1 * 1000);
                }
            }
            catch (Exception ex)
            {
                // Reached when an exception escapes the inner try; the loop does not restart after
                // this.
                WriteLog(" | [ERROR] Foldercheck - Outer Loop \n" + ex.Message);
            }
        }
    }
}
