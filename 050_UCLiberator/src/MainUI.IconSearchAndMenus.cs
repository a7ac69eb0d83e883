/*
 * Handles the icon, macro, profile-search and teardown events of MainUI. Adding icons copies each
 * picked file into a per-folder directory under DataCenter.IconsPath. It records a Liberator_Icon
 * in DataCenter.Liberator_IconFolder_List, pushes a display Icon to the matching IconListItem, and
 * then saves. Icon search runs on a worker thread: it reads the query and clears results through
 * the Dispatcher, then queues each hit back to the UI thread. The macro handlers reorder or delete
 * rows of MacroItemTemp_List, keep each row's Index equal to its position, and rebind both the
 * easy and expert grids, whose selections are mirrored by two handlers. The profile context-menu
 * handlers find the owning folder in DataCenter.Liberator_Folder_List_D1, store it in targetID,
 * and mirror changes into the left Profile_ListView and the search list.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Interop;
using PelravelHid;

namespace UC_Liberator
{
    public partial class MainUI : UserControl
    {
        #region Button

        #region Icon
        private void AddNewIcons_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<Icon> AddIconList = new List<Icon>();

                foreach (NewIconListItem NewIconListItem in NewIconList_Panel.Children)
                {
                    string SourceIconFilePath = NewIconListItem.Path;

                    // The item's Path is blanked before the copy, so only the local
                    // SourceIconFilePath still holds the picked file.
                    NewIconListItem.Path = "";
                    if (File.Exists(SourceIconFilePath))
                    {
                        string SourceIconFileName = System.IO.Path.GetFileName(SourceIconFilePath);
                        
                        // The folder directory is created lazily by the first icon added to it,
                        // and the access rights are set only at that moment.
                        if (!Directory.Exists(DataCenter.IconsPath + "\\" + TargetIconFolderID.ToString()))
                        {
                            Directory.CreateDirectory(DataCenter.IconsPath + "\\" + TargetIconFolderID.ToString());
                            FolderFileData.SetDirEveryoneAccess(DataCenter.IconsPath + "\\" + TargetIconFolderID.ToString());
                        }
                        // An existing file is never overwritten. For example, picking C:\a\x.png
                        // and then D:\b\x.png copies only the first, and both icons point to the
                        // same x.png.
                        if (!File.Exists(DataCenter.IconsPath + "\\" + TargetIconFolderID.ToString() + "\\" + SourceIconFileName))
                        {
                            File.Copy(SourceIconFilePath, DataCenter.IconsPath + "\\" + TargetIconFolderID.ToString() + "\\" + SourceIconFileName);
                        }
                    }

                    Liberator_Icon NewIconData = new Liberator_Icon();

                    NewIconData.ID = Guid.NewGuid();
                    NewIconData.path = DataCenter.IconsPath + "\\" + TargetIconFolderID.ToString() + "\\" + System.IO.Path.GetFileName(SourceIconFilePath);
                    NewIconData.FolderID = TargetIconFolderID;
                    string Tag = NewIconListItem.NewIconTag_TextBox.Text;
                    // IsNullOrWhiteSpace already covers the empty case. Split keeps empty parts,
                    // so "#cat#dog" becomes "", "cat", "dog", and a text with no '#' becomes one
                    // tag.
                    if (!string.IsNullOrEmpty(Tag) && !string.IsNullOrWhiteSpace(Tag))
                    {
                        string[] TagParts = Tag.Split('#');
                        if (NewIconData.tag == null) NewIconData.tag = new List<string>();
                        NewIconData.tag.AddRange(TagParts);
                    }
                    // First throws InvalidOperationException when no folder has
                    // TargetIconFolderID. Control then jumps to the catch, so nothing is saved and
                    // the pending list is not cleared.
                    DataCenter.Liberator_IconFolder_List.Where(w => w.ID == TargetIconFolderID).First().Icons.Add(NewIconData);

                    Icon New = new Icon(TargetIconFolderID, false, true);
                    New.ID = NewIconData.ID;
                    New.Path = DataCenter.IconsPath + "\\" + TargetIconFolderID.ToString() + "\\" + System.IO.Path.GetFileName(SourceIconFilePath);
                    // The tag list is shared by reference between the data record and the display
                    // Icon, so later edits to one show in the other.
                    New.tag = NewIconData.tag;
                    // 新 Icon 是否 Lock
                    foreach (IconListItem IconListItem in IconList_Listview.Items)
                    {
                        // The new icon copies the lock state of the first icon already in the
                        // target folder's row. If that folder is empty, it keeps whatever the
                        // constructor set.
                        if (IconListItem.TargetFolderID == TargetIconFolderID)
                        {
                            if (IconListItem.IconList.Any()) New.IsLock = IconListItem.IconList.First().IsLock;
                            break;
                        }
                    }

                    AddIconList.Add(New);
                }
                // Only the first row whose TargetFolderID matches receives the batch.
                if (AddIconList.Count != 0)
                {
                    foreach (IconListItem IconListItem in DataCenter._MainUI.IconList_Listview.Items)
                    {
                        if (IconListItem.TargetFolderID == TargetIconFolderID)
                        {
                            IconListItem.AddItem(AddIconList);
                            break;
                        }
                    }
                }
                // The save runs even when the batch was empty, and only after all records have
                // been added to the data list.
                FolderFileData.SaveAllIconFolder();
                DataCenter._MainUI.NewIconList_Panel.Children.Clear();
                Icon_AddIcon_Popup.Visibility = Visibility.Hidden;
            }
            catch(Exception vex)
            {
                // On failure the popup closes, but NewIconList_Panel keeps its items.
                EX_Log.Print("AddNewIcons_ApplyButton_Click", vex);
                Icon_AddIcon_Popup.Visibility = Visibility.Hidden;
            }
}
        /// <summary>
        /// Shows the loading overlay and starts a new thread for each click. UpdateSearchResult is
        /// responsible for hiding the overlay again on every path.
        /// </summary>
        private void SearchIconButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UI_Popup_LoadImage.Visibility = Visibility.Visible;
                Thread t = new Thread(UpdateSearchResult);
                t.Start();
            }
            catch (Exception vex)
            {
                EX_Log.Print("SearchIconButton_Click", vex);
            }
        }
        /// <summary>
        /// Runs off the UI thread. An icon matches when any of its tags contains the query as a
        /// substring, ignoring case. For example, the query "ca" matches the tags "Cat" and
        /// "Local". Each hit is copied into a new display Icon and added to
        /// SearchIconResult_Listview.
        /// </summary>
        private void UpdateSearchResult()
        {
            try
            {
                string SearchText = "";
                // Invoke blocks until the UI thread has run the lambda, so the results list is
                // empty and SearchText is filled before the scan starts.
                this.Dispatcher.Invoke(() => 
                {
                    SearchIconResult_Listview.Items.Clear();
                    SearchText = IconSearchTextbox.Text;
                });
                // A query of only spaces counts as empty and switches back to the full icon list.
                if (!string.IsNullOrEmpty(SearchText) && !string.IsNullOrWhiteSpace(SearchText))
                {
                    int SuccessSearchCount = 0;
                    // The folder list is enumerated from this worker thread. If the list changes
                    // during the loop, the enumerator throws InvalidOperationException, which is
                    // caught below.
                    foreach (var folder in DataCenter.Liberator_IconFolder_List)
                    {
                        if (folder.Icons != null && folder.Icons.Count > 0)
                        {
                            foreach (var icon in folder.Icons)
                            {
                                if (icon.tag != null && icon.tag.Count > 0)
                                    if (icon.tag.Where(w => w.ToLower().Contains(SearchText.ToLower())).Any())
                                    {
                                        // foreach variables are fresh in each iteration, so every
                                        // queued action captures its own folder and icon even
                                        // though it runs later.
                                        this.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Icon TempIconData = new Icon(folder.ID, false, false);
                                            TempIconData.ID = icon.ID;
                                            TempIconData.Path = icon.path;
                                            TempIconData.tag = icon.tag;

                                            SearchIconResult_Listview.Items.Add(TempIconData);
                                        }));
                                        // The count rises at once, while the matching list item is
                                        // only added when the UI thread processes the queued
                                        // action.
                                        SuccessSearchCount++;
                                    }
                            }
                        }
                    }
                    // With zero hits, the borders keep their current visibility. The results list
                    // was still cleared at the start.
                    if (SuccessSearchCount > 0)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            IconSearchResult_Border.Visibility = Visibility.Visible;
                            IconList_Border.Visibility = Visibility.Hidden;
                        }));
                    }
                    // This is queued after all the add actions at the same priority, so the
                    // overlay hides only once the hits are in the list.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
                else
                {
                    // Clearing the query restores the full list and empties the results.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        IconSearchResult_Border.Visibility = Visibility.Hidden;
                        IconList_Border.Visibility = Visibility.Visible;
                        SearchIconResult_Listview.Items.Clear();
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
            }
            catch (InvalidOperationException Vex)
            {
                // Both catch branches do the same work. They hide the overlay and log through the
                // Dispatcher, because this method runs off the UI thread.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    EX_Log.Print("UpdateSearchResult", Vex);
                }));
            }
            catch(Exception ex)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    EX_Log.Print("UpdateSearchResult", ex);
                }));
            }
        }
        /// <summary>
        /// Resets the search view to the full icon list and puts the caret back in the empty search
        /// box.
        /// </summary>
        private void CleariconSearch_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IconSearchResult_Border.Visibility = Visibility.Hidden;
                IconList_Border.Visibility = Visibility.Visible;
                SearchIconResult_Listview.Items.Clear();
                IconSearchTextbox.Text = "";
                IconSearchTextbox.Focus();
            }
            catch (Exception ex)
            {
                EX_Log.Print("SearchIconButton_Click", ex);
            }
        }


        /// <summary>
        /// Mirrors a pick in the search results onto the folder rows in IconList_Listview. Search
        /// results are separate Icon objects, so they are matched to the row icons by FolderID and
        /// ID, never by reference.
        /// </summary>
        private void SearchIconResult_Listview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selection changes made while the mouse is not over this control are dropped, and
                // none of the row icons are changed.
                if (!this.IsMouseOver)
                {
                    e.Handled = true;
                    return;
                }

                Icon SelectedIcon = SearchIconResult_Listview.SelectedItem as Icon;
                SelectedIcon.IsSelected = true;
                // Rows of other folders lose every selection. In the matching folder's row, only
                // the icon with the same ID stays selected.
                foreach (IconListItem IconListItem in DataCenter._MainUI.IconList_Listview.Items)
                {
                    if (IconListItem.TargetFolderID != SelectedIcon.FolderID)
                    {
                        IconListItem.IconListView.UnselectAll();
                        foreach (Icon i in IconListItem.IconList)
                        {
                            i.IsSelected = false;
                        }
                    }
                    else if (IconListItem.TargetFolderID == SelectedIcon.FolderID)
                    {
                        if (SearchIconResult_Listview.SelectedItem != null)
                        {
                            foreach (Icon i in IconListItem.IconList)
                            {
                                if (i.ID != SelectedIcon.ID)
                                {
                                    i.IsSelected = false;
                                }
                                else
                                {
                                    i.IsSelected = true;
                                    // Looks up the stored Liberator_Icon so that CurrentChooseIcon
                                    // refers to the data record, not to a display copy.
                                    foreach (Liberator_IconFolder folder in DataCenter.Liberator_IconFolder_List)
                                    {
                                        if (folder.ID == IconListItem.TargetFolderID)
                                        {
                                            foreach (Liberator_Icon icon in folder.Icons)
                                            {
                                                if (icon.ID == SelectedIcon.ID)
                                                {
                                                    DataCenter._MainUI.CurrentChooseIcon = icon;
                                                    break;
                                                }
                                            }
                                            // The folder loop stops once the folder is found,
                                            // whether or not an icon with that ID was in it.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("SearchIconResult_Listview_SelectionChanged" + ex.ToString());
            }
        }

        /// <summary>
        /// Scrolls the icon list itself while it still has room in the wheel's direction. At an
        /// edge, it passes a third of the delta to the ScrollViewer returned by FindParent. For
        /// example, one notch down (Delta -120) at the bottom moves the parent by 40, because -120
        /// / 3 is integer division.
        /// </summary>
        private void IconList_Listview_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // The ListView is not a ScrollViewer, so this finds the first ScrollViewer in its
                // template. The result is null when the visual tree is not built yet.
                var scrollViewer = GetScrollViewer(IconList_Listview);
                if (scrollViewer != null)
                {
                    double offset = scrollViewer.VerticalOffset;
                    double height = scrollViewer.ScrollableHeight;

                    bool scrollingDown = e.Delta < 0;
                    bool scrollingUp = e.Delta > 0;

                    // Check if ListView can scroll
                    if ((scrollingDown && offset < height) || (scrollingUp && offset > 0))
                    {
                        if (!e.Handled)
                        {
                            SmoothScroll(scrollViewer, e.Delta);
                            // Marking the event handled keeps the list's own ScrollViewer from
                            // scrolling the same notch again.
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        // Forward event to parent
                        var parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);
                        if (parentScrollViewer != null)
                        {
                            parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("IconList_Listview_PreviewMouseWheel", ex);
            }
        }
        /// <summary>
        /// Cancel only closes the warning, so the edit page and CurrentChooseIcon stay as they are.
        /// </summary>
        private void Pop_IconChangeNotSave_Message_WraningCancelButton_Click(object sender, RoutedEventArgs e)
        {
            IconChangeNotSave_Message_Canvas.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Discards the unsaved icon edits by restoring CurrentChooseIcon from
        /// CurrentChooseIcon_Temp, then closes the icon popup and leaves edit mode.
        /// </summary>
        private void Pop_IconChangeNotSave_Message_WraningOKButton_Click(object sender, RoutedEventArgs e)
        {
            CurrentChooseIcon = CurrentChooseIcon_Temp;

            IconChangeNotSave_Message_Canvas.Visibility = Visibility.Hidden;
            Icon_Popup.Background = new SolidColorBrush(Colors.Transparent);
            DataCenter.IsIconEditPage = false;
            Icon_Popup.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Depth-first search that returns the argument itself if it is a ScrollViewer, or else the
        /// first one found among its descendants in child order. Returns null when there is none.
        /// </summary>
        private ScrollViewer GetScrollViewer(DependencyObject depObj)
        {
            if (depObj is ScrollViewer)
                return depObj as ScrollViewer;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);
                var scrollViewer = GetScrollViewer(child);
                if (scrollViewer != null)
                    return scrollViewer;
            }
            return null;
        }
        /// <summary>
        /// Moves in one step, not by animation. The target is the offset minus the delta, kept
        /// within [0, ScrollableHeight]. For example, offset 50 with delta 120 gives -70, which is
        /// clamped to 0.
        /// </summary>
        private void SmoothScroll(ScrollViewer scrollViewer, int delta)
        {
            double targetOffset = scrollViewer.VerticalOffset - delta / (double)1;

            // Keep within bounds
            if (targetOffset < 0) targetOffset = 0;
            if (targetOffset > scrollViewer.ScrollableHeight) targetOffset = scrollViewer.ScrollableHeight;

            scrollViewer.ScrollToVerticalOffset(targetOffset);
        } 
        #endregion

        #region Macro
        /// <summary>
        /// Moves the selected macro row down one place. The guard skips the case of no selection
        /// and the case of the last row.
        /// </summary>
        private void Pop_Macro_Edit_Downline_Click(object sender, RoutedEventArgs e)
        {
            if (Macro_Data_easymode.SelectedIndex != -1 && Macro_Data_easymode.SelectedIndex != (Macro_Data_easymode.Items.Count - 1))
            {
                int TargetIndex = Macro_Data_easymode.SelectedIndex;
                Liberator_MacroItem temp = MacroItemTemp_List[TargetIndex];
                MacroItemTemp_List.RemoveAt(TargetIndex);
                MacroItemTemp_List.Insert(TargetIndex + 1, temp);
                
                // Swaps the Index values after swapping positions, so Index keeps matching
                // position. For rows A(0), B(1) with A selected, the list becomes B, A, then B
                // gets 0 and A gets 1.
                byte DetectIndex = MacroItemTemp_List[TargetIndex].Index;
                MacroItemTemp_List[TargetIndex].Index = MacroItemTemp_List[TargetIndex + 1].Index;
                MacroItemTemp_List[TargetIndex + 1].Index = DetectIndex;

                Macro_Data_easymode.ItemsSource = MacroItemTemp_List;
                Macro_Data_expertmode.ItemsSource = MacroItemTemp_List;

                // The selection follows the moved row in both grids.
                Macro_Data_easymode.SelectedIndex = TargetIndex + 1;
                Macro_Data_expertmode.SelectedIndex = TargetIndex + 1;
            }
        }

        /// <summary>
        /// Moves the selected macro row up one place. Here the Index values are swapped before the
        /// move. For rows A(0), B(1) with B selected, B takes 0 and A takes 1, then B is moved to
        /// the front, giving B(0), A(1).
        /// </summary>
        private void Pop_Macro_Edit_Upline_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Macro_Data_easymode.SelectedIndex != 0)
                {
                    int TargetIndex = Macro_Data_easymode.SelectedIndex;
                    byte detectIndex = MacroItemTemp_List[TargetIndex].Index;
                    MacroItemTemp_List[TargetIndex].Index = MacroItemTemp_List[TargetIndex - 1].Index;
                    MacroItemTemp_List[TargetIndex - 1].Index = detectIndex;
                    Liberator_MacroItem temp = MacroItemTemp_List[TargetIndex];
                    MacroItemTemp_List.RemoveAt(TargetIndex);
                    MacroItemTemp_List.Insert(TargetIndex - 1, temp);

                    Macro_Data_easymode.ItemsSource = MacroItemTemp_List;
                    Macro_Data_expertmode.ItemsSource = MacroItemTemp_List;

                    Macro_Data_easymode.SelectedIndex = TargetIndex - 1;
                    Macro_Data_expertmode.SelectedIndex = TargetIndex - 1;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Pop_Macro_Edit_Upline_Click", ex);
            }
        }

        /// <summary>
        /// Deletes the selected macro row. The row is taken from the expert grid when
        /// Pop_Macro_Edit_mod is checked and from the easy grid when it is unchecked. When
        /// IsChecked is null, TargetIndex stays 0.
        /// </summary>
        private void Pop_Macro_Edit_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Macro_Data_easymode.SelectedIndex != -1)
                {
                    int TargetIndex = 0;
                    if (Pop_Macro_Edit_mod.IsChecked == true)
                        TargetIndex = Macro_Data_expertmode.SelectedIndex;
                    else if (Pop_Macro_Edit_mod.IsChecked == false)
                        TargetIndex = Macro_Data_easymode.SelectedIndex;

                    int delay = MacroItemTemp_List[TargetIndex].Step;
                    int detectIndex = MacroItemTemp_List[TargetIndex].Index;
                    MacroItemTemp_List.RemoveAt(TargetIndex);
                    // Closes the gap in both counters. Every Index at or above the removed one
                    // drops by one, so 0, 1, 2 minus Index 1 becomes 0, 1. Likewise every Step at
                    // or above the removed Step drops by one, including other rows that had the
                    // same Step.
                    foreach (Liberator_MacroItem i in MacroItemTemp_List)
                    {
                        if (i.Index >= detectIndex)
                        {
                            i.Index -= 1;
                        }
                        if (i.Step >= delay)
                        {
                            i.Step -= 1;
                        }
                    }

                    // The list instance is the same, so ItemsSource is first set to null. Setting
                    // a dependency property to the value it already holds raises no change and
                    // would not rebind.
                    Macro_Data_easymode.ItemsSource = null;
                    Macro_Data_easymode.ItemsSource = MacroItemTemp_List;
                    Macro_Data_expertmode.ItemsSource = null;
                    Macro_Data_expertmode.ItemsSource = MacroItemTemp_List;
                    // Pulls the selection back inside the shortened list. For example, deleting
                    // row 2 of 3 leaves 2 rows, so the selection moves to 1. Deleting the only row
                    // leaves -1, which means no selection.
                    while ((Macro_Data_easymode.Items.Count <= TargetIndex) && !(TargetIndex < 0))
                    {
                        TargetIndex--;
                    }
                    Macro_Data_easymode.SelectedIndex = TargetIndex;
                    Macro_Data_expertmode.SelectedIndex = TargetIndex;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Pop_Macro_Edit_Delete_Click", ex);
            }
        }
        #endregion

        /// <summary>
        /// Only hides the warning canvas.
        /// </summary>
        private void Pop_Pop_WarningMessag_WraningOKButton_Click(object sender, RoutedEventArgs e)
        {
            WarningMessage_Canvas.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Selects in the left folder lists the profile that was picked in the search list, matched
        /// by ProfileID. The flag stops the outer loop at the first folder that holds it.
        /// </summary>
        private void ProfileSearch_ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Liberator_Profile SelectProfile = ProfileSearch_ListView.SelectedItem as Liberator_Profile;

                bool flag = false;
                foreach (FolderListItem i in Profile_ListView.Items)
                {
                    if (flag)
                    {
                        break;
                    }
                    foreach (Liberator_Profile i2 in i.Profile_ListView.Items)
                    {
                        if (i2.ProfileID == SelectProfile.ProfileID)
                        {
                            i.Profile_ListView.SelectedItem = i2;
                            flag = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Profile_ListView_SelectionChanged", ex);
                // On any failure, DataCenter.profilechangeFlag is reset to false.
                DataCenter.profilechangeFlag = false;
            }
        }

        /// <summary>
        /// Opens the edit canvas for the searched profile with its current name already filled in.
        /// The owning folder's ID and the profile's current name are stored in targetID and
        /// targetProfile on the shared MainUI. If several folders hold the ID, the last match wins.
        /// </summary>
        private void MenuItem_Click_Rename(object sender, RoutedEventArgs e)
        {
            try
            {
                Liberator_Profile SelectProfile = ProfileSearch_ListView.SelectedItem as Liberator_Profile;

                DataCenter._MainUI.EditProfile_ProfileName.Text = SelectProfile.ProfileName;

                foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                {
                    if (folder.ProfileList.Where(w => w.ProfileID == SelectProfile.ProfileID).Any())
                    {
                        DataCenter._MainUI.targetID = folder.FolderID;
                    }

                }
                DataCenter._MainUI.targetProfile = SelectProfile.ProfileName;

                DataCenter._MainUI.EditProfile_Canvas.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                EX_Log.Print("MenuItem_Click_Rename", ex);
            }
        }

        /// <summary>
        /// Adds a copy of the searched profile to its own folder, named "Name(n)" with the smallest
        /// n from 1 upward not already used there. For example, "Game" with "Game(1)" taken becomes
        /// "Game(2)". Only the new name and a fresh ProfileID are set on the new profile here.
        /// </summary>
        private void MenuItem_Click_Copy(object sender, RoutedEventArgs e)
        {
            try
            {
                Liberator_Profile SelectProfile = ProfileSearch_ListView.SelectedItem as Liberator_Profile;

                foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                {
                    if (folder.ProfileList.Where(w => w.ProfileID == SelectProfile.ProfileID).Any())
                    {
                        DataCenter._MainUI.targetID = folder.FolderID;
                    }

                }
                // Uses the targetID found above. If the profile was in no folder, targetID keeps
                // its earlier value.
                foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                {
                    if (folder.FolderID == DataCenter._MainUI.targetID)
                    {
                        int count = 1;
                        while (folder.ProfileList.Where(w => w.ProfileName == SelectProfile.ProfileName + "(" + count.ToString() + ")").Any())
                        {
                            count++;
                        }
                        string ProfileName = SelectProfile.ProfileName + "(" + count.ToString() + ")";

                        Liberator_Profile NewProfileData = new Liberator_Profile();
                        NewProfileData.SetProfile_ProfileName(ProfileName);

                        NewProfileData.ProfileID = Guid.NewGuid();
                        folder.Add_Folder_ProfileListItem(NewProfileData);

                        bool flag = false;
                        foreach (FolderListItem i in Profile_ListView.Items)
                        {
                            if (flag)
                            {
                                break;
                            }
                            foreach (Liberator_Profile i2 in i.Profile_ListView.Items)
                            {
                                if (i2.ProfileID == SelectProfile.ProfileID)
                                {
                                    // The copy is added to the left list row that shows the
                                    // original and to the search list, so both views show it
                                    // without a reload.
                                    i.Profile_ListView.Items.Add(NewProfileData);
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        ProfileSearch_ListView.Items.Add(NewProfileData);
                    }
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("MenuItem_Click_Copy", ex);
            }
        }

        /// <summary>
        /// Deletes the searched profile by calling the MenuItem_Click_Delete handler of the
        /// left-list folder row that shows it, passing along the same sender and args. The profile
        /// is then removed from the search list, even when no row matched.
        /// </summary>
        private void MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            try
            {
                Liberator_Profile SelectProfile = ProfileSearch_ListView.SelectedItem as Liberator_Profile;

                // 找取包含此profile的folder
                foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                {
                    if (folder.ProfileList.Where(w => w.ProfileID == SelectProfile.ProfileID).Any())
                    {
                        DataCenter._MainUI.targetID = folder.FolderID;
                    }
                }
                foreach (FolderListItem i2 in Profile_ListView.Items)
                {
                    // 同步刪除左側listview
                    if (i2.FolderID == DataCenter._MainUI.targetID)
                    {
                        foreach (Liberator_Profile i in i2.Profile_ListView.Items)
                        {
                            if (i.ProfileID == SelectProfile.ProfileID)
                            {
                                i2.MenuItem_Click_Delete(sender, e);
                                break;
                            }
                        }
                        break;
                    }
                }
                ProfileSearch_ListView.Items.Remove(SelectProfile);
            }
            catch (Exception ex)
            {
                EX_Log.Print("MenuItem_Click_Delete", ex);
            }
        }

        /// <summary>
        /// Teardown when the control leaves the tree. It unhooks, resets the light sync with an
        /// empty value, stops the watcher, aborts and drops the input thread, clears
        /// DataCenter.InUI, and closes the HID device.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                UnHook();

                ComponentSync.SetMysticLightSync(DataCenter.CMD_Liberator_SetLED_DPISync, "");

                C_WatcherHandler.StopREGWatcher();
                if (Thread_ReadInput != null)
                {
                    Thread_ReadInput.Abort();
                    Thread_ReadInput = null;
                }
                DataCenter.InUI = false;

                if (DataCenter.class_Liberator.device != IntPtr.Zero)
                {
                    HID_Basic.CloseDevice(DataCenter.class_Liberator.device);
                    // The handle is zeroed after closing, so the IntPtr.Zero check skips the close
                    // on any later call.
                    DataCenter.class_Liberator.device = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("UserControl_Unloaded", ex);
            }
        }

        /// <summary>
        /// Same wheel routing as for the icon list: scroll the profile list while it can move,
        /// otherwise pass a third of the delta to the parent.
        /// </summary>
        private void Profile_ListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var scrollViewer = GetScrollViewer(Profile_ListView);
                if (scrollViewer != null)
                {
                    double offset = scrollViewer.VerticalOffset;
                    double height = scrollViewer.ScrollableHeight;

                    bool scrollingDown = e.Delta < 0;
                    bool scrollingUp = e.Delta > 0;

                    // Check if ListView can scroll
                    if ((scrollingDown && offset < height) || (scrollingUp && offset > 0))
                    {
                        if (!e.Handled)
                        {
                            SmoothScroll(scrollViewer, e.Delta);
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        // Forward event to parent
                        var parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);
                        if (parentScrollViewer != null)
                        {
                            parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Profile_ListView_PreviewMouseWheel", ex);
            }
        }

        /// <summary>
        /// Opens the center on its "Live Update" page before hiding the firmware update message.
        /// </summary>
        private void Pop_FWUpdateMessag_WraningOKButton_Click(object sender, RoutedEventArgs e)
        {
            Open_PELRAVELCenter("Live Update");
            FWUpdateMessage_Canvas.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// There is no await in the body, so GetPELRAVELMcStatus runs synchronously on the caller's
        /// thread.
        /// </summary>
        public async void Open_PELRAVELCenter(string model)
        {
            GetPELRAVELMcStatus(model);
        }

        private void Macro_Data_expertmode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Keeps the easy grid on the same row as the expert grid. The inequality test
                // stops the two handlers from setting each other in an endless loop.
                if (Macro_Data_easymode.SelectedIndex != Macro_Data_expertmode.SelectedIndex)
                {
                    Macro_Data_easymode.SelectedIndex = Macro_Data_expertmode.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Macro_Data_expertmode_SelectionChanged" + ex.ToString());
            }
        }

        private void Macro_Data_easymode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The mirror of the handler above: it copies the easy grid's row to the expert
                // grid only when they differ.
                if (Macro_Data_easymode.SelectedIndex != Macro_Data_expertmode.SelectedIndex)
                {
                    Macro_Data_expertmode.SelectedIndex = Macro_Data_easymode.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Macro_Data_easymode_SelectionChanged" + ex.ToString());
            }
        }

        private void Reset_Button_Click(object sender, RoutedEventArgs e)
        {
            // Only shows the confirmation canvas. No reset happens on this click.
            ResetMessage_Canvas.Visibility = Visibility.Visible;
        }
    }
    #endregion
}
