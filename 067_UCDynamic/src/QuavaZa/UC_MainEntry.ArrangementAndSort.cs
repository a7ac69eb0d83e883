/*
 * Handles how image result items are sized and laid out, the arrangement selector that switches
 * between layouts, and starting the import of a new folder. The chosen layout is kept as a string
 * in Settings.Default.Arrangement: "Small", "Medium", "Large" or "Columnar". The sort button icon
 * is picked from that string, with a "_pre" resource while the popup is open or the button is
 * pressed, "_over" on hover, and the plain resource at rest. Picking an entry in UISortList
 * resizes every item in ShowItemList and DataBaseItemList, saves the setting and reloads the
 * result view, while ResultItemSize applies the same sizing to one item. Most handlers catch
 * exceptions and send them to WriteLog instead of rethrowing.
 */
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
            // The Small values are the defaults, so any arrangement string other than "Medium",
            // "Large" or "Columnar" gets the Small size and brick layout. That includes "Small",
            // null and unknown values. The method also resets the toolbar arrangement icon, so
            // sizing many items sets the same icon once per item.
            try
            {
                Visibility Columnar_Visibility = Visibility.Collapsed;
                Visibility Brick_Visibility = Visibility.Visible;

                ImageSource arrange_image = (BitmapImage)FindResource("PNG_SIF_arrangement_Small");

                double resultItem_ImageSize = ImageSmallSize;
                double resultItem_NameSize = SmallWidth;
                double resultItem_itemSize_H = SmallHeight;
                double resultItem_itemSize_W = SmallWidth;
                // The tag container width equals the item width in every case except Large, which
                // uses LargeTagContainerWidth.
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
                    resultItem_icon_W = LargeTagContainerWidth;

                    arrange_image = (BitmapImage)FindResource("PNG_SIF_arrangement_Large");
                }
                else if (arrangement == "Columnar")
                {
                    arrange_image = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar");
                    Columnar_Visibility = Visibility.Visible;
                    Brick_Visibility = Visibility.Collapsed;
                    resultItem_itemSize_H = 286;
                    resultItem_itemSize_W = 1272;
                    // The columnar text has four lines: the file name, a blank line, the size line
                    // and the date line. For example, PixelWidth 1920 and PixelHeight 1080 give
                    // "<size label>: 1920 * 1080px". The labels come from the SIF_T_FilterSize and
                    // SIF_T_FilterDate resources.
                    resultItem.UI_RI_ImageName_Columnar.Text = resultItem.FileName + "\n\n";
                    resultItem.UI_RI_ImageName_Columnar.Text += string.Format("{0}: {1} * {2}px\n", ((string)FindResource("SIF_T_FilterSize")), resultItem.PixelWidth, resultItem.PixelHeight);
                    resultItem.UI_RI_ImageName_Columnar.Text += ((string)FindResource("SIF_T_FilterDate")) + ": " + resultItem.Date.ToString("yyyy/MM/dd HH:mm:ss");
                }

                // Exactly one of the two borders is visible after this: the columnar border for
                // "Columnar", and the brick border for everything else.
                resultItem.UI_ColumnarBorder.Visibility = Columnar_Visibility;
                resultItem.UI_BrickBorder.Visibility = Brick_Visibility;

                // Shows the at-rest icon (no "_pre" or "_over" suffix) for the chosen arrangement.
                UI_arramgement_Image.Source = arrange_image;

                resultItem.UI_RI_MainImage.Height = resultItem_ImageSize;
                resultItem.UI_RI_MainImage.Width = resultItem_ImageSize;
                resultItem.UI_RI_MainImage_border.Height = resultItem_ImageSize;
                resultItem.UI_RI_MainImage_border.Width = resultItem_ImageSize;
                resultItem.UI_RI_ImageName.Width = resultItem_NameSize;
                resultItem.Height = resultItem_itemSize_H;
                resultItem.Width = resultItem_itemSize_W;
                resultItem.UI_RI_ImageTagContainer.Width = resultItem_icon_W;
                // The brick name text is set to FileName in every arrangement, including Columnar,
                // where that text sits inside the collapsed brick border.
                resultItem.UI_RI_ImageName.Text = resultItem.FileName;
            }
            catch (Exception ex)
            {
                // FindResource throws when a key is missing. Because the icon and sizes are
                // assigned after the lookups, a missing key leaves this item unchanged, and only
                // this log entry records the failure.
                WriteLog(string.Format("[ ERROR ]\n\tFunction: ResultItemSize\n\tInnerException: {0}\n\tSource: {1}\n\tMessage: {2}\n", ex.InnerException, ex.Source, ex.Message));
            }
        }
        #endregion


        /// <summary>
        /// The init message is sent before the folder dialog opens, so it goes out even when the
        /// user then cancels. The analysis only starts on OK with a non-empty path.
        /// </summary>
        private void UIAddFolderButton_Click_New(object sender, RoutedEventArgs e)
        {
            try
            {
                // TryFindResource returns null for a missing key, so the status text can become
                // null here instead of throwing. The later FindResource on the same key would
                // throw.
                DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)(TryFindResource("SIF_T_LoadingImage"));
                DataCenter.AnalyzePage.UI_ProgressTextblock.Text = "";
                WriteLog("Add New Folder Click");

                // The payload is the SIF_SET_CURRENT_FOLDER bytes followed by the UTF-8 bytes of
                // "Init". For example, with a 4-byte prefix, data is 8 bytes long: indices 0 to 3
                // copy the prefix, and indices 4 to 7 take msg[i - 4].
                var msg = System.Text.Encoding.UTF8.GetBytes("Init");
                var data = new byte[DataCenter.SIF_SET_CURRENT_FOLDER.Length + msg.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = i < DataCenter.SIF_SET_CURRENT_FOLDER.Length ? DataCenter.SIF_SET_CURRENT_FOLDER[i] : msg[i - DataCenter.SIF_SET_CURRENT_FOLDER.Length];
                }
                // No reply is awaited here. The dialog opens right after the send.
                C_Client.SendData(DataCenter.ComponentID, data);
                WriteLog("Sent Init Request to EXE");
                WriteLog("Open Folder Dialog");
                CommonOpenFileDialog openDialog = new CommonOpenFileDialog();
                openDialog.IsFolderPicker = true;
                openDialog.Title = (string)(FindResource("SIF_T_ImportNewFolder"));
                CommonFileDialogResult result = openDialog.ShowDialog();
                // Cancel and Ok are checked separately. Any other dialog result falls through both
                // checks and does nothing.
                if (result == CommonFileDialogResult.Cancel)
                {
                    WriteLog("User Click Cancel ... Event Finish");
                }
                if (result == CommonFileDialogResult.Ok)
                {
                    // LoadAlready is cleared as soon as OK is pressed, before the path is checked.
                    // It stays false even when the path turns out to be empty.
                    LoadAlready = false;
                    WriteLog("User Click OK ... Event Continue ...");
                    if (!String.IsNullOrEmpty(openDialog.FileName))
                    {
                        CurrentFolderPath = openDialog.FileName;
                        DataCenter.AnalyzePage.UI_FileName_Textblock.Text = (string)(FindResource("SIF_T_LoadingImage"));
                        // Only one analysis thread is referenced at a time. A running one is
                        // aborted and dropped before the new one is created.
                        if (Analyze_Thread != null)
                        {
                            if (Analyze_Thread.IsAlive)
                            {
                                Analyze_Thread.Abort();
                            }
                            Analyze_Thread = null;
                        }
                        // The chosen folder path is passed as the object argument that
                        // AnalyzeFolderAsync receives, so the analysis runs off the UI thread.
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
        

        /// <summary>
        /// Runs the system taskkill tool with /F /IM to force-end processes by image name, with no
        /// window shown. Double quotes are removed from the name so it stays one quoted token, and
        /// null becomes an empty name. For example, foo"bar.exe becomes /F /IM "foobar.exe".
        /// </summary>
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
                    // Waits at most one second and does not read the exit code. Close only
                    // releases the process handle, so a taskkill still running after the timeout
                    // keeps running.
                    kill.WaitForExit(1000);
                    kill.Close();
                }
            }
            catch (Exception ex)
            {
                // This logs through DataCenter.SIF_MainEntry rather than calling this instance's
                // WriteLog directly.
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]\n\tFunction : Taskkill" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }


        //清除搜尋Item
        private void UISearchItemClearButton_Click(object sender, RoutedEventArgs e)
        {
            // The panel is collapsed before the scroll height is recalculated, so the
            // recalculation runs with the search panel already hidden. The list is cleared before
            // the reload, so the view is rebuilt without search results.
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
                // Opens the arrangement popup and shows the pressed ("_pre") icon for the saved
                // arrangement. An unrecognised setting leaves the icon as it was.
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
                // While the button is held down, the pressed icon is kept instead of the hover
                // icon. Both branches set the background to transparent.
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
                // Restores the at-rest icon for the saved arrangement when the pointer leaves.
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
                    // The popup is closed before resizing. Its own try block means a failure while
                    // closing is logged and the resizing still goes ahead.
                    UISortPopup.Visibility = Visibility.Collapsed;
                    UISortPopup.IsOpen = false;
                    UISortList.Visibility = Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    WriteLog(" | [ERROR] Sort popup open Fail\n" + ex.Message);
                }
                // The list index maps 0 to Small, 1 to Medium, 2 to Large and 3 to Columnar. Any
                // other index skips resizing but still clears the selection and reloads the view.
                if (UISortList.SelectedIndex == 0)
                {
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small");
                    // Small saves the setting before resizing the items, while Medium, Large and
                    // Columnar save after their loops. If a loop throws, only a Small choice has
                    // already been stored.
                    QuavaZa.Properties.Settings.Default.Arrangement = "Small";
                    QuavaZa.Properties.Settings.Default.Save();
                    // Both the shown list and the database list are resized, so items keep the
                    // layout when the view switches between them. reLoadTagResult is re-run with
                    // each item's own TagData after its size changes.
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
                    // Mirrors the Small branch with the Medium sizes. The tag container again
                    // takes the item width.
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium");
                    foreach (ResultItemUserControl item in ShowItemList)
                    {
                        // Only the Large branch sets UI_RI_ImageTagContainer_Panel.Width. Medium
                        // and Small leave whatever width that panel last had.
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
                    // Large is the one layout where the tag container (LargeTagContainerWidth) and
                    // its inner panel (LargeWidth) get different widths.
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
                    // Columnar changes only the border visibility, the item size and the columnar
                    // text, and does not set UI_arramgement_Image. Image sizes keep whatever the
                    // previous arrangement gave them.
                    foreach (ResultItemUserControl item in ShowItemList)
                    {
                        item.UI_ColumnarBorder.Visibility = Visibility.Visible;
                        item.UI_BrickBorder.Visibility = Visibility.Collapsed;
                        item.Height = 286;
                        item.Width = 1272;
                        // Here tags are reloaded before the columnar text is built, unlike the
                        // other branches, where reLoadTagResult comes last.
                        item.reLoadTagResult(item.TagData);
                        // This builds the same four lines as ResultItemSize: name, blank line,
                        // "<label>: W * Hpx" and the date in yyyy/MM/dd HH:mm:ss.
                        item.UI_RI_ImageName_Columnar.Text = item.FileName;
                        item.UI_RI_ImageName_Columnar.Text += "\n";
                        item.UI_RI_ImageName_Columnar.Text += ("\n" + ((string)FindResource("SIF_T_FilterSize")) + ": " + item.PixelWidth.ToString() + " * " + item.PixelHeight.ToString() + "px");
                        item.UI_RI_ImageName_Columnar.Text += ("\n" + ((string)FindResource("SIF_T_FilterDate")) + ": " + item.Date.ToString("yyyy/MM/dd HH:mm:ss"));
                    }
                    // The database list gets the same columnar treatment, so both lists agree once
                    // the setting is saved.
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
                // Clearing the selection lets the same entry be picked again, since
                // SelectionChanged only fires on a change. It also re-enters this handler through
                // the -1 branch.
                UISortList.SelectedIndex = -1;
                // The result view is rebuilt once, after every item in both lists has been
                // resized.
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
        /// <summary>
        /// Returns the icon to its at-rest image for the saved arrangement when the popup closes.
        /// Unlike the other handlers, this has no try block, so a missing resource throws out of
        /// the event.
        /// </summary>
        private void UISortPopup_Closed(object sender, EventArgs e)
        {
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


    }
}
