/*
 * Builds one tile in a gallery of images or banners and reacts to the user's clicks on it. The
 * constructor stores its arguments in public fields. Then, depending on DataCenter.bDseries, Type
 * and Index, it shows the add button, a packaged default picture, or a user file loaded from disk,
 * either as a bitmap or, for MP4 images, as a paused video. Checking the tile's frame unchecks the
 * other tiles in the main window's matching panel, records the chosen Index there and asks the
 * main window to show a default or user item. Right-clicking a non-default tile opens a delete
 * popup, which CloseDeleteBtn closes, and hovering the frame shows the format label.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace UC_Coreliquid
{
    public partial class UserControl_ImageVideoV : UserControl
    {
        // Index: 0: 加號, 1~6: 預設圖/影像
        public int Index;

        // Type: 影像(Image) or 字幕(Banner)
        public string Type = "";

        // IsDefault: 原廠圖(無法刪除)
        public bool IsDefault = true;

        // IsAdd: 加號
        public bool IsAdd;

        // FilePath: 檔案路徑
        public string FilePath = "";

        // FileFormat: 檔案格式
        public string FileFormat = "";

        //===================================
        bool bCheckedEvent = true;

        //===================================
        public UserControl_ImageVideoV(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "" , string _FilePath = "")
        {
            // InitializeComponent must run first, because it creates the named XAML elements
            // (FileEXT_Text, ImgView, VideoView, rdbFrame and the rest) that every later step
            // writes to.
            InitializeComponent();

            // The arguments are copied into the public fields before anything else, because the
            // rest of the constructor and the later event handlers read only the fields.
            Index       = _Index;
            Type        = _Type;
            // IsAdd drives the visibility settings below, while IsDefault only decides whether a
            // right-click offers deletion.
            IsAdd       = _IsAdd;
            IsDefault   = _IsDefault;
            FilePath    = _FilePath;
            FileFormat  = _FileFormat;

            //===================================
            switch (FileFormat)
            {
                // The label shows "GIF" or "MP4" exactly as given. Any other value, including the
                // empty default or a lower-case "gif", falls to the default branch and reads
                // "BMP/JPG".
                case "GIF":
                case "MP4":
                    FileEXT_Text.Text = FileFormat;
                    break;
                default:
                    FileEXT_Text.Text = "BMP/JPG";
                    break;
            }

            //===================================
            ImgView.Visibility          =    IsAdd ? Visibility.Collapsed    : Visibility.Visible;
            // An add tile (IsAdd true) shows only the add button and its backing rectangle and
            // collapses the picture and frame, so it cannot be checked through rdbFrame. Any other
            // tile shows the picture and frame and hides the button.
            rdbFrame.Visibility         =    IsAdd ? Visibility.Collapsed    : Visibility.Visible;
            ButtonAdd.Visibility        =    IsAdd ? Visibility.Visible      : Visibility.Collapsed;
            rectBack.Visibility         =    IsAdd ? Visibility.Visible      : Visibility.Collapsed;
            // The video player starts Hidden, which keeps its layout space but draws nothing. Only
            // the MP4 branches below make it visible.
            VideoView.Visibility        = Visibility.Hidden;

            //===================================
            if (DataCenter.bDseries)
            {
                // DataCenter.bDseries selects which of two sets of packaged defaults fills Index 1
                // to 6, and user files are handled the same way in both sets. A Type other than
                // "Image" or "Banner" matches no case, so the tile keeps its size and loads
                // nothing.
                switch (Type)
                {
                    case "Image":
                        switch (Index)
                        {
                            // Index 0 loads no picture, which matches the add tile whose ImgView
                            // is already collapsed.
                            case 0: break;

                            //Default
                            case 1: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "img_coreliquid_d_mp4_01_v.png"      , UriKind.Absolute)); break;
                            // Indices 1 to 6 load fixed resources through pack URIs into this
                            // assembly. MainData.sS_SP is spliced into the folder path, so the
                            // file picked depends on its value at construction time.
                            case 2: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "img_coreliquid_d_mp4_02_v.png"      , UriKind.Absolute)); break;
                            case 3: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "img_coreliquid_d_gif_01_v.png"      , UriKind.Absolute)); break;
                            case 4: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "img_coreliquid_d_gif_02_v.png"      , UriKind.Absolute)); break;
                            case 5: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "coreliquid_d_defaultimg_v_02.png"  , UriKind.Absolute)); break;
                            case 6: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "coreliquid_d_defaultimg_v_01.png"  , UriKind.Absolute)); break;

                            //User
                            default:
                                {
                                    // Any Index outside 0 to 6, for example 7, is taken as a user
                                    // file. If FilePath does not exist, including the empty
                                    // default, nothing is loaded and the tile stays blank with no
                                    // message.
                                    if (File.Exists(FilePath))
                                    {
                                        // Any failure in opening, decoding or the media calls is
                                        // caught below and printed through DataCenter.Print with
                                        // its message. The tile keeps whatever visibility and
                                        // source it had reached at that point.
                                        try
                                        {
                                            // Only an exact "MP4" takes the video path. GIF and
                                            // every other format are decoded here as a
                                            // BitmapImage.
                                            if (FileFormat == "MP4")
                                            {
                                                ImgView.Visibility = Visibility.Collapsed;
                                                VideoView.Visibility = Visibility.Visible;
                                                // Close releases any media the player held before
                                                // the new Source is set. Play, then a 10 ms
                                                // Thread.Sleep, then Pause leaves the player paused
                                                // near its start instead of running, and the sleep
                                                // blocks the calling UI thread for those 10 ms.
                                                VideoView.Close();
                                                VideoView.Source = new Uri(FilePath);
                                                VideoView.Play();
                                                System.Threading.Thread.Sleep(10);
                                                VideoView.Pause();
                                            }
                                            else
                                            {
                                                // The file is opened read-only and disposed by the
                                                // using block. CacheOption OnLoad makes EndInit read
                                                // and decode the whole stream at once, so the image
                                                // stays usable after the stream closes and the file
                                                // is not held open.
                                                using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                                {
                                                    BitmapImage image = new BitmapImage();
                                                    image.BeginInit();
                                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                                    image.StreamSource = stream;
                                                    image.EndInit();
                                                    ImgView.Source = image;
                                                }
                                            }
                                        }
                                        catch (Exception _error) { DataCenter.Print(("發生錯誤: " + _error.Message)); }
                                    }
                                }
                                break;
                        }
                        break;
                    case "Banner":
                        {
                            //===================================
                            this.Width = 176;
                            // A banner tile is 176 wide, and its add button, picture, frame and
                            // back rectangle share a margin of 38 left and 25 top, with the format
                            // label 159 from the top. This block runs before the Index switch, so
                            // the add tile gets the same margins.
                            ButtonAdd.Margin = new Thickness(38, 25, 0, 0);
                            ImgView.Margin = new Thickness(38, 25, 0, 0);
                            rdbFrame.Margin = new Thickness(38, 25, 0, 0);
                            rectBack.Margin = new Thickness(38, 25, 0, 0);
                            FileEXT.Margin = new Thickness(38, 159, 0, 0);

                            switch (Index)
                            {
                                // As in the image case, Index 0 loads nothing, 1 to 6 load
                                // packaged banner resources, and anything else is a user file.
                                case 0: break;

                                //Default
                                case 1: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "img_coreliquid_d_bannergif_01_v.png" , UriKind.Absolute)); break;
                                case 2: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "img_coreliquid_d_bannergif_02_v.png" , UriKind.Absolute)); break;
                                case 3: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "img_coreliquid_d_bannerimg_01_v.png" , UriKind.Absolute)); break;
                                case 4: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "img_coreliquid_d_bannerimg_02_v.png" , UriKind.Absolute)); break;
                                case 5: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "img_coreliquid_d_bannervideo_01_v.png"   , UriKind.Absolute)); break;
                                case 6: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "img_coreliquid_d_bannervideo_02_v.png"   , UriKind.Absolute)); break;

                                //User
                                default:
                                    {
                                        // Banner user files always go through the bitmap path
                                        // whatever FileFormat says, because this branch has no
                                        // video case. A missing file leaves the tile blank.
                                        if (File.Exists(FilePath))
                                        {
                                            try
                                            {
                                                using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                                {
                                                    BitmapImage image = new BitmapImage();
                                                    image.BeginInit();
                                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                                    image.StreamSource = stream;
                                                    image.EndInit();
                                                    ImgView.Source = image;
                                                }
                                            }
                                            catch (Exception _error) { DataCenter.Print(("發生錯誤: " + _error.Message)); }
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
            else
            {
                // Without DataCenter.bDseries, the same layout and loading steps run with a second
                // set of packaged resource names. Only those names differ from the branch above.
                switch (Type)
                {
                    case "Image":
                        switch (Index)
                        {
                            case 0: break;

                            //Default
                            case 1: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "coreliquid_s_defaultgif_v_02.gif" , UriKind.Absolute)); break;
                            // Index 1 and 2 here point at .gif resources, which are loaded into
                            // ImgView through BitmapImage like the .png ones.
                            case 2: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "coreliquid_s_defaultgif_v_01.gif" , UriKind.Absolute)); break;
                            case 3: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "img_coreliquid_s_gif_default1_v.png", UriKind.Absolute)); break;
                            case 4: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "img_coreliquid_s_gif_default2_v.png", UriKind.Absolute)); break;
                            case 5: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "coreliquid_s_defaultimg_v_01.png"  , UriKind.Absolute)); break;
                            case 6: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/" + "coreliquid_s_defaultimg_v_02.png"  , UriKind.Absolute)); break;

                            //User
                            default:
                                {
                                    // User files follow the same handling as in the first branch:
                                    // a missing file leaves the tile blank, "MP4" gets the paused
                                    // video, and anything else becomes a bitmap.
                                    if (File.Exists(FilePath))
                                    {
                                        try
                                        {
                                            if (FileFormat == "MP4")
                                            {
                                                ImgView.Visibility = Visibility.Collapsed;
                                                VideoView.Visibility = Visibility.Visible;
                                                VideoView.Close();
                                                VideoView.Source = new Uri(FilePath);
                                                VideoView.Play();
                                                System.Threading.Thread.Sleep(10);
                                                VideoView.Pause();
                                            }
                                            else
                                            {
                                                using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                                {
                                                    BitmapImage image = new BitmapImage();
                                                    image.BeginInit();
                                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                                    image.StreamSource = stream;
                                                    image.EndInit();
                                                    ImgView.Source = image;
                                                }
                                            }
                                        }
                                        catch (Exception _error) { DataCenter.Print(("發生錯誤: " + _error.Message)); }
                                    }
                                }
                                break;
                        }
                        break;
                    case "Banner":
                        {
                            //===================================
                            this.Width = 176;
                            ButtonAdd.Margin = new Thickness(38, 25, 0, 0);
                            ImgView.Margin = new Thickness(38, 25, 0, 0);
                            rdbFrame.Margin = new Thickness(38, 25, 0, 0);
                            rectBack.Margin = new Thickness(38, 25, 0, 0);
                            FileEXT.Margin = new Thickness(38, 159, 0, 0);

                            switch (Index)
                            {
                                // Index 0 stays empty, and 1 to 6 select this set's banner
                                // resources.
                                case 0: break;

                                //Default
                                case 1: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "coreliquid_s_bannerimg_v_01.png", UriKind.Absolute)); break;
                                case 2: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "coreliquid_s_bannerimg_v_02.png", UriKind.Absolute)); break;
                                case 3: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "coreliquid_s_bannerimg_v_03.png", UriKind.Absolute)); break;
                                case 4: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "img_coreliquid_s_bannergif_default1_v.png", UriKind.Absolute)); break;
                                case 5: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "img_coreliquid_s_bannergif_default2_v.png", UriKind.Absolute)); break;
                                case 6: ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/" + "img_coreliquid_s_bannergif_default3_v.png", UriKind.Absolute)); break;

                                //User
                                default:
                                    {
                                        // As in the other banner branch, any existing user file is
                                        // decoded as a bitmap, with errors printed through
                                        // DataCenter.Print.
                                        if (File.Exists(FilePath))
                                        {
                                            try
                                            {
                                                using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                                {
                                                    BitmapImage image = new BitmapImage();
                                                    image.BeginInit();
                                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                                    image.StreamSource = stream;
                                                    image.EndInit();
                                                    ImgView.Source = image;
                                                }
                                            }
                                            catch (Exception _error) { DataCenter.Print(("發生錯誤: " + _error.Message)); }
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        //===================================
        //===================================
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // The add button asks the main window to check image or banner files, passing "V".
            // Nothing happens when DataCenter.main_window_s is null or Type matches neither case.
            switch (Type)
            {
                case "Image":
                    if (DataCenter.main_window_s != null) { DataCenter.main_window_s.CheckImageFiles("V");  }
                    break;
                case "Banner":
                    if (DataCenter.main_window_s != null) { DataCenter.main_window_s.CheckBannerFiles("V"); }
                    break;
            }
        }

        //===================================
        //===================================
        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            // bCheckedEvent guards against re-entry. The handler sets IsChecked on frames in the
            // panel, which can raise Checked again on this same tile, and while the flag is false
            // that nested call does nothing.
            if (bCheckedEvent)
            {
                bCheckedEvent = false;

                // Without a main window nothing is unchecked or shown, and the flag is simply
                // restored.
                if (DataCenter.main_window_s != null)
                {
                    switch (Type)
                    {
                        case "Image":
                            // The loop starts at 1, so child 0, the add tile, is skipped, and
                            // every other child is cast to this control type and unchecked. The
                            // following line checks Children[Index], which assumes Index equals
                            // this tile's position in WrapPanelImgV; an Index at or past
                            // Children.Count throws.
                            for (int i = 1; i < DataCenter.main_window_s.WrapPanelImgV.Children.Count; i++)
                            {
                                ((UserControl_ImageVideoV)DataCenter.main_window_s.WrapPanelImgV.Children[i]).rdbFrame.IsChecked = false;
                            }

                            ((UserControl_ImageVideoV)DataCenter.main_window_s.WrapPanelImgV.Children[Index]).rdbFrame.IsChecked = true;
                            // CurrentGifIndex keeps the selection for the main window. For
                            // example, Index 8 takes the default branch, sets DataCenter.bSseries
                            // true and calls ShowUserImage("V", 8, FileFormat, FilePath).
                            DataCenter.main_window_s.CurrentGifIndex = Index;

                            // Index 0 only records the index and shows nothing, Index 1 to 6 are
                            // packaged defaults, and any other value is a user file.
                            switch (Index)
                            {
                                case 0: break;
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                case 5:
                                case 6:
                                    // The shared flag DataCenter.bSseries is written before the
                                    // show call, so the main window reads the new value. Default
                                    // items clear it and user items set it.
                                    DataCenter.bSseries = false;
                                    DataCenter.main_window_s.ShowDefaultImage();
                                    break;
                                default:
                                    DataCenter.bSseries = true;
                                    DataCenter.main_window_s.ShowUserImage("V", Index, FileFormat, FilePath);
                                    break;
                            }
                            break;
                        case "Banner":
                            // The banner case repeats the image steps on WrapPanelBannerV with the
                            // same preconditions: child 0 is skipped, and Index must match the
                            // tile's position in the panel.
                            for (int i = 1; i < DataCenter.main_window_s.WrapPanelBannerV.Children.Count; i++)
                            {
                                ((UserControl_ImageVideoV)DataCenter.main_window_s.WrapPanelBannerV.Children[i]).rdbFrame.IsChecked = false;
                            }

                            ((UserControl_ImageVideoV)DataCenter.main_window_s.WrapPanelBannerV.Children[Index]).rdbFrame.IsChecked = true;
                            // CurrentBannerIndex records the selection. Index 1 to 6 go to
                            // ShowDefaultBanner, and any other nonzero value passes this tile's
                            // format and path to ShowUserBanner.
                            DataCenter.main_window_s.CurrentBannerIndex = Index;

                            switch (Index)
                            {
                                case 0: break;
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                case 5:
                                case 6:
                                    // As with images, a default banner clears DataCenter.bSseries
                                    // before ShowDefaultBanner runs.
                                    DataCenter.bSseries = false;
                                    DataCenter.main_window_s.ShowDefaultBanner();
                                    break;
                                default:
                                    // A user banner sets DataCenter.bSseries before ShowUserBanner
                                    // reads it.
                                    DataCenter.bSseries = true;
                                    DataCenter.main_window_s.ShowUserBanner("V", Index, FileFormat, FilePath);
                                    break;
                            }
                            break;
                    }
                }

                // Restoring the flag lets the next check by the user run this handler again.
                bCheckedEvent = true;
            }
        }

        //===================================
        //===================================
        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // For a tile built with IsDefault true, a right-click returns here and popDelete stays
            // closed.
            if (IsDefault) { return; }
            // Tiles whose Index leaves remainder 5 when divided by 6, such as 5 or 11, get the
            // popup moved 272 to the left, while Index 7 gives remainder 1 and keeps its existing
            // offset. Nothing here sets the offset back, so a shifted tile stays shifted.
            if (5 == (Index % 6)) { popDelete.HorizontalOffset = -272; }

            // The delete button is given this tile's Type, "V", Index and FilePath before the
            // popup opens, so it acts on this tile.
            btnDelete.SetPara(Type, "V", Index, FilePath);
            popDelete.IsOpen = true;
        }

        //===================================
        //===================================
        public void CloseDeleteBtn()
        {
            // Only the popup is closed. Index, FilePath and the shown picture are left as they
            // are.
            popDelete.IsOpen = false;
        }

        //===================================
        //===================================
        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering the frame shows the format label chosen in the constructor, so an add tile,
            // whose frame is collapsed, never shows it this way.
            FileEXT.Visibility = Visibility.Visible;
        }

        //===================================
        //===================================
        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            // Collapsed rather than Hidden, so the label takes no layout space while the pointer
            // is away.
            FileEXT.Visibility = Visibility.Collapsed;
        }
    }
}
