/*
 * Shows one package entry in a list and turns its buttons into open, install, update, uninstall,
 * cancel and instruction actions. The constructor copies identifying fields from a BS_PackageItem
 * and keeps that item as DataContext. The Loaded handler then reads the shared record at
 * DataCenter.PackageData.DefinePackage[_Index] to pick the background, the menu buttons to show
 * and the accessible names. Click handlers change both the record's ProgressStatus and
 * ProgressRate and the item's visibility properties, then pass text commands to
 * DataCenter._MainUI.ProcessAPIData. The update and cancel handlers finish with ReCheckBtnAll,
 * which resets the list-wide install-all and update-all buttons from every record.
 */
using CS_CommonAPI;
using System;
using System.Text;
using Windows.System;
using System.Timers;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Windows.UI.Popups;
using System.Threading;
using Windows.Devices.Input;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Utility
{
    /// <summary>
    /// UC_PackageItem.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PackageItem : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Position of this package's record in DataCenter.PackageData.DefinePackage; every handler
        /// indexes that list with it, so it has to stay in range for the list's current contents.
        /// </summary>
        public int _Index                       = -1;
        public string _DependentFile            = "";
        /// <summary>
        /// Component name, used as the argument of the text commands (e.g. "Install " + name), as
        /// the prefix of accessible names and in the reload and action byte commands.
        /// </summary>
        public string _Component                = "";
        /// <summary>
        /// Copied from the source item; in this control it is only written to the log when loading
        /// fails.
        /// </summary>
        public int _PackageIndex                = -1;
        //--------------------------------------------------------------------------

        //--------------------------------------------------------------------------
        public UC_PackageItem(BS_PackageItem In_PackageItem)
        {
            InitializeComponent();
            _Index                = In_PackageItem._Index;
            _DependentFile        = In_PackageItem._DependentFile;
            _Component            = In_PackageItem._Component;
            _PackageIndex         = In_PackageItem._PackageIndex;
            // The item itself becomes the DataContext, and handlers later cast DataContext back to
            // BS_PackageItem to set its visibility, status text and progress properties.
            this.DataContext      = In_PackageItem;            
        }

        //--------------------------------------------------------------------------

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception during setup, such as an _Index outside the package list, is caught
            // and logged and not rethrown, so the control still loads with whatever state was set
            // before the failure.
            try
            {
                string tmp_String = "";
                //類別背景色
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    // UI_Platform is held as a uint, so each enum value is cast for the
                    // comparison; WUXGA and any platform not listed share the default brush and
                    // opacity.
                    case (uint)Enum_UI_Platform.WQXGA:
                        this.Canvas_Main.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(33, 36, 44));
                        Canvas_Main.Background.Opacity = 0.8;
                        break;

                    case (uint)Enum_UI_Platform.WUXGA_VR:
                        this.Canvas_Main.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(53, 38, 33));
                        Canvas_Main.Background.Opacity = 0.8;
                        break;

                    case (uint)Enum_UI_Platform.WQXGA_VR:
                        this.Canvas_Main.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(24, 21, 18));
                        Canvas_Main.Background.Opacity = 0.5;
                        break;

                    case (uint)Enum_UI_Platform.WUXGA_HMD:
                        this.Canvas_Main.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(252, 253, 253));
                        Canvas_Main.Background.Opacity = 0.8;
                        break;

                    case (uint)Enum_UI_Platform.WUXGA:
                    default:
                        this.Canvas_Main.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(72, 90, 135));
                        Canvas_Main.Background.Opacity = 0.1;
                        break;
                }


                #region "Show Instructions and Uninstall button"
                tmp_String = "";
                // The instructions entry needs a network connection and a non-blank link;
                // IsChinaDisplay chooses between InstructionURL_2 and InstructionURL, the same
                // choice Btn_Instructions_Click makes when opening it.
                if (!DataCenter.NetworkConnected)
                {
                    Btn_Instructions.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    if (DataCenter._Main.IsChinaDisplay())
                    {
                        if (string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[_Index].InstructionURL_2))
                        {
                            Btn_Instructions.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            Btn_Instructions.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[_Index].InstructionURL))
                        {
                            Btn_Instructions.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            Btn_Instructions.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }


                //[HIO-133] 7. User隱藏專案時無法移除專案，僅能刪除舊版本的實作
                if (DataCenter.PlatformInfo.CurUserIsAdmin && 
                      (DataCenter.PackageData.DefinePackage[_Index].HiddenUninstall != 1))
                {
                    // Uninstall is offered only to an admin, only when HiddenUninstall is not 1,
                    // and only for INSTALLED or OUTDATE; for example an admin viewing a
                    // NOT_INSTALLED package gets no uninstall entry.
                    if (DataCenter.PackageData.DefinePackage[_Index].InstallStatus == Enum_InstallStatus.INSTALLED || 
                        DataCenter.PackageData.DefinePackage[_Index].InstallStatus == Enum_InstallStatus.OUTDATE)
                    {
                        Btn_Uninstall.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        Btn_Uninstall.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                else
                {
                    Btn_Uninstall.Visibility = System.Windows.Visibility.Collapsed;
                }

                

                (this.DataContext as BS_PackageItem).MenuVisibility = (Btn_Instructions.Visibility == System.Windows.Visibility.Visible || Btn_Uninstall.Visibility == System.Windows.Visibility.Visible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                // The menu button shows when at least one entry is visible, while the spacer
                // between the entries is needed only when both are; with just one entry,
                // Menu_Space collapses.
                if (Btn_Instructions.Visibility == System.Windows.Visibility.Visible &&
                    Btn_Uninstall.Visibility == System.Windows.Visibility.Visible)
                {
                    Menu_Space.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    Menu_Space.Visibility = System.Windows.Visibility.Collapsed;
                }

                //更新進度
                switch (DataCenter.PackageData.DefinePackage[_Index].ProgressStatus)
                {
                    // A package already queued for download, install or uninstall hides its menu
                    // whatever the checks above decided; every other progress state leaves the
                    // menu as set.
                    case Enum_ProgressStatus.DOWNLOAD_WAITING:
                    case Enum_ProgressStatus.INSTALL_WAITING:
                    case Enum_ProgressStatus.UNINSTALL_WAITING:
                        (this.DataContext as BS_PackageItem).MenuVisibility = System.Windows.Visibility.Collapsed;
                        break;
                    default:
                        
                        break;
                }
                #endregion
                //--------------------------------------------------------------------------
                //状态按鈕
                (this.DataContext as BS_PackageItem)._InstallStatus = DataCenter.PackageData.DefinePackage[_Index].InstallStatus;
                // InstallStatus is copied into the item first because other handlers scan
                // DataCenter._BS_Package items by _InstallStatus; the switch then picks the button
                // style and its label, and an unlisted status gives an empty label, so no
                // accessible name is set.
                switch ((this.DataContext as BS_PackageItem)._InstallStatus)
                {
                    case Enum_InstallStatus.INSTALLED:
                        Btn_Update.SetResourceReference(Button.StyleProperty, "Utility_Style_Btn_Open_260x70");
                        tmp_String = DataCenter._Main.ToMultiStr("T_Utility_Open");
                        break;

                    case Enum_InstallStatus.NOT_INSTALLED:
                        Btn_Update.SetResourceReference(Button.StyleProperty, "Utility_Style_Btn_Update_260x70");
                        tmp_String = DataCenter._Main.ToMultiStr("T_Utility_Install");
                        break;

                    case Enum_InstallStatus.OUTDATE:
                        Btn_Update.SetResourceReference(Button.StyleProperty, "Utility_Style_Btn_Update_260x70");
                        tmp_String = DataCenter._Main.ToMultiStr("T_Utility_Update");
                        break;

                    default:
                        tmp_String = "";
                        break;
                }
                // Each accessible name is prefixed with the component so rows read differently,
                // e.g. component "Abc" and text "Open" give "Abc Open"; a blank text lookup leaves
                // that button's name unchanged.
                if (!string.IsNullOrWhiteSpace(tmp_String))
                {
                    tmp_String = _Component + " " + tmp_String;
                    Btn_Update.SetValue(AutomationProperties.NameProperty, tmp_String);
                }
                tmp_String = DataCenter._Main.ToMultiStr("T_Utility_Instructions");
                if (!string.IsNullOrWhiteSpace(tmp_String))
                {
                    tmp_String = _Component + " " + tmp_String;
                    Btn_Instructions.SetValue(AutomationProperties.NameProperty, tmp_String);
                }
                tmp_String = DataCenter._Main.ToMultiStr("T_Utility_Uninstall");
                if (!string.IsNullOrWhiteSpace(tmp_String))
                {
                    tmp_String = _Component + " " + tmp_String;
                    Btn_Uninstall.SetValue(AutomationProperties.NameProperty, tmp_String);
                }
                tmp_String = DataCenter._Main.ToMultiStr("T_Utility_Menu");
                if (!string.IsNullOrWhiteSpace(tmp_String))
                {
                    tmp_String = _Component + " " + tmp_String;
                    Btn_Menu.SetValue(AutomationProperties.NameProperty, tmp_String);
                }
                tmp_String = DataCenter._Main.ToMultiStr("T_Utility_Cancel");
                if (!string.IsNullOrWhiteSpace(tmp_String))
                {
                    tmp_String = _Component + " " + tmp_String;
                    Btn_Cancel.SetValue(AutomationProperties.NameProperty, tmp_String);
                }
            }
            catch (Exception ex)
            {
                // Logs this control's indexes and the component of every package so a mismatch
                // between _Index and the current list can be traced.
                C_Log.Print("PackageItem Exception : " + ex.Message);
                C_Log.Print(string.Format("Cur Index : {0}, PackageIndex : {1}, Component : {2}", _Index, _PackageIndex, _Component));
                C_Log.Print("Package Count : " + DataCenter.PackageData.DefinePackage.Count.ToString());
                for(int i=0;i< DataCenter.PackageData.DefinePackage.Count; i++)
                {
                    C_Log.Print(string.Format("PackageData [{0}]: {1}" , i, DataCenter.PackageData.DefinePackage[i].Component));
                }
            }
        }       

        //--------------------------------------------------------------------------

        #region "Menu Component Item / 功能選單"
        /// <summary>
        /// 下載 or 開啟 APP
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Update_Click(object sender, RoutedEventArgs e)
        {
            // With a null PackageData or null record nothing is queued or opened, but
            // ReCheckBtnAll still runs at the end.
            if(DataCenter.PackageData != null && DataCenter.PackageData.DefinePackage[_Index] != null)
            {
                switch (DataCenter.PackageData.DefinePackage[_Index].InstallStatus)
                {
                    case Enum_InstallStatus.INSTALLED:                        
                        // Array.Resize keeps the first 8 bytes already in CMD_ReloadComponent and
                        // the name is written after them; e.g. "Abc" gives an 11-byte array with
                        // the name at positions 8 to 10. ASCII encoding turns any non-ASCII
                        // character into '?'.
                        byte[] tmp_ModuleTxtToByteAry = System.Text.Encoding.ASCII.GetBytes(_Component);
                        Array.Resize(ref DataCenter.CMD_ReloadComponent, 8 + tmp_ModuleTxtToByteAry.Length);
                        Array.Copy(tmp_ModuleTxtToByteAry, 0, DataCenter.CMD_ReloadComponent, 8, tmp_ModuleTxtToByteAry.Length);
                        C_Log.Print("Open module : " + _Component + ".");
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ReloadComponent);

                        // The action text uses the same layout, name bytes from position 8, but is
                        // UTF-8 encoded, so a non-ASCII name keeps its characters here.
                        byte[] tmp_FeatureSetData = System.Text.Encoding.UTF8.GetBytes("Feature Sets:OpenModule:" + _Component);
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + tmp_FeatureSetData.Length);
                        Array.Copy(tmp_FeatureSetData, 0, DataCenter.CMD_ActionData, 8, tmp_FeatureSetData.Length);

                        C_Client.SendData((int)Enum_ConnectDevice.Service_OpenMode, DataCenter.CMD_ActionData);
                        break;

                    case Enum_InstallStatus.NOT_INSTALLED:
                    case Enum_InstallStatus.OUTDATE:

                        // While an install is queued, the two main utility buttons and the Update
                        // button of every installed item are disabled so other actions cannot
                        // start alongside it.
                        DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = false;
                        DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = false;
                        foreach (var _item in DataCenter._BS_Package)
                        {
                            if (_item._InstallStatus== Enum_InstallStatus.INSTALLED)
                            {
                                _item.BtnUpdateEnabled = false;
                            }
                        }

                        (this.DataContext as BS_PackageItem).BtnUpdateVisibility = System.Windows.Visibility.Collapsed;
                        (this.DataContext as BS_PackageItem).StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                        (this.DataContext as BS_PackageItem).StatusStrVisibility = System.Windows.Visibility.Visible;
                        (this.DataContext as BS_PackageItem).BarStatus = 0;
                        (this.DataContext as BS_PackageItem).ProgressBarVisibility = System.Windows.Visibility.Visible;
                        (this.DataContext as BS_PackageItem).MenuVisibility = System.Windows.Visibility.Collapsed;
                        (this.DataContext as BS_PackageItem).CancelVisibility = System.Windows.Visibility.Visible;

                        // Marking the record DOWNLOAD_WAITING before ReCheckBtnAll runs removes it
                        // from the install-all and update-all checks; e.g. if this was the only
                        // outdated package, Update All is hidden.
                        DataCenter.PackageData.DefinePackage[_Index].ProgressStatus = Enum_ProgressStatus.DOWNLOAD_WAITING;
                        DataCenter.PackageData.DefinePackage[_Index].ProgressRate = 0;

                        // Not-installed and outdated packages both send the same "Install
                        // <component>" command.
                        DataCenter._MainUI.ProcessAPIData("Install " + _Component);
                        break;
                }
            }

            ReCheckBtnAll();
        }



        /// <summary>
        /// Storing this popup in DataCenter.Popup_Menu exposes the open menu to shared code; the
        /// instructions and uninstall handlers set it back to null when they close the popup.
        /// </summary>
        private void Btn_Menu_Click(object sender, RoutedEventArgs e)
        {            
            DataCenter.Popup_Menu = Popup_Menu;
            Popup_Menu.IsOpen = true;
        }



        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {            
            // The update button returns only for these three install states; the cancel button and
            // progress bar are hidden in every case.
            if ((DataCenter.PackageData.DefinePackage[_Index].InstallStatus == Enum_InstallStatus.INSTALLED ||
                 DataCenter.PackageData.DefinePackage[_Index].InstallStatus == Enum_InstallStatus.OUTDATE ||
                 DataCenter.PackageData.DefinePackage[_Index].InstallStatus == Enum_InstallStatus.NOT_INSTALLED))
            {
                (this.DataContext as BS_PackageItem).BtnUpdateVisibility = System.Windows.Visibility.Visible;
            }            
            (this.DataContext as BS_PackageItem).CancelVisibility = System.Windows.Visibility.Collapsed;
            (this.DataContext as BS_PackageItem).ProgressBarVisibility = System.Windows.Visibility.Collapsed;
            (this.DataContext as BS_PackageItem).MenuVisibility = (Btn_Instructions.Visibility == System.Windows.Visibility.Visible || Btn_Uninstall.Visibility == System.Windows.Visibility.Visible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // A queued action is cancelled locally by going back to NONE with no command sent,
            // while DOWNLOADING moves to CANCEL_WAITING and sends "Cancel <component>"; any other
            // progress state only gets the visibility changes above.
            switch (DataCenter.PackageData.DefinePackage[_Index].ProgressStatus)
            {
                case Enum_ProgressStatus.DOWNLOAD_WAITING:
                case Enum_ProgressStatus.INSTALL_WAITING:
                case Enum_ProgressStatus.UNINSTALL_WAITING:                
                    (this.DataContext as BS_PackageItem).StatusStr = "";
                    (this.DataContext as BS_PackageItem).StatusStrVisibility = System.Windows.Visibility.Collapsed;
                    DataCenter.PackageData.DefinePackage[_Index].ProgressStatus = Enum_ProgressStatus.NONE;
                    break;
                case Enum_ProgressStatus.DOWNLOADING:
                    (this.DataContext as BS_PackageItem).StatusStr = DataCenter._Main.ToMultiStr("T_Utility_Canceling");
                    (this.DataContext as BS_PackageItem).StatusStrVisibility = System.Windows.Visibility.Visible;
                    DataCenter.PackageData.DefinePackage[_Index].ProgressStatus = Enum_ProgressStatus.CANCEL_WAITING;
                    DataCenter.PackageData.DefinePackage[_Index].ProgressRate = 0;
                    DataCenter._MainUI.ProcessAPIData("Cancel " + _Component);
                    break;

            }
            // A record set back to NONE counts again for the list-wide buttons, so they are
            // recomputed here.
            ReCheckBtnAll();
        }

        private void ReCheckBtnAll()
        {
            bool tmp_UpdateAllBtnVisibility = false; //For All items
            bool tmp_InstallAllBtnVisibility = false; //For All items

            // A record counts only while idle (ProgressStatus NONE): an OUTDATE record that is
            // DOWNLOADING does not show Update All, one qualifying record is enough to show a
            // button, and an empty list hides both.
            for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
            {
                if (DataCenter.PackageData.DefinePackage[i].InstallStatus == Enum_InstallStatus.OUTDATE &&
                    DataCenter.PackageData.DefinePackage[i].ProgressStatus == Enum_ProgressStatus.NONE)
                {
                    tmp_UpdateAllBtnVisibility = true;
                }
                if (DataCenter.PackageData.DefinePackage[i].InstallStatus == Enum_InstallStatus.NOT_INSTALLED &&
                    DataCenter.PackageData.DefinePackage[i].ProgressStatus == Enum_ProgressStatus.NONE)
                {
                    tmp_InstallAllBtnVisibility = true;
                }
            }

            // The null checks let this run when the main UI has not created these buttons.
            if (DataCenter._MainUI.Btn_UpdateAll != null)
            {
                DataCenter._MainUI.Btn_UpdateAll.Visibility = tmp_UpdateAllBtnVisibility ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
            if (DataCenter._MainUI.Btn_InstallAll != null)
            {
                DataCenter._MainUI.Btn_InstallAll.Visibility = tmp_InstallAllBtnVisibility ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        private void Btn_Instructions_Click(object sender, RoutedEventArgs e)
        {
            // The popup is closed and its shared reference cleared before the browser launch.
            DataCenter.Popup_Menu = null;
            Popup_Menu.IsOpen = false;

            if (DataCenter._Main.IsChinaDisplay())
            {
                // The link comes from the same field checked in UserControl_Loaded, where a blank
                // link keeps this entry hidden.
                Launcher.LaunchUriAsync(new Uri(DataCenter.PackageData.DefinePackage[_Index].InstructionURL_2));
            }
            else
            {
                Launcher.LaunchUriAsync(new Uri(DataCenter.PackageData.DefinePackage[_Index].InstructionURL));
            }

        }

        //[HIO-133] 7. User隱藏專案時無法移除專案，僅能刪除舊版本的實作
        private void Btn_Uninstall_Click(object sender, RoutedEventArgs e)
        {
            // Same locking as a queued install: main utility buttons and every installed item's
            // Update button are disabled until the action completes elsewhere.
            DataCenter._MainUI.Btn_Utility_SettingAndHistory.IsEnabled = false;
            DataCenter._MainUI.Btn_Utility_UsageScenarios.IsEnabled = false;
            foreach (var _item in DataCenter._BS_Package)
            {
                if (_item._InstallStatus == Enum_InstallStatus.INSTALLED)
                {
                    _item.BtnUpdateEnabled = false;
                }
            }

            DataCenter.Popup_Menu = null;
            Popup_Menu.IsOpen = false;
            (this.DataContext as BS_PackageItem).BtnUpdateVisibility = System.Windows.Visibility.Collapsed;
            (this.DataContext as BS_PackageItem).StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitUninstall"); ;
            (this.DataContext as BS_PackageItem).StatusStrVisibility = System.Windows.Visibility.Visible;
            (this.DataContext as BS_PackageItem).BarStatus = 0;
            (this.DataContext as BS_PackageItem).ProgressBarVisibility = System.Windows.Visibility.Visible;
            (this.DataContext as BS_PackageItem).MenuVisibility = System.Windows.Visibility.Collapsed;
            (this.DataContext as BS_PackageItem).CancelVisibility = System.Windows.Visibility.Visible;

            // The companion message "MC_Utility;Uninstall;<component>" is sent on a thread-pool
            // task, so the click handler does not wait for it.
            Task.Run(async () => await EX_Companion.SendMessageAsync("MC_Utility" + ";" + "Uninstall;" + _Component));

            DataCenter.PackageData.DefinePackage[_Index].ProgressStatus = Enum_ProgressStatus.UNINSTALL_WAITING;
            DataCenter.PackageData.DefinePackage[_Index].ProgressRate = 0;

            if (DataCenter.PackageData.DefinePackage[_Index].ArrDependentModule != null)
            {
                if(DataCenter.PackageData.DefinePackage[_Index].AppType == Enum_AppType.WPF_INSTALLER)
                {
                    // For a WPF_INSTALLER with dependents, UninstallTime is rebuilt as a sum over
                    // them, dropping its old value; e.g. dependents with times 30 and 20 where
                    // only the first has a non-blank LocalVer give 30.
                    DataCenter.PackageData.DefinePackage[_Index].UninstallTime = 0;
                    for (int i = 0; i < DataCenter.PackageData.DefinePackage[_Index].ArrDependentModule.Count; i++)
                    {
                        // FindIndex returns the first record whose Component matches the
                        // dependent's, or -1 when none does, and that case is skipped.
                        int index_Parent = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.PackageData.DefinePackage[_Index].ArrDependentModule[i].Component));
                        if (index_Parent > -1 && !String.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[index_Parent].LocalVer))
                        {
                            DataCenter.PackageData.DefinePackage[_Index].UninstallTime += DataCenter.PackageData.DefinePackage[index_Parent].UninstallTime;
                        }
                    }
                }
            }
            
            // ProcessAPIData gets "Uninstall <component>" only after the record is already marked
            // UNINSTALL_WAITING.
            DataCenter._MainUI.ProcessAPIData("Uninstall " + _Component);
        }
        private void Popup_Menu_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {            
            // A new delayed focus task starts only when none exists or the last one finished, so
            // several lost-capture events within its 300 ms delay cause a single focus move.
            if ((DataCenter.Task_PopMenu == null) || (DataCenter.Task_PopMenu.IsCompleted == true) )
            {
                DataCenter.Task_PopMenu = Task.Run(() => T_PopMenu());
            }                
        }

        private void T_PopMenu()
        {
            // Runs on a worker thread, so the delay does not block the UI; the focus change is
            // marshalled through the main window's Dispatcher because WPF elements may only be
            // touched on their own thread.
            Thread.Sleep(300);

            DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainUI.ScrollViewer_Content.Focus();
            }));
        }

        private void ChangeFocusHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Popup_Menu.Tag records which entry holds focus and each call moves to the next: with
            // both entries shown, "" goes to Instructions, then Uninstall, then Instructions
            // again; with Instructions hidden, focus goes to Uninstall.
            if(sender.Equals(Popup_Menu))
            {
                switch(Popup_Menu.Tag as string)
                {
                    case "":
                    case "Btn_Uninstall":
                    default:
                        {
                            if (Btn_Instructions.Visibility == Visibility.Visible)
                            {
                                Btn_Instructions.Focus();
                                Popup_Menu.Tag = "Btn_Instructions";
                            }
                            else
                            {
                                Btn_Uninstall.Focus();
                                Popup_Menu.Tag = "Btn_Uninstall";
                            }
                            break;
                        }
                    case "Btn_Instructions":
                        {
                            Btn_Uninstall.Focus();
                            Popup_Menu.Tag = "Btn_Uninstall";
                            break;
                        }
                }
            }
        }

        private void ClearFocusHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Resetting Tag to "" makes the next focus cycle start from the first visible entry,
            // and focus returns to the main content scroller.
            Popup_Menu.IsOpen = false;
            Popup_Menu.Tag = "";
            DataCenter._MainUI.ScrollViewer_Content.Focus();
        }
        #endregion

        /// <summary>
        /// Where C_Client.SendData delivers a command: 9999 is the central server's own handler,
        /// which records the "Feature Sets:..." actions (as EX_Main sends them).
        /// </summary>
        private enum Enum_ConnectDevice
        {
            Service_OpenMode = 9999
        }
    }
}
