/*
 * Builds one tile of a picture picker. The constructor takes an index, a kind ("Image" or
 * "Banner") and an optional user file, sets which child elements are visible, and loads a packaged
 * resource, a user bitmap or a paused video. The add button hands control to
 * MainData.Panel_OLED3's file check for the tile's kind, always with the "H" tag. Checking the
 * frame clears the sibling tiles in the matching wrap panel, stores this tile's index on the panel
 * and asks the panel to show a default or user picture. The bCheckedEvent flag stops that sibling
 * update from re-entering the handler.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    public partial class UserControl_ImageVideoH : UserControl
    {
        /// <summary>
        /// Picks the picture and is also used as this tile's position in the panel's Children.
        /// Values 1 to 6 load packaged resources, 0 loads nothing, and any other value (negatives
        /// included) loads FilePath.
        /// </summary>
        public int Index;
        /// <summary>
        /// Expected to be "Image" or "Banner". Any other value skips all loading and makes the add
        /// and check handlers do nothing.
        /// </summary>
        public string Type = "";
        /// <summary>
        /// When true, the tile shows only the add button and the backing rectangle; the picture and
        /// frame are collapsed.
        /// </summary>
        public bool IsAdd;
        /// <summary>
        /// Only tiles with this set to false open the delete popup on right-click.
        /// </summary>
        public bool IsDefault = true;
        /// <summary>
        /// Read only for indices outside 0 to 6, and passed unchanged to the panel's show methods
        /// and the delete button.
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// "GIF" and "AVI" are recognised; anything else, including empty, is labelled "BMP/JPG"
        /// and decoded as a still bitmap.
        /// </summary>
        public string FileFormat = "";

        /// <summary>
        /// Re-entry guard for RdbFrame_Checked. Setting this tile's frame back to checked inside
        /// the handler raises Checked again, and the false value makes that nested call return at
        /// once.
        /// </summary>
        private bool bCheckedEvent = true;

        public UserControl_ImageVideoH(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            InitializeComponent();

            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FilePath = _FilePath;
            FileFormat = _FileFormat;

            // Only the label text depends on the format. For example "GIF" shows "GIF", while
            // "PNG" or "" shows "BMP/JPG".
            switch (FileFormat)
            {
                case "GIF":
                case "AVI":
                    FileEXT_Text.Text = FileFormat;
                    break;
                default:
                    FileEXT_Text.Text = "BMP/JPG";
                    break;
            }


            // Add tiles and picture tiles share one layout: when IsAdd is true, the add button and
            // rectangle replace the picture and frame. VideoView starts collapsed for every tile
            // and is shown only by the AVI branch below.
            ImgView.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
            rdbFrame.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
            ButtonAdd.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
            rectBack.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
            VideoView.Visibility = Visibility.Collapsed;

            switch (Type)
            {
                case "Image":

                    // Indices 1 to 6 map to fixed packaged resources, and index 0 leaves ImgView
                    // empty.
                    switch (Index)
                    {
                        case 1:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_h_02.gif"));
                            break;
                        case 2:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_h_01.gif"));
                            break;
                        case 3:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/img_coreliquid_s_gif_default1_h.png"));
                            break;
                        case 4:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/img_coreliquid_s_gif_default2_h.png"));
                            break;
                        case 5:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultimg_h_01.png"));
                            break;
                        case 6:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultimg_h_02.png"));
                            break;
                        case 0:
                            break;
                        // A missing file leaves the tile blank with no error. AVI files go to the
                        // video element, and every other format is decoded as a still bitmap.
                        default:
                            if (File.Exists(FilePath))
                            {
                                if (FileFormat == "AVI")
                                {
                                    ImgView.Visibility = Visibility.Collapsed;
                                    VideoView.Visibility = Visibility.Visible;
                                    // The sequence is close, set the source, play, block the
                                    // calling thread for 10 ms, then pause. It leaves the video
                                    // loaded but paused rather than running in the tile.
                                    VideoView.Close();
                                    VideoView.Source = new Uri(FilePath);
                                    VideoView.Play();
                                    Thread.Sleep(10);
                                    VideoView.Pause();
                                }
                                else
                                {
                                    // Any failure opening or decoding the file is swallowed, and
                                    // ImgView is left without a source.
                                    try
                                    {
                                        using (FileStream ImageStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                        {
                                            BitmapImage myBitmap = new BitmapImage();
                                            myBitmap.BeginInit();
                                            // OnLoad makes EndInit read the whole stream. The
                                            // bitmap therefore stays usable after the using block
                                            // closes the stream, and the file is not held open.
                                            myBitmap.CacheOption = BitmapCacheOption.OnLoad;
                                            myBitmap.StreamSource = ImageStream;
                                            myBitmap.EndInit();
                                            ImgView.Source = myBitmap;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            break;
                    }
                    break;
                // Banner tiles are widened to 255, and each picture element moves to the same
                // 33,61 origin. The format label is placed at top 134.
                case "Banner":
                    Width = 255;
                    ButtonAdd.Margin = new Thickness(33, 61, 0, 0);
                    ImgView.Margin = new Thickness(33, 61, 0, 0);
                    rdbFrame.Margin = new Thickness(33, 61, 0, 0);
                    rectBack.Margin = new Thickness(33, 61, 0, 0);
                    FileEXT.Margin = new Thickness(33, 134, 0, 0);
                    switch (Index)
                    {
                        case 1:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_h_01.png"));
                            break;
                        case 2:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_h_02.png"));
                            break;
                        case 3:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_h_03.png"));
                            break;
                        case 4:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/img_coreliquid_s_bannergif_default1_h.png"));
                            break;
                        case 5:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/img_coreliquid_s_bannergif_default2_h.png"));
                            break;
                        case 6:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/img_coreliquid_s_bannergif_default3_h.png"));
                            break;
                        case 0:
                            break;
                        // Banner tiles have no video branch. A user file of any format, "AVI"
                        // included, goes through the bitmap decoder, and a decode failure leaves
                        // the tile blank.
                        default:
                            if (File.Exists(FilePath))
                            {
                                try
                                {
                                    using (FileStream ImageStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                    {
                                        BitmapImage myBitmap = new BitmapImage();
                                        myBitmap.BeginInit();
                                        myBitmap.CacheOption = BitmapCacheOption.OnLoad;
                                        myBitmap.StreamSource = ImageStream;
                                        myBitmap.EndInit();
                                        ImgView.Source = myBitmap;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Calls the panel's file check for the tile's kind with the "H" tag. A Type other than
        /// "Image" or "Banner" does nothing.
        /// </summary>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {

            switch (Type)
            {
                case "Image":
                    MainData.Panel_OLED3.CheckImageFiles("H");
                    break;
                case "Banner":
                    MainData.Panel_OLED3.CheckBannerFiles("H");
                    break;
            }
        }

        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            if (bCheckedEvent)
            {
                bCheckedEvent = false;

                switch (Type)
                {
                    case "Image":
                        // Unchecks every tile from position 1 up, then checks the tile at position
                        // Index; position 0 is never touched. Each child from position 1 on must
                        // be this control type, because a failed as-cast yields null and the
                        // assignment then throws.
                        for (int i = 1; i < MainData.Panel_OLED3.WrapPanelImgH.Children.Count; i++)
                        {
                            (MainData.Panel_OLED3.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        }
                        (MainData.Panel_OLED3.WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;

                        // Stored for every index, including 0, which then triggers no show call.
                        MainData.Panel_OLED3.CurrentGifIndex = Index;

                        // Worked case: Index 4 calls ShowDefaultImage with no arguments, while
                        // Index 9 passes "H", 9, FileFormat and FilePath to ShowUserImage.
                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                                MainData.Panel_OLED3.ShowDefaultImage();
                                break;
                            default:
                                MainData.Panel_OLED3.ShowUserImage("H", Index, FileFormat, FilePath);
                                break;
                        }
                        break;
                    case "Banner":
                        // Same sequence as the image branch, applied to WrapPanelBannerH,
                        // CurrentBannerIndex and the banner show methods.
                        for (int i = 1; i < MainData.Panel_OLED3.WrapPanelBannerH.Children.Count; i++)
                        {
                            (MainData.Panel_OLED3.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        }
                        (MainData.Panel_OLED3.WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;

                        MainData.Panel_OLED3.CurrentBannerIndex = Index;

                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                                MainData.Panel_OLED3.ShowDefaultBanner();
                                break;
                            default:
                                MainData.Panel_OLED3.ShowUserBanner("H", Index, FileFormat, FilePath);
                                break;

                        }
                        break;
                }

                // Re-arms the handler so the next user click is processed.
                bCheckedEvent = true;
            }

        }

        /// <summary>
        /// Only tiles with IsDefault false get the popup. Index 11 gives 11 % 6 = 5, so the popup
        /// shifts 205 pixels left; Index 9 gives 3 and keeps the popup's current offset. The delete
        /// button receives the kind, the "H" tag, the index and the path before the popup opens.
        /// </summary>
        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsDefault)
            {
                if (Index % 6 == 5)
                    popDelete.HorizontalOffset = -205;
                btnDelete.SetPara(Type, "H", Index, FilePath);
                popDelete.IsOpen = true;
            }
        }
        /// <summary>
        /// Lets other code dismiss this tile's delete popup; only a right-click opens it.
        /// </summary>
        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
        }

        /// <summary>
        /// The format label is visible only while the pointer is over the frame, and the leave
        /// handler collapses it again.
        /// </summary>
        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Visible;
        }

        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Collapsed;
        }
    }
}
