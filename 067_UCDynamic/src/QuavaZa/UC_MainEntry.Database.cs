/*
 * Polls the registered folders once a second and, when one no longer exists on disk, removes it
 * everywhere: its watcher, its path, tag and image rows in the database at dbpath, the matching
 * entries in FolderPathList, DataBaseItemList, FileNameList and ShowItemList, and the folder list
 * and result view on screen, then sends a notice through the shared client. The polling method
 * never returns and uses Thread.Sleep, so every control change it makes is passed through
 * Dispatcher.Invoke. Two static helpers add access rules to a folder or a file. The rest drives
 * the search box: a custom caret that follows the text, a hint background when the box is empty,
 * and a suggestion popup rebuilt on each text change from up to three saved history entries or up
 * to five prefix matches.
 */
#pragma warning disable IDE0022

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using QuavaZa.Helper;


namespace QuavaZa
{
    public partial class UC_MainEntry : UserControl
    {

        // Use SQLite to import Image data
        private void Foldercheck_Old()
        {
            // Endless polling loop. Each pass checks every registered folder, then sleeps one
            // second, so a deleted folder is handled within about a second. An exception during
            // one folder's cleanup is caught inside the pass, so the loop keeps running.
            while (true)
            {
                if (FolderPathList.Keys.Count != 0)
                {
                    // The count is read again on every pass of the loop, so it reflects keys
                    // removed earlier in the same sweep.
                    for (int i = 0; i < FolderPathList.Keys.Count(); i++)
                    {
                        string Key = FolderPathList.ElementAt(i).Key;
                        // Only folders that have vanished from disk are cleaned up; folders that
                        // still exist are left alone.
                        if (!System.IO.Directory.Exists(Key))
                        {
                            try
                            {
                                // The popup text is switched to the removal message before any
                                // cleanup starts, so it is on screen while the database work runs.
                                Dispatcher.Invoke(new Action(async () =>
                                {
                                    UI_ScanImageText.Text = (String)TryFindResource("SIF_T_Remove");
                                    UI_Popup_ScanImage.Visibility = Visibility.Visible;
                                }));
                                // The folder's watcher is stopped before its records are deleted.
                                FolderWatcher_Stop(Key);

                                //移除路徑及影像並清理DB
                                foreach (string item in FolderPathList.Keys.ToList())
                                {
                                    if (item == Key)
                                    {
                                        FolderPathList.Remove(item);
                                        // Single quotes are doubled for the SQL text literal, e.g.
                                        // C:\Bob's → C:\Bob''s, before the path row is deleted.
                                        string path = item.Replace("'", "''");
                                        DataAccess.DataAccess.RemovePathTable(dbpath, path);

                                        RemoveFolderWatcher(Key);
                                    }
                                }
                                // Walks backward so that removing the current item does not shift
                                // the indexes of items not yet visited.
                                for (int i2 = DataBaseItemList.Count() - 1; i2 >= 0; i2--)
                                {
                                    ResultItemUserControl DataBaseItem = DataBaseItemList[i2];
                                    // Accepts the folder with or without a trailing backslash on
                                    // either side: for Key C:\Pics, labels C:\Pics and C:\Pics\
                                    // both match, and for Key C:\Pics\ the label C:\Pics matches.
                                    if (DataBaseItem.Label == Key || DataBaseItem.Label == Key + @"\" || DataBaseItem.Label + @"\" == Key)
                                    {
                                        // Items without tags skip this step. Otherwise one tag row
                                        // is deleted per tag, keyed by the quote-escaped full path
                                        // (Path + FileName) and the quote-escaped tag.
                                        if (DataBaseItem.TagData != null)
                                        {
                                            foreach (string TAG in DataBaseItem.TagData)
                                            {
                                                string tag = TAG.Replace("'", "''");
                                                string fullpath = (DataBaseItem.Path + DataBaseItem.FileName).Replace("'", "''");
                                                DataAccess.DataAccess.RemoveTagTable(dbpath, fullpath, tag);
                                            }
                                        }
                                        // FileNameList is keyed by the unescaped Path + FileName,
                                        // the same concatenation used for the tag rows.
                                        FileNameList.Remove(DataBaseItem.Path + DataBaseItem.FileName);
                                        DataBaseItemList.Remove(DataBaseItem);
                                        // The item is removed from the visible list only if it is
                                        // there, because ShowItemList can be a filtered subset.
                                        if (ShowItemList.Contains(DataBaseItem))
                                        {
                                            ShowItemList.Remove(DataBaseItem);
                                        }
                                        string filename = DataBaseItem.FileName.Replace("'", "''");
                                        // Deletes the image row last, after the tag rows that
                                        // refer to its path.
                                        DataAccess.DataAccess.RemoveImageTable(dbpath, filename, DataBaseItem.Path);
                                    }
                                }
                                // Rebuilds the result view and the folder combo box from the lists
                                // that have just been trimmed.
                                Dispatcher.Invoke(new Action(async () =>
                                {
                                    UI_ReLoad_ResuleView(null, false);
                                    UI_FolderCombobox.Items.Clear();
                                    FoldercheckboxAdd();

                                }));

                                // With no folders left, the empty-state icon is shown, the search
                                // box is disabled and the result view is collapsed.
                                if (FolderPathList.Count() == 0)
                                {
                                    Dispatcher.Invoke(new Action(async () =>
                                    {
                                        UINOItemIcon.Visibility = Visibility.Visible;
                                        UIautoTextBox.IsEnabled = false;
                                        UIResultView.Visibility = Visibility.Collapsed;
                                        
                                    }));
                                }
                                // Builds the notice payload. Array.Resize keeps the existing
                                // leading bytes of DataCenter.CMD_ActionData, and the UTF-8 text
                                // is copied from offset 8. For example, a 10-byte message gives an
                                // 18-byte buffer with the text at indexes 8 to 17.
                                byte[] TemBL = Encoding.UTF8.GetBytes("Smart Image Finder_Folder Remove");

                                Array.Resize(ref DataCenter.CMD_ActionData, 8 + TemBL.Length);
                                Array.Copy(TemBL, 0, DataCenter.CMD_ActionData, 8, TemBL.Length);
                                // The filled shared buffer is sent with command code 9999.
                                CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

                                // Closes the popup, re-enables the remove-dialog buttons and puts
                                // back the analysing text for the next scan.
                                Dispatcher.Invoke(new Action(async () =>
                                {
                                    UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
                                    UI_Popup_RemoveFolderYes_Btn.IsEnabled = true;
                                    UI_Popup_RemoveFolderCancel_Btn.IsEnabled = true;

                                    UI_ScanImageText.Text = (String)FindResource("SIF_T_AnalyingImage");
                                }));

                            }
                            catch (Exception x)
                            {
                                // On failure the error is logged under the remove-button handler's
                                // label and the remove message box is hidden. The outer loop then
                                // continues with the next folder.
                                Dispatcher.Invoke(new Action(async () =>
                                {
                                    WriteLog(" | [ERROR] UI_Popup_RemoveFolderYes_Btn_Click \n" + x.Message);
                                    UI_Popup_RemoveFolderMessageBox.Visibility = Visibility.Collapsed;

                                }));
                            }
                        }
                    }
                }
                Thread.Sleep(1000);
            }

        }

        //Folder自動拒絕的關鍵，賦予其所有群組修改權限
        private static bool SetDirEveryoneAccess(string dirName)
        {
            // A folder that does not exist is not an error: nothing is changed and true is
            // returned. The result is false only when reading or writing the ACL throws.
            try
            {
                if (Directory.Exists(dirName))    //如果存在
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(dirName);

                    DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                    // Grants Everyone (WorldSid) Modify. ContainerInherit | ObjectInherit carries
                    // the rule to subfolders and files, and NoPropagateInherit stops it at the
                    // immediate children.
                    dirSecurity.AddAccessRule(new FileSystemAccessRule(
                        new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                        FileSystemRights.Modify,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                    // The changed security object must be written back, because editing
                    // dirSecurity alone does not touch the folder.
                    dirInfo.SetAccessControl(dirSecurity);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
                return false;
            }
        }
        // Resource : https://social.msdn.microsoft.com/Forums/en-US/037efda7-4e5c-41d3-a848-f15a8d696dc9/how-to-grant-full-access-permissions-to-all-users-to-a-file-in-vb-net?forum=vbgeneral
        //自動拒絕請求的方法
        private static void SetAccessRights(string fileName)
        {
            // Any failure, such as a missing file or denied access, is caught and logged. The
            // method is static, so it logs through DataCenter.SIF_MainEntry instead of this
            // instance.
            try
            {
                // Give the Users group Modify on the file when an account listed on it lacks full control
                foreach (FileSystemAccessRule rule in File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(NTAccount)))
                {
                    // Reads both explicit and inherited rules, resolved to account names. The
                    // first rule without FullControl triggers the change.
                    if (rule.FileSystemRights != FileSystemRights.FullControl)
                    {
                        // The rule added is the same for every such account, so it is written once.
                        FileSecurity fileSecurity = File.GetAccessControl(fileName);
                        // BuiltinUsersSid is the local Users group. No inheritance flags are set
                        // because the target is a file.
                        FileSystemAccessRule modifyRule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.Modify, AccessControlType.Allow);
                        fileSecurity.AddAccessRule(modifyRule);
                        File.SetAccessControl(fileName, fileSecurity);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                        "\n\tFunction : SetAccessRights" +

                        "\n\tInnerException : " + ex.InnerException +
                        "\n\tSource : " + ex.Source +
                        "\n\tMessage : " + ex.Message + "\n");
            }
        }





        /// <summary>
        /// Draws the localized prompt by rendering a borderless, transparent TextBox into a
        /// VisualBrush at 50% opacity, left-aligned and unstretched. The brush becomes the search
        /// box background only while the box is empty, so typed text never overlaps the hint.
        /// </summary>
        public void ReserSearchBarBackground()
        {
            TextBox hintTextBox = new TextBox
            {
                FontFamily = new FontFamily("Seog UI"),
                FontSize = 28,
                FontWeight = FontWeights.Regular,
                Background = new SolidColorBrush(Colors.Transparent),
                Foreground = (SolidColorBrush)FindResource("Popup_BorderBrush_Color_1"),
                Text = (String)FindResource("SIF_T_EnterKeyWordtoSearchthePicture"),
                BorderThickness = new Thickness(0)
            };

            VisualBrush visualBrush = new VisualBrush
            {
                TileMode = TileMode.None,
                Opacity = 0.5,
                Stretch = Stretch.None,
                AlignmentX = AlignmentX.Left,
                Visual = hintTextBox
            };

            if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
            {
                // The brush is assigned through the dispatcher so the call also works when it
                // comes from a non-UI thread.
                Dispatcher.Invoke(() => UIautoTextBox.Background = visualBrush);
            }
        }

        /// <summary>
        /// Only the analyse page's file-name label is refreshed from the current language
        /// resources. InvokeAsync queues the update and returns without waiting for it.
        /// </summary>
        public void ResetLang()
        {
            Dispatcher.InvokeAsync(new Action(() =>
            {
                DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (String)TryFindResource("SIF_T_LoadingImage");
            }));
        }

        /// <summary>
        /// Selection changes also fire when the caret moves, so the custom caret follows arrow keys
        /// and clicks as well as typing.
        /// </summary>
        private void UIautoTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret();
        }

        private void UIautoTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Shows the custom caret and replaces the hint brush. When UI_Platform equals 0x8 the
            // background is transparent; otherwise it is the themed SearchBar_BG_Color brush.
            Caret.Visibility = Visibility.Visible;
            UIautoTextBox.Background = DataCenter.PlatformInfo.UI_Platform == 0x8 ? new SolidColorBrush(Colors.Transparent) : (SolidColorBrush)TryFindResource("SearchBar_BG_Color");
        }

