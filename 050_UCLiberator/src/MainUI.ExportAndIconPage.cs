/*
 * Drives three features of the MainUI control: exporting a folder of profiles, searching profiles
 * by name, and the icon popup used both to edit icon folders and to choose an icon. Export copies
 * the checked profiles of the folder whose ID is TargetFolderID into a new folder object and saves
 * it under TargetFolderPath through FolderFileData. Search and the first icon load run on new
 * threads and reach controls only through Dispatcher.Invoke. Icon folders come from json files or
 * scanned png folders into DataCenter.Liberator_IconFolder_List, and GetAllIcon turns them into
 * IconListItem rows. DataCenter.IconUILoad marks that rows exist, so later opens only reset
 * selection, while DataCenter.IsIconEditPage separates edit mode from choose mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.Windows.Markup;
using Windows.ApplicationModel.Preview.Notes;
using System.Reflection.Emit;
using Windows.System.Display;
using System.Security.Cryptography;
using Microsoft.Win32;
using Windows.Media.Protection.PlayReady;

namespace UC_Liberator
{
    /// <summary>
    /// MainUI.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class MainUI : UserControl
    {
        #region Initial
        /// <summary>
        /// Finds the folder matching TargetFolderID and builds a new Liberator_Folder from it,
        /// taking the founder from the developer textbox. Only profiles whose row is checked are
        /// added. Each copy takes its name, build time and the icon, macro and name of the left,
        /// right and middle buttons from the source profile, and its Content from that row's
        /// description textbox. Properties not assigned here keep the defaults a new
        /// Liberator_Profile gets.
        /// </summary>
        private void ExportFolder_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (Liberator_Folder Folder in DataCenter.Liberator_Folder_List_D1)
                {
                    if (Folder.FolderID == TargetFolderID)
                    {
                        Liberator_Folder Temp = new Liberator_Folder();
                        Temp.FolderName = Folder.FolderName;
                        Temp.founder = ExportFolderDeveloper_Textbox.Text;
                        Temp.buildtime = Folder.buildtime;
                        Temp.ProfileList = new List<Liberator_Profile>();

                        // The foreach casts every child of ExportProfile_List to
                        // ExportProfileCheckbox, so any other child type throws, and the outer
                        // catch ends the whole export silently.
                        foreach (ExportProfileCheckbox profilecheck in ExportProfile_List.Children)
                        {
                            // IsChecked is a nullable bool, so an indeterminate (null) state
                            // counts as unchecked here.
                            if (profilecheck.ExportProfileName_Textblock.IsChecked == true)
                            {
                                Liberator_Profile Profile = Folder.ProfileList.Where(w => w.ProfileID == profilecheck.ProfileID).First();
                                if (Profile != null)
                                {
                                    Liberator_Profile CP = new Liberator_Profile();
                                    CP.ProfileName = Profile.ProfileName;
                                    CP.buildtime = Profile.buildtime;

                                    CP.LeftButtonIcon = Profile.LeftButtonIcon;
                                    CP.LeftButtonMacro = Profile.LeftButtonMacro;
                                    CP.LeftButtonName = Profile.LeftButtonName;

                                    CP.RightButtonIcon = Profile.RightButtonIcon;
                                    CP.RightButtonMacro = Profile.RightButtonMacro;
                                    CP.RightButtonName = Profile.RightButtonName;

                                    CP.MiddleButtonIcon = Profile.MiddleButtonIcon;
                                    CP.MiddleButtonMacro = Profile.MiddleButtonMacro;
                                    CP.MiddleButtonName = Profile.MiddleButtonName;

                                    CP.Content = profilecheck.Description_Textbox.Text;

                                    Temp.ProfileList.Add(CP);
                                }
                            }
                        }
                        

                        // An existing file at TargetFolderPath\FolderName.liberator is removed
                        // first, for example "C:\Out" plus "Macros" gives
                        // "C:\Out\Macros.liberator". If the delete fails, the error is ignored and
                        // SaveFolder still runs.
                        try
                        {
                            if (File.Exists(TargetFolderPath + @"\" + Temp.FolderName + ".liberator"))
                            {
                                File.Delete(TargetFolderPath + @"\" + Temp.FolderName + ".liberator");
                            }
                        }
                        catch (Exception e3)
                        {

                        }
                        FolderFileData.SaveFolder(TargetFolderPath, Temp);
                    }
                }
                // Reset of the dialog state so the next export starts empty. It runs only when no
                // exception occurred; otherwise the canvas stays open with its rows.
                this.ExportFolder_Canvas.Visibility = Visibility.Collapsed;
                this.ExportProfile_List.Children.Clear();
                this.TargetFolderPath = "";
                this.TargetFolderID = Guid.Empty;
            }
            catch (Exception ex)
            {

            }
        }

        #region Export
        /// <summary>
        /// The textbox uses a separate caret element, so focus changes only show or hide it.
        /// </summary>
        private void ExportFolderDeveloperTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.ExportFolderDeveloperTextbox_Caret.Visibility = Visibility.Visible;
        }
        private void ExportFolderDeveloperTextbox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ExportFolderDeveloperTextbox_Caret.Visibility = Visibility.Collapsed;
        }
        private void ExportFolderDeveloperTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
            }
            catch (System.Exception ex)
            {
                EX_Log.Print("IconSearchTextbox_TextChanged", ex);
            }
        }
        /// <summary>
        /// Keeps the custom caret aligned with the text selection, with zero extra offset.
        /// </summary>
        private void ExportFolderDeveloperTextbox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret(ExportFolderDeveloperTextbox_Caret, ExportFolderDeveloper_Textbox, 0, 0);
        }
        #region Search
        private void ProfileSearch_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IsNullOrWhiteSpace already covers IsNullOrEmpty, so a search starts only when
                // the text has at least one non-space character. Text such as "   " restores the
                // full profile list instead.
                if (!string.IsNullOrEmpty(Profile_Search_Textbox.Text) && !string.IsNullOrWhiteSpace(Profile_Search_Textbox.Text))
                {
                    // The search runs on a new thread each time it is triggered;
                    // UpdateProfileSearchResult marshals every control access back to the UI
                    // thread.
                    Thread PopupThread = new Thread(UpdateProfileSearchResult);
                    PopupThread.Start();
                }
                else
                {
                    Profile_ListView.Visibility = Visibility.Visible;
                    ProfileSearch_ListView.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("ProfileSearch_Button_Click", ex);
            }
        }

        /// <summary>
        /// Enter in the search box repeats the search button's logic. The key event is not marked
        /// handled, so it still reaches the textbox.
        /// </summary>
        private void Profile_Search_Textbox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                try
                {
                    if (!string.IsNullOrEmpty(Profile_Search_Textbox.Text) && !string.IsNullOrWhiteSpace(Profile_Search_Textbox.Text))
                    {
                        Thread PopupThread = new Thread(UpdateProfileSearchResult);
                        PopupThread.Start();
                    }
                    else
                    {
                        Profile_ListView.Visibility = Visibility.Visible;
                        ProfileSearch_ListView.Visibility = Visibility.Collapsed;
                    }
                }
                catch (Exception ex)
                {
                    EX_Log.Print("ProfileSearch_Button_Click", ex);
                }
            }
        }

        /// <summary>
        /// Runs off the UI thread. It reads the search text and clears old results in one
        /// synchronous Invoke, so the loop below never touches controls directly. It then walks
        /// every profile of every folder in DataCenter.Liberator_Folder_List_D1 and finally swaps
        /// which list view is visible.
        /// </summary>
        private void UpdateProfileSearchResult()
        {
            try
            {
                string SearchText = "";
                Dispatcher.Invoke(new Action(() =>
                {
                    ProfileSearch_ListView.Items.Clear();
                    SearchText = Profile_Search_Textbox.Text;
                }));
                foreach (Liberator_Folder Folder in DataCenter.Liberator_Folder_List_D1)
                {
                    foreach (var profile in Folder.ProfileList)
                    {
                        // string.Contains is an ordinal, case-sensitive match, so "Game" matches
                        // "GameMode" but not "game mode".
                        if (profile.ProfileName.Contains(SearchText))
                        {
                            Dispatcher.Invoke(new Action(() =>
                            {
                                ProfileSearch_ListView.Items.Add(profile);
                            }));
                            // Because the Add above is a synchronous Invoke, the last item is the
                            // profile just added. The current profile is therefore the one
                            // selected in the results.
                            if (profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                            {
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    ProfileSearch_ListView.SelectedIndex = (ProfileSearch_ListView.Items.Count - 1);
                                }));
                            }
                        }
                    }
                }
                Dispatcher.Invoke(new Action(() =>
                {
                    Profile_ListView.Visibility = Visibility.Collapsed;
                    ProfileSearch_ListView.Visibility = Visibility.Visible;
                }));
            }
            catch (Exception ex)
            {
                EX_Log.Print("UpdateProfileSearchResult", ex);
            }
        }
        private void Profile_Search_Textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                ProfileSearchTextbox_Caret.Visibility = Visibility.Visible;
                // The hint text is drawn as the textbox background, so focusing clears it to
                // transparent.
                Profile_Search_Textbox.Background = new SolidColorBrush(Colors.Transparent);
            }
            catch (Exception ex)
            {
                EX_Log.Print("Profile_Search_Textbox_GotFocus", ex);
            }
        }
        private void Profile_Search_Textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                ProfileSearchTextbox_Caret.Visibility = Visibility.Collapsed;
                // The hint brush comes back only when the box is left empty. FindResource throws
                // if the resource key is missing, and that is logged by the catch.
                if (Profile_Search_Textbox.Text == "" || Profile_Search_Textbox.Text == null)
                    Profile_Search_Textbox.Background = (VisualBrush)this.FindResource("Liberator_Style_SearchIcon_TextBox_HintText");
            }
            catch (Exception ex)
            {
                EX_Log.Print("Profile_Search_Textbox_LostFocus", ex);
            }
        }
        private void Profile_Search_Textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
           
        }

        private void Profile_Search_Textbox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret(ProfileSearchTextbox_Caret, Profile_Search_Textbox, 0, 0);
        }

        #endregion

        /// <summary>
        /// Opens the popup in edit mode: the add-folder button is shown and the apply button is
        /// hidden. On the first open, the loading image is shown, the chosen icon is cleared and
        /// GetAllIcon builds the rows on a new thread and shows the popup when done. On later
        /// opens, every folder's selection is cleared and the folder is collapsed before the popup
        /// is shown directly.
        /// </summary>
        private void Icon_Edit_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.IsIconEditPage = true;
                if (!DataCenter.IconUILoad)
                {
                    UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    Icon_AddNewFolderButton.Visibility = Visibility.Visible;
                    Icon_ApplyButton.Visibility = Visibility.Collapsed;
                    CurrentChooseIcon = null;

                    Thread BBB = new Thread(GetAllIcon);
                    BBB.Start();
                }
                else
                {
                    Icon_AddNewFolderButton.Visibility = Visibility.Visible;
                    Icon_ApplyButton.Visibility = Visibility.Collapsed;
                    foreach (IconListItem Iconfolder in IconList_Listview.Items)
                    {
                        Iconfolder.IconListView.UnselectAll();
                        Iconfolder.UnselectAll_UI();
                        Iconfolder.FoldButton.IsChecked = false;
                    }
                    
                    Icon_Popup.Visibility = Visibility.Visible;
                }
            }
            catch (System.Exception ex)
            {
                EX_Log.Print("Pop_Macro_Edit_IconEdit_Button_Click", ex);
            }
        }
        /// <summary>
        /// Sets the four icon paths in DataCenter, then rebuilds Liberator_IconFolder_List. First
        /// come built-in folder json files under the Program Files (x86) path, then the per-user
        /// json files under the program-data path for the current user's SID. A failure while
        /// reading the built-in files is logged and the user files are still read.
        /// </summary>
        public void InitIconList()
        {
            try
            {
                // Path_ProgramData is joined without a separator, so its value has to end with a
                // backslash for these paths to be valid.
                DataCenter.IconsListFilePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Liberator\" + DataCenter.PlatformInfo.CurUserSID + @"\" + "Icons" + @"\" + "Folder";
                DataCenter.BuildinIconsFolderListPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\" + "PELRAVEL" + @"\" + "PELRAVEL Center" + @"\" + "Liberator" + @"\" + "Icons" + @"\" + "Folder";
                DataCenter.BuildinIconsPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\" + "PELRAVEL" + @"\" + "PELRAVEL Center" + @"\" + "Liberator" + @"\" + "Icons" + @"\" + "Icons";
                DataCenter.IconsPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Liberator\" + DataCenter.PlatformInfo.CurUserSID + @"\" + "Icons" + @"\" + "Icons";
                if (DataCenter.Liberator_IconFolder_List == null) DataCenter.Liberator_IconFolder_List = new List<Liberator_IconFolder>();

                try
                {
                    DataCenter.Liberator_IconFolder_List.Clear();
                    // SearchOption.AllDirectories makes the json search recursive through
                    // subfolders.
                    string[] jsonFiles = Directory.GetFiles(DataCenter.BuildinIconsFolderListPath, "*.json", SearchOption.AllDirectories);

                    if (jsonFiles.Length != 0)
                    {
                        // 遍历每个Folder
                        foreach (string file in jsonFiles)
                        {
                            string folderjson = File.ReadAllText(file);
                            Liberator_IconFolder iconfolder_new = Newtonsoft.Json.JsonConvert.DeserializeObject<Liberator_IconFolder>(folderjson);

                            // Built-in folders are de-duplicated by ID: if two files share an ID,
                            // the first one read is kept. User folders below are added without
                            // this check.
                            if (!DataCenter.Liberator_IconFolder_List.Where(w => w.ID == iconfolder_new.ID).Any())
                            {
                                DataCenter.Liberator_IconFolder_List.Add(iconfolder_new);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    EX_Log.Print("Read Buildin Icon Folder Json ", ex);
                }

                // When the per-user folder does not exist yet, it is created and given access
                // rights, and there is nothing to read from it on this call.
                if (!Directory.Exists(DataCenter.IconsListFilePath))
                {
                    Directory.CreateDirectory(DataCenter.IconsListFilePath);
                    FolderFileData.SetDirEveryoneAccess(DataCenter.IconsListFilePath);
                }
                else
                {
                    string[] jsonFiles = Directory.GetFiles(DataCenter.IconsListFilePath, "*.json", SearchOption.AllDirectories);

                    if (jsonFiles.Length != 0)
                    {
                        // 遍历每个Folder
                        foreach (string file in jsonFiles)
                        {
                            string folderjson = File.ReadAllText(file);
                            Liberator_IconFolder iconfolder = Newtonsoft.Json.JsonConvert.DeserializeObject<Liberator_IconFolder>(folderjson);

                            DataCenter.Liberator_IconFolder_List.Add(iconfolder);
                        }
                    }
                }
                
            }
            catch (System.Exception ex)
            {
                EX_Log.Print("InitIconList", ex);
            }
        }
        public void InitIconList_UI()
        {
            try
            {
            }
            catch (System.Exception ex)
            {

            }
        }
        /// <summary>
        /// Rebuilds the built-in icon folders from the png files on disk. The list is cleared and
        /// reloaded through FolderFileData.GetAllIconFolderData, then the first four entries of
        /// DataCenter.BuildinIconsListPath (name to directory) are each synced with their
        /// directory. The result is saved with SaveAllIconFolder. If the dictionary has fewer than
        /// four entries, ElementAt throws, the error is logged and nothing is saved.
        /// </summary>
        public void GetAllBuildInIcon()
        {
            try
            {
                if (DataCenter.Liberator_IconFolder_List == null) DataCenter.Liberator_IconFolder_List = new List<Liberator_IconFolder>();
                DataCenter.Liberator_IconFolder_List.Clear();
                FolderFileData.GetAllIconFolderData();

                for (int i = 0; i < 4; i++)
                {
                    string Foldername = DataCenter.BuildinIconsListPath.ElementAt(i).Key;
                    List<string> Iconpath=FindAllIcons(DataCenter.BuildinIconsListPath[Foldername]);
                    // An existing folder is matched by name and synced by path, so icons still on
                    // disk keep their IDs. For example, saved a.png and b.png with b.png and c.png
                    // on disk removes a, keeps b with its old ID and adds c with a new ID.
                    if (DataCenter.Liberator_IconFolder_List.Where(w => w.Name == Foldername).Any())
                    {
                        Liberator_IconFolder iconfolder = DataCenter.Liberator_IconFolder_List.Where(w => w.Name == Foldername).First();
                        // ToList takes a snapshot, so removing from iconfolder.Icons inside the
                        // loop does not invalidate the enumeration.
                        foreach(var icons in iconfolder.Icons.ToList())
                        {
                            if (!Iconpath.Contains(icons.path))
                            {
                                iconfolder.Icons.Remove(icons);
                            }
                        }
                        foreach (var iconpath in Iconpath)
                        {
                            if (!iconfolder.Icons.Where(w=>w.path==iconpath).Any())
                            {
                                Liberator_Icon NewIcon = new Liberator_Icon();
                                NewIcon.FolderID = iconfolder.ID;
                                NewIcon.path = iconpath;
                                NewIcon.ID=Guid.NewGuid();
                                if(NewIcon.tag==null)  NewIcon.tag = new List<string>();
                                iconfolder.Icons.Add(NewIcon);
                            }
                        }
                        // After syncing, icons are reordered by path with NaturalStringComparer
                        // and the sorted list replaces the folder's list.
                        NaturalStringComparer comparer = new NaturalStringComparer();
                        List<Liberator_Icon> SortIcons = iconfolder.Icons.OrderBy(item => item.path, comparer).ToList();
                        iconfolder.Icons= SortIcons;
                    }
                    else
                    {
                        // A built-in name with no saved folder gets a new folder ID, and every png
                        // found becomes a new icon with an empty tag list.
                        Liberator_IconFolder iconfolder = new Liberator_IconFolder();
                        iconfolder.ID = Guid.NewGuid();
                        iconfolder.Name = Foldername;
                        iconfolder.Icons = new List<Liberator_Icon>();
                        foreach (var iconpath in Iconpath)
                        {
                            Liberator_Icon NewIcon = new Liberator_Icon();
                            NewIcon.FolderID = iconfolder.ID;
                            NewIcon.path = iconpath;
                            NewIcon.ID = Guid.NewGuid();
                            if (NewIcon.tag == null) NewIcon.tag = new List<string>();
                            iconfolder.Icons.Add(NewIcon);
                        }
                        NaturalStringComparer comparer = new NaturalStringComparer();
                        List<Liberator_Icon> SortIcons = iconfolder.Icons.OrderBy(item => item.path, comparer).ToList();
                        iconfolder.Icons = SortIcons;
                        DataCenter.Liberator_IconFolder_List.Add(iconfolder);
                    }

                    
                }
                FolderFileData.SaveAllIconFolder();
            }
            catch (System.Exception ex)
            {
                EX_Log.Print("GetAllBuildInIcon", ex);
            }
        }
        /// <summary>
        /// Returns the paths of all png files under folderPath, searching subfolders too. A missing
        /// directory or an exception only writes to the console, so callers always get a list,
        /// which is empty in those cases.
        /// </summary>
        public List<string> FindAllIcons(string folderPath)
        {
            List<string> imagePaths = new List<string>();


            try
            {
                // Check if the specified directory exists
                if (Directory.Exists(folderPath))
                {
                    // Get all image files in the folder using the specified search pattern
                    string[] files = Directory.GetFiles(folderPath, "*.png", SearchOption.AllDirectories);

                    foreach (string file in files)
                    {
                        // Add each file path to the list
                        imagePaths.Add(file);
                    }
                }
                else
                {
                    Console.WriteLine($"The directory '{folderPath}' does not exist.");
                }
            }
            catch (Exception ex)
            {
                // Handle any exceptions
                Console.WriteLine($"An error occurred: {ex.Message}");
            }

            return imagePaths; // Return an empty list if an error occurs or no icons are found
        }
        private void IconPage_CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.IsIconEditPage)
            {
                // In choose mode, closing with an icon other than the one held when the popup
                // opened asks the user about the unsaved change. Either icon may be null here.
                if (CurrentChooseIcon?.ID != CurrentChooseIcon_Temp?.ID)
                {
                    IconChangeNotSave_Message_Canvas.Visibility = Visibility.Visible;
                }
                else
                {
                    // Closing clears the popup background, leaves edit mode and hides the popup.
                    Icon_Popup.Background = new SolidColorBrush(Colors.Transparent);
                    DataCenter.IsIconEditPage = false;
                    Icon_Popup.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Icon_Popup.Background = new SolidColorBrush(Colors.Transparent);
                DataCenter.IsIconEditPage = false;
                Icon_Popup.Visibility = Visibility.Collapsed;
            }

        }
        #endregion

        /// <summary>
        /// Opens the popup in choose mode: the add-folder button is hidden and the apply button is
        /// shown. CurrentChooseIcon is copied to CurrentChooseIcon_Temp so
        /// IconPage_CloseButton_Click can detect a change. On the first open, the rows are built on
        /// a new thread. Otherwise, the folder holding the current icon is expanded with that icon
        /// selected, and every other folder is collapsed and unselected. With no current icon, the
        /// earlier selection is left untouched.
        /// </summary>
        private void Pop_Macro_Edit_IconEdit_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!DataCenter.IconUILoad)
                {
                    UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    Icon_AddNewFolderButton.Visibility = Visibility.Collapsed;
                    Icon_ApplyButton.Visibility = Visibility.Visible;
                    CurrentChooseIcon_Temp = CurrentChooseIcon;
                    
                    Thread BBB = new Thread(GetAllIcon);
                    BBB.Start();
                }
                else
                {
                    Icon_AddNewFolderButton.Visibility = Visibility.Collapsed;
                    Icon_ApplyButton.Visibility = Visibility.Visible;
                    if (CurrentChooseIcon != null)
                    {
                        foreach (IconListItem Iconfolder in IconList_Listview.Items)
                        {
                            Iconfolder.IconListView.UnselectAll();
                            // Folders are matched by folder ID and icons by icon ID. Both the list
                            // view's SelectedIndex and each item's IsSelected flag are set, so the
                            // two stay consistent.
                            if (Iconfolder.TargetFolderID == CurrentChooseIcon.FolderID)
                            {
                                for (int i = 0; i < Iconfolder.IconList.Count; i++)
                                {
                                    if (Iconfolder.IconList[i].ID == CurrentChooseIcon.ID)
                                    {
                                        Iconfolder.IconListView.SelectedIndex = i; 
                                        Iconfolder.IconList[i].IsSelected = true;
                                    }
                                    else
                                    {
                                        Iconfolder.IconList[i].IsSelected = false;
                                    }
                                }
                                Iconfolder.FoldButton.IsChecked = true;
                            }
                            else
                            {
                                for (int i = 0; i < Iconfolder.IconList.Count; i++)
                                {
                                    Iconfolder.IconList[i].IsSelected = false;
                                }
                                Iconfolder.FoldButton.IsChecked = false;
                            }
                        }
                    }
                    CurrentChooseIcon_Temp = CurrentChooseIcon;

                    Icon_Popup.Visibility = Visibility.Visible;
                }
            }
            catch (System.Exception ex)
            {
                EX_Log.Print("Pop_Macro_Edit_IconEdit_Button_Click", ex);
            }
        }
        /// <summary>
        /// Runs on a worker thread and fills IconList_Listview: the four named folders come first
        /// in a fixed order, then all others in list order. AddNewIconListtoUI does its own Invoke
        /// for each folder. It then restores the selection of CurrentChooseIcon, sets
        /// DataCenter.IconUILoad and shows the popup with the sort button checked.
        /// </summary>
        private void GetAllIcon()
        {
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    IconList_Listview.Items.Clear();
                }));

                // Only folders with these names are ordered; for example, a list holding Video,
                // Custom and General is shown as General, Video, Custom.
                List<string> orderedFolderNames = new List<string> { "General", "Gaming", "Video", "Creator" };

                // Iterate through the ordered names to fetch folders.
                foreach (var folderName in orderedFolderNames)
                {
                    var iconfolder = DataCenter.Liberator_IconFolder_List
                                                .FirstOrDefault(f => f.Name == folderName);
                    if (iconfolder != null)
                    {
                        AddNewIconListtoUI(iconfolder);
                    }
                }

                // Add any remaining folders that are not listed in orderedFolderNames.

                foreach (Liberator_IconFolder iconfolder in DataCenter.Liberator_IconFolder_List)
                {
                    if (!orderedFolderNames.Contains(iconfolder.Name))
                    {
                        AddNewIconListtoUI(iconfolder);
                    }
                }
                if (CurrentChooseIcon != null)
                {
                    List<Action> updates = new List<Action>();
                    // Handle the selection update after all icons are added.
                    Dispatcher.Invoke(new Action(() =>
                    {
                    foreach (IconListItem Iconfolder in IconList_Listview.Items)
                    {
                        if (Iconfolder.TargetFolderID == CurrentChooseIcon.FolderID)
                        {
                            for (int i = 0; i < Iconfolder.IconList.Count; i++)
                            {
                                if (Iconfolder.IconList[i].ID == CurrentChooseIcon.ID)
                                {
                                    // The for variable i is shared by every iteration, so its
                                    // current value is copied into a local before the closure
                                    // captures it.
                                    int selectedIndex = i;
                                    updates.Add(() => {
                                        Iconfolder.IconListView.UnselectAll();
                                        Iconfolder.IconListView.SelectedIndex = selectedIndex;
                                        foreach (var Icon in Iconfolder.IconList)
                                        {
                                            // Marks only the chosen icon as selected and clears
                                            // the flag on every other icon in the folder.
                                            Icon.IsSelected = Icon.ID == CurrentChooseIcon.ID;
                                        }
                                        Iconfolder.FoldButton.IsChecked = true;
                                    });
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Unselect and reset others in the group.
                            updates.Add(() => {
                                Iconfolder.IconListView.UnselectAll();
                                foreach (var Icon in Iconfolder.IconList)
                                {
                                    Icon.IsSelected = false;
                                }
                                Iconfolder.FoldButton.IsChecked = false;
                            });
                        }

                    }
                    }));
                    Application.Current.Dispatcher.InvokeAsync(async () =>
                    {
                        foreach (var update in updates)
                        {
                            update();
                        }

                    });
                }

                DataCenter.IconUILoad = true;
                Dispatcher.Invoke(new Action(() =>
                {
                    Icon_Popup.Visibility = Visibility.Visible;

                    UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    Icon_Sort_Button.IsChecked = true;
                }));
            }
            catch (System.Exception ex)
            {
                EX_Log.Print("GetAllIcon", ex);
            }

        }
        /// <summary>
        /// Builds one IconListItem row for a folder. A folder counts as built-in when its name is a
        /// key of DataCenter.BuildinIconsListPath. The four known names then show a localized title
        /// from resources, and a missing resource yields a null title. Other folders show their
        /// stored name.
        /// </summary>
        private void AddNewIconListtoUI(Liberator_IconFolder iconfolder)
        {
            try
            {
                bool IsExport = true;
                string FolderName = "";
                bool IsBuildIn = false;
                Dictionary<string, string> folderMapping = new Dictionary<string, string>
                {
                    { "General", "T_Liberator_General" },
                    { "Gaming", "T_Liberator_Gaming" },
                    { "Creator", "T_Liberator_Creativetools" },
                    { "Video", "T_Liberator_Video" }
                };
                if (DataCenter.BuildinIconsListPath.ContainsKey(iconfolder.Name))
                {
                    FolderName = folderMapping.TryGetValue(iconfolder.Name, out string resourceKey)
                        ? (string)TryFindResource(resourceKey)
                        : iconfolder.Name;
                    IsExport = false;
                    IsBuildIn = true;
                }
                else
                {
                    FolderName = iconfolder.Name;
                    IsBuildIn = false;
                }
                // The row and its icon controls are created inside Invoke because this method is
                // called from the GetAllIcon worker thread.
                Dispatcher.Invoke(new Action(() =>
                {
                    IconListItem Folder = new IconListItem();
                    Folder.Init(iconfolder.ID, IsBuildIn);
                    Folder.IconFolderName = FolderName;
                    Folder.IsBuildIn = IsBuildIn;
                    int FolderCount = 0;
                    // Each of the four named folders shows at most a fixed number of icons in list
                    // order: General 70, Gaming 54, Creator 50, Video 38. A General folder with
                    // 100 icons shows its first 70, and any other folder shows all its icons.
                    foreach (var icon in iconfolder.Icons)
                    {
                        FolderCount++;
 
                        AddNewIcontoUI(iconfolder, icon, Folder);
                        if (iconfolder.Name.Equals("General") && FolderCount >= 70) break;
                        if (iconfolder.Name.Equals("Gaming") && FolderCount >= 54) break;
                        if (iconfolder.Name.Equals("Creator") && FolderCount >= 50) break;
                        if (iconfolder.Name.Equals("Video") && FolderCount >= 38) break;
                        if (FolderCount >= iconfolder.Icons.Count) break;
                        
                    }

                    IconList_Listview.Items.Add(Folder);
                }));
            }
            catch (Exception ex)
            {
                EX_Log.Print("AddNewIconListtoUI" + ex);
            }
        }

        /// <summary>
        /// Creates one Icon control for the folder, passing the class's IsEdit value, copies the
        /// icon's ID, path and tag, and adds it to the row. It runs on the UI thread inside
        /// AddNewIconListtoUI's Invoke.
        /// </summary>
        private void AddNewIcontoUI(Liberator_IconFolder Folder, Liberator_Icon iconitem, IconListItem List)
        {
            try
            {
                Icon icon = new Icon(Folder.ID,false,IsEdit);
                icon.ID = iconitem.ID;
                icon.Path = iconitem.path;
                icon.Tag = iconitem.tag;
                List.AddItem(icon);
            }
            catch (Exception ex)
            {
                EX_Log.Print("AddNewIcontoUI" + ex);
            }
        }
        /// <summary>
        /// Prepares one closure per folder and then runs them all in a single Invoke before showing
        /// the popup. Unlike GetAllIcon, it applies no folder order or icon caps, restores no
        /// selection and does not set DataCenter.IconUILoad. Icons are editable only in folders
        /// whose name is not a built-in key.
        /// </summary>
        private void GetAllIcon_New()
        {
            List<Action> uiActions = new List<Action>();
            foreach (var iconfolder in DataCenter.Liberator_IconFolder_List)
            {

                bool isEdit= !DataCenter.BuildinIconsListPath.ContainsKey(iconfolder.Name);
                bool isBuildIn = !isEdit;
                string folderName = GetResourceNameByFolderName(iconfolder.Name);
                uiActions.Add(() =>
                {
                    IconListItem Folder = new IconListItem();
                    Folder.Init(iconfolder.ID, false);
                    Folder.IconFolderName = folderName;
                    Folder.IsBuildIn = isBuildIn;

                    foreach (var icon in iconfolder.Icons)
                    {
                        Icon iconele = new Icon(iconfolder.ID,false, isEdit);

                        iconele.ID = icon.ID;
                        iconele.Path = icon.path;
                        iconele.tag = icon.tag;
                        Folder.AddItem(iconele);
                    }

                    IconList_Listview.Items.Add(Folder);
                });
            }
            Dispatcher.Invoke(new Action(() =>
            {
                foreach (var action in uiActions)
                {
                    action();
                }
                
                Icon_Popup.Visibility = Visibility.Visible;

                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }));
        }
        /// <summary>
        /// Maps the four built-in folder names to localized titles. Unknown names come back
        /// unchanged, and a missing resource gives null.
        /// </summary>
        private string GetResourceNameByFolderName(string folderName)
        {
            switch (folderName)
            {
                case "General":
                    return (string)TryFindResource("T_Liberator_General");
                case "Gaming":
                    return (string)TryFindResource("T_Liberator_Gaming");
                case "Creator":
                    return (string)TryFindResource("T_Liberator_Creativetools");
                case "Video":
                    return (string)TryFindResource("T_Liberator_Video");
                default:
                    return folderName;  // Return the folder name as is for unknown folders
            }
        }
        /// <summary>
        /// In choose mode with an icon selected, the preview image is loaded from the icon's path.
        /// Temp is then updated so a later close sees no unsaved change. In both modes, the popup
        /// background is cleared and edit mode is left, while the popup's visibility is not changed
        /// here.
        /// </summary>
        private void Icon_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.IsIconEditPage)
            {
                if (CurrentChooseIcon != null)
                {
                    Pop_Macro_Edit_Icon.Source = GetIconBitMap(CurrentChooseIcon.path);
                    CurrentChooseIcon_Temp = CurrentChooseIcon;
                }
                
            }
            Icon_Popup.Background = new SolidColorBrush(Colors.Transparent);
            DataCenter.IsIconEditPage = false;
            
        }

        /// <summary>
        /// Adds an empty user folder named from the T_Liberator_NewCategory resource. If that name
        /// is taken, the lowest free "(n)" suffix starting at 1 is used, for example "New" and
        /// "New(1)" existing gives "New(2)". The list is saved before the row is added, and the row
        /// can be added directly because this handler runs on the UI thread.
        /// </summary>
        private void Icon_AddNewFolderButton_Click(object sender, RoutedEventArgs e)
        {
            Liberator_IconFolder iconfolder=new Liberator_IconFolder();
            iconfolder.ID=Guid.NewGuid();
            iconfolder.Icons= new List<Liberator_Icon>();
            string NewFoldername = (string)TryFindResource("T_Liberator_NewCategory");
            if (DataCenter.Liberator_IconFolder_List.Where(w => w.Name == NewFoldername).Any())
            {
                int count=1;
                while(DataCenter.Liberator_IconFolder_List.Where(w => w.Name == NewFoldername+"("+count+")").Any())
                {
                    count++;
                }
                iconfolder.Name = NewFoldername + "("+count+")";
            }
            else
            {
                iconfolder.Name = NewFoldername;
            }
            DataCenter.Liberator_IconFolder_List.Add(iconfolder);
            FolderFileData.SaveAllIconFolder();
            
            IconListItem Folder = new IconListItem();
            Folder.Init(iconfolder.ID, false);
            Folder.IconFolderName = iconfolder.Name;
            Folder.IsBuildIn = false;
            IconList_Listview.Items.Add(Folder);
        }

        /// <summary>
        /// Cancelling the add-icons popup goes through DataCenter._MainUI. It hides the popup,
        /// drops the pending new-icon rows and clears the target folder ID.
        /// </summary>
        private void AddNewIcons_CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainUI.Icon_AddIcon_Popup.Visibility = Visibility.Collapsed;
            DataCenter._MainUI.NewIconList_Panel.Children.Clear();
            this.TargetIconFolderID=Guid.Empty;
        }
        #endregion
    }
}
