using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Liberator
{
    /// <summary>
    /// The page's state and start, written from its callers (the page's other parts, the plug-in's
    /// Transfer_Command and the device class): the fields they share, the constructor, the load
    /// that UserControl_Unloaded undoes, USBEvent and UnHook.
    /// </summary>
    public partial class MainUI : UserControl
    {
        /// <summary>The macro being edited, shown by both the easy and the expert list.</summary>
        public ObservableCollection<Liberator_MacroItem> MacroItemTemp_List = new ObservableCollection<Liberator_MacroItem>();

        /// <summary>The icon chosen in the icon page, and the one the macro had when the page opened.</summary>
        public Liberator_Icon CurrentChooseIcon = null;
        public Liberator_Icon CurrentChooseIcon_Temp = null;

        /// <summary>Which button's macro is edited: 1 left, 2 middle, 3 right.</summary>
        public int currentEditbutton = 0;
        /// <summary>The macro or the icon was changed and not saved yet; icons are built editable.</summary>
        public bool IsEdit = false;

        /// <summary>Folder, profile and icon folder the open dialogs act on.</summary>
        public Guid targetID = Guid.Empty;
        public string targetProfile = "";
        public Guid DeleteFolderID = Guid.Empty;
        public Guid DeleteProfileID = Guid.Empty;
        public Guid TargetFolderID = Guid.Empty;
        public string TargetFolderPath = "";
        public Guid TargetIconFolderID = Guid.Empty;
        public Guid TargetIconID = Guid.Empty;
        public Liberator_Folder ImportTargetFolder = null;

        /// <summary>Backing fields of NewFolderName, LinkAppString and LinkUri.</summary>
        private string _newFolderName = "";
        private string _linkAppString = "";
        private string _linkUri = "";

        /// <summary>The poller of the number of linked units (Class_Liberator.ConnectNumber_Polling).</summary>
        public Thread Thread_ReadInput = null;
        /// <summary>The import's loading spin on UI_ScanImage.</summary>
        public Storyboard storyboard = null;

        public MainUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// What UserControl_Unloaded undoes: the folders and icons are read once, then the registry
        /// watchers start and the attached units are read (USBEvent).
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.InUI = true;
                // The folder and device files are kept per user SID beside the icon data, where
                // the back end (API_Liberator) reads the folders' program links.
                DataCenter.FolderListFilePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Liberator\" + DataCenter.PlatformInfo.CurUserSID + @"\Folder";
                DataCenter.DeviceListFilePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Liberator\" + DataCenter.PlatformInfo.CurUserSID + @"\Device";
                if (DataCenter.Liberator_Folder_List_D1.Count == 0)
                {
                    LoadFolderData();
                    foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                    {
                        Profile_ListView.Items.Add(CreateNewFolderListViewItem(folder));
                    }
                    InitIconList();
                }
                C_WatcherHandler.StartProfileChangeREGWatcher();
                C_WatcherHandler.StartProfileSyncREGWatcher();
                USBEvent();
            }
            catch (Exception ex)
            {
                EX_Log.Print("UserControl_Loaded", ex);
            }
        }

        /// <summary>
        /// Reads the attached units again: the main unit's model, its handle, the number of linked
        /// units, their data (LoadDeviceData also restarts the poller) and the unit selector.
        /// </summary>
        public void USBEvent()
        {
            try
            {
                if (DataCenter.class_Liberator == null)
                {
                    DataCenter.class_Liberator = new Class_Liberator();
                }
                DataCenter.MainDeviceType = DataCenter.class_Liberator.CheckMainDevice();
                if (DataCenter.class_Liberator.Init(DataCenter.MainDeviceType))
                {
                    DataCenter.DeviceConnectNumber = DataCenter.class_Liberator.GetConnectNumber();
                }
                ChangeDeviceSelect_UI();
                LoadDeviceData();
            }
            catch (Exception ex)
            {
                EX_Log.Print("USBEvent", ex);
            }
        }

        /// <summary>Releases the macro recording hooks, when set.</summary>
        private void UnHook()
        {
            if (Hook_Class.m_KbdHookHandle != 0)
            {
                Hook_Class.UnhookWindowsHookEx(Hook_Class.m_KbdHookHandle);
                Hook_Class.m_KbdHookHandle = 0;
            }
            if (Hook_Class.m_MsHookHandle != 0)
            {
                Hook_Class.UnhookWindowsHookEx(Hook_Class.m_MsHookHandle);
                Hook_Class.m_MsHookHandle = 0;
            }
        }
    }
}