        private void MoveCustomCaret()
        {
            // Each axis is updated only when its coordinate is finite, so an empty rectangle,
            // whose location is infinite, leaves the caret where it was.
            System.Windows.Point position = UIautoTextBox.GetRectFromCharacterIndex(UIautoTextBox.CaretIndex).Location;
            if (!double.IsInfinity(position.X))
            {
                Canvas.SetLeft(Caret, position.X);
            }
            if (!double.IsInfinity(position.Y))
            {
                Canvas.SetTop(Caret, position.Y);
            }
        }


        private void OpenAutoSuggestionBox()
        {
            try
            {
                // Both the list and its container must be visible for the popup to show. Any error
                // is logged rather than thrown.
                UIautoList_New.Visibility = Visibility.Visible;
                UIAutoSuggestList_New.Visibility = Visibility.Visible;
            }
            catch (Exception x)
            {
                WriteLog("\n\n\t[ ERROR ]" +
                        "\n\tFunction : OpenAutoSuggestionBox" +

                        "\n\tInnerException : " + x.InnerException +
                        "\n\tSource : " + x.Source +
                        "\n\tMessage : " + x.Message + "\n");
                
            }
        }

        

        private void CloseAutoSuggestionBox()
        {
            try
            {
                // Collapses the list container and the list itself; the next text change
                // repopulates the items.
                UIAutoSuggestList_New.Visibility = Visibility.Collapsed;
                UIautoList_New.Visibility = Visibility.Collapsed;
            }
            catch (Exception x)
            {
                WriteLog("\n\n\t[ ERROR ]" +
                        "\n\tFunction : CloseAutoSuggestionBox" +

                        "\n\tInnerException : " + x.InnerException +
                        "\n\tSource : " + x.Source +
                        "\n\tMessage : " + x.Message + "\n");
                
            }
        }

