/*
 * Drives the folder-creation dialog, the import preview, the macro editor popup and a few input
 * helpers of the main user control. A new folder gets a collision-free name, and its first profile
 * gets one default macro per mouse button before everything is saved and a list item is added. The
 * macro editor uses MacroItemTemp_List as a scratch list: recording installs low-level keyboard
 * and mouse hooks and sets IsEdit, and IsEdit makes the close button ask before discarding. Apply
 * and Reset find the stored profile in Liberator_Folder_List_D1 by CurrentFolder.FolderID and
 * CurrentProfile.ProfileID, write the edited button's name, steps and icon, save all folders and
 * replace CurrentProfile with a DeepCopy of the stored profile. Shared state includes IsEdit,
 * MacroItemTemp_List, currentEditbutton (1 Left, 2 Middle, 3 Right) and CurrentChooseIcon.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Threading;
using Newtonsoft.Json;
using CS_CommonAPI;
using System.Runtime.Serialization.Json;
using System.Drawing.Imaging;
using Color = System.Windows.Media.Color;
using Application = System.Windows.Application;
using System.Windows.Shell;


using static UC_Liberator.FolderFileData;
using static UC_Liberator.DataCenter;
using System.Windows.Documents;
using System.Windows.Interop;

namespace UC_Liberator
{
    /// <summary>
    /// MainUI.xaml 的互動邏輯
    /// </summary>
    public partial class MainUI : UserControl
    {
        #region 新增資料夾
        /// <summary>
        /// 新增資料夾頁面 套用按鈕 點擊事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddNewFolder_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Creates a folder from the add-folder page: it picks a name that matches no
            // FolderName in Liberator_Folder_List_D1, fills the folder's first profile with
            // defaults, saves, then adds a list-view item and resets the add, import and edit
            // pages. Any exception is logged and skips the page reset.
            try
            {
                Liberator_Folder liberator_Folder;
                Liberator_Profile liberator_Profile;
                // A blank or whitespace-only name falls back to the localized T_Liberator_Folder
                // text plus the smallest free "(n)" suffix, counting up from 1.
                if (string.IsNullOrEmpty(AddNewFolder_FolderName.Text) || string.IsNullOrWhiteSpace(AddNewFolder_FolderName.Text))
                {
                    // Example: if "X(1)" and "X(2)" exist, where X is the localized text, the loop
                    // stops at count 3 and the folder becomes "X(3)". The unsuffixed base name is
                    // never produced in this branch.
                    var count = 1;
                    while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == (string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")").Any())
                    {
                        count++;
                    }
                    liberator_Folder = AddnewFolder((string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")", false);
                }
                else
                {
                    // A typed name is kept as it is when unused. Only an exact, case-sensitive
                    // match adds a suffix, so if "Work" and "Work(1)" both exist, the result is
                    // "Work(2)".
                    if (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == AddNewFolder_FolderName.Text).Any())
                    {
                        var count = 1;
                        // Each probe rebuilds the candidate from the current text, so the suffix
                        // always goes on the typed name and is never stacked on an existing
                        // suffix.
                        while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == AddNewFolder_FolderName.Text + "(" + count.ToString() + ")").Any())
                        {
                            count++;
                        }
                        liberator_Folder = AddnewFolder(AddNewFolder_FolderName.Text + "(" + count.ToString() + ")", false);
                    }
                    else
                    {
                        liberator_Folder = AddnewFolder(AddNewFolder_FolderName.Text, false);
                    }
                }
                // This profile object only gets an ID and a name inside the loop. The button
                // defaults below are written to the folder's existing first profile, not to this
                // object.
                liberator_Profile = new Liberator_Profile();
                // The new folder is looked up again by FolderID in the shared list. If no entry
                // matches, nothing is configured or saved, but the list item is still added below.
                foreach (Liberator_Folder fitem in DataCenter.Liberator_Folder_List_D1)
                {
                    if (fitem.FolderID == liberator_Folder.FolderID)
                    {
                        if (liberator_Profile.ProfileID == Guid.Empty)
                            liberator_Profile.SetProfile_NewID();
                        if (string.IsNullOrEmpty(liberator_Profile.ProfileName))
                            liberator_Profile.SetProfile_ProfileName((string)DataCenter._MainUI.TryFindResource("T_Liberator_Profile"));
                        // The link is set only when the link text block holds non-blank text, so
                        // an empty link box leaves the folder's link as AddnewFolder made it.
                        if (!string.IsNullOrWhiteSpace(LinkPath_Textblock.Text) && !string.IsNullOrEmpty(LinkPath_Textblock.Text))
                            liberator_Folder.SetFolder_Link(LinkPath_Textblock.Text);

                        // ProfileList[0] must exist. An empty list throws here, the catch logs it,
                        // and the dialog is not reset. Each button gets its localized name, one
                        // default macro appended to its list (the list is created when null) and
                        // its default icon.
                        fitem.ProfileList[0].LeftButtonName = (string)DataCenter._MainUI.TryFindResource("T_Liberator_LButton");
                        if (fitem.ProfileList[0].LeftButtonMacro == null)
                            fitem.ProfileList[0].LeftButtonMacro = new List<Liberator_MacroItem>();
                        fitem.ProfileList[0].LeftButtonMacro.Add(AddDefaultMacro(EnumButtonType.Left));
                        fitem.ProfileList[0].LeftButtonIcon = Liberator_Profile.SetDefaultIcon("Left");

                        fitem.ProfileList[0].RightButtonName = (string)DataCenter._MainUI.TryFindResource("T_Liberator_RButton");
                        if (fitem.ProfileList[0].RightButtonMacro == null)
                            fitem.ProfileList[0].RightButtonMacro = new List<Liberator_MacroItem>();
                        fitem.ProfileList[0].RightButtonMacro.Add(AddDefaultMacro(EnumButtonType.Right));
                        fitem.ProfileList[0].RightButtonIcon = Liberator_Profile.SetDefaultIcon("Right");

                        fitem.ProfileList[0].MiddleButtonName = (string)DataCenter._MainUI.TryFindResource("T_Liberator_MButton");
                        if (fitem.ProfileList[0].MiddleButtonMacro == null)
                            fitem.ProfileList[0].MiddleButtonMacro = new List<Liberator_MacroItem>();
                        fitem.ProfileList[0].MiddleButtonMacro.Add(AddDefaultMacro(EnumButtonType.Middle));
                        fitem.ProfileList[0].MiddleButtonIcon = Liberator_Profile.SetDefaultIcon("Middle");

                        // DeviceApply starts false. All folders are saved once, and the loop
                        // breaks at the first ID match.
                        fitem.ProfileList[0].DeviceApply = false;
                        SaveAllFolder();
                        break;
                    }
                }
                // Dispatcher.Invoke runs the list and page updates on the UI thread. The icon and
                // link fields of all three folder pages are cleared so each page next opens empty.
                this.Dispatcher.Invoke(() =>
                {
                    FolderListItem tempfolder = CreateNewFolderListViewItem(liberator_Folder);
                    Profile_ListView.Items.Add(tempfolder);

                    AddNewFolder_Canvas.Visibility = Visibility.Collapsed;
                    AddNewFolder_AppIcon.Source = null;
                    ImportFolder_AppIcon.Source = null;
                    EditFolder_AppIcon.Source = null;
                    LinkPath_Textblock.Text = "";
                    ImportFolder_LinkPath_Textblock.Text = "";
                    EditFolder_LinkPath_Textblock.Text = "";

                });
            }
            catch (Exception ex)
            {
                EX_Log.Print($"AddNewFolder_ApplyButton_Click", ex);
            }
        }
        /// <summary>
        /// Builds one macro step for a mouse-button default. The preset values at the top apply to
        /// every case. The Left, Middle and Right cases overwrite Page, Key_1, Key_2, Delay and
        /// KeyString, and they differ from each other only in Key_2 (1, 3 and 2) and KeyString. Any
        /// other enum value returns the preset item with Delay 1 and KeyString unassigned. Each
        /// call returns a new object, so a caller that adds results to two lists gets two
        /// independent items.
        /// </summary>
        private Liberator_MacroItem AddDefaultMacro(EnumButtonType enumButtonType)
        {
            Liberator_MacroItem liberator_MacroItem = new Liberator_MacroItem();
            try
            {
                liberator_MacroItem.Index = 0;
                liberator_MacroItem.Step = 1;
                liberator_MacroItem.KeyType = 1;
                liberator_MacroItem.Delay = 1;
                liberator_MacroItem.Duration = 1;
                liberator_MacroItem.Execution = 1;
                switch (enumButtonType)
                {
                    case EnumButtonType.Left:
                        liberator_MacroItem.Page = 2;
                        liberator_MacroItem.Key_1 = 9;
                        liberator_MacroItem.Key_2 = 1;
                        liberator_MacroItem.Index = 0;
                        liberator_MacroItem.Step = 1;
                        liberator_MacroItem.Delay = 100;
                        liberator_MacroItem.Duration = 1;
                        liberator_MacroItem.Execution = 1;
                        liberator_MacroItem.KeyString = "Left Button";
                        break;
                    case EnumButtonType.Middle:
                        liberator_MacroItem.Page = 2;
                        liberator_MacroItem.Key_1 = 9;
                        liberator_MacroItem.Key_2 = 3;
                        liberator_MacroItem.Index = 0;
                        liberator_MacroItem.Step = 1;
                        liberator_MacroItem.Delay = 100;
                        liberator_MacroItem.Duration = 1;
                        liberator_MacroItem.Execution = 1;
                        liberator_MacroItem.KeyString = "Middle Button";
                        break;
                    case EnumButtonType.Right:
                        liberator_MacroItem.Page = 2;
                        liberator_MacroItem.Key_1 = 9;
                        liberator_MacroItem.Key_2 = 2;
                        liberator_MacroItem.Index = 0;
                        liberator_MacroItem.Step = 1;
                        liberator_MacroItem.Delay = 100;
                        liberator_MacroItem.Duration = 1;
                        liberator_MacroItem.Execution = 1;
                        liberator_MacroItem.KeyString = "Right Button";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print($"AddDefaultMacro", ex);
            }

            return liberator_MacroItem;
        }
        /// <summary>
        /// 匯入資料夾頁面 設定列表物件內容
        /// </summary>
        /// <param name="liberator_Folder"></param>
        private void SetContenttoImportFolderPage(Liberator_Folder liberator_Folder)
        {
            // Rebuilds the import preview. The panel is cleared first so repeated calls never
            // stack entries. Each profile then adds a name block with a 30-unit top gap, followed
            // by its content block, both 1140 wide.
            try
            {
                ImportFolder_content_Panel.Children.Clear();
                // A null ProfileList leaves the panel empty. A missing style key makes
                // TryFindResource return null, which leaves the TextBlock with its default look.
                if (liberator_Folder.ProfileList != null)
                {
                    foreach (Liberator_Profile profile in liberator_Folder.ProfileList)
                    {
                        TextBlock tempProfileName_Textblock = new TextBlock();
                        tempProfileName_Textblock.Text = profile.ProfileName;
                        tempProfileName_Textblock.Style = (Style)TryFindResource("Liberator_Style_Pop_ImportFolder_Content_ProfileName_Textblock");
                        tempProfileName_Textblock.Margin = new Thickness(0, 30, 0, 0);
                        tempProfileName_Textblock.Width = 1140;
                        ImportFolder_content_Panel.Children.Add(tempProfileName_Textblock);

                        TextBlock tempContent_Textblock = new TextBlock();
                        tempContent_Textblock.Text = profile.Content;
                        tempContent_Textblock.Style = (Style)TryFindResource("Liberator_Style_Pop_ImportFolder_Content_ProfileContent_Textblock");
                        tempContent_Textblock.Margin = new Thickness(0, 0, 0, 0);
                        tempContent_Textblock.Width = 1140;
                        ImportFolder_content_Panel.Children.Add(tempContent_Textblock);

                    }
                }

            }
            catch (Exception ex)
            {
                EX_Log.Print($"SetContenttoImportFolderPage", ex);
            }
        }
        #endregion

        #region 巨集
        /// <summary>
        /// 巨集 Icon 區 滑鼠經過事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pop_Macro_Edit_IconEdit_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover swaps the icon border to the edit background, and MouseLeave restores the
            // normal one. A missing resource key casts to null and leaves Background null.
            Pop_Macro_Edit_IconBorder.Background = (SolidColorBrush)TryFindResource("Liberator_Color_PopMacroEdit_Icon_BG_Edit");
        }

        /// <summary>
        /// 巨集 Icon 區 滑鼠離開事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pop_Macro_Edit_IconEdit_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Pop_Macro_Edit_IconBorder.Background = (SolidColorBrush)TryFindResource("Liberator_Color_PopMacroEdit_Icon_BG");

        }

        /// <summary>
        /// 巨集設定頁面 MOD 切換 專家模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pop_Macro_Edit_mod_Checked(object sender, RoutedEventArgs e)
        {
            // Checked shows the expert grid and Unchecked shows the easy grid, so exactly one view
            // is visible after either event. Both grids are given the same ItemsSource elsewhere
            // in this file.
            Pop_Macro_Edit_EasyMode.Visibility = Visibility.Collapsed;
            Pop_Macro_Edit_ExpertMode.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 巨集設定頁面 MOD 切換 一般模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pop_Macro_Edit_mod_Unchecked(object sender, RoutedEventArgs e)
        {
            Pop_Macro_Edit_EasyMode.Visibility = Visibility.Visible;
            Pop_Macro_Edit_ExpertMode.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 巨集設定頁面 關閉按鈕 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pop_Macro_Edit_CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // IsEdit is set when recording starts and is not cleared when recording stops. After
            // any recording, the close button therefore shows the warning instead of closing. Only
            // the warning's OK and MacroEdit_ApplyButton_Click reset IsEdit.
            if (!IsEdit)
            {
                Pop_Macro_Edit_Canvas.Visibility = Visibility.Collapsed;
                Right_Button.IsChecked = false;
                Left_Button.IsChecked = false;
                Mid_Button.IsChecked = false;
            }
            else
            {
                Pop_Macro_Edit_Wraning.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 巨集設定頁面 錄製鍵盤滑鼠警告 取消錄製
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pop_Macro_Edit_WraningCancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel only hides the warning, leaving the popup open with IsEdit and the recorded
            // steps intact.
            Pop_Macro_Edit_Wraning.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 巨集設定頁面 錄製鍵盤滑鼠警告 略過
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pop_Macro_Edit_WraningOKButton_Click(object sender, RoutedEventArgs e)
        {
            // OK discards the recording: IsEdit is reset and MacroItemTemp_List is emptied before
            // the popup closes. The recorded steps reach a profile only through Apply.
            IsEdit = false;
            MacroItemTemp_List.Clear();
            Pop_Macro_Edit_Canvas.Visibility = Visibility.Collapsed;
            Pop_Macro_Edit_Wraning.Visibility = Visibility.Collapsed;
            Right_Button.IsChecked = false;
            Left_Button.IsChecked = false;
            Mid_Button.IsChecked = false;
        }

        /// <summary>
        /// 巨集設定頁面 錄製勾選
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pop_Macro_Edit_Record_Checked(object sender, RoutedEventArgs e)
        {
            // While recording, every control that could close, reorder, delete, reset or apply is
            // disabled and Cover_Border is shown. The list can only change through the hooks until
            // Unchecked re-enables them.
            MacroEdit_DefaultButton.IsEnabled = false;
            Pop_Macro_Edit_mod.IsEnabled = false;
            Pop_Macro_Edit_IconEdit_Button.IsEnabled = false;
            Pop_Macro_Edit_CloseButton.IsEnabled = false;
            Pop_Macro_Edit_Downline.IsEnabled = false;
            Pop_Macro_Edit_Upline.IsEnabled = false;
            Pop_Macro_Edit_Delete.IsEnabled = false;
            MacroEdit_ApplyButton.IsEnabled = false;
            Cover_Border.Visibility = Visibility.Visible;
            IsEdit = true;
            MacroItemTemp_List.Clear();
            // The name of the current process's main module gives the module handle passed to
            // SetWindowsHookEx. The Process and ProcessModule are disposed once both hooks are
            // set.
            using (Process curProcess = Process.GetCurrentProcess())
            using (ProcessModule curModule = curProcess.MainModule)
            {
                MacroItemTemp_List.Clear();

                // ItemsSource is set to null before Items.Clear because WPF throws when Items is
                // modified while ItemsSource is in use. Both grids are then bound to the same
                // emptied MacroItemTemp_List, so both views read the same recorded steps.
                Macro_Data_easymode.ItemsSource = null;
                Macro_Data_easymode.Items.Clear();
                Macro_Data_expertmode.ItemsSource = null;
                Macro_Data_expertmode.Items.Clear();
                Macro_Data_easymode.ItemsSource = MacroItemTemp_List;
                Macro_Data_expertmode.ItemsSource = MacroItemTemp_List;
                // The delegates are kept in static fields so they stay reachable while Windows
                // calls them. A delegate passed only to native code can be collected by the
                // garbage collector.
                Hook_Class.m_KbdHookProc = new Hook_Class.HookProc(Hook_Class.KeyboardHookProc);
                Hook_Class.m_MsHookProc = new Hook_Class.HookProc(Hook_Class.MouseHookProc);
                // WH_KEYBOARD_LL and WH_MOUSE_LL with thread id 0 hook input for the whole
                // desktop, not just this window. The returned handles are stored so Unchecked can
                // remove both hooks.
                Hook_Class.m_KbdHookHandle = Hook_Class.SetWindowsHookEx(Hook_Class.WH_KEYBOARD_LL,
                                               Hook_Class.m_KbdHookProc,
                                               Hook_Class.GetModuleHandle(curModule.ModuleName), 0);
                Hook_Class.m_MsHookHandle = Hook_Class.SetWindowsHookEx(Hook_Class.WH_MOUSE_LL,
                                               Hook_Class.m_MsHookProc,
                                               Hook_Class.GetModuleHandle(curModule.ModuleName), 0);
            }
            Macro_Data_easymode.Focus();
        }

        /// <summary>
        /// 巨集設定頁面 取消錄製勾選
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pop_Macro_Edit_Record_Unchecked(object sender, RoutedEventArgs e)
        {
            // Both hooks are removed and their handles zeroed first, so no more input arrives
            // while the editor is restored.
            Hook_Class.UnhookWindowsHookEx(Hook_Class.m_KbdHookHandle);
            Hook_Class.m_KbdHookHandle = 0;
            Hook_Class.UnhookWindowsHookEx(Hook_Class.m_MsHookHandle);
            Hook_Class.m_MsHookHandle = 0;
            // The first row is selected only when the recording produced rows, since an empty grid
            // has no row 0.
            if (Macro_Data_easymode.Items.Count > 0)
            {
                Macro_Data_easymode.SelectedIndex = 0;
            }
            if (Macro_Data_expertmode.Items.Count > 0)
            {
                Macro_Data_expertmode.SelectedIndex = 0;
            }

            // Re-enables every control disabled when recording began, plus both grids, scrolls
            // both views to the top and hides the cover. IsEdit stays true, so the recording still
            // counts as unsaved for the close button.
            MacroEdit_DefaultButton.IsEnabled = true;
            Pop_Macro_Edit_mod.IsEnabled = true;
            Pop_Macro_Edit_IconEdit_Button.IsEnabled = true;
            Pop_Macro_Edit_CloseButton.IsEnabled = true;
            Pop_Macro_Edit_Downline.IsEnabled = true;
            Pop_Macro_Edit_Upline.IsEnabled = true;
            Pop_Macro_Edit_Delete.IsEnabled = true;
            MacroEdit_ApplyButton.IsEnabled = true;
            Macro_Data_easymode.IsEnabled = true;
            Macro_Data_expertmode.IsEnabled = true;
            DataCenter._MainUI.Macro_Data_easymode_ScrollViewer.ScrollToHome();
            DataCenter._MainUI.Macro_Data_Expertmode_ScrollViewer.ScrollToHome();
            Cover_Border.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 巨集設定 重製為預設值按鈕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MacroEdit_DefaultButton_Click(object sender, RoutedEventArgs e)
        {
            // Resets the edited button to one default macro, its localized name and its default
            // icon, writes that into the stored profile and saves at once, without closing the
            // popup. For a currentEditbutton other than 1, 2 or 3, both switches do nothing, but
            // times are still stamped, CurrentProfile is replaced and all folders are saved.
            try
            {

                switch (currentEditbutton)
                {
                    case 1:
                        // CurrentProfile's list gets one default item and MacroItemTemp_List gets
                        // a separate one. The grids are bound to the CurrentProfile list, and the
                        // temp list is what is handed to the stored profile below. The button's
                        // list on CurrentProfile must be non-null.
                        DataCenter.CurrentProfile.LeftButtonMacro.Clear();
                        DataCenter.CurrentProfile.LeftButtonMacro.Add(AddDefaultMacro(EnumButtonType.Left));
                        MacroItemTemp_List.Clear();
                        MacroItemTemp_List.Add(AddDefaultMacro(EnumButtonType.Left));
                        Macro_Data_easymode.ItemsSource = null;
                        Macro_Data_easymode.Items.Clear();
                        Macro_Data_easymode.ItemsSource = DataCenter.CurrentProfile.LeftButtonMacro;
                        Macro_Data_expertmode.ItemsSource = DataCenter.CurrentProfile.LeftButtonMacro;
                        Pop_Macro_Edit_Icon.Source = null;
                        // The name text block is set here because its text becomes the stored
                        // button name in the loop below.
                        Pop_Macro_Edit_MacroName_Textblock.Text = (string)this.TryFindResource("T_Liberator_LButton");

                        break;
                    case 2:
                        DataCenter.CurrentProfile.MiddleButtonMacro.Clear();
                        DataCenter.CurrentProfile.MiddleButtonMacro.Add(AddDefaultMacro(EnumButtonType.Middle));
                        MacroItemTemp_List.Clear();
                        MacroItemTemp_List.Add(AddDefaultMacro(EnumButtonType.Middle));
                        Macro_Data_easymode.ItemsSource = null;
                        Macro_Data_easymode.Items.Clear();
                        Macro_Data_easymode.ItemsSource = DataCenter.CurrentProfile.MiddleButtonMacro;
                        Macro_Data_expertmode.ItemsSource = DataCenter.CurrentProfile.MiddleButtonMacro;
                        Pop_Macro_Edit_Icon.Source = null;
                        Pop_Macro_Edit_MacroName_Textblock.Text = (string)this.TryFindResource("T_Liberator_MButton");
                        break;
                    case 3:
                        DataCenter.CurrentProfile.RightButtonMacro.Clear();
                        DataCenter.CurrentProfile.RightButtonMacro.Add(AddDefaultMacro(EnumButtonType.Right));
                        MacroItemTemp_List.Clear();
                        MacroItemTemp_List.Add(AddDefaultMacro(EnumButtonType.Right));
                        Macro_Data_easymode.ItemsSource = null;
                        Macro_Data_easymode.Items.Clear();
                        Macro_Data_easymode.ItemsSource = DataCenter.CurrentProfile.RightButtonMacro;
                        Macro_Data_expertmode.ItemsSource = DataCenter.CurrentProfile.RightButtonMacro;
                        Pop_Macro_Edit_Icon.Source = null;
                        Pop_Macro_Edit_MacroName_Textblock.Text = (string)this.TryFindResource("T_Liberator_RButton");

                        break;
                    default:
                        break;
                }
                // The stored profile is found by CurrentFolder.FolderID, then by
                // CurrentProfile.ProfileID. Both loops break on the first match, and a null
                // CurrentFolder or CurrentProfile throws and is logged.
                foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                {
                    if (folder.FolderID == DataCenter.CurrentFolder.FolderID)
                    {
                        foreach (Liberator_Profile profile in folder.ProfileList)
                        {
                            if (profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                            {
                                switch (currentEditbutton)
                                {
                                    case 1:
                                        profile.LeftButtonName = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        Left_Button.Content = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        // ToList passes a new list object, so clearing
                                        // MacroItemTemp_List later does not change the list handed
                                        // over. The items themselves are shared.
                                        profile.SetProfile_LeftMacroList(MacroItemTemp_List.ToList());
                                        // CurrentChooseIcon is set with the stored icon so a later
                                        // Apply keeps the default icon rather than one chosen
                                        // earlier. The tooltip is cleared instead of being read
                                        // from the icon's tags.
                                        CurrentChooseIcon = profile.LeftButtonIcon = Liberator_Profile.SetDefaultIcon("Left");
                                        LeftButton_Icon.Source = GetIconBitMap(profile.LeftButtonIcon.path);
                                        LeftButton_Icon.ToolTip = null;
                                        Pop_Macro_Edit_Icon.Source = GetIconBitMap(profile.LeftButtonIcon.path);
                                        break;
                                    case 2:
                                        profile.MiddleButtonName = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        Mid_Button.Content = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        profile.SetProfile_MiddleMacroList(MacroItemTemp_List.ToList());
                                        CurrentChooseIcon = profile.MiddleButtonIcon = Liberator_Profile.SetDefaultIcon("Middle");
                                        MidButton_Icon.Source = GetIconBitMap(profile.MiddleButtonIcon.path);
                                        MidButton_Icon.ToolTip = null;
                                        Pop_Macro_Edit_Icon.Source = GetIconBitMap(profile.MiddleButtonIcon.path);
                                        break;
                                    case 3:
                                        profile.RightButtonName = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        Right_Button.Content = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        profile.SetProfile_RightMacroList(MacroItemTemp_List.ToList());
                                        CurrentChooseIcon = profile.RightButtonIcon = Liberator_Profile.SetDefaultIcon("Right");
                                        RightButton_Icon.Source = GetIconBitMap(profile.RightButtonIcon.path);
                                        RightButton_Icon.ToolTip = null;
                                        Pop_Macro_Edit_Icon.Source = GetIconBitMap(profile.RightButtonIcon.path);
                                        break;
                                    default:
                                        break;
                                }
                                // Both timestamps are stored in UTC. CurrentProfile is then
                                // replaced by the object that FolderFileData.DeepCopy returns for
                                // the stored profile.
                                profile.Modifiedtime = DateTime.Now.ToUniversalTime();
                                folder.Modifiedtime = DateTime.Now.ToUniversalTime();
                                DataCenter.CurrentProfile = (Liberator_Profile)FolderFileData.DeepCopy(profile);
                                break;
                            }
                        }
                        break;
                    }
                }
                FolderFileData.SaveAllFolder();
                // A grid left without a selection after the rebinding is set to its first row.
                if(DataCenter._MainUI.Macro_Data_easymode.SelectedIndex==-1)
                    DataCenter._MainUI.Macro_Data_easymode.SelectedIndex = 0;
                if (DataCenter._MainUI.Macro_Data_expertmode.SelectedIndex == -1)
                    DataCenter._MainUI.Macro_Data_expertmode.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                EX_Log.Print("MacroEdit_DefaultButton_Click" + ex.ToString());
            }
        }

        /// <summary>
        /// 巨集設定 套用巨集，關閉視窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MacroEdit_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Writes the popup's name, the MacroItemTemp_List steps and CurrentChooseIcon into the
            // stored profile for the edited button, saves all folders, closes the popup and clears
            // IsEdit.
            try
            {
                bool isExchange = false;
                foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                {
                    if (folder.FolderID == DataCenter.CurrentFolder.FolderID)
                    {
                        foreach (Liberator_Profile profile in folder.ProfileList)
                        {
                            if (profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                            {
                                switch (currentEditbutton)
                                {
                                    case 1:
                                        profile.LeftButtonName = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        Left_Button.Content = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        profile.SetProfile_LeftMacroList(MacroItemTemp_List.ToList());
                                        // A null CurrentChooseIcon is still stored, but the button
                                        // image and tooltip keep their earlier values. Otherwise
                                        // the tooltip shows the icon's first tag, or is removed
                                        // when there are no tags. The middle and right cases
                                        // follow the same steps with their own controls.
                                        profile.LeftButtonIcon = CurrentChooseIcon;
                                        if (profile.LeftButtonIcon != null)
                                        {
                                            LeftButton_Icon.Source = GetIconBitMap(profile.LeftButtonIcon.path);
                                            if (profile.LeftButtonIcon.tag != null && profile.LeftButtonIcon.tag.Count > 0)
                                            {
                                                LeftButton_Icon.ToolTip = new System.Windows.Controls.ToolTip()
                                                {
                                                    Content = profile.LeftButtonIcon.tag.First().ToString()
                                                };
                                            }
                                            else
                                            {
                                                LeftButton_Icon.ToolTip = null;
                                            }
                                        }
                                        break;
                                    case 2:
                                        profile.MiddleButtonName = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        Mid_Button.Content = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        profile.SetProfile_MiddleMacroList(MacroItemTemp_List.ToList());
                                        profile.MiddleButtonIcon = CurrentChooseIcon;
                                        if (profile.MiddleButtonIcon != null)
                                        {
                                            MidButton_Icon.Source = GetIconBitMap(profile.MiddleButtonIcon.path);
                                            if (profile.MiddleButtonIcon.tag != null && profile.MiddleButtonIcon.tag.Count > 0)
                                            {
                                                MidButton_Icon.ToolTip = new System.Windows.Controls.ToolTip()
                                                {
                                                    Content = profile.MiddleButtonIcon.tag.First().ToString()
                                                };
                                            }
                                            else
                                            {
                                                MidButton_Icon.ToolTip = null;
                                            }
                                        }
                                        break;
                                    case 3:
                                        profile.RightButtonName = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        Right_Button.Content = Pop_Macro_Edit_MacroName_Textblock.Text;
                                        profile.SetProfile_RightMacroList(MacroItemTemp_List.ToList());
                                        profile.RightButtonIcon = CurrentChooseIcon;
                                        if (profile.RightButtonIcon != null)
                                        {
                                            RightButton_Icon.Source = GetIconBitMap(profile.RightButtonIcon.path);
                                            if (profile.RightButtonIcon.tag != null && profile.RightButtonIcon.tag.Count > 0)
                                            {
                                                RightButton_Icon.ToolTip = new System.Windows.Controls.ToolTip()
                                                {
                                                    Content = profile.RightButtonIcon.tag.First().ToString()
                                                };
                                            }
                                            else
                                            {
                                                RightButton_Icon.ToolTip = null;
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                profile.Modifiedtime = DateTime.Now.ToUniversalTime();
                                folder.Modifiedtime = DateTime.Now.ToUniversalTime();
                                DataCenter.CurrentProfile = (Liberator_Profile)FolderFileData.DeepCopy(profile);
                                //當前裝置使用的資料夾與選取資料夾相同，且設定檔也相同，將資料夾刷新。
                                if (DataCenter.Device_1.FolderUsedID == folder.FolderID && DataCenter.Device_1.profileData.ProfileID == profile.ProfileID)
                                {
                                    // Only a flag is set here. The refresh runs after
                                    // SaveAllFolder and the popup close, so ApplyButton_Click
                                    // starts only once the data is saved and the editor is closed.
                                    isExchange = true;
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
                FolderFileData.SaveAllFolder();
                Pop_Macro_Edit_Canvas.Visibility = Visibility.Collapsed;
                Right_Button.IsChecked = false;
                Left_Button.IsChecked = false;
                Mid_Button.IsChecked = false;
                IsEdit = false;
                if (isExchange)
                {
                    // The sender and RoutedEventArgs of this click are passed unchanged to the
                    // page's ApplyButton_Click handler.
                    ApplyButton_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print($"MacroEdit_ApplyButton_Click", ex);
            }
        }

        /// <summary>
        /// The custom caret element is shown only while the name box has focus, and LostFocus hides
        /// it again.
        /// </summary>
        private void MacroEditTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            MacroEditTextbox_Caret.Visibility = Visibility.Visible;
        }

        private void MacroEditTextbox_LostFocus(object sender, RoutedEventArgs e)
        {
            MacroEditTextbox_Caret.Visibility = Visibility.Collapsed;
        }

        private void MacroEditTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                EX_Log.Print("IconSearchTextbox_TextChanged", ex);
            }
        }

        /// <summary>
        /// Every selection change moves the custom caret to follow
        /// Pop_Macro_Edit_MacroName_Textblock, with both offsets zero.
        /// </summary>
        private void MacroEditTextbox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret(MacroEditTextbox_Caret, Pop_Macro_Edit_MacroName_Textblock, 0, 0);
        }
        #endregion

        #region 二合一連結
        /// <summary>
        ///連結文字 前往URL
        /// </summary>
        public string LinkUri
        {
            get { return _linkUri; }
            // OnPropertyChanged is raised only when the value differs, so assigning the same URL
            // again does not refresh bindings.
            set
            {
                if (_linkUri != value)
                {
                    _linkUri = value;
                    OnPropertyChanged("LinkUri");
                }
            }
        }

        /// <summary>
        ///連結文字 前往URL
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute true makes the OS open the URL with its default handler. Without it,
            // Process.Start would try to run the URL as an executable. Setting Handled stops the
            // navigation from being processed further.
            System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
        #endregion

        #region 匯入
        private void UI_ScanImage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The spinner follows UI_Popup_LoadImage's Visibility, not the changed value in e.
            // Collapsed stops, removes and drops the running storyboard and disables the image.
            // Visible starts Loading_SpinStoryboard on it. Hidden does neither. Exceptions, such
            // as a missing resource in FindResource, are ignored.
            try
            {
                // The storyboard null check stops a second Collapsed event from calling Stop when
                // nothing is running.
                if (UI_Popup_LoadImage.Visibility == Visibility.Collapsed && storyboard != null)
                {
                    storyboard.Stop((FrameworkElement)UI_ScanImage);
                    storyboard.Remove((FrameworkElement)UI_ScanImage);
                    storyboard = null;
                    UI_ScanImage.IsEnabled = false;
                }
                else if (UI_Popup_LoadImage.Visibility == Visibility.Visible)
                {
                    storyboard = (Storyboard)this.FindResource("Loading_SpinStoryboard");
                    storyboard.Begin((FrameworkElement)UI_ScanImage);
                    UI_ScanImage.IsEnabled = true;
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region 選擇 Icon
        private void IconSearchTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focus hides the hint brush by making the background transparent.
            IconSearchTextbox_Caret.Visibility = Visibility.Visible;
            IconSearchTextbox.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void IconSearchTextbox_LostFocus(object sender, RoutedEventArgs e)
        {
            IconSearchTextbox_Caret.Visibility = Visibility.Collapsed;
            // The hint comes back only for null or empty text, so a box holding only spaces shows
            // no hint.
            if (IconSearchTextbox.Text == "" || IconSearchTextbox.Text == null)
                IconSearchTextbox.Background = (VisualBrush)FindResource("Liberator_Style_SearchIcon_TextBox_HintText");
        }

        private void IconSearchTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The clear button is shown only when the text contains a non-whitespace
                // character. Empty or all-space text hides it.
                if (string.IsNullOrEmpty(IconSearchTextbox.Text) || string.IsNullOrWhiteSpace(IconSearchTextbox.Text))
                {
                    CleariconSearch_Button.Visibility = Visibility.Collapsed;
                }
                else
                {
                    CleariconSearch_Button.Visibility = Visibility.Visible;
                }

            }
            catch (Exception ex)
            {
                EX_Log.Print("IconSearchTextbox_TextChanged", ex);
            }
        }

        private void IconSearchTextbox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Uses the same caret tracking as the macro name box, for the icon search box, with
            // zero offsets.
            MoveCustomCaret(IconSearchTextbox_Caret, IconSearchTextbox, 0, 0);
        }
        #endregion
    }
}
