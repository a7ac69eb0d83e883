/*
 * Handles the result view's toolbar and context menu: similarity search, switching the arrangement
 * of result items, and file and tag actions on selected results. Search and tag actions build a
 * command in the shared DataCenter.CMD_ActionData and send it through C_Client.SendData on 9999.
 * The buffer starts with an eight-byte header, followed by a UTF-8 action name and then any
 * payload. Search replies come back as JSON, become result controls, are rescored and re-sorted on
 * the dispatcher, and go to UI_ReLoad_ResuleView. The Arrangement setting is read by the sort
 * button's press, hover, leave and popup-close handlers to pick an icon, and is written when a new
 * arrangement is applied to both ShowItemList and DataBaseItemList. Most handlers catch exceptions
 * and write them to the log instead of letting them escape.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using UC_Dynamic.Helper;
using DataAccess;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_MainEntry.xaml
    /// </summary>
    public partial class UC_MainEntry : System.Windows.Controls.UserControl
    {
        #region ClickEvent
        private async void UI_VedioplayBtn_ClickAsync(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Builds a similarity search request, sends it and rebuilds the result list from the
        /// reply. With the checkbox on, the query is a file's raw bytes and the weight comes from
        /// UI_SearchItem_slider. With it off, the query comes from DataCenter.ConvertSoundtoFD on
        /// the lower-cased text and the weight from UI_TagSearch_slider. The rescoring continuation
        /// runs after this method has returned, so exceptions inside it, including those rethrown
        /// by x.Result, never reach the catch below.
        /// </summary>
        private async void UIImageSearchButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] FDData;
                float indexWeight = 1f;
                if (UIOpenFileCheckBox.IsChecked == true)
                {
                    // With the checkbox on, the text box is read as a file path. A missing or
                    // unreadable file throws, and the search ends in the catch before anything is
                    // sent.
                    FDData = System.IO.File.ReadAllBytes(UIautoTextBox.Text);
                    indexWeight = (float)UI_SearchItem_slider.Value;
                }
                else
                {
                    // The text is lower-cased here, which matches the lower-cased lookups in
                    // DataCenter.pathList further down.
                    FDData = DataCenter.ConvertSoundtoFD(UIautoTextBox.Text.ToLower(), dbpath, DataCenter.nowsample);
                    indexWeight = (float)UI_TagSearch_slider.Value;
                }

                // The weight is one float packed into four bytes, which become header bytes 0 to 3
                // in whatever order ConvertFloatArrayToByteArray produces.
                byte[] convertByteArray = CS_CommonAPI.ByteArray.ConvertFloatArrayToByteArray(new float[] { indexWeight });
                byte[] Bytes_SendAction = Encoding.UTF8.GetBytes("Smart Image Finder_Similar Image Search");

                // CMD_ActionData is shared by every command in this file and must already hold at
                // least eight bytes; writing indices 0 to 7 into a shorter array throws.
                DataCenter.CMD_ActionData[0] = convertByteArray[0];
                DataCenter.CMD_ActionData[1] = convertByteArray[1];
                DataCenter.CMD_ActionData[2] = convertByteArray[2];
                DataCenter.CMD_ActionData[3] = convertByteArray[3];

                // Bytes 4 and 5 carry True_Name's length as a high byte and a low byte. A length
                // of 300 gives 1 and 44; lengths of 65536 or more do not fit.
                DataCenter.CMD_ActionData[4] = (byte)(True_Name.Length / 256);
                DataCenter.CMD_ActionData[5] = (byte)(True_Name.Length % 256);

                // Bytes 6 and 7 come from the range box, falling back to 64 when the box holds no
                // value.
                DataCenter.CMD_ActionData[6] = (byte)((byte)(UIRangeNumberbox.Value ?? 64) / 256);
                DataCenter.CMD_ActionData[7] = (byte)((byte)(UIRangeNumberbox.Value ?? 64) % 256);



                // Resizing to 8 plus the action length keeps the header and drops whatever a
                // previous command left after it, so the action name always starts at offset 8.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + Bytes_SendAction.Length);
                Array.Copy(Bytes_SendAction, 0, DataCenter.CMD_ActionData, 8, Bytes_SendAction.Length);

                // Each copy fills the tail that the resize just before it added, giving header,
                // action name, True_Name, then the query bytes. Example: a 39-byte name, a 10-byte
                // True_Name and 100 query bytes put True_Name at 47, the query at 57, and give a
                // 157-byte buffer.
                Array.Resize(ref DataCenter.CMD_ActionData, DataCenter.CMD_ActionData.Length + True_Name.Length);
                Array.Copy(True_Name, 0, DataCenter.CMD_ActionData, DataCenter.CMD_ActionData.Length - True_Name.Length, True_Name.Length);

                Array.Resize(ref DataCenter.CMD_ActionData, DataCenter.CMD_ActionData.Length + FDData.Length);
                Array.Copy(FDData, 0, DataCenter.CMD_ActionData, DataCenter.CMD_ActionData.Length - FDData.Length, FDData.Length);


                // An empty reply skips all result handling, leaving both the current view and the
                // sort button's visibility unchanged.
                byte[] ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                if (ByteBuffer.Length != 0)
                {
                    UIImageSortButton.Visibility = Visibility.Visible;
                    string json = Encoding.UTF8.GetString(ByteBuffer);

                    // The stored SPFD feature list is loaded here, and its entry 0 serves as the
                    // reference point for every distance computed below.
                    List<float[]> TmpFDlist = DataCenter.LoadDataanalysisNeedfunction<List<float[]>>(DataCenter.UseDBPath, "SPFD");
                    double FDHighValue;
                    // A backslash in the text is taken to mean a file path, so the query bytes
                    // themselves are compared. Otherwise the text is looked up in pathList and the
                    // stored features at that index are used. If the lower-cased text is not in
                    // pathList, FindIndex returns -1 and the indexing throws into the catch.
                    if (UIautoTextBox.Text.Contains(@"\"))  //files
                    {
                        FDHighValue = SPLibrary.CalculationFDEuclideanDistance(TmpFDlist[0], FDData);
                    }
                    else
                    {
                        FDHighValue = SPLibrary.CalculationFDEuclideanDistance(TmpFDlist[0], TmpFDlist[DataCenter.pathList.FindIndex(x => x == UIautoTextBox.Text.ToLower())]);

                    }
                    // The reply JSON is a list of strings that is turned into result controls
                    // asynchronously. The continuation can run on a pool thread, so every control
                    // and list access inside it goes back through Dispatcher.Invoke.
                    _ = Deserialize_Data_ResultItemUC<ResultItemDate>(System.Text.Json.JsonSerializer.Deserialize<List<string>>(json)).ContinueWith((Task<IEnumerable<ResultItemUserControl>> x) =>
                     {
                         Dispatcher.Invoke(new Action(() =>
                         {

                             // Items are first ordered by the server's score. Each FD_value is
                             // then rescaled to 1 - (d - FD_value) / FDHighValue. In file mode, d
                             // is the distance from entry 0 to the query, which equals
                             // FDHighValue. With FDHighValue 4 and a score of 3, that gives 1 - (4
                             // - 3) / 4 = 0.75. An FDHighValue of zero makes the division produce
                             // non-finite values.
                             SearchresultList = ((IEnumerable)x.Result).Cast<ResultItemUserControl>().ToList().OrderByDescending(x => x.FD_value).ToList();
                             foreach (ResultItemUserControl resultItem in SearchresultList)
                             {
                                 if (UIautoTextBox.Text.Contains(@"\"))
                                 {
                                     resultItem.FD_value = 1 - ((SPLibrary.CalculationFDEuclideanDistance(TmpFDlist[0], FDData) - resultItem.FD_value) / FDHighValue);
                                 }
                                 else
                                 {
                                     // In text mode, d is the distance from the query's stored
                                     // entry to this item's entry, which is found by looking up
                                     // Path + FileName in pathList. An item missing from pathList
                                     // yields index -1 and throws inside the dispatcher call.
                                     resultItem.FD_value = 1 - ((SPLibrary.CalculationFDEuclideanDistance(TmpFDlist[DataCenter.pathList.FindIndex(x => x == UIautoTextBox.Text.ToLower())], TmpFDlist[DataCenter.pathList.FindIndex(x => x == resultItem.Path + resultItem.FileName)]) - resultItem.FD_value) / FDHighValue);

                                 }
                             }
                             // Because d differs per item in text mode, rescaling can change the
                             // order. This second sort, highest value first, is therefore what
                             // sets the order shown.
                             SearchresultList = SearchresultList.ToList();
                             SearchresultList.Sort((x, y) => y.FD_value.CompareTo(x.FD_value));

                             // The rescored and re-sorted list replaces what the result view
                             // displays.
                             UI_ReLoad_ResuleView(SearchresultList, false);
                         }));


                     });
                    }
            }
            catch (Exception ex)
            {
                // The message records the method name, inner exception, source and message,
                // separated by tabs and newlines, in the shared log.
                WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + System.Reflection.MethodBase.GetCurrentMethod()?.Name + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Undoes the panel and results shown by UIFindItemMenuItem_Click. The panel is hidden
        /// before UI_ResultView_ScrollviewHeightChange runs, so the height change sees it hidden.
        /// The view is reloaded only after the list is emptied.
        /// </summary>
        private void UISearchItemClearButton_Click(object sender, RoutedEventArgs e)
        {
            UI_SearchItemPanel.Visibility = Visibility.Hidden;
            UI_ResultView_ScrollviewHeightChange();
            SearchresultList.Clear();
            UI_ReLoad_ResuleView();
        }

        /// <summary>
        /// Opens the arrangement popup and its list, and shows the pressed "_pre" icon for the
        /// saved arrangement. A setting value other than the four known names leaves the icon
        /// unchanged.
        /// </summary>
        private void UIImageSortButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UISortPopup.Visibility = Visibility.Visible;
                UISortPopup.IsOpen = true;
                UISortList.Visibility = Visibility.Visible;

                // The saved Arrangement setting holds one of Small, Medium, Large or Columnar, as
                // written by UISortList_SelectionChanged.
                string arrangement = UC_Dynamic.Properties.Settings.Default.Arrangement;
                if (arrangement == "Small")
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small_pre");

                else if (arrangement == "Medium")
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium_pre");

                else if (arrangement == "Large")
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large_pre");

                else if (arrangement == "Columnar")
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar_pre");

            }
            catch (Exception ex)
            {
                // This handler logs through DataCenter.SIF_MainEntry, unlike most handlers here,
                // which call WriteLog on this instance.
                DataCenter.SIF_MainEntry.WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + System.Reflection.MethodBase.GetCurrentMethod()?.Name + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");

            }
        }



        /// <summary>
        /// Hover handler for the sort button. In both branches the background is cleared. While the
        /// button is held down it shows the pressed "_pre" icon; otherwise it shows the hover
        /// "_over" variant of the saved arrangement.
        /// </summary>
        private void UIImageSortButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

            try
            {
                if (UIImageSortButton.IsPressed)
                {
                    UIImageSortButton.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

                    string arrangement = UC_Dynamic.Properties.Settings.Default.Arrangement;
                    if (arrangement == "Small")
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small_pre");

                    else if (arrangement == "Medium")
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium_pre");

                    else if (arrangement == "Large")
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large_pre");

                    else if (arrangement == "Columnar")
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar_pre");
                }
                else
                {

                    UIImageSortButton.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

                    string arrangement = UC_Dynamic.Properties.Settings.Default.Arrangement;
                    if (arrangement == "Small")
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small_over");

                    else if (arrangement == "Medium")
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium_over");

                    else if (arrangement == "Large")
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large_over");

                    else if (arrangement == "Columnar")
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar_over");
                }


            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + System.Reflection.MethodBase.GetCurrentMethod()?.Name + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");

            }
        }

        /// <summary>
        /// Restores the plain icon when the pointer leaves. Together with the hover and press
        /// handlers, this keeps the three icon sets (plain, "_over" and "_pre") in step with the
        /// pointer.
        /// </summary>
        private void UIImageSortButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                UIImageSortButton.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

                string arrangement = UC_Dynamic.Properties.Settings.Default.Arrangement;
                if (arrangement == "Small")
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small");

                else if (arrangement == "Medium")
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium");

                else if (arrangement == "Large")
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large");

                else if (arrangement == "Columnar")
                    UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar");
            }
            catch (Exception ex)
            {
                WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + System.Reflection.MethodBase.GetCurrentMethod()?.Name + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");

            }
        }

        /// <summary>
        /// Applies the arrangement chosen in UISortList to every result control in both
        /// ShowItemList and DataBaseItemList, saves it in the Arrangement setting, and reloads the
        /// view. Indices 0 to 3 map to Small, Medium, Large and Columnar. Each brick size sets the
        /// image, its border, the name width, the control size and the tag container from its own
        /// size fields, then reloads the item's tags.
        /// </summary>
        private void UISortList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // A -1 index arrives when the selection is cleared, including by the reset at the
                // end of this branch. That path only hides the popup.
                if (UISortList.SelectedIndex > -1)
                {
                    #region popup setting

                    try
                    {
                        UISortPopup.Visibility = Visibility.Hidden;
                        UISortPopup.IsOpen = false;
                        UISortList.Visibility = Visibility.Hidden;
                    }
                    catch (Exception ex)
                    {
                        WriteLog(" | [ERROR] \n" + ex.Message);
                    }
                    #endregion

                    #region update arrangement
                    try
                    {
                        UISortPopup.Visibility = Visibility.Hidden;
                        UISortPopup.IsOpen = false;
                        UISortList.Visibility = Visibility.Hidden;
                    }
                    catch (Exception ex)
                    {
                        WriteLog(" | [ERROR] Sort popup open Fail\n" + ex.Message);
                    }

                    // Small saves the setting before resizing, while the other cases save after
                    // their loops. An exception midway through a loop therefore leaves Medium,
                    // Large or Columnar unsaved, whereas Small is already saved.
                    if (UISortList.SelectedIndex == 0)
                    {
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small");

                        Properties.Settings.Default.Arrangement = "Small";
                        Properties.Settings.Default.Save();

                        // Both lists are resized, so items held in DataBaseItemList but not
                        // currently in ShowItemList also carry the new size.
                        foreach (ResultItemUserControl item in ShowItemList)
                        {
                            item.UI_ColumnarBorder.Visibility = Visibility.Hidden;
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
                            // Tags are reloaded from the item's own TagData once the new widths
                            // are in place.
                            item.reLoadTagResult(item.TagData);
                        }
                        foreach (ResultItemUserControl item in DataBaseItemList)
                        {
                            item.UI_ColumnarBorder.Visibility = Visibility.Hidden;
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
                        // Medium follows the same steps as Small with the Medium size fields, and
                        // saves the setting only after both loops finish.
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium");
                        foreach (ResultItemUserControl item in ShowItemList)
                        {
                            item.UI_ColumnarBorder.Visibility = Visibility.Hidden;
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
                            item.UI_ColumnarBorder.Visibility = Visibility.Hidden;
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
                        UC_Dynamic.Properties.Settings.Default.Arrangement = "Medium";
                        UC_Dynamic.Properties.Settings.Default.Save();
                    }
                    else if (UISortList.SelectedIndex == 2)
                    {
                        // Large uses the Large size fields, but handles the tag container
                        // differently from the other sizes.
                        UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large");
                        foreach (ResultItemUserControl item in ShowItemList)
                        {
                            item.UI_ColumnarBorder.Visibility = Visibility.Hidden;
                            item.UI_BrickBorder.Visibility = Visibility.Visible;

                            item.UI_RI_MainImage.Height = ImageLargeSize;
                            item.UI_RI_MainImage.Width = ImageLargeSize;
                            item.UI_RI_MainImage_border.Height = ImageLargeSize;
                            item.UI_RI_MainImage_border.Width = ImageLargeSize;


                            item.UI_RI_ImageName.Width = LargeWidth;
                            item.Height = LargeHeight;
                            item.Width = LargeWidth;
                            // Large fixes the tag container at 786 and gives LargeWidth to its
                            // inner panel instead. Small and Medium set only the container, to
                            // their own width.
                            item.UI_RI_ImageTagContainer.Width = 786;
                            item.UI_RI_ImageTagContainer_Panel.Width = LargeWidth;

                            item.UI_RI_ImageName.Text = item.FileName;
                            item.reLoadTagResult(item.TagData);
                        }
                        foreach (ResultItemUserControl item in DataBaseItemList)
                        {
                            item.UI_ColumnarBorder.Visibility = Visibility.Hidden;
                            item.UI_BrickBorder.Visibility = Visibility.Visible;

                            item.UI_RI_MainImage.Height = ImageLargeSize;
                            item.UI_RI_MainImage.Width = ImageLargeSize;
                            item.UI_RI_MainImage_border.Height = ImageLargeSize;
                            item.UI_RI_MainImage_border.Width = ImageLargeSize;


                            item.UI_RI_ImageName.Width = LargeWidth;
                            item.Height = LargeHeight;
                            item.Width = LargeWidth;
                            item.UI_RI_ImageTagContainer.Width = 786;
                            item.UI_RI_ImageTagContainer_Panel.Width = LargeWidth;

                            item.UI_RI_ImageName.Text = item.FileName;
                            item.reLoadTagResult(item.TagData);
                        }
                        UC_Dynamic.Properties.Settings.Default.Arrangement = "Large";
                        UC_Dynamic.Properties.Settings.Default.Save();
                    }
                    else if (UISortList.SelectedIndex == 3)
                    {
                        // Columnar hides the brick border and shows the columnar one. It uses a
                        // fixed size of 286 by 1272 instead of the size fields, and does not set
                        // the arrangement icon in this branch.
                        foreach (ResultItemUserControl item in ShowItemList)
                        {
                            item.UI_ColumnarBorder.Visibility = Visibility.Visible;
                            item.UI_BrickBorder.Visibility = Visibility.Hidden;

                            item.Height = 286;
                            item.Width = 1272;

                            item.reLoadTagResult(item.TagData);

                            // Columnar name text has four lines: the file name, a blank line, the
                            // size as "W * Hpx", and the date as yyyy/MM/dd HH:mm:ss. The size and
                            // date labels come from the SIF_T_FilterSize and SIF_T_FilterDate
                            // string resources. A 1920 by 1080 item shows "label: 1920 * 1080px".
                            item.UI_RI_ImageName_Columnar.Text = item.FileName;
                            item.UI_RI_ImageName_Columnar.Text += "\n";
                            item.UI_RI_ImageName_Columnar.Text += "\n" + (string)FindResource("SIF_T_FilterSize") + ": " + item.PixelWidth + " * " + item.PixelHeight + "px";
                            item.UI_RI_ImageName_Columnar.Text += "\n" + (string)FindResource("SIF_T_FilterDate") + ": " + item.Date.ToString("yyyy/MM/dd HH:mm:ss");
                        }
                        // The same columnar layout is applied to DataBaseItemList, so hidden items
                        // match the ones shown.
                        foreach (ResultItemUserControl item in DataBaseItemList)
                        {
                            item.UI_ColumnarBorder.Visibility = Visibility.Visible;
                            item.UI_BrickBorder.Visibility = Visibility.Hidden;

                            item.Height = 286;
                            item.Width = 1272;

                            item.reLoadTagResult(item.TagData);

                            item.UI_RI_ImageName_Columnar.Text = item.FileName;
                            item.UI_RI_ImageName_Columnar.Text += "\n";
                            item.UI_RI_ImageName_Columnar.Text += "\n" + (string)FindResource("SIF_T_FilterSize") + ": " + item.PixelWidth + " * " + item.PixelHeight + "px";
                            item.UI_RI_ImageName_Columnar.Text += "\n" + (string)FindResource("SIF_T_FilterDate") + ": " + item.Date.ToString("yyyy/MM/dd HH:mm:ss");
                        }
                        UC_Dynamic.Properties.Settings.Default.Arrangement = "Columnar";
                        UC_Dynamic.Properties.Settings.Default.Save();
                    }
                    // Resetting to -1 lets the same entry be picked again later. It also raises
                    // this handler again with -1, which takes the else branch and only hides the
                    // popup.
                    UISortList.SelectedIndex = -1;
                    #endregion

                    // The view is reloaded only after every control has been resized.
                    UI_ReLoad_ResuleView();
                }
                else
                {

                    #region popup setting

                    try
                    {
                        UISortPopup.Visibility = Visibility.Hidden;
                        UISortPopup.IsOpen = false;
                        UISortList.Visibility = Visibility.Hidden;
                    }
                    catch (Exception ex)
                    {
                        WriteLog(" | [ERROR] \n" + ex.Message);
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                this.WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + System.Reflection.MethodBase.GetCurrentMethod()?.Name + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Restores the plain icon for the saved arrangement however the popup is closed. It reads
        /// only the setting, so the icon follows whatever UISortList_SelectionChanged last saved.
        /// </summary>
        private void UISortPopup_Closed(object sender, EventArgs e)
        {
            string arrangement = UC_Dynamic.Properties.Settings.Default.Arrangement;
            if (arrangement == "Small")
                UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Small");

            else if (arrangement == "Medium")
                UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Medium");

            else if (arrangement == "Large")
                UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Large");

            else if (arrangement == "Columnar")
                UI_arramgement_Image.Source = (BitmapImage)FindResource("PNG_SIF_arrangement_Columnar");
        }

        /// <summary>
        /// Opens the selected item's location through the shell, or marks the item as missing. The
        /// path is rebuilt from the image source's string form: slashes become backslashes, the
        /// string is split on backslashes, and the segments from index 3 onward are joined after a
        /// leading "\\". A source shaped like a/b/c/d/e gives \\d\e; with four or fewer segments
        /// the path stays "\\".
        /// </summary>
        private async void UIOpenMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing selected, SelectedItem is null and this member access throws, which
                // the catch logs.
                string URI = (UIResultView.SelectedItem as ResultItemUserControl).UI_RI_MainImage.Source.ToString();
                URI = URI.Replace(@"/", @"\");
                string[] sArray = URI.Split('\\');

                string Root_Path = @"\\";
                if (sArray.Length > 3)
                {
                    for (int i = 3; i < sArray.Length; i++)
                    {
                        Root_Path += i == sArray.Length - 1 ? sArray[i] : sArray[i] + @"\";
                    }
                }

                // The joined path must name an existing directory to be opened; UseShellExecute
                // hands it to the shell rather than starting it as a program.
                if (Directory.Exists(Root_Path))
                {
                    //開啟路徑
                    System.Diagnostics.ProcessStartInfo xPsI = new()
                    {

                        FileName = Root_Path,
                        UseShellExecute = true
                    };

                    _ = System.Diagnostics.Process.Start(xPsI);
                }
                else
                {
                    // When no directory is found, an item whose ItemData is a
                    // ResultItemUC_dataModel gets the not-found message, and the control switches
                    // to a placeholder image.
                    if (((UIResultView.SelectedItem as ResultItemUserControl).ItemData as ResultItemUC_dataModel) != null)
                        ((UIResultView.SelectedItem as ResultItemUserControl).ItemData as ResultItemUC_dataModel).MovingMessage = "未找到此檔案\n移至預設檔案夾";

                    if (UIResultView.SelectedItem is ResultItemUserControl currentText)
                    {
                        // The placeholder path is relative, so it resolves against the process's
                        // current working directory.
                        string newPath = "./Resource/Image/SIFicon_miniature.png";
                        ThumbnailRequestOptions options = new ThumbnailRequestOptions(new System.Windows.Size(2048, 2048), ThumbnailOptions.None);
                        Task<System.Windows.Media.ImageSource> thumbnail = ThumbnailManager.GetThumbnailAsync(newPath, options);
                        Task<string> getSound_duration = ThumbnailManager.GetSoundDuration(newPath);
                        // The await resumes on the UI thread the handler started on, so the
                        // control can be changed directly afterwards.
                        currentText.UI_RI_MainImage.Source = await thumbnail;
                        currentText.UI_RI_MainImage.ToolTip = "";
                        // Clearing TagData empties the control's tag list only; nothing in this
                        // handler touches the database.
                        currentText.TagData = new List<string> { };
                        if (UIResultView.View is GridView gV)
                        {
                            // The first column is set one pixel narrower than the summed width and
                            // then back again. This makes the grid view re-measure, which
                            // assigning the same width alone would not register as a change.
                            int column = (int)gV.Columns.Sum(col => col.ActualWidth);
                            gV.Columns[0].Width = column - 1;
                            gV.Columns[0].Width = column;
                        }
                        // The items are refreshed and the layout updated so the placeholder image
                        // and the cleared tags show at once.
                        UIResultView.Items.Refresh();
                        UIResultView.UpdateLayout();

                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + System.Reflection.MethodBase.GetCurrentMethod()?.Name + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Same as UIOpenMenuItem_Click, except that the last segment, the file name, is dropped
        /// and every kept segment ends in a backslash. For a/b/c/d/e the path becomes \\d\ and
        /// opens the containing folder.
        /// </summary>
        private async void UIOpenFolderMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string URI = (UIResultView.SelectedItem as ResultItemUserControl).UI_RI_MainImage.Source.ToString();
                URI = URI.Replace(@"/", @"\");
                string[] sArray = URI.Split('\\');

                string Root_Path = @"\\";
                if (sArray.Length > 3)
                {
                    for (int i = 3; i < sArray.Length - 1; i++)
                    {
                        Root_Path += sArray[i] + @"\";
                    }
                }
                if (Directory.Exists(Root_Path))
                {
                    //開啟路徑
                    System.Diagnostics.ProcessStartInfo xPsI = new()
                    {

                        FileName = Root_Path,
                        UseShellExecute = true
                    };

                    _ = System.Diagnostics.Process.Start(xPsI);

                }
                else
                {
                    // As in the open handler, a path that is not found marks the item missing and
                    // swaps in the placeholder image.
                    if (((UIResultView.SelectedItem as ResultItemUserControl).ItemData as ResultItemUC_dataModel) != null)
                        ((UIResultView.SelectedItem as ResultItemUserControl).ItemData as ResultItemUC_dataModel).MovingMessage = "未找到此檔案\n移至預設檔案夾";

                    if (UIResultView.SelectedItem is ResultItemUserControl currentText)
                    {
                        string newPath = "./Resource/Image/SIFicon_miniature.png";
                        ThumbnailRequestOptions options = new ThumbnailRequestOptions(new System.Windows.Size(2048, 2048), ThumbnailOptions.None);
                        Task<System.Windows.Media.ImageSource> thumbnail = ThumbnailManager.GetThumbnailAsync(newPath, options);
                        Task<string> getSound_duration = ThumbnailManager.GetSoundDuration(newPath);
                        currentText.UI_RI_MainImage.Source = await thumbnail;
                        currentText.UI_RI_MainImage.ToolTip = "";
                        currentText.TagData = new List<string> { };
                        if (UIResultView.View is GridView gV)
                        {
                            int column = (int)gV.Columns.Sum(col => col.ActualWidth);
                            gV.Columns[0].Width = column - 1;
                            gV.Columns[0].Width = column;
                        }
                        UIResultView.Items.Refresh();
                        UIResultView.UpdateLayout();

                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + System.Reflection.MethodBase.GetCurrentMethod()?.Name + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Finds items in DataBaseItemList that are similar to the selected one and shows them. An
        /// item scores one point if its Hashcode is within Hamming distance 9 of the selected
        /// item's, plus one point per tag they share; a single point is enough to keep it. Distance
        /// 12 with two shared tags scores 2 and is kept. Distance 9 with no shared tags scores 1
        /// and is kept. Distance 10 with none scores 0 and is dropped.
        /// </summary>
        private void UIFindItemMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UIResultView.SelectedItems != null && UIResultView.SelectedItems.Count != 0)
                {
                    // The text search state is cleared first, so the similar-item list takes the
                    // place of any earlier text search results.
                    SearchresultList.Clear();
                    UIautoTextBox.Text = "";
                    lastSearch = "";
                    UINOSearchItemIcon.Visibility = Visibility.Hidden;

                    UIResultView.Visibility = Visibility.Visible;
                    SearchresultList.Clear();
                    CloseAutoSuggestionBox();

                    UI_SearchItemPanel.Visibility = Visibility.Visible;
                    UI_ResultView_ScrollviewHeightChange();

                    // SelectedItem is the first selected item, so only that one serves as the
                    // reference when several are selected.
                    ResultItemUserControl SelectResultitem = UIResultView.SelectedItem as ResultItemUserControl;


                    foreach (UC_Dynamic.Helper.ResultItemUserControl item in DataBaseItemList)
                    {
                        int differCount = 0;
                        int differ = HammingDistance(SelectResultitem.Hashcode, item.Hashcode);
                        if (differ < 10)
                            differCount += 1;

                        // Tags are compared as whole strings with List.Contains, so two entries
                        // count as shared only if they are exactly equal.
                        foreach (string iItem in item.TagData)
                        {
                            if (SelectResultitem.TagData.Contains(iItem))
                                differCount += 1;
                        }

                        // The reference check keeps the selected item out of its own results, even
                        // though it scores on every tag it shares with itself.
                        if (differCount >= 1 && !ReferenceEquals(SelectResultitem, item))
                        {
                            SearchresultList.Add(item);
                        }
                        // The selected item is not added, but it supplies the preview image for
                        // the search panel.
                        if (ReferenceEquals(item, SelectResultitem))
                        {
                            UISearchItemView.Source = SelectResultitem.UI_RI_MainImage.Source;
                        }
                    }

                    if (SearchresultList.Count() != 0)
                    {

                        UI_ReLoad_ResuleView(SearchresultList);
                    }
                    else
                    {
                        // With no matches, ItemsSource is cleared instead of reloading the view
                        // with an empty list.
                        UIResultView.ItemsSource = null;
                    }

                    // Only the action name is sent. The resize keeps header bytes 0 to 7 from
                    // whatever command last set them, and the reply is not used.
                    byte[] Bytes_SendAction = Encoding.UTF8.GetBytes("Smart Image Finder_Smiliar Image Search");

                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + Bytes_SendAction.Length);
                    Array.Copy(Bytes_SendAction, 0, DataCenter.CMD_ActionData, 8, Bytes_SendAction.Length);

                    byte[] ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
            }
            catch (Exception ex)
            {
                WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + System.Reflection.MethodBase.GetCurrentMethod()?.Name + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Moves the files of the selected items into a folder picked in a dialog, then remembers
        /// that folder in the MovePath setting. The target name comes from the last '/' segment of
        /// the image source, with %20 turned into spaces, while the source file is item.Path +
        /// item.FileName. A failed move stops the loop, skips saving MovePath and is logged, but
        /// files already moved stay moved.
        /// </summary>
        private async void UIMoveMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CommonOpenFileDialog folderBrowserDialog = new() { IsFolderPicker = true };
                if (folderBrowserDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    string NewPath = folderBrowserDialog.FileName;
                    NewPath = NewPath.Trim();
                    // Trimming before these checks means a folder name made only of spaces is
                    // ignored, and the setting is not changed.
                    if (!string.IsNullOrEmpty(NewPath) && !string.IsNullOrWhiteSpace(NewPath))
                    {
                        foreach (ResultItemUserControl item in UIResultView.SelectedItems)
                        {
                            string CF_URI = item.UI_RI_MainImage.Source.ToString();
                            string CF_FileName = CF_URI.Split('/').Last().Replace("%20", " ");

                            // When no file of that name exists in the target folder, the file is
                            // moved under its own name.
                            if (!File.Exists(NewPath + @"\" + CF_FileName))
                            {
                                File.Move(item.Path + item.FileName, NewPath + @"\" + CF_FileName);
                            }
                            else
                            {
                                DirectoryInfo NewPathDir = new(NewPath);
                                // A second check compares names with ".png" removed before falling
                                // back to numbering.
                                if (NewPathDir.GetFiles().Where(x => x.Name.Replace(".png", "") == CF_FileName.Replace(".png", "")).Count() == 0)
                                {
                                    File.Move(item.Path + item.FileName, NewPath + @"\" + CF_FileName);
                                }
                                else
                                {
                                    // On a clash, Number counts up from 0 until the comparison
                                    // finds no matching file. The file is then moved with "
                                    // (Number)" placed before ".png", so a.png with Number 2
                                    // becomes "a (2).png". Names without ".png" get no number from
                                    // this Replace.
                                    int Number = 0;
                                    while (NewPathDir.GetFiles()
                                            .Where(x => x.Name
                                                .Replace(".png", "") == CF_FileName
                                                .Replace(" (" + Number + ").png", ""))
                                            .Count() != 0)
                                    {
                                        Number += 1;
                                    }
                                    File.Move(item.Path + item.FileName, NewPath + @"\" + CF_FileName.Replace(".png", " (" + Number + ").png"));
                                }
                            }
                        }
                        // MovePath is saved only after every selected item has been moved.
                        UC_Dynamic.Properties.Settings.Default.MovePath = NewPath;
                        UC_Dynamic.Properties.Settings.Default.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + System.Reflection.MethodBase.GetCurrentMethod()?.Name + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Only shows the delete confirmation popup, and only when at least one item is selected;
        /// nothing is deleted here.
        /// </summary>
        private void UIDeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (UIResultView.SelectedItems != null && UIResultView.SelectedItems.Count != 0)
                UI_Popup_DeleteMessageBox.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Only shows the remove confirmation popup, and only when something is selected.
        /// </summary>
        private void UIRemoveMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (UIResultView.SelectedItems != null && UIResultView.SelectedItems.Count != 0)
                UI_Popup_RemoveMessageBox.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the add-tag popup only when something is selected. The tag is applied by the Yes
        /// button or by pressing Enter in its text box.
        /// </summary>
        private void UIAddTagMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (UIResultView.SelectedItems != null && UIResultView.SelectedItems.Count != 0)
            {
                UI_Popup_AddTagMessageBox.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Adds the typed tag to every selected item, stores it in the database and sends the
        /// add-tag command. Semicolons are escaped as "/;", so "a;b" becomes "a/;b". This is needed
        /// because stored tags are split on a ';' that is not preceded by '/', and the part before
        /// that split is compared as the tag name.
        /// </summary>
        private async void UIAddTagYesButton_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (!string.IsNullOrEmpty(UI_AddTagMenuItemTextBox.Text) && !string.IsNullOrWhiteSpace(UI_AddTagMenuItemTextBox.Text))
                {
                    string newtag = UI_AddTagMenuItemTextBox.Text.Replace(";", "/;");
                    // The suggestion list gets the unescaped tag only if no existing suggestion
                    // occurs inside the escaped form. With "cat" already listed, "catdog" is not
                    // added.
                    if (!autoSuggestionList.Exists(t => newtag.Contains(t)))
                    {
                        autoSuggestionList.Add(newtag.Replace("/;", ";"));
                    }

                    foreach (ResultItemUserControl item in UIResultView.SelectedItems)
                    {
                        // An item is skipped when one of its existing tags already has this name.
                        if (!item.TagData.Exists(t => System.Text.RegularExpressions.Regex.Split(t, "(?<!/);")[0] == newtag))
                        {
                            item.AddNewTag(newtag);
                            // Single quotes are doubled for the database call, so O'Neil is passed
                            // as O''Neil, the usual escaping inside SQL string literals.
                            string Replace_Note = newtag.Replace("'", "''");
                            string Replace_Path = (item.Path + item.FileName).Replace("'", "''");
                            // Each store runs on the thread pool and is awaited before the next
                            // item, so writes happen one at a time while the UI thread stays
                            // responsive.
                            await Task.Run(() =>
                            {
                                DataAccess.DataAccess.StorgeTagtable(this.dbpath, Replace_Path, Replace_Note, 1);
                            });
                        }
                    }

                    // As with the similar-item search, only the action name follows the header
                    // bytes left by the last command that set them.
                    byte[] Bytes_SendAction = Encoding.UTF8.GetBytes("Smart Image Finder_Add New Tag");

                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + Bytes_SendAction.Length);
                    Array.Copy(Bytes_SendAction, 0, DataCenter.CMD_ActionData, 8, Bytes_SendAction.Length);

                    byte[] ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);

                    // The box is cleared and the popup hidden only after the loop and the send
                    // succeed; on an exception both stay as they are.
                    UI_AddTagMenuItemTextBox.Text = "";
                    UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                WriteLog("\n\n" +

                        "\t[ ERROR ]" + "\n" +
                        "\tFunction : " + nameof(UIAddTagYesButton_Click) + "\n" +
                        "\tInnerException : " + ex.InnerException + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Cancelling hides the popup and discards the typed text, without touching any item or the
        /// database.
        /// </summary>
        private void UIAddTagCancelButton_Click(object sender, RoutedEventArgs e)
        {
            UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden;
            UI_AddTagMenuItemTextBox.Text = "";
        }
        /// <summary>
        /// Pressing Enter does the same as the Yes button. Here, though, each database write runs
        /// synchronously on the UI thread, and failures are logged with a short one-line message
        /// instead of the full error block.
        /// </summary>
        private void UIAddTagMenuItemTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    if (!string.IsNullOrEmpty(UI_AddTagMenuItemTextBox.Text) && !string.IsNullOrWhiteSpace(UI_AddTagMenuItemTextBox.Text))
                    {
                        // The same "/;" escaping as the Yes button, so tag names compare the same
                        // way whichever path adds them.
                        string newtag = UI_AddTagMenuItemTextBox.Text.Replace(";", "/;");
                        if (!autoSuggestionList.Exists(t => newtag.Contains(t)))
                        {
                            autoSuggestionList.Add(newtag.Replace("/;", ";"));
                        }

                        foreach (ResultItemUserControl item in UIResultView.SelectedItems)
                        {
                            // An item is skipped when one of its existing tags already has this
                            // escaped name, so pressing Enter twice does not add a duplicate.
                            if (!item.TagData.Exists(t => System.Text.RegularExpressions.Regex.Split(t, "(?<!/);")[0] == newtag))
                            {
                                item.AddNewTag(newtag);
                                string Replace_Note = newtag.Replace("'", "''");
                                string Replace_Path = (item.Path + item.FileName).Replace("'", "''");
                                // This call blocks the UI thread until the write finishes, for
                                // each selected item in turn.
                                DataAccess.DataAccess.StorgeTagtable(this.dbpath, Replace_Path, Replace_Note, 1);
                            }
                        }


                        byte[] Bytes_SendAction = Encoding.UTF8.GetBytes("Smart Image Finder_Add New Tag");

                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + Bytes_SendAction.Length);
                        Array.Copy(Bytes_SendAction, 0, DataCenter.CMD_ActionData, 8, Bytes_SendAction.Length);

                        // The command is sent after all items are written; the reply is not used.
                        byte[] ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        UI_AddTagMenuItemTextBox.Text = "";
                        UI_Popup_AddTagMessageBox.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(" | [ERROR] Add New Tag by key Fail\n" + ex.Message);
            }
        }

        #endregion
    }
}
