/*
 * Runs the main panel that lists images from watched folders, and keeps those folders, a database
 * and the shown item lists in step. On load, a worker thread sets the logo and layout through the
 * Dispatcher. For an administrator it then opens the database, drops folders that no longer exist,
 * sends the install and database paths through C_Client and shows the result view; other users get
 * an alert with the search controls collapsed. The database setup runs only while FirstLoad is
 * true. A background thread started at the end of loading checks every watched folder once a
 * second and, when one is gone, clears it from the watchers, the database tables and the in-memory
 * lists, then redraws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using QuavaZa.Helper;
using DataAccess;
using CS_CommonAPI;

namespace QuavaZa
{
    /// <summary>
    /// Interaction logic for UC_MainEntry.xaml
    /// </summary>
    /// 
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// Imported from wininet and called once during loading; a true result makes the video play
        /// button visible. The connection flags it writes into lpdwFlags are read by nothing here,
        /// and dwReserved is passed as 0.
        /// </summary>
        [DllImport("wininet")]
        public extern static bool InternetGetConnectedState(
            ref uint lpdwFlags,
            uint dwReserved
            );

        private int FolderpromptCount = 0;

        /// <summary>
        /// Its keys are the watched folder paths, loaded from the database during first load and
        /// pruned of folders that no longer exist. The folder check thread reads and edits this
        /// dictionary through the Dispatcher, so the UI thread is the one that changes it.
        /// </summary>
        public Dictionary<string, List<string>> FolderPathList = new Dictionary<string, List<string>>();

        private readonly int SmallHeight = 282;
        private readonly int MediumHeight = 536;
        private readonly int LargeHeight = 874;
        private readonly int SmallWidth = 238;
        private readonly int MediumWidth = 492;
        private readonly int LargeWidth = 830;

        private readonly int ImageSmallSize = 208;
        private readonly int ImageMediumSize = 472;
        private readonly int ImageLargeSize = 800;
        private readonly int LargeTagContainerWidth = 770;

        public string CurrentFolderPath = "";

        /// <summary>
        /// Unset until first load assigns it the shared database file under ProgramData. The folder
        /// check thread passes it to every table removal.
        /// </summary>
        public string dbpath;

        private string lastSearch = "";
        public List<string> CurrentFolderFileNameList_Temp = new List<string>();
        public List<ImageDetailView> imageDetailViews = new List<ImageDetailView>();

        private string FilterType = "-";
        private string FilterSize = "-";
        private string FilterDate = "-";
        private string FilterColor = "-";

        private bool MovedbyProgram = false;
        private bool FilterWork = false;

        /// <summary>
        /// The fixed subfolder text has no leading backslash, so Path_ProgramData must end with a
        /// separator for this to form a nested path.
        /// </summary>
        string LOG_Location = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Smart Image Finder";

        // Death of Process Thread
        private ManagementEventWatcher processStartEvent = new ManagementEventWatcher("SELECT * FROM __InstanceCreationEvent " +
                                                            "WITHIN 1 WHERE TargetInstance ISA 'Win32_Process'");

        /// <summary>
        /// Both watchers poll for process creation or deletion with a one-second WITHIN interval.
        /// Their EventArrived handlers are attached only inside the first-load block, so a later
        /// load does not attach them again.
        /// </summary>
        private ManagementEventWatcher processStopEvent = new ManagementEventWatcher("SELECT * FROM __InstanceDeletionEvent " +
                                                            "WITHIN 1 WHERE TargetInstance ISA 'Win32_Process'");

        bool CheckEXERun = true;


        // Thread
        private Thread Thread_FolderCheck;
        private Thread Thread_BeforeLoad;

        private CancellationTokenSource _folderCheckCts;


        private Thread Analyze_Thread;
        private bool LoadAlready = false;

        private Storyboard storyboard = null;
        /// <summary>
        /// Only the first instance built registers itself as DataCenter.SIF_MainEntry. A later
        /// instance leaves that reference alone, so code that goes through
        /// DataCenter.SIF_MainEntry, such as the colour text width and the error log in
        /// PageLoadedEvent, acts on the first instance.
        /// </summary>
        public UC_MainEntry()
        {
            InitializeComponent();

            if (DataCenter.SIF_MainEntry == null)
            {
                DataCenter.SIF_MainEntry = this;
            }

            // Sets a registry data path made from the component name, e.g. a ComponentName of "X"
            // gives "Component\X\Data".
            DataCenter.Path_RegData = @"Component\" + DataCenter.ComponentName + @"\Data";
        }

        /// <summary>
        /// Does only quick UI setup on the UI thread, shows the scan popup and leaves the long load
        /// to PageLoadedEvent on a new thread. That thread is not marked as background, so it keeps
        /// the process alive until it ends.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            #region UI Setting
            // Builds the resource key from the saved Arrangement setting; a setting of "2" binds
            // the image to "PNG_SIF_arrangement_2". It is bound as a resource reference, so the
            // image follows any later change to that resource.
            UI_arramgement_Image.SetResourceReference(Image.SourceProperty, "PNG_SIF_arrangement_" + QuavaZa.Properties.Settings.Default.Arrangement);
            UI_ScanImageText.Text = (string)FindResource("SIF_T_LoadingImage");

            UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Hidden;
            UI_Popup_ScanImage.Visibility = Visibility.Visible;
            UIautoTextBox.Text = "";
            #endregion

            Thread thread = new Thread(PageLoadedEvent);
            thread.Start();
        }

        /// <summary>
        /// Runs on a plain thread that has no synchronization context, so the code after the await
        /// on Task.Delay resumes on a thread-pool thread. That is why every UI change in it goes
        /// through Dispatcher.Invoke. Because the method is async void, an exception that escapes
        /// its catch blocks is not returned to Page_Loaded.
        /// </summary>
        private async void PageLoadedEvent()
        { 
            #region Initial Waiting
            // Waits while the session-change flag is set, for at most 30 passes. SpinUntil with a
            // condition that is always false simply blocks for the full 1000 ms, so the wait lasts
            // about 30 seconds at most.
            for (int t = 30; DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && t > 0; t--)
            {
                C_Log.Print("Waiting for WTSSESSION_CHANGE.");

                SpinWait.SpinUntil(() => { return false; }, 1000);
            }
            #endregion
            #region UI message
            // Errors in this logo and status setup are swallowed, so loading goes on to the admin
            // check even if a resource or control is missing.
            try
            {
                WriteLog("\n-------------------------------------------------------------\n" +
                         "-                       Program Start                       -\n" +
                         "-------------------------------------------------------------\n");

                Dispatcher.Invoke(() =>
                {
                    UIStatusBlock.Text = DataCenter.DisplayName[0];
                });

                Dispatcher.Invoke(new Action(() =>
                {
                    UI_Border_UserAccountAlert.Visibility = Visibility.Hidden;

                    UI_EVAlogo_Image.Visibility = Visibility.Hidden;
                    UI_MLGlogo_Image.Visibility = Visibility.Hidden;
                    UI_MHlogo_Image.Visibility = Visibility.Hidden;
                    UI_MLGSlogo_Image.Visibility = Visibility.Hidden;

                    // Shows at most one platform logo and shifts the status text up to fit it. The
                    // first two platform values use a top margin of -17; every other case,
                    // including no match, uses -15.
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.EVA_SERIES || DataCenter.PlatformInfo.UI_Platform == (uint)Platform.EVAG_SERIES)
                    {
                        UI_EVAlogo_Image.Visibility = Visibility.Visible;
                        UIStatusBlock.Margin = new Thickness(0, -17, 0, 0);

                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.MLGEM_Series)
                    {
                        UI_MLGlogo_Image.Visibility = Visibility.Visible;
                        UIStatusBlock.Margin = new Thickness(0, -15, 0, 0);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.MH_Series)
                    {
                        UI_MHlogo_Image.Visibility = Visibility.Visible;
                        UIStatusBlock.Margin = new Thickness(0, -15, 0, 0);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.GPROC_Series)
                    {
                        UI_MLGSlogo_Image.Visibility = Visibility.Visible;
                        UIStatusBlock.Margin = new Thickness(0, -15, 0, 0);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.TSC_Series)
                    {
                        UI_MLGSlogo_Image.Visibility = Visibility.Visible;
                        UIStatusBlock.Margin = new Thickness(0, -15, 0, 0);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.TSE_Series)
                    {
                        UI_MLGSlogo_Image.Visibility = Visibility.Visible;
                        UIStatusBlock.Margin = new Thickness(0, -15, 0, 0);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.TSD_Series)
                    {
                        UI_MLGSlogo_Image.Visibility = Visibility.Visible;
                        UIStatusBlock.Margin = new Thickness(0, -15, 0, 0);
                    }
                    else
                    {
                        UIStatusBlock.Margin = new Thickness(0, -15, 0, 0);
                    }
                }));
            }
            catch(Exception)
            {
            }
            #endregion

            // Only an administrator gets the database and folder logic. Any other user gets
            // ChangeToUserMessage and nothing else from this method.
            if (DataCenter.PlatformInfo.CurUserIsAdmin)
            {
                try
                {
                    WriteLog("\n-------------------------------------------------------------\n" +
                        "-                       Program Start                       -\n" +
                        "-------------------------------------------------------------\n");

                    Dispatcher.Invoke(() =>
                    {
                        UIStatusBlock.Text = DataCenter.DisplayName[0];
                    });

                    #region FirstLoad
                    // The database is created, and its access rights set, only when the path is
                    // absent and the current Windows identity is in the Administrator role.
                    if (!Directory.Exists(dbpath) && new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
                    {
                        DataAccess.DataAccess.InitializeDatabase(dbpath);
                        SetAccessRights(dbpath);
                    }

                    // FirstLoad is set to false only at the end of this block. A later load
                    // therefore skips the database setup and goes straight to the Load Data step,
                    // but an exception thrown before that line leaves it true for the next load.
                    if (FirstLoad)
                    {
                        WriteLog("Program First Load!");
                        #region Init Analyze Page

                        Dispatcher.Invoke(new Action(() =>
                        {
                            if (DataCenter.AnalyzePage == null)
                            {
                                DataCenter.AnalyzePage = new UC_AnalyzePage();
                            }

                            WriteLog("AnalyzePage Init!");
                        }));

                        Dispatcher.Invoke(new Action(() =>
                        {
                            // After resizing the analyze page to the 1820 by 656 design size, the
                            // next lines centre it in the work area. For example, a page 1820 wide
                            // in a 1920-wide work area gets Left = (1920 - 1820) / 2 = 50.
                            C_ScreenView.TransferWindowSize(DataCenter.AnalyzePage, 1820, 656);

                            DataCenter.AnalyzePage.Left = (SystemParameters.WorkArea.Width - DataCenter.AnalyzePage.Width) / 2;
                            DataCenter.AnalyzePage.Top = (SystemParameters.WorkArea.Height - DataCenter.AnalyzePage.Height) / 2;

                            DataBaseItemList.Clear();

                            // AppStarting is the arrow-with-busy cursor, so the panel stays usable
                            // while the database loads.
                            Cursor = System.Windows.Input.Cursors.AppStarting;
                        }));
                        #endregion

                        #region DataBase Init

                        try
                        {
                            WindowsIdentity AIF_currentUser = WindowsIdentity.GetCurrent();

                            string AIF_Path_Temp_fileFix = (DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite.db");
                            string AIF_Path_Temp_fileFix_temp = (DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite" + AIF_currentUser.User.Value + ".db");
                            // Every user points at the one shared database file under ProgramData.
                            // The path built with the user's SID on the line above is not assigned
                            // here.
                            dbpath = AIF_Path_Temp_fileFix;

                            C_Client.SendData(
                            DataCenter.ComponentID,
                            DataCenter.SIF_REG_SET);

                            WriteLog("Set DB Path!");
                        }
                        catch (Exception ex)
                        {
                            WriteLog("\n\n\t[ ERROR ]" +
                                       "\n\tFunction : PageLoadedEvent - DB FAIL" +
                                       "\n\tInnerException : " + ex.InnerException +
                                       "\n\tSource : " + ex.Source +
                                       "\n\tMessage : " + ex.Message +
                                       "\n");
                        }

                        // Root Database Open
                        try
                        {
                            // Runs the same create-and-set-rights step as before, now that dbpath
                            // holds the database file path. It is followed by an unconditional
                            // InitializeDatabase call, which runs whether or not this branch ran.
                            if (!Directory.Exists(dbpath) && new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
                            {
                                DataAccess.DataAccess.InitializeDatabase(dbpath);
                                SetAccessRights(dbpath);
                            }

                            DataAccess.DataAccess.InitializeDatabase(dbpath);

                            try
                            {
                                // Tagdata add width & height
                                DataAccess.DataAccess.AddNewColumnIfNotExists(dbpath);
                            }
                            catch (Exception ex)
                            {
                                WriteLog("\n\n\t[ ERROR ]" +
                                       "\n\tFunction : PageLoadedEvent - AddNewColumnIfNotExists" +
                                       "\n\tInnerException : " + ex.InnerException +
                                       "\n\tSource : " + ex.Source +
                                       "\n\tMessage : " + ex.Message +
                                       "\n");
                            }

                            FolderPathList = DataAccess.DataAccess.LoadFolderPath(dbpath);
                            List<string> errfolderToRemove = new List<string>();

                            // A null result from LoadFolderPath skips the watchers, the image load
                            // and the pruning below, and leaves FolderPathList null.
                            if (FolderPathList != null)
                            {
                                List<string> removeList = new List<string>();

                                // Enumerates a copy of the keys and only collects the missing
                                // folders, which are removed in the next loop, so the dictionary
                                // is not changed while its keys are being read. Each folder that
                                // still exists gets a watcher started.
                                foreach (string folderPath in FolderPathList.Keys.ToList())
                                {
                                    // 如果資料夾路徑不存在
                                    if (!Directory.Exists(folderPath))
                                    {
                                        errfolderToRemove.Add(folderPath);
                                        removeList.Add(folderPath);
                                    }
                                    else
                                    {
                                        FolderWatcher_Start(folderPath);
                                    }
                                }

                                foreach (string path in removeList)
                                {
                                    FolderPathList.Remove(path);
                                }

                                // Called after the missing folders are pruned and before the check
                                // below, which relies on DataBaseItemList.
                                DatabaseImage();

                                #region SendData 清單
                                // Iterates a snapshot so entries can be removed inside the loop. A
                                // folder is kept only if some item's Path equals it or contains
                                // it. For example, key "D:\Pics" is kept by an item with Path
                                // "D:\Pics\Trip\"; with no such item, the folder is removed and
                                // its watcher stopped.
                                foreach (var folderPathEntry in FolderPathList.ToList())
                                {
                                    var folderLabel = folderPathEntry.Key;

                                    if (!DataBaseItemList.Any(a => a.Path == folderLabel || a.Path.Contains(folderLabel)))
                                    {
                                        FolderPathList.Remove(folderLabel);

                                        this.FolderWatcher_Stop(folderLabel);
                                        continue;
                                    }
                                }
                                #endregion
                            }
         
                        }
                        catch (Exception ex)
                        {
                            WriteLog("\n\n\t[ ERROR ]" +
                                       "\n\tFunction : PageLoadedEvent - Data Base Init Fail" +
                                       "\n\tInnerException : " + ex.InnerException +
                                       "\n\tSource : " + ex.Source +
                                       "\n\tMessage : " + ex.Message +
                                       "\n");
                        }

                        #endregion

                        // Waits five seconds before sending the two path messages below.
                        await Task.Delay(5000);

                        #region TransmitData

                        string currentpath = System.IO.Path.GetFullPath(Assembly.GetExecutingAssembly().Location);
                        // Removes a fixed backslash-and-library-file-name suffix from the
                        // assembly's full path, leaving its folder when the name matches. The
                        // UTF-8 bytes of that folder follow the install-path command prefix.
                        byte[] installpath = Encoding.UTF8.GetBytes(currentpath.Replace("\\CalteLor Image Finder.dll", ""));
                        byte[] combinedinstallpath = new byte[DataCenter.SIF_SET_INSTALLPATH.Length + installpath.Length];
                        // Concatenates the command prefix and the payload into one array. With a
                        // 4-byte prefix and a 20-byte path, the array is 24 bytes: indices 0 to 3
                        // come from the prefix, and index 4 takes installpath[0].
                        for (int i = 0; i < combinedinstallpath.Length; i++)
                        {
                            combinedinstallpath[i] = i < DataCenter.SIF_SET_INSTALLPATH.Length ? DataCenter.SIF_SET_INSTALLPATH[i] : installpath[i - DataCenter.SIF_SET_INSTALLPATH.Length];
                        }
                        C_Client.SendData(DataCenter.ComponentID, combinedinstallpath);

                        // Sends the database file's full path in the same prefix-then-UTF-8-bytes
                        // layout as the install path.
                        string localfolderpath = System.IO.Path.GetFullPath(dbpath);
                        byte[] localfolder = Encoding.UTF8.GetBytes(localfolderpath);
                        byte[] combinedfolderpath = new byte[DataCenter.SIF_WPF_LOCALFOLDER_SET.Length + localfolder.Length];
                        for (int i = 0; i < combinedfolderpath.Length; i++)
                        {
                            combinedfolderpath[i] = i < DataCenter.SIF_WPF_LOCALFOLDER_SET.Length ? DataCenter.SIF_WPF_LOCALFOLDER_SET[i] : localfolder[i - DataCenter.SIF_WPF_LOCALFOLDER_SET.Length];
                        }
                        C_Client.SendData(DataCenter.ComponentID, combinedfolderpath);
                        #endregion

                        #region Set Variable

                        // ToList gives ShowItemList its own list of the same items. That is why
                        // the folder check removes an item from DataBaseItemList and ShowItemList
                        // separately.
                        ShowItemList = DataBaseItemList.ToList();
                        SearchresultList.Clear();

                        processStartEvent.EventArrived += new EventArrivedEventHandler(processStartEvent_EventArrived);
                        processStopEvent.EventArrived += new EventArrivedEventHandler(processStopEvent_EventArrived);

                        FirstLoad = false;
                        #endregion
                    }
                    #endregion

                    #region Load Data
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // The scan popup stays up while the analyze page is visible and is hidden
                        // otherwise.
                        if (!DataCenter.AnalyzePage.IsVisible)
                        {
                            UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                        }
                        UINOSearchItemIcon.Visibility = Visibility.Hidden;
                        UIResultView.Visibility = Visibility.Visible;
                        UI_SearchItemPanel.Visibility = Visibility.Hidden;
                        SearchresultList.Clear();
                        UI_ReLoad_ResuleView(null, false);
                        CloseAutoSuggestionBox();
                    }));
                    #endregion

                    uint UintLCID = DataCenter.PlatformInfo.DisplayLCID;
                    // A display LCID of 1031 widens the average-colour text block to 350; every
                    // other LCID gets 260.
                    if (UintLCID == 1031)
                    {
                        DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Width = 350;
                        }));
                    }
                    else
                    {
                        DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Width = 260;
                        }));
                    }
                    SetAlignment();

                    uint flags = 0;
                    if (InternetGetConnectedState(ref flags, 0))
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            this.UI_VedioplayBtn.Visibility = Visibility.Visible;
                        }));
                    }
                    else
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            this.UI_VedioplayBtn.Visibility = Visibility.Hidden;
                        }));
                    }
                    // This line is outside the first-load block, so it runs on every administrator
                    // load.
                    NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(AvailabilityCallback);

                    // Keeps at most one folder check thread started from here. A running one is
                    // aborted and replaced by a fresh thread. It is marked as background so it
                    // does not keep the process alive.
                    if (Thread_FolderCheck == null)
                    {
                        Thread_FolderCheck = new Thread(Foldercheck);
                        Thread_FolderCheck.IsBackground = true;
                        Thread_FolderCheck.Start();
                    }
                    else
                    {
                        if (Thread_FolderCheck.IsAlive)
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

                    // Logs through the registered main entry, which is the first instance built.
                    DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                                                               "\n\tFunction : PageLoadedEvent" +
                                                               "\n\tInnerException : " + ex.InnerException +
                                                               "\n\tSource : " + ex.Source +
                                                               "\n\tMessage : " + ex.Message +
                                                               "\n");
                }
            }
            else
            {
                ChangeToUserMessage();
            }
        }

        /// <summary>
        /// Shows the user-account alert and collapses the folder, search, filter, sort and result
        /// controls, so they no longer take layout space. The scan popup is only hidden.
        /// </summary>
        private void ChangeToUserMessage()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                UI_Border_UserAccountAlert.Visibility = Visibility.Visible;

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
        /// Polls the watched folders once a second for as long as the thread lives. A failure while
        /// removing one folder is caught per folder and logged, and the loop goes on; an exception
        /// that escapes that inner handler ends the loop after it is logged.
        /// </summary>
        private void Foldercheck()
        {
            try
            {
                while (true)
                {
                    // The count is read on this thread without the Dispatcher; an empty dictionary
                    // skips straight to the one-second sleep.
                    if (FolderPathList.Keys.Count != 0)
                    {
                        // The count and ElementAt(i) are read again on each pass, so when a folder
                        // is removed below, the entry that moves into slot i is skipped until the
                        // next one-second pass. The key is read on the UI thread, and a slot the UI
                        // thread emptied since the count was read gives null and is skipped.
                        for (int i = 0; i < FolderPathList.Keys.Count; i++)
                        {
                            string path = Dispatcher.Invoke(() => FolderPathList.Keys.ElementAtOrDefault(i));
                            // Only a folder that has disappeared from disk triggers the removal
                            // steps; a null key from an emptied slot is skipped.
                            if (path != null && !Directory.Exists(path))
                            {
                                try
                                {
                                    // Shows the scan popup with the removal text while the cleanup
                                    // below runs.
                                    Dispatcher.Invoke(new Action(async () =>
                                    {
                                        UI_ScanImageText.Text = (string)TryFindResource("SIF_T_Remove");
                                        UI_Popup_ScanImage.Visibility = Visibility.Visible;
                                    }));


                                    // The dictionary, the watcher list and the item lists are changed on the
                                    // UI thread, which owns them, as the Remove Folder popup does.
                                    Dispatcher.Invoke(new Action(() =>
                                    {
                                    // Stop Folder Moniter
                                    this.FolderWatcher_Stop(path);

                                    // path is gone
                                    // Dictionary Remove Folder Path
                                    foreach (string folderPath in FolderPathList.Keys.ToList())
                                    {
                                        if (folderPath == path)
                                        {
                                            FolderPathList.Remove(folderPath);
                                            // Doubles each single quote for an SQL string literal;
                                            // a folder "D:\Bob's" becomes "D:\Bob''s" before the
                                            // path table row is removed.
                                            string escapedTargetFolderPath = folderPath.Replace("'", "''");
                                            DataAccess.DataAccess.RemovePathTable(dbpath, escapedTargetFolderPath);
                                            RemoveFolderWatcher(path);
                                        }
                                    }

                                    // Walks the list from the end so that removing item j does not
                                    // shift the items not yet visited.
                                    for (int j = DataBaseItemList.Count - 1; j >= 0; j--)
                                    {
                                        ResultItemUserControl item = DataBaseItemList[j];
                                        // Matches the folder with or without a trailing backslash
                                        // on either side. For path "D:\A", labels "D:\A" and
                                        // "D:\A\" both match; for path "D:\A\", label "D:\A" also
                                        // matches.
                                        if (item.Label == path || item.Label == path + "\\" || item.Label + "\\" == path)
                                        {
                                            // Items with no tag data skip the tag table and go
                                            // straight to the list and image removals.
                                            if (item.TagData != null)
                                            {
                                                foreach (string tags in item.TagData)
                                                {
                                                    string escapedTag = tags.Replace("'", "''");
                                                    // The tag rows are keyed by the full path, Path +
                                                    // FileName, with quotes escaped like the tag. The
                                                    // image row below is removed by the escaped file
                                                    // name and the item's folder.
                                                    string escapedTargetPath = (item.Path + item.FileName).Replace("'", "''");
                                                    DataAccess.DataAccess.RemoveTagTable(dbpath, escapedTargetPath, escapedTag);
                                                }
                                            }
                                            // The file name list holds entries as Path + FileName,
                                            // so the same combination is used to remove the entry.
                                            FileNameList.Remove(item.Path + item.FileName);
                                            DataBaseItemList.Remove(item);
                                            if (ShowItemList.Contains(item))
                                            {
                                                ShowItemList.Remove(item);
                                            }

                                            string escapedImageName = item.FileName.Replace("'", "''");
                                            DataAccess.DataAccess.RemoveImageTable(dbpath, escapedImageName, item.Path);
                                        }
                                    }
                                    }));

                                    #region Send Data
                                    // Redraws the results and rebuilds the folder combo box from
                                    // scratch, so the removed folder no longer shows up there.
                                    Dispatcher.Invoke(new Action(async () =>
                                    {
                                        UI_ReLoad_ResuleView(null, false);
                                        UI_FolderCombobox.Items.Clear();
                                        FoldercheckboxAdd();
                                    }));

                                    // With no watched folders left, the panel switches to its
                                    // empty state: the no-item icon shows, search input is
                                    // disabled and the result view is hidden.
                                    if (FolderPathList.Count() == 0)
                                    {
                                        Dispatcher.Invoke(new Action(async () =>
                                        {
                                            UINOItemIcon.Visibility = Visibility.Visible;
                                            UIautoTextBox.IsEnabled = false;
                                            UIResultView.Visibility = Visibility.Hidden;
                                        }));
                                    }

                                    // Array.Resize keeps the first 8 bytes of the shared action
                                    // buffer and makes it exactly 8 bytes plus the message. For
                                    // example, a 10-byte message gives an 18-byte buffer with the
                                    // message at offsets 8 to 17.
                                    byte[] rdata = Encoding.UTF8.GetBytes("Smart Image Finder_Folder Remove");
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + rdata.Length);
                                    Array.Copy(rdata, 0, DataCenter.CMD_ActionData, 8, rdata.Length);

                                    C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                    #endregion
                                    // Restores the popup state for the next scan: the popup is
                                    // hidden, the remove-folder buttons are enabled again and the
                                    // text goes back to the analysing message.
                                    Dispatcher.Invoke(new Action(async () =>
                                    {
                                        UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                                        UI_Popup_RemoveFolderYes_Btn.IsEnabled = true;
                                        UI_Popup_RemoveFolderCancel_Btn.IsEnabled = true;
                                        UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
                                    }));
                                }
                                catch (Exception exz)
                                {
                                    // Logs the error and restores the popup on the UI thread, so a
                                    // failure for one folder still leaves the popup hidden and the
                                    // loop moves on.
                                    Dispatcher.Invoke(new Action(async () =>
                                    {
                                        WriteLog($" | [ERROR] Foldercheck \n" + exz.Message);
                                        UI_Popup_ScanImage.Visibility = Visibility.Hidden;
                                        UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
                                    }));
                                }
                            }
                        }
                    }
                    // The one-second sleep runs after every pass, whether or not any folder was
                    // removed.
                    Thread.Sleep(1000); // Check every second
                }
            }
            catch (Exception ex)
            {
                // Handle unexpected exceptions for the outer loop
                WriteLog($" | [ERROR] Foldercheck - Outer Loop \n" + ex.Message);
            }
        }
    }
}
