using CS_CommonAPI.ExtensionMethod;
using CS_CommonAPI.Manager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Management;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Text;
using Microsoft.WindowsAPICodePack.Dialogs;
using QuavaZa.Helper;
using DataAccess.FormeLoadPhotgoWebData;
using CS_CommonAPI;

namespace QuavaZa
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        #region 私人功能
        //結果顯示更動
        //Load
        private void ResultItemSize(string arrangement, ref ResultItemUserControl resultItem)
        {
            try
            {
                Visibility Columnar_Visibility = Visibility.Collapsed;
                Visibility Brick_Visibility = Visibility.Visible;

                // The Small settings are the defaults. Any arrangement value that is not Medium,
                // Large or Columnar gets the Small sizes and icon.
                ImageSource arrange_image = (BitmapImage)FindResource("PNG_SIF_arrangement_Small");

                double resultItem_ImageSize = ImageSmallSize;
                double resultItem_NameSize = SmallWidth;
                double resultItem_itemSize_H = SmallHeight;
                double resultItem_itemSize_W = SmallWidth;
                double resultItem_icon_W = SmallWidth;

                if (arrangement == "Medium")
                {
                    resultItem_ImageSize = ImageMediumSize;
                    resultItem_NameSize = MediumWidth;
                    resultItem_itemSize_H = MediumHeight;
                    resultItem_itemSize_W = MediumWidth;
                    resultItem_icon_W = MediumWidth;

                    arrange_image = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium");
                }
                else if (arrangement == "Large")
                {
                    resultItem_ImageSize = ImageLargeSize;
                    resultItem_NameSize = LargeWidth;
                    resultItem_itemSize_H = LargeHeight;
                    resultItem_itemSize_W = LargeWidth;
                    // Large is the only size whose tag container width differs from the tile
                    // width.
                    resultItem_icon_W = LargeTagContainerWidth;

                    arrange_image = (BitmapImage)FindResource("PNG_SIF_arrangement_Large");
                }
                else if (arrangement == "Columnar")
                {
                    arrange_image = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar");
                    Columnar_Visibility = Visibility.Visible;
                    Brick_Visibility = Visibility.Collapsed;
                    // The Columnar view uses a fixed 1272 × 286 tile. The image and name sizes
                    // stay at the Small defaults, but the brick border that holds them is
                    // collapsed.
                    resultItem_itemSize_H = 286;
                    resultItem_itemSize_W = 1272;
                    // The columnar text is the file name and a blank line, then the pixel size as
                    // "W * Hpx", then the date in yyyy/MM/dd HH:mm:ss form.
                    resultItem.UI_RI_ImageName_Columnar.Text = resultItem.FileName + "\n\n";
                    resultItem.UI_RI_ImageName_Columnar.Text += string.Format("{0}: {1} * {2}px\n", ((string)FindResource("SIF_T_FilterSize")), resultItem.PixelWidth, resultItem.PixelHeight);
                    resultItem.UI_RI_ImageName_Columnar.Text += ((string)FindResource("SIF_T_FilterDate")) + ": " + resultItem.Date.ToString("yyyy/MM/dd HH:mm:ss");
                }

                resultItem.UI_ColumnarBorder.Visibility = Columnar_Visibility;
                resultItem.UI_BrickBorder.Visibility = Brick_Visibility;

                UI_arramgement_Image.Source = arrange_image;

                resultItem.UI_RI_MainImage.Height = resultItem_ImageSize;
                resultItem.UI_RI_MainImage.Width = resultItem_ImageSize;
                resultItem.UI_RI_MainImage_border.Height = resultItem_ImageSize;
                resultItem.UI_RI_MainImage_border.Width = resultItem_ImageSize;
                resultItem.UI_RI_ImageName.Width = resultItem_NameSize;
                resultItem.Height = resultItem_itemSize_H;
                resultItem.Width = resultItem_itemSize_W;
                resultItem.UI_RI_ImageTagContainer.Width = resultItem_icon_W;
                resultItem.UI_RI_ImageName.Text = resultItem.FileName;
            }
            catch (Exception ex)
            {
                WriteLog(string.Format("[ ERROR ]\n\tFunction: ResultItemSize\n\tInnerException: {0}\n\tSource: {1}\n\tMessage: {2}\n", ex.InnerException, ex.Source, ex.Message));
            }
        }
        #endregion


        private void UIAddFolderButton_Click_New(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)(TryFindResource("SIF_T_LoadingImage"));
                DataCenter.AnalyzePage.UI_ProgressTextblock.Text = "";
                WriteLog("Add New Folder Click");

                var msg = System.Text.Encoding.UTF8.GetBytes("Init");
                // The request is the SIF_SET_CURRENT_FOLDER prefix followed directly by the UTF-8
                // bytes of "Init". For example, a 4-byte prefix gives an 8-byte message.
                var data = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + msg.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = i < DataCenter.SIF_SET_CURRENT_FOLDER.Length ? DataCenter.SIF_SET_CURRENT_FOLDER[i] : msg[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length];
                }
                // The Init request is sent before the dialog opens, so it goes out even if the
                // user then cancels.
                C_Client.SendData(DataCenter.ComponentID, data);
                WriteLog("Sent Init Request to EXE");
                WriteLog("Open Folder Dialog");
                CommonOpenFileDialog openDialog = new CommonOpenFileDialog();
                openDialog.IsFolderPicker = true;
                openDialog.Title = (string)(FindResource("SIF_T_ImportNewFolder"));
                CommonFileDialogResult result = openDialog.ShowDialog();
                if (result == CommonFileDialogResult.Cancel)
                {
                    WriteLog("User Click Cancel ... Event Finish");
                }
                if (result == CommonFileDialogResult.Ok)
                {
                    // LoadAlready is cleared only when the user confirms a folder. A cancel leaves
                    // the earlier state untouched.
                    LoadAlready = false;
                    WriteLog("User Click OK ... Event Continue ...");
                    if (!String.IsNullOrEmpty(openDialog.FileName))
                    {
                        CurrentFolderPath = openDialog.FileName;
                        DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)(FindResource("SIF_T_LoadingImage"));
                        // Any running scan is aborted before a new one starts, so only one thread
                        // ever adds tiles at a time.
                        if (Analyze_Thread != null)
                        {
                            if (Analyze_Thread.IsAlive)
                            {
                                Analyze_Thread.Abort();
                            }
                            Analyze_Thread = null;
                        }
                        // The scan runs on its own thread and marshals its UI changes through
                        // Dispatcher.Invoke. The folder path is handed over as the thread
                        // parameter.
                        Analyze_Thread = new Thread(new ParameterizedThreadStart(AnalyzeFolderAsync));
                        Analyze_Thread.Start(openDialog.FileName);
                    }
                    else
                    {
                        WriteLog("Select Folder Path Empty ... Event Finish");
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("\n\n\t[ ERROR ]\n\tFunction : UIAddFolderButton_Click_New" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }
        //逐個分析
        async void AnalyzeFolderAsync(object obj)
        {
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressTextblock.Text = (string)(TryFindResource("SIF_T_FindImages"))));
            // Only the four extensions listed here count as photos, compared case-insensitively,
            // so "A.JPG" is included. The paths are sorted so tiles appear in a repeatable order.
            string[] files = await Task.Factory.StartNew(() => Directory.GetFiles((string)obj, "*.*", SearchOption.AllDirectories).Where(m => new string[] { ".jpg", ".jpeg", ".png", ".webp" }.Contains(new FileInfo(m).Extension.ToLower())).OrderBy(m => m).ToArray());
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_FileName_Textblock.Text = string.Format((string)(TryFindResource("SIF_T_LoadingImageS")), files.Length)));
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressTextblock.Text = ((string)(TryFindResource("SIF_T_AnalyzePhoto")) + "\n0/" + files.Length)));
            int analyzing_idx = 0;
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressBar.Maximum = files.Length));
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressBar.Minimum = 0));
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressBar.Value = 0));
            foreach (var item in files)
            {
                FileInfo fileInfo = new FileInfo(item);
                // Every extension differs from at least one of the four values, so this condition
                // is always true. Each file from the list above gets processed whatever its case.
                if (fileInfo.Extension != ".jpg" || fileInfo.Extension != ".jpeg" || fileInfo.Extension != ".png" || fileInfo.Extension != ".webp")
                {
                    analyzing_idx++;
                    Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressTextblock.Text = (string)(TryFindResource("SIF_T_AnalyzePhoto")) + "\n" + analyzing_idx + "/" + files.Length));
                    Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressBar.Value += 1));
                    bool? isLoad = false;
                    // The constructor reports through isLoad whether the image could be loaded.
                    // Only tiles with isLoad == true are added to the list and to
                    // HomeWindow.allPath.
                    ResultItemUserControl resultItemUserControl = new ResultItemUserControl(item, out isLoad, new RoutedEventHandler(resultItem_BasicPreviewButton_Click));
                    // The tile size is taken from the saved Arrangement setting at the moment each
                    // tile is built. A change made mid-scan affects only the tiles built after it.
                    ResultItemSize(QuavaZa.Properties.Settings.Default.Arrangement, ref resultItemUserControl);
                    if (isLoad == true)
                    {
                        Dispatcher.Invoke(new System.Action(() => UI_Result_List.Children.Add(resultItemUserControl)));
                        // HomeWindow.allPath grows in step with the tiles that were added. The
                        // parameter cache is cleared on every add so that nothing derived from the
                        // old path list is reused.
                        HomeWindow.allPath.Add(item);
                        HomeWindow.parameter.Clear();
                        // These short awaits give the dispatcher a chance to render each new tile
                        // before the view is rebuilt. Without them the panel would stay frozen
                        // until the whole folder is done.
                        await Task.Delay(10);
                        UI_ReLoad_ResuleView();
                        await Task.Delay(20);
                    }
                }
            }
            // The true argument is passed once the loop ends, after every tile has been added. It
            // is passed again on the dispatcher below, once the result panel has been made
            // visible.
            UI_ReLoad_ResuleView(true);
            await Task.Delay(20);
            Dispatcher.Invoke(new System.Action(() => UI_Default_pageItem_Panel.Visibility = Visibility.Collapsed));
            Dispatcher.Invoke(new System.Action(() => UI_Result_Panel.Visibility = Visibility.Visible));
            Dispatcher.Invoke(new System.Action(() => UIOpenFolderMenuItem.Visibility = Visibility.Visible));
            Dispatcher.Invoke(new System.Action(() => UI_ReLoad_ResuleView(true)));
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.Visibility = Visibility.Visible));
            // LoadAlready goes back to true only after a full pass. The folder button sets it to
            // false before it starts the thread, so an aborted scan leaves it false.
            LoadAlready = true;
        }
        
        //Analyze Folder Re
        async void AnalyzeFolderAsync_RE(object obj)
        {
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressTextblock.Text = (string)(TryFindResource("SIF_T_ReAnalyzing"))));
            // These delays are there so each progress message stays on screen long enough to be
            // read.
            await Task.Delay(1000);
            string[] files = await Task.Factory.StartNew(() => Directory.GetFiles((string)obj, "*.*", SearchOption.AllDirectories).Where(m => new string[] { ".jpg", ".jpeg", ".png", ".webp" }.Contains(new FileInfo(m).Extension.ToLower())).OrderBy(m => m).ToArray());

            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_FileName_Textblock.Text = string.Format((string)(TryFindResource("SIF_T_ReLoadImage")), DataBaseItemList.Count, files.Length)));
            await Task.Delay(500);
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressTextblock.Text = string.Format(((string)(TryFindResource("SIF_T_ReLoadImageT"))), DataBaseItemList.Count, files.Length)));
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressBar.Maximum = files.Length));
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressBar.Minimum = 0));
            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressBar.Value = DataBaseItemList.Count));
            await Task.Delay(500);
            // When the number of stored items matches the number of files on disk, nothing is
            // reloaded. A rename that keeps the count the same therefore goes undetected here.
            if (DataBaseItemList.Count != files.Length)
            {
                Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_FileName_Textblock.Text = ((string)(TryFindResource("SIF_T_LoadingImage")))));
                // The progress count starts from the items already kept, so the bar continues from
                // DataBaseItemList.Count towards files.Length.
                int analyzing_idx = DataBaseItemList.Count;
                bool isSame = true;
                string path = "";
                int deltedCont = 0;
                // An item is removed when its path no longer matches any file on disk. The
                // comparison is an exact, case-sensitive string match.
                for (int i = 0; i < DataBaseItemList.Count; i++)
                {
                    isSame = true;
                    foreach (string file in files)
                    {
                        if (String.Equals(file, DataBaseItemList[i].FilePath))
                        {
                            path = DataBaseItemList[i].FilePath;
                            isSame = false;
                        }
                    }
                    if (isSame)
                    {
                        path = DataBaseItemList[i].FilePath;
                        // The click handler is detached before the item is removed, so the removed
                        // tile stops calling back into this panel.
                        DataBaseItemList[i].resultItem_BasicPreviewButton.Click -= new RoutedEventHandler(resultItem_BasicPreviewButton_Click);
                        DataBaseItemList.RemoveAt(i);
                        HomeWindow.allPath.Remove(path);
                        HomeWindow.parameter.Clear();
                        deltedCont++;
                        // i is stepped back after RemoveAt because the list shifts down by one.
                        // Without this, the item that moved into slot i would be skipped.
                        i--;
                        UI_Result_List.Children.Clear();
                        await Task.Delay(10);
                    }
                }

                // The visible list is emptied and then rebuilt from every file in the folder. Kept
                // items are not re-added here; each file instead gets a new tile.
                UI_Result_List.Children.Clear();
                await Task.Delay(10);
                foreach (string item in files)
                {
                    FileInfo fileInfo = new FileInfo(item);
                    if (fileInfo.Extension != ".jpg" || fileInfo.Extension != ".jpeg" || fileInfo.Extension != ".png" || fileInfo.Extension != ".webp")
                    {
                        analyzing_idx++;
                        Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_ProgressBar.Value += 1));
                        Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.UI_FileName_Textblock.Text = ((string)(TryFindResource("SIF_T_LoadingImageS")))));
                        // This assignment runs without Dispatcher.Invoke, unlike the other
                        // progress updates in this method.
                        DataCenter.AnalyzePage.UI_ProgressTextblock.Text = string.Format(((string)(TryFindResource("SIF_T_ReLoadImageT"))), analyzing_idx, files.Length);
                        bool? isLoad = false;
                        ResultItemUserControl resultItemUserControl = new ResultItemUserControl(item, out isLoad, new RoutedEventHandler(resultItem_BasicPreviewButton_Click));
                        ResultItemSize(QuavaZa.Properties.Settings.Default.Arrangement, ref resultItemUserControl);
                        if (isLoad == true)
                        {
                            UI_Result_List.Children.Add(resultItemUserControl);
                            HomeWindow.allPath.Add(item);
                            HomeWindow.parameter.Clear();
                            await Task.Delay(10);
                            UI_ReLoad_ResuleView();
                            await Task.Delay(20);
                        }
                    }
                }
            }

            Dispatcher.Invoke(new System.Action(() => UI_Default_pageItem_Panel.Visibility = Visibility.Collapsed));
            Dispatcher.Invoke(new System.Action(() => UI_Result_Panel.Visibility = Visibility.Visible));
            Dispatcher.Invoke(new System.Action(() => UIOpenFolderMenuItem.Visibility = Visibility.Visible));
            Dispatcher.Invoke(new System.Action(() => UI_ReLoad_ResuleView(true)));
            // The double semicolon is an empty statement and has no effect. The count is formatted
            // with 0 as the first argument and the current result count as the second.
            UIFoundImageCount.Text = string.Format(((string)FindResource("SIF_T_ReLoadImageT")), 0, HomeWindow.resultCountNow); ;

            Dispatcher.Invoke(new System.Action(() => DataCenter.AnalyzePage.Visibility = Visibility.Visible));
            LoadAlready = true;
        }

        internal void Taskkill(string ProcessName)
        {
            try
            {
                using (Process kill = new Process())
                {
                    kill.StartInfo = new ProcessStartInfo
                    {
                        FileName = "taskkill",
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments = "/F /IM \"" + (ProcessName ?? "").Replace("\"", "") + "\""
                    };
                    kill.Start();
                    // The wait is capped at one second so the caller never hangs on a slow
                    // taskkill. If taskkill has not finished by then, the Close call follows
                    // anyway.
                    kill.WaitForExit(1000);
                    kill.Close();
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : Taskkill" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }

        //搜尋
        private async void UIImageSearchButton_Click(object sender, RoutedEventArgs e)
        {
        }

        //清除搜尋Item
        private void UISearchItemClearButton_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the search hides the search bar before the scroll area height is
            // recalculated, so the height takes the freed space into account.
            UI_SearchItemPanel.Visibility = Visibility.Collapsed;
            UI_ResultView_ScrollviewHeightChange();
            SearchresultList.Clear();
            UI_ReLoad_ResuleView();
        }

        //排序按鈕
        private void UIImageSortButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UISortPopup.Visibility = Visibility.Visible;
                UISortPopup.IsOpen = true;
                UISortList.Visibility = Visibility.Visible;
                string Arrangement = QuavaZa.Properties.Settings.Default.Arrangement;
                if (Arrangement == "Small")
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small_pre");
                }
                else if (Arrangement == "Medium")
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium_pre");
                }
                else if (Arrangement == "Large")
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large_pre");
                }
                else if (Arrangement == "Columnar")
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar_pre");
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : UIImageSortButton_Click" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
            
        }
        private void UIImageSortButton_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // Hovering while the button is held down shows the pressed icon; otherwise the
                // hover icon is shown.
                if (UIImageSortButton.IsPressed)
                {
                    UIImageSortButton.Background = new SolidColorBrush(Colors.Transparent);
                    string Arrangement = QuavaZa.Properties.Settings.Default.Arrangement;

                    if (Arrangement == "Small")
                    {
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small_pre");
                    }
                    else if (Arrangement == "Medium")
                    {
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium_pre");
                    }
                    else if (Arrangement == "Large")
                    {
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large_pre");
                    }
                    else if (Arrangement == "Columnar")
                    {
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar_pre");
                    }
                }
                else
                {
                    UIImageSortButton.Background = new SolidColorBrush(Colors.Transparent);
                    string Arrangement = QuavaZa.Properties.Settings.Default.Arrangement;
                    if (Arrangement == "Small")
                    {
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small_over");
                    }
                    else if (Arrangement == "Medium")
                    {
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium_over");
                    }
                    else if (Arrangement == "Large")
                    {
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large_over");
                    }
                    else if (Arrangement == "Columnar")
                    {
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar_over");
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : UIImageSortButton_MouseEnter" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }
        private void UIImageSortButton_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                UIImageSortButton.Background = new SolidColorBrush(Colors.Transparent);
                string Arrangement = QuavaZa.Properties.Settings.Default.Arrangement;
                if (Arrangement == "Small")
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small");
                }
                else if (Arrangement == "Medium")
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium");
                }
                else if (Arrangement == "Large")
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large");
                }
                else if (Arrangement == "Columnar")
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar");
                }
            }
            catch (Exception ex)
            {
                WriteLog("\n\n\t[ ERROR ]\n\tFunction : UIImageSortButton_MouseLeave" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }

        private void UISortList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A SelectedIndex of -1 comes from the reset at the end of this handler. It only
                // closes the popup, so the reset does not apply an arrangement again.
                if (UISortList.SelectedIndex <= -1)
                {
                    try
                    {
                        UISortPopup.Visibility = Visibility.Collapsed;
                        UISortPopup.IsOpen = false;
                        UISortList.Visibility = Visibility.Collapsed;
                    }
                    catch (Exception ex)
                    {
                        WriteLog(" | [ERROR] \n" + ex.Message);
                    }
                    return;
                }
                try
                {
                    UISortPopup.Visibility = Visibility.Collapsed;
                    UISortPopup.IsOpen = false;
                    UISortList.Visibility = Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    WriteLog(" | [ERROR] Sort popup open Fail\n" + ex.Message);
                }
                if (UISortList.SelectedIndex == 0)
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small");
                    QuavaZa.Properties.Settings.Default.Arrangement = "Small";
                    QuavaZa.Properties.Settings.Default.Save();
                    // Both the shown items and the stored items are resized, so tiles that are
                    // hidden by a search also match the new size when they are shown again.
                    foreach (ResultItemUserControl item in ShowItemList)
                    {
                        item.UI_ColumnarBorder.Visibility = Visibility.Collapsed;
                        item.UI_BrickBorder.Visibility = Visibility.Visible;
                        item.UI_RI_MainImage.Height = ImageSmallSize;
                        item.UI_RI_MainImage.Width = ImageSmallSize;
                        item.UI_RI_MainImage_border.Height = ImageSmallSize;
                        item.UI_RI_MainImage_border.Width = ImageSmallSize;
                        item.UI_RI_ImageName.Width = SmallWidth;
                        item.Height = SmallHeight;
                        item.Width = SmallWidth;
                        item.UI_RI_ImageTagContainer.Width = SmallWidth;
                        item.UI_RI_ImageName.Text = item.FileName;
                        item.reLoadTagResult(item.TagData);
                    }
                    foreach (ResultItemUserControl item in DataBaseItemList)
                    {
                        item.UI_ColumnarBorder.Visibility = Visibility.Collapsed;
                        item.UI_BrickBorder.Visibility = Visibility.Visible;
                        item.UI_RI_MainImage.Height = ImageSmallSize;
                        item.UI_RI_MainImage.Width = ImageSmallSize;
                        item.UI_RI_MainImage_border.Height = ImageSmallSize;
                        item.UI_RI_MainImage_border.Width = ImageSmallSize;
                        item.UI_RI_ImageName.Width = SmallWidth;
                        item.Height = SmallHeight;
                        item.Width = SmallWidth;
                        item.UI_RI_ImageTagContainer.Width = SmallWidth;
                        item.UI_RI_ImageName.Text = item.FileName;
                        item.reLoadTagResult(item.TagData);
                    }
                }
                else if (UISortList.SelectedIndex == 1)
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium");
                    foreach (ResultItemUserControl item in ShowItemList)
                    {
                        item.UI_ColumnarBorder.Visibility = Visibility.Collapsed;
                        item.UI_BrickBorder.Visibility = Visibility.Visible;
                        item.UI_RI_MainImage.Height = ImageMediumSize;
                        item.UI_RI_MainImage.Width = ImageMediumSize;
                        item.UI_RI_MainImage_border.Height = ImageMediumSize;
                        item.UI_RI_MainImage_border.Width = ImageMediumSize;
                        item.UI_RI_ImageName.Width = MediumWidth;
                        item.Height = MediumHeight;
                        item.Width = MediumWidth;
                        item.UI_RI_ImageTagContainer.Width = MediumWidth;
                        item.UI_RI_ImageName.Text = item.FileName;
                        item.reLoadTagResult(item.TagData);
                    }
                    foreach (ResultItemUserControl item in DataBaseItemList)
                    {
                        item.UI_ColumnarBorder.Visibility = Visibility.Collapsed;
                        item.UI_BrickBorder.Visibility = Visibility.Visible;
                        item.UI_RI_MainImage.Height = ImageMediumSize;
                        item.UI_RI_MainImage.Width = ImageMediumSize;
                        item.UI_RI_MainImage_border.Height = ImageMediumSize;
                        item.UI_RI_MainImage_border.Width = ImageMediumSize;
                        item.UI_RI_ImageName.Width = MediumWidth;
                        item.Height = MediumHeight;
                        item.Width = MediumWidth;
                        item.UI_RI_ImageTagContainer.Width = MediumWidth;
                        item.UI_RI_ImageName.Text = item.FileName;
                        item.reLoadTagResult(item.TagData);
                    }
                    QuavaZa.Properties.Settings.Default.Arrangement = "Medium";
                    QuavaZa.Properties.Settings.Default.Save();
                }
                else if (UISortList.SelectedIndex == 2)
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large");
                    foreach (ResultItemUserControl item in ShowItemList)
                    {
                        item.UI_ColumnarBorder.Visibility = Visibility.Collapsed;
                        item.UI_BrickBorder.Visibility = Visibility.Visible;
                        item.UI_RI_MainImage.Height = ImageLargeSize;
                        item.UI_RI_MainImage.Width = ImageLargeSize;
                        item.UI_RI_MainImage_border.Height = ImageLargeSize;
                        item.UI_RI_MainImage_border.Width = ImageLargeSize;
                        item.UI_RI_ImageName.Width = LargeWidth;
                        item.Height = LargeHeight;
                        item.Width = LargeWidth;
                        item.UI_RI_ImageTagContainer.Width = LargeTagContainerWidth;
                        // Only the Large case sets the tag panel width. Switching to another size
                        // afterwards leaves the panel at LargeWidth.
                        item.UI_RI_ImageTagContainer_Panel.Width = LargeWidth;
                        item.UI_RI_ImageName.Text = item.FileName;
                        item.reLoadTagResult(item.TagData);
                    }
                    foreach (ResultItemUserControl item in DataBaseItemList)
                    {
                        item.UI_ColumnarBorder.Visibility = Visibility.Collapsed;
                        item.UI_BrickBorder.Visibility = Visibility.Visible;
                        item.UI_RI_MainImage.Height = ImageLargeSize;
                        item.UI_RI_MainImage.Width = ImageLargeSize;
                        item.UI_RI_MainImage_border.Height = ImageLargeSize;
                        item.UI_RI_MainImage_border.Width = ImageLargeSize;
                        item.UI_RI_ImageName.Width = LargeWidth;
                        item.Height = LargeHeight;
                        item.Width = LargeWidth;
                        item.UI_RI_ImageTagContainer.Width = LargeTagContainerWidth;
                        item.UI_RI_ImageTagContainer_Panel.Width = LargeWidth;
                        item.UI_RI_ImageName.Text = item.FileName;
                        item.reLoadTagResult(item.TagData);
                    }
                    QuavaZa.Properties.Settings.Default.Arrangement = "Large";
                    QuavaZa.Properties.Settings.Default.Save();
                }
                else if (UISortList.SelectedIndex == 3)
                {
                    // The Columnar case leaves the arrangement icon unchanged. UISortPopup_Closed
                    // sets it from the saved setting.
                    foreach (ResultItemUserControl item in ShowItemList)
                    {
                        item.UI_ColumnarBorder.Visibility = Visibility.Visible;
                        item.UI_BrickBorder.Visibility = Visibility.Collapsed;
                        item.Height = 286;
                        item.Width = 1272;
                        item.reLoadTagResult(item.TagData);
                        item.UI_RI_ImageName_Columnar.Text = item.FileName;
                        item.UI_RI_ImageName_Columnar.Text += "\n";
                        item.UI_RI_ImageName_Columnar.Text += ("\n" + ((string)FindResource("SIF_T_FilterSize")) + ": " + item.PixelWidth.ToString() + " * " + item.PixelHeight.ToString() + "px");
                        item.UI_RI_ImageName_Columnar.Text += ("\n" + ((string)FindResource("SIF_T_FilterDate")) + ": " + item.Date.ToString("yyyy/MM/dd HH:mm:ss"));
                    }
                    foreach (ResultItemUserControl item in DataBaseItemList)
                    {
                        item.UI_ColumnarBorder.Visibility = Visibility.Visible;
                        item.UI_BrickBorder.Visibility = Visibility.Collapsed;
                        item.Height = 286;
                        item.Width = 1272;
                        item.reLoadTagResult(item.TagData);
                        item.UI_RI_ImageName_Columnar.Text = item.FileName;
                        item.UI_RI_ImageName_Columnar.Text += "\n";
                        item.UI_RI_ImageName_Columnar.Text += ("\n" + ((string)FindResource("SIF_T_FilterSize")) + ": " + item.PixelWidth.ToString() + " * " + item.PixelHeight.ToString() + "px");
                        item.UI_RI_ImageName_Columnar.Text += ("\n" + ((string)FindResource("SIF_T_FilterDate")) + ": " + item.Date.ToString("yyyy/MM/dd HH:mm:ss"));
                    }
                    QuavaZa.Properties.Settings.Default.Arrangement = "Columnar";
                    QuavaZa.Properties.Settings.Default.Save();
                }
                // Resetting the index lets the same option be chosen again. The reset re-enters
                // this handler through the -1 branch.
                UISortList.SelectedIndex = -1;
                UI_ReLoad_ResuleView();
            }
            catch (Exception ex)
            {
                WriteLog("\n\n\t[ ERROR ]\n\tFunction : UISortList_SelectionChanged" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
            
        }
        private void UISortPopup_Closed(object sender, EventArgs e)
        {
            string Arrangement = QuavaZa.Properties.Settings.Default.Arrangement;
            // When the popup closes, the icon goes back to its normal state for the saved
            // arrangement, replacing the pressed or hover version.
            if (Arrangement == "Small")
            {
                UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small");
            }
            else if (Arrangement == "Medium")
            {
                UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium");
            }
            else if (Arrangement == "Large")
            {
                UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large");
            }
            else if (Arrangement == "Columnar")
            {
                UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar");
            }
        }


        private async void UIOpenMenuItem_Click(object sender, RoutedEventArgs e)
        {
            UI_NotFind_Img.Visibility = Visibility.Hidden;
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)(TryFindResource("SIF_T_LoadingImage"));
            DataCenter.AnalyzePage.UI_ProgressTextblock.Text = "";
            if (Analyze_Thread != null)
            {
                if (Analyze_Thread.IsAlive)
                {
                    Analyze_Thread.Abort();
                }
                Analyze_Thread = null;
            }
            // A rescan reuses CurrentFolderPath, which is only set after a confirmed folder pick
            // in UIAddFolderButton_Click_New.
            Analyze_Thread = new Thread(new ParameterizedThreadStart(AnalyzeFolderAsync_RE));
            Analyze_Thread.Start(CurrentFolderPath);
        }
        private async void UIOpenFolderMenuItem_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)(TryFindResource("SIF_T_LoadingImage"));
            DataCenter.AnalyzePage.UI_ProgressTextblock.Text = "";

            WriteLog("OPEN 搜尋資料夾");
            byte[] msg = Encoding.UTF8.GetBytes("Init");
            byte[] data = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + msg.Length];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = i < DataCenter.SIF_SET_CURRENT_FOLDER.Length ? DataCenter.SIF_SET_CURRENT_FOLDER[i] : msg[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, data);
            WriteLog("Sent Init Request to EXE");
            WriteLog("OPEN Folder Dialog -> *Open");
            CommonOpenFileDialog openDialog = new CommonOpenFileDialog();
            openDialog.IsFolderPicker = true;
            openDialog.Title = (string)(TryFindResource("SIF_T_ImportNewFolder"));
            CommonFileDialogResult result = openDialog.ShowDialog();
            if (result == CommonFileDialogResult.Cancel)
            {
                WriteLog("User Click Cancel ... Event Finish");
            }
            if (result == CommonFileDialogResult.Ok)
            {
                WriteLog("User Click OK ... Event Continue ...");
                if (!String.IsNullOrEmpty(openDialog.FileName))
                {
                    // Opening a new folder first clears every result store and the LoadtoResult
                    // counter, so the scan starts from an empty state.
                    UI_Result_List.Children.Clear();
                    ResultItemUserControl.LoadtoResult = 0;
                    HomeWindow.allPath.Clear();
                    HomeWindow.parameter.Clear();
                    DataBaseItemList.Clear();
                    UI_ReLoad_ResuleView(true);
                    if (Analyze_Thread != null)
                    {
                        if (Analyze_Thread.IsAlive)
                        {
                            Analyze_Thread.Abort();
                            // The short sleep after Abort gives the old thread a moment to stop
                            // before the lists it adds to are filled again.
                            Thread.Sleep(50);
                        }
                        Analyze_Thread = null;
                    }
                    Analyze_Thread = new Thread(new ParameterizedThreadStart(AnalyzeFolderAsync));
                    Analyze_Thread.Start(openDialog.FileName);
                }
                else
                {
                    WriteLog("Select Folder Path Empty ... Event Finish");
                }
            }
        }
    }
}
