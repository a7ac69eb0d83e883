/*
 * Shows one image result in its own window, with zooming, stepping to the previous or next item,
 * tag editing and deletion of the file. The current item is held in resultItem, which the
 * navigation handler and the previous/next buttons replace and which every tag and delete handler
 * reads. Tag edits change the matching entry in UC_MainEntry.DataBaseItemList and the shared
 * TagSetlist counts, write the change to the SQLite file, refresh UITagList, and send a command
 * payload through C_Client. Zooming shares _zoomValue between the mouse wheel and the slider, and
 * the scroll handler keeps the same image point centred when the zoomed extent changes.
 */
using DataAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using UC_Dynamic.Helper;

namespace UC_Dynamic
{
    /// <summary>
    /// ImageDetailView.xaml 的互動邏輯
    /// </summary>
    public partial class ImageDetailView : Window
    {
        public ImageDetailView()
        {
            // InitializeComponent must run first so the named controls exist before the handlers
            // below use them.
            InitializeComponent();
            // Window.GetWindow on a Window returns that same window, so the sizing call receives
            // this window with the numbers 2800 and 1140.
            Window parentWindow = Window.GetWindow(this);
            C_ScreenView.TransferWindowSize(parentWindow, 2800, 1140);

            //解決置放縮放slider後，拖拉視窗時出現應有的窗口異常且損傷界面使用體驗、並出現視覺異常的問題
            this.PreviewMouseLeftButtonDown += (sender, e) =>
            {
                // While a left button press is in progress, resizing is switched off, so dragging
                // the zoom slider near an edge can't also resize the window.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.ResizeMode = ResizeMode.NoResize;
                }
            };
            this.PreviewMouseLeftButtonUp += (sender, e) =>
            {
                if (this.ResizeMode == ResizeMode.NoResize)
                {
                    // This sets CanResize after any press and release, whatever ResizeMode was
                    // before the press.
                    this.ResizeMode = ResizeMode.CanResize;
                }
            };
        }

        /// <summary>
        /// The item on display. It starts as an empty control and is replaced by the navigation
        /// extra data or by the previous/next buttons. The tag and delete handlers find its
        /// database entry by matching FileName and Path.
        /// </summary>
        public ResultItemUserControl resultItem = new ResultItemUserControl();
        /// <summary>
        /// The ordered items the previous/next buttons step through. Position is found with IndexOf
        /// on resultItem, so resultItem must be an element of this list for stepping to move from
        /// the right place.
        /// </summary>
        public List<ResultItemUserControl> ItemList = new List<ResultItemUserControl>();

        #region 設置最小尺寸與長寬比
        /// <summary>
        /// Width divided by height, applied in both directions by the size handlers. For example, a
        /// height of 600 gives a width of about 982.5.
        /// </summary>
        private float AspectRatio = 1.6374269f;
        /// <summary>
        /// The size seen at the end of the previous SizeChanged call, used to tell which dimension
        /// the user just changed.
        /// </summary>
        private double LastWidth, LastHeight;

