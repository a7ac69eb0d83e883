/*
 * Builds one tile of a picture picker, mirroring the "H" tile but with the "V" tag, its own wrap
 * panels, other resources and a different banner layout. The constructor reads index, kind
 * ("Image" or "Banner") and optional user file, sets visibility, and loads a packaged resource, a
 * decoded user bitmap or a paused video. The add button forwards to MainData.Panel_OLED3's file
 * check for the tile's kind. Checking the frame unchecks the siblings in WrapPanelImgV or
 * WrapPanelBannerV, stores the index on the panel and asks it to show a picture. A right-click on
 * a non-default tile opens a delete popup.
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
    public partial class UserControl_ImageVideoV : UserControl
    {
        /// <summary>
        /// Used both to pick the picture and as this tile's position in the panel's Children.
        /// Values 1 to 6 are packaged resources, 0 is empty, and any other value loads FilePath.
        /// </summary>
        public int Index;
        /// <summary>
        /// Only "Image" and "Banner" are handled; any other value loads nothing and makes both
        /// click handlers do nothing.
        /// </summary>
        public string Type = "";
        /// <summary>
        /// True for the add tile, which shows the add button and backing rectangle instead of the
        /// picture and frame.
        /// </summary>
        public bool IsAdd;
        /// <summary>
        /// When true, right-click does nothing, so the tile cannot be offered for deletion.
        /// </summary>
        public bool IsDefault = true;
        /// <summary>
        /// Read from disk only for indices outside 0 to 6; otherwise it is just passed on to the
        /// panel and the delete button.
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// "GIF" and "AVI" keep their own label and "AVI" selects video; any other value is treated
        /// as a bitmap labelled "BMP/JPG".
        /// </summary>
        public string FileFormat = "";

        /// <summary>
        /// Cleared while RdbFrame_Checked runs. Re-checking this tile's frame inside the handler
        /// raises Checked again, and the nested call sees false and exits.
        /// </summary>
        private bool bCheckedEvent = true;

        public UserControl_ImageVideoV(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            InitializeComponent();

            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FilePath = _FilePath;
            FileFormat = _FileFormat;

            // For example "AVI" shows "AVI", while "JPG" or an empty format shows "BMP/JPG".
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

            // IsAdd flips the two element groups against each other. VideoView is collapsed here
            // for every tile and only the AVI branch reveals it.
            ImgView.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
            rdbFrame.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
            ButtonAdd.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
            rectBack.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
            VideoView.Visibility = Visibility.Collapsed;

            switch (Type)
            {
                case "Image":
                    // Indices 1 to 6 select fixed packaged resources; 0 leaves ImgView with no
                    // source.
                    switch (Index)
                    {
                        case 1:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_v_02.gif"));
                            break;
                        case 2:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_v_01.gif"));
                            break;
                        case 3:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/img_coreliquid_s_gif_default1_v.png"));
                            break;
                        case 4:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/img_coreliquid_s_gif_default2_v.png"));
                            break;
                        case 5:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultimg_v_01.png"));
                            break;
                        case 6:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultimg_v_02.png"));
                            break;
                        case 0:
                            break;
                        // A path that does not exist leaves the tile blank without error. "AVI" is
                        // routed to the video element, and all other formats are decoded as a
                        // bitmap.
                        default:
                            if (File.Exists(FilePath))
                            {
                                if (FileFormat == "AVI")
                                {
                                    ImgView.Visibility = Visibility.Collapsed;
                                    VideoView.Visibility = Visibility.Visible;
                                    // Close, new source, play, a 10 ms blocking sleep, then pause.
                                    // This leaves the video loaded and paused instead of playing
                                    // in the tile.
                                    VideoView.Close();
                                    VideoView.Source = new Uri(FilePath);
                                    VideoView.Play();
                                    Thread.Sleep(10);
                                    VideoView.Pause();
                                }
                                else
                                {
                                    // Errors while opening or decoding are caught and ignored, so
                                    // an unreadable file leaves ImgView with no source.
                                    try
                                    {
                                        using (FileStream ImageStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                        {
                                            BitmapImage myBitmap = new BitmapImage();
                                            myBitmap.BeginInit();
                                            // With OnLoad, EndInit decodes the entire stream up
                                            // front. The bitmap stays valid after the using block
                                            // disposes the stream, and the file handle is
                                            // released.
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
                // Banner tiles get width 216 and a shared 45,20 origin for the picture elements.
                // The format label sits at top 175.
                case "Banner":
                    Width = 216;
                    ButtonAdd.Margin = new Thickness(45, 20, 0, 0);
                    ImgView.Margin = new Thickness(45, 20, 0, 0);
                    rdbFrame.Margin = new Thickness(45, 20, 0, 0);
                    rectBack.Margin = new Thickness(45, 20, 0, 0);
                    FileEXT.Margin = new Thickness(45, 175, 0, 0);
                    switch (Index)
                    {
                        case 1:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_v_01.png"));
                            break;
                        case 2:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_v_02.png"));
                            break;
                        case 3:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_v_03.png"));
                            break;
                        case 4:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/img_coreliquid_s_bannergif_default1_v.png"));
                            break;
                        case 5:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/img_coreliquid_s_bannergif_default2_v.png"));
                            break;
                        case 6:
                            ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Banner/img_coreliquid_s_bannergif_default3_v.png"));
                            break;
                        case 0:
                            break;
                        // There is no video branch for banners. Every existing user file, "AVI"
                        // included, goes to the bitmap decoder, and failures leave the tile empty.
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
        /// Forwards to the panel's file check for the tile's kind with the "V" tag. Other Type
        /// values do nothing.
        /// </summary>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {

            switch (Type)
            {
                case "Image":
                    MainData.Panel_OLED3.CheckImageFiles("V");
                    break;
                case "Banner":
                    MainData.Panel_OLED3.CheckBannerFiles("V");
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
                        // Clears the check on every tile from position 1 up, then checks the child
                        // at position Index; child 0 is never changed. Every child from position 1
                        // on must be this control type, or the as-cast gives null and the
                        // assignment throws.
                        for (int i = 1; i < MainData.Panel_OLED3.WrapPanelImgV.Children.Count; i++)
                        {
                            (MainData.Panel_OLED3.WrapPanelImgV.Children[i] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        }
                        (MainData.Panel_OLED3.WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                        // Set for every index, including 0, which then triggers no show call.
                        MainData.Panel_OLED3.CurrentGifIndex = Index;
                                       
                        // Worked case: Index 3 calls ShowDefaultImage, while Index 8 passes "V",
                        // 8, FileFormat and FilePath to ShowUserImage.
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
                                MainData.Panel_OLED3.ShowUserImage("V", Index, FileFormat, FilePath);
                                break;
                        }
                        break;
                    case "Banner":
                        // Same steps as the image branch, using WrapPanelBannerV,
                        // CurrentBannerIndex and the banner show methods.
                        for (int i = 1; i < MainData.Panel_OLED3.WrapPanelBannerV.Children.Count; i++)
                        {
                            (MainData.Panel_OLED3.WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        }
                        (MainData.Panel_OLED3.WrapPanelBannerV.Children[Index] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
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
                                MainData.Panel_OLED3.ShowUserBanner("V", Index, FileFormat, FilePath);
                                break;

                        }
                        break;
                }

                // Re-enables the handler so the next user click is processed again.
                bCheckedEvent = true;
            }
        }

        /// <summary>
        /// Only tiles with IsDefault false respond. Index 5 or 11 gives remainder 5, so the popup
        /// moves 287 pixels left, while Index 7 keeps its current offset. The delete button is
        /// given the kind, "V", the index and the path before the popup opens.
        /// </summary>
        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsDefault)
            {
                if (Index % 6 == 5)
                    popDelete.HorizontalOffset = -287;
                btnDelete.SetPara(Type, "V", Index, FilePath);
                popDelete.IsOpen = true;
            }
        }
        /// <summary>
        /// Public entry for other code to close this tile's delete popup; only a right-click opens
        /// it.
        /// </summary>
        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
        }

        /// <summary>
        /// The format label appears only while the pointer is over the frame and is collapsed again
        /// on leave.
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
