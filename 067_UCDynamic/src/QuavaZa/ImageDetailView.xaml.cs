/*
 * Runs a window that shows one image at a time from the shared result lists and lets the user edit
 * that image's tags, browse to its neighbours, zoom, and delete it. The field resultItem is the
 * current item and drives every other handler: navigation reads ItemList and updates resultItem.
 * Tag and delete actions find the matching entry in UC_MainEntry.DataBaseItemList by file name and
 * path, then update that in-memory entry, the database through DataAccess and the tag list view,
 * in that order. Each change then sends a short action message through CS_CommonAPI.C_Client. The
 * window keeps a fixed width-to-height ratio while resized and restores the scroll centre when the
 * zoom changes the image size.
 */
#pragma warning disable IDE1006 // Naming Styles
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace QuavaZa
{
    /// <summary>
    /// Interaction logic for ImageDetailView.xaml
    /// </summary>
    public partial class ImageDetailView : Window
    {
        /// <summary>
        /// The item currently on display. It starts as an empty control and is replaced from
        /// navigation ExtraData or by the previous/next buttons. Its FileName and Path are the key
        /// used to find the matching entry in UC_MainEntry.DataBaseItemList.
        /// </summary>
        public QuavaZa.Helper.ResultItemUserControl resultItem = new QuavaZa.Helper.ResultItemUserControl();
        /// <summary>
        /// Sequence browsed by the previous/next buttons; the current position is always found with
        /// IndexOf(resultItem), so resultItem must be an element of this list for navigation to
        /// step from it.
        /// </summary>
        public List<QuavaZa.Helper.ResultItemUserControl> ItemList = new List<Helper.ResultItemUserControl>();

        /// <summary>
        /// Width divided by height that the resize handlers enforce; for example a height of 600
        /// gives a width of about 982.46.
        /// </summary>
        private float AspectRatio = 1.6374269f; //Fixed aspectRatio
        /// <summary>
        /// Size after the last SizeChanged pass, used to tell whether the user dragged the vertical
        /// or the horizontal edge.
        /// </summary>
        private double LastWidth;
        private double LastHeight;
        public const int WM_EXITSIZEMOVE = 0x0232;

        /// <summary>
        /// Current scale factor for the image's LayoutTransform; 1 means no zoom. The slider sets
        /// it directly and the mouse wheel steps it, so the two share this value.
        /// </summary>
        private double _zoomValue = 1;
        
        /// <summary>
        /// Horizontal and vertical centre of the viewport, each as a fraction of the scroll extent,
        /// recorded on plain scrolls and used to recentre after the extent changes.
        /// </summary>
        private double relX;
        private double relY;

        public ImageDetailView()
        {
            InitializeComponent();
            // Sizes this window from the two reference dimensions before the mouse handlers below
            // are attached.
            C_ScreenView.TransferWindowSize(Window.GetWindow(this), 2800, 1140);

            // While the left button is down, resizing is turned off; the matching button-up
            // handler turns it back on only if it is still off, so a ResizeMode set elsewhere is
            // not overwritten.
            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler((object sender, MouseButtonEventArgs e) => //Fix resize flick when left button down
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.ResizeMode = ResizeMode.NoResize;
                }
            });

            this.PreviewMouseLeftButtonUp += new MouseButtonEventHandler((object sender, MouseButtonEventArgs e) => //Fix resize flick when left button up
            {
                if (this.ResizeMode == ResizeMode.NoResize)
                {
                    this.ResizeMode = ResizeMode.CanResize;
                }
            });
        }

        /// <summary>
        /// When the height changed and is within MaxHeight, the width follows it; otherwise a width
        /// change within MaxWidth sets the height. Height is checked first, so a corner drag that
        /// changes both is treated as vertical. Example: height 600 gives width 600 × 1.6374269 ≈
        /// 982.46; width 1000 gives height ≈ 610.71. Storing the new size at the end means the
        /// follow-up SizeChanged caused by the assignment sees no difference and changes nothing
        /// more.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e) //Keep width height ratio
        {
            if (this.Height != this.LastHeight && this.Height <= this.MaxHeight)   // If vertical resize
            {
                this.Width = this.Height * this.AspectRatio;
            }
            else if (this.Width != this.LastWidth && this.Width <= this.MaxWidth) // Elscase horizontal resize
            {
                this.Height = this.Width / this.AspectRatio;
            }
            this.LastWidth = this.Width;
            this.LastHeight = this.Height;
        }
        /// <summary>
        /// Window message hook: when a move or resize ends, the width is recomputed from the height
        /// so the ratio holds after the drag. It never marks the message handled and always returns
        /// zero, so default processing continues.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_EXITSIZEMOVE)
            {
                Width = Height * AspectRatio;
            }
            return IntPtr.Zero;
        }        

        private void NavigationService_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // Takes the item to show from the navigation's extra data; the cast throws if that
            // data is another type.
            resultItem = (QuavaZa.Helper.ResultItemUserControl)e.ExtraData;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
        }

        private void UITagAddButton_Click(object sender, RoutedEventArgs e)
        {

            UINewTagPopup.IsOpen = true;
        }

        /// <summary>
        /// Opens the containing folder in the shell with the image file selected. It acts only when
        /// resultItem.Path is an existing directory, and builds the file path by plain
        /// concatenation, so Path is expected to end with a separator. Any failure, such as a
        /// missing file, is logged.
        /// </summary>
        private async void UIFolderLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Directory.Exists(resultItem.Path))
                {
                    Windows.Storage.StorageFolder folderPicker = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(resultItem.Path);

                    Windows.System.FolderLauncherOptions options = new Windows.System.FolderLauncherOptions();
                    Windows.Storage.StorageFile ItemToSelect = await Windows.Storage.StorageFile.GetFileFromPathAsync(resultItem.Path + resultItem.FileName);
                    options.ItemsToSelect.Add(ItemToSelect);
                    await Windows.System.Launcher.LaunchFolderAsync(folderPicker, options);
                }

            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Link Click Fail\n" + ex.Message);
            }
        }

        /// <summary>
        /// Pressing Enter in the new-tag box adds the text as a tag, with the same steps as the Add
        /// button except that nothing here catches exceptions. Text that is empty or only
        /// whitespace is ignored and the popup stays open.
        /// </summary>
        private void UINewTagTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!String.IsNullOrEmpty(UINewTagTextBox.Text) && !String.IsNullOrWhiteSpace(UINewTagTextBox.Text))
                {

                    // Every entry matching both file name and path is updated; an entry that
                    // already has a tag exactly equal to the typed text is skipped.
                    foreach (QuavaZa.Helper.ResultItemUserControl item in UC_MainEntry.DataBaseItemList)
                    {
                        if (resultItem.FileName == item.FileName && resultItem.Path == item.Path)
                        {
                            if (!item.TagData.Exists(s => s == UINewTagTextBox.Text))
                            {
                                // The global tag tally adds one to every TagSet with this name, or
                                // creates a new one with count 1.
                                if (UC_MainEntry.TagSetlist.Exists(s => s.Name == UINewTagTextBox.Text))
                                {
                                    foreach (UC_MainEntry.TagSet tag in UC_MainEntry.TagSetlist)
                                    {
                                        if (tag.Name == UINewTagTextBox.Text)
                                        {
                                            tag.Count++;
                                        }
                                    }
                                }
                                else
                                {
                                    UC_MainEntry.TagSetlist.Add(new UC_MainEntry.TagSet { Name = UINewTagTextBox.Text, Count = 1 });
                                }
                                // A semicolon inside a tag is stored as "/;" so it is not read as
                                // a field separator; "a;b" becomes "a/;b".
                                item.AddNewTag(UINewTagTextBox.Text.Replace(";", "/;"));

                                WindowsIdentity current = WindowsIdentity.GetCurrent(); //Get current identity 
                                string DataPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite" + current.User.Value + ".db";
                                DataPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite.db";
                                // Single quotes are doubled in both tag and path before they are
                                // passed to StorgeTagtable, in addition to the semicolon escape.
                                string Data = UINewTagTextBox.Text.Replace("'", "''").Replace(";", "/;");
                                string Path = (item.Path + item.FileName).Replace("'", "''");
                                DataAccess.DataAccess.StorgeTagtable(DataPath, Path, Data, 1);

                                var tagData = item.TagData;
                                UITagList.Items.Clear();
                                // The list shows only each entry's first field: the regex splits
                                // on semicolons not preceded by "/", so the stored "a/;b;x" yields
                                // "a/;b", which is then shown as "a;b". Names are sorted before
                                // unescaping.
                                foreach (var tag in tagData.Select(s => Regex.Split(s, "(?<!/);")[0]).OrderBy(o => o))
                                {
                                    UITagList.Items.Add(Regex.Split(tag, "(?<!/);")[0].Replace("/;", ";"));
                                }
                            }
                        }
                    }

                    // The action message keeps the first 8 bytes of the shared CMD_ActionData
                    // buffer, since Array.Resize preserves existing elements, and writes the UTF-8
                    // action name from offset 8. This runs even when no entry matched or the tag
                    // already existed.
                    byte[] Data_Actiondata = Encoding.UTF8.GetBytes("Smart Image Finder_Add New Tag");
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + Data_Actiondata.Length);
                    Array.Copy(Data_Actiondata, 0, DataCenter.CMD_ActionData, 8, Data_Actiondata.Length);
                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    UINewTagTextBox.Text = "";
                    UINewTagPopup.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// Button form of the Enter-key handler above: same lookup, tally, escaping, database
        /// write, list refresh and action message, but any exception is logged and the popup is
        /// left as it was.
        /// </summary>
        private void UIAddTagYesButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(UINewTagTextBox.Text) && !String.IsNullOrWhiteSpace(UINewTagTextBox.Text))
                {

                    foreach (QuavaZa.Helper.ResultItemUserControl item in UC_MainEntry.DataBaseItemList)
                    {
                        // File name and path are tested in two steps, but the rule is the same as
                        // in the Enter handler: both must match.
                        if (resultItem.FileName == item.FileName)
                        {
                            if (resultItem.Path == item.Path)
                            {
                                if (!item.TagData.Exists(s => s == UINewTagTextBox.Text))
                                {
                                    if (UC_MainEntry.TagSetlist.Exists(s => s.Name == UINewTagTextBox.Text))
                                    {
                                        foreach (UC_MainEntry.TagSet tag in UC_MainEntry.TagSetlist)
                                        {
                                            if (tag.Name == UINewTagTextBox.Text)
                                            {
                                                tag.Count++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        UC_MainEntry.TagSetlist.Add(new UC_MainEntry.TagSet { Name = UINewTagTextBox.Text, Count = 1 });
                                    }
                                    item.AddNewTag(UINewTagTextBox.Text.Replace(";", "/;"));

                                    WindowsIdentity current = WindowsIdentity.GetCurrent(); //Get current identity 
                                    string DataPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite" + current.User.Value + ".db";
                                    DataPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite.db";

                                    string Data = UINewTagTextBox.Text.Replace("'", "''").Replace(";", "/;");
                                    string Path = (item.Path + item.FileName).Replace("'", "''");
                                    DataAccess.DataAccess.StorgeTagtable(DataPath, Path, Data, 1);

                                    var tagData = item.TagData;
                                    UITagList.Items.Clear();
                                    foreach (var tag in tagData.Select(s => Regex.Split(s, "(?<!/);")[0]).OrderBy(o => o))
                                    {
                                        UITagList.Items.Add(Regex.Split(tag, "(?<!/);")[0].Replace("/;", ";"));
                                    }
                                }
                            }
                        }
                    }
                    byte[] Data_Actiondata = Encoding.UTF8.GetBytes("Smart Image Finder_Add New Tag");
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + Data_Actiondata.Length);
                    Array.Copy(Data_Actiondata, 0, DataCenter.CMD_ActionData, 8, Data_Actiondata.Length);
                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    // The box is cleared and the popup closed only after the message is sent, so
                    // an exception earlier leaves the typed text in place for another try.
                    UINewTagTextBox.Text = "";
                    UINewTagPopup.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Add Tag FAIL\n" + ex.Message);
            }
        }

        private void UIAddTagCancelButton_Click(object sender, RoutedEventArgs e)
        {
            UINewTagTextBox.Text = "";
            UINewTagPopup.IsOpen = false;
        }

        /// <summary>
        /// Right-clicking selects the tag under the pointer so the context menu acts on that tag;
        /// clicking empty space clears the selection, which makes the opening handler below cancel
        /// the menu.
        /// </summary>
        private void UITagList_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var originalSource = e.OriginalSource as DependencyObject;
            // The click's original source is usually an element inside the row, so the containing
            // ListViewItem is looked up from it; the result is null when the click was outside any
            // row.
            var item = originalSource == null ? null : ItemsControl.ContainerFromElement(UITagList, originalSource) as ListViewItem;
            if (item == null)
            {
                UITagList.SelectedItem = null;
            }
            else
            {
                item.IsSelected = true;
                UITagList.SelectedItem = item.Content;
            }
        }

        /// <summary>
        /// Runs before the context menu opens and hands the selected tag's display text to the
        /// delete command through ContextMenu.Tag. The right-button handler must have set the
        /// selection first.
        /// </summary>
        private void UITagList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var item = UITagList.SelectedItem;
            var text = item as string;
            if (string.IsNullOrEmpty(text)) // Can not find an item here
            {
                e.Handled = true; // Prevent the context menu show
                return;
            }

            UITagList.ContextMenu.Tag = text; // Got it! Save this in ContextMenu.Tag.

        }

        /// <summary>
        /// Deletes the tag named in ContextMenu.Tag from every entry matching the current file name
        /// and path, from the database, and from the shown list, then sends a remove action
        /// message. The text is the unescaped display form, so it is re-escaped before comparing
        /// with stored entries.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                var text = UITagList.ContextMenu.Tag as string;
                if (!String.IsNullOrEmpty(text))
                {
                    foreach (QuavaZa.Helper.ResultItemUserControl item in UC_MainEntry.DataBaseItemList)
                    {
                        if (item.FileName == resultItem.FileName)
                        {
                            if (resultItem.Path == item.Path)
                            {

                                WindowsIdentity current = WindowsIdentity.GetCurrent(); //Get current identity 
                                string DataPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite" + current.User.Value + ".db";
                                DataPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite.db";
                                string tagData = "";
                                foreach (var tag in item.TagData)
                                {
                                    // First looks for the stored entry equal to the escaped
                                    // display text. Only if none is found does it fall back to an
                                    // entry whose name is that text, since stored entries may
                                    // carry extra fields after the name. When several entries
                                    // match, the last one wins.
                                    if (tag == text.Replace(";", "/;"))
                                    {
                                        tagData = tag;
                                    }
                                }
                                if (tagData == "" || tagData == null)
                                {
                                    foreach (var tag in item.TagData)
                                    {
                                        if (Regex.Split(tag, "(?<!/);")[0] == text.Replace(";", "/;"))
                                        {
                                            tagData = tag;
                                        }
                                    }
                                }
                                // List.Remove drops only the first equal entry and does nothing
                                // when tagData is still empty; the database call still runs with
                                // the chosen value.
                                item.TagData.Remove(tagData);
                                // The value is escaped for quotes only; it is already in stored
                                // form, with "/;" in place of semicolons, because it came from
                                // TagData.
                                string _Data = tagData.Replace("'", "''");
                                string _Path = (item.Path + item.FileName).Replace("'", "''");
                                DataAccess.DataAccess.RemoveTagTable(DataPath, _Path, _Data);

                                // Passes the updated tag list back to the item before this
                                // window's list is rebuilt from the same TagData.
                                item.reLoadTagResult(item.TagData);

                                var Tags = item.TagData;
                                UITagList.Items.Clear();
                                foreach (var tag in Tags.Select(s => Regex.Split(s, "(?<!/);")[0]).OrderBy(o => o))
                                {
                                    UITagList.Items.Add(Regex.Split(tag, "(?<!/);")[0].Replace("/;", ";"));
                                }
                            }
                        }
                    }
                    // Sends the remove action with the same buffer layout as the add action: 8
                    // preserved bytes, then the UTF-8 name.
                    byte[] Data_Actiondata = Encoding.UTF8.GetBytes("Smart Image Finder_Remove Tag");
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + Data_Actiondata.Length);
                    Array.Copy(Data_Actiondata, 0, DataCenter.CMD_ActionData, 8, Data_Actiondata.Length);
                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
                else
                {
                    DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Delete Tag NULL");
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Delete Tag FAIL\n" + ex.Message);
            }
        }

        /// <summary>
        /// Only shows the confirmation box and the main window's cover; the deletion itself happens
        /// in the Yes handler.
        /// </summary>
        private void UIItemDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_DeleteMessageBox.Visibility = Visibility.Visible;
            DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Deletes the current image. The window is hidden and the folder watcher stopped first,
        /// then tag rows and the image row are removed from the database. The file is deleted on
        /// disk, the item is dropped from the shared lists, the main view reloads, the watcher
        /// restarts and the window closes.
        /// </summary>
        private void UI_Popup_DeleteYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Window window = Window.GetWindow(this);
                window.Hide();

                UC_MainEntry.FolderWatcher_Stop();
                WindowsIdentity current = WindowsIdentity.GetCurrent(); //Get current identity 
                string DataPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite" + current.User.Value + ".db";
                DataPath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\AIFoldersqlite.db";
                // Each stored tag entry for this file is removed one by one before the image row
                // itself.
                if (resultItem.TagData != null && resultItem.TagData.Count() > 0)
                {
                    foreach (var tag in resultItem.TagData)
                    {
                        var _Data = tag.Replace("'", "''");
                        var _Path = (resultItem.Path + resultItem.FileName).Replace("'", "''");
                        DataAccess.DataAccess.RemoveTagTable(DataPath, _Path, _Data);

                    }
                }
                
                
                // Only the file name has its quotes doubled here; the path is passed to
                // RemoveImageTable as it is.
                var fileName = resultItem.FileName.Replace("'", "''");
                DataAccess.DataAccess.RemoveImageTable(DataPath, fileName, resultItem.Path);
                UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden;
                UC_MainEntry main = (Application.Current.MainWindow.Content as UC_MainEntry);
                DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Hidden;
                // The async lambda runs through Dispatcher.Invoke, which returns once the lambda
                // reaches its first await. The following steps can therefore run before the file
                // is actually gone, and a failed delete is only logged.
                UIImage.Dispatcher.Invoke(
                        new Action(
                                async () =>
                                {
                                    try
                                    {
                                        // A path ending in a backslash is a folder to which the
                                        // file name is added; any other path is used as the full
                                        // file path.
                                        Windows.Storage.StorageFile file = await Windows.Storage.StorageFile.GetFileFromPathAsync(resultItem.Path.EndsWith(@"\") ? resultItem.Path + resultItem.FileName : resultItem.Path);
                                        await file.DeleteAsync();
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Delete Image FAIL\n" + ex.Message);
                                    }
                                }));
                UC_MainEntry.DataBaseItemList.Remove(resultItem);

                // Removal from the search and shown lists is wrapped on its own, so a failure
                // there does not stop the reload, watcher restart and close that follow.
                try
                {
                    if (UC_MainEntry.SearchresultList.Contains(resultItem))
                    {
                        UC_MainEntry.SearchresultList.Remove(resultItem);
                    }
                    if (UC_MainEntry.ShowItemList.Contains(resultItem))
                    {
                        UC_MainEntry.ShowItemList.Remove(resultItem);
                    }
                }
                catch { }
                DataCenter.SIF_MainEntry.UI_ReLoad_ResuleView(null, false);
                UC_MainEntry.FolderWatcher_Restart();
                window.Close();
            }
            catch (Exception ex)
            {
                // On failure the result view is rebound to every database item sorted by file
                // name, the cover is hidden and the window closed. The folder watcher is not
                // restarted on this path.
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Delete Image FAIL\n" + ex.Message);
                UC_MainEntry main = (Application.Current.MainWindow.Content as UC_MainEntry);
                main.UIResultView.ItemsSource = null;
                main.UIResultView.ItemsSource = UC_MainEntry.DataBaseItemList.Select(s => s).OrderBy(t => t.FileName);
                main.UI_Cover.Visibility = Visibility.Hidden;
                Window window = Window.GetWindow(this);
                window.Close();
            }
            
        }

        private void UI_CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Checking the zoom button shows both scroll bars and the slider popup. Unchecking only
        /// closes the popup, and the scroll bars stay visible.
        /// </summary>
        private void UIImageZoomButton_Click(object sender, RoutedEventArgs e)
        {
            if (UIImageZoomButton.IsChecked == true)
            {
                UIImageScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                UIImageScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                UI_ZoonSliderPopup.IsOpen = true;
            }
            else
            {
                UI_ZoonSliderPopup.IsOpen = false;
            }

        }

        private void UI_ZoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Slider value 0 gives zoom 1; each 25 steps adds 1, so 50 gives 3.
            _zoomValue = 1 + e.NewValue / 25;
            ScaleTransform scale = new ScaleTransform(_zoomValue, _zoomValue);
            UIImage.LayoutTransform = scale;
            e.Handled = true;
        }

        /// <summary>
        /// The mouse wheel zooms only while the zoom button is checked. Each notch changes the
        /// scale by 0.1 and zoom-out stops once the value is 0.2 or less, so the scale stays
        /// positive. The slider position is not updated, and the next slider move replaces the
        /// wheel value.
        /// </summary>
        private void Canvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (UIImageZoomButton.IsChecked == true)
            {
                if (e.Delta > 0)
                {
                    _zoomValue += 0.1;
                }
                else if (e.Delta < 0 && _zoomValue > 0.2)
                {
                    _zoomValue -= 0.1;
                }
                ScaleTransform scale = new ScaleTransform(_zoomValue, _zoomValue);
                UIImage.LayoutTransform = scale;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns the scroll offset that puts the recorded relative centre relBefore back in the
        /// middle of the new viewport. Example: relBefore 0.2, extent 2000, viewport 200 gives 0.2
        /// × 2000 − 100 = 300, centring at 400. A negative result is replaced by half of the
        /// scrollable width, which centres the content instead.
        /// </summary>
        private static double CalculateOffset(double extent, double viewPort, double scrollWidth, double relBefore)
        {
            try
            {
                double offset,
                    relAfter = relBefore * extent - 0.5 * viewPort; //calculate proper offset

                if (relAfter < 0)  //Prevent negative offset
                { relAfter = 0.5 * scrollWidth; }

                offset = relAfter;
                return offset;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] UIImageScrollViewer_ScrollChanged FAIL\n" + ex.Message);
                return 0;
            }
        }
        private void UIImageScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // A change in extent comes from zooming, so the saved centre is restored; any
                // other scroll records the new centre. Example: offset 100, viewport 200, extent
                // 1000 gives a centre of (100 + 100) / 1000 = 0.2.
                if (e.ExtentWidthChange != 0 || e.ExtentHeightChange != 0) //calculate and set new scroll when image size change.
                {
                    UIImageScrollViewer.ScrollToHorizontalOffset(CalculateOffset(e.ExtentWidth, e.ViewportWidth, UIImageScrollViewer.ScrollableWidth, this.relX));
                    UIImageScrollViewer.ScrollToVerticalOffset(CalculateOffset(e.ExtentHeight, e.ViewportHeight, UIImageScrollViewer.ScrollableHeight, this.relY));
                }
                else  //Record holizontal and vertical relative position while scroll change
                {
                    // When the extent is 0 these divisions give NaN or infinity rather than an
                    // exception.
                    this.relX = (e.HorizontalOffset + 0.5 * e.ViewportWidth) / e.ExtentWidth;
                    this.relY = (e.VerticalOffset + 0.5 * e.ViewportHeight) / e.ExtentHeight;
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] UIImageScrollViewer_ScrollChanged FAIL\n" + ex.Message);
            }
        }

        /// <summary>
        /// Steps back one item in ItemList and reloads the image, path, tags and title. If
        /// resultItem is not in the list, IndexOf returns -1, so no step is taken and the current
        /// item is simply reloaded.
        /// </summary>
        private void UI_LastImage_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int currentItemIndex = ItemList.IndexOf(resultItem);

                if (currentItemIndex > 0)
                {
                    currentItemIndex--;
                    resultItem = ItemList.ElementAt(currentItemIndex);
                }
                // Hides "previous" at the first item and shows "next" when not at the last, so the
                // two buttons match the new position.
                if (currentItemIndex == 0)
                {
                    UI_LastImage_Btn.Visibility = Visibility.Hidden;
                }

                if (currentItemIndex != ItemList.Count() - 1)
                {
                    UI_NextImage_Btn.Visibility = Visibility.Visible;
                }

                // The file is read through a stream with OnLoad caching, so the whole image is
                // decoded inside the using block and the file is not kept open afterwards.
                BitmapImage img = new BitmapImage();
                if (resultItem.Path.EndsWith(@"\"))
                {
                    using (var ms = File.OpenRead(resultItem.Path + resultItem.FileName))
                    {
                        img.BeginInit();
                        img.CacheOption = BitmapCacheOption.OnLoad;
                        img.StreamSource = ms;
                        img.EndInit();
                    }
                }
                else
                {
                    using (var ms = File.OpenRead(resultItem.Path))
                    {
                        img.BeginInit();
                        img.CacheOption = BitmapCacheOption.OnLoad;
                        img.StreamSource = ms;
                        img.EndInit();
                    }
                }

                UIImage.Source = img;
                UIImage.Stretch = Stretch.Uniform;
                // Each newly shown image starts unzoomed with the slider reset to 0, and resetting
                // the slider also raises its ValueChanged handler.
                _zoomValue = 1;
                ScaleTransform scale = new ScaleTransform(_zoomValue, _zoomValue);
                UIImage.LayoutTransform = scale;
                UI_ZoomSlider.Value = 0;

                if (resultItem.Path.EndsWith(@"\"))
                {
                    UILinkTextbox.Text = resultItem.Path + resultItem.FileName;
                }
                else
                {
                    UILinkTextbox.Text = resultItem.Path;
                }

                UITagList.Items.Clear();
                if (resultItem.TagData != null)
                {
                    // Tags are shown by name only, sorted and unescaped, in the same way as after
                    // adding a tag.
                    foreach (var tag in resultItem.TagData.Select(s => Regex.Split(s, "(?<!/);")[0]).OrderBy(o => o))
                    {
                        UITagList.Items.Add(Regex.Split(tag, "(?<!/);")[0].Replace("/;", ";"));
                    }
                }
                this.Title = resultItem.FileName;
                UI_Title.Text = resultItem.FileName;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] UI_LastImage_Btn_Click FAIL\n" + ex.Message);
            }
        }

        /// <summary>
        /// Steps forward one item. An item that is not in the list (index -1) moves to the first
        /// element, and at the last item the current one is reloaded.
        /// </summary>
        private void UI_NextImage_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int currentItemIndex = ItemList.IndexOf(resultItem);

                if (currentItemIndex < ItemList.Count() - 1)
                {
                    currentItemIndex++;
                    resultItem = ItemList.ElementAt(currentItemIndex);
                }
                // At index 0 the "previous" button keeps its current visibility.
                if (currentItemIndex != 0)
                {
                    UI_LastImage_Btn.Visibility = Visibility.Visible;
                }

                if (currentItemIndex == ItemList.Count() - 1)
                {
                    UI_NextImage_Btn.Visibility = Visibility.Hidden;
                }
                // Unlike the previous-button handler, the image is loaded from a file URI; OnLoad
                // caching still reads it completely when EndInit runs.
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.CacheOption = BitmapCacheOption.OnLoad;
                if (resultItem.Path.EndsWith(@"\"))
                {
                    img.UriSource = new Uri(resultItem.Path + resultItem.FileName);
                }
                else
                {
                    img.UriSource = new Uri(resultItem.Path);
                }
                img.EndInit();
                UIImage.Source = img;
                UIImage.Stretch = Stretch.Uniform;
                _zoomValue = 1;
                ScaleTransform scale = new ScaleTransform(_zoomValue, _zoomValue);
                UIImage.LayoutTransform = scale;
                UI_ZoomSlider.Value = 0;

                if (resultItem.Path.EndsWith(@"\"))
                {
                    UILinkTextbox.Text = resultItem.Path + resultItem.FileName;
                }
                else
                {
                    UILinkTextbox.Text = resultItem.Path;
                }

                UITagList.Items.Clear();
                if (resultItem.TagData != null)
                {
                    foreach (var tag in resultItem.TagData.Select(s => Regex.Split(s, "(?<!/);")[0]).OrderBy(o => o))
                    {
                        UITagList.Items.Add(Regex.Split(tag, "(?<!/);")[0].Replace("/;", ";"));
                    }
                }
                this.Title = resultItem.FileName;
                UI_Title.Text = resultItem.FileName;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] UI_NextImage_Btn_Click FAIL\n" + ex.Message);
            }
        }

        /// <summary>
        /// Closes the delete confirmation and hides the main window's cover without changing
        /// anything.
        /// </summary>
        private void UI_Popup_DeleteCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_DeleteMessageBox.Visibility = Visibility.Hidden;
            DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Hidden;
        }

        private void Button_Min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Lets the user drag the borderless window by its top strip; DragMove requires the left
        /// mouse button to be down.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Removes this window from the main entry's list of open detail views and hides the cover.
        /// Each step has its own empty catch, so a failure in the first does not skip the second.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                DataCenter.SIF_MainEntry.imageDetailViews.Remove(this);
            }
            catch { }
            try
            {
                DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Hidden;
            }
            catch { }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Hidden;
        }

        #region CustomCaret
        /// <summary>
        /// The text box's own caret is replaced by the AddTagCaret element, shown only while the
        /// box has focus.
        /// </summary>
        private void UI_AddTagMenuItemTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.AddTagCaret.Visibility = Visibility.Visible;
        }

        private void UI_AddTagMenuItemTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.AddTagCaret.Visibility = Visibility.Hidden;
        }

        private void UI_AddTagMenuItemTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            AddTagMenuItemTextBoxMoveCustomCaret();
        }

        /// <summary>
        /// Moves the custom caret to the rectangle of the character at the caret index. X is capped
        /// at 416, so the caret stops there for long text. When the rectangle has no position its
        /// coordinates are infinite, and that axis keeps its last value.
        /// </summary>
        private void AddTagMenuItemTextBoxMoveCustomCaret()
        {
            var pos = this.UINewTagTextBox.GetRectFromCharacterIndex(this.UINewTagTextBox.CaretIndex).Location;
            if (!double.IsInfinity(pos.X))
            {
                if (pos.X <= 416)
                {
                    Canvas.SetLeft(this.AddTagCaret, pos.X);
                }
                else
                {
                    Canvas.SetLeft(this.AddTagCaret, 416);
                }
            }
            if (!double.IsInfinity(pos.Y))
            {
                Canvas.SetTop(this.AddTagCaret, pos.Y);
            }
        }
        #endregion
    }
}
