/*
 * A selectable gallery tile for a dashboard list of type "Image" or "Banner", with "V" passed to
 * every panel call. The constructor either shows the add button (IsAdd) or a preview. Indices 1 to
 * 6 load fixed preview pictures from the program data folder. Higher indices load the user's own
 * file. Checking the tile's radio frame unchecks its siblings in the matching wrap panel of
 * MainData.Panel_OLED3 and asks that panel to show the chosen item. A right click opens a delete
 * popup, and the static UC_Panel_OLED3._CurrentOpenImage keeps at most one such popup open across
 * tiles.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace UC_DYNAMIC_DASHBOARD
{
    public partial class UserControl_ImageVideoV : UserControl
    {
        /// <summary>
        /// Serves both as this tile's position in the panel's wrap panel children and as the
        /// selector for its content: 0 does nothing, 1 to 6 are the built-in items, and 7 and up
        /// are user files.
        /// </summary>
        public int Index = 0;
        public string Type = "";
        /// <summary>
        /// When true the tile shows only ButtonAdd and its background rectangle, hiding the preview
        /// and the radio frame.
        /// </summary>
        public bool IsAdd = false;
        /// <summary>
        /// Default tiles never open the delete popup on right click.
        /// </summary>
        public bool IsDefault = true;

        /// <summary>
        /// Only read for user tiles (Index 7 and up); an empty or missing path makes File.Exists
        /// false, so nothing is loaded.
        /// </summary>
        public string FilePath = "";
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

            // Sets the hover label from the format: "AVI" and "MP4" both read "MP4", "GIF" reads
            // "GIF", and anything else, including the empty default, reads "BMP".
            switch (FileFormat)
            {
                case "GIF":
                    FileEXT_Text.Text = "GIF";
                    break;
                case "AVI":
                case "MP4":
                    FileEXT_Text.Text = "MP4";
                    break;
                default:
                    FileEXT_Text.Text = "BMP";
                    break;
            }

            // Add mode and preview mode are exclusive, so each pair of elements takes opposite
            // visibilities from the same flag.
            ImgView.Visibility = (IsAdd == true) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            rdbFrame.Visibility = (IsAdd == true) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            ButtonAdd.Visibility = (IsAdd == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            rectBack.Visibility = (IsAdd == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // The video element starts hidden in every case and only becomes visible for an
            // existing MP4 or AVI user file.
            VideoView.Visibility = Visibility.Hidden;

            // A Type other than "Image" or "Banner" gets only the label and visibility setup
            // above, with no content loaded.
            switch (Type)
            {
                case "Image":
                    {
                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "video_1.png"));
                                break;
                            case 2:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "video_2.png"));
                                break;
                            case 3:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "gif_1.png"));
                                break;
                            case 4:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "gif_2.png"));
                                break;
                            case 5:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "Image_1.png"));
                                break;
                            case 6:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "Image_2.png"));
                                break;
                            // Index 7 and up: an existing video file goes to VideoView and any
                            // other existing file is decoded as an image.
                            default:
                                if (File.Exists(FilePath))
                                {
                                    switch (FileFormat)
                                    {
                                        case "MP4":
                                        case "AVI":
                                            {
                                                // Hidden rather than Collapsed, so ImgView keeps its
                                                // layout space while the video element covers the
                                                // same slot.
                                                ImgView.Visibility = Visibility.Hidden;
                                                VideoView.Visibility = Visibility.Visible;

                                                VideoView.Close();
                                                VideoView.Source = new Uri(FilePath);
                                                VideoView.Play();
                                                // Play followed by Pause after a 10 ms Sleep on the
                                                // UI thread leaves the tile paused near the start of
                                                // the clip rather than playing.
                                                Thread.Sleep(10);
                                                VideoView.Pause();
                                            }
                                            break;
                                        default:
                                            {
                                                ShowImageFile(FilePath);
                                            }
                                            break;
                                    }
                                }

                                break;
                        }

                    }
                    break;
                case "Banner":
                    {
                        // Banner tiles shift every layer by the same offset. The extension label
                        // sits lower, at 175, so it stays beneath the preview.
                        ButtonAdd.Margin = new Thickness(50, 20, 0, 0);
                        ImgView.Margin = new Thickness(50, 20, 0, 0);
                        rdbFrame.Margin = new Thickness(50, 20, 0, 0);
                        rectBack.Margin = new Thickness(50, 20, 0, 0);
                        FileEXT.Margin = new Thickness(50, 175, 0, 0);

                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Banner", "pre_banner_mp4_1.png"));
                                break;
                            case 2:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Banner", "pre_banner_mp4_2.png"));
                                break;
                            case 3:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Banner", "pre_banner_gif_1.png"));
                                break;
                            case 4:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Banner", "pre_banner_gif_2.png"));
                                break;
                            case 5:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Banner", "banner_png_1.png"));
                                break;
                            case 6:
                                UpdateImageSource(ImgView, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Banner", "banner_png_2.png"));
                                break;
                            // Banner tiles have no video branch; any existing file goes to
                            // ShowImageFile, and one that cannot be decoded leaves the tile empty.
                            default:
                                if (File.Exists(FilePath))
                                {
                                    ShowImageFile(FilePath);
                                }
                                break;
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Add requests go to the panel for the list named by Type, always with "V".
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


        /// <summary>
        /// Per-instance reentrancy guard. While this tile's handler runs, a nested Checked on the
        /// same tile returns at once. Other tiles have their own flags.
        /// </summary>
        bool bCheckedEvent = true;
        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            if (bCheckedEvent == true)
            {
                bCheckedEvent = false;
                switch (Type)
                {
                    case "Image":
                        // Starts at 1, so child 0 is never unchecked. Every other child is cast to
                        // this type.
                        for (int i = 1; i < MainData.Panel_OLED3.WrapPanelImgV.Children.Count; i++)
                        {
                            (MainData.Panel_OLED3.WrapPanelImgV.Children[i] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        }

                        (MainData.Panel_OLED3.WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                        // Children[Index] must be this tile's own slot; after checking it, the
                        // panel records Index as the current selection.
                        MainData.Panel_OLED3.CurrentGifIndex = Index;

                        // Index 0 only updates the selection. Indices 1 to 6 share one
                        // default-image call. Any higher index passes this tile's format and path
                        // so the panel can show that user file.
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
                        // Same unchecking pass as the Image branch, but over WrapPanelBannerV and
                        // storing CurrentBannerIndex.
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
                // Re-armed at the end, so the next user click on this tile is handled again.
                bCheckedEvent = true;

            }
        }

        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closes any other tile's open delete popup before this one opens, so two popups are
            // never shown at once.
            if (UC_Panel_OLED3._CurrentOpenImage != null && UC_Panel_OLED3._CurrentOpenImage != this)
            {
                UC_Panel_OLED3._CurrentOpenImage.CloseDeleteBtn();
            }
            // The other tile's popup is closed first, so a right click on a default tile still
            // dismisses it even though that tile opens none itself.
            if (IsDefault == true)
                return;

            // Tiles whose Index leaves 6 when divided by 7 (6, 13, 20 and so on) get the popup
            // shifted 287 left. The offset is not set back for other indices.
            if (Index % 7 == 6)
            {
                popDelete.HorizontalOffset = -287;
            }

            // The delete button receives the list type, "V", this Index and FilePath before the
            // popup opens.
            btnDelete.SetPara(Type, "V", Index, FilePath);
            popDelete.IsOpen = true;

            // Recorded last, so the next right click on any tile can find and close this popup.
            UC_Panel_OLED3._CurrentOpenImage = this;
        }
        /// <summary>
        /// Closes the popup and unhooks the delete button. It clears the shared static only when it
        /// still points to this tile, so a newer tile's record is kept.
        /// </summary>
        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
            btnDelete.UnHook();
            if (UC_Panel_OLED3._CurrentOpenImage == this)
                UC_Panel_OLED3._CurrentOpenImage = null;
        }


        /// <summary>
        /// The extension label is visible only while the pointer is over the radio frame.
        /// </summary>
        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Visible;
        }

        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Shows a user image file in ImgView, for the Image and Banner tiles alike. A file that
        /// cannot be opened or decoded leaves the tile as it is.
        /// </summary>
        private void ShowImageFile(string path)
        {
            // Any failure to open or decode is swallowed by the empty catch below, so ImgView
            // keeps whatever source it had before.
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // OnLoad decodes the whole stream during EndInit, so the using can close the
                    // stream right after and the file is not held open.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = fs;
                    bitmap.EndInit();

                    ImgView.Source = bitmap;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads a fixed preview file by URI into the given Image element. Unlike ShowImageFile, it
        /// has no try/catch.
        /// </summary>
        private void UpdateImageSource(System.Windows.Controls.Image imageView, string path)
        {
            BitmapImage bi3 = new BitmapImage();

            // BitmapImage.UriSource must be in a BeginInit/EndInit block.
            bi3.BeginInit();
            // OnLoad decodes the file during EndInit, so the bitmap does not depend on the file
            // after this call.
            bi3.CacheOption = BitmapCacheOption.OnLoad;
            bi3.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
            bi3.EndInit();

            imageView.Source = bi3;
        }

    }

}
