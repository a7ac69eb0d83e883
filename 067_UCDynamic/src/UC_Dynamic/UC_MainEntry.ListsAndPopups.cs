/*
 * Toggles visibility and enabled state for the main entry control's result view, search inputs,
 * filter combo boxes and popup message boxes, and holds static item, tag and watcher lists that
 * every instance shares. Several methods show the scan popup with a localized string and update
 * the file name text block of DataCenter.AnalyzePage; others hide it again. Two mirrored series of
 * small methods each hide one popup, and each series ends by showing its own new-image or
 * new-folder box. UI_Rebuild_ResuleView sorts DataBaseItemList before reloading the result view,
 * so the view follows the sorted order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Config;
using System.Drawing.Imaging;
using System.Security.Principal;
using VideoDisplayControl;
using Windows.Media.Editing;
using UC_Dynamic.Helper;
using RS_Framework;
using System.Management;
using static System.Net.Mime.MediaTypeNames;
using System.Windows.Interop;
using System.Windows.Automation;
using System.Runtime.InteropServices.WindowsRuntime;
using System.ComponentModel.Design;
using Windows.Storage;
using RS_Library;
using UC_Dynamic.src;
using Microsoft.WindowsAPICodePack.Shell;
using CS_CommonAPI;
using System.Windows.Automation.Peers;
using Windows.Graphics.Imaging;
using System.Diagnostics.Eventing;
using System.Runtime.CompilerServices;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Static, so one list is shared by every UC_MainEntry instance; UI_Rebuild_ResuleView
        /// sorts it in place.
        /// </summary>
        public static List<ResultItemUserControl> DataBaseItemList = new List<ResultItemUserControl>(); // 存放image物件
        public static List<string> FileNameList = new List<string>();
        public static List<ResultItemUserControl> ShowItemList = new List<ResultItemUserControl>();
        public static List<ResultItemUserControl> SearchresultList = new List<ResultItemUserControl>(); // search顯示的內容
        /// <summary>
        /// Holds TagSet entries, each pairing a tag name with a float Count.
        /// </summary>
        public static List<TagSet> TagSetlist = new List<TagSet>();
        /// <summary>
        /// Starts true and, being static, keeps its value across instances of the control.
        /// </summary>
        static bool FirstLoad = true;
        public static List<string> autoSuggestionList = new List<string>();
        /// <summary>
        /// 5242880 is 5 × 1024 × 1024.
        /// </summary>
        static private int Log_MaxSize = 5242880;
        static List<FileSystemWatcher> FolderWatcherList = new List<FileSystemWatcher>();
        /// <summary>
        /// Only registers automation properties through AddAutomationProperties.
        /// </summary>
        async void Page_Loaded()
        {
            AddAutomationProperties();
        }
        private async void UI_Rebuild_ResuleView()
        {
            // Sorting must come first so that the reload below reads the list in
            // ResultListControl's comparer order.
            DataBaseItemList.Sort(new ResultListControl());
            UI_ReLoad_ResuleView(null, false);
        }
        /// <summary>
        /// Shows the no-item icon, hides the result view and disables the search box and both
        /// search buttons; UIResultView_ColseImage reverses each of these five settings.
        /// </summary>
        private async void UIResultView_OpenImage()
        {

            UINOItemIcon.Visibility = Visibility.Visible;
            UIautoTextBox.IsEnabled = false;
            UIResultView.Visibility = Visibility.Hidden;
            UI_SearchTagBtn.IsEnabled = false;
            UIImageSearchButton.IsEnabled = false;
        }


        private async void UIResultView_ColseImage()
        {

            UINOItemIcon.Visibility = Visibility.Hidden;
            UIautoTextBox.IsEnabled = true;
            UIResultView.Visibility = Visibility.Visible;

            UI_SearchTagBtn.IsEnabled = true;
            UIImageSearchButton.IsEnabled = true;
        }

        private async void ResetSearch()
        {
            // Restores the arrow cursor, then moves all four filter combo boxes back to their
            // first entry.
            this.Cursor = Cursors.Arrow;
            UITypeFilterCombobox.SelectedIndex = 0;
            UISizeFilterCombobox.SelectedIndex = 0;
            UIColorFilterCombobox.SelectedIndex = 0;
            UIDateFilterCombobox.SelectedIndex = 0;

            // The folder combo box is emptied before FoldercheckboxAdd runs, so it starts from no
            // items.
            UI_FolderCombobox.Items.Clear();
            FoldercheckboxAdd();

        }

        /// <summary>
        /// Shows the scan popup with the analyzing-image text and sets AnalyzePage's file name to
        /// the loading-image text; FindResource throws if a key is missing.
        /// UI_Popup_NewFolderMessageBox_Loaded runs the same three steps.
        /// </summary>
        private void WatchdogThread()
        {
            UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
            UI_Popup_ScanImage.Visibility = Visibility.Visible;
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)FindResource("SIF_T_LoadingImage");
        }
        private void CreatedHandler()
        {
            // TryFindResource returns null for a missing key, so the text becomes null instead of
            // an exception being thrown.
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)TryFindResource("SIF_T_LoadingImage");
        }
        private void DeletedHandler()
        {
            // Clears the search box and lastSearch together so both hold the same empty value,
            // then hides the scan popup and both no-item icons.
            UIautoTextBox.Text = "";
            lastSearch = "";
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;
            UINOSearchItemIcon.Visibility = Visibility.Hidden;
            UINOItemIcon.Visibility = Visibility.Hidden;
        }
        private void ChangedHandler()
        {
            // Hides only the scan popup, as RenamedHandler does.
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;
        }


        void RenamedHandler()
        {
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;
        }

        private void UI_Popup_ImageRenameMessageBox_Loaded()
        {
            // The \n splits the warning into two lines, the second listing the characters;
            // UI_Popup_NewFolderYes_Btn_Click and UI_Popup_ImageRenameYes_Btn_Click set the same
            // text and popups.
            UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
            UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;

        }

        private void UI_Popup_NewFolderMessageBox_Loaded()
        {
            UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
            UI_Popup_ScanImage.Visibility = Visibility.Visible;
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)FindResource("SIF_T_LoadingImage");
        }


        private void UI_Popup_NewFolderCancel_Btn_Click()
        {
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;

        }

        private void UI_Popup_NewFolderYes_Btn_Click()
        {
            UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
            UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Unlike the new-folder Loaded method, this shows the scan popup but leaves AnalyzePage's
        /// file name text unchanged.
        /// </summary>
        private void UI_Popup_NewImageMessageBox_Loaded()
        {
            UI_ScanImageText.Text = (string)FindResource("SIF_T_AnalyingImage");
            UI_Popup_ScanImage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Uses TryFindResource, so a missing key leaves the text null rather than throwing.
        /// </summary>
        private void UI_Popup_NewImageYes_Btn_Click()
        {
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)TryFindResource("SIF_T_LoadingImage");
        }

        /// <summary>
        /// The delete, remove-folder and new-folder cancel handlers only hide the scan popup.
        /// </summary>
        private void UI_Popup_DeleteCancel_Btn_Click()
        {
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;

        }

        private void UI_Popup_DeleteYes_Btn_Click()
        {
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;
        }

        private void UI_Popup_RemoveFolderYes_Btn_Click()
        {
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;

        }

        private void UI_Popup_ImageRenameYes_Btn_Click()
        {
            UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
            UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
            UI_Popup_ScanImage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hides the no-item icon and leaves the filter selection alone.
        /// </summary>
        private void UITypeFilterCombobox_Loaded()
        {

            UINOItemIcon.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Each of these four methods puts its filter back to index 0, the value ResetSearch also
        /// sets.
        /// </summary>
        private void UITypeFilterCombobox_SelectionChanged()
        {
            UITypeFilterCombobox.SelectedIndex = 0;
        }

        private void UISizeFilterCombobox_SelectionChanged()
        {
            UISizeFilterCombobox.SelectedIndex = 0;
        }

        private void UIColorFilterCombobox_SelectionChanged()
        {
            UIColorFilterCombobox.SelectedIndex = 0;
        }

        private void UIDateFilterCombobox_SelectionChanged()
        {
            UIDateFilterCombobox.SelectedIndex = 0;
        }

        /// <summary>
        /// Each NewImagePopup_Hide method hides one popup with Visibility.Hidden, which keeps the
        /// popup's layout space; the series covers every popup except the new-image box.
        /// </summary>
        private void NewImagePopup_HideImageDelete()
        {
            UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewImagePopup_HideImageRename()
        {
            UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewImagePopup_HideRemove()
        {
            UI_Popup_RemoveMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewImagePopup_HideRemoveFolder()
        {
            UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewImagePopup_HideDelete()
        {
            UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewImagePopup_HideMove()
        {
            UI_Popup_moveMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewImagePopup_HideReload()
        {
            UI_Popup_ReloadMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewImagePopup_HideWaring()
        {
            UI_Popup_WaringMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewImagePopup_HideAddTag()
        {
            UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewImagePopup_HideNewFolder()
        {
            UI_Popup_NewFolderMessageBox.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the new-image box after the methods above have hidden the other popups.
        /// </summary>
        private void NewImagePopup_Show()
        {
            UI_Popup_NewImageMessageBox.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Mirrors the NewImagePopup series, except that it hides the new-image box in place of the
        /// new-folder box.
        /// </summary>
        private void NewFolderPopup_HideImageDelete()
        {
            UI_Popup_ImageDeleteMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewFolderPopup_HideImageRename()
        {
            UI_Popup_ImageRenameMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewFolderPopup_HideRemove()
        {
            UI_Popup_RemoveMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewFolderPopup_HideRemoveFolder()
        {
            UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewFolderPopup_HideDelete()
        {
            UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewFolderPopup_HideMove()
        {
            UI_Popup_moveMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewFolderPopup_HideReload()
        {
            UI_Popup_ReloadMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewFolderPopup_HideWaring()
        {
            UI_Popup_WaringMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewFolderPopup_HideAddTag()
        {
            UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden;
        }

        private void NewFolderPopup_HideNewImage()
        {
            UI_Popup_NewImageMessageBox.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the new-folder box, the one popup the NewFolderPopup series does not hide.
        /// </summary>
        private void NewFolderPopup_Show()
        {
            UI_Popup_NewFolderMessageBox.Visibility = Visibility.Visible;
        }

        #region TagSet

        /// <summary>
        /// Nested type that holds one tag name with its count for TagSetlist.
        /// </summary>
        public class TagSet
        {
            public string Name { get; set; }
            /// <summary>
            /// Stored as float, so a count can hold fractional values.
            /// </summary>
            public float Count { get; set; }

        }

        #endregion
    }

}
