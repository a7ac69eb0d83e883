/*
 * Drives the preview area of this panel control, choosing what its portrait (V) and landscape (H)
 * canvases show for banners and clocks. Each of the two orientations has one CGIFParse animator
 * field, one canvas and one still preview image. The banner and clock display methods first stop
 * the animator, empty the canvas and clear the previews, then either bind a new animator instance
 * to a GIF or assign a still image. User banners come from a GIF path or from thumbnails already
 * in the banner wrap panels, and new files arrive through a file-count check, a file dialog and
 * ImageEditor. Clock radio handlers read the clock number from the button name and mirror the
 * choice to the paired button under the bClockEvent guard, while the style check boxes rebuild the
 * clock thumbnails from resource URIs.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Diagnostics;
using System.Diagnostics.Eventing;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using CommonAPI;

namespace UC_M_VISION_DASHBOARD
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Shows the built-in banner chosen by CurrentBannerIndex on both orientations at once. It
        /// tears down whatever is showing first, so each call starts from empty canvases and null
        /// previews. Indexes 1 and 2 load a still PNG pair through UpdateImageSource, and indexes 3
        /// to 6 start a fresh animator per side.
        /// </summary>
        public void ShowDefaultBanner()
        {
            // Both animator fields must already hold an instance, because Stop is called on them
            // with no null check. Stopping before clearing keeps the old animator from drawing
            // onto the canvas after it has been emptied.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            LCD_previewH.Source = null; //清空
            LCD_previewV.Source = null; //清空
            // The canvas sizes are reset on every call, to 282 by 470 for portrait and 470 by 282
            // for landscape, so each load starts from the same dimensions whatever the canvases
            // were set to before.
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;
            Canvas_CGIFParseH.Width = 470;
            Canvas_CGIFParseH.Height = 282;

            // The mapping from index to file is not in order for the animated cases. Index 3 loads
            // the _02 GIFs, 4 loads _03, 5 loads _04 and 6 loads _01, so renumbering must keep
            // these pairs together.
            switch (CurrentBannerIndex)
            {
                case 1: //01
                    UpdateImageSource(LCD_previewV, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannerimg_v_01.png"));
                    UpdateImageSource(LCD_previewH, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannerimg_h_01.png"));
                    break;
                case 2: //02
                    UpdateImageSource(LCD_previewV, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannerimg_v_02.png"));
                    UpdateImageSource(LCD_previewH, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannerimg_h_02.png"));
                    break;
                case 3: //video_02
                    LCD_previewV.Source = null;
                    // A new CGIFParse is created rather than restarting the stopped one, so
                    // afterwards the field points at the animator bound to the new file. The still
                    // preview stays null while the GIF plays on the canvas.
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannervideo_v_02.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannervideo_h_02.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 4:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannervideo_v_03.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannervideo_h_03.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 5:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannervideo_v_04.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannervideo_h_04.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 6: //video_01
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannervideo_v_01.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Banner", "coreliquid_s_bannervideo_h_01.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                // An index outside 1 to 6 falls through here with both canvases cleared and both
                // previews null, so nothing is shown on either side.
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows a user banner on one orientation, chosen by direct ("H" or "V"). Both sides are
        /// torn down first, but only the side named by direct is refilled, so the other side is
        /// blank after the call. FileFormat must equal "GIF" exactly, including case, to take the
        /// animated path. Any other value takes the still-image path, where FilePath is ignored and
        /// Index picks the thumbnail.
        /// </summary>
        public void ShowUserBanner(string direct, int Index, string FileFormat, string FilePath)
        {
            // Stop is called on both fields unconditionally, so both must be non-null. The
            // canvases are also emptied and set back to transparent so earlier frames and
            // backgrounds do not stay under the new banner.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            LCD_previewH.Source = null; //清空
            LCD_previewV.Source = null; //清空
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;
            Canvas_CGIFParseH.Width = 470;
            Canvas_CGIFParseH.Height = 282;

            if (FileFormat == "GIF")
            {
                switch (direct)
                {
                    case "H":
                        _CGIFParseH = new CGIFParse();
                        // SetGIFAnimation_out takes the caller's FilePath as given. The default
                        // banners, by contrast, build their paths under the Program Files (x86)
                        // folder and pass an extra trailing argument to SetGIFAnimation.
                        _CGIFParseH.SetGIFAnimation_out(FilePath, Canvas_CGIFParseH, false, true);
                        _CGIFParseH.Start();
                        break;
                    case "V":
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                        _CGIFParseV.Start();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (direct)
                {
                    case "H":
                        // Reuses the ImageSource already shown by the thumbnail at position Index
                        // in the banner wrap panel instead of reading a file. Index must be inside
                        // that panel's Children, and the child there must be a
                        // UserControl_ImageVideoH, since the result of the as-cast is used
                        // directly.
                        LCD_previewH.Source = ((WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).ImgView).Source;
                        break;
                    case "V":
                        LCD_previewV.Source = ((WrapPanelBannerV.Children[Index] as UserControl_ImageVideoV).ImgView).Source;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Checks the file count before a banner for direction dire is added, counting the files in
        /// BasePath + "\LCD\Banner" + dire (for dire "V", the folder "\LCD\BannerV\"). At 10 or
        /// more files it shows Panel_ImageAlarm instead of the dialog, and with 9 or fewer it goes
        /// straight to OpenBannerFile. Directory.GetFiles throws if that folder does not exist.
        /// </summary>
        public void CheckBannerFiles(string dire)
        {
            if (Directory.GetFiles(BasePath + "\\LCD\\Banner" + dire + "\\").Length >= 10)
            {
                Panel_ImageAlarm.SetPara("Banner", dire);
                // Canvas_Direction is emptied first so the alarm panel ends up as its only child.
                // WPF refuses to add an element that already has a parent, so clearing also covers
                // a panel left here by an earlier call.
                Canvas_Direction.Children.Clear();
                Canvas_Direction.Children.Add(Panel_ImageAlarm);
                Panel_ImageAlarm.Visibility = Visibility.Visible;
                Canvas_Direction.Visibility = Visibility.Visible;
            }
            else
                OpenBannerFile();
        }
        /// <summary>
        /// Lets the user pick a BMP, JPG or GIF file and passes it to ImageEditor with the "Banner"
        /// role. The edit grid is shown only when ImageEditor reports the input as accepted, and
        /// cancelling the dialog returns with nothing changed.
        /// </summary>
        public void OpenBannerFile()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".bmp"; // Default file extension
            dlg.Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF"; // Filter files by extension

            // Process open file dialog box results
            if (dlg.ShowDialog() == true)
            {
                // The full path is lowercased and searched for ".gif" anywhere in it, not only at
                // the end. Lowercasing means upper-case .GIF files are caught too.
                if (dlg.FileName.ToLower().Contains(".gif"))
                {
                    // Integer division truncates to whole megabytes before the comparison, so
                    // rejection begins at 21 whole MiB. For example, 21,000,000 bytes gives
                    // 21,000,000 / 1024 = 20507, then 20507 / 1024 = 20, which is not above 20 and
                    // passes. A file of 22,020,096 bytes (21 × 1024 × 1024) gives 21 and is
                    // rejected.
                    if (new FileInfo(dlg.FileName).Length / 1024 / 1024 > 20)
                    {
                        MessageBox.Show("The .gif file is bigger than 20 MB");
                        // A rejected file hides the edit grid and skips ImageEditor entirely.
                        gridEditImage.Visibility = Visibility.Hidden;
                        return;
                    }
                }

                // bInputFileSuccess is read as soon as InputImage returns, so InputImage must have
                // set it by then for the grid visibility below to match this file.
                ImageEditor.InputImage(dlg.FileName, "Banner");

                if (ImageEditor.bInputFileSuccess.Equals(false))
                {
                    gridEditImage.Visibility = Visibility.Hidden;
                }
                else
                {
                    gridEditImage.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Handles checks on the rdbDefaultClockV buttons. The clock number is the button name with
        /// its prefix removed, so "rdbDefaultClockV7" gives "7" and sets CurrentClockType to 7.
        /// Convert.ToInt32 throws if any text other than digits remains. This handler shows the H
        /// canvas and view box, hides the V ones, and loads clock_h_NN.gif into the H animator,
        /// with numbers 1 to 10 mapping to _01 to _10.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e)
        {
            // Until bInitial is set, checks are ignored, so IsChecked changes raised before then
            // alter neither CurrentClockType nor the canvases.
            if (!bInitial) return;
            string DefaultClockStr = (sender as RadioButton).Name.Replace("rdbDefaultClockV", "");
            CurrentClockType = Convert.ToInt32(DefaultClockStr);
            Canvas_CGIFParseH.Visibility = Visibility.Visible;
            Canvas_CGIFParseV.Visibility = Visibility.Hidden;
            ViewBox_CGIFParseH.Visibility = Visibility.Visible;
            ViewBox_CGIFParseV.Visibility = Visibility.Hidden;

            // Only the H animator and canvas are reset here. The V animator is not stopped and
            // keeps its content behind its hidden canvas.
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            switch (DefaultClockStr)
            {
                case "1":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_01.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    // Mirrors the choice onto the rdbDefaultClockH button with the same number.
                    // Setting IsChecked to false and then true makes WPF raise Checked even if
                    // that button was already checked. bClockEvent stays true during the toggle,
                    // so if RdbDefaultClockH_Checked runs from it, that nested call finds the flag
                    // set and skips its own mirroring step. This keeps the two handlers from
                    // calling each other without end.
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH1.IsChecked = false;
                        rdbDefaultClockH1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "2":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_02.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH2.IsChecked = false;
                        rdbDefaultClockH2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "3":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_03.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH3.IsChecked = false;
                        rdbDefaultClockH3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "4":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_04.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH4.IsChecked = false;
                        rdbDefaultClockH4.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "5":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_05.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH5.IsChecked = false;
                        rdbDefaultClockH5.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "6":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_06.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH6.IsChecked = false;
                        rdbDefaultClockH6.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "7":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_07.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH7.IsChecked = false;
                        rdbDefaultClockH7.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "8":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_08.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH8.IsChecked = false;
                        rdbDefaultClockH8.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "9":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_09.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH9.IsChecked = false;
                        rdbDefaultClockH9.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "10":
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_h_10.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH10.IsChecked = false;
                        rdbDefaultClockH10.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                // A name that parses but is outside 1 to 10 reaches this point after the H canvas
                // was already cleared, so the canvas stays empty.
                default:
                    break;
            }
        }
        /// <summary>
        /// Counterpart of the handler above, for the rdbDefaultClockH buttons. It strips
        /// "rdbDefaultClockH" from the name, shows the V canvas and view box, hides the H ones, and
        /// loads clock_s_NN.gif into the V animator. It then mirrors the choice to the
        /// rdbDefaultClockV button with the same number, under the same bClockEvent guard.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            string DefaultClockStr = (sender as RadioButton).Name.Replace("rdbDefaultClockH", "");
            CurrentClockType = Convert.ToInt32(DefaultClockStr);
            Canvas_CGIFParseH.Visibility = Visibility.Hidden;
            Canvas_CGIFParseV.Visibility = Visibility.Visible;
            ViewBox_CGIFParseH.Visibility = Visibility.Hidden;
            ViewBox_CGIFParseV.Visibility = Visibility.Visible;

            // Only the V animator is stopped and replaced here. The H animator is left as it is on
            // its hidden canvas.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;

            switch (DefaultClockStr)
            {
                case "1":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_01.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    // When this runs nested inside RdbDefaultClockV_Checked, bClockEvent is
                    // already true and this block is skipped. In that case the flag goes back to
                    // false only in the outer handler.
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "2":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_02.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "3":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_03.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV3.IsChecked = false;
                        rdbDefaultClockV3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "4":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_04.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV4.IsChecked = false;
                        rdbDefaultClockV4.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "5":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_05.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV5.IsChecked = false;
                        rdbDefaultClockV5.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "6":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_06.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV6.IsChecked = false;
                        rdbDefaultClockV6.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "7":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_07.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV7.IsChecked = false;
                        rdbDefaultClockV7.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "8":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_08.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV8.IsChecked = false;
                        rdbDefaultClockV8.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "9":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_09.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV9.IsChecked = false;
                        rdbDefaultClockV9.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "10":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images", "clock_s_10.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV10.IsChecked = false;
                        rdbDefaultClockV10.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Both style handlers respond only to Checked, so the suffix changes when a box becomes
        /// checked. They set clocktype and rebuild the thumbnails, and bInitial keeps them inactive
        /// during setup.
        /// </summary>
        private void CkbClockStyle_Date_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            // An empty clocktype selects the base file names, so the portrait thumbnail for clock
            // 1 ends in clock01_v.png.
            clocktype = "";
            ChangeClockStyle();
        }

        private void CkbClockStyle_DateTime_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            // "DT" is inserted just before ".png", so the portrait thumbnail for clock 3 becomes
            // one ending in clock03_vDT.png.
            clocktype = "DT";
            ChangeClockStyle();
        }

        /// <summary>
        /// Rebuilds the ten clock thumbnails, five portrait and five landscape, from resources in
        /// the assembly named by the pack URI. The current clocktype is added to each file name as
        /// a suffix. Only clocks 1 to 5 get thumbnails here, while the radio handlers accept
        /// numbers up to 10. Every call creates new BitmapImage objects, and nothing is reused
        /// between calls.
        /// </summary>
        private void ChangeClockStyle()
        {
            DefaultClockV1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock01_v" + clocktype + ".png"));
            DefaultClockV2.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock02_v" + clocktype + ".png"));
            DefaultClockV3.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock03_v" + clocktype + ".png"));
            DefaultClockV4.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock04_v" + clocktype + ".png"));
            DefaultClockV5.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock05_v" + clocktype + ".png"));

            // The landscape set uses the same numbering with "_h" in place of "_v", so after a
            // call both orientations carry the same suffix.
            DefaultClockH1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock01_h" + clocktype + ".png"));
            DefaultClockH2.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock02_h" + clocktype + ".png"));
            DefaultClockH3.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock03_h" + clocktype + ".png"));
            DefaultClockH4.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock04_h" + clocktype + ".png"));
            DefaultClockH5.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/" + "Images/img_coreliquid_s_clock05_h" + clocktype + ".png"));
        }
    }
}
