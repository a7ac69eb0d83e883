/*
 * Adds uploaded media to the LCD profile lists of this user control and runs the banner text
 * editor. AddImageToUI copies an image or GIF to a timestamped file under the LCD folder. It
 * starts FFmpeg to encode a matching MP4 in a Video subfolder, clears the GIF preview, and adds a
 * thumbnail control to the Image or Banner panel for the horizontal or vertical direction.
 * AddVideoToUI adds an existing MP4 without encoding it, and both methods act on the shared
 * bReplaceOldest flag and then clear it. The banner handlers keep a drawn caret in line with the
 * text box, block clipboard commands, update a placeholder and a character counter, and apply the
 * chosen font family and size.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow_S.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : UserControl
    {
        /// <summary>
        /// Stores an uploaded still image or GIF for the current panel direction and adds it to the
        /// Image or Banner list. type ("Image" or "Gif") picks the thumbnail format tag and
        /// functionmode ("Image" or "Banner") picks the target panel and the save folder. Any other
        /// value of either skips the thumbnail step, but the file is still copied and the encode is
        /// still started.
        /// </summary>
        public void AddImageToUI(string type, string tempfilename, string functionmode)
        {
            // The new name is the local time to the second as 14 digits, so each stored copy is
            // ordered by time. File.Copy below overwrites, so two uploads in the same second end
            // up sharing one file name.
            string Filename = DateTime.Now.ToString("yyyyMMddHHmmss");
            // The folder gets an H or V suffix below. For example, functionmode "Banner" on a
            // horizontal panel gives BasePath\LCD\BannerH\, with the encoded video in
            // BannerH\Video\.
            string SavePath = BasePath + "\\LCD\\" + functionmode;
            string ImageFilename = "";
            string VideoFilename = "";
            int SelectedPanelIndex = 0;
            // A single FFmpeg process is prepared up front and only its arguments differ per type.
            // The executable path is wrapped in quotes so that a path with spaces still starts
            // correctly.
            Process process1 = new Process();
            ProcessStartInfo startInfo1 = new ProcessStartInfo();
            startInfo1.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo1.FileName = "\"" + FFmpegPath + "\"";

            // Directions 1 and 3 use the horizontal (H) folders, panels and previews. Every other
            // value, including an unset one, falls to the vertical (V) branch.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    SavePath = SavePath + "H" + "\\";
                    // The extension is the last four characters of the temp name, so "pic.png"
                    // gives ".png" and the stored copy keeps its original format.
                    ImageFilename = SavePath + Filename + tempfilename.Substring(tempfilename.Length - 4);
                    File.Copy(tempfilename, ImageFilename, true);
                    VideoFilename = SavePath + @"Video\" + Filename + ".mp4";
                    // Any old video at the target name is removed first. The FFmpeg -y switch
                    // would also overwrite it.
                    if (File.Exists(VideoFilename)) File.Delete(VideoFilename);
                    switch (type)
                    {
                        case "Image":
                            // Encodes the stored file to H.264 baseline, level 3, with one
                            // reference frame, a 64KB bitrate and yuvj420p pixels. Audio and
                            // subtitle streams are dropped. The GIF case passes the same options.
                            startInfo1.Arguments = @"-hide_banner -y -i " + "\"" + ImageFilename + "\"" +
                            " -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" +
                            VideoFilename + "\"";
                            break;
                        case "Gif":
                            startInfo1.Arguments = @"-hide_banner -y -i " + "\"" + ImageFilename + "\"" +
                            "  -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" +
                            VideoFilename + "\"";
                            break;
                    }
                    process1.StartInfo = startInfo1;
                    // The process is started but not waited on, so the thumbnail below is added
                    // while the MP4 may still be encoding.
                    process1.Start();

                    // Clears the horizontal still preview, stops the GIF parser and empties its
                    // canvas, so that no old frame shows while the new item is selected.
                    LCD_previewH.Source = null;
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    Canvas_CGIFParseH.Background = Brushes.Transparent;

                    switch (type)
                    {
                        case "Image":
                            {
                                switch (functionmode)
                                {
                                    case "Image":
                                        {
                                            if (bReplaceOldest == true)
                                            {
                                                // When replacing, the entry at index 7 and its file
                                                // path go to Button_ProfileDelete_Click before the
                                                // new control is built, so the Children.Count read
                                                // below reflects that call.
                                                SelectedPanelIndex = 7;

                                                //Auto Replace Oldest
                                                Button_ProfileDelete_Click("Image", "H", SelectedPanelIndex, (WrapPanelImgH.Children[SelectedPanelIndex] as UserControl_ImageVideoH).FilePath);
                                            }
                                            
                                            // The first constructor argument is the count before
                                            // adding, which is the index the new control gets in
                                            // the panel. For example, with three items the new one
                                            // is built with 3 and lands at index 3.
                                            UserControl_ImageVideoH ucbase = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "BMP", ImageFilename);
                                            
                                            // After adding, the new item's radio button is
                                            // checked, so the item just uploaded becomes the
                                            // selected one.
                                            WrapPanelImgH.Children.Add(ucbase);
                                            (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                        }
                                        break;
                                    case "Banner":
                                        {
                                            if (bReplaceOldest == true)
                                            {
                                                SelectedPanelIndex = 7;

                                                //Auto Replace Oldest
                                                Button_ProfileDelete_Click("Banner", "H", SelectedPanelIndex, (WrapPanelBannerH.Children[SelectedPanelIndex] as UserControl_ImageVideoH).FilePath);
                                            }
                                            
                                            UserControl_ImageVideoH ucbase = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "BMP", ImageFilename);
                                            // Banner thumbnails sit in rows of six. The item at a
                                            // row start (count 0, 6, 12…) keeps no left margin,
                                            // while the others get a 15-unit gap, so count 5 gets
                                            // the gap and count 6 starts a new row flush left.
                                            if (WrapPanelBannerH.Children.Count % 6 != 0) ucbase.Margin = new Thickness(15, 0, 0, 0);
                                            WrapPanelBannerH.Children.Add(ucbase);
                                            (WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                        }
                                        break;
                                }
                            }
                            break;
                        // The GIF branch mirrors the image branch and only passes "GIF" instead of
                        // "BMP" as the format tag.
                        case "Gif":
                            {
                                switch (functionmode)
                                {
                                    case "Image":
                                        {
                                            if (bReplaceOldest == true)
                                            {
                                                SelectedPanelIndex = 7;

                                                //Auto Replace Oldest
                                                Button_ProfileDelete_Click("Image", "H", SelectedPanelIndex, (WrapPanelImgH.Children[SelectedPanelIndex] as UserControl_ImageVideoH).FilePath);
                                            }

                                            UserControl_ImageVideoH ucbase = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "GIF", ImageFilename);
                                            
                                            WrapPanelImgH.Children.Add(ucbase);
                                            (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                        }
                                        break;
                                    case "Banner":
                                        {
                                            if (bReplaceOldest == true)
                                            {
                                                SelectedPanelIndex = 7;

                                                //Auto Replace Oldest
                                                Button_ProfileDelete_Click("Banner", "H", SelectedPanelIndex, (WrapPanelBannerH.Children[SelectedPanelIndex] as UserControl_ImageVideoH).FilePath);
                                            }
                                            
                                            UserControl_ImageVideoH ucbase = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "GIF", ImageFilename);
                                            if (WrapPanelBannerH.Children.Count % 6 != 0) ucbase.Margin = new Thickness(15, 0, 0, 0);
                                            WrapPanelBannerH.Children.Add(ucbase);
                                            (WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                    break;
                default:
                    // Vertical branch: the same copy, encode, preview-clear and add steps as the
                    // horizontal one, but it uses the V folder, the V panels and
                    // UserControl_ImageVideoV.
                    SavePath = SavePath + "V" + "\\";
                    ImageFilename = SavePath + Filename + tempfilename.Substring(tempfilename.Length - 4);
                    File.Copy(tempfilename, ImageFilename, true);
                    VideoFilename = SavePath + @"Video\" + Filename + ".mp4";
                    if (File.Exists(VideoFilename)) File.Delete(VideoFilename);

                    switch (type)
                    {
                        case "Image":
                            startInfo1.Arguments = @"-hide_banner -y -i " + "\"" + ImageFilename + "\"" +
                            " -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" +
                            VideoFilename + "\"";
                            break;
                        case "Gif":
                            startInfo1.Arguments = @"-hide_banner -y -i " + "\"" + ImageFilename + "\"" +
                            "  -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" +
                            VideoFilename + "\"";
                            break;
                    }
                    process1.StartInfo = startInfo1;
                    process1.Start();

                    // Clears the vertical preview and GIF canvas, the counterpart of the
                    // horizontal reset.
                    LCD_previewV.Source = null;
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    Canvas_CGIFParseV.Background = Brushes.Transparent;
                    switch (type)
                    {
                        case "Image":
                            {
                                switch (functionmode)
                                {
                                    case "Image":
                                        {
                                            if (bReplaceOldest == true)
                                            {
                                                SelectedPanelIndex = 7;

                                                //Auto Replace Oldest
                                                Button_ProfileDelete_Click("Image", "V", SelectedPanelIndex, (WrapPanelImgV.Children[SelectedPanelIndex] as UserControl_ImageVideoV).FilePath);
                                            }

                                            UserControl_ImageVideoV ucbase = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", ImageFilename);
                                            
                                            WrapPanelImgV.Children.Add(ucbase);
                                            (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                        }
                                        break;
                                    case "Banner":
                                        {
                                            if (bReplaceOldest == true)
                                            {
                                                SelectedPanelIndex = 7;

                                                //Auto Replace Oldest
                                                Button_ProfileDelete_Click("Banner", "V", SelectedPanelIndex, (WrapPanelBannerV.Children[SelectedPanelIndex] as UserControl_ImageVideoV).FilePath);
                                            }

                                            UserControl_ImageVideoV ucbase = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "BMP", ImageFilename);
                                            // Vertical banner thumbnails use a 38-unit left gap
                                            // rather than 15, with the same rule of six per row.
                                            if (WrapPanelBannerV.Children.Count % 6 != 0) ucbase.Margin = new Thickness(38, 0, 0, 0);
                                            WrapPanelBannerV.Children.Add(ucbase);
                                            (WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                        }
                                        break;
                                }
                            }
                            break;
                        case "Gif":
                            {
                                switch (functionmode)
                                {
                                    case "Image":
                                        {
                                            if (bReplaceOldest == true)
                                            {
                                                SelectedPanelIndex = 7;

                                                //Auto Replace Oldest
                                                Button_ProfileDelete_Click("Image", "V", SelectedPanelIndex, (WrapPanelImgV.Children[SelectedPanelIndex] as UserControl_ImageVideoV).FilePath);
                                            }

                                            UserControl_ImageVideoV ucbase = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", ImageFilename);
                                            
                                            WrapPanelImgV.Children.Add(ucbase);
                                            (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                        }
                                        break;
                                    case "Banner":
                                        {
                                            if (bReplaceOldest == true)
                                            {
                                                SelectedPanelIndex = 7;

                                                //Auto Replace Oldest
                                                Button_ProfileDelete_Click("Banner", "V", SelectedPanelIndex, (WrapPanelBannerV.Children[SelectedPanelIndex] as UserControl_ImageVideoV).FilePath);
                                            }

                                            UserControl_ImageVideoV ucbase = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "GIF", ImageFilename);
                                            if (WrapPanelBannerV.Children.Count % 6 != 0) ucbase.Margin = new Thickness(38, 0, 0, 0);
                                            WrapPanelBannerV.Children.Add(ucbase);
                                            (WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                    break;
            }

            // The replace request only applies to one addition. It is cleared on every path,
            // including when type or functionmode matched no case.
            bReplaceOldest = false;
        }

        /// <summary>
        /// Adds an already encoded MP4 to the Image panel of the current direction. Unlike
        /// AddImageToUI it copies no file and starts no FFmpeg. The file is used at the path given.
        /// </summary>
        public void AddVideoToUI(string type, string filename)
        {
            int SelectedPanelIndex = 0;
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    // Only type "Video" does anything, though bReplaceOldest is still cleared at
                    // the end for any type.
                    if (type == "Video")
                    {
                        // The GIF parser and its canvas are reset, but the still preview Source is
                        // left as it is here.
                        _CGIFParseH.Stop();
                        Canvas_CGIFParseH.Children.Clear();
                        Canvas_CGIFParseH.Background = Brushes.Transparent;

                        if (bReplaceOldest == true)
                        {
                            // When replacing, the Image-panel entry at index 7 is passed to
                            // Button_ProfileDelete_Click first.
                            SelectedPanelIndex = 7;
                            //Auto Replace Oldest
                            Button_ProfileDelete_Click("Image", "H", SelectedPanelIndex, (WrapPanelImgH.Children[SelectedPanelIndex] as UserControl_ImageVideoH).FilePath);
                        }
                        
                        // Videos share the Image panel and the "Image" mode and are told apart
                        // only by the "MP4" format tag.
                        UserControl_ImageVideoH ucbase = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "MP4", filename);
                        
                        WrapPanelImgH.Children.Add(ucbase);
                        (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                    }
                    break;
                default:
                    if (type == "Video")
                    {
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();
                        Canvas_CGIFParseV.Background = Brushes.Transparent;

                        if (bReplaceOldest == true)
                        {
                            SelectedPanelIndex = 7;
                            //Auto Replace Oldest
                            Button_ProfileDelete_Click("Image", "V", SelectedPanelIndex, (WrapPanelImgV.Children[SelectedPanelIndex] as UserControl_ImageVideoV).FilePath);
                        }

                        // Vertical counterpart: the same steps on WrapPanelImgV with
                        // UserControl_ImageVideoV.
                        UserControl_ImageVideoV ucbase = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "MP4", filename);
                        
                        WrapPanelImgV.Children.Add(ucbase);
                        (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                    break;
            }

            bReplaceOldest = false;
        }

        /// <summary>
        /// Places the custom caret border on CanvasMain over the character position of the given
        /// text box. It sets the caret's visibility, then its height and position.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            //Caret
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex gives Rect.Empty, whose X and Y are infinite, when no
            // layout rectangle is available. The update is skipped then, so the caret keeps its
            // last state.
            if ((!double.IsInfinity(Rect_Caret.X)) && (!double.IsInfinity(Rect_Caret.Y)))
            {
                // While the box has focus the caret is shown first. The bounds test that follows
                // then has the final say on visibility.
                if (GetTextBoxFocus)
                {
                    if (Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }                        
                }
                // Visibility is finally decided by tbxBannerText's bounds, not by those of the
                // passed box. A caret left of or above the origin, or past the width or height, is
                // hidden, as in a scrolled-away position.
                if ((Rect_Caret.X < 0) || (Rect_Caret.Y < 0))
                {
                    Border_Caret.Visibility = Visibility.Hidden;
                }
                else
                {
                    if ((Rect_Caret.X > tbxBannerText.Width) || (Rect_Caret.Y > tbxBannerText.Height))
                    {
                        Border_Caret.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                }
                // The caret is moved into CanvasMain coordinates by adding the text box's offset
                // on that canvas to the character rectangle.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), CanvasMain);
                // The caret is made 8 units shorter than the line and moved down 4, so it is
                // centred. For example, a 40-high line rectangle gives a 32-high caret starting 4
                // below the line top.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Marks the right-button release as handled, so the banner text box does not act on a
        /// right click.
        /// </summary>
        private void TbxBannerText_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Cancels paste, copy and cut before they run, whether they come from keyboard shortcuts
        /// or other command sources, so text can only be typed.
        /// </summary>
        private void TbxBannerText_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The focus flag lets ChangeCaretPos show the custom caret.
        /// </summary>
        private void TbxBannerText_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Hides the drawn caret as soon as focus leaves, since ChangeCaretPos only runs on
        /// selection changes.
        /// </summary>
        private void TbxBannerText_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Selection changes include caret moves from typing, clicks and arrow keys, so the drawn
        /// caret follows each of them.
        /// </summary>
        private void TbxBannerText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        private void TbxBannerText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Nothing is updated until bInitial is set, so text assigned during setup leaves the
            // placeholder and counter as they are.
            if (bInitial)
            {
                // The "type here" hint shows only while the box is empty and collapses once any
                // character is entered.
                tbxBannerTypeHere.Visibility = tbxBannerText.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
                // The counter shows the current length against 61. For example, "HELLO" shows "5 /
                // 61". The limit itself is not enforced here.
                tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / 61";
            }
        }
        
        /// <summary>
        /// Copies the banner text into the second text box and gives both boxes the same font
        /// family and size. Font type 0 gives ONE_CND, type 2 gives Square721 BT and any other type
        /// gives DINPro. The size index 0–2 picks one of three sizes, and any other index leaves
        /// the current sizes unchanged.
        /// </summary>
        public void BannerTextChangeFontFamily()
        {
            tbxBannerText2.Text = tbxBannerText.Text;
            switch (CurrentBannerFontType)
            {
                case 0:
                    // The pack URI loads fonts embedded in the UC_Coreliquid assembly's Font
                    // folder, and "./#name" selects the family by its name in those files.
                    tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    // ONE_CND sizes are 30, 35 and 45. This case reads the size index from this
                    // instance.
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 30;
                            tbxBannerText.FontSize = 30;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 35;
                            tbxBannerText.FontSize = 35;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 45;
                            tbxBannerText.FontSize = 45;
                            break;
                    }
                    break;
                case 2:
                    tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    // Square721 uses smaller sizes of 26, 30 and 36. This case and the default
                    // case read the size index through DataCenter.main_window_s rather than this
                    // instance's field.
                    switch (DataCenter.main_window_s.CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 26;
                            tbxBannerText.FontSize = 26;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 30;
                            tbxBannerText.FontSize = 30;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 36;
                            tbxBannerText.FontSize = 36;
                            break;
                    }
                    break;
                default:
                    // Font type 1 and any value other than 0 or 2 land here, with DINPro at 30, 35
                    // and 45.
                    tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    switch (DataCenter.main_window_s.CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 30;
                            tbxBannerText.FontSize = 30;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 35;
                            tbxBannerText.FontSize = 35;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 45;
                            tbxBannerText.FontSize = 45;
                            break;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Turns the text-preview flag off and clears both the vertical and horizontal banner text
        /// preview images, whatever the current direction.
        /// </summary>
        public void BannerTextStopPreview()
        {
            bRunTextPreview = false;
            LCD_BannerTextpreviewV.Source = null;
            LCD_BannerTextpreviewH.Source = null;
        }
    }
}
