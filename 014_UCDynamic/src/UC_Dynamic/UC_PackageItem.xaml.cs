/*
 * Drives one package row in the package list, with a BS_PackageItem as its binding source and the
 * shared entry DataCenter.PackageData.DefinePackage[_Index] as the place where install, progress
 * and URL data are read and written. On load it decides which buttons and menu entries show and
 * gives each button an accessible name. The click handlers move the entry into a waiting or cancel
 * state, update the bound visibility and status properties, and call
 * DataCenter._MainUI.ProcessAPIData, or send a reload command to the main UI for an installed
 * package. Popup menu focus cycles between its two buttons and returns to the main scroll viewer
 * when the popup closes or loses mouse capture.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_PackageItem.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PackageItem : UserControl
    {
        /// <summary>
        /// Position of this row's package in DataCenter.PackageData.DefinePackage; every handler
        /// indexes the shared list with it, so it must stay in step with that list.
        /// </summary>
        public int _Index = -1;
        public string _DependentFile = "";
        public string _Component = "";
        /// <summary>
        /// Copied from the binding source; in this class it is only written to the log when loading
        /// fails.
        /// </summary>
        public int _PackageIndex = -1;

        /// <summary>
        /// Copies the identifying fields out of the item, then makes the item the DataContext, so
        /// the XAML bindings and every handler below that casts DataContext back to BS_PackageItem
        /// share one object.
        /// </summary>
        public UC_PackageItem(BS_PackageItem In_PackageItem)
        {
            InitializeComponent();

            _Index = In_PackageItem._Index;
            _DependentFile = In_PackageItem._DependentFile;
            _Component = In_PackageItem._Component;
            _PackageIndex = In_PackageItem._PackageIndex;

            DataContext = In_PackageItem;
        }

        /// <summary>
        /// 載入檔案資料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
            {
            // Any failure is caught and logged rather than rethrown, so the row stays on screen
            // with whatever visibilities were set before the exception.
            try
                {
                string Str_ToolTip = "";

                // 文件類型按鈕功能
                if (DataCenter._Main.IsChinaDisplay())
                    {
                    // The Instructions button shows only when the URL for the active display mode
                    // is non-blank, with InstructionURL_2 in China display mode and InstructionURL
                    // otherwise; Btn_Instructions_Click picks the URL the same way.
                    Btn_Instructions.Visibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[_Index].InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible;
                    }
                else
                    {
                    Btn_Instructions.Visibility = string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[_Index].InstructionURL) ? Visibility.Collapsed : Visibility.Visible;
                    }

                // Uninstall is offered only when HiddenUninstall is not 1 and the package is
                // Installed or Outdated; a NoInstalled package never gets it.
                bool Bln_UninstallAuthority = (
                    (DataCenter.PackageData.DefinePackage[_Index].HiddenUninstall != 1) &&
                    ((DataCenter.PackageData.DefinePackage[_Index].InstallStatus == CS_CommonAPI.Enum_InstallStatus.Installed) ||
                    (DataCenter.PackageData.DefinePackage[_Index].InstallStatus == CS_CommonAPI.Enum_InstallStatus.Outdated))
                    );

                Btn_Uninstall.Visibility = Bln_UninstallAuthority ? Visibility.Visible : Visibility.Collapsed;  // Uninstall Button 依權限顯示

                (this.DataContext as BS_PackageItem).MenuVisibility = ((Btn_Instructions.Visibility == Visibility.Visible) || (Btn_Uninstall.Visibility == Visibility.Visible)) ? Visibility.Visible : Visibility.Collapsed;
                // The spacer shows only when both menu entries are visible; for example,
                // Instructions visible and Uninstall collapsed gives a visible menu button but no
                // spacer.
                Menu_Space.Visibility = ((Btn_Instructions.Visibility == Visibility.Visible) && (Btn_Uninstall.Visibility == Visibility.Visible)) ? Visibility.Visible : Visibility.Collapsed;

                CS_CommonAPI.Enum_ProgressStatus Enum_ProgressStatus = DataCenter.PackageData.DefinePackage[_Index].ProgressStatus;
                // A package already queued for update, install or uninstall has its menu hidden,
                // overriding the result computed just above.
                if ((Enum_ProgressStatus == CS_CommonAPI.Enum_ProgressStatus.WaitingUpdate) ||
                    (Enum_ProgressStatus == CS_CommonAPI.Enum_ProgressStatus.WaitingInstall) ||
                    (Enum_ProgressStatus == CS_CommonAPI.Enum_ProgressStatus.WaitingUninstall))
                    {
                    (this.DataContext as BS_PackageItem).MenuVisibility = Visibility.Collapsed;
                    }

                // The button style and label come from the binding source's _InstallStatus, not
                // from the DefinePackage entry that the checks above read.
                switch ((this.DataContext as BS_PackageItem)._InstallStatus)
                    {
                    case CS_CommonAPI.Enum_InstallStatus.Installed:
                        Btn_Update.Style = this.TryFindResource("Utility_Style_Btn_Open_260x70") as Style;
                        Str_ToolTip = DataCenter._Main.ToMultiStr("T_Utility_Open");
                        break;
                    case CS_CommonAPI.Enum_InstallStatus.NoInstalled:
                        Btn_Update.Style = this.TryFindResource("Utility_Style_Btn_Update_260x70") as Style;
                        Str_ToolTip = DataCenter._Main.ToMultiStr("T_Utility_Install");
                        break;
                    case CS_CommonAPI.Enum_InstallStatus.Outdated:
                        Btn_Update.Style = this.TryFindResource("Utility_Style_Btn_Update_260x70") as Style;
                        Str_ToolTip = DataCenter._Main.ToMultiStr("T_Utility_Update");
                        break;
                    // Any other status leaves Btn_Update's style as it is and gives it no
                    // accessible name.
                    default:
                        Str_ToolTip = "";
                        break;
                    }

                // Each accessible name is the component name, a space, then the localized text,
                // for example "X Open"; a blank translation leaves that button's name unset.
                if (!string.IsNullOrWhiteSpace(Str_ToolTip))
                    {
                    Str_ToolTip = _Component + " " + Str_ToolTip;
                    Btn_Update.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, Str_ToolTip);
                    }

                Str_ToolTip = DataCenter._Main.ToMultiStr("T_Utility_Instructions");
                if (!string.IsNullOrWhiteSpace(Str_ToolTip))
                    {
                    Str_ToolTip = _Component + " " + Str_ToolTip;
                    Btn_Instructions.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, Str_ToolTip);
                    }

                Str_ToolTip = DataCenter._Main.ToMultiStr("T_Utility_Uninstall");
                if (!string.IsNullOrWhiteSpace(Str_ToolTip))
                    {
                    Str_ToolTip = _Component + " " + Str_ToolTip;
                    Btn_Uninstall.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, Str_ToolTip);
                    }

                Str_ToolTip = DataCenter._Main.ToMultiStr("T_Utility_Menu");
                if (!string.IsNullOrWhiteSpace(Str_ToolTip))
                    {
                    Str_ToolTip = _Component + " " + Str_ToolTip;
                    Btn_Menu.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, Str_ToolTip);
                    }

                Str_ToolTip = DataCenter._Main.ToMultiStr("T_Utility_Cancel");
                if (!string.IsNullOrWhiteSpace(Str_ToolTip))
                    {
                    Str_ToolTip = _Component + " " + Str_ToolTip;
                    Btn_Cancel.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, Str_ToolTip);
                    }
                }
            catch (Exception Ex)
                {
                // Logs the current indexes and every package's Component, so a mismatch between
                // _Index and the shared list can be seen in the log.
                CS_CommonAPI.C_Log.Print("PackageItem Exception : " + Ex.Message);
                CS_CommonAPI.C_Log.Print(string.Format("Cur Index : {0}, PackageIndex : {1}, Component : {2}", _Index, _PackageIndex, _Component));
                CS_CommonAPI.C_Log.Print("Package Count : " + DataCenter.PackageData.DefinePackage.Count);
                for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
                    {
                    CS_CommonAPI.C_Log.Print(string.Format("PackageData [{0}]: {1}", i, DataCenter.PackageData.DefinePackage[i].Component));
                    }
                }
            }

        /// <summary>
        /// 按下 Open 或 Install/Update Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Update_Click(object sender, RoutedEventArgs e)
            {
            if (DataCenter.PackageData != null)
                {
                if (DataCenter.PackageData.DefinePackage[_Index] != null)
                    {
                    // Installed opens the module; NoInstalled and Outdated both queue the package
                    // as WaitingUpdate; other statuses do nothing here, but the
                    // UpdateAll/InstallAll check below still runs.
                    switch (DataCenter.PackageData.DefinePackage[_Index].InstallStatus)
                        {
                        case CS_CommonAPI.Enum_InstallStatus.Installed: // 開啟
                            {
                            // Encoding.ASCII turns any non-ASCII character into '?', so the
                            // component name is sent as one byte per character.
                            byte[] Subtilvalues = System.Text.Encoding.ASCII.GetBytes(_Component);
                            // Array.Resize keeps the existing elements up to the new length, so
                            // the first 8 bytes of the shared command stay and the name fills the
                            // rest; a 5-character name gives a 13-byte array.
                            System.Array.Resize(ref DataCenter.CMD_ReloadComponent, 8 + Subtilvalues.Length);
                            System.Array.Copy(Subtilvalues, 0, DataCenter.CMD_ReloadComponent, 8, Subtilvalues.Length);

                            CS_CommonAPI.C_Log.Print("Open module : " + _Component + ".");

                            // The shared CMD_ReloadComponent array is changed in place, so it
                            // carries this row's name until the next open rebuilds it.
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ReloadComponent);
                            }
                            break;
                        case CS_CommonAPI.Enum_InstallStatus.NoInstalled:
                        case CS_CommonAPI.Enum_InstallStatus.Outdated:
                            {
                            (this.DataContext as BS_PackageItem).BtnUpdateVisibility = Visibility.Collapsed;
                            (this.DataContext as BS_PackageItem).StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                            (this.DataContext as BS_PackageItem).StatusStrVisibility = Visibility.Visible;
                            (this.DataContext as BS_PackageItem).BarStatus = 0;
                            (this.DataContext as BS_PackageItem).ProgressBarVisibility = Visibility.Visible;
                            (this.DataContext as BS_PackageItem).MenuVisibility = Visibility.Collapsed;
                            (this.DataContext as BS_PackageItem).CancelVisibility = Visibility.Visible;
                            // The entry is marked before ProcessAPIData is called, which lets that
                            // call see this package as queued with zero progress.
                            DataCenter.PackageData.DefinePackage[_Index].ProgressStatus = CS_CommonAPI.Enum_ProgressStatus.WaitingUpdate;
                            DataCenter.PackageData.DefinePackage[_Index].ProgressRate = 0;
                            DataCenter._MainUI.ProcessAPIData();
                            }
                            break;
                        default:
                            break;
                        }
                    }
                }

            // 當所有更新或安裝進度為等待或安裝完成時，更新 UpdateAll 和 InstallAll 按鈕是否該隱藏
            bool Bln_IsWaitingUpdate = false;
            bool Bln_IsWaitingInstall = false;
            // After this click, hides UpdateAll when no Outdated package is still idle
            // (NoProgress), and InstallAll when no NoInstalled package is idle; for example, if
            // the only Outdated package was just set to WaitingUpdate, UpdateAll is collapsed.
            for (int i = 0; i < DataCenter.PackageData.DefinePackage.Count; i++)
                {
                if ((DataCenter.PackageData.DefinePackage[i].InstallStatus == CS_CommonAPI.Enum_InstallStatus.Outdated) && (DataCenter.PackageData.DefinePackage[i].ProgressStatus == CS_CommonAPI.Enum_ProgressStatus.NoProgress))
                    {
                    Bln_IsWaitingUpdate = true;
                    }
                else if ((DataCenter.PackageData.DefinePackage[i].InstallStatus == CS_CommonAPI.Enum_InstallStatus.NoInstalled) && (DataCenter.PackageData.DefinePackage[i].ProgressStatus == CS_CommonAPI.Enum_ProgressStatus.NoProgress))
                    {
                    Bln_IsWaitingInstall = true;
                    }
                }

            if (!Bln_IsWaitingUpdate && DataCenter._MainUI.Btn_UpdateAll != null)
                {
                DataCenter._MainUI.Btn_UpdateAll.Visibility = Visibility.Collapsed;
                }

            if (!Bln_IsWaitingInstall && DataCenter._MainUI.Btn_InstallAll != null)
                {
                DataCenter._MainUI.Btn_InstallAll.Visibility = Visibility.Collapsed;
                }
            }

        /// <summary>
        /// 按下 ... Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Menu_Click(object sender, RoutedEventArgs e)
            {
            // Records the open popup in the shared DataCenter.Popup_Menu; the Instructions and
            // Uninstall handlers reset it to null when they close the popup.
            DataCenter.Popup_Menu = Popup_Menu;
            Popup_Menu.IsOpen = true;
            }

        /// <summary>
        /// 按下 X Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
            {
            // Restoring the Install/Update button applies to packages that are not installed or
            // are outdated. An installed package gets its Open button back.
            CS_CommonAPI.Enum_InstallStatus Enum_InstalStatus = DataCenter.PackageData.DefinePackage[_Index].InstallStatus;
            // Install statuses outside these three leave BtnUpdateVisibility unchanged.
            switch (Enum_InstalStatus)
                {
                case CS_CommonAPI.Enum_InstallStatus.Installed:
                case CS_CommonAPI.Enum_InstallStatus.NoInstalled:
                case CS_CommonAPI.Enum_InstallStatus.Outdated:
                    (this.DataContext as BS_PackageItem).BtnUpdateVisibility = Visibility.Visible;
                    break;
                }
            (this.DataContext as BS_PackageItem).CancelVisibility = Visibility.Collapsed;
            (this.DataContext as BS_PackageItem).ProgressBarVisibility = Visibility.Collapsed;
            (this.DataContext as BS_PackageItem).MenuVisibility = ((Btn_Instructions.Visibility == Visibility.Visible) || (Btn_Uninstall.Visibility == Visibility.Visible)) ? Visibility.Visible : Visibility.Collapsed;

            CS_CommonAPI.Enum_ProgressStatus Enum_ProgressStatus = DataCenter.PackageData.DefinePackage[_Index].ProgressStatus;
            // A queued request is simply dropped back to NoProgress without calling
            // ProcessAPIData, whereas an update in progress is marked CancelUpdate and handed to
            // ProcessAPIData; any other progress state changes only the visibilities above.
            switch (Enum_ProgressStatus)
                {
                case CS_CommonAPI.Enum_ProgressStatus.WaitingUpdate:    // 等待 Update
                case CS_CommonAPI.Enum_ProgressStatus.WaitingInstall:
                case CS_CommonAPI.Enum_ProgressStatus.WaitingUninstall: // 等待 Uninstall
                    {
                    (this.DataContext as BS_PackageItem).StatusStr = "";
                    (this.DataContext as BS_PackageItem).StatusStrVisibility = Visibility.Collapsed;
                    DataCenter.PackageData.DefinePackage[_Index].ProgressStatus = CS_CommonAPI.Enum_ProgressStatus.NoProgress;
                    }
                    break;
                case CS_CommonAPI.Enum_ProgressStatus.Updating: // 正在進行 Update
                    {
                    (this.DataContext as BS_PackageItem).StatusStr = DataCenter._Main.ToMultiStr("T_Utility_Canceling");
                    (this.DataContext as BS_PackageItem).StatusStrVisibility = Visibility.Visible;
                    DataCenter.PackageData.DefinePackage[_Index].ProgressStatus = CS_CommonAPI.Enum_ProgressStatus.CancelUpdate;
                    DataCenter.PackageData.DefinePackage[_Index].ProgressRate = 0;
                    DataCenter._MainUI.ProcessAPIData();
                    }
                    break;
                }
            }

        // 點按 Instructions Button
        private void Btn_Instructions_Click(object sender, RoutedEventArgs e)
            {
            DataCenter.Popup_Menu = null;
            Popup_Menu.IsOpen = false;

            if (DataCenter._Main.IsChinaDisplay())
                {
                // LaunchUriAsync is not awaited, so the handler returns at once; the Uri
                // constructor throws if the stored URL is not an absolute URI.
                Windows.System.Launcher.LaunchUriAsync(new Uri(DataCenter.PackageData.DefinePackage[_Index].InstructionURL_2));
                }
            else
                {
                Windows.System.Launcher.LaunchUriAsync(new Uri(DataCenter.PackageData.DefinePackage[_Index].InstructionURL));
                }
            }

        // 點按 Uninstall Button
        private void Btn_Uninstall_Click(object sender, RoutedEventArgs e)
            {
            // The popup is closed before the request is queued, so the menu leaves the screen
            // together with the menu button.
            DataCenter.Popup_Menu = null;
            Popup_Menu.IsOpen = false;

            (this.DataContext as BS_PackageItem).BtnUpdateVisibility = Visibility.Collapsed;
            (this.DataContext as BS_PackageItem).StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitUninstall");
            (this.DataContext as BS_PackageItem).StatusStrVisibility = Visibility.Visible;
            (this.DataContext as BS_PackageItem).BarStatus = 0;
            (this.DataContext as BS_PackageItem).ProgressBarVisibility = Visibility.Visible;
            (this.DataContext as BS_PackageItem).MenuVisibility = Visibility.Collapsed;
            // Same queueing pattern as the install/update path, but with WaitingUninstall and
            // without showing the Cancel button.
            DataCenter.PackageData.DefinePackage[_Index].ProgressStatus = CS_CommonAPI.Enum_ProgressStatus.WaitingUninstall;
            DataCenter.PackageData.DefinePackage[_Index].ProgressRate = 0;
            DataCenter._MainUI.ProcessAPIData();
            }

        /// <summary>
        /// Popup_Menu 失去注視
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Popup_Menu_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
            {
            // The thread is kept in shared DataCenter state, so a new one is started only when
            // none exists or the previous one is not reported as Running.
            if (DataCenter.Thread_PopMenu == null || (DataCenter.Thread_PopMenu != null && DataCenter.Thread_PopMenu.ThreadState != System.Threading.ThreadState.Running))
                {
                DataCenter.Thread_PopMenu = new System.Threading.Thread(T_PopMenu);
                DataCenter.Thread_PopMenu.Start();
                }
            }

        /// <summary>
        /// 因為不知道為什麼MouseEvent執行順序比 Dispatcher 快，因此先暫停0.3秒，再讓 Dispatcher 進行
        /// </summary>
        private void T_PopMenu()
            {
            // The condition never becomes true, so this simply waits out the 300 ms timeout on the
            // worker thread.
            System.Threading.SpinWait.SpinUntil(() => false, 300);

            // WPF controls may only be touched from their own UI thread, so the focus change is
            // marshalled through the main UI's Dispatcher; Invoke blocks this thread until it is
            // done.
            DataCenter._MainUI.Dispatcher.Invoke(
            new System.Action(() =>
            {
                DataCenter._MainUI.ScrollViewer_Content.Focus();
            }
            ));
            }

        // Popup_Menu 進行 Focus/LostFocus 控制
        private void ChangeFocusHandler(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
            {
            // Cycles focus between the two menu entries and keeps the focused one's name in
            // Popup_Menu.Tag: starting from "", focus goes to Instructions, then Uninstall, then
            // back to Instructions. When Instructions is hidden, Uninstall gets focus every time.
            if (sender.Equals(Popup_Menu))
                {
                switch (Popup_Menu.Tag)
                    {
                    case "Btn_Instructions":
                        Btn_Uninstall.Focus();
                        Popup_Menu.Tag = "Btn_Uninstall";
                        break;

                    case "":
                    case "Btn_Uninstall":
                    // A null or unknown Tag takes this branch too, so cycling always starts from
                    // Instructions when it is visible.
                    default:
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
                }
            }

        // Popup_Menu 失去 Focus
        private void ClearFocusHandler(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
            {
            // Resetting Tag to "" makes the next ChangeFocusHandler start over at Instructions;
            // focus then goes back to the main content scroll viewer.
            Popup_Menu.IsOpen = false;
            Popup_Menu.Tag = "";
            DataCenter._MainUI.ScrollViewer_Content.Focus();
            }
        }
}
