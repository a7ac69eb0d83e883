/*
 * Code-behind for the main user control, holding the handlers and helpers that switch the scan
 * popup, search controls, filter boxes and custom text caret between states. Shared static lists
 * keep result items, file names, tag sets and suggestions at class level, so every instance sees
 * the same data. The scan popup's visibility drives a spinning storyboard: helpers that show or
 * collapse the popup start or stop it through the visibility handler. Paired helpers disable the
 * search inputs while scanning and enable them again afterwards.
 */
using System;
using System.IO;
using System.Windows.Interop;
using System.Collections.Generic;
using System.Windows.Controls;
using QuavaZa.Helper;

namespace QuavaZa
{
    public partial class UC_MainEntry : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        public static void SetAlignment()
        {
            // The property has no setter, so when it reports true the non-public static field
            // behind it is overwritten with false by reflection, and the property is then read
            // again with the result discarded.
            if (System.Windows.SystemParameters.MenuDropAlignment)
            {
                typeof(System.Windows.SystemParameters).GetField("_menuDropAlignment", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
                _ = System.Windows.SystemParameters.MenuDropAlignment;
            }
        }

        private void AvailabilityCallback(object sender, EventArgs e)
        {
            // Blocks the calling thread for three seconds before checking, so this must not run on
            // the UI thread; the visibility changes below are marshalled back through the
            // Dispatcher for that reason.
            System.Threading.Thread.Sleep(3000);
            uint connectionFlags = 0u;
            // Fills connectionFlags and returns whether a connection is reported; only the boolean
            // is used.
            bool isConnected = InternetGetConnectedState(ref connectionFlags, 0u);
            if (isConnected)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    UI_VedioplayBtn.Visibility = System.Windows.Visibility.Visible;
                }));
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    UI_VedioplayBtn.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
            // The boolean is appended with no separator, giving for example
            // "...isNetworkAvailableTrue".
            WriteLog("AvailabilityCallback : isNetworkAvailable" + isConnected.ToString());
        }

        private void UIAddFolderButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // Cancels a tooltip that opens while the pointer is not over the button, such as one
            // raised by keyboard focus.
            if (!UIAddFolderButton.IsMouseOver)
            {
                e.Handled = true;
            }
        }

        private void UI_AddTagMenuItemTextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            AddTagCaret.Visibility = System.Windows.Visibility.Visible;
        }

        private void UI_AddTagMenuItemTextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            AddTagCaret.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void UI_AddTagMenuItemTextBox_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            AddTagMenuItemTextBoxMoveCustomCaret();
        }

        private void AddTagMenuItemTextBoxMoveCustomCaret()
        {
            // GetRectFromCharacterIndex can return an empty rect whose coordinates are infinite,
            // for example before layout, so each axis is checked before being applied.
            System.Windows.Point caretLocation = UI_AddTagMenuItemTextBox.GetRectFromCharacterIndex(UI_AddTagMenuItemTextBox.CaretIndex).Location;
            if (!double.IsInfinity(caretLocation.X))
            {
                // Caps the caret's left offset at 416: an X of 430 places it at 416, while 120
                // stays at 120.
                if (caretLocation.X <= 416d)
                {
                    Canvas.SetLeft(AddTagCaret, caretLocation.X);
                }
                else
                {
                    Canvas.SetLeft(AddTagCaret, 416d);
                }
            }
            if (!double.IsInfinity(caretLocation.Y))
            {
                // Y is applied whether or not X was usable, so the two axes update independently.
                Canvas.SetTop(AddTagCaret, caretLocation.Y);
            }
        }

        private void UIResultView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the list's selection onto each item's own flag; Contains is a linear search,
            // so the cost grows with items times selected items.
            foreach (ResultItemUserControl item in UIResultView.Items)
            {
                item.IsSelected = UIResultView.SelectedItems.Contains(item);
            }
        }

        private void UI_ScanImage_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Keys off the popup's visibility, not the image's own; a Hidden popup matches neither
            // branch and leaves the animation as it is.
            if (UI_Popup_ScanImage.Visibility == System.Windows.Visibility.Collapsed)
            {
                storyboard.Stop(UI_ScanImage);
                storyboard.Remove(UI_ScanImage);
                // Cleared so the Visible branch fetches the storyboard resource again and begins
                // it fresh.
                storyboard = null;
                UI_ScanImage.IsEnabled = false;
                return;
            }
            if (UI_Popup_ScanImage.Visibility == System.Windows.Visibility.Visible)
            {
                storyboard = (System.Windows.Media.Animation.Storyboard)this.FindResource("SpinStoryboard");
                storyboard.Begin(UI_ScanImage);
                UI_ScanImage.IsEnabled = true;
            }
        }

        /// <summary>
        /// Static, so the list is shared by every instance of the control and outlives any one of
        /// them.
        /// </summary>
        public static List<ResultItemUserControl> DataBaseItemList = new List<ResultItemUserControl>() { };

        //item List : Path -> Filename
        public static List<string> FileNameList = new List<string>() { };

        //item List : show the resultview item
        public static List<ResultItemUserControl> ShowItemList = new List<ResultItemUserControl>() { };

        //item List : search resuly item
        public static List<ResultItemUserControl> SearchresultList = new List<ResultItemUserControl>() { };

        //item List : tagset
        public static List<TagSet> TagSetlist = new List<TagSet>() { };

        /// <summary>
        /// Static flag starting true, shared across instances like the lists above.
        /// </summary>
        private static bool FirstLoad = true;

        /// <summary>
        /// Compared case-insensitively, so ".WEBP" and ".webp" both match.
        /// </summary>
        private static readonly HashSet<string> UnsupportedImageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".webp", ".raw", ".dng" };

        public static List<string> autoSuggestionList = new List<string>() { };

        /// <summary>
        /// 5242880 bytes is 5 × 1024 × 1024.
        /// </summary>
        private static int Log_MaxSize = 5242880;

        /// <summary>
        /// Static list of file system watchers, kept at class level with the other shared
        /// collections.
        /// </summary>
        private static List<FileSystemWatcher> FolderWatcherList = new List<FileSystemWatcher>() { };
        
        #region AD...pictures
        private async void AD_Work()
        {
            AddAutomationProperties();
        }

        #endregion
        #region ReLoadresultview()

        private async void ReLoadresultview()
        {
            // Sorts the shared list in place with the ResultListControl comparer before the view
            // is rebuilt from it.
            DataBaseItemList.Sort(new ResultListControl());
            UI_ReLoad_ResuleView(null, false);
        }
        #endregion
        #region QS
        private async void Quick_Scan()
        {
            // Shows the no-item icon and locks text, tag and image search while the result view is
            // hidden; Enhance_Scan reverses each of these five settings.
            UINOItemIcon.Visibility = System.Windows.Visibility.Visible;
            UIautoTextBox.IsEnabled = false;
            UIResultView.Visibility = System.Windows.Visibility.Collapsed;
            UI_SearchTagBtn.IsEnabled = false;
            UIImageSearchButton.IsEnabled = false;
        }
        #endregion

        #region ES
        private async void Enhance_Scan()
        {
            UINOItemIcon.Visibility = System.Windows.Visibility.Collapsed;
            UIautoTextBox.IsEnabled = true;
            UIResultView.Visibility = System.Windows.Visibility.Visible;
            UI_SearchTagBtn.IsEnabled = true;
            UIImageSearchButton.IsEnabled = true;
        }
        #endregion

        #region qan
        private async void Quick_Analyze_Finish()
        {
            Cursor = System.Windows.Input.Cursors.Arrow;
            // Returns every filter box to its first entry.
            UITypeFilterCombobox.SelectedIndex = 0;
            UISizeFilterCombobox.SelectedIndex = 0;
            UIColorFilterCombobox.SelectedIndex = 0;
            UIDateFilterCombobox.SelectedIndex = 0;
            // The folder box is emptied before FoldercheckboxAdd refills it, so entries from an
            // earlier load are not kept alongside the new ones.
            UI_FolderCombobox.Items.Clear();
            FoldercheckboxAdd();
        }
        #endregion

        #region Ren_LoadingPopUp()
        private void Ren_LoadingPopUp()
        {
            // FindResource throws when the key is missing, while the TryFindResource call in
            // Ren_LoadingPopUp_Text yields null instead.
            UI_ScanImageText.Text = FindResource("SIF_T_AnalyingImage") as string;
            UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Visible;
            // Writes to a text block on the analyze page held by DataCenter, not to this control.
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = FindResource("SIF_T_LoadingImage") as string;
        }
        #endregion
        #region Ren_LoadingPopUp_Text()
        private void Ren_LoadingPopUp_Text()
        {
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (TryFindResource("SIF_T_LoadingImage") as string);
        }
        #endregion
        #region Ren_PopUp_Close()
        private void Ren_PopUp_Close()
        {
            // The search box and lastSearch are both reset to empty, and the scan popup and both
            // empty-result icons are hidden.
            UIautoTextBox.Text = "";
            lastSearch = "";
            UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Collapsed;
            UINOSearchItemIcon.Visibility = System.Windows.Visibility.Collapsed;
            UINOItemIcon.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region Dir_LoadingPopUp()
        private void Dir_LoadingPopUp()
        {
            UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region Dir_WaringPopUp()
        private void Dir_WaringPopUp()
        {
            // The same message and popup switch as Dir_Reload_WaringPopUp: the warning box is
            // shown and the scan popup hidden, which stops its animation.
            UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
            UI_Popup_WaringMessageBox.Visibility = System.Windows.Visibility.Visible;
            UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region Dir_Reload_LoadingPopUp()
        private void Dir_Reload_LoadingPopUp()
        {
            UI_ScanImageText.Text = FindResource("SIF_T_AnalyingImage") as string;
            UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Visible;
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = FindResource("SIF_T_LoadingImage") as string;
        }
        #endregion

        #region Dir_Reload_PopUp_Close()
        private void Dir_Reload_PopUp_Close()
        {
            UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region Dir_Reload_WaringPopUp()
        private void Dir_Reload_WaringPopUp()
        {
            UI_WaringTextBox.Text = "Select path contains illegal characters! \n ' | ? / \\ \" [ ] { } < >";
            UI_Popup_WaringMessageBox.Visibility = System.Windows.Visibility.Visible;
            UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region Dir_LoadingPopUp_First()
        /// <summary>
        /// Unlike Dir_Reload_LoadingPopUp, this leaves the analyze page's file name text unchanged.
        /// </summary>
        private void Dir_LoadingPopUp_First()
        {
            UI_ScanImageText.Text = FindResource("SIF_T_AnalyingImage") as string;
            UI_Popup_ScanImage.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion
        #region Dir_Reload_LoadingPopUp_Text()
        private void Dir_Reload_LoadingPopUp_Text()
        {
            // Uses TryFindResource, so a missing key sets the text to null rather than throwing.
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (TryFindResource("SIF_T_LoadingImage") as string);
        }
        #endregion
    }
}
