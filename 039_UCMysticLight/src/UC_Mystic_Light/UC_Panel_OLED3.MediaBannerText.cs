/*
 * Adds picked media to the OLED3 panel's tile lists and runs the banner-text editor. AddImageToUI
 * copies the picked file into an LCD folder, starts FFmpeg to encode a 480x800 MP4 beside it,
 * clears the current preview and appends a checked tile. AddVideoToUI appends a tile for an
 * existing video and does no copy or encode. Both read Panel_DirectionSetting.CurrentDirection to
 * choose the H or V panels, and both share bReplaceOldest: when it is true on entry, the tile at
 * index 7 is deleted first, and it is reset at the end. The banner handlers keep a hand-drawn
 * caret (Border_Caret) over tbxBannerText, block clipboard commands, and tie font, size and length
 * limit together through BannerTextChangeFontFamily and UpdateBannerTextCount.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// type chooses the FFmpeg input handling ("Image" or "Gif"). functionmode is both part of
        /// the LCD folder name and the target list ("Image" or "Banner"). tempfilename is the
        /// source file and must be at least four characters long, because its last four characters
        /// become the copy's extension; for example "a.gif" yields "&lt;stamp&gt;.gif". With any
        /// other type or functionmode value the file is still copied and FFmpeg still started, but
        /// no tile is added.
        /// </summary>
        public void AddImageToUI(string type, string tempfilename, string functionmode)
        {
            // This timestamp has one-second resolution and names both the copied file and the MP4.
            // Two calls within the same second reuse the names: the copy overwrites the earlier
            // one and the earlier MP4 is deleted.
            string tempTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            // The folder is BasePath\LCD\<functionmode> with H\ or V\ appended directly and no
            // separator; for example "Banner" in horizontal mode gives ...\LCD\BannerH\, and the
            // encoded output goes into its Video\ subfolder.
            string tempPath = BasePath + @"\LCD\" + functionmode;
            string filename = "";
            string videoname = "";
            // indexInsert stays 0 unless a replacement happens, and it only feeds the index passed
            // to Button_ProfileDelete_Click.
            int indexInsert = 0;
            //------ImgProcessor
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            // The process window is hidden, so the encode runs without a visible console.
            // FFmpegPath is wrapped in quotes, as are the input and output paths in the arguments,
            // so paths containing spaces are passed whole.
            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo();
            start.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            start.FileName = "\"" + FFmpegPath + "\"";

            // CurrentDirection 1 and 3 use the horizontal names: the H folder, LCD_previewH,
            // _CGIFParseH and the *H panels and tiles. Every other value, including 0, takes the
            // vertical branch, which runs the same steps with the V names.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1: //Direction Horizontal
                case 3:
                    tempPath += @"H\";
                    filename = tempPath + tempTime + tempfilename.Substring(tempfilename.Length - 4);
                    // Copying first means FFmpeg and the new tile both refer to the copy inside
                    // the LCD folder, not to tempfilename.
                    File.Copy(tempfilename, filename, true);
                    videoname = tempPath + @"Video\" + tempTime + @".mp4";
                    // Any same-named MP4 left from an earlier call is removed here; FFmpeg's -y
                    // flag would also overwrite it.
                    if (File.Exists(videoname))
                    {
                        File.Delete(videoname);
                    }
                    switch (type)
                    {
                        case "Image":
                            // For a still image, -loop 1 repeats the single frame as a stream and
                            // -t 1 cuts the output at one second. The output is scaled to 480x800
                            // with audio and subtitles dropped (-an, -sn). It is encoded as H.264
                            // baseline, level 3, with one reference frame, a 64KB bitrate and
                            // yuvj420p pixels.
                            start.Arguments = "-hide_banner -loop 1 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                            break;
                        case "Gif":
                            // For GIFs, the Image and Banner modes build identical arguments; only
                            // the single-frame test below changes them.
                            switch (functionmode)
                            {
                                case "Image":
                                    // A one-frame GIF gets -ignore_loop 0, which honours the GIF's
                                    // own loop setting, with -t 1 bounding the output at one
                                    // second. A multi-frame GIF gets -ignore_loop 1 so its frames
                                    // are read once, and with no -t the clip lasts as long as the
                                    // GIF.
                                    if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                                    {
                                        start.Arguments = "-hide_banner -ignore_loop 0 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                                    }
                                    else
                                    {
                                        start.Arguments = "-hide_banner -ignore_loop 1 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                                    }
                                    break;
                                case "Banner":
                                    if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                                    {
                                        start.Arguments = "-hide_banner -ignore_loop 0 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                                    }
                                    else
                                    {
                                        start.Arguments = "-hide_banner -ignore_loop 1 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                                    }
                                    break;
                            }
                            break;
                    }
                    p.StartInfo = start;
                    // Start returns without waiting for FFmpeg, so the tile below is added while
                    // the MP4 may still be encoding. If FFmpegPath cannot be started, Start throws
                    // before any UI change is made.
                    p.Start();

                    // The horizontal preview is reset before the new tile is added: the preview
                    // image is cleared, the GIF canvas player is stopped, and the canvas is
                    // emptied and made transparent.
                    LCD_previewH.Source = null;
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    Canvas_CGIFParseH.Background = Brushes.Transparent;

                    switch (type)
                    {
                        case "Image":
                            switch (functionmode)
                            {
                                case "Image":
                                    // With bReplaceOldest set, the tile at index 7 is deleted
                                    // through Button_ProfileDelete_Click, which receives the list
                                    // name, direction letter, index and that tile's FilePath. The
                                    // panel must hold at least eight children, otherwise the
                                    // indexer throws ArgumentOutOfRangeException.
                                    if (bReplaceOldest == true)
                                    {
                                        indexInsert = 7;
                                        Button_ProfileDelete_Click("Image", "H", indexInsert, ((UserControl_ImageVideoH)WrapPanelImgH.Children[indexInsert]).FilePath);
                                    }
                                    // The index argument is the child count read after any delete,
                                    // which is the position the tile takes when appended. Every
                                    // still image gets the "BMP" tag whatever its real extension,
                                    // and the path is the copied file, not the MP4.
                                    UserControl_ImageVideoH tempUCImgH = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "BMP", filename);
                                    // Checking rdbFrame on the last child, which is the tile just
                                    // added, makes the new tile the checked one.
                                    WrapPanelImgH.Children.Add(tempUCImgH);
                                    ((UserControl_ImageVideoH)WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1]).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    if (bReplaceOldest == true)
                                    {
                                        indexInsert = 7;
                                        // Banner tiles follow the same replace-then-append rule,
                                        // applied to WrapPanelBannerH.
                                        Button_ProfileDelete_Click("Banner", "H", indexInsert, ((UserControl_ImageVideoH)WrapPanelBannerH.Children[indexInsert]).FilePath);
                                    }
                                    UserControl_ImageVideoH tempUCBannerH = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "BMP", filename);
                                    WrapPanelBannerH.Children.Add(tempUCBannerH);
                                    ((UserControl_ImageVideoH)WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1]).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    if (bReplaceOldest == true)
                                    {
                                        indexInsert = 7;
                                        Button_ProfileDelete_Click("Image", "H", indexInsert, ((UserControl_ImageVideoH)WrapPanelImgH.Children[indexInsert]).FilePath);
                                    }
                                    // GIFs get the "GIF" tag; otherwise this matches the
                                    // still-image case.
                                    UserControl_ImageVideoH tempUCImgH = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "GIF", filename);
                                    WrapPanelImgH.Children.Add(tempUCImgH);
                                    ((UserControl_ImageVideoH)WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1]).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    if (bReplaceOldest == true)
                                    {
                                        indexInsert = 7;
                                        Button_ProfileDelete_Click("Banner", "H", indexInsert, ((UserControl_ImageVideoH)WrapPanelBannerH.Children[indexInsert]).FilePath);
                                    }
                                    UserControl_ImageVideoH tempUCBannerH = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "GIF", filename);
                                    WrapPanelBannerH.Children.Add(tempUCBannerH);
                                    ((UserControl_ImageVideoH)WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1]).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                    }
                    break;
                // The vertical branch repeats every step above with the V folder, LCD_previewV,
                // _CGIFParseV and the V panels.
                default : //Direction Vertical
                    tempPath += @"V\";
                    filename = tempPath + tempTime + tempfilename.Substring(tempfilename.Length - 4);
                    File.Copy(tempfilename, filename, true);
                    videoname = tempPath + @"Video\" + tempTime + @".mp4";
                    if (File.Exists(videoname))
                    {
                        File.Delete(videoname);
                    }
                    switch (type)
                    {
                        case "Image":
                            start.Arguments = "-hide_banner -loop 1 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                                    {
                                        start.Arguments = "-hide_banner -ignore_loop 0 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                                    }
                                    else
                                    {
                                        start.Arguments = "-hide_banner -ignore_loop 1 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                                    }
                                    break;
                                case "Banner":
                                    if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                                    {
                                        start.Arguments = "-hide_banner -ignore_loop 0 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                                    }
                                    else
                                    {
                                        start.Arguments = "-hide_banner -ignore_loop 1 -y -i " + "\"" + filename + "\"" + " -vf scale=480:800 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videoname + "\"";
                                    }
                                    break;
                            }
                            break;
                    }
                    p.StartInfo = start;
                    p.Start();

                    LCD_previewV.Source = null;
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    Canvas_CGIFParseV.Background = Brushes.Transparent;

                    switch (type)
                    {
                        case "Image":
                            switch (functionmode)
                            {
                                case "Image":
                                    if (bReplaceOldest == true)
                                    {
                                        // The same rule holds here: with bReplaceOldest set,
                                        // WrapPanelImgV must have a child at index 7.
                                        indexInsert = 7;
                                        Button_ProfileDelete_Click("Image", "V", indexInsert, ((UserControl_ImageVideoV)WrapPanelImgV.Children[indexInsert]).FilePath);
                                    }
                                    UserControl_ImageVideoV tempUCImgV = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", filename);
                                    WrapPanelImgV.Children.Add(tempUCImgV);
                                    ((UserControl_ImageVideoV)WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1]).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    if (bReplaceOldest == true)
                                    {
                                        indexInsert = 7;
                                        Button_ProfileDelete_Click("Banner", "V", indexInsert, ((UserControl_ImageVideoV)WrapPanelBannerV.Children[indexInsert]).FilePath);
                                    }
                                    UserControl_ImageVideoV tempUCBannerV = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "BMP", filename);
                                    WrapPanelBannerV.Children.Add(tempUCBannerV);
                                    ((UserControl_ImageVideoV)WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1]).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    if (bReplaceOldest == true)
                                    {
                                        indexInsert = 7;
                                        Button_ProfileDelete_Click("Image", "V", indexInsert, ((UserControl_ImageVideoV)WrapPanelImgV.Children[indexInsert]).FilePath);
                                    }
                                    UserControl_ImageVideoV tempUCImgV = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", filename);
                                    WrapPanelImgV.Children.Add(tempUCImgV);
                                    ((UserControl_ImageVideoV)WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1]).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    if (bReplaceOldest == true)
                                    {
                                        indexInsert = 7;
                                        Button_ProfileDelete_Click("Banner", "V", indexInsert, ((UserControl_ImageVideoV)WrapPanelBannerV.Children[indexInsert]).FilePath);
                                    }
                                    UserControl_ImageVideoV tempUCBannerV = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "GIF", filename);
                                    WrapPanelBannerV.Children.Add(tempUCBannerV);
                                    ((UserControl_ImageVideoV)WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1]).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                    }
                    break;
            }
            // The flag is reset only on a normal return. If any step above throws (missing source,
            // FFmpeg not found, fewer than eight tiles), bReplaceOldest stays true for the next
            // add.
            bReplaceOldest = false;
        }

        /// <summary>
        /// Only type "Video" does anything; any other value just resets bReplaceOldest. No copy or
        /// encode is done and the preview image source is left as it is. The tile goes into the
        /// Image list (WrapPanelImgH or WrapPanelImgV), tagged "AVI", with filename unchanged.
        /// </summary>
        public void AddVideoToUI(string type, string filename)
        {
            int indexInsert = 0;
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:   //Direction Horizontal
                case 3:
                    if (type == "Video")
                    {
                        _CGIFParseH.Stop();
                        Canvas_CGIFParseH.Children.Clear();
                        Canvas_CGIFParseH.Background = Brushes.Transparent;

                        // As in AddImageToUI, a replacement deletes index 7, so WrapPanelImgH must
                        // hold at least eight tiles.
                        if (bReplaceOldest == true)
                        {
                            indexInsert = 7;
                            Button_ProfileDelete_Click("Image", "H", indexInsert, ((UserControl_ImageVideoH)WrapPanelImgH.Children[indexInsert]).FilePath);
                        }
                        UserControl_ImageVideoH tempUCV = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "AVI", filename);
                        WrapPanelImgH.Children.Add(tempUCV);
                        ((UserControl_ImageVideoH)WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1]).rdbFrame.IsChecked = true;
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
                            indexInsert = 7;
                            Button_ProfileDelete_Click("Image", "V", indexInsert, ((UserControl_ImageVideoV)WrapPanelImgV.Children[indexInsert]).FilePath);
                        }
                        UserControl_ImageVideoV tempUCV = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "AVI", filename);
                        WrapPanelImgV.Children.Add(tempUCV);
                        ((UserControl_ImageVideoV)WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1]).rdbFrame.IsChecked = true;
                    }
                    break;
            }
            // The same reset rule applies: an exception above leaves bReplaceOldest set.
            bReplaceOldest = false;
        }

        /// <summary>
        /// Places Border_Caret over TextBoxBuffer's caret in CanvasMain coordinates and decides
        /// whether it is shown. TextBoxBuffer must not be null.
        /// </summary>
        void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Rect_Caret is the caret rectangle relative to TextBoxBuffer, and it is kept in a
            // field.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // An infinite coordinate, as in Rect.Empty, means no caret position is available. The
            // method then returns before touching visibility or margin, so the border keeps its
            // last state.
            if (Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y))
            {
                return;
            }

            // This focus check is only an intermediate step: the bounds test below always sets
            // Visibility, so the final state depends on the bounds alone.
            if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
            {
                Border_Caret.Visibility = Visibility.Visible;
            }
            // A caret outside the 0..Width by 0..Height area of tbxBannerText is hidden, whichever
            // TextBox was passed; for example, with Width 400 a caret at X 410 is hidden.
            if (Rect_Caret.X < 0 || Rect_Caret.Y < 0)
            {
                Border_Caret.Visibility = Visibility.Hidden;
            }
            else if (Rect_Caret.X > tbxBannerText.Width || Rect_Caret.Y > tbxBannerText.Height)
            {
                Border_Caret.Visibility = Visibility.Hidden;
            }
            else
            {
                Border_Caret.Visibility = Visibility.Visible;
            }

            // This is the box's origin in CanvasMain coordinates; adding the caret rectangle's
            // offset gives the caret's position on the canvas.
            Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), CanvasMain);
            // Trimming 8 from the height and moving the top down by 4 takes 4 off each end of the
            // caret rectangle. For example, a box at (100, 200) with a caret rectangle at (30, 10)
            // and height 40 gives a left margin of 130, a top of 214 and a height of 32. A caret
            // height below 8 would make Height negative, which WPF rejects with an exception.
            Border_Caret.Height = Rect_Caret.Height - 8;
            Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
        }

        /// <summary>
        /// Marking the preview event handled keeps the right-button release from reaching the
        /// TextBox, so its built-in right-click handling, such as the default context menu, does
        /// not run.
        /// </summary>
        private void TbxBannerText_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Copy, Cut and Paste are swallowed whether they come from keyboard shortcuts or menus,
        /// since both route through these commands. Other commands, such as Undo, pass through.
        /// </summary>
        private void TbxBannerText_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TbxBannerText_GotFocus(object sender, RoutedEventArgs e)
        {
            // ChangeCaretPos reads this flag.
            GetTextBoxFocus = true;
        }

        private void TbxBannerText_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // The drawn caret is hidden at once, without waiting for the next caret update.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        private void TbxBannerText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // WPF raises SelectionChanged for plain caret moves as well as selections, so typing
            // and arrow keys reposition the drawn caret. The sender must be a TextBox, otherwise a
            // null reaches ChangeCaretPos.
            ChangeCaretPos(sender as TextBox);
        }

        private void TbxBannerText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Nothing runs until bInitial is true. Then the placeholder tbxBannerTypeHere shows
            // only while the text is empty. UpdateBannerTextCount may assign Text while
            // truncating, which can re-enter this handler; that nested pass sees text already
            // within the limit.
            if (bInitial)
            {
                tbxBannerTypeHere.Visibility = tbxBannerText.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
                UpdateBannerTextCount();
            }
        }

        /// <summary>
        /// Copies tbxBannerText into tbxBannerText2, gives both the same font family and size, then
        /// reapplies the length limit. CurrentBannerFontType 0 selects ONE_CND_Fonts and 2 selects
        /// Square721 BT. Any other value falls to default and gets DINPro; the default label sits
        /// before case 2, but C# still matches 2 to its own case. CurrentBannerFontSizeIndex 0, 1
        /// and 2 map to sizes 32, 48 and 64; any other index leaves both sizes unchanged.
        /// </summary>
        public void BannerTextChangeFontFamily()
        {
            tbxBannerText2.Text = tbxBannerText.Text;
            switch (CurrentBannerFontType)
            {
                case 0:
                    // The pack URI points at the OLED3/Font folder among the "UC_Mystic Light"
                    // assembly's resources; "./#Name" then selects the family by name from the
                    // fonts there.
                    tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/" + "UC_Mystic Light" + ";Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                    tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/" + "UC_Mystic Light" + ";Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 32;
                            tbxBannerText.FontSize = 32;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 48;
                            tbxBannerText.FontSize = 48;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 64;
                            tbxBannerText.FontSize = 64;
                            break;
                    }
                    break;
                default:
                    tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/" + "UC_Mystic Light" + ";Component/OLED3/Font/"), "./#DINPro");
                    tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/" + "UC_Mystic Light" + ";Component/OLED3/Font/"), "./#DINPro");
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 32;
                            tbxBannerText.FontSize = 32;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 48;
                            tbxBannerText.FontSize = 48;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 64;
                            tbxBannerText.FontSize = 64;
                            break;
                    }
                    break;
                case 2:
                    tbxBannerText2.FontFamily = new FontFamily(new Uri("pack://application:,,,/" + "UC_Mystic Light" + ";Component/OLED3/Font/"), "./#Square721 BT");
                    tbxBannerText.FontFamily = new FontFamily(new Uri("pack://application:,,,/" + "UC_Mystic Light" + ";Component/OLED3/Font/"), "./#Square721 BT");
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 32;
                            tbxBannerText.FontSize = 32;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 48;
                            tbxBannerText.FontSize = 48;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 64;
                            tbxBannerText.FontSize = 64;
                            break;
                    }
                    break;
            }
            // The limit applied here comes from CurrentBannerFontSize, not from the index used
            // above. The two fields must agree for the limit to match the size just set.
            UpdateBannerTextCount();
        }

        /// <summary>
        /// Maps CurrentBannerFontSize to a character limit: 32 gives 61, 48 gives 36, 64 gives 20,
        /// and any other value gives 61. It sets MaxLength, cuts existing text down to the limit,
        /// and writes "count / limit" to tbkBannerCount.
        /// </summary>
        public void UpdateBannerTextCount()
        {
            int msgLength = 0;
            switch (CurrentBannerFontSize)
            {
                case 32:
                    // MaxLength only stops typed input; text already in the box, for example after
                    // a switch to a larger size, is cut explicitly below.
                    tbxBannerText.MaxLength = 61;
                    if (tbxBannerText.Text.Length > 0)
                    {
                        msgLength = tbxBannerText.Text.Length > 61 ? 61 : tbxBannerText.Text.Length;
                        tbxBannerText.Text = tbxBannerText.Text.ToString().Substring(0, msgLength);
                    }
                    tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / " + 61;
                    break;
                case 48:
                    tbxBannerText.MaxLength = 36;
                    if (tbxBannerText.Text.Length > 0)
                    {
                        msgLength = tbxBannerText.Text.Length > 36 ? 36 : tbxBannerText.Text.Length;
                        tbxBannerText.Text = tbxBannerText.Text.ToString().Substring(0, msgLength);
                    }
                    tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / " + 36;
                    break;
                case 64:
                    tbxBannerText.MaxLength = 20;
                    if (tbxBannerText.Text.Length > 0)
                    {
                        // For example, 25 characters at size 64 become the first 20, and the
                        // counter shows "20 / 20". Text already within the limit is reassigned
                        // unchanged.
                        msgLength = tbxBannerText.Text.Length > 20 ? 20 : tbxBannerText.Text.Length;
                        tbxBannerText.Text = tbxBannerText.Text.ToString().Substring(0, msgLength);
                    }
                    tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / " + 20;
                    break;
                default:
                    tbxBannerText.MaxLength = 61;
                    if (tbxBannerText.Text.Length > 0)
                    {
                        msgLength = tbxBannerText.Text.Length > 61 ? 61 : tbxBannerText.Text.Length;
                        tbxBannerText.Text = tbxBannerText.Text.ToString().Substring(0, msgLength);
                    }
                    tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / " + 61;
                    break;
            }
        }

        /// <summary>
        /// Clears bRunTextPreview and empties both the vertical and horizontal banner-text preview
        /// images, whatever the current direction.
        /// </summary>
        public void BannerTextStopPreview()
        {
            bRunTextPreview = false;
            LCD_BannerTextpreviewV.Source = null;
            LCD_BannerTextpreviewH.Source = null;
        }
    }
}
