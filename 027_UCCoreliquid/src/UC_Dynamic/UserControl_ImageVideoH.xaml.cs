/*
 * Implements a tile in a horizontal list of Image or Banner choices. The constructor either shows
 * the add button (`IsAdd`) or a preview. The preview is a bundled default picture for indices 1–6,
 * nothing for index 0, and the user's file for higher indices. Checking a tile's radio button
 * unchecks the other tiles in the main window's matching panel and records the chosen index. It
 * also sets `DataCenter.bSseries` and asks the window to show the default or user content.
 * Right-clicking a non-default tile opens a delete popup, and hovering the frame reveals the
 * format label.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    /// <summary>
    /// UserControl_ImageVideoH.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_ImageVideoH : UserControl
    {
        /// <summary>
        /// Position of this tile in its parent panel. `RdbFrame_Checked` indexes `Children` with
        /// it, and it decides default (1–6) versus user content (above 6).
        /// </summary>
        public int Index = 0;
        /// <summary>
        /// Banner, Image
        /// </summary>
        public string Type = "";
        /// <summary>
        /// 是否為加號
        /// </summary>
        public bool IsAdd = false;
        /// <summary>
        /// 預設不可刪
        /// </summary>
        public bool IsDefault = true;
        /// <summary>
        /// 檔案路徑
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// 檔案格式
        /// </summary>
        public string FileFormat = "";

        /// <summary>
        /// Per-instance guard for `RdbFrame_Checked`. While false, a nested `Checked` event on this
        /// same tile returns at once. It is set back to true after the update.
        /// </summary>
        bool bCheckedEvent = true;
        public UserControl_ImageVideoH(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            InitializeComponent();

            // The constructor arguments are stored before any layout step, because the format and
            // type switches below read these fields.
            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FilePath = _FilePath;
            FileFormat = _FileFormat;

            #region 檔案類型

            // Only `"GIF"` and `"MP4"` are shown as given. Every other value, including the empty
            // default, is labelled `"BMP/JPG"`.
            switch (FileFormat)
            {
                case "GIF":
                case "MP4":
                    FileEXT_Text.Text = FileFormat;
                    break;

                default:
                    FileEXT_Text.Text = "BMP/JPG";
                    break;
            }

            #endregion

            // An add tile shows `ButtonAdd` and its backing rectangle while hiding the preview and
            // radio frame. A content tile shows the reverse.
            ImgView.Visibility = (IsAdd) ? Visibility.Collapsed : Visibility.Visible;
            rdbFrame.Visibility = (IsAdd) ? Visibility.Collapsed : Visibility.Visible;

            ButtonAdd.Visibility = (IsAdd) ? Visibility.Visible : Visibility.Collapsed;


            rectBack.Visibility = (IsAdd) ? Visibility.Visible : Visibility.Collapsed;

            // The video view starts hidden. Only the MP4 branch of an Image tile makes it visible.
            VideoView.Visibility = Visibility.Hidden;

            switch (Type)
            {
                case "Image":

                    // Index 0 loads no picture, and 1–6 load bundled resources whose path includes
                    // `MainData.sS_SP`. Anything else is read from `FilePath`.
                    switch (Index)
                    {
                        case 0:
                            break;
                        //預設圖片size : 218*159
                        case 1: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_02.gif")); break;
                        case 2: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_01.gif")); break;
                        case 3: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Image/img_coreliquid_s_gif_default1_h.png")); break;
                        case 4: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Image/img_coreliquid_s_gif_default2_h.png")); break;
                        case 5: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_h_01.png")); break;
                        case 6: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_h_02.png")); break;

                        default:
                            // If the file does not exist, the tile stays blank.
                            if (System.IO.File.Exists(FilePath))
                            {
                                switch (FileFormat)
                                {
                                    case "MP4":
                                        ImgView.Visibility = Visibility.Hidden;
                                        VideoView.Visibility = Visibility.Visible;
                                        // The element is closed before taking the new `Source`.
                                        // `Play`, then a 10 ms blocking sleep on the UI thread,
                                        // then `Pause` leaves it paused after a brief start.
                                        VideoView.Close();
                                        VideoView.Source = new Uri(FilePath);

                                        VideoView.Play();
                                        System.Threading.Thread.Sleep(10);
                                        VideoView.Pause();

                                        break;
                                    default:
                                        ShowImageFile(FilePath);

                                        break;
                                }
                            }
                            break;
                    }
                    break;

                case "Banner":

                    // Banner tiles are narrower, at 199 wide. They place the add button, preview,
                    // frame and back rectangle at (15, 46) and the format label at (15, 134).
                    this.Width = 199;
                    ButtonAdd.Margin = new Thickness(15, 46, 0, 0);
                    ImgView.Margin = new Thickness(15, 46, 0, 0);
                    rdbFrame.Margin = new Thickness(15, 46, 0, 0);
                    rectBack.Margin = new Thickness(15, 46, 0, 0);
                    FileEXT.Margin = new Thickness(15, 134, 0, 0);

                    switch (Index)
                    {
                        case 0:
                            break;
                        //預設320*50
                        case 1: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_01.png")); break;
                        case 2: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_02.png")); break;
                        case 3: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_03.png")); break;
                        case 4: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_s_bannergif_default1_h.png")); break;
                        case 5: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_s_bannergif_default2_h.png")); break;
                        case 6: ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + @"/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_s_bannergif_default3_h.png")); break;

                        default:
                            // Banner tiles have no MP4 case. Any existing file goes through
                            // `ShowImageFile`.
                            if (System.IO.File.Exists(FilePath))
                            {
                                ShowImageFile(FilePath);
                            }
                            break;
                    }

                    break;

            }
        }

        /// <summary>
        /// Shows a user image file in ImgView, for the Image and Banner tiles alike. OnLoad caching
        /// reads the whole image during EndInit, so the using closes the stream right after and the
        /// user file is not left locked, which lets it be deleted later. A file that cannot be
        /// opened or decoded leaves the tile as it is.
        /// </summary>
        private void ShowImageFile(string path)
        {
            try
            {
                // `FileShare.Read` lets other readers open the file while it is being decoded.
                using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = fs;
                    bitmapImage.EndInit();

                    ImgView.Source = bitmapImage;
                }
            }
            catch
            {
            }
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // The add button asks the main window to look for new files for the `"H"` list of the
            // tile's type. Types other than Image and Banner do nothing.
            switch (Type)
            {
                case "Image":
                    if (MainData.main_window_s != null)
                        MainData.main_window_s.CheckImageFiles("H");
                    else if (MainData.main_window_x != null)
                        MainData.main_window_x.CheckImageFiles("H");
                    break;

                case "Banner":
                    if (MainData.main_window_s != null)
                        MainData.main_window_s.CheckBannerFiles("H");
                    else if (MainData.main_window_x != null)
                        MainData.main_window_x.CheckBannerFiles("H");
                    break;
            }
        }

        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            if (bCheckedEvent == true)
            {
                // The guard is dropped before sibling tiles are changed, so any `Checked` raised
                // back on this tile during the update is ignored.
                bCheckedEvent = false;

                if (MainData.main_window_s != null)
                {
                    #region 清除radio button

                    switch (Type)
                    {
                        case "Image":
                            // Tiles from position 1 up are unchecked, leaving child 0 untouched.
                            // Then the child at this tile's `Index` is checked, so `Index` must
                            // match the tile's actual position in `WrapPanelImgH`.
                            for (int i = 1; i < MainData.main_window_s.WrapPanelImgH.Children.Count; i++)
                            {
                                (MainData.main_window_s.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;

                            }
                            (MainData.main_window_s.WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;

                            // The selected position is kept on the window for later reads.
                            MainData.main_window_s.CurrentGifIndex = Index;



                            // Index 0 does nothing, and 1–6 clear `bSseries` and show the window's
                            // default image. Higher indices set `bSseries` and pass this tile's
                            // data. For example, Index 8 calls `ShowUserImage("H", 8, FileFormat,
                            // FilePath)`.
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
                                    DataCenter.bSseries = false;
                                    MainData.main_window_s.ShowDefaultImage();
                                    break;

                                default:

                                    DataCenter.bSseries = true;
                                    MainData.main_window_s.ShowUserImage("H", Index, FileFormat, FilePath);
                                    break;
                            }

                            break;

                        case "Banner":
                            // Same pattern over `WrapPanelBannerH`, with the banner index stored
                            // in `CurrentBannerIndex`.
                            for (int i = 1; i < MainData.main_window_s.WrapPanelBannerH.Children.Count; i++)
                            {
                                (MainData.main_window_s.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                            }
                            (MainData.main_window_s.WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;

                            MainData.main_window_s.CurrentBannerIndex = Index;


                            // Banner choices follow the same split: 1–6 clear `bSseries` and show
                            // the default banner, while above 6 they set it and show the user
                            // banner.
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

                                    DataCenter.bSseries = false;
                                    MainData.main_window_s.ShowDefaultBanner();
                                    break;

                                default:
                                    DataCenter.bSseries = true;
                                    MainData.main_window_s.ShowUserBanner("H", Index, FileFormat, FilePath);
                                    break;
                            }
                            break;
                    }

                    #endregion
                }
                else if (MainData.main_window_x != null)
                {
                    #region 清除radio button

                    // This branch is used only when `main_window_s` is null. It repeats the steps
                    // above against `main_window_x`.
                    switch (Type)
                    {
                        case "Image":
                            //第0個為加號
                            for (int i = 1; i < MainData.main_window_x.WrapPanelImgH.Children.Count; i++)
                            {
                                (MainData.main_window_x.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;

                            }
                            (MainData.main_window_x.WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;

                            MainData.main_window_x.CurrentGifIndex = Index;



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

                                    DataCenter.bSseries = false;
                                    MainData.main_window_x.ShowDefaultImage();
                                    break;

                                default:

                                    DataCenter.bSseries = true;
                                    MainData.main_window_x.ShowUserImage("H", Index, FileFormat, FilePath);
                                    break;
                            }

                            break;

                        case "Banner":
                            for (int i = 1; i < MainData.main_window_x.WrapPanelBannerH.Children.Count; i++)
                            {
                                (MainData.main_window_x.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                            }
                            (MainData.main_window_x.WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;

                            MainData.main_window_x.CurrentBannerIndex = Index;


                            // As with images, 1–6 select the default banner and higher indices the
                            // user's file.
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
                                    DataCenter.bSseries = false;
                                    MainData.main_window_x.ShowDefaultBanner();
                                    break;

                                default:
                                    DataCenter.bSseries = true;
                                    MainData.main_window_x.ShowUserBanner("H", Index, FileFormat, FilePath);
                                    break;
                            }

                            break;
                    }

                    #endregion
                }
                // The guard is restored, so the next user click on this tile is handled again.
                bCheckedEvent = true;
            }
        }

        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Default tiles cannot be deleted, so right-clicking them does nothing.
            if (IsDefault == true)
                return;


            #region Delete button

            // Tiles whose index leaves remainder 5 when divided by 6 (5, 11, 17, …) open the popup
            // 226 units to the left. Other remainders leave `HorizontalOffset` as it currently is.
            switch (Index % 6)
            {
                case 5:
                    #region ToolTip Notification

                    popDelete.HorizontalOffset = -226;


                    break;

                #endregion


                default:

                    break;
            }
            // The delete button is given the tile's type, the `"H"` list, the index and the file
            // path before the popup opens.
            btnDelete.SetPara(Type, "H", Index, FilePath);

            popDelete.IsOpen = true;


            #endregion
        }

        /// <summary>
        /// Lets other code close this tile's delete popup.
        /// </summary>
        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
        }

        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            // The format label is visible only while the pointer is over the radio frame.
            FileEXT.Visibility = Visibility.Visible;
        }

        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Hidden;


        }
    }
}