        /// <summary>
        /// Keeps the window at AspectRatio. A height change wins: the width is recomputed from the
        /// height. Only when the height is unchanged (or above MaxHeight) and the width changed is
        /// the height recomputed from the width. Setting Width or Height here raises SizeChanged
        /// again, but the stored LastWidth and LastHeight then match, so the second pass changes
        /// nothing further.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Height != LastHeight && Height <= MaxHeight)
            {
                Width = Height * AspectRatio;
            }
            else if (Width != LastWidth && Width <= MaxWidth)
            {
                Height = Width / AspectRatio;
            }
            // The values are recorded after any correction, so the next call compares against the
            // corrected size.
            LastWidth = Width;
            LastHeight = Height;
        }
        /// <summary>
        /// The standard Win32 message sent when a window leaves its move or resize loop.
        /// </summary>
        public const Int32 WM_EXITSIZEMOVE = 0x0232;
        // Wnd Proc helper
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // When a move or resize ends, the width is snapped back to Height * AspectRatio. Every
            // message is returned with IntPtr.Zero and handled left false, so normal processing
            // continues.
            switch (msg)
            {
                case WM_EXITSIZEMOVE:
                    this.Width = Height * AspectRatio;
                    break;
            }
            return IntPtr.Zero;
        }
        #endregion

        #region 圖片顯示區域
        /// <summary>
        /// Scale factor for UIImage. The wheel steps it by 0.1, the slider sets it to 1 + value/25,
        /// and image changes reset it to 1.0.
        /// </summary>
        private double _zoomValue = 1.0;
        private void NavigationService_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // ExtraData must be a ResultItemUserControl. Any other object makes the cast throw,
            // while null is accepted and stored.
            resultItem = (ResultItemUserControl)e.ExtraData;
        }
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {

        }
        #endregion

        #region 標籤相關API
        private void UITagAddButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup holds UINewTagTextBox. Its Yes button, Cancel button and Enter key are
            // handled further down.
            UINewTagPopup.IsOpen = true;
        }
        private async void UIFolderLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The folder is opened only when Path is an existing directory. When Path is a
                // full file path, nothing opens.
                if (System.IO.Directory.Exists(resultItem.Path))
                {
                    Windows.Storage.StorageFolder folder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(resultItem.Path);
                    Windows.System.FolderLauncherOptions options = new Windows.System.FolderLauncherOptions();
                    // Path and FileName are joined without adding a separator, so Path must
                    // already end with one for the file to be found.
                    Windows.Storage.StorageFile item = await Windows.Storage.StorageFile.GetFileFromPathAsync(resultItem.Path + resultItem.FileName);
                    // Listing the file in ItemsToSelect makes the launched folder window open with
                    // that file highlighted.
                    options.ItemsToSelect.Add(item);
                    bool success = await Windows.System.Launcher.LaunchFolderAsync(folder, options);
                    folder = null;
                    options = null;
                    item = null;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the async calls, such as a missing file, is logged here and
                // nothing is shown to the user.
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Link Click Fail\n" + ex.Message);
            }
        }
        /// <summary>
        /// Enter in the new-tag box does the same work as UIAddTagYesButton_Click, but without the
        /// surrounding try/catch.
        /// </summary>
        private void UINewTagTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Handle the Enter key press event
                if (!string.IsNullOrEmpty(UINewTagTextBox.Text) && !string.IsNullOrWhiteSpace(UINewTagTextBox.Text))
                {
                    // The whole database list is scanned for the entry matching the displayed item
                    // by FileName and Path. Any number of matches are each tagged.
                    foreach (ResultItemUserControl item in UC_MainEntry.DataBaseItemList)
                    {
                        if (resultItem.FileName == item.FileName && resultItem.Path == item.Path)
                        {
                            if (!item.TagData.Exists(s => s == UINewTagTextBox.Text))
                            {
                                // The shared tag count is kept per name. A new name starts at 1,
                                // and an existing one has its Count raised for every TagSet
                                // carrying that name.
                                if (!UC_MainEntry.TagSetlist.Exists(s => s.Name == UINewTagTextBox.Text))
                                {
                                    UC_MainEntry.TagSetlist.Add(new UC_MainEntry.TagSet()
                                    {
                                        Name = UINewTagTextBox.Text,
                                        Count = 1
                                    });
                                }
                                else
                                {
                                    foreach (UC_MainEntry.TagSet ss in UC_MainEntry.TagSetlist)
                                    {
                                        if (ss.Name == UINewTagTextBox.Text)
                                            ss.Count += 1;
                                    }
                                }
                                // A literal ';' in the tag is stored as "/;" because an unescaped
                                // ';' separates fields within a stored tag entry. For example, the
                                // text a;b is stored as a/;b.
                                item.AddNewTag(UINewTagTextBox.Text.Replace(";", "/;"));

                                #region Write Tag To DB
                                var identity = WindowsIdentity.GetCurrent();
                                string DBPath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center" + "\\AIFoldersqlite" + identity.User.Value + ".db";
                                DBPath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center" + "\\AIFoldersqlite" + ".db";
                                // Single quotes are doubled, the escaping used by SQL string
                                // literals, and ';' is escaped the same way as in the in-memory
                                // tag.
                                string _value = UINewTagTextBox.Text.Replace("'", "''").Replace(";", "/;");
                                string _Path = (item.Path + item.FileName).Replace("'", "''");
                                // The final 1 is passed through to StorgeTagtable alongside the
                                // path and tag value.
                                DataAccess.DataAccess.StorgeTagtable(DBPath, _Path, _value, 1);
                                #endregion

                                //將既有的所有相關資料丟入集合中，以便方便使用一個集合即取得正確排序的資料
                                List<string> TagCollectionToSort = item.TagData;
                                UITagList.Items.Clear();

                                // Each stored entry is cut at the first ';' not preceded by '/',
                                // sorted by that first field, and then shown with "/;" turned back
                                // into ';'. For example, the entry a/;b;x splits into a/;b and x,
                                // and the list shows a;b.
                                foreach (string s in TagCollectionToSort.Select(s => Regex.Split(s, @"(?<!/);")[0]).OrderBy(o => o))
                                {
                                    UITagList.Items.Add(Regex.Split(s, @"(?<!/);")[0].Replace("/;", ";"));
                                }
                            }
                        }
                    }
                    // This runs whenever the text is non-blank, even if no entry matched or the
                    // tag already existed.
                    byte[] Response = System.Text.Encoding.UTF8.GetBytes("Smart Image Finder_Add New Tag");
                    // The first 8 bytes of CMD_ActionData are left in place and the UTF-8 message
                    // is copied in from offset 8. Resize keeps existing bytes up to the new
                    // length.
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + Response.Length);
                    Array.Copy(Response, 0, DataCenter.CMD_ActionData, 8, Response.Length);

                    // Send the result.
                    byte[] Respones = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    // The box is cleared and the popup is closed only after the send returns.
                    UINewTagTextBox.Text = "";
                    UINewTagPopup.IsOpen = false;
                }
            }
        }
        /// <summary>
        /// Same sequence as the Enter-key handler. Here, failures from the list updates, the
        /// database write or the send are logged instead of propagating.
        /// </summary>
        private void UIAddTagYesButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The IsNullOrWhiteSpace test also covers the empty case, so blank or space-only
                // input closes nothing and adds nothing.
                if (!string.IsNullOrEmpty(UINewTagTextBox.Text) && !string.IsNullOrWhiteSpace(UINewTagTextBox.Text))
                {
                    foreach (ResultItemUserControl item in UC_MainEntry.DataBaseItemList)
                    {
                        if (resultItem.FileName == item.FileName && resultItem.Path == item.Path)
                        {
                            if (!item.TagData.Exists(s => s == UINewTagTextBox.Text))
                            {
                                if (!UC_MainEntry.TagSetlist.Exists(s => s.Name == UINewTagTextBox.Text))
                                {
                                    UC_MainEntry.TagSetlist.Add(new UC_MainEntry.TagSet()
                                    {
                                        Name = UINewTagTextBox.Text,
                                        Count = 1
                                    });
                                }
                                else
                                {
                                    foreach (UC_MainEntry.TagSet ss in UC_MainEntry.TagSetlist)
                                    {
                                        if (ss.Name == UINewTagTextBox.Text)
                                            ss.Count += 1;
                                    }
                                }

                                item.AddNewTag(UINewTagTextBox.Text.Replace(";", "/;"));

                                #region Write Tag To DB
                                var identity = WindowsIdentity.GetCurrent();
                                string DBPath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center" + "\\AIFoldersqlite" + identity.User.Value + ".db";
                                // The path actually used is the one from this second assignment.
                                DBPath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center" + "\\AIFoldersqlite" + ".db";

                                string _value = UINewTagTextBox.Text.Replace("'", "''").Replace(";", "/;");
                                string _Path = (item.Path + item.FileName).Replace("'", "''");
                                DataAccess.DataAccess.StorgeTagtable(DBPath, _Path, _value, 1);
                                #endregion

                                List<string> TagCollectionToSort = item.TagData;
                                UITagList.Items.Clear();
                                foreach (string s in TagCollectionToSort.Select(s => Regex.Split(s, @"(?<!/);")[0])
                                    .OrderBy(o => o))
                                {
                                    UITagList.Items.Add(Regex.Split(s, @"(?<!/);")[0].Replace("/;", ";"));
                                }
                            }
                        }
                    }
                    byte[] Response = System.Text.Encoding.UTF8.GetBytes("Smart Image Finder_Add New Tag");
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + Response.Length);
                    Array.Copy(Response, 0, DataCenter.CMD_ActionData, 8, Response.Length);

                    // Send the result.
                    byte[] Respones = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    UINewTagTextBox.Text = "";
                    UINewTagPopup.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Add Tag FAIL" + "\n" + ex.Message);
            }
        }
        private void UIAddTagCancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling clears the box so that the next opening of the popup starts empty.
            UINewTagTextBox.Text = "";
            UINewTagPopup.IsOpen = false;
        }
        private void UITagList_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Removes the tag selected in UITagList from the displayed item, both in memory and in the
        /// database, and then sends the remove-tag command.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The list shows unescaped text, so a non-string or missing selection becomes null
                // and is logged in the else branch.
                string _tag = UITagList.SelectedItem as string;
                if (!string.IsNullOrEmpty(_tag))
                {
                    foreach (ResultItemUserControl item in UC_MainEntry.DataBaseItemList)
                    {
                        if (item.FileName == resultItem.FileName && resultItem.Path == item.Path)
                        {
                            #region Delete Tag from DB
                            var identity = WindowsIdentity.GetCurrent();
                            string DBPath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center" + "\\AIFoldersqlite" + identity.User.Value + ".db";
                            DBPath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center" + "\\AIFoldersqlite" + ".db";
                            string DelStr = "";
                            foreach (string itemTag in item.TagData)
                            {
                                // The displayed text is escaped again with "/;" so it can be
                                // compared with the stored form. The last exact match wins.
                                if (itemTag == _tag.Replace(";", "/;"))
                                {
                                    DelStr = itemTag;
                                }
                            }
                            if (DelStr == "" || DelStr == null)
                            {
                                // The fallback handles entries that carry extra fields after the
                                // tag. It picks the last entry whose first field equals the tag.
                                foreach (string itemTag in item.TagData)
                                {
                                    if (Regex.Split(itemTag, @"(?<!/);")[0] == _tag.Replace(";", "/;"))
                                    {
                                        DelStr = itemTag;
                                    }
                                }
                            }
                            // List.Remove drops only the first equal entry. If DelStr stayed empty
                            // and no entry is empty, nothing is removed in memory, but the
                            // database call below still runs with the empty value.
                            item.TagData.Remove(DelStr);
                            string _DelStr = DelStr.Replace("'", "''");
                            string _Path = (item.Path + item.FileName).Replace("'", "''");
                            DataAccess.DataAccess.RemoveTagTable(DBPath, _Path, _DelStr);
                            // reLoadTagResult receives the updated TagData so that the item
                            // control can rebuild its own tag display.
                            item.reLoadTagResult(item.TagData);
                            #endregion

                            //將既有的所有相關資料丟入集合中，以便方便使用一個集合即取得正確排序的資料
                            List<string> TagCollectionToSort = item.TagData;
                            UITagList.Items.Clear();

                            foreach (string s in TagCollectionToSort.Select(s => Regex.Split(s, @"(?<!/);")[0])
                                .OrderBy(o => o))
                            {
                                UITagList.Items.Add(Regex.Split(s, @"(?<!/);")[0].Replace("/;", ";"));
                            }
                        }
                    }
                    // This is the same 8-byte header layout as the add path, with a different
                    // message.
                    byte[] Response = System.Text.Encoding.UTF8.GetBytes("Smart Image Finder_Remove Tag");
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + Response.Length);
                    Array.Copy(Response, 0, DataCenter.CMD_ActionData, 8, Response.Length);

                    // Send the result.
                    byte[] Respones = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
                else
                {
                    DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Delete Tag NULL");
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Delete Tag FAIL" + "\n" + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// The delete confirmation is only shown here. The actual deletion waits for
        /// UI_Popup_DeleteYes_Btn_Click.
        /// </summary>
        private void UIItemDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_DeleteMessageBox.Visibility = Visibility.Visible;
            // UI_Cover on the main entry is shown with the popup and hidden again by the cancel
            // and yes handlers and on close or unload.
            DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Visible;
        }
        #region ScaleTransform
        private void Canvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // When zoom mode is off, the wheel event is left unhandled, so the ScrollViewer
            // scrolls as usual.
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
                ScaleTransform scaleTransform = new ScaleTransform(_zoomValue, _zoomValue);
                UIImage.LayoutTransform = scaleTransform;
                // Marking the event handled stops the ScrollViewer from also scrolling on this
                // wheel turn.
                e.Handled = true;
            }
        }
        private void UIImageZoomButton_Click(object sender, RoutedEventArgs e)
        {
            // Checking the button shows both scrollbars and the slider popup. Unchecking closes
            // the popup only, leaving the scrollbars and the current zoom as they are.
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
            // Slider 0 gives a scale of 1.0, 25 gives 2.0 and 50 gives 3.0. This value replaces
            // any zoom set with the wheel.
            _zoomValue = 1.0 + e.NewValue / 25;
            ScaleTransform scaleTransform = new ScaleTransform(_zoomValue, _zoomValue);
            UIImage.LayoutTransform = scaleTransform;
            e.Handled = true;
        }
        #endregion
        #region Select Image To Scroll
        /// <summary>
        /// The point at the viewport centre, as a fraction of the extent, recorded on ordinary
        /// scrolls and reused after a zoom.
        /// </summary>
        private double relX;
        private double relY;
        //检测滚动视图发生改变时自动根据如下逻辑更新缩放值
        private static double CalculateOffset(double extent, double viewPort, double scrollWidth, double relBefore)
        {
            try
            {
                // This places the recorded relative point at the middle of the viewport. For
                // example, rel 0.5, extent 2000 and viewport 800 give 1000 - 400 = 600.
                double newStartPosition = relBefore * extent - 0.5 * viewPort;

                // A negative start, such as rel 0.1 giving 200 - 400 = -200, is replaced by half
                // of the scrollable length.
                if (newStartPosition < 0)
                {
                    newStartPosition = 0.5 * (scrollWidth);
                }
                return newStartPosition;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] UIImageScrollViewer_ScrollChanged FAIL" + "\n" + ex.Message);
                return 0;
            }
        }

        private void UIImageScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // A change in extent comes from the scale transform, so the view is re-centred on
                // the stored point. The scroll calls raise this event again with an unchanged
                // extent, and the else branch then records the new centre.
                if (e.ExtentWidthChange != 0 || e.ExtentHeightChange != 0)
                {
                    //根据最后一次滚轮拖动记录的relX或者relY计算新的滚动比率
                    UIImageScrollViewer.ScrollToHorizontalOffset(CalculateOffset(e.ExtentWidth,
                        e.ViewportWidth, UIImageScrollViewer.ScrollableWidth, relX));
                    UIImageScrollViewer.ScrollToVerticalOffset(CalculateOffset(e.ExtentHeight,
                        e.ViewportHeight, UIImageScrollViewer.ScrollableHeight, relY));
                }
                else
                {
                    //记录触发事件时根据横向纵向的偏移值计算的相对位置
                    relX = (e.HorizontalOffset + 0.5 * e.ViewportWidth) / e.ExtentWidth;
                    // For example, an offset of 300, a viewport of 800 and an extent of 2000 give
                    // (300 + 400) / 2000 = 0.35.
                    relY = (e.VerticalOffset + 0.5 * e.ViewportHeight) / e.ExtentHeight;
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] UIImageScrollViewer_ScrollChanged FAIL" + "\n" + ex.Message);
            }
        }
        #endregion
        #region Next/Last Image Button Events
        private void UI_LastImage_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If resultItem isn't in ItemList, IndexOf returns -1. The index then stays -1,
                // the current item is reloaded, and the Next button is made visible.
                int _Index = ItemList.IndexOf(resultItem);
                if (_Index > 0)
                {
                    _Index -= 1;
                    resultItem = ItemList.ElementAt(_Index);
                }
                // At index 0 the Previous button is hidden. The Next button is shown again unless
                // the list has a single item.
                if (_Index == 0) UI_LastImage_Btn.Visibility = Visibility.Collapsed;
                if (_Index != ItemList.Count() - 1) UI_NextImage_Btn.Visibility = Visibility.Visible;

                BitmapImage bitmapImage = new BitmapImage();
                // A Path ending in a backslash is a folder that must be joined with FileName.
                // Otherwise Path is already the full file path.
                if (resultItem.Path.EndsWith("\\"))
                {
                    using (System.IO.FileStream stream = System.IO.File.OpenRead(resultItem.Path + resultItem.FileName))
                    {
                        bitmapImage.BeginInit();
                        // OnLoad decodes the whole image inside EndInit, so the stream can be
                        // closed when the using block ends without leaving the file locked.
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.StreamSource = stream;
                        bitmapImage.EndInit();
                    }
                }
                else
                {
                    using (System.IO.FileStream stream = System.IO.File.OpenRead(resultItem.Path))
                    {
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.StreamSource = stream;
                        bitmapImage.EndInit();
                    }
                }
                UIImage.Source = bitmapImage;
                UIImage.Stretch = System.Windows.Media.Stretch.Uniform;
                // Each new image starts unzoomed. Setting the slider to 0 raises ValueChanged when
                // it changes, and that handler also computes 1.0.
                _zoomValue = 1.0;
                ScaleTransform scaleTransform = new ScaleTransform(_zoomValue, _zoomValue);
                UIImage.LayoutTransform = scaleTransform;
                UI_ZoomSlider.Value = 0;

                if (resultItem.Path.EndsWith("\\"))
                {
                    UILinkTextbox.Text = resultItem.Path + resultItem.FileName;
                }
                else
                {
                    UILinkTextbox.Text = resultItem.Path;
                }
                UITagList.Items.Clear();
                // A null TagData leaves the tag list empty instead of failing on Select.
                if (resultItem.TagData != null)
                {
                    foreach (string s in resultItem.TagData.Select(s => Regex.Split(s, @"(?<!/);")[0])
                        .OrderBy(o => o))
                    {
                        UITagList.Items.Add(Regex.Split(s, @"(?<!/);")[0].Replace("/;", ";"));
                    }
                }
                // The window title and the in-window title both show the file name.
                Title = resultItem.FileName;
                UI_Title.Text = resultItem.FileName;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] UI_LastImage_Btn_Click FAIL" + "\n" + ex.Message);
            }
        }

        private void UI_NextImage_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirror of the previous-image handler. An index of -1 (item not in the list)
                // moves to the first item, and at the last index nothing changes.
                int _Index = ItemList.IndexOf(resultItem);
                if (_Index < ItemList.Count() - 1)
                {
                    _Index += 1;
                    resultItem = ItemList.ElementAt(_Index);
                }
                if (_Index != 0) UI_LastImage_Btn.Visibility = Visibility.Visible;
                // At the last index the Next button is hidden. The Previous button is shown for
                // any index other than 0.
                if (_Index == ItemList.Count() - 1) UI_NextImage_Btn.Visibility = Visibility.Collapsed;

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // The image here is loaded from a Uri. OnLoad again reads the whole file during
                // EndInit.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                if (resultItem.Path.EndsWith("\\"))
                {
                    // The Uri is built from the raw file path, so it must be an absolute path.
                    bitmapImage.UriSource = new Uri(resultItem.Path + resultItem.FileName);
                }
                else
                {
                    bitmapImage.UriSource = new Uri(resultItem.Path);
                }
                bitmapImage.EndInit();
                UIImage.Source = bitmapImage;
                UIImage.Stretch = System.Windows.Media.Stretch.Uniform;
                _zoomValue = 1.0;
                ScaleTransform scaleTransform = new ScaleTransform(_zoomValue, _zoomValue);
                UIImage.LayoutTransform = scaleTransform;
                UI_ZoomSlider.Value = 0;

                if (resultItem.Path.EndsWith("\\"))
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
                    foreach (string s in resultItem.TagData.Select(s => Regex.Split(s, @"(?<!/);")[0])
                    .OrderBy(o => o))
                    {
                        UITagList.Items.Add(Regex.Split(s, @"(?<!/);")[0].Replace("/;", ";"));
                    }
                }
                Title = resultItem.FileName;
                UI_Title.Text = resultItem.FileName;
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] UI_NextImage_Btn_Click FAIL" + "\n" + ex.Message);
            }
        }
        #endregion
        #region Delete Image
        private void UI_Popup_DeleteCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_DeleteMessageBox.Visibility = Visibility.Collapsed;
            DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Collapsed;
        }

        //刪除檔案
        private void UI_Popup_DeleteYes_Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same lookup as in the constructor, so dialogWindow is this window. It is
                // hidden at once and closed at the end of either path.
                Window dialogWindow = Window.GetWindow(this);
                dialogWindow.Hide();

                // Paired with FolderWatcher_Restart near the end of the success path, so the
                // watcher is stopped while the file and its rows are removed.
                UC_MainEntry.FolderWatcher_Stop();

                //刪除Tag資料庫所有相關值
                var identity = WindowsIdentity.GetCurrent();
                string TagDBFile = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center" + "\\AIFoldersqlite" + identity.User.Value + ".db";
                TagDBFile = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center" + "\\AIFoldersqlite" + ".db";
                // Every stored tag entry is deleted from the database row by row, using the same
                // Path + FileName key that the tag handlers write.
                if (resultItem.TagData.Count() > 0)
                {
                    foreach (string TagValue in resultItem.TagData)
                    {
                        string _value = TagValue.Replace("'", "''");
                        string _Path = (resultItem.Path + resultItem.FileName).Replace("'", "''");
                        DataAccess.DataAccess.RemoveTagTable(TagDBFile, _Path, _value);
                    }
                }

                //刪除圖片及本體
                string _imageFile = resultItem.FileName.Replace("'", "''");
                //刪除資料表中與本身檔案相對的資料欄位
                DataAccess.DataAccess.RemoveImageTable(TagDBFile, _imageFile, resultItem.Path);

                // The popup and UI_Cover are hidden before the file is deleted and the result view
                // is reloaded.
                UI_Popup_DeleteMessageBox.Visibility = Visibility.Collapsed;
                UC_MainEntry _UCmainEntryInstance = System.Windows.Application.Current.MainWindow.Content as UC_MainEntry;
                DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Collapsed;

                //Update UI
                UIImage.Dispatcher.Invoke(new Action(async () =>
                {
                    try
                    {
                        Windows.Storage.StorageFile file = await Windows.Storage.StorageFile.GetFileFromPathAsync(resultItem.Path.EndsWith("\\") ? resultItem.Path + resultItem.FileName : resultItem.Path);
                        await file.DeleteAsync();
                        file = null;
                    }
                    catch (Exception ex)
                    {
                        DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Delete Image FAIL" + "\n" + ex.Message);
                        MessageBox.Show(ex.Message);
                    }
                }));

                // The item is dropped from the master list first, and then from the search and
                // shown lists when present. Any error from those two is swallowed.
                UC_MainEntry.DataBaseItemList.Remove(resultItem);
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
                catch
                { }
                // The main result view is reloaded after all three lists have been updated.
                DataCenter.SIF_MainEntry.UI_ReLoad_ResuleView(null, false);

                UC_MainEntry.FolderWatcher_Restart();
                dialogWindow.Close();
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog(" | [ERROR] | [ DetailPage ] Delete Image FAIL" + "\n" + ex.Message);
                UC_MainEntry _UCmainEntryInstance = System.Windows.Application.Current.MainWindow.Content as UC_MainEntry;
                // On failure the result view is reset to the full database list sorted by
                // FileName. Clearing ItemsSource first makes the control take the new sequence
                // fresh.
                _UCmainEntryInstance.UIResultView.ItemsSource = null;

                _UCmainEntryInstance.UIResultView.ItemsSource = UC_MainEntry.DataBaseItemList.Select(s => s).OrderBy(t => t.FileName);
                _UCmainEntryInstance.UI_Cover.Visibility = Visibility.Collapsed;

                System.Windows.Window dialogWindow = System.Windows.Window.GetWindow(this);
                dialogWindow.Close();
            }
        }
        private void UI_CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
        #region Window Button Events
        private void Button_Min_Click(object sender, RoutedEventArgs e)
        {
            // The window is custom-drawn, so minimizing is done through this button.
            WindowState = WindowState.Minimized;
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called from a left-button-down handler on the top strip, which lets the
            // window be dragged from it.
            DragMove();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Both Closed and Unloaded hide the main window cover, so it doesn't stay visible
            // however this window goes away.
            DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Collapsed;
        }
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.SIF_MainEntry.UI_Cover.Visibility = Visibility.Collapsed;
        }
        #endregion
        #region UI TextBlock Carot
        /// <summary>
        /// 任意方向輸入上下文插字功能
        /// </summary>
        private void UI_AddTagMenuItemTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            AddTagCaret.Visibility = Visibility.Visible;
        }

        private void UI_AddTagMenuItemTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            AddTagCaret.Visibility = Visibility.Collapsed;
        }

        private void UI_AddTagMenuItemTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The custom caret follows the text box caret on every selection change, which
            // includes moves caused by typing.
            AddTagMenuItemTextBoxMoveCustomCaret();
        }

        private void AddTagMenuItemTextBoxMoveCustomCaret()
        {
            // When the text box has no layout yet, the returned rect is empty and its coordinates
            // are infinite, which the checks below skip.
            Point p = UINewTagTextBox.GetRectFromCharacterIndex(UINewTagTextBox.CaretIndex).Location;

            if (!double.IsInfinity(p.X))
            {
                // The left position is capped at 416, so the caret never goes past that x position
                // even when the text is scrolled further.
                if (p.X <= 416)
                    Canvas.SetLeft(AddTagCaret, p.X);
                else
                    Canvas.SetLeft(AddTagCaret, 416);
            }
            if (!double.IsInfinity(p.Y))
            {
                Canvas.SetTop(AddTagCaret, p.Y);
            }
        }
        #endregion
    }
}
