/*
 * Shows one folder of profiles as a WPF control: a header that expands into a nested profile list,
 * plus a menu popup for folder actions. LoadDate fills the control from a Liberator_Folder. The
 * add, copy and delete handlers change DataCenter.Liberator_Folder_List_D1 and the nested list
 * together, then persist through FolderFileData.SaveAllFolder. Edit, rename, export and
 * profile-delete requests are passed to canvases on DataCenter._MainUI by writing target IDs and
 * texts into it. Selecting a profile publishes deep copies as DataCenter.CurrentFolder and
 * CurrentProfile and redraws the main window, with DataCenter.profilechangeFlag guarding against
 * re-entry while other folders are unselected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UC_Liberator;
using static UC_Liberator.DataCenter;

namespace UC_Liberator
{
    /// <summary>
    /// FolderListItem.xaml 的互動邏輯
    /// </summary>
    public partial class FolderListItem : UserControl
    {
        /// <summary>
        /// Backing field for FolderName; the setter also pushes the value into the Folder_Title
        /// text block.
        /// </summary>
        private string _FolderName;
        private bool _Currentused;
        public bool IsDefault { get; set; }

        /// <summary>
        /// Folder display name. Each assignment also updates the visible title.
        /// </summary>
        public string FolderName
        {
            get { return _FolderName; }
            set
            {
                _FolderName = value;


                // Dispatcher.Invoke runs the title update synchronously on the control's UI
                // thread, so the name can be set from another thread without a cross-thread access
                // error.
                this.Dispatcher.Invoke(() =>
                {
                    Folder_Title.Text = _FolderName;
                });
            }
        }
        /// <summary>
        /// Identity of the folder. Every handler uses it to find the matching Liberator_Folder in
        /// DataCenter.Liberator_Folder_List_D1 and the folder's JSON file.
        /// </summary>
        public Guid FolderID { get; set; }

        /// <summary>
        /// Path of the file linked to the folder. The edit and selection handlers extract a shell
        /// icon from it when it is not blank.
        /// </summary>
        public string LinkPath { get; set; }
        public bool Currentused
        {
            get { return _Currentused; }
            set
            {
                _Currentused = value;
            }
        }
        /// <summary>
        /// Copies one folder's fields and profiles into the control. It returns true on success; on
        /// any exception it logs and returns false, and fields set before the failure stay set.
        /// </summary>
        public bool LoadDate(Liberator_Folder liberator_Folder)
        {
            try
            {
                FolderName = liberator_Folder.FolderName;
                IsDefault = liberator_Folder.IsDefault;
                FolderID = liberator_Folder.FolderID;
                LinkPath = liberator_Folder.FolderLink;
                FolderID = liberator_Folder.FolderID;
                // Clears the list first so that reloading a folder does not append duplicates. The
                // profile objects are then added in the same order as
                // liberator_Folder.ProfileList, and DeleteProfile relies on that index alignment.
                Profile_ListView.Items.Clear();
                foreach (Liberator_Profile item in liberator_Folder.ProfileList)
                {
                    Profile_ListView.Items.Add(item);
                }
                // A default folder gets no folder menu button and no profile context menu, so its
                // profiles cannot be renamed, copied or deleted through this control.
                if (IsDefault)
                {
                    this.FolderMenu_Button.Visibility = Visibility.Hidden;
                    Profile_ListView.ContextMenu = null;
                }
                return true;
            }
            catch (Exception e)
            {
                EX_Log.Print($"FolderListItem.LoadDate()", e);
                return false;
            }
        }
        public FolderListItem()
        {
            InitializeComponent();

            // Binding context is the control itself, so the XAML can bind to its own properties.
            this.DataContext = this;
        }
        /// <summary>
        /// Expands the folder. Each profile row takes 95 units and the header takes 100: for
        /// example, 3 profiles give 3 * 95 + 100 = 385 for both the control and its border.
        /// </summary>
        private void Folder_OpenList_Button_Checked(object sender, RoutedEventArgs e)
        {

            Profile_ListView.Visibility = Visibility.Visible;
            this.Height = Profile_ListView.Items.Count * 95 + 100;
            MainBorder.Height = Profile_ListView.Items.Count * 95 + 100;

            // Re-lays out the main window's folder list so that rows below this item move to fit
            // the new height.
            DataCenter._MainUI.Profile_ListView.UpdateLayout();
        }

        /// <summary>
        /// Collapses the folder back to its 100-unit header height and re-lays out the outer list.
        /// </summary>
        private void Folder_OpenList_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            Profile_ListView.Visibility = Visibility.Hidden;
            this.Height = 100;
            MainBorder.Height = 100;
            DataCenter._MainUI.Profile_ListView.UpdateLayout();
        }

        /// <summary>
        /// The popup opens only for non-default folders. For a default folder the toggle can become
        /// checked without showing anything.
        /// </summary>
        private void FolderMenu_Button_Checked(object sender, RoutedEventArgs e)
        {
            if (IsDefault == false)
            {
                Folder_Menu_Popup.IsOpen = true;
            }
        }

        private void FolderMenu_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            Folder_Menu_Popup.IsOpen = false;
        }

        /// <summary>
        /// Unchecks the menu toggle whenever the popup closes by any route, so the next click opens
        /// the popup again instead of only unchecking the toggle.
        /// </summary>
        private void Folder_Menu_Popup_Closed(object sender, EventArgs e)
        {
            FolderMenu_Button.IsChecked = false;
        }

        /// <summary>
        /// Prepares the main window's folder-edit canvas. targetID records which folder the canvas
        /// will change, and the name box starts with the current name.
        /// </summary>
        private void Folder_Menu_Edit_Click(object sender, RoutedEventArgs e)
        {
            Folder_Menu_Popup.IsOpen = false;
            DataCenter._MainUI.targetID = FolderID;
            DataCenter._MainUI.EditFolder_FolderName.Text = FolderName;
            // The link text and icon are written only for a non-blank LinkPath. Otherwise those
            // edit-canvas fields keep whatever values they already held.
            if (string.IsNullOrEmpty(LinkPath) == false && string.IsNullOrWhiteSpace(LinkPath) == false)
            {
                DataCenter._MainUI.EditFolder_LinkPath_Textblock.Text = LinkPath;


                // An icon is extracted only if the file exists on disk. If extraction or
                // conversion returns null, the previous icon image is kept.
                if (File.Exists(LinkPath))
                {
                    System.Drawing.Icon targetIcon = IconExtractor.GetIconFromFilePath(LinkPath);

                    if (targetIcon != null)
                    {
                        ImageSource convertedIcon = IconExtractor.ConvertIconToImageSource(targetIcon);
                        if (convertedIcon != null)
                        {
                            DataCenter._MainUI.EditFolder_AppIcon.Source = convertedIcon;
                        }
                    }
                }



            }
            DataCenter._MainUI.EditFolder_Canvas.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Asks for a target directory with the WinForms folder browser. Only on OK does it fill
        /// the main window's export canvas with the path, this folder's ID and name, and one
        /// checkbox per listed profile, then show the canvas.
        /// </summary>
        private void Folder_Menu_Export_Click(object sender, RoutedEventArgs e)
        {
            Folder_Menu_Popup.Visibility = Visibility.Hidden;
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult dr = folderBrowserDialog1.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                _MainUI.TargetFolderPath = folderBrowserDialog1.SelectedPath;
                _MainUI.TargetFolderID = FolderID;
                _MainUI.ExportFolderName_Textblock.Text = FolderName;
                // Builds the checkbox options from the UI list rather than the data model, in the
                // order the profiles are displayed.
                foreach (Liberator_Profile item in Profile_ListView.Items)
                {
                    ExportProfileCheckbox option = new ExportProfileCheckbox();
                    option.ProfileID = item.ProfileID;
                    option.ProfileName = item.ProfileName;
                    _MainUI.ExportProfile_List.Children.Add(option);
                }
                _MainUI.ExportFolder_Canvas.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Creates a new profile with a unique localized name and one default macro for each of the
        /// three buttons. It appends the profile to the model folder and to the list, saves,
        /// selects it and re-expands the folder.
        /// </summary>
        private void Folder_Menu_AddProfile_Click(object sender, RoutedEventArgs e)
        {
            Liberator_Profile liberator_Profile = new Liberator_Profile();
            foreach (Liberator_Folder item in DataCenter.Liberator_Folder_List_D1)
            {
                // Only the folder whose ID matches this control is changed, and the loop stops
                // after it.
                if (item.FolderID == FolderID)
                {
                    if (liberator_Profile.ProfileID == Guid.Empty)
                    {
                        liberator_Profile.SetProfile_NewID();
                    }
                    if (string.IsNullOrEmpty(liberator_Profile.ProfileName))
                    {
                        // Naming rule: use the localized base name if it is free; otherwise use
                        // the smallest count from 1 up for which "base(count)" is free. For
                        // example, if "base" and "base(1)" exist, the new profile gets "base(2)".
                        if (item.ProfileList.Where(w => w.ProfileName == _MainUI.TryFindResource("T_Liberator_Profile") as string).Any())
                        {
                            int count = 1;
                            while (item.ProfileList.Where(w => w.ProfileName == _MainUI.TryFindResource("T_Liberator_Profile") as string + "(" + count.ToString() + ")").Any())
                            {
                                count += 1;
                            }
                            string ProfileName = _MainUI.TryFindResource("T_Liberator_Profile") as string + "(" + count.ToString() + ")";
                            liberator_Profile.SetProfile_ProfileName(ProfileName);
                        }
                        else
                        {
                            liberator_Profile.SetProfile_ProfileName(_MainUI.TryFindResource("T_Liberator_Profile") as string);
                        }
                    }

                    // Each button gets its localized name and a macro list created if missing,
                    // then exactly one default macro from AddDefaultMacro.
                    liberator_Profile.LeftButtonName = _MainUI.TryFindResource("T_Liberator_LButton") as string;
                    if (liberator_Profile.LeftButtonMacro == null) liberator_Profile.LeftButtonMacro = new List<Liberator_MacroItem>();
                    liberator_Profile.LeftButtonMacro.Add(AddDefaultMacro(EnumButtonType.Left));
                    liberator_Profile.RightButtonName = _MainUI.TryFindResource("T_Liberator_RButton") as string;
                    if (liberator_Profile.RightButtonMacro == null) liberator_Profile.RightButtonMacro = new List<Liberator_MacroItem>();
                    liberator_Profile.RightButtonMacro.Add(AddDefaultMacro(EnumButtonType.Right));
                    liberator_Profile.MiddleButtonName = _MainUI.TryFindResource("T_Liberator_MButton") as string;
                    if (liberator_Profile.MiddleButtonMacro == null) liberator_Profile.MiddleButtonMacro = new List<Liberator_MacroItem>();
                    liberator_Profile.MiddleButtonMacro.Add(AddDefaultMacro(EnumButtonType.Middle));
                    // A new profile starts with DeviceApply false. DeleteProfile looks for a
                    // profile with this flag set when it needs a fallback selection.
                    liberator_Profile.DeviceApply = false;
                    // The profile is appended to the model list and to the UI list at the same
                    // point, which keeps the two lists index-aligned for DeleteProfile.
                    item.ProfileList.Add(liberator_Profile);
                    FolderFileData.SaveAllFolder();
                    Profile_ListView.Items.Add(liberator_Profile);
                    // Selecting the new profile raises Profile_ListView_SelectionChanged, which
                    // makes it the current profile in the main window.
                    Profile_ListView.SelectedItem = liberator_Profile;
                    // Toggling the button off and then on fires Unchecked and then Checked, so the
                    // list is shown and resized to the new count even if it was already open.
                    Folder_OpenList_Button.IsChecked = false;
                    Folder_OpenList_Button.IsChecked = true;
                    if (Folder_OpenList_Button.IsChecked == true)
                    {
                        this.Height = Profile_ListView.Items.Count * 95 + 100;
                        MainBorder.Height = Profile_ListView.Items.Count * 95 + 100;
                        DataCenter._MainUI.Profile_ListView.UpdateLayout();
                    }
                    break;
                }
            }

        }

        /// <summary>
        /// Deletes this whole folder, but only while the main window lists more than one folder.
        /// Otherwise it shows the localized warning canvas. Any exception is swallowed.
        /// </summary>
        private void Folder_Menu_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataCenter._MainUI.Profile_ListView.Items.Count > 1)
                {
                    //預設清單
                    if (this.Profile_ListView.SelectedIndex != -1)
                    {
                        if (DataCenter._MainUI.Profile_ListView.Items.Count > 1)
                        {
                            // Uses the first folder in the main list unless that folder is this
                            // one, in which case the second folder is used. The count check above
                            // guarantees a second folder exists.
                            if (DataCenter._MainUI.Profile_ListView.Items[0] != this)
                            {
                                (DataCenter._MainUI.Profile_ListView.Items[0] as FolderListItem).Profile_ListView.SelectedIndex = 0;
                            }
                            else
                            {
                                (DataCenter._MainUI.Profile_ListView.Items[1] as FolderListItem).Profile_ListView.SelectedIndex = 0;
                            }
                        }
                    }

                    // Each folder is stored as its own file, named by its GUID with a .json
                    // extension under FolderListFilePath. The file is removed before the in-memory
                    // entry.
                    File.Delete(DataCenter.FolderListFilePath + "\\" + FolderID.ToString() + ".json");
                    // Removes the model entry whose ID matches this folder, then the control
                    // itself from the main list, and saves what remains.
                    for (int i = 0; i < DataCenter.Liberator_Folder_List_D1.Count; i++)
                    {
                        if (DataCenter.Liberator_Folder_List_D1[i].FolderID == FolderID)
                        {
                            DataCenter.Liberator_Folder_List_D1.RemoveAt(i);

                        }
                    }
                    DataCenter._MainUI.Profile_ListView.Items.Remove(this);
                    FolderFileData.SaveAllFolder();
                }
                else
                {
                    _MainUI.Warning_MessageBoc_Textblock.Text = this.TryFindResource("T_Liberator_AtLeastMacro") as string;
                    _MainUI.WarningMessage_Canvas.Visibility = Visibility.Visible;
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens the profile-rename canvas for the selected profile. It does nothing when nothing
        /// is selected. The target profile is passed by name together with this folder's ID.
        /// </summary>
        private void MenuItem_Click_Rename(object sender, RoutedEventArgs e)
        {
            if (!(Profile_ListView.SelectedItem is Liberator_Profile))
                return;
            DataCenter._MainUI.EditProfile_ProfileName.Text = (Profile_ListView.SelectedItem as Liberator_Profile).ProfileName;
            DataCenter._MainUI.targetID = FolderID;
            DataCenter._MainUI.targetProfile = (Profile_ListView.SelectedItem as Liberator_Profile).ProfileName;

            DataCenter._MainUI.EditProfile_Canvas.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Duplicates the selected profile under the name "source(n)", using the smallest free n
        /// from 1 up. For example, copying "A" while "A(1)" exists gives "A(2)", and copying "A(1)"
        /// gives "A(1)(1)".
        /// </summary>
        private void MenuItem_Click_Copy(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (Liberator_Folder item in DataCenter.Liberator_Folder_List_D1)
                {
                    if (item.FolderID == FolderID)
                    {
                        int count = 1;
                        // If nothing is selected, the cast gives null and reading ProfileName
                        // throws. The catch below logs that case and nothing is added.
                        while (item.ProfileList.Where(w => w.ProfileName == (Profile_ListView.SelectedItem as Liberator_Profile).ProfileName + "(" + count.ToString() + ")").Any())
                        {
                            count += 1;
                        }
                        string ProfileName = (Profile_ListView.SelectedItem as Liberator_Profile).ProfileName + "(" + count.ToString() + ")";
                        // The copy gets a fresh GUID and new creation and modification times in
                        // UTC. Icons, names and macro lists are assigned from the source, and the
                        // List<Liberator_MacroItem> instances are shared by reference rather than
                        // duplicated.
                        Liberator_Profile liberator_Profile = new Liberator_Profile();
                        liberator_Profile.SetProfile_ProfileName(ProfileName);
                        liberator_Profile.ProfileID = Guid.NewGuid();
                        liberator_Profile.LeftButtonIcon = (Profile_ListView.SelectedItem as Liberator_Profile).LeftButtonIcon;
                        liberator_Profile.RightButtonIcon = (Profile_ListView.SelectedItem as Liberator_Profile).RightButtonIcon;
                        liberator_Profile.MiddleButtonIcon = (Profile_ListView.SelectedItem as Liberator_Profile).MiddleButtonIcon;
                        liberator_Profile.LeftButtonMacro = (Profile_ListView.SelectedItem as Liberator_Profile).LeftButtonMacro;
                        liberator_Profile.RightButtonMacro = (Profile_ListView.SelectedItem as Liberator_Profile).RightButtonMacro;
                        liberator_Profile.MiddleButtonMacro = (Profile_ListView.SelectedItem as Liberator_Profile).MiddleButtonMacro;
                        liberator_Profile.LeftButtonName = (Profile_ListView.SelectedItem as Liberator_Profile).LeftButtonName;
                        liberator_Profile.RightButtonName = (Profile_ListView.SelectedItem as Liberator_Profile).RightButtonName;
                        liberator_Profile.MiddleButtonName = (Profile_ListView.SelectedItem as Liberator_Profile).MiddleButtonName;
                        liberator_Profile.buildtime = DateTime.Now.ToUniversalTime();
                        liberator_Profile.Modifiedtime = DateTime.Now.ToUniversalTime();
                        // The copy is added to the model through the folder's own method and
                        // appended to the UI list, keeping both lists in the same order.
                        item.Add_Folder_ProfileListItem(liberator_Profile);
                        Profile_ListView.Items.Add(liberator_Profile);
                        // The height is recomputed only while the folder is expanded. A collapsed
                        // folder keeps its 100-unit header.
                        if (Folder_OpenList_Button.IsChecked == true)
                        {
                            this.Height = Profile_ListView.Items.Count * 95 + 100;
                            MainBorder.Height = Profile_ListView.Items.Count * 95 + 100;
                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                        }
                        FolderFileData.SaveAllFolder();
                    }

                }
            }
            catch (Exception ex)
            {
                EX_Log.Print($"MenuItem_Click_Copy", ex);
            }
        }

        /// <summary>
        /// Only records the folder and selected profile IDs in the main window and shows the
        /// delete-confirmation canvas; nothing is removed here. With no selection the cast yields
        /// null, the property access throws, the exception is swallowed, and the canvas stays
        /// hidden.
        /// </summary>
        public void MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._MainUI.DeleteFolderID = FolderID;
                DataCenter._MainUI.DeleteProfileID = (Profile_ListView.SelectedItem as Liberator_Profile).ProfileID;
                DataCenter._MainUI.DeleteProfileMessage_Canvas.Visibility = Visibility.Visible;
            }
            catch
            {

            }
        }

        /// <summary>
        /// The nested list would otherwise take wheel input and stop the outer folder list from
        /// scrolling. The event is re-raised as a MouseWheel event on the main window's list, and
        /// the original is marked handled.
        /// </summary>
        private void Profile_ListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;
                DataCenter._MainUI.Profile_ListView.RaiseEvent(eventArg);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Makes the profile selected in this folder the application-wide current profile and
        /// refreshes the main window's title, tooltip, button names, creation date and button
        /// icons. The button panel is then styled according to whether this folder is the default.
        /// </summary>
        private void Profile_ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Guard against re-entry. Calling UnselectAll on other folders raises their
                // SelectionChanged handlers, and with the flag set those calls skip this block and
                // run only the IsDefault styling at the end. The outer call's styling runs last,
                // so its styling is the one left on screen.
                if (DataCenter.profilechangeFlag == false)
                {
                    DataCenter.profilechangeFlag = true;
                    foreach (FolderListItem item in DataCenter._MainUI.Profile_ListView.Items)
                    {
                        if (item.FolderID != FolderID)
                        {
                            item.Profile_ListView.UnselectAll();
                        }
                    }

                    foreach (Liberator_Folder item in DataCenter.Liberator_Folder_List_D1)
                    {
                        if (item.FolderID == FolderID)
                        {

                            // The current folder is published as a deep copy, so edits in the main
                            // window do not change the stored list directly.
                            DataCenter.CurrentFolder = FolderFileData.DeepCopy(item);
                            // Blank links show the default game icon resource. For a non-blank
                            // link, a failed icon extraction leaves the previous image in place.
                            if (string.IsNullOrWhiteSpace(item.FolderLink) == false && string.IsNullOrWhiteSpace(item.FolderLink) == false)
                            {
                                System.Drawing.Icon targetIcon = IconExtractor.GetIconFromFilePath(item.FolderLink);

                                if (targetIcon != null)
                                {
                                    ImageSource convertedIcon = IconExtractor.ConvertIconToImageSource(targetIcon);
                                    if (convertedIcon != null)
                                    {
                                        DataCenter._MainUI.FolderLink_Image.Source = convertedIcon;
                                    }
                                }



                            }
                            else
                            {
                                DataCenter._MainUI.FolderLink_Image.Source = this.TryFindResource("Liberator_PNG_GameIconDefault") as BitmapImage;
                            }
                            break;
                        }
                    }

                    // Uses the selected profile, or the first listed profile when the selection
                    // was just cleared. If the list is empty, CurrentProfile keeps its earlier
                    // value.
                    if (Profile_ListView.SelectedItem != null)
                        DataCenter.CurrentProfile = FolderFileData.DeepCopy(Profile_ListView.SelectedItem as Liberator_Profile);
                    else
                    {
                        if (Profile_ListView.Items.Count > 0)
                            DataCenter.CurrentProfile = FolderFileData.DeepCopy(Profile_ListView.Items[0] as Liberator_Profile);
                    }



                    // The current folder is copied again from the first model entry with this ID.
                    // First() throws if none exists, which the catch below logs.
                    DataCenter.CurrentFolder = FolderFileData.DeepCopy((from w in DataCenter.Liberator_Folder_List_D1 where w.FolderID == FolderID select w).First());

                    DataCenter._MainUI.Main_FolderTitle.Text = FolderName;
                    DataCenter._MainUI.Main_ProfileTitle.Text = " > " + DataCenter.CurrentProfile.ProfileName;
                    DataCenter._MainUI.Title_WrapPanel.ToolTip = FolderName + " > " + DataCenter.CurrentProfile.ProfileName;
                    DataCenter._MainUI.Left_Button.Content = DataCenter.CurrentProfile.LeftButtonName;
                    DataCenter._MainUI.Mid_Button.Content = DataCenter.CurrentProfile.MiddleButtonName;
                    DataCenter._MainUI.Right_Button.Content = DataCenter.CurrentProfile.RightButtonName;
                    // Creation time is stored in UTC and shown as a local date, for example
                    // 2024/01/31.
                    DataCenter._MainUI.CreationTime_Textblock.Text = DataCenter.CurrentProfile.buildtime.ToLocalTime().ToString("yyyy/MM/dd");
                    // A button icon is drawn only when its path is non-blank. The tooltip shows
                    // the icon's first tag, or is removed when there are no tags. A missing icon
                    // clears both image and tooltip.
                    if (DataCenter.CurrentProfile.LeftButtonIcon != null && string.IsNullOrEmpty(DataCenter.CurrentProfile.LeftButtonIcon.path) == false
                      && string.IsNullOrWhiteSpace(DataCenter.CurrentProfile.LeftButtonIcon.path) == false)
                    {

                        DataCenter._MainUI.LeftButton_Icon.Source = DataCenter._MainUI.GetIconBitMap(DataCenter.CurrentProfile.LeftButtonIcon.path);
                        if (DataCenter.CurrentProfile.LeftButtonIcon.tag != null && DataCenter.CurrentProfile.LeftButtonIcon.tag.Count > 0)
                        {
                            DataCenter._MainUI.LeftButton_Icon.ToolTip = new ToolTip() { Content = DataCenter.CurrentProfile.LeftButtonIcon.tag.First() };
                        }
                        else
                        {
                            DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                        }
                    }
                    else
                    {
                        DataCenter._MainUI.LeftButton_Icon.Source = null;
                        DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                    }


                    // The middle button follows the same rule as the left: icon from a non-blank
                    // path, tooltip from the first tag.
                    if (DataCenter.CurrentProfile.MiddleButtonIcon != null && string.IsNullOrEmpty(DataCenter.CurrentProfile.MiddleButtonIcon.path) == false
                      && string.IsNullOrWhiteSpace(DataCenter.CurrentProfile.MiddleButtonIcon.path) == false)
                    {

                        DataCenter._MainUI.MidButton_Icon.Source = DataCenter._MainUI.GetIconBitMap(DataCenter.CurrentProfile.MiddleButtonIcon.path);
                        if (DataCenter.CurrentProfile.MiddleButtonIcon.tag != null && DataCenter.CurrentProfile.MiddleButtonIcon.tag.Count > 0)
                        {
                            DataCenter._MainUI.MidButton_Icon.ToolTip = new ToolTip() { Content = DataCenter.CurrentProfile.MiddleButtonIcon.tag.First() };
                        }
                        else
                        {
                            DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                        }
                    }
                    else
                    {
                        DataCenter._MainUI.MidButton_Icon.Source = null;
                        DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                    }

                    // The right button follows the same rule as the left and middle buttons.
                    if (DataCenter.CurrentProfile.RightButtonIcon != null && string.IsNullOrEmpty(DataCenter.CurrentProfile.RightButtonIcon.path) == false
                    && string.IsNullOrWhiteSpace(DataCenter.CurrentProfile.RightButtonIcon.path) == false)
                    {

                        DataCenter._MainUI.RightButton_Icon.Source = DataCenter._MainUI.GetIconBitMap(DataCenter.CurrentProfile.RightButtonIcon.path);
                        if (DataCenter.CurrentProfile.RightButtonIcon.tag != null && DataCenter.CurrentProfile.RightButtonIcon.tag.Count > 0)
                        {
                            DataCenter._MainUI.RightButton_Icon.ToolTip = new ToolTip() { Content = DataCenter.CurrentProfile.RightButtonIcon.tag.First() };
                        }
                        else
                        {
                            DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                        }
                    }
                    else
                    {
                        DataCenter._MainUI.RightButton_Icon.Source = null;
                        DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                    }
                    // Clearing the flag lets the next user selection run the full refresh again.
                    DataCenter.profilechangeFlag = false;
                }
                // For the default folder, all three button shapes get a semi-transparent fill and
                // an opaque stroke of one color, their edit controls are hidden, they are
                // unchecked, and the device canvas is disabled. For any other folder only the
                // device canvas is re-enabled.
                if (IsDefault)
                {
                    DataCenter._MainUI.LeftButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 85, 94, 107));
                    DataCenter._MainUI.LeftButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 85, 94, 107));
                    DataCenter._MainUI.LeftButton_Path.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                    DataCenter._MainUI.LeftButton_Edit.Visibility = Visibility.Hidden;

                    DataCenter._MainUI.Left_Button.IsChecked = false;
                    DataCenter._MainUI.MidButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 85, 94, 107));
                    DataCenter._MainUI.MidButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 85, 94, 107));
                    DataCenter._MainUI.MidButton_Path.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                    DataCenter._MainUI.MidButton_Edit.Visibility = Visibility.Hidden;

                    DataCenter._MainUI.Mid_Button.IsChecked = false;
                    DataCenter._MainUI.RightButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 85, 94, 107));
                    DataCenter._MainUI.RightButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 85, 94, 107));
                    DataCenter._MainUI.RightButton_Path.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                    DataCenter._MainUI.RightButton_Edit.Visibility = Visibility.Hidden;

                    DataCenter._MainUI.Right_Button.IsChecked = false;
                    DataCenter._MainUI.Device_Canvas.IsEnabled = false;
                }
                else
                {

                    DataCenter._MainUI.Device_Canvas.IsEnabled = true;
                }

            }
            catch (Exception ex)
            {
                EX_Log.Print("Profile_ListView_SelectionChanged", ex);
                // The flag must also be reset on failure. Otherwise every later selection change
                // would skip the refresh block.
                DataCenter.profilechangeFlag = false;
            }



        }
        /// <summary>
        /// Builds the single default macro step added to a new profile's button. All buttons share
        /// Index, Step, KeyType, Delay, Duration, Execution, Page and Key_1; only Key_2 and the
        /// localized KeyString differ per button. An enum value not listed here leaves Page, Key_1,
        /// Key_2 and KeyString unset.
        /// </summary>
        private Liberator_MacroItem AddDefaultMacro(EnumButtonType enumButtonType)
        {
            Liberator_MacroItem macroItem = new Liberator_MacroItem();

            macroItem.Index = 0;
            macroItem.Step = 1;
            macroItem.KeyType = 1;
            macroItem.Delay = 1;
            macroItem.Duration = 1;
            macroItem.Execution = 1;
            switch (enumButtonType)
            {
                case EnumButtonType.Left:
                    macroItem.Page = 2;

                    macroItem.Key_1 = 9;
                    macroItem.Key_2 = 1;
                    macroItem.KeyString = _MainUI.TryFindResource("T_Liberator_LButton") as string;
                    break;
                case EnumButtonType.Middle:
                    macroItem.Page = 2;

                    macroItem.Key_1 = 9;
                    macroItem.Key_2 = 3;
                    macroItem.KeyString = _MainUI.TryFindResource("T_Liberator_MButton") as string;
                    break;
                case EnumButtonType.Right:
                    macroItem.Page = 2;

                    macroItem.Key_1 = 9;
                    macroItem.Key_2 = 2;
                    macroItem.KeyString = _MainUI.TryFindResource("T_Liberator_RButton") as string;
                    break;

            }


            return macroItem;
        }

        /// <summary>
        /// Clears selections in every other folder item so that only this folder shows a selected
        /// profile. Exceptions are logged as text.
        /// </summary>
        private void Profile_ListView_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (FolderListItem item in DataCenter._MainUI.Profile_ListView.Items)
                {
                    if (item.FolderID != FolderID)
                    {
                        item.Profile_ListView.UnselectAll();
                    }
                }
            }
            catch (Exception err)
            {
                EX_Log.Print($"Profile_ListView_Selected" + err.ToString());
                ;
            }
        }

        /// <summary>
        /// Removes one profile from this folder in both the model and the list. If the folder
        /// becomes empty, it picks a fallback selection and deletes the folder itself. It then
        /// saves and closes the delete-confirmation canvas.
        /// </summary>
        public void DeleteProfile(Guid ProfileID)
        {
            try
            {
                // Proceeds only when the folder list has at least one entry and the first folder
                // holds at least one profile. Otherwise it goes straight to saving and closing the
                // canvas.
                if (DataCenter.Liberator_Folder_List_D1.Count >= 1)
                {
                    if (DataCenter.Liberator_Folder_List_D1.First().ProfileList.Count() >= 1)
                    {
                        // A deleted profile must not stay published as current, so CurrentProfile
                        // is cleared when it matches.
                        if (DataCenter.CurrentProfile.ProfileID == ProfileID)
                        {
                            DataCenter.CurrentProfile = null;
                        }

                        foreach (Liberator_Folder liberator_Folder in DataCenter.Liberator_Folder_List_D1)
                        {
                            if (liberator_Folder.FolderID == FolderID)
                            {
                                for (int i = 0; i < liberator_Folder.ProfileList.Count(); i++)
                                {
                                    if (liberator_Folder.ProfileList[i].ProfileID == ProfileID)
                                    {
                                        // The same index is removed from the UI list and the model
                                        // list. This is correct only because every add path
                                        // appends to both lists in the same order.
                                        Profile_ListView.Items.RemoveAt(i);
                                        liberator_Folder.ProfileList.RemoveAt(i);
                                        // The folder is now empty. The first profile in any folder
                                        // with DeviceApply set becomes current, and it is selected
                                        // in its folder's control, which raises that control's
                                        // SelectionChanged refresh.
                                        if (Profile_ListView.Items.Count == 0)
                                        {
                                            if (DataCenter.CurrentFolder.FolderID == FolderID)
                                                DataCenter.CurrentFolder = null;
                                            foreach (Liberator_Folder liberator_Folder1 in DataCenter.Liberator_Folder_List_D1)
                                            {
                                                foreach (Liberator_Profile liberator_profile1 in liberator_Folder1.ProfileList)
                                                {
                                                    if (liberator_profile1.DeviceApply == true)
                                                    {
                                                        DataCenter.CurrentFolder = FolderFileData.DeepCopy(liberator_Folder1);
                                                        DataCenter.CurrentProfile = FolderFileData.DeepCopy(liberator_profile1);
                                                        foreach (FolderListItem folderListItem in DataCenter._MainUI.Profile_ListView.Items)
                                                        {
                                                            if (folderListItem.FolderID == liberator_Folder1.FolderID)
                                                            {
                                                                foreach (Liberator_Profile liberator_Profile in folderListItem.Profile_ListView.Items)
                                                                {
                                                                    if (liberator_Profile.ProfileID == liberator_profile1.ProfileID)
                                                                    {
                                                                        folderListItem.Profile_ListView.SelectedItem = liberator_Profile;
                                                                        break;
                                                                    }
                                                                }
                                                                break;
                                                            }

                                                        }
                                                        break;
                                                    }
                                                }
                                            }

                                            // If no applied profile was found, the first profile
                                            // of the first folder in the main list is selected
                                            // instead.
                                            if (DataCenter.CurrentFolder == null || DataCenter.CurrentProfile == null)
                                            {
                                                //預設清單

                                                (DataCenter._MainUI.Profile_ListView.Items[0] as FolderListItem).Profile_ListView.SelectedIndex = 0;
                                            }

                                            try
                                            {
                                                // The empty folder's JSON file, model entry and
                                                // control are removed, in the same order as in
                                                // Folder_Menu_Delete. Failures here are logged
                                                // without stopping the rest of the deletion.
                                                File.Delete(DataCenter.FolderListFilePath + "\\" + FolderID.ToString() + ".json");
                                                for (int j = 0; j < DataCenter.Liberator_Folder_List_D1.Count; j++)
                                                {
                                                    if (DataCenter.Liberator_Folder_List_D1[j].FolderID == FolderID)
                                                    {
                                                        DataCenter.Liberator_Folder_List_D1.RemoveAt(j);

                                                    }
                                                }
                                                DataCenter._MainUI.Profile_ListView.Items.Remove(this);
                                            }
                                            catch (Exception er)
                                            {
                                                EX_Log.Print($"Remove Folder" + er);
                                            }
                                        }
                                        // The first remaining profile in this folder is selected.
                                        // For example, deleting B from A, B, C leaves A and C,
                                        // selects A, and an expanded folder becomes 2 * 95 + 100 =
                                        // 290 high.
                                        Profile_ListView.SelectedIndex = 0;


                                        if (Folder_OpenList_Button.IsChecked == true)
                                        {
                                            this.Height = Profile_ListView.Items.Count * 95 + 100;
                                            MainBorder.Height = Profile_ListView.Items.Count * 95 + 100;
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        }

                                        break;
                                    }

                                }
                                break;
                            }
                        }
                    }
                }

                // Saves on every path past the guards, then resets the pending-delete IDs to
                // Guid.Empty and hides the confirmation canvas.
                FolderFileData.SaveAllFolder();
                try
                {
                    DataCenter._MainUI.DeleteFolderID = Guid.Empty;
                    DataCenter._MainUI.DeleteProfileID = Guid.Empty;
                    DataCenter._MainUI.DeleteProfileMessage_Canvas.Visibility = Visibility.Hidden;
                }
                catch (Exception e)
                {
                    EX_Log.Print($"DeleteProfile", e);
                }
            }
            catch (Exception e)
            {
                EX_Log.Print($"DeleteProfile", e);
            }
        }
     
    }

}