        /// <summary>
        /// Runs on every edit. It closes the popup, rebuilds its items from scratch, and decides
        /// between history rows when the box is empty and prefix suggestions otherwise.
        /// </summary>
        private void UIautoTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            //檢查到不是前篩選觸發，將Filter歸零
            CloseAutoSuggestionBox();
            // Items are cleared on every change, so rows from the previous keystroke never
            // accumulate.
            UIautoList_New.Items.Clear();
            // When the change did not come from the filter logic (FilterWork false), all four
            // filters go back to index 0 and the "-" value.
            if (this.FilterWork == false)
            {
                UITypeFilterCombobox.SelectedIndex = 0;
                FilterType = "-";
                UIDateFilterCombobox.SelectedIndex = 0;
                FilterDate = "-";
                UISizeFilterCombobox.SelectedIndex = 0;
                FilterSize = "-";
                UIColorFilterCombobox.SelectedIndex = 0;
                FilterColor = "-";
            }

            try
            {
                // The three history slots come from application settings and are shown in slot
                // order 1, 2, 3. Empty slots produce no row.
                string History_3 = Properties.Settings.Default.Search_3;
                string History_2 = Properties.Settings.Default.Search_2;
                string History_1 = Properties.Settings.Default.Search_1;

                //被鍵入的文字為空字串或是null時
                if (UIautoTextBox.Text == null || UIautoTextBox.Text == "")
                {
                    // Restores the hint brush and hides the clear button, since there is nothing
                    // to clear.
                    ReserSearchBarBackground();

                    UI_SearchClearBtn.IsEnabled = false;
                    UI_SearchClearBtn.Visibility = Visibility.Hidden;


                    // Builds one history row: a DockPanel of fixed width with the history icon
                    // docked left and a delete button docked right. The text is added last, so it
                    // fills the remaining space.
                    if (History_1 != null && History_1 != "")
                    {
                        DockPanel DP = new DockPanel
                        {
                            Background = new SolidColorBrush(Colors.Transparent),
                            Width = 1832
                        };

                        // Add the icon at the front
                        Image icon = new Image
                        {
                            Source = (BitmapImage)FindResource("PNG_SIF_history"),
                            Height = 40,
                            Width = 40,
                            Margin = new Thickness(0, 0, 20, 0),
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        DP.Children.Add(icon);
                        DockPanel.SetDock(icon, Dock.Left);

                        // Add "delete" button
                        // Create the icon
                        TextBlock tbicon = new TextBlock();
                        FontFamily f1 = new FontFamily("Segoe MDL2 Assets");
                        tbicon.FontFamily = f1;
                        tbicon.Text = "\xE711";
                        tbicon.FontSize = 20;
                        tbicon.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                        tbicon.VerticalAlignment = VerticalAlignment.Center;

                        // Create the button
                        Button deletebtn1 = new Button
                        {
                            Background = new SolidColorBrush(Colors.Transparent),
                            BorderThickness = new Thickness(0),
                            Style = (Style)FindResource("Style_SIF_Button_Delete"),
                            Content = tbicon
                        };
                        deletebtn1.Click += DeleteHistoryButton_Click;
                        // The history string is stored in the button's DataContext, so the single
                        // shared DeleteHistoryButton_Click handler can tell which entry to delete.
                        deletebtn1.DataContext = History_1;
                        deletebtn1.Margin = new Thickness(20, 0, 10, 0);
                        // The automation names include the history text, so screen readers can
                        // tell rows and their delete buttons apart.
                        deletebtn1.SetValue(AutomationProperties.NameProperty, "Delete History " + History_1 + " Button");

                        // Add to UIautoList
                        DP.Children.Add(deletebtn1);
                        DockPanel.SetDock(deletebtn1, Dock.Right);

                        // Create the text
                        TextBlock history1 = new TextBlock
                        {
                            Text = History_1,
                            Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1"),
                            Background = new SolidColorBrush(Colors.Transparent),
                            VerticalAlignment = VerticalAlignment.Center,
                            HorizontalAlignment = HorizontalAlignment.Left
                        };

                        //由於DP內有一個寬度加height的按鈕和icon，導致textbox的文字會維持在最右邊，要將它歸位，使用負Margin賦予他將其歸回原位
                        DP.Children.Add(history1);
                        DP.Margin = new Thickness(-6, 0, 0, 0);
                        // Add to UIautoList
                        DP.SetValue(AutomationProperties.NameProperty, "History " + History_1);
                        UIautoList_New.Items.Add(DP);
                    }

                    // Same row layout as slot 1, built for the second saved search.
                    if (History_2 != null && History_2 != "")
                    {
                        DockPanel DP = new DockPanel
                        {
                            Background = new SolidColorBrush(Colors.Transparent),
                            Width = 1832
                        };

                        // Add the icon at the front
                        Image icon = new Image
                        {
                            Source = (BitmapImage)FindResource("PNG_SIF_history"),
                            Height = 40,
                            Width = 40,
                            Margin = new Thickness(0, 0, 20, 0),
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        DP.Children.Add(icon);
                        DockPanel.SetDock(icon, Dock.Left);

                        // Add "delete" button
                        // Create the icon
                        TextBlock tbicon = new TextBlock();
                        FontFamily f1 = new FontFamily("Segoe MDL2 Assets");
                        tbicon.FontFamily = f1;
                        tbicon.Text = "\xE711";
                        tbicon.FontSize = 20;
                        tbicon.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                        tbicon.VerticalAlignment = VerticalAlignment.Center;

                        // Create the button
                        Button deletebtn2 = new Button
                        {
                            Background = new SolidColorBrush(Colors.Transparent),
                            BorderThickness = new Thickness(0),
                            Style = (Style)FindResource("Style_SIF_Button_Delete"),
                            Content = tbicon
                        };
                        deletebtn2.Click += DeleteHistoryButton_Click;
                        deletebtn2.DataContext = History_2;
                        deletebtn2.Margin = new Thickness(20, 0, 10, 0);
                        deletebtn2.SetValue(AutomationProperties.NameProperty, "Delete History " + History_2 + " Button");

                        // Add to UIautoList
                        DP.Children.Add(deletebtn2);
                        DockPanel.SetDock(deletebtn2, Dock.Right);

                        // Create the text
                        TextBlock history2 = new TextBlock
                        {
                            Text = History_2,
                            Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1"),
                            Background = new SolidColorBrush(Colors.Transparent),
                            VerticalAlignment = VerticalAlignment.Center,
                            HorizontalAlignment = HorizontalAlignment.Left

                        };

                        //由於DP內有一個寬度加height的按鈕和icon，導致textbox的文字會維持在最右邊，要將它歸位，使用負Margin賦予他將其歸回原位
                        DP.Children.Add(history2);
                        DP.Margin = new Thickness(-6, 0, 0, 0);
                        // Add to UIautoList
                        DP.SetValue(AutomationProperties.NameProperty, "History " + History_2);
                        UIautoList_New.Items.Add(DP);
                    }

                    // Same row layout again for the third saved search.
                    if (History_3 != null && History_3 != "")
                    {
                        DockPanel DP = new DockPanel
                        {
                            Background = new SolidColorBrush(Colors.Transparent),
                            Width = 1832
                        };

                        // Add the icon at the front
                        Image icon = new Image
                        {
                            Source = (BitmapImage)FindResource("PNG_SIF_history"),
                            Height = 40,
                            Width = 40,
                            Margin = new Thickness(0, 0, 20, 0),
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        DP.Children.Add(icon);
                        DockPanel.SetDock(icon, Dock.Left);

                        // Add "delete" button
                        // Create the icon
                        TextBlock tbicon = new TextBlock();
                        FontFamily f1 = new FontFamily("Segoe MDL2 Assets");
                        tbicon.FontFamily = f1;
                        tbicon.Text = "\xE711";
                        tbicon.FontSize = 20;
                        tbicon.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                        tbicon.VerticalAlignment = VerticalAlignment.Center;

                        // Create the button
                        Button deletebtn3 = new Button
                        {
                            Background = new SolidColorBrush(Colors.Transparent),
                            BorderThickness = new Thickness(0),
                            Style = (Style)FindResource("Style_SIF_Button_Delete"),
                            Content = tbicon
                        };
                        deletebtn3.Click += DeleteHistoryButton_Click;
                        deletebtn3.DataContext = History_3;
                        deletebtn3.Margin = new Thickness(20, 0, 10, 0);
                        deletebtn3.SetValue(AutomationProperties.NameProperty, "Delete History " + History_3 + " Button");

                        // Add to UIautoList
                        DP.Children.Add(deletebtn3);
                        DockPanel.SetDock(deletebtn3, Dock.Right);

                        // Create the text
                        TextBlock history3 = new TextBlock
                        {
                            Text = History_3,
                            Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1"),
                            Background = new SolidColorBrush(Colors.Transparent),
                            VerticalAlignment = VerticalAlignment.Center,
                            HorizontalAlignment = HorizontalAlignment.Left
                        };

                        //由於DP內有一個寬度加height的按鈕和icon，導致textbox的文字會維持在最右邊，要將它歸位，使用負Margin賦予他將其歸回原位
                        DP.Children.Add(history3);
                        DP.Margin = new Thickness(-6, 0, 0, 0);
                        // Add to UIautoList
                        DP.SetValue(AutomationProperties.NameProperty, "History " + History_3);
                        UIautoList_New.Items.Add(DP);
                    }

                    // Each row takes 70 pixels, so two history entries give a height of 140. With
                    // no rows the container is collapsed.
                    switch (UIautoList_New.Items.Count)
                    {
                        case 0:
                            UIAutoSuggestList_New.Visibility = Visibility.Collapsed;
                            break;
                        case 1:
                            UIAutoSuggestList_New.Height = 70;
                            break;
                        case 2:
                            UIAutoSuggestList_New.Height = 140;
                            break;
                        case 3:
                            UIAutoSuggestList_New.Height = 210;
                            break;
                    }
                }
                else //當被鍵入的文字不為空字串或是null時
                {
                    // Typing replaces the hint with the same platform-dependent background used on
                    // focus.
                    UIautoTextBox.Background = DataCenter.PlatformInfo.UI_Platform == 0x8 ? new SolidColorBrush(Colors.Transparent) :
                                               (SolidColorBrush)TryFindResource("SearchBar_BG_Color");
                    // Case-insensitive prefix match: both sides are lowercased, so "ca" matches
                    // "Cat" and "car". The matches are then sorted with the default string
                    // ordering.
                    IOrderedEnumerable<string> matches = autoSuggestionList.Where(p => p.ToLower().StartsWith(UIautoTextBox.Text.ToLower()
                    )).ToList().OrderBy(o => o);

                    //只顯示前面5個建議
                    if (matches.Count() > 5)
                    {
                        // When more than five match, only the first five in sorted order are
                        // added.
                        int num = 0;
                        foreach (string match in matches)
                        {
                            if (num == 5)
                            {
                                break;
                            }
                            num += 1;
                            UIautoList_New.Items.Add(match);
                        }
                    }
                    else
                    {
                        // Five or fewer matches are all added, except empty strings.
                        foreach (string match in matches)
                        {
                            if (!String.IsNullOrEmpty(match))
                            {
                                UIautoList_New.Items.Add(match);
                            }
                        }
                    }

                    // Height is again 70 pixels per row, up to 350 for five rows. At most five
                    // items can reach this point, so the default case leaves the height unchanged.
                    switch (UIautoList_New.Items.Count)
                    {
                        case 0:
                            UIAutoSuggestList_New.Visibility = Visibility.Collapsed;
                            break;
                        case 1:
                            UIAutoSuggestList_New.Height = 70;
                            break;
                        case 2:
                            UIAutoSuggestList_New.Height = 140;
                            break;
                        case 3:
                            UIAutoSuggestList_New.Height = 210;
                            break;
                        case 4:
                            UIAutoSuggestList_New.Height = 280;
                            break;
                        case 5:
                            UIAutoSuggestList_New.Height = 350;
                            break;
                        default:
                            break;
                    }

                    // Typed text makes the clear button usable.
                    UI_SearchClearBtn.IsEnabled = true;
                    UI_SearchClearBtn.Visibility = Visibility.Visible;
                }

                // The container is opened unconditionally, which would undo the collapse set by
                // the switch, so the item count is checked again and the popup closed when there
                // is nothing to show.
                OpenAutoSuggestionBox();
                if (UIautoList_New.Items.Count == 0)
                {
                    CloseAutoSuggestionBox();
                }
            }

            catch (Exception x)
            {
                WriteLog("\n\n\t[ ERROR ]" +
                                    "\n\tFunction : UIautoTextBox_TextChanged" +

                                    "\n\tInnerException : " + x.InnerException +
                                    "\n\tSource : " + x.Source +
                                    "\n\tMessage : " + x.Message + "\n");

            }
        }


        #region LostFocus

        /// <summary>
        /// The popup stays open while the pointer is over the suggestion list, so a click inside
        /// the list that takes focus from the box does not hide it before the click is handled.
        /// </summary>
        private void UIautoTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!UIAutoSuggestList_New.IsMouseOver)
            {
                CloseAutoSuggestionBox();
            }
            Caret.Visibility = Visibility.Collapsed;
            // An empty box gets the HintText resource brush back, not the brush built in
            // ReserSearchBarBackground.
            if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
            {
                UIautoTextBox.Background = (VisualBrush)FindResource("HintText");
            }
        }

        #endregion
    }
}
