/*
 * Builds one vertical tile in a picker of images or banners and passes clicks on it to whichever
 * main window is open. The constructor sets the tile's look from Type, Index, IsAdd and
 * FileFormat. Indexes 1 to 6 load built-in pictures from the application's resources, index 0
 * loads nothing, and any other index loads the user file at FilePath. Checking the frame unchecks
 * the sibling tiles in the matching panel of that window, records the index there and asks the
 * window to show a built-in or user picture. A right click opens a delete popup on non-default
 * tiles, and hovering shows the format label.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// UserControl_ImageVideoV.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_ImageVideoV : UserControl
    {
        /// <summary>
        /// Guards RdbFrame_Checked against re-entry while it rewrites check states; it is a
        /// per-instance field, so each tile has its own flag.
        /// </summary>
        private bool bCheckedEvent = true;
        /// <summary>
        /// Index 0 loads no picture, 1 to 6 pick built-in pictures and any other value a user file.
        /// RdbFrame_Checked also uses it as the child position in the panel, so the two must match.
        /// </summary>
        public int Index = 0;
        /// <summary>
        /// Only "Image" and "Banner" are handled; any other value gets no layout change, no
        /// picture, and clicks on the tile do nothing.
        /// </summary>
        public string Type = "";
        /// <summary>
        /// When true, the tile shows the add button and its background instead of the picture and
        /// its frame.
        /// </summary>
        public bool IsAdd = false;
        /// <summary>
        /// Default tiles ignore right clicks, so they are never offered for deletion.
        /// </summary>
        public bool IsDefault = true;
        public string FilePath = "";
        /// <summary>
        /// "GIF" and "MP4" are shown as they are in the label; any other text, the empty string
        /// included, is labelled BMP/JPG.
        /// </summary>
        public string FileFormat = "";

        public UserControl_ImageVideoV(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            InitializeComponent();

            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FilePath = _FilePath;
            FileFormat = _FileFormat;

            // This only sets the label text; the load path is chosen further down, and there only
            // MP4 differs.
            switch (FileFormat)
            {
                case "GIF":
                    FileEXT_Text.Text = FileFormat;
                    break;
                case "MP4":
                    FileEXT_Text.Text = FileFormat;
                    break;
                default:
                    FileEXT_Text.Text = "BMP/JPG";
                    break;
            }

            // Add tiles and picture tiles exclude each other: the add button and background show
            // only when IsAdd is true, the picture and frame only when it is false. The video view
            // starts hidden, and only the MP4 branch shows it.
            ImgView.Visibility = (IsAdd) ? Visibility.Collapsed : Visibility.Visible;
            rdbFrame.Visibility = (IsAdd) ? Visibility.Collapsed : Visibility.Visible;
            ButtonAdd.Visibility = (IsAdd) ? Visibility.Visible : Visibility.Collapsed;
            rectBack.Visibility = (IsAdd) ? Visibility.Visible : Visibility.Collapsed; 
            VideoView.Visibility = Visibility.Collapsed;



            switch (Type)
            {
                case "Image":
                    {
                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1: //預設
                                // The pack path puts MainData.sS_SP between the Images folder and
                                // the file name, so each built-in picture is looked up in the
                                // folder that value selects.
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Image/coreliquid_s_defaultgif_v_02.gif"));
                                break;
                            case 2: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Image/coreliquid_s_defaultgif_v_01.gif"));
                                break;
                            case 3: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Image/img_coreliquid_s_gif_default1_v.png"));
                                break;
                            case 4: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Image/img_coreliquid_s_gif_default2_v.png"));
                                break;
                            case 5: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Image/coreliquid_s_defaultimg_v_01.png"));
                                break;
                            case 6: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Image/coreliquid_s_defaultimg_v_02.png"));
                                break;
                            default:
                                // A missing file leaves the tile without a picture and raises
                                // nothing.
                                if (File.Exists(FilePath))
                                {
                                    switch (FileFormat)
                                    {
                                        case "MP4":
                                            ImgView.Visibility = Visibility.Collapsed;
                                            VideoView.Visibility = Visibility.Visible;
                                            // Close drops any earlier media before the new source
                                            // is set. Play, a short block of the UI thread, then
                                            // Pause starts the media and leaves it paused, so the
                                            // tile does not keep playing.
                                            VideoView.Close();
                                            VideoView.Source = new System.Uri(FilePath);
                                            VideoView.Play();
                                            Thread.Sleep(10);
                                            VideoView.Pause();
                                            break;
                                        default:
                                            ShowImageFile(FilePath);
                                            break;
                                    }
                                }
                                break;
                        }

                    }
                    break;
                case "Banner":
                    {
                        // Banner tiles are 176 wide and use these fixed margins, with the format
                        // label placed 159 from the top under the picture.
                        this.Width = 176;
                        ButtonAdd.Margin = new Thickness(38, 25, 0, 0);
                        ImgView.Margin = new Thickness(38, 25, 0, 0);
                        rdbFrame.Margin = new Thickness(38, 25, 0, 0);
                        rectBack.Margin = new Thickness(38, 25, 0, 0);
                        FileEXT.Margin = new Thickness(38, 159, 0, 0);

                        // Same index rule as Image tiles: 0 loads nothing, 1 to 6 load built-in
                        // banner pictures, and any other value loads a user file.
                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Banner/coreliquid_s_bannerimg_v_01.png"));
                                break;
                            case 2: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Banner/coreliquid_s_bannerimg_v_02.png"));
                                break;
                            case 3: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Banner/coreliquid_s_bannerimg_v_03.png"));
                                break;
                            case 4: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Banner/img_coreliquid_s_bannergif_default1_v.png"));
                                break;
                            case 5: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Banner/img_coreliquid_s_bannergif_default2_v.png"));
                                break;
                            case 6: //預設
                                ImgView.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + @"/Gif/Banner/img_coreliquid_s_bannergif_default3_v.png"));
                                break;
                            default:
                                if (File.Exists(FilePath))
                                {
                                    // Same load as the image tiles. Banners have no MP4 branch,
                                    // so every user banner is decoded as a bitmap.
                                    ShowImageFile(FilePath);
                                }
                                break;
                        }

                    }
                    break;
            }
        }

        /// <summary>
        /// Shows a user image file in ImgView, for the Image and Banner tiles alike. FileMode.Open
        /// throws if the file vanishes after the Exists check, or if the file cannot be opened;
        /// that, or a file that cannot be decoded, leaves the tile as it is.
        /// </summary>
        private void ShowImageFile(string path)
        {
            try
            {
                using (FileStream fs1 = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BitmapImage imgs1 = new BitmapImage();
                    imgs1.BeginInit();
                    // OnLoad decodes the whole image during EndInit, so the using can close the
                    // stream right after. The file is not held open while the tile lives.
                    imgs1.CacheOption = BitmapCacheOption.OnLoad;
                    imgs1.StreamSource = fs1;
                    imgs1.EndInit();
                    ImgView.Source = imgs1;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Asks the open main window to check image or banner files, passing "V". main_window_s is
        /// used when both windows exist. If neither exists, or Type is neither value, nothing
        /// happens.
        /// </summary>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            switch (Type)
            {
                case "Image":
                    {
                        if (MainData.main_window_s != null)
                        {
                            MainData.main_window_s.CheckImageFiles("V");
                        }
                        else if (MainData.main_window_x != null)
                        {
                            MainData.main_window_x.CheckImageFiles("V");
                        }
                    }
                    break;
                case "Banner":
                    {
                        if (MainData.main_window_s != null)
                        {
                            MainData.main_window_s.CheckBannerFiles("V");
                        }
                        else if (MainData.main_window_x != null)
                        {
                            MainData.main_window_x.CheckBannerFiles("V");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks run against main_window_s when it is present, else main_window_x; the steps are
        /// the same in both branches. Each branch unchecks every tile from child 1 on in the
        /// matching panel and checks the child at Index again. It then stores Index as the window's
        /// current choice and shows either a built-in picture or this tile's file.
        /// </summary>
        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            // Example with Index 8: the loop sets child 8 to false, then it is set true again,
            // which raises Checked on this same tile. The flag makes that inner call return at
            // once.
            if (bCheckedEvent)
            {
                bCheckedEvent = false;

                if (MainData.main_window_s != null)
                {
                    switch (Type)
                    {
                        case "Image":
                            {
                                // The loop starts at 1, so the child at position 0 is never
                                // unchecked. Each child is cast to this tile type, so every child
                                // from 1 on must be one.
                                for (int i = 1; i < MainData.main_window_s.WrapPanelImgV.Children.Count; i++)
                                {
                                    (MainData.main_window_s.WrapPanelImgV.Children[i] as UC_Dynamic.UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                }
                                (MainData.main_window_s.WrapPanelImgV.Children[Index] as UC_Dynamic.UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                MainData.main_window_s.CurrentGifIndex = Index;
                                // Index 0 only records the index. Indexes 1 to 6 clear
                                // DataCenter.bSseries and show the built-in picture. Any other
                                // index sets the flag and hands the window this tile's format and
                                // path.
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
                                        MainData.main_window_s.ShowUserImage("V", Index, FileFormat, FilePath);
                                        break;
                                }
                            }
                            break;
                        case "Banner":
                            {
                                // Same pass as for images, over the banner panel and the banner
                                // index.
                                for (int i = 1; i < MainData.main_window_s.WrapPanelBannerV.Children.Count; i++)
                                {
                                    (MainData.main_window_s.WrapPanelBannerV.Children[i] as UC_Dynamic.UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                }
                                (MainData.main_window_s.WrapPanelBannerV.Children[Index] as UC_Dynamic.UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                MainData.main_window_s.CurrentBannerIndex = Index;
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
                                        MainData.main_window_s.ShowUserBanner("V", Index, FileFormat, FilePath);
                                        break;
                                }
                            }
                            break;
                    }
                }
                else if (MainData.main_window_x != null)
                {
                    // Same steps against main_window_x, reached only when main_window_s is null.
                    switch (Type)
                    {
                        case "Image":
                            {
                                for (int i = 1; i < MainData.main_window_x.WrapPanelImgV.Children.Count; i++)
                                {
                                    (MainData.main_window_x.WrapPanelImgV.Children[i] as UC_Dynamic.UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                }
                                (MainData.main_window_x.WrapPanelImgV.Children[Index] as UC_Dynamic.UserControl_ImageVideoV).rdbFrame.IsChecked = true;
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
                                        MainData.main_window_x.ShowUserImage("V", Index, FileFormat, FilePath);
                                        break;
                                }
                            }
                            break;
                        case "Banner":
                            {
                                for (int i = 1; i < MainData.main_window_x.WrapPanelBannerV.Children.Count; i++)
                                {
                                    (MainData.main_window_x.WrapPanelBannerV.Children[i] as UC_Dynamic.UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                }
                                (MainData.main_window_x.WrapPanelBannerV.Children[Index] as UC_Dynamic.UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                MainData.main_window_x.CurrentBannerIndex = Index;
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
                                        MainData.main_window_x.ShowUserBanner("V", Index, FileFormat, FilePath);
                                        break;
                                }
                            }
                            break;
                    }
                }
                // Reopens the handler for the next check made by the user.
                bCheckedEvent = true;
            }
        }

        /// <summary>
        /// A right click on a user tile passes its type, "V", index and path to the delete button,
        /// then opens the popup.
        /// </summary>
        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsDefault) return;
            // Indexes 5, 11, 17 and so on leave 5 here; for those, the popup is moved 272 to the
            // left.
            if (Index % 6 == 5) //右邊載圖
            {
                popDelete.HorizontalOffset = -272;
            }
            btnDelete.SetPara(Type, "V", Index, FilePath);
            popDelete.IsOpen = true;
        }

        /// <summary>
        /// Hides the delete popup; it is public so that code outside the tile can close it.
        /// </summary>
        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
        }

        /// <summary>
        /// The format label shows only while the mouse is over the frame.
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
