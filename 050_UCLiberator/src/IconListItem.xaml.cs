/*
 * A WPF user control for one icon folder in the main window's list: it keeps the folder's icons in
 * an observable collection bound to its list view, shows their count, and can fold or unfold to a
 * height that depends on that count. For a folder that is not built in, Init first puts one extra
 * entry at index 0, so the count shown and ItemsClear both skip that entry. A lock toggle hides or
 * shows the folder menu and locks or unlocks every icon. The menu offers rename, delete folder and
 * delete icons, and these change DataCenter's folder list and save it through FolderFileData.
 * Choosing an icon clears the selection in every other folder and sets the main window's
 * CurrentChooseIcon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Liberator
{
    public partial class IconListItem : UserControl
    {
        /// <summary>
        /// For a folder that is not built in, index 0 holds the entry added by Init, which is why
        /// the count shown is Count - 1.
        /// </summary>
        public ObservableCollection<Icon> IconList { get; private set; } = new ObservableCollection<Icon>();
        private string _IconFolderName;
        private string _IconNumber;
        /// <summary>
        /// Matched against Liberator_IconFolder.ID in DataCenter's folder list, and used as the
        /// json file name when the folder is deleted.
        /// </summary>
        public Guid TargetFolderID = Guid.Empty;
        /// <summary>
        /// Set by the delete-icons menu item and cleared when the lock is set again; while true,
        /// selection changes update nothing.
        /// </summary>
        private bool Deletemode = false;
        private bool _IsBuildIn;
        private Icon selectIcon;

        public IconListItem()
        {
            InitializeComponent();
            // Stays "0" until AddItem or RemoveItem first rewrites it.
            IconFolderNumber_Textblock.Text = "0";
            IconListView.ItemsSource = IconList;
            // The control is its own DataContext, so XAML bindings read its properties, such as
            // IconNumber.
            this.DataContext = this;
        }

        public string IconFolderName
        {
            set
            {
                _IconFolderName = value;
            }
            get
            {
                return this._IconFolderName;
            }
        }

        /// <summary>
        /// Raises PropertyChanged so bindings refresh; IconFolderName raises nothing, so the rename
        /// handlers write its text block directly.
        /// </summary>
        public string IconNumber
        {
            set
            {
                _IconNumber = value;
                OnPropertyChanged("IconNumber");
            }
            get
            {
                return this._IconNumber;
            }
        }

        /// <summary>
        /// Setting true hides the menu button, the REC element and the lock button; setting false
        /// does not show them again.
        /// </summary>
        public bool IsBuildIn
        {
            set
            {
                _IsBuildIn = value;
                if (_IsBuildIn)
                {
                    this.IconFolder_Menu_Button.Visibility = Visibility.Collapsed;
                    this.IconFolder_REC.Visibility = Visibility.Collapsed;
                    this.IconFolder_Lock_Button.Visibility = Visibility.Collapsed;
                }
                else
                {

                }
            }
            get
            {
                return this._IsBuildIn;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Walks from the end down to index 1, so index 0 survives: with 5 entries it removes 4, 3,
        /// 2 and 1. With 0 or 1 entries nothing is removed. The count text is left unchanged.
        /// </summary>
        public void ItemsClear()
        {
            try
            {
                for (int i = IconList.Count - 1; i >= 1; i--)
                {
                    IconList.RemoveAt(i);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The parameter only decides whether the leading entry is added; it does not set the
        /// IsBuildIn property, which the count logic reads.
        /// </summary>
        public void Init(Guid FolderID, bool IsBuildIn = false)
        {
            TargetFolderID = FolderID;
            if (!IsBuildIn)
            {
                Icon add = new Icon(TargetFolderID, true);
                IconList.Add(add);
            }
        }

        /// <summary>
        /// An icon whose Path is already in the list is not added again, but the count text is
        /// still refreshed. Example: a folder that is not built in, with its leading entry and 3
        /// icons, has Count 4 and shows "3".
        /// </summary>
        public void AddItem(Icon icon)
        {
            try
            {
                if (!IconList.Where(w => w.Path == icon.Path).Any())
                    IconList.Add(icon);
                if (IsBuildIn)
                    IconFolderNumber_Textblock.Text = (IconList.Count).ToString();
                else
                    IconFolderNumber_Textblock.Text = (IconList.Count - 1).ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The count text is rewritten after each icon. On an exception the loop stops and it is
        /// logged, but the icons added before it stay in the list.
        /// </summary>
        public void AddItem(List<Icon> icons)
        {
            try
            {
                foreach (var newicon in icons)
                {
                    if (!IconList.Where(w => w.Path == newicon.Path).Any())
                        IconList.Add(newicon);
                    if (IsBuildIn)
                        IconFolderNumber_Textblock.Text = (IconList.Count).ToString();
                    else
                        IconFolderNumber_Textblock.Text = (IconList.Count - 1).ToString();
                }
            }
            catch (Exception e)
            {
                EX_Log.Print("AddItem", e);
            }
        }


        /// <summary>
        /// Removes the first entry with the same Path. If none matches, First throws, the exception
        /// is swallowed and the count text is not updated.
        /// </summary>
        public void RemoveItem(Icon icon)
        {
            try
            {
                IconList.Remove(IconList.Where(w => w.Path == icon.Path).First());
                if (IsBuildIn)
                    IconFolderNumber_Textblock.Text = (IconList.Count).ToString();
                else
                    IconFolderNumber_Textblock.Text = (IconList.Count - 1).ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stops at the first icon whose Path is not found; removals made before it are kept.
        /// </summary>
        public void RemoveItem(List<Icon> icons)
        {
            try
            {
                foreach (var newicon in icons)
                {
                    IconList.Remove(IconList.Where(w => w.Path == newicon.Path).First());
                    if (IsBuildIn)
                        IconFolderNumber_Textblock.Text = (IconList.Count).ToString();
                    else
                        IconFolderNumber_Textblock.Text = (IconList.Count - 1).ToString();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rows hold 19 items, and Items.Count includes the leading entry. Each full row adds 160
        /// to a base of 130, and a partial row adds one more 160. With 20 items: 130 + 1*160 = 290,
        /// plus 160 for the remainder, giving 450. With 0 items the height stays 130.
        /// </summary>
        private void FoldButton_Checked(object sender, RoutedEventArgs e)
        {
            this.Height = 130 + IconListView.Items.Count / 19 * 160;
            if (IconListView.Items.Count % 19 > 0)
            {
                this.Height = this.Height + 160;
            }
            // A single row (1 to 19 items) lands on exactly 290, and that case gets 20 more: 5
            // items give 130 + 160 = 290, which becomes 310.
            if (this.Height == 290)
            {
                this.Height = this.Height + 20;
            }
            // The list view gets the control height minus 100 for the header area.
            IconListView.Height = this.Height - 100;

            IconListView.Visibility = Visibility.Visible;
        }

        private void FoldButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // 100 is the folded height, showing only the header.
            this.Height = 100;
            IconListView.Visibility = Visibility.Collapsed;
        }

        private void IconFolder_Lock_Button_Checked(object sender, RoutedEventArgs e)
        {
            this.IconFolder_Menu_Button.Visibility = Visibility.Visible;
            this.IconFolder_REC.Visibility = Visibility.Visible;

            foreach (var item in IconList)
            {
                item.IsLock = false;

            }
        }

        /// <summary>
        /// Unchecking the menu button runs its Unchecked handler, which closes the popup; leaving
        /// delete mode here means selection works again.
        /// </summary>
        private void IconFolder_Lock_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            this.IconFolder_Menu_Button.Visibility = Visibility.Collapsed;
            this.IconFolder_REC.Visibility = Visibility.Collapsed;
            this.IconFolder_Menu_Button.IsChecked = false;
            foreach (var item in IconList)
            {
                item.IsLock = true;
            }
            Deletemode = false;
        }

        private void IconFolder_Menu_Button_Checked(object sender, RoutedEventArgs e)
        {
            this.IconFolder_Menu.IsOpen = true;
            // Checking FoldButton raises FoldButton_Checked, so opening the menu also unfolds the
            // folder.
            this.FoldButton.IsChecked = true;
        }

        private void IconFolder_Menu_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            this.IconFolder_Menu.IsOpen = false;
        }

        /// <summary>
        /// Does nothing at all while DataCenter.IsIconEditPage is true.
        /// </summary>
        private void IconListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!DataCenter.IsIconEditPage)
            {
                // When the mouse is not over this control, the change came from code, such as
                // another folder calling UnselectAll on this one; it is marked handled and
                // ignored, which keeps folders from clearing each other back.
                if (this.IsMouseOver)
                {
                    if (!Deletemode)
                    {
                        // Every other entry in the main list is cast to IconListItem, and its list
                        // view selection and its icons' IsSelected flags are cleared.
                        foreach (var item in DataCenter._MainUI.IconList_Listview.Items)
                        {
                            if (item != this)
                            {
                                (item as IconListItem).IconListView.UnselectAll();
                                foreach (var listView_item in (item as IconListItem).IconList)
                                {
                                    listView_item.IsSelected = false;
                                }
                            }
                        }
                        // SelectedItem can be null here after UnselectAll cleared this list.
                        if (IconListView.SelectedItem != null)
                        {
                            //根據ID判斷
                            foreach (Icon i in IconList)
                            {
                                // Icons are compared by ID, not by reference, and only the chosen
                                // one keeps IsSelected.
                                if (i.ID != ((Icon)IconListView.SelectedItem).ID)
                                {
                                    i.IsSelected = false;
                                }
                                else
                                {
                                    i.IsSelected = true;
                                    foreach (var item in DataCenter.Liberator_IconFolder_List)
                                    {
                                        if (item.ID == this.TargetFolderID)
                                        {
                                            foreach (var item2 in item.Icons)
                                            {
                                                if (item2.ID == i.ID)
                                                {
                                                    // CurrentChooseIcon gets the Icon object held in
                                                    // DataCenter's folder data, not the one in this list
                                                    // view.
                                                    DataCenter._MainUI.CurrentChooseIcon = item2;
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Without this, the inner ListView would use the wheel itself. The event is raised again
        /// as MouseWheelEvent on the main list so that list scrolls, and the original is marked
        /// handled.
        /// </summary>
        private void IconListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                DataCenter._MainUI.IconList_Listview.RaiseEvent(eventArg);
                e.Handled = true;
            }
        }

        private void Menu_Rename_Button_Click(object sender, RoutedEventArgs e)
        {
            IconFolderRename_Textbox.Text = IconFolderName;
            Rename_Panel.Visibility = Visibility.Visible;
            IconFolder_Menu_Button.IsChecked = false;
            // Giving the textbox focus means clicking elsewhere later raises LostFocus, which
            // commits the name.
            IconFolderRename_Textbox.Focus();
        }

        private void Menu_DeleteCategory_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IconFolder_Menu_Button.IsChecked = false;

                // The folder's json file is named by its ID. If the folder is not in DataCenter's
                // list, First throws, the exception is logged, and the control stays in the main
                // list.
                if (System.IO.File.Exists($"{DataCenter.IconsListFilePath}\\{TargetFolderID.ToString()}.json"))
                {
                    System.IO.File.Delete($"{DataCenter.IconsListFilePath}\\{TargetFolderID.ToString()}.json");
                }
                DataCenter.Liberator_IconFolder_List
                    .Remove(DataCenter.Liberator_IconFolder_List.Where(w => w.ID == TargetFolderID).First());

                DataCenter._MainUI.IconList_Listview.Items.Remove(this);
                // Saved only after the in-memory list and the UI no longer hold the folder.
                FolderFileData.SaveAllIconFolder();
            }
            catch (Exception ex)
            {
                EX_Log.Print("Menu_DeleteCategory_Button_Click", ex);
            }

        }

        private void Menu_Deleteicon_Button_Click(object sender, RoutedEventArgs e)
        {
            IconFolder_Menu_Button.IsChecked = false;
            // Each list view item is cast to Icon and flagged for deletion; the selected icon at
            // this moment is kept in selectIcon.
            foreach (var item in this.IconListView.Items)
            {
                (item as Icon).Deletemode = true;
            }
            Deletemode = true;

            if (IconListView.SelectedItem != null)
            {
                selectIcon = (Icon)IconListView.SelectedItem;
            }
        }

        private void IconFolderRename_Textbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // Blank or whitespace-only text closes the panel and keeps the old name.
                    if (string.IsNullOrEmpty(IconFolderRename_Textbox.Text) ||
                        string.IsNullOrWhiteSpace(IconFolderRename_Textbox.Text))
                    {
                        Rename_Panel.Visibility = Visibility.Collapsed;
                        return;
                    }
                    var old_name = IconFolderName;
                    IconFolderName_Textblock.Text = IconFolderRename_Textbox.Text;
                    IconFolderName = IconFolderRename_Textbox.Text;
                    // Here the json file is looked up by the old folder name and moved to the new
                    // name. File.Move throws if the target already exists; that is caught and
                    // logged after the displayed name has already changed, so the DataCenter entry
                    // keeps its old name.
                    if (System.IO.File.Exists($"{DataCenter.IconsListFilePath}\\{old_name}.json"))
                    {
                        System.IO.File.Move($"{DataCenter.IconsListFilePath}\\{old_name}.json",
                            $"{DataCenter.IconsListFilePath}\\{IconFolderName}.json");
                    }
                    // Only the first folder whose ID matches is renamed and saved.
                    foreach (Liberator_IconFolder item in DataCenter.Liberator_IconFolder_List)
                    {
                        if (item.ID == this.TargetFolderID)
                        {
                            item.Name = this.IconFolderName;
                            FolderFileData.SaveAllIconFolder();
                            break;
                        }
                    }
                    Rename_Panel.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception exception)
            {
                EX_Log.Print("IconFolderRename_Textbox_PreviewKeyDown" + exception);
            }
        }

        /// <summary>
        /// Commits the name like the Enter path, but renames no file.
        /// </summary>
        private void IconFolderRename_Textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(IconFolderRename_Textbox.Text) ||
                    string.IsNullOrWhiteSpace(IconFolderRename_Textbox.Text))
                {
                    Rename_Panel.Visibility = Visibility.Collapsed;
                    return;
                }
                IconFolderName_Textblock.Text = IconFolderRename_Textbox.Text;
                IconFolderName = IconFolderRename_Textbox.Text;
                foreach (Liberator_IconFolder item in DataCenter.Liberator_IconFolder_List)
                {
                    if (item.ID == this.TargetFolderID)
                    {
                        item.Name = this.IconFolderName;
                        FolderFileData.SaveAllIconFolder();
                        break;
                    }
                }
                Rename_Panel.Visibility = Visibility.Collapsed;
            }
            catch (Exception exception)
            {
                EX_Log.Print("IconFolderRename_Textbox_LostFocus" + exception);
            }
        }

        /// <summary>
        /// Scans the main list for this control only, then clears this folder's selection and the
        /// IsSelected flag of each of its icons.
        /// </summary>
        public void UnselectAll_UI()
        {
            foreach (var item in (System.Collections.IEnumerable)DataCenter._MainUI.IconList_Listview.Items)
            {
                if (item == this)
                {
                    (item as IconListItem).IconListView.UnselectAll();
                    foreach (var listView_item in (item as IconListItem).IconList)
                    {
                        listView_item.IsSelected = false;
                    }
                }
            }
        }

        private void IconFolder_Menu_Closed(object sender, EventArgs e)
        {
            // Keeps the menu toggle in step when the popup closes by itself, for example on an
            // outside click.
            IconFolder_Menu_Button.IsChecked = false;

        }

        private void IconFolder_Menu_Opened(object sender, EventArgs e)
        {
        }
    }
}
